/*
 * Issues a SCSI FORMAT UNIT command and then polls REQUEST SENSE every 10 seconds, reporting
 * progress through a ref double. Polling stops when the drive stops reporting a format in progress
 * or when a time limit runs out. That limit is derived from the drive's capacity string, and
 * failures are appended as text to m_strErrLog.
 */
using System;
using System.Threading;
using NorteVex.SCSICommands;

namespace NorteVex.SCSITestSequence
{
    public class SCSIBrilanixFormat : SCSITests
    {
		public string m_strErrLog;
		private const   int  m_iPosSETime= 89;
		private int 	m_iSecurtyEraseTime;

		/// <summary>
		/// Holds the limit in seconds computed by the most recent FormatDataWrite call, and is zero
		/// before the first call.
		/// </summary>
		public int SecurityEraseTimeProperty
		{
			get
			{
				return m_iSecurtyEraseTime;
			}
		}

		public SCSIBrilanixFormat(SelviNor.AspiIO aiTest,
							NorteVex.Common.PortInfo piSCSI,
							NorteVex.Common.HDDInfoStruct Hdd_info)
		{
			m_aiTest= aiTest;
			m_piSCSI= piSCSI;
			m_Hddinfo= Hdd_info;
		}

		/// <summary>
		/// Returns the FORMAT UNIT error code if the command fails. Otherwise it returns the last
		/// poll result: 0 when done, 1 for other sense data, or 2 if still formatting at the time
		/// limit.
		/// </summary>
		public int FormatDataWrite(ref double m_Progress, uint format_mode)
		{
			int error_code, i;
			uint capa_giga=0;

			// two byte 입력// 
			if(m_Hddinfo.Capacity.Length != 0)
			{
				// Finds the first "G"; the characters before it give the capacity in GB, so
				// "146GB" gives 146. If there is no "G", or it comes first, capa_giga stays 0.
				// Convert.ToUInt16 throws if that prefix is not a number.
				for(i=0; i<m_Hddinfo.Capacity.Length;++i)
				{
					if(m_Hddinfo.Capacity.Substring(i,1) == "G")
						break;
				}
				if(i >= m_Hddinfo.Capacity.Length)
					i=0;
				if(i > 0)
					capa_giga= Convert.ToUInt16(m_Hddinfo.Capacity.Substring(0,i));
			}

			// Security  Erase Time 체크.
			if(capa_giga >= 100)
				m_iSecurtyEraseTime = (int)(capa_giga/2)*60;
			else if(capa_giga > 100)
				m_iSecurtyEraseTime = 50*60;
			else if(capa_giga > 50)
				m_iSecurtyEraseTime= 40*60;
			else
				m_iSecurtyEraseTime= 30*60;

			// format command.
			SCSIFormatUnitCmd FmtCmd = new SCSIFormatUnitCmd(m_aiTest, m_piSCSI);
			error_code= FmtCmd.IssueCommand(format_mode);

			if( error_code != NorteVex.Common.NORRATIX_ErrCode.SUCCESS )
			{
				// Appending with += works even while m_strErrLog is still null.
				m_strErrLog += "Format Command Failure.\r\n";
				return error_code;
			}
			// check status.
			i = 0;
			DateTime s_time = DateTime.Now;
			while(i <= m_iSecurtyEraseTime)
			{
				error_code = CheckFMTProgress(ref m_Progress, 1);
				if(error_code == 2 && i <= m_iSecurtyEraseTime)
				{
					Thread.Sleep(System.TimeSpan.FromSeconds(10));

					DateTime e_time = DateTime.Now;
					TimeSpan v_time= e_time.Subtract(s_time);
					// Elapsed seconds since the command was issued, rebuilt from the TimeSpan's
					// hour, minute and second parts.
					i=  v_time.Seconds;
					i+= v_time.Minutes*60;
					i+= v_time.Hours*3600;
				}
				else
					break;
			}
			if(error_code == 2 || error_code == 1)
				m_strErrLog += "      Format Command Time Out or Fail\r\n";

			return error_code;
		}


		/// <summary>
		/// Combines sense bytes 16 and 17 through MAKEWORD and divides by 65536, so 0x8000 becomes
		/// 0.5, then clamps the result to dProgMAX. Sense 02/04/04 (format in progress) returns 2,
		/// no sense returns 0, and anything else returns 1.
		/// </summary>
		protected int CheckFMTProgress( ref double dProgress, double dProgMAX )
		{
			double progress;

  			RequestSense  CmdReqSense= new RequestSense(m_aiTest, m_piSCSI);
			CmdReqSense.IssueCommand();

			progress= MAKEWORD( CmdReqSense.m_byBuff[17], CmdReqSense.m_byBuff[16] );
			progress= progress/65536;
			if(progress > dProgMAX)
				progress= dProgMAX;
			dProgress= progress;

			if((CmdReqSense.GetSenseKey() == 2)&&
			   (CmdReqSense.GetSenseCode() == 4)&&
			   (CmdReqSense.GetSenseQualifier() == 4))
				return 2;
			else	if((CmdReqSense.GetSenseKey() == 0)&&
			   (CmdReqSense.GetSenseCode() == 0)&&
            			 (CmdReqSense.GetSenseQualifier() == 0)) 
				return 0;
			else
				return 1;

		}

	}		// end of class
} // end of namespace
