/*
 * Runs a PIO sector write test from the utility form, on the UI thread. It reads the LBA range,
 * block size, loop count and error limit from the form and checks them, then builds a write
 * buffer. It then writes either at random LBAs or block by block across the range, and can read
 * each block back and compare it with what was written. Write and read failures are counted in the
 * event struct, each read failure and most write failures trigger a soft reset, and the test stops
 * once the count reaches the allowed maximum unless fail-ignore is set. An event record is written
 * before the loops start and again at most exits.
 */
using System;
using System.Windows.Forms;

using Microsoft.Win32.SafeHandles;

using NorteVex.Common;
using NorteVex.ATABrilanixTestSequence;


namespace NorteVex.GUI
{
    public partial class UtilityForm : Form
    {
        /// <summary>
        /// blWriteThenRead reads each successfully written block back from the same LBAs.
        /// blDataCompare then compares the read data with the write buffer, so it only affects the
        /// data path when blWriteThenRead is also true. It also sets bit 0x80 in the recorded write
        /// flags in either case.
        /// </summary>
        private void PIOWriteTest(bool blWriteThenRead, bool blDataCompare)
        {
            // The test runs only when Over48BitLBAFlag is true. Otherwise the text box is set to
            // "Not Support Product" and the method ends without calling UpdateButton.
            if (m_Hddinfo.Over48BitLBAFlag == true)
            {
                // When ShowMessage returns false, the method returns here with no output and no
                // UpdateButton call.
                if (ShowMessage() == true)
                {
                    VelviBexEventStruct HtEvSt = new VelviBexEventStruct();
                    int iRst = 0;
                    // Init runs before CheckGetParameter fills the struct's fields by ref, so any
                    // field the form does not supply keeps its initialised value.
                    HtEvSt.Init();

                    TestInit();

                    // CheckGetParameter fills the start and end LBA, block size, loop count, error
                    // limit and write flags from the form by ref. A false result falls through to
                    // the final UpdateButton(9) exit.
                    if (CheckGetParameter(ref HtEvSt.ulStartLBA, ref HtEvSt.ulEndLBA, ref HtEvSt.usBlockSize,
                        ref HtEvSt.usLoopCnt, ref HtEvSt.usMaxAllowableErr, true, ref HtEvSt.bWrFlags) == true)
                    {
                        // This check is skipped when the max-LBA-to-end-LBA box is ticked. Because
                        // the values are unsigned, end minus start does not go negative for a
                        // reversed range: end 50 and start 100 wrap to a huge number. So the
                        // explicit end < start test is what rejects reversed ranges, and the zero
                        // difference rejects start == end.
                        if (chkRWSetMaxLBAtoEndLBA.Checked == false && (HtEvSt.ulEndLBA - HtEvSt.ulStartLBA == 0 || HtEvSt.ulEndLBA < HtEvSt.ulStartLBA))
                        {
                            textBox1.Text = textBox1.Text + "Invalid LBA Parameter";
                            UpdateButton(9);
                            return;
                        }

                        // txtMAXLBA is parsed as base-10 text. Convert.ToUInt64 throws on
                        // non-numeric text, and nothing in this method catches that.
                        if (CheckValidParameter(HtEvSt.ulStartLBA, HtEvSt.ulEndLBA, Convert.ToUInt64(txtMAXLBA.Text, 10), HtEvSt.usBlockSize, HtEvSt.usLoopCnt) == true)
                        {
                            Int32 iBlockSize = HtEvSt.usBlockSize;
                            // A block size of 0 means 256 sectors per command.
                            if (HtEvSt.usBlockSize == 0)
                            {
                                iBlockSize = 256;
                            }
                            // The block is clamped to the range length. For example, start 0, end
                            // 100 and block 256 give a block of 100, so the sequential path then
                            // runs exactly one whole block with no remainder.
                            if ((ulong)iBlockSize > (HtEvSt.ulEndLBA - HtEvSt.ulStartLBA))
                            {
                                iBlockSize = (Int32)(HtEvSt.ulEndLBA - HtEvSt.ulStartLBA);
                            }

                            // Both buffers start empty. CheckValidParameterWritePatturn replaces
                            // cWriteBuf by ref with the pattern buffer sized for iBlockSize.
                            // cReadBuf is only filled after a read-back.
                            Byte[] cWriteBuf = new Byte[0];
                            Byte[] cReadBuf = new Byte[0];

                            // bDataCompare writes a byte offset into alignAdjs, and the miscompare
                            // messages divide it by 512 to get a sector offset. For example, 1536
                            // bytes adds 3 to the reported LBA.
                            int alignAdjs = 0;


                            if (CheckValidParameterWritePatturn(ref HtEvSt.bWrFlags, ref HtEvSt.uiDataPattern, ref cWriteBuf, iBlockSize) == true)
                            {
                                // Both command objects are built once and reused for every
                                // command. RdC.uiBuffer holds whatever its most recent
                                // IssueCommand read, which the compare steps convert with
                                // bCastBuffer.
                                NorteVex.ATACommands.WriteSectors WrC = new NorteVex.ATACommands.WriteSectors(m_diScan, m_Hddinfo);
                                NorteVex.ATACommands.ReadSectors RdC = new NorteVex.ATACommands.ReadSectors(m_diScan, m_Hddinfo);
                                Common.PortInfo PortInfoAta = m_ptAtaIO;
                                RecordVelviBexEventLog Record = new RecordVelviBexEventLog(m_diScan, m_ptAtaIO, m_Hddinfo);

                                // The event code and command code are stored in the struct before
                                // the opening record so that record carries them.
                                HtEvSt.usEventCode = 8198;
                                HtEvSt.bCmdCode = 0x34;
                                // The 0x80 bit is added after CheckValidParameterWritePatturn has
                                // already taken the flags. Only the recorded flags carry it.
                                if (blDataCompare == true)
                                {
                                    HtEvSt.bWrFlags = (byte)(HtEvSt.bWrFlags | 0x80);
                                }
                                // The opening record is written before OverWriteFlag is set. Every
                                // later RecordEvent_WriteSectorTest call with this struct
                                // therefore carries the flag set to true.
                                Record.RecordEvent_WriteSectorTest(HtEvSt);
                                HtEvSt.OverWriteFlag = true;

                                if (chkRWRandomAccess.Checked == true)
                                {
                                    // The elapsed ticks since Start, plus the pass index, seed
                                    // MakeRandom for each pass's block size.
                                    TimeSpan ts = new TimeSpan();
                                    DateTime Start = System.DateTime.Now;
                                    DateTime time = System.DateTime.Now;
                                    // The clamped block size from above is discarded here. Each
                                    // random pass picks its own size below.
                                    iBlockSize = 0;
                                    UInt64 ullLBA = 0;

                                    textBox1.Text = "Now Testing ...\r\n";
                                    for (UInt16 usLoop = 0; usLoop < HtEvSt.usLoopCnt; usLoop++)
                                    {
                                        Application.DoEvents();
                                        // With m_InfiniteLoop set, the pass counter is reset every
                                        // pass, so the loop never reaches usLoopCnt. It ends only
                                        // through abort, an exception or the error limit.
                                        if (m_InfiniteLoop == true)
                                        {
                                            usLoop = 0;
                                        }

                                        time = System.DateTime.Now;
                                        ts = time - Start;
                                        // The value from MakeRandom is cast to Byte before use, so
                                        // only its low eight bits become the size.
                                        iBlockSize = (Byte)(MakeRandom(HtEvSt.usBlockSize, (ulong)ts.Ticks + usLoop));

                                        // A random size of 0, or one larger than the configured
                                        // block, falls back to the configured block size.
                                        if (iBlockSize == 0 || iBlockSize > HtEvSt.usBlockSize)
                                        {
                                            iBlockSize = HtEvSt.usBlockSize;
                                        }

                                        // MakeRandomLBA picks the start LBA between ulStartLBA and
                                        // ulEndLBA, seeded with the pass index.
                                        ullLBA = (ulong)MakeRandomLBA(HtEvSt.ulStartLBA, HtEvSt.ulEndLBA, usLoop);
                                        // The block is clipped so it ends at ulEndLBA. For
                                        // example, end 1000, LBA 990 and size 16 give 10 sectors.
                                        if ((ullLBA + (ulong)iBlockSize) > HtEvSt.ulEndLBA)
                                        {
                                            iBlockSize = (int)(HtEvSt.ulEndLBA - ullLBA);
                                        }
                                        // An LBA equal to ulEndLBA leaves zero sectors. The pass
                                        // is skipped without writing or updating progress, but it
                                        // still counts toward usLoopCnt.
                                        if (iBlockSize == 0)
                                        {
                                            continue;
                                        }

                                        if (m_blTestAbort == false)
                                        {
                                            if (radioRWDataRandom.Checked == true)
                                            {
                                                // Random data gets a fresh buffer every pass, sized
                                                // for this pass's block. A fixed pattern keeps the
                                                // buffer built by CheckValidParameterWritePatturn.
                                                cWriteBuf = SetRndValToBuffer(iBlockSize);
                                            }
                                            else
                                            {
                                                if ((iBlockSize == 0) || (iBlockSize == 256))
                                                {
                                                    iBlockSize = HtEvSt.usBlockSize;
                                                }
                                            }

                                            try
                                            {
                                                // uiSetDataBuffer loads the buffer into the write
                                                // command for this sector count. Any exception here
                                                // ends the test with a message but no event record.
                                                WrC.uiSetDataBuffer(cWriteBuf, iBlockSize);
                                            }
                                            catch (Exception ex)
                                            {
                                                textBox1.Text = "Catch Exception Buffer Making \r\n";
                                                UpdateButton(9);
                                                return;
                                            }

                                            //Write Command Issue
                                            try
                                            {
                                                // IssueCommand returns 0 on success. Any other value
                                                // takes the write-error branch below.
                                                iRst = WrC.IssueCommand(m_ptAtaIO, ullLBA, iBlockSize);
                                            }
                                            catch (Exception ex)
                                            {
                                                // On an exception the message depends on the mode.
                                                // The same write is then issued once more, and a
                                                // second exception is discarded. The test ends
                                                // either way, without an event record.
                                                if (blWriteThenRead == true)
                                                {
                                                    textBox1.Text = "Catch Exception PIO Read/Write Compare Write Opretaion\r\n";
                                                }
                                                else
                                                {
                                                    textBox1.Text = "Catch Exception PIO Write Opretaion\r\n";
                                                }
                                                try
                                                {
                                                    iRst = WrC.IssueCommand(m_ptAtaIO, ullLBA, iBlockSize);
                                                }
                                                catch (Exception ex2)
                                                { }
                                                UpdateButton(9);
                                                return;
                                            }
                                            // Progress is updated before the result is checked.
                                            // For example, pass 5 of 20 shows 25 percent.
                                            prgRWTestProgress.Value = usLoop * 100 / HtEvSt.usLoopCnt;
                                            // GetErrLBA reads the failing LBA from the device,
                                            // which is printed in hex. SOFTRESET runs before any
                                            // further command is issued.
                                            if (iRst != 0)
                                            {
                                                UInt64 ullErrLBA = WrC.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
                                                textBox1.Text = textBox1.Text + "Write Error LBA : " + ullErrLBA.ToString("X") + "h\r\n";
                                                SOFTRESET();

                                                // The error count stops at 65535 instead of wrapping
                                                // back to 0.
                                                if (HtEvSt.usErrorCnt < UInt16.MaxValue)
                                                    HtEvSt.usErrorCnt++;
                                                // The test stops when the count reaches
                                                // usMaxAllowableErr. A limit of 0 stops it at the
                                                // first error. With m_blIgnoreFail set, errors are
                                                // still counted and logged but the test never stops
                                                // here.
                                                if ((HtEvSt.usErrorCnt >= HtEvSt.usMaxAllowableErr) && (!m_blIgnoreFail))
                                                {
                                                    Record.RecordEvent_WriteSectorTest(HtEvSt);
                                                    textBox1.Text = textBox1.Text + "Error Limit Over ... Test End\r\n";
                                                    UpdateButton(9);
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                // Read-back only happens after a write that returned
                                                // 0, and it uses the same LBA and sector count.
                                                if (blWriteThenRead == true)
                                                {
                                                    iRst = RdC.IssueCommand(m_ptAtaIO, ullLBA, iBlockSize);
                                                    if (iRst == 0)
                                                    {
                                                        // ベリファイ有り
                                                        if (blDataCompare == true)
                                                        {
                                                            cReadBuf = bCastBuffer(RdC.uiBuffer);
                                                            // A miscompare is printed but does not add to
                                                            // usErrorCnt or stop the test.
                                                            iRst = bDataCompare(cReadBuf, cWriteBuf, ref alignAdjs);
                                                            if (iRst != 0)
                                                            {
                                                                // The reported LBA is the block start plus the
                                                                // sector holding the first difference. For example,
                                                                // LBA 200h with alignAdjs 1024 prints 202h.
                                                                textBox1.Text = textBox1.Text + "MisCompare!! LBA : " + (ullLBA + (ulong)(alignAdjs / 512)).ToString("X") + "h\r\n";
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Read failures follow the same sequence as write
                                                        // failures: report the LBA, soft reset, count, then
                                                        // check the limit.
                                                        UInt64 ullErrLBA = RdC.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
                                                        textBox1.Text = textBox1.Text + "Read Error LBA : " + ullErrLBA.ToString("X") + "h\r\n";
                                                        SOFTRESET();

                                                        if (HtEvSt.usErrorCnt < UInt16.MaxValue)
                                                            HtEvSt.usErrorCnt++;

                                                        if ((HtEvSt.usErrorCnt >= HtEvSt.usMaxAllowableErr) && (!m_blIgnoreFail))
                                                        {
                                                            Record.RecordEvent_WriteSectorTest(HtEvSt);
                                                            textBox1.Text = textBox1.Text + "Error Limit Over ... Test End\r\n";
                                                            UpdateButton(9);
                                                            return;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // On abort, bit 0x40 is set in the flags before the
                                            // closing record, so the record marks the run as
                                            // aborted.
                                            HtEvSt.bWrFlags = (byte)(HtEvSt.bWrFlags | 0x40);
                                            Record.RecordEvent_WriteSectorTest(HtEvSt);
                                            textBox1.Text = textBox1.Text + "Test Abort\r\n";
                                            SOFTRESET();
                                            UpdateButton(9);
                                            return;
                                        }
                                    }
                                    // On normal completion the final record is written with the
                                    // accumulated error count, and the range and loop count are
                                    // printed.
                                    Record.RecordEvent_WriteSectorTest(HtEvSt);
                                    textBox1.Text = textBox1.Text + "Random Write Test End : " + HtEvSt.ulStartLBA.ToString("X") + "h to " + HtEvSt.ulEndLBA.ToString("X") + "h\r\n";
                                    textBox1.Text = textBox1.Text + "Loop : " + HtEvSt.usLoopCnt.ToString() + " times\r\n";
                                    SOFTRESET();

                                    UpdateButton(9);
                                    return;
                                }
                                else
                                {
                                    //　シーケンシャル
                                    UInt64 ulLoopCnt = (HtEvSt.ulEndLBA - HtEvSt.ulStartLBA) / (ulong)iBlockSize;
                                    // ulLoopCnt is the number of whole blocks in the range. For
                                    // example, start 0, end 1000 and block 256 give 3 blocks, and
                                    // the 232 leftover sectors are written after each pass.
                                    // usPrgCnt1 scales progress to percent.
                                    ushort usPrgCnt1 = 100;
                                    Int32 iBufferLength = 0;
                                    // The buffer is loaded once through the ref overload. With a
                                    // fixed pattern, this same buffer is written to every block of
                                    // every pass.
                                    WrC.uiSetDataBuffer(cWriteBuf, ref iBufferLength);

                                    textBox1.Text = "Now Testing ...\r\n";

                                    for (UInt16 usLoop = 0; usLoop < HtEvSt.usLoopCnt; usLoop++)
                                    {


                                        // As in the random path, m_InfiniteLoop keeps the pass
                                        // counter at 0 so passes repeat until an abort or the
                                        // error limit.
                                        if (m_InfiniteLoop == true)
                                        {
                                            usLoop = 0;
                                        }
                                        for (UInt64 uli = 0; uli < ulLoopCnt; uli++)
                                        {
                                            // Pumps the message loop on every block so the abort
                                            // button can set m_blTestAbort while this long loop
                                            // runs on the UI thread. The random-order loop makes
                                            // the same call once per pass.
                                            Application.DoEvents();
                                            // Abort is checked before every block, after DoEvents
                                            // has had a chance to set it.
                                            if (m_blTestAbort == false)
                                            {
                                                //書込データをランダム設定
                                                if (radioRWDataRandom.Checked == true)
                                                {
                                                    // With random data, a new buffer is generated and
                                                    // loaded before every block. The compare below then
                                                    // uses this block's data.
                                                    cWriteBuf = SetRndValToBuffer(iBlockSize);
                                                    WrC.uiSetDataBuffer(cWriteBuf, ref iBufferLength);
                                                }


                                                // Block uli starts at ulStartLBA + uli * block. For
                                                // example, start 1000, block 256 and uli 2 give LBA
                                                // 1512.
                                                iRst = WrC.IssueCommand(m_ptAtaIO, HtEvSt.ulStartLBA + uli * (ulong)iBlockSize, iBlockSize);

                                                // The bar shows completed blocks over total blocks
                                                // across all passes. For example, pass 1, block 1, 3
                                                // blocks per pass and 2 passes give (1 + 3) * 100 /
                                                // 6 = 66.
                                                prgRWTestProgress.Value = (int)((uli + (ulong)usLoop * ulLoopCnt) * (ulong)usPrgCnt1 / ((ulong)HtEvSt.usLoopCnt * ulLoopCnt));

                                                if (iRst != 0)
                                                {
                                                    // A write failure is handled as in the random path:
                                                    // report the LBA, soft reset, count, then stop if
                                                    // the limit is reached.
                                                    UInt64 ullErrLBA = WrC.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
                                                    textBox1.Text = textBox1.Text + "Write Error LBA :" + ullErrLBA.ToString("X") + "h\r\n";
                                                    SOFTRESET();

                                                    if (HtEvSt.usErrorCnt < UInt16.MaxValue)
                                                        HtEvSt.usErrorCnt++;
                                                    if ((HtEvSt.usErrorCnt >= HtEvSt.usMaxAllowableErr) && (!m_blIgnoreFail))
                                                    {
                                                        Record.RecordEvent_WriteSectorTest(HtEvSt);
                                                        textBox1.Text = textBox1.Text + "Error Limit Over ... Test End\r\n";
                                                        UpdateButton(9);
                                                        return;
                                                    }
                                                }
                                                // DataCompareチェック
                                                else
                                                {
                                                    if (blWriteThenRead == true)
                                                    {
                                                        // The read-back uses the same LBA and block size as
                                                        // the write just issued.
                                                        iRst = RdC.IssueCommand(m_ptAtaIO, HtEvSt.ulStartLBA + uli * (ulong)iBlockSize, iBlockSize);

                                                        if (iRst == 0)
                                                        {
                                                            if (blDataCompare == true)
                                                            {
                                                                cReadBuf = bCastBuffer(RdC.uiBuffer);
                                                                // The compare result lands in iRst, so a miscompare
                                                                // on the last block of a pass also skips that pass's
                                                                // remainder write below.
                                                                iRst = bDataCompare(cReadBuf, cWriteBuf, ref alignAdjs);
                                                                if (iRst != 0)
                                                                {
                                                                    // The LBA shown is the block's start LBA plus the
                                                                    // sector offset of the first difference.
                                                                    textBox1.Text = textBox1.Text + "MisCompare!! LBA : " + (HtEvSt.ulStartLBA + uli * (ulong)iBlockSize + (ulong)(alignAdjs / 512)).ToString("X") + "h\r\n";
                                                                }


                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A read failure reports the LBA, soft resets and
                                                            // counts. The test ends only when the limit is
                                                            // reached without fail-ignore.
                                                            UInt64 ullErrLBA = RdC.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
                                                            textBox1.Text = textBox1.Text + "Read Error LBA : " + ullErrLBA.ToString("X") + "h\r\n";
                                                            SOFTRESET();

                                                            if (HtEvSt.usErrorCnt < UInt16.MaxValue)
                                                                HtEvSt.usErrorCnt++;
                                                            if ((HtEvSt.usErrorCnt >= HtEvSt.usMaxAllowableErr) && (!m_blIgnoreFail))
                                                            {
                                                                Record.RecordEvent_WriteSectorTest(HtEvSt);
                                                                textBox1.Text = textBox1.Text + "Error Limit Over ... Test End\r\n";
                                                                UpdateButton(9);
                                                                return;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // On abort the message is printed first, then bit
                                                // 0x40 is set, the closing record is written and the
                                                // device is soft reset.
                                                textBox1.Text = textBox1.Text + "Test Abort\r\n";
                                                HtEvSt.bWrFlags = (byte)(HtEvSt.bWrFlags | 0x40);
                                                Record.RecordEvent_WriteSectorTest(HtEvSt);
                                                SOFTRESET();
                                                UpdateButton(9);

                                                return;
                                            }
                                        }
                                        //　剰余部分　書き込みカウント　
                                        if ((iRst == 0) && ((HtEvSt.ulEndLBA - HtEvSt.ulStartLBA) % (ulong)iBlockSize != 0))
                                        {
                                            // The remainder runs after each pass, but only when
                                            // the range is not a whole number of blocks and iRst
                                            // from the last block is 0. Random data is regenerated
                                            // for it at full block size.
                                            if (radioRWDataRandom.Checked == true)
                                            {
                                                cWriteBuf = SetRndValToBuffer(iBlockSize);
                                                WrC.uiSetDataBuffer(cWriteBuf, ref iBufferLength);
                                            }
                                            // The leftover sectors start right after the last
                                            // whole block. For example, start 0, end 1000 and
                                            // block 256 write 232 sectors at LBA 768.
                                            iRst = WrC.IssueCommand(m_ptAtaIO, HtEvSt.ulStartLBA + ulLoopCnt * (ulong)iBlockSize, (int)((HtEvSt.ulEndLBA - HtEvSt.ulStartLBA) % (ulong)iBlockSize));
                                            // A remainder write failure is reported and counted.
                                            // Only when the limit is reached does the method soft
                                            // reset and return, and it does so without an event
                                            // record.
                                            if (iRst != 0)
                                            {
                                                UInt64 ullErrLBA = WrC.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
                                                textBox1.Text = textBox1.Text + "Write Error LBA :" + ullErrLBA.ToString("X") + "h\r\n";

                                                if (HtEvSt.usErrorCnt < UInt16.MaxValue)
                                                    HtEvSt.usErrorCnt++;
                                                if ((HtEvSt.usErrorCnt >= HtEvSt.usMaxAllowableErr) && (!m_blIgnoreFail))
                                                {
                                                    SOFTRESET();
                                                    UpdateButton(9);
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                if (blWriteThenRead == true)
                                                {
                                                    // The remainder is read back with the same LBA and
                                                    // sector count as its write.
                                                    iRst = RdC.IssueCommand(m_ptAtaIO, HtEvSt.ulStartLBA + ulLoopCnt * (ulong)iBlockSize, (int)((HtEvSt.ulEndLBA - HtEvSt.ulStartLBA) % (ulong)iBlockSize));
                                                    if (iRst == 0)
                                                    {
                                                        if (blDataCompare == true)
                                                        {
                                                            cReadBuf = bCastBuffer(RdC.uiBuffer);
                                                            // The compare uses the full write buffer against the
                                                            // remainder's read data. Any difference is reported
                                                            // through alignAdjs as in the block loop.
                                                            iRst = bDataCompare(cReadBuf, cWriteBuf, ref alignAdjs);
                                                            if (iRst != 0)
                                                            {
                                                                textBox1.Text = textBox1.Text + "MisCompare!! LBA : " + (HtEvSt.ulStartLBA + ulLoopCnt * (ulong)iBlockSize + (ulong)(alignAdjs / 512)).ToString("X") + "h\r\n";
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A remainder read failure is handled the same way
                                                        // as a block read failure, including the closing
                                                        // record when the limit is hit.
                                                        UInt64 ullErrLBA = RdC.GetErrLBA(m_ptAtaIO, m_Hddinfo.Over48BitLBAFlag);
                                                        textBox1.Text = textBox1.Text + "Read Error LBA : " + ullErrLBA.ToString("X") + "h\r\n";
                                                        SOFTRESET();

                                                        if (HtEvSt.usErrorCnt < UInt16.MaxValue)
                                                            HtEvSt.usErrorCnt++;
                                                        if ((HtEvSt.usErrorCnt >= HtEvSt.usMaxAllowableErr) && (!m_blIgnoreFail))
                                                        {
                                                            Record.RecordEvent_WriteSectorTest(HtEvSt);
                                                            textBox1.Text = textBox1.Text + "Error Limit Over ... Test End\r\n";
                                                            UpdateButton(9);
                                                            return;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // After all passes, the closing record is written and the
                                    // range and loop count are printed.
                                    Record.RecordEvent_WriteSectorTest(HtEvSt);
                                    textBox1.Text = textBox1.Text + "Sequential Write Test End : " + HtEvSt.ulStartLBA.ToString("X") + "h to " + HtEvSt.ulEndLBA.ToString("X") + "h\r\n";
                                    textBox1.Text = textBox1.Text + "Loop : " + HtEvSt.usLoopCnt.ToString() + " times\r\n";
                                    SOFTRESET();

                                    UpdateButton(9);
                                    return;
                                }
                            }
                            // Reached when CheckValidParameterWritePatturn rejects the pattern
                            // settings.
                            UpdateButton(9);
                            return;
                        }
                        // Reached when CheckValidParameter rejects the range, block size or loop
                        // count against the maximum LBA.
                        UpdateButton(9);
                        return;
                    }
                    // Reached when CheckGetParameter fails to read the parameters from the form.
                    UpdateButton(9);
                    return;
                }
            }
            else
            {
                // This replaces the text box contents rather than appending to them.
                this.textBox1.Text = "Not Support Product";
            }
        }



    }
}
