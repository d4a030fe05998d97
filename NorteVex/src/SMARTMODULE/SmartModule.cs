/*
 * Holds parsed SMART data in plain structs and supplies three IComparer classes so ArrayLists of
 * those structs can be sorted: error log entries by timestamps, and attribute and threshold
 * records by ascending IDNumber. Struct arrays and strings are null in a default instance. Each
 * Reset sets its fields to zero or empty and allocates fixed-size arrays, so Reset must run before
 * CmdData, RawAtb, AV or DataPos are indexed. Two Resets leave a field alone: stSMARTErrLog skips
 * PhyAddrSec and AttrTable skips DataPos2.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using NorteVex.Common;
using NorteVex.ATACommands;

namespace NorteVex.SMARTMODULE
{
    #region ErrLog Perser

    /// <summary>
    /// Orders SMART error log entries by LifeTimeStamp, then by the first differing command
    /// timestamp.
    /// </summary>
    public class ErrLogComparer : IComparer
    {
        /// <summary>
        /// TimeStamp is the only key; a Key holding any other value skips the comparison and
        /// reaches the final return of 1.
        /// </summary>
        public enum SortKey { TimeStamp };
        public SortKey Key = SortKey.TimeStamp;

        /// <summary>
        /// Example: LifeTimeStamp 10 against 12 returns -1 and 12 against 10 returns 1; with both
        /// at 10, the command timestamps decide.
        /// </summary>
        public int Compare( object x, object y )
        {
            // Unboxing casts throw if an element is not an stSMARTErrLog, including a null
            // element.
            stSMARTErrLog CompX = (stSMARTErrLog)x;
            stSMARTErrLog CompY = (stSMARTErrLog)y;

            if( Key == SortKey.TimeStamp )
            {
                if( CompX.LifeTimeStamp < CompY.LifeTimeStamp ) return( -1 );
                else if( CompX.LifeTimeStamp == CompY.LifeTimeStamp )
                {
                    // The scan starts at index 0, so the lowest-index differing record decides.
                    // Example: CmdData[0] stamps equal and CmdData[1] stamps 300 against 200
                    // returns 1. A CmdData left null because Reset never ran throws here.
                    for( int i = 0; i < CompX.CmdData.Length; i++ )
                    {
                        // Both entries are assumed to have CmdData arrays of equal length, as
                        // Reset gives five; a shorter CompY array throws.
                        if( CompX.CmdData[i].CmdTimestamp != CompY.CmdData[i].CmdTimestamp )
                        {
                            if( CompX.CmdData[i].CmdTimestamp < CompY.CmdData[i].CmdTimestamp ) return( -1 );
                            else return( 1 );
                        }
                    }
                    // Equal stamps with all command timestamps equal return 0.
                    return( 0 ); // 일단 2 Index로 판정해서 1로 하나 더이상의 조건은 칸다. 
                }
                // Reached only when CompX has the larger LifeTimeStamp.
                return( 1 );
            }
            // Reached only when Key is not TimeStamp.
            return( 1 );
        }
    }
    #endregion

    #region Attribute Info Perser

    /// <summary>
    /// Sorts attributes by ascending IDNumber; equal IDs compare as 0.
    /// </summary>
    public class AttrComparer : IComparer
    {  
        public enum SortKey { IDNumber };
        public SortKey Key = SortKey.IDNumber;

        public int Compare( object x, object y )
        {
            // Unboxing casts throw if the list holds anything but stAttrVal.
            stAttrVal CompX = (stAttrVal)x;
            stAttrVal CompY = (stAttrVal)y;

            // IDNumber is the only key; any other Key value returns 1.
            if( Key == SortKey.IDNumber )
            {
                // Example: IDs 5 against 9 give -1, 9 against 5 give 1, and 5 against 5 give 0.
                if( CompX.IDNumber < CompY.IDNumber ) return( -1 );
                else if( CompX.IDNumber == CompY.IDNumber ) return( 0 );
                else return( 1 );
            }
            return( 1 );
        }
    }
    #endregion

    #region Threshold Info Perser

    /// <summary>
    /// Same ordering as AttrComparer, applied to threshold records: ascending IDNumber and 0 on
    /// equal IDs.
    /// </summary>
    public class ThreshComparer : IComparer
    {
        public enum SortKey { IDNumber };
        public SortKey Key = SortKey.IDNumber;

        public int Compare( object x, object y )
        {
            stSmartAttrThresh CompX = (stSmartAttrThresh)x;
            stSmartAttrThresh CompY = (stSmartAttrThresh)y;

            if( Key == SortKey.IDNumber )
            {
                if( CompX.IDNumber < CompY.IDNumber ) return( -1 );
                else if( CompX.IDNumber == CompY.IDNumber ) return( 0 );
                else return( 1 );
            }
            return( 1 );
        }
    }
    #endregion

    #region Structure
    /// <summary>
    /// Pairs an attribute ID and name with a threshold byte; ThreshComparer sorts these by
    /// IDNumber.
    /// </summary>
    public struct stSmartAttrThresh
    {
        public byte IDNumber;
        public string IDName;
        public byte AttrThresh;
        
        public void Reset()
        {
          IDNumber = 0;
          IDName = "";
          AttrThresh = 0;
        }
    }


    /// <summary>
    /// One attribute row, ordered by AttrComparer. RawAtb stays null until Reset allocates it.
    /// </summary>
    public struct stAttrVal
    {
        public byte IDNumber;
        public string IDName;
        public byte StatusFlag;
        public byte AttrVal;
        public byte Worst;
        public byte [] RawAtb;
        public string RawCalcData;
        
        public void Reset()
        {
            IDNumber = 0;
            IDName = "";
            StatusFlag = 0;
            AttrVal = 0;
            Worst = 0;
            // Six bytes for the raw attribute value; RawAtb is null until Reset is called.
            RawAtb = new byte[ 6 ];
            RawCalcData = "";
        }
    }


    /// <summary>
    /// AV holds the attribute rows. Reset allocates 30 default elements whose IDName and RawAtb are
    /// null until each element's own Reset runs.
    /// </summary>
    public struct stSmartAttr
    {
        public byte AutoSaveFlag;
        public byte ModeStatus;
        public ushort ShortSTTime;
        public ushort ExtSTTime;
        public byte STChkPoint;
        public byte STStatus;
        public byte btSelfTestSupport;
        public stAttrVal[] AV;
        
        public void Reset()
        {
          AutoSaveFlag = 0;
          ModeStatus = 0;
          ShortSTTime = 0;
          ExtSTTime = 0;
          STChkPoint = 0;
          STStatus = 0;
          btSelfTestSupport = 0;
          // Room for 30 attributes; each element still needs its own Reset before RawAtb is used.
          AV = new stAttrVal[30];
        }
    }

    /// <summary>
    /// Reset allocates DataPos and leaves DataPos2 as it was, so DataPos2 is null unless it is set
    /// elsewhere.
    /// </summary>
    public struct AttrTable
    {
        public byte NumOfID;
        public string NameOfID;
        public byte[] DataPos;
        /// <summary>A second position pair of a few Qualenix entries; SMART_AttrRaw_Calc reads only DataPos.</summary>
        public byte[] DataPos2;
        public double Datacoefficient;

        public void Reset()
        {
            NumOfID = 0;
            NameOfID = "";
            // Twelve position bytes for each attribute entry.
            DataPos = new byte[12];
            Datacoefficient = 0;
        }
    }


    public struct stSMARTLogHeader
    {
        public uint Pointer;
        public uint ErrorCount;

        public void Reset()
        {
            Pointer = 0;
            ErrorCount = 0;
        }
    }

    /// <summary>
    /// One self-test log entry. Reset zeroes every numeric field and gives VendorSpecArea 15 bytes.
    /// </summary>
    public struct stSelfTestLog
    {
        public byte TestNumber;
        public byte ExecStatus;
        public string ExecStatMsg;
        public uint PowerOnHours;
        public byte FailuerChkPoint;
        public string FailChkPointName;
        public uint LBAofFailure;
        public byte ErrStatus;
        public byte ExtErrCode;
        public uint LBAofErrSec;
        public ushort PhyCyl;
        public byte PhyHead;
        public ushort PhySec;
        public ushort LoopCnt;
        public byte ServoErrCode;
        public byte[] VendorSpecArea;

        public void Reset()
        {
            TestNumber = 0;
            ExecStatus = 0;
            ExecStatMsg = "";
            PowerOnHours = 0;
            FailuerChkPoint = 0;
            FailChkPointName = "";
            LBAofFailure = 0;
            ErrStatus = 0;
            ExtErrCode = 0;
            LBAofErrSec = 0;
            PhyCyl = 0;
            PhyHead = 0;
            PhySec = 0;
            LoopCnt = 0;
            ServoErrCode = 0;
            VendorSpecArea = new byte[15];
        }
    }

    public struct stCmdData
    {
        public byte DevCtrlReg;
        public byte ErrReg;
        public byte SCReg;
        public byte SNReg;
        public byte CyLReg;
        public byte CyHReg; 
        public byte DevHdReg;
        public byte StatReg;
        /// <summary>
        /// This 64-bit stamp is the tie-breaker that ErrLogComparer compares once two entries share
        /// a LifeTimeStamp.
        /// </summary>
        public UInt64 CmdTimestamp;

        //! Extend CMD VAL Add.
        public byte ErrRegEx;
        public byte SCRegEx;
        public byte SNRegEx;
        public byte CyLRegEx;
        public byte CyHRegEx;

        public void Reset()
        {
            DevCtrlReg = 0;
            ErrReg = 0;
            SCReg = 0;
            SNReg = 0;
            CyLReg = 0;
            CyHReg = 0;
            DevHdReg = 0;
            StatReg = 0;
            CmdTimestamp = 0;

            ErrRegEx = 0;
            SCRegEx = 0;
            SNRegEx = 0;
            CyLRegEx = 0;
            CyHRegEx = 0;
        }
    }

    /// <summary>
    /// CmdData is null in a default instance, so an entry must be Reset before ErrLogComparer reads
    /// it.
    /// </summary>
    public struct stSMARTErrLog
    {
        public stCmdData [] CmdData;
        public byte [] TaskFileData;
        public byte ExtCode;
        public string ExtMsg;
        public ushort PhyAddrCyl;
        public ushort PhyAddrHd;
        public ushort PhyAddrSec;
        public UInt64 ErrorLBA;
        public ushort SPBAErrCyl;
        public ushort SPBAErrHd;
        public ushort SPBAErrSec;
        public byte TADetectFlag;
        public short HDATemp;
        public byte HDDStat;
        /// <summary>
        /// Primary sort key of ErrLogComparer; as a ushort it ranges from 0 to 65535.
        /// </summary>
        public ushort LifeTimeStamp;
        public Boolean blEnable;
        
        public void Reset()
        {
            // Five command records; the loop below depends on this size.
            CmdData = new stCmdData[5];
            // Eleven bytes of task file data for each error entry.
            TaskFileData = new byte[11];
            ExtCode = 0;
            ExtMsg = "";
            PhyAddrCyl = 0;
            PhyAddrHd = 0;
            // PhyAddrSec is not cleared here, so it keeps its previous value across Reset.
            ErrorLBA = 0;
            SPBAErrCyl = 0;
            SPBAErrHd = 0;
            SPBAErrSec = 0;
            TADetectFlag = 0;
            HDATemp = 0;
            HDDStat = 0;
            LifeTimeStamp = 0;

            // Reset is called on array elements in place, which works because indexing a struct
            // array gives the element itself, not a copy.
            for( int i = 0; i < 5; i++ ) this.CmdData[i].Reset();            
            // After Reset the entry is marked as not enabled until a caller sets blEnable.
            blEnable = false;
        }
    }

    /// <summary>
    /// Holds an extended error code with a type byte and a message; Reset clears all three.
    /// </summary>
    public struct ExtErrCdDetail
    {
        public byte ExtErrorCode;
        public byte Type;
        public string stMsg;

        public void Reset()
        {
            ExtErrorCode = 0;
            Type = 0;
            stMsg = "";
        }
    }
    #endregion
}
