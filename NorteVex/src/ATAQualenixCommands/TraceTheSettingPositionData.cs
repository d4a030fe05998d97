/*
 * Issues the trace command (feature 0x36) for one cylinder and head, then reads 65536 bytes of
 * trace data from the data register into a caller-supplied list, one byte per element. The command
 * is sent, the drive is waited on, and the transfer goes ahead only if the status register shows
 * DRQ.
 */
using System.Collections;

using NorteVexDirectIO;
using NorteVex.Common;    
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{	
	public sealed class TraceTheSettingPositionData : ATAQualenixCommand
	{
		public TraceTheSettingPositionData(DirectIO diOrg, ref ArrayList alComRegisterList)
		{
            diCmd = diOrg;
            alRegisterList = alComRegisterList;
		}
        ~TraceTheSettingPositionData() {
		}

        /*
         * 함수명   : IssueCommand
         * 함수설명 : Setting Position Trace Data를 읽어 bDat에 추가한다.
         * 인자     : 
         * return   : 마지막 WaitBusy 결과
         */
        public int IssueCommand(PortInfo ptAtaIO, ref ArrayList bDat, byte byHead, ushort usCylinder, int iTraceMode)
        {
			int r = 1;

            // This is the total byte count; the loop reads half as many 16-bit words, 32768 in
            // all.
            uint ui16ByteTraceDataSize = 65536;

            TaskFileRegStruct TaskFileReg = new TaskFileRegStruct();
            TaskFileReg.Init();
            
            TaskFileReg.FT_Reg = 0x36;
      
			// Modes 0-3 pick the SC/SN pair, and any other value leaves both as Init set them.
			switch(iTraceMode)
			{
				case 0:
					TaskFileReg.SC_Reg = 0xBF;
					TaskFileReg.SN_Reg = 0x40;
					break;
				case 1:
					TaskFileReg.SC_Reg = 0xBB;
					TaskFileReg.SN_Reg = 0x44;
					break;
				case 2:
					TaskFileReg.SC_Reg = 0x3F;
					TaskFileReg.SN_Reg = 0xC0;
					break;
				case 3:
					TaskFileReg.SC_Reg = 0x3B;
					TaskFileReg.SN_Reg = 0xC4;
					break;
			}
 
            TaskFileReg.CL_Reg = (byte)(usCylinder & 0x00FF);
            TaskFileReg.CH_Reg = (byte)(usCylinder >> 8);
            TaskFileReg.DH_Reg = (byte)((byHead) | 0xA0);
            TaskFileReg.CMD_Reg = 0xF0;
            TaskFileReg.VU_DataFlg = 0x10;

            // The ExecuteCommand result is replaced by the WaitBusy result that follows.
            r = ExecuteCommand(ptAtaIO, TaskFileReg);

            // Busy Check
            r = WaitBusy(WaitLongTime, ref ptAtaIO);
			
			// DRQ Setting Check
			if( (ReadSTSRegister(ref ptAtaIO) & 0x08) == 0)
			{
				// Without DRQ (status bit 0x08), no data is read and bDat is left unchanged.
				return r;
			}

			// Data Read (22h)
			uint uiDataCnt=0;
			ushort usData=0;
			byte byData=0;
			for(int i=0; i<(int)ui16ByteTraceDataSize/2 ; i++)
			{
				// WaitBusy runs before each run of 256 words (512 bytes). Its result is
				// overwritten and not checked.
				if(i%256 == 0)
				{
					r = WaitBusy(WaitLongTime, ref ptAtaIO);
				}
				
				//TraceData from r/w Channel
				usData = 0;
				usData = (ushort)ReadDATRegister(ref ptAtaIO);  // * One transfer is 16bit unit.

				// Each word is appended low byte first, after whatever bDat already holds.
				for(int j=0; j < 2; j++)
				{
					byData = 0x00;
					switch(j)
					{
						case 0:/* Little Endian */
							byData = (byte)(usData & 0x00FF);
							break;
						case 1:/* Little Endian */
							byData = (byte)(usData >> 8);
							break;
					}
					bDat.Add(byData);
					uiDataCnt++;
				}
			}


			// Busy bit waiting
            r = WaitBusy(WaitLongTime, ref ptAtaIO);

			// Only the final WaitBusy result is returned.
			return r;
        }
    }
}
