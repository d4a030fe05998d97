/*
 * Maps an eight-character serial number to a product name by building a three-character key from
 * its first two characters and its last character, and matching that key against stored patterns
 * with the inherited Chk. Patterns and names sit at the same index in two parallel lists. The
 * first SetDefCount entries are protected from del, and clear lifts that protection.
 */
using System;
using System.Collections;

namespace FenveLor
{
    public class Sn2PrdName : StringChk
    {
        /// <summary>
        /// Count of leading entries that del will not remove.
        /// </summary>
        int iContain = 0;
        ArrayList sSnPat = new ArrayList();
        ArrayList sPrdName = new ArrayList();
        StringChk sc = new StringChk();

        public Sn2PrdName()
        {
        }
        /// <summary>
        /// The key for "AB12345C" is "ABC", which matches the pattern "AB@" but not "@@#". Every
        /// pattern is tried, so the last match decides sPN. On no match, sPN is left as it was.
        /// </summary>
        public Boolean getPN(string sSn, ref string sPN)
        {
            Boolean bRetCode = false;

            if (sSn.Length != 8)
                return bRetCode;

            for (int i = 0; i < sSnPat.Count; i++)
            {
                if (Chk(sSn.Substring(0, 2) + sSn.Substring(7, 1), sSnPat[i].ToString()))
                {
                    sPN = sPrdName[i].ToString();
                    bRetCode = true;
                }
            }
            return bRetCode;
        }

        /// <summary>
        /// Same key and scan as getPN, returning only whether some pattern matched.
        /// </summary>
        public Boolean chkSN(string sSn)
        {
            Boolean bRetCode = false;

            if (sSn.Length != 8)
                return bRetCode;

            for (int i = 0; i < sSnPat.Count; i++)
            {
                if (Chk(sSn.Substring(0, 2) + sSn.Substring(7, 1), sSnPat[i].ToString()))
                {
                    bRetCode = true;
                }
            }
            return bRetCode;
        }

        /// <summary>
        /// True only when the resolved name is one of the three cases below.
        /// </summary>
        public Boolean chkMD(string sSn)
        {
            Boolean bRetCode = false;

            if (sSn.Length != 8)
                return bRetCode;

            string sPrdName = "";
            if (getPN(sSn, ref sPrdName))
            {
                switch (sPrdName)
                {
                    case "DANA":
                    case "DANAPLUS":
                    case "MONICA":
                        bRetCode = true;
                        break;
                }
            }
            return bRetCode;
        }

        /// <summary>
        /// The arrays must be non-null and the same length. Pairs with a pattern that is not three
        /// characters or with an empty name are skipped. Returns true if any pair was stored.
        /// </summary>
        public Boolean addrange(string[] sSnPatIn, string[] sPrdNameIn)
        {
            Boolean bRetCode = false;

            if (sSnPatIn == null || sPrdNameIn == null || sSnPatIn.Length != sPrdNameIn.Length)
                return bRetCode;

            for (int i = 0; i < sSnPatIn.Length; i++)
            {
                if (sSnPatIn[i].Length != 3 || sPrdNameIn[i].Length == 0)
                    continue;
                sSnPat.Add(sSnPatIn[i]);
                sPrdName.Add(sPrdNameIn[i]);
                bRetCode = true;
            }

            return bRetCode;
        }
        /// <summary>
        /// Marks everything stored so far as default, so del will not remove it.
        /// </summary>
        public void SetDefCount()
        {
            iContain = sSnPat.Count;
        }
        public bool add(string sSn, string sPN)
        {
            bool bRetCode = false;
            if (sSn.Length != 8 || sPN.Length == 0)
                return bRetCode;
            // Stores the serial's key rather than the whole serial, so it matches only serials
            // sharing those three characters.
            sSnPat.Add(sSn.Substring(0, 2) + sSn.Substring(7, 1));
            sPrdName.Add(sPN);
            bRetCode = true;
            return bRetCode;
        }
        public bool del(string sSn)
        {
            bool bRetCode = false;
            if (sSn.Length != 8)
                return bRetCode;
            // The key is compared literally with stored patterns. Only its first occurrence is
            // considered, and it is refused when it lies in the protected range.
            string sPat = sSn.Substring(0, 2) + sSn.Substring(7, 1);
            if (sSnPat.Contains(sPat))
            {
                int i = sSnPat.IndexOf(sPat);
                if (i < iContain) //cannot del default item
                    return bRetCode;
                sSnPat.RemoveAt(i);
                sPrdName.RemoveAt(i);
                bRetCode = true;
            }
            return bRetCode;
        }
        public bool clear()
        {
            bool bRetCode = false;
            sSnPat.Clear();
            sPrdName.Clear();
            // Resets protection to zero, matching the emptied lists.
            iContain = sSnPat.Count;
            bRetCode = true;
            return bRetCode;
        }
    }
}
