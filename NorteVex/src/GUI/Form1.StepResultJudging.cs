/*
 * Judges running drive tests port by port and turns each port's finished step results into an
 * overall verdict. CheckTestCondition walks every port: it refreshes the progress displays and
 * records each finished step. It then asks ExecuteTestSequence for the next step, and when a
 * sequence ends it builds a ResultStruct through CreateResultStruct and writes the total, binary,
 * summary and CSV logs. CreateResultStruct joins two separate scans of the port's StepResult row:
 * JudgeStepResults ranks ErrCode values through GetErrorPriority, while SetTotalL1ErrorCode uses
 * JudgeStepResults_Level10FA to pick the Level 10 code that decides the pass, fail, locked or
 * judge-error text. During finalisation a port's status moves from TESTING to SAVELOG, then
 * LOGSAVED, then TEST_END, and the statuses of all ports decide whether Resume is called on
 * running tests.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Management;

//For multi-languages
using System.Resources;

using AxMSFlexGridLib;
using NorteVex.HDDTestSequence;
using NorteVex.Common;
namespace NorteVex.GUI
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Returns allEnd, which is false while any TESTING port with a thread has a step still
		/// running or has just started another step, or while any port sits in SAVELOG. Ports in
		/// other states, and TESTING ports with a null thread, leave it true.
		/// </summary>
		private bool CheckTestCondition(ref AxMSFlexGrid flxPort, ref HDDTests[] hddTests, ref string[,] strPort, ref Thread[] thrds, ref HDDInfoStruct[] hddInfos, PortInfo[] portInfos, ref PortStatusStruct[] port_sts, ref LogCSVFile[] logCSV, ref StepResultStruct[,] StepResult, int iHDDType)
		{
			double progress;
			bool allEnd = true;
			bool existTest = true;
			int i, idx, rc;
			int nextTestNo = 0;
			int index = 0;

			LogSummaryFile logSummary = new LogSummaryFile();
			new LogCSVFile();
			for(i=0; i<MAXPORTNUMBER; i++)
			{
				// Arrays are indexed by port i, while grid rows and the port numbers passed to the
				// log writers use idx = i + 1.
				idx = i+1;
				if(port_sts[i].pSts == (short)PORTSTS.TESTING)
				{
					if(thrds[i] != null)
					{
						//Make status If "Start"
                        progress = hddTests[i].GetProgress();
						// GetProgress is scaled by 100 into a percentage. For example, 0.4567
						// becomes 45.67, the grid shows "45.7" and the int cast gives the bars 45;
						// 1.0 is shown as "100" with no decimal.
						progress *= 100;
                        if (progress >= 100)
                        {
                            flxPort.set_TextMatrix(idx, FLEX_PER, progress.ToString("0"));
                        }
                        else
                        {
                            flxPort.set_TextMatrix(idx, FLEX_PER, progress.ToString("0.0"));
                        }

						// A value outside 0..100 still reaches the grid text but leaves the
						// progress bars untouched.
						if( (progress >= 0) && (progress <= 100) )
						{
							//Main progress status
							progBar[i].Minimum = 0;
							progBar[i].Maximum = 100;
							progBar[i].Value = (int)progress;

							//Multi progress status
							if(frmPrgrs != null && frmPrgrs.IsDisposed == false)
							{
								frmPrgrs.progBarPercent[i].Value = (int)progress;
								frmPrgrs.progBarPercent[i].Minimum = 0;
								frmPrgrs.progBarPercent[i].Maximum = 100;
							}
							// Processes pending window messages so the new bar values repaint
							// before the next port is handled.
							Application.DoEvents();	
						}
						
						// A zero result code leaves the port as it is and keeps allEnd false. Any
						// nonzero code, 0xFF included, makes the code below save the step and
						// choose what runs next.
						rc = hddTests[i].GetResultCode();
						if(port_sts[i].CurrentTestNo != TEST_END)
						{
							// The step cell is refreshed only while CurrentTestNo holds a real
							// step rather than TEST_END.
							SetTestStepGrid(ref flxPort, idx, port_sts[i].CurrentTestNo, rc);
						}
						if(rc != 0) //Error detect
						{
							HDDTests hddTest = hddTests[i];
							if(port_sts[i].pSts == (short)PORTSTS.TESTING)
							{
								// index is the step that just returned a code. It keys StepResult,
								// and it is reused for the stop-flag check and as
								// CreateResultStruct's LastStep.
								index = port_sts[i].CurrentTestNo;

								//Make the information of HDD 
								hddInfos[i] = hddTest.GetHddinfo();
								StepResult[i, index] = hddTest.GetStepResultStruct();

								//Save log of error step
								if(index == 0)
								{
									SaveTextLogHeader(ref hddTest, ref StepResult[i, index], ref port_sts[i]);
								}
								else
								{
									SaveStepResult(ref hddTest, hddInfos[i], i, index, iHDDType, ref StepResult, ref port_sts[i]);
								}
								//Set refarence of "logCSV" to instance of "hddTest"
								hddTest.SetCSVDataRef(ref logCSV[i]);
								// SAVELOG is the only status from which the end-of-sequence
								// handling below proceeds.
								port_sts[i].pSts = (short)PORTSTS.SAVELOG;
								Application.DoEvents();
							}

							//Check for TimeOutErr and step error force termination.
					        if (StepResult[i, index].TestStopFlag == 16 || StepResult[i, index].TestStopFlag == 17)//TimeOutErr and StepErrForTermination
					        {
					            nextTestNo = TEST_END;
					        }
					        else if (rc == 0xFF)
					        {
					            nextTestNo = TEST_END;
					        }
					        else
					        {
					            nextTestNo = ExecuteTestSequence(ref hddTests[i], ref hddInfos[i], ref flxPort, ref port_sts[i], ref thrds[i], ref logCSV[i], portInfos[i], iHDDType, idx, port_sts[i].CurrentTestNo + 1);
					        }
						    port_sts[i].CurrentTestNo = nextTestNo;
							if(nextTestNo == TEST_END)
							{
								if(port_sts[i].pSts == (short)PORTSTS.SAVELOG)
								{
									ResultStruct tmpRslt = new ResultStruct();
									
									// Status passes through LOGSAVED, which also blocks the Resume
									// block below, before it ends at TEST_END further down.
									port_sts[i].pSts = (short)PORTSTS.LOGSAVED;
									// CreateResultStruct always returns 0, so rslt is 0 when it
									// reaches UpdateTestResultGrid.
									int rslt = CreateResultStruct(ref hddTest, i, index, ref tmpRslt, ref StepResult, ref hddInfos[i]);

									SaveTotalResult(ref hddInfos[i], ref tmpRslt, i, ref port_sts[i]);
									SaveBinaryLogTotalResult(idx, ref tmpRslt, hddInfos[i]);
									logCSV[i].AddStepResult(tmpRslt);

									// The drive is terminated and set to immediate only after the
									// total and binary results are written.
									hddTest.TestTerminate();
									//Immediate set HDD
									hddTest.ImmediateHDD();
                                    // Compression, barcode lookup, summary writing and CSV writing
                                    // run under the m_logCSV_ATA lock, so only one port at a time
                                    // is inside this block.
                                    lock (m_logCSV_ATA)
									{
										BainaryToGZ(hddInfos[i], idx);
										BarcodeContsClass barCd = new BarcodeContsClass();
										// Barcode matching runs only for security level USER_5 or
										// above, or when uty\HiUtilreg.cfg exists under the
										// startup folder. The same condition gates
										// RemoveBarCodeData once the logs are written.
										if (pSecurityLevel >= (byte)BARCODE.USER_5 || File.Exists(Application.StartupPath + @"\uty\HiUtilreg.cfg") == true)
										{
											int bar_pos = CompareBarCode(ref m_alBarCodeData, hddInfos[i]);

											// On a match, the stored barcode entry replaces the
											// fresh one and its BAR_LOGIN_ENG field goes into
											// m_userInfo.HiUtil_Ver. With no match, a
											// CheckBaseTestResult value other than -1 sets the CSV
											// update flag.
											if (bar_pos != -1)
											{
												barCd = (BarcodeContsClass)m_alBarCodeData[bar_pos];
												m_userInfo.HiUtil_Ver = barCd[BAR_LOGIN_ENG].ToString();
											}
											else
											{
												string dummy = "";
												int ret = CheckBaseTestResult(hddInfos[i], ref dummy);

												if (ret != -1)
												{
													logCSV[i].pUpdataFlag = 1;
												}
											}
										}

										// barCd is padded with empty strings up to BARCODE.MAX
										// entries so that the CORRECT_SUM_UPDATE_DATE index read
										// next stays in range. For example, an entry with 3 fields
										// gets MAX - 3 blanks, and the fresh empty instance gets
										// MAX.
										if ((barCd == null) || (barCd.Count == 0))
										{
											for (int z = 0; z < (int)BARCODE.MAX; z++)
											{
												barCd.Add("");
											}
										}
										else if (barCd.Count < (int)BARCODE.MAX)
										{
											for (int z = barCd.Count; z < (int)BARCODE.MAX; z++)
											{
												barCd.Add("");
											}
										}

										logSummary.SaveSummaryLog(hddInfos, tmpRslt, m_userInfo, idx, barCd[(int)BARCODE.CORRECT_SUM_UPDATE_DATE].ToString(), pSecurityLevel);

										//オプションファームだけの時はCSVに記載しない
										if (ListTestCondition[i][1].ItemName != "Option Firmware Update" &&
                                            ListTestCondition[i][0].ItemName != "Spin up at POR" &&
                                            ListTestCondition[i][0].ItemName != "Not spin up at POR" &&
                                            ListTestCondition[i][0].ItemName != "RI Seq for Hitachi Maxell" &&
                                            ListTestCondition[i][0].ItemName != "Change SATA Speed 1.5 Gbps" &&
                                            ListTestCondition[i][0].ItemName != "Change SATA Speed 3.0 Gbps" &&
                                            ListTestCondition[i][0].ItemName != "Change SATA Speed 6.0 Gbps" &&
                                            ListTestCondition[i][0].ItemName != "Change Quiet Seek Mode" &&
                                            ListTestCondition[i][0].ItemName != "Change Nomal Seek Mode")
										{
											// The excluded item names match the list that
											// SetTotalL1ErrorCode maps to CHANGE_ERR_CODE. The
											// Google CSV is written only when blGoogle is set.
											logCSV[i].SaveCSVLog(idx);
											if (blGoogle)
											{
												logCSV[i].SaveGoogleCSVLog(idx);
											}
										}
										// Empties the port's CSV data whether or not it was saved
										// above.
										logCSV[i].Clear();
										if (pSecurityLevel >= (byte)BARCODE.USER_5 || File.Exists(Application.StartupPath + @"\uty\HiUtilreg.cfg") == true)
										{
											RemoveBarCodeData(hddInfos[i]);
										}
									}
                                    // The grid row, the result text in the test-name column and
                                    // the LED colour all come from the verdict that
                                    // SetTotalL1ErrorCode set.
                                    UpdateTestResultGrid(ref flxPort, idx, rslt, ref tmpRslt);
                                    flxPort.set_TextMatrix(idx, FLEX_TESTNM, tmpRslt.Test_Result);
                                    port_sts[i].pSts = (short)PORTSTS.TEST_END;
									UpdateTestResultLED(i, tmpRslt.Test_Result_Color);
								}
							}
							else
							{
								// A next step has started, so this port is not finished yet.
								allEnd = false;
							}
						}
						else
						{
							allEnd = false;
						}
					}// END if(thrds[i] != null)
				}// END if(port_sts[i].pSts == (short)PORTSTS.TESTING)
                else if(port_sts[i].pSts == (short)PORTSTS.SAVELOG)
				{
					// A port still saving its log counts as unfinished.
					allEnd = false;
				}
				
				// existTest stays true only when no port is IN_USE, SAVELOG or LOGSAVED, and every
				// TESTING port is on one of the two sustain transfer-rate items (compared
				// upper-case). Ports already at TEST_END, or in any other state, do not count.
				if(port_sts[i].pSts == (short)PORTSTS.IN_USE
					|| port_sts[i].pSts == (short)PORTSTS.SAVELOG
					|| port_sts[i].pSts == (short)PORTSTS.LOGSAVED)
				{
					existTest = false;
				}
                else if (port_sts[i].pSts == (short)PORTSTS.TESTING)
                {
                    // CurrentTestNo here already holds the step chosen earlier in this pass.
                    if (ListTestCondition[i][port_sts[i].CurrentTestNo].ItemName.ToUpper() != "OPTION CHECK SUSTAIN TRANSFER RATE" &&
                        ListTestCondition[i][port_sts[i].CurrentTestNo].ItemName.ToUpper() != "OPTION SUSTAINSELECTED")
		            {
			            existTest = false;
		            }
		        }
			}// END for(i=0; i<MAXPORTNUMBER; i++)
			if(existTest == true)
			{
				// Only in that case are scan, toolbar button 2 and the PCI card and option menus
				// disabled, and Resume is called on every TESTING port that has a thread.
				btnScan.Enabled = false;
				toolBar1.Buttons[2].Enabled = false;
				menuPCICard.Enabled = false;
				menuOption.Enabled = false;
				for(i=0; i<MAXPORTNUMBER; i++)
				{
					if(port_sts[i].pSts == (short)PORTSTS.TESTING
						&& thrds[i] != null ) 
					{
						hddTests[i].Resume();
					}
				}
			}
			return allEnd;
		}

        /// <summary>
        /// Builds the whole-test ResultStruct for one port from its StepResult row, with LastStep
        /// as the final step index. The order of calls matters: SetTotalL1ErrorCode must fill
        /// ErrCodeL10_main before GetLevel10FAMessageForStandard reads it.
        /// </summary>
        private int CreateResultStruct(ref HDDTests hddTest, int PortIndex, int LastStep, ref ResultStruct Result, ref StepResultStruct[,] StepResult, ref HDDInfoStruct hddinfo)
        {
            string lScriptFileName = " ";
            int ErrCnt = 0;

            // The start time is taken from step 1, not step 0, matching JudgeStepResults, which
            // also starts scanning at step 1.
            Result.TestStartTime = StepResult[PortIndex,1].TestStartTime;
            Result.TestEndTime = StepResult[PortIndex, LastStep].TestEndTime;
            Result.TestMode = bMode.ToString(String.Empty);
            Result.TestName = ListTestCondition[PortIndex][0].ItemName;
            Result.ScriptName = ListTestCondition[PortIndex][0].ItemNameForDisplay;

            // When item 1 is the firmware-update option, the reported test name is replaced
            // whatever item 0 is.
            if (ListTestCondition[PortIndex][1].ItemName == "Option Firmware Update")
            {
                Result.TestName = "Firmware Update";
            }

            byte tmpCategoryMessage = 1;

            int maxErrCodePort = 1;
            // JudgeStepResults returns the step with the highest-ranked ErrCode and adds the count
            // of nonzero codes to ErrCnt. That step supplies ErrCode, ErrMessage and the category
            // message, fetched with category 1.
            maxErrCodePort = JudgeStepResults(PortIndex, LastStep, ref ErrCnt, ref StepResult);

            Result.NumberOfError = ErrCnt;

            Result.ErrCode = StepResult[PortIndex, maxErrCodePort].ErrCode;
            Result.ErrMessage = StepResult[PortIndex, maxErrCodePort].ErrMessage;

            // The code is cast to byte here, so only its low 8 bits reach GetErrMessage.
            hddTest.GetErrMessage((byte)StepResult[PortIndex, maxErrCodePort].ErrCode, tmpCategoryMessage, ref Result.CategoryMessage);

            SetTotalL1ErrorCode(ref hddTest, PortIndex, LastStep, ref Result, ref StepResult, ref hddinfo);
			hddTest.GetLevel10FAMessageForStandard((ushort)Result.ErrCodeL10_main, 
                                                ref Result.ErrCodeL10_Std, 
                                                ref Result.ErrCodeL10_Std_Msg);
            SetL1ErrorCodeList(PortIndex, ref Result, ref StepResult, ref hddinfo);
            //10.12.02 For Option Function
            JudgeTotalOptionResult(PortIndex, LastStep, ref StepResult, ref Result);

            // lScriptFileName keeps its single-space default when the text box's Text is null;
            // otherwise only the file-name part of the path is stored.
            if (textTestFile.Text != null)
            {
                lScriptFileName = Path.GetFileName(textTestFile.Text);
            }
			Result.ScriptFileName = lScriptFileName;

			return 0;
		}
		
		/// <summary>
		/// Picks the deciding step with JudgeStepResults_Level10FA and derives the Level 10 main
		/// code, message, sub code and final verdict. The error count it gathers is local and
		/// discarded.
		/// </summary>
		private void SetTotalL1ErrorCode(ref HDDTests hddTest, int PortIndex, int LastStep, ref ResultStruct Result, ref StepResultStruct[,] StepResult, ref HDDInfoStruct hddinfo)
		{
            const byte ressw = 1;

            int ErrCnt = 0;
			int totalErrorStep = 1;
			totalErrorStep = JudgeStepResults_Level10FA(PortIndex, LastStep, ref ErrCnt, ref StepResult);

            ushort tmpErrCodeL10_main = StepResult[PortIndex, totalErrorStep].ErrCodeL10_main;
            string tmpErrCodeL10_Message = StepResult[PortIndex, totalErrorStep].ErrCodeL10_Message;
            string tmpErrCodeL10_sub = "00000";

            // A zero main code means no Level 10 error was recorded; a drive with POH above 0 then
            // gets the NFF code and its message.
            if (tmpErrCodeL10_main == 0)
            {
                //Check POH to decide error code L1.1
                ulong POH = hddinfo.PowerOnHours;
                if (POH > 0)
                {
                    tmpErrCodeL10_main = (ushort)JudgeEnum.NFF;
                    hddTest.GetLevel10FAMessage(tmpErrCodeL10_main, ressw, ref tmpErrCodeL10_Message);
                }

                // For TORRITIX Ohio NFF Test, Para.K NFF POH-58
                if (Result.TestName == "TORRITIX Ohio NFF Test" || Result.TestName == "TORRITIX Ohio Pre-Screaning Test")
                {
                    // For the two named tests, a POH of 0 to 2 forces main code 0, the literal
                    // message "NFF-NFF POH<=2" and sub code "10000". This overrides the NFF code
                    // that was just set for a POH of 1 or 2.
                    if (POH <= 2)
                    {
                        tmpErrCodeL10_main = 0;
                        tmpErrCodeL10_Message = "NFF-NFF POH<=2";
                        tmpErrCodeL10_sub = "10000";
                    }
                }
            }
            if (ListTestCondition[PortIndex][1].ItemName == "Option Firmware Update" ||
                ListTestCondition[PortIndex][0].ItemName == "Spin up at POR" || 
                ListTestCondition[PortIndex][0].ItemName == "Not spin up at POR" ||
                ListTestCondition[PortIndex][0].ItemName == "RI Seq for Hitachi Maxell" || 
                ListTestCondition[PortIndex][0].ItemName == "Change SATA Speed 1.5 Gbps" ||
                ListTestCondition[PortIndex][0].ItemName == "Change SATA Speed 3.0 Gbps" ||
                ListTestCondition[PortIndex][0].ItemName == "Change SATA Speed 6.0 Gbps" ||
                ListTestCondition[PortIndex][0].ItemName == "Change Quiet Seek Mode" ||
                ListTestCondition[PortIndex][0].ItemName == "Change Nomal Seek Mode")
            {
                // Configuration-only items always get CHANGE_ERR_CODE, whatever the steps
                // reported. The code is appended to the deciding step's ErrCodeList, which is
                // created if it is missing.
                tmpErrCodeL10_main = (ushort)JudgeEnum.CHANGE_ERR_CODE;
                hddTest.GetLevel10FAMessage(tmpErrCodeL10_main, ressw, ref tmpErrCodeL10_Message);

                if (StepResult[PortIndex, totalErrorStep].ErrCodeList == null)
                {
                    StepResult[PortIndex, totalErrorStep].ErrCodeList = new ArrayList();
                }
                StepResult[PortIndex, totalErrorStep].ErrCodeList.Add(tmpErrCodeL10_main);
            }
			Result.ErrCodeL10_main = tmpErrCodeL10_main;
			Result.ErrCodeL10_Message = tmpErrCodeL10_Message;
			Result.ErrorStepCode = StepResult[PortIndex, totalErrorStep].ErrorStepCode;
			Result.ErrCodeL10_sub = tmpErrCodeL10_sub;

			String ErrCodeStr = "";
			// The verdict comes from the first three characters of the message. PadLeft(3) keeps
			// Substring(0, 3) from throwing on a short message: "" becomes three spaces and falls
			// through to JUDGE ERROR, while "NFF-NFF POH<=2" gives Drive Pass.
			ErrCodeStr = Result.ErrCodeL10_Message.PadLeft(3);

            if (ErrCodeStr.Substring(0, 3) == "NFF")
			{
                Result.Test_Result_Color = (int)TestResultColor.Pass;
				Result.Test_Result = "Drive Pass";
			}
			else if (ErrCodeStr.Substring(0, 3) == "HDD")
			{
                Result.Test_Result_Color = (int)TestResultColor.Fail;
				Result.Test_Result = "Drive Fail";
			}
            else if (ErrCodeStr.Substring(0, 3) == "CID")
            {
                // Every CID message gets the Locked colour, but the text reads "Locked" only for
                // HOST_COMPULSION or HOST_PROHIBITION and "Drive Fail" otherwise.
                Result.Test_Result_Color = (int)TestResultColor.Locked;
                if (Result.ErrCodeL10_main == (int)JudgeEnum.HOST_COMPULSION || 
                    Result.ErrCodeL10_main == (int)JudgeEnum.HOST_PROHIBITION)
                { Result.Test_Result = "Locked"; }
                else
                { Result.Test_Result = "Drive Fail"; }
            }
            else
			{
                Result.Test_Result_Color = (int)TestResultColor.Except;
				Result.Test_Result = "JUDGE ERROR";
			}
		}

        /// <summary>
        /// Scans steps 1..LastStep and returns the step whose ErrCode has the lowest ErrorPriority
        /// value. Because the comparison is strict, the earliest step wins a tie. Step 1 is
        /// returned when no later step ranks lower, or when LastStep is 0 and the loop never runs.
        /// For example, priorities 7, 3, 3 for steps 1 to 3 return step 2.
        /// </summary>
        private int JudgeStepResults(int PortIndex, int LastStep, ref int nErrCnt, ref StepResultStruct[,] StepResult)
        {
			const int NO_ERROR = 0;
			int StepHighPriority;
			int MaxStep = 1;
			int i;
			int nErrCode;

            nErrCode = StepResult[PortIndex, MaxStep].ErrCode;

			StepHighPriority = GetErrorPriority(nErrCode);
            int maxErrCodeStepNum = 1;

			MaxStep = 1;
            for (i = 1; i < LastStep + 1; i++)
			{
				nErrCode = StepResult[PortIndex, i].ErrCode;
    
				int currentErrCodePriority = GetErrorPriority(nErrCode);
				if (StepHighPriority > currentErrCodePriority)
				{
					StepHighPriority = currentErrCodePriority;
                    maxErrCodeStepNum = i;
				}

                // Each nonzero code adds one to nErrCnt, which is not reset here, so the caller's
                // starting value carries through.
                if (nErrCode != NO_ERROR)
                { nErrCnt++; }
            }
			return maxErrCodeStepNum;
		}

        /// <summary>
        /// Maps an ErrorCode to its ErrorPriority rank, and JudgeStepResults prefers the lower
        /// rank. Some codes share a rank: DIAGNOSTIC_CMD_TIMEOUT with DIAGNOSTIC_CMD_ERR,
        /// SLEEP_STATUS_ERR with STANDBY_STATUS_ERR, and SATA_LINK_ERR, SATA_SPEED and SATA_SSC
        /// with SATA_SPEED_ERR.
        /// </summary>
        private int GetErrorPriority(int iErrCode)
        {
            int priority;

            switch (iErrCode)
            {
                case ErrorCode.NO_ERROR:
                    priority = (int)ErrorPriority.NO_ERR;
                    break;

                case ErrorCode.INTERFACE_ERR:
			    priority = (int)ErrorPriority.INTERFACE_ERR;
			            break;
                case ErrorCode.TEST_ABORT:
			    priority = (int)ErrorPriority.TEST_ABORT;
			            break;
                case ErrorCode.POWER_ON_HOURS_INVALID:
			    priority = (int)ErrorPriority.POWER_ON_HOURS_INVALID;
			            break;
			    case ErrorCode.TIME_OUT_FOR_IDENT:
			    priority = (int)ErrorPriority.TIME_OUT_FOR_IDENT;
			            break;
			    case ErrorCode.PART_NUM_ERR:
			    priority = (int)ErrorPriority.PART_NUM_ERR;
			            break;
			    case ErrorCode.MICROCODE_ERR:
			    priority = (int)ErrorPriority.MICROCODE_ERR;
			            break;
                case ErrorCode.SMART_DATA_ERROR:
			    priority = (int)ErrorPriority.SMART_DATA_ERROR;
			            break;
                case ErrorCode.DIAGNOSTIC_CMD_ERR:
			    priority = (int)ErrorPriority.DIAGNOSTIC_CMD_ERR;
			            break;
                case ErrorCode.DIAGNOSTIC_CMD_TIMEOUT:
			    priority = (int)ErrorPriority.DIAGNOSTIC_CMD_ERR;
			            break;
                case ErrorCode.SATA_LINK_ERR:
			    priority = (int)ErrorPriority.SATA_SPEED_ERR;
			            break;
                case ErrorCode.IDD_DATA_ERR:
			            priority = (int)ErrorPriority.IDD_DATA_ERR;
			            break;
                case ErrorCode.IDT_DATA_ERR:
			    priority = (int)ErrorPriority.IDT_DATA_ERR;
			            break;

                case ErrorCode.UNDEFINED_ID:
			            priority = (int)ErrorPriority.UNDEFINED_ID_ERR;
			            break;
                case ErrorCode.LBN0_1_SSCHECK_ERR:
                    priority = (int)ErrorPriority.LBN0_1_SSCHECK_ERR; break;
                case ErrorCode.LOG_COMP_ERR:
                    priority = (int)ErrorPriority.LOG_COMP_ERR; break;

                case ErrorCode.MEMO_NFF_ERR:
			    priority = (int)ErrorPriority.MEMO_NFF_ERR;
			            break;

                case ErrorCode.SMART_ERR:
			    priority = (int)ErrorPriority.SMART_ERR;
			            break;
                case ErrorCode.USER_BIT_ERR:
			    priority = (int)ErrorPriority.USER_BIT_ERR;
			            break;
                case ErrorCode.IDENT_DATA_ERR:
			    priority = (int)ErrorPriority.IDENT_DATA_ERR;
			            break;
                case ErrorCode.SFWDW_ERR:
			    priority = (int)ErrorPriority.SFWDW_ERR;
			            break;
                case ErrorCode.SMARTEND_TIMEOUT:
			    priority = (int)ErrorPriority.SMARTEND_TIMEOUT;
			            break;
                case ErrorCode.SMARTEXE_ERR:
			    priority = (int)ErrorPriority.SMARTEXE_ERR;
			            break;
                case ErrorCode.PRELOAD_HDLR_ABORT:
			    priority = (int)ErrorPriority.PRELOAD_HDLR_ABORT;
			            break;
                case ErrorCode.IDLE_STATUS_ERR:
			    priority = (int)ErrorPriority.IDLE_STATUS_ERR;
			    break;
                case ErrorCode.STANDBY_STATUS_ERR:
			    priority = (int)ErrorPriority.STANDBY_STATUS_ERR;
			    break;
                case ErrorCode.SLEEP_STATUS_ERR:
			    priority = (int)ErrorPriority.STANDBY_STATUS_ERR;
			    break;

                case ErrorCode.WR_LOOP_ERR:
			            priority = (int)ErrorPriority.WR_LOOP_ERR;
			            break;
                case ErrorCode.CID_ERR:
			    priority = (int)ErrorPriority.CID_ERR;
			            break;
                case ErrorCode.ESA_DATA_ERR:
			    priority = (int)ErrorPriority.ESA_DATA_ERR;
			            break;
                case ErrorCode.OPTION_2_ERR:
			    priority = (int)ErrorPriority.OPTION_2_ERR;
			            break;
                case ErrorCode.OPTION_1_ERR:
			    priority = (int)ErrorPriority.OPTION_1_ERR;
			            break;
                case ErrorCode.INCONPARTNO:
                    priority = (int)ErrorPriority.INCONPARTNO;
                    break;
                case ErrorCode.ENVIORONMENT_DETECT_ERROR:
                            priority = (int)ErrorPriority.ENVIORONMENT_DETECT_ERROR;
                            break;
                        case ErrorCode.READ_ERR:
                            priority = (int)ErrorPriority.READ_ERR;
                            break;
                        case ErrorCode.OPERATIONAL_ERR:
                            priority = (int)ErrorPriority.OPERATIONAL_ERR;
                            break;
                        case ErrorCode.SPIN_UP_ERR:
                            priority = (int)ErrorPriority.SPIN_UP_ERR;
                            break;
                        case ErrorCode.ALREADY_CHANGE_SPEED:
                            priority = (int)ErrorPriority.ALREADY_CHANGE_SPEED;
                            break;
                        case ErrorCode.SATA_SPEED:
                            priority = (int)ErrorPriority.SATA_SPEED_ERR;
                            break;
                        case ErrorCode.SATA_SSC:
                            priority = (int)ErrorPriority.SATA_SPEED_ERR;
                            break;
                        default:
                            // Any code not listed above, including new ErrorCode values, gets the
                            // OTHER_ERR rank.
                            priority = (int)ErrorPriority.OTHER_ERR;
                            break;
            }

            return priority;
        }

        /// <summary>
        /// Scans ErrCodeL10_main over steps 0..LastStep. If any code is at or above
        /// ErrorCode10FA.INTERFACE_ERR, the step with the lowest such code is returned. Otherwise
        /// the step with the highest code below INTERFACE_ERR and above 1 is returned, or step 0 if
        /// there is none; the earliest step wins a tie.
        /// </summary>
        private int JudgeStepResults_Level10FA(int PortIndex, int LastStep, ref int nErrCnt, ref StepResultStruct[,] StepResult)
        {
            const ushort NO_ERROR = 0;
            int maxErrCodeStepNum;
            int i = 0;
            int minErrCodeStepNum = 0;
            int maxErrCodeStepNum_Interface = 0;
            ushort min_nErrCode = (ushort)ErrorCode10FA.MAX_ERROR;
            ushort max_nErrCode_Interface = 1;
            ushort currentErrCode;
            ushort nErrCode;
            bool Interface_ERR_Flag = false;

            currentErrCode = StepResult[PortIndex, i].ErrCodeL10_main;
            nErrCode = StepResult[PortIndex, i].ErrCodeL10_main;

            maxErrCodeStepNum_Interface = 0;
            i = 0;
            for (i = 0; i < LastStep + 1; i++)
            {

                currentErrCode = StepResult[PortIndex, i].ErrCodeL10_main;

                if (currentErrCode < (int)ErrorCode10FA.INTERFACE_ERR)
                {

                    //エラー番号が00の場合はスキップ
                    //エラー番号が01の場合はPOH=0もID6001も出ない。イレギュラー判定。
                    if ((currentErrCode == NO_ERROR) || (currentErrCode == 0x01))
                    {
                        // The continue also skips the counter below, so codes 0 and 1 never add to
                        // nErrCnt.
                        continue;
                    }
                    if (max_nErrCode_Interface < currentErrCode)
                    {
                        max_nErrCode_Interface = currentErrCode;
                        maxErrCodeStepNum_Interface = i;
                    }
                }
                else
                {
                    Interface_ERR_Flag = true;
                    // Among codes at or above INTERFACE_ERR, the smallest one is kept.
                    if (min_nErrCode > currentErrCode)
                    {
                        min_nErrCode = currentErrCode;
                        minErrCodeStepNum = i;
                    }
                }

                if (currentErrCode != NO_ERROR)
                { nErrCnt++; }
            }

            if ((min_nErrCode == (int)ErrorCode10FA.MAX_ERROR) && (max_nErrCode_Interface == 1))
            {
                min_nErrCode = 0; //COM_NFF
                max_nErrCode_Interface = 0; //POH=0 
            }

            // For example, with step codes 0, 1, 5, 9, 9 all below INTERFACE_ERR, the flag stays
            // false, step 3 is returned and nErrCnt grows by 3.
            if (Interface_ERR_Flag == true)
            { maxErrCodeStepNum = minErrCodeStepNum; }
            else
            { maxErrCodeStepNum = maxErrCodeStepNum_Interface; }


            return maxErrCodeStepNum;
        }
		

    }
}
