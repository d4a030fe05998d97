/*
 * Base class for one HDD test step. It holds the drive info, the LBA range, the block size, the
 * error limit and the step result, and it provides default virtual hooks that a derived test
 * overrides. A caller wires the I/O with SetIO, gives drive info with SetHddinfo, and fills the
 * range with CalcPara and SetParameters. MakeThread then runs RunThread on an MTA thread, while
 * GetProgress reports how far m_ulLBA has moved through the range. Error text builds up in
 * StringBuilders that the Get*Log methods hand off and replace. The class also looks up error
 * messages in files beside the executable, judges classification and disposition from the result
 * codes, and offers byte-order and hex-dump helpers.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using System.IO;
using NorteVex.Common;
using NorteVex.GUI.PCICard;
using NorteVexDirectIO;

namespace NorteVex.HDDTestSequence {
	public class HDDTests {
		//レジスタ構成定数
		protected const byte REG_FT		= 0x00;
		/// <summary>
		/// Offsets run from 0x00 to 0x0B, with each EX register placed at the offset just after its
		/// base register, and DH and CMD have no EX partner.
		/// </summary>
		protected const byte REG_FTEX	= 0x01;
		protected const byte REG_SN		= 0x02;
		protected const byte REG_SNEX	= 0x03;
		protected const byte REG_SC		= 0x04;
		protected const byte REG_SCEX	= 0x05;
		protected const byte REG_CL		= 0x06;
		protected const byte REG_CLEX	= 0x07;
		protected const byte REG_CH		= 0x08;
		protected const byte REG_CHEX	= 0x09;
		protected const byte REG_DH		= 0x0A;
		protected const byte REG_CMD	= 0x0B;

		public	int			SecurityLevel;
		public	bool		m_IsEnableLog;
		/// <summary>
		/// Holds the builder most recently handed out by GetErrorLog, GetStdErrorLog or
		/// GetReferenceLog, and each of those calls overwrites it.
		/// </summary>
		public	StringBuilder stempReturn;
		protected UserInfoStruct m_UserInfo;

		//Add for SUN Jensen HDD Interface(2005/9/8)
		protected SelviNor.AspiIO m_aiTest;

		//Add for Surf family
		protected DirectIO			m_diTest;

		protected PortInfo			m_ptAtaIO;
		protected HDDInfoStruct		m_Hddinfo;

		protected string			m_strModel;
		/// <summary>
		/// Copied from the drive info in SetParameters, and exposed through Over48BitLBAFlag.
		/// </summary>
		protected bool				over48bitLBAFlag;

		public byte	m_Status;
		public uint	m_uiOrigCode;
		/// <summary>
		/// Both port properties return 0 here, and derived tests override them to report their own
		/// port.
		/// </summary>
		public virtual int pTestPortIndex {get{return 0;}}
		public virtual int pTestPortNumber {get{return 0;}}

		public string	m_StepName;
		public string	m_StepNameDisplay;
		protected double		m_Progress;
		protected int			m_iRsltCode;
		protected DateTime		m_startTime, m_endTime;
		protected StepResultStruct	m_StepResult;
		protected StringBuilder	m_strErrMsg = new StringBuilder();		//HDDC Only
		protected StringBuilder	m_strErrMsg_STD = new StringBuilder();		//Standard log or Reference log
		protected StringBuilder	m_strRefMsg = new StringBuilder();
		/// <summary>
		/// Every base history and log-header method replaces this with a fresh empty builder and
		/// returns it, so the base class always yields empty text.
		/// </summary>
		protected StringBuilder m_strDmy = new StringBuilder();	//for dmy seq.
		public ArrayList		m_alCommandLIst = new ArrayList();
		protected ArrayList		m_SpecList;

		/// <summary>
		/// SetParameters resets this to 0, and CalcPara sets it to 180 for the "Option MBR Erase"
		/// item.
		/// </summary>
		public int	m_iEndTimeSec;

		protected ulong			m_ulStartLBA,		m_ulEndLBA;
		protected int			m_iBlock;
		protected ulong			m_ulMaxError;
		/// <summary>
		/// GetProgress reads m_ulLBA rather than m_ulCurLBA, so a derived test must advance m_ulLBA
		/// for progress to move.
		/// </summary>
		protected ulong			m_ulCurLBA;
		protected ulong			m_ulLBA;
		protected ulong			m_ulErrNum;
		protected ulong			currentCycle;
		protected ulong			maxCycle;
		public ulong	CurrentCycle {get{return currentCycle;}set{currentCycle = value;}}
		public ulong	MaxCycle {get{return maxCycle;}set{maxCycle = value;}}
		public bool Over48BitLBAFlag	{get{return over48bitLBAFlag;}set{over48bitLBAFlag = value;}}

		public string		SaveFilePath="";
		/// <summary>
		/// Set to true only when TestOption2 is 1, and nothing in this class sets it back to false.
		/// </summary>
		protected bool		FailSkip;
		public bool FailSkipFlag{get{return FailSkip;}}

		/// <summary>
		/// Sized by SetMaxErrorNumber to exactly the error limit, and each call to it allocates a
		/// new array that drops the earlier entries.
		/// </summary>
		protected ErrorInfoStruct	[]m_ErrInfo;
		protected int	m_iRepairFlag;
		protected int	m_iRepairLogFlag;
		protected ulong	m_ulMaxRepair;
		protected ulong	m_ulCurRepair;

		/// <summary>
		/// Sleep polls this flag, and Resume clears it from another thread to release the waiting
		/// thread.
		/// </summary>
		public	bool	bSleep;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public HDDTests() {
		}

		public void SetIO(DirectIO diTest, PortInfo ptAtaIO){
			// The ATA-style I/O and the port info are stored together, and the port is kept in
			// m_ptAtaIO whichever overload is used.
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
		}

		//Add for SUN Jensen
		public void SetIO(SelviNor.AspiIO diTest, PortInfo ptScsiIO){
			// The SCSI-style overload stores its port in the same m_ptAtaIO field, so whichever
			// SetIO call runs last decides the port.
			m_aiTest = diTest;
			m_ptAtaIO = ptScsiIO;
		}

		public void SetHddinfo(HDDInfoStruct hddinfo){
			m_Hddinfo = hddinfo;
		}

		public void SetStartLBA(ulong ulStartLBA){
			m_ulStartLBA = ulStartLBA;
		}
		public void SetEndLBA(ulong ulEndLBA) {
			m_ulEndLBA = ulEndLBA;
		}
		public void SetBlock(int iBlock) {
			m_iBlock = iBlock;
		}
		public void SetModel(string strModel) {
			m_strModel = strModel;
		}
		public void SetStepResult(StepResultStruct stepResult){
			m_StepResult = stepResult;
		}

		/// <summary>
		/// The order matters: the main code is stored and listed first, then its message is looked
		/// up into ErrCodeL10_Message, which always gets a fallback text. Next come the stop flag
		/// and the result code, and last the five most recent commands are appended to the error
		/// log, which adds nothing in the base class.
		/// </summary>
		public void SetStepResultInCaseOfFail(int iL1ErrCode, int iStopFlag, int iRsltCode){
			SetL1ErrortCode(iL1ErrCode);
			GetLevel10FAMessage((ushort)iL1ErrCode, 1, ref m_StepResult.ErrCodeL10_Message);
			SetTestStopFlag(iStopFlag);
			SetResultCode(iRsltCode);
			m_strErrMsg.Append(GetCommandHistoryLast5());
		}
		public void SetResultCode(int iRsltCode) {
			m_iRsltCode = iRsltCode;
		}
		public void SetL1ErrortCode(int iL1ErrCode) {
			// The code is cut to 16 bits. It also goes onto ErrCodeList, so repeated calls keep
			// every code while ErrCodeL10_main holds only the last one.
			m_StepResult.ErrCodeL10_main = (ushort)iL1ErrCode;
			m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
		}
		public void AddL1ErrorCodeList(ushort usL1ErrCode){
			m_StepResult.ErrCodeList.Add(usL1ErrCode);
		}
		public void SetTestStopFlag(int iStopFlag) {
			m_StepResult.TestStopFlag = (byte)iStopFlag;
		}
		public void SetTestStartTime(DateTime tm) {
			m_StepResult.TestStartTime = tm;
		}
		public void SetTestEndTime(DateTime tm) {
			m_StepResult.TestEndTime = tm;
		}
		public ushort GetL1ErrortCode() {
			return m_StepResult.ErrCodeL10_main;
		}
		public HDDInfoStruct GetHddinfo() {
			return m_Hddinfo;
		}
		public int GetResultCode() {
			return m_iRsltCode;
		}
		public DateTime GetTestStartTime() {
			return m_StepResult.TestStartTime;
		}
		public StepResultStruct GetStepResultStruct(){
			return m_StepResult;
		}
		public StringBuilder GetErrorLog() {
			// Hands the current builder to the caller and starts an empty one, so later appends do
			// not show up in the returned log; GetStdErrorLog and GetReferenceLog work the same
			// way.
			stempReturn = m_strErrMsg;
			m_strErrMsg = new StringBuilder();
			lock(this){
				return(stempReturn);
			}
		}
		public StringBuilder GetStdErrorLog() {
			stempReturn = m_strErrMsg_STD;
			m_strErrMsg_STD = new StringBuilder();
			lock(this){
				return(stempReturn);
			}
		}
		public StringBuilder GetReferenceLog() {
			stempReturn = m_strRefMsg;
			m_strRefMsg = new StringBuilder();
			lock(this){
				return(stempReturn);
			}
		}
		public ErrorInfoStruct[] GetErrorInfoStruct() {
			return m_ErrInfo;
		}
		/// <summary>
		/// 新しいスレッドで実行される「テスト」
		/// </summary>
		/// <returns>テストの結果</returns>
		public virtual int RunThread() {
			return 0;
		}

		/// <summary>
		/// Wraps RunThread so that an abort ends the thread quietly. The state line after RunThread
		/// is printed only when RunThread returns normally, and exceptions other than an abort are
		/// not caught here.
		/// </summary>
		public virtual void ThreadStarter(){
			Console.WriteLine(m_Hddinfo.SerialNo + "_JustBefore RunThread : " + Thread.CurrentThread.ThreadState.ToString());
			try {
				RunThread();
			} catch (ThreadAbortException) {
				// Stop, Abort ALL and exit abort the thread: under Mono a thread left by an uncaught
				// ThreadAbortException ends in pthread_exit, whose unwinding crashes the process at random.
				Thread.ResetAbort();
				return;
			}
			Console.WriteLine(m_Hddinfo.SerialNo + "_JustAftoer RunThread : " + Thread.CurrentThread.ThreadState.ToString());
		}
		public virtual Thread MakeThread(){
			// The thread is returned unstarted and the caller must start it; the apartment state
			// can only be set before the thread starts.
			Thread thd = new Thread(new ThreadStart(ThreadStarter));
			thd.SetApartmentState(ApartmentState.MTA);
			return thd;
		}

		public virtual int Sleep(){
			// Blocks the calling thread until Resume clears the flag. Because the flag is checked
			// every 100 ms, a resume can take up to about 100 ms to take effect.
			bSleep = true;
			while(bSleep){
				Thread.Sleep(100);
			}
			return(0);
		}
		public virtual int Resume(){
			bSleep = false;
			return(0);
		}

		/// <summary>
		/// Parameter Set
		/// </summary>
		/// <param name="TestCondition">TestConditionStruct</param>
		public virtual void SetParameters(TestConditionStruct TestCondition){
			// A SectorCount of 0 means the default of 256 blocks per transfer.
			if (TestCondition.SectorCount == 0){
				SetBlock(256);
			}else{
				SetBlock(TestCondition.SectorCount);
			}
			SetStartLBA(TestCondition.Start_LBA);
			// Whatever End_LBA the condition carries is replaced with the drive's MaxLBA, so
			// SetHddinfo must be called before this method.
			if (TestCondition.End_LBA != m_Hddinfo.MaxLBA){
				TestCondition.End_LBA = m_Hddinfo.MaxLBA;
			}
			SetEndLBA(TestCondition.End_LBA);
			// An ErrorLimit of 0 becomes 5, and SetMaxErrorNumber then allocates an m_ErrInfo
			// array of that length.
			if (TestCondition.ErrorLimit == 0){
				TestCondition.ErrorLimit = 5;
			}
			SetMaxErrorNumber((ulong)TestCondition.ErrorLimit);
			MaxCycle = TestCondition.TestCycle;
			Over48BitLBAFlag = m_Hddinfo.Over48BitLBAFlag;

			if (TestCondition.TestOption2 == 1){
				FailSkip = true;
			}
			m_IsEnableLog = true;
			m_iEndTimeSec = 0;
		}
		/// <summary>
		/// 進み具合を計算して返す
		/// </summary>
		public virtual double GetProgress() {
			double pg = 0, ex, all;
			//test end lba 0 round jyoukyou wo kaizen
			if(m_ulEndLBA > 0 && m_ulLBA > m_ulStartLBA){
				ex = (double)m_ulLBA - (double)m_ulStartLBA;
				all = m_ulEndLBA - m_ulStartLBA;
				pg = ex / all;
			}
			lock(this){
				return pg;
			}
		}
		/// <summary>
		/// Core8Logにバイナリログを書き出す。
		/// </summary>
		public virtual void SaveBinaryLog() {
		}
		public virtual void SaveBinaryLog(int irslt) {
		}
		public virtual uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig) {
			return 0;
		}
		public virtual void SetCSVDataRef(ref LogCSVFile logCSV) {
		}

		public virtual void AbortSelfTest() {
		}

		public virtual void SetLogText(StringBuilder strLog) {
			m_strErrMsg.Append(strLog);
		}
		public virtual void SetLogTextStandard(StringBuilder strLog) {
			m_strErrMsg_STD.Append(strLog);
		}
		/// <summary>
		/// パラメータの初期化
		/// </summary>
		public virtual void InitParam() {
			// Clears the range, the counters and all three log builders. m_iRepairLogFlag is set
			// to 1 rather than 0, and FailSkip, the cycle counts, m_ErrInfo and m_ulErrNum keep
			// their values.
			m_ulStartLBA = 0;
			m_ulEndLBA = 0;
			m_iBlock = 0;
			m_ulMaxError = 0;
			m_ulCurLBA = 0;
			m_ulLBA = 0;
			m_iRsltCode = 0;
			m_iRepairFlag = 0;
			m_iRepairLogFlag = 1;
			m_ulCurRepair = 0;
			m_ulMaxRepair = 0;
			m_strErrMsg = new StringBuilder();
			m_strErrMsg_STD = new StringBuilder();
			m_strRefMsg = new StringBuilder();
			m_StepResult.Init();
		}

		public virtual void ImmediateHDD(){
		}
		public virtual void ImmediateHDD(ushort para1, ushort para2){
		}
		public virtual void TestTerminate(ResultStruct rsltData) {
		}
		public virtual void TestTerminate(){
		}
		public virtual int GetExtendedHDDInfo(SelviNor.AspiIO aiTest, PortInfo portInfo, int iPortNum, ref HDDInfoStruct hdd_info){
			return(0);
		}
		public virtual int GetExtendedHDDInfo(DirectIO diTest, PortInfo portInfo, int iPortNum, ref HDDInfoStruct hdd_info){
			return(0);
		}
		public virtual int GetSTStatus(uint uiSts){
			return(0);
		}
		public virtual uint ReadStatus(DirectIO diTest, PortInfo portInfo){
			return(0);
		}
		public virtual StringBuilder GetCommandHistory(){
			// The base class has no command history, so each overload returns a new empty builder.
			return(m_strDmy = new StringBuilder());
		}
		public virtual StringBuilder GetCommandHistory(int iCount){
			return(m_strDmy = new StringBuilder());
		}
		public virtual StringBuilder GetCommandHistory(int iCount, ArrayList cmd){
			return(m_strDmy = new StringBuilder());
		}
		public virtual StringBuilder GetCommandHistoryLast5(){
			return(m_strDmy = new StringBuilder());
		}
		public virtual StringBuilder GetReadReservedAreaErrorLog(){
			return(m_strDmy = new StringBuilder());
		}
		public virtual StringBuilder GetTextLogHeader_DriveInfo(ref HDDInfoStruct hdd_info){
			return(m_strDmy = new StringBuilder());
		}
		/// <summary>
		/// エラー数をチェックし、Max以上エラーが続ければテストを中止する
		/// エラーレベルが高くなったら、それをテスト中止の条件にする
		/// </summary>
		/// <param name="ulErrNum">エラーシーケンスで検出された総エラー数</param>
		/// <param name="strErrConts">Logに書くべきエラー内容</param>
		/// <returns>連続エラーの数</returns>
		protected virtual ulong ErrorCheck(ulong ulErrNum, string strErrConts) {
			// The base class discards the accumulated error log and reports zero consecutive
			// errors, and derived tests supply the real check.
			m_strErrMsg = new StringBuilder();
			return 0;
		}
		/// <summary>
		/// エラーコードからエラーメッセージを返す
		/// </summary>
		public virtual bool GetErrMessage(byte ErrCode, byte col, ref string ErrMsg){
			string szErrCodeConf;
			string szCurDir = Application.StartupPath;	//アプリケーションカレントディレクトリパス
			// ECODE2.inf is read from the executable's directory, and the method returns false
			// with an empty message when the file is missing.
			szErrCodeConf = szCurDir + "\\ECODE2.inf";

			if( !System.IO.File.Exists(szErrCodeConf) ){
				ErrMsg = "";
				return false;
			}

			// Encoding.Default reads the file in the system's ANSI code page.
			System.IO.StreamReader sr = new System.IO.StreamReader(szErrCodeConf, System.Text.Encoding.Default);

			bool ret = false;

			while( sr.Peek() != -1 ){
				string strTemp = sr.ReadLine();
				if(strTemp == ""){
					continue;
				}
				string strInfData = strTemp;
				string [] strErrData = strInfData.Split(',');//Code,Max loop,ST MSG,Level, Level Check, Step1, Step2, Step3, , ,
				// A line is skipped when it has fewer than four comma fields or its first field is
				// not hex text. CheckString also strips spaces and tabs from that field in place.
				if( strErrData.Length < 4
					|| !CheckString(ref strErrData[0], 2) ){
					continue;
				}

				string strCode = strErrData[0];
				// The code is the text before the first 'H'; for example, "3AH" gives "3A", which
				// parses as 0x3A. Codes longer than two hex digits are skipped.
				int i = strCode.IndexOf("H");
				if(i == -1){
					i = strCode.Length;
				}
				if( i <= 2 ){
					ushort	usCode = 0;
					usCode = Convert.ToUInt16(strCode.Substring(0, i), 16);
					if(usCode == ErrCode){
						// col picks a field of the matching line and must be less than the field
						// count. Tabs are removed from the text, and the first matching line wins.
						ErrMsg = strErrData[col];
						for(int j = ErrMsg.IndexOf('\t'); j >= 0; j = ErrMsg.IndexOf('\t')){
							ErrMsg = ErrMsg.Remove(j, 1);
						}
						ret = true;
						break;
					}	
				}
			}
			sr.Close();
			return ret;
		}
		/// <summary>
		/// C10 + C8
		/// </summary>
		public void InitializeStepResult(){
			m_StepResult.Init();
		}
		/// <summary>
		/// Prefers FAEDT.BIN and falls back to FAED.BIN. It copies the file to a temporary file,
		/// decompresses it into a second temporary file and scans that with the same line rules as
		/// GetErrMessage, except that codes may have up to four hex digits. The return value is
		/// true only for a real match, even though ErrMsg always ends up with some text.
		/// </summary>
		public bool GetLevel10FAMessage(ushort ErrCode, byte col, ref string ErrMsg){
			ErrMsg = "";
			bool ret = false;
			string szCurDir = Application.StartupPath;	//アプリケーションカレントディレクトリパス
			string fn_faed = szCurDir + @"\" + "FAED.BIN";
			if(System.IO.File.Exists(szCurDir + @"\" + "FAEDT.BIN")){
				fn_faed = szCurDir + @"\" + "FAEDT.BIN"; 
			}
			string fn_faedsrc = Path.GetTempFileName();
			string fn_faedsrc2 = Path.GetTempFileName();

			if( !System.IO.File.Exists(fn_faed) ){
				ErrMsg = "";
			}else{
				System.IO.File.Copy(fn_faed, fn_faedsrc, true);
				GZLibClass gzlib = new GZLibClass();
				// A non-zero result from UnZipFile is treated as failure: both temporary files are
				// deleted and the message is left empty for the fallback below.
				if(gzlib.UnZipFile(fn_faedsrc, ref fn_faedsrc2, true) != 0){
					MyFileDelete(fn_faedsrc);
					MyFileDelete(fn_faedsrc2);
					ErrMsg = "";
				}else{
					MyFileDelete(fn_faedsrc);

					System.IO.StreamReader sr = new System.IO.StreamReader(fn_faedsrc2, System.Text.Encoding.Default);
					while( sr.Peek() != -1 ){
						string strTemp = sr.ReadLine();
						if(strTemp == ""){
							continue;
						}
						string strInfData = strTemp;
						string [] strErrData = strInfData.Split(',');//Code,Level10,Level10 Message,Level10 Action
						if( strErrData.Length < 2
							|| !CheckString(ref strErrData[0], 2) ){
							continue;
						}
						string strCode = strErrData[0];
						int i = strCode.IndexOf("H");
						if(i == -1){
							i = strCode.Length;
						}
						if( i <= 4 ){
							ushort	usCode = 0;
							usCode = Convert.ToUInt16(strCode.Substring(0, i), 16);
							if(usCode == ErrCode){
								ErrMsg = strErrData[col];
								for(int j = ErrMsg.IndexOf('\t'); j >= 0; j = ErrMsg.IndexOf('\t')){
									ErrMsg = ErrMsg.Remove(j, 1);
								}
								ret = true;
								break;
							}	
						}
					}
					sr.Close();
					MyFileDelete(fn_faedsrc2);
				}
			}
			// Any message shorter than four characters, including a code that was not found, is
			// replaced by a category. For example, code 0x0A gives "NFF-OTHER", 0x422 gives
			// "CID-OTHER" and 0x500 gives "HDD-OTHER". These three-letter prefixes are what
			// SetDisposition reads.
			if(ErrMsg.Length  < 4){
				if(ErrCode < 0x100){
					ErrMsg = "NFF-OTHER";
				}else{
					if(ErrCode == 0x410 || ErrCode == 0x422){
						ErrMsg = "CID-OTHER";
					}else{
						ErrMsg = "HDD-OTHER";
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Reads only FAED.BIN, strips tabs from every field of the matching line, and returns
		/// field 2 as STDCode and field 3 as ErrMsg. There is no fallback text: when nothing
		/// matches, ErrMsg stays empty and STDCode is left unchanged.
		/// </summary>
		public bool GetLevel10FAMessageForStandard(ushort ErrCode, ref string STDCode, ref string ErrMsg){
			ErrMsg = "";
			bool ret = false;
			string szCurDir = Application.StartupPath;	//アプリケーションカレントディレクトリパス
			string fn_faed = szCurDir + @"\" + "FAED.BIN";
			string fn_faedsrc = Path.GetTempFileName();
			string fn_faedsrc2 = Path.GetTempFileName();

			if( !System.IO.File.Exists(fn_faed) ){
				ErrMsg = "";
			}else{
				System.IO.File.Copy(fn_faed, fn_faedsrc, true);
				GZLibClass gzlib = new GZLibClass();
				if(gzlib.UnZipFile(fn_faedsrc, ref fn_faedsrc2, true) != 0){
					MyFileDelete(fn_faedsrc);
					MyFileDelete(fn_faedsrc2);
					ErrMsg = "";
				}else{
					MyFileDelete(fn_faedsrc);

					System.IO.StreamReader sr = new System.IO.StreamReader(fn_faedsrc2, System.Text.Encoding.Default);
					while( sr.Peek() != -1 ){
						string strTemp = sr.ReadLine();
						if(strTemp == ""){
							continue;
						}
						string strInfData = strTemp;
						string [] strErrData = strInfData.Split(',');//Code,Level10,Level10 Message,Level10 Action
						if( strErrData.Length < 2
							|| !CheckString(ref strErrData[0], 2) ){
							continue;
						}
						string strCode = strErrData[0];
						int i = strCode.IndexOf("H");
						if(i == -1){
							i = strCode.Length;
						}
						if( i <= 4 ){
							ushort	usCode = 0;
							usCode = Convert.ToUInt16(strCode.Substring(0, i), 16);
							if(usCode == ErrCode){
								for(int j=0; j<strErrData.Length; j++){
									for(int k = strErrData[j].IndexOf('\t'); k >= 0; k = strErrData[j].IndexOf('\t')){
										strErrData[j] = strErrData[j].Remove(k, 1);
									}
								}
								STDCode = strErrData[2];
								ErrMsg = strErrData[3];
								ret = true;
								break;
							}	
						}
					}
					sr.Close();
					MyFileDelete(fn_faedsrc2);
				}
			}
			return ret;
		}

		public void SetClassificationMsg(ref ResultStruct rslt){
			// Takes the first hex digit of the main code printed with at least three digits. For
			// example, 0x0A5 gives "0A5" and so "0", so every code below 0x100 counts as a pass,
			// while 0x1234 gives "1".
			string strL10Code = ( rslt.ErrCodeL10_main.ToString("X3") ).Substring(0, 1);
			string strErrCode = "";

			switch(rslt.TestName){
				case "Telrera Screening":
					// Option codes are compared as four hex characters built from two bytes, so
					// 0x48 and 0x80 give "4880". The classification strings keep a fixed width for
					// the report layout.
					strErrCode = ((byte)0x48).ToString("X2");
					strErrCode += ((byte)0x80).ToString("X2");
					if(rslt.ErrCodeOption == strErrCode){
						rslt.Classification = "SERIAL NUMBER FOUND IN SCREENING LIST ";
					}else if(rslt.ErrCodeOption != ((ushort)0).ToString("X4")){
						rslt.Classification = "    OPTION TESTS DETECTED PROBLEM     ";
					}else if(strL10Code == "0"){
						rslt.Classification = "    ALL TESTS PASSED SUCCESSFULLY     ";
					}else{
						rslt.Classification = "          DETECTED PROBLEM            ";
					}
					break;
				default:
					if(strL10Code == "0"){
						rslt.Classification = "    ALL TESTS PASSED SUCCESSFULLY     ";
						// When the main code passed, only the option codes "4180", "46F0", "0000"
						// and "FFFF" keep the passed text, and any other option code turns the
						// result into an option-problem classification.
						if(rslt.ErrCodeOption !=(((byte)0x41).ToString("X2") + ((byte)0x80).ToString("X2"))
							&& rslt.ErrCodeOption !=(((byte)0x46).ToString("X2") + ((byte)0xF0).ToString("X2"))
							&& rslt.ErrCodeOption !=(((ushort)0).ToString("X4") )
							&& rslt.ErrCodeOption !=(((ushort)0xffff).ToString("X4") ) ){
							rslt.Classification = "    OPTION TESTS DETECTED PROBLEM     ";
						}
					}else{
						// For a failing main code, the three codes 0x990, 0x310 and 0x317 are
						// checked first, and only then is the classification decided by the option
						// code.
						if(rslt.ErrCodeL10_main == 0x990){
							if(rslt.ErrCodeOption == ((ushort)0).ToString("X4")){
								rslt.Classification = "   OPTION TESTS PASSED SUCCESSFULLY   ";
							}else{
								rslt.Classification = "    OPTION TESTS DETECTED PROBLEM     ";
							}
						}else if(rslt.ErrCodeL10_main == 0x310){
							rslt.Classification = "          Password Locked             ";
						}else if(rslt.ErrCodeL10_main == 0x317){
							rslt.Classification = "         Password Unmathced           ";
						}else if(rslt.ErrCodeOption == ((ushort)0).ToString("X4")){
							rslt.Classification = "   OPTION TESTS PASSED SUCCESSFULLY   ";
						}else if(rslt.ErrCodeOption == ((ushort)0xffff).ToString("X4")){
							rslt.Classification = "          DETECTED PROBLEM            ";
						}else if(rslt.ErrCodeOption ==(((byte)0x41).ToString("X2") + ((byte)0x80).ToString("X2"))){
							rslt.Classification = "   OPTION TESTS PASSED SUCCESSFULLY   ";
						}else{
							rslt.Classification = "    OPTION TESTS DETECTED PROBLEM     ";
						}
					}
					break;
			}
		}

		/// <summary>
		/// This must run after ErrCodeL10_Message is set. The first 3 characters (NFF, CID or HDD)
		/// drive the outcome. Named test sequences return from inside the switch. Only an unlisted
		/// name that breaks out of its case reaches the final REPAIR PARTS rule, and today only
		/// "TORRITIX Ohio NFF Test" with a non-FFFF option does that.
		/// </summary>
		public void SetDisposition(HDDInfoStruct Hddinfo, ref ResultStruct Result){
			string strClassification = Result.ErrCodeL10_Message;
			string strErrCode = Result.ErrCodeOption;

			PartialString common_Partial = new PartialString();
			string strClassificationHost = common_Partial.ExtendSubString(strClassification, 0, 3);

			//Commercial
			if(strClassificationHost == "NFF" || strClassificationHost == "CID"){
				Result.L1Disposition = "DO NOT RETURN TO DRAVIRIA GST";
			}else{
				Result.L1Disposition = "RETURN TO DRAVIRIA GST";
			}
			//TORRITIX Option
			switch(Result.TestName){
				case "TORRITIX Ohio NFF Test":
					if(strErrCode == "FFFF"){
						if(strClassificationHost == "NFF"){
							Result.L1Disposition = "RETURN TO DRAVIRIA GST";
						}else{
							//DNR
						}
						return;
					}
					break;
				case "TORRITIX Ohio Pre-Screaning Test":
					if(Result.ErrCodeL10_main== 0){
						Result.L1Disposition = "CAN BE PROCEEDED TO THE NEXT STEP";
					}else{
						if(strClassificationHost == "NFF"){
							Result.L1Disposition = "RETURN TO DRAVIRIA GST";
						}else{
							//DNR
						}
					}
					return;
				case "Evvenia Evaluation":
				case "Evvenia Option":
					// The option code "46F0" leaves the prefix-based default in place, and any
					// other code except "0000" becomes the return disposition.
					if(strErrCode == (((byte)0x46).ToString("X2") + ((byte)0xF0).ToString("X2"))){
						
					}else if(strErrCode != "0000"){
						Result.L1Disposition = "RETURN TO DRAVIRIA GST";
					}
					return;
				case "SUN Special Seq":
					if(strErrCode =="1100" || strErrCode =="4BE0"){
						Result.L1Disposition = "Ask Supplier Engr for final Disposition";
					}else if(strErrCode =="2100" || strErrCode =="4BEE"){
						Result.L1Disposition = "RETURN TO DRAVIRIA GST";
					}
					return;
				case "Telrera Screening":
					if(strErrCode == "1998"){
						Result.L1Disposition = "RETURN TO DRAVIRIA GST";
					}else if(strErrCode == ((ushort)0).ToString("X4")){
						//DNR
					}else{
						Result.L1Disposition = "RETURN TO DRAVIRIA GST";
					}
					return;
				case "Caldalor Security Erase":
					if(strErrCode == "0000"){
						//do nothing!
					}else{
						Result.L1Disposition = "DO NOT RETURN TO DRAVIRIA GST";
					}
					return;
				case "FA LAB Sequence + Ding Judgement":
				case "STD SEQ + Ding Judgement":
					if(strErrCode == ((ushort)0).ToString("X4")){
						//DNR
					}else if(strErrCode == ((ushort)0xffff).ToString("X4")){
					}else if(strErrCode =="1100" ){
						Result.L1Disposition = "DO NOT RETURN TO DRAVIRIA GST";
					}else{
						Result.L1Disposition = "RETURN TO DRAVIRIA GST";
					}
					return;
				case "STD SEQ + MBR + WABORT + DING":
					if(strErrCode == ((ushort)0xffff).ToString("X4")){
						//DNR
					}else{
						if(Result.OptionErrStepName.ToUpper() != "OPTION DING JUDGE"){
							if(strErrCode == "0000"){
								Result.L1Disposition = "DO NOT RETURN TO DRAVIRIA GST";
							}else{
								Result.L1Disposition = "RETURN TO DRAVIRIA GST";
							}
						}else{
							if(strErrCode == "1100"){
								Result.L1Disposition = "DO NOT RETURN TO DRAVIRIA GST";
							}
						}
					}
					return; 
				case "TORRITIX Puncture":
					if(strErrCode == (((byte)0x41).ToString("X2") + ((byte)0x80).ToString("X2"))){
						Result.L1Disposition = "DO NOT RETURN TO DRAVIRIA GST";
					}else{
						//DNR
					}
					return;
				case "Google Test and Security Erase":
					if(strClassificationHost == "NFF"){
						//DNR
					}else{
						if(strErrCode != ((ushort)0xffff).ToString("X4")){
							if(strErrCode == "0000"){
								Result.L1Disposition = "RTV";
							}else{
								Result.L1Disposition = "Crush";
							}
						}else{	//FFFF
							// With option FFFF, each list entry that is not 0x422 sets NTF, and
							// the first 0x422 sets Crush and stops the loop. For example, [0x101,
							// 0x422] ends as Crush. An empty list keeps the prefix-based default.
							for(int i=0; i<Result.ErrCodeList.Count; i++){
								 if( Convert.ToInt16(Result.ErrCodeList[i]) == 0x422){
									//SEC Fail
									Result.L1Disposition = "Crush";
									break;
								 }else{
									Result.L1Disposition = "NTF";
								 }
							}
						}
					}
					return;
				case "Google Test Only":
				case "Google Test + Erase + Verify":
				case "Google Erase + Verify":
					string strDisposition = "";
					string initialSEC = "";
					string finalSEC = "";
					// Maps SecurityLockedFlag to an initial state: 1 or 2 give SEC4, 4 gives SEC5,
					// 0 gives SEC1 and 3 gives SEC_Frozen. Any other value is reported as unknown.
					if(Hddinfo.SecurityLockedFlag == 0x01 || Hddinfo.SecurityLockedFlag == 0x02){
						initialSEC = "SEC4";
					}else if(Hddinfo.SecurityLockedFlag == 0x04){
						initialSEC = "SEC5";
					}else if(Hddinfo.SecurityLockedFlag == 0x00){
						initialSEC = "SEC1";
					}else if(Hddinfo.SecurityLockedFlag == 0x03){
						initialSEC = "SEC_Frozen";
					}else{
						initialSEC = "SEC_UnKnown";
					}
			
					if(strClassificationHost == "NFF"){
						strDisposition = "NTF";
						if(strErrCode != ((ushort)0xffff).ToString("X4")){
							if(strErrCode == "0000"){
								strDisposition = "NTF";
								finalSEC = "SEC5";
							}else{
								//戻りは未定
								strDisposition = "Crush";
								finalSEC = "SEC5";
							}
						}else{	//FFFF
							finalSEC = "SEC5";
						}
					}else if(strClassificationHost == "CID"){
						strDisposition = "Crush";
						if(strErrCode != ((ushort)0xffff).ToString("X4")){
							if(strErrCode == "0000"){
								finalSEC = "SEC5";
							}else{
								//SECには達したが、SECFailで終了
								finalSEC = "SEC5";
							}
							//SEC1到達したかどうかはエラーコードで判定できる
							for(int i=0; i<Result.ErrCodeList.Count; i++){
								if( Convert.ToInt16(Result.ErrCodeList[i]) == 0x422){
									finalSEC = "SEC1";
								}
							}
						}else{	//FFFF
							//SECには達したが、SECFailで終了FFFF FFFF
							finalSEC = "SEC5";
						}
					}else{
						if(strErrCode != ((ushort)0xffff).ToString("X4")){
							if(strErrCode == "0000"){
								strDisposition = "RTV";
								finalSEC = "SEC1";
							}else{
								//戻りは未定
								strDisposition = "Crush";
								finalSEC = "SEC5";
							}
						}else{	//FFFF
							for(int i=0; i<Result.ErrCodeList.Count; i++){
								 if( Convert.ToInt16(Result.ErrCodeList[i]) == 0x422){
									//SEC Fail
									strDisposition = "Crush";
									finalSEC = "SEC5";
									break;
								 }else{
									strDisposition = "NTF";
									finalSEC = "SEC5";
								 }
							}
						}
					}
					// The disposition text carries ErrCodeL10_Std, so that field should already be
					// filled, for example from GetLevel10FAMessageForStandard.
					Result.L1Disposition = strDisposition + "  ->   Error Code: " + Result.ErrCodeL10_Std;
					Result.L1DiscriptionExt = "*Initial SEC: " + initialSEC + "  *End of SEC: " + finalSEC;
					return;
				default:
					// An unlisted sequence with option FFFF keeps the default. Otherwise an HDD
					// prefix with option "0000" is flipped to do-not-return, an NFF prefix with a
					// non-zero option returns, a CID prefix returns, and any other prefix is
					// reported as a judge error.
					if(strErrCode == ((ushort)0xffff).ToString("X4")){
						//DNR
					}else{
						if(strClassificationHost == "HDD"){
							if(strErrCode == "0000"){
								Result.L1Disposition = "DO NOT RETURN TO DRAVIRIA GST";
							}else{
								//DNR
							}
						}else{
							if(strClassificationHost == "NFF"){
								if(strErrCode != "0000"){
									Result.L1Disposition = "RETURN TO DRAVIRIA GST";
								}
							}else{
								if(strClassificationHost == "CID"){
									Result.L1Disposition = "RETURN TO DRAVIRIA GST";
								}else{
									Result.L1Disposition = "DISPOSITION JUDGE ERROR";
								}
							}
						}
					}
					return;
			}
			// Reached only by a case that breaks out of the switch: option "0000" marks the drive
			// as usable for repair parts, and any other option code returns it.
			if(strErrCode == ((ushort)0).ToString("X4")){
				Result.L1Disposition = "CAN BE USED FOR REPAIR PARTS";
			}else{
				Result.L1Disposition = "RETURN TO DRAVIRIA GST";
			}
		}

		/// <summary>
		/// Retries opening the file for reading after each IOException, which includes a missing
		/// file. It makes up to 102 attempts with 500 ms between them, about 50 seconds in all, and
		/// returns true on the first successful open.
		/// </summary>
		public bool MyFileOpenWait(string filepath){
			bool ret = false;
			for(int i = 0; ; i++){
				try{
					StreamReader sr = new StreamReader(filepath);
					sr.Close();
					ret = true;
					break;
				}
				catch(IOException ie){
					Console.Write("File Open Fail : " + filepath + ie);
					if(i > 100){
						break;
					}
					Thread.Sleep(500);
				}
			}
			return(ret);
		}


		/// <summary>
		/// Uses the same retry pattern as MyFileOpenWait, but only failed deletes are retried. It
		/// returns 0 on every path, including when the retries run out.
		/// </summary>
		public int MyFileDelete(string filepath){
			int ret = 0;
			for(int i = 0; ; i++){
				try{
					File.Delete(filepath);
					break;
				}
				catch(IOException ie){
					Console.Write("File Delete Fail : " + filepath + ie);
					if(i > 100){
						break;
					}
					Thread.Sleep(500);
				}
			}
			return(ret);
		}

		public void SetMaxErrorNumber(ulong ulMaxError) {
			m_ulMaxError = ulMaxError;
			// The array length equals the error limit, so a limit of 5 gives five ErrorInfoStruct
			// slots.
			m_ErrInfo = new ErrorInfoStruct[ulMaxError];
		}

		/// <summary>
		/// バッファの比較
		/// </summary>
		/// <param name="uiCmdBuffer">比較するバッファ（配列）</param>
		/// <param name="uiCmpArray">比較したい配列</param>
		/// <param name="st">比較するバッファの最初の位置</param>
		/// <param name="iBlock">比較するバッファの長さ</param>
		/// <returns>エラー発生位置</returns>
		protected int CompareBuffer(uint[] uiCmdBuffer, uint[] uiCmpArray, int st, int iBlock) {
			int end;
			int ret = 0;
			int i;
			int len;
			uint[] uiOneSector = new uint[256];
	
			len = uiCmdBuffer.Length;
			end = uiCmpArray.Length;
			
			// Walks the buffer from st in steps of the pattern length and returns the 1-based
			// index where the first mismatching chunk starts, or 0 when every chunk matches. For
			// example, with a 256-word pattern, a 512-word buffer and st 0, a difference in the
			// second chunk returns 257. The pattern must be at most 256 words long and the rest of
			// the buffer must hold at least one full pattern, or Array.Copy throws.
			i = st;
			while(i < len) {
				Array.Copy(uiCmdBuffer, i, uiOneSector, 0, end);
				bool bSame = true;
				for(int k = 0; k < end; k++) {
					if(uiOneSector[k] != uiCmpArray[k]) {
						bSame = false;
						break;
					}
				}
				if( !bSame ) {
					// エラーカウント
					ret = i+1;
					break;
				}
				i += end;
			}
			return ret;
		}

		/// <summary>
		/// Keeps the low 16 bits of each argument; for example, 0x1234 and 0xABCD give 0xABCD1234.
		/// </summary>
		public ulong MAKELONG(uint uiLOWORD, uint uiHIWORD) {
			ulong ull =	uiLOWORD;
			ulong ulh =	uiHIWORD;
			return (
				(ull & 0xFFFF) + ((ulh & 0xFFFF) << 16)
				);
		}
		public ulong MAKELONG64(ulong ulLODWORD, ulong ulHIDWORD) {
			return (
				(ulLODWORD & 0xFFFFFFFF) + ((ulHIDWORD & 0xFFFFFFFF) << 32)
				);
		}
		/// <summary>
		/// Reads eight bytes as big-endian. Bytes 01 02 03 04 05 06 07 08 give a low half of
		/// 0x05060708 and a high half of 0x01020304, so the result is 0x0102030405060708.
		/// </summary>
		public ulong MAKELONG64(byte[] bBuff, int st) {
			uint ul1, ul2;
			ulong ul3, ul4;

			ul2 = MAKEWORD(bBuff[st+7], bBuff[st+6]);
			ul1 = MAKEWORD(bBuff[st+5], bBuff[st+4]);
			ul3 = MAKELONG(ul2, ul1);
			ul2 = MAKEWORD(bBuff[st+3], bBuff[st+2]);
			ul1 = MAKEWORD(bBuff[st+1], bBuff[st+0]);
			ul4 = MAKELONG(ul2, ul1);
			return MAKELONG64(ul3, ul4);
		}
		/// <summary>
		/// Reads four bytes as big-endian, so 01 02 03 04 give 0x01020304.
		/// </summary>
		public uint MAKEDWORD(byte[] bBuff, int st) {
			uint ul1, ul2;
			uint ul;

			ul2 = MAKEWORD(bBuff[st+3], bBuff[st+2]);
			ul1 = MAKEWORD(bBuff[st+1], bBuff[st+0]);


			ul = (uint)MAKELONG(ul2, ul1);
			return (uint)(ul);
		}
		/// <summary>
		/// Reads four bytes as little-endian, so 01 02 03 04 give 0x04030201.
		/// </summary>
		public uint MAKEDWORD_L(byte[] bBuff, int st) {
			uint ul1, ul2;
			uint ul;

			ul2 = MAKEWORD(bBuff[st], bBuff[st+1]);
			ul1 = MAKEWORD(bBuff[st+2], bBuff[st+3]);


			ul = (uint)MAKELONG(ul2, ul1);
			return (uint)(ul);
		}

		public uint MAKEWORD(byte byLOBYTE, byte byHIBYTE) {
			uint uil =	byLOBYTE;
			uint uih =	byHIBYTE;
			return  (
				(uil & 0xff) + ((uih & 0xff) << 8)
				);
		}



		/// <summary>
		/// ビックエンディアンで４バイトを８バイトに変換
		/// </summary>
		/// <param name="btBuffer">変換したいデータのconstant</param>
		/// <returns>変換結果（ulong）</returns>
		public ulong ulBigEndian(byte[] btBuffer, int st) {
			ulong ulLoc;
			ulong ulByte = 0;
			int iLen = 4;	// 4byte
			int i, j;

			// The first byte is the most significant, so 12 34 56 78 give 0x12345678.
			j = iLen-1;
			for(i=0; i<iLen; i++) {
				ulLoc = (ulong)btBuffer[st+i];
				ulByte += (ulLoc << (j*8));
				j--;
			}
			return ulByte;
		}
		/// <summary>
		/// ビックエンディアンで２バイトを４バイトに変換
		/// </summary>
		public ushort usBigEndian(byte[] btBuffer, int st) {
			ushort usByte = 0;
			
			// For example, bytes 12 34 give 0x1234.
			usByte = (ushort)(btBuffer[st] << 8);
			usByte += btBuffer[st+1];
			return usByte;
		}
		/// <summary>
		/// ビックエンディアンで任意のバイト数　
		/// </summary>
		/// <param name="len">バイト数</param>
		public ulong VariableBigEndian(byte[] btBuffer, int st, int len) {
			ulong ulLoc;
			ulong ulByte = 0;
			int i, j;

			// A len of zero or less returns 0. Since C# keeps only the low six bits of a ulong
			// shift count, len must be at most 8 for every byte to land in place.
			if(len > 0){
				j = len - 1;
				for(i=0; i<len; i++) {
					ulLoc = (ulong)btBuffer[st+i];
					ulByte += (ulLoc << (j*8));
					j--;
				}
			}
			return ulByte;
		}
		/// <summary>
		/// リトルエンディアンで４バイトを８バイトに変換
		/// </summary>
		public ulong ulLittleEndian(byte[] btBuffer, int st) {
			ulong ulLoc;
			ulong ulByte = 0;
			int i;

			// The first byte is the least significant, so 78 56 34 12 give 0x12345678.
			for(i=0; i<4; i++) {
				ulLoc = (ulong)btBuffer[st+i];
				ulByte += (ulLoc << (i*8));
			}
			return ulByte;
		}
		/// <summary>
		/// リトルエンディアンで２バイトを４バイトに変換
		/// </summary>
		public ushort usLittleEndian(byte[] btBuffer, int st) {
			ushort usByte = 0;
			
			usByte = btBuffer[st];
			usByte += (ushort)(btBuffer[st+1] << 8);
			return usByte;
		}
		/// <summary>
		/// リトルエンディアンで任意のバイト数　
		/// </summary>
		/// <param name="len">バイト数</param>
		public ulong VariableLittleEndian(byte[] btBuffer, int st, int len) {
			ulong ulLoc;
			ulong ulByte = 0;
			int i;

			// Builds the value from len bytes, least significant first. As with VariableBigEndian,
			// len must be at most 8 to fit a ulong.
			for(i=0; i<len; i++) {
				ulLoc = (ulong)btBuffer[st+i];
				ulByte += (ulLoc << (i*8));
			}
			return ulByte;
		}
		/// <summary>
		/// 例：strData =(int)77777;
		/// ↓
		/// btBuf[0] = 0x61
		/// btBuf[1] = 0xD4
		/// btBuf[2] = 0x00
		/// btBuf[3] = 0x00
		/// </summary>
		/// <param name="ulVal">変換したいデータ(ulong)</param>
		/// <returns>変換結果(Byte配列：長さ４)</returns>
		protected byte[] ConvLELong(ulong ulVal) {
			// Only the low four bytes of ulVal are kept; for example, 0x01020304 gives 04 03 02
			// 01.
			byte[] btResult = new byte[4];
	
			for(int i=0; i<4; i++) {
				btResult[i] =(byte)((ulVal >>(i*8)) & 0xFF);
			}
			return btResult;
		}
		/// <summary>
		/// 例：strData =(short)550（usVal）
		/// ↓
		/// btBuf[0] = 0x26
		/// btBuf[1] = 0x02
		/// </summary>
		/// <param name="usVal">変換したいデータ(ushort)</param>
		/// <returns>変換結果(Byte配列：長さ２)</returns>
		protected byte[] ConvLEShort(ushort usVal) {
			byte[] btResult = new byte[2];
	
			btResult[0] =(byte)(usVal & 0xFF);
			btResult[1] =(byte)((usVal >> 8) & 0xFF);
			return btResult;
		}
		/// <summary>
		/// データをダンプリストに変換
		/// </summary>
		/// <param name="btBuffer">変換したいデータ(byte[])</param>
		/// <returns>変換結果（string）</returns>
		public string GetDump512(byte[] btBuffer) {
			int		i, iMax;
			int		j = 0;
			string	strOut1 = "";
			uint	ui;
			ulong	ul;
			string	strOut = "";

			// Formats every byte in the array, not just 512, at 16 bytes per line. Each line has a
			// six-digit hex offset with "h : ", the hex bytes, two spaces and an ASCII column. A
			// final partial line gets no ASCII column, so 20 bytes give a full line at 000000h and
			// a four-byte line at 000010h, and an empty array gives "".
			iMax = btBuffer.GetUpperBound(0);

			for(i=0; i<=iMax; i++) {
				if(i % 16 == 0) {
					ul = (ulong)j << 4;
					strOut1 += ul.ToString("X6");
					strOut1 += "h : ";
					j++;
				}
				ui = btBuffer[i];
				strOut1 += ui.ToString("X2");
				strOut1 += " ";
				if((i + 1) % 16 == 0) {
					strOut1 += "  ";
					strOut1 += GetASCIIStr(btBuffer, i-15, i);
					strOut += strOut1;
					strOut += "\r\n";
					strOut1 = "";
				}
			}
			if(i % 16 != 0) {
				strOut1 += "  ";
				strOut += strOut1;
				strOut += "\r\n";
				strOut1 = "";
			}
			return strOut;
		}

		public string GetASCIIStr(byte[] buffer, int st, int ed) {
			int i;
			string ret = "";

			// The range from st to ed is inclusive, and bytes outside 0x20 to 0x7E are shown as
			// '.'.
			for(i=st; i<=ed; i++) {
				if(buffer[i] >= 0x20 && buffer[i] <= 0x7E) {
					ret += Convert.ToChar(buffer[i]);
				} else {
					ret += ".";
				}
			}
			return ret;
		}
		//htdi_save 用　行頭にスペース
		public string GetDump512(byte[] btBuffer, uint iMax, int space) {
			uint	i;
			uint	j = 0;
			string	strOut1 = "";
			uint	iMax2;
			uint	ui;
			ulong	ul;
			string	strOut = "";

			iMax2 = (uint)btBuffer.GetUpperBound(0);
			
			// iMax is the last index to print, inclusive, and is capped at the array's upper
			// bound. The space count indents every line.
			if(iMax2 > iMax){
				iMax2 = iMax;
			}

			for(i=0; i<=iMax2; i++) {
				if(i % 16 == 0) {
					ul = (ulong)j << 4;
					strOut1 += new string(' ', space);
					strOut1 += ul.ToString("X6");
					strOut1 += "h : ";
					j++;
				}
				ui = btBuffer[i];
				strOut1 += ui.ToString("X2");
				strOut1 += " ";
				if((i + 1) % 16 == 0) {
					strOut1 += "  ";
					strOut1 += GetASCIIStr(btBuffer, (int)i-15, (int)i);
					strOut += strOut1;
					strOut += "\r\n";
					strOut1 = "";
				}
			}
			if(i % 16 != 0) {
				strOut1 += "  ";
				strOut += strOut1;
				strOut += "\r\n";
				strOut1 = "";
			}
			return strOut;
		}
		//byte order; swap 　two bytes
		public byte[] bCastSwapBuffer(uint[] uiBuf) {
			// Each uint contributes its low 16 bits, low byte first, so 0x1234 gives 34 12.
			// uiMergeBuffer reverses this.
			byte[] bBuffer = new byte[uiBuf.Length * 2];
			for(int i=0; i< uiBuf.Length; i++) {
				bBuffer[i * 2] = (byte)(uiBuf[i]);
				bBuffer[i * 2 + 1] = (byte)(uiBuf[i] >> 8);
			}
			return bBuffer;
		}
		//これはuint配列をByte配列に変換する
		public byte[] bCastBuffer(uint[] uiBuf) {
			byte[] bBuffer = new byte[uiBuf.Length * 2];
			for(int i=0; i< uiBuf.Length; i++) {
				// Each uint contributes its low 16 bits, high byte first, so 0x1234 gives 12 34.
				// uiMergeSwapBuffer reverses this.
				bBuffer[i * 2] = (byte)(uiBuf[i] >> 8);
				bBuffer[i * 2 + 1] = (byte)(uiBuf[i]);
			}
			return bBuffer;
		}
		public uint[] uiMergeSwapBuffer(byte[] bBuffer) {
			// Each pair of bytes becomes one value with the first byte as the high byte, and a
			// trailing odd byte is ignored.
			uint[] uiBuf = new uint[bBuffer.Length / 2];
			for(int i=0; i< uiBuf.Length; i++) {
				uiBuf[i] = bBuffer[i * 2 + 1];
				uiBuf[i] |= (uint)(bBuffer[i * 2] << 8);
			}
			return uiBuf;
		}
		//こちらはByte配列をUint配列に変換する
		public uint[] uiMergeBuffer(byte[] bBuffer) {
			// Each pair of bytes becomes one value with the first byte as the low byte, and a
			// trailing odd byte is ignored.
			uint[] uiBuf = new uint[bBuffer.Length / 2];
			for(int i=0; i< uiBuf.Length; i++) {
				uiBuf[i] = bBuffer[i * 2];
				uiBuf[i] |= (uint)(bBuffer[i * 2 + 1] << 8);
			}
			return uiBuf;
		}

		protected void Delay(long ntm) {
			DateTime	dt1, dt2;
			TimeSpan	ts;
			long dtsec;

			// Busy-waits on the wall clock without yielding until the elapsed milliseconds reach
			// ntm, and an ntm of 0 or less returns after one pass. The sum counts only the
			// milliseconds, seconds and minutes parts of the elapsed span.
			dt1 = DateTime.Now;
			do {
				dt2 = DateTime.Now;
				ts = dt2.Subtract(dt1);
				dtsec = (int)(ts.Milliseconds);
				dtsec += (int)(ts.Seconds * 1000);
				dtsec += (int)(ts.Minutes * 1000 * 60);
			} while(dtsec < ntm);
		}

		public TestConditionStruct CalcPara(TestConditionStruct TestCond){
			TestCondition TC = new TestCondition();
			if (TestCond.TestLBAPercent > 0){
				//a test parameter becomes valid
				if (TestCond.TestLBAPercent != 0){
					// With MaxLBA 1000 and a 10 percent setting, mode 0 gives 900 to 1000, mode 1
					// gives 450 to 550 around the middle, and mode 2 gives 0 to 100. Any other
					// mode value leaves the range as it was.
					if(TestCond.TestLBAPercentIn0Mid1Out2 == 0){
						TestCond.Start_LBA = (ulong)((long)m_Hddinfo.MaxLBA * (100 - TestCond.TestLBAPercent)) / 100;
						TestCond.End_LBA = m_Hddinfo.MaxLBA;
					}else if(TestCond.TestLBAPercentIn0Mid1Out2 == 1){
						TestCond.Start_LBA = m_Hddinfo.MaxLBA / 2 - (m_Hddinfo.MaxLBA * (ulong)TestCond.TestLBAPercent / 200) ;
						TestCond.End_LBA = m_Hddinfo.MaxLBA / 2 + (m_Hddinfo.MaxLBA * (ulong)TestCond.TestLBAPercent / 200) ;
					}else if(TestCond.TestLBAPercentIn0Mid1Out2 == 2){
						TestCond.Start_LBA = 0;
						TestCond.End_LBA = m_Hddinfo.MaxLBA * (ulong)TestCond.TestLBAPercent / 100;
					}
				}
			}else{
				// Without a percentage the explicit range is used, and an end that is not after
				// the start resets the start to 0. For example, start 500 and end 200 become 0 to
				// 200, while an end of 0 becomes the drive's MaxLBA.
				if (TestCond.End_LBA <= TestCond.Start_LBA){
					TestCond.Start_LBA = 0;
					if (TestCond.End_LBA == 0){
						TestCond.End_LBA = m_Hddinfo.MaxLBA;
					}
				}
			}

			/////////////////////////////////////////////////////////////
			if (TestCond.ItemName == "Option MBR Erase"){
				// The MBR erase item always gets the fixed range from 0 to 100000 and a 180-second
				// limit, whatever the steps above chose. SetParameters, if run on the result
				// afterwards, still replaces End_LBA with MaxLBA.
				m_iEndTimeSec = 180;	//Max time in second
				TestCond.Start_LBA = 0;
				TestCond.End_LBA = 100000;
			}
			return TestCond;
		}
		public bool CheckString(ref string strData, byte bflag){
			// A null or empty string returns false and leaves strData as it is. Otherwise spaces
			// and tabs are stripped and the result is written back, even when the check fails.
			if(strData == "" || strData == null) return false;
			bool ret = true;
			string strTemp = strData;
			for(int i=strTemp.IndexOf(' '); i>=0; i = strTemp.IndexOf(' ')){
				strTemp = strTemp.Remove(i, 1);
			}
			for(int i=strTemp.IndexOf('\t'); i>=0; i = strTemp.IndexOf('\t')){
				strTemp = strTemp.Remove(i, 1);
			}
			// Flag 0 accepts digits with at most one '.', flag 1 accepts letters and digits, and
			// flag 2 accepts hex digits plus 'H'. Flags 0 to 2 also upper-case the text, so " 3a
			// h" becomes "3AH" and passes flag 2. Flag 3 only strips, and any other flag writes
			// back the original text.
			switch(bflag){
				case 0:
					char	p;
					bool	pch;
					pch = true;
					strTemp = strTemp.ToUpper();
					for(int i=0; i<strTemp.Length; i++){
						p = Convert.ToChar(strTemp.Substring(i, 1));
						if(p < '0' || p > '9'){
							if(p == '.' && pch != false){
								pch = false;
							}else{
								ret = false;
								break;
							}
						}
					}
					break;
				case 1:
					strTemp = strTemp.ToUpper();
					for(int i=0; i<strTemp.Length; i++){
						p = Convert.ToChar(strTemp.Substring(i, 1));
						if((p < '0' || p > '9')){
							if(p < 'A' || p > 'Z'){
								ret = false;
								break;
							}
						}
					}
					break;
				case 2:
					strTemp = strTemp.ToUpper();
					for(int i=0; i<strTemp.Length; i++){
						p = Convert.ToChar(strTemp.Substring(i, 1));
						if((p < '0' || p > '9')){
							if( (p < 'A' || p > 'F') ){
								if(p != 'H'){
									ret = false;
									break;
								}			
							}
						}
					}
					break;
				case 3:
					break;
				default:
					strTemp = strData;
					break;
			}
			strData = strTemp;
			return ret;
		}
		//occured err
		//check Option Err Code
		public bool CheckOptionErrCode(byte bErrCode){
			bool ret = false;

			// The option code must be exactly four characters that parse as hex, and only its low
			// byte is compared; for example, "4180" matches 0x80.
			if(m_StepResult.ErrCodeOption.Length != 4){
				return(ret);
			}
			ushort usErrCode = 0;
			if(ushort.TryParse(m_StepResult.ErrCodeOption, System.Globalization.NumberStyles.HexNumber, null, out usErrCode)){
				if( (usErrCode & 0xff) == bErrCode ){
					ret = true;
				}
			}
					
			return(ret);
		}

		//occured step
		//check Option Step Number
		public bool CheckOptionStepNumber(byte bOptionNumber){
			// Matches the step number recorded in the current step result against the given option
			// step number.
			if(m_StepResult.StepNumber == bOptionNumber){
				return(true);
			}
			return(false);
		}
	}
}
