/*
 * Wraps one target drive. InitDevice probes the drive with a generic HardDiskDrive to learn its
 * interface type, then replaces pHDD with an IDEDrive or SCSIDrive for that type. CompareSample
 * uses pHDD, so InitDevice must come first. It reads from LBA 0 in 128-sector chunks until a
 * nonzero byte turns up, a read fails, or the end of the fixed range is reached. Dispose releases
 * whichever drive object pHDD holds at that point.
 */
using System;
using System.Management;

using NorteVex.Common;
using NorteVex.HardDiskDrives;



namespace NorteVex.HardDiskOperations
{
    public class HDDOperation : IDisposable
    {
        #region Variable
        public string sTargetDrive = "";
        public string sErrorMessage = "";
        public uint uiLastErrorCode = 0;

        //! 현재 타겟 드라이브 (인터페이스 공통속성)
        public HardDiskDrive pHDD = null;
        #endregion



        #region Constructor
        //! 생성자 (타겟드라이브 설정 포함)
        public HDDOperation()
        {
        }

        public HDDOperation( string sTarget )
        {
            sTargetDrive = sTarget;
        }

        //! 리소스 Free
        public void Dispose()
        {
            if( this.pHDD != null )
            {
                pHDD.Dispose();
                pHDD = null;
            }
        }

        #endregion



        #region InitDevice
        public int InitDevice()
        {
            int ret = Defines.ERR_NO_ERROR;
            string sTempModel;

            //! 단말기 정보 조회 (인터페이스 구분)
            pHDD = new HardDiskDrive( sTargetDrive );
            ret = this.pHDD.InitDevice();
            if( ret == 0 )
            {
                sTempModel = pHDD.sModelName;
                if( pHDD.iInterFaceType == DevInterfaceType.ATA_ALL )
                {
                    pHDD = new IDEDrive( sTargetDrive );
                    // ret still holds the generic probe's result, so a failure here only restores
                    // the model name read by the probe.
                    if( pHDD.InitDevice() != Defines.ERR_NO_ERROR )
                        pHDD.sModelName = sTempModel;
                }
                else if( pHDD.iInterFaceType == DevInterfaceType.SCSI_ALL )
                {
                    pHDD = new SCSIDrive( sTargetDrive );
                    pHDD.InitDevice();
                }
                else
                    ret = HardDiskDrive.DEVICE_NOT_SUPPORTED;
            }

            return ret;
        }
        

        #endregion

        public int CompareSample()
        {
            ulong ulLBA = 0;
            // Fixed last LBA of the scan, included in the range.
            ulong ulMaxLBA = 625142447;
            

            uint uiNumOfSector = 128; // Transfer Length
            // 512 × 128 = 65536 bytes, one full chunk.
            byte[] byBuffer    = new byte[ Defines.DATASIZE_512B * uiNumOfSector ];

            bool blChkZero = false; 

            int iRet = Defines.ERR_NO_ERROR;

            while( true )
            {
                byBuffer.Initialize();
                // A read error ends the scan and is returned to the caller.
                iRet = this.pHDD.cmdRead( ulLBA, uiNumOfSector, ref byBuffer );
                if ( iRet != Defines.ERR_NO_ERROR ) break;
                for (int i=0;i<byBuffer.Length ;i++ )
                {
                    if (byBuffer[i] != 0)
                    {
                        int label1 = i /512;
                        blChkZero = true;
                        break;
                    }
                }
                if( blChkZero ) break;
                ulLBA = ulLBA + uiNumOfSector;
                // Shrinks the final chunk to reach exactly ulMaxLBA. For example, at LBA 625142400
                // the count becomes 47 + 1 = 48. Setting blChkZero makes the loop stop after that
                // last chunk is read.
                if( ulLBA + uiNumOfSector > ulMaxLBA )
                {
                    uiNumOfSector = (uint)( ulMaxLBA - ulLBA ) ;uiNumOfSector++;
                    blChkZero = true;

                }

            }
            // Returns ERR_NO_ERROR when the scan stops on a nonzero byte or at the end of the
            // range.
            return iRet;
        }

        /// <summary>Result codes and sizes used with HardDiskDrive.</summary>
        public static class Defines
        {
            public const int ERR_NO_ERROR = HardDiskDrive.NO_ERROR_OCCURED;
            /// <summary>
            /// Sector size in bytes, used to size transfer buffers.
            /// </summary>
            public const uint DATASIZE_512B = 512;
        }

        /// <summary>HardDiskDrive.iInterFaceType values.</summary>
        public static class DevInterfaceType
        {
            public const int SCSI_ALL = HardDiskDrive.SCSI_DRIVE;
            public const int ATA_ALL = HardDiskDrive.IDE_DRIVE;
        }
    }
}
