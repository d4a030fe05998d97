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
    /// This command allow the host to write to the media a 520 bytes long data
    /// field.
    /// </summary>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_WriteLongExt"]/VND_WriteLongExt/Description/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_WriteLongExt"]/VND_WriteLongExt/InputValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_WriteLongExt"]/VND_WriteLongExt/ReturnValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_WriteLongExt"]/VND_WriteLongExt/Example/*'/>
    public sealed class VND_WriteLongExt : ATABrilanixCommand
    {
        /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_WriteLongExt"]/VND_WriteLongExt/Constructor/*'/>
        public	VND_WriteLongExt(DirectIO aioVal, HDDInfoStruct Hddinfo) //constructor1		//for the default
        {	
            /// Set the default value.
            diCmd		= aioVal;
            // This constructor leaves alRegisterList unset, so no trace list from the caller is
            // attached.
            m_Hddinfo	= Hddinfo;			
        }

        /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_WriteLongExt"]/VND_WriteLongExt/Constructor/*'/>
        public	VND_WriteLongExt(DirectIO aioVal, HDDInfoStruct Hddinfo, ref ArrayList  alComRegisterList) //constructor1 for Trace
        {	
            /// Set the default value.
            diCmd		= aioVal;
            m_Hddinfo	= Hddinfo;		
            alRegisterList = alComRegisterList;			//2008.01.04
        }

        /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="VND_WriteLongExt"]/VND_WriteLongExt/SetDataBuffer/*'/>
        public void SetDataBuffer(uint PatternData, byte PatternECC)
        {
            int i;
            // 256 uints make 1024 bytes of data pattern, the block written under i_KByte = 1.
            int ibuffer = 256;       

            uiBuffer	= new uint[ibuffer];
            for(i = 0; i < ibuffer; i++)
            {
                uiBuffer[i]= PatternData;
            }

            // Four ECC bytes follow the data; with 1024 bytes of data the drive receives 1028
            // bytes in total.
            ibuffer		= 4;
            byECC		= new byte[ibuffer];
            for(i = 0; i < ibuffer; i++)
            {
                byECC[i] = PatternECC;
            }

        }

        /// <include file='../ATABrilanixCommands.cs' path='NorteVex/ATACommand/AspiBrilanixCommand/method[@name="NorteVex.ATABrilanixCommands.ATABrilanixCommand_.IssueCommand"]/IssueCommand/*'/>
        public override int IssueCommand(	PortInfo ptAtaIO, ulong ulLBA)
        {	
            int             iRetValue   =   0;
            // 1 is used both as the sector count and as the block count for the data write, so the
            // count sent to the drive matches the length of uiBuffer.
            int             i_KByte     =   1;  //1K_Byte
            TaskFileRegStruct tfIn      = new TaskFileRegStruct();
            tfIn.Init();

            ///----------------------------------------------------------------------------------------
            /// Check "Support 48 Bit Low Level Format" ?
            /// @see Support 48 Bit Low Level Format
            /// caution ======================================================================================
            /// When set IDE Shared Controller in Device Manager, we can't check to "Support 48 Bit Low Level Format"
            /// because primary, slave is Single device. therefore, the code doesn't enter into the IF code.
            ///----------------------------------------------------------------------------------------
            /// Write Long *Command 
            /// @see Read/Write Long Extended
            if(m_Hddinfo.blReadLongExt)
            {
                // The extended form builds a 48-bit address from the drive flags and sends a
                // sector count of 1.
                tfIn	=	LBA_to_TFAddressReg(ptAtaIO, ulLBA, m_Hddinfo.Over48BitLBAFlag, m_Hddinfo.blDisableDataReg);
                tfIn.SC_Reg				=	(byte)i_KByte;
                tfIn.CMD_Reg			=	(byte)0x85;		// 85h V Write Long Extended
            }
            else
            {
                // The plain form sends the count through the address helper with the 48-bit flag
                // forced off.
                tfIn	=	LBA_to_TFAddressReg(ptAtaIO, ulLBA, i_KByte, false);
                tfIn.CMD_Reg				=	(byte)0x32;		// 32h V Write Long
            }

            /// Pattern Write
            /// -----------------------------------------------------------------------------------------
            /// Execute Command and Get DRQ	*Write 
            iRetValue	= ExecuteCommandwithDataWrite(ptAtaIO, tfIn, uiBuffer, i_KByte, true); 

            /// 2007.03.14  iRetValue == 3 (Good)
            if(iRetValue == 3)		// Data write to HDD
            {	//correspond to ECC	
                // ECC bytes go out only after a result of 3 shows the data phase finished; other
                // results skip the ECC write and are returned unchanged.
                iRetValue  = ECCDataWrite(ptAtaIO, byECC);					// ECC Write	
            }

            return	iRetValue;
        }
    }	//class VND_WriteLongExt
}
