using System;

/*================================================
 * String check modules
 * char '@' for letter
 * char '#' for number
 * char '&' for letter & number
 * char '$' for letter & number without IO
 * ===============================================*/  
namespace FenveLor
{
    public class StringChk
    {
        public StringChk()
        { }
        /// <summary>
        /// Strings of different lengths fail at once. Otherwise the first position that fails ends
        /// the check. For example, "A1Z" against "@#$" passes, while "O12" against "$##" fails at
        /// 'O'.
        /// </summary>
        public Boolean Chk(string sin, string spat)
        {
            int iLenIn = sin.Length;
            int iLenPat = spat.Length;
            int i = 0;

            if (iLenIn != iLenPat)
                return false;
            char chrIn, chrPat;
            Boolean bAllGood = true;

            for (i = 0; i < iLenIn; i++)
            {
                chrIn = Convert.ToChar(sin.Substring(i, 1)); //input char
                chrPat = Convert.ToChar(spat.Substring(i, 1));//pattern char
                switch (chrPat)
                {
                    case '#':
                        bAllGood = bAllGood && isnumeric(chrIn);
                        break;
                    case '@':
                        bAllGood = bAllGood && isalpha(chrIn);
                        break;
                    case '&':
                        bAllGood = bAllGood && isnumalp(chrIn);
                        break;
                    case '$':
                        bAllGood = bAllGood && isnumalp_io(chrIn);
                        break;
                    // Any character other than the four wildcards, including lowercase letters,
                    // must equal the input character exactly.
                    default:
                        bAllGood = bAllGood && issame(chrIn, chrPat);
                        break;
                }

                if (bAllGood == false)
                    return false;
            }

            return bAllGood;
        }
        private Boolean isnumeric(char cletter)
        {
            if (cletter >= '0' && cletter <= '9')
                return true;
            return false;
        }
        private Boolean isalpha(char cletter)
        {
            // Only uppercase ASCII letters qualify, so lowercase input fails '@'.
            if (cletter >= 'A' && cletter <= 'Z')
                return true;
            return false;
        }
        private Boolean isnumalp(char cletter)
        {
            if ((cletter >= 'A' && cletter <= 'Z') || (cletter >= '0' && cletter <= '9'))
                return true;
            return false;
        }
        private Boolean isnumalp_io(char cletter)
        {
            if ((cletter >= 'A' && cletter <= 'H') || 
                (cletter >= 'J' && cletter <= 'N') || 
                (cletter >= 'P' && cletter <= 'Z') ||
                 (cletter >= '0' && cletter <= '9'))
                return true;
            return false;
        }
        private Boolean issame(char cinletter, char cpatletter)
        {
            if (cinletter == cpatletter)
                return true;
            return false;
        }
    }
}
