/*
 * Runs a SMART return-status check on one ATA port and records the outcome as a test step.
 * ExcuteSMARTRTNSTS checks the device/head register and initialises the device. It then has a
 * SMARTTest instance switch the drive into the needed SMART mode, reads the status through
 * ReadReturnStatus and switches the mode back. Each outcome becomes one uiResultStatus code from 0
 * to 8, which drives the log text from GetSMARTStatusLog, the step verdict and error codes, and
 * the binary record from SaveBinaryLog. DecodeBinFile reads that record back in the same field
 * order, so the two must change together.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.IO;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// SMARTRTNSTS の概要の説明です。
	/// </summary>
	public class SMARTRTNSTS : ATATests
	{

		/// <summary>
		/// Step verdict written to the binary log and to m_iRsltCode: 1 for no error, 2 when the
		/// command could not be issued, 3 for any failure.
		/// </summary>
		protected int				rslt;
		/// <summary>
		/// Outcome code shared by the run, the log text and the binary record: 0 normal, 1 drive
		/// error, 2 time out, 3 command fail, 5 or 6 mode change fail (unlock or lock), 7 drive
		/// busy before issue, 8 invalid device/head register.
		/// </summary>
		protected uint 				uiResultStatus;
		/// <summary>
		/// Task-file registers captured after a successful return-status command; indices 4 and 5
		/// decide the status, and the log prints indices 1 to 7.
		/// </summary>
		public byte[] 				bRegData = new byte[8];
		/// <summary>
		/// Copy of the SMARTTest sum of failed mode-change steps, kept so the log can name which
		/// step failed.
		/// </summary>
		protected uint				uiSMARTLockStatus;

		/// <summary>
		/// Only this constructor stores the port and I/O objects and calls InitParam, so
		/// ExcuteSMARTRTNSTS and SaveBinaryLog need an instance built this way.
		/// </summary>
		public SMARTRTNSTS( DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info ) : base()
		{
			m_diTest	= diTest;
			m_ptAtaIO	= ptAtaIO;
			m_Hddinfo	= Hdd_info;

			InitParam();
		}
		public SMARTRTNSTS( HDDInfoStruct Hdd_info )
		{
			m_Hddinfo	= Hdd_info;
		}
		public SMARTRTNSTS()
		{
		}

		/// <summary>
		/// Reads m_Progress under a lock on this instance; the run sets it to 0 at start and to 1
		/// when done.
		/// </summary>
		public override double GetProgress()
		{
			lock (this)
			{
				return(m_Progress);
			}
		}

		public override int RunThread()
		{
			int iRSLT = ExcuteSMARTRTNSTS();

			return iRSLT;
		}

		public virtual int ExcuteSMARTRTNSTS()
		{
			// Returned to the caller as the raw command result: DeviceInit's value, replaced by
			// ReadReturnStatus's when the unlock succeeds.
			int iCmdRslt = 0;

			string txtLog = "";
			m_Progress = 0;

			m_StepResult.ErrorStepCode = (uint)OriginaterCode.SMARTStatus;
			m_StepResult.ErrCodeList = new ArrayList();

			// A device/head value of 0xB0 skips device init and every SMART command and leads to
			// status 8.
			uint preset = CheckDeviceHead( m_diTest, m_ptAtaIO );
			if( preset != 0xB0 )
				iCmdRslt	= DeviceInit();

			if( iCmdRslt != 2 && preset != 0xB0 )
			{
				SMARTTest	cSMART	= new SMARTTest( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
				cSMART.SecurityLevel = SecurityLevel;

				// The RtnSts unlock turns vendor mode off for both the unlock and the later lock
				// on this SMARTTest. A failed unlock skips the status read and sets status 5.
				if( cSMART.SMARTUnLockforRtnSts( ref txtLog ) == 0 )
				{
					iCmdRslt = ReadReturnStatus(ref bRegData);
						
					// A lock failure replaces the status with 6 only when the read itself
					// succeeded, so a time out or command fail is kept.
					if( (cSMART.SMARTLock( ref txtLog ) != 0) && (iCmdRslt == 0) )
					{
						uiResultStatus	= 6;
						uiSMARTLockStatus = cSMART.uiResultStatus;
					}
				}
				else
				{
					uiResultStatus	= 5;
					uiSMARTLockStatus = cSMART.uiResultStatus;
				}

				// If the status register still reports a problem after the sequence, a soft reset
				// is issued before the step ends.
				if ( GetSTStatus(ReadStatus( m_diTest, m_ptAtaIO )) != 0 )
					IssueSoftReset();
			}
			else if( iCmdRslt == 2 )
			{
				uiResultStatus	= 7;

			}
			else if( preset == 0xB0 )
			{
				uiResultStatus	= 8;
			}

			m_strErrMsg.Append( GetSMARTStatusLog() );

			// For ProductType 2 the same text is also copied to the standard-format message buffer
			// with a trailing CRLF.
			if( m_Hddinfo.ProductType == 2 )
			{
				m_strErrMsg_STD.Append(m_strErrMsg + "\r\n");
			}

			// Maps the outcome to the verdict and error codes. Every case except 0 sets
			// OptionRunFlag and appends the main error code to ErrCodeList; cases 7 and 8 give
			// verdict 2 and leave the stop flag unset.
			switch( uiResultStatus )
			{
				case 0:	//NO ERROR
					rslt = 1;
					break;
				case 1:	//DRIVE ERROR
					rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode = 0x71;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x0729;
					m_StepResult.ErrCodeList.Add( m_StepResult.ErrCodeL10_main );
					break;
				case 2:	//COMMAND TIME OUT
					rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode = 0x03;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x0701;
					m_StepResult.ErrCodeList.Add( m_StepResult.ErrCodeL10_main );
					break;
				case 3:	//COMMAND ERROR
					rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode = 0x03;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x0700;
					m_StepResult.ErrCodeList.Add( m_StepResult.ErrCodeL10_main );
					break;
				case 5:	//MODE CHANGE ERROR
				case 6:
				case 4:
					rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode = 0x03;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x0860;
					m_StepResult.ErrCodeList.Add( m_StepResult.ErrCodeL10_main );
					break;
				case 7: //COMMAND CAN NOT ISSUE
					rslt = 2;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x0380;
					m_StepResult.ErrCodeList.Add( m_StepResult.ErrCodeL10_main );
					break;
				case 8: //Device/Head InvalidValue
					rslt = 2;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x0381;
					m_StepResult.ErrCodeList.Add( m_StepResult.ErrCodeL10_main );
					break;
				default:	//INCOMPLETE
					rslt = 3;
					m_StepResult.TestStopFlag = 1;
					m_StepResult.ErrCode = 0x03;
					m_StepResult.OptionRunFlag = 0xFF;
					m_StepResult.ErrCodeL10_main = 0x0860;
					m_StepResult.ErrCodeList.Add( m_StepResult.ErrCodeL10_main );
					break;
			}
			// SaveBinaryLog reads rslt and TestEndTime, so it must run after the switch and after
			// the end time is stamped.
			m_Progress = 1;

			m_StepResult.TestEndTime = DateTime.Now;

			SaveBinaryLog();

			m_iRsltCode = rslt;

			return iCmdRslt;

		}

		/// <summary>
		/// Issues the return-status command up to three times, stopping at the first result of 0,
		/// and reads the task file only then. The last attempt picks the status: 0 with registers 4
		/// and 5 equal to F4 and 2C gives 1, otherwise 0; a result of 2 gives time out (2); any
		/// other value gives command fail (3).
		/// </summary>
		public int ReadReturnStatus( ref byte[] bRegData )
		{
			int rslt = 0;

			ATASMART cATASMART = new ATASMART( m_diTest, m_ptAtaIO, ref m_alCommandLIst );
			for(int i = 0; i < 3; i++)
			{
				rslt = cATASMART.SMARTReturnStatusIssue();
				if( rslt == 0 )
				{
					cATASMART.ReadTaskFile( m_ptAtaIO, ref bRegData );
					break;
				}
			}
			if( rslt == 0 )
			{
				if( (bRegData[4] == 0xF4) && (bRegData[5] == 0x2C) )
					uiResultStatus = 1;
				else
					uiResultStatus = 0;
			}
			else if( rslt == 2 )
			{
				uiResultStatus = 2;
			}
			else
			{
				uiResultStatus = 3;
			}

			return rslt;
		}
																	
		/// <summary>
		/// Builds indented log text for uiResultStatus. For 0 and 1 it prints a register table only
		/// when SMARTSupport is 0. Statuses 2, 3, 5 and 6 append GetCommandHistoryLast5 output, and
		/// any unlisted status gives empty text.
		/// </summary>
		public StringBuilder GetSMARTStatusLog()
		{
			StringBuilder sb = new StringBuilder();

			switch( uiResultStatus )
			{
				case 0:	//SMART STATUS NOTIFY	 =1
				case 1:	//RETURN STATUS NOTIFY = 0

					if( m_Hddinfo.SMARTSupport == 0 )
					{
						byte[] bTask = bRegData;
						sb.Append("      [ER] [SC] [SN] [CL] [CH] [DH] [ST]\r\n" );
						sb.Append("      " );
						sb.Append(" " + bTask[1].ToString("X2"));
						sb.Append(" : " );
						sb.Append(bTask[2].ToString("X2"));
						sb.Append(" : ");
						sb.Append(bTask[3].ToString("X2"));
						sb.Append(" : ");
						sb.Append(bTask[4].ToString("X2"));
						sb.Append(" : ");
						sb.Append(bTask[5].ToString("X2"));
						sb.Append(" : ");
						sb.Append(bTask[6].ToString("X2"));
						sb.Append(" : ");
						sb.Append(bTask[7].ToString("X2"));
						sb.Append("\r\n");
					}
					else
					{
						sb.Append("      SMART NOT SUPPORTED!\r\n");
					}

					break;
				case 2:	//COMMAND BUSY TIME OUT
					sb.Append("      " + "Command Busy Time Out.\r\n");
					sb.Append( GetCommandHistoryLast5() );
					break;
				case 3:	//COMMAND ERROR
					sb.Append("      " + "Command Fail.\r\n");
					sb.Append( GetCommandHistoryLast5() );
					break;
				case 5:	//MODE CHANGE ERROR
				case 6:
				{
					// A bare SMARTTest is enough here, since GetSMARTModeChangeLog only formats
					// the stored lock status.
					SMARTTest cSMART = new SMARTTest();
					sb.Append( cSMART.GetSMARTModeChangeLog ( uiSMARTLockStatus ) );
					sb.Append( GetCommandHistoryLast5() );
					break;
				}
				case 7: //COMMAND CAN NOT ISSUE
					sb.Append("      " + "Can not issue command. Drive status is busy.\r\n");
					break;
				case 8: //Device/Head Register is invalid value
					sb.Append("      " + "Can not issue command. Device/Head Register is invalid value.\r\n");
					break;

			}

			return sb;
		}

		/// <summary>
		/// Appends one record to the port's binary log. The header is first written with
		/// placeholder sizes and the fields follow. SaveLogHeaderUpDate then rewrites it with the
		/// measured sizes: lSizeAll runs through the mandatory part and lSizeHead through the whole
		/// record, both counted from the record start.
		/// </summary>
		public override void SaveBinaryLog()
		{
			// Version 5 is the newest layout DecodeBinFile reads.
			uint		uiDataVer	= 5;
			BinaryLogFile cBinFle = new BinaryLogFile();
			int iPortNo	= (int)m_ptAtaIO.bPortNum;
			
			FileStream fs = (FileStream)cBinFle.Open( m_Hddinfo, iPortNo, true );

			long lBinReverse = fs.Position;

			long lSizeHead	= 0 , lSizeAll	= 16;
			
			cBinFle.SaveLogHeader( (uint)lSizeHead, (uint)OriginaterCode.SMARTStatus, uiDataVer, (uint)lSizeAll, fs );
			
			//save mandatory part here
			cBinFle.WriteByte( m_Status, fs );
			cBinFle.WriteByte( m_StepResult.TestStopFlag, fs );
			cBinFle.WriteDateTime( m_StepResult.TestStartTime, fs );
			cBinFle.WriteDateTime( m_StepResult.TestEndTime, fs );
			cBinFle.WriteByte( (byte)rslt, fs );
			cBinFle.WriteUInt16( m_StepResult.ErrCodeL10_main, fs );
			cBinFle.WriteByte( (byte)m_StepResult.OptionRunFlag, fs );


			lSizeAll = fs.Position - lBinReverse;


			// Size value for the versioned section: 18, plus 4 for the count, plus 24 per
			// command-history entry; three entries give 94.
			uint uiSizeTemp = 18;

			uiSizeTemp += (uint)(4 + m_alCommandLIst.Count * 24);
			cBinFle.WriteUInt32( uiSizeTemp, fs );


			// A status byte of 0 is written only when registers 4 and 5 hold 4F and C2;
			// DecodeBinFile reads this byte and discards it.
			ATACommand ATACmd = new ATACommand();
			//Status
			if( bRegData[4] == 0x4F && bRegData[5] == 0xC2 ) // In NO ERROR and if REGISTER HIGH Normal Value = 0
				cBinFle.WriteByte( 0, fs );
			else // not return as normal
				cBinFle.WriteByte( 1, fs );
				
			// From here on the order must match DecodeBinFile: 8 register bytes, result status,
			// lock status, command count, then each command entry.
			cBinFle.WriteBuffer( bRegData, fs );
			cBinFle.WriteUInt32( uiResultStatus , fs );
			cBinFle.WriteUInt32( uiSMARTLockStatus , fs );
			uint uiArraySize = (uint)m_alCommandLIst.Count;
			cBinFle.WriteUInt32( uiArraySize , fs );
			if( m_alCommandLIst.Count > 0 )
			{
				foreach( byte[,] bData in m_alCommandLIst )
				{
					cBinFle.WriteByteOfTwoDimensions( bData, fs );
				}
			}



			lSizeHead = fs.Position - lBinReverse;

			cBinFle.SaveLogHeaderUpDate( (uint)lSizeHead, (uint)OriginaterCode.SMARTStatus, uiDataVer, (uint)lSizeAll, fs );

			fs.Close();
		}

		/// <summary>
		/// Reads back one SaveBinaryLog record, returning 1 without reading if fewer than uiSizeAll
		/// bytes remain. The size, status byte and registers are read for every revision. The
		/// verdict fields need uiRev 1, the result status 2, the lock status 4 and the command
		/// history 5.
		/// </summary>
		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint rslt = 0;

			BinaryLogFile cBinFile = new BinaryLogFile();

			if( (fs.Length - fs.Position) >= uiSizeAll )
			{
				m_Status								= cBinFile.ReadByte(fs);
				m_StepResult.TestStopFlag				= cBinFile.ReadByte(fs);
				m_StepResult.TestStartTime				= cBinFile.ReadDateTime(fs);
				m_StepResult.TestEndTime				= cBinFile.ReadDateTime(fs);
				if( uiRev >= 1 )
				{
					m_iRsltCode							= cBinFile.ReadByte( fs );
					m_StepResult.ErrCodeL10_main		= cBinFile.ReadUInt16( fs );
					m_StepResult.OptionRunFlag			= cBinFile.ReadByte( fs );
				}

				//Version2対応					
				//----------------------------------------------
				cBinFile.ReadUInt32( fs );							// uiSizetemp	
				cBinFile.ReadByte( fs );							// no mean
				bRegData									= cBinFile.ReadBytes( 8,fs );
				if( uiRev >= 2 )
				{
					uiResultStatus							= cBinFile.ReadUInt32( fs );
				}
				//----------------------------------------------
				//Version4対応
				//----------------------------------------------
				if( uiRev >= 4 )
				{
					uiSMARTLockStatus						= cBinFile.ReadUInt32( fs );
				}
				//----------------------------------------------
				//Version5対応
				//----------------------------------------------
				if( uiRev >= 5 )
				{
					// Decoded command entries are added to the existing m_alCommandLIst rather
					// than replacing it.
					int iCount							= (int)cBinFile.ReadUInt32( fs );
					for( int i=0; i<iCount; i++ )
					{
						byte[,] buffer = cBinFile.ReadByteOfTwoDimensions( fs );
						m_alCommandLIst.Add(buffer);
					}
				}
				//----------------------------------------------
			}
			else
			{
				rslt = 1;
			}

			return rslt;
		}
	}
}
