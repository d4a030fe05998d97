/*
 * Gathers hardware facts through WMI and the PCI port files, then applies them to the main form.
 * At load it sets up the port grids, per-port progress bars and test-condition slots, and it
 * applies the login level to the toolbar. A system-information log is written to SystemInfo.dat,
 * and the system drive is traced through WMI from logical disk to partition, physical drive and
 * controller. For IDE controllers, the I/O base and device-control addresses come from the
 * controller's port resources. The ATA port and HBA tables are rebuilt from PCI data, generating
 * the XML files by a scan when they are missing, and are refreshed again after the PCI check
 * dialog closes.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;

using System.Management;

using NorteVex.Common;

namespace NorteVex.GUI
{
	/// <summary>
	/// FormMain の概要の説明です。
	/// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region Load・初期値設定
        /// <summary>
        /// Loadイベントのデリゲート
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            btnAbort.Enabled = false;
            btnTestAll.Enabled = false;
            butSetTestCond.Enabled = false;

            InitPortInfoGrid(ref flexATAPortInfo, ref m_ATAPortDrives, ATADEVINFO_TYPE_ATA);
            m_ATAHdd_info = new HDDInfoStruct[MAXPORTNUMBER];
            
            InitPortInfoGrid(ref flexSCSIPortInfo, ref m_SCSIPortDrives, ATADEVINFO_TYPE_SCSI);
            m_SCSIHdd_info = new HDDInfoStruct[MAXPORTNUMBER];

            // LoadFormMainConfig must run first because ScriptFilePath, shown in the text box on
            // the next line, is read only after the config is loaded.
            LoadFormMainConfig();
            textTestFile.Text = Path.GetFileName(ScriptFilePath);

            // Ten empty condition arrays are added so that SetTestCondition finds one slot per
            // index, each starting with no conditions.
            for (int i = 0; i < 10; i++)
            {
                TestConditionStruct[] schStruct = new TestConditionStruct[0];
                ListTestCondition.Add(schStruct);
            }
            SetTestCondition();

            for (int i = 0; i < MAXPORTNUMBER; i++)
            {
                progBar[i] = new System.Windows.Forms.ProgressBar();

                // The bars sit on a 17-pixel row pitch below a 20-pixel header offset over the ATA
                // grid, so bar 2 gets Top = grid.Top + 54, lining each bar up with its port row.
                progBar[i].Top = flexATAPortInfo.Top + (17 * i) + 20;
                progBar[i].Left = flexATAPortInfo.Left + 4;
                progBar[i].Height = 16;
                progBar[i].Width = 52;
                progBar[i].BringToFront();
                // The index is stored as the Name so that progBar_Click can parse it back and find
                // which bar was clicked.
                progBar[i].Name = i.ToString();
                progBar[i].Visible = false;
                progBar[i].Click += new System.EventHandler(this.progBar_Click);
            }

            GetUserInfo(ref m_userInfo);

            // add progress ba
            this.Controls.AddRange(progBar);

            flexATAPortInfo.SendToBack();           // DockProperty（上いっぱいぴったり）では後ろに隠れてくれない。仕方ないのでプログラム無理やり
            timer2.Interval = 250;  //0.25秒間隔でのタイマーステータス更新を行う。
            timer2.Enabled = true;

            //ログインの詳細設定
            CheckSecurityLevel(SecurityLevel, CustomerFlag);
        }
        #endregion

        #region System情報ログ出力
        /// <summary>
        /// Builds the whole log in one StringBuilder and then replaces SystemInfo.dat with it. The
        /// OS and system sections are appended in finally, so they are written even when a WMI
        /// query throws; any field not yet read stays an empty string.
        /// </summary>
        private void SystemInformationLogOut()
        {
            StringBuilder Log = new StringBuilder();
            
            string Caption = "";
            string Lang = "";
            string MemSize = "";
            string FreeMemSize = "";
            string MotherBoard = "";

            StringBuilder DevInfo = new StringBuilder();
            List<string> CPU = new List<string>();

            string ErrMessage = "";

            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_OperatingSystem");

                foreach (ManagementObject queryObj in mos.Get())
                {
                    Caption = queryObj["Caption"] + " " + queryObj["CSDVersion"];

                    // OSLanguage is a numeric locale ID, so it builds a CultureInfo whose English
                    // name is logged, for example "English (United States)".
                    System.Globalization.CultureInfo Culinfo = new System.Globalization.CultureInfo(Convert.ToInt32(queryObj["OSLanguage"]));
                    Lang = Culinfo.EnglishName;

                    // TotalVisibleMemorySize is reported in kilobytes, and integer division by
                    // 1024 gives whole megabytes. For example, 8388608 KB becomes 8192, which is
                    // padded to width 7 as "   8192 MB". The numeric picture is not applied
                    // because the value is already a string.
                    UInt64 MemorySize = Convert.ToUInt64(queryObj["TotalVisibleMemorySize"]) / 1024;
                    MemSize = string.Format("{0,7:######0}", MemorySize.ToString("")) + " MB";

                    MemorySize = Convert.ToUInt64(queryObj["FreePhysicalMemory"]) / 1024;
                    FreeMemSize = string.Format("{0,7:######0}", MemorySize.ToString("")) + " MB";
                }

                mos = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");

                foreach (ManagementObject queryObj in mos.Get())
                {
                    MotherBoard = queryObj["Manufacturer"] + " " + queryObj["Product"];
                }

                mos = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Processor");

                // Each processor instance adds its own entry, so a multi-socket machine logs one
                // CPU line per processor.
                foreach (ManagementObject queryObj in mos.Get())
                {
                    CPU.Add(queryObj["Name"].ToString());
                }

                mos = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity");

                foreach (ManagementObject queryObj in mos.Get())
                {
                    // Every PnP device adds one "Caption,Manufacturer" line. This text is held
                    // back and appended only after the port-info sections.
                    DevInfo.Append(queryObj["Caption"] + "," + queryObj["Manufacturer"] + "\r\n");

                }
            }
            catch (ManagementException e)
            {
                // On a WMI failure the user is told, but the method goes on and still writes the
                // log with whatever values were gathered before the exception.
                MessageBox.Show("An error occurred while querying for WMI data: " + e.Message);
            }
            finally
            {
                #region OS SystemInformation 
                Log.Append("<Windows Information>\r\n");
                Log.Append("Windows Version  : " + Caption.Trim() + "\r\n");
                Log.Append("Windows Language : " + Lang.Trim() + "\r\n");
                Log.Append("\r\n");
                #endregion

                #region Get SystemInformation
                Log.Append("<System Information>\r\n");
                Log.Append("Mother Board     : " + MotherBoard.Trim() + "\r\n");
                Log.Append("Memory Size      : " + MemSize + "\r\n");
                Log.Append("Free Memory Size : " + FreeMemSize + "\r\n");

                foreach (string sCPU in CPU)
                {
                    Log.Append("CPU              : " + sCPU.Trim() + "\r\n");
                }
                Log.Append("\r\n");

                if (ErrMessage != "")
                {
                    Log.Append("WMI ErrorMessage :\r\n");
                    Log.Append(ErrMessage.Trim() + "\r\n");
                }
                #endregion
            }

            #region Get PortInfo
            NorteVex.GUI.PCICard.PCIChkXMLDecode oData;

            string filePath = "";
            filePath = Application.StartupPath + "\\portinfo.xml";
            // Each port-info section is added only when its XML file exists next to the
            // executable. When a file is absent, that section is left out of the log.
            if (File.Exists(filePath))
            {
                oData = new NorteVex.GUI.PCICard.PCIChkXMLDecode(filePath);
                oData.LoadPCIChkXMLforATA();

                oData.GetCardInfoLogForATA(ref Log);
                Log.Append("\r\n");
            }

            filePath = Application.StartupPath + "\\portinfoForServer.xml";
            if (File.Exists(filePath))
            {
                oData = new NorteVex.GUI.PCICard.PCIChkXMLDecode(filePath);
                oData.LoadPCIChkXMLforServer();

                oData.GetCardInfoLogForServer(ref Log);
                Log.Append("\r\n");
            }
            #endregion

            #region Get Device Manager Information
            Log.Append("<Device Manager Information>\r\n");
            Log.Append(DevInfo);
            #endregion

            #region Log Output
            filePath = Application.StartupPath + "\\SystemInfo.dat";
            // The old file is cleared first so that SaveLog leaves only this run's report in
            // SystemInfo.dat.
            LogFile.ClearLog(filePath);
            LogFile.SaveLog(ref filePath, ref Log);
            #endregion
        }
        #endregion

        #region IDEの情報を推測し設定する
        /// <summary>
        /// Walks WMI associations step by step from the system drive letter to partition, physical
        /// drive, media serial, drive interface and finally controller, filling SysDrivInfo as it
        /// goes. Each step's finally stores whatever value was obtained, so later fields stay empty
        /// when an earlier lookup found nothing. blEnable becomes true only on the IDE path, and
        /// only when both addresses are resolved.
        /// </summary>
        private void SystemDriveCheckAndSetPortInfo()
        {
            SysDrvInfo.Reset();

            string SelectQuery = "";
            string AssocSysDrvDeviceID = "";            //OS動作ドライブの論理ドライブID (C:)
            string AssocDeviceID = "";
            string AssocRegistryName = "";
            string AssocInterfaceType = "";
            string AssocPNPDeviceID = "";
            string AssocControllerID = "";

            string AssocDeviceName = "";

            //OS動作DriveのPCQとPD情報の取得(論理ドライブは確認できた MEと2000はLocalDriveは不可IDE,SCSI問わず？？)
            string AssocSCSITargetId = "0";             //DevIDのポート番号？からPortInfo先引き
            string AssocDeviceIndex = "";

            IDictionary SysEnvVariable = Environment.GetEnvironmentVariables();

            // The environment is scanned for the SystemDrive variable. If it is absent,
            // AssocSysDrvDeviceID stays empty and all the WMI steps below are skipped.
            foreach (DictionaryEntry Entry in SysEnvVariable)
            {
                if (Entry.Key.ToString() == "SystemDrive")
                {
                    AssocSysDrvDeviceID = (string)Entry.Value;  //例. "C:"
                    break;
                }
            }
            // blChecked is set whether or not a system drive was found, marking that the check has
            // run.
            SysDrvInfo.blChecked = true;

            if (AssocSysDrvDeviceID != "")
            {
                #region C: -> Partition
                try
                {
                    SelectQuery = "ASSOCIATORS OF {Win32_LogicalDisk.DeviceID=\"" + AssocSysDrvDeviceID + "\"} WHERE AssocClass = Win32_LogicalDiskToPartition";

                    ManagementObjectSearcher AssocLocalDrvObjSearcher
                        = new ManagementObjectSearcher(SelectQuery);

                    ManagementObjectCollection AssocLocalDrivCollection = AssocLocalDrvObjSearcher.Get();

                    // If several partitions are associated, the last one enumerated wins.
                    foreach (ManagementObject WmiDeviceInfo in AssocLocalDrivCollection)
                    {
                        AssocDeviceID = GetItemValue("DeviceID", WmiDeviceInfo);
                    }
                }
                catch (ManagementException e)
                {
                    Console.WriteLine("GetSystemDriveInfo Fail : " + e.Message);
                }
                finally
                {
                    SysDrvInfo.sCDrivePartition = AssocDeviceID;
                }
                #endregion

                #region パーティション -> Physical Drive
                try
                {
                    SelectQuery = "ASSOCIATORS OF {Win32_DiskPartition.DeviceID=\"" + AssocDeviceID + "\"} WHERE AssocClass = Win32_DiskDriveToDiskPartition";

                    ManagementObjectSearcher AssocDiskPartitionObjSearcher
                        = new ManagementObjectSearcher(SelectQuery);

                    ManagementObjectCollection AssocDiskPartitionCollection = AssocDiskPartitionObjSearcher.Get();

                    foreach (ManagementObject WmiDeviceInfo in AssocDiskPartitionCollection)
                    {
                        AssocRegistryName = GetItemValue("DeviceID", WmiDeviceInfo);
                    }
                }
                catch (ManagementException e)
                {
                    Console.WriteLine("GetSystemDriveInfo Fail : " + e.Message);
                }
                finally
                {
                    SysDrvInfo.sPhysicalDrive = AssocRegistryName;
                }
                #endregion

                #region PD -> Serial No
                try
                {
                    ManagementClass DiskPhysicalMediaObj = new ManagementClass("Win32_PhysicalMedia");
                    ManagementObjectCollection DiskPhysicalMediaCollection = DiskPhysicalMediaObj.GetInstances();

                    foreach (ManagementObject DiskPhysicalMedia in DiskPhysicalMediaCollection)
                    {
                        AssocDeviceName = GetItemValue("Tag", DiskPhysicalMedia);

                        // Physical media are matched by comparing their Tag with the physical
                        // drive ID from the previous step. The serial number is trimmed because
                        // WMI serials can carry padding spaces.
                        if (AssocDeviceName == AssocRegistryName)
                        {
                            AssocDeviceIndex = GetItemValue("SerialNumber", DiskPhysicalMedia).Trim();
                            break;
                        }
                    }
                }
                catch (ManagementException e)
                {
                    Console.WriteLine("GetSystemDriveInfo Fail : " + e.Message);
                }
                finally
                {
                    SysDrvInfo.sSerialNumber = AssocDeviceIndex;
                }
                #endregion
                
                #region PD -> Others for IDE or SCSI
                try
                {
                    ManagementClass DiskDriveObj = new ManagementClass("Win32_DiskDrive");
                    ManagementObjectCollection DiskDriveCollection = DiskDriveObj.GetInstances();

                    foreach (ManagementObject DiskDrive in DiskDriveCollection)
                    {
                        AssocDeviceName = GetItemValue("DeviceID", DiskDrive);

                        // The same physical drive ID picks the Win32_DiskDrive entry. Its
                        // InterfaceType string decides which of the controller branches below
                        // runs.
                        if (AssocDeviceName == AssocRegistryName)
                        {
                            AssocInterfaceType = GetItemValue("InterfaceType", DiskDrive);
                            AssocPNPDeviceID = GetItemValue("PNPDeviceID", DiskDrive);
                            AssocSCSITargetId = GetItemValue("SCSITargetId", DiskDrive);

                            break;
                        }
                    }
                }
                catch (ManagementException e)
                {
                    Console.WriteLine("GetSystemDriveInfo Fail : " + e.Message);
                }
                finally
                {
                    SysDrvInfo.sInterfaceType = AssocInterfaceType;     // IDE/SCSI 
                    SysDrvInfo.sPNPDeviceID = AssocPNPDeviceID;
                    // An empty target ID from a failed lookup is read as 0, because this
                    // conversion runs in finally outside any catch.
                    SysDrvInfo.usTargetID = Convert.ToUInt16(AssocSCSITargetId == "" ? "0" : AssocSCSITargetId);
                }
                #endregion

                // IDEの場合(位置アドレス検索)
                if (AssocInterfaceType == "IDE")
                {
                    #region PNPDeviceID -> Controller
                    try
                    {
                        // Backslashes in the PnP device ID are doubled because WQL string literals
                        // treat a backslash as an escape character.
                        SelectQuery = "ASSOCIATORS OF {Win32_PnPEntity.DeviceID=\"" + AssocPNPDeviceID.Replace("\\", "\\\\") + "\"} WHERE AssocClass = Win32_IDEControllerDevice";

                        ManagementObjectSearcher AssocPnPEntityObjSearcher
                            = new ManagementObjectSearcher(SelectQuery);

                        ManagementObjectCollection AssocPnPEntityCollection = AssocPnPEntityObjSearcher.Get();

                        foreach (ManagementObject WmiDeviceInfo in AssocPnPEntityCollection)
                        {
                            AssocControllerID = GetItemValue("DeviceID", WmiDeviceInfo);
                        }
                    }
                    catch (ManagementException e)
                    {
                        Console.WriteLine("GetSystemDriveInfo Fail : " + e.Message);
                    }
                    finally
                    {
                        SysDrvInfo.sControllerID = AssocControllerID;
                    }
                    #endregion

                    #region Controller -> Resorce
                    try
                    {
                        SelectQuery = "ASSOCIATORS OF {Win32_IDEController.DeviceID=\"" + AssocControllerID.Replace("\\", "\\\\") + "\"} WHERE AssocClass = Win32_AllocatedResource";

                        ManagementObjectSearcher AssocIDEControllerObjSearcher
                            = new ManagementObjectSearcher(SelectQuery);

                        ManagementObjectCollection AssocIDEControllerCollection = AssocIDEControllerObjSearcher.Get();

                        // Port resources are consumed in pairs. i alternates between 0 and 1 to
                        // fill one row of iRes, and on the second entry of each pair the base and
                        // control addresses are decided.
                        int i = 0;
                        UInt32[,] iRes = new UInt32[2, 2];
                        string[] sSplit = { "-" };
                        int iLoop = 0;
                        foreach (ManagementObject WmiDeviceInfo in AssocIDEControllerCollection)
                        {
                            string AssocResName = GetItemValue("__CLASS", WmiDeviceInfo);

                            if (AssocResName == "Win32_PortResource")
                            {
                                string AssocName = GetItemValue("Name", WmiDeviceInfo);
                                string[] StringResAddress = AssocName.Split(sSplit, StringSplitOptions.None);        // '-'で文字列分割して配列作成
                                // A name without a '-' range is skipped without advancing i, so
                                // pairing continues with the next valid range.
                                if (StringResAddress.Length < 2)
                                {
                                    continue;
                                }
                                iRes[i % 2, 0] = (UInt32)Convert.ToInt32(StringResAddress[0], 16);
                                iRes[i % 2, 1] = (UInt32)Convert.ToInt32(StringResAddress[1], 16);

                                if (i % 2 != 0)
                                {
                                    // The range spanning eight addresses (end minus start equals
                                    // 7) is taken as the command-block base, and the other range
                                    // as device control. For example, "0170-0177" with "0376-0376"
                                    // gives base 0x170 and control 0x376.
                                    if (iRes[0, 1] - iRes[0, 0] == 7)
                                    {
                                        SysDrvInfo.uiBaseAddr = iRes[0, 0];
                                        SysDrvInfo.uiDevCtrlAddr = iRes[1, 0];
                                    }
                                    else
                                    {
                                        SysDrvInfo.uiBaseAddr = iRes[1, 0];
                                        SysDrvInfo.uiDevCtrlAddr = iRes[0, 0];
                                    }

                                    // For any base other than 0x1f0 or 0x170, the control address
                                    // is moved up by 2. For example, ranges D000-D007 and
                                    // D400-D403 give base 0xD000 and control 0xD402.
                                    if (SysDrvInfo.uiBaseAddr != 0x1f0 && SysDrvInfo.uiBaseAddr != 0x170)
                                    {
                                        SysDrvInfo.uiDevCtrlAddr += 2;
                                    }
                                    iRes.Initialize();
                                    // Setting i to -1 lets the i++ below bring it back to 0, ready
                                    // for the next pair. Each later pair overwrites SysDrvInfo, so
                                    // the last complete pair is the one kept.
                                    i = -1;
                                    iLoop++;
                                }
                                i++;
                            }
                            // iLoop counts the pairs processed, so the loop stops after eight
                            // pairs.
                            if (iLoop > 7)
                            {
                                break;
                            }
                        }
                    }
                    catch (ManagementException e)
                    {
                        Console.WriteLine("GetSystemDriveInfo Fail : " + e.Message);
                    }
                    #endregion

                    if (SysDrvInfo.uiBaseAddr != 0 && SysDrvInfo.uiDevCtrlAddr != 0)
                    {
                        SysDrvInfo.blEnable = true;
                    }
                }
                else if (AssocInterfaceType == "SCSI")
                {
                    #region PNPDeviceID -> SCSI Controller
                    try
                    {
                        // For SCSI only the controller ID is recorded, and usHaID is fixed at 0.
                        // blEnable is not set on this path.
                        SelectQuery = "ASSOCIATORS OF {Win32_PnPEntity.DeviceID=\"" + AssocPNPDeviceID.Replace("\\", "\\\\") + "\"} WHERE AssocClass = Win32_SCSIControllerDevice";

                        ManagementObjectSearcher AssocPnPEntityObjSearcher
                            = new ManagementObjectSearcher(SelectQuery);

                        ManagementObjectCollection AssocPnPEntityCollection = AssocPnPEntityObjSearcher.Get();

                        foreach (ManagementObject WmiDeviceInfo in AssocPnPEntityCollection)
                        {
                            AssocControllerID = GetItemValue("DeviceID", WmiDeviceInfo);
                        }
                    }
                    catch (ManagementException e)
                    {
                        Console.WriteLine("GetSystemDriveInfo Fail : " + e.Message);
                    }
                    finally
                    {
                        SysDrvInfo.sControllerID = AssocControllerID;
                        SysDrvInfo.usHaID = 0;
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Returns the property as a string, or "" when the property is null or reading it throws a
        /// ManagementException. Callers therefore compare against "" rather than checking for null.
        /// </summary>
        private string GetItemValue(string stName, ManagementObject mo)
        {
            string A = "";

            try
            {
                if (mo[stName] != null)
                {
                    A = mo[stName].ToString();
                }
            }
            catch (ManagementException e)
            {
                A = "";
                Console.WriteLine("GetManagementObjectName Fail : " + e.Message);
            }

            return A;
        }
        /// <summary>
        /// Walks the whole collection and keeps the value from the last object whose property is
        /// not null, returning "" if none has it or if enumeration throws.
        /// </summary>
        private string GetItemValue(string stName, ManagementObjectCollection col)
        {
            string A = "";
            
            try
            {
                foreach (ManagementObject mo in col)
                {
                    if (mo[stName] != null)
                    {
                        A = mo[stName].ToString();
                    }
                }
            }
            catch (ManagementException e)
            {
                A = "";
                Console.WriteLine("GetManagementObjectName Fail : " + e.Message);
            }

            return A;
        }
        #endregion

        #region ドライバをインストールする
        /// <summary>
        /// Installs the driver from the windrvr6.inf next to the executable by running the matching
        /// wdreg tool hidden. It waits for that tool to exit, which blocks the calling thread until
        /// then.
        /// </summary>
        private int InstallWindriver6()
        {
            string OSName;
            string AppPath;
            string ProPath;
            string ComPara;

            AppPath = Application.StartupPath;

            OSName = GetOSName();
            switch (OSName)
            {
                // These two OS names select wdreg16.exe, and every other OS name selects
                // wdreg.exe.
                case "Windows 98":
                case "Windows 98 SECOND EDITION":
                    // The paths are wrapped in quotes so that a startup folder containing spaces
                    // is passed as one argument.
                    ProPath = "\"" + AppPath + "\\wdreg16.exe\"";
                    break;
                default:
                    ProPath = "\"" + AppPath + "\\wdreg.exe\"";
                    break;
            }

            ComPara = "-inf \"" + AppPath + "\\windrvr6.inf\" install";

            try
            {
                System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(ProPath, ComPara);
                psi.CreateNoWindow = true;
                psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

                System.Diagnostics.Process proc = System.Diagnostics.Process.Start(psi);

                proc.WaitForExit();
            }
            catch
            {
            }

            return 0;
        }
        #endregion

        #region ログインによる権限設定
        /// <summary>
        /// Chooses toolbar and menu visibility by level range: below 5, 5 to 9, 10 to 14, and 20 or
        /// more. A level from 15 to 19 matches no branch and keeps the current settings. The common
        /// lines after the chain always apply.
        /// </summary>
        private void CheckSecurityLevel(int mSecurityLevel, int CustomerFlag)
        {
            if (mSecurityLevel < 5)            //通常ユーザーは操作不可
            {
                toolBar1.Buttons[7].Visible = false;
                toolBar1.Buttons[7].Enabled = false;
                toolBar1.Buttons[8].Text = "TestOption";
                toolBar1.Buttons[BAR_ROMCHK].Visible = false;
                toolBar1.Buttons[BAR_ROMCHK].Enabled = false;
                toolBar1.Buttons[BAR_ROMCHK].Text = "ROMCheck";
                menuUtility.Visible = false;
                menuUtility.Enabled = false;
                toolBar1.Buttons[BAR_LOGIN_ENG].Visible = false;
                toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = false;
            }
            #region ユーザー
            else if (mSecurityLevel < 10)       //サーバルユーザー権限
            {
                toolBar1.Buttons[7].Visible = false;
                toolBar1.Buttons[7].Enabled = false;
                toolBar1.Buttons[8].Text = "TestOption";
                toolBar1.Buttons[BAR_ROMCHK].Visible = true;
                toolBar1.Buttons[BAR_ROMCHK].Enabled = true;
                toolBar1.Buttons[BAR_ROMCHK].Text = "ROMCheck";
                menuUtility.Visible = true;
                menuUtility.Enabled = true;
                toolBar1.Buttons[BAR_LOGIN_ENG].Visible = true;
                toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = true;
            }
            #endregion
            #region エンジニア用
            else if (mSecurityLevel < 15)                                     //Productから渡されたIDは15
            {
                toolBar1.Buttons[7].Visible = true;
                toolBar1.Buttons[8].Text = "TestOption";
                toolBar1.Buttons[BAR_LOGIN_ENG].Visible = true;
                toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = true;
                menuUtility.Visible = true;
                menuUtility.Enabled = true;
            }
            #endregion
            #region 開発者用
            else if (mSecurityLevel >= 20)
            {
                toolBar1.Buttons[7].Visible = true;
                toolBar1.Buttons[8].Text = "TestOption";
                toolBar1.Buttons[BAR_LOGIN_ENG].Visible = true;
                toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = true;
                menuUtility.Visible = true;
                menuUtility.Enabled = true;
            }
            #endregion
            // These trailing lines run for every level. Button 7 therefore ends up hidden and
            // disabled, and button 0 is hidden, whatever the branches above set. Button 8 and the
            // login button are always shown.
            toolBar1.Buttons[8].Visible = true;
            toolBar1.Buttons[8].Enabled = true;
            toolBar1.Buttons[0].Enabled = false;
            toolBar1.Buttons[0].Visible = false;
            toolBar1.Buttons[7].Enabled = false;
            toolBar1.Buttons[7].Visible = false;
            toolBar1.Buttons[BAR_LOGIN].Visible = true;

        }
        #endregion

        #region プログレスバーのクリックイベント唯の上っ面feisoko！(View部直感操作)
        /// <summary>
        /// The sender's Name holds the port index that Form1_Load assigned, so clicking a bar hides
        /// that same bar in the array.
        /// </summary>
        private void progBar_Click(object sender, System.EventArgs e)
        {
            int index = Convert.ToInt32(((ProgressBar)sender).Name);
            progBar[index].Visible = false;
        }
        #endregion


        #region ポートのベースアドレスなどを取得
        /// <summary>
        /// Fills the ten entries of m_ATAPortInfoData from PortInfoClass and derives each port's
        /// task-file register addresses from its I/O base. Entries for which GetPortInfo does not
        /// return 0 are left in their reset state.
        /// </summary>
        private void GetPortInfo()
        {
            UInt32 BaseAddr_ForPort;
            UInt32 IOBase, CntBase, MemIOBase;
            byte PortType;
            ushort VendorID, DeviceID;
            byte SlotID, AddrSpace;

            String filePath = Application.StartupPath + "\\portinfo.xml";

            // When portinfo.xml is missing, a PCI scan is run and saved first to produce it,
            // before the port data is read.
            if (!File.Exists(filePath))
            {
                NorteVex.GUI.PCICard.FormPCICheck oPCIForm = new NorteVex.GUI.PCICard.FormPCICheck(SysDrvInfo.uiBaseAddr);
                oPCIForm.ScanPCI(false);

                oPCIForm.SaveGridDatatoXML();
            }

            NorteVex.GUI.PCICard.PortInfoClass clsPInfo = new NorteVex.GUI.PCICard.PortInfoClass();

            BaseAddr_ForPort = 0;
            IOBase = 0;
            CntBase = 0;
            PortType = 0;
            VendorID = 0;
            DeviceID = 0;
            MemIOBase = 0;
            SlotID = 0;
            AddrSpace = 0;

            for (uint i = 0; i < 10; i++)
            {
                m_ATAPortInfoData[i].Reset();

                // The slot index goes in through the ref parameter, and the returned value becomes
                // the port index. The port number is that value plus one.
                BaseAddr_ForPort = i;

                if (clsPInfo.GetPortInfo(ref BaseAddr_ForPort, ref IOBase, 
                    ref CntBase, ref PortType, ref VendorID, ref DeviceID, ref MemIOBase, 
                    ref SlotID, ref AddrSpace) == 0)
                {
                    m_ATAPortInfoData[i].bPortNum = (byte)(BaseAddr_ForPort+1);
                    m_ATAPortInfoData[i].bPortIndex = (byte)BaseAddr_ForPort;
                    m_ATAPortInfoData[i].uiBaseAddr = IOBase;
                    m_ATAPortInfoData[i].uiBaseAddr_ForMemIO = MemIOBase;
                    m_ATAPortInfoData[i].uiDevCtrlAddr = CntBase;
                    m_ATAPortInfoData[i].bPortType = PortType;
                    m_ATAPortInfoData[i].usVendorID = VendorID;
                    m_ATAPortInfoData[i].usDeviceID = DeviceID;
                    m_ATAPortInfoData[i].bSlotID = SlotID;
                    m_ATAPortInfoData[i].bAddSpace = AddrSpace;

                    // When bit 0x10 of the port type is set, the registers are spaced 4 bytes
                    // apart. For base 0x1000, status is at 0x101C and device control is at 0x1020,
                    // or at 0x1038 for the two listed vendor and device ID pairs.
                    if ((m_ATAPortInfoData[i].bPortType & 0x10) == 0x10)
                    {
                        m_ATAPortInfoData[i].uiDATRegister = m_ATAPortInfoData[i].uiBaseAddr;
                        m_ATAPortInfoData[i].uiFTRegister = m_ATAPortInfoData[i].uiBaseAddr + (4 * 1);
                        m_ATAPortInfoData[i].uiSCRegister = m_ATAPortInfoData[i].uiBaseAddr + (4 * 2);
                        m_ATAPortInfoData[i].uiSNRegister = m_ATAPortInfoData[i].uiBaseAddr + (4 * 3);
                        m_ATAPortInfoData[i].uiCLRegister = m_ATAPortInfoData[i].uiBaseAddr + (4 * 4);
                        m_ATAPortInfoData[i].uiCHRegister = m_ATAPortInfoData[i].uiBaseAddr + (4 * 5);
                        m_ATAPortInfoData[i].uiDHRegister = m_ATAPortInfoData[i].uiBaseAddr + (4 * 6);
                        m_ATAPortInfoData[i].uiSTSRegister = m_ATAPortInfoData[i].uiBaseAddr + (4 * 7);
                        if ((m_ATAPortInfoData[i].usVendorID == 0x105A && m_ATAPortInfoData[i].usDeviceID == 0x3d17)
                            || (m_ATAPortInfoData[i].usVendorID == 0x105A && m_ATAPortInfoData[i].usDeviceID == 0x3d18))
                        {
                            m_ATAPortInfoData[i].uiDevCtrlAddr = m_ATAPortInfoData[i].uiBaseAddr + (4 * 14);
                        }
                        else
                        {
                            m_ATAPortInfoData[i].uiDevCtrlAddr = m_ATAPortInfoData[i].uiBaseAddr + (4 * 8);
                        }
                    }
                    else
                    {
                        // Without that bit the registers are consecutive bytes, so base 0x1F0 puts
                        // status at 0x1F7. In this case device control keeps the CntBase value
                        // returned by GetPortInfo.
                        m_ATAPortInfoData[i].uiDATRegister = m_ATAPortInfoData[i].uiBaseAddr;
                        m_ATAPortInfoData[i].uiFTRegister = m_ATAPortInfoData[i].uiBaseAddr + 1;
                        m_ATAPortInfoData[i].uiSCRegister = m_ATAPortInfoData[i].uiBaseAddr + 2;
                        m_ATAPortInfoData[i].uiSNRegister = m_ATAPortInfoData[i].uiBaseAddr + 3;
                        m_ATAPortInfoData[i].uiCLRegister = m_ATAPortInfoData[i].uiBaseAddr + 4;
                        m_ATAPortInfoData[i].uiCHRegister = m_ATAPortInfoData[i].uiBaseAddr + 5;
                        m_ATAPortInfoData[i].uiDHRegister = m_ATAPortInfoData[i].uiBaseAddr + 6;
                        m_ATAPortInfoData[i].uiSTSRegister = m_ATAPortInfoData[i].uiBaseAddr + 7;
                    }
                }
            }

        }
        #endregion

        #region HBAのベースアドレスなどを取得
        /// <summary>
        /// Rebuilds the ten HBA entries from HBAInfoClass, running a PCI scan first if
        /// portinfoForServer.xml does not exist.
        /// </summary>
        private void GetHBAInfo()
        {
            int j;
            byte HBANo;
            string HBAModel;
            bool blEnable;

            String filePath = Application.StartupPath + "\\portinfoForServer.xml";
            if (!File.Exists(filePath))
            {
                NorteVex.GUI.PCICard.FormPCICheck oPCIForm = new NorteVex.GUI.PCICard.FormPCICheck(SysDrvInfo.uiBaseAddr);
                oPCIForm.ScanPCI(false);

                oPCIForm.SaveGridDatatoXML();
            }
            
            NorteVex.GUI.PCICard.HBAInfoClass clsPInfo = new NorteVex.GUI.PCICard.HBAInfoClass();

            blEnable = true;
            HBANo = 0;
            HBAModel = "";

            for (j = 0; j < 10; j++)
            {
                m_SCSIHBAInfoData[j].Reset();

                // The return value is not checked, so each of the ten entries receives whatever
                // values the ref parameters hold after the call.
                clsPInfo.GetHBAInfo(j, ref HBANo, ref HBAModel, ref blEnable);

                m_SCSIHBAInfoData[j].bHBA_No = HBANo;
                m_SCSIHBAInfoData[j].strHBAModel = HBAModel;
                m_SCSIHBAInfoData[j].blEnable = blEnable;
            }
        }
        #endregion

        /// <summary>
        /// Shows one message box for each of the ten ATA entries, giving its index, port number,
        /// and base and device-control addresses as 8-digit hex.
        /// </summary>
        private void button3_Click(object sender, System.EventArgs e)
        {
            for (uint i = 0; i < 10; i++)
            {
                string sTestData; 

                sTestData = "(" + i.ToString() + ") [" + m_ATAPortInfoData[i].bPortNum.ToString() + "] :BaseAddress ";
                sTestData += m_ATAPortInfoData[i].uiBaseAddr.ToString("X8");
                sTestData += " : DevCtrlAddress " + m_ATAPortInfoData[i].uiDevCtrlAddr.ToString("X8");

                MessageBox.Show(sTestData);
            }
        }

        private void buttonOpenPCICardCheck_Click(object sender, System.EventArgs e)
        {
            // The dialog is modal and is disposed when it closes. The port and HBA tables are
            // rebuilt afterwards, so that any changes made in the dialog are picked up.
            using (NorteVex.GUI.PCICard.FormPCICheck frmPCICheck = new NorteVex.GUI.PCICard.FormPCICheck(SysDrvInfo.uiBaseAddr))
            {
                frmPCICheck.ShowDialog();
            }
            GetPortInfo();
            GetHBAInfo();
        }

        private void menuPCICard_Click(object sender, System.EventArgs e)
        {
            // This does the same as the PCI card check button: it shows the modal check dialog,
            // then rebuilds both the port and HBA tables.
            using (NorteVex.GUI.PCICard.FormPCICheck frmPCICheck = new NorteVex.GUI.PCICard.FormPCICheck(SysDrvInfo.uiBaseAddr))
            {
                frmPCICheck.ShowDialog();
            }
            GetPortInfo();
            GetHBAInfo();
        }

        private void btnDump_Click(object sender, System.EventArgs e)
        {
            int nRow = flexATAPortInfo.Row;
            int nCol = flexATAPortInfo.Col;
            // Grid rows are one higher than array indices, so row 1 maps to entry 0. A port whose
            // base address is 0 has no data, and no utility form is opened for it.
            if (m_ATAPortInfoData[nRow - 1].uiBaseAddr == 0x00000000)
                return;
            UtilityForm utilForm = new UtilityForm(m_ATAPortInfoData[nRow - 1], m_ATAHdd_info[nRow - 1], SecurityLevel, 0);
            utilForm.ShowDialog();
        }
    }
}
