/*
 * Reads the drive's log sense pages over the given port and hands the raw buffers to a
 * LogSenseSJData_Viper for decoding and text output. CheckSMARTReadAttribute picks the decoder
 * from the model type, issues one LOG SENSE per default page and passes the collected buffers to
 * SetSMARTLogData. GetSMARTLogText and GetLogDump read the results afterwards.
 */
using System.Windows.Forms;
using System.Collections;
using System.Security.Cryptography;
using NorteVex.Common;
using NorteVex.SCSICommands;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
    public class SCSISJLogSenseData : SCSISJTests
    {
        public byte[] m_bBuffer;
        SMARTLogData m_smtLog;
        ArrayList m_bLogPages = new ArrayList();
        ArrayList m_ulSMARTLogList = new ArrayList();

        public SCSISJLogSenseData(AspiIO aiTest, PortInfo piSCSI, NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// Replaces the decoder, but both branches of CheckSMARTReadAttribute assign their own, so
        /// a decoder set here serves GetSMARTLogText only until the next read.
        /// </summary>
        public void SetResultList(ref SMARTLogData smtLog)
        {
            m_smtLog = smtLog;
        }

        public void GetResultList(ref SMARTLogData smtLog)
        {
            smtLog = m_smtLog;
        }

        /// <summary>
        /// Returns the decoder's code when the pages were read, or 5 for an unlisted model type; in
        /// that case a decoder is still created but no command is issued and it holds no data.
        /// m_Progress steps to 0.1 after selection, 0.8 after the reads and 1.0 on every return.
        /// </summary>
        public int CheckSMARTReadAttribute(ref double dProgress)
        {
            byte[] bBuff;
            int rc = 0;
            int i;

            LogSense sjCmd_LogSense = new LogSense(m_aiTest, m_piSCSI);

            switch (m_Hddinfo.ModelType)
            {
                case (int)eModelType.MRPL_PADA: // PADA, SJP400
                case (int)eModelType.SLIM_OXP:	// OXP, ASPEN, BIANCA
                case (int)eModelType.SLIM_SKY:	// SKYHAWK, SMALLPAD, ELAND
                case (int)eModelType.SLIM_ROY_25:	// ROYKENSSAN 2.5"
                case (int)eModelType.SLIM_ROY_35:	// ROYKENSSAN 3.5"
                case (int)eModelType.MRPL_FP4:	// FP4_CK, FP4_PINK
                case (int)eModelType.MRPL_VIPER: // VIPER/SHOLA
                    m_smtLog = new LogSenseSJData_Viper();
                    break;

                default:
                    // It is Viper type 
                    m_smtLog = new LogSenseSJData_Viper();
                    rc = 5;
                    break;
            }
            m_Progress = 0.1;

            if (rc == 0)
            {
                // Collect from the specified log sense pages.
                m_bLogPages.Clear();
                if (m_smtLog.m_bDefaultPages != null)
                {
                    for (i = 0; i < m_smtLog.m_bDefaultPages.Length; i++)
                    {
                        bBuff = new byte[512];
                        // Each request asks for 512 bytes of current cumulative values for one
                        // page; the list stores whatever m_byBuff refers to after the call, not
                        // the array created above.
                        sjCmd_LogSense.IssueCommand(m_smtLog.m_bDefaultPages[i],
                            (byte)eLogSenseParameterPointerControl.CURRENT_CUMULATIVE_VALUES,
                            0, 512);
                        bBuff = sjCmd_LogSense.m_byBuff;

                        // m_bLogPages is cleared before the loop, so each run holds only its own
                        // buffers.
                        m_bLogPages.Add(bBuff);
                    }
                }
                m_Progress = 0.8;

                // The decoder's return code becomes this method's result.
                rc = m_smtLog.SetSMARTLogData(ref m_bLogPages);
            }
            m_Progress = 1.0;
            return rc;
        }

        public string GetSMARTLogText()
        {
            string strRes;

            if (m_smtLog != null)
            {
                strRes = m_smtLog.GetSMARTLogText();
            }
            else
            {
                strRes = "";
            }
            return strRes;
        }

        public ArrayList GetLogDump()
        {
            // Returns the live list rather than a copy, so the next CheckSMARTReadAttribute call
            // clears what the caller holds.
            return m_bLogPages;
        }
    }
}
