using System;
using System.Collections;
using System.Text;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATATestSequence;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// The reassign error log: the error records of the reserved-area defect map (RDM), read
	/// through CReaDefectMap, and their text.
	/// </summary>
	public class ReassignErrorLog : ATABrilanixTests
	{
		/// <summary>RsvRDMErrorLogStruct entries of the last read.</summary>
		public ArrayList m_alReaErrLog = new ArrayList();

		public ReassignErrorLog(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hddinfo;
			m_alCommandLIst = alCommandList;
		}

		/// <summary>
		/// Returns 0 when the map was read and decoded, 0x06 for a model whose map has no known
		/// layout, STS_I_CMD_COMPLETE_FAILURE when the read failed.
		/// </summary>
		public int ReadReasErrLog(ref double dProgress)
		{
			CReaDefectMap cRdm = new CReaDefectMap(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			cRdm.SecurityLevel = SecurityLevel;
			int iRet = cRdm.GetReaDefectMap(m_Hddinfo.ModelName, ref dProgress);
			usRdRsvAreaStatus = cRdm.usRdRsvAreaStatus;
			m_alReaErrLog = cRdm.m_alRDMErrLog;
			if (iRet == 0)
				return 0;
			return (iRet == CReaDefectMap.Common.INVALID) ? 0x06 : STS_I_CMD_COMPLETE_FAILURE;
		}

		/// <summary>
		/// One line per record, in log order. In the defect-map log (iMode 1) model 42 leaves out
		/// the records flagged 0x2000 in their status. From security level 5 on the status, retry
		/// and RRO fields are shown too.
		/// </summary>
		public string GetReasErrorLogTxt(ref ArrayList alErrLog, int iMode, int iSecurityLevel)
		{
			StringBuilder sbLog = new StringBuilder();
			bool blDetail = iSecurityLevel >= 5;
			sbLog.Append("      No.  Error LBA     S-Code");
			if (blDetail)
				sbLog.Append("  Status  Retry  RRO");
			sbLog.Append("  Time(h:s)         Message\r\n");
			int iNo = 0;
			foreach (RsvRDMErrorLogStruct log in alErrLog)
			{
				if (iMode == 1 && m_Hddinfo.ModelType == 42 && (log.usStatus & 0x2000) == 0x2000)
					continue;
				iNo++;
				sbLog.Append("      " + iNo.ToString().PadLeft(3) + "  " + log.ulErrLba.ToString("X12") + "  " + log.usScode.ToString("X4") + "  ");
				if (blDetail)
					sbLog.Append("  " + log.usStatus.ToString("X4") + "    " + log.bRetry.ToString("X2") + "   " + log.bRro.ToString("X2") + "  ");
				sbLog.Append((log.ulTempHour.ToString() + ":" + log.usTempSec.ToString()).PadRight(16) + "  " + log.ScodeMsg + "\r\n");
			}
			if (iNo == 0)
				sbLog.Append("      No Error Log\r\n");
			return sbLog.ToString();
		}
	}

	/// <summary>
	/// The seek error log table of the reserved area, read in SPC mode like the other SPC
	/// tables (CReservedArea.GetSPCReserveAreaData), shown as a dump.
	/// </summary>
	public class SeekErrorLogTable : ATABrilanixTests
	{
		private const int SEEK_ERROR_LOG_TABLE_ID = 20;

		public SeekErrorLogTable(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hddinfo;
			m_alCommandLIst = alCommandList;
		}

		/// <summary>
		/// Below security level 5 nothing is read and the buffer stays as it is.
		/// </summary>
		public int GetSPC_SeekErrorLogTable(ref uint[] uiBuffer, int iSecurityLevel)
		{
			CReservedArea cResvArea = new CReservedArea(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			cResvArea.SecurityLevel = iSecurityLevel;
			int iRet = cResvArea.GetSPCReserveAreaData(SEEK_ERROR_LOG_TABLE_ID, ref uiBuffer);
			usRdRsvAreaStatus = cResvArea.usRdRsvAreaStatus;
			return iRet;
		}

		public string GetSeekErrorLog(ref uint[] uiBuffer)
		{
			DumpForms.DumpForm dump = new DumpForms.DumpForm(0, 0, SecurityLevel);
			return "  - Seek Error Log -----------------------------------------------------------------------\r\n"
				+ dump.GetDump256(uiBuffer, 6).ToString();
		}
	}

	/// <summary>
	/// Clears the drive self-test log: with SMART unlocked (SMARTTest.SMARTUnLock) an empty
	/// sector is written to the self-test log (SMART WRITE LOG, address 06h), then SMART is
	/// locked again.
	/// </summary>
	public class BrilanixSelfTestLogClear : ATABrilanixTests
	{
		private const byte SELF_TEST_LOG = 0x06;

		public BrilanixSelfTestLogClear(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hddinfo;
		}

		public BrilanixSelfTestLogClear(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
			: this(diTest, ptAtaIO, Hddinfo)
		{
			m_alCommandLIst = alCommandList;
		}

		/// <summary>
		/// Returns 0 when cleared, STS_I_BSY_TIME_OUT when the drive stayed busy,
		/// STS_I_CMD_COMPLETE_FAILURE when unlocking or the write failed; strLog tells which.
		/// </summary>
		public int SelfTestLogClear(ref string strLog, ref double dProgress)
		{
			dProgress = 0.0;
			SMARTTest csSMART = new SMARTTest(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
			csSMART.SecurityLevel = SecurityLevel;
			if (csSMART.SMARTUnLock(ref strLog) != 0)
			{
				strLog = csSMART.GetSMARTModeChangeLog(csSMART.uiResultStatus).ToString();
				dProgress = 1.0;
				return STS_I_CMD_COMPLETE_FAILURE;
			}

			ATASMART cmdWriteLog = new ATASMART(m_diTest, m_ptAtaIO, ref m_alCommandLIst);
			cmdWriteLog.SetWBufferSize(256);
			int iRet = cmdWriteLog.SMARTWriteLogSector(SELF_TEST_LOG, 1);
			dProgress = 0.5;
			csSMART.SMARTLock(ref strLog);
			dProgress = 1.0;

			if (iRet == (int)ATAStatus.STATUS_IDLE)
			{
				strLog = "      Drive Self TestLog Clear Completed !! \r\n";
				return 0;
			}
			if (iRet == (int)ATAStatus.DEVICE_BUSY)
			{
				strLog = "      Self TestLog Clear Command Busy !! \r\n";
				return STS_I_BSY_TIME_OUT;
			}
			strLog = "      Self TestLog Clear Command Failed !! \r\n";
			return STS_I_CMD_COMPLETE_FAILURE;
		}
	}
}
