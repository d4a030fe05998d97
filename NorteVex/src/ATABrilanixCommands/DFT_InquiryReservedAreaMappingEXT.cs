/*
 * Sends command 0xFE (feature 0xA0, sector count 2) to read the reserved-area mapping and decodes
 * the reply into the inherited m_inqRsvMap array, eight 16-bit data words per entry. IssueCommand
 * checks drive status, sends the task file and passes a read-complete result to
 * DecodeInquiryMapData, which fills the entries. GetMapDump runs the same command itself and turns
 * the entries into a fixed-width text table. How many entries are read is bounded by the length of
 * m_inqRsvMap, not by anything in the returned data.
 */
using System;
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
    #region データ構造体
    /// <summary>
    /// 予備領域特殊コマンドマップ
    /// UDef2D  0     Enum    Special commands mapping                                   InquiryReservedAreaMapping  Non             Disab             DFij
    /// </summary>
    public struct Struct_InqRsvdAreaMap
    {
        /// <summary>
        /// Four characters taken from data words 0 and 1, low byte of each word first.
        /// </summary>
        public string   wk_strSig;
        /// <summary>
        /// Built from data words 2 and 3 as a little-endian 32-bit value, so the upper 32 bits stay
        /// 0.
        /// </summary>
        public ulong    wk_ulStartLBA;
        /// <summary>
        /// Data word 4, low byte first.
        /// </summary>
        public ushort   wk_usNumBlocks;
        public ushort   wk_usResvd1;
        public ushort   wk_usFlags;
        public ushort   wk_usResvd2;
        // 初期化
        public void Clear()
        {
            // Decoding builds each field by appending, OR-ing or adding onto it. Clear must
            // therefore run before each entry is read, or old values would mix into new ones.
            this.wk_strSig      = string.Empty;
            this.wk_ulStartLBA  = 0;
            this.wk_usFlags     = 0;
            this.wk_usNumBlocks = 0;
            this.wk_usResvd1    = 0;
            this.wk_usResvd2    = 0;
        }
    }
    #endregion

    /// <summary>
    /// 記載内容 : 予備領域特殊コマンドマップ　を実行するクラス
    /// </summary>
    public sealed class DFT_InquiryReservedAreaMappingEXT : DFT_InquiryReservedAreaMapping
    {
        /// <summary>
        /// Keeps the caller's DirectIO and shared register list, so commands issued through this
        /// object work on the same list as the caller.
        /// </summary>
        public DFT_InquiryReservedAreaMappingEXT(DirectIO diOrg, ref ArrayList alComRegisterList)
        {
            diCmd               = diOrg;
            this.alRegisterList = alComRegisterList;
        }
        /// <summary>
        /// Stores only the DirectIO; alRegisterList keeps whatever the base class gave it.
        /// </summary>
        public DFT_InquiryReservedAreaMappingEXT(DirectIO diOrg)
        {
            diCmd               = diOrg;
        }
        ~DFT_InquiryReservedAreaMappingEXT()
        {
        }

		/// <summary>
		/// A GetStatus result of 2 is returned at once and nothing is sent. Otherwise an
		/// ExecuteCommand result of 0 becomes 1, a result of 3 is replaced by the decode result,
		/// and any other value is returned unchanged.
		/// </summary>
		public override int IssueCommand(PortInfo ptAtaIO)
        {
			int iSts = -1;
            iSts = GetStatus(ref ptAtaIO);
            if (iSts == 2) { return iSts;}

            TaskFileRegStruct   stTaskReg   = new TaskFileRegStruct();
            stTaskReg.Init();
            stTaskReg.FT_Reg    = 0xA0;
            stTaskReg.SN_Reg    = 0x00;
            stTaskReg.SC_Reg    = 0x02;
            stTaskReg.CL_Reg    = 0x00;
            stTaskReg.CH_Reg    = 0x00;
            stTaskReg.DH_Reg    = 0xA0;
            // These are the same register values GetMapDump sends; DF_READ sets the data direction
            // to a read.
            stTaskReg.CMD_Reg   = 0xFE;
            stTaskReg.VU_DataFlg    = DataFlag.DF_READ;

            // コマンド発行実行
            iSts = ExecuteCommand(ptAtaIO, stTaskReg);

            if (iSts == 3)              // Read完了したか。
            {
                iSts = DecodeInquiryMapData(ptAtaIO, iSts);
            }
            else if (iSts == 0)
            {
                iSts = 1;
            }

            return iSts;
        }

        // データ部を解析
        public int DecodeInquiryMapData(PortInfo ptAtaIO, int uiSts)
        {
            // データリクエスト
            int     iSts    = uiSts;
            bool    bKeepSts    = false;
            if ((ReadSTSRegister(ref ptAtaIO) & 0x08) == 0x08)
            {
                if (this.m_inqRsvMap != null)
                {
                    for (int i = 0; i < this.m_inqRsvMap.Length; i++)
                    {
                        iSts = WaitBusyDRQ(WaitVeryShort, ref ptAtaIO);
                        if (iSts != 3) { bKeepSts = true; break; }

                        // The entry is cleared only after its wait succeeds, so an entry whose
                        // wait fails keeps its earlier contents.
                        this.m_inqRsvMap[i].Clear();
                        // Each pass reads one 16-bit word, and j selects which field that word
                        // feeds, giving 16 bytes per entry.
                        for (int j = 0; j < 8; j++)
                        {
                            byte    bGetData;
                            ushort  wGetData    = 0;
                            wGetData    = (ushort)ReadDATRegister(ref ptAtaIO);
                            switch (j)
                            {
                                case 0:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_strSig   += (char)bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_strSig   += (char)bGetData;
                                    break;
                                case 1:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_strSig   += (char)bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_strSig   += (char)bGetData;
                                    break;
                                case 2:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    // For example, word 0x1234 at j=2 and word 0x5678 at j=3 give
                                    // wk_ulStartLBA 0x56781234.
                                    this.m_inqRsvMap[i].wk_ulStartLBA      |=  bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_ulStartLBA      |= (ulong)bGetData * 0x100;
                                    break;
                                case 3:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_ulStartLBA      |= (ulong)bGetData * 0x10000;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_ulStartLBA      |= (ulong)bGetData * 0x1000000;
                                    break;
                                case 4:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usNumBlocks     |=  bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    // The high byte is scaled by 0x100 and cast back to ushort, so
                                    // word 0xABCD gives wk_usNumBlocks 0xABCD.
                                    this.m_inqRsvMap[i].wk_usNumBlocks     |=  (ushort)((ushort)bGetData * 0x100);
                                    break;
                                case 5:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usResvd1        +=  bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usResvd1        +=  bGetData;
                                    break;
                                case 6:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usFlags         +=  bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usFlags         +=  bGetData;
                                    break;
                                case 7:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usResvd2        +=  bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usResvd2        +=  bGetData;
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // With no map array there is nowhere to store the data, so no words are read.
                    iSts    = 1;    // UnCommand完了
                    bKeepSts    = true;
                }
            }
            // The busy-wait result is returned unless an entry wait failed or the 1 was set above.
            int     iBusySts    = WaitBusy(WaitVeryShort, ref ptAtaIO);
            if (!bKeepSts) { iSts = iBusySts; }
            return iSts;
        }

        // 結果情報データ取得
        public override string GetMapDump(PortInfo ptAtaIO)
        {
            int     iSts    = -1;
            iSts = GetStatus(ref ptAtaIO);
            if (iSts != 0) { return "Command Fail"; }

            TaskFileRegStruct   stTaskReg   = new TaskFileRegStruct();
            stTaskReg.Init();
            stTaskReg.FT_Reg    = 0xA0;
            stTaskReg.SN_Reg    = 0x00;
            stTaskReg.SC_Reg    = 0x02;
            stTaskReg.CL_Reg    = 0x00;
            stTaskReg.CH_Reg    = 0x00;
            stTaskReg.DH_Reg    = 0xA0;
            stTaskReg.CMD_Reg   = 0xFE;
            stTaskReg.VU_DataFlg    = DataFlag.DF_READ;

            // コマンド発行実行
            iSts = ExecuteCommand(ptAtaIO, stTaskReg);

            string  strData     = "";
            // データリクエスト
            if ((ReadSTSRegister(ref ptAtaIO) & 0x08) == 0x08)
            {
                if (this.m_inqRsvMap != null)
                {
                    // The header and separator are written only when data is ready and the array
                    // exists, so an empty string means no table at all.
                    strData += "[SIGN][      LBA][ LEN][RSV][FLG][RSV]\r\n";
                    strData += "--------------------------------------\r\n";
                    for (int i = 0; i < this.m_inqRsvMap.Length; i++)
                    {
                        // Unlike DecodeInquiryMapData, this waits with m_WaitTime and reads the
                        // entry whatever the wait returns.
                        iSts = WaitBusy(m_WaitTime, ref ptAtaIO);
                        // マップ1件分のデータをクリア
                        this.m_inqRsvMap[i].Clear();

                        for (int j = 0; j < 8; j++)
                        {
                            byte    bGetData;
                            ushort  wGetData    = 0;

                            wGetData    = (ushort)ReadDATRegister(ref ptAtaIO);
                            switch (j)
                            {
                                case 0:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_strSig   += (char)bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_strSig   += (char)bGetData;
                                    break;
                                case 1:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_strSig   += (char)bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_strSig   += (char)bGetData;
                                    break;
                                case 2:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_ulStartLBA      |=  bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_ulStartLBA      |= (ulong)bGetData * 0x100;
                                    break;
                                case 3:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_ulStartLBA      |= (ulong)bGetData * 0x10000;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_ulStartLBA      |= (ulong)bGetData * 0x1000000;
                                    break;
                                case 4:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usNumBlocks     |=  bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usNumBlocks     |=  (ushort)((ushort)bGetData * 0x100);
                                    break;
                                case 5:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usResvd1        +=  bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usResvd1        +=  bGetData;
                                    break;
                                case 6:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usFlags         +=  bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usFlags         +=  bGetData;
                                    break;
                                case 7:
                                    bGetData    = (byte)((wGetData >> 0) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usResvd2        +=  bGetData;
                                    bGetData    = (byte)((wGetData >> 8) & 0x00FF);
                                    this.m_inqRsvMap[i].wk_usResvd2        +=  bGetData;
                                    break;
                            }
                        }
                        // NULLコードの補正
                        this.m_inqRsvMap[i].wk_strSig   = this.m_inqRsvMap[i].wk_strSig.Replace("\0", " ");
                        // データ編集
                        strData += "[" + string.Format("{0, 4}", this.m_inqRsvMap[i].wk_strSig) + "]";
                        // The start LBA is printed as uppercase hex right-aligned in nine
                        // characters, so 0x1234 becomes "     1234". The other columns are
                        // decimal, right-aligned to 4 or 3 characters, and widened rather than cut
                        // when a value is longer.
                        strData += "[" + string.Format("{0, 9}", this.m_inqRsvMap[i].wk_ulStartLBA.ToString("X")) + "]";
                        strData += "[" + string.Format("{0, 4}", this.m_inqRsvMap[i].wk_usNumBlocks) + "]";
                        strData += "[" + string.Format("{0, 3}", this.m_inqRsvMap[i].wk_usResvd1) + "]";
                        strData += "[" + string.Format("{0, 3}", this.m_inqRsvMap[i].wk_usFlags) + "]";
                        strData += "[" + string.Format("{0, 3}", this.m_inqRsvMap[i].wk_usResvd2) + "]\r\n";
                    }
                }
                else
                {
                    iSts    = 1;
                }
            }
            // This last busy wait runs whether or not rows were read; only strData is returned.
            iSts    = WaitBusy(WaitVeryShort, ref ptAtaIO);
            return strData;
        }
    }
}
