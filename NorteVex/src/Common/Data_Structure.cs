/*
 * Shared data types for drive testing. PortInfo holds a port's controller addresses and derives
 * the eight task-file register addresses from its base. CHSRecord holds one cylinder-head-sector
 * location with its LBA and flags, and two comparers sort such records or arrays of them.
 * ZoneInfo, HBAInfo and SystemDriveInfo carry per-drive or per-adapter settings,
 * TestConditionStruct holds one test step's parameters and limits, and ResultStruct and
 * StepResultStruct hold results. The structs start with null arrays and strings, so Reset, Init or
 * SetArrayLen must run before use. As value types, their methods change only the copy they are
 * called on.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace NorteVex.Common
{
    #region PortInfo
    /// <summary>
    /// Copies of a PortInfo share one uiTaskReg array, since copying the struct copies only the
    /// array reference.
    /// </summary>
    public struct PortInfo
    {
        public byte bPortNum;
        public byte bPortIndex;
        public uint uiBaseAddr;
        public uint uiBaseAddr_ForMemIO;
        public uint uiDevCtrlAddr;
        /// <summary>
        /// Null until Reset allocates eight entries.
        /// </summary>
        public uint[] uiTaskReg;
        /// <summary>
        /// Bit 0x10 picks the register layout in SetRegisterAddress.
        /// </summary>
        public byte bPortType;
        public byte bSlotID;
        public byte bAddSpace;
        public ushort usVendorID;
        public ushort usDeviceID;
        public uint uiDATRegister;
        public uint uiFTRegister;
        public uint uiSCRegister;
        public uint uiSNRegister;
        public uint uiCLRegister;
        public uint uiCHRegister;
        public uint uiDHRegister;
        public uint uiSTSRegister;
        /// <summary>
        /// Reset sets this to 0xFF, while every other numeric field becomes 0.
        /// </summary>
        public byte bPortStatus;

        /// <summary>
        /// Also replaces uiTaskReg with a new zero-filled array, dropping any values stored there.
        /// </summary>
        public void Reset()
        {
            uiTaskReg = new uint[8];

            bPortNum = 0;
            bPortIndex = 0;

            uiBaseAddr = 0;
            uiBaseAddr_ForMemIO = 0;

            uiDevCtrlAddr = 0;

            bPortType = 0;
            bSlotID = 0;
            bAddSpace = 0;

            bPortStatus = 0xFF;

            usVendorID = 0;
            usDeviceID = 0;

            uiDATRegister = 0;
            uiFTRegister = 0;
            uiSCRegister = 0;
            uiSNRegister = 0;
            uiCLRegister = 0;
            uiCHRegister = 0;
            uiDHRegister = 0;
            uiSTSRegister = 0;
        }

        /// <summary>
        /// Needs uiBaseAddr and bPortType, and for the first layout also the vendor and device IDs,
        /// set beforehand; it writes address fields only.
        /// </summary>
        public void SetRegisterAddress()
        {
            // With bit 0x10 of bPortType set, registers sit 4 bytes apart: base 0x1000 gives
            // uiFTRegister 0x1004, uiSCRegister 0x1008 and uiSTSRegister 0x101C.
            if ((bPortType & 0x10) == 0x10)
            {
                // uiDATRegister is the base itself in both layouts.
                uiDATRegister = uiBaseAddr;
                uiFTRegister = uiBaseAddr + 4;
                uiSCRegister = uiBaseAddr + 8;
                uiSNRegister = uiBaseAddr + 12;
                uiCLRegister = uiBaseAddr + 16;
                uiCHRegister = uiBaseAddr + 20;
                uiDHRegister = uiBaseAddr + 24;
                uiSTSRegister = uiBaseAddr + 28;

                // Two device IDs of vendor 0x105A put device control 56 bytes past the base, and
                // any other pair uses 32. With base 0x1000 that is 0x1038 versus 0x1020.
                if ((usVendorID == 0x105A && usDeviceID == 0x3D17)
                    || (usVendorID == 0x105A && usDeviceID == 0x3D18))
                {
                    uiDevCtrlAddr = uiBaseAddr + 56;
                }
                else
                {
                    uiDevCtrlAddr = uiBaseAddr + 32;
                }
            }
            else
            {
                // Byte-spaced layout: base 0x200 gives uiFTRegister 0x201 through uiSTSRegister
                // 0x207. uiDevCtrlAddr is left unchanged by this branch.
                uiDATRegister = uiBaseAddr;
                uiFTRegister = uiBaseAddr + 1;
                uiSCRegister = uiBaseAddr + 2;
                uiSNRegister = uiBaseAddr + 3;
                uiCLRegister = uiBaseAddr + 4;
                uiCHRegister = uiBaseAddr + 5;
                uiDHRegister = uiBaseAddr + 6;
                uiSTSRegister = uiBaseAddr + 7;
            }//endif
        }


    }
    #endregion

    #region HBAInfo
    /// <summary>
    /// Reset leaves an adapter enabled, unlike SystemDriveInfo.Reset, which disables the drive.
    /// </summary>
    public struct HBAInfo
    {
        public byte bHBA_No;
        public string strHBAModel;
        public bool blEnable;

        public void Reset()
        {
            bHBA_No = 0;
            strHBAModel = "";
            blEnable = true;
        }
    }
    #endregion

    #region SystemDriveInfo
    public struct SystemDriveInfo
    {
        public bool blChecked;
        public bool blEnable;
        public string sInterfaceType;
        public string sDrivePath;
        public string sCDrivePartition;
        public string sPhysicalDrive;
        public string sSerialNumber;
        public string sPNPDeviceID;
        public string sControllerID;
        public uint uiBaseAddr;
        public uint uiDevCtrlAddr;
        public ushort usHaID;
        public ushort usTargetID;

        /// <summary>
        /// Clears every field: strings become empty rather than null, and both flags become false.
        /// </summary>
        public void Reset()
        {
            blChecked = false;
            blEnable = false;
            sInterfaceType = "";
            sDrivePath = "";
            sCDrivePartition = "";
            sPhysicalDrive = "";
            sSerialNumber = "";
            sPNPDeviceID = "";
            sControllerID = "";

            uiBaseAddr = 0;
            uiDevCtrlAddr = 0;

            usHaID = 0;
            usTargetID = 0;
        }
    }
    #endregion

    #region CHSRecord
    /// <summary>
    /// A class, so records held in lists are shared by reference; changing one through a list
    /// changes it wherever else it is held.
    /// </summary>
    public class CHSRecord
    {
        public ulong ulCyl;		// Cylinder
        public ulong ulABA;		// ABA for PESpec Calculation
        public ulong ulLBA;		// LBA
        public uint uiSct;		// Sector
        public uint uiPSN;		// Physical PSN
        public byte btHd;		// Head 
        public byte btFlg;		// Error ?
        public byte btTrueFlg;	// Display error? or not
        public byte btRepairStatus;
        public byte bLength;	//Record Length
        public CHSRecord()
        {
            ulCyl = 0;
            btHd = 0;
            uiSct = 0;
            uiPSN = 0;
            ulLBA = 0;
            ulABA = 0;
            btFlg = 0;
            btTrueFlg = 0;
            btRepairStatus = 0;
            bLength = 0;
        }

        /// <summary>
        /// Sets only cylinder, head and sector. The remaining fields keep the language default of
        /// zero, the same values the parameterless constructor gives.
        /// </summary>
        public CHSRecord(ulong cyl, byte head, uint sect)
        {
            ulCyl = cyl;
            btHd = head;
            uiSct = sect;
        }
    }

    /// <summary>
    /// Non-generic comparer for ArrayList.Sort or Array.Sort over CHSRecord objects. Key is read on
    /// every Compare, so set it before sorting; left unset it is CHS, the enum's zero value.
    /// </summary>
    public class CHSRecComparer : IComparer
    {
        public SortKey Key;
        //*********************************
        // CHS Comparer. 
        //*********************************
        // Purpose:
        //		Do Compare By SortKey to use ArrayList.Sort()
        // Parameters:
        //		x, y: CHSRecord, Compare CHSRecord[0] in Both CHSRecord[] in x, y.
        // Return:
        //		x < y : return -1.
        //		x = y : return 0.
        //		x > y : return 1.
        //********************************* 
        public enum SortKey
        {
            CHS = 0,
            CHSSec = 1,
            LBA = 2,
        }// end enum SortKey

        /// <summary>
        /// Both arguments must be CHSRecord, or the cast throws. Unknown keys never return 0, so
        /// equal records are treated as greater.
        /// </summary>
        public int Compare(object x, object y)
        {
            // A null argument passes the cast and then throws on the first field read.
            CHSRecord chs1 = (CHSRecord)x;
            CHSRecord chs2 = (CHSRecord)y;
            switch (Key)
            {
                // Orders by head, then cylinder, then sector: (head 1, cyl 5, sct 3) comes before
                // (head 1, cyl 5, sct 9) and after (head 0, cyl 900, sct 0).
                case SortKey.CHS:
                    if (chs1.btHd < chs2.btHd) return -1;
                    if (chs1.btHd == chs2.btHd)
                    {
                        if (chs1.ulCyl < chs2.ulCyl) return -1;
                        if (chs1.ulCyl == chs2.ulCyl)
                        {
                            if (chs1.uiSct < chs2.uiSct) return -1;
                            if (chs1.uiSct == chs2.uiSct) return 0;
                            else return 1;	//(chs1.uiSct > chs2.uiSct)
                        }
                        else return 1;	//(chs1.ulCyl > chs2.ulCyl)
                    }
                    else return 1;	//(chs1.btHd > chs2.btHd)
                // Like CHS but with sector before cylinder, so within one head records group by
                // sector: (head 1, cyl 9, sct 2) comes before (head 1, cyl 3, sct 4).
                case SortKey.CHSSec:
                    if (chs1.btHd < chs2.btHd) return -1;
                    if (chs1.btHd == chs2.btHd)
                    {
                        if (chs1.uiSct < chs2.uiSct) return -1;
                        if (chs1.uiSct == chs2.uiSct)
                        {
                            if (chs1.ulCyl < chs2.ulCyl) return -1;
                            if (chs1.ulCyl == chs2.ulCyl) return 0;
                            else return 1;	// (chs1.ulCyl > chs2.ulCyl)
                        }
                        else return 1;	//(chs1.uiSct > chs2.uiSct)
                    }
                    else return 1;	//(chs1.btHd > chs2.btHd)
                // Uses ulLBA alone; head, cylinder and sector do not break ties.
                case SortKey.LBA:
                    if (chs1.ulLBA < chs2.ulLBA) return -1;
                    if (chs1.ulLBA == chs2.ulLBA) return 0;
                    return 1;
                default:
                    return 1;
            }//endif
        }
    }

    /// <summary>
    /// Typed comparer over CHSRecord arrays. Only element 0 of each array takes part, so the rest
    /// of an array never affects its place, and an empty or null array throws when compared.
    /// </summary>
    public class CHSStructComparer : IComparer<CHSRecord[]>
    {
        public SortKey Key;
        //*********************************
        // CHSStruct Comparer. 
        //*********************************
        // Purpose:
        //		Do Compare By SortKey to use ArrayList.Sort()
        // Parameters:
        //		x, y: CHSRecord[], Compare CHSRecord[0] in Both CHSRecord[] in x, y.
        // Return:
        //		x < y : return -1.
        //		x = y : return 0.
        //		x > y : return 1.
        //********************************* 
        public enum SortKey
        {
            /// <summary>
            /// CHS is the only defined key and is also the default value of Key.
            /// </summary>
            CHS = 0,
        }// end enum SortKey
        public int Compare(CHSRecord[] structX, CHSRecord[] structY)
        {
            switch (Key)
            {
                case SortKey.CHS:
                    // Head, then cylinder, then sector of element 0, the same order as
                    // CHSRecComparer's CHS key.
                    if (structX[0].btHd < structY[0].btHd) return -1;
                    if (structX[0].btHd == structY[0].btHd)
                    {
                        if (structX[0].ulCyl < structY[0].ulCyl) return -1;
                        if (structX[0].ulCyl == structY[0].ulCyl)
                        {
                            if (structX[0].uiSct < structY[0].uiSct) return -1;
                            if (structX[0].uiSct == structY[0].uiSct) return 0;
                            else return 1;	//(chs1.uiSct > chs2.uiSct)
                        }
                        else return 1;	//(chs1.ulCyl > chs2.ulCyl)
                    }
                    else return 1;	//(chs1.btHd > chs2.btHd)

                // Reached only when Key holds a number cast in that names no member, and then
                // every pair compares as greater.
                default:
                    return 1;
            }//endif
        }
    }

    /// <summary>
    /// The six arrays are sized together by SetArrayLen to one length, so they can be indexed in
    /// step.
    /// </summary>
    public struct ZoneInfo
    {
        public uint uiNumPhyHd;
        public uint uiNumZone;
        public uint uiSkewDeg;
        public int iPesNum;
        public uint[] uiBegPhyCyl;
        public uint[] uiNumPhyCyl;
        public uint[] uiNumPhySct;
        public uint[] uiEndPhyCyl;
        public byte[] btPhyHd;
        public uint[] uiNumCylOfHead;
        public byte bZoneFormatType;
        public bool blStatus;

        /// <summary>
        /// Nulls the arrays and zeroes the counts, but iPesNum is not touched and keeps its
        /// previous value.
        /// </summary>
        public void Clear()
        {
            uiNumPhyHd = 0;
            uiNumZone = 0;
            uiSkewDeg = 0;
            uiBegPhyCyl = null;
            uiNumPhyCyl = null;
            uiNumPhySct = null;
            uiEndPhyCyl = null;
            btPhyHd = null;
            uiNumCylOfHead = null;
            bZoneFormatType = 0;
            blStatus = false;
        }

        /// <summary>
        /// Replaces any earlier arrays with new zero-filled ones of length iNumHead. It does not
        /// change uiNumPhyHd, so keeping the two in step is up to the caller.
        /// </summary>
        public void SetArrayLen(int iNumHead)
        {
            uiBegPhyCyl = new uint[iNumHead];
            uiNumPhyCyl = new uint[iNumHead];
            uiNumPhySct = new uint[iNumHead];
            uiEndPhyCyl = new uint[iNumHead];
            btPhyHd = new byte[iNumHead];
            uiNumCylOfHead = new uint[iNumHead];
        }

    }
    #endregion

    #region TestConditionStruct
    /// <summary>
    /// A class despite its name, so passing one hands out a reference; MemberOverride copies values
    /// into an existing instance instead.
    /// </summary>
    [Serializable()]
    public class TestConditionStruct
    {
        public int Number;
        public int NumberForDisplay;
        public int NumberForSubItem;
        public string ItemName;
        public string ItemNameForDisplay;

        public bool ExecuFlag;
        public bool CHSFlag;				// False : LBA Mode	, True : CHS Mode
        public bool PhyModeFlag;			// False : Normal Mode	, True : Physical Mode
        public bool ECCOFFFlag;				// False : ECC ON (Normal Mode) , True : ECC OFF
        public bool RetryOFFFlag;			// False : Retry ON , True : Retry OFF
        public bool AutoReaOffFlag;			// False : AutoReaOff Normal Mode , True : AutoReaOff OFF
        public bool rrLoggingOffFlag;		// False : rrLogging ON (Normal Mode) , True : rrLogging OFF
        public bool ReWriteEnableFlag;		// False : Re-Write ON (Normal Mode) , True : Re-Write OFF

        public ulong Start_LBA;
        public long Start_Cyl;
        public int Start_Hd;				// Head is Byte Type
        public int Start_SN;				// SectNum is UINT16 Type

        public ulong End_LBA;
        public long End_Cyl;
        public int End_Hd;					// Head is Byte Type
        public int End_SN;					// SectNum is UINT16 Type

        public byte TestLBAPercent;				// New Test % Area
        public byte TestLBAPercentIn0Mid1Out2; 	// New Test % by 0:Center, 1:Mid Diameter, 2: OD
        public int SectorCount;					// only for Write & Mir
        public byte DataPatternByte;
        public string DataPatternString;		// only for option Write
        public bool FillFlag;					// False : Repeat, True: Fill
        public int ErrorLimit;

        public int TestCycleOrTestTime;
        public ulong TestCycle;
        public bool Cycle_0MIN_1Flag;
        public bool TimerResetFlag;
        public int TransferMode;

        public ulong TestCyl1;		// For LBA2CHS
        public ulong TestCyl2;		// For LBA2CHS
        public ulong TestCyl3;		// For LBA2CHS
        public ulong TestCyl4;		// For Real2PhyCyl

        /// <summary>
        /// Eight Spec triples and eight TestOption triples follow one pattern of number, byte and
        /// text, and MemberOverride copies each by name.
        /// </summary>
        public double Spec1;
        public byte SpecDef1;
        public string SpecString1;
        public double Spec2;
        public byte SpecDef2;
        public string SpecString2;
        public double Spec3;
        public byte SpecDef3;
        public string SpecString3;
        public double Spec4;
        public byte SpecDef4;
        public string SpecString4;
        public double Spec5;
        public byte SpecDef5;
        public string SpecString5;
        public double Spec6;
        public byte SpecDef6;
        public string SpecString6;
        public double Spec7;
        public byte SpecDef7;
        public string SpecString7;
        public double Spec8;
        public byte SpecDef8;
        public string SpecString8;

        public double TestOption1;
        public byte TestOptionDef1;
        public string TestOption1string;
        public double TestOption2;
        public byte TestOptionDef2;
        public string TestOption2string;
        public double TestOption3;
        public byte TestOptionDef3;
        public string TestOption3string;
        public double TestOption4;
        public byte TestOptionDef4;
        public string TestOption4string;
        public double TestOption5;
        public byte TestOptionDef5;
        public string TestOption5string;
        public double TestOption6;
        public byte TestOptionDef6;
        public string TestOption6string;
        public double TestOption7;
        public byte TestOptionDef7;
        public string TestOption7string;
        public double TestOption8;
        public byte TestOptionDef8;
        public string TestOption8string;

        public byte SelectGorPList;
        public byte Rev;

        /// <summary>
        /// Copies each field of Input into this instance, with strings shared as references. A
        /// field added to the class must also be added here, or copies miss it. Input must not be
        /// null.
        /// </summary>
        public void MemberOverride(TestConditionStruct Input)
        {
            Number = Input.Number;
            NumberForDisplay = Input.NumberForDisplay;
            NumberForSubItem = Input.NumberForSubItem;
            ItemName = Input.ItemName;
            ItemNameForDisplay = Input.ItemNameForDisplay;
            ExecuFlag = Input.ExecuFlag;
            CHSFlag = Input.CHSFlag;				// False : LBA Mode	, True : CHS Mode
            PhyModeFlag = Input.PhyModeFlag;			// False : Normal Mode	, True : Physical Mode
            ECCOFFFlag = Input.ECCOFFFlag;				// False : ECC ON (Normal Mode) , True : ECC OFF
            RetryOFFFlag = Input.RetryOFFFlag;			// False : Retry ON , True : Retry OFF
            AutoReaOffFlag = Input.AutoReaOffFlag;		// False : AutoReaOff Normal Mode , True : AutoReaOff OFF
            rrLoggingOffFlag = Input.rrLoggingOffFlag;	// False : rrLogging ON (Normal Mode) , True : rrLogging OFF
            ReWriteEnableFlag = Input.ReWriteEnableFlag;	// False : Re-Write ON (Normal Mode) , True : Re-Write OFF
            Start_LBA = Input.Start_LBA;
            Start_Cyl = Input.Start_Cyl;
            Start_Hd = Input.Start_Hd;					// Head is Byte Type
            Start_SN = Input.Start_SN;				// SectNum is UINT16 Type
            End_LBA = Input.End_LBA;
            End_Cyl = Input.End_Cyl;
            End_Hd = Input.End_Hd;					// Head is Byte Type
            End_SN = Input.End_SN;						// SectNum is UINT16 Type
            TestLBAPercent = Input.TestLBAPercent;				// New Test % Area
            TestLBAPercentIn0Mid1Out2 = Input.TestLBAPercentIn0Mid1Out2; 	// New Test % by 0:Center, 1:Mid Diameter, 2: OD
            SectorCount = Input.SectorCount;					// only for Write & Mirror
            DataPatternByte = Input.DataPatternByte;
            DataPatternString = Input.DataPatternString;		// only for option Write
            FillFlag = Input.FillFlag;					// False : Repeat, True: Fill
            ErrorLimit = Input.ErrorLimit;
            TestCycleOrTestTime = Input.TestCycleOrTestTime;
            TestCycle = Input.TestCycle;
            Cycle_0MIN_1Flag = Input.Cycle_0MIN_1Flag;
            TimerResetFlag = Input.TimerResetFlag;
            TransferMode = Input.TransferMode;
            TestCyl1 = Input.TestCyl1;		// For LBA2CHS
            TestCyl2 = Input.TestCyl2;		// For LBA2CHS
            TestCyl3 = Input.TestCyl3;		// For LBA2CHS
            TestCyl4 = Input.TestCyl4;		// For Real2PhyCyl
            Spec1 = Input.Spec1;
            SpecDef1 = Input.SpecDef1;
            SpecString1 = Input.SpecString1;
            Spec2 = Input.Spec2;
            SpecDef2 = Input.SpecDef2;
            SpecString2 = Input.SpecString2;
            Spec3 = Input.Spec3;
            SpecDef3 = Input.SpecDef3;
            SpecString3 = Input.SpecString3;
            Spec4 = Input.Spec4;
            SpecDef4 = Input.SpecDef4;
            SpecString4 = Input.SpecString4;
            Spec5 = Input.Spec5;
            SpecDef5 = Input.SpecDef5;
            SpecString5 = Input.SpecString5;
            Spec6 = Input.Spec6;
            SpecDef6 = Input.SpecDef6;
            SpecString6 = Input.SpecString6;
            Spec7 = Input.Spec7;
            SpecDef7 = Input.SpecDef7;
            SpecString7 = Input.SpecString7;
            Spec8 = Input.Spec8;
            SpecDef8 = Input.SpecDef8;
            SpecString8 = Input.SpecString8;
            TestOption1 = Input.TestOption1;
            TestOptionDef1 = Input.TestOptionDef1;
            TestOption1string = Input.TestOption1string;
            TestOption2 = Input.TestOption2;
            TestOptionDef2 = Input.TestOptionDef2;
            TestOption2string = Input.TestOption2string;
            TestOption3 = Input.TestOption3;
            TestOptionDef3 = Input.TestOptionDef3;
            TestOption3string = Input.TestOption3string;
            TestOption4 = Input.TestOption4;
            TestOptionDef4 = Input.TestOptionDef4;
            TestOption4string = Input.TestOption4string;
            TestOption5 = Input.TestOption5;
            TestOptionDef5 = Input.TestOptionDef5;
            TestOption5string = Input.TestOption5string;
            TestOption6 = Input.TestOption6;
            TestOptionDef6 = Input.TestOptionDef6;
            TestOption6string = Input.TestOption6string;
            TestOption7 = Input.TestOption7;
            TestOptionDef7 = Input.TestOptionDef7;
            TestOption7string = Input.TestOption7string;
            TestOption8 = Input.TestOption8;
            TestOptionDef8 = Input.TestOptionDef8;
            TestOption8string = Input.TestOption8string;


            SelectGorPList = Input.SelectGorPList;
            Rev = Input.Rev;
        }

    }
    #endregion

    #region ResultStruct
    /// <summary>
    /// Serializable struct. ErrCodeList is an ArrayList reference, so copies of a ResultStruct
    /// share one list until Init gives a copy its own.
    /// </summary>
    [Serializable()]
    public struct ResultStruct
    {
        public int NumberOfError;
        public DateTime TestStartTime;
        public DateTime TestEndTime;
        public int ErrCode;
        public int ErrCodeL10_main;
        public string ErrCodeL10_Std;
        public int ErrCodeL15_main;
        public int OptionRunFlag;
        public string ErrCodeOption;
        public string ErrCodeL10_sub;
        public string ErrCodeL15_sub;
        public string ErrMessage;
        public string CategoryMessage;
        public string AttributeMessage;
        public int Test_Result_Color;
        public string Test_Result;
        public string L1Disposition;
        public string Classification;
        public string ErrCodeL10_Message;
        public string ErrCodeL10_Std_Msg;
        public string ErrCodeL15_Message;
        public string TestMode;
        public string TestName;
        public string ScriptName;
        public string ScriptFileName;
        public uint ErrorStepCode;
        public string OptionErrStepName;
        public ArrayList ErrCodeList;
        public int TestPortNumber;
        public string L1DiscriptionExt; // L1 : Priority
        /// <summary>
        /// Sets every field except TestStartTime and TestEndTime, which keep whatever they held.
        /// </summary>
        public void Init()
        {
            NumberOfError = 0;
            ErrCode = 0;
            ErrCodeL10_main = 0;
            ErrCodeL10_Std = "";
            ErrCodeL15_main = 0;
            OptionRunFlag = (int)ErrorRunFlagDef.NOERROR;
            ErrCodeOption = "";
            ErrCodeL10_sub = "";
            ErrCodeL15_sub = "";
            ErrMessage = "";
            CategoryMessage = "";
            AttributeMessage = "";
            Test_Result_Color = 0;
            Test_Result = "";
            L1Disposition = "";
            Classification = "";
            ErrCodeL10_Message = "";
            ErrCodeL10_Std_Msg = "";
            ErrCodeL15_Message = "";
            TestMode = "";
            TestName = "";
            ScriptName = "";
            ScriptFileName = "";
            ErrorStepCode = 0;
            // Each Init replaces the list, so items added earlier are gone from this copy while
            // other copies keep the old list.
            ErrCodeList = new ArrayList();
            OptionErrStepName = "";
            TestPortNumber = 0;
            L1DiscriptionExt = "";
        }


    }
    #endregion

    #region StepResultStruct
    /// <summary>
    /// The nested enums give the codes stored in the numeric fields. Reordering a member without an
    /// explicit value changes the numbers of those after it.
    /// </summary>
    [Serializable()]
    public struct StepResultStruct
    {
        /// <summary>TestStopFlag: 0 goes on, 0x01 ends the test, 0x11 ends it as a step error.</summary>
        public enum TestStopFlagBit : byte { NonAffStop = 0x01, AffStop = 0x11 }
        public enum SpecCode { Test_with_no_limit = 0x00, RW_Test_read_error = 0x11 }
        /// <summary>
        /// Implicit values run from normal 0 through compare_error 6.
        /// </summary>
        public enum StatusCode : uint { normal = 0, fail, busy, process_error, timeout, can_not_execute, compare_error }
        /// <summary>
        /// TimeOver is 1 and each later member adds one, ending at CompareError 11.
        /// </summary>
        public enum ResultCodeOption : byte
        {
            TimeOver = 1, ST_Assertion, CanNotIssueCmd, BusyAdaptByNWRC, NoTransferRead, BusyAdaptByWS,
            WriteError, BusyAdaptByRS, BusyAdaptByWV, ReadVerifyError, CompareError,
        }
        public enum ST_ErrCodeOpt : ushort { Normal = 0x0000 }
        public enum ErrorStepCodeDef : uint { ReadWriteTest = 0xF010 }
        public enum ReretKind { NG = 1 }

        public int NumberOfError;
        public DateTime TestStartTime;
        public DateTime TestEndTime;
        public int ErrCode;
        public string ErrMessage;
        public byte TestStopFlag;
        public ushort ErrCodeL10_main;
        public ushort ErrCodeL15_main;
        public string ErrCodeOption;
        public string ErrCodeL10_sub;
        public string ErrCodeL15_sub;
        public string ErrCodeL10_Message;
        public string ErrCodeL15_Message;
        public string ErrContents;
        public int OptionRunFlag;
        public uint ErrorStepCode;
        public byte StepNumber;
        public ArrayList ErrCodeList;
        public void Init()
        {
            NumberOfError = 0;
            // Unlike ResultStruct.Init, this sets both times to the moment Init runs.
            TestStartTime = System.DateTime.Now;
            TestEndTime = System.DateTime.Now;
            ErrCode = 0;
            ErrMessage = "";
            TestStopFlag = 0;
            ErrCodeL10_main = 0;
            ErrCodeL15_main = 0;
            // ErrCodeOption starts as the text FFFF rather than an empty string.
            ErrCodeOption = "FFFF";
            ErrCodeL10_sub = "";
            ErrCodeL15_sub = "";
            ErrCodeL10_Message = "";
            ErrCodeL15_Message = "";
            ErrContents = "";
            OptionRunFlag = (int)ErrorRunFlagDef.NOERROR;
            ErrorStepCode = 0;
            StepNumber = 0;
            // A fresh list for this copy; other copies keep the one they held.
            ErrCodeList = new ArrayList();
        }


    }
    #endregion


}
