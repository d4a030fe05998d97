/*
 * Disables SMART error logging on a drive through Device Configuration Overlay commands and
 * records the outcome as a small status code in m_Hddinfo.bDisableErrLog. DisableSMARTErrorLogging
 * first rules out clipped drives. It then reads the configuration with Identify, clears one bit
 * and writes it back with Set, falling back to Restore when Set fails. Every command object
 * appends to the shared m_alCommandLIst, so the history accumulates across calls and is what
 * SaveBinaryLog stores and DecodeBinFile reads back.
 */
namespace NorteVex.ATATestSequence
{
    using NorteVex.ATACommands;
    using NorteVex.Common;
    using System;
    using System.IO;
    using System.Text;

    public sealed class ATASwitchSMARTErrorLogging : ATATests
    {
        public ATASwitchSMARTErrorLogging()
        {
        }

        public ATASwitchSMARTErrorLogging(ref NorteVexDirectIO.DirectIO diTest, ref Common.PortInfo ptAtaIO, ref HDDInfoStruct Hdd_info)
        {
            base.m_diTest = diTest;
            base.m_ptAtaIO = ptAtaIO;
            base.m_Hddinfo = Hdd_info;
            base.InitParam();
        }

        public ATASwitchSMARTErrorLogging(ref HDDInfoStruct Hdd_info)
        {
            base.m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// Always returns 0; the real outcome is the status code left in bDisableErrLog, which
        /// selects the message and is written to the log.
        /// </summary>
        public int ExcuteDisableSMARTErrorLogging()
        {
            int re_code = 0;
            this.DisableSMARTErrorLogging();
            base.m_strErrMsg.Append(this.GetDCOResultMessage(base.m_Hddinfo.bDisableErrLog));
            this.SaveBinaryLog();
            return re_code;
        }

        /// <summary>
        /// Issues Restore up to three times and stops at the first attempt that returns 0. The
        /// status is set to 3 only when all three attempts fail; on success it is left unchanged.
        /// </summary>
        public int EnableSMARTErrorLogging()
        {
            int re_code = 0;
            DeviceConfigurationRestore DCR = new DeviceConfigurationRestore(base.m_diTest, base.m_Hddinfo, ref base.m_alCommandLIst);
            for (int i = 0; i < 3; i++)
            {
                re_code = DCR.IssueCommand(base.m_ptAtaIO);
                if (re_code == 0)
                {
                    break;
                }
            }
            if (re_code != 0)
            {
                base.m_Hddinfo.bDisableErrLog = 3;
            }
            return re_code;
        }

        /// <summary>
        /// Status codes set here: 1 Set succeeded, 2 Identify failed, 3 Restore failed after a
        /// failed Set, 4 Set failed but Restore succeeded, 5 drive clipped. Returns the code of the
        /// last command issued.
        /// </summary>
        public int DisableSMARTErrorLogging()
        {
            int re_code = 0;
            bool disableFlg = false;
            // For product type 2 the native max address is compared with the recorded MaxLBA, and
            // a mismatch counts as clipped, so no configuration command is sent. If the read
            // itself fails, the Identify path runs anyway.
            if (base.m_Hddinfo.ProductType == 2)
            {
                ReadNaitiveMaxAddressExt cmdRD = new ReadNaitiveMaxAddressExt(base.m_diTest, base.m_Hddinfo, ref base.m_alCommandLIst);
                re_code = cmdRD.IssueCommand(base.m_ptAtaIO);
                if (re_code == 0)
                {
                    UInt64 ulRNMA = cmdRD.Get48bitLBAaddress(base.m_ptAtaIO);
                    if (base.m_Hddinfo.MaxLBA != ulRNMA)
                    {
                        disableFlg = true;
                    }
                }
            }
            if (!disableFlg)
            {
                DeviceConfigurationIdentify cmdDC = new DeviceConfigurationIdentify(base.m_diTest, base.m_Hddinfo, ref base.m_alCommandLIst);
                re_code = cmdDC.IssueCommand(base.m_ptAtaIO);
                if (re_code == 0)
                {
                    // Clears bit 10 (mask 0x0400) of word 7 and leaves every other word as read,
                    // so Set writes back the device's own configuration with only that bit
                    // changed.
                    cmdDC.uiBuffer[7] &= 0xfbff;
                    DeviceConfigurationSet DCS = new DeviceConfigurationSet(base.m_diTest, base.m_Hddinfo, ref base.m_alCommandLIst);
                    // At most two Set attempts. A failed Set is followed by Restore; if Restore
                    // succeeds the loop tries Set again, and a second failure leaves status 4. A
                    // failed Restore ends the loop with status 3.
                    for (int j = 0; j < 2; j++)
                    {
                        DCS.SetWriteBuffer(ref cmdDC.uiBuffer);
                        re_code = DCS.IssueCommand(base.m_ptAtaIO);
                        if (re_code != 0)
                        {
                            base.m_Hddinfo.bDisableErrLog = 4;
                            DeviceConfigurationRestore DCR = new DeviceConfigurationRestore(base.m_diTest, base.m_Hddinfo, ref base.m_alCommandLIst);
                            re_code = DCR.IssueCommand(base.m_ptAtaIO);
                            if (re_code != 0)
                            {
                                base.m_Hddinfo.bDisableErrLog = 3;
                                break;
                            }
                        }
                        else
                        {
                            base.m_Hddinfo.bDisableErrLog = 1;
                            break;
                        }
                    }
                }
                else
                {
                    base.m_Hddinfo.bDisableErrLog = 2;
                }
            }
            else
            {
                base.m_Hddinfo.bDisableErrLog = 5;
            }
            return re_code;
        }

        /// <summary>
        /// Status 1, and any code not listed, gives an empty builder; the failure cases add the
        /// last five commands of the history.
        /// </summary>
        public StringBuilder GetDCOResultMessage(byte bStatus)
        {
            StringBuilder str_result = new StringBuilder();
            switch (bStatus)
            {
                case 2:
                    str_result.Append("      Device Configuration Identify Failure...\r\n");
                    str_result.Append(this.GetCommandHistoryLast5());
                    break;

                case 3:
                    str_result.Append("      Device Configuration Restore Failure...\r\n");
                    str_result.Append(this.GetCommandHistoryLast5());
                    break;

                case 4:
                    str_result.Append("      Device Configuration Set Failure...\r\n");
                    str_result.Append(this.GetCommandHistoryLast5());
                    break;

                case 5:
                    str_result.Append("      This drive is clipped...\r\n");
                    break;
            }
            return str_result;
        }

        /// <summary>
        /// The header is first written with placeholder sizes and rewritten by SaveLogHeaderUpDate
        /// once the total size and header length are known, so this write order must match
        /// DecodeBinFile.
        /// </summary>
        public override void SaveBinaryLog()
        {
            uint revision = 0;
            Common.BinaryLogFile csvlog = new Common.BinaryLogFile();
            byte temp_prot_num = base.m_ptAtaIO.bPortNum;
            FileStream bs = (FileStream)csvlog.Open(base.m_Hddinfo, temp_prot_num, true);
            long fs_pos_hd = bs.Position;
            long remember_position = 0L;
            long length_head = 0x10L;
            csvlog.SaveLogHeader((uint) remember_position, (uint)OriginaterCode.DCOCommand, revision, (uint) length_head, bs);
            csvlog.WriteByte(base.m_Hddinfo.bDisableErrLog, bs);
            // The header length runs from the record start through the status byte; the command
            // count and history form the body.
            length_head = bs.Position - fs_pos_hd;
            csvlog.WriteUInt32((uint) base.m_alCommandLIst.Count, bs);
            for (int comand_number = 0; comand_number < base.m_alCommandLIst.Count; comand_number++)
            {
                byte[,] temp_bytes = (byte[,]) base.m_alCommandLIst[comand_number];
                csvlog.WriteByteOfTwoDimensions(temp_bytes, bs);
            }
            remember_position = bs.Position - fs_pos_hd;
            csvlog.SaveLogHeaderUpDate((uint) remember_position, (uint)OriginaterCode.DCOCommand, revision, (uint) length_head, bs);
            bs.Close();
        }

        /// <summary>
        /// Returns 1 without reading when fewer than uiSizeAll bytes remain. Otherwise it reads
        /// status, command count and entries in the order SaveBinaryLog writes them and appends
        /// them to the existing history; uiRev and uiSizeHead are not used.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint rslt = 0;
            Common.BinaryLogFile csvlog = new Common.BinaryLogFile();
            if ((fs.Length - fs.Position) >= uiSizeAll)
            {
                base.m_Hddinfo.bDisableErrLog = csvlog.ReadByte(fs);
                int Com_Counts = (int) csvlog.ReadUInt32(fs);
                for (int command_index = 0; command_index < Com_Counts; command_index++)
                {
                    byte[,] temp_bytes = csvlog.ReadByteOfTwoDimensions(fs);
                    base.m_alCommandLIst.Add(temp_bytes);
                }
                return rslt;
            }
            return 1;
        }
    }
}
