/*
 * Reads a drive's G-list and P-list with SCSI read-defect commands, checks the G-list size against
 * a limit, and records the outcome as log text, a binary log record and a CSV field. SetParameters
 * picks the lists and the limit. RunThread calls ExcuteCheckDefectMap, which runs GetDefectData,
 * then GetDefectMapLog and SaveBinaryLog. GetDefectData fills m_GList and m_PList through
 * DecodeDefectData and GetPhysicalFormat, appends both to m_DefectList, and moves m_Progress,
 * which GetProgress reads under a lock from another thread. DecodeBinFile reads back the record
 * layout that SaveBinaryLog writes.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using System.IO;
using SelviNor;
using NorteVex.Common;

namespace NorteVex.SCSITestSequence
{
    public class SCSIDefectData : SCSITests
    {
        /// <summary>ErrorStepCode and record type of the defect data step.</summary>
        public enum TestStepCode : uint
        {
            H010X_DEFECT = 0xF260,
        }

        /// <summary>
        /// Combined CHSRecord list, with G entries first and then P entries, in the order
        /// GetDefectData appends them; GetDefectData appends without clearing, DecodeBinFile
        /// replaces it, and both the text table and the binary records walk it.
        /// </summary>
        public ArrayList m_DefectList;
        /// <summary>
        /// G entries decoded from the G-list read; ExcuteCheckDefectMap compares the limit with
        /// this list's Count, not with m_GListCount.
        /// </summary>
        public ArrayList m_GList;
        public ArrayList m_PList;

        /// <summary>
        /// Running count of decoded entries; GetDefectMapLog prints the entry table only when it is
        /// above zero.
        /// </summary>
        private ulong m_ListCount;
        /// <summary>
        /// List selector after SetParameters maps the raw option: 1 reads G, 2 reads P, 3 reads
        /// both.
        /// </summary>
        public byte m_GorPList;
        private byte m_EnaPrintList;
        /// <summary>
        /// Transfer length passed to both read-defect commands.
        /// </summary>
        public uint m_uiTransByte;
        /// <summary>
        /// Defect limit written to the binary log; a value of 0 means no limit check.
        /// </summary>
        public double m_SpecVal;
        /// <summary>
        /// GetDefectData first sets these from the decoded lists, then replaces them with the
        /// extended-command counts when those commands succeed.
        /// </summary>
        private uint m_GListCount;
        private uint m_PListCount;

        /// <summary>
        /// Stores the I/O objects, runs InitParam and creates empty lists; SetParameters must still
        /// run before ExcuteCheckDefectMap, because m_SpecList is created there.
        /// </summary>
        public SCSIDefectData(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            Console.WriteLine(m_Hddinfo.SerialNo + "_[ Start Defect Class ]");

            InitParam();

            m_DefectList = new ArrayList();
            m_GList = new ArrayList();
            m_PList = new ArrayList();

            m_uiTransByte = 0xffff;
        }

        /// <summary>
        /// Leaves every field unset, so a subclass such as SCSIDefectDataSecond must assign the I/O
        /// objects and create the lists itself.
        /// </summary>
        public SCSIDefectData()
        {
        }

        public override double GetProgress()
        {
            double dRet = 0;

            // With both lists, m_Progress steps through 0.25, 0.5, 0.75 and 1 while RunThread
            // works; with one list it goes 0.5 then 1.
            lock (this) //ASYNC
            {
                dRet = m_Progress;
            }

            return dRet;
        }

        public override int RunThread()
        {
            int iRet = 0;

            Console.WriteLine(m_Hddinfo.SerialNo + "_[ Defect RunThread Start ]");
            // Returns the command status from ExcuteCheckDefectMap (0 or 1 from GetDefectData);
            // the pass/fail code goes to m_iRsltCode instead.
            iRet = ExcuteCheckDefectMap();
            Console.WriteLine(m_Hddinfo.SerialNo + "_[ Defect RunThread End ]");
            return iRet;
        }

        public override void SetParameters(TestConditionStruct TestCondition)
        {
            m_SpecList = new ArrayList();

            // Maps the raw option to the selector: 0→1 (G), 1→3 (both), 2→2 (P), and any other
            // value→1. For example, option 1 reads both lists.
            m_GorPList = (byte)TestCondition.TestOption1;
            m_SpecList.Add(TestCondition.TestOption2);
            m_EnaPrintList = (byte)TestCondition.TestOption3;

            if (m_GorPList == 0)
            {
                m_GorPList = 1;
            }
            else if (m_GorPList == 1)
            {
                m_GorPList = 3;
            }
            else if (m_GorPList == 2)
            {
                m_GorPList = 2;
            }
            else
            {
                m_GorPList = 1;
            }

            m_uiTransByte = 0xffff;
        }

        public virtual int ExcuteCheckDefectMap()
        {
            int iRet = 0;
            int iStatus;
            double dSpcVl;

            #region Test Result Date initial

            m_StepResult.TestStartTime = DateTime.Now;
            m_StepResult.ErrorStepCode = (uint)TestStepCode.H010X_DEFECT;
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new ArrayList();
            #endregion

            // m_SpecList[0] is TestOption2 from SetParameters; 0 turns the limit check off.
            dSpcVl = (double)Convert.ToDouble(m_SpecList[0]);
            this.m_SpecVal = dSpcVl;

            // GetDefectData returns 0 when every read-defect command it issued succeeded, and 1 at
            // the first failure.
            iStatus = GetDefectData(m_GorPList);
            if (iStatus == 0)
            {
                //Defect List Specification
                if (dSpcVl != 0)
                {
                    // Only G entries count, even when both lists are read. With a limit of 50, 50
                    // G entries set ErrCode 0x74, stop flag 1 and result 3, while 49 entries pass
                    // with result 1.
                    if (m_GList.Count >= dSpcVl)
                    {
                        m_StepResult.ErrCode = 0x74;
                        m_StepResult.TestStopFlag = 1;
                        iRet = 3;
                    }
                    else
                    {
                        m_StepResult.ErrCode = 0;
                        m_StepResult.TestStopFlag = 0;
                        iRet = 1;
                    }
                }
                else
                {
                    iRet = 1;
                }
            }
            else if (iStatus == 1) // CMD Fail
            {
                // A failed command records ErrCode 3 and main code 1552 but leaves the stop flag
                // at 0 and the result at 1.
                m_StepResult.TestStopFlag = 0;
                m_StepResult.ErrCode = 3;
                m_StepResult.ErrCodeL10_main = 1552;
                iRet = 1;
            }
            else
            {
                m_StepResult.ErrCodeL10_main = 1553;
                m_StepResult.TestStopFlag = 0;
                m_StepResult.ErrCode = 0;
                iRet = 1;
            }

            // The text is appended in every case; on failure GetDefectMapLog returns only its one
            // failure line.
            m_strErrMsg.Append(GetDefectMapLog(iStatus));
            // SaveBinaryLog writes this status as the first byte after the header.
            m_Status = (byte)iStatus;

            #region Test Result Decision

            m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
            #endregion

            m_StepResult.TestEndTime = DateTime.Now;

            // Runs after TestEndTime is set because both times go into the record.
            SaveBinaryLog();
            m_iRsltCode = iRet;
            return iStatus;
        }

        /// <summary>
        /// Reads the G list, then the P list, as the type asks. Returns 1 at the first failed read,
        /// which skips the remaining reads and the count queries and leaves m_Progress where it
        /// stood. After both reads succeed, it queries the extended counts, whose failures do not
        /// change the return value.
        /// </summary>
        public int GetDefectData(byte btDefectType) //1=GLIST 2=PLIST 3=Both
        {
            int iRet = 0;
            int iStatus = 0;

            // Counts are reset here, but the three lists keep what earlier calls added.
            m_ListCount = 0;
            m_GListCount = m_PListCount = 0;
            m_GorPList = btDefectType;
            uint uiCmdBuff;
            NorteVex.SCSICommands.ReadDefectData Def = new NorteVex.SCSICommands.ReadDefectData(m_aiTest, m_piSCSI);
            if (btDefectType == 1 || btDefectType == 3) //1 G	//2 P	//3 Both
            {
                // GLIST, PHY
                uiCmdBuff = 0x0D000000;

                // The raw reply lands in Def.m_byBuff, which DecodeDefectData parses.
                iStatus = Def.IssueCommand(uiCmdBuff, (int)m_uiTransByte);
                if (iStatus == 0)
                {
                    if (btDefectType == 1)
                        m_Progress = 0.5;//G
                    else
                        m_Progress = 0.25; //Both                       
                    // Adds the header's entry count, on top of the increments DecodeDefectData
                    // makes itself.
                    m_ListCount += (ulong)DecodeDefectData(Def.m_byBuff, ref m_GList);
                    m_GListCount = (uint)m_GList.Count;
                    m_DefectList.AddRange(m_GList);
                }
                else
                {
                    iRet = 1;
                    return iRet;
                }
                if (btDefectType == 1)
                    m_Progress = 1; //G
            }
            if (btDefectType == 3)
            {
                m_Progress = 0.5;
            }

            if (btDefectType == 2 || btDefectType == 3)
            {
                // PLIST, PHY
                uiCmdBuff = 0x15000000;
                iStatus = Def.IssueCommand(uiCmdBuff, (int)m_uiTransByte);
                if (iStatus == 0)
                {
                    if (btDefectType == 2)
                        m_Progress = 0.5;//P
                    else
                        m_Progress = 0.75; //Both
                    m_ListCount += (ulong)DecodeDefectData(Def.m_byBuff, ref m_PList);
                    m_PListCount = (uint)m_PList.Count;
                    m_DefectList.AddRange(m_PList);
                }
                else
                {
                    iRet = 1;
                    return iRet;
                }
                m_Progress = 1;
            }
            else
            {
                // P or G LIST, PHY
                uiCmdBuff = 0x08000000;
            }

            // Get List Count.
            // using ReadDefectDataExtend.
            NorteVex.SCSICommands.ReadDefectDataExtend DefExt = new NorteVex.SCSICommands.ReadDefectDataExtend(m_aiTest, m_piSCSI);

            // G-List Count.
            if ((iStatus = DefExt.IssueCommand(0xd, 0xff)) == 0)
            {
                // Takes the value from byte 4 onward and divides it by 8 bytes per entry; for
                // example, 160 gives 20 entries. On a failed query, the decoded-list count stays.
                m_GListCount = (uint)ulBigEndian(DefExt.m_byBuff, 4) / 8;
            }

            // P-List Count.
            if ((iStatus = DefExt.IssueCommand(0x15, 0xff)) == 0)
            {
                m_PListCount = (uint)ulBigEndian(DefExt.m_byBuff, 4) / 8;
            }

            return iRet;
        }

        /// <summary>
        /// Parses a 4-byte header, then 8-byte entries. Header bytes 2 and 3 give the length, so 24
        /// gives 3 entries. Returns that count even when it stores no entries; a null or empty
        /// buffer gives 0.
        /// </summary>
        private int DecodeDefectData(byte[] byBuffer, ref ArrayList DefectList)
        {
            int i;
            uint uiCntWord32;
            uint uLength;

            if (byBuffer != null)
            {
                if (byBuffer.Length > 0)
                {
                    uLength = MAKEWORD(byBuffer[3], byBuffer[2]);

                    if (uLength > 0)
                    {
                        uiCntWord32 = uLength / 0x08;
                    }
                    else
                    {
                        uiCntWord32 = 0;
                    }
                    // The low 3 bits of byte 1 give the entry format; bits 0x08 and 0x10 mark
                    // which list the reply holds.
                    byte btDataFmt = (byte)(byBuffer[1] & 0x7);
                    byte btPList = (byte)(byBuffer[1] & 0x08);
                    byte btGList = (byte)(byBuffer[1] & 0x10);
                    for (i = 0; i < uiCntWord32; i++)
                    {
                        CHSRecord chs = new CHSRecord();
                        // Only format 5 entries are decoded and stored; entries in other formats
                        // still raise m_ListCount.
                        if (btDataFmt == 0x05)
                        {
                            chs = GetPhysicalFormat(ref byBuffer, i);
                            // Bit 0x08 sets flag 0x01; otherwise bit 0x10 sets 0x20.
                            // CheckDefectType later turns the flag into the table label.
                            if (btPList == 0x08)
                                chs.btFlg = 0x01;
                            else if (btGList == 0x10)
                                chs.btFlg = 0x20;
                            DefectList.Add(chs); //LIST
                        }
                        m_ListCount++;
                    }
                }
                else
                {
                    uiCntWord32 = 0;
                }
            }
            else
            {
                uiCntWord32 = 0;
            }
            return (int)uiCntWord32;
        }

        /// <summary>
        /// Matches one flag value exactly, so a value with several bits set, or 0, gives an empty
        /// label.
        /// </summary>
        private string CheckDefectType(byte bType)
        {
            string strRet;
            switch (bType)
            {
                case 0x01:
                    strRet = "G-List";
                    break;

                case 0x02:
                    strRet = "Read Reassign";
                    break;

                case 0x04:
                    strRet = "Wirte Reassign";
                    break;

                case 0x08:
                    strRet = "Candidate";
                    break;

                case 0x10:
                    strRet = "Write Hard Errors";
                    break;

                case 0x20:
                    strRet = "P-List";
                    break;

                default:
                    strRet = "";
                    break;
            }

            return strRet;
        }

        /// <summary>
        /// Only sets m_SpecVal; ExcuteCheckDefectMap judges by m_SpecList[0] and overwrites
        /// m_SpecVal with it.
        /// </summary>
        public void SetLimit(double dLimit)
        {
            m_SpecVal = dLimit;
        }

        /// <summary>
        /// Builds the count lines and a section for the chosen lists, then a two-column table of
        /// entries; for a status other than 0, it returns a single failure line.
        /// </summary>
        public string GetDefectMapLog(int sts)
        {
            int i;
            int iDef = 0;
            CHSRecord chs = new CHSRecord();
            StringBuilder strOut = new StringBuilder();
            if (sts == 0)
            {
                strOut.Append("      [G-List Count]   : " + m_GListCount); strOut.Append("\r\n");
                strOut.Append("      [P-List Count]   : " + m_PListCount); strOut.Append("\r\n");


                if (m_GorPList == 1) //G-LIST
                {
                    strOut.Append("      [G-List]\r\n");
                    strOut.Append("      Number of G-List : " + m_GListCount); strOut.Append("\r\n");

                    LogFile logF = new LogFile();
                    // Only the G-only case reads a row cap from LogFile.DefectLimit; for P-only
                    // and both lists, iDef stays 0, which means no cap.
                    iDef = logF.DefectLimit;
                }
                else if (m_GorPList == 2) //P-LIST
                {
                    strOut.Append("      [P-List]\r\n");
                    strOut.Append("      Number of P-List : " + m_PListCount); strOut.Append("\r\n");
                }
                else //BOTH LIST
                {
                    strOut.Append("      [G-List and P-List]\r\n");
                    strOut.Append("      Number of G-List : " + m_GListCount); strOut.Append("\r\n");
                    strOut.Append("      Number of P-List : " + m_PListCount); strOut.Append("\r\n");
                }
            }
            else
            {
                strOut.Append("     P-List or G-List READ DEFECT CMD FAIL\r\n");
                return strOut.ToString();
            }

            int iLogStp = 0;
            int iLogEnd;
            // m_DefectList holds G entries then P entries. G-only stops at m_GListCount, bounded
            // by the list size, and P-only starts at 0 because only P entries were read. That
            // count comes from the extended command, so it can differ from the decoded count.
            iLogEnd = m_DefectList.Count; //BOTH LIST
            if (m_GorPList == 1) //G-LIST
            {
                // For example, with m_GListCount 30 and 25 stored entries, 25 rows are printed.
                iLogEnd = Math.Min((int)m_GListCount, m_DefectList.Count);
            }
            if (m_GorPList == 2) //P-LIST
            {
                iLogStp = 0;
            }

            if (m_ListCount > 0)
            {
                i = 0;
                while (iLogStp < iLogEnd)
                {
                    if (i == 0)
                    {
                        strOut.Append("\r\n");
                        strOut.Append("       Phy  C-H-S        Defect Type   Phy  C-H-S        Defect Type\r\n");
                    }

                    // The cap is checked before printing, so with iDef 10 the entries at indexes 0
                    // to 10 print, which is 11 entries.
                    if (iDef != 0 && i > iDef)
                    {
                        break;
                    }
                    chs = (CHSRecord)m_DefectList[iLogStp];
                    strOut.Append("   ");
                    strOut.Append(" " + String.Format("{0,8:#######0}", chs.ulCyl)
                        + " " + String.Format("{0,2:#0}", chs.btHd)
                        + " " + String.Format("{0,5:####0}", chs.uiSct)
                        + "     " + CheckDefectType(chs.btFlg));
                    // Two entries share a line, so a newline follows each odd index; the check
                    // after the loop ends a half-filled last line.
                    if ((i & 0x1) == 1) strOut.Append("\r\n");
                    iLogStp++;
                    i++;
                }
                if ((i & 0x1) == 1) strOut.Append("\r\n");

            }

            return strOut.ToString();
        }

        /// <summary>
        /// Writes one record: the header, fixed result fields, then 22 bytes per defect. It then
        /// rewrites the header with the sizes it measured. DecodeBinFile must read the fields in
        /// this same order.
        /// </summary>
        public override void SaveBinaryLog()
        {
            //header...
            int i;
            uint secSz, baseSize, secOfDefectCnt;
            uint Revs = 1;
            CHSRecord tmpSrv;

            BinaryLogFile binLog = new BinaryLogFile();

            byte bPortNum = m_piSCSI.bPortNum;

            // secSz is the fixed size given to the first header; baseSize 22 is 1+8+8+1+4 bytes
            // per defect. With 10 defects, secOfDefectCnt is 4+220 = 224, so the first header gets
            // 324.
            secSz = 100;
            baseSize = 20 + 2;
            secOfDefectCnt = (uint)4 + (uint)m_DefectList.Count * baseSize;

            // The log file is opened for this drive and port, and it is closed at the end.
            FileStream fs = (FileStream)(binLog.Open(m_Hddinfo, bPortNum, true));
            long startPos = fs.Position;
            long stSize = 0;
            long seccSize = 0;
            binLog.SaveLogHeader(secSz + secOfDefectCnt, (uint)TestStepCode.H010X_DEFECT, Revs, secSz, fs);
            binLog.WriteByte(m_Status, fs);

            binLog.WriteByte(m_StepResult.TestStopFlag, fs);
            binLog.WriteDateTime(m_StepResult.TestStartTime, fs);
            binLog.WriteDateTime(m_StepResult.TestEndTime, fs);
            binLog.WriteUInt32(m_PListCount, fs);
            binLog.WriteUInt32(m_GListCount, fs);
            binLog.WriteByte(0, fs);
            binLog.WriteByte(m_GorPList, fs);
            binLog.WriteDoubleToUInt64(m_SpecVal, 8, fs);
            // Measured from before the header, so it covers the header plus the fixed fields.
            seccSize = fs.Position - startPos;
            for (i = 0; i < m_DefectList.Count; i++)
            {
                tmpSrv = (CHSRecord)m_DefectList[i];
                binLog.WriteByte(tmpSrv.btFlg, fs);
                binLog.WriteUInt64(tmpSrv.ulLBA, fs);
                binLog.WriteUInt64(tmpSrv.ulCyl, fs);
                binLog.WriteByte(tmpSrv.btHd, fs);
                binLog.WriteUInt32(tmpSrv.uiSct, fs);
            }
            stSize = fs.Position - startPos;
            // Rewrites the header with the measured total and fixed-part sizes, which replace the
            // estimates passed at 456.
            binLog.SaveLogHeaderUpDate((uint)stSize, (uint)TestStepCode.H010X_DEFECT, Revs, (uint)seccSize, fs);
            fs.Close();

        }

        /// <summary>
        /// Restores the fields that SaveBinaryLog wrote, in the same order. It returns 1 and reads
        /// nothing when fewer than uiSizeAll bytes remain.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint uiRet = 0;
            ulong i;
            CHSRecord tmpsrv;
            BinaryLogFile binLog = new BinaryLogFile();
            if (fs.Length - fs.Position >= uiSizeAll)
            {

                m_Status = binLog.ReadByte(fs);
                m_StepResult.TestStopFlag = binLog.ReadByte(fs);
                m_StepResult.TestStartTime = binLog.ReadDateTime(fs);
                m_StepResult.TestEndTime = binLog.ReadDateTime(fs);
                m_PListCount = binLog.ReadUInt32(fs);
                m_GListCount = binLog.ReadUInt32(fs);
                binLog.ReadByte(fs);
                m_GorPList = binLog.ReadByte(fs);
                #region Rev2
                // Revision 2 and later is always treated as both lists. Older records use the
                // stored selector, and any other selector value leaves m_ListCount unchanged.
                if (uiRev >= 2)
                {
                    m_GorPList = 3;
                    m_ListCount = m_PListCount + m_GListCount;
                }
                else
                {
                    if (m_GorPList == 1)
                    {
                        m_ListCount = m_GListCount;
                    }
                    else if (m_GorPList == 2)
                    {
                        m_ListCount = m_PListCount;
                    }
                    else if (m_GorPList == 3)
                    {
                        m_ListCount = m_PListCount + m_GListCount;
                    }
                }
                #endregion
                m_SpecVal = binLog.ReadUint64ToDouble(8, fs);


                m_DefectList = new ArrayList();
                // The records fill the rest of the record: 22 bytes each after the fields that
                // uiSizeHead counts with the 16-byte header. The stored P and G counts can differ
                // from the number of records written.
                for (i = 0; i < (uiSizeAll + 16 - uiSizeHead) / 22; i++)
                {
                    // Field order and widths match the write loop: 1+8+8+1+4 = 22 bytes.
                    tmpsrv = new CHSRecord();
                    tmpsrv.btFlg = binLog.ReadByte(fs);
                    tmpsrv.ulLBA = binLog.ReadUInt64(fs);
                    tmpsrv.ulCyl = binLog.ReadUInt64(fs);
                    tmpsrv.btHd = binLog.ReadByte(fs);
                    tmpsrv.uiSct = binLog.ReadUInt32(fs);
                    m_DefectList.Add(tmpsrv);
                }
            }
            else
            {

                uiRet = 1;

            }

            return uiRet;
        }

        /// <summary>
        /// Entry idx starts at offset idx*8+4, past the 4-byte header, so idx 2 uses bytes 20 to
        /// 27. Bytes 0–2 give the cylinder, byte 3 the head, and bytes 4–7 the sector, masked to
        /// its low 16 bits. ulLBA is left at its default.
        /// </summary>
        private CHSRecord GetPhysicalFormat(ref byte[] byBuff, int idx)
        {
            CHSRecord spItm = new CHSRecord();
            int i = idx * 8 + 4;

            spItm.ulCyl = MAKELONG(MAKEWORD(byBuff[i + 2], byBuff[i + 1]), byBuff[i + 0]);
            spItm.btHd = byBuff[i + 3];
            spItm.uiSct = (uint)MAKELONG(MAKEWORD(byBuff[i + 7], byBuff[i + 6]), MAKEWORD(byBuff[i + 5], byBuff[i + 4]));
            spItm.uiSct = spItm.uiSct & 0xffff;

            return spItm;
        }

        /// <summary>
        /// Only the P and G counts go to the CSV row.
        /// </summary>
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            DEFECTDATALogCSVData logData = new DEFECTDATALogCSVData();
            logData.PLIST_COUNT = m_PListCount;
            logData.GLIST_COUNT = m_GListCount;

            logCSV.AddStepResult(logData);
        }
    }
}
