/*
 * Runs one drive test step that reads the drive's mutual-authentication security status and, when
 * the drive reports a locked state, tries to unlock it. CheckSecurityStatus drives the flow:
 * GetSecurityStatus parses the status reply into stSecurityStatus and sets uiResultStatus, then
 * Authenticate chains InitiateAKE, HDDAuthenticate, HostAuthenticate and MaUnLock, or falls back
 * to a three-step FT challenge when InitiateAKE fails. HDDAuthenticate derives the session key and
 * sequence number that the lock, unlock, locking and unenroll commands read from shared fields,
 * and each of those commands advances the sequence number on success. Every command packet is kept
 * in a field so SaveBinaryLog can write them in a fixed order that DecodeBinFile reads back.
 * Packet encryption and hashing go through a native library, reached through pinned pointers.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// This class implements test sequence of AuthenticationSecurity
	/// </summary>
	public sealed class AuthenticationSecurity : ATABrilanixTests
	{
		/// <summary>L1 error codes of this step.</summary>
		private static class E_MESSAGE
		{
			/// <summary>
			/// CheckSecurityStatus records this code when uiResultStatus ends at 4, and E_896 when
			/// it ends at 1, 2 or 3; if an L1 code is already set, the new one is added to the list
			/// instead of replacing it.
			/// </summary>
			public const ushort E_790 = 790;	// still locked
			public const ushort E_896 = 896;	// status command failed
		}

		/// <summary>Test stop flag: the step may pass on a retry.</summary>
		private enum TFLGMZ : byte
		{
			/// <summary>
			/// CheckSecurityStatus sets this flag for both the E_790 and the E_896 outcomes.
			/// </summary>
			PASS_POSSIBLE = 0x10,
		}

		/// <summary>Error register bit set when the drive reports a device fault.</summary>
		private enum MASTER_SLAVE_RSTS : uint
		{
			/// <summary>
			/// After a failed status command, GetSecurityStatus masks the ReadFTRegister value with
			/// this bit. If the bit is set, the result status becomes 0x8000 and
			/// CheckSecurityStatus writes no text log.
			/// </summary>
			DF = 0x20,
		}

		/// <summary>Binary log code of this step (the BLB viewer's AUTHENTICATE_SECURITY).</summary>
		private enum BINARY_LOG_MA_SECURITY : uint
		{
			/// <summary>
			/// Passed to both SaveLogHeader and SaveLogHeaderUpDate, so the rewritten header keeps
			/// the same code.
			/// </summary>
			ORIGINAL = 0xF0FA,
		}

		/// <summary>Binary log revisions: R2 adds the command list, R3 the command buffers.</summary>
		private enum BIN_LOG_REVISION : uint
		{
			R2 = 2,
			/// <summary>
			/// SaveBinaryLog always writes R3. DecodeBinFile reads the nine extra command buffers
			/// only for R3 or later and the command list only for R2 or later, so an older log
			/// yields just the status buffer.
			/// </summary>
			R3 = 3,
		}

		#region define

		// 1byte
		private const byte DEC							= 0x00;
		/// <summary>
		/// Flag values for AES. With ENC, AES keeps its output in bTempEncrypt; with any other
		/// value it keeps the input array.
		/// </summary>
		private const byte ENC							= 0x01;
		
		//Enrollement Status
		private const byte STATE_ENR_UNENR_POW_DOWN	    = 0x00; // Unenrolled
		private const byte STATE_ENR_UNENR		      	= 0x01; // Unenrolled
		private const byte STATE_ENR_ENR_POW_DOWN	    = 0x02; // Enrolled
		private const byte STATE_ENR_ENR				= 0x03; // Enrolled

		//Atuential Status
		private const byte STATE_AU_DISABLE				= 0x00;	//Disable
		/// <summary>
		/// bAuthState starts at STATE_AU_UnAuthenticated and is written into the Enroll packet at
		/// offset 10.
		/// </summary>
		private const byte STATE_AU_UnAuthenticated		= 0x01; //UnAuthenticated
		private const byte STATE_AU_AKE_Initiated		= 0x02; //AKE Initiated
		private const byte STATE_AU_HDDAuthenticated	= 0x03; //HDD Authenticated
		private const byte STATE_AU_HostAuthenticated_Done = 0x04; //Host Authenticated Done

		//Lock Status
		private const byte STATE_UNENROLLED_POWERDOWN		    = 0x00;	//Unenrolled
		/// <summary>
		/// For protocols other than 1, GetSecurityStatus maps locking states 0x00, 0x01 and 0x03 to
		/// result 0x8001 and every other state to 4. Authenticate then runs the AKE only for 0x04
		/// and 0x05.
		/// </summary>
		private const byte STATE_UNENROLLED_UNLOCKED      		= 0x01; //Unenrolled(1)
		private const byte STATE_LOCKINGDISABLED_POWERDOWN  	= 0x02; //Locking Disabled to hit; Poweroff is on, and the input is waited
		private const byte STATE_LOCKINGDISABLED_UNLOCKED   	= 0x03; //Locking Disabled
		private const byte STATE_LOCKINGENABLED_POWERDOWN   	= 0x04; //Locking Enabled to hit; Poweroff is on, and the input is waited
		/// <summary>
		/// When the protocol low byte is 1, this is the only state GetSecurityStatus reports as
		/// still locked (result 4).
		/// </summary>
		private const byte STATE_LOCKINGENABLED_LOCKED			= 0x05; //Locking Enabled to hit; it's Locked
		private const byte STATE_LOCKINGENABLED_UNLOCKED		= 0x06; //Lokking Enabled to hit; Timeout after Poweroff is on and the input is waited for			

		//Enrollment Status
		private const byte STATE_ENROLLED_LOKINGDISABLED_POWERDOWN	= 0x02; //Enrolled to hit;  Locking Disabled to hit; Poweroff is on, and the input is waited
		/// <summary>
		/// These constants share values with the lock states above. GetSecurityStatusLog uses this
		/// set for protocol 1 and the other set for other protocols, and Authenticate takes 0x04
		/// from this set as its second locked state.
		/// </summary>
		private const byte STATE_ENROLLED_LOKINGDISABLED_UNLOCKED  	= 0x03; //Enrolled to hit;  Locking Disabled
		private const byte STATE_ENROLLED_LOKINGENABLED_POWERDOWN   = 0x04; //Enrolled to hit;  Locking Enabled to hit; Poweroff is on, and the input is waited
		private const byte STATE_ENROLLED_LOKINGENABLED_LOCKED		= 0x05; //Enrolled to hit;  Locking Enabled to hit; it's Locked
		private const byte STATE_ENROLLED_LOKINGENABLED_UNLOCKED	= 0x06; //Enrolled to hit;  Lokking Enabled to hit; Timeout after Poweroff is on and the input is waited for



		//Eanble/Disable Status
		private const byte LOCKING_SIMPLE = 0x01;
		private const byte LOCKING_MULTIMODE = 0x02;
		private const byte BULK_ENCRYPTION = 0x03;
		private const byte LOCKING_BULK_ENCRYPTION = 0x04;

		//Command Restriction 4byte
		private const uint MAX_COM_RE_AUTHENTICATE = 0xffffffff;


		//Key Type 5byte
		private const ushort KEY_TYPE_MANA = 0x0101;
		private const ushort KEY_TYPE_USER = 0x0201;

		/// <summary>
		/// Enroll and UnEnroll write these bytes as the management key's type and identifier.
		/// InitiateAKE sends bKeyType and bKeyIdentifier, which default to these values.
		/// </summary>
		private const byte bMnKeyType = 0x01;
		private const byte bMnKeyIdentifier = 0x01;
		private const byte bUsKeyType = 0x02;
		private const byte bUsKeyIdentifier = 0x01;

		//Authenticate 16byte
		private const ushort NONCE_SIZE = 16;
		/// <summary>
		/// Every key, nonce and FT value is one 16-byte AES block. GetHash passes SIZE_KEY as the
		/// HMAC key length whatever array it receives, so each key array must hold at least 16
		/// bytes.
		/// </summary>
		private const byte SIZE_KEY					= 16;
		private const byte SIZE_NHOST				= 16;
		private const byte SIZE_NHDD				= 16;
		private const byte SIZE_FHDD				= 16;
		private const byte SIZE_FHOST				= 16;
		/// <summary>
		/// Host IDs and sequence numbers take 4 bytes; sequence numbers are written with
		/// BitConverter.GetBytes of a uint.
		/// </summary>
		private const byte SIZE_HOSTID				= 4;
		private const byte SIZE_SEQNUM				= 4;

		//## Enroll Start ##//
		//byte
        private const byte IDX_ENR_PROTOCOL_VERSION = 0;
        /// <summary>
        /// These are offsets into the 512-byte Enroll packet. Enroll writes most fields at literal
        /// offsets equal to these values (8, 10, 12, 18, 22, 23, 44, 45), so changing a constant
        /// does not move those fields.
        /// </summary>
        private const byte IDX_ENR_DATA_LENGTH = 0x02;
        private const byte IDX_ENR_SECURITY_PROFILE = 0x04;
        private const byte IDX_ENR_ENROLLMENT_FLAG = 0x08;
        private const byte IDX_ENR_AUTHENTICATEION = 0x0A;
        private const byte IDX_ENR_LOCKING_FLAG = 0x0C;
        private const byte IDX_ENR_OTHER_FLAG = 0x0E;
		private const byte IDX_ENR_MAX_COM_RE_AU	= 0x12;
		private const byte IDX_ENR_KEY_TYPE_MANA	= 0x16;
		private const byte IDX_ENR_KEY_IDENT_MANA	= 0x17;
		private const byte IDX_ENR_MANA_KEY			= 0x18;
		private const byte IDX_ENR_MANA_KEY_HOSTID	= 0x28;
		private const byte IDX_ENR_KEY_TYPE_USER	= 0x2C;
		private const byte IDX_ENR_KEY_IDENT_USER	= 0x2D;
		private const byte IDX_ENR_USER_KEY			= 0x2E;
		private const byte IDX_ENR_USER_KEY_HOSTID	= 0x3E;
        /// <summary>
        /// The digest covers every byte before its own field: 82 bytes are hashed and the 32-byte
        /// digest goes to 82..113. The packet therefore ends at 114, which is the data length 0x6E
        /// (110) plus the 4 leading version and length bytes.
        /// </summary>
        private const byte IDX_ENR_HMAC_FIELDS = 0x52;
		private const byte SIZE_ENR_HMAC_FIELDS		= 32;
		private const byte SIZE_ENR_HMAC_TARGET		= 82;	// IDX_ENR_HMAC_FIELDS
		//## Enroll End ##//

		
		//## UnEnroll Start ##//
		const byte IDX_UNENR_PROTOCOL_VERSION = 0x00;
		const byte IDX_UNENR_DATA_LENGTH = 0x02;
		const byte IDX_UNENR_SECURITY_PROFILE = 0x04;
		const byte IDX_UNENR_SEQ_NUM = 0x06;

		/// <summary>
		/// The ASCII request text starts at 0x0A. "UNENROLL_REQUEST" is 16 characters, filling
		/// 0x0A..0x19 up to the key type at 0x1A.
		/// </summary>
		const byte IDX_UNENR_ASCII = 0x0A;
		const byte IDX_UNENR_MANA_KEY_TYPE = 0x1A;
		const byte IDX_UNENR_MANA_KEY_ID = 0x1B;
		const byte IDX_UNENR_MANA_HOSTID = 0x1C;

		/// <summary>
		/// The encrypted region starts at offset 4, so the security profile (4-5), the sequence
		/// number (6-9), the request text, the key type and identifier, and the host ID (28-31) all
		/// lie inside the 32 encrypted bytes 4..35.
		/// </summary>
		const byte IDX_UNENR_ENC_FIELDS		= 0x04;
		const byte IDX_UNENR_HMAC_FIELDS	= 0x24;	// IDX_UNENR_ENC_FIELDS + SIZE_UNENR_ENC_FIELDS
		const byte SIZE_UNENR_ENC_FIELDS	= 32;
		const byte SIZE_UNENR_HMAC_FIELDS	= 32;
		const byte SIZE_UNENR_HMAC_TARGET	= 36;	// IDX_UNENR_HMAC_FIELDS
		//## UnEnroll End ##//		

		//## SecurityStatus Start ##//
		const byte IDIDX_SECSTS_PROTOCOL_VERSION_L = 0x00;
		const byte IDIDX_SECSTS_PROTOCOL_VERSION_H = 0x01;
        const byte IDX_SECSTS_SECURITYPROFILE = 0x02;
        const byte IDX_SECSTS_ENROLLMENT_STATE = 0x04;
        const byte IDX_SECSTS_AUTHENTICATION_STATE = 0x05;
        const byte IDX_SECSTS_LOCKING_STATE = 0x06;

		const byte IDX_SECSTS_NUM_OF_FAILED = 0x08;
		const byte IDX_SECSTS_EXTENED_STATUS_LENGTH = 0x0A;
		/// <summary>
		/// The encrypted status block is 64 bytes at 0x0C..0x4B, and its HMAC follows at 0x4C (0x0C
		/// + 64). OperateSecurityStatusBuffer decrypts the block with the session key.
		/// </summary>
		const byte IDX_SECSTS_ENC_FIELDS			= 0x0C;
		const byte IDX_SECSTS_HMAC_FIELDS			= 0x4C;
		const byte SIZE_SECSTS_ENC_FIELDS	= 64;
		const byte SIZE_SECSTS_HMAC_FIELDS	= 32;

		/// <summary>
		/// When the protocol low byte is 1, the reply carries the locking and authentication states
		/// at these offsets instead of at 6 and 5.
		/// </summary>
		const byte IDX_SECSTS_LOCKING_STATE_EVVENIA = 0xA;
		const byte IDX_SECSTS_AUTHENTICATION_STATE_EVVENIA = 0xB;

		//## SecurityStatus End ##//

		//## InitiateAKE Start ##//
		// Out Data
		const byte IDX_INIAKE_PROTOCOLVERSION = 0x00;
		/// <summary>
		/// InitiateAKE request layout: version 0-1, key type 2, key identifier 3, nonce size 6,
		/// reserved 7, host nonce 8..23.
		/// </summary>
		const byte IDX_INIAKE_KEY_TYPE = 0x02;
		const byte IDX_INIAKE_KEY_IDENT	= 0x03;
		const byte IDX_INIAKE_NONCE_SIZE = 0x06;
		const byte IDX_INIAKE_NHOST = 0x08;
		//## InitiateAKE End ##//
		

		//## HDDAuthenticate Start ##//
		// In Data
		const byte IDX_HDDAKE_DATA_LENGTH		= 0x02;
		/// <summary>
		/// These offsets hold plaintext only after DivideHDDAuthenticateBuffer decrypts 64 bytes at
		/// 0x04..0x43 back into the buffer: NHDD at 0x04, NHOST at 0x14, host ID at 0x24..0x27,
		/// FHDD at 0x28..0x37.
		/// </summary>
		const byte IDX_HDDAKE_NHDD				= 0x04;
		const byte IDX_HDDAKE_NHOST				= 0x14;
		const byte IDX_HDDAKE_HOSTID			= 0x24;
		const byte IDX_HDDAKE_FHDD				= 0x28;
		const byte IDX_HDDAKE_ENC_FIELDS		= 0x04;
		const byte IDX_HDDAKE_HMAC_FIELDS		= 0x44;	// IDX_HDDAKE_ENC_FIELDS + SIZE_HDDAKE_ENC_FIELDS
		const byte SIZE_HDDAKE_ENC_FIELDS		= 64;
		const byte SIZE_HDDAKE_HMAC_FIELDS		= 32;
		const byte SIZE_HDDAKE_HMAC_TARGET		= 68;	// IDX_HDDAKE_HMAC_FIELDS
		//## HDDAuthenticate End ##//
		
		//## HostAuthenticate Start ##//
		// Out Data
		const byte IDX_HOSTAKE_DATA_LENGTH		= 0x02;
		/// <summary>
		/// HostAuthenticate layout: NHOST at 0x04, NHDD at 0x14, FHOST at 0x24..0x33. The plaintext
		/// exactly fills the 48 encrypted bytes before the HMAC at 0x34.
		/// </summary>
		const byte IDX_HOSTAKE_NHOST			= 0x04;
		const byte IDX_HOSTAKE_NHDD				= 0x14;
		const byte IDX_HOSTAKE_FHOST			= 0x24;
		const byte IDX_HOSTAKE_ENC_FIELDS		= 0x04;
		const byte IDX_HOSTAKE_HMAC_FIELDS		= 0x34;	// IDX_HOSTAKE_ENC_FIELDS + SIZE_HOSTAKE_ENC_FIELDS
		const byte SIZE_HOSTAKE_ENC_FIELDS		= 48;
		const byte SIZE_HOSTAKE_HMAC_FIELDS		= 32;
		const byte SIZE_HOSTAKE_HMAC_TARGET		= 52;	// IDX_HOSTAKE_HMAC_FIELDS
		//## HostAuthenticate End ##//

		//## ULock/Lock Start ##//
		const byte IDX_ULED_DATA_LENGTH		= 0x02;
		/// <summary>
		/// Shared layout of the lock, unlock, enable-locking and disable-locking packets: sequence
		/// number at 4..7, ASCII request from 8, key type at 24 and identifier at 25. The 32 bytes
		/// 4..35 are encrypted, and the HMAC at 36..67 covers bytes 0..35.
		/// </summary>
		const byte IDX_ULED_SEQ_NUM			= 0x04;
		
		const byte IDX_ULED_ASCII			= 0x08;
		const byte IDX_ULED_KEY_TYPE		= 0x18;
		const byte IDX_ULED_KEY_IDENT		= 0x19;

		const byte IDX_ULED_ENC_FIELDS		=0x04;
		const byte IDX_ULED_HMAC_FIELDS		= 0x24;	// IDX_ULED_ENC_FIELDS + SIZE_ULED_ENC_FIELDS
		const byte SIZE_ULED_ENC_FIELDS		= 32;
		const byte SIZE_ULED_HMAC_FIELDS	= 32;
		const byte SIZE_ULED_HMAC_TARGET	= 36;		

		//## ULock/Lock End ##//


        
       //Challenge Levels
        const byte L2_HOST_WRITE = 0x01;
        const byte L2_STB_READ = 0x02;
        const byte L2_STB_WRITE = 0x03;
        const byte CHANGE_HOSTID = 0x04;
        /// <summary>
        /// Authenticate passes only L2_HOST_WRITE or L1_HOST_WRITE. Host_WRITE, STB_READ and
        /// STB_WRITE compare against L2_HOST_WRITE alone and treat any other value as level 1.
        /// </summary>
        const byte L1_HOST_WRITE = 0x11;
        const byte L1_STB_READ = 0x12;
        const byte L1_STB_WRITE = 0x13;

        const byte WRITE_CONF = 0x20;

		private static byte AKE_SUBCMD_SIZE = 4;
		/// <summary>
		/// Static fields initialize in textual order, so this reads the 4 already stored in
		/// AKE_SUBCMD_SIZE; swapping the two lines would make it 0. Host_WRITE places the STB
		/// random bytes at this offset.
		/// </summary>
		private static int AKE_STBWRITE_STB_RANDOM = AKE_SUBCMD_SIZE;
		#endregion

		#region Native AES/SHA functions

		/// <summary>
		/// Each entry point takes raw pointers. The wrappers at the end of the class pin the
		/// managed arrays with fixed so the pointers stay valid for the call.
		/// </summary>
		[DllImport("AESDLL.dll", EntryPoint = "SHA_exec", SetLastError = true)]
		private static extern unsafe void SHA_exec(byte* text, int text_len, byte* hash);

		[DllImport("AESDLL.dll", EntryPoint = "HMAC_exec", SetLastError = true)]
		private static extern unsafe void HMAC_exec(byte* text, int text_len, byte* key, int key_len, byte* digest);

		/// <summary>
		/// flg selects ENC (1) or DEC (0). sec_len is a ushort, so AES narrows its int length
		/// before the call.
		/// </summary>
		[DllImport("AESDLL.dll", EntryPoint = "AES_CBC", SetLastError = true)]
		private static extern unsafe void AES_CBC(int flg, byte* sec_adr, ushort sec_len, byte* key, byte* bpOut);

		#endregion

		#region Member variable

		
		/// <summary>
		/// Both key files are looked up beside the executable. SetManagementKeyFromBin and
		/// SetManagementKeyFromText return false without reading when their file is absent.
		/// </summary>
		private string sMnKeyBinPath = Application.StartupPath + @"\" + "mktbl.bin";
		private string sMnKeyTxtPath = Application.StartupPath + @"\" + "password.txt";
		//byte
		// Enroll Data

// TEXT TAG - ADVANCE_SECURITY_FTD_E_200.pdf 
		private byte bEnrollState;
		/// <summary>
		/// Enroll writes bEnrollState, bAuthState and bLockState at offsets 8, 10 and 12.
		/// bEnrollState has no initializer, so it is 0.
		/// </summary>
		private byte bAuthState				= STATE_AU_UnAuthenticated;
		private byte bLockState				= 0x02;
		/// <summary>
		/// The four bMaxCom bytes fill Enroll offsets 18..21; together they are 0xFFFFFFFF, the
		/// same value as MAX_COM_RE_AUTHENTICATE.
		/// </summary>
		private byte bMaxCom1				= 0xFF;
		private byte bMaxCom2				= 0xFF;
		private byte bMaxCom3				= 0xFF;
		private byte bMaxCom4				= 0xFF;
		// AKE 16Byte List
		byte[] bFhost = new byte[] {
			0x11,0x11,0x11,0x11,
			0x11,0x11,0x11,0x11,
			0x11,0x11,0x11,0x11,
			0x11,0x11,0x11,0x11
		};
		/// <summary>
		/// bFhost above is sent in HostAuthenticate and XORed with FHDD to form the session key.
		/// This array is the host nonce InitiateAKE sends; HostAuthenticate echoes the NHOST from
		/// the drive's reply instead.
		/// </summary>
		byte[] bNhost = new byte[] {
			0x12,0x34,0x56,0x78,
			0x90,0xab,0xcd,0xef,
			0x12,0x34,0x56,0x78,
			0x90,0xab,0xcd,0xef
		};
		// Key placeholder
		byte[] bMnKey = new byte[] {
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00
		};
		// Key placeholder
		byte[] bUsKey = new byte[] {
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00
		};
		// Key placeholder
		byte[] bFTL1Key = new byte[] {
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00
		};
		// Key placeholder
		byte[] bFTL2Key = new byte[] {
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00,
			0x00,0x00,0x00,0x00		
		};

		/// <summary>
		/// bSeKey is replaced, not refilled, by DivideHDDAuthenticateBuffer and by the overloads
		/// taking a session key, so arrays handed out earlier by GetSessionKey keep the old key.
		/// </summary>
		byte[] bSeKey = new byte[SIZE_KEY];
		/// <summary>
		/// Host IDs placed in the Enroll packet for the management key and the user key.
		/// </summary>
		byte[] bMnHostID = new byte[] {0x0a,0x00,0x00,0x00};
		byte[] bUsHostID = new byte[] {0x14,0x00,0x00,0x00};

		/// <summary>
		/// Host_WRITE copies these eight bytes to offsets 4..11 of its packet.
		/// </summary>
		byte[] STBRNDNUM = new byte[]{0x00,0x11,0x22,0x33,0x44,0x55,0x66,0x77};

		/// <summary>
		/// Every AES call sets this field: to the output on encryption, or to the input array on
		/// decryption. GetEncryptData returns it.
		/// </summary>
		byte[] bTempEncrypt = new byte[0];

		// Security Status
		MASecurityStatusStruct stSecurityStatus = new MASecurityStatusStruct();
		/// <summary>
		/// Each buf_ field holds the last packet sent or received for its command and goes into the
		/// binary log. The builders therefore replace it with a new 512-byte array before filling
		/// it.
		/// </summary>
		byte[] buf_SecurityStatus = new byte[0x200];

		// Initiate AKE
		byte[] buf_InitiateAKE = new byte[0x200];

		// HDD Authenticate
		MAHDDAuthenticateStruct stHDDAuthenticate = new MAHDDAuthenticateStruct();
		byte[] buf_HDDAuthenticate = new byte[0x200];

		// Host Authenticate
		byte[] buf_HostAuthenticate = new byte[0x200];

		// Enroll/UnEnroll
		byte[] buf_Enroll = new byte[0x200];
		byte[] buf_UnEnroll = new byte[0x200];

		// Lock
		byte[] buf_lock = new byte[0x200];
		byte[] buf_Unlock = new byte[0x200];

		// Enable Locking/Disable Locking
		byte[] buf_EnableLocking = new byte[0x200];
		byte[] buf_DisableLocking = new byte[0x200];

		// SequenceNumber
		uint m_uiSequenceNumber = 0;

		// Setting difault variable
		byte bKeyType = bMnKeyType;
		/// <summary>
		/// bKeyType and bKeyIdentifier default to the management key's values, so InitiateAKE asks
		/// to authenticate with the management key.
		/// </summary>
		byte bKeyIdentifier = bMnKeyIdentifier;
		
		/// <summary>
		/// Outcome code shared by GetSecurityStatus, Authenticate, CheckSecurityStatus and the
		/// binary log. 1, 2 and 3 mean the status command failed; 4 means still locked; 5 means
		/// unlocked or FT challenge done; 0x8000 means a device fault on the status command. 0x8001
		/// means protocol 1 not locked, or an unenrolled or locking-disabled state.
		/// </summary>
		uint uiResultStatus = 0;
		#endregion

		#region Properties

		/// <summary>
		/// These properties read the last parsed status reply, so they reflect the most recent
		/// GetSecurityStatus or GetSecurityStatusLog(true).
		/// </summary>
		public byte pLockingState
		{
			get{ return stSecurityStatus.bLockingState; }
		}
		public byte pAuthenticateState
		{
			get{ return stSecurityStatus.bAuthenticationState; }
		}
		public byte pEnrollmentState
		{
			get{ return stSecurityStatus.bEnrollementState; }
		}
		/// <summary>
		/// The host counter m_uiSequenceNumber works like this: GetSecurityStatus adds 1 after each
		/// successful status read, DivideHDDAuthenticateBuffer overwrites it from NHDD, and each
		/// successful lock, unlock, enable, disable or unenroll adds 1. pSequenceNumber_kari is the
		/// value OperateSecurityStatusBuffer decrypts from the status reply.
		/// </summary>
		public uint pSequenceNumber
		{
			get{ return m_uiSequenceNumber; }
		}
		public uint pSequenceNumber_kari
		{
			get{ return stSecurityStatus.uiSequenceNumber; }
		}
		
		/// <summary>
		/// These getters return the field arrays themselves, not copies, so writing into one
		/// changes what later commands or the log use. The NHDD, NHOST, host ID and FHDD arrays
		/// belong to stHDDAuthenticate, which HDDAuthenticate reinitializes.
		/// </summary>
		public byte[] GetEncryptData() { return bTempEncrypt; }
		public byte[] GetManagementeKey() { return bMnKey; }
		public byte[] GetSessionKey() { return bSeKey; }
		public byte[] GetNHDD() { return stHDDAuthenticate.bNhdd; }
		public byte[] GetNHOST() { return stHDDAuthenticate.bNhost; }
		public byte[] GetHOSTID() { return stHDDAuthenticate.bHostID; }
		public byte[] GetFHDD() { return stHDDAuthenticate.bFhdd; }
		public byte[] GetFHOST() { return bFhost; }
		public byte[] GetSecurityStatusBuffer(){ return buf_SecurityStatus; }
		public byte[] GetInitiateAKEBuffer(){ return buf_InitiateAKE; }
		public byte[] GetHDDAuthenticateBuffer(){ return buf_HDDAuthenticate; }
		public byte[] GetHOSTAuthenticateBuffer(){ return buf_HostAuthenticate; }
		public byte[] GetLockBuffer(){ return buf_lock; }
		public byte[] GetUnLockBuffer(){ return buf_Unlock; }
		public byte[] GetEnabelLockingBuffer(){ return buf_EnableLocking; }
		public byte[] GetDisabelLockingBuffer(){ return buf_DisableLocking; }
		public byte[] GetEnrollBuffer(){ return buf_Enroll; }
		public byte[] GetUnEnrollBuffer(){ return buf_UnEnroll; }

		#endregion
		
		#region Constructors
		/// <summary>
		/// The Default constructor
		/// </summary>
		public AuthenticationSecurity()
		{
		}
		
		/// <summary>
		/// The command list is stored by reference, so each command object built here appends to
		/// the caller's list, and SaveBinaryLog writes every entry in it.
		/// </summary>
		public AuthenticationSecurity(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
		{
			m_diTest	= diTest;
			m_ptAtaIO	= ptAtaIO;
			m_Hddinfo	= Hddinfo;
			
			SetVU48BitFlag(ref m_Hddinfo);

			InitParam();
			
			m_alCommandLIst = alCommandList;

			// Both structs are initialized so the properties and getters have arrays to return
			// before any command runs.
			stSecurityStatus.Initialize();
			stHDDAuthenticate.Initialize();

		}

		#endregion

		/// <summary>
		/// Stores the caller's array itself, so SetManagementKeyFromText later writes into that
		/// same array.
		/// </summary>
		public void SetManagementKey(byte[] bSetKey)
		{
			bMnKey = bSetKey;
		}

		/// <summary>
		/// The file is a sequence of 24-byte records: 8 serial bytes, then a 16-byte key. The first
		/// record whose serial matches ExtendRight(SerialNo, 8) byte by byte supplies the key.
		/// </summary>
		public bool SetManagementKeyFromBin()
		{
			bool blRet = false;
			if(!File.Exists(sMnKeyBinPath))	return blRet;
			using(FileStream file = new FileStream(sMnKeyBinPath, FileMode.Open, FileAccess.Read))
			{
				using(BinaryReader bread = new BinaryReader(file))
				{
					PartialString ps = new PartialString();

					int iSerialNoLen = 0x8;
					int iKeyLen = 0x10;
					byte[] buf_SerialNo = new byte[iSerialNoLen];
					char[] chSerialNo = new char[iSerialNoLen];
					byte[] buf_sKey = new byte[iKeyLen];
					bool bCompFlag = false;
					

					while(file.Position < file.Length)
					{
						bCompFlag = false;
						buf_SerialNo = bread.ReadBytes(iSerialNoLen);
						buf_sKey = bread.ReadBytes(iKeyLen);

						// Each serial character is cast to byte for the comparison, so only its
						// low 8 bits are compared.
						chSerialNo = ps.ExtendRight(m_Hddinfo.SerialNo,iSerialNoLen).ToCharArray();

						for(int i = 0; i < iSerialNoLen; i++)
						{
							if(buf_SerialNo[i] != (byte)chSerialNo[i])	
							{
								bCompFlag = true;
								break;
							}
						}
						// bCompFlag true means a mismatch. On a match the record's own key array
						// replaces bMnKey and the scan stops.
						if(!bCompFlag) 
						{
							bMnKey = buf_sKey;
							blRet = true;
							break;
						}
					}
					bread.Close();
					file.Close();
				}
			}
			return blRet;
		}

		/// <summary>
		/// Reads lines of the form serial,key. A line matches when its first field equals
		/// ExtendRight(SerialNo, 8) and its second field is exactly 16 characters; the low byte of
		/// each character is then written into bMnKey in place. A matching serial with a
		/// 15-character key is skipped, and the scan goes on to the next line.
		/// </summary>
		public bool SetManagementKeyFromText()
		{

			bool blRet = false;
			// You need to confirm if Data file exists
			if(!File.Exists(sMnKeyTxtPath))	return blRet;
			using(FileStream file = new FileStream(sMnKeyTxtPath, FileMode.Open, FileAccess.Read))
			{
				using(StreamReader sreader = new StreamReader(file, System.Text.Encoding.Default))
				{
					PartialString ps = new PartialString();

					int iSerialNoLen = 0x8;
					int iKeyLen = 0x10;
					string sLine = "";
					string[] sResult = new string[0];

					while (!sreader.EndOfStream)
					{
						sLine = sreader.ReadLine();

						sResult = sLine.Split(',');
						// Lines with fewer than two fields are skipped; fields after the key are
						// ignored.
						if(sResult.Length >= 2
							 && sResult[0] == ps.ExtendRight(m_Hddinfo.SerialNo,iSerialNoLen))
						{
							char[] chSerialNo = new char[iKeyLen];
							chSerialNo = sResult[1].ToCharArray();
							if(chSerialNo.Length == iKeyLen)
							{
								for(int i = 0; i < chSerialNo.Length; i++)
								{
									bMnKey[i] = (byte)chSerialNo[i];
								}
								blRet = true;
								break;
							}
						}
					}
				}
			}
			return blRet;
		}

		#region Exec Commands

		//-----------------------------------------------
		//	MA_GetSecurityStatus
		//-----------------------------------------------
		/// <summary>
		///	CheckSecurityStatus
		/// </summary>
		/// <param name="blMAFlag">
		///		Is this MA Disable execute flag.
		///		true = MA Disable is require execute
		///		false = MA Disable doesn't require.
		/// </param>
		/// <param name="strLog"></param>
		/// <returns></returns>
		public int CheckSecurityStatus(bool blMAFlag, ref StringBuilder strLog)
		{
			int iRet = 1;
			// GetSecurityStatus sets uiResultStatus as well as its return code, and the switch
			// below reads the status, not iRet.
			iRet = GetSecurityStatus();

            // Authentication is tried only for a successful reply whose protocol low byte is not 1
            // and whose status is not 0x8001, and only when the native library file exists.
            // Without the file, iRet becomes 1 but uiResultStatus stays at 4.
            if (iRet == 0 && stSecurityStatus.bProtocol_L != 0x01 && uiResultStatus != 0x8001)
			{
				string strPath = Application.StartupPath + @"\AESDLL.dll";
				
				if(File.Exists(strPath))
				{
					iRet = Authenticate(blMAFlag);
				}
				else
				{
					iRet = 1;
				}
			}


			// strLog is replaced with an empty builder, so a 0x8000 result hands back an empty
			// log.
			strLog = new StringBuilder();
			
			// Example: protocol 1 with locking state 0x05 gives status 4, no AKE, E_790 and a
			// return of 1. Protocol 2 with state 0x05 and a successful AKE and unlock gives status
			// 5 and TRSLT.OK.
			switch(uiResultStatus)
			{
				case(0):
				case(5):
					SetResultCode((int)NorteVex.Common.TRSLT.OK);
					break;

				case(4):
					if(GetL1ErrortCode() == 0)
						SetL1ErrortCode(E_MESSAGE.E_790);
					else
						AddL1ErrorCodeList(E_MESSAGE.E_790);
					SetTestStopFlag((byte)TFLGMZ.PASS_POSSIBLE);
					SetResultCode((int)NorteVex.Common.TRSLT.INTERROGATION);
					// Status 4 forces a return of 1 even when Authenticate returned 0, for example
					// for a locking state such as 0x06 that Authenticate does not act on.
					iRet = 1;
					break;

				// Status 1, 2 or 3 only comes from a failed status command, so iRet is already
				// nonzero here.
				case(1):
				case(2):
				case(3):
					if(GetL1ErrortCode() == 0)
						SetL1ErrortCode(E_MESSAGE.E_896);
					else
						AddL1ErrorCodeList(E_MESSAGE.E_896);
					SetTestStopFlag((byte)TFLGMZ.PASS_POSSIBLE);
					SetResultCode((int)NorteVex.Common.TRSLT.INTERROGATION);
					break;
				
				// Both 0x8000 and 0x8001 return 0 with result NG.
				case(0x8000):
				case(0x8001):
					iRet = 0;
					SetResultCode((int)NorteVex.Common.TRSLT.NG);
					break;
			}
			// The end time is stamped before logging so SaveBinaryLog records it. The text log is
			// built for every status except 0x8000.
			m_StepResult.TestEndTime = DateTime.Now;

		    if ( uiResultStatus != 0x8000 )
		    {
			    bool blFixErrMsgFlag = false;
			    strLog = GetSecurityStatusLog(blFixErrMsgFlag);
			    SetLogText(strLog);
		    }

		    // The binary log is saved on every path, including failures.
		    SaveBinaryLog();

			return iRet;
		}
		
		//-----------------------------------------------
		//	MA_GetSecurityStatus
		//-----------------------------------------------
		public int GetSecurityStatus()
		{
			int iRet = 1;
			// Each call builds a new command object, which records itself in the shared command
			// list.
			MA_GetSecurityStatus ma_GetSecurityStatus = new MA_GetSecurityStatus(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			iRet = ma_GetSecurityStatus.IssueCommand(m_ptAtaIO);
			
			
			// GET SECURITY STATUS、Initiate AKE、HDD Authenticate、Host Authenticate
			if(iRet == 0)
			{
				// A successful reply resets the parsed struct and adds 1 to the host sequence
				// counter before parsing.
				stSecurityStatus.Initialize();
				m_uiSequenceNumber++;

				//### MA_Security ###//
				buf_SecurityStatus = bCastBuffer(ma_GetSecurityStatus.uiBuffer);
				// bCastBuffer converts the command's uiBuffer into the bytes that replace
				// buf_SecurityStatus; the log and GetSecurityStatusLog read that field.
				GetMASecurityStatusBuffer();

				// Protocol low byte 1 uses the short layout: only locking state 0x05 counts as
				// locked (status 4), and every other state gives 0x8001.
				if(stSecurityStatus.bProtocol_L == 0x01)
				{
					if(stSecurityStatus.bLockingState == STATE_LOCKINGENABLED_LOCKED)
					{
						uiResultStatus = 4;
					}
					else
					{
						uiResultStatus = 0x8001;
					}
				} // protocol non supported.
				else
				if(stSecurityStatus.bLockingState == STATE_UNENROLLED_POWERDOWN ||
				   stSecurityStatus.bLockingState == STATE_UNENROLLED_UNLOCKED ||
				   stSecurityStatus.bLockingState == STATE_LOCKINGDISABLED_UNLOCKED)
				{
					uiResultStatus = 0x8001;
				}
				else
				{
					// The encrypted status block is decrypted only when the native library file
					// exists, but the status ends at 4 on both branches because it is set again
					// after the if.
					if(File.Exists(Application.StartupPath + @"\AESDLL.dll"))
					{
						OperateSecurityStatusBuffer();
					}
					else
					{
						uiResultStatus = 4;
					}
					uiResultStatus = 4;
				}
			}
			else if (iRet == 2)
			{
				uiResultStatus = 2;
			}
			//Command発行に失敗した場合、DUAL模様か？。
			else if(iRet == 1)
			{
				// For return code 1 the FT register is read: if its DF bit 0x20 is set the status
				// becomes 0x8000, otherwise 1. Return code 2 maps to 2, and any other nonzero code
				// maps to 3.
				if((ma_GetSecurityStatus.ReadFTRegister(ref m_ptAtaIO) & (uint)MASTER_SLAVE_RSTS.DF) == (uint)MASTER_SLAVE_RSTS.DF) // If DeviceFault occurred
				{
					uiResultStatus = 0x8000; //Security non supported
				}
				else
				{
					// End as CommandAv
					uiResultStatus = 1;
				}
			}
			else
			{
				uiResultStatus = 3;
			}

			return iRet;
		}
		/// <summary>
		/// Stores the builder itself as the step's error message text.
		/// </summary>
		public override void SetLogText(StringBuilder strLog)
		{
			m_strErrMsg = strLog;
		}
		//-----------------------------------------------
		//	MA_GetSecurityStatus_Buffer操作
		//-----------------------------------------------
		//## MA_SecurityStatus Buffer値操作 ##//
		public void OperateSecurityStatusBuffer()
		{

			// Copies the 64-byte encrypted block and the 32-byte HMAC out of the status reply. It
			// then decrypts the block with the current session key and reads three uints in
			// platform byte order: sequence number at 0, maximum command count at 4, current count
			// at 8.
			Array.Copy(buf_SecurityStatus, IDX_SECSTS_ENC_FIELDS, stSecurityStatus.EncryptedData, 0, SIZE_SECSTS_ENC_FIELDS);
			Array.Copy(buf_SecurityStatus, IDX_SECSTS_HMAC_FIELDS, stSecurityStatus.HashData, 0, SIZE_SECSTS_HMAC_FIELDS);

			byte[] bTemp = AES(DEC, stSecurityStatus.EncryptedData, 0, SIZE_SECSTS_ENC_FIELDS, bSeKey);

			stSecurityStatus.uiSequenceNumber = BitConverter.ToUInt32(bTemp, 0);
			stSecurityStatus.uiMaxNumOfComs = BitConverter.ToUInt32(bTemp, 0x04);
			stSecurityStatus.uiCurNumOfComs = BitConverter.ToUInt32(bTemp, 0x08);

		}

		/// <summary>
		/// Parses the plain header of buf_SecurityStatus. Protocol low byte 1 fills only the
		/// locking and authentication states, from 0x0A and 0x0B. Other protocols fill profile,
		/// enrollment, authentication and locking states, failed attempts and extended length.
		/// GetSecurityStatus reinitializes the struct before calling this, but
		/// GetSecurityStatusLog(true) does not.
		/// </summary>
		public void GetMASecurityStatusBuffer()
		{
			stSecurityStatus.bProtocol_L = buf_SecurityStatus[IDIDX_SECSTS_PROTOCOL_VERSION_L];
			stSecurityStatus.bProtocol_H = buf_SecurityStatus[IDIDX_SECSTS_PROTOCOL_VERSION_H];
			if(stSecurityStatus.bProtocol_L == 0x01)
			{
				stSecurityStatus.bLockingState = buf_SecurityStatus[IDX_SECSTS_LOCKING_STATE_EVVENIA];
				stSecurityStatus.bAuthenticationState = buf_SecurityStatus[IDX_SECSTS_AUTHENTICATION_STATE_EVVENIA];
			}
			else
			{
				stSecurityStatus.usSecurityProfile = BitConverter.ToUInt16(buf_SecurityStatus, IDX_SECSTS_SECURITYPROFILE);
				stSecurityStatus.bEnrollementState = buf_SecurityStatus[IDX_SECSTS_ENROLLMENT_STATE];
				stSecurityStatus.bAuthenticationState = buf_SecurityStatus[IDX_SECSTS_AUTHENTICATION_STATE];
				stSecurityStatus.bLockingState = buf_SecurityStatus[IDX_SECSTS_LOCKING_STATE];
				stSecurityStatus.usNumOfAuAttempts = BitConverter.ToUInt16(buf_SecurityStatus, IDX_SECSTS_NUM_OF_FAILED);
				stSecurityStatus.usExtendedStatusLength = BitConverter.ToUInt16(buf_SecurityStatus, IDX_SECSTS_EXTENED_STATUS_LENGTH);
			}
		}

		/// <summary>
		/// Issue AKE sequence
		/// </summary>
		/// <returns></returns>
		public int Authenticate(bool blMADiableFlag)
		{
			int iRet = 0;

            // Acts only on locking states 0x05 and 0x04. For any other state it returns 0 and
            // leaves uiResultStatus as GetSecurityStatus set it.
            if (stSecurityStatus.bLockingState == STATE_LOCKINGENABLED_LOCKED||
                stSecurityStatus.bLockingState == STATE_ENROLLED_LOKINGENABLED_POWERDOWN){
				// The status stays 4 unless the unlock or the FT challenge succeeds.
				uiResultStatus = 4;

				iRet = InitiateAKE();
				if(iRet == 0)
				{
					// The steps run in this order because each uses what the previous one stored.
					// HDDAuthenticate fills the nonces that HostAuthenticate echoes, and the
					// session key and sequence number that MaUnLock uses.
					iRet = HDDAuthenticate();
					if(iRet == 0)
					{
						iRet = HostAuthenticate();
						if(iRet == 0)
						{
							// Authentication Success, Lock Clear
							iRet = MaUnLock();
							if(iRet == 0)
							{
								uiResultStatus = 5;
							}
							
							// HDDInfoStruct store Sequence number, Session key, HostID
							m_Hddinfo.uiMASequenceNumber = m_uiSequenceNumber;
							m_Hddinfo.bMAHostID = stHDDAuthenticate.bHostID;
							m_Hddinfo.bMASeKey = bSeKey;
						
							// With the flag set, DisableLocking and then UnEnroll follow, using
							// the advanced sequence number. The last command's result becomes the
							// return value, and neither changes uiResultStatus.
							if(blMADiableFlag)
							{
								iRet = DisableLocking();
								if(iRet == 0)
								{
									iRet = UnEnroll();
								}
							}

						}
					}
					}
					else
					{
						// This else pairs with the InitiateAKE check, so the FT challenge runs
						// only when InitiateAKE fails; an HDDAuthenticate or HostAuthenticate
						// failure returns its code with status 4. The challenge level is 2
						// normally and 1 when disabling was requested.
						byte bChallengeLevel = L2_HOST_WRITE;
						if(blMADiableFlag) bChallengeLevel = L1_HOST_WRITE;
						// Authentication Failed, Lock Remain and issue FT
						iRet = HDD_STB_FT_Challenge(bChallengeLevel);
						if(iRet == 0)
						{
							uiResultStatus = 5;
						}
					}
			}

			return iRet;
		}

		//-----------------------------------------------
		//	Initiate AKE
		//-----------------------------------------------
		/// <summary>
		/// Initial AKE session
		/// </summary>
		/// <returns></returns>
		public int InitiateAKE()
		{		
			int iRet = 1;
			// The nonce size byte holds NONCE_SIZE, 16 (0x10).
			byte bHostChallenge = (byte)NONCE_SIZE;
			byte bReserve = 0x00;

			// A fresh buffer keeps bytes from an earlier call out of the reserved fields.
			buf_InitiateAKE = new byte[0x200];

			buf_InitiateAKE[IDX_INIAKE_PROTOCOLVERSION] = stSecurityStatus.bProtocol_L;
			buf_InitiateAKE[IDX_INIAKE_PROTOCOLVERSION + 1] = stSecurityStatus.bProtocol_H;
			buf_InitiateAKE[IDX_INIAKE_KEY_TYPE] = bKeyType;
			buf_InitiateAKE[IDX_INIAKE_KEY_IDENT] = bKeyIdentifier;
			buf_InitiateAKE[IDX_INIAKE_NONCE_SIZE] = bHostChallenge;
			buf_InitiateAKE[IDX_INIAKE_NONCE_SIZE + 1] = bReserve;
			Array.Copy(bNhost, 0, buf_InitiateAKE, IDX_INIAKE_NHOST, NONCE_SIZE);

			MA_InitiateAKE ma_InitiateAKE = new MA_InitiateAKE(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			ma_InitiateAKE.SetBuffer(buf_InitiateAKE);
			iRet = ma_InitiateAKE.IssueCommand(m_ptAtaIO);
			
			// BigEndian / LittleEndian対策
			if(iRet != 0)
			{
				// On failure the request is resent once with every pair of bytes swapped: nonce
				// size 0x10 and reserved 0x00 at offsets 6 and 7 become 0x00 and 0x10. The swapped
				// copy replaces buf_InitiateAKE only if that retry succeeds. The length 0x200 is
				// even, so i + 1 stays in range.
				byte[] Buf_temp = new byte[buf_InitiateAKE.Length];
                for (int i = 0; i < buf_InitiateAKE.Length; i++)
                {
                    if (i % 2 == 1)
                    {
                        Buf_temp[i] = buf_InitiateAKE[i - 1];
                    }
                    else
                    {
                        Buf_temp[i] = buf_InitiateAKE[i + 1];
                    }
				}
				ma_InitiateAKE.SetBuffer(Buf_temp);
				iRet = ma_InitiateAKE.IssueCommand(m_ptAtaIO);
				if(iRet == 0)
				{
					buf_InitiateAKE = Buf_temp;
				}
			}
			return iRet;
		}

		/// <summary>
		/// Issue HDD Authenticate
		/// </summary>
		/// <returns>If Failed return value is 1</returns>
		public int HDDAuthenticate()
		{
			int iRet = 1;

			// The struct is reset before the command, so a failed reply leaves no nonces or host
			// ID from an earlier session.
			stHDDAuthenticate.Initialize();
			MA_HDDAuthenticateAKE maHDDAuthenticateAKE = new MA_HDDAuthenticateAKE(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			iRet = maHDDAuthenticateAKE.IssueCommand(m_ptAtaIO);
			if(iRet == 0)
			{
				
				// The reply replaces buf_HDDAuthenticate, which DivideHDDAuthenticateBuffer then
				// decrypts in place.
				buf_HDDAuthenticate = bCastBuffer(maHDDAuthenticateAKE.uiBuffer);

				// Operates buffer data
				iRet = DivideHDDAuthenticateBuffer();
			}
			return iRet;
		}

		/// <summary>
		/// Operates buffer from HDD Authenticate
		/// </summary>
		/// <returns>If Failed return value is 1</returns>
		public int DivideHDDAuthenticateBuffer()
		{
			int iRet = 0;
			byte[] bTemp = new byte[512];
			// bTemp refers to buf_HDDAuthenticate itself, and the 512-byte array is discarded. The
			// decrypted block written back below therefore also lands in buf_HDDAuthenticate and
			// in the binary log.
			bTemp = buf_HDDAuthenticate;

			Array.Copy(bTemp, IDX_HDDAKE_ENC_FIELDS, stHDDAuthenticate.EncryptedData, 0, SIZE_HDDAKE_ENC_FIELDS);
			Array.Copy(bTemp, IDX_HDDAKE_HMAC_FIELDS, stHDDAuthenticate.HashData, 0, SIZE_HDDAKE_HMAC_FIELDS);

			// The HMAC with the management key covers bytes 0..67, the header plus the encrypted
			// block as received. All 32 byte differences are ORed into iDiff before a single
			// check, so any differing bit gives return 1 and skips decryption.
			byte[] bHash = GetHash(bTemp, 0, SIZE_HDDAKE_HMAC_TARGET, bMnKey);
			int iDiff = 0;
			for(int i = 0; i < SIZE_HDDAKE_HMAC_FIELDS; i++)
			{
				iDiff |= bHash[i] ^ stHDDAuthenticate.HashData[i];
			}
			if(iDiff != 0)
			{
				iRet = 1;
			}
				
			if(iRet == 0)
			{
				// Decrypts 64 bytes with the management key and copies them over offsets 4..67.
				// The fixed offsets below then read plaintext: NHDD 4..19, NHOST 20..35, host ID
				// 36..39, FHDD 40..55.
				byte[] bData = AES(DEC, stHDDAuthenticate.EncryptedData, 0, SIZE_HDDAKE_ENC_FIELDS, bMnKey);

				Array.Copy(bData, 0, stHDDAuthenticate.DecryptedData, 0, SIZE_HDDAKE_ENC_FIELDS);
				Array.Copy(bData, 0, bTemp, IDX_HDDAKE_ENC_FIELDS, SIZE_HDDAKE_ENC_FIELDS);

				Array.Copy(bTemp, IDX_HDDAKE_NHDD, stHDDAuthenticate.bNhdd, 0, SIZE_NHDD);
				Array.Copy(bTemp, IDX_HDDAKE_NHOST, stHDDAuthenticate.bNhost, 0, SIZE_NHOST);
				Array.Copy(bTemp, IDX_HDDAKE_HOSTID, stHDDAuthenticate.bHostID, 0, SIZE_HOSTID);
				Array.Copy(bTemp, IDX_HDDAKE_FHDD, stHDDAuthenticate.bFhdd, 0, SIZE_FHDD);

				// Session key byte i is FHDD[i] XOR FHOST[i]. With bFhost all 0x11, an FHDD byte
				// of 0x5A gives 0x4B. A new array is made, so earlier GetSessionKey results keep
				// the old key.
				bSeKey = new byte[SIZE_KEY];
				for(int i = 0; i < SIZE_KEY; i++)
				{
					bSeKey[i] = (byte)(stHDDAuthenticate.bFhdd[i] ^ bFhost[i]);
				}

				// The sequence number restarts from the first four NHDD bytes, read by
				// BitConverter in platform byte order. Bytes 01 00 00 00 give 1 on a little-endian
				// machine.
				m_uiSequenceNumber = BitConverter.ToUInt32(stHDDAuthenticate.bNhdd, 0);
				// NHDD歮Data歮左端歮4ﾊﾞｲﾄをSequenceNumberにする。
			}

			return iRet;
		}
		
		//-----------------------------------------------
		//	HOST Authenticate
		//-----------------------------------------------
		public int HostAuthenticate()
		{
			int iRet = 1;

			buf_HostAuthenticate = new byte[0x200];

			// Byte 2 is the data length: 0x50 = 80, the 48 encrypted bytes plus the 32-byte HMAC.
			buf_HostAuthenticate[2] = 0x50;
			// The nonces are echoed from the HDD Authenticate reply, not taken from bNhost.
			Array.Copy(stHDDAuthenticate.bNhost, 0, buf_HostAuthenticate, IDX_HOSTAKE_NHOST, SIZE_NHOST);
			Array.Copy(stHDDAuthenticate.bNhdd, 0, buf_HostAuthenticate, IDX_HOSTAKE_NHDD, SIZE_NHDD);
			Array.Copy(bFhost, 0, buf_HostAuthenticate, IDX_HOSTAKE_FHOST, SIZE_FHOST);

			// Bytes 4..51 (NHOST, NHDD, FHOST) are encrypted with the management key and written
			// back. The HMAC over bytes 0..51, with the same key, then goes to 52..83, so it
			// covers the ciphertext.
			byte[] byteTemp = AES(ENC, buf_HostAuthenticate, IDX_HOSTAKE_ENC_FIELDS, IDX_HOSTAKE_HMAC_FIELDS - IDX_HOSTAKE_ENC_FIELDS, bMnKey);

			Array.Copy(byteTemp, 0, buf_HostAuthenticate, IDX_HOSTAKE_ENC_FIELDS, SIZE_HOSTAKE_ENC_FIELDS);
				


			byte[] byteTemp2 = GetHash(buf_HostAuthenticate, 0, SIZE_HOSTAKE_HMAC_TARGET, bMnKey);

			Array.Copy(byteTemp2, 0, buf_HostAuthenticate, IDX_HOSTAKE_HMAC_FIELDS, SIZE_HOSTAKE_HMAC_FIELDS);

			MA_HostAuthenticateAKE maHostAuthenticateAKE = new MA_HostAuthenticateAKE(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			maHostAuthenticateAKE.SetBuffer(buf_HostAuthenticate);
			iRet = maHostAuthenticateAKE.IssueCommand(m_ptAtaIO);
			return iRet;
		}

		//-----------------------------------------------
		//	MA_Mlock && MA_Unlock
		//-----------------------------------------------

		// Issue Security Command

		/// <summary>
		/// Issue Lock command
		/// </summary>
		/// <param name="uiSeqNum">Sequence number</param>
		/// <param name="bSk">Session key</param>
		/// <returns>If Failed return value is 1</returns>
		public int MaLock(uint uiSeqNum, byte[] bSk)
		{
			// Overloads that take a sequence number and session key store them in the shared
			// fields first. Later calls without arguments continue from these values.
			m_uiSequenceNumber = uiSeqNum;
			bSeKey = bSk;
			int iRet = MaLock();
			return iRet;
		}

		public int MaLock()
		{
			
			int iRet = 1;

			buf_lock = new byte[0x200];

			// Byte 2 is the data length 0x40 = 64: the 32-byte encrypted block plus the 32-byte
			// HMAC.
			buf_lock[2] = 0x40;
			// The sequence number goes to 4..7 in BitConverter's platform byte order.
			Array.Copy(BitConverter.GetBytes(m_uiSequenceNumber), 0, buf_lock, IDX_ULED_SEQ_NUM, 4);

			int iPoint = 8;

			// "LOCK_REQUEST" is 12 characters and fills 8..19; each char is cast to its low byte.
			string sTemp = "LOCK_REQUEST";
			char[] cArry = sTemp.ToCharArray();
			for(int i = 0; i < cArry.Length; i++)
			{
				buf_lock[iPoint + i] = (byte)cArry[i];
			}
			// Only the lock packet sets key type 0x00 and identifier 0x01 at 24 and 25; the other
			// session commands leave both bytes zero.
			buf_lock[24] = 0x00;
			buf_lock[25] = 0x01;
			// Bytes 4..35 are encrypted with the session key in place, then the HMAC over 0..35
			// fills 36..67. AES returns exactly 32 bytes and GetHash 32, so the copies end at 35
			// and 67.
			byte[] bEncode = AES(ENC, buf_lock, IDX_ULED_ENC_FIELDS, 32 , bSeKey);
			Array.Copy(bEncode, 0, buf_lock, IDX_ULED_ENC_FIELDS, bEncode.Length);

			byte[] bHmac = GetHash(buf_lock, 0, SIZE_ULED_HMAC_TARGET, bSeKey);

			Array.Copy(bHmac, 0, buf_lock, IDX_ULED_HMAC_FIELDS, bHmac.Length);


			MA_Lock ma_Lock = new MA_Lock(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			ma_Lock.SetBuffer(buf_lock);
			// The sequence number advances only when the drive accepts the command, so a failed
			// lock can be retried with the same number.
			iRet = ma_Lock.IssueCommand(m_ptAtaIO);
			// Successful Lock. Sequence number increase.
			if(iRet == 0){ m_uiSequenceNumber++; }
			return iRet;
		}
		
		/// <summary>
		/// Issue UnLock command
		/// </summary>
		/// <param name="uiSeqNum">Sequence number</param>
		/// <param name="bSk">Session key</param>
		/// <returns>If Failed return value is 1</returns>
		public int MaUnLock(uint uiSeqNum, byte[] bSk)
		{
			m_uiSequenceNumber = uiSeqNum;
			bSeKey = bSk;
			int iRet = MaUnLock();
			return iRet;
		}

		public int MaUnLock()
		{
			
			int iRet = 1;
			
			buf_Unlock = new byte[0x200];

			buf_Unlock[2] = 0x40;
			Array.Copy(BitConverter.GetBytes(m_uiSequenceNumber), 0, buf_Unlock, IDX_ULED_SEQ_NUM, 4);

			int iPoint = 8;

			// "UNLOCK_REQUEST" is 14 characters and fills 8..21; bytes 24 and 25 stay zero.
			string sTemp = "UNLOCK_REQUEST";
			char[] cArry = sTemp.ToCharArray();
			for(int i = 0; i < cArry.Length; i++)
			{
				buf_Unlock[iPoint + i] = (byte)cArry[i];
			}

			
			// Uses the same encrypt-then-HMAC layout as MaLock, with the session key set by
			// HDDAuthenticate or by the overload.
			byte[] bEncode = AES(ENC, buf_Unlock, IDX_ULED_ENC_FIELDS, 32 , bSeKey);
			Array.Copy(bEncode, 0, buf_Unlock, IDX_ULED_ENC_FIELDS, bEncode.Length);

			byte[] bHmac = GetHash(buf_Unlock, 0, SIZE_ULED_HMAC_TARGET, bSeKey);

			Array.Copy(bHmac, 0, buf_Unlock, IDX_ULED_HMAC_FIELDS, bHmac.Length);


			MA_Unlock ma_Unlock = new MA_Unlock(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			ma_Unlock.SetBuffer(buf_Unlock);
			// The sequence number advances only on success, as in MaLock.
			iRet = ma_Unlock.IssueCommand(m_ptAtaIO);
			// Successful UnLock. Sequence number increase.
			if(iRet == 0){ m_uiSequenceNumber++; }
			return iRet;
		}
		
		//-----------------------------------------------
		//	MA_Enable/Disable
		//-----------------------------------------------
		
		// Issue Security Command

		/// <summary>
		/// Issue Enable Locking command
		/// </summary>
		/// <param name="uiSeqNum">Sequence number</param>
		/// <param name="bSk">Session key</param>
		/// <returns>If Failed return value is 1</returns>
		public int EnableLocking(uint uiSeqNum, byte[] bSk)
		{
			m_uiSequenceNumber = uiSeqNum;
			bSeKey = bSk;
			int iRet = EnableLocking();
			return iRet;
		}
		public int EnableLocking()
		{
			int iRet = 1;

			buf_EnableLocking = new byte[0x200];

			buf_EnableLocking[2] = 0x40;
			Array.Copy(BitConverter.GetBytes(m_uiSequenceNumber), 0, buf_EnableLocking, IDX_ULED_SEQ_NUM, 4);

			int iPoint = 8;

			// "ENABLE_LOCKING" is 14 characters and fills 8..21; the rest of the packet follows
			// the MaLock layout, without the key type bytes.
			string sTemp = "ENABLE_LOCKING";
			char[] cArry = sTemp.ToCharArray();
			for(int i = 0; i < cArry.Length; i++)
			{
				buf_EnableLocking[iPoint + i] = (byte)cArry[i];
			}

			byte[] bEncode = AES(ENC, buf_EnableLocking, IDX_ULED_ENC_FIELDS, 32 , bSeKey);
			Array.Copy(bEncode, 0, buf_EnableLocking, IDX_ULED_ENC_FIELDS, bEncode.Length);

			byte[] bHmac = GetHash(buf_EnableLocking, 0, SIZE_ULED_HMAC_TARGET, bSeKey);

			Array.Copy(bHmac, 0, buf_EnableLocking, IDX_ULED_HMAC_FIELDS, bHmac.Length);


			MA_EnableLocking ma_EnableLocking = new MA_EnableLocking(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			ma_EnableLocking.SetBuffer(buf_EnableLocking);
			iRet = ma_EnableLocking.IssueCommand(m_ptAtaIO);
			// Successful command. Sequence number increase.
			if(iRet == 0){ m_uiSequenceNumber++; }
			return iRet;
		}

		//--------------------------------------------------
		/// <summary>
		/// Issue Disable Locking command
		/// </summary>
		/// <param name="uiSeqNum">Sequence number</param>
		/// <param name="bSk">Session key</param>
		/// <returns>If Failed return value is 1</returns>
		public int DisableLocking(uint uiSeqNum, byte[] bSk)
		{
			m_uiSequenceNumber = uiSeqNum;
			bSeKey = bSk;
			int iRet = DisableLocking();
			return iRet;
		}
		public int DisableLocking()
		{
			int iRet = 1;

			buf_DisableLocking = new byte[0x200];

			buf_DisableLocking[2] = 0x40;
			Array.Copy(BitConverter.GetBytes(m_uiSequenceNumber), 0, buf_DisableLocking, IDX_ULED_SEQ_NUM, 4);

			int iPoint = 8;

			// "DISABLE_LOCKING" is 15 characters and fills 8..22, still short of the key type
			// offset 24.
			string sTemp = "DISABLE_LOCKING";
			char[] cArry = sTemp.ToCharArray();
			for(int i = 0; i < cArry.Length; i++)
			{
				buf_DisableLocking[iPoint + i] = (byte)cArry[i];
			}

			byte[] bEncode = AES(ENC, buf_DisableLocking, IDX_ULED_ENC_FIELDS, 32 , bSeKey);
			Array.Copy(bEncode, 0, buf_DisableLocking, IDX_ULED_ENC_FIELDS, bEncode.Length);

			byte[] bHmac = GetHash(buf_DisableLocking, 0, SIZE_ULED_HMAC_TARGET, bSeKey);

			Array.Copy(bHmac, 0, buf_DisableLocking, IDX_ULED_HMAC_FIELDS, bHmac.Length);


			MA_DisableLocking ma_DisableLocking = new MA_DisableLocking(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			ma_DisableLocking.SetBuffer(buf_DisableLocking);
			iRet = ma_DisableLocking.IssueCommand(m_ptAtaIO);
			// Successful command. Sequence number increase.
			if(iRet == 0){ m_uiSequenceNumber++; }
			return iRet;
		}


		//-----------------------------------------------
		//	MA_Enroll/UnEnroll
		//-----------------------------------------------

		// Issue Security Command
		/// <summary>
		/// Issue Enroll command
		/// </summary>
		/// <param name="bMk">Management key</param>
		/// <returns>If Failed return value is 1</returns>
		public int Enroll(byte[] bMk)
		{
			// Stores the caller's array as bMnKey, so later AKE steps and HMACs use it.
			bMnKey = bMk;
			int iRet = Enroll();
			return iRet;
		}

		public int Enroll()
		{
			
			int iRet = 1;			

			buf_Enroll = new byte[0x200];

			// Protocol bytes come from the last parsed status reply, so GetSecurityStatus must
			// have run for them to hold the drive's values.
			buf_Enroll[0] = stSecurityStatus.bProtocol_L;
			buf_Enroll[1] = stSecurityStatus.bProtocol_H;
			// The data length 0x6E (110) is written low byte first as 6E 00, and the profile
			// 0x0102 as 02 01.
			ushort len = 0x6e;
			buf_Enroll[2] = (byte)len;
			buf_Enroll[3] = (byte)(len >> 8);
			ushort sp = 0x0102;
			buf_Enroll[4] = (byte)sp;
			buf_Enroll[5] = (byte)(sp >> 8);
			// Offsets 8, 10, 12, 18..21, 22, 23, 44 and 45 are literals that match the IDX_ENR
			// constants.
			buf_Enroll[8] = bEnrollState;
			buf_Enroll[10] = bAuthState;
			buf_Enroll[12] = bLockState;
			buf_Enroll[18] = bMaxCom1;
			buf_Enroll[19] = bMaxCom2;
			buf_Enroll[20] = bMaxCom3;
			buf_Enroll[21] = bMaxCom4;
			buf_Enroll[22] = bMnKeyType;
			buf_Enroll[23] = bMnKeyIdentifier;
			Array.Copy(bMnKey, 0, buf_Enroll, IDX_ENR_MANA_KEY, SIZE_KEY);
			Array.Copy(bMnHostID, 0, buf_Enroll, IDX_ENR_MANA_KEY_HOSTID, SIZE_HOSTID);
			buf_Enroll[44] = bUsKeyType;
			buf_Enroll[45] = bUsKeyIdentifier;
			Array.Copy(bUsKey, 0, buf_Enroll, IDX_ENR_USER_KEY, SIZE_KEY);
			Array.Copy(bUsHostID, 0, buf_Enroll, IDX_ENR_USER_KEY_HOSTID, SIZE_HOSTID);

			// Unlike the other packets, Enroll is not encrypted. Bytes 0..81 are covered by a
			// keyless SHA-256, stored at 82..113.
			byte[] bHmac = SHA256(buf_Enroll, 0, SIZE_ENR_HMAC_TARGET);
			Array.Copy(bHmac, 0, buf_Enroll, IDX_ENR_HMAC_FIELDS, SIZE_ENR_HMAC_FIELDS);

			MA_Enroll ma_Enroll = new MA_Enroll(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			ma_Enroll.SetBuffer(buf_Enroll);
			// No sequence number change follows an enroll, whatever the result.
			iRet = ma_Enroll.IssueCommand(m_ptAtaIO);

			return iRet;
		}
		
		// Issue Security Command
		/// <summary>
		/// Issue UnEnroll command
		/// </summary>
		/// <param name="uiSeqNum">Sequence number</param>
		/// <param name="bHid">Host ID</param>
		/// <param name="bSk">Session key</param>
		/// <returns>If Failed return value is 1</returns>
		public int UnEnroll(uint uiSeqNum, byte[] bHid, byte[] bSk)
		{
			// Replaces the host ID array in stHDDAuthenticate, which GetHOSTID also returns.
			m_uiSequenceNumber = uiSeqNum;
			stHDDAuthenticate.bHostID = bHid;
			bSeKey = bSk;
			int iRet = UnEnroll();
			return iRet;
		}
		public int UnEnroll()
		{
			int iRet = 1;

			buf_UnEnroll = new byte[0x200];
			
			// Protocol and profile come from the last parsed status reply. For protocol 1,
			// GetMASecurityStatusBuffer does not read usSecurityProfile from the reply.
			buf_UnEnroll[0] = stSecurityStatus.bProtocol_L;
			buf_UnEnroll[1] = stSecurityStatus.bProtocol_H;
			buf_UnEnroll[2] = 0x40;
			buf_UnEnroll[4] = (byte)stSecurityStatus.usSecurityProfile;
			buf_UnEnroll[5] = (byte)(stSecurityStatus.usSecurityProfile >> 8);
			// The sequence number sits at 6..9 here, not 4 as in the lock packets, because the
			// profile occupies 4..5.
			Array.Copy(BitConverter.GetBytes(m_uiSequenceNumber), 0, buf_UnEnroll, IDX_UNENR_SEQ_NUM, 4);

			string sTemp = "UNENROLL_REQUEST";
			char[] cArry = sTemp.ToCharArray();
			// "UNENROLL_REQUEST" fills 10..25 exactly.
			for(int i = 0; i < cArry.Length; i++)
			{
				buf_UnEnroll[10 + i] = (byte)cArry[i];
			}

			buf_UnEnroll[26] = bMnKeyType;
			buf_UnEnroll[27] = bMnKeyIdentifier;
			// The host ID array needs at least four bytes; HDDAuthenticate or the overload
			// supplies it.
			Array.Copy(stHDDAuthenticate.bHostID, 0, buf_UnEnroll, 28, 4);
				
			// Bytes 4..35, including the profile and sequence number, are encrypted with the
			// session key, then the HMAC over 0..35 goes to 36..67.
			byte[] bEncode = AES(ENC, buf_UnEnroll, IDX_UNENR_ENC_FIELDS, 32 , bSeKey);
			Array.Copy(bEncode, 0, buf_UnEnroll, IDX_UNENR_ENC_FIELDS, bEncode.Length);

			byte[] bHmac = GetHash(buf_UnEnroll, 0, SIZE_UNENR_HMAC_TARGET, bSeKey);
			Array.Copy(bHmac, 0, buf_UnEnroll, IDX_UNENR_HMAC_FIELDS, bHmac.Length);


			MA_UnEnroll ma_UnEnroll = new MA_UnEnroll(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			ma_UnEnroll.SetBuffer(buf_UnEnroll);
			iRet = ma_UnEnroll.IssueCommand(m_ptAtaIO);
			if(iRet == 0){ m_uiSequenceNumber++; }

			// The finished packet, already encrypted and hashed, is written to the console through
			// GetDump512 on every call, whatever the command returned.
			NorteVex.DumpForms.DumpForm dForm = new NorteVex.DumpForms.DumpForm(0, 0, 10);
			System.Console.WriteLine(dForm.GetDump512(buf_UnEnroll, 0));


			return iRet;
		}

		//-----------------------------------------------
		//	FT Challenge and Write to screen
		//-----------------------------------------------
        /// <summary>
        /// Function to issue HDD/STB_FT_Challenge with data setting to the  challenge level as parameter
        /// </summary>
        /// <param name="Level"></param>
        /// <returns></returns>
        public int HDD_STB_FT_Challenge(byte Level)
        {
            int iRet = -1;
            byte[] RTNDBuf = new byte[0];

                // Runs Host_WRITE, STB_READ and STB_WRITE in that order and stops at the first
                // nonzero result. The decrypted reply from STB_READ is the packet that STB_WRITE
                // changes and sends.
                iRet = Host_WRITE(Level);

            if (iRet == 0)
            {
                iRet = STB_READ(Level, ref RTNDBuf);
                if (iRet == 0)
                {
                    iRet = STB_WRITE(Level, RTNDBuf);
                }
            }
            return iRet;
        }

        /// <summary>
        /// Host_WRITE  Issue AKE_TrustedSend with a level of challenge and the 8 byte fixation of data as parameter
        /// </summary>
        /// <param name="ChallengeLevel"></param>
        /// <returns></returns>
        private int Host_WRITE(byte ChallengeLevel)
        {
			int iRet = -1;

			byte[] buffewrite = new byte[512];
			
			// Any level other than L2_HOST_WRITE is sent as L1_HOST_WRITE in byte 0.
			if(ChallengeLevel == L2_HOST_WRITE){ buffewrite[0] = L2_HOST_WRITE;}
			else{ buffewrite[0] = L1_HOST_WRITE;}
			
            // The eight STBRNDNUM bytes go to offsets 4..11.
            for (int i = 0; i < STBRNDNUM.Length; i++) 
			{ 
				buffewrite[i + AKE_STBWRITE_STB_RANDOM] = STBRNDNUM[i]; 
			} 
			MA_AKE_TrustedSend ma_send = new MA_AKE_TrustedSend(m_diTest, m_Hddinfo, ref m_alCommandLIst);
			ma_send.SetBuffer(buffewrite);
			iRet = ma_send.IssueCommand(m_ptAtaIO);
			return iRet;
        }

        /// <summary>
        /// Issue read command AKE_TrustedReceive 
        /// </summary>
        /// <param name="ChallengeLevel"></param>
        /// <returns></returns>
        private int STB_READ(byte ChallengeLevel, ref byte[] RTND_Buffer)
        {
            int iRet = -1;
            
            MA_AKE_TrustedReceive maAKE_TrustedReceive = new MA_AKE_TrustedReceive(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            iRet = maAKE_TrustedReceive.IssueCommand(m_ptAtaIO);

            
            // The reply is converted and decrypted even when the command failed. The return code
            // is passed on unchanged for the caller to check.
            RTND_Buffer = bCastBuffer(maAKE_TrustedReceive.uiBuffer);
			
            byte[] bDecodeKey;
            if (ChallengeLevel == L2_HOST_WRITE)
                bDecodeKey = bFTL2Key;
            else
                bDecodeKey = bFTL1Key;

            // All 512 bytes are decrypted with the level 2 FT key for L2_HOST_WRITE, and with the
            // level 1 key otherwise. The result is written back into the caller's array.
            byte[] RTNDbuf = AES(DEC, RTND_Buffer, 0, 512, bDecodeKey);
            Array.Copy(RTNDbuf, 0, RTND_Buffer, 0, 512);
            return iRet;
        }

        /// <summary>
        /// Issues write command AKE_TrustedSend
        /// </summary>
        /// <param name="ChallengeLevel"></param>
        /// <param name="WrBuffer"></param>
        /// <returns></returns>
        private int STB_WRITE(byte ChallengeLevel, byte[] WrBuffer)
        {
            int iRet = -1;
            
            MA_AKE_TrustedSend STWbuflist = new MA_AKE_TrustedSend(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            byte[] bEncodeKey;

            if (ChallengeLevel == L2_HOST_WRITE)
            {
                // Byte 0 becomes the STB write code for the level, and byte 28 is cleared. The
                // whole 512-byte packet is then encrypted in place with the same level's key.
                WrBuffer[0] = L2_STB_WRITE;
                bEncodeKey = bFTL2Key;
            }
            else
            {
                WrBuffer[0] = L1_STB_WRITE;
                bEncodeKey = bFTL1Key;
            }
            
            WrBuffer[28] = 0x00;
            byte[] RTNDbuf = AES(ENC, WrBuffer, 0, 512, bEncodeKey);
            Array.Copy(RTNDbuf, 0, WrBuffer, 0, 512);
            STWbuflist.SetBuffer(WrBuffer);
            iRet = STWbuflist.IssueCommand(m_ptAtaIO);
            return iRet;
        }

        /// <summary>
        /// Write command packet of the initial Lock
        /// Targeted on the internal one of BLB set-up(SetFlow)
        /// </summary>
        /// <returns></returns>
        public int MA_Initial_Lock()
        {
            int iRet = -1;
            // SPC Mode Change
            SPC_ModeChange PMCGmd = new SPC_ModeChange(m_diTest, m_ptAtaIO, m_Hddinfo);// @slide-4 LK217Step5
            MA_AKE_InitialLock INILK = new MA_AKE_InitialLock(m_diTest, m_Hddinfo, ref m_alCommandLIst);// @slide-4 LK217Step6
            // The SPC mode is set to 3 before the initial lock and back to 0 afterwards, whatever
            // the lock returned. The return value is the lock command's result only.
            iRet = PMCGmd.IssueCommand(3); // @slide-4 LK217Step5
            iRet = INILK.IssueCommand(m_ptAtaIO);
            PMCGmd.IssueCommand(0); // @slide-4 LK217Step8
            return iRet;
        }
		
		#endregion

		public StringBuilder GetSecurityStatusLog(bool forBLB)
		{
			StringBuilder strLog = new StringBuilder();

			// forBLB re-parses buf_SecurityStatus, for instance after DecodeBinFile loaded it,
			// without reinitializing the struct. CheckSecurityStatus passes false and uses the
			// values GetSecurityStatus parsed.
			if(forBLB)
			{
				GetMASecurityStatusBuffer();
			}

			// For protocol 1, text is produced only for locking state 0x03, so the switch below
			// prints just that case. For other protocols only states 0x03 and 0x01 produce text,
			// and any other state returns an empty builder.
			if(stSecurityStatus.bProtocol_L == 0x01)
			{
				if(stSecurityStatus.bLockingState == STATE_ENROLLED_LOKINGDISABLED_UNLOCKED)
				{
					strLog.Append("    +----------------------------------------------------------------+\r\n");
					strLog.Append("    |            MUTAL AUTHENTICATION FUNCTION STATUS                |\r\n");
					strLog.Append("    +----------------------------------------------------------------+\r\n");
					if(stSecurityStatus.bProtocol_L == 0x01)
					{
						strLog.Append("    Machine State       : ");
						switch (stSecurityStatus.bLockingState)
						{
							case (STATE_UNENROLLED_POWERDOWN): strLog.Append("Unenrolled / Power-down\r\n"); break;
							case (STATE_UNENROLLED_UNLOCKED): strLog.Append("Unenrolled / Unlocked\r\n"); break;
							case (STATE_ENROLLED_LOKINGDISABLED_POWERDOWN): strLog.Append("Enrolled / Locking Disabled / Power-down\r\n"); break;
							case (STATE_ENROLLED_LOKINGDISABLED_UNLOCKED): strLog.Append("Enrolled / Locking Disabled / Unlocked\r\n"); break;
							case (STATE_ENROLLED_LOKINGENABLED_POWERDOWN): strLog.Append("Enrolled / Locking Enabled / Power-down\r\n"); break;
							case (STATE_ENROLLED_LOKINGENABLED_LOCKED): strLog.Append("Enrolled / Locking Enabled / Locked\r\n"); break;
							case (STATE_ENROLLED_LOKINGENABLED_UNLOCKED): strLog.Append("Enrolled / Locking Enabled / Unlocked\r\n"); break;
						}
						strLog.Append("    LockingState        : " + stSecurityStatus.bLockingState.ToString("X2") + "h\r\n");
						strLog.Append("\r\n");
					}
				}
			}
			else if(stSecurityStatus.bLockingState == STATE_LOCKINGDISABLED_UNLOCKED 
				 || stSecurityStatus.bLockingState == STATE_UNENROLLED_UNLOCKED)
		        {
				strLog.Append("    +----------------------------------------------------------------+\r\n");
				strLog.Append("    |            MUTAL AUTHENTICATION FUNCTION STATUS                |\r\n");
				strLog.Append("    +----------------------------------------------------------------+\r\n");
				strLog.Append("    Machine State       : ");
				switch (stSecurityStatus.bLockingState)
				{
					case(STATE_UNENROLLED_POWERDOWN): strLog.Append("Unenrolled / Power-down\r\n"); break;
					case(STATE_UNENROLLED_UNLOCKED): strLog.Append("Unenrolled / Unlocked\r\n"); break;
					case(STATE_LOCKINGDISABLED_POWERDOWN): strLog.Append("Locking Disabled / Power-down\r\n"); break;
					case(STATE_LOCKINGDISABLED_UNLOCKED): strLog.Append("Locking Disabled / Unlocked\r\n"); break;
					case(STATE_LOCKINGENABLED_POWERDOWN): strLog.Append("Locking Enabled / Power-down\r\n"); break;
					case(STATE_LOCKINGENABLED_LOCKED): strLog.Append("Locking Enabled / Locked\r\n"); break;
					case(STATE_LOCKINGENABLED_UNLOCKED): strLog.Append("Locking Enabled / Unlocked\r\n"); break;
				}
				strLog.Append("    EnrollementState    : " + stSecurityStatus.bEnrollementState.ToString("X2") + "h\r\n");
				strLog.Append("    AuthenticationState : " + stSecurityStatus.bAuthenticationState.ToString("X2") + "h\r\n");
				strLog.Append("    LockingState        : " + stSecurityStatus.bLockingState.ToString("X2") + "h\r\n");
				strLog.Append("\r\n");
			}


			return strLog;
		}
		
		public override void SaveBinaryLog()
		{
			BinaryLogFile LOGFH = new BinaryLogFile();// @slide-8 LK140Step5

			FileStream FSTM = (FileStream)LOGFH.Open(m_Hddinfo, m_ptAtaIO.bPortNum, true);
			// lngPos marks where this record starts. The header is first written with size 0 and
			// rewritten at the end with the measured sizes.
			long lngPos = FSTM.Position;

			long lngSizeAll = 0x0000;
			long lngSizeHead = 0x0010;
			uint uiRev = (uint)BIN_LOG_REVISION.R3;
			
			LOGFH.SaveLogHeader((uint)lngSizeAll, (uint)BINARY_LOG_MA_SECURITY.ORIGINAL, (uint)uiRev, (uint)lngSizeHead, FSTM);
			LOGFH.WriteByte(m_StepResult.TestStopFlag						, FSTM);
			LOGFH.WriteDateTime(m_StepResult.TestStartTime					, FSTM);
			LOGFH.WriteDateTime(m_StepResult.TestEndTime					, FSTM);
			LOGFH.WriteByte((byte)m_iRsltCode								, FSTM);
			LOGFH.WriteUInt16(m_StepResult.ErrCodeL10_main					, FSTM);
			LOGFH.WriteUInt32(uiResultStatus								, FSTM);
			// The header size is the byte count from the record start through the result status.
			lngSizeHead = (FSTM.Position - lngPos);

			// Each buffer is written as its length followed by its bytes. SaveBinaryLog and
			// DecodeBinFile must keep the same order, or every later field is read from the wrong
			// place.
			LOGFH.WriteUInt32((uint)buf_SecurityStatus.Length, FSTM);
			LOGFH.WriteBuffer(buf_SecurityStatus, FSTM);
			LOGFH.WriteUInt32((uint)buf_InitiateAKE.Length, FSTM);
			LOGFH.WriteBuffer(buf_InitiateAKE, FSTM);
			LOGFH.WriteUInt32((uint)buf_HDDAuthenticate.Length, FSTM);
			LOGFH.WriteBuffer(buf_HDDAuthenticate, FSTM);
			LOGFH.WriteUInt32((uint)buf_HostAuthenticate.Length, FSTM);
			LOGFH.WriteBuffer(buf_HostAuthenticate, FSTM);
			LOGFH.WriteUInt32((uint)buf_Enroll.Length, FSTM);
			LOGFH.WriteBuffer(buf_Enroll, FSTM);
			LOGFH.WriteUInt32((uint)buf_UnEnroll.Length, FSTM);
			LOGFH.WriteBuffer(buf_UnEnroll, FSTM);
			LOGFH.WriteUInt32((uint)buf_lock.Length, FSTM);
			LOGFH.WriteBuffer(buf_lock, FSTM);
			LOGFH.WriteUInt32((uint)buf_Unlock.Length, FSTM);
			LOGFH.WriteBuffer(buf_Unlock, FSTM);
			LOGFH.WriteUInt32((uint)buf_EnableLocking.Length, FSTM);
			LOGFH.WriteBuffer(buf_EnableLocking, FSTM);
			LOGFH.WriteUInt32((uint)buf_DisableLocking.Length, FSTM);
			LOGFH.WriteBuffer(buf_DisableLocking, FSTM);
			
			// The command list is written as a count followed by each entry. Every entry must be a
			// byte[,], or the cast throws InvalidCastException.
			LOGFH.WriteUInt32((uint)m_alCommandLIst.Count, FSTM);
			for(int i = 0; i < (int)m_alCommandLIst.Count; i++)
			{
				byte[,] bTemp = (byte[,])m_alCommandLIst[i];
				LOGFH.WriteByteOfTwoDimensions(bTemp, FSTM);
			}

			
			lngSizeAll = (FSTM.Position - lngPos);
			// The header is rewritten with the total record size before the stream is closed.
			LOGFH.SaveLogHeaderUpDate((uint)lngSizeAll, (uint)BINARY_LOG_MA_SECURITY.ORIGINAL, (uint)uiRev, (uint)lngSizeHead, FSTM);
			FSTM.Close();
			
			return;
		}
		/// <summary>
		/// interpret a binary log file
		/// </summary>
		/// <param name="fs">File stream of a binary log file</param>
		/// <param name="uiSizeAll">ALL Size</param>
		/// <param name="uiRev">revision of a binary log file</param>
		/// <param name="uiSizeHead">Header Size</param>
		/// <returns>0:Normal, Other:Prohibited</returns>
		public override uint DecodeBinFile(FileStream fs, uint uiSizeAll, uint uiRev, uint uiSizeHead, uint uiOrig)
		{
			uint uiRet = 0x0000;
			BinaryLogFile LOGFH = new BinaryLogFile();
			// If fewer than uiSizeAll bytes remain, nothing is read. The method returns 0 on every
			// path.
			if ((fs.Length - fs.Position) < uiSizeAll) return uiRet;

			
			// Fields are read in exactly the order SaveBinaryLog wrote them.
			m_StepResult.TestStopFlag						= LOGFH.ReadByte(fs);
			m_StepResult.TestStartTime					= LOGFH.ReadDateTime(fs);
			m_StepResult.TestEndTime						= LOGFH.ReadDateTime(fs);
			m_iRsltCode										= LOGFH.ReadByte(fs);
			m_StepResult.ErrCodeL10_main					= LOGFH.ReadUInt16(fs);
			uiResultStatus									= LOGFH.ReadUInt32(fs);


			int iLength = (int)LOGFH.ReadUInt32(fs);
			buf_SecurityStatus = LOGFH.ReadBytes(iLength, fs);

			// Revision 3 adds the nine command buffers after the status buffer. Older logs leave
			// those fields as they were.
			if(uiRev >= (uint)BIN_LOG_REVISION.R3)
			{
				iLength = (int)LOGFH.ReadUInt32(fs);
				buf_InitiateAKE = LOGFH.ReadBytes(iLength, fs);
				iLength = (int)LOGFH.ReadUInt32(fs);
				buf_HDDAuthenticate = LOGFH.ReadBytes(iLength, fs);
				iLength = (int)LOGFH.ReadUInt32(fs);
				buf_HostAuthenticate = LOGFH.ReadBytes(iLength, fs);
				iLength = (int)LOGFH.ReadUInt32(fs);
				buf_Enroll = LOGFH.ReadBytes(iLength, fs);
				iLength = (int)LOGFH.ReadUInt32(fs);
				buf_UnEnroll = LOGFH.ReadBytes(iLength, fs);
				iLength = (int)LOGFH.ReadUInt32(fs);
				buf_lock = LOGFH.ReadBytes(iLength, fs);
				iLength = (int)LOGFH.ReadUInt32(fs);
				buf_Unlock = LOGFH.ReadBytes(iLength, fs);
				iLength = (int)LOGFH.ReadUInt32(fs);
				buf_EnableLocking = LOGFH.ReadBytes(iLength, fs);
				iLength = (int)LOGFH.ReadUInt32(fs);
				buf_DisableLocking = LOGFH.ReadBytes(iLength, fs);
			}

			// Revision 2 adds the command list. Entries are appended to m_alCommandLIst rather
			// than replacing what it already holds.
			if(uiRev >= (uint)BIN_LOG_REVISION.R2)
			{
				iLength = (int)LOGFH.ReadUInt32(fs);
				byte[,] bTemp;
				for(int i = 0; i < iLength; i++)
				{
					bTemp = LOGFH.ReadByteOfTwoDimensions(fs);
					m_alCommandLIst.Add(bTemp);
				}
			}
			
			return uiRet;
		}

		#region AES/SHA wrappers

		/// <summary>
		/// SHA-256 of a part of a buffer
		/// </summary>
		public unsafe byte[] SHA256(byte[] buff, int ist, int iLen)
		{
			byte[] bHash = new byte[32];
			// fixed pins both arrays for the native call. The hash covers iLen bytes starting at
			// ist and is 32 bytes long.
			fixed (byte* pBuff = buff, pHash = bHash)
			{
				SHA_exec(pBuff + ist, iLen, pHash);
			}
			return bHash;
		}

		/// <summary>
		/// HMAC of a part of a buffer with a 16 byte key
		/// </summary>
		public unsafe byte[] GetHash(byte[] buff, int ist, int iLen, byte[] bKey)
		{
			byte[] bDigest = new byte[32];
			fixed (byte* pBuff = buff, pKey = bKey, pDigest = bDigest)
			{
				// The key length passed is SIZE_KEY (16) whatever bKey's length, so every key
				// array must hold at least 16 bytes. The digest is 32 bytes.
				HMAC_exec(pBuff + ist, iLen, pKey, SIZE_KEY, pDigest);
			}
			return bDigest;
		}

		/// <summary>
		/// AES-CBC encryption (ENC) or decryption (DEC) of a part of a buffer
		/// </summary>
		public unsafe byte[] AES(byte flag, byte[] bTarget, int ist, int iLen, byte[] bKey)
		{
			// The output is a new array of iLen bytes. Callers pass 32, 48, 64 or 512, all whole
			// 16-byte blocks.
			byte[] bOut = new byte[iLen];
			fixed (byte* pTarget = bTarget, pKey = bKey, pOut = bOut)
			{
				// iLen is narrowed to ushort for the native call, so lengths above 65535 would
				// wrap.
				AES_CBC(flag, pTarget + ist, (ushort)iLen, pKey, pOut);
			}
			// On encryption bTempEncrypt keeps the ciphertext; on decryption it keeps the input
			// array. STB_READ copies the plaintext back into its input, so after that call the
			// field holds plaintext.
			if(flag == ENC)
			{
				bTempEncrypt = bOut;
			}
			else
			{
				bTempEncrypt = bTarget;
			}
			return bOut;
		}

		#endregion
    }
}
