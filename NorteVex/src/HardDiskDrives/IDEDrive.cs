/*
 * Opens a disk device by path, sends it the ATA IDENTIFY DEVICE command through a DeviceIoControl
 * pass-through request, and fills the inherited serial number and model name fields from the
 * returned 512-byte block. InitDevice runs the steps in order: it opens the handle, then calls
 * CmdIdentify, which stores the byte-swapped result in bIdentifyBuffer, then calls
 * SetIdentifyData, which reads strings from that buffer. CmdIdentify needs the handle that
 * InitDevice opens, and SetIdentifyData needs a successful CmdIdentify first. Results are returned
 * as OpResult values cast to Int32.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace NorteVex.HardDiskDrives
{
	public sealed class IDEDrive : HardDiskDrive
    {
        /// <summary>
        /// Indices into the eight-byte task file arrays; CmdIdentify fills CurrentTaskFile in this
        /// order, with the command byte at CM_REG.
        /// </summary>
        public const byte
            FT_REG              = 0x00,
            SC_REG              = 0x01,
            SN_REG              = 0x02,
            CL_REG              = 0x03,
            CH_REG              = 0x04,
            DH_REG              = 0x05,
            CM_REG              = 0x06,
            RESERVED_REG        = 0x07;

        /// <summary>
        /// Holds the IDENTIFY result after CmdIdentify succeeds, with byte pairs swapped; it stays
        /// null until then.
        /// </summary>
        public byte[] bIdentifyBuffer;
        /// <summary>
        /// Each flag is one bit, and the flags are combined into AtaFlags; CmdIdentify passes only
        /// the data-in flag because IDENTIFY reads from the drive.
        /// </summary>
        public ushort ATA_FLAGS_DRDY_REQUIRED    = 1;
        public ushort ATA_FLAGS_DATA_IN          = 1 << 1;      
        public ushort ATA_FLAGS_DATA_OUT         = 1 << 2;
        public ushort ATA_FLAGS_48BIT_COMMAND    = 1 << 3;
        public ushort ATA_FLAGS_USE_DMA          = 1 << 4;

        /// <summary>
        /// Sequential layout keeps the declared field order when marshaled, so fields must not be
        /// reordered; each ByValArray task file marshals inline as eight bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class AtaPassThrough
        {
            public ushort Length;
            public ushort AtaFlags;
            public byte  PathId;
            public byte	 TargetId;
            public byte	 Lun;
            public byte	 ReservedAsUchar;
            public uint DataTransferLength;
            public uint TimeOutValue;
            public uint ReservedAsUlong;
            /// <summary>
            /// Holds a pointer to the data buffer rather than an offset; CmdIdentify stores the
            /// address of its pinned array here.
            /// </summary>
            public IntPtr DataBufferOffset;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
            public byte[] PreviousTaskFile;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
            public byte[] CurrentTaskFile;

            public AtaPassThrough(byte target, 
                byte bus, 
                byte lun, 
                ushort aFlag, 
                uint dataTransferLength,
                IntPtr pBuffer)
            {
                // Size of this header alone, without the Filler that the wrapper class adds.
                this.Length = (ushort)Marshal.SizeOf(typeof(AtaPassThrough));
                this.AtaFlags = aFlag;
                this.PathId = bus;
                this.TargetId = target;
                this.Lun = lun;
                this.DataTransferLength = dataTransferLength;
                this.TimeOutValue = 15;
                this.DataBufferOffset = pBuffer;
                this.PreviousTaskFile = new byte [8];
                this.CurrentTaskFile = new byte [8];
            }
        }

        /// <summary>
        /// Wraps the header with one extra uint; Marshal.SizeOf of this wrapper is the length
        /// CmdIdentify passes as both the input size and the output size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class AtaPassThroughWithBuffers
        {
            public AtaPassThrough apt;
            public uint Filler;
            public AtaPassThroughWithBuffers(byte target, 
                byte bus, 
                byte lun, 
                ushort aFlag, 
                uint dataTransferLength,
                IntPtr pBuffer)
            {
                this.apt = new AtaPassThrough(target, bus, lun, aFlag, dataTransferLength, pBuffer);
                this.Filler = 0;
            }
        }

        public IDEDrive()
        {

        }
        public IDEDrive(string sTarget)
        {
            this.sTargetDrive = sTarget;
        }

        /// <summary>
        /// Returns OK only when both the open and IDENTIFY succeed; if the open fails, the Win32
        /// error is kept in uiLastErrorCode and no command is sent.
        /// </summary>
        public override Int32 InitDevice()
        {
            Int32 iRetCode = (int)OpResult.OK;

            this.safeHandle = HardDiskDrive.CreateFile(sTargetDrive,
                FileAccess.ReadWrite,
                FileShare.ReadWrite,
                IntPtr.Zero,
                FileMode.Open,
                FileAttributes.Normal,
                IntPtr.Zero);

            if (safeHandle.IsInvalid == true)
            {
                this.uiLastErrorCode = GetLastError();
                iRetCode = (int)OpResult.Can_Not_Opened_Target;
            }
            else
            {
                iRetCode = this.CmdIdentify();
							
                // Any CmdIdentify failure becomes Can_Not_Exe_ATA_CMD, and SetIdentifyData is
                // skipped so a failed command never reaches the string parsing.
                if (iRetCode != (int)OpResult.OK)
                {
                    iRetCode = (int)OpResult.Can_Not_Exe_ATA_CMD;
                }
                else
                {
                    SetIdentifyData();                    
                }
            }

            return iRetCode;
        }

        public unsafe Int32 CmdIdentify()
        {
            Int32 iRetCode = (int)OpResult.OK;
            byte[] sCmdBuf = new byte[512];
            int outSize = 0;
            int iLen;
            UInt32 dwReturned = 0;
            NativeOverlapped vOverlapped = new NativeOverlapped();

            // Pins sCmdBuf so the pointer placed in DataBufferOffset stays valid during
            // DeviceIoControl, so the call must stay inside this block.
            fixed (byte* pByte = &sCmdBuf[0])
            {
                IntPtr pOutputBuf = (IntPtr)pByte;
                AtaPassThroughWithBuffers apt = new AtaPassThroughWithBuffers(0, 0, 0, this.ATA_FLAGS_DATA_IN, 512, pOutputBuf );
                apt.apt.CurrentTaskFile[0] = FT_REG;
                apt.apt.CurrentTaskFile[1] = 0;
                apt.apt.CurrentTaskFile[2] = 0;
                apt.apt.CurrentTaskFile[3] = 0;
                apt.apt.CurrentTaskFile[4] = 0;
                // The device/head value goes in the DH_REG slot and the command in the CM_REG
                // slot; every other task file byte is zero.
                apt.apt.CurrentTaskFile[5] = 0xA0;
                apt.apt.CurrentTaskFile[6] = 0xEC; //identify cmd 0xEC
                apt.apt.CurrentTaskFile[7] = 0;

                object inputBuffer = (object)apt;
                outSize = Marshal.SizeOf(apt);
                iLen = outSize;

                // The same marshaled object is passed as both the input and the output buffer,
                // with equal lengths; the identify data arrives in sCmdBuf through the pointer.
                if (!HardDiskDrive.DeviceIoControl(safeHandle,
                    EIOControlCode.ATABasePassThroughDirect_QUARERIX,
                    inputBuffer,
                    (uint)iLen,
                    inputBuffer,
                    (uint)iLen,
                    ref dwReturned,
                    ref vOverlapped))
                {
                    this.uiLastErrorCode = GetLastError();
                    iRetCode = (int)OpResult.Can_Not_Exe_ATA_CMD;
                }
                else
                {
                    bIdentifyBuffer = new byte[sCmdBuf.Length];
                    // Swaps each byte pair for j from 0 to 254, which covers the ranges
                    // SetIdentifyData reads; for example, source bytes 20 and 21 become result
                    // bytes 21 and 20.
                    for (int j = 0; j < sCmdBuf.Length/2; j += 2)
                    {
                        bIdentifyBuffer[j+1] = sCmdBuf[j];
                        bIdentifyBuffer[j] = sCmdBuf[j + 1];
                    }
                }
            }
            return iRetCode;
        }

        /// <summary>
        /// Get model and serial number from identify buffer
        /// </summary>
        public void SetIdentifyData()
        {
            // Reads bytes 20 to 39 of the swapped buffer as the serial number, then trims
            // surrounding whitespace.
            string sSerialNo = GetASCIIStr(this.bIdentifyBuffer, 20, 39);
            this.sSerialNumber = sSerialNo.Trim();

            // The model name is read the same way, from bytes 54 to 93.
            string SModel = GetASCIIStr(this.bIdentifyBuffer, 54, 93);
            this.sModelName = SModel.Trim();
        }


        /// <summary>Results of InitDevice and CmdIdentify; OK matches HardDiskDrive.NO_ERROR_OCCURED.</summary>
        public enum OpResult
        {
            /// <summary>
            /// Each value reuses a HardDiskDrive constant, so InitDevice results compare directly
            /// against the base class codes.
            /// </summary>
            OK = NO_ERROR_OCCURED,
            Can_Not_Opened_Target = DEVICE_NOT_FOUND,
            Can_Not_Exe_ATA_CMD = IDENTIFY_FAIL,
        }
	}
}
