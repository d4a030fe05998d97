/*
 * Moves data between raw ASPI request blocks and managed copies by reading and writing bytes at
 * fixed offsets, not through struct fields. The Copy methods read a native block after a call and
 * fill a managed class of the same kind. ScsiCDB6 and ScsiCDB10 write the flags, buffer and
 * command bytes into an execute block in memory and then hand it to ScsiExec. FreeAspi releases
 * the loaded library handle.
 */
using System;
using System.Runtime.InteropServices;
namespace SelviNor
{
    public class SRB32_MC_SCSICapacity
    {
        public SRB32_MC_ExecSCSICmd srb_Exec;
        public uint ulMaxLBA;
        public uint ulBlockLen;
    }
    public class MC_ASPI32BUFF
    {
        public tag_ASPI32BUFF bufASPI;
        public unsafe tag_ASPI32BUFF* pBuff;
    }
    public partial class AspiIO
    {
        public unsafe HINSTANCE__* hInstWNASPI32;
        public string m_StrMessage;

        /// <summary>
        /// Copies the header, then the adapter fields. Each of the two text fields is read as an
        /// ANSI string and cut to 16 characters.
        /// </summary>
        unsafe void CopyHAInquiry(SRB32_HAInquiry* pSRB, SRB32_MC_HAInquiry SRB2)
        {
            SRB2.SRB_Cmd = *((byte*)pSRB + 0);
            SRB2.SRB_Status = *((byte*)pSRB + 1);
            SRB2.SRB_Flags = *((byte*)pSRB + 3);
            SRB2.SRB_Hdr_Rsvd = *(uint*)((byte*)pSRB + 4);

            SRB2.HA_Count = *((byte*)pSRB + 8);
            SRB2.HA_SCSI_ID = *((byte*)pSRB + 9);
            SRB2.HA_ManagerId = Marshal.PtrToStringAnsi((IntPtr)((byte*)pSRB + 10));
            SRB2.HA_ManagerId = SubStringLeft(SRB2.HA_ManagerId, 16);
            SRB2.HA_Identifier = Marshal.PtrToStringAnsi((IntPtr)((byte*)pSRB + 26));
            SRB2.HA_Identifier = SubStringLeft(SRB2.HA_Identifier, 16);

            SRB2.HA_BufAlignMask = *((ushort*)((byte*)pSRB + 42));
            SRB2.HA_Flags = *((byte*)pSRB + 44);
            SRB2.HA_MaxTargets = *((byte*)pSRB + 45);
            SRB2.HA_MaxTransferLength = *((uint*)((byte*)pSRB + 46));
            SRB2.HA_MaxSGElements = *(uint*)((byte*)pSRB + 50);
            SRB2.HA_Rsvd1 = *(ushort*)((byte*)pSRB + 58);
        }
        unsafe void CopyDevType(SRB32_GDEVBlock* pSRB, SRB32_MC_GDEVBlock SRB2)
        {
            SRB2.SRB_Cmd = *((byte*)pSRB + 0);
            SRB2.SRB_Status = *((byte*)pSRB + 1);
            SRB2.SRB_Flags = *((byte*)pSRB + 3);
            SRB2.SRB_Hdr_Rsvd = *(uint*)((byte*)pSRB + 4);

            SRB2.SRB_Target = *((byte*)pSRB + 8);
            SRB2.SRB_Lun = *((byte*)pSRB + 9);
            SRB2.SRB_DeviceType = *((byte*)pSRB + 10);
            SRB2.SRB_Rsvd1 = *((byte*)pSRB + 11);
        }

        /// <summary>
        /// Copies only the header, the two status bytes at 22 and 23, and the CDB and sense arrays;
        /// an array that is null on SRB2 is skipped.
        /// </summary>
        unsafe void CopyScsiExec(SRB32_ExecSCSICmd* pSRB, SRB32_MC_ExecSCSICmd SRB2)
        {
            SRB2.SRB_Cmd = *((byte*)pSRB + 0);
            SRB2.SRB_Status = *((byte*)pSRB + 1);
            SRB2.SRB_Flags = *((byte*)pSRB + 3);
            SRB2.SRB_Hdr_Rsvd = *(uint*)((byte*)pSRB + 4);

            SRB2.SRB_HaStat = *((byte*)pSRB + 22);
            SRB2.SRB_TargStat = *((byte*)pSRB + 23);

            for (int i = 0; SRB2.CDBByte != null && i < SRB32_MC_ExecSCSICmd.CDBByte_Size; i++)
            {
                SRB2.CDBByte[i] = *((byte*)pSRB + 48 + i);
            }
            for (int i = 0; SRB2.SenseArea != null && i < SRB32_MC_ExecSCSICmd.SenseArea_Size; i++)
            {
                SRB2.SenseArea[i] = *((byte*)pSRB + 64 + i);
            }

        }
        /// <summary>
        /// Returns at most len leading characters, so "ABC" with 16 gives "ABC". A null str throws.
        /// </summary>
        string SubStringLeft(string str, int len)
        {
            int count = str.Length;
            return count < len ? str.Substring(0, count) : str.Substring(0, len);
        }
        /// <summary>
        /// Offset 3 takes bits 16–23 of dwCmd, the buffer length goes at 12, the buffer address as
        /// a 32-bit value at 16, and the CDB length at 21. The CDB at 48 is bits 8–15 of dwCmd,
        /// then dwPara big-endian, then the low byte of dwCmd. For example, dwCmd 0x00401234 with
        /// dwPara 0x01020304 gives flags 0x40 and CDB 12 01 02 03 04 34.
        /// </summary>
        unsafe uint ScsiCDB6(SRB32_ExecSCSICmd* pSRB, uint dwCmd, uint dwPara, byte* lpBuff, uint dwBuff)
        {
            *((byte*)pSRB + 3) = (byte)((dwCmd >> 16) & 0xff);
            *(uint*)((byte*)pSRB + 12) = dwBuff;
            *(uint*)((byte*)pSRB + 16) = (uint)lpBuff;
            *((byte*)pSRB + 21) = 6;

            *((byte*)pSRB + 48) = (byte)(((dwCmd & 0xffff) >> 8) & 0xff);
            *((byte*)pSRB + 49) = (byte)(((dwPara >> 16) >> 8) & 0xff);
            *((byte*)pSRB + 50) = (byte)((dwPara >> 16) & 0xff);
            *((byte*)pSRB + 51) = (byte)(((dwPara & 0xffff) >> 8) & 0xff);
            *((byte*)pSRB + 52) = (byte)((dwPara & 0xffff) & 0xff);
            *((byte*)pSRB + 53) = (byte)((dwCmd & 0xffff) & 0xff);

            return ScsiExec(pSRB);
        }
        /// <summary>
        /// Same header as ScsiCDB6 but a 10-byte CDB. Byte 49 is the top byte of dwLen, 50–53 hold
        /// dwPara big-endian, 54–56 hold the lower three bytes of dwLen, and 57 is the low byte of
        /// dwCmd. For example, dwLen 0x0A0B0C0D puts 0A at 49 and 0B 0C 0D at 54–56.
        /// </summary>
        unsafe uint ScsiCDB10(SRB32_ExecSCSICmd* pSRB, uint dwCmd, uint dwPara, uint dwLen, byte* lpBuff, uint dwBuff)
        {
            *((byte*)pSRB + 3) = (byte)((dwCmd >> 16) & 0xff);
            *(uint*)((byte*)pSRB + 12) = dwBuff;
            *(uint*)((byte*)pSRB + 16) = (uint)lpBuff;
            *((byte*)pSRB + 21) = 10;

            *((byte*)pSRB + 48) = (byte)(((dwCmd & 0xffff) >> 8) & 0xff);
            *((byte*)pSRB + 49) = (byte)(((dwLen >> 16) >> 8) & 0xff);
            *((byte*)pSRB + 50) = (byte)((dwPara >> 16) >> 8);
            *((byte*)pSRB + 51) = (byte)((dwPara >> 16) & 0xff);
            *((byte*)pSRB + 52) = (byte)(((dwPara & 0xffff) >> 8) & 0xff);
            *((byte*)pSRB + 53) = (byte)((dwPara & 0xffff) & 0xff);

            *((byte*)pSRB + 54) = (byte)((dwLen >> 16) & 0xff);
            *((byte*)pSRB + 55) = (byte)(((dwLen & 0xffff) >> 8) & 0xff);
            *((byte*)pSRB + 56) = (byte)((dwLen & 0xffff) & 0xff);
            *((byte*)pSRB + 57) = (byte)((dwCmd & 0xffff) & 0xff);

            return ScsiExec(pSRB);
        }
        /// <summary>
        /// Returns 0 without calling FreeLibrary when no handle was loaded; otherwise returns the
        /// FreeLibrary result.
        /// </summary>
        public unsafe int FreeAspi()
        {
            int ret = 0;
            if (hInstWNASPI32 != null)
                ret = Module.FreeLibrary(hInstWNASPI32);
            return ret;
        }
    }
}
