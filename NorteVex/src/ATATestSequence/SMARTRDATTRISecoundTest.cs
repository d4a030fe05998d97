/*
 * Runs a second SMART attribute read on a drive and turns the outcome into a step result. The
 * constructor sets the port, drive info and step number. ExcuteSMARTRDATTRI then initializes the
 * device and unlocks SMART through a SMARTTest helper. It reads attribute values and thresholds,
 * and for product type 2 it also reads raw-data, seek-error and header tables, after which it
 * locks SMART again. Failure codes gathered in uiResultStatus are mapped by a switch to rslt and
 * the error fields of m_StepResult; the binary log is then saved and the error history reset.
 */
using System;
using System.Collections;
using System.Text;
using NorteVex.SMARTMODULE;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// 2ndテスト：SMART結果取得
	/// </summary>
	public class SMARTRDATTRISecoundTest : SMARTRDATTRI
	{
		/// <summary>
		/// 2ndテスト：SMART結果取得
		/// </summary>
		/// <param name="diTest"></param>
		/// <param name="ptAtaIO"></param>
		/// <param name="Hdd_info"></param>
		public SMARTRDATTRISecoundTest(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;
			InitParam();

			// ErrCodeOption starts as the step number in two uppercase hex digits; at the end of
			// the run it either gets a suffix or is replaced.
			m_StepResult.StepNumber = (byte)OptionStepNumber.SMARTAttribute2nd;
			m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
		}

		/// <summary>
		/// DataLog読み込み用コンストラクタ
		/// </summary>
		public SMARTRDATTRISecoundTest()
		{
		}

		/// <summary>
		/// Returns the DeviceInit status, not the test verdict; the verdict reaches callers through
		/// m_iRsltCode, copied from rslt.
		/// </summary>
		public override int ExcuteSMARTRDATTRI()
		{
			int iStatus = 0;
			string sCalcInfo = "";

			// 進捗度情報のクリア
			m_Progress = 0.00;

			StringBuilder sbLogMiddle = new StringBuilder();

			// フロー表の異常時設定コードの更新
			// 正常時コードの設定は、デバイス初期化で実施
			m_StepResult.ErrorStepCode = (uint)OriginaterCode.SMARTAttri;

			//コマンド履歴作成
			m_StepResult.ErrCodeList = new ArrayList();

			// デバイス初期化
			iStatus = DeviceInit();

			// When DeviceInit returns 2 all drive commands are skipped and the status becomes
			// 16384, which the final switch maps to rslt 2.
			if (iStatus != 2)
			{
				// The helper receives m_alCommandLIst by ref, so the commands it issues are
				// recorded in this step's list.
				SMARTTest stTest = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

				//セキュリティレベルの設定
				stTest.SecurityLevel = SecurityLevel;

				// Attributes are read only after a successful unlock; a failed unlock goes to the
				// else branch and sets status 256.
				if (stTest.SMARTUnLock(ref sCalcInfo) == NorteVex.Common.PUBDEF.DRATATIA_OK)
				{
					// A failed attribute read leaves sbLogMiddle empty, but a successful lock
					// below rebuilds it anyway.
					if (ReadAttributeValue(ref m_Progress) == (int)NorteVex.Common.PUBDEF.DRATATIA_OK)
					{
						//閾値取得
						ReadThresholsValue();
						//取得結果ログ作成
						sbLogMiddle.Append(GetSMARTStandardLog());
					}

					//Torbetixの場合は下記コマンドで取得
					if (m_Hddinfo.ProductType == 2)
					{
						//RawData1-8テーブル取得
						if (ReadRawDataSet()
							== (int)NorteVex.Common.PUBDEF.DRATATIA_OK)
						{
							// These table logs go to m_strErrMsg now; the standard log is inserted
							// in front of them afterwards.
							m_strErrMsg.Append(GetSMARTTorbetixLog());
						}

						// The extra tables need security level 5 or higher. Model types 31, 32,
						// 34, 35, 37, 39, 42 and 45 appear in both lists, so they read both the
						// seek-error table and the header table.
						if (SecurityLevel >= 5)
						{
							//Seek Error Rate履歴テーブル取得
							if (m_Hddinfo.ModelType == 24 ||
								m_Hddinfo.ModelType == 29 ||
								m_Hddinfo.ModelType == 31 ||
								m_Hddinfo.ModelType == 32 ||
								m_Hddinfo.ModelType == 34 ||
								m_Hddinfo.ModelType == 35 ||
								m_Hddinfo.ModelType == 37 ||
								m_Hddinfo.ModelType == 39 ||
								m_Hddinfo.ModelType == 42 ||
								m_Hddinfo.ModelType == 40 ||
								m_Hddinfo.ModelType == 41 ||
								m_Hddinfo.ModelType == 45
								)
							{
								ReadSeekErrorLogTable(SecurityLevel);
								m_strErrMsg.Append(GetSeekErrorLog());
							}

							if (m_Hddinfo.ModelType == 33 ||
								m_Hddinfo.ModelType == 38 ||
								m_Hddinfo.ModelType == 30 ||
								m_Hddinfo.ModelType == 36 ||
								m_Hddinfo.ModelType == 44 ||
								m_Hddinfo.ModelType == 43 ||
								m_Hddinfo.ModelType == 31 ||
								m_Hddinfo.ModelType == 32 ||
								m_Hddinfo.ModelType == 34 ||
								m_Hddinfo.ModelType == 35 ||
								m_Hddinfo.ModelType == 37 ||
								m_Hddinfo.ModelType == 39 ||
								m_Hddinfo.ModelType == 42 ||
								m_Hddinfo.ModelType == 45 ||
								m_Hddinfo.ModelType == 46 ||
								m_Hddinfo.ModelType == 47
								)
							{
								ReadATIHeaderTable();
								m_strErrMsg.Append(GetATIHeaderLog());

							}

						}
					}

					//引抜きとNCQコマンド発行が重なり、SCT系コマンド実行時にNCQコマンド発行エラーを防止する対策
					//２回目の取得のため、エラーが起きても良い
					if (stTest.SMARTLock(ref sCalcInfo) != NorteVex.Common.PUBDEF.DRATATIA_OK)
					{
						// 512 is recorded only when no earlier failure was set, so an earlier code
						// takes precedence; the helper's own status is kept in uiSMARTLockStatus.
						if (uiResultStatus == PUBDEF.DRATATIA_OK)
						{
							uiResultStatus = 512u;
							uiSMARTLockStatus = stTest.uiResultStatus;
						}
					}
					else
					{
						//2回目も判定等を行う為ベンダー固有項目取得(Use Normal回避)
						MergeNomalToVendorSMART();
						// After a successful lock the vendor values are merged in, and stThresh is
						// replaced by the merged result.
						MergeNomalToVendorThresh();
						stThresh = MergeAttributeToThresh(stSRAV.AV, stThresh);
						sbLogMiddle = new StringBuilder();
						// The standard log is rebuilt from scratch so it reflects the merged
						// values, discarding the one built before the lock.
						sbLogMiddle.Append(GetSMARTStandardLog());


					}

					// Placing the standard log at index 0 puts it ahead of any table logs; for
					// product type 2 it also goes to the front of the common log.
					m_strErrMsg.Insert(0, sbLogMiddle);
					if (m_Hddinfo.ProductType == 2)
					{
						m_strErrMsg_STD.Insert(0, sbLogMiddle);
					}

					//最低値超えチェック
					uint iWorstValRslt = (uint)CheckAttributeWorstValue();
					// A worst-value failure sets the status when it is OK or 512, the lock
					// failure; any other earlier failure is kept.
					if (iWorstValRslt != PUBDEF.DRATATIA_OK && (uiResultStatus == PUBDEF.DRATATIA_OK || uiResultStatus == 512u))
					{
						//ワーストチェック不良
						uiResultStatus = iWorstValRslt;
					}
				}
				else
				{
					uiResultStatus = 256u;
					uiSMARTLockStatus = stTest.uiResultStatus;
				}

				//HDDのステータスチェック
				if (GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO)) != PUBDEF.DRATATIA_OK)
				{
					// The soft reset depends only on the drive status check, whatever the SMART
					// outcome.
					IssueSoftReset();
				}
			}
			else
			{
				//テスター制御系エラー
				uiResultStatus = 16384u;
			}

			//ログ記述
			m_strErrMsg.Append(GetSMARTLog());
			//共通ログ
			m_strErrMsg_STD.Append(txtLogSTD + "\r\n");

			//テスト結果
			switch (uiResultStatus)
			{
				// Results map as 1 for OK, 2 for 16384 and 3 otherwise. Every failure except 16384
				// sets stop flag 1, and all of them except code 1 also record L10 code 0x700,
				// 0x701 or 0x860 in the history list.
				case PUBDEF.DRATATIA_OK:
					rslt = 1;
					break;

				case 1:
					rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode = 113;
					break;

				case 4:
				case 16:
				case 64:
					rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode = 3;
					m_StepResult.OptionRunFlag = 255;
					m_StepResult.ErrCodeL10_main = 0x701;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);//コマンド履歴作成

					break;

				case 2:
				case 8:
				case 32:
					rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode = 3;
					m_StepResult.OptionRunFlag = 255;
					m_StepResult.ErrCodeL10_main = 0x700;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);//コマンド履歴作成

					break;

				case 128:
				case 256:
				case 512:
					rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode = 3;
					m_StepResult.OptionRunFlag = 255;
					m_StepResult.ErrCodeL10_main = 0x860;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);//コマンド履歴作成

					break;

				case 16384:
					rslt = 2;
					break;

				default:
					rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode = 3;
					m_StepResult.OptionRunFlag = 255;
					m_StepResult.ErrCodeL10_main = 0x700;
					m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);//コマンド履歴作成
					break;
			}

			//進捗度情報のクリア
			m_Progress = 1.00;
			//終了時間取得
			m_StepResult.TestEndTime = DateTime.Now;

			// Any non-OK status, including 16384, overwrites the stop flag with 17 and sets
			// ErrCodeOption to the step number plus D2; for example, step 0x1A gives 1AD2. A pass
			// sets it to 0000.
			if (uiResultStatus != PUBDEF.DRATATIA_OK)
			{
				m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2") + ((byte)0xd2).ToString("X2");

				m_StepResult.TestStopFlag = 17;
			}
			else
			{
				m_StepResult.ErrCodeOption = ((ushort)0x0000).ToString("X4");
			}

			//Binaryログの保存

			SaveBinaryLog();

			//エラーコード履歴リスト初期化
			m_StepResult.ErrCodeL10_main = 0;
			// The reset happens after SaveBinaryLog, so the saved record still holds this run's
			// error code and history.
			m_StepResult.ErrCodeList = new System.Collections.ArrayList();

			//戻り値設定
			m_iRsltCode = rslt;

			return iStatus;
		}

		/// <summary>
		/// Left empty: this step adds nothing to the CSV log.
		/// </summary>
		public override void SetCSVDataRef(ref LogCSVFile logCSV)
		{
		}
	}
}
