/*
 * Reads a drive's error state through two vendor commands and copies the results into a
 * caller-supplied ErrorInfoStruct. The constructor stores the I/O objects and the shared
 * command-log list, and passes its copy of the HDD info to SetVU48BitFlag. GetErrorInfo issues the
 * error-code command first and then the error-location command. It reads the location with 48-bit
 * or CHS register access, depending on Over48BitLBAFlag. A failure of the error-code command takes
 * priority over the location result in the returned value.
 */
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;
using System.Collections;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// エラー状態確認機能のクラス
    /// </summary>
    public sealed class BrilanixErrorInfo : ATABrilanixTests
    {
        #region contructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>コマンドラインのログを残したい場合に使うコンストラクタ</remarks>
        /// <param name="diTest">ダイレクトI/Oライブラリ(DirectIO.dll)クラス</param>
        /// <param name="ptAtaIO">ATA I/Oドライバ用のポート情報</param>
        /// <param name="Hddinfo">HDD情報</param>
        /// <param name="alCommandList">指定したアレイリストに、コンストラクタ内で指定したコマンドのコマ
        /// ンドライン情報が発行するたびに格納されます。使う場合は画面表示の簡略化フラグは無効になります</param>
        public BrilanixErrorInfo(NorteVexDirectIO.DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            // m_Hddinfo is passed by reference, so SetVU48BitFlag can update the stored copy that
            // GetErrorInfo later reads for Over48BitLBAFlag.
            SetVU48BitFlag(ref m_Hddinfo);
            m_alCommandLIst = alCommandList;
        }
        #endregion contructor

        #region method
        /// <summary>
        /// エラー情報を取得する
        /// </summary>
        /// <param name="ErrInfo">エラー情報格納用構造体</param>
        /// <returns>0：正常・1：異常終了（異常が発生した個所でリターンコード値が返されます）</returns>
        public int GetErrorInfo(ref ErrorInfoStruct ErrInfo)
        {
            int iReturn;
            // chs starts as a new record; if the location command fails it is never filled, and
            // the physical fields below receive its initial values.
            CHSRecord chs = new CHSRecord();

            //エラーコード取得
            VND_GetDriveErrorCode cmd = new VND_GetDriveErrorCode(m_diTest, ref m_alCommandLIst);
            // A failed error code result is kept and returned after the location command.
            int iCodeReturn = cmd.IssueCommand(m_ptAtaIO);
            // The sense bytes are copied whether or not the error-code command succeeded.
            ErrInfo.ErrCode1 = cmd.btSenseQualife;
            ErrInfo.ErrCode0 = cmd.btSenseCode;

            VND_GetPhyErrLocation cmd2 = new VND_GetPhyErrLocation(m_diTest, ref m_alCommandLIst);
            iReturn = cmd2.IssueCommand(m_ptAtaIO);
            // The address registers are read only after a successful location command.
            if (iReturn == (int)ERROR.NROMAL)
            {
                if (m_Hddinfo.Over48BitLBAFlag == true)
                {
                    cmd2.GetCHS48BitAddress(m_ptAtaIO, ref chs, m_Hddinfo.blDisableDataReg);
                }
                else
                {
                    cmd2.GetCHSAddress(m_ptAtaIO, ref chs);
                }
            }
            // These fields are assigned on every path, so the caller's struct is overwritten even
            // when a command fails.
            ErrInfo.phyCyl = chs.ulCyl;
            ErrInfo.phyHead = chs.btHd;
            ErrInfo.phySector = chs.uiSct;
            ErrInfo.phyPSN = chs.uiPSN;

            // Example: if the error-code command returns 1 and the location command succeeds, 1 is
            // returned; if only the location command fails, its code is returned.
            if (iCodeReturn != (int)ERROR.NROMAL)
            {
                return iCodeReturn;
            }
            return iReturn;
        }
        #endregion method

    }
}
