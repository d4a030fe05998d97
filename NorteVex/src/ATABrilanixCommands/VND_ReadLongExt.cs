using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using NorteVexDirectIO;
using NorteVexDirectIO.Constants;
using NorteVex;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
    /// <summary>
    /// This command allow the host to read from the media a 520 bytes long data
    /// field.
    /// </summary>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_ReadLongExt"]/VND_ReadLongExt/Description/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_ReadLongExt"]/VND_ReadLongExt/InputValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_ReadLongExt"]/VND_ReadLongExt/ReturnValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_ReadLongExt"]/VND_ReadLongExt/Example/*'/>
    public sealed class VND_ReadLongExt : ATABrilanixCommand
    {
        /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_ReadLongExt"]/VND_ReadLongExt/Constructor/*'/>
        public	VND_ReadLongExt(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList  alComRegisterList ) //constructor1		//for the default
        {	
            /// Set the default value.
            diCmd		= aioVal;
            // Kept for IssueCommand, which reads blReadLongExt, Over48BitLBAFlag and
            // blDisableDataReg from it to choose between the extended and plain forms.
            m_Hddinfo	= Hddinfo;		
            alRegisterList = alComRegisterList;	//2008.01.04
        }

        /// <include file='../ATABrilanixCommands.cs' path='NorteVex/ATACommand/AspiBrilanixCommand/method[@name="NorteVex.ATABrilanixCommands.ATABrilanixCommand_.IssueCommand"]/IssueCommand/*'/>
        public override int IssueCommand(	PortInfo ptAtaIO, ulong ulLBA, int iBlock)
        {	
            int             iRetValue   =   0;
            TaskFileRegStruct tfIn      = new TaskFileRegStruct();
            tfIn.Init();

            ///----------------------------------------------------------------------------------------
            /// Check "Support 48 Bit Low Level Format" ?
            /// @see Support 48 Bit Low Level Format
            /// caution ======================================================================================
            /// When set IDE Shared Controller in Device Manager, we can't check to "Support 48 Bit Low Level Format"
            /// because primary, slave is Single device. therefore, the code doesn't enter into the IF code.
            /// @see Read/Write Long Extended
            if (m_Hddinfo.blReadLongExt)
            {
                // The extended form builds a 48-bit address from the drive flags, then forces the
                // sector count to 1, so only one long sector is read whatever iBlock is.
                tfIn	=	LBA_to_TFAddressReg(ptAtaIO, ulLBA, m_Hddinfo.Over48BitLBAFlag, m_Hddinfo.blDisableDataReg);
                tfIn.SC_Reg				=	(byte)1;
                tfIn.CMD_Reg			=	(byte)0x84;		//84h V Read Long Extended
            }
            else
            {
                // The plain form passes iBlock as the sector count and false for the 48-bit flag,
                // so the address stays in 28-bit range.
                tfIn	=	LBA_to_TFAddressReg(ptAtaIO, ulLBA, iBlock, false);
                tfIn.CMD_Reg				=	(byte)0x22;		//22h V Read Long
            }

            /// Read Long Command 
            /// -----------------------------------------------------------------------------------------
            /// Execute Command and Get DRQ
            iRetValue	= ExecuteCommandwithDataRead(ptAtaIO, tfIn, iBlock, false); 
            

            /// 2007.03.14	iRetvalue == 3 (Good)   
            if( iRetValue == 3)		// Data read from HDD
            {	//correspond to ECC	
                // The ECC bytes are read only after a result of 3, which means the data phase
                // finished; any other result is returned as is and no ECC read happens.
                iRetValue  = ECCDataRead(ptAtaIO);						// ECC Read
            }
            
            return  iRetValue;
        }
    }	// class VND_ReadLongExt
}
