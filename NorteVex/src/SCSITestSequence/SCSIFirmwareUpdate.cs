/*
 * Implements three drive test steps on a shared SCSITests base: a firmware download, a
 * reassign-error-log step that only reports the drive as unsupported, and a format unit step with
 * a merge variant. Each step follows the same pattern. The constructor stores the IO object, port
 * and drive info and calls InitParam. RunThread calls the Excute method, which fills m_StepResult
 * and m_strErrMsg, sets m_iRsltCode and then calls SaveBinaryLog. DecodeBinFile reads a record
 * back in exactly the field order SaveBinaryLog writes it, so each pair must change together;
 * m_Progress is also written by the download and format helpers through a ref argument.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.IO;
using SelviNor;

using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
	/// <summary>
	/// Firmware download step: it picks the file chosen in the main form, checks it against the
	/// drive, downloads it and records the outcome in uiUpdateStatus, the error text, the step
	/// result and the binary log.
	/// </summary>
	public class SCSIFirmwareUpdate : SCSITests
	{
		/// <summary>Results of the firmware update step.</summary>
		public enum SCSI_FIRMWARE_UPDATE : uint
		{
			END_OK = 0,
			SCSI_CMD_ERROR = 10,
			BUSY = 11,
			NOT_FIND_FILE = 20,
			FIRMWARE_BROKEN = 21,
			/// <summary>
			/// Has a name but no message text in GetSCSIFirmwareUpdateLog, so it adds an empty line
			/// to the error log, and ExcuteSCSIFirmwareUpdate reports it through the switch's
			/// default branch.
			/// </summary>
			INTERFACE_ERROR = 22,
			NOT_SPT_VER = 23,
		}

		/// <summary>
		/// Holds a SCSI_FIRMWARE_UPDATE value, or whatever the download helper returns cast to
		/// uint. It is filled by ExcuteSCSIFirmwareUpdate or by DecodeBinFile, and both the log
		/// text and the binary record are built from it.
		/// </summary>
		uint uiUpdateStatus;
		/// <summary>
		/// Port grid whose row for this port is refreshed with the new model and firmware strings
		/// after a successful download.
		/// </summary>
		AxMSFlexGridLib.AxMSFlexGrid m_flxPort;
		
		/// <summary>
		/// The step number is fixed here rather than in SetParameters; ErrCodeOption starts as that
		/// number in two hex digits, and the result code is appended to it later.
		/// </summary>
		public SCSIFirmwareUpdate(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info, ref  AxMSFlexGridLib.AxMSFlexGrid flxPort)
		{
			m_aiTest =  aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo =  Hdd_info;
			m_flxPort = flxPort;
			
			InitParam();
			m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.FirmwareUpdate;
			m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
		}
		/// <summary>
		/// Leaves the IO, port and drive fields unset, so only members that need no drive, such as
		/// DecodeBinFile and the log text, can be used on such an instance.
		/// </summary>
		public SCSIFirmwareUpdate()
		{
			InitParam();
		}

		/// <summary>
		/// Returns the last stored status as a raw uint; callers compare it against
		/// SCSI_FIRMWARE_UPDATE values.
		/// </summary>
		public uint GetStatus()
		{
			return uiUpdateStatus;
		}

		/// <summary>
		/// m_Progress is read again under the lock on this instance, and that second read is the
		/// value returned.
		/// </summary>
		public override double GetProgress()
		{
			double dRet = m_Progress;
			lock(this)
			{		

				dRet =m_Progress;
			}
			return dRet;
		}

		/// <summary>
		/// Runs the whole step synchronously and brackets it with console lines keyed by the drive
		/// serial number; the return value comes from ExcuteSCSIFirmwareUpdate.
		/// </summary>
		public override int RunThread()
		{
			int iRet=0;
			Console.WriteLine(m_Hddinfo.SerialNo + "_[ FirmwareUpdate RunThread Start ]");
            iRet = ExcuteSCSIFirmwareUpdate();

            Console.WriteLine(m_Hddinfo.SerialNo + "_[ FirmwareUpdate RunThread End ]");
			return iRet;
		}

		/// <summary>
		/// Works in three stages: choose a status, turn it into message text and an error code,
		/// then write the log. An empty file name and a missing file both end as NOT_FIND_FILE, a
		/// mismatch ends as NOT_SPT_VER, and only a file that passes CheckFirmwareMatching reaches
		/// the drive. The method returns 0 whatever the outcome, so callers must read GetStatus or
		/// the step result to learn whether the download worked.
		/// </summary>
		public int ExcuteSCSIFirmwareUpdate()
		{
			m_Progress= 0;
			
			
			ScsiFirmWareDownLoad	FW_DownLoad;

			// The file name comes from a static field of the main form, so every drive in a run
			// uses the same selection.
			string sFirmwareFile = GUI.Form1.gFirmwareFileName;
			string sCommandHistory = "";
			m_StepResult.ErrCodeL10_main = 0;
			m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_FirmwareUpdate;
			m_StepResult.ErrCodeList = new System.Collections.ArrayList();
			if	(sFirmwareFile!="")
			{
				if	(File.Exists(sFirmwareFile))
				{
					// The name check happens before any SCSI command is sent, so a wrong file
					// never reaches the download helper.
					if(CheckFirmwareMatching(sFirmwareFile))
					{
						FW_DownLoad	=	new	ScsiFirmWareDownLoad(m_aiTest,m_piSCSI,m_Hddinfo);
						// The helper advances m_Progress through the ref argument while
						// GetProgress reads it from another thread, and its return value is taken
						// as the status code.
						uiUpdateStatus	= (uint)FW_DownLoad.DownLoad(ref sCommandHistory,ref m_Progress,sFirmwareFile);
					}		
					else
						uiUpdateStatus	= (uint)SCSI_FIRMWARE_UPDATE.NOT_SPT_VER;
				}
				else
					uiUpdateStatus	= (uint)SCSI_FIRMWARE_UPDATE.NOT_FIND_FILE;

			}
			else
				uiUpdateStatus	= (uint)SCSI_FIRMWARE_UPDATE.NOT_FIND_FILE;
			

			// The message is chosen from uiUpdateStatus, which has just been set, so this call
			// must stay after the status selection.
			m_strErrMsg.Append(GetSCSIFirmwareUpdateLog(uiUpdateStatus)); 

			// ErrCodeOption already holds the step number as two hex digits, and failures append
			// two more. With a step number of 0x12, for example, BUSY leaves "125F" and
			// SCSI_CMD_ERROR leaves "121F".
			switch (uiUpdateStatus)
			{
				
				case (uint)SCSI_FIRMWARE_UPDATE.END_OK:			//0
					UpdateGrid();
					// On success the step prefix is replaced rather than extended, so
					// ErrCodeOption becomes "0000".
					m_StepResult.ErrCodeOption = 0.ToString("X4");
					break;
				
				case (uint)SCSI_FIRMWARE_UPDATE.SCSI_CMD_ERROR:	//10
					m_StepResult.ErrCodeOption += 0x1F.ToString("X2");
					break;
				
				case (uint)SCSI_FIRMWARE_UPDATE.BUSY:			//11
					m_StepResult.ErrCodeOption += 0x5F.ToString("X2");

					break;

				case (uint)SCSI_FIRMWARE_UPDATE.NOT_SPT_VER:
				case (uint)SCSI_FIRMWARE_UPDATE.NOT_FIND_FILE:
				case (uint)SCSI_FIRMWARE_UPDATE.FIRMWARE_BROKEN:
				// File, version and broken-file failures share this code with INTERFACE_ERROR and
				// any unlisted value a download might return.
				default :
					m_StepResult.ErrCodeOption += 0xEF.ToString("X2");
					
					
					break;
			
			}

			// The end time and result code must be set before SaveBinaryLog, because that method
			// writes them as they are at that moment.
			m_StepResult.TestEndTime = DateTime.Now;
			m_iRsltCode = 153;
			SaveBinaryLog();

			// Progress ends at 1 here.
			m_Progress = 1;

			return 0;
		}

		/// <summary>
		/// Accepts or rejects a file by drive product type, file-name prefix and extension. Any
		/// ProductType other than 3 or 5 is rejected, and a prefix not listed in the branch is
		/// accepted with any extension. The extension test is an exact string comparison, so ".BIN"
		/// does not match ".bin".
		/// </summary>
		public bool CheckFirmwareMatching(string sFirm)
		{

			string sFW= "";
			string sExtension  = "";
			sFW= Path.GetFileNameWithoutExtension(sFirm);
			sExtension = Path.GetExtension(sFirm);
			// For type 3, "MFJN0001.rel" passes while "MFJF0001.rel" fails, because an MFJF prefix
			// allows only .bin.
			if(m_Hddinfo.ProductType == 3)
			{
				// A drive revision or file name shorter than 4 characters rejects the file before
				// any name is checked.
				if(m_Hddinfo.FWRev.Length < 4 || sFW.Length < 4)
				{
					return false;
				}

				// A file name shorter than 4 characters here, or 2 characters in the type 5
				// branches, is rejected above.
				if(sFW.Substring(0,4) == "MFJN")
				{
					if(sExtension != ".bin" && sExtension != ".rel"&& sExtension != ".bet")
					{
						return false;
					}
				}
				else if(sFW.Substring(0,4) == "MFJF")
				{
					if(sExtension != ".bin")
					{
						return false;
					}
				}			

			}
			else if(m_Hddinfo.ProductType == 5)
			{
				// KHAZAD drives require .bin only for VM or VP prefixes; other type 5 drives
				// require it only for a VB prefix.
				if(m_Hddinfo.ModelType == (uint)Product_Info.KHAZAD)
				{
					if(m_Hddinfo.FWRev.Length < 4 || sFW.Length < 2)
					{
						return false;
					}

					if(sFW.Substring(0,2) == "VM" || sFW.Substring(0,2) == "VP")
					{
						if(sExtension != ".bin")
						{
							return false;
						}
					}
					
				}
				else
				{
					if(m_Hddinfo.FWRev.Length < 4 || sFW.Length < 2)
					{
						return false;
					}

					if(sFW.Substring(0,2) == "VB")
					{
						if(sExtension != ".bin")
						{
							return false;
						}
					}
					
				}
			}
			else
			{
				// Unknown product types never get a firmware file.
				return false;
			}


			// Reached when no rule above rejected the file.
			return true;
		}
		/// <summary>
		/// Asks the drive for its standard inquiry data after the download. Only when that returns
		/// 0 does it write the trimmed model name to column 2 and the firmware string to column 4
		/// of the grid row for this port number; a failed inquiry leaves the grid as it was.
		/// </summary>
		public void UpdateGrid()
		{
			string strFWVersion="";
			string strModelNo="";
			
			DriveInquiry diInquiry =  new DriveInquiry(m_aiTest, m_piSCSI);
			if (diInquiry.GetInquiryStandard() == 0)
			{
				strFWVersion  = diInquiry.bufFWNo.Trim();
				strModelNo = diInquiry.bufModelName.Trim();

				m_flxPort.set_TextMatrix(m_piSCSI.bPortNum,2,strModelNo);
				m_flxPort.set_TextMatrix(m_piSCSI.bPortNum,4,strFWVersion);
			}
		}
		/// <summary>
		/// Appends one record to the drive's binary log file for this port. The field order is
		/// shared with DecodeBinFile: name in 30 characters, result byte, error code, stop flag,
		/// start and end times, then the status as four bytes.
		/// </summary>
		public override void SaveBinaryLog()
		{
			BinaryLogFile			BinLog =  new BinaryLogFile();
			uint uiCode = m_piSCSI.bPortNum;
			
			
			FileStream fs = (FileStream)BinLog.Open(m_Hddinfo,(int)uiCode, true);

			// The header size values are fixed constants here, unlike SCSIFormatUnit, which
			// measures the record and updates its header afterwards.
			BinLog.SaveLogHeader(70, (uint)OriginaterCode.SCSI_FirmwareUpdate, 0, 70, fs);
			BinLog.WriteStrToChars(this.m_StepNameDisplay, 30, fs);			//StepDisplayName
			BinLog.WriteByte((byte)m_iRsltCode, fs);			//Rslt_Code
			BinLog.WriteUInt16((ushort)m_StepResult.ErrCode, fs);	//errorcode
			BinLog.WriteByte(m_StepResult.TestStopFlag, fs);	//TestStopFlag
			BinLog.WriteDateTime(m_StepResult.TestStartTime, fs);	//Testtime
			BinLog.WriteDateTime(m_StepResult.TestEndTime,fs);
			BinLog.WriteUInt32(uiUpdateStatus,fs);

			fs.Close(); 
		}

		
		/// <summary>
		/// Reads one record written by SaveBinaryLog, starting just after its header. It reads
		/// nothing and returns 1 when fewer than uiSizeAll bytes remain; otherwise it restores the
		/// fields, including uiUpdateStatus, and returns 0.
		/// </summary>
		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint uiRet = 0;
			BinaryLogFile				BinLog = new BinaryLogFile();
			
			if( (fs.Length - fs.Position) >= uiSizeAll)
			{
				this.m_StepNameDisplay  = BinLog.ReadCharsToStr(30, fs);
				this.m_iRsltCode   = BinLog.ReadByte(fs);
				m_StepResult.ErrCode = BinLog.ReadUInt16(fs);
				m_StepResult.TestStopFlag =  BinLog.ReadByte(fs);
				m_StepResult.TestStartTime = BinLog.ReadDateTime(fs);
				m_StepResult.TestEndTime = BinLog.ReadDateTime(fs);
				uiUpdateStatus = BinLog.ReadUInt32(fs);
			}
			else
				uiRet = 1;

			return uiRet;
		}
		
		/// <summary>
		/// The iStatus argument is not read; the message is chosen from the uiUpdateStatus field,
		/// so the field must already hold the value to report.
		/// </summary>
		public string GetSCSIFirmwareUpdateLog(uint iStatus)	//2013.03.12
		{
			

			string sMsg = "";
			
			// Only SCSI_CMD_ERROR gets extra detail, the output of GetCommandHistoryLast5;
			// INTERFACE_ERROR and unlisted values give an empty string.
			switch (this.uiUpdateStatus)	
			{
				case (uint)SCSI_FIRMWARE_UPDATE.END_OK:	//0
					sMsg = "     Firmware Update Completed !! \r\n";
					break;
				case (uint)SCSI_FIRMWARE_UPDATE.SCSI_CMD_ERROR://10
					sMsg = "     Firmware Update Command Failed !! \r\n";
					sMsg += GetCommandHistoryLast5();				//2013.03.12
					break;
				case (uint)SCSI_FIRMWARE_UPDATE.BUSY://11
					sMsg = "     Firmware Update Command Busy !! \r\n";
					break;
				case (uint)SCSI_FIRMWARE_UPDATE.NOT_FIND_FILE://20
					sMsg = "     Selected Firmware File was not found !! \r\n";
					break;
				case (uint)SCSI_FIRMWARE_UPDATE.FIRMWARE_BROKEN://21
					sMsg = "     Selected Firmware File is broken !! \r\n";
					break;
				case (uint)SCSI_FIRMWARE_UPDATE.NOT_SPT_VER://23
					sMsg = "     Selected Firmware File is not applicable to this drive !! \r\n";
					break;
				
				case (uint)SCSI_FIRMWARE_UPDATE.INTERFACE_ERROR: //22
					break;
			}
			return sMsg;
		}
	}
	
	/// <summary>
	/// A step that runs no drive command: it always records the drive as not supported, and its log
	/// record carries a fixed 50-character message.
	/// </summary>
	public class SCSIReassignErrorLog : SCSITests
	{		
		/// <summary>
		/// Holds the message read back by DecodeBinFile; it stays empty on an instance that has
		/// only run the step.
		/// </summary>
		private string sMessage = "";
		public SCSIReassignErrorLog(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
			InitParam();

		}
		
		public SCSIReassignErrorLog()
		{
			InitParam();			
		}


		//SCSIReassignErrorLog
		public override double GetProgress()
		{
			double dRet = m_Progress;
			lock(this)
			{		
				dRet =m_Progress;
			}
			return dRet;
		}

		public override int RunThread()
		{
			return ExcuteSCSIReassignErrorLog();
		}

		/// <summary>
		/// Every run gives the same result: stop flag 1, result code 2 and ErrCodeOption "FFF".
		/// Progress moves from 0 through 50 to 100, and the method returns 0.
		/// </summary>
		public int ExcuteSCSIReassignErrorLog()
		{
			m_Progress= 0;
			

			m_StepResult.ErrCodeL10_main = 0;
			m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_ReassingErrLog;
			m_StepResult.ErrCodeList = new System.Collections.ArrayList();
			m_strErrMsg.Append("      This step does not support this drive.\r\n");

			
			m_Progress = 50;
			
			m_StepResult.TestStopFlag = 1;
			m_iRsltCode = 2;
			// The whole option string is replaced here instead of a code being appended to a
			// step-number prefix.
			m_StepResult.ErrCodeOption = "FFF";
			m_StepResult.TestEndTime = DateTime.Now;


			SaveBinaryLog();

			m_Progress = 100;
			
			return 0;

		}

		public override void SaveBinaryLog()
		{
			BinaryLogFile			BinLog =  new BinaryLogFile();
			uint uiCode = m_piSCSI.bPortNum;
			
			FileStream fs = (FileStream)BinLog.Open(m_Hddinfo,(int)uiCode, true);
			
			// The header uses a literal origin value where the other steps use an OriginaterCode
			// member.
			BinLog.SaveLogHeader(110, 0xF2B0, 0, 110, fs);
			BinLog.WriteStrToChars(this.m_StepNameDisplay, 30, fs);			//StepDisplayName
			BinLog.WriteByte((byte)m_iRsltCode, fs);			//Rslt_Code
			BinLog.WriteUInt16((ushort)m_StepResult.ErrCode, fs);	//errorcode
			BinLog.WriteByte(m_StepResult.TestStopFlag, fs);	//TestStopFlag
			BinLog.WriteDateTime(m_StepResult.TestStartTime, fs);	//Testtime
			BinLog.WriteDateTime(m_StepResult.TestEndTime,fs);
			// The text is written again to the record in a 50-character field, so DecodeBinFile
			// can recover it without the live error buffer.
			string sStr = "      This step does not support this drive.\r\n";
			BinLog.WriteStrToChars(sStr, 50, fs);			//2009.01.14

			fs.Close(); 
		}

		/// <summary>
		/// Mirrors SaveBinaryLog and ends by reading the 50-character message into sMessage; it
		/// returns 1 without reading when the stream holds fewer than uiSizeAll bytes.
		/// </summary>
		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint uiRet = 0;
			BinaryLogFile				BinLog = new BinaryLogFile();

			
			if( (fs.Length - fs.Position) >= uiSizeAll)
			{
				this.m_StepNameDisplay  = BinLog.ReadCharsToStr(30, fs);
				this.m_iRsltCode   = BinLog.ReadByte(fs);
				m_StepResult.ErrCode = BinLog.ReadUInt16(fs);
				m_StepResult.TestStopFlag =  BinLog.ReadByte(fs);
				m_StepResult.TestStartTime = BinLog.ReadDateTime(fs);
				m_StepResult.TestEndTime = BinLog.ReadDateTime(fs);
				sMessage = BinLog.ReadCharsToStr(50, fs);


			}
			else
				uiRet = 1;

			return uiRet;
		}
		/// <summary>
		/// Returns only what DecodeBinFile stored, not the text appended during a run.
		/// </summary>
		public string GetSCSIFirmwareUpdateLog()
		{
			return sMessage;
		}
	}

	/// <summary>
	/// Format step: it sets the block length with MODE SELECT, chooses a format path by model,
	/// checks the block length afterwards and logs a status that both the message text and the
	/// error code come from.
	/// </summary>
	public class SCSIFormatUnit: SCSITests
	{
		/// <summary>Results of the format unit step.</summary>
		public enum SCSI_FORMAT_UNIT : uint
		{
			END_OK = 0,
			MODE_SENSE_FAIL = 1,
			MODE_SENSE_BUSY = 2,
			MODE_SELECT_FAIL = 3,
			MODE_SELECT_BUSY = 4,
			FORMAT_UNIT_FAIL = 5,
			TIME_OUT_FAIL = 6,
			UNKNOWN_FAIL = 7,
			USER_ABORTED = 8,
			NOT_SPT_CMD_TYPE = 9,
			/// <summary>
			/// Used both for drives outside the supported model lists and for format mode 2 on
			/// model type 106.
			/// </summary>
			NOT_SPT_DRIVE = 0x8000,
		}

		/// <summary>format_mode of the format unit step.</summary>
		public enum SCSI_FORMATUNIT_TYPE : uint
		{
			NORMAL_FORMAT = 0,
			QUICK_FORMAT = 1,
		}

		/// <summary>
		/// Holds a SCSI_FORMAT_UNIT value; it is read by GetFormatUnitLog, the result switch and
		/// SaveBinaryLog.
		/// </summary>
		public uint uiResultStatus;
		/// <summary>
		/// Requested block length in bytes; 0 means keep the length the drive reports before
		/// formatting.
		/// </summary>
		public uint bps;
		/// <summary>
		/// 0 selects a normal format, 1 a quick format, and 2 is the value SetParameters sets for
		/// TestOption1 == 2.
		/// </summary>
		public uint format_mode;
		/// <summary>
		/// With the default of 1, GetFormatUnitLog picks its text by uiResultStatus; 0 would select
		/// the older text chosen from ErrCodeOption.
		/// </summary>
		public uint uiStepRev = 1;

		public SCSIFormatUnit(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
			InitParam();
		}

		public SCSIFormatUnit()
		{
			InitParam();
		}

		public override double GetProgress()
		{
			double dRet = m_Progress;
			lock(this)
			{		

				dRet =m_Progress;
			}
			return dRet;
		}
		public override int RunThread()
		{
			return ExcuteSCSIFormatUnit();
		}
		/// <summary>
		/// TestOption2 becomes the block length and TestOption1 picks the mode and step number: 2
		/// gives mode 2 and step 19 (prefix "13"), anything else gives mode 0 and step 20 (prefix
		/// "14").
		/// </summary>
		public override void SetParameters(TestConditionStruct TestCondition)
		{
			this.bps = (uint)TestCondition.TestOption2;

			if (TestCondition.TestOption1  == 2)
			{
				this.format_mode = 2;
				m_StepResult.StepNumber = 19;
				m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
			}
			else
			{
				this.format_mode = 0;
				m_StepResult.StepNumber = 20;
				m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
			}

		}

		/// <summary>
		/// The steps run in order: read the mode data and write back the block length, run the
		/// model-specific format, then read the block length again and compare. Any nonzero iResult
		/// skips the later stages, and uiResultStatus records which stage failed. A helper result
		/// of 2 is treated as busy or timeout and 1 as failure. The return is 0 on success.
		/// </summary>
		public int ExcuteSCSIFormatUnit()
		{
			int iResult = 0;		
			int nLen=0;
			int iret;
			uint after_blocklen =0;
			uint before_blocklen = 0;
			byte BackupPage3FSC = 0;


			m_Progress = 0.0;

			m_StepResult.ErrorStepCode = (uint)OriginaterCode.SCSI_FormatUnit;
			m_StepResult.ErrCodeL10_main = 0;


			ModeSense ms = new ModeSense(m_aiTest, m_piSCSI);
			ModeSelect MS = new ModeSelect(m_aiTest, m_piSCSI);

			if(( iResult = ms.IssueCommand(3, 0, 255)) == 0)		// MODE SENSE -> get block size
			{
				// The block length is the 24-bit big-endian value in bytes 9 to 11; for example
				// 0x00, 0x02, 0x00 gives 512.
				before_blocklen = (uint)(ms.m_byBuff[9] << 16) + (uint)(ms.m_byBuff[10]<<8) + ms.m_byBuff[11];
	
				if(this.bps == 0)
				{
					this.bps = before_blocklen;
				}
				// after_blocklen is the length the drive must report after formatting, and the
				// final check compares against it.
				after_blocklen= this.bps;

				nLen = (int)ms.m_byBuff[13];	//nLen = DataLength 

				// The length sent back adds the page length in byte 13 to the 12 bytes before the
				// page and the 2 bytes of page header; a page length of 22 sends 36 bytes.
				nLen = nLen + 12 + 2;  //nLen=rLen;-> SCSI-2 strandard


				// Byte 0, the data length, is cleared before the buffer is sent back with MODE
				// SELECT.
				ms.m_byBuff[0] = 0;
				// Masking with 0x3F clears the top two bits of the page-code byte and keeps the
				// page code.
				ms.m_byBuff[12] = (byte)(ms.m_byBuff[12] & 0x3F);
				// The three bytes after byte 4 are cleared to zero before the new block length is
				// written.
				ms.m_byBuff[5] = 0;
				ms.m_byBuff[6] = 0;
				ms.m_byBuff[7] = 0;

				ms.m_byBuff[9] = (byte)((after_blocklen >> 16) & 0xFF);
				ms.m_byBuff[10] = (byte)((after_blocklen >> 8) & 0xFF);
				ms.m_byBuff[11] = (byte)( after_blocklen & 0xFF);

				// The buffer read by MODE SENSE is edited in place and sent back, so any byte not
				// changed above goes back as the drive reported it.
				iResult = MS.IssueCommand(3, nLen, ref ms.m_byBuff);		// MODE SELECT
				if (iResult != 0)
				{
					if	(iResult == 2)	//2  
						this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SELECT_BUSY;
					else
						this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SELECT_FAIL;
				}
			}
			else
			{
				if	(iResult == 2)	//2
					this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SENSE_BUSY;
				else
					this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SENSE_FAIL;
			}

			
			
			// Whatever a failed first stage returned, iResult is set to 1 so the later stages are
			// skipped; the specific cause is already in uiResultStatus.
			if(iResult != 0)
			{
				iResult = 1; 
			}
			else if (m_Hddinfo.ModelType == 106)		//2008.06.02 
			{
				
				// On this model mode 2 is not run and is reported as an unsupported drive with
				// iResult 5.
				if(format_mode == 2)
				{
					this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.NOT_SPT_DRIVE;	
					iResult = 5; 
				}
				else
				{
					SCSIQualenixFormat QUALENIXFormat = new SCSIQualenixFormat(m_aiTest, m_piSCSI, m_Hddinfo);
					// The format helper advances m_Progress through the ref argument and receives
					// format_mode unchanged.
					iResult = QUALENIXFormat.FormatDataWrite(ref m_Progress, format_mode);
					if(iResult !=0 )
					{
						if(iResult == 2) //2
							this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.TIME_OUT_FAIL;
						else if(iResult == 1)
							this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.FORMAT_UNIT_FAIL;
						else
							this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.UNKNOWN_FAIL;

					}
				}
			}
			else if ( m_Hddinfo.ModelType == (uint)Product_Info.KHAZAD		||  //2008.06.02 
					  m_Hddinfo.ModelType == (uint)Product_Info.MOSSAD	 	||  				  					  
					  m_Hddinfo.ModelType == (uint)Product_Info.MOSSAD_SA 	||  
					  m_Hddinfo.ModelType == (uint)Product_Info.MOSSAD_KGP	||//2014.12.04			  					  
					  m_Hddinfo.ModelType == (uint)Product_Info.MOSSAD_SA_KGP||//2014.12.04
					  m_Hddinfo.ModelType == (uint)Product_Info.MOSSAD_KHP	||//2014.12.04
					  m_Hddinfo.ModelType == (uint)Product_Info.MOSSAD_KHP_SA//2014.12.04
					)
			{
				// These models get a second mode page change around the format: one bit is set or
				// cleared before formatting, and the saved byte is written back once the format
				// succeeds.
				SCSIBrilanixFormat FormatUnit = new SCSIBrilanixFormat(m_aiTest,m_piSCSI, m_Hddinfo);

				if ((iResult = ms.IssueCommand(0, 0, 255)) == 0)		// MODE SENSE		//2008.06.02
				{
					// Byte 26 is saved first; a quick format overwrites the saved value with byte
					// 14 just below, so the restore step must write back the same byte that was
					// saved.
					BackupPage3FSC = ms.m_byBuff[26];
					if(this.format_mode == (uint)SCSI_FORMATUNIT_TYPE.QUICK_FORMAT)	//1  
					{
						BackupPage3FSC = ms.m_byBuff[14];
						// Quick format sets bit 3 of byte 14; for example 0x20 becomes 0x28.
						ms.m_byBuff[14] |= (0x1 << 3);
					}
					else if(this.format_mode == (uint)SCSI_FORMATUNIT_TYPE.NORMAL_FORMAT)		//0 
					{
						// Normal format clears bit 3 of byte 26 (0xF7 keeps every other bit).
						ms.m_byBuff[26] &= 0xF7;

					}
					else//2
					{
						// Mode 2 sets bit 3 of byte 26.
						ms.m_byBuff[26] |=  (0x1 << 3);
					}

					nLen = (int)ms.m_byBuff[13];	//nLen = DataLength 
					nLen = nLen + 12 + 2;  //nLen=rLen;-> SCSI-2 strandard


					ms.m_byBuff[0] = 0;
					ms.m_byBuff[12] = (byte)(ms.m_byBuff[12] & 0x3F);
					ms.m_byBuff[5] = 0;
					ms.m_byBuff[6] = 0;
					ms.m_byBuff[7] = 0;

					if ((iResult = MS.IssueCommand(0, nLen,ref  ms.m_byBuff)) !=0)		// MODE SELECT
					{
						if	(iResult == 2)	//2  
							this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SELECT_BUSY;
						else
							this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SELECT_FAIL;
					}
				}
				else
				{
					if	(iResult == 2)	//2  
						this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SENSE_BUSY;
					else
						this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SENSE_FAIL;
				}
				

				// The format runs only after the mode change above has been accepted.
				if(iResult == 0)
				{
					iResult = FormatUnit.FormatDataWrite(ref m_Progress, format_mode);                //Format Unit

					if(iResult == 0)
					{
					
						// The mode data is read again after formatting, so only the saved byte is
						// restored and the rest of the page is sent back as the drive now reports
						// it.
						if ((iResult = ms.IssueCommand(0, 0, 255)) == 0)		// MODE SENSE		
						{
						
							if(this.format_mode == (uint)SCSI_FORMATUNIT_TYPE.QUICK_FORMAT)	//1  
							{
								ms.m_byBuff[14] = BackupPage3FSC;
							}
							else
							{
								ms.m_byBuff[26] = BackupPage3FSC;
							}

							nLen = (int)ms.m_byBuff[13];	//nLen = DataLength 
							nLen = nLen + 12 + 2;  //nLen=rLen;-> SCSI-2 strandard


							ms.m_byBuff[0] = 0;
							ms.m_byBuff[12] = (byte)(ms.m_byBuff[12] & 0x3F);
							ms.m_byBuff[5] = 0;
							ms.m_byBuff[6] = 0;
							ms.m_byBuff[7] = 0;

							if ((iResult = MS.IssueCommand(0, nLen,ref  ms.m_byBuff)) !=0)		// MODE SELECT
							{
								if	(iResult == 2)	//2  
									this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SELECT_BUSY;
								else
									this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SELECT_FAIL;
							}
						}
						else
						{
							if	(iResult == 2)	//2  
								this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SENSE_BUSY;
							else
								this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SENSE_FAIL;
						}
					}
					else 
					{
						if( iResult == 2) //2  
							this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.TIME_OUT_FAIL;
						else if(iResult == 1)
							this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.FORMAT_UNIT_FAIL;
						else 
							this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.UNKNOWN_FAIL;
					}
				}
			}
			else
			{
				this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.NOT_SPT_DRIVE;
				iResult = 5; 
				
			}

			// Progress is forced to 1.0 whatever the outcome, including the unsupported-drive
			// path.
			m_Progress = 1.0;

			if(iResult == 0)
			{
				// The check still runs on model type 106; a length different from the requested
				// one is reported as MODE_SELECT_FAIL with iResult 1.
				if (( iResult = ms.IssueCommand(3, 0, 255)) == 0)
				{
					before_blocklen = (uint)(ms.m_byBuff[9] << 16) + (uint)(ms.m_byBuff[10]<<8) + ms.m_byBuff[11];
					if(after_blocklen != before_blocklen)
					{
						iResult = 1; 
						this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SELECT_FAIL;
					}
				}
				else
				{
					if	(iResult == 2)	//2  
						this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SENSE_BUSY;
					else
						this.uiResultStatus = (uint)SCSI_FORMAT_UNIT.MODE_SENSE_FAIL;
				}
			}
						
			// The message is built from uiResultStatus, so it must come after every stage that can
			// change it.
			m_strErrMsg.Append(GetFormatUnitLog()); //2009.02.03

			// The result code is 1 on success, 3 on a failure and 4 for an unsupported drive. On
			// success ErrCodeOption becomes "0000"; otherwise a two-digit code is appended to the
			// step prefix, so with step 20 a MODE SENSE failure gives "14" + "0A" = "140A".
			switch (uiResultStatus)
			{
				case (uint)SCSI_FORMAT_UNIT.END_OK:	//0
					m_StepResult.TestStopFlag = 0;
					m_StepResult.ErrCode = 0;
					iret = 1;	
					m_StepResult.ErrCodeOption = 0.ToString("X4");
					break;
				case (uint)SCSI_FORMAT_UNIT.MODE_SENSE_BUSY:	//2
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 3;
					m_StepResult.ErrCodeOption += 0x4A.ToString("X2");					
					break;
				case (uint)SCSI_FORMAT_UNIT.MODE_SENSE_FAIL:	//1
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 3;
					m_StepResult.ErrCodeOption += 10.ToString("X2");					
					break;
				case (uint)SCSI_FORMAT_UNIT.MODE_SELECT_BUSY:	//4
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 3;
					m_StepResult.ErrCodeOption += 0x4B.ToString("X2");		
					break;					
				case (uint)SCSI_FORMAT_UNIT.MODE_SELECT_FAIL:	//3
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 3;
					m_StepResult.ErrCodeOption += 11.ToString("X2");					
					break;	
								
				case (uint)SCSI_FORMAT_UNIT.TIME_OUT_FAIL:	//6
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 3;
					m_StepResult.ErrCodeOption += 0x48.ToString("X2");					
					break;	
				case (uint)SCSI_FORMAT_UNIT.FORMAT_UNIT_FAIL:	//5
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 3;
					m_StepResult.ErrCodeOption += 0x08.ToString("X2");					
					break;	
				case (uint)SCSI_FORMAT_UNIT.UNKNOWN_FAIL:	//7
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 3;
					m_StepResult.ErrCodeOption += 0x1E.ToString("X2");					
					break;	
				// User abort and an unsupported command type share UNKNOWN_FAIL's code 0x1E.
				case (uint)SCSI_FORMAT_UNIT.USER_ABORTED:	//8
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 3;
					m_StepResult.ErrCodeOption += 0x1E.ToString("X2");					
					break;	
				case (uint)SCSI_FORMAT_UNIT.NOT_SPT_CMD_TYPE:	//9
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 3;
					m_StepResult.ErrCodeOption += 0x1E.ToString("X2");					
					break;	

				case (uint)SCSI_FORMAT_UNIT.NOT_SPT_DRIVE:		//32768
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 4;
					m_StepResult.ErrCodeOption += 0xF0.ToString("X2");					
					break;

				default :
					m_StepResult.TestStopFlag = 0x11;
					m_StepResult.ErrCode = 0;
					iret = 3;
					m_StepResult.ErrCodeOption += 0x1E.ToString("X2");					
					break;
				
			}


			m_StepResult.TestEndTime = DateTime.Now;
			// m_iRsltCode is set before SaveBinaryLog, so the log holds this run's value.
			m_iRsltCode = iret;
			SaveBinaryLog();



			return iResult;
		}

	
		/// <summary>
		/// The record starts with a provisional header. After the fields are written, the real
		/// size, measured from the stream position, is put in through SaveLogHeaderUpDate with a
		/// header size of 16. ErrCodeOption is parsed as hex and stored as two bytes, followed by
		/// uiResultStatus.
		/// </summary>
		public override void SaveBinaryLog()
		{
			BinaryLogFile			BinLog =  new BinaryLogFile();
			uint uiCode = m_piSCSI.bPortNum;
			FileStream fs = (FileStream)BinLog.Open(m_Hddinfo,(int)uiCode, true);

			long	lOriPos = fs.Position;
			long	lSizeAll=0;
			long lSizeHead = 16;
			
			uint uiOriginalCode = 1;

			BinLog.SaveLogHeader(68, (uint)OriginaterCode.SCSI_FormatUnit, uiOriginalCode, 68, fs);	//2010.03.17
			BinLog.WriteStrToChars(this.m_StepNameDisplay, 30, fs);			//StepDisplayName
			BinLog.WriteByte((byte)m_iRsltCode, fs);			//Rslt_Code
			BinLog.WriteUInt16((ushort)m_StepResult.ErrCode, fs);	//errorcode
			BinLog.WriteByte(m_StepResult.TestStopFlag, fs);	//TestStopFlag
			BinLog.WriteDateTime(m_StepResult.TestStartTime, fs);	//Testtime
			BinLog.WriteDateTime(m_StepResult.TestEndTime,fs);
			// "140A" is parsed as 0x140A (5130); the step's option strings are hex digits and at
			// most four long, so they fit in the ushort.
			ushort usErrCode =  Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);

			BinLog.WriteUInt16(usErrCode,fs);
			BinLog.WriteUInt32(this.uiResultStatus, fs);

			lSizeAll = fs.Position - lOriPos;
			BinLog.SaveLogHeaderUpDate((uint)lSizeAll, (uint)OriginaterCode.SCSI_FormatUnit, uiOriginalCode,  (uint)lSizeHead , fs);
			

			fs.Close(); 
		}

		/// <summary>
		/// Reads a record from SaveBinaryLog. ErrCodeOption is rebuilt with at least three hex
		/// digits, so 0x140A returns as "140A" and a success value of 0 returns as "000".
		/// uiResultStatus is read only when uiRev is at least 1, so it keeps its earlier value for
		/// records without that field. It returns 1 without reading when fewer than uiSizeAll bytes
		/// remain.
		/// </summary>
		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint uiRet = 0;
			BinaryLogFile				BinLog = new BinaryLogFile();
			
			if( (fs.Length - fs.Position) >= uiSizeAll)
			{
				this.m_StepNameDisplay  = BinLog.ReadCharsToStr(30, fs);
				this.m_iRsltCode   = BinLog.ReadByte(fs);
				m_StepResult.ErrCode = BinLog.ReadUInt16(fs);
				m_StepResult.TestStopFlag =  BinLog.ReadByte(fs);
				m_StepResult.TestStartTime = BinLog.ReadDateTime(fs);
				m_StepResult.TestEndTime = BinLog.ReadDateTime(fs);
				

				ushort usErrCode = BinLog.ReadUInt16(fs);
				m_StepResult.ErrCodeOption = usErrCode.ToString("X3");
				
				if(uiRev >= 1)	//2008.12.19 
				{
					this.uiResultStatus = BinLog.ReadUInt32(fs);
				}
			}
			else
				uiRet = 1;
			return uiRet;
		}

		/// <summary>
		/// Gives the line appended to the error log for this step.
		/// </summary>
		public string GetFormatUnitLog()		//2014.12.04
		{
			string sMsg = "";
			// The older form compares ErrCodeOption with fixed strings and treats any other
			// failure as an unsupported drive.
			if(uiStepRev == 0)
			{
				if(this.m_StepResult.TestStopFlag == 0)
				{
					sMsg = "      Format Complete. \r\n";
				}
				else if(m_StepResult.ErrCodeOption == "800")
				{
					sMsg = "      Format Time Out Error. \r\n";
				}
				else if(m_StepResult.ErrCodeOption == "700")
				{
					sMsg = "      Format Error. \r\n";
				}
				else
				{
					sMsg = "      Not Supported with this drive. \r\n";
				}
			}
			else
			{
				// NOT_SPT_CMD_TYPE and unlisted values have no case here and produce an empty
				// string.
				switch (this.uiResultStatus)
				{
					case (uint)SCSI_FORMAT_UNIT.END_OK:	//0
						sMsg = "      Format Complete. \r\n";
						break;
					case (uint)SCSI_FORMAT_UNIT.MODE_SENSE_BUSY:	//2
						sMsg = "      ModeSense Busy.\r\n";
						break;
					case (uint)SCSI_FORMAT_UNIT.MODE_SENSE_FAIL:	//1
						sMsg = "      ModeSense Failure.\r\n";
						break;
					case (uint)SCSI_FORMAT_UNIT.MODE_SELECT_BUSY:	//4
						sMsg = "      ModeSelect Busy.\r\n";
						break;
					case (uint)SCSI_FORMAT_UNIT.MODE_SELECT_FAIL:	//3
						sMsg = "      ModeSelect Failure.\r\n";
						break;
					case (uint)SCSI_FORMAT_UNIT.TIME_OUT_FAIL:	//6
						sMsg = "      Format Time Out Failure.\r\n";
						break;
					case (uint)SCSI_FORMAT_UNIT.FORMAT_UNIT_FAIL:	//5
						sMsg = "      Format Failure.\r\n";
						break;
					case (uint)SCSI_FORMAT_UNIT.UNKNOWN_FAIL:	//7
						sMsg = "      Format Unit unknown error.\r\n";
						break;
					case (uint)SCSI_FORMAT_UNIT.USER_ABORTED:	//8
						sMsg = "      unknown error.\r\n";
						break;
					case (uint)SCSI_FORMAT_UNIT.NOT_SPT_DRIVE:	//32768
						sMsg = "      Not Supported with this Drive.\r\n";
						break;
						
			

				}
			}
			return sMsg;
		}
	}

	/// <summary>
	/// The same format sequence fixed to quick mode, with the block length taken from the drive,
	/// recorded under its own step number.
	/// </summary>
	public class SCSIFormatPGMerge: SCSIFormatUnit
	{

		public SCSIFormatPGMerge(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
			InitParam();
		}

		public override void SetParameters(TestConditionStruct TestCondition)
		{
			// With bps 0 the block length stays as the drive reports it; format_mode 1 takes the
			// quick-format branches, saving and restoring byte 14 on the models that use that page
			// change.
			this.bps = 0;
			this.format_mode = 1;

			m_StepResult.StepNumber = (byte)OptionStepNumberForSrv.FMT_MERGE_RDMtoPDM;
			m_StepResult.ErrCodeOption = m_StepResult.StepNumber.ToString("X2");
		}


	}


}
