/*
 * Reads a SCSI drive's zone layout, formats it as a text report, and saves or restores it as one
 * block of a binary log. GetZoneInformation first gets a physical head count from GetHeadInfo.
 * GetHeadInfo either asks the drive through a diagnostic exchange or derives the count from the
 * serial number, model type and capacity text. When no heads are found, no zone data is read.
 * Otherwise each zone is selected in turn through mode page 12, and its cylinder range and sectors
 * per track are read back. GetZoneInfoLog formats a filled ZoneInfo, SaveBinaryLog writes
 * m_ziData, and DecodeBinFile refills m_ziData from a saved block in the same field order.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.SCSICommands;
using NorteVex.HDDTestSequence;
using SelviNor;

namespace NorteVex.SCSITestSequence
{
    public class CZoneInformation : SCSITests
    {
        // Result Information
        public ZoneInfo m_ziData;

        // Default Constructor
        public CZoneInformation()
        {
        }

        /// <summary>
        /// Keeps the adapter I/O object, port and drive description that every command and every
        /// head-count rule below use, then runs InitParam.
        /// </summary>
        public CZoneInformation(AspiIO aiTest, PortInfo piSCSI,
                                            HDDInfoStruct Hdd_info)
        {
            this.m_aiTest = aiTest;
            this.m_piSCSI = piSCSI;

            this.m_Hddinfo = Hdd_info;
            InitParam();
        }

        /**
         * @brief   Send Zone Information Command
         *
         * @param [out]   ziData      (null) If non-null, information describing the zi.
         *
         * @return  System.Int32
         */

        public int GetZoneInformation(ref ZoneInfo ziData)
        {
            SRB32_MC_ExecSCSICmd srbCmd = new SRB32_MC_ExecSCSICmd();
            int iRet = 0;
            int iSj1 = 4;
            int iSj2 = 8;
            // iLP = 4 + 8 = 12 skips the 4-byte mode parameter header and one 8-byte block
            // descriptor. So m_byBuff[iLP] is the first byte of the returned mode page, and iLP +
            // n is page byte n.
            int iLP = iSj1 + iSj2;
            ZoneInfo ziInfo = new ZoneInfo();
            HDDTests hddTest = new HDDTests();

            ModeSense cSense = new ModeSense(m_aiTest, m_piSCSI);
            ModeSelect cSelect = new ModeSelect(m_aiTest, m_piSCSI);

            // The head count decides everything. When GetHeadInfo leaves uiNumPhyHd at 0, no mode
            // page is read, ziData is left as it was, and GetHeadInfo's status is returned.
            iRet = GetHeadInfo(ref ziInfo);
            if (ziInfo.uiNumPhyHd != 0)
            {
                // The first read of page 12 takes the zone count from page bytes 5 and 4. If the
                // read fails, uiNumZone keeps the value the new ZoneInfo started with, and the
                // arrays are still sized from it.
                if ((iRet = cSense.IssueCommand(12, 0, 255)) == 0)
                {
                    ziInfo.uiNumZone = hddTest.MAKEWORD(cSense.m_byBuff[iLP + 5],
                                                        cSense.m_byBuff[iLP + 4]);
                }
                ziInfo.SetArrayLen((int)ziInfo.uiNumZone);

                /* zone info = page  12 */
                for (int nZone = 0; nZone < ziInfo.uiNumZone; nZone++)
                {
                    // For each zone the page is read again, this time with 2 rather than 0 as the
                    // second argument, to get a buffer that is sent back through MODE SELECT.
                    if ((iRet = cSense.IssueCommand(12, 2, 255)) == 0)
                    {
                        // iPage becomes the parameter list length for MODE SELECT. Page byte 1 is
                        // the page length, which excludes the two leading page bytes, so a page
                        // length of 22 gives 22 + 12 + 2 = 36 bytes.
                        int iPage = cSense.m_byBuff[iLP + 1];

                        /* media and setting of the general format equipment information */
                        iPage = iPage + iLP + 2;
                        // Before the write-back, the first header byte is zeroed and the two high
                        // bits of the page-code byte are cleared. Page bytes 6 and 7 are set to
                        // the 1-based zone number, so zone index 0 is sent as 1 and index 3 as 4.
                        cSense.m_byBuff[0] = 0x00;
                        cSense.m_byBuff[iLP + 0] = (byte)(cSense.m_byBuff[iLP + 0] & 0x3F);
                        cSense.m_byBuff[iLP + 6] = 0x00;
                        cSense.m_byBuff[iLP + 7] = (byte)(nZone + 1);

                        // Only after the drive accepts the selection does the next page 12 read
                        // describe that zone. A failure at any step copies that command's sense
                        // data and CDB into this object and the loop moves on to the next zone, so
                        // iRet ends as the status of the last command issued.
                        if ((iRet = cSelect.IssueCommand(0x00, iPage, ref cSense.m_byBuff)) == 0)
                        {
                            if ((iRet = cSense.IssueCommand(12, 0, 255)) == 0)
                            {
                                uint uiHighByte, uiLowByte;
                                // The beginning cylinder is built from page bytes 10, 9 and 8
                                // through MAKEWORD and MAKELONG. The end cylinder below is built
                                // the same way from bytes 14, 13 and 12.
                                uiHighByte = hddTest.MAKEWORD(cSense.m_byBuff[iLP + 10],
                                                                  cSense.m_byBuff[iLP + 9]);
                                uiLowByte = hddTest.MAKEWORD(cSense.m_byBuff[iLP + 7 + 1], 0);
                                ziInfo.uiBegPhyCyl[nZone + 0] =
                                             (uint)hddTest.MAKELONG(uiHighByte, uiLowByte);

                                uiHighByte = hddTest.MAKEWORD(cSense.m_byBuff[iLP + 13 + 1],
                                                              cSense.m_byBuff[iLP + 12 + 1]);
                                uiLowByte = hddTest.MAKEWORD(cSense.m_byBuff[iLP + 7 + 5], 0);
                                ziInfo.uiEndPhyCyl[nZone + 0] =
                                               (uint)hddTest.MAKELONG(uiHighByte, uiLowByte);
                                // The count includes both ends: a zone from cylinder 100 to 349
                                // has 349 - 100 + 1 = 250 cylinders.
                                ziInfo.uiNumPhyCyl[nZone] = ziInfo.uiEndPhyCyl[nZone] -
                                                            ziInfo.uiBegPhyCyl[nZone] + 1;

                                // Mode page 3 is then read while the same zone is selected. Its
                                // page bytes 11 and 10 give the zone's sectors per track.
                                if ((iRet = cSense.IssueCommand(0x03, 0, 255)) == 0)
                                {
                                    ziInfo.uiNumPhySct[nZone + 0] =
                                                hddTest.MAKEWORD(cSense.m_byBuff[iLP + 7 + 4],
                                                                 cSense.m_byBuff[iLP + 7 + 3]);
                                }
                                else
                                {
                                    m_SenseArea = cSense.m_SenseArea;
                                    m_CDBByte = cSense.m_CDBByte;
                                }
                            }
                            else
                            {
                                m_SenseArea = cSense.m_SenseArea;
                                m_CDBByte = cSense.m_CDBByte;
                            }
                        }
                        else
                        {
                            m_SenseArea = cSelect.m_SenseArea;
                            m_CDBByte = cSelect.m_CDBByte;
                        }
                    }
                    else
                    {
                        m_SenseArea = cSense.m_SenseArea;
                        m_CDBByte = cSense.m_CDBByte;
                    }
                }
                // ziData is assigned only when a head count was found. It gets the zone data even
                // when some per-zone commands failed.
                ziData = ziInfo;
            }
            ziInfo.Clear();
            hddTest = null;
            return iRet;
        }

        /// <summary>
        /// Capacity is CapacityCalc's text, a number and a two-letter unit, for example "147GB" or
        /// "1.0TB"; it is taken in gigabytes.
        /// </summary>
        private ulong CapacityInGB()
        {
            return (ulong)(Convert.ToDouble(m_Hddinfo.Capacity.Substring(0, m_Hddinfo.Capacity.Length - 2)) * (m_Hddinfo.Capacity.EndsWith("TB") ? 1000 : 1));
        }

        /**
         * @brief   Send Head Information Command
         *
         * @param [out]   ziData      (null) If non-null, information describing the zi.
         *
         * @return  System.Int32
         */

        private int GetHeadInfo(ref ZoneInfo ziData)
        {
            int iRet = 0;
            int iSj1 = 4;
            int iSj2 = 8;
            int iLP = iSj1 + iSj2;
            ModeSense cSense = new ModeSense(m_aiTest, m_piSCSI);
            SendDiagnostic cSend = new SendDiagnostic(m_aiTest, m_piSCSI);
            RecvDiagResult cReceive = new RecvDiagResult(m_aiTest, m_piSCSI);
            byte[] Dblock = new byte[256];

            // QUALENIX drives are asked directly. A SendDiagnostic carries the head-information
            // subcommand in Dblock, then a 256-byte receive follows, whose byte 35 (14 + 21) holds
            // the head count.
            if (m_Hddinfo.ProductType == HDDInfoStruct.DT_QUALENIX_SCSI)
            {
                cSend.SetSubCmdHeadInfo(ref Dblock);
                if ((iRet = cSend.IssueCommand(0, 10, ref Dblock)) == 0)
                {
                    if ((iRet = cReceive.IssueCommand(256)) == 0)
                    {
                        ziData.uiNumPhyHd = cReceive.m_byBuff[14 + 21];
                        // A reported 0 falls back to a count chosen from capacity: above 200 GB
                        // gives 10 heads, above 100 GB gives 5, above 50 GB gives 3, and anything
                        // else gives 2. For "147GB" that is 5.
                        if (ziData.uiNumPhyHd == 0)
                        {
                            ulong CapInGB = CapacityInGB();

                            if (CapInGB > 200)
                                ziData.uiNumPhyHd = 10;
                            else if (CapInGB > 100)
                                ziData.uiNumPhyHd = 5;
                            else if (CapInGB > 50)
                                ziData.uiNumPhyHd = 3;
                            else
                                ziData.uiNumPhyHd = 2;
                        }
                    }
                    else
                    {
                        // A failed exchange keeps the failing command's sense data and CDB and
                        // returns its status, with uiNumPhyHd unchanged.
                        m_SenseArea = cReceive.m_SenseArea;
                        m_CDBByte = cReceive.m_CDBByte;
                    }
                }
                else
                {
                    m_SenseArea = cSend.m_SenseArea;
                    m_CDBByte = cSend.m_CDBByte;
                }
            }
            else if (m_Hddinfo.SerialNo != null && m_Hddinfo.SerialNo.Length > 2)
            {
                // Serials starting with JL or JM are fixed at 8 heads and skip every model rule
                // below.
                if (m_Hddinfo.SerialNo.Substring(0, 2) == "JL" ||
                   m_Hddinfo.SerialNo.Substring(0, 2) == "JM")
                {
                    ziData.uiNumPhyHd = 8;
                }
                else
                {
                    // Otherwise the second serial character is read as a hex digit, so '5' gives 5
                    // and 'B' gives 11. A character that is not a hex digit, such as 'K', leaves
                    // uiNumPhyHd unchanged. The model blocks below replace this value for the six
                    // listed model types; any other model keeps the parsed digit.
                    string strNumHead = m_Hddinfo.SerialNo.Substring(1, 1); // Second digit from front
                    byte ByteStrNumHead = 0;
                    ulong CapInGB = CapacityInGB();

                    if (byte.TryParse(strNumHead, System.Globalization.NumberStyles.HexNumber, null, out ByteStrNumHead))
                    {
                        ziData.uiNumPhyHd = ByteStrNumHead;
                    }

                    // Viper maps the parsed values 13, 12 and 11 to 10, 5 and 3 heads. Any other
                    // value is discarded and the count comes from capacity: above 100 GB gives 10,
                    // above 70 GB gives 5, and anything else gives 3.
                    if (m_Hddinfo.ModelType == ModelInfo.Viper)
                    {
                        if (ziData.uiNumPhyHd == 13)
                        {
                            ziData.uiNumPhyHd = 10;
                        }
                        else if (ziData.uiNumPhyHd == 12)
                        {
                            ziData.uiNumPhyHd = 5;
                        }
                        else if (ziData.uiNumPhyHd == 11)
                        {
                            ziData.uiNumPhyHd = 3;
                        }
                        else if (CapInGB > 100)              // 1TB 11A/11R(0x11)
                        {
                            ziData.uiNumPhyHd = 10;
                        }
                        else if (CapInGB > 70)               // 750G 19A/19R(0x13)
                        {
                            ziData.uiNumPhyHd = 5;
                        }
                        else                                // 333G 18AB/18RB(0x12)
                        {
                            ziData.uiNumPhyHd = 3;
                        }

                    }
                    else if (m_Hddinfo.ModelType == ModelInfo.Sparta)
                    {
                        // Sparta matches the raw serial character, not the parsed value.
                        // Characters other than E, F or H fall back to capacity: above 200 GB
                        // gives 8, above 100 GB gives 4, and anything else gives 2.
                        switch (strNumHead)
                        {
                            case "E":      // 2HD : E (GK0160J/GK0160K)
                                ziData.uiNumPhyHd = 2;
                                break;
                            case "F":      // 4HD : F (GK0240J/GK0240K)
                                ziData.uiNumPhyHd = 4;
                                break;
                            case "H":      // 8HD : H (GK0480J/GK0480K/GK0640J/GK0640K/GK0750J/GK0750K)
                                ziData.uiNumPhyHd = 8;
                                break;
                            default:
                                if (CapInGB > 200)
                                {
                                    ziData.uiNumPhyHd = 8;
                                }
                                else if (CapInGB > 100)
                                {
                                    ziData.uiNumPhyHd = 4;
                                }
                                else if (CapInGB > 50)
                                {
                                    ziData.uiNumPhyHd = 2;
                                }
                                else
                                {
                                    ziData.uiNumPhyHd = 2;
                                }
                                break;

                        }
                    }
                    else if (m_Hddinfo.ModelType == ModelInfo.SparkleIV_SATA)
                    {
                            // C, E and G mean 2 heads, and D, F and H mean 4. Other characters
                            // give 4 above 200 GB and 2 otherwise.
                            switch (strNumHead)
                            {
                                case "C":      // 2HD : C (GK0080KBA)
                                case "E":      // 2HD : E (GK0160J1A/GK0160K11/GK0160J21)
                                case "G":      // 2HD : G (GK0320JAA/GK0320K11)
                                    ziData.uiNumPhyHd = 2;
                                    break;
                                case "D":      // 4HD : D (GK0240KBA)
                                case "F":      // 4HD : F (GK0240J1A/GK0240K11/GK0240J21)
                                case "H":      // 4HD : H (GK0480JAA/GK0480K11)
                                    ziData.uiNumPhyHd = 4;
                                    break;
                                default:
                                    if (CapInGB > 200)
                                    {
                                        ziData.uiNumPhyHd = 4;
                                    }
                                    else
                                    {
                                        ziData.uiNumPhyHd = 2;
                                    }
                                    break;
                            }
                    }
                    else if (m_Hddinfo.ModelType == ModelInfo.SharkTank_PM2)
                    {
                        // L and K are not hex digits, so the parse above leaves the count
                        // unchanged and this switch sets it. L gives 4 and K gives 2; other
                        // characters give 4 above 140 GB and 2 otherwise.
                        switch (strNumHead)
                        {
                            case "L":      // 4HD : L (GK0160J2B/GK0160K20/GK0160K2S)
                                ziData.uiNumPhyHd = 4;
                                break;
                            case "K":      // 2HD : K (GK0060KAA/GK0060K222)
                                ziData.uiNumPhyHd = 2;
                                break;
                            default:
                                if (CapInGB > 140)            // 1TB 8AA (GK0160J2B/GK0160K20/GK0160K2S)
                                {
                                    ziData.uiNumPhyHd = 4;
                                }
                                else          // 750G 3AA (GK0080KAA/GK0080K222)
                                {
                                    ziData.uiNumPhyHd = 2;
                                }
                                break;
                        }
                    }
                    else if (m_Hddinfo.ModelType == ModelInfo.SharkTank_PM5)
                    {
                        // The letter pairs T/X, V/Y and W/Z give 4, 6 and 8 heads. For other
                        // characters the thresholds are inclusive: exactly 600 GB gives 8, exactly
                        // 450 GB gives 6, and below 450 GB gives 4.
                        switch (strNumHead)
                        {
                            case "T":      // 4HD : T (GK0160JJA/GK0160KRA/GK0240J6A/GK0240K6A)
                            case "X":
                                ziData.uiNumPhyHd = 4;
                                break;
                            case "V":      // 6HD : V (GK0080JVA/GK0080KVA/GK0160JVA/GK0160KVA)
                            case "Y":
                                ziData.uiNumPhyHd = 6;
                                break;
                            case "W":      // 8HD : W (GK0080JJA/GK0080KRA/GK0480JJA/GK0480KRA)
                            case "Z":
                                ziData.uiNumPhyHd = 8;
                                break;
                            default:
                                if (CapInGB >= 600)           // 1T Viper CT5L(0x8)
                                {
                                    ziData.uiNumPhyHd = 8;
                                }
                                else if (CapInGB >= 450)      // 750G Viper CT5K(0x6)
                                {
                                    ziData.uiNumPhyHd = 6;
                                }
                                else
                                {
                                    ziData.uiNumPhyHd = 4;      // 500G Viper CT5J(0x4)
                                }
                                break;
                        }
                    }
                    else if (m_Hddinfo.ModelType == ModelInfo.SharkTank_PM7)
                    {
                        // M, Q and T mean 3 heads, and N, R, V, P, S and W mean 6. Other
                        // characters give 6 at 450 GB or more and 3 below.
                        switch (strNumHead)
                        {
                            case "M":      // M - 3HD (GK0080JAA, GK0080K22)
                            case "Q":
                            case "T":
                                ziData.uiNumPhyHd = 3;
                                break;
                            case "N":      // N - 6HD (GK0160JAA, GK0160K22)
                            case "R":
                            case "V":
                            case "P":
                            case "S":
                            case "W":
                                ziData.uiNumPhyHd = 6;
                                break;
                            default:
                                if (CapInGB > 600)
                                {
                                    ziData.uiNumPhyHd = 6;
                                }
                                else if (CapInGB >= 450)
                                {
                                    ziData.uiNumPhyHd = 6;
                                }
                                else
                                {
                                    ziData.uiNumPhyHd = 3;
                                }
                                break;
                        }
                    }
                }
            }
            // Only the QUALENIX exchange can return a nonzero status; the serial-number rules
            // return 0.
            return iRet;
        }

        /**
         * @brief   Creates a current Zone information report log
         *
         * @param [out]  ziData    If non-null, information describing the zi.
         *
         * @return  Log String
         */

        public string GetZoneInfoLog(ref ZoneInfo ziData)
        {
            string strRet = "";

            // An empty string is returned when no head count is set, so a failed lookup adds
            // nothing to the report.
            if (ziData.uiNumPhyHd != 0)
            {
                strRet = "[Zone Information]\r\n";

                strRet = strRet + "Number of Physical Heads : ";
                strRet = strRet + ziData.uiNumPhyHd + "\r\n";
                strRet = strRet + "Number of Zones          : ";
                strRet = strRet + ziData.uiNumZone + "\r\n";
                strRet = strRet + "\r\n";
                strRet = strRet + "    BegCyl    EndCyl NumCyl NumSct\r\n";
                // Each zone is one row. Begin and end cylinders are right-aligned in 10 columns,
                // and the cylinder and sector counts in 6 columns, each after a space. The
                // trailing 0 in each pattern prints a zero value as 0 instead of blank, so a zone
                // from 0 to 999 with 800 sectors prints as "         0       999   1000    800".
                for (int nZone = 0; nZone < ziData.uiNumZone; nZone++)
                {
                    strRet = strRet + String.Format("{0,10:#########0}", ziData.uiBegPhyCyl[nZone]);
                    strRet = strRet + String.Format("{0,10:#########0}", ziData.uiEndPhyCyl[nZone]);
                    strRet = strRet + " " + String.Format("{0,6:#####0}", ziData.uiNumPhyCyl[nZone]);
                    strRet = strRet + " " + String.Format("{0,6:#####0}", ziData.uiNumPhySct[nZone]);
                    strRet = strRet + "\r\n";
                }
            }
            return strRet;
        }

        /**
         * @brief   Saves a binary log.
         */

        public override void SaveBinaryLog()
        {
            int nZone;
            int nSuccess = 0;
            uint uiLengthBuf = 0;
            uint uiTotalLen = 0;
            uint uiSizePart = 0;
            BinaryLogFile fileBin = new BinaryLogFile();

            // The binary log file for this drive and port is opened through BinaryLogFile and
            // closed at the end of this method.
            FileStream fp = (FileStream)fileBin.Open(m_Hddinfo, m_piSCSI.bPortNum, true);

            // With nSuccess at 0 this branch is taken. Each zone adds four UInt32 values (16
            // bytes) after a 4-byte size field, so 8 zones give a data part of 4 + 128 = 132 bytes
            // and a block total of 22 + 132 = 154.
            if (nSuccess == 0)
            {
                uiSizePart = 4 + m_ziData.uiNumZone * 4 * 4;
                uiTotalLen = 22 + uiSizePart;
                uiLengthBuf = 22; //BYTE*4 + WORD + 4*4 + 8 + 4

                // Block Header
                fileBin.SaveLogHeader(uiTotalLen, (uint)C_BLK.ZONEINFO, 1, uiLengthBuf, fp);

            }
            else
            {
                uiLengthBuf = 22; //BYTE*4 + WORD + 4*4 + 8 + 4
                uiTotalLen = uiLengthBuf;

                // Block Header
                fileBin.SaveLogHeader(uiTotalLen, (uint)C_BLK.ZONEINFO, 1, uiLengthBuf, fp);
            }

            // Status
            fileBin.WriteByte(m_Status, fp);

            // After the status byte come heads and zones as single bytes, so only values from 0 to
            // 255 round-trip. Next is a zero byte that DecodeBinFile requires before it loads zone
            // rows, then the skew as UInt16 and the data size. Last come begin, end, cylinder
            // count and sector count for each zone; the zone arrays must hold at least uiNumZone
            // elements.
            if (nSuccess == 0)
            {
                // Save Data
                fileBin.WriteByte((byte)m_ziData.uiNumPhyHd, fp);
                fileBin.WriteByte((byte)m_ziData.uiNumZone, fp);
                fileBin.WriteByte(0x00, fp);
                fileBin.WriteUInt16((ushort)m_ziData.uiSkewDeg, fp);
                fileBin.WriteUInt32(uiSizePart, fp);
                for (nZone = 0; nZone < m_ziData.uiNumZone; nZone++)
                {
                    fileBin.WriteUInt32(m_ziData.uiBegPhyCyl[nZone], fp);
                    fileBin.WriteUInt32(m_ziData.uiEndPhyCyl[nZone], fp);
                    fileBin.WriteUInt32(m_ziData.uiNumPhyCyl[nZone], fp);
                    fileBin.WriteUInt32(m_ziData.uiNumPhySct[nZone], fp);
                }
            }
            else
            {
                fileBin.WriteByte(0x00, fp);
                fileBin.WriteByte(0x00, fp);
                fileBin.WriteByte(0x00, fp);
                fileBin.WriteUInt16(0x0000, fp);
            }
            fp.Close();
        }

        /**
         * @brief   Decode Binary data of Zone Information test.
         *
         * @param [in,out]  fs        FileStream class instance.
         * @param           uiSizeAll Total size of log.
         * @param           uiRev     revision information of log.
         * @param           uiSizeHead Size of log header.
         * @param           uiOrg     because header size may vary for different revisions.
         */

        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev,
                                                  uint uiSizeHead, uint uiOrg)
        {
            uint iRet = 0;
            uint nSkewLog, nZone;
            BinaryLogFile fileBin = new BinaryLogFile();

            // The block is read only when at least uiSizeAll bytes remain from the current
            // position. Otherwise nothing is read and 1 is returned.
            if (fs.Length - fs.Position >= uiSizeAll)
            {
                // Fields are read in the order SaveBinaryLog writes them. The fourth byte is kept
                // in nSkewLog, and the UInt32 after the skew is the data size, which is read and
                // discarded.
                m_Status = fileBin.ReadByte(fs);
                m_ziData.uiNumPhyHd = fileBin.ReadByte(fs);
                m_ziData.uiNumZone = fileBin.ReadByte(fs);
                nSkewLog = fileBin.ReadByte(fs);
                m_ziData.uiSkewDeg = fileBin.ReadUInt16(fs);
                // A block with zero zones returns 1 after its header fields have been read; iRet
                // is still 0 at this test.
                if (iRet == 0 && m_ziData.uiNumZone > 0)
                {
                    fileBin.ReadUInt32(fs);

                    // Zone rows are loaded only when that fourth byte is 0, the value
                    // SaveBinaryLog writes. With any other value the rows stay unread, the arrays
                    // keep their earlier contents, and 0 is returned.
                    if (nSkewLog == 0)
                    {
                        // Fresh arrays sized to the stored zone count replace any earlier ones, so
                        // a decoded table matches uiNumZone.
                        m_ziData.uiBegPhyCyl = new uint[m_ziData.uiNumZone];
                        m_ziData.uiNumPhyCyl = new uint[m_ziData.uiNumZone];
                        m_ziData.uiNumPhySct = new uint[m_ziData.uiNumZone];
                        m_ziData.uiEndPhyCyl = new uint[m_ziData.uiNumZone];
                        for (nZone = 0; nZone < m_ziData.uiNumZone; nZone++)
                        {
                            m_ziData.uiBegPhyCyl[nZone] = fileBin.ReadUInt32(fs);
                            m_ziData.uiEndPhyCyl[nZone] = fileBin.ReadUInt32(fs);
                            m_ziData.uiNumPhyCyl[nZone] = fileBin.ReadUInt32(fs);
                            m_ziData.uiNumPhySct[nZone] = fileBin.ReadUInt32(fs);
                        }

                    }
                }
                else
                {
                    iRet = 1;
                }
            }
            else
            {
                iRet = 1;
            }
            return iRet;

        }


    }
}
