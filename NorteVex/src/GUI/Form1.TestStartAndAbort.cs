/*
 * Starts, stops and finishes disk test runs on numbered ATA and SCSI ports, and shows each port's
 * outcome in its flex-grid row, its progress label and its LEDs. btnTestAll_Click and
 * StartSinglePort hand each port to ExecuteTestSequence and turn on timer1, whose tick calls
 * CheckTestEndCondition once a second. btnAbort_Click and the STOP path of StartSinglePort stop a
 * port through AbortTestSequence, then block in a wait method until the drive status and the abort
 * threads settle. Per-port arrays are indexed port minus one, grid rows use the 1-based port
 * number, and pSts is read and written at every stage. For ATA, m_diScan gets set_cardInfo for
 * each port and then io_init before tests run, and m_iTestDriveType 1 runs both drive kinds, 2
 * only ATA and 3 only SCSI.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;
using System.Threading;
using AxMSFlexGridLib;


using VelviBex;
using VelviBex.LEDOperations;

using NorteVex;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATATestSequence;

using NorteVexDirectIO;

namespace NorteVex.GUI
{
public partial class Form1 : System.Windows.Forms.Form
{
    #region UpdateResultInfomation
    /// <summary>
    /// Writes a finished port's result text into its grid row and colours the row and its progress
    /// label. The text and colours come from iTotalResult when it is 255 or 133, and otherwise from
    /// rslt's message, error codes and Test_Result_Color.
    /// </summary>
    private void UpdateTestResultGrid(ref AxMSFlexGridLib.AxMSFlexGrid flxPort, int iRow, int iTotalResult, ref NorteVex.Common.ResultStruct rslt)
    {
        Color colorCellBackGround;
        Color colorCellTextColor;
        string strResult;

        // In the 255 and 133 branches rslt is not read at all, so the abort paths below can pass a
        // freshly constructed ResultStruct.
        if (iTotalResult == 255)
        {
            colorCellBackGround = System.Drawing.Color.Orange;
            colorCellTextColor = System.Drawing.Color.Black;
            strResult = "Abort";
        }

        else if (iTotalResult == 133)
        {
            colorCellBackGround = System.Drawing.Color.Red;
            colorCellTextColor = System.Drawing.Color.White;
            strResult = "Locked";
        }

        else
        {
            const int ITEM_LENGTH = 3;
            NorteVex.Common.PartialString ps = new NorteVex.Common.PartialString();
            // The result text starts with the message passed to ExtendSubString with start 0 and
            // length ITEM_LENGTH.
            strResult = ps.ExtendSubString(rslt.ErrCodeL10_Message, 0, ITEM_LENGTH);

            // The SALES check comes first, so a level at or above SECMODE_SALES gets the hex code
            // and never the dash form. X3 pads to three hex digits: an ErrCodeL10_main of 26
            // appends "01A".
            if (SecurityLevel >= (byte)NorteVex.Common.SecurityLevel.SECMODE_SALES)
            {
                strResult += rslt.ErrCodeL10_main.ToString("X3");
            }
            else if (SecurityLevel > (byte)NorteVex.Common.SecurityLevel.SECMODE_STD)
            {
                // Only levels above SECMODE_STD but below SECMODE_SALES get the standard code
                // after a dash; at SECMODE_STD or lower the text stays as the message part alone.
                strResult += "-" + rslt.ErrCodeL10_Std;
            }

            // Each known result colour picks a background and a readable text colour. Any value
            // not listed here falls through to black on yellow.
            if (rslt.Test_Result_Color == (int)NorteVex.Common.TEST_COLOR.TEST_COLOR_BLUE)
            {
                colorCellBackGround = System.Drawing.Color.Blue;
                colorCellTextColor = System.Drawing.Color.White;
            }
            else if (rslt.Test_Result_Color == (int)NorteVex.Common.TEST_COLOR.TEST_COLOR_RED)
            {
                colorCellBackGround = System.Drawing.Color.Red;
                colorCellTextColor = System.Drawing.Color.White;
            }
            else if (rslt.Test_Result_Color == (int)NorteVex.Common.TEST_COLOR.TEST_COLOR_PURPLE)
            {
                colorCellBackGround = System.Drawing.Color.Purple;
                colorCellTextColor = System.Drawing.Color.White;
            }
            else if (rslt.Test_Result_Color == (int)NorteVex.Common.TEST_COLOR.TEST_COLOR_GREEN)
            {
                colorCellBackGround = System.Drawing.Color.Green;
                colorCellTextColor = System.Drawing.Color.White;
            }
            else if (rslt.Test_Result_Color == (int)NorteVex.Common.TEST_COLOR.TEST_COLOR_GREEN2)
            {
                colorCellBackGround = System.Drawing.Color.Lime;
                colorCellTextColor = System.Drawing.Color.Black;
            }
            else if (rslt.Test_Result_Color == (int)NorteVex.Common.TEST_COLOR.TEST_COLOR_SYSFERR)
            {
                colorCellBackGround = System.Drawing.Color.Violet;
                colorCellTextColor = System.Drawing.Color.LightSeaGreen;
            }
            else
            {
                colorCellBackGround = System.Drawing.Color.Black;
                colorCellTextColor = System.Drawing.Color.Yellow;
            }
        }

        // The start cell is reset to "START" so that StartSinglePort treats a second click on the
        // row as a new start.
        flxPort.set_TextMatrix(iRow, FLEX_RESULT, strResult);
        flxPort.set_TextMatrix(iRow, FLEX_START, "START");

        SetGridRowColor(ref flxPort, iRow, colorCellTextColor, colorCellBackGround);
        SetProgressLabelColor(iRow, colorCellTextColor, colorCellBackGround);
    }
    /// <summary>
    /// Sets the LED pattern for one port from a TEST_COLOR value. The first bit is always turned
    /// off, and the switch picks the second and third bits.
    /// </summary>
    private void UpdateTestResultLED(int iPort, int iResultColor)
    {
        //control LED
        byte second = 0;
        byte third = 0;

        // Blue and green share one pattern (second on, third off), red is the reverse, and purple
        // turns both on. GREEN2, SYSFERR and any other value hit default, so second and third are
        // passed as 0.
        switch (iResultColor)
        {
            //Blue
            case (int)NorteVex.Common.TEST_COLOR.TEST_COLOR_BLUE:
            //Green
            case (int)NorteVex.Common.TEST_COLOR.TEST_COLOR_GREEN:

                second = m_LedIO.pTurnON;
                third = m_LedIO.pTurnOFF;

                break;

            // Red
            case (int)NorteVex.Common.TEST_COLOR.TEST_COLOR_RED:

                second = m_LedIO.pTurnOFF;
                third = m_LedIO.pTurnON;

                break;

            // Purple
            case (int)NorteVex.Common.TEST_COLOR.TEST_COLOR_PURPLE:

                second = m_LedIO.pTurnON;
                third = m_LedIO.pTurnON;

                break;

            default:
                break;
        }

        m_LedIO.LED_updata_bit(iPort, m_LedIO.pTurnOFF, second, third);

    }
    #endregion

    #region MenuFunction

    #region Timer
    // TimerEvent
    private void timer1_Tick(object sender, System.EventArgs e)
    {
        // Runs once per timer1 interval, which the start paths set to 1000 ms, so test completion
        // is polled about once a second.
        CheckTestEndCondition();
    }

    #endregion

    #region StartButtuonFunction
    //Abort Button
    private void btnAbort_Click(object sender, System.EventArgs e)
    {
        // Disable button
        btnAbort.Enabled = false;

        // The timer is stopped first so that CheckTestEndCondition does not run against ports
        // while they are being aborted and waited on.
        timer1.Enabled = false;

        int iPort;

        // Ports are 1-based here, and each per-port array is indexed iPort - 1. The grid row
        // passed on is iPort itself.
        for (iPort = 1; iPort <= 10; iPort++)
        {
            // Types 1 and 2 include the ATA ports, and types 1 and 3 include the SCSI ports, so
            // type 1 aborts both.
            if (m_iTestDriveType == 1 || m_iTestDriveType == 2)
            {
                AbortTestSequence(ref m_ATARWTest[iPort - 1], ref flexATAPortInfo, ref m_ATAPort_sts[iPort - 1], ref m_thrd_ATATest[iPort - 1], iPort, ref m_thrd_ATAAbort[iPort - 1]);
            }
            if (m_iTestDriveType == 1 || m_iTestDriveType == 3)
            {
                AbortTestSequence(ref m_SCSIRWTest[iPort - 1], ref flexSCSIPortInfo, ref m_SCSIPort_sts[iPort - 1], ref m_thrd_SCSITest[iPort - 1], iPort, ref m_thrd_SCSIAbort[iPort - 1]);
            }
        }
        // Only the ATA side is waited on. WaitAbortTestSequence polls drive status through
        // ATACommand, and io_end then releases the memory IO that btnTestAll_Click opened with
        // io_init.
        if (m_iTestDriveType == 1 || m_iTestDriveType == 2)
        {
            //wait Abort
            WaitAbortTestSequence(ref m_ATARWTest, ref flexATAPortInfo, ref m_ATAPort_sts, ref m_thrd_ATATest, ref m_thrd_ATAAbort);
            m_diScan.io_end();
        }

        // Enable button
        btnTestAll.Enabled = true;
        // Re-enables the controls that the start paths disabled, once every ATA abort has been
        // waited out.
        btnDump.Enabled = true;
        btnScan.Enabled = true;
        butSetTestCond.Enabled = true;
        button3.Enabled = true;
        buttonPCICardConfig.Enabled = true;
        toolBar1.Buttons[0].Enabled = true;
        toolBar1.Buttons[2].Enabled = true;
        toolBar1.Buttons[4].Enabled = true;
        toolBar1.Buttons[7].Enabled = true;
        toolBar1.Buttons[BAR_ROMCHK].Enabled = true;
        toolBar1.Buttons[8].Enabled = true;
        toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = true;

        menuPCICard.Enabled = true;
        menuOption.Enabled = true;
        FunctionF4.Enabled = true;
        FunctionF5.Enabled = true;
        FunctionF8.Enabled = true;

        // Removes the progress form if it exists.
        if (frmPrgrs != null)
        {
            frmPrgrs.Dispose();
            frmPrgrs.Close();
        }
    }
    #endregion

    #region ExitFormClose
    /// <summary>
    /// On form close, every still-running ATA and SCSI test thread is aborted before the progress
    /// form is closed.
    /// </summary>
    private void Form1_Closed(object sender, System.EventArgs e)
    {
        CloseTestThread(ref m_thrd_ATATest);
        CloseTestThread(ref m_thrd_SCSITest);
        if (frmPrgrs != null && !frmPrgrs.IsDisposed)
        {
            frmPrgrs.Close();
        }
    }

    //TestThread Close
    private void CloseTestThread(ref Thread[] thrd)
    {
        // Aborts every live thread in a per-port thread array of MAXPORTNUMBER entries. Null
        // entries and threads that have already finished are skipped.
        Console.WriteLine("Closed");
        int iPort;

        // The first pass requests Abort on every live thread before any waiting, so all ports
        // begin stopping together.
        for (iPort = 0; iPort < MAXPORTNUMBER; iPort++)
        {
            if (thrd[iPort] != null && thrd[iPort].IsAlive)
            {
                thrd[iPort].Abort();
            }
        }

        // The second pass retries Abort up to five times back to back for any thread that is still
        // alive. It checks ThreadState before each retry and stops once the thread reports
        // Stopped.
        for (iPort = 0; iPort < MAXPORTNUMBER; iPort++)
        {
            if (thrd[iPort] != null && thrd[iPort].IsAlive && thrd[iPort].ThreadState != ThreadState.Stopped)
            {
                for (int i = 0; i < 5; i++)
                {
                    // wait until end of thread process 
                    if (thrd[iPort].ThreadState == ThreadState.Stopped)
                    {
                        break;
                    }
                    else
                    {
                        thrd[iPort].Abort();
                    }
                }
            }
        }
    }
    #endregion 

    #region StartAllDrive
    /// <summary>
    /// Starts a test on every port. It disables the controls that would change the setup mid-run,
    /// prepares ATA memory IO, launches each port's sequence, and starts the end-of-test polling
    /// timer.
    /// </summary>
    private void btnTestAll_Click(object sender, System.EventArgs e)
    {
        // Disable button
        btnTestAll.Enabled = false;
        btnDump.Enabled = false;
        butSetTestCond.Enabled = false;
        button3.Enabled = false;
        buttonPCICardConfig.Enabled = false;

        toolBar1.Buttons[0].Enabled = false;
        toolBar1.Buttons[4].Enabled = false;
        toolBar1.Buttons[7].Enabled = false;
        toolBar1.Buttons[BAR_ROMCHK].Enabled = false;
        toolBar1.Buttons[8].Enabled = false;
        toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = false;

        menuPCICard.Enabled = false;
        menuOption.Enabled = false;
        FunctionF4.Enabled = false;
        FunctionF5.Enabled = false;
        FunctionF8.Enabled = false;

        // Firm Download FirmData Select
        gFirmwareSelected = 1;
        blTelreraScreeningChk = false;

        btnAbort.Enabled = true;

        // Collects garbage and processes queued window messages, so the disabled controls are
        // drawn, and then pauses one second before any port is started.
        System.GC.Collect();
        Application.DoEvents();
        Thread.Sleep(1000);

        // Memory IO is set up only when ATA ports are in use. Every port's card information is
        // registered with set_cardInfo before the single io_init call.
        if (m_iTestDriveType == 1 || m_iTestDriveType == 2)
        {
            // MemoryIO initialization
            for (int i = 0; i < MAXPORTNUMBER; i++)
            {
                m_diScan.set_cardInfo(i, m_ATAPortInfoData[i].uiBaseAddr_ForMemIO, m_ATAPortInfoData[i].bPortType, (UInt32)m_ATAPortInfoData[i].usVendorID, (UInt32)m_ATAPortInfoData[i].usDeviceID, m_ATAPortInfoData[i].bSlotID, m_ATAPortInfoData[i].bAddSpace, m_ATAPortInfoData[i].uiBaseAddr);
            }
           System.Convert.ToBoolean(m_diScan.io_init());
        }


        int iPort;
        int iTmpRtn;
        // ExecuteTestSequence gets drive kind 1 for ATA and 2 for SCSI, the 1-based port as the
        // grid row, and 0 as its last argument. Its return value becomes the port's CurrentTestNo,
        // which the abort paths later pass to SetTestStepGrid.
        for (iPort = 1; iPort <= 10; iPort++)
        {
            if (m_iTestDriveType == 1 || m_iTestDriveType == 2)
            {
                iTmpRtn = ExecuteTestSequence(ref m_ATARWTest[iPort - 1], ref m_ATAHdd_info[iPort - 1], ref flexATAPortInfo, ref m_ATAPort_sts[iPort - 1], ref m_thrd_ATATest[iPort - 1],  ref m_logCSV_ATA[iPort - 1] , m_ATAPortInfoData[iPort-1], 1, iPort, 0);
                m_ATAPort_sts[iPort - 1].CurrentTestNo = iTmpRtn;
            }
            if (m_iTestDriveType == 1 || m_iTestDriveType == 3)
            {
                iTmpRtn = ExecuteTestSequence(ref m_SCSIRWTest[iPort - 1], ref m_SCSIHdd_info[iPort - 1], ref flexSCSIPortInfo, ref m_SCSIPort_sts[iPort - 1], ref m_thrd_SCSITest[iPort - 1],ref m_logCSV_SCSI[iPort-1], m_SCSIPortInfoData[iPort - 1], 2, iPort, 0);
                m_SCSIPort_sts[iPort - 1].CurrentTestNo = iTmpRtn;
            }
        }

        // Polling starts only after every port has been launched.
        timer1.Interval = 1000;
        timer1.Enabled = true;

        // Both grids are refreshed with the per-port condition display, with 1 for the ATA grid
        // and 2 for the SCSI grid.
        SetTestCondGrid(ref flexATAPortInfo, m_ATAPort_sts, 1);
        SetTestCondGrid(ref flexSCSIPortInfo, m_SCSIPort_sts, 2);

        // Firm Download FirmData Select
        gFirmwareSelected = 1;
    }
    #endregion 

    

    #region StartSinglePortTest
    /// <summary>
    /// Starts or stops one port from a click in its grid row. iRow is the 1-based port number and
    /// also the grid row. The cell in column 0 decides the action: "START" launches the test,
    /// "STOP" aborts it and waits.
    /// </summary>
    private void StartSinglePort(ref HDDTestSequence.HDDTests hddTest, ref AxMSFlexGrid flxPort, ref PortStatusStruct port_sts, ref Thread thrd, int iHDDType, int iRow, ref Thread thrd_Abort)
    {
        int iPort;
        int iTmpRtn;

        int iFlxCol = flxPort.Col;
        int iFlxRow = flxPort.RowSel;
        int iFlxColSel = flxPort.ColSel;

        // Per-port arrays are 0-based, so row 3 reads m_ATAHdd_info[2] and m_ATAPortInfoData[2].
        iPort = iRow - 1;
        // Acts only when the selection runs from column 1 to the last column, that is, when the
        // whole row is selected. Any other click does nothing.
        if (iFlxCol == 1 && iFlxColSel == flxPort.Cols - 1)
        {
            string sSellStr = "";

            sSellStr = flxPort.get_TextMatrix(iRow, 0);
            if (sSellStr == "START")
            {
                // Unlike btnTestAll_Click, this leaves btnTestAll and butSetTestCond enabled, so
                // other ports can still be started while this one runs.
                btnDump.Enabled = false;
                button3.Enabled = false;
                buttonPCICardConfig.Enabled = false;
                toolBar1.Buttons[0].Enabled = false;
                toolBar1.Buttons[4].Enabled = false;
                toolBar1.Buttons[7].Enabled = false;
                toolBar1.Buttons[BAR_ROMCHK].Enabled = false;
                btnAbort.Enabled = true;
                toolBar1.Buttons[8].Enabled = false;
                toolBar1.Buttons[BAR_LOGIN_ENG].Enabled = false;

                menuPCICard.Enabled = false;
                menuOption.Enabled = false;
                FunctionF4.Enabled = false;
                FunctionF5.Enabled = false;
                FunctionF8.Enabled = false;

                if (iHDDType == 1)
                {
                    // Check for MemoryIO reinitialization
                    if (m_diScan.Is_Open() == 0)
                    {
                        // MemoryIO reinitialization
                        int i;
                        byte bTmpPortType;
                        UInt32 uiTmpBaseAddr_ForMemIO;
                        UInt32 uiTmpBaseAddr;
                        UInt16 usTmpVendorID;
                        UInt16 usTmpDeviceID;
                        byte bTmpSlotID;
                        byte bTmpAddSpace;

                        for (i = 0; i < MAXPORTNUMBER; i++)
                        {
                            bTmpPortType = m_ATAPortInfoData[i].bPortType;
                            uiTmpBaseAddr_ForMemIO = m_ATAPortInfoData[i].uiBaseAddr_ForMemIO;
                            uiTmpBaseAddr = m_ATAPortInfoData[i].uiBaseAddr;
                            usTmpVendorID = m_ATAPortInfoData[i].usVendorID;
                            usTmpDeviceID = m_ATAPortInfoData[i].usDeviceID;
                            bTmpSlotID = m_ATAPortInfoData[i].bSlotID;
                            bTmpAddSpace = m_ATAPortInfoData[i].bAddSpace;

                            m_diScan.set_cardInfo(i, uiTmpBaseAddr_ForMemIO, bTmpPortType, (UInt32)usTmpVendorID, (UInt32)usTmpDeviceID, bTmpSlotID, bTmpAddSpace, uiTmpBaseAddr);
                        }
                       System.Convert.ToBoolean(m_diScan.io_init());
                    }

                    // Drive kind 1 takes its HDD info, CSV log and port data from the ATA arrays,
                    // and kind 2 takes them from the SCSI arrays. Any other iHDDType launches
                    // nothing but still starts the timer.
                    iTmpRtn = ExecuteTestSequence(ref hddTest, ref m_ATAHdd_info[iPort], ref flxPort, ref port_sts, ref thrd,ref m_logCSV_ATA[iPort], m_ATAPortInfoData[iPort], 1, iRow, 0);
                    port_sts.CurrentTestNo = iTmpRtn;
                }
                else if (iHDDType == 2)
                {
                    iTmpRtn = ExecuteTestSequence(ref hddTest, ref m_SCSIHdd_info[iPort], ref flxPort, ref port_sts, ref thrd,ref m_logCSV_SCSI[iPort], m_SCSIPortInfoData[iPort], 2, iRow, 0);
                    port_sts.CurrentTestNo = iTmpRtn;
                }
                timer1.Interval = 1000;
                timer1.Enabled = true;

                // Only this row's condition display is refreshed.
                SetTestCondGrid(ref flxPort, iRow, iHDDType);

                return;
            }
            else if (sSellStr == "STOP")
            {

                // Aborting runs synchronously. AbortTestSequence kills the test thread and starts
                // the abort thread, then WaitSingleAbortTestSequence blocks until the drive and
                // the abort thread settle. The timer restarts only after that.
                AbortTestSequence(ref hddTest, ref flxPort, ref port_sts, ref thrd, iRow, ref thrd_Abort);
                WaitSingleAbortTestSequence(ref hddTest, ref flxPort, ref port_sts, ref thrd, iRow , ref thrd_Abort);
                timer1.Interval = 1000;
                timer1.Enabled = true;
            }
        }
    }
    #endregion

    #region EndButtonFunction

    #region CommandAbortStart
    /// <summary>
    /// Stops one port's test thread and launches a separate thread that sends the drive an abort.
    /// The new thread is stored in thrd_Abt so the wait methods can poll it. Ports whose pSts is
    /// not 5, or that have no test thread, are left untouched.
    /// </summary>
    private void AbortTestSequence(ref HDDTestSequence.HDDTests hddTest,
                                    ref AxMSFlexGrid flxPort,
                                    ref PortStatusStruct port_sts,
                                    ref Thread thrd,
                                    int iPort,
                                    ref Thread thrd_Abt)
    {
        int iPrt;
        bool bAbortEnd = false;

        iPrt = iPort - 1;

        // Both branches below set bAbortEnd and save the abort message, so any port that passes
        // this check is aborted whether or not its thread has already stopped.
        if (port_sts.pSts == 5 &&
            thrd != null)
        {
            if (thrd.ThreadState != ThreadState.Stopped)
            {
                bAbortEnd = true;
                // SetAbortMessage
                SaveAbortMessage(iPrt, flxPort);
            }
            else if (port_sts.pSts == 5)
            {
                bAbortEnd = true;
                // SetAbortMessage
                SaveAbortMessage(iPrt, flxPort);
            }


            if (bAbortEnd)
            {
                // The test thread is aborted before the drive-side abort thread starts.
                thrd.Abort();
                // The two SMART classes are matched on ToString (namespace-qualified), the others
                // on the bare type name. Renaming or moving any of these classes changes which
                // abort routine it gets, AbortSelfTest or ImmediateHDD.
                if (hddTest.ToString() == "NorteVex.ATATestSequence.SMARTSHORTTEST" ||
                    hddTest.ToString() == "NorteVex.ATATestSequence.SMARTLONGTEST" ||
                    hddTest.GetType().Name == "CheckDefectMapWithRepairTest" ||
                    hddTest.GetType().Name == "FormatClearRDM" ||
                    hddTest.GetType().Name == "FormatUserArea" ||
                    hddTest.GetType().Name == "SecurityErase"
                    )
                {
                    Console.WriteLine("Abort Target Class.");
                    thrd_Abt = new Thread(hddTest.AbortSelfTest);
                    // The abort thread is set to the multithreaded apartment before Start, which
                    // is the only point where SetApartmentState can be called.
                    thrd_Abt.SetApartmentState(ApartmentState.MTA);
                    thrd_Abt.Start();
                }
                else
                {
                    Console.WriteLine("Abort Target Class.");
                    thrd_Abt = new Thread(hddTest.ImmediateHDD);
                    thrd_Abt.SetApartmentState(ApartmentState.MTA);
                    thrd_Abt.Start();
                }
            }
        }
    }
    
    /// <summary>
    /// Waits until the drive on one ATA port stops reporting status 2, or until WaitStandTime
    /// seconds have passed; a SCSI port, which has no such status, is not waited on. The row is
    /// then marked as aborted and the code waits for the abort thread to finish.
    /// </summary>
    private void WaitSingleAbortTestSequence(ref HDDTestSequence.HDDTests hddTest,
                                              ref AxMSFlexGrid flxPort,
                                              ref PortStatusStruct port_sts,
                                              ref Thread thrd,
                                              int iPort,
                                              ref Thread thrd_Abort)
    {
        System.DateTime StandTimeStart;
        System.DateTime StandTimeEnd;
        System.TimeSpan StandTimeDef;

        int iCountWaitAbort = 0;

        StandTimeStart = DateTime.Now;

        // check the time
        ATACommand ataCmd = new ATACommand(m_diScan);
        // WaitStand_s is the timeout in seconds, compared against iCountWaitAbort on each pass.
        int WaitStand_s = ataCmd.WaitStandTime;
        Console.WriteLine("Wait Start:" + System.DateTime.Now.ToString());

        // power off confirm flag;
        Boolean blPowerOff = true;
        Boolean blTimeEnd = false;
        Boolean blError = false;
        
        //// port status check
        int iStsTmp;
        
        // Polling loop: it ends on the first pass where the port no longer reads status 2
        // (blPowerOff stays true) or the timeout has passed.
        while (true)
        {
            // blPowerOff is reset on every pass and cleared only when the port still reads status
            // 2. A port whose pSts is not 5, or whose thread is null, therefore ends the loop at
            // once.
            blPowerOff = true;
            // time check
            if (WaitStand_s < iCountWaitAbort)
            {
                blTimeEnd = true;
            }

            if (port_sts.pSts == 5 &&
              thrd != null)
            {
                // A SCSI row's index is not an ATA port's: its status reads as not busy.
                iStsTmp = flxPort == flexATAPortInfo ? ataCmd.GetStatus(ref m_ATAPortInfoData[iPort - 1]) : 0;

                // Power OFF
                if ((iStsTmp != 2) || blTimeEnd)
                {
                    //Timeout error
                    if (blTimeEnd == true
                        && hddTest.m_StepNameDisplay == "Head Amp")
                    {
                        // A timeout during the "Head Amp" step sets blError. Its message text is
                        // the same as a plain timeout, so the message is shown exactly when the
                        // timeout was reached.
                        blError = true;
                    }
                    ResultStruct tmpRslt = new ResultStruct();

                    // pSts 8 keeps this branch from running again for the port, and result code
                    // 255 marks the test as aborted.
                    port_sts.pSts = 8;
                    hddTest.SetResultCode(255);
                    
                    flxPort.set_TextMatrix(iPort, FLEX_START, "START");
                    flxPort.set_TextMatrix(iPort, FLEX_RESULT, "Abort");

                    // 255 takes the Abort branch of UpdateTestResultGrid, so tmpRslt is never
                    // read.
                    UpdateTestResultGrid(ref flxPort, iPort, 255, ref tmpRslt);

                    SetTestStepGrid(ref flxPort, iPort, port_sts.CurrentTestNo, 255);
                    // These calls run after UpdateTestResultGrid, so the row ends white on fuchsia
                    // rather than the orange set for 255.
                    SetGridRowColor(ref flxPort, iPort, System.Drawing.Color.White, System.Drawing.Color.Fuchsia);
                    SetProgressLabelColor(iPort, System.Drawing.Color.White, System.Drawing.Color.Fuchsia);

                }
                else
                {
                    // The drive still reports status 2 and there is time left, so the loop keeps
                    // waiting.
                    blPowerOff = false;
                }

            }
            if (blTimeEnd || blPowerOff)
                break;
            // Elapsed time in whole seconds: 2 minutes 5 seconds gives 5 + 2 * 60 = 125.
            StandTimeEnd = DateTime.Now;
            StandTimeDef = StandTimeEnd.Subtract(StandTimeStart);
            iCountWaitAbort = StandTimeDef.Seconds;
            iCountWaitAbort = iCountWaitAbort + (StandTimeDef.Minutes * 60);

            try
            {
                // Keeps the form responsive while this handler spins. An exception here is only
                // logged and the loop continues.
                Application.DoEvents();
            }

            catch (System.Exception e)
            {
                Console.WriteLine("Error in Thread WaitBusy :\r\n(" + e.Message + ")");
            }
        }

        if (blError)
        {
            System.Windows.Forms.MessageBox.Show("Drive status cannot recovered! Please power off the connected drive.");
        }
        else if (blTimeEnd)
        {

            System.Windows.Forms.MessageBox.Show("Drive status cannot recovered! Please power off the connected drive.");

        }
        // Waits, once a second, for the abort thread to reach Stopped, then sets pSts to 2. With
        // no abort thread the port gets pSts 2 at once.
        while (true)
        {
            if (thrd_Abort != null)
            {
                Console.WriteLine(" status : " + thrd_Abort.ThreadState);
                if (thrd_Abort.ThreadState == ThreadState.Stopped)
                {
                    port_sts.pSts = 2;
                    break;
                }
            }
            else
            {
                port_sts.pSts = 2;
                break;
            }

            Thread.Sleep(1000);
            Application.DoEvents();
        }

        // The LED index is 0-based, so row iPort maps to LED iPort - 1, and all three bits are
        // switched off.
        m_LedIO.LED_updata_bit(iPort - 1, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);

    }
    
    /// <summary>
    /// This is the all-ports form of WaitSingleAbortTestSequence. It checks ports 1 to MAXPORTNUMBER on
    /// every pass. It also records which ports timed out, so that one message can list their serial
    /// numbers.
    /// </summary>
    private void WaitAbortTestSequence(ref HDDTestSequence.HDDTests[] hddTest,
                                        ref AxMSFlexGrid flxPort,
                                        ref PortStatusStruct[] port_sts,
                                        ref Thread[] thrd,
                                        ref Thread[] thrd_Abort)
    {
        System.DateTime StandTimeStart;
        System.DateTime StandTimeEnd;
        System.TimeSpan StandTimeDef;

        int iCountWaitAbort = 0;

        StandTimeStart = DateTime.Now;

        // check the time
        ATACommand ataCmd = new ATACommand(m_diScan);
        // The same timeout covers all ports together, measured from one start time.
        int WaitStand_s = ataCmd.WaitStandTime;

        Console.WriteLine("Wait Start:" + System.DateTime.Now.ToString());
        // power off confirm flag;
        Boolean blPowerOff = true;
        Boolean blTimeEnd = false;
        Boolean blHeadAmpTimeOut = false;
        Boolean blOtherTimeOut = false;

        // These per-port flags remember which ports timed out in each step category, so the
        // message below can name them.
        Boolean[] blHeadAmpOut = new Boolean[MAXPORTNUMBER];
        Boolean[] blOtherOut = new Boolean[MAXPORTNUMBER];

        int iPort;

        //// port status check
        int iStsTmp;
       
        // The loop continues while any port with pSts 5 still reports status 2 and time remains.
        // One busy port keeps blPowerOff false for the whole pass.
        while (true)
        {
            blPowerOff = true;
            //// time check
            if (WaitStand_s < iCountWaitAbort)
            {
                blTimeEnd = true;
            }
            // port status check
            for (iPort = 1; iPort <= MAXPORTNUMBER; iPort++)
            {
                if (port_sts[iPort - 1].pSts == 5 &&
                    thrd[iPort - 1] != null)
                {
                    // Status is read through the ATA port data for every index, which matches the
                    // only caller, the ATA branch of btnAbort_Click.
                    iStsTmp = ataCmd.GetStatus(ref m_ATAPortInfoData[iPort - 1]);

                    // Power OFF
                    if ((iStsTmp != 2) || blTimeEnd)
                    {
                        //Timeout error
                        if (blTimeEnd == true
                            && hddTest[iPort - 1].m_StepNameDisplay == "Head Amp")
                        {
                            // A timed-out port goes into exactly one list, "Head Amp" if that is
                            // its current step name and the other list otherwise.
                            blHeadAmpTimeOut = true;
                            blHeadAmpOut[iPort - 1] = true;
                        }
                        else if (blTimeEnd == true)
                        {
                            blOtherTimeOut = true;
                            blOtherOut[iPort - 1] = true;
                        }

                        ResultStruct tmpRslt = new ResultStruct();

                        // As in the single-port wait, pSts 8 and result code 255 mark the port
                        // aborted and keep this branch from repeating. The LED is cleared here for
                        // each port as it finishes, not after the loop.
                        port_sts[iPort - 1].pSts = 8;
                        hddTest[iPort - 1].SetResultCode(255);

                        flxPort.set_TextMatrix(iPort, FLEX_START, "START");
                        flxPort.set_TextMatrix(iPort, FLEX_RESULT, "Abort");
                        UpdateTestResultGrid(ref flxPort, iPort, 255, ref tmpRslt);

                        SetTestStepGrid(ref flxPort, iPort, port_sts[iPort - 1].CurrentTestNo, 255);

                        SetGridRowColor(ref flxPort, iPort, System.Drawing.Color.White, System.Drawing.Color.Fuchsia);
                        SetProgressLabelColor(iPort, System.Drawing.Color.White, System.Drawing.Color.Fuchsia);
                        m_LedIO.LED_updata_bit(iPort - 1, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF, m_LedIO.pTurnOFF);
                    }
                    else
                    {
                        blPowerOff = false;
                    }

                }
            }
            if (blTimeEnd || blPowerOff)
                break;
            StandTimeEnd = DateTime.Now;
            StandTimeDef = StandTimeEnd.Subtract(StandTimeStart);
            // Elapsed seconds, as in the single-port wait: 1 minute 30 seconds gives 90.
            iCountWaitAbort = StandTimeDef.Seconds;
            iCountWaitAbort = iCountWaitAbort + (StandTimeDef.Minutes * 60);

            try
            {
                Application.DoEvents();
            }

            catch (System.Exception e)
            {
                Console.WriteLine("Error in Thread WaitBusy :\r\n(" + e.Message + ")");
            }
        }

        // The message lists each timed-out port as "Port" plus its 1-based number, " : " and the
        // drive's serial number, one per line. The Head Amp ports come before the others. For
        // example, port 3 timing out in Head Amp adds the line "Port3 : " followed by its serial.
        string str = "";
        string strHeadAmpPort = "";
        string strOtherMsgPort = "";
        //error message
        if (blHeadAmpTimeOut)
        {
            for (int i = 0; i < MAXPORTNUMBER; i++)
            {
                if (blHeadAmpOut[i])
                {
                    strHeadAmpPort = strHeadAmpPort + "Port" + (i + 1) + " : " + hddTest[i].GetHddinfo().SerialNo + "\r\n";
                }
            }
        }
        if (blOtherTimeOut)
        {
            for (int i = 0; i < MAXPORTNUMBER; i++)
            {
                if (blOtherOut[i])
                {
                    strOtherMsgPort = strOtherMsgPort + "Port" + (i + 1) + " : " + hddTest[i].GetHddinfo().SerialNo + "\r\n";
                }
            }
        }
        if(blHeadAmpTimeOut || blOtherTimeOut)
        {
            str = str + "Drive status cannot recovered! Please power off the following drive.\r\n" + strHeadAmpPort + strOtherMsgPort;
            System.Windows.Forms.MessageBox.Show(str);
        }

        int iEndCount;
        // Each pass counts the ports that are done: those whose m_thrd_ATAAbort entry is null, and
        // those whose abort thread has stopped (which also get pSts 2). The loop ends when all
        // MAXPORTNUMBER ports are counted, sleeping one second between passes.
        while (true)
        {
            iEndCount = 0;
            for (int i = 0; i < MAXPORTNUMBER; i++)
            {
                if (m_thrd_ATAAbort[i] != null)
                {
                    Console.WriteLine("Port" + i + " status : " + thrd_Abort[i].ThreadState);
                    if (thrd_Abort[i].ThreadState == ThreadState.Stopped)
                    {
                        iEndCount++;
                        port_sts[i].pSts = 2;
                    }
                }
                else
                {
                    iEndCount++;
                }
            }
            if (iEndCount >= MAXPORTNUMBER)
            {
                break;
            }
            Thread.Sleep(1000);
            Application.DoEvents();
        }
    }
    #endregion

    #region SetTestCondition
    //Set TestCondition
    private void SetTestCondition()
    {
        // Picks the per-port test conditions from bMode. Mode 3 loads them from a script file, and
        // every other mode uses a built-in default set. The chosen array is then copied to every
        // idle port by InitTestCondition.
        if (bMode != 3)
        {
            NorteVex.Common.TestConditionStruct[] TestCondition = new NorteVex.Common.TestConditionStruct[0];

            // Modes 1, 11 and any unlisted value all use SetDefaultCondition(8). Modes 12 and 13
            // call the same method with 11 and 12.
            switch (bMode)
            {
                case 1:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultCondition(8);
                    break;
                case 2:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultShortTestCondition(9);
                    break;
                case 4:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultDataEraseTestCondition(3);
                    break;
                case 5:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultConditionWithSeqRdVerify(10);
                    break;
                case 6:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultConditionthanSeqRdVerify(9);
                    break;
                case 7:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultConditionAddRepair(14);
                    break;
                case 8:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultConditionClearRDM(11);
                    break;
                case 9:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultConditionDSTLogClear(12);
                    break;
                case 10:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultConditionDSTLogClearAndFormat(12);
                    break;
                case 11:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultCondition(8);
                    break;
                case 12:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultConditionWithSeqWrAndRd(11);
                    break;
                case 13:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultConditionWithSeqWrAndRd(12);
                    break;
                case 14:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultConditionFormatUserArea(11);
                    break;
                case 15:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultConditionMBRErase(10);
                    break;
                default:
                    TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultCondition(8);
                    break;
            }
            InitTestCondition(TestCondition);
        }
        else
        {
            // If the script load returns false, the ports fall back to the same defaults as mode
            // 1, so they never keep a partial or empty set.
            bool isScriptFileLoad = SecriptFileLoad(false);

            if (!isScriptFileLoad)
            {
                NorteVex.Common.TestConditionStruct[] TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultCondition(8);
                InitTestCondition(TestCondition);
            }
        }
    }

    /// <summary>
    /// Copies a condition array to each port not in pSts 5, 9 or 6, then fills in each copy's Head
    /// Amp and Servo Check options from the criteria for that port's drive model. Ports in those
    /// three states keep their current list.
    /// </summary>
    private void InitTestCondition(NorteVex.Common.TestConditionStruct[] tcond)
    {
        for (int port = 0; port < MAXPORTNUMBER; port++)
        {
            if (m_ATAPort_sts[port].pSts != 5 &&
                m_ATAPort_sts[port].pSts != 9 &&
                m_ATAPort_sts[port].pSts != 6)
            {
                // Each port gets its own array of newly created entries filled from tcond by
                // MemberOverride, so later edits to one port's entries do not touch another
                // port's.
                NorteVex.Common.TestConditionStruct[] tmpCond = new NorteVex.Common.TestConditionStruct[tcond.Length];

                for (int i = 0; i < tmpCond.Length; i++)
                {
                    tmpCond[i] = new NorteVex.Common.TestConditionStruct();
                    tmpCond[i].MemberOverride(tcond[i]);
                }
                // Add appends, so the new array lands at index port only when Count equals port at
                // that moment. Otherwise the existing entry is replaced.
                if (ListTestCondition.Count <= port)
                {
                    ListTestCondition.Add(tmpCond);
                }
                else
                {
                    ListTestCondition[port] = tmpCond;
                }

                // The criteria are tab-separated, with field 0 used for Head Amp and field 1 for
                // Servo Check. Each field's value is the part after its first ':'. For example
                // "a:1\tb:2" puts "1" in TestOption1string and "2" in TestOption4string.
                string criteria = m_PRDInfoTable.GetCriteria(m_ATAHdd_info[port].ModelName);
                string[] itemCriteria = criteria.Split('\t');
                string[] head_amp_criteria = new string[0];
                // Entry 0 is skipped. Item names are compared after ToUpper, so "Head Amp" and
                // "HEAD AMP" both match.
                for (int i = 1; i < ListTestCondition[port].Length; i++)
                {
                    if (ListTestCondition[port][i].ItemName.ToUpper() == "HEAD AMP" ||//HEAD AMP
                        ListTestCondition[port][i].ItemName.ToUpper() == "HEAD_AMP" ||
                        ListTestCondition[port][i].ItemName.ToUpper() == "OPTION HEAD AMP")
                    {
                        // A missing field, or one without a ':', leaves the option as copied from
                        // tcond.
                        if (1 <= itemCriteria.Length)
                        {
                            head_amp_criteria = itemCriteria[0].Split(':');
                            if (2 <= head_amp_criteria.Length)
                            {
                                ListTestCondition[port][i].TestOption1string = head_amp_criteria[1];
                            }
                        }
                    }
                    else if (ListTestCondition[port][i].ItemName.ToUpper() == "SERVO CHECK" ||//SERVO CHECK
                        ListTestCondition[port][i].ItemName.ToUpper() == "OPTION SERVO CHECK")
                    {
                        if (2 <= itemCriteria.Length)
                        {
                            string[] servo_check_criteria = itemCriteria[1].Split(':');
                            if (2 <= servo_check_criteria.Length)
                            {
                                ListTestCondition[port][i].TestOption4string = servo_check_criteria[1];
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies SetDefaultCondition(9) to every idle port through the same copy and criteria steps
    /// as SetTestCondition.
    /// </summary>
    private void SetQuickTestCondition()
    {
        NorteVex.Common.TestConditionStruct[] TestCondition = new NorteVex.Common.TestConditionStruct[0];
        TestCondition = (NorteVex.Common.TestConditionStruct[])new NorteVex.Common.TestCondition().SetDefaultCondition(9);
        InitTestCondition(TestCondition);

    }

    #endregion

    #region  CheckStepNum
    //CheckStepNum
    private int CheckStepNum(int iPort)
    {
        // Returns the number of condition entries for a 1-based port. The list must already hold
        // an array at iPort - 1.
        int iStepNum;
        iStepNum = ListTestCondition[iPort - 1].Length;
        return iStepNum;
    }

    private int CheckStepNumMax()
    {
        // Returns the longest condition array over all ports, or 0 when ListTestCondition is
        // empty.
        int iStepNum = 0;
        if (ListTestCondition.Count > 0)
        {
            for (int i = 0; i < ListTestCondition.Count; i++)
            {
                if (iStepNum < ListTestCondition[i].Length)
                {
                    iStepNum = ListTestCondition[i].Length;
                }
            }
        }
        return iStepNum;
    }
    #endregion

    #endregion
    #endregion
}
}
