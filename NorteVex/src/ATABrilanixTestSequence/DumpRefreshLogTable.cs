/*
 * Reads one refresh-type log from a drive's reserved area and pulls two counters out of it. The
 * constructor looks up the primary address, backup address, block length and counter offset for
 * the table ID it is given. GetRefreshLogTable switches the drive's SPC mode, reads the primary
 * copy with retries, falls back to the backup copy, and restores the mode before returning.
 * DecodeRefreshTable_SP checks the block's signature against the one expected for the table ID
 * and, on a match, fills the counters exposed through properties.
 */
using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
    public class DumpRefreshLogTable : ATABrilanixTests
    {
        private const byte MAX_CMD_RETRY_CNT = 3;

        ulong RefreshLog_LBA = 0x3F0003ED0;
        ulong RefreshLog_BK = 0x3F0103ED0;
        int BLK_Length = 1;

        private int iCommandStatus;

        ushort ReWriteCountOffset = 0x0014;
        ushort ForceReWriteCountOffset = 0x0018;
        /// <summary>
        /// Result codes stored here: 0 decoded, 1 mode switch failed, 3 both reads failed, 5
        /// signature mismatch. The value 6 stays when nothing ran.
        /// </summary>
        private uint uiResultStatus = 0x0006;

        private int m_IDTable = 0;

        // Initialized things
        private uint[] uiRefreshBuf = new uint[0];  // buffer to store the data stream being read bytes[]
        private string sHeader = "";
        private uint uiRefreshCount = 0;
        private uint uiRefreshCountForce = 0;

        public int pCommandStatus { get { return iCommandStatus; } }
        public uint pResultStatus { get { return uiResultStatus; } }

        public uint pRefreshCount { get { return uiRefreshCount; } }
        public uint pRefreshCountForce { get { return uiRefreshCountForce; } }
        public string signature { get { return sHeader; } }
        public uint[] GetBuffer() { return uiRefreshBuf; }

        public DumpRefreshLogTable(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList, 
                                     int iSecurityLevel, int IDNum)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            m_alCommandLIst = alCommandList;            

            SetVU48BitFlag(ref this.m_Hddinfo);
            m_IDTable = IDNum;
            CReservedArea CResArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref alCommandList);

            RefreshLog_LBA = CResArea.pAddrTablebyProduct[m_IDTable].PrimaryLBA;
            RefreshLog_BK = CResArea.pAddrTablebyProduct[m_IDTable].Backup_LBA;
            // The table length is used only at security level 6 and above, and a zero length is
            // forced to 1. Below level 6 exactly one block is read.
            if (iSecurityLevel >= 6)
            {
                BLK_Length = CResArea.pAddrTablebyProduct[m_IDTable].Lengh;
                if (BLK_Length == 0)
                    BLK_Length = 1; //safe guard against improperly setup table
            }
            else
                BLK_Length = 1;


            // The counter offset depends on the table ID. 0x10 uses 0xC unless firmware generation
            // is 1, which gives 0x14; 0x22 uses 0x14 and 0x23 uses 0x20. Any other ID keeps the
            // 0x14 default, and the forced counter offset is 0x18 for every ID.
            if (m_IDTable == 0x10)// KG10 Spider product ATIC
            {
                ReWriteCountOffset = 0xC;
                if (m_Hddinfo.FirmwareGeneration == 1)
                    ReWriteCountOffset = 0x0014;
            }
            else if (m_IDTable == 0x22)//KH8C
            {
                ReWriteCountOffset = 0x14;
            }
            else if (m_IDTable == 0x23)//KH10
            {
                ReWriteCountOffset = 0x20;
            }
        }

        public int GetRefreshLogTable(int m_SecurityLevel)
        {
            // Below security level 5 nothing is sent to the drive and 6 is returned, with
            // pResultStatus unchanged.
            iCommandStatus = 6; //default fail

            if (m_SecurityLevel >= 5)
            {
                SPC_ModeChange SPCMode = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                iCommandStatus = SPCMode.IssueCommand(3); //set SPC = 3 to show access to PC.
                if (iCommandStatus == 0)
                {
                    ReadSectors ReadRefresh = new ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);

                    for (int IntRetry = 0; IntRetry < MAX_CMD_RETRY_CNT; IntRetry++)
                    {
                        // At level 6 and above the third argument is start plus length, so 0x100
                        // with length 4 gives 0x104. Below level 6 it is the block count itself.
                        if (m_SecurityLevel >= 6)
                            iCommandStatus = ReadRefresh.IssueCommand(m_ptAtaIO, RefreshLog_LBA, (RefreshLog_LBA + (ulong)BLK_Length));
                        else
                            iCommandStatus = ReadRefresh.IssueCommand(m_ptAtaIO, RefreshLog_LBA, BLK_Length);

                        if (iCommandStatus == 0) //success
                            break;
                    }//end of retry loop

                    // The backup copy is tried, with the same three attempts, only after every
                    // primary attempt fails.
                    if (iCommandStatus != 0) //check backup area data
                    {//read backup area
                        for (int IntRetry = 0; IntRetry < MAX_CMD_RETRY_CNT; IntRetry++)
                        {
                            if (m_SecurityLevel >= 6)
                                iCommandStatus = ReadRefresh.IssueCommand(m_ptAtaIO, RefreshLog_BK, (RefreshLog_BK + (ulong)BLK_Length));
                            else
                                iCommandStatus = ReadRefresh.IssueCommand(m_ptAtaIO, RefreshLog_BK, BLK_Length);

                            if (iCommandStatus == 0) //success
                                break;
                        }
                    }

                    if (iCommandStatus == 0) //success
                    {
                        uiRefreshBuf = ReadRefresh.uiBuffer;
                        // A null or empty buffer after a successful read skips decoding, so
                        // pResultStatus keeps its earlier value.
                        if (uiRefreshBuf != null && uiRefreshBuf.Length > 0)
                        {
                            DecodeRefreshTable_SP();
                        }
                    }
                    else
                    {
                        uiResultStatus = 3;
                    }
                }
                else //problem setting spc bit
                {
                    //Return with fail status
                    uiResultStatus = 1;
                }

                //Release SPC_Mode
                int iSPC1Status;
                // The mode is reset to 0 even when setting it failed. If that release fails, a
                // soft reset is issued and the release is repeated, with neither result checked.
                // The method returns the read or mode-set status, not pResultStatus.
                iSPC1Status = SPCMode.IssueCommand(0x00);
                if (iSPC1Status != 0)
                {
                    //Adding reset command
                    SoftReset rst_Dev = new SoftReset(m_diTest);
                    rst_Dev.IssueCommand(m_ptAtaIO);
                    SPCMode.IssueCommand(0x00);
                }
            }
            return iCommandStatus;
        }

        private void DecodeRefreshTable_SP()
        {
            byte[] bReadRefreshBufByte = bCastBuffer(uiRefreshBuf);
            string sCompareHeader="";
            switch (m_IDTable)
            {
                case 0x10:
                    sCompareHeader = "ATIC"; // Compensation log
                    break;
                case 0x22:
                    sCompareHeader = "SQZR"; // Squeeze log
                    break;
                case 0x23:
                    sCompareHeader = "BGMS"; // Light Charge   
                    break;
            }
            // sHeader is set from the buffer even on a mismatch, so signature shows what was
            // actually read.
            sHeader = GetASCIIStr(bReadRefreshBufByte, 0, 3);
            if (sHeader == sCompareHeader)
            {
                uiResultStatus = 0; 
                // Both counters are read as 32-bit values in the machine's byte order, so the
                // buffer must hold at least the offset plus 4 bytes.
                uiRefreshCount = BitConverter.ToUInt32(bReadRefreshBufByte, ReWriteCountOffset);
                uiRefreshCountForce = BitConverter.ToUInt32(bReadRefreshBufByte, ForceReWriteCountOffset);
            }
            else
            {
                uiResultStatus = 5;
            }


        }
    }
}
