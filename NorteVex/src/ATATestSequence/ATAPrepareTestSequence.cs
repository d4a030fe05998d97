/*
 * Runs the preparation stage of an ATA test sequence and records its outcome. SetParameters turns
 * the script item name into flags, and RunThread then calls ExcutePrepareTestSequence, which
 * branches on ChkBusResult. Zero means identify the drive, optionally switch SMART error logging,
 * record a DIAG event, gather extended drive info, and at security level 5 or above run a lab
 * request and read an EEPROM dump. Any other value runs a data-bus check. Both paths copy the
 * chosen test's step result, write three byte buffers through SaveBinaryLog and store that test's
 * result code, and DecodeBinFile reads the buffers back in the same order.
 */
using System;



using NorteVexDirectIO;

using NorteVex.Common;

using NorteVex.HDDTestSequence;

using NorteVex.ATABrilanixTestSequence;

using System.Threading;

using System.IO;




namespace NorteVex.ATATestSequence
{
    public sealed class ATAPrepareTestSequence : ATATests 
    {
       /// <summary>
       /// Zero selects the identify path, and any other value selects the data-bus check, which
       /// receives it as its result status; set it before ExcutePrepareTestSequence runs.
       /// </summary>
       public uint ChkBusResult;
       /// <summary>
       /// Read only on the data-bus path; they start empty rather than null.
       /// </summary>
       public uint[] uiCompareBuffer1 = new uint[0];
       public uint[] uiCompareBuffer2 = new uint[0];

       /// <summary>
       /// These three flags are set only by SetParameters and only ever to true, so a second call
       /// never clears a flag an earlier item turned on.
       /// </summary>
       bool blFALabScript;
       bool blDIgnoreDCO = false;
       bool blMADisable = false;
       
       /// <summary>
       /// Kept non-null because SaveBinaryLog writes its Length; it is filled by the lab request or
       /// the EEPROM read, and on failure reset to an empty array.
       /// </summary>
       public byte[] bEEPROMDump = new byte[0];
       public string stVelviBexOptionTest ="";

       /// <summary>
       /// Null results from the event recorder are replaced with empty arrays so the binary log can
       /// always write a length for them.
       /// </summary>
       public byte[] bDIAGSector = new byte[0];
       public byte[] bLatestEventDIAGSector = new byte[0];

       

       public UserInfoStruct m_userInfo;    
       public ATAPrepareTestSequence()
        {
        }
        /// <summary>
        /// Only this constructor calls InitParam; the other two just store the drive info.
        /// </summary>
        public ATAPrepareTestSequence(ref DirectIO diTest, ref PortInfo ptAtaIO, ref HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
        }
        public ATAPrepareTestSequence(HDDInfoStruct Hdd_info)
        {
            m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// The lock covers only this read, and m_Progress moves through 0, 0.1, 0.5, 0.8 and 0.9
        /// during a run.
        /// </summary>
        public override double GetProgress()
        {
            double dValue;
            lock (this)
            {
                   dValue = m_Progress;
            }

            return dValue;
        }

        //executing in the Thread
        public override int RunThread()
        {
            return ExcutePrepareTestSequence();
        }

        //Initial Test parameters
        public override void SetParameters(TestConditionStruct  TestCondition)
        {

            // Matching ignores case and spaces, so "FA Lab Request" becomes "FALABREQUEST" and
            // matches.
            if (TestCondition.ItemName.ToUpper().Replace(" ","").Contains("FALABREQUEST"))
            {
                blFALabScript=true;
            }

            if (TestCondition.ItemName.ToUpper().Replace(" ","").Contains("FAITESTSEQUENCE"))
            {
                blDIgnoreDCO =  true;
            }
            // Unlike the other checks, this one is case-sensitive, keeps spaces and uses the
            // display name.
            if (TestCondition.ItemNameForDisplay.Contains("Firmware Update") )
            {
                blDIgnoreDCO = true;
            }

            if (TestCondition.ItemName.ToUpper().Replace(" ", "").Contains("MADISABLE"))
            {
                blMADisable = true;
            }

            // Kept as given; the table lookup and GetVelviBexOptionTestCode strip spaces before
            // comparing, but the DQA check below compares it exactly.
            stVelviBexOptionTest = TestCondition.ItemName;
      

        }

        /// <summary>
        /// Returns the last status the identify path produced, or 0 on the bus path; the pass or
        /// fail outcome for logging goes separately to m_iRsltCode.
        /// </summary>
        public int ExcutePrepareTestSequence()
        {
            int iResultCode = 0;
            HDDTests objTest = new HDDTests();
            m_Progress = 0;
  
            if (ChkBusResult == (uint)0)
            {
                //IDENTIFY command
                IdentifyCheck objIdentifyCheck = new IdentifyCheck(m_diTest, m_ptAtaIO, m_Hddinfo);

                iResultCode=objIdentifyCheck.ExcuteCheckIdentify(blMADisable);
                // Identify refreshes the drive info, and every later step works from this copy.
                m_Hddinfo = objIdentifyCheck.GetHddinfo();
                SetLogText(objIdentifyCheck.GetErrorLog());  
                m_Progress = 0.1;
                
               
                //Check DCO of WP models and disable SMART error logging
                if (iResultCode == 0)
                {

                    // Only drives with ProductType 2, a Category other than 8 and error logging on
                    // qualify; when DCO is to be ignored, the drive info is flagged instead of
                    // switching logging.
                    if (m_Hddinfo.ProductType == 2 && m_Hddinfo.Category != 8  && m_Hddinfo.blErrorLogging )
                    {
                        if (!blDIgnoreDCO)
                        {
                            ATASwitchSMARTErrorLogging objDisErrorLogging = new ATASwitchSMARTErrorLogging(ref m_diTest, ref m_ptAtaIO, ref m_Hddinfo);
                            objDisErrorLogging.ExcuteDisableSMARTErrorLogging();
                            SetLogText(objDisErrorLogging.GetErrorLog());                                               
                            m_Hddinfo = objDisErrorLogging.GetHddinfo();
                        }
                        else
                        {
                            m_Hddinfo.blIgnoreDCO =true;
                        }
                    }


                   
                    //save test code to Velvibex Event Log manage record Performe DIAG sector
                    RecordVelviBexEventLog objRecEvent;
                    objRecEvent = new RecordVelviBexEventLog(m_diTest, m_ptAtaIO, m_Hddinfo);
                    TestRevisionManagement objREVManage = new TestRevisionManagement();
                    TestRevisionManagementStruct objREVManageItem = new TestRevisionManagementStruct();

                    bool stdSeq = false;
                    bool basic = false;
                    ushort usTestCode = 0xFFFF;

                    bool blRecord = false;


                    // The first table entry whose script name matches, ignoring case and spaces,
                    // supplies the basic flag and test code with stdSeq false; if none matches,
                    // the name-based fallback below decides all three values.
                    for (int i = 0; i < objREVManage.TestScriptTableList.Count; i++)
                    {
                        objREVManageItem.Init();
                        objREVManageItem = (TestRevisionManagementStruct)objREVManage.TestScriptTableList[i];
                        if (objREVManageItem.stScriptName.ToUpper().Replace(" ", "") == stVelviBexOptionTest.ToUpper().Replace(" ", ""))
                        {
                            stdSeq = false;
                            basic = objREVManageItem.blBasicTest;
                            usTestCode = objREVManageItem.usTestCode;
                            blRecord = true;
                            break;
                        }

                    }

                    if (!blRecord)
                    {
                        usTestCode = GetVelviBexOptionTestCode(ref stdSeq, ref basic);
                    }


                    objRecEvent.RecordEvent_Sequence("DIAG", stdSeq, basic, SecurityLevel, usTestCode);
               
                    bDIAGSector = objRecEvent.pSummarySector;

                    if (bDIAGSector == null)
                    {
                        bDIAGSector = new byte[0];
                    }

                    bLatestEventDIAGSector = objRecEvent.pLatest8Sector;

                    if (bLatestEventDIAGSector == null)
                    {
                        bLatestEventDIAGSector = new byte[0];
                    }


                    // Exact comparison: case and spaces must match this text.
                    if (stVelviBexOptionTest == "STD SEQ + DQA Option")
                    {
                        m_Hddinfo.blOutPutFAData = true;
                    }



                    //GET DEFECT LIST, GET SMART VALUE
                    ATATests objATATest = new ATATests();
                    // The fresh test object inherits security level, IO, drive info and the
                    // identify step result, and GetExtendedHDDInfo then updates m_Hddinfo through
                    // ref.
                    objATATest.InitializeStepResult();
                    objATATest.SecurityLevel = SecurityLevel;
                    objATATest.SetIO( m_diTest, m_ptAtaIO);
                    objATATest.SetHddinfo(m_Hddinfo);

                    objATATest.SetStepResult(objIdentifyCheck.GetStepResultStruct());
                    objATATest.GetExtendedHDDInfo(m_diTest, m_ptAtaIO, m_ptAtaIO.bPortIndex, ref m_Hddinfo);
                    SetLogText(objATATest.GetErrorLog());
                    //Read  register - status          
                    iResultCode = GetSTStatus(ReadStatus(m_diTest, m_ptAtaIO));
                    m_Progress = 0.5;
                    //FALab request
                    if (iResultCode == 0)
                    {
                        // The lab request runs only at security level 5 or above and only when the
                        // item name asked for it.
                        if (SecurityLevel >= 5 && blFALabScript)
                        {
                            FALABRequest objFALABRequest = new FALABRequest(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);
                            objFALABRequest.SecurityLevel = SecurityLevel;
                            iResultCode = objFALABRequest.ExcuteFALABRequest();
                            SetLogText(objFALABRequest.GetErrorLog());

                            // A dump taken here makes the later EEPROM read skip itself for
                            // firmware generations other than 1.
                            if (objFALABRequest.m_EEPROM != null && objFALABRequest.m_EEPROM.Length != 0)
                            {
                                bEEPROMDump = bCastBuffer(objFALABRequest.m_EEPROM);
                            }

                            objFALABRequest.SetStepResult(objATATest.GetStepResultStruct());
                            // A failed request keeps the result code ExcuteFALABRequest gave it.
                            if (iResultCode == 0)
                            {
                                // A successful request is reported as stop flag 0 with result code
                                // 1.
                                objFALABRequest.SetTestStopFlag(0);
                                objFALABRequest.SetResultCode(1);
                            }
                            objTest = objFALABRequest;

                            m_Progress = 0.8;
                        }
                        else
                        {
                            objATATest.SetTestStopFlag(0);
                            objATATest.SetResultCode(1);
                            objTest = objATATest;
                        }
                    }
                    else
                    {
                        objTest = objATATest;

                        // Code 896 becomes the primary L1 error when none is set yet; otherwise it
                        // is appended to the list, and the step is marked with stop flag 16 and
                        // result code 3.
                        if (0 == objATATest.GetL1ErrortCode())
                        {
                            objATATest.SetL1ErrortCode(896);
                        }
                        else
                        {
                            objATATest.AddL1ErrorCodeList(896);
                        }
                        
                        objATATest.SetTestStopFlag(16);
                        objATATest.SetResultCode(3);
                    }
                }
                else
                {
                    // A failed identify becomes the reported test, and no DIAG event or extended
                    // info is collected.
                    objTest = objIdentifyCheck;
                }

                // Runs whether or not identify succeeded; generation 1 always reads the virtual
                // EEPROM and replaces any lab dump, while other generations read only when no dump
                // exists yet.
                if (ChkBusResult == (uint)0 && this.SecurityLevel >= 5)
                {
                    int returnStatus = -1;
                    BrilanixReadEEPROM objBrilanixReadEEPROM1 = new BrilanixReadEEPROM(m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst);

                    if (m_Hddinfo.FirmwareGeneration == 1)
                    {
                        returnStatus = objBrilanixReadEEPROM1.GetVirtualEEPROM();
                        if (returnStatus == 0)
                        {
                            bEEPROMDump = bCastBuffer(objBrilanixReadEEPROM1.buffer);
                        }
                        else
                        {
                            bEEPROMDump = new byte[0];
                        }
                    }
                    else
                    {
                        if (bEEPROMDump == null || bEEPROMDump.Length == 0)
                        {
                            returnStatus = objBrilanixReadEEPROM1.GetEEPROM();
                            if (returnStatus == 0)
                            {
                                bEEPROMDump = bCastBuffer(objBrilanixReadEEPROM1.buffer);
                            }
                            else
                            {
                                bEEPROMDump = new byte[0];
                            }
                        }
                    }

                    
                }
               
            }//end if (ChkBusResult == (uint)0)
            else
            {
                //Checkbus test
                CheckDataBus objCheckBus = new CheckDataBus(m_diTest, m_ptAtaIO, m_Hddinfo);
                // The compare buffers and ChkBusResult must be assigned before this path runs,
                // since they are passed straight in.
                objCheckBus.SetTestStartTime(DateTime.Now);
                objCheckBus.uiResultStatus = ChkBusResult;
                objCheckBus.m_CompareBuffer1 = uiCompareBuffer1;
                objCheckBus.m_CompareBuffer2 = uiCompareBuffer2;
                objCheckBus.ExcuteCheckDataBus();
                objCheckBus.SetTestEndTime(DateTime.Now);
                SetLogText(objCheckBus.GetErrorLog());
                SetLogTextStandard(m_strErrMsg);
                objTest = objCheckBus;
                m_Progress = 0.8;
            }

            // Whichever object was chosen above supplies the step result and, after the log is
            // saved, the result code.
            m_StepResult = objTest.GetStepResultStruct();
            m_Progress = 0.9;
            //Save Binary Log
            SaveBinaryLog();
            // This can differ from the returned value; after a successful lab request iResultCode
            // is 0 while the result code is 1.
            m_iRsltCode = objTest.GetResultCode();
            return iResultCode;
        } //end Execute




        /// <summary>
        /// Spaces are removed but case is kept, so "Standard Sequence + MBR Erase" gives 0x1004
        /// with BASIC true and STD_SEQ false; plain "Standard Sequence" sets both flags but keeps
        /// 0xFFFF, and an unknown name gives 0xFFFF with both flags false.
        /// </summary>
        public ushort GetVelviBexOptionTestCode(ref bool STD_SEQ, ref bool BASIC)
        {
            ushort usTestCode = 0xFFFF;
            STD_SEQ = false;
            BASIC = false;

            switch (stVelviBexOptionTest.Replace(" ", ""))
            {
                case "StandardSequence":
                    STD_SEQ = true;
                    BASIC = true;
                    break;

                case "StandardSequence+SequentialReadVerify":
                    usTestCode = 0x1001;
                    BASIC = true;
                    break;

                case "StandardSequence+SequentialWriteRead":
                    usTestCode = 0x1002;
                    BASIC = true;
                    break;

                case "StandardSequence+SequentialReadWrite":
                    usTestCode = 0x1003;
                    BASIC = true;
                    break;

                case "StandardSequence+MBRErase":
                    usTestCode = 0x1004;
                    BASIC = true;
                    break;                

                default:
                    break;
            }
      

            return usTestCode;
        }

        /// <summary>
        /// A header is written first with placeholder sizes, then three length-prefixed buffers,
        /// and finally the header is rewritten with the measured size and a header offset of 16.
        /// </summary>
        public override void SaveBinaryLog()
        {
            uint uiSizeAll = 0;                   //all size of the section
            uint uiSizeOneSect = 1;               //section longth
            uint uiRev = 0;                			//log file's revision value
            uint uiSizeHead = 0;                 	//header longth

            BinaryLogFile pBinFile = new BinaryLogFile();
            FileStream fs = (FileStream)pBinFile.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);




            // Taken before the header is written, so the measured size includes the header.
            long lOldPos = fs.Position;

            //header offset
            long lHeadAdd = 16;
            long lResultSize = 0;

            //base data
            pBinFile.SaveLogHeader(uiSizeAll + uiSizeHead, (uint)OriginaterCode.PrepareTestSeq, uiSizeOneSect, uiRev, fs);

            //save EEPROM dump
            pBinFile.WriteUInt32((UInt32)bEEPROMDump.Length, fs);
            pBinFile.WriteBuffer(bEEPROMDump, fs);

            pBinFile.WriteUInt32((UInt32)bDIAGSector.Length, fs);
            pBinFile.WriteBuffer(bDIAGSector, fs);

            pBinFile.WriteUInt32((UInt32)bLatestEventDIAGSector.Length, fs);
            pBinFile.WriteBuffer(bLatestEventDIAGSector, fs);

            // Covers the header plus all three length fields and buffers.
            lResultSize = fs.Position - lOldPos;

            //update header  
            pBinFile.SaveLogHeaderUpDate((UInt32)(lResultSize), (uint)OriginaterCode.PrepareTestSeq, uiSizeOneSect, (UInt32)lHeadAdd, fs);

            fs.Close();
        }
        //decode EEPROM result
        public override UInt32 DecodeBinFile(FileStream fs,UInt32 uiSizeAll, UInt32 uiRev, UInt32 uiSizeHead, UInt32 uiOrig)
        {
            UInt32 uiResult = 0;

            BinaryLogFile pBinFile = new BinaryLogFile();

            if (fs.Length - fs.Position < uiSizeAll)
            {
                uiResult = 1;
                return uiResult;

            }

            // Fields must be read in the order SaveBinaryLog wrote them: a length, then that many
            // bytes.
            int iLen = (int)pBinFile.ReadUInt32(fs);
            bEEPROMDump = new byte[iLen];
            bEEPROMDump = pBinFile.ReadBytes(iLen, fs);


            if (uiRev >= 1)
            {
                iLen = (int)pBinFile.ReadUInt32(fs);
                bDIAGSector = new byte[iLen];
                bDIAGSector = pBinFile.ReadBytes(iLen, fs);


                iLen = (int)pBinFile.ReadUInt32(fs);
                bLatestEventDIAGSector = new byte[iLen];
                bLatestEventDIAGSector = pBinFile.ReadBytes(iLen, fs);

            }

            return uiResult;

        }//End of decode bin file

        //set csv file data
        public override void SetCSVDataRef(ref LogCSVFile logCSV)
        {
            // Drive info is added before user info, and m_userInfo is only ever set from outside
            // this class.
            logCSV.AddStepResult(m_Hddinfo);
            logCSV.AddStepResult(m_userInfo);
           
        }

    }//end of class
}
