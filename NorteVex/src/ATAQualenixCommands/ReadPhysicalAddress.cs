/*
 * Sends vendor commands through the shared DirectIO handle and decodes a drive's physical
 * cylinder, head and sector from the task file registers. IssueCommand posts a logical block
 * address with feature 0x04. The GetPhyAddressNew overloads switch engineering mode and then
 * native mode on, issue SenseNativeAddress twice to read first the high and then the low address
 * bytes, and switch the modes off again, native first. GetPhyAddress issues no command; it decodes
 * whatever the registers currently hold, using a packed 16-bit layout.
 */
using System.Collections;

using NorteVexDirectIO;
using NorteVex.Common;    
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
	public sealed class ReadPhysicalAddress : ATAQualenixCommand
	{ 
		/// <summary>
		/// The caller's register list is shared, and the mode and sense commands built in
		/// GetPhyAddressNew are given the same list.
		/// </summary>
		public ReadPhysicalAddress(DirectIO aioVal, ref ArrayList alComRegisterList)
		{
            diCmd = aioVal;
            alRegisterList = alComRegisterList;
		}
        ~ReadPhysicalAddress() {
		}

        /********************************************************************/
        /* 함 수  명 : IssueCommand                                            */
        /* 기    능 : Logical Address를 이용한 Physical Address Test를 수행한다.  */
        /* 인자  설명 :                                                     */
        /* 리턴  설명 : 0 : 성공                                            */
        /*              1 : 실패                                            */
        /********************************************************************/
        public override int IssueCommand( PortInfo ptAtaIO, ulong ulLBA) 
		{
			int r;

            TaskFileRegStruct TaskFileReg = new TaskFileRegStruct();
            TaskFileReg.Init();
            
            // LBA_to_TFAddressReg supplies the address registers. The lines after it overwrite
            // only the feature, sector count, command and data flag, so the encoded address is
            // kept.
            TaskFileReg = LBA_to_TFAddressReg(ptAtaIO, ulLBA, false);
            
            TaskFileReg.FT_Reg = 0x04; // Feature
            TaskFileReg.SC_Reg = 1; // Sector Count
            TaskFileReg.CMD_Reg = 0xF0; // Priority Service request command
            TaskFileReg.VU_DataFlg = 0; // VU commands don't use

            r = ExecuteCommand(ptAtaIO, TaskFileReg);

			return r;
		}

		/********************************************************************/
        /* 함 수  명 : GetPhyAddressNew                                     */
        /* 기    능 : H/W register 값을 Address 구조체(CHSRecord)에 세팅한다. */
        /* 인자  설명 :                                                     */
        /* 리턴  설명 : -                                                   */
        /********************************************************************/      
		public int GetPhyAddressNew(PortInfo  ptAtaIO, ref CHSRecord pAddr)
		{
			int ret;
			byte dh;
            byte[] bcl = new byte[4];
            byte[] bsn = new byte[2];

            EngineeringMode  EMode       = new EngineeringMode(diCmd, ref alRegisterList);
            NativeMode       NMode       = new NativeMode(diCmd, ref alRegisterList);
            SenseNativeAddress senseNA  = new SenseNativeAddress(diCmd, ref alRegisterList);            

            // Change Mode
            ret = EMode.IssueCommand(ptAtaIO, "ON");
            // Each mode step runs only if the one before it returned 0. If native mode fails,
            // engineering mode is still switched off, and that off result becomes the return
            // value.
            if(ret == 0)
            {
                ret = NMode.IssueCommand(ptAtaIO, "ON");
                if(ret == 0)
                {
                    // Sense with 1 loads the high bytes: CH becomes cylinder bits 24-31, CL
                    // becomes bits 16-23 and SN becomes sector bits 8-15. The sense result is
                    // overwritten without being checked.
                    ret = senseNA.IssueCommand(ptAtaIO, 1);
                    bcl[3] = (byte)ReadCHRegister(ref ptAtaIO);
                    bcl[2] = (byte)ReadCLRegister(ref ptAtaIO); 
                    bsn[1] = (byte)ReadSNRegister(ref ptAtaIO);

                    // Sense with 0 loads the low bytes into the same registers, so each group of
                    // reads must stay directly after its own sense call.
                    ret = senseNA.IssueCommand(ptAtaIO, 0);
                    bcl[1]  = (byte)ReadCHRegister(ref ptAtaIO);
                    bcl[0] = (byte)ReadCLRegister(ref ptAtaIO);
                    bsn[0] = (byte)ReadSNRegister(ref ptAtaIO); 

                    // DH is read after the second sense, and only its low two bits are kept as the
                    // head.
                    dh = (byte)ReadDHRegister(ref ptAtaIO); 
                    dh &= 0x03;
            
                    // Example: CH/CL of 0x01/0x02 after the first sense and 0x03/0x04 after the
                    // second give cylinder 0x01020304. SN of 0x05 then 0x06 gives sector 0x0506.
                    pAddr.ulCyl = (ulong)bcl[3] << 24;
                    pAddr.ulCyl += (ulong)bcl[2] << 16;
                    pAddr.ulCyl += (ulong)bcl[1] << 8;
                    pAddr.ulCyl += bcl[0];
                    pAddr.uiSct = (uint)(bsn[1] << 8);
                    pAddr.uiSct += bsn[0];
                    pAddr.btHd = dh;

                    // Revert Mode
                    ret = NMode.IssueCommand(ptAtaIO, "OFF");
                }

                // This runs whenever engineering mode came on, so its result replaces any earlier
                // one.
                ret = EMode.IssueCommand(ptAtaIO, "OFF");
            }
            
            // The returned value is either the failed engineering-on result or the engineering-off
            // result.
            return ret;
		}

		/// <summary>
		/// With bChgMode false, the caller must already have engineering and native mode on. Mode
		/// command results are overwritten and sensing goes ahead regardless. Modes are reverted
		/// native first, then engineering, the reverse of the order they were turned on.
		/// </summary>
		public int GetPhyAddressNew(PortInfo  ptAtaIO, ref CHSRecord pAddr, bool bChgMode)
		{
			int ret;
			byte dh;
            byte[] bcl = new byte[4];
            byte[] bsn = new byte[2];

            EngineeringMode  EMode       = new EngineeringMode(diCmd, ref alRegisterList);
            NativeMode       NMode       = new NativeMode(diCmd, ref alRegisterList);
            SenseNativeAddress senseNA  = new SenseNativeAddress(diCmd, ref alRegisterList);            

            // Change Mode
            if(bChgMode == true)
            {
                ret = EMode.IssueCommand(ptAtaIO, "ON");
                ret = NMode.IssueCommand(ptAtaIO, "ON");
            }

            // Sense results are overwritten without checks, as in the other overload. The byte
            // order and assembly below are the same.
            ret = senseNA.IssueCommand(ptAtaIO, 1);
            bcl[3] = (byte)ReadCHRegister(ref ptAtaIO);
			bcl[2] = (byte)ReadCLRegister(ref ptAtaIO); 
			bsn[1] = (byte)ReadSNRegister(ref ptAtaIO);

			ret = senseNA.IssueCommand(ptAtaIO, 0);
			bcl[1]  = (byte)ReadCHRegister(ref ptAtaIO);
			bcl[0] = (byte)ReadCLRegister(ref ptAtaIO);
			bsn[0] = (byte)ReadSNRegister(ref ptAtaIO); 

            dh = (byte)ReadDHRegister(ref ptAtaIO); 
            dh &= 0x03;
            
            pAddr.ulCyl = (ulong)bcl[3] << 24;
            pAddr.ulCyl += (ulong)bcl[2] << 16;
            pAddr.ulCyl += (ulong)bcl[1] << 8;
            pAddr.ulCyl += bcl[0];
            pAddr.uiSct = (uint)(bsn[1] << 8);
            pAddr.uiSct += bsn[0];
            pAddr.btHd = dh;

            // Revert Mode
            if(bChgMode == true)
            {
                ret = NMode.IssueCommand(ptAtaIO, "OFF");
                ret = EMode.IssueCommand(ptAtaIO, "OFF");
            }
            
            // With bChgMode false, this is the second sense result. With bChgMode true, it is the
            // engineering-off result.
            return ret;
		}

		/// <summary>
		/// The registers are decoded as the last command left them. The DH layout matches the one
		/// ReadSkewedAddress.IssueCommand builds.
		/// </summary>
		public void GetPhyAddress(PortInfo  ptAtaIO, ref CHSRecord pAddr)
		{
			byte SNReg, CLReg, CHReg, DHReg, dh;

			SNReg = (byte)ReadSNRegister(ref ptAtaIO);
			CLReg = (byte)ReadCLRegister(ref ptAtaIO); 
			CHReg = (byte)ReadCHRegister(ref ptAtaIO); 
			DHReg = (byte)ReadDHRegister(ref ptAtaIO);
			string TmpStr;
			TmpStr = SNReg.ToString("X2");
			TmpStr = TmpStr + "-" + CLReg.ToString("X2");
			TmpStr = TmpStr + "-" + CHReg.ToString("X2");
			TmpStr = TmpStr + "-" + DHReg.ToString("X2");

			// The raw registers go to the debug output only, as hex in the order SN-CL-CH-DH.
			System.Diagnostics.Debug.WriteLine(TmpStr); 

			// DH bits 2-3 are sector bits 8-9, and DH bits 0-1 are the head. Example: DH 0xAD with
			// SN 0x10 gives head 1 and sector 0x310 (784).
			dh = (byte)(DHReg >> 2);
			dh = (byte)(dh & 0x03);
			pAddr.btHd = (byte)(DHReg & 0x03);
			pAddr.uiSct= ((uint)dh << 8) + SNReg;
			// The cylinder here is only 16 bits, CH high and CL low; for example, 0x12/0x34 gives
			// 0x1234.
			pAddr.ulCyl = (ulong)((CHReg << 8) + CLReg);
		}
	}
}
