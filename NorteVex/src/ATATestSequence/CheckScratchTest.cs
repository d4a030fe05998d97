/*
 * Counts scratches on the media. Defect records from the primary list and the SMART event log are
 * combined, then grouped into runs that are close in cylinder, then close in sector within each
 * group (wrapping at the zone's sector count), then close in cylinder again. Each final run with
 * enough records that spans more than one cylinder counts as one scratch. ExcuteCHECKSCRATCHTEST
 * drives the sequence, steps m_Progress for GetProgress, and maps the outcome to a UI result code.
 * GetScratchList needs a non-empty list and reads the zone data itself.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// CheckScratchTest の概要の説明です。
    /// </summary>
    public class CheckScratchTest : ATATests
    {
        /// <summary>
        /// UI result code, copied to m_iRsltCode at the end of a run.
        /// </summary>
        private int rslt = 0;

        /// <summary>
        /// Combined defect records for one run; the list is rebuilt on each ExcuteCHECKSCRATCHTEST
        /// call.
        /// </summary>
        private ArrayList m_GList;

        /// <summary>
        /// Scratch total from GetScratchList, which adds to it and does not clear it.
        /// </summary>
        public UInt32 m_uiScratchCnt = 0;
        /// <summary>
        /// Largest cylinder distance between sorted neighbours that still counts as close; a
        /// boundary field is the minimum number of close pairs a run needs.
        /// </summary>
        public UInt32 m_uiCylRange = 0;
        public UInt32 m_uiCylBoundary = 0;
        /// <summary>
        /// Sector range and boundary, with the same roles as the cylinder pair but checked through
        /// CheckSectorRange.
        /// </summary>
        public UInt32 m_uiSecRange = 0;
        public UInt32 m_uiSecBoundary = 0;

        public CheckScratchTest(NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO, NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;

            InitParam();
        }

        /// <summary>
        /// Reports the last step value set by ExcuteCHECKSCRATCHTEST: 0.1, 0.3, 0.5, 0.8 and 1.0.
        /// </summary>
        public override double GetProgress()
        {
            double CurrentValue = m_Progress;
            double ProgressValue;

            lock (this)
            {
                ProgressValue = CurrentValue;
            }

            return ProgressValue;
        }

        public override int RunThread()
        {
            return ExcuteCHECKSCRATCHTEST();
        }

        /// <summary>
        /// ExcuteCHECKSCRATCHTEST overwrites these with fixed values before each scratch search.
        /// </summary>
        public void SetScratchParameter(UInt32 uiCylRange, UInt32 uiCylBLine, UInt32 uiSecRange, UInt32 uiSecBLine)
        {
            m_uiCylRange = uiCylRange;
            m_uiCylBoundary = uiCylBLine;
            m_uiSecRange = uiSecRange;
            m_uiSecBoundary = uiSecBLine;
        }

        /// <summary>
        /// ScratchTest Execute function
        /// </summary>
        /// <returns>result (Passed = 0, Error = != 0)</returns>
        /// <remarks>If test has on error, test result code is not equal to zero.</remarks>
        public int ExcuteCHECKSCRATCHTEST()
        {
            // Returns 0 for no scratch, 1 for scratches or a zone read failure, and 2 for a busy
            // drive; any other status from GetStatus is returned unchanged.
            int iRet = (int)0;
            string strLog = "";
            m_GList = new ArrayList();
            ArrayList alScratch = new ArrayList();
            int iScratchType = 0;
            int iScratchCnt = 0;
            ATAIdentify atacmd_Identify = new ATAIdentify(m_diTest, ref m_alCommandLIst);
            iRet = atacmd_Identify.GetStatus(ref m_ptAtaIO);
            if (iRet == 2)
            {
                strLog = "      Busy Time Out.\r\n";
                m_StepResult.TestStopFlag = (int)0x0000;
                m_StepResult.ErrCode = (int)0x0003;
                rslt = (int)UIMessage.TimeOut;
            }
            // Any status other than PASS skips the whole defect search.
            if (iRet == (int)RETSTS.PASS)
            {
                m_Progress = 0.1;
                CheckDefectMapTest acCDM = new CheckDefectMapTest(m_diTest, m_ptAtaIO, ref m_Hddinfo);
                // A failed P-list read is not an error; the search goes on with whatever records
                // were gathered.
                if (acCDM.GetDefectMap((int)DefectType.Primary) == (int)RETSTS.PASS)
                {//Get P-List
                    if (acCDM.m_DefectList.Count > 0)
                    {
                        m_GList.AddRange(acCDM.m_DefectList);
                    }
                }
                acCDM = null;
                m_Progress = 0.3;
                // SMART event log records are added the same way, and a failed read or a null list
                // is simply skipped.
                SMARTRDERRLOG acEvtLog = new SMARTRDERRLOG(m_diTest, m_ptAtaIO, m_Hddinfo);
                if (acEvtLog.ReadEventLog() == (int)RETSTS.PASS)
                {//Get SMART EventLog
                    if (acEvtLog.alEvtLogSCodeList != null)
                    {
                        // Flagged records are removed before merging, so they never take part in
                        // clustering.
                        RemoveErrorLog(ref acEvtLog.alEvtLogSCodeList);
                        if (acEvtLog.alEvtLogSCodeList.Count > 0)
                        {
                            m_GList.AddRange(acEvtLog.alEvtLogSCodeList);
                        }
                    }
                }
                acEvtLog = null;
                m_Progress = 0.5;
                // GetScratchList reads InputList[0], so it is called only when there is at least
                // one record.
                if (m_GList.Count > 0)
                {
                    // Cylinder range 5 and boundary 10, sector range 5 and boundary 10: a run
                    // needs at least 10 close pairs, which is 11 records, each within 5 of its
                    // neighbour.
                    SetScratchParameter((UInt32)5, 10, 5, 10);
                    iScratchCnt += GetScratchList(m_GList, ref alScratch, ref iScratchType);
                }
                // Any scratch found, or a failed zone read, sets iRet to 1, and the result mapping
                // below then reports the step as Fail.
                if (iScratchCnt > 0)
                {
                    strLog += "       ScratchCount : " + iScratchCnt.ToString("") + "\r\n";
                    iRet = 1;
                    if (m_GList.Count <= 0x9)
                    {
                        rslt = (int)UIMessage.SemiSummary;
                    }
                    else if (m_GList.Count >= 0xA)
                    {
                        rslt = (int)UIMessage.FullSummary;
                    }
                }
                else if (iScratchCnt < 0)
                {
                    strLog += "       Zone Information Read Fail\r\n";
                    iRet = 1;
                }
                else
                {
                    strLog += "       Scratch Not Found\r\n";
                }
            }
            m_Progress = 0.8;

            // Final mapping: 1 becomes Fail with stop flag 1 and ErrCode set to the Fail code, 2
            // becomes Fail with ErrCode 3, and STOP becomes TimeOut.
            if (iRet == (int)RETSTS.PASS)
            {
                rslt = (int)UIMessage.Pass;
            }
            else if (iRet == 1)
            {
                rslt = (int)UIMessage.Fail;
                m_StepResult.TestStopFlag = (int)0x0001;
                m_StepResult.ErrCode = rslt;
            }
            else if (iRet == 2)
            {
                strLog = "      Busy Time Out.\r\n";
                m_StepResult.TestStopFlag = (int)0x0000;
                m_StepResult.ErrCode = (int)0x0003;
                rslt = (int)UIMessage.Fail;
            }
            else if (iRet == (int)RETSTS.STOP)
            {
                rslt = (int)UIMessage.TimeOut;
            }
            // The outcome's log text is appended once, after the mapping.
            m_strErrMsg.Append(strLog);
            m_Progress = 1.0;
            m_iRsltCode = rslt;
            return iRet;
        }

        /// <summary>
        /// Remove Error Log
        /// </summary>
        /// <param name="alEvtList">ArrayList of event log</param>
        /// <returns></returns>
        /// <remarks></remarks>
        private void RemoveErrorLog(ref ArrayList alEvtList)
        {
            if (alEvtList != null)
            {
                for (int iLp = 0; iLp < alEvtList.Count; iLp++)
                {
                    // Every element is cast to CHSRecord, so the list must hold only that type.
                    if (((CHSRecord)alEvtList[iLp]).btFlg == 0x8)
                    {
                        // RemoveAt shifts the next record into index iLp, so iLp-- makes the loop
                        // check that index again; two flagged records in a row are both removed.
                        alEvtList.RemoveAt(iLp);
                        iLp--;
                    }
                }
            }
        }


        /// <summary>
        /// If defects gather within the set cylinder and sector ranges, these defects are registered in a list
        /// </summary>
        /// <param name="InputList"></param>
        /// <param name="ResultList">not Use</param>
        /// <param name="ScratchType">not Use</param>
        /// <returns>ScratchCount</returns>
        /// <remarks>not Use ResultList and ScratchType</remarks>
        public int GetScratchList(ArrayList InputList, ref ArrayList ResultList, ref int ScratchType)
        {
            // Each of the three passes walks adjacent pairs of a sorted list, adds the earlier
            // record to the open run, and counts close pairs. When a pair is not close, the open
            // run is kept if its count reaches the boundary, and a new run starts.
            int iRet = 0;
            ZoneInfo ziData = new ZoneInfo();

            CZoneInformation acZoneInfo = new CZoneInformation(m_diTest, m_ptAtaIO, m_Hddinfo);
            // Without zone data the sector wrap-around cannot be worked out, so the zone read's
            // error code is returned negated, where it is not taken for a count.
            iRet = acZoneInfo.GetZoneInformation(ref ziData);
            if (iRet == (int)RETSTS.PASS)
            {
                DiskPlot dpDiskPlot = new DiskPlot(ziData);
            }
            else
            {
                return -iRet;
            }
            CHSRecComparer CompTrack;
            CompTrack = new CHSRecComparer();
            CompTrack.Key = CHSRecComparer.SortKey.CHS;
            // InputList itself is sorted in place with the CHS key, so records compared as
            // neighbours are adjacent in that order.
            InputList.Sort(CompTrack);

            ArrayList alCylList = new ArrayList();
            ArrayList alScratchList = new ArrayList();
            CHSRecord chsRec, chsNextRec;
            // Both start at the first record, so chsNextRec is defined even for a one-record list;
            // then no pair is checked and nothing is kept unless the boundary is 0.
            chsRec = (CHSRecord)InputList[0];
            chsNextRec = (CHSRecord)InputList[0];
            Int32 i32CylCnt = 0;
            // Example: 12 records, each within 5 cylinders of the previous one, then one 20
            // cylinders away. At the gap the run holds records 0 to 11 with 11 close pairs; 11 >=
            // 10, so the 12-record group is kept.
            for (int iLp = 1; iLp < InputList.Count; iLp++)
            {
                chsRec = (CHSRecord)InputList[iLp - 1];
                chsNextRec = (CHSRecord)InputList[iLp];
                alScratchList.Add(chsRec);

                if (Math.Abs((long)(chsRec.ulCyl - chsNextRec.ulCyl)) <= m_uiCylRange)
                {
                    i32CylCnt += 1;
                }
                else
                {
                    if (i32CylCnt >= m_uiCylBoundary)
                    {
                        alCylList.Add(alScratchList.Clone());
                    }
                    alScratchList.Clear();
                    i32CylCnt = 0;
                }
            }
            // The last run is still open after the loop and lacks its final record, so chsNextRec
            // is added before the run is kept.
            if (i32CylCnt >= m_uiCylBoundary)
            {
                alScratchList.Add(chsNextRec);
                alCylList.Add(alScratchList.Clone());
            }
            alScratchList.Clear();

            ArrayList alList = new ArrayList();
            Int32 i32SecCnt = (int)0;
            // Second pass: inside each cylinder group, records are re-sorted by the CHSSec key and
            // split into runs whose neighbours lie within m_uiSecRange sectors.
            for (int i = 0; i < alCylList.Count; i++)
            {
                ArrayList alCylInputList = new ArrayList();
                ArrayList alCylSecList = new ArrayList();
                alCylInputList.AddRange((ArrayList)alCylList[i]);
                // The same comparer is shared by all passes, so its key must be set before every
                // sort.
                CompTrack.Key = CHSRecComparer.SortKey.CHSSec;
                alCylInputList.Sort(CompTrack);

                i32SecCnt = (int)0;
                for (int iLp = 1; iLp < alCylInputList.Count; iLp++)
                {//Check in Cylinder
                    chsRec = (CHSRecord)alCylInputList[iLp - 1];
                    chsNextRec = (CHSRecord)alCylInputList[iLp];
                    alScratchList.Add(chsRec);

                    // Closeness is judged on the pair in sorted order, using the zone of the later
                    // record.
                    uint ret = CheckSectorRange(ref ziData, m_uiSecRange, ref chsRec, ref chsNextRec);
                    if (ret == 0)
                    {
                        i32SecCnt += 1;
                    }
                    else
                    {
                        if (i32SecCnt >= m_uiSecBoundary)
                        {
                            alCylSecList.Add(alScratchList.Clone());
                        }
                        alScratchList.Clear();
                        i32SecCnt = 0;
                    }
                }
                // The first and last runs may be one run that crosses the sector wrap. If the last
                // record lies within range of the first run's first record, the open tail is
                // merged into the first run, and an empty tail adds only the last record.
                if (alCylSecList.Count > 0)
                {//Check Track on Cylinder
                    ArrayList alAddScratchList = new ArrayList();
                    alAddScratchList.AddRange((ArrayList)alCylSecList[0]);
                    CHSRecord chsRecTgt = (CHSRecord)alAddScratchList[0];

                    uint ret = CheckSectorRange(ref ziData, m_uiSecRange, ref chsNextRec, ref chsRecTgt);
                    if (ret == 0)
                    {
                        if (i32SecCnt == 0)
                        {
                            alAddScratchList.Add(chsNextRec);
                        }
                        else
                        {
                            alAddScratchList.AddRange(alScratchList);
                        }
                        alCylSecList.RemoveAt(0);
                        alCylSecList.Insert(0, alAddScratchList.Clone());
                        alAddScratchList.Clear();
                    }
                    else if (i32SecCnt >= m_uiSecBoundary)
                    {
                        // Otherwise the open tail is kept on its own when it is long enough, with
                        // its last record added.
                        alScratchList.Add(chsNextRec);
                        alCylSecList.Add(alScratchList.Clone());
                    }
                }
                else if (i32SecCnt >= m_uiSecBoundary)
                {
                    // When no earlier run was kept in this group, only the tail can be kept.
                    alScratchList.Add(chsNextRec);
                    alCylSecList.Add(alScratchList.Clone());
                }

                // Sector runs from all cylinder groups are pooled for the third pass.
                alList.AddRange(alCylSecList);
                alCylSecList.Clear();
                alScratchList.Clear();
            }
            alCylList.Clear();
            alScratchList.Clear();

            // Third pass: each sector run is re-sorted by CHS and split by cylinder again. A run
            // counts only if its first record's cylinder differs from chsRec's, so a cluster on a
            // single cylinder is not a scratch.
            for (int i = 0; i < alList.Count; i++)
            {//Check in Track
                ArrayList alInputList = new ArrayList();
                alInputList.AddRange((ArrayList)alList[i]);
                CompTrack.Key = CHSRecComparer.SortKey.CHS;
                alInputList.Sort(CompTrack);

                i32CylCnt = 0;
                for (int iLp = 1; iLp < alInputList.Count; iLp++)
                {
                    chsRec = (CHSRecord)alInputList[iLp - 1];
                    chsNextRec = (CHSRecord)alInputList[iLp];
                    alScratchList.Add(chsRec);
                    if (Math.Abs((long)(chsRec.ulCyl - chsNextRec.ulCyl)) <= m_uiCylRange)
                    {
                        i32CylCnt += 1;
                    }
                    else
                    {
                        if (i32CylCnt >= m_uiCylBoundary)
                        {
                            CHSRecord chsRecTgt = (CHSRecord)alScratchList[0];
                            if (chsRecTgt.ulCyl != chsRec.ulCyl)
                            {
                                alCylList.Add(alScratchList.Clone());
                                m_uiScratchCnt += 1;
                            }
                        }
                        alScratchList.Clear();
                        i32CylCnt = 0;
                    }
                }
                if (i32CylCnt >= m_uiCylBoundary)
                {
                    alScratchList.Add(chsNextRec);
                    CHSRecord chsRecTgt = (CHSRecord)alScratchList[0];
                    if (chsRecTgt.ulCyl != chsRec.ulCyl)
                    {
                        alCylList.Add(alScratchList.Clone());
                        m_uiScratchCnt += 1;
                    }
                }
                alInputList.Clear();
                alScratchList.Clear();
            }
            alScratchList.Clear();

            // The field total is returned, so repeated calls on one instance keep adding to it.
            return (int)m_uiScratchCnt;
        }

        /// <summary>
        /// Check whether the sector of NextRec lies within Range sectors of CurRec on the track
        /// </summary>
        /// <param name="ziData">Zone information</param>
        /// <param name="Range">Sector range</param>
        /// <param name="CurRec">Current record</param>
        /// <param name="NextRec">Next record</param>
        /// <returns>0 = in range, 1 = out of range</returns>
        public uint CheckSectorRange(ref ZoneInfo ziData, UInt32 Range, ref CHSRecord CurRec, ref CHSRecord NextRec)
        {
            // Two inclusive windows are tested: MaxTrg..MaxSct at or above the current sector, and
            // MinTrg..MinSct at or below it. Near either end of the zone's sector count, one
            // window moves to the other end using unsigned wrap-around.
            UInt32 uiret = 0;
            DiskPlot dpDiskPlot = new DiskPlot(ziData);
            // The zone comes from NextRec's cylinder; a cylinder outside every zone counts as out
            // of range.
            int iZnNo = dpDiskPlot.GetZoneNow(NextRec.ulCyl);
            if (iZnNo < 0)
            {
                uiret = 1;
                return uiret;
            }
            UInt32 EndSct = ziData.uiNumPhySct[iZnNo];
            UInt32 BegSct = 0;
            UInt32 MaxSct = CurRec.uiSct + Range;
            UInt32 MaxTrg = CurRec.uiSct;
            UInt32 MinSct = CurRec.uiSct;
            UInt32 MinTrg = CurRec.uiSct - Range;
            // Example: 100 sectors, current 98, range 5: MaxSct is 103 > 100, so it becomes 0 + 3
            // - 1 = 2, giving windows 0..2 and 93..100.
            if (MaxSct > EndSct)
            {
                MaxSct = BegSct + (MaxSct - EndSct) - 1;
                MaxTrg = BegSct;
                MinSct = EndSct;
                MinTrg = CurRec.uiSct - Range;
            }
            else if (CurRec.uiSct < BegSct + Range)
            {
                // Example: 100 sectors, current 2, range 5: MinTrg first wraps to 2^32 - 3, then
                // 100 + that - 1 wraps to 96, giving windows 0..7 and 96..100.
                MaxSct = CurRec.uiSct + Range;
                MaxTrg = BegSct;
                MinSct = EndSct;
                MinTrg = EndSct + (MinTrg - BegSct) - 1;
            }

            // Both bounds are inclusive on each window.
            if ((NextRec.uiSct <= MaxSct && NextRec.uiSct >= MaxTrg) ||
                (NextRec.uiSct <= MinSct && NextRec.uiSct >= MinTrg))
            {
                uiret = 0;
            }
            else
            {
                uiret = 1;
            }
            return uiret;
        }

        #region Definitions
        /// <summary>Defect list read by CheckDefectMapTest.GetDefectMap (PT_PLIST).</summary>
        private enum DefectType
        {
            Primary = PT_PLIST,
        }
        #endregion
    }
}
