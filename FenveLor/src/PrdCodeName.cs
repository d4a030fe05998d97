using System;
using System.Collections;

/*==========================================
 * This module is primary for the external to reference.
 * It has so many method to access the component setting.
 * ==========================================*/
namespace FenveLor
{
    /*
     * This component is mainly for getting product name from product code read from sfis
     */
    public class PrdCodeName 
    {
        int iContain = 0;
        /// <summary>
        /// sPrdCd and sMidTyp are parallel lists. Index i in one pairs with index i in the other,
        /// so every add and remove must change both together.
        /// </summary>
        ArrayList sPrdCd;
        ArrayList sMidTyp;

        /// <summary>
        /// Init instance
        /// </summary>
        /// 
        public PrdCodeName()
        {
            init();
        }

        
        #region private methods
        /// <summary>
        /// Replaces both lists and resets the default count to zero, so refresh removes defaults
        /// too.
        /// </summary>
        private void init()
        {
            sPrdCd = new ArrayList();
            sMidTyp = new ArrayList();

            iContain = sPrdCd.Count;
        }

        #endregion

        /// <summary>
        /// clear all previous setting
        /// </summary>
        public void refresh()
        {
            init();
        }

        /// <summary>
        /// Add to specified product code and midtype
        /// </summary>
        /// <returns>
        /// True: Success
        /// False: Failure
        /// </returns>
        public bool add(string sPrdCode, string sMfgidType)
        {
            // Null or empty values are rejected. Duplicate codes are still accepted, but lookups
            // only ever see the first one.
            bool bRetCode = false;

            if (sPrdCode != null && sMfgidType != null)
                if (sPrdCode != "" && sMfgidType != "")
                {
                    sPrdCd.Add(sPrdCode);
                    sMidTyp.Add(sMfgidType);

                    bRetCode = true;
                }
            return bRetCode;
        }
        /// <summary>
        /// add range of product code and midtype in ArrayList
        /// </summary>
        /// <returns>
        /// True: Success
        /// False: Failure
        /// </returns>
        public bool addrange(string[] sPrdCodeList, string[] sMfgidTypeList)
        {
            bool bRetCode = false;

            // Unlike add, this performs no null or empty check on individual elements. It only
            // requires both arrays to be non-null and the same length. An empty pair of arrays
            // still returns true.
            if (sPrdCodeList != null && sMfgidTypeList != null)
                if (sPrdCodeList.Length == sMfgidTypeList.Length)
                {
                    sPrdCd.AddRange(sPrdCodeList);
                    sMidTyp.AddRange(sMfgidTypeList);
                    bRetCode = true;
                }
            return bRetCode;
        }

        //default value is 0, if the value is not zero, then previous buzy
        //could invoke this to set the value as the current contained items.
        public void SetDefCount()
        {
            iContain = sPrdCd.Count;
        }

        /// <summary>
        /// del to specified product code in ArrayList
        /// </summary>
        /// <returns>
        /// True: Success
        /// False: Failure
        /// </returns>
        public bool del(string sPrdCode)
        {
            bool bRetCode = false;

            // Only the first occurrence of the code is a candidate for deletion, and the call
            // fails if that occurrence is a default.
            if (sPrdCd.Contains(sPrdCode))
            {
                int index = sPrdCd.IndexOf(sPrdCode);
                if (index < iContain) //cannot del default item
                    return bRetCode;

                sPrdCd.RemoveAt(index);
                sMidTyp.RemoveAt(index);
                bRetCode = true;
            }
            return bRetCode;
        }

        /// <summary>
        /// seek to specified product code in ArrayList
        /// </summary>
        /// <returns>
        /// True: exist
        /// False: not exist
        /// </returns>
        public bool contain(string sPrdCode)
        {
            bool bRetCode = false;

            if (sPrdCd.Contains(sPrdCode))
            {
                bRetCode = true;
            }

            return bRetCode;
        }

        /// <summary>
        /// Get the count of itmes in ArrayList
        /// </summary>
        /// <returns>
        /// specified integer
        /// </returns>
        public int getCount()
        {
            return sPrdCd.Count;
        }
        /// <summary>
        /// Gets all product code in new memory string array
        /// </summary>
        public void getNewList(ref string[] sPrdCodeout)
        {
            sPrdCodeout = new string[sPrdCd.Count];
            sPrdCd.CopyTo(sPrdCodeout);
        }
        /// <summary>
        /// Gets all product code with specified midtype in new memory string array
        /// </summary>
        /// <returns>
        /// Return if success or not
        /// </returns>
        public bool getNewList(string sMfgidType, ref string[] sPrdCodeout)
        {
            bool bRetCode = false;
            int iItemNo = 0;
            int i = 0;

            for (i = 0; i < sPrdCd.Count; i++)
            {
                if (sMidTyp[i].ToString() == sMfgidType)
                    iItemNo++;
            }
            if (iItemNo > 0)
            {
                sPrdCodeout = new string[iItemNo];
                int j = 0;
                for (i = 0; i < sPrdCd.Count; i++)
                {
                    if (sMidTyp[i].ToString() == sMfgidType)
                    {
                        sPrdCodeout[j] = sPrdCd[i].ToString();
                        j++;
                    }
                }
                bRetCode = true;
            }
            return bRetCode;
        }
        /// <summary>
        /// check to specified product code and the midtype equal to "MODEL"
        /// </summary>
        /// <returns>
        /// True: midtype is "MODEL"
        /// False: otherwise
        /// </returns>
        public bool chkOD(string sPrdCode)
        {
            bool bRetCode = false;

            if (sPrdCd.Contains(sPrdCode))
            {
                int index = sPrdCd.IndexOf(sPrdCode);
                if (sMidTyp[index].ToString() == "MODEL")
                {
                    bRetCode = true;
                }
            }
            return bRetCode;
        }

        /// <summary>
        /// check to specified product code and the midtype equal to "UNKNOWN"
        /// </summary>
        /// <returns>
        /// True: midtype is "UNKNOWN"
        /// False: otherwise
        /// </returns>
        public bool chkMD(string sPrdCode)
        {
            bool bRetCode = false;

            if (sPrdCd.Contains(sPrdCode))
            {
                int index = sPrdCd.IndexOf(sPrdCode);
                if (sMidTyp[index].ToString() == "UNKNOWN")
                {
                    bRetCode = true;
                }
            }
            return bRetCode;
        }
    }
}
