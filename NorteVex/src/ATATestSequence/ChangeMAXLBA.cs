/*
 * Runs one test step that reads a drive's native maximum address and then issues a set-max-address
 * command. The target is either a chosen LBA or the native maximum itself. SetParameters picks the
 * target. RunThread then calls ExecuteSetMAXLBAEXE, which calls SetMAXLBA, turns the resulting
 * uiResultStatus into a pass/fail code and an appended error-code byte, builds the message text
 * with output(), and writes a record with SaveBinaryLog. DecodeBinFile reads that record back into
 * the same fields in the same order, so the write and read sequences must stay aligned.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATATestSequence
{
    /// <summary>
    /// Uncription : ChangeMAXLBA
    /// </summary>
    public class ChangeMAXLBA : ATATests
    {
        /// <summary>
        /// Set by SetMAXLBA and reset to zero at the start of ExecuteSetMAXLBAEXE; zero means
        /// success. The values 10, 11, 12, 21 and 22 are mapped to error-code bytes in
        /// ExecuteSetMAXLBAEXE and to message text in output().
        /// </summary>
        public uint uiResultStatus = 0; // Indicate if command is completed successfully
	    /// <summary>
	    /// The MaxLBA held in the drive info before any command is issued; it is only written to
	    /// the binary log next to the new and native values.
	    /// </summary>
	    public UInt64 PrevLBA = 0;
	    /// <summary>
	    /// Native maximum read from the drive. It becomes the target when SetMax is on, and in the
	    /// 48-bit path it is the bound used to classify a failed set.
	    /// </summary>
	    public UInt64 ulMaxAddress = 0;
	    /// <summary>
	    /// When true, SetMAXLBA replaces the requested target with the native maximum read from the
	    /// drive.
	    /// </summary>
	    bool SetMax = false;

        /// <summary>
        /// Step result copied to m_iRsltCode and written to the log: 1 when uiResultStatus is zero,
        /// 3 otherwise.
        /// </summary>
        public int rslt = 1;
        /// <summary>
        /// Target LBA. SetParameters overwrites it for options 1 to 10 and for a non-zero custom
        /// value; in the 48-bit path with SetMax it becomes the native maximum, so output() and the
        /// log show the address actually requested.
        /// </summary>
        public UInt64 ulsetLBA = 976773167 ; //500Gb
        /// <summary>
        /// Fixed targets chosen by TestOption1 values 1 to 10 in SetParameters.
        /// </summary>
        private const UInt64 ulsetLBA80GB = 156301487;
        private const UInt64 ulsetLBA120GB = 234441647;
        private const UInt64 ulsetLBA160GB = 312581807;
        private const UInt64 ulsetLBA250GB = 488397167;
        private const UInt64 ulsetLBA320GB = 625142447;
        private const UInt64 ulsetLBA400GB = 781422767;
	    private const UInt64 ulsetLBA500GB = 976773167;
	    private const UInt64 ulsetLBA640GB = 1250263727;
	    private const UInt64 ulsetLBA750GB = 1465149167;
	    private const UInt64 ulsetLBA1TB   = 1953525167;
        /// <summary>
        /// Seeds ErrCodeOption with a two-hex-digit prefix. ExecuteSetMAXLBAEXE appends one more
        /// byte to it on failure, or replaces the whole string with 0000 on success.
        /// </summary>
        public ChangeMAXLBA(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hdd_info;
            InitParam();
            Byte tmp = 0x87;
            m_StepResult.ErrCodeOption = tmp.ToString("X2");
        }

        public ChangeMAXLBA() { }
        
        /// <summary>
        /// Stores only the drive info and leaves m_diTest and m_ptAtaIO unassigned, while SetMAXLBA
        /// and SaveBinaryLog both use those fields.
        /// </summary>
        public ChangeMAXLBA(ref HDDInfoStruct Hdd_info)
            : base()
        {
            m_Hddinfo = Hdd_info;
        }

        /// <summary>
        /// Maps TestOption1 to a target. Values 0 and any unlisted value set SetMax, and 1 to 10
        /// pick a fixed constant. 0xFF takes TestOption2 as a custom LBA, or sets SetMax if it is
        /// zero; e.g. TestOption1 0xFF with TestOption2 1000 makes ulsetLBA 1000. SetMax is only
        /// ever set true here, never cleared.
        /// </summary>
        public override void SetParameters(TestConditionStruct TestCondition)
        {
            switch ((int)TestCondition.TestOption1)
            {
                case 0:
                    SetMax = true;
                    break;
                case 1:
                    ulsetLBA = ulsetLBA80GB;
                    break;
            
                case 2:
                    ulsetLBA = ulsetLBA120GB;
                    break;

                case 3:
                    ulsetLBA = ulsetLBA160GB;
                    break;

                case 4:
                    ulsetLBA = ulsetLBA250GB;
                    break;

                case 5:
                    ulsetLBA = ulsetLBA320GB;
                    break;

                case 6:
                    ulsetLBA = ulsetLBA400GB;
                    break;
                case 7:
                    ulsetLBA = ulsetLBA500GB;
                    break;

                case 8:
                    ulsetLBA = ulsetLBA640GB;
                    break;

                case 9:
                    ulsetLBA = ulsetLBA750GB;
                    break;

                case 10:
                    ulsetLBA = ulsetLBA1TB;
                    break;

                case 0xFF:
                    if((int)TestCondition.TestOption2 != 0)
                        ulsetLBA =(UInt64)TestCondition.TestOption2;
                    else
                        SetMax = true;
                    break;

                default:
                    SetMax = true;
                    break;
            }
        } //Fn_SetParameter

        /// <summary>
        /// Reads m_Progress under a lock on this instance so a monitoring thread gets a consistent
        /// value.
        /// </summary>
        public override double GetProgress()
        {
            double tmpProgress;
            lock (this)
            {
                tmpProgress = m_Progress;
            }
            return tmpProgress;
        }

        public override int RunThread()
        {
            return ExecuteSetMAXLBAEXE();
        } //Fn_RunThread

        /// <summary>
        /// output() must run after SetMAXLBA because it reads the status and addresses SetMAXLBA
        /// just set. The same text goes to both message buffers. The returned value is the raw
        /// command result from SetMAXLBA, while the pass/fail result goes to m_iRsltCode.
        /// </summary>
        public int ExecuteSetMAXLBAEXE()
        {
            int Rst = 0;
            
            m_StepResult.ErrorStepCode = (uint)OriginaterCode.ChangeMAXLBA;
            m_StepResult.ErrCodeL10_main = 0;
		    uiResultStatus = 0;

            Rst = SetMAXLBA(ulsetLBA, m_Hddinfo);

            m_strErrMsg.Append(this.output());
		    m_strErrMsg_STD.Append(this.output());
		
		    if(uiResultStatus != 0)
			    rslt = 3;
		    else
			    rslt = 1;

            // Known failure codes append one byte to the constructor's prefix. Any other value,
            // including zero, clears TestStopFlag and overwrites ErrCodeOption with 0000, dropping
            // the prefix.
            switch (uiResultStatus)
            {
                case 10:  //Set Max Address fail
                    m_StepResult.ErrCodeOption += ((ushort)0x1F).ToString("X2");
                    break;
                case 11:  //Device Busy
                    m_StepResult.ErrCodeOption += ((ushort)0x5F).ToString("X2");
                    break;
                case 80:  //Unkown File
                    m_StepResult.ErrCodeOption += ((ushort)0x1E).ToString("X2");
                    break;
                case 25:  //Unauthorized Drive
                    m_StepResult.ErrCodeOption += ((ushort)0xF0).ToString("X2");
                    break;
                case 24:  //Not support model
                    m_StepResult.ErrCodeOption += ((ushort)0xF0).ToString("X2");
                    break;
                case 21:  //LBA out of range
                case 22:  //This LBA has been set
                    m_StepResult.ErrCodeOption += ((ushort)0x1F).ToString("X2");
                    break;
                case 12:  //Read Naitive MaxAdd fail
                    m_StepResult.ErrCodeOption += ((ushort)0x1F).ToString("X2");
                    break;
                default:
                    m_StepResult.TestStopFlag = 0;
                    m_StepResult.ErrCodeOption = ((UInt16)0x0000).ToString("X4");
                    break;
            }

            m_Progress = 1.0;
            m_StepResult.TestEndTime = DateTime.Now;
            // SaveBinaryLog reads rslt, ErrCodeOption and TestEndTime, so it has to follow the
            // switch and the end-time assignment.
            SaveBinaryLog();
            m_iRsltCode = rslt;
            return Rst;
        }

        /// <summary>
        /// Chooses 28-bit or 48-bit commands: ProductType 1 uses 48-bit only for Category 4, and
        /// ProductType 2 uses 28-bit only for ModelType 1. Any other product type keeps the 48-bit
        /// default. The returned Rst is the result of the last command issued, with 1 a command
        /// error and 2 busy per the comments.
        /// </summary>
        private int SetMAXLBA(UInt64 ulLba, HDDInfoStruct m_HDDinfo)
        {
	        int Rst = 0;
	        bool EXTFlag = true; //true is 48 LBA Address
	        PrevLBA = m_Hddinfo.MaxLBA;

	        if(m_Hddinfo.ProductType == 1)
	        {
		        if(m_Hddinfo.Category == 4)//this is TJ Drive,and need to follow MTCategory2 Spec
			        EXTFlag = true;//use 48Bit ADDress
		        else
			        EXTFlag = false;//use 28Bit ADDress
	        }
	        else if(m_Hddinfo.ProductType == 2)
	        {
		        if(m_Hddinfo.ModelType == 1) //Standby Model use 28Bit ADDress
			        EXTFlag = false;
		        else
			        EXTFlag = true;
	        }
	
	        if(EXTFlag)
	        {
		        ReadNaitiveMaxAddressExt rNMAExt = new
			        ReadNaitiveMaxAddressExt(m_diTest, m_Hddinfo);
		        Rst = rNMAExt.IssueCommand(m_ptAtaIO);

		        if(Rst == 0)
		        {
			        ulMaxAddress = rNMAExt.Get48bitLBAaddress(m_ptAtaIO);

			        // With SetMax the field is updated as well as the local, so output() and the
			        // log report the native maximum as the set value.
			        if(this.SetMax)
			        {
				        ulsetLBA = ulMaxAddress;
				        ulLba = ulMaxAddress;
			        }

			        SetMaxAddressExt sMAExt = new 
				        SetMaxAddressExt(m_diTest, m_Hddinfo);
			        Rst = sMAExt.IssueCommand(m_ptAtaIO, ulLba);

			        // On a command error, the target is compared with the native maximum: equal
			        // gives 22, larger gives 21, smaller gives 10. For example, a target of 2000
			        // against a maximum of 1500 yields 21.
			        if(Rst == 1)//driver OK , Command Error
			        {
				        if(ulLba == ulMaxAddress)
					        uiResultStatus = 22;
				        else if (ulLba > ulMaxAddress)
					        uiResultStatus = 21;
				        else
					        uiResultStatus = 10;
			        }
			        else if(Rst == 2)//Device Busy
				        uiResultStatus = 11;
		        }
		        else //Driver Error Or Device Busy
		        {
			        // Any non-zero read result, driver error or busy alike, is reported as status
			        // 12 and the set command is skipped.
			        uiResultStatus = 12;
		        }
	        }
	        else
	        {
		        ReadNaitiveMaxAddress rNMA = new 
			        ReadNaitiveMaxAddress(m_diTest, m_Hddinfo);
		        Rst = rNMA.IssueCommand(m_ptAtaIO);

		        if(Rst == 0)
		        {
			        ulMaxAddress = rNMA.GetLBAaddress(m_ptAtaIO);
			
			        // In this path SetMax changes only the local target, so ulsetLBA keeps its
			        // earlier value. A target above the maximum sets 21, but the command is still
			        // issued, and a result of 1 or 2 replaces that status with 10 or 11.
			        if(this.SetMax)
			        {
				        ulLba = ulMaxAddress;
			        }
			        else if(ulLba > ulMaxAddress)
			        {	
				        uiResultStatus = 21;
			        }
			        SetMaxAddress sMA = new 
				        SetMaxAddress(m_diTest, m_Hddinfo);
			        Rst = sMA.IssueCommand(m_ptAtaIO, ulLba);

			        if(Rst == 1)
				        uiResultStatus = 10;
			        else if(Rst == 2)
				        uiResultStatus = 11;
			        else if(Rst == 0)
			        {
			        }
		        }
		        else //Driver Error Or Device Busy
		        {
			        uiResultStatus = 12;
		        }
	        }

	        return Rst;
        }
        
        /// <summary>
        /// Builds the text shown for the current status. The hex case labels are the same values
        /// SetMAXLBA sets in decimal; e.g. 0x15 is 21, 0x16 is 22 and 0x0C is 12. Unlisted values
        /// fall to default and print the success text with ulsetLBA.
        /// </summary>
        public StringBuilder output()
        {
            // save to the process form
            StringBuilder strErrMsg = new StringBuilder();
            switch (uiResultStatus)
            {
                case 0x00:     // success
                    strErrMsg.Append("         SetMaxAddress Command Completed !!\r\n");
                    strErrMsg.Append("         MaxLBA(HEX) = " + ulsetLBA + " ( " + ulsetLBA.ToString("X") + " h )\r\n");
                    break;

                case 0x15:
                    strErrMsg.Append("         LBA Out of Range ( 0 - " + ulMaxAddress.ToString("X") + "h)\r\n");
                    break;

                case 0x16:  
                    strErrMsg.Append("         This Drive have been MAX LBA\r\n");
                    break;

                case 0x0B:  //device busy
                    strErrMsg.Append("         Dirve Busy\r\n");
                    break;
                
                case 0x0A:
                    strErrMsg.Append("         SetMaxAddress Ext Command Fail\r\n");
                    break;

                case 0x0C:
                    strErrMsg.Append("         Read Naitive MaxAddress Command Fail\r\n");
                    break;

                case 0x50:
                    strErrMsg.Append("         Unkown File\r\n");
                    break;

                case 0x19:
                    strErrMsg.Append("         Unauthorized Drive\r\n");
                    break;

                case 0x18:
                    strErrMsg.Append("         Not Supoort Model\r\n");
                    break;

                default:
                    strErrMsg.Append("         SetMaxAddress Command Completed !!\r\n");
                    strErrMsg.Append("         MaxLBA(HEX) = " + ulsetLBA + " ( " + ulsetLBA.ToString("X") + " h )\r\n");
                    break;
            }
            return strErrMsg;
        }
        
        /// <summary>
        /// Save the Binary Log content of NorteVex
        /// </summary>        
        public override void SaveBinaryLog()
        {
            // Appends one record. A header is first written with zero sizes, followed by the
            // status byte, step result, error code, status code, a 30-character step name and the
            // native, previous and set addresses. The header is then rewritten with the measured
            // size. The field order must match DecodeBinFile.
            UInt32 uiReserved = 0;
            UInt32 uiCheckSum = 0;
            UInt32 uiOrigSize = 0;
            BinaryLogFile BinFile = new BinaryLogFile();

            Byte bIndex = m_ptAtaIO.bPortNum;
            FileStream fs = (FileStream)BinFile.Open(m_Hddinfo, m_ptAtaIO.bPortNum,true);
            long fsPos = fs.Position;
            long SizeHeadSt = 0x10;
            long SizeAllSt = 0x00;
            
            //(3)SavePublicLogHeader
            BinFile.SaveLogHeader(uiOrigSize + uiReserved, (uint)OriginaterCode.ChangeMAXLBA, uiCheckSum, uiOrigSize, fs);
            BinFile.WriteByte(m_Status, fs);
            //(4)Save StepResultStruct
            BinFile.WriteByte(m_StepResult.TestStopFlag, fs);
            BinFile.WriteDateTime(m_StepResult.TestStartTime, fs);
            BinFile.WriteDateTime(m_StepResult.TestEndTime, fs);
            BinFile.WriteByte((Byte)rslt, fs);
            // ErrCodeOption is parsed as hexadecimal, so a string such as 0000 becomes 0, and the
            // value must fit in 16 bits.
            UInt16 tempErrorCode = Convert.ToUInt16(m_StepResult.ErrCodeOption, 16);
            BinFile.WriteUInt16(tempErrorCode, fs);
            BinFile.WriteUInt32(uiResultStatus, fs);
            //(5)save other Variable
            BinFile.WriteStrToChars(m_StepNameDisplay, 30, fs);
            BinFile.WriteUInt64(ulMaxAddress, fs);
            BinFile.WriteUInt64(PrevLBA, fs);
            BinFile.WriteUInt64(ulsetLBA, fs);

            //(6)save 
            SizeAllSt = fs.Position - fsPos;
            BinFile.SaveLogHeaderUpDate((uint)SizeAllSt, (uint)OriginaterCode.ChangeMAXLBA, uiCheckSum, (uint)SizeHeadSt, fs);
            fs.Close();

        }

        /// <summary>
        /// Returns 1 without reading anything when fewer than uiSizeAll bytes remain. Otherwise it
        /// reads the fields in the order SaveBinaryLog wrote them and returns 0. The error code is
        /// restored as a hex string.
        /// </summary>
        public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
        {
            uint uiRetStatus = 0;
            BinaryLogFile fBin = new BinaryLogFile();
            if ((fs.Length - fs.Position) < uiSizeAll)
            {
                uiRetStatus = 1;
            }
            else
            {
                m_Status = fBin.ReadByte(fs);
                //Step Result
                m_StepResult.TestStopFlag = fBin.ReadByte(fs);
                m_StepResult.TestStartTime = fBin.ReadDateTime(fs);
                m_StepResult.TestEndTime = fBin.ReadDateTime(fs);
                m_iRsltCode = fBin.ReadByte(fs);
                UInt16 strErrCodeOption = fBin.ReadUInt16(fs);
                m_StepResult.ErrCodeOption = strErrCodeOption.ToString("X3");
                uiResultStatus = fBin.ReadUInt32(fs);
                //Public varible
                m_StepNameDisplay = fBin.ReadCharsToStr(30, fs);
                ulMaxAddress = fBin.ReadUInt64(fs);
                PrevLBA = fBin.ReadUInt64(fs);
                ulsetLBA = fBin.ReadUInt64(fs);
            }
            return uiRetStatus;
        }
    }
}
