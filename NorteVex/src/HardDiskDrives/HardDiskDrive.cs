using System;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using System.Management;


namespace NorteVex.HardDiskDrives
{
  public class HardDiskDrive : IDisposable
    {
        #region Win32
        /// <summary>
        /// Overloads differ only in their parameter types; InitDevice uses the FileAccess/FileShare
        /// form that returns SafeFileHandle.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        protected static extern SafeFileHandle CreateFile(
         string lpFileName,
         uint dwDesiredAccess,
         uint dwShareMode,
         uint SecurityAttributes,
         uint dwCreationDisposition,
         uint dwFlagsAndAttributes,
         int hTemplateFile);



        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        protected static extern SafeFileHandle CreateFile(
          string fileName,
          [MarshalAs(UnmanagedType.U4)] FileAccess fileAccess,
          [MarshalAs(UnmanagedType.U4)] FileShare fileShare,
              IntPtr securityAttributes,
          [MarshalAs(UnmanagedType.U4)] FileMode creationDisposition,
          [MarshalAs(UnmanagedType.U4)] FileAttributes flags,
          IntPtr template);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        protected static extern IntPtr CreateFile(
            string lpFileName,
           EFileAccess dwDesiredAccess,
           EFileShare dwShareMode,
           IntPtr lpSecurityAttributes,
           ECreationDisposition dwCreationDisposition,
           EFileAttributes dwFlagsAndAttributes,
           IntPtr hTemplateFile);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        protected static extern IntPtr CreateFile(
            string fileName,
            [MarshalAs(UnmanagedType.U4)] FileAccess fileAccess,
            [MarshalAs(UnmanagedType.U4)] FileShare fileShare,
            IntPtr securityAttributes,
            [MarshalAs(UnmanagedType.U4)] FileMode creationDisposition,
            int flags,
            IntPtr template);


        [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        protected static extern bool DeviceIoControl(IntPtr hDevice,
         uint dwIoControlCode,
         IntPtr lpInBuffer,
         uint nInBufferSize,
         IntPtr lpOutBuffer,
         uint nOutBufferSize,
         out uint lpBytesReturned,
         IntPtr lpOverlapped);


        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        protected static extern bool DeviceIoControl(
                IntPtr hDevice,
                uint dwIoControlCode,
                ref long InBuffer,
                int nInBufferSize,
                ref long OutBuffer,
                int nOutBufferSize,
                ref int pBytesReturned,
                [In()] ref NativeOverlapped lpOverlapped
        );


        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        protected static extern bool DeviceIoControl(
                SafeFileHandle hDevice,
                EIOControlCode dwIoControlCode,
                IntPtr InBuffer,
                int nInBufferSize,
                IntPtr OutBuffer,
                int nOutBufferSize,
                ref int pBytesReturned,
                [In()] ref NativeOverlapped lpOverlapped
        );



        /// <summary>
        /// AsAny marshals the class objects by their sequential layout, copying them in and,
        /// because of Out, copying the result back after the call.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        protected static extern bool DeviceIoControl(
                SafeFileHandle hDevice,
                EIOControlCode IoControlCode,
                [MarshalAs(UnmanagedType.AsAny), In()] Object InBuffer,
                UInt32 nInBufferSize,
                [MarshalAs(UnmanagedType.AsAny), Out()] Object OutBuffer,
                UInt32 nOutBufferSize,
                ref UInt32 pBytesReturned,
                [In()] ref NativeOverlapped Overlapped
        );


        [DllImport("kernel32.dll", SetLastError = true)]
        protected static extern uint GetLastError();



        [DllImport("kernel32.dll", SetLastError = true)]
        protected static extern bool CloseHandle(IntPtr hHandle);
        #endregion
        //==================================
        public const byte SCSI_DRIVE = 0x00;
        public const byte IDE_DRIVE = 0x01;
        public const byte NOT_SUPPORTED_DRIVE = 0x02;
        //==================================
        //Error Code
        //==================================
        public const int NO_ERROR_OCCURED = 0;
        public const int DEVICE_NOT_FOUND = 1;
        public const int DEVICE_NOT_READY = 2;
        //
        public const int RESET_FAIL = 4;
        public const int INTERFACE_FAIL = 5;
        public const int SCSI_CABLE_FAIL = 6;
        public const int SMART_FAIL = 7;
        public const int POOR_PERFORMANCE = 8;
        public const int IDENTIFY_FAIL = 9;
        //
        public const int READ_HARD_ERROR = 10;
        public const int WRITE_HARD_ERROR = 11;
        public const int SEEK_HARD_ERROR = 12;
        public const int VERIFY_HARD_ERROR = 13;
        public const int OTHER_HARD_ERROR = 14;
        //
        public const int READ_CMD_TIMEOUT = 20;
        public const int WRITE_CMD_TIMEOUT = 21;
        public const int SEEK_CMD_TIMEOUT = 22;
        public const int VERIFY_CMD_TIMEOUT = 23;
        public const int OTHER_CMD_TIMEOUT = 24;
        //
        public const int COMPARE_ERROR = 30;
        public const int SPIN_UP_ERROR = 31;
        public const int SPIN_DOWN_ERROR = 32;
        //
        public const int OPEN_DEVICE_FAIL = 90;
        public const int DEVICE_NOT_SUPPORTED = 91;
        public const int TEST_SKIPPED_BY_USER = 92;
        public const int OTHER_ERROR = 99;
        //==================================
        public SafeFileHandle safeHandle;
        /// <summary>
        /// Win32 error from the last failed call; it is left unchanged after a successful call.
        /// </summary>
        public UInt32 uiLastErrorCode;
        public int iInterFaceType;
        public Byte[] bInqBuffer;

        #region ==Enumerations==
        // Device types, used to build I/O control codes.
        [Flags]
        public enum EFileDevice : uint
        {
            /// <summary>
            /// A beep device.
            /// </summary>
            Beep = 0x00000001,
            /// <summary>
            ///  CD-ROM device. 
            ///  </summary>
            CDRom = 0x00000002,
            /// <summary>
            /// CD-ROM file system device. 
            /// </summary>
            CDRomFileSytem = 0x00000003,
            /// <summary>
            /// Controller device. 
            /// </summary>
            Controller = 0x00000004,
            /// <summary>
            /// Datalink device. 
            /// </summary>
            Datalink = 0x00000005,
            /// <summary>
            /// DFS device. 
            /// </summary>
            Dfs = 0x00000006,
            /// <summary>
            /// Disk device. 
            /// </summary>
            Disk = 0x00000007,
            /// <summary>
            /// Disk file system device. 
            /// </summary>
            DiskFileSystem = 0x00000008,
            /// <summary>
            /// File system device. 
            /// </summary>
            FileSystem = 0x00000009,
            /// <summary>
            /// Inport port device. 
            /// </summary>
            InPortPort = 0x0000000a,
            /// <summary>
            /// Keyboard device. 
            /// </summary>
            Keyboard = 0x0000000b,
            /// <summary>
            /// Mailslot device. 
            /// </summary>
            Mailslot = 0x0000000c,
            /// <summary>
            /// MIDI-In device.
            /// </summary>
            MidiIn = 0x0000000d,
            /// <summary>
            /// MIDI-Out device.
            /// </summary>
            MidiOut = 0x0000000e,
            /// <summary>
            /// Mouse device. 
            /// </summary>
            Mouse = 0x0000000f,
            /// <summary>
            /// Multi-UNC provider device. 
            /// </summary>
            MultiUncProvider = 0x00000010,
            /// <summary>
            /// Named pipe device. 
            /// </summary>
            NamedPipe = 0x00000011,
            /// <summary>
            /// Network device. 
            /// </summary>
            Network = 0x00000012,
            /// <summary>
            /// Network browser device. 
            /// </summary>
            NetworkBrowser = 0x00000013,
            /// <summary>
            /// Network file system device. 
            /// </summary>
            NetworkFileSystem = 0x00000014,
            /// <summary>
            /// Null device. 
            /// </summary>
            Null = 0x00000015,
            /// <summary>
            /// Parallel port device. 
            /// </summary>
            ParellelPort = 0x00000016,
            /// <summary>
            /// Physical network card device. 
            /// </summary>
            PhysicalNetcard = 0x00000017,
            /// <summary>
            /// Printer device. 
            /// </summary>
            Printer = 0x00000018,
            /// <summary>
            /// Scanner device. 
            /// </summary>
            Scanner = 0x00000019,
            /// <summary>
            /// Serial mouse-port device. 
            /// </summary>
            SerialMousePort = 0x0000001a,
            /// <summary>
            /// Serial port device. 
            /// </summary>
            SerialPort = 0x0000001b,
            /// <summary>
            /// Screen device. 
            /// </summary>
            Screen = 0x0000001c,
            /// <summary>Sound device. </summary>
            Sound = 0x0000001d,
            /// <summary>
            /// Streams device. 
            /// </summary>
            Streams = 0x0000001e,
            /// <summary>
            /// Tape device. 
            /// </summary>
            Tape = 0x0000001f,
            /// <summary>
            /// Tape file system device. 
            /// </summary>
            TapeFileSystem = 0x00000020,
            /// <summary>
            /// Transport device. 
            /// </summary>
            Transport = 0x00000021,
            /// <summary>
            /// Unknown device. 
            /// </summary>
            Unknown = 0x00000022,
            /// <summary>
            /// Video device. 
            /// </summary>
            Video = 0x00000023,
            /// <summary>
            /// Virtual disk device. 
            /// </summary>
            VirtualDisk = 0x00000024,
            /// <summary>
            /// Wave-in device. 
            /// </summary>
            WaveIn = 0x00000025,
            /// <summary>
            /// Wave-out device. 
            /// </summary>
            WaveOut = 0x00000026,
            /// <summary>
            /// 8042 port device. 
            /// </summary>
            Port8042 = 0x00000027,
            /// <summary>
            /// Network redirector. 
            /// </summary>
            NetworkRedirector = 0x00000028,
            /// <summary>
            /// Battery device. 
            /// </summary>
            Battery = 0x00000029,
            /// <summary>
            /// Bus extender device. 
            /// </summary>
            BusExtender = 0x0000002a,
            /// <summary>
            /// Modem device. 
            /// </summary>
            Modem = 0x0000002b,
            /// <summary>
            /// VDM device. 
            /// </summary>
            Vdm = 0x0000002c,
            /// <summary>
            /// Mass storage device. 
            /// </summary>
            MassStorage = 0x0000002d,
            /// <summary>
            /// SMB device. 
            /// </summary>
            Smb = 0x0000002e,
            /// <summary>
            /// KS device. 
            /// </summary>
            Ks = 0x0000002f,
            /// <summary>
            /// Changer device. 
            /// </summary>
            Changer = 0x00000030,
            /// <summary>
            /// Smart card device. 
            /// </summary>
            Smartcard = 0x00000031,
            /// <summary>
            /// ACPI device. 
            /// </summary>
            Acpi = 0x00000032,
            /// <summary>
            /// DVD device. 
            /// </summary>
            Dvd = 0x00000033,
            /// <summary>
            /// Full-screen video device. 
            /// </summary>
            FullscreenVideo = 0x00000034,
            /// <summary>
            /// DFS file system device. 
            /// </summary>
            DfsFileSystem = 0x00000035,
            /// <summary>
            /// DFS volume device. 
            /// </summary>
            DfsVolume = 0x00000036,
            /// <summary>
            /// Serenum device. 
            /// </summary>
            Serenum = 0x00000037,
            /// <summary>
            /// Terminal Server device. 
            /// </summary>
            Termsrv = 0x00000038,
            /// <summary>
            /// The KSEC device driver handles Kernel Security Support Provider Interface (KSecDD) IRPs that are sent by other kernel-mode device drivers. KsecDd.sys provides general encryption and decryption services to support traffic security protocols. SChannel.dll uses the services of KsecDd.sys.
            /// </summary>
            Ksec = 0x00000039
        }

        //used by CreateFile
        [Flags]
        public enum EFileAttributes : uint
        {
            /// <summary> Readonly
            /// 
            /// The file is read only. Applications can read the file, but cannot write to 
            /// or delete it.
            /// </summary>
            Readonly = 0x00000001,
            /// <summary>Hidden
            /// 
            /// The file is hidden. Do not include it in an ordinary directory listing.
            /// </summary>
            Hidden = 0x00000002,
            /// <summary>
            /// System
            /// 
            /// The file is part of or is used exclusively by the operating system.
            /// </summary>
            System = 0x00000004,
            /// <summary>
            /// Directory
            /// 
            /// The file is a directory.
            /// </summary>
            Directory = 0x00000010,
            /// <summary>
            /// Archive
            /// 
            /// The file is a candidate for backup or removal.
            /// </summary>
            Archive = 0x00000020,
            /// <summary>
            /// Device
            /// 
            /// Reserved; do not use.
            /// </summary>
            Device = 0x00000040,
            /// <summary>
            /// Normal
            /// 
            /// The file has no other attributes. 
            /// This attribute is valid only if used alone.
            /// </summary>
            Normal = 0x00000080,
            /// <summary>
            /// Temporary
            /// 
            /// A file that is being used for temporary storage.
            /// </summary>
            Temporary = 0x00000100,
            /// <summary>
            /// SparseFile
            /// 
            /// A file that is a sparse file.
            /// </summary>
            SparseFile = 0x00000200,
            /// <summary>
            /// ReparsePoint
            /// 
            /// A file or directory that has an associated reparse point.
            /// </summary>
            ReparsePoint = 0x00000400,
            /// <summary>
            /// Compressed
            /// 
            /// A file that is compressed.
            /// </summary>
            Compressed = 0x00000800,
            /// <summary>
            /// Offline
            /// 
            /// The data of a file is not immediately available.
            /// </summary>
            Offline = 0x00001000,
            /// <summary>
            /// NotContentIndexed
            /// 
            /// The file or directory is not to be indexed by the content indexing service.
            /// </summary>
            NotContentIndexed = 0x00002000,
            /// <summary>
            /// Encrypted
            /// 
            /// A file or directory that is encrypted.
            /// </summary>
            Encrypted = 0x00004000,

            Write_Through = 0x80000000,
            Overlapped = 0x40000000,
            NoBuffering = 0x20000000,
            RandomAccess = 0x10000000,
            SequentialScan = 0x08000000,
            DeleteOnClose = 0x04000000,
            BackupSemantics = 0x02000000,
            PosixSemantics = 0x01000000,
            OpenReparsePoint = 0x00200000,
            OpenNoRecall = 0x00100000,
            FirstPipeInstance = 0x00080000
        }

        // A requirement for device input and output (I/O), used to open a file or an I/O device. Members of this enumeration can be combined. 
        [Flags]
        public enum EFileAccess : uint
        {
            GenericRead = 0x80000000,
            GenericWrite = 0x40000000,
            GenericExecute = 0x20000000,
            GenericAll = 0x10000000
        }

        [Flags]
        public enum EFileShare : uint
        {
            /// <summary> 
            /// Prevents other processes from opening a file or device if they request delete, read, or write access.
            /// </summary>
            None = 0x00000000,
            /// <summary>
            /// Enables subsequent open operations on a file or device to request read access. 
            /// Otherwise, other processes cannot open the file or device if they request read access. 
            /// If this flag is not specified, but the file or device has been opened for read access, the function fails.
            /// </summary>
            Read = 0x00000001,
            /// <summary>
            /// Enables subsequent open operations on a file or device to request write access. 
            /// Otherwise, other processes cannot open the file or device if they request write access. 
            /// If this flag is not specified, but the file or device has been opened for write access or has a file mapping with write access, the function fails.
            /// </summary>
            Write = 0x00000002,
            /// <summary>
            /// Enables subsequent open operations on a file or device to request delete access. 
            /// Otherwise, other processes cannot open the file or device if they request delete access.
            /// If this flag is not specified, but the file or device has been opened for delete access, the function fails.
            /// Note  Delete access allows both delete and rename operations.
            /// </summary>
            Delete = 0x00000004
        }

        public enum ECreationDisposition : uint
        {
            /// <summary>
            /// Creates a new file. The function fails if a specified file exists.
            /// </summary>
            New = 1,
            /// <summary>
            /// Creates a new file, always. 
            /// If a file exists, the function overwrites the file, clears the existing attributes, combines the specified file attributes, 
            /// and flags with FILE_ATTRIBUTE_ARCHIVE, but does not set the security descriptor that the SECURITY_ATTRIBUTES structure specifies.
            /// </summary>
            CreateAlways = 2,
            /// <summary>
            /// Opens a file or device, only if it exists. 
            /// If the specified file or device does not exist. the function fails.
            /// </summary>
            OpenExisting = 3,
            /// <summary>
            /// Opens a file, always. 
            /// If a file does not exist, the function creates a file as if dwCreationDisposition is CREATE_NEW.
            /// </summary>
            OpenAlways = 4,
            /// <summary>
            /// Opens a file and truncates it so that its size is 0 (zero) bytes. The calling process must open the file with at least GENERIC_WRITE access. The function fails if the file does not exist.
            /// </summary>
            TruncateExisting = 5
        }



        // Transfer methods used in I/O control codes.
        [Flags]
        public enum EMethod : uint
        {
            /// <summary>
            /// Specifies the buffered I/O method.
            /// </summary>
            Buffered = 0,
            /// <summary>
            /// Specifies the IN-DIRECT I/O method.
            /// </summary>
            InDirect = 1,
            /// <summary>
            /// Specifies the OUT-DIRECT I/O method.
            /// </summary>
            OutDirect = 2,
            /// <summary>
            /// Specifies the Neither I/O method.
            /// </summary>
            Neither = 3
        }

        // Codes used in the second parameter of DeviceIoControl() calls.
        // code = (device << 16) + (access << 14) + (function << 2) + method
        [Flags]
        public enum EIOControlCode : uint
        {
            // SCSI base
            SCSIBase = 0x0004,
            /// <summary>
            /// Fixed control code used for SCSI direct pass-through in InitDevice; it is not built
            /// from SCSIBase with the formula above.
            /// </summary>
            SCSIBasePassThroughDirect_QUARERIX = 0x4d014,

            // ATA base
            ATABase = 0x0004,
            /// <summary>
            /// Fixed control code for ATA direct pass-through, written as a literal value like the
            /// SCSI one.
            /// </summary>
            ATABasePassThroughDirect_QUARERIX = 0x4d030,

            //Storage STARTS
            StorageBase = 0x0000002D,

            //STORAGE CheckVerify Codes
            StorageCheckVerify = (StorageBase << 16) + (1 << 14) + (0x0200 << 2),
            /// <summary>
            /// Same function as StorageCheckVerify but with access bits 0.
            /// </summary>
            StorageCheckVerify2 = (StorageBase << 16) + (0x0200 << 2),
            //STORAGE Media Removal Codes
            StorageMediaRemoval = (StorageBase << 16) + (1 << 14) + (0x201 << 2),
            StorageEjectMedia = (StorageBase << 16) + (1 << 14) + (0x202 << 2),
            StorageLoadMedia = (StorageBase << 16) + (1 << 14) + (0x203 << 2),
            StorageLoadMedia2 = (StorageBase << 16) + (0x0203 << 2),
            //STORAGE Reservation Codes
            StorageReserve = (StorageBase << 16) + (1 << 14) + (0x204 << 2),
            StorageRelease = (StorageBase << 16) + (1 << 14) + (0x205 << 2),
            //STORAGE Error Recovery Codes
            StorageFindNewDevices = (StorageBase << 16) + (1 << 14) + (0x206 << 2),
            StorageEjectionControl = (StorageBase << 16) + (0x0250 << 2),
            StorageMcnControl = (StorageBase << 16) + (0x0251 << 2),
            StorageGetMediaTypes = (StorageBase << 16) + (0x0300 << 2),
            StorageGetMediaTypesEx = (StorageBase << 16) + (0x0301 << 2),
            //Storage Device Related
            StorageResetBus = (StorageBase << 16) + (1 << 14) + (0x0400 << 2),
            StorageResetDevice = (StorageBase << 16) + (1 << 14) + (0x0401 << 2),
            StorageGetDeviceNumber = (StorageBase << 16) + (0x0420 << 2),
            /// <summary>
            /// Polls a device for a failure prediction (SMART).
            /// </summary>
            StoragePredictFailure = (StorageBase << 16) + (0x0440 << 2),
            /// <summary>
            /// Access bits 3 mean read and write access are both required, unlike the access 1 form
            /// of StorageResetBus.
            /// </summary>
            StorageObsoleteResetBus = (StorageBase << 16) + (3 << 14) + (0x0400 << 2),
            StorageObsoleteResetDevice = (StorageBase << 16) + (3 << 14) + (0x0401 << 2),

            //Storage ENDS

            DiskBase = 0x00000007,
            //Disk Device Related
            /// <summary>Determine the disk geometry for a disk device
            /// 0x00070000
            /// </summary>
            DiskGetDriveGeometry = (DiskBase << 16) + (0x0000 << 2),
            DiskGetPartitionInfo = (DiskBase << 16) + (1 << 14) + (0x0001 << 2),
            DiskSetPartitionInfo = (DiskBase << 16) + (3 << 14) + (0x0002 << 2),
            DiskGetDriveLayout = (DiskBase << 16) + (1 << 14) + (0x0003 << 2),
            DiskSetDriveLayout = (DiskBase << 16) + (3 << 14) + (0x0004 << 2),
            DiskVerify = (DiskBase << 16) + (0x0005 << 2),
            DiskFormatTracks = (DiskBase << 16) + (3 << 14) + (0x0006 << 2),
            DiskReassignBlocks = (DiskBase << 16) + (3 << 14) + (0x0007 << 2),
            DiskPerformance = (DiskBase << 16) + (0x0008 << 2),
            DiskIsWritable = (DiskBase << 16) + (0x0009 << 2),
            DiskLogging = (DiskBase << 16) + (0x000a << 2),
            DiskFormatTracksEx = (DiskBase << 16) + (3 << 14) + (0x000b << 2),
            DiskHistogramStructure = (DiskBase << 16) + (0x000c << 2),
            DiskHistogramData = (DiskBase << 16) + (0x000d << 2),
            DiskHistogramReset = (DiskBase << 16) + (0x000e << 2),
            DiskRequestStructure = (DiskBase << 16) + (0x000f << 2),
            DiskRequestData = (DiskBase << 16) + (0x0010 << 2),
            DiskControllerNumber = (DiskBase << 16) + (0x0011 << 2),
            //SMART
            DiskSmartGetVersion = (DiskBase << 16) + (1 << 14) + (0x0020 << 2),
            DiskSmartSendDriveCommand = (DiskBase << 16) + (3 << 14) + (0x0021 << 2),
            DiskSmartRcvDriveData = (DiskBase << 16) + (3 << 14) + (0x0022 << 2),
            //End
            DiskUpdateDriveSize = (DiskBase << 16) + (3 << 14) + (0x0032 << 2),
            DiskGrowPartition = (DiskBase << 16) + (3 << 14) + (0x0034 << 2),
            DiskGetCacheInformation = (DiskBase << 16) + (1 << 14) + (0x0035 << 2),
            DiskSetCacheInformation = (DiskBase << 16) + (3 << 14) + (0x0036 << 2),
            DiskDeleteDriveLayout = (DiskBase << 16) + (3 << 14) + (0x0040 << 2),
            DiskFormatDrive = (DiskBase << 16) + (3 << 14) + (0x00F3 << 2),
            DiskSenseDevice = (DiskBase << 16) + (0x00F8 << 2),
            //Device Removal Control
            DiskCheckVerify = (DiskBase << 16) + (1 << 14) + (0x0200 << 2),
            DiskMediaRemoval = (DiskBase << 16) + (1 << 14) + (0x0201 << 2),
            DiskEjectMedia = (DiskBase << 16) + (1 << 14) + (0x0202 << 2),
            DiskLoadMedia = (DiskBase << 16) + (1 << 14) + (0x0203 << 2),
            //Device Reservation Contorl
            DiskReserve = (DiskBase << 16) + (1 << 14) + (0x0204 << 2),
            DiskRelease = (DiskBase << 16) + (1 << 14) + (0x0205 << 2),
            DiskFindNewDevices = (DiskBase << 16) + (1 << 14) + (0x0206 << 2),
            //Disk Device
            DiskGetMediaTypes = (DiskBase << 16) + (0x0300 << 2),

            //Changer Device Related
            ChangerBase = 0x00000030,
            ChangerGetParameters = (ChangerBase << 16) + (1 << 14) + (0x0000 << 2),
            ChangerGetStatus = (ChangerBase << 16) + (1 << 14) + (0x0001 << 2),
            ChangerGetProductData = (ChangerBase << 16) + (1 << 14) + (0x0002 << 2),
            ChangerSetAccess = (ChangerBase << 16) + (3 << 14) + (0x0004 << 2),
            ChangerGetElementStatus = (ChangerBase << 16) + (3 << 14) + (0x0005 << 2),
            ChangerInitializeElementStatus = (ChangerBase << 16) + (1 << 14) + (0x0006 << 2),
            ChangerSetPosition = (ChangerBase << 16) + (1 << 14) + (0x0007 << 2),
            ChangerExchangeMedium = (ChangerBase << 16) + (1 << 14) + (0x0008 << 2),
            ChangerMoveMedium = (ChangerBase << 16) + (1 << 14) + (0x0009 << 2),
            ChangerReinitializeTarget = (ChangerBase << 16) + (1 << 14) + (0x000A << 2),
            ChangerQueryVolumeTags = (ChangerBase << 16) + (3 << 14) + (0x000B << 2),

            //FSCTL (file system device 0x9)
            FsctlRequestOplockLevel1 = (9 << 16) + (0 << 2),
            FsctlRequestOplockLevel2 = (9 << 16) + (1 << 2),
            FsctlRequestBatchOplock = (9 << 16) + (2 << 2),
            FsctlOplockBreakAcknowledge = (9 << 16) + (3 << 2),
            FsctlOpBatchAckClosePending = (9 << 16) + (4 << 2),
            FsctlOplockBreakNotify = (9 << 16) + (5 << 2),
            FsctlLockVolume = (9 << 16) + (6 << 2),
            FsctlUnlockVolume = (9 << 16) + (7 << 2),
            FsctlDismountVolume = (9 << 16) + (8 << 2),
            FsctlIsVolumeMounted = (9 << 16) + (10 << 2),
            FsctlIsPathnameValid = (9 << 16) + (11 << 2),
            FsctlMarkVolumeDirty = (9 << 16) + (12 << 2),
            FsctlQueryRetrievalPointers = (9 << 16) + (14 << 2) + 3,
            FsctlGetCompression = (9 << 16) + (15 << 2),
            FsctlSetCompression = (9 << 16) + (3 << 14) + (16 << 2),
            FsctlMarkAsSystemHive = (9 << 16) + (19 << 2) + 3,
            FsctlOplockBreakAckNo2 = (9 << 16) + (20 << 2),
            FsctlInvalidateVolumes = (9 << 16) + (21 << 2),
            FsctlQueryFatBpb = (9 << 16) + (22 << 2),
            FsctlRequestFilterOplock = (9 << 16) + (23 << 2),
            FsctlFileSystemGetStatistics = (9 << 16) + (24 << 2),
            FsctlGetNtfsVolumeData = (9 << 16) + (25 << 2),
            FsctlGetNtfsFileRecord = (9 << 16) + (26 << 2),
            FsctlGetVolumeBitmap = (9 << 16) + (27 << 2) + 3,
            FsctlGetRetrievalPointers = (9 << 16) + (28 << 2) + 3,
            FsctlMoveFile = (9 << 16) + (29 << 2),
            FsctlIsVolumeDirty = (9 << 16) + (30 << 2),
            FsctlGetHfsInformation = (9 << 16) + (31 << 2),
            FsctlAllowExtendedDasdIo = (9 << 16) + (32 << 2) + 3,
            FsctlReadPropertyData = (9 << 16) + (33 << 2) + 3,
            FsctlWritePropertyData = (9 << 16) + (34 << 2) + 3,
            FsctlFindFilesBySid = (9 << 16) + (35 << 2) + 3,
            FsctlDumpPropertyData = (9 << 16) + (37 << 2) + 3,
            FsctlSetObjectId = (9 << 16) + (38 << 2),
            FsctlGetObjectId = (9 << 16) + (39 << 2),
            FsctlDeleteObjectId = (9 << 16) + (40 << 2),
            FsctlSetReparsePoint = (9 << 16) + (41 << 2),
            FsctlGetReparsePoint = (9 << 16) + (42 << 2),
            FsctlDeleteReparsePoint = (9 << 16) + (43 << 2),
            FsctlEnumUsnData = (9 << 16) + (44 << 2) + 3,
            FsctlSecurityIdCheck = (9 << 16) + (1 << 14) + (45 << 2) + 3,
            FsctlReadUsnJournal = (9 << 16) + (46 << 2) + 3,
            FsctlSetObjectIdExtended = (9 << 16) + (47 << 2),
            FsctlCreateOrGetObjectId = (9 << 16) + (48 << 2),
            FsctlSetSparse = (9 << 16) + (49 << 2),
            FsctlSetZeroData = (9 << 16) + (2 << 14) + (50 << 2),
            FsctlQueryAllocatedRanges = (9 << 16) + (1 << 14) + (51 << 2) + 3,
            FsctlEnableUpgrade = (9 << 16) + (2 << 14) + (52 << 2),
            FsctlSetEncryption = (9 << 16) + (53 << 2) + 3,
            FsctlEncryptionFsctlIo = (9 << 16) + (54 << 2) + 3,
            FsctlWriteRawEncrypted = (9 << 16) + (55 << 2) + 3,
            FsctlReadRawEncrypted = (9 << 16) + (56 << 2) + 3,
            FsctlCreateUsnJournal = (9 << 16) + (57 << 2) + 3,
            FsctlReadFileUsnData = (9 << 16) + (58 << 2) + 3,
            FsctlWriteUsnCloseRecord = (9 << 16) + (59 << 2) + 3,
            FsctlExtendVolume = (9 << 16) + (60 << 2),
            FsctlQueryUsnJournal = (9 << 16) + (61 << 2),
            FsctlDeleteUsnJournal = (9 << 16) + (62 << 2),
            FsctlMarkHandle = (9 << 16) + (63 << 2),
            FsctlSisCopyFile = (9 << 16) + (64 << 2),
            FsctlSisLinkFiles = (9 << 16) + (3 << 14) + (65 << 2),
            FsctlHsmMsg = (9 << 16) + (3 << 14) + (66 << 2),
            FsctlNssControl = (9 << 16) + (2 << 14) + (67 << 2),
            FsctlHsmData = (9 << 16) + (3 << 14) + (68 << 2) + 3,
            FsctlRecallFile = (9 << 16) + (69 << 2) + 3,
            FsctlNssRcontrol = (9 << 16) + (1 << 14) + (70 << 2),

            /* Video IOCTL codes: */
            VideoQuerySupportedBrightness = ((uint)EFileDevice.Video << 16) + (0x125 << 2),// METHOD_BUFFERED , FILE_ANY_ACCESS
            VideoQueryDisplayBrightness = ((uint)EFileDevice.Video << 16) + (0x126 << 2),// METHOD_BUFFERED , FILE_ANY_ACCESS
            VideoSetDisplayBrightness = ((uint)EFileDevice.Video << 16) + (0x127 << 2),// METHOD_BUFFERED , FILE_ANY_ACCESS

        }

        #endregion

        #region ==Structures==

        [StructLayout(LayoutKind.Sequential)]
        public class ScsiPassThrough
        {
            public UInt16 Length;
            public Byte ScsiStatus;
            public Byte PathId;//byte bus,
            public Byte TargetId;//Byte deviceId,
            public Byte Lun;
            public Byte CdbLength;
            public Byte SenseInfoLength;
            public Byte DataIn;
            public UInt32 DataTransferLength;
            public UInt32 TimeOutValue;
            /// <summary>
            /// IntPtr makes this field 4 or 8 bytes, so the structure size and the later offsets
            /// depend on whether the process runs as 32 or 64 bit.
            /// </summary>
            public IntPtr DataBufferOffset;
            public UInt32 SenseInfoOffset;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public Byte[] Cdb;

            public ScsiPassThrough(Byte target, Byte bus, Byte lun, Byte cdbLen, UInt32 dataTransferLength, IntPtr pBuffer)
            {
                // Length is the marshaled size of this header alone, including the 16-byte Cdb
                // array.
                Length = (ushort)Marshal.SizeOf(typeof(ScsiPassThrough));//(USHORT)sizeof(SCSI_PASS_THROUGH),
                ScsiStatus = 0;
                PathId = bus;
                TargetId = target;
                Lun = lun;
                CdbLength = cdbLen;
                // SenseInfoLength must match the 32-byte ucSenseBuf in the outer structure.
                SenseInfoLength = 32;
                // DataIn 1 means data flows from the device to the host.
                DataIn = 1;//read
                DataTransferLength = dataTransferLength;
                // TimeOutValue is in seconds for SCSI pass-through.
                TimeOutValue = 200;
                // DataBufferOffset holds a pointer to the data buffer, not an offset, which is the
                // direct pass-through form; the pointed-to memory must stay pinned for the whole
                // call.
                DataBufferOffset = pBuffer;
                // The offset is taken from ScsiPassThroughWithBuffers, not this class, because the
                // sense buffer lives in the outer structure; this only holds while spt is its
                // first field.
                SenseInfoOffset = (UInt32)(int)Marshal.OffsetOf(typeof(ScsiPassThroughWithBuffers), "ucSenseBuf");
                Cdb = new Byte[16];
            }
        }
        /// <summary>
        /// Header followed by a 32-byte sense buffer, laid out in one block so that SenseInfoOffset
        /// can point into the same buffer passed to the driver.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class ScsiPassThroughWithBuffers
        {
            public ScsiPassThrough spt;
            /// <summary>
            /// Filler pads the header so the sense buffer that follows stays aligned.
            /// </summary>
            public UInt32 Filler;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public Byte[] ucSenseBuf;

            public ScsiPassThroughWithBuffers(Byte target, Byte bus, Byte lun, Byte cdbLen, UInt32 dataTransferLength, IntPtr pBuffer)
            {
                spt = new ScsiPassThrough(target, bus, lun, cdbLen, dataTransferLength, pBuffer);
                Filler = 0;
                ucSenseBuf = new Byte[32];
            }
        }
        #endregion

        #region Operator

        public string sTargetDrive = "";

        public string sSerialNumber = "";

        public string sModelName = "";

        public string sFirmwareRev = "";
        #endregion

        #region Constructor & Destructor

        public HardDiskDrive()
        {
        }

        /// <summary>
        /// sTarget is passed unchanged to CreateFile, so it has to be a device path that CreateFile
        /// accepts.
        /// </summary>
        public HardDiskDrive(string sTarget)
        {
            sTargetDrive = sTarget;
        }

        /// <summary>
        /// Closes the handle only if InitDevice left one open; after a successful InitDevice it is
        /// already null.
        /// </summary>
        public void Dispose()
        {
            if (safeHandle != null)
            {
                safeHandle.Close();
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Opens sTargetDrive, sends a SCSI INQUIRY, sets iInterFaceType and the model name, and
        /// returns NO_ERROR_OCCURED, DEVICE_NOT_FOUND or IDENTIFY_FAIL. The device is not left open
        /// afterwards.
        /// </summary>
        public virtual unsafe int InitDevice()
        {
            //iInterFaceType : Not Supported
            iInterFaceType = NOT_SUPPORTED_DRIVE;
            int result = NO_ERROR_OCCURED;
            //
            FileAccess iAccess = FileAccess.ReadWrite;
            FileShare iShare = FileShare.ReadWrite;

            //Open device
            safeHandle = CreateFile(sTargetDrive, iAccess, iShare, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero);

            if (safeHandle.IsInvalid)
            {
                // The extern declares SetLastError = true, yet calling GetLastError through
                // P/Invoke may not return the value set by CreateFile; Marshal.GetLastWin32Error
                // is the documented route.
                uiLastErrorCode = GetLastError();
                result = DEVICE_NOT_FOUND;
            }

            //
            if (result == NO_ERROR_OCCURED)
            {
                //Create Buffer for Inquiry Data
                Byte[] bInqData = new Byte[128];

                // bInqData stays pinned only inside this block; the driver writes the 128 inquiry
                // bytes to pData during DeviceIoControl, so the address must not be used after the
                // block ends.
                fixed (Byte* pData = &bInqData[0])
                {
                    //Intptr conversion of bInqData
                    IntPtr pdata = (IntPtr)pData;

                    //Create data buffer for issuing 16 bytes cdb to the device as IOCTL_SCSI_PASS_THROUGH
                    ScsiPassThroughWithBuffers SPTWB = new ScsiPassThroughWithBuffers(0, 0, 0, 16, 128, pdata);
                    SPTWB.spt.Cdb[0] = 0x12;//INQUIRY
                    // Byte 4 of an INQUIRY CDB is the allocation length; it matches the 128-byte
                    // buffer and the 128 passed as DataTransferLength, so all three must change
                    // together.
                    SPTWB.spt.Cdb[4] = 128;//Allocation length

                    // The size covers the header, Filler and the 32-byte sense buffer, so the same
                    // value is valid for both input and output lengths.
                    uint uiBufferSize = (uint)Marshal.SizeOf(SPTWB);
                    uint uiCBRet = 0;
                    NativeOverlapped NOverlapped = new NativeOverlapped();
                    // The same SPTWB object is both input and output buffer, so the marshaler
                    // copies the header out and back; the inquiry bytes themselves go straight
                    // into bInqData through DataBufferOffset, which is why the call must stay
                    // inside the fixed block.
                    bool isok = DeviceIoControl(safeHandle, EIOControlCode.SCSIBasePassThroughDirect_QUARERIX,
                        SPTWB, uiBufferSize,
                        SPTWB, uiBufferSize,
                        ref uiCBRet,
                        ref NOverlapped);

                    //!!!!!!!!!!!!! Attention !!!!!!!!!!!!!!
                    //LastError could be 0 even if this API has failed. Don't overly depend on GetLastError().
                    if (!isok)
                    {
                        uiLastErrorCode = GetLastError();
                        result = IDENTIFY_FAIL;
                    }
                    else
                    {
                        // When bytes 36 to 38 of the inquiry data are all zero, the drive is taken
                        // as IDE; any nonzero byte there makes it SCSI. A short reply leaves those
                        // bytes at their initial zero, which also reads as IDE.
                        if (bInqData[36] == 0x00 && bInqData[37] == 0x00 && bInqData[38] == 0x00)
                        {
                            iInterFaceType = IDE_DRIVE;
                        }
                        else
                        {
                            iInterFaceType = SCSI_DRIVE;
                        }
                        //Buffered Inquiry Data
                        bInqBuffer = bInqData;
                        // SetInquiryData reads bInqBuffer, so the assignment above must come
                        // first.
                        SetInquiryData();
                    }

                }
                // The handle is closed on both the success and IDENTIFY_FAIL paths and then set to
                // null, so Dispose does not close it again. If CreateFile failed, the invalid
                // handle is left in safeHandle for Dispose.
                safeHandle.Close();
                safeHandle = null;
            }
            return result;
        }


        /// <summary>
        /// Reads uiNumOfSector 512-byte sectors from ulLBA into byBuffer with a SCSI READ(16)
        /// through the same pass-through as InitDevice. Returns NO_ERROR_OCCURED,
        /// DEVICE_NOT_FOUND or READ_HARD_ERROR.
        /// </summary>
        public virtual unsafe int cmdRead(ulong ulLBA, uint uiNumOfSector, ref byte[] byBuffer)
        {
            int result = NO_ERROR_OCCURED;
            uint uiLength = uiNumOfSector * 512;
            if (byBuffer == null || byBuffer.Length < uiLength)
            {
                byBuffer = new byte[uiLength];
            }

            SafeFileHandle handle = CreateFile(sTargetDrive, FileAccess.ReadWrite, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero);
            if (handle.IsInvalid)
            {
                uiLastErrorCode = GetLastError();
                return DEVICE_NOT_FOUND;
            }

            fixed (Byte* pData = &byBuffer[0])
            {
                ScsiPassThroughWithBuffers SPTWB = new ScsiPassThroughWithBuffers(0, 0, 0, 16, uiLength, (IntPtr)pData);
                SPTWB.spt.Cdb[0] = 0x88;//READ(16)
                for (int i = 0; i < 8; i++)
                {
                    SPTWB.spt.Cdb[2 + i] = (Byte)(ulLBA >> (56 - 8 * i));
                }
                for (int i = 0; i < 4; i++)
                {
                    SPTWB.spt.Cdb[10 + i] = (Byte)(uiNumOfSector >> (24 - 8 * i));
                }

                uint uiBufferSize = (uint)Marshal.SizeOf(SPTWB);
                uint uiCBRet = 0;
                NativeOverlapped NOverlapped = new NativeOverlapped();
                bool isok = DeviceIoControl(handle, EIOControlCode.SCSIBasePassThroughDirect_QUARERIX,
                    SPTWB, uiBufferSize,
                    SPTWB, uiBufferSize,
                    ref uiCBRet,
                    ref NOverlapped);
                if (!isok || SPTWB.spt.ScsiStatus != 0)
                {
                    uiLastErrorCode = GetLastError();
                    result = READ_HARD_ERROR;
                }
            }
            handle.Close();
            return result;
        }

        //ASCII Type
        public string GetASCIIStr(Byte[] buffer, int st, int ed)
        {
            // Converts buffer[st] through buffer[ed] inclusive into text, replacing each byte
            // outside printable ASCII 0x20 to 0x7E with '.'. For example, st 8 and ed 31 gives 24
            // characters. Indexes outside the buffer throw.
            int i;
            string str = "";
            //
            for (i = st; i <= ed; i++)
            {
                //
                if (buffer[i] >= 0x20 && buffer[i] <= 0x7e)
                {
                    str += Convert.ToChar(buffer[i]);
                }
                else
                {
                    str += ".";
                }
            }
            return str;
        }


        /// <summary>
        /// Reads bytes 8 to 31 as one string, so vendor and product come out joined with no
        /// separator between them. Trim then removes only spaces and whitespace at the ends, not
        /// the '.' substitutes. This needs bInqBuffer to be set first.
        /// </summary>
        public void SetInquiryData()
        {
            //8-15 vendor, 16-31 product
            string strModelName = GetASCIIStr(bInqBuffer, 08, 31);
            sModelName = strModelName.Trim();
        }
        #endregion
    }//end hdt
}
