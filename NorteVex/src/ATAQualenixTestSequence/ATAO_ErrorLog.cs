/*
 * Describes a primary defect map as a track count, a map length, per-zone values, an array of
 * track records that each carry their own per-sector array, and an untyped list named daDefect.
 */
using System;
using System.Collections;

using System.Windows.Forms;
using NorteVex.Common;


namespace NorteVex.ATAQualenixTestSequence
{
    public struct GrownDefect
    {
        public CHSRecord daDefect;
        public byte btSkipF;
        public byte btReadReaF;
        public byte btRetryOutF;
        public byte btReasignedF;
        public UInt32 uiReasHd;
        public UInt32 uiReasSn;
        public UInt32 uiReasPSN;
        public UInt32 uiPSN;
        public UInt32 uiSlipSecCnt;
        public UInt64 ulPBA;
    }
    public struct PDSectData
    {
        public UInt32 uiSector;
        public UInt32 uiLSN;
        public byte btbtSlipF;
        public byte btLCTF;
    }

    public struct PDTrackData
    {
        public byte btCount;
        public byte btHead;
        public UInt64 ulCylinder;
        public byte btZone;
        /// <summary>
        /// This array is null in a new PDTrackData until allocated, and btCount is not tied to its
        /// length by any code here.
        /// </summary>
        public PDSectData[] psTrackSct;
    }

    public struct PrimaryDefctMap
    {
        public UInt32 uiTrackCount;
        public UInt32 uiMapLength;
        public ulong[] ulZoneBuff;
        public PDTrackData[] pdtData;
        /// <summary>
        /// ArrayList stores object, so each element must be cast back to its type when read.
        /// </summary>
        public ArrayList daDefect;
    }
}
