namespace NorteVex.GUI
{
	public sealed partial class ATAUtility : HDDUtility
	{
		/// <summary>Results of the test classes and commands (ErrorCode's command results).</summary>
		private static class TestErrorType
		{
			public enum ConstValue
			{
				TEST_SUCCESS = NorteVex.Common.ErrorCode.NOERROR,
				TEST_FAILURE = NorteVex.Common.ErrorCode.TASKFILE_ERROR,
				TEST_BUSY = NorteVex.Common.ErrorCode.TIMEOUT,
				TEST_NOT_SUPPORTED = 3,
			}
		}

		/// <summary>Defect list selector of CheckDefectMapTest.GetDefectMap (ATATests.PT_*).</summary>
		private enum DefectListType
		{
			G_LIST = ATATestSequence.ATATests.PT_GLIST,
			P_LIST = ATATestSequence.ATATests.PT_PLIST,
		}

		/// <summary>HDDInfoStruct.ProductType of the two ATA families.</summary>
		private enum InterfaceProductTypeFlag
		{
			ADISC = NorteVex.Common.HDDProductType.PRODUCT_ODAWARA,
			AXP = NorteVex.Common.HDDProductType.PRODUCT_TORBETIX,
		}

		/// <summary>HDDInfoStruct.Category of the drives whose error log is read with READ LOG EXT.</summary>
		private enum DriveProductTypeFlag
		{
			Apollo = NorteVex.Common.DriveCategory.BrilanixDeskTop,
		}

		/// <summary>Log address of the extended comprehensive SMART error log (ATA).</summary>
		private enum HostMemoryIDFlag : byte
		{
			ERROR_LOG = 0x03,
		}

		private enum SecurityLevelKind
		{
			L5 = 5,
			L10 = 10,
		}
	}
}
