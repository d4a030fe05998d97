/*
 * Maps a six-character id to a product name by matching its first three characters against stored
 * three-character patterns, using the wildcard rules of the inherited Chk. Two parallel lists hold
 * each pattern and its name at the same index, and add, addrange, del and clear keep them in step.
 * Entries loaded before SetDefCount is called become defaults that del refuses to remove, until
 * clear resets that count.
 */
using System;
using System.Collections;

namespace FenveLor
{
    public class Mfgid2PrdName : StringChk
    {
        /// <summary>
        /// Number of leading list entries protected from del; zero until SetDefCount is called.
        /// </summary>
        int iContain = 0;
        ArrayList sMfgidPat = new ArrayList();
        ArrayList sPrdName = new ArrayList();
        StringChk sc = new StringChk();

        public Mfgid2PrdName()
        {
        }
        /// <summary>
        /// Scans every pattern without stopping, so when several match, sPN ends up holding the
        /// last matching name. sPN is left unchanged when nothing matches. For example, id "XYZ123"
        /// gives prefix "XYZ", which matches "@@@" but not "XY#".
        /// </summary>
        public Boolean getPN(string sMfgid, ref string sPN)
        {
            Boolean bRetCode = false;

            if (sMfgid.Length != 6)
                return bRetCode;

            for (int i = 0; i < sMfgidPat.Count; i++)
            {
                if (Chk(sMfgid.Substring(0, 3), sMfgidPat[i].ToString()))
                {
                    sPN = sPrdName[i].ToString();
                    bRetCode = true;
                }
            }
            return bRetCode;
        }

        /// <summary>
        /// Same scan as getPN, but it only reports whether any pattern matches.
        /// </summary>
        public Boolean chkMfgid(string sMfgid)
        {
            Boolean bRetCode = false;

            if (sMfgid.Length != 6)
                return bRetCode;

            for (int i = 0; i < sMfgidPat.Count; i++)
            {
                if (Chk(sMfgid.Substring(0, 3), sMfgidPat[i].ToString()))
                {
                    bRetCode = true;
                }
            }
            return bRetCode;
        }

        /// <summary>
        /// True only when the name that getPN settles on is one of the three listed.
        /// </summary>
        public Boolean chkMD(string sMfgid)
        {
            Boolean bRetCode = false;

            if (sMfgid.Length != 6)
                return bRetCode;

            string sPrdName = "";
            if (getPN(sMfgid, ref sPrdName))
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
        /// Pairs with a pattern that is not exactly three characters or with an empty name are
        /// skipped. The result is true if at least one pair was added.
        /// </summary>
        public Boolean addrange(string[] sMfgidPatIn, string[] sPrdNameIn)
        {
            Boolean bRetCode = false;

            if (sMfgidPatIn == null || sPrdNameIn == null || sMfgidPatIn.Length != sPrdNameIn.Length)
                return bRetCode;

            for (int i = 0; i < sMfgidPatIn.Length; i++)
            {
                if (sMfgidPatIn[i].Length != 3 || sPrdNameIn[i].Length ==0)
                    continue;
                sMfgidPat.Add(sMfgidPatIn[i]);
                sPrdName.Add(sPrdNameIn[i]);
                bRetCode = true;
            }

            return bRetCode;
        }
        /// <summary>
        /// Call this after loading the defaults so that del cannot remove them.
        /// </summary>
        public void SetDefCount()
        {
            iContain = sMfgidPat.Count;
        }
        public bool add(string sMfgid, string sPN)
        {
            bool bRetCode = false;
            if (sMfgid.Length != 6 || sPN.Length == 0)
                return bRetCode;
            // The prefix is stored as a pattern, so any wildcard characters in it act as wildcards
            // in later matches.
            sMfgidPat.Add(sMfgid.Substring(0, 3));
            sPrdName.Add(sPN);
            bRetCode = true;
            return bRetCode;
        }
        public bool del(string sMfgid)
        {
            bool bRetCode = false;
            if (sMfgid.Length != 6)
                return bRetCode;
            // The prefix is found by plain string equality, not by pattern matching, and only the
            // first equal entry is checked against the protected range.
            string sPat = sMfgid.Substring(0, 3);
            if (sMfgidPat.Contains(sPat))
            {
                int i = sMfgidPat.IndexOf(sPat);
                if (i < iContain) //cannot del default item
                    return bRetCode;
                sMfgidPat.RemoveAt(i);
                sPrdName.RemoveAt(i);
                bRetCode = true;
            }
            return bRetCode;
        }
        public bool clear()
        {
            bool bRetCode = false;
            sMfgidPat.Clear();
            sPrdName.Clear();
            // Sets the protected count back to zero, so everything added afterwards can be
            // deleted.
            iContain = sMfgidPat.Count;
            bRetCode = true;
            return bRetCode;
        }
    }
}
