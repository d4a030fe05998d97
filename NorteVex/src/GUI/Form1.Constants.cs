namespace NorteVex.GUI
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region Port grid and port state constants
        // Types of the two port grids (InitPortInfoGrid) and their corner texts.
        private const int ATADEVINFO_TYPE_ATA = 1;
        private const int ATADEVINFO_TYPE_SCSI = 2;
        private const string NORTEVEXUI_ATAPORT_HEADER = "ATA";
        private const string NORTEVEXUI_SERVERPORT_HEADER = "SERVER";
        private const string NORTEVEXUI_PORTPANEL_STRING_START = "START";
        private const string NORTEVEXUI_PORTPANEL_STRING_NULL = "";
        private const string NORTEVEXUI_ERR_GRAYBOX = "A drive shown in gray can not be tested: it is not a supported model or it did not become ready.";
        private const string NORTEVEXUI_ERR_PLEASE_REPORT = "Please report the model and the status to your VelviBex administrator.";
        /// <summary>Row height in twips, like the column widths in m_iColWitdh.</summary>
        private const int PORT_INFOGRID_ROW_HEIGHT = 300;

        // Columns of the port data (m_strColHeads), shown one column to the right in the grid.
        private const int PORTGRID_INDEX_PORT_NO = 0;
        private const int PORTGRID_INDEX_MODEL_NAME = 1;
        private const int PORTGRID_INDEX_SERIAL_NO = 2;
        private const int PORTGRID_INDEX_FIRM_REV = 3;
        private const int PORTGRID_INDEX_CAPACITY = 4;
        private const int PORTGRID_INDEX_ERROR_STS = 5;
        private const int PORTGRID_INDEX_HDD_STS = 6;

        // Results of the bare-POR ROM scan: ATAS_OK is a command's success.
        private const int ATAS_OK = 0;
        private const int ATAS_ERR = -1;

        // PortStatusStruct.pSts. CheckEnablePort lets 0, 1, 5, 6, 8 and 9 start or go on; 2 is the
        // reject state of an empty port (InitPortStatus), 5 a running test, 8 an aborted one and
        // 10 (BAR_LOGIN) a drive with no login record.
        private const int ATASTS_SCAN_OK = 0;
        private const int ATASTS_TEST_READY = ATASTS_SCAN_OK;
        private const int ATASTS_TEST_CONTINUE = 1;
        private const int ATASTS_SCANNING = 2;
        private const int ATASTS_SCAN_FAIL = 3;
        private const int ATASTS_TEST_PASS = 11;
        private const int ATASTS_TEST_FAIL = 12;
        private const int ATASTS_TEST_ROM_WRITE = 13;
        private const int ATASTS_TEST_FAIL_OR_SKIP = 14;
        private const int ATASTS_TEST_SPECIAL_SKIP = 15;
        private const int ATASTS_TEST_SKIP_BY_CMD_QUEUE = 17;

        /// <summary>pSts while a test runs: TESTING, SAVELOG and LOGSAVED keep the port's conditions.</summary>
        private enum PORTSTS
        {
            TEST_END = ATASTS_TEST_CONTINUE,
            TESTING = 5,
            SAVELOG = 6,
            IN_USE = 7,
            LOGSAVED = 9,
        }
        #endregion

        /// <summary>DriveType setting ([User Information] Drive Type), as DEF_IF_TEST_DRIVE_TYPE.</summary>
        private enum DriveType
        {
            ALL = NorteVex.Common.Define.DEF_IF_TEST_DRIVE_TYPE.BOTH,
            ATA = NorteVex.Common.Define.DEF_IF_TEST_DRIVE_TYPE.ATA,
            SCSI = NorteVex.Common.Define.DEF_IF_TEST_DRIVE_TYPE.SCSI,
        }

        /// <summary>toolBar1 button index of "Start ALL".</summary>
        private enum Standard_Type
        {
            StartBtn = BAR_TESTALL,
        }

        /// <summary>bMode after a script is loaded: the script mode.</summary>
        private enum BootStatus : byte
        {
            TEST = NorteVex.Common.TestMode.STD,
        }

        /// <summary>
        /// Fields of a drive login record (BarcodeContsClass): 35 fields, the last update of the
        /// record in field 33; USER_5 is the security level from which records are used.
        /// </summary>
        private enum BARCODE
        {
            USER_5 = 5,
            CORRECT_SUM_UPDATE_DATE = 33,
            MAX = 35,
        }

        #region Judgement
        /// <summary>
        /// Level10 codes: below INTERFACE_ERR a drive is NFF, from it on a failure; MAX_ERROR
        /// is above every code.
        /// </summary>
        private enum ErrorCode10FA : ushort
        {
            INTERFACE_ERR = 0x0100,
            MAX_ERROR = 0xFFFF,
        }

        /// <summary>
        /// Level10 codes the judgement sets: NFF and the code of the option sequences below 0x100
        /// (NFF), the two CID codes HDDTests.GetLevel10FAMessage names (Locked).
        /// </summary>
        private enum JudgeEnum : ushort
        {
            NFF = 0x0002,
            CHANGE_ERR_CODE = 0x0003,
            HOST_COMPULSION = 0x0410,
            HOST_PROHIBITION = 0x0422,
        }

        /// <summary>ResultStruct.Test_Result_Color, as TEST_COLOR paints them.</summary>
        private enum TestResultColor
        {
            Pass = NorteVex.Common.TEST_COLOR.TEST_COLOR_BLUE,
            Fail = NorteVex.Common.TEST_COLOR.TEST_COLOR_RED,
            Locked = NorteVex.Common.TEST_COLOR.TEST_COLOR_PURPLE,
            Except = NorteVex.Common.TEST_COLOR.TEST_COLOR_GREEN,
        }

        /// <summary>Rank of a step error code: the lower, the more severe; NO_ERR ranks last.</summary>
        private enum ErrorPriority
        {
            INTERFACE_ERR = 1,
            TEST_ABORT,
            POWER_ON_HOURS_INVALID,
            TIME_OUT_FOR_IDENT,
            PART_NUM_ERR,
            MICROCODE_ERR,
            SMART_DATA_ERROR,
            DIAGNOSTIC_CMD_ERR,
            SATA_SPEED_ERR,
            IDD_DATA_ERR,
            IDT_DATA_ERR,
            UNDEFINED_ID_ERR,
            LBN0_1_SSCHECK_ERR,
            LOG_COMP_ERR,
            MEMO_NFF_ERR,
            SMART_ERR,
            USER_BIT_ERR,
            IDENT_DATA_ERR,
            SFWDW_ERR,
            SMARTEND_TIMEOUT,
            SMARTEXE_ERR,
            PRELOAD_HDLR_ABORT,
            IDLE_STATUS_ERR,
            STANDBY_STATUS_ERR,
            WR_LOOP_ERR,
            CID_ERR,
            ESA_DATA_ERR,
            OPTION_2_ERR,
            OPTION_1_ERR,
            INCONPARTNO,
            ENVIORONMENT_DETECT_ERROR,
            READ_ERR,
            OPERATIONAL_ERR,
            SPIN_UP_ERR,
            ALREADY_CHANGE_SPEED,
            OTHER_ERR,
            NO_ERR,
        }
        #endregion
    }
}
