namespace NorteVex.GUI
{
	public partial class UtilityForm : System.Windows.Forms.Form
	{
		#region UpdateButton states
		// UpdateButton: 6/7 lock and unlock the whole tab control around a command; during a drive
		// self test 3 locks the drive's commands but not the self-test group with its Abort, and
		// the UpdateButton(2) that ends the test unlocks them.
		private const int SOTP_Utility = 6;
		private const int MainStatus = 7;
		private const int SOTP_SMARTLock = 3;

		private static class HDDUtilityControl
		{
			public const int BUTION_UPDATE_START = SOTP_Utility;
			public const int BUTTON_UPDATE_END = MainStatus;

			/// <summary>Page control field of MODE SENSE (SCSI).</summary>
			public enum MODE_PAGE_CONTROL : byte { Current = 0, Changeable = 1, Default = 2, Saved = 3 }

			/// <summary>Servo check: trace on or off, with or without reading the position.</summary>
			public enum SERVO_CHECK_POWER { TraceOn_ReadPosition = 0, TraceOn_noReadPosition, TraceOff_ReadPosition, TraceOff_noReadPosition }
		}
		#endregion

		/// <summary>Results and settings of the tool commands; ERR_NONE and COMMAND_PASS are a command's success.</summary>
		private static class DefineNORRATIX
		{
			public const int ERR_NONE = NorteVex.Common.ErrorCode.NOERROR;
			public const int COMMAND_PASS = NorteVex.Common.ErrorCode.NOERROR;
			public const int COMMAND_FAIL = NorteVex.Common.ErrorCode.TASKFILE_ERROR;
			public const int COMMAND_BUSY = NorteVex.Common.ErrorCode.TIMEOUT;
			public const int ERR_DEVBUSY = NorteVex.Common.ErrorCode.TIMEOUT;
			public const int ERR_DEVNOT = 4;
			public const int ATA_TYPE = 1;
			/// <summary>Identifier bit of SECURITY SET PASSWORD: master password.</summary>
			public const byte MASTER_PWD = 1;
			/// <summary>Security level bit of SECURITY SET PASSWORD: maximum.</summary>
			public const byte SECURITY_MAX = 1;
			// EnableWriteCache / SetGetOneWord: 1 turns on or reads, 0 turns off or writes.
			public const byte HDD_ACTION_ON = 1;
			public const byte HDD_ACTION_OFF = 0;
			// SCSIUtility.GetSenceCode items.
			public const byte SCSI_SENSE_DATA_001 = 1;
			public const byte SCSI_SENSE_DATA_002 = 2;
			public const byte SCSI_SENSE_DATA_003 = 3;
			public const byte SCSI_SENSE_DATA_004 = 4;
			public const byte SCSI_SENSE_DATA_005 = 5;
			/// <summary>Security level given to the debug dump, so its File menu is shown.</summary>
			public const int DEBUG_DUMP_SECURITY_LEVEL = 16;

			/// <summary>Positions in cmbRunTestClass (SMARTATTRI is not listed there).</summary>
			public enum TESTCLASS
			{
				CHECKWRITEABORTINEVENTLOG = 0, CHECKDEFMAPREASENTRY, EVENTLOG, CLEARSELFTESTLOG,
				RDPERFORMANCE, DUMPTFCLOG, SUNSPECIAL, SMARTATTRI,
			}
		}

		/// <summary>Result of DirectIO.Get_PCIBus_Config.</summary>
		private enum IOResult { Success = 0 }

		/// <summary>ProductType and ModelType of the older families firmware files are named by.</summary>
		private enum ProductTypeEnum
		{
			FUJITSU_NOTEBOOK_PRODUCT = 0x10, FUJITSU_5400RPM_PRODUCT, FUJITSU_MOBILE25_PRODUCT,
		}
		private enum ModelTypeEnum
		{
			FUJITSU_56AH_PRODUCT = 0x90, MK5051GSY, MK5051GSW,
		}

		// Flags of the write/read tests (bWrFlags); 0x40 and 0x80 are set by the tests themselves.
		private enum USER_SELECTED_CTRL : byte { RandomVal = 0x01, ASCII = 0x02, HEX = 0x04, DataFill = 0x08 }
		private enum UISET_CTRL : byte { IgnoreFail = 0x10, InfinteLoop = 0x20 }
	}
}
