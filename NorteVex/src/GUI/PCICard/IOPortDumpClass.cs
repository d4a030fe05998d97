/*
 * Reads ranges of I/O ports through the DirectIO driver wrapper and formats them as hex dump text.
 * Execute takes one DataGrid row and skips disabled or NA ports. For other rows it writes a
 * heading from the row's cells and dumps up to two address ranges, parsed as hex from columns 4-5
 * and 6-7. For each range, IOPortDump opens the driver, reads one byte per port and closes the
 * driver again.
 */
using System;
using System.Windows.Forms;
using NorteVexDirectIO;

namespace NorteVex.GUI.PCICard
{
    // IO空間のバス参照クラス（旧コード：modu_CMD_1F）
    /// <summary>
    /// IO空間のバス参照クラス（旧コード：modu_CMD_1F）
    /// </summary>
    public class IOPortDumpClass
    {
        /// <summary>
        /// IO空間のバス参照メソッド
        /// </summary>
        /// <param name="BaseAdd">読込IOポートBaseAddress</param>
        /// <param name="EndAdd">読込IOポートEndAddress</param>
        /// <param name="headerFlag">ヘッダ-付加要求(true:付加、false:非付加)</param>
        /// <returns></returns>
        public string IOPortDump(uint BaseAdd , uint EndAdd, bool headerFlag)
        {
                
            uint i;
            int iData;
            string ii;
            string strText1;

            NorteVexDirectIO.DirectIO p_iod = new NorteVexDirectIO.DirectIO();

            // On failure the driver is still ended, and the message text is returned in place of a
            // dump, so callers append it like normal output.
            bool ret = Convert.ToBoolean(p_iod.io_init());
            if (ret == false)
            {
                MessageBox.Show("Can not open WDriver!! ");
                p_iod.io_end();
                return "Can not open WDriver!! ";
            }

            strText1 = " IO Dump from :" + BaseAdd.ToString("X") + "h" + " to : " + EndAdd.ToString("X") + "h" + "\r\n";
            
            // ヘッダ-付加要求時
            if (headerFlag == true)
            {
                // ヘッダ-付加
                strText1 = strText1 + "===========================================================" + "\r\n";
                strText1 = strText1 + "Address : 00 01 02 03 04 05 06 07 - 08 09 0A 0B 0C 0D 0E 0F" + "\r\n";
            }
            strText1 = strText1 + "-----------------------------------------------------------" + "\r\n";
            // Rows are aligned to absolute addresses, not to BaseAdd. A range starting at 0x1E8
            // begins with an 8-value row labelled 000001E8, and the next row is labelled 000001F0.
            strText1 = strText1 + BaseAdd.ToString("X").PadLeft(8, '0') + ":";

            iData = 0;
            for (i = BaseAdd; i <= EndAdd; i++)
            {
                // When the range spans exactly 64 ports (EndAdd - BaseAdd == 63), reading stops
                // before BaseAdd + 60, so only the first 60 values are dumped.
                if (EndAdd - BaseAdd == 63 && i >= BaseAdd + 60)
                {
                    break;
                }
                iData = p_iod.in_port(i);
                // Driver results are clamped to 0x00-0xFF so that each value prints as exactly two
                // hex digits.
                if (iData > 0xff)
                {
                    iData = 0xff;
                }
                if (iData < 0)
                {
                    iData = 0x00;
                }
                ii = iData.ToString("X");
                strText1 = strText1 + " " + ii.PadLeft(2, '0');
                
                // 256バイトごとに１行空行
                if ((i + 1) % 256 == 0)
                {
                    // This extra line break comes just before the 16-byte row break below, which
                    // also fires at every multiple of 256, leaving one empty line between blocks.
                    strText1 = strText1 + "\r\n";
                }

                // 16バイトごとに改行
                if ((i + 1) % 16 == 0)
                {
                    strText1 = strText1 + "\r\n" + (i + 1).ToString("X").PadLeft(8, '0') + ":";
                }
                    // 8バイトごとにハイフン
                else if ((i + 1) % 8 == 0 && i + 1 <= EndAdd)
                {
                    // No hyphen is added when the range ends at the eighth value of a row, so the
                    // dump has no trailing separator.
                    strText1 = strText1 + " -";
                }
            }

            strText1 = strText1 + "\r\n" + "-----------------------------------------------------------" + "\r\n";

            p_iod.io_end();

            return strText1;
        }

        // ログ収集のメインプログラム

        /// <summary>
        /// 情報取得IOPortDump
        /// </summary>
        /// <param name="dataGrid1">データグリッド：ポート情報のデータビュー</param>
        /// <param name="rowNumber">データグリッド：ポート情報の行位置</param>
        /// <returns>文字列：取得ログ</returns>
        public string Execute(DataGrid dataGrid1, int rowNumber)
        {
            uint t, e;
            string strText1 = "";

            // Column 8 holds the enable flag and column 1 the port number; a row whose flag reads
            // FALSE or whose port is NA gives an empty string.
            if (dataGrid1[rowNumber, 8].ToString().ToUpper() == "FALSE" || dataGrid1[rowNumber, 1].ToString().ToUpper() == "NA")
            {
                return strText1;
            }
            
            strText1 = "===========================================================\r\n";
            strText1 = strText1 + "<< No." + dataGrid1[rowNumber, 0].ToString() + ": Port No:" + dataGrid1[rowNumber, 1].ToString() + ">> " + "\r\n";
            strText1 = strText1 + "  [" + dataGrid1[rowNumber, 2].ToString() + " (" + dataGrid1[rowNumber, 3].ToString() + ")]" + "\r\n";

            t = Convert.ToUInt32(dataGrid1[rowNumber, 4].ToString(), 16);
            e = Convert.ToUInt32(dataGrid1[rowNumber, 5].ToString(), 16);

            // A start of 0, a start above the end, or an end above 0xFFFF stops here; the heading
            // and any dump already built are still returned.
            if (t == 0 || t > e || e > 0xffff)
            {
                return strText1;
            }

            strText1 = strText1 + IOPortDump(t, e, true);
            
            t = Convert.ToUInt32(dataGrid1[rowNumber, 6].ToString(), 16);
            e = Convert.ToUInt32(dataGrid1[rowNumber, 7].ToString(), 16);

            if (t == 0 || t > e || e > 0xffff)
            {
                return strText1;
            }

            strText1 = strText1 + IOPortDump(t, e, true);

            return strText1;
        }
    }
}
