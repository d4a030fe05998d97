/*
 * Reads the drive's HDA layout with one command and unpacks the returned task file into six 4-bit
 * arm values, a head count and a 3-by-2 pair table. The results stay in fields and are exposed
 * read-only through the properties, so GetHDAInformation must run before they hold data.
 */
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATAQualenixCommands;

namespace NorteVex.ATAQualenixTestSequence
{
    public sealed class QualenixGetHDAInformation : ATAQualenixTests
    {
        #region [Variavles]
        private byte m_NumOfPhyHead;
        private byte[] m_ArmForPhyHead;
        private byte[,] m_PairTable;
        #endregion

        #region [Constructor]
        public QualenixGetHDAInformation(DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alCommandList)
        {
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            m_alCommandLIst = alCommandList;
        }
        #endregion

        #region [Public Properties]
        public byte pNumOfPhyHead
        {
            get
            {
                return m_NumOfPhyHead;
            }
        }

        /// <summary>
        /// Returns the array itself, so a caller's changes show in later reads until the next
        /// GetHDAInformation call replaces it.
        /// </summary>
        public byte[] pArmForPhyHead
        {
            get
            {
                return m_ArmForPhyHead;
            }
        }

        public byte[,] pPairTable
        {
            get
            {
                return m_PairTable;
            }
        }
        #endregion

        #region [Public Functions]
        public int GetHDAInformation()
        {
            // On a failed read the head count stays 0 and the arm array empty, while m_PairTable
            // keeps what an earlier call left, or null.
            m_NumOfPhyHead = 0;
            m_ArmForPhyHead = new byte[0];

            ReadHDAInformation cmdReadHDA = new ReadHDAInformation(m_diTest, ref m_alCommandLIst);
            int iRet = cmdReadHDA.IssueCommand(m_ptAtaIO, 0);
            if (iRet == 0)
            {
                byte[] taskfile = new byte[8];
                cmdReadHDA.ReadTaskFile(m_ptAtaIO, ref taskfile);

                int iLen = 6;
                m_ArmForPhyHead = new byte[iLen];
                // Each of task file bytes 3 to 5 gives two values, high nibble first: byte 3 =
                // 0x21 gives 2 then 1.
                m_ArmForPhyHead[0] = (byte)((taskfile[3] & 0xF0) >> 4);
                m_ArmForPhyHead[1] = (byte)(taskfile[3] & 0x0F);
                m_ArmForPhyHead[2] = (byte)((taskfile[4] & 0xF0) >> 4);
                m_ArmForPhyHead[3] = (byte)(taskfile[4] & 0x0F);
                m_ArmForPhyHead[4] = (byte)((taskfile[5] & 0xF0) >> 4);
                m_ArmForPhyHead[5] = (byte)(taskfile[5] & 0x0F);
                m_NumOfPhyHead = (byte)(taskfile[6] & 0x0F);

                // Row i pairs entries 2i and 2i+1, so the rows come from task file bytes 3, 4 and
                // 5 in turn.
                m_PairTable = new byte[iLen / 2, 2];
                for (int i = 0; i < iLen / 2; i++)
                {
                    m_PairTable[i, 0] = m_ArmForPhyHead[i * 2];
                    m_PairTable[i, 1] = m_ArmForPhyHead[i * 2 + 1];
                }//next
            }//endif            
            return iRet;
        }
        #endregion
    }//class
}//namespace
