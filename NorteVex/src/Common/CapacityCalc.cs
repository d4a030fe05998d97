/*
 * Turns a sector count into a human-readable size string, treating each LBA as 512 bytes. Both
 * overloads choose the unit from how many characters the byte count prints as, three characters
 * per unit step, then divide and round. The first overload uses powers of 1000 and joins the value
 * and unit with no space. The second uses powers of 1024, puts a space before every unit above
 * bytes, and can cap the unit through Flag.
 */
using System;

namespace NorteVex.Common
{
    public class CapacityCalc
    {
        // ＬＢＡを容量に直す関数
        // TopB4用
        // 当初うちで演算の際使っていた1000系・・・型演算
        public string LBAtoCapacity(ulong LBA)
        {
            int numMoji, prefix;
            double value;
            decimal valueTemp;
            String result = "";

            // Counts above this bound return an empty string instead of a size.
            if (LBA > 0x7fffffffffffff)
            {
                return (result);
            }

            value = LBA * 512d;
            // Example: LBA 2048 gives 1048576 bytes, which prints as seven characters, so prefix
            // is ceil(7/3) = 3 and the unit is MB.
            numMoji = value.ToString().Length;

            // 1000  : 1   -> 1
            // 100   : 2,3 -> 2
            // 10    : 4,5 -> 3
            // 1     : 6   -> 4
            // 0.1   : 7   -> 5
            // 0.01  : 8   -> 6
            // 0.001 : 9   -> 7
            prefix = (int)(Math.Ceiling(numMoji / 3.0));

            switch (prefix)
            {
                case 1: result = "B"; break;
                case 2: value = value / 1000; result = "KB"; break;
                case 3: value = value / 1e6; result = "MB"; break;
                case 4: value = value / 1e9; result = "GB"; break;
                case 5: value = value / 1e12; result = "TB"; break;
                case 6: value = value / 1e15; result = "PB"; break;
                case 7: value = value / 1e18; result = "EB"; break;
            }

            // Precision follows the character count of the byte value, not of the scaled value.
            // Seven characters leave one decimal, so 1048576 bytes scale to 1.048576 and print as
            // 1.0MB. Math.Round on decimal rounds halves to even.
            if (numMoji % 3 == 1)
            {
                valueTemp = Math.Round((decimal)(value), 1);
            }
            else
            {
                valueTemp = Math.Round((decimal)(value), 0);
            }

            result = valueTemp.ToString() + result;
            return (result);
        }

        // ＬＢＡを容量に直す関数 1024系
        // Flag   0:Auto
        //      1:B
        //      2:KB
        //      3:MB
        //      4:GB
        //      5:TB
        //      6:PB
        //      7:EB	
        public string LBAtoCapacity(ulong LBA, byte Flag)
        {
            int numMoji, prefix;
            double value;
            decimal valueTemp;
            String result = "";

            if (LBA > 0x7fffffffffffff)
            {
                return (result);
            }

            value = LBA * 512d;
            numMoji = value.ToString().Length;

            // 1024  : 1   -> 1
            // 102.4   : 2,3 -> 2
            // 10.24    : 4,5 -> 3
            // 1.024     : 6   -> 4
            // 0.1024   : 7   -> 5
            // 0.01024  : 8   -> 6
            // 0.001024 : 9   -> 7
            prefix = (int)Math.Ceiling(numMoji / 3.0);

            // A nonzero Flag can only lower the unit. With LBA 2048 and Flag 2, the automatic MB
            // drops to KB and 1024 is shown; a Flag above the automatic unit has no effect.
            if (Flag != 0 && prefix > Flag)
            {
                prefix = Flag;
            }

            switch (prefix)
            {
                case 1: result = "B"; break;
                case 2: value = value / 1024; result = " KB"; break;
                case 3: value = value / 1048576; result = " MB"; break;
                case 4: value = value / 1073741824; result = " GB"; break;
                case 5: value = value / 1099511627776; result = " TB"; break;
                case 6: value = value / 1125899906842624; result = " PB"; break;
                case 7: value = value / 1152921504606846976; result = " EB"; break;
            }

            if (numMoji % 3 == 1)
            {
                valueTemp = Math.Round((decimal)(value), 1);
            }
            else
            {
                valueTemp = Math.Round((decimal)(value), 0);
            }

            result = valueTemp.ToString() + result;
            return (result);
        }
    }
}
