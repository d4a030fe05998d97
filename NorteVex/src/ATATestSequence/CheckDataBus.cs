/*
 * Runs a data bus check on an ATA drive by writing two complementary 16-bit patterns with Write
 * Buffer, reading them back with Read Buffer and comparing the word arrays. DataBusCheck does the
 * device I/O, keeps the first mismatching pair of buffers and records one BusCheckStatus value in
 * uiResultStatus. ExcuteCheckDataBus must run after it, because it maps that status to a step
 * error code, builds the text log and writes the binary log. DecodeBinFile reads that record back
 * in the same field order, so later log readers can rebuild the buffers, status and command
 * history.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.Common;
using NorteVex.DumpForms;

namespace NorteVex.ATATestSequence
{
	/// <summary>
	/// CheckDataBus
	/// </summary>
	public class CheckDataBus : ATATests
	{
		/// <summary>
		/// Values are distinct bits, but every switch here matches them exactly, so uiResultStatus
		/// only ever holds one of them.
		/// </summary>
		public enum BusCheckStatus : uint
		{
			PASS = 0x0,
			WRCOM_FAIL = 0x0001,
			RDCOM_FAIL = 0x0002,
			WRCOM_BUSY = 0x0004,
			RDCOM_BUSY = 0x0008,
			COMPARE_FAIL = 0x0010,
		}


		/// <summary>
		/// Holds one BusCheckStatus value; it keeps its default of 0 (PASS) until DataBusCheck or
		/// DecodeBinFile sets it.
		/// </summary>
		public uint		uiResultStatus;

		/// <summary>
		/// Index of the first differing word from the last BufferCompare that found a mismatch; it
		/// is left unchanged when the buffers match or differ in length.
		/// </summary>
		public int		ErrIndex;
		/// <summary>
		/// Starts as an empty array, so the Length checks in the log methods skip the dump until a
		/// compare failure or a decode fills it.
		/// </summary>
		public uint[]	m_CompareBuffer1		= new uint[0];
		public uint[]	m_CompareBuffer2		= new uint[0];
		private int	rslt;
		
		#region Constructor
		/// <summary>
		/// Only this constructor assigns the DirectIO and port and calls InitParam; the other two
		/// do not assign them here.
		/// </summary>
		public CheckDataBus(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
		{
			m_diTest			= diTest;
			m_ptAtaIO		= ptAtaIO;
			m_Hddinfo		= Hdd_info;

			InitParam();
		}
		public CheckDataBus()
		{
		}
		public CheckDataBus(ref HDDInfoStruct Hdd_info)
		{
			m_Hddinfo		= Hdd_info;
		}
		#endregion

		public int ExcuteCheckDataBus() 
		{
			int iRslt = 0; 
			// A new list on each run, so error codes from an earlier run are not carried into this
			// result.
			this.m_StepResult.ErrCodeList	= new System.Collections.ArrayList();
			this.m_StepResult.ErrorStepCode	= (uint)OriginaterCode.BusCheck_Data;
			// The return value is discarded; the step result depends only on uiResultStatus as set
			// earlier by DataBusCheck.
			this.BufferCompare(ref m_CompareBuffer1, ref m_CompareBuffer2);
			if(this.uiResultStatus != (uint)BusCheckStatus.PASS)
			{
				switch(this.uiResultStatus)
				{
					case (uint) BusCheckStatus.WRCOM_FAIL :
					case (uint) BusCheckStatus.RDCOM_FAIL :
						// Both command failures share one code, and both busy states share
						// another; COMPARE_FAIL and any unlisted value fall to the same code.
						m_StepResult.ErrCodeL10_main = 0x0303;
						break;
					case (uint) BusCheckStatus.WRCOM_BUSY :
					case (uint) BusCheckStatus.RDCOM_BUSY :
						m_StepResult.ErrCodeL10_main = 0x0860;
						break;
					case (uint) BusCheckStatus.COMPARE_FAIL :
						m_StepResult.ErrCodeL10_main = 0x0304;
						break;
					default :
						m_StepResult.ErrCodeL10_main = 0x0304;
						break;
				}
				m_StepResult.ErrCode	= 0;
				m_StepResult.ErrCodeList.Add(m_StepResult.ErrCodeL10_main);
				m_StepResult.OptionRunFlag =  0xFF;
				m_StepResult.TestStopFlag	=	NorteVexObject.ErrorCheckNoStop;
				this.rslt = (int)RegisterWithError.COMPARE_ERROR;
				// The header and the dump of the kept buffers go into the error message before the
				// binary log is written.
				m_strErrMsg.Append(CompareLogHeader());
				m_strErrMsg.Append(CompareLogOut());
				SaveBinaryLog();
			}
			else
			{
				// A pass stores 1 as the result code, while any failure stores COMPARE_ERROR.
				this.rslt = 1;
			}

			m_iRsltCode = this.rslt;
			return iRslt;

		}
		/// <summary>
		/// The portidx argument is not read; the port comes from m_ptAtaIO.
		/// </summary>
		public int DataBusCheck(int portidx)
		{
			int iRslt = 0;

			WriteBuffer wbHdd =new WriteBuffer(m_diTest, ref m_alCommandLIst);
			ReadBuffer rbHdd =new ReadBuffer(m_diTest, ref m_alCommandLIst);

			// 0xAAAA and 0x5555 are bitwise complements (1010... and 0101...), so across the two
			// writes each of the 16 data lines is driven both high and low.
			uint WRPattern1 = 0xAAAA;
			uint WRPattern2 = 0x5555;
			
			
//***************WD의 경우 Read Buffer 이전에 Write Buffer 선행 수행해야 Error 발생 안함.
			for (int retry = 0; retry < 3 ; retry ++)
			{
				// Each attempt reloads the first pattern, because the second pattern from the
				// previous attempt is still in the write buffer.
				wbHdd.SetDataBuffer(WRPattern1,1);
			
				//WRITE BUFFER
				iRslt = wbHdd.IssueCommand(m_ptAtaIO);
				if(iRslt == (int)RegisterWithError.SUCCESS)
				{
					//READ BUFFER   
					iRslt = rbHdd.IssueCommand(m_ptAtaIO);
					if(iRslt == (int)RegisterWithError.SUCCESS)
					{
						// A failed compare keeps references to both command buffers for the log
						// and leaves the loop at once.
						iRslt = BufferCompare(ref wbHdd.uiBuffer, ref rbHdd.uiBuffer);
						if(iRslt != 0)
						{
							m_CompareBuffer1 = wbHdd.uiBuffer;
							m_CompareBuffer2 = rbHdd.uiBuffer;
							uiResultStatus = (uint)BusCheckStatus.COMPARE_FAIL;
							break;
						}
						
						// The second write and read are only reached after the first pattern
						// compared equal.
						wbHdd.SetDataBuffer(WRPattern2,1);
						
						//WRITE BUFFER
						wbHdd.IssueCommand(m_ptAtaIO);

						//READ BUFFER
						rbHdd.IssueCommand(m_ptAtaIO);

						iRslt = BufferCompare(ref wbHdd.uiBuffer, ref rbHdd.uiBuffer);
						if(iRslt != 0)
						{
							m_CompareBuffer1 = wbHdd.uiBuffer;
							m_CompareBuffer2 = rbHdd.uiBuffer;
							uiResultStatus = (uint)BusCheckStatus.COMPARE_FAIL;
							break;
						}
						// A pass does not leave the loop, so up to three attempts run; only
						// compare failures and write-command errors stop it early, and the status
						// from the last attempt is the one kept.
						uiResultStatus = (uint)BusCheckStatus.PASS;
					}
					else if(iRslt == (int)RegisterWithError.DEVICE_BUSY)
					{
						uiResultStatus = (uint)BusCheckStatus.RDCOM_BUSY;
					}
					else
					{
						uiResultStatus = (uint)BusCheckStatus.RDCOM_FAIL;
					}
				}
				else 
				{
					if(iRslt == (int)RegisterWithError.DEVICE_BUSY)
					{
						uiResultStatus = (uint)BusCheckStatus.WRCOM_BUSY;
						break;
					}
					{
						uiResultStatus = (uint)BusCheckStatus.WRCOM_FAIL;
						break;
					}
				}
				

			}
			return iRslt;
		}

		/// <summary>
		/// Returns -1 when the lengths differ, 1 at the first unequal word (recording it in
		/// ErrIndex), and 0 when all words match, including two empty arrays.
		/// </summary>
		public int BufferCompare(ref uint[] Buf1, ref uint[] Buf2)
		{
			int nResult = 0;

			if(Buf1.Length != Buf2.Length)
				return -1;
			
			for(int i=0; i<Buf1.Length; i++)
			{
				if(Buf1[i] != Buf2[i])
				{
					nResult=1;

					ErrIndex = i;
					break;
				}
			}
		
			return nResult;						
		}
		public StringBuilder CompareLogHeader()
		{
			StringBuilder	stbLog  = new StringBuilder();
			stbLog.Append("    +----------------------------------------------------------------+\r\n");
			stbLog.Append("    |                    Buffer Write/Read Check                     |\r\n");
			stbLog.Append("    +----------------------------------------------------------------+\r\n");
			return stbLog;
		}
		public StringBuilder CompareLogOut(int iIdx, ref uint[] uiBuf1, ref uint[] uiBuf2)
		{
			StringBuilder	stbLog  = new StringBuilder();
			
			if(uiBuf1.Length > 0 && uiBuf2.Length > 0)
			{
				// Each word gives two bytes, high byte first, from its low 16 bits only; for
				// example 0x1234 becomes 0x12, 0x34.
				byte[]		ucBuf1 = new byte[uiBuf1.Length*2];;
									
				for(int i=0; i<uiBuf1.Length; i++)	
				{
					ucBuf1[i*2+0] = (byte)((uiBuf1[i] >> 8) & 0xff);
					ucBuf1[i*2+1] = (byte)((uiBuf1[i] >> 0) & 0xff);
				}
				
				byte[]		ucBuf2 = new byte[uiBuf2.Length*2];;
									
				for(int i=0; i<uiBuf2.Length; i++)	
				{
					ucBuf2[i*2+0] = (byte)((uiBuf2[i] >> 8) & 0xff);
					ucBuf2[i*2+1] = (byte)((uiBuf2[i] >> 0) & 0xff);
				}
				
				// Converts the word index to a byte offset rounded down to a 16-byte line; for
				// example index 13 gives byte 26, which rounds down to 16.
				uint	uiCount   = ((uint)iIdx*2)/16*16 ;

				DumpForms.DumpForm dmpForm = new NorteVex.DumpForms.DumpForm(0, 0, 10);
				
				stbLog.Append("Expected Data - \r\n");
				stbLog.Append(dmpForm.GetDump512(ucBuf1, uiCount , 32));
				stbLog.Append("Actual Data   - \r\n");
				stbLog.Append(dmpForm.GetDump512(ucBuf2, uiCount , 32));
				
				dmpForm.Dispose();
			}							 
			
			// COMPARE_FAIL and PASS add no status line here, so a compare failure is shown only
			// through the dumps above.
			switch(this.uiResultStatus)
			{
				case (uint)BusCheckStatus.WRCOM_FAIL :
					stbLog.Append ("\r\n");
					stbLog.Append("      Write Buffer Command Fail.\r\n");
					break;
				case (uint)BusCheckStatus.WRCOM_BUSY :
					stbLog.Append ("\r\n");
					stbLog.Append("      Write Buffer Command Busy.\r\n");
					break;
				case (uint)BusCheckStatus.RDCOM_FAIL :
					stbLog.Append ("\r\n");
					stbLog.Append("      Read Buffer Command Fail.\r\n");
					break;
				case (uint)BusCheckStatus.RDCOM_BUSY :
					stbLog.Append ("\r\n");
					stbLog.Append("      Read Buffer Command Busy.\r\n");
					break;
				default :
					break;
			}

			return stbLog;
        }
		/// <summary>
		/// Dumps the buffers and index stored by the last failed check or by DecodeBinFile.
		/// </summary>
		public StringBuilder CompareLogOut()
		{
			StringBuilder	stbLog  = new StringBuilder();
			stbLog.Append(CompareLogOut(ErrIndex, ref m_CompareBuffer1, ref m_CompareBuffer2));
			return stbLog;
		}
		/// <summary>
		/// Same byte conversion and offset as CompareLogOut, but each dump follows its label on the
		/// same line and uses 16 rather than 32 as the last argument.
		/// </summary>
		public StringBuilder CompareMsg(int iIdx, ref uint[] uiBuf1, ref uint[] uiBuf2)
		{
			StringBuilder	stbLog  = new StringBuilder();

			if(uiBuf1.Length > 0 && uiBuf2.Length > 0)
			{
				byte[]		ucBuf1 = new byte[uiBuf1.Length*2];
				
				for(int i=0; i<uiBuf1.Length; i++)	
				{
					ucBuf1[i*2+0] = (byte)((uiBuf1[i] >> 8) & 0xff);
					ucBuf1[i*2+1] = (byte)((uiBuf1[i] >> 0) & 0xff);
				}
				
				byte[]		ucBuf2 = new byte[uiBuf2.Length*2];;
								
				for(int i=0; i<uiBuf2.Length; i++)	
				{
					ucBuf2[i*2+0] = (byte)((uiBuf2[i] >> 8) & 0xff);
					ucBuf2[i*2+1] = (byte)((uiBuf2[i] >> 0) & 0xff);
				}
				
				uint	uiCount   = ((uint)iIdx*2)/16*16 ;
				
				DumpForms.DumpForm dmpForm = new NorteVex.DumpForms.DumpForm(0, 0, 10);

				stbLog.Append("Expected Data - " + dmpForm.GetDump512(ucBuf1, uiCount , 16));
				stbLog.Append("Actual     Data - " + dmpForm.GetDump512(ucBuf2, uiCount , 16));
				
				dmpForm.Dispose();
			}							 

			switch(this.uiResultStatus)
			{
				case (uint)BusCheckStatus.WRCOM_FAIL :
					stbLog.Append ("\r\n");
					stbLog.Append("Write Buffer Command Fail.\r\n");
					break;
				case (uint)BusCheckStatus.WRCOM_BUSY :
					stbLog.Append ("\r\n");
					stbLog.Append("Write Buffer Command Busy.\r\n");
					break;
				case (uint)BusCheckStatus.RDCOM_FAIL :
					stbLog.Append ("\r\n");
					stbLog.Append("Read Buffer Command Fail.\r\n");
					break;
				case (uint)BusCheckStatus.RDCOM_BUSY :
					stbLog.Append ("\r\n");
					stbLog.Append("Read Buffer Command Busy.\r\n");
					break;
				default :
					break;
			}

			return stbLog;
		}
		public StringBuilder CompareMsg()
		{
			StringBuilder	stbLog  = new StringBuilder();
			stbLog.Append(CompareMsg(ErrIndex, ref m_CompareBuffer1, ref m_CompareBuffer2));
			return stbLog;
		}
		public override void SaveBinaryLog()	
		{
			uint	uiVer	 = 2;

			BinaryLogFile	blf				= new BinaryLogFile();
			PortInfo		pi				= m_ptAtaIO;
			// The stream's current position marks this record's start, so the sizes below are
			// measured from there.
			FileStream		fs				= (FileStream)blf.Open(m_Hddinfo, pi.bPortNum, true);
			long			posHeaderStart	= fs.Position;

			// Placeholder sizes for the first header write; SaveLogHeaderUpDate rewrites the
			// header with the measured values once the record is complete.
			long	lDataSize_Head		= 0, lDataSize_All		= 16;
			blf.SaveLogHeader((uint)lDataSize_Head, (uint)BinaryTestCategory.TESTSTEP_FORMATRESULT_COMMBUFFER_H, uiVer, (uint)lDataSize_All, fs);

			// Content Head
			// Item 1		byte		Operational status
			blf.WriteByte(m_Status, fs);
			// Item 2		byte		Step Run Flag
			blf.WriteByte(m_StepResult.TestStopFlag, fs);
			// Item 3		DateTime	Step Run Start Time
			blf.WriteDateTime(m_StepResult.TestStartTime, fs);
			// Item 4		DateTime	Step Run End Time
			blf.WriteDateTime(m_StepResult.TestEndTime, fs);
			// Item 5		ushort		Step Run Error Code
			blf.WriteUInt16(m_StepResult.ErrCodeL10_main, fs);
			// Item 9		byte		Run Option Flag
			blf.WriteByte((byte)m_StepResult.OptionRunFlag, fs);

			// lDataSize_All covers the record from its header start through the content head.
			lDataSize_All = fs.Position - posHeaderStart;

			
			// Content Data
			uint	nDataSize			= 0;

			// Counted as the index field plus a length field and two bytes per word for each
			// buffer; with 256 words in each buffer this gives 4 + 516 + 516 = 1036.
			nDataSize		+= sizeof(Int32);
			nDataSize		+= (uint)(sizeof(Int32)+m_CompareBuffer1.Length*2);
			nDataSize		+= (uint)(sizeof(Int32)+m_CompareBuffer2.Length*2);

			blf.WriteUInt32(nDataSize, fs);

			blf.WriteUInt32((uint)ErrIndex, fs);
			blf.WriteUInt32((uint)m_CompareBuffer1.Length, fs);
			blf.WriteBufferUint(m_CompareBuffer1, fs);
			blf.WriteUInt32((uint)m_CompareBuffer2.Length, fs);
			blf.WriteBufferUint(m_CompareBuffer2, fs);

			blf.WriteUInt32(uiResultStatus, fs);
			blf.WriteUInt32((uint)this.m_alCommandLIst.Count, fs);	// Number of commands 
			// Item 1~3		~~~		Comand Data;
			foreach(byte[,] d in this.m_alCommandLIst)	
				blf.WriteByteOfTwoDimensions(d, fs);

			// lDataSize_Head is the full record length, including buffers, status and command
			// history.
			lDataSize_Head = fs.Position - posHeaderStart;
			blf.SaveLogHeaderUpDate((uint)lDataSize_Head, (uint)BinaryTestCategory.TESTSTEP_FORMATRESULT_COMMBUFFER_H, uiVer, (uint)lDataSize_All, fs);

			fs.Close();
		}

		/// <summary>
		/// Returns 1 without reading anything when fewer than uiSizeAll bytes remain after the
		/// current position, and 0 otherwise.
		/// </summary>
		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint	uiResult		= 0;
			
			BinaryLogFile blf = new BinaryLogFile();

			// Data Part Check
			if (fs.Length - fs.Position >= uiSizeAll)
			{
				// Item 1		byte		Operational status
				m_Status = blf.ReadByte(fs); 							
				// Item 2		byte		Step Run Flag
				m_StepResult.TestStopFlag = blf.ReadByte(fs); 			
				// Item 3		DateTime	Step Run Start Time
				m_StepResult.TestStartTime = blf.ReadDateTime(fs); 	
				// Item 4		DateTime	Step Run End Time
				m_StepResult.TestEndTime = blf.ReadDateTime(fs); 	
				// Item 6		ushort		Step Run Error Code
				m_StepResult.ErrCodeL10_main = blf.ReadUInt16(fs); 		
				// Item 9		byte		Step Run Option Flag
				m_StepResult.OptionRunFlag = blf.ReadByte(fs); 	
				// Skips the content data size written by SaveBinaryLog.
				blf.ReadUInt32(fs);	
			
				this.ErrIndex = (int)blf.ReadUInt32(fs); 
				// Each buffer is read as a count followed by that many 32-bit values.
				this.m_CompareBuffer1 = new uint[blf.ReadUInt32(fs)]; 
				for (int i = 0; i < this.m_CompareBuffer1.Length; i++) 
					this.m_CompareBuffer1[i] = blf.ReadUInt32(fs); 
				this.m_CompareBuffer2 = new uint[blf.ReadUInt32(fs)]; 
				for (int i = 0; i < this.m_CompareBuffer2.Length; i++) 
					this.m_CompareBuffer2[i] = blf.ReadUInt32(fs); 

				// Older revisions lack these trailing fields, so the status is read only from
				// revision 1 and the command list only from revision 2.
				if (uiRev >= 1) 
					uiResultStatus = blf.ReadUInt32(fs); 
				
				if (uiRev >= 2)
				{
					int nNumOfCommand = (int)blf.ReadUInt32(fs);
					for(int i=0; i<nNumOfCommand; i++)
					{
						byte[,] data = blf.ReadByteOfTwoDimensions(fs);
						// Decoded commands are appended to whatever m_alCommandLIst already holds.
						this.m_alCommandLIst.Add(data);
					}
				}
			}
			else
			{
				uiResult				= 1;
			}

			return uiResult;
		}

		#region Definitions
		/// <summary>
		/// Written as the category in the record header on both the first and the updated header
		/// write.
		/// </summary>
		private enum BinaryTestCategory : uint
		{
			TESTSTEP_FORMATRESULT_COMMBUFFER_H = 0xF006,	// bus check data
		}
		#endregion
	}
}
