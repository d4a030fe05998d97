/*
 * Runs a drive short self-test through the SMART helpers, records its outcome as text, and writes
 * it to a binary log and reads it back. SetParameters resets the log header and a 21-entry
 * self-test log array. ExcuteSMARTSHORTTEST then unlocks SMART, runs SelfTest with 0x81, copies
 * timing and register data, reads the log sectors through SMARTRDLOGSEC and locks SMART again. The
 * helper's result is mapped to a TSAMSG status, which chooses rslt, the stop flag and a suffix on
 * ErrCodeOption, and GetSMARTSelfTestResultLog turns that status into text. SaveBinaryLog writes
 * revision 9 of a field layout that DecodeBinFile reads back revision by revision.
 */
using System;
using System.Text;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.SMARTMODULE;//Self-Testに関する構造体が入っている

namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// Self-Test Short
	/// </summary>
	public class SMARTSHORTTEST : ATATests
	{
		/// <summary>
		/// Verdict copied to m_iRsltCode: 1 for a pass, 2 for the TSAMSG_SMSL_HHD_BSY case, 3 for
		/// every other failure.
		/// </summary>
		int rslt;
		/// <summary>
		/// Self-Test結果
		/// </summary>
		uint uiResultStatus;
		/// <summary>
		/// SMARTロックステータス
		/// </summary>
		protected uint uiSMARTLockStatus;

		#region CSV出力用のもの
		/// <summary>
		/// デバイスから取得するSELFTESTの予定時間[分]
		/// </summary>
		protected ushort SelfTestTime;
		/// <summary>
		/// SELFTEST開始時間
		/// </summary>
		protected DateTime StartTime;
		/// <summary>
		/// SELFTEST終了時間
		/// </summary>
		protected DateTime EndTime;
		/// <summary>
		/// 1：共通ログにも出力する
		/// </summary>
		protected byte LogOutFlag;
		/// <summary>
		/// SmartLogHeader構造体
		/// </summary>
		public stSMARTLogHeader stSLH;
		/// <summary>
		/// SMARTログ構造体
		/// </summary>
		public stSelfTestLog[] stSRLS;
		#endregion

		#region Binリード＆ライトで使用
		/// <summary>
		/// Lba 24bitをASCIIに変換したもの
		/// </summary>
		public byte[] m_bRegData = new byte[8];
		#endregion

		/// <summary>
		/// Shortセルフテストを実行する
		/// </summary>
		/// <param name="diTest"></param>
		/// <param name="ptAtaIO"></param>
		/// <param name="Hdd_info"></param>
		public SMARTSHORTTEST(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
		{
			// stSRLS stays null until SetParameters or a successful unlock fills it, and
			// SaveBinaryLog loops over it, so SetParameters is expected to run before the test.
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;
			InitParam();
			m_StepResult.StepNumber = (byte)OptionStepNumber.DriveSelfTestShort;
			m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
		}

		/// <summary>
		/// Shortセルフテストを実行する（ユーザ情報付き）
		/// </summary>
		/// <param name="diTest"></param>
		/// <param name="ptAtaIO"></param>
		/// <param name="Hdd_info"></param>
		/// <param name="UserInfo"></param>
		public SMARTSHORTTEST(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, UserInfoStruct UserInfo)
		{
			// Same setup as the three-argument constructor, plus m_UserInfo.
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;
			m_UserInfo = UserInfo;
			InitParam();
			m_StepResult.StepNumber = (byte)OptionStepNumber.DriveSelfTestShort;
			m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
		}

		/// <summary>
		/// DataLog読み込み用コンストラクタ
		/// </summary>
		public SMARTSHORTTEST()
		{
		}


		/// <summary>
		/// 進捗度取得
		/// </summary>
		/// <returns>進捗度（0〜1）</returns>
		public override double GetProgress()
		{
			double dProg;
			// Reads m_Progress under a lock on this instance. The run sets it to 0 at the start
			// and 1 at the end, and the self-test and log reads update it in between through ref
			// parameters.
			lock (this)
			{
				dProg = m_Progress;
			}
			return dProg;
		}


		/// <summary>
		/// テストを実行する
		/// </summary>
		/// <returns>DeviceInitの結果</returns>
		public override int RunThread()
		{
			// Returns the DeviceInit status; the pass or fail verdict goes to m_iRsltCode.
			int iStatus = ExcuteSMARTSHORTTEST();

			return iStatus;
		}


		/// <summary>
		/// 実行クラスに機能毎にパラメータをセットする。
		/// </summary>
		/// <param name="TestCondition">テスト条件リスト</param>
		public override void SetParameters(TestConditionStruct TestCondition)
		{
			//値初期化
			LogOutFlag = 0;
			// Only TestOption1 == 1 sets FailSkip, and any other value leaves it unchanged. With
			// FailSkip set, failures still give rslt 3 and an error suffix but no stop flag 17.
			if (TestCondition.TestOption1 == 1)
			{
				//Failスキップ（エラーは起こるものの、引抜は可能
				FailSkip = true;
			}

			stSLH = new stSMARTLogHeader();
			stSLH.Reset();
			// 21 entries, the same size DecodeBinFile allocates; SaveBinaryLog writes every entry.
			stSRLS = new stSelfTestLog[21];
			for (int i = 0; i < stSRLS.Length; i++)
			{
				stSRLS[i].Reset();
			}
		}

		/// <summary>
		/// SELF-TESTコマンドを発行します。
		/// </summary>
		/// <returns>DeviceInitの結果</returns>
		public int ExcuteSMARTSHORTTEST()
		{
			int status = (int)PUBDEF.DRATATIA_OK;
			byte bTest = 0x81;
			string sCalcInfo = "";

			//進捗度情報のクリア
			m_Progress = 0.00;

			// フロー表の異常時設定コードの更新
			// 正常時コードの設定は、デバイス初期化で実施
			m_StepResult.ErrorStepCode = (uint)OriginaterCode.SelfTestResultSH;
			//エラーコードクリア
			m_StepResult.ErrCodeL10_main = 0;
			//結果クリア
			uiResultStatus = PUBDEF.DRATATIA_OK;

			//デバイス初期化

			status = DeviceInit();

			// When DeviceInit returns 2 the drive is not touched, and the result is
			// TSAMSG_SMSL_HHD_BSY with rslt 2.
			if (status != 2)
			{
				SMARTTest stTest = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo);

				//セキュリティレベルの設定
				stTest.SecurityLevel = SecurityLevel;

				if (stTest.SMARTUnLock(ref sCalcInfo) == PUBDEF.DRATATIA_OK)
				{
					stTest.SelfTest(bTest, ref sCalcInfo, ref m_Progress);
					// Helper codes 1 to 5 each map to a TSAMSG failure; 0 and any other value
					// leave uiResultStatus at OK.
					switch (stTest.uiResultStatus)
					{
						case 1:
							uiResultStatus = PUBDEF.TSAMSG_SMSL_TEST_NG;
							break;

						case 2:
							uiResultStatus = PUBDEF.TSAMSG_SMSL_READ_NG;
							break;

						case 3:
							uiResultStatus = PUBDEF.TSAMSG_SMSL_SCEXE_NG;
							break;

						case 4:
							uiResultStatus = PUBDEF.TSAMSG_SMSL_GET_NG;
							break;

						case 5:
							uiResultStatus = PUBDEF.TSAMSG_SMSL_TIMEOUT;
							break;

						case 0:
							break;
					}

					// Timing and register data are copied even after a failed self-test, so both
					// the text and binary logs show them.
					StartTime = stTest.TimeStart;
					EndTime = stTest.TimeEnd;
					SelfTestTime = stTest.DSTShortTime;
					m_bRegData = stTest.m_bRegData;

					// Reads the self-test log sectors with a default TestConditionStruct, then
					// stSLH and stSRLS are replaced by what it read.
					SMARTRDLOGSEC smarRDLOGSEC = new SMARTRDLOGSEC(m_diTest, m_ptAtaIO, m_Hddinfo);

					//TestConditionの条件指定用のインスタンス生成
					TestConditionStruct tcs = new TestConditionStruct();

					//定型情報の書き込み（条件指定）
					smarRDLOGSEC.SetParameters(tcs);
					smarRDLOGSEC.ReadLogSector(ref sCalcInfo, ref m_Progress);
					stSLH = smarRDLOGSEC.stSLH;
					stSRLS = smarRDLOGSEC.stSRLS;


					//ロックも行う
					if (stTest.SMARTLock(ref sCalcInfo) != PUBDEF.DRATATIA_OK)
					{
						// This tests the DeviceInit result, not uiResultStatus. So when DeviceInit
						// returned OK, a lock failure replaces any self-test status with LOCK_NG.
						if (status == (int)PUBDEF.DRATATIA_OK)
						{
							//テスト結果は問題なくとも、ロックの方が問題だったとき
							uiResultStatus = PUBDEF.TSAMSG_SMSL_LOCK_NG;
							uiSMARTLockStatus = stTest.uiResultStatus;
						}
					}
				}
				else
				{
					//SMARTロック解除が出来なかったとき
					uiResultStatus = PUBDEF.TSAMSG_SMSL_ULCK_NG;
					uiSMARTLockStatus = stTest.uiResultStatus;

				}

				//HDDのステータスチェック
				//何らかの障害が起こっている場合はソフトリセット
				byte bStt = (byte)GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO));
				// A soft reset is issued whenever the drive status check is not OK, whether the
				// test passed or failed.
				if (bStt != (int)PUBDEF.DRATATIA_OK)
				{
					IssueSoftReset();
				}
			}
			else
			{
				//テスター制御系エラー
				uiResultStatus = PUBDEF.TSAMSG_SMSL_HHD_BSY;
			}

			//ログ記述
			m_strErrMsg.Append(GetSMARTSelfTestResultLog());
			// With LogOutFlag 1 the whole of m_strErrMsg, including anything appended before this
			// run, is copied to the common log.
			if (LogOutFlag == 1)
			{
				//共通ログにも反映する
				m_strErrMsg_STD.Append(m_strErrMsg);
			}

			//テスト結果
			switch (uiResultStatus)
			{
				// ErrCodeOption still holds the step number from the constructor. Each failure
				// appends a two-digit hex suffix (TEST_NG appends 80, so step 0x1A becomes 1A80),
				// while a pass replaces it with 0000.
				case PUBDEF.DRATATIA_OK:

					rslt = 1;

					m_StepResult.ErrCodeOption = ((ushort)0x0000).ToString("X4");
					break;

				case PUBDEF.TSAMSG_SMSL_TEST_NG:

					rslt = 3;

					// FailSkip suppresses only the stop flag; rslt and the suffix are set as
					// usual.
					if (!FailSkip)
					{
						m_StepResult.TestStopFlag = 17;
					}
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x80).ToString("X2");


					break;
				case PUBDEF.TSAMSG_SMSL_SCEXE_NG:
					rslt = 3;
					if (!FailSkip)
					{
						m_StepResult.TestStopFlag = 17;
					}
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x47).ToString("X2");



					break;
				case PUBDEF.TSAMSG_SMSL_READ_NG:
					rslt = 3;
					if (!FailSkip)
					{
						m_StepResult.TestStopFlag = 17;
					}
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x07).ToString("X2");


					break;
				// Unlock, lock and get failures share suffix 1F with the default case.
				case PUBDEF.TSAMSG_SMSL_ULCK_NG:
				case PUBDEF.TSAMSG_SMSL_LOCK_NG:
				case PUBDEF.TSAMSG_SMSL_GET_NG:
					rslt = 3;
					if (!FailSkip)
					{
						m_StepResult.TestStopFlag = 17;
					}
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x1F).ToString("X2");

					break;
				case PUBDEF.TSAMSG_SMSL_TIMEOUT:
					rslt = 3;
					if (!FailSkip)
					{
						m_StepResult.TestStopFlag = 17;
					}
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x5F).ToString("X2");

					break;
				case PUBDEF.TSAMSG_SMSL_HHD_BSY:
					rslt = 2;
					if (!FailSkip)
					{
						m_StepResult.TestStopFlag = 17;
					}
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0xF2).ToString("X2");

					break;
				default:
					rslt = 3;
					if (!FailSkip)
					{
						m_StepResult.TestStopFlag = 17;
					}
					m_StepResult.ErrCodeOption = m_StepResult.ErrCodeOption + ((byte)0x1F).ToString("X2");


					break;
			}

			//進捗度情報のクリア
			m_Progress = 1.00;
			//終了時間取得
			m_StepResult.TestEndTime = DateTime.Now;


			//Binaryログの保存
			SaveBinaryLog();

			//戻り値設定
			m_iRsltCode = rslt;

			// Returns the DeviceInit result; callers read the verdict from m_iRsltCode.
			return status;
		}


		/// <summary>
		/// Sends no abort command of its own: it checks drive status and issues a soft reset only
		/// when the status is not OK.
		/// </summary>
		public override void AbortSelfTest()
		{

			byte bStt = (byte)GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO));
			if (bStt != (int)PUBDEF.DRATATIA_OK)
			{
				IssueSoftReset();
			}
		}

		/// <summary>
		/// SELF-TESTコマンドが発行された後の結果ログを作成します。
		/// </summary>
		/// <returns>結果ログ</returns>
		public StringBuilder GetSMARTSelfTestResultLog()
		{
			StringBuilder stbLog = new StringBuilder();

			// The helper receives m_alCommandLIst by ref and is used here only to format the
			// latest self-test log entry.
			SMART sTest = new SMART(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);//リスト取得のためにm_alCommandLIstを渡す

			//セキュリティレベルの設定
			sTest.SecurityLevel = SecurityLevel;

			switch (uiResultStatus)
			{
				case PUBDEF.DRATATIA_OK:
					//テキストログ
					stbLog.Append(sTest.SMARTSelfTestLogLatestOut(stSRLS, stSLH));
					//リザルトログ
					TimeSpan ts = EndTime.Subtract(StartTime);
					// Elapsed seconds are summed from Seconds, Minutes*60 and Hours*3600, so
					// 0:02:05 gives 125 and the Days part is not counted. The reference time is
					// SelfTestTime minutes times 60, so 2 gives 120.
					int iSecs = ts.Seconds;
					iSecs += ts.Minutes * 60;
					iSecs += ts.Hours * 60 * 60;
					uint uiSelfSecTime = SelfTestTime * 60u;
					stbLog.Append("      Elapsed Time (sec)   :" + iSecs);
					stbLog.Append("  /  Reference Time (sec) : " + uiSelfSecTime + "\r\n");
					break;

				case PUBDEF.TSAMSG_SMSL_TEST_NG:
				case PUBDEF.TSAMSG_SMSL_SCEXE_NG:
					//ターゲットサンプル結果を取得。
					byte bTestNumber = 0;
					byte bExecStatus = 0;
					// stSLH.Pointer counts from 1, so Pointer 3 reads stSRLS[2]; a Pointer of 0
					// leaves both values 0, and the text below is used instead.
					if (stSLH.Pointer > 0)
					{
						bTestNumber = stSRLS[stSLH.Pointer - 1].FailuerChkPoint;
						bExecStatus = stSRLS[stSLH.Pointer - 1].ExecStatus;
					}

					//サンプルは必ずしも取得できるわけではない
					if (bTestNumber != 0 || bExecStatus != 0)
					{
						//テキストログ
						stbLog.Append(sTest.SMARTSelfTestLogLatestOut(stSRLS, stSLH));
						//リザルトログ
						ts = EndTime.Subtract(StartTime);
						iSecs = ts.Seconds;
						iSecs += ts.Minutes * 60;
						iSecs += ts.Hours * 60 * 60;
						uiSelfSecTime = SelfTestTime * 60u;
						stbLog.Append("      Elapsed Time (sec)   :" + iSecs);
						stbLog.Append("  /  Reference Time (sec) : " + uiSelfSecTime + "\r\n");
					}
					else
					{
						//Statusレジスタが指示したエラー状態
						if (uiResultStatus == PUBDEF.TSAMSG_SMSL_SCEXE_NG)
						{
							// Without a log entry, SCEXE_NG reports a busy command and TEST_NG a
							// failure, each followed by the GetCommandHistoryLast5 output.
							stbLog.Append("      Command Busy.\r\n");
						}
						else
						{
							stbLog.Append("      Command Failure.\r\n");
						}
						stbLog.Append(GetCommandHistoryLast5());
					}


					break;


				case PUBDEF.TSAMSG_SMSL_GET_NG:
				case PUBDEF.TSAMSG_SMSL_READ_NG:
					//Statusレジスタが指示したエラー状態
					stbLog.Append("      Command Failure.\r\n");
					break;

				case PUBDEF.TSAMSG_SMSL_TIMEOUT:
					stbLog.Append("      Command Busy.\r\n");
					break;

				case PUBDEF.TSAMSG_SMSL_ULCK_NG:
				case PUBDEF.TSAMSG_SMSL_LOCK_NG:

					// The helper built without arguments is used only to format the mode-change
					// text for the stored lock status.
					SMARTTest sTest_ = new SMARTTest();
					stbLog.Append(sTest_.GetSMARTModeChangeLog(uiSMARTLockStatus));
					stbLog.Append(GetCommandHistoryLast5());
					break;
				case PUBDEF.TSAMSG_SMSL_HHD_BSY:
					stbLog.Append("      Can not issue command. Drive status is busy.\r\n");
					break;

			}
			// A status outside these cases returns an empty builder.
			return stbLog;
		}


		/// <summary>
		/// bin形式でのログ保存
		/// </summary>
		public override void SaveBinaryLog()
		{
			// Writes revision 9, and the order of writes must match the revision 9 path in
			// DecodeBinFile.
			uint uiSize = 0;
			uint uiSizeSub;
			uint uiRev = 9;

			Common.BinaryLogFile binLog = new BinaryLogFile();
			int iHDIndex = m_ptAtaIO.bPortNum;
			//オープン
			System.IO.FileStream fs = (System.IO.FileStream)binLog.Open(m_Hddinfo, iHDIndex, true);

			//オフセット＆サイズ取得用
			long pos = fs.Position;
			long lLenOffSet = 0;
			// The header is first written with offset 0 and size 0x10, then SaveLogHeaderUpDate
			// rewrites it at the end with the measured lengths.
			long lLenSize = 0x10;

			//可変情報のサイズ
			uiSizeSub = 113;

			//データ長を取得
			uiSize = 4 + uiSizeSub;

			//-------
			//Size,Revision,Originの書き込み
			binLog.SaveLogHeader((uint)lLenOffSet, (uint)OriginaterCode.SelfTestResultSH, uiRev, (uint)lLenSize, fs);

			binLog.WriteByte(m_Status, fs);
			binLog.WriteUInt32(stSLH.ErrorCount, fs);
			binLog.WriteUInt32(stSLH.Pointer, fs);

			//2層目
			binLog.WriteByte(m_StepResult.TestStopFlag, fs);
			binLog.WriteDateTime(m_StepResult.TestStartTime, fs);
			binLog.WriteDateTime(m_StepResult.TestEndTime, fs);

			binLog.WriteByte((byte)rslt, fs);
			binLog.WriteUInt16(m_StepResult.ErrCodeL10_main, fs);//2byte
			binLog.WriteByte((byte)m_StepResult.OptionRunFlag, fs);

			// uiResultStatus is written here and again after uiSMARTLockStatus; DecodeBinFile
			// reads both copies, at the revision 2 and revision 7 positions.
			binLog.WriteUInt32(uiResultStatus, fs);

			//4層目
			binLog.WriteStrToChars(m_StepNameDisplay, 30, fs);

			// Everything from pos up to and including the next write forms the header part, whose
			// length goes into lLenSize.
			binLog.WriteUInt32(uiSMARTLockStatus, fs);
			binLog.WriteUInt32(uiResultStatus, fs);

			//DataLenを取得
			lLenSize = fs.Position - pos;

			//バッファサイズ
			binLog.WriteUInt32(uiSize, fs);

			// Written without a length prefix; DecodeBinFile reads back exactly 8 bytes, so
			// m_bRegData must stay 8 long.
			binLog.WriteBuffer(m_bRegData, fs);
			// Since revision 8, PowerOnHours is written as 4 bytes; older revisions stored 2.
			for (int i = 0; i < stSRLS.Length; i++)
			{
				binLog.WriteByte(stSRLS[i].TestNumber, fs);
				//rev8以降はstSRLS[i].PowerOnHoursはuintで持つ
				binLog.WriteUInt32(stSRLS[i].PowerOnHours, fs);
				binLog.WriteByte(stSRLS[i].ExecStatus, fs);
				binLog.WriteByte(stSRLS[i].FailuerChkPoint, fs);
				binLog.WriteStrToChars(stSRLS[i].FailChkPointName, 40, fs);
				binLog.WriteUInt32(stSRLS[i].LBAofFailure, fs);
				binLog.WriteUInt16(stSRLS[i].ErrStatus, fs);
				binLog.WriteUInt16(stSRLS[i].ExtErrCode, fs);
				binLog.WriteUInt32(stSRLS[i].LBAofErrSec, fs);
				binLog.WriteUInt16(stSRLS[i].PhyCyl, fs);
				binLog.WriteByte(stSRLS[i].PhyHead, fs);
				binLog.WriteUInt16(stSRLS[i].PhySec, fs);
				binLog.WriteUInt16(stSRLS[i].LoopCnt, fs);
				binLog.WriteByte(stSRLS[i].ServoErrCode, fs);
				binLog.WriteStrToChars(stSRLS[i].ExecStatMsg, 40, fs);
				// DecodeBinFile reads back 15 bytes, so VendorSpecArea is expected to be 15 long.
				binLog.WriteBuffer(stSRLS[i].VendorSpecArea, fs);
			}

			// 追加で保存を行うパラメータ

			binLog.WriteUInt16(SelfTestTime, fs);           //2バイト
			binLog.WriteDateTime(StartTime, fs);            //9バイト
			binLog.WriteDateTime(EndTime, fs);              //9バイト
			binLog.WriteByte(LogOutFlag, fs);               //1バイト
			// A count followed by each 2D buffer lets DecodeBinFile rebuild the command list.
			binLog.WriteUInt32((uint)m_alCommandLIst.Count, fs);
			for (int i = 0; i < m_alCommandLIst.Count; i++)
			{
				byte[,] bBuff = (byte[,])m_alCommandLIst[i];
				binLog.WriteByteOfTwoDimensions(bBuff, fs);
			}

			//DatLen&Sizeの書き込み
			lLenOffSet = fs.Position - pos;
			//Size,Revision,Originの書き込み
			binLog.SaveLogHeaderUpDate((uint)lLenOffSet, (uint)OriginaterCode.SelfTestResultSH, uiRev, (uint)lLenSize, fs);

			if (fs != null)
			{
				// Closing the stream after the header update ensures the rewritten lengths are
				// included in the file.
				fs.Close();
				fs = null;
			}
		}

		/// <summary>
		/// ログ抽出
		/// </summary>
		/// <param name="fs"></param>
		/// <param name="uiSizeAll"></param>
		/// <param name="uiRev"></param>
		/// <param name="uiSizeHead"></param>
		/// <param name="uiOrig"></param>
		/// <returns></returns>
		public override uint DecodeBinFile(System.IO.FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			// Always returns OK. When fewer than uiSizeAll bytes remain it reads nothing and
			// leaves every field as it was.
			uint iStatus;
			iStatus = PUBDEF.DRATATIA_OK;

			//ログクラス
			NorteVex.Common.BinaryLogFile binLog = new NorteVex.Common.BinaryLogFile();

			byte[,] bSeRn;
			if ((fs.Length - fs.Position) >= uiSizeAll
				)
			{
				//リストのコストラクタ
				stSRLS = new stSelfTestLog[21];
				for (int i = 0; i < stSRLS.Length; i++)
				{
					stSRLS[i].Reset();
				}

				//Status
				m_Status = binLog.ReadByte(fs);

				stSLH.ErrorCount = binLog.ReadUInt32(fs);
				stSLH.Pointer = binLog.ReadUInt32(fs);

				//2層目
				m_StepResult.TestStopFlag = binLog.ReadByte(fs);
				m_StepResult.TestStartTime = binLog.ReadDateTime(fs);
				m_StepResult.TestEndTime = binLog.ReadDateTime(fs);

				//0x01から追加
				if (uiRev >= 1)
				{
					// Each block is read only when the record revision reached the one that added
					// it, so older files leave later fields untouched.
					m_iRsltCode = binLog.ReadByte(fs);
					m_StepResult.ErrCodeL10_main = binLog.ReadUInt16(fs);
					m_StepResult.OptionRunFlag = binLog.ReadByte(fs);
				}

				//0x02から追加
				if (uiRev >= 2)
				{
					uiResultStatus = binLog.ReadUInt32(fs);
				}

				//0x03から追加（4層目）
				if (uiRev >= 0x3)
				{
					m_StepNameDisplay = binLog.ReadCharsToStr(30, fs);
				}

				//0x04から追加
				if (uiRev >= 4)
				{
					uiSMARTLockStatus = binLog.ReadUInt32(fs);
				}

				//0x07から追加
				if (uiRev >= 7)
				{
					// Revision 7 and later carry a second copy of uiResultStatus, which overwrites
					// the one read at the revision 2 position.
					uiResultStatus = binLog.ReadUInt32(fs);
				}


				// The stored buffer size is skipped; the register data is always read as 8 bytes.
				binLog.ReadUInt32(fs);//バッファサイズ
				m_bRegData = binLog.ReadBytes(8, fs);

				//0x03から追加
				if (uiRev >= 3)
				{
					for (int i = 0; i < stSRLS.Length; i++)
					{
						stSRLS[i].TestNumber = binLog.ReadByte(fs);

						//0x08からPowerOnHoursはuintになった
						if (uiRev < 8)
						{
							// Before revision 8 PowerOnHours was stored in 2 bytes.
							stSRLS[i].PowerOnHours = binLog.ReadUInt16(fs);
						}
						else
						{
							stSRLS[i].PowerOnHours = binLog.ReadUInt32(fs);
						}
						stSRLS[i].ExecStatus = binLog.ReadByte(fs);
						stSRLS[i].FailuerChkPoint = binLog.ReadByte(fs);
						stSRLS[i].FailChkPointName = binLog.ReadCharsToStr(40, fs);
						stSRLS[i].LBAofFailure = binLog.ReadUInt32(fs);
						// ErrStatus and ExtErrCode are stored in 2 bytes but narrowed to a byte
						// when read.
						stSRLS[i].ErrStatus = (byte)binLog.ReadUInt16(fs);
						stSRLS[i].ExtErrCode = (byte)binLog.ReadUInt16(fs);
						stSRLS[i].LBAofErrSec = binLog.ReadUInt32(fs);
						stSRLS[i].PhyCyl = binLog.ReadUInt16(fs);
						stSRLS[i].PhyHead = binLog.ReadByte(fs);
						stSRLS[i].PhySec = binLog.ReadUInt16(fs);
						stSRLS[i].LoopCnt = binLog.ReadUInt16(fs);
						stSRLS[i].ServoErrCode = binLog.ReadByte(fs);
						stSRLS[i].ExecStatMsg = binLog.ReadCharsToStr(40, fs);
						stSRLS[i].VendorSpecArea = binLog.ReadBytes(15, fs);
					}
				}
				else
				{
					//1項目のみのリストのみにして古いものにも対応する
					stSRLS[0].TestNumber = binLog.ReadByte(fs);
					// Revisions below 3 hold a single entry without VendorSpecArea, so only
					// stSRLS[0] is filled.
					stSRLS[0].PowerOnHours = binLog.ReadUInt16(fs);
					stSRLS[0].ExecStatus = binLog.ReadByte(fs);
					stSRLS[0].FailuerChkPoint = binLog.ReadByte(fs);
					stSRLS[0].FailChkPointName = binLog.ReadCharsToStr(40, fs);
					stSRLS[0].LBAofFailure = binLog.ReadUInt32(fs);
					stSRLS[0].ErrStatus = (byte)binLog.ReadUInt16(fs);
					stSRLS[0].ExtErrCode = (byte)binLog.ReadUInt16(fs);
					stSRLS[0].LBAofErrSec = binLog.ReadUInt32(fs);
					stSRLS[0].PhyCyl = binLog.ReadUInt16(fs);
					stSRLS[0].PhyHead = binLog.ReadByte(fs);
					stSRLS[0].PhySec = binLog.ReadUInt16(fs);
					stSRLS[0].LoopCnt = binLog.ReadUInt16(fs);
					stSRLS[0].ServoErrCode = binLog.ReadByte(fs);
					stSRLS[0].ExecStatMsg = binLog.ReadCharsToStr(40, fs);
				}

				//0x06から追加
				if (uiRev >= 6)
				{
					if (uiRev >= 9)
					{
						SelfTestTime = binLog.ReadUInt16(fs);           //2バイト
					}
					else
					{
						// Before revision 9, SelfTestTime was stored in one byte.
						SelfTestTime = binLog.ReadByte(fs);           //1バイト
					}
					StartTime = binLog.ReadDateTime(fs);            //9バイト
					EndTime = binLog.ReadDateTime(fs);              //9バイト
					LogOutFlag = binLog.ReadByte(fs);               //1バイト
				}

				//0x04から追加
				if (uiRev >= 4)
				{
					// Decoded buffers are appended to m_alCommandLIst without clearing it first.
					int iDecodeArrayNum = (int)binLog.ReadUInt32(fs);
					for (int i = 0; i < iDecodeArrayNum; i++)
					{
						bSeRn = binLog.ReadByteOfTwoDimensions(fs);
						m_alCommandLIst.Add(bSeRn);
					}
				}
			}

			return iStatus;
		}
	}
}
