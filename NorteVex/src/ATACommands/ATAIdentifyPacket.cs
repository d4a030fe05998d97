/*
 * Issues IDENTIFY PACKET DEVICE (0xA1) to the master and reads one block flagged as identify data.
 */
using System;
using System.Windows.Forms;
using System.Management;
using NorteVexDirectIO;


namespace NorteVex.ATACommands
{	public sealed class ATAIdentifyPacket:ATACommand
	{	public ATAIdentifyPacket(NorteVexDirectIO.DirectIO diOrg)
		{	diCmd = diOrg;
		}

        /// <summary>
        /// The field refers to the caller's register list object, so both sides work on the same
        /// list.
        /// </summary>
        public ATAIdentifyPacket(NorteVexDirectIO.DirectIO diOrg, ref System.Collections.ArrayList alComRegisterList)
		{	diCmd = diOrg;
            alRegisterList = alComRegisterList;
		}

		public override Int32 IssueCommand(NorteVex.Common.PortInfo ptAtaIO)
		{	TaskFileRegStruct	TaskFile = new TaskFileRegStruct();

			Int32 retValue = 0; //initialize retValue to PASS

			TaskFile.Init();

			TaskFile.DH_Reg		= (byte)0xA0;			//Master
			TaskFile.CMD_Reg	= (byte)0xA1;			//Identify Packet Device

			retValue = ExecuteCommandwithDataRead(ptAtaIO, TaskFile, 1, true);	//identify : set blockCount 1
            // The result comes from GetStatus, replacing the value returned by the data read.
            retValue = GetStatus(ref ptAtaIO);
			return retValue;
		}
	}
}
