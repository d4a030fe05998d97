/*
 * Runs diagnostic operations on a hard drive reached through the SCSI path and returns the results
 * as log text, or opens a window. Each public method builds one or more command objects from the
 * shared AspiIO and PortInfo, issues them, and turns the status, buffers or sense data into
 * formatted text. m_Hddinfo is shared by all methods: it supplies the MaxLBA bound, the model and
 * serial used in window titles, and the ProductType that selects product-specific branches. Failed
 * commands are reported the same way throughout: a "Status:" line with the hex code and its AspiIO
 * message, often followed by hex dumps of the sense area and the CDB.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Windows.Forms;

// User defined
using SelviNor;

using NorteVex.Common;
using NorteVex.SCSICommands;
using NorteVex.DumpForms;
using NorteVex.SCSITestSequence;

using NorteVex.BitFlipForms;

namespace NorteVex.GUI
{
    /// <summary>
    /// Every method reads the three fields set by the constructor without checking them for null,
    /// so the constructor's arguments must be usable before any call.
    /// </summary>
    public class SCSIUtility : HDDUtility
    {
        /// <summary>The Qualenix product types (HDDInfoStruct.ProductType); QUALENIX2 is the SJ project.</summary>
        public static class DRATATIA_PRODUCT
        {
            /// <summary>
            /// Compared against m_Hddinfo.ProductType in GetHeadAmpLog, GetServoParameter,
            /// GetServoRawData and FirmwareDownload; any other product value falls through to the
            /// default or empty path in each of them.
            /// </summary>
            public const int QUALENIX1 = 3;
            public const int QUALENIX2 = 5;
        }

        #region 変
        /// <summary>
        /// Supplies MaxLBA for the LBA range checks and ModelName/SerialNo for dump window titles.
        /// GetIdentify passes it by ref to the page 80h inquiry, and ShowBitFlip assigns its
        /// ziData.
        /// </summary>
        private HDDInfoStruct		m_Hddinfo;
        private AspiIO			m_aiTest;
        private PortInfo			m_piSCSI;
        /// <summary>
        /// Replaced with a new DumpForm by GetIdentify, ReadSctData and the new-window path of
        /// GetModePageDump, so the field refers only to the form from the latest of those calls.
        /// </summary>
        private DumpForm			m_frmDump;
		#endregion

        /// <summary>
        /// Stores the references as given and issues no command, so the drive is first contacted by
        /// whichever method is called next.
        /// </summary>
        public SCSIUtility(AspiIO aiTest, PortInfo piSCSI, HDDInfoStruct Hdd_info)
        {
            this.m_Hddinfo	= Hdd_info;
            this.m_aiTest	= aiTest;
            this.m_piSCSI	= piSCSI;
        }

        /// <summary>
        /// Builds the identify report as a chain: standard inquiry, page 80h, capacity,
        /// vendor-unique inquiry, then page 83h. Each stage runs only if the stage before it
        /// returned SSI_NOERR. A failure at the standard inquiry or page 80h stage returns only
        /// that status line.
        /// </summary>
        public override string GetIdentify(bool chkDumpNewWindow)
        {
            #region 変

			string strTempText	= "";
            string	msg, msg1;

			int		status	= 0;

			DriveInquiry	  DrvInq;
			DriveCapacity	  DrvCap;

            SRB32_MC_GDEVBlock srb1;
			#endregion

			#region Standard Iq
			DrvInq		   = new DriveInquiry(m_aiTest, m_piSCSI);
			DrvCap		   = new DriveCapacity(m_aiTest, m_piSCSI);
			srb1		   = new SRB32_MC_GDEVBlock();
			// Adapter id comes from uiBaseAddr and target id from uiDevCtrlAddr, the same mapping
			// the command classes use when they fill their own SRBs.
			srb1.SRB_HaId  = (byte)m_piSCSI.uiBaseAddr;
			srb1.SRB_Target= (byte)m_piSCSI.uiDevCtrlAddr;

			if ((status = DrvInq.GetInquiryStandard()) == ASStatus.SSI_NOERR)
			{
				m_frmDump	= new DumpForm(50, 50, 0);

				#region Preset表示
				msg  = "\r\n";
				msg += "----------------------------------------------------------------------------\r\n";
				msg += "  Inquiry : 00 h\r\n";
				msg += "----------------------------------------------------------------------------\r\n";

				// Each dump is taken right after its inquiry, because the next inquiry call on
				// DrvInq refills the m_byBuff field that is read here.
				msg += m_frmDump.GetDump512(DrvInq.m_byBuff , 0);

				if ((status = DrvInq.GetInquiryPage80H(ref m_Hddinfo)) == ASStatus.SSI_NOERR)
				{
					msg1  = "----------------------------------------------------------------------------\r\n";
					msg1 += "  Inquiry : 80 h\r\n";
					msg1 += "----------------------------------------------------------------------------\r\n";

					msg1 += m_frmDump.GetDump512(DrvInq.m_byBuff , 0);

					// These fields are read from DrvInq after the page 80h call has succeeded.
					strTempText+="      Preseted by............" + DrvInq.bufMaker + "\r\n";
					strTempText+="      ModelName.............." + DrvInq.bufModelName + "\r\n";
					strTempText+="      FW No.................." + DrvInq.bufFWNo + "\r\n";
					strTempText+="      Serial No.............." + DrvInq.bufSerialNo + "\r\n";
					strTempText+="      PCB No................." + DrvInq.bufPCBNo + "\r\n";

					#region Max LBA, Block Length

					if ((status = DrvCap.GetDriveCapacity()) == ASStatus.SSI_NOERR)
					{
                        strTempText += "      Max LBA................" + DrvCap.ulMaxLBA.ToString() + "\r\n";
                        strTempText += "      Block Length..........." + DrvCap.ulBlockLen.ToString() + "\r\n";
                        // The inquiry dumps are moved in front of the field list here. On success
                        // the order is the standard dump, the 80h dump, the fields, then the
                        // vendor-unique dump appended below.
                        strTempText = msg + msg1 + "\r\n" + strTempText;


						if ((status = DrvInq.GetVUInquiryStandard()) == ASStatus.SSI_NOERR)
						{
						    msg  = "\r\n";
							msg += "----------------------------------------------------------------------------\r\n";
							msg += "  Inquiry : 00 h (V.U.)\r\n";
							msg += "----------------------------------------------------------------------------\r\n";

							msg += m_frmDump.GetDump512(DrvInq.m_byBuff , 0);

							strTempText += msg;
						}
                    } // DrvCap.GetDriveCapacity
					else
					{
						// A capacity failure replaces the dumps and field text gathered so far
						// with this single status line. The page 83h section below is still
						// appended after it.
						strTempText = "   Status:" + status.ToString("X2") + " - " + m_aiTest.GetAspiSCode2Message((byte)status) + "\r\n";
					}
					#endregion

                    strTempText += "\r\n";

					#region Page 83
					strTempText += "----------------------------------------------------------------------------\r\n";
					strTempText += "  Inquiry : 83 h\r\n";
					strTempText += "----------------------------------------------------------------------------\r\n";
					// Its status is not examined, and the buffer is dumped either way.
					DrvInq.GetInquiry(0x83, 1, 0);
					strTempText += m_frmDump.GetDump512(DrvInq.m_byBuff , 0);
					#endregion
				} // DrvInq.GetInquiryPage80H
				else
				{
					strTempText = "   Status:" + status.ToString("X2") + " - " + m_aiTest.GetAspiSCode2Message((byte)status) + "\r\n";
				}
				#endregion
			} // DrvInq.GetInquiryStandard
			else
			{
				// The status is shown as two hex digits and cast to byte for the message lookup;
				// for example, status 4 prints "   Status:04 - " followed by the text from
				// GetAspiSCode2Message.
				strTempText = "   Status:" + status.ToString("X2") + " - " + m_aiTest.GetAspiSCode2Message((byte)status) + "\r\n";
			}
			#endregion

			return strTempText;
        }

        /// <summary>
        /// Get the sector data from the specified LBA
        /// </summary>
        /// <param name="strLBA">LBA(numerical string)</param>
        public override string GetReadSctData(string strLBA, bool chkDumpNewWindow, int SecurityLevel, bool blhex)
        {
            ulong		ul_LBA	= 0;
            string		strTemp	= "";
            bool		blnFlg	= false;


            //  Check character is digital or not
            if (blhex == true)
            {
                if (CheckStringDegitHEX(strLBA, 15) == ASStatus.SSI_NOERR)	//15 Outof 16 digit
                {
                    // Base 16 is used because the digit check has already accepted the string as
                    // hex; "FF" gives 255.
                    ul_LBA	= Convert.ToUInt64(strLBA , 16);
                    blnFlg	= true;
                }
            }
            else
            {
                if (CheckStringDegit(strLBA, 15) == ASStatus.SSI_NOERR)		//15 Outof 16 digit
                {
                    ul_LBA	= (ulong)Convert.ToDecimal(strLBA);
                    blnFlg	= true;
                }
            }

            if (blnFlg == true)
            {
                // Check address of LBA is correct or not
                if (ul_LBA <= m_Hddinfo.MaxLBA)
                {
                    strTemp = ReadSctData(ul_LBA, chkDumpNewWindow);
                }
                else
                {
                    strTemp = "Illegal address in LBA.\r\n";
                }
            }
            else
            {
                strTemp = "Invalid character in LBA.\r\n";
            }

            return strTemp;
        }

        /// <summary>
        /// Get the sector data
        /// </summary>
        /// <returns>Logging string</returns>
        public string ReadSctData(ulong ulLBA, bool chkDumpNewWindow)
        {
            #region Var

         	string strData1	= "ERROR : ";

            int status		= 0;

            #endregion

			ReadSectors ReadSct = new ReadSectors(m_aiTest, m_piSCSI);
			m_frmDump			= new DumpForm(50, 50, 0);

            #region Issue ReadSectors command

            if ((status = ReadSct.IssueCommand(ulLBA, 1)) == ASStatus.SSI_NOERR)
            {
                strData1 = m_frmDump.GetDump512(ReadSct.m_byBuff , 0);

                // In new-window mode the dump goes to the form and "" is returned, so the caller's
                // log gets no text for a successful read.
                if (chkDumpNewWindow == true)
                {
                    m_frmDump.Text  = "Data Dump ";
                    m_frmDump.Text += "[Model: " + m_Hddinfo.ModelName;
                    m_frmDump.Text += " SN: " + m_Hddinfo.SerialNo + "]";

                    m_frmDump.Show();
                    m_frmDump.ShowDump512(ReadSct.m_byBuff);

                    strData1 = "";
                }
                else
                {
                    strData1 = GetDump512(ReadSct.m_byBuff) + "\r\n";
                }
            }
            else
            {
                // On failure the text is the status line followed by dumps of the sense area and
                // the CDB, each formatted by GetDump512 below.
                strData1 = "   Status:" + status.ToString("X2") + " - " + m_aiTest.GetAspiSCode2Message((byte)status) + "\r\n";
                strData1 += GetDump512(ReadSct.m_SenseArea) + "\r\n";
                strData1 += GetDump512(ReadSct.m_CDBByte) + "\r\n";
            }
            #endregion

            return strData1;
        }

		/// <summary>
		/// Issues a one-block WriteSectors at ulLBA with no range check. Success returns a fixed
		/// message with no trailing newline; failure returns status, sense and CDB dumps.
		/// </summary>
		public string WriteData(ulong ulLBA)
		{
			#region Var

			byte[] buffer  = new byte[512];
			string strData1= "ERROR : ";

			int status	= 0;
			int i;
			#endregion


			#region Buffer default writing data
			//-----------------------------------------
			//Buffer writing default
			for(i=0; i<buffer.Length; i++)
			{
				buffer[i] = 0xFF;
			}
			#endregion

			#region Issue WriteSectors command
			WriteSectors WriteSct = new WriteSectors(m_aiTest, m_piSCSI);

			if ((status = WriteSct.IssueCommand(ulLBA, 1)) == ASStatus.SSI_NOERR)
			{
				#region Status process

				strData1 = "Write command successfull";

				#endregion
			}
			else
			{
				strData1 = "   Status:" + status.ToString("X2") + " - " + m_aiTest.GetAspiSCode2Message((byte)status) + "\r\n";
				strData1 += GetDump512(WriteSct.m_SenseArea) + "\r\n";
				strData1 += GetDump512(WriteSct.m_CDBByte) + "\r\n";
			}
			#endregion

			return strData1;
		}

        /// <summary>
        /// Accepts only decimal text. It returns "" when the digit check fails or the LBA exceeds
        /// MaxLBA; because WriteLong always returns text, "" means the request was rejected.
        /// </summary>
        public override string IssueWriteLong(string strLBA)
        {
            if (CheckStringDegit(strLBA, 15) == ASStatus.SSI_NOERR)
            {
                ulong LBA = Convert.ToUInt64(strLBA , 10);

                // Check address of LBA is correct or not
                if (LBA <= m_Hddinfo.MaxLBA)
                {
                    return WriteLong(LBA);
                }
            }

            return "";
        }

		/// <summary>
		/// Issues WriteLong for one block at ulLBA and reports success or failure in the same style
		/// as WriteData.
		/// </summary>
		public string WriteLong(ulong ulLBA)
		{
			#region Var

			int status=0;

			string strData1	= "ERROR : ";

			#endregion

			#region Issue WriteLong command

			WriteLong Write_L = new WriteLong(m_aiTest, m_piSCSI);

			if ((status = Write_L.IssueCommand(ulLBA, 1)) == ASStatus.SSI_NOERR)
			{
				#region Status process

				strData1 = "Write Long command successfull";
				#endregion
			}
			else
			{
				strData1 = "   Status:" + status.ToString("X2") + " - " + m_aiTest.GetAspiSCode2Message((byte)status) + "\r\n";
				strData1 += GetDump512(Write_L.m_SenseArea) + "\r\n";
				strData1 += GetDump512(Write_L.m_CDBByte) + "\r\n";
			}
			#endregion

			return strData1;
		}

		#region Other Auxiliar subroutines

		/// <summary>
		/// Formats any length of buffer, not just 512 bytes, as rows of 16. Each row has a
		/// six-digit hex offset, "h : ", the bytes as two hex digits each, two spaces, then the
		/// ASCII column. The second row, for example, starts "000010h : ". An empty array returns
		/// ""; a null array throws.
		/// </summary>
		public string GetDump512(byte[] btBuffer)
		{
			#region Var
			int iMaxLen, i;
			int iCount		= 0;
			string strReturn= "";
			string strTemp	= "";
			uint ii;
			ulong mm;
			#endregion

			iMaxLen = btBuffer.GetUpperBound(0);
			for (i = 0 ; i <= iMaxLen; i++ )
			{
				#region Address
				//Address
				if ((i%16) == 0)
				{
					//Increment Address
					mm = ((ulong)iCount << 4);
					// The offset is the row counter shifted left by 4, so row 2 prints 000020.
					strReturn += mm.ToString("X6");
					strReturn += "h : ";
					iCount ++;
				}
				#endregion

                #region Data Contain
                //Data contain
                ii = btBuffer[i];
				strReturn += ii.ToString("X2");
				strReturn += " ";
				#endregion

                #region Data Contain2
                //Data contain
                if (((i+1) % 16) == 0)
				{
					strReturn += "  ";
					// The 16 bytes of the row just written are the ones from i-15 through i.
					strReturn += GetASCIIStr(btBuffer, i-15, i);
					strTemp   += strReturn;
					strTemp   += "\r\n";
					strReturn  = "";
				}
                #endregion
            }

			// After the loop, i equals the buffer length. A partial last row is flushed here with
			// two trailing spaces and no ASCII column.
			if ((i % 16) != 0)
			{
				strReturn += "  ";
				strTemp   += strReturn;
				strTemp   += "\r\n";
				strReturn  = "";
			}

			return strTemp;
		}

		/// <summary>
		/// Bounds are inclusive. Bytes from 32 to 126 are added as characters; every other byte is
		/// shown as '.'.
		/// </summary>
		private string GetASCIIStr(byte[] buffer , int st , int ed)
		{
			int i;
			string strReturn = "";

			for (i = st ; i <= ed ; i++ )
			{
				if ((buffer[i] >= 32)&&(buffer[i] <= 126))
				{
					strReturn += Convert.ToChar(buffer[i]);
				}
				else
				{
					strReturn += ".";
				}
			}

			return strReturn;
		}

		#endregion


        /// <summary>
        /// Get an address of a primary/secondary defect
        /// </summary>
        /// <param name="btDefectType">0-->Primary , 1-->Secondary</param>
        /// <param name="strDefLimit">maximun numver of defect to be shown</param>
        public override string GetDefectMapLog(byte btDefectType, string strDefLimit)
        {
            string					strLog;

            int status=0;

            int iLimit=0;

            // An empty limit, or one with 10 or more characters, becomes 0. Shorter non-numeric
            // text also becomes 0.
            if (strDefLimit != null && strDefLimit != "")
            {
                // At most 9 characters are parsed, so the largest accepted value, 999999999, still
                // fits in an int. Negative text such as "-5" parses and is passed to SetLimit as
                // it is.
                if (strDefLimit.Length < 10)
                {
                    if (!int.TryParse(strDefLimit, out iLimit))
                    {
                        iLimit = 0;
                    }
                }
                else
                {
                    iLimit = 0;
                }
            }
            else
            {
                iLimit = 0;
            }

            SCSIDefectData Def = new SCSIDefectData(m_aiTest, m_piSCSI, m_Hddinfo);
            // The limit is set before GetDefectData runs. The resulting status is then given to
            // Def's own formatter, which produces the text for both success and failure.
            Def.SetLimit(iLimit);

            status = Def.GetDefectData(btDefectType);

            #region Display
            strLog = Def.GetDefectMapLog(status);
            #endregion

            return strLog;
        }



        /// <summary>
        /// Get zone information
        /// </summary>
        public override string GetZoneInfo()
        {
            string strLog;
            int status;

            ZoneInfo znInfo	= new ZoneInfo();

            // Receive zone information from HDD
            CZoneInformation ZnInfo = new CZoneInformation(m_aiTest, m_piSCSI, m_Hddinfo);

            status = ZnInfo.GetZoneInformation(ref znInfo);

            if (status == ASStatus.SSI_NOERR)
            {
                strLog = ZnInfo.GetZoneInfoLog(ref znInfo);
            }
            else
            {
                strLog = "   Status:" + status.ToString("X2") + " - " + m_aiTest.GetAspiSCode2Message((byte)status) + "\r\n";
                strLog += GetDump512(ZnInfo.m_SenseArea) + "\r\n";
                strLog += GetDump512(ZnInfo.m_CDBByte) + "\r\n";
            }

			// Cleared only after the log text has been built from it; this runs on both the
			// success and failure paths.
			znInfo.Clear();

            return strLog;
        }


        /// <summary>
        /// Get SMART ReturnStatus
        /// </summary>
        public override string SmartReturnStatus()
        {
            string strData1 = "";
            int status		= 0;

            SCSILogSenseTest Log = new SCSILogSenseTest(m_aiTest, m_piSCSI, m_Hddinfo);

            // The status goes to GetLogSenseTestLog, which writes the text for both the success
            // and failure outcomes.
            status = Log.GetLogSenseTestData();

            strData1 = Log.GetLogSenseTestLog(status);

            return strData1;

        }

        /// <summary>
        /// Get SMART Attribute
        /// </summary>
        public override string SmartReadAttribute()
        {
            string strData1 = "";
            int status		= 0;

            SCSISMARTData mart = new SCSISMARTData(m_aiTest, m_piSCSI, m_Hddinfo);
            // As the sequence runs the step: SetParameters builds the CSV list the SJ reader fills.
            mart.SetParameters(new TestConditionStruct());

            // The status is handed to GetSMARTLogText, so failures are also reported through that
            // formatter rather than here.
            status		= mart.CheckSMARTReadAttribute();

            strData1	= mart.GetSMARTLogText(status);

            return strData1;
        }

        /// <summary>
        /// The head amplitude is always read, but text is produced only for QUALENIX1 and QUALENIX2. Other
        /// products return "".
        /// </summary>
        public override string GetHeadAmpLog()
        {
            #region Var
            
			string strData1 = "";

            #endregion

			SCSIHeadAmp HdAmp = new SCSIHeadAmp(m_aiTest, m_piSCSI, m_Hddinfo);

			// Receive head amplitude from HDD

			HdAmp.GetHeadAmp();

			#region Display
			switch (m_Hddinfo.ProductType)
			{
				case DRATATIA_PRODUCT.QUALENIX1:
				case DRATATIA_PRODUCT.QUALENIX2:
					strData1 = "\r\n";
					strData1 += "    -------------------------------------\r\n";
					strData1 += "      Head Amplitude\r\n";
					strData1 += "    -------------------------------------\r\n";
					strData1 += "        HD    MFG      Current    (%)\r\n";

					// Writes one row per head for m_iNumHeads rows: head number, initial (MFG)
					// amplitude, current amplitude, and the percentage from m_dHdAmpPer with one
					// decimal place.
					for (int i = 0 ; i < HdAmp.m_iNumHeads ; i++)
					{
						strData1 += "        ";
						strData1 += String.Format("{0,2:#0}",i) +  "    ";
						// An initial value of 0 is treated as having no MFG reference: the MFG and
						// percent columns show "-", and only the current amplitude is printed.
						if (HdAmp.m_iHdAmpIni[i] != 0)
						{
                            strData1 += String.Format("{0,3:##0}", HdAmp.m_iHdAmpIni[i]) + "        ";
							strData1 += String.Format("{0,3:##0}", HdAmp.m_iHdAmp[i]) + "    ";
							strData1 += String.Format("{0,5:##0.0}", HdAmp.m_dHdAmpPer[i]);
						}
						else
						{
							strData1 += " -         ";
                            strData1 += String.Format("{0,3:##0}", HdAmp.m_iHdAmp[i]) + "    ";
							strData1 += "   - ";
						}
						strData1 += "\r\n";
					}
					break;
				default:
					break;
			}

			#endregion

			return strData1;

        }

        /// <summary>
        /// Check Status
        /// </summary>
		public override string CheckStatus(bool bChkAlt, ref uint uiStatus, ref Color colStatus)
		{
			int uiTarget, status=0;
			string temp;

			// Create SCSI command
			TestUnitReady tu = new TestUnitReady(m_aiTest, m_piSCSI);
			status = tu.IssueCommand();

			uiTarget = tu.m_TargetStatus;

			temp = status.ToString("X2");

			if (uiTarget == 0)
			{
				colStatus = Color.Blue;
			}
			else
			{
				colStatus = Color.Red;
			}

			return temp;
		}

//=========================================================================================
		public override string ServoCheckLog(ushort usCyl, byte byHead, int iMode)
		{
			string str;
			int iStatus=0;

			SCSIServoCheck Serv = new SCSIServoCheck(m_aiTest, m_piSCSI, m_Hddinfo);

			// The status from GetServoData is passed to GetServoCheckLog, which formats the text
			// for either outcome.
			iStatus	= Serv.GetServoData();

			str		= Serv.GetServoCheckLog(iStatus);

			return str;
		}

		/// <summary>
		/// Get drive specific servo parameter
		/// </summary>
		public override int GetServoParameter(ref uint uiNumOfSector, ref uint uiRPM)
		{
			if (m_Hddinfo.ProductType == DRATATIA_PRODUCT.QUALENIX1)
			{
				uiRPM			= 10025;
				uiNumOfSector	= 238;
			}
			else if (m_Hddinfo.ProductType == DRATATIA_PRODUCT.QUALENIX2)//SJ project
			{
				SCSISJServoCheck ioCtl = new SCSISJServoCheck(m_aiTest, m_piSCSI, m_Hddinfo);

				ioCtl.GetValueDrvParameter();
				uiRPM			= ioCtl.Rpm;
				uiNumOfSector	= ioCtl.NumOfSec;
			}

			return 0;
		}
		
		/// <summary>
		/// For QUALENIX2, the list holds pairs in order: PES (ushort), then position (int), one pair per
		/// sample. For QUALENIX1, the command's own layout is used. Other products get an empty list.
		/// </summary>
		public override ArrayList GetServoRawData(byte bHead, uint uiCylinder, uint uiNumOfSmp)
		{
			int i;
			int iStatus=0;

			ArrayList alist = new ArrayList();

			#region Get ServoData

			if (m_Hddinfo.ProductType == DRATATIA_PRODUCT.QUALENIX1)
			{
				SCSIQualenixServoCheck Serv = new SCSIQualenixServoCheck(m_aiTest, m_piSCSI, m_Hddinfo);
				// For QUALENIX1 the command fills alist directly.
				iStatus = Serv.GetServoData(ref alist);
			}
			else if (m_Hddinfo.ProductType == DRATATIA_PRODUCT.QUALENIX2) //SJ project
			{
				ushort[] usArrPes;
				int[]    iArrPos;

				usArrPes=new ushort[0];
				iArrPos =new int[0];

				SCSISJServoCheck Serv = new SCSISJServoCheck(m_aiTest, m_piSCSI, m_Hddinfo);
				// The sample count is handed over through the NumOfSmp property rather than as an
				// argument of GetServoData.
				Serv.NumOfSmp	= uiNumOfSmp;
				iStatus			= Serv.GetServoData(bHead, uiCylinder, ref usArrPes, ref iArrPos);

				// Values are interleaved, and iArrPos is indexed with usArrPes's length, so both
				// arrays are expected to be the same length. Two samples give [pes0, pos0, pes1,
				// pos1]. Arrays left empty give an empty list.
				for (i = 0; i < usArrPes.Length; i++)   
				{
					alist.Add(usArrPes[i]);
					alist.Add(iArrPos[i]);
				}
			}

			#endregion

			return alist;
		}

		/// <summary>
		/// Show servo window
		/// </summary>
		/// <param name="form">
		///   The owner Win32 window that owns this form.
		///   current form (this).
		/// </param>
		/// <param name="SecurityLevel">Security authority level (OFF=0/MFG=1/Customer=2)</param>
		public override string ShowServo(System.Windows.Forms.IWin32Window form, int SecurityLevel)
		{
			Servo_Analyzer.ServoForm frmServo = new Servo_Analyzer.ServoForm();
			frmServo = new Servo_Analyzer.ServoForm(m_aiTest, m_piSCSI, m_Hddinfo, SecurityLevel);
			// ShowDialog is modal, so this call returns "" only after the servo window is closed.
			frmServo.ShowDialog(form);
			return "";
		}

		#region Read Error log.
		/// <summary>
		/// Get HDD Error Log Information
		/// </summary>
		/// <returns>Error log</returns>
		public override StringBuilder ReadErrorLog()
		{
			#region Var
			int iStatus=0;
			#endregion

			#region  Receive Error log Information

		    SCSISSBLogTest ErrLog = new SCSISSBLogTest(m_aiTest, m_piSCSI, m_Hddinfo);

		    iStatus = ErrLog.GetSSBLogData();

            StringBuilder sbstr = new StringBuilder();
		    // The status goes to GetSSBLogText, which appends the log, or the failure, to sbstr;
		    // the StringBuilder is returned even when the read failed.
		    ErrLog.GetSSBLogText(iStatus , ref sbstr);

            return sbstr;
		    #endregion
		}
		#endregion


        #region Read SMART Details
        /// <summary>
        /// Get SMART Details
        /// </summary>
        /// <returns>SMART Details</returns>
        public override string SmartReadLogSector()
        {
            string strData1 = "";
            int status		= 0;

            SCSICheckSelfTestLog Log = new SCSICheckSelfTestLog(m_aiTest, m_piSCSI, m_Hddinfo);

            // GetSelfTestResultText receives the status and produces the text for both outcomes.
            status	= Log.GetSelfTestResult();

            strData1 = Log.GetSelfTestResultText(status);

            return strData1;
        }
        #endregion



        /// <summary>
        /// Reads zone information first, then the defect list only if the zone read succeeded.
        /// chsList is replaced only when both succeed; otherwise the caller's list is left alone.
        /// Returns the status of the last command that ran.
        /// </summary>
        public override int GetPlotData(ref ArrayList chsList, ref ZoneInfo znInfo, byte btDefType)
        {
            int status;
            
            CZoneInformation CChk	= new CZoneInformation(m_aiTest, m_piSCSI, m_Hddinfo);
            SCSIDefectData   Def	= new SCSIDefectData(m_aiTest, m_piSCSI, m_Hddinfo);
            
            status = CChk.GetZoneInformation(ref znInfo);

            if (status == ASStatus.SSI_NOERR)
            {
                status = Def.GetDefectData(btDefType);

                if (status == ASStatus.SSI_NOERR)
                {
                    chsList = Def.m_DefectList;
                }
            }

            return status;
        }

        /// <summary>
        /// Get Mode Page
        /// </summary>
        public override string GetModePageDump(byte byMdPage, byte byMdCtrl, bool chkDumpNewWindow)
        {
            string strTemp;

            ModeSense md = new ModeSense(m_aiTest , m_piSCSI);
            // Sends the page and control bytes from the caller with a fixed third argument of
            // 0xFF.
            if (md.IssueCommand(byMdPage , byMdCtrl , 0xFF) == ASStatus.SSI_NOERR)
            {
                if (chkDumpNewWindow == true)
                {
                    m_frmDump	= new DumpForm(50, 50, 0);

                    m_frmDump.Text  = "Data Dump ";
                    m_frmDump.Text += "[Model: " + m_Hddinfo.ModelName;
                    m_frmDump.Text += " SN: " + m_Hddinfo.SerialNo + "]";

                    m_frmDump.Show();
                    m_frmDump.ShowDump512(md.m_byBuff);

                    strTemp = "";
                }
                else
                {
                    strTemp  = "\r\n";
                    strTemp += "----------------------------------------------------------------------------\r\n";
                    strTemp += "  Mode Page : " + byMdPage.ToString("X2") + " h\r\n";
                    strTemp += "----------------------------------------------------------------------------\r\n";
                    strTemp += GetDump512(md.m_byBuff);
                }
            }
            else
            {
                // On failure the CDB is dumped before the sense area, which is the reverse of the
                // order used in the other methods.
                strTemp  = "Command Failure.\r\n";
                strTemp += GetDump512(md.m_CDBByte);
                strTemp += "\r\n";
                strTemp += GetDump512(md.m_SenseArea);
                strTemp += "\r\n";
            }

            return strTemp;
        }

		/// <summary>
		/// Item selects the command whose sense data is shown: 1 StartUnit, 2 TestUnitReady, 3
		/// FormatUnit, 4 a one-block read of LBA 0, 5 StopUnit. Command status is ignored. Any
		/// other Item formats the 32 zero bytes of the initial array.
		/// </summary>
		public override string GetSenceCode(byte Item)
		{
			string strTemp;
			byte[] sense = new Byte[32];

			switch (Item)
			{
				case 1:
					StartUnit fu = new StartUnit(m_aiTest, m_piSCSI);
					fu.IssueCommand();
					sense = fu.m_SenseArea;
					break;
				case 2:
					TestUnitReady tu = new TestUnitReady(m_aiTest, m_piSCSI);
					tu.IssueCommand();
					sense = tu.m_SenseArea;
					break;
				case 3:
					FormatUnit summary = new FormatUnit(m_aiTest, m_piSCSI);
					summary.IssueCommand();
					sense = summary.m_SenseArea;
					break;
				case 4:
					ReadSectors read = new ReadSectors(m_aiTest, m_piSCSI);
					read.IssueCommand((ulong)0, 1);
					sense = read.m_SenseArea;
					break;
				case 5:
					StopUnit Stp = new StopUnit(m_aiTest, m_piSCSI);
					Stp.IssueCommand();
					sense = Stp.m_SenseArea;
					break;
			}

			strTemp = MakeResult(sense);

			return strTemp;
		}

		/// <summary>
		/// Writes up to 32 bytes, 16 per line, under a fixed header, with no newline after the last
		/// byte. An 18-byte sense area, for example, gives one full line and a second line holding
		/// 2 bytes.
		/// </summary>
		private string MakeResult(byte[] bBuf)
		{
			string strReturn = "SCSI Sence Code\r\n";

			strReturn += "    2     4     6     8     A     C     D     F \r\n";
			strReturn += "------------------------------------------------\r\n";

			for (int i = 0; i < bBuf.Length; i++)
			{
				if (i >= 32)
				{
					break;
				}
				if ((i != 0) && ((i % 16) == 0))
				{
					strReturn += "\r\n";
				}

				strReturn += bBuf[i].ToString("X2");
				strReturn += " ";
			}

			return strReturn;
		}

		/// <summary>
		/// Demand operation of the head to HDD
		/// (TARGET STATUS : Satisfactory)
		/// </summary>
		public override int StartUnit()
		{
			StartUnit starttyp = new StartUnit(m_aiTest, m_piSCSI);
			return starttyp.IssueCommand();
		}

		/// <summary>
		/// Demand operation of the retraction position to HDD
		/// (TARGET STATUS : Not Ready)
		/// </summary>
		public override int StopUnit()
		{
			StopUnit stoptyp = new StopUnit(m_aiTest, m_piSCSI);
			return stoptyp.IssueCommand();
		}

		public override string GetRsvAreaMaping()
		{
			// Not use

			return "";
		}

		public override string GetRsvAreaMapingEXT()
		{
			// Not use

			return "";
		}

		public override string ClearSelfTestLog()
		{
			// Not use

			return "";
		}

		public override string SetMaxAddrExt(ulong ulLba , bool SetMax)
		{
			// Not use

			return "";
		}

		public override string FirmwareDownload(string strPath)
		{
			string strLog = "";

			double dValue;
			dValue = 0;

			#region Download


			// Download runs only for the two Qualenix product types; other products get the "not
			// supported" line.
			if ((m_Hddinfo.ProductType == DRATATIA_PRODUCT.QUALENIX1)
                ||(m_Hddinfo.ProductType == DRATATIA_PRODUCT.QUALENIX2))
			{
				ScsiFirmWareDownLoad DnLoad = new ScsiFirmWareDownLoad(m_aiTest, m_piSCSI, m_Hddinfo);

				// The log text comes back through strLog by ref and is returned as it is.
				DnLoad.DownLoad(ref strLog , ref dValue , strPath);
			}
			else
			{
				strLog += "      This product is not supported on MicrocodeChange utility!\r\n";
			}
			#endregion

			return strLog;
		}

		public override int ModeChange(byte mode)
		{
			// Not use
            return 0;
		}

		/// <summary>
		/// Issues StartUnit but returns 0 whatever the command status is; StartUnit() returns the
		/// real status.
		/// </summary>
		public override int SpinUp()
		{
			int status;
			StartUnit starttyp = new StartUnit(m_aiTest, m_piSCSI);
			status = starttyp.IssueCommand();
			return 0;
		}

		/// <summary>
		/// Issues StopUnit but returns 0 whatever the command status is; StopUnit() returns the
		/// real status.
		/// </summary>
		public override int SpinDown()
		{
			int status;
			StopUnit stoptyp = new StopUnit(m_aiTest, m_piSCSI);
			status = stoptyp.IssueCommand();
			return 0;
		}

		/// <summary>
		/// Resets ziData, then reads zone information into CZChk.m_ziData. On success that data is
		/// copied to m_Hddinfo and the form is opened with true. On failure the form gets false and
		/// ziData stays the new empty ZoneInfo. The dialog is modal.
		/// </summary>
		public override string ShowBitFlip(System.Windows.Forms.IWin32Window form, int iRestrict)
		{
			int status=0;

			m_Hddinfo.ziData = new ZoneInfo();

			#region Receive Zone information from HDD
			CZoneInformation CZChk = new CZoneInformation(m_aiTest, m_piSCSI, m_Hddinfo);
			status = CZChk.GetZoneInformation(ref CZChk.m_ziData);
			#endregion

			if (status == ASStatus.SSI_NOERR)
			{
				m_Hddinfo.ziData = CZChk.m_ziData;
				BitFlipForm frmBit = new BitFlipForm(m_aiTest, m_piSCSI, m_Hddinfo, true , iRestrict);
				frmBit.ShowDialog(form);
			}
			else
			{
				BitFlipForm frmBit = new BitFlipForm(m_aiTest, m_piSCSI, m_Hddinfo, false , iRestrict);
				frmBit.ShowDialog(form);
			}

			return "";
		}
    }
}
