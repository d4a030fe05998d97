/*
 * Base for this command set's ATA commands: adds two helpers to the shared ATA command base.
 * LBA_to_TFAddressReg spreads a logical block address over the task-file address registers.
 * SetwDataLoop drains data words into the inherited buffer while the status value stays at 3. In
 * one 48-bit case LBA_to_TFAddressReg issues a register-preset command through the shared DirectIO
 * and register list before returning, so the caller gets back only the low-order registers.
 */
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATABrilanixCommands
{
    /// <summary>
    /// 記載内容 : ＡＴＡ富士通コマンド基底クラス
    /// </summary>
    public class ATABrilanixCommand : ATACommand
    {
        // Results of the task-file protocol, as GetStatus decodes them: a drive back to ready
        // with no error.
        protected const int PASS = (int)ATAStatus.STATUS_IDLE;
        protected const int NO_ERROR = (int)ATAStatus.STATUS_IDLE;

        // *************************************
        // 関数定義
        // *************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ATABrilanixCommand() : base()
        {
        }

        /// <summary>
        /// LBA方法へ変換(LBAレジスタセット)__Adaptive拡張子
        /// </summary>
        /// <param name="ulLBA">[in]LBAモードへ変換すべきアドレス(CHS->C:10bit H:8bit S:8bit)(LBM ->48bit)</param>
        /// <param name="is48BitLBA">[in]48bitLBAか(trueの場合48bitLBA、falseの場合28bitLBA)</param>
        /// <param name="isDisableDataReg">[in]DATAﾚｼﾞｽﾀにENABLEにするか(trueの場合DATAﾚｼﾞｽﾀDiable falseの場合DATAﾚｼﾞｽﾀEnable)</param>
        /// <returns>アドレス変換したアドレス            task___(bit31～28 = 1･ 27 = D/C･ 26 = N/A･ 25 = OTM･ 24 = LBM･ 23～16 = C31～24･ 15～8 = C23～16･ 7～0 = C15～8)</returns>
        protected TaskFileRegStruct LBA_to_TFAddressReg(PortInfo ptAtaIO, ulong ulLBA, bool is48BitLBA, bool isDisableDataReg)
        {
            // Init runs before any field is set, so every register this method does not touch
            // keeps its Init value.
            TaskFileRegStruct   stTaskReg   = new TaskFileRegStruct();
            stTaskReg.Init();

            // LBAセット
            if (is48BitLBA == true)     // 48bitLBA指定の場合
            {
                // DATAレジスタをDiable
                if (isDisableDataReg == true)
                {
                    // The high bytes (bits 24–47) go out right away through
                    // VND_SetPreviousParameters, using this same struct. They are then overwritten
                    // below with the low bytes, so the returned struct carries only bits 0–23,
                    // with bEnableRegEx false.
                    stTaskReg.SN_Reg    = (byte)((ulLBA >> 24) & 0xFF);
                    stTaskReg.CL_Reg    = (byte)((ulLBA >> 32) & 0xFF);
                    stTaskReg.CH_Reg    = (byte)((ulLBA >> 40) & 0xFF);
                    stTaskReg.DH_Reg    =                   0xA0;   // 48bit版LBAモード
                    VND_SetPreviousParameters   SetRegObj   = new VND_SetPreviousParameters(diCmd, ref alRegisterList);
                    SetRegObj.IssueCommand(ptAtaIO, stTaskReg);
                    stTaskReg.bEnableRegEx  = false;
                }
                else    // DATAレジスタをEnable
                {
                    // Here the high bytes stay in the extended registers for the caller to send.
                    // For example, LBA 0x123456789ABC gives SN_RegEx 0x56, CL_RegEx 0x34 and
                    // CH_RegEx 0x12, then below SN 0xBC, CL 0x9A and CH 0x78.
                    stTaskReg.SN_RegEx  = (byte)((ulLBA >> 24) & 0xFF);
                    stTaskReg.CL_RegEx  = (byte)((ulLBA >> 32) & 0xFF);
                    stTaskReg.CH_RegEx  = (byte)((ulLBA >> 40) & 0xFF);
                    stTaskReg.bEnableRegEx  = true;
                }

                stTaskReg.SN_Reg    = (byte)((ulLBA >>  0) & 0xFF);
                stTaskReg.CL_Reg    = (byte)((ulLBA >>  8) & 0xFF);
                stTaskReg.CH_Reg    = (byte)((ulLBA >> 16) & 0xFF);
                stTaskReg.DH_Reg    = 0xA0;     // 48bit版LBAモード
            }
            else    // 28bitLBA指定の場合
            {
                stTaskReg.SN_Reg    = (byte)((ulLBA >>  0) & 0xFF);
                stTaskReg.CL_Reg    = (byte)((ulLBA >>  8) & 0xFF);
                stTaskReg.CH_Reg    = (byte)((ulLBA >> 16) & 0xFF);
                // Bits 24–27 go into the low nibble of the device/head register, and anything
                // above bit 27 is masked away. For example, LBA 0x01234567 gives SN 0x67, CL 0x45,
                // CH 0x23 and DH 0xA1.
                stTaskReg.DH_Reg    = (byte)((ulLBA >> 24) & 0x0F);
                stTaskReg.DH_Reg   |= 0xA0;     // 28bit版LBAモード
                stTaskReg.bEnableRegEx  = false;
            }

            return stTaskReg;
        }

        // 命令実行後のステータスによってデータの取得が違う場合があるのでメソッド化
        protected uint SetwDataLoop(PortInfo ptAtaIO)
        {
            // Reads one word per pass while the status value is exactly 3 and stores the words
            // from uiBuffer[0] upward. Returns how many were read, or 0 if the first status read
            // is not 3.
            uint uiNum = 0;                     //ｾｸﾀ情報取得回数
            uint uiSts = ReadSTSRegister(ref ptAtaIO);

            // 最小ﾊﾟﾝﾁｻｲｽﾞ単位で取得する。
            while (uiSts == 0x03)               // ﾃﾞｰﾀが転送可能か？
            {
                // 情報取得
                uiBuffer[uiNum] = ReadDATRegister(ref ptAtaIO);
                uiSts = ReadSTSRegister(ref ptAtaIO);

                uiNum++;
            }

            return uiNum;
        }
    }
}
