/*
 * Downloads a firmware image to a drive through bootloader commands, and finds the image file to
 * send. FirmWareCheck picks one .BIN file from the FirmWare folder under the application
 * directory, matched by parts of a revision string, and returns its path for DownLoad. DownLoad
 * starts the bootloader and then sends the image in 256-byte blocks, from its end back to offset
 * zero. Each block is wrapped with an address header and a checksum, and the task file is read
 * after each block to decide whether to go on, retry or stop. The constructor keeps the I/O
 * object, port and drive info in base-class fields that each command here uses.
 */
namespace NorteVex.ATAQualenixTestSequence
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    public sealed class QualenixFirmWareDownLoad : ATAQualenixTests
    {
        public QualenixFirmWareDownLoad(NorteVexDirectIO.DirectIO aioVal, Common.PortInfo ptAtaIO, Common.HDDInfoStruct Hddinfo)
        {
            this.m_diTest = aioVal;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hddinfo;
        }

        /// <summary>
        /// Returns 0 or the last issue-command status on success, 20 when the file is missing, and
        /// 10 on bootloader failure or on a device error code reported after the transfer; txtLog
        /// gets the matching message.
        /// </summary>
        public int DownLoad(ref string txtLog, ref double Progress, string FilePath)
        {
            int iVender_Status = 0;
            bool isFirstBlock = true;
            // Offset of the last image byte, so the image is 0x34000 (212992) bytes and blocks are
            // sent from the top down.
            uint uiLBA = 0x33fff;
            byte[] TaskFileOutPut = new byte[8];
            byte[] DataPattern = new byte[(int)(uiLBA + 1)];
            uint[] DeviceControlBlock = new uint[0x100];
            ATAQualenixCommands.QualenixDownloadMicroCode code = new ATAQualenixCommands.QualenixDownloadMicroCode(this.m_diTest, ref this.m_alCommandLIst);
            iVender_Status = code.BootLoaderStart(this.m_ptAtaIO);
            if (iVender_Status == 0)
            {
                code.ReadTaskFile(this.m_ptAtaIO, ref TaskFileOutPut);
                // The download only begins when bit 0x40 of task-file byte 7 is set after the
                // bootloader start.
                if ((TaskFileOutPut[7] & 0x40) == 0x40)
                {
                    if ((FilePath == "") || !File.Exists(FilePath))
                    {
                        txtLog = txtLog + "      FirmWare File Not Found!!";
                        return 20;
                    }
                    FileStream input = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
                    DataPattern = new BinaryReader(input).ReadBytes(((int)uiLBA) + 1);
                    // Start of the last 256-byte block: 0x33fff - 0x100 + 1 = 0x33f00.
                    uint uiBlockAddress = (uiLBA - 0x100) + 1;
                    uint uiRetryCount = 0;
                    while (true)
                    {
                        // uiLBA starts at 0x33fff (212991), so progress begins at 0 and climbs
                        // toward 1 as uiLBA drops by 0x100 per block.
                        Progress = 1.0 - (uiLBA / 212991.0);
                        DeviceControlBlock[0] = 0x3a00;
                        // Word 0 holds 0x3a00 plus address bits 16-23, word 1 the low 16 bits; for
                        // 0x33f00 that is 0x3a03 and 0x3f00.
                        DeviceControlBlock[0] = DeviceControlBlock[0] + ((uiBlockAddress >> 0x10) & 0xff);
                        DeviceControlBlock[1] = uiBlockAddress & 0xffff;
                        for (int i = 0; i < 0x80; i++)
                        {
                            // Words 2..129 carry the block's 256 bytes as 128 big-endian words,
                            // high byte first.
                            DeviceControlBlock[i + 2] = ((uint)DataPattern[(uiBlockAddress + (i * 2))]) << 8;
                            DeviceControlBlock[i + 2] = DeviceControlBlock[i + 2] + DataPattern[(uiBlockAddress + ((i * 2) + 1))];
                        }
                        uint uiCheckSum = 0;
                        // Adds the high and low byte of header and data words 0..129, then stores
                        // the 32-bit sum split across words 130 and 131.
                        for (int j = 0; j < 130; j++)
                        {
                            uiCheckSum += DeviceControlBlock[j] >> 8;
                            uiCheckSum += DeviceControlBlock[j] & 0xff;
                        }
                        DeviceControlBlock[130] = uiCheckSum >> 0x10;
                        DeviceControlBlock[131] = uiCheckSum & 0xffff;
                        // Clears words 132..255, so the 256-word buffer is fully defined.
                        for (int k = 0; k < 0x7c; k++)
                        {
                            DeviceControlBlock[k + 0x84] = 0;
                        }
                        // Model type 0xd uses a separate issue command; both get the first-block
                        // flag.
                        if (this.m_Hddinfo.ModelType == 0xd)
                        {
                            iVender_Status = code.IVDRIssueCommand(this.m_ptAtaIO, DeviceControlBlock, isFirstBlock);
                        }
                        else
                        {
                            iVender_Status = code.IssueCommand(this.m_ptAtaIO, DeviceControlBlock, isFirstBlock);
                        }
                        code.ReadTaskFile(this.m_ptAtaIO, ref TaskFileOutPut);
                        // On an error bit the drive is soft-reset and the whole image restarts
                        // from the top block; a second error ends the loop.
                        if ((TaskFileOutPut[7] & 1) == 1)
                        {
                            if (uiRetryCount >= 1)
                            {
                                break;
                            }
                            ATACommands.SoftReset reset = new ATACommands.SoftReset(this.m_diTest);
                            reset.IssueCommand(this.m_ptAtaIO);
                            uiLBA = 0x33fff;
                            uiBlockAddress = (uiLBA - 0x100) + 1;
                            isFirstBlock = true;
                            uiRetryCount++;
                        }
                        else
                        {
                            isFirstBlock = false;
                            DeviceControlBlock = null;
                            DeviceControlBlock = new uint[0x100];
                            // Stops when byte 7 reads exactly 0x80 or after the block at address 0
                            // (uiLBA 0xff) is accepted.
                            if ((TaskFileOutPut[7] == 0x80) || (uiBlockAddress == 0))
                            {
                                break;
                            }
                            uiLBA -= 0x100;
                            uiBlockAddress = (uiLBA - 0x100) + 1;
                        }
                    }
                    input.Close();
                    // Status 0x51 or 0x53 means the device reported a failure, with its cause as a
                    // bit code in byte 1.
                    if ((TaskFileOutPut[7] == 0x51) || (TaskFileOutPut[7] == 0x53))
                    {
                        switch (TaskFileOutPut[1])
                        {
                            case 1:
                                txtLog = txtLog + "      START MARK Not Found";
                                break;
                            case 2:
                                txtLog = txtLog + "      CheckSum Error";
                                break;
                            case 4:
                                txtLog = txtLog + "      Command Error";
                                break;
                            case 8:
                                txtLog = txtLog + "      Verify Check Error ( write error of Flash ROM )";
                                break;
                            case 0x10:
                                txtLog = txtLog + "      Loader Rev Error";
                                break;
                            case 0x20:
                                txtLog = txtLog + "      Verify Check Error ( initialize error of Flash ROM )";
                                break;
                        }
                        iVender_Status = 10;
                        txtLog = txtLog + "\r\n";
                    }
                    return iVender_Status;
                }
                txtLog = txtLog + "      BootLoader starting failure\r\n";
                return 10;
            }
            txtLog = txtLog + "      BootLoader Command failure\r\n";
            return 10;
        }

        public int FirmWareCheck(string FWRev, ref string strFilePath)
        {
            int iResult = 0;
            // FWRev needs at least 8 characters; characters 2-3 and 6-7 form the prefix, so
            // "ABCDEFGH" gives "CDGH*.BIN".
            string searchPattern = FWRev.Substring(2, 2) + FWRev.Substring(6, 2) + "*.BIN";
            // The trailing backslash makes Directory resolve to the FirmWare folder itself.
            FileInfo backupPath = new FileInfo(Application.StartupPath + @"\FirmWare" + @"\");
            FileInfo[] source = new FileInfo[0];
            source = backupPath.Directory.GetFiles(searchPattern);
            // Returns 0 with the path only for exactly one match; no match gives 2 and several
            // give 1, leaving strFilePath unchanged.
            if (source.Length == 1)
            {
                iResult = 0;
                strFilePath = source[0].FullName;
                return iResult;
            }
            if (source.Length == 0)
            {
                iResult = 2;
                return iResult;
            }
            if (source.Length > 1)
            {
                iResult = 1;
                return iResult;
            }
            return iResult;
        }
    }
}
