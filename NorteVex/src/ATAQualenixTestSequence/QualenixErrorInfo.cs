/*
 * Collects error details for a drive at a given error LBA. It reads the drive's extended error
 * code and converts the LBA to a physical cylinder, head and sector. Then, inside engineering and
 * native modes, it reads the skewed address to get the physical sector number. Every command
 * object gets the same port and command list. Each mode switched ON is switched OFF again in
 * reverse order. Drives with ModelType 10 or higher use the alternate address, upper-native and
 * SNA sector calls.
 */
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATAQualenixCommands;

namespace NorteVex.ATAQualenixTestSequence
{
    public sealed class QualenixErrorInfo : ATAQualenixTests
    {
        #region [Constructor]
        public QualenixErrorInfo(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
        }

        /// <summary>
        /// Keeps the caller's ArrayList reference, so every command built here is handed the
        /// caller's list.
        /// </summary>
        public QualenixErrorInfo(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            m_alCommandLIst = alCommandList;
        }
        #endregion


        #region [Public Function]
        /// <summary>
        /// ErrInfo.ErrorLBA is read as input. The returned code is that of the last command issued,
        /// so after a successful address read it is the result of switching engineering mode OFF.
        /// </summary>
        public int GetErrorInfo(ref ErrorInfoStruct ErrInfo)
        {
            int iRet = 0;
            CHSRecord CHSOnly = new CHSRecord();

            ExtErrCode cmdErr = new ExtErrCode(m_diTest, ref m_alCommandLIst);
            cmdErr.IssueCommand(m_ptAtaIO);
            // Only the low 8 bits of the error code are kept.
            ErrInfo.ErrCode0 = (byte)cmdErr.uiErrCode;

            ReadPhysicalAddress cmdReadPhyAddr = new ReadPhysicalAddress(m_diTest, ref m_alCommandLIst);
            iRet = cmdReadPhyAddr.IssueCommand(m_ptAtaIO, ErrInfo.ErrorLBA);

            // If the address read fails, CHSOnly keeps the zeros from its constructor, and those
            // zeros are still copied into ErrInfo below.
            if (iRet == 0)
            {
                //Send Command [ECh][B0h][FFh].
                if (m_Hddinfo.ModelType >= 10)
                {
                    cmdReadPhyAddr.GetPhyAddressNew(m_ptAtaIO, ref CHSOnly);
                }
                else
                {
                    cmdReadPhyAddr.GetPhyAddress(m_ptAtaIO, ref CHSOnly);
                }//endif

                //Send Command [FFh][B0h][4Bh].	
                EngineeringMode cmdEng = new EngineeringMode(m_diTest, ref m_alCommandLIst);
                NativeMode cmdND = new NativeMode(m_diTest, ref m_alCommandLIst);
                iRet = cmdEng.IssueCommand(m_ptAtaIO, "ON");
                iRet = cmdND.IssueCommand(m_ptAtaIO, "ON");

                ReadSkewedAddress cmdSkewed = new ReadSkewedAddress(m_diTest, ref m_alCommandLIst);
                SetUpperNativeAddress cmdSetUANative = new SetUpperNativeAddress(m_diTest, ref m_alCommandLIst);

                if (m_Hddinfo.ModelType >= 10)
                {
                    iRet = cmdSetUANative.IssueCommand(m_ptAtaIO, CHSOnly); 
                }
                //endif				
                //SNA Model다. Send Command [20h/24h][00h]								
                iRet = cmdSkewed.IssueCommand(m_ptAtaIO, CHSOnly, (byte)0x00);
                if (iRet == 0)
                {
                    if (m_Hddinfo.ModelType >= 10)
                    {
                        CHSOnly.uiPSN = cmdSkewed.GetPhySectorSNA(m_ptAtaIO);
                    }
                    else
                    {
                        CHSOnly.uiPSN = cmdSkewed.GetPhySector(m_ptAtaIO);
                    }//endif
                }

                //Send Command [FFh][B0h][09h].
                iRet = cmdND.IssueCommand(m_ptAtaIO, "OFF");
                iRet = cmdEng.IssueCommand(m_ptAtaIO, "OFF");
            }//endif
            ErrInfo.phyCyl = CHSOnly.ulCyl;
            ErrInfo.phyHead = CHSOnly.btHd;
            ErrInfo.phySector = CHSOnly.uiSct;

            ErrInfo.phyPSN = CHSOnly.uiPSN;

            return iRet;
        }
        #endregion

    }//class
}//namespace
