/*
 * Downloads a microcode file to the drive in chunks and reports the outcome as text and a return
 * code. DownLoad rejects a missing file, or one whose length is not a positive multiple of 512. It
 * sends the file through Download Microcode commands of at most 64 KiB each, then runs a standard
 * Inquiry to show the old and new model and firmware strings.
 */
using System;
using System.IO;
using NorteVex.Common;
using NorteVex.SCSICommands;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
	/// <summary>
	/// SCSI_FWDownLoad의 요약에 대한 설명입니다.
	/// </summary>
	public class ScsiFirmWareDownLoad : SCSITests
	{
		/// <summary>
		/// Constractor
		/// </summary>
		public ScsiFirmWareDownLoad(AspiIO aiTest, PortInfo piSCSI,  HDDInfoStruct Hddinfo)
		{
			m_aiTest = aiTest;
			m_piSCSI = piSCSI;
			m_Hddinfo = Hddinfo;
		}
		//! FWLoad를 수행합니다.
		/*!
			\param sender - FirmWare File Path
			\return 0:Normal, 10:Command Fail, 11:Device Busy, 20:File Not Found, 21:Broken File
		*/
		public int DownLoad(ref string txtLog, ref double Progress, string FilePath)
		{
			long lFileSize;
			uint uiDataSize;
			int iResult = 0;

			if(!File.Exists(FilePath))
			{
				txtLog += "      FirmWare File Not Found!!";
				return 20;
			}
			FileInfo fi = new FileInfo(FilePath);
			// Returns 21 for empty files or for lengths that are not a multiple of 512, e.g. 1000
			// bytes.
			if(fi.Length == 0 || fi.Length % 512 != 0)
			{
				txtLog += "      *********************************************\r\n";
				txtLog += "      ***       This File is Broken !!          ***\r\n";
				txtLog += "      *********************************************\r\n";
				txtLog += "\r\n";
				return 21;
			}
			lFileSize = fi.Length;
			byte[] readFWFile = new byte[65536];
			FileStream fsFW = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
			BinaryReader fwBR = new BinaryReader(fsFW);

			while(lFileSize != 0)
			{
				// Progress is the share already sent, set before each chunk. For example, a
				// 150,528-byte file goes as 65536, 65536 and 19456 bytes, with progress 0, about
				// 0.435 and about 0.871. It is not set to 1.0 here.
				Progress = 1.0 - (double)lFileSize / (double)fi.Length;
				if(lFileSize >= 65536)
				{
 					uiDataSize = 65536;
					lFileSize = lFileSize - 65536;
				}
				else
				{
					uiDataSize = (uint)lFileSize;
					lFileSize = 0;
				}
				readFWFile = fwBR.ReadBytes((int)uiDataSize);
				// SCSICommand FW DownLoad 명령 수행
				ScsiDownloadMicroCode dmc = new ScsiDownloadMicroCode(m_aiTest, m_piSCSI);
				// Stops at the first failing chunk; a busy drive (2) maps to DEV_BUSY and anything
				// else to EXECUTION_FAIL.
				iResult = dmc.IssueCommand(readFWFile, uiDataSize);
				if(iResult != 0)
					break;
			}

			fwBR.Close();
			fsFW.Close();
			if(iResult != 0)
			{
				txtLog += "      *********************************************\r\n";
				txtLog += "      ***   MicroCode DownLoad Command Fail!    ***\r\n";
				txtLog += "      *********************************************\r\n";
				if(iResult == 2)
				{
					return (ushort)WarningMsg.DEV_BUSY;
				}
				else
				{
					return (ushort)WarningMsg.EXECUTION_FAIL;
				}
			}

			// 다운로드 후 Inquiry로 FW 갱신 여부 확인
			DriveInquiry DriveInquiry = new DriveInquiry(m_aiTest, m_piSCSI);
			// Old values come from the stored drive info and new ones from this Inquiry; if the
			// Inquiry fails, EXECUTION_FAIL is returned even though every chunk was accepted.
			iResult = DriveInquiry.GetInquiryStandard();
			if(iResult == 0)
			{
				txtLog += "      *********************************************\r\n";
				txtLog += "      ***     MicroCode Update Completed !!     ***\r\n";
				txtLog += "      *********************************************\r\n";
				txtLog += "      \r\n";
				txtLog += "      OLD MODEL ID     :" + m_Hddinfo.ModelName + "\r\n";
				txtLog += "      NEW MODEL ID     :" + DriveInquiry.bufModelName.Trim() + "\r\n";
				txtLog += "      OLD Microcode    :" + m_Hddinfo.FWRev + "\r\n";
				txtLog += "      NEW Microcode    :" + DriveInquiry.bufFWNo.Trim() + "\r\n";
			}
			else
			{
				return (ushort)WarningMsg.EXECUTION_FAIL;
			}
			return (ushort)WarningMsg.NO_ERROR;
		}
	}
}
