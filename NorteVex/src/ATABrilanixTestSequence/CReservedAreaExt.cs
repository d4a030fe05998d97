/*
 * Specialises CReservedArea to read the reserved-area mapping with the extended inquiry command.
 * Both constructors create that command after calling CreateAddressTable for the model, and
 * GetReserveAreaMappingData retries the command up to iMaxPerformCount times.
 */
using System.Collections;

using NorteVex.Common;
using NorteVexDirectIO;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// Summary description for CReservedAreaExt.
    /// </summary>
    public sealed class CReservedAreaExt : CReservedArea
    {
        public CReservedAreaExt(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, ref ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            SetVU48BitFlag(ref m_Hddinfo);
            CreateAddressTable(Hdd_info.ModelType);
            // The list is stored before the command is created, because the command takes it by
            // reference.
            m_alCommandLIst = alCommandList;
            dftInqRMap = new DFT_InquiryReservedAreaMappingEXT(m_diTest, ref m_alCommandLIst);
        }
        public CReservedAreaExt(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            SetVU48BitFlag(ref m_Hddinfo);
            CreateAddressTable(Hdd_info.ModelType);
            dftInqRMap = new DFT_InquiryReservedAreaMappingEXT(m_diTest, ref m_alCommandLIst);
        }

        protected sealed override int GetReserveAreaMappingData()
        {
            int iResult = 0;
            // A soft reset follows each failed attempt, the last one included. The final result
            // and the command's status are returned, and an iMaxPerformCount of 0 returns 0
            // without issuing anything.
            for (int i = 0; i < this.iMaxPerformCount; ++i)
            {
                iResult = dftInqRMap.IssueCommand(m_ptAtaIO);    // Issue "DFT_InquiryReservedAreaMapping"
                if (iResult == ERROR_ATA_SUCCESS)
                {
                    break;
                }
                else
                {
                    IssueSoftReset();
                    continue;
                }
            }
            m_Status = dftInqRMap.m_bStatus;

            return iResult;
        }
    }
}
