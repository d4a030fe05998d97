/*
 * Works out a read amplitude for each head of a disk drive over SCSI, both the value stored at
 * manufacture and the value measured now. GetHeadAmp_SP runs the sequence. GetValueDrvParameter
 * reads the geometry with MODE SENSE(10) and seeds per-head cylinders for model types 302–307.
 * GetHeadAmpMFG reads a manufacturing buffer for the stored amplitudes and may override those
 * cylinders. MeasureHeadGain_SP then averages repeated gain readings per head at those cylinders,
 * and a conversion step turns the gain codes into amplitudes or copies them unchanged. The steps
 * share m_iNumHeads, m_uiPosCyl and uiaPosCyl, so they must run in that order.
 */
using System;

namespace NorteVex.SCSITestSequence
{
    public class SCSISJHeadAmp : SCSITests
    {
        /// <summary>
        /// Zero is the success code; every command wrapper and helper result here is compared
        /// against it.
        /// </summary>
        public static class Constants
        {
            public const int eGlobal_No_Error = 0;
        }

        /// <summary>
        /// Per-head arrays that Init allocates together, one slot per head.
        /// </summary>
        public int[] m_iHdAmp;
        public int[] m_iHdAmpIni;
        public float[] m_dHdAmpPer;
        public bool[] m_bHdPF;
        /// <summary>
        /// Taken from the drive info's physical head count in GetValueDrvParameter. It bounds every
        /// per-head loop and sizes the arrays, so GetValueDrvParameter has to run before Init or
        /// any measurement.
        /// </summary>
        public int m_iNumHeads;
        public float m_specVal;

        private byte[] m_bAGCGain;
        private byte[] m_bIniGain;

        private Common.ZoneInfo m_ziScsi = new Common.ZoneInfo(); //Inform Zone Info from scsi

        /// <summary>
        /// Measurement cylinder used when no per-head cylinder applies. It is first read from the
        /// mode page, then for model type 301 replaced by a non-zero value from the manufacturing
        /// buffer.
        /// </summary>
        public uint m_uiPosCyl;
        /// <summary>
        /// Per-head cylinders that MeasureHeadGain_SP uses for model types 302–307. It stays null
        /// until GetValueDrvParameter allocates it, is then seeded from a fixed table, and is
        /// overridden per head by non-zero manufacturing entries.
        /// </summary>
        public uint[] uiaPosCyl = null;
        private uint m_uiRpm;

        public SCSISJHeadAmp(SelviNor.AspiIO aiTest, Common.PortInfo piSCSI, Common.HDDInfoStruct Hdd_info)
        {
            this.m_aiTest = aiTest;
            this.m_piSCSI = piSCSI;
            this.m_Hddinfo = Hdd_info;
            InitParam();
        }

        /// <summary>
        /// Allocates every per-head buffer at the given length and drops earlier contents. It has
        /// to run after the head count is known and before MeasureHeadGain_SP writes into
        /// m_bAGCGain.
        /// </summary>
        public void Init(byte NumHeads)
        {
            m_bAGCGain = new byte[NumHeads];
            m_bIniGain = new byte[NumHeads];
            m_iHdAmp = new int[NumHeads];
            m_iHdAmpIni = new int[NumHeads];
            m_bHdPF = new bool[NumHeads];
            m_dHdAmpPer = new float[NumHeads];
        }

        const byte MFG_OD_PATTERN_0x18 = 0x00;
        const byte MFG_OD_PATTERN_0x1F = 0x01;
        const byte MFG_ID_PATTERN_0x18 = 0x02;
        const byte MFG_ID_PATTERN_0x1F = 0x03;
        const byte MFG_OD_PATTERN_0x00 = 0x04;
        const byte MFG_ID_PATTERN_0x00 = 0x05;

        public void SetZoneInfo(Common.ZoneInfo ziScsi)
        {
            m_ziScsi = ziScsi;
        }

        /// <summary>
        /// Reads the geometry page in two MODE SENSE(10) passes, trying page 0x04 first and page
        /// 0x03 only if that fails. The same byte offsets are then read whichever page answered.
        /// </summary>
        public int GetValueDrvParameter()
        {
            int iRet = Constants.eGlobal_No_Error;

            byte byPageCode = 0x04;
            byte byPageCntrl = 0x02;
            byte byBytePosPerCylIdx = 10;
            byte byBytePosCylHdIdx = 28;

            NorteVex.SCSICommands.ModeSense10 modesense10 = new NorteVex.SCSICommands.ModeSense10(this.m_aiTest, this.m_piSCSI);
            iRet = modesense10.IssueCommand(byPageCode, byPageCntrl, 0x02);
            if (iRet != 0)
            {
                byPageCode = 0x03;
                iRet = modesense10.IssueCommand(byPageCode, byPageCntrl, 0x02);
            }
            if (iRet != 0) return iRet;
            // The big-endian mode data length in bytes 0–1 does not count its own two bytes, hence
            // the +2. A value of 38 leads to a 40-byte second request.
            int iLen = this.usBigEndian(modesense10.m_byBuff, 0);
            iLen = iLen + 2;
            iRet = modesense10.IssueCommand(byPageCode, byPageCntrl, iLen);
            if (iRet != 0) return iRet;
            this.m_iNumHeads = (int)this.m_Hddinfo.ziData.uiNumPhyHd;

            // These are fixed offsets after the 8-byte header: a 3-byte big-endian value at 10 and
            // a 2-byte value at 28. When page 0x04 follows the header directly, these fall on its
            // cylinder count and rotation rate.
            m_uiPosCyl = (UInt32)this.VariableBigEndian(modesense10.m_byBuff, byBytePosPerCylIdx, 3);
            m_uiRpm = usBigEndian(modesense10.m_byBuff, byBytePosCylHdIdx);

            uiaPosCyl = new uint[m_iNumHeads];
            // Model types 302 and 306 get one cylinder value for all heads, and 303–305 and 307
            // get another; other types leave every entry zero. Array.Copy takes uiaPosCyl.Length
            // entries, so the head count must not exceed the table's length of 8, 4 or 6.
            if ((this.m_Hddinfo.ModelType == 302) || (this.m_Hddinfo.ModelType == 306))
            {
                uint[] tempRid = { 0x141BA, 0x141BA, 0x141BA, 0x141BA, 0x141BA, 0x141BA, 0x141BA, 0x141BA }; //Dento
                Array.Copy(tempRid, uiaPosCyl, uiaPosCyl.Length);
            }
            else if ((this.m_Hddinfo.ModelType == 303) || (this.m_Hddinfo.ModelType == 304) || this.m_Hddinfo.ModelType == 305)
            {
                uint[] tempRid = { 0x1037C, 0x1037C, 0x1037C, 0x1037C }; //Verde 8TB 
                Array.Copy(tempRid, uiaPosCyl, uiaPosCyl.Length);
            }
            else if ((this.m_Hddinfo.ModelType == 307))
            {
                uint[] tempRid = { 0x1037C, 0x1037C, 0x1037C, 0x1037C, 0x1037C, 0x1037C };  //Verde 10TB
                Array.Copy(tempRid, uiaPosCyl, uiaPosCyl.Length);
            }

            return iRet;
        }

        /// <summary>
        /// Returns the first non-zero status, or 6 when the model type has no handling. iHdAmpIni
        /// receives the stored values and iHdAmp the present ones. Both must hold at least
        /// m_iNumHeads entries, because the loops run to the head count from the drive info.
        /// </summary>
        public int GetHeadAmp_SP(ref double dProgress, ref int[] iHdAmp, ref int[] iHdAmpIni, int iNumHeads)
        {
            int iRet = Constants.eGlobal_No_Error;

            iRet = GetValueDrvParameter();

            if (iRet == Constants.eGlobal_No_Error)
            {
                Init((byte)m_iNumHeads);

                //Get Manufacturing TFC Head Amp
                iRet = GetHeadAmpMFG(ref iHdAmpIni);
                if (iRet != Constants.eGlobal_No_Error) return iRet;

                // Progress milestones go into the inherited m_Progress: 0.5 after the stored
                // values, 0.7 after measuring and 0.9 after a conversion.
                m_Progress = .50;

                // Takes 5 readings per head with selector 0x01 at m_uiPosCyl. For model types
                // 302–307 the per-head cylinders replace m_uiPosCyl inside the loop.
                iRet = MeasureHeadGain_SP(ref m_Progress, ref m_bAGCGain, m_uiPosCyl, 0x01, 5);

                m_Progress = .70;
                // Only model type 301 uses the register formula with the 320 base and GTM bits
                // 4–5.
                if (m_Hddinfo.ModelType == 301)
                {
                    iRet = CalcDACValue_SP(ref m_Progress, ref m_bAGCGain, ref iHdAmp);
                    m_Progress = .90;
                }
                else if ((m_Hddinfo.ModelType == 302) || (m_Hddinfo.ModelType == 303)) //Dento and Verde
                {
                    // For 302 and 303 drives whose serial starts with JL or JM, the averaged gain
                    // codes are reported unchanged. Other serials go through the formula that uses
                    // register 0xAF and GTM bits 0–1. Substring(0, 2) needs a serial of at least
                    // two characters.
                    if ((m_Hddinfo.SerialNo.Substring(0, 2) == "JL") || (m_Hddinfo.SerialNo.Substring(0, 2) == "JM"))
                    {
                        for (int i = 0; i < m_iNumHeads; i++)
                        {
                            iHdAmp[i] = m_bAGCGain[i];
                        }
                    }
                    else
                    {
                        iRet = CalcDACValue_SP_ViperB(ref m_Progress, ref m_bAGCGain, ref iHdAmp);
                        m_Progress = .90;
                    }

                }
                else if ((m_Hddinfo.ModelType == 304) || (m_Hddinfo.ModelType == 305) || (m_Hddinfo.ModelType == 307) || (m_Hddinfo.ModelType == 306))
                {
                    // Model types 304–307 report the raw averaged gain codes as amplitudes.
                    for (int i = 0; i < m_iNumHeads; i++) { iHdAmp[i] = m_bAGCGain[i]; }
                }
                else
                {
                    iRet = 6;
                    return iRet;
                }
            }

            return iRet;
        }

        /// <summary>
        /// Converts each head's gain code into an amplitude using a linear model from gain code to
        /// decibels, built from chip registers read through NoSPCReadMemory. The returned status is
        /// that of the first register read; later reads that fail leave their byte at 0.
        /// </summary>
        private int CalcDACValue(ref double dProgress, ref byte[] byGain, ref int[] iHdAmp)
        {
            int iRet = Constants.eGlobal_No_Error;

            byte byHighRefV = 0;
            iRet = GetRegisterValue(0xAA, ref byHighRefV);    // set point value from memory(For Oasis A0/Mako CS/Mako MPW)

            if (iRet == Constants.eGlobal_No_Error)
            {
                // The raw set point is scaled by 15.625, so a register value of 64 gives 1000.
                double dHighRefV = byHighRefV;
                dHighRefV *= 15.625;

                byte byGTM_CTRL = 0;
                GetRegisterValue(0x49, ref byGTM_CTRL);

                double dAFT = 0.0;
                // Bits 4–5 of register 0x49 pick one of four decibel offsets, which is subtracted
                // from every head's level below.
                switch ((byGTM_CTRL >> 4) & 0x03)
                {
                    case 0x00:
                        dAFT = 0.0;
                        break;
                    case 0x01:
                        dAFT = 4.08;
                        break;
                    case 0x02:
                        dAFT = 7.94;
                        break;
                    case 0x03:
                        dAFT = 12.07;
                        break;
                    default:
                        dAFT = -1; ;
                        break;
                }
                if (dAFT == -1) return Constants.eGlobal_No_Error;

                byte byMaxGain = 0;
                GetRegisterValue(0x8B, ref byMaxGain);
                byte byMinGain = 0;
                GetRegisterValue(0x8F, ref byMinGain);

                byte byRdMinPct = 0;
                GetRegisterValue(0x7C, ref byRdMinPct);
                byRdMinPct &= 0x3F;    // clear the reserved bit

                byte byRdMaxPct = 0;
                GetRegisterValue(0x7B, ref byRdMaxPct);
                byRdMaxPct &= 0x3F;    // clear the reserved bit

                double dTemp = 300;
                // These are decibel levels of the set point against the minimum and maximum read
                // percentages. With set point 1000, percent 0 gives 20·log10(1000/4.6875) ≈ 46.58
                // and percent 31 gives 20·log10(1000/295.31) ≈ 10.59.
                double dTemp1 = 20 * Math.Log10(dHighRefV / (dTemp / 64 * (2 * byRdMinPct + 1)));
                double dTemp2 = 20 * Math.Log10(dHighRefV / (dTemp / 64 * (2 * byRdMaxPct + 1)));

                // da and db fit the line gain = da·dB + db through (dTemp2, byMaxGain) and
                // (dTemp1, byMinGain). With gains 200 and 20 and the levels above, da ≈ −5.00 and
                // db ≈ 252.99.
                double da = byMaxGain - byMinGain;
                da /= (dTemp2 - dTemp1);

                double db = byMaxGain;
                db -= da * dTemp2;

                for (int i = 0; i < m_iNumHeads; i++)
                {
                    double dAGC = byGain[i];
                    // Inverts the line to decibels, subtracts the offset and divides by 20, which
                    // gives log10 of set point over amplitude. Gain code 100 with offset 0 gives
                    // (100 − 252.99)/(−100.04) ≈ 1.529.
                    dAGC = (dAGC - db - dAFT * da) / (20.0 * da);

                    // The amplitude is the set point divided by 10 to that power: 1000/33.8 ≈
                    // 29.6. Adding 0.5 before the int cast rounds it to 30.
                    double dHdAmp = dHighRefV / (Math.Pow(10, dAGC));
                    dHdAmp += 0.5;

                    iHdAmp[i] = (int)dHdAmp;
                }
            }

            return iRet;
        }

        /// <summary>
        /// Same conversion as CalcDACValue, but the registers are read through SPCReadMemory inside
        /// special mode and the base is 320 instead of 300. Special mode is switched off again
        /// after the conversion, and that call's status is not returned.
        /// </summary>
        private int CalcDACValue_SP(ref double dProgress, ref byte[] byGain, ref int[] iHdAmp)
        {
            int iRet = Constants.eGlobal_No_Error;

            NorteVex.SCSICommands.SpecialMode Spc_Chk = new NorteVex.SCSICommands.SpecialMode(this.m_aiTest, this.m_piSCSI);
            if ((iRet = Spc_Chk.IssueCommand(true)) == Constants.eGlobal_No_Error)
            {
                byte byHighRefV = 0;
                iRet = GetRegisterValue_SP(0xAA, ref byHighRefV);    // set point value from memory(For Oasis A0/Mako CS/Mako MPW)

                if (iRet == Constants.eGlobal_No_Error)
                {
                    double dHighRefV = byHighRefV;
                    dHighRefV *= 15.625;

                    byte byGTM_CTRL = 0;
                    GetRegisterValue_SP(0x49, ref byGTM_CTRL);

                    double dAFT = 0.0;
                    switch ((byGTM_CTRL >> 4) & 0x03)
                    {
                        case 0x00:
                            dAFT = 0.0;
                            break;
                        case 0x01:
                            dAFT = 4.08;
                            break;
                        case 0x02:
                            dAFT = 7.94;
                            break;
                        case 0x03:
                            dAFT = 12.07;
                            break;
                        default:
                            dAFT = -1; ;
                            break;
                    }
                    if (dAFT == -1) return Constants.eGlobal_No_Error;

                    byte byMaxGain = 0;
                    GetRegisterValue_SP(0x8B, ref byMaxGain);
                    byte byMinGain = 0;
                    GetRegisterValue_SP(0x8F, ref byMinGain);

                    byte byRdMinPct = 0;
                    GetRegisterValue_SP(0x7C, ref byRdMinPct);
                    byRdMinPct &= 0x3F;    // clear the reserved bit

                    byte byRdMaxPct = 0;
                    GetRegisterValue_SP(0x7B, ref byRdMaxPct);
                    byRdMaxPct &= 0x3F;    // clear the reserved bit

                    // With this base, percent 0 and set point 1000 give a minimum level of
                    // 20·log10(1000/5) = 46.02.
                    double dTemp = 320;
                    double dTemp1 = 20 * Math.Log10(dHighRefV / (dTemp / 64 * (2 * byRdMinPct + 1)));
                    double dTemp2 = 20 * Math.Log10(dHighRefV / (dTemp / 64 * (2 * byRdMaxPct + 1)));

                    double da = byMaxGain - byMinGain;
                    da /= (dTemp2 - dTemp1);

                    double db = byMaxGain;
                    db -= da * dTemp2;

                    for (int i = 0; i < m_iNumHeads; i++)
                    {
                        double dAGC = byGain[i];
                        dAGC = (dAGC - db - dAFT * da) / (20.0 * da);

                        double dHdAmp = dHighRefV / (Math.Pow(10, dAGC));
                        dHdAmp += 0.5;

                        iHdAmp[i] = (int)dHdAmp;
                    }
                }

                Spc_Chk.IssueCommand(false);
            }
            return iRet;
        }

        //For Verde and Dento
        private int CalcDACValue_SP_ViperB(ref double dProgress, ref byte[] byGain, ref int[] iHdAmp)
        {
            // A further form of the same formula. The set point comes from register 0xAF and the
            // decibel offset from register 0xE5. The gain and percent registers and the 320 base
            // match CalcDACValue_SP.
            int iRet = Constants.eGlobal_No_Error;

            NorteVex.SCSICommands.SpecialMode Spc_Chk = new NorteVex.SCSICommands.SpecialMode(this.m_aiTest, this.m_piSCSI);
            if ((iRet = Spc_Chk.IssueCommand(true)) == Constants.eGlobal_No_Error)
            {
                byte byHighRefV = 0;
                iRet = GetRegisterValue_SP(0xAF, ref byHighRefV);    // set point value from memory(For Verde)

                if (iRet == Constants.eGlobal_No_Error)
                {
                    double dHighRefV = byHighRefV;
                    dHighRefV *= 15.625;

                    byte byGTM_CTRL = 0;
                    GetRegisterValue_SP(0xE5, ref byGTM_CTRL);

                    double dAFT = 0.0;
                    // Here the two lowest bits pick the offset, not bits 4–5 as in the other two
                    // conversions.
                    switch (byGTM_CTRL & 0x03)
                    {
                        case 0x00:
                            dAFT = 0.0;
                            break;
                        case 0x01:
                            dAFT = 4.08;
                            break;
                        case 0x02:
                            dAFT = 7.94;
                            break;
                        case 0x03:
                            dAFT = 12.07;
                            break;
                        default:
                            dAFT = -1; ;
                            break;
                    }
                    if (dAFT == -1) return Constants.eGlobal_No_Error;

                    byte byMaxGain = 0;
                    GetRegisterValue_SP(0x8B, ref byMaxGain);
                    byte byMinGain = 0;
                    GetRegisterValue_SP(0x8F, ref byMinGain);

                    byte byRdMinPct = 0;
                    GetRegisterValue_SP(0x7C, ref byRdMinPct);
                    byRdMinPct &= 0x3F;    // clear the reserved bit

                    byte byRdMaxPct = 0;
                    GetRegisterValue_SP(0x7B, ref byRdMaxPct);
                    byRdMaxPct &= 0x3F;    // clear the reserved bit

                    double dTemp = 320;
                    double dTemp1 = 20 * Math.Log10(dHighRefV / (dTemp / 64 * (2 * byRdMinPct + 1)));
                    double dTemp2 = 20 * Math.Log10(dHighRefV / (dTemp / 64 * (2 * byRdMaxPct + 1)));

                    double da = byMaxGain - byMinGain;
                    da /= (dTemp2 - dTemp1);

                    double db = byMaxGain;
                    db -= da * dTemp2;

                    for (int i = 0; i < m_iNumHeads; i++)
                    {
                        double dAGC = byGain[i];
                        dAGC = (dAGC - db - dAFT * da) / (20.0 * da);

                        double dHdAmp = dHighRefV / (Math.Pow(10, dAGC));
                        dHdAmp += 0.5;

                        iHdAmp[i] = (int)dHdAmp;
                    }
                }

                Spc_Chk.IssueCommand(false);
            }

            return iRet;
        }

        /// <summary>
        /// Reads one byte at 0x10003700 plus the register offset. byVal is zeroed first, so a
        /// failed read yields 0 together with the error code, and callers that ignore the status
        /// compute with 0 for that register.
        /// </summary>
        private int GetRegisterValue(UInt64 ulRegAddr, ref byte byVal)
        {
            int iRet = Constants.eGlobal_No_Error;

            byVal = 0x00;

            UInt64 ulRootRegAddr = 0x10003700;
            NorteVex.SCSICommands.NoSPCReadMemory rm = new NorteVex.SCSICommands.NoSPCReadMemory(this.m_aiTest, this.m_piSCSI);
            iRet = rm.IssueCommand(ulRootRegAddr + ulRegAddr, 1, 1);
            if (iRet == Constants.eGlobal_No_Error)
            {
                byVal = rm.m_byBuff[0];
            }

            return iRet;
        }

        /// <summary>
        /// Same read through SPCReadMemory, which its callers issue only between the special mode
        /// on and off commands.
        /// </summary>
        private int GetRegisterValue_SP(UInt64 ulRegAddr, ref byte byVal)
        {
            int iRet = Constants.eGlobal_No_Error;

            byVal = 0x00;

            UInt64 ulRootRegAddr = 0x10003700;
            NorteVex.SCSICommands.SPCReadMemory rm = new NorteVex.SCSICommands.SPCReadMemory(this.m_aiTest, this.m_piSCSI);
            iRet = rm.IssueCommand(ulRootRegAddr + ulRegAddr, 1, 1);
            if (iRet == Constants.eGlobal_No_Error)
            {
                byVal = rm.m_byBuff[0];
            }

            return iRet;
        }

        /// <summary>
        /// For each head, issues byNumTest gain measurements. Each result is taken from bytes 30–31
        /// of the following REQUEST SENSE data as a big-endian 16-bit value, and the integer
        /// average goes into byGain. A measurement that returns an error adds 0 but still counts in
        /// the divisor. Readings 120, 122, 121, 119 and 118 average to 120.
        /// </summary>
        public int MeasureHeadGain_SP(ref double dProgress, ref byte[] byGain, UInt32 uiCyl, byte byDataOrServo, byte byNumTest)
        {
            int iRet = Constants.eGlobal_No_Error;

            // Keeps every reading per head and attempt; only their sum feeds the result.
            ushort[,] us_head = new ushort[m_iNumHeads, byNumTest];

            NorteVex.SCSICommands.SpecialMode Spc_Chk = new NorteVex.SCSICommands.SpecialMode(this.m_aiTest, this.m_piSCSI);
            if ((iRet = Spc_Chk.IssueCommand(true)) == Constants.eGlobal_No_Error)
            {
                NorteVex.SCSICommands.MeasureGMRAmpExtended Head_amp = new NorteVex.SCSICommands.MeasureGMRAmpExtended(this.m_aiTest, this.m_piSCSI);

                for (int i = 0; i < m_iNumHeads; i++)
                {
                    int iTempValue = 0;
                    // Model types 302–307 overwrite uiCyl with the head's own cylinder, so the
                    // uiCyl argument applies only to other model types.
                    if ((m_Hddinfo.ModelType == 302) || (m_Hddinfo.ModelType == 306) || (m_Hddinfo.ModelType == 303) || (m_Hddinfo.ModelType == 304) || (m_Hddinfo.ModelType == 307) || (m_Hddinfo.ModelType == 305))
                    {
                        uiCyl = uiaPosCyl[i];
                    }
                    for (byte j = 0; j < byNumTest; j++)
                    {
                        if ((iRet = Head_amp.IssueCommand(uiCyl, (byte)i, byDataOrServo)) == Constants.eGlobal_No_Error)
                        {
                            NorteVex.SCSICommands.RequestSense rs = new NorteVex.SCSICommands.RequestSense(this.m_aiTest, this.m_piSCSI);
                            rs.IssueCommand();

                            us_head[i, j] = 0;
                            us_head[i, j] = (ushort)(rs.m_byBuff[30] << 8);
                            us_head[i, j] |= rs.m_byBuff[31];
                            iTempValue += us_head[i, j];
                        }
                    }
                    byGain[i] = (byte)(iTempValue / byNumTest);
                }
                // Special mode is switched off only after all heads are measured, and this call's
                // status becomes the result.
                iRet = Spc_Chk.IssueCommand(false);
            }
            return iRet;
        }

        /// <summary>
        /// Reads 0x1410 bytes with READ BUFFER (mode 0x01, buffer 0x41) and walks 16-byte per-head
        /// records that start at an offset depending on the model. Bytes 14–15 of each record hold
        /// the stored amplitude as a big-endian value.
        /// </summary>
        private int GetHeadAmpMFG(ref int[] iHdAmpIni)
        {
            int iRet = Constants.eGlobal_No_Error;

            int buffOfst = 20;
            int hdrLen = 16;

            //Get Manufacturing HDT Head Amp
            byte bHd = 0;

            NorteVex.SCSICommands.ReadBuffer rb = new NorteVex.SCSICommands.ReadBuffer(m_aiTest, m_piSCSI);

            if (m_Hddinfo.ModelType == 301)
            {
                iRet = rb.IssueCommand(0x01, 0x41, 0, 0x1410);
                if (iRet == 0)
                {
                    // For model type 301 the records start after 5 blocks of 16 bytes per head.
                    // With 4 heads that is 20 + 16·4·5 = 340, and a non-zero 16-bit cylinder at
                    // bytes 342–343 replaces m_uiPosCyl.
                    buffOfst += (hdrLen * m_iNumHeads * 5);
                    uint tempCyl = (uint)rb.m_byBuff[buffOfst + 2] << 8;
                    tempCyl += rb.m_byBuff[buffOfst + 3];
                    if (tempCyl != 0x00)
                    {
                        m_uiPosCyl = tempCyl;
                    }
                }
            }
            else
            {
                iRet = rb.IssueCommand(0x01, 0x41, 0, 0x1410);
                if (iRet == 0)
                {
                    // Other models use a fixed start of 20 + 16·10·5 = 820, whatever the head
                    // count. The first four bytes of each record give that head's cylinder
                    // big-endian, and it is kept only when non-zero.
                    buffOfst += (hdrLen * 10 * 5);

                    //Get Position Cyl value for individual head
                    for (bHd = 0; bHd < m_iNumHeads; bHd++)
                    {
                        int iPerCyl_offset = 0 + (hdrLen * (0 + bHd)) + buffOfst;
                        uint tempCyl = (uint)(rb.m_byBuff[iPerCyl_offset] << 24) + (uint)(rb.m_byBuff[iPerCyl_offset + 1] << 16) + (uint)(rb.m_byBuff[iPerCyl_offset + 2] << 8) + rb.m_byBuff[iPerCyl_offset + 3];
                        if (tempCyl != 0x00)
                        {
                            uiaPosCyl[bHd] = tempCyl;
                        }

                    }
                }
            }

            if (iRet == 0)
            {
                // On a model other than 301, head 2 reads its amplitude from bytes 866–867, which
                // is 820 + 32 + 14.
                for (bHd = 0; bHd < m_iNumHeads; bHd++)
                {
                    int offset = (bHd * hdrLen) + buffOfst;
                    iHdAmpIni[bHd] = rb.m_byBuff[offset + 14] << 8;
                    iHdAmpIni[bHd] += rb.m_byBuff[offset + 15];
                }
            }

            return iRet;
        }
    }
}
