/*
 * Bounded string helpers that return an empty string instead of throwing for null input, a start
 * past the end, or a negative or zero length, plus helpers for centering padding and fixed-decimal
 * formatting. The methods work independently and share no state.
 */
using System;

namespace NorteVex.Common
{
    public class PartialString
    {
        // 指定した位置から指定したの長さの部分文字列を取得する
        public string ExtendSubString(string Moji, int Start, int Leng)
        {
            string a = "";
            // 入力のチェック
            if (Moji == null)
            {
                return (a);
            }
            if (Moji.Length < Start)
            {    // スタート位置が文字列の文字数を超えた場合           
                return (a);
            }
            if (Leng < 0)
            {
                return (a);
            }

            // When fewer than Leng characters remain after Start, the tail is returned instead;
            // for example, "abcdef" with Start 4 and Leng 5 leaves only 2 characters, so the
            // result is "ef".
            if (Moji.Length - Start < Leng)
            {
                a = Moji.Substring(Start);
                return (a);
            }
            a = Moji.Substring(Start, Leng);
            return (a);
        }

        // 指定した位置から末尾までの部分文字列を取得する
        public string ExtendSubString(string Moji, int Start)
        {
            string a = "";
            // 入力のチェック
            if (Moji == null)
            {
                return (a);
            }
            // A Start equal to Moji.Length passes this check, and Substring then yields an empty
            // string.
            if (Moji.Length < Start)
            {    // スタート位置が文字列の文字数を超えた場合           
                return (a);
            }
            a = Moji.Substring(Start);
            return (a);
        }

        // 右端から指定したの長さの部分文字列を取得する
        public string ExtendRight(string Moji, int Leng)
        {
            string a = "";
            // 入力のチェック
            if (Moji == null)
            {
                return (a);
            }
            // A length longer than the string returns the whole string unchanged.
            if (Moji.Length < Leng)
            {
                return (Moji);
            }
            if (Leng <= 0)
            {
                return (a);
            }

            // For "abcdef" and Leng 2, Start is 4 and the result is "ef".
            int Start = Moji.Length - Leng;

            a = Moji.Substring(Start, Leng);
            return (a);
        }

        // スペース文字列作成
        private string CreateSpace(int NumOfSpace)
        {
            string Moji = "";
            // A negative count is treated as its absolute value.
            if (NumOfSpace < 0)
            {
                NumOfSpace = NumOfSpace * (-1);
            }
            for (int i = 0; i < NumOfSpace; i++)
            {
                Moji += " ";
            }
            return (Moji);
        }

        // 指定した幅を持つように空白文字で調整する
        // 渡された文字列が指定した幅より長い場合はそのまま返す。
        // <引数1>Moji:調整対象文字列
        // <引数2>Leng:調整後の文字長
        public static string Align(string Moji, int Leng)
        {
            if (Moji == null)
            {
                return "";
            }
            if (Moji.Length > Leng)
            {
                return (Moji);
            }
            if (Leng <= 0)
            {
                return ("");              
            }
            // With odd padding the extra space goes after the text: "ab" at width 5 gives blank 3,
            // preblank 1 and backblank 2, so the result is " ab  ".
            int blank = Leng - Moji.Length;
            int preblank = blank / 2;
            int backblank = blank - preblank;

            string str = "";
            for (int i = 0; i < preblank; i++)
            {
                str += " ";
            }
            str += Moji;
            for (int i = 0; i < backblank; i++)
            {
                str += " ";
            }

            return (str);            
        }

        // 10進少数の文字列表示変換
        // doDecimal = 変換する数字
        // iDecPlace = 小数点以下のけた数
        public static string ToDecimalString(double doDecimal, int iDecPlace)
        {
            // "0."を所定の長さにする。
            String strFormat = "0.";
            for (int i = 0; i < iDecPlace; i++)
            {
                strFormat = strFormat + "0";
            }

            // 戻り値を整数部から作成
            String strValue = "";
            // The integer part is taken from the already rounded text, so rounding that carries
            // into it is kept; 3.14159 with 2 places formats as "3.14", which parses and truncates
            // to 3.
            ulong ulongTemp = (ulong)(double.Parse(doDecimal.ToString(strFormat)));
            strValue = ulongTemp.ToString();

            // 少数部を整数部を抜いたフォーマットの外から作成
            String strDecPlace = doDecimal.ToString(strFormat);
            // The last iDecPlace characters of the same rounded text are the fractional digits,
            // "14" in that example, giving "3.14".
            strDecPlace = strDecPlace.Substring(strDecPlace.Length - iDecPlace, iDecPlace);
            strValue = strValue + "." + strDecPlace;

            return (strValue);
        }
    }

    public class XMLFile
    {
    }

}
