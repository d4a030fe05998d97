/*
 * Reads a drive's zone table (head count, zone count, skew, and per-zone begin and end cylinder,
 * cylinder count and sector count) through one of two product-specific command paths, and writes
 * it to or reads it from a binary log record. GetZoneInformation fills only its ref argument.
 * SaveBinaryLog writes the public m_ziData and m_Status plus the two read-status words, and
 * DecodeBinFile refills those same fields from a stream, so the byte layouts of the two methods
 * must stay in step. A record is saved as revision 2, and the decoder reads the two trailing
 * status words only for revision 2 or later.
 */
using System;
using System.IO;
using NorteVexDirectIO;
using NorteVex.Common;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Summary description for CZoneInformation.
    /// </summary>
    /// <remarks>2008/04/16 added Only for TBTool(X18-xx)</remarks>
    public class CZoneInformation : ATATests
    {
        /// <summary>
        /// Zone table that SaveBinaryLog writes and DecodeBinFile fills; GetZoneInformation does
        /// not assign it.
        /// </summary>
        public ZoneInfo m_ziData;

        /// <summary>
        /// Leaves the device, port and drive fields unset; DecodeBinFile does not use them, since
        /// it reads only from its stream argument.
        /// </summary>
        public CZoneInformation() { }

        /// <summary>
        /// Constructor for not Thuuder bolt (odd)
        /// </summary>
        /// <remarks>Constructor for not Thuuder bolt (odd)</remarks>
        public CZoneInformation(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// Get Zone Information executer
        /// </summary>
        /// <returns>return code</returns>
        /// <remarks></remarks>
        public int GetZoneInformation(ref ZoneInfo ziData)
        {
            // Only the ThunderBolt and Brilanix product types can supply zone data; any other type
            // returns TGT_ERR and leaves ziData untouched.
            int iRet = (int)RETSTS.FAIL;
            // ThunderBolt path: a physical-information command is issued on the port, and the zone
            // table is built from its reply.
            if (m_Hddinfo.ProductType == (int)ProductType.ThunderBolt)
            {//for TBTool(X18-xx) 2008/04/16
                ATAQualenixCommands.PhysicalInformation cmd_PhyInfo = new ATAQualenixCommands.PhysicalInformation(m_diTest, ref m_alCommandLIst);
                iRet = cmd_PhyInfo.IssueCommand(m_ptAtaIO);
                if (iRet == (int)RETSTS.PASS)
                {
                    // Must run after a passing IssueCommand and before ziData is copied, because
                    // it builds the table that ziData takes.
                    cmd_PhyInfo.SetZoneInformation();
                    ziData = cmd_PhyInfo.ziData;
                    // blStatus marks the copied table as valid and is set only on PASS; on failure
                    // ziData keeps whatever the caller passed in.
                    ziData.blStatus = true;
                }

                //Set runtime values
                m_Status = cmd_PhyInfo.m_bStatus;
            }
            else if (m_Hddinfo.ProductType == (int)ProductType.Brilanix)
            {//for BrilanixTool
                // Brilanix path: the zone data object runs its own reads, so this test's security
                // level and the model name must be set before SetZoneData.
                ATABrilanixTestSequence.CZoneData cmd_ZoneData = new ATABrilanixTestSequence.CZoneData(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                cmd_ZoneData.SecurityLevel = base.SecurityLevel;
                cmd_ZoneData.SetModel(m_Hddinfo.ModelName);
                iRet = cmd_ZoneData.SetZoneData();
                if (iRet == (int)RETSTS.PASS)
                {
                    ziData = cmd_ZoneData.m_ziData;
                    ziData.blStatus = true;
                }
                //Set runtime values
                usZONERdStatus = cmd_ZoneData.usRdRsvAreaStatus;
                // Both read-status words are copied even when SetZoneData fails, so SaveBinaryLog
                // can record them; the ThunderBolt path leaves them unchanged.
                usMFGPRdStatus = cmd_ZoneData.usMFGPRdStatus;
                m_Status = cmd_ZoneData.m_Status;
            }
            else
            {
                iRet = (int)RETSTS.TGT_ERR;
            }
            return iRet;
        }

        /// <summary>
        /// Save Zone Information to log file
        /// </summary>
        /// <returns>void</returns>
        /// <remarks></remarks>
        public override void SaveBinaryLog()
        {
            int iLoopCnt = 0;
            int iRet = (int)RETSTS.FAIL;
            UInt32 uiSizeAll = 0;
            UInt32 uiSizeSub = 0;

            UInt32 uiThisLogSize = 0;
            UInt32 uiBIN_REVISION = 2;
            BinaryLogFile acBinLog = new BinaryLogFile();
            FileStream fs = (FileStream)acBinLog.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);
            long TopOfs = fs.Position;
            long strlenfs = 0;
            // Stays 16 when the data is invalid; on the valid path it is replaced by the measured
            // offset of the size field.
            long ltSizeHeader = 16;

            // Validity is judged from the status byte, not from blStatus, and it decides both the
            // sizes and the body layout. Example: 3 zones give uiSizeAll = 4 + 3 * 16 = 52 (one
            // UInt32 size field plus four UInt32 per zone), and a log size of 22 + 52 = 74.
            iRet = GetSTStatus(this.m_Status);
            if (iRet == (int)RETSTS.PASS)
            {//Data valid
                //Data of table 3
                uiSizeAll += 4 + (m_ziData.uiNumZone * 16);
                uiSizeSub = 22;
                uiThisLogSize = uiSizeSub + uiSizeAll;
            }
            else
            {//Data invalid
                uiSizeSub = 22;
                uiThisLogSize = uiSizeSub;
            }

            //Header
            acBinLog.SaveLogHeader(uiThisLogSize, (uint)OriginaterCode.Zone_Data, uiBIN_REVISION, uiSizeSub, fs);

            //Status
            acBinLog.WriteByte(m_Status, fs);

            //Result data
            if (iRet == (int)RETSTS.PASS)
            {//Data valid
                // The third byte is written as 0; DecodeBinFile parses the zone table only when
                // this byte reads back as 0.
                acBinLog.WriteByte((byte)m_ziData.uiNumPhyHd, fs);
                acBinLog.WriteByte((byte)m_ziData.uiNumZone, fs);
                acBinLog.WriteByte((byte)0, fs);
                acBinLog.WriteUInt16((UInt16)m_ziData.uiSkewDeg, fs);
                //Table of sub header
                ltSizeHeader = fs.Position - TopOfs;
                // ltSizeHeader was measured from TopOfs just before this size field, so the
                // updated header records where the table part starts.
                acBinLog.WriteUInt32(uiSizeAll, fs);
                //Table 3
                for (iLoopCnt = 0; iLoopCnt < m_ziData.uiNumZone; iLoopCnt++)
                {
                    // Each zone takes 16 bytes in the order begin, end, cylinder count, sector
                    // count, the same order DecodeBinFile reads.
                    acBinLog.WriteUInt32((UInt32)m_ziData.uiBegPhyCyl[iLoopCnt], fs);
                    acBinLog.WriteUInt32((UInt32)m_ziData.uiEndPhyCyl[iLoopCnt], fs);
                    acBinLog.WriteUInt32((UInt32)m_ziData.uiNumPhyCyl[iLoopCnt], fs);
                    acBinLog.WriteUInt32((UInt32)m_ziData.uiNumPhySct[iLoopCnt], fs);
                }
            }
            else
            {
                // Invalid data keeps the same five-byte block, with the zone count and skew zeroed
                // but no size field or table, so the status words still follow it directly.
                acBinLog.WriteByte((byte)m_ziData.uiNumPhyHd, fs);
                acBinLog.WriteByte((byte)0, fs);
                acBinLog.WriteByte((byte)0, fs);
                acBinLog.WriteUInt16((UInt16)0, fs);
            }

            //Rev2 setting
            acBinLog.WriteUInt16(usMFGPRdStatus, fs);
            // Both words are appended on each path; they are the revision 2 addition that
            // DecodeBinFile reads when uiRev >= 2.
            acBinLog.WriteUInt16(usZONERdStatus, fs);

            //TotalSize
            strlenfs = fs.Position - TopOfs;

            //Final process
            acBinLog.SaveLogHeaderUpDate((uint)strlenfs, (uint)OriginaterCode.Zone_Data, uiBIN_REVISION, (UInt32)ltSizeHeader, fs);
            // The header is first rewritten with the measured length, then the stream opened above
            // is closed here.
            fs.Close();
            return;
        }
        /// <summary>
        /// The stream must be positioned at the record's status byte, with at least uiSizeAll bytes
        /// left. Returns PASS only when the status is valid and the zone count is non-zero; a short
        /// stream, a failed status or zero zones return FAIL.
        /// </summary>
        public override UInt32 DecodeBinFile(FileStream fs, UInt32 uiSizeAll, UInt32 uiRev, UInt32 uiSizeHead, UInt32 uiOrg)
        {
            int iRet = 0;
            UInt32 uiIdx;		//Subheadder size
            BinaryLogFile Binary = new BinaryLogFile();

            if ((fs.Length - fs.Position) >= (long)uiSizeAll)
            {
                //Status
                m_Status = Binary.ReadByte(fs);
                m_ziData.uiNumPhyHd = Binary.ReadByte(fs);
                m_ziData.uiNumZone = Binary.ReadByte(fs);
                // uiIdx first holds the third byte, which must be 0 for the table to be read, and
                // is then reused as the loop index.
                uiIdx = Binary.ReadByte(fs);
                m_ziData.uiSkewDeg = Binary.ReadUInt16(fs);

                //Data judge
                iRet = GetSTStatus(m_Status);
                if (iRet == (int)RETSTS.PASS && m_ziData.uiNumZone > 0)
                {//Status=Pass
                    // Skips the UInt32 size field that SaveBinaryLog writes before the table.
                    Binary.ReadUInt32(fs);
                    if (uiIdx == 0)
                    {
                        //Table 3
                        m_ziData.uiBegPhyCyl = new UInt32[m_ziData.uiNumZone];
                        // The arrays are sized from the stored zone count and replace any earlier
                        // table.
                        m_ziData.uiNumPhyCyl = new UInt32[m_ziData.uiNumZone];
                        m_ziData.uiNumPhySct = new UInt32[m_ziData.uiNumZone];
                        m_ziData.uiEndPhyCyl = new UInt32[m_ziData.uiNumZone];
                        for (uiIdx = 0; uiIdx < m_ziData.uiNumZone; uiIdx++)
                        {
                            m_ziData.uiBegPhyCyl[uiIdx] = Binary.ReadUInt32(fs);
                            m_ziData.uiEndPhyCyl[uiIdx] = Binary.ReadUInt32(fs);
                            m_ziData.uiNumPhyCyl[uiIdx] = Binary.ReadUInt32(fs);
                            m_ziData.uiNumPhySct[uiIdx] = Binary.ReadUInt32(fs);
                        }
                    }
                }
                else
                {//Status=Fail
                    // On this path the arrays left in m_ziData from earlier are kept.
                    iRet = (int)RETSTS.FAIL;
                }

                //Rev2 Processing
                if (uiRev >= 2)
                {
                    usMFGPRdStatus = Binary.ReadUInt16(fs);
                    usZONERdStatus = Binary.ReadUInt16(fs);
                }
            }
            else
            {
                iRet = (int)RETSTS.FAIL;
            }
            return (uint)iRet;
        }	//Outside of class must be return
    }
}
