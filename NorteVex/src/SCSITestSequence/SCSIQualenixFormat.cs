/*
 * Runs a SCSI FORMAT UNIT on the drive and waits for it to finish, polling REQUEST SENSE through
 * CheckFMTProgress and sleeping five seconds between polls, up to a time limit chosen from the
 * model name. FormatDataWrite stores the limit in m_iSecurtyEraseTime, which
 * SecurityEraseTimeProperty exposes read-only, updates the caller's progress value on each poll
 * and appends failure text to m_strErrLog.
 */
using System;
using NorteVex.Common;
using System.Threading;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    public class SCSIQualenixFormat : SCSITests
    {
        private const int m_iPosSETime = 89;        // SE実施時間のIndex

        private int m_iSecurtyEraseTime;            // SE実施時間

        public string m_strErrLog;                  // ログ

        public int SecurityEraseTimeProperty
        {
             get { return m_iSecurtyEraseTime; }
        }

        public SCSIQualenixFormat(SelviNor.AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
        }


        //Format Data Write
        public int FormatDataWrite(ref double m_Progress, uint format_mode)
        {
            //Set second Format Time-----------------------------------------
            if (m_Hddinfo.ModelName.Substring(7, 2) == "30")
            {
                // Characters 7 and 8 of the model name pick the limit in seconds: "30" gives 6000,
                // "14" 3000, "72" 2400, anything else 1800. A name shorter than nine characters
                // makes Substring throw.
                m_iSecurtyEraseTime = 6000;
            }
            else if (m_Hddinfo.ModelName.Substring(7, 2) == "14")
            {
                m_iSecurtyEraseTime = 3000;
            }
            else if (m_Hddinfo.ModelName.Substring(7, 2) == "72")
            {
                m_iSecurtyEraseTime = 2400;
            }
            else
            {
                m_iSecurtyEraseTime = 1800;
            }

            int Rc;
            SCSIFormatUnitCmd cmnd = new SCSIFormatUnitCmd(m_aiTest, m_piSCSI);
            //----------------------------------------Format Command
            Rc = cmnd.IssueCommand(format_mode);
            if ((Rc != 0))
            {
                m_strErrLog += "Format Command Failure.\r\n";
                return Rc;
            }

            int timecount = 0;

            DateTime Start = DateTime.Now;

            //----------------------------------------
            while (timecount <= m_iSecurtyEraseTime)
            {
                // Only status 2 (format still in progress) keeps polling; a 0 or 1 from the poll
                // ends the loop with that code.
                if ((Rc = CheckFMTProgress(ref m_Progress, 1)) == 2 &&
                    Rc != 1 &&
                    timecount <= m_iSecurtyEraseTime)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(5));

                    DateTime Now = DateTime.Now;
                    TimeSpan span = Now.Subtract(Start);

                    // Elapsed whole seconds, e.g. 1 h 2 min 5 s gives 3725; with a 6000 s limit
                    // progress becomes about 0.62, replacing the drive-reported value.
                    timecount = span.Seconds + span.Minutes * 60 + span.Hours * 60 * 60;
                    m_Progress = timecount / (double)m_iSecurtyEraseTime;

                    continue;
                }
                else
                {
                    break;
                }
            }

            if ((Rc == 2) || (Rc == 1))
            {
                m_strErrLog += "      Format Command Time Out or Fail\r\n";
            }
            return Rc;
        }


        #region Format Progress Check
        //-----------------------------------------FormatProgress
        protected int CheckFMTProgress(ref double dProgress, double dProgMAX)
        {
            double rAddKeySense;

            RequestSense cmnd = new RequestSense(m_aiTest, m_piSCSI);

            cmnd.IssueCommand();


            // Bytes 16 and 17 of fixed-format sense data hold the SCSI progress indication as a
            // fraction of 65536, so 32768 gives 0.5; it is capped at dProgMAX.
            rAddKeySense = MAKEWORD(cmnd.m_byBuff[17], cmnd.m_byBuff[16]);

            rAddKeySense = (rAddKeySense / (double)65536);
            if (rAddKeySense > dProgMAX)
            {
                rAddKeySense = dProgMAX;
            }

            dProgress = rAddKeySense;
            // Sense key 2 with code and qualifier 4/4 is the standard not-ready,
            // format-in-progress condition and returns 2; all-zero sense returns 0; anything else
            // returns 1.
            if ((cmnd.GetSenseKey() == 2) && (cmnd.GetSenseCode() == 4) && (cmnd.GetSenseQualifier() == 4))
            {
                return 2;
            }
            else
                if (cmnd.GetSenseKey() == 0 && cmnd.GetSenseCode() == 0 && cmnd.GetSenseQualifier() == 0)
                {
                    return 0;
                }
                else
                    return 1;
        }

        #endregion
    }
}
