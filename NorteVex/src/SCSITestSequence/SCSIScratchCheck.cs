/*
 * Looks for scratches: clusters of CHS records read from a drive's SSB log that lie close together
 * in both cylinder and sector. ExcuteScratchCheck gathers the records for the supported model
 * types, fixes the range and boundary parameters, and hands the records to GetScratchList.
 * GetScratchList reads zone information and filters the records in three passes. The first finds
 * runs of neighbouring cylinders, the second finds runs inside those whose sectors are close
 * (CheckSectorRange, wrapping at the zone's sector count), and the last counts runs that span more
 * than one cylinder. The count sets the step's pass/fail codes, and SaveBinaryLog stores it with
 * the parameters.
 */
using System;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using NorteVex;
using SelviNor;
using NorteVex.Common;
using NorteVex.SCSICommands;


namespace NorteVex.SCSITestSequence
{
	// Scratch을 체크하는 부분 
	public class SCSIScratchCheck : SCSITests
	{
		/// <summary>ErrCode of a scratch found with fewer or more than 10 defect records.</summary>
		public enum SCSIScratchChk10ErrDef
		{
			SSB_SCRATCH_FAIL_EVENT10LESS = 1,
			SSB_SCRATCH_FAIL_EVENT10MORE = 2,
		}


		/// <summary>
		/// Scratches counted by GetScratchList; zeroed only in the constructor, so a second call on
		/// the same instance adds to it.
		/// </summary>
		public UInt32 m_uiScratchCnt;
		/// <summary>
		/// Ranges are the largest cylinder gap or sector distance at which two neighbouring records
		/// still count as adjacent. Boundaries are the least number of adjacent pairs a run needs,
		/// so a boundary of 10 needs at least 11 records.
		/// </summary>
		public UInt32 m_uiCylRange;
		public UInt32 m_uiCylBoundary;
		public UInt32 m_uiSecRange;
		public UInt32 m_uiSecBoundary;

		public SCSIScratchCheck(SelviNor.AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
			InitParam();


			m_uiScratchCnt = 0;
			m_uiCylRange = 0;
			m_uiCylBoundary = 0;

			m_uiSecRange = 0;
			m_uiSecBoundary = 0;
		}
		public SCSIScratchCheck()
		{
		}

		
		public override double GetProgress()
		{
			double Rslt;
			lock (this)
			{
				Rslt = m_Progress;
			}
			return Rslt;
		}
		public override int RunThread()
		{
			return ExcuteScratchCheck();
		}
		/// <summary>
		/// Ignores TestCondition; the parameters come only from the fixed SetScratchParameter call
		/// in ExcuteScratchCheck.
		/// </summary>
		public override void SetParameters(TestConditionStruct TestCondition)
		{
			
		}
		public void SetScratchParameter(UInt32 uiCylRange, UInt32 uiCylBLine, UInt32 uiSecRange, UInt32 uiSecBLine)
		{
			m_uiCylRange = uiCylRange;
			m_uiCylBoundary = uiCylBLine;
			m_uiSecRange = uiSecRange;
			m_uiSecBoundary = uiSecBLine;
		}
		// Scratch을 찾아운 부분
		public int ExcuteScratchCheck()
		{
			int uiRslt = 0;
			m_StepResult.ErrCodeL10_main = 0;
			m_StepResult.TestStartTime = DateTime.Now;

			//변수 선언 및 초기화
			ArrayList ScratchSSB, ResultList;

			ScratchSSB = new ArrayList();
			ResultList = new ArrayList();

			//변수 초기화
			int DetectType, ScratchCount;
		
			DetectType = ScratchCount = 0;
			m_Progress = 0.1;
			m_Progress = 0.3;
			// SSB Log Page 값을 읽는다.
			ArrayList SSB_list = new ArrayList();
			switch (m_Hddinfo.ProductType)
			{
				case DevInfoDef.NORRATIX_DT_QUALENIX:
					SCSIQualenixSSBLogTest QUALENIX = new SCSIQualenixSSBLogTest(m_aiTest, m_piSCSI, m_Hddinfo);
					QUALENIX.GetSSBLogData(ref SSB_list);
					break;

				case DevInfoDef.NORRATIX_DT_SJ:

					// Only these SJ model types have their records gathered; any other SJ model,
					// and any product type without a case, sets the not-supported result.
					if (	m_Hddinfo.ModelType == DevInfoDef.MT_USKY
						||  m_Hddinfo.ModelType == DevInfoDef.MT_USBY
						||  m_Hddinfo.ModelType == DevInfoDef.MT_USDY
						||	m_Hddinfo.ModelType == DevInfoDef.MT_USKY_A5
						||	m_Hddinfo.ModelType == DevInfoDef.MT_USBY_A5
						||	m_Hddinfo.ModelType == DevInfoDef.MT_USLY
						||	m_Hddinfo.ModelType == DevInfoDef.MT_USZY)
					{
						SCSISJSSBLogTest SJ = new SCSISJSSBLogTest(m_aiTest, m_piSCSI, m_Hddinfo);
						SJ.GetSSBLogCHSRec(ref SSB_list);
						if (SSB_list.Count > 0)
						{
							ScratchSSB.AddRange(SSB_list);
						}
						SJ = null;
					}
					else
						uiRslt = (int)IF_ERR2.ITN_RESULT_NOT_SUPPORT;
					break;

				default:
					uiRslt = (int)IF_ERR2.ITN_RESULT_NOT_SUPPORT;
					break;
			}

			m_Progress = 0.5;

			//skip ssb
			if (ScratchSSB.Count > 0)
			{
				// Cylinder range 5, cylinder boundary 10, sector range 5, sector boundary 10.
				SetScratchParameter(5, 10, 5, 10);
				ScratchCount += GetScratchList(ScratchSSB, ref ResultList, ref DetectType);
			}
		
		
		

			//fail/pass update

			if (ScratchCount > 0)
			{
				m_strErrMsg.Append("       ScratchCount : " + ScratchCount.ToString(""));
				m_strErrMsg.Append("\r\n");
				uiRslt = 1;
				// The split follows the number of input records, not ScratchCount: up to 9 records
				// gives ErrCode 1, and 10 or more gives ErrCode 2.
				if (ScratchSSB.Count <= 9)
				{
					m_StepResult.ErrCodeL10_main = (ushort)DriverCmnDef.ERR_L1_L10ForAllScratch;//0xFFFF
					m_StepResult.ErrCode = (byte)SCSIScratchChk10ErrDef.SSB_SCRATCH_FAIL_EVENT10LESS;
				}
				else if (ScratchSSB.Count >= 10)
				{
					m_StepResult.ErrCodeL10_main = (ushort)DriverCmnDef.ERR_L1_L10ForAllScratch;//0xFFFF
					m_StepResult.ErrCode = (byte)SCSIScratchChk10ErrDef.SSB_SCRATCH_FAIL_EVENT10MORE;
				}
				m_StepResult.TestStopFlag = 1;
				m_iRsltCode = (int)IF_ERR2.ITN_RESULT_FAIL;
			}
			else if (ScratchCount < 0)
			{
				// A negative count is the negated zone-read failure from GetScratchList.
				m_strErrMsg.Append("       Zone Information Read Fail");
				m_strErrMsg.Append("\r\n");
				uiRslt = (int)IF_ERR2.ITN_RESULT_CTL_CMD_FAIL;
				m_StepResult.TestStopFlag = 0;
				m_StepResult.ErrCode = 3;
				m_iRsltCode = (int)IF_ERR2.ITN_RESULT_CTL_CMD_FAIL;
			}
			else
			{
				// The method still returns whatever the switch left in uiRslt, 0 or not-supported,
				// while m_iRsltCode records pass.
				m_strErrMsg.Append("       Scratch Not Found");
				m_strErrMsg.Append("\r\n");
				m_StepResult.TestStopFlag = 0;
				m_StepResult.ErrCode = 0;
				m_iRsltCode = (int)IF_ERR2.ITN_RESULT_PASS;
			}

			m_Progress = 1;
			m_StepResult.TestEndTime = DateTime.Now;

			SaveBinaryLog();

			return uiRslt;
		}
	
		/// <summary>
		/// Returns the running scratch count, or the negated GetZoneInformation result when that
		/// call fails. InputList must hold at least one record, which ExcuteScratchCheck ensures,
		/// and it is sorted in place.
		/// </summary>
		public int GetScratchList(ArrayList InputList, ref ArrayList ResultList, ref int ScratchType)
		{
			int uiRslt = 0;


			ZoneInfo ziData = new ZoneInfo();

			CZoneInformation zi = new CZoneInformation(m_aiTest, m_piSCSI, m_Hddinfo);
			uiRslt = zi.GetZoneInformation(ref ziData);
			// A failed zone read is returned negated, so that it is not taken for a scratch count.
			if(uiRslt != 0) return -uiRslt;
				
			CHSRecComparer clCHS = new CHSRecComparer();


			clCHS.Key = CHSRecComparer.SortKey.CHS;
			InputList.Sort(clCHS); // CHS 순으로 정렬

			ArrayList CylIndex = new ArrayList();
			ArrayList listTemp = new ArrayList();
			CHSRecord recCur = (CHSRecord)InputList[0];
			CHSRecord recNext = (CHSRecord)InputList[0];

			int Cnt = 0;
			// Splits the sorted records into runs of neighbours whose cylinders differ by at most
			// m_uiCylRange, with Cnt counting adjacent pairs. Example with range 5 and boundary
			// 10: records on cylinders 100 to 111 followed by 200 reach Cnt 11 when the 111 to 200
			// gap ends the run, so those 12 records become one group.
			for (int i = 1; i < InputList.Count; i++)
			{
				// Cylinder의 Range보다 크거나 같으면 이전 List는 NG List로 전환한다.

				recCur = (CHSRecord)InputList[i - 1];
				recNext = (CHSRecord)InputList[i];
				listTemp.Add(recCur);
				if (Math.Abs((long)(recCur.ulCyl - recNext.ulCyl)) <= m_uiCylRange)
				{	  
					Cnt++;
				}
				else
				{
					//// Cylinder Boundary보다 크거나 같으면 NG Count로 증가한다.
					if (Cnt >= m_uiCylBoundary)
					{	  
						CylIndex.Add(listTemp.Clone());

					}
					listTemp.Clear();
					Cnt = 0;
				}
			} // for(i = 1 ...)
			// The loop adds only recCur, so a run that reaches the end of the list adds its last
			// record, recNext, here before the run is kept.
			if (Cnt >= m_uiCylBoundary)
			{
				listTemp.Add(recNext);
				CylIndex.Add(listTemp.Clone());

			}

			listTemp.Clear();


			ArrayList SCRATCHSINFO = new ArrayList();

			ArrayList temp2 = new ArrayList();
			ArrayList temp4 = new ArrayList();
			ArrayList temp5 = new ArrayList();
			CHSRecord cur = new CHSRecord();
			UInt32 NGSct;
			Cnt = 0;
			// Cylinder로 나눈것을 Sector 범위로 체크한다.		
			for (int i = 0; i < CylIndex.Count; i++)
			{
				// Second pass: each cylinder group is re-sorted by sector and split the same way,
				// with CheckSectorRange deciding adjacency and m_uiSecBoundary as the threshold.
				temp2.Clear();
				temp4.Clear();
				temp2.AddRange((ArrayList)CylIndex[i]);
				clCHS.Key = CHSRecComparer.SortKey.CHSSec; 	// Sector 순으로 재정렬한다.
				temp2.Sort(clCHS);

				Cnt = 0;
				for (int j = 1; j < temp2.Count; j++)
				{
					recCur =(CHSRecord)temp2[j-1];
					recNext =(CHSRecord)temp2[j];

					listTemp.Add(recCur);
					NGSct = CheckSectorRange(ref ziData, m_uiSecRange, ref recCur, ref recNext);
					if (NGSct == 0)
					{  
						Cnt++;
					}
					else
					{
						if (Cnt >= m_uiSecBoundary)
						{	  
							temp4.Add(listTemp.Clone());
						}
						listTemp.Clear();
						Cnt = 0;
					}
				} // for(j = 1 ...)

				// Sectors wrap around, so when the last record is within range of the first record
				// of the first run, the trailing records join that run whatever their count; when
				// Cnt is 0, only recNext joins.
				if (temp4.Count > 0)
				{
					temp5.Clear();
					temp5.AddRange((ArrayList)temp4[0]);
					cur = (CHSRecord)temp5[0];
					NGSct = CheckSectorRange(ref ziData, m_uiSecRange, ref recNext, ref cur);
					if (NGSct == 0)
					{
						if (Cnt == 0)
						{
							temp5.Add(recNext);
						}
						else
						{
							temp5.AddRange(listTemp);
						}
						temp4.RemoveAt(0);
						temp4.Insert(0, temp5.Clone());

						temp5.Clear();
					}
					else
					{
						if (Cnt >= m_uiSecBoundary)  
						{	  
							listTemp.Add(recNext);
							temp4.Add(listTemp.Clone());
						}
					}
				}
				else
				{
					// With no earlier run, the trailing run is kept only if it meets the sector
					// boundary.
					if (Cnt >= m_uiSecBoundary)  
					{	  
						listTemp.Add(recNext);
						temp4.Add(listTemp.Clone());
					}

				}
				SCRATCHSINFO.AddRange(temp4);
				temp4.Clear();
				listTemp.Clear();
			} // for(i = 0 ...)
			CylIndex.Clear();
			listTemp.Clear();


			// Final Check Cylinder로 체크
			temp2 = new ArrayList();
			clCHS.Key = CHSRecComparer.SortKey.CHS;
			// Third pass: each sector run is re-sorted by CHS and split by cylinder again. A run
			// meeting m_uiCylBoundary counts as a scratch only when its first record and recCur
			// lie on different cylinders.
			for (int i = 0; i < SCRATCHSINFO.Count; i++)
			{
				temp2.Clear();
				temp2.AddRange((ArrayList)SCRATCHSINFO[i]);
				temp2.Sort(clCHS); // CHS 순으로 정렬한다.
				Cnt = 0;
				for (int j = 1; j < temp2.Count; j++)
				{          
					recCur = (CHSRecord)temp2[j-1];
					recNext = (CHSRecord)temp2[j];
					listTemp.Add(recCur);						
					if (Math.Abs((long)(recCur.ulCyl - recNext.ulCyl)) <= m_uiCylRange)
					{  
						Cnt++;
					}
					else
					{
						// Cylinder Boundary보다 크거나 같으면 NG Count로 증가한다.
						if (Cnt >= m_uiCylBoundary)
						{	  
							cur = (CHSRecord)listTemp[0];

							if (cur.ulCyl != recCur.ulCyl)
							{
								CylIndex.Add(listTemp.Clone());
								m_uiScratchCnt ++;
							}

						}
						listTemp.Clear();
						Cnt = 0;
					}
				}

				if (Cnt >= m_uiCylBoundary)
				{
					listTemp.Add(recNext);

					cur = (CHSRecord)listTemp[0];

					if (cur.ulCyl != recCur.ulCyl)
					{
						CylIndex.Add(listTemp.Clone());
						m_uiScratchCnt ++;
					}
								
				}
				temp2.Clear();
				listTemp.Clear();

			} //for(i = 0 ...)
			listTemp.Clear();
			CylIndex.Clear();
			SCRATCHSINFO.Clear();
			temp2.Clear();
			temp4.Clear();
			temp5.Clear();
			
			GC.Collect();

			return (int)m_uiScratchCnt;
		}
	
		// Sector의 범위를 체크
		public UInt32 CheckSectorRange(ref ZoneInfo ziData, UInt32 Range, ref CHSRecord CurRec, ref CHSRecord NextRec)
		{
			// Returns 0 when NextRec's sector lies within Range of CurRec's sector, counted both
			// ways and wrapping at the sector count of the zone holding NextRec's cylinder;
			// otherwise returns 1.
			UInt32 Result = 0;

			//zone 정보 가져오기
			UInt64 start_cyl, end_cyl;
			int zone = 0xFFFFFF;
			// Zone i covers cylinders uiBegPhyCyl[i] through uiBegPhyCyl[i] + uiNumPhyCyl[i] - 1,
			// and the first match wins.
			for (int i = 0; i < ziData.uiNumZone; i++)
			{
				start_cyl = ziData.uiBegPhyCyl[i];
				end_cyl = start_cyl + ziData.uiNumPhyCyl[i] - 1;
				if ((start_cyl <= NextRec.ulCyl) && (NextRec.ulCyl <= end_cyl))
				{
					zone = i;
					break;
				}
			}
			UInt32 uiBufS = ziData.uiNumPhySct[zone];
			
			UInt32 uiZeroS = 0;														// Zero Start Sector

			// +
			UInt32 uiPosCount = CurRec.uiSct + Range;								// Positive Max Count
			UInt32 uiStaP = CurRec.uiSct;											// Start Pos
			UInt32 uiEndP = CurRec.uiSct;											// End Pos
			
			// -
			UInt32 uiNegCount = CurRec.uiSct - Range;								// Nagative Max Count
			
			// Upward wrap, for 1000 sectors, sector 998 and range 5: 1003 exceeds 1000, so the
			// window becomes 0 to 2 plus 993 to 1000. Sector 1 matches; sector 990 does not.
			if(uiPosCount > uiBufS)
			{
				uiPosCount = uiZeroS + (uiPosCount - uiBufS) - 1;
				uiStaP = uiZeroS;
				uiEndP = uiBufS;
				uiNegCount = CurRec.uiSct - Range;
			}
			else if(CurRec.uiSct < uiZeroS + Range)
			{
				// Downward wrap, for 1000 sectors, sector 2 and range 5: 2 - 5 wraps below zero
				// under unchecked UInt32 arithmetic, and adding 1000 - 1 brings it back to 996.
				// That gives a window of 0 to 7 plus 996 to 1000.
				uiPosCount = CurRec.uiSct + Range;
				uiStaP = uiZeroS;
				uiEndP = uiBufS;
				uiNegCount = uiBufS + (uiNegCount - uiZeroS) - 1;
			}

			// Without wrap, both windows start or end at CurRec's sector; for sector 500 and range
			// 5 they are 500 to 505 and 495 to 500.
			if((NextRec.uiSct <= uiPosCount && NextRec.uiSct >= uiStaP) || (NextRec.uiSct <= uiEndP && NextRec.uiSct >= uiNegCount))
			{
				Result = 0;
			}
			else
			{
				Result = 1;
			}
			return Result;

		}
		public override void SaveBinaryLog()
		{
			BinaryLogFile binLogFile = new BinaryLogFile();
			byte bPortNum = m_piSCSI.bPortNum;
			uint wMsgBodyLength = (uint)BinLogLayout.BIN_LOG_SSTF_Scratch;
			uint wHeadSize = wMsgBodyLength;
			// Five UInt32 fields, 5 × 4 = 20 bytes, follow the common fields, and DecodeBinFile
			// reads them back in this order.
			uint wItemSize = 20;


			FileStream fsBinLog = (FileStream)binLogFile.Open(m_Hddinfo, m_piSCSI.bPortNum, true);
			binLogFile.SaveLogHeader(wMsgBodyLength+wItemSize, (ushort)LogCodeL1L10Def.LA_SCRATCH_CHK, (ushort)0, wHeadSize, fsBinLog);
			binLogFile.WriteUInt16((UInt16)m_StepResult.ErrCode, fsBinLog);
			binLogFile.WriteByte(m_Status, fsBinLog);
			binLogFile.WriteByte(m_StepResult.TestStopFlag, fsBinLog);
			binLogFile.WriteDateTime(m_StepResult.TestStartTime, fsBinLog);
			binLogFile.WriteDateTime(m_StepResult.TestEndTime, fsBinLog);
			binLogFile.WriteUInt32(m_uiScratchCnt, fsBinLog);
			binLogFile.WriteUInt32(m_uiCylRange, fsBinLog);
			binLogFile.WriteUInt32(m_uiCylBoundary, fsBinLog);
			binLogFile.WriteUInt32(m_uiSecRange, fsBinLog);
			binLogFile.WriteUInt32(m_uiSecBoundary, fsBinLog);
			fsBinLog.Close();
		
		}
		public override UInt32 DecodeBinFile(System.IO.FileStream fs, UInt32 uiSizeAll, UInt32 uiRev, UInt32 uiSizeHead, UInt32 uiOrig)
		{
			UInt32 uiRslt = 0;


			BinaryLogFile binLogFile = new BinaryLogFile();

			// Reads nothing and returns 1 when fewer than uiSizeAll bytes remain. Otherwise it
			// restores the fields in the order SaveBinaryLog wrote them.
			if ((fs.Length - fs.Position) >= uiSizeAll)
			{
				m_StepResult.ErrCode = binLogFile.ReadUInt16(fs);
				m_Status = binLogFile.ReadByte(fs);
				m_StepResult.TestStopFlag = binLogFile.ReadByte(fs);
				m_StepResult.TestStartTime = binLogFile.ReadDateTime(fs);
				m_StepResult.TestEndTime = binLogFile.ReadDateTime(fs);
				m_uiScratchCnt = binLogFile.ReadUInt32(fs);
				m_uiCylRange = binLogFile.ReadUInt32(fs);
				m_uiCylBoundary = binLogFile.ReadUInt32(fs);
				m_uiSecRange = binLogFile.ReadUInt32(fs);
				m_uiSecBoundary = binLogFile.ReadUInt32(fs);
		
			}
			else
				uiRslt = 1;

			return uiRslt;
		}
		/// <summary>
		/// Uses the same wording as ExcuteScratchCheck but reads only m_uiScratchCnt, so it also
		/// works after DecodeBinFile.
		/// </summary>
		public string GetScratchLog()
		{
			string strLog = "";
			if (m_uiScratchCnt > 0)
			{
				strLog += "       ScratchCount : " + m_uiScratchCnt.ToString("");
				strLog += "\r\n";
			}
			else
			{
				strLog += "       Scratch Not Found";
				strLog += "\r\n";
			}
			return strLog;

		}

	} // public class SCSIScratchCheck : SCSITests
}
