/*
 * Sends microcode images to the drive and reports the outcome as text appended to the caller's log
 * string, together with an integer code. Both download methods first check that the file's length
 * is a non-zero multiple of 512 bytes. They then pack each pair of bytes big-endian into one word
 * and issue DownloadMicroCode with the sector count. After that they soft-reset the drive and run
 * Identify to print the old and new model and firmware strings. DownLoadMobile also searches the
 * same folder for a matching .BDF file, may ask the user before going on without it, and downloads
 * that file after the main image. The remaining helpers answer naming-rule and customer-code
 * questions from the stored HDD info.
 */
using NorteVex.ATACommands;
using NorteVex.Common;
using System;
using System.Collections;


namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// 解析のファームウェアダウンロードクラス
    /// </summary>
    public sealed class BrilanixFirmWareDownLoad : ATABrilanixTests
    {
        #region contructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="aioVal">ダイレクトI/Oライブラリ(DirectIO.dll)クラス</param>
        /// <param name="ptAtaIO">ATA I/Oドライバ用のポート情報</param>
        /// <param name="Hddinfo">HDD情報</param>
        public BrilanixFirmWareDownLoad(NorteVexDirectIO.DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
        {
            // Unlike the other constructor, this one does not assign m_alCommandLIst.
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>コマンドラインのログを残したい場合に使うコンストラクタ</remarks>
        /// <param name="aioVal">ダイレクトI/Oライブラリ(DirectIO.dll)クラス</param>
        /// <param name="ptAtaIO">ATA I/Oドライバ用のポート情報</param>
        /// <param name="Hddinfo">HDD情報</param>
        /// <param name="alCommandList">指定したアレイリストに、コンストラクタ内で指定したコマンドのコマ
        /// ンドライン情報が発行するたびに格納されます。使う場合は画面表示の簡略化フラグは無効になります</param>
        public BrilanixFirmWareDownLoad(NorteVexDirectIO.DirectIO aioVal, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
        {
            m_diTest = aioVal;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            m_alCommandLIst = alCommandList;
        }
        #endregion contructor

        /// <summary>
        /// ダウン・ロードを行う。
        /// </summary>
        /// <param name="txtLog">記録用テキスト</param>
        /// <param name="Progress">実行状況プログレス用変数</param>
        /// <param name="FilePath">入力ファイルのパス</param>
        /// <returns>0:正常,10:ダウンロードコマンドエラー,11:ダウンロードコマンドエラー(アボート),20:Firmファイルが存在しない,21:ファイルが壊れている</returns>
        public int DownLoad(ref String txtLog, ref double Progress, String FilePath)
        {
            int iReturn = 0;
            // The existence check comes first, so a missing file returns ERR_FRM_NOTFOUND before
            // FileInfo reads its length.
            if (System.IO.File.Exists(FilePath) == false)
            {
                txtLog += ("      FirmWare File Not Found!!");
                return (int)ERROR.ERR_FRM_NOTFOUND;
            }
            System.IO.FileInfo fi = new System.IO.FileInfo(FilePath);
            // The image must be whole 512-byte sectors. For example, a 1,536-byte file passes as 3
            // sectors, while a 1,000-byte or empty file returns ERR_FRM_BROKEN.
            if ((fi.Length == 0) || (fi.Length % 512) != 0)
            {
                txtLog += ("      *********************************************\r\n");
                txtLog += ("      ***       This File is Broken !!          ***\r\n");
                txtLog += ("      *********************************************\r\n\r\n");
                return (int)ERROR.ERR_FRM_BROKEN;
            }
            Byte[] btContent = new Byte[fi.Length];
            // There is one entry per two file bytes, and each entry holds a 16-bit value.
            UInt32[] uiContent = new UInt32[fi.Length / 2];
            System.IO.FileStream fs = new System.IO.FileStream(FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
            btContent = br.ReadBytes((int)fi.Length);
            for (int i = 0; i < uiContent.Length; i++)
            {
                // Bytes are packed big-endian: file bytes 0x12 and 0x34 become the word 0x1234.
                uiContent[i] = (UInt32)btContent[i * 2] << 8;
                uiContent[i] += btContent[i * 2 + 1];
            }
            br.Close();
            fs.Close();
            // This is the sector count for the download command; the length check above makes the
            // division exact.
            int iSectors = (int)(fi.Length / 512);

            NorteVex.ATACommands.DownloadMicroCode cmd = new NorteVex.ATACommands.DownloadMicroCode(m_diTest, ref m_alCommandLIst);
            iReturn = cmd.IssueCommand(m_ptAtaIO, uiContent, iSectors);
            if (iReturn != (int)ERROR.NROMAL)
            {
                txtLog += ("      *********************************************\r\n");
                txtLog += ("      ***   MicroCode DownLoad Command Fail!    ***\r\n");
                txtLog += ("      *********************************************\r\n");
                // A command result of 2 maps to the aborted-download code, and any other non-zero
                // result maps to the general download error.
                if (iReturn == 2)
                {
                    return (int)ERROR.ERR_FRM_DL_ABORTED_COMMAND; // Abort
                }
                else
                {
                    return (int)ERROR.ERR_FRM_DL_COMMAND;
                }
            }
            // The reset result is not checked; the Identify that follows decides success.
            NorteVex.ATACommands.SoftReset sr = new NorteVex.ATACommands.SoftReset(m_diTest);
            sr.IssueCommand(m_ptAtaIO);

            NorteVex.ATACommands.ATAIdentify ai = new NorteVex.ATACommands.ATAIdentify(m_diTest, ref m_alCommandLIst);
            // Identify after the reset reports the model and firmware strings the drive gives
            // after the download.
            iReturn = ai.IssueCommand(m_ptAtaIO);
            if (iReturn == (int)ERROR.NROMAL)
            {
                txtLog += ("      *********************************************\r\n");
                txtLog += ("      ***     MicroCode Update Completed !!     ***\r\n");
                txtLog += ("      *********************************************\r\n" + "      \r\n");
                txtLog += ("      OLD MODEL ID     :" + m_Hddinfo.ModelName + "\r\n");
                txtLog += ("      NEW MODEL ID     :" + ai.strModel.Trim() + "\r\n");
                // The old values come from the HDD info passed at construction, so they show what
                // was known about the drive before this download.
                txtLog += ("      OLD Microcode    :" + m_Hddinfo.FWRev + m_Hddinfo.FWMinorRev + "\r\n");
                txtLog += ("      NEW Microcode    :" + ai.strFirmware.Trim() + ai.strFirmwareMinor.Trim() + "\r\n");
            }
            else
            {
                // If Identify fails after a successful download, this method still returns the
                // download-command error code.
                return ((int)ERROR.ERR_FRM_DL_COMMAND);
            }

            return (int)ERROR.NROMAL;
        }

        /// <summary>
        /// モバイルコンフィグのダウン・ロードを行う。
        /// </summary>
        /// <param name="txtLog">記録用テキスト</param>
        /// <param name="Progress">実行状況プログレス用変数</param>
        /// <param name="FilePath">入力ファイルのパス</param>
        /// <param name="bBoxShow">確認ダイアログの表示フラグ</param>
        /// <returns>0:正常,10:ダウンロードコマンドエラー,11:ダウンロードコマンドエラー(アボート),20:Firmファイルが存在しない,21:ファイルが壊れている</returns>        
        public int DownLoadMobile(ref String txtLog, ref double Progress, String FilePath, bool bBoxShow)
        {
            // FilePath is the main image. An optional .BDF companion, found by name below, is sent
            // after it.
            int iReturn = (int)ERROR.NROMAL;
            String strBd_bdr = FilePath;
            String strBdf = "";
            bool bRomUpdateNeeded = false;

            // A missing main image stops the method before the folder is scanned or any command is
            // sent.
            if (System.IO.File.Exists(strBd_bdr) == false)
            {
                txtLog += ("      *********************************************\r\n");
                txtLog += ("      ***       Firmware File Not Found!!       ***\r\n");
                txtLog += ("      *********************************************\r\n" + "\r\n");
                return (int)ERROR.ERR_FRM_NOTFOUND;
            }

            // Each file in the image's folder is checked for the .BDF extension, and only the
            // first name match is used.
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.IO.Path.GetDirectoryName(strBd_bdr));
            foreach (System.IO.FileInfo f in di.GetFiles())
            {
                String fname = f.ToString();
                if (System.IO.Path.GetExtension(fname) == ".BDF") // (*.BDF)
                {
                    // The match uses characters 0 and 1 and characters 3 to 7 of the base name, so
                    // character 2 can differ. A base name shorter than 8 characters is not matched.
                    // Extensions are compared with case, so ".bdf" is not found.
                    if (System.IO.Path.GetFileNameWithoutExtension(strBd_bdr).Length >= 8 && fname.Length >= 8 &&
                        System.IO.Path.GetFileNameWithoutExtension(strBd_bdr).Substring(0, 2) == fname.Substring(0, 2) &&
                        System.IO.Path.GetFileNameWithoutExtension(strBd_bdr).Substring(3, 5) == fname.Substring(3, 5))
                    {
                        // strBdf is set only on a match; the existence test below turns that into
                        // the flag that decides whether a second download happens.
                        strBdf = System.IO.Path.GetDirectoryName(strBd_bdr) + "\\" + f;
                        break;	// 該当ファイルが見つかったら抜ける
                    }
                }
            }

            bRomUpdateNeeded = System.IO.File.Exists(strBdf);	// 書き換えプログラム更新必要フラグ

            //.BD, .BC, .BBX以外の場合のみ確認ダイアログを表示する
            if (bRomUpdateNeeded == false)
            {
                // The question is asked only when bBoxShow is true. Answering No returns 2 before
                // anything is sent to the drive. Answering Yes, or having the dialog suppressed,
                // continues with the main image only. Extensions here are compared with case, so
                // ".bd" is not treated like ".BD".
                if (bBoxShow
                            && (System.IO.Path.GetExtension(FilePath) != ".BD")
                            && (System.IO.Path.GetExtension(FilePath) != ".BC")
                            && (System.IO.Path.GetExtension(FilePath) != ".BBX")
                            && System.Windows.Forms.DialogResult.No == System.Windows.Forms.MessageBox.Show(
                                                ".BDF file was not found !!\r\nROM code is not updated.\r\n"
                                                + "Do you continue Firmware update ?", "MicroCode Updata",
                                                System.Windows.Forms.MessageBoxButtons.YesNo,
                                                System.Windows.Forms.MessageBoxIcon.Question,
                                                System.Windows.Forms.MessageBoxDefaultButton.Button1))
                {
                    txtLog += ("      *********************************************\r\n");
                    txtLog += ("      ***      Firmware update was canceled.    ***\r\n");
                    txtLog += ("      *********************************************\r\n" + "\r\n");
                    return 2;
                }
            }

            //BD_BDRダウンロード処理 -------------------------------------------------
            {
                // The main image is validated and sent exactly as in DownLoad; a bad length
                // returns ERR_FRM_BROKEN before any command is issued.
                System.IO.FileInfo fi = new System.IO.FileInfo(strBd_bdr);
                if ((fi.Length == 0) || (fi.Length % 512) != 0)
                {
                    txtLog += ("      *********************************************\r\n");
                    txtLog += ("      ***       .BDR File is Broken !!          ***\r\n");
                    txtLog += ("      *********************************************\r\n" + "\r\n");
                    return (int)ERROR.ERR_FRM_BROKEN;
                }
                byte[] btContent = new byte[fi.Length];
                uint[] uiContent = new uint[fi.Length / 2];
                System.IO.FileStream fs = new System.IO.FileStream(strBd_bdr, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                btContent = br.ReadBytes((int)fi.Length);
                for (int i = 0; i < uiContent.Length; i++)
                {
                    // This uses the same big-endian packing as DownLoad: bytes 0x12 and 0x34 give
                    // 0x1234.
                    uiContent[i] = (uint)btContent[i * 2] << 8;
                    uiContent[i] += btContent[i * 2 + 1];
                }
                br.Close();
                fs.Close();

                int iSectors = (int)(fi.Length / 512);

                NorteVex.ATACommands.DownloadMicroCode cmd = new NorteVex.ATACommands.DownloadMicroCode(m_diTest, ref m_alCommandLIst);
                iReturn = cmd.IssueCommand(m_ptAtaIO, uiContent, iSectors);
                if (iReturn != (int)ERROR.NROMAL)
                {
                    txtLog += ("      *********************************************\r\n");
                    txtLog += ("      ***   MicroCode DownLoad Command Fail!    ***\r\n");
                    txtLog += ("      *********************************************\r\n");
                    // A result of 2 maps to the aborted code, and any other failure maps to the
                    // general download error; the companion file is then not sent.
                    if (iReturn == 2)
                    {
                        return (int)ERROR.ERR_FRM_DL_ABORTED_COMMAND; // Abort
                    }
                    else
                    {
                        return (int)ERROR.ERR_FRM_DL_COMMAND;
                    }
                }
                //BD_BDR処理 -----------------------------------------------------------

                //BDFダウンロード処理--------------------------------------------------
                if (bRomUpdateNeeded == true)
                {

                    // The companion goes through the same checks but uses its own return codes: 22
                    // for a bad length, 13 for an aborted command and 12 for other failures.
                    System.IO.FileInfo fi2 = new System.IO.FileInfo(strBdf);
                    if ((fi2.Length == 0) || (fi2.Length % 512) != 0)
                    {
                        txtLog += ("      *********************************************\r\n");
                        txtLog += ("      ***       .BDF File is Broken !!          ***\r\n");
                        txtLog += ("      *********************************************\r\n" + "\r\n");
                        return 22;
                    }
                    byte[] btContent2 = new byte[fi2.Length];
                    uint[] uiContent2 = new uint[fi2.Length / 2];
                    System.IO.FileStream fs2 = new System.IO.FileStream(strBdf, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.BinaryReader br2 = new System.IO.BinaryReader(fs2);
                    btContent2 = br2.ReadBytes((int)fi2.Length);
                    for (int i = 0; i < uiContent2.Length; i++)
                    {
                        uiContent2[i] = (uint)btContent2[i * 2] << 8;
                        uiContent2[i] += btContent2[i * 2 + 1];
                    }
                    br2.Close();
                    fs2.Close();

                    int iSectors2 = (int)(fi2.Length / 512);

                    // This second download is issued only after the main image was accepted, so
                    // when it fails the main image has already been sent.
                    NorteVex.ATACommands.DownloadMicroCode cmd2 = new NorteVex.ATACommands.DownloadMicroCode(m_diTest, ref m_alCommandLIst);
                    iReturn = cmd2.IssueCommand(m_ptAtaIO, uiContent2, iSectors2);
                    if (iReturn != (int)ERROR.NROMAL)
                    {
                        txtLog += ("      *********************************************\r\n");
                        txtLog += ("      ***         ROM Code Update Fail!         ***\r\n");
                        txtLog += ("      *********************************************\r\n");
                        if (iReturn == 2)
                        {
                            // Abort
                            return 13;
                        }
                        else
                        {
                            return 12;
                        }
                    }
                }		// 書き換えプログラム更新必要フラグ
                // The reset and Identify run whether or not a companion file was downloaded.
                NorteVex.ATACommands.SoftReset srs = new NorteVex.ATACommands.SoftReset(m_diTest);
                srs.IssueCommand(m_ptAtaIO);

                NorteVex.ATACommands.ATAIdentify ai = new NorteVex.ATACommands.ATAIdentify(m_diTest, ref m_alCommandLIst);
                iReturn = ai.IssueCommand(m_ptAtaIO);
                // An Identify failure is not returned directly, because iReturn is overwritten by
                // the branch below.
                if (iReturn == (int)ERROR.NROMAL)
                {
                    txtLog += ("      *********************************************\r\n");
                    txtLog += ("      ***     MicroCode Update Completed !!     ***\r\n");
                    txtLog += ("      *********************************************\r\n" + "      \r\n");
                    txtLog += ("      OLD MODEL ID     :" + m_Hddinfo.ModelName + "\r\n");
                    txtLog += ("      NEW MODEL ID     :" + ai.strModel.Trim() + "\r\n");
                    // Any NUL characters in the minor revision strings are shown as spaces in the
                    // log.
                    txtLog += ("      OLD Microcode    :" + m_Hddinfo.FWRev + m_Hddinfo.FWMinorRev.Trim().Replace("\0", " ") + "\r\n");
                    txtLog += ("      NEW Microcode    :" + ai.strFirmware.Trim() + ai.strFirmwareMinor.Trim().Replace("\0", " ") + "\r\n");
                }
                // The final result is 0 when a companion was downloaded or the image is .BD or
                // .BC, and 1 otherwise, even after a successful Identify. For example, a .BBX
                // image with no companion ends with 1.
                if (bRomUpdateNeeded == true)
                {
                    iReturn = (int)ERROR.NROMAL;
                }
                else if (System.IO.Path.GetExtension(FilePath) == ".BD" || System.IO.Path.GetExtension(FilePath) == ".BC")
                {
                    iReturn = (int)ERROR.NROMAL;
                }
                else
                {
                    iReturn = 1;
                }
            }
            return iReturn;
        }

        public int FirmWareCheck(string FWRev, ref string strFilePath)
        {
            int iReturn = (int)ERROR.NROMAL;
            
            return iReturn;
        }

        /// <summary>
        /// モデルタイプが移行済機種のものであるかを確認します。
        /// </summary>
        /// <returns>旧命名規定であればTrue、新命名規定ならFalse</returns>
        public bool IsOldNamingRule()
        {
            // The result is true for exactly eight ModelType values, and false for every other
            // value.
            if (m_Hddinfo.ModelType == 9
                || m_Hddinfo.ModelType == 13
                || m_Hddinfo.ModelType == 15
                || m_Hddinfo.ModelType == 16
                || m_Hddinfo.ModelType == 7
                || m_Hddinfo.ModelType == 14
                || m_Hddinfo.ModelType == 17
                || m_Hddinfo.ModelType == 8
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// FirmwareをDLしたい場合に文字列を変化させても良いかを判定します。
        /// </summary>
        /// <param name="sCustomerID"></param>
        /// <returns></returns>
        public bool IsChangeableCustomer(string sCustomerID)
        {
            // The default is true, so customer codes not listed here are always changeable. Q and
            // H are also changeable under the new naming rule.
            bool ischangeable = true;
            switch (sCustomerID)
            {
                case "G":
                case "I":
                case "F":
                case "D":
                case "W":
                    // The code is compared with the second character of FWMinorRev. For example,
                    // with FWMinorRev "1G", "G" stays changeable while "I" gives false. FWMinorRev
                    // must have at least two characters, or Substring throws.
                    if (sCustomerID != m_Hddinfo.FWMinorRev.Substring(1, 1)) ischangeable = false;
                    break;
                case "Q":
                case "H":
                    // Q and H are checked against the firmware's customer character only when
                    // IsOldNamingRule returns true.
                    if (IsOldNamingRule())
                    {
                        if (sCustomerID != m_Hddinfo.FWMinorRev.Substring(1, 1)) ischangeable = false;
                    }
                    break;
            }
            return ischangeable;
        }
    }
}
