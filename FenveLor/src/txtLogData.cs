/*
 * Turns one DrvData drive record into text for four paired outputs and one standalone report: a
 * raw comma-separated dump, a wide failure-analysis CSV, a short CSV with its own column set, a
 * fixed-width summary table, and the framed per-drive report built by serial_log. Each header
 * method returns the first line of its output, and the matching line method returns one row per
 * drive. A caller therefore writes the header once and then one line per record, and the column
 * positions in each line must stay in step with its header. The class keeps no state of its own.
 * The only outside state it reads is the edition and error-detail settings held as static fields
 * of HiUtilityMainForm1, which decide which error text is shown. Every returned string ends with
 * CRLF.
 */
using System;

namespace FenveLor
{
    /// <summary>
    /// Has no fields, so one instance can build any number of rows and reports. Each method works
    /// only from its DrvData argument and, in two places, from the static settings of
    /// HiUtilityMainForm1.
    /// </summary>
    public class txtLogData
    {
        //************************
        // Constructor
        //************************
        public txtLogData()
        {
        }

        /// <summary>
        /// Returns the column line for line_drvdata's rows. It holds 35 names, ending with rsvd,
        /// and line_drvdata writes 35 values in the same positions, putting sCIdat in the rsvd
        /// position.
        /// </summary>
        public string header_drvdata()
        {
            string strText = "";

            strText = "sModelid,sSn,sCsn,sModel,sCAdat,sCBdat,sCCdat,sCDdat,sCEdat,sCFdat,sFaildate,sWeek,sVIerr,ulvistatus,scmbC1,scmbC2,scmbC3,scmbC4,scmbC5,sNRerr,sErrFAL1,sErrOAT,sErrFAL1N,sDatetime,sComment,sCPN,sPrev,sLsn,sPN,sDPN,sMFGDate,sISN,sUserName,sLogsn,rsvd\r\n";

            return strText;
        }

        /// <summary>
        /// Builds one raw row for header_drvdata. The fifth column depends on where the drive
        /// failed: a FIELD failure writes the end-user name (scmbEUN), and any other case writes
        /// the failing station (sCAdat). line_csv makes the same choice for Fail_Station, and
        /// serial_log shows it as End User Name or Failling Station.
        /// </summary>
        public string line_drvdata(DrvData drv)
        {
            string strText = "";
            string strFailLc = "";

            // The comparison is exact and case-sensitive, so only the value FIELD selects the
            // end-user name. Any other value, including empty or null, falls through to sCAdat.
            if (drv.scmbC5 == "FIELD")
            {
                strFailLc = drv.scmbEUN;
            }
            else
            {
                strFailLc = drv.sCAdat;
            }

            // Values are joined with bare commas, and ulvistatus is turned into text by
            // Convert.ToString. The comma before the closing CRLF adds one empty field after the
            // 35 named positions.
            strText = drv.sModelid + "," + drv.sSn + "," + drv.sCsn + "," + drv.sModel + ","
                    + strFailLc + "," + drv.sCBdat + "," + drv.sCCdat + "," + drv.sCDdat + "," + drv.sCGdat + "," +
                drv.sCFdat + ","
                    + drv.sFaildate + "," + drv.sWeek + "," + drv.sVIerr + "," +
                System.Convert.ToString(drv.ulvistatus) + "," + drv.scmbC1 + "," + drv.scmbC2
                    + "," + drv.scmbC3 + "," + drv.scmbC4 + "," + drv.scmbC5 + "," + drv.sNRerr + "," +
                drv.sErrFAL1 + "," + drv.sErrOAT
                    + "," + drv.sErrFAL1N + "," + drv.sDatetime + "," + drv.sComment + "," +
                drv.sCPN + "," + drv.sPrev + ","
                    + drv.sLsn + "," + drv.sPN + "," + drv.sDPN + "," + drv.sMFGdate + "," +
                drv.sISN + "," + drv.sUserName
                    + "," + drv.sLogsn + "," + drv.sCIdat + ",\r\n";

            return strText;
        }

        //******************************************
        //  get header_csv
        //******************************************
        public string header_csv()
        {
            string strText = "";

            // Column names for line_csv, in the order line_csv writes them. The block from POH
            // through WABT_MostID holds 189 names: 23 from POH to DST_LBA, 18 from RHE to
            // HeadAMP_MFG, 60 for ten heads with six values each, 16 each for the RHE, RRE, WHE
            // and WRE groups, and 6 each for SKE, ECC, DAM and WABT. That total of 189 is the loop
            // bound in line_csv, so adding or removing a name in this block shifts every later
            // column unless the bound changes with it.
            strText = "CustLoc,Location,LineNo,CustomerPN,LabelSN,DrivePartNumber,CustomerSN,ProductName,ModelName,Custm_Trk_No," +
                        "Fail Date,Fail Week,Fail_Station,Customer_Error_Description,Customer_Error_Symptom,L1ErrCd,L1ErrCdDes,FWIntRev,RAM,MFGDt,POH," +
                        "LoadHour,SpinHour,PowerCycle,StartStop,LoadUnload,LdRet,PWRet,EMUnld,Torq,Push,CRC,GS,TempH,TempL,SMTARTID,SMART_Current,SMART_Worst,DST,DST_STAT,DST_SEG,DST_POH,DST_LBA," +
                        "RHE,RRE,WHE,WRE,NOSEEK,ECC,DAM,LBAERR,CRC_RD,CRC_WR,WFLT,WABT,GSENS,OVERRUN,WSSM,CHAN,HeadAMP_Current,HeadAMP_MFG," +
                        "H0RRO,H0NRRO,H0STB,H0DS,H0FFTHz,H0FFTPES,H1RRO,H1NRRO,H1STB,H1DS,H1FFTHz,H1FFTPES,H2RRO,H2NRRO,H2STB,H2DS,H2FFTHz,H2FFTPES,H3RRO,H3NRRO,H3STB,H3DS,H3FFTHz,H3FFTPES," +
                        "H4RRO,H4NRRO,H4STB,H4DS,H4FFTHz,H4FFTPES,H5RRO,H5NRRO,H5STB,H5DS,H5FFTHz,H5FFTPES,H6RRO,H6NRRO,H6STB,H6DS,H6FFTHz,H6FFTPES,H7RRO,H7NRRO,H7STB,H7DS,H7FFTHz,H7FFTPES,H8RRO,H8NRRO,H8STB,H8DS,H8FFTHz,H8FFTPES,H9RRO,H9NRRO,H9STB,H9DS,H9FFTHz,H9FFTPES," +
                        "RHETotal,RHE_MostOD,RHE_OD,RHE_MD,RHE_ID,RHE_MostID,RHE_HD0,RHE_HD1,RHE_HD2,RHE_HD3,RHE_HD4,RHE_HD5,RHE_HD6,RHE_HD7,RHE_HD8,RHE_HD9," +
                        "RRETotal,RRE_MostOD,RRE_OD,RRE_MD,RRE_ID,RRE_MostID,RRE_HD0,RRE_HD1,RRE_HD2,RRE_HD3,RRE_HD4,RRE_HD5,RRE_HD6,RRE_HD7,RRE_HD8,RRE_HD9," +
                        "WHETotal,WHE_MostOD,WHE_OD,WHE_MD,WHE_ID,WHE_MostID,WHE_HD0,WHE_HD1,WHE_HD2,WHE_HD3,WHE_HD4,WHE_HD5,WHE_HD6,WHE_HD7,WHE_HD8,WHE_HD9," +
                        "WRETotal,WRE_MostOD,WRE_OD,WRE_MD,WRE_ID,WRE_MostID,WRE_HD0,WRE_HD1,WRE_HD2,WRE_HD3,WRE_HD4,WRE_HD5,WRE_HD6,WRE_HD7,WRE_HD8,WRE_HD9,SKETotal,SKE_MostOD,SKE_OD,SKE_MD,SKE_ID,SKE_MostID," +
                        "ECCTotal,ECC_MostOD,ECC_OD,ECC_MD,ECC_ID,ECC_MostID,DAMTotal,DAM_MostOD,DAM_OD,DAM_MD,DAM_ID,DAM_MostID,WABTTotal,WABT_MostOD,WABT_OD,WABT_MD,WABT_ID,WABT_MostID," +
                        "Test date,Operator," + "Customer,Country,City,CustSystem,VIFail,VIFailArea,DNRCode,PORTNo,Login_Ver,VelviBex_Ver,Opt_Seq,Opt_ErrCd,L1ErrList,ReadWrite_Commands_Count,ReadWrite_Sectors_Count,Temperature_Distribution_Every_1_hour,Custm_Trk_No2,AsymMFG,AsymCUR,BERCnt,FFSCount,SrvMesResult,CAN_RDM,RHE_RDM,RRE_RDM,WHE_RDM,WRE_RDM,ATI Rewrite count,LastErrLog,Ave_Temp,Latest_dFH\r\n";

            return strText;
        }

        /// <summary>
        /// Returns the 22 column names for line_GoogleCsv. That method fills 12 of them: SN,
        /// DrivePartNumber, ModelName, MFGDate, Error code, Disposition, Test date, Test_Station,
        /// VelviBex_ver, Login_Ver, Country and City. The other ten stay empty.
        /// </summary>
        public string Googleheader_csv()
        {
            string strText = "";

            strText = "SN,DrivePartNumber,ModelName,F/W Version,MFGDate,Error code,Disposition,Sequence Name,Test date,Test_Station,POH,PowerCycle,StartStop,TempH,TempL,SMART Trip Attribute,Num of reallocated sectors,Num of candidate,VelviBex_ver,Login_Ver,Country,City\r\n";

            return strText;
        }

        /// <summary>
        /// Builds one row for header_csv. It writes the first 20 columns, CustLoc through MFGDt,
        /// from the drive record. It then writes 189 empty columns for POH through WABT_MostID,
        /// followed by the customer and tool columns from Test date on.
        /// </summary>
        public string line_csv(DrvData drv)
        {
            string strText = "";
            int i;
            // A new converter is made on each call and used for the three date columns: Fail Date,
            // MFGDt and Test date.
            ChangeDateForm cDateF = new ChangeDateForm();

            string strFailLc = "";

            // Same FIELD rule as in line_drvdata: the Fail_Station column gets the end-user name
            // for field failures and the failing station otherwise.
            if (drv.scmbC5 == "FIELD")
            {
                strFailLc = drv.scmbEUN;
            }
            else
            {
                strFailLc = drv.sCAdat;
            }

            // Mapping by header: scmbC2 is CustLoc, scmbC5 is Location, sCBdat is LineNo, sCPN is
            // CustomerPN, sLsn is LabelSN, sCsn is CustomerSN, sPN is ProductName, sCGdat is
            // Custm_Trk_No, sCDdat is Customer_Error_Description and sComment is
            // Customer_Error_Symptom. L1ErrCd gets sL1ErrCode with a literal H appended. The ",,,"
            // closes L1ErrCdDes and leaves FWIntRev and RAM empty. The comma after MFGDt closes
            // that field, so the next character starts POH.
            strText = strText + drv.scmbC2 + "," + drv.scmbC5 + "," + drv.sCBdat + "," +
                        drv.sCPN + "," + drv.sLsn + "," + drv.sDPN + "," + drv.sCsn + "," + drv.sPN + "," + drv.sModel + "," + drv.sCGdat +
                        "," + cDateF.yyyymmdd(drv.sFaildate) + "," + drv.sWeek + "," + strFailLc + "," + drv.sCDdat + "," + drv.sComment
                        + "," + drv.sL1ErrCode + "H," + drv.sL1ErrDcrp + ",,," + cDateF.yyyymmdd(drv.sMFGdate) + ",";

            // Each comma closes one empty field. So 189 passes leave POH through WABT_MostID blank
            // and stop exactly where Test date begins; this count must equal the number of header
            // names in that block.
            for (i = 0; i < 189; i++)
            {
                strText = strText + ",";
            }

            // Fills the columns from "Test date" onward in header order. The ",," leaves PORTNo
            // empty. The seven commas after the VelviBex version skip Opt_Seq through
            // Temperature_Distribution_Every_1_hour, so sCIdat lands under Custm_Trk_No2. The
            // commas at the end leave the remaining trailing columns empty.
            strText = strText + "" + cDateF.yyyymmdd(drv.sDatetime) + "," + drv.sUserName + "," + drv.scmbC1 +
                ","
                        + drv.scmbC3 + "," + drv.scmbC4 + "," + drv.sCCdat + "," + drv.sVIerr + "," +
                System.Convert.ToString(drv.ulvistatus) + "," + drv.sNRerr + ",," + drv.sPrev + "," +
                            drv.sVelviBexVer + ",,,,,,,"
                        + drv.sCIdat + ",,,,,,,,,,,\r\n";

            return strText;
        }

        /// <summary>
        /// Builds the framed per-drive test report. Each framed line is sized to a fixed width, so
        /// any change to a literal, pad width or field length can make the right-hand border stop
        /// lining up. sVelviBexVer, sPrev, sSenseCode and sDisposition are dereferenced here, so they
        /// must not be null.
        /// </summary>
        public string serial_log(DrvData drv)
        {
            string strText = "";

            strText = strText + "    +----------------------------------------------------------------+\r\n";
            strText = strText + "    |   VelviBex - Draviria HDD Diagnostic Test                         |\r\n";
            // PadRight pads but never cuts. A version shorter than 8 characters is filled to
            // exactly 8; for example, a 5-character VelviBex version gets 3 spaces. A longer
            // version is kept whole and pushes the closing bar to the right.
            strText = strText + "    |                                          Ver." +
                drv.sVelviBexVer.PadRight(8, ' ') + "+" + drv.sPrev.PadRight(8, ' ') + " |\r\n";
            strText = strText + "    |          (C) 2004-2011 Draviria Global Storage Technologies     |\r\n";
            strText = strText + "    +----------------------------------------------------------------+\r\n";

            // standard D error code & desc
            if (HiUtilityMainForm1.sEdition == "S" && HiUtilityMainForm1.sSTDErrDetail == "TRUE" &&
                            drv.sErrSTDCode != "")
            {
                // This box appears only when three things hold: the S edition, sSTDErrDetail set
                // to TRUE, and a non-empty standard error code. Both settings are exact,
                // case-sensitive string matches against static fields of HiUtilityMainForm1.
                string sErrCode, sDscr;
                // For a string argument, the 000 format part has no effect and only the -3
                // alignment applies. A shorter code is padded on the right to 3 characters, so
                // "12" becomes "12 ". A longer code is kept whole, which moves the star that
                // closes its row.
                sErrCode = string.Format("{0,-3:000}", drv.sErrSTDCode);
                // Same rule with width 43. The description is padded to 43 characters so that the
                // following star closes the row, but a longer text is not cut and runs past it.
                sDscr = string.Format("{0,-43:0}", drv.sErrSTDDscr);

                strText = strText + "    ******************************************************************\r\n";
                strText = strText + "    * << VelviBex Result >> " +
                            "                                           *\r\n";
                strText = strText + "    * VelviBex ErrCode    : " + sErrCode +
                            "                                       *\r\n";
                strText = strText + "    * VelviBex Description: " + sDscr + "*\r\n";
                strText = strText + "    ******************************************************************\r\n";
            }


            strText = strText + "\r\n";
            strText = strText + "    +----------------------------------------------------------------+\r\n";
            strText = strText + "    |                       DRIVE INFORMATION                        |\r\n";
            strText = strText + "    +----------------------------------------------------------------+\r\n";
            // Values in the information sections are appended after fixed labels with no padding
            // or cutting. Their length therefore never affects the boxed header rows; only the
            // bordered rows depend on field widths.
            strText = strText + "     Serial Number   :  " + drv.sSn + "\r\n";
            strText = strText + "     MFG ID          :  " + drv.sModelid + "\r\n";
            strText = strText + "     Model           :  " + drv.sModel + "\r\n";
            strText = strText + "     Part Number     :  " + drv.sDPN + "\r\n";
            strText = strText + "     MFG Date        :  " + drv.sMFGdate + "\r\n";
            // Firmware revision, maximum LBA and power-on hours are not taken from the record; the
            // literal UNKNOWN is written for each.
            strText = strText + "     Firmware Rev.   :  " + "UNKNOWN" + "\r\n";
            strText = strText + "     Current Max.LBA :  " + "UNKNOWN" + "\r\n";
            strText = strText + "     Power-On Hours  :  " + "UNKNOWN" + "\r\n";
            strText = strText + "     Test Date       :  " + drv.sDatetime + "\r\n";

            strText = strText + "\r\n";

            strText = strText + "    +----------------------------------------------------------------+\r\n";
            strText = strText + "    |                     CUSTOMER INFORMATION                       |\r\n";
            strText = strText + "    +----------------------------------------------------------------+\r\n";
            // The customer line prints scmbC1 with scmbC2 in brackets. The city line prints scmbC4
            // before scmbC3, while line_csv and line_GoogleCsv put scmbC3 under Country and scmbC4
            // under City.
            strText = strText + "     Customer [Customer ODM]    :  " + drv.scmbC1 + "  [" + drv.scmbC2 + "]\r\n";
            strText = strText + "     Customer City, Country     :  " + drv.scmbC4 + ",  " + drv.scmbC3 + "\r\n";
            strText = strText + "     Customer S/N               :  " + drv.sCsn + "\r\n";
            strText = strText + "     Failed at                  :  " + drv.scmbC5 + "\r\n";
            strText = strText + "     Fail Date                  :  " + drv.sFaildate + "\r\n";
            strText = strText + "     Fail Week                  :  " + drv.sWeek + "\r\n";

            // The FIELD choice decides both rows. For a field failure, sCBdat is labelled as the
            // DOA answer. Otherwise the same sCBdat is labelled as the line number, matching the
            // LineNo column of line_csv.
            if (drv.scmbC5 == "FIELD")
            {
                strText = strText + "     End User Name              :  " + drv.scmbEUN + "\r\n";
                strText = strText + "     DOA or not                 :  " + drv.sCBdat + "\r\n";
            }
            else
            {
                strText = strText + "     Failling Station           :  " + drv.sCAdat + "\r\n";
                strText = strText + "     Failling Line No.          :  " + drv.sCBdat + "\r\n";
            }

            strText = strText + "     Customer System            :  " + drv.sCCdat + "\r\n";
            strText = strText + "     Customer Error Symptom     :  " + drv.sComment + "\r\n";
            strText = strText + "     Customer Error Description :  " + drv.sCDdat + "\r\n";
            strText = strText + "     VelviBex User Name           :  " + drv.sUserName + "\r\n";
            strText = strText + "     Customer Tracking No.      :  " + drv.sCGdat + "\r\n";
            strText = strText + "     Customer Tracking No.2     :  " + drv.sCIdat + "\r\n";
            strText = strText + "\r\n";

            strText = strText + "    +----------------------------------------------------------------+\r\n";
            strText = strText + "    |                       INSPECTION RESULT                        |\r\n";
            strText = strText + "    +----------------------------------------------------------------+\r\n";
            // Visual and not-ready results are printed as stored, even when empty, so items [1]
            // and [2] always appear; only item [3] is optional.
            strText = strText + "    [1] Visual Inspection\r\n";
            strText = strText + "           " + drv.sVIerr + "\r\n";
            strText = strText + "\r\n";
            strText = strText + "    [2] Drive Not Ready Inspection\r\n";
            strText = strText + "           " + drv.sNRerr + "\r\n";
            strText = strText + "\r\n";

            // The sense-code block is added only for a non-empty sSenseCode. Without one, the
            // report goes straight from the Drive Not Ready result to the disposition box.
            if (drv.sSenseCode != "")
            {
                strText = strText + "\r\n";
                strText = strText + "    [3] Sense Code (Enterprise Only)\r\n";
                // The code is shown upper-cased on an 11-space indent. The decoded text below uses
                // a 9-space indent because each description in the switch starts with two spaces,
                // so both lines begin in the same column. Two-line descriptions continue on an
                // 11-space indent as well.
                strText = strText + "           " + drv.sSenseCode.ToUpper() + "\r\n";
                strText = strText + "         " + DecodeSenseToDescription(drv.sSenseCode) + "\r\n";
                strText = strText + "\r\n";
            }

            strText = strText + "    +----------------------------------------------------------------+\r\n";
            strText = strText + "    |                         DISPOSITION                            |\r\n";
            strText = strText + "    +----------------------------------------------------------------+\r\n";
            strText = strText + "        ********************************************************\r\n";
            // The row is a star, a 13-space lead, the disposition padded to 41, and a closing
            // star: 1 + 13 + 41 + 1 = 56 characters, sized to the star rows around it. A
            // disposition of up to 41 characters keeps the closing star in place; a longer one
            // pushes it out.
            strText = strText + "        *             " + drv.sDisposition.PadRight(41, ' ') + "*\r\n";
            strText = strText + "        ********************************************************\r\n";
            strText = strText + "\r\n";
            // sProblem is printed under the box in every edition. The S-edition switch to
            // sSTDProblem used in line_smry_log does not apply here.
            strText = strText + "                     " + drv.sProblem + "\r\n";
            strText = strText + "\r\n";
            return strText;
        }

        /// <summary>
        /// Maps a hexadecimal sense-code string to a short text for serial_log. The string is
        /// parsed in base 16 into a 16-bit value, so "141b", "141B" and "0x141B" all give 0x141B
        /// and select "Servo: Recovered No seek complete". Text that is not hexadecimal, or is
        /// above FFFF, makes Convert throw; that is caught and reported as Invalid Sense Code. A
        /// parsed value with no case gets the default text.
        /// </summary>
        private string DecodeSenseToDescription(string sSenseCode)
        {
            string sDescription = "Invalid Sense Code";

            UInt16 iSenseCode = 0;

            try
            {
                // Convert throws for text that is not a base-16 number or whose value does not fit
                // in 16 bits. Any exception type it raises goes to the catch below.
                iSenseCode = Convert.ToUInt16(sSenseCode, 16);
            }
            catch (Exception)
            {
                // This text is returned without the two-space lead that the switch texts carry. In
                // serial_log it therefore sits two columns left of where a decoded description
                // would start.
                return "Invalid Sense Code";
            }

            // Continuation indent for the two-line descriptions, the same eleven spaces that
            // serial_log puts before the sense-code line. The second line of such a description
            // therefore starts under the code.
            string blanklines = "           ";

            // The switch works on the parsed number, so letter case and leading zeros in the input
            // do not matter: "0141B" and "141b" both reach case 0x141B. Each case is a single
            // value, and some values share the same text.
            switch (iSenseCode)
            {
                case 0x141B:
                    sDescription = "  Servo: Recovered No seek complete ";
                    break;

                case 0x141D:
                    sDescription = "  Servo: Recovered Seek timeout ";
                    break;

                case 0x141F:
                    sDescription = "  Servo: Recovered Seek error ";
                    break;

                case 0x142B:
                    sDescription = "  Servo: Recovered RRO Calibration timeout ";
                    break;

                case 0x1733:
                    sDescription = "  Recovered read/write abort ";
                    break;

                case 0x1737:
                    sDescription = "  Recovered post write abort ";
                    break;

                case 0x1739:
                    sDescription = "  Recovered Post PES check write abort ";
                    break;

                case 0x17E0:
                    sDescription = "  Servo Recovered read/write abort estimator error ";
                    break;

                case 0x17E2:
                    sDescription = "  Servo Recovered read/write abort predictor error ";
                    break;

                case 0x17E4:
                    sDescription = "  Servo Recovered read/write abort PES error ";
                    break;

                case 0x17E6:
                    sDescription = "  Servo Recovered read/write abort seek start error ";
                    break;

                case 0x17E8:
                    sDescription = "  Servo Recovered read/write abort PES reset error ";
                    break;

                case 0x17EA:
                    sDescription = "  Servo Recovered read/write abort abort WCS other error ";
                    break;

                case 0x17EC:
                    sDescription = "  Servo Recovered read/write abort WCS other error ";
                    break;

                case 0x17EE:
                    sDescription = "  Servo Recovered read/write abort hard reset ";
                    break;

                case 0x17F0:
                    sDescription = "  Servo Recovered read/write abort RV sensor error ";
                    break;

                case 0x17F2:
                    sDescription = "  Servo Recovered read/write abort RV sensor error ";
                    break;

                case 0x17F4:
                    sDescription = "  Servo Recovered read/write abort SHARP other error ";
                    break;

                case 0x17F6:
                    sDescription = "  Servo Recovered read/write abort SHARP exception error ";
                    break;

                case 0x17F8:
                    sDescription = "  Servo Recovered read/write abort SVGA limit error ";
                    break;

                case 0x17FA:
                    sDescription = "  Servo Recovered read/write abort gray code error ";
                    break;

                case 0x17FC:
                    sDescription = "  Servo Recovered read/write abort burst error ";
                    break;

                case 0x17FE:
                    sDescription = "  Servo Recovered read/write abort no STM error ";
                    break;

                case 0x1421:
                    sDescription = "  Servo: Recovered track following error ";
                    break;

                case 0x1423:
                    sDescription = "  Servo: Recovered track follow timeout ";
                    break;

                case 0xD703:
                    sDescription = "  Auto-reallocated due to write error ";
                    break;

                case 0x1704:
                    sDescription = "  Recommend reassign due to write error ";
                    break;

                case 0x1714:
                    sDescription = "  Recovered sector overflow ";
                    break;

                case 0x173D:
                    sDescription = "  Recovered sector miss ";
                    break;

                case 0x1770:
                    sDescription = "  Recovered SID timeout ";
                    break;

                case 0x17B2:
                    sDescription = "  Recovered abort window error ";
                    break;

                case 0x173B:
                    sDescription = "  Recovered data address mark error ";
                    break;

                case 0x1764:
                    sDescription = "  Correctable media error (embedded DAM only) ";
                    break;

                case 0xE70E:
                    sDescription = "  Recovered Data Address Mark error - rewritten ";
                    break;

                case 0xE70F:
                    sDescription = "  Recovered Data Address Mark error - recommend rewrite ";
                    break;

                case 0xD710:
                    sDescription = "  Recovered Data Address Mark error - reassigned ";
                    break;

                case 0xE711:
                    sDescription = "  Recovered Data Address Mark error - recommend reassign ";
                    break;

                case 0x1766:
                    sDescription = "  Recovered Media LBA ECC error ";
                    break;

                case 0x1722:
                    sDescription = "  Recovered small thermal asperity ";
                    break;

                case 0x172C:
                    sDescription = "  Recovered media error ";
                    break;

                case 0x172E:
                    sDescription = "  Recovered media error (off-line correction discarded) ";
                    break;

                case 0xD705:
                    sDescription = "  Media error with OTF correction - reassigned ";
                    break;

                case 0xD72B:
                    sDescription = "  Recovered thermal asperity - reassigned ";
                    break;

                case 0xE706:
                    sDescription = "  Media error with OTF correction - recommend reassign ";
                    break;

                case 0xE72A:
                    sDescription = "  Recovered thermal asperity - recommend reassign ";
                    break;

                case 0xE707:
                    sDescription = "  Media error with OTF correction - recommend rewrite ";
                    break;

                case 0xE729:
                    sDescription = "  Recovered thermal asperity - recommend rewrite ";
                    break;

                case 0xE708:
                    sDescription = "  Media error with OTF correction - rewritten ";
                    break;

                case 0xE728:
                    sDescription = "  Recovered thermal asperity - rewritten ";
                    break;

                case 0x1709:
                    sDescription = "  Media error with offline correction ";
                    break;

                case 0xD70A:
                    sDescription = "  Media error with offline correction and reassign ";
                    break;

                // The two-line texts embed CRLF followed by blanklines, so they add one line to
                // the report. serial_log then appends its own CRLF after the whole text.
                case 0xD724:
                    sDescription = "  Recovered thermal asperity with offline correction\r\n" + blanklines +
                                   "- reassigned ";
                    break;

                case 0xE70B:
                    sDescription = "  Media error with offline correction and recommend reassign ";
                    break;

                case 0xE725:
                    sDescription = "  Recovered thermal asperity with offline correction\r\n" + blanklines +
                                   " - recommend reassign ";
                    break;

                case 0xE70C:
                    sDescription = "  Media error with offline correction - recommend rewrite ";
                    break;

                case 0xE726:
                    sDescription = "  Recovered thermal asperity with offline correction\r\n" + blanklines +
                                   " - recommend rewrite ";
                    break;

                case 0xE70D:
                    sDescription = "  Media error with offline correction - rewritten ";
                    break;

                case 0xE727:
                    sDescription = "  Recovered thermal asperity with offline correction\r\n" + blanklines +
                                   " - rewritten ";
                    break;

                case 0x1746:
                    sDescription = "  Defect list format not supported ";
                    break;

                case 0x1747:
                    sDescription = "  Primary defect list not found (Read Defect Data only) ";
                    break;

                case 0x1748:
                    sDescription = "  Grown defect list not found (Read Defect Data only) ";
                    break;

                case 0x1749:
                    sDescription = "  Partial defect list transferred\r\n" + blanklines +
                                   " (Defect list longer than 64KB, 64 KB of data ";
                    break;

                case 0xF123:
                    sDescription = "  Invalid request to enter sleep mode ";
                    break;

                case 0xF128:
                    sDescription = "  DRAM test in progress ";
                    break;

                case 0xF129:
                    sDescription = "  DRAM test complete ";
                    break;

                case 0xF132:
                    sDescription = "  GEM FH track read error ";
                    break;

                case 0xF501:
                    sDescription = "  Logical unit not ready ";
                    break;

                case 0xF502:
                    sDescription = "  Logical unit becoming ready ";
                    break;

                case 0x1201:
                    sDescription = "  Error in UEC class ";
                    break;

                case 0x1202:
                    sDescription = "  Error in UEC cause ";
                    break;

                case 0x1301:
                    sDescription = "  Motor: Recovered internal error ";
                    break;

                case 0x1303:
                    sDescription = "  Motor: Recovered Open Loop Commutation failure ";
                    break;

                case 0x1305:
                    sDescription = "  Motor: Recovered No feedback detected ";
                    break;

                case 0x1307:
                    sDescription = "  Motor: Recovered Settle timeout ";
                    break;

                case 0x1309:
                    sDescription = "  Motor: Recovered Gross speed error ";
                    break;

                case 0x130B:
                    sDescription = "  Motor: Recovered 12V OK error ";
                    break;

                case 0x130D:
                    sDescription = "  Motor: Recovered Speed error ";
                    break;

                case 0x1311:
                    sDescription = "  Motor: Recovered Internal 12V not OK timeout ";
                    break;

                case 0x1313:
                    sDescription = "  Motor: Recovered Iductive Sense measurement timeout ";
                    break;

                case 0x1315:
                    sDescription = "  Motor: Recovered Spin Sense speed error ";
                    break;

                case 0x1319:
                    sDescription = "  Motor: Recovered Target speed error ";
                    break;

                case 0x131B:
                    sDescription = "  Motor: Recovered Power driver version error ";
                    break;

                case 0x131D:
                    sDescription = "  Motor: Recovered Over current error ";
                    break;

                case 0x1321:
                    sDescription = "  Motor: Recovered Negative regulator fault ";
                    break;

                case 0x1323:
                    sDescription = "  Motor: Recovered Module overtemp error ";
                    break;

                case 0x1325:
                    sDescription = "  Motor: Recovered 12V or 5V OK error ";
                    break;

                case 0x1327:
                    sDescription = "  Motor: Recovered unknown error ";
                    break;

                case 0x1401:
                    sDescription = "  Servo: Recovered Requested rezero head does not exist ";
                    break;

                case 0x1403:
                    sDescription = "  Servo: Recovered Back EMF movement in progress ";
                    break;

                case 0x1405:
                    sDescription = "  Servo: Recovered Back EMF timeout error ";
                    break;

                case 0x1407:
                    sDescription = "  Servo: Recovered ADC conversion timeout ";
                    break;

                case 0x1409:
                    sDescription = "  Servo: Recovered Load/unload calibration error ";
                    break;

                case 0x140B:
                    sDescription = "  Servo: Recovered Invalid 5 volts ";
                    break;

                case 0x140D:
                    sDescription = "  Servo: Recovered Invalid 12 volts ";
                    break;

                case 0x140F:
                    sDescription = "  Servo: Recovered Invalid harmonic requested ";
                    break;

                case 0x1411:
                    sDescription = "  Servo: Recovered Gain BEMF Calibration error ";
                    break;

                case 0x1413:
                    sDescription = "  Servo: Recovered VOFF BEMF calibration error ";
                    break;

                case 0x1415:
                    sDescription = "  Servo: Recovered Invalid temperature ";
                    break;

                case 0x1417:
                    sDescription = "  Servo: Recovered Truncated rezero ";
                    break;

                case 0x1419:
                    sDescription = "  Servo: Recovered Heads not loaded ";
                    break;

                case 0x1425:
                    sDescription = "  Servo: Recovered KT Seek out of range ";
                    break;

                case 0x1427:
                    sDescription = "  Servo: Recovered DAC Offset calibration error ";
                    break;

                case 0x1429:
                    sDescription = "  Servo: Recovered Load speed error ";
                    break;

                case 0x142D:
                    sDescription = "  Servo: Recovered ADC Calibration error ";
                    break;

                case 0x142F:
                    sDescription = "  Servo: Recovered ADC Offset error ";
                    break;

                case 0x1431:
                    sDescription = "  Servo: Recovered ADC Limit error ";
                    break;

                case 0x1433:
                    sDescription = "  Servo: Recovered Balancer Resistance error ";
                    break;

                case 0x1435:
                    sDescription = "  Servo: Recovered Balancer Resistance Limit error ";
                    break;

                case 0x1437:
                    sDescription = "  Servo: Recovered First Cylinder error ";
                    break;

                case 0x1439:
                    sDescription = "  Servo: Recovered Valid Cylinder error ";
                    break;

                case 0x143B:
                    sDescription = "  Servo: Recovered ADC Saturation error ";
                    break;

                case 0x143D:
                    sDescription = "  Servo: Recovered Latch Break timeout ";
                    break;

                case 0x143F:
                    sDescription = "  Servo: Recovered MR Resistance out of range error ";
                    break;

                case 0x1441:
                    sDescription = "  Servo: Recovered VCM Retract error ";
                    break;

                case 0x1443:
                    sDescription = "  Servo: Recovered Load Retry error ";
                    break;

                case 0x1445:
                    sDescription = "  Servo: Recovered DFT Sharp error ";
                    break;

                case 0x1447:
                    sDescription = "  Servo: Recovered Load/Unload state error ";
                    break;

                case 0x144B:
                    sDescription = "  Servo: Recovered Measure GMR Timeout ";
                    break;

                case 0x144D:
                    sDescription = "  Servo: Recovered Coil Resistance Measurement Failure ";
                    break;

                case 0x144F:
                    sDescription = "  Servo: Recovered SHARP Parity Error ";
                    break;

                case 0x1451:
                    sDescription = "  Servo: Recovered SHARP Parity Rate Error ";
                    break;

                case 0x1453:
                    sDescription = "  Servo: Recovered SHARP Decode Error ";
                    break;

                case 0x1455:
                    sDescription = "  Servo: Recovered SHARP Decode Rate Error ";
                    break;

                case 0x1457:
                    sDescription = "  Servo: Recovered SHARP Timeout Error ";
                    break;

                case 0x1459:
                    sDescription = "  Servo: Recovered SHARP Timeout Rate Error ";
                    break;

                case 0x145B:
                    sDescription = "  Servo: Recovered SHARP Other Error ";
                    break;

                case 0x145D:
                    sDescription = "  Servo: Recovered SHARP Other Rate Error ";
                    break;

                case 0x145F:
                    sDescription = "  Servo: Recovered WCS Hang Error ";
                    break;

                case 0x1461:
                    sDescription = "  Servo: Recovered DFT Timeout Error ";
                    break;

                case 0x1463:
                    sDescription = "  Servo: Recovered SDM Timeout Error ";
                    break;

                case 0x1465:
                    sDescription = "  Servo: Recovered RRO Write Error ";
                    break;

                case 0x1606:
                    sDescription = "  Recovered data with PPM or precomp load ";
                    break;

                case 0x1608:
                    sDescription = "  Recovered data with TA (Thermal Asperity) detection ";
                    break;

                case 0x160A:
                    sDescription = "  Recovered data with SMM or VM or DDF ";
                    break;

                case 0x160C:
                    sDescription = "  Recovered data with pre-PPM or FH (Fly Height) detection ";
                    break;

                case 0x160E:
                    sDescription = "  Recovered data with write or pre-TA detection ";
                    break;

                case 0x1610:
                    sDescription = "  Recovered data with pre-SMM or VM or STM or DDF ";
                    break;

                case 0x1612:
                    sDescription = "  Recovered data with NRZ parity error ";
                    break;

                case 0x1614:
                    sDescription = "  Recovered parity PP correction or STW ";
                    break;

                case 0x1616:
                    sDescription = "  Recovered channel error ";
                    break;

                case 0x1618:
                    sDescription = "  Recovered AE thermal asperity ";
                    break;

                case 0x161A:
                    sDescription = "  Recovered AE open MR element error ";
                    break;

                case 0x161C:
                    sDescription = "  Recovered AE IC over temperature error ";
                    break;

                case 0x161E:
                    sDescription = "  Recovered AE IP clock count error ";
                    break;

                case 0x1620:
                    sDescription = "  Recovered AE write data BLS error ";
                    break;

                case 0x1624:
                    sDescription = "  Recovered AE invalid head address error ";
                    break;

                case 0x1626:
                    sDescription = "  Recovered AE power supply error ";
                    break;

                case 0x162A:
                    sDescription = "  Recovered AE write transition error ";
                    break;

                case 0x162C:
                    sDescription = "  Recovered AE no write head current error ";
                    break;

                case 0x162E:
                    sDescription = "  Recovered Channel Pre-TA error ";
                    break;

                case 0x1630:
                    sDescription = "  Recovered Channel write or NRZ parity error ";
                    break;

                case 0x1632:
                    sDescription = "  Recovered Channel write synth unlock error ";
                    break;

                case 0x1634:
                    sDescription = "  Recovered AE Short write read head error ";
                    break;

                case 0x1636:
                    sDescription = "  Recovered AE Short write head error ";
                    break;

                case 0x1638:
                    sDescription = "  Recovered AE Non-selected write head error ";
                    break;

                case 0x163C:
                    sDescription = "  Recovered AE IH open short error ";
                    break;

                case 0x163E:
                    sDescription = "  Recovered AE IH delay error ";
                    break;

                case 0x1640:
                    sDescription = "  Recovered Channel coarse tune timeout error ";
                    break;

                case 0x1642:
                    sDescription = "  Recovered AE Readback error ";
                    break;

                case 0x1646:
                    sDescription = "  Recovered AE Write Gate during Idle Fault ";
                    break;

                case 0x1648:
                    sDescription = "  Recovered Channel Frequency Change Error ";
                    break;

                case 0x164A:
                    sDescription = "  Recovered Channel Write Auxiliary Error ";
                    break;

                case 0x164C:
                    sDescription = "  Recovered Channel Write Invalid Error ";
                    break;

                case 0x164E:
                    sDescription = "  Recovered Channel Parity Pulse Error ";
                    break;

                case 0x1650:
                    sDescription = "  Recovered Channel PLL Error ";
                    break;

                case 0x1652:
                    sDescription = "  Recovered Channel Write Clock Error ";
                    break;

                case 0x1654:
                    sDescription = "  Recovered Channel PLL Write Safe Error ";
                    break;

                case 0x1712:
                    sDescription = "  Recovered ECC error ";
                    break;

                case 0x1716:
                    sDescription = "  Recovered overrun ";
                    break;

                case 0x171A:
                    sDescription = "  Recovered ECC overrun ";
                    break;

                case 0x171C:
                    sDescription = "  Recovered DRAM CRC error ";
                    break;

                case 0x171E:
                    sDescription = "  Recovered ID Parity error ";
                    break;

                case 0x1731:
                    sDescription = "  Recovered write fault ";
                    break;

                case 0x1759:
                    sDescription = "  Unknown recovered error ";
                    break;

                case 0x1792:
                    sDescription = "  Recovered Current pointer error ";
                    break;

                case 0x1798:
                    sDescription = "  Recovered ID not found error ";
                    break;

                case 0x179C:
                    sDescription = "  Recovered Channel write or NRZ parity error ";
                    break;

                case 0x17B4:
                    sDescription = "  Recovered Shock sensor error ";
                    break;

                case 0x17B8:
                    sDescription = "  Recovered Reference tag error ";
                    break;

                case 0x17BA:
                    sDescription = "  Recovered Application tag error ";
                    break;

                case 0x17BC:
                    sDescription = "  Recovered Guard check error ";
                    break;

                case 0x17BE:
                    sDescription = "  Recovered Channel write synthesis unlock error ";
                    break;

                case 0x17C0:
                    sDescription = "  Recovered End sector check error ";
                    break;

                case 0x17C2:
                    sDescription = "  Recovered Read CRC error ";
                    break;

                case 0x17C4:
                    sDescription = "  Recovered DRAM ECC error ";
                    break;

                case 0x17C6:
                    sDescription = "  Recovered DRAM ECC LBA error ";
                    break;

                case 0x17C8:
                    sDescription = "  Recovered DRAM Write error ";
                    break;

                case 0x130F:
                    sDescription = "  Motor: Recovered Spindle Current error ";
                    break;

                case 0x1317:
                    sDescription = "  Motor: Recovered Spin Sense timeout ";
                    break;

                case 0x131F:
                    sDescription = "  Motor: Recovered System clock watchdog error ";
                    break;

                case 0x1329:
                    sDescription = "  Motor: Recovered VCM DAC watchdog error ";
                    break;

                case 0x132B:
                    sDescription = "  Motor: ";
                    break;

                case 0x132D:
                    sDescription = "  Motor: ";
                    break;

                case 0x132F:
                    sDescription = "  Motor: ";
                    break;

                case 0x1601:
                    sDescription = "  Channel/AE internal logic error ";
                    break;

                case 0x1718:
                    sDescription = "  Recovered Abort immediate error ";
                    break;

                // Reached for any 16-bit value not listed above, for example 0x0000 parsed from
                // "0".
                default:
                    sDescription = "  Unkown Sense Code ";
                    break;

            }

            return sDescription;
        }

        /// <summary>
        /// Builds one row for Googleheader_csv in its 22-column order. Disposition is the first
        /// three characters of sL1ErrDcrp, so that field must hold at least three characters or
        /// Substring throws ArgumentOutOfRangeException. Error code is sErrSTDCode as stored,
        /// without the H that line_csv appends to the L1 code.
        /// </summary>
        public string line_GoogleCsv(DrvData drv)
        {
            string strText = "";
            ChangeDateForm cDateF = new ChangeDateForm();

            // Comma layout by header: the ",," after sModel leaves F/W Version empty, and the ",,"
            // after Disposition leaves Sequence Name empty. The nine commas after sTesterName
            // close Test_Station and leave the eight columns from POH through Num of candidate
            // empty, so sVelviBexVer lands under VelviBex_ver. Country gets scmbC3 and City gets
            // scmbC4.
            strText = strText + drv.sLsn + "," + drv.sDPN + "," + drv.sModel + ",,"
                        + cDateF.yyyymmdd(drv.sMFGdate) + "," + drv.sErrSTDCode + "," +
                drv.sL1ErrDcrp.Substring(0, 3) + ",,"
                        + cDateF.yyyymmdd(drv.sDatetime) + "," + drv.sTesterName + ",,,,,,,,,"
                        + drv.sVelviBexVer + "," + drv.sPrev + "," + drv.scmbC3 + "," + drv.scmbC4;
            // The row ends at City with no trailing comma before CRLF.
            strText = strText + "\r\n";

            return strText;
        }

        /// <summary>
        /// Returns the top of the summary log: the banner, the history file name taken from
        /// sdbfolder, and two heading rows. The heading and dash rows use the same column widths
        /// that line_smry_log passes to treatstr, each being a run of dashes plus one separating
        /// space. For example, the Customer run plus its space gives the 17 used for scmbC1.
        /// </summary>
        public string header_smry_log(DrvData drv)
        {
            string strText = "";

            strText = strText + "    +----------------------------------------------------------------+\r\n";
            strText = strText + "    |   VelviBex - Draviria HDD Diagnostic Test                         |\r\n";
            strText = strText + "    |           (C) 2004-2008 Draviria Global Storage Technologies    |\r\n";
            strText = strText + "    +----------------------------------------------------------------+\r\n";
            strText = strText + "     HISTORY Filename : " + drv.sdbfolder + "\r\n";
            strText = strText + "\r\n";

            strText = strText + "\r\n";
            strText = strText + "    +----------------------------------------------------------------+\r\n";
            strText = strText + "    |                   Test Summary Log                             |\r\n";
            strText = strText + "    +----------------------------------------------------------------+\r\n";
            strText = strText + "\r\n";
            // Headings are padded with spaces to the widths of the dash row below. So both rows
            // line up with every line_smry_log row as long as no value overflows its cell.
            strText =
                strText +
                "Customer         Location         Model            Serial No            Customer Serial No            FW Rev.  P/N     MFG Date            VelviBex Ver. Start Date Start Time End Time   Disposition                  Error Description                                    Customer Error Description\r\n";
            strText =
                strText +
                "---------------- ---------------- ---------------- -------------------- ----------------------------- -------- ------- ------------------- ----------- ---------- ---------- ---------- ---------------------------- ---------------------------------------------------- ------------------------------\r\n";

            return strText;
        }

        /// <summary>
        /// Builds one fixed-width row for the summary table. Most cells go through the two-argument
        /// treatstr, which cuts or pads to an exact width. The Customer, Location and Customer
        /// Error Description cells use the three-argument form, which never cuts and lets a long
        /// value push the following cells to the right.
        /// </summary>
        public string line_smry_log(DrvData drv)
        {
            string strText = "";

            // A Customer or Location value of 17 characters or more is kept whole with one space
            // added. For example, a 20-character name takes 21 columns and shifts every later cell
            // by 4.
            strText = strText + treatstr(drv.scmbC1, 17, 1);
            strText = strText + treatstr(drv.scmbC2, 17, 1);
            // From Model onward, cells are cut to width. For example, a 25-character sLsn loses
            // its last 4 characters to fit the 21-wide serial number cell.
            strText = strText + treatstr(drv.sModel, 17);
            strText = strText + treatstr(drv.sLsn, 21);
            strText = strText + treatstr(drv.sCsn, 30);
            // The firmware revision is written as the literal UNKNOWN in a 9-wide cell, as in
            // serial_log.
            strText = strText + treatstr("UNKNOWN", 9);
            strText = strText + treatstr(drv.sDPN, 8);
            strText = strText + treatstr(drv.sMFGdate, 20);
            // The VelviBex version is padded or cut to exactly 5 characters, then "+" and the login
            // version are added, and the 12-character cell cuts the rest. For example, "2.1" and
            // "1.05" give "2.1  +1.05  ".
            strText = strText + treatstr(drv.sVelviBexVer.PadRight(5, ' ').Substring(0, 5) + "+" + drv.sPrev, 12);

            // Start Date is the first 11 characters of sDatetime, padded if the value is shorter.
            strText = strText + treatstr(drv.sDatetime, 11);
            // Start Time is characters 11 through 18 of sDatetime, so sDatetime must be at least
            // 19 characters long or Substring throws ArgumentOutOfRangeException. End Time is the
            // literal NA.
            strText = strText + treatstr(drv.sDatetime.Substring(11, 8), 11);
            strText = strText + treatstr("NA", 11);
            // Disposition is cut at 29 characters here, unlike serial_log, which pads it to 41 but
            // never cuts it.
            strText = strText + treatstr(drv.sDisposition, 29);

            // This is the same edition test as the VelviBex Result box in serial_log, but without
            // the non-empty code check. The S edition with sSTDErrDetail set to TRUE shows
            // sSTDProblem; any other setting shows sProblem.
            if (HiUtilityMainForm1.sEdition == "S" && HiUtilityMainForm1.sSTDErrDetail == "TRUE")
            {
                strText = strText + treatstr(drv.sSTDProblem, 53);
            }
            else
            {
                strText = strText + treatstr(drv.sProblem, 53);
            }

            // The last cell uses the non-cutting form, so a long customer description ends the
            // line at full length plus one space. Because it is last, it shifts no other cell.
            strText = strText + treatstr(drv.sCDdat, 29, 1);


            strText = strText + "\r\n";

            return strText;
        }

        /// <summary>
        /// Fits a value into a cell of exactly ilength characters. Longer text is cut to its first
        /// ilength characters and shorter text is padded with spaces on the right. For example, at
        /// width 8 "ABCDEFGHIJ" gives "ABCDEFGH" and "AB" gives "AB" plus 6 spaces.
        /// </summary>
        string treatstr(string stemp, int ilength)
        {
            // An exact fit takes the else branch, where PadRight returns the value unchanged.
            if (stemp.Length > ilength)
            {
                stemp = stemp.Substring(0, ilength);
            }
            else
            {
                stemp = stemp.PadRight(ilength, ' ');
            }

            return stemp;
        }

        /// <summary>
        /// Pads shorter values to ilength but never cuts. A value of ilength characters or more is
        /// returned whole with one trailing space, so it still has a separator before the next cell
        /// but is wider than the column.
        /// </summary>
        string treatstr(string stemp, int ilength, int ioverflowenable)
        {
            // An exact fit goes to the else branch and so ends up ilength + 1 wide; 17 characters
            // at width 17 give 18.
            if (stemp.Length < ilength)
            {
                stemp = stemp.PadRight(ilength, ' ');
            }
            else
            {
                stemp = stemp + " ";
            }

            return stemp;
        }
    }
}
