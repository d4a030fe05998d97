/*
 * Identifies the drive on an ATA or SATA test port and fills an HDDInfoStruct. It also reads
 * extended zone, drive and SMART data, turns status and error registers into codes and text, and
 * logs failing LBAs with an optional write-back repair. Each device command is built from the
 * ATACommands and vendor command classes and is given the shared m_alCommandLIst. The history,
 * fail-search and binary-log methods read that list back. Product tables, spec grids, error texts
 * and command names are read from gzip or plain text files beside the executable. Most methods
 * branch on the product and model type in m_Hddinfo or a passed HDDInfoStruct, so those fields
 * must be filled before they run.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.ATAQualenixTestSequence;
using NorteVex.ATAQualenixCommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.GUI.PCICard;
using NorteVex.SMARTMODULE;
using NorteVex.HDDTestSequence;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Test Comand Common Class for ATA Hard Disk Drive
    /// </summary>
    public class ATATests:HDDTests
    {
        /// <summary>
        /// DeviceCheck starts every lookup at PRODUCT_OTHER, and SetErrorLog, SetErrorInfo and
        /// TranslateLBAtoCHS choose their vendor-specific path by comparing ProductType with these
        /// values.
        /// </summary>
        public const int PRODUCT_ERROR = 0; // Not Supported Product
        public const int PRODUCT_ODAWARA = 1; // Odawara Product
        public const int PRODUCT_TORBETIX = 2; // Torbetix Product
        public const int PRODUCT_OTHER = 255; // Other HDD

        protected const int DEFAULT_COM_RETRY_COUNT = 3;

        /// <summary>
        /// Bit flags that combine by OR; for example PP_TYPE_RDM_CAN_RHE is 0x08 | 0x04 = 0x0C,
        /// while PP_TYPE_RDM at 0xFF has every bit set.
        /// </summary>
        public const byte PP_TYPE_RDM = 0xFF;
        public const byte PP_TYPE_RDM_RRE = 0x01;
        public const byte PP_TYPE_RDM_WRE = 0x02;
        public const byte PP_TYPE_RDM_RHE = 0x04;
        public const byte PP_TYPE_RDM_CAN = 0x08;
        public const byte PP_TYPE_RDM_CAN_RHE = 0x0C;
        public const byte PP_TYPE_RDM_WHE = 0x10;
        public const byte PP_TYPE_PDM = 0x20;

        /// <summary>
        /// PT_BOTH is PT_GLIST | PT_PLIST, that is 0x01 | 0x02 = 0x03.
        /// </summary>
        public const byte PT_GLIST = 0x01;
        public const byte PT_PLIST = 0x02;
        public const byte PT_BOTH = 0x03;


        protected uint m_uiExtErrCode = 00;

        /// <summary>
        /// Read-result words for the reserved-area reads. GetExtendedHDDInfo copies MFGP, ZONE,
        /// PIDM and SMRT from its helper objects, the binary log writes those four in that order,
        /// and DecodeBinFile restores them from a record.
        /// </summary>
        public ushort usRdRsvAreaStatus;
        public ushort usPIDMRdStatus;
        public ushort usHLRCRdStatus;
        public ushort usZONERdStatus;
        public ushort usMFGPRdStatus;
        public ushort usHACMRdStatus;
        public ushort usBERMRdStatus;
        public ushort usCHNMRdStatus;
        public ushort usSMRTRdStatus;

        /// <summary>
        /// Results of the last vendor get and set ERP commands sent by SetDefaultMaxECC; DeviceInit
        /// reports the first one that is not HDD_LLCMD_COMPLETE.
        /// </summary>
        public int iGETERPStatus = 0;
        public int iSETERPStatus = 0;

        #region Properties
        /// <summary>
        /// Get Test Port Index.
        /// </summary>
        /// <value>Test Port Index.</value>
        public override int pTestPortIndex
        {
            get
            {
                // Both port properties read m_ptAtaIO at call time, so they follow whatever port
                // the object currently holds.
                return m_ptAtaIO.bPortIndex;
            }
        }

        /// <summary>
        /// Get Test Port Number.
        /// </summary>
        /// <value>Test Port Number.</value>
        public override int pTestPortNumber
        {
            get
            {
                return m_ptAtaIO.bPortNum;
            }
        }
        #endregion

        /// <summary>
        /// The command whose registers SetErrorInfo reads for the error LBA and command code; it
        /// must hold a command object before ErrorCheck runs.
        /// </summary>
        protected ATACommand cmd;
        /// <summary>
        /// Replaced by a new ATACommand on each ReadStatus and CheckDeviceHead call, so it refers
        /// to the most recent status probe.
        /// </summary>
        public ATACommand stsCheckcmd;

        #region ATA Hard Disk Self-Diagnostic Command
        /// <summary>
        /// Get Hard Disk Self-Diagnostic Information.
        /// </summary>
        /// <param name="piHddIO">[I ] Test Port.</param>
        /// <param name="Hdd_info">[I/O] Hard Disk Information.</param>
        public bool GetHddInfo(
            NorteVexDirectIO.DirectIO diScan,
            PortInfo piHddIO,		// [I ] Test Port Number.
            ref HDDInfoStruct Hdd_info,	// [I/O] Hard Disk Information.
            ref PortStatusStruct port_sts,  // [O ] Port Status -> 
            int portidx,
            ref ProductInfoTable PrdTbl		// [I/O] Entry in Tables
            )
        {
            // Holds the low-level result of each step; the chain of checks below uses it to decide
            // which branch fills Hdd_info.
            int error;
            // Set to true only when IDENTIFY completes and the model name is found in PrdTbl;
            // every early return and every failure returns false.
            bool sw_table = false;

            // software reset ---------------------------------------------
            SoftReset srcmd = new SoftReset(diScan);
            // The status register is read before any reset, so an empty port is found without
            // sending a command.
            byte st = (byte)srcmd.ReadSTSRegister(ref piHddIO);
            // When the low seven bits are all set, as with 0x7F or 0xFF, nothing answers on the
            // port. Error 4 is HDD_PORT_IO_ERROR, so no reset or IDENTIFY is tried and control
            // falls through to the not-a-drive block at the end.
            if ((st & 127) == 127)
            {
                error = 4;
            }
            else
            {
                // Otherwise a soft reset supplies the starting result for the checks below.
                error = srcmd.IssueCommand(piHddIO);
            }
            //---------------------------------------------------------------
            SetFeatures sfC5cmd = new SetFeatures(diScan, ref m_alCommandLIst);
            // Both commands are built before the branch so that the final block can call
            // identify.ReadTaskFile even when the reset failed.
            ATAIdentify identify = new ATAIdentify(diScan, ref m_alCommandLIst);

            // Port I/O errors and timeouts skip every command below and land in the not-a-drive
            // block at the end.
            if ((error != HDD_PORT_IO_ERROR) && (error != HDD_PORT_TIMEOUT))
            {
                if ((error == HDD_REQUEST_SENSE_ERR) && (error == HDD_REQUEST_SENSE_ERR))
                {
                    // A reset that ends with ERR saves the task file and reports the
                    // command-accepted port status; no IDENTIFY is sent.
                    srcmd.ReadTaskFile(piHddIO, ref Hdd_info.btTskFileVal);
                    port_sts.pSts = (byte)HDDStatus.HDD_FUJITSU_CMD_ACCEPTED;
                    return sw_table;
                }

                //---------------------------------------------------------------
                error = identify.IssueCommand(piHddIO);
                // The task file after IDENTIFY is kept in Hdd_info.btTskFileVal; the model-28
                // branch below reads bytes 3 to 5 from it.
                identify.ReadTaskFile(piHddIO, ref Hdd_info.btTskFileVal);

                // When usStandbyMode equals either HddModel value, SET FEATURES 07h is sent and
                // IDENTIFY is repeated, and the second result decides the branch.
                if ((identify.usStandbyMode == (ushort)HddModel.ST30G_BIT_EX)
                    || (identify.usStandbyMode == (ushort)HddModel.ST60G_BIT_EX))
                {
                    sfC5cmd.IssueCommand(piHddIO, (byte)0x07, (byte)0x00);
                    error = identify.IssueCommand(piHddIO);
                }

                if (error == HDD_LLCMD_COMPLETE)
                {
                    // Firmware strings lose their padding spaces. The model name has NUL
                    // characters turned into spaces first, so trailing NULs are trimmed along with
                    // the spaces.
                    Hdd_info.FWRev = identify.strFirmware.Trim(' ');
                    Hdd_info.FWMinorRev = identify.strFirmwareMinor.Trim(' ');
                    Hdd_info.IFType = "ATA";
                    // strMaxLBA is parsed as a decimal number; Convert.ToUInt64 throws on text
                    // that is not numeric.
                    Hdd_info.MaxLBA = Convert.ToUInt64(identify.strMaxLBA.Trim(' '));

                    CapacityCalc capacity = new CapacityCalc();
                    // MaxLBA is the highest address, so the sector count is MaxLBA + 1; for
                    // example, MaxLBA 999 passes 1000 sectors to LBAtoCapacity.
                    Hdd_info.Capacity = capacity.LBAtoCapacity(Hdd_info.MaxLBA + 1);
                    Hdd_info.ModelName = identify.strModel.Replace("\0", " ").Trim(' ');

                    string serial = identify.strSNumber.Trim(' ');
                    // A 20-character serial is split. Characters 0 to 5 go to MfgDate_Serial and
                    // characters 6 to 19 to SerialNo, so "ABCDEF12345678901234" gives "ABCDEF" and
                    // "12345678901234". Any other length is kept whole, and MfgDate_Serial keeps
                    // its earlier value.
                    if (serial.Length == 20)
                    {
                        Hdd_info.SerialNo = serial.Substring(6, 14).Trim(' ');
                        Hdd_info.MfgDate_Serial = serial.Substring(0, 6).Trim(' ');
                    }
                    else
                    {
                        Hdd_info.SerialNo = serial;
                    }
                    Hdd_info.SecurityLockedFlag = identify.bSecurityLocked;

                    // GetIndex returns -1 for a model that is not in the table. The type lookups
                    // below still run and store whatever the table returns for that name.
                    if (PrdTbl.GetIndex(Hdd_info.ModelName) != -1)
                    {
                        sw_table = true;
                    }

                    Hdd_info.ModelType = PrdTbl.GetModelType(Hdd_info.ModelName);
                    Hdd_info.ProductType = PrdTbl.GetProductType(Hdd_info.ModelName);
                    Hdd_info.Category = PrdTbl.GetCategoryType(Hdd_info.ModelName);
                    Hdd_info.FirmwareGeneration = PrdTbl.GetMicroGen(Hdd_info.ModelName);
                    Hdd_info.iDataAreaFomat = PrdTbl.GetDataFormat(Hdd_info.ModelName);

                    // byInterFace 0 marks parallel ATA, and any other value is treated as SATA.
                    if (identify.byInterFace == 0)
                    {
                        Hdd_info.IFType = "ATA";
                    }
                    else
                    {
                        Hdd_info.IFType = "SATA";
                        // On a SATA interface, Torbetix model type 40 is renumbered to 41. Every
                        // check that runs after this line sees 41.
                        if ((Hdd_info.ProductType == PRODUCT_TORBETIX) && (Hdd_info.ModelType == 40))
                        {
                            Hdd_info.ModelType = 41;
                        }
                    }

                    Hdd_info.Over48BitLBAFlag = identify.is48BitLBASupported;
                    // Computed from the product and model type assigned above, so it sees the SATA
                    // renumbering of model 40 to 41.
                    Hdd_info.blReadLongExt = CheckDisableReadLongExt(Hdd_info.ProductType, Hdd_info.ModelType);
                    // Overwrites the FWMinorRev set from strFirmwareMinor with the
                    // product-specific value read from the IDENTIFY buffer.
                    Hdd_info.FWMinorRev = identify.GetFirmwareMinorRev(ref identify.uiBuffer,
                                                                             Hdd_info.ProductType);

                    if ((Hdd_info.ProductType == PRODUCT_TORBETIX) && (Hdd_info.ModelType == 28))
                    {
                        // A nonzero task-file byte 3 means bytes 3 to 5 carry firmware text, which
                        // is appended to the first five characters of FWRev; FWRev needs at least
                        // five characters for that. A zero byte 3 means bytes 4 and 5 hold a POR
                        // code, high byte first, so 0x12 and 0x34 give 0x1234.
                        if (Hdd_info.btTskFileVal[3] != 0)
                        {
                            byte[] data = new byte[3];
                            // FW REV MINOR
                            data[0] = Hdd_info.btTskFileVal[3];
                            data[1] = Hdd_info.btTskFileVal[4];
                            data[2] = Hdd_info.btTskFileVal[5];
                            Hdd_info.TrueFWRev = Hdd_info.FWRev.Substring(0, 5);
                            Hdd_info.TrueFWRev += GetASCIIStr(data, 0, 2);
                        }
                        else
                        {
                            // POR error code
                            Hdd_info.PORError = (ushort)(Hdd_info.btTskFileVal[4] << 8);
                            Hdd_info.PORError += Hdd_info.btTskFileVal[5];
                        }
                    }

                    // Read from the same IDENTIFY buffer; GetExtendedHDDInfo later overwrites it
                    // for products other than PRODUCT_TORBETIX.
                    Hdd_info.blAutoReassign = identify.GetAutoReassignFlag(ref identify.uiBuffer
                                                                                 , Hdd_info.ProductType);

                    // Only PRODUCT_TORBETIX drives consult CheckDisableDataReg, which reads the
                    // firmware string for model 10.
                    if (Hdd_info.ProductType == PRODUCT_TORBETIX)
                        Hdd_info.blDisableDataReg = CheckDisableDataReg(Hdd_info.ModelType, Hdd_info.FWRev);
                    else
                        Hdd_info.blDisableDataReg = false;

                    Hdd_info.SMARTSupport = identify.bSMARTSupport;
                    Hdd_info.SMARTMode = identify.bSMARTMode;
                    Hdd_info.blLookahead = identify.blLookahead;
                    Hdd_info.blWriteCache = identify.blWriteCache;
                    Hdd_info.blErrorLogging = identify.blErrorLogging;
                    Hdd_info.bSATASpeed = identify.bySATASpeed;
                    Hdd_info.striVDR = identify.iVDR;
                    Hdd_info.bSecurebit = identify.bSecure;
                    // The port is marked ready before the optional POR read and the SATA feature
                    // command, so their results do not change this status.
                    port_sts.pSts = (byte)HDDStatus.HDD_READY;

                    if ((Hdd_info.ProductType == PRODUCT_TORBETIX) && (SecurityLevel >= NorteVex.Common.SecrityInformation.MINIMUM_FACTORY))
                    {
                        // For Torbetix drives at factory level or higher, a fresh soft reset comes
                        // before the POR read. A POR LBA is stored only when the POR code is
                        // nonzero.
                        srcmd.IssueCommand(piHddIO);
                        // This path calls ReadPORError with 0, while the ATAPI-signature and ERR
                        // paths below pass 1.
                        BrilanixPORCheck fpc = new BrilanixPORCheck(diScan, piHddIO, Hdd_info, ref m_alCommandLIst);
                        fpc.ReadPORError(0);
                        Hdd_info.PORError = fpc.POR_Error;
                        if (fpc.POR_Error != 0)
                        {
                            Hdd_info.PORLba = fpc.POR_Lba;
                        }
                    }

                    // SATA port multiplier
                    if (Hdd_info.IFType == "SATA")
                    {
                        // Sent only to SATA drives, after every IDENTIFY-derived field has been
                        // filled.
                        sfC5cmd.IssueCommand(piHddIO, (byte)0x90, (byte)0x03);
                    }


                }
                else if (error == HDD_ATAPI_DEV_SIGNATURE)
                {
                    // For a packet-device signature, a POR code is read at factory security level
                    // before IDENTIFY PACKET is tried.
                    if (SecurityLevel >= NorteVex.Common.SecrityInformation.MINIMUM_FACTORY)
                    {
                        // Get Device  POR Error Code
                        BrilanixPORCheck fpc = new BrilanixPORCheck(diScan, piHddIO, Hdd_info, ref m_alCommandLIst);
                        fpc.ReadPORError(1);
                        Hdd_info.PORError = fpc.POR_Error;
                        if (fpc.POR_Error != 0)
                        {
                            Hdd_info.PORLba = fpc.POR_Lba;
                        }
                    }
                    // If IDENTIFY PACKET succeeds, the port is labelled as an ATAPI device and
                    // byte 7 of the saved task file is cleared. If it fails, the port keeps the
                    // ATA label with empty strings. Either way the port status becomes
                    // HDD_NOT_HDD_DEVICE and false is returned.
                    ATAIdentifyPacket np = new ATAIdentifyPacket(diScan, ref m_alCommandLIst);
                    error = np.IssueCommand(piHddIO);
                    if (error == HDD_LLCMD_COMPLETE)
                    {
                        Hdd_info.FWRev = "";
                        Hdd_info.IFType = "ATAPI";
                        Hdd_info.MaxLBA = 0;
                        Hdd_info.ModelName = "ATAPI Device";
                        Hdd_info.SerialNo = "";
                        Hdd_info.btTskFileVal[7] = 0;
                    }
                    else
                    {
                        // ATAPI cannot read at present.
                        Hdd_info.FWRev = "";
                        Hdd_info.IFType = "ATA";
                        Hdd_info.MaxLBA = 0;
                        Hdd_info.ModelName = "";
                        Hdd_info.SerialNo = "";
                    }
                    port_sts.pSts = (byte)HDDStatus.HDD_NOT_HDD_DEVICE;
                    return sw_table;
                }
                else if (error == HDD_REQUEST_SENSE_ERR)
                {
                    // Reached when IDENTIFY itself ends with ERR. The drive is reported as
                    // command-accepted rather than ready, and no identity fields are filled.
                    port_sts.pSts = (byte)HDDStatus.HDD_FUJITSU_CMD_ACCEPTED;
                    if (SecurityLevel >= NorteVex.Common.SecrityInformation.MINIMUM_FACTORY)
                    {
                        // Get Device  POR Error Code
                        BrilanixPORCheck fpc = new BrilanixPORCheck(diScan, piHddIO, Hdd_info, ref m_alCommandLIst);
                        fpc.ReadPORError(1);
                        Hdd_info.PORError = fpc.POR_Error;
                        if (fpc.POR_Error != 0)
                        {
                            Hdd_info.PORLba = fpc.POR_Lba;
                        }
                    }
                    return sw_table;
                }
            }

            // Catches every result other than HDD_LLCMD_COMPLETE that reaches this point,
            // including an I/O error or timeout from the early status check or the reset.
            if ((error == HDD_PORT_IO_ERROR) || (error == HDD_PORT_TIMEOUT)
                || (error != HDD_LLCMD_COMPLETE))
            {
                // The task file is saved even on failure. Then the identity strings are cleared,
                // MaxLBA is set to zero and the port is marked as not a drive.
                identify.ReadTaskFile(piHddIO, ref Hdd_info.btTskFileVal);

                Hdd_info.FWRev = "";
                Hdd_info.IFType = "ATA";
                Hdd_info.MaxLBA = 0;
                Hdd_info.ModelName = "";
                Hdd_info.SerialNo = "";
                port_sts.pSts = (byte)HDDStatus.HDD_NOT_HDD_DEVICE;
            }
            return sw_table;
        }

        #region Abort SelfTest
        /// <summary>
        /// Abort Self-Diagnostic Test.
        /// </summary>
        public override void AbortSelfTest()
        {
            // Stops a running command before the test ends. It waits for BSY to clear, drains a
            // pending data phase, resets the drive if it is still busy, and then runs
            // ImmediateHDD.
            SoftReset srcmd = new SoftReset(m_diTest);
            srcmd.WaitBusy(5, ref m_ptAtaIO);
            // Status bit 0x08 is DRQ; reading 256 words takes the data the drive is offering
            // before any further command.
            if ((srcmd.ReadSTSRegister(ref m_ptAtaIO) & 0x08) == 0x08)
            {
                srcmd.DataRead256(m_ptAtaIO, 256, false);
            }
            srcmd.ReadSTSRegister(ref m_ptAtaIO);
            int status = srcmd.GetStatus(ref m_ptAtaIO);
            // GetStatus 2 means the drive is still busy (see GetSTStatus), so a soft reset is
            // forced.
            if (status == 2)
            {
                // The reset runs with the very short wait, and srcmd gets the standard wait time
                // back afterwards.
                srcmd.m_WaitTime = srcmd.WaitVeryShort;
                srcmd.IssueCommand(m_ptAtaIO);
                srcmd.m_WaitTime = srcmd.WaitStandTime;
            }
            ImmediateHDD();
        }
        #endregion

        #region CheckDNR
        /// <summary>
        /// Check Do Not Retry
        /// </summary>
        /// <param name="bSts"> [I ] Status Data.</param>
        /// <returns>isTrue=DNR is ON. </returns>
        public bool CheckDNR(
            byte bSts		// [I ] Status Data.
            )
        {
            // Maps codes from GetSTStatus. Code 1 (ERR set) and code 2 (BSY set) mean do not
            // retry; ready, DRQ, no-device and other states return false. For example, 0x51 gives
            // 1 and returns true, while 0x58 gives 3 and returns false.
            int status = GetSTStatus(bSts);
            if (status == 1)
            {
                return true;
            }

            if (status == 2)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region GetExtendedHDDInfo
        /// <summary>
        /// Get Extended Device Information.
        /// </summary>
        /// <param name="portInfo">[I ] target port information.</param>
        /// <param name="hdd_info">[I/O] Hard Disk Information.</param>
        public override int GetExtendedHDDInfo(
            NorteVexDirectIO.DirectIO diScan,
            PortInfo portInfo,
            int iPortNum,
            ref HDDInfoStruct hdd_info)
        {
            // The return value is overwritten step by step: first the zone result, then the
            // drive-info result for PRODUCT_TORBETIX, and then the SMART result, but only when
            // SMART fails.
            int iRet = 0;

            // ziData is replaced by czi.m_ziData after the read, whether or not the read
            // succeeded.
            hdd_info.ziData = new ZoneInfo();
            CZoneInformation czi = new CZoneInformation(diScan, portInfo, hdd_info);
            czi.SecurityLevel = SecurityLevel;
            iRet = czi.GetZoneInformation(ref czi.m_ziData);
            hdd_info.ziData = czi.m_ziData;

            usMFGPRdStatus = czi.usMFGPRdStatus;
            usZONERdStatus = czi.usZONERdStatus;

            // The zone binary log is saved only when the zone read completed.
            if (iRet == HDD_LLCMD_COMPLETE)
            {
                czi.SaveBinaryLog();
            }
            // The zone helper keeps its own command list, and its entries are appended here so
            // that the history and the binary log include them.
            m_alCommandLIst.AddRange(czi.m_alCommandLIst);

            if (hdd_info.ProductType == PRODUCT_TORBETIX)
            {
                BrilanixDriveInformation fdi = new BrilanixDriveInformation(diScan, portInfo,
                                                                          hdd_info, ref m_alCommandLIst);
                fdi.SecurityLevel = SecurityLevel;
                iRet = fdi.GetBrilanixDriveInfo();
                usPIDMRdStatus = fdi.usPIDMRdStatus;
                if (iRet == HDD_LLCMD_COMPLETE)
                {
                    hdd_info.PartNumber = fdi.m_PartNumber;
                    hdd_info.MfgDate = fdi.m_MFGDate;
                }
                else
                {
                    // Part number and date become 7 and 10 spaces when the drive-info read does
                    // not complete.
                    hdd_info.PartNumber = "       ";
                    hdd_info.MfgDate = "          ";
                }
            }
            else
            {
                // Other products get the same blank fields. They take the auto-reassign flag from
                // ATAQualenixTests, replacing the value GetHddInfo read from IDENTIFY.
                hdd_info.PartNumber = "       ";
                hdd_info.MfgDate = "          ";

                ATAQualenixTests ota = new ATAQualenixTests(diScan, portInfo, hdd_info);
                ota.GetAutoReassignFlag(ref hdd_info.blAutoReassign);
            }

            SMARTTest smb = new SMARTTest(diScan, portInfo, hdd_info, ref m_alCommandLIst);
            smb.SecurityLevel = SecurityLevel;
            int iRet2 = smb.SetSMARTstruct();
            if (iRet2 == HDD_LLCMD_COMPLETE)
            {
                // poweron[0] holds hours and poweron[1] seconds; the seconds are narrowed to
                // ushort.
                ulong[] poweron = smb.GetPowerOnHours();
                hdd_info.PowerOnHours = poweron[0];
                hdd_info.PowerOnSec = (ushort)poweron[1];
            }
            else
            {
                // 9999999 hours and 99 seconds mark an unreadable SMART record, and the SMART
                // result becomes the method's return value.
                hdd_info.PowerOnHours = 9999999;
                hdd_info.PowerOnSec = 99;
                iRet = iRet2;
            }
            usSMRTRdStatus = smb.usRdRsvAreaStatus;

            // Add Command History
            m_strErrMsg.Append(GetReadReservedAreaErrorLog());
            m_strErrMsg.Append(GetCommandHistoryLast5());

            GetExtendedHDDInfoSaveBinaryLog();

            return iRet;
        }
        #endregion

        #region GetBinaryLog
        /// <summary>
        /// Writes one ExtendHDDInfo record: a header, the four read-status words in MFGP, ZONE,
        /// PIDM, SMRT order, a command count, and each command register array. The header is first
        /// written with size 0 and then patched by SaveLogHeaderUpDate once the real sizes are
        /// known. DecodeBinFile reads the same layout back, so the two must keep the same field
        /// order.
        /// </summary>
        public void GetExtendedHDDInfoSaveBinaryLog()
        {
            // Revision 1 tells DecodeBinFile that the command history follows the status words.
            uint uiRev = 1;
            BinaryLogFile blf = new BinaryLogFile();

            FileStream fs = (FileStream)blf.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);
            // Both sizes are measured from the position the stream is at when it is opened.
            long lStartPos = fs.Position;
            long lSizeAll = 0;
            // 16 is only the value in the placeholder header; it is replaced below by the measured
            // length up to the end of the status words.
            long lSizeHead = 16;
            blf.SaveLogHeader(/* ------------- Write Header Log -------------*/
                              (uint)lSizeAll,
                              (uint)OriginaterCode.ExtendHDDInfo,
                              uiRev,
                              (uint)lSizeHead,
                              fs

                              /*------------------------------------------- */
                              );

            /*------------- Write Data Log -------------*/
            blf.WriteUInt16(usMFGPRdStatus, fs);
            // Each status word takes 2 bytes, so the data part before the history is 8 bytes long.
            blf.WriteUInt16(usZONERdStatus, fs);
            blf.WriteUInt16(usPIDMRdStatus, fs);
            blf.WriteUInt16(usSMRTRdStatus, fs);

            // Size All
            lSizeHead = fs.Position - lStartPos;

            // Write Command History
            blf.WriteUInt32((uint)m_alCommandLIst.Count, fs);
            // Each entry is a byte[,] register snapshot from m_alCommandLIst; an element of any
            // other type fails the cast.
            for (int i = 0; i < m_alCommandLIst.Count; i++)
            {
                byte[,] btCommandReg = (byte[,])m_alCommandLIst[i];
                blf.WriteByteOfTwoDimensions(btCommandReg, fs);
            }
            /*------------------------------------------- */

            lSizeAll = fs.Position - lStartPos;

            // Rewrites the header with the total record length and the length up to the end of the
            // status words.
            blf.SaveLogHeaderUpDate(/* ------------ Update Header Size Log ------------*/
                              (uint)lSizeAll,
                              (uint)OriginaterCode.ExtendHDDInfo,
                              uiRev,
                              (uint)lSizeHead,
                              fs
                              /*------------------------------------------- */
                              );
            fs.Close();
        }
        #endregion

        #region DecodeBinLog
        /// <summary>
        /// Decode Binary Log File.
        /// </summary>
        /// <param name="fs">[I] Target File Strem.</param>
        /// <param name="uiSizeAll">[I] All Header Size.</param>
        /// <param name="uiRev">[I] Revision.</param>
        /// <param name="uiSizeHead">[I] Reprot Header Size.</param>
        /// <param name="uiOrig">[I] Reprot Orig Size.</param>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            int iLoop = 0;
            uint rc = 0;
            BinaryLogFile blf = new BinaryLogFile();

            // uiSize > lhaDataSize : Error
            if (((fs.Length - fs.Position) < uiSizeAll))
            {
                // Returns 1 without reading anything when fewer than uiSizeAll bytes remain after
                // the current position; 0 means the record was read.
                rc = 1;
            }
            else
            {
                // Fields are read in the order GetExtendedHDDInfoSaveBinaryLog writes them.
                usMFGPRdStatus = blf.ReadUInt16(fs);
                usZONERdStatus = blf.ReadUInt16(fs);
                usPIDMRdStatus = blf.ReadUInt16(fs);
                usSMRTRdStatus = blf.ReadUInt16(fs);

                // Revision 0 records end after the status words; from revision 1 on, a count and
                // that many register arrays follow.
                if (uiRev >= 1)
                {
                    iLoop = (int)blf.ReadUInt32(fs);
                    for (int i = 0; i < iLoop; i++)
                    {
                        byte[,] btCommandReg = blf.ReadByteOfTwoDimensions(fs);
                        // Decoded commands are appended to m_alCommandLIst after any entries it
                        // already holds.
                        m_alCommandLIst.Add(btCommandReg);
                    }
                }
            }
            return rc;
        }
        #endregion

        /// <summary>
        /// Get Drive Information Log Data
        /// </summary>
        /// <param name="hdd_info">[I ] Drive Information</param>
        public override StringBuilder GetTextLogHeader_DriveInfo(ref HDDInfoStruct hdd_info)
        {
            StringBuilder strSB = new StringBuilder();

            // Runs the FALAB request on the current port and returns only its error-message text;
            // nothing else is added to the result.
            FALABRequest falab = new FALABRequest(m_diTest, m_ptAtaIO, hdd_info, ref m_alCommandLIst);
            falab.SecurityLevel = SecurityLevel;
            falab.ExcuteFALABRequest();
            strSB.Append(falab.m_strErrMsg);

            return strSB;
        }

        #endregion

        #region Product Specification
        /// <summary>
        /// Device Check.
        /// </summary>
        /// <param name="strModel">[I ] Target Model Name</param>
        /// <param name="wk_iDevice">[ O] Table Device Type</param>
        /// <param name="iProduct">[ O] Product Type</param>
        public bool DeviceCheck(
            string strModel,
            ref int wk_iDevice,
            ref int iProduct,
            ref int iDrvCategory)
        {
            bool blRet = false;

            // The outputs start at not-found values: PRODUCT_OTHER, category 0xFFFF and device 0.
            // They keep those values on an empty model, a missing file, a failed unzip or no
            // match.
            iProduct = PRODUCT_OTHER;
            iDrvCategory = 0xFFFF;
            wk_iDevice = 0; // Not supported device.
            if ((strModel == "") || (strModel == null))
            {
                return blRet;
            }
            strModel = strModel.TrimStart();
            strModel = strModel.TrimEnd();

            // ProductInformation.bin is a gzip file beside the executable. It is copied to one
            // temp file and unzipped into another, and the temp files are deleted on the
            // unzip-failure path and the normal path.
            string strFile = Application.StartupPath + @"\ProductInformation.bin";
            string strFilePath = Path.GetTempFileName();
            string strTmpFilePath = Path.GetTempFileName();
            if (File.Exists(strFile) != true)
            {
                return blRet;
            }
            File.Copy(strFile, strFilePath, true);
            GZLibClass gz = new GZLibClass();
            if (gz.UnZipFile(strFilePath, ref strTmpFilePath, true) != DecodeGZ.GZ_OK)
            {
                MyFileDelete(strFilePath);
                MyFileDelete(strTmpFilePath);
                return blRet;
            }
            MyFileDelete(strFilePath);
            string strGrid = "";
            ArrayList arrList = new ArrayList();

            // Encoding.Default is the system ANSI code page. Each non-empty line is split on tabs
            // into model, product, category and device columns.
            StreamReader sr = new StreamReader(strTmpFilePath, Encoding.Default);
            while (sr.Peek() != (-1))
            {
                strGrid = sr.ReadLine();
                if (strGrid != "")
                {
                    arrList.Add(strGrid.Split('\t'));
                }
            }
            sr.Close();

            int iRet = 0;
            int iRetNum = PRODUCT_OTHER;
            // Rows whose first column is "ModelName" are header rows and are skipped.
            foreach (string[] trap in arrList)
            {
                if (trap[0] != "ModelName")
                {
                    iRet = CompareModelName(strModel, trap[0]);
                    // Only match levels 1 to 4 from CompareModelName count, and a row wins only
                    // when its level is lower than the best so far. For example, rows at level 3
                    // and then level 2 leave the second row's values. Level 1 means the names are
                    // equal and stops the scan.
                    if ((iRet != 0) && (iRet < 5) && (iRetNum > iRet))
                    {
                        iRetNum = iRet;
                        // Columns 1 to 3 must parse as Int16, or Convert throws.
                        iProduct = Convert.ToInt16(trap[1]);
                        iDrvCategory = Convert.ToInt16(trap[2]);
                        wk_iDevice = Convert.ToInt16(trap[3]);
                        blRet = true;
                    }
                    if (iRet == 1)
                    {
                        break;
                    }
                }
            }
            sr.Close();
            MyFileDelete(strTmpFilePath);
            return blRet;
        }
        #endregion

        #region GetErrMessage
        public override bool GetErrMessage(byte ErrCode, byte col, ref string ErrMsg)
        {

            string strGrid;
            string strFilename;

            // ECODE2.inf is a comma-separated text table beside the executable; a missing file
            // gives an empty message and false.
            string strPat = Application.StartupPath;
            strFilename = strPat + "\\ECODE2.inf";
            if (!File.Exists(strFilename))
            {
                ErrMsg = "";
                return false;
            }

            StreamReader sr = new StreamReader(strFilename, Encoding.Default);
            bool blRet = false;

            while (sr.Peek() != (-1))
            {
                strGrid = sr.ReadLine();
                if (strGrid != "")
                {
                    string[] strZIP = strGrid.Split(',');
                    // A row is used only when it has at least four fields and CheckString accepts
                    // its first field with the argument 2.
                    if ((strZIP.Length >= 4) && CheckString(ref strZIP[0], 2))
                    {
                        string strNo = strZIP[0];
                        // The code is the text before an "H", or the whole field if there is none,
                        // parsed as hex when it has at most two characters; "3AH" gives 0x3A.
                        int pos = strNo.IndexOf("H");
                        if (pos == (-1))
                            pos = strNo.Length;

                        if (pos <= 2)
                        {
                            UInt16 Ecode1 = Convert.ToUInt16(strNo.Substring(0, pos), 16);
                            if (Ecode1 == ErrCode)
                            {
                                // col picks which field to return, and every tab in it is removed.
                                // The first matching row wins.
                                ErrMsg = strZIP[col];
                                while ((pos = ErrMsg.IndexOf('\t')) >= 0)
                                {
                                    ErrMsg = ErrMsg.Remove(pos, 1);
                                }
                                blRet = true;
                                break;
                            }
                        }
                    }
                }
            }//while
            sr.Close();
            return blRet;
        }

        public bool GetStdErrMsg(byte ErrReg, ref string ErrMsg)
        {
            string ErrList;
            byte ICRC = 0x80;
            byte UNC = 0x40;
            byte IDNF = 0x10;
            byte ABRT = 0x04;
            byte TKNF = 0x02;
            byte AMNF = 0x01;


            // Checks the standard ATA error-register bits in a fixed order (UNC, ICRC, IDNF, ABRT,
            // AMNF, then TKNF) and reports only the first bit that is set. For example, 0x84 has
            // ICRC and ABRT set and gives "UDMA CRC Error". A register with none of these bits,
            // such as 0x08 or 0x20, gives an empty message and false.
            if ((UNC & ErrReg) > 0)
            {
                ErrList = "Uncorrectable ECC Error";
                ErrMsg = ErrList;
                return true;

            }
            else if ((ICRC & ErrReg) > 0)
            {
                ErrList = "UDMA CRC Error";
                ErrMsg = ErrList;
                return true;
            }
            else if ((IDNF & ErrReg) > 0)
            {
                ErrList = "ID Not Found";
                ErrMsg = ErrList;
                return true;

            }
            else if ((ABRT & ErrReg) > 0)
            {
                ErrList = "Aborted Command";
                ErrMsg = ErrList;
                return true;
            }
            else if ((AMNF & ErrReg) > 0)
            {
                ErrList = "Address Mark Not Found";
                ErrMsg = ErrList;
                return true;
            }
            else if ((TKNF & ErrReg) > 0)
            {
                ErrList = "Track 0 Not Found";
                ErrMsg = ErrList;
                return true;
            }
            ErrMsg = "";
            return false;
        }
        #endregion

        #region CompareString
        /// <summary>
        /// Compare two strings, ignoring the positions of the disregard string.
        /// </summary>
        /// <param name="strData1"> [I ] String 1.</param>
        /// <param name="strData2"> [I ] String 2.</param>
        /// <param name="Disregard"> [I ] Disregard Check Data.</param>
        /// <returns>true=EQ, false=Not EQ. </returns>
        public bool CompareString(
            string strData1,		// [I ] String 1.
            string strData2,		// [I ] String 2.
            string Disregard		// [I ] Disregard Check Data.
            )
        {
            string str1 = strData1;
            string str2 = strData2;

            // Every position where Disregard starts in strData2 is removed from both strings, one
            // character at a time, before they are compared. For example, "AB1D" and "AB*D" with
            // "*" both become "ABD" and match. strData1 must have a character at each removed
            // position.
            Int32 pos = str2.IndexOf(Disregard);
            while (pos >= 0)
            {
                str1 = str1.Remove(pos, 1);
                str2 = str2.Remove(pos, 1);

                pos = str2.IndexOf(Disregard);
            }
            if (str1 == str2)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Check Disable Data Register
        /// <summary>
        /// Check Disable Data Register.
        /// </summary>
        /// <param name="iModelType">[I ] Device Model Type.</param>
        /// <param name="FirmWare">[I] Firmware Revision String.</param>
        /// <returns>true=Data Register disabled. </returns>
        public bool CheckDisableDataReg(		// bool type
            int iModelType			// [I ] Device Model Type.
            , string FirmWare
            )
        {
            bool blRet = false;
            // The listed model types keep the data register enabled, and every unlisted type
            // disables it. Model 10 disables it only when firmware characters 5 to 7 are "73A" or
            // "75A", so "ABCDE73A" gives true; FirmWare needs at least eight characters for that
            // check.
            switch (iModelType)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 12:
                case 20:
                case 23:
                    blRet = false;
                    break;
                case 10:
                    string substr = FirmWare.Substring(5, 3);
                    if (substr == "73A" || substr == "75A")
                    {
                        blRet = true;
                    }
                    break;
                default:
                    blRet = true;
                    break;
            }
            return blRet;
        }
        #endregion

        #region Check Disable 00DAMD Command
        /// <summary>
        /// Check Disable Read Long Ext. Command.
        /// </summary>
        /// <param name="iModelType">[I ] Device Model Type.</param>
        /// <returns>true=Read Long Ext. disabled. </returns>
        public bool CheckDisableReadLongExt(	// bool type
            int iProduct,
            int iModelType			// [I ] Device Model Type.
            )
        {
            bool blRet = true;

            // PRODUCT_ODAWARA always returns false. For other products the listed model types
            // return false and any other type returns true, so model 41 (the SATA renumbering in
            // GetHddInfo) returns true.
            if (iProduct == PRODUCT_ODAWARA)
            {
                blRet = false;
            }
            else
            {
                switch (iModelType)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 10:
                    case 11:
                    case 12:
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 26:
                    case 28:
                        blRet = false;
                        break;
                    default:
                        blRet = true;
                        break;
                }
            }
            return blRet;
        }
        #endregion

        #region Spec Value Calc
        /// <summary>
        /// Spec Value Calc.
        /// </summary>
        /// <param name="strModel">[I ] Target Model Name.</param>
        /// <param name="iOriCode">[I ] PreError Code.</param>
        /// <returns>Value. </returns>
        public string GetSpecValue(string strModel, int iOriCode)
        {
            string strFilename;
            string strGrid = "";
            string strLine;
            string strPat = Application.StartupPath;
            // GRID.BIN is gzip text beside the executable. Each line holds a model name, a tab,
            // and a comma list of hex-code:value pairs that GetSpecStr reads.
            strFilename = strPat + @"\GRID.BIN";
            // An empty model or a missing file returns an empty string before any temp file is
            // made.
            if ((strModel == "") || (strModel == null))
            {
                return "";
            }
            strModel = strModel.TrimStart();
            strModel = strModel.TrimEnd();
            if (File.Exists(strFilename) != true)
            {
                return "";
            }

            string strFilePath = Path.GetTempFileName();
            string strTmpFilePath = Path.GetTempFileName();
            File.Copy(strFilename, strFilePath, true);
            GZLibClass gz = new GZLibClass();
            if (gz.UnZipFile(strFilePath, ref strTmpFilePath, true) != DecodeGZ.GZ_OK)
            {
                MyFileDelete(strFilePath);
                MyFileDelete(strTmpFilePath);
                return "";
            }
            MyFileDelete(strFilePath);
            string[] strZIP;
            using (StreamReader sr = new StreamReader(strTmpFilePath, Encoding.Default))
            {
                while (sr.Peek() != (-1))
                {
                    strLine = sr.ReadLine();
                    if (strLine.Trim() != "")
                    {
                        strZIP = strLine.Split('\t');
                        int iRet = CompareModelName(strModel, strZIP[0]);
                        // Unlike DeviceCheck, any nonzero match level is accepted. The first
                        // matching line that has an entry for iOriCode ends the scan, while a
                        // matching line without one lets the scan continue.
                        if (iRet != 0)
                        {
                            strGrid = GetSpecStr(iOriCode, strZIP[1]);
                            if (strGrid != "")
                            {
                                break;
                            }
                        }
                    }
                }
                sr.Close();
            }
            return strGrid;
        }
        #endregion

        #region Compare Model string
        /// <summary>
        /// Compare Model string
        /// </summary>
        /// <param name="strMdOrig">[I ] Model Name 1.</param>
        /// <param name="strMdComp">[I ] Model Name 2.</param>
        /// <returns>0: No match. else match level (1 = equal). </returns>
        public int CompareModelName(
            string strMdOrig,
            string strMdComp
            )
        {
            string strOrigP = "";
            string strCompP = "";

            // Returns a match level: 1 for identical names, 2 to 7 for looser matches (lower is
            // closer), and 0 for no match.
            Int16 iRet = 0;
            string strOrig = strMdOrig;

            // equal (Model No.)
            if (strOrig == strMdComp)
            {
                iRet = 1;
                return iRet;
            }

            // Both names are padded to 20 characters so that the fixed-offset Substring calls
            // below stay in range for short names.
            strOrig = strOrig.PadRight(20, ' ');
            strMdComp = strMdComp.PadRight(20, ' ');
            // Two eight-character maker-prefix spellings are stripped from the first name only,
            // before the prefix branches.
            if (strOrig.Substring(0, 7) == "Hitachi")
            {
                strOrig = strOrig.Remove(0, 8);	// Remove maker prefix.
            }
            if (strOrig.Substring(0, 8) == "HITACHI ")
            {
                strOrig = strOrig.Remove(0, 8);	// Remove maker prefix.
            }
            if (strOrig.Substring(0, 7) == "HITACHI")
            {
                strOrigP = strOrig.Substring(8, 3) + strOrig.Substring(12, 1);
                strCompP = strMdComp.Substring(8, 3) + strMdComp.Substring(12, 1);
                if (strOrigP == strCompP)
                {
                    iRet = 2;
                }
            }
            else if (strOrig.Substring(0, 2) == "IC")
            {
                // The two-letter "IC" branch compares positions 10 and 11, and the following
                // three-letter branch compares positions 5 and 6; a match gives level 2.
                if (strOrig.Substring(10, 2) == strMdComp.Substring(10, 2))
                {
                    iRet = 2;
                }
            }
            else if (strOrig.Substring(0, 3) == "IBM")
            {
                if (strOrig.Substring(5, 2) == strMdComp.Substring(5, 2))
                {
                    iRet = 2;
                }
            }
            else
            {
                // In the general case the first three characters must agree, and the checks then
                // run from strictest to loosest on positions 3 to 6 and 9 to 12. For example,
                // "ABC1234567890" against "ABC1299567890" differs at 3 to 6 (1234 vs 1299) but
                // agrees at 3 to 4 and at 9 to 12 (7890), so the result is 3.
                strOrigP = strOrig.Substring(0, 3);
                if (strOrig.Substring(0, 3) == strMdComp.Substring(0, 3))
                {
                    // When positions 9 to 11 of the first name hold the fixed three-letter tag,
                    // only positions 5 to 8 are compared, giving level 2 or no match.
                    if (strOrig.Substring(9, 3) == "SUN")
                    {
                        if (strOrig.Substring(5, 4) == strMdComp.Substring(5, 4))
                        {
                            iRet = 2;
                        }
                    }
                    else if ((strOrig.Substring(3, 4) == strMdComp.Substring(3, 4))
                        && (strOrig.Substring(9, 4) == strMdComp.Substring(9, 4)))
                    {
                        iRet = 2;
                    }
                    else if ((strOrig.Substring(3, 2) == strMdComp.Substring(3, 2))
                        && (strOrig.Substring(9, 4) == strMdComp.Substring(9, 4)))
                    {
                        iRet = 3;
                    }
                    else if ((strOrig.Substring(3, 2) == strMdComp.Substring(3, 2))
                        && (strOrig.Substring(9, 2) == strMdComp.Substring(9, 2)))
                    {
                        iRet = 4;
                    }
                    else if (strOrig.Substring(9, 4) == strMdComp.Substring(9, 4))
                    {
                        // Levels 5 to 7 ignore positions 3 to 8 and compare only 4, 2 or 1
                        // characters starting at position 9.
                        iRet = 5;
                    }
                    else if (strOrig.Substring(9, 2) == strMdComp.Substring(9, 2))
                    {
                        iRet = 6;
                    }
                    else if (strOrig.Substring(9, 1) == strMdComp.Substring(9, 1))
                    {
                        iRet = 7;
                    }
                }
            }

            return iRet;
        }
        #endregion

        #region spec string
        /// <summary>
        /// Spec Value Calc.
        /// </summary>
        /// <param name="iOriginate">[I ] PreError Code.</param>
        /// <param name="strCompStr">[I ] Target Spec. List.</param>
        /// <returns>Value. </returns>
        private string GetSpecStr(
            int iOriginate,
            string strCompStr
            )
        {
            string[] strGrids;
            string[] strZIP;

            string strRet = "";
            if (strCompStr == null)
            {
                return "";
            }
            else if (strCompStr == "")
            {
                return "";
            }

            string strGrid = strCompStr;
            int iOri;

            // The list is split on commas, and each item is split on a colon into a hex code and a
            // value. The last item with a matching code wins, so "1A:5,2B:7" with 0x2B returns
            // "7". A code that is not valid hex makes Convert throw.
            strGrids = strGrid.Split(',');
            for (int i = 0; i < strGrids.GetLength(0); i++)
            {
                string strTmp = strGrids[i];
                strZIP = strTmp.Split(':');
                iOri = Convert.ToInt32(strZIP[0], 16);
                if (iOriginate == iOri)
                {
                    strRet = strZIP[1];
                }
            }
            return strRet;
        }
        #endregion

        #region Device Status
        /// <summary>
        /// Initialize Device.
        /// </summary>
        public int DeviceInit()
        {
            int error = -1;

            // Returns at once when the status register already maps to ready. Otherwise a soft
            // reset is sent; if it succeeds, the default max ECC is applied and the first failing
            // ERP get or set result replaces the reset result.
            error = GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO));
            if (error != HDD_LLCMD_COMPLETE)
            {
                error = IssueSoftReset();
                if (error == HDD_LLCMD_COMPLETE)
                {
                    SetDefaultMaxECC(m_diTest, m_ptAtaIO,m_Hddinfo, ref m_alCommandLIst);
                    if (iGETERPStatus != HDD_LLCMD_COMPLETE)
                    {
                        error = iGETERPStatus;
                    }
                    else if (iSETERPStatus != HDD_LLCMD_COMPLETE)
                    {
                        error = iSETERPStatus;
                    }
                }
            }
            return error;
        }

        public int IssueSoftReset()
        {
            int error = 0;
            SoftReset srcmd = new SoftReset(m_diTest);
            // Uses a new SoftReset on the current port and returns its result unchanged.
            error = srcmd.IssueCommand(m_ptAtaIO);

            return error;
        }

        /// <summary>
        /// Read STS Register.
        /// </summary>
        /// <returns> Status Register Value.</returns>
        public override uint ReadStatus(
            NorteVexDirectIO.DirectIO diTest,
            PortInfo ptAtaIO
            )
        {
            stsCheckcmd = new ATACommand(diTest);
            // Returns the raw status byte; GetSTStatus turns it into a code.
            return stsCheckcmd.ReadSTSRegister(ref ptAtaIO);
        }

        /// <summary>
        /// Check Device Head Register.
        /// </summary>
        /// <returns> Device Head Register Value.</returns>
        public uint CheckDeviceHead(
            NorteVexDirectIO.DirectIO diTest,
            PortInfo ptAtaIO
            )
        {
            stsCheckcmd = new ATACommand(diTest);
            uint val = stsCheckcmd.ReadDHRegister(ref ptAtaIO);
            // A value of 0xB0 triggers DeviceInit and a second read through the same command
            // object. That second value is returned whatever DeviceInit reports.
            if (val == 0xB0)
            {
                DeviceInit();
                val = stsCheckcmd.ReadDHRegister(ref ptAtaIO);
            }
            return val;
        }

        /// <summary>
        /// Get Status Code from Status Register Value.
        /// </summary>
        /// <returns> Status Code.</returns>
        public override int GetSTStatus(uint uiStVal)
        {
            int rc;

            int stat = (int)uiStVal;
            // When the low seven bits are all set, as with 0x7F or 0xFF, no device answered, and
            // the result is 4 before any other test.
            if ((stat & 127) == 127)
            {
                rc = 4;
                return rc;
            }

            // Bit 0x02 (IDX) is cleared so it cannot affect the match; 0x52 becomes 0x50.
            stat &= 0xFD;
            // Codes: 0 is ready (0x50); 1 is ERR (0x51, or 0x59 with DRQ); 2 is BSY set (0xD0
            // gives 2); 3 is DRQ (0x58); 4 is all zero; 5 is anything else. Only exact values
            // match, so 0x54 with CORR set gives 5.
            if (stat == 0x50)
            {
                rc = 0;
            }
            else if ((stat == 0x51) || (stat == 0x59))
            {
                rc = 1;
            }
            else if ((stat & 0x80) != 0)
            {
                rc = 2;
            }
            else if (stat == 0x58)
            {
                rc = 3;
            }
            else if (stat == 0x00)
            {
                rc = 4;
            }
            else
            {
                rc = 5;
            }

            return rc;
        }


        #endregion

        #region Get Time
        /// <summary>
        /// Get SMARt Self Test Execution Time
        /// </summary>
        /// <returns>return=0:Error or time is no limit</returns>
        public int GetSMARTSelfTestTime()
        {
            // Returns seconds, or 0 when nothing could be read. Model rules or IDENTIFY give fixed
            // times, and the SMART attribute path runs only when they do not.
            int time = 0;
            int error;
            string log_str = "";
            bool bSmartLock = true;

            // The model-type-13 check applies to any product, not only Torbetix.
            if (((m_Hddinfo.ProductType == PRODUCT_TORBETIX) && (m_Hddinfo.ModelType == 9))
                 || (m_Hddinfo.ModelType == 13))
            {
                ATAIdentify identify = new ATAIdentify(m_diTest, ref m_alCommandLIst);
                error = identify.GetStatus(ref m_ptAtaIO);
                // IDENTIFY is retried once after a soft reset when the first attempt does not
                // return 0.
                error = identify.IssueCommand(m_ptAtaIO);
                if (error != 0)
                {
                    SoftReset srcmd = new SoftReset(m_diTest);
                    srcmd.IssueCommand(m_ptAtaIO);
                    error = identify.IssueCommand(m_ptAtaIO);
                }

                if (error == 0)
                {
                    // Uses IDENTIFY word 155 with only its low seven bits: 0x21 gives 1440 seconds
                    // and 0x22 gives 2790 seconds. Any other value, or a failed IDENTIFY, leaves
                    // the time to the SMART path.
                    ushort offset155 = (ushort)identify.uiBuffer[155];
                    offset155 &= 0x7F;
                    if (offset155 == 0x21)
                    {
                        time = 1440;
                        bSmartLock = false;
                    }
                    else if (offset155 == 0x22)
                    {
                        time = 2790;
                        bSmartLock = false;
                    }
                }
            }
            else if ((m_Hddinfo.ProductType == PRODUCT_TORBETIX) && (m_Hddinfo.ModelType == 28))
            {
                // Model 28 is chosen by capacity string: 30GB gives 3150, 40GB 3600, 60GB 6300,
                // and 80GB or any other capacity 7200 seconds.
                if (m_Hddinfo.Capacity == "30GB")
                {
                    time = 3150;
                    bSmartLock = false;
                }
                else if (m_Hddinfo.Capacity == "40GB")
                {
                    time = 3600;
                    bSmartLock = false;
                }
                else if (m_Hddinfo.Capacity == "60GB")
                {
                    time = 6300;
                    bSmartLock = false;
                }
                else if (m_Hddinfo.Capacity == "80GB")
                {
                    time = 7200;
                    bSmartLock = false;
                }
                else
                {
                    time = 7200;
                    bSmartLock = false;
                }
            }

            if (bSmartLock)
            {
                // SMART is unlocked before the attribute read and locked again afterwards. If the
                // unlock fails, no read happens and the method returns 0.
                SMARTTest smb = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                smb.SecurityLevel = SecurityLevel;
                error = smb.SMARTUnLock(ref log_str);
                if (error == 0)
                {
                    ATASMART smrtcmd = new ATASMART(m_diTest, m_ptAtaIO, ref m_alCommandLIst);
                    error = smrtcmd.SMARTReadAttributeIssue();

                    if (error == 0)
                    {
                        SMART cls_smrt = new SMART(m_Hddinfo);
                        stSmartAttr st_attrval = cls_smrt.SMARTReadAttrVal(smrtcmd.uiBuffer, false);
                        // The extended self-test time is treated as minutes and given a 1.5
                        // margin; 20 minutes gives 20 * 60 * 1.5 = 1800 seconds. A failed
                        // attribute read leaves the time at 0.
                        time = (int)((st_attrval.ExtSTTime) * 60 * 1.5);
                        cls_smrt = null;
                    }
                    smrtcmd = null;

                    error = smb.SMARTLock(ref log_str);
                }
            }
            return time;
        }

        /// <summary>
        /// Get SecurityErase Command Execution Time
        /// </summary>
        /// <returns>return=0:Error or time is no limit</returns>
        public int GetSecurityEraseTime()
        {
            int time = 0;

            ATAIdentify identify = new ATAIdentify(m_diTest, ref m_alCommandLIst);
            identify.IssueCommand(m_ptAtaIO);

            time = (int)identify.uiBuffer[89];					// time = value * 2 minutes.
            // Converted to seconds with a 1.5 margin, so a word 89 of 30 gives 30 * 60 * 2 * 1.5 =
            // 5400 seconds.
            time = (int)(time * 60 * 2 * 1.5);

            // Model types 12 and 20 use 2160 seconds and model 23 uses 2880, whatever word 89
            // holds.
            if ((m_Hddinfo.ModelType == 12)
                 || (m_Hddinfo.ModelType == 20))
            {
                time = 2160; // [sec]
            }
            else if (m_Hddinfo.ModelType == 23)
            {
                time = 2880; // [sec]
            }

            // A time of zero, from word 89 being 0, falls back by category: 16 gives 8000 seconds
            // and 32 gives 16000 seconds, and any other category returns 0.
            if (time == 0)
            {
                if (m_Hddinfo.Category == 16)
                {
                    time = 8000; // [sec]
                }
                else if (m_Hddinfo.Category == 32)
                {
                    time = 16000; // [sec]
                }
            }

            return time;
        }
        #endregion

        #region SetDefaultMaxECC
        /// <summary>
        /// SET Max correcting bits.
        /// </summary>
        /// <param name="diScan">[I ] Direct IO.</param>
        /// <param name="portInfo">[I ] Target port information.</param>
        /// <param name="hdd_info">[I ] Drive Information.</param>
        public void SetDefaultMaxECC(
            DirectIO diScan,
            PortInfo portInfo,
            HDDInfoStruct hdd_info,
            ref ArrayList alComList
            )
        {
            // Only Torbetix products are handled. For every other product, iGETERPStatus and
            // iSETERPStatus keep their earlier values.
            if (hdd_info.ProductType == PRODUCT_TORBETIX)
            {
                TaskFileRegStruct tfp = new TaskFileRegStruct();
                VND_GetERPParameters GetERP = new VND_GetERPParameters(diScan, hdd_info, ref alComList);
                // tfp receives the current ERP parameters. Its CH_Reg is compared with the target
                // ECC value, and nothing is written when they already agree.
                iGETERPStatus = GetERP.IssueCommand(portInfo, ref tfp);
                if (iGETERPStatus == HDD_LLCMD_COMPLETE)
                {
                    // Set Default Max ECC
                    int iVal = GetDefaultMaxECC(hdd_info);
                    if (iVal != -1)
                    {
                        byte ecc_val = (byte)iVal;
                        if (tfp.CH_Reg != ecc_val)
                        {
                            VND_SetERPParameters SetERP = new VND_SetERPParameters(diScan, hdd_info, ref alComList);
                            // For model type 1, read from m_Hddinfo rather than the hdd_info
                            // argument, the value is OR-ed into Data_Reg; every other model sets
                            // CH_Reg directly.
                            if (m_Hddinfo.ModelType == 1)
                            {
                                tfp.Data_Reg |= ecc_val;
                            }
                            else
                            {
                                tfp.CH_Reg = ecc_val;
                            }
                            // iSETERPStatus is updated only when a write is needed, so a value
                            // that already matches leaves the earlier set status in place.
                            iSETERPStatus = SetERP.IssueCommand(portInfo, tfp);
                        }
                    }
                }
            }
        }

        public int GetDefaultMaxECC(HDDInfoStruct hdd_info)
        {
            // Target ECC values for PRODUCT_TORBETIX model types: 15 for models 1 and 36, 20 for
            // 2, 3, 4, 7, 9, 13 and 14, and 16 for the long list. Any other model or product gives
            // -1, which SetDefaultMaxECC treats as nothing to set.
            int iRet = -1;
            if (hdd_info.ProductType == PRODUCT_TORBETIX)
            {
                switch (hdd_info.ModelType)
                {
                    case 1:
                        iRet = 15;
                        break;
                    case 2: case 3: case 4: case 7:
                    case 9: case 13: case 14:
                        iRet = 20;
                        break;
                    case 8: case 10: case 11: case 15: case 16: case 17:
                    case 18: case 19: case 21: case 22: case 24: case 25:
                    case 26: case 27: case 29: case 30: case 31: case 32:
                    case 33: case 34: case 35: case 37: case 38: case 39:
                    case 40: case 41: case 42: case 43: case 44: case 45:
                    case 46: case 47: case 48: case 49: case 50: case 51:
                    case 52: case 53: case 54:
                        iRet = 16;
                        break;
                    case 36:
                        iRet = 15;
                        break;
                    default:
                        break;
                }
            }
            return iRet;
        }
        #endregion

        #region ImmediateHDD
        /// <summary>
        /// Area of immediate HDD processing.
        /// </summary>
        public override void ImmediateHDD()
        {
            // Collects test-end warnings, which are saved to the log at the end even when the
            // buffer is empty.
            StringBuilder strSB_hst = new StringBuilder();
            int error;

            // With blIgnoreDCO set, no command is sent and only the log save runs.
            if (m_Hddinfo.blIgnoreDCO == false)
            {
                ATAIdentify identify = new ATAIdentify(m_diTest, ref m_alCommandLIst);
                identify.WaitBusy(5, ref m_ptAtaIO);

                // GetStatus 2 means the drive is still busy after the wait, so no command is sent
                // and a warning is written instead.
                if (identify.GetStatus(ref m_ptAtaIO) != 2)
                {
                    // DCO check and resume(SSFE Set).
                    if ((m_Hddinfo.ProductType == PRODUCT_TORBETIX) && (m_Hddinfo.Category != 8))
                    {
                        // DCO Restore at the time of the test end
                        int error_count = 3;

                        error = identify.IssueCommand(m_ptAtaIO);
                        // Runs at most three rounds. In each round where IDENTIFY failed or
                        // reports error logging off, SMART error logging is enabled and IDENTIFY
                        // is read again. The loop ends as soon as logging reads as on.
                        for (int cnt = 0; cnt < error_count; cnt++)
                        {
                            if ((error != HDD_LLCMD_COMPLETE) || (identify.blErrorLogging == false))
                            {
                                Console.WriteLine("DCO Restor ( Test End )");
                                ATASwitchSMARTErrorLogging sse = new ATASwitchSMARTErrorLogging(ref m_diTest,
                                                                                                              ref m_ptAtaIO,
                                                                                                              ref m_Hddinfo);
                                sse.EnableSMARTErrorLogging();
                                error = identify.IssueCommand(m_ptAtaIO);
                            }
                            if (identify.blErrorLogging == true)
                            {
                                break;
                            }
                        }

                        // If logging is still off after the rounds above, the warning lines are
                        // added.
                        if (identify.blErrorLogging == false)
                        {
                            strSB_hst.Append(" ==============================================================================================\r\n");
                            strSB_hst.Append("                 SMART Error Log cannot be enabled at the time of the test end\r\n");
                        }
                    }

                    // Stop the motor. 
                    StandbyImmediate sicmd = new StandbyImmediate(m_diTest, ref m_alCommandLIst);
                    // Sent whether or not error logging could be restored.
                    sicmd.IssueCommand(m_ptAtaIO);
                }
                else
                {
                    strSB_hst.Append(" ==============================================================================================\r\n");
                    strSB_hst.Append("                 SMART Error Log cannot be enabled at the time of the test end\r\n");
                }
            }

            // Log File Save
            LogFile.SaveLog(ref SaveFilePath, ref strSB_hst);
        }
        #endregion

        #region TestTerminate
        /// <summary>
        /// Terminate offline self-diagnostic.
        /// </summary>
        public override void TestTerminate(ResultStruct rsltData)
        {
            // Records a DIAG test-end event with the main L10 and L15 error codes, each narrowed
            // to ushort.
            RecordVelviBexEventLog rhtel = new RecordVelviBexEventLog(m_diTest, m_ptAtaIO, m_Hddinfo);
            rhtel.RecordEvent_TestEnd("DIAG", false, (ushort)rsltData.ErrCodeL10_main, (ushort)rsltData.ErrCodeL15_main);
        }
        #endregion

        #region TestTerminate
        /// <summary>
        /// Terminate offline self-diagnostic.
        /// </summary>
        public override void TestTerminate()
        {

        }
        #endregion

        protected override ulong ErrorCheck(ulong ulErrNum, string strErrConts)
        {
            // ulErrNum indexes m_ErrInfo, so it must fit an int and lie within that array.
            int iErrorNo = Convert.ToInt32(ulErrNum);

            ulong ulErrLBA = SetErrorInfo(ref m_ErrInfo[iErrorNo]);

            // write sector
            if ((m_iRepairFlag != 0) && (m_ulCurRepair < m_ulMaxRepair))
            {
                // With repair on and m_ulCurRepair below m_ulMaxRepair, the sector is rewritten
                // and the WriteRepair result becomes SoftErrorFlag, which SetErrorLog prints as *,
                // W or R. The counter counts attempts, not successes.
                m_ErrInfo[iErrorNo].SoftErrorFlag = WriteRepair(ulErrLBA);
                m_ulCurRepair++;

                // With m_iRepairLogFlag at 0, an error that got a repair attempt is not logged; an
                // error without a repair attempt is always logged.
                if (m_iRepairLogFlag == 0)
                {
                    return m_ErrInfo[iErrorNo].ErrorLBA;
                }
            }

            SetErrorLog(ulErrNum, strErrConts);

            return m_ErrInfo[iErrorNo].ErrorLBA;
        }

        public void SetErrorLog(ulong ulErrNum, string strErrConts)
        {
            int iErrorNo = Convert.ToInt32(ulErrNum);
            string strTmp = "";

            // The column header is written only before the first error, index 0.
            if (iErrorNo == 0)
            {
                m_strErrMsg.Append("   [     LBA   ] P-cyl hd   sn       ER:ST;CM:EXT.:       Comment\r\n");
            }

            // The following message area starts from 4 positions.
            m_strErrMsg.Append("   [" + string.Format("{0,10:#########0}", m_ErrInfo[iErrorNo].ErrorLBA.ToString("X")) + "h]");
            // The LBA is written in hex, right-aligned in ten places, so 0x1A2B gives "[
            // 1A2Bh]". Cylinder, head and sector follow, padded to widths 6, 2 and 4.
            m_strErrMsg.Append(m_ErrInfo[iErrorNo].phyCyl.ToString().PadLeft(6, ' ') + ",");
            m_strErrMsg.Append(m_ErrInfo[iErrorNo].phyHead.ToString().PadLeft(2, ' ') + ",");
            if (m_Hddinfo.ProductType == PRODUCT_ODAWARA)//ODAWARA
            {
                // Only PRODUCT_ODAWARA prints a physical sector number; other products print four
                // blanks inside the parentheses.
                m_strErrMsg.Append(m_ErrInfo[iErrorNo].phySector.ToString().PadLeft(4, ' ') + "(");
                m_strErrMsg.Append(m_ErrInfo[iErrorNo].phyPSN.ToString().PadLeft(4, ' ') + ");");
            }
            else
            {
                m_strErrMsg.Append(m_ErrInfo[iErrorNo].phySector.ToString().PadLeft(4, ' ') + "(    );");
            }

            // ER, ST and CM are two-digit hex values separated by ':', ';' and ':', as in the
            // header.
            m_strErrMsg.Append(m_ErrInfo[iErrorNo].ErrReg.ToString("X2") + ":");
            m_strErrMsg.Append(m_ErrInfo[iErrorNo].Status.ToString("X2") + ";");
            m_strErrMsg.Append(m_ErrInfo[iErrorNo].CMDCode.ToString("X2") + ":");

            if (strErrConts == "")
            {

                // ErrCode1 and ErrCode0 form a four-digit hex code, high byte first. For example,
                // 0x12 and 0x34 give "1234" and usTemp 0x1234, which picks the vendor description.
                m_strErrMsg.Append(m_ErrInfo[iErrorNo].ErrCode1.ToString("X2") + m_ErrInfo[iErrorNo].ErrCode0.ToString("X2") + ":");
                strTmp = m_ErrInfo[iErrorNo].ErrCode1.ToString("X2") + m_ErrInfo[iErrorNo].ErrCode0.ToString("X2");
                ushort usTemp = Convert.ToUInt16(strTmp, 16);
                if (m_Hddinfo.ProductType == PRODUCT_ODAWARA)//ODAWARA
                {
                    ATAQualenixTests ota = new ATAQualenixTests();
                    ota.GetExtendedMsg(usTemp, ref strTmp);
                    strTmp = string.Format("{0,-46:0}", strTmp);
                }
                else if (m_Hddinfo.ProductType == PRODUCT_TORBETIX)
                {
                    strTmp = SCodeDecode.GetDescription(m_Hddinfo, usTemp);
                    strTmp = string.Format("{0,-46:0}", strTmp);
                }
                else
                {
                    // Other products show the standard error-register text from GetStdErrMsg,
                    // padded to 23 characters and prefixed with the register in parentheses, as in
                    // "(40)Uncorrectable ECC Error".
                    byte bErrReg = m_ErrInfo[iErrorNo].ErrReg;
                    GetStdErrMsg(bErrReg, ref strTmp);
                    strTmp = string.Format("{0,-23:0}", strTmp);
                    strTmp = "(" + m_ErrInfo[iErrorNo].ErrReg.ToString("X2") + ")" + strTmp;
                }
            }
            else
            {
                // A description supplied by the caller replaces the extended code with "0000:".
                m_strErrMsg.Append("0000:");
                strTmp = string.Format("{0,-23:0}", strErrConts);
            }

            // Every description is padded or cut to exactly 22 characters, which keeps the time
            // column at a fixed offset. For example, "(40)Uncorrectable ECC Error" becomes
            // "(40)Uncorrectable ECC ".
            m_strErrMsg.Append(strTmp.PadRight(22).Substring(0, 22));	// 22 Bit.

            m_strErrMsg.Append(" " + string.Format("{0:HH:mm:ss}", m_ErrInfo[iErrorNo].ErrTime));

            // The marks come from WriteRepair: 1 means rewritten and read back, 2 means the write
            // failed, and 3 means the read-back failed. 0 (no repair) adds nothing.
            switch (m_ErrInfo[iErrorNo].SoftErrorFlag)
            {
                case 0x01:
                    m_strErrMsg.Append(" *");
                    break;
                case 0x02:
                    m_strErrMsg.Append(" W");
                    break;
                case 0x03:
                    m_strErrMsg.Append(" R");
                    break;

            }
            m_strErrMsg.Append("\r\n");
        }


        public byte WriteRepair(ulong ulErrLBA)
        {
            // Returns 1 when the one-sector write and the read-back both complete, 2 when the
            // write fails (no read is tried), and 3 when only the read-back fails.
            byte bRetVal = 0;
            int error = 0;

            // write sector
            ATACommand wt = new WriteSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            ((WriteSectors)wt).SetDataBuffer(0, 1);
            // One sector at ulErrLBA is written from the buffer set up by SetDataBuffer(0, 1) and
            // then read back.
            error = wt.IssueCommand(m_ptAtaIO, ulErrLBA, 1);
            if (error == HDD_LLCMD_COMPLETE)
            {
                // read sector
                ATACommand rd = new ReadSectors(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                error = rd.IssueCommand(m_ptAtaIO, ulErrLBA, 1);
                if (error == HDD_LLCMD_COMPLETE)
                {
                    bRetVal = 1;
                }
                else
                {
                    bRetVal = 3;
                }
            }
            else
            {
                bRetVal = 2;
            }

            return bRetVal;
        }

        protected virtual ulong SetErrorInfo(ref ErrorInfoStruct ErrInfo)
        {
            byte[] bTaskFileVal = new byte[8];

            // cmd must already hold a command object. Its error LBA is read in 48-bit or 28-bit
            // form according to Over48BitLBAFlag, and its issue register 11 gives CMDCode.
            ulong ulLBA = cmd.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);

            ATACommand tf = new ATACommand(m_diTest);
            tf.ReadTaskFile(m_ptAtaIO, ref bTaskFileVal);

            // Task-file byte 7 is the status and byte 1 the error register, the same layout that
            // GetHddInfo stores.
            ErrInfo.Status = bTaskFileVal[7];
            ErrInfo.ErrReg = bTaskFileVal[1];
            ErrInfo.CMDCode = cmd.IssueRegister[11];
            ErrInfo.ErrorLBA = ulLBA;

            // The vendor helpers fill further ErrorInfoStruct fields for PRODUCT_ODAWARA and
            // PRODUCT_TORBETIX; other products keep only the generic fields set above.
            if (m_Hddinfo.ProductType == PRODUCT_ODAWARA)
            {
                QualenixErrorInfo oei = new QualenixErrorInfo(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                oei.GetErrorInfo(ref ErrInfo);
            }
            else if (m_Hddinfo.ProductType == PRODUCT_TORBETIX)
            {
                BrilanixErrorInfo fei = new BrilanixErrorInfo(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                fei.GetErrorInfo(ref ErrInfo);
            }
            // The timestamp is taken after the helpers have run, so it marks when collection
            // finished.
            ErrInfo.ErrTime = DateTime.Now;

            return ulLBA;
        }

        public CHSRecord TranslateLBAtoCHS(ulong ulLBA)
        {
            // Returns an empty CHSRecord when the first translation command fails; ulLBA is filled
            // only on the path for products other than PRODUCT_ODAWARA.
            CHSRecord Answerdata = new CHSRecord();
            int error = 0;

            if (m_Hddinfo.ProductType == PRODUCT_ODAWARA)
            {
                ReadPhysicalAddress readPhyAdd = new ReadPhysicalAddress(m_diTest, ref m_alCommandLIst);
                error = readPhyAdd.IssueCommand(m_ptAtaIO, ulLBA);
                if (error == HDD_LLCMD_COMPLETE)
                {
                    // Model types 10 and above use the newer physical-address, upper-native and
                    // SNA readouts, while lower types use the older calls.
                    if (m_Hddinfo.ModelType >= 10)
                    {
                        readPhyAdd.GetPhyAddressNew(m_ptAtaIO, ref Answerdata);
                    }
                    else
                    {
                        readPhyAdd.GetPhyAddress(m_ptAtaIO, ref Answerdata);
                    }
                    EngineeringMode engimd = new EngineeringMode(m_diTest, ref m_alCommandLIst);
                    NativeMode natmd = new NativeMode(m_diTest, ref m_alCommandLIst);
                    // Engineering mode and then native mode are switched on before the skewed read
                    // and switched off afterwards in reverse order. The off commands run whatever
                    // the skewed read returns.
                    error = engimd.IssueCommand(m_ptAtaIO, "ON");
                    error = natmd.IssueCommand(m_ptAtaIO, "ON");

                    ReadSkewedAddress readSkAdd = new ReadSkewedAddress(m_diTest, ref m_alCommandLIst);
                    SetUpperNativeAddress setUpAdd = new SetUpperNativeAddress(m_diTest, ref m_alCommandLIst);
                    if (m_Hddinfo.ModelType >= 10)
                    {
                        error = setUpAdd.IssueCommand(m_ptAtaIO, Answerdata);
                    }
                    error = readSkAdd.IssueCommand(m_ptAtaIO, Answerdata, 0);
                    // The physical sector number is taken only when the skewed read completes;
                    // otherwise uiPSN keeps its default value.
                    if (error == HDD_LLCMD_COMPLETE)
                    {
                        if (m_Hddinfo.ModelType >= 10)
                        {
                            Answerdata.uiPSN = readSkAdd.GetPhySectorSNA(m_ptAtaIO);
                        }
                        else
                        {
                            Answerdata.uiPSN = readSkAdd.GetPhySector(m_ptAtaIO);
                        }
                    }

                    error = natmd.IssueCommand(m_ptAtaIO, "OFF");
                    error = engimd.IssueCommand(m_ptAtaIO, "OFF");
                }
            }
            else
            {
                VND_TranslateLBAtoCHS tlc = new VND_TranslateLBAtoCHS(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                Answerdata.ulLBA = ulLBA;
                error = tlc.IssueCommand(m_ptAtaIO, Answerdata.ulLBA);

                if (error == HDD_LLCMD_COMPLETE)
                {
                    // 48-bit drives use the 48-bit readout, which also takes blDisableDataReg;
                    // other drives use the 28-bit form.
                    if (m_Hddinfo.Over48BitLBAFlag)
                    {
                      tlc.GetCHS48BitAddress(m_ptAtaIO, ref Answerdata,m_Hddinfo.blDisableDataReg);
                    }
                    else
                    {
                        tlc.GetCHSAddress(m_ptAtaIO, ref Answerdata);
                    }
                }
            }
            return Answerdata;
        }
        #region GetCommandHistory
        /// <summary>
        /// Get Command History Table
        /// </summary>
        /// <returns>Command History Table</returns>
        public override StringBuilder GetCommandHistory()
        {
            // Each entry is a byte[,] with the issued registers in column 0 and the returned ones
            // in column 1. Rows 11, 0, 10, 4, 2, 6 and 8 give COM/STS, FE/ER, DH, SC, SN, CL and
            // CH, and the odd rows 1, 3, 5, 7 and 9 form a second issued set.
            StringBuilder strSB = new StringBuilder();
            int iRet = 0;
            ArrayList alCmdName = new ArrayList();
            alCmdName = CreateCommandNameTable();
            for (int i = 0; i < m_alCommandLIst.Count; i++)
            {
                iRet = 0;
                byte[,] btReg = (byte[,])m_alCommandLIst[i];
                // When any of odd rows 1, 3, 5 or 7 is nonzero, the second issued set is printed
                // on its own line above the entry, starting with the same command byte. This
                // overload prints every entry, including all-zero ones.
                for (int j = 1; j < 9; j += 2)
                {
                    iRet += btReg[j, 0];
                }
                if (iRet > 0)
                {
                    // Command History     
                    strSB.Append(" " + btReg[11, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[1, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[10, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[5, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[3, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[7, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[9, 0].ToString("X2") + " ");
                    strSB.Append(" | \r\n");

                }
                // Command History                
                strSB.Append(" " + btReg[11, 0].ToString("X2") + " -");
                strSB.Append(" " + btReg[0, 0].ToString("X2") + " -");
                strSB.Append(" " + btReg[10, 0].ToString("X2") + " -");
                strSB.Append(" " + btReg[4, 0].ToString("X2") + " -");
                strSB.Append(" " + btReg[2, 0].ToString("X2") + " -");
                strSB.Append(" " + btReg[6, 0].ToString("X2") + " -");
                strSB.Append(" " + btReg[8, 0].ToString("X2") + " ");
                strSB.Append(" | ");


                // Command History
                strSB.Append(" " + btReg[11, 1].ToString("X2") + " -");
                strSB.Append(" " + btReg[0, 1].ToString("X2") + " -");
                strSB.Append(" " + btReg[10, 1].ToString("X2") + " -");
                strSB.Append(" " + btReg[4, 1].ToString("X2") + " -");
                strSB.Append(" " + btReg[2, 1].ToString("X2") + " -");
                strSB.Append(" " + btReg[6, 1].ToString("X2") + " -");
                strSB.Append(" " + btReg[8, 1].ToString("X2") + " ");
                // The name comes from the cmd.inf table through GetCommandName; an empty table
                // gives an empty name.
                strSB.Append("  " + GetCommandName(ref alCmdName, btReg));
                strSB.Append("\r\n");
            }

            return strSB;
        }

        public override StringBuilder GetCommandHistory(int iCount)
        {
            StringBuilder strSB = new StringBuilder();
            int iRet = 0;
            ArrayList alCmdName = new ArrayList();
            int iLoop = 0;
            // Only the newest five entries are printed, so 12 entries print indices 7 to 11.
            // Entries whose even issued rows 0 to 10 are all zero are skipped.
            if (m_alCommandLIst.Count > 5)
                iLoop = m_alCommandLIst.Count - 5;

            strSB.Append("-------------------------------------------------------------------------\r\n");
            strSB.Append("COM - FE - DH - SC - SN - CL - CH  | STS - ER - DH - SC - SN - CL - CH\r\n");
            strSB.Append("-------------------------------------------------------------------------\r\n");

            alCmdName = CreateCommandNameTable();
            for (int i = iLoop; i < m_alCommandLIst.Count; i++)
            {
                iRet = 0;
                byte[,] btReg = (byte[,])m_alCommandLIst[i];
                for (int j = 0; j < 11; j += 2)
                {
                    iRet += btReg[j, 0];
                }
                if (iRet != 0)
                {
                    iRet = 0;
                    for (int j = 1; j < 9; j += 2)
                    {
                        iRet += btReg[j, 0];
                    }
                    if (iRet > 0)
                    {
                        // Command History     
                        strSB.Append(" " + btReg[11, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[1, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[10, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[5, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[3, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[7, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[9, 0].ToString("X2") + " ");
                        strSB.Append(" | \r\n");

                    }
                    // Command History                
                    strSB.Append(" " + btReg[11, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[0, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[10, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[4, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[2, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[6, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[8, 0].ToString("X2") + " ");
                    strSB.Append(" | ");

                    // Command History
                    strSB.Append(" " + btReg[11, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[0, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[10, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[4, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[2, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[6, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[8, 1].ToString("X2") + " ");
                    strSB.Append("  " + GetCommandName(ref alCmdName, btReg));

                    strSB.Append("\r\n");
                }
            }

            return strSB;
        }

        public override StringBuilder GetCommandHistory(int iCount, ArrayList CmdList)
        {
            StringBuilder strSB = new StringBuilder();
            int iRet = 0;
            ArrayList alCmdName = new ArrayList();
            int iLoop = 0;
            // Same layout and skipping rules as the overload above, but applied to the CmdList
            // passed in instead of m_alCommandLIst.
            if (CmdList.Count > 5)
                iLoop = CmdList.Count - 5;

            strSB.Append("-------------------------------------------------------------------------\r\n");
            strSB.Append("COM - FE - DH - SC - SN - CL - CH  | STS - ER - DH - SC - SN - CL - CH\r\n");
            strSB.Append("-------------------------------------------------------------------------\r\n");

            alCmdName = CreateCommandNameTable();
            for (int i = iLoop; i < CmdList.Count; i++)
            {
                iRet = 0;
                byte[,] btReg = (byte[,])CmdList[i];
                for (int j = 0; j < 11; j += 2)
                {
                    iRet += btReg[j, 0];
                }
                if (iRet != 0)
                {
                    iRet = 0;
                    for (int j = 1; j < 9; j += 2)
                    {
                        iRet += btReg[j, 0];
                    }
                    if (iRet > 0)
                    {
                        // Command History     
                        strSB.Append(" " + btReg[11, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[1, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[10, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[5, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[3, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[7, 0].ToString("X2") + " -");
                        strSB.Append(" " + btReg[9, 0].ToString("X2") + " ");
                        strSB.Append(" | \r\n");

                    }
                    // Command History                
                    strSB.Append(" " + btReg[11, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[0, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[10, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[4, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[2, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[6, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[8, 0].ToString("X2") + " ");
                    strSB.Append(" | ");

                    // Command History
                    strSB.Append(" " + btReg[11, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[0, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[10, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[4, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[2, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[6, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[8, 1].ToString("X2") + " ");
                    strSB.Append("  " + GetCommandName(ref alCmdName, btReg));

                    strSB.Append("\r\n");
                }
            }

            return strSB;
        }

        #endregion
        #region CreateCommandNameTable
        /// <summary>
        /// Create command name Table.
        /// </summary>
        /// <returns>Command Name Table</returns>
        public ArrayList CreateCommandNameTable()
        {
            ArrayList alCmdName = new ArrayList();

            string strSetupFile;
            string strGrid;

            // cmd.inf sits beside the executable. A missing file gives an empty table, and then
            // every name lookup returns an empty string.
            strSetupFile = Application.StartupPath + "\\cmd.inf";
            if (!File.Exists(strSetupFile))
            {
                return alCmdName;
            }

            StreamReader sr = new StreamReader(strSetupFile, Encoding.Default);

            while (sr.Peek() != (-1))
            {
                strGrid = sr.ReadLine();
                // Blank lines and lines starting with an apostrophe are skipped. Tabs are removed
                // from the other lines, and each is kept as one comma-separated string for
                // GetCommandName.
                if ((strGrid != "") && (strGrid.Substring(0, 1) != "'"))
                {
                    // Delete tabs.
                    strGrid = strGrid.Replace("\t", "");
                    alCmdName.Add(strGrid);

                }
            }
            sr.Close();

            return alCmdName;
        }
        #endregion

        #region GetCommandName
        /// <summary>
        /// Get command name from the command name table.
        /// </summary>
        /// <returns>Command Name</returns>
        public string GetCommandName(ref ArrayList alTable, byte[,] btReg)
        {
            // ModelReg keeps its last value between table lines, and sumReg holds the best level
            // so far. A line replaces the result only when it reaches a strictly lower level, so
            // the first line at the best level wins.
            int ModelReg = 99;
            int sumReg = 99;
            byte Command = 0x00;
            byte Feature = 0x00;
            byte Count = 0x00;
            byte Number = 0x00;
            byte Low = 0x00;
            byte High = 0x00;
            string strRet = "";

            string[] strGrid = new string[0];
            foreach (string str in alTable)
            {
                // Fields 1, 2 and 7 of a line are the command, feature and DH patterns, so a line
                // needs at least eight fields.
                strGrid = str.Split(',');
                // These defaults decide how blank fields compare. A blank feature leaves Feature
                // and Count both at 255, and a blank field 7 leaves High and Low both at 0, so
                // those pairs count as equal. A blank command leaves 255 against 0, so that line
                // cannot match.
                Command = PRODUCT_OTHER;
                Feature = PRODUCT_OTHER;
                Count = PRODUCT_OTHER;
                Number = 0x00;
                Low = 0x00;
                High = 0x00;

                if (strGrid[1].Trim() != "")
                {
                    // The pattern "*X" compares only the low hex digit and "X*" only the high
                    // digit; for example, "*5" matches command 25h, and "2*" matches 2Fh. Any
                    // other pattern is compared as a whole hex byte.
                    if (strGrid[1].Trim().Substring(0, 1) == "*")
                    {
                        Command = Convert.ToByte(strGrid[1].Trim().Substring(1, 1), 16);
                        Number = Convert.ToByte(btReg[11, 0].ToString("X2").Substring(1, 1), 16);
                    }
                    else if (strGrid[1].Trim().Substring(1, 1) == "*")
                    {
                        Command = Convert.ToByte(strGrid[1].Trim().Substring(0, 1), 16);
                        Number = Convert.ToByte(btReg[11, 0].ToString("X2").Substring(0, 1), 16);
                    }
                    else
                    {
                        Command = Convert.ToByte(strGrid[1].Trim(), 16);
                        Number = Convert.ToByte(btReg[11, 0].ToString("X2"), 16);
                    }
                }
                if (strGrid[2].Trim() != "")
                {
                    if (strGrid[2].Trim().Substring(0, 1) == "*")
                    {
                        Feature = Convert.ToByte(strGrid[2].Trim().Substring(1, 1), 16);
                        Count = Convert.ToByte(btReg[0, 0].ToString("X2").Substring(1, 1), 16);
                    }
                    else if (strGrid[2].Trim().Substring(1, 1) == "*")
                    {
                        Feature = Convert.ToByte(strGrid[2].Trim().Substring(0, 1), 16);
                        Count = Convert.ToByte(btReg[0, 0].ToString("X2").Substring(0, 1), 16);
                    }
                    else
                    {
                        Feature = Convert.ToByte(strGrid[2].Trim(), 16);
                        Count = Convert.ToByte(btReg[0, 0].ToString("X2"), 16);
                    }
                }

                if (strGrid[7].Trim() != "")
                {
                    if (strGrid[7].Trim().Substring(0, 1) == "*")
                    {
                        High = Convert.ToByte(strGrid[7].Trim().Substring(1, 1), 16);
                        Low = Convert.ToByte(btReg[10, 0].ToString("X2").Substring(1, 1), 16);
                    }
                    else if (strGrid[7].Trim().Substring(1, 1) == "*")
                    {
                        High = Convert.ToByte(strGrid[7].Trim().Substring(0, 1), 16);
                        Low = Convert.ToByte(btReg[10, 0].ToString("X2").Substring(0, 1), 16);
                    }
                    else
                    {
                        High = Convert.ToByte(strGrid[7].Trim(), 16);
                        Low = Convert.ToByte(btReg[10, 0].ToString("X2"), 16);
                    }
                }

                // A matching command with a matching feature or DH pattern gives level 1; a
                // matching command alone gives level 2.
                if (Command == Number)
                {
                    if (Feature == Count)
                    {
                        ModelReg = 1;
                    }
                    else if (High == Low)
                    {
                        ModelReg = 1;
                    }
                    else
                    {
                        ModelReg = 2;
                    }
                }
                if (sumReg > ModelReg)
                {
                    sumReg = ModelReg;
                    strRet = strGrid[0];
                }

            }

            return strRet;
        }
        #endregion

        #region GetCommandHistoryLast5
        /// <summary>
        /// Get Command History [last 5]
        /// </summary>
        /// <returns>Command History Table</returns>
        public override StringBuilder GetCommandHistoryLast5()
        {
            StringBuilder strSB = new StringBuilder();
            int iRet = 0;
            int iLoop = 0;

            // The window ends at the newest failing or busy command found by
            // SearchFailBusyCommand; if none is found, the result is empty.
            int iCommandNo = SearchFailBusyCommand();
            if (iCommandNo < 0)
            {
                return strSB;
            }
            // The window starts five entries earlier, or at 0, so up to six entries are printed:
            // index 8 prints 3 to 8, and index 2 prints 0 to 2.
            if ((iCommandNo - 5) < 0)
            {
                iLoop = 0;
            }
            else
            {
                iLoop = iCommandNo - 5;
            }
            if (iCommandNo > m_alCommandLIst.Count)
            {
                iCommandNo = m_alCommandLIst.Count;
            }

            strSB.Append("\r\n");
            strSB.Append("   Reference... << Command History >>\r\n");
            strSB.Append("    COM - FE - DH - SC - SN - CL - CH  | STS - ER - DH - SC - SN - CL - CH \r\n");
            strSB.Append("    ------------------------------------------------------------------------\r\n");
            for (int i = iLoop; i <= iCommandNo; i++)
            {
                iRet = 0;
                byte[,] btReg = (byte[,])m_alCommandLIst[i];
                // An entry with command byte 255 and DH bit 0 set discards everything built so far
                // and stops, so the caller gets an empty history.
                if ((btReg[11, 0] == PRODUCT_OTHER) && ((btReg[10, 0] & 0x01) == 1))
                {
                    strSB = new StringBuilder();
                    strSB.Length = 0;
                    break;
                }
                // Entries whose even issued rows are all zero are skipped, as in the other history
                // methods.
                for (int j = 0; j < 11; j += 2)
                {
                    iRet += btReg[j, 0];
                }
                if (iRet != 0)
                {

                    iRet = 0;
                    for (int j = 1; j < 9; j += 2)
                    {
                        iRet += btReg[j, 0];
                    }
                    if (iRet > 0)
                    {
                        // Command History     
                        strSB.Append("    ");
                        // In this table the second issued set is separated by spaces instead of
                        // dashes.
                        strSB.Append(" " + btReg[11, 0].ToString("X2") + "  ");
                        strSB.Append(" " + btReg[1, 0].ToString("X2") + "  ");
                        strSB.Append(" " + btReg[10, 0].ToString("X2") + "  ");
                        strSB.Append(" " + btReg[5, 0].ToString("X2") + "  ");
                        strSB.Append(" " + btReg[3, 0].ToString("X2") + "  ");
                        strSB.Append(" " + btReg[7, 0].ToString("X2") + "  ");
                        strSB.Append(" " + btReg[9, 0].ToString("X2") + " ");
                        strSB.Append(" | \r\n");

                    }
                    // Command History  
                    strSB.Append("    ");
                    strSB.Append(" " + btReg[11, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[0, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[10, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[4, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[2, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[6, 0].ToString("X2") + " -");
                    strSB.Append(" " + btReg[8, 0].ToString("X2") + " ");
                    strSB.Append(" | ");

                    // Command History
                    strSB.Append(" " + btReg[11, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[0, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[10, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[4, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[2, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[6, 1].ToString("X2") + " -");
                    strSB.Append(" " + btReg[8, 1].ToString("X2") + " ");

                    strSB.Append("\r\n");
                }
            }

            return strSB;
        }

        public int SearchFailBusyCommand()
        {
            int iRev = -1;

            // Walks back from the newest entry. It returns the first index whose returned status
            // (row 11, column 1) has ERR 0x01 or BSY 0x80 set, skipping entries with command 255
            // and DH bit 0 set and entries whose even issued rows are all zero. Returns -1 when no
            // entry qualifies.
            for (int i = m_alCommandLIst.Count - 1; i >= 0; i--)
            {
                byte[,] btReg = (byte[,])m_alCommandLIst[i];
                if (((btReg[11, 1] & 0x01) == 0x01) || ((btReg[11, 1] & 0x80) == 0x80))
                {
                    if ((btReg[11, 0] != PRODUCT_OTHER) || ((btReg[10, 0] & 0x01) != 0x01))
                    {
                        ulong ulE08_CS = 0;
                        for (int j = 0; j < 11; j += 2)
                        {
                            ulE08_CS += btReg[j, 0];
                        }
                        if (ulE08_CS != 0)
                        {
                            iRev = i;
                            break;
                        }
                    }
                }
            }

            return iRev;
        }

        public int SearchFailCommand()
        {
            int iRev = -1;

            for (int i = m_alCommandLIst.Count - 1; i > 0; i--)
            {
                byte[,] btReg = (byte[,])m_alCommandLIst[i];
                // Same filters as SearchFailBusyCommand, but only the ERR bit 0x01 of the returned
                // status is tested.
                if ((btReg[11, 1] & 0x01) == 0x01)
                {
                    if ((btReg[11, 0] != PRODUCT_OTHER) || ((btReg[10, 0] & 0x01) != 0x01))
                    {
                        ulong ulE08_CS = 0;
                        for (int j = 0; j < 11; j += 2)
                        {
                            ulE08_CS += btReg[j, 0];
                        }
                        if (ulE08_CS != 0)
                        {
                            iRev = i;
                            break;
                        }
                    }
                }
            }

            return iRev;
        }

        public int SearchBusyCommand()
        {
            int iRev = -1;

            for (int i = m_alCommandLIst.Count - 1; i > 0; i--)
            {
                byte[,] btReg = (byte[,])m_alCommandLIst[i];
                // Returns the newest index whose returned status has BSY 0x80 set, without
                // checking the command or the issued registers; -1 when none does.
                if ((btReg[11, 1] & 0x80) != 0)
                {
                    iRev = i;
                    break;
                }
            }

            return iRev;
        }
        #endregion

        #region GetReadReservedAreaErrorLog
        public override StringBuilder GetReadReservedAreaErrorLog()
        {
            StringBuilder sb1 = new StringBuilder();

            // Joins the log text for the MFGP, ZONE and PIDM read statuses in that order. The
            // words come from the last GetExtendedHDDInfo or DecodeBinFile call.
            sb1.Append(CReservedArea.GetRdRsvAreaLog(usMFGPRdStatus));
            sb1.Append(CReservedArea.GetRdRsvAreaLog(usZONERdStatus));
            sb1.Append(CReservedArea.GetRdRsvAreaLog(usPIDMRdStatus));

            return sb1;
        }
        #endregion


        #region Definitions
        // Low-level results, the status codes of ATACommand.GetStatus/GetSTStatus and SoftReset.
        public const int HDD_LLCMD_COMPLETE = 0;         // ready, no error
        public const int HDD_REQUEST_SENSE_ERR = 1;      // completed with ERR
        public const int HDD_PORT_TIMEOUT = 2;           // still busy
        public const int HDD_PORT_IO_ERROR = 4;          // no device answers (00h/7Fh/FFh)
        public const int HDD_ATAPI_DEV_SIGNATURE = 5;    // IDENTIFY DEVICE aborted without DRDY (packet device)

        /// <summary>
        /// Both share the value 0 with HDD_LLCMD_COMPLETE, so a command result can be compared with
        /// any of them.
        /// </summary>
        public const int HDD_FUNCTION_SUCCESS = 0;
        public const int ExitCode_Success = 0;

        // Step results (m_iRsltCode): 1 completed, 2 skipped, 3 failed.
        public const int PF_RESULT_PASS = 1;
        public const int PF_RESULT_FAIL = 3;
        public const int NORRATIXTestOK = 1;
        public const int NORRATIXTestNG = 3;

        // Status of the inner command sequences (health log, self-test log clear, security erase).
        public const int STS_I_CMD_COMPLETE_SUCCESS = 0;
        public const int STS_I_CMD_COMPLETE_FAILURE = 1;
        public const int STS_I_BSY_TIME_OUT = 2;
        public const int STS_I_TEST_NOT_SUPPORT = 0xFF;

        // Step number of the format steps, and the flag value of a step option.
        public const byte ATAFormatUserArea = 0x81;
        public const int FlagOn = 1;

        // Result status bits of the format and SMART error log steps.
        public const int RsltCheck_Success = 0x0000;
        /// <summary>
        /// Bit values that combine by OR; for example, RsltCheck_FormatNG | RsltCheck_FormatTimOut
        /// gives 0x0003.
        /// </summary>
        public const int RsltCheck_FormatNG = 0x0001;
        public const int RsltCheck_FormatTimOut = 0x0002;
        public const int RsltCheck_FormatOverTimOut = 0x0004;
        public const int RsltCheck_OtherNG = 0x0008;
        public const int RsltCheck_InitDeviceError = 0x4000;    // drive stayed busy
        public const int RsltCheck_ProductTypeError = 0x8000;   // step does not support the drive

        // One-byte operation codes appended to ErrCodeOption.
        public const byte OP_FormatNG = 0x08;
        public const byte OP_CommandNG = 0x1F;
        public const byte OP_FormatTimeOutNG = 0x48;
        public const byte OP_ProductTypeError = 0xF0;

        // Test stop flags: RsltNORRATIX | RsltFail is 0x11, the flag that ends the sequence.
        public const byte RsltNONE = 0x00;
        public const byte RsltFail = 0x01;
        public const byte RsltNORRATIX = 0x10;

        /// <summary>Product types as the vendor SMART log commands know them.</summary>
        public static class xPRODUCT_VENDOR
        {
            /// <summary>
            /// Aliases of the product constants above, so either name selects the same product
            /// branch.
            /// </summary>
            public const int FUJITSU_W = PRODUCT_ODAWARA;
            public const int HITACHI = PRODUCT_TORBETIX;
        }

        /// <summary>Test stop flags and firmware/model codes shared by the log steps.</summary>
        public static class NorteVexObject
        {
            public const byte ErrorCheckNoStop = 0x01;
            public const byte TestStop = 0x11;

            public static class FIRMWARE_MODEL
            {
                public const byte A00_MODEL = 0;
                public const byte ARM_MODEL = 1;
            }

            public static class HDD_MODEL
            {
                public const int W2500U320_ATH15PFIRM = 0x101;
                public const int W1200U320_ATH15P_FIRM = 0x102;
                public const int W1000U320_ATH15P_FIRM = 0x103;
            }
        }

        /// <summary>Origin codes of the binary log records.</summary>
        public enum BinFileTestCode : uint
        {
            /// <summary>
            /// Same value as StepCode.CDM, 0xF040.
            /// </summary>
            CheckDefectMapTest = 0xF040,
        }

        public enum BinLogStatusCode : uint
        {
            OK = 0,
            NG = 1,
        }

        public enum StepCode : uint
        {
            CDM = 0xF040,   // Check Defect Map Step Result Code
        }

        /// <summary>IDENTIFY word 2 values that need SET FEATURES 07h before a second IDENTIFY.</summary>
        protected enum HddModel : ushort
        {
            ST30G_BIT_EX = 0x37C8,
            ST60G_BIT_EX = 0x738C,
        }

        /// <summary>Results of the vendor security erase sequences.</summary>
        public enum InnerStsCode
        {
            /// <summary>
            /// Aliases of the STS_I_ constants, so a cast of the enum gives the same int the inner
            /// sequences return.
            /// </summary>
            CmdFailed = STS_I_CMD_COMPLETE_FAILURE,
            BusyTimeOut = STS_I_BSY_TIME_OUT,
        }

        /// <summary>Result of GZLibClass.UnZipFile.</summary>
        protected static class DecodeGZ
        {
            /// <summary>
            /// UnZipFile returns this value on success. DeviceCheck and GetSpecValue treat any
            /// other value as a failure and delete their temp files.
            /// </summary>
            public const int GZ_OK = 0;
        }
        #endregion
    }
}
