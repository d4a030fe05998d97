/*
 * Loads the tool's settings from INI files into form fields, saves and restores the main window's
 * position and size, gathers user and machine details, scans SCSI ports through the ASPI layer and
 * handles clicks on the two port grids. ScanScsiPort fills four parallel per-port structures that
 * later clicks use: the text rows in PortDrives, the port status codes, the drive info and one log
 * record per drive. Grid rows are 1-based and port arrays are 0-based, so grid row 1 is port index
 * 0. Form1_Closing releases the ASPI layer, the LED I/O and the HiUtil processes, then writes the
 * window geometry that LoadFormMainConfig reads back on the next start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Management;
using System.Collections;
using System.Net.NetworkInformation;   /* 090430 Add */
using Microsoft.Win32;

using NorteVex.Common;



namespace NorteVex.GUI
{
    public partial class Form1 : System.Windows.Forms.Form
    {

        /// <summary>
        /// Reads each setting from the default INI file through ReadIniFileWithAPI, passing a
        /// default for each key. Several values go through Convert with no guard, so text that does
        /// not parse in those keys throws here. Some flags compare the text case-insensitively and
        /// others need an exact spelling, as noted at each one.
        /// </summary>
        private void LoadIniFile()
        {
            IniFile ini = new IniFile();

            //-----スクリプトフォルダー
            string Section;
            string Key;
            // DefStr is reused from one group to the next: here it is the application folder, and
            // below it becomes the log folder, which is also the default for the summary log and
            // the DB folder.
            string DefStr = Application.StartupPath;       //デフォルトデータ

            Section = "Folder";
            Key = "Test Script Folder";
            // Section stays "Folder" for all the log-folder keys that follow, until the TestMode
            // group changes it.
            FileFolderNames.TestScriptFolder = ini.ReadIniFileWithAPI(Section, Key, DefStr);


            /*------テキスト・サマリーログフォルダー 2007/01/01”追加*/
            DefStr = Application.StartupPath + "\\log";

            Key = "Text Log Folder";
            FileFolderNames.TextLogFolder = ini.ReadIniFileWithAPI(Section, Key, DefStr);


            Key = "Text Log Folder SubDivision";
            // The sub-division and file-name keys default to the words "ModelType" and "SerialNo",
            // not to paths.
            FileFolderNames.TextLogFolderDetail = ini.ReadIniFileWithAPI(Section, Key, "ModelType");

            Key = "Text Log filename";
            FileFolderNames.TextLogFileDetail = ini.ReadIniFileWithAPI(Section, Key, "SerialNo");

            Key = "Summary Log Folder";
            FileFolderNames.SummaryLogFolder = ini.ReadIniFileWithAPI(Section, Key, DefStr);

            /*----------------------------------------------*/

            //-----ＤＢログフォルダー
            Key = "DB Folder";
            FileFolderNames.DBLogFolder = ini.ReadIniFileWithAPI(Section, Key, DefStr);


            //-----ROMチェックログフォルダー
            Key = "Rom Check Log Folder";
            // The ROM-check log has its own default, the RomChk folder under the application
            // folder, not DefStr.
            FileFolderNames.RomChkLogFolder = ini.ReadIniFileWithAPI(Section, Key, Application.StartupPath + "\\RomChk");


            //-----テスト実行ﾓｰﾄﾞ
            DefStr = "1";
            Section = "TestMode";
            Key = "TestMode";
            string strMode = ini.ReadIniFileWithAPI(Section, Key, DefStr);
            if (strMode != null)
            {
                //数字部と、そうでない部分を分ける処理
                int ModeNum = 0;
                // Each character is read as one hex digit and the running value is shifted by one
                // hex place, so "1" gives 1 and "12" gives 0x12 = 18. A character that is not a
                // hex digit makes Convert.ToByte throw FormatException.
                for (int i = 0; i < strMode.ToCharArray().Length; i++)
                {
                    char tmpc = strMode.ToCharArray()[i];
                    if ('0' <= tmpc || tmpc <= '9')	//数字?
                    {
                        byte tmpb = Convert.ToByte(tmpc.ToString(), 16);
                        if (i != 0) ModeNum *= 16;
                        ModeNum += tmpb;
                    }
                    else	//数字以外なら無視して先に行く
                    {
                        ModeNum = 1;
                        break;
                    }
                }
                // The cast keeps only the low byte, so a value of 0x100 or more wraps; "101" gives
                // 0x101 and bMode becomes 1.
                bMode = (byte)ModeNum;
            }
            else
            {
                bMode = 1;
            }

            //-----テストシーケンス
            Section = "Folder";
            Key = "Test Script File";
            // An empty string is stored when the key is absent, so later code sees "" rather than
            // null for the script path.
            ScriptFilePath = ini.ReadIniFileWithAPI(Section, Key, "");

            //-----テストドライブタイプ
            Section = "User Information";
            Key = "Drive Type";
            // The drive type is stored as hex text; "2" gives 2 and sets up the ATA-only grid
            // layout.
            string strRetVal = ini.ReadIniFileWithAPI(Section, Key, "");
            // When the key is missing, m_iTestDriveType keeps its earlier value and the grid
            // layout is left as it was.
            if (strRetVal != "")
            {
                m_iTestDriveType = Convert.ToInt16(strRetVal, 16);
                SetTestDriveGrid(m_iTestDriveType);
            }

            //-----Event LimitFlag
            Section = "LimitOfDisplay";
            Key = "Event Log";
            // Any text other than FALSE, in any letter case, sets the limit to 100, so the default
            // "TRUE" and typing errors both give 100. A null return sets it to 0.
            strRetVal = ini.ReadIniFileWithAPI(Section, Key, "TRUE");
            if (strRetVal != null)
            {
                strRetVal = strRetVal.ToUpper();
                if (strRetVal == "FALSE")
                {
                    m_EventLimit = 0;
                }
                else
                {
                    m_EventLimit = 100;
                }
            }
            else
            {
                m_EventLimit = 0;
            }

            //-----Defect LimitFlag
            Key = "Defect Map";
            // Same rule as the event-log flag: only FALSE, in any case, gives 0, and any other
            // text gives 100.
            strRetVal = ini.ReadIniFileWithAPI(Section, Key, "TRUE");
            if (strRetVal != null)
            {
                strRetVal = strRetVal.ToUpper();
                if (strRetVal == "FALSE")
                {
                    m_DefectLimit = 0;
                }
                else
                {
                    m_DefectLimit = 100;
                }
            }
            else
            {
                m_DefectLimit = 0;
            }

            //-----POH Limit
            Section = "LimitofPOH";
            Key = "POH VALUE";
            strRetVal = ini.ReadIniFileWithAPI(Section, Key, "0");
            // Read as a decimal integer; an empty or non-numeric value makes Convert.ToInt32
            // throw.
            m_POHLimit = Convert.ToInt32(strRetVal);

            //-----System drive 取得 ----->Backup Data
            Section = "System Drive Information";
            Key = "Checked";
            strRetVal = ini.ReadIniFileWithAPI(Section, Key, "0");
            // Unlike the flags above, this test needs exactly lowercase "true"; "TRUE" or "True"
            // leaves blChecked false.
            if (strRetVal == "true")
            {
                SysDrvInfo.blChecked = true;
            }
            else
            {
                SysDrvInfo.blChecked = false;
            }
            Key = "Enable";
            // Same exact lowercase "true" test as Checked.
            strRetVal = ini.ReadIniFileWithAPI(Section, Key, "0");
            if (strRetVal == "true")
            {
                SysDrvInfo.blEnable = true;
            }
            else
            {
                SysDrvInfo.blEnable = false;
            }
            Key = "Partition";
            SysDrvInfo.sCDrivePartition = ini.ReadIniFileWithAPI(Section, Key, "");
            Key = "ControllerID";
            SysDrvInfo.sControllerID = ini.ReadIniFileWithAPI(Section, Key, "");
            Key = "DrivePath";
            SysDrvInfo.sDrivePath = ini.ReadIniFileWithAPI(Section, Key, "");
            Key = "InterfaceType";
            SysDrvInfo.sInterfaceType = ini.ReadIniFileWithAPI(Section, Key, "");
            Key = "PhysicalDrive";
            SysDrvInfo.sPhysicalDrive = ini.ReadIniFileWithAPI(Section, Key, "");
            Key = "PNPDeviceID";
            SysDrvInfo.sPNPDeviceID = ini.ReadIniFileWithAPI(Section, Key, "");
            Key = "SerialNumber";
            SysDrvInfo.sSerialNumber = ini.ReadIniFileWithAPI(Section, Key, "");

            Key = "BaseAddr";
            // The four address and ID values are stored as hex text, so "1F0" gives 0x1F0 = 496.
            // The default "0" gives zero.
            SysDrvInfo.uiBaseAddr = Convert.ToUInt32(ini.ReadIniFileWithAPI(Section, Key, "0"), 16);
            Key = "DevCtrlAddr";
            SysDrvInfo.uiDevCtrlAddr = Convert.ToUInt32(ini.ReadIniFileWithAPI(Section, Key, "0"), 16);
            Key = "HaID";
            SysDrvInfo.usHaID = Convert.ToUInt16(ini.ReadIniFileWithAPI(Section, Key, "0"), 16);
            Key = "TargetID";
            SysDrvInfo.usTargetID = Convert.ToUInt16(ini.ReadIniFileWithAPI(Section, Key, "0"), 16);

            //-----LED device name
            Section = "LEDDevice";
            Key = "DeviceName";
            sLEDDeviceName = ini.ReadIniFileWithAPI(Section, Key, "DIO000");

            //-----Detail error code display
            Section = "DisplayOfDetailErrorCode";
            Key = "DetailErrorCode";
            strRetVal = ini.ReadIniFileWithAPI(Section, Key, "FALSE");
            if (strRetVal != null)
            {
                strRetVal = strRetVal.ToUpper();
                // Levels of 5 or more are kept as they are. Below 5, FALSE in any case sets 0 and
                // any other text sets 1.
                if (SecurityLevel < 5)
                {
                    if (strRetVal == "FALSE")
                    {
                        SecurityLevel = 0;
                    }
                    else
                    {
                        SecurityLevel = 1;
                    }
                }
            }

            //-----Auto Disable Device
            AutoDisableDevices = new List<AutoDisableDeviceResult>();
            // The list is rebuilt on every call, so devices from an earlier load are dropped.
            AutoDisableDevices.Clear();
            Section = "Auto Disable Device";
            Key = "Device Count";
            strRetVal = ini.ReadIniFileWithAPI(Section, Key, "0");
            uint uiDevCount = 0;
            // If the count is not a valid unsigned number, TryParse leaves uiDevCount at 0 and no
            // devices are read.
            if (uint.TryParse(strRetVal, out uiDevCount))
            {
                uiDevCount = Convert.ToUInt32(strRetVal);
            }
            // Keys are numbered from 0 with the index appended directly, so a count of 2 reads
            // InstanceID0, Auto Disable0, InstanceID1 and Auto Disable1.
            for (int iDev = 0; iDev < uiDevCount; iDev++)
            {
                AutoDisableDeviceResult devResult = new AutoDisableDeviceResult();
                devResult.Init();
                Key = "InstanceID" + iDev.ToString();
                devResult.sInstanceID = ini.ReadIniFileWithAPI(Section, Key, "");
                Key = "Auto Disable" + iDev.ToString();
                strRetVal = ini.ReadIniFileWithAPI(Section, Key, "FALSE");
                // Only uppercase "TRUE" turns auto-disable on; "true" or "True" leaves it off.
                if (strRetVal == "TRUE")
                {
                    devResult.bAutoDisable = true;
                }
                else
                {
                    devResult.bAutoDisable = false;
                }
                AutoDisableDevices.Add(devResult);
            }

            Section = "Script Setting";
            Key = "Script Lock";
            // Any text other than FALSE, in any case, locks the script, so an unexpected value
            // locks it.
            strRetVal = ini.ReadIniFileWithAPI(Section, Key, "FALSE");
            if (strRetVal != null)
            {
                strRetVal = strRetVal.ToUpper();
                if (strRetVal == "FALSE")
                {
                    blScriptLocked = false;
                }
                else
                {
                    blScriptLocked = true;
                }
            }

            Section = "Script Setting";
            Key = "Show External Sequence Only";
            // Same rule as Script Lock: only FALSE, in any case, leaves the flag off.
            strRetVal = ini.ReadIniFileWithAPI(Section, Key, "FALSE");
            if (strRetVal != null)
            {
                strRetVal = strRetVal.ToUpper();
                if (strRetVal == "FALSE")
                {
                    blExternalSeqOnly = false;
                }
                else
                {
                    blExternalSeqOnly = true;
                }
            }
        }

        /// <summary>
        /// INIファイルロード(Login時のみ)
        /// </summary>
        public void LoadIniFileForLogin()
        {
            // Reads the login file under the uty sub-folder of the application folder, not the
            // default INI file that the other loaders use.
            IniFile ini = new IniFile(Application.StartupPath + "\\uty\\Login.ini");

            string Section;
            string Key;

            Section = "LoginMain";
            Key = "LoginVer";
            // Only the login version is taken; it becomes an empty string when the key is absent.
            m_userInfo.HiUtil_Ver = ini.ReadIniFileWithAPI(Section, Key, "");
        }

        /// <summary>
        /// Value 1 shows both grids at height 550, value 2 shows only the ATA grid at 330, and
        /// value 3 shows only the SCSI grid at 330. Any other value leaves visibility and height
        /// unchanged. It returns 0 in every case.
        /// </summary>
        private int SetTestDriveGrid(int iTestDriveType)
        {
            if (iTestDriveType == 1)
            {
                //******   ATA(SATA/ATAPI含む) + SCSI(SAS含む)  ******
                this.flexATAPortInfo.Visible = true;
                this.flexSCSIPortInfo.Visible = true;
                // The taller form leaves room for both grids stacked; the single-grid layouts use
                // 330.
                this.Height = 550;
            }
            else if (iTestDriveType == 2)
            {
                //******   ATA(SATA/ATAPI含む)  ******
                this.flexATAPortInfo.Visible = true;
                this.flexSCSIPortInfo.Visible = false;
                this.flexATAPortInfo.Update();
                this.Height = 330;
            }
            else if (iTestDriveType == 3)
            {
                //******   SCSI(SAS含む)  ******
                this.flexATAPortInfo.Visible = false;
                this.flexSCSIPortInfo.Visible = true;
                this.flexSCSIPortInfo.Update();
                this.Height = 330;
            }
            this.Update();
            return 0;
        }

        private void menuItem5_Click(object sender, System.EventArgs e)
        {
            frmAbout frmAbout = new frmAbout();
            frmAbout.ShowDialog();
        }

        /// <summary>
        /// Releases resources in a fixed order: the ASPI layer and m_diScan if they were created,
        /// the LED I/O only when it reports itself open, then the HiUtil processes. The window
        /// geometry is written last.
        /// </summary>
        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_aiTest != null)
            {
                m_aiTest.FreeAspi();
            }

            if (m_diScan != null)
            {
                m_diScan.io_end();
            }

            if (m_LedIO.pOpen)
            {
                m_LedIO.Exit_LED_IO();
            }

            CloseHiUtil();

            // Saving here stores the form's size and position as they are at close, which
            // LoadFormMainConfig reads back on the next start.
            SaveFormMainConfig();
        }

        /// <summary>
        /// Configファイルを保存
        /// </summary>
        private void SaveFormMainConfig()
        {
            // Writes to the same file and the "Main Form" section that LoadFormMainConfig reads.
            IniFile ini = new IniFile();
            string Section;
            string Key;
            string RetVal;

            //-----Main Form Information
            Section = "Main Form";
            Key = "WindowState";
            // WindowState is written by its enum name, such as "Normal", "Maximized" or
            // "Minimized".
            RetVal = WindowState.ToString();
            ini.WriteIniFileWithAPI(Section, Key, RetVal);
            Key = "Top";
            RetVal = this.Top.ToString();
            ini.WriteIniFileWithAPI(Section, Key, RetVal);
            Key = "Left";
            RetVal = this.Left.ToString();
            ini.WriteIniFileWithAPI(Section, Key, RetVal);
            Key = "Width";
            RetVal = this.Width.ToString();
            ini.WriteIniFileWithAPI(Section, Key, RetVal);
            Key = "Height";
            RetVal = this.Height.ToString();
            ini.WriteIniFileWithAPI(Section, Key, RetVal);
        }

        /// <summary>
        /// Restores the form from the values SaveFormMainConfig wrote and clamps each one to the
        /// primary monitor, so the window cannot open off screen. Saved text that is not a number
        /// makes Convert.ToInt32 throw.
        /// </summary>
        private void LoadFormMainConfig()
        {
         
            IniFile ini = new IniFile();
            string Section;
            string Key;
            string DefVal;
            string RetVal;
            int iRetVal = 0;

            Section = "Main Form";
            Key = "Top";
            DefVal = "50";
            RetVal = ini.ReadIniFileWithAPI(Section, Key, DefVal);
            iRetVal = Convert.ToInt32(RetVal);
            // Top is held between 0 and the screen height minus 100, so a saved 1200 on a
            // 1080-pixel screen becomes 980 and at least 100 pixels of the window stay visible.
            if (iRetVal < 0)
            {
                iRetVal = 0;
            }
            else if (iRetVal > (SystemInformation.PrimaryMonitorSize.Height - 100))
            {
                iRetVal = SystemInformation.PrimaryMonitorSize.Height - 100;
            }
            this.Top = iRetVal;
            Key = "Left";
            DefVal = "50";
            RetVal = ini.ReadIniFileWithAPI(Section, Key, DefVal);
            iRetVal = Convert.ToInt32(RetVal);
            // Left is clamped the same way against the screen width minus 100.
            if (iRetVal < 0)
            {
                iRetVal = 0;
            }
            else if (iRetVal > (SystemInformation.PrimaryMonitorSize.Width - 100))
            {
                iRetVal = SystemInformation.PrimaryMonitorSize.Width - 100;
            }
            this.Left = iRetVal;
            Key = "Width";
            DefVal = "760";
            RetVal = ini.ReadIniFileWithAPI(Section, Key, DefVal);
            iRetVal = Convert.ToInt32(RetVal);
            // Width and Height are clamped only to the full screen size, with no 100-pixel margin.
            if (iRetVal < 0)
            {
                iRetVal = 0;
            }
            else if (iRetVal > SystemInformation.PrimaryMonitorSize.Width)
            {
                iRetVal = SystemInformation.PrimaryMonitorSize.Width;
            }
            this.Width = iRetVal;
            Key = "Height";
            DefVal = "357";
            RetVal = ini.ReadIniFileWithAPI(Section, Key, DefVal);
            iRetVal = Convert.ToInt32(RetVal);
            if (iRetVal < 0)
            {
                iRetVal = 0;
            }
            else if (iRetVal > SystemInformation.PrimaryMonitorSize.Height)
            {
                iRetVal = SystemInformation.PrimaryMonitorSize.Height;
            }
            this.Height = iRetVal;
            Key = "WindowState";
            DefVal = FormWindowState.Normal.ToString();
            RetVal = ini.ReadIniFileWithAPI(Section, Key, DefVal);
            // The comparison ignores letter case; any other saved state, including "Minimized",
            // restores as Normal.
            if (RetVal.ToUpper() == "MAXIMIZED")
            {
                WindowState = FormWindowState.Maximized;
                // A maximized window is also moved to the top-left corner, so restoring it later
                // starts from the screen origin.
                this.Top = 0;
                this.Left = 0;
            }
            else
            {
                WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Fills the user-info record passed by reference with the program version, user name, OS
        /// name, machine name, edition letter and build number. It also queries WMI for the
        /// processor ID.
        /// </summary>
        private void GetUserInfo(ref UserInfoStruct userInfo)
        {
            // Format "0.00" always gives two decimal places, so 1.5 becomes "1.50".
            userInfo.VelviBex_Ver = ProgramREV.ToString("0.00");
            userInfo.VelviBex_SubVer = "0.00"; //ここで今バージョンを設定可能に
            userInfo.VelviBex_Type = "0";     //専用Tool時は0以外
            userInfo.User_Name = Environment.UserName;
            userInfo.OS_Version = GetOSName();
            userInfo.PC_Name = Environment.MachineName;
            userInfo.VelviBex_Edition = GetEdition(SecurityLevel);
            // "D2" pads the build number to at least two digits, so 7 becomes "07".
            userInfo.VelviBex_Build = BuildNumber.ToString("D2"); //170619 HGST標準仕様書 Rev.1.4
            userInfo.HiUtil_Ver = "";
            userInfo.CPUID = "";

            //CPUID情報取得
            ManagementClass mo = new ManagementClass("win32_processor");
            ManagementObjectCollection moc = mo.GetInstances();
            // CPUID was just set to "", so the first processor returned by WMI fills it and the
            // loop stops; the IDs of other processors are not read.
            foreach (ManagementObject m in moc)
            {
                if ((userInfo.CPUID == "") || (userInfo.CPUID == null))
                {
                    userInfo.CPUID = m.Properties["processorID"].Value.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// Maps the security level to an edition letter: below 5 gives "S", 5 to 15 gives "E" and
        /// 16 or more gives "L".
        /// </summary>
        private string GetEdition(int mSecurityLevel)
        {
            string retStr = "";

            if (mSecurityLevel < 5)
            {
                retStr = "S";
            }
            else if (mSecurityLevel < 16)
            {
                retStr = "E";
            }
            else if (mSecurityLevel >= 16)
            {
                retStr = "L";
            }
            else
            {
                retStr = "";
            }
            return retStr;
        }

        /// <summary>
        /// Builds a display name from the platform ID and version numbers. Combinations the
        /// switches do not list, such as NT major 6 or higher, keep the default single space.
        /// </summary>
        private string GetOSName()
        {
            string strOS = " ";
            OperatingSystem osVer = Environment.OSVersion;

            // プラットフォーム ID チェック
            switch (osVer.Platform)
            {
                case PlatformID.Win32Windows:
                    // Windows 95 システムであることを示します
                    if (osVer.Version.Major >= 4)
                    {	// メジャー バージョンチェック
                        switch (osVer.Version.Minor)
                        {
                            case 0:
                                // The revision is compared as its decimal text.
                                switch (osVer.Version.Revision.ToString())
                                {
                                    case "950a":	// Windows 95 + SP1
                                        strOS = "Windows 95 SP1";
                                        break;
                                    case "950B":	// Windows 95 OSR2 + OSR2.1
                                        strOS = "Windows 95 OSR2 + OSR2.1";
                                        break;
                                    case "950C":	// Windows 95 OSR2.5
                                        strOS = "Windows 95 OSR2.5";
                                        break;
                                    default:
                                        strOS = "Windows 95";
                                        break;
                                }
                                break;
                            case 10:	// Windows 98
                                if (osVer.Version.Revision.ToString() == "2222A")
                                {
                                    strOS = "Windows 98 SECOND EDITION";
                                }
                                else
                                {
                                    strOS = "Windows 98";
                                }
                                break;
                            case 90:	// Windows Me
                                strOS = "Windows Me";
                                break;
                        }
                    }
                    break;

                // Only NT majors 3, 4 and 5 are named here, and within major 5 only minors 0 and
                // 1.
                case PlatformID.Win32NT:
                    //Windows NT または Windows 2000 システムであることを示します

                    switch (osVer.Version.Major)
                    {
                        case 3:
                            switch (osVer.Version.Minor)
                            {
                                case 0:
                                    strOS = "Windows NT 3";
                                    break;
                                case 1:
                                    strOS = "Windows NT 3.1";
                                    break;
                                case 5:
                                    strOS = "Windows NT 3.5";
                                    break;
                                case 51:
                                    strOS = "Windows NT 3.51";
                                    break;
                            }
                            break;
                        case 4:
                            switch (osVer.Version.Minor)
                            {
                                case 0:
                                    strOS = "Windows NT 4.0";
                                    break;
                            }
                            break;
                        case 5:
                            switch (osVer.Version.Minor)
                            {
                                case 0:
                                    strOS =  "Windows 2000";
                                    break;
                                case 1:
                                    strOS =  "Windows XP";
                                    break;
                            }
                            break;
                    }
                    break;

                case PlatformID.Win32S:
                    // 16 ビット プラットフォム上で Win32 のサブセットである
                    // Win32s 環境で実行されていることを示します
                    strOS = "Win32s";
                    break;

                default: //PlatformID.WinCE
                    // 32 ビット Windows デバイス用の API で実行されていることを示します。
                    // 現在、デバイスには、Smartphone、Pocket PC および Windows CE Embedded が含まれています。
                    strOS = "Unknown";
                    break;
            }

            return strOS;
        }

        /// <summary>
        /// Returns 0 when stemp is from 1 to ilength characters long and every character is a hex
        /// digit in either case. It returns 1 for an empty or too-long string and 2 for the first
        /// non-hex character; for example, "1a" with length 4 gives 0 and "1G" gives 2.
        /// </summary>
        private int CheckStringSuuti(string stemp, int ilength)
        {
            //Chk data type
            if (stemp.Length > ilength || stemp.Length == 0)
            {
                return 1;
            }

            //Chk Convert 16 buffer
            stemp = stemp.ToUpper();
            for (int i = 0; i < stemp.Length; i++)
            {
                char ctemp = Convert.ToChar(stemp.Substring(i, 1));
                // A character outside A to F is then tested against 0 to 9, so it fails only when
                // it is in neither range.
                if (ctemp < 'A' || ctemp > 'F')	// A-F 以外なら
                {
                    if (ctemp < '0' || ctemp > '9')
                    {
                        return 2;
                    }
                }
            }
            return 0;
        }

        private void menuExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        

        /// <summary>
        /// Creates a new AspiIO, clears the per-port data and asks SCSITests to inquire every port.
        /// It then sets each port's status code and grid text, and builds one log record for each
        /// drive it recognises. Status 5 on any port stops the scan before anything is cleared.
        /// Status codes written here: 2 for no drive or not supported, 4 for a port number of zero,
        /// 16 for a missing login record, or the low nibble of the port status byte.
        /// </summary>
        private  void ScanScsiPort(ref string[,] PortDrives, ref PortInfo[] port_info, ref PortStatusStruct[] port_sts, ref HDDInfoStruct[] Hdd_info, ref LogCSVFile[] logCSV, ref SelviNor.AspiIO aiTest)
        {
            int sret;
            int i;
            int iRetVal = 0;
            byte HAcount = 0;

            // The caller's AspiIO reference is replaced by the new object, so the form field
            // passed in points to it after the call.
            aiTest = new SelviNor.AspiIO();
   
                sret = aiTest.LoadAspi();
     

            NorteVex.SCSITestSequence.SCSITests sTest = new NorteVex.SCSITestSequence.SCSITests();


            // The issue lists are reset port by port. When a port is found with status 5 the
            // method returns at once, so the lists of later ports are not reset and no port data
            // is changed.
            for (i = 0; i < MAXPORTNUMBER; i++)
            {
                m_IssueComList[i].Reset();
                if (port_sts[i].pSts == 5)
                {
                    return;
                }
            }

            for (i = 0; i < MAXPORTNUMBER; i++)
            {
                if (port_sts[i].pSts != 5)
                {
                    Hdd_info[i].Clear();
                    port_sts[i].CurrentTestNo_ExceptForLabel = 0;

                    // Grid columns, as used below: 0 port number, 1 model, 2 serial, 3 firmware
                    // revision, 4 capacity, 5 state text and 6 error code. Column 0 is not cleared
                    // here; it is rewritten for every port later.
                    PortDrives[i, 1] = "";
                    PortDrives[i, 2] = "";
                    PortDrives[i, 3] = "";
                    PortDrives[i, 4] = "";
                    PortDrives[i, 5] = "N/A";
                    PortDrives[i, 6] = "";
                }
            }

            //ASPIインストール済み
 

                if (sret != 0)
                {
                    // A non-zero value from LoadAspi means the driver opened; zero falls through
                    // to the error message at the end.
                    prgScan.Value = 10;
                    
                        uint s32_support;
                        s32_support = aiTest.GetAPSI32Support();

                        byte lhcret;
                        // The support word holds a status code in bits 8 to 15 and the host
                        // adapter count in bits 0 to 7, so 0x0102 gives status 1 with 2 adapters.
                        lhcret = (byte)((s32_support & 0xff00) >> 8);
                        HAcount = (byte)(s32_support & 0xff);

                        aiTest.GetAspiSCode2Message(lhcret);

                        // The inquiry runs only for status 1 or 232. With any other status iRetVal
                        // stays 0, and every port not in status 5 is marked N/A below.
                        if (lhcret == 1 || lhcret == 232)
                        {
                            // iRetVal is taken as the number of ports the inquiry filled; ports at
                            // or past that index get no drive data.
                            iRetVal = (int)sTest.GetPortInquiryStandard(ref port_info, ref Hdd_info, ref aiTest, HAcount, ref prgScan, ref m_SCSIHBAInfoData);
                        }
                   

                    for (i = 0; i < MAXPORTNUMBER; i++)
                    {
                        if (port_sts[i].pSts != 5)
                        {
                            if (i >= iRetVal)
                            {
                                PortDrives[i, 0] = (i + 1).ToString("0");
                                PortDrives[i, 5] = "N/A";
                                port_sts[i].pSts = 2;
                            }
                            else
                            {
                                // A port number of zero means the inquiry found no usable port at
                                // this index, and the port is only given status 4.
                                if (port_info[i].bPortNum != 0)
                                {
                                    sTest.DeviceCheck(Hdd_info[i].ModelName, ref Hdd_info[i].ModelType, ref Hdd_info[i].IFType, ref Hdd_info[i].ProductType);
                                    PortDrives[i, 0] = (i + 1).ToString("0");
                                    // A ProductType of 255 after DeviceCheck means the drive is
                                    // not handled; that port shows its identity with state N/A and
                                    // status 2.
                                    if (Hdd_info[i].ProductType != 255)
                                    {
                                        logCSV[i] = new LogCSVFile();

                                        //090623 処理追加
                                        sTest.DeviceCheckEx(ref Hdd_info[i], aiTest, port_info[i]);

                                        string tmpstr = "";
                                        // Port status byte 0x50 is shown as "50". Any other value
                                        // shows "DNR", plus the four-digit hex POR error code at
                                        // security level 5 or higher.
                                        if (port_info[i].bPortStatus == 0x50)
                                        {
                                            tmpstr = "50";
                                        }
                                        else
                                        {
                                            tmpstr = "DNR";
                                            if (pSecurityLevel >= 5)
                                            {
                                                PortDrives[i, 6] = Hdd_info[i].PORError.ToString("X4");
                                            }
                                        }

                                        PortDrives[i, 5] = tmpstr;
                                        PortDrives[i, 1] = Hdd_info[i].ModelName;
                                        PortDrives[i, 2] = Hdd_info[i].SerialNo;
                                        PortDrives[i, 3] = Hdd_info[i].FWRev;
                                        if (Hdd_info[i].MaxLBA != 0)
                                        {
                                            // Capacity is filled only when MaxLBA is non-zero, so
                                            // column 4 stays blank otherwise.
                                            PortDrives[i, 4] = Hdd_info[i].Capacity;
                                        }
                                        // Only the low nibble of the port status byte is kept, so
                                        // 0x50 gives status 0.
                                        port_sts[i].pSts = (byte)(port_info[i].bPortStatus & 0x0f);
                                        //ここにTABファイルチェック
                                        int lIndex;
                                        // The barcode and base-test lookup runs at level 5 or
                                        // higher, or when HiUtilreg.cfg exists in the uty folder.
                                        // Otherwise a placeholder record is built from the drive
                                        // and user details.
                                        if (pSecurityLevel >= 5 || System.IO.File.Exists(Application.StartupPath + "\\uty\\HiUtilreg.cfg"))
                                        {
                                            //check 24997 Barcode、1件を1ポートに適応
                                            lIndex = CompareBarCode(ref m_alBarCodeData, Hdd_info[i]);
                                            // A match in the loaded barcode list is used as it is;
                                            // with no match, the base-test result for the model
                                            // decides the record.
                                            if (lIndex != -1)
                                            {
                                                logCSV[i].AddStepResult((BarcodeContsClass)m_alBarCodeData[lIndex]);
                                            }
                                            else
                                            {
                                                //機種ごとに検索
                                                //ファイル内容を判定
                                                string stPath = "";
                                                int iFlg = CheckBaseTestResult(Hdd_info[i], ref stPath);
                                                //基底試験未通過対応↓
                                                if (iFlg == -1)
                                                {
                                                    string stHGCSNPath = Application.StartupPath + "\\Canlogin.bin";
                                                    // The missing-login warning is shown unless the
                                                    // second test item is Option Firmware Update,
                                                    // Canlogin.bin exists or Failedat is QUALIFICATION.
                                                    // In any of those cases a placeholder record is used
                                                    // instead.
                                                    if (ListTestCondition[i][1].ItemName != "Option Firmware Update" &&
                                                        !System.IO.File.Exists(stHGCSNPath) && m_userInfo.Failedat != "QUALIFICATION")
                                                    {
                                                        string strMessage = "Model : " + Hdd_info[i].ModelName + "\r\n" + "S/N   : " + Hdd_info[i].SerialNo +
                                                            "\r\n" + "[ DriveLogin Information Not Found! ]" + "\r\n" +
                                                            "Please Input [ DriveLogin Information ] from Login.";
                                                        System.Windows.Forms.MessageBox.Show(strMessage);
                                                        PortDrives[i, 1] = Hdd_info[i].ModelName;
                                                        PortDrives[i, 2] = Hdd_info[i].SerialNo;
                                                        PortDrives[i, 3] = Hdd_info[i].FWRev;
                                                        PortDrives[i, 5] = "XX";
                                                        // Status 16 with state text "XX" marks the drive as
                                                        // blocked until its login details are entered.
                                                        port_sts[i].pSts = 16;
                                                    }
                                                    else
                                                    {
                                                        BarcodeContsClass tmpBarcode = new BarcodeContsClass();
                                                        // The record is padded to 35 empty fields, the same
                                                        // count LoadTABtoBarcode produces, so the fixed
                                                        // indexes below are in range.
                                                        for (int j = tmpBarcode.Count; j < 35; j++)
                                                        {
                                                            tmpBarcode.Add("");
                                                        }
                                                        tmpBarcode[3] = Hdd_info[i].ModelName;
                                                        tmpBarcode[14] = m_userInfo.Customer_Name;
                                                        tmpBarcode[15] = m_userInfo.Location;
                                                        tmpBarcode[16] = m_userInfo.Country;
                                                        tmpBarcode[17] = m_userInfo.City;
                                                        tmpBarcode[18] = m_userInfo.Failedat;
                                                        tmpBarcode[27] = Hdd_info[i].SerialNo;
                                                        tmpBarcode[29] = Hdd_info[i].PartNumber;
                                                        tmpBarcode[30] = Hdd_info[i].MfgDate;
                                                        logCSV[i].AddStepResult(tmpBarcode);
                                                    }
                                                }
                                                else
                                                {
                                                    ArrayList alBarCode = new ArrayList();
                                                    LoadTABtoBarcode(iFlg, stPath, ref alBarCode);
                                                    // LoadTABtoBarcode always adds one record, which is
                                                    // empty when the indexed line is missing or too
                                                    // short, so element 0 exists.
                                                    logCSV[i].AddStepResult((BarcodeContsClass)alBarCode[0]);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // This placeholder fills the same fields as the one
                                            // above except field 30, the manufacturing date, which
                                            // stays empty.
                                            BarcodeContsClass tmpBarcode = new BarcodeContsClass();
                                            for (int j = tmpBarcode.Count; j < 35; j++)
                                            {
                                                tmpBarcode.Add("");
                                            }
                                            tmpBarcode[3] = Hdd_info[i].ModelName;
                                            tmpBarcode[14] = m_userInfo.Customer_Name;
                                            tmpBarcode[15] = m_userInfo.Location;
                                            tmpBarcode[16] = m_userInfo.Country;
                                            tmpBarcode[17] = m_userInfo.City;
                                            tmpBarcode[18] = m_userInfo.Failedat;
                                            tmpBarcode[27] = Hdd_info[i].SerialNo;
                                            tmpBarcode[29] = Hdd_info[i].PartNumber;
                                            logCSV[i].AddStepResult(tmpBarcode);
                                        }
                                    }
                                    else
                                    {
                                        PortDrives[i, 1] = Hdd_info[i].ModelName;
                                        PortDrives[i, 2] = Hdd_info[i].SerialNo;
                                        PortDrives[i, 3] = Hdd_info[i].FWRev;
                                        PortDrives[i, 5] = "N/A";
                                        port_sts[i].pSts = 2;
                                    }
                                }
                                else
                                {
                                    port_sts[i].pSts = 4;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When the driver cannot be opened, every port, including any in status 5, is
                    // numbered and marked N/A with status 2.
                    MessageBox.Show("Can not open ASPI Driver.");

                    for (i = 0; i < MAXPORTNUMBER; i++)
                    {
                        PortDrives[i, 0] = (i + 1).ToString("0");
                        PortDrives[i, 5] = "N/A";
                        port_sts[i].pSts = 2;
                    }
                }
        }

        /// <summary>
        /// Sets the working directory to the application folder before starting the tool by its
        /// bare file name. The process is recorded so CloseHiUtil can stop it.
        /// </summary>
        private void OpenHiUtil()
        {
            System.IO.Directory.SetCurrentDirectory(Application.StartupPath);
            Process proc = Process.Start("HiUtil.exe");
            m_HiUtils.Add(proc);
            // Blocks until the started process's message loop is idle, so the tool's window is
            // ready before this method returns.
            proc.WaitForInputIdle();
        }

        // The HiUtil processes this form started: under Mono they bear the runtime's name, which
        // the look-up by name below does not find.
        private List<Process> m_HiUtils = new List<Process>();

        // HiUtil
        private void CloseHiUtil()
        {
            // Combines the processes found by name with the ones this form started. One process
            // can appear in both lists, and each entry is checked with HasExited before Kill.
            List<Process> procs = new List<Process>(Process.GetProcessesByName("HiUtil"));
            procs.AddRange(m_HiUtils);
            foreach (Process proc in procs)
            {
                if (!proc.HasExited)
                    proc.Kill();
            }
        }

        /// <summary>
        /// A single click starts a test on one ATA port. The grid row is 1-based, so row 1 uses
        /// port index 0 of each ATA array, and type 1 selects ATA in StartSinglePort.
        /// </summary>
        private void flexATAPortInfo_ClickEvent(object sender, System.EventArgs e)
        {
            int nRow = flexATAPortInfo.Row, nPort = nRow - 1;
            int colSel = flexATAPortInfo.RowSel;
            int iColSel = flexATAPortInfo.ColSel;

            //------Main--------------
            StartSinglePort(ref m_ATARWTest[nPort], ref flexATAPortInfo, ref m_ATAPort_sts[nPort],
                ref m_thrd_ATATest[nPort], 1, nRow, ref m_thrd_ATAAbort[nPort]);
        }


        /// <summary>
        /// ４−３クリック時の挙動を記述
        /// </summary>
        /// <param name="hddInfo"></param>
        /// <param name="portInfo"></param>
        /// <param name="iModelType"></param>
        /// <param name="iRow"></param>
        /// <param name="iCol"></param>
        /// <param name="iColSel"></param>
        private void ClickEvents_PortInfo(ref HDDInfoStruct hddInfo, ref PortInfo portInfo, int iModelType, int iRow, int iCol, int iColSel)
        {
            if (iCol == iColSel)
            {
                string msg;

                //状態判定
                string outStrpath = "";
                // The base-test result is worked out before the branch, although only the utility
                // dialog uses it.
                int iFlg = CheckBaseTestResult(hddInfo, ref outStrpath);

                if (iCol == 1 || toolBar1.Buttons[4].Enabled == false || iCol > 5)
                {
                    if (iModelType == 1)
                    {
                        // Model type 1 reads the ATA status array and type 2 the SCSI one; iRow is
                        // passed on unchanged and ShowTestLogFile turns it into an index.
                        ShowTestLogFile(iRow, ref m_ATAPort_sts);
                    }
                    else if (iModelType == 2)
                    {
                        ShowTestLogFile(iRow, ref m_SCSIPort_sts);
                    }
                }
                else
                {
                    // ATA needs a non-zero base address; an ATA port without one ends in the
                    // message below.
                    if (portInfo.uiBaseAddr != 0 && iModelType == 1)
                    {
                        // The current LED pattern is saved and then cleared, and only this port's
                        // LED is set while the dialog is open. The saved pattern is restored after
                        // the dialog closes.
                        byte[] tmpIObyte = m_LedIO.GetCurrentLEDData();
                        m_LedIO.CrearLEDData();
                        m_LedIO.LED_updata_bit(iRow - 1, m_LedIO.pTurnON, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);

                        UtilityForm frmUtil = new UtilityForm(portInfo, hddInfo, (int)SecurityLevel, iFlg);
                        frmUtil.ShowDialog();
                        hddInfo = frmUtil.m_Hddinfo;

                        m_LedIO.RefreshLEDData(tmpIObyte);
                    }
                    else if (iModelType == 2 )
                    {
                        UtilityForm frmUtil = new UtilityForm(m_aiTest, portInfo, hddInfo, (int)SecurityLevel, iFlg);
                        frmUtil.ShowDialog();
                        hddInfo = frmUtil.m_Hddinfo;     //置き換え
                    }
                    else	//例外ハンドリング
                    {
                        msg = "Not found Base Address from PORT:" + iRow.ToString() + "\r\n" +
                        "Please check for PCI Check Form.";
                        MessageBox.Show(msg, "Tool Dialog");
                    }
                }

            }
        }

        /// <summary>
        /// ログファイルを表示
        /// </summary>
        /// <param name="iPort"></param>
        /// <param name="port_sts"></param>
        /// <returns></returns>
        private int ShowTestLogFile(int iPort, ref PortStatusStruct[] port_sts)
        {
            string fProFullPath = port_sts[iPort - 1].SaveFilePath;
            StringBuilder strBuffer = new StringBuilder();
            LogFile LogFile = new LogFile();

            if (File.Exists(fProFullPath))
            {
                FileWriteRead FWR = new FileWriteRead();
                strBuffer.Append(FWR.TextFileLoad(fProFullPath));
                NorteVex.DumpForms.DumpForm dumpForm = new NorteVex.DumpForms.DumpForm(0, 0, SecurityLevel);
                dumpForm.Show();
                // NUL characters in the log text are replaced by spaces (0x20) before it is put in
                // the text box.
                dumpForm.SetTextBox(strBuffer.Replace((char)0x00, (char)0x20).ToString());
            }
            fProFullPath = "";
            return 0;
        }

        /// <summary>
        /// 基底試験結果のチェック
        /// </summary>
        /// <param name="hddInfo"></param>
        /// <returns></returns>
        private int CheckBaseTestResult(HDDInfoStruct hddInfo, ref string stPath)
        {
            LogCSVFile lCSV = new LogCSVFile();
            return lCSV.CheckBaseTestResult(hddInfo, ref stPath);
        }

        /// <summary>
        /// Reads the TAB file line by line until it reaches the line whose zero-based number is
        /// iIndex. It splits that line on commas and maps chosen fields into a 35-entry barcode
        /// record, in the same layout ScanScsiPort's placeholder uses. Exactly one record is always
        /// added to alBarcode, even when no line matches.
        /// </summary>
        private void LoadTABtoBarcode(int iIndex, string TABPath, ref ArrayList alBarcode)
        {
            StreamReader srdSR = new StreamReader(TABPath, Encoding.Default);
            BarcodeContsClass barcode = new BarcodeContsClass();
            int i = 0;
            string strTmp = "";
            string strRead = "";
            string[] strBC;

            while (srdSR.Peek() != -1)
            {
                strRead = srdSR.ReadLine();
                // Lines are counted from 0 whether or not they are used, so iIndex 3 selects the
                // fourth line.
                if (i == iIndex)
                {
                    // Fields are split on plain commas, so a value that contains a comma shifts
                    // every later field.
                    strBC = strRead.Split(new char[] { ',' });
                    // Lines with 227 or fewer fields are skipped and the record stays empty.
                    if (strBC.Length > 227)// 228
                    {
                        // strTmp is always empty, so these entries are blank placeholders that
                        // keep the field positions.
                        barcode.Add(strTmp);	//Name
                        barcode.Add(strTmp);	//Barcode
                        barcode.Add(strBC[6]);	//FW
                        barcode.Add(strBC[8]);	//Revision
                        barcode.Add(strBC[12]);	//South Bridge
                        barcode.Add(strBC[2]);	//Drive Model
                        barcode.Add(strBC[214]);//Cache/Buffer Size
                        barcode.Add(strBC[13]);	//Interface
                        barcode.Add(strBC[9]);	//LBA
                        barcode.Add(strTmp);	//Purchase Country
                        // A non-empty date must start with eight digits that form a valid date;
                        // otherwise Convert.ToInt32 or the DateTime constructor throws.
                        if (strBC[10] != "")
                        {
                            // The fail date (field 10, "Fail Date") is stored as yyyyMMdd plus "T",
                            // so "20090623T" becomes 06/23/2009. The "/" in the output takes the
                            // current culture's date separator.
                            DateTime dtPurchase = new DateTime(Convert.ToInt32(strBC[10].Substring(0, 4)), Convert.ToInt32(strBC[10].Substring(4, 2)), Convert.ToInt32(strBC[10].Substring(6, 2)));
                            barcode.Add(string.Format("{0:MM/dd/yyyy}", dtPurchase));//Fail Date
                        }
                        else
                        {
                            barcode.Add(strBC[10]);//Fail Date
                        }
                        barcode.Add(strBC[11]);	//RPM
                        barcode.Add(strBC[215]);//HDD Capacity
                        barcode.Add(strBC[216]);//Recording Density
                        barcode.Add(strBC[211]);//HDD Form Factor
                        barcode.Add(strBC[0]);	//Product Type
                        barcode.Add(strBC[212]);//Width
                        barcode.Add(strBC[213]);//Height
                        barcode.Add(strBC[1]);	//HDD Type
                        barcode.Add(strBC[217]);//Current MAX
                        barcode.Add(strTmp);	//Underwrite capability
                        barcode.Add(strTmp);	//FallImpact
                        barcode.Add(strTmp);	//P/T/RH
                        barcode.Add(strBC[209]);//First DSP
                        barcode.Add(strBC[14]);	//Second DSP
                        barcode.Add(strBC[3]);	//PCBA
                        barcode.Add(strBC[219]);//PIO/DMA
                        barcode.Add(strBC[4]);	//Firmware
                        barcode.Add(strBC[7]);	//Controller
                        barcode.Add(strBC[5]);	//Board Number
                        barcode.Add(strBC[19]);	//MediaEPCEC
                        barcode.Add(strTmp);	//Signal
                        barcode.Add(strTmp);	//Power
                        barcode.Add(strTmp);	//EPC2Phy
                        barcode.Add(strBC[227]);//Reserved
                        barcode.Add(strTmp);

                        // Reading stops after the first matching line that has enough fields.
                        break;
                    }
                }
                i++;
            }
            srdSR.Close();
            for (int j = 0; j < barcode.Count; j++)
            {
                // Single quotes are stripped from every field of the record.
                barcode[j] = barcode[j].ToString().Replace("'", "");
            }
            alBarcode.Add(barcode);
        }

        /// <summary>
        /// A double click on the ATA grid passes the row's drive info and port info by reference,
        /// so changes made in the utility dialog land in the ATA arrays.
        /// </summary>
        private void flexATAPortInfo_DblClick(object sender, System.EventArgs e)
        {
            int iRow = flexATAPortInfo.Row;// portindex
            int iCol = flexATAPortInfo.Col;//check index
            int iColSel = flexATAPortInfo.ColSel;// select index

            ClickEvents_PortInfo(ref m_ATAHdd_info[iRow - 1], ref m_ATAPortInfoData[iRow - 1], 1, iRow, iCol, iColSel);
        }

        /// <summary>
        /// Same as the ATA click handler, with the SCSI arrays and type 2.
        /// </summary>
        private void flexSCSIPortInfo_ClickEvent(object sender, System.EventArgs e)
        {
            int nRow = flexSCSIPortInfo.Row, nPort = nRow - 1;
            int colSel = flexSCSIPortInfo.RowSel;
            int iColSel = flexSCSIPortInfo.ColSel;

            //------Main--------------
            StartSinglePort(ref m_SCSIRWTest[nPort], ref flexSCSIPortInfo, ref m_SCSIPort_sts[nPort],
                ref m_thrd_SCSITest[nPort], 2, nRow, ref m_thrd_SCSIAbort[nPort]);
        }

        /// <summary>
        /// Same as the ATA double click, with the SCSI arrays and model type 2.
        /// </summary>
        private void flexSCSIPortInfo_DblClick(object sender, System.EventArgs e)
        {
            int iRow = flexSCSIPortInfo.Row;// portindex
            int iCol = flexSCSIPortInfo.Col;//check index
            int iColSel = flexSCSIPortInfo.ColSel;// select index
            ClickEvents_PortInfo(ref m_SCSIHdd_info[iRow - 1], ref m_SCSIPortInfoData[iRow - 1], 2, iRow, iCol, iColSel);
        }
    }
}
