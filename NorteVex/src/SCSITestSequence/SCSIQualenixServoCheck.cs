/*
 * Reads a drive's PES log and measures repeatable run-out per head through diagnostic commands.
 * GetServoData finds the log address for the model, decodes the header, reads each entry's
 * sectors, decodes their Mon] samples into m_PESLogEntrys and flattens them into a byte list.
 * GetPESEntry and DebugOutputServoCheck use that stored list and header afterwards, so they rely
 * on GetServoData having run. ExecuteMeasureServo runs MeasureServo per head at the first cylinder
 * and, if that succeeds, the last, keeping the extremes in QualenixServoResult, two slots per
 * head. MeasureServo drives a fixed sequence of seek, memory allocation, address setting, 216
 * samples and release, each step a SendDiagnostic request with opcode 0x29.
 */
using System;
using System.Text;
using NorteVex.Common;
using System.IO;
using System.Windows.Forms;
using System.Collections;

using NorteVex.SCSICommands;
namespace NorteVex.SCSITestSequence
{
    public class SCSIQualenixServoCheck : SCSITests
    {
        /// <summary>One PES sample of the PES log: position error and servo status.</summary>
        public struct ServoDataStruct
        {
            public uint uiPES;
            public uint uiSrvSts;
        }

        PESLogHeader m_LogHeder;                            // PESログヘッダ
        /// <summary>
        /// Rebuilt from scratch by each GetServoData call.
        /// </summary>
        ArrayList m_PESLogEntrys;                           // PESログエントリ
        public ArrayList m_bPESDataList;
        public byte m_NumOfHead;                            //Numbers of the used head

        public QualenixServoResult[] QualenixServoResult;                  //Odawara Servo Result

        /// <summary>
        /// LOBYTE and HIBYTE split the low 16 bits of a value into request bytes, e.g. 0x1A2B gives
        /// HIBYTE 0x1A and LOBYTE 0x2B; higher bits are dropped.
        /// </summary>
        public byte LOBYTE(uint w) { return (byte)(w & 0xFF); }

        public byte HIBYTE(uint w) { return (byte)((w >> 8) & 0xFF); }

        public SCSIQualenixServoCheck(SelviNor.AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            m_aiTest = aiTest;
            m_piSCSI = piSCSI;
            m_Hddinfo = Hdd_info;
            // The result array holds two slots per physical head: slot 2h for the start cylinder
            // and 2h+1 for the end cylinder. The head count is cast to a byte, so it is taken
            // modulo 256.
            InitParam();
            m_NumOfHead = (byte)m_Hddinfo.ziData.uiNumPhyHd;
            QualenixServoResult = new QualenixServoResult[m_NumOfHead * 2];
        }

        // PES Logの取得
        public int GetServoData(ref ArrayList m_bPESDataList)
        {
            int st = 0;
            int rtn = 0;
            int i = 0;
            int idx = 0;
            PESLogEntry ent;
            // PES Log の読み込み
            ReadSectors cmnd = new ReadSectors(m_aiTest, m_piSCSI);
            m_PESLogEntrys = new ArrayList();
            // モデル番号に応じたアドレス
            CHSRecord chsData = new CHSRecord();
            // Only eQUALENIX16EPT has a log address; other models return 5 without any read and
            // leave the caller's list unchanged.
            rtn = CheckModelParameters(m_Hddinfo.ModelType, ref chsData, ref idx);
            if (rtn == 0)
            {
                if ((rtn = cmnd.IssueCommand(chsData.ulCyl, chsData.btHd, (ulong)chsData.uiSct, idx)) == 0)
                {
                    // ログヘッダの取得
                    m_LogHeder = new PESLogHeader();
                    st = DecodePESHeader(ref cmnd.m_byBuff, 0);
                    if (st == 0)
                    {
                        // Entry i is read as six sectors starting at sector i*6+1 of cylinder
                        // 0x50, head 0, so entry 0 uses sectors 1 to 6 and entry 2 sectors 13 to
                        // 18. A failed read skips that entry and the loop continues.
                        for (i = 0; i < (int)m_LogHeder.m_nowEntry; i++)
                        {
                            // ログエントリ取得
                            if ((rtn = cmnd.IssueCommand(0x50, 0, (ulong)((i * 6) + 1), 6)) == 0)
                            {
                                ent = new PESLogEntry();
                                // The entry is added even when DecodePESEntry returns 3, and then
                                // holds no decoded samples.
                                st = DecodePESEntry(ref ent, ref cmnd.m_byBuff, 0);
                                m_PESLogEntrys.Add(ent);
                            }
                        }
                    }
                    // When the header does not decode, no entries are read and the caller receives
                    // an empty list.
                    m_bPESDataList = GetBytePESEntry();
                }
                else
                {
                    cmnd.CopySenseData(ref m_SenseArea, ref m_CDBByte);
                }
            }
            return rtn;
        }
        // モデル番号に応じてPESログを取得するセクタを変更する
        private int CheckModelParameters(int iModelType, ref CHSRecord chsDat, ref int nNum)
        {
            int rtn = 0;
            int nType = iModelType;
            if (nType == (int)EModelType.eQUALENIX16EPT)
            {
                chsDat.btHd = 0;                    //0x00
                chsDat.ulCyl = 0x50;                //0x050
                chsDat.uiSct = 0;
                nNum = 1;
            }
            else //その他
            {
                rtn = 5;
            }
            return rtn;
        }
        /// <summary>
        /// Returns 1 when the buffer is 18 bytes or shorter and 2 when the ID is not PES0.
        /// Otherwise it returns 0 after filling m_LogHeder with seven 16-bit fields from bytes 4 to
        /// 17, each pair passed to MAKEWORD with the later byte first. m_nowEntry then sets how
        /// many entries GetServoData reads.
        /// </summary>
        private int DecodePESHeader(ref byte[] byBuffer, int st)
        {
            int rtn = 0;
            if (byBuffer.Length > 18)
            {
                m_LogHeder.m_ID = GetASCIIStr(byBuffer, st, st + 3);
                if (m_LogHeder.m_ID == "PES0")
                {
                    m_LogHeder.m_maxEntry = MAKEWORD(byBuffer[st + 5], byBuffer[st + 4]);
                    m_LogHeder.m_nowEntry = MAKEWORD(byBuffer[st + 7], byBuffer[st + 6]);
                    m_LogHeder.m_1stIndex = MAKEWORD(byBuffer[st + 9], byBuffer[st + 8]);
                    m_LogHeder.m_nxtIndex = MAKEWORD(byBuffer[st + 11], byBuffer[st + 10]);
                    m_LogHeder.m_sizeEntry = MAKEWORD(byBuffer[st + 13], byBuffer[st + 12]);
                    m_LogHeder.m_numDirectroy = MAKEWORD(byBuffer[st + 15], byBuffer[st + 14]);
                    m_LogHeder.m_flgLap = MAKEWORD(byBuffer[st + 17], byBuffer[st + 16]);
                }
                else { rtn = 2; }
            }
            else { rtn = 1; }

            return rtn;
        }
        private int DecodePESEntry(ref PESLogEntry pesEntry, ref byte[] byBuffer, int st)
        {
            string ID;
            int nIndex = st;
            int nEor = 0;
            int rtn = 0;
            ID = GetASCIIStr(byBuffer, st, st + 3);
            if (ID == "PESH")
            {
                pesEntry.m_CurrentTime = MAKELONG(MAKEWORD(byBuffer[st + 11], byBuffer[st + 10]),
                                                  MAKEWORD(byBuffer[st + 9], byBuffer[st + 8]));

                // Samples after the EOR] marker are added first, scanning to the end of the
                // buffer; with no marker nEor is 0 and this pass is skipped.
                nEor = SearchEOR(ref byBuffer, st);
                nIndex = nEor;
                while (nIndex != 0)
                {
                    nIndex = SearchMON(ref byBuffer, nIndex);
                    if (nIndex != 0)
                    {
                        ServoDataStruct dat = new ServoDataStruct();
                        // A sample's PES word is at bytes 4-5 and its status at 6-7 past the end
                        // of Mon], and the next search starts 8 bytes on. A hit ending at 100
                        // reads bytes 104 to 107 and resumes at 108.
                        dat.uiPES = MAKEWORD(byBuffer[nIndex + 5], byBuffer[nIndex + 4]);
                        dat.uiSrvSts = MAKEWORD(byBuffer[nIndex + 7], byBuffer[nIndex + 6]);
                        pesEntry.m_ServoList.Add(dat);
                        nIndex += 8;
                    }
                }

                // The second pass takes samples from the buffer start up to the marker, so samples
                // located before EOR] follow those after it in m_ServoList. With nEor 0 the first
                // hit already exceeds it, so no sample is added at all.
                nIndex = st;
                do
                {
                    nIndex = SearchMON(ref byBuffer, nIndex);
                    if (nIndex > nEor || nIndex == 0) { break; }
                    ServoDataStruct dat = new ServoDataStruct();
                    dat.uiPES = MAKEWORD(byBuffer[nIndex + 5], byBuffer[nIndex + 4]);
                    dat.uiSrvSts = MAKEWORD(byBuffer[nIndex + 7], byBuffer[nIndex + 6]);
                    pesEntry.m_ServoList.Add(dat);
                    nIndex += 8;
                } while (nIndex != 0);
            }
            else { rtn = 3; }
            return rtn;
        }

        /// <summary>
        /// Returns the index just after the "EOR]" marker, or 0 when none is found, which also
        /// means 0 cannot mark a hit at the buffer start. The scan stops where a whole marker no
        /// longer fits, so the 3-byte look-ahead stays inside the buffer.
        /// </summary>
        private int SearchEOR(ref byte[] byBuffer, int st)
        {
            // On a partial match the scan skips the bytes already compared; "EOX" moves on by 2.
            int i = st;
            while (i + 3 < byBuffer.Length)
            {
                if (byBuffer[i] == 'E')
                {
                    if (byBuffer[i + 1] == 'O')
                    {
                        if (byBuffer[i + 2] == 'R')
                        {
                            if (byBuffer[i + 3] == ']')
                                return i + 4;
                            else
                                i += 3;
                        }
                        else
                            i += 2;
                    }
                    else
                        i++;
                }
                else
                    i++;

            }
            return 0;
        }

        private int SearchMON(ref byte[] byBuffer, int st)
        {
            // Same scan as SearchEOR for "Mon]": returns the index just past the marker, or 0 when
            // none fits before the buffer end.
            int i = st;
            while (i + 3 < byBuffer.Length)
            {
                if (byBuffer[i] == 'M')
                {
                    if (byBuffer[i + 1] == 'o')
                    {
                        if (byBuffer[i + 2] == 'n')
                        {
                            if (byBuffer[i + 3] == ']')
                                return i + 4;
                            else
                                i += 3;
                        }
                        else
                            i += 2;
                    }
                    else
                        i++;
                }
                else
                    i++;
            }
            return 0;
        }
        // PES Infoの取得
        public ArrayList GetPESEntry()
        {
            // Returns the stored list itself, so a caller's changes show in later GetBytePESEntry
            // and debug output.
            return m_PESLogEntrys;
        }
        // PES Infoの取得(テスト工程で抽出するPESデータのみ)
        public ArrayList GetBytePESEntry()
        {
            ArrayList byPESEntry = new ArrayList();

            // 読み込んだ PES Log Entry を一つずつ処理します
            PESLogEntry entry = new PESLogEntry();
            ServoDataStruct data = new ServoDataStruct();
            data.uiPES = 0;
            // Entries and their samples are flattened in stored order, keeping only the low 8 bits
            // of each PES word; 0x1234 becomes 0x34.
            for (int i = 0; i < m_PESLogEntrys.Count; i++)
            {
                entry = (PESLogEntry)m_PESLogEntrys[i];
                for (int j = 0; j < entry.m_ServoList.Count; j++)
                {
                    data = (ServoDataStruct)entry.m_ServoList[j];
                    byPESEntry.Add((byte)(data.uiPES));
                }
            }
            return byPESEntry;
        }
        // For Debug
        // PESを読んだ直後に Log 吐き出し
        public void DebugOutputServoCheck(ref byte[] byBuffer, int rtn)
        {
            StreamWriter sw;
            string exepath;
            string DumpData = "";
            string RtnString = "";
            string strHeader = "";
            uint uiPes, uiStatus;
            int i, j;

            // PES出力用ログ
            PESLogEntry ent; ServoDataStruct dat;
            System.Text.StringBuilder sbPesEntry = new System.Text.StringBuilder();

            // Log_HdAmp\Odawara_Servo.txt under the startup folder is overwritten on each call;
            // CreateDirectory does nothing when the folder exists.
            exepath = Application.StartupPath;
            System.IO.Directory.CreateDirectory(exepath + "\\Log_HdAmp");
            exepath = exepath + "\\Log_HdAmp\\Odawara_Servo.txt";

            sw = new StreamWriter(exepath, false);

            DumpData = GetDump512(byBuffer);
            strHeader = strHeader + "MAX Entrys : " + m_LogHeder.m_maxEntry + "\r\n";
            strHeader = strHeader + "Now Entrys : " + m_LogHeder.m_nowEntry + "\r\n";
            strHeader = strHeader + "1st Index  : " + m_LogHeder.m_1stIndex + "\r\n";
            strHeader = strHeader + "Next Index : " + m_LogHeder.m_nxtIndex + "\r\n";
            strHeader = strHeader + "Entry Size : " + m_LogHeder.m_sizeEntry + "\r\n";
            strHeader = strHeader + "Directory  : " + m_LogHeder.m_numDirectroy + "\r\n";
            strHeader = strHeader + "Lap Flag   : " + m_LogHeder.m_flgLap + "\r\n";
            for (i = 0; i < m_PESLogEntrys.Count; i++)
            {
                ent = (PESLogEntry)m_PESLogEntrys[i];
                // Entries are numbered from 1 in two hex digits and samples from 0 in three, each
                // sample line being index,PES,status, e.g. 00A,123,45.
                sbPesEntry.Append("Entry [" + (i + 1).ToString("X2") + "]\r\n");
                sbPesEntry.Append(ent.m_CurrentTime.ToString() + "\r\n");
                for (j = 0; j < ent.m_ServoList.Count; j++)
                {
                    dat = (ServoDataStruct)ent.m_ServoList[j];
                    uiPes = dat.uiPES;
                    uiStatus = dat.uiSrvSts;
                    sbPesEntry.Append(j.ToString("X3") + "," + uiPes.ToString() + "," + uiStatus.ToString());
                    sbPesEntry.Append("\r\n");
                }
                sbPesEntry.Append("\r\n");
            }

            // rtn only chooses the result text; codes outside 0 to 3 print Nothing.
            switch (rtn)
            {
                case 0: RtnString = "No Error"; break;
                case 1: RtnString = "Error Header ID"; break;
                case 2: RtnString = "Error Header Size"; break;
                case 3: RtnString = "Error Entry ID"; break;
                default: RtnString = "Nothing"; break;
            }
            sw.WriteLine("Result:" + RtnString);
            sw.WriteLine("-- PES Log Dump --------------");
            sw.WriteLine(DumpData);
            sw.WriteLine("-- PES Log Header ------------");
            sw.WriteLine(strHeader);
            sw.WriteLine("-- PES Log Entry -------------");
            sw.WriteLine(sbPesEntry.ToString());
            sw.Close();
        }

        #region Odawara_Servo
        //Measure & Calculate the Repeatable Run-Out Max.min Value
        public int ExecuteMeasureServo(ref double Progress)
        {
            int rtn = 0;
            int logRtn = 0;
            // Each of the two measurements per head is an equal share of progress; with 4 heads
            // each adds 0.125. A failed measurement adds nothing, and Progress is set to 1 at the
            // end regardless.
            double dInterval = 1d / ((double)m_NumOfHead * 2);
            Progress = 0;
            uint StartCyl = 0;
            // The end cylinder is the last element of uiEndPhyCyl; the start cylinder is 0.
            uint EndCyl = m_Hddinfo.ziData.uiEndPhyCyl[m_Hddinfo.ziData.uiEndPhyCyl.Length - 1];

            for (uint uiHeadLoop = 0; uiHeadLoop < m_NumOfHead; uiHeadLoop++)
            {
                // A start-cylinder failure marks that head's start slot with dRROMax 9999.99 and
                // skips its end measurement. logRtn keeps the latest failing code, so 0 is
                // returned only when every measurement succeeded.
                rtn = MeasureServo(StartCyl, uiHeadLoop, ref QualenixServoResult[uiHeadLoop * 2]);
                if (rtn != 0)
                {
                    QualenixServoResult[uiHeadLoop * 2].dRROMax = 9999.99;
                    logRtn = rtn;
                }
                else
                {
                    Progress += dInterval;
                    rtn = MeasureServo(EndCyl, uiHeadLoop, ref QualenixServoResult[uiHeadLoop * 2 + 1]);
                    if (rtn != 0)
                    {
                        QualenixServoResult[uiHeadLoop * 2].dRROMax = 9999.99;
                        logRtn = rtn;
                    }
                    else
                    {
                        Progress += dInterval;
                    }
                
                }            
            }
            
            Progress = 1;
            return logRtn;
        }
        /// <summary>
        /// Returns 1 if any step fails and 0 otherwise; once AllocMemory has succeeded, every exit
        /// path calls FreeMemory.
        /// </summary>
        public int MeasureServo(uint uiCyl, uint uiHead, ref QualenixServoResult Result)
        {
            SendDiagnostic sd = new SendDiagnostic(m_aiTest, m_piSCSI);
            RecvDiagResult rd = new RecvDiagResult(m_aiTest, m_piSCSI);

            //Write HMC and Seek Command
            if (WriteSeek(uiCyl, uiHead) != 0)
            {
                return 1;
            }

            //Alocate 1kbyte Memory to Contents Log
            uint uiHiAddress = 0;
            uint uiLowAddress = 0x000;
            if (AllocMemory(ref uiHiAddress, ref uiLowAddress) != 0)
            {
                return 1;
            }
            //Set PSEG and Output Start Address
            if (SetAddress(uiHiAddress, uiLowAddress) != 0)
            {
                FreeMemory();
                return 1;
            }

            int iNumData = 216;       //216[sect] RRO Measurement
            double dNmToIntVal = 0.31;
            int[] Data = new int[iNumData];
            double[] vel_nm = new double[iNumData];
            
            // Each 16-bit sample is read as two's complement, divided by 2048 and scaled by 0.31:
            // 4096 gives 0.62, and 61440 (that is, -4096) gives -0.62.
            for (int i = 0; i < iNumData; i++)
            {
                if (Measurement(ref Data[i]) == 0)
                {
                    //Make Velocity data in Nano meter
                    if ((Data[i] >= 0) && (Data[i] < 32768))
                    {
                        vel_nm[i] = ((double)Data[i] / 2048) * dNmToIntVal;
                    }
                    else
                    {
                        vel_nm[i] = ((double)(Data[i] - 65536) / 2048) * dNmToIntVal;
                    }
                }
                else
                {
                    FreeMemory();
                    return 1;
                }
            }
            // The extremes are found by comparing with whatever dRROMax and dRROMin Result already
            // holds.
            Result.uiHead = uiHead;
            Result.uiCyl = uiCyl;
            for (int i = 0; i < vel_nm.Length; i++)
            {
                if (vel_nm[i] > Result.dRROMax)
                    Result.dRROMax = vel_nm[i];
                if (vel_nm[i] < Result.dRROMin)
                    Result.dRROMin = vel_nm[i];
            }
            FreeMemory();
            return 0;
        }

        public int WriteSeek(ulong ulCyl, uint uiHead)
        {
            int Rc = 0;
            SendDiagnostic sd = new SendDiagnostic(m_aiTest, m_piSCSI);
            RecvDiagResult rd = new RecvDiagResult(m_aiTest, m_piSCSI);
            byte[] requestBuf = new byte[6];
            // Up to three tries; a try succeeds only when the send, the result read and a zero
            // first result byte all succeed. The head goes in byte 2 and the cylinder's low 16
            // bits in bytes 3 and 4, so 0x1234 is sent as 0x12, 0x34.
            for (int i = 0; i < 3; i++)
            {
                requestBuf[0] = (byte)0x29;   // Operation Code
                requestBuf[1] = 0x00;
                requestBuf[2] = (byte)uiHead;
                requestBuf[3] = HIBYTE((uint)ulCyl);
                requestBuf[4] = LOBYTE((uint)ulCyl);
                requestBuf[5] = (byte)0;
                Rc = sd.IssueCommand(1, 6, ref requestBuf);
                if (Rc == 0)
                {
                    Rc = rd.IssueCommand(5);
                    if ((Rc == 0) &&
                        (rd.m_byBuff[0] == 0))
                    {
                        return 0;
                    }
                }
            }
            return 1;
        }
        public int AllocMemory(ref uint uiHiAddress, ref uint uiLowAddress)
        {
            int Rc = 0;
            SendDiagnostic sd = new SendDiagnostic(m_aiTest, m_piSCSI);
            RecvDiagResult rd = new RecvDiagResult(m_aiTest, m_piSCSI);
            byte[] requestBuf = new byte[6];
            // Up to three tries; a first result byte of 0xFF counts as failure. On success each
            // address is two result bytes, high first: bytes 1-2 give the high address and 3-4 the
            // low, so 0x12, 0x34 gives 0x1234.
            for (int i = 0; i < 3; i++)
            {
                requestBuf[0] = (byte)0x29;   // Operation Code
                requestBuf[1] = (byte)0x88;   //Alloc Memory  
                requestBuf[2] = (byte)0x00;
                requestBuf[3] = (byte)0x00;
                requestBuf[4] = (byte)0x00;
                requestBuf[5] = (byte)0;
                Rc = sd.IssueCommand(1, 6, ref requestBuf);
                if (Rc == 0)
                {
                    Rc = rd.IssueCommand(5);
                    if (Rc == 0 &&
                        (rd.m_byBuff[0] != 0xff))
                    {
                        uiHiAddress = (uint)((rd.m_byBuff[1] << 8) + rd.m_byBuff[2]);
                        uiLowAddress = (uint)((rd.m_byBuff[3] << 8) + rd.m_byBuff[4]);
                        return 0;
                    }
                }
            }
            return 1;
        }
        /// <summary>
        /// Uses the same request byte 1 as AllocMemory with byte 4 set to 1 instead of 0. It is
        /// sent once and returns the send status without reading a result.
        /// </summary>
        public int FreeMemory()
        {
            int Rc = 0;
            SendDiagnostic sd = new SendDiagnostic(m_aiTest, m_piSCSI);
            byte[] requestBuf = new byte[6];
            requestBuf[0] = (byte)0x29;   // Operation Code
            requestBuf[1] = (byte)0x88;   //Free Memory
            requestBuf[2] = (byte)0x00;
            requestBuf[3] = (byte)0x00;
            requestBuf[4] = (byte)0x01;
            requestBuf[5] = (byte)0;
            Rc = sd.IssueCommand(1, 6, ref requestBuf);
            return Rc;
        }
        /// <summary>
        /// Sends the high address with code 0x82, then the low address with 0x83 only if the first
        /// send succeeded; the last send's status is returned.
        /// </summary>
        public int SetAddress(uint uiHiAddress, uint uiLowAddress)
        {
            int Rc = 0;
            SendDiagnostic sd = new SendDiagnostic(m_aiTest, m_piSCSI);
            byte[] requestBuf = new byte[6];
            requestBuf[0] = (byte)0x29;   // Operation Code
            requestBuf[1] = (byte)0x82;
            requestBuf[2] = (byte)0x00;
            requestBuf[3] = HIBYTE(uiHiAddress);
            requestBuf[4] = LOBYTE(uiHiAddress);
            requestBuf[5] = (byte)0;
            Rc = sd.IssueCommand(1, 6, ref requestBuf);
            if (Rc == 0)
            {
                requestBuf[0] = (byte)0x29;   // Operation Code
                requestBuf[1] = (byte)0x83;
                requestBuf[2] = (byte)0x00;
                requestBuf[3] = HIBYTE(uiLowAddress);
                requestBuf[4] = LOBYTE(uiLowAddress);
                requestBuf[5] = (byte)0;
                Rc = sd.IssueCommand(1, 6, ref requestBuf);
            }
            return Rc;
        }
        public int Measurement(ref int uiData)
        {
            int Rc = 0;
            SendDiagnostic sd = new SendDiagnostic(m_aiTest, m_piSCSI);
            RecvDiagResult rd = new RecvDiagResult(m_aiTest, m_piSCSI);
            byte[] requestBuf = new byte[6];
            // Up to three tries; the sample is result bytes 3 and 4, high byte first, giving 0 to
            // 65535 (0xF0, 0x00 gives 61440), which MeasureServo reads as signed.
            for (int i = 0; i < 3; i++)
            {
                requestBuf[0] = (byte)0x29;   // Operation Code
                requestBuf[1] = (byte)0x86;   //Start Measuremnt
                requestBuf[2] = (byte)0x01;
                requestBuf[3] = (byte)0x00;
                requestBuf[4] = (byte)0x02;
                requestBuf[5] = (byte)0;
                Rc = sd.IssueCommand(1, 6, ref requestBuf);
                if (Rc == 0)
                {
                    Rc = rd.IssueCommand(5);
                    if (Rc == 0)
                    {
                        uiData = (rd.m_byBuff[3] << 8) + rd.m_byBuff[4];
                        return 0;
                    }
                }
            }
            return 1;
        }
        #endregion
    }
}
