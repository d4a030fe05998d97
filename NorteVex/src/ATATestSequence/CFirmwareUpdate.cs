/*
 * Applies a selected firmware file to the drive on one port as a test step. ExcuteFirmwareUpdate
 * first checks that the file named in Form1.gFirmwareFileName exists and suits the drive, using
 * CheckFirmwareMatching. It then hands the file to a downloader chosen by product type and
 * category. The resulting code in uiUpdateStatus drives the text log from GetFirmwareUpdateLog,
 * the hex error code in m_StepResult, a grid refresh on success and the binary record written by
 * SaveBinaryLog. DecodeBinFile reads that record back field by field in the same order, so the two
 * must change together.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;

using NorteVex.Common;
using NorteVex.GUI;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Each instance serves one port and one drive; the drive facts in m_Hddinfo decide both which
    /// naming rules are checked and which downloader runs.
    /// </summary>
    public class CFirmwareUpdate : ATATests
    {
        /// <summary>
        /// Outcome code of the last run or decoded log, as GetFirmwareUpdateLog spells out: 0 and 1
        /// are successes, 2 is a user cancel, 10 to 13 are command failures or busy, and 20 to 25
        /// are file or applicability errors.
        /// </summary>
        private uint uiUpdateStatus;
        /// <summary>
        /// Port grid handed in by reference; UpdateGrid writes into the row whose index is the port
        /// number.
        /// </summary>
        private AxMSFlexGridLib.AxMSFlexGrid m_flxPort;
        /// <summary>
        /// Result byte for the binary log; ExcuteFirmwareUpdate sets it before SaveBinaryLog writes
        /// it, then copies it to m_iRsltCode.
        /// </summary>
        private int rslt;
        /// <summary>
        /// Filled by the Odawara branch of CheckFirmwareMatching with the four revision characters
        /// taken from the drive.
        /// </summary>
        String After_FW_Rev="";

        public CFirmwareUpdate(NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO,
                            NorteVex.Common.HDDInfoStruct Hdd_info, ref AxMSFlexGridLib.AxMSFlexGrid flxPort)
            : base()
        {
            m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            m_flxPort = flxPort;
            InitParam();

            // The step number is set after InitParam and becomes the error code prefix as two hex
            // digits. ExcuteFirmwareUpdate later replaces it with "0000" or appends two more
            // digits, so a step number of 0x05 with status 10 yields "051F".
            m_StepResult.StepNumber = (byte)OptionStepNumber.FirmwareUpdate;
            m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");

        }

        /// <summary>
        /// Builds an instance with no device, port, drive info or grid attached.
        /// </summary>
        public CFirmwareUpdate()
        {
        }

        /// <summary>
        /// Returns the code set by the last ExcuteFirmwareUpdate or DecodeBinFile call.
        /// </summary>
        public uint GetStatus()
        {
            return uiUpdateStatus;
        }

        /////////////////////////////////////////////////////////////
        // thread function
        ///////////////////////////////////////////////////////////
        public override double GetProgress()
        {
            double TmpProgress;
            // m_Progress is read under a lock on this instance so another thread can poll it while
            // the step runs.
            lock (this)
            {
                TmpProgress = m_Progress;
            }
            return TmpProgress;
        }


        public override int RunThread()
        {
            int result;

            // The update status itself becomes the thread result, so callers see the
            // uiUpdateStatus codes rather than a pass or fail flag.
            result = ExcuteFirmwareUpdate();

            return result;
        }


        // execute
        public int ExcuteFirmwareUpdate()
        {
            string FirmFile = Form1.gFirmwareFileName;
            // An empty file name and a missing file both give status 20, so the log reports "not
            // found" for either.
            if (FirmFile != "")
            {
                if (File.Exists(FirmFile))
                {
                    // Starts true; CheckFirmwareMatching clears it only when the file matches the
                    // drive but names a customer code that cannot be applied, which turns status
                    // 23 into 25.
                    bool PartnerCheckError = true;
                    if (CheckFirmwareMatching(FirmFile, ref PartnerCheckError))
                    {
                        // Odawara is tested by product type before the category checks, so an
                        // Odawara drive never reaches the desktop or mobile downloaders. A drive
                        // that fits none of the three branches keeps the previous value of
                        // uiUpdateStatus.
                        if (m_Hddinfo.ProductType == (byte)NorteVexDirectIO.DirectIO.PRODUCT_TYPE.ODAWARA)
                        {
                        //for Odawara
                        uiUpdateStatus = UpdateOdawara();
                        }
                        else if (m_Hddinfo.Category == (int)NorteVexDirectIO.DirectIO.PRODUCT_CATEGORY.DESKTOP)
                        {
                            //for Desktop
                            uiUpdateStatus = UpdateDesktop();
                        }
                        else if (m_Hddinfo.Category == (int)NorteVexDirectIO.DirectIO.PRODUCT_CATEGORY.MOBILE)
                        {
                            uiUpdateStatus = UpdateMobile();
                        }

                    }
                    else
                    {
                        if (PartnerCheckError)
                        {
                            uiUpdateStatus = 23;    // FW File Select ERROR!!
                        }
                        else
                        {
                            uiUpdateStatus = 25;    // FW File Select ERROR!!
                        }
                    }
                }
                else
                {
                    uiUpdateStatus = 20;    // File ERROR!!
                }
            }
            else
            {
                uiUpdateStatus = 20;    // File ERROR!!
            }

            // The text log is appended before the error code is built, so every status reaches
            // m_strErrMsg; reserved or unknown codes add an empty string.
            m_strErrMsg.Append(GetFirmwareUpdateLog(uiUpdateStatus));

            // Statuses 0 and 1 refresh the grid and reset the error code to "0000". Status 10
            // appends 1F and status 11 appends 5F to the step-number prefix, and every other code,
            // such as 20 or 23, appends EF.
            switch (uiUpdateStatus)
            {
                case 0:     // update OK
                case 1:     // RAM/Overlay/EEPROM Code Update Completed
                    UpdateGrid();
                    m_StepResult.ErrCodeOption = ((ushort)0).ToString("X4");
                    break;
                case 10:     // update Failed    1F
                    m_StepResult.ErrCodeOption += 0x1F.ToString("X2");
                    break;
                case 11:     // Busy             5F
                    m_StepResult.ErrCodeOption += 0x5F.ToString("X2");
                    break;
                default:     // 結果ERR          EF
                    m_StepResult.ErrCodeOption += 0xEF.ToString("X2");
                    break;
            }

            // rslt gets the same value for every outcome; the pass or fail detail travels in
            // uiUpdateStatus and ErrCodeOption.
            rslt = 153;
            // The end time is stamped before SaveBinaryLog because the log writes it.
            m_StepResult.TestEndTime = DateTime.Now;
            SaveBinaryLog();
            m_iRsltCode = rslt;

            return (int)uiUpdateStatus;
        }


        /// <summary>
        /// Decides whether the firmware file name fits the drive in m_Hddinfo and returns true on a
        /// match. Each product type reads fixed character positions of the name without its
        /// extension, and any name, revision or category outside the handled cases gives false.
        /// bChangeable is only ever set to false, when the file matches except for a customer code
        /// the downloader reports as not changeable.
        /// </summary>
        public bool CheckFirmwareMatching(string sFirm, ref bool bChangeable)
        {
            string sFirmFileName = "";      // No Ext
            string sFirmFileExt = "";       // only Ext
            string hddFWRev = "";
            string hddMinor = "";
            string fileFWRev = "";
            string fileMinor = "";

            // Path.GetExtension keeps the leading dot, and the switches below compare it
            // case-sensitively, so ".brd" matches none of the upper-case cases.
            sFirmFileName = Path.GetFileNameWithoutExtension(sFirm);
            sFirmFileExt = Path.GetExtension(sFirm);


            if (m_Hddinfo.ProductType == (Byte)NorteVexDirectIO.DirectIO.PRODUCT_TYPE.ODAWARA)       // odawara
            {
                // FWRev needs at least eight characters and FWMinorRev at least two, because the
                // substrings below read up to index 7 and index 1.
                if (m_Hddinfo.FWRev.Length < 8 || m_Hddinfo.FWMinorRev.Length < 2)
                {
                    return false;
                }

                // Odawara
                hddFWRev = m_Hddinfo.FWRev.Substring(2, 2) + m_Hddinfo.FWRev.Substring(6, 2);
                hddMinor = m_Hddinfo.FWMinorRev.Substring(0, 2);

                // A file name shorter than six characters counts as no match.
                if (sFirmFileName.Length < 6)
                {
                    After_FW_Rev = hddFWRev;
                    return false;
                }
                // The drive revision is made of FWRev characters 2-3 and 6-7, so FWRev "xxABxxCD"
                // gives "ABCD". The file name "ABCD12" matches that through its first four
                // characters, and its "12" is then compared with the first two characters of
                // FWMinorRev.
                fileFWRev = sFirmFileName.Substring(0, 2);
                string fileAWARE = sFirmFileName.Substring(2, 2);
                fileMinor = sFirmFileName.Substring(4, 2);

                After_FW_Rev = hddFWRev;

                // The revision is compared before the minor revision; either mismatch gives false
                // without touching bChangeable, so the caller reports status 23.
                if (hddFWRev != fileFWRev + fileAWARE)
                {
                    return false;
                }
                else if (hddMinor != fileMinor)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            if (m_Hddinfo.ProductType == (Byte)NorteVexDirectIO.DirectIO.PRODUCT_TYPE.SHUTTLE)       // Brilanix
            {
                // FWRev, FWMinorRev and the file name are length-checked; some branches index the
                // minor revision up to position 2.
                if (m_Hddinfo.FWRev.Length < 2 || m_Hddinfo.FWMinorRev.Length < 2 || sFirmFileName.Length < 5)
                {
                    return false;
                }

                // Only the first two FWRev characters are compared, while hddMinor is the whole
                // FWMinorRev, so the .BRD cases need FWMinorRev to be exactly three characters to
                // match.
                hddFWRev = m_Hddinfo.FWRev.Substring(0, 2);
                hddMinor = m_Hddinfo.FWMinorRev;
                string hddIFType = "";

                // "ATA" maps to "A" and "SATA" maps to "C"; any other IFType leaves hddIFType
                // empty, which no single file character can equal.
                if (m_Hddinfo.IFType == "ATA")  // ATA
                {
                    hddIFType = "A";
                }
                else if (m_Hddinfo.IFType == "SATA")
                {
                    hddIFType = "C";
                }

                // The name is read as single-position fields after the two-character revision:
                // fileMech from character 2, fileCP from 3 and fileIFType from 4. For "AB123"
                // these are "AB", "1", "2" and "3".
                fileFWRev = sFirmFileName.Substring(0, 2);
                string fileMech = sFirmFileName.Substring(2, 1);
                string fileCP = sFirmFileName.Substring(3, 1);
                string fileIFType = sFirmFileName.Substring(4, 1);

                if (fileFWRev != hddFWRev)
                {
                    return false;
                }
                else 
                {
                    // Desktop drives pick one of two rule sets by asking the downloader whether
                    // the drive uses the old naming rule. Mobile drives compare only the interface
                    // type, and any other category falls through to false.
                    if (m_Hddinfo.Category == (int)NorteVexDirectIO.DirectIO.PRODUCT_CATEGORY.DESKTOP)
                    {
                        NorteVex.ATABrilanixTestSequence.BrilanixFirmWareDownLoad brilanixFWDLFunc =
                            new NorteVex.ATABrilanixTestSequence.BrilanixFirmWareDownLoad(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

                        // New naming rule: .BD compares only fileCP with the second minor
                        // character, and .BCX, .BDX and .BDY accept only RAID model types.
                        if (!brilanixFWDLFunc.IsOldNamingRule())
                        {
                            switch (sFirmFileExt)
                            {
                                case ".BRD":    // change OEM : KKKMMM
                                    // For a name such as "AB123", hddMinor must equal "123".
                                    if (hddMinor == sFirmFileName.Substring(2, 3))
                                    {
                                        return true;
                                    }
                                    break;
                                case ".BRC":    // change customer EE(D)CC        D:Depop, C:10Amp
                                    // hddMinor characters 0 and 2 must equal fileMech and
                                    // fileIFType, and then the customer code check decides; a
                                    // failed customer check also clears bChangeable.
                                    if (hddMinor.Substring(0, 1) == fileMech && hddMinor.Substring(2, 1) == fileIFType)
                                    {
                                        if (brilanixFWDLFunc.IsChangeableCustomer(fileCP))
                                        {
                                            return true;
                                        }
                                        else
                                        {
                                            bChangeable = false;
                                        }
                                    }
                                    break;
                                case ".BD":     // BUC depop
                                    if (hddMinor.Substring(1, 1) == fileCP)
                                    {
                                        return true;
                                    }
                                    break;
                                case ".BC":     // change customer            D:Depop, C:10Amp
                                    // Under the new rule, .BC compares no minor characters and
                                    // relies only on the customer code check.
                                    if (brilanixFWDLFunc.IsChangeableCustomer(fileCP))
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        bChangeable = false;
                                    }
                                    break;
                                case ".BCX":    // chamge customer for RAID  D:Depop, C:10Amp
                                    if (m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_RAIDBSP ||
                                        m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_RAID)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        bChangeable = false;
                                    }
                                    break;
                                case ".BDX":    // for RAID                I type Depop, C:10Amp :InterFace
                                case ".BDY":    // for RAID                I type Depop, C:10Amp :InterFace
                                    if (m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_RAIDBSP ||
                                        m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_RAID)
                                    {
                                        if (brilanixFWDLFunc.IsChangeableCustomer(fileCP))
                                        {
                                            return true;
                                        }
                                        else
                                        {
                                            bChangeable = false;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Old naming rule: .BD and .BC also require the interface letter
                            // derived from IFType to equal the fifth character of the name.
                            switch (sFirmFileExt)
                            {
                                case ".BRD":    // change OEM : KKKMMM
                                    if (hddMinor == sFirmFileName.Substring(2, 3))
                                    {
                                        return true;
                                    }
                                    break;
                                case ".BRC":    // change customer EE(D)CC        D:Depop, C:10Amp
                                    if (hddMinor.Substring(0, 1) == fileMech && hddMinor.Substring(2, 1) == fileIFType)
                                    {
                                        if (brilanixFWDLFunc.IsChangeableCustomer(fileCP))
                                        {
                                            return true;
                                        }
                                        else
                                        {
                                            bChangeable = false;
                                        }
                                    }
                                    break;
                                case ".BD":     // BUC depop            I type : InterFace
                                    if (hddMinor.Substring(0, 1) == fileMech && 
                                        hddMinor.Substring(1, 1) == fileCP &&
                                        hddIFType == fileIFType)
                                    {
                                        return true;
                                    }
                                    break;
                                case ".BC":     // change customer            D:Depop, C:10Amp
                                    if (hddMinor.Substring(0, 1) == fileMech &&
                                        hddIFType == fileIFType)
                                    {
                                        if (brilanixFWDLFunc.IsChangeableCustomer(fileCP))
                                        {
                                            return true;
                                        }
                                        else
                                        {
                                            bChangeable = false;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else if (m_Hddinfo.Category == (int)NorteVexDirectIO.DirectIO.PRODUCT_CATEGORY.MOBILE)
                    {
                        // For these model types, a .BC, .BD or .BBX file takes the interface
                        // letter from character 2 of the minor firmware string reported by ATA
                        // Identify, replacing the IFType mapping. If Identify does not return 0,
                        // the IFType mapping stays.
                        if (m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_TOMAKOMAI_ASKA ||
                            m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_TOMAKOMAI_ASKB ||
                            m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_TOMAKOMAI_ASEKA ||
                            m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_TOMAKOMAI_ASEKB ||
                            m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_TOMAKOMAI_BUX ||
                            m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_TOMAKOMAI_ASUK ||
                            m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_TOMAKOMAI_ASUAR ||
                            m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_TOMAKOMAI_ASUL ||
                            m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_TOMAKOMAI_ASUA)
                        {
                            NorteVex.ATACommands.ATAIdentify cATAIdentify = new NorteVex.ATACommands.ATAIdentify(m_diTest, ref m_alCommandLIst);
                            int rtn = -1;
                            if (sFirmFileExt == ".BC")
                            {
                                rtn = cATAIdentify.IssueCommand(m_ptAtaIO);
                                if (rtn == 0)
                                {
                                    hddIFType = cATAIdentify.strFirmwareMinor.Substring(2, 1);
                                }
                            }
                            else if (sFirmFileExt == ".BD")
                            {
                                rtn = cATAIdentify.IssueCommand(m_ptAtaIO);
                                if (rtn == 0)
                                {
                                    hddIFType = cATAIdentify.strFirmwareMinor.Substring(2, 1);
                                }
                            }
                            else if (sFirmFileExt == ".BBX")
                            {
                                rtn = cATAIdentify.IssueCommand(m_ptAtaIO);
                                if (rtn == 0)
                                {
                                    hddIFType = cATAIdentify.strFirmwareMinor.Substring(2, 1);
                                }
                            }
                        }

                        // When the interface letters differ, two model families still accept
                        // particular file letters: M_ASUKAR_BSP takes "E" or "F", and M_ASUL_BSP
                        // or M_ASUA_BSP take "A".
                        if (hddIFType == fileIFType)
                        {
                            return true;
                        }
                        else if (m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUKAR_BSP)
                        {
                            if (fileIFType == "E" || fileIFType == "F")
                            {
                                return true;
                            }
                        }
                        else if (m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUL_BSP ||
                                 m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUA_BSP)
                        {
                            if (fileIFType == "A")
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the whole string is one of the listed characters, meaning the
        /// even digits and every second letter from A to Y. "C" gives true, while "B", "" and "0C"
        /// give false.
        /// </summary>
        public bool JudgeEvenNumber(string strAscii)
        {
            bool Rtn = false;
            string[] NumArray = { "0", "2", "4", "6", "8", "A", "C", "E", "G", "I", "K", "M", "O", "Q", "S", "U", "W", "Y" };


            foreach (string str in NumArray)
            {
                if (strAscii == str)
                {
                    Rtn = true;
                    break;
                }
            }

            return Rtn;
        }

        /// <summary>
        /// Passes the selected file name to the desktop downloader and returns its result, cast to
        /// uint, as the update status.
        /// </summary>
        public uint UpdateDesktop()
        {
            uint Rtn = 0;

            #region // desktop archive update
            //////////////////////////////////////////////////////
            // desktop archive update
            //////////////////////////////////////////////////////

            string DeviceCode = "";
            double Progress = 0;
            NorteVex.ATABrilanixTestSequence.BrilanixFirmWareDownLoad cBrilanixFirmWareDownLoad = new NorteVex.ATABrilanixTestSequence.BrilanixFirmWareDownLoad(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

            Rtn = (uint)cBrilanixFirmWareDownLoad.DownLoad(ref DeviceCode, ref Progress, Form1.gFirmwareFileName);

            #endregion

            return Rtn;
        }

        /// <summary>
        /// Same flow as UpdateDesktop, but calls DownLoadMobile with false as its last argument.
        /// </summary>
        public uint UpdateMobile()
        {
            uint Rtn = 0;

            #region // Mobile  archive update
            //////////////////////////////////////////////////////
            // Mobile  archive update
            //////////////////////////////////////////////////////
            string DeviceCode = "";
            double Progress = 0;
            NorteVex.ATABrilanixTestSequence.BrilanixFirmWareDownLoad cBrilanixFirmWareDownLoad = new NorteVex.ATABrilanixTestSequence.BrilanixFirmWareDownLoad(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

            Rtn = (uint)cBrilanixFirmWareDownLoad.DownLoadMobile(ref DeviceCode, ref Progress, Form1.gFirmwareFileName, false);
            #endregion

            return Rtn;
        }

        /// <summary>
        /// Uses the Qualenix downloader, which, unlike the other two, is built without the command
        /// list.
        /// </summary>
        public uint UpdateOdawara()
        {
            uint Rtn = 0;

            #region // Odawara
            string DeviceCode = "";
            double Progress = 0;
            NorteVex.ATAQualenixTestSequence.QualenixFirmWareDownLoad cQualenixFirmWareDownLoad = new NorteVex.ATAQualenixTestSequence.QualenixFirmWareDownLoad(m_diTest, m_ptAtaIO, m_Hddinfo);

            Rtn = (uint)cQualenixFirmWareDownLoad.DownLoad(ref DeviceCode, ref Progress, Form1.gFirmwareFileName);
            #endregion

            return Rtn;
        }


        /// <summary>
        /// Writes one update record: the header, then the step name as 0x1E characters, the result
        /// byte, the 16-bit error code, the stop flag, start and end times, the 32-bit update
        /// status, and the command count followed by each command buffer. DecodeBinFile expects
        /// exactly this order.
        /// </summary>
        public override void SaveBinaryLog()
        {
            // uiExecutionCount goes in the header argument position that FALABRequest fills with
            // its format revision.
            uint uiExecutionCount = 1;

            // ログファイル保存
            NorteVex.Common.BinaryLogFile cBinLogFile = new NorteVex.Common.BinaryLogFile();
            byte PortNum = m_ptAtaIO.bPortNum;


            /* アクセスファイルオープン */
            FileStream fs = (FileStream)cBinLogFile.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);

            // ヘッダ部
            cBinLogFile.SaveLogHeader(60, (uint)TEST_LOG_FMT.HEAD_UPDATE_LOG,
                                    uiExecutionCount, 60, fs);

            // ボディ部
            cBinLogFile.WriteStrToChars(m_StepNameDisplay, 0x1E, fs);
            cBinLogFile.WriteByte((byte)rslt, fs);
            cBinLogFile.WriteUInt16((ushort)m_StepResult.ErrCode, fs);
            cBinLogFile.WriteByte(m_StepResult.TestStopFlag, fs);
            cBinLogFile.WriteDateTime(m_StepResult.TestStartTime, fs);
            cBinLogFile.WriteDateTime(m_StepResult.TestEndTime, fs);
            cBinLogFile.WriteUInt32(uiUpdateStatus, fs);

            // The count precedes the buffers so a reader knows how many two-dimensional buffers
            // follow.
            cBinLogFile.WriteUInt32((UInt32)m_alCommandLIst.Count, fs);

            for (int i = 0; i < m_alCommandLIst.Count; i++)
            {
                byte[,] buff = (byte[,])m_alCommandLIst[i];
                cBinLogFile.WriteByteOfTwoDimensions(buff, fs);
            }

            /* ファイルクローズ */
            fs.Close();

        }

        /// <summary>
        /// Reads the body written by SaveBinaryLog when at least uiSizeAll bytes remain from the
        /// current position; otherwise it returns 1 and reads nothing. The command list is read
        /// only for revision 1 or later, and it is appended to m_alCommandLIst rather than
        /// replacing it.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint iErrCode = 0;
            NorteVex.Common.BinaryLogFile BinCheckTime = new NorteVex.Common.BinaryLogFile();

            if (fs.Length - fs.Position >= (long)uiSizeAll)
            {
                // ボディ部
                m_StepNameDisplay = BinCheckTime.ReadCharsToStr(0x1E, fs);
                m_iRsltCode = BinCheckTime.ReadByte(fs);
                m_StepResult.ErrCode = BinCheckTime.ReadUInt16(fs);
                m_StepResult.TestStopFlag = BinCheckTime.ReadByte(fs);
                m_StepResult.TestStartTime = BinCheckTime.ReadDateTime(fs);
                m_StepResult.TestEndTime = BinCheckTime.ReadDateTime(fs);
                uiUpdateStatus = BinCheckTime.ReadUInt32(fs);

                if (uiRev >= 1)
                {
                    int Cnt;
                    byte[,] buffData;

                    Cnt = (int)BinCheckTime.ReadUInt32(fs);
                    for (int i = 0; i < Cnt; i++)
                    {
                        buffData = BinCheckTime.ReadByteOfTwoDimensions(fs);
                        m_alCommandLIst.Add(buffData);
                    }
                }
            }
            else
            {
                iErrCode = 1;
            }

            return iErrCode;
        }

        /// <summary>
        /// Maps an update status to one log line, choosing the text from uiUpdateStatus. Codes 10
        /// to 13 add the last five commands from the history, and reserved or unknown codes give an
        /// empty string.
        /// </summary>
        public String GetFirmwareUpdateLog(UInt32 iStatus)
        {
            String Log = "";

            switch (uiUpdateStatus)
            {
                case 0: // OK
                    Log = "     Firmware Update Completed !! \r\n";
                    break;
                case 1: // RAM/Overlay/EEPROM Code Update Completed
                    Log = "     RAM/Overlay/EEPROM Code Update Completed !! \r\n";
                    break;
                case 10:
                    Log = "     Firmware Update Command Failed !! \r\n";
                    Log += GetCommandHistoryLast5();
                    break;
                case 11:
                    Log = "     Firmware Update Command Busy !! \r\n";
                    Log += GetCommandHistoryLast5();
                    break;
                case 12:
                    Log = "     ROM Code Update Command Failed !! \r\n";
                    Log += GetCommandHistoryLast5();
                    break;
                case 13:
                    Log = "     ROM Code Update Command Busy !! \r\n";
                    Log += GetCommandHistoryLast5();
                    break;
                case 20:
                    Log = "     Selected Firmware File was not found !! \r\n";   // File Error !!
                    break;
                case 21:
                    Log = "     Selected Firmware File is broken !! \r\n";
                    break;
                case 22:
                    Log = "     ROM Code File is broken !! \r\n";
                    break;
                case 23:
                    Log = "     Selected Firmware File is not applicable to this drive !! \r\n";
                    break;
                case 24:
                    Log = "     This step doesn't support this drive !! \r\n";
                    break;
                case 2:
                    Log = "     Firmware Update was canceled by user !! \r\n";
                    break;
                case 25:
                    Log = "     This drive cannot be updated to the customer code of the selected file !! \r\n";
                    break;
                case 14:  //Reserved
                case 15:  //Reserved
                case 16:  //Reserved
                case 17:  //Reserved
                case 18:  //Reserved
                default:  //Reserved
                case 19:  //Reserved
                    break;
            }
            return Log;
        }

        /// <summary>
        /// After a successful update, reads the model and firmware strings with ATA Identify and
        /// writes them, trimmed, into columns 2 and 4 of the port's grid row. If Identify does not
        /// return 0, the grid is left as it was.
        /// </summary>
        public void UpdateGrid()
        {
            String fwRev = "";
            String model = "";

            NorteVex.ATACommands.ATAIdentify cATAIdentify = new NorteVex.ATACommands.ATAIdentify(m_diTest, ref m_alCommandLIst);

            if (cATAIdentify.IssueCommand(this.m_ptAtaIO) == 0)
            {
                fwRev = cATAIdentify.strFirmware.Trim();
                model = cATAIdentify.strModel.Trim();

                m_flxPort.set_TextMatrix(m_ptAtaIO.bPortNum, 2, model);
                m_flxPort.set_TextMatrix(m_ptAtaIO.bPortNum, 4, fwRev);
            }
        }


    }
}
