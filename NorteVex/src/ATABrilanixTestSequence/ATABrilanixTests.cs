/*
 * Looks up and loads the text for extended status codes, and decides whether a drive uses the
 * vendor-unique 48-bit LBA mode. Both message routines copy the gzip file FJEX.BIN from the
 * application folder to a temp file, unzip it into a second temp file and then read tab-separated
 * lines. GetExtendedMsg stops at the first match for one code. SetExtendedMsgTable loads every
 * valid line into ExtMsgTable. TimeStampComparer orders RsvRDMErrorLogStruct records for ArrayList
 * sorting, and EvtHead and EvtBody hold one event log header and one event record.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AxMSFlexGridLib;
using MSFlexGridLib;
using Microsoft.Win32;
using NorteVex.GUI.PCICard;
using NorteVex.Common;
using NorteVex.FAT;
using NorteVex.ATATestSequence;

namespace NorteVex.ATABrilanixTestSequence
{
    //	Time stamp sorting class
    public class TimeStampComparer : IComparer
    {
        /// <summary>
        /// Chooses the ordering Compare uses; TimeSTamp is the only key declared.
        /// </summary>
        public SortKey Key = SortKey.TimeSTamp;
        public enum SortKey : int {
            TimeSTamp = 0,	//	Hours -> Sec -> LBA
        }

        /// <summary>
        /// Orders by ulTempHour, then usTempSec, then ulErrLba, and returns 0 only when all three
        /// are equal. For example, records (5 h, 10 s, LBA 200) and (5 h, 10 s, LBA 100) give 1, so
        /// the lower LBA sorts first. Both arguments must be RsvRDMErrorLogStruct values, or the
        /// casts throw.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            RsvRDMErrorLogStruct Log1, Log2;
            Log1 = (RsvRDMErrorLogStruct)x;
            Log2 = (RsvRDMErrorLogStruct)y;

            if (Key == SortKey.TimeSTamp)
            {
                //	Hours
                if (Log1.ulTempHour < Log2.ulTempHour)
                {
                    return (-1);
                }
                else if (Log1.ulTempHour == Log2.ulTempHour)
                {
                    //	Sec
                    if (Log1.usTempSec < Log2.usTempSec)
                    {
                        return (-1);
                    }
                    else if (Log1.usTempSec == Log2.usTempSec)
                    {
                        //	LBA
                        if (Log1.ulErrLba < Log2.ulErrLba)
                        {
                            return (-1);
                        }
                        else if (Log1.ulErrLba == Log2.ulErrLba)
                        {
                            return (0);
                        }
                        else
                        {
                            return (1);
                        }
                    }
                    else
                    {
                        return (1);
                    }
                }
                else
                {
                    return (1);
                }
            }
            return (1);

        }

    }	//	End of TimeStampComparer class

    public struct EvtHead
    {
        public UInt64 PointOfCurEvt;
        public UInt64 NumOfAvailEvt;
        public UInt16 NumOfWrap;

        /// <summary>
        /// Clears the pointer, the count and the wrap counter so the header can be reused for the
        /// next log.
        /// </summary>
        public void Reset()
        {
            PointOfCurEvt = 0;
            NumOfAvailEvt = 0;
            NumOfWrap = 0;
        }
    }

    public struct EvtBody
    {
        public UInt16 EvtCode;
        public string EvtName;
        public UInt64 SysTimeHours;
        public UInt16 SysTimeSec;
        public UInt64 ulPhyCyl;
        public UInt16 usHead;
        public UInt16 usSector;
        public Int16 sTemperature;
        public UInt64 LBA;
        public UInt16 SCode;
        public string SCodeMsg;
        public UInt16 Status;
        public Byte[] EvtDat;
        public UInt64 ulUEC;
        public string UECMsg;

        /// <summary>
        /// Sets fresh empty strings and a new 64-byte EvtDat on each call, so no earlier event data
        /// stays in the array.
        /// </summary>
        public void Reset()
        {
            EvtCode = 0;
            EvtName = "";
            SysTimeHours = 0;
            SysTimeSec = 0;
            ulPhyCyl = 0;
            usHead = 0;
            usSector = 0;
            LBA = 0;
            SCode = 0;
            SCodeMsg = "";
            Status = 0;
            ulUEC = 0;
            UECMsg = "";
            EvtDat = new Byte[64];
        }
    }

    public class ATABrilanixTests : ATATests
    {
        /// <summary>A command that passed, as GetStatus decodes it.</summary>
        protected const int ERROR_ATA_SUCCESS = (int)NorteVex.ATACommands.ATAStatus.STATUS_IDLE;

        /// <summary>
        /// Holds ExtendMsgTable entries. SetExtendedMsgTable replaces it only after the file has
        /// been unzipped.
        /// </summary>
        public System.Collections.ArrayList ExtMsgTable = new ArrayList();

        public ATABrilanixTests()
        {
        }

        /// <summary>
        /// Returns false with an empty message if FJEX.BIN is missing, the unzip fails or no line
        /// matches. Otherwise it returns the trimmed third column of the first matching line.
        /// </summary>
        public bool GetExtendedMsg(UInt16 ExtCode, ref string ExtendedMsg)
        {
            string sStartUpPath = Application.StartupPath;
            string sStdFile = sStartUpPath + @"\FJEX.BIN";

            string sTempFile1 = Path.GetTempFileName();
            string sTempFile2 = Path.GetTempFileName();

            if (!File.Exists(sStdFile)) 
            {
                ExtendedMsg = "";
                return (false);
            }
            // Unzips a copy in the temp folder, so the file in the application folder is never
            // opened or changed.
            File.Copy(sStdFile, sTempFile1, true);

            // unzip
            GZLibClass GZLibObj = new GZLibClass();
            Int32 ReturnV = GZLibObj.UnZipFile(sTempFile1, ref sTempFile2,true);
            if (ReturnV != 0)
            {
                // Removes both temp files before reporting failure, because the output file may be
                // partly written.
                MyFileDelete(sTempFile1);
                MyFileDelete(sTempFile2);
                ExtendedMsg = "";
                return (false);
            }
            MyFileDelete(sTempFile1);

            StreamReader r = new System.IO.StreamReader(sTempFile2, System.Text.Encoding.Default);

            bool ret = false;

            while (r.Peek() != (-1))
            {
                string line = r.ReadLine();

                if (line != "")
                {
                    string s = line;

                    string[] items = s.Split(new char[] { '\t' });
                    if (items.Length >= 3)
                    {
                        if (CheckString(ref items[1], 2))
                        {
                            string sExtStat = items[1];

                            // The code in column two may end in "H". Only the hex digits before
                            // that mark are read: "1A2BH" gives index 4, so "1A2B" converts to
                            // 0x1A2B. Without "H" the whole field is used.
                            int iBlockIndex = sExtStat.IndexOf("H");
                            if (iBlockIndex == -1) iBlockIndex = sExtStat.Length;

                            // Only fields of up to four hex digits are converted, so the value
                            // always fits a UInt16.
                            if (iBlockIndex <= 4)
                            {
                                UInt16 iExtStat = Convert.ToUInt16(sExtStat.Substring(0, iBlockIndex), 16);
                                if (iExtStat == ExtCode)
                                {
                                    ExtendedMsg = items[2].Trim();
                                    ret = true;
                                    // Stops at the first match, so later lines with the same code
                                    // are ignored.
                                    break;
                                }
                            }
                        }
                    }// if (items)
                }
            }	// while

            // Closes the reader before deleting, since the unzipped file cannot be removed while
            // the stream holds it open.
            r.Close();
            MyFileDelete(sTempFile2);

            return ret;
        }

        /// <summary>
        /// Rebuilds ExtMsgTable from every line with at least three tab-separated columns and a
        /// valid code field. It returns false only when the file is missing or the unzip fails, and
        /// in those cases the previous table is left as it was.
        /// </summary>
        public bool SetExtendedMsgTable()
        {
            string sStartUpPath = Application.StartupPath;
            string sStdFile = sStartUpPath + @"\FJEX.BIN";

            string sTempFile1 = Path.GetTempFileName();
            string sTempFile2 = Path.GetTempFileName();

            if (!File.Exists(sStdFile))
            {
                return (false);
            }

            File.Copy(sStdFile, sTempFile1, true);

            // unzip
            GZLibClass GZLibObj = new GZLibClass();
            Int32 ReturnV = GZLibObj.UnZipFile(sTempFile1, ref sTempFile2,true);
            if (ReturnV != 0)
            {
                MyFileDelete(sTempFile1);
                MyFileDelete(sTempFile2);
                return (false);
            }
            MyFileDelete(sTempFile1);

            StreamReader r = new System.IO.StreamReader(sTempFile2, System.Text.Encoding.Default);

            // Starts a new list, so the entries from an earlier load are dropped rather than
            // duplicated.
            ExtMsgTable = new System.Collections.ArrayList();

            bool result = true;

            while (r.Peek() != (-1))
            {
                string line = r.ReadLine();

                if (line != "")
                {
                    string s = line;

                    string[] items = s.Split(new char[]{'\t'});

                    if (items.Length >= 3)
                    {
                        if (CheckString(ref items[1],2) && items[1].Length >= 4)
                        {
                            // Unlike GetExtendedMsg, this reads only the first four characters as
                            // hex, so "1A2BH" gives 0x1A2B and a field shorter than four
                            // characters is skipped.
                            UInt16 ExtCode = Convert.ToUInt16(items[1].Substring(0,4), 16);

                            ExtendMsgTable addItemList = new ExtendMsgTable();
                            addItemList.ExtCode = ExtCode;
                            addItemList.Msg = items[2];
                            // The fourth column is optional, and lines without it get an empty
                            // display message.
                            if (items.Length > 3)
                            {
                                addItemList.DspMsg = items[3];
                            }
                            else
                            {
                                addItemList.DspMsg = "";
                            }
                            ExtMsgTable.Add(addItemList);
                        }
                    }// if
                }
            }

            r.Close();
            MyFileDelete(sTempFile2);
            return result;
        }

        /// <summary>
        /// Sets Over48BitLBAFlag for FJV-category drives other than VikingA, and for FJU-category
        /// VikingU drives. It only ever sets the flag to true; a flag that is already true is left
        /// as it is.
        /// </summary>
        protected void SetVU48BitFlag(ref HDDInfoStruct Hddinfo)
        {
            if (Hddinfo.Over48BitLBAFlag == false)
            {
                if ((Hddinfo.Category == CATEGORY.PRODUCT_FJV) && (Hddinfo.ModelType != PRODUCT_TYPE.fjModel_VikingA))
                {
                    Hddinfo.Over48BitLBAFlag = true;
                }
                else if ((Hddinfo.Category == CATEGORY.PRODUCT_FJU) && (Hddinfo.ModelType == PRODUCT_TYPE.fjModel_VikingU))
                {
                    Hddinfo.Over48BitLBAFlag = true;
                }
            }
        }
    }
}
