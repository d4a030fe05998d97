/*
 * Turns two raw byte dumps into a comma-separated text report that the user saves as a .TFC file.
 * Decode_TFCFA_Gen1 first asks for a path. It then decodes the channel-parameter dump into
 * per-head, per-zone tables and a list of single altitude-sensing values. After that it decodes
 * the TFCFA dump into a per-head header table and a log of fixed-size entries. Either dump may be
 * null or empty, and a one-line notice then takes the place of its section; text is built in a
 * StringBuilder, handed to one StreamWriter in chunks, and the writer is closed after both
 * sections.
 */
using NorteVex.Common;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace NorteVex.BLBViewForms
{
    public partial class BLBViewForm : Form
    {
        private void Decode_TFCFA_Gen1(byte[] bCHNLDump, byte[] bTFCFADump)
        {
            // Only the last 8 characters of the serial are kept, so a 12-character serial loses
            // its first 4. The shortened value names the default file and is printed in the report
            // headers and on every log row.
            string serialNo = m_Hddinfo.SerialNo;
            if (serialNo.Length > 8)
            {
                serialNo = serialNo.Substring(serialNo.Length - 8, 8);
            }
            string fileName = m_BLBRootPath;
            // The filter lists .TFC files first and all files second, and DefaultExt adds .TFC
            // when the user types a name without an extension.
            this.saveFileDialog1.Filter = "tfc files (*.TFC)|*.TFC|All files (*.*)|*.*";
            this.saveFileDialog1.DefaultExt = ".TFC";
            this.saveFileDialog1.RestoreDirectory = true;
            // The proposed path is the serial plus .TFC inside m_BLBRootPath, but the user can
            // choose any other path in the dialog.
            this.saveFileDialog1.FileName = fileName + @"\" + serialNo + ".TFC";
            // Cancelling the dialog returns before the StreamWriter is created, so no file is made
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
            // Passing false makes the writer overwrite any existing file at the chosen path
            // instead of appending to it.
            StreamWriter streamWriter = new StreamWriter(fileName, false);
            // A null or empty channel dump still yields a file. A notice line stands in for the
            // channel tables, and decoding goes on to the TFCFA dump.
            if ((bCHNLDump == null) || (bCHNLDump.Length == 0))
            {
                stringBuilder.Append("Channel Parameters were not dumped this BLB file...\r\n");
                streamWriter.Write(stringBuilder);
                stringBuilder = new StringBuilder();
            }
            else
            {
                // The channel dump is read as back-to-back tables, each 4 heads (headCount) by 13 zones
                // (zoneCount). Every later base offset is derived from the one before it, so changing
                // tdpRdBase, headCount or zoneCount moves all of the tables after it.
                uint tdpRdBase = 0x20ea;
                uint altSensBase = 0x2602;
                byte headCount = 4;
                byte zoneCount = 13;
                ushort[] lastZoneValues = new ushort[headCount];
                stringBuilder.Append("-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n");
                stringBuilder.Append("serial '" + serialNo + "' of revision '" + m_Hddinfo.TrueFWRev + "'\r\n");
                stringBuilder.Append("-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n");
                // The header lists 13 zone columns, matching zoneCount. The same literal line is
                // repeated further down, so changing zoneCount leaves these header lines out of
                // step with the data rows.
                stringBuilder.Append("item,hd,zn0,zn1,zn2,zn3,zn4,zn5,zn6,zn7,zn8,zn9,zn10,zn11,zn12\r\n");
                // tdp_rd, tdp_wr and tdp_ph each hold one byte per head and zone. A row reads 13
                // consecutive bytes, and the next head's row starts 13 bytes later.
                for (byte i = 0; i < headCount; i = (byte)(i + 1))
                {
                    stringBuilder.Append("tdp_rd," + i.ToString());
                    for (byte j = 0; j < zoneCount; j = (byte)(j + 1))
                    {
                        // Worked example: head 2, zone 5 reads index 0x20ea + 5 + 13 * 2 = 0x2109,
                        // and that single byte is widened to ushort.
                        uint index = (uint)((tdpRdBase + j) + (zoneCount * i));
                        ushort tdpRd = bCHNLDump[index];
                        // The value of the last zone for each head is kept in lastZoneValues.
                        if (j == (zoneCount - 1))
                        {
                            lastZoneValues[i] = tdpRd;
                        }
                        stringBuilder.Append("," + tdpRd.ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                // Each one-byte table spans 4 * 13 = 52 bytes, which puts tdp_wr at 0x211e and
                // tdp_ph at 0x2152.
                uint tdpWrBase = (uint)(tdpRdBase + (zoneCount * headCount));
                for (byte k = 0; k < headCount; k = (byte)(k + 1))
                {
                    stringBuilder.Append("tdp_wr," + k.ToString());
                    for (byte m = 0; m < zoneCount; m = (byte)(m + 1))
                    {
                        stringBuilder.Append("," + bCHNLDump[(int)(tdpWrBase + m + (zoneCount * k))]);
                    }
                    stringBuilder.Append("\r\n");
                }
                uint tdpPhBase = (uint)(tdpWrBase + (zoneCount * headCount));
                for (byte n = 0; n < headCount; n = (byte)(n + 1))
                {
                    stringBuilder.Append("tdp_ph," + n.ToString());
                    for (byte zone = 0; zone < zoneCount; zone = (byte)(zone + 1))
                    {
                        stringBuilder.Append("," + bCHNLDump[(int)(tdpPhBase + zone + (zoneCount * n))]);
                    }
                    stringBuilder.Append("\r\n");
                }
                stringBuilder.Append("item,hd,zn0,zn1,zn2,zn3,zn4,zn5,zn6,zn7,zn8,zn9,zn10,zn11,zn12\r\n");
                // tfcc_eff starts 52 bytes after tdp_ph, at 0x2186. From here the per-zone tables
                // hold 2-byte values, so zoneOffset steps by 2 from 0 to 24 and each head's row
                // takes 26 bytes.
                uint tfccEffBase = (uint)(tdpPhBase + (zoneCount * headCount));
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("tfcc_eff," + head.ToString());
                    // zoneOffset never goes past 26, so the byte loop counter cannot wrap.
                    for (byte zoneOffset = 0; zoneOffset < (zoneCount * 2); zoneOffset = (byte)(zoneOffset + 2))
                    {
                        // Example: head 1, zone 3 reads at 0x2186 + 6 + 26 = 0x21a6. Every channel
                        // offset in this method stays below 0x10000, so the 16-bit mask leaves it
                        // unchanged.
                        uint offset = ((uint)((tfccEffBase + zoneOffset) + ((zoneCount * head) * 2))) & 0xffff;
                        // tfcc_eff prints unsigned through the ushort cast. The three tables after
                        // it use short, so a value with its top bit set prints as negative there.
                        stringBuilder.Append("," + ((ushort)uiBufferXferData(bCHNLDump, offset, 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                // The base moves 52 * 6 = 312 bytes past tfcc_eff, which puts tfcc_kgrad0 at
                // 0x22be. Only the first 104 of those bytes are printed as tfcc_eff rows.
                uint tfccKgrad0Base = (uint)(tfccEffBase + ((zoneCount * headCount) * 6));
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("tfcc_kgrad0," + head.ToString());
                    for (byte zoneOffset = 0; zoneOffset < (zoneCount * 2); zoneOffset = (byte)(zoneOffset + 2))
                    {
                        uint offset = ((uint)((tfccKgrad0Base + zoneOffset) + ((zoneCount * head) * 2))) & 0xffff;
                        stringBuilder.Append("," + ((short)uiBufferXferData(bCHNLDump, offset, 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                // Each 2-byte table spans 4 * 13 * 2 = 104 bytes, so tfcc_k_slope starts at 0x2326
                // and tfcc_k_comp at 0x238e.
                uint tfccKSlopeBase = (uint)(tfccKgrad0Base + ((zoneCount * headCount) * 2));
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("tfcc_k_slope," + head.ToString());
                    for (byte zoneOffset = 0; zoneOffset < (zoneCount * 2); zoneOffset = (byte)(zoneOffset + 2))
                    {
                        uint offset = ((uint)((tfccKSlopeBase + zoneOffset) + ((zoneCount * head) * 2))) & 0xffff;
                        stringBuilder.Append("," + ((short)uiBufferXferData(bCHNLDump, offset, 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                uint tfccKCompBase = (uint)(tfccKSlopeBase + ((zoneCount * headCount) * 2));
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("tfcc_k_comp," + head.ToString());
                    for (byte zoneOffset = 0; zoneOffset < (zoneCount * 2); zoneOffset = (byte)(zoneOffset + 2))
                    {
                        uint offset = ((uint)((tfccKCompBase + zoneOffset) + ((zoneCount * head) * 2))) & 0xffff;
                        stringBuilder.Append("," + ((short)uiBufferXferData(bCHNLDump, offset, 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                stringBuilder.Append("item, hd, LT, HT\r\n");
                // The comp tables keep the 26-byte per-head stride but print only two single bytes
                // per head, under LT and HT. tfcc_comp_rd starts at 0x23f6, so head 1 reads bytes
                // 0x2410 and 0x2411.
                uint tfccCompRdBase = (uint)(tfccKCompBase + ((zoneCount * headCount) * 2));
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("tfcc_comp_rd," + head.ToString());
                    uint offset = ((uint)(tfccCompRdBase + ((zoneCount * head) * 2))) & 0xffff;
                    // A single byte cast to short stays within 0 to 255, so these columns never
                    // print negative values.
                    stringBuilder.Append("," + ((short)bCHNLDump[(int)offset]).ToString());
                    stringBuilder.Append("," + ((short)bCHNLDump[(int)(offset + 1)]).ToString());
                    stringBuilder.Append("\r\n");
                }
                // tfcc_comp_wr starts at 0x245e and tfcc_comp_ph at 0x24c6, each 104 bytes after
                // the table before it.
                uint tfccCompWrBase = (uint)(tfccCompRdBase + ((zoneCount * headCount) * 2));
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("tfcc_comp_wr," + head.ToString());
                    uint offset = ((uint)(tfccCompWrBase + ((zoneCount * head) * 2))) & 0xffff;
                    stringBuilder.Append("," + ((short)bCHNLDump[(int)offset]).ToString());
                    stringBuilder.Append("," + ((short)bCHNLDump[(int)(offset + 1)]).ToString());
                    stringBuilder.Append("\r\n");
                }
                uint tfccCompPhBase = (uint)(tfccCompWrBase + ((zoneCount * headCount) * 2));
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("tfcc_comp_ph," + head.ToString());
                    uint offset = ((uint)(tfccCompPhBase + ((zoneCount * head) * 2))) & 0xffff;
                    stringBuilder.Append("," + ((ushort)bCHNLDump[(int)offset]).ToString());
                    stringBuilder.Append("," + ((ushort)bCHNLDump[(int)(offset + 1)]).ToString());
                    stringBuilder.Append("\r\n");
                }
                // nt and ht are two single bytes right after the comp tables, at 0x252e and
                // 0x252f. That is why tfcc_pb starts 2 bytes later, at 0x2530, instead of a full
                // table later.
                uint ntHtOffset = (uint)(tfccCompPhBase + ((zoneCount * headCount) * 2));
                stringBuilder.Append("item, val\r\n");
                stringBuilder.Append("nt," + ((short)bCHNLDump[(int)ntHtOffset]).ToString() + "\r\n");
                stringBuilder.Append("ht," + ((short)bCHNLDump[(int)(ntHtOffset + 1)]).ToString() + "\r\n");
                stringBuilder.Append("item,hd,zn0,zn1,zn2,zn3,zn4,zn5,zn6,zn7,zn8,zn9,zn10,zn11,zn12\r\n");
                uint tfccPbBase = ntHtOffset + 2;
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("tfcc_pb," + head.ToString());
                    for (byte zoneOffset = 0; zoneOffset < (zoneCount * 2); zoneOffset = (byte)(zoneOffset + 2))
                    {
                        // tfcc_pb uses the same 26-byte-per-head, 2-byte-per-zone layout as
                        // tfcc_eff and is read as unsigned values.
                        stringBuilder.Append("," + ((ushort)uiBufferXferData(bCHNLDump, (uint)(((tfccPbBase + zoneOffset) + ((zoneCount * head) * 2)) & 0xffff), 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                // tfcc_pb_wr starts at 0x2598, and its 104 bytes end at 0x2600, where the flag
                // word is read.
                uint tfccPbWrBase = (uint)(tfccPbBase + ((zoneCount * headCount) * 2));
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("tfcc_pb_wr," + head.ToString());
                    for (byte zoneOffset = 0; zoneOffset < (zoneCount * 2); zoneOffset = (byte)(zoneOffset + 2))
                    {
                        stringBuilder.Append("," + ((ushort)uiBufferXferData(bCHNLDump, (uint)(((tfccPbWrBase + zoneOffset) + ((zoneCount * head) * 2))) & 0xffff, 2)).ToString());
                    }
                    stringBuilder.Append("\r\n");
                }
                uint tfccFlagOffset = (uint)(tfccPbWrBase + ((zoneCount * headCount) * 2));
                // The flag is printed as 4 hex digits rather than decimal. It takes bytes 0x2600
                // and 0x2601, ending right where the fixed altSensBase of 0x2602 begins, so the
                // chained offsets and the fixed ones meet with no gap or overlap.
                stringBuilder.Append("tfcc_flag," + ((ushort)uiBufferXferData(bCHNLDump, tfccFlagOffset, 2)).ToString("X4") + " \r\n");
                // The altitude-sensing parameters are located from the fixed base altSensBase (0x2602),
                // not from the running offset chain above.
                stringBuilder.Append("altsens_flag," + ((ushort)uiBufferXferData(bCHNLDump, altSensBase, 2)).ToString("X4") + " \r\n");
                stringBuilder.Append("as_head," + ((ushort)uiBufferXferData(bCHNLDump, (uint)(altSensBase + 2), 2)).ToString("X4") + " \r\n");
                uint pos = altSensBase + 4;
                // as_cyl is the only 4-byte read in this section. It is read at 0x2606 and printed
                // without a narrowing cast.
                stringBuilder.Append("as_cyl," + uiBufferXferData(bCHNLDump, pos, 4) + "\r\n");
                pos = altSensBase + 0x10;
                // as_cnt is still read from the undecremented base, at 0x2612.
                stringBuilder.Append("as_cnt," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                // From this point, every offset below is taken relative to altSensBase - 2. For example,
                // as_HAcriteria is read at 0x2600 + 20.
                altSensBase -= 2;
                pos = altSensBase + 20;
                stringBuilder.Append("as_HAcriteria," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x16;
                stringBuilder.Append("ascc_Bcriteria," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x18;
                stringBuilder.Append("ascc_idplus," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x1c;
                stringBuilder.Append("ascc_meas_revo," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 30;
                stringBuilder.Append("ascc_push," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x20;
                stringBuilder.Append("ascc_wait," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x22;
                stringBuilder.Append("as_kcomp_coef," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x24;
                stringBuilder.Append("as_eff_adj_A," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x26;
                stringBuilder.Append("as_eff_adj_B," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + ",\r\n");
                // asrs_dkgrad_coef takes 0x2628 to 0x262f, one signed value per head, printed as
                // "name,head,value".
                pos = altSensBase + 40;
                // There is one 2-byte value per head, so the 4 heads fill 8 bytes, up to the next
                // fixed offset (altSensBase + 0x30).
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("asrs_dkgrad_coef," + head.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (2 * head)), 2)) + "\r\n");
                }
                pos = altSensBase + 0x30;
                stringBuilder.Append("asrs_dts_coef," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 50;
                stringBuilder.Append("as_fh," + ((ushort)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x34;
                // From as_criteria_high on, most values use short casts and print as signed
                // numbers.
                stringBuilder.Append("as_criteria_high," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x36;
                stringBuilder.Append("as_criteria_Low," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x38;
                stringBuilder.Append("as_criteria_w," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x3a;
                stringBuilder.Append("as_criteria_s," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                // Rows from this loop and from the next one both carry the label as_criteria_cc.
                // This loop covers 0x263c to 0x2643, and the next covers 0x2644 to 0x264b.
                pos = altSensBase + 60;
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("as_criteria_cc," + head.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (2 * head)), 2)) + "\r\n");
                }
                pos = altSensBase + 0x44;
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("as_criteria_cc," + head.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (2 * head)), 2)) + "\r\n");
                }
                // as_pushCriteria covers 0x264c to 0x2653, ahead of the single values at 0x2654,
                // 0x2656 and 0x2658.
                pos = altSensBase + 0x4c;
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("as_pushCriteria," + head.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (2 * head)), 2)) + "\r\n");
                }
                pos = altSensBase + 0x54;
                stringBuilder.Append("as_push_retio," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x56;
                stringBuilder.Append("as_too_high," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x58;
                stringBuilder.Append("as_too_low," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                // ascc_dac8_cri rows put an "h" before the head number, for example
                // "ascc_dac8_cri, h2,value". They cover 0x265a to 0x2661.
                pos = altSensBase + 90;
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("ascc_dac8_cri, h" + head.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (2 * head)), 2)) + "\r\n");
                }
                pos = altSensBase + 0x62;
                stringBuilder.Append("ascc_n_tdp_scan," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 100;
                stringBuilder.Append("ascc_fh_minimum," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x66;
                stringBuilder.Append("ascc_fh_nosense," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x68;
                stringBuilder.Append("ascc_overpush_fh," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x6a;
                stringBuilder.Append("ascc_contactlimit," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x6c;
                stringBuilder.Append("ascc_kslope_fact," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x6e;
                stringBuilder.Append("ascc_dtdp_limit," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 0x70;
                // ascc_dkgw_coef covers 0x2670 to 0x2677, which ends just before the two
                // single-byte temperatures.
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("ascc_dkgw_coef, h" + head.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (head * 2)), 2)) + "\r\n");
                }
                pos = altSensBase + 120;
                // as_kgwtemp_high and as_kgwtemp_low are single bytes at 0x2678 and 0x2679, so the
                // next per-head table starts at the odd-looking offset 0x267a.
                stringBuilder.Append("as_kgwtemp_high," + ((short)bCHNLDump[(int)pos]) + "\r\n");
                pos = altSensBase + 0x79;
                stringBuilder.Append("as_kgwtemp_low," + ((short)bCHNLDump[(int)pos]) + "\r\n");
                pos = altSensBase + 0x7a;
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("ascc_dkgr_Low, h" + head.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (head * 2)), 2)) + "\r\n");
                }
                // ascc_dkgw_Low covers 0x2682 to 0x2689. as_n_dfhslpf follows at 0x268a, and
                // ascc_vibe_cri starts at 0x268c.
                pos = altSensBase + 130;
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("ascc_dkgw_Low, h" + head.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (head * 2)), 2)) + "\r\n");
                }
                pos = altSensBase + 0x8a;
                stringBuilder.Append("as_n_dfhslpf," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                pos = altSensBase + 140;
                for (byte head = 0; head < headCount; head = (byte)(head + 1))
                {
                    stringBuilder.Append("ascc_vibe_cri, h" + head.ToString() + "," + ((short)uiBufferXferData(bCHNLDump, (uint)(pos + (head * 2)), 2)) + "\r\n");
                }
                pos = altSensBase + 0x94;
                // as_dfh_retio at 0x2694 and 0x2695 is the highest channel offset this section
                // reads.
                stringBuilder.Append("as_dfh_retio," + ((short)uiBufferXferData(bCHNLDump, pos, 2)) + "\r\n");
                // The whole channel section goes out in one write. The builder is then replaced so
                // that the TFCFA text starts empty.
                streamWriter.Write(stringBuilder);
                stringBuilder = new StringBuilder();
            }
            // As with the channel dump, a null or empty TFCFA dump only yields a notice line, and
            // the file is still closed normally.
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
                byte tfcfaHeadCount = 4;
                // The log count is a little-endian 16-bit value in bytes 4 and 5; for example,
                // bytes 0x34 and 0x01 give 308.
                ushort logEntryCount = (ushort)(bTFCFADump[4] + (bTFCFADump[5] << 8));
                stringBuilder.Append("Log_cnt," + logEntryCount + "\r\n");
                // Each header array holds one 2-byte value per head at base + 2 * head, and every
                // one of them lies within the first 0x200 bytes. For example, head 3's dFH is read
                // at 0x84 + 6 = 0x8a.
                ushort cHdrDfhPrv = 8;
                ushort cHdrDfh = 0x84;
                ushort cHdrDfhStatus = 0x90;
                ushort cHdrDfhs = 0xa8;
                ushort cHdrEfh = 180;
                ushort cHdrKgwCnt = 20;
                ushort cHdrAsccCnt = 0x20;
                ushort cHdrDtdp = 0x1c;
                ushort cHdrContactCnt = 0x2c;
                short prevDfh = 0;
                short dfh = 0;
                short num69 = 0;
                short num70 = 0;
                short num71 = 0;
                ushort kgwCnt = 0;
                ushort hdrAsccCnt = 0;
                ushort contactCnt = 0;
                ushort hdrDfhStatus = 0;
                stringBuilder.Append("hd,dFH_Status,dFH,dFH_Prv,dFHs,eFH,dTDP,kgwcnt,ascc_cnt,contact_cnt\r\n");
                // The header table always covers 4 heads (tfcfaHeadCount), whatever m_Hddinfo
                // reports.
                for (byte head = 0; head < tfcfaHeadCount; head = (byte)(head + 1))
                {
                    prevDfh = (short)uiBufferXferData(bTFCFADump, (uint)(cHdrDfhPrv + (head * 2)), 2);
                    dfh = (short)uiBufferXferData(bTFCFADump, (uint)(cHdrDfh + (head * 2)), 2);
                    // In the header, num69 holds dFHs, num70 holds eFH and num71 holds dTDP,
                    // matching the column order dFHs, eFH, dTDP.
                    num69 = (short)uiBufferXferData(bTFCFADump, (uint)(cHdrDfhs + (head * 2)), 2);
                    num70 = (short)uiBufferXferData(bTFCFADump, (uint)(cHdrEfh + (head * 2)), 2);
                    num71 = (short)uiBufferXferData(bTFCFADump, (uint)(cHdrDtdp + (head * 2)), 2);
                    // These four counters are assembled by hand as little-endian 16-bit values,
                    // low byte first, rather than through uiBufferXferData.
                    kgwCnt = (ushort)(bTFCFADump[cHdrKgwCnt + (head * 2)] + (bTFCFADump[(cHdrKgwCnt + (head * 2)) + 1] << 8));
                    hdrAsccCnt = (ushort)(bTFCFADump[cHdrAsccCnt + (head * 2)] + (bTFCFADump[(cHdrAsccCnt + (head * 2)) + 1] << 8));
                    contactCnt = (ushort)(bTFCFADump[cHdrContactCnt + (head * 2)] + (bTFCFADump[(cHdrContactCnt + (head * 2)) + 1] << 8));
                    hdrDfhStatus = (ushort)(bTFCFADump[cHdrDfhStatus + (head * 2)] + (bTFCFADump[(cHdrDfhStatus + (head * 2)) + 1] << 8));
                    // The status word is printed as 4 hex digits followed by "h". The signed and
                    // unsigned values follow in decimal, in the same order as the column line
                    // above.
                    stringBuilder.Append(string.Concat(new object[] { "h", head, ",", hdrDfhStatus.ToString("X4"), "h,", dfh, ",", prevDfh, ",", num69, ",", num70, ",", num71, ",", kgwCnt, ",", hdrAsccCnt, ",", contactCnt, "\r\n" }));
                    // Each head's row is written out as soon as it is built.
                    streamWriter.Write(stringBuilder);
                    stringBuilder = new StringBuilder();
                }
                if (logEntryCount == 0)
                {
                    stringBuilder.Append("   altitude sensing logs  are None\r\n");
                }
                else
                {
                    // Every line of the log table below is built in the same order as the column
                    // names in this header, so adding a field means editing both.
                    stringBuilder.Append("\r\n-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n");
                    stringBuilder.Append("   Read altitude sensing log at POR\r\n");
                    stringBuilder.Append("-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*\r\n\r\n");
                    ushort cLogCnt = 0;
                    ushort cPoHour = 4;
                    ushort cPoTime = 8;
                    ushort cCurTemp = 10;
                    ushort cSocTemp = 12;
                    ushort cRingSpeed = 14;
                    ushort cDfh = 0x10;
                    ushort cPrevDfh = 0x12;
                    ushort cDfhr = 20;
                    ushort cDfht = 0x16;
                    ushort cDfhs = 0x18;
                    ushort cEfh = 0x1a;
                    ushort cDtdp = 0x1c;
                    ushort cKgradR = 30;
                    ushort cKgradW = 0x20;
                    ushort cExpKgradR = 0x22;
                    ushort cExpKgradW = 0x24;
                    ushort cAsTfc = 0x26;
                    ushort cAsccTfc = 40;
                    ushort cAsccTdp = 0x2a;
                    ushort cDac8Val = 0x2c;
                    ushort cAsccCnt = 0x2e;
                    ushort cAsccContactCnt = 0x30;
                    ushort cDfhStatus = 50;
                    ushort cAltSensStatus = 0x34;
                    ushort num102 = 0x36;
                    ushort cAsccStatus = 0x38;
                    ushort cKgradStatus = 0x3a;
                    ushort cDac8LmsErr = 60;
                    ushort cPesSigma = 0x3e;
                    ushort logCnt = 0;
                    ushort poHour = 0;
                    ushort poTime = 0;
                    ushort ringSpeed = 0;
                    ushort asTfc = 0;
                    ushort asccTfc = 0;
                    ushort asccTdp = 0;
                    ushort asccCnt = 0;
                    ushort asccContactCnt = 0;
                    ushort pesSigma = 0;
                    ushort dfhStatus = 0;
                    ushort altSensStatus = 0;
                    ushort asccStatus = 0;
                    ushort kgradStatus = 0;
                    ushort dac8LmsErr = 0;
                    short curTemp = 0;
                    short socTemp = 0;
                    short dfhr = 0;
                    short dfht = 0;
                    short kgradR = 0;
                    short kgradW = 0;
                    short expKgradR = 0;
                    short expKgradW = 0;
                    short dac8Val = 0;
                    uint entryOffset = 0;
                    ushort headOffset = 0;
                    stringBuilder.Append("sn,logcnt,lba,hd,pohour,pominute,posec,curtemp,soctemp,ringspeed,dfh,prevdfh,dfhr,dfht,dfhs,eFH,dtdp,");
                    stringBuilder.Append("kgradr,kgradw,expkgradr,expkgradw,astfc,ascctfc,ascctdp,dac8val,ascccnt,ascccontactcnt,");
                    stringBuilder.Append("dfhstatus,altsens_status,ascc_status,kgrad_status,dac8LMSerr,pessigma\r\n");
                    int entryCount = (int)logEntryCount;
                    // A count above 0x2b4 is clamped, so the loop visits at most 0x2b4 - 1 entries
                    // whatever the dump claims.
                    if (entryCount > 0x2b4)
                    {
                        entryCount = 0x2b4;
                    }
                    // Slot 0, the first 512 bytes, holds the header fields read above, so entries
                    // start at 1 and run to entryCount - 1. A count of 5 decodes entries 1 to 4,
                    // and a count of 1 leaves only the column line.
                    for (int entry = 1; entry < entryCount; entry++)
                    {
                        // Each entry is 512 bytes. For example, entry 2, head 1, field cDfh (0x10)
                        // reads bytes 0x400 + 0x40 + 0x10 = 0x450 and 0x451.
                        entryOffset = (uint)(entry * 0x200);
                        // The head count comes from the drive info, not from tfcfaHeadCount. Each head's
                        // record is 64 bytes (0x40), so at most 8 heads fit in one 512-byte entry.
                        for (byte head = 0; head < this.m_Hddinfo.ziData.uiNumPhyHd; head = (byte)(head + 1))
                        {
                            headOffset = (ushort)(head * 0x40);
                            // Every field is a little-endian 16-bit value at entryOffset + field
                            // offset + headOffset, low byte first.
                            logCnt = (ushort)(bTFCFADump[(int)(entryOffset + cLogCnt + headOffset)] + (bTFCFADump[(int)(entryOffset + cLogCnt + headOffset + 1)] << 8));
                            poHour = (ushort)(bTFCFADump[(int)(entryOffset + cPoHour + headOffset)] + (bTFCFADump[(int)(entryOffset + cPoHour + headOffset + 1)] << 8));
                            poTime = (ushort)(bTFCFADump[(int)(entryOffset + cPoTime + headOffset)] + (bTFCFADump[(int)(entryOffset + cPoTime + headOffset + 1)] << 8));
                            ringSpeed = (ushort)(bTFCFADump[(int)(entryOffset + cRingSpeed + headOffset)] + (bTFCFADump[(int)(entryOffset + cRingSpeed + headOffset + 1)] << 8));
                            asTfc = (ushort)(bTFCFADump[(int)(entryOffset + cAsTfc + headOffset)] + (bTFCFADump[(int)(entryOffset + cAsTfc + headOffset + 1)] << 8));
                            asccTfc = (ushort)(bTFCFADump[(int)(entryOffset + cAsccTfc + headOffset)] + (bTFCFADump[(int)(entryOffset + cAsccTfc + headOffset + 1)] << 8));
                            asccTdp = (ushort)(bTFCFADump[(int)(entryOffset + cAsccTdp + headOffset)] + (bTFCFADump[(int)(entryOffset + cAsccTdp + headOffset + 1)] << 8));
                            asccCnt = (ushort)(bTFCFADump[(int)(entryOffset + cAsccCnt + headOffset)] + (bTFCFADump[(int)(entryOffset + cAsccCnt + headOffset + 1)] << 8));
                            asccContactCnt = (ushort)(bTFCFADump[(int)(entryOffset + cAsccContactCnt + headOffset)] + (bTFCFADump[(int)(entryOffset + cAsccContactCnt + headOffset + 1)] << 8));
                            pesSigma = (ushort)(bTFCFADump[(int)(entryOffset + cPesSigma + headOffset)] + (bTFCFADump[(int)(entryOffset + cPesSigma + headOffset + 1)] << 8));
                            dfhStatus = (ushort)(bTFCFADump[(int)(entryOffset + cDfhStatus + headOffset)] + (bTFCFADump[(int)(entryOffset + cDfhStatus + headOffset + 1)] << 8));
                            altSensStatus = (ushort)(bTFCFADump[(int)(entryOffset + cAltSensStatus + headOffset)] + (bTFCFADump[(int)(entryOffset + cAltSensStatus + headOffset + 1)] << 8));
                            asccStatus = (ushort)(bTFCFADump[(int)(entryOffset + cAsccStatus + headOffset)] + (bTFCFADump[(int)(entryOffset + cAsccStatus + headOffset + 1)] << 8));
                            kgradStatus = (ushort)(bTFCFADump[(int)(entryOffset + cKgradStatus + headOffset)] + (bTFCFADump[(int)(entryOffset + cKgradStatus + headOffset + 1)] << 8));
                            dac8LmsErr = (ushort)(bTFCFADump[(int)(entryOffset + cDac8LmsErr + headOffset)] + (bTFCFADump[(int)(entryOffset + cDac8LmsErr + headOffset + 1)] << 8));
                            // The short cast makes temperatures, the dFH fields and the kgrad
                            // fields signed, so the bytes 0xff and 0xff read as -1.
                            curTemp = (short)(bTFCFADump[(int)(entryOffset + cCurTemp + headOffset)] + (bTFCFADump[(int)(entryOffset + cCurTemp + headOffset + 1)] << 8));
                            socTemp = (short)(bTFCFADump[(int)(entryOffset + cSocTemp + headOffset)] + (bTFCFADump[(int)(entryOffset + cSocTemp + headOffset + 1)] << 8));
                            // This reuses the header variables prevDfh, dfh and num69 to num71. Their header values
                            // have already been written out and are no longer needed.
                            dfh = (short)(bTFCFADump[(int)(entryOffset + cDfh + headOffset)] + (bTFCFADump[(int)(entryOffset + cDfh + headOffset + 1)] << 8));
                            prevDfh = (short)(bTFCFADump[(int)(entryOffset + cPrevDfh + headOffset)] + (bTFCFADump[(int)(entryOffset + cPrevDfh + headOffset + 1)] << 8));
                            dfhr = (short)(bTFCFADump[(int)(entryOffset + cDfhr + headOffset)] + (bTFCFADump[(int)(entryOffset + cDfhr + headOffset + 1)] << 8));
                            dfht = (short)(bTFCFADump[(int)(entryOffset + cDfht + headOffset)] + (bTFCFADump[(int)(entryOffset + cDfht + headOffset + 1)] << 8));
                            // In the log, num71 holds dFHs, num69 holds eFH and num70 holds dTDP.
                            // Printing them in the order num71, num69, num70 keeps them under the
                            // dfhs, eFH and dtdp columns, even though their roles differ from the
                            // header section.
                            num71 = (short)(bTFCFADump[(int)(entryOffset + cDfhs + headOffset)] + (bTFCFADump[(int)(entryOffset + cDfhs + headOffset + 1)] << 8));
                            num69 = (short)(bTFCFADump[(int)(entryOffset + cEfh + headOffset)] + (bTFCFADump[(int)(entryOffset + cEfh + headOffset + 1)] << 8));
                            num70 = (short)(bTFCFADump[(int)(entryOffset + cDtdp + headOffset)] + (bTFCFADump[(int)(entryOffset + cDtdp + headOffset + 1)] << 8));
                            kgradR = (short)(bTFCFADump[(int)(entryOffset + cKgradR + headOffset)] + (bTFCFADump[(int)(entryOffset + cKgradR + headOffset + 1)] << 8));
                            kgradW = (short)(bTFCFADump[(int)(entryOffset + cKgradW + headOffset)] + (bTFCFADump[(int)(entryOffset + cKgradW + headOffset + 1)] << 8));
                            expKgradR = (short)(bTFCFADump[(int)(entryOffset + cExpKgradR + headOffset)] + (bTFCFADump[(int)(entryOffset + cExpKgradR + headOffset + 1)] << 8));
                            expKgradW = (short)(bTFCFADump[(int)(entryOffset + cExpKgradW + headOffset)] + (bTFCFADump[(int)(entryOffset + cExpKgradW + headOffset + 1)] << 8));
                            dac8Val = (short)(bTFCFADump[(int)(entryOffset + cDac8Val + headOffset)] + (bTFCFADump[(int)(entryOffset + cDac8Val + headOffset + 1)] << 8));
                            // The lba column is entry plus a fixed constant, printed as 8 hex
                            // digits with an "h" suffix; for example, entry 1 prints 7FE08001h.
                            stringBuilder.Append(serialNo + "," + logCnt + "," + ((uint)(entry + 0x7fe08000)).ToString("X8") + "h," + head + ",");
                            // poTime is split into a quotient by 600 and a remainder divided by
                            // 10. For example, 1234 gives 2 and 3.
                            stringBuilder.Append(poHour + "," + (poTime / 600) + "," + ((poTime % 600) / 10) + ",");
                            // curTemp splits into curTemp / 256 and (curTemp % 256) / 10, so
                            // 0x1a32 = 6706 prints 26.5. socTemp splits by 8, so 200 prints 25.0.
                            // C# integer division truncates toward zero, so a negative input
                            // yields negative parts.
                            stringBuilder.Append(string.Concat(new object[] { (curTemp / 0x100), ".", (curTemp % 0x100) / 10, ",", socTemp / 8, ".", (socTemp % 8) / 10, ",", ringSpeed, ",", dfh, ",", prevDfh, ",", dfhr, ",", dfht, ",", num71, ",", num69, ",", num70, "," }));
                            stringBuilder.Append(string.Concat(new object[] { kgradR, ",", kgradW, ",", expKgradR, ",", expKgradW, ",", asTfc, ",", asccTfc, ",", asccTdp, ",", dac8Val, ",", asccCnt, ",", asccContactCnt, "," }));
                            // The four status fields are printed as 4 hex digits followed by "h".
                            // pessigma comes last, after dac8LMSerr.
                            stringBuilder.Append(string.Concat(new object[] { dfhStatus.ToString("X4"), "h,", altSensStatus.ToString("X4"), "h,", asccStatus.ToString("X4"), "h,", kgradStatus.ToString("X4"), "h,", dac8LmsErr, ",", pesSigma, "\r\n" }));
                        }
                        // Each write call sends out one entry's rows for every head. The builder
                        // is then replaced so the next entry starts empty.
                        streamWriter.Write(stringBuilder);
                        stringBuilder = new StringBuilder();
                    }
                }
            }
            // Closing flushes whatever text is still buffered and releases the file.
            streamWriter.Close();
        }
    }
}
