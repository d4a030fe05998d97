/*
 * Builds and inspects decoder objects for drive test results, keyed by a numeric code held in each
 * result's m_uiOrigCode. GetDecodeBinObject turns a code into a fresh decoder instance, or null
 * for an unlisted code. GetDecodeResult finds a stored result in a caller-supplied ArrayList by
 * the same code. BinaryListAddListBox walks that list and fills listDumpLog with one label per
 * non-empty raw buffer; some labels need m_SecurityLevel of at least 10 and also set form-level
 * dump flags. GetBinaryImageLog fetches one image by keyword through GetBinaryImage and returns
 * its formatted dump text.
 */
#undef DEBUG1
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.BLBViewForms;
using NorteVex.ATATestSequence;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Data.OleDb;

namespace NorteVex.BLBViewForms
{
	public partial class BLBViewForm : Form
	{
		#region Method Section
		/// <summary>
		/// Each call builds a new object, so two calls with the same code never share state. Some
		/// constructors take m_Hddinfo by ref, some by value and some take nothing. Several codes
		/// map to the same class: six codes go to BinaryDecode, 0xF024 and 0xF025 both go to
		/// SMARTRDERRLOG, and 0xF080 and 0xF081 both go to FormatUserArea. Callers must handle the
		/// null returned for any code not listed.
		/// </summary>
		public HDDTestSequence.HDDTests GetDecodeBinObject(UInt32 uiOrigCode)
		{
			HDDTestSequence.HDDTests decodeclass;
			// Example: 0xF003 builds an IdentifyCheck bound to m_Hddinfo, while a value such as
			// 0x1234 matches no case and falls to default, giving null.
			switch (uiOrigCode)
			{
				case 0xF000:
				case 0xF001:
				case 0xF005:
				case 0xF007:
				case 0xF100:
				case 0xF120:
					// These six codes share the generic HDDTestSequence.BinaryDecode, not a
					// dedicated decoder class.
					decodeclass = new HDDTestSequence.BinaryDecode();
					break;
				case 0xF006://ATA_CHECKDATABUS
					decodeclass = new ATATestSequence.CheckDataBus();
					break;
				case 0xF003://ATA_IDENTIFY
					// With ref, the constructor receives the form's m_Hddinfo field itself, so an
					// assignment to that parameter inside the constructor replaces the field on
					// this form.
					decodeclass = new ATATestSequence.IdentifyCheck(ref m_Hddinfo);
					break;
				case 0xF0C0://ATA_FALABDATA
					decodeclass = new ATATestSequence.FALABRequest(ref m_Hddinfo);
					break;
				case 0xF060://ATA_CHEADAMP_DISPLAY
					decodeclass = new ATATestSequence.CHeadAmp(ref m_Hddinfo);
					break;
				case 0xF040://ATA_CHECKDEFECTMAP
					decodeclass = new ATATestSequence.CheckDefectMapTest(m_Hddinfo);
					break;
				case 0xF010://ATA_READWRITEINIT
					decodeclass = new ATATestSequence.ATAReadWriteTest(m_Hddinfo);
					break;
				case 0xF004://ATA_CZONEINFORMATION
					decodeclass = new ATATestSequence.CZoneInformation();
					break;
				case 0xF022://ATA_SMARTRTNSTS
					decodeclass = new ATATestSequence.SMARTRTNSTS(m_Hddinfo);
					break;
				case 0xF020://ATA_SMARTRDATTRI
					decodeclass = new ATATestSequence.SMARTRDATTRI(m_Hddinfo);
					break;
				case 0xF024:
				case 0xF025://ATA_SMARTRDERRLOG
					decodeclass = new ATATestSequence.SMARTRDERRLOG(m_Hddinfo);
					break;
				case 0xF050://ATA_MINERVASERVOCHECK
					decodeclass = new ATATestSequence.ServoCheck(m_Hddinfo);
					break;
				case 0xF021://ATA_SMARTRDLOGSEC
					decodeclass = new ATATestSequence.SMARTRDLOGSEC(m_Hddinfo);
					break;
				case 0xF026://ATA_SMARTSHORTTEST
					decodeclass = new ATATestSequence.SMARTSHORTTEST();
					break;
				case 0xF028://ATA_SMARTLONGTEST
					decodeclass = new ATATestSequence.SMARTLONGTEST(m_Hddinfo);
					break;
				case 0xF080://CATA_FORMATUSERAREA
					decodeclass = new ATATestSequence.FormatUserArea();
					break;
				case 0xF027://ATA_DRIVESELFTESTLOGCLEAR
					decodeclass = new ATATestSequence.DriveSelfTestLogClear();
					break;
				case 0xF041://ATA_CKECKDEFECTMAPWITHREPAIR
					decodeclass = new ATATestSequence.CheckDefectMapWithRepairTest();
					break;
				case 0xF042://ATA_CKECKDEFECTMAPWITHREPAIR
					decodeclass = new ATATestSequence.CheckDefectMapWithRHERepair();
					break;
				case 0xF081://ATA_FORMATUSERAREAWITHREPAIR
					decodeclass = new ATATestSequence.FormatUserArea();
					break;
				case 0xF0A0://ATA_FIRMWAREUPDATE
					decodeclass = new ATATestSequence.CFirmwareUpdate();
					break;
				case 0xF0B0://ATA_CHECKREASSIGNERRORLOG
					decodeclass = new ATATestSequence.CheckReassignErrorLog(ref m_Hddinfo);
					break;
				case 0xF0D0://ATA_RESETSMART
					decodeclass = new ATATestSequence.SMARTAttriLogClear(ref m_Hddinfo);
					break;
				case 0xF0E0://ATA_CLEARSMARTLOG
					decodeclass = new ATATestSequence.SMARTLogClear(ref m_Hddinfo);
					break;
				case 0xF0F0://ATA_SPINDOWN_UP
					decodeclass = new ATATestSequence.SpinDownUpTest();
					break;
				case 0xF0F1://CATA_EVVENIADUMP
					decodeclass = new ATATestSequence.EvveniaDump();
					break;
				case 0xF0F2://ATA_RESETSETFEATURE
					decodeclass = new ATATestSequence.SetFeaturesTest();
					break;
				case 0xF0F3://ATA_SETVENDORFEATURE
					decodeclass = new ATATestSequence.SetVendorFeatureTest();
					break;
				case 0xF032://CATA_CHECKEVENTLOG
					decodeclass = new ATATestSequence.CheckEventLogTest();
					break;
				case 0xF043://ATA_CHECKDEFECTMAPREASSIGNENTRY
					decodeclass = new ATATestSequence.CheckDefectMapReassignEntryTest();
					break;
				case 0xF0F4://ATA_TUNING_ACOUSTICS
					decodeclass = new ATATestSequence.ATATests();
					break;
				case 0xF0F5://ATA_CLOSETSMARTERRLOG
					decodeclass = new ATATestSequence.ATASwitchSMARTErrorLogging(ref m_Hddinfo);
					break;
				case 0xF061://ATA_CKECHEADBER
					decodeclass = new ATATestSequence.CheckHeadBER();
					break;
				case 0xF0F6://ATA_CHECKDEFECTMAPENTRYCOUNT
					decodeclass = new ATATestSequence.CheckDefectMapEntryCount();
					break;
				case 0xF0F7://ATA_CHECKTEMPERATURE
					decodeclass = new ATATestSequence.CheckTemperatureTest();
					break;
				case 0xF0F8://ATA_CHECKDINGSCAN
					decodeclass = new ATATestSequence.CheckDingTest();
					break;
				case 0xF0F9://ATA_CHECKSTR
					decodeclass = new ATATestSequence.CheckSustainedTransferRate();
					break;
				case 0xF0FA://AUTHENTICATE_SECURITY
					// This is the only case that creates its object from the
					// ATABrilanixTestSequence namespace, not ATATestSequence.
					decodeclass = new ATABrilanixTestSequence.AuthenticationSecurity();
					break;
				case 0xF0FB://ATA_DUMPLBA_NFF
					decodeclass = new ATATestSequence.DumpLBA_NFF();
					break;
				case 0xF0A1://ATA_CHANGEMAXLBA
					decodeclass = new ATATestSequence.ChangeMAXLBA();
					break;
				case 0xF044://ATA_CHECKEVENTANDRDM
					decodeclass = new ATATestSequence.CheckEventandRDM();
					break;
				case 0xF0A2://ATA_USERAREAREAD
					decodeclass = new ATATestSequence.WriteBinayImage();
					break;
				case 0xF0A3://ATA_SECURITY_SETPASSWORD
					decodeclass = new ATATestSequence.SecuritySetPasswordExecute();
					break;
				case 0xF0A4://ATA_SECURITY_DISABLE
					decodeclass = new ATATestSequence.SecurityDisablePasswordExecute();
					break;
				case 0xF0A5://ATA_SECURITY_ERASE
					decodeclass = new ATATestSequence.SecurityErase();
					break;
				case 0xF0FD://ATA_CHECKFEATURING
					decodeclass = new ATATestSequence.CheckFeaturing();
					break;
				case 0xF00A://ATA_PREPARETESTQUENCE
					decodeclass = new ATATestSequence.ATAPrepareTestSequence();
					break;
				case 0xF045://ATA_CHECKUNRECOVERABLELBA
					decodeclass = new ATATestSequence.CheckUnrecoverableLBA();
					break;
				case 0xF046://ATA_CLEARTARGETLBA
					decodeclass = new ATATestSequence.ClearTargetLBA();
					break;
				case 0xF047://ATA_BUFFERFILLVERIFYWRITE
					decodeclass = new ATATestSequence.CheckBufferFillVerifyWithWrite();
					break;
				case 0xF048://ATA_READWRITEDMATEST
					decodeclass = new ATATestSequence.ReadWriteDMATest();
					break;
				case 0xF300:
					decodeclass = new ATATestSequence.TelreraScreening();
					break;
				case 0xF301://Apple INDY Simulation command
					decodeclass = new ATATestSequence.AppleINDYSimulation();
					break;
				case 0xF302://SMART Screening command
					decodeclass = new ATATestSequence.SMARTScreening();
					break;
				case 0xF201://SCSI_INQUIRY
					// The cases from here on build SCSITestSequence classes for codes in the
					// 0xF2xx range. The 0xF070 case and the HDDTestSequence.ResultCheck case for
					// 0xF090 are mixed in among them.
					decodeclass = new SCSITestSequence.InquiryCheck(ref m_Hddinfo);
					break;
				case 0xF202://SCSI_MODESENSE
					decodeclass = new SCSITestSequence.ModeSenseDump();
					break;
				case 0xF252://SCSI_SSBLOG
					decodeclass = new SCSITestSequence.SCSISSBLogTest(m_Hddinfo);
					break;
				case 0xF220://SCSI_SMARTDATA
					decodeclass = new SCSITestSequence.SCSISMARTData(m_Hddinfo);
					break;
				case 0xF260://SCSI_DEFECTLIST
					decodeclass = new SCSITestSequence.SCSIDefectData();
					break;
				case 0xF240://SCSI_CHECKREASSIGNERRORLOG
					decodeclass = new SCSITestSequence.SCSILogSenseTest(m_Hddinfo);
					break;
				case 0xF230://SCSI_CHECKFAULTLOG
					decodeclass = new SCSITestSequence.SCSICheckSelfTestLog(m_Hddinfo);
					break;
				case 0xF231://SCSI_DRIVESELFTEST
					decodeclass = new SCSITestSequence.SCSIDriveSelfTest(m_Hddinfo);
					break;
				case 0xF210://SCSI_WRITEREAD
					decodeclass = new SCSITestSequence.SCSIReadWriteTest();
					break;
				case 0xF070://SCSI_SCRATCHCHECK 
					decodeclass = new SCSITestSequence.SCSIScratchCheck();
					break;
				case 0xF090://RESULT_CHECK
					decodeclass = new HDDTestSequence.ResultCheck();
					break;
				case 0xF280:
					decodeclass = new SCSITestSequence.SCSIHeadAmp(m_Hddinfo);
					break;
				case 0xF270:
					decodeclass = new SCSITestSequence.SCSIServoCheck();
					break;
				case 0xF290:
					decodeclass = new SCSITestSequence.SCSIWriteAbortCheck();
					break;
				case 0xF2A0:
					decodeclass = new SCSITestSequence.SCSIFormatUnit();
					break;
				case 0xF2B0:
					decodeclass = new SCSITestSequence.SCSIFirmwareUpdate();
					break;
				
				case 0xF2D0:
					decodeclass = new SCSITestSequence.SCSISeqReadLongSpc();
					break;
					case 0xF2E0:
					decodeclass = new SCSITestSequence.SCSISpinDownUpTest();
					break;
				default:
					// The null lets callers detect an unsupported code without an exception.
					decodeclass = null;
					break;
			}
			return decodeclass;
		}

		/// <summary>
		/// Returns the first stored result whose m_uiOrigCode equals uiOrigCode. If none matches,
		/// or the list is empty, the fresh HDDTests created here is returned, not null.
		/// </summary>
		public HDDTestSequence.HDDTests GetDecodeResult(UInt32 uiOrigCode, ref ArrayList alDecodeResults)
		{
			HDDTestSequence.HDDTests decodeclass = new HDDTestSequence.HDDTests();
			for (int i = 0; i < alDecodeResults.Count; i++)
			{
				// The explicit cast throws InvalidCastException if any entry in the list is not an
				// HDDTests, so the list must hold only decoder results.
				HDDTestSequence.HDDTests item = (HDDTestSequence.HDDTests)alDecodeResults[i];
				if (uiOrigCode == item.m_uiOrigCode)
				{
					decodeclass = item;
					break;
				}
			}
			return decodeclass;
		}

		/// <summary>
		/// Rebuilds listDumpLog from the decoded results. A result adds a label only when its code
		/// is one of the six handled below and the matching buffer is present and non-empty. Labels
		/// appear in list order, and within each result in the fixed order of the checks. The
		/// method also sets blATICDump, blSQZRDump, blTFCFADump, blBGMSDump and blATILDump to true
		/// when their entries are added. Nothing here sets them back to false, so a flag set on an
		/// earlier call stays set.
		/// </summary>
		public void BinaryListAddListBox(ref ArrayList alDecodeResults)
		{
			// The list is cleared first, so calling this again shows only the current results
			// rather than adding to earlier entries.
			listDumpLog.Items.Clear();

			HDDTestSequence.HDDTests decodeclass;
			for (int iCount = 0; iCount < alDecodeResults.Count; iCount++)
			{
				decodeclass = (HDDTestSequence.HDDTests)alDecodeResults[iCount];
				System.Array bList;
				// Each case casts to a concrete class, so the entry's m_uiOrigCode must match the
				// type GetDecodeBinObject created for that code, or the cast throws. Only 0xF025
				// is handled for SMARTRDERRLOG, so an entry stored under 0xF024 adds no labels.
				switch (decodeclass.m_uiOrigCode)
				{
					case 0xF050://ATA_MINERVASERVOCHECK
						bList = ((ServoCheck)decodeclass).HealthRecordRawData;
						// A null buffer and a zero-length buffer are both skipped, so a label
						// appears only when there is data behind it.
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("HealthRecord");
						break;
					case 0xF060://ATA_CHEADAMP_DISPLAY
						bList = ((CHeadAmp)decodeclass).bAMPRawData;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("AMPRaw");
						bList = ((CHeadAmp)decodeclass).bHeadAsymRawData;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("HeadAsy");
						bList = ((CHeadAmp)decodeclass).bBERRawData;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("BERRaw");
						break;
					case 0xF040://ATA_CHECKDEFECTMAP
						bList = ((CheckDefectMapTest)decodeclass).bRDMRawBuffer;
						if (bList != null && bList.Length != 0)
						{
							listDumpLog.Items.Add("RDMT");

						}
						break;
					case 0xF020://ATA_SMARTRDATTRI
						bList = ((SMARTRDATTRI)decodeclass).PersistentRawBuf;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("PersistenRawData");
						bList = ((SMARTRDATTRI)decodeclass).SeekErrLogBuf;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("SeekErrorLog");
						bList = ((SMARTRDATTRI)decodeclass).VendorAttributeBuf;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("VendorAttribute");
						bList = ((SMARTRDATTRI)decodeclass).NomalAttributeBuf;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("GenericAttribute");
						bList = ((SMARTRDATTRI)decodeclass).VendorThresholdsBuf;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("VendorThresholds");
						bList = ((SMARTRDATTRI)decodeclass).NomalThresholdsBuf;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("GenericThresholds");
						bList = ((SMARTRDATTRI)decodeclass).ATIHeaderTableBuf;
						// Both if statements must hold: the buffer must be non-empty and
						// m_SecurityLevel must be 10 or more. Example: with level 5 and a
						// non-empty ATIHeaderTableBuf, no label is added and blATICDump keeps its
						// previous value.
						if (bList != null && bList.Length != 0)
							if (m_SecurityLevel >= 10)
							{
								listDumpLog.Items.Add("ATI_RefreshTable");
								blATICDump = true;
							}
						bList = ((SMARTRDATTRI)decodeclass).SQZTableBuf;
						// Unlike the ATI, channel, TFCFA and BGM entries, the SQZ entry and its
						// blSQZRDump flag need no security level.
						if (bList != null && bList.Length != 0)
						{
							listDumpLog.Items.Add("SQZ_RefreshTable");
							blSQZRDump = true;
						}
						bList = ((SMARTRDATTRI)decodeclass).bCHNLBuf;
						// ChannelTable, TFCFA Summary and TFCFA Usage are gated by security level
						// like the others but set no dump flag. Among the TFCFA entries, only
						// TFCFA Detail sets blTFCFADump.
						if (bList != null && bList.Length != 0)
							if (m_SecurityLevel >= 10)
							{
								listDumpLog.Items.Add("ChannelTable");
							}
						bList = ((SMARTRDATTRI)decodeclass).bTFCFASumBuf;
						if (bList != null && bList.Length != 0)
							if (m_SecurityLevel >= 10)
							{
								listDumpLog.Items.Add("TFCFA Summary");
							}
						bList = ((SMARTRDATTRI)decodeclass).bTFCFAUsageBuf;
						if (bList != null && bList.Length != 0)
							if (m_SecurityLevel >= 10)
							{
								listDumpLog.Items.Add("TFCFA Usage");
							}
						bList = ((SMARTRDATTRI)decodeclass).bTFCFABuf;
						if (bList != null && bList.Length != 0)
							if (m_SecurityLevel >= 10)
							{
								listDumpLog.Items.Add("TFCFA Detail");
								blTFCFADump = true;
							}
						bList = ((SMARTRDATTRI)decodeclass).BGMTableBuf;
						// Here the two conditions are written as nested braced blocks, but the
						// effect matches the braceless form above: the buffer must be non-empty
						// and the level must be 10 or more.
						if (bList != null && bList.Length != 0)
						{
							if (m_SecurityLevel >= 10)
							{
								listDumpLog.Items.Add("BGMScanLog");
								blBGMSDump = true;
							}
						}
						break;
					case 0xF025://ATA_SMARTRDERRLOG
						bList = ((SMARTRDERRLOG)decodeclass).Buf_DMP1;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("DMP1");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_DMP2;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("DMP2");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_DMP3;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("DMP3");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_DMP4;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("DMP4");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_DMP5;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("DMP5");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_DMP6;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("DMP6");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_DMPP;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("DMPP");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_SDM1;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("SDM1");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_SDM2;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("SDM2");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_SDM3;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("SDM3");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_SDM4;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("SDM4");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_SDM5;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("SDM5");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_SDM6;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("SDM6");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_SVLG;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("SVLG");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_EVTRAW;
						// The label EVLG is shown for the Buf_EVTRAW buffer, so the label text
						// does not follow the field name here.
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("EVLG");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_DDD0;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("DDD0");
						bList = ((SMARTRDERRLOG)decodeclass).Buf_bATIL;
						// Of the error-log buffers, only ATIL is gated by security level and sets
						// a flag (blATILDump). The other labels in this case appear at any level.
						if (bList != null && bList.Length != 0)
							if (m_SecurityLevel >= 10)
							{
								listDumpLog.Items.Add("ATIL");
								blATILDump = true;
							}
						break;
					case 0xF021://ATA_SMARTRDLOGSEC
						bList = ((SMARTRDLOGSEC)decodeclass).Buf_MBR0;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("MBR");
						break;
					case 0xF00A://ATA_PREPARETESTQUENCE
						// An ATAPrepareTestSequence result can add up to three labels: EEP-ROM,
						// DIAG_SUM and DIAG, each only if its own buffer has data.
						bList = ((ATAPrepareTestSequence)decodeclass).bEEPROMDump;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("EEP-ROM");

						bList = ((ATAPrepareTestSequence)decodeclass).bDIAGSector;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("DIAG_SUM");

						bList = ((ATAPrepareTestSequence)decodeclass).bLatestEventDIAGSector;
						if (bList != null && bList.Length != 0)
							listDumpLog.Items.Add("DIAG");
						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Looks up the byte image for strKeyword in the given results through GetBinaryImage, then
		/// formats it with a DumpForm. The returned StringBuilder is new and holds only that one
		/// dump.
		/// </summary>
		public StringBuilder GetBinaryImageLog(string strKeyword, ref ArrayList alDecodeResults)
		{
			StringBuilder sbReadWriteDMADump = new StringBuilder();

			// The DumpForm is built with fixed arguments and used only to format the dump text for
			// this call.
			NorteVex.DumpForms.DumpForm deDump_T = new DumpForms.DumpForm(0, 0, 10);
			byte[] bList = GetBinaryImage(strKeyword, ref alDecodeResults);
			// GetDump512 receives the bytes returned by GetBinaryImage unchanged, with 0 as its
			// second argument, and its text is the only content appended.
			sbReadWriteDMADump.Append(deDump_T.GetDump512(bList, 0));

			return sbReadWriteDMADump;
		}
	}
}
