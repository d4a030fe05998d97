using System;
using System.Collections;

using NorteVexDirectIO;
using NorteVex.Common;    
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
	/// <summary>
	/// Sends a skewed-address request (feature 0x41, command 0xF0) for a CHS position, then reads
	/// the returned physical sector from the registers.
	/// </summary>
	public sealed class ReadSkewedAddress : ATAQualenixCommand
	{ 
		public ReadSkewedAddress(DirectIO aioVal)
		{
            diCmd = aioVal;
		}
		public ReadSkewedAddress(DirectIO aioVal, ref ArrayList alComRegisterList)
		{
            diCmd = aioVal;
            alRegisterList = alComRegisterList;
		}
        ~ReadSkewedAddress() {
		}

        /********************************************************************/
        /* 함 수  명 : IssueCommand                                            */
        /* 기    능 : Read Skewed Address를 이용한 Logical Address-> Physical Address Test을 수행 한다. */
        /* 인자  설명 :                                                     */
        /* 리턴  설명 : 0 : 성공                                            */
        /*              1 : 실패                                            */
        /********************************************************************/
		public int IssueCommand( PortInfo ptAtaIO, CHSRecord daData, byte bSkew)
		{
			int r;
			byte bySNbak, byDHbak, CLReg, CHReg, DHReg;

			switch(bSkew)
			{
				case 0: //----------------------- Native
					// Only sector bits 0-9 are sent: bits 0-7 go to SN and bits 8-9 go to DH bits
					// 2-3. bSkew itself travels in the sector count register.
					bySNbak = (byte)(daData.uiSct & 0xFF);
					byDHbak = (byte)((daData.uiSct >> 8) & 0x03);
					break;
				default:  // Physical
					bySNbak = (byte)(daData.uiSct & 0xFF);
					byDHbak = (byte)((daData.uiSct >> 8) & 0x03);
					break;
			}
			// Only the low 16 cylinder bits fit in CL/CH; higher bits are dropped.
			CLReg = (byte)(daData.ulCyl & 0xFF);
			CHReg= (byte)((daData.ulCyl >> 8) & 0xFF);
			// The head is added, not ORed, so btHd must be 0-3 or it carries into the sector bits.
			// Example: uiSct 0x2F5 and btHd 1 give (2<<2)+1 = 9, so DH = 0xA9.
			DHReg = (byte)(((byDHbak << 2)+daData.btHd) | 0xa0);

            TaskFileRegStruct TaskFileReg = new TaskFileRegStruct();
            TaskFileReg.Init();
            
            TaskFileReg.FT_Reg     = 0x41; //Feature 
            TaskFileReg.SC_Reg = bSkew; //Sector Count
            TaskFileReg.SN_Reg = bySNbak; //Sector No
            TaskFileReg.CL_Reg = CLReg; //Cylinder Low
            TaskFileReg.CH_Reg = CHReg; //Cylinder High
            TaskFileReg.DH_Reg = DHReg; //DH register 
            TaskFileReg.CMD_Reg   = 0xF0; // Priority Service request command
            TaskFileReg.VU_DataFlg = 0; // VU commands don't use

            r = ExecuteCommand(ptAtaIO, TaskFileReg);

			return r;
		}

        /************************************************************************/
        /* 함 수  명 : GetPhySectorSNA                                              */
        /* 기    능 : Read Skewed Address를 이용한 Logical Address-> Physical Address Test 후 Register Read */
        /* 인자  설명 :                                                         */
        /* 리턴  설명 : Register Value                                          */
        /************************************************************************/
		public UInt32 GetPhySectorSNA(PortInfo  ptAtaIO)
		{
			UInt32 tmpLBA;
			byte rsktmp, rsltmp;

            SenseNativeAddress senseNA = new SenseNativeAddress(diCmd, ref alRegisterList);

			// The order matters: sense 1 yields the high byte and sense 0 the low byte. Example:
			// 0x01 then 0x2C gives 0x012C = 300.
			senseNA.IssueCommand(ptAtaIO, 1);
			rsktmp = (byte)ReadSNRegister(ref ptAtaIO); //SNA 
            
			senseNA.IssueCommand(ptAtaIO, 0);
			rsltmp = (byte)ReadSNRegister(ref ptAtaIO); 
			
			tmpLBA = (UInt32)rsktmp << 8;
			tmpLBA += rsltmp;

			return tmpLBA;
		}

        /********************************************************************/
        /* 함 수  명 : GetPhySector                                            */
        /* 기    능 : Skewed Address 명령 실행 시 Return 되는 Physical Address를 Read  */
        /* 인자  설명 :                                                     */
        /* 리턴  설명 : Register Value                                      */
        /********************************************************************/
		public uint GetPhySector(PortInfo  ptAtaIO)
		{
			uint tmpLBA;
			byte rskr, rdhr;

			// This reads registers left by the last command, so call it right after IssueCommand.
			// Example: SN 0x10 and DH 0xA8 give (0xA8>>2)&3 = 2, so the result is 0x210.
			rskr = (byte)ReadSNRegister(ref ptAtaIO); 
			rdhr = (byte)ReadDHRegister(ref ptAtaIO); 
			rdhr = (byte)((rdhr >> 2) & 0x03);

			tmpLBA = rskr;
			tmpLBA+= (uint)(rdhr << 8);
			
			return tmpLBA;
		}
	}
}
