using NorteVex.Common;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace NorteVex.BLBViewForms
{
    public partial class BLBViewForm : Form
    {
        /// <summary>
        /// Writes a comma-separated report of channel parameters (bCHNLDump) followed by the
        /// altitude-sensing log (bTFCFADump) to a file the user picks. Either dump may be null or
        /// empty; each then adds a one-line note instead of its section, and the other section is
        /// still written.
        /// </summary>
        private void Decode_TFCFA_Gen1(byte[] bCHNLDump, byte[] bTFCFADump)
        {
            string serialNo = m_Hddinfo.SerialNo;
            // Only the last 8 characters of the serial number are kept, for both the default file
            // name and the report rows. For example, a 10-character serial loses its first 2
            // characters.
            if (serialNo.Length > 8)
            {
                serialNo = serialNo.Substring(serialNo.Length - 8, 8);
            }
            string fileName = m_BLBRootPath;
            this.saveFileDialog1.Filter = "tfc files (*.TFC)|*.TFC|All files (*.*)|*.*";
            this.saveFileDialog1.DefaultExt = ".TFC";
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.FileName = fileName + @"\" + serialNo + ".TFC";
            // Cancelling the dialog returns before the StreamWriter exists, so nothing is created
            // or overwritten.
            if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                fileName = this.saveFileDialog1.FileName;
            }
            else
            {
                return;
            }
            StringBuilder stringBuilder = new StringBuilder();
            // With append set to false, an existing file of the same name is overwritten, not
            // extended.
            StreamWriter streamWriter = new StreamWriter(fileName, false);
            if ((bCHNLDump == null) || (bCHNLDump.Length == 0))
            {
                stringBuilder.Append("Channel Parameters were not dumped this BLB file...\r\n");
                streamWriter.Write(stringBuilder);
                stringBuilder = new StringBuilder();
            }
            else
            {
                // The channel dump is read as back-to-back tables, each 4 heads (num3) by 13 zones
                // (num4). Every later base offset is derived from the one before it, so changing
                // num, num3 or num4 moves all of the tables after it.
                uint num = 0x20ea;
                uint num2 = 0x2602;
                byte num3 = 4;
                byte num4 = 13;
                ushort[] numArray = new ushort[num3];
                stringBuilder.Append("-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n");
                stringBuilder.Append("serial '" + serialNo + "' of revision '" + m_Hddinfo.TrueFWRev + "'\r\n");
                stringBuilder.Append("-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n");
                stringBuilder.Append("item,hd,zn0,zn1,zn2,zn3,zn4,zn5,zn6,zn7,zn8,zn9,zn10,zn11,zn12\r\n");
                for (byte i = 0; i < num3; i = (byte)(i + 1))
                {
                    stringBuilder.Append("tdp_rd," + i.ToString());
                    for (byte j = 0; j < num4; j = (byte)(j + 1))
                    {
                        // These are one-byte entries, row-major per head. For example, head 1,
                        // zone 0 is at 0x20EA + 13 = 8439.
                        uint index = (uint)((num + j) + (num4 * i));
                        ushort num7 = bCHNLDump[index];
                        // The value of the last zone for each head is kept in numArray.
                        if (j == (num4 - 1))
                        {
                            numArray[i] = num7;
                        }
                        stringBuilder.Append("," + num7.ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                // This skips the 52 bytes of tdp_rd, so tdp_wr starts at 8478. tdp_ph follows at
                // 8530.
                uint num8 = (uint)(num + (num4 * num3));
                for (byte k = 0; k < num3; k = (byte)(k + 1))
                {
                    stringBuilder.Append("tdp_wr," + k.ToString());
                    for (byte m = 0; m < num4; m = (byte)(m + 1))
                    {
                        stringBuilder.Append("," + bCHNLDump[(int)(num8 + m + (num4 * k))]);
                    }
                    stringBuilder.Append("\r\n");
                }
                uint num11 = (uint)(num8 + (num4 * num3));
                for (byte n = 0; n < num3; n = (byte)(n + 1))
                {
                    stringBuilder.Append("tdp_ph," + n.ToString());
                    for (byte num13 = 0; num13 < num4; num13 = (byte)(num13 + 1))
                    {
                        stringBuilder.Append("," + bCHNLDump[(int)(num11 + num13 + (num4 * n))]);
                    }
                    stringBuilder.Append("\r\n");
                }
                stringBuilder.Append("item,hd,zn0,zn1,zn2,zn3,zn4,zn5,zn6,zn7,zn8,zn9,zn10,zn11,zn12\r\n");
                // The tfcc_eff table starts at 8582. From here on the per-zone entries are 2 bytes
                // wide, so each head's row spans 26 bytes and the zone index steps by 2.
                uint num14 = (uint)(num11 + (num4 * num3));
                for (byte num15 = 0; num15 < num3; num15 = (byte)(num15 + 1))
                {
                    stringBuilder.Append("tfcc_eff," + num15.ToString());
                    for (byte num16 = 0; num16 < (num4 * 2); num16 = (byte)(num16 + 2))
                    {
                        // The & 0xffff keeps the offset within 16 bits. With 4 heads and 13 zones,
                        // the offsets stay well below that limit.
                        uint num17 = ((uint)((num14 + num16) + ((num4 * num15) * 2))) & 0xffff;
                        stringBuilder.Append("," + ((ushort)uiBufferXferData(bCHNLDump, num17, 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                // The next table is placed 6 times the 52-byte head-by-zone count past tfcc_eff,
                // at 8582 + 312 = 8894, not directly after tfcc_eff's 104 bytes.
                uint num18 = (uint)(num14 + ((num4 * num3) * 6));
                for (byte num19 = 0; num19 < num3; num19 = (byte)(num19 + 1))
                {
                    stringBuilder.Append("tfcc_kgrad0," + num19.ToString());
                    for (byte num20 = 0; num20 < (num4 * 2); num20 = (byte)(num20 + 2))
                    {
                        uint num21 = ((uint)((num18 + num20) + ((num4 * num19) * 2))) & 0xffff;
                        // This cast to short shows the 2-byte value as signed. The ushort casts
                        // elsewhere show it as unsigned.
                        stringBuilder.Append("," + ((short)uiBufferXferData(bCHNLDump, num21, 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                // Each 2-byte table is 104 bytes long. k_slope starts at 8998, k_comp at 9102 and
                // tfcc_comp_rd at 9206.
                uint num22 = (uint)(num18 + ((num4 * num3) * 2));
                for (byte num23 = 0; num23 < num3; num23 = (byte)(num23 + 1))
                {
                    stringBuilder.Append("tfcc_k_slope," + num23.ToString());
                    for (byte num24 = 0; num24 < (num4 * 2); num24 = (byte)(num24 + 2))
                    {
                        uint num25 = ((uint)((num22 + num24) + ((num4 * num23) * 2))) & 0xffff;
                        stringBuilder.Append("," + ((short)uiBufferXferData(bCHNLDump, num25, 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                uint num26 = (uint)(num22 + ((num4 * num3) * 2));
                for (byte num27 = 0; num27 < num3; num27 = (byte)(num27 + 1))
                {
                    stringBuilder.Append("tfcc_k_comp," + num27.ToString());
                    for (byte num28 = 0; num28 < (num4 * 2); num28 = (byte)(num28 + 2))
                    {
                        uint num29 = ((uint)((num26 + num28) + ((num4 * num27) * 2))) & 0xffff;
                        stringBuilder.Append("," + ((short)uiBufferXferData(bCHNLDump, num29, 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                // The comp tables reserve 26 bytes per head but only read its first 2 bytes, one
                // for each of the two columns (LT and HT).
                stringBuilder.Append("item, hd, LT, HT\r\n");
                uint num30 = (uint)(num26 + ((num4 * num3) * 2));
                for (byte num31 = 0; num31 < num3; num31 = (byte)(num31 + 1))
                {
                    stringBuilder.Append("tfcc_comp_rd," + num31.ToString());
                    uint num32 = ((uint)(num30 + ((num4 * num31) * 2))) & 0xffff;
                    // Each column is a single byte, widened to short. It is never sign-extended
                    // from a byte, so the printed values range from 0 to 255.
                    stringBuilder.Append("," + ((short)bCHNLDump[(int)num32]).ToString());
                    stringBuilder.Append("," + ((short)bCHNLDump[(int)(num32 + 1)]).ToString());
                    stringBuilder.Append("\r\n");
                }
                uint num33 = (uint)(num30 + ((num4 * num3) * 2));
                for (byte num34 = 0; num34 < num3; num34 = (byte)(num34 + 1))
                {
                    stringBuilder.Append("tfcc_comp_wr," + num34.ToString());
                    uint num35 = ((uint)(num33 + ((num4 * num34) * 2))) & 0xffff;
                    stringBuilder.Append("," + ((short)bCHNLDump[(int)num35]).ToString());
                    stringBuilder.Append("," + ((short)bCHNLDump[(int)(num35 + 1)]).ToString());
                    stringBuilder.Append("\r\n");
                }
                uint num36 = (uint)(num33 + ((num4 * num3) * 2));
                for (byte num37 = 0; num37 < num3; num37 = (byte)(num37 + 1))
                {
                    stringBuilder.Append("tfcc_comp_ph," + num37.ToString());
                    uint num38 = ((uint)(num36 + ((num4 * num37) * 2))) & 0xffff;
                    stringBuilder.Append("," + ((ushort)bCHNLDump[(int)num38]).ToString());
                    stringBuilder.Append("," + ((ushort)bCHNLDump[(int)(num38 + 1)]).ToString());
                    stringBuilder.Append("\r\n");
                }
                // nt and ht are two single bytes at 9518. They sit directly after the three
                // 104-byte comp tables (9206 + 3 × 104).
                uint num39 = (uint)(num36 + ((num4 * num3) * 2));
                stringBuilder.Append("item, val\r\n");
                stringBuilder.Append("nt," + ((short)bCHNLDump[(int)num39]).ToString() + "\r\n");
                stringBuilder.Append("ht," + ((short)bCHNLDump[(int)(num39 + 1)]).ToString() + "\r\n");
                stringBuilder.Append("item,hd,zn0,zn1,zn2,zn3,zn4,zn5,zn6,zn7,zn8,zn9,zn10,zn11,zn12\r\n");
                // tfcc_pb starts right after nt and ht, at 9520. tfcc_pb_wr starts at 9624 and
                // tfcc_flag at 9728.
                uint num40 = num39 + 2;
                for (byte num41 = 0; num41 < num3; num41 = (byte)(num41 + 1))
                {
                    stringBuilder.Append("tfcc_pb," + num41.ToString());
                    for (byte num42 = 0; num42 < (num4 * 2); num42 = (byte)(num42 + 2))
                    {
                        stringBuilder.Append("," + ((ushort)uiBufferXferData(bCHNLDump, (uint)(((num40 + num42) + ((num4 * num41) * 2)) & 0xffff), 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                uint num43 = (uint)(num40 + ((num4 * num3) * 2));
                for (byte num44 = 0; num44 < num3; num44 = (byte)(num44 + 1))
                {
                    stringBuilder.Append("tfcc_pb_wr," + num44.ToString());
                    for (byte num45 = 0; num45 < (num4 * 2); num45 = (byte)(num45 + 2))
                    {
                        stringBuilder.Append("," + ((ushort)uiBufferXferData(bCHNLDump, (uint)(((num43 + num45) + ((num4 * num44) * 2))) & 0xffff, 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                uint num46 = (uint)(num43 + ((num4 * num3) * 2));
                // The flag words are printed as 4 hex digits. The rows that follow are printed as
                // decimal.
                stringBuilder.Append("tfcc_flag," + ((ushort)uiBufferXferData(bCHNLDump, num46, 2)).ToString("X4") + " \r\n");
                // The altitude-sensing parameters are located from the fixed base num2 (0x2602),
                // not from the running offset chain above.
                stringBuilder.Append("altsens_flag," + ((ushort)uiBufferXferData(bCHNLDump, num2, 2)).ToString("X4") + " \r\n");
                stringBuilder.Append("as_head," + ((ushort)uiBufferXferData(bCHNLDump, (uint)(num2 + 2), 2)).ToString("X4") + " \r\n");
                uint pos = num2 + 4;
                // as_cyl is the only 4-byte field here. It is printed as returned, without a cast.
                stringBuilder.Append("as_cyl," + uiBufferXferData(bCHNLDump, pos, 4) + "\r\n");
                pos = num2 + 0x10;
                stringBuilder.Append("as_cnt," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                // From this point, every offset below is taken relative to num2 - 2. For example,
                // as_HAcriteria is read at 0x2600 + 20.
                num2 -= 2;
                pos = num2 + 20;
                stringBuilder.Append("as_HAcriteria," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x16;
                stringBuilder.Append("ascc_Bcriteria," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x18;
                stringBuilder.Append("ascc_idplus," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x1c;
                stringBuilder.Append("ascc_meas_revo," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 30;
                stringBuilder.Append("ascc_push," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x20;
                stringBuilder.Append("ascc_wait," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x22;
                stringBuilder.Append("as_kcomp_coef," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x24;
                stringBuilder.Append("as_eff_adj_A," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x26;
                stringBuilder.Append("as_eff_adj_B," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + ",\r\n");
                pos = num2 + 40;
                // There is one 2-byte value per head, so the 4 heads fill 8 bytes, up to the next
                // fixed offset (num2 + 0x30).
                for (byte num47 = 0; num47 < num3; num47 = (byte)(num47 + 1))
                {
                    stringBuilder.Append("asrs_dkgrad_coef," + num47.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (2 * num47)), 2)) + "\r\n");
                }
                pos = num2 + 0x30;
                stringBuilder.Append("asrs_dts_coef," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 50;
                stringBuilder.Append("as_fh," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x34;
                stringBuilder.Append("as_criteria_high," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x36;
                stringBuilder.Append("as_criteria_Low," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x38;
                stringBuilder.Append("as_criteria_w," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x3a;
                stringBuilder.Append("as_criteria_s," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 60;
                for (byte num48 = 0; num48 < num3; num48 = (byte)(num48 + 1))
                {
                    stringBuilder.Append("as_criteria_cc," + num48.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (2 * num48)), 2)) + "\r\n");
                }
                pos = num2 + 0x44;
                for (byte num49 = 0; num49 < num3; num49 = (byte)(num49 + 1))
                {
                    stringBuilder.Append("as_criteria_cc," + num49.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (2 * num49)), 2)) + "\r\n");
                }
                pos = num2 + 0x4c;
                for (byte num50 = 0; num50 < num3; num50 = (byte)(num50 + 1))
                {
                    stringBuilder.Append("as_pushCriteria," + num50.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (2 * num50)), 2)) + "\r\n");
                }
                pos = num2 + 0x54;
                stringBuilder.Append("as_push_retio," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x56;
                stringBuilder.Append("as_too_high," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x58;
                stringBuilder.Append("as_too_low," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 90;
                for (byte num51 = 0; num51 < num3; num51 = (byte)(num51 + 1))
                {
                    stringBuilder.Append("ascc_dac8_cri, h" + num51.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (2 * num51)), 2)) + "\r\n");
                }
                pos = num2 + 0x62;
                stringBuilder.Append("ascc_n_tdp_scan," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 100;
                stringBuilder.Append("ascc_fh_minimum," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x66;
                stringBuilder.Append("ascc_fh_nosense," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x68;
                stringBuilder.Append("ascc_overpush_fh," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x6a;
                stringBuilder.Append("ascc_contactlimit," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x6c;
                stringBuilder.Append("ascc_kslope_fact," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x6e;
                stringBuilder.Append("ascc_dtdp_limit," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 0x70;
                for (byte num52 = 0; num52 < num3; num52 = (byte)(num52 + 1))
                {
                    stringBuilder.Append("ascc_dkgw_coef, h" + num52.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (num52 * 2)), 2)) + "\r\n");
                }
                pos = num2 + 120;
                // The two kgwtemp fields are single bytes at adjacent offsets, 120 and 121.
                stringBuilder.Append("as_kgwtemp_high," + ((short)bCHNLDump[(int)pos]) + "\r\n");
                pos = num2 + 0x79;
                stringBuilder.Append("as_kgwtemp_low," + ((short)bCHNLDump[(int)pos]) + "\r\n");
                pos = num2 + 0x7a;
                for (byte num53 = 0; num53 < num3; num53 = (byte)(num53 + 1))
                {
                    stringBuilder.Append("ascc_dkgr_Low, h" + num53.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (num53 * 2)), 2)) + "\r\n");
                }
                pos = num2 + 130;
                for (byte num54 = 0; num54 < num3; num54 = (byte)(num54 + 1))
                {
                    stringBuilder.Append("ascc_dkgw_Low, h" + num54.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (num54 * 2)), 2)) + "\r\n");
                }
                pos = num2 + 0x8a;
                stringBuilder.Append("as_n_dfhslpf," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = num2 + 140;
                for (byte num55 = 0; num55 < num3; num55 = (byte)(num55 + 1))
                {
                    stringBuilder.Append("ascc_vibe_cri, h" + num55.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (num55 * 2)), 2)) + "\r\n");
                }
                pos = num2 + 0x94;
                stringBuilder.Append("as_dfh_retio," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                // The builder is flushed to the file after each section and then replaced. Each
                // section therefore ends up in the file in the order it was built.
                streamWriter.Write(stringBuilder);
                stringBuilder = new StringBuilder();
            }
            if ((bTFCFADump == null) || (bTFCFADump.Length == 0))
            {
                stringBuilder.Append("TFCFA Datas were not dumped this BLB file...\r\n");
                streamWriter.Write(stringBuilder);
                stringBuilder = new StringBuilder();
            }
            else
            {
                stringBuilder.Append("-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n");
                stringBuilder.Append("   altitude sensing log at POR '" + serialNo + "'\r\n");
                stringBuilder.Append("-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n");
                byte num56 = 4;
                // The log count is a little-endian 16-bit value at bytes 4 and 5 of the TFCFA
                // dump. A value of 0 prints the "None" line and skips the per-entry section.
                ushort num57 = (ushort)(bTFCFADump[4] + (bTFCFADump[5] << 8));
                stringBuilder.Append("Log_cnt," + num57 + "\r\n");
                // These are the start offsets of per-head 2-byte arrays in the TFCFA header. Head
                // h reads each array at offset + 2 × h.
                ushort num58 = 8;
                ushort num59 = 0x84;
                ushort num60 = 0x90;
                ushort num61 = 0xa8;
                ushort num62 = 180;
                ushort num63 = 20;
                ushort num64 = 0x20;
                ushort num65 = 0x1c;
                ushort num66 = 0x2c;
                short num67 = 0;
                short num68 = 0;
                short num69 = 0;
                short num70 = 0;
                short num71 = 0;
                ushort num72 = 0;
                ushort num73 = 0;
                ushort num74 = 0;
                ushort num75 = 0;
                stringBuilder.Append("hd,dFH_Status,dFH,dFH_Prv,dFHs,eFH,dTDP,kgwcnt,ascc_cnt,contact_cnt\r\n");
                for (byte num76 = 0; num76 < num56; num76 = (byte)(num76 + 1))
                {
                    num67 = (short)uiBufferXferData(bTFCFADump, (uint)(num58 + (num76 * 2)), 2);
                    num68 = (short)uiBufferXferData(bTFCFADump, (uint)(num59 + (num76 * 2)), 2);
                    num69 = (short)uiBufferXferData(bTFCFADump, (uint)(num61 + (num76 * 2)), 2);
                    num70 = (short)uiBufferXferData(bTFCFADump, (uint)(num62 + (num76 * 2)), 2);
                    num71 = (short)uiBufferXferData(bTFCFADump, (uint)(num65 + (num76 * 2)), 2);
                    // These four fields are assembled inline, low byte first, as unsigned values.
                    // The fields read through uiBufferXferData above are cast to short instead.
                    num72 = (ushort)(bTFCFADump[num63 + (num76 * 2)] + (bTFCFADump[(num63 + (num76 * 2)) + 1] << 8));
                    num73 = (ushort)(bTFCFADump[num64 + (num76 * 2)] + (bTFCFADump[(num64 + (num76 * 2)) + 1] << 8));
                    num74 = (ushort)(bTFCFADump[num66 + (num76 * 2)] + (bTFCFADump[(num66 + (num76 * 2)) + 1] << 8));
                    num75 = (ushort)(bTFCFADump[num60 + (num76 * 2)] + (bTFCFADump[(num60 + (num76 * 2)) + 1] << 8));
                    // dFH_Status is shown as 4 hex digits followed by "h". The other columns are
                    // decimal.
                    stringBuilder.Append(string.Concat(new object[] { "h", num76, ",", num75.ToString("X4"), "h,", num68, ",", num67, ",", num69, ",", num70, ",", num71, ",", num72, ",", num73, ",", num74, "\r\n" }));
                    // Flushing once per head keeps the builder down to a single row at a time.
                    streamWriter.Write(stringBuilder);
                    stringBuilder = new StringBuilder();
                }
                if (num57 == 0)
                {
                    stringBuilder.Append("   altitude sensing logs  are None\r\n");
                }
                else
                {
                    stringBuilder.Append("\r\n-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n");
                    stringBuilder.Append("   Read altitude sensing log at POR\r\n");
                    stringBuilder.Append("-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n\r\n");
                    // These are the field offsets within one head's 64-byte record in a log entry.
                    ushort num77 = 0;
                    ushort num78 = 4;
                    ushort num79 = 8;
                    ushort num80 = 10;
                    ushort num81 = 12;
                    ushort num82 = 14;
                    ushort num83 = 0x10;
                    ushort num84 = 0x12;
                    ushort num85 = 20;
                    ushort num86 = 0x16;
                    ushort num87 = 0x18;
                    ushort num88 = 0x1a;
                    ushort num89 = 0x1c;
                    ushort num90 = 30;
                    ushort num91 = 0x20;
                    ushort num92 = 0x22;
                    ushort num93 = 0x24;
                    ushort num94 = 0x26;
                    ushort num95 = 40;
                    ushort num96 = 0x2a;
                    ushort num97 = 0x2c;
                    ushort num98 = 0x2e;
                    ushort num99 = 0x30;
                    ushort num100 = 50;
                    ushort num101 = 0x34;
                    ushort num102 = 0x36;
                    ushort num103 = 0x38;
                    ushort num104 = 0x3a;
                    ushort num105 = 60;
                    ushort num106 = 0x3e;
                    ushort num107 = 0;
                    ushort num108 = 0;
                    ushort num109 = 0;
                    ushort num110 = 0;
                    ushort num111 = 0;
                    ushort num112 = 0;
                    ushort num113 = 0;
                    ushort num114 = 0;
                    ushort num115 = 0;
                    ushort num116 = 0;
                    ushort num117 = 0;
                    ushort num118 = 0;
                    ushort num119 = 0;
                    ushort num120 = 0;
                    ushort num121 = 0;
                    short num122 = 0;
                    short num123 = 0;
                    short num124 = 0;
                    short num125 = 0;
                    short num126 = 0;
                    short num127 = 0;
                    short num128 = 0;
                    short num129 = 0;
                    short num130 = 0;
                    uint num131 = 0;
                    ushort num132 = 0;
                    stringBuilder.Append("sn,logcnt,lba,hd,pohour,pominute,posec,curtemp,soctemp,ringspeed,dfh,prevdfh,dfhr,dfht,dfhs,eFH,dtdp,");
                    stringBuilder.Append("kgradr,kgradw,expkgradr,expkgradw,astfc,ascctfc,ascctdp,dac8val,ascccnt,ascccontactcnt,");
                    stringBuilder.Append("dfhstatus,altsens_status,ascc_status,kgrad_status,dac8LMSerr,pessigma\r\n");
                    // The entry count is capped at 0x2B4 (692) before it is used as the loop
                    // bound, whatever the header says.
                    int num133 = (int)num57;
                    if (num133 > 0x2b4)
                    {
                        num133 = 0x2b4;
                    }
                    // Entries are indexed from 1. Entry n starts at n × 0x200, so the first 512
                    // bytes of the dump are not read as an entry.
                    for (int num134 = 1; num134 < num133; num134++)
                    {
                        num131 = (uint)(num134 * 0x200);
                        // The head count comes from the drive info, not from num56. Each head's
                        // record is 64 bytes (0x40), so at most 8 heads fit in one 512-byte entry.
                        for (byte num135 = 0; num135 < this.m_Hddinfo.ziData.uiNumPhyHd; num135 = (byte)(num135 + 1))
                        {
                            num132 = (ushort)(num135 * 0x40);
                            // Every field is little-endian: the low byte first, then the next byte
                            // shifted left by 8.
                            num107 = (ushort)(bTFCFADump[(int)(num131 + num77 + num132)] + (bTFCFADump[(int)(num131 + num77 + num132 + 1)] << 8));
                            num108 = (ushort)(bTFCFADump[(int)(num131 + num78 + num132)] + (bTFCFADump[(int)(num131 + num78 + num132 + 1)] << 8));
                            num109 = (ushort)(bTFCFADump[(int)(num131 + num79 + num132)] + (bTFCFADump[(int)(num131 + num79 + num132 + 1)] << 8));
                            num110 = (ushort)(bTFCFADump[(int)(num131 + num82 + num132)] + (bTFCFADump[(int)(num131 + num82 + num132 + 1)] << 8));
                            num111 = (ushort)(bTFCFADump[(int)(num131 + num94 + num132)] + (bTFCFADump[(int)(num131 + num94 + num132 + 1)] << 8));
                            num112 = (ushort)(bTFCFADump[(int)(num131 + num95 + num132)] + (bTFCFADump[(int)(num131 + num95 + num132 + 1)] << 8));
                            num113 = (ushort)(bTFCFADump[(int)(num131 + num96 + num132)] + (bTFCFADump[(int)(num131 + num96 + num132 + 1)] << 8));
                            num114 = (ushort)(bTFCFADump[(int)(num131 + num98 + num132)] + (bTFCFADump[(int)(num131 + num98 + num132 + 1)] << 8));
                            num115 = (ushort)(bTFCFADump[(int)(num131 + num99 + num132)] + (bTFCFADump[(int)(num131 + num99 + num132 + 1)] << 8));
                            num116 = (ushort)(bTFCFADump[(int)(num131 + num106 + num132)] + (bTFCFADump[(int)(num131 + num106 + num132 + 1)] << 8));
                            num117 = (ushort)(bTFCFADump[(int)(num131 + num100 + num132)] + (bTFCFADump[(int)(num131 + num100 + num132 + 1)] << 8));
                            num118 = (ushort)(bTFCFADump[(int)(num131 + num101 + num132)] + (bTFCFADump[(int)(num131 + num101 + num132 + 1)] << 8));
                            num119 = (ushort)(bTFCFADump[(int)(num131 + num103 + num132)] + (bTFCFADump[(int)(num131 + num103 + num132 + 1)] << 8));
                            num120 = (ushort)(bTFCFADump[(int)(num131 + num104 + num132)] + (bTFCFADump[(int)(num131 + num104 + num132 + 1)] << 8));
                            num121 = (ushort)(bTFCFADump[(int)(num131 + num105 + num132)] + (bTFCFADump[(int)(num131 + num105 + num132 + 1)] << 8));
                            // The fields cast to short are printed as signed. Values at 0x8000 and
                            // above appear negative.
                            num122 = (short)(bTFCFADump[(int)(num131 + num80 + num132)] + (bTFCFADump[(int)(num131 + num80 + num132 + 1)] << 8));
                            num123 = (short)(bTFCFADump[(int)(num131 + num81 + num132)] + (bTFCFADump[(int)(num131 + num81 + num132 + 1)] << 8));
                            // This reuses the header variables num67 to num71. Their header values
                            // have already been written out and are no longer needed.
                            num68 = (short)(bTFCFADump[(int)(num131 + num83 + num132)] + (bTFCFADump[(int)(num131 + num83 + num132 + 1)] << 8));
                            num67 = (short)(bTFCFADump[(int)(num131 + num84 + num132)] + (bTFCFADump[(int)(num131 + num84 + num132 + 1)] << 8));
                            num124 = (short)(bTFCFADump[(int)(num131 + num85 + num132)] + (bTFCFADump[(int)(num131 + num85 + num132 + 1)] << 8));
                            num125 = (short)(bTFCFADump[(int)(num131 + num86 + num132)] + (bTFCFADump[(int)(num131 + num86 + num132 + 1)] << 8));
                            num71 = (short)(bTFCFADump[(int)(num131 + num87 + num132)] + (bTFCFADump[(int)(num131 + num87 + num132 + 1)] << 8));
                            num69 = (short)(bTFCFADump[(int)(num131 + num88 + num132)] + (bTFCFADump[(int)(num131 + num88 + num132 + 1)] << 8));
                            num70 = (short)(bTFCFADump[(int)(num131 + num89 + num132)] + (bTFCFADump[(int)(num131 + num89 + num132 + 1)] << 8));
                            num126 = (short)(bTFCFADump[(int)(num131 + num90 + num132)] + (bTFCFADump[(int)(num131 + num90 + num132 + 1)] << 8));
                            num127 = (short)(bTFCFADump[(int)(num131 + num91 + num132)] + (bTFCFADump[(int)(num131 + num91 + num132 + 1)] << 8));
                            num128 = (short)(bTFCFADump[(int)(num131 + num92 + num132)] + (bTFCFADump[(int)(num131 + num92 + num132 + 1)] << 8));
                            num129 = (short)(bTFCFADump[(int)(num131 + num93 + num132)] + (bTFCFADump[(int)(num131 + num93 + num132 + 1)] << 8));
                            num130 = (short)(bTFCFADump[(int)(num131 + num97 + num132)] + (bTFCFADump[(int)(num131 + num97 + num132 + 1)] << 8));
                            // The lba column is the entry index plus 0x7FE08000, shown as 8 hex
                            // digits. For example, entry 1 gives 7FE08001h.
                            stringBuilder.Append(serialNo + "," + num107 + "," + ((uint)(num134 + 0x7fe08000)).ToString("X8") + "h," + num135 + ",");
                            // num109 is split into a quotient by 600 and a remainder divided by
                            // 10. For example, 1234 gives 2 and 3.
                            stringBuilder.Append(num108 + "," + (num109 / 600) + "," + ((num109 % 600) / 10) + ",");
                            // Each value is split with integer division into a whole part and a
                            // remainder part. For example, 0x1A40 / 0x100 gives 26, and 0x40 %
                            // 0x100 / 10 gives 6.
                            stringBuilder.Append(string.Concat(new object[] { (num122 / 0x100), ".", (num122 % 0x100) / 10, ",", num123 / 8, ".", (num123 % 8) / 10, ",", num110, ",", num68, ",", num67, ",", num124, ",", num125, ",", num71, ",", num69, ",", num70, "," }));
                            stringBuilder.Append(string.Concat(new object[] { num126, ",", num127, ",", num128, ",", num129, ",", num111, ",", num112, ",", num113, ",", num130, ",", num114, ",", num115, "," }));
                            // The four status fields are printed as 4 hex digits followed by "h".
                            // pessigma (num116) comes last, after dac8LMSerr (num121).
                            stringBuilder.Append(string.Concat(new object[] { num117.ToString("X4"), "h,", num118.ToString("X4"), "h,", num119.ToString("X4"), "h,", num120.ToString("X4"), "h,", num121, ",", num116, "\r\n" }));
                        }
                        // The builder is flushed once per log entry, after all heads of that
                        // entry.
                        streamWriter.Write(stringBuilder);
                        stringBuilder = new StringBuilder();
                    }
                }
            }
            // The file is closed only here, after both sections have been written.
            streamWriter.Close();
        }
    }
}
