/*
 * Reads the drive's log sense pages for a SMARTSJLogData_Viper decoder and exposes the decoded
 * counters as text and as CSV columns. CheckSMARTReadAttribute picks the decoder for the listed
 * model types, issues one 512-byte LOG SENSE per default page, collects the buffers in m_bLogPages
 * and hands them to SetSMARTLogData. GetSMARTLogText and SetSMARTCSVData read from the decoder
 * afterwards, and SetSMARTCSVData needs that decoder to be a SMARTSJLogData_Viper.
 */
using System.Windows.Forms;
using System.Collections;
using System.Security.Cryptography;
using NorteVex.Common;
using NorteVex.SCSICommands;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
    public class SCSISJSMARTData : SCSISJTests
    {
        public byte[] m_bBuffer;
        SMARTLogData m_smtLog;
        ArrayList m_bLogPages = new ArrayList();
        ArrayList m_ulSMARTLogList = new ArrayList();

        public SCSISJSMARTData(AspiIO aiTest, PortInfo piSCSI, NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
        }

        public void SetResultList(ref SMARTLogData smtLog)
        {
            m_smtLog = smtLog;
        }

        public void GetResultList(ref SMARTLogData smtLog)
        {
            smtLog = m_smtLog;
        }

        /// <summary>
        /// For an unlisted model type rc is 5, m_smtLog keeps whatever it held before, which is
        /// null unless SetResultList or an earlier call set it, and nothing is read; m_Progress
        /// still ends at 1.0.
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
                    m_smtLog = new SMARTSJLogData_Viper();
                    break;

                default:
                    rc = 5;
                    break;
            }
            m_Progress = 0.1;

            if (rc == 0)
            {
                // Collect from the specified log sense pages.
                if (m_smtLog.m_bDefaultPages != null)
                {
                    // m_bLogPages is not cleared anywhere in this class, so each call appends its
                    // buffers after those of earlier calls before the whole list goes to the
                    // decoder.
                    for (i = 0; i < m_smtLog.m_bDefaultPages.Length; i++)
                    {
                        bBuff = new byte[512];
                        sjCmd_LogSense.IssueCommand(m_smtLog.m_bDefaultPages[i],
                            (byte)eLogSenseParameterPointerControl.CURRENT_CUMULATIVE_VALUES,
                            0, 512);
                        bBuff = sjCmd_LogSense.m_byBuff;

                        m_bLogPages.Add(bBuff);
                    }
                }
                m_Progress = 0.8;

                rc = m_smtLog.SetSMARTLogData(ref m_bLogPages);
            }
            m_Progress = 1.0;
            return rc;
        }

        public string GetSMARTLogText()
        {
            string strRes;

            // Returns an empty string when no decoder has been set or created.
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

        /// <summary>
        /// Writes slots 0 to 26 of the caller's list, which must already hold at least 27 entries
        /// because the ArrayList indexer throws ArgumentOutOfRangeException rather than growing.
        /// Slots with no source here get zero boxed as ulong or ushort, and a reader must unbox
        /// each slot as exactly the type written.
        /// </summary>
        public void SetSMARTCSVData(ref ArrayList alCSVData)
        {
            // m_smtLog must be set before this runs; with no decoder the first member access
            // throws NullReferenceException.
            alCSVData[0] = m_smtLog.m_PowerOnHours; // POH
            alCSVData[1] = 0ul; //- PFA Count   
            alCSVData[2] = 0ul; // LA Count
            alCSVData[3] = 0ul; // Protect Mode
            // The casts throw InvalidCastException if m_smtLog holds another decoder type, for
            // example one passed in through SetResultList.
            alCSVData[4] = ((SMARTSJLogData_Viper)m_smtLog).m_StartStopCnt; // Load / Unload Count
            alCSVData[5] = 0ul; // Event Log
            alCSVData[6] = 0ul; // PS
            alCSVData[7] = (ushort)0; // Calibration
            alCSVData[8] = (ushort)0; // WT-Cnt D11
            alCSVData[9] = (ushort)0; // WT-Cnt D13
            alCSVData[10] = (ushort)0; // Hit Flag
            alCSVData[11] = 0ul; // Cal On
            alCSVData[12] = 0ul; // Cal Off
            alCSVData[13] = (ushort)((SMARTSJLogData_Viper)m_smtLog).m_MaxTemp; // Temperature
            alCSVData[14] = (ushort)0; // Servo m/C
            alCSVData[15] = 0ul; // W Sto
            alCSVData[16] = 0ul; // W Vol
            alCSVData[17] = 0ul; // W Long
            alCSVData[18] = ((SMARTSJLogData_Viper)m_smtLog).m_TotalRdCmds; // R_Cmd
            alCSVData[19] = ((SMARTSJLogData_Viper)m_smtLog).m_TotalWtCmds; // W_Cmd
            // Slot 20 gets a new array of ten ushort zeros rather than a scalar value.
            alCSVData[20] = new ushort[10];
            alCSVData[21] = ((SMARTSJLogData_Viper)m_smtLog).m_RecoverableRDCnt;
            alCSVData[22] = ((SMARTSJLogData_Viper)m_smtLog).m_UnRecoverableRDCnt;
            alCSVData[23] = ((SMARTSJLogData_Viper)m_smtLog).m_RecoverableWTCnt;
            alCSVData[24] = ((SMARTSJLogData_Viper)m_smtLog).m_UnRecoverableWTCnt;
            alCSVData[25] = ((SMARTSJLogData_Viper)m_smtLog).m_WriteByte;
            alCSVData[26] = ((SMARTSJLogData_Viper)m_smtLog).m_ReadByte;
        }
    }
}
