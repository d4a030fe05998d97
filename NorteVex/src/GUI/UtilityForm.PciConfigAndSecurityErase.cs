/*
 * Part of the utility form. It holds a PCI configuration record, a byte of test-option flags, and
 * handlers for the security erase buttons. Each erase handler builds its command from m_diScan and
 * issues it through m_ptAtaIO. The ATA standard requires SECURITY ERASE PREPARE to come
 * immediately before SECURITY ERASE UNIT, so the Prepare button must be used just before the
 * Format Unit button.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using MSChart20Lib;

using NorteVexDirectIO;

using NorteVex.ATACommands;
using NorteVex.HardDiskOperations;
using NorteVex.HardDiskDrives;
using NorteVex.Common;




namespace NorteVex.GUI
{
    /// <summary>
    /// 기능 : Test Utility Interface
    /// </summary>


    public partial class UtilityForm : System.Windows.Forms.Form
    {
        #region Variable
        /// <summary>
        /// Sequential layout keeps the fields in declaration order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PCIConfig
        {
	        //1 word
	        public ushort usBusNum;
	        public ushort usDeviceNum;
	        public ushort usFunction;
	        public ushort usVenderID;
	        public ushort usDeviceID;
	        public ushort usDeviceIndex;
	        public ushort usCommand;         
	        public ushort usClassID;
	        public byte bRevID;
	        public byte bCLS;
	        public byte bLatency;
	        /// <summary>
	        /// Holds the six base address registers of a PCI header once Reset has run; until then
	        /// it is null.
	        /// </summary>
	        public uint [] uiBaseAddr;
	        public uint uiCLS;
	        public byte bInterFaceID;
	        public ushort usSubSystemVenderID;
	        public ushort usSubSystemID;
	        public uint uiRomBaseAddr;
	        public byte bLintLine;
	        public byte bIntPin;
	        public byte bMaxLatency;
	        public byte bMinGrant;
            public void Reset()
            {
                usBusNum = 0;
                usDeviceNum = 0;
                usFunction = 0;
                usVenderID = 0;
                usDeviceID = 0;
                usDeviceIndex = 0;
                usCommand = 0;
                usClassID = 0;
                bInterFaceID = 0;
                bRevID = 0;
                bCLS = 0;
                bLatency = 0;
                // A new six-entry array is allocated on each Reset rather than the old one being
                // cleared.
                uiBaseAddr = new uint[6];
                uiCLS = 0;
                usSubSystemVenderID = 0;
                usSubSystemID = 0;
                uiRomBaseAddr = 0;
                bLintLine = 0;
                bIntPin = 0;
                bMaxLatency = 0;
                bMinGrant = 0;
            }
        }

        /// <summary>
        /// Each member is a single bit, so options combine with OR into one byte; withDataCompare
        /// is bit 7 (128), the top bit that a byte can hold.
        /// </summary>
        protected enum VelviBexTestUtilityEnum : byte
        {
            WritePutternRandom      = ( 1 << 0 ),
            WritePutternASCII       = ( 1 << 1 ),
            WritePutternFillData    = ( 1 << 2 ),
            WritePutternHEX         = ( 1 << 3 ),
            ErrorInfinity           = ( 1 << 4 ),
            LoopInfinity            = ( 1 << 5 ),
            TestAborted             = ( 1 << 6 ),
            withDataCompare         = ( 1 << 7 )
        }

        #endregion

        private void btnChkPwrMode_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sed Erase Prepare
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSecurityErasePrepare_Click(object sender, EventArgs e)
        {
            // Must be issued right before the erase unit command, or the drive rejects the erase.
            SecurityErasePrepare cmd = new SecurityErasePrepare( m_diScan );
            cmd.IssueCommand( m_ptAtaIO );
        }

        /// <summary>
        /// Sed Erase Unit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFormatUnit_Click(object sender, EventArgs e)
        {
            // Only accepted directly after a security erase prepare command, so Prepare must be
            // clicked first.
            SecurityEraseUnit cmd = new SecurityEraseUnit( m_diScan );
            cmd.IssueCommand( m_ptAtaIO );
        }


        private void btnShowSCB_Click(object sender, EventArgs e)
        {
        }
    }
}
