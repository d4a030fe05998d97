/*
 * Drives an ATA device through direct port I/O: it builds task-file register images from LBA or
 * CHS addresses, writes them and a command byte to the ports a PortInfo describes, polls the
 * status register, and moves sector data in 256-word blocks. ExecuteCommand is the core path, and
 * the data-read and data-write helpers call it and then transfer blocks unless it reports busy or
 * no device. Instance fields carry shared state: uiBuffer holds read data, m_bStatus and m_bError
 * hold the last status and error bytes, and alRegisterList collects issued/returned register
 * snapshots. Each register access chooses byte/word or dword I/O from the port's PORT_DWORD flag.
 */
using System;
using System.Collections;
using System.Threading;

using NorteVex.Common;
using NorteVexDirectIO;

namespace NorteVex.ATACommands
{
    /// <summary>
    /// Base for command classes. It holds the port-I/O helpers, the status decoding and the buffers
    /// that derived commands fill through the IssueCommand overloads at the end of the class.
    /// </summary>
    public class ATACommand
    {

        /// <summary>
        /// Slot indices into IssueRegister and ReturnRegister. Even slots hold the current register
        /// byte and odd slots hold the matching extended (high-order) byte. SetIssueRegister uses
        /// slot 11 for the command byte.
        /// </summary>
        protected const byte REG_FT = 0;
        protected const byte REG_FTEX = 1;
        protected const byte REG_SN = 2;
        protected const byte REG_SNEX = 3;
        protected const byte REG_SC = 4;
        protected const byte REG_SCEX = 5;
        protected const byte REG_CL = 6;
        protected const byte REG_CLEX = 7;
        protected const byte REG_CH = 8;
        protected const byte REG_CHEX = 9;
        protected const byte REG_DH = 10;
        protected const byte REG_DMD = 11;

        /// <summary>
        /// Value written to the device control register. It sets only bit 1 (nIEN), so interrupts
        /// stay off and the HOB bit is cleared.
        /// </summary>
        protected const byte DISABLE_IRQ = 0x2;

        /// <summary>
        /// High-order-byte select bit of the device control register. ReadTaskFileRegs and
        /// GetErrLBA write the literal 0x82, which equals this bit combined with DISABLE_IRQ.
        /// </summary>
        protected const byte HOB_BIT = 0x80;


        /// <summary>
        /// Port I/O backend for every register access. Only the DirectIO constructor assigns it, so
        /// an instance made with the parameterless constructor must have it set before any register
        /// is touched, or each call through it throws NullReferenceException.
        /// </summary>
        protected DirectIO diCmd;

        protected HDDInfoStruct m_Hddinfo;
        /// <summary>
        /// Port used by the register properties (FTReg, SCReg and the rest). The methods that take
        /// an explicit PortInfo ignore it.
        /// </summary>
        public PortInfo portATA = new PortInfo();

        /// <summary>
        /// Last status byte. GetStatus stores it with bit 1 cleared, while ReadTaskFile and
        /// ReadTaskFileRegs store the raw value.
        /// </summary>
        public byte m_bStatus;
        /// <summary>
        /// Error register value that ExecuteCommand reads (at the FT address) when the post-command
        /// status decodes as COMMAND_SUCCESS, meaning the ERR bit is set.
        /// </summary>
        public byte m_bError;

        /// <summary>
        /// Previous status byte seen by ReadSTSRegister. It is used to detect status changes worth
        /// logging.
        /// </summary>
        public byte LastStatus;

        /// <summary>
        /// When true, ReadSTSRegister appends each status change to alRegisterList. ExecuteCommand
        /// clears it while it sets up and issues a command, and sets it again on exit.
        /// </summary>
        public bool blCheckStatus;

        /// <summary>
        /// Sector data as one 16-bit word per uint element. DataRead, DataRead256 and SetBuffer
        /// replace the array, so a reference held across a read goes stale.
        /// </summary>
        public uint[] uiBuffer = new uint[256];
        public byte[] bytBuffer = new byte[512];

        /// <summary>
        /// Receives the low byte of each data-register word in ECCDataRead. Its 512 entries bound
        /// how many words that loop can store.
        /// </summary>
        public byte[] byECC = new byte[512];

        /// <summary>
        /// Register image written for the last issued command, laid out by the REG_* slots.
        /// ReturnRegister holds what the device reported afterwards in the same layout.
        /// </summary>
        public byte[] IssueRegister = new byte[12];
        public byte[] ReturnRegister = new byte[12];

        /// <summary>
        /// Holds byte[12,2] entries. Column 0 is the issued register and column 1 the returned one.
        /// ExecuteCommand adds full snapshots, and ReadSTSRegister adds entries in which only the
        /// status cell [11,1] is set.
        /// </summary>
        public ArrayList alRegisterList = new ArrayList();

        /// <summary>
        /// Timeouts in whole seconds for WaitBusy. m_WaitTime is the default after a command or
        /// data block, and WaitLongTime is used per word in the ECC transfers.
        /// </summary>
        public int WaitLongTime = 90;
        public int WaitStandTime = 30;
        public int WaitShortTime = 10;
        public int m_WaitTime = 30;
        public int WaitVeryShort = 1;

        /// <summary>
        /// Leaves diCmd unassigned. See the field note before any register access.
        /// </summary>
        public ATACommand()
        {
            return;
        }


        //==============================================================
        // Function Name    : ATACommand
        // Description      : コンストラクタ
        //                  : 
        // Return type        : 
        // Argument         : DirectIO diOrg : 
        public ATACommand(DirectIO diOrg)
        {
            diCmd = diOrg;
            return;
        }

        /// <summary>
        /// Builds a task-file image for an LBA access and sets the sector count through SetSctCnt.
        /// In 48-bit mode, LBA 0x123456789A gives SN=9A, CL=78, CH=56 in the current registers and
        /// SN=34, CL=12, CH=00 in the extended ones. In 28-bit mode, LBA 0x0ABCDEF1 gives SN=F1,
        /// CL=DE, CH=BC and DH=0xEA, and bits above 27 are dropped. DH bit 4 stays clear in both
        /// modes, so device 0 is selected unless the caller changes DH.
        /// </summary>
        protected TaskFileRegStruct LBA_to_TFAddressReg(
            PortInfo ptAtaIO,
            UInt64 ulLBA,
            int iBlock,
            bool is48BitLBA)
        {
            TaskFileRegStruct TF = new TaskFileRegStruct();

            TF.Init();

            SetSctCnt(ptAtaIO, iBlock, is48BitLBA, ref TF);

            if (is48BitLBA)
            {
                TF.SN_RegEx = (byte)((ulLBA >> (24)) & 0xFF);
                TF.CL_RegEx = (byte)((ulLBA >> (32)) & 0xFF);
                TF.CH_RegEx = (byte)((ulLBA >> (40)) & 0xFF);

                TF.SN_Reg = (byte)(ulLBA & 0xFF);
                TF.CL_Reg = (byte)((ulLBA >> (8)) & 0xFF);
                TF.CH_Reg = (byte)((ulLBA >> (16)) & 0xFF);
                // 0xE0 sets the LBA bit plus bits 7 and 5. In 48-bit mode the address does not use
                // the DH low nibble.
                TF.DH_Reg = (byte)(0xE0);
                TF.bEnableRegEx = true;
            }
            else
            {

                TF.SN_Reg = (byte)(ulLBA & 0xFF);
                TF.CL_Reg = (byte)((ulLBA >> (8)) & 0xFF);
                TF.CH_Reg = (byte)((ulLBA >> (16)) & 0xFF);
                TF.DH_Reg = (byte)((ulLBA >> (24)) & 0x0F);
                TF.DH_Reg |= (byte)(0xE0);
                TF.bEnableRegEx = false;
            }
            return TF;
        }

        /// <summary>
        /// Same address mapping as the overload above, but it leaves the sector count registers as
        /// Init set them. Callers use it for commands that need no count or that set their own.
        /// </summary>
        protected TaskFileRegStruct LBA_to_TFAddressReg(
                PortInfo ptAtaIO,
                UInt64 ulLBA,
                bool is48BitLBA)
        {
            TaskFileRegStruct TF = new TaskFileRegStruct();
            TF.Init();

            if (is48BitLBA)
            {
                TF.SN_RegEx = (byte)((ulLBA >> (24)) & 0xFF);
                TF.CL_RegEx = (byte)((ulLBA >> (32)) & 0xFF);
                TF.CH_RegEx = (byte)((ulLBA >> (40)) & 0xFF);

                TF.SN_Reg = (byte)(ulLBA & 0xFF);
                TF.CL_Reg = (byte)((ulLBA >> (8)) & 0xFF);
                TF.CH_Reg = (byte)((ulLBA >> (16)) & 0xFF);
                TF.DH_Reg = (byte)(0xE0);
                TF.bEnableRegEx = true;
            }
            else
            {

                TF.SN_Reg = (byte)(ulLBA & 0xFF);
                TF.CL_Reg = (byte)((ulLBA >> (8)) & 0xFF);
                TF.CH_Reg = (byte)((ulLBA >> (16)) & 0xFF);
                TF.DH_Reg = (byte)((ulLBA >> (24)) & 0x0F);
                TF.DH_Reg |= (byte)(0xE0);
                TF.bEnableRegEx = false;
            }
            return TF;
        }


        /// <summary>
        /// Builds a CHS task-file image. The cylinder is split across CL (low byte) and CH (high
        /// byte), the sector goes in SN, and the head's low nibble goes in DH with 0xA0, which
        /// keeps the LBA bit clear. Example: cylinder 0x0123, head 5, sector 7 give CL=23, CH=01,
        /// SN=07, DH=0xA5. The two branches differ only in bEnableRegEx, so in 48-bit mode only the
        /// extended sector count written by SetSctCnt carries data.
        /// </summary>
        protected TaskFileRegStruct CHS_to_TFAddressReg(
            PortInfo ptAtaIO,
            CHSRecord chsData,
            int iBlock,
            bool is48BitLBA)
        {
            TaskFileRegStruct TF = new TaskFileRegStruct();

            TF.Init();

            SetSctCnt(ptAtaIO, iBlock, is48BitLBA, ref TF);

            if (is48BitLBA)
            {
                TF.SN_Reg = (byte)chsData.uiSct;
                TF.CL_Reg = (byte)(chsData.ulCyl & 0xFF);
                TF.CH_Reg = (byte)((chsData.ulCyl >> (8)) & 0xFF);
                TF.DH_Reg = (byte)((chsData.btHd & 0x0F) | 0xA0);
                TF.bEnableRegEx = true;
            }
            else
            {
                TF.SN_Reg = (byte)chsData.uiSct;
                TF.CL_Reg = (byte)(chsData.ulCyl & 0xFF);
                TF.CH_Reg = (byte)((chsData.ulCyl >> (8)) & 0xFF);
                TF.DH_Reg = (byte)((chsData.btHd & 0x0F) | 0xA0);
                TF.bEnableRegEx = false;

            }
            return TF;
        }


        /// <summary>
        /// Encodes iBlock into the sector count registers. In 48-bit mode 300 becomes SC_RegEx=0x01
        /// and SC=0x2C, values above 65535 keep only their low 16 bits, and 0 is stored as 0x0100,
        /// meaning 256 sectors. In 28-bit mode 0 and any value of 256 or more both become SC=0,
        /// which ATA reads as 256 sectors.
        /// </summary>
        public void SetSctCnt(PortInfo pAtaIO, int iBlock, bool is48BitLBA, ref TaskFileRegStruct TF)
        {
            if (is48BitLBA)
            {
                if (iBlock == 0)
                {
                    TF.SC_RegEx = 1;
                    TF.SC_Reg = 0;
                }
                else
                {
                    TF.SC_RegEx = (byte)((iBlock >> (8)) & 0xFF);
                    TF.SC_Reg = (byte)(iBlock & 0xFF);
                }
            }
            else
            {

                if (iBlock == 0)
                {
                    TF.SC_Reg = 0;
                }
                else if (iBlock >= 256)
                {
                    TF.SC_Reg = 0;
                }
                else
                {
                    TF.SC_Reg = (byte)(iBlock & 0xFF);
                }
            }
            return;
        }

        /// <summary>
        /// Issues one command and returns its decoded status (an ATAStatus value). If the device is
        /// busy or absent before or after device selection, no command byte is written and the
        /// command is not logged. The status after issue decides whether the error register is read
        /// into m_bError. When the command went out, ExecuteCommand waits up to m_WaitTime seconds,
        /// captures the returned registers and appends the issue/return pair to alRegisterList.
        /// </summary>
        protected int ExecuteCommand(PortInfo ptAtaIO, TaskFileRegStruct TF)
        {
            // Turns off status-change logging so the status reads made while setting up do not
            // land in alRegisterList.
            blCheckStatus = false;

            int iStatus;
            byte SlaveFlag;
            // Bit 4 of DH selects the device. It is kept so the wait after issuing can restore
            // that selection if DH reads back differently.
            SlaveFlag = (byte)(TF.DH_Reg & 0x10);

            iStatus = GetStatus(ref ptAtaIO);

            //UnlockVendorCommand
            UnlockVSCmdClass UnlockVSCmd = new UnlockVSCmdClass(diCmd);

            // For the one vendor/device ID pair checked here, an UnlockVSCmdClass step runs before
            // the command unless TF.VU_DataFlg is 0xFF. The matching DisableVendorCmd call after
            // the switch runs under the same condition.
            if (ptAtaIO.usVendorID == 0x1095 && ptAtaIO.usDeviceID == 0x3112 && TF.VU_DataFlg != 0xFF)
            {
                UnlockVSCmd.EnableVendorCmd(ptAtaIO, TF);
            }

            bool blIssuedCommand = false;

            switch (iStatus)
            {

                case (int)ATAStatus.DEVICE_BUSY:
                    break;

                case (int)ATAStatus.DEVICE_ERROR:
                    break;

                default:

                    // Extended bytes are written first. In 48-bit ATA each write pushes the
                    // previous value into the register's high-order byte, so the second, current
                    // write must follow for the pair to land correctly.
                    if (TF.bEnableRegEx)
                    {
                        WriteFTRegister(ref ptAtaIO, TF.FT_RegEx);
                        WriteSCRegister(ref ptAtaIO, TF.SC_RegEx);
                        WriteSNRegister(ref ptAtaIO, TF.SN_RegEx);
                        WriteCLRegister(ref ptAtaIO, TF.CL_RegEx);
                        WriteCHRegister(ref ptAtaIO, TF.CH_RegEx);
                    }
                    WriteFTRegister(ref ptAtaIO, TF.FT_Reg);
                    WriteSCRegister(ref ptAtaIO, TF.SC_Reg);
                    WriteSNRegister(ref ptAtaIO, TF.SN_Reg);
                    WriteCLRegister(ref ptAtaIO, TF.CL_Reg);
                    WriteCHRegister(ref ptAtaIO, TF.CH_Reg);
                    // DH is written last among the address registers because it selects the
                    // device, and the status is read again after selection.
                    WriteDHRegister(ref ptAtaIO, TF.DH_Reg);

                    iStatus = GetStatus(ref ptAtaIO);

                    switch (iStatus)
                    {
                        case (int)ATAStatus.DEVICE_BUSY:
                            break;

                        case (int)ATAStatus.DEVICE_ERROR:
                            break;

                        default:
                            // The command register shares the status register's address, so this
                            // write issues the command.
                            WriteSTSRegister(ref ptAtaIO, TF.CMD_Reg);
                            SetIssueRegister(TF);
                            blIssuedCommand = true;
                            break;
                    }
                    // Waits up to one second and makes sure DH still selects the intended device
                    // before the post-command status is judged.
                    WaitBusyforSpecificDrive(SlaveFlag, ref ptAtaIO, 1);
                    iStatus = (int)(GetStatus(ref ptAtaIO));
                    // COMMAND_SUCCESS is how GetStatusCode reports a status with ERR set, so the
                    // error register is read only in that case.
                    if (iStatus == (int)ATAStatus.COMMAND_SUCCESS)
                    {
                        m_bError = (byte)(ReadFTRegister(ref ptAtaIO));
                    }
                    break;
            }  //switch
            
            //LockVendorCommand
            if (ptAtaIO.usVendorID == 0x1095 && ptAtaIO.usDeviceID == 0x3112 && TF.VU_DataFlg != 0xFF)
            {
                UnlockVSCmd.DisableVendorCmd(ptAtaIO);
            }

            if (blIssuedCommand)
            {
                // The returned status replaces the earlier one, so on timeout the caller sees
                // DEVICE_BUSY.
                iStatus = WaitBusy(m_WaitTime, ref ptAtaIO);
                SetReturnRegister(ptAtaIO, TF);

                byte[,] bwk;

                bwk = new byte[IssueRegister.Length, 2];

                for (int i = 0; i < IssueRegister.Length; i++)
                {
                    bwk[i, 0] = IssueRegister[i];
                    bwk[i, 1] = ReturnRegister[i];
                }

                //Writeを2000回ぐらいで止まる
                //Readを12000回ぐらいで止まる
                //とりあえず無制限に表示しないように。
                //もっと効率的な方法（循環リストなんかで）の方がいいかも。
                if (alRegisterList.Count > 2000)
                    alRegisterList.RemoveAt(0);

                alRegisterList.Add(bwk);
            }
            // Logging of status changes resumes for reads made by the caller after the command.
            blCheckStatus = true;

            return iStatus;
        }

        /// <summary>
        /// ドライブレジスタを指定された値にリセットする
        /// </summary>
        public void checkAndReSetDriveReg(byte slaveflag, ref NorteVex.Common.PortInfo ptAtaIO)
        {
            byte CurrentSlaveFlag = (byte)ReadDHRegister(ref ptAtaIO);

            byte DH_Slave_Bit = (byte)(CurrentSlaveFlag & 0x10);

            if (slaveflag != DH_Slave_Bit)
            {
                if (slaveflag == 0x00)
                {
                    CurrentSlaveFlag = (byte)(CurrentSlaveFlag & ~0x10);

                }
                else if (slaveflag == 0x10)
                {
                    CurrentSlaveFlag = (byte)(CurrentSlaveFlag | 0x10);
                }

                WriteDHRegister(ref ptAtaIO, CurrentSlaveFlag);
            }

        }

        /// <summary>
        /// Waits on busy, then checks that DH still selects the device given by slaveflag (0x00 or
        /// 0x10). On a mismatch it rewrites DH, waits again and calls checkAndReSetDriveReg for one
        /// more correction, with no wait after that last check.
        /// </summary>
        protected void WaitBusyforSpecificDrive(byte slaveflag, ref PortInfo ptAtaIO, int waitsec)
        {
            WaitBusy(waitsec, ref ptAtaIO);

            byte CurrentSlaveFlag = (byte)ReadDHRegister(ref ptAtaIO);

            byte DH_Slave_Bit = (byte)(CurrentSlaveFlag & 0x10);

            if (slaveflag != DH_Slave_Bit)
            {
                if (slaveflag == 0x00)
                {
                    CurrentSlaveFlag = (byte)(CurrentSlaveFlag & ~0x10);

                }
                else if (slaveflag == 0x10)
                {
                    CurrentSlaveFlag = (byte)(CurrentSlaveFlag | 0x10);
                }

                WriteDHRegister(ref ptAtaIO, CurrentSlaveFlag);

                WaitBusy(waitsec, ref ptAtaIO);

                checkAndReSetDriveReg(slaveflag, ref ptAtaIO);
            }
        }

        /// <summary>
        /// Writes nIEN to the device control register and waits on busy. Only the port argument is
        /// used.
        /// </summary>
        protected void IntrptDisable(PortInfo ptAtaIO, TaskFileRegStruct TF)
        {
            WriteDevCtrlRegister(ref ptAtaIO, DISABLE_IRQ);
            WaitBusy(m_WaitTime, ref ptAtaIO);
        }

        /// <summary>
        /// Records the image just written to the device. Each slot follows the REG_* layout, and
        /// slot 11 holds the command byte.
        /// </summary>
        protected void SetIssueRegister(TaskFileRegStruct TF)
        {
            IssueRegister[0] = TF.FT_Reg;
            IssueRegister[1] = TF.FT_RegEx;
            IssueRegister[2] = TF.SN_Reg;
            IssueRegister[3] = TF.SN_RegEx;
            IssueRegister[4] = TF.SC_Reg;
            IssueRegister[5] = TF.SC_RegEx;
            IssueRegister[6] = TF.CL_Reg;
            IssueRegister[7] = TF.CL_RegEx;
            IssueRegister[8] = TF.CH_Reg;
            IssueRegister[9] = TF.CH_RegEx;
            IssueRegister[10] = TF.DH_Reg;
            IssueRegister[11] = TF.CMD_Reg;
        }

        /// <summary>
        /// Reads back only the current registers and status into even slots 10 and 11. The odd
        /// extended slots keep whatever they held before, which starts as zeros. Slot 0 holds the
        /// error register, since it shares the FT address.
        /// </summary>
        protected void SetReturnRegister(PortInfo ptAtaIO, TaskFileRegStruct TF)
        {
            ReturnRegister[0] = (byte)ReadFTRegister(ref ptAtaIO);
            ReturnRegister[2] = (byte)ReadSNRegister(ref ptAtaIO);
            ReturnRegister[4] = (byte)ReadSCRegister(ref ptAtaIO);
            ReturnRegister[6] = (byte)ReadCLRegister(ref ptAtaIO);
            ReturnRegister[8] = (byte)ReadCHRegister(ref ptAtaIO);
            ReturnRegister[10] = (byte)ReadDHRegister(ref ptAtaIO);
            ReturnRegister[11] = (byte)ReadSTSRegister(ref ptAtaIO);
        }


        //==============================================================
        // Function Name    : ExecuteCommandwithDataRead
        // Description      : データ受信を行うATAコマンド用の定形処理
        //                  : ステータスを確認し
        //                  : コマンド投入し結果を受け取る
        // Return type        : 戻り値はGetStatusで確認したステータスを戻す
        // Argument         : DirectIO diCmd : DirectIOクラスのインスタンス
        //                  : PortInfo ptAtaIO : ポート（インデックス、アドレス）情報
        //                  : TaskFileRegStruct TF : コマンド実行に必要なレジスタ情報
        //                  : int iBlock : 受信用バッファのブロック数
        //                  : bool IdentifyFlag : true:Identifyコマンド false:Identify以外のコマンド
        //                  
        protected int ExecuteCommandwithDataRead(PortInfo ptAtaIO, TaskFileRegStruct TF, int iBlock, bool IdentifyFlag)
        {
            int iStatus;
            iStatus = ExecuteCommand(ptAtaIO, TF);
            switch (iStatus)
            {
                case (int)ATAStatus.DEVICE_BUSY:
                    break;
                case (int)ATAStatus.DEVICE_ERROR:
                    break;
                default:
                    iStatus = DataRead256(ptAtaIO, iBlock, IdentifyFlag);
                    break;
            }

            return iStatus;
        }


        /// <summary>
        /// Reads data-register words for as long as the status shows DRQ (bit 3) after each busy
        /// wait, keeping only the low byte of each word. The device must drop DRQ within 512 words,
        /// the length of byECC. The result is the last WaitBusy status.
        /// </summary>
        protected int ECCDataRead(PortInfo ptAtaIO)
        {
            int iStatus = 0;
            UInt16 usBuffer;
            UInt32 m = 0;

            while (true)
            {
                iStatus = WaitBusy(WaitLongTime, ref ptAtaIO);

                if (!((ReadSTSRegister(ref ptAtaIO) & 0x08) == 0x08))
                    break;

                usBuffer = 0;
                usBuffer = (UInt16)ReadDATRegister(ref ptAtaIO);
                byECC[m] = (byte)(usBuffer & 0x00FF);
                m++;
            }
            return iStatus;
        }

        /// <summary>
        /// Reads iBlock sectors word by word into a new uiBuffer. iBlock 0 or above 256 becomes
        /// 256, and an Identify read is forced to one block. The raw DRQ bit decides whether any
        /// data is read. If DRQ is clear, uiBuffer keeps its previous contents. The result is a
        /// final GetStatus.
        /// </summary>
        protected int DataRead(PortInfo ptAtaIO, int iBlock, bool IdentifyFlag)
        {
            if (iBlock == 0 || iBlock > 256)
                iBlock = 256;

            if (IdentifyFlag)
                iBlock = 1;

            int iStatus = GetStatus(ref ptAtaIO);

            if ((ReadSTSRegister(ref ptAtaIO) & 0x08) == 0x08)
            {
                uint MSB, LSB;
                uiBuffer = new uint[iBlock * 256];


                for (int k = 0; k < iBlock; k++)
                {

                    for (int m = 0; m < 256; m++)
                    {
                        int p = k * 256 + m;

                        uiBuffer[p] = ReadDATRegister(ref ptAtaIO);

                        if (!IdentifyFlag)
                        {
                            MSB = 0x00FF & uiBuffer[p];
                            // Swaps the two bytes of each word. Example: 0x3412 becomes 0x1234.
                            // Identify data is stored unswapped.
                            uiBuffer[p] = (MSB << 8) + ((0xFF00 & uiBuffer[p]) >> 8);
                        }
                    }
                }
                iStatus = WaitBusy(m_WaitTime, ref ptAtaIO);
            }

            iStatus = GetStatus(ref ptAtaIO);

            return iStatus;
        }

        /// <summary>
        /// Block version of DataRead. It pins each block's slice of uiBuffer and hands the pointer
        /// to DirectIO's 256-transfer call, using dword or word I/O from the port type. It waits on
        /// busy after each block before starting the next. Unlike DataRead, it allocates a zeroed
        /// uiBuffer before checking DRQ, so a read with no data leaves zeros.
        /// </summary>
        unsafe public int DataRead256(PortInfo ptAtaIO, int iBlock, bool IdentifyFlag)
        {
            if (iBlock == 0 || iBlock > 256)
                iBlock = 256;

            if (IdentifyFlag)
                iBlock = 1;

            int iStatus = GetStatus(ref ptAtaIO);

            uiBuffer = new uint[iBlock * 256];

            if ((ReadSTSRegister(ref ptAtaIO) & 0x08) == 0x08)
            {
                for (int i = 0; i < iBlock; i++)
                {
                    if ((ptAtaIO.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
                    {
                        // fixed pins the array so the garbage collector cannot move it while
                        // DirectIO writes through the pointer.
                        fixed (uint* puiBuffer = &uiBuffer[i * 256])
                        {
                            diCmd.in_portdw256((int)ptAtaIO.bPortIndex, ptAtaIO.uiDATRegister, puiBuffer);
                        }
                    }
                    else
                    {
                        fixed (uint* puiBuffer = &uiBuffer[i * 256])
                        {
                            diCmd.in_portw256((int)ptAtaIO.bPortIndex, ptAtaIO.uiDATRegister, puiBuffer);
                        }
                    }

                    iStatus = WaitBusy(m_WaitTime, ref ptAtaIO);

                    if (!IdentifyFlag)
                    {
                        ReverseByte(ref uiBuffer, i * 256, 256);
                    }
                }
                iStatus = WaitBusy(m_WaitTime, ref ptAtaIO);

            }

            return iStatus;
        }

        /// <summary>
        /// Swaps the low two bytes of each element in [st, st+len) and drops any bits above 16.
        /// Example: 0xAABB becomes 0xBBAA.
        /// </summary>
        public void ReverseByte(ref uint[] uiBuffer, int st, int len)
        {
            int blen = st + len;
            uint MSB;

            for (int i = st; i < blen; i++)
            {
                MSB = (0xFF00 & uiBuffer[i]) >> 8;
                MSB += (0x00FF & uiBuffer[i]) << 8;
                uiBuffer[i] = MSB;
            }
        }

        /// <summary>
        /// Polls GetStatus until it is not DEVICE_BUSY or the elapsed whole seconds exceed ntm.
        /// Because the loop runs while tm &lt;= ntm, ntm=1 gives up after about 2 s. The result is
        /// the last decoded status, so on timeout it is DEVICE_BUSY. Each GetStatus may itself
        /// sleep up to 3 s.
        /// </summary>
        public int WaitBusy(int ntm, ref PortInfo ptAtaIO)
        {
            DateTime stime, ctime;
            TimeSpan span;
            int tm = 0;
            int tmpStatus = 0;
            stime = DateTime.Now;

            while (tm <= ntm)
            {
                tmpStatus = GetStatus(ref ptAtaIO);
                if (tmpStatus != (int)ATAStatus.DEVICE_BUSY)
                    break;

                ctime = DateTime.Now;
                span = ctime.Subtract(stime);
                // Elapsed time counts whole seconds and minutes only. The hours part of the span
                // is not added.
                tm = span.Seconds;
                tm = tm + span.Minutes * 60;
                try
                {
                    // Keeps the Windows Forms message loop running during the poll. An exception
                    // from it is printed and the wait goes on.
                    System.Windows.Forms.Application.DoEvents();
                }
                catch (Exception exc)
                {
                    Console.WriteLine("Error in Thread WaitBusy :\r\n(" + exc.Message + ")");
                }
            }
            return tmpStatus;
        }

        /// <summary>
        /// Polls until GetStatus reports DEVICE_REQUEST or more than ntm whole seconds pass, and
        /// returns the last status. Unlike WaitBusy, an exception from DoEvents is not caught here.
        /// </summary>
        protected int WaitBusyDRQ(int ntm, ref PortInfo ptAtaIO)
        {
            DateTime stime, ctime;
            TimeSpan span;
            int tm = 0;
            int tmpStatus = 0;

            stime = DateTime.Now;

            while (tm <= ntm)
            {
                tmpStatus = GetStatus(ref ptAtaIO);
                if (tmpStatus == (int)ATAStatus.DEVICE_REQUEST)
                    break;

                System.Windows.Forms.Application.DoEvents();
                ctime = DateTime.Now;

                span = ctime.Subtract(stime);
                tm = span.Seconds;
                tm = tm + span.Minutes * 60;
            }
            return tmpStatus;
        }

        /// <summary>
        /// WaitBusy that also reports elapsed time as a fraction of ntm before each poll. Example:
        /// 15 s into a 30 s wait gives 0.5. With ntm 0, the first value is 0/0, which is NaN.
        /// </summary>
        protected int WaitBusy(int ntm, ref PortInfo ptAtaIO, ref double Progress)
        {
            DateTime stime, ctime;
            TimeSpan span;
            int tm = 0;
            int tmpStatus = 0;
            stime = DateTime.Now;
            while (tm <= ntm)
            {
                Progress = (double)(tm / (double)ntm);
                tmpStatus = GetStatus(ref ptAtaIO);
                if (tmpStatus != (int)ATAStatus.DEVICE_BUSY)
                    break;

                ctime = DateTime.Now;
                span = ctime.Subtract(stime);
                tm = span.Seconds;
                tm = tm + span.Minutes * 60;
                try
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                catch (Exception exc)
                {
                    Console.WriteLine("Error in Thread WaitBusy :\r\n(" + exc.Message + ")");
                }
            }
            return tmpStatus;
        }

        /// <summary>
        /// Formats the current registers as hex in the order FT, SC, SN, CL, CH, DH, status, for
        /// example "  TF:00:01:01:00:00:E0:50". It also stores the raw status in m_bStatus.
        /// </summary>
        public string ReadTaskFile(PortInfo ptAtaIO, bool withRNFlag)
        {
            string strTaskFile = "  TF";
            uint iBuffer = 0x00;

            iBuffer = ReadFTRegister(ref ptAtaIO);
            strTaskFile = strTaskFile + ":" + iBuffer.ToString("X2");

            iBuffer = ReadSCRegister(ref ptAtaIO);
            strTaskFile = strTaskFile + ":" + iBuffer.ToString("X2");

            iBuffer = ReadSNRegister(ref ptAtaIO);
            strTaskFile = strTaskFile + ":" + iBuffer.ToString("X2");

            iBuffer = ReadCLRegister(ref ptAtaIO);
            strTaskFile = strTaskFile + ":" + iBuffer.ToString("X2");

            iBuffer = ReadCHRegister(ref ptAtaIO);
            strTaskFile = strTaskFile + ":" + iBuffer.ToString("X2");

            iBuffer = ReadDHRegister(ref ptAtaIO);
            strTaskFile = strTaskFile + ":" + iBuffer.ToString("X2");

            iBuffer = ReadSTSRegister(ref ptAtaIO);
            strTaskFile = strTaskFile + ":" + iBuffer.ToString("X2");

            m_bStatus = (byte)iBuffer;

            if (withRNFlag)
                strTaskFile += "\r\n";

            return strTaskFile;
        }


        /// <summary>
        /// Fills a new 8-byte array. Index 0 stays 0, indices 1-7 hold FT, SC, SN, CL, CH, DH and
        /// status, and the caller's array reference is replaced.
        /// </summary>
        public void ReadTaskFile(PortInfo ptAtaIO, ref byte[] btTskFileVal)
        {
            byte bStatus = 0x00;

            btTskFileVal = new byte[8];

            btTskFileVal[1] = (byte)ReadFTRegister(ref ptAtaIO);
            btTskFileVal[2] = (byte)ReadSCRegister(ref ptAtaIO);
            btTskFileVal[3] = (byte)ReadSNRegister(ref ptAtaIO);
            btTskFileVal[4] = (byte)ReadCLRegister(ref ptAtaIO);
            btTskFileVal[5] = (byte)ReadCHRegister(ref ptAtaIO);
            btTskFileVal[6] = (byte)ReadDHRegister(ref ptAtaIO);
            btTskFileVal[7] = (byte)ReadSTSRegister(ref ptAtaIO);

            bStatus = btTskFileVal[7];

            m_bStatus = bStatus;
        }

        /// <summary>
        /// Snapshot of the current registers plus status. The read at the device control address
        /// returns the alternate status in ATA.
        /// </summary>
        public TaskFileRegStruct ReadTaskFileRegs(PortInfo ptAtaIO)
        {
            TaskFileRegStruct tskValue = new TaskFileRegStruct();

            tskValue.Init();

            tskValue.FT_Reg = (byte)ReadFTRegister(ref ptAtaIO);
            tskValue.SC_Reg = (byte)ReadSCRegister(ref ptAtaIO);
            tskValue.SN_Reg = (byte)ReadSNRegister(ref ptAtaIO);
            tskValue.CL_Reg = (byte)ReadCLRegister(ref ptAtaIO);
            tskValue.CH_Reg = (byte)ReadCHRegister(ref ptAtaIO);
            tskValue.DH_Reg = (byte)ReadDHRegister(ref ptAtaIO);

            tskValue.STS_Reg = (byte)ReadSTSRegister(ref ptAtaIO);

            tskValue.DVC_Reg = (byte)ReadDevCtrlRegister(ref ptAtaIO);

            m_bStatus = tskValue.STS_Reg;

            return tskValue;
        }

        /// <summary>
        /// Like the overload above, but in 48-bit mode it also reads the high-order bytes. It sets
        /// HOB with 0x82, reads the same five addresses again, then writes DISABLE_IRQ, so DH and
        /// status are read with HOB cleared.
        /// </summary>
        public TaskFileRegStruct ReadTaskFileRegs(PortInfo ptAtaIO, bool is48BitLBASupported)
        {
            TaskFileRegStruct tskValue = new TaskFileRegStruct();

            tskValue.Init();

            if (is48BitLBASupported)
            {
                tskValue.FT_Reg = (byte)ReadFTRegister(ref ptAtaIO);
                tskValue.SC_Reg = (byte)ReadSCRegister(ref ptAtaIO);
                tskValue.SN_Reg = (byte)ReadSNRegister(ref ptAtaIO);
                tskValue.CL_Reg = (byte)ReadCLRegister(ref ptAtaIO);
                tskValue.CH_Reg = (byte)ReadCHRegister(ref ptAtaIO);

                WriteDevCtrlRegister(ref ptAtaIO, 0x82);

                tskValue.FT_RegEx = (byte)ReadFTRegister(ref ptAtaIO);
                tskValue.SC_RegEx = (byte)ReadSCRegister(ref ptAtaIO);
                tskValue.SN_RegEx = (byte)ReadSNRegister(ref ptAtaIO);
                tskValue.CL_RegEx = (byte)ReadCLRegister(ref ptAtaIO);
                tskValue.CH_RegEx = (byte)ReadCHRegister(ref ptAtaIO);

                WriteDevCtrlRegister(ref ptAtaIO, DISABLE_IRQ);
            }
            else
            {
                tskValue.FT_Reg = (byte)ReadFTRegister(ref ptAtaIO);
                tskValue.SC_Reg = (byte)ReadSCRegister(ref ptAtaIO);
                tskValue.SN_Reg = (byte)ReadSNRegister(ref ptAtaIO);
                tskValue.CL_Reg = (byte)ReadCLRegister(ref ptAtaIO);
                tskValue.CH_Reg = (byte)ReadCHRegister(ref ptAtaIO);

            }

            tskValue.DH_Reg = (byte)ReadDHRegister(ref ptAtaIO);

            tskValue.STS_Reg = (byte)ReadSTSRegister(ref ptAtaIO);

            tskValue.DVC_Reg = (byte)ReadDevCtrlRegister(ref ptAtaIO);

            m_bStatus = tskValue.STS_Reg;

            return tskValue;
        }

        /// <summary>
        /// Builds a fixed-width text table of status, error (shown from FT_Reg), SC, SN, CL, CH and
        /// DH in hex. Extended bytes are not shown.
        /// </summary>
        public string GetTaskFileRegsLog(TaskFileRegStruct TF)
        {
            string strLog = "";

            strLog += "      +------------------------------------------------+--------------+\r\n";
            strLog += "      | [ST] | [ER] | [SC] | [SN] | [CL] | [CH] | [DH] |              |\r\n";
            strLog += "      |------+------+------+------+------+------+------+--------------|\r\n";
            strLog += "      ";

            strLog = strLog + "|  " + TF.STS_Reg.ToString("X2") + "  ";
            strLog = strLog + "|  " + TF.FT_Reg.ToString("X2") + "  ";
            strLog = strLog + "|  " + TF.SC_Reg.ToString("X2") + "  ";
            strLog = strLog + "|  " + TF.SN_Reg.ToString("X2") + "  ";
            strLog = strLog + "|  " + TF.CL_Reg.ToString("X2") + "  ";
            strLog = strLog + "|  " + TF.CH_Reg.ToString("X2") + "  ";
            strLog = strLog + "|  " + TF.DH_Reg.ToString("X2") + "  ";
            strLog += "|   Current    |\r\n";
            strLog += "      |------+------+------+------+------+------+------+--------------|\r\n";
            strLog += "\r\n";

            return strLog;
        }


        /// <summary>
        /// Set-only. It chooses the port used by the register properties below.
        /// </summary>
        public PortInfo PortATA
        {
            set
            {
                portATA = value;
            }
        }

        public byte FTReg
        {
            get
            {
                return (byte)ReadFTRegister(ref portATA);
            }
            set
            {
                WriteFTRegister(ref portATA, value);
            }
        }

        public byte SCReg
        {
            get
            {
                return (byte)ReadSCRegister(ref portATA);
            }
            set
            {
                WriteSCRegister(ref portATA, value);
            }
        }

        public byte SNReg
        {
            get
            {
                return (byte)ReadSNRegister(ref portATA);
            }
            set
            {
                WriteSNRegister(ref portATA, value);
            }
        }

        public byte CLReg
        {
            get
            {
                return (byte)ReadCLRegister(ref portATA);
            }
            set
            {
                WriteCLRegister(ref portATA, value);
            }
        }

        public byte CHReg
        {
            get
            {
                return (byte)ReadCHRegister(ref portATA);
            }
            set
            {
                WriteCHRegister(ref portATA, value);
            }
        }

        public byte DHReg
        {
            get
            {
                return (byte)ReadDHRegister(ref portATA);
            }
            set
            {
                WriteDHRegister(ref portATA, value);
            }
        }
        public byte STSReg
        {
            get
            {
                return (byte)ReadSTSRegister(ref portATA);
            }
            set
            {
                WriteSTSRegister(ref portATA, value);
            }
        }
        /// <summary>
        /// Same address as STSReg. Reading returns status, and writing issues a command byte.
        /// </summary>
        public byte CMDReg
        {
            get
            {
                return (byte)ReadSTSRegister(ref portATA);
            }
            set
            {
                WriteSTSRegister(ref portATA, value);
            }
        }

        public byte DEVReg
        {
            get
            {
                return (byte)ReadDevCtrlRegister(ref portATA);
            }
            set
            {
                WriteDevCtrlRegister(ref portATA, value);
            }
        }


        /// <summary>
        /// The ref type picks the width: UInt32 does a dword read, UInt16 a word read and byte a
        /// byte read on port index idx at addr.
        /// </summary>
        public void ReadRegister(int idx, UInt32 addr, ref UInt32 value)
        {
            value = diCmd.in_portdw(idx, addr);
            return;
        }

        public void WriteRegister(int idx, UInt32 addr, ref UInt32 value)
        {
            diCmd.out_portdw(idx, addr, value);
            return;
        }

        public void ReadRegister(int idx, UInt32 addr, ref UInt16 value)
        {
            value = diCmd.in_portw(idx, addr);
            return;
        }

        public void WriteRegister(int idx, UInt32 addr, ref UInt16 value)
        {
            diCmd.out_portw(idx, addr, value);
            return;
        }

        public void ReadRegister(int idx, UInt32 addr, ref byte value)
        {
            value = diCmd.in_port(idx, addr);
            return;
        }

        public void WriteRegister(int idx, UInt32 addr, ref byte value)
        {
            diCmd.out_port(idx, addr, value);
            return;
        }

        /// <summary>
        /// Reads the status register and returns its low byte. When blCheckStatus is set and the
        /// value differs from a non-zero LastStatus, it appends an entry whose only set cell is
        /// [11,1]. Example: LastStatus 0xD0 followed by a read of 0x50 logs 0x50. A LastStatus of 0
        /// never logs, so the first change after 0x00 is not recorded.
        /// </summary>
        public UInt32 ReadSTSRegister(ref PortInfo ptInfo)
        {
            UInt32 bDataBuff = 0x00;
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiSTSRegister, ref bDataBuff);
            }
            else
            {

                byte bInData = 0x00;

                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiSTSRegister, ref bInData);

                bDataBuff = (UInt32)bInData;
            }

            if ((blCheckStatus) && LastStatus != (byte)bDataBuff && LastStatus != 0x00)
            {
                LastStatus = (byte)bDataBuff;
                byte[,] bwk = new byte[IssueRegister.Length, 2];
                bwk[IssueRegister.Length - 1, 1] = LastStatus;

                alRegisterList.Add(bwk);
            }
            else
            {

                LastStatus = (byte)bDataBuff;
            }

            return (byte)bDataBuff;
        }

        /// <summary>
        /// The FT address returns the error register on read. Like the other 8-bit readers, the
        /// result is cut to one byte even on a dword port.
        /// </summary>
        public UInt32 ReadFTRegister(ref PortInfo ptInfo)
        {
            UInt32 bDataBuff = 0x00;
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiFTRegister, ref bDataBuff);
            }
            else
            {

                byte bInData = 0x00;

                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiFTRegister, ref bInData);
                bDataBuff = (UInt32)bInData;
            }
            return (byte)bDataBuff;
        }

        public UInt32 ReadSNRegister(ref PortInfo ptInfo)
        {
            UInt32 bDataBuff = 0x00;
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiSNRegister, ref bDataBuff);
            }
            else
            {


                byte bInData = 0x00;

                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiSNRegister, ref bInData);
                bDataBuff = (UInt32)bInData;
            }
            return (byte)bDataBuff;
        }

        public UInt32 ReadSCRegister(ref PortInfo ptInfo)
        {
            UInt32 bDataBuff = 0x00;
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiSCRegister, ref bDataBuff);
            }
            else
            {

                byte bInData = 0x00;

                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiSCRegister, ref bInData);
                bDataBuff = (UInt32)bInData;
            }
            return (byte)bDataBuff;
        }

        public UInt32 ReadCLRegister(ref PortInfo ptInfo)
        {
            UInt32 bDataBuff = 0x00;
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiCLRegister, ref bDataBuff);
            }
            else
            {

                byte bInData = 0x00;

                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiCLRegister, ref bInData);
                bDataBuff = (UInt32)bInData;
            }
            return (byte)bDataBuff;
        }

        public UInt32 ReadCHRegister(ref PortInfo ptInfo)
        {
            UInt32 bDataBuff = 0x00;
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiCHRegister, ref bDataBuff);
            }
            else
            {

                byte bInData = 0x00;

                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiCHRegister, ref bInData);
                bDataBuff = (UInt32)bInData;
            }
            return (byte)bDataBuff;
        }

        public UInt32 ReadDHRegister(ref PortInfo ptInfo)
        {
            UInt32 bDataBuff = 0x00;
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiDHRegister, ref bDataBuff);
            }
            else
            {

                byte bInData = 0x00;

                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiDHRegister, ref bInData);
                bDataBuff = (UInt32)bInData;
            }
            return (byte)bDataBuff;
        }

        /// <summary>
        /// The data register is 16 bits wide, so the result is cut to the low word even when a
        /// dword is read.
        /// </summary>
        public UInt32 ReadDATRegister(ref PortInfo ptInfo)
        {
            UInt32 bDataBuff = 0x00;
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiDATRegister, ref bDataBuff);
            }
            else
            {

                UInt16 uiInData = 0x0000;

                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiDATRegister, ref uiInData);
                bDataBuff = (UInt32)uiInData;
            }
            return (UInt16)bDataBuff;

        }

        /// <summary>
        /// In ATA a read at the device control address returns the alternate status, which does not
        /// acknowledge an interrupt.
        /// </summary>
        public UInt32 ReadDevCtrlRegister(ref PortInfo ptInfo)
        {
            UInt32 bDataBuff = 0x00;
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiDevCtrlAddr, ref bDataBuff);
            }
            else
            {

                byte bInData = 0x00;

                ReadRegister((int)ptInfo.bPortIndex, ptInfo.uiDevCtrlAddr, ref bInData);
                bDataBuff = (UInt32)bInData;
            }
            return (byte)bDataBuff;
        }

        /// <summary>
        /// A write to the status address goes to the command register. On byte ports the value is
        /// cut to its low 8 bits, as in the other writers.
        /// </summary>
        public void WriteSTSRegister(ref PortInfo ptInfo, UInt32 dwData)
        {
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiSTSRegister, ref dwData);
            }
            else
            {

                byte dOutData = (byte)dwData;

                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiSTSRegister, ref dOutData);
            }
        }

        public void WriteFTRegister(ref PortInfo ptInfo, UInt32 dwData)
        {
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiFTRegister, ref dwData);
            }
            else
            {

                byte dOutData = (byte)dwData;
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiFTRegister, ref dOutData);

            }
        }

        public void WriteSNRegister(ref PortInfo ptInfo, UInt32 dwData)
        {
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiSNRegister, ref dwData);
            }
            else
            {

                byte dOutData = (byte)dwData;
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiSNRegister, ref dOutData);

            }
        }

        public void WriteSCRegister(ref PortInfo ptInfo, UInt32 dwData)
        {
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiSCRegister, ref dwData);
            }
            else
            {

                byte dOutData = (byte)dwData;
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiSCRegister, ref dOutData);

            }
        }

        public void WriteCLRegister(ref PortInfo ptInfo, UInt32 dwData)
        {
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiCLRegister, ref dwData);
            }
            else
            {

                byte dOutData = (byte)dwData;
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiCLRegister, ref dOutData);

            }
        }

        public void WriteCHRegister(ref PortInfo ptInfo, UInt32 dwData)
        {
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiCHRegister, ref dwData);
            }
            else
            {

                byte dOutData = (byte)dwData;
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiCHRegister, ref dOutData);

            }
        }

        public void WriteDHRegister(ref PortInfo ptInfo, UInt32 dwData)
        {
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiDHRegister, ref dwData);
            }
            else
            {


                byte dOutData = (byte)dwData;
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiDHRegister, ref dOutData);

            }
        }

        /// <summary>
        /// Writes a full dword on PORT_DWORD ports and otherwise only the low 16 bits, so a uint
        /// holding a byte is sent with a zero high byte.
        /// </summary>
        public void WriteDATRegister(ref PortInfo ptInfo, UInt32 dwData)
        {
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiDATRegister, ref dwData);
            }
            else
            {

                UInt16 dOutData = (UInt16)dwData;
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiDATRegister, ref dOutData);

            }
        }

        public void WriteDevCtrlRegister(ref PortInfo ptInfo, UInt32 dwData)
        {
            if ((ptInfo.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
            {
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiDevCtrlAddr, ref dwData);
            }
            else
            {

                byte dOutData = (byte)dwData;
                WriteRegister((int)ptInfo.bPortIndex, ptInfo.uiDevCtrlAddr, ref dOutData);

            }
        }

        /// <summary>
        /// ATAコマンドの完了を待った後にステータスを取得する
        /// </summary>
        /// <param name="ptInfo"></param>
        /// <returns></returns>
        public int GetStatus(ref PortInfo ptInfo)
        {
            int iReturn = (int)ATAStatus.STATUS_IDLE;
            UInt32 dwData = 0x00;

            dwData = ReadSTSRegister(ref ptInfo);

            /*
            問題点：コマンドが受付不可能時にステータスを0xFFにしてコマンドを解除するデバイス対策処理が手ぬるいため、
            コマンドが動作中にステータスを0xFFにするところでコマンド終了として扱われてしまっている。

            対策：
            　0xFFを動作中と判断した場合、所定時間(500msec)待って、再度ステータス読み込み。
            　それでも0xFFであれば、countstatus(ATAStatus.DEVICE_ERROR)とする。（コマンドエラー時には0xFFを返すと考えて良い？）
            　それ以外は、正常な状態と判断し、既存の処理にナダレ落ちさせる。
            */
            if ((dwData & 0x7F) == 0x7F)
            {

                for (int i = 0; i < 6; i++)                     //最大３秒待つ
                {
                    Thread.Sleep(500);
                    dwData = ReadSTSRegister(ref ptInfo);

                    if ((dwData & 0x7f) != 0x7f)
                    {
                        break;
                    }
                }

                if ((dwData & 0x7F) == 0x7F)
                {
                    iReturn = (int)ATAStatus.DEVICE_ERROR;
                    return iReturn;
                }
            }

            dwData = dwData & (~2u); //bit1 is nIEN (Interrupt disabled or enabled)
            iReturn = GetStatusCode(dwData);

            m_bStatus = (byte)dwData;

            return iReturn;
        }

        /// <summary>
        /// Decodes a status byte, with the order of the tests deciding overlaps. 0x50/0x40 give
        /// STATUS_IDLE and 0x51/0x59 give COMMAND_SUCCESS before BSY is tested. Any value with bit
        /// 7 set, such as 0xD0, gives DEVICE_BUSY. 0x58/0x48 give DEVICE_REQUEST, 0 gives
        /// DEVICE_ERROR and 0x49/0x41 give COMMAND_SUCCESS. Anything else, such as 0x08, gives
        /// STATUS_ERROR.
        /// </summary>
        public int GetStatusCode(uint st)
        {
            int status;
            if (st == (byte)ATAStatus.ST_IDLE || st == (byte)ATAStatus.ST_IDLEL)
            {
                status = (int)ATAStatus.STATUS_IDLE;
            }
            else if (st == (byte)ATAStatus.ST_IDLE_EC || st == (byte)ATAStatus.ST_IDLE_EC2)
            {
                status = (int)ATAStatus.COMMAND_SUCCESS;
            }
            else if ((st & (byte)ATAStatus.ST_BUSY) != 0)
            {

                status = (int)ATAStatus.DEVICE_BUSY;
            }
            else if (st == (byte)ATAStatus.ST_READ || st == (byte)ATAStatus.ST_READ0)
            {
                status = (int)ATAStatus.DEVICE_REQUEST;
            }
            else if (st == 0)
            {
                status = (int)ATAStatus.DEVICE_ERROR;
            }
            else if (st == (byte)ATAStatus.ST_ERROR_EC || st == (byte)ATAStatus.ST_ERROR)
            {
                status = (int)ATAStatus.COMMAND_SUCCESS;
            }
            else
            {
                status = (int)ATAStatus.STATUS_ERROR;
            }
            return status;
        }

        /// <summary>
        /// Reassembles an LBA from the address registers, usually after an error. In 28-bit mode SN
        /// 0x10, CL 0x20, CH 0x30 and DH 0xE4 give 0x04302010. In 48-bit mode the upper three bytes
        /// are read with HOB set (0x82), then DISABLE_IRQ is written again.
        /// </summary>
        public ulong GetErrLBA(PortInfo ptAtaIO, bool is48BitLBASupported)
        {
            ulong ulLBA;
            if (is48BitLBASupported)
            {
                ulLBA = (UInt64)ReadSNRegister(ref ptAtaIO);
                ulLBA += ((UInt64)ReadCLRegister(ref ptAtaIO) << (8));
                ulLBA += ((UInt64)ReadCHRegister(ref ptAtaIO) << (16));
                WriteDevCtrlRegister(ref ptAtaIO, 0x82);
                ulLBA += ((UInt64)ReadSNRegister(ref ptAtaIO) << (24));
                ulLBA += ((UInt64)ReadCLRegister(ref ptAtaIO) << (32));
                ulLBA += ((UInt64)ReadCHRegister(ref ptAtaIO) << (40));
                WriteDevCtrlRegister(ref ptAtaIO, DISABLE_IRQ);
            }
            else
            {

                ulLBA = (UInt64)ReadSNRegister(ref ptAtaIO);
                ulLBA += ((UInt64)ReadCLRegister(ref ptAtaIO) << (8));
                ulLBA += ((UInt64)ReadCHRegister(ref ptAtaIO) << (16));
                ulLBA += ((UInt64)(ReadDHRegister(ref ptAtaIO) & 0x0F) << (24));
            }
            return ulLBA;
        }

        /// <summary>
        /// Reads 256 words into the existing uiBuffer without reallocating it, so the buffer must
        /// hold at least 256 elements. The result is always 0.
        /// </summary>
        protected int Set256wData(PortInfo ptAtaIO)
        {
            int iStatus = 0;

            int i = 0;
            for (i = 0; i < 256; i++)
            {
                uiBuffer[i] = ReadDATRegister(ref ptAtaIO);
            }
            return iStatus;
        }

        /// <summary>
        /// Swaps the bytes of the first 256 words of uiBuffer in place, the same transform as
        /// ReverseByte. The result is always 0.
        /// </summary>
        protected int Set256wReverse()
        {
            int iStatus = 0;
            UInt32 uiLSB, uiMSB;

            for (uiLSB = 0; uiLSB < 256; uiLSB++)
            {
                uiMSB = (0xFF00 & uiBuffer[uiLSB]) >> 8;
                uiBuffer[uiLSB] = (0x00FF & uiBuffer[uiLSB]) << 8;
                uiBuffer[uiLSB] += uiMSB;
            }
            return iStatus;
        }

        /// <summary>
        /// Writes the first 256 words of uiData unchanged, so uiData must hold at least 256
        /// elements. The result is always 0.
        /// </summary>
        protected int Write256wData(PortInfo ptAtaIO, UInt32[] uiData)
        {
            int iStatus = 0;
            UInt32 i = 0;

            for (i = 0; i < 256; i++)
            {
                WriteDATRegister(ref ptAtaIO, uiData[i]);
            }
            return iStatus;
        }

        /// <summary>
        /// Writes 256 words with their two bytes swapped. Example: 0x1234 goes out as 0x3412. The
        /// result is always 0.
        /// </summary>
        protected int Write256wDataR(PortInfo ptAtaIO, UInt32[] uiData)
        {
            int iStatus = 0;
            UInt32 i = 0;
            UInt32 x;

            for (i = 0; i < 256; i++)
            {
                x = (0xFF00 & uiData[i]) >> 8;
                x += (0x00FF & uiData[i]) << 8;
                WriteDATRegister(ref ptAtaIO, x);
            }
            return iStatus;
        }

        /// <summary>
        /// Writes one byte per data-register word (high byte 0) for as long as WaitBusy reports
        /// DEVICE_REQUEST. It cycles back to the start of byData when the array runs out. byData
        /// must be non-empty once data is requested. The result is the first status other than
        /// DEVICE_REQUEST.
        /// </summary>
        protected int ECCDataWrite(PortInfo ptAtaIO, byte[] byData)
        {
            int iStatus = 0;
            UInt32 m = 0;

            while (true)
            {
                iStatus = WaitBusy(WaitLongTime, ref ptAtaIO);

                if (iStatus != (int)ATAStatus.DEVICE_REQUEST)
                    break;

                WriteDATRegister(ref ptAtaIO, byData[m]);

                m++;

                if (m > byData.Length - 1)
                    m = 0;
            }
            return iStatus;
        }

        /// <summary>
        /// Converts n words from index st into 2n bytes, high byte first. Example: 0x1234 becomes
        /// 0x12, 0x34.
        /// </summary>
        public byte[] Copy512bData(UInt32[] uiData, int st, int n)
        {
            int i, edCnt;
            byte[] btData = new byte[n * 2];

            edCnt = st + n;
            for (i = st; i < edCnt; i++)
            {
                btData[(i - st) * 2] = (byte)((uiData[i] & 0xFF00) >> 8);
                btData[(i - st) * 2 + 1] = (byte)((uiData[i] & 0x00FF));
            }

            return btData;
        }

        /// <summary>
        /// Replaces bytBuffer with 2n bytes from n words starting at st, low byte first. Example:
        /// 0x1234 becomes 0x34, 0x12.
        /// </summary>
        public void CopybBufferR(UInt32[] uiData, UInt64 st, UInt64 n)
        {
            UInt64 edCnt;

            bytBuffer = new byte[n * 2];

            edCnt = st + n;
            for (UInt64 i = st; i < edCnt; i++)
            {
                bytBuffer[(i - st) * 2] = (byte)(uiData[i] & 0xFF);
                bytBuffer[(i - st) * 2 + 1] = (byte)((uiData[i] & 0xFF00) >> 8);
            }
        }

        /// <summary>
        /// Replaces the buffer with a new zeroed array of iSize elements. SetBufferSize does the
        /// same for bytBuffer.
        /// </summary>
        public void SetWBufferSize(int iSize)
        {
            uiBuffer = new UInt32[iSize];
        }

        public void SetBufferSize(int iSize)
        {
            bytBuffer = new byte[iSize];
        }

        /// <summary>
        /// Packs byte pairs into words, first byte high. Example: {0x12, 0x34} gives 0x1234. An odd
        /// trailing byte is ignored because the length is halved with integer division.
        /// </summary>
        public void SetBuffer(byte[] bData)
        {
            uiBuffer = new UInt32[bData.Length / 2];

            for (int i = 0; i < uiBuffer.Length; i++)
            {
                uiBuffer[i] = (UInt16)(bData[i * 2] << 8);
                uiBuffer[i] += bData[i * 2 + 1];
            }

        }



        /// <summary>
        /// Spins on the clock without sleeping until ntm milliseconds have passed. This occupies
        /// the calling thread and does not pump messages.
        /// </summary>
        protected void Delay(long ntm)
        {
            DateTime stime, ctime;
            TimeSpan span;
            long tm;
            stime = DateTime.Now;
            do
            {
                ctime = DateTime.Now;
                span = ctime.Subtract(stime);
                tm = span.Milliseconds;
                tm = tm + span.Seconds * 1000 + span.Minutes * 1000 * 60;
            }
            while (tm < ntm);
        }

        /// <summary>
        /// Decides from a model string whether to use 48-bit addressing. If the string starts with
        /// the seven-character literal checked first, that prefix and the next character are
        /// removed. Characters 10-11 "CS" then give false, "MR" gives true, otherwise character 9
        /// 'M' gives true. Example: "ABCDEFGHIJMR" gives true. The string must be at least 12
        /// characters long after trimming, or Substring throws.
        /// </summary>
        public bool Judge48bitAddress(string strModel)
        {
            if (strModel.Substring(0, 7) == "Hitachi")
            {
                strModel = strModel.Remove(0, 8);
            }

            if (strModel.Substring(10, 2) == "CS")
            {
                return false;
            }
            else if (strModel.Substring(10, 2) == "MR")
            {
                return true;
            }
            else if (strModel.Substring(9, 1) == "M")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// DH value selecting a drive in CHS mode: 0 gives 0xA0 and 1 gives 0xB0.
        /// </summary>
        protected byte SET_DRIVE(UInt32 drive)
        {
            return (byte)(0xa0 | drive << 4);
        }

        /// <summary>
        /// Runs ExecuteCommand, then writes data with DataWrite unless the device was busy or
        /// absent. The result is the write's status.
        /// </summary>
        protected int ExecuteCommandwithDataWrite(PortInfo ptAtaIO, TaskFileRegStruct TF, UInt32[] uiWtData, int iBlock, bool bSwapFlag)
        {
            int iStatus;
            iStatus = ExecuteCommand(ptAtaIO, TF);
            switch (iStatus)
            {
                case (int)ATAStatus.DEVICE_BUSY:
                    break;
                case (int)ATAStatus.DEVICE_ERROR:
                    break;
                default:
                    iStatus = DataWrite(ptAtaIO, uiWtData, iBlock, bSwapFlag);
                    break;
            }

            return iStatus;
        }

        /// <summary>
        /// Same as ExecuteCommandwithDataWrite but uses the block-transfer DataWrite256.
        /// </summary>
        protected int ExecuteCommandwithDataWrite256(PortInfo ptAtaIO, TaskFileRegStruct TF, UInt32[] uiWtData, int iBlock, bool bSwapFlag)
        {
            int iStatus;
            iStatus = ExecuteCommand(ptAtaIO, TF);
            switch (iStatus)
            {
                case (int)ATAStatus.DEVICE_BUSY:
                    break;
                case (int)ATAStatus.DEVICE_ERROR:
                    break;
                default:
                    iStatus = DataWrite256(ptAtaIO, uiWtData, iBlock, bSwapFlag);
                    break;
            }

            return iStatus;
        }

        /// <summary>
        /// Copies the caller's data into a zeroed buffer of iBlock*256 words, with iBlock 0 meaning
        /// 256. Longer input is truncated and shorter input is padded with zeros. The data is
        /// written word by word only if the status is DEVICE_REQUEST, with a busy wait after each
        /// block. bSwapFlag swaps the two bytes of each word.
        /// </summary>
        protected int DataWrite(PortInfo ptAtaIO, UInt32[] uiWtData, int iBlock, bool bSwapFlag)
        {
            if (iBlock == 0)
                iBlock = 256;

            int wtsz = iBlock * 256;
            UInt32[] uiWdata = new UInt32[wtsz];

            for (int i = 0; i < uiWtData.Length; i++)
            {
                if (i >= uiWdata.Length)
                    break;

                uiWdata[i] = uiWtData[i];
            }

            int iStatus;

            UInt32 uiLSB;
            int j, k, p;

            iStatus = GetStatus(ref ptAtaIO);
            if (iStatus == (int)ATAStatus.DEVICE_REQUEST)
            {
                for (k = 0; k < iBlock; k++)
                {
                    for (j = 0; j < 256; j++)
                    {
                        p = (k * 256) + j;

                        if (bSwapFlag)
                        {
                            uiLSB = (0xFF00 & uiWdata[p]) >> 8;
                            uiLSB += (0x00FF & uiWdata[p]) << 8;
                            WriteDATRegister(ref ptAtaIO, uiLSB);
                        }
                        else
                        {
                            WriteDATRegister(ref ptAtaIO, uiWdata[p]);
                        }
                    }

                    iStatus = WaitBusy(m_WaitTime, ref ptAtaIO);
                }
                iStatus = WaitBusy(m_WaitTime, ref ptAtaIO);
            }
            return iStatus;
        }

        /// <summary>
        /// Copies the caller's words, keeping 16 bits each and swapping bytes if bSwapFlag is set.
        /// It then sends each 256-word block with DirectIO's block write to the port's base
        /// address. uiWtData must reach index k*256 for every block, or pinning it throws. After
        /// each block it waits up to 1 ms for DRQ to drop and then on busy, and after the last
        /// block it waits up to 500 ms.
        /// </summary>
        unsafe protected int DataWrite256(PortInfo ptAtaIO, UInt32[] uiWtData, int iBlock, bool bSwapFlag)
        {
            int iStatus;
            int k, j;

            UInt32[] uiWdata = new UInt32[uiWtData.Length];

            for (j = 0; j < uiWdata.Length; j++)
            {
                if (bSwapFlag)
                {
                    uiWdata[j] = (UInt16)((0xFF00 & uiWtData[j]) >> 8);
                    uiWdata[j] += (UInt16)((0x00FF & uiWtData[j]) << 8);
                }
                else
                {
                    uiWdata[j] = (UInt16)(uiWtData[j]);
                }
            }

            if (iBlock == 0)
                iBlock = 256;

            iStatus = GetStatus(ref ptAtaIO);

            if (iStatus == (int)ATAStatus.DEVICE_REQUEST)
            {
                for (k = 0; k < iBlock; k++)
                {
                    if ((ptAtaIO.bPortType & (byte)ATAPortType.PORT_DWORD) == (byte)ATAPortType.PORT_DWORD)
                    {
                        fixed (uint* puiBuffer = &uiWdata[k * 256])
                        {
                            diCmd.out_portdw256((int)ptAtaIO.bPortIndex, ptAtaIO.uiBaseAddr, puiBuffer);
                        }
                    }
                    else
                    {
                        fixed (uint* puiBuffer = &uiWdata[k * 256])
                        {
                            diCmd.out_portw256((int)ptAtaIO.bPortIndex, ptAtaIO.uiBaseAddr, puiBuffer);
                        }
                    }

                    iStatus = WaitDRQRelease(1, ref ptAtaIO);

                    iStatus = WaitBusy(m_WaitTime, ref ptAtaIO);
                }

                iStatus = WaitDRQRelease(500, ref ptAtaIO);

                iStatus = WaitBusy(m_WaitTime, ref ptAtaIO);
            }
            return iStatus;
        }

        /// <summary>
        /// Polls in a tight loop, with no message pumping, while the status is DEVICE_REQUEST and
        /// no more than ntm_msec milliseconds have passed. It returns the last status, so on
        /// timeout the result is still DEVICE_REQUEST.
        /// </summary>
        protected int WaitDRQRelease(int ntm_msec, ref PortInfo ptAtaIO)
        {
            DateTime stime, ctime;
            TimeSpan span;
            long tm = 0;
            int tmpStatus = 0;
            stime = DateTime.Now;

            tmpStatus = GetStatus(ref ptAtaIO);

            while ((tmpStatus == (int)ATAStatus.DEVICE_REQUEST) && (tm <= ntm_msec))
            {
                ctime = DateTime.Now;

                span = ctime.Subtract(stime);
                tm = span.Milliseconds;
                tm = tm + span.Seconds * 1000 + span.Minutes * 1000 * 60;

                tmpStatus = GetStatus(ref ptAtaIO);
            }

            return tmpStatus;
        }

        /*------------------------------------------------------------------
         * 新規に追加するコマンドに各IssueCommandのインターフェースを用意して
         * おくと、メイン側は汎用的な呼び方で各コマンドを実行できるようになり
         * コーディングが容易になる
         *------------------------------------------------------------------*/

        public virtual int IssueCommand()
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, byte bparam)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, byte subcode, byte param)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, int iBlock)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, int waittime, ref double progress)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt32[] uiData)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt32[] uiData, int iBlock)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, int iBlock)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, byte btBlock)
        {
            return -1;
        }


        public virtual int IssueCommand(PortInfo ptAtaIO, CHSRecord chsData)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, CHSRecord chsData, int iBlock)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, CHSRecord chsData, byte btBlock, bool isPhy)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, CHSRecord chsData, int iBlock, bool isPhy)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, string sMode)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, string sMode, byte isBypass)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, UInt16 usNum)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, UInt16 usNum, int idx, ref UInt32[] uiRBuffer)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, UInt16 usNum, ref UInt32[] uiRBuffer)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, UInt64 ulNumOfSec)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, UInt64 ulNumOfSec, byte bParm)
        {
            return -1;
        }

        public virtual int IssueCommand(PortInfo ptAtaIO, UInt64 ulLBA, byte ulNumOfSec, UInt32[] uiRBuffer)
        {
            return -1;
        }

        public virtual int IssueCommand(byte bParam1, byte bParam2, string sParam1)
        {
            return -1;
        }

        public virtual int IssueCommand(byte bParam1, byte bParam2, byte[] bParam3)
        {
            return -1;
        }

        public virtual int IssueCommand(byte bParam1, string sParam1)
        {
            return -1;
        }

        public virtual int IssueCommand(byte bParam1, byte[] bParam2)
        {
            return -1;
        }

        public virtual int IssueCommand(UInt64 ulLBA, UInt32 uiNumOfSec)
        {
            return -1;
        }

        public virtual int IssueCommand(UInt64 ulLBA, int uiNumOfSec)
        {
            return -1;
        }


        /// <summary>
        /// Bits of PortInfo.bPortType. PORT_DWORD marks a port whose data register takes 32-bit
        /// block transfers (set for the SiI 3112 family in LoadPCICardInfo).
        /// </summary>
        public enum ATAPortType : byte
        {
            PORT_DWORD = 0x01,
        }
    }


    /// <summary>
    /// Status codes returned by GetStatus/WaitBusy and the command classes (the same numbers
    /// ATATests.GetSTStatus gives), and the raw ATA status register values they are decoded
    /// from (BSY 0x80, DRDY 0x40, DSC 0x10, DRQ 0x08, ERR 0x01).
    /// </summary>
    public enum ATAStatus
    {
        STATUS_IDLE = 0,        // ready, no error
        COMMAND_SUCCESS = 1,    // command completed with ERR set; the error register is read
        DEVICE_BUSY = 2,
        DEVICE_REQUEST = 3,     // data request (DRQ)
        DEVICE_ERROR = 4,       // no device: status reads 00h or 7Fh/FFh
        STATUS_ERROR = 5,       // any other status value

        /// <summary>
        /// Raw status values are compared after GetStatus clears bit 1, so these constants never
        /// include that bit.
        /// </summary>
        ST_IDLE = 0x50,         // DRDY | DSC
        ST_IDLEL = 0x40,        // DRDY
        ST_IDLE_EC = 0x51,      // DRDY | DSC | ERR
        ST_IDLE_EC2 = 0x59,     // DRDY | DSC | DRQ | ERR
        ST_BUSY = 0x80,         // BSY
        ST_READ = 0x58,         // DRDY | DSC | DRQ
        ST_READ0 = 0x48,        // DRDY | DRQ
        ST_ERROR = 0x41,        // DRDY | ERR
        ST_ERROR_EC = 0x49,     // DRDY | DRQ | ERR
    }
}
