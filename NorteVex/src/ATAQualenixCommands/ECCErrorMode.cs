using System.Collections;

using NorteVexDirectIO;
using NorteVex.Common;    
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{	
	/// <summary>
	/// Switches ECC error handling with command 0xF0: feature 0x2E turns it on and 0x2F turns it
	/// off. Unlike the other mode commands, it sends without checking GetStatus first.
	/// </summary>
	public sealed class ECCErrorMode : ATAQualenixCommand
	{
		public ECCErrorMode(DirectIO diOrg)
		{
            diCmd = diOrg;
		}
		public ECCErrorMode(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
            diCmd = diOrg;
            alRegisterList = alComRegisterList;
		}
        ~ECCErrorMode() {
		}
        /*
         * 함수명   : IssueCommand
         * 함수설명 : ECC Error 모드 명령 실행
         * 인자     : ptAtaIO : 포트 정보
         *            iMode : 모드(On/Off)
         *            isBypass : On 시 Sector Count 값
         * return   : int : ExecuteCommand 결과
		 */
        public override int IssueCommand(PortInfo ptAtaIO, string iMode, byte isBypass)
        {
            int r = 1;

            // on, off 결정
            if (iMode == "ON")
            {
                r = ModeOn(ptAtaIO, isBypass);
            }
            else
            {
                r = ModeOff(ptAtaIO);
            }

            return r;
        }

        // 모드 On
        private int ModeOn(PortInfo ptAtaIO, byte isBypass)
        {
            int r = 1;

            TaskFileRegStruct TaskFileReg = new TaskFileRegStruct();
            TaskFileReg.Init();

            TaskFileReg.FT_Reg = 0x2E; // Feature 
            // The caller's isBypass byte goes out unchanged as the sector count. OFF always sends
            // 0 here.
            TaskFileReg.SC_Reg = isBypass; // Sector Count
            TaskFileReg.SN_Reg = 0x00; // Sector No
            TaskFileReg.CL_Reg = 0x00; // Cylinder Low
            TaskFileReg.CH_Reg = 0x00; // Cylinder High
            TaskFileReg.DH_Reg = 0xA0; // DH register 
            TaskFileReg.CMD_Reg = 0xF0; // Priority Service request command
            TaskFileReg.VU_DataFlg = 0; // VU commands don't use

            r = ExecuteCommand(ptAtaIO, TaskFileReg);

            return r;
        }
        // 모드 Off
        private int ModeOff(PortInfo ptAtaIO)
        {
            int r = 1;

            TaskFileRegStruct TaskFileReg = new TaskFileRegStruct();
            TaskFileReg.Init();

            TaskFileReg.FT_Reg = 0x2F; // Feature 
            TaskFileReg.SC_Reg = 0x00; // Sector Count
            TaskFileReg.SN_Reg = 0x00; // Sector No
            TaskFileReg.CL_Reg = 0x00; // Cylinder Low
            TaskFileReg.CH_Reg = 0x00; // Cylinder High
            TaskFileReg.DH_Reg = 0xA0; // DH register 
            TaskFileReg.CMD_Reg = 0xF0; // Priority Service request command
            TaskFileReg.VU_DataFlg = 0; // VU commands don't use

            r = ExecuteCommand(ptAtaIO, TaskFileReg);

            return r;
        }
    }
}
