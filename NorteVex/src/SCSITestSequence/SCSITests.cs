/* File Name : SCSITests.cs
 * 	version : 1.0
 * Description : SCSI i/f HDD common test calss
 * Function List :
 *		public int DeviceCheckEx(ref HDDInfoStruct hddInfo, AspiIO aiTest, PortInfo portInfo)
 *		public bool DeviceCheck(String strModel, ref int wk_iDevice, ref String strIFType, ref int iProduct)
 *		private int	CompareModelName( String strMdOrig, String strMdComp )
 *		public bool CompareString( String strData1, String strData2, String Disregard)
 *		protected bool SetSenseTable(ref SenseTable snsTable, String strFile)
 *		public uint GetPortInquiryStandard(ref PortInfo[] port_info, ref HDDInfoStruct[] Hdd_info, 
 *			ref	AspiIO aiTest, Byte byHaCount, ref System.Windows.Forms.ProgressBar prgScan, ref HBAInfo[] HBA_info)
 *		protected String GetSelfTestResultMsg( Byte bRCode )
 *		public String GetSpecValue(String strModel, int iOriCode)
 *		private String GetSpecStr(int iOriginate, String strCompStr)
 *		protected int	WaitUnitReadySEC( int ntm, ref double dbPrgress, double dbPercent )
 *		public override void ImmediateHDD()
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Collections;

using NorteVex.Common;
using NorteVex.GUI;
using NorteVex.HDDTestSequence;
using NorteVex.SCSICommands;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
  /// <summary>
  /// HDD TEST用基本クラス(SCSI i/f用)
  /// </summary>
	public class SCSITests : HDDTests 
	{
    //------------------------------------------------------
		/// <summary>製品TYPE:Error </summary>
		public const int PRODUCT_ERROR = 0;
		/// <summary>製品TYPE:Other </summary>
		public const int PRODUCT_OTHER = 255;
    /// <summary>エラーコード(備考追記用数値) </summary>
    protected uint m_uiExtErrCode;
    /// <summary>HDD制御用ポートアクセスクラス操作用構造体</summary>
    protected PortInfo m_piSCSI;
    /// <summary>SENSEテーブル</summary>
    protected SenseTable m_snsTable;
    /// <summary>SENSE領域</summary>
    public byte[] m_SenseArea = new byte[34];
    /// <summary>CDB領域</summary>
    public byte[] m_CDBByte = new byte[16];

    /// <summary>テストポート番号(0-15)</summary>
    public override int pTestPortIndex {
			// Returns the bPortIndex of the port this instance is bound to; GetPortInquiryStandard
			// sets it to the zero-based slot of the drive.
			get { return m_piSCSI.bPortIndex; }
		}

    /// <summary>HDD ID</summary>
    public override int pTestPortNumber {
			// Returns bPortNum, which the scan sets to the slot plus one, so slot 0 reports port
			// number 1.
			get { return m_piSCSI.bPortNum; }
		}

    /// <summary>
    /// SCSI I/F用初期値セット
    /// </summary>
		public SCSITests() 
		{
		}

    /// <summary>
    /// 拡張されたHDD情報の取得
    /// </summary>
    public override int GetExtendedHDDInfo(AspiIO aiTest, PortInfo portInfo, int iPortNum, ref HDDInfoStruct hdd_info) {
      // The return value is only the zone-information result; the drive-information calls below
      // don't change it.
      int iRet = 0;
      hdd_info.ziData = new ZoneInfo();
      CZoneInformation zoneInf = new CZoneInformation(aiTest, portInfo, hdd_info);
      iRet = zoneInf.GetZoneInformation(ref hdd_info.ziData);

      // Product type 3 takes its power-on hours from QualenixDriveInformation. Model types 301-307 also
      // get their part number and manufacture date from the SJ log pages.
      if ( m_Hddinfo.ProductType == 3 ) {
			  QualenixDriveInformation qualenixInfo = new QualenixDriveInformation(aiTest, portInfo, hdd_info);
        qualenixInfo.GetQualenixDriveInfo();
        hdd_info.PowerOnHours = qualenixInfo.m_POH;
      } else if (( m_Hddinfo.ModelType == 301 ) ||
          ( m_Hddinfo.ModelType == 302 ) ||
          ( m_Hddinfo.ModelType == 303 ) ||
          ( m_Hddinfo.ModelType == 304 ) ||
          ( m_Hddinfo.ModelType == 305 ) ||
          ( m_Hddinfo.ModelType == 306 ) ||
          ( m_Hddinfo.ModelType == 307 ) )
      {
        SJDriveInformation sj = new SJDriveInformation(aiTest, portInfo, hdd_info);
        sj.GetSJDriveInfo();
        hdd_info.PartNumber    = sj.m_PartNumber;
        hdd_info.MfgDate       = sj.m_MFGDate;
        hdd_info.PowerOnHours  = sj.m_POH;
      }
      return iRet;
    }

    /// <summary>
    /// 拡張された修正等の要求への対応
    /// </summary>
    public int DeviceCheckEx(ref HDDInfoStruct hddInfo, AspiIO aiTest, PortInfo portInfo)
    {
      // Only product type 3 has its vendor model name replaced by the vendor-unique inquiry
      // result; other types are left as they are, and the method returns 0 in every case.
      if ( hddInfo.ProductType == 3 ) {
        DriveInquiry inquiry = new DriveInquiry(aiTest,portInfo);
        inquiry.GetVUInquiryStandard();
        hddInfo.VendorModel = inquiry.bufVUModelName;
      }
      return 0;
    }

    /// <summary>
    /// ３つの基本情報からDevice別情報取得
    /// </summary>
    /// <param name="strModel">OM</param>
    /// <param name="wk_iDevice">Device</param>
    /// <param name="strIFType">ＩＦ Type</param>
    /// <param name="iProduct"> 製品種別</param>
    /// <returns>一致するデバイス情報が見つかった場合 true</returns>
    public bool DeviceCheck(String strModel, ref int wk_iDevice, ref String strIFType, ref int iProduct)
    {
      String strFile;
      String strORData;
      int iRet;
      int iOrg;
      ArrayList aList = new ArrayList() ;	//デバイス情報保管用
      bool Ret = false;
      int wkDevice = wk_iDevice;
      int wk_iIFType = 0;			//IFTYPE

      //--- 引数チェック ---//
      if ( strModel == "" ) {
        return false;
      }
      if ( strModel == null ) {
        return false;
      }

      //--- 前後のスペース除去 ---//
      strModel = strModel.TrimStart(null);
      // TrimStart and TrimEnd with a null argument strip whitespace from both ends.
      strModel = strModel.TrimEnd(null);

      //--- デバイス情報ファイルからデバイス情報を取得 ---//
      //--- strData = (int)wk_iDevice + "\t" + (String)MODEL名 + "\t" 
      //                     + (int)製品種別 + "\t" + (int)回転数種 + "\t" + (int)IFTYPE 
      strFile = System.Windows.Forms.Application.StartupPath + "\\" + "DeviceInformation.txt";  // 検索デバイス情報格納ファイル名
      // The device list must sit in the executable's folder; if it is missing, the user sees a
      // message box and the method reports no match.
      if ( !File.Exists(strFile) ) {
        strORData = "[" + strFile + "]   Not File";
        MessageBox.Show(strORData);
        return false;
      }

      //--- ファイルより情報を取得 ---//
      //--- 情報を(Device)(Model名)        (製品種別)(回転種)(IFTYPE)の形で取得
      System.IO.StreamReader sr = new System.IO.StreamReader( strFile, System.Text.Encoding.Default );
      while ( sr.Peek() != -1 ) {
        strORData = sr.ReadLine();
        if ( strORData == "" ) {
          continue;
        }
        // Each non-empty line is stored as its tab-separated fields, with field 0 the device
        // number and field 1 the model name.
        aList.Add(strORData.Split('\t'));
      }
      sr.Close();	

      Ret = false;
      iOrg = 0;
      // The best score starts at PRODUCT_OTHER (255), so any nonzero CompareModelName score beats
      // it; lower scores win because 1 is an exact match and 4 the weakest partial one.
      iRet = PRODUCT_OTHER;
      foreach ( string[] strmd in aList){
        // A row whose model column reads "Device" is the header row and is skipped.
        if (strmd[1] == "Device")  continue;
        iOrg = CompareModelName(strModel, strmd[1]);
        if (( iOrg != 0 ) && (iRet > iOrg) ){
          iRet = iOrg;
          // Convert.ToInt16 throws if the device column of a matching row isn't numeric.
          wk_iDevice = Convert.ToInt16(strmd[0]);
          Ret = true;
        }
        if ( Ret ) {
          strIFType = "SCSI";
        }
        // An exact match can't be bettered, so the scan stops there.
        if ( iOrg == 1 ) {
          break;
        }
      }
      // iOrg holds the score of the last row compared, so unless the loop stopped on an exact
      // match the caller's original device number is put back; a partial match then still leaves
      // Ret true.
      if (iOrg != 1) {
        wk_iDevice = wkDevice;
      }

      //Device情報から Productを作成
      if (iProduct == 0) {
        iProduct = PRODUCT_OTHER;
      }
      
      // The hundreds digit of the device number serves as the interface class, e.g. device 301
      // gives 3 and device 105 gives 1.
      wk_iIFType = wk_iDevice/100;
      // PadRight(3) keeps Substring from throwing on names shorter than three characters; prefixes
      // are tested in order, and a name matching none falls back to the interface class alone.
      if ( strModel.PadRight(3,' ').Substring(0,3) == "DK3" ) {
        iProduct = 3;
      }
      else if ( strModel.PadRight(3,' ').Substring(0,3) == "DK5" ) {
        iProduct = 3;
      }
      else if ( strModel.PadRight(3,' ').Substring(0,3) == "HUS" ) {
        if ( wk_iIFType==1 ) {
          iProduct = 3;
        }             
        else if ( wk_iIFType==3 ) {
          iProduct = 5;	
        }  
      }
      else if ( strModel.PadRight(3,' ').Substring(0,3) == "DKR" ) {
        iProduct = 5;
      }
      else if ( strModel.PadRight(3,' ').Substring(0,2) == "IC" ) {
        if ( wk_iIFType==2 ) {
          iProduct = 4;	
        }
        else if ( wk_iIFType==3 ) {
          iProduct = 5;	
        }
      }
      else if ( wk_iIFType==1 ) {
        iProduct = 3;
      }
      else if ( wk_iIFType==3 ) {
        iProduct = 5;
      }
      else {
        iProduct = PRODUCT_OTHER;
        // Only this fallback turns Ret false; each prefix branch keeps the file-scan result, even
        // when it leaves iProduct unchanged.
        Ret = false;
      }
      return Ret;
    }

    /// <summary>
    /// モデルの比較
    /// </summary>
    /// <param name="strMdOrig">比較する"モデル"</param>
    /// <param name="strMdComp">比較元の"モデル"</param>
    /// <returns>"比較の結果(0:一致しない,1:完全に一致する,2:明らかに一致する,3,4:部分的に一致する)"</returns>
    private int	CompareModelName( String strMdOrig, String strMdComp )
    {
      String[]	strM = {"", ""};
      String	strMn  = "";
      String  strMo  = "";
      Byte	byRetCode = 0;

      // Identical strings score 1 at once, before any padding or prefix handling.
      if ( strMdOrig == strMdComp ) {
        byRetCode = 1;
        return byRetCode;
      }
      strMn = strMdOrig;

      //--- 前後にblankを含めて20ケタになるように
      strMn = strMn.PadRight(20,' ');
      // Both names are padded to 20 characters so the fixed-position Substring calls below can't
      // run past the end.
      strMdComp = strMdComp.PadRight(20,' ');

      //--- "Hitachi"は省略して分析 ---//
      if ( strMn.Substring(0,7) == "Hitachi" ) {
        // A leading seven-letter vendor word is removed together with the character after it, in
        // both its mixed-case and its upper-case-plus-space spelling, so the model text then
        // starts at position 0.
        strMn = strMn.Remove(0,8);
      }
      if ( strMn.Substring(0,8) == "HITACHI " ) {
        strMn = strMn.Remove(0,8);
      } 

      //--- モデル名は"形式名"とアルファベット1文字で認識する
      if ( strMn.Substring(0,7) == "HITACHI" ) {
        // Reached when the upper-case vendor word is still at the start; a match needs the same
        // characters 8 to 10 and character 12 in both names and scores 2.
        strM[0] = strMn.Substring   (8,3)+strMn.Substring   (12,1);
        strM[1] = strMdComp.Substring(8,3)+strMdComp.Substring(12,1);
        if ( strM[0] == strM[1] ) {
          byRetCode = 2;	// 明らかに一致の場合
        }
      } else if ( strMn.Substring(0,2) == "DK" ) {
        // For names with this two-letter prefix, characters 0 to 2 plus character 4 form the key,
        // so names that differ only at position 3 still score 2.
        strM[0] = strMn.Substring(    0,3)+strMn.Substring     (4,1);
        strM[1] = strMdComp.Substring(0,3)+strMdComp.Substring (4,1);
        if ( strM[0] == strM[1] ) {
          byRetCode = 2;	// 明らかに一致の場合
        }
      } else {
        strMo = strMn.Substring(0,3);
        // For names with this three-letter prefix the score grades how much matches: positions 3
        // to 6 plus 9 to 10 give 2, positions 3 to 4 plus 9 to 10 give 3, and positions 9 to 10
        // alone give 4.
        if ( strMo == "HUS" ) {
          if ( strMdComp.Length < 15 ) return byRetCode;
          if (( strMn.Substring(3,4) == strMdComp.Substring(3,4)  )&&
            ( strMn.Substring(9,2) == strMdComp.Substring(9,2)) ) {
            byRetCode = 2;
          }
          else if (( strMn.Substring(3,2) == strMdComp.Substring(3,2)  )&&
            ( strMn.Substring(9,2) == strMdComp.Substring(9,2)) ) {
            byRetCode = 3;
          }
          else if ( strMn.Substring(9,2) == strMdComp.Substring(9,2) ) {
            byRetCode = 4;
          }
        }
      }
      // A name that fits none of the patterns, or whose key differs, returns 0, which callers read
      // as no match.
      return byRetCode;
    } 

    /// <summary>
    /// ２つの文字列を比較して、完全に同一かを判別
    /// 不要な文字列 Disregardが指定されている場合は、不要な文字列は除外した表示で比較する
    /// </summary>
    public bool CompareString( String strData1, String strData2, String Disregard)  
    {
      String strCompare1 = strData1;
      String strCompare2 = strData2;
      int iDis;
      // Each position where Disregard starts in the second string is deleted from both strings,
      // one character at a time, until none remains; e.g. with "-", "ABXC" and "AB-C" both become
      // "ABC" and compare equal.
      iDis = strCompare2.IndexOf(Disregard);
      while ( iDis>=0 ) {
        strCompare1 = strCompare1.Remove(iDis,1);
        strCompare2 = strCompare2.Remove(iDis,1);
        iDis = strCompare2.IndexOf(Disregard);
      }

      if (strCompare1 == strCompare2) {
        return true;
      }
      return false;
    } 

    /// <summary>
    /// SENSE TABLEセット
    /// </summary>
    protected bool SetSenseTable(ref SenseTable snsTable, String strFile)
    {
      String   strFilePath;
      SenseEntry  snsData;
      String   strORData;
      Byte sk;
      Byte asc;
      Byte ascq;
      String   errna;

      //フルパスに変更
      strORData = System.Windows.Forms.Application.StartupPath;
      // The definition file is resolved against the executable's folder; a missing file returns
      // false and leaves snsTable as it was.
      strFilePath = strORData+"\\"+strFile;

      //存在チェック
      if (!File.Exists(strFilePath)) {
        return false;
      }

      //SENSE定義ファイルから情報を取得//
      String TempFilePath;
      TempFilePath = System.IO.Path.GetTempFileName();
      // Reading goes through a temporary copy, which is deleted once the reader is closed.
      File.Copy(strFilePath, TempFilePath, true);
      StreamReader sr = new StreamReader( TempFilePath, System.Text.Encoding.Default );
      // A fresh table replaces whatever the caller passed in, so entries are never merged into an
      // earlier table.
      snsTable = new SenseTable(); 
      while ( sr.Peek() != -1 ) {
        strORData = sr.ReadLine();
        if ( strORData == "" ) {
          continue;
        }
        String[] strdev = strORData.Split('\t');
        //配列downcheck//
        if ( strdev.Length < 4 ) continue;
        //ローカル文字から定義ファイルを分析
        if ( !(CheckString(ref strdev[0], 2)) ) continue;	// SK
        // The sense key is the first hex digit of field 0, and ASC and ASCQ are the first two hex
        // digits of fields 1 and 2; e.g. "5", "24", "00" give 5, 0x24 (36) and 0.
        sk   = Convert.ToByte(strdev[0].Substring(0,1),16);
        asc  = Convert.ToByte(strdev[1].Substring(0,2),16);
        ascq = Convert.ToByte(strdev[2].Substring(0,2),16);
            //英数字取得
        errna = strdev[3];
        snsData = new SenseEntry(sk,asc,ascq,errna);
        snsTable.Add(snsData);
      }
      //ファイルを閉じる//
      sr.Close();

      //テンポラリファイルの削除//
      File.Delete(TempFilePath);

      return true;
    }

    /// <summary>
    /// HDD情報のチェック: SCSI I/F
    /// [機能概要]:デバイス情報ファイルからHDDのデバイス情報を取得する
    /// </summary>
    /// <param name="port_info">結果格納:ポート情報構造体</param>
    /// <param name="Hdd_info">結果格納:HDD情報構造体</param>
    /// <param name="aiTest">PCIカード操作クラス</param>
    /// <param name="byHaCount">PCIカード数</param>
    /// <param name="prgScan">スキャンバーコントロール</param>
    /// <param name="HBA_info">HBA情報</param>
    /// <returns>検出したHDD数</returns>
    public uint GetPortInquiryStandard( ref PortInfo[] port_info, 
                                        ref HDDInfoStruct[] Hdd_info, 
                                        ref AspiIO aiTest, 
                                        Byte byHaCount,  
                                        ref System.Windows.Forms.ProgressBar prgScan,
                                        ref HBAInfo[] HBA_info)
    {
      //------------------------------------------
      String  strBuf;
      int   iRet;	             //制御用
			int		iPort	   = 0;		   //HDD情報取得ポート数累積
      SRB32_MC_HAInquiry iq    = new SRB32_MC_HAInquiry();
      SRB32_MC_GDEVBlock gb    = new SRB32_MC_GDEVBlock();
      SRB32_MC_SCSICapacity cp = new SRB32_MC_SCSICapacity();
      cp.srb_Exec = new SRB32_MC_ExecSCSICmd();
      PortInfo portInfo;
      portInfo = new PortInfo();
      CapacityCalc CapCal   = new CapacityCalc();
      int ilPrgCount = 0;
      strBuf = "";
 
      if (byHaCount>0) {
        // 90 progress units are split among the host adapters by integer division, e.g. 4 adapters
        // add 22 each after their targets are scanned.
        ilPrgCount = 90/byHaCount;
      }
      for  ( iq.SRB_HaId = 0; iq.SRB_HaId < byHaCount; iq.SRB_HaId++ ) {
        // Adapters beyond the HBA_info array or marked disabled are skipped without any inquiry.
        if (( iq.SRB_HaId >= HBA_info.Length ) || (!HBA_info[iq.SRB_HaId].blEnable)) continue;
        //HA_IDの1つ1つでイニシエータ情報を取得する
        iRet = aiTest.GetScsiHaInquiry(iq);
        if ( iRet != 0 ) {
				  strBuf = strBuf + "   Status:" +  iRet.ToString("X2") + " - ErrorStop\r\n";
        } else {
			  // portInfo is one object reused for every target: its base address carries the
			  // adapter id and its device address the target id for the commands below.
			  portInfo.uiBaseAddr = iq.SRB_HaId;
        aiTest.ScanASPIBus(iq.SRB_HaId);
        //TARGET NUM = 0-15 or 0-127 (16進数)//
        for ( int i = 0; i < iq.HA_MaxTargets; i++ ) {
          // The target already recorded as the system drive (SCSI, same adapter and target id) is
          // never probed.
          if (Form1.SysDrvInfo.blEnable) {
            if ((Form1.SysDrvInfo.sInterfaceType == "SCSI")) {
              if (Form1.SysDrvInfo.usHaID == iq.SRB_HaId) {
                if (Form1.SysDrvInfo.usTargetID == i) {
                  continue;
                }
              }
            }
          }
          gb.SRB_HaId = iq.SRB_HaId;
          gb.SRB_Target = (byte)i;
          aiTest.GetDeviceType(gb);
          // A target is kept when the device-type query returns status 1 or reports device type 0;
          // anything else is skipped.
          if ((gb.SRB_Status != 1) && (gb.SRB_DeviceType != 0)) continue;
	  			strBuf = strBuf + "Target<" + i.ToString() + ">\r\n";

          //INQUIRY送信,ターゲットの情報を取得する
          portInfo.uiDevCtrlAddr = (uint)i;
          DriveInquiry dInquiry = new DriveInquiry(aiTest,portInfo);
  				if ( (iRet = dInquiry.GetInquiryStandard()) != 0 ) {
	  				strBuf = strBuf + "   Status:" + iRet.ToString("X2") + " - ErrorStop\r\n";
            // A failed INQUIRY clears the current slot but doesn't advance iPort, so the next
            // target reuses it.
            Hdd_info[iPort].Clear();
            port_info[iPort].Reset();
            continue;
          }
 
          //INQUIRYデータ[4]が0のターゲットは対象外//
          if ( dInquiry.m_byBuff[4] == 0 ) continue;
            // The slot is cleared before it is filled, so nothing from an earlier, discarded
            // target remains in it.
            Hdd_info[iPort].Clear();

  //---Start Unitコマンド発行---//
            StartUnit su = new StartUnit(aiTest,portInfo);
            int retCode = su.IssueCommand();
            // Port status records 80 plus the START UNIT return code, e.g. 80 on success; it is
            // carried across the port Reset further down.
            port_info[iPort].bPortStatus = (byte)(80 + retCode);
            if ( su.m_SenseArea.Length > 21 ) {
              // Sense bytes 20 and 21 form a big-endian 16-bit value, e.g. 0x01 and 0x02 give
              // 0x0102 (258).
              Hdd_info[iPort].PORError = (ushort)((((ushort)su.m_SenseArea[20]) << 8 ) + su.m_SenseArea[21]);
            }

            double dbPrgress = 0;
            double dbPercent = 0;
            // WaitUnitReadySEC reads m_aiTest and m_piSCSI, so they are pointed at the current
            // target first.
            this.m_aiTest  = aiTest;
            this.m_piSCSI  = portInfo;
            int utyTimeout = 60;
            // The drive gets up to 60 seconds to become ready; on timeout it is dropped unless its
            // inquiry vendor field, upper-cased and trimmed, equals the one vendor name tested
            // here.
            if ( WaitUnitReadySEC( utyTimeout,ref dbPrgress,dbPercent )!= 0) { 
              if (dInquiry.bufMaker.ToUpper().Trim() != "HITACHI") {
	  				    strBuf = strBuf + "   Status:" + iRet.ToString("X2") + " - ErrorStop\r\n";
                Hdd_info[iPort].Clear();
                port_info[iPort].Reset();
                continue;
              }
            }

            //デバイス情報からI/F種別を判定する
            DeviceCheck(dInquiry.bufModelName, ref Hdd_info[iPort].ModelType, ref Hdd_info[iPort].IFType, ref Hdd_info[iPort].ProductType);

//---Inquiry送信
            dInquiry.GetInquiry(0x83,1,0);
            // GetProductType runs after DeviceCheck and may revise the product and model type
            // DeviceCheck set.
            dInquiry.GetProductType(ref Hdd_info[iPort].ProductType,ref Hdd_info[iPort].ModelType);
            dInquiry.GetInquiryPage80H(ref Hdd_info[iPort]);

          //--- 情報の取得に失敗 ---//
          if ( (dInquiry.bufModelName.Trim() == "") || (dInquiry.bufSerialNo.Trim() == "") )
          {
            // A target without both a model name and a serial number is discarded.
            Hdd_info[iPort].Clear();
            port_info[iPort].Reset();
            continue;
          }

          //--- PONSAS等疑似結果が戻ってきた場合は、HDDとはみなさない ---//
          if ( (dInquiry.bufModelName.PadRight(6,' ')).Substring(0,6) == "PSEUDO" ) {
            // The slot isn't cleared here; the Clear call made for the next target overwrites it.
            continue;
          }

          //--- 管理用ＰＣのＨＤＤ情報ならば採用しない ---//
          Hdd_info[iPort].ModelName = dInquiry.bufModelName.Trim();
          // Serials longer than eight characters keep only their last eight, e.g. "ABCD12345678"
          // becomes "12345678".
          if ( dInquiry.bufSerialNo.Trim().Length>8 ) {
            String strwk = dInquiry.bufSerialNo.Trim();
            Hdd_info[iPort].SerialNo  = strwk.Substring(strwk.Length-8,8);
          } else {
            Hdd_info[iPort].SerialNo  = dInquiry.bufSerialNo.Trim();
          }
          
          if ( Hdd_info[iPort].ProductType == 3 ) {
            // For product type 3, the serial from the vendor-unique page replaces the one just
            // trimmed.
            dInquiry.GetVUInquiryPage80H();		//ODA用処置
            Hdd_info[iPort].SerialNo = dInquiry.bufVUSerialNo;
          }
          Hdd_info[iPort].FWRev     = dInquiry.bufFWNo;
          Hdd_info[iPort].FWMinorRev= dInquiry.bufPCBNo;
          
          // A drive whose serial equals the first eight characters of the system-drive serial is
          // recorded as the system drive by adapter and target and then dropped, which also makes
          // later scans skip that target.
          if (( Form1.SysDrvInfo.sSerialNumber.Length >= 8 ) && 
              ( Form1.SysDrvInfo.sSerialNumber.Substring(0, 8) == Hdd_info[iPort].SerialNo.Trim() ) ) {
            Form1.SysDrvInfo.blEnable = true;
            Form1.SysDrvInfo.usHaID = iq.SRB_HaId;
            Form1.SysDrvInfo.usTargetID = (ushort)i;
            Hdd_info[iPort].Clear();
            port_info[iPort].Reset();
            continue;
          }

//---容量取得
          cp.srb_Exec.SRB_HaId  = (byte)portInfo.uiBaseAddr;		//バスアドレスセット
          cp.srb_Exec.SRB_Target= (byte)portInfo.uiDevCtrlAddr;	                //デバイスアドレスセット
          byte wk_PortStatus;
          // Reset would wipe the START UNIT status, so it is saved and put back.
          wk_PortStatus = port_info[iPort].bPortStatus;
          port_info[iPort].Reset();
          port_info[iPort].bPortStatus = wk_PortStatus;
          // Slots are numbered densely, with index iPort and port number iPort + 1, and the
          // adapter and target addresses are copied from portInfo.
          port_info[iPort].bPortIndex = (byte)(iPort);
          port_info[iPort].bPortNum = (byte)(iPort + 1);
          port_info[iPort].bPortType = 0;
          port_info[iPort].uiBaseAddr = portInfo.uiBaseAddr;
          port_info[iPort].uiDevCtrlAddr = portInfo.uiDevCtrlAddr;
          if ( (iRet = aiTest.GetScsiDriveCapacity(cp)) != 0 ) {
				    strBuf = strBuf + "   Status:" + iRet.ToString("X2") + " - ErrorStop\r\n";
          } else {
            Hdd_info[iPort].MaxLBA    = cp.ulMaxLBA;
            Hdd_info[iPort].BlockLen  = cp.ulBlockLen;
            // MaxLBA is the last addressable block, so the block count passed to LBAtoCapacity is
            // MaxLBA + 1.
            Hdd_info[iPort].Capacity  = CapCal.LBAtoCapacity(Hdd_info[iPort].MaxLBA + 1);
          }
          // The slot is counted even when the capacity read failed, leaving its size fields unset.
          iPort++;
          // Scanning stops once every port_info entry is filled; the check at the adapter level
          // then ends the adapter loop too.
          if (iPort >= port_info.Length) break;
        }
        }
        if (iPort >= port_info.Length) break;
        prgScan.Value += ilPrgCount;
        strBuf +="\r\n";
      }
      iq  = null;
      cp  = null;
      CapCal   = null;
      // The count returned is the number of filled slots, entries 0 to count - 1 of both arrays.
      return (uint)iPort;		//制御用
    }

    /// <summary>
    /// セルフタイマー結果文字列取得
    /// </summary>
    /// <param name="bRCode">結果コード</param>
    /// <returns>結果文字列</returns>
    protected String GetSelfTestResultMsg( Byte bRCode )
    {
      String	strWork = "";
      // Codes not listed here, such as 0x08 to 0x0E, return an empty string.
      switch ( bRCode ) {
        case 0x00:
          strWork = "Completed without error";
          break;

        case 0x01:
          strWork = "Aborted by SEND DIAGNOSTIC(100b)";
          break;

        case 0x02:
          strWork = "Aborted by Aplication client";
          break;

        case 0x03:
          strWork = "Unknown error occurred";
          break;

        case 0x04:
          strWork = "Completed with test element failed";
          break;

        case 0x05:
          strWork = "Self-test failed (1st Seg)";
          break;

        case 0x06:
          strWork = "Self-test failed (2nd Seg)";
          break;

        case 0x07:
          strWork = "Self-test failed (Ext Seg)";
          break;

        case 0x0F:
          strWork = "Self-test is in Progress";
          break;
      }
      return strWork;
    }

    /// <summary>
    /// GRID.BINから文字列を取得する
    /// [機能概要]:指定したファイル(GRID.BIN)から、引数のモデル名に合致する文字列を
    ///           オリジネートコードをキーにして探し出す
    /// </summary>
    /// <param name="strModel">取得するHDDのモデル名</param>
    /// <param name="iOriCode">オリジネートコード</param>
    /// <returns>String:取得したオリジネートにリンクする文字列 : "" - 見つからない</returns>
    public String GetSpecValue(String strModel, int iOriCode)
    {// 引数で渡したSpec定数が格納された文字列を返す
      //------------------------------------------
      String    strbf;
      String    strFile;
      String[]  strMatch ;
      String  strWkStr   = "";

      //--- フルパスに変更 ---//
      strbf = System.Windows.Forms.Application.StartupPath;
      strFile = strbf+ "\\" + "GRID.BIN";

      //--- 引数チェック ---//
      if ( strModel == "" ) {
        return "";
      }
      if ( strModel == null ) {
        return "";
      }

      //--- 前後のスペース除去 ---//
      strModel		= strModel.TrimStart(null);
      strModel		= strModel.TrimEnd(null);

      //--- ファイル存在の確認 ---//
      if ( !File.Exists(strFile) ) {		
        return "";
      }

      //--- バイナリーファイルより Modelと Original Codeが一致するデータを取得
      byte bRd;
      // The file is a series of records, each ended by a zero byte; bytes are buffered until a
      // zero arrives, and the record is then decoded with Str2BinClass.
      FileStream	   goFs = new FileStream(strFile, FileMode.Open, FileAccess.Read);
      BinaryReader     gobr = new BinaryReader(goFs);
      Str2BinClass     stb = new Str2BinClass();
      System.Collections.ArrayList aryResult = new System.Collections.ArrayList();

      //--- バイナリーファイル終端まで ---//
      while ( gobr.BaseStream.Position < gobr.BaseStream.Length ) { 
        //--- Binaryデータを1バイト読み込む ---//
        bRd = gobr.ReadByte();

        //--- "0"だったら、区切り ---//
        if ( bRd == 0 ) {
          //--- バッファに、文字が格納されている場合 ---//
          if (aryResult.Count > 0) {
	          byte[] strTmpStr = (byte[])aryResult.ToArray(typeof(byte));
            strbf = stb.Decode( strTmpStr );

            //--- 行データが途中で終わっているのをスキップ ---//
            if ( strbf == "" ) {
              // A record that decodes to an empty string is dropped and reading continues.
              aryResult.Clear();
              continue;
            }

            //--- 行データの終端まで「"モデル名”と”特性文字列"」の格納されている領域を走査 ---//
            strMatch = strbf.Split('\t');

            //--- 指定したモデルと一致した場合、OriginateにマッチしたSpec文字列を返す
            if (CompareModelName(strModel, strMatch[0]) != 0) {
              //Original Codeに一致する文字列-検索
              strWkStr = GetSpecStr(iOriCode, strMatch[1]);
              // Field 0 of a record is a model name and field 1 its code list; the first record
              // whose model scores nonzero and whose list holds the requested code ends the
              // search, otherwise the result stays "".
              if ( strWkStr != "" ) {
                break;
              }
            }
            aryResult.Clear();
          }
        } else {
          aryResult.Add(bRd);
        }
      }
      // Closing the BinaryReader also closes goFs.
      gobr.Close();
      return strWkStr;
    }

//---文字列分析
    /// <summary>
    /// GetSpecValue値から再度文字列を検索する
    /// [機能概要]:引数で渡された文字列をカンマで区切って配列化し
    ///            引数で渡した数字と一致したものがあれば、その文字列を返す
    /// </summary>
    /// <param name="iOriginate">検索条件(オリジネートコード：整数で渡される)</param>
    /// <param name="strCompStr">検索元文字列</param>
    /// <returns>検索されたもの</returns>
    private String GetSpecStr(int iOriginate, String strCompStr)
    {
      String strRet = "";
      // Null or empty input returns "" without splitting.
      if ( strCompStr == null ) {
        return "";
      }
      if ( strCompStr == "" ) {
        return "";
      }

      String strWkStr = strCompStr;
      //--- 比較用文字列の取出し ---//
      String[] strComp = strWkStr.Split(',');

      for ( int j=0; j<strComp.GetLength(0); j++ ) {
        String[] strConv = strComp[j].Split(':');
        // Each comma-separated entry is "code:text" with the code in hex, e.g. "1A:abc" matches
        // iOriginate 26 and yields "abc"; the loop doesn't stop at a match, so the last matching
        // entry wins.
        int iOrg    = Convert.ToInt32(strConv[0],16);
        if (iOriginate == iOrg) {
          strRet = strConv[1];
        }
      }
      return strRet;
    }

    /// <summary>
    /// Drive status confirmation
    /// </summary>
    /// <param name="ntm">補間有効時間</param>
    /// <param name="dbPrgress">Refrech ProgressBar Table</param>
    /// <param name="dbPercent">prograss Time</param>
    /// <returns>ターゲットステータス</returns>
	  protected int WaitUnitReadySEC(int ntm, ref double dbPrgress, double dbPercent )
	  {
		  DateTime  dtTime;								//スタート時間保持
		  DateTime  dtNow;								//経過時間保持用
		  TimeSpan  tsTime;								//タイマー値格納用時刻構造体
   		int       nTimer  = 0;					//STARTから経過した時間（sec） 
		  int       nTimerBk= 0;					//前回2秒経過時のタイマー値保持用 
		  // nResult starts at 2 and is replaced only by a TEST UNIT READY status, so a timeout
		  // before any command was sent returns 2.
		  int       nResult = 2;
      double    dbFristPrgress = dbPrgress;
      double    dbTotalPrgress;
      double    dbNowPrgress;
      // The elapsed fraction is scaled by ntm / dbPercent, so the progress added equals elapsed
      // seconds divided by dbPercent, e.g. ntm 60 and dbPercent 30 add 1 after 30 seconds.
      double    dbGaugePercent = ntm/dbPercent;
      TestUnitReady oTstUnitReady = new TestUnitReady( m_aiTest, m_piSCSI );		
		  dtTime  = System.DateTime.Now;				//計測開始時刻取得
		  while (nTimer <= ntm )
		  {
        dtNow       = System.DateTime.Now;					//再読み込み用に現在の時間を取得
			  tsTime      = dtNow.Subtract(dtTime);			//タイマ値計算
			  nTimer      = tsTime.Seconds;						//秒
			  nTimer     += (tsTime.Minutes * 60);			//以下分数による補正値
			  // Elapsed seconds are rebuilt from the TimeSpan parts, e.g. 1 minute 5 seconds gives
			  // 65.
			  nTimer     += (tsTime.Hours   * 60 * 60);

        dbNowPrgress = (double)nTimer/(double)ntm;
        dbNowPrgress = dbNowPrgress * dbGaugePercent;
        dbTotalPrgress  = dbFristPrgress + dbNowPrgress;
        // dbPrgress is passed by ref, so the caller sees the start value plus the progress added
        // so far.
        dbPrgress = dbTotalPrgress;

			  // TEST UNIT READY is sent at most once every two seconds, and a status of 0 ends the
			  // wait with 0.
			  if ( nTimer-nTimerBk >= 2 )
			  {
				  nTimerBk  = tsTime.Seconds;				//秒
				  nTimerBk += tsTime.Minutes * 60;	  //以下分数による補正値
				  oTstUnitReady.IssueCommand();				//ステータスチェック
				  nResult   = oTstUnitReady.m_TargetStatus;
          if ( nResult == 0 )
				  {
					  break;
				  }
			  }

			  //HDD待ちにもWndows操作を有効にする
			  try {
				  // DoEvents keeps the window responsive during the busy wait; any exception it
				  // throws is only written to the console.
				  Application.DoEvents();
			  } catch ( Exception e ) {
				  System.Console.WriteLine("Error in Thread WaitBusy :\r\n(" + e.Message + ")");
			  }
		  }
		  return nResult;
	  }

    /// <summary>
    /// StopUnitコマンドを発行してHDDを停止する
    /// </summary>
    public override void ImmediateHDD()
    {
      // STOP UNIT goes to the adapter and port this instance is bound to, and its result isn't
      // checked.
      StopUnit	su = new StopUnit(m_aiTest,m_piSCSI);
		  su.IssueCommand();
    }
	}

  /// <summary>
  /// SJ系ドライブ用SCSIテストクラス
  /// </summary>
  public class SCSISJTests : SCSITests
  {
    /// <summary>
    /// 初期化
    /// </summary>
    public SCSISJTests()
    {
    }
  }
}
