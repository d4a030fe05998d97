using System.Collections;
using System.Collections.Generic;

using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// Product Defect Information
	/// </summary>
	///======================================================================
	public sealed class VND_ProductDefectInformation : ATABrilanixCommand
	{
		public	VND_ProductDefectInformation(NorteVexDirectIO.DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			//copy alComRegisterList -> m_alComRegisterList
			this.alRegisterList = alComRegisterList as ArrayList;
		}
		~VND_ProductDefectInformation()
		{
		}
		/// <summary>
		/// Reads byNmBlk blocks of 256 words into the uiBuffer field, which must hold that many
		/// blocks (byNmBlk 0 means 256). byBnkType is ORed into the DH low bits, so it must fit in
		/// the low nibble to keep 0xA0 intact.
		/// </summary>
		public int IssueCommand(PortInfo ptAtaIO, byte byNmBlk, byte byOffset, byte byDefType, byte byBnkType)
		{
			int iRet = 1;

			iRet = GetStatus(ref ptAtaIO);
			// Nothing is sent unless the drive reports ready.
			if(iRet != NO_ERROR)
				return iRet;

			//Set TASK FILE register
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();
			tf_reg.Init();

			tf_reg.FT_Reg		= 0xA8;	//Features, Command code of VND_ProductDefectInformation
			tf_reg.SC_Reg		= byNmBlk;			//Sector Count, Number of blocks of 256bytes transfered
			tf_reg.SN_Reg		= byOffset;			//Sector Number, Offset from beginning of list
			tf_reg.CL_Reg		= byDefType;		//Cylinder Low
			tf_reg.CH_Reg		= 0x00;				//Cylinder High
			tf_reg.DH_Reg		= (byte)(0xA0 | byBnkType);	//Drive/Head
			tf_reg.CMD_Reg		= 0xFE;				//Command

			tf_reg.VU_DataFlg	= DataFlag.DF_READ;

			///		Issue the command.		1
			///		Product Defect List		|
			///		dtpWaitxxxxx				|(Check command is BUSY and wait?)
			///		dtpPIO						| DATA Read
			///		dtpEndCmd				1 
			iRet = ExecuteCommand(ptAtaIO, tf_reg);

			int k;
			if (byNmBlk==0x00) k=256;
			else k=byNmBlk;
			for (int j =0; j<k; j++) 
			{
				iRet = WaitBusy(m_WaitTime, ref ptAtaIO);

				// The transfer stops when WaitBusy returns NO_ERROR or 5.
				if((iRet==NO_ERROR) || (iRet==5))	break;

				// When DRQ clears, the drive has no more data, and the loop may end before k
				// blocks.
				if ((ReadSTSRegister(ref ptAtaIO) & 0x08) == 0) break;

				for (int i=0; i<256; i++)
					uiBuffer[i+j*256]=ReadDATRegister(ref ptAtaIO);
			}

			//Wait ALT_STATUS
			iRet = WaitBusy( WaitVeryShort, ref ptAtaIO);

			return iRet;
		}
	}
}	//namespace
