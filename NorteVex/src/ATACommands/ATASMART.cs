using System;
using NorteVex.Common;
using NorteVexDirectIO;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Management;

namespace NorteVex.ATACommands
{
    /// <summary>
    /// These are ATA task-file register values. The Ex fields hold the previous bytes used when
    /// bEnableRegEx is set.
    /// </summary>
    public class TaskFileRegStruct
    {
        public byte FT_Reg;
        public byte SC_Reg;
        public byte SN_Reg;
        public byte CL_Reg;
        public byte CH_Reg;
        public byte DH_Reg;
        public byte CMD_Reg;
        public byte STS_Reg;
        public byte DVC_Reg;
        public UInt16 Data_Reg;   //16bit Read or Write using 

        public byte FT_RegEx;
        public byte SC_RegEx;
        public byte SN_RegEx;
        public byte CL_RegEx;
        public byte CH_RegEx;    //High Byte is Prev  low byte is Current
        public bool bEnableRegEx;   //TaskFile Register Ex is Enable

        public byte VU_DataFlg;  // Data In or Out over 256 byte

        public void Init()
        {
            FT_Reg = 0;
            SC_Reg = 0;
            SN_Reg = 0;
            CL_Reg = 0;
            CH_Reg = 0;
            // 0xa0 selects the master device with the obsolete bits set. Every SMART method below
            // sets the same value.
            DH_Reg = 0xa0;
            Data_Reg = 0;
            DVC_Reg = 0;

            FT_RegEx = 0;
            SC_RegEx = 0;
            SN_RegEx = 0;
            CL_RegEx = 0;
            CH_RegEx = 0;
            bEnableRegEx = false;

            // 0xff marks no data phase. Each command overwrites it with 0, 0x10 for read or 0x20
            // for write.
            VU_DataFlg = 0xff;   // ATA_OtherBuff is not used
        }

    }



    public class ATASMART : ATACommand
    {
        PortInfo m_ptAtaIO;
        public ATASMART(DirectIO aioVal, PortInfo ptAtaIO)
        {
            diCmd = aioVal;
            m_ptAtaIO = ptAtaIO;

        }

        /// <summary>
        /// The register list is shared with the caller by reference, so changes made to it are
        /// visible on both sides.
        /// </summary>
        public ATASMART(DirectIO aioVal, PortInfo ptAtaIO, ref ArrayList alComRegisterList)
        {
            diCmd = aioVal;
            m_ptAtaIO = ptAtaIO;
            alRegisterList = alComRegisterList;
        }


        /// <summary>
        /// Do SMART Command Enable Operation.
        /// </summary>
        /// <param name="EnableFlag">set Enable "D8h" or Disable "C8h"</param>
        /// <returns>I-O Return</returns>
        public int SMARTEnableIssue(byte EnableFlag)
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xD8;     //SMART FUNCTION at 0B0h Issue
            TaskParam.SN_Reg = EnableFlag;    // recomend 0x01
            // The SMART command is valid only with 0x4f in cylinder low and 0xc2 in cylinder high.
            // Every method here sets this pair.
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0;

            // Excute ATA Command by using TaskFileRegStruct
            iStatus = this.ExecuteCommand(m_ptAtaIO, TaskParam);

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            // The task file is read even when the command failed, so m_bStatus always reflects
            // this command.
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }




        /// <summary>
        /// Do SMART Command Disable Operation.
        /// </summary>
        /// <returns>I-O Return</returns>
        public int SMARTDisableIssue()
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xD9;     //SMART FUNCTION at 0B0h Issue
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0;

            // Excute ATA Command by using TaskFileRegStruct
            iStatus = this.ExecuteCommand(m_ptAtaIO, TaskParam);

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }



        /// <summary>
        /// Do SMART Command Vendor Mode Operation.
        /// </summary>
        /// <param name="Mode">set SMART Vendor "NoMal Mode" or "Master Mode"</param>
        /// <returns>I-O Return</returns>
        public int SMARTVendorModeIssue(bool Mode)
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            // The feature is 0xF8. The sector count and number keys are used only when Mode is
            // true; otherwise both are zero.
            TaskParam.FT_Reg = 0xF8;     //SMART FUNCTION at 0B0h Issue
            if (Mode)
            {
                TaskParam.SC_Reg = 0xf6;     // recomend 0xf6 Value    		  
                TaskParam.SN_Reg = 0xb9;     // recomend 0xb9 Value 
            }
            else
            {
                TaskParam.SC_Reg = 0;     // recomend 0xf6 Value    		  
                TaskParam.SN_Reg = 0;     // recomend 0xb9 Value 
            }
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0;

            // Excute ATA Command by using TaskFileRegStruct
            iStatus = this.ExecuteCommand(m_ptAtaIO, TaskParam);

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }




        /// <summary>
        /// Do SMART Command Read Threshold Value Operation.
        /// </summary>
        /// <returns>I-O Return</returns>
        public int SMARTReadThresholdsIssue()
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xD1;     //SMART FUNCTION at 0B0h Issue
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0x10; // Data Read

            // Excute ATA Command by using TaskFileRegStruct
            iStatus = ExecuteCommandwithDataRead(m_ptAtaIO, TaskParam, 1, false);

            // Debug buffer not null check
            if (iStatus == 0)
            {
                // A null uiBuffer sets the status, then the next line still reads .Length and
                // throws. Both checks run only when the command returned 0.
                if (uiBuffer == null) iStatus = 1;
                if (uiBuffer.Length == 0) iStatus = 1;
            }

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }





        /// <summary>
        /// Do SMART Command Read Attribute Value Operation.
        /// </summary>
        /// <returns>I-O Return</returns>
        public int SMARTReadAttributeIssue()
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xD0;     //SMART FUNCTION at 0B0h Issue
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0x10; // Data Read

            // Excute ATA Command by using TaskFileRegStruct
            iStatus = this.ExecuteCommandwithDataRead(m_ptAtaIO, TaskParam, 1, false);

            // Debug buffer not null check
            if (iStatus == 0)
            {
                if (uiBuffer == null) iStatus = 1;
                if (uiBuffer.Length == 0) iStatus = 1;
            }

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }



        /// <summary>
        /// Do SMART Command Read Raw Data Operation.
        /// </summary>
        /// <returns>I-O Return</returns>
        public int SMARTReadRawDataSet(byte bSecCnt)
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xEE;     //SMART FUNCTION at 0B0h Issue		
            TaskParam.SN_Reg = 0x81;     // SECURITY CODE 
            // The sector count drives both the register and the read length, so a value of 0 reads
            // nothing.
            TaskParam.SC_Reg = bSecCnt;  // Secrity Sector Count
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0x10; // Data Read

            // Excute ATA Command by using TaskFileRegStruct
            iStatus = ExecuteCommandwithDataRead(m_ptAtaIO, TaskParam, bSecCnt, false);

            // Check Data Signature
            if (iStatus == 0)
            {
                if (uiBuffer == null) iStatus = 1;
                if (uiBuffer.Length == 0) iStatus = 1;
                // The first two 16-bit words of the data must match these values, or the read is
                // reported as failed with status 1.
                if ((uiBuffer[0] != 0x534D) || (uiBuffer[1] != 0x5254)) iStatus = 1;
            }

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }



        /// <summary>
        /// Do SMART Command Restun Status Operation.
        /// </summary>
        /// <returns>I-O Return</returns>
        public int SMARTReturnStatusIssue()
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xDA;     //SMART FUNCTION at 0B0h Issue		
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0; // Data is not Read

            // Excute ATA Command by using TaskFileRegStruct
            iStatus = this.ExecuteCommand(m_ptAtaIO, TaskParam);

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }



        /// <summary>
        /// Do SMART Command ExecuteOffLineIssue  Operation.
        /// </summary>
        /// <returns>I-O Return</returns>
        public int SMARTExecuteOffLineIssue(byte TestMode)
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xD4;     //SMART FUNCTION at 0B0h Issue		
            TaskParam.SC_Reg = 0x00;     // Offline Immediate Subcommand
            TaskParam.SN_Reg = TestMode;     // recommend Data Value 0x82 for Rev.D
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code
            // m_WaitTime is set to 1 second for the offline command and is not reset afterwards,
            // so later calls on this object keep it.
            m_WaitTime = 1;              // Wait Time is 1 sec need for SMART Execute Offline Function.

            TaskParam.VU_DataFlg = 0; // Data is not Read

            // Excute ATA Command by using TaskFileRegStruct
            iStatus = this.ExecuteCommand(m_ptAtaIO, TaskParam);
            // This pumps the UI message loop after the wait so the form stays responsive. Other
            // event handlers may run during this call.
            Application.DoEvents();

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }


        /// <summary>
        /// Do SMART Command Read Log Sector Operation.
        /// </summary>
        /// <returns>I-O Return</returns>
        public int SMARTReadLogSectorIssue()
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xD5;     //SMART FUNCTION at 0B0h Issue		
            TaskParam.SC_Reg = 0x01;     // Sector Count
            TaskParam.SN_Reg = 0x06;     // Self Test Log Sector
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0x10; // Data Read

            // Excute ATA Command by using TaskFileRegStruct
            iStatus = this.ExecuteCommandwithDataRead(m_ptAtaIO, TaskParam, 1, false);

            // Debug buffer not null check
            if (iStatus == 0)
            {
                if (uiBuffer == null) iStatus = 1;
                if (uiBuffer.Length == 0) iStatus = 1;
            }

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }




        /// <summary>
        /// Do SMART Command Read Summary ErrLog Operation.
        /// </summary>
        /// <returns>I-O Return</returns>
        public int SMARTReadSummaryErrLogIssue()
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xD5;     //SMART FUNCTION at 0B0h Issue		
            TaskParam.SC_Reg = 0x01;     // Sector Count
            TaskParam.SN_Reg = 0x01;     // Summary Error Log Sector
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0x10; // Data Read


            // Excute ATA Command by using TaskFileRegStruct
            iStatus = this.ExecuteCommandwithDataRead(m_ptAtaIO, TaskParam, 1, false);

            // Debug buffer not null check
            if (iStatus == 0)
            {
                if (uiBuffer == null) iStatus = 1;
                if (uiBuffer.Length == 0) iStatus = 1;
            }

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }



        /// <summary>
        /// Do SMART Command Read Comprehensive ErrLog Operation.
        /// </summary>
        /// <returns>I-O Return</returns>
        public int SMARTReadComprehensiveErrLogIssue()
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xD5;     //SMART FUNCTION at 0B0h Issue		
            // 0x33 sectors are requested and read, and the count passed to the read must match
            // this register.
            TaskParam.SC_Reg = 0x33;     // Sector Count
            TaskParam.SN_Reg = 0x02;     // Comprehensive Error Log Sector
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0x10; // Data Read


            // Excute ATA Command by using TaskFileRegStruct
            iStatus = this.ExecuteCommandwithDataRead(m_ptAtaIO, TaskParam, 0x33, false);

            // Debug buffer not null check
            if (iStatus == 0)
            {
                if (uiBuffer == null) iStatus = 1;
                if (uiBuffer.Length == 0) iStatus = 1;
            }

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }



        /// <summary>
        /// Do SMART Command GLIST,FLIST Param Operation.
        /// </summary>
        /// <returns>I-O Return</returns>
        public int SMARTFunctionSet(byte SubCommand, byte SCparam, byte SNparam)
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            // The caller supplies the feature code directly. Only commands without data are valid,
            // because no data phase is set up.
            TaskParam.FT_Reg = SubCommand;
            TaskParam.SC_Reg = SCparam;
            TaskParam.SN_Reg = SNparam;
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0; // Data is not Read


            // Excute ATA Command by using TaskFileRegStruct
            iStatus = this.ExecuteCommand(m_ptAtaIO, TaskParam);

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }


        /// <summary>
        /// Do SMART Command Write Log Sector Operation.
        /// </summary>
        /// <param name="TargetLog"> Target Log Sector Number</param>
        /// <param name="length"> Data Length Size</param>
        /// <returns>I-O Return</returns>
        public int SMARTWriteLogSector(byte TargetLog, byte length)
        {
            int iStatus = 0;
            TaskFileRegStruct TaskParam = new TaskFileRegStruct();
            TaskParam.Init();

            TaskParam.FT_Reg = 0xd6;     //SMART FUNCTION at 0B0h Issue		
            // length is both the sector count and the write size. uiBuffer must already hold that
            // much data from an earlier read or set-up.
            TaskParam.SC_Reg = length;     // DATA Length Size
            TaskParam.SN_Reg = TargetLog;     // Target Log Sector Number 
            TaskParam.CL_Reg = 0x4f;
            TaskParam.CH_Reg = 0xc2;
            TaskParam.DH_Reg = 0xa0;     // Drive Select
            TaskParam.CMD_Reg = 0xB0;    // SMART CMD Code

            TaskParam.VU_DataFlg = 0x20; // Data wtrite


            // This writes whatever uiBuffer currently contains, so a previous read on this object
            // becomes the written data.
            iStatus = ExecuteCommandwithDataWrite(m_ptAtaIO, TaskParam, uiBuffer, length, false);

            // Get Task File Status Information
            byte[] byteData = new byte[8];
            ReadTaskFile(m_ptAtaIO, ref byteData);

            // This step is required ! If you want to make error information by bit position
            this.m_bStatus = byteData[7];

            return iStatus;
        }



    }
}
