/*
 * Turns two binary dumps from the loaded file into text reports for this form: the ATIL log table
 * becomes a CSV, and the ATIC refresh table becomes a fixed-width .ATI listing. Each button
 * handler checks the form's dump flag, fetches the image through GetBinaryImage and passes it to a
 * decoder; the ATIC handler picks the decoder from m_Hddinfo.ModelType. Each decoder suggests a
 * file name built from the serial number and asks for a path through the shared saveFileDialog1.
 * It returns without writing if the dialog is cancelled, and otherwise stores the chosen folder in
 * m_PreviousSavedPath for the next save. Decoders read fixed byte offsets and build the text in
 * memory before writing it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text;
using NorteVex;
using NorteVex.Common;

namespace NorteVex.BLBViewForms
{
	public partial class BLBViewForm : System.Windows.Forms.Form
	{		
		#region ATIL
		/// <summary>
		/// A false blATILDump flag and an empty image from GetBinaryImage both show the same
		/// message, so from this handler the decoder only receives a non-empty buffer.
		/// </summary>
		private void btnATILdecode_Click(object sender, System.EventArgs e)
		{			
			if (blATILDump)
			{
			
				byte[] bATILDump = GetBinaryImage("ATIL", ref m_alDecodeResults);
				
				if (bATILDump.Length == 0)
				{
					MessageBox.Show("This file does not have ATIL Dump");
				}
				else
				{							
					Decode_ATIL(bATILDump);
					
				}
			
			}
			else
			{
				MessageBox.Show("This file does not have ATIL Dump");
			}
		}
		
		/// <summary>
		/// Writes one CSV row per 64-byte record of the ATIL dump. Records start at byte 512, after
		/// a header that supplies a preamble value, a life count value and an index byte. A nonzero
		/// index decodes as many records as the buffer length implies; a zero index uses the larger
		/// of the preamble and life count values instead. Every multi-byte field is assembled
		/// little-endian by hand, low byte first.
		/// </summary>
		private void Decode_ATIL(byte[] bATILDump)
		{		
			#region Preamble
			ushort prePreamble = 0;
			ushort prelifeCount = 0;
			ushort preIndex = 0;
			ushort maxIndex = 0;

			// Header offsets: each of the two counters is built from the two bytes starting at its
			// offset, and the index is the single byte at 24.
			byte prePreambleOffset = 16;
			byte prelifeCountOffset = 20;
			byte preindexOffset = 24;

			// Record j therefore starts at 512 + j * 64 in both loops below.
			byte logInfoStructSize = 64;

			uint logInfoOffset = 512;

			ushort cell = 0;
			uint startTimeHour = 0;
			ushort start100ms = 0;
			uint startTime = 0;
			ushort hardErrCount = 0;
			ulong lastHardErrLBA = 0;
			ushort expirationCount = 0;
			uint forceRefreshCount = 0;
			
			ushort preCell = 0;
			uint startCyl = 0;
			uint startHead = 0;
			ushort softErrCount = 0;
			ulong lastSoftErrLBA = 0;
			uint preStartCyl = 0;
			ushort preStartHead = 0;
			ushort preStartPowerOnHours = 0;
			uint preStartTime = 0;
			byte Flag = 0x00;
			ushort StartMode = 0;
			uint lbaHigh = 0;
			uint lbaLow = 0;

			// Number of 64-byte records after the 512-byte header; a 1024-byte dump gives (1024 -
			// 512) / 64 = 8. It is used only when the header index byte is nonzero.
			ushort AtilTableCount = (ushort)((bATILDump.Length - 512) / 64);
			#endregion
			#region FilePath

			// The suggested file name is the last eight characters of the serial number; a
			// 12-character serial keeps characters 5 to 12, and shorter serials are used whole.
			string sFilePath = m_Hddinfo.SerialNo;

			if (sFilePath.Length > 8)
			{
				sFilePath = sFilePath.Substring(sFilePath.Length - 8, 8);
			}
			
			// The suggested folder is the last folder saved to, falling back to m_BLBRootPath; the
			// dialog's InitialDirectory is set separately from m_RootPath.
			string sPath = m_BLBRootPath;

			if(m_PreviousSavedPath != "" && m_PreviousSavedPath!= String.Empty)
			{
				sPath = m_PreviousSavedPath;
			}

			this.saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
			this.saveFileDialog1.DefaultExt = ".csv";
			this.saveFileDialog1.InitialDirectory = this.m_RootPath ;
			this.saveFileDialog1.FileName = sPath + "\\" + sFilePath + ".csv";						

			// Cancelling the dialog ends the decode before any file is opened.
			if(this.saveFileDialog1.ShowDialog() == DialogResult.OK)
			{			
				sPath = this.saveFileDialog1.FileName;
			}
			else
			{
				return ;
			}
			
			// Remembering the chosen folder makes the file name suggested by every decoder in this
			// form start there next time.
			FileInfo fi = new FileInfo(sPath);
			m_PreviousSavedPath = fi.DirectoryName;

			string strWriteString;		
			strWriteString = new StringBuilder().ToString();

			// Append is false, so an existing file is replaced; nothing is written until the whole
			// report has been built.
			StreamWriter sw = new StreamWriter(sPath, false);
			#endregion									

			strWriteString += "#,EventCode,PowerOnHours,PowerOnSec,StartTime(hours),StartTime(100ms),HardErrrCnt,LastHardErrLBA,ExpirationCnt,ForceRefreshCnt,";			
			strWriteString += "StartCyl,StartHd,SoftErrCnt,LastSoftErrLBA,PrevStartCyl,PreStartHd,PreStartPOsec,PrevStartPowerOnHours,Flag,StartMode,CompMode,CounterOnComp";
			strWriteString += "\r\n";

			// The two bytes are added, then shifted left by four: bytes 0x02 and 0x01 give (2 + 1)
			// << 4 = 48.
			prePreamble = (ushort)((bATILDump[prePreambleOffset] + bATILDump[prePreambleOffset+1]) << 4);
			prelifeCount = (ushort)((bATILDump[prelifeCountOffset] + bATILDump[prelifeCountOffset+1]) << 4);
			preIndex = bATILDump[preindexOffset];
			// maxIndex ends as the larger of the two counters; with a preamble of 48 and a life
			// count of 32, the zero-index branch would try 48 records.
			maxIndex = prelifeCount;

			if (prePreamble > prelifeCount)
			{
				maxIndex = prePreamble;
			}

			ulong ulBaseAddress; //64bit

			// Both loops decode the same 64-byte layout and stop early once the next record would
			// run past the buffer end, so maxIndex 48 with a 1024-byte dump still writes only 8
			// rows (j = 8 needs 512 + 9 * 64 = 1088 bytes).
			if (preIndex != 0 && preIndex > 0)
			{
				for (ushort j = 0; j < AtilTableCount && logInfoOffset + (j + 1) * logInfoStructSize <= bATILDump.Length; j++)
				{
					// Byte address of record j; record 3 starts at 512 + 3 * 64 = 704.
					ulBaseAddress = (ulong)(logInfoOffset + j * logInfoStructSize);

					// Record layout: cell at 0, start hour at 2, 100 ms start at 6, start time at
					// 8, hard error count at 12, expiration count at 14, hard-error LBA at 16,
					// force refresh count at 24, start cylinder at 28, start head at 32, soft
					// error count at 36, previous cell at 38, soft-error LBA at 40, previous start
					// values at 48 to 59, flag at 60, start mode at 62; byte 61 is not read.
					cell = (ushort)(bATILDump[ulBaseAddress + 0] + (bATILDump[ulBaseAddress + 1]<<8));
					startTimeHour = (uint) (bATILDump[ulBaseAddress + 2] + (bATILDump[ulBaseAddress + 3]<<8) + (bATILDump[ulBaseAddress +4]<<16) + (bATILDump[ulBaseAddress +5]<<24));
					start100ms = (ushort)(bATILDump[ulBaseAddress + 6] + (bATILDump[ulBaseAddress + 7]<<8));
					startTime = (uint) (bATILDump[ulBaseAddress + 8] + (bATILDump[ulBaseAddress + 9]<<8) + (bATILDump[ulBaseAddress +10]<<16) + (bATILDump[ulBaseAddress + 11]<<24));
					hardErrCount = (ushort)(bATILDump[ulBaseAddress + 12] + (bATILDump[ulBaseAddress + 13]<<8));
					expirationCount = (ushort) (bATILDump[ulBaseAddress + 14] + (bATILDump[ulBaseAddress +15]<<8));

					lbaLow = (uint) (bATILDump[ulBaseAddress + 16] + (bATILDump[ulBaseAddress +17]<<8) + (bATILDump[ulBaseAddress +18]<<16) + (bATILDump[ulBaseAddress +19]<<24));
					lbaHigh = (uint) (bATILDump[ulBaseAddress + 20] + (bATILDump[ulBaseAddress +21]<<8) + (bATILDump[ulBaseAddress +22]<<16) + (bATILDump[ulBaseAddress +23]<<24));
					// The 64-bit LBA joins two 32-bit halves stored low half first; high 0x1 and
					// low 0x2000 give 0x100002000.
					lastHardErrLBA = ((ulong)lbaHigh << 32) | lbaLow;

					forceRefreshCount = (uint) (bATILDump[ulBaseAddress +24] + (bATILDump[ulBaseAddress +25]<<8) + (bATILDump[ulBaseAddress +26]<<16) + (bATILDump[ulBaseAddress +27]<<24));
					startCyl = (uint) (bATILDump[ulBaseAddress + 28] + (bATILDump[ulBaseAddress +29]<<8) + (bATILDump[ulBaseAddress +30]<<16) + (bATILDump[ulBaseAddress +31]<<24));
					startHead =  (uint)(bATILDump[ulBaseAddress + 32] + (bATILDump[ulBaseAddress + 33]<<8) + (bATILDump[ulBaseAddress + 34]<<16) + (bATILDump[ulBaseAddress + 35]<<24));						
					softErrCount =(ushort) (bATILDump[ulBaseAddress +36] + (bATILDump[ulBaseAddress +37]<<8));
					preCell =  (ushort)(bATILDump[ulBaseAddress + 38] + (bATILDump[ulBaseAddress + 39]<<8));
					lbaLow = (uint) (bATILDump[ulBaseAddress + 40] + (bATILDump[ulBaseAddress +41]<<8) + (bATILDump[ulBaseAddress +42]<<16) + (bATILDump[ulBaseAddress +43]<<24));
					lbaHigh = (uint) (bATILDump[ulBaseAddress + 44] + (bATILDump[ulBaseAddress +45]<<8) + (bATILDump[ulBaseAddress +46]<<16) + (bATILDump[ulBaseAddress +47]<<24));
					lastSoftErrLBA = ((ulong)lbaHigh << 32) | lbaLow;

					preStartCyl = (uint) (bATILDump[ulBaseAddress + 48] + (bATILDump[ulBaseAddress +49]<<8) + (bATILDump[ulBaseAddress +50]<<16) + (bATILDump[ulBaseAddress +51]<<24));
					preStartHead =  (ushort)(bATILDump[ulBaseAddress + 52] + (bATILDump[ulBaseAddress + 53]<<8));
					preStartPowerOnHours =  (ushort)(bATILDump[ulBaseAddress + 54] + (bATILDump[ulBaseAddress + 55]<<8));
					preStartTime = (uint) (bATILDump[ulBaseAddress + 56] + (bATILDump[ulBaseAddress +57]<<8) + (bATILDump[ulBaseAddress +58]<<16) + (bATILDump[ulBaseAddress +59]<<24));
					// Flag is a single byte; bit 4 (0x10) and bit 0 (0x01) each drive one of the
					// two mode columns written below.
					Flag = bATILDump[ulBaseAddress + 60];
					StartMode =  (ushort)(bATILDump[ulBaseAddress + 62] + (bATILDump[ulBaseAddress + 63]<<8));
					
					// CSV columns are positional, so any change to the header text must be matched
					// by the appends here and in the zero-index branch.
					strWriteString += j + ",";
					strWriteString += cell.ToString("X4") + "h,";
					strWriteString += startTimeHour + ",";
					strWriteString += start100ms + ",";
					strWriteString += startTime + ",";
					strWriteString += hardErrCount + ",";
					strWriteString += expirationCount + ",";
					strWriteString += lastHardErrLBA.ToString("X") + "h,";
					strWriteString += forceRefreshCount.ToString("X") + "h,";
					strWriteString += startCyl.ToString("X") + "h,";
					strWriteString += startHead + ",";
					strWriteString += softErrCount + ",";
					strWriteString += preCell + ",";
					strWriteString += lastSoftErrLBA.ToString("X") + ",";
				
					strWriteString += preStartCyl + ",";
					strWriteString += preStartHead + ",";
					strWriteString += preStartPowerOnHours + ",";
					strWriteString += preStartTime + ",";
					// This branch prints the flag as two hex digits and the mode columns as Force
					// or Idle; the zero-index branch prints four digits and Force Refresh or Idle
					// Refresh.
					strWriteString += Flag.ToString("X2") + "h,";

					// Flag 0x11 gives Force in both columns, 0x10 gives Force then Idle, and 0x01
					// gives Idle then Force.
					if ((Flag & 0x10) == 0x10)
					{
						strWriteString += "Force,";
					}
					else
					{
						strWriteString += "Idle,";
					}

					if ((Flag & 0x01) == 0x01)
					{
						strWriteString += "Force,";
					}
					else
					{
						strWriteString += "Idle,";
					}

					strWriteString += StartMode.ToString("X") + "h";
					strWriteString += "\r\n";
				}
			}
			else
			{
				// Same decoding as above, bounded by maxIndex instead of AtilTableCount.
				for (ushort j = 0; j < maxIndex && logInfoOffset + (j + 1) * logInfoStructSize <= bATILDump.Length; j++)
				{
					ulBaseAddress = (ulong)(logInfoOffset + j * logInfoStructSize);

					cell = (ushort)(bATILDump[ulBaseAddress + 0] + (bATILDump[ulBaseAddress + 1]<<8));
					startTimeHour = (uint) (bATILDump[ulBaseAddress + 2] + (bATILDump[ulBaseAddress + 3]<<8) + (bATILDump[ulBaseAddress +4]<<16) + (bATILDump[ulBaseAddress +5]<<24));
					start100ms = (ushort)(bATILDump[ulBaseAddress + 6] + (bATILDump[ulBaseAddress + 7]<<8));
					startTime = (uint) (bATILDump[ulBaseAddress + 8] + (bATILDump[ulBaseAddress + 9]<<8) + (bATILDump[ulBaseAddress +10]<<16) + (bATILDump[ulBaseAddress + 11]<<24));
					hardErrCount = (ushort)(bATILDump[ulBaseAddress + 12] + (bATILDump[ulBaseAddress + 13]<<8));
					expirationCount = (ushort) (bATILDump[ulBaseAddress + 14] + (bATILDump[ulBaseAddress +15]<<8));

					lbaLow = (uint) (bATILDump[ulBaseAddress + 16] + (bATILDump[ulBaseAddress +17]<<8) + (bATILDump[ulBaseAddress +18]<<16) + (bATILDump[ulBaseAddress +19]<<24));
					lbaHigh = (uint) (bATILDump[ulBaseAddress + 20] + (bATILDump[ulBaseAddress +21]<<8) + (bATILDump[ulBaseAddress +22]<<16) + (bATILDump[ulBaseAddress +23]<<24));
					lastHardErrLBA = ((ulong)lbaHigh << 32) | lbaLow;

					forceRefreshCount = (uint) (bATILDump[ulBaseAddress +24] + (bATILDump[ulBaseAddress +25]<<8) + (bATILDump[ulBaseAddress +26]<<16) + (bATILDump[ulBaseAddress +27]<<24));
					startCyl = (uint) (bATILDump[ulBaseAddress + 28] + (bATILDump[ulBaseAddress +29]<<8) + (bATILDump[ulBaseAddress +30]<<16) + (bATILDump[ulBaseAddress +31]<<24));
					startHead =  (uint)(bATILDump[ulBaseAddress + 32] + (bATILDump[ulBaseAddress + 33]<<8) + (bATILDump[ulBaseAddress + 34]<<16) + (bATILDump[ulBaseAddress + 35]<<24));						
					softErrCount =(ushort) (bATILDump[ulBaseAddress +36] + (bATILDump[ulBaseAddress +37]<<8));
					preCell =  (ushort)(bATILDump[ulBaseAddress + 38] + (bATILDump[ulBaseAddress + 39]<<8));
					lbaLow = (uint) (bATILDump[ulBaseAddress + 40] + (bATILDump[ulBaseAddress +41]<<8) + (bATILDump[ulBaseAddress +42]<<16) + (bATILDump[ulBaseAddress +43]<<24));
					lbaHigh = (uint) (bATILDump[ulBaseAddress + 44] + (bATILDump[ulBaseAddress +45]<<8) + (bATILDump[ulBaseAddress +46]<<16) + (bATILDump[ulBaseAddress +47]<<24));
					lastSoftErrLBA = ((ulong)lbaHigh << 32) | lbaLow;

					preStartCyl = (uint) (bATILDump[ulBaseAddress + 48] + (bATILDump[ulBaseAddress +49]<<8) + (bATILDump[ulBaseAddress +50]<<16) + (bATILDump[ulBaseAddress +51]<<24));
					preStartHead =  (ushort)(bATILDump[ulBaseAddress + 52] + (bATILDump[ulBaseAddress + 53]<<8));
					preStartPowerOnHours =  (ushort)(bATILDump[ulBaseAddress + 54] + (bATILDump[ulBaseAddress + 55]<<8));
					preStartTime = (uint) (bATILDump[ulBaseAddress + 56] + (bATILDump[ulBaseAddress +57]<<8) + (bATILDump[ulBaseAddress +58]<<16) + (bATILDump[ulBaseAddress +59]<<24));
					Flag = bATILDump[ulBaseAddress + 60];
					StartMode =  (ushort)(bATILDump[ulBaseAddress + 62] + (bATILDump[ulBaseAddress + 63]<<8));
					
					strWriteString += j + ",";
					strWriteString += cell.ToString("X4") + "h,";
					strWriteString += startTimeHour + ",";
					strWriteString += start100ms + ",";
					strWriteString += startTime + ",";
					strWriteString += hardErrCount + ",";
					strWriteString += expirationCount + ",";
					strWriteString += lastHardErrLBA.ToString("X") + "h,";
					strWriteString += forceRefreshCount.ToString("X") + "h,";
					strWriteString += startCyl.ToString("X") + "h,";
					strWriteString += startHead + ",";
					strWriteString += softErrCount + ",";
					strWriteString += preCell + ",";
					strWriteString += lastSoftErrLBA.ToString("X") + ",";
				
					strWriteString += preStartCyl + ",";
					strWriteString += preStartHead + ",";
					strWriteString += preStartPowerOnHours + ",";
					strWriteString += preStartTime + ",";
					// Four hex digits of a one-byte value, so flag 0x11 prints as 0011h.
					strWriteString += Flag.ToString("X4") + "h,";

					if ((Flag & 0x10) == 0x10)
					{
						strWriteString += "Force Refresh,";
					}
					else
					{
						strWriteString += "Idle Refresh,";
					}

					if ((Flag & 0x01) == 0x01)
					{
						strWriteString += "Force Refresh,";
					}
					else
					{
						strWriteString += "Idle Refresh,";
					}

					strWriteString += StartMode.ToString("X") + "h";
					
					strWriteString += "\r\n";
				}
			}


			// The whole report is written in one call, then the writer is closed so its buffered
			// text reaches the file.
			sw.Write(strWriteString);			
			sw.Close();			
		}
		#endregion
		#region ATIC
		/// <summary>
		/// Model types 43 and 44 use the older table layout, 46 through 56 use the newer one, and
		/// any other model is reported as unsupported. The image is fetched before the model check,
		/// but an empty image stops both decoders with the same message.
		/// </summary>
		private void btnATIC_Click(object sender, System.EventArgs e)
		{			
			if (!blATICDump)
			{
				MessageBox.Show("This file does not have ATIC Dump");
				return;
			}
			
			byte[] bATICDump = GetBinaryImage("ATI_RefreshTable", ref m_alDecodeResults);
			
			if (m_Hddinfo.ModelType == 44 || m_Hddinfo.ModelType == 43)
			{
				if (bATICDump.Length != 0)
				{					
					Decode_ATIC_ARMGen1(bATICDump);	
				}
				else
				{
					MessageBox.Show("This file does not have ATIC Dump");
				}
			}
			else if (m_Hddinfo.ModelType == 46 || m_Hddinfo.ModelType == 47 || m_Hddinfo.ModelType == 48 || 
				m_Hddinfo.ModelType == 49 || m_Hddinfo.ModelType == 53 || m_Hddinfo.ModelType == 54 || 
				m_Hddinfo.ModelType == 55 || m_Hddinfo.ModelType == 56 || m_Hddinfo.ModelType == 50 || 
				m_Hddinfo.ModelType == 51 || m_Hddinfo.ModelType == 52 )
			{

				if (bATICDump.Length != 0)
				{					
					Decode_ATIC_ARMGen2(bATICDump);

				}
				else
				{
					MessageBox.Show("This file does not have ATIC Dump");
				}
			}
			else
			{
				MessageBox.Show("Not Support Product...");
			}
			
		}
		//old firmware dump
		private void Decode_ATIC_ARMGen1(byte[] bATICDump)
		{
			
			// Writes the older-layout table as text: four header counters, then 15 entries of 32
			// bytes starting at byte 32, so the buffer must hold at least 512 bytes. Values are
			// read with uiBufferXferData, given an offset and a byte count. Unlike Decode_ATIL,
			// the suggested folder falls back to m_RootPath, and RestoreDirectory is set on the
			// dialog.
			string sFilePath = m_Hddinfo.SerialNo;

			if (sFilePath.Length > 8)
			{
				sFilePath = sFilePath.Substring(sFilePath.Length - 8, 8);
			}
			
			string sPath = this.m_RootPath;

			if(this.m_PreviousSavedPath != "" && this.m_PreviousSavedPath!= String.Empty)
			{
				sPath = this.m_PreviousSavedPath;
			}

			this.saveFileDialog1.Filter = "ATI files (*.ATI)|*.ATI|All files (*.*)|*.*";
			this.saveFileDialog1.DefaultExt = ".ATI";
			this.saveFileDialog1.RestoreDirectory = true;
			this.saveFileDialog1.InitialDirectory = sPath ;
			this.saveFileDialog1.FileName = sPath + "\\" + sFilePath + ".ATI";
						
			
			if(this.saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
			
				sPath = this.saveFileDialog1.FileName;
			}
			else
			{
				return ;
			}
			
			FileInfo fi = new FileInfo(sPath);
			m_PreviousSavedPath = fi.DirectoryName;
			// A StreamWriter opened with only a path overwrites any existing file.
			StreamWriter sw = new StreamWriter(sPath);
			StringBuilder sb = new StringBuilder();

			// decoding start!
			ushort usCurstatus = (ushort)uiBufferXferData(bATICDump,16,2);
			// Header fields: status at 16 (2 bytes), rewrite index at 18 (2), expiration count at
			// 20 (4), verify fail count at 24 (4).
			uint uiIndexForRewriteInfo = uiBufferXferData(bATICDump,18,2);
			uint uiExpCount = uiBufferXferData(bATICDump,20,4);
			uint uiVerifyFailCount = uiBufferXferData(bATICDump,24,4);
			// Offsets inside an entry, relative to entry 0 at byte 32: start +0, write start +4,
			// write last +8, head +12, current cylinder +16, last +20, tokei +24 (8 bytes). Entry
			// i adds i * 32, so entry 2's head is read at 44 + 64 = 108.
			int ipStart = 32;
			int ipWrtstart = ipStart + 4;
			int ipWrtlast = ipWrtstart + 4;
			int ipHead = ipWrtlast + 4;
			int ipCurLcyl = ipHead + 4;
			int ipLast = ipCurLcyl + 4;
			int ipTokei =  ipLast + 4;
			sb.Append("Current Status        : "); 
			sb.Append(usCurstatus.ToString("X4"));
			sb.Append("h\r\nIndex for rewrite Inf : ");
			sb.Append(uiIndexForRewriteInfo.ToString("X4"));
			sb.Append("h\r\nExpriration count     : ");
			sb.Append(uiExpCount.ToString("X8"));
			sb.Append("h\r\nVerify fail count     : ");
			sb.Append(uiVerifyFailCount.ToString("X8"));
			sb.Append("h\r\nnum   Head  CurLCyl     Start       WrtStart      WrtLast      Last        tokei\r\n");

		    // Columns print as head, current cylinder, start, write start, write last, last,
		    // tokei, which is not their byte order in the entry.
		    for (int i = 0; i < 15; i++)
			{
				// num
				sb.Append("0x"+i.ToString("X2") + "  ");
				// head
				sb.Append("0x"+uiBufferXferData(bATICDump,(uint)(ipHead+i*32),4).ToString("X2") + "  ");
				// CurLCyl
				sb.Append("0x"+uiBufferXferData(bATICDump,(uint)(ipCurLcyl+i*32),4).ToString("X8") + "  ");
				// start
				sb.Append("0x"+uiBufferXferData(bATICDump,(uint)(ipStart+i*32),4).ToString("X8") + "  ");
				// wrtstart
				sb.Append("0x"+uiBufferXferData(bATICDump,(uint)(ipWrtstart+i*32),4).ToString("X8") + "    ");
				// wrlast
				sb.Append("0x"+ uiBufferXferData(bATICDump,(uint)(ipWrtlast+i*32),4).ToString("X8") + "   ");
				// last
				sb.Append("0x"+ uiBufferXferData(bATICDump,(uint)(ipLast+i*32),4).ToString("X8") + "  ");

				// tokei is two 4-byte reads, low word first; the read at +4 is shifted into the
				// high 32 bits.
				ulong ulBufferX = uiBufferXferData(bATICDump,(uint)(ipTokei+i*32),4);
				ulBufferX = (ulong)(ulBufferX + ((ulong)uiBufferXferData(bATICDump,(uint)(ipTokei+i*32+4),4)<<32));
			
				ulBufferX = ulBufferX&0xffffffffffffffff;				
				sb.Append("0x" + ulBufferX.ToString("X16") + "\r\n");
  				
			}
			// The text is written once, after all 15 entries, and then the file is closed.
			sw.Write(sb);
			sb = new StringBuilder();
			sw.Close();
		}

		/// <summary>
		/// Writes the newer-layout table: a 256-byte header of counters and per-head arrays, an
		/// eight-entry log from byte 256 to 512, and, when the dump is longer than 512 bytes,
		/// per-head root and free node trees plus reserved-area counters for heads 0 and 1. The
		/// head count, Unit and node table sizes read from the header set all later offsets. Text
		/// is flushed to the file after each section and head.
		/// </summary>
		private void Decode_ATIC_ARMGen2(byte[] bATICDump)
		{
			string sFilePath = m_Hddinfo.SerialNo;

			if (sFilePath.Length > 8)
			{
				sFilePath = sFilePath.Substring(sFilePath.Length - 8, 8);
			}

			string sPath = this.m_RootPath;

			if(this.m_PreviousSavedPath != "" && this.m_PreviousSavedPath!= String.Empty)
			{
				sPath = this.m_PreviousSavedPath;
			}

			this.saveFileDialog1.Filter = "ATI files (*.ATI)|*.ATI|All files (*.*)|*.*";
			this.saveFileDialog1.DefaultExt = ".ATI";
			this.saveFileDialog1.RestoreDirectory = true;
			// InitialDirectory comes from m_RootPath, while the suggested file name uses the
			// remembered folder.
			this.saveFileDialog1.InitialDirectory = this.m_RootPath ;
			this.saveFileDialog1.FileName = sPath + "\\" + sFilePath + ".ATI";

			if(this.saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
			
				sPath = this.saveFileDialog1.FileName;
			}
			else
			{
				return ;
			}

			FileInfo fi = new FileInfo(sPath);
			m_PreviousSavedPath = fi.DirectoryName;

			// Head (byte 62) bounds the per-head listings and loops, Unit (byte 63) times 512 is
			// the base offset of the node tables, and the counts at 116 and 118 size the free and
			// root node arrays.
			byte Head = (byte)uiBufferXferData(bATICDump,62,1);  
			ushort usFreeNodeSize = (ushort)uiBufferXferData(bATICDump,116,2);
			ushort usRootNodeSize = (ushort)uiBufferXferData(bATICDump,118,2);
			ushort Unit = (ushort)uiBufferXferData(bATICDump,63,1);  

			StreamWriter sw = new StreamWriter(sPath);
			StringBuilder sb = new StringBuilder();
	
				//offset 00h
			ushort usCurstatus = (ushort)uiBufferXferData(bATICDump,16,2);  
			uint uiLogIndex = uiBufferXferData(bATICDump,18,2); 
			uint uiExpCount = uiBufferXferData(bATICDump,20,4); 
			uint uiForceCount = uiBufferXferData(bATICDump,24,4);  
			uint uiCurPtr = uiBufferXferData(bATICDump,28,4);  //Reserved
			// Each per-head array holds ten 2-byte slots, but only the first Head slots are
			// printed, capped at ten.
			ushort[] pusFreeNodeIndexArray = new ushort[10];
			for (int i=0; i<10; i++) 
				pusFreeNodeIndexArray[i] =  (ushort)uiBufferXferData(bATICDump,(uint)(32+i*2),2);  
			uint uiMergeHeadAtIdle = uiBufferXferData(bATICDump,52,4);  
			uint uiMergeHeadAtSplit = uiBufferXferData(bATICDump,56,4);  
			uint uiSlowCount = uiBufferXferData(bATICDump,60,2);  //Reserved
			ushort[] pusRestFreeNodeArray = new ushort[10];
			for (int i=0; i<10; i++) 
				pusRestFreeNodeArray[i] = (ushort)uiBufferXferData(bATICDump,(uint)(64+(i*2)),2);  
			uint uiReserved1 = uiBufferXferData(bATICDump,84,4);  
			uint uiMergeTrackAtIdle = uiBufferXferData(bATICDump,88,4);  
			uint uiExceedNode = uiBufferXferData(bATICDump,92,4);  
			ushort[] pusMaxCounter = new ushort[10];
			for (int i=0; i<10; i++) 
				pusMaxCounter[i] = (ushort)uiBufferXferData(bATICDump,(uint)(96+(i*2)),2);  //Reserved
			uint uiForceTrackAtReserved = uiBufferXferData(bATICDump,120,4);  //Reserved
			uint uiIdleTrackAtReserved = uiBufferXferData(bATICDump,124,4);  //Reserved
			ulong[] pulCurtrackLBA = new ulong[10];
			for (int i=0; i<10; i++) 
			{
				ulong tempLBA = 0;
				for (int j=0; j<12; j++)
				{
					ulong sum  = (ulong)bATICDump[124+j+i*12];
					tempLBA = tempLBA + (sum<<(j*8));
 				}
				pulCurtrackLBA[i] = tempLBA;
			}
			// Track counts at 248 and 252 are the last fields of the 256-byte header.
			uint uiIdleRefreshTrackCount = uiBufferXferData(bATICDump,248,4);  
			uint uiForceRefreshTrackCount = uiBufferXferData(bATICDump,252,4);  




		// ATIC
			sb.Append("Num of Heads = 0x"+Head.ToString("X2")+"\r\n");
			sb.Append("Num of RootNodes = 0x"+usRootNodeSize.ToString("X4")+"\r\n");
 			sb.Append("Num of FreeNodes = 0x"+usFreeNodeSize.ToString("X4")+"\r\n");
			sb.Append("\r\n");
  			sb.Append("eyecatch ATIC\r\n");
			sb.Append("ATI Status 0x"+usCurstatus.ToString("X4")+"\r\n");
  			sb.Append("logIndex 0x"+uiLogIndex.ToString("X4")+"\r\n");
    		sb.Append("expCnt 0x"+uiExpCount.ToString("X")+"\r\n");
  			sb.Append("forceCnt 0x"+uiForceCount.ToString("X")+"\r\n");
  			sb.Append("curPointer 0x"+uiCurPtr.ToString("X")+"\r\n");
   			sb.Append("FreeNodeIndex\r\n");
   			// The listing stops at the smaller of Head and 10; with Head 4, four values are
   			// printed, each followed by a comma.
   			for (int i=0; i<Head && i<pusFreeNodeIndexArray.Length; i++)
     				sb.Append("0x"+pusFreeNodeIndexArray[i].ToString("X")+", ");
			sb.Append("\r\n");
  			sb.Append("Merge Head at Split 0x"+uiMergeHeadAtSplit.ToString("X8")+"\r\n");
            sb.Append("Merge Head at Idle  0x"+uiMergeHeadAtIdle.ToString("X8")+"\r\n");
            sb.Append("Merge Track Count   0x"+uiForceRefreshTrackCount.ToString("X8")+"\r\n");
            sb.Append("Split Track Count   0x"+uiIdleRefreshTrackCount.ToString("X8")+"\r\n");
  			sb.Append("SlowCount(noSplit)  0x"+uiSlowCount.ToString("X4")+"\r\n");
			sb.Append("Rest of Free Node \r\n");
  			for (int i=0; i<Head && i<pusRestFreeNodeArray.Length; i++)
     				sb.Append("0x"+pusRestFreeNodeArray[i].ToString("X4")+", ");
			sb.Append("\r\n");
  			sb.Append("Force Refresh Track Count 0x"+uiReserved1.ToString("X8")+"\r\n");
  			sb.Append("Idle Refresh Track Count  0x"+uiMergeTrackAtIdle.ToString("X8")+"\r\n");
  			sb.Append("Force Exceed node 0x"+uiExceedNode.ToString("X8")+"h\r\n");
            sb.Append("Force Resresh Track Count(Rsvd Area) 0x"+uiForceTrackAtReserved.ToString("X8")+"\r\n");
            sb.Append("Idle Resresh Track Count(Rsvd Area)  0x"+uiIdleTrackAtReserved.ToString("X8")+"\r\n");
			sb.Append("Max Counter \r\n");
  			for (int i=0; i<Head && i<pusMaxCounter.Length; i++)
     				sb.Append("0x"+pusMaxCounter[i].ToString("X4")+", ");
			sb.Append("\r\n");


				sw.Write(sb);
				sb = new StringBuilder();

			// Log entries are 32 bytes from byte 256: pointer +0, cylinder +4, index +8 (2 bytes),
			// level +10 (1), head +11 (1), current cylinder +12, tokei +24 (8). The 264 base is
			// the entry start plus 8, so entry 0's level is at 266.
			int ipLogPointer = 256;
			int ipLogCylinder = ipLogPointer+4;
			int ipLogIndex = ipLogCylinder+4;
			int ipLogLevel = 264+2;
			int ipLogHead = 264+3;
			int ipLogCurCyl = 264+4;
			int ipLogTokei = 264+16;

			sb.Append("log\r\n");
			sb.Append("num   pointer     cylinder    index   level   head   curCyl      tokei\r\n");
		    // Eight entries end exactly at byte 512, where the node tables may begin.
		    for (int i = 0; i < 8; i++)
			{
				// num
				sb.Append("0x"+i.ToString("X2") + "  ");
				// pointer
				sb.Append("0x"+uiBufferXferData(bATICDump,(uint)(ipLogPointer+i*32),4).ToString("X8") + "  ");
				// cylinder
				sb.Append("0x"+uiBufferXferData(bATICDump,(uint)(ipLogCylinder+i*32),4).ToString("X8") + "  ");
				// index
				sb.Append("0x"+uiBufferXferData(bATICDump,(uint)(ipLogIndex+i*32),2).ToString("X4") + "  ");
				// level
				sb.Append("0x"+uiBufferXferData(bATICDump,(uint)(ipLogLevel+i*32),1).ToString("X2") + "    ");
				// head
				sb.Append("0x"+uiBufferXferData(bATICDump,(uint)(ipLogHead+i*32),1).ToString("X2") + "   ");
				// curCyl
				sb.Append("0x"+ uiBufferXferData(bATICDump,(uint)(ipLogCurCyl+i*32),4).ToString("X8") + "  ");
				
				// tokei
				ulong ulBufferX = uiBufferXferData(bATICDump,(uint)(ipLogTokei+i*32),4);
				// tokei again joins a low and a high 4-byte read into 64 bits.
				ulBufferX = (ulong)(ulBufferX + ((ulong)uiBufferXferData(bATICDump,(uint)(ipLogTokei+i*32+4),4)<<32));
			
				ulBufferX = ulBufferX&0xffffffffffffffff;				
				sb.Append("0x" + ulBufferX.ToString("X16") + "\r\n");
			}

				sw.Write(sb);
				sb = new StringBuilder();
			// FREE/ROOT decoding
			if (bATICDump.Length > 512)
			{
				// Node decoding runs only when data follows the 512-byte header and log.
				ushort usCounter=0, usTemp=0;
				uint uiNodeCyl = 0;
				// Both arrays are sized from the header and reused for every head; a free node
				// count of 0 makes every FreeNodeDecode call return empty text.
				ushort[] usFreeNode = new ushort[usFreeNodeSize];
				ushort[] usRootNode = new ushort[usRootNodeSize];

				int startOffset = 0;
				for (byte head = 0; head < Head; head++)
				{	
					sb.Append("\n********** head="+head+"**********\r\n");
					// For each head, free nodes are read from head * rootSize * 4 + 512 * Unit,
					// and root nodes from rootSize * 2 bytes beyond that. With Unit 1 and rootSize
					// 256, head 1 reads free nodes from byte 1536 and root nodes from byte 2048.
					startOffset = head * usRootNodeSize * 4 + 512* Unit;
					for (int i = 0; i < usFreeNodeSize; i++)
					{
						usFreeNode[i] = (ushort)(uiBufferXferData(bATICDump,(uint)startOffset,2)); 
						startOffset += 2;
					}
					startOffset = usRootNodeSize*2 + head * usRootNodeSize * 4 + 512* Unit;
					for (int i = 0; i < usRootNodeSize; i++)
					{
						usRootNode[i] = (ushort)(uiBufferXferData(bATICDump,(uint)startOffset,2));  
						startOffset += 2;
					}

					// Each root entry covers 16 cylinders from i * 16. Bit 15 set marks a leaf
					// whose low 15 bits are a counter, printed only when nonzero. Bit 15 clear
					// means the low 15 bits index the free node array, where two children each
					// cover 8 cylinders.
					for (int i =0 ; i < usRootNodeSize; i++)
					{
						usCounter = (ushort)(usRootNode[i]&0x7fff);
						
						usTemp = 16;
						
						uiNodeCyl =(uint) (i*usTemp);
						
						if ((usRootNode[i]&0x8000)==0x8000)
						{
							if (usCounter != 0) 
							{
								sb.Append("Root#=0x"+i.ToString("X4")+" cyl=0x"+uiNodeCyl.ToString("X8")+" head=0x"+head.ToString("X2"));
								sb.Append(" size=0x"+usTemp.ToString("X2")+" counter=0x"+usCounter.ToString("X4")+"\r\n");
							}
						}
						else
						{
							// Root 3 holding 0x0005 covers cylinders 0x30 to 0x3F: free node 5 is
							// decoded from 0x30 with size 8, and free node 6 from 0x38.
							usTemp = (ushort)(usTemp/2);
							sb.Append(FreeNodeDecode( uiNodeCyl, head, usCounter, usTemp, usFreeNode));
							sb.Append(FreeNodeDecode( uiNodeCyl+usTemp, head, (ushort)(usCounter+1), usTemp, usFreeNode));
						}
					}
					// This head's node text is written before its reserved area, so reserved-area
					// lines are written together with the next head's nodes.
					sw.Write(sb);
					sb = new StringBuilder();
					// Only heads 0 and 1 have a reserved block of 1024 two-byte counters.
					if (head < 2)
					{	
						// Generation 1 places the block after the node tables at (root + free) * 4
						// + 512 * Unit, plus 2048 bytes per head.
						if (m_Hddinfo.FirmwareGeneration != 1)
						{					
							// Other generations choose the block from the free node count: 15104,
							// 19968 and 23808 map to 14317, 14393 and 15941, and any other count
							// leaves the value at 0. Subtracting 14080 and adding four per head
							// gives a count of 512-byte blocks; 15104 gives (14317 - 14080) * 512
							// = 121344 for head 0, and 2048 more for head 1.
							int offset = 0;
							if (usFreeNodeSize == 15104)
								offset = 14317;
							else if (usFreeNodeSize == 19968)
								offset = 14393;
							else if (usFreeNodeSize == 23808)
								offset = 15941;
							
							startOffset = (offset - 14080 + head *4) * 512;
						}
						else
							startOffset = (usRootNodeSize+usFreeNodeSize)*4 + 512*Unit + head*512*4;
						sb.Append("\nreserved area\r\n");
						for (int i =0 ; i < 1024; i++)
						{
							// Only the low 15 bits are kept. The cylinder is labelled 8000000 + i
							// (decimal) but shown in hex, and zero counters are skipped.
							usCounter  = (ushort)(uiBufferXferData(bATICDump,(uint)startOffset,2)&0x7fff);
							uiNodeCyl =(uint) (8000000+i);

							if (usCounter != 0)
							{
								sb.Append("Rsvd#=0x"+i.ToString("X4")+" cyl=0x"+uiNodeCyl.ToString("X8")+" head=" +head );
								sb.Append(" counter=0x"+usCounter.ToString("X4")+"\r\n");
							}
							startOffset += 2;
						}
					}
				}
				
				// Writes the text left from the last head, its reserved-area lines if it had any,
				// before the file is closed.
				sw.Write(sb);
				sb = new StringBuilder();
			}

			sw.Close();
		}

		/// <summary>
		/// Recursively prints one free node subtree. An index past the end of the array returns
		/// empty text. Bit 15 set marks a leaf, printed with its counter even when that counter is
		/// zero. Otherwise, while Size is above 1, the low 15 bits give the index of two children,
		/// each covering half the range, with the second starting Size/2 cylinders later. A
		/// non-leaf of size 1 prints nothing, so a subtree that starts at size 8 is at most four
		/// levels deep (8, 4, 2, 1).
		/// </summary>
		private StringBuilder FreeNodeDecode(uint uiCylinder, byte bHead,
			ushort usIndex, ushort Size, ushort[] usfreeNode )
		{
			StringBuilder sb = new StringBuilder();
			if (usIndex >= usfreeNode.Length)
				return sb;
			ushort usCounter = (ushort)(usfreeNode[usIndex]&0x7fff);

			if ((usfreeNode[usIndex]&0x8000)==0x8000)
			{
				sb.Append("index=0x"+usIndex.ToString("X4")+" cyl=0x"+uiCylinder.ToString("X8")+" head=0x"+bHead.ToString("X2"));
				sb.Append(" size=0x"+Size.ToString("X2")+" counter=0x"+usCounter.ToString("X4")+"\r\n");
			}
			else if (Size > 1)
			{
				Size = (ushort)(Size/2);
				sb.Append(FreeNodeDecode( uiCylinder,  bHead,
					usCounter, Size, usfreeNode));
				sb.Append(FreeNodeDecode( uiCylinder+Size,  bHead,
					(ushort)(usCounter+1), Size, usfreeNode));
			}
			return sb;
		}
	#endregion
	}
}
