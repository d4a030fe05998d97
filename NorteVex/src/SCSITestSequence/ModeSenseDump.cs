/*
 * Reads all mode pages from a drive with a single MODE SENSE(10) command, keeps up to 1024 bytes
 * of the response, and writes them to a text dump and a binary block. DecodeBinFile reads that
 * block back into the same buffer, and GetModeSenseDump then recomputes the dump length from the
 * stored header bytes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using NorteVex.DumpForms;
using NorteVex.Common;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
	public class ModeSenseDump : SCSITests
	{
		private byte m_bStatus;
		private byte m_bErrorReg;

		/// <summary>
		/// Holds at most 1024 bytes of the response; longer data is cut off.
		/// </summary>
		public byte[] m_bBuffer = new byte[1024];

		public ModeSenseDump(SelviNor.AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
			InitParam();
		}

        public ModeSenseDump()
		{ }


		public int ExcuteModeSenseDump()
		{
			int iRetVal;

			// Clear Ext. Error
			m_uiExtErrCode = 0;

			ModeSense10 ReqSenseCmd = new ModeSense10(m_aiTest, m_piSCSI);
			iRetVal = ReqSenseCmd.IssueCommand(0x3F, 0, 65535);	//Page Code : 3f hex, Subpage Code : 00, Length : 65535

			if(iRetVal == 0)
			{
				// Bytes 0–1 are a big-endian length that excludes themselves. For example, 0x01
				// and 0x2A give 298 + 2 = 300 bytes.
				int iDataLength =  ((int)ReqSenseCmd.m_byBuff[0] << 8) + ReqSenseCmd.m_byBuff[1] + 2;
				// Clamps the copy so a length up to 65537 cannot overrun the 1024-byte buffer.
				if(iDataLength > m_bBuffer.Length)
					iDataLength = m_bBuffer.Length;
				Array.Copy(ReqSenseCmd.m_byBuff, 0, m_bBuffer, 0, iDataLength);
				m_bErrorReg = 0;
			}

			// Text Log
			SetLogText(GetModeSenseDump());
			// Binary Log
			SaveBinaryLog();
			return(iRetVal);
		}

		public override int RunThread()
		{
			return(1);
		}

		public override void SaveBinaryLog()
		{			
			BinaryLogFile SwfBinaryFile = new BinaryLogFile();
			// Revision 0 block with fixed header values. The body is the status and error bytes
			// followed by the whole 1024-byte buffer, with no length prefix.
			uint	uiVer = 0;
			FileStream file = (FileStream)SwfBinaryFile.Open(m_Hddinfo, m_piSCSI.bPortNum, true);

			// BINARY TEST HEADER
			SwfBinaryFile.SaveLogHeader(1042, (uint)OriginaterCode.SCSI_ModeSense, uiVer, 20, file);
			SwfBinaryFile.WriteByte(m_bStatus, file);				// status byte ;
			SwfBinaryFile.WriteByte(m_bErrorReg, file);		// read error register ;

			// Binary Raw Data
			SwfBinaryFile.WriteBuffer(m_bBuffer, file);			// mode sense data ;

			file.Close();
		}

		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint uiErrStatus = 0;
			BinaryLogFile SWFBinaryFile = new BinaryLogFile();

			// Reads a fixed 1024 bytes, matching what SaveBinaryLog writes. It returns 1 without
			// reading when fewer than uiSizeAll bytes remain.
			if((fs.Length - fs.Position) >= (long)uiSizeAll)
			{
				// status byte
				m_Status = SWFBinaryFile.ReadByte(fs);
				// read eroor register
				m_bErrorReg = SWFBinaryFile.ReadByte(fs);
				// SCSI Command parsing
				byte[] bTempBuffer = SWFBinaryFile.ReadBytes(1024, fs);
				m_bBuffer = bTempBuffer;
			}
			else
				uiErrStatus = 1;

			return (uiErrStatus);
		}
		//------------------------------------------------------------------------
		// Log Funtion relative the Swfinterface 
		//------------------------------------------------------------------------
		public StringBuilder GetModeSenseDump()
		{
			StringBuilder cOutputLog = new StringBuilder();

			DumpForm Dump = new DumpForm(0, 0, 10);
			// Same length rule and cap as ExcuteModeSenseDump, applied to the stored bytes, so a
			// decoded buffer dumps the same way.
			uint uiDumpLength = ((uint)m_bBuffer[0] << 8) + m_bBuffer[1] + 2;
			if(uiDumpLength > (uint)m_bBuffer.Length)
				uiDumpLength = (uint)m_bBuffer.Length;
			cOutputLog.Append("\r\n");
			cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
			cOutputLog.Append(" -- << MODE SENSE (ALL PAGE) RAW DATA DUMP >>\r\n");
			cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
			cOutputLog.Append(Dump.GetDump(m_bBuffer, 0, uiDumpLength));
			cOutputLog.Append("\r\n");
			cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");

			Dump.Dispose();

			return(cOutputLog);
		}
	}// ModeSenseDump class
}
