/*
 * Reads per-head amplifier gain from the drive in two ways for supported models. GetHeadAmp first
 * gets model-specific addresses from CheckModelParameters and stops with its code for an
 * unsupported model. MeasureHeadGain then positions each head at the measurement cylinder and
 * reads a measured gain through send/receive diagnostic commands, and GetParameterGain takes one
 * gain byte per head from a single sector read. The head count passed to GetHeadAmp is kept in
 * m_iNumHeads and bounds both loops, so both arrays need at least that many entries.
 */
using NorteVex.Common;
using System.Windows.Forms;

using NorteVex.SCSICommands;
namespace NorteVex.SCSITestSequence
{
    public class SCSIQualenixHeadAmp : SCSITests
    {        
        public int      m_iNumHeads;                // ヘッド数
        public float    m_specVal;
        public uint     m_uiMeasureCyl;             // AGC測定シリンダ

        public SCSIQualenixHeadAmp(SelviNor.AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
        }

        // Get Head Amp
        public int GetHeadAmp(ref double dProgress, ref int[] iHdAmp, ref int[] iHdAmpIni, int iNumHeads)
        {
            int rtn = 0;
            uint uiOffset = 0;                              // PGWT
            int iMsNum = 0;                               // Agc Data

            m_iNumHeads = iNumHeads;

            CHSRecord chsData = new CHSRecord();

            // For an unknown model the model check's return code is returned and nothing is measured.
            rtn = CheckModelParameters(m_Hddinfo.ModelType, ref chsData, ref iMsNum, ref m_uiMeasureCyl, ref uiOffset);
            if (rtn != 0)
            {
                return rtn;
            }

            // Get Head G by AGC
            rtn = MeasureHeadGain(ref m_Progress, m_uiMeasureCyl, iMsNum, ref iHdAmp);
            m_Progress = 0.8;

            // Get Parameter AGC
            rtn = GetParameterGain(chsData, uiOffset, ref iHdAmpIni);
            m_Progress = 0.9;

            return rtn;
        }
        /// <summary>
        /// Fills the sector address, byte offset, AGC count and measurement cylinder for the two
        /// supported model types; any other type returns 5 and leaves the ref arguments as passed.
        /// Both models use count 100 and cylinder 0x78, and differ only in sector address and
        /// offset.
        /// </summary>
        public int CheckModelParameters(int iModelType, ref CHSRecord chsDat, ref int nNum, ref uint uiMsCyl, ref uint uiOffset)
        {
            int rtn = 0;
            int nType = iModelType;
            switch (nType)
            {
                case (int)EModelType.eQUALENIX15EP:
                    chsDat.btHd   = 0x00;
                    chsDat.ulCyl  = 0x0002;
                    chsDat.uiSct  = 0x0006;
                    uiOffset      = 0x0060;
                    nNum          = 100;
                    uiMsCyl       = 0x78;
                    break;
                case (int)EModelType.eQUALENIX16EPT:
                    chsDat.btHd   = 0x00;
                    chsDat.ulCyl  = 0x0003;
                    chsDat.uiSct  = 0x0005;
                    uiOffset      = 0x00C0;
                    nNum          = 100;
                    uiMsCyl       = 0x78;
                    break;
                default:
                    rtn = 5;            //その他
                    break;
            }
            return rtn;
        }
        // AGC測定
        private int MeasureHeadGain(ref double dProgress, uint uiCyl, int iNum, ref int[] iHdAmp)
        {
            int rtn = 0;
            int iCnt = 0;
            byte[] byOut = new byte[256];
            double dInterval;
            SendDiagnostic sdCmnd = new SendDiagnostic(m_aiTest, m_piSCSI);
            RecvDiagResult rdCmnd = new RecvDiagResult(m_aiTest, m_piSCSI);
            // Each head adds an equal share of 0.8 to dProgress; with 4 heads that is 0.2 per
            // head.
            dInterval = 0.8 / m_iNumHeads;
            for (iCnt = 0; iCnt < m_iNumHeads; iCnt++)
            {
                // Each head is first positioned at uiCyl; if that step or its result read fails,
                // the sense data is saved and the gain measurement below still runs for that head.
                sdCmnd.SetWriteSeek(ref byOut, (byte)iCnt, uiCyl);
                if ((rtn = sdCmnd.IssueCommand(1, 6, ref byOut)) == 0)
                {
                    if ((rtn = rdCmnd.IssueCommand(0xFF)) != 0)
                    {
                        rdCmnd.CopySenseData(ref m_SenseArea, ref m_CDBByte);
                    }
                }
                else
                {
                    sdCmnd.CopySenseData(ref m_SenseArea, ref m_CDBByte);
                }
                
                sdCmnd.SetAGCGain(ref byOut, (uint)iNum);
                if ((rtn = sdCmnd.IssueCommand(1, 6, ref byOut)) == 0)
                {
                    if ((rtn = rdCmnd.IssueCommand(0xFF)) == 0)
                    {
                        // Byte 4 of the diagnostic result is the measured gain; a failed step
                        // leaves that head's entry untouched and saves the sense data into
                        // m_SenseArea and m_CDBByte instead.
                        iHdAmp[iCnt] = (int)rdCmnd.m_byBuff[4];
                    }
                    else
                    {
                        rdCmnd.CopySenseData(ref m_SenseArea, ref m_CDBByte);
                    }
                }
                else
                {
                    sdCmnd.CopySenseData(ref m_SenseArea, ref m_CDBByte);
                }
                dProgress += dInterval;
            }
            return rtn;
        }

        private int GetParameterGain(CHSRecord chsData, uint uiOffset, ref int[] iHdAmpIni)
        {
            int rtn = 0;
            ReadSectors cmnd = new ReadSectors(m_aiTest, m_piSCSI);
            if ((rtn = cmnd.IssueCommand(chsData.ulCyl, chsData.btHd, (ulong)chsData.uiSct, 1)) == 0)
            {
                // ヘッドアンプゲイン取得
                for (byte bFor = 0; bFor < m_iNumHeads; bFor++)
                {
                    // Head n's gain is the byte at uiOffset + 2n + 1; for eQUALENIX16EPT (offset
                    // 0xC0) head 0 reads byte 0xC1 and head 1 reads 0xC3.
                    iHdAmpIni[bFor] = (int)cmnd.m_byBuff[(bFor * 2) + 1 + uiOffset];
                }
            }
            else
            {
                cmnd.CopySenseData(ref m_SenseArea, ref m_CDBByte);
            }
            return rtn;
        }
    }
}
