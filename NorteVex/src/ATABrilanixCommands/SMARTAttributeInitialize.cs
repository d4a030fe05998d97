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
    /// SMART Attribute Initialize Command
    ///	SMART(B0h)
    /// </summary>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="SMARTAttributeInitialize"]/SMARTAttributeInitialize/Description/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="SMARTAttributeInitialize"]/SMARTAttributeInitialize/InputValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="SMARTAttributeInitialize"]/SMARTAttributeInitialize/ReturnValue/*'/>
    /// <include file='XML_code_comments.xml' path='NorteVex/ATACommand/AspiBrilanixCommand[@name="SMARTAttributeInitialize"]/SMARTAttributeInitialize/Example/*'/>
    public sealed class SMARTAttributeInitialize : ATABrilanixCommand
    {
        #region define constant variable

        /// <summary>
        /// These values are the function selects a caller passes in bparam; only the low four bits
        /// reach the drive, so each must stay below 10h.
        /// </summary>
        private const byte SET_PARAMETER = 0x00;
        private const byte RESET_WORST_VALUE = 0x01;
        private const byte CLEAR_RAWDATA = 0x02;

        /// <value>Function Select to Set Parameter</value>		
        public byte pSetParameter		{	get { return SET_PARAMETER;		}	}  //2007.09.13 To solve the access method issue for .NET Framework 2.0, it change from value method to property method.
        /// <value>Function Select to Reset Worst Value</value>
        public byte pResetWorstVal		{	get { return RESET_WORST_VALUE;	}	}
        /// <value>Function Select to Clear Raw Data</value>
        public byte pClearRawData		{	get { return CLEAR_RAWDATA;		}	}

        #endregion

        /// <include file='../ATABrilanixCommands.cs' path='NorteVex/ATACommand/AspiBrilanixCommand/constructor[@name="NorteVex.ATABrilanixCommands.ATABrilanixCommand_"]/constructor/*'/>
        public SMARTAttributeInitialize(	DirectIO diOrg, ref ArrayList  alComRegisterList ) //constructor
        {	
            diCmd	=	diOrg;	
            alRegisterList = alComRegisterList;
        }

        /// <include file='../ATABrilanixCommands.cs' path='NorteVex/ATACommand/AspiBrilanixCommand/method[@name="NorteVex.ATABrilanixCommands.ATABrilanixCommand_.IssueCommand"]/IssueCommand/*'/>
        public int IssueCommand(	PortInfo ptAtaIO, byte bparam, byte bSeekRetry, byte bDataRetry)
        {	
            // Unlike the F7h commands, m_WaitTime is not set here, so this command runs with
            // whatever value the base class already holds.
            int             iRetValue   =   0;							//for Return Value
            TaskFileRegStruct tfIn      = new TaskFileRegStruct();
            tfIn.Init();

            /// Task File Registers Settings
            /// @see Task file registers
            tfIn.DH_Reg					=	(byte)(DriveAddress.Primary 
                | DriveHead.Execute			// Drive Header
                | (bparam & 0x0F));				// param = parameters
            // Features FEh sits beside the B0h opcode to pick this SMART sub-command.
            tfIn.FT_Reg					=	(byte)0xFE;
            // SC and SN carry the two retry values straight through with no range check; any byte
            // is sent as given.
            tfIn.SC_Reg					=	bSeekRetry;			//SMART Attribute Parameter (SSD Seek Retry, DataRetry Always 00h)
            tfIn.SN_Reg					=	bDataRetry;
            // 4Fh in Cylinder Low with C2h in Cylinder High is the fixed signature every SMART
            // command needs; without it the drive aborts the command.
            tfIn.CL_Reg					=	(byte)0x4F;			//Contents of Cylinder Low register shall be 4Fh
            tfIn.CH_Reg					=	(byte)0xC2;			//Contents of Cylinder High register shall be C2h
            tfIn.CMD_Reg				=	(byte)0xB0;					//Non-Data Transfer
            tfIn.VU_DataFlg             =	DataFlag.DF_NONDATA;

            /// Execute Command
            iRetValue	=	ExecuteCommand( ptAtaIO, tfIn);			
            
            return iRetValue;
        }
    } //class SMARTAttributeInitialize
}
