using System.Collections;

using NorteVexDirectIO;
using NorteVex.Common;    
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{	
	/// <summary>
	/// Switches the drive's engineering mode with command 0xF0: feature 0x02 turns it on and 0x01
	/// turns it off.
	/// </summary>
	public sealed class EngineeringMode : ATAQualenixCommand
	{
        public EngineeringMode(DirectIO diOrg)
        {
            diCmd = diOrg;
        }
		public EngineeringMode(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
            diCmd = diOrg;
            alRegisterList = alComRegisterList;
		}

        ~EngineeringMode() {
		}
        /*
         * 함수명   : IssueCommand
         * 함수설명 : EngineeringMode 명령 실행
         * 인자     : ptAtaIO : 포트 정보
         *            iMode : 모드(On/Off)
         * return   : int : 0 - 성공 1 - 실패
		 */
        public override int IssueCommand(PortInfo ptAtaIO, string iMode)
        {
            int r = 1;

            // on, off 결정
			if (iMode == "ON")
			{
				r = ModeOn(ptAtaIO);
			}
			else
			{
                r = ModeOff(ptAtaIO);
			}

            return r;
        }

        // 모드 On
        private int ModeOn(PortInfo ptAtaIO)
        {
            int r = 1;

            // Task File Register 전체 값을 읽어온다.
            r = GetStatus(ref ptAtaIO);
            // A GetStatus result of 2 stops the command before it is sent, and 2 is returned to
            // the caller even though the header lists only 0 and 1.
            if (r == 2)
                return r;

            TaskFileRegStruct TaskFileReg = new TaskFileRegStruct();
            TaskFileReg.Init();
        
            TaskFileReg.FT_Reg = 0x02; // Feature
            // ON sends these fixed non-zero SC/SN/CL/CH values together with feature 0x02. OFF
            // sends zeros.
            TaskFileReg.SC_Reg = 0x4D; // Sector Count
            TaskFileReg.SN_Reg = 0x53; // Sector No
            TaskFileReg.CL_Reg = 0x23; // Cylinder Low
            TaskFileReg.CH_Reg = 0x31; // Cylinder High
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

            // Task File Register 전체 값을 읽어온다.
            r = GetStatus(ref ptAtaIO);
            if (r == 2)
                return r;

            TaskFileRegStruct TaskFileReg = new TaskFileRegStruct();
            TaskFileReg.Init();

            TaskFileReg.FT_Reg = 0x01; // Feature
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
