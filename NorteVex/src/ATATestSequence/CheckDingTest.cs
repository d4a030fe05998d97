/*
 * Reads a drive's defect map and judges whether it holds a "ding": a run of defect records on
 * neighbouring sectors that also has many records within a narrow cylinder window, at least one of
 * them flagged 0x0C. ExcuteCHECKDINGTEST drives the step. It calls the inherited DeviceInit and
 * GetDefectMap, passes the defect list through DingJudgeResult (which uses XferPrevList and
 * CheckSectorRange), then sorts the result, writes a text log and saves a binary log. The fields
 * m_DefectList, m_DingList, uiResultStatus and m_StepResult carry state between these calls.
 * SaveBinaryLog and DecodeBinFile must keep the same field order.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;

using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Test step built on CheckDefectMapTest. The base supplies DeviceInit, GetDefectMap,
    /// m_DefectList and the G-list collections; this class adds the two-pass judgement and its own
    /// binary log layout.
    /// </summary>
    public class CheckDingTest : CheckDefectMapTest
    {
        /// <summary>
        /// Runs of defect records judged as dings; each array is one run in the order
        /// DingJudgeResult collected it. It is rebuilt at the start of each execution and by
        /// DecodeBinFile.
        /// </summary>
        public List<CHSRecord[]> m_DingList = new List<CHSRecord[]>();
        /// <summary>
        /// Verdict from the last DingJudgeResult call, true when a ding run was found; it is
        /// written as the final bool of the binary log.
        /// </summary>
        public bool m_JudgeResult;
        /// <summary>
        /// Holds the list passed to SetRDMEntry.
        /// </summary>
        public ArrayList RDMentry;

        public uint m_uiScratchCnt;
        /// <summary>
        /// Largest cylinder distance, inclusive, at which two records of a run are counted together
        /// in the second judging pass.
        /// </summary>
        public uint m_uiCylRange;
        /// <summary>
        /// A run becomes a ding once more than this many records lie within m_uiCylRange of one
        /// record, so with 15 sixteen are needed.
        /// </summary>
        public uint m_uiCylBoundary;
        /// <summary>
        /// Sector window passed to CheckSectorRange; 0 means the next record must sit on exactly
        /// the same sector to extend a run.
        /// </summary>
        public uint m_uiSecRange;
        /// <summary>
        /// A run is kept only when it holds more than this many records, so with 15 a run needs at
        /// least 16.
        /// </summary>
        public uint m_uiSecBoundary;

        /******************************************
         * ¬I§Ô°ì§@¨ç¦¡
         ******************************************/
        public CheckDingTest()
        {
            m_uiScratchCnt = 0;
            // The parameterless form uses a cylinder range of 1, while both other constructors use
            // 5000.
            m_uiCylRange = 1;
            m_uiCylBoundary = 15;
            m_uiSecRange = 0;
            m_uiSecBoundary = 15;
            InitParam();
            m_StepResult.StepNumber = (byte)OptionStepNumber.CheckDing;
            // ErrCodeOption starts as the step number in two upper-case hex digits.
            // ExcuteCHECKDINGTEST later appends one result byte, so for example step 0x1A with
            // Ding_list_found becomes "1A01".
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// Keeps the drive description used for zone lookups and logging; m_diTest and m_ptAtaIO
        /// are not assigned here.
        /// </summary>
        public CheckDingTest(HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
            m_uiScratchCnt = 0;
            m_uiCylRange = 5000;
            m_uiCylBoundary = 15;
            m_uiSecRange = 0;
            m_uiSecBoundary = 15;
            InitParam();
            m_StepResult.StepNumber = (byte)OptionStepNumber.CheckDing;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        /// <summary>
        /// Full constructor: the I/O object and port info feed the base's device calls, and
        /// SaveBinaryLog reads the port number from them.
        /// </summary>
        public CheckDingTest(DirectIO diTest,
            PortInfo ptAtaIO,
            HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            m_uiScratchCnt = 0;
            m_uiCylRange = 5000;
            m_uiCylBoundary = 15;
            m_uiSecRange = 0;
            m_uiSecBoundary = 15;
            InitParam();
            m_StepResult.StepNumber = (byte)OptionStepNumber.CheckDing;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
        }

        public override double GetProgress()
        {
            // Reads m_Progress under a lock on this object; ExcuteCHECKDINGTEST raises it through
            // 0.1, 0.3, 0.8, 0.9 and 1.
            lock (this)
            {
                return m_Progress;
            }
        }

        public override int RunThread()
        {
            // Returns the raw device status from ExcuteCHECKDINGTEST; the pass, fail or attention
            // verdict goes to m_iRsltCode instead.
            return ExcuteCHECKDINGTEST();
        }

        public override void SetParameters(TestConditionStruct TestCondition)
        {
            // Maps the generic test condition onto this step. Options 1 to 5 pick the list, the
            // entry, printing, log output and script type, and Spec2 to Spec5 override the judging
            // parameters.
            m_SpecList = new ArrayList();

            // 1.G/P list Select
            m_GorPList = (Byte)TestCondition.TestOption1;
            // 2.G/P Entry
            m_SpecList.Add(TestCondition.TestOption2);
            // 3.LogPrint
            m_EnaPrintList = (Byte)TestCondition.TestOption3;

            // 4.LogOut
            // 5.LogOut
            m_TypeOfLogOut = (Byte)TestCondition.TestOption4;
            bScriptType = (Byte)TestCondition.TestOption5;
            // Turns the option into the code GetDefectMap takes: 0 and anything above 2 become 1,
            // 1 becomes 3, and 2 stays 2.
            if (m_GorPList == 0)
                m_GorPList = 1;
            else if (m_GorPList == 1)
                m_GorPList = 3;
            else if (m_GorPList == 2)
                m_GorPList = 2;
            else
                m_GorPList = 1;

            // ­pºâ§PÂ_®É¨Ï¥Î¤§ª½
            UInt32 m_uiTempSecBoundary = (UInt32)TestCondition.Spec2;
            UInt32 m_uiTempSecRange = (UInt32)TestCondition.Spec3;
            UInt32 m_uiTempCylBoundary = (UInt32)TestCondition.Spec4;
            UInt32 m_uiTempCylRange = (UInt32)TestCondition.Spec5;

            // A zero spec keeps the current value, either the constructor default or an earlier
            // setting, so none of these four parameters can be set to 0 here.
            if (m_uiTempSecBoundary != 0)
                m_uiSecBoundary = m_uiTempSecBoundary;

            if (m_uiTempSecRange != 0)
                m_uiSecRange = m_uiTempSecRange;

            if (m_uiTempCylBoundary != 0)
                m_uiCylBoundary = m_uiTempCylBoundary;

            if (m_uiTempCylRange != 0)
                m_uiCylRange = m_uiTempCylRange;
        }

        public void SetDingJudgeParameter(UInt32 uiCylRange,
            UInt32 uiCylBLine,
            UInt32 uiSecRange,
            UInt32 uiSecBLine)
        {
            // Sets all four judging parameters as given, zeros included, unlike SetParameters.
            m_uiCylRange = uiCylRange;
            m_uiCylBoundary = uiCylBLine;
            m_uiSecRange = uiSecRange;
            m_uiSecBoundary = uiSecBLine;
        }

        public void SetRDMEntry(ArrayList alRDMEntry)
        {
            RDMentry = alRDMEntry;
        }

        public int ExcuteCHECKDINGTEST()
        {
            int iRet = 0;

            // This status stays only when DeviceInit returns CANCEL. That skips the defect map
            // read and ends in ATTENSION with NowInAttension.
            uiResultStatus = 0x00004000;

            // A fresh list, so DingJudgeResult's result reflects only this run's findings.
            m_DingList = new List<CHSRecord[]>();

            m_JudgeResult = false;
            m_StepResult.ErrorStepCode = (uint)OriginaterCode.ChkDingTest;
            m_StepResult.ErrCodeL10_main = 0;

            iRet = DeviceInit();
            if (iRet != (int)NorteVex.Common.eSCREEN_TEST_RESULT.CANCEL)
            {
                m_Progress = 0.1;
                // A return of 0 means the defect map was read into m_DefectList; codes 5 and 2 map
                // to statuses 0x8000 and 0x02, and any other code maps to 0x01.
                iRet = GetDefectMap(m_GorPList);
                if (iRet == 0)
                {
                    m_Progress = 0.3;

                    // DingJudgeResult fills m_DingList through the ref argument and returns true
                    // when it added a run.
                    m_JudgeResult = DingJudgeResult(m_DefectList, ref m_DingList);

                    if (m_JudgeResult)
                    {
                        // Status 0x3 means dings were found. Sorting here, before the text log is
                        // built, makes GetStrDingList print the runs in the comparer's CHS order.
                        uiResultStatus = 0x3;
                        SortDingList(); 
                    }
                    else
                    {
                        uiResultStatus = 0;
                    }
                }
                else if (iRet == (int)eSTS.CAP_HAVE_CHANGE)
                    uiResultStatus = 0x8000;
                else if (iRet == (int)eSTS.BUSY)
                    uiResultStatus = 0x02;			// ¥~°í¶¡¨ä¤H¥´¦V¦]
                else
                    uiResultStatus = 0x01;

                m_Progress = 0.8;
            }

            // GetLog_JudgeResult reads uiResultStatus, so it must run after the status is settled
            // above.
            m_strErrMsg.Append(GetLog_JudgeResult());
            m_Progress = 0.9;

            // Maps the status to a verdict and appends one eERR_CODE byte as two hex digits; every
            // case sets TestStopFlag to 0x11. Statuses 0x4000 and 0x8000 both give ATTENSION, and
            // an unknown status gives FAIL with Undefined.
            switch (uiResultStatus)
            {
                case 0x00: //·sÃD¦d¦í
                    rslt = (int)eTEST_RESULT.PASS;
                    m_StepResult.TestStopFlag = 0x11;
                    m_StepResult.ErrCodeOption += ((byte)eERR_CODE.Ding_not_found).ToString("X2");
                    break;
                case 0x03: //F, ¯S¨S¦­¤Æ´¼¶¡
                    rslt = (int)eTEST_RESULT.FAIL;
                    m_StepResult.TestStopFlag = 0x11;
                    m_StepResult.ErrCodeOption += ((byte)eERR_CODE.Ding_list_found).ToString("X2");
                    break;
                case 0x01:
                    rslt = (int)eTEST_RESULT.FAIL;
                    m_StepResult.TestStopFlag = 0x11;
                    m_StepResult.ErrCodeOption += ((byte)eERR_CODE.CommandFail).ToString("X2");
                    break;
                case 0x02:  //´leWAITingªº¼Æ¶q¦b3 sec¤º±×¥¢DiagCode
                    rslt = (int)eTEST_RESULT.FAIL;
                    m_StepResult.TestStopFlag = 0x11;
                    m_StepResult.ErrCodeOption += ((byte)eERR_CODE.CommandBusy).ToString("X2");
                    break;
                case 0x4000: //In Attension
                    rslt = (int)eTEST_RESULT.ATTENSION;
                    m_StepResult.TestStopFlag = 0x11;
                    m_StepResult.ErrCodeOption += ((byte)eERR_CODE.NowInAttension).ToString("X2");
                    break;
                case 0x8000: //¯S®í¨BÆJ¡AÆ[¹î¸ò¿ï¹Ú­±¤£¦P
                    rslt = (int)eTEST_RESULT.ATTENSION;
                    m_StepResult.TestStopFlag = 0x11;
                    m_StepResult.ErrCodeOption += ((byte)eERR_CODE.BedScreen).ToString("X2");
                    break;
                default:    //¥¼ª¾¿ù»~
                    rslt = (int)eTEST_RESULT.FAIL;
                    m_StepResult.TestStopFlag = 0x11;
                    m_StepResult.ErrCodeOption += ((byte)eERR_CODE.Undefined).ToString("X2");
                    break;
            }

            m_Progress = 1;
            // The end time is taken before SaveBinaryLog, which writes it into the header.
            m_StepResult.TestEndTime = System.DateTime.Now;

            //Add BinaryLog
            SaveBinaryLog();

            //°e¥XTestResult
            m_iRsltCode = rslt;

            // Returns DeviceInit's result when it was cancelled, otherwise GetDefectMap's result,
            // not the verdict.
            return iRet;
        }

        public ArrayList DebugCreateDingRdm()
        {
            // Builds a defect list from dingrdm.txt in the application's startup folder. Each line
            // holds six comma-separated fields: flag, head, cylinder, sector, PSN and LBA. A line
            // with fewer fields or a non-numeric field throws from the array indexer or Convert.
            ArrayList list = new ArrayList();

            string strPath = System.Windows.Forms.Application.StartupPath + "\\dingrdm.txt";
            using (StreamReader sr = new StreamReader(strPath, System.Text.Encoding.Default))
            {
                // Peek returns -1 at the end of the stream, so reading stops after the last line.
                while (sr.Peek() != -1)
                {
                    string strReader = sr.ReadLine();
                    string[] parts = strReader.Split(',');
                    CHSRecord rec = new CHSRecord();

                    rec.btFlg = Convert.ToByte(parts[0]);
                    rec.btHd = Convert.ToByte(parts[1]);
                    rec.ulCyl = Convert.ToUInt64(parts[2]);
                    rec.uiSct = Convert.ToUInt32(parts[3]);
                    rec.uiPSN = Convert.ToUInt32(parts[4]);
                    rec.ulLBA = Convert.ToUInt64(parts[5]);

                    list.Add(rec);
                }
            }

            return list;
        }

        public ArrayList DebugCreateDingRdm(Byte bPattrn)
        {
            // Builds a synthetic run of m_uiSecBoundary + 1 records on consecutive cylinders, one
            // more than the shortest run DingJudgeResult keeps. bPattrn picks the flag layout; any
            // other pattern leaves the flags as the record constructor set them.
            ArrayList list = new ArrayList();
            RandomGenerater rndGen = new RandomGenerater();

            // Seeded from the current tick count, so each call lands on a different random
            // position.
            rndGen.initRandomValue((UInt64)System.DateTime.Now.Ticks);

            int iZone = 0;
            if (m_Hddinfo.ziData.uiNumPhyHd > 1)
                iZone = (int)(m_Hddinfo.ziData.uiNumPhyHd * rndGen.GetDoubleRndNum());

            int iHead = (int)(m_Hddinfo.ziData.uiNumZone * rndGen.GetDoubleRndNum());
            int iPos = (int)(iZone * m_Hddinfo.ziData.uiNumZone) + iHead;
            int iPhyZone = iZone;
            int iPhyCyl = (int)(m_Hddinfo.ziData.uiNumCylOfHead[iPhyZone] * rndGen.GetDoubleRndNum());
            int iPhySct = (int)(m_Hddinfo.ziData.uiNumPhySct[iPos] * rndGen.GetDoubleRndNum());

            CHSRecord chsTmp = new CHSRecord();

            // Each record gets cylinder iPhyCyl + i with the same iPhySct. With m_uiSecBoundary 15
            // and pattern 0, records 0 to 4 get 0x01, record 5 gets 0x0C and records 6 to 15 get
            // 0x04.
            for (int i = 0; i < m_uiSecBoundary + 1; i++)
            {
                list.Add(new CHSRecord((UInt64)(iPhyCyl + i), (byte)0, (UInt32)iPhySct));
                if (bPattrn == 0)
                {
                    if (i < 5)
                        ((CHSRecord)(list[i])).btFlg = 0x01;
                    else if (i < 6)
                        ((CHSRecord)(list[i])).btFlg = 0x0C;
                    else if (i < m_uiSecBoundary + 1)
                        ((CHSRecord)(list[i])).btFlg = 0x04;
                }
                else if (bPattrn == 1)
                {
                    // Pattern 1 has no 0x0C record: five 0x01 records, five 0x04 records, then
                    // 0x10 for the rest.
                    if (i < 5)
                        ((CHSRecord)(list[i])).btFlg = 0x01;
                    else if (i < 10)
                        ((CHSRecord)(list[i])).btFlg = 0x04;
                    else if (i < m_uiSecBoundary + 1)
                        ((CHSRecord)(list[i])).btFlg = 0x10;
                }
                else if (bPattrn == 2)
                {
                    // Pattern 2 starts with a 0x0C record whose sector is set to 1 when it was 0
                    // and to 0 otherwise, so it always differs from the sector the other records
                    // share.
                    if (i == 0)
                    {
                        ((CHSRecord)(list[i])).btFlg = 0x0C;
                        if (((CHSRecord)(list[i])).uiSct == 0)
                        {
                            ((CHSRecord)(list[i])).uiSct = 1;
                        }
                        else
                        {
                            ((CHSRecord)(list[i])).uiSct = 0;
                        }
                    }
                    else if (i < 5)
                        ((CHSRecord)(list[i])).btFlg = 0x04;
                    else if (i < m_uiSecBoundary + 1)
                        ((CHSRecord)(list[i])).btFlg = 0x01;
                }
            }

            return list;
        }

        public void SortDingList()
        {
            // A null or empty list is left alone; otherwise the runs are sorted by
            // CHSStructComparer on its CHS key.
            if (m_DingList == null)
                return;

            if(m_DingList.Count == 0)
                return;

            CHSStructComparer comparer = new CHSStructComparer();
            comparer.Key = CHSStructComparer.SortKey.CHS;
            m_DingList.Sort(comparer);
        }

        public StringBuilder GetLog_JudgeResult()
        {
            // Text for the log, chosen by status; 0x4000 and any status not listed add nothing.
            StringBuilder LogMsg = new StringBuilder();

            switch (uiResultStatus)
            {
                case 0x00:
                    LogMsg.Append("      Ding not found !!\r\n");
                    break;
                case 0x03:
                    LogMsg.Append(GetStrDingList());
                    break;
                case 0x02:
                    LogMsg.Append("      Command Busy..\r\n");
                    // Busy and fail both attach the base's last five command history entries.
                    LogMsg.Append(GetCommandHistoryLast5());
                    break;
                case 0x01:
                    LogMsg.Append("      Command Fail..\r\n");
                    LogMsg.Append(GetCommandHistoryLast5());
                    break;
                case 0x8000:
                    LogMsg.Append("      This step doesn't support this drive !! \r\n");
                    break;
            }

            return LogMsg;
        }

        public StringBuilder GetStrDingList()
        {
            // Prints one table row per run, right-aligned: the first record's cylinder (width 7),
            // head (2) and sector (4), then the run's length (4). A null or empty list gives an
            // empty builder with no header.
            StringBuilder strTemp = new StringBuilder();

            if (m_DingList == null) return strTemp;
            if (m_DingList.Count == 0) return strTemp;

            strTemp.Append("      Cyl     Hd Sct  Count\r\n");
            for (int i = 0; i < m_DingList.Count; i++)
            {
                strTemp.Append("      ");
                strTemp.Append(String.Format("{0,7:######0}", ((CHSRecord[])m_DingList[i])[0].ulCyl) + " ");
                strTemp.Append(String.Format("{0,2:#0}", ((CHSRecord[])m_DingList[i])[0].btHd) + " ");
                strTemp.Append(String.Format("{0,4:###0}", ((CHSRecord[])m_DingList[i])[0].uiSct) + "  ");
                strTemp.Append(String.Format("{0,4:###0}", ((CHSRecord[])m_DingList[i]).Length) + " ");
                strTemp.Append("\r\n");
            }
            return strTemp;
        }

        public bool DingJudgeResult(ArrayList InputList, ref List<CHSRecord[]> DingList)
        {
            // For model types 0x2A through 0x36, each multi-sector entry is first expanded into
            // single-sector records by XferPrevList.
            if (m_Hddinfo.ModelType >= 0x2A && m_Hddinfo.ModelType <= 0x36)
                InputList = XferPrevList(InputList);

            if (null == InputList)
                return false;

            if (InputList.Count <= 0)
                return false;

            // The list is sorted in place with the CHSSec key, and the pass below only compares
            // each record with its successor in that order.
            CHSRecComparer comparer = new CHSRecComparer();
            comparer.Key = CHSRecComparer.SortKey.CHSSec;
            InputList.Sort(comparer);

            CHSRecord CurRec = (CHSRecord)InputList[0];
            CHSRecord NextRec = (CHSRecord)InputList[0];
            List<CHSRecord[]> TotalList = new List<CHSRecord[]>();			//¤@¤½¤U¨Óªº¦­¤Æ¦C°}¤¸Ád
            List<CHSRecord> TempRecList = new List<CHSRecord>();			//¥þ³¡¨Óºò¦­¤Æ¦C°}¤¸Ád
            uint uiChkResult = 0;

            // Pass one splits the sorted list into runs. A pair continues the run when
            // CheckSectorRange returns 0, and a record flagged other than 0x0C, 0x04 or 0x01
            // always ends the run. A one-record list never enters the loop and yields no run.
            for (int i = 0; i < InputList.Count - 1; i++)
            {
                CurRec = (CHSRecord)InputList[i];
                NextRec = (CHSRecord)InputList[i + 1];

                //////////////////////////////
                #region MergeList
                if (CurRec.btFlg == 0x0C || CurRec.btFlg == 0x04 || CurRec.btFlg == 0x01)
                {
                    uiChkResult = CheckSectorRange(m_uiSecRange, ref CurRec, ref NextRec);
                }
                else
                {
                    uiChkResult = 1;
                }
                //////////////////////////////
                //¤£¤­¨î­×¥¿(¤£­n¼Ð°O¦­¤Æ)
                //½d³ò¤¤¥~
                if (0 == uiChkResult)
                {
                    TempRecList.Add(CurRec);
                    // On the last pair the successor is added too, since no later iteration visits
                    // it; when the last pair does not match, the final record is not added to any
                    // run.
                    if (i == InputList.Count - 2)
                    {
                        TempRecList.Add(NextRec);
                    }

                }
                //¤£¤­¨î­×¥¿(¤£­n¼Ð°O¦­¤Æ)¨ç¦¡¤¸Ád²Î­p
                else
                {
                    // The current record closes the run. With m_uiSecBoundary 15, a run of 16 or
                    // more records is copied into TotalList and shorter ones are dropped.
                    TempRecList.Add(CurRec);

                    if ((uint)(TempRecList.Count) > m_uiSecBoundary)
                    {
                        TotalList.Add(new CHSRecord[TempRecList.Count]);
                        TempRecList.CopyTo(TotalList[TotalList.Count - 1], 0);
                    }

                    TempRecList.Clear();
                }
                #endregion
            }

            // Keeps the run that was still open when the loop ended because the final pairs
            // matched.
            if ((uint)(TempRecList.Count) > m_uiSecBoundary)
            {
                TotalList.Add(new CHSRecord[TempRecList.Count]);
                TempRecList.CopyTo(TotalList[TotalList.Count - 1], 0);
            }

            TempRecList.Clear();

            int Count = 1;
            bool bDone = false;
            bool bHasFE = false;					//¦åÀ³¦³¤½¤À¤]¦³­Ëµû(¶Ã¥Î°Oªº¹w¸m)

            #region À³¸Ó¾ãºë¥H§K¦³¥[¤~¦ñªº°ÝÃD!
            // Pass two: for each kept run and each record j, Count starts at 1 for j and grows for
            // every later record within m_uiCylRange cylinders of j. Once Count exceeds
            // m_uiCylBoundary and a 0x0C record has been among the matches, the run is a ding.
            // Only the first such run is added, and the search then stops.
            for (int i = 0; i < TotalList.Count; i++)
            {
                //È\¥i¦b¦P¤@cyl¡A¦³³Ì¦h©¢¦³5­Ó³¡¤À¦­¤Æ¦C°}¥]§t¦bÃD¨¦Ãþ«¬¤¤¡C
                //(¤]´N¬O»¡¤@½d³ò¤º¦³5­Ó¥H¤WÃD)
                for (int j = 0; j < TotalList[i].Length - 1; j++)
                {
                    bDone = false;
                    bHasFE = false;
                    Count = 1;

                    for (int k = j + 1; k < TotalList[i].Length; k++)
                    {
                        CurRec = (CHSRecord)TotalList[i][j];
                        NextRec = (CHSRecord)TotalList[i][k];

                        //cyl¤§¶¡½d³ò¬O±¾¤Ê¤º
                        if (Math.Abs((Int64)(CurRec.ulCyl - NextRec.ulCyl)) <= m_uiCylRange)
                        {
                            //¥[²Î­p¼Æ¶q
                            Count++;

                            if (CurRec.btFlg == 0x0C || NextRec.btFlg == 0x0C)
                                bHasFE = true;
                        }

                        //¦P¤@cylªºIDList Item¨ä¼Æ¶q¤Ó¤j
                        if (bHasFE && Count > m_uiCylBoundary)
                        {
                            bDone = true;
                            break;
                        }
                    }

                    if (bDone)
                        break;
                }

                if (bDone)
                {
                    DingList.Add(TotalList[i]);
                    break;
                }
            }

            #endregion

            // Counts everything in the list passed by ref, so the caller must pass an empty list,
            // as ExcuteCHECKDINGTEST does.
            if (DingList.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public ArrayList XferPrevList(ArrayList m_list)
        {
            // Expands each record into bLength single-sector records with consecutive sectors and
            // LBAs; a record with bLength 0 yields one copy. Example: sector 10, LBA 1000 and
            // bLength 3 give sectors 10 to 12 and LBAs 1000 to 1002. The copies are new records
            // and bLength is not carried over.
            CHSRecord rec = new CHSRecord();
            CHSRecord recNew = new CHSRecord();
            ArrayList tmpList = new ArrayList();

            for (int i = 0; i < m_list.Count; i++)
            {
                rec = (CHSRecord)m_list[i];

                UInt64 LBA = rec.ulLBA;
                UInt32 Sec = rec.uiSct;

                if (rec.bLength != 0)
                {
                    for (byte s = 0; s < rec.bLength; s++)
                    {
                        recNew = new CHSRecord();

                        recNew.btFlg = rec.btFlg;
                        recNew.btHd = rec.btHd;
                        recNew.btTrueFlg = rec.btTrueFlg;
                        recNew.uiPSN = rec.uiPSN;
                        recNew.ulABA = rec.ulABA;
                        recNew.ulCyl = rec.ulCyl;
                        recNew.uiSct = (UInt32)(Sec + s);
                        recNew.ulLBA = (UInt64)(LBA + s);

                        tmpList.Add(recNew);
                    }
                }
                else
                {
                    recNew = new CHSRecord();

                    recNew.btFlg = rec.btFlg;
                    recNew.btHd = rec.btHd;
                    recNew.btTrueFlg = rec.btTrueFlg;
                    recNew.uiPSN = rec.uiPSN;
                    recNew.ulABA = rec.ulABA;
                    recNew.ulCyl = rec.ulCyl;
                    recNew.uiSct = Sec;
                    recNew.ulLBA = LBA;

                    tmpList.Add(recNew);
                }
            }

            return tmpList;
        }

        public UInt32 CheckSectorRange(UInt32 Range,
            ref CHSRecord CurRec,
            ref CHSRecord NextRec)
        {
            // Returns 0 when NextRec's sector lies within Range sectors of CurRec's sector,
            // wrapping across the zone's sector count, and 1 otherwise. Only sectors are compared.
            // The zone, and so the sector count, comes from NextRec's cylinder through DiskPlot.
            UInt32 rslt = 0;
            DiskPlot m_Plot = new DiskPlot(m_Hddinfo.ziData);
            Int64 iZone = m_Plot.GetZoneNow(NextRec.ulCyl);

            // A cylinder outside every zone counts as no match and ends the run.
            if (iZone < 0)
            {
                rslt = 1;
                return rslt;
            }

            //¥Ø«eªº¦P¤@ cyl ©¢ zone ¤¤§e
            UInt32 ZoneSctCount = m_Hddinfo.ziData.uiNumPhySct[(int)iZone];

            // Base of sector numbering; it is held at 0, so the wrapped windows begin at sector 0.
            UInt32 SectorQuotor = 0;

            //°ò¦^¡G¥i¥H¨M©w­k­Ó sector »Ý­n³Q±¼³õ¡C
            //¿W¤O¤£¥iºÙ¬°°_©l sector¡A¦]¬°±µ¤U¨Ó¬Ò¶i¦æ apart Åý¥L¦UºÙ¦UªºA¡C

            UInt32 UppBound = CurRec.uiSct + Range;
            // In the default case there are two windows, [sct, sct+Range] and [sct-Range, sct].
            // Sector 50 with Range 2 accepts 48 to 52, and with Range 0 only the sector itself
            // matches.
            UInt32 UppBase = CurRec.uiSct;
            UInt32 UpChkSct = CurRec.uiSct;

            UInt32 LowChk = CurRec.uiSct - Range;

            // The window passes the zone end. With 100 sectors, sector 98 and Range 5, UppBound
            // becomes 103 - 100 - 1 = 2, so sectors 0 to 2 and 93 to 100 match.
            if (UppBound > ZoneSctCount)
            {
                //¬Ù¬Q ¤W¬G ¤¤¤¯ ¤U¬Ò

                UppBound = SectorQuotor + (UppBound - ZoneSctCount) - 1;
                UppBase = SectorQuotor;
                UpChkSct = ZoneSctCount;
                LowChk = CurRec.uiSct - Range;
            }
            else if (CurRec.uiSct < SectorQuotor + Range)
            {
                //¬Ù¬Q ¤p¬G ¤£¤¯ ¤j¬Ò

                UppBound = CurRec.uiSct + Range;
                // The window runs below sector 0. LowChk first underflows, then adding
                // ZoneSctCount wraps it to ZoneSctCount + sct - Range - 1. With 100 sectors,
                // sector 1 and Range 3, sectors 0 to 4 and 97 to 100 match.
                UppBase = SectorQuotor;
                UpChkSct = ZoneSctCount;

                //¥­¤¤¬O¥¦¸Õ¹Ï¤½¦Ü¸É¡A­ì¥»¥¼½T¦æ¤§
                LowChk = ZoneSctCount + (LowChk - SectorQuotor) - 1;
            }

            //¤W­±»Ý­n¤â°Ê§PÂ_¤@¤U¬O§_¤w¸g½à¿e­«°õ¦X¡H
            //¨ä¤¤¡A¦]¬°¥ô¦óªp¤¤¥ô¤Hªº¤è«Ü­È±o±Ä¨Ì¤j¼Ï¤è¦¡¨Óº|¤Ö¿ù»~ª¬ª¬¡A
            //©Ò¥H«½¥t¦n¤j¹L©_¾÷¾Ç¼Ð·Ç°}¦C¦Ó¤£¥Î¨Ó¦Y¤@¨Ç¶Â¶Â¥ÕÁä¡A©M¤p­qÀ˨£¥L¡C

            if ((NextRec.uiSct <= UppBound && NextRec.uiSct >= UppBase) ||
                (NextRec.uiSct <= UpChkSct && NextRec.uiSct >= LowChk))
                rslt = 0;
            else
                rslt = 1;

            return rslt;
        }

        /******************************************
         * BinaryLog
         ******************************************/
        public override void SaveBinaryLog()
        {
            // Writes the step record in this order: header placeholder, status fields, parameters,
            // defect list, G-list entries, ding runs and verdict. It then rewrites the header with
            // the real sizes. DecodeBinFile reads the fields in exactly this order.
            UInt32 TestItem = 0x00;

            #region binarylog

            BinaryLogFile binaryLog = new BinaryLogFile();

            Byte btPortNum = (Byte)m_ptAtaIO.bPortNum;
            // The stream is opened for this drive and port and is closed at the end of this
            // method.
            FileStream fs = (FileStream)binaryLog.Open(m_Hddinfo, (int)m_ptAtaIO.bPortNum, true);

            #region header & footer placeholder....

            // FileStream request long type of offset when seek, so we
            // need a long var to backup.
            long iPosition = fs.Position;

            // Placeholder sizes: SaveLogHeaderUpDate later replaces SizeAll, and SizeHead is
            // recomputed after the header fields.
            long SizeAll = 0;
            long SizeHead = 16;
            binaryLog.SaveLogHeader((UInt32)SizeAll,
                        (uint)OriginaterCode.ChkDingTest,
                        TestItem,
                        (UInt32)SizeHead,
                        fs);

            /////////////////// Header ///////////////////////
            // write the header state byte
            binaryLog.WriteByte(m_Status, fs);

            // write a tag
            binaryLog.WriteByte(m_StepResult.TestStopFlag, fs);

            // write test start/end time
            binaryLog.WriteDateTime(m_StepResult.TestStartTime, fs); // test start time
            binaryLog.WriteDateTime(m_StepResult.TestEndTime, fs); // test end time

            // write a test result
            binaryLog.WriteByte((byte)rslt, fs); // test result1 : rslt value

            // ErrCodeOption is parsed as hex into a UInt16, so it must hold at most four hex
            // digits: the step byte plus the result byte.
            UInt16 m_uiErrCode = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            binaryLog.WriteUInt16(m_uiErrCode, fs);

            binaryLog.WriteUInt32(uiResultStatus, fs);
            // The step name takes a fixed 30 characters, so the decoder reads a known width.
            binaryLog.WriteStrToChars(m_StepNameDisplay, 30, fs);
            /////////////////// Header ///////////////////////

            SizeHead = fs.Position - iPosition;
            #endregion

            #region binary log content
            //////////////////  Step Besic Info  /////////////////////////

            UInt32 sizeStep = 24;
            binaryLog.WriteUInt32(sizeStep, fs); //Struct Size

            binaryLog.WriteUInt32(m_uiCylRange, fs);
            binaryLog.WriteUInt32(m_uiCylBoundary, fs);
            binaryLog.WriteUInt32(m_uiSecRange, fs);
            binaryLog.WriteUInt32(m_uiSecBoundary, fs);

            // Defect records: the count, then each record's flag, LBA, cylinder, head, sector and
            // PSN.
            binaryLog.WriteUInt32((UInt32)(m_DefectList.Count), fs);	//Write DefectList

            UInt64 tempUint64;
            UInt32 tempUint32;

            CHSRecord TempRec;

            for (int i = 0; i < m_DefectList.Count; i++)
            {
                TempRec = ((CHSRecord)(m_DefectList[i]));
                binaryLog.WriteByte(TempRec.btFlg, fs);		//CHSRecord btFlg

                tempUint64 = TempRec.ulLBA;
                binaryLog.WriteUInt64(tempUint64, fs);		//CHSRecord ulLBA

                tempUint64 = TempRec.ulCyl;
                binaryLog.WriteUInt64(tempUint64, fs);		//CHSRecord ulCyl

                binaryLog.WriteByte(TempRec.btHd, fs);		//CHSRecord btHd

                tempUint32 = TempRec.uiSct;
                binaryLog.WriteUInt32(tempUint32, fs);		//CHSRecord uiSct

                tempUint32 = TempRec.uiPSN;
                binaryLog.WriteUInt32(tempUint32, fs);		//CHSRecord uiPSN

            }

            // G-list entries: the count, then each spare as LBA, cylinder, head, sector and PSN,
            // then the bad spare with the same fields except PSN.
            binaryLog.WriteUInt32((UInt32)(m_GListEntry.Count), fs);	//Write GList entries

            for (int i = 0; i < m_GListEntry.Count; i++)
            {
                TempRec = m_GListEntry[i].Spare;

                tempUint64 = TempRec.ulLBA;
                binaryLog.WriteUInt64(tempUint64, fs);		//CHSRecord ulLBA

                tempUint64 = TempRec.ulCyl;
                binaryLog.WriteUInt64(tempUint64, fs);		//CHSRecord ulCyl

                binaryLog.WriteByte(TempRec.btHd, fs);		//CHSRecord btHd

                tempUint32 = TempRec.uiSct;
                binaryLog.WriteUInt32(tempUint32, fs);		//CHSRecord uiSct

                tempUint32 = TempRec.uiPSN;
                binaryLog.WriteUInt32(tempUint32, fs);		//CHSRecord uiPSN


                TempRec = m_GListEntry[i].BadSpare;

                tempUint64 = TempRec.ulLBA;
                binaryLog.WriteUInt64(tempUint64, fs);		//CHSRecord ulLBA

                tempUint64 = TempRec.ulCyl;
                binaryLog.WriteUInt64(tempUint64, fs);		//CHSRecord ulCyl

                binaryLog.WriteByte(TempRec.btHd, fs);		//CHSRecord btHd

                tempUint32 = TempRec.uiSct;
                binaryLog.WriteUInt32(tempUint32, fs);		//CHSRecord uiSct
            }

            // Ding runs: the run count, then each run's length and every record's LBA, cylinder,
            // head, sector and PSN; flags are not stored.
            binaryLog.WriteUInt32((UInt32)(m_DingList.Count), fs);	//Write Ding List
            for (int i = 0; i < m_DingList.Count; i++)
            {
                binaryLog.WriteUInt32((UInt32)m_DingList[i].Length, fs);
                for (int j = 0; j < m_DingList[i].Length; j++)
                {
                    tempUint64 = m_DingList[i][j].ulLBA;
                    binaryLog.WriteUInt64(tempUint64, fs);		//CHSRecord ulLBA

                    tempUint64 = m_DingList[i][j].ulCyl;
                    binaryLog.WriteUInt64(tempUint64, fs);		//CHSRecord ulCyl

                    binaryLog.WriteByte(m_DingList[i][j].btHd, fs);		//CHSRecord btHd

                    tempUint32 = m_DingList[i][j].uiSct;
                    binaryLog.WriteUInt32(tempUint32, fs);		//CHSRecord uiSct

                    tempUint32 = m_DingList[i][j].uiPSN;
                    binaryLog.WriteUInt32(tempUint32, fs);		//CHSRecord uiPSN
                }

            }
            // The verdict closes the record and is the last field DecodeBinFile reads.
            binaryLog.WriteBool(m_JudgeResult, fs);     //Test Pass or Fail

            //////////////////  Step Besic Info  /////////////////////////
            #endregion

            #region calculate content length
            // re-calc length
            SizeAll = fs.Position - iPosition;

            // write length into header
            binaryLog.SaveLogHeaderUpDate((UInt32)SizeAll,
                        (uint)OriginaterCode.ChkDingTest,
                        TestItem,
                        (UInt32)SizeHead,
                        fs);
            #endregion

            // The stream is closed only on normal completion; an exception from any write above
            // leaves it to the runtime.
            fs.Close();
            #endregion
        }

        public override UInt32 DecodeBinFile(FileStream fs,
            UInt32 uiSizeAll,
            UInt32 uiRev,
            UInt32 uiSizeHead,
            UInt32 uiOrig)
        {
            // Reads back a record written by SaveBinaryLog in the same field order, refilling this
            // object's state. Nothing is read when fewer than uiSizeAll bytes remain, and the
            // method returns 0 in both cases.
            UInt32 rslt = 0;

            #region FileStream the binary log of result

            BinaryLogFile binaryLog = new BinaryLogFile();

            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                //¨È¤á¸ê°T«Ø¿ï
                m_Status = binaryLog.ReadByte(fs);

                m_StepResult.TestStopFlag = binaryLog.ReadByte(fs);
                m_StepResult.TestStartTime = binaryLog.ReadDateTime(fs);
                m_StepResult.TestEndTime = binaryLog.ReadDateTime(fs);
                m_iRsltCode = binaryLog.ReadByte(fs);
                // ErrCodeOption is restored as four hex digits, the step-plus-result form that
                // SaveBinaryLog wrote.
                m_StepResult.ErrCodeOption = ((UInt16)binaryLog.ReadUInt16(fs)).ToString("X4");
                uiResultStatus = binaryLog.ReadUInt32(fs);
                m_StepNameDisplay = binaryLog.ReadCharsToStr(30, fs);

                UInt32 sizeStep = binaryLog.ReadUInt32(fs);

                m_uiCylRange = binaryLog.ReadUInt32(fs);
                m_uiCylBoundary = binaryLog.ReadUInt32(fs);
                m_uiSecRange = binaryLog.ReadUInt32(fs);
                m_uiSecBoundary = binaryLog.ReadUInt32(fs);

                UInt32 count = binaryLog.ReadUInt32(fs);
                CHSRecord TempRec = new CHSRecord();

                for (int i = 0; i < count; i++)
                {
                    TempRec = new CHSRecord();

                    TempRec.btFlg = binaryLog.ReadByte(fs);		//CHSRecord btFlg
                    TempRec.ulLBA = binaryLog.ReadUInt64(fs);		//CHSRecord ulLBA
                    TempRec.ulCyl = binaryLog.ReadUInt64(fs);		//CHSRecord ulCyl
                    TempRec.btHd = binaryLog.ReadByte(fs);		//CHSRecord btHd
                    TempRec.uiSct = binaryLog.ReadUInt32(fs);		//CHSRecord uiSct
                    TempRec.uiPSN = binaryLog.ReadUInt32(fs);		//CHSRecord uiPSN

                    // Each defect record is appended to both m_DefectList and m_GList, after any
                    // entries they already hold.
                    m_DefectList.Add(TempRec);
                    m_GList.Add(TempRec);
                }

                count = binaryLog.ReadUInt32(fs);
                RDM_Entry TempEntry = new RDM_Entry();

                for (int i = 0; i < count; i++)
                {
                    TempEntry = new RDM_Entry();
                    TempEntry.Reset();

                    // G-list entry i takes defect record i as its Defect when one exists, pairing
                    // them by position.
                    if (i < m_DefectList.Count)
                    {
                        TempEntry.Defect = (CHSRecord)(m_DefectList[i]);
                    }

                    TempEntry.Spare.ulLBA = binaryLog.ReadUInt64(fs);		//CHSRecord ulLBA
                    TempEntry.Spare.ulCyl = binaryLog.ReadUInt64(fs);		//CHSRecord ulCyl
                    TempEntry.Spare.btHd = binaryLog.ReadByte(fs);		//CHSRecord btHd
                    TempEntry.Spare.uiSct = binaryLog.ReadUInt32(fs);		//CHSRecord uiSct
                    TempEntry.Spare.uiPSN = binaryLog.ReadUInt32(fs);		//CHSRecord uiPSN
                    TempEntry.BadSpare.ulLBA = binaryLog.ReadUInt64(fs);	//CHSRecord ulLBA
                    TempEntry.BadSpare.ulCyl = binaryLog.ReadUInt64(fs);	//CHSRecord ulCyl
                    TempEntry.BadSpare.btHd = binaryLog.ReadByte(fs);	//CHSRecord btHd
                    TempEntry.BadSpare.uiSct = binaryLog.ReadUInt32(fs);	//CHSRecord uiSct

                    m_GListEntry.Add(TempEntry);
                }

                // Ding runs are rebuilt with each flag left at the new record's default, since the
                // log holds no flags for them.
                m_DingList = new List<CHSRecord[]>();
                int iSecCount = 0;
                count = binaryLog.ReadUInt32(fs);
                for (int i = 0; i < count; i++)
                {
                    iSecCount = (int)binaryLog.ReadUInt32(fs);
                    CHSRecord[] tempDingList = new CHSRecord[iSecCount];
                    m_DingList.Add(tempDingList);

                    for (int j = 0; j < iSecCount; j++)
                    {
                        m_DingList[i][j] = new CHSRecord();
                        m_DingList[i][j].ulLBA = binaryLog.ReadUInt64(fs);		//CHSRecord ulLBA
                        m_DingList[i][j].ulCyl = binaryLog.ReadUInt64(fs);		//CHSRecord ulCyl
                        m_DingList[i][j].btHd = binaryLog.ReadByte(fs);		//CHSRecord btHd
                        m_DingList[i][j].uiSct = binaryLog.ReadUInt32(fs);		//CHSRecord uiSct
                        m_DingList[i][j].uiPSN = binaryLog.ReadUInt32(fs);		//CHSRecord uiPSN
                    }
                }
                // Restores the verdict last, matching the end of the record.
                m_JudgeResult = binaryLog.ReadBool(fs);

                /////////////////// content ///////////////////////
            }

            #endregion

            return rslt;
        }

        #region Definitions
        /// <summary>GetDefectMap results besides 0 (pass).</summary>
        private enum eSTS
        {
            BUSY = 2,
            CAP_HAVE_CHANGE = 5,    // model not covered by the defect map reader
        }

        private enum eTEST_RESULT
        {
            /// <summary>
            /// Verdict codes kept in rslt and written as one byte to the binary log.
            /// </summary>
            PASS = 1,
            ATTENSION = 2,
            FAIL = 3,
        }

        /// <summary>Result byte appended to ErrCodeOption.</summary>
        private enum eERR_CODE : byte
        {
            /// <summary>
            /// Each value becomes the second byte of ErrCodeOption, as two hex digits appended
            /// after the step number.
            /// </summary>
            Ding_not_found = 0x00,
            Ding_list_found = 0x01,
            CommandFail = 0x02,
            CommandBusy = 0x03,
            NowInAttension = 0x04,
            BedScreen = 0x05,
            Undefined = 0x06,
        }
        #endregion
    }
}
