/*
 * Orders SSB log entries for sorts that take an IComparer, such as Array.Sort or ArrayList.Sort.
 * Key picks the order: power-on count, ID, or ID then power-on count, all ascending.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace NorteVex.SCSITestSequence
{
    public class SSBEventRecComparer : IComparer
    {
        /// <summary>
        /// Defaults to POC, so a comparer used without setting Key sorts by POHCount ascending.
        /// </summary>
        public SortKey Key = SortKey.POC;

        public enum SortKey
        {
            ID,
            POC,
            IDPOC
        }

        /// <summary>
        /// Both arguments must be SSBLogEntry instances; any other type throws InvalidCastException
        /// in the casts.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            NorteVex.SCSISJEventTypes.SSBLogEntry SSBLogEx = (NorteVex.SCSISJEventTypes.SSBLogEntry)x;
            NorteVex.SCSISJEventTypes.SSBLogEntry SSBLogEy = (NorteVex.SCSISJEventTypes.SSBLogEntry)y;

            // Compares POHCount from each entry's header; equal counts return 0, so this comparer
            // leaves the relative order of such entries to the sort.
            if (Key == SortKey.POC)
            {
                // Power on count
                if (SSBLogEx.m_SSBLogHeader.POHCount == SSBLogEy.m_SSBLogHeader.POHCount)
                {
                    return 0;
                }
                else if (SSBLogEx.m_SSBLogHeader.POHCount < SSBLogEy.m_SSBLogHeader.POHCount)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else if (Key == SortKey.ID)
            {
                // ID
                if (Convert.ToByte(SSBLogEx.m_ID) == Convert.ToByte(SSBLogEy.m_ID))
                {
                    // m_ID goes through Convert.ToByte on every comparison, so a value that cannot
                    // convert to 0-255 throws instead of ordering.
                    return 0;
                }
                if (Convert.ToByte(SSBLogEx.m_ID) < Convert.ToByte(SSBLogEy.m_ID))
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else if (Key == SortKey.IDPOC)
            {
                // IDPOC sorts by ID first and breaks ties by POHCount: entries (ID 3, count 50),
                // (1, 10), (3, 20) come out as (1, 10), (3, 20), (3, 50).
                if (Convert.ToByte(SSBLogEx.m_ID) < Convert.ToByte(SSBLogEy.m_ID))
                {
                    return -1;
                }
                else if (Convert.ToByte(SSBLogEx.m_ID) == Convert.ToByte(SSBLogEy.m_ID))
                {
                    // POC
                    if (SSBLogEx.m_SSBLogHeader.POHCount == SSBLogEy.m_SSBLogHeader.POHCount)
                    {
                        return 0;
                    }
                    if (SSBLogEx.m_SSBLogHeader.POHCount < SSBLogEy.m_SSBLogHeader.POHCount)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                // Reached only for a Key value outside the three named members; it reports x as
                // greater whatever the entries hold.
                return 1;
            }
        }
    }
}
