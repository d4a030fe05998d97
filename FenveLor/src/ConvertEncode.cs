/*
 * Encodes a string as UTF-16 little-endian into a caller-sized byte buffer. It truncates at the
 * buffer end and fills the rest with UTF-16 spaces.
 */
using System.Text;

namespace FenveLor
{
    public class ConvertEncode
    {
        //byte型配列からBlbファイルへの保存用
        //Unicodeに変換
        public ConvertEncode() {}

        public void unicode(string stemp, ref byte[] bunicode)
        {
            byte[] btemp = System.Text.Encoding.GetEncoding("unicode").GetBytes(stemp);

            int iszb = btemp.Length;
            int iszd = bunicode.Length;

            // Truncation keeps only what fits in bunicode; the buffer length is never changed.
            if (iszb > iszd) { iszb = iszd; }
            //上詰め
            int ict = 0;
            for (ict = 0; ict < iszb; ict++)
            {
                bunicode[ict] = btemp[ict];
            }
            //余りはスペース ユニコードはパディング
            ict = iszb;
            for (ict = iszb; ict < iszd; ict++)
            {
                // Parity is taken from the absolute index, so fill bytes stay aligned to two-byte
                // units. Example: "AB" into 8 bytes gives 41 00 42 00 20 00 20 00.
                if (((ict % 2) == 0))
                {
                    bunicode[ict] = 0x20;
                }
                else
                {
                    bunicode[ict] = 0x00;
                }
            }
        }
    }
}
