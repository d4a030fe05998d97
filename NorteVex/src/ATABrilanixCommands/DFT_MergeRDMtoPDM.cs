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
    /// Merges the RDM into the PDM
    /// </summary>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_MergeRDMtoPDM"]/DFT_MergeRDMtoPDM/Description/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_MergeRDMtoPDM"]/DFT_MergeRDMtoPDM/InputValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_MergeRDMtoPDM"]/DFT_MergeRDMtoPDM/ReturnValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_MergeRDMtoPDM"]/DFT_MergeRDMtoPDM/Example/*'/>
    public sealed class DFT_MergeRDMtoPDM : ATABrilanixCommand
    {
        /// <include file='../ATABrilanixCommands.cs' path='NorteVex/ATACommand/AspiBrilanixCommand/constructor[@name="NorteVex.ATABrilanixCommands.ATABrilanixCommand_"]/constructor/*'/>
        public DFT_MergeRDMtoPDM(	DirectIO diOrg, ref ArrayList  alComRegisterList ) //constructor1
        {	
            // The port object and register list are shared with the caller, not copied; the list
            // is passed by ref so trace entries this command records land in the caller's list.
            diCmd	=	diOrg;	
            alRegisterList = alComRegisterList;
        }

        /// <include file='../ATABrilanixCommands.cs' path='NorteVex/ATACommand/AspiBrilanixCommand/method[@name="NorteVex.ATABrilanixCommands.ATABrilanixCommand_.IssueCommand"]/IssueCommand/*'/>
        public override int IssueCommand(	PortInfo ptAtaIO,	int waittime, ref double Progress)
        {	
            // Zero is only a placeholder; whatever ExecuteCommand returns is passed back
            // unchanged.
            int             iRetValue   =   0;			
            // Set before ExecuteCommand so the base class polls the port with a wait of 1 on this
            // command; the waittime argument is never read here.
            m_WaitTime                  =  (int)1;			
            TaskFileRegStruct tfIn      = new TaskFileRegStruct();
            // Init clears every register first, so only the ones set below carry values to the
            // drive; SC, SN, CL and CH stay at their cleared state.
            tfIn.Init();

            /// Task File Registers Settings
            /// @see Task file registers
            tfIn.DH_Reg					=	(byte)(DriveAddress.Primary 
                | DriveHead.Execute);		// Drive Header
            // The Features value picks the sub-operation of the shared F7h opcode: 11h merges, 22h
            // clears, 44h formats. Changing it changes what the drive does, not how the command is
            // sent.
            tfIn.FT_Reg					=	(byte)0x11;			// Features Register
            // All three commands in this file go out as F7h and differ only in Features, so the
            // opcode must stay the same across them.
            tfIn.CMD_Reg				=	(byte)0xF7;			// Command Register
            // Zero tells ExecuteCommand to expect no data phase; setting it would make the base
            // class wait for DRQ that this command never raises.
            tfIn.VU_DataFlg             =	DataFlag.DF_NONDATA;					// NonDataTransfer

            /// Execute Command
            iRetValue	=	ExecuteCommand( ptAtaIO, tfIn);			
            
            // The Progress reference is never written, so a caller sees whatever value it passed
            // in.
            return iRetValue;
        }
    }	// DFT_MergeRDMtoPDM

    /// <summary>
    /// Clears the RDM
    /// </summary>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_ClearRDM"]/DFT_ClearRDM/Description/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_ClearRDM"]/DFT_ClearRDM/InputValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_ClearRDM"]/DFT_ClearRDM/ReturnValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_ClearRDM"]/DFT_ClearRDM/Example/*'/>
    public sealed class DFT_ClearRDM : ATABrilanixCommand
    {
        /// <include file='../ATABrilanixCommands.cs' path='NorteVex/ATACommand/AspiBrilanixCommand/constructor[@name="NorteVex.ATABrilanixCommands.ATABrilanixCommand_"]/constructor/*'/>
        public DFT_ClearRDM(	DirectIO diOrg, ref ArrayList  alComRegisterList ) //constructor1
        {	
            diCmd	=	diOrg;	
            alRegisterList = alComRegisterList;
        }

        /// <include file='../ATABrilanixCommands.cs' path='NorteVex/ATACommand/AspiBrilanixCommand/method[@name="NorteVex.ATABrilanixCommands.ATABrilanixCommand_.IssueCommand"]/IssueCommand/*'/>
        public override int IssueCommand(	PortInfo ptAtaIO)
        {	
            int             iRetValue   =   0;		
            m_WaitTime                  =  (int)1;			
            TaskFileRegStruct tfIn      = new TaskFileRegStruct();
            tfIn.Init();

            /// Task File Registers Settings
            /// @see Task file registers
            tfIn.DH_Reg					=	(byte)(DriveAddress.Primary 
                | DriveHead.Execute);		// Drive Header
            // Features 22h selects clearing the RDM under the same F7h opcode.
            tfIn.FT_Reg					=	(byte)0x22;			// Features Register
            tfIn.CMD_Reg				=	(byte)0xF7;			// Command Register
            // No data phase, as with the merge command.
            tfIn.VU_DataFlg             =	DataFlag.DF_NONDATA;					// NonDataTransfer

            /// Execute Command
            iRetValue	=	ExecuteCommand( ptAtaIO, tfIn);			
            
            return iRetValue;
        }
    }	// DFT_ClearRDM

    /// <summary>
    /// Formats the user area
    /// </summary>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_FormatUserArea"]/DFT_FormatUserArea/Description/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_FormatUserArea"]/DFT_FormatUserArea/InputValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_FormatUserArea"]/DFT_FormatUserArea/ReturnValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="DFT_FormatUserArea"]/DFT_FormatUserArea/Example/*'/>
    public sealed class DFT_FormatUserArea : ATABrilanixCommand
    {
        /// <include file='../ATABrilanixCommands.cs' path='NorteVex/ATACommand/AspiBrilanixCommand/constructor[@name="NorteVex.ATABrilanixCommands.ATABrilanixCommand_"]/constructor/*'/>
        public DFT_FormatUserArea(	DirectIO diOrg, ref ArrayList  alComRegisterList ) //constructor1
        {	
            diCmd	=	diOrg;	
            alRegisterList = alComRegisterList;
        }

        /// <include file='../ATABrilanixCommands.cs' path='NorteVex/ATACommand/AspiBrilanixCommand/method[@name="NorteVex.ATABrilanixCommands.ATABrilanixCommand_.IssueCommand"]/IssueCommand/*'/>
        public override int IssueCommand(	PortInfo ptAtaIO)
        {	
            int             iRetValue   =   0;		
            m_WaitTime                  =  (int)1;			
            TaskFileRegStruct tfIn      = new TaskFileRegStruct();
            tfIn.Init();

            /// Task File Registers Settings
            /// @see Task file registers
            tfIn.DH_Reg					=	(byte)(DriveAddress.Primary 
                | DriveHead.Execute);		// Drive Header
            // Features 44h selects formatting the user area under the same F7h opcode.
            tfIn.FT_Reg					=	(byte)0x44;			// Features Register
            tfIn.CMD_Reg				=	(byte)0xF7;			// Command Register
            // Sent as a non-data command even though it formats the user area, so the call returns
            // once the drive reports completion status.
            tfIn.VU_DataFlg             =	DataFlag.DF_NONDATA;					// NonDataTransfer

            /// Execute Command
            iRetValue	=	ExecuteCommand( ptAtaIO, tfIn);			
            
            return iRetValue;
        }
    }	//DFT_FormatUserArea
}
