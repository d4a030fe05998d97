/*
 * Gathers one drive's test results through the AddStepResult overloads into private fields, then
 * appends them as one record to a daily log in logDir. SaveCSVLog chooses by SecurityLevel between
 * a compressed binary .blb file and a comma-separated .tab row. The binary path unpacks the
 * existing file into a temp file, writes a 16-byte header and a fixed run of SaveBin blocks,
 * patches the header with the measured size and packs the file again. DecodeBinFile reads those
 * blocks back in the same order, and each LoadBin method tests the file revision to learn which
 * fields exist. On the text side, each column's position follows from the order and field count of
 * the Save blocks; UpdataTABFile and CheckBaseTestResult rely on those positions when they search
 * yesterday's and today's files for a serial. Every block reads the same instance fields, so all
 * data must be added before a save, while the update flag is static and shared by all instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.ATATestSequence;
using System.Globalization;

namespace NorteVex.Common
{

    #region LogCSVFile
    //***************************************************
    /// <summary>
    /// CSVファイルを生成
    /// </summary>
    //***************************************************
    public class LogCSVFile : LogFile
    {
        /// <summary>The list kinds AddStepResult(ArrayList, byte) takes.</summary>
        public class STEP
        {
            /// <summary>
            /// DEFECT_LIST's value 1 matches the case in AddStepResult(ArrayList, byte) that stores
            /// m_alRDMDefectList, and SUMUP_RDM's value 2 matches the case that stores
            /// m_alSumupRDM. The event list uses 0, which has no member here, so callers pass it as
            /// a plain number.
            /// </summary>
            public enum ID : byte { DEFECT_LIST = 1, SUMUP_RDM = 2 }
        }

        /// <summary>ModelType of the media test products (above ProductInfoTable's numbers).</summary>
        public enum HicModelTypeDefine
        {
            /// <summary>
            /// Only the first member has an explicit value and the rest count up from it.
            /// PRODUCT_8JOPHELTEngA01 is 0x601, PRODUCT_GiggleB is 0x607 and PRODUCT_DOME63mm is
            /// 0x609. ModelType is stored as a UInt32 in the binary log and compared against these
            /// members, so inserting a member in the middle would shift every later value and
            /// change how existing records are read.
            /// </summary>
            PRODUCT_OSPREY = 0x600, PRODUCT_8JOPHELTEngA01, PRODUCT_8JOPlutoEngB01,
            /// <summary>
            /// The seven members from PRODUCT_OSPREY through PRODUCT_11JO_MIJO_Coffinberry are the
            /// group tested together in the date and lowest-temperature writers. SaveSMARTData01
            /// checks only six of them and leaves out PRODUCT_8JOCards7EngA01X.
            /// </summary>
            PRODUCT_8JOTestanosaEngC01, PRODUCT_8JOCards7EngA01X, PRODUCT_11JO_SHIJO_Eversole,
            /// <summary>
            /// GiggleB is tested on its own in SaveTotalResult, and the two DOME types in
            /// SaveBarCodeConts01's serial choice. They fall outside the seven-member group, so
            /// they take the general manufacture-date branch.
            /// </summary>
            PRODUCT_11JO_MIJO_Coffinberry, PRODUCT_GiggleB, PRODUCT_DOME50mm, PRODUCT_DOME63mm,
        }

        /// <summary>Hard Drive Infomation </summary>
        private HDDInfoStruct m_hddinfo;
        /// <summary>ヘッドアンプデータ</summary>
        private CHeadAmp m_headamp;
        /// <summary>サーボデータ </summary>
        private ServoCalcDat[] m_stServoCalc;
        /// <summary>SMART </summary>
        private SMARTAttrCSVData m_stSMCSV;
        /// <summary>Self Test</summary>
        private SMARTSelfTestLogCSVData m_stSelfTestCSV;
        /// <summary>GList Data</summary>
        private ArrayList m_alEvtLogSCodeList;
        /// <summary>RDM Data </summary>
        private ArrayList m_alRDMDefectList;
        /// <summary>分類ごとの件数 </summary>
        private ArrayList m_alSumupRDM;

        /// <summary>Result Data</summary>
        private ResultStruct m_rsltData;
        /// <summary>User Data</summary>
        private UserInfoStruct m_userInfo;
        /// <summary>Port </summary>
        public int m_iPortNum;
        /// <summary>Test Result </summary>
        private ArrayList L1ErrorCodeList;

        /// <summary>Bar Code </summary>
        private BarcodeContsClass m_barCode;
        /// <summary>Defect Data</summary>
        private DEFECTDATALogCSVData m_DefectDataCSV;
        /// <summary>Evvenia Result</summary>
        private byte EvveniaRslt;

        // Echostea DST Result Dump
        private EvveniaDump m_EvveniaDump;

        /// <summary>最新の外周のRHE </summary>
        private CHSRecord m_LatestRHE;

        // アップデートフラグ
        private static byte bUpdataFlag;
        /// <summary>
        /// The property reads and writes the static field. Setting it on any instance therefore
        /// changes which text path SaveCSVLog takes for every instance, and constructing or
        /// clearing any instance sets it back to 0.
        /// </summary>
        public byte pUpdataFlag { get { return bUpdataFlag; } set { bUpdataFlag = value; } } 

        // Binaryファイル 測定データ
        private byte[] m_bMeasureResult = new byte[0];

        /// <summary>Binary Log File</summary>
        private BinaryLogFile blog = new BinaryLogFile();

        /// <summary>Self TestののChecking Table Propaty </summary>
        private int[] m_iSmartID = new int[]{1,2,3,5,7,8,10,0xDF,0xE2};
        private bool[] m_flgData = new bool[5];
        #region LogCSVFile
        //***************************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        //***************************************************
        public LogCSVFile()
        {
            // The log folder, security level and customer flag are read here from the main form's
            // static members. SaveCSVLog later uses logDir as the folder for every daily file, and
            // it uses SecurityLevel to choose between the binary and the text format.
            logDir = NorteVex.GUI.Form1.FileFolderNames.DBLogFolder;
            // The value is read once at construction, so an instance built before the main form
            // changes its security level keeps writing in the format chosen by the earlier level.
            SecurityLevel = NorteVex.GUI.Form1.pSecurityLevel;
            CustomerFlag = NorteVex.GUI.Form1.pCustomerFlag;

   
            // The optional inputs start as null. Every head-amp and servo writer, text and binary,
            // checks these fields for null and writes zero placeholders of the same width instead,
            // so a drive with no such data still produces a record of the expected shape.
            m_headamp = null ;
            // The field is set to null here and replaced by an empty SMARTAttrCSVData at the end
            // of the constructor, so after construction it holds an object until an AddStepResult
            // call or a decode replaces it.
            m_stSMCSV = null;
            m_stServoCalc = null;
            // The user info starts empty. Tester_Name in it becomes part of the daily file name,
            // so it has to be set through AddStepResult before SaveCSVLog runs.
            m_userInfo = new UserInfoStruct();
            m_hddinfo = new HDDInfoStruct();
            // Both the outer and the nested Clear run before any data is added. ziData holds
            // uiNumPhyHd, the head count that sizes the per-head counters and padding loops in the
            // event, head-amp and servo writers and in their LoadBin readers.
            m_hddinfo.Clear();
            m_hddinfo.ziData.Clear();
            L1ErrorCodeList = new ArrayList();
            m_barCode = null;
            m_EvveniaDump = null;

            // bUpdataFlag is shared by every instance; constructing any LogCSVFile turns update
            // mode off for all of them.
            bUpdataFlag = 0;
            // An empty array rather than null, so SaveBinServoData02 can write a one-byte length
            // of 0 followed by no data when no measurement result was added. The text writer then
            // prints only "H" after its comma.
            m_bMeasureResult = new byte[0];
            // A default SMART object is kept because SaveBinATIHeaderTable, SaveBinLifeAvetemp and
            // both delta-FH writers read m_stSMCSV directly and need an object to read from.
            m_stSMCSV = new SMARTAttrCSVData();
        }
        #endregion
        /// <summary>
        /// Clear leaves the event, defect, result and barcode-independent lists as they were, so
        /// values from the previous drive remain unless they are replaced.
        /// </summary>
        public void Clear()
        {
            // Head-amp, SMART and servo data are dropped here. The next drive's record falls back
            // to placeholder fields for these blocks unless new data is added before it is saved.
            m_headamp = null;
            m_stSMCSV = null;
            m_stServoCalc = null;
            m_userInfo = new UserInfoStruct();
            // A new HDDInfoStruct replaces the old one and its outer Clear is called. Unlike in
            // the constructor, ziData.Clear is not called on this path.
            m_hddinfo = new HDDInfoStruct();
            m_hddinfo.Clear();
            // The barcode list and Evvenia dump are dropped. EvveniaRslt keeps its old value, but
            // SaveTotalResult and SaveBinTotalResult use that byte only while m_EvveniaDump is
            // set, so the old value does not reach the next record.
            m_barCode = null;
            m_EvveniaDump = null;

            bUpdataFlag = 0;
            // These are the same defaults the constructor sets: no measurement bytes and an empty
            // SMART object. The latter keeps the SMART writers that do no null test working for
            // the next drive.
            m_bMeasureResult = new byte[0];
            m_stSMCSV = new SMARTAttrCSVData();
        }

        //***************************************************
        /// <summary>
        /// HDDデータを追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(HDDInfoStruct hddinfo)
        {
            // The passed drive info replaces the current one wholesale, including its
            // ziData.uiNumPhyHd. That head count sizes the per-head arrays in the event, head-amp
            // and servo writers, so it must be right before a save. A count above 10 widens
            // several text blocks beyond their normal column counts.
            m_hddinfo = hddinfo;
        }
        /// <summary>
        /// ヘッドアンプデータを追加する
        /// </summary>
        public void AddStepResult(CHeadAmp headamp)
        {
            // Replaces any earlier head-amp data. Passing null makes all four head-amp writers
            // emit their zero placeholders, 80 and 120 bytes in binary.
            m_headamp = headamp;
        }
        //***************************************************
        /// <summary>
        /// SMARTデータを追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(SMARTAttrCSVData stSMCSV)
        {
            // SaveBinATIHeaderTable, SaveBinLifeAvetemp, SaveBinLatestdFH and SaveLatestdFH read
            // this object without a null test, so a save needs it set. The remaining SMART writers
            // check for null and write zeros.
            m_stSMCSV = stSMCSV;
        }
        //***************************************************
        /// <summary>
        /// SMART Self Testデータを追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(SMARTSelfTestLogCSVData stSelfTestCSV)
        {
            // Only this setter assigns the self-test data, and Clear does not reset it, so it
            // carries over to the next drive until replaced. When it has never been set it is
            // null, and both self-test writers output zero fields.
            m_stSelfTestCSV = stSelfTestCSV;
        }
        //***************************************************
        /// <summary>
        /// イベントログを追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(ArrayList alDataList, byte DataType)
        {
            // The data type selects the list: 0 is the event/G-list records, 1 the RDM defect
            // records, and 2 the per-category summary tables. Other values are ignored.
            switch (DataType)
            {
                case 0:
                    // Every element is cast to CHSRecord by SaveEventData01, SaveEventData02 and
                    // SaveBinEventData01 without a type test, so the list must hold only CHSRecord
                    // objects.
                    m_alEvtLogSCodeList = alDataList;
                    break;
                case 1:
                    // RDM defect records are CHSRecord objects as well. SaveDefectData counts them
                    // by head, flag and LBA zone and accepts flags up to 31.
                    m_alRDMDefectList = alDataList;
                    break;
                case 2:
                    // Each element must be a long[,] table with at least 6 columns, because
                    // SaveSumupRDM and SaveBinSumupRDM cast the elements and read columns 1 to 5
                    // of every row. Column 0 is never read.
                    m_alSumupRDM = alDataList;
                    break;
            }
        }
        //***************************************************
        /// <summary>
        /// 最後のCHS値を追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(CHSRecord LatestRHELog)
        {
            // The latest RHE location. With null, the binary writer stores the all-ones marker and
            // the text writer leaves its column empty.
            m_LatestRHE = LatestRHELog;
        }

        //***************************************************
        /// <summary>
        /// サーボキャリブレーションデータ　デバック用
        /// </summary>
        //***************************************************
        public void AddStepResult(ServoCalcDat[] stServoCalc)
        {
            // This overload sets only the servo array and leaves m_bMeasureResult as it was,
            // unlike the two-argument overload.
            m_stServoCalc = stServoCalc;
        }
        //***************************************************
        /// <summary>
        /// サーボキャリブレーションデータを追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(ServoCalcDat[] stServoCalc, byte[] bMeasureResult)
        {
            // The measurement bytes are stored as given; passing null makes SaveBinServoData02
            // fail on the length.
            m_stServoCalc = stServoCalc;
            m_bMeasureResult = bMeasureResult;
        }

        //***************************************************
        /// <summary>
        /// バーコードコンテンツを追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(BarcodeContsClass barCode)
        {
            // The text writers read fixed slots up to index 34, such as 27 for the serial and 34
            // for the mechanical serial. A list with fewer entries throws when a text row is
            // written, while the binary writer stores whatever count the list has.
            m_barCode = barCode;
        }
        //***************************************************
        /// <summary>
        /// リザルトを追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(ResultStruct rsltData)
        {
            // The result data supplies the error codes, test name and start and end times for both
            // formats. Its TestStartTime is formatted into the yyyyMMddHHmmss string passed to the
            // text blocks.
            m_rsltData = rsltData;
        }
        //***************************************************
        /// <summary>
        /// User情報を追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(UserInfoStruct userInfo)
        {
            // Tester_Name from this user info becomes part of the daily file name. For example,
            // tester ST01 on 15 January 2024 writes to 20240115_ST01 with the .blb or .tab
            // extension.
            m_userInfo = userInfo;
        }
        //***************************************************
        /// <summary>
        /// 欠陥データを追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(DEFECTDATALogCSVData defectCSV)
        {
            // The defect counts feed the binary defect block. For the MEKA_GC_DISK and
            // MEKA_G5_DISK product types they also feed SaveEventData01, which reads this field
            // without a null test.
            m_DefectDataCSV = defectCSV;
        }

        //***************************************************
        /// <summary>
        /// Evveniaリザルトを追加する
        /// </summary>
        //***************************************************
        public void AddStepResult(EvveniaDump EvveniaResult)
        {
            m_EvveniaDump = EvveniaResult;
            // Adding a dump also caches its result code, which the writers use when the dump is
            // present.
            EvveniaRslt = m_EvveniaDump.m_bDSTResultCode;
        }


        // アンチウィルスgzファイル解凍後のファイルオープン
        private int DecompressBLB(string sFilePath, ref string sTempPath, out FileStream fs)
        {
            // Returns 0 when fs is open on a temp file ready for the new record, and -1 when the
            // existing log could not be unpacked. After the call sTempPath names the temp file in
            // both cases, although after a failure that file may already have been deleted.
            int iRet = -1;

            // The helper from GUI.PCICard does the unpacking here and the packing in CompressBLB.
            // Both calls report failure as a nonzero result.
            GUI.PCICard.GZLibClass gzLib = new GUI.PCICard.GZLibClass();
            FileInfo fif = new FileInfo(sFilePath);

            // A temporary file is always created. The binary log is edited in plain form there and
            // compressed back over sFilePath by CompressBLB.
            sTempPath = Path.GetTempFileName();
            if (!File.Exists(sFilePath))
            {
                // No existing log means the temp file is opened fresh (second argument false) and
                // the header written next starts a new file.
                fs = (FileStream)blog.Open(sTempPath, false);
            }
            else
            {
                // The existing compressed log is unpacked into the temp file. Opening with true
                // below appears to position for appending after the existing records.
                if (gzLib.UnZipFile(sFilePath, ref sTempPath, true, 0x03) != 0)
                {
                    // エラー
                    string strStatusPath = sFilePath + ".err";
                    // The error note is appended to a file named after the log plus .err; for
                    // example, 20240115_ST01.blb gets its notes in 20240115_ST01.blb.err. The
                    // compressed log itself is not modified on this path.
                    StreamWriter writer = new StreamWriter(strStatusPath, true);
                    // The note records the drive serial and the current time. In the custom
                    // format, the "/" separators are replaced by the current culture's date
                    // separator.
                    writer.WriteLine("File Encode Error! = " + m_hddinfo.SerialNo + "     / Date : " + String.Format("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now));
                    writer.Close();

                    // The partial unpack output is removed so that a failed unpack leaves no stray
                    // temp file behind. sTempPath still holds the name.
                    if (File.Exists(sTempPath))
                    {
                        File.Delete(sTempPath);
                    }

                    // On failure fs is set to a stream on the .err file only to satisfy the out
                    // parameter. The caller ignores it because -1 is returned.
                    fs = new FileStream(strStatusPath, FileMode.Open);
                    // The -1 result makes SaveCSVBinaryLog skip the whole write, so this drive's
                    // record does not reach the binary log on this run.
                    return iRet;
                }
                fs = (FileStream)blog.Open(sTempPath, true);
            }

            iRet = 0;
            return iRet;
        }

        // アンチウィルスgz圧縮
        private int CompressBLB(string sFilePath, string sTempPath)
        {
            // Returns 0 after the temp file has been packed back over sFilePath and deleted, or -1
            // when packing fails. SaveCSVBinaryLog ignores this result.
            int iRet = -1;

            GUI.PCICard.GZLibClass gzLib = new GUI.PCICard.GZLibClass();
            // Compression writes the temp file back to sFilePath. On failure the temp file is
            // kept, and an error line is appended to the .err file.
            if (gzLib.ZipFile(sTempPath, sFilePath) != 0)
            {
                // エラー
                string strStatusPath = sFilePath + ".err";
                // The note goes to the same .err file that DecompressBLB uses, so failures on
                // unpacking and on packing accumulate in one note file per log.
                StreamWriter writer = new StreamWriter(strStatusPath, true);
                writer.WriteLine("File Decode Error! = " + m_hddinfo.SerialNo + "     / Date : " + String.Format("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now));
                writer.Close();
                // The return leaves the temp file in place. Its path is known only inside
                // SaveCSVBinaryLog, so the unpacked data has to be found in the temp folder.
                return iRet;
            }

            // The temp file is deleted only after a successful compress, so the uncompressed data
            // survives a failed compress.
            File.Delete(sTempPath);

            // Success is reported only after the temp file has been deleted.
            iRet = 0;
            return iRet;
        }


        #region SaveCSVBinaryLog
        //***************************************************
        /// <summary>
        /// CSVファイルにテストの情報をバイナリで保存する
        /// </summary>
        //***************************************************
        public void SaveCSVBinaryLog(int iPortNum, string sFilePath)
        {
            // A new BinaryLogFile replaces the field on every save. All SaveBin methods write
            // through this field, and the LoadBin methods read through it too.
            blog = new BinaryLogFile();

            // BLBファイルがあれば解凍、なければ新規にオープン
            FileStream fs;
            // DecompressBLB fills in the real temp path through the ref parameter.
            string sTempPath = "";
            // DecompressBLB returns 0 both for a new file and for a successfully unpacked one. On
            // failure the nonzero result skips writing altogether and the drive's record is lost
            // for this run.
            if (DecompressBLB(sFilePath, ref sTempPath, out fs) == 0)
            {
                // ファイルサイズを測定する
                long lGetPosition = fs.Position;
                // The size is computed at the end as the stream position after all blocks minus
                // the position taken just before the header. It therefore counts this drive's
                // header and data only, not earlier records. For example, a start at 5000 and an
                // end at 6400 give 1400.
                long lFileSize = 0;
                // 16 is the header length, used both as the block size and as the offset of the
                // first data byte.
                long lDataHead = 16;

                // ヘッダーとデータのサイズ
                uint ulHeaderSize;
                uint ulDataLength;

                // 各データのサイズ (byte)
                uint ulSizeOfData = 0;
                uint ulSizeOfEvtLog = 0;
                uint ulSizeOfErrCode = 0;
                uint ulHeaderBlock = 16;

                // These fixed byte counts only feed the provisional header. The real length is
                // measured from the stream after writing, so a mismatch here does not corrupt the
                // file.
                ulSizeOfData += 74;
                ulSizeOfData += 95;
                ulSizeOfData += 122;
                // SELF TESTデータ
                ulSizeOfData += 66;
                // EventログデータCYL01
                if (m_alEvtLogSCodeList != null)
                {
                    // Each event record occupies 22 bytes: flag 1, LBA 8, cylinder 8, head 1,
                    // sector 4. The extra 4 at the next step is the record count.
                    ulSizeOfEvtLog += (uint)(m_alEvtLogSCodeList.Count * 22);
                }
                ulSizeOfData += 4 + ulSizeOfEvtLog;
                // ヘッドアンプデータ
                ulSizeOfData += 80;
                // Servoキャリブレーションデータ
                ulSizeOfData += 480;
                // ポート番号
                ulSizeOfData += 4;
                // ユーザー情報
                ulSizeOfData += 343;
                // エラーコード一覧
                if (m_rsltData.ErrCodeList != null)
                {
                    // Each error code is stored as a 2-byte UInt16. For example, 3 codes give 6
                    // bytes plus the 9 bytes counted next.
                    ulSizeOfErrCode += (uint)(m_rsltData.ErrCodeList.Count * 2);
                }
                ulSizeOfData += 9 + ulSizeOfErrCode;
                ulSizeOfData += 56;
                // 欠陥データ
                ulSizeOfData += 8;
                ulSizeOfData += 48;
                // ヘッドアンプデータ02
                ulSizeOfData += 120;

                // The provisional header carries header size plus estimated data length, the
                // origin code that makes DecodeBinFile choose the full layout, a block size of 16
                // and a header size of 16. SaveLogHeaderUpDate later overwrites it with the
                // measured size.
                ulHeaderSize = 16;
                ulDataLength = ulSizeOfData;

                // ヘッダーを書く
                blog.SaveLogHeader(ulHeaderSize + ulDataLength, (uint)OriginaterCode.VelviBexCSV, ulHeaderBlock, ulHeaderSize, fs);

                // バーコードコンテンツ
                SaveBinBarCodeConts01(fs);

                // 合計結果を追加
                SaveBinTotalResult(fs);

                // HDDINFOデータを追加
                SaveBinHDDInfo(fs);

                // SMARTデータを追加
                SaveBinSMARTData(fs);
                // SMART Selfデータを追加
                SaveBinSelfTestData(fs);

                // Event Log Cylinder01　書く
                SaveBinEventData01(fs);

                // ヘッドアンプデータを追加
                SaveBinHeadAmpData(fs);

                // Servo　Calibrationデータ
                SaveBinServoData(fs);

                // ポート番号
                SaveBinBarCodeConts02(fs, iPortNum);

                // ユーザー情報
                SaveBinUserinfo(fs);

                // エンドデータ
                SaveBinTheEndOfCSV(fs);

                // Defect情報
                SaveBinDefectData(fs);

                // The second head-amp block, asymmetry and BER values, comes right after the
                // defect counts. LoadBinHeadAmpData02 reads it in the same position.
                SaveBinHeadAmpData02(fs);

                // The measurement bytes come next with a one-byte length prefix. Revision 13 and
                // later readers expect them here.
                SaveBinServoData02(fs);

                // RDM事項
                SaveBinSumupRDM(fs);

                // ATI Header Table
                SaveBinATIHeaderTable(fs);

                // RHE_CHS
                SaveBinLatestRHE_CHS(fs);

                // Avetemp
                SaveBinLifeAvetemp(fs);

                // Delta FH
                SaveBinLatestdFH(fs);

                // ファイルサイズをチェック
                lFileSize = fs.Position - lGetPosition;

                // ファイルデータサイズを書く
                blog.SaveLogHeaderUpDate((uint)lFileSize, (uint)OriginaterCode.VelviBexCSV, ulHeaderBlock, (uint)lDataHead, fs);

                // ファイルをクローズ
                fs.Close();

                // Anti Virus対策 gz圧縮
                CompressBLB(sFilePath, sTempPath);
            }
        }
        #endregion

        //***************************************************
        /// <summary>
        /// CSVファイルにテストの情報をテキストで保存する
        /// </summary>
        //***************************************************
        public void SaveCSVTextLog(int iPortNum, string sFilePath)
        {
            // A null or empty path writes nothing and creates no file.
            if (sFilePath == null)
            {
                return;
            }
            if (sFilePath == "")
            {
                return;
            }

            StreamWriter sw;
            // A new file first gets the header line from csvft.fmt, if that file exists. An
            // existing file is opened for appending, and its header is not checked.
            if (!File.Exists(sFilePath))
            {
                // Genaral CSV
                sw = new StreamWriter(sFilePath, false, Encoding.Default);
                SaveCSVHeader(sw);
            }
            else
            {
                // UpdataTABFile and CheckBaseTestResult use the same Encoding.Default when they
                // read these files back, so the text round-trips with the same code page.
                sw = new StreamWriter(sFilePath, true, Encoding.Default);
            }

            // The start time is formatted as yyyyMMddHHmmss, and the row blocks below must follow
            // the column order of csvft.fmt.
            string strStartTime = String.Format("{0:yyyyMMddHHmmss}", m_rsltData.TestStartTime);

            // Column map of the row, given heads and servo entries of at most 10: 0-14 barcode,
            // 15-17 total result, 18-19 firmware and date, 20-37 SMART, 38-42 self test, 43-58
            // event totals, 59-60 head amp, 61-120 servo, 121-208 zoned event counts, 209-219
            // second barcode block, 220 version, 221-223 test name, option and codes, and from 224
            // the extended blocks. UpdataTABFile depends on these numbers.
            SaveBarCodeConts01(sw, strStartTime);
            SaveTotalResult(sw);
            SaveHDDInfo(sw);
            SaveSMARTData(sw);
            SaveSelfTestData(sw);
            SaveEventData01(sw);
            SaveHeadAmpData(sw);
            SaveServoData(sw);
            // SaveEventData02 ends the measured blocks at column 208. When an old row lacks them,
            // UpdataTABFile regenerates columns 20 to 208 with this same sequence of calls.
            SaveEventData02(sw);
            
            // The port number goes into column 218 of this block, the column UpdataTABFile
            // overwrites with the current port when it regenerates a row.
            SaveBarCodeConts02(sw, iPortNum, strStartTime);
            SaveUserinfo(sw);
            // SaveTheEndOfCSV ends the error-code field without a comma, which is why
            // SaveSMARTData01 opens with one.
            SaveTheEndOfCSV(sw);
            // Columns 224 to 226 are the command counts, the transfer counts and the temperature
            // distribution. UpdataTABFile treats an empty column 224 as a row written before these
            // blocks existed.
            SaveSMARTData01(sw);

            // ここから下追加分
            SaveBarCodeConts03(sw);
            // SaveBarCodeConts03 ends with a comma, so the head-amp block that follows adds none
            // before its first field and fills columns 228 to 230.
            SaveHeadAmpData02(sw);
            SaveSMARTData02(sw);
            SaveServoData02(sw);
            // Columns 233 to 237 follow, one slash-joined field for each summary column 1 to 5.
            // The ATI count, the latest RHE location, the average temperature and the delta-FH
            // values then take columns 238 to 241.
            SaveSumupRDM(sw);
            SaveATIHeaderTable(sw);
            SaveLatestRHE_CHS(sw);
            SaveLifeAvetemp(sw);
            // SaveLatestdFH takes its field count from m_stSMCSV even in its null branch, so this
            // row needs the SMART object set.
            SaveLatestdFH(sw);

            // Each drive ends its row with a line break; blocks write their own separators.
            sw.WriteLine("");
            sw.Close();
        }

        //***************************************************
        /// <summary>
        /// GoogleデータファイルにテストのInformationをTextで保存する
        /// </summary>
        //***************************************************
        private void SaveGoogleCSVTextLog(int iPortNum, string sFilePath)
        {
            // Reached only through SaveGoogleCSVLog. As in SaveCSVTextLog, a null or empty path
            // writes nothing.
            if (sFilePath == null)
            {
                return;
            }
            if (sFilePath == "")
            {
                return;
            }

            // A new file gets the csvftgl.fmt header first, and an existing one is appended to.
            // Each call adds exactly one row.
            StreamWriter sw;
            if (!File.Exists(sFilePath))
            {
                // Google CSV
                sw = new StreamWriter(sFilePath, false, Encoding.Default);
                SaveGoogleCSVHeader(sw);
            }
            else
            {
                sw = new StreamWriter(sFilePath, true, Encoding.Default);
            }

            // The start time is passed as yyyyMMddHHmmss, and SaveItemForGoogleCSV appends a T to
            // it. For example, 15 January 2024 at 13:05:09 becomes 20240115130509T.
            string strStartTime = String.Format("{0:yyyyMMddHHmmss}", m_rsltData.TestStartTime);

            SaveItemForGoogleCSV(sw, strStartTime);
            // The row ends with a line break after the comma that closes its last field.
            sw.WriteLine("");
            sw.Close();
        }

        //***************************************************
        /// <summary>
        /// GoogleのデータをtextFileに書く
        /// </summary>
        //***************************************************
        private void SaveItemForGoogleCSV(StreamWriter sw, string StartTime)
        {
            // Builds one row with the drive identity, manufacture date, result, start time,
            // tester, a subset of SMART counters, versions and location. Every field is followed
            // by a comma, including the last.
            StringBuilder sb = new StringBuilder();

            sb.Append(m_hddinfo.SerialNo + ",");
            sb.Append(m_hddinfo.PartNumber + ",");
            sb.Append(m_hddinfo.ModelName + ",");
            sb.Append(m_hddinfo.FWRev + ",");
            string strMfgDate = "";
            // Membership is tested against seven HicModelTypeDefine members. The GiggleB and DOME
            // types take the general branch below, which expects a month/day/year date.
            if (m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_OSPREY ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOPHELTEngA01 ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOPlutoEngB01 ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOTestanosaEngC01 ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOCards7EngA01X ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_11JO_SHIJO_Eversole ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_11JO_MIJO_Coffinberry )
            {
                //OSPREYならHDDINFOの情報から使う。
                if (m_hddinfo.MfgDate != "")
                {
                    // For these model types MfgDate looks like "MM/yyyy…", so characters 3-6 give
                    // the year and 0-1 the month. For example, "05/2023" becomes "202305W".
                    strMfgDate += m_hddinfo.MfgDate.ToString().Substring(3, 4);
                    strMfgDate += m_hddinfo.MfgDate.ToString().Substring(0, 2);//月
                    strMfgDate += "W";
                }
            }
            else
            {
                // A length above 9 guarantees that Substring(6, 4) can take the year. A shorter
                // drive date falls back to the barcode date in slot 30.
                if (m_hddinfo.MfgDate.Length > 9)
                {
                    // A value of exactly ten spaces counts as no date. The column then stays
                    // empty, and the barcode is not consulted because the length test above
                    // already passed.
                    if (m_hddinfo.MfgDate != "          ")
                    {
                        // Other models use "MM/dd/yyyy", reordered to yyyyMMdd with a "T" suffix.
                        // For example, "05/17/2023" becomes "20230517T". All-blank dates are
                        // skipped.
                        strMfgDate += m_hddinfo.MfgDate.ToString().Substring(6, 4);
                        strMfgDate += m_hddinfo.MfgDate.ToString().Substring(0, 2);//月
                        strMfgDate += m_hddinfo.MfgDate.ToString().Substring(3, 2);//日
                        strMfgDate += "T";
                    }
                }
                else
                {
                    // When the drive reported no full date, barcode slot 30 (MFGDT) is used in the
                    // same format.
                    if (m_barCode != null)
                    {
                        // The barcode date is guarded by the same length test. When it fails too,
                        // the manufacture date column is written empty.
                        if (m_barCode[30].ToString().Length > 9)
                        {
                            strMfgDate += m_barCode[30].ToString().Substring(6, 4);
                            strMfgDate += m_barCode[30].ToString().Substring(0, 2);//月
                            strMfgDate += m_barCode[30].ToString().Substring(3, 2);//日
                            strMfgDate += "T";
                        }
                    }
                }
            }
            // An empty date still writes its comma, so later columns keep their positions.
            sb.Append(strMfgDate + ",");

            // The standard L10 code is written in its default string form, without hex formatting.
            // This differs from SaveTotalResult, which prints the main code as hex.
            sb.Append(m_rsltData.ErrCodeL10_Std + ",");
            // Only the first 3 characters of the result message are written; a shorter message is
            // written whole.
            sb.Append(new PartialString().ExtendSubString(m_rsltData.ErrCodeL10_Message, 0, 3) + ",");
            sb.Append(m_rsltData.TestName + ",");

            string strStartTime = "";
            // An empty start string means the barcode start time is tried next, as long as the
            // barcode list exists.
            if (StartTime != "")
            {
                strStartTime = StartTime + "T";
            }
            if (m_barCode != null)
            {
                // The barcode start time is used only when no start time was passed in. It is
                // reformatted from "MM/dd/yyyy HH:mm:ss" to yyyyMMddHHmmss plus "T".
                if ((strStartTime == "") && (m_barCode[23].ToString().Length > 17))
                {
                    strStartTime = m_barCode[23].ToString().Substring(6, 4);
                    strStartTime += m_barCode[23].ToString().Substring(0, 2);
                    strStartTime += m_barCode[23].ToString().Substring(3, 2);
                    strStartTime += m_barCode[23].ToString().Substring(11, 2);
                    strStartTime += m_barCode[23].ToString().Substring(14, 2);
                    strStartTime += m_barCode[23].ToString().Substring(17, 2);
                    strStartTime += "T";
                }
                // With a barcode list but neither source of a start time, the field is written
                // empty.
                sb.Append(strStartTime + ",");
            }
            else
            {
                sb.Append(strStartTime + ",");
            }
            sb.Append(m_userInfo.Tester_Name + ",");
            if (m_stSMCSV != null)
            {
                // Only a subset of the SMART counters appears here, in this order: power-on hours,
                // power cycles, start/stop count and highest temperature. The lowest temperature,
                // attribute IDs and two sector counts follow.
                sb.Append(m_stSMCSV.PowerOnHour.ToString() + ",");
                sb.Append(m_stSMCSV.PowerCycle.ToString() + ",");
                sb.Append(m_stSMCSV.StartStop.ToString() + ",");
                sb.Append(m_stSMCSV.TempHighest.ToString() + ",");
                int i;
                if (m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_OSPREY ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOPHELTEngA01 ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOPlutoEngB01 ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOTestanosaEngC01 ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOCards7EngA01X ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_11JO_SHIJO_Eversole ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_11JO_MIJO_Coffinberry)
                {
                    // An empty lowest-temperature field for the seven listed model types keeps the
                    // following columns aligned.
                    sb.Append(",");
                }
                else
                {
                    sb.Append(((Int16)m_stSMCSV.TempLowest).ToString() + ",");
                }

                // for internal check
                for (i = 0; i < m_stSMCSV.AttributeID.Length; i++)
                {
                    // Each attribute ID byte becomes two hex digits, all in one field closed by H.
                    // For example, IDs 01, 05 and 0A give 01050AH.
                    sb.Append(m_stSMCSV.AttributeID[i].ToString("X2"));
                }
                sb.Append("H,");
                sb.Append(m_stSMCSV.ReallocatSecCnt.ToString() + ",");
                sb.Append(m_stSMCSV.CandidateCnt.ToString() + ",");
            }
            else
            {
                // The eight empty fields stand in for the seven SMART columns plus the attribute
                // ID column, keeping the Google row aligned.
                sb.Append(",,,,,,,,");
            }
            // Version, edition and build are joined as version+edition-build. For example, 1.75, A
            // and 3 give 1.75A-3.
            sb.Append(m_userInfo.VelviBex_Ver + m_userInfo.VelviBex_Edition + "-" + m_userInfo.VelviBex_Build + ",");
            if (m_barCode != null)
            {
                // Barcode values take precedence for utility version, country and city. The user
                // info values are used only when the barcode slot is blank.
                if (m_barCode[26].ToString().Trim() != "")
                {
                    sb.Append(m_barCode[26].ToString() + ",");
                }
                else
                {
                    sb.Append(m_userInfo.HiUtil_Ver + ",");
                }
                if (m_barCode[16].ToString().Trim() != "")
                {
                    sb.Append(m_barCode[16].ToString() + ",");
                }
                else
                {
                    sb.Append(m_userInfo.Country + ",");
                }
                if (m_barCode[17].ToString().Trim() != "")
                {
                    sb.Append(m_barCode[17].ToString() + ",");
                }
                else
                {
                    sb.Append(m_userInfo.City + ",");
                }
            }
            else
            {
                sb.Append(m_userInfo.HiUtil_Ver + ",");
                sb.Append(m_userInfo.Country + ",");
                sb.Append(m_userInfo.City + ",");
            }


            // The StringBuilder is written in one piece; StreamWriter.Write(object) writes its
            // ToString result.
            sw.Write(sb);
        }

        //***************************************************
        /// <summary>
        /// Logファイルにテスト情報を保存する
        /// </summary>
        //***************************************************
        public void SaveCSVLog(int iPortNum)
        {

            string strFileName;
            string strFilePath;

            // ** 日付でファイル名を付ける ***
            DateTime dt = System.DateTime.Now;

            //LogDirをチェックし、なければ作成 
            CheckAndCreateDirectory(logDir);

            // One file per day per tester name, e.g. "20240115_ST01" plus the extension. Results
            // from several drives tested that day accumulate in the same file.
            strFileName = String.Format("{0:yyyyMMdd}_{1}", dt, m_userInfo.Tester_Name);
            // Security level decides the format. Below 5 the daily log is compressed binary
            // (.blb); from 5 upward it is a text table (.tab).
            if (SecurityLevel < 5)
            {
                // Binary daily logs use the .blb extension. SaveCSVBinaryLog unpacks the whole
                // file, appends this drive's record and packs it again.
                strFileName += ".blb";

                strFilePath = logDir + "\\" + strFileName;

                // *** Binaryログの保存
                SaveCSVBinaryLog(iPortNum, strFilePath);
            }
            else
            {
                strFileName += ".tab";

                strFilePath = logDir + "\\" + strFileName;

                // *** Textログ保存
                if (bUpdataFlag == 0)
                {
                    // Normal mode appends a new row, and SaveCSVTextLog creates the file with its
                    // header when needed.
                    SaveCSVTextLog(iPortNum, strFilePath);
                }
                else
                {
                    // In update mode the existing row for this drive is rewritten in place instead
                    // of appending a new row. The path built above is not used in that case.
                    UpdataTABFile(iPortNum);
                }
            }
        }

        //***************************************************
        /// <summary>
        /// Googleデータファイルの情報を保存する
        /// </summary>
        //***************************************************
        public void SaveGoogleCSVLog(int iPortNum)
        {

            string strFileName;
            string strFilePath;

            // ** 日付でファイル名を付ける ***
            DateTime dt = System.DateTime.Now;

            //LogDirをチェックし、なければ作成 
            CheckAndCreateDirectory(logDir);

            // The name adds ForGoogle to the tester name, for example 20240115_ST01ForGoogle. The
            // file therefore sits next to the main daily file, and the .tab extension added below
            // makes it match the yyyyMMdd_*.tab patterns searched by UpdataTABFile and
            // CheckBaseTestResult.
            strFileName = String.Format("{0:yyyyMMdd}_{1}", dt, (m_userInfo.Tester_Name + "ForGoogle"));
            // Unlike SaveCSVLog, this method writes text regardless of SecurityLevel or the update
            // flag.
            strFileName += ".tab";

            strFilePath = logDir + "\\" +strFileName;

            // *** Textログ保存
            SaveGoogleCSVTextLog(iPortNum, strFilePath);
        }

        //***************************************************
        /// <summary>
        /// Textファイルをアップデートする
        /// </summary>
        //***************************************************
        private void UpdataTABFile(int iPortNum)
        {
            // Finds the last row whose serial matches the current drive in yesterday's or today's
            // .tab files. It then rewrites that whole file, with the matching row rebuilt from its
            // old columns and the current results.
            string[] AllFiles;
            string AllfilesPath;
            DateTime DateTimeWork;
            // The search starts at yesterday and steps one day forward, so only yesterday's and
            // today's .tab files are considered.
            DateTimeWork = DateTime.Today.AddDays(-1);

            // 本日と前日にあるファイルのみを取得する。
            ArrayList AryAllFiles = new ArrayList();
            // Two passes are made, yesterday first and then today. A match in today's files
            // therefore replaces one from yesterday.
            for (int i = 0; i < 2; i++)
            {
                // The pattern matches every tester's file for that day, for example
                // 20240115_*.tab, not only this tester's file.
                AllfilesPath = String.Format("{0:yyyyMMdd}", DateTimeWork) + "_*.tab";
                AllFiles = Directory.GetFiles(logDir, AllfilesPath);

                // Each entry added is a string array of matching paths, which is why the loop
                // below iterates string[] elements.
                AryAllFiles.Add(AllFiles);

                DateTimeWork = DateTimeWork.AddDays(1);
            }

            //見つかったCSVファイルを検索
            ArrayList alAllFiles = new ArrayList();                // 見つかったFileをすべて取っておく。
            // Receives a copy of the kept data rows of the file that holds the match. The rewrite
            // below writes exactly these rows back.
            ArrayList alTargetLog = new ArrayList();                // 検索対象データを取っておくArray
            StreamReader SR;
            string strStrTemp0;
            string sALine = "";
            string sBLine = "";
            string sCLine = "";
            string sSerial1 = "";
            string sSerial2 = "";
            string[] sWorksplit;
            // The index, among kept data rows, of the matching line. -1 means no match was found,
            // and then no file is written.
            int lTargetIdx = -1;
            int lnsplitcnt = 0;
            bool flgSame = false;

            foreach (string[] sgCSVFiles in AryAllFiles)
            {
                foreach (string s in sgCSVFiles)
                {
                    // The match flag is reset for every file, so each file is judged only on its
                    // own lines.
                    flgSame = false;
                    alAllFiles.Clear();
                    lnsplitcnt = 0;

                    // 見つかったログを全て取る
                    SR = new StreamReader(s, Encoding.Default);

                    // Peek returns -1 at the end of the stream, so the loop visits every line,
                    // including the header line.
                    while (SR.Peek() != -1)
                    {
                        sALine = SR.ReadLine();
                        if (sALine != "")
                        {
                            // Split keeps empty fields, so a blank value still occupies its column
                            // and the fixed column numbers below stay valid.
                            sWorksplit = sALine.Split(',');
                            // Lines with fewer than 8 fields are treated as non-data, so they are
                            // neither matched nor counted. This keeps lnsplitcnt aligned with the
                            // data rows collected in alAllFiles.
                            if (sWorksplit.Length >= 8)
                            {
                                // Field 4 of a text row is the serial number column written by
                                // SaveBarCodeConts01.
                                sSerial1 = sWorksplit[4];    // ReWrite対象となるファイル内部のシリアルを取り出す

                                // 文字格変更
                                if (sSerial1.Length > 7)
                                {
                                    // Serials are compared on their last 8 characters only, so
                                    // prefixes added by different sources do not prevent a match.
                                    // Serials of 7 characters or fewer are compared whole.
                                    sSerial1 = sSerial1.Substring(sSerial1.Length - 8, 8);
                                }
                                // The current drive serial is shortened in the same way. For
                                // example, 0123ABCD99 becomes 23ABCD99 and is compared with the
                                // shortened log serial.
                                sSerial2 = m_hddinfo.SerialNo;       // 今回のHDDのシリアルを取り出す
                                if (sSerial2.Length > 7)
                                {
                                    sSerial2 = sSerial2.Substring(sSerial2.Length - 8, 8);
                                }

                                // When the serial appears more than once, the last matching row in
                                // the last matching file wins, because each later match overwrites
                                // the target.
                                if (sSerial2 == sSerial1)
                                {
                                    flgSame = true;
                                    sBLine = sALine;
                                    // The index counts only the kept data rows before this one.
                                    // The rewrite loop counts the same rows, so the two counts
                                    // line up.
                                    lTargetIdx = lnsplitcnt;
                                    // The path of the matching file is kept, so only that file is
                                    // rewritten. Files without a match are left untouched.
                                    sCLine = s;
                                }
                                // Only qualifying data rows are kept. When the file is rewritten,
                                // blank and short lines, including any header line shorter than 8
                                // fields, are dropped.
                                alAllFiles.Add(sALine);
                                lnsplitcnt++;
                            }
                        }
                    }
                    SR.Close();



                    // 共通項目を持つファイルがあったら、ReWrite対象にする
                    if (flgSame)
                    {
                        // The row list is cloned because alAllFiles is cleared and reused for the
                        // next file scanned.
                        alTargetLog = (ArrayList)alAllFiles.Clone();
                    }
                }
            }

            StringBuilder sb = new StringBuilder();
            strStrTemp0 = "";
            int ilcnt;
            ushort usErrCode = 0;

            // 置き換え対象となるファイルの内容を置き換え
            if (lTargetIdx != -1)
            {
                // Rows are counted again from zero so that the matching index lines up with the
                // rows in alTargetLog.
                lnsplitcnt = 0;
                // The matched file is overwritten completely from the kept rows, so an exception
                // during the rewrite can leave it truncated.
                StreamWriter sw = new StreamWriter(sCLine, false, Encoding.Default);

                // alTargetLog and sCLine both come from the last file containing a match, because
                // both are set only while that file is being scanned. The rows and the path
                // therefore belong together.
                foreach (string s in alTargetLog)
                {
                    if (lTargetIdx == lnsplitcnt)
                    {
                        // The stored matching line is split again. Indexes up to 224 are read from
                        // it, so the matched row must have at least 225 fields; a full row from
                        // SaveCSVTextLog has more.
                        string[] sAsplit = sBLine.Split(',');

                        // The first 20 columns of the old row are kept as written. Column 18 is
                        // filled with the current firmware revision only when it was left empty.
                        for (ilcnt = 0; ilcnt < 20; ilcnt++)
                        {
                            if (ilcnt == 18 && sAsplit[ilcnt] == "")
                            {
                                sw.Write(m_hddinfo.FWRev);
                            }
                            else
                            {
                                sw.Write(sAsplit[ilcnt]);
                            }
                            sw.Write(",");
                        }
                        // Column 15 holds the total result code; its first 3 characters are parsed
                        // as hex. For example, "1A200000H" yields 0x1A2. This value becomes the
                        // leading error code when column 223 is empty.
                        strStrTemp0 = sAsplit[15].Substring(0, 3);
                        // Convert.ToUInt16 in base 16 throws on non-hex text, so column 15 must
                        // begin with three hex digits, as SaveTotalResult writes it.
                        usErrCode = Convert.ToUInt16(strStrTemp0, 16);

                        // An empty column 20 means the old row stopped after the barcode block, so
                        // the measurement blocks are generated now from the current data.
                        // Otherwise columns 20 to 220 are copied unchanged.
                        if (sAsplit[20] == "")
                        {
                            // The regenerated blocks come from this object's current fields, so
                            // the current drive's SMART, event, head-amp and servo data must be
                            // added before the update runs.
                            SaveSMARTData(sw);
                            SaveSelfTestData(sw);
                            SaveEventData01(sw);
                            SaveHeadAmpData(sw);
                            SaveServoData(sw);
                            SaveEventData02(sw);
                            // Columns 209 to 220 of the old row are copied, except column 218,
                            // which receives the current port number.
                            for (ilcnt = 209; ilcnt < 221; ilcnt++)
                            {
                                if (ilcnt == 218)
                                {
                                    sw.Write(iPortNum);
                                }
                                else
                                {
                                    sw.Write(sAsplit[ilcnt]);
                                }
                                sw.Write(",");
                            }
                            // In this branch the test name and option are written fresh, without
                            // the $ history that the other branch appends.
                            sw.Write(m_rsltData.TestName + ",");
                            sw.Write(m_rsltData.ErrCodeOption + ",");
                        }
                        else
                        {
                            for (ilcnt = 20; ilcnt < 221; ilcnt++)
                            {
                                sw.Write(sAsplit[ilcnt] + ",");
                            }

                            sw.Write(sAsplit[221]);

                            // Columns 221 and 222 accumulate history: each update appends "$" plus
                            // the new test name or error option after the existing value.
                            sw.Write("$" + m_rsltData.TestName + ",");	// テスト名称を追記
                            sw.Write(sAsplit[222]);
                            sw.Write("$" + m_rsltData.ErrCodeOption + ",");	// ErrorCodeオプションを追記
                        }
                        // Column 223 holds the error-code history. The new codes are appended
                        // after a "$". When the old column was empty, the code derived from column
                        // 15 is inserted first.
                        sw.Write(sAsplit[223]);
                        if (sAsplit[223] == "")
                        {
                            // The seed code is the three hex digits taken from column 15, for
                            // example 1A2, so the history starts with the earlier result.
                            sw.Write(usErrCode.ToString("X3"));
                        }
                        // The $ separates the earlier history from this run's codes. For example,
                        // 1A2 followed by codes 0x12 and 0x1A5 gives 1A2$012-1A5.
                        sw.Write("$");
                        usErrCode = 0;
                        // The current codes are written as 3-digit hex joined by "-", for example
                        // 0x12 and 0x1A5 become "012-1A5". When there are none, the main L10 code
                        // stands in.
                        if (m_rsltData.ErrCodeList != null && m_rsltData.ErrCodeList.Count > 0)
                        {
                            for (int i = 0; i < m_rsltData.ErrCodeList.Count; i++)
                            {
                                if (i != 0)
                                {
                                    sw.Write("-");
                                }
                                // Casting an object to ushort is an unboxing, so the list must
                                // hold boxed ushort values. Any other boxed type throws here.
                                usErrCode = (ushort)m_rsltData.ErrCodeList[i];
                                sw.Write(usErrCode.ToString("X3"));
                            }
                        }
                        else
                        {
                            // The main L10 code is written as three hex digits, for example 0x5 as
                            // 005. Unlike SaveTheEndOfCSV, this path does not fall back on the
                            // power-on test.
                            sw.Write(m_rsltData.ErrCodeL10_main.ToString("X3"));
                        }
                        // An empty column 224 means the row predates the extended columns, so they
                        // are generated now. Otherwise everything from 224 onward is copied back.
                        if (sAsplit[224] == "")
                        {
                            // The regenerated extended blocks stop after SaveATIHeaderTable, so
                            // the RHE, average-temperature and delta-FH fields are not added to a
                            // row rebuilt on this path.
                            SaveSMARTData01(sw);
                            SaveBarCodeConts03(sw);
                            SaveHeadAmpData02(sw);
                            SaveSMARTData02(sw);
                            SaveServoData02(sw);
                            SaveSumupRDM(sw);
                            SaveATIHeaderTable(sw);
                        }
                        else
                        {
                            // Each copied field is preceded by a comma, because column 223 was
                            // written without one after it.
                            for (ilcnt = 224; ilcnt < sAsplit.Length; ilcnt++)
                            {
                                sw.Write("," + sAsplit[ilcnt]);
                            }
                        }
                        // Ends the rebuilt row. Every other kept row is written back unchanged,
                        // with its original line text.
                        sw.WriteLine("");
                    }
                    else
                    {
                        sw.WriteLine(s.ToString());
                    }
                    lnsplitcnt++;
                }
                sw.Close();
            }
        }

        //***************************************************
        /// <summary>
        /// UtilityでComposeした時のHeader情報を取り込む
        /// </summary>
        //***************************************************
        private void LoadBinHiUtility(FileStream fs, uint uiRev)
        {
            // Rebuilds the barcode, result, user and drive fields from a record composed by the
            // utility. The strings are read strictly in stored order into 36 barcode slots.
            m_barCode = new BarcodeContsClass();
            // The utility header fills a 36-slot barcode list, indexed the same way as the barcode
            // contents used by the text writers. All slots start empty so that unread indexes
            // still ToString safely.
            int isize = 36;	// BarCodeコンツView数
            string strBarCode = "";
            // Slots are filled with empty strings so that any index up to 35 can be read before it
            // is assigned.
            for (int i = 0; i < isize; i++) m_barCode.Add(strBarCode);

            // Bar Code 更新
            m_barCode[26] = blog.ReadStr(fs).Trim(); // バージョン(Ex."V1.00")
            // SWリビジョンを文字列で取得し1.52だったらバージョンをROW5に変更
            if (m_barCode[26].ToString().Substring(0, 4) == "1.52" || m_barCode[26].ToString().Substring(0, 4) == "1.60" || m_barCode[26].ToString().Substring(0, 4) == "1.61")
            {
                // Utility versions beginning 1.52, 1.60 or 1.61 at revision 5 are read as revision
                // 6, which turns on the tester PC name and mechanical serial reads below.
                // Substring(0, 4) needs at least four characters in slot 26, so a shorter version
                // string throws.
                if (uiRev == 5)
                {
                    uiRev = 6;
                }
            }

            // The stored order differs from the slot order. Each ReadStr advances the stream, so
            // moving any of these lines would shift every later string into the wrong slot.
            m_barCode[31] = blog.ReadStr(fs).Trim();							// サブコード(Ex."ASPEN")
            m_barCode[3] = blog.ReadStr(fs).Trim();					// モデル名
            m_barCode[27] = blog.ReadStr(fs).Trim();					// シリアル
            m_barCode[2] = blog.ReadStr(fs).Trim();					// モデル番号
            m_barCode[29] = blog.ReadStr(fs).Trim();					// ドライブパート番号
            m_barCode[28] = blog.ReadStr(fs).Trim();				// Product名
            m_barCode[25] = blog.ReadStr(fs).Trim();						// リビジョン(HDプレートレビジョン)
            m_barCode[22] = blog.ReadStr(fs).Trim();				// Last Operation
            m_barCode[19] = blog.ReadStr(fs).Trim();				// Test Type Code
            m_barCode[21] = blog.ReadStr(fs).Trim();					// Fail Count
            m_barCode[20] = blog.ReadStr(fs).Trim();					// Tester Name
            m_barCode[12] = blog.ReadStr(fs).Trim();					// ロット番号
            m_barCode[30] = blog.ReadStr(fs).Trim();						// MFGDT
            // Slot 23 must hold a time as MM/dd/yyyy HH:mm:ss, because the end of this method
            // parses it into TestStartTime by character positions.
            m_barCode[23] = blog.ReadStr(fs).Trim();				// Start Test Time
            m_barCode[18] = blog.ReadStr(fs).Trim();						// Operation(Ex.“UTD”)
            m_barCode[4] = blog.ReadStr(fs).Trim();					// Tray番号
            m_barCode[5] = blog.ReadStr(fs).Trim();					// 装置ID
            m_barCode[6] = blog.ReadStr(fs).Trim();					// プログラム名
            m_barCode[24] = blog.ReadStr(fs).Trim();						// Variant
            // The host name encoding depends on the revision: fixed 70 chars at revision 0, a
            // length-prefixed Unicode string from revision 4, and a 1-byte skip followed by 120
            // Unicode chars in between.
            if (uiRev == 0)
            {
                m_barCode[7] = blog.ReadCharsToStr(70, fs).Trim();		// ホストコンピュータ名
            }
            else if (uiRev >= 4)
            {
                m_barCode[7] = blog.ReadUniCodeStr(fs).Trim();		// ホストコンピュータ名
            }
            else
            {
                // The byte read first is overwritten by the next assignment; it only advances the
                // stream past one byte.
                m_barCode[7] = blog.ReadByte(fs).ToString();
                m_barCode[7] = blog.ReadUniCodeStr(120, fs).Trim();		// ホストコンピュータ名
            }

            m_barCode[10] = blog.ReadStr(fs).Trim();				// テスト終了日時
            m_barCode[11] = blog.ReadStr(fs).Trim();						// 装置分類
            m_barCode[14] = blog.ReadStr(fs).Trim();				// 作業場
            m_barCode[15] = blog.ReadStr(fs).Trim();					// 作業場
            m_barCode[16] = blog.ReadStr(fs).Trim();				// 国名
            m_barCode[17] = blog.ReadStr(fs).Trim();						// 客先料金番号（DedNum）
            m_barCode[32] = blog.ReadStr(fs).Trim();						// Users

            // The comment and the previous-failure list are read only to advance the stream past
            // them.
            blog.ReadStr(fs);						// コメント
            blog.ReadStr(fs);					// 前Fail原因一覧
            string strTemp = "";
            string[] sUtil = new string[2];
            sUtil[0] = "";//Util Version
            sUtil[1] = "";
            // From revision 4 the customer name follows. Revision 6 adds the tester PC name, which
            // is read and dropped, and slot 34. Revision 7 adds the utility version string.
            if (uiRev >= 4)
            {
                m_barCode[8] = blog.ReadStr(fs).Trim();					// 客先名
                if (uiRev >= 6)
                {
                    blog.ReadUniCodeStr(fs).Trim();			// テスターPC名(Modelによって、PCのHIDかPCの名前を取得しているので・・・・)
                    m_barCode[34] = blog.ReadStr(fs).Trim();					// 靴の正面に取り付けてあるメカSN
                    if (uiRev >= 7)
                    {
                        strTemp = blog.ReadStr(fs).Trim();									// HiUtility Version

                        // The utility version is padded to at least 8 characters before splitting
                        // on "-". A "-" is appended first, so a version without one still gives
                        // an empty build part.
                        strTemp = strTemp.PadRight(8, ' ');
                        // For example, 1.75A-3 is padded to 8 as 1.75A-3 plus a space. With the
                        // extra dash it splits into 1.75A, 3 plus a space, and an empty third part
                        // that is not used.
                        sUtil = (strTemp + "-").Split('-');
                    }
                }
                else
                {
                    blog.ReadStr(fs).Trim();			// テスターPC名(Modelによって、PCのHIDかPCの名前を取得しているので・・・・)
                }
            }

            // 結果表で使うNGコードの設定
            m_rsltData.Test_Result = m_barCode[19].ToString();               // テスト結果
            // Slot 19 supplies both the result and its message text.
            m_rsltData.ErrCodeL10_Message = m_barCode[19].ToString();        // テスト結果文言
            if (m_barCode[22].ToString().Trim() == "")
            {
                m_rsltData.ErrCodeL10_main = 0;				// エラーコード
            }
            else
            {
                // Both code fields are stored as hex text, so "1A2" converts to 0x1A2. A non-hex
                // value throws here.
                m_rsltData.ErrCodeL10_main = Convert.ToInt32(m_barCode[22].ToString(), 16);				// エラーコード
            }
            if (m_barCode[21].ToString().Trim() == "")
            {
                m_rsltData.ErrCode = 0;				// エラーコード
            }
            else
            {
                // Slot 21 is parsed as hex into ErrCode in the same way, and an empty slot gives
                // 0.
                m_rsltData.ErrCode = Convert.ToInt32(m_barCode[21].ToString(), 16);				// エラーコード
            }

            // The start time is expected as "MM/dd/yyyy HH:mm:ss" in slot 23. For example,
            // "01/15/2024 13:05:09" takes month 0-2, day 3-5, year 6-10, hour 11-13, minute 14-16,
            // second 17-19.
            int iMon = Convert.ToInt32(m_barCode[23].ToString().Substring(0, 2));
            int iDay = Convert.ToInt32(m_barCode[23].ToString().Substring(3, 2));
            int iYear = Convert.ToInt32(m_barCode[23].ToString().Substring(6, 4));
            int iHour = Convert.ToInt32(m_barCode[23].ToString().Substring(11, 2));
            int iMin = Convert.ToInt32(m_barCode[23].ToString().Substring(14, 2));
            int iSec = Convert.ToInt32(m_barCode[23].ToString().Substring(17, 2));
            // A part out of range, such as month 13, makes the DateTime constructor throw. A slot
            // shorter than 19 characters already throws at Substring.
            m_rsltData.TestStartTime = new DateTime(iYear, iMon, iDay, iHour, iMin, iSec);
            // ユーザー情報 HiUtility

            sUtil[0] = sUtil[0].PadRight(5, ' ');
            sUtil[1] = sUtil[1].PadRight(1, ' ');
            // When the utility version was absent, both parts become spaces, so the version is 4
            // spaces and the edition a single space.
            m_userInfo.VelviBex_Ver = sUtil[0].Substring(0, sUtil[0].Length - 1);
            // The last character of the padded first part is the edition. For example, 1.75A gives
            // version 1.75 and edition A.
            m_userInfo.VelviBex_Edition = sUtil[0].Substring(sUtil[0].Length - 1);
            // The build keeps any trailing space from the padding, for example 3 plus a space.
            // SaveUserinfo writes it as it stands.
            m_userInfo.VelviBex_Build = sUtil[1];
            m_userInfo.HiUtil_Ver = m_barCode[26].ToString();
            m_userInfo.User_Name = m_barCode[32].ToString();                // Login ID
            m_userInfo.Location = m_barCode[15].ToString();                 // Areaname
            m_userInfo.Customer_Name = m_barCode[14].ToString();            // 作業場名
            m_userInfo.Country = m_barCode[16].ToString();
            m_userInfo.City = m_barCode[17].ToString();
            m_userInfo.VelviBex_UserName = m_barCode[32].ToString();          // ID
            m_userInfo.Failedat = m_barCode[18].ToString();					// ステップID
            // Drive identity is taken from the barcode, because utility-composed records carry no
            // drive-info block.
            m_hddinfo.MfgDate = m_barCode[30].ToString();
            m_hddinfo.PartNumber = m_barCode[29].ToString();
            m_hddinfo.SerialNo = m_barCode[27].ToString();
            m_hddinfo.ModelName = m_barCode[3].ToString();
        }

        //***************************************************
        /// <summary>
        /// HDDinfoの情報を取り込む
        /// </summary>
        //***************************************************
        private void SaveHDDInfo(StreamWriter sw)
        {
            // Writes columns 18 and 19: the firmware revision, then the manufacture date
            // reformatted by the same rules as in SaveItemForGoogleCSV.
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            sb.Append(m_hddinfo.FWRev + ",");
            string strMfgDate = "";
            if (m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_OSPREY ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOPHELTEngA01 ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOPlutoEngB01 ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOTestanosaEngC01 ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOCards7EngA01X ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_11JO_SHIJO_Eversole ||
                m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_11JO_MIJO_Coffinberry)
            {
                //OSPREYならHDDINFOの情報から使う。
                if (m_hddinfo.MfgDate != "")
                {
                    // Characters 3-6 and then 0-1 are taken, so in this group a non-empty MfgDate
                    // shorter than 7 characters throws.
                    strMfgDate += m_hddinfo.MfgDate.ToString().Substring(3, 4);
                    strMfgDate += m_hddinfo.MfgDate.ToString().Substring(0, 2);//月
                    strMfgDate += "W";
                }
            }
            else
            {
                // This guard protects the Substring(6, 4) call below. A shorter value makes the
                // method try the barcode date instead.
                if (m_hddinfo.MfgDate.Length > 9)
                {
                    if (m_hddinfo.MfgDate != "          ")
                    {
                        strMfgDate += m_hddinfo.MfgDate.ToString().Substring(6, 4);
                        strMfgDate += m_hddinfo.MfgDate.ToString().Substring(0, 2);//月
                        strMfgDate += m_hddinfo.MfgDate.ToString().Substring(3, 2);//日
                        strMfgDate += "T";
                    }
                }
                else
                {
                    //OSPREY以外の一般はBARCODEンからとる
                    if (m_barCode != null)
                    {
                        if (m_barCode[30].ToString().Length > 9)
                        {
                            strMfgDate += m_barCode[30].ToString().Substring(6, 4);
                            strMfgDate += m_barCode[30].ToString().Substring(0, 2);//月
                            strMfgDate += m_barCode[30].ToString().Substring(3, 2);//日
                            strMfgDate += "T";
                        }
                    }
                }
            }
            sb.Append(strMfgDate + ",");
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// HDDinfoの情報をバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinHDDInfo(FileStream fs)
        {
            // 物理面数
            blog.WriteUInt32(m_hddinfo.ziData.uiNumPhyHd, fs);

            // ファームリビジョン
            blog.WriteStrToChars(m_hddinfo.FWRev, 10, fs);
            // MFGDT
            blog.WriteStrToChars(m_hddinfo.MfgDate, 10, fs);
            // ロングLBA数
            blog.WriteUInt64(m_hddinfo.MaxLBA, fs);
            // モデルの種類
            blog.WriteUInt32((uint)m_hddinfo.ModelType, fs);
            // 製品の種別
            blog.WriteUInt32((uint)m_hddinfo.ProductType, fs);
            // HDDプレートパート番号
            blog.WriteStrToChars(m_hddinfo.PartNumber, 15, fs);
            // ドライブモデル名
            blog.WriteStrToChars(m_hddinfo.ModelName, 40, fs);
            // シリアルナンバー
            blog.WriteStrToChars(m_hddinfo.SerialNo, 20, fs);
        }
        //***************************************************
        /// <summary>
        /// HDDinfoの情報を取り込む
        /// </summary>
        //***************************************************
        private void LoadBinHDDInfo(FileStream fs, uint uiRev)
        {
            // 物理面数
            m_hddinfo.ziData.uiNumPhyHd = blog.ReadUInt32(fs);
            // ファームリビジョン"
            m_hddinfo.FWRev = blog.ReadCharsToStr(10, fs);
            // MFGDT
            m_hddinfo.MfgDate = blog.ReadCharsToStr(10, fs);
            // Revision 0 files carry only head count, firmware and date. The remaining fields get
            // fixed defaults, and the part number is taken from barcode slot 29, which must
            // already have been loaded.
            if (uiRev < 1)
            {
                // With MaxLBA set to 1, SaveEventData02 puts an event at LBA 0 in zone 0 and one
                // at LBA 1 in zone 4. Larger LBAs exceed 100 percent and fall in no zone.
                m_hddinfo.MaxLBA = 1;
                m_hddinfo.ProductType = (int)HicProductCodeDefine.PRODUCT_MEKA_GC_LITE;
                m_hddinfo.PartNumber = m_barCode[29].ToString();
            }
            else
            {
                // ロングLBA数
                m_hddinfo.MaxLBA = blog.ReadUInt64(fs);
                // モデルの種類
                m_hddinfo.ModelType = (int)blog.ReadUInt32(fs);
                // 製品の種別
                m_hddinfo.ProductType = (int)blog.ReadUInt32(fs);
                // HDDプレートパート番号
                m_hddinfo.PartNumber = blog.ReadCharsToStr(15, fs);
                // A revision 1 file ends here, so the model name and serial keep the values taken
                // from the barcode block read earlier.
                if (uiRev >= 2)
                {
                    // The model name field widened from 20 to 40 characters at revision 6. Reading
                    // the wrong width would misalign every later field.
                    if (uiRev >= 6)
                    {
                        // ドライブモデル名
                        m_hddinfo.ModelName = blog.ReadCharsToStr(40, fs);
                    }
                    else
                    {
                        m_hddinfo.ModelName = blog.ReadCharsToStr(20, fs);
                    }
                    // シリアルナンバー
                    m_hddinfo.SerialNo = blog.ReadCharsToStr(20, fs);
                }
            }
        }
        //***************************************************
        /// <summary>
        /// 合計結果情報の情報を取得
        /// </summary>
        //***************************************************
        private void SaveTotalResult(StreamWriter sw)
        {
            string strWork;
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            if (m_rsltData.ErrCodeL10_sub != "" && m_rsltData.ErrCodeL10_sub != null)
            {
                // The total result is the main code as 3 hex digits followed by the sub code, or
                // by "00000" when there is none. For example, main 0x1A2 without a sub code gives
                // "1A200000H".
                strWork = m_rsltData.ErrCodeL10_main.ToString("X3") + m_rsltData.ErrCodeL10_sub;
            }
            else
            {
                // X3 sets only a minimum width, and Substring keeps the first three digits. For
                // example, 0x1A23 gives 1A2, and with the padding it becomes 1A200000.
                strWork = m_rsltData.ErrCodeL10_main.ToString("X3").Substring(0, 3) + "00000";
            }
            sb.Append(strWork + "H,");
            sb.Append(m_rsltData.ErrCodeL10_Message + ",");
            // For this product and model pair, the third column holds the true firmware revision
            // instead of the Evvenia result.
            if (m_hddinfo.ProductType == (int)HicProductCodeDefine.PRODUCT_MEKA_GC_LITE && m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_GiggleB)
            {
                sb.Append(m_hddinfo.TrueFWRev + ",");
            }
            else
            {
                if (m_EvveniaDump != null)
                {
                    // The Evvenia result byte is printed as a decimal number.
                    sb.Append(EvveniaRslt + ",");
                }
                else
                {
                    // An empty third column keeps the column count fixed when no dump was added.
                    sb.Append(",");
                }
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// 合計結果情報の情報をバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinTotalResult(FileStream fs)
        {
            //ErrorCode			//変換して保存
            blog.WriteUInt32((uint)m_rsltData.ErrCodeL10_main, fs);
            //ErrorCode str		//変換して保存
            blog.WriteStrToChars(m_rsltData.ErrCodeL10_Message, 40, fs);

            // ここからは最新のinfoファイルに無い項目
            // TrueVFWRev
            blog.WriteStrToChars(m_hddinfo.TrueFWRev, 8, fs);

            // One byte is written in both branches, with 0 for no dump. Together with the
            // 8-character TrueFWRev above, this matches the layout that readers expect from
            // revision 12.
            if (m_EvveniaDump != null)
            {
                blog.WriteByte(EvveniaRslt, fs);//EvveniaResult
            }
            else
            {
                blog.WriteByte(0, fs);//EvveniaResult
            }
            // The sub code is stored in 10 characters, and LoadBinTotalResult reads it back from
            // revision 1.
            blog.WriteStrToChars(m_rsltData.ErrCodeL10_sub, 10, fs);

            //開始日時
            blog.WriteDateTime(m_rsltData.TestStartTime, fs);

            //終了日時
            blog.WriteDateTime(m_rsltData.TestEndTime, fs);
        }
        //***************************************************
        /// <summary>
        /// 合計結果情報の情報をバイナリで取得
        /// </summary>
        //***************************************************
        private void LoadBinTotalResult(FileStream fs, uint uiRev)
        {
            // A new ResultStruct is created, so fields not stored in this block, such as the test
            // name and error list, are filled by later blocks or keep their defaults.
            m_rsltData = new ResultStruct();
            m_rsltData.ErrCodeL10_main = (int)blog.ReadUInt32(fs);
            m_rsltData.ErrCodeL10_Message = blog.ReadCharsToStr(40, fs);
            // From revision 11, the 4-byte raw error code slot was replaced by the 8-char true
            // firmware revision. From revision 12 a 1-byte Evvenia result follows.
            if (uiRev >= 11)
            {
                m_hddinfo.TrueFWRev = blog.ReadCharsToStr(8, fs);
                if (uiRev >= 12)
                {
                    EvveniaRslt = blog.ReadByte(fs);
                }
            }
            else
            {
                m_rsltData.ErrCode = (int)blog.ReadUInt32(fs);
            }
            // For MEKA
            if (uiRev < 1)
            {
                // Revision 0 files have no sub code, so "00000" is used, matching the padding
                // SaveTotalResult writes when no sub code exists.
                m_rsltData.ErrCodeL10_sub = "00000";
            }
            else
            {
                m_rsltData.ErrCodeL10_sub = blog.ReadCharsToStr(10, fs);
                //開始日時
                if (uiRev >= 2)
                {
                    // Revision 1 files carry no times, so TestStartTime keeps the value from the
                    // new ResultStruct.
                    m_rsltData.TestStartTime = blog.ReadDateTime(fs);

                    //終了日時
                    m_rsltData.TestEndTime = blog.ReadDateTime(fs);
                }
            }
        }
        //***************************************************
        /// <summary>
        /// SMARTの情報を取り込む
        /// </summary>
        //***************************************************
        private void SaveSMARTData(StreamWriter sw)
        {
            int i;
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;

            // Writes columns 20 to 37. The populated branch gives 15 numeric fields and 3 hex
            // fields, and so does the placeholder.
            if (m_stSMCSV != null)
            {
                sb.Append(m_stSMCSV.PowerOnHour.ToString() + ",");
                sb.Append(m_stSMCSV.HeadLoadHour.ToString() + ",");
                sb.Append(m_stSMCSV.SpinUpHour.ToString() + ",");
                sb.Append(m_stSMCSV.PowerCycle.ToString() + ",");
                sb.Append(m_stSMCSV.StartStop.ToString() + ",");
                sb.Append(m_stSMCSV.LoadUnload.ToString() + ",");
                sb.Append(m_stSMCSV.LoadRetruct.ToString() + ",");
                sb.Append(m_stSMCSV.PowerOnRetry.ToString() + ",");
                sb.Append(m_stSMCSV.Emergency.ToString() + ",");
                sb.Append(m_stSMCSV.TorqueAmp.ToString() + ",");
                sb.Append(m_stSMCSV.PushOuter.ToString() + ",");
                sb.Append(m_stSMCSV.CRCError.ToString() + ",");
                sb.Append(m_stSMCSV.GSense.ToString() + ",");
                // The highest temperature is cast to Int16 so that a stored two's-complement value
                // prints as a negative number, e.g. 0xFFF6 prints as -10.
                sb.Append(((Int16)m_stSMCSV.TempHighest).ToString() + ",");
                // For these model types the lowest-temperature column is left empty, though the
                // separator is still written so later columns stay aligned.
                if (m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_OSPREY ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOPHELTEngA01 ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOPlutoEngB01 ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOTestanosaEngC01 ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOCards7EngA01X ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_11JO_SHIJO_Eversole ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_11JO_MIJO_Coffinberry)
                {
                    sb.Append(",");
                }
                else
                {
                    sb.Append(((Int16)m_stSMCSV.TempLowest).ToString() + ",");
                }
                // for Z-Family
                for (i = 0; i < m_stSMCSV.AttributeID.Length; i++)
                {
                    sb.Append(m_stSMCSV.AttributeID[i].ToString("X2"));
                }
                sb.Append("H,");
                for (i = 0; i < m_stSMCSV.AttributeCur.Length; i++)
                {
                    // The current and worst values follow in the same hex form, each array as one
                    // field closed by H.
                    sb.Append(m_stSMCSV.AttributeCur[i].ToString("X2"));
                }
                sb.Append("H,");
                for (i = 0; i < m_stSMCSV.AttributeWst.Length; i++)
                {
                    sb.Append(m_stSMCSV.AttributeWst[i].ToString("X2"));
                }
                sb.Append("H,");
            }
            else
            {
                // Without SMART data, 15 zero fields plus three 10-byte hex placeholders keep the
                // column count equal to the populated branch.
                for (i = 0; i < 15; i++)
                {
                    sb.Append("0,");
                }
                for (i = 0; i < 3; i++)
                {
                    sb.Append("00000000000000000000H,");
                }
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// SMARTの情報をバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinSMARTData(FileStream fs)
        {
            // Order and widths must match LoadBinSMARTData: seven UInt64, four UInt16, two UInt64,
            // two UInt16 temperatures, six UInt64, then the three attribute arrays. The zero
            // branch writes the same run, 162 bytes with three 10-byte arrays.
            if (m_stSMCSV != null)
            {
                blog.WriteUInt64(m_stSMCSV.PowerOnHour, fs);
                blog.WriteUInt64(m_stSMCSV.HeadLoadHour, fs);
                blog.WriteUInt64(m_stSMCSV.SpinUpHour, fs);
                blog.WriteUInt64(m_stSMCSV.PowerCycle, fs);
                blog.WriteUInt64(m_stSMCSV.StartStop, fs);
                blog.WriteUInt64(m_stSMCSV.LoadUnload, fs);
                blog.WriteUInt64(m_stSMCSV.LoadRetruct, fs);
                blog.WriteUInt16(m_stSMCSV.PowerOnRetry, fs);
                blog.WriteUInt16(m_stSMCSV.Emergency, fs);
                blog.WriteUInt16(m_stSMCSV.TorqueAmp, fs);
                blog.WriteUInt16(m_stSMCSV.PushOuter, fs);
                blog.WriteUInt64(m_stSMCSV.CRCError, fs);
                blog.WriteUInt64(m_stSMCSV.GSense, fs);
                blog.WriteUInt16(m_stSMCSV.TempHighest, fs);
                blog.WriteUInt16(m_stSMCSV.TempLowest, fs);
                blog.WriteUInt64(m_stSMCSV.RRO_C_ERP, fs);
                blog.WriteUInt64(m_stSMCSV.RecoverableRDCnt, fs);
                blog.WriteUInt64(m_stSMCSV.UnRecoverableRDCnt, fs);
                blog.WriteUInt64(m_stSMCSV.RecoverableWTCnt, fs);
                blog.WriteUInt64(m_stSMCSV.UnRecoverableWTCnt, fs);
                blog.WriteUInt64(m_stSMCSV.FFSWorkCount, fs);

                // for internal check
                for (int i = 0; i < m_stSMCSV.AttributeID.Length; i++)
                {
                    // Each array is written at its actual length, but the reader always takes 10
                    // bytes per array, so each array must hold exactly 10 entries to keep the
                    // stream aligned.
                    blog.WriteByte(m_stSMCSV.AttributeID[i], fs);
                }
                for (int i = 0; i < m_stSMCSV.AttributeCur.Length; i++)
                {
                    blog.WriteByte(m_stSMCSV.AttributeCur[i], fs);
                }
                for (int i = 0; i < m_stSMCSV.AttributeWst.Length; i++)
                {
                    blog.WriteByte(m_stSMCSV.AttributeWst[i], fs);
                }
            }
            else
            {
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt16(0, fs);
                blog.WriteUInt16(0, fs);
                blog.WriteUInt16(0, fs);
                blog.WriteUInt16(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt16(0, fs);
                blog.WriteUInt16(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                for (int i = 0; i < 3; i++)
                {
                    blog.WriteBytes(0, 10, fs);
                }
            }
        }
        //***************************************************
        /// <summary>
        /// SMARTの情報をバイナリで取得
        /// </summary>
        //***************************************************
        private void LoadBinSMARTData(FileStream fs, uint uiRev)
        {
            // The three attribute arrays are fixed at 10 bytes, matching the 10-byte zero runs
            // SaveBinSMARTData writes when no SMART data exists.
            m_stSMCSV = new SMARTAttrCSVData();
            m_stSMCSV.AttributeID = new byte[10];
            m_stSMCSV.AttributeCur = new byte[10];
            m_stSMCSV.AttributeWst = new byte[10];

            // The first 16 fields are read in the order SaveBinSMARTData writes them, in every
            // revision.
            m_stSMCSV.PowerOnHour = blog.ReadUInt64(fs);
            m_stSMCSV.HeadLoadHour = blog.ReadUInt64(fs);
            m_stSMCSV.SpinUpHour = blog.ReadUInt64(fs);
            m_stSMCSV.PowerCycle = blog.ReadUInt64(fs);
            m_stSMCSV.StartStop = blog.ReadUInt64(fs);
            m_stSMCSV.LoadUnload = blog.ReadUInt64(fs);
            m_stSMCSV.LoadRetruct = blog.ReadUInt64(fs);
            m_stSMCSV.PowerOnRetry = blog.ReadUInt16(fs);
            m_stSMCSV.Emergency = blog.ReadUInt16(fs);
            m_stSMCSV.TorqueAmp = blog.ReadUInt16(fs);
            m_stSMCSV.PushOuter = blog.ReadUInt16(fs);
            m_stSMCSV.CRCError = blog.ReadUInt64(fs);
            m_stSMCSV.GSense = blog.ReadUInt64(fs);
            m_stSMCSV.TempHighest = blog.ReadUInt16(fs);
            m_stSMCSV.TempLowest = blog.ReadUInt16(fs);
            m_stSMCSV.RRO_C_ERP = blog.ReadUInt64(fs);
            // The read/write error counters exist only from revision 10, and the work count only
            // from revision 12. Older files leave them at their default values.
            if (uiRev >= 10)
            {
                m_stSMCSV.RecoverableRDCnt = blog.ReadUInt64(fs);
                m_stSMCSV.UnRecoverableRDCnt = blog.ReadUInt64(fs);
                m_stSMCSV.RecoverableWTCnt = blog.ReadUInt64(fs);
                m_stSMCSV.UnRecoverableWTCnt = blog.ReadUInt64(fs);
            }
            if (uiRev >= 12)
            {
                m_stSMCSV.FFSWorkCount = blog.ReadUInt64(fs);
            }
            // for internal check
            for (int i = 0; i < m_stSMCSV.AttributeID.Length; i++)
            {
                m_stSMCSV.AttributeID[i] = blog.ReadByte(fs);
            }
            for (int i = 0; i < m_stSMCSV.AttributeCur.Length; i++)
            {
                m_stSMCSV.AttributeCur[i] = blog.ReadByte(fs);
            }
            for (int i = 0; i < m_stSMCSV.AttributeWst.Length; i++)
            {
                m_stSMCSV.AttributeWst[i] = blog.ReadByte(fs);
            }
        }
        //***************************************************
        /// <summary>
        /// SMARTの情報を取り込む02
        /// </summary>
        //***************************************************
        private void SaveSMARTData02(StreamWriter sw)
        {
            // Writes one field, column 231, with the work count after its leading comma.
            StringBuilder sb = new StringBuilder();


            sb.Length = 0;
            sb.Append(",");

            if (m_stSMCSV != null)
            {

                sb.Append(m_stSMCSV.FFSWorkCount.ToString());

            }
            else
            {
                sb.Append("0");
            }

            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// SMART Self Testの情報を取り込む
        /// </summary>
        //***************************************************
        private void SaveSelfTestData(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;

            // Writes columns 38 to 42; both branches produce five fields.
            if (m_stSelfTestCSV != null)
            {
                sb.Append(m_stSelfTestCSV.DST_MSG + ",");
                sb.Append(m_stSelfTestCSV.DST_STAT.ToString() + ",");
                sb.Append(m_stSelfTestCSV.DST_SEG.ToString() + ",");
                sb.Append(m_stSelfTestCSV.DST_POH.ToString() + ",");
                // The LBA is printed as at least eight hex digits, for example 0x1F4 as 000001F4.
                // The placeholder has the same width.
                sb.Append(m_stSelfTestCSV.DST_LBA.ToString("X8") + ",");
            }
            else
            {
                sb.Append("0,");
                sb.Append("0,");
                sb.Append("0,");
                sb.Append("0,");
                sb.Append("00000000,");
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// SMART Self Testの情報をバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinSelfTestData(FileStream fs)
        {
            // A 40-character message, a UInt16 status and three UInt64 values make 66 bytes in
            // either branch. This matches the 66 added to the provisional size.
            if (m_stSelfTestCSV != null)
            {
                blog.WriteStrToChars(m_stSelfTestCSV.DST_MSG, 40, fs);
                blog.WriteUInt16(m_stSelfTestCSV.DST_STAT, fs);
                blog.WriteUInt64(m_stSelfTestCSV.DST_SEG, fs);
                blog.WriteUInt64(m_stSelfTestCSV.DST_POH, fs);
                blog.WriteUInt64(m_stSelfTestCSV.DST_LBA, fs);
            }
            else
            {
                blog.WriteBytes(0, 40, fs);
                blog.WriteUInt16(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
            }
        }
        //***************************************************
        /// <summary>
        /// SMART Self Testの情報をバイナリで取得
        /// </summary>
        //***************************************************
        private void LoadBinSelfTestData(FileStream fs, uint uiRev)
        {
            // This block has no revision test, so every revision uses the same 66-byte layout.
            m_stSelfTestCSV = new SMARTSelfTestLogCSVData();

            m_stSelfTestCSV.DST_MSG = blog.ReadCharsToStr(40, fs);
            m_stSelfTestCSV.DST_STAT = blog.ReadUInt16(fs);
            m_stSelfTestCSV.DST_SEG = blog.ReadUInt64(fs);
            m_stSelfTestCSV.DST_POH = blog.ReadUInt64(fs);
            m_stSelfTestCSV.DST_LBA = blog.ReadUInt64(fs);
        }
        //***************************************************
        /// <summary>
        /// 欠陥情報の情報をバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinDefectData(FileStream fs)
        {
            // Two UInt32 counts, P-list then G-list, make 8 bytes in either branch. This matches
            // the 8 in the provisional size.
            if (m_DefectDataCSV != null)
            {
                blog.WriteUInt32(m_DefectDataCSV.PLIST_COUNT, fs);
                blog.WriteUInt32(m_DefectDataCSV.GLIST_COUNT, fs);
            }
            else
            {
                blog.WriteUInt32(0, fs);
                blog.WriteUInt32(0, fs);
            }
        }
        //***************************************************
        /// <summary>
        /// Defect情報をバイナリで取得
        /// </summary>
        //***************************************************
        private void LoadBinDefectData(FileStream fs, uint uiRev)
        {
            // A new object replaces any defect data added before decoding.
            m_DefectDataCSV = new DEFECTDATALogCSVData();

            // Defect-list counts exist from revision 9; older files report zero for both.
            if (uiRev >= 9)
            {
                m_DefectDataCSV.PLIST_COUNT = blog.ReadUInt32(fs);
                m_DefectDataCSV.GLIST_COUNT = blog.ReadUInt32(fs);
            }
            else
            {
                m_DefectDataCSV.PLIST_COUNT = 0;
                m_DefectDataCSV.GLIST_COUNT = 0;
            }
        }
        //***************************************************
        /// <summary>
        /// Event情報の情報を取り込む
        /// </summary>
        //***************************************************
        private void SaveEventData01(StreamWriter sw)
        {
            // Counters are indexed by head and by flag 0-16. The filter below admits flags 0-15
            // only, so column 16 stays zero.
            long[,] lEvtLogCnt = new long[m_hddinfo.ziData.uiNumPhyHd, 17];
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;

            // Writes columns 43 to 58 as 16 counts. With no heads or no event list, all of them
            // are zero.
            if (m_hddinfo.ziData.uiNumPhyHd > 0)
            {
                if (m_alEvtLogSCodeList != null)
                {
                    // 内周外周件数算出
                    for (int i = 0; i < m_alEvtLogSCodeList.Count; i++)
                    {
                        CHSRecord employee = (CHSRecord)m_alEvtLogSCodeList[i];
                        // Records with an out-of-range flag or head are ignored instead of
                        // indexing past the array. The 255 check is already covered by the flag <
                        // 16 test.
                        if (employee.btFlg < 16 && employee.btHd < m_hddinfo.ziData.uiNumPhyHd && employee.btFlg != 255)
                        {
                            // Counts per head and flag. For example, a record with head 1 and flag
                            // 3 adds one to lEvtLogCnt[1, 3].
                            lEvtLogCnt[employee.btHd, employee.btFlg]++;
                        }
                    }
                    long lSum1 = 0;
                    long lSum2 = 0;
                    long lSum3 = 0;
                    long lSum4 = 0;
                    long lSum5 = 0;
                    long lSum6 = 0;
                    long lSum7 = 0;
                    long lSum8 = 0;
                    long lSum9 = 0;
                    long lSum10 = 0;
                    long lSum11 = 0;
                    long lSum12 = 0;
                    long lSum13 = 0;
                    long lSum14 = 0;
                    long lSum15 = 0;
                    long lSum16 = 0;
                    // Flag 0 is never summed, so the 16 output columns correspond to flags 1 to
                    // 16.
                    for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                    {
                        lSum1 += lEvtLogCnt[iLoop, 1];
                        lSum2 += lEvtLogCnt[iLoop, 2];
                        lSum3 += lEvtLogCnt[iLoop, 3];
                        lSum4 += lEvtLogCnt[iLoop, 4];
                        lSum5 += lEvtLogCnt[iLoop, 5];
                        lSum6 += lEvtLogCnt[iLoop, 6];
                        lSum7 += lEvtLogCnt[iLoop, 7];
                        lSum8 += lEvtLogCnt[iLoop, 8];
                        lSum9 += lEvtLogCnt[iLoop, 9];
                        lSum10 += lEvtLogCnt[iLoop, 10];
                        lSum11 += lEvtLogCnt[iLoop, 11];
                        lSum12 += lEvtLogCnt[iLoop, 12];
                        lSum13 += lEvtLogCnt[iLoop, 13];
                        lSum14 += lEvtLogCnt[iLoop, 14];
                        lSum15 += lEvtLogCnt[iLoop, 15];
                        lSum16 += lEvtLogCnt[iLoop, 16];
                    }
                    // For these product types, columns 7 to 12 carry defect-list counts and SMART
                    // read/write error counts instead of event counts. This requires
                    // m_DefectDataCSV and m_stSMCSV to be set.
                    if (m_hddinfo.ProductType == (int)HicProductCodeDefine.PRODUCT_MEKA_GC_DISK ||
                        m_hddinfo.ProductType == (int)HicProductCodeDefine.PRODUCT_MEKA_G5_DISK)
                    {
                        lSum7 = m_DefectDataCSV.GLIST_COUNT;
                        lSum8 = m_DefectDataCSV.PLIST_COUNT;
                        lSum9 = (long)m_stSMCSV.RecoverableRDCnt;
                        lSum10 = (long)m_stSMCSV.UnRecoverableRDCnt;
                        lSum11 = (long)m_stSMCSV.RecoverableWTCnt;
                        lSum12 = (long)m_stSMCSV.UnRecoverableWTCnt;
                    }
                    sb.Append(lSum1.ToString() + ",");
                    sb.Append(lSum2.ToString() + ",");
                    sb.Append(lSum3.ToString() + ",");
                    sb.Append(lSum4.ToString() + ",");
                    sb.Append(lSum5.ToString() + ",");
                    sb.Append(lSum6.ToString() + ",");
                    sb.Append(lSum7.ToString() + ",");	// 20080811 G-List Count
                    sb.Append(lSum8.ToString() + ",");	// 20080811 P-List Count
                    sb.Append(lSum9.ToString() + ",");	// 20080821 Recoverable Read Error Count
                    sb.Append(lSum10.ToString() + ",");	// 20080821 UnRecoverable Read Error Count
                    sb.Append(lSum11.ToString() + ",");	// 20080821 Recoverable Write Error Count
                    sb.Append(lSum12.ToString() + ",");	// 20080821 UnRecoverable Write Error Count
                    sb.Append(lSum13.ToString() + ",");
                    sb.Append(lSum14.ToString() + ",");
                    sb.Append(lSum15.ToString() + ",");
                    sb.Append(lSum16.ToString() + ",");
                }
                else
                {
                    for (int i = 0; i < 16; i++)
                    {
                        sb.Append("0,");
                    }
                }
            }
            else
            {
                // With a head count of 0, the counter array above has zero rows, which C# allows,
                // and only zeros are written.
                for (int i = 0; i < 16; i++)
                {
                    sb.Append("0,");
                }
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// Event情報の情報をバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinEventData01(FileStream fs)
        {
            // A null list writes only a zero count, so LoadBinEventData01 returns an empty list
            // rather than null.
            if (m_alEvtLogSCodeList != null)
            {
                // リスト数
                blog.WriteUInt32((uint)m_alEvtLogSCodeList.Count, fs);

                // GList領域書く
                for (int i = 0; i < m_alEvtLogSCodeList.Count; i++)
                {
                    CHSRecord employee = (CHSRecord)m_alEvtLogSCodeList[i];

                    blog.WriteByte(employee.btFlg, fs);
                    blog.WriteUInt64(employee.ulLBA, fs);
                    blog.WriteUInt64(employee.ulCyl, fs);
                    blog.WriteByte(employee.btHd, fs);
                    blog.WriteUInt32(employee.uiSct, fs);
                }
            }
            else
            {
                // リスト数
                blog.WriteUInt32(0, fs);
            }
        }

        private void LoadBinEventData01(FileStream fs, uint uiRev)
        {
            // The list is replaced on every decode, in every revision.
            m_alEvtLogSCodeList = new ArrayList();

            // The count prefix drives the loop, so a corrupt count reads far past the record.
            uint uiLineNum = blog.ReadUInt32(fs);
            for (int i = 0; i < uiLineNum; i++)
            {
                CHSRecord employee = new CHSRecord();
                employee.btFlg = blog.ReadByte(fs);
                employee.ulLBA = blog.ReadUInt64(fs);
                employee.ulCyl = blog.ReadUInt64(fs);
                employee.btHd = blog.ReadByte(fs);
                employee.uiSct = blog.ReadUInt32(fs);

                m_alEvtLogSCodeList.Add(employee);
            }
        }

        //***************************************************
        /// <summary>
        /// ヘッドアンプデータを取り込む
        /// </summary>
        //***************************************************
        private void SaveHeadAmpData(StreamWriter sw)
        {
            int i;
            string strWork;
            StringBuilder strWorkMFG = new StringBuilder();
            StringBuilder strWorkIni = new StringBuilder();
            strWorkMFG.Length = 0;
            strWorkIni.Length = 0;

            // Writes columns 59 and 60: the current values, then the initial values, each as 40
            // hex digits plus H when there are 10 or fewer heads.
            if (m_headamp != null)
            {
                if (m_headamp.m_iHdAmp != null)
                {
                    // The current and initial amplifier arrays are read in the same index range,
                    // so m_iHdAmpIni must be at least as long as m_iHdAmp.
                    for (i = 0; i < m_headamp.m_iHdAmp.Length; i++)
                    {
                        // For example, current values 0x12 and 0x3 on two heads give 00120003
                        // followed by 32 zeros and H.
                        strWorkMFG.Append(m_headamp.m_iHdAmp[i].ToString("X4"));
                        strWorkIni.Append(m_headamp.m_iHdAmpIni[i].ToString("X4"));
                    }
                    // Each head contributes 4 hex digits, padded to 10 heads, so each column is 40
                    // hex digits plus "H".
                    for (i = m_headamp.m_iHdAmp.Length; i < 10; i++)
                    {
                        strWorkMFG.Append("0000");
                        strWorkIni.Append("0000");
                    }
                    strWorkMFG.Append("H,");
                    strWorkIni.Append("H,");
                }
                else
                {
                    strWorkMFG.Append("0000000000000000000000000000000000000000H,");
                    strWorkIni.Append("0000000000000000000000000000000000000000H,");
                }
            }
            else
            {
                strWorkMFG.Append("0000000000000000000000000000000000000000H,");
                strWorkIni.Append("0000000000000000000000000000000000000000H,");
            }

            // Both halves already end with H and a comma, so the block adds exactly two columns.
            strWork = strWorkMFG.ToString() + strWorkIni.ToString();
            sw.Write(strWork);
        }
        //***************************************************
        /// <summary>
        /// ヘッドアンプデータをバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinHeadAmpData(FileStream fs)
        {
            // Ten UInt32 pairs make 80 bytes when there are 10 or fewer heads, matching the 80 in
            // the provisional size.
            if (m_headamp != null)
            {
                if (m_headamp.m_iHdAmp != null)
                {
                    // Current and initial values are interleaved per head, then padded to 10
                    // pairs, a fixed 80 bytes.
                    for (int i = 0; i < m_headamp.m_iHdAmp.Length; i++)
                    {
                        // LoadBinHeadAmpData casts each value back to int, so negative values
                        // return unchanged.
                        blog.WriteUInt32((uint)m_headamp.m_iHdAmp[i], fs);
                        blog.WriteUInt32((uint)m_headamp.m_iHdAmpIni[i], fs);
                    }
                    for (int i = m_headamp.m_iHdAmp.Length; i < 10; i++)
                    {
                        blog.WriteUInt32(0, fs);
                        blog.WriteUInt32(0, fs);
                    }
                }
                else
                {
                    for (int i = 0; i < 10; i++)
                    {
                        blog.WriteUInt32(0, fs);
                        blog.WriteUInt32(0, fs);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    blog.WriteUInt32(0, fs);
                    blog.WriteUInt32(0, fs);
                }
            }
        }
        //***************************************************
        /// <summary>
        /// ヘッドアンプをバイナリで取得
        /// </summary>
        //***************************************************
        private void LoadBinHeadAmpData(FileStream fs, uint uiRev)
        {
            // A new head-amp object replaces any earlier one. Its arrays get one entry per head,
            // using the count that LoadBinHDDInfo read just before.
            m_headamp = new CHeadAmp();

            // The head count must already be loaded by LoadBinHDDInfo. Slots beyond that count up
            // to 10 are read and discarded to stay aligned.
            m_headamp.m_iHdAmp = new int[m_hddinfo.ziData.uiNumPhyHd];
            m_headamp.m_iHdAmpIni = new int[m_hddinfo.ziData.uiNumPhyHd];
            for (int i = 0; i < m_hddinfo.ziData.uiNumPhyHd; i++)
            {
                m_headamp.m_iHdAmp[i] = (int)blog.ReadUInt32(fs);
                m_headamp.m_iHdAmpIni[i] = (int)blog.ReadUInt32(fs);
            }
            for (int i = (int)m_hddinfo.ziData.uiNumPhyHd; i < 10; i++)
            {
                blog.ReadUInt32(fs);
                blog.ReadUInt32(fs);
            }
        }
        //***************************************************
        /// <summary>
        /// ヘッドアンプデータを取り込む02
        /// </summary>
        //***************************************************
        private void SaveHeadAmpData02(StreamWriter sw)
        {
            int i;
            string strWork;
            StringBuilder strWorkAF = new StringBuilder();
            StringBuilder strWorkAFMFG = new StringBuilder();
            StringBuilder strWorkBER = new StringBuilder();
            strWorkAF.Length = 0;
            strWorkAFMFG.Length = 0;
            strWorkBER.Length = 0;

            // Writes three fields after the comma left by SaveBarCodeConts03: manufacturing
            // asymmetry, current asymmetry, then BER, with no trailing comma.
            if (m_headamp != null)
            {
                if (m_headamp.sHeadAsymCurrent != null)
                {
                    for (i = 0; i < m_headamp.sHeadAsymCurrent.Length; i++)
                    {
                        // Each value is narrowed to SByte and printed as four hex digits, for
                        // example -1 as 00FF and 5 as 0005.
                        strWorkAFMFG.Append(((SByte)m_headamp.sHeadAsymMfg[i]).ToString("X4"));
                        strWorkAF.Append(((SByte)m_headamp.sHeadAsymCurrent[i]).ToString("X4"));
                    }
                    for (i = m_headamp.sHeadAsymCurrent.Length; i < 10; i++)
                    {
                        strWorkAFMFG.Append("00");
                        strWorkAF.Append("00");
                    }
                    strWorkAFMFG.Append("H,");
                    strWorkAF.Append("H,");
                }
                else
                {
                    strWorkAFMFG.Append("00000000000000000000H,");
                    strWorkAF.Append("00000000000000000000H,");
                }

                if (m_headamp.sBER != null)
                {
                    for (i = 0; i < m_headamp.sBER.Length; i++)
                    {
                        // BER values are printed as unsigned 16-bit hex, for example -2 as FFFE.
                        strWorkBER.Append(((UInt16)m_headamp.sBER[i]).ToString("X4"));
                    }
                    for (i = m_headamp.sBER.Length; i < 10; i++)
                    {
                        strWorkBER.Append("0000");
                    }
                    strWorkBER.Append("H");
                }
                else
                {
                    strWorkBER.Append("0000000000000000000000000000000000000000H");
                }
            }
            else
            {
                strWorkAF.Append("00000000000000000000H,");
                strWorkAFMFG.Append("00000000000000000000H,");
                strWorkBER.Append("0000000000000000000000000000000000000000H");
            }
            strWork = strWorkAFMFG.ToString() + strWorkAF.ToString() + strWorkBER.ToString();
            sw.Write(strWork);
        }
        //***************************************************
        /// <summary>
        /// ヘッドアンプデータをバイナリで保存する02
        /// </summary>
        //***************************************************
        private void SaveBinHeadAmpData02(FileStream fs)
        {
            // Ten current/manufacturing pairs, then ten BER values, make 120 bytes in all when
            // there are 10 or fewer heads. This matches the 120 in the provisional size. Current
            // comes before manufacturing here, the reverse of the text order.
            if (m_headamp != null)
            {
                if (m_headamp.sHeadAsymCurrent != null)
                {
                    for (int i = 0; i < m_headamp.sHeadAsymCurrent.Length; i++)
                    {
                        blog.WriteUInt32((uint)m_headamp.sHeadAsymCurrent[i], fs);
                        blog.WriteUInt32((uint)m_headamp.sHeadAsymMfg[i], fs);
                    }
                    for (int i = m_headamp.sHeadAsymCurrent.Length; i < 10; i++)
                    {
                        blog.WriteUInt32(0, fs);
                        blog.WriteUInt32(0, fs);
                    }
                }
                else
                {
                    for (int i = 0; i < 10; i++)
                    {
                        blog.WriteUInt32(0, fs);
                        blog.WriteUInt32(0, fs);
                    }
                }
                if (m_headamp.sBER != null)
                {
                    for (int i = 0; i < m_headamp.sBER.Length; i++)
                    {
                        blog.WriteUInt32((uint)m_headamp.sBER[i], fs);
                    }
                    for (int i = m_headamp.sBER.Length; i < 10; i++)
                    {
                        blog.WriteUInt32(0, fs);
                    }
                }
                else
                {
                    for (int i = 0; i < 10; i++)
                    {
                        blog.WriteUInt32(0, fs);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    blog.WriteUInt32(0, fs);
                    blog.WriteUInt32(0, fs);
                }
                for (int i = 0; i < 10; i++)
                {
                    blog.WriteUInt32(0, fs);
                }
            }
        }
        //***************************************************
        /// <summary>
        /// ヘッドアンプをバイナリで取得
        /// </summary>
        //***************************************************
        private void LoadBinHeadAmpData02(FileStream fs, uint uiRev)
        {
            // The object made by LoadBinHeadAmpData is kept, so its current and initial arrays
            // survive this second block.
            if (m_headamp == null)
            {
                m_headamp = new CHeadAmp();
            }

            // Rows written by version 1.75 or before revision 8 have no second head-amp block, so
            // nothing is read for them.
            if (m_userInfo.VelviBex_Ver != "1.75" && uiRev >= 8)
            {
                m_headamp.sHeadAsymCurrent = new Int16[m_hddinfo.ziData.uiNumPhyHd];
                m_headamp.sHeadAsymMfg = new Int16[m_hddinfo.ziData.uiNumPhyHd];
                m_headamp.sBER = new Int16[m_hddinfo.ziData.uiNumPhyHd];
                for (int i = 0; i < m_hddinfo.ziData.uiNumPhyHd; i++)
                {
                    // Values were written as UInt32 from Int16 and are narrowed back, so negative
                    // values round-trip through the low 16 bits.
                    m_headamp.sHeadAsymCurrent[i] = (Int16)blog.ReadUInt32(fs);
                    m_headamp.sHeadAsymMfg[i] = (Int16)blog.ReadUInt32(fs);
                }
                for (int i = (int)m_hddinfo.ziData.uiNumPhyHd; i < 10; i++)
                {
                    blog.ReadUInt32(fs);
                    blog.ReadUInt32(fs);
                }
                for (int i = 0; i < m_hddinfo.ziData.uiNumPhyHd; i++)
                {
                    m_headamp.sBER[i] = (Int16)blog.ReadUInt32(fs);
                }
                for (int i = (int)m_hddinfo.ziData.uiNumPhyHd; i < 10; i++)
                {
                    blog.ReadUInt32(fs);
                }
            }
        }
        //***************************************************
        /// <summary>
        /// サーボキャリブレーションデータを取り込む
        /// </summary>
        //***************************************************
        private void SaveServoData(StreamWriter sw)
        {
            int i, iCounter = 0;
            StringBuilder sb = new StringBuilder();
            // en-US formatting fixes the decimal separator to "." so that values never introduce
            // extra commas into the row.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
            System.Globalization.NumberFormatInfo dFormat = ci.NumberFormat;
            sb.Length = 0;

            // Writes columns 61 to 120: six values per entry, padded with zero fields to ten
            // entries. The four product branches format the values identically and differ only in
            // how the padding loop is written.
            if (m_stServoCalc != null)
            {
                if (m_hddinfo.ProductType == (int)NorteVex.Common.HicProductCodeDefine.PRODUCT_MEKA_GC_AVA)      // 20080603 AvaHead
                {
                    for (i = 0; i < m_stServoCalc.Length; i++)
                    {
                        // Values use two decimals and a dot, for example 12.3456 becomes 12.35.
                        sb.Append(m_stServoCalc[i].m_doRro.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doNRro.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doStb.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doDiskShift.ToString("0.00", dFormat) + ",");
                        // Only the first row of m_FftMagnPeak is written, its columns 0 and 1.
                        sb.Append(m_stServoCalc[i].m_FftMagnPeak[0, 0].ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_FftMagnPeak[0, 1].ToString("0.00", dFormat) + ",");
                    }
                    int dHdCount = 10;
                    iCounter = m_stServoCalc.Length;
                    for (int j = iCounter; j < dHdCount; j++)
                    {
                        // Each missing entry adds six zero fields. With more than 10 entries no
                        // padding is added and the row grows.
                        sb.Append("0,0,0,0,0,0,");
                    }
                }
                else if (m_hddinfo.ProductType == (int)NorteVex.Common.HicProductCodeDefine.PRODUCT_MEKA_GC_LITE)
                {
                    for (i = 0; i < m_stServoCalc.Length; i++)
                    {
                        sb.Append(m_stServoCalc[i].m_doRro.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doNRro.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doStb.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doDiskShift.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_FftMagnPeak[0, 0].ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_FftMagnPeak[0, 1].ToString("0.00", dFormat) + ",");
                    }
                    int dHdCount = 10;
                    iCounter = m_stServoCalc.Length;
                    for (int j = iCounter; j < dHdCount; j++)
                    {
                        sb.Append("0,0,0,0,0,0,");
                    }
                }
                else if (m_hddinfo.ProductType == (int)NorteVex.Common.HicProductCodeDefine.PRODUCT_MEKA_G5_DISK)	// 2012/07/26 Add for G5
                {
                    for (i = 0; i < m_stServoCalc.Length; i++)
                    {
                        sb.Append(m_stServoCalc[i].m_doRro.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doNRro.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doStb.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doDiskShift.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_FftMagnPeak[0, 0].ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_FftMagnPeak[0, 1].ToString("0.00", dFormat) + ",");
                    }
                    for (uint j = 0; j < (10 - m_stServoCalc.Length); j++)
                    {
                        sb.Append("0,0,0,0,0,0,");
                    }
                }
                else
                {
                    for (i = 0; i < m_stServoCalc.Length; i++)
                    {
                        sb.Append(m_stServoCalc[i].m_doRro.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doNRro.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doStb.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_doDiskShift.ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_FftMagnPeak[0, 0].ToString("0.00", dFormat) + ",");
                        sb.Append(m_stServoCalc[i].m_FftMagnPeak[0, 1].ToString("0.00", dFormat) + ",");
                    }
                    int dHdCount = 10;
                    iCounter = m_stServoCalc.Length;
                    for (int j = iCounter; j < dHdCount; j++)
                    {
                        sb.Append("0,0,0,0,0,0,");
                    }
                }
            }
            else
            {
                for (i = 0; i < 10; i++)
                {
                    sb.Append("0,0,0,0,0,0,");
                }
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// サーボキャリブレーションデータをバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinServoData(FileStream fs)
        {
            // Ten records of six 8-byte values make 480 bytes, matching the 480 in the provisional
            // size, as long as no more than 10 records are written.
            if (m_stServoCalc != null)
            {
                if (m_hddinfo.ProductType == (int)NorteVex.Common.HicProductCodeDefine.PRODUCT_MEKA_GC_AVA) // 20080603 AvaHead
                {
                    // For this product the servo array holds two entries per physical head; only
                    // every even entry is written, up to 10 heads.
                    for (int i = 0; i < (m_stServoCalc.Length / 2); i++)
                    {
                        // For example, 20 entries give 10 records taken from indexes 0, 2, ...,
                        // 18.
                        blog.WriteDoubleToUInt64(m_stServoCalc[i * 2].m_doRro, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i * 2].m_doNRro, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i * 2].m_doStb, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i * 2].m_doDiskShift, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i * 2].m_FftMagnPeak[0, 0], 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i * 2].m_FftMagnPeak[0, 1], 8, fs);
                    }
                    for (int i = (m_stServoCalc.Length / 2); i < 10; i++)
                    {
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                    }
                }
                else if (m_hddinfo.ProductType == (int)NorteVex.Common.HicProductCodeDefine.PRODUCT_MEKA_GC_LITE)
                {
                    for (int i = 0; i < (m_stServoCalc.Length); i++)
                    {
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doRro, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doNRro, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doStb, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doDiskShift, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_FftMagnPeak[0, 0], 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_FftMagnPeak[0, 1], 8, fs);
                    }
                    for (int i = (m_stServoCalc.Length); i < 10; i++)
                    {
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                    }
                }
                else if (m_hddinfo.ProductType == (int)NorteVex.Common.HicProductCodeDefine.PRODUCT_MEKA_G5_DISK)	// 2012/07/26 Add For G5
                {
                    for (int i = 0; i < (m_stServoCalc.Length); i++)
                    {
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doRro, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doNRro, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doStb, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_doDiskShift, 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_FftMagnPeak[0, 0], 8, fs);
                        blog.WriteDoubleToUInt64(m_stServoCalc[i].m_FftMagnPeak[0, 1], 8, fs);
                    }
                    for (uint i = 0; i < (10 - m_stServoCalc.Length); i++)
                    {
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                    }
                }
                else
                {
                    // Product types other than the three handled above write 10 all-zero servo
                    // records in binary, even though the text log writes their values.
                    for (int i = 0; i < 10; i++)
                    {
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                        blog.WriteDoubleToUInt64(0, 8, fs);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    blog.WriteDoubleToUInt64(0, 8, fs);
                    blog.WriteDoubleToUInt64(0, 8, fs);
                    blog.WriteDoubleToUInt64(0, 8, fs);
                    blog.WriteDoubleToUInt64(0, 8, fs);
                    blog.WriteDoubleToUInt64(0, 8, fs);
                    blog.WriteDoubleToUInt64(0, 8, fs);
                }
            }
        }
        //***************************************************
        /// <summary>
        /// サーボキャリブレーションをバイナリで取得
        /// </summary>
        //***************************************************
        private void LoadBinServoData(FileStream fs, uint uiRev)
        {
            // Servo entries are created per physical head. Unused slots up to 10 are read and
            // discarded, so a head count above 10 would misalign the stream.
            m_stServoCalc = new ServoCalcDat[m_hddinfo.ziData.uiNumPhyHd];
            for (int i = 0; i < m_hddinfo.ziData.uiNumPhyHd; i++)
            {
                m_stServoCalc[i] = new ServoCalcDat();
            }
            for (int i = 0; i < m_hddinfo.ziData.uiNumPhyHd; i++)
            {
                m_stServoCalc[i].m_doRro = blog.ReadUint64ToDouble(8, fs);
                m_stServoCalc[i].m_doNRro = blog.ReadUint64ToDouble(8, fs);
                m_stServoCalc[i].m_doStb = blog.ReadUint64ToDouble(8, fs);
                m_stServoCalc[i].m_doDiskShift = blog.ReadUint64ToDouble(8, fs);
                // Writing m_FftMagnPeak[0, 0] here needs the array that ServoCalcDat creates
                // itself, because this reader only fills it.
                m_stServoCalc[i].m_FftMagnPeak[0, 0] = blog.ReadUint64ToDouble(8, fs);
                m_stServoCalc[i].m_FftMagnPeak[0, 1] = blog.ReadUint64ToDouble(8, fs);
            }
            for (int i = m_stServoCalc.Length; i < 10; i++)
            {
                blog.ReadUint64ToDouble(8, fs);
                blog.ReadUint64ToDouble(8, fs);
                blog.ReadUint64ToDouble(8, fs);
                blog.ReadUint64ToDouble(8, fs);
                blog.ReadUint64ToDouble(8, fs);
                blog.ReadUint64ToDouble(8, fs);
            }
        }

        //***************************************************
        /// <summary>
        /// サーボキャリブレーションデータを取り込む02
        /// </summary>
        //***************************************************
        private void SaveServoData02(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();

            // Writes column 232: every measurement byte as two hex digits, then H. When the data
            // is null, as for files decoded below revision 13, it writes twenty F characters
            // instead.
            sb.Append(",");
            if (m_bMeasureResult != null)
            {
                int iLength = m_bMeasureResult.Length;
                if (iLength > 10)
                {
                    iLength = 10;
                }
                for (int i = 0; i < m_bMeasureResult.Length; i++)
                {
                    // For example, bytes 0x01 and 0xAB give 01AB, and the field becomes 01ABH.
                    sb.Append(m_bMeasureResult[i].ToString("X2"));
                }
            }
            else
            {
                sb.Append("FFFFFFFFFFFFFFFFFFFF");
            }
            sb.Append("H");
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// サーボキャリブレーションデータをバイナリで保存する02
        /// </summary>
        //***************************************************
        private void SaveBinServoData02(FileStream fs)
        {
            // The measurement result is length-prefixed with one byte, so at most 255 bytes
            // round-trip correctly.
            blog.WriteByte((byte)m_bMeasureResult.Length, fs);
            blog.WriteBuffer(m_bMeasureResult, fs);
        }
        //***************************************************
        /// <summary>
        /// サーボキャリブレーションデータを取得02
        /// </summary>
        //***************************************************
        private void LoadBinServoData02(FileStream fs, uint uiRev)
        {
            // Revision 13 introduced this block; for older files m_bMeasureResult is null, which
            // makes the text writer emit the "FFFF…" placeholder.
            if (uiRev >= 13)
            {
                byte btLen = blog.ReadByte(fs);
                m_bMeasureResult = blog.ReadBytes(btLen, fs);
            }
            else
            {
                m_bMeasureResult = null;
            }
        }

        //***************************************************
        /// <summary>
        /// EventLog情報の情報を取得02
        /// </summary>
        //***************************************************
        private void SaveEventData02(StreamWriter sw)
        {
            long[,] lEvtLogCnt = new long[m_hddinfo.ziData.uiNumPhyHd, 17];
            // Rows 0 to 4 are the five LBA zones and the columns are flag values, so
            // lEvtLogPosCnt[2, 1] counts flag-1 events in the middle zone.
            long[,] lEvtLogPosCnt = new long[5, 17];
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;

            // Writes columns 121 to 208 when there are 10 or fewer heads. The populated and zero
            // branches have the same width.
            if (m_hddinfo.ziData.uiNumPhyHd > 0)
            {
                if (m_alEvtLogSCodeList != null)
                {
                    // 内周外周件数算出
                    for (int i = 0; i < m_alEvtLogSCodeList.Count; i++)
                    {
                        CHSRecord employee = (CHSRecord)m_alEvtLogSCodeList[i];
                        if (employee.btFlg < 16 && employee.btHd < m_hddinfo.ziData.uiNumPhyHd && employee.btFlg != 255)
                        {
                            lEvtLogCnt[employee.btHd, employee.btFlg]++;

                            // ゾーン計算
                            double ttt = employee.ulLBA;
                            // The zone is the LBA as a percentage of MaxLBA. Below 2 counts as
                            // outermost, below 33 as OD, below 66 as MD, below 98 as ID, and up to
                            // 100 as innermost. For example, LBA 500 of 1000 is 50, giving zone 2.
                            ttt = (ttt / m_hddinfo.MaxLBA * 100);
                            // Values on a boundary go to the higher zone: exactly 2 percent is
                            // zone 1, exactly 33 is zone 2, and 98 up to 100 is zone 4.
                            if (ttt < 2)
                            {
                                lEvtLogPosCnt[0, employee.btFlg]++;
                            }
                            else if (ttt < 33)
                            {
                                lEvtLogPosCnt[1, employee.btFlg]++;
                            }
                            else if (ttt < 66)
                            {
                                lEvtLogPosCnt[2, employee.btFlg]++;
                            }
                            else if (ttt < 98)
                            {
                                lEvtLogPosCnt[3, employee.btFlg]++;
                            }
                            else if (ttt <= 100)
                            {
                                // An LBA above MaxLBA gives more than 100 percent and lands in no
                                // zone, though it still counts in the per-head totals.
                                lEvtLogPosCnt[4, employee.btFlg]++;
                            }
                        }
                    }

                    long lSum1 = 0;
                    long lSum2 = 0;
                    long lSum3 = 0;
                    long lSum4 = 0;
                    long lSum5 = 0;
                    long lSum6 = 0;
                    long lSum7 = 0;
                    long lSum8 = 0;
                    long lSum9 = 0;
                    long lSum10 = 0;
                    long lSum11 = 0;
                    long lSum12 = 0;
                    long lSum13 = 0;
                    long lSum14 = 0;
                    long lSum15 = 0;
                    long lSum16 = 0;
                    for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                    {
                        lSum1 += lEvtLogCnt[iLoop, 1];
                        lSum2 += lEvtLogCnt[iLoop, 2];
                        lSum3 += lEvtLogCnt[iLoop, 3];
                        lSum4 += lEvtLogCnt[iLoop, 4];
                        lSum5 += lEvtLogCnt[iLoop, 5];
                        lSum6 += lEvtLogCnt[iLoop, 6];
                        lSum7 += lEvtLogCnt[iLoop, 7];
                        lSum8 += lEvtLogCnt[iLoop, 8];
                        lSum9 += lEvtLogCnt[iLoop, 9];
                        lSum10 += lEvtLogCnt[iLoop, 10];
                        lSum11 += lEvtLogCnt[iLoop, 11];
                        lSum12 += lEvtLogCnt[iLoop, 12];
                        lSum13 += lEvtLogCnt[iLoop, 13];
                        lSum14 += lEvtLogCnt[iLoop, 14];
                        lSum15 += lEvtLogCnt[iLoop, 15];
                        lSum16 += lEvtLogCnt[iLoop, 16];
                    }
                    // With more than 10 heads the padding loops run zero times, and the per-head
                    // fields add extra columns to the row.
                    int dColumnMAX = 10;
                    int dDisc = (int)m_hddinfo.ziData.uiNumPhyHd;
                    //Soc
                    sb.Append(lSum1.ToString() + ",");
                    // Zone fields run from index 0, below 2 percent, to index 4, from 98 to 100
                    // percent.
                    sb.Append(lEvtLogPosCnt[0, 1].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[1, 1].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[2, 1].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[3, 1].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[4, 1].ToString() + ",");
                    // Per-head columns are padded with zeros up to 10 heads, so each category
                    // occupies a fixed 6 + 10 columns regardless of head count.
                    for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                    {
                        sb.Append(lEvtLogCnt[iLoop, 1].ToString() + ",");
                    }
                    for (int iLoop = dDisc; iLoop < dColumnMAX; iLoop++)
                    {
                        sb.Append("0,");
                    }

                    //UCS
                    sb.Append(lSum2.ToString() + ",");
                    sb.Append(lEvtLogPosCnt[0, 2].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[1, 2].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[2, 2].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[3, 2].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[4, 2].ToString() + ",");
                    for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                    {
                        sb.Append(lEvtLogCnt[iLoop, 2].ToString() + ",");
                    }
                    for (int iLoop = dDisc; iLoop < dColumnMAX; iLoop++)
                    {
                        sb.Append("0,");
                    }

                    //LTC(Long Transfer Check)
                    sb.Append(lSum3.ToString() + ",");
                    sb.Append(lEvtLogPosCnt[0, 3].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[1, 3].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[2, 3].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[3, 3].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[4, 3].ToString() + ",");
                    for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                    {
                        sb.Append(lEvtLogCnt[iLoop, 3].ToString() + ",");
                    }
                    for (int iLoop = dDisc; iLoop < dColumnMAX; iLoop++)
                    {
                        sb.Append("0,");
                    }

                    //VTE(Verify Try Exceeded)
                    sb.Append(lSum4.ToString() + ",");
                    sb.Append(lEvtLogPosCnt[0, 4].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[1, 4].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[2, 4].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[3, 4].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[4, 4].ToString() + ",");
                    for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                    {
                        sb.Append(lEvtLogCnt[iLoop, 4].ToString() + ",");
                    }
                    for (int iLoop = dDisc; iLoop < dColumnMAX; iLoop++)
                    {
                        sb.Append("0,");
                    }

                    //LSI(Large Slip Index Check)
                    sb.Append(lSum5.ToString() + ",");
                    sb.Append(lEvtLogPosCnt[0, 5].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[1, 5].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[2, 5].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[3, 5].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[4, 5].ToString() + ",");
                    // Flags 6 and 7 and the abort category get totals and zones only, with no
                    // per-head columns.
                    sb.Append(lSum6.ToString() + ",");
                    sb.Append(lEvtLogPosCnt[0, 6].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[1, 6].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[2, 6].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[3, 6].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[4, 6].ToString() + ",");
                    sb.Append(lSum7.ToString() + ",");
                    sb.Append(lEvtLogPosCnt[0, 7].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[1, 7].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[2, 7].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[3, 7].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[4, 7].ToString() + ",");

                    // TA(Abort by AutoRetry)
                    sb.Append(lSum12.ToString() + ",");
                    // Flag 12 is the last category written. The other counted flags do not appear
                    // in this block.
                    sb.Append(lEvtLogPosCnt[0, 12].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[1, 12].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[2, 12].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[3, 12].ToString() + ",");
                    sb.Append(lEvtLogPosCnt[4, 12].ToString() + ",");
                }
                else
                {
                    // The zero fill writes 8 × 6 + 10 × 4 = 88 fields. With a populated event list
                    // the block is 4 × 16 + 4 × 6 = 88, so both branches produce the same width.
                    for (int i = 0; i < 8; i++)
                    {
                        sb.Append("0,");
                        sb.Append("0,");
                        sb.Append("0,");
                        sb.Append("0,");
                        sb.Append("0,");
                        sb.Append("0,");
                    }

                    for (int i = 0; i < 10; i++)
                    {
                        sb.Append("0,");
                        sb.Append("0,");
                        sb.Append("0,");
                        sb.Append("0,");
                    }
                }
            }
            else
            {
                // When the head count is zero, the same 88 zero fields are written.
                for (int i = 0; i < 8; i++)
                {
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                }
                for (int i = 0; i < 10; i++)
                {
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                }
            }
            sw.Write(sb);
        }

        //***************************************************
        /// <summary>
        /// Defect情報の情報を取り込む
        /// </summary>
        //***************************************************
        private void SaveDefectData(StreamWriter sw)
        {
            // Counts RDM defect records by head and flag and by LBA zone. The totals and zones use
            // flags 4, 1, 16 and 2, and each category gets a total, five zone fields and ten
            // per-head fields.
            long[,] lDefectCnt = new long[m_hddinfo.ziData.uiNumPhyHd, 33];
            long[,] lDEfectPosCnt = new long[5, 33];
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;

            if (m_hddinfo.ziData.uiNumPhyHd > 0)
            {
                // 内周外周件数算出
                if (m_alRDMDefectList != null)
                {
                    for (int i = 0; i < m_alRDMDefectList.Count; i++)
                    {
                        CHSRecord employee = (CHSRecord)m_alRDMDefectList[i];
                        // Defect flags range up to 31, so the arrays are sized 33 columns.
                        if (employee.btFlg < 32 && employee.btHd < m_hddinfo.ziData.uiNumPhyHd && employee.btFlg != 255)
                        {
                            // Defect flags up to 31 are accepted here, while event records are
                            // limited to flags below 16.
                            lDefectCnt[employee.btHd, employee.btFlg]++;

                            // ゾーン計算
                            double ttt = employee.ulLBA;
                            // The zones use the same percentage boundaries as SaveEventData02.
                            ttt = (ttt / m_hddinfo.MaxLBA * 100);
                            if (ttt < 2)
                            {
                                lDEfectPosCnt[0, employee.btFlg]++;
                            }
                            else if (ttt < 33)
                            {
                                lDEfectPosCnt[1, employee.btFlg]++;
                            }
                            else if (ttt < 66)
                            {
                                lDEfectPosCnt[2, employee.btFlg]++;
                            }
                            else if (ttt < 98)
                            {
                                lDEfectPosCnt[3, employee.btFlg]++;
                            }
                            else if (ttt <= 100)
                            {
                                lDEfectPosCnt[4, employee.btFlg]++;
                            }
                        }
                    }
                }
                long lSum1 = 0;
                long lSum2 = 0;
                long lSum3 = 0;
                long lSum4 = 0;
                for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                {
                    // Category totals sum flags 4, 1, 16 and 2 across all heads, in that order.
                    lSum1 += lDefectCnt[iLoop, 4];
                    lSum2 += lDefectCnt[iLoop, 1];
                    lSum3 += lDefectCnt[iLoop, 16];
                    lSum4 += lDefectCnt[iLoop, 2];
                }
                int dColumnMAX = 10;
                int dDisc = (int)m_hddinfo.ziData.uiNumPhyHd;
                sb.Append(lSum1.ToString() + ",");
                sb.Append(lDEfectPosCnt[0, 4] + ",");
                sb.Append(lDEfectPosCnt[1, 4].ToString() + ",");
                sb.Append(lDEfectPosCnt[2, 4].ToString() + ",");
                sb.Append(lDEfectPosCnt[3, 4].ToString() + ",");
                sb.Append(lDEfectPosCnt[4, 4].ToString() + ",");
                for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                {
                    sb.Append(lDefectCnt[iLoop, 1].ToString() + ",");
                }
                for (int iLoop = dDisc; iLoop < dColumnMAX; iLoop++)
                {
                    sb.Append("0,");
                }
                sb.Append(lSum2.ToString() + ",");
                sb.Append(lDEfectPosCnt[0, 1].ToString() + ",");
                sb.Append(lDEfectPosCnt[1, 1].ToString() + ",");
                sb.Append(lDEfectPosCnt[2, 1].ToString() + ",");
                sb.Append(lDEfectPosCnt[3, 1].ToString() + ",");
                sb.Append(lDEfectPosCnt[4, 1].ToString() + ",");
                for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                {
                    sb.Append(lDefectCnt[iLoop, 2].ToString() + ",");
                }
                for (int iLoop = dDisc; iLoop < dColumnMAX; iLoop++)
                {
                    sb.Append("0,");
                }
                sb.Append(lSum3.ToString() + ",");
                sb.Append(lDEfectPosCnt[0, 16].ToString() + ",");
                sb.Append(lDEfectPosCnt[1, 16].ToString() + ",");
                sb.Append(lDEfectPosCnt[2, 16].ToString() + ",");
                sb.Append(lDEfectPosCnt[3, 16].ToString() + ",");
                sb.Append(lDEfectPosCnt[4, 16].ToString() + ",");
                for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                {
                    sb.Append(lDefectCnt[iLoop, 3].ToString() + ",");
                }
                for (int iLoop = dDisc; iLoop < dColumnMAX; iLoop++)
                {
                    sb.Append("0,");
                }
                sb.Append(lSum4.ToString() + ",");
                sb.Append(lDEfectPosCnt[0, 2].ToString() + ",");
                sb.Append(lDEfectPosCnt[1, 2].ToString() + ",");
                sb.Append(lDEfectPosCnt[2, 2].ToString() + ",");
                sb.Append(lDEfectPosCnt[3, 2].ToString() + ",");
                sb.Append(lDEfectPosCnt[4, 2].ToString() + ",");
                for (int iLoop = 0; iLoop < m_hddinfo.ziData.uiNumPhyHd; iLoop++)
                {
                    sb.Append(lDefectCnt[iLoop, 4].ToString() + ",");
                }
                for (int iLoop = dDisc; iLoop < dColumnMAX; iLoop++)
                {
                    sb.Append("0,");
                }
            }
            else
            {
                for (int i = 0; i < 8; i++)
                {
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                }

                for (int i = 0; i < 10; i++)
                {
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                    sb.Append("0,");
                }
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// BAR CODE情報の情報を取り込む
        /// </summary>
        //***************************************************
        private void SaveBarCodeConts01(StreamWriter sw, string StartTime)
        {
            string strStartTime = "";
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            int isize = CSVHeaderClass.NumOfBarCodeConts;

            // Writes columns 0 to 14; both branches produce fifteen fields, each followed by a
            // comma.
            if (m_barCode != null)
            {
                sb.Append(m_barCode[15].ToString() + ",");// AreaName
                sb.Append(m_barCode[18].ToString() + ",");//"Failed at:"
                sb.Append(m_barCode[5].ToString() + ",");// "Station#:"
                // The revision slot is read only when the list has more than 26 entries. The other
                // fixed slots used here, up to 29, are assumed present.
                if (m_barCode.Count > 26)
                {
                    sb.Append(m_barCode[25].ToString() + ",");// "Rev:"
                }
                else
                {
                    sb.Append(",");// "Rev:"
                }
                if (m_barCode[27].ToString().Trim() == "")// "Serial#:"
                {
                    sb.Append(m_hddinfo.SerialNo + ",");// "Serial#:"
                }
                else
                {
                    // MEKA_GC_LT対応 ここから
                    if (m_hddinfo.ProductType == (int)HicProductCodeDefine.PRODUCT_MEKA_GC_LITE)
                    {
                        // Model Nameがドームの場合はHD_INFOのSerialを使用する。
                        if (m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_DOME63mm || m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_DOME50mm)
                        {
                            // For this product with these model types, the drive-reported serial
                            // is preferred over the scanned one, unless it is empty.
                            if (m_hddinfo.SerialNo != "")
                            {
                                sb.Append(m_hddinfo.SerialNo + ",");
                            }
                            else
                            {
                                sb.Append(m_barCode[27].ToString() + ",");// "Serial#:"
                            }
                        }
                        else
                        {
                            sb.Append(m_barCode[27].ToString() + ",");// "Serial#:"
                        }
                    }
                    else
                    {
                        sb.Append(m_barCode[27].ToString() + ",");// "Serial#:"
                    }
                    // MEKA_GC_LT対応 ここまで
                }
                // The drive-reported part number wins unless it is blank. The serial rule above
                // works the other way round and prefers the scanned value.
                if (m_hddinfo.PartNumber.Trim() == "")// "Drive Part#:"
                {
                    sb.Append(m_barCode[29].ToString() + ",");// "Drive Part#:"
                }
                else
                {
                    sb.Append(m_hddinfo.PartNumber + ",");// "Drive Part#:"
                }
                sb.Append(m_barCode[2].ToString() + ",");// "Model#:"
                // Only UNKNOWN or an empty name lets the barcode product name in slot 28 replace
                // the type name.
                string hddModeltype = GetModelTypeName(m_hddinfo);
                // The barcode product name replaces the model type name when the type is unknown.
                if (hddModeltype == "UNKNOWN" || hddModeltype == "")// "Model Name:"
                {
                    sb.Append(m_barCode[28].ToString() + ",");// "Model Name:"
                }
                else
                {
                    sb.Append(hddModeltype + ",");// "Model Name:"
                }
                // The drive's own model name goes trimmed into column 8, next to the type name in
                // column 7. The branch without a barcode list writes it untrimmed.
                sb.Append(m_hddinfo.ModelName.Trim() + ",");
                // Slot 8 is the customer name, which LoadBinHiUtility fills from revision 4.
                sb.Append(m_barCode[8].ToString() + ",");	//Customer Name
                // The date column prefers the test end date in slot 10, reformatted to yyyyMMdd
                // plus "T", and otherwise uses the first 8 characters of the passed start time.
                if (m_barCode[10].ToString().Length > 9)// "Date:"
                {
                    strStartTime += m_barCode[10].ToString().Substring(6, 4);
                    strStartTime += m_barCode[10].ToString().Substring(0, 2);//月
                    strStartTime += m_barCode[10].ToString().Substring(3, 2);//日
                    strStartTime += "T";
                }
                else if (StartTime != "")
                {
                    // For example, 20240115130509 gives 20240115T. The passed string needs at
                    // least 8 characters.
                    strStartTime = StartTime.Substring(0, 8) + "T";
                }

                sb.Append(strStartTime + ",");
                sb.Append(m_barCode[11].ToString() + ",");// "EqmCls:"
                sb.Append(m_barCode[4].ToString() + ",");// "Tray:"
                sb.Append(m_barCode[7].ToString() + ",");// "Host名:"
                sb.Append(m_barCode[24].ToString() + ",");// "Variant:"
            }
            else
            {
                // Without a barcode list, the user info supplies the area and the step, and the
                // fields that exist only on a scan stay empty.
                sb.Append(m_userInfo.Location + ",");// AreaName
                sb.Append(m_userInfo.Failedat + ",");// "Failed at:"
                sb.Append(",");// "Station#:"
                sb.Append(",");// "Rev:"
                sb.Append(m_hddinfo.SerialNo + ",");// "Serial#:"
                sb.Append(m_hddinfo.PartNumber + ",");// "Drive Part#:"
                sb.Append(",");// "Model#:"
                sb.Append(GetModelTypeName(m_hddinfo) + ",");// "Model Name:"
                sb.Append(m_hddinfo.ModelName + ",");// "Model Name:"
                sb.Append(",");
                if (StartTime != "")
                {
                    strStartTime = StartTime.Substring(0, 8) + "T";
                }
                sb.Append(strStartTime + ",");// "Date:"
                sb.Append(",");// "EqmCls:"
                sb.Append(",");// "Tray:"
                sb.Append(",");// "Host名:"
                sb.Append(",");// "Variant:"
            }

            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// バーコードコンテンツをバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinBarCodeConts01(FileStream fs)
        {
            // A record a test's end has cleared is written as 35 empty fields, as the reader expects.
            ArrayList barCode = m_barCode ?? ArrayList.Repeat("", 35);
            // A count is written first, then every slot as a string. LoadBinBarCodeConts01 reads
            // the count back and then reads that many strings.
            blog.WriteUInt32((uint)barCode.Count, fs);
            for (int i = 0; i < barCode.Count; i++)
            {
                blog.WriteStr(barCode[i].ToString(), fs);
            }
        }
        //***************************************************
        /// <summary>
        /// バーコードコンテンツをバイナリで取得
        /// </summary>
        //***************************************************
        private void LoadBinBarCodeConts01(FileStream fs, uint uiRev)
        {
            // Barcode contents are stored in revisions below 2 and from 12 on, where this block is
            // read. In between, the stream is expected to start directly with the total result.
            if (uiRev < 2 || uiRev >= 12)
            {
                m_barCode = new BarcodeContsClass();

                // The slot reads below go up to index 32, so the stored list must hold at least 33
                // strings.
                uint uiNumofBarcode = blog.ReadUInt32(fs);
                for (int i = 0; i < uiNumofBarcode; i++)
                {
                    m_barCode.Add(blog.ReadStr(fs));
                }

                // Files restored this way show "NO DATA" as the test version, since the version
                // appears only in the user info block.
                m_userInfo.VelviBex_Ver = "NO DATA";
                m_userInfo.HiUtil_Ver = m_barCode[26].ToString();
                m_userInfo.User_Name = m_barCode[32].ToString();                // Login ID
                m_userInfo.Location = m_barCode[15].ToString();                 // Areaname
                m_userInfo.Customer_Name = m_barCode[14].ToString();            // 作業場名
                m_userInfo.Country = m_barCode[16].ToString();
                m_userInfo.City = m_barCode[17].ToString();
                m_userInfo.VelviBex_UserName = m_barCode[32].ToString();          // ID
                m_userInfo.Failedat = m_barCode[18].ToString();					// ステップID

                // In a full-layout decode, LoadBinHDDInfo runs next and overwrites MfgDate in
                // every revision, the part number from revision 1 and the model name and serial
                // from revision 2.
                m_hddinfo.MfgDate = m_barCode[30].ToString();
                m_hddinfo.PartNumber = m_barCode[29].ToString();
                m_hddinfo.SerialNo = m_barCode[27].ToString();
                m_hddinfo.ModelName = m_barCode[3].ToString();
            }
        }

        //***************************************************
        /// <summary>
        /// BAR CODE情報の情報を取り込む02
        /// </summary>
        //***************************************************
        private void SaveBarCodeConts02(StreamWriter sw, int iPortNum, string StartTime)
        {
            string strStartTime = "";
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            int isize = CSVHeaderClass.NumOfBarCodeConts;

            // Writes columns 209 to 219; both branches produce eleven fields.
            if (StartTime != "")
            {
                strStartTime = StartTime + "T";
            }
            if (m_barCode != null)
            {
                if ((strStartTime == "") && (m_barCode[23].ToString().Length > 17))
                {
                    // For example, 01/15/2024 13:05:09 becomes 20240115130509T.
                    strStartTime = m_barCode[23].ToString().Substring(6, 4);
                    strStartTime += m_barCode[23].ToString().Substring(0, 2);
                    strStartTime += m_barCode[23].ToString().Substring(3, 2);
                    strStartTime += m_barCode[23].ToString().Substring(11, 2);
                    strStartTime += m_barCode[23].ToString().Substring(14, 2);
                    strStartTime += m_barCode[23].ToString().Substring(17, 2);
                    strStartTime += "T";
                }
                sb.Append(strStartTime + ",");// "月/日/年　時：分：秒"

                sb.Append(m_userInfo.VelviBex_UserName + ",");	// ID

                sb.Append(m_barCode[14].ToString() + ",");// 作業場名
                sb.Append(m_barCode[16].ToString() + ",");// 国名
                sb.Append(m_barCode[17].ToString() + ",");// 客先料金番号（DedNum）
                sb.Append(m_barCode[6].ToString() + ",");// "プログラム名"
                sb.Append(m_barCode[12].ToString() + ",");
                // LoadBinHiUtility does not fill slot 13, so records built from utility data leave
                // this column empty.
                sb.Append(m_barCode[13].ToString() + ",");
                sb.Append(m_barCode[19].ToString() + ",");// "テスト結果"
                sb.Append(iPortNum + ",");// PortNum for EWO2
                sb.Append(m_barCode[26].ToString() + ",");// HiUtilityバージョン(Ex."V1.10")
            }
            else
            {
                sb.Append(strStartTime + ",");
                sb.Append(m_userInfo.VelviBex_UserName + ",");	// ID
                // Without a barcode list, the customer name, country and city take the positions
                // that barcode slots 14, 16 and 17 would fill.
                sb.Append(m_userInfo.Customer_Name + ",");
                sb.Append(m_userInfo.Country + ",");
                sb.Append(m_userInfo.City + ",");
                sb.Append(",");
                sb.Append(",");
                sb.Append(",");
                sb.Append(",");
                sb.Append(iPortNum + ",");	// PortNum for EWO2
                sb.Append(m_userInfo.HiUtil_Ver + ",");
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// バーコードコンテンツをバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinBarCodeConts02(FileStream fs, int iPortNum)
        {
            // Four bytes, matching the 4 in the provisional size.
            blog.WriteUInt32((uint)iPortNum, fs);
        }
        //***************************************************
        /// <summary>
        /// バーコードコンテンツをバイナリで取得
        /// </summary>
        //***************************************************
        private void LoadBinBarCodeConts02(FileStream fs, ref int iPortNum)
        {
            // The port number is stored as UInt32 and cast back, so negative port values
            // round-trip through the low 32 bits.
            iPortNum = (int)blog.ReadUInt32(fs);
        }
        //***************************************************
        /// <summary>
        /// UserInfoの情報を取り込む
        /// </summary>
        //***************************************************
        private void SaveUserinfo(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            // Writes column 220 as version, edition and build. For example, 1.7,5 with edition A
            // and build 3 becomes 1.7.5A-3.
            sb.Length = 0;
            // Commas in the version are replaced with dots so that the version cannot split the
            // CSV field.
            sb.Append(m_userInfo.VelviBex_Ver.Replace(",", ".") + m_userInfo.VelviBex_Edition + "-" + m_userInfo.VelviBex_Build + ",");
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// UserInfoの情報をバイナリで保存する
        /// </summary>
        //***************************************************
        private void SaveBinUserinfo(FileStream fs)
        {
            // The field widths add up to 343: 10 + 1 + eight fields of 40 + 10 + 2. This matches
            // the 343 in the provisional size.
            blog.WriteStrToChars(m_userInfo.VelviBex_Ver, 10, fs);
            blog.WriteStrToChars(m_userInfo.VelviBex_Edition, 1, fs);
            blog.WriteStrToChars(m_userInfo.User_Name, 40, fs);
            blog.WriteStrToChars(m_userInfo.Tester_Name, 40, fs);
            blog.WriteStrToChars(m_userInfo.VelviBex_UserName, 40, fs);
            blog.WriteStrToChars(m_userInfo.Location, 40, fs);
            blog.WriteStrToChars(m_userInfo.Customer_Name, 40, fs);
            blog.WriteStrToChars(m_userInfo.Country, 40, fs);
            blog.WriteStrToChars(m_userInfo.City, 40, fs);
            blog.WriteStrToChars(m_userInfo.Failedat, 40, fs);
            blog.WriteStrToChars(m_userInfo.HiUtil_Ver, 10, fs);
            // The build is stored last, and LoadBinUserinfo reads it only from revision 3.
            blog.WriteStrToChars(m_userInfo.VelviBex_Build, 2, fs);
        }
        //***************************************************
        /// <summary>
        /// UserInfoの情報をバイナリで取得
        /// </summary>
        //***************************************************
        private void LoadBinUserinfo(FileStream fs, ref UserInfoStruct userInfo, uint uiRev)
        {
            userInfo.VelviBex_Ver = blog.ReadCharsToStr(10, fs);
            // Revision 0 stores only the version; the user name is taken from barcode slot 32,
            // which must be loaded first.
            if (uiRev < 1)
            {
                userInfo.User_Name = m_barCode[32].ToString();
            }
            else
            {
                // The edition, user name and tester name go through the ref parameter, while the
                // fields from revision 2 are written straight into m_userInfo.
                userInfo.VelviBex_Edition = blog.ReadCharsToStr(1, fs);
                userInfo.User_Name = blog.ReadCharsToStr(40, fs);
                userInfo.Tester_Name = blog.ReadCharsToStr(40, fs);
                if (uiRev >= 2)
                {
                    m_userInfo.VelviBex_UserName = blog.ReadCharsToStr(40, fs);
                    m_userInfo.Location = blog.ReadCharsToStr(40, fs);
                    m_userInfo.Customer_Name = blog.ReadCharsToStr(40, fs);
                    m_userInfo.Country = blog.ReadCharsToStr(40, fs);
                    m_userInfo.City = blog.ReadCharsToStr(40, fs);
                    m_userInfo.Failedat = blog.ReadCharsToStr(40, fs);
                    m_userInfo.HiUtil_Ver = blog.ReadCharsToStr(10, fs);
                    if (uiRev >= 3)
                    {
                        m_userInfo.VelviBex_Build = blog.ReadCharsToStr(2, fs);
                    }
                }
            }
        }

        //***************************************************
        /// <summary>
        /// csvファイルのヘッダーを作成する
        /// </summary>
        //***************************************************
        private void SaveCSVHeader(StreamWriter sw)
        {
            int i;
            ArrayList alCSVHeader = new ArrayList();

            if (LoadCSVHeader(ref alCSVHeader))
            {
                // The header line comes from csvft.fmt next to the executable; without that file a
                // new log is created without a header row.
                for (i = 0; i < alCSVHeader.Count - 1; i++)
                {
                    // The header fields are rejoined with commas, and the line ends with CR LF.
                    sw.Write(alCSVHeader[i].ToString() + ",");
                }
                sw.Write(alCSVHeader[alCSVHeader.Count - 1].ToString() + "\r\n");
            }
        }

        //***************************************************
        /// <summary>
        /// Googleデータファイルのヘッダーを作成する
        /// </summary>
        //***************************************************
        private void SaveGoogleCSVHeader(StreamWriter sw)
        {
            int i;
            ArrayList alCSVHeader = new ArrayList();

            if (LoadGoogleCSVHeader(ref alCSVHeader))
            {
                // The fields from csvftgl.fmt are rejoined in the same way as in SaveCSVHeader.
                // Without the file, a new file gets no header line.
                for (i = 0; i < alCSVHeader.Count - 1; i++)
                {
                    sw.Write(alCSVHeader[i].ToString() + ",");
                }
                sw.Write(alCSVHeader[alCSVHeader.Count - 1].ToString() + "\r\n");
            }
        }

        //***************************************************
        /// <summary>
        /// csvファイルのヘッダーをファイルからを読み込む
        /// </summary>
        //***************************************************
        private bool LoadCSVHeader(ref ArrayList alCSVHeader)
        {
            string strPath;
            string strMsg;

            // CSVヘッダファイルパス名
            string hFile = "csvft.fmt";
            // The format file is looked up in the application's startup folder, not in logDir.
            strPath = Application.StartupPath + "\\" + hFile;
            if (!System.IO.File.Exists(strPath))
            {
                strMsg = "[" + strPath + "]  Not File";
                return false;
            }
            StreamReader SR = new StreamReader(strPath, Encoding.Default);
            // Only the first line of the format file is read and split on commas.
            strMsg = SR.ReadLine();
            alCSVHeader.AddRange(strMsg.Split(','));
            SR.Close();

            return true;
        }

        //***************************************************
        /// <summary>
        /// Googleデータファイルのヘッダーをファイルからを読み込む
        /// </summary>
        //***************************************************
        private bool LoadGoogleCSVHeader(ref ArrayList alCSVHeader)
        {
            string strPath;
            string strMsg;

            // Google CSVヘッダファイルパス名
            string hFile = "csvftgl.fmt";
            strPath = Application.StartupPath + "\\" + hFile;
            if (!System.IO.File.Exists(strPath))
            {
                strMsg = "[" + strPath + "]  Not File";
                return false;
            }
            StreamReader SR = new StreamReader(strPath, Encoding.Default);
            strMsg = SR.ReadLine();
            alCSVHeader.AddRange(strMsg.Split(','));
            SR.Close();

            return true;
        }
        //***************************************************
        /// <summary>
        /// csvファイルのヘッダーを作成する
        /// </summary>
        //***************************************************
        private void SaveCSVHeader(StreamWriter sw, ref HDDInfoStruct hd)
        {
            // This overload builds the header in code, with per-head column names sized from the
            // given drive info, instead of reading csvft.fmt.
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            sb.Append("Model,");
            sb.Append("SN,");
            sb.Append("RAM,");
            sb.Append("MFGDt,");
            sb.Append("DrivePartNumber,");
            sb.Append("POH,");
            sb.Append("LoadHour,");
            sb.Append("SpinHour,");
            sb.Append("PowerCycle,");
            sb.Append("StartStop,");
            sb.Append("LoadUnload,");
            sb.Append("LdRet,");
            sb.Append("PWRet,");
            sb.Append("EMUnld,");
            sb.Append("Torq,");
            sb.Append("Push,");
            sb.Append("CRC,");
            sb.Append("GS,");
            sb.Append("TempH,");
            sb.Append("TempL,");
            sb.Append("SMARTID,");

            // Two columns per entry of m_iSmartID, named SMT0_C, SMT0_W and so on. Its nine IDs
            // give 18 columns.
            for (int i = 0; i < m_iSmartID.Length; i++)
            {
                sb.Append("SMT" + i.ToString() + "_C" + ",");
                sb.Append("SMT" + i.ToString() + "_W" + ",");
            }


            sb.Append("DST,");
            sb.Append("DST_STAT,");
            sb.Append("DST_SEG,");
            sb.Append("DST_POH,");
            sb.Append("DST_LBA,");


            //Glistの種類
            sb.Append("RHE" + ",");
            sb.Append("RRE" + ",");
            sb.Append("WHE" + ",");
            sb.Append("WRE" + ",");
            sb.Append("NOSEEK" + ",");
            sb.Append("ECC" + ",");
            sb.Append("DAM" + ",");
            sb.Append("LBAERR" + ",");
            sb.Append("CRC_RD" + ",");
            sb.Append("CRC_WR" + ",");
            sb.Append("WFLT" + ",");
            sb.Append("WABT" + ",");
            sb.Append("GSENS" + ",");
            sb.Append("OVERRUN" + ",");
            sb.Append("WSSM" + ",");
            sb.Append("CHAN" + ",");



            //ヘッドアンプ設定値(Current)の項目を作成する。
            for (uint i = 0; i < hd.ziData.uiNumPhyHd; i++)
            {
                // Per-head names start at H0. For example, two heads give H0AmpCur, H0AmpMFG,
                // H1AmpCur and H1AmpMFG.
                sb.Append("H" + (i).ToString() + "AmpCur" + ",");
                sb.Append("H" + (i).ToString() + "AmpMFG" + ",");
            }

            //SERVO関連
            for (uint i = 0; i < hd.ziData.uiNumPhyHd; i++)
            {
                sb.Append("H" + (i).ToString() + "RRO" + ",");
                sb.Append("H" + (i).ToString() + "NRRO" + ",");
                sb.Append("H" + (i).ToString() + "STB" + ",");
                sb.Append("H" + (i).ToString() + "DS" + ",");
                sb.Append("H" + (i).ToString() + "FFTHz" + ",");
                sb.Append("H" + (i).ToString() + "FFTPES" + ",");
            }

            //ゾーン分割
            sb.Append("RHETotal,");
            sb.Append("RHE_MostOD,");
            sb.Append("RHE_OD,");
            sb.Append("RHE_MD,");
            sb.Append("RHE_ID,");
            sb.Append("RHE_MostID,");
            for (uint i = 0; i < hd.ziData.uiNumPhyHd; i++)
            {
                sb.Append("RHE_HD" + (i).ToString() + ",");
            }

            sb.Append("RRETotal,");
            sb.Append("RRE_MostOD,");
            sb.Append("RRE_OD,");
            sb.Append("RRE_MD,");
            sb.Append("RRE_ID,");
            sb.Append("RRE_MostID,");
            for (uint i = 0; i < hd.ziData.uiNumPhyHd; i++)
            {
                sb.Append("RRE" + (i).ToString() + ",");
            }

            sb.Append("WHETotal,");
            sb.Append("WHE_MostOD,");
            sb.Append("WHE_OD,");
            sb.Append("WHE_MD,");
            sb.Append("WHE_ID,");
            sb.Append("WHE_MostID,");
            for (uint i = 0; i < hd.ziData.uiNumPhyHd; i++)
            {
                sb.Append("WHE" + (i).ToString() + ",");
            }

            sb.Append("WRETotal,");
            sb.Append("WRE_MostOD,");
            sb.Append("WRE_OD,");
            sb.Append("WRE_MD,");
            sb.Append("WRE_ID,");
            sb.Append("WRE_MostID,");
            for (uint i = 0; i < hd.ziData.uiNumPhyHd; i++)
            {
                sb.Append("WRE" + (i).ToString() + ",");
            }

            sb.Append("SKETotal,");
            sb.Append("SKE_MostOD,");
            sb.Append("SKE_OD,");
            sb.Append("SKE_MD,");
            sb.Append("SKE_ID,");
            sb.Append("SKE_MostID,");

            sb.Append("ECCTotal,");
            sb.Append("ECC_MostOD,");
            sb.Append("ECC_OD,");
            sb.Append("ECC_MD,");
            sb.Append("ECC_ID,");
            sb.Append("ECC_MostID,");

            sb.Append("DAMTotal,");
            sb.Append("DAM_MostOD,");
            sb.Append("DAM_OD,");
            sb.Append("DAM_MD,");
            sb.Append("DAM_ID,");
            sb.Append("DAM_MostID,");

            sb.Append("WABTTotal,");
            sb.Append("WABT_MostOD,");
            sb.Append("WABT_OD,");
            sb.Append("WABT_MD,");
            sb.Append("WABT_ID,");
            sb.Append("WABT_MostID,");


            //試験条件の項目を作る
            for (int j = 0; j < CSVHeaderClass.m_strBarCode.Length; j++)
            {
                // The names of the test-condition columns come from CSVHeaderClass.m_strBarCode,
                // in its order.
                sb.Append(CSVHeaderClass.m_strBarCode[j] + ",");
            }
            // WriteLine adds the line break after the trailing comma.
            sw.WriteLine(sb);
        }

        //***************************************************
        /// <summary>
        /// テスト名称とエラーコードを取得
        /// </summary>
        //***************************************************
        private void SaveTheEndOfCSV(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            // Writes columns 221 to 223, with no comma after the error codes.
            string strTestName = m_rsltData.TestName;
            sb.Append(strTestName + ",");		// テスト名称を追記
            sb.Append(m_rsltData.ErrCodeOption + ",");

            ushort wOption = 0;

            if (m_rsltData.ErrCodeList != null && m_rsltData.ErrCodeList.Count > 0)
            {
                for (int i = 0; i < m_rsltData.ErrCodeList.Count; i++)
                {
                    if (i != 0)
                    {
                        sb.Append("-");
                    }
                    // This is an unboxing cast, so ErrCodeList must hold boxed ushort values. X3
                    // sets only a minimum width, so codes above 0xFFF print with four digits.
                    wOption = (ushort)m_rsltData.ErrCodeList[i];
                    sb.Append(wOption.ToString("X3"));
                }
            }
            else
            {
                // With no error codes, "001" is written when the drive has any power-on time and
                // "000" otherwise.
                ulong lWork = m_hddinfo.PowerOnHours + m_hddinfo.PowerOnSec;
                // PowerOnHours and PowerOnSec are added as raw numbers; only whether the sum is
                // above zero matters.
                if (lWork > 0)
                {
                    sb.Append("001");
                }
                else
                {
                    sb.Append("000");
                }
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// バイナリエンドデータ
        /// </summary>
        //***************************************************
        private void SaveBinTheEndOfCSV(FileStream fs)
        {
            // TestMode must be decimal text from 0 to 255, otherwise Convert.ToByte throws.
            // LoadBinTheEndOfCSV stores it in that form.
            blog.WriteByte(Convert.ToByte(m_rsltData.TestMode), fs);
            // ErrCodeOption takes 5 characters, which readers use from revision 6. Older files
            // hold 4.
            blog.WriteStrToChars(m_rsltData.ErrCodeOption, 5, fs);
            if (m_rsltData.ErrCodeList != null && m_rsltData.ErrCodeList.Count > 0)
            {
                blog.WriteUInt32((uint)m_rsltData.ErrCodeList.Count, fs);

                for (int i = 0; i < m_rsltData.ErrCodeList.Count; i++)
                {
                    // The same unboxing rule applies: each element must be a boxed ushort.
                    blog.WriteUInt16((ushort)m_rsltData.ErrCodeList[i], fs);
                }
            }
            else
            {
                // The binary form mirrors that rule as a one-element list holding 1 or 0.
                blog.WriteUInt32(1, fs);
                ulong lWork = m_hddinfo.PowerOnHours + m_hddinfo.PowerOnSec;
                if (lWork > 0)
                {
                    blog.WriteUInt16(1, fs);
                }
                else
                {
                    blog.WriteUInt16(0, fs);
                }
            }

            // Four counters are written, then the temperature distribution with its own length
            // prefix, then the byte counts. The reader takes the distribution from revision 5 and
            // the byte counts from revision 10.
            if (m_stSMCSV != null)
            {
                
                // 回数系
                blog.WriteUInt64(m_stSMCSV.ReadCmdCnt, fs);
                blog.WriteUInt64(m_stSMCSV.WriteCmdCnt, fs);
                blog.WriteUInt64(m_stSMCSV.ReadSecCnt, fs);
                blog.WriteUInt64(m_stSMCSV.WriteSecCnt, fs);
                blog.WriteUInt32((uint)m_stSMCSV.TempDisTribution.Length, fs);
                for (int i = 0; i < m_stSMCSV.TempDisTribution.Length; i++)
                {
                    blog.WriteUInt16(m_stSMCSV.TempDisTribution[i], fs);
                }
                blog.WriteUInt64(m_stSMCSV.WriteByte, fs);
                blog.WriteUInt64(m_stSMCSV.ReadByte, fs);
            }
            else
            {
                // 回数系
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
                // A zero length makes the reader create an empty distribution array.
                blog.WriteUInt32(0, fs);
                blog.WriteUInt64(0, fs);
                blog.WriteUInt64(0, fs);
            }
            // The test name is stored in 100 characters and read back from revision 8.
            blog.WriteStrToChars(m_rsltData.TestName, 100, fs);
        }
        //***************************************************
        /// <summary>
        /// バイナリエンドデータを取得
        /// </summary>
        //***************************************************
        private void LoadBinTheEndOfCSV(FileStream fs, uint uiRev)
        {
            // TestMode comes back as the byte's decimal text, which SaveBinTheEndOfCSV can parse
            // again.
            m_rsltData.TestMode = blog.ReadByte(fs).ToString("");
            if (uiRev >= 6)
            {
                m_rsltData.ErrCodeOption = blog.ReadCharsToStr(5, fs);
            }
            else
            {
                m_rsltData.ErrCodeOption = blog.ReadCharsToStr(4, fs);
            }
            if (uiRev >= 4)
            {
                uint uiSize = blog.ReadUInt32(fs);
                // Before revision 4 the list is not read, so it keeps whatever the new
                // ResultStruct from LoadBinTotalResult holds.
                m_rsltData.ErrCodeList = new ArrayList();
                for (int i = 0; i < uiSize; i++)
                {
                    m_rsltData.ErrCodeList.Add(blog.ReadUInt16(fs));
                }
            }
            if (uiRev >= 5)
            {
                m_stSMCSV.ReadCmdCnt = blog.ReadUInt64(fs);
                m_stSMCSV.WriteCmdCnt = blog.ReadUInt64(fs);
                m_stSMCSV.ReadSecCnt = blog.ReadUInt64(fs);
                m_stSMCSV.WriteSecCnt = blog.ReadUInt64(fs);
                // The stored count sizes the array, so a count of zero gives an empty array.
                m_stSMCSV.TempDisTribution = new ushort[(int)blog.ReadUInt32(fs)];
                for (int i = 0; i < m_stSMCSV.TempDisTribution.Length; i++)
                {
                    m_stSMCSV.TempDisTribution[i] = blog.ReadUInt16(fs);
                }
                if (uiRev >= 10)
                {
                    m_stSMCSV.WriteByte = blog.ReadUInt64(fs);
                    m_stSMCSV.ReadByte = blog.ReadUInt64(fs);
                }
            }
            if (uiRev >= 8)
            {
                m_rsltData.TestName = blog.ReadCharsToStr(100, fs);
                // For Evvenia tests a dump object is recreated from the stored result byte, so
                // that text output reports it as if the dump had been added.
                if (m_rsltData.TestName == "Evvenia Evaluation" || m_rsltData.TestName == "Evvenia Option")
                {
                    // A dump set before decoding is left in place with its own result code.
                    if (m_EvveniaDump == null)
                    {
                        m_EvveniaDump = new EvveniaDump();
                        m_EvveniaDump.m_bDSTResultCode = EvveniaRslt;
                    }
                }
            }
        }

        //***************************************************
        /// <summary>
        /// SMARTの情報を取り込む
        /// </summary>
        //***************************************************
        public void SaveSMARTData01(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            // Writes columns 224 to 226: command counts, transfer counts and the temperature
            // distribution.
            sb.Append(",");
            if (m_stSMCSV != null)
            {
                // Read and write counts share one field, separated by a slash, for example 120/45.
                sb.Append(m_stSMCSV.ReadCmdCnt.ToString("") + "/");
                sb.Append(m_stSMCSV.WriteCmdCnt.ToString("") + ",");
                // Only six model types are listed in this group, and PRODUCT_8JOCards7EngA01X is
                // not among them, so that type prints sector counts.
                if (m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_OSPREY ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOPHELTEngA01 ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOPlutoEngB01 ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_8JOTestanosaEngC01||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_11JO_SHIJO_Eversole ||
                    m_hddinfo.ModelType == (int)HicModelTypeDefine.PRODUCT_11JO_MIJO_Coffinberry)
                {
                    sb.Append(m_stSMCSV.ReadByte.ToString("") + "/");
                    sb.Append(m_stSMCSV.WriteByte.ToString("") + ",");

                }
                else
                {
                    sb.Append(m_stSMCSV.ReadSecCnt.ToString("") + "/");
                    sb.Append(m_stSMCSV.WriteSecCnt.ToString("") + ",");
                }
                for (int i = 0; i < m_stSMCSV.TempDisTribution.Length; i++)
                {
                    // Each bucket becomes four hex digits, for example 10 and 300 give 000A012C.
                    sb.Append(m_stSMCSV.TempDisTribution[i].ToString("X4"));
                }
                sb.Append("H");
            }
            else
            {
                sb.Append("0/0,");
                sb.Append("0/0,");
                // Forty zeros, the width of ten four-digit buckets.
                sb.Append("0000000000000000000000000000000000000000H");
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// バーコードコンテンツ情報を取り込む
        /// </summary>
        //***************************************************
        public void SaveBarCodeConts03(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            // Writes column 227, the mechanical serial from slot 34, with a comma on each side.
            // Without a barcode list the field is empty.
            sb.Append(",");
            if (m_barCode != null)
            {
                // LoadBinHiUtility fills slot 34 only from revision 6, and the list must have at
                // least 35 entries.
                sb.Append(m_barCode[34].ToString().Trim());
            }
            sb.Append(",");
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// 分類ごとの件数を追記する
        /// </summary>
        //***************************************************
        public void SaveSumupRDM(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;

            int iColMax = 10;
            int iColWork = 0;
            // Writes columns 233 to 237, one field for each summary column 1 to 5, and uses only
            // the first table in the list.
            sb.Append(",");
            if (m_alSumupRDM != null)
            {
                if (m_alSumupRDM.Count > 0)
                {
                    // Only element 0 is written here; later tables in the list appear only in the
                    // binary file.
                    long[,] lWot = (long[,])m_alSumupRDM[0];
                    // Each of the five fields lists one column across all rows, separated by "/",
                    // padded to 10 slots. For example, 3 rows give "a/b/c///////".
                    for (iColWork = 0; iColWork <= lWot.GetUpperBound(0); iColWork++)
                    {
                        sb.Append(lWot[iColWork, 1]);
                        if (iColWork != lWot.GetUpperBound(0))
                        {
                            sb.Append("/");
                        }
                    }
                    // Padding starts at the row count, so for ten or fewer rows the separators and
                    // padding together always make nine slashes.
                    for (int dLoop = iColWork; dLoop < iColMax; dLoop++)
                    {
                        sb.Append("/");
                    }

                    sb.Append(",");
                    for (iColWork = 0; iColWork <= lWot.GetUpperBound(0); iColWork++)
                    {
                        sb.Append(lWot[iColWork, 2]);
                        if (iColWork != lWot.GetUpperBound(0))
                        {
                            sb.Append("/");
                        }
                    }
                    for (int dLoop = iColWork; dLoop < iColMax; dLoop++)
                    {
                        sb.Append("/");
                    }

                    sb.Append(",");
                    for (iColWork = 0; iColWork <= lWot.GetUpperBound(0); iColWork++)
                    {
                        sb.Append(lWot[iColWork, 3]);
                        if (iColWork != lWot.GetUpperBound(0))
                        {
                            sb.Append("/");
                        }
                    }
                    for (int dLoop = iColWork; dLoop < iColMax; dLoop++)
                    {
                        sb.Append("/");
                    }

                    sb.Append(",");
                    for (iColWork = 0; iColWork <= lWot.GetUpperBound(0); iColWork++)
                    {
                        sb.Append(lWot[iColWork, 4]);
                        if (iColWork != lWot.GetUpperBound(0))
                        {
                            sb.Append("/");
                        }
                    }
                    for (int dLoop = iColWork; dLoop < iColMax; dLoop++)
                    {
                        sb.Append("/");
                    }

                    sb.Append(",");
                    for (iColWork = 0; iColWork <= lWot.GetUpperBound(0); iColWork++)
                    {
                        sb.Append(lWot[iColWork, 5]);
                        if (iColWork != lWot.GetUpperBound(0))
                        {
                            sb.Append("/");
                        }
                    }
                    for (int dLoop = iColWork; dLoop < iColMax; dLoop++)
                    {
                        sb.Append("/");
                    }
                }
                else
                {
                    // An empty list still writes five fields of 9 slashes each, the same width as
                    // a full 10-slot field.
                    for (uint i = 0; i < iColMax - 1; i++)
                    {
                        sb.Append("/");
                    }
                    sb.Append(",");
                    for (uint i = 0; i < iColMax - 1; i++)
                    {
                        sb.Append("/");
                    }
                    sb.Append(",");
                    for (uint i = 0; i < iColMax - 1; i++)
                    {
                        sb.Append("/");
                    }
                    sb.Append(",");
                    for (uint i = 0; i < iColMax - 1; i++)
                    {
                        sb.Append("/");
                    }
                    sb.Append(",");
                    for (uint i = 0; i < iColMax - 1; i++)
                    {
                        sb.Append("/");
                    }
                }
            }
            else
            {
                for (uint i = 0; i < iColMax - 1; i++)
                {
                    sb.Append("/");
                }
                sb.Append(",");
                for (uint i = 0; i < iColMax - 1; i++)
                {
                    sb.Append("/");
                }
                sb.Append(",");
                for (uint i = 0; i < iColMax - 1; i++)
                {
                    sb.Append("/");
                }
                sb.Append(",");
                for (uint i = 0; i < iColMax - 1; i++)
                {
                    sb.Append("/");
                }
                sb.Append(",");
                for (uint i = 0; i < iColMax - 1; i++)
                {
                    sb.Append("/");
                }
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// 分類ごとの件数を保存する
        /// </summary>
        //***************************************************
        public void SaveBinSumupRDM(FileStream fs)
        {
	        // Writes the table count and every table in the list, unlike the text writer, which
	        // uses only the first.
	        if(m_alSumupRDM!=null)
            {
                blog.WriteUInt32((uint)m_alSumupRDM.Count, fs);
		        if(m_alSumupRDM.Count>0)
                {
                        for( int iLoop =0 ; iLoop < m_alSumupRDM.Count ; iLoop++ )
                        {

                            long[,] lWot = (long[,])m_alSumupRDM[iLoop];

                            // Each table is stored as row count, column count, then five runs of
                            // UInt64 for columns 1 to 5. Column 0 is not stored.
                            blog.WriteUInt32((uint)(lWot.GetUpperBound(0)+1), fs);
                            blog.WriteUInt32((uint)(lWot.GetUpperBound(1)+1), fs);

                            // 件数を取る
                            for (int ilPos = 0; ilPos <= (lWot.GetUpperBound(0)); ilPos++)
                            {
                                blog.WriteUInt64((uint)lWot[ilPos,1], fs);
                                // Each column is also echoed to the console, with its values
                                // separated by slashes.
                                Console.Write(lWot[ilPos, 1].ToString("") + "/");
                            }
                            Console.WriteLine("");
                            for (int ilPos = 0; ilPos <= (lWot.GetUpperBound(0)); ilPos++)
                            {
                                blog.WriteUInt64((uint)lWot[ilPos, 2], fs);
                                Console.Write(lWot[ilPos, 2].ToString("") + "/");
                            }
                            Console.WriteLine("");
                            for (int ilPos = 0; ilPos <= (lWot.GetUpperBound(0)); ilPos++)
                            {
                                blog.WriteUInt64((uint)lWot[ilPos, 3], fs);
                                Console.Write(lWot[ilPos, 3].ToString("") + "/");
                            }
                            Console.WriteLine("");
                            for (int ilPos = 0; ilPos <= (lWot.GetUpperBound(0)); ilPos++)
                            {
                                blog.WriteUInt64((uint)lWot[ilPos, 4], fs);
                                Console.Write(lWot[ilPos, 4].ToString("") + "/");
                            }
                            Console.WriteLine("");
                            for (int ilPos = 0; ilPos <= (lWot.GetUpperBound(0)); ilPos++)
                            {
                                blog.WriteUInt64((uint)lWot[ilPos, 5], fs);
                                Console.Write(lWot[ilPos, 5].ToString("") + "/");
                            }
                            Console.WriteLine("");
                        }
		        }

	        }
            else
            {
		        // A null list is stored as a count of 0, which LoadBinSumupRDM treats as no
		        // summary.
		        blog.WriteUInt32(0, fs);
	        }
        }
        //***************************************************
        /// <summary>
        /// 分類ごとの件数を読み込む
        /// </summary>
        //***************************************************
        public void LoadBinSumupRDM(FileStream fs, uint uiRev)
        {
            // This block exists from revision 14. With a count of 0 or an older file, m_alSumupRDM
            // keeps its previous value.
            if (uiRev >= 14)
            {
                uint ulCnt = blog.ReadUInt32(fs);

                if (ulCnt > 0)
                {
                    m_alSumupRDM = new ArrayList();
                    int iLen1 = 0;
                    int iLen2 = 0;

                    for (int iLoop = 0; iLoop < ulCnt; iLoop++)
                    {
                        // Rows and columns are taken as stored. Column 0 of each row stays zero
                        // because it is never written.
                        iLen1 = (int)blog.ReadUInt32(fs);
                        iLen2 = (int)blog.ReadUInt32(fs);

                        // The array is rebuilt with the stored dimensions, so at least 6 columns
                        // are needed for indexes 1 to 5.
                        long[,] lWot = new long[iLen1, iLen2];
                        for (int ilPos = 0; ilPos <= (lWot.GetUpperBound(0)); ilPos++)
                        {
                            lWot[ilPos, 1] = (long)blog.ReadUInt64(fs);
                            Console.Write(lWot[ilPos, 1].ToString("") + "/");
                        }
                        Console.WriteLine("");
                        for (int ilPos = 0; ilPos <= (lWot.GetUpperBound(0)); ilPos++)
                        {
                            lWot[ilPos, 2] = (long)blog.ReadUInt64(fs);
                            Console.Write(lWot[ilPos, 2].ToString("") + "/");
                        }
                        Console.WriteLine("");
                        for (int ilPos = 0; ilPos <= (lWot.GetUpperBound(0)); ilPos++)
                        {
                            lWot[ilPos, 3] = (long)blog.ReadUInt64(fs);
                            Console.Write(lWot[ilPos, 3].ToString("") + "/");
                        }
                        Console.WriteLine("");
                        for (int ilPos = 0; ilPos <= (lWot.GetUpperBound(0)); ilPos++)
                        {
                            lWot[ilPos, 4] = (long)blog.ReadUInt64(fs);
                            Console.Write(lWot[ilPos, 4].ToString("") + "/");
                        }
                        Console.WriteLine("");
                        for (int ilPos = 0; ilPos <= (lWot.GetUpperBound(0)); ilPos++)
                        {
                            lWot[ilPos, 5] = (long)blog.ReadUInt64(fs);
                            Console.Write(lWot[ilPos, 5].ToString("") + "/");
                        }
                        Console.WriteLine("");

                        m_alSumupRDM.Add(lWot);
                    }
                }
            }
        }
        //***************************************************
        /// <summary>
        /// ATI Header Table情報を取り込む
        /// </summary>
        //***************************************************
        public void SaveATIHeaderTable(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            // Writes column 238, empty when there is no SMART object.
            sb.Append(",");
            if (m_stSMCSV != null)
            {
                // 0x8000 as ATI status marks no valid rewrite count, so the column is left empty.
                if (m_stSMCSV.ATIStatus != 0x8000)
                {
                    sb.Append(m_stSMCSV.ATIReWriteCnt);
                }
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// ATI Header Table情報を保存する
        /// </summary>
        //***************************************************
        public void SaveBinATIHeaderTable(FileStream fs)
        {
            // Two UInt32 values, count then status, which LoadBinATIHeaderTable reads back from
            // revision 14.
            blog.WriteUInt32(m_stSMCSV.ATIReWriteCnt, fs);
            blog.WriteUInt32(m_stSMCSV.ATIStatus, fs);
        }
        //***************************************************
        /// <summary>
        /// ATI Header Table情報を取り込む
        /// </summary>
        //***************************************************
        public void LoadBinATIHeaderTable(FileStream fs, uint uiRev)
        {
            if (uiRev >= 14)
            {
                m_stSMCSV.ATIReWriteCnt = blog.ReadUInt32(fs);
                m_stSMCSV.ATIStatus = blog.ReadUInt32(fs);
            }
        }
        //***************************************************
        /// <summary>
        /// 最後のRHE CHS情報を取り込む
        /// </summary>
        //***************************************************
        public void SaveLatestRHE_CHS(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            // Writes column 239. For example, cylinder 1200, head 2 and sector 37 give 1200$2$37.
            sb.Append(",");
            if (m_LatestRHE != null)
            {
                // The all-ones cylinder, head 0xFF and sector values are the "none" marker written
                // by SaveBinLatestRHE_CHS; only a real address is printed as "cyl$head$sector".
                if ((m_LatestRHE.ulCyl != ulong.MaxValue) && (m_LatestRHE.btHd != 0xFF) && (m_LatestRHE.uiSct != uint.MaxValue))
                {
                    sb.Append(m_LatestRHE.ulCyl + "$" + m_LatestRHE.btHd + "$" + m_LatestRHE.uiSct);
                }
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// 最後のRHE CHS情報を保存する
        /// </summary>
        //***************************************************
        public void SaveBinLatestRHE_CHS(FileStream fs)
        {
            if (m_LatestRHE == null)
            {
                // A missing record is written as all-ones fields, so the reader always gets the
                // same 13 bytes.
                blog.WriteUInt64(ulong.MaxValue, fs);
                blog.WriteByte(0xFF, fs);
                blog.WriteUInt32(uint.MaxValue, fs);
            }
            else
            {
                blog.WriteUInt64(m_LatestRHE.ulCyl, fs);
                blog.WriteByte(m_LatestRHE.btHd, fs);
                blog.WriteUInt32(m_LatestRHE.uiSct, fs);
            }
        }
        //***************************************************
        /// <summary>
        /// 最後のRHE CHS情報を取得
        /// </summary>
        //***************************************************
        public void LoadBinBinLatestRHE_CHS(FileStream fs, uint uiRev)
        {
            // Before revision 15, m_LatestRHE keeps its previous value.
            if (uiRev >= 15)
            {
                // Stored marker values come back unchanged, so the text writer again leaves the
                // field empty.
                m_LatestRHE = new CHSRecord();
                m_LatestRHE.ulCyl = blog.ReadUInt64(fs);
                m_LatestRHE.btHd = blog.ReadByte(fs);
                m_LatestRHE.uiSct = blog.ReadUInt32(fs);
            }
        }
        //***************************************************
        /// <summary>
        /// Life average temperature情報を取り込む
        /// </summary>
        //***************************************************
        public void SaveLifeAvetemp(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            // Writes column 240, empty when there is no SMART object.
            sb.Append(",");
            if (m_stSMCSV != null)
            {
                // 0xFFFF as average temperature means not available; the column is then left
                // empty.
                if (((ushort)m_stSMCSV.AverageTemperature) != 0xFFFF)
                {
                    // The value is signed, so a negative average prints with its minus sign, for
                    // example -5.
                    sb.Append(m_stSMCSV.AverageTemperature);
                }
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// Life average temperature情報を保存する
        /// </summary>
        //***************************************************
        public void SaveBinLifeAvetemp(FileStream fs)
        {
            // The value is cast to ushort so that a negative temperature is stored in two's
            // complement and read back as short.
            Int16 int16AveTmp = m_stSMCSV.AverageTemperature;
            // Two bytes, which LoadBinLifeAvetemp reads back from revision 16. For example, -5 is
            // stored as 0xFFFB.
            blog.WriteUInt16((ushort)m_stSMCSV.AverageTemperature, fs);
        }
        //***************************************************
        /// <summary>
        /// Life average temperature情報を取得
        /// </summary>
        //***************************************************
        public void LoadBinLifeAvetemp(FileStream fs, uint uiRev)
        {
            if (uiRev >= 16)
            {
                m_stSMCSV.AverageTemperature = (short)blog.ReadUInt16(fs);
            }
        }
        //***************************************************
        /// <summary>
        /// 最後のDelta FH情報を取り込む
        /// </summary>
        //***************************************************
        public void SaveLatestdFH(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            // Writes column 241: each delta as at least four hex digits, then H. For example, 18
            // and 255 give 001200FFH.
            sb.Append(",");
            if (m_stSMCSV != null)
            {
                for (int i = 0; i < m_stSMCSV.LatestDeltaFH.Length; i++)
                {
                    // X4 sets only a minimum width, so a larger or negative value prints with more
                    // digits.
                    sb.Append(m_stSMCSV.LatestDeltaFH[i].ToString("X4"));
                }
                sb.Append("H");
            }
            else
            {
                // The placeholder length is taken from m_stSMCSV as well, so the null branch
                // depends on the same object being present.
                for (int i = 0; i < m_stSMCSV.LatestDeltaFH.Length; i++)
                {
                    sb.Append("0000");
                }
                sb.Append("H");
            }
            sw.Write(sb);
        }
        //***************************************************
        /// <summary>
        /// 最後のDelta FH情報を保存する
        /// </summary>
        //***************************************************
        public void SaveBinLatestdFH(FileStream fs)
        {
            if (m_stSMCSV != null)
            {
                // A count is written, then one UInt32 per value. The reader takes them from
                // revision 16 and casts them back to int.
                blog.WriteUInt32((uint)m_stSMCSV.LatestDeltaFH.Length, fs);
                for (int i = 0; i < m_stSMCSV.LatestDeltaFH.Length; i++)
                {
                    blog.WriteUInt32((uint)m_stSMCSV.LatestDeltaFH[i], fs);
                }
            }
            else
            {
                blog.WriteUInt32((uint)m_stSMCSV.LatestDeltaFH.Length, fs);
                for (int i = 0; i < m_stSMCSV.LatestDeltaFH.Length; i++)
                {
                    blog.WriteUInt32(0, fs);
                }
            }
        }
        //***************************************************
        /// <summary>
        /// 最後のDelta FH情報を取得
        /// </summary>
        //***************************************************
        public void LoadSaveLatestdFH(FileStream fs, uint uiRev)
        {
            if (uiRev >= 16)
            {
                // The stored count sizes the new array. Before revision 16 the existing array is
                // kept.
                int dSize = (int)blog.ReadUInt32(fs);
                m_stSMCSV.LatestDeltaFH = new int[dSize];
                for (int i = 0; i < m_stSMCSV.LatestDeltaFH.Length; i++)
                {
                    m_stSMCSV.LatestDeltaFH[i] = (int)blog.ReadUInt32(fs);
                }
            }
        }
        /// <summary>
        /// バイナリファイルを読み込む
        /// </summary>
        public UInt32 DecodeBinFile(FileStream fs, UInt32 uiSizeAll, UInt32 uiRev, UInt32 uiSizeHead, UInt32 uiOrig)
        {

            UInt32 ulSize = 0;

            // UserDataBlock
            m_userInfo = new UserInfoStruct();

            // This local BinaryLogFile shadows the field. The Load methods called below use the
            // field blog, not this instance.
            BinaryLogFile blog = new BinaryLogFile();

            // The check adds 16 back because the caller has already consumed the 16-byte header,
            // while uiSizeAll counts header plus data. When fewer bytes remain than the header
            // promised, the record is treated as truncated and nothing is decoded; 0 is returned.
            if (fs.Length - fs.Position + 16 < uiSizeAll)
            {
                // The stream position is not moved here, so the caller has to skip the record
                // itself.
                return ulSize;
            }

            // The origin code in the header selects the layout. 0xF100 and 0xF101 are records
            // composed by the utility, with only barcode-style header strings. 0xF110 is the full
            // layout written by SaveCSVBinaryLog.
            if (uiOrig == 0xF100 ||
               uiOrig == 0xF101)
            {
                // HiUtilityのヘッダー情報
                LoadBinHiUtility(fs, uiRev);
            }
            else if (uiOrig == 0xF110)
            {
                // The load order must mirror the SaveBin order in SaveCSVBinaryLog exactly,
                // because the binary format has no field tags. Each reader consumes a fixed number
                // of bytes, or a counted run, from the current position.
                LoadBinBarCodeConts01(fs, uiRev);
                // 合計結果を読み込み
                LoadBinTotalResult(fs, uiRev);
                // This call must follow LoadBinBarCodeConts01 and LoadBinTotalResult, because
                // revision 0 reads use barcode slot 29. The later per-head readers need uiNumPhyHd
                // from it.
                LoadBinHDDInfo(fs, uiRev);

                // SMARTデータを読み込み
                LoadBinSMARTData(fs, uiRev);
                // SMART Self Testデータを読み込み
                LoadBinSelfTestData(fs, uiRev);
                // Event Log Cylinder読み込み
                LoadBinEventData01(fs, uiRev);
                // ヘッドアンプデータを読み込み
                LoadBinHeadAmpData(fs, uiRev);
                // Servo　Calibrationデータを読み込み
                LoadBinServoData(fs, uiRev);

                // The port number is read into the public field m_iPortNum rather than returned,
                // so callers read it from the object after decoding.
                LoadBinBarCodeConts02(fs, ref m_iPortNum);
                // LoadBinUserinfo writes some fields through the ref parameter and others straight
                // into m_userInfo. Both refer to m_userInfo here only because this call passes the
                // field itself.
                LoadBinUserinfo(fs, ref m_userInfo, uiRev);

                // LoadBinTheEndOfCSV writes into m_stSMCSV, so it has to run after
                // LoadBinSMARTData has created that object.
                LoadBinTheEndOfCSV(fs, uiRev);

                // DefectDataを読み込み
                LoadBinDefectData(fs, uiRev);

                // ヘッドアンプデータを読み込み
                LoadBinHeadAmpData02(fs, uiRev);

                // Servo　Calibrationデータを読み込み
                LoadBinServoData02(fs, uiRev);

                // RDMの集計データを読み込み
                LoadBinSumupRDM(fs, uiRev);

                // ATI Header Tableを読み込み
                LoadBinATIHeaderTable(fs, uiRev);

                // 最後のRHE CHS
                LoadBinBinLatestRHE_CHS(fs, uiRev);

                // Avetemp
                LoadBinLifeAvetemp(fs, uiRev);

                // Delta FH
                LoadSaveLatestdFH(fs, uiRev);
            }

            // ulSize is never changed, so the method always returns 0. A caller cannot use the
            // return value to tell success from a truncated record.
            return ulSize;
        }

        /// <summary>
        /// What DecodeBinFile read: the result, user, drive and barcode information.
        /// </summary>
        public void GetDecodedInfo(ref ResultStruct rsltData, ref UserInfoStruct userInfo, ref HDDInfoStruct hddinfo, ref BarcodeContsClass barCode)
        {
            // Hands out the decoded fields. The barcode list is a reference, so the caller and
            // this object share the same list.
            rsltData = m_rsltData;
            userInfo = m_userInfo;
            hddinfo = m_hddinfo;
            barCode = m_barCode;
        }
        //***************************************************
        /// <summary>
        /// 前回の検査結果チェック
        /// </summary>
        //***************************************************
        public int CheckBaseTestResult(HDDInfoStruct hddInfo, ref string stPath)
        {
            string astrLogCSVName = logDir;
            int iCnt = 0;
            // Returns -1 and an empty path when no row matches.
            int iRet = -1;
            stPath = "";

            string[] AllFiles;
            string[] s1 = new string[2];

            // Only yesterday's and today's .tab files are searched for the previous result.
            s1[0] = String.Format("{0:yyyyMMdd}", DateTime.Today.AddDays(-1)) + "_*.tab";
            s1[1] = String.Format("{0:yyyyMMdd}", DateTime.Today) + "_*.tab";

            StreamReader SR;
            string sLine;
            string[] sWorksplit;
            string wSerial1, wSerial2;

            foreach (string ler in s1)
            {
                // The log folder is created if absent, so that GetFiles does not throw on a first
                // run.
                Directory.CreateDirectory(astrLogCSVName);
                // Every tester's file for those days is searched, not only this tester's.
                AllFiles = Directory.GetFiles(astrLogCSVName, ler);

                foreach (string s in AllFiles)
                {
                    // Row counting restarts in each file, so the returned index is relative to the
                    // file named by stPath.
                    iCnt = 0;

                    // 見つかったログを全て取る
                    SR = new StreamReader(s, Encoding.Default);

                    while (SR.Peek() != -1)
                    {
                        sLine = SR.ReadLine();
                        if (sLine != "")
                        {
                            sWorksplit = sLine.Split(',');
                            // Rows with fewer than 8 fields are skipped and not counted, the same
                            // rule UpdataTABFile uses.
                            if (sWorksplit.Length >= 8)
                            {
                                // CSVからシリアル取り出し
                                wSerial1 = sWorksplit[4];
                                // Hiutilityで印刷したシリアル取り出し
                                wSerial2 = hddInfo.SerialNo;

                                if (wSerial1.Length > 7)
                                {
                                    // For this product, the log-side serial is cut to its last 6
                                    // characters while the drive serial keeps 8, so matching
                                    // depends on how the stored serial was written.
                                    if (hddInfo.ProductType == (int)HicProductCodeDefine.PRODUCT_MEKA_GC_AVA)
                                    {
                                        wSerial1 = wSerial1.Substring(wSerial1.Length - 6, 6);
                                    }
                                    else
                                    {
                                        wSerial1 = wSerial1.Substring(wSerial1.Length - 8, 8);
                                    }
                                }
                                if (wSerial2.Length > 7)
                                {
                                    wSerial2 = wSerial2.Substring(wSerial2.Length - 8, 8);
                                }

                                if (wSerial2 == wSerial1)
                                {
                                    // The return value is the data-row index within the file,
                                    // counting only lines with at least 8 fields. The last match
                                    // across both days wins; -1 means not found.
                                    iRet = iCnt;
                                    stPath = s;
                                }
                                iCnt++;
                            }
                        }
                    }
                    SR.Close();
                }
            }
            return iRet;
        }
    }
    #endregion

}
