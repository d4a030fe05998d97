/*
 * Reads and writes a drive test log in a binary layout whose fields change with a revision number.
 * The decoded values are kept in public fields for barcode strings, drive info, results, user
 * info, SMART counters, self-test, event records, head amplitude and servo values. Each LoadBin
 * method reads one section from the current stream position, so they must run in the fixed
 * sequence LoadTABofBinaryVelviBex uses, and later sections depend on earlier ones.
 * LoadTABofBinaryLogin instead parses a separate string-based login record and copies result, user
 * and drive fields out of it. The SaveBin methods write the newest layout with no revision check,
 * fill absent sections with zeros, and CheckCount rejects record counts the rest of the file
 * cannot hold.
 */
using System;
using System.Collections;
using NorteVex.ATATestSequence;

namespace NorteVex.Common
{
	/// <summary>
	/// All byte access goes through the shared blog instance, and the section state lives in public
	/// fields that the loaders and savers both read and write directly.
	/// </summary>
	public class LogBLBFile : LogFile
	{
		/// <summary>
		/// Fields of a drive login record (BarcodeContsClass), as Form1 writes the 0xF120 block.
		/// </summary>
		public enum cBarCodesConstants
		{
			/// <summary>
			/// The values are positions in m_barCode; positions not listed here are read by literal
			/// index in the loaders.
			/// </summary>
			ID_Model = 3,
			ID_Consumer_Name = 14,
			ID_Street = 15,
			ID_State = 16,
			ID_City = 17,
			ID_BILBasedAt = 18,
			ID_Result_01 = 19,
			ID_FailCode = 21,
			ID_L10ResultCd = 22,
			ID_HiUtilVer = 26,
			ID_SerialNum = 27,
			ID_PartNumber = 29,
			ID_MfgDate_WW = 30,
			ID_UserName = 32,
		}

		/// <summary>
		/// Filled either by index into 35 preset slots (LoadTABofBinaryLogin) or by appending
		/// strings in file order (LoadBinBarCodeConts01), so its length depends on which loader
		/// ran.
		/// </summary>
		public BarcodeContsClass m_barCode;
        public HDDInfoStruct   m_hddinfo;
		public UserInfoStruct m_userInfo;
        /// <summary>
        /// LoadBinTotalResult replaces this object, so result fields set before it runs are
        /// discarded.
        /// </summary>
        public ResultStruct m_rsltData;
		/// <summary>
		/// These sections stay null until their loader runs; each saver checks for null and writes
		/// a zero-filled block of the same size instead.
		/// </summary>
		public CHeadAmp m_headamp;
		public SMARTAttrCSVData m_stSMCSV;
		public SMARTSelfTestLogCSVData m_stSelfTestCSV;
		public ArrayList m_alEvtLogSCodeList;
		public ServoCalcDat[] m_stServoCalc;	
		/// <summary>
		/// Set only through the ref argument of LoadBinBarCodeConts02.
		/// </summary>
		public int m_iPortNum;

		public BinaryLogFile blog = new  BinaryLogFile();

		/// <summary>
		/// Leaves the optional sections null, so the savers emit their zero-filled blocks until
		/// data is loaded or assigned.
		/// </summary>
		public LogBLBFile() : base()
		{
			m_barCode      = new BarcodeContsClass();
            m_hddinfo       = new HDDInfoStruct();
	        m_hddinfo.Clear();
			m_hddinfo.ziData.Clear();
			m_userInfo     = new UserInfoStruct();
            m_rsltData = new ResultStruct(); 
			m_headamp      = null;
			m_stSMCSV      = null;
			m_stSelfTestCSV= null;
			m_alEvtLogSCodeList = null;
			m_stServoCalc = null;

		}

		//クリア
		public void Clear()
		{
			// Mirrors the constructor step for step, so a cleared instance saves exactly like a
			// new one.
			m_barCode      = new BarcodeContsClass();
            m_hddinfo       = new HDDInfoStruct();
			m_hddinfo.Clear();
			m_hddinfo.ziData.Clear();
			m_userInfo     = new UserInfoStruct();
            m_rsltData = new ResultStruct();
			m_headamp      = null;
			m_stSMCSV      = null;
			m_stSelfTestCSV= null;
			m_alEvtLogSCodeList = null;
			m_stServoCalc = null;

		}
		/// <summary>
		/// Reads the login record's strings in file order into preset slots of m_barCode, then
		/// copies selected slots into m_rsltData, m_userInfo and m_hddinfo. The encoding of slot 7
		/// depends on uiRev, and slot 8 is present only from revision 4. The SMART, event, head
		/// amplitude and servo sections are not touched.
		/// </summary>
		public void LoadTABofBinaryLogin(System.IO.FileStream fs,uint uiRev)
		{
			// 35 slots cover the highest index written here (32), so every indexed assignment
			// below lands inside the list.
			int iNum = 35;

			// インスタンスクリア
			m_barCode = new BarcodeContsClass();

			// Pre-filling with empty strings means slots this record never writes (0, 1, 9, 13,
			// 33, 34, and 8 before revision 4) read as "".
			string tempstr = "";
			for( int i=0 ; i<iNum ; ++i ) 
				m_barCode.Add(tempstr);

			// The file order differs from the slot order. These statements must stay in this
			// sequence because each ReadStr consumes the next string from fs.
			m_barCode[(int)cBarCodesConstants.ID_HiUtilVer]     = blog.ReadStr(fs).Trim();
			m_barCode[31]                                       = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_Model]         = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_SerialNum]     = blog.ReadStr(fs).Trim();
			m_barCode[2]                                        = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_PartNumber]    = blog.ReadStr(fs).Trim();
			m_barCode[28]                                       = blog.ReadStr(fs).Trim();
			m_barCode[25]                                       = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_L10ResultCd]   = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_Result_01]     = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_FailCode]      = blog.ReadStr(fs).Trim();
			m_barCode[20]                                       = blog.ReadStr(fs).Trim();
			m_barCode[12]                                       = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_MfgDate_WW]    = blog.ReadStr(fs).Trim();
			m_barCode[23]                                       = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_BILBasedAt]    = blog.ReadStr(fs).Trim();
			m_barCode[4]                                        = blog.ReadStr(fs).Trim();
			m_barCode[5]                                        = blog.ReadStr(fs).Trim();
			m_barCode[6]                                        = blog.ReadStr(fs).Trim();
			m_barCode[24]                                       = blog.ReadStr(fs).Trim();

			// Revision 0 stores this field as 70 fixed characters. Revision 4 and later store a
			// Unicode string read without a length. Revisions 1 to 3 store one byte followed by
			// ReadUniCodeStr with a length of 120, and only the string ends up in slot 7.
			if( uiRev == 0 )
			{
				m_barCode[7] = blog.ReadCharsToStr(70,fs).Trim();
			}
			else if( uiRev >= 4 )
			{
				m_barCode[7] = blog.ReadUniCodeStr(fs).Trim();
			}
			else
			{
				m_barCode[7]    = blog.ReadByte(fs);
				m_barCode[7]    = blog.ReadUniCodeStr(120,fs).Trim();
			}

			m_barCode[10]                                       = blog.ReadStr(fs).Trim();
			m_barCode[11]                                       = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_Consumer_Name] = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_Street]        = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_State]         = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_City]          = blog.ReadStr(fs).Trim();
			m_barCode[(int)cBarCodesConstants.ID_UserName]      = blog.ReadStr(fs).Trim();
			// These two strings are read only to keep the stream aligned with the next field;
			// their values are dropped.
			blog.ReadStr(fs);
			blog.ReadStr(fs);
			// Only revision 4 and later carry this trailing string; older records leave slot 8 as
			// "".
			if( uiRev >= 4 )
			{
				m_barCode[8] = blog.ReadStr(fs).Trim();
			}

			// The test result text and the L10 message both come from the same slot.
			m_rsltData.Test_Result = m_barCode[(int)cBarCodesConstants.ID_Result_01].ToString();
        	m_rsltData.ErrCodeL10_Message = m_barCode[(int)cBarCodesConstants.ID_Result_01].ToString();

			// The L10 result code is stored as hexadecimal text: "1A" gives 26, and an empty or
			// blank slot gives 0. Text that is not valid hex makes Convert.ToInt32 throw
			// FormatException.
			if (m_barCode[(int)cBarCodesConstants.ID_L10ResultCd].ToString().Trim() == "")
			{
				m_rsltData.ErrCodeL10_main = 0;
			}
			else
			{
				m_rsltData.ErrCodeL10_main = Convert.ToInt32(m_barCode[(int)cBarCodesConstants.ID_L10ResultCd].ToString(),16);
			}
			// The fail code is parsed as decimal, unlike the L10 code above: "26" gives 26, while
			// "1A" throws FormatException.
			if (m_barCode[(int)cBarCodesConstants.ID_FailCode].ToString().Trim() == "")
			{
				m_rsltData.ErrCode = 0;
			}
			else
			{
				m_rsltData.ErrCode = Convert.ToInt32(m_barCode[(int)cBarCodesConstants.ID_FailCode].ToString());
			}

			// The login record has no field for this version.
			m_userInfo.VelviBex_Ver      = "NO DATA";
			m_userInfo.HiUtil_Ver      = m_barCode[(int)cBarCodesConstants.ID_HiUtilVer].ToString();
			// User_Name and VelviBex_UserName both come from slot 32; Location takes the street
			// slot and Country the state slot.
			m_userInfo.User_Name       = m_barCode[(int)cBarCodesConstants.ID_UserName].ToString();
			m_userInfo.Location        = m_barCode[(int)cBarCodesConstants.ID_Street].ToString();
			m_userInfo.Customer_Name   = m_barCode[(int)cBarCodesConstants.ID_Consumer_Name].ToString();
			m_userInfo.Country         = m_barCode[(int)cBarCodesConstants.ID_State].ToString();
			m_userInfo.City            = m_barCode[(int)cBarCodesConstants.ID_City].ToString();
			m_userInfo.VelviBex_UserName = m_barCode[(int)cBarCodesConstants.ID_UserName].ToString();
			m_userInfo.Failedat        = m_barCode[(int)cBarCodesConstants.ID_BILBasedAt].ToString();

			// In this path the drive identity comes only from the barcode strings; no binary drive
			// info section is read.
			m_hddinfo.MfgDate          = m_barCode[(int)cBarCodesConstants.ID_MfgDate_WW].ToString();
			m_hddinfo.PartNumber       = m_barCode[(int)cBarCodesConstants.ID_PartNumber].ToString();
			m_hddinfo.SerialNo         = m_barCode[(int)cBarCodesConstants.ID_SerialNum].ToString();
			m_hddinfo.ModelName        = m_barCode[(int)cBarCodesConstants.ID_Model].ToString();
		}

		//テストedition1.0のログ読み込み
		public void LoadTABofBinaryVelviBex(System.IO.FileStream fs,uint uiRev)
		{
			//バーコード読み込み
			LoadBinBarCodeConts01(fs,uiRev);
			
			//結果
			LoadBinTotalResult(fs,uiRev);

			//HDD情報
			LoadBinHDDInfo(fs,uiRev);

			//HDDStatus
			LoadBinSMARTData(fs,uiRev);

			//SelfTestLog
			LoadBinSelfTestData(fs,uiRev);

			//EventLog
			LoadBinEventData01(fs,uiRev);

			//HeadAmp
			LoadBinHeadAmpData(fs,uiRev);

			//サーボ
			LoadBinServoData(fs,uiRev);

			//残りのバーコード読み込み
			LoadBinBarCodeConts02(fs,ref m_iPortNum);

			//情報
			LoadBinUserinfo(fs,ref m_userInfo,uiRev);

			//CSVきめ
			LoadBinTheEndOfCSV(fs,uiRev);
		}

		/// <summary>
		/// Reads the drive info section. The physical head count read first sizes the head
		/// amplitude and servo sections, so this must run before LoadBinHeadAmpData and
		/// LoadBinServoData. MfgDate is read for every revision and replaces any barcode value.
		/// </summary>
		public void LoadBinHDDInfo(System.IO.FileStream fs,uint uiRev)
		{
			//バイナリで読み込み
			m_hddinfo.ziData.uiNumPhyHd = blog.ReadUInt32(fs);
			m_hddinfo.FWRev = blog.ReadCharsToStr(10,fs);
			m_hddinfo.MfgDate = blog.ReadCharsToStr(10,fs);
			
			//revision毎の読み込み
			if( 1 <= uiRev )
			{
				// Revision 1 adds capacity, type codes and part number. Model name and serial
				// number follow only from revision 2, so a revision 1 log keeps the values
				// LoadBinBarCodeConts01 took from the barcode strings.
				m_hddinfo.MaxLBA = blog.ReadUInt64(fs);
				m_hddinfo.ModelType = (int)blog.ReadUInt32(fs);
				m_hddinfo.ProductType = (int)blog.ReadUInt32(fs);
				m_hddinfo.PartNumber = blog.ReadCharsToStr(15,fs);
				if(2 <= uiRev )
				{
                    if (2 <= uiRev)
                    {
                        m_hddinfo.ModelName = blog.ReadCharsToStr(40, fs);
                    }
                    else
                    {
                        m_hddinfo.ModelName = blog.ReadCharsToStr(20, fs);
                    }
					m_hddinfo.SerialNo = blog.ReadCharsToStr(20,fs);
                }
            }
            else
            {
                // Revision 0 has no capacity or type fields: MaxLBA becomes 1, ProductType 2
                // (which makes SaveBinServoData write every servo entry), and the part number
                // comes from the barcode slot. LoadBinBarCodeConts01 must already have filled that
                // slot.
                m_hddinfo.MaxLBA = (ulong)1;
                m_hddinfo.ProductType = 2; //Revo:iniによらず BroadShee:iniに依存する。
                m_hddinfo.PartNumber = m_barCode[(int)cBarCodesConstants.ID_PartNumber].ToString();
            }


		}

		/// <summary>
		/// Replaces m_rsltData with a new instance before reading, so result fields set earlier are
		/// discarded.
		/// </summary>
		public void LoadBinTotalResult(System.IO.FileStream fs,uint uiRev)
		{
            m_rsltData = new ResultStruct();
			m_rsltData.ErrCodeL10_main = (int)blog.ReadUInt32(fs);
			m_rsltData.ErrCodeL10_Message = blog.ReadCharsToStr(40,fs);
			m_rsltData.ErrCode = (int)blog.ReadUInt32(fs);
			//RevUpの分
			if( 1 <= uiRev )
			{
				// Revision 0 has no sub code and gets "00000". The start and end times exist only
				// from revision 2; below that, this method does not set them.
				m_rsltData.ErrCodeL10_sub = blog.ReadCharsToStr(10,fs);
				//rev2追加 テスト動作時間(秒)
                if (2 <= uiRev)
                {
                    m_rsltData.TestStartTime = blog.ReadDateTime(fs);
                    m_rsltData.TestEndTime = blog.ReadDateTime(fs);
 				}
			}
			else
			{
				m_rsltData.ErrCodeL10_sub = "00000";
			}

		}

		/// <summary>
		/// Creates m_stSMCSV, which LoadBinTheEndOfCSV extends for revision 5 and later, so this
		/// must run before it. uiRev does not change this section's layout.
		/// </summary>
		public void LoadBinSMARTData(System.IO.FileStream fs,uint uiRev)
		{
			//バイナリで読み込み
			m_stSMCSV = new SMARTAttrCSVData();
			// Each of the three attribute arrays is 10 bytes, matching the three 10-byte zero
			// blocks SaveBinSMARTData writes when there is no data.
			m_stSMCSV.AttributeID= new byte[10];
			m_stSMCSV.AttributeCur = new byte[10];
			m_stSMCSV.AttributeWst = new byte[10];

			// The fields mix 64-bit and 16-bit reads. Order and widths must match SaveBinSMARTData
			// exactly, or every later section is read from the wrong offset.
			m_stSMCSV.PowerOnHour    = blog.ReadUInt64(fs);
			m_stSMCSV.HeadLoadHour   = blog.ReadUInt64(fs);
			m_stSMCSV.SpinUpHour     = blog.ReadUInt64(fs);
			m_stSMCSV.PowerCycle     = blog.ReadUInt64(fs);
			m_stSMCSV.StartStop      = blog.ReadUInt64(fs);
			m_stSMCSV.LoadUnload     = blog.ReadUInt64(fs);
			m_stSMCSV.LoadRetruct    = blog.ReadUInt64(fs);
			m_stSMCSV.PowerOnRetry   = blog.ReadUInt16(fs);
			m_stSMCSV.Emergency      = blog.ReadUInt16(fs);
			m_stSMCSV.TorqueAmp      = blog.ReadUInt16(fs);
			m_stSMCSV.PushOuter      = blog.ReadUInt16(fs);
			m_stSMCSV.CRCError       = blog.ReadUInt64(fs);
			m_stSMCSV.GSense         = blog.ReadUInt64(fs);
			m_stSMCSV.TempHighest    = blog.ReadUInt16(fs);
			m_stSMCSV.TempLowest     = blog.ReadUInt16(fs);
			m_stSMCSV.RRO_C_ERP      = blog.ReadUInt64(fs);

			//REV2-
			for( int i=0; i < m_stSMCSV.AttributeID.Length ; ++i )
				m_stSMCSV.AttributeID[i] = blog.ReadByte(fs);
			for( int i=0; i < m_stSMCSV.AttributeCur.Length ; ++i )
				m_stSMCSV.AttributeCur[i] = blog.ReadByte(fs);
			for( int i=0; i < m_stSMCSV.AttributeWst.Length ; ++i )
				m_stSMCSV.AttributeWst[i] = blog.ReadByte(fs);


		}

		/// <summary>
		/// Reads a 40-character message, a 16-bit status and three 64-bit values, in the order
		/// SaveBinSelfTestData writes them; uiRev does not change this layout.
		/// </summary>
		public void LoadBinSelfTestData(System.IO.FileStream fs,uint uiRev)
		{
			m_stSelfTestCSV = new SMARTSelfTestLogCSVData();
			m_stSelfTestCSV.DST_MSG = blog.ReadCharsToStr(40,fs);
			m_stSelfTestCSV.DST_STAT = blog.ReadUInt16(fs);
			m_stSelfTestCSV.DST_SEG = blog.ReadUInt64(fs);
			m_stSelfTestCSV.DST_POH = blog.ReadUInt64(fs);
			m_stSelfTestCSV.DST_LBA = blog.ReadUInt64(fs);
		}

		/// <summary>
		/// Reads a 32-bit record count, then that many event records, into a new
		/// m_alEvtLogSCodeList.
		/// </summary>
		public void LoadBinEventData01(System.IO.FileStream fs,uint uiRev)
		{
			uint uiCnt;

			//イベントログ読み込み
			m_alEvtLogSCodeList = new ArrayList();

			uiCnt=blog.ReadUInt32(fs);
			// Each record is a byte, two 64-bit values, a byte and a 32-bit value, 22 bytes in
			// all. With 100 bytes left at most 4 records pass, and a count of 5 throws
			// InvalidDataException before any record is read.
			CheckCount(fs, uiCnt, 22);
			for(int i = 0; i < (int)uiCnt; i++)
			{
				CHSRecord elog = new CHSRecord();
				elog.btFlg = blog.ReadByte(fs);
				elog.ulLBA = blog.ReadUInt64(fs);
				elog.ulCyl = blog.ReadUInt64(fs);
				elog.btHd  = blog.ReadByte(fs);
				elog.uiSct  = blog.ReadUInt32(fs);
				m_alEvtLogSCodeList.Add(elog);
			}
		}

		/// <summary>
		/// Reads one pair of 32-bit values per physical head, then skips pairs up to a total of 10,
		/// the fixed slot count SaveBinHeadAmpData writes.
		/// </summary>
		public void LoadBinHeadAmpData(System.IO.FileStream fs,uint uiRev)
		{
			//HeadAmp測定結果
			CheckCount(fs, m_hddinfo.ziData.uiNumPhyHd, 8);
			m_headamp = new CHeadAmp();
			m_headamp.m_iHdAmp    = new int[(int)m_hddinfo.ziData.uiNumPhyHd];
			m_headamp.m_iHdAmpIni = new int[(int)m_hddinfo.ziData.uiNumPhyHd];
			
			//Read
			for( int i=0 ; i < (int)m_hddinfo.ziData.uiNumPhyHd; ++i )
			{
				m_headamp.m_iHdAmp[i]    = (int)blog.ReadUInt32(fs);
				m_headamp.m_iHdAmpIni[i] = (int)blog.ReadUInt32(fs);
			}

			//Properiサイズ調整
			for( int i=(int)m_hddinfo.ziData.uiNumPhyHd; i < 10; ++i )
			{
				// With 4 heads, 4 pairs are kept and 6 pairs are read and dropped; with 10 or more
				// heads this loop does nothing.
				blog.ReadUInt32(fs);
				blog.ReadUInt32(fs);
			}
		}

		/// <summary>
		/// Reads six 8-byte values per head into new ServoCalcDat objects, then skips records up to
		/// 10, mirroring the ProductType 2 path of SaveBinServoData.
		/// </summary>
		public void LoadBinServoData(System.IO.FileStream fs,uint uiRev)
		{
			//Servo計算結果の読み出し
			CheckCount(fs, m_hddinfo.ziData.uiNumPhyHd, 48);
			m_stServoCalc =	new ServoCalcDat[(int)m_hddinfo.ziData.uiNumPhyHd];
			for( int i=0; i < (int)m_hddinfo.ziData.uiNumPhyHd; ++i )
			{
				m_stServoCalc[i] = new ServoCalcDat();
			}

			for( int i=0; i < (int)m_hddinfo.ziData.uiNumPhyHd; ++i )
			{
				m_stServoCalc[i].m_doRro            = blog.ReadUint64ToDouble(8,fs);
				m_stServoCalc[i].m_doNRro           = blog.ReadUint64ToDouble(8,fs);
				m_stServoCalc[i].m_doStb            = blog.ReadUint64ToDouble(8,fs);
				m_stServoCalc[i].m_doDiskShift      = blog.ReadUint64ToDouble(8,fs);
				m_stServoCalc[i].m_FftMagnPeak[0,0] = blog.ReadUint64ToDouble(8,fs);
				m_stServoCalc[i].m_FftMagnPeak[0,1] = blog.ReadUint64ToDouble(8,fs);
			}

			// The array length equals the head count, so 4 heads leaves 6 skipped records of 48
			// bytes each.
			for( int i = m_stServoCalc.Length; i < 10; ++i )
			{
				blog.ReadUint64ToDouble(8,fs);
				blog.ReadUint64ToDouble(8,fs);
				blog.ReadUint64ToDouble(8,fs);
				blog.ReadUint64ToDouble(8,fs);
				blog.ReadUint64ToDouble(8,fs);
				blog.ReadUint64ToDouble(8,fs);
			}
		}

        public void SaveBinBarCodeConts01(System.IO.FileStream fs)
        {
        }

        /// <summary>
        /// Only logs before revision 2 carry this string list. For later revisions it reads nothing
        /// and leaves m_barCode as it was, because LoadBinHDDInfo and LoadBinUserinfo then read
        /// those values themselves.
        /// </summary>
        public void LoadBinBarCodeConts01(System.IO.FileStream fs, uint uiRev)
		{
            // バーコード情報を読まない。CSVデータ内情報を使う。
            if (uiRev < 2 )
            {
                //Revision0,1 のみのログ
                //- 新しく保存したログには設定値ファイルの情報が記録されている。

                // インスタンスクリア
                m_barCode = new BarcodeContsClass();

                //数の読み込み
                uint uiNum = blog.ReadUInt32(fs);
                // With a record size of 1 the count may not exceed the bytes left: 50 bytes left
                // rejects a count of 51.
                CheckCount(fs, uiNum, 1);

                //読み込み
                for (int i = 0; i < uiNum; ++i)
                    m_barCode.Add(blog.ReadStr(fs));

                //２つはログへの保存位置と読み出し位置を統一させた結果、ログのCSVフォーマットと同じになった。   
                m_userInfo.VelviBex_Ver      = "NO DATA";
                // These lines index up to slot 32, so the list needs at least 33 strings.
                m_userInfo.HiUtil_Ver      = m_barCode[(int)cBarCodesConstants.ID_HiUtilVer].ToString();
                m_userInfo.User_Name       = m_barCode[(int)cBarCodesConstants.ID_UserName].ToString();
                m_userInfo.Location        = m_barCode[(int)cBarCodesConstants.ID_Street].ToString();
                m_userInfo.Customer_Name   = m_barCode[(int)cBarCodesConstants.ID_Consumer_Name].ToString();
                m_userInfo.Country         = m_barCode[(int)cBarCodesConstants.ID_State].ToString();
                m_userInfo.City            = m_barCode[(int)cBarCodesConstants.ID_City].ToString();
                m_userInfo.VelviBex_UserName = m_barCode[(int)cBarCodesConstants.ID_UserName].ToString();
                m_userInfo.Failedat        = m_barCode[(int)cBarCodesConstants.ID_BILBasedAt].ToString();

                //HDD
                m_hddinfo.MfgDate = m_barCode[(int)cBarCodesConstants.ID_MfgDate_WW].ToString();
                // LoadBinHDDInfo later overwrites MfgDate for every revision and PartNumber for
                // revision 1. Model name and serial number stay as set here for revisions 0 and 1.
                m_hddinfo.PartNumber = m_barCode[(int)cBarCodesConstants.ID_PartNumber].ToString();
                m_hddinfo.SerialNo = m_barCode[(int)cBarCodesConstants.ID_SerialNum].ToString();
                m_hddinfo.ModelName = m_barCode[(int)cBarCodesConstants.ID_Model].ToString();
            }
        }
        /// <summary>
        /// Reads the 32-bit port number; LoadTABofBinaryVelviBex passes m_iPortNum by reference, so
        /// the value lands in that field.
        /// </summary>
        public void LoadBinBarCodeConts02(System.IO.FileStream fs, ref int iPortNum)
		{
			//ポート番号
			iPortNum = (int)blog.ReadUInt32(fs);
		}

		/// <summary>
		/// Revision 0 has only the program version and takes the user name from barcode slot 32.
		/// Revision 1 adds edition, user and tester names, revision 2 adds seven more fields, and
		/// revision 3 adds a build string. The revision 2 fields go to m_userInfo directly, which
		/// is the same variable as userInfo in the call from LoadTABofBinaryVelviBex.
		/// </summary>
		public void LoadBinUserinfo(System.IO.FileStream fs,ref UserInfoStruct userInfo,uint uiRev)
		{
            if (uiRev < 1) 
            {
				userInfo.VelviBex_Ver = blog.ReadCharsToStr(10,fs);
                // Relies on m_barCode from LoadBinBarCodeConts01, which reads the list for every
                // revision below 2, so revision 0 logs always have it.
                userInfo.User_Name  = m_barCode[(int)cBarCodesConstants.ID_UserName].ToString();
            }
            else 
            {
				userInfo.VelviBex_Ver = blog.ReadCharsToStr(10,fs);
                userInfo.VelviBex_Edition = blog.ReadCharsToStr(1,fs);
                userInfo.User_Name = blog.ReadCharsToStr(40,fs);
                userInfo.Tester_Name = blog.ReadCharsToStr(40,fs);
				
                //rev2 最終テストを行ったユーザ名を保存する
                if (2 <= uiRev)
                {
                    // From revision 2 on, LoadBinBarCodeConts01 reads nothing, so these reads are
                    // the only source of these fields.
                    m_userInfo.VelviBex_UserName = blog.ReadCharsToStr(40, fs);
                    m_userInfo.Location = blog.ReadCharsToStr(40, fs);
                    m_userInfo.Customer_Name = blog.ReadCharsToStr(40, fs);
                    m_userInfo.Country = blog.ReadCharsToStr(40, fs);
                    m_userInfo.City = blog.ReadCharsToStr(40, fs);
                    m_userInfo.Failedat = blog.ReadCharsToStr(40, fs);
                    m_userInfo.HiUtil_Ver = blog.ReadCharsToStr(10, fs);
                    if (3 <= uiRev)
                        m_userInfo.VelviBex_Build = blog.ReadCharsToStr(2, fs);
                }
            }
		}

		/// <summary>
		/// Reads the trailing section, whose fields accumulate by revision: the error code list
		/// appears at 4, the command and sector counters with the temperature distribution at 5, a
		/// wider option code at 6, and the test name at 8.
		/// </summary>
		public void LoadBinTheEndOfCSV(System.IO.FileStream fs,uint uiRev)
		{
			// TestMode holds the byte as decimal text, so 3 becomes "3". SaveBinTheEndOfCSV
			// converts it back with Convert.ToByte, so it must stay a number from 0 to 255.
			m_rsltData.TestMode = blog.ReadByte(fs).ToString("");
			//スロット番号などをコードに追加
			if(uiRev >= 6)
			{
				m_rsltData.ErrCodeOption = blog.ReadCharsToStr(5,fs);
			}
			else
			{
				m_rsltData.ErrCodeOption = blog.ReadCharsToStr(4,fs);
			}

			if( 4 <= uiRev )
			{
				uint uiCnt = blog.ReadUInt32(fs);
				// Each error code is a 16-bit value of 2 bytes. Logs below revision 4 leave
				// ErrCodeList as the ResultStruct created in LoadBinTotalResult has it.
				CheckCount(fs, uiCnt, 2);
				m_rsltData.ErrCodeList = new ArrayList();
				for( int i=0 ; i < uiCnt; ++i )
				{
					m_rsltData.ErrCodeList.Add(blog.ReadUInt16(fs));
				}
			}
			if( 5 <= uiRev )
			{
				// Writes into the object LoadBinSMARTData created, so that section must be loaded
				// first.
				m_stSMCSV.ReadCmdCnt = blog.ReadUInt64(fs);
				m_stSMCSV.WriteCmdCnt = blog.ReadUInt64(fs);
				m_stSMCSV.ReadSecCnt = blog.ReadUInt64(fs);
				m_stSMCSV.WriteSecCnt = blog.ReadUInt64(fs);
				uint uiTempCnt = blog.ReadUInt32(fs);
				CheckCount(fs, uiTempCnt, 2);
				m_stSMCSV.TempDisTribution= new ushort[uiTempCnt];
				for( int i=0 ; i < m_stSMCSV.TempDisTribution.Length; ++i )
					m_stSMCSV.TempDisTribution[i] = blog.ReadUInt16(fs);
			}
			if( 8 <= uiRev )
			{
				m_rsltData.TestName = blog.ReadCharsToStr(100,fs);
			}
     }

		/// <summary>
		/// Throws InvalidDataException when count records of recordSize bytes cannot fit in the
		/// bytes left after the current position. Dividing the remaining length, rather than
		/// multiplying count by the size, cannot overflow for a huge count. Math.Max keeps a
		/// position past the end from giving a negative remainder. Example: 47 bytes left with size
		/// 8 allows at most 5 records.
		/// </summary>
		private static void CheckCount(System.IO.FileStream fs, ulong count, long recordSize)
		{
			long remaining = Math.Max(0L, fs.Length - fs.Position);
			if (count > (ulong)(remaining / recordSize))
				throw new System.IO.InvalidDataException();
		}
		/// <summary>
		/// Writes the revision 2 layout with no revision check, including capacity, type codes, a
		/// 40-character model name and a 20-character serial number. The head count written here
		/// must equal the head amplitude and servo record counts for the loader to read them back.
		/// </summary>
		public void SaveBinHDDInfo(System.IO.FileStream fs)
		{
			//HDD情報
			blog.WriteUInt32(m_hddinfo.ziData.uiNumPhyHd,fs);
			blog.WriteStrToChars(m_hddinfo.FWRev,10,fs);
			blog.WriteStrToChars(m_hddinfo.MfgDate,10,fs);

			//Rev1以降
			blog.WriteUInt64(m_hddinfo.MaxLBA,fs);
			blog.WriteUInt32((uint)m_hddinfo.ModelType,fs);
			blog.WriteUInt32((uint)m_hddinfo.ProductType,fs);
			blog.WriteStrToChars(m_hddinfo.PartNumber,15,fs);

			blog.WriteStrToChars(m_hddinfo.ModelName,40,fs);
			blog.WriteStrToChars(m_hddinfo.SerialNo,20,fs);

		}		
		/// <summary>
		/// Writes the sub code and both times unconditionally, matching the revision 2 read path of
		/// LoadBinTotalResult.
		/// </summary>
		public void SaveBinTotalResult(System.IO.FileStream fs)
		{
			//判定結果
			blog.WriteUInt32((uint)m_rsltData.ErrCodeL10_main,fs);
			blog.WriteStrToChars(m_rsltData.ErrCodeL10_Message,40,fs); 
			blog.WriteUInt32((uint)m_rsltData.ErrCode,fs);  
			blog.WriteStrToChars(m_rsltData.ErrCodeL10_sub,10,fs); 
			blog.WriteDateTime(m_rsltData.TestStartTime,fs); 
			blog.WriteDateTime(m_rsltData.TestEndTime,fs); 		
		}
		/// <summary>
		/// Writes the same field sequence LoadBinSMARTData reads; with no data, zeros of the same
		/// widths keep the section the same size.
		/// </summary>
		public void SaveBinSMARTData(System.IO.FileStream fs)
		{
			if( m_stSMCSV != null )
			{
				blog.WriteUInt64(m_stSMCSV.PowerOnHour,fs);
				blog.WriteUInt64(m_stSMCSV.HeadLoadHour,fs);
				blog.WriteUInt64(m_stSMCSV.SpinUpHour,fs);
				blog.WriteUInt64(m_stSMCSV.PowerCycle,fs);
				blog.WriteUInt64(m_stSMCSV.StartStop,fs);
				blog.WriteUInt64(m_stSMCSV.LoadUnload,fs);
				blog.WriteUInt64(m_stSMCSV.LoadRetruct,fs);
				blog.WriteUInt16(m_stSMCSV.PowerOnRetry,fs);
				blog.WriteUInt16(m_stSMCSV.Emergency,fs);
				blog.WriteUInt16(m_stSMCSV.TorqueAmp,fs);
				blog.WriteUInt16(m_stSMCSV.PushOuter,fs);
				blog.WriteUInt64(m_stSMCSV.CRCError,fs);
				blog.WriteUInt64(m_stSMCSV.GSense,fs);
				blog.WriteUInt16(m_stSMCSV.TempHighest,fs);
				blog.WriteUInt16(m_stSMCSV.TempLowest,fs);
				blog.WriteUInt64(m_stSMCSV.RRO_C_ERP,fs);

				//REV2-
				for( int i=0; i < m_stSMCSV.AttributeID.Length ; ++i )
					blog.WriteByte(m_stSMCSV.AttributeID[i],fs);
				for( int i=0; i < m_stSMCSV.AttributeCur.Length ; ++i )
					blog.WriteByte(m_stSMCSV.AttributeCur[i],fs);
				for( int i=0; i < m_stSMCSV.AttributeWst.Length ; ++i )
					blog.WriteByte(m_stSMCSV.AttributeWst[i],fs);
			}
			else
			{
				blog.WriteUInt64((ulong)0,fs); 
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt16((ushort)0,fs);
				blog.WriteUInt16((ushort)0,fs);
				blog.WriteUInt16((ushort)0,fs);
				blog.WriteUInt16((ushort)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt16((ushort)0,fs);
				blog.WriteUInt16((ushort)0,fs);
				blog.WriteUInt64((ulong)0,fs);

				// Three 10-byte zero blocks take the place of the three attribute arrays.
				for( int i=0; i < 3 ; ++i )
					blog.WriteBytes((byte)0,10,fs);
			}
		}
		public void SaveBinSelfTestData(System.IO.FileStream fs)
		{
			if( m_stSelfTestCSV != null )
			{
				blog.WriteStrToChars(m_stSelfTestCSV.DST_MSG,40,fs);
				blog.WriteUInt16(m_stSelfTestCSV.DST_STAT,fs);
				blog.WriteUInt64(m_stSelfTestCSV.DST_SEG,fs);
				blog.WriteUInt64(m_stSelfTestCSV.DST_POH,fs);
				blog.WriteUInt64(m_stSelfTestCSV.DST_LBA,fs);
			}
			else
			{
				// Forty zero bytes take the place of the 40-character message, so the null case
				// keeps the same layout.
				blog.WriteBytes(0,40,fs);
				blog.WriteUInt16((ushort)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
			}
		}
		/// <summary>
		/// A null list writes a count of 0, which the loader reads as no records.
		/// </summary>
		public void SaveBinEventData01(System.IO.FileStream fs)
		{
			if( m_alEvtLogSCodeList!= null )
			{
				//イベントログのセーブ
				blog.WriteUInt32((uint)m_alEvtLogSCodeList.Count,fs);
				for(int i = 0; i < m_alEvtLogSCodeList.Count; i++)
				{
					CHSRecord elog = (CHSRecord)m_alEvtLogSCodeList[i];
					blog.WriteByte(elog.btFlg,fs);
					blog.WriteUInt64(elog.ulLBA,fs);
					blog.WriteUInt64(elog.ulCyl,fs);
					blog.WriteByte(elog.btHd,fs);
					blog.WriteUInt32(elog.uiSct,fs);
				}
			}
			else
			{
				blog.WriteUInt32((uint)0,fs); 
			}
		}
		/// <summary>
		/// Writes exactly 10 pairs when the array has 10 or fewer entries: 4 heads gives 4 data
		/// pairs and 6 zero pairs. m_iHdAmpIni is indexed by m_iHdAmp's length, so both arrays need
		/// the same length.
		/// </summary>
		public void SaveBinHeadAmpData(System.IO.FileStream fs)
		{
			if( m_headamp != null )
			{
				if( m_headamp.m_iHdAmp != null )
				{
					for( int i = 0; i < m_headamp.m_iHdAmp.Length ; i++ )
					{
						blog.WriteUInt32((uint)m_headamp.m_iHdAmp[i],fs);
						blog.WriteUInt32((uint)m_headamp.m_iHdAmpIni[i],fs);
					}

					for( int i=m_headamp.m_iHdAmp.Length;i < 10; ++i )
					{
						blog.WriteUInt32((uint)0,fs);
						blog.WriteUInt32((uint)0,fs);
					}
				}
				else
				{
					for( int i = 0; i < 10 ; ++i )
					{
						blog.WriteUInt32((uint)0,fs);
						blog.WriteUInt32((uint)0,fs);
					}
				}
			}
			else
			{
				for( int i=0 ; i<10 ; i++ )
				{
					blog.WriteUInt32((uint)0,fs);
					blog.WriteUInt32((uint)0,fs);
				}
			}
		}
		/// <summary>
		/// Writes ten 48-byte servo records. ProductType 1 writes every second entry (indices 0, 2,
		/// 4, and so on), so 8 entries give 4 data records and 6 zero records. ProductType 2 writes
		/// every entry, and any other type or no data writes all zeros.
		/// </summary>
		public void SaveBinServoData(System.IO.FileStream fs)
		{
			if( m_stServoCalc != null )
			{
				if( m_hddinfo.ProductType == 1 )
				{
					// Length/2 rounds down: 5 entries write indices 0 and 2 only.
					for( int i=0 ; i < m_stServoCalc.Length/2 ; ++i )
					{
						blog.WriteDoubleToUInt64(m_stServoCalc[i*2].m_doRro,8,fs);
						blog.WriteDoubleToUInt64(m_stServoCalc[i*2].m_doNRro,8,fs);
						blog.WriteDoubleToUInt64(m_stServoCalc[i*2].m_doStb,8,fs);
						blog.WriteDoubleToUInt64(m_stServoCalc[i*2].m_doDiskShift,8,fs);
						blog.WriteDoubleToUInt64(m_stServoCalc[i*2].m_FftMagnPeak[0,0],8,fs);
						blog.WriteDoubleToUInt64(m_stServoCalc[i*2].m_FftMagnPeak[0,1],8,fs);
					}
					for(int i = m_stServoCalc.Length/2 ; i < 10 ; ++i )
					{
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
					}
				}
				else if( m_hddinfo.ProductType == 2 )
				{
					for( int i=0 ; i < m_stServoCalc.Length; ++i )
					{
						blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doRro,8,fs);
						blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doNRro,8,fs);
						blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doStb,8,fs);
						blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doDiskShift,8,fs);
						blog.WriteDoubleToUInt64(m_stServoCalc[i].m_FftMagnPeak[0,0],8,fs);
						blog.WriteDoubleToUInt64(m_stServoCalc[i].m_FftMagnPeak[0,1],8,fs);
					}
					for(int i = m_stServoCalc.Length ; i < 10 ; ++i )
					{
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
					}
				}
				else
				{
					for(int i = 0 ; i < 10 ; ++i )
					{
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
						blog.WriteDoubleToUInt64(0,8,fs);
					}
				}

			}
			else
			{
				for(int i = 0 ; i < 10 ; ++i )
				{
					blog.WriteDoubleToUInt64(0,8,fs);
					blog.WriteDoubleToUInt64(0,8,fs);
					blog.WriteDoubleToUInt64(0,8,fs);
					blog.WriteDoubleToUInt64(0,8,fs);
					blog.WriteDoubleToUInt64(0,8,fs);
					blog.WriteDoubleToUInt64(0,8,fs);
				}
			}
		}
		/// <summary>
		/// The port number is written as an unsigned 32-bit value. In an unchecked context -1
		/// becomes 4294967295, which the (int) cast in LoadBinBarCodeConts02 turns back into -1.
		/// </summary>
		public void SaveBinBarCodeConts02(System.IO.FileStream fs,int iPortNum)
		{
			//ポート番号
			blog.WriteUInt32((uint)iPortNum,fs);
		}
		/// <summary>
		/// Writes the revision 3 user info layout, build string included, in the order
		/// LoadBinUserinfo reads it.
		/// </summary>
		public void SaveBinUserinfo(System.IO.FileStream fs)
		{
            blog.WriteStrToChars(m_userInfo.VelviBex_Ver,10,fs);	
			blog.WriteStrToChars(m_userInfo.VelviBex_Edition,1,fs);		
			blog.WriteStrToChars(m_userInfo.User_Name,40,fs);		
			blog.WriteStrToChars(m_userInfo.Tester_Name,40,fs);	

			blog.WriteStrToChars(m_userInfo.VelviBex_UserName,40,fs);	
			blog.WriteStrToChars(m_userInfo.Location,40,fs);	
			blog.WriteStrToChars(m_userInfo.Customer_Name,40,fs);	
			blog.WriteStrToChars(m_userInfo.Country,40,fs);	
			blog.WriteStrToChars(m_userInfo.City,40,fs);	
			blog.WriteStrToChars(m_userInfo.Failedat,40,fs);	
			blog.WriteStrToChars(m_userInfo.HiUtil_Ver,10,fs);
			blog.WriteStrToChars(m_userInfo.VelviBex_Build,2,fs);
		}
		/// <summary>
		/// Writes the revision 8 layout: a 5-character option code, the error code list, counters,
		/// temperature distribution and a 100-character test name. A null or empty list and a
		/// missing distribution are both written as a count of 0.
		/// </summary>
		public void SaveBinTheEndOfCSV(System.IO.FileStream fs)
		{
			blog.WriteByte(Convert.ToByte(m_rsltData.TestMode),fs);
			blog.WriteStrToChars(m_rsltData.ErrCodeOption,5,fs);

			if( m_rsltData.ErrCodeList!= null )
			{
				if( 0 < m_rsltData.ErrCodeList.Count )
				{
					// Each element is unboxed with (ushort), so the list must hold boxed ushort
					// values, as LoadBinTheEndOfCSV adds them; any other element type throws
					// InvalidCastException.
					blog.WriteUInt32((uint)m_rsltData.ErrCodeList.Count,fs);
						for( int i=0 ; i < m_rsltData.ErrCodeList.Count; ++i )
							blog.WriteUInt16((ushort)m_rsltData.ErrCodeList[i],fs);
				}
				else
				{
					blog.WriteUInt32(0,fs);
				}
			}
			else
			{
				blog.WriteUInt32(0,fs);
			}

			if( m_stSMCSV != null )
			{
				blog.WriteUInt64(m_stSMCSV.ReadCmdCnt,fs);
				blog.WriteUInt64(m_stSMCSV.WriteCmdCnt,fs);
				blog.WriteUInt64(m_stSMCSV.ReadSecCnt,fs);
				blog.WriteUInt64(m_stSMCSV.WriteSecCnt,fs);
				if( m_stSMCSV.TempDisTribution != null )
				{
					blog.WriteUInt32((uint)m_stSMCSV.TempDisTribution.Length,fs);
					for( int i=0 ; i < m_stSMCSV.TempDisTribution.Length; ++i )
						blog.WriteUInt16(m_stSMCSV.TempDisTribution[i],fs);
				}
				else
				{
					blog.WriteUInt32(0,fs);
				}
			}
			else
			{
				// With no SMART data, four zero counters and a zero distribution count keep the
				// section's layout.
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt64((ulong)0,fs);
				blog.WriteUInt32(0,fs);
			}

			blog.WriteStrToChars(m_rsltData.TestName,100,fs);
		}

	}
}
