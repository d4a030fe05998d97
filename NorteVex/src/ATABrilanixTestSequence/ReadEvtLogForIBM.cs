using System;
using System.Text;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// Read Event Log
    /// </summary>
    public sealed class ReadEvtLogForIBM : ReadEvtLog
    { 
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aioVal">Direct IO object</param>
        /// <param name="ptAtaIO">ATA IO</param>
        /// <param name="Hdd_info">HDD information</param>
        public ReadEvtLogForIBM(DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, ref ArrayList alCommandList)
        {
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            // The 48-bit flag is set on this object's copy of the drive info before any command is
            // built from it.
            SetVU48BitFlag(ref m_Hddinfo);
            m_alCommandLIst = alCommandList;
            m_uiSeekErrCnt = 0;
            m_Level1FASubE = 0;
        }// end constructor

        /// <summary>
        /// Read the Event Log
        /// </summary>
        /// <param name="uiData">values of event log</param>
        public sealed override int ReadEvtLogIssue(ref uint[] uiData, ref double Progress)
        {
            int rtn = 0;
            ReadLogEXT aReadLogEXT = new ReadLogEXT(m_diTest, m_Hddinfo, ref m_alCommandLIst);

            // The log read is tried up to three times and stops at the first zero return; the last
            // non-zero code is what the caller gets.
            for (int iRetry = 0; iRetry < 3; iRetry++)
            {
                // 256 sectors of log address 177 are requested.
                rtn = aReadLogEXT.IssueCommand(m_ptAtaIO, 256, 0, 177);// read 256 sectors of event log, log address 0xB1
                if (rtn == 0) break;
            }

            if (rtn == 0)
            {
                // The buffer is passed on and then dropped from the command object, so only the
                // caller holds it.
                uiData = aReadLogEXT.uiBuffer;
                aReadLogEXT.uiBuffer = null;
            }
            return rtn;
        }//end public sealed override int ReadEvtLogIssue(ref uint[] uiData, ref double Progress)

        /// <summary>
        /// Output Event Log
        /// </summary>
        /// <param name="uiData">values of event log</param>
        /// <param name="strLine">log</param>
        public void OutEventLog(ref uint[] uiData, ref StringBuilder strLine)
        {
            // Logs shorter than 10000 words are skipped; the later scan stops at the end of the data,
            // since 4096 records of 32 bytes need 131072 bytes, i.e. 65536 words.
            if (uiData.Length < 10000) return;//event log not read completely

            // Each 16-bit word becomes two bytes, low byte first, so word 0x1234 gives bytes 0x34,
            // 0x12.
            byte[] ucData = new byte[uiData.Length * 2];
            for (int i = 0; i < uiData.Length; i++)
            {
                ucData[i * 2 + 1] = (byte)(uiData[i] >> 8);
                ucData[i * 2] = (byte)(uiData[i] & 0x00FF);
            }//end for(i)
            
            // The table is rebuilt on every call; the counts below do not read it.
            IniEventCodeNameTable();
            
            int begin_offset = 0;
            ushort code = 0;
            byte  type = 0;
            uint ReadHardErr = 0;
            uint WrtHardErr = 0;
            uint ReadSftErr = 0;
            uint WrtSftErr = 0;
            uint SystemECCErr = 0;
            uint SMARTErr = 0;
            
            // Only 4096 32-byte records are scanned; any data past byte 131072 is ignored.
            for (int ii = 0; ii < 4096 && ii * 32 + 16 <= ucData.Length; ii++)
            {
                begin_offset = ii * 32;
                code = 0;
                // Each record starts with a 16-bit event code stored high byte first, although
                // words were unpacked low byte first; record 2 starts at byte 64.
                code = (ushort)((ucData[begin_offset] << 8) + ucData[begin_offset + 1]);
                switch (code)
                {
                    case 0x0001://hard error event
                        // Byte 15 of a hard error record tells write (0x03, 0x13) from read (0x02,
                        // 0x12); any other value is counted in neither.
                        type = ucData[begin_offset + 15];
                        if ((type == 0x03) || (type == 0x13))
                        {
                            WrtHardErr++;
                        }
                        else if ((type == 0x02) || (type == 0x12))
                        {
                            ReadHardErr++;
                        }
                        break;
                    case 0x0100://smart alert
                    case 0x0106://smart self-test
                        SMARTErr++;
                        break;
                    case 0x0151://read system ECC error
                    case 0x0156://write system ECC error
                        SystemECCErr++;
                        break;
                    case 0x8001://Soft error
                        // For soft errors only type 0x01 counts as a write; every other value,
                        // including zero, counts as a read.
                        type = ucData[begin_offset + 15];
                        if (type == 0x01)
                            WrtSftErr++;
                        else
                            ReadSftErr++;
                        break;
                    default:
                        break;
                }//end switch(code)
            }//end for(ii)
            // Counters are unsigned and start at zero, so a log with no matching records reports
            // zero for each line.
            strLine.Append("      Read hard error count  : " + ReadHardErr + "\r\n");
            strLine.Append("      Write hard error count : " + WrtHardErr + "\r\n");
            strLine.Append("      Read soft error count  : " + ReadSftErr + "\r\n");
            strLine.Append("      Write soft error count : " + WrtSftErr + "\r\n");
            strLine.Append("      System ECC error       : " + SystemECCErr + "\r\n");
            strLine.Append("      SMART error count      : " + SMARTErr + "\r\n");
        }//end public void OutEventLog

        /// <summary>
        /// Initiation of code name table
        /// </summary>
        public override void IniEventCodeNameTable()
        {
            // The table has exactly 20 entries; adding a code means enlarging this array.
            stEvtCNTable = new ReadEvtLog.EvtCodeNameTable[20];
            stEvtCNTable[0].EvtCode = 0x0001;
            stEvtCNTable[0].EvtName = "R/W HARD ERROR ";
            stEvtCNTable[1].EvtCode = 0x0100;
            stEvtCNTable[1].EvtName = "SMART ALERT    ";
            stEvtCNTable[2].EvtCode = 0x0101;
            stEvtCNTable[2].EvtName = "FLY HEIGHT     ";
            stEvtCNTable[3].EvtCode = 0x0103;
            stEvtCNTable[3].EvtName = "SMART AUTOSAVE ";
            stEvtCNTable[4].EvtCode = 0x0104;
            stEvtCNTable[4].EvtName = "SMART A_OFFLINE";
            stEvtCNTable[5].EvtCode = 0x0106;
            stEvtCNTable[5].EvtName = "SMART SELF-TEST";
            stEvtCNTable[6].EvtCode = 0x0110;
            stEvtCNTable[6].EvtName = "DEV CFG OVERLAY";
            stEvtCNTable[7].EvtCode = 0x0120;
            stEvtCNTable[7].EvtName = "SECURITY STATUS";
            stEvtCNTable[8].EvtCode = 0x0130;
            stEvtCNTable[8].EvtName = "AAM STATUS     ";
            stEvtCNTable[9].EvtCode = 0x0131;
            stEvtCNTable[9].EvtName = "PWUP_STANDBY   ";
            stEvtCNTable[10].EvtCode = 0x0151;
            stEvtCNTable[10].EvtName = "READ SECC ERR  ";
            stEvtCNTable[11].EvtCode = 0x0156;
            stEvtCNTable[11].EvtName = "WRITE SECC ERR ";
            stEvtCNTable[12].EvtCode = 0x0200;
            stEvtCNTable[12].EvtName = "MICRO UPDATE   ";
            stEvtCNTable[13].EvtCode = 0x0210;
            stEvtCNTable[13].EvtName = "FORMAT UNIT    ";
            stEvtCNTable[14].EvtCode = 0x0212;
            stEvtCNTable[14].EvtName = "CAPACITY CLIP  ";
            stEvtCNTable[15].EvtCode = 0x0800;
            stEvtCNTable[15].EvtName = "Rec Rsrvd Area ";
            stEvtCNTable[16].EvtCode = 0x8001;
            stEvtCNTable[16].EvtName = "SOFT ERROR LOG ";
            stEvtCNTable[17].EvtCode = 0x8003;
            stEvtCNTable[17].EvtName = "CRC ERR(READ)  ";
            stEvtCNTable[18].EvtCode = 0x8004;
            stEvtCNTable[18].EvtName = "CRC ERR(WRITE) ";
            stEvtCNTable[19].EvtCode = 0x8200;
            stEvtCNTable[19].EvtName = "WRITE LONG     ";
        }//end public override void IniEventCodeNameTable()

        /// <summary>
        /// Sum up event log 
        /// </summary>
        public void SumupEventLog() { }//end public void SumupEventLog()
    }//end class ReadEvtLogForIBM
}//end namespace NorteVex.ATABrilanixTestSequence
