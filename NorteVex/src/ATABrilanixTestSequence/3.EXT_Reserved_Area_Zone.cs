/*
 * Declares a decoder that, for the MONID models, sets a 16-byte record length and byte offset 80
 * as the place where the zone-information pointer is read. It overrides no decode method, so after
 * a successful table read the base DecodeZONEData result of 1 is what GetZoneInfoStruct returns.
 */
using NorteVex.Common;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// Summary description for DecodeZoneByGetZoneInfomation.
	/// </summary>
    public sealed class DecodeZoneByGetZoneInfomation : DecodeZoneFor
    {
        private const int JUPITER_K_ZONE_INFO_IDX = 80;
        private const int JUPITER_K_ZONE_INFO_REC_LEN = 16;
        private const int iNumofZoneMobile = 24;
        private int iZoneInfoLength;

        public DecodeZoneByGetZoneInfomation(ref HDDInfoStruct hddinfo)
        {
            // Any other model leaves both fields at zero.
            switch (hddinfo.ModelType)
            {
                case (byte)ModelList.MONID_NWSA_60G:
                case (byte)ModelList.MONID_NWSA_46G:
                case (byte)ModelList.MONID_NWSA_30G:
                case (byte)ModelList.MONID_AL_60G:
                case (byte)ModelList.MONID_MC_60G:
                case (byte)ModelList.MONID_NWV_60G:
                case (byte)ModelList.MONID_NWQ_60G:
                case (byte)ModelList.MONID_MM_60G:
                case (byte)ModelList.MONID_NWS_3xG:
                case (byte)ModelList.MONID_NWS_46G:
                case (byte)ModelList.MONID_NWS_60G:
                    iZoneInfoLength = JUPITER_K_ZONE_INFO_REC_LEN;
                    iZoneInfoINDEX = JUPITER_K_ZONE_INFO_IDX;
                    break;
                default:
                    break;
            }
        }
    }
}
