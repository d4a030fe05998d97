/*
 * Collects diagnostic data from SHUTTLE-type drives as a test step. The EEPROM contents, channel
 * table, final function codes and part ID table are each read through a helper class, with one
 * flag per item cleared when its read fails. ExcuteFALABRequest then formats them into a text log,
 * sets the stop flag and result codes, soft-resets the drive when its status is not zero, and
 * writes a versioned binary record. DecodeBinFile restores the same fields from that record in
 * write order, reading newer fields only for higher format revisions, so the log can be shown
 * without the drive.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Text;

using NorteVex.Common;

using NorteVex.DumpForms;
using NorteVex.ATABrilanixTestSequence;

namespace NorteVex.ATATestSequence
{
    public class FALABRequest : ATATests
    {
        private int rslt;
        /// <summary>
        /// Model type read from the EEPROM; GetFALABRequestLog hands it to the channel table
        /// formatter.
        /// </summary>
        private byte m_ModelType;
        private byte m_PTID_Mode;
        private byte m_CHNL_Mode;
        /// <summary>
        /// Each bl flag starts true and is cleared only by a failed read, and each array starts
        /// empty and is replaced by a successful read. A read that was skipped therefore looks in
        /// the log like a success with no data.
        /// </summary>
        public bool blPTID = true;
        public uint[] m_PTID = new uint[0];
        public bool blCHNL = true;
        public uint[] m_CHNL = new uint[0];
        public bool blFUNC = true;
        public uint[] m_FUNC = new uint[0];
        public bool blEEPROM = true;
        public uint[] m_EEPROM = new uint[0];

        public FALABRequest(NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO,
                            NorteVex.Common.HDDInfoStruct Hdd_info)
            : base()
        {
            m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            InitParam();
        }

        /// <summary>
        /// Stores the caller's ArrayList as m_alCommandLIst, so both names refer to the same list
        /// object.
        /// </summary>
        public FALABRequest(NorteVexDirectIO.DirectIO diTest, NorteVex.Common.PortInfo ptAtaIO,
                            NorteVex.Common.HDDInfoStruct Hdd_info,
                            ref System.Collections.ArrayList alCommandList)
            : base()
        {
            m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hdd_info;
            m_alCommandLIst = alCommandList;
            InitParam();
        }

        /// <summary>
        /// Sets only the drive info, without calling InitParam or storing a device or port.
        /// </summary>
        public FALABRequest(ref NorteVex.Common.HDDInfoStruct Hdd_info)
        {
            this.m_Hddinfo = Hdd_info;
        }


        ///////////////////////////////////////////////////////////
        // thread function
        ///////////////////////////////////////////////////////////
        public override double GetProgress()
        {
            double TmpProgress;
            // m_Progress is read under a lock on this instance so another thread can poll it while
            // the step runs.
            lock (this)
            {
                TmpProgress = m_Progress;
            }
            return TmpProgress;
        }


        public override int RunThread()
        {
            int result;
            result = ExcuteFALABRequest();
            return result;
        }


        public int ExcuteFALABRequest()
        {
            int result = -1;

            // The log text, error code and stop flag all come from this one result code, and the
            // end time is stamped before the soft reset, so the reset falls outside the measured
            // time.
            result = GetFALABRequestData();

            //前回情報表示
            m_strErrMsg.Append(GetFALABRequestLog());

            //実行結果, Stopフラグ, エラーコード挿入
            SetErrorCodeAndMsg(result);

            //STEP必要情報をメンバ変数にセット
            m_StepResult.TestEndTime = DateTime.Now;

            // Soft Reset
            NorteVex.ATACommands.SoftReset cSoftReset = new NorteVex.ATACommands.SoftReset(m_diTest);
            // A soft reset is issued only when GetStatus on the port returns non-zero.
            if (cSoftReset.GetStatus(ref m_ptAtaIO) != 0)
            {
                cSoftReset.IssueCommand(m_ptAtaIO);
            }

            //戻り値情報保持
            SetStepResultCode(result);

            //ログ保存
            SaveBinaryLog();

            //戻り値情報保持
            m_iRsltCode = rslt;
            return result;
        }

        public int GetFALABRequestData()
        {
            // Rtn is overwritten by each read, so for SHUTTLE drives the returned code is that of
            // the part ID read; earlier failures survive only in blEEPROM, blCHNL and blFUNC. For
            // any other product type nothing is read and -1 is returned.
            int Rtn = -1;

            #region// 通信ができる場合のみ
            // The EEPROM and channel table are read only for mobile drives other than M_ASUAR_TOS,
            // for M_ASUAR_BSP, and for the listed desktop model types; the final function and part
            // ID reads run for every SHUTTLE drive.
            if (m_Hddinfo.ProductType == (int)NorteVexDirectIO.DirectIO.PRODUCT_TYPE.SHUTTLE)//Fun系
            {
                //EEPROM READ
                if ((m_Hddinfo.Category == (int)NorteVexDirectIO.DirectIO.PRODUCT_CATEGORY.MOBILE &&
                     m_Hddinfo.ModelType != (int)Common.CONST.DRV_MD.M_ASUAR_TOS) ||
                    m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUAR_BSP ||
                    (m_Hddinfo.Category == (int)NorteVexDirectIO.DirectIO.PRODUCT_CATEGORY.DESKTOP &&
                     (m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUKA_BSP ||
                      m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUKA_BSPEM ||
                      m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUKA_BSPSHEC ||
                      m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUKA_TOS ||
                      m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUKA_CXEM ||
                      m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASU8K_TOS ||
                      m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASU8K_CXEM ||
                      m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASU8K_BSP))
                        )
                {
                    BrilanixReadEEPROM cBrilanixReadEEPROM = new BrilanixReadEEPROM(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                    Rtn = cBrilanixReadEEPROM.GetEEPROM();
                    // The channel table is read only after the EEPROM read ends with RET_END. When
                    // the EEPROM read fails, blCHNL stays true with an empty m_CHNL, and
                    // usCHNMRdStatus keeps its earlier value.
                    if (Rtn == (int)NorteVexDirectIO.DirectIO.RET_CODE.RET_END)
                    {
                        m_EEPROM = cBrilanixReadEEPROM.buffer;
                        cBrilanixReadEEPROM.GetModelType();
                        m_ModelType = cBrilanixReadEEPROM.pModelType;
                        m_CHNL = new uint[0];

                        ChannelTableInformation cCHNL = new ChannelTableInformation(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        // SecurityLevel is copied in before the read, and the reserved area read
                        // status is kept afterwards for the log.
                        cCHNL.SecurityLevel = SecurityLevel;
                        Rtn = cCHNL.GetChannelTable(ref m_CHNL);
                        usCHNMRdStatus = cCHNL.usRdRsvAreaStatus;

                        if (Rtn != (int)NorteVexDirectIO.DirectIO.RET_CODE.RET_END)
                        {
                            blCHNL = false;
                        }
                    }
                    else
                    {
                        blEEPROM = false;
                    }
                }


                //FINAL FUNCTION

                m_FUNC = new uint[0];

                FinalFunctionInformation cFINALFUNC = new FinalFunctionInformation(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                Rtn = cFINALFUNC.GetFinalFunctionCode(ref m_FUNC);

                // A failed read clears blFUNC, but RawDataDump below still runs.
                if (Rtn != (int)NorteVexDirectIO.DirectIO.RET_CODE.RET_END)
                {
                    blFUNC = false;
                }

                // ここで SelfTest Log 吸出し
                cFINALFUNC.RawDataDump();

                //PARTID 
                m_PTID = new uint[0];

                BrilanixDriveInformation cDriveInfo = new BrilanixDriveInformation(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                cDriveInfo.SecurityLevel = SecurityLevel;
                Rtn = cDriveInfo.GetPartIDTable(ref m_PTID);
                usPIDMRdStatus = cDriveInfo.usRdRsvAreaStatus;
                if (Rtn != (int)NorteVexDirectIO.DirectIO.RET_CODE.RET_END)
                {
                    blPTID = false;
                }
            }
            #endregion

            return Rtn;
        }

        public StringBuilder GetFALABRequestLog()
        {
            StringBuilder strLogTxt = new StringBuilder();

            if (m_Hddinfo.ProductType == (int)NorteVexDirectIO.DirectIO.PRODUCT_TYPE.SHUTTLE)//Fun系
            {
                if (blEEPROM)
                {
                    // The EEPROM dump appears only at security level L_15 or above with data
                    // present; at lower levels a successful read adds nothing.
                    if (SecurityLevel >= (NorteVex.Common.CONST.SLEVEL.L_15) && m_EEPROM.Length > 0)
                    {
                        strLogTxt.Append(" --------------------------------------------------------------------------------\r\n");
                        strLogTxt.Append(" -- << E2PROM DUMP >>\r\n");
                        strLogTxt.Append(" --------------------------------------------------------------------------------\r\n");
                        int iSt = 0;
                        DumpForm cDmp = new DumpForm(0, 0, 10);
                        strLogTxt.Append(cDmp.GetDump256(m_EEPROM, iSt));
                        cDmp.Dispose();
                    }
                }
                else
                {
                    strLogTxt.Append("      EEPROM Read fail.\r\n");
                }


                // The reserved area status line is added whatever blCHNL holds; the same holds for
                // the part ID status further down.
                strLogTxt.Append(CReservedArea.GetRdRsvAreaLog(usCHNMRdStatus));

                if (blCHNL)
                {
                    if (m_CHNL.Length > 0)
                    {
                        ChannelTableInformation cCHNL = new ChannelTableInformation(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        cCHNL.pModelType = m_ModelType;

                        // Formatter choice: the three M_ASUKA BSP variants use the desktop form,
                        // other drives with FirmwareGeneration 1 use the ARM form, and the rest
                        // use the generic form.
                        if (m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUKA_BSP ||
                            m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUKA_BSPEM ||
                            m_Hddinfo.ModelType == (int)Common.CONST.DRV_MD.M_ASUKA_BSPSHEC)
                        {
                            strLogTxt.Append(cCHNL.GetTpiBpiInfoLogForDeskTop(ref m_CHNL));
                        }
                        else
                        {
                            if (m_Hddinfo.FirmwareGeneration == 1)
                            {
                                strLogTxt.Append(cCHNL.GetTpiBpiInfoLogForARM(ref m_CHNL));
                            }
                            else
                            {
                                strLogTxt.Append(cCHNL.GetTpiBpiInfoLog(ref m_CHNL));
                            }
                        }

                    }
                }
                else
                {
                    strLogTxt.Append("      Read Sector Ext command fail.( ChannelTable )\r\n");
                }


                if (blFUNC)
                {
                    if (m_FUNC.Length > 0)
                    {
                        FinalFunctionInformation cFINALFUNC = new FinalFunctionInformation(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        strLogTxt.Append(cFINALFUNC.GetFinalFunctionCodeLog(ref m_FUNC));
                    }
                }
                else
                {
                    strLogTxt.Append("      Read Sector Ext command fail.( FinalFunction )\r\n");
                }



                strLogTxt.Append(CReservedArea.GetRdRsvAreaLog(usPIDMRdStatus));

                //PARTID
                if (blPTID)
                {
                    if (m_PTID.Length > 0)
                    {
                        BrilanixDriveInformation cDriveInfo = new BrilanixDriveInformation(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                        strLogTxt.Append(cDriveInfo.GetPartIDTableLog(ref m_PTID));
                    }
                }
                else
                {
                    strLogTxt.Append("      Read Sector Ext command fail.( PartID Table )\r\n");
                }
            }

            return strLogTxt;
        }

        /// <summary>
        /// ErrCodeOption is always reset to "0000" here, and only the stop flag varies: 0 for
        /// RET_END and 1 for every other code. Timeout and no-communication results also add the
        /// last five commands to the error text.
        /// </summary>
        private void SetErrorCodeAndMsg(int rtn)
        {
            string Msg = "";
            m_StepResult.ErrCodeOption = ((UInt16)0x0).ToString("X4");


            switch (rtn)
            {
                case (int)NorteVexDirectIO.DirectIO.RET_CODE.RET_END:        // 正常終了
                    m_StepResult.TestStopFlag = 0;
                    break;
                case (int)NorteVexDirectIO.DirectIO.RET_CODE.RET_ESC:        // ESC
                    m_StepResult.TestStopFlag = 1;
                    break;
                case (int)NorteVexDirectIO.DirectIO.RET_CODE.RET_ERR1:       //タイムアウトエラー
                    m_StepResult.TestStopFlag = 1;
                    Msg += GetCommandHistoryLast5();
                    break;
                case (int)NorteVexDirectIO.DirectIO.RET_CODE.RET_CANT_COMM:  //通信不能
                    m_StepResult.TestStopFlag = 1;
                    Msg += GetCommandHistoryLast5();
                    break;
                default:
                    m_StepResult.TestStopFlag = 1;
                    break;
            }
            m_strErrMsg.Append(Msg);
        }

        /// <summary>
        /// Maps RET_END to normal, RET_ESC to abort, and every other code, including the -1 of a
        /// non-SHUTTLE drive, to error.
        /// </summary>
        private void SetStepResultCode(int rtn)
        {
            switch (rtn)
            {
                case (int)NorteVexDirectIO.DirectIO.RET_CODE.RET_END:        // 正常終了
                    rslt = NorteVexDirectIO.DirectIO.THREAD_RESULT_CODE.RET_STATUS_NORMAL;
                    break;
                case (int)NorteVexDirectIO.DirectIO.RET_CODE.RET_ESC:        // ESC
                    rslt = NorteVexDirectIO.DirectIO.THREAD_RESULT_CODE.RET_STATUS_ABORT;
                    break;
                default:
                    rslt = NorteVexDirectIO.DirectIO.THREAD_RESULT_CODE.RET_STATUS_ERROR;
                    break;
            }
        }

        /// <summary>
        /// Writes a format revision 3 record. The header is written first with a zero size,
        /// followed by the fixed part, then the sizes, arrays, flags, status words, modes and
        /// command list. The header is rewritten at the end with the real size, so posStart must be
        /// taken before the first header write.
        /// </summary>
        public override void SaveBinaryLog()
        {
            UInt32 uiSizeVariable = 0;
            uint uiFormatRev = 3;

            // ログファイル保存
            NorteVex.Common.BinaryLogFile cBinLogFile = new NorteVex.Common.BinaryLogFile();
            byte PortNum = m_ptAtaIO.bPortNum;

            /* アクセスファイルオープン */
            FileStream fs = (FileStream)cBinLogFile.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);
            long posStart = fs.Position;

            /* ヘッダ部 */
            long uiHeaderSize = 0, posDataSize = 16;

            // ヘッダ部
            cBinLogFile.SaveLogHeader((uint)uiHeaderSize,
                                      (uint)TEST_LOG_FMT.HEAD_FALABREQUEST,
                                      uiFormatRev,
                                      (uint)posDataSize,
                                      fs);
            // 各成分を格納
            cBinLogFile.WriteByte(m_Status, fs);
            cBinLogFile.WriteByte(m_StepResult.TestStopFlag, fs);
            cBinLogFile.WriteDateTime(m_StepResult.TestStartTime, fs);
            cBinLogFile.WriteDateTime(m_StepResult.TestEndTime, fs);
            cBinLogFile.WriteByte((byte)rslt, fs);
            // UInt16からbyte[2]に変換し格納。
            UInt16 tmpCode = System.Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            cBinLogFile.WriteUInt16(tmpCode, fs);
            // posDataSize becomes the byte count from posStart to the end of the fixed part,
            // header included, and it goes into the rewritten header.
            posDataSize = fs.Position - posStart;

            // ドライブ情報
            uiSizeVariable += (uint)(4 + m_CHNL.Length);
            // uiSizeVariable adds 4 plus the element count for each of the three arrays, so
            // lengths 10, 5 and 0 give 14 + 9 + 4 = 27.
            uiSizeVariable += (uint)(4 + m_FUNC.Length);
            uiSizeVariable += (uint)(4 + m_PTID.Length);

            cBinLogFile.WriteUInt32(uiSizeVariable, fs);


            /// 以下Ver2.4対応
            cBinLogFile.WriteUInt32((uint)m_CHNL.Length, fs);
            // Each array is written as its length followed by its elements, matching the loops in
            // DecodeBinFile.
            cBinLogFile.WriteBufferUint(m_CHNL, fs);

            cBinLogFile.WriteUInt32((uint)m_FUNC.Length, fs);
            cBinLogFile.WriteBufferUint(m_FUNC, fs);

            cBinLogFile.WriteUInt32((uint)m_PTID.Length, fs);
            cBinLogFile.WriteBufferUint(m_PTID, fs);

            // The four read-success flags follow the arrays; DecodeBinFile reads them only from
            // revision 2.
            cBinLogFile.WriteBool(blEEPROM, fs);
            cBinLogFile.WriteBool(blCHNL, fs);
            cBinLogFile.WriteBool(blFUNC, fs);
            cBinLogFile.WriteBool(blPTID, fs);

            // Ver.2.6 Add
            cBinLogFile.WriteUInt16(usCHNMRdStatus, fs);
            // These status words and the two mode bytes after them are the revision 3 fields.
            cBinLogFile.WriteUInt16(usPIDMRdStatus, fs);
            cBinLogFile.WriteByte(m_CHNL_Mode, fs);
            cBinLogFile.WriteByte(m_PTID_Mode, fs);





            // 可変長部 コマンド生ログ
            cBinLogFile.WriteUInt32((uint)m_alCommandLIst.Count, fs);
            for (int i = 0; i < m_alCommandLIst.Count; i++)
            {
                byte[,] buff = (byte[,])m_alCommandLIst[i];
                cBinLogFile.WriteByteOfTwoDimensions(buff, fs);
            }

            /* ヘッダ部 */
            uiHeaderSize = fs.Position - posStart;

            // ヘッダ部
            cBinLogFile.SaveLogHeaderUpDate((uint)uiHeaderSize,
                                      (uint)TEST_LOG_FMT.HEAD_FALABREQUEST,
                                      uiFormatRev,
                                      (uint)posDataSize,
                                      fs);

            /* ファイルクローズ */
            fs.Close();

        }

        /// <summary>
        /// Reads a record written by SaveBinaryLog when at least uiSizeAll bytes remain. The fixed
        /// part and the three arrays are read for every revision, the flags from revision 2, the
        /// status words and modes from revision 3, and the command list from revision 1, appended
        /// to m_alCommandLIst.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint iErrCode = 0;
            NorteVex.Common.BinaryLogFile cBuff = new BinaryLogFile();

            if (fs.Length - fs.Position >= (long)uiSizeAll)
            {
                // ボディ部
                m_Status = cBuff.ReadByte(fs);
                m_StepResult.TestStopFlag = cBuff.ReadByte(fs);
                m_StepResult.TestStartTime = cBuff.ReadDateTime(fs);
                m_StepResult.TestEndTime = cBuff.ReadDateTime(fs);
                m_iRsltCode = cBuff.ReadByte(fs);
                m_StepResult.ErrCodeOption = cBuff.ReadUInt16(fs).ToString("X4");

                // The stored size is read only to move past it to the arrays.
                UInt32 uiSizeVariable = cBuff.ReadUInt32(fs);


                /// 以下Ver.2.4対応
                int iCHNL_Len = (int)cBuff.ReadUInt32(fs);
                // Each array length is read first and sizes the new array, so the element loop
                // runs exactly that many times.
                m_CHNL = new uint[iCHNL_Len];
                for (int i = 0; i < m_CHNL.Length; i++)
                {
                    m_CHNL[i] = cBuff.ReadUInt32(fs);
                }

                int iFUNC_Len = (int)cBuff.ReadUInt32(fs);
                m_FUNC = new uint[iFUNC_Len];
                for (int i = 0; i < m_FUNC.Length; i++)
                {
                    m_FUNC[i] = cBuff.ReadUInt32(fs);
                }

                int iPTID_Len = (int)cBuff.ReadUInt32(fs);
                m_PTID = new uint[iPTID_Len];
                for (int i = 0; i < m_PTID.Length; i++)
                {
                    m_PTID[i] = cBuff.ReadUInt32(fs);
                }

                if (uiRev >= 2)
                {
                    blEEPROM = cBuff.ReadBool(fs);
                    blCHNL = cBuff.ReadBool(fs);
                    blFUNC = cBuff.ReadBool(fs);
                    blPTID = cBuff.ReadBool(fs);
                }
                if (uiRev >= 3)
                {
                    usCHNMRdStatus = cBuff.ReadUInt16(fs);
                    usPIDMRdStatus = cBuff.ReadUInt16(fs);
                    m_CHNL_Mode = cBuff.ReadByte(fs);
                    m_PTID_Mode = cBuff.ReadByte(fs);
                }


                if (uiRev >= 1)
                {
                    // コマンドログ可変部
                    int iMax;
                    byte[,] buffData;

                    iMax = (int)cBuff.ReadUInt32(fs);
                    for (int i = 0; i < iMax; i++)
                    {
                        buffData = cBuff.ReadByteOfTwoDimensions(fs);
                        m_alCommandLIst.Add(buffData);
                    }
                }
            }

            return iErrCode;
        }

    }
}
