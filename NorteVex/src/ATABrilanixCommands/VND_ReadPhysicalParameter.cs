/*
 * Reads a one-sector physical parameter block from the drive with features 0xAD and decodes parts
 * of it. The IssueCommand overloads share the read into uiBuffer. They differ in what they hand
 * back: the status byte, the word buffer itself, or two words taken from it. GetZoneParam parses a
 * per-head zone table from uiBuffer, so an IssueCommand call has to fill that buffer first.
 */
using System.Collections;

using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	///  Read Physical Parameter
	/// </summary>
	///======================================================================
	public sealed class VND_ReadPhysicalParameter : ATABrilanixCommand
	{
		public	VND_ReadPhysicalParameter(NorteVexDirectIO.DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			//copy alComRegisterList -> m_alComRegisterList
			this.alRegisterList = alComRegisterList as ArrayList;
		}

		~VND_ReadPhysicalParameter()
		{
		}

		/// <summary>
		/// Returns 0 on success and 1 when uiBuffer is null or empty, bytBuffer is empty, or the
		/// head count is zero. Head count is at byte 32 and zone count at byte 38. Four-byte
		/// little-endian zone end cylinders start at 56 and two-byte sector counts start at 316,
		/// each laid out head after head.
		/// </summary>
		public int GetZoneParam(ref ZoneInfo ziData)
		{
			int j, i, z;
			int k = 0;
			uint top, vPhysCyl, vNumCyl, vNumSct;
			int err = 0;
			if (this.uiBuffer != null) 
			{
				if (this.uiBuffer.Length > 0)
				{
					// The parse reads bytBuffer after CopybBufferR is called on the first 256
					// words of uiBuffer.
					CopybBufferR(uiBuffer, 0, 256);

					if (bytBuffer.Length > 0)
					{
						ziData.uiNumPhyHd	= bytBuffer[32];
						if (ziData.uiNumPhyHd != 0)
						{

							ziData.uiNumZone	= bytBuffer[38];

							// All per-zone arrays are flat and indexed by k = head*zones + zone.
							ziData.uiBegPhyCyl	= new uint[ziData.uiNumPhyHd * ziData.uiNumZone];
							ziData.uiNumPhyCyl	= new uint[ziData.uiNumPhyHd * ziData.uiNumZone];
							ziData.uiNumPhySct	= new uint[ziData.uiNumPhyHd * ziData.uiNumZone];
							ziData.uiEndPhyCyl	= new uint[ziData.uiNumPhyHd * ziData.uiNumZone];
							ziData.btPhyHd		= new byte[ziData.uiNumPhyHd * ziData.uiNumZone];

							// Total Num Cnt
							ziData.uiNumCylOfHead = new uint[ziData.uiNumPhyHd];

							for (j = 0; j < ziData.uiNumPhyHd; j++)
							{
								for (i = 0; i < ziData.uiNumZone; i++)
								{
									
									// E.g. with 3 zones, head 1 zone 2 reads its end cylinder at
									// 2*4+1*12+56 = 76 and its sector count at 2*2+1*6+316 = 326.
									z = i * 4 + j * ((int)ziData.uiNumZone * 4) + 56;
									vPhysCyl = bytBuffer[z];
									vPhysCyl += (uint)bytBuffer[z + 1] << 8;
									vPhysCyl += (uint)bytBuffer[z + 2] << 16;
									vPhysCyl += (uint)bytBuffer[z + 3] << 24;
									

									z = i * 2 + j * ((int)ziData.uiNumZone * 2) + 316;

									vNumSct = bytBuffer[z];
									vNumSct += (uint)bytBuffer[z + 1] << 8;
									

									// Zones of one head are contiguous: zone 0 starts at cylinder
									// 0 and each later zone starts one past the previous end, so
									// ends 99 then 249 give counts 100 and 150.
									if (i == 0) 
										top = 0;
									else
                                        top = ziData.uiEndPhyCyl[k - 1] + 1;
									
									vNumCyl = vPhysCyl - top + 1;

									ziData.uiNumPhyCyl[k]	= vNumCyl;
									ziData.uiBegPhyCyl[k]	= top;
									ziData.uiEndPhyCyl[k]	= vPhysCyl;
									ziData.uiNumPhySct[k]	= (uint)vNumSct;
									ziData.btPhyHd[k]		= (byte)j;
									k++;
								}

								// The value stored per head is the end cylinder of that head's
								// last zone.
								ziData.uiNumCylOfHead[j] = ziData.uiEndPhyCyl[k - 1];
							}
						}
						else err = 1;
					}
					else err = 1;
				}
				else err = 1;
			}
			else err = 1;

			return err;
		}

		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int	iRet = 1;
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();

			//Set TASK FILE register
			tf_reg.Init();
			tf_reg.FT_Reg		= 0xAD;				//Features
			tf_reg.SC_Reg		= 0x01;				//Sector Count: Number of sectors transfered
			// SET_DRIVE derives the Drive/Head value from the port base address.
			byte byDH = SET_DRIVE(ptAtaIO.uiBaseAddr);
			tf_reg.DH_Reg		= byDH;				//Drive/Head
			tf_reg.CMD_Reg		= 0xFE;				//Command

			tf_reg.VU_DataFlg	= DataFlag.DF_READ;
			///		Issue the command.		1
			///		Zone Table from Flash	|
			///		dtpPIO						| DATA Read
			///		dtpEndCmd				1
			iRet = ExecuteCommandwithDataRead(ptAtaIO, tf_reg, 1, true);

			// The status register is captured into m_bStatus after the transfer.
			m_bStatus = (byte)ReadSTSRegister(ref ptAtaIO);
			return iRet;
		}
		
		/// <summary>
		/// Returns early on any status other than NO_ERROR; otherwise uiRBuffer is set to the
		/// uiBuffer reference itself, not a copy, whatever the read returned.
		/// </summary>
		public int IssueCommand(PortInfo ptAtaIO, ref uint[] uiRBuffer)
		{
			int iRet = 1;

			iRet = GetStatus(ref ptAtaIO);
			if(iRet != NO_ERROR)
				return iRet;

			//Set TASK FILE register
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();
			tf_reg.Init();
			tf_reg.FT_Reg		= 0xAD;				//Features
			tf_reg.SC_Reg		= 0x01;				//Sector Count: Number of sectors transfered
			byte byDH = SET_DRIVE(ptAtaIO.uiBaseAddr);
			tf_reg.DH_Reg		= byDH;				//Drive/Head
			tf_reg.CMD_Reg		= 0xFE;				//Command

			tf_reg.VU_DataFlg	= DataFlag.DF_READ;
			///		Issue the command.		1
			///		Zone Table from Flash	|
			///		dtpPIO						| DATA Read
			///		dtpEndCmd				1
			iRet = ExecuteCommandwithDataRead(ptAtaIO, tf_reg, 1, true);

			uiRBuffer = uiBuffer;
			return iRet;
		}

		public int IssueCommand(PortInfo ptAtaIO, ref uint uiRpm, ref uint uiSecCount)
		{
			// Both outputs are zeroed first, so an early status failure returns them as 0.
			uiRpm = 0;
			uiSecCount = 0;
			int iRet = 1;

			iRet = GetStatus(ref ptAtaIO);
			if(iRet != NO_ERROR)
				return iRet;

			//Set TASK FILE register
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();
			tf_reg.Init();
			tf_reg.FT_Reg		= 0xAD;				//Features
			tf_reg.SC_Reg		= 0x01;				//Sector Count: Number of sectors transfered
			byte byDH = SET_DRIVE(ptAtaIO.uiBaseAddr);
			tf_reg.DH_Reg		= byDH;				//Drive/Head
			tf_reg.CMD_Reg		= 0xFE;				//Command

			tf_reg.VU_DataFlg	= DataFlag.DF_READ;
			///		Issue the command.		1
			///		Zone Table from Flash	|
			///		dtpPIO						| DATA Read
			///		dtpEndCmd				1
			iRet = ExecuteCommandwithDataRead(ptAtaIO, tf_reg, 1, true);

			// Words 10 and 13 are taken whatever ExecuteCommandwithDataRead returned.
			uiRpm = uiBuffer[10];
			uiSecCount = uiBuffer[13];
			return iRet;
		}
	}
}	//namespace
