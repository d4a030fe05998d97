/*
 * Defines vendor ATA commands. Each one fills a TaskFileRegStruct with register bytes and passes
 * it to the base class's ExecuteCommand or ExecuteCommandwithDataRead. Sector counts and LBAs are
 * split into bytes, and the HDDInfoStruct flags decide where the upper bytes go. They are sent
 * first through VND_SetPreviousParameters, put into the RegEx fields with bEnableRegEx, or, in
 * 28-bit mode, written to the data register before the command. GetErrLBA and the ERP get/set pair
 * reverse this: they read the same registers back, using VND_GetPreviousParameters or a
 * device-control write to reach the upper bytes. Each class works through the DirectIO, drive info
 * and shared register list given to its constructor.
 */
using System;
using System.Collections;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVexDirectIO;

namespace NorteVex.ATABrilanixCommands
{
    /// <summary>
    /// Sends a vendor read command (FT 0xEA, CMD 0xFE) and receives its data through the base read
    /// path.
    /// </summary>
    public sealed class DFT_GetZoneFormatInformation : ATABrilanixCommand
    {
        public DFT_GetZoneFormatInformation(DirectIO diOrg, ref ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            alRegisterList = alComRegisterList;
        }

        ~DFT_GetZoneFormatInformation()
        {

        }

        /// <summary>
        /// chanparam is used twice: it goes into the sector-count register and is also passed to
        /// ExecuteCommandwithDataRead. The register copy is cast to byte, so only its low 8 bits
        /// are sent; 300 becomes 44 and 256 becomes 0.
        /// </summary>
        public override int IssueCommand(PortInfo ptAtaIO, int chanparam)
        {
            int iRet = PASS;
            TaskFileRegStruct tfCmd = new TaskFileRegStruct();

            tfCmd.FT_Reg = 0xEA;          
            tfCmd.SC_Reg = (byte)chanparam;
            tfCmd.DH_Reg = 0xA0;
            tfCmd.CMD_Reg = 0xFE;
            tfCmd.VU_DataFlg = DataFlag.DF_READ;

            iRet = ExecuteCommandwithDataRead(ptAtaIO, tfCmd, chanparam, false);
            return iRet;
        }
    }

    /// <summary>
    /// Issues opcode 0x80 over an LBA range with no data transfer, and can rebuild the LBA reported
    /// after an error from the task-file registers.
    /// </summary>
    public sealed class VND_NoTransferRead : ATABrilanixCommand
    {
        /// <summary>
        /// Keeps the register list reference, which the previous-parameters commands need on the
        /// disabled-data-register path.
        /// </summary>
        public VND_NoTransferRead(DirectIO diOrg, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            m_Hddinfo = Hddinfo;
            alRegisterList = alComRegisterList;               
        }

        /// <summary>
        /// Assigns only the port and drive info and does not assign alRegisterList, yet the 48-bit
        /// disabled-data-register path passes that field to VND_SetPreviousParameters.
        /// </summary>
        public VND_NoTransferRead(DirectIO diOrg, HDDInfoStruct Hddinfo)
        {
            diCmd = diOrg;
            m_Hddinfo = Hddinfo;
        }

        ~VND_NoTransferRead()
        {
        }

        /// <summary>
        /// The range is split into bytes. With LBA 0x123456789ABC and count 0x01020304, the upper
        /// bytes are count 0x01/0x02 and LBA 0x56/0x34/0x12. The low bytes are count 0x03/0x04 in
        /// FT/SC and LBA 0xBC/0x9A/0x78 in SN/CL/CH. Count bits above 31 and LBA bits above 47 are
        /// dropped.
        /// </summary>
        public override int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, UInt64 ulNumOfSec)
        {
            int iRet = PASS;
            TaskFileRegStruct tfCmd = new TaskFileRegStruct();
            tfCmd.Init();

            if (m_Hddinfo.Over48BitLBAFlag)
            {
                // The high bytes go into the ordinary register fields only long enough for
                // VND_SetPreviousParameters to send them. The same fields are then overwritten
                // with the low bytes, so this call must come first.
                if (m_Hddinfo.blDisableDataReg)
                {
                    tfCmd.FT_Reg = (byte)((ulNumOfSec >> 24) & 0xFF);
                    tfCmd.SC_Reg = (byte)((ulNumOfSec >> 16) & 0xFF);
                    tfCmd.SN_Reg = (byte)((ulLBA >> 24) & 0xFF);
                    tfCmd.CL_Reg = (byte)((ulLBA >> 32) & 0xFF);
                    tfCmd.CH_Reg = (byte)((ulLBA >> 40) & 0xFF);
                    VND_SetPreviousParameters setpreparam = new VND_SetPreviousParameters(diCmd, ref alRegisterList);
                    iRet = setpreparam.IssueCommand(ptAtaIO, tfCmd);
                    // The upper bytes were already sent by the separate command, so the extended
                    // fields must not be sent again with the main command.
                    tfCmd.bEnableRegEx = false;
                }
                else
                {
                    tfCmd.FT_RegEx = (byte)((ulNumOfSec >> 24) & 0xFF);
                    tfCmd.SC_RegEx = (byte)((ulNumOfSec >> 16) & 0xFF);
                    tfCmd.SN_RegEx = (byte)((ulLBA >> 24) & 0xFF);
                    tfCmd.CL_RegEx = (byte)((ulLBA >> 32) & 0xFF);
                    tfCmd.CH_RegEx = (byte)((ulLBA >> 40) & 0xFF);
                    tfCmd.bEnableRegEx = true;
                }
                // Only the previous-parameters branch can change iRet, and if it fails the main
                // command is not issued.
                if (iRet != PASS)
                {
                    return iRet;
                }
                tfCmd.FT_Reg = (byte)((ulNumOfSec >> 8) & 0xFF);
                tfCmd.SC_Reg = (byte)(ulNumOfSec & 0xFF);
                tfCmd.SN_Reg = (byte)(ulLBA & 0xFF);
                tfCmd.CL_Reg = (byte)((ulLBA >> 8) & 0xFF);
                tfCmd.CH_Reg = (byte)((ulLBA >> 16) & 0xFF);
                tfCmd.DH_Reg = 0xA0;
            }
            else
            {
                // In 28-bit mode, count bits 16–31 are written to the data register before the
                // command. The two masked additions together equal (count >> 16) & 0xFFFF, so
                // count 0x01020304 gives usData 0x0102.
                UInt16 usData = 0x0000;

                usData += (UInt16)((ulNumOfSec >> 16) & 0x000000000000FF00);
                usData += (UInt16)((ulNumOfSec >> 16) & 0x00000000000000FF);
                WriteDATRegister(ref ptAtaIO, usData);

                tfCmd.FT_Reg = (byte)((ulNumOfSec & 0x000000000000FF00) >> 8);
                tfCmd.SC_Reg = (byte)(ulNumOfSec & 0x00000000000000FF);
                tfCmd.SN_Reg = (byte)(ulLBA & 0x00000000000000FF);
                tfCmd.CL_Reg = (byte)((ulLBA & 0x000000000000FF00) >> 8);
                tfCmd.CH_Reg = (byte)((ulLBA & 0x0000000000FF0000) >> 16);
                // LBA bits 24–27 go into the low nibble of DH and are ORed with 0xE0. LBA
                // 0x0ABCDEF0 gives DH 0xEA, SN 0xF0, CL 0xDE and CH 0xBC. Bits above 27 are not
                // sent.
                tfCmd.DH_Reg = (byte)((ulLBA & 0x000000000F000000) >> 24);
                tfCmd.DH_Reg |= 0xE0;
                tfCmd.bEnableRegEx = false;
            }

            tfCmd.CMD_Reg = 0x80;
            tfCmd.VU_DataFlg = 0x20;

            iRet = ExecuteCommand(ptAtaIO, tfCmd);
            return iRet;            
        }

        /// <summary>
        /// Same layout as the UInt64 overload, with the count given as Int32. The masks keep each
        /// extracted piece within 8 or 16 bits, so a sign-extended shift adds nothing beyond those
        /// bits.
        /// </summary>
        public override int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, Int32 iNumOfSec)
        {
            int iRet = PASS;
            TaskFileRegStruct tfCmd = new TaskFileRegStruct();
            tfCmd.Init();

            if (m_Hddinfo.Over48BitLBAFlag)
            {
                if (m_Hddinfo.blDisableDataReg)
                {
                    tfCmd.FT_Reg = (byte)((iNumOfSec >> 24) & 0xFF);
                    tfCmd.SC_Reg = (byte)((iNumOfSec >> 16) & 0xFF);
                    tfCmd.SN_Reg = (byte)((ulLBA >> 24) & 0xFF);
                    tfCmd.CL_Reg = (byte)((ulLBA >> 32) & 0xFF);
                    tfCmd.CH_Reg = (byte)((ulLBA >> 40) & 0xFF);
                    VND_SetPreviousParameters setpreparam = new VND_SetPreviousParameters(diCmd, ref alRegisterList);
                    iRet = setpreparam.IssueCommand(ptAtaIO, tfCmd);
                    tfCmd.bEnableRegEx = false;
                }
                else
                {
                    tfCmd.FT_RegEx = (byte)((iNumOfSec >> 24) & 0xFF);
                    tfCmd.SC_RegEx = (byte)((iNumOfSec >> 16) & 0xFF);
                    tfCmd.SN_RegEx = (byte)((ulLBA >> 24) & 0xFF);
                    tfCmd.CL_RegEx = (byte)((ulLBA >> 32) & 0xFF);
                    tfCmd.CH_RegEx = (byte)((ulLBA >> 40) & 0xFF);
                    tfCmd.bEnableRegEx = true;
                }
                if (iRet != PASS)
                {
                    return iRet;
                }
                tfCmd.FT_Reg = (byte)((iNumOfSec >> 8) & 0xFF);
                tfCmd.SC_Reg = (byte)(iNumOfSec & 0xFF);
                tfCmd.SN_Reg = (byte)(ulLBA & 0xFF);
                tfCmd.CL_Reg = (byte)((ulLBA >> 8) & 0xFF);
                tfCmd.CH_Reg = (byte)((ulLBA >> 16) & 0xFF);
                tfCmd.DH_Reg = 0xA0;
            }
            else
            {
                UInt16 usData = 0x0000;

                usData += (UInt16)((iNumOfSec >> 16) & 0x0000FF00);
                usData += (UInt16)((iNumOfSec >> 16) & 0x000000FF);
                WriteDATRegister(ref ptAtaIO, usData);

                tfCmd.FT_Reg = (byte)((iNumOfSec & 0x000000000000FF00) >> 8);
                tfCmd.SC_Reg = (byte)(iNumOfSec & 0x00000000000000FF);
                tfCmd.SN_Reg = (byte)(ulLBA & 0x00000000000000FF);
                tfCmd.CL_Reg = (byte)((ulLBA & 0x000000000000FF00) >> 8);
                tfCmd.CH_Reg = (byte)((ulLBA & 0x0000000000FF0000) >> 16);
                tfCmd.DH_Reg = (byte)((ulLBA & 0x000000000F000000) >> 24);
                tfCmd.DH_Reg |= 0xE0;
                tfCmd.bEnableRegEx = false;
            }

            tfCmd.CMD_Reg = 0x80;
            tfCmd.VU_DataFlg = 0x20;

            iRet = ExecuteCommand(ptAtaIO, tfCmd);
            return iRet;

        }

        /// <summary>
        /// The LBA is rebuilt from the registers as they stand when this is called. The 48-bit and
        /// disabled-data-register choices come from the arguments, not from m_Hddinfo, so the
        /// caller must pass flags that match how the command was issued.
        /// </summary>
        public UInt64 GetErrLBA(PortInfo ptAtaIO, bool is48BitLBASupported, bool isDisableDataReg)
        {
            byte bSNCmd = 0x00;
            byte bCLCmd = 0x00;
            byte bCHCmd = 0x000;
            byte bSNCont = 0x000;
            byte bCLCont = 0x00;
            byte bCHCont = 0x00;

            if (is48BitLBASupported)
            {
                bSNCmd = (byte)ReadSNRegister(ref ptAtaIO);
                bCLCmd = (byte)ReadCLRegister(ref ptAtaIO);
                bCHCmd = (byte)ReadCHRegister(ref ptAtaIO);
                // The upper three bytes come from VND_GetPreviousParameters here. The status that
                // IssueCommand returns is not checked, and its pre* fields are used as they are.
                if (isDisableDataReg)
                {

                    VND_GetPreviousParameters getpreparam = new VND_GetPreviousParameters(diCmd, ref alRegisterList);
                    getpreparam.IssueCommand(ptAtaIO);
                    bSNCont = getpreparam.preSnum;
                    bCLCont = getpreparam.preCylL;
                    bCHCont = getpreparam.preCylH;
                }
                else
                {
                    // The SN/CL/CH reads between the 0x82 write and the DISABLE_IRQ write supply
                    // LBA bits 24–47. They depend on that device-control value being set first.
                    WriteDevCtrlRegister(ref ptAtaIO, 0x82);

                    bSNCont = (byte)ReadSNRegister(ref ptAtaIO);
                    bCLCont = (byte)ReadCLRegister(ref ptAtaIO);
                    bCHCont = (byte)ReadCHRegister(ref ptAtaIO);

                    WriteDevCtrlRegister(ref ptAtaIO, DISABLE_IRQ);
                }
            }
            else
            {
                bSNCmd = (byte)ReadSNRegister(ref ptAtaIO);
                bCLCmd = (byte)ReadCLRegister(ref ptAtaIO);
                bCHCmd = (byte)ReadCHRegister(ref ptAtaIO);
                // In 28-bit mode only the DH low nibble adds bits 24–27, and the CL/CH upper bytes
                // stay zero. SN 0xF0, CL 0xDE, CH 0xBC and DH 0xEA rebuild to 0x0ABCDEF0.
                bSNCont = (byte)(ReadDHRegister(ref ptAtaIO) & 0x0F);
            }
            UInt64 ulLBA = 0x0000;
            ulLBA += bSNCmd;
            ulLBA += (UInt64)bCLCmd << 8;
            ulLBA += (UInt64)bCHCmd << 16;
            ulLBA += (UInt64)bSNCont << 24;
            ulLBA += (UInt64)bCLCont << 32;
            ulLBA += (UInt64)bCHCont << 40;

            return ulLBA;
        }
    }

    /// <summary>
    /// Mirror of VND_NoTransferRead that issues opcode 0x82 with the same register layout and the
    /// same error-LBA rebuild.
    /// </summary>
    public sealed class VND_NoTransferWrite : ATABrilanixCommand
    {
        public VND_NoTransferWrite(DirectIO diOrg, HDDInfoStruct Hddinfo, ref ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            m_Hddinfo = Hddinfo;
            alRegisterList = alComRegisterList;               
        }

        /// <summary>
        /// As in the read class, this constructor does not assign alRegisterList.
        /// </summary>
        public VND_NoTransferWrite(DirectIO diOrg, HDDInfoStruct Hddinfo)
        {
            diCmd = diOrg;
            m_Hddinfo = Hddinfo;
        }

        ~VND_NoTransferWrite()
        {
        }

        /// <summary>
        /// Byte placement, the previous-parameters ordering and the 28-bit data-register step are
        /// identical to VND_NoTransferRead. Only CMD_Reg differs.
        /// </summary>
        public override int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, UInt64 ulNumOfSec)
        {
            int iRet = PASS;
            TaskFileRegStruct tfCmd = new TaskFileRegStruct();
            tfCmd.Init();

            if (m_Hddinfo.Over48BitLBAFlag)
            {
                if (m_Hddinfo.blDisableDataReg)
                {
                    tfCmd.FT_Reg = (byte)((ulNumOfSec >> 24) & 0xFF);
                    tfCmd.SC_Reg = (byte)((ulNumOfSec >> 16) & 0xFF);
                    tfCmd.SN_Reg = (byte)((ulLBA >> 24) & 0xFF);
                    tfCmd.CL_Reg = (byte)((ulLBA >> 32) & 0xFF);
                    tfCmd.CH_Reg = (byte)((ulLBA >> 40) & 0xFF);
                    VND_SetPreviousParameters setpreparam = new VND_SetPreviousParameters(diCmd, ref alRegisterList);
                    iRet = setpreparam.IssueCommand(ptAtaIO, tfCmd);
                    tfCmd.bEnableRegEx = false;
                }
                else
                {
                    tfCmd.FT_RegEx = (byte)((ulNumOfSec >> 24) & 0xFF);
                    tfCmd.SC_RegEx = (byte)((ulNumOfSec >> 16) & 0xFF);
                    tfCmd.SN_RegEx = (byte)((ulLBA >> 24) & 0xFF);
                    tfCmd.CL_RegEx = (byte)((ulLBA >> 32) & 0xFF);
                    tfCmd.CH_RegEx = (byte)((ulLBA >> 40) & 0xFF);
                    tfCmd.bEnableRegEx = true;
                }
                if (iRet != PASS)
                {
                    return iRet;
                }
                tfCmd.FT_Reg = (byte)((ulNumOfSec >> 8) & 0xFF);
                tfCmd.SC_Reg = (byte)(ulNumOfSec & 0xFF);
                tfCmd.SN_Reg = (byte)(ulLBA & 0xFF);
                tfCmd.CL_Reg = (byte)((ulLBA >> 8) & 0xFF);
                tfCmd.CH_Reg = (byte)((ulLBA >> 16) & 0xFF);
                tfCmd.DH_Reg = 0xA0;
            }
            else
            {
                UInt16 usData = 0x0000;

                usData += (UInt16)((ulNumOfSec >> 16) & 0x000000000000FF00);
                usData += (UInt16)((ulNumOfSec >> 16) & 0x00000000000000FF);
                WriteDATRegister(ref ptAtaIO, usData);

                tfCmd.FT_Reg = (byte)((ulNumOfSec & 0x000000000000FF00) >> 8);
                tfCmd.SC_Reg = (byte)(ulNumOfSec & 0x00000000000000FF);
                tfCmd.SN_Reg = (byte)(ulLBA & 0x00000000000000FF);
                tfCmd.CL_Reg = (byte)((ulLBA & 0x000000000000FF00) >> 8);
                tfCmd.CH_Reg = (byte)((ulLBA & 0x0000000000FF0000) >> 16);
                tfCmd.DH_Reg = (byte)((ulLBA & 0x000000000F000000) >> 24);
                tfCmd.DH_Reg |= 0xE0;
                tfCmd.bEnableRegEx = false;
            }

            tfCmd.CMD_Reg = 0x82;
            tfCmd.VU_DataFlg = 0x20;

            iRet = ExecuteCommand(ptAtaIO, tfCmd);
            return iRet;            
        }

        /// <summary>
        /// Rebuilds the LBA with the same register order as the read class: bits 0–23 from
        /// SN/CL/CH, then bits 24–47 from the previous parameters, the second read, or the DH
        /// nibble.
        /// </summary>
        public UInt64 GetErrLBA(PortInfo ptAtaIO, bool is48BitLBASupported, bool isDisableDataReg)
        {
            byte bSNCmd = 0x00;
            byte bCLCmd = 0x00;
            byte bCHCmd = 0x000;
            byte bSNCont = 0x000;
            byte bCLCont = 0x00;
            byte bCHCont = 0x00;

            if (is48BitLBASupported)
            {
                bSNCmd = (byte)ReadSNRegister(ref ptAtaIO);
                bCLCmd = (byte)ReadCLRegister(ref ptAtaIO);
                bCHCmd = (byte)ReadCHRegister(ref ptAtaIO);
                if (isDisableDataReg)
                {

                    VND_GetPreviousParameters getpreparam = new VND_GetPreviousParameters(diCmd, ref alRegisterList);
                    getpreparam.IssueCommand(ptAtaIO);
                    bSNCont = getpreparam.preSnum;
                    bCLCont = getpreparam.preCylL;
                    bCHCont = getpreparam.preCylH;
                }
                else
                {
                    WriteDevCtrlRegister(ref ptAtaIO, 0x82);

                    bSNCont = (byte)ReadSNRegister(ref ptAtaIO);
                    bCLCont = (byte)ReadCLRegister(ref ptAtaIO);
                    bCHCont = (byte)ReadCHRegister(ref ptAtaIO);

                    WriteDevCtrlRegister(ref ptAtaIO, DISABLE_IRQ);
                }
            }
            else
            {
                bSNCmd = (byte)ReadSNRegister(ref ptAtaIO);
                bCLCmd = (byte)ReadCLRegister(ref ptAtaIO);
                bCHCmd = (byte)ReadCHRegister(ref ptAtaIO);
                bSNCont = (byte)(ReadDHRegister(ref ptAtaIO) & 0x0F);
            }
            UInt64 ulLBA = 0x0000;
            ulLBA += bSNCmd;
            ulLBA += (UInt64)bCLCmd << 8;
            ulLBA += (UInt64)bCHCmd << 16;
            ulLBA += (UInt64)bSNCont << 24;
            ulLBA += (UInt64)bCLCont << 32;
            ulLBA += (UInt64)bCHCont << 40;

            return ulLBA;
        }
    }

    /// <summary>
    /// Sends a non-data vendor command (CMD 0x8F) with a caller-chosen subcode in the features
    /// register and fixed bytes in CL and CH.
    /// </summary>
    public sealed class VND_SetVendorFeatures : ATABrilanixCommand
    {        
        public VND_SetVendorFeatures(DirectIO diOrg)
        {
            diCmd = diOrg;
        }

        public VND_SetVendorFeatures(DirectIO diOrg, ref ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            alRegisterList = alComRegisterList;
        }

        ~VND_SetVendorFeatures()
        {

        }

        /// <summary>
        /// The value returned is whatever GetStatus returns, because it overwrites the
        /// ExecuteCommand result without checking it.
        /// </summary>
        public override int IssueCommand(PortInfo ptAtaIO, byte subcode)
        {
            int iRet = PASS;
            TaskFileRegStruct tfCmd = new TaskFileRegStruct();
            tfCmd.Init();

            tfCmd.FT_Reg = subcode;
            tfCmd.CL_Reg = 0xC7;
            tfCmd.CH_Reg = 0xA9;
            tfCmd.DH_Reg = 0xA0;          
            tfCmd.CMD_Reg = 0x8F;
            tfCmd.VU_DataFlg = DataFlag.DF_NONDATA;

            iRet = ExecuteCommand(ptAtaIO, tfCmd);
            iRet = GetStatus(ref ptAtaIO);

            return iRet;
        }

        /// <summary>
        /// Same as the single-argument overload, except that SATALimit is also placed in the
        /// sector-count register.
        /// </summary>
        public override int IssueCommand(PortInfo ptAtaIO, byte subcode, byte SATALimit)
        {
            int iRet = PASS;
            TaskFileRegStruct tfCmd = new TaskFileRegStruct();
            tfCmd.Init();

            tfCmd.FT_Reg = subcode;
            tfCmd.CL_Reg = 0xC7;
            tfCmd.CH_Reg = 0xA9;
            tfCmd.DH_Reg = 0xA0;
            tfCmd.SC_Reg = SATALimit;
            tfCmd.CMD_Reg = 0x8F;
            tfCmd.VU_DataFlg = DataFlag.DF_NONDATA;

            iRet = ExecuteCommand(ptAtaIO, tfCmd);
            iRet = GetStatus(ref ptAtaIO);

            return iRet;
        }

    }

    /// <summary>
    /// Reads the dynamic ERP parameters into a caller-supplied TaskFileRegStruct, laid out so
    /// VND_SetERPParameters can write them back.
    /// </summary>
    public sealed class VND_GetERPParameters : ATABrilanixCommand
    {
        public byte RETRY_R_LO = 0x00;
        public byte RETRY_R_HI = 0x00;
        public byte RETRY_W_LO = 0x00;
        public byte RETRY_W_HI = 0x00;
        public byte DEBUG_OPT = 0x00;

        public byte RETRY_S_LO = 0x00;
        public byte ECC_OTF = 0x00;
        public byte RETRY_S_HI = 0x00;

        public VND_GetERPParameters(DirectIO diOrg, HDDInfoStruct hddinfo, ref ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            m_Hddinfo = hddinfo;
            alRegisterList = alComRegisterList;
        }

        ~VND_GetERPParameters()
        {
        }
           
        /// <summary>
        /// ERP_TF is filled only when ExecuteCommand returns PASS; otherwise it keeps the caller's
        /// values.
        /// </summary>
        public int IssueCommand(PortInfo ptAtaIO, ref TaskFileRegStruct ERP_TF)
        {
            int iRet = PASS;
            TaskFileRegStruct tfCmd = new TaskFileRegStruct();
            tfCmd.Init();

            tfCmd.FT_Reg = 0xDC;             //Get Dynamic ERP Parameters            
            tfCmd.CMD_Reg = 0xFC;            //Execute Vendor Function
            tfCmd.VU_DataFlg = DataFlag.DF_NONDATA_IGNORE;

            iRet = ExecuteCommand(ptAtaIO, tfCmd);
            if (iRet == PASS)
            {
                iRet = this.GetParameter(ref ptAtaIO, ref ERP_TF);  
            }          
            return iRet;
        }

        /// <summary>
        /// The low SC/SN/CL/CH bytes are always read. Where the upper bytes and the data register
        /// come from depends on blDisableDataReg and ModelType, and the same conditions are used
        /// when writing them back.
        /// </summary>
        public int GetParameter(ref PortInfo ptAtaIO, ref TaskFileRegStruct TF)
        {
            int iRet = PASS;

            TF.SC_Reg = (byte)ReadSCRegister(ref ptAtaIO);  
            TF.SN_Reg = (byte)ReadSNRegister(ref ptAtaIO);
            TF.CL_Reg = (byte)ReadCLRegister(ref ptAtaIO);
            TF.CH_Reg = (byte)ReadCHRegister(ref ptAtaIO);
            // Model type 10 skips this branch even when the data register is disabled, and falls
            // through to the data-register read below.
            if (m_Hddinfo.blDisableDataReg && (m_Hddinfo.ModelType != 10))
            {
                VND_GetPreviousParameters getpreparam = new VND_GetPreviousParameters(diCmd, ref alRegisterList);
                iRet = getpreparam.IssueCommand(ptAtaIO);
                // Copies the previous-parameters command's status so callers can see it on this
                // object. The RegEx fields are filled only when that command passes.
                m_bStatus = getpreparam.m_bStatus;
                if (iRet == PASS)
                {
                    TF.SC_RegEx = getpreparam.preScnt;
                    TF.SN_RegEx = getpreparam.preSnum;
                    TF.CL_RegEx = getpreparam.preCylL;
                    TF.CH_RegEx = getpreparam.preCylH;
                }
            }
            else
            {
                TF.Data_Reg = (UInt16)ReadDATRegister(ref ptAtaIO);

                // For model types 1, 12, 20 and 23, no extended bytes are read: the RegEx fields
                // of TF keep their incoming values and only the high byte of the data register is
                // kept.
                if (((m_Hddinfo.ModelType != 1) && (m_Hddinfo.ModelType != 12) && (m_Hddinfo.ModelType != 20)) && (m_Hddinfo.ModelType != 23))
                {
                    // Same sequence as in GetErrLBA: the register reads between these two
                    // device-control writes give the extended bytes.
                    WriteDevCtrlRegister(ref ptAtaIO, 0x82);

                    TF.SC_RegEx = (byte)ReadSCRegister(ref ptAtaIO);
                    TF.SN_RegEx = (byte)ReadSNRegister(ref ptAtaIO);
                    TF.CL_RegEx = (byte)ReadCLRegister(ref ptAtaIO);
                    TF.CH_RegEx = (byte)ReadCHRegister(ref ptAtaIO);

                    WriteDevCtrlRegister(ref ptAtaIO, DISABLE_IRQ);
                }
                else
                {
                    TF.Data_Reg &= 0xFF00;
                }
            }

            return iRet;
        }
    }

    /// <summary>
    /// Writes ERP parameters back in the layout produced by VND_GetERPParameters.GetParameter. The
    /// extended bytes are set first, then the low bytes are carried by the main command.
    /// </summary>
    public sealed class VND_SetERPParameters : ATABrilanixCommand
    {
        public byte RETRY_R_LO = 0x00;
        public byte RETRY_R_HI = 0x00;
        public byte RETRY_W_LO = 0x00;
        public byte RETRY_W_HI = 0x00;
        public byte DEBUG_OPT = 0x00;

        public byte RETRY_S_LO = 0x00;
        public byte ECC_OTF = 0x00;
        public byte RETRY_S_HI = 0x00;

        public VND_SetERPParameters(DirectIO diOrg, HDDInfoStruct hddinfo, ref ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            m_Hddinfo = hddinfo;
            alRegisterList = alComRegisterList;
        }

        ~VND_SetERPParameters()
        {
        }

        /// <summary>
        /// Every extended value is put in place before the 0xFD command is issued. If the
        /// previous-parameters step fails, the main command is skipped and that failure is
        /// returned.
        /// </summary>
        public int IssueCommand(PortInfo ptAtaIO, TaskFileRegStruct ERP_TF)
        {
            int iRet = PASS;
            TaskFileRegStruct tfCmd = new TaskFileRegStruct();
            tfCmd.Init();

            // The extended bytes are sent in the ordinary register fields through
            // VND_SetPreviousParameters. tfCmd is then reused, and the low bytes overwrite these
            // fields below.
            if (m_Hddinfo.blDisableDataReg && (m_Hddinfo.ModelType != 10))
            {
                tfCmd.SC_Reg = ERP_TF.SC_RegEx;
                tfCmd.SN_Reg = ERP_TF.SN_RegEx;
                tfCmd.CL_Reg = ERP_TF.CL_RegEx;
                tfCmd.CH_Reg = ERP_TF.CH_RegEx;
                tfCmd.DH_Reg = 0xA0;
                VND_SetPreviousParameters setpreparam = new VND_SetPreviousParameters(diCmd, ref alRegisterList);
                iRet = setpreparam.IssueCommand(ptAtaIO, tfCmd);
            }
            else
            {
                // Uses the same model-type exclusions as GetParameter, so those four types get no
                // extended register writes.
                if (((m_Hddinfo.ModelType != 1) && (m_Hddinfo.ModelType != 12) && (m_Hddinfo.ModelType != 20)) && (m_Hddinfo.ModelType != 23))
                {
                    WriteDevCtrlRegister(ref ptAtaIO, 0x82);

                    WriteSCRegister(ref ptAtaIO, ERP_TF.SC_RegEx);
                    WriteSNRegister(ref ptAtaIO, ERP_TF.SN_RegEx);
                    WriteCLRegister(ref ptAtaIO, ERP_TF.CL_RegEx);
                    WriteCHRegister(ref ptAtaIO, ERP_TF.CH_RegEx);
             
                    WriteDevCtrlRegister(ref ptAtaIO, DISABLE_IRQ);
                }
                // The full 16-bit Data_Reg is written on this path, including for the four
                // excluded model types, where GetParameter kept only its high byte.
                WriteDATRegister(ref ptAtaIO, ERP_TF.Data_Reg);
            }

            if (iRet == PASS)
            {
                tfCmd.FT_Reg = 0xDC;         //Set Dynamic ERP Parameters
                tfCmd.SC_Reg = ERP_TF.SC_Reg;
                tfCmd.SN_Reg = ERP_TF.SN_Reg;
                tfCmd.CL_Reg = ERP_TF.CL_Reg;
                tfCmd.CH_Reg = ERP_TF.CH_Reg;
                tfCmd.DH_Reg = 0xA0;

                tfCmd.CMD_Reg = 0xFD;        //Execute Vendor Function
                tfCmd.VU_DataFlg = DataFlag.DF_NONDATA_IGNORE;

                iRet = ExecuteCommand(ptAtaIO, tfCmd);                
            }
           
            return iRet;           
        }
    }

    /// <summary>
    /// Sends the write-cache setting as a non-data vendor command (FT 0xF2, CMD 0xFE), with the
    /// chosen value in the sector-count register.
    /// </summary>
    public sealed class DFT_CustomizeWriteCache : ATABrilanixCommand
    {
        const byte ENABLE_WRITE_CACHE = 0x00;

        const byte DISABLE_WRITE_CACHE = 0x01;

        /// <summary>
        /// Exposes the enable value (0x00) so callers can pass it to IssueCommand as bParam.
        /// </summary>
        public byte pEnable
        {
            get
            {
                return ENABLE_WRITE_CACHE;
            }
        }

        /// <summary>
        /// Exposes the disable value (0x01) for the same use.
        /// </summary>
        public byte pDisable
        {
            get
            {
                return DISABLE_WRITE_CACHE;
            }
        }

        public DFT_CustomizeWriteCache(DirectIO diOrg, HDDInfoStruct hddinfo, ref ArrayList alComRegisterList)
        {
            diCmd = diOrg;
            m_Hddinfo = hddinfo;
            alRegisterList = alComRegisterList;                
        }

        ~DFT_CustomizeWriteCache()
        {
        }

        /// <summary>
        /// bParam goes into SC_Reg unchecked, so values other than the two exposed ones are also
        /// sent. The return value comes from GetStatus, not from ExecuteCommand.
        /// </summary>
        public override int IssueCommand(PortInfo ptAtaIO, byte bParam)
        {
            int iRet = PASS;
            TaskFileRegStruct tfCmd = new TaskFileRegStruct();
            tfCmd.Init();

            tfCmd.FT_Reg = 0xF2;            
            tfCmd.SC_Reg = bParam;     
            tfCmd.DH_Reg = 0xA0;
            tfCmd.CMD_Reg = 0xFE;
            tfCmd.VU_DataFlg = DataFlag.DF_NONDATA;

            iRet = ExecuteCommand(ptAtaIO, tfCmd);
            iRet = GetStatus(ref ptAtaIO);
            return iRet;
        }
    }

    
}
