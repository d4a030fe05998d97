/*
 * Issues vendor command 0xF0 with feature 0x49, the sub-code in the sector-count register and the
 * area in the sector-number register. It then drains the returned data while the drive keeps DRQ
 * set. Each word is stored both in uiBuffer and as two bytes in bytBuffer. Neither buffer is
 * allocated here, so the caller must size both for the full transfer beforehand.
 */
using System.Collections;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.ATAQualenixCommands
{
    /// <summary>
    /// Summary description for MediaSTWSupport.
    /// </summary>
    public sealed class MediaSTWSupport : ATAQualenixCommand
    {
        public MediaSTWSupport(DirectIO diOrg, ref ArrayList alComRegisterList)
        {
            this.diCmd = diOrg;
            this.alRegisterList = alComRegisterList;
        }

        public int IssueCommand(PortInfo ptAtaIO, byte bHead, byte bArea, byte bSubCode)
        {
            int nStatus = 0;
            TaskFileRegStruct trTask = new TaskFileRegStruct();

            trTask.Init();
            trTask.FT_Reg = 0x49;
            trTask.SC_Reg = bSubCode;
            trTask.SN_Reg = bArea;
            trTask.DH_Reg = 0xA0;
            trTask.CMD_Reg = 0xF0;
            trTask.VU_DataFlg = 0x10;
            nStatus = this.ExecuteCommand(ptAtaIO, trTask);
            // Any status other than idle or device request ends the call before the data loop.
            if (nStatus != (int)ATAStatus.STATUS_IDLE && nStatus != (int)ATAStatus.DEVICE_REQUEST)
                return nStatus;

            byte bytdata = 0;
            ushort ushtdata = 0;
            int i = 0;

            while(true)
            {
                nStatus = WaitBusy(WaitLongTime, ref ptAtaIO);
                // DRQ (bit 0x08) clear means no more data, and the method returns the status of
                // this last WaitBusy.
                if ((this.ReadSTSRegister(ref ptAtaIO) & 0x08) == 0)
                    break;

                // Each pass reads 8 words, and i keeps counting across passes: three passes fill
                // uiBuffer[0..23] and bytBuffer[0..47].
                for (int j = 0; j<8; j++, i++)
                {
                    ushtdata = 0;
                    ushtdata = (ushort)this.ReadDATRegister(ref ptAtaIO);
                    this.uiBuffer[i] = ushtdata;
                    for (int k = 0; k < 2; k++)
                    {
                        bytdata = 0;
                        switch (k)
                        {
                            case 0:
                                // Low byte
                                bytdata = (byte)(ushtdata & 0xFF);
                                break;
                            case 1:
                                // High byte
                                bytdata = (byte)(ushtdata >> 8);
                                break;
                        }
                        // Low byte first: word 0xABCD puts 0xCD at 2i and 0xAB at 2i+1.
                        this.bytBuffer[(i << 1) + k] = bytdata;
                    }
                }
            }
            return nStatus;
        }
    }
}
