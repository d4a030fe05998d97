/*
 * Defines the value types and lookup tables shared by the diagnostic code. These are a request
 * record for one drive test event, a record of drive details (model, serial number, geometry, LBA
 * count, flags, temperatures), fixed-size buffers for media-access security exchanges, per-head
 * health records, and two catalogs built in constructors. Each struct is a value type whose
 * default instance leaves strings and arrays null, so its Init, Clear or Initialize method has to
 * run before the fields are used. TestRevisionManagement builds a list of script name, revision
 * and test code rows, then moves every 0x1xxx code to the back. TestStepManagement holds a fixed
 * table of step keywords, each paired with a "0" or "1" flag string.
 */
using System;

namespace NorteVex.Common
{
  #region VelviBex API

  /// <summary>
  /// VelviBex API 構造体
  /// </summary>
  #region VelviBexEventStruct
  public struct VelviBexEventStruct
  {
		/// <summary>
		/// A default VelviBexEventStruct has null strings and zero numbers, so call Init before
		/// filling in a request; Init sets stSignature to its fixed value and stAccessArea to an
		/// empty string rather than null.
		/// </summary>
		public string 		stSignature;			                         //	シグネチャ
		public UInt16 		usEventCode;			                         //	HDD I/F種類&試験イベント
		public byte   		bCmdCode;				                           //	標準ATAコマンドコード
		public byte   		bVndCmd;				                            //	拡張ATA Execute Device Diagnosticsサブコマンドコード
		/// <summary>
		/// Both LBA bounds are 64-bit, so ranges beyond what fits in 28 or 32 bits can be held; no
		/// ordering between start and end is enforced by this struct.
		/// </summary>
		public UInt64 		ulStartLBA;				                         //	試験開始LBA
		public UInt64		ulEndLBA;				                           //	試験終了LBA
		public UInt16		usBlockSize;			                         //	試験ブロックサイズ
		public UInt16		usLoopCnt;				                         //	ループ回数
		public UInt32		uiDataPattern;			                       //	WriteData Pattern
		public byte			bWrFlags;				                           //	ディスク内部Write Data Pattern
		public UInt16		usMaxAllowableErr;		                     //	最大許容ERROR数
		public UInt16		usErrorCnt;				                         //	使用ERROR数
		public UInt16		usOptionTest;			                         //	オプション試験項目
		public byte			Level;					                           //	試験レベル
		public byte			bSubCmd;				                           //	ランダムアクセスサブコマンド
		public byte			bPhyCmd;				                           //	Physicalアクセスサブコマンド
		public string       stAccessArea;				                       //  アクセスエリア
		public bool			OverWriteFlag;			                       //	上書き許可フラグ

    /// <summary>
    /// Resets all 18 fields, so reusing one value for a new event keeps nothing from the previous
    /// request.
    /// </summary>
    public void Init()
    {
			stSignature				= "DIAG";				//	シグネチャ
			usEventCode				= 0;					//	HDD I/F種類&試験イベント
			bCmdCode				= 0;					//	標準ATAコマンドコード
			bVndCmd					= 0;					//	拡張ATA Execute Device Diagnosticsサブコマンドコード
			ulStartLBA				= 0;					//	試験開始LBA
			ulEndLBA				= 0;					//	試験終了LBA
			usBlockSize				= 0;					//	試験ブロックサイズ
			usLoopCnt				= 0;					//	ループ回数
			uiDataPattern			= 0;					//	WriteData Pattern
			bWrFlags				= 0;					//	ディスク内部Write Data Pattern
			usMaxAllowableErr		= 0;					//	最大許容ERROR数
			usErrorCnt				= 0;					//	使用ERROR数
			usOptionTest			= 0;					//	オプション試験項目
			Level					= 0;					//	試験レベル
			bSubCmd					= 0;					//	ランダムアクセスサブコマンド
			bPhyCmd					= 0;					//	Physicalアクセスサブコマンド
			stAccessArea			="";					//  アクセスエリア
			OverWriteFlag			= false;				//	上書き許可フラグ    
    }
  } ;
  #endregion

  #region HDDInfoStruct
  /// <summary>
  /// Call Clear before use: a default instance has null strings and null MA byte arrays, and Clear
  /// is what allocates those arrays and sets the non-zero starting values.
  /// </summary>
  public struct HDDInfoStruct
  {
		// ProductType values (HDDProductType) and Category values (DriveCategory).
		public const int HDDTYPE_QUALENIX = (int)HDDProductType.PRODUCT_ODAWARA;
		/// <summary>
		/// Each constant is the int value of an HDDProductType or DriveCategory member, so it
		/// compares directly with the Int32 ProductType and Category fields below without a cast.
		/// </summary>
		public const int HDDTYPE_BRILANIX = (int)HDDProductType.PRODUCT_TORBETIX;
		public const int DT_QUALENIX_SCSI = (int)HDDProductType.PRODUCT_QUALENIX_SCSI;
		public const int DT_OTHER_SCSI = (int)HDDProductType.PRODUCT_BRILANIX_SCSI;
		public const int DT_NORRATIX_SCSI = (int)HDDProductType.PRODUCT_SJ_SCSI;
		/// <summary>
		/// SAS_OD_H627, SCSI_CAVIAR and SATA_JASPER are second names for the three SCSI constants
		/// just above, so each pair holds the same number and a switch cannot list both names of a
		/// pair as separate cases.
		/// </summary>
		public const int SAS_OD_H627 = DT_QUALENIX_SCSI;
		public const int SCSI_CAVIAR = DT_OTHER_SCSI;
		public const int SATA_JASPER = DT_NORRATIX_SCSI;
		public const int HDDCATEGORY_BRILANIX_AVALLOO = (int)DriveCategory.BrilanixMobile;
		public const int HDDCATEGORY_BRILANIX_STAVALLOO = (int)DriveCategory.BrilanixDeskTop;

		/// <summary>Categories of the bit-flip products (values above the DriveCategory bits).</summary>
		public enum ECategory
		{
			/// <summary>
			/// Members after CAT_FLEX count up by one: CAT_M1 is 0x101, CAT_M2W 0x102 and so on up
			/// to CAT_K1 at 0x106; inserting a member in the middle shifts the value of every later
			/// one.
			/// </summary>
			CAT_FLEX = 0x100, CAT_M1, CAT_M2W, CAT_M2B, CAT_Z1, CAT_G1, CAT_K1,
		}

		/// <summary>ModelType of the bit-flip products (above ProductInfoTable's numbers).</summary>
		public enum EModelType
		{
			/// <summary>
			/// The 46 members run without gaps from 0x400 to 0x42D; for example FLEX_M2 is the
			/// twelfth member, so it is 0x400 + 11 = 0x40B. New members added only at the end keep
			/// the existing numbers stable, while an insertion renumbers everything after it.
			/// </summary>
			FLEX_M1 = 0x400, FLEX_M1A1, FLEX_M1B, FLEX_M1G1, FLEX_M1G1P, FLEX_M1AP, FLEX_M1MB,
			FLEX_M1_EALYRTA, FLEX_M1_HAMBPRO4R5_S4, FLEX_M1_SHARKTHP, FLEX_M1_COLUMBIA_ZSMC,
			FLEX_M2, FLEX_M2G, FLEX_M2K, FLEX_M2P, FLEX_M2PS, FLEX_M2PS_EXTERNAL, FLEX_M2Q,
			FLEX_M2R, FLEX_M2S, FLEX_M2SS, FLEX_M2SS_CYMCAP, FLEX_M2SS_DAPETO,
			FLEX_M2SS_EXTERNALS, FLEX_M2T, FLEX_M2TSCA, FLEX_M2T_HAMBPRO4R5_S8, FLEX_M2U,
			FLEX_M2V, FLEX_M2W, FLEX_M2X, FLEX_M2X_MANYANYPRI, FLEX_M2Y, FLEX_M2YSA, FLEX_M2FK,
			FLEX_S1, FLEX_S1_S, FLEX_S2, FLEX_ZSCA6, FLEX_ZSCA20, FLEX_ZSCA30, FLEX_ZSCA40,
			FLEX_ZSCA50, FLEX_JET_C3Series1_ET1, FLEX_JET_C3Series2_ET1, FLEX_JET_C3Series_K2,
		}

		public string ModelName;			//	モデル名
		public string SerialNo;				//	シリアルNo.
		public string FWRev;				//	ファームウェアリビジョン
		public string FWMinorRev;			//	マイナーファームウェアリビジョン
		public string TrueFWRev;			//	真のファームウェアリビジョン
		public string SeibanFromPretestInfo;			//	切替後の製品型番
		public UInt32 MaxCyl;				//	最大シリンダ数
		public UInt32 MaxHead;				//	最大ヘッド数
		public UInt32 MaxSN;				//	最大セクタ数(トラックあたり)
		public UInt64 MaxLBA;				//	最大LBA数
		public string MaxTransferMode;		//	最大転送モード
		public string MfgDate;				//	製造年月日
		/// <summary>
		/// Holds a product type number meant to be compared with the HDDTYPE_ and DT_ constants
		/// above; Clear resets it to 0.
		/// </summary>
		public Int32 ProductType;				//	ProductType
		public string IFType;				//	IF種別
		/// <summary>
		/// Compared with EModelType values when the drive is one of the bit-flip products; Clear
		/// resets it to 0.
		/// </summary>
		public Int32 ModelType;					//	モデルタイプ
		public Int32 Category;					//	カテゴリー

		public bool Over48BitLBAFlag;		//	48bitLBA対応フラグ
		/// <summary>
		/// Clear sets this to null rather than allocating it, so it must be checked for null before
		/// being read.
		/// </summary>
		public byte[] btTskFileVal;			//	TSKファイルの取得情報

    #region Security Lock Flag
		public Byte SecurityLockedFlag;		//	セキュリティロックステータス
    public bool blDisableDataReg;       //  Data Lockフラグ
    #endregion

		public string Capacity;				//	切替適否判定用	
    #region SMART Support Flag
    public Byte SMARTSupport;			//	SMARTサポートフラグ
    public Byte SMARTMode;
    #endregion
    public UInt64 PowerOnHours;			//	累積運転時間(時)
    public UInt16 PowerOnSec;			//	累積運転時間(秒)
		public string PartNumber;			//	切替後の部品番号
    public UInt16 PORError;				//	POR Error ステータス (0 is no error)
    public UInt32 PORLba;				//	POR Error LBA of IOECC ( only 28bits valid )
    public string VendorModel;			//	製品型番
    public UInt32 BlockLen;				//	セクタ長
	  #region Device Setting Status
    public bool blLookahead;			//	ルックアヘッドのステータス
    public bool blWriteCache;			//	WriteCacheのステータス
    public bool blErrorLogging;			//	ErrorLoggingのステータス
    public bool blAutoReassign;			//	AutoReassignのステータス
    #endregion

    public string MfgDate_Serial;		//	SerialNo.から判別した製造年月日(切替後の製造年月日)
	  #region IOECC (RW_LONG) Support Flag
    public bool blReadLongExt;			//	Read Long EXT Support
    #endregion
    public Byte bDisableErrLog;			//	Error Logビットフラグ
    public string striVDR;				//	iVDRマスタの識別(有効無効判定で使用)
	  #region HighCap Security flag
    public Byte bSecurebit;				//	HighCapSecurityビットフラグ
	  #endregion
    public UInt64 ulRDMEntryCount;		//	RDM Entry Count
		/// <summary>
		/// Clear sets the high value to -32767 and the low value to 32767, opposite ends of the
		/// Int16 range (-32767 is one above Int16.MinValue), so the high starts below the low until
		/// real values are stored.
		/// </summary>
		public Int16 sTempHigh;				//	Highest Temperature
		public Int16 sTempLow;				//	Lowest Temperature
    public byte bSATASpeed;    // UDMAmax(SATA Speed)

		/// <summary>
		/// Customer SN Information for [Product under Guide of VelviBex] 2005/02/17
		/// </summary>
		public string			CustomerSN;
    /// <summary>
    /// Clear does not touch ziData, so it keeps whatever value it held before Clear ran.
    /// </summary>
    public ZoneInfo ziData;

		//	ブロードキャストDownload用
		public	uint	uiMASequenceNumber;
		/// <summary>
		/// The three MA arrays are allocated by Clear with 4, 16 and 32 bytes, in that order;
		/// bMAHostID matches the 4-byte bHostID buffer in MAHDDAuthenticateStruct.
		/// </summary>
		public	byte[]	bMAHostID;
		public	byte[]	bMASeKey;
		public	byte[]	bPassword;
		public	byte	FirmwareGeneration;		//	Firmware世代判別
		public	bool	blIgnoreDCO;	//	DCO後にDCO有りと判定された場合無条件にスクリプトファイルでDCO判定するかどうか

      /// <summary>
      /// Clear resets this to 0 and blOutPutFAData to false.
      /// </summary>
      public int iDataAreaFomat;
      public bool blOutPutFAData;
      /// <summary>
      /// Resets most fields to 0, false or empty strings. The exceptions are the four
      /// device-setting flags, which are set to true, and the temperatures, which get their extreme
      /// values. striVDR, bSecurebit, ziData and blIgnoreDCO are not assigned here, so they keep
      /// their previous values across a Clear.
      /// </summary>
      public	void		Clear(){
			ModelName				= "";
			SerialNo				= "";
			FWRev					= "";
			FWMinorRev				= "";
			TrueFWRev				= "";
			SeibanFromPretestInfo	= "";
			MaxCyl					= 0;
			MaxHead					= 0;
			MaxSN					= 0;
			MaxLBA					= 0;
			MaxTransferMode			= "";
            ProductType             = 0;
			IFType					= "";
			ModelType				= 0;
            MfgDate                 = "";
			Category				= 0;

			Over48BitLBAFlag		= false;
			btTskFileVal			= null;
			SecurityLockedFlag		= 0;
            blDisableDataReg        = false;

            Capacity                = "";

			SMARTSupport			= 0;
            SMARTMode               = 0;
			PowerOnHours			= 0;
			PowerOnSec				= 0;
			PartNumber				= "";
			VendorModel				= "";
			BlockLen				= 0;
			PORError				= 0;
			PORLba					= 0;
			// These four are the only bool fields that Clear sets to true; every other bool it
			// assigns is set to false.
			blLookahead				= true;
			blWriteCache			= true;
			blErrorLogging			= true;
			blAutoReassign			= true;
			MfgDate_Serial			= "";
			blReadLongExt			= false;
			bDisableErrLog			= 0;
			ulRDMEntryCount			= 0;
			// The casts pin the literals to Int16; the high and low values start at opposite ends
			// of the range rather than at 0.
			sTempHigh				= (short)-32767;
			sTempLow				= (short)32767;
			bSATASpeed				= 0;
			CustomerSN				= "";

			uiMASequenceNumber	= 0;
			// New zeroed arrays are created on every call, so any other reference to the previous
			// arrays no longer shares data with this struct after Clear.
			bMAHostID			= new byte[4];
			bMASeKey			= new byte[16];
			bPassword			= new byte[32];
      FirmwareGeneration = 0;
      iDataAreaFomat = 0;
      blOutPutFAData = false;
    }
  } ;
  #endregion

  #region メディアアクセス用情報(MediaAccessParam) Structure
  /// <summary>
  /// A default instance has null buffers; Initialize zeroes every numeric field and allocates the
  /// three byte arrays, so call it before reading or writing the buffers.
  /// </summary>
  public struct MASecurityStatusStruct {
		public byte bProtocol_L;
		public byte bProtocol_H;
		public ushort usSecurityProfile;		//	Security Profile
		public byte bEnrollementState;
		public byte bAuthenticationState;
		public byte bLockingState;
		public ushort usNumOfAuAttempts;
		public ushort usExtendedStatusLength;
		public uint uiSequenceNumber;
		public uint uiMaxNumOfComs;
		public uint uiCurNumOfComs;
		public byte[] EncryptedData;			//	暗号化データ得る
		public byte[] DecryptedData;			//	復号化データ
		public byte[] HashData;					//	ハッシュデータ

		public void Initialize() {
			usSecurityProfile		= 0;
			bEnrollementState		= 0;
			bAuthenticationState	= 0;
			bLockingState			= 0;
			usNumOfAuAttempts		= 0;
			usExtendedStatusLength	= 0;
			uiSequenceNumber		= 0;
			uiMaxNumOfComs			= 0;
			uiCurNumOfComs			= 0;
			bProtocol_L				= 0;
			bProtocol_H				= 0;
			// Encrypted and decrypted buffers are both 64 bytes, and the hash buffer is 32 bytes;
			// the same sizes are used in MAHDDAuthenticateStruct.
			EncryptedData			= new byte[64];
			DecryptedData			= new byte[64];
			HashData				= new byte[32];
		}
	}

	/// <summary>
	/// Holds only byte buffers; until Initialize runs every array is null, and each call replaces
	/// all seven arrays with new zeroed ones.
	/// </summary>
	public struct MAHDDAuthenticateStruct {
		public byte[] EncryptedData;			//	暗号化データ得る
		public byte[] HashData;					//	ハッシュデータ
		public byte[] DecryptedData;			//	復号化データ
		public byte[] bNhdd;
		public byte[] bNhost;
		public byte[] bHostID;
		public byte[] bFhdd;

		public void Initialize() {
			EncryptedData		= new byte[64];
			HashData			= new byte[32];
			DecryptedData		= new byte[64];
			// bNhdd, bNhost and bFhdd are 16 bytes each, and bHostID is 4 bytes.
			bNhdd				= new byte[16];
			bNhost				= new byte[16];
			bHostID				= new byte[4];
			bFhdd				= new byte[16];
		}
	}
    #endregion

    #region Health Management Algorithm

    #region Health Record
    /// <summary>
    /// Holds a header, a table version, 56 bytes of overall info and one HealthRecordPerHead entry
    /// for each of 12 slots.
    /// </summary>
    public struct HealthRecordStruct
    {
        public Int64 lHeader;
        public Int64 lTableVersion;
        public byte[] bOverAllInfo;
        public HealthRecordPerHead[] DataPerHead;

        public void Init()
        {
            lHeader = 0;
            lTableVersion = 0;
            bOverAllInfo = new byte[56];
            // The 12 elements start as default HealthRecordPerHead values whose float arrays are
            // null; Init does not call Init on them. Because the elements are structs, call
            // DataPerHead[i].Init() on the array slot itself, since calling it on a copy (a local
            // or a foreach variable) leaves the slot unchanged.
            DataPerHead = new HealthRecordPerHead[12];
        }
    }

    #region Data Value per Head
    /// <summary>
    /// Eight scalar values in ON/OFF pairs, plus four float arrays that stay null until Init runs.
    /// </summary>
    public struct HealthRecordPerHead
    {
        public float fRRO_ON;
        public float fNRRO_ON;
        public float fDiskShift_ON;
        public float fStability_ON;
        public float fRRO_OFF;
        public float fNRRO_OFF;
        public float fDiskShift_OFF;
        public float fStability_OFF;
        public float[] fRROFFTFreq;
        public float[] fRROFFTValue;
        public float[] fNRROFFTFreq;
        public float[] fNRROFFTValue;

        public void Init()
        {
            fRRO_ON = 0;
            fNRRO_ON = 0;
            fDiskShift_ON = 0;
            fStability_ON = 0;
            fRRO_OFF = 0;
            fNRRO_OFF = 0;
            fDiskShift_OFF = 0;
            fStability_OFF = 0;
            // All four arrays get the same length, 10, and each call to Init replaces them with
            // new zero-filled arrays.
            fRROFFTFreq = new float[10];
            fRROFFTValue = new float[10];
            fNRROFFTFreq = new float[10];
            fNRROFFTValue = new float[10];
        }
    }
    #endregion

    /// <summary>
    /// Init sets the flag to false and the instance ID to an empty string instead of leaving it
    /// null.
    /// </summary>
    public struct AutoDisableDeviceResult
    {
        public bool bAutoDisable;
        public string sInstanceID;

        public void Init()
        {
            bAutoDisable = false;
            sInstanceID = "";
        }
    }
    #endregion


    #endregion

    #region Test Revision Management
    /// <summary>
    /// One catalog row: script name, revision number, test code, and blBasicTest, which the
    /// reordering loop in makelist sets as its marker.
    /// </summary>
    public struct TestRevisionManagementStruct
    {
        public string stScriptName;
        public byte bRev;
        public UInt16 usTestCode;
        public bool blBasicTest;
        /// <summary>
        /// Resets blBasicTest to false along with the other fields; makelist relies on this so each
        /// new row starts unmarked.
        /// </summary>
        public void Init()
        {
            stScriptName = "";
            bRev = 0;
            usTestCode = 0;
            blBasicTest = false;
        }

    }
	#region Test Script Revision Management(TestScriptRevisionManagement) Structure
	public class TestRevisionManagement
    {
		/// <summary>
		/// A non-generic ArrayList that stores each TestRevisionManagementStruct as a boxed copy.
		/// Reading a row needs a cast and returns a copy, so changing a row means writing back a
		/// modified copy.
		/// </summary>
		public System.Collections.ArrayList TestScriptTableList;
		

		/// <summary>
		/// The list is fully built and reordered before the constructor returns.
		/// </summary>
		public TestRevisionManagement()
        {
            TestScriptTableList = new System.Collections.ArrayList();
            makelist();
        }

        /// <summary>
        /// Appends 64 rows in a fixed order, then moves the rows whose code is in the 0x1xxx range
        /// to the back. Calling it again on the same object appends another 64 rows rather than
        /// rebuilding the list.
        /// </summary>
        public void makelist()
        {
            TestRevisionManagementStruct list;

            // The first row starts from a new struct instead of Init; its fields are the same
            // defaults, with blBasicTest false.
            list = new TestRevisionManagementStruct();

            list.stScriptName = "Firmware Update";
            list.bRev = 0;
            list.usTestCode = 0x1005;
            // Add stores a boxed copy, so later changes to list do not alter rows already in the
            // list; that is why one local can be reused for every row.
            TestScriptTableList.Add(list);

            // Calling Init before each row clears the script name, revision, code and flag, so
            // nothing carries over from the row before.
            list.Init();
            list.stScriptName = "STD SEQ + WRITE ABORT DETECTION";
            list.bRev = 1;
            list.usTestCode = 0x1006;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "FALABRequest";
            list.bRev = 0;
            list.usTestCode = 0x4001;
            TestScriptTableList.Add(list);


            list.Init();
            list.stScriptName = "STD SEQ + MBR erase when NFF/NFF(Write Abort)";
            list.bRev = 3;
            list.usTestCode = 0x1007;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + SeqVfy when NFF/NFF(Write Abort)";
            list.bRev = 3;
            list.usTestCode = 0x1008;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "SMART Extended Self Test";
            list.bRev = 0;
            list.usTestCode = 0x2021;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "TORRITIX Ohio NFF Test";
            list.bRev = 0;
            // The code 0x2021 is also used by the SMART Extended Self Test row, and 0x100B, 0x2023
            // and 0x2052 each appear on two rows as well, so a search by test code alone can match
            // more than one row.
            list.usTestCode = 0x2021;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "TORRITIX Ohio Pre-Screaning Test";
            list.bRev = 0;
            list.usTestCode = 0x2022;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Not spin up at POR";
            list.bRev = 1;
            list.usTestCode = 0x100A;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Spin up at POR";
            list.bRev = 1;
            list.usTestCode = 0x100B;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "DALVITRO CLEAN-UP (3x\"00\"WRITE)";
            list.bRev = 0;
            list.usTestCode = 0x2011;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Initialize SMART Data";
            list.bRev = 1;
            list.usTestCode = 0x6002;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Merge RDM to PDM";
            list.bRev = 0;
            list.usTestCode = 0x6003;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "RI Seq for Draviria Norverix";
            list.bRev = 0;
            list.usTestCode = 0x2031;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Change SATA Speed 1.5 Gbps";
            list.bRev = 0;
            list.usTestCode = 0x5001;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Change SATA Speed 3.0 Gbps";
            list.bRev = 0;
            list.usTestCode = 0x5002;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Change SATA Speed 6.0 Gbps";
            list.bRev = 0;
            list.usTestCode = 0x5003;
            TestScriptTableList.Add(list);


            list.Init();
            list.stScriptName = "STD SEQ + Extended Self Test(Always)";
            list.bRev = 0;
            list.usTestCode = 0x100E;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Change Quiet Seek Mode";
            list.bRev = 0;
            list.usTestCode = 0x5004;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Change Nomal Seek Mode";
            list.bRev = 0;
            list.usTestCode = 0x5005;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Evvenia Option";
            list.bRev = 0;
            list.usTestCode = 0x2041;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Evvenia Evaluation";
            list.bRev = 0;
            list.usTestCode = 0x2042;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Ralvirix Special Screening";
            list.bRev = 1;
            list.usTestCode = 0x2091;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "SUN Special Seq";
            list.bRev = 3;
            list.usTestCode = 0x20A1;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Standard + Format Fast";
            list.bRev = 0;
            list.usTestCode = 0x100C;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Standard + Format User";
            list.bRev = 0;
            list.usTestCode = 0x100B;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Initialize SMART Data for Mobile";
            list.bRev = 0;
            list.usTestCode = 0x6001;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + SER Screening";
            list.bRev = 0;
            list.usTestCode = 0x1012;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Telrera Screening";
            list.bRev = 0;
            list.usTestCode = 0x2023;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "RI for Automotive";
            list.bRev = 0;
            list.usTestCode = 0x2032;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "FA Lab Request + Ding Judgement";
            list.bRev = 1;
            list.usTestCode = 0x4002;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + Ding Judgement";
            list.bRev = 0;
            list.usTestCode = 0x100F;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + Sustained Transfer Rate";
            list.bRev = 0;
            list.usTestCode = 0x2051;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + Sustained Transfer Rate ReadWrite";
            list.bRev = 0;
            list.usTestCode = 0x2052;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + MBR + WABORT + DING";
            list.bRev = 1;
            list.usTestCode = 0x1010;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + Dump LBA 0 - 2 when NFF";
            list.bRev = 0;
            list.usTestCode = 0x1011;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + WAD(RHE1&&DST)&SMARTinit";
            list.bRev = 0;
            list.usTestCode = 0x6004;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "FFSFuncEnablewith_Upadate";
            list.bRev = 1;
            list.usTestCode = 0x5006;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "FFSFuncEnable_CheckOnly";
            list.bRev = 1;
            list.usTestCode = 0x5007;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + RdPerformanceTest";
            list.bRev = 0;
            list.usTestCode = 0x2082;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "LBA Clip";
            list.bRev = 0;
            list.usTestCode = 0x5008;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + OSV";
            list.bRev = 0;
            list.usTestCode = 0x2023;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Caldalor Security Erase";
            list.bRev = 0;
            list.usTestCode = 0x2073;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Google Test and Security Erase";
            list.bRev = 0;
            list.usTestCode = 0x2064;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Google Test Only";
            list.bRev = 0;
            list.usTestCode = 0x2061;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Google Test + Erase + Verify";
            list.bRev = 0;
            list.usTestCode = 0x2062;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Google Erase + Verify";
            list.bRev = 0;
            list.usTestCode = 0x2063;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "NDF screen ans Zero fill";
            list.bRev = 0;
            list.usTestCode = 0x20B3;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Std Seq + WriteBinayData";
            list.bRev = 0;
            list.usTestCode = 0x6005;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "FAI Test Sequence";
            list.bRev = 1;
            list.usTestCode = 0x20B1;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "FAI Test Sequence for Torritix";
            list.bRev = 1;
            list.usTestCode = 0x20B2;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "IBM Test Sequence";
            list.bRev = 0;
            list.usTestCode = 0x2071;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "IBM Request Sequence";
            list.bRev = 0;
            list.usTestCode = 0x2072;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Dish Network Screening";
            list.bRev = 0;
            list.usTestCode = 0x2043;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Apple Type4 Screening";
            list.bRev = 0;
            list.usTestCode = 0x2081;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Measure Sustained Transfer Rate";
            list.bRev = 0;
            list.usTestCode = 0x2053;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Sustained Transfer Rate Selected";
            list.bRev = 0;
            list.usTestCode = 0x2052;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "Std Seq + MA Disable";
            list.bRev = 0;
            list.usTestCode = 0x2044;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + Read DMA Verify";
            list.bRev = 0;
            list.usTestCode = 0x1100;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + Quick Rd Scan Test";
            list.bRev = 0;
            list.usTestCode = 0x1013;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + Sequential Rd Verify until RHE=100";
            list.bRev = 0;
            list.usTestCode = 0x1014;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + OQA Emulation";
            list.bRev = 0;
            list.usTestCode = 0x1101;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + DQA Option";
            list.bRev = 0;
            list.usTestCode = 0x1015;
            TestScriptTableList.Add(list);

            list.Init();
            list.stScriptName = "STD SEQ + Oracle Screening";
            list.bRev = 0;
            list.usTestCode = 0x20A2;
            TestScriptTableList.Add(list);

            list.Init();

            // Entries whose test code has 1 as its top hex digit (for example 0x1007 & 0xF000 ==
            // 0x1000) get blBasicTest set to true and go to the back of the list. Count does not
            // change while the loop runs. After RemoveAt(i), the next entry slides down to index
            // i, and i is stepped back so it is checked next. The entries moved to the back are
            // reached again later in the same pass, but are left where they are.
            for (int i = 0; i < TestScriptTableList.Count; i++)
            {
                list.Init();
                // The cast unboxes a copy of row i; changes to list do not reach the stored box
                // until the copy is added back.
                list = (TestRevisionManagementStruct)TestScriptTableList[i];
                // The !blBasicTest check keeps moved rows from being moved again, which is what
                // lets the loop end. With the 64 rows above, 18 codes match; for example 0x1100 &
                // 0xF000 is also 0x1000. Afterwards the 46 other rows keep their order at indices
                // 0 to 45, and the 18 matched rows follow at 46 to 63 in the order they were
                // added.
                if ((list.usTestCode & 0xF000) == 0x1000 && !list.blBasicTest)
                {
                    TestScriptTableList.RemoveAt(i);
                    // The flag is set on the local copy after the old box is removed, and Add then
                    // stores this updated copy at the end.
                    list.blBasicTest = true;
                    TestScriptTableList.Add(list);
                    i--;
                }
            }



        }
    }
	#endregion
  #endregion

  // Test Step Management
  public class TestStepManagement
  {
    /// <summary>
    /// Each row is {step keyword, flag string}; GetLength(0) gives the row count and GetLength(1)
    /// is 2.
    /// </summary>
    public string[,] Table;

    public TestStepManagement()
    {
      // There are 88 rows. The flag column is "1" only for OPTEVVENIADUMP, OPTEVTLOG,
      // OPTHEADUBFCSTA, OPTHEADUBFCSTA5 and OPTHEADBER, and "0" for all others. The first 66 rows,
      // up to SMARTSTS, are in alphabetical order, but the rows after them are not, so the table
      // cannot be searched as if sorted. Inserting a row shifts the index of every row after it.
      Table = new string[,]{
                             {"BUTTERFLYSEEK",              "0"},
                             {"CRESCENDOSEEK",              "0"},
                             {"DATAERASE",                  "0"},
                             {"DEFMAP",                     "0"},
                             {"DSTLOGCLEAR",                "0"},
                             {"END",                        "0"},
                             {"FULLSTROKESEEK",             "0"},
                             {"GOTO",                       "0"},
                             {"HEADAMP",                    "0"},
                             {"HEALTHLOG",                  "0"},
                             {"INQWTRDCOMP",                "0"},
                             {"JUDGERST",                   "0"},
                             {"LABEL",                      "0"},
                             {"LOOP",                       "0"},
                             {"OPTDEFMAP",                  "0"},
                             {"OPTDEFMAPREASENTRY",         "0"},
                             {"OPTDELLPUNCTURE",            "0"},
                             {"OPTDSTLOGCLEAR",             "0"},
                             {"OPTEVVENIADUMP",            "1"},
                             {"OPTEVTLOG",                  "1"},
                             {"OPTFIRMWAREUPDATE",          "0"},
                             {"OPTFMTCLEARRDM",             "0"},
                             {"OPTFMTFASTSRV",              "0"},
                             {"OPTFMTUSERAREA",             "0"},
                             {"OPTFMTUSERSRV",              "0"},
                             {"OPTHEADAMP",                 "0"},
                             {"OPTHEADUBFCSTA",             "1" },
                             {"OPTHEADUBFCSTA5",            "1" },
                             {"OPTHEADBER",                 "1"},
                             {"OPTMBRERASE",                "0"},
                             {"OPTRDMTOPDMMERGE",           "0"},
                             {"OPTRDMWTREP",                "0"},
                             {"OPTREASERRLOG",              "0"},
                             {"OPTSEQRDCOMP",               "0"},
                             {"OPTSEQVFY",                  "0"},
                             {"OPTSERVO",                   "0"},
                             {"OPTSETFEATURES",             "0"},
																{"OPTSETVENDORFEATURES",       "0"},
                             {"OPTSMARTATTRI",              "0"},
                             {"OPTSMARTATTRILOGCLEAR",      "0"},
                             {"OPTSMARTERRLOG",             "0"},
                             {"OPTSMARTLOG",                "0"},
                             {"OPTSMARTLOGCLEAR",           "0"},
                             {"OPTSMARTLONG",               "0"},
                             {"OPTSMARTSHORT",              "0"},
                             {"OPTSMARTSTS",                "0"},
                             {"OPTSPINDOWNUP",              "0"},
                             {"OPTTELRERASCREENING",       "0"},
                             {"OPTWTABT",                   "0"},
                             {"RNDRD",                      "0"},
                             {"RNDRDWTRDCOMP",              "0"},
                             {"RNDVFY",                     "0"},
                             {"RNDWT",                      "0"},
                             {"RNDWTRDCOMP",                "0"},
                             {"SCRATCH",                    "0"},
                             {"SEQRD",                      "0"},
                             {"SEQRDCOMP",                  "0"},
                             {"SEQVFY",                     "0"},
                             {"SEQWT",                      "0"},
                             {"SERVO",                      "0"},
                             {"SMARTATTRI",                 "0"},
                             {"SMARTERRLOG",                "0"},
                             {"SMARTLOG",                   "0"},
                             {"SMARTLONG",                  "0"},
                             {"SMARTSHORT",                 "0"},
                             {"SMARTSTS",                   "0"},
                            
                             {"OPTDEFMAPENTRYCOUNT",        "0"},
                             {"OPTTEMPERATURE",             "0"},
                             {"OPTDINGJUDGE",               "0"},
                             {"OPTSUSTAINTRANSFERRATE",     "0"},
                             {"DUMPLBA_NFF",                "0"},
                             {"FFSENABLECHECK",             "0"},
                             {"DUMPTFCLOG",                 "0"},
                             {"RDPERFORMANCE",              "0"},
                             {"MAXLBACHANGE",               "0"},
                             {"SUNSPECIAL",                 "0"},
                             {"WRITEBINARYIMAGE",           "0"},      //2006/10/30
                             {"DISABLEPASSWORD",            "0"},
                             {"SETPASSWORD",                "0"},
                             {"READMINMAXLBA",              "0"},
                             {"OWTRAGETLBA",                "0"},
                             {"CLEARTARGETSECTOR",          "0"},
                             {"SMARTSCREENING",             "0"},
                             {"OPTSUSTAINSELECT",           "0"},    //2007/01/16
                             {"OPTCOMPFILLDATA",           "0"},    //2007/02/21
                             {"OPTSEQRDDMA",                "0"}, //OPTSEQRDDMA  2007/11/6
                             {"OPTRNDDMA",                 "0"}, //OPTRNDDMA   2007/11/6
                             {"HEADUBFCVERIFY",            "0"}, //2012/10/4
                            };

    }
  }

  #endregion
}
