/*
 * Chooses a zone decoder from the drive's model type and fills a ZoneInfo with its results.
 * SetZoneData maps the model to one DecodeZoneFor subclass and hands it the security level, port,
 * drive information and command list. It then asks the decoder for the zone structure, checks the
 * head count and copies the decoder's status codes back. For mobile and ARM layouts the mapping
 * also sets bZoneFormatType in m_ziData before decoding. GetZoneInfo returns whatever structure
 * was stored last.
 */
using System.Collections;

using NorteVex.Common;
using NorteVexDirectIO;

namespace NorteVex.ATABrilanixTestSequence
{
    public class CZoneData : ATABrilanixTests
    {
        private DecodeZoneFor DecZone;
        public ZoneInfo m_ziData = new ZoneInfo();
        /// <summary>
        /// Stores the caller's command list, which is later passed by reference to the decoder.
        /// </summary>
        public CZoneData(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct hddInfo, ref ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = hddInfo;
            m_alCommandLIst = alCommandList;
            SetVU48BitFlag(ref m_Hddinfo);
        }
        /// <summary>
        /// This overload leaves the command list field as the base class holds it.
        /// </summary>
        public CZoneData(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct hddInfo)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = hddInfo;
            SetVU48BitFlag(ref m_Hddinfo);
        }

        public ZoneInfo GetZoneInfo()
        {
            return m_ziData;
        }

        public int SetZoneData()
        {
            int iTemp = ERROR_ATA_SUCCESS;
            // A plain base decoder is created first so that DecZone is never null at the status
            // copies after the switch, even for an unsupported model.
            DecZone = new DecodeZoneFor();
            switch (m_Hddinfo.ModelType)
            {
                case (byte)ModelList.VALHALLA:
                case (byte)ModelList.EMAIN:
                case (byte)ModelList.CASCADE:
                    DecZone = new DecodeZoneForNomalEvergency();
                    break;

                case (byte)ModelList.ATLAS_IZE:
                    // ATLAS_IZE drives get the SPC-based adaptive emergency decoder only at
                    // security level 5 or above, and the normal one otherwise.
                    if (SecurityLevel >= 5)
                        DecZone = new DecodeZoneForAdaptiveEmergency();
                    else
                        DecZone = new DecodeZoneForNomalEvergency();
                    break;

                case (byte)ModelList.MORAGAPA:
                case (byte)ModelList.SOLEDADPB:
                case (byte)ModelList.CULLY:
                case (byte)ModelList.SUGARPINEB:
                case (byte)ModelList.SOLEDAD:
                case (byte)ModelList.CYCLADES:
                case (byte)ModelList.MORAGAPC:
                case (byte)ModelList.BORACAY:
                case (byte)ModelList.EURIPEDES:
                case (byte)ModelList.MACAW:
                case (byte)ModelList.BRISTOL:
                case (byte)ModelList.MADERA:
                case (byte)ModelList.GANYMEDE:
                case (byte)ModelList.PHOBOS:
                case (byte)ModelList.NOE2:
                case (byte)ModelList.MINERVA:
                case (byte)ModelList.SEKIMORI:
                case (byte)ModelList.MIRA:
                case (byte)ModelList.TITAN:
                case (byte)ModelList.CORDILLERA:
                case (byte)ModelList.TORRENT:
                    DecZone = new DecodeZoneForAdaptiveMobile();
                    m_ziData.bZoneFormatType = 1;	// Mobile
                    break;
                case (byte)ModelList.PALMA:
                    DecZone = new DecodeZoneForNomalDeskTop();
                    break;
                case (byte)ModelList.GEMMINI:
                case (byte)ModelList.SATURN:
                case (byte)ModelList.SCORPIO:
                    DecZone = new DecodeZoneForAdaptiveDeskTop(ref m_Hddinfo);
                    break;
                case (byte)ModelList.MONID_NWS_3xG:
                case (byte)ModelList.MONID_NWS_46G:
                case (byte)ModelList.MONID_NWS_60G:
                case (byte)ModelList.MONID_NWSA_30G:
                case (byte)ModelList.MONID_NWSA_46G:
                case (byte)ModelList.MONID_NWSA_60G:
                case (byte)ModelList.MONID_AL_60G:
                case (byte)ModelList.MONID_MC_60G:
                case (byte)ModelList.MONID_MM_60G:
                case (byte)ModelList.MONID_NWV_60G:
                case (byte)ModelList.MONID_NWQ_60G:
                    DecZone = new DecodeZoneForAdaptiveARM(ref m_Hddinfo);
                    m_ziData.bZoneFormatType = 2;	// ARM
                    break;
                case (byte)ModelList.NEW_SDJ_products_2:
                case (byte)ModelList.MARGO:
                case (byte)ModelList.JEWEL:
                case (byte)ModelList.WICKENBURG:
                case (byte)ModelList.FMX:
                case (byte)ModelList.COTTONWOODLC:
                case (byte)ModelList.COTTONWOODAL:
                case (byte)ModelList.WEKIVALC:
                case (byte)ModelList.WEKIVAAL:
                case (byte)ModelList.NOE:
                case (byte)ModelList.EAVERSON:
                case (byte)ModelList.SUGARPINEA:
                    DecZone = new DecodeZoneForNomalFormat();
                    break;
                default:
                    // An unsupported model returns 5 without decoding; the status fields copied
                    // below then come from the unused base decoder and hold zero.
                    iTemp = 5;
                    break;
            }
            if (iTemp == ERROR_ATA_SUCCESS)
            {
                // The security level has to be set before GetZoneInfoStruct, because the base
                // decoder passes it on to each reserved-area reader it creates.
                DecZone.SecurityLevel = SecurityLevel;
                DecZone.SetParameterForZoneDecode(m_diTest, ref m_ptAtaIO, ref m_Hddinfo, ref m_alCommandLIst);
                iTemp = DecZone.GetZoneInfoStruct(ref m_ziData);
                // A head count outside 1-10 overrides the decoder's result with 1, so a decoder
                // that returned 0 but read 0 or 11 heads still fails.
                if (m_ziData.uiNumPhyHd > 10 || m_ziData.uiNumPhyHd < 1)
                {
                    iTemp = 1;
                }
                m_Status = DecZone.pStatus;
            }
            usRdRsvAreaStatus = DecZone.usRdRsvAreaStatus;
            usMFGPRdStatus = DecZone.usMFGPRdStatus;
            return iTemp;
        }
    }
}
