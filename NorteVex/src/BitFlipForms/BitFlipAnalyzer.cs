/*
 * Holds the IO handles and drive info for bit-flip analysis. One constructor takes a port, the
 * other an Aspi interface, and each leaves the other handle unset.
 */
using System;





using NorteVexDirectIO;

using SelviNor;

using NorteVex.Common;


namespace NorteVex.BitFlipForms
{
    public class BitFlipAnalyzer
    {
        public DirectIO m_diTest;
        public PortInfo m_ptAtaIO;
        public AspiIO m_AspiIO;
        /// <summary>
        /// The constructors replace this default with the drive info passed in.
        /// </summary>
        public HDDInfoStruct m_Hddinfo = new HDDInfoStruct();

        public BitFlipAnalyzer(DirectIO diMain, PortInfo ptAtaInfo, HDDInfoStruct Hdd_info)
        {
            m_diTest = diMain;
            m_ptAtaIO = ptAtaInfo;
            m_Hddinfo = Hdd_info;
        }

        public BitFlipAnalyzer(DirectIO diMain, AspiIO ptAspiInfo, HDDInfoStruct Hdd_info)
        {
            m_diTest = diMain;
            m_AspiIO = ptAspiInfo;
            m_Hddinfo = Hdd_info;
        }

        
        public int ExecuteBitFlip(Int64 lTargetCyl, uint uiCylLen, uint uiTargetHead, uint uiTargetSec, uint uiSecLen, Int32 iSecStep, uint uiCompareCount, Int32 iSrvInfo)
        {
            int iErrCode = 0;           
           return iErrCode;
        }
    }
}
