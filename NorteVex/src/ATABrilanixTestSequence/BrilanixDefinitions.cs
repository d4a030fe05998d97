using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// Results of the write, format and max-address steps, as GetStatus decodes them.
	/// </summary>
	public enum ECommandResult
	{
		NoError = (int)ATAStatus.STATUS_IDLE,
		Error = (int)ATAStatus.COMMAND_SUCCESS,		// ended with the error bit
		Busy = (int)ATAStatus.DEVICE_BUSY,
	}

	/// <summary>
	/// Results of the head, BER and erase steps: the command results as GetStatus decodes them
	/// (an erase still running reads as ERROR_CMD_ERROR), then the failing step.
	/// </summary>
	public enum ErrorHandle
	{
		ERROR_NOERROR = (int)ATAStatus.STATUS_IDLE,
		ERROR_FJ_ABORT_ERROR = (int)ATAStatus.COMMAND_SUCCESS,
		ERROR_CMD_ERROR = (int)ATAStatus.DEVICE_BUSY,
		ERROR_FJ_WAIT_BEM_BUSY = (int)ATAStatus.DEVICE_BUSY,
		ERROR_FJ_PREPARE_MEASURE_HEAD_GAIN = 0x10,
		ERROR_FJ_READ_RESERVE_AREA = 0x11,
		ERROR_FJ_HEAD_AMP_TAG = 0x12,
		ERROR_FJ_GET_HEAD_AMP = 0x13,
		ERROR_FJ_BER_TAG = 0x14,
	}

	/// <summary>
	/// Results of the event-log record: ST_DEFAULT is a passed command, a command that ended with
	/// the error bit leaves ST_TRANSFER_DATA_COMPLETE (the area is then written afresh).
	/// </summary>
	public enum eSTATUS
	{
		ST_UNKNOWN_ERROR = -1,
		ST_DEFAULT = (int)ATAStatus.STATUS_IDLE,
		ST_TRANSFER_DATA_COMPLETE = (int)ATAStatus.COMMAND_SUCCESS,
	}

	/// <summary>Categories whose zone table has its own layout.</summary>
	public enum bCATEGORY_HINT : byte
	{
		PRINCETON_GOLD_LAB_ZONE = 1,
		PRINCETON_LAB_ZONE = 2,
		PRINCETON_NEG_OFFSET_ZONE = 3,
	}
}

namespace NorteVex.Common
{
	/// <summary>Step result codes (as ATAPrepareTestSequence sets them: 3 with L1 error 896).</summary>
	public enum TRSLT
	{
		OK = 0,
		NG = 1,
		INTERROGATION = 3,
	}
}

namespace NorteVex.FAT
{
	/// <summary>Product categories whose drives take 48-bit vendor commands.</summary>
	public static class CATEGORY
	{
		public const int PRODUCT_FJV = 1;
		public const int PRODUCT_FJU = 2;
	}
}

namespace NorteVex
{
	public static class ResultType
	{
		/// <summary>Results of the merge command, as GetStatus decodes them.</summary>
		public enum Present_Categories
		{
			FAIL = (int)ATACommands.ATAStatus.COMMAND_SUCCESS,
			BUSY = (int)ATACommands.ATAStatus.DEVICE_BUSY,
		}
	}
}
