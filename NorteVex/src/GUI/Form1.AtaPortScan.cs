/*
 * Scans drive ports and keeps the port grids, per-port status and test logs in step with what each
 * drive reports. ScanATAPort identifies one port's drive and checks its buffer data bus. It then
 * either rejects the drive with BAR_LOGIN or writes an identity record into that port's CSV log,
 * taken from Drivedat.dat, a TAB result or the user's own data. The E2PROM scans read serial
 * numbers port by port. The remaining methods save folder, system-drive, LED and auto-disable
 * settings to the ini file and maintain Drivedat.dat records. They also rebuild and recolour the
 * flex grids from the string tables, and decide when a test run has ended so the controls can be
 * re-enabled.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

using NorteVex.ATACommands;
using NorteVex.ATATestSequence;
using NorteVex.ATABrilanixTestSequence;
using NorteVex.Common;
using System.Collections.Generic;

namespace NorteVex.GUI
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region ATA Port Scan
        /// <summary>
        /// Fills row iPortIndex of PortDrives, Hdd_info and port_sts for one port. On exit pSts is
        /// ATASTS_SCAN_OK, BAR_LOGIN (drive refused), ATASTS_SCAN_FAIL, or ATASTS_SCANNING (no base
        /// address, or an ATAPI device that failed identification). It is left unchanged when the
        /// port was already marked as skipped. The caller owns all three ref arguments and reads
        /// them back after the call.
        /// </summary>
        private void ScanATAPort(ref string[,] PortDrives, ref HDDInfoStruct Hdd_info, ref PortStatusStruct port_sts, int iPortIndex, NorteVexDirectIO.DirectIO diScan)
        {
            //
            ATATests cScan = new ATATests();
            // The security level must be copied before GetHddInfo runs, so the scan object works
            // at the form's current level.
            cScan.SecurityLevel = SecurityLevel;
            CheckDataBus cDataBus = new CheckDataBus();
            // These two per-port records are reset before the skip checks, so even a skipped port
            // ends up with empty compare data and an empty command list.
            m_CompBufInfo[iPortIndex].Reset();
            m_IssueComList[iPortIndex].Reset();



            // The three skip states return before the row is cleared, so the grid keeps whatever
            // the port showed before this scan.
            if (port_sts.pSts == ATASTS_TEST_FAIL_OR_SKIP)
            {
                return;
            }

            if (port_sts.pSts == ATASTS_TEST_SPECIAL_SKIP)
            {
                return;
            }

            if (port_sts.pSts == ATASTS_TEST_SKIP_BY_CMD_QUEUE)
            {
                return;
            }

            PortDrives[iPortIndex, PORTGRID_INDEX_MODEL_NAME] = "";
            PortDrives[iPortIndex, PORTGRID_INDEX_SERIAL_NO] = "";
            PortDrives[iPortIndex, PORTGRID_INDEX_FIRM_REV] = "";
            PortDrives[iPortIndex, PORTGRID_INDEX_CAPACITY] = "";
            // The port column is one-based, so index 0 shows "1". The error column stays "N/A"
            // until a task file value is written at the end of the scan.
            PortDrives[iPortIndex, PORTGRID_INDEX_PORT_NO] = (iPortIndex + 1).ToString("0");
            PortDrives[iPortIndex, PORTGRID_INDEX_ERROR_STS] = "N/A";
            PortDrives[iPortIndex, PORTGRID_INDEX_HDD_STS] = "";

            // ATASTS_SCANNING is the working state. It stays as the final state for ports without
            // a base address and for ATAPI devices.
            port_sts.pSts = ATASTS_SCANNING;
            port_sts.CurrentTestNo_ExceptForLabel = 0;

            // All three LEDs go off here and are only switched back on when the scan reaches
            // ATASTS_SCAN_OK.
            m_LedIO.LED_updata_bit(iPortIndex, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);
            bHeadBERCheck[iPortIndex] = 0;

            Hdd_info.Clear();

            // Re-initialises this port's step results for every second index below
            // GetUpperBound(1), so no results from a previous run carry over.
            for (int iCnt = 0; iCnt < m_ATAStepResult.GetUpperBound(1); iCnt++)
            {
                m_ATAStepResult[iPortIndex, iCnt].Init();
            }
            //

            if (m_ATAPortInfoData[iPortIndex].uiBaseAddr != 0)
            {
                // A zero base address means no I/O range for this port, and that case is handled
                // by the final else branch. The controller register adjustment is made before
                // identification so that GetHddInfo sees the changed setting.
                ForHighPointCardDisable(ref diScan, ref m_ATAPortInfoData[iPortIndex], iPortIndex);


                // GetHddInfo fills Hdd_info, may update port_sts, and records the commands it
                // issued in cScan.m_alCommandLIst. Its return value picks the success or the
                // failure branch below.
                if (cScan.GetHddInfo(diScan, m_ATAPortInfoData[iPortIndex], ref Hdd_info, ref port_sts, iPortIndex,
                ref m_PRDInfoTable))
                {
                    // The buffer check runs only when PORError is 0 or 4096. For any other value
                    // it is skipped, and the compare info keeps the state set by Reset above.
                    if ((Hdd_info.PORError == 0) || (Hdd_info.PORError == 4096))
                    {
                        // Replaces the default CheckDataBus with one bound to this port's I/O data
                        // and drive info.
                        cDataBus = new NorteVex.ATATestSequence.CheckDataBus(diScan, m_ATAPortInfoData[iPortIndex], Hdd_info);

                        // A non-zero result means the written and read-back buffers differed. The
                        // result status and both buffers are stored for later display. The message
                        // only warns: the scan carries on, and pSts is not changed by this
                        // failure.
                        if (cDataBus.DataBusCheck(iPortIndex) != 0) // Buffer→Buffer Test
                        {
                            m_CompBufInfo[iPortIndex].btStatus = (byte)cDataBus.uiResultStatus;
                            m_CompBufInfo[iPortIndex].ExpectData = cDataBus.m_CompareBuffer1;
                            m_CompBufInfo[iPortIndex].ActualData = cDataBus.m_CompareBuffer2;

                            string sMessage, sAdd;
                            sMessage = "";
                            sAdd = "";
                            sMessage += "Buffer write/read/compare test failed !!";
                            sMessage += "\r\n";
                            sMessage += cDataBus.CompareMsg();
                            sMessage += "\r\n";
                            sMessage += "Please check the I/F connection - Port" + (iPortIndex + 1) + ".";
                            sMessage += "\r\n";
                            sMessage += "Then click \"Scan\" button again.";

                            // MessageBox.Show is modal, so scanning of further ports waits until
                            // the operator closes the message.
                            MessageBox.Show(sMessage);
                        }
                        else
                        {
                            // On a pass both buffers become fresh, zero-filled arrays of 256
                            // elements instead of the data that was compared.
                            m_CompBufInfo[iPortIndex].ExpectData = new uint[256];
                            m_CompBufInfo[iPortIndex].ActualData = new uint[256];
                        }
                    }

                    // Test All becomes available as soon as any drive identifies, even if a later
                    // check refuses this drive with BAR_LOGIN.
                    btnTestAll.Enabled = true;

                    // Every scan that identifies a drive starts a new log for the port. The early
                    // BAR_LOGIN returns below leave it without any step result.
                    m_logCSV_ATA[iPortIndex] = new NorteVex.Common.LogCSVFile();


                    string MName;
                    byte chs;
                    // Only the display copy of the name is trimmed. Hdd_info.ModelName and the
                    // barcode field bc[3] keep the full name.
                    MName = Hdd_info.ModelName;
                    if (MName.Length > 0)
                    {
                        if (MName.Length >= 8 && (MName.Substring(0, 7) == "Draviria"))
                            MName = MName.Remove(0, 8);

                        // Removes a 9-character prefix, so "DRAVIRIA ABC123" is shown as "ABC123".
                        if (MName.Length >= 9 && (MName.Substring(0, 9) == "DRAVIRIA "))
                            MName = MName.Remove(0, 9);

                    }

                    // The first test condition's TestOption1 acts as a category mask, and 0 turns
                    // the check off. For example, mask 0x02 with Category 0x01 gives 0x01 & 0x02 =
                    // 0, so the drive is refused.
                    chs = System.Convert.ToByte(this.ListTestCondition[iPortIndex][0].TestOption1);
                    if ((chs != 0) &&
                        ((byte)Hdd_info.Category & chs) == 0)
                    {
                        // A refused drive shows its identity with "XX" in the error column. It
                        // gets no capacity, its LEDs stay off, and its log stays empty.
                        PortDrives[iPortIndex, PORTGRID_INDEX_MODEL_NAME] = MName;
                        PortDrives[iPortIndex, PORTGRID_INDEX_SERIAL_NO] = Hdd_info.SerialNo;
                        PortDrives[iPortIndex, PORTGRID_INDEX_FIRM_REV] = Hdd_info.FWRev;
                        PortDrives[iPortIndex, PORTGRID_INDEX_ERROR_STS] = "XX";

                        // BAR_LOGIN ends the scan for this port early. The command list and the
                        // task file error value below are not recorded.
                        port_sts.pSts = BAR_LOGIN;

                        return;
                    }

                    // (防止措置)
                    // Google Test、STダイアグ シーケンスの対象外HDDの場合
                    if ((this.ListTestCondition[iPortIndex][0].ItemName.ToUpper() == "STD SEQ + SUSTAINED TRANSFER RATE" ||
                        this.ListTestCondition[iPortIndex][0].ItemName.ToUpper() == "MEASURE SUSTAINED TRANSFER RATE" ||
                        this.ListTestCondition[iPortIndex][0].ItemName.ToUpper() == "SUSTAINED TRANSFER RATE SELECTED" ||
                        this.ListTestCondition[iPortIndex][0].ItemName.ToUpper() == "GOOGLE TEST + ERASE + VERIFY" ||
                        this.ListTestCondition[iPortIndex][0].ItemName.ToUpper() == "STD SEQ + READ DMA VERIFY" ||
                        this.ListTestCondition[iPortIndex][0].ItemName.ToUpper() == "STD SEQ + OQA EMULATION") && (!IsHighPointCard(ref m_ATAPortInfoData[iPortIndex])))
                    {
                        // Reached when the first condition's item name, compared in upper case, is
                        // one of the six listed sequences and the port is not on a card accepted
                        // by IsHighPointCard. The drive is then refused the same way as a category
                        // mismatch.
                        PortDrives[iPortIndex, PORTGRID_INDEX_MODEL_NAME] = MName;
                        PortDrives[iPortIndex, PORTGRID_INDEX_SERIAL_NO] = Hdd_info.SerialNo;
                        PortDrives[iPortIndex, PORTGRID_INDEX_FIRM_REV] = Hdd_info.FWRev;
                        PortDrives[iPortIndex, PORTGRID_INDEX_ERROR_STS] = "XX";

                        port_sts.pSts = BAR_LOGIN;

                        return;
                    }


                    // Maps SecurityLockedFlag to display text: 1 or 2 gives "Locked", 4 gives
                    // "Unlocked", 3 gives "Frozen". Any other value leaves the column blank.
                    if ((Hdd_info.SecurityLockedFlag == 2) ||
                        (Hdd_info.SecurityLockedFlag == 1))
                    {
                        PortDrives[iPortIndex, PORTGRID_INDEX_HDD_STS] = "Locked";
                    }
                    else if (Hdd_info.SecurityLockedFlag == 4)
                    {
                        PortDrives[iPortIndex, PORTGRID_INDEX_HDD_STS] = "Unlocked";
                    }
                    else if (Hdd_info.SecurityLockedFlag == 3)
                    {
                        PortDrives[iPortIndex, PORTGRID_INDEX_HDD_STS] = "Frozen";
                    }

                    #region レベル5以下（ユーザーログイン情報登録モード）じゃなかったら
                    // At level 5 or above, or when HiUtilreg.cfg exists beside the executable, the
                    // drive must be matched against Drivedat.dat records. Otherwise the else
                    // branch builds the log record straight from the drive and user data.
                    if (
                         pSecurityLevel >= 5 || System.IO.File.Exists(Application.StartupPath + @"\uty\HiUtilreg.cfg")
                       )
                    {
                        // Check HDDInfo against DriveLog
                        int iCnt = CompareBarCode(ref m_alBarCodeData, Hdd_info);

                        // ログイン情報が登録されていない時
                        if (iCnt == -1)
                        {
                            // CompareBarCode returns -1 when no Drivedat.dat record has a matching
                            // serial number. As a side effect, it sets m_bIsScanOK on every record
                            // that does match.
                            string strTab = "";
                            // CheckBaseTestResult returns an index and fills strTab by reference.
                            // A return of -1 means no earlier base test result exists for this
                            // drive either.
                            int iNo = CheckBaseTestResult(Hdd_info, ref strTab);

                            // With no record of any kind, the drive is refused unless one of three
                            // exceptions holds: the second test condition is "Option Firmware
                            // Update", Canlogin.bin exists, or Failedat is "QUALIFICATION". The
                            // check reads ListTestCondition[iPortIndex][1], so the port needs at
                            // least two conditions.
                            if (iNo == -1)
                            {
                                string sCanlogin = Application.StartupPath + @"\Canlogin.bin";
                                if ((ListTestCondition[iPortIndex][1].ItemName != "Option Firmware Update") &&
                                    (!System.IO.File.Exists(sCanlogin)) && (m_userInfo.Failedat != "QUALIFICATION"))
                                {
                                    string sMessage, sAdd;
                                    sAdd = "Please Input [ DriveLogin Information ] from Login.";

                                    sMessage = "Model : " + MName + "\r\n" +
                                        "S/N   : " + Hdd_info.SerialNo + "\r\n" +
                                        "[ DriveLogin Information Not Found! ]" + "\r\n" + sAdd;

                                    MessageBox.Show(sMessage);

                                    PortDrives[iPortIndex, PORTGRID_INDEX_MODEL_NAME] = MName;
                                    PortDrives[iPortIndex, PORTGRID_INDEX_SERIAL_NO] = Hdd_info.SerialNo;
                                    PortDrives[iPortIndex, PORTGRID_INDEX_FIRM_REV] = Hdd_info.FWRev;
                                    PortDrives[iPortIndex, PORTGRID_INDEX_ERROR_STS] = "XX";

                                    port_sts.pSts = BAR_LOGIN;
                                    return;
                                }

                                // Pads a new record to 35 empty fields so that the fixed indices
                                // written below, from 3 up to 30, all exist.
                                BarcodeContsClass bc = new NorteVex.Common.BarcodeContsClass();
                                for (int i = bc.Count; i < 35; i++)
                                    bc.Add("");

                                // Fields 3, 27, 29 and 30 come from the drive. Fields 14 to 18
                                // come from the logged-in user's data.
                                bc[3] = Hdd_info.ModelName;
                                bc[14] = m_userInfo.Customer_Name;
                                bc[15] = m_userInfo.Location;
                                bc[16] = m_userInfo.Country;
                                bc[17] = m_userInfo.City;
                                bc[18] = m_userInfo.Failedat;
                                bc[27] = Hdd_info.SerialNo;
                                bc[29] = Hdd_info.PartNumber;
                                bc[30] = Hdd_info.MfgDate;

                                // The synthesised record becomes the identity line of this port's
                                // log.
                                m_logCSV_ATA[iPortIndex].AddStepResult(bc);
                            }
                            else
                            {
                                // TABファイル情報を取得
                                ArrayList alTAB = new ArrayList();

                                // LoadTABtoBarcode fills alTAB from the TAB result found above.
                                // Only its first element is used.
                                LoadTABtoBarcode(iNo, strTab, ref alTAB);

                                m_logCSV_ATA[iPortIndex].AddStepResult((BarcodeContsClass)alTAB[0]);

                                // Field 2 of the record becomes the drive's customer serial
                                // number. The same field is used in the Drivedat.dat branch below.
                                Hdd_info.CustomerSN = ((BarcodeContsClass)alTAB[0])[2].ToString();
                            }
                        }
                        else
                        {
                            // iCnt is the index of the last matching record, because
                            // CompareBarCode keeps scanning after a match.
                            m_logCSV_ATA[iPortIndex].AddStepResult((BarcodeContsClass)m_alBarCodeData[iCnt]);

                            Hdd_info.CustomerSN = ((BarcodeContsClass)m_alBarCodeData[iCnt])[2].ToString();
                        }
                    }
                    else
                    {
                        // Same layout as the record built above, except field 30 (MfgDate) is not
                        // set here and stays empty.
                        BarcodeContsClass bc = new NorteVex.Common.BarcodeContsClass();
                        for (int i = bc.Count; i < 35; i++)
                            bc.Add("");

                        // In this branch no match against Drivedat.dat is attempted, so every
                        // identified drive that passed the checks above gets a log record.
                        bc[3] = Hdd_info.ModelName;
                        bc[14] = m_userInfo.Customer_Name;
                        bc[15] = m_userInfo.Location;
                        bc[16] = m_userInfo.Country;
                        bc[17] = m_userInfo.City;
                        bc[18] = m_userInfo.Failedat;
                        bc[27] = Hdd_info.SerialNo;
                        bc[29] = Hdd_info.PartNumber;

                        m_logCSV_ATA[iPortIndex].AddStepResult(bc);
                    }
                    #endregion

                    
                    // The success path shows the trimmed model name, unlike the failure path
                    // below.
                    PortDrives[iPortIndex, PORTGRID_INDEX_MODEL_NAME] = MName;
                    PortDrives[iPortIndex, PORTGRID_INDEX_SERIAL_NO] = Hdd_info.SerialNo;
                    PortDrives[iPortIndex, PORTGRID_INDEX_FIRM_REV] = Hdd_info.FWRev;
                    // A MaxLBA of zero means no usable size was read, so the capacity cell is left
                    // empty.
                    if (Hdd_info.MaxLBA != 0)
                    {
                        PortDrives[iPortIndex, PORTGRID_INDEX_CAPACITY] = Hdd_info.Capacity;
                    }
                    else
                    {
                        PortDrives[iPortIndex, PORTGRID_INDEX_CAPACITY] = "";
                    }

                    // ATASTS_SCAN_OK is the only outcome that turns the port's LEDs back on.
                    port_sts.pSts = ATASTS_SCAN_OK;

                    m_LedIO.LED_updata_bit(iPortIndex, m_LedIO.pTurnON, m_LedIO.pTurnON, m_LedIO.pTurnON);
                }
                else
                {
                    // An ATAPI device that fails identification stays in ATASTS_SCANNING. Any
                    // other interface type becomes ATASTS_SCAN_FAIL.
                    if (Hdd_info.IFType == "ATAPI")
                    {
                        port_sts.pSts = ATASTS_SCANNING;
                    }
                    else
                    {
                        port_sts.pSts = ATASTS_SCAN_FAIL;
                    }

                    // CheckDNR examines task file byte 7, and a true result marks the drive status
                    // column "DNR".
                    if (cScan.CheckDNR(Hdd_info.btTskFileVal[7]))
                    {
                        PortDrives[iPortIndex, PORTGRID_INDEX_HDD_STS] = "DNR";
                    }
                    // On failure, the identity fields are shown exactly as GetHddInfo left them,
                    // with no prefix trimming.
                    PortDrives[iPortIndex, PORTGRID_INDEX_MODEL_NAME] = Hdd_info.ModelName;
                    PortDrives[iPortIndex, PORTGRID_INDEX_SERIAL_NO] = Hdd_info.SerialNo;
                    PortDrives[iPortIndex, PORTGRID_INDEX_FIRM_REV] = Hdd_info.FWRev;
                    PortDrives[iPortIndex, PORTGRID_INDEX_CAPACITY] = Hdd_info.Capacity;
                }

                // Keeps the commands cScan issued on both the success and the failure path, for
                // later inspection of this port.
                m_IssueComList[iPortIndex].alCommandList.AddRange(cScan.m_alCommandLIst);
                // The error column gets task file byte 7 as two upper-case hex digits, so 0x50
                // shows as "50". UpdatePortInfoGrid looks for exactly that text.
                PortDrives[iPortIndex, PORTGRID_INDEX_ERROR_STS] = Hdd_info.btTskFileVal[7].ToString("X2");
            }
            else
            {
                // Without a base address the row is blank apart from the port number, and the port
                // stays in ATASTS_SCANNING.
                port_sts.pSts = ATASTS_SCANNING;
                PortDrives[iPortIndex, PORTGRID_INDEX_MODEL_NAME] = "";
                PortDrives[iPortIndex, PORTGRID_INDEX_SERIAL_NO] = "";
                PortDrives[iPortIndex, PORTGRID_INDEX_FIRM_REV] = "";
                PortDrives[iPortIndex, PORTGRID_INDEX_CAPACITY] = "";
                PortDrives[iPortIndex, PORTGRID_INDEX_ERROR_STS] = "N/A";
            }
        }

        /// <summary>
        /// Returns true only for vendor ID 0x1103 combined with one of the three HIGHPOINT device
        /// IDs. Every other card gives false.
        /// </summary>
        private bool IsHighPointCard(ref NorteVex.Common.PortInfo ptAtaIO)
        {
            bool bRtn = false;

            // The vendor ID is checked first, so a device ID that happens to match on another
            // vendor's card is not accepted.
            if (ptAtaIO.usVendorID == 0x1103)
            {
                if (ptAtaIO.usDeviceID == (ushort)NorteVex.Common.eDeviceID.HIGHPOINT_1640
                    || ptAtaIO.usDeviceID == (ushort)NorteVex.Common.eDeviceID.HIGHPOINT_3520
                    || ptAtaIO.usDeviceID == (ushort)NorteVex.Common.eDeviceID.HIGHPOINT_2720
                    )
                {
                    bRtn = true;
                }
            }

            return bRtn;
        }

        /// <summary>
        /// Sets bit 1 of a controller register for four vendor/device pairs: the three accepted by
        /// IsHighPointCard plus vendor 0x9005 with ADAPTEC_7805. Other cards are left untouched.
        /// </summary>
        private void ForHighPointCardDisable(ref NorteVexDirectIO.DirectIO diScan, ref NorteVex.Common.PortInfo ptAtaIO, int iIdx)
        {

            // && binds tighter than ||, so each line is one complete vendor-and-device pair.
            if (ptAtaIO.usVendorID == 0x1103 && ptAtaIO.usDeviceID == (ushort)NorteVex.Common.eDeviceID.HIGHPOINT_1640
                || ptAtaIO.usVendorID == 0x1103 && ptAtaIO.usDeviceID == (ushort)NorteVex.Common.eDeviceID.HIGHPOINT_2720
                || ptAtaIO.usVendorID == 0x1103 && ptAtaIO.usDeviceID == (ushort)NorteVex.Common.eDeviceID.HIGHPOINT_3520
                || ptAtaIO.usVendorID == 0x9005 && ptAtaIO.usDeviceID == (ushort)NorteVex.Common.eDeviceID.ADAPTEC_7805
                )
            {
                uint uiReg;
                uint uiModBit;

                // The register lies 0xD8 below the port's base address. For a base of 0x1000 that
                // is 0xF28.
                uiReg = ptAtaIO.uiBaseAddr - 0xD8;

                uiModBit = diScan.in_portdw(iIdx, uiReg);
                // The write happens only when bit 0 reads as set. Otherwise the register is left
                // as it was.
                if ((uiModBit & 0x01) == 0x01)
                {
                    uint uiData = 0;
                    uiData = 0x02;
                    // ORing with the value just read keeps all other bits. A read of 0x01 is
                    // written back as 0x03.
                    diScan.out_portdw(iIdx, uiReg, uiModBit | uiData);

                    uiModBit = diScan.in_portdw(iIdx, uiReg);
                }

            }
        }
        #endregion


        #region ATA E2PROM CheckScan(ROM用)
        /// <summary>
        /// Returns one result per port, ATAS_OK or an error code. It also appends one entry per
        /// port to stSerialNoList, holding null or a two-string serial pair. Entries are assigned
        /// by port index, so the list must be empty on entry, or the pairs land on entries left by
        /// an earlier call.
        /// </summary>
        private int[] ScanATAPortE2PRomCheck(ref List<string[]> stSerialNoList, NorteVexDirectIO.DirectIO diScan)
        {
            string[] stSerialNo = new string[2]; // ドライブシリアルNo格納用
            ATAIdentifyPacket cScan = new NorteVex.ATACommands.ATAIdentifyPacket(diScan);
            SoftReset sScan = new NorteVex.ATACommands.SoftReset(diScan);
            BrilanixReadEEPROM cScan2;

            int[] result = new int[MAXPORTNUMBER];
            byte uiSTS = 0;

            // MAXPORTNUMBER is used here as the port count; result and stSerialNoList each get one
            // entry per port.
            for (int iPortIndex = 0; iPortIndex < MAXPORTNUMBER; iPortIndex++)
            {
                // Each port gets its own array, so list entries never share a serial pair.
                stSerialNo = new string[2];

                // The placeholder is added first, so the list index matches the port index even
                // for ports that are skipped.
                stSerialNoList.Add(null);

                // The result stays ATAS_ERR for ports without a base address and for ports whose
                // status register is anything other than 0x50 or 0x51.
                result[iPortIndex] = ATAS_ERR; // -1
                if (m_ATAPortInfoData[iPortIndex].uiBaseAddr != 0)
                {
                    // status reg read
                    uiSTS = (byte)sScan.ReadSTSRegister(ref m_ATAPortInfoData[iPortIndex]);
                    // 0101 0000 = 80, 0101 0001 = 81
                    if (uiSTS == 0x50
                        || uiSTS == 0x51)
                    {
                        // The EEPROM read is tried at most twice. The first attempt passes the
                        // flag as true, and a retry passes it as false.
                        bool bPorFlag = true; // Scan時用にPORを発行したかどうかのフラグ

                        cScan2 = new BrilanixReadEEPROM(diScan, m_ATAPortInfoData[iPortIndex]);
                        // The loop stops at the first ATAS_OK, so a successful first attempt is
                        // not repeated.
                        for (int i = 0; i < 2; i++)
                        {
                            result[iPortIndex] = cScan2.GetEEPROMforBarePOR(bPorFlag);
                            if (result[iPortIndex] == ATAS_OK)
                                break;

                            // Only a failed first attempt reaches this line, so the retry runs
                            // with the flag cleared.
                            bPorFlag = false;
                        }
                        // Both serial strings are copied from the reader into the fresh array and
                        // stored in this port's list entry.
                        if (result[iPortIndex] == ATAS_OK)
                        {
                            stSerialNo[0] = cScan2.stSerialNo[0];
                            stSerialNo[1] = cScan2.stSerialNo[1];
                            stSerialNoList[iPortIndex] = stSerialNo;
                            //
                        }
                        else
                        {
                            // Identify Device Command ATA
                            if (cScan.IssueCommand(m_ATAPortInfoData[iPortIndex]) == ATAS_OK)
                            {
                                // After a failed EEPROM read, a successful Identify Device still
                                // leaves the port as ATAS_ERR. Either way, the port is soft-reset
                                // afterwards.
                                result[iPortIndex] = ATAS_ERR;
                            }

                            // Software Reset
                            sScan.IssueCommand(m_ATAPortInfoData[iPortIndex]);
                        }
                    }
                }
            }
            return result;
        }
        #endregion
        #region ATA E2PROM CheckScan(ROM用)
        /// <summary>
        /// Same per-port EEPROM scan, but without the base-address check, and with the flag tried
        /// false first and then true. All ports write into the single caller-supplied stSerialNo,
        /// which needs at least two elements, so the last successful port's serial pair is the one
        /// kept.
        /// </summary>
        private int[] ScanATAPortE2PRomCheck_False(ref string[] stSerialNo, NorteVexDirectIO.DirectIO diScan)
        {
            ATAIdentifyPacket cScan = new NorteVex.ATACommands.ATAIdentifyPacket(diScan);
            SoftReset sScan = new NorteVex.ATACommands.SoftReset(diScan);
            BrilanixReadEEPROM cScan2;

            int[] result = new int[MAXPORTNUMBER];
            byte uiSTS = 0;

            for (int iPortIndex = 0; iPortIndex < MAXPORTNUMBER; iPortIndex++)
            {
                result[iPortIndex] = ATAS_ERR;

                // status reg read
                uiSTS = (byte)sScan.ReadSTSRegister(ref m_ATAPortInfoData[iPortIndex]);
                // 0101 0000 = 80, 0101 0001 = 81
                if (uiSTS == 0x50
                    || uiSTS == 0x51)
                {
                    // This variant starts with the flag cleared and sets it only for the retry.
                    bool bPorFlag = false; // Scan時用にPORを発行したかどうかのフラグ

                    cScan2 = new BrilanixReadEEPROM(diScan, m_ATAPortInfoData[iPortIndex]);
                    for (int i = 0; i < 2; i++)
                    {
                        result[iPortIndex] = cScan2.GetEEPROMforBarePOR(bPorFlag);
                        if (result[iPortIndex] == ATAS_OK)
                            break;

                        bPorFlag = true;
                    }
                    if (result[iPortIndex] == ATAS_OK)
                    {
                        // Overwrites any pair stored by an earlier port in this same call.
                        stSerialNo[0] = cScan2.stSerialNo[0];
                        stSerialNo[1] = cScan2.stSerialNo[1];
                        //
                    }
                    else
                    {
                        // Identify Device Command ATA
                        if (cScan.IssueCommand(m_ATAPortInfoData[iPortIndex]) == ATAS_OK)
                        {
                            result[iPortIndex] = ATAS_ERR;
                        }

                        // Software Reset
                        sScan.IssueCommand(m_ATAPortInfoData[iPortIndex]);

                    }
                }
            }
            return result;
        }
        #endregion

        #region Folder,Initファイル処理
        /// <summary>
        /// Writes the form's current settings through IniFile: folders, program version and build,
        /// system drive information and the LED device name. A log folder that cannot be used is
        /// replaced by StartupPath\log.
        /// </summary>
        public void SaveIniFile()
        {
            NorteVex.Common.IniFile ifg = new NorteVex.Common.IniFile();
            string szPath = Application.StartupPath;

            string P1, P2, P3;
            P1 = "Folder";
            P2 = "Test Script Folder";

            P3 = FileFolderNames.TestScriptFolder;

            // An empty test script folder is stored as the startup folder itself. This path does
            // not check that the folder exists.
            if (P3 == "")
            {
                P3 = szPath;
            }

            ifg.WriteIniFileWithAPI(P1, P2, P3);

            // From here szPath is the fallback used for all four log folders.
            szPath = Application.StartupPath + @"\log";

            P1 = "Folder";
            P2 = "Text Log Folder";
            P3 = FileFolderNames.TextLogFolder;

            // CheckandCreateFolder returns 1 for an empty name or a failed create, and in either
            // case the fallback path is written instead. The fallback folder itself is not created
            // here.
            if (CheckandCreateFolder(P3) == 1)
            {
                P3 = szPath;
            }

            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P1 = "Folder";
            P2 = "Summary Log Folder";
            P3 = FileFolderNames.SummaryLogFolder;

            if (CheckandCreateFolder(P3) == 1)
            {
                P3 = szPath;
            }

            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P1 = "Folder";
            P2 = "DB Folder";
            P3 = FileFolderNames.DBLogFolder;
            if (CheckandCreateFolder(P3) == 1)
            {
                P3 = szPath;
            }

            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P1 = "Folder";
            P2 = "Rom Check Log Folder";
            P3 = FileFolderNames.RomChkLogFolder;

            if (CheckandCreateFolder(P3) == 1)
            {
                P3 = szPath;
            }

            ifg.WriteIniFileWithAPI(P1, P2, P3);

            // The edition string is derived from SecurityLevel, stored in m_userInfo, and appended
            // to the version, so a revision of 1.5 is written as "1.50" followed by the edition.
            m_userInfo.VelviBex_Edition = GetEdition(SecurityLevel);

            P1 = "Program Infomation";
            P2 = "Version";
            // ToString("0.00") always writes two decimals.
            P3 = ProgramREV.ToString("0.00") + m_userInfo.VelviBex_Edition;
            ifg.WriteIniFileWithAPI(P1, P2, P3);


            P2 = "Build";
            // "D2" pads the build number to two digits, so 7 becomes "07".
            P3 = BuildNumber.ToString("D2");
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P1 = "System Drive Information";
            P2 = "Checked";

            P3 = "";
            // Booleans in this section are written as lower-case "true" and "false".
            if (SysDrvInfo.blChecked == true)
            {
                P3 = "true";
            }
            else
            {
                P3 = "false";
            }

            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "Enable";
            P3 = "";
            if (SysDrvInfo.blEnable == true)
            {
                P3 = "true";
            }
            else
            {
                P3 = "false";
            }

            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "Partition";
            P3 = SysDrvInfo.sCDrivePartition;
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "ControllerID";
            P3 = SysDrvInfo.sControllerID;
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "DrivePath";
            P3 = SysDrvInfo.sDrivePath;
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "InterfaceType";
            P3 = SysDrvInfo.sInterfaceType;
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "PhysicalDrive";
            P3 = SysDrvInfo.sPhysicalDrive;
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "PNPDeviceID";
            P3 = SysDrvInfo.sPNPDeviceID;
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "SerialNumber";
            P3 = SysDrvInfo.sSerialNumber;
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "BaseAddr";
            // Numeric fields are written as hex without a prefix, so 496 becomes "1F0".
            P3 = SysDrvInfo.uiBaseAddr.ToString("X");
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "DevCtrlAddr";
            P3 = SysDrvInfo.uiDevCtrlAddr.ToString("X");
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "HaID";
            P3 = SysDrvInfo.usHaID.ToString("X");
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            P2 = "TargetID";
            P3 = SysDrvInfo.usTargetID.ToString("X");
            ifg.WriteIniFileWithAPI(P1, P2, P3);

            // The LED device name has its own section, written last.
            P1 = "LEDDevice";
            P2 = "DeviceName";
            P3 = sLEDDeviceName;
            ifg.WriteIniFileWithAPI(P1, P2, P3);

        }
        #endregion

        #region Auto Disable Device処理
        /// <summary>
        /// Writes the auto-disable list as a count followed by numbered key pairs, InstanceID0 and
        /// Auto Disable0, then InstanceID1 and so on. Keys numbered at or above the current count
        /// are not touched here, so readers should stop at Device Count.
        /// </summary>
        public void SaveIniFileForAutoDisable()
        {
            NorteVex.Common.IniFile ifg = new NorteVex.Common.IniFile();
            string szPath = Application.StartupPath;
            int i;

            string P1, P2, P3;
            P1 = "Auto Disable Device";
            P2 = "Device Count";
            // The count is written even when the list is empty, which leaves "0" and no numbered
            // keys.
            P3 = AutoDisableDevices.Count.ToString();
            ifg.WriteIniFileWithAPI(P1, P2, P3);
            for (i = 0; i < AutoDisableDevices.Count; i++)
            {
                // The key suffix is the list index, so the first device uses suffix 0.
                P2 = "InstanceID" + i.ToString();
                P3 = AutoDisableDevices[i].sInstanceID;
                ifg.WriteIniFileWithAPI(P1, P2, P3);

                P2 = "Auto Disable" + i.ToString();
                if (AutoDisableDevices[i].bAutoDisable == true)
                {
                    P3 = "TRUE";
                }
                else
                {
                    P3 = "FALSE";
                }
                ifg.WriteIniFileWithAPI(P1, P2, P3);

            }
        }
        #endregion


        #region フォルダの処理引数（dirName）で指定されたフォルダが存在していなければ作る
        /// <summary>
        /// Returns 0 when the folder already exists or was created. It returns 1 for an empty or
        /// null name, or when creation fails after the operator has been shown the reason.
        /// </summary>
        private int CheckandCreateFolder(string dirName)
        {
            int iRtn = 0;

            // The empty-string comparison comes first, and comparing null with == "" does not
            // throw, so both cases return 1 here.
            if (dirName == "" || dirName == null)
            {
                return 1;
            }

            // An existing folder returns 0 without any create attempt.
            if (!System.IO.Directory.Exists(dirName))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(dirName);
                }
                catch (System.Exception e)
                {
                    MessageBox.Show("Can not Create the Folder :" + dirName + "\r\n(" + e.Message + ")");
                    iRtn = 1;
                }
            }

            return iRtn;
        }
        #endregion


        #region Drivedat.datファイルを読み込みバーコードデータを反映
        /// <summary>
        /// Appends one record per non-empty line of Drivedat.dat in the startup folder to
        /// alBarCode, without clearing it first. Returns false when the file is missing and true
        /// after reading it.
        /// </summary>
        private bool LoadBarcodeConts(ref ArrayList alBarCode)
        {

            string strPath, strMsg;
            string sName = "Drivedat.dat";

            // The file is always looked up beside the executable, not in any configured folder.
            strPath = System.Windows.Forms.Application.StartupPath + "\\" + sName;

            if (!System.IO.File.Exists(strPath))
            {
                strMsg = "[" + strPath + "]  Not File";
                return false;
            }

            //データファイルを読み込む
            //Log用変数にInsertする
            NorteVex.Common.BarcodeContsClass bc;
            System.IO.StreamReader sr = new System.IO.StreamReader(
                strPath, System.Text.Encoding.Default);

            // Peek returns -1 at the end of the stream, which ends the loop.
            while (sr.Peek() != -1)
            {
                strMsg = sr.ReadLine();
                // Blank lines are skipped, so they never become empty records.
                if (strMsg == "") continue;

                bc = new NorteVex.Common.BarcodeContsClass();
                // Every comma starts a new field, so "A,B,,C" becomes four fields with an empty
                // third one.
                bc.AddRange(strMsg.Split(','));
                alBarCode.Add(bc);
            }

            sr.Close();

            return true;

        }
        #endregion


        #region 引数（hiRemove）で指定されたデータを、Drivedat.datファイルから削除する。
        /// <summary>
        /// Removes every Drivedat.dat record whose serial number matches hiRemove, matching on the
        /// last eight characters as CompareBarCode does. It then rewrites the file with the
        /// remaining records. Returns 0 when the file is missing and 1 after rewriting it.
        /// </summary>
        private int RemoveBarCodeData(HDDInfoStruct hiRemove)
        {

            string sName = "Drivedat.dat";
            ArrayList alBarCode = new ArrayList();

            //
            if (LoadBarcodeConts(ref alBarCode) == true)
            {
                // CompareBarCode is called only for its side effect of setting m_bIsScanOK on each
                // matching record. Its returned index is not needed here.
                CompareBarCode(ref alBarCode, hiRemove);
            }
            //


            string strPath, strMsg;


            // If the file is missing, LoadBarcodeConts has also returned false, and nothing is
            // written.
            strPath = System.Windows.Forms.Application.StartupPath + "\\" + sName;

            if (!System.IO.File.Exists(strPath))
            {
                strMsg = "[" + strPath + "]  Not File";
                return 0;
            }

            // データファイル
            System.IO.StreamWriter sw = new System.IO.StreamWriter(
            strPath, false, System.Text.Encoding.Default);

            // The writer was opened with append set to false, so the file is already empty. It now
            // receives only the records that are not flagged.
            if (alBarCode != null)
            {
                // alBarCodeに存在するデータのうち、ScanOKフラグがたっていないデータを書き込む
                foreach (NorteVex.Common.BarcodeContsClass bc in alBarCode)
                {
                    // A flagged record is dropped from the file, and so is every duplicate that
                    // matched the same serial.
                    if (bc.m_bIsScanOK == false)
                    {
                        strMsg = "";
                        for (int i = 0; i < bc.Count; ++i)
                        {
                            // Fields are joined with commas and no comma after the last one, so
                            // fields A, B and C give "A,B,C", matching what LoadBarcodeConts
                            // splits.
                            if (i == bc.Count - 1)
                            {
                                strMsg = strMsg + bc[i];
                            }
                            else
                            {
                                strMsg = strMsg + bc[i] + ",";
                            }
                        }
                        sw.WriteLine(strMsg);
                    }
                }
            }

            //閉じる
            sw.Close();

            return 1;
        }
        #endregion


        #region Tempフォルダ配下のファイルを削除する。
        /// <summary>
        /// Deletes every *.tmp file in the user's temp folder. A file that cannot be deleted is
        /// reported on the console and skipped.
        /// </summary>
        private void RemoveTempFolder()
        {
            int i = 0;
            // GetTempFileName creates an empty .tmp file. It is used here only to find the temp
            // folder, and the loop below deletes it along with the rest.
            string sName = System.IO.Path.GetTempFileName();
            System.IO.FileInfo fi = new System.IO.FileInfo(sName);

            // Only the temp folder itself is searched, not its subfolders.
            string[] files = System.IO.Directory.GetFiles(fi.DirectoryName, "*.tmp");

            foreach (string fname in files)
            {
                try
                {
                    // An IOException or UnauthorizedAccessException moves on to the next file. Any
                    // other exception leaves the method.
                    System.IO.File.Delete(fname);
                }
                catch (System.IO.IOException io)
                {
                    System.Console.Write("Get Remove Temp Folder Fail : " + fname.ToString() + io.Message);
                    continue;
                }
                catch (System.UnauthorizedAccessException e)
                {
                    System.Console.Write("Get Remove Temp Folder Fail : " + fname.ToString() + e.Message);
                    continue;
                }
                finally
                {
                    i++;
                }
            }
        }
        #endregion

        #region alBarCodeData(Drivedat.datファイルから取得したデータ)から、ドライブから取得したシリアルナンバーと一致するデータを見つける
        /// <summary>
        /// Returns the index of the last Drivedat.dat record whose serial matches the drive's, or
        /// -1 when nothing matches or the list is null. Every matching record gets m_bIsScanOK set,
        /// which RemoveBarCodeData depends on.
        /// </summary>
        private int CompareBarCode(ref ArrayList alBarCodeData, NorteVex.Common.HDDInfoStruct hddinfo)
        {
            int i;
            int iRtn = -1;

            if (alBarCodeData != null)
            {
                // Check Compar HDD Serialnumber
                i = 0;
                foreach (NorteVex.Common.BarcodeContsClass bc in alBarCodeData)
                {
                    string barcodeSrialNo;
                    // Records with more than 32 fields keep their serial in field 31. Shorter
                    // records keep it in field 1.
                    if (bc.Count > 32)
                    {
                        barcodeSrialNo = bc[31].ToString(); //SUB
                    }
                    else
                    {
                        barcodeSrialNo = bc[1].ToString(); //BASE
                    }


                    // Strings longer than seven characters are cut to their last eight, so
                    // "ABC12345678" becomes "12345678". Shorter strings are compared whole.
                    if (barcodeSrialNo.Length > 7)
                        barcodeSrialNo = barcodeSrialNo.Substring(barcodeSrialNo.Length - 8, 8); //後ろから8文字分を取り出す

                    string serialNo = hddinfo.SerialNo;

                    if (serialNo.Length > 7)
                        serialNo = serialNo.Substring(serialNo.Length - 8, 8); //後ろから8文字分を取り出す

                    // The loop does not stop at a match, so with duplicates the returned index is
                    // the last one, and all of them are flagged.
                    if (barcodeSrialNo == serialNo)
                    {
                        iRtn = i;
                        bc.m_bIsScanOK = true;
                    }

                    i++;
                }
            }

            return iRtn;
        }
        #endregion
        #region ポートタブのInit

        /// <summary>
        /// Sets up an empty port grid, with a header row followed by one row per port, and a new
        /// strPort of MAXPORTNUMBER rows by one string per column heading. The new array replaces
        /// the caller's, which is why strPort is passed by ref.
        /// </summary>
        private void InitPortInfoGrid(ref AxMSFlexGridLib.AxMSFlexGrid flxPort, ref string[,] strPort, int iHDDType)
        {
            // Any strings from an earlier scan are discarded with the old array.
            strPort = new string[MAXPORTNUMBER, m_strColHeads.GetLength(0)];

            flxPort.Row = 0;
            flxPort.Col = 0;
            flxPort.CellFontBold = true;
            flxPort.CellBackColor = System.Drawing.Color.White;
            //
            if (iHDDType == ATADEVINFO_TYPE_ATA)
            {
                // The header cell text depends on the HDD type. Any type other than ATA or SCSI
                // leaves that cell unchanged.
                flxPort.set_TextMatrix(0, 0, NORTEVEXUI_ATAPORT_HEADER);
            }
            else if (iHDDType == ATADEVINFO_TYPE_SCSI)
            {
                flxPort.set_TextMatrix(0, 0, NORTEVEXUI_SERVERPORT_HEADER);
            }

            // The +1 accounts for column 0, which sits before the headings. The grid is widened to
            // fit but never narrowed.
            int iColCnt = m_strColHeads.GetLength(0) + 1;
            if (flxPort.Cols <= iColCnt)
            {
                flxPort.Cols = iColCnt;
            }
            else
            {
                iColCnt = flxPort.Cols;
            }

            // Cutting back to the header row first means repeated calls do not stack extra port
            // rows.
            flxPort.Rows = 1;

            flxPort.set_ColAlignment(0, (short)MSFlexGridLib.AlignmentSettings.flexAlignCenterBottom);
            flxPort.set_ColWidth(0, m_iColWitdh[0]);

            for (int i = 0; i < m_strColHeads.GetLength(0); i++)
            {
                flxPort.set_TextMatrix(0, (i + 1), m_strColHeads[i]);
                // Heading index 1 is left-aligned, and all other heading columns are centred.
                if (i == 1)
                    flxPort.set_ColAlignment(i + 1, (short)MSFlexGridLib.AlignmentSettings.flexAlignLeftBottom);
                else
                    flxPort.set_ColAlignment(i + 1, (short)MSFlexGridLib.AlignmentSettings.flexAlignCenterBottom);

                flxPort.set_ColWidth(i + 1, m_iColWitdh[i + 1]);
            }

            int iRowH = PORT_INFOGRID_ROW_HEIGHT;
            flxPort.set_RowHeight(0, iRowH);

            // Each port row shows its one-based number in the FLEX_PORT column, so port index 0 is
            // row 1, labelled "1".
            for (int iPortIndex = 0; iPortIndex < MAXPORTNUMBER; iPortIndex++)
            {
                flxPort.Rows += 1;
                flxPort.set_RowHeight(iPortIndex + 1, iRowH);
                flxPort.set_TextMatrix(iPortIndex + 1, FLEX_PORT, (iPortIndex + 1).ToString());
            }

            this.Update();
        }

        #endregion

        #region ポートタブのグリッドを更新メソット
        /// <summary>
        /// Copies strPort into the grid row by row and colours each cell from its port's status.
        /// Ports in ATASTS_TEST_FAIL_OR_SKIP are left untouched. One warning box is shown at the
        /// end if any gray row carries error status "50" together with a model name that meets
        /// either warning rule.
        /// </summary>
        private void UpdatePortInfoGrid(ref AxMSFlexGridLib.AxMSFlexGrid flxPort, ref string[,] strPort, PortStatusStruct[] port_sts)
        {
            int i;
            int j;
            int iColCnt;
            int iColNum;
            bool bErrorFlg = false;
            bool bErrorFlg1 = false;

            iColCnt = m_strColHeads.GetLength(0) + 1;
            if (flxPort.Cols <= iColCnt)
            {
                flxPort.Cols = iColCnt;
            }
            else
            {
                iColCnt = flxPort.Cols;
            }

            // Column 0 is not part of strPort, so one fewer column is visited than the grid holds.
            iColNum = iColCnt - 1;

            for (i = 0; i < MAXPORTNUMBER; i++)
            {
                flxPort.Row = i + 1;
                // Setting Row here is what makes the CellForeColor and CellBackColor writes below
                // apply to this port's cells.
                if (port_sts[i].pSts != ATASTS_TEST_FAIL_OR_SKIP)
                {
                    if (port_sts[i].pSts == ATASTS_TEST_READY)
                    {
                        flxPort.set_TextMatrix(i + 1, FLEX_START, NORTEVEXUI_PORTPANEL_STRING_START);
                        flxPort.set_TextMatrix(i + 1, FLEX_PER, "");
                    }
                    else
                    {
                        flxPort.set_TextMatrix(i + 1, FLEX_START, NORTEVEXUI_PORTPANEL_STRING_NULL);
                        flxPort.set_TextMatrix(i + 1, FLEX_PER, "");
                    }

                    for (j = 0; j < iColNum; j++)
                    {
                        // Text is copied only while j is below GetUpperBound(1) - 1. With 8
                        // strPort columns, the upper bound is 7, so j from 0 to 5 is copied while
                        // later columns keep their existing grid text.
                        if (j < strPort.GetUpperBound(1) - 1)
                        {
                            flxPort.set_TextMatrix(i + 1, (j + 1), strPort[i, j]);
                        }

                        flxPort.Col = j + 1;

                        // Ready is yellow. Continue, Pass and Fail are pink. ROM Write is orange.
                        // Every other state is gray.
                        if (port_sts[i].pSts == ATASTS_TEST_READY)
                        {
                            flxPort.CellForeColor = System.Drawing.Color.Black;
                            flxPort.CellBackColor = System.Drawing.Color.Yellow;
                        }
                        else if (port_sts[i].pSts == ATASTS_TEST_CONTINUE)
                        {
                            flxPort.CellForeColor = System.Drawing.Color.White;
                            flxPort.CellBackColor = System.Drawing.Color.Pink;
                        }
                        else if (port_sts[i].pSts == ATASTS_TEST_PASS ||
                            port_sts[i].pSts == ATASTS_TEST_FAIL)
                        {
                            flxPort.CellForeColor = System.Drawing.Color.White;
                            flxPort.CellBackColor = System.Drawing.Color.Pink;
                        }
                        else if (port_sts[i].pSts == ATASTS_TEST_ROM_WRITE)
                        {
                            flxPort.CellForeColor = System.Drawing.Color.White;
                            flxPort.CellBackColor = System.Drawing.Color.Orange;
                        }
                        else if (strPort[i, 1] != null && strPort[i, 1].Length < 8) //PA500-2タイプのドライブ認識時
                        {
                            flxPort.CellForeColor = System.Drawing.Color.White;
                            flxPort.CellBackColor = System.Drawing.Color.Gray;
                        }
                        else
                        {
                            // Both warning flags need error status "50". The first is set when the
                            // model starts with "Draviria" in any case. The second is set when the
                            // model does not start with "H". They are only ever set to true, so
                            // checking them again for each column changes nothing.
                            flxPort.CellForeColor = System.Drawing.Color.White;
                            flxPort.CellBackColor = System.Drawing.Color.Gray;

                            // NORTEVEX_UI_ERR_DRAVIRIA_MODEL (FBI)
                            if (strPort[i, 5] == "50" && //PORT STATUS[5] : ERROR STATUS
                                strPort[i, 1].ToString().Substring(0, 7).ToUpper() == ("Draviria").ToUpper() //PORT STATUS[1] : MODEL NAME
                            )
                                bErrorFlg = true;

                            // GRAY BOX WARNING SHOULD INCLUDE "NOT SUPPORT MODEL"
                            if (strPort[i, 5] == "50" && //PORT STATUS[5] : ERROR STATUS
                                strPort[i, 1].ToString().Substring(0, 1) != "H" //PORT STATUS[1] : MODEL NAME
                            )
                                bErrorFlg1 = true;
                        }
                    }
                }
            }

            // At most one message is shown per refresh, however many rows matched.
            if (bErrorFlg || bErrorFlg1)
            {
                MessageBox.Show(NORTEVEXUI_ERR_GRAYBOX + "\n\n" + NORTEVEXUI_ERR_PLEASE_REPORT);
            }
        }
        #endregion
        #region テスト完了チェック
        /// <summary>
        /// Decides whether the run has finished. m_iTestDriveType 1 checks both ATA and SCSI ports,
        /// 2 only ATA, and 3 only SCSI. An unchecked side counts as finished. When both sides are
        /// done, the controls are re-enabled and the timer stops. Otherwise the timer is armed
        /// again so it polls once more.
        /// </summary>
        private void CheckTestEndCondition()
        {
            bool bCheck1 = true;
            bool bCheck2 = true;

            // Bug TestEnd
            if (m_iTestDriveType == 1 || m_iTestDriveType == 2)
            {
                // CheckTestCondition takes the ATA or SCSI set of grid, tests, threads, status and
                // logs. It returns true when that side has met its end condition.
                bCheck1 = CheckTestCondition(ref flexATAPortInfo, ref m_ATARWTest, ref m_ATAPortDrives, ref m_thrd_ATATest, ref m_ATAHdd_info, m_ATAPortInfoData, ref m_ATAPort_sts, ref m_logCSV_ATA, ref m_ATAStepResult, ATADEVINFO_TYPE_ATA);
            }
            if (m_iTestDriveType == 1 || m_iTestDriveType == 3)
            {
                bCheck2 = CheckTestCondition(ref flexSCSIPortInfo, ref m_SCSIRWTest, ref m_SCSIPortDrives, ref m_thrd_SCSITest, ref m_SCSIHdd_info, m_SCSIPortInfoData, ref m_SCSIPort_sts, ref m_logCSV_SCSI, ref m_SCSIStepResult, ATADEVINFO_TYPE_SCSI);
            }

            // メモリ解放
            System.GC.Collect();

            // Both flags start out true, so a side that was not checked never holds the run open.
            if (bCheck1 == true)
            {
                if (bCheck2 == true)
                {
                    // 終了条件を満たしていた場合はタイマを Stop にしてテスト自体も終了状態にする
                    if (this.timer1.Enabled == true)
                    {
                        // Direct I/O is released only while the timer is still running and ATA
                        // ports are involved, so a call made after the timer has stopped does not
                        // end it a second time.
                        if (m_iTestDriveType == 1 || m_iTestDriveType == 2)
                        {
                            m_diScan.io_end();
                        }
                    }

                    // Re-enables the scan, dump, configuration and toolbar controls that stay off
                    // while a test runs.
                    btnDump.Enabled = true;
                    btnScan.Enabled = true;
                    this.button3.Enabled = true;
                    this.buttonPCICardConfig.Enabled = true; //PCICard Config Button
                    toolBar1.Buttons[0].Enabled = true;
                    toolBar1.Buttons[2].Enabled = true;
                    toolBar1.Buttons[4].Enabled = true;
                    toolBar1.Buttons[7].Enabled = true;
                    toolBar1.Buttons[BAR_ROMCHK].Enabled = true;
                    toolBar1.Buttons[8].Enabled = true;
                    toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = true;

                    // The progress form is optional, and it is cleaned up only if one exists.
                    if (frmPrgrs != null)
                    {
                        frmPrgrs.Dispose();
                        frmPrgrs.Close();
                    }

                    btnAbort.Enabled = false;
                    // Turning the timer off stops further calls from the polling loop.
                    timer1.Enabled = false;

                    // メモリ解放
                    System.GC.Collect();
                    btnTestAll.Enabled = true;

                    // Set Test Conditionボタンの制御
                    butSetTestCond.Enabled = true;

                    // メニューバーのPCICardのEnableを戻す
                    menuPCICard.Enabled = true;

                    // メニューバーのオプションメニューのEnableを戻す
                    menuOption.Enabled = true;

                    FunctionF4.Enabled = true;
                    FunctionF5.Enabled = true;
                    FunctionF8.Enabled = true;
                }
                else
                {
                    // Not finished yet, so the timer stays enabled and the check runs again on a
                    // later tick.
                    this.timer1.Enabled = true;
                }
            }
            else
            {
                this.timer1.Enabled = true;
            }
        }
        #endregion
    }
}
