/*
 * Reads one block from a fixed reserved-area address and records its signature. The constructor
 * takes the address from product table entry 0x0F and adds 3. GetSMARTBuff switches the drive's
 * SPC mode, reads that block with up to three attempts, and restores the mode. It hands the data
 * to DecodeSMARTLog, which rebuilds the bytes and extracts the signature for psignature, while
 * pGetSMARTBuffer returns the raw words.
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
    public class SMARTAttrib : ATABrilanixTests
    {
        

#region Read SMART Page 1        
        /// <summary>
        /// The values are single bits 0x2, 0x4 and 0x8, so they can be combined or tested as flags.
        /// </summary>
        public enum DecodeOffset : ushort
        {
            lightErr = 0x0004,
            hardErr = 0x0002,
            Unc = 0x0008
        }
      

#endregion

#region Variables

        private uint uiResultStatus = 0x8000;

        // LBA and size = 1 block_number

        private ulong SMART_LBA;
        private int SMART_BLK;

        private int iCommandStatus;
        

        private uint[] uiBuf_SMART = new uint[0];       // buffer to store the data stream being read bytes[]
        private string sHeader = "";
    #endregion

#region get/set properties

        public int pCommandStatus { get { return iCommandStatus; } }
        public uint pResultStatus { get { return uiResultStatus; } }
        public uint[] pGetSMARTBuffer() {return uiBuf_SMART;     }
        public string psignature{   get { return sHeader; }    }

#endregion
        
        //contructor
        public SMARTAttrib(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            SetVU48BitFlag(ref this.m_Hddinfo);
            m_alCommandLIst = alCommandList;


            //Set LBA to read the data
            CReservedArea CResArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref alCommandList);

            SMART_LBA = CResArea.pAddrTablebyProduct[0x0F].PrimaryLBA;
            SMART_BLK = 1;
            SMART_LBA = SMART_LBA + 3;
        }

#region GetSMART Buffer 

        public int GetSMARTBuff()
        {
            int retVal = 6;
            byte MAX_CMD_RETRY_CNT = 3;

            // Work happens only while the stored status is 0. It starts at 0, but after a failed
            // call it stays nonzero, and later calls return 6 without touching the drive.
            if (iCommandStatus == 0)
            {
                SPC_ModeChange SPCMode = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                iCommandStatus = SPCMode.IssueCommand(0x03); //set SPC = 3 to show access to PC.

                if (iCommandStatus == 0)
                {
                    ReadSectors ReadSMARTData = new ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);

                    for (int IntRetry = 0; IntRetry < MAX_CMD_RETRY_CNT; IntRetry++)
                    {
                        iCommandStatus = ReadSMARTData.IssueCommand(m_ptAtaIO, SMART_LBA, SMART_BLK);

                        if (iCommandStatus == 0) //success
                            break;
                    }//end of retry loop

                    if (iCommandStatus == 0) //success
                    {
                        // The buffer is replaced only after a successful read; otherwise the
                        // previous one remains.
                        uiBuf_SMART = ReadSMARTData.uiBuffer;
                        if (uiBuf_SMART != null && uiBuf_SMART.Length > 0)
                        {
                            DecodeSMARTLog();

                        }
                    }
                    retVal = iCommandStatus;
                }
                SPCMode.IssueCommand(0x00);
                // The mode is released first in either case. A nonzero status here, from either
                // the mode switch or the reads, triggers a soft reset, and the reset's own status
                // replaces the return value.
                if (iCommandStatus != 0)
                {
                    //Adding reset command
                    SoftReset rst_Dev = new SoftReset(m_diTest);
                    retVal = rst_Dev.IssueCommand(m_ptAtaIO);
                }
            }
            return retVal;
        }

        private void DecodeSMARTLog()
        {
            byte[] bBuf = new byte[uiBuf_SMART.Length * 2];

            for (int intLoop = 0; intLoop < uiBuf_SMART.Length; intLoop++)
            {
                // Each word is split high byte first, the reverse of the order used in the other
                // two tables. A word 0x1234 becomes 0x12 then 0x34, and only the low 16 bits are
                // used.
                bBuf[(intLoop * 2)] = (byte)(uiBuf_SMART[intLoop] >> 8);
                bBuf[((intLoop * 2) + 1)] = Convert.ToByte(uiBuf_SMART[intLoop] & 0x00FF);
            }
            sHeader = this.GetASCIIStr(bBuf, 0, 3);
        }
    }
        #endregion
}
