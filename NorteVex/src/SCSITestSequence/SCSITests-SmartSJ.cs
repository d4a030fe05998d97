/* File Name : SCSITests-SmartSJ.cs
 * Version : 1.0
 * Description : SMARTLogViper
 * Function List :
 *   public virtual int SetSMARTLogData(ref ArrayList LogPages)
 *   protected ulong GetSMARTIDData(ref ArrayList alLogPages,Byte bLogPage,int iIdx,uint uiLen)
 *   public virtual int GetRowDataSize()
 *   public virtual void SaveBinaryLog(FileStream fs,BinaryLogFile blog)
 *   public virtual void DecodeBinaryLog(FileStream fs,BinaryLogFile blog)
 *   public virtual void Clear()
 *   public virtual string GetSMARTLogText()
 */
using System;
using System.IO;
using System.Collections;
using System.Text;

using SelviNor;
using NorteVex.Common;
using NorteVex.HDDTestSequence;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
  /// <summary>
  /// SCSI Interface
  /// SMART Log解析クラスのデータ構造体
  /// </summary>
  public class SMARTLogData:SCSITests
  {
		/// <list type="bullet">
		/// <item>第0項:Write Log</item>
		/// <item>第1項:ReadLog</item>
		/// <item>第2項:StartStop Device</item>
		/// <item>第3項:情報取得ログデータ</item>
		/// </list>
	  public Byte[] m_bDefaultPages;
		/// <summary>DTMシークエラーエラー数 </summary>
	  public ulong m_SeekTimeOver;
		/// <summary>リマップ再試行時のシーク中止数 </summary>
	  public ulong m_ReallocatedSctMax;
		/// <summary>代替処理がおこなわれたセクタの総数 </summary>
	  public ulong m_ReallocatedSctCnt;
		/// <summary>ドライブのスピン アップ回数 </summary>
	  public ulong m_SpindleSSCount;
		/// <summary>ドライブが正常な速度に達するまでのスピン アップ試行回数 </summary>
	  public ulong m_SpinUpRetryCnt;
		/// <summary>スピン アップ時間超過回数 </summary>
	  public ulong m_SpinUpTimeOverCnt;
		/// <summary>ユニットレディ時間 </summary>
	  public ulong m_UnitReadyHoursCnt;
		/// <summary>ドライブの通電時間（時間） </summary>
	  public ulong m_PowerOnHours;
		/// <summary>ダミーライト開始回数 </summary>
	  public ulong m_DummyWriteCnt;
		/// <summary>スピン アップ開始時間 </summary>
	  public ulong m_SpinUpStartTime;
		/// <summary>スピン アップ終了時間 </summary>
	  public ulong m_SpinUpEndTime;
		///<summary>ドライブでオフライン状態で実行されたSMARTテストの数 </summary>
	  public ulong m_SMARTCheckOffLine;
		///<summary>No. of Checked NG Heads </summary>
	  public ulong m_OfflineChkHeadNum;

      /// <summary>
      /// SCSIインターフェース用SMARTログデータメモリ確保
      /// </summary>
    public SMARTLogData()
    {
      // Starts with no pages, so GetLogPageIndex finds nothing here. Subclasses replace this list,
      // and its order sets which entry of the LogPages list each page is read from.
      m_bDefaultPages = new Byte[0];
    }

		/// <summary>
		/// SMARTログデータ文字列の作成
		/// </summary>
		/// <param name="LogPages">PageDatas</param>
		/// <returns>動作結果</returns>
    public virtual int SetSMARTLogData(ref ArrayList LogPages)
    {
      return 0;
    }

		/// <summary>
		/// RAWデータファイルのサイズ
		/// </summary>
		/// <returns>RAWデータのサイズ</returns>
    public virtual int GetRowDataSize()
    {
		  return 0;
    }

		/// <summary>
		/// SMART用情報バイナリログの保存
		/// </summary>
		/// <param name="fs">ストリーム</param>
		/// <param name="blog">操作クラス</param>
    public virtual void SaveBinaryLog(FileStream fs, BinaryLogFile blog)
    {

    }

		/// <summary>
		/// SMART用情報バイナリログの復元
		/// </summary>
		/// <param name="fs">ストリーム</param>
		/// <param name="blog">操作クラス</param>
    public virtual void DecodeBinaryLog(FileStream fs, BinaryLogFile blog)
    {

    }

		/// <summary>
		/// SMART情報のクリア
		/// </summary>
		public virtual void Clear()
    {
	    m_SeekTimeOver			= 0;
	    m_ReallocatedSctMax		= 0;
	    m_ReallocatedSctCnt		= 0;
	    m_SpindleSSCount		= 0;
	    m_SpinUpRetryCnt		= 0;
	    m_SpinUpTimeOverCnt		= 0;
	    m_UnitReadyHoursCnt		= 0;
	    m_PowerOnHours			= 0;
	    m_DummyWriteCnt			= 0;
	    m_SpinUpStartTime		= 0;
	    m_SpinUpEndTime			= 0;
	    m_SMARTCheckOffLine		= 0;
	    m_OfflineChkHeadNum		= 0;
    }

		/// <summary>
		/// SMART Log 情報取得
		/// </summary>
		/// <param name="alLogPages">取得Log</param>
		/// <param name="bLogPage">Log Page</param>
		/// <param name="iIdx">Index</param>
		/// <param name="uiLen">データ長</param>
		/// <returns>ULONG型数値</returns>
    protected ulong GetSMARTIDData(ref ArrayList alLogPages,Byte bLogPage, int iIdx, uint uiLen)
    {
      // Reads one big field from a log page. The page is found by its number in m_bDefaultPages,
      // and iIdx is a byte offset into that page's buffer. Only lengths 8, 4, 2 and 1 are decoded;
      // any other uiLen returns 0.
      int iPgIdx;
      Byte[] bBuff;
      ulong ulData = 0;
			
			//---SMART ログ Pageデータの先頭位置を求める
      iPgIdx = GetLogPageIndex(bLogPage, ref m_bDefaultPages);

			//--- SMART Page logバッファ作成
      bBuff = (Byte[])alLogPages[iPgIdx];

      if ( uiLen == 8 ) {
        ulData = MAKELONG64( bBuff, iIdx );
      } else if ( uiLen == 4 ) {
        ulData = MAKEDWORD( bBuff, iIdx );
      } else if ( uiLen == 2 ) {
        // The two bytes go to MAKEWORD in reverse order (iIdx+1 first, then iIdx), and the result
        // is cut to 16 bits before it is widened.
        ulData = (ushort)MAKEWORD( bBuff[(iIdx+1)], bBuff[iIdx] );
      } else if ( uiLen == 1 ) {
        ulData = bBuff[iIdx];
      }
      return ulData;
    }

		/// <summary>
		/// ログの内容を文字列で返す
		/// </summary>
		/// <returns>ログ内容</returns>
    public virtual string GetSMARTLogText()
    {
	    return "";
    }

		/// <summary>
		/// 指定SMART Log Pageのデータインデックスを返す
		/// </summary>
		/// <param name="bLogPage">SmartLogPage</param>
		/// <param name="bDefaultPages">Page一覧</param>
		/// <returns>indexパス</returns>
    protected int GetLogPageIndex(Byte bLogPage, ref Byte[] bDefaultPages)
    {
      int i;
      Byte bPage;

      // A null list and a page number that isn't in the list both return -1.
      if (bDefaultPages!=null) {
        for(i=0; i<bDefaultPages.Length; i++ ) {
          bPage = bDefaultPages[i];
          if (bLogPage == bPage) {
            return i;
          }
        }
      }
      return -1;
    }
  }


  /// <summary>
  /// SCSI Interface
  /// SJ系 SMART Log解析クラス
  /// </summary>
  public class SMARTSJLogData:SMARTLogData
  {
    /// <summary>
    /// 初期化
    /// </summary>
    public SMARTSJLogData()
    {
    }
  }


  /// <summary>
  /// SJNM Drive情報解析クラス
  /// </summary>
  public class SJDriveInformation : SCSISJTests
  {
		/// <summary>部品番号</summary>
    public String    m_PartNumber;
		/// <summary>製造年月日</summary>
    public String    m_MFGDate;
		/// <summary>電源通電時間</summary>
    public ulong      m_POH;

      /// <summary>
      /// 初期化
      /// </summary>
    public SJDriveInformation(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info) {
      //--- パラメータ取得
      m_aiTest  = aiTest;
      m_piSCSI  = piSCSI;
      m_Hddinfo = Hdd_info;
      this.InitParam();
    }

		/// <summary>SJ ドライブの情報を取得</summary>
		/// <returns>返答結果</returns>
    public int GetSJDriveInfo()
    {
      int		 iTargetStatus = 0;		  //Status確認用
      LogSense sns	 = new LogSense(m_aiTest,m_piSCSI);  //Logsense発行クラス定義
      HDDTests hddTest = new HDDTests();	//基本HDD動作クラス定義

      //--- Get Drive Information ---//
      m_PartNumber = "";
      // The manufacture date is built from the page 14 buffer. Bytes 12-13 give the week and bytes
      // 8-11 the year, so the text comes out as week, then "/", then year, then " (Week/Year)".
      iTargetStatus = sns.IssueCommand(14, 1, 0, 40);		//PageNo :14, PC:1(累計) , 40Byte分受信
      if (iTargetStatus==0) {
        m_MFGDate = hddTest.GetASCIIStr( sns.m_byBuff, 12, 13)+ "/" + 
                    hddTest.GetASCIIStr( sns.m_byBuff, 8, 11)+ " (Week/Year)";
      } else {
        m_MFGDate = "";
      }

      //--- Get Power on hour ---//
      iTargetStatus = sns.IssueCommand(55, 1, 0, 49);		//PageNo :55, PC:1(累計) , 49Byte分受信
      // Any failed Log Sense gives POH 0, and the status of this last command is what the method
      // returns. So a failure on page 14 alone still returns 0.
      if (iTargetStatus == 0) {
        // Bytes 8-11 are read most significant byte first. For example, 00 00 01 2C gives 300
        // hours.
        m_POH = ((ulong)sns.m_byBuff[ 8] << 24)+
                ((ulong)sns.m_byBuff[ 9] << 16)+
                ((ulong)sns.m_byBuff[10] <<  8)+
                        sns.m_byBuff[11];
      } else {
        m_POH = 0;
      }
      return iTargetStatus;
    }
  }


  /// <summary>
  /// SCSI Interface
  /// SMART Log解析Viperクラスのデータ構造体
  /// </summary>
  public class SMARTSJLogData_Viper:SMARTSJLogData
  {
		/// <summary>リードエラー回復数 </summary>
    public ulong      m_RecoverableRDCnt;
		/// <summary>リードエラー非回復数 </summary>
    public ulong      m_UnRecoverableRDCnt;
		/// <summary>Read Byte </summary>
		public ulong      m_ReadByte;
		/// <summary>Read 10^x bytesあたりの非回復エラー数 </summary>
    public double     m_ReadErrRate;
		/// <summary>ライトエラー回復数 </summary>
    public ulong      m_RecoverableWTCnt;
		/// <summary>ライトエラー非回復数 </summary>
    public ulong      m_UnRecoverableWTCnt;
		/// <summary>Write Byte </summary>
		public ulong      m_WriteByte;
		/// <summary>Write 10^x bytesあたりの非回復エラー数 </summary>
    public double     m_WriteErrRate;
		/// <summary>スピンドル開始/停止回数 </summary>
		public ulong      m_StartStopCnt;
		/// <summary>READ Commands </summary>
    public ulong      m_TotalRdCmds;
		/// <summary>Write Commands </summary>
    public ulong      m_TotalWtCmds;
		/// <summary>最大ドライブ温度（摂氏）</summary>
		public uint       m_MaxTemp;

		/// <summary>RAWデータのサイズ</summary>
		int RAWDATASIZE = 91;

		/// <summary>
		/// デフォルトPageの取得、領域確保
		/// </summary>
		public SMARTSJLogData_Viper() {
			// The list holds 0x02, 0x03, 0x0E and 0x37. This order must match the order of the
			// buffers passed to SetSMARTLogData, because GetSMARTIDData uses a page's position
			// here as its index into LogPages.
			m_bDefaultPages=new Byte[4];
			m_bDefaultPages[0] = 2;//Log Page : 0x02 Write Error Counter Page
      m_bDefaultPages[1] = 3;//Log Page : 0x03 Read Error Counter Page
      m_bDefaultPages[2] = 14;//Log Page : 0x0E	StartStop Device Page 
      m_bDefaultPages[3] = 55;//Log Page : 0x37 Information Log Page
    }

		/// <summary>
		/// SMART情報のクリア
		/// </summary>
		public override void Clear()
    {
      base.Clear();
    }

		/// <summary>
		/// RAWデータのサイズ
		/// </summary>
		/// <returns>RAWデータのサイズ</returns>
		public override int GetRowDataSize() {
      // 91 is the number of bytes SaveBinaryLog writes: 6 × 8 for the counters and byte totals, 2
      // × 8 for the rates, 1 for the temperature, 2 for the reallocated count, 4 + 4 for
      // start/stop and hours, and 2 × 8 for the command counts (48 + 16 + 1 + 2 + 8 + 16 = 91).
      // Change this number whenever a field is added or removed.
      return RAWDATASIZE;
    }

		/// <summary>
		/// SMARTログデータ文字列の作成
		/// </summary>
		/// <param name="LogPages">PageDatas</param>
		/// <returns>動作結果</returns>
		public override int SetSMARTLogData(ref ArrayList LogPages) {
			// Offsets 44 and 80 are 8-byte counters in the error counter pages. Page 0x37 holds
			// the byte totals, temperature, reallocated count, hours and command counts, and page
			// 0x0E holds the start/stop count.
			double dErrCount = 0;
    	m_RecoverableRDCnt		= GetSMARTIDData(ref LogPages, 0x03,   44, 8);
	    m_UnRecoverableRDCnt	= GetSMARTIDData(ref LogPages, 0x03,   80, 8);
			m_ReadByte = GetSMARTIDData(ref LogPages, 0x37,   12, 8);
			// The rate is errors per byte, and it is 0 when no bytes were counted, so there is no
			// division by zero. For example, 5 errors over 1,000,000 bytes gives 5e-6.
			dErrCount				= m_RecoverableRDCnt+m_UnRecoverableRDCnt;
			if ( m_ReadByte != 0 ) {
				m_ReadErrRate  = dErrCount/m_ReadByte;
			} else {
				m_ReadErrRate  = 0;
			}

			m_RecoverableWTCnt		= GetSMARTIDData(ref LogPages, 0x02,   44, 8);
			m_UnRecoverableWTCnt		= GetSMARTIDData(ref LogPages, 0x02,   80, 8);
			m_WriteByte = GetSMARTIDData(ref LogPages, 0x37,   20, 8);
			dErrCount				= m_RecoverableWTCnt+m_UnRecoverableWTCnt;
			if ( m_WriteByte != 0 ) {
				m_WriteErrRate	= dErrCount/m_WriteByte;
			} else {
				m_WriteErrRate	= 0;
			}

		  m_MaxTemp = (uint)GetSMARTIDData(ref LogPages, 0x37,   28, 1);
  		m_ReallocatedSctCnt = GetSMARTIDData(ref LogPages, 0x37,   29, 2);
	   	m_StartStopCnt = GetSMARTIDData(ref LogPages, 0x0E,   36, 4);
	    // The hours field is 4 bytes at offset 8, the same place GetSJDriveInfo reads it from on
	    // page 55.
	    m_PowerOnHours = GetSMARTIDData(ref LogPages, 0x37,    8, 4);
		  m_TotalRdCmds = GetSMARTIDData(ref LogPages, 0x37,   33, 8);
		  m_TotalWtCmds = GetSMARTIDData(ref LogPages, 0x37,   41, 8);
			return 0;
		}

		/// <summary>
		/// SMART情報のバイナリ管理
		/// </summary>
		/// <param name="fs">ストリーム</param>
		/// <param name="blog">操作クラス</param>
		public override void SaveBinaryLog(System.IO.FileStream fs, BinaryLogFile blog)
    {
      // The write order must match DecodeBinaryLog exactly, field for field and width for width.
      // The temperature, reallocated count, start/stop count and hours are cut to 1, 2, 4 and 4
      // bytes, so higher bits are lost in the file.
      blog.WriteUInt64( m_RecoverableRDCnt, fs );
      blog.WriteUInt64( m_UnRecoverableRDCnt, fs );
      blog.WriteUInt64( m_ReadByte, fs );
      blog.WriteDoubleToUInt64( m_ReadErrRate, 8, fs);
      blog.WriteUInt64( m_RecoverableWTCnt, fs );
      blog.WriteUInt64( m_UnRecoverableWTCnt, fs );
      blog.WriteUInt64( m_WriteByte, fs );
      blog.WriteDoubleToUInt64( m_WriteErrRate, 8, fs);
      blog.WriteByte( (Byte)m_MaxTemp, fs );
      blog.WriteUInt16( (ushort)m_ReallocatedSctCnt, fs);
      blog.WriteUInt32( (uint)m_StartStopCnt, fs);
      blog.WriteUInt32( (uint)m_PowerOnHours, fs);
      blog.WriteUInt64( m_TotalRdCmds, fs );
      blog.WriteUInt64( m_TotalWtCmds, fs );
    }

		/// <summary>
		/// バイナリ情報からSMART情報を展開
		/// </summary>
		/// <param name="fs">ストリーム</param>
		/// <param name="blog">操作クラス</param>
    public override void DecodeBinaryLog(System.IO.FileStream fs, BinaryLogFile blog)
    {
      // Reads the fields back in the order and widths SaveBinaryLog used. Any change on one side
      // shifts every later field.
      m_RecoverableRDCnt = blog.ReadUInt64(fs);
      m_UnRecoverableRDCnt = blog.ReadUInt64(fs);
      m_ReadByte = blog.ReadUInt64(fs);
      m_ReadErrRate = blog.ReadUint64ToDouble(8, fs);
      m_RecoverableWTCnt = blog.ReadUInt64(fs);
      m_UnRecoverableWTCnt = blog.ReadUInt64(fs);
      m_WriteByte = blog.ReadUInt64(fs);
      m_WriteErrRate = blog.ReadUint64ToDouble(8, fs);
      m_MaxTemp          = blog.ReadByte(fs);
      m_ReallocatedSctCnt = blog.ReadUInt16(fs);
      m_StartStopCnt     = blog.ReadUInt32(fs);
      m_PowerOnHours     = blog.ReadUInt32(fs);
      m_TotalRdCmds      = blog.ReadUInt64(fs);
      m_TotalWtCmds      = blog.ReadUInt64(fs);
    }

		/// <summary>
		/// SMART Log TEXT
		/// </summary>
		/// <returns>SMART Log文字列</returns>
    public override string GetSMARTLogText()
    {
      StringBuilder sb = new StringBuilder();

      sb.Append(String.Format("       Recoverable Read Error   :{0}\r\n", this.m_RecoverableRDCnt));
      sb.Append(String.Format("       Unrecoverable Read Error :{0}\r\n", this.m_UnRecoverableRDCnt));
      sb.Append(String.Format("       Read Byte                :{0}\r\n", this.m_ReadByte));
      // The rates are shown in scientific notation with one decimal place.
      sb.Append(String.Format("       Read Error Rate          :{0,1:0.0E+00}\r\n", this.m_ReadErrRate));
      sb.Append(String.Format("       Recoverable Write Error  :{0}\r\n", this.m_RecoverableWTCnt));
      sb.Append(String.Format("       Unrecoverable Write Error:{0}\r\n", this.m_UnRecoverableWTCnt));
      sb.Append(String.Format("       Write Byte               :{0}\r\n", this.m_WriteByte));
      sb.Append(String.Format("       Write Error Rate         :{0,1:0.0E+00}\r\n", this.m_WriteErrRate));
      sb.Append(String.Format("       Max Drive Temperature (C):{0}\r\n", this.m_MaxTemp));
      sb.Append(String.Format("       Re-allocated Sector Count:{0}\r\n", this.m_ReallocatedSctCnt));
      sb.Append(String.Format("       Spindle Start/Stop Count :{0}\r\n", this.m_StartStopCnt));
      sb.Append(String.Format("       Power On Hours (hours)   :{0}\r\n", this.m_PowerOnHours));
      sb.Append(String.Format("       Total Read Commands      :{0}\r\n", this.m_TotalRdCmds));
      sb.Append(String.Format("       Total Write Commands     :{0}\r\n", this.m_TotalWtCmds));

      return sb.ToString();
    }
  }
}
