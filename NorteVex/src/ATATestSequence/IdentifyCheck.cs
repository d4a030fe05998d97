using System;
using System.Collections;
using System.IO;
using System.Text;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixTestSequence;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Identify check of the test preparation (record 0xF003). IDENTIFY DEVICE is issued again
    /// at the start of the test; the model, serial number, firmware revision and max LBA must
    /// still be those of the scan, and the refreshed feature states are taken into the drive
    /// information. A Brilanix drive that reports the secure feature (IDENTIFY word 159 bit 0)
    /// then gets its media authentication state checked, disabling it when asked.
    /// </summary>
    public class IdentifyCheck : ATATests
    {
        /// <summary>
        /// Record type written into the binary log header; the viewer finds this step's data by
        /// this code.
        /// </summary>
        private const uint IDENTIFY_LOG_CODE = 0xF003;
        private const uint IDENTIFY_LOG_REV = 1;

        /// <summary>Bits of uiResultStatus.</summary>
        private const uint STS_MODEL_CHANGED = 0x0001;
        private const uint STS_SERIAL_CHANGED = 0x0002;
        private const uint STS_FIRMWARE_CHANGED = 0x0004;
        private const uint STS_MAXLBA_CHANGED = 0x0008;
        private const uint STS_IDENTIFY_FAIL = 0x0100;
        private const uint STS_MA_FAIL = 0x0200;
        private const uint STS_DEVICE_BUSY = 0x4000;

        /// <summary>The 512 bytes of IDENTIFY DEVICE data, first byte of each word first.</summary>
        public byte[] m_bIdentify = new byte[0];
        /// <summary>
        /// An OR of the STS_* bits, or 0 when the drive passed. The CHANGED bits can combine, for
        /// example 0x0003 for model and serial both changed. DEVICE_BUSY, IDENTIFY_FAIL and MA_FAIL
        /// each replace the whole value.
        /// </summary>
        public uint uiResultStatus;
        public int rslt;

        public IdentifyCheck()
        {
            InitParam();
        }

        /// <summary>For decoding a binary log.</summary>
        public IdentifyCheck(ref HDDInfoStruct Hddinfo)
        {
            InitParam();
            m_Hddinfo = Hddinfo;
        }

        public IdentifyCheck(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            InitParam();
        }

        /// <summary>
        /// Returns 0 when the drive is still the scanned one and ready for the test; else the
        /// step result is set (result 3, stop flag 0x10) and a nonzero code is returned.
        /// </summary>
        public int ExcuteCheckIdentify(bool blMADisable)
        {
            int iRet;
            // Reset on every run so that no bits from an earlier check carry into this result or
            // its log.
            uiResultStatus = 0;
            m_Progress = 0;
            m_StepResult.TestStartTime = DateTime.Now;
            m_StepResult.ErrorStepCode = IDENTIFY_LOG_CODE;
            m_StepResult.ErrCodeL10_main = 0;
            m_StepResult.ErrCodeList = new ArrayList();

            iRet = DeviceInit();
            if (iRet == HDD_PORT_TIMEOUT)
            {
                // On this path iRet stays HDD_PORT_TIMEOUT, so the caller gets the port code, not
                // 0x4000.
                uiResultStatus = STS_DEVICE_BUSY;
                m_strErrMsg.Append("      Can not issue command. Drive status is busy\r\n");
            }
            else
            {
                ATAIdentify identify = new ATAIdentify(m_diTest, ref m_alCommandLIst);
                iRet = identify.IssueCommand(m_ptAtaIO);
                m_Progress = 0.5;
                if (iRet != HDD_LLCMD_COMPLETE)
                {
                    uiResultStatus = STS_IDENTIFY_FAIL;
                    m_strErrMsg.Append("      IDENTIFY DEVICE Command Failure.\r\n");
                    m_strErrMsg.Append(GetCommandHistoryLast5());
                }
                else
                {
                    // Kept before the comparison so the dump and the binary log hold the data even
                    // when the check fails.
                    m_bIdentify = bCastBuffer(identify.uiBuffer);
                    uiResultStatus = CompareIdentify(identify);
                    // Runs even when the identity differs, so the feature states always follow the
                    // drive just read.
                    TakeIdentify(identify);

                    // The media authentication check runs only on a matching drive of type
                    // PRODUCT_TORBETIX with bSecure equal to 1.
                    if (uiResultStatus == 0 && m_Hddinfo.ProductType == PRODUCT_TORBETIX && identify.bSecure == 1)
                    {
                        AuthenticationSecurity cAuth = new AuthenticationSecurity(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        cAuth.SecurityLevel = SecurityLevel;
                        StringBuilder strLog = new StringBuilder();
                        if (cAuth.CheckSecurityStatus(blMADisable, ref strLog) != 0)
                        {
                            uiResultStatus = STS_MA_FAIL;
                        }
                        // The security log is kept whether the check passed or not.
                        m_strErrMsg.Append(strLog);
                        // cAuth was built with m_Hddinfo after TakeIdentify; its drive information
                        // replaces the local copy.
                        m_Hddinfo = cAuth.GetHddinfo();
                    }
                }
                if (uiResultStatus != 0)
                {
                    // A failed check returns the status bits, for example 2 for a changed serial.
                    // A passing check returns IssueCommand's completion code.
                    iRet = (int)uiResultStatus;
                }
            }

            if (uiResultStatus == 0)
            {
                rslt = 1;
                m_StepResult.TestStopFlag = 0;
                m_StepResult.ErrCode = 0;
            }
            else
            {
                rslt = 3;
                m_StepResult.TestStopFlag = 0x10;
                m_StepResult.ErrCode = 3;
                m_StepResult.OptionRunFlag = 0xFF;
                m_StepResult.ErrCodeL10_main = 0x0380;    // the drive cannot be tested
                m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
            }
            m_Status = (byte)(uiResultStatus == 0 ? 0 : 1);
            // Set before SaveBinaryLog, which writes both times.
            m_StepResult.TestEndTime = DateTime.Now;
            SaveBinaryLog();
            m_iRsltCode = rslt;
            m_Progress = 1;
            return iRet;
        }

        /// <summary>
        /// Compares the IDENTIFY data with the drive information of the scan and writes a line
        /// for each difference. Returns the STS_*_CHANGED bits.
        /// </summary>
        private uint CompareIdentify(ATAIdentify identify)
        {
            uint uiSts = 0;
            // NUL padding becomes spaces so that Trim removes it. For example, "ABC\0\0" becomes
            // "ABC".
            string strModel = identify.strModel.Replace("\0", " ").Trim(' ');
            string strSerial = identify.strSNumber.Trim(' ');
            if (strSerial.Length == 20)
            {
                // The trim comes first, so only a serial that fills all 20 characters is cut. For
                // example, "123456ABCDEFGHIJKLMN" becomes "ABCDEFGHIJKLMN".
                strSerial = strSerial.Substring(6, 14).Trim(' ');
            }
            string strFirmware = identify.strFirmware.Trim(' ');
            // Convert.ToUInt64 throws on an empty, non-numeric or out-of-range string.
            ulong ulMaxLBA = Convert.ToUInt64(identify.strMaxLBA.Trim(' '));

            if (strModel != m_Hddinfo.ModelName)
            {
                uiSts |= STS_MODEL_CHANGED;
                m_strErrMsg.Append("      Model Name  : " + m_Hddinfo.ModelName + " -> " + strModel + "\r\n");
            }
            if (strSerial != m_Hddinfo.SerialNo)
            {
                uiSts |= STS_SERIAL_CHANGED;
                m_strErrMsg.Append("      Serial No.  : " + m_Hddinfo.SerialNo + " -> " + strSerial + "\r\n");
            }
            if (strFirmware != m_Hddinfo.FWRev)
            {
                uiSts |= STS_FIRMWARE_CHANGED;
                m_strErrMsg.Append("      Firmware    : " + m_Hddinfo.FWRev + " -> " + strFirmware + "\r\n");
            }
            if (ulMaxLBA != m_Hddinfo.MaxLBA)
            {
                uiSts |= STS_MAXLBA_CHANGED;
                m_strErrMsg.Append("      Max LBA     : " + m_Hddinfo.MaxLBA + " -> " + ulMaxLBA + "\r\n");
            }
            if (uiSts != 0)
            {
                // Inserted at offset 0 of the whole buffer, ahead of any text already there.
                m_strErrMsg.Insert(0, "      The drive is not the one that was scanned.\r\n");
            }
            return uiSts;
        }

        /// <summary>Takes the feature states that can change between scan and test.</summary>
        private void TakeIdentify(ATAIdentify identify)
        {
            m_Hddinfo.Over48BitLBAFlag = identify.is48BitLBASupported;
            m_Hddinfo.SecurityLockedFlag = identify.bSecurityLocked;
            m_Hddinfo.SMARTMode = identify.bSMARTMode;
            m_Hddinfo.blLookahead = identify.blLookahead;
            m_Hddinfo.blWriteCache = identify.blWriteCache;
            m_Hddinfo.blErrorLogging = identify.blErrorLogging;
            m_Hddinfo.bSATASpeed = identify.bySATASpeed;
            m_Hddinfo.bSecurebit = identify.bSecure;
        }

        /// <summary>The IDENTIFY data as a hex dump with the result of the check.</summary>
        public string GetIdentifyCheckDump()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" [IDENTIFY DEVICE]\r\n");
            if (m_bIdentify.Length > 0)
            {
                // For a 512-byte image, 511 is passed.
                sb.Append(GetDump512(m_bIdentify, (uint)m_bIdentify.Length - 1, 6));
            }
            else
            {
                // The buffer stays empty when the drive was busy or IDENTIFY failed.
                sb.Append("      No IDENTIFY data.\r\n");
            }
            if (uiResultStatus != 0)
            {
                // For example, model and serial changed prints "0003h".
                sb.Append("      Identify Check Status : " + uiResultStatus.ToString("X4") + "h\r\n");
            }
            return sb.ToString();
        }

        #region Binary log
        public override void SaveBinaryLog()
        {
            BinaryLogFile blog = new BinaryLogFile();
            Stream fs = blog.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);
            long lStart = fs.Position;
            blog.SaveLogHeader(0, IDENTIFY_LOG_CODE, IDENTIFY_LOG_REV, 0, fs);
            // The field order must match DecodeBinFile exactly.
            blog.WriteByte(m_Status, fs);
            blog.WriteByte(m_StepResult.TestStopFlag, fs);
            blog.WriteDateTime(m_StepResult.TestStartTime, fs);
            blog.WriteDateTime(m_StepResult.TestEndTime, fs);
            blog.WriteByte((byte)rslt, fs);
            blog.WriteUInt32(uiResultStatus, fs);
            blog.WriteUInt16(m_StepResult.ErrCodeL10_main, fs);
            // The fixed part covers the header through ErrCodeL10_main; the length-prefixed
            // IDENTIFY data follows.
            long lHead = fs.Position - lStart;
            // The length prefix lets an empty buffer (busy or failed drive) be logged as 0 bytes.
            blog.WriteUInt32((uint)m_bIdentify.Length, fs);
            blog.WriteBuffer(m_bIdentify, fs);
            blog.SaveLogHeaderUpDate((uint)(fs.Position - lStart), IDENTIFY_LOG_CODE, IDENTIFY_LOG_REV, (uint)lHead, fs);
            fs.Close();
        }

        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            BinaryLogFile blog = new BinaryLogFile();
            // With fewer than 28 bytes left, returns 1 without reading anything.
            if (fs.Length - fs.Position < 28)
            {
                return 1;
            }
            m_Status = blog.ReadByte(fs);
            m_StepResult.TestStopFlag = blog.ReadByte(fs);
            m_StepResult.TestStartTime = blog.ReadDateTime(fs);
            m_StepResult.TestEndTime = blog.ReadDateTime(fs);
            rslt = blog.ReadByte(fs);
            m_iRsltCode = rslt;
            uiResultStatus = blog.ReadUInt32(fs);
            m_StepResult.ErrCodeL10_main = blog.ReadUInt16(fs);
            // The count comes from the file, so the image has whatever length was logged, 0
            // included.
            m_bIdentify = blog.ReadBytes((int)blog.ReadUInt32(fs), fs);
            return 0;
        }
        #endregion
    }
}
