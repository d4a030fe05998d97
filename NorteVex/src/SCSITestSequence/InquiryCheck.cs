/*
 * Gathers SCSI INQUIRY responses from one drive into a single byte buffer, writes them to a text
 * log and a binary log, and reads the binary form back. ExcuteCheckInquiry always copies the
 * 96-byte standard response to the start of the buffer. When that command succeeds, it appends a
 * product-dependent series of further responses, each placed directly after the previous one.
 * GetInquiryCheckDump walks the same buffer with the same length rule, so the command order in
 * both methods must stay in step. DecodeBinFile refills the buffer from a saved block, and the
 * dump can then be produced from that data.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using NorteVex.DumpForms;
using NorteVex.Common;
using NorteVex.SCSICommands;
using NorteVex.HDDTestSequence;


namespace NorteVex.SCSITestSequence
{
	/// <summary>
	/// Runs the inquiry sequence for one port and drive through the fields inherited from
	/// SCSITests. It keeps the concatenated responses in m_bBuffer for logging.
	/// </summary>
	public class InquiryCheck : SCSITests
	{
		private byte m_bStatus;
		/// <summary>
		/// Set to 0 only after a successful standard inquiry; otherwise it keeps its previous
		/// value. It is the second byte of the binary block.
		/// </summary>
		private byte m_bErrorReg;
		/// <summary>
		/// Sized for the longest layout. The model branch stores 96 + 6 × 256 = 1632 bytes at most,
		/// and the ProductType 3 branch stores 96 + 4 × 256 = 1120 bytes, so neither overflows
		/// 2048.
		/// </summary>
		public byte[] m_bBuffer = new byte[2048];

		/// <summary>
		/// Stores the adapter, port and drive info before InitParam, so the command objects built
		/// later can reach the drive.
		/// </summary>
		public InquiryCheck(SelviNor.AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hdd_info;
			InitParam();
		}

        public InquiryCheck()
		{ }

		/// <summary>
		/// Sets only the drive info. The adapter and port fields used by ExcuteCheckInquiry and
		/// SaveBinaryLog are not set by this constructor.
		/// </summary>
		public InquiryCheck(ref HDDInfoStruct Hdd_info)
		{
			m_Hddinfo = Hdd_info;
		}

		/// <summary>
		/// Issues the commands, fills m_bBuffer, then always writes the text and binary logs,
		/// whether or not the commands succeeded.
		/// </summary>
		public int ExcuteCheckInquiry()
		{
			int iRetVal;
			int iOffsetIndex;
			int iLengthIndex;

			// Clear Ext. Error
			m_uiExtErrCode = 0;

			// CDB : 12h
			DriveInquiry Inquiry = new DriveInquiry(m_aiTest, m_piSCSI);
			// The same DriveInquiry object is reused for every command. Each call refills its
			// m_byBuff, so each response must be copied out before the next command is sent.
			iRetVal = Inquiry.GetInquiryStandard();

			iOffsetIndex = 0;
			iLengthIndex = 96;
			// This copy runs before the status check, so the first 96 bytes are stored even when
			// the standard inquiry fails.
			Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);

			// The extra pages are requested only after a good standard inquiry. On failure, the
			// buffer beyond byte 96 keeps its earlier contents.
			if(iRetVal == 0)
			{
				// Standard Inquiry successful, get NORRATIX unit inquiry data
				if(m_Hddinfo.ProductType == 3)
				{
					// CDB : 12h, CDB1(EVPD)=1, CDB2(Page Code)=80h
					iRetVal = Inquiry.GetInquiryPage80H(ref m_Hddinfo);

					// The next block starts where the last one ended. Its length is the page
					// length in byte 3 plus the 4 header bytes: a byte 3 of 0x1C gives 28 + 4 = 32
					// bytes.
					iOffsetIndex = iOffsetIndex + iLengthIndex;
					iLengthIndex = Inquiry.m_byBuff[3] + 4;
					// Byte 3 can be at most 255, giving 259. The cap applies only when byte 3 is
					// 252 or more, and it holds every block to 256 bytes.
					if(iLengthIndex >= 256)
						iLengthIndex = 256;
					Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);

					// CDB : 12h
					iRetVal = Inquiry.GetVUInquiryStandard();

					iOffsetIndex = iOffsetIndex + iLengthIndex;
					iLengthIndex = Inquiry.m_byBuff[3] + 4;
					if(iLengthIndex >= 256)
						iLengthIndex = 256;
					Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);

					// CDB : 12h, CDB1(EVPD)=1, CDB2(Page Code)=80h
					iRetVal = Inquiry.GetVUInquiryPage80H();

					iOffsetIndex = iOffsetIndex + iLengthIndex;
					iLengthIndex = Inquiry.m_byBuff[3] + 4;
					if(iLengthIndex >= 256)
						iLengthIndex = 256;
					Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);
                    
                    // CDB : 12H	EVPD=1	Page Code=81H
                    iRetVal = Inquiry.GetInquiry(0x81, 0x01, 0x80);

                    iOffsetIndex = iOffsetIndex + iLengthIndex;
                    iLengthIndex = Inquiry.m_byBuff[3] + 4;
                    if (iLengthIndex >= 256)
                        iLengthIndex = 256;
                    Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);
					

				}
				else if((m_Hddinfo.ModelType == 301)
					|| (m_Hddinfo.ModelType == 302)
					|| (m_Hddinfo.ModelType == 303)
					|| (m_Hddinfo.ModelType == 304)
					|| (m_Hddinfo.ModelType == 307)
					|| (m_Hddinfo.ModelType == 305)
					|| (m_Hddinfo.ModelType == 306))
				{
					// Inquiry EVPD = 1 Page Code = 0
					//   CDB : 12h, EVPD=1
					iRetVal = Inquiry.GetInquiry(0x0, 0x01, 0x00);

					// This branch stores six blocks after the standard data, in the same order as
					// the dump's model section labels them.
					iOffsetIndex = iOffsetIndex + iLengthIndex;
					iLengthIndex = Inquiry.m_byBuff[3] + 4;
					if(iLengthIndex >= 256)
						iLengthIndex = 256;
					Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);

					// Inquiry EVPD = 1 Page Code = 3
					//   CDB : 12h, EVPD=1, Page Code=03h
					iRetVal = Inquiry.GetInquiry(0x03, 0x01, 0x00);

					iOffsetIndex = iOffsetIndex + iLengthIndex;
					iLengthIndex = Inquiry.m_byBuff[3] + 4;
					if(iLengthIndex >= 256)
						iLengthIndex = 256;
					Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);

					// CDB : 12	EVPD=1	Page Code=80H
					iRetVal = Inquiry.GetInquiry(0x80, 0x01, 0x00);

					iOffsetIndex = iOffsetIndex + iLengthIndex;
					iLengthIndex = Inquiry.m_byBuff[3] + 4;
					if(iLengthIndex >= 256)
						iLengthIndex = 256;
					Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);

					// CDB : 12	EVPD=1	Page Code=83H
					iRetVal = Inquiry.GetInquiry(0x83, 0x01, 0x00);

					iOffsetIndex = iOffsetIndex + iLengthIndex;
					iLengthIndex = Inquiry.m_byBuff[3] + 4;
					if(iLengthIndex >= 256)
						iLengthIndex = 256;
					Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);

					// Standard Inquiry EVPD = 1 Page Code = D1
					//   CDB : 12h EVPD=1, Page Code=D1h
					iRetVal = Inquiry.GetInquiry(0xD1, 0x01, 0x00);

					iOffsetIndex = iOffsetIndex + iLengthIndex;
					iLengthIndex = Inquiry.m_byBuff[3] + 4;
					if(iLengthIndex >= 256)
						iLengthIndex = 256;
					Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);

					// Standard Inquiry EVPD = 1 Page Code = D2
					//   CDB : 12h EVPD=1, Page Code=D2h
					iRetVal = Inquiry.GetInquiry(0xD2, 0x01, 0x00);

					iOffsetIndex = iOffsetIndex + iLengthIndex;
					iLengthIndex = Inquiry.m_byBuff[3] + 4;
					if(iLengthIndex >= 256)
						iLengthIndex = 256;
					Array.Copy(Inquiry.m_byBuff, 0, m_bBuffer, iOffsetIndex, iLengthIndex);
				}

				// Cleared for both branches, and also when the product matches neither branch and
				// no extra pages are read.
				m_bErrorReg = 0;
			}

			// Get Level 10h Message of Draviria S.A Translator.
			byte bType = 1;
			// Runs outside the status check, so the message lookup happens on failure too.
			GetLevel10FAMessage(m_StepResult.ErrCodeL10_main, bType, ref m_StepResult.ErrCodeL10_Message);

			// Text Log
			SetLogText(GetInquiryCheckDump());

			// Binary Log
			SaveBinaryLog();

			// iRetVal is overwritten by each command, so this returns the status of the last
			// command sent, not the first failure.
			return(iRetVal);
		}

		public override int RunThread()
		{
			return (1);
		}

		/// <summary>
		/// Writes one block with a placeholder header, then rewrites the header once the real sizes
		/// are known. The header must be rewritten after all body bytes are written.
		/// </summary>
		public override void SaveBinaryLog()
		{			
			BinaryLogFile SwfBinaryFile = new BinaryLogFile();
			uint	uiVer = 1;
			FileStream file = (FileStream)SwfBinaryFile.Open(m_Hddinfo, m_piSCSI.bPortNum, true);

			// Block TOC & BODY
			long    lCurPos = file.Position;
			long    lBlockLen = 0;
			// Placeholder value, replaced once the status and reserved bytes are written.
			long    lLengthIndex = 16;

			// Logging(Block Head)
			SwfBinaryFile.SaveLogHeader((uint)lBlockLen, (uint)OriginaterCode.SCSI_Inquiry, uiVer, (uint)lLengthIndex, file);

			SwfBinaryFile.WriteByte(m_bStatus, file);				// status byte ;
			SwfBinaryFile.WriteByte(m_bErrorReg, file);		// read error register ;
			SwfBinaryFile.WriteBytes(0, 2, file);					// reserved space ;
			// Measured from the block start, so this covers the header plus the 4 bytes of status,
			// error register and reserved space.
			lLengthIndex = file.Position - lCurPos;

			// Table Size, Offset
			uint uiSizeToc = (uint)(4 + m_bBuffer.Length);
			SwfBinaryFile.WriteUInt32(uiSizeToc, file);
			// The length prefix is what lets DecodeBinFile size its array when the revision is 1
			// or higher.
			SwfBinaryFile.WriteUInt32((uint)m_bBuffer.Length, file);
			SwfBinaryFile.WriteBuffer(m_bBuffer, file);				// inquiry data

			// Block Head Update
			lBlockLen = file.Position - lCurPos;
			// Uses the total bytes written since lCurPos as the block length.
			SwfBinaryFile.SaveLogHeaderUpDate((uint)lBlockLen, (uint)OriginaterCode.SCSI_Inquiry, uiVer, (uint)lLengthIndex, file);

			file.Close();
		}

		/// <summary>
		/// Reads a block in the layout SaveBinaryLog writes. It returns 0 on success, or 1 when
		/// fewer than uiSizeAll bytes remain, in which case nothing is read and the fields keep
		/// their values.
		/// </summary>
		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint uiErrStatus = 0;
			BinaryLogFile SWFBinaryFile = new BinaryLogFile();

			if((fs.Length - fs.Position) >= (long)uiSizeAll)
			{
				// status byte
				m_Status = SWFBinaryFile.ReadByte(fs);
				// read eroor register
				m_bErrorReg = SWFBinaryFile.ReadByte(fs);
				// reserved area
				SWFBinaryFile.ReadBytes(2, fs);
				// Table Offset;
				SWFBinaryFile.ReadUInt32(fs);

				// SCSI Command parsing
				byte[] bTempBuffer = new byte[0];
				// SaveBinaryLog writes uiVer = 1, which takes this branch. Revision 0 blocks have
				// no length prefix and are read as a fixed 512 bytes.
				if(uiRev >= 1)
				{
					// The array size comes from the stored length prefix.
					bTempBuffer = new byte[SWFBinaryFile.ReadUInt32(fs)];
					bTempBuffer = SWFBinaryFile.ReadBytes(bTempBuffer.Length, fs);
				}
				else
					bTempBuffer = SWFBinaryFile.ReadBytes(512, fs);
				// Replaces the array rather than copying into it, so the buffer length afterwards
				// follows the file contents.
				m_bBuffer = bTempBuffer;

			}
			else
				uiErrStatus = 1;

			return (uiErrStatus);
		}
		//------------------------------------------------------------------------
		// Log Funtion relative the Swfinterface 
		//------------------------------------------------------------------------
		public StringBuilder GetInquiryCheckDump()
		{
			// Rebuilds the text report from m_bBuffer alone. It recomputes each block's offset and
			// length from the stored bytes, so it works the same on live or decoded data.
			StringBuilder cOutputLog = new StringBuilder();

			int iOffset = 0;
			int iLength = 96;
			// Reused for every block; it is disposed before the method returns.
			DumpForm Dump = new DumpForm(0, 0, 10);

			// The section order here must match the command order in the ProductType 3 branch of
			// ExcuteCheckInquiry. Otherwise the offsets land on the wrong block.
			if(m_Hddinfo.ProductType == 3)	// NORRATIX Ent and Mixmode
			{
				// Get 00h Inquiry
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(" -- << STANDARD INQUIRY(00h) RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");			
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				// The next block's length is read from byte 3 of that block at its new offset,
				// using the same plus-4 and 256 cap as when the buffer was filled.
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append("\r\n");

				// Get VPD EVPD = 1 Page Code = 80h Inquiry
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(" -- << STANDARD INQUIRY(80h)  RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append("\r\n");

				// Get Vendor Unique  Inquiry(00h,80h,81h)
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(" -- << Vendor Unique INQUIRY RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");				
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append("\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				
				cOutputLog.Append(" -- << Vendor Unique INQUIRY(80h)  RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");				
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append("\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");

				cOutputLog.Append(" -- << Vendor Unique INQUIRY(81h)  RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append("\r\n");
			}
			// Pine Valley Series
			else if(m_Hddinfo.ModelType >= 301)
			{
				// Get Standard Inquiry
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(" -- << INQUIRY PAGE 00h EVPD = 0 RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				
				// The first dump uses the initial 96-byte length, matching the standard block
				// copied first.
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append("\r\n");

				// Get Vendor Unique  Inquiry
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(" -- << INQUIRY PAGE 00h EVPD = 1 RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				// Send inquiry commnad next standard page response size
				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append("\r\n");

				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(" -- << INQUIRY PAGE 03h EVPD = 1 RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append("\r\n");

				// Following Page Response Dump
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(" -- << INQUIRY PAGE 80h EVPD = 1 RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append("\r\n");

				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(" -- << INQUIRY PAGE 83h EVPD = 1 RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append("\r\n");

				// Product Device Behavior INQUIRY Command Support Page
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(" -- << INQUIRY PAGE D1h EVPD = 1 RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append("\r\n");

				// Product Information Behavior INQUIRY Comand Support Page
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				cOutputLog.Append(" -- << INQUIRY PAGE D2h EVPD = 1 RAW DATA DUMP >>\r\n");
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
				
				cOutputLog.Append(Dump.GetDump(m_bBuffer, (uint)iOffset, (uint)iLength));

				iOffset = iOffset + iLength;
				iLength = m_bBuffer[iOffset + 3] + 4;
				if(iLength >= 256)
					iLength = 256;
				cOutputLog.Append(" --------------------------------------------------------------------------------\r\n");
			}

			// Pase Inquiry Dump
			HDDTests cHDDTests = new HDDTests();
			string strDravirialiPN;
			string strFWNumber;
			string strSerialNumber;
			string strModel;
			string strFaArea;
			string strVendorSerial;

			// These fields are read from fixed positions inside the first 96 bytes, the standard
			// inquiry block.
			strDravirialiPN = cHDDTests.GetASCIIStr(m_bBuffer, 0x08, 0x0F);
			strModel = cHDDTests.GetASCIIStr(m_bBuffer, 0x10, 0x1F);
			strFWNumber = cHDDTests.GetASCIIStr(m_bBuffer, 0x20, 0x23);
			strSerialNumber = cHDDTests.GetASCIIStr(m_bBuffer, 0x24, 0x2B);
			strFaArea = "";
			strVendorSerial = "";

			if(m_Hddinfo.ProductType == 3)
			{
				// The vendor serial offset, 0x76, lies past the 96-byte standard block, inside the
				// block that follows it in this product's layout.
				strFaArea = cHDDTests.GetASCIIStr(m_bBuffer, 0x40, 0x5F);
				strVendorSerial = cHDDTests.GetASCIIStr(m_bBuffer, 0x76, 0x89);
			}

			string strAnsiApprovalVer = "";
			// Byte 2 holds the version value; any value other than 3, 4 or 5 leaves the text
			// empty.
			switch(m_bBuffer[0x2])
			{
				case 3: strAnsiApprovalVer = "SPC"; break;
				case 4: strAnsiApprovalVer = "SPC-2"; break;
				case 5: strAnsiApprovalVer = "SPC-3"; break;
				default: break;
			}
			cOutputLog.Append("      Maker         : " + strDravirialiPN + "\r\n");
			cOutputLog.Append("      UniqueModel   : " + strModel + "\r\n");
			cOutputLog.Append("      F/W No        : " + strFWNumber + "\r\n");
			cOutputLog.Append("      UnitSerial    : " + strSerialNumber + "\r\n");
			if(m_Hddinfo.ProductType == 3)
			{
				cOutputLog.Append("      FA Area       : " + strFaArea + "\r\n");
				cOutputLog.Append("      VendorSerial  : " + strVendorSerial + "\r\n");
			}
			cOutputLog.Append("      ANSI Approval : " + strAnsiApprovalVer + "\r\n");
			// Capacity, MaxLBA and BlockLen come from the drive info passed in, not from the
			// inquiry buffer.
			cOutputLog.Append("      Capacity      : " + m_Hddinfo.Capacity + "\r\n");
			cOutputLog.Append("      MaximumLBA    : " + m_Hddinfo.MaxLBA.ToString() + "\r\n");
			cOutputLog.Append("      BlockSize     : " + m_Hddinfo.BlockLen.ToString() + "\r\n");

			Dump.Dispose();

			return(cOutputLog);
		}
	}// InquiryCheck Class
}
