/*
 * Scan and EEPROM check handlers of the main form, which drive the ATA ports through a DirectIO
 * driver handle and SCSI ports through ScanScsiPort. Both handlers first disable the buttons,
 * toolbar entries and menus, then run their work, then turn the controls back on. If the shared
 * m_diScan handle is not open, each handler registers every port's card data, opens a local handle
 * with io_init, and closes it with io_end at the end. Otherwise it borrows m_diScan and leaves it
 * open. The scan also reconciles the found drives with Windows device enablement. The ROM check
 * walks each drive through a power-off wait and a per-port dialog whose verdict is shown in the
 * grid, on the LEDs and in a log.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using NorteVexDirectIO;
using System.Text;
using System.Data.OleDb;
using NorteVex.Common;
using NorteVex.ATACommands;
using SelviNor;
using System.Collections.Generic;
using VelviBex.LEDOperations;
using NorteVex.DeviceManagement;

namespace NorteVex.GUI
{
	public partial class Form1 : Form
	{
        /// <summary>
        /// Scan button handler. ATA ports are scanned when m_iTestDriveType is ATA or BOTH, and
        /// SCSI ports when it is SCSI or BOTH. With BOTH, the ATA part runs first and the SCSI part
        /// then re-enables the full control set.
        /// </summary>
        private void btnScan_Click(object sender, System.EventArgs e)
        {
            #region new製作群
            // Lock the UI for the whole scan so that no other operation can start on the same
            // ports while the drives are being read.
            btnTestAll.Enabled = false;
            btnDump.Enabled = false;
            btnScan.Enabled = false;
            button3.Enabled = false;
            buttonPCICardConfig.Enabled = false;
            butSetTestCond.Enabled = false;

            toolBar1.Buttons[0].Enabled = false;
            toolBar1.Buttons[2].Enabled = false;
            toolBar1.Buttons[4].Enabled = false;
            //改機能調整 070511
            toolBar1.Buttons[5].Enabled = false;
            toolBar1.Buttons[7].Enabled = false;
            toolBar1.Buttons[8].Enabled = false;
            //20110304 FW Push 工作單整合 ROMCHECK
            toolBar1.Buttons[BAR_ROMCHK].Enabled = false;  //btRomCheck

            toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = false;   // btLoginEng
            //060725 append main menu
            menuPCICard.Enabled = false;
            menuOption.Enabled = false;
            // Let the message loop repaint the disabled controls before the long, blocking scan
            // begins.
            Application.DoEvents();
            // The barcode contents are reloaded only for security level 5 and above, or when the
            // HiUtilreg.cfg marker file exists. A failed load only shows a message; the scan goes
            // on with the new, possibly empty, list.
            if (pSecurityLevel >= 5 || File.Exists(Application.StartupPath + "\\uty\\HiUtilreg.cfg"))
            {
                m_alBarCodeData = new ArrayList();
                bool blFlag = LoadBarcodeConts(ref m_alBarCodeData);
                if (!blFlag)
                {
                    MessageBox.Show("Not found Visual Inspection File.");
                }
            }
            // blGoogle simply mirrors whether GlReq.cfg exists next to the executable, and is
            // recomputed on every scan.
            if (File.Exists(Application.StartupPath + @"\GlReq.cfg"))
            {
                blGoogle = true;
            }
            else
            {
                blGoogle = false;
            }
            // An empty HiUtil_Ver is taken as the sign that the login ini data has not been loaded
            // yet.
            if (m_userInfo.HiUtil_Ver == "")
            {
                //プロパティうちで追加
                LoadIniFileForLogin();
            }
            #region ATA port setup
            // ATA scan. It needs a driver handle, either a fresh local one or the already open
            // m_diScan.
            if (m_iTestDriveType == (int)NorteVex.Common.Define.DEF_IF_TEST_DRIVE_TYPE.ATA ||
                m_iTestDriveType == (int)NorteVex.Common.Define.DEF_IF_TEST_DRIVE_TYPE.BOTH)
            {
                NorteVexDirectIO.DirectIO diScan = new DirectIO();
                Cursor = Cursors.WaitCursor;

                bool ret;
                //WinDriver起動
                if (m_diScan.Is_Open() == 0)
                {
                    // Every port's card info must be registered before io_init, which opens all
                    // MAXPORTNUMBER ports in one call.
                    for (int ii = 0; ii < MAXPORTNUMBER; ii++)
                    {
                        int nBoardNo = ii;            //ポート番号
                        byte bPortType = m_ATAPortInfoData[ii].bPortType;         //ボード種別
                        uint uiBaseAddr = m_ATAPortInfoData[ii].uiBaseAddr;       //I/Oベースアドレス
                        uint uiBaseAddr_ForMemIO = m_ATAPortInfoData[ii].uiBaseAddr_ForMemIO;			// 070108_2 Special_xxx
                        UInt16 usVendorID = m_ATAPortInfoData[ii].usVendorID;        //Vendor ID
                        UInt16 usDeviceID = m_ATAPortInfoData[ii].usDeviceID;        //Device ID
                        byte bSlotID = m_ATAPortInfoData[ii].bSlotID;            //Slot番号
                        byte bAddSpace = m_ATAPortInfoData[ii].bAddSpace;          //addressスペース幅
                        // Each port's base addresses, PCI IDs, slot and address-space width are
                        // registered by port index. io_init runs once after the loop over all
                        // MAXPORTNUMBER entries, so every card must be set first. Its integer
                        // result is turned into a bool: zero means failure.
                        diScan.set_cardInfo(nBoardNo, uiBaseAddr_ForMemIO, bPortType, (uint)usVendorID, (uint)usDeviceID, (uint)bSlotID, (uint)bAddSpace, uiBaseAddr);
                    }
                    ret = Convert.ToBoolean(diScan.io_init());
                }
                else
                {
                    ret = true;
                    // Reuse the open shared handle. The io_end step further down is skipped in
                    // this case, so the handle stays open.
                    diScan = m_diScan;
                }

                // If the driver could not be opened, the ATA part ends with only a message, and
                // the controls disabled at the top stay disabled unless the SCSI part below runs.
                if (ret)    //WinDriver起動成功
                {
                    // The DeviceManager is disposed when the using block ends, after all disable
                    // decisions for this scan are made.
                    using (DeviceManager dm = new DeviceManager())
                    {
                        // Windows管理対象デバイス検索
                        dm.SearchDevice();

                        // 膨大Windows管理対象デバイスから接続しているHDDのモデル別で無効化リスト作成
                        List<string> list_SendDiskSerialno = new List<string>();
                        // One serial number is added per port, in port order. Index ii of
                        // list_SendDiskSerialno therefore matches port ii in the fallback loop
                        // below. A port where ScanATAPort leaves SerialNo empty adds an empty
                        // string.
                        for (int ii = 0; ii < MAXPORTNUMBER; ii++)
                        {
                            // デバイス検索
                            ScanATAPort(ref m_ATAPortDrives, ref m_ATAHdd_info[ii], ref m_ATAPort_sts[ii], ii, diScan);

                            // リストに追加 
                            list_SendDiskSerialno.Add(m_ATAHdd_info[ii].SerialNo);
                        }

                        // 自動無効化指定
                        if (!dm.DisableDiskDevice(list_SendDiskSerialno))
                        {
                            // 条件指定
                            AutoDisableDeviceResult[] condition = new AutoDisableDeviceResult[2];
                            // Two probe records share one instance ID at a time. Slot 0 matches a
                            // saved "disable automatically" decision and slot 1 matches a saved
                            // "leave enabled" decision, so a saved choice for a device is found
                            // with two Contains calls.
                            condition[0].Init();
                            condition[0].bAutoDisable = true;    // 自動無効化
                            condition[1].Init();
                            condition[1].bAutoDisable = false;    // 無効化しない
                            // Fallback when the bulk disable call reports false. It is done port
                            // by port, but only for ports that have a serial number and whose
                            // controller, looked up by the port's vendor and device IDs, is still
                            // enabled in Windows.
                            for (int ii = 0; ii < MAXPORTNUMBER; ii++)
                            {
                                // 製品Serial Noがある？
                                if (string.Empty != list_SendDiskSerialno[ii])
                                {
                                    // DeviceIDを求める
                                    UInt16 us_VenndorID = m_ATAPortInfoData[ii].usVendorID;
                                    UInt16 us_DeviceID = m_ATAPortInfoData[ii].usDeviceID;

                                    // Ｗｉｎｄｏｗｓデバイス上有効化されている
                                    if (dm.checkEnableDevice(us_VenndorID, us_DeviceID))
                                    {
                                        // Message collects the device name and attached model
                                        // names of every instance seen so far for this controller.
                                        // The confirmation dialog for a later instance also lists
                                        // the earlier ones.
                                        StringBuilder Message = new StringBuilder();
                                        string[] InstanceIDs = dm.GetInstanceIDs(us_VenndorID, us_DeviceID);
                                        bool[] DisableResult = new bool[InstanceIDs.Length];

                                        for (int inst = 0; inst < InstanceIDs.Length; inst++)
                                        {
                                            Message.Append(" -" + dm.GetDeviceName(InstanceIDs[inst]) + "\r\n");
                                            string[] connectNames = dm.GetConnectDeviceNames(InstanceIDs[inst]);
                                            foreach (string connectname in connectNames)
                                            {
                                                Message.Append("   - Model : " + connectname + "\r\n");
                                            }

                                            // Point both probes at the current instance before the
                                            // Contains lookups.
                                            condition[0].sInstanceID = InstanceIDs[inst];
                                            condition[1].sInstanceID = InstanceIDs[inst];

                                            // Save条件に合致？
                                            if(AutoDisableDevices.Contains(condition[0]))
                                            {
                                                // A saved "true" decision disables the instance
                                                // without asking. A saved "false" decision leaves it
                                                // alone. Only an instance with no saved decision
                                                // gets the Yes/No prompt.
                                                dm.DisableDiskDevice(InstanceIDs[inst]);
                                            }
                                            else if(AutoDisableDevices.Contains(condition[1]))
                                            {
                                                // 何もしない
                                            }
                                            else
                                            {
                                                // 無効化
                                                if (DialogResult.Yes == 
                                                    MessageBox.Show("The following devices are recognized by Windows.\r\n"+
                                                    Message +
                                                    "\r\nThese devices are disabled by VelviBex.\r\nAre you sure ?",
                                                    "Device Disable",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question,
                                                    MessageBoxDefaultButton.Button1))
                                                {
                                                    // Yes disables the instance now. No leaves it
                                                    // enabled. Either answer is then stored, so the same
                                                    // instance is not asked about again.
                                                    dm.DisableDiskDevice(InstanceIDs[inst]);
                                                    DisableResult[inst] = true;
                                                }
                                                else
                                                {
                                                    DisableResult[inst] = false;
                                                }

                                                // 保持
                                                AutoDisableDeviceResult Result = new AutoDisableDeviceResult();
                                                // The new record is added to AutoDisableDevices,
                                                // which SaveIniFileForAutoDisable is called after
                                                // right after the device manager block.
                                                Result.Init();
                                                Result.sInstanceID = InstanceIDs[inst];
                                                Result.bAutoDisable = DisableResult[inst];
                                                AutoDisableDevices.Add(Result);
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }

                    // 自動無効化情報保存
                    SaveIniFileForAutoDisable();

                    // Only when the local handle was opened here is it closed and the broader
                    // control set (test, PCI config, menus, function keys) re-enabled. When
                    // m_diScan was borrowed, those controls stay as they were set at the top.
                    if (m_diScan.Is_Open() == 0)
                    {
                        // WinDriver終了
                        diScan.io_end();
                        btnTestAll.Enabled = true;
                        buttonPCICardConfig.Enabled = true;
                        butSetTestCond.Enabled = true;

                        //改機能調整
                        toolBar1.Buttons[0].Enabled = true;
                        toolBar1.Buttons[4].Enabled = true;

                        //改機能調整 080729
                        toolBar1.Buttons[7].Enabled = true;
                        toolBar1.Buttons[8].Enabled = true;

                        // 070612 ADD manu
                        menuPCICard.Enabled = true;
                        menuOption.Enabled = true;
                        menuHotKey.Enabled = true;
                        FunctionF4.Enabled = true;  // Term infor
                        FunctionF5.Enabled = true;  // Disable Green
                        FunctionF8.Enabled = true;  // Test Application
                        // The ROM check and engineer login toolbar buttons are enabled only for
                        // security level 5 or higher; other users see them disabled.
                        if (pSecurityLevel >= 5)
                        {
                            toolBar1.Buttons[BAR_ROMCHK].Enabled = true;    //btRomCheck
                            toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = true;    // btLoginEng
                        }
                        else
                        {
                            toolBar1.Buttons[BAR_ROMCHK].Enabled = false;    //btRomCheck
                            toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = false;    // btLoginEng
                        }
                        Application.DoEvents();
                    }

                    // Refresh test conditions and the ATA grid from the port status arrays that
                    // ScanATAPort just filled. The trailing 1 selects the ATA grid layout, where
                    // the SCSI part passes 2.
                    SetTestCondition();

                    UpdatePortInfoGrid(ref flexATAPortInfo, ref m_ATAPortDrives, m_ATAPort_sts);
                    SetTestCondGrid(ref flexATAPortInfo, m_ATAPort_sts, 1);   // ATA
                    btnDump.Enabled = true;

                    // These controls are re-enabled whether or not the handle was borrowed.
                    btnScan.Enabled = true;
                    button3.Enabled = true;
                    //改機能調整
                    toolBar1.Buttons[2].Enabled = true;
                    toolBar1.Buttons[5].Enabled = true;
                    Cursor = Cursors.Default;
                }
                else
                {
                    Cursor = Cursors.Default;
                    MessageBox.Show("Can not open WinDriver.");
                }

            }
            #endregion

            #region SCSI port setup
            // SCSI scan, shown with a progress bar reset to the range 0..100 before ScanScsiPort
            // runs.
            if (m_iTestDriveType == (int)NorteVex.Common.Define.DEF_IF_TEST_DRIVE_TYPE.SCSI ||
                m_iTestDriveType == (int)NorteVex.Common.Define.DEF_IF_TEST_DRIVE_TYPE.BOTH)
            {
                Cursor = Cursors.WaitCursor;
                prgScan.Visible = true;
                prgScan.Minimum = 0;
                prgScan.Maximum = 100;
                prgScan.Value = 0;

                // ScanScsiPort fills the SCSI drive list, port data, status, drive info, CSV log
                // and test array through ref arguments. The two grid calls after it read those
                // results.
                ScanScsiPort(ref m_SCSIPortDrives, ref m_SCSIPortInfoData, ref m_SCSIPort_sts,
                    ref m_SCSIHdd_info, ref m_logCSV_SCSI, ref m_aiTest);
                UpdatePortInfoGrid(ref flexSCSIPortInfo, ref m_SCSIPortDrives, m_SCSIPort_sts);
                SetTestCondGrid(ref flexSCSIPortInfo, m_SCSIPort_sts, 2);   // SCSI

                // After the SCSI scan the whole control set is re-enabled unconditionally,
                // including the parts the ATA path only restores when it opened the handle itself.
                btnDump.Enabled = true;
                btnScan.Enabled = true;
                button3.Enabled = true;
                btnTestAll.Enabled = true;
                buttonPCICardConfig.Enabled = true;
                butSetTestCond.Enabled = true;

                //改機能調整
                toolBar1.Buttons[0].Enabled = true;
                toolBar1.Buttons[4].Enabled = true;
                toolBar1.Buttons[2].Enabled = true;
                toolBar1.Buttons[5].Enabled = true;

                //改機能調整 080729
                toolBar1.Buttons[7].Enabled = true;
                toolBar1.Buttons[8].Enabled = true;  //20110304 FW Push 工作單整合 ROMCHECK

                // 070612 ADD manu
                menuPCICard.Enabled = true;
                menuOption.Enabled = true;
                FunctionF4.Enabled = true;  // Term infor
                FunctionF5.Enabled = true;  // Disable Green
                FunctionF8.Enabled = true;  // Test Application


                prgScan.Visible = false;
                Cursor = Cursors.Default;
            }
            #endregion
            #endregion
        }

        /// <summary>Sets the controls that the ROM check disables while it runs.</summary>
        private void SetRomCheckControls(bool enabled)
        {
            // Covers the buttons, toolbar entries and two menus locked at the start of the ROM
            // check. menuHotKey and FunctionF4/F5/F8 are not touched, so callers that need them
            // set them separately.
            btnTestAll.Enabled = enabled;
            btnDump.Enabled = enabled;
            btnScan.Enabled = enabled;
            button3.Enabled = enabled;
            buttonPCICardConfig.Enabled = enabled;
            butSetTestCond.Enabled = enabled;
            toolBar1.Buttons[0].Enabled = enabled;
            toolBar1.Buttons[2].Enabled = enabled;
            toolBar1.Buttons[4].Enabled = enabled;
            toolBar1.Buttons[5].Enabled = enabled;
            toolBar1.Buttons[7].Enabled = enabled;
            toolBar1.Buttons[8].Enabled = enabled;
            //20110304 FW Push 工作單整合 ROMCHECK
            toolBar1.Buttons[BAR_ROMCHK].Enabled = enabled;  //btRomCheck
            toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = enabled;   // btLoginEng

            // Called with false at the start of the check, and with true when the driver cannot be
            // opened or on the SCSI-only path.
            menuPCICard.Enabled = enabled;
            menuOption.Enabled = enabled;
        }

        /// <summary>
        /// EEPROM check handler. It returns at once, changing nothing, when SecurityLevel is below
        /// 5.
        /// </summary>
        private void btnE2PRomCheck_Click(object sender, System.EventArgs e)
        {
            #region new製作群
            if (SecurityLevel < 5)
            {
                return;
            }

            // Lock the UI before any port access so that a scan or test cannot start while drives
            // are being checked.
            SetRomCheckControls(false);

            #region ATA port setup
            // ATA check. The handle is opened or borrowed the same way as in btnScan_Click.
            if (m_iTestDriveType == (int)NorteVex.Common.Define.DEF_IF_TEST_DRIVE_TYPE.ATA ||
                m_iTestDriveType == (int)NorteVex.Common.Define.DEF_IF_TEST_DRIVE_TYPE.BOTH)
            {
                bool ret;
                NorteVexDirectIO.DirectIO diScan = new DirectIO();
                Cursor = Cursors.WaitCursor;

                //WinDriver起動
                if (m_diScan.Is_Open() == 0)
                {
                    // Same card registration as in the scan: all ports are set before the single
                    // io_init call.
                    for (int ii = 0; ii < MAXPORTNUMBER; ii++)
                    {
                        int nBoardNo = ii;            //ポート番号
                        byte bPortType = m_ATAPortInfoData[ii].bPortType;         //ボード種別
                        uint uiBaseAddr = m_ATAPortInfoData[ii].uiBaseAddr;       //I/Oベースアドレス
                        uint uiBaseAddr_ForMemIO = m_ATAPortInfoData[ii].uiBaseAddr_ForMemIO;			// 070108_2 Special_xxx
                        UInt16 usVendorID = m_ATAPortInfoData[ii].usVendorID;        //Vendor ID
                        UInt16 usDeviceID = m_ATAPortInfoData[ii].usDeviceID;        //Device ID
                        byte bSlotID = m_ATAPortInfoData[ii].bSlotID;            //Slot番号
                        byte bAddSpace = m_ATAPortInfoData[ii].bAddSpace;          //addressスペース幅
                        diScan.set_cardInfo(nBoardNo, uiBaseAddr_ForMemIO, bPortType, (uint)usVendorID, (uint)usDeviceID, (uint)bSlotID, (uint)bAddSpace, uiBaseAddr);
                    }
                    ret = Convert.ToBoolean(diScan.io_init());
                }
                else
                {
                    ret = true;
                    diScan = m_diScan;
                }

                // Any non-zero io_init result, or an already open m_diScan, leads here.
                if (ret)    //WinDriver起動成功
                {
                    // 高覇科CardはPortを「無効の方向で」再設置する必要があり
                    for (int ii = 0; ii < MAXPORTNUMBER; ii++)
                    {
                        // Every port goes through ForHighPointCardDisable and has all three LED
                        // lines switched off before any register access. The LEDs start from a
                        // known dark state.
                        ForHighPointCardDisable(ref diScan, ref m_ATAPortInfoData[ii], ii);
                        m_LedIO.LED_updata_bit(ii, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);
                    }

                    // ＜＜＜＜＜２回目の起動時にエラーが出るのを防ぐ為 対象を限定しCloseの前にResetを追加＞＞＞＞＞
                    MessageBoxForm msgBoxForm = new MessageBoxForm();
                    InputBoxForm inputBoxForm;
                    byte bData = 0;			// 汎用変数
                    // ataCmd is used for the polling loop and ataReset for the reset pass below.
                    // Both wrap the same diScan handle.
                    ATACommand ataCmd = new ATACommand(diScan);
                    SoftReset ataReset = new SoftReset(diScan);
                    for (int ii = 0; ii < MAXPORTNUMBER; ii++)
                    {
                        // Ports with a zero base address are taken as unused and are skipped both
                        // here and in the polling loop.
                        if (m_ATAPortInfoData[ii].uiBaseAddr != 0)
                        {
                            // STSレジスタ読み込み 
                            bData = (byte)ataReset.ReadSTSRegister(ref m_ATAPortInfoData[ii]);
                            // A soft reset is sent unless the low seven status bits all read 1.
                            // For example, 0x50 & 0x7F = 0x50, so a reset is sent, while 0xFF &
                            // 0x7F = 0x7F, so it is not.
                            if ((bData & 0x7F) != 0x7F)
                            {
                                // 0x08:ソフトウェアリセット
                                ataReset.IssueCommand(m_ATAPortInfoData[ii]);
                            }
                        }
                    }

                    bData = 0;

                    // This modal prompt blocks until acknowledged; the polling loop below starts
                    // only afterward.
                    MessageBox.Show("Please power off the connected drive.");

                    //全てのポートにドライブ未接続を確認するまで繰り返し・・・DispFlagがfalse
                    bool DispFlag = false;
                    // DispFlagCnt makes sure msgBoxForm is shown only on the first pass of the
                    // loop.
                    int DispFlagCnt = 0;
                    byte btNowStatus = 0;
                    System.DateTime DateBegin = System.DateTime.Now;
                    System.DateTime DateNow = System.DateTime.Now;
                    System.TimeSpan DateSpace;
                    // iNumberOfTimes bounds the wait in seconds. The loop runs while Cnt is 30 or
                    // less, and Cnt counts only after msgBoxForm is dismissed.
                    int iNumberOfTimes = 30;
                    int Cnt = 0;
                    // Each pass pumps messages, re-reads every active port, and sets DispFlag if
                    // any port still looks powered. For example, a port stuck at 0x51 keeps
                    // DispFlag true, so the loop ends only when Cnt reaches 31, 31 seconds after
                    // the form was dismissed.
                    while (Cnt <= iNumberOfTimes)
                    {
                        Application.DoEvents();
                        // DispFlag is cleared each pass, so it reflects only this pass's readings.
                        DispFlag = false;

                        for (int ii = 0; ii < MAXPORTNUMBER; ii++)
                        {
                            if (m_ATAPortInfoData[ii].uiBaseAddr != 0)
                            // 080115_2 : Opsが12になっていので、working portのみ
                            {
                                //複数台数で起動するとき初期値のNGの時にはじいていたが、STSが正常値の時のfor文ぬけ時余分な実行を取り除き
                                ataCmd.ReadFTRegister(ref m_ATAPortInfoData[ii]);
                                // The FT register is read first, then the status byte. Only the
                                // status byte decides the flag.
                                btNowStatus = (byte)ataCmd.ReadSTSRegister(ref m_ATAPortInfoData[ii]);
                                // 0x50 uses continue, which moves the for loop to the next port
                                // and skips the four CH register writes. Any other status gets
                                // those writes after the switch.
                                switch (btNowStatus)
                                {
                                    case 0x50:		// Normal
                                        {
                                            continue;
                                        }
                                    // Both statuses mark the drive as still present, so the wait
                                    // goes on.
                                    case 0x51:	// パワーDown
                                    case 0x59:	// リトライ/RESET時、High-H
                                        {
                                            DispFlag = true;
                                            break;
                                        }
                                    default:
                                        {
                                            // Bit 0x80 is the ATA busy bit. 0xD0 sets DispFlag,
                                            // while 0x00 or 0x7F does not and counts as powered
                                            // off.
                                            if ((btNowStatus & 0x80) != 0)
                                            {
                                                DispFlag = true;
                                            }
                                            break;
                                        }
                                }

                                //ComandがはいるFutureかもしれない・・・
                                ataCmd.WriteCHRegister(ref m_ATAPortInfoData[ii], 0xA1);
                                ataCmd.WriteCHRegister(ref m_ATAPortInfoData[ii], 0x89);
                                ataCmd.WriteCHRegister(ref m_ATAPortInfoData[ii], 0x8D);
                                ataCmd.WriteCHRegister(ref m_ATAPortInfoData[ii], 0x5D);


                            }
                        }


                        //初起動の時
                        if (DispFlagCnt == 0)
                        {
                            // msgBoxForm is shown modeless, so the loop keeps polling while it is
                            // open.
                            msgBoxForm.Show();
                            DispFlagCnt++;
                        }
                        //改をパスした時
                        if (msgBoxForm != null)
                        {
                            // While msgBoxForm is open, Cnt stays 0, so the loop cannot time out.
                            // When its blFlag turns true, the form is closed and nulled and the
                            // timeout clock restarts from now.
                            if (msgBoxForm.blFlag)
                            {
                                msgBoxForm.Close();
                                msgBoxForm = null;

                                DateBegin = System.DateTime.Now;
                            }

                        }
                        else
                        {
                            DateNow = System.DateTime.Now;
                            DateSpace = DateNow.Subtract(DateBegin);
                            // TimeSpan.Seconds is the seconds component, which equals whole
                            // elapsed seconds for spans under a minute. A span of 12.8 s gives Cnt
                            // = 12.
                            Cnt = DateSpace.Seconds;
                            // The early exit is only possible after the form is dismissed, and
                            // happens on the first pass where no port set DispFlag.
                            if (!DispFlag)
                            {
                                break;
                            }
                        }
                    }

                    #region 初期化
                    string LabelSerialNo;
                    string DriveSerialNo;
                    string LabelPartNo;
                    string strRMANo;
                    string strStatus;

                    LabelSerialNo = "";
                    DriveSerialNo = "";
                    LabelPartNo = "";
                    strRMANo = "";
                    strStatus = "";

                    // One log writer serves all ports in this run. SaveRomCheckLog is called once
                    // per port whose dialog ended in anything but CANCELED.
                    LogRomChkFile LgE2PLog = new LogRomChkFile();

                    bool ForSaveFlag = true;
                    string[] TestData0;
                    List<string[]> ListTestPortData0 = new List<string[]>();
                    #endregion

                    // One entry per port: -1 means no drive was found. Any other value is passed
                    // on to InputBoxForm. ListTestPortData0 is read by port index, so it is
                    // expected to hold an entry at index ii for each port with a drive.
                    int[] m_iTestDriveType3 = ScanATAPortE2PRomCheck(ref ListTestPortData0, diScan);

                    Color Color_Fore = Color.White;
                    Color Color_Back = Color.Gray;

                    // Per-port result pass. The status strings, save flag and colours are reset
                    // for each port, so nothing carries over except the part-number and RMA
                    // backups.
                    for (int ii = 0; ii < MAXPORTNUMBER; ii++)
                    {
                        LabelSerialNo = "";
                        DriveSerialNo = "";
                        LabelPartNo = "";
                        strRMANo = "";
                        strStatus = "";
                        ForSaveFlag = true;

                        // Grid row ii + 1 belongs to port ii; row 0 is left alone. Setting Row
                        // here selects the row for the colour loop at the bottom.
                        flexATAPortInfo.Row = ii + 1;
                        Color_Fore = Color.White;
                        Color_Back = Color.Gray;

                        // Result columns 2, 3, 4, 5 and 7 are cleared so that an empty port does
                        // not show the previous run's data.
                        flexATAPortInfo.set_TextMatrix(ii + 1, 2, "");   // E2PROM judgment
                        flexATAPortInfo.set_TextMatrix(ii + 1, 3, "");   // E2PROM serial
                        flexATAPortInfo.set_TextMatrix(ii + 1, 4, "");   // E2PROM part no
                        flexATAPortInfo.set_TextMatrix(ii + 1, 5, "");   // E2PROM RMA no
                        flexATAPortInfo.set_TextMatrix(ii + 1, 7, "");   // E2PROM status

                        // With no drive the port keeps gray colours and LEDs off. A port that has
                        // a base address still gets "ERR- BPOR FAIL", while an unused port gets an
                        // empty status.
                        if (m_iTestDriveType3[ii] == -1)
                        {
                            //ドライブ無い場合--LED OFF。

                            m_LedIO.LED_updata_bit(ii, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);

                            // BPORT ERROR
                            if (m_ATAPortInfoData[ii].uiBaseAddr != 0)
                            {
                                strStatus = "ERR- BPOR FAIL";
                            }
                        }
                        else
                        {
                            //ドライブがある場合・・・LED GREEN。

                            m_LedIO.LED_updata_bit(ii, m_LedIO.pTurnON, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);

                            // This port's scan data is handed to the dialog with the 1-based port
                            // number and the value from m_iTestDriveType3.
                            TestData0 = ListTestPortData0[ii];

                            // The last part number and RMA number entered are pre-filled, so an
                            // operator checking several drives from one batch types them once.
                            inputBoxForm = new InputBoxForm(TestData0, (byte)(ii + 1), m_iTestDriveType3[ii]);
                            inputBoxForm.pLablePartNo = Backup_strLabelPN;
                            inputBoxForm.pLabelRMANo = Backup_strRMANo;
                            // Shown modeless. The handler keeps running and polls the dialog's
                            // verdict below.
                            inputBoxForm.Show();

                            // Polls pJudgeSerialNo while pumping messages until it holds 0, 1, 3,
                            // 4 or 5. Each of those sets status, colours and LEDs and leaves the
                            // loop. Any other value keeps waiting.
                            do
                            {
                                Application.DoEvents();

                                //信用OK
                                if (inputBoxForm.pJudgeSerialNo == 0)
                                {
                                    // 0 means genuine: green row, "PASS-GENUINE", second LED line
                                    // on.
                                    Color_Fore = Color.White;
                                    Color_Back = Color.Green;
                                    strStatus = "PASS-GENUINE";
                                    m_LedIO.LED_updata_bit(ii, m_LedIO.pTurnOFF, m_LedIO.pTurnON, m_LedIO.pTurnOFF);

                                    break;
                                }
                                else if (inputBoxForm.pJudgeSerialNo == 1)
                                {
                                    Color_Fore = Color.White;
                                    Color_Back = Color.Red;
                                    strStatus = "FAIL-FAKE";

                                    m_LedIO.LED_updata_bit(ii, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF, m_LedIO.pTurnON);
                                    break;
                                }
                                else if (inputBoxForm.pJudgeSerialNo == 3)
                                {
                                    // 3 means cancelled: gray row, LEDs off, and ForSaveFlag
                                    // false, so no log line is written for this port.
                                    Color_Fore = Color.White;
                                    Color_Back = Color.Gray;
                                    strStatus = "CANCELED";
                                    ForSaveFlag = false;

                                    m_LedIO.LED_updata_bit(ii, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);

                                    break;
                                }
                                else if (inputBoxForm.pJudgeSerialNo == 4)
                                {
                                    Color_Fore = Color.White;
                                    Color_Back = Color.Purple;
                                    strStatus = "ERR-SN NOT SUPPORTED";

                                    m_LedIO.LED_updata_bit(ii, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);
                                    break;
                                }
                                else if (inputBoxForm.pJudgeSerialNo == 5)
                                {
                                    Color_Fore = Color.White;
                                    Color_Back = Color.Fuchsia;
                                    strStatus = "ERR-CMD FAIL";
                                    m_LedIO.LED_updata_bit(ii, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);

                                    break;
                                }
                            } while (inputBoxForm.pJudgeSerialNo != 5);

                            // The dialog's fields are read before Close. The part and RMA numbers
                            // are copied to the backups for the next port's dialog.
                            LabelSerialNo = inputBoxForm.pLabelSerialNo;
                            DriveSerialNo = inputBoxForm.pDriveSerialNo;
                            LabelPartNo = inputBoxForm.pLablePartNo;
                            strRMANo = inputBoxForm.pLabelRMANo;
                            Backup_strLabelPN = LabelPartNo;
                            Backup_strRMANo = strRMANo;
                            inputBoxForm.Close();

                            // Only the drive serial number is written back to the grid; the label
                            // values go to the log only.
                            flexATAPortInfo.set_TextMatrix(ii + 1, 3, DriveSerialNo);
                            // Every verdict except CANCELED is logged, including FAIL-FAKE and
                            // both ERR results.
                            if (ForSaveFlag)
                            {
                                LgE2PLog.SaveRomCheckLog(ii, ref m_userInfo, DriveSerialNo, LabelSerialNo, LabelPartNo, strRMANo, strStatus);
                            }
                        }

                        // The status goes in column 7 for every port. An empty port gets "" or
                        // "ERR- BPOR FAIL".
                        flexATAPortInfo.set_TextMatrix(ii + 1, 7, strStatus);
                        // Colours columns 1 through Cols - 1 of the current row. For example, with
                        // Cols = 8, iLine runs 0..6 and sets Col 1..7.
                        for (int iLine = 0; iLine < flexATAPortInfo.Cols - 1; iLine++)
                        {
                            flexATAPortInfo.Col = iLine + 1;
                            flexATAPortInfo.CellForeColor = Color_Fore;		// 前景色変更
                            flexATAPortInfo.CellBackColor = Color_Back;		// 背景色変更
                        }

                    }

                    // As in the scan, io_end and the wider restore (menus, function keys, test and
                    // config buttons) happen only when the handle was opened here.
                    if (m_diScan.Is_Open() == 0)
                    {
                        // WinDriver終了
                        diScan.io_end();
                        btnTestAll.Enabled = true;
                        buttonPCICardConfig.Enabled = true;
                        butSetTestCond.Enabled = true;
                        toolBar1.Buttons[0].Enabled = true;
                        toolBar1.Buttons[4].Enabled = true;
                        toolBar1.Buttons[BAR_ROMCHK].Enabled = true;
                        toolBar1.Buttons[8].Enabled = true;
                        toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = true;

                        // 070612 ADD manu
                        menuPCICard.Enabled = true;
                        menuOption.Enabled = true;
                        FunctionF4.Enabled = true;  // Term infor
                        FunctionF5.Enabled = true;  // Disable Green
                        FunctionF8.Enabled = true;  // Test Application
                    }
                    // The rest of the locked controls are restored whether or not the handle was
                    // borrowed.
                    btnDump.Enabled = true;
                    btnScan.Enabled = true;
                    button3.Enabled = true;
                    toolBar1.Buttons[2].Enabled = true;
                    toolBar1.Buttons[5].Enabled = true;
                    toolBar1.Buttons[7].Enabled = true;
                    toolBar1.Buttons[8].Enabled = true;
                    toolBar1.Buttons[BAR_ROMCHK].Enabled = true;
                    Cursor = Cursors.Default;
                }
                else
                {
                    // On driver failure the check ends with a message, and all controls that
                    // SetRomCheckControls(false) disabled are turned back on.
                    Cursor = Cursors.Default;
                    MessageBox.Show("Can not open WinDriver.");
                    SetRomCheckControls(true);
                }

            }
            #endregion

            #region SCSI port setup
            // This block runs only for a SCSI-only setup, not for BOTH. It shows and hides the
            // progress bar and restores the controls disabled at the start.
            if (m_iTestDriveType == (int)NorteVex.Common.Define.DEF_IF_TEST_DRIVE_TYPE.SCSI)
            {
                Cursor = Cursors.WaitCursor;
                prgScan.Visible = true;
                prgScan.Minimum = 0;
                prgScan.Maximum = 100;
                prgScan.Value = 0;

                // SetRomCheckControls leaves the function keys out, so F4, F5 and F8 are enabled
                // explicitly after it.
                SetRomCheckControls(true);

                // 070612 ADD manu
                FunctionF4.Enabled = true;  // Term infor
                FunctionF5.Enabled = true;  // Disable Green
                FunctionF8.Enabled = true;  // Test Application

                prgScan.Visible = false;
                Cursor = Cursors.Default;
            }
            #endregion
            #endregion
        }
	}
}
