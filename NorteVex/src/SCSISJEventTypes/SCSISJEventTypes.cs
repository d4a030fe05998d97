/*
 * Decodes and encodes fixed 32-byte SCSI event log records. SCSISJEventClass supplies the virtual
 * Reset, SetValue and GetByteData methods plus little-endian helpers. Each subclass maps one field
 * layout onto a 24-byte payload that starts at offset 8 of the record; SetValue skips the first 8
 * bytes and GetByteData leaves them zero. Subclasses with array fields allocate those arrays only
 * in Reset, so Reset must run before SetValue or GetByteData. SSBLogHeader turns its counters into
 * a text prefix, and SSBLogEntry pairs one header with one decoded payload.
 */
using System;

namespace NorteVex.SCSISJEventTypes
{
	// SSB LOG 헤더.
	public class SSBLogHeader
	{
		/// <summary>
		/// Raw power-on counter. GetLogText treats each unit as 50 ms when it turns the count into
		/// hours, minutes and seconds.
		/// </summary>
		public uint POHCount;
		public ushort UEC;
		public byte Temperature;
		
		public byte LogType;
		public byte LogVer;
		
		/// <summary>
		/// Builds the text "HHHH:MM:SS #UUUU TTT ". For example, POHCount 7,272,000 gives 363,600
		/// s, which prints as "0101:00:00 ". The trailing space leaves room to append more text.
		/// </summary>
		public string GetLogText()
		{
			// The cast to ulong comes before the multiply, so POHCount*50 cannot overflow 32 bits.
			// Integer division drops any fraction of a second.
			ulong gross= (ulong)POHCount*50/1000;
			int hour= (int)(gross/3600);
			int minite= (int)((gross%3600)/60);
			int second= (int)((gross%3600)%60);
			
			// D4 only sets a minimum width, so hours above 9999 print with more digits.
			string msg = hour.ToString("D4")+":"+minite.ToString("D2")+":"+second.ToString("D2")+" ";
			msg += "#"+UEC.ToString("X4")+" ";
			// Right-aligns the temperature in three columns, so 7 becomes "  7" and 123 stays
			// "123".
			msg += String.Format("{0,3:##0}",Temperature)+" ";
			
			return msg;

		}

	}  // end of class

	// SCSI Event 형식 Data
	public class SCSISJEventClass
    {
		public SCSISJEventClass()
		{
		}
		
		/// <summary>
		/// The base Reset does nothing. Subclasses with array fields override it to allocate those
		/// arrays, and their SetValue and GetByteData index the arrays directly.
		/// </summary>
		virtual public void Reset()
		{}

		/// <summary>
		/// iIndex is the start of one 32-byte record in byBuffer. Every override reads up to
		/// iIndex+31, so the buffer must be at least that long.
		/// </summary>
		virtual public void SetValue(byte[] byBuffer, int iIndex)
		{}

		/// <summary>
		/// The base version returns a 32-byte record of zeros. Overrides fill bytes 8 to 31 and
		/// leave bytes 0 to 7 zero.
		/// </summary>
		virtual public byte[] GetByteData()
		{
			byte[] 	byRet= new byte[32];

			return byRet;
		}

		/// <summary>
		/// Reads 4 bytes little-endian, so bytes 78 56 34 12 give 0x12345678. Each byte is shifted
		/// as an int, so at i=3 a set top bit makes the value negative. The uint cast keeps the bit
		/// pattern, so the sum is still correct.
		/// </summary>
		protected ulong MakeLELong( byte[] btBuffer, int st )
		{
			ulong btRet=0;
			for(int i=0; i<4; ++i)
			   btRet += (uint)(btBuffer[st+i]<<(i*8));
			return btRet;
		}

		/// <summary>
		/// Reads 2 bytes little-endian, so bytes 34 12 give 0x1234.
		/// </summary>
		protected ushort MakeLEShort( byte[] btBuffer, int st )
		{
			ushort btRet=0;
			btRet= btBuffer[st];
			btRet += (ushort)(btBuffer[st+1]<<8);
			return btRet;
        }

		/// <summary>
		/// Inverse of MakeLELong, writing the low byte first. Any bits above the lowest 32 are
		/// dropped.
		/// </summary>
		protected byte[] ConvLELong(ulong ulVal)
		{
			byte[] bRet= new byte[4];

			for(int i=0; i<4; ++i)
				bRet[i]= (byte)((ulVal>>(i*8))&0xff);
			return bRet;
		}

		/// <summary>
		/// Inverse of MakeLEShort, writing the low byte first.
		/// </summary>
		protected byte[] ConvLEShort(ushort usVal)
		{
			byte[] bRet= new byte[2];

			bRet[0]= (byte)(usVal&0xff);
			bRet[1]= (byte)((usVal>>8)&0xff);
			return bRet;
		}

	}      // end of class


    public class NomalMediaTypeClass: SCSISJEventClass
    {
		public byte		ScsiOpCode;
		public byte 	typeRecovery;
        public byte  	PrimaryRetryCount;
        public byte   	SecondaryRetryCount;
        public uint  	LBA;
        public uint  	Cylinder;
        public byte   	Head;
        public byte   	Pad;
        public ushort  	Sector;
        public uint 	BytesXfered;
        public byte	    UnstableLoopCntr;
        public byte	    TABranchStep;
        /// <summary>
        /// Stays null until Reset allocates 2 bytes. SetValue and GetByteData both index it, so
        /// Reset must run first.
        /// </summary>
        public byte[]   Fill=null;

		public  override void Reset()
		{
			Fill= new byte[2];
		}

        public override void SetValue(byte[] byBuffer, int iIndex)
		{
			// The payload begins 8 bytes into the record, and the last read is at off+23, which is
			// the record's final byte.
			int off= iIndex+8;
			ScsiOpCode= byBuffer[off+ 0];
			typeRecovery= byBuffer[off+ 1];
			PrimaryRetryCount= byBuffer[off+ 2];
			SecondaryRetryCount= byBuffer[off+ 3];
			LBA= (uint)MakeLELong(byBuffer, off+4);
			Cylinder= (uint)MakeLELong(byBuffer, off+8);
			Head= byBuffer[off+ 12];
			Pad= byBuffer[off+ 13];
			Sector= MakeLEShort(byBuffer, off+14);
			BytesXfered= (uint)MakeLELong(byBuffer, off+16);
			UnstableLoopCntr= byBuffer[off+ 20];
			TABranchStep= byBuffer[off+ 21];
			Fill[0]= byBuffer[off+ 22];
			Fill[1]= byBuffer[off+ 23];
		}

		/// <summary>
		/// Writes the same offsets that SetValue reads. SetValue followed by GetByteData therefore
		/// reproduces bytes 8 to 31, while bytes 0 to 7 come back as zero.
		/// </summary>
		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;

			byRet[off + 0]= ScsiOpCode;
			byRet[off + 1]= typeRecovery;
			byRet[off + 2]= PrimaryRetryCount;
			byRet[off + 3]= SecondaryRetryCount;
			Array.Copy(ConvLELong(LBA), 0, byRet, off+ 4, 4);
			Array.Copy(ConvLELong(Cylinder), 0, byRet, off+ 8, 4);
			byRet[off + 12]= Head;
			byRet[off + 13]= Pad;
			Array.Copy(ConvLEShort(Sector), 0, byRet, off+ 14, 2);
			Array.Copy(ConvLELong(BytesXfered), 0, byRet, off+ 16, 4);
			byRet[off + 20]= UnstableLoopCntr;
			byRet[off + 21]= TABranchStep;
			byRet[off + 22]= Fill[0];
			byRet[off + 23]= Fill[1];

			return byRet;
		}

	}     // end of class


    /// <summary>
    /// Has only value-type fields, so it needs no Reset override and SetValue works without calling
    /// Reset first.
    /// </summary>
    public class ReassignLogClass: SCSISJEventClass
    {
		public uint 	SourceLBA;
		public uint		SourceCylinder;
		public byte		SourceHead;
		public byte		Pad;
		public ushort	SourceSector;
		public uint		SpareLBA;
        public ushort 	TotalReassigns;
        public ushort 	ReassignState;
        public byte		NumberOfLBAs;
        public byte		Count;
        public bool		NestedFromRead;
        public bool		NestedFromLog;
        
		public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			SourceLBA= (uint)MakeLELong(byBuffer, off+0);
			SourceCylinder= (uint)MakeLELong(byBuffer, off+4);
			SourceHead= byBuffer[off+8];
			Pad= byBuffer[off+ 9];
			SourceSector= MakeLEShort(byBuffer, off+10);
			SpareLBA= (uint)MakeLELong(byBuffer, off+12);
			TotalReassigns= MakeLEShort(byBuffer, off+16);
			ReassignState= MakeLEShort(byBuffer, off+18);
			NumberOfLBAs= byBuffer[off+20];
			Count= byBuffer[off+21];
			// Convert.ToBoolean turns any nonzero byte into true. GetByteData writes true back as
			// 1, so a stored 2 returns as 1.
			NestedFromRead= Convert.ToBoolean(byBuffer[off+22]);
			NestedFromLog= Convert.ToBoolean(byBuffer[off+23]);
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;

			
			Array.Copy(ConvLELong(SourceLBA), 0, byRet, off+ 0, 4);
			Array.Copy(ConvLELong(SourceCylinder), 0, byRet, off+ 4, 4);
			byRet[off + 8]= SourceHead;
			byRet[off + 9]= Pad;
			Array.Copy(ConvLEShort(SourceSector), 0, byRet, off+ 10, 2);

			Array.Copy(ConvLELong(SpareLBA), 0, byRet, off+ 12, 4);
			Array.Copy(ConvLEShort(TotalReassigns), 0, byRet, off+ 16, 2);
			Array.Copy(ConvLEShort(ReassignState), 0, byRet, off+ 18, 2);
			byRet[off + 20]= NumberOfLBAs;
			byRet[off + 21]= Count;
			byRet[off + 22]= Convert.ToByte(NestedFromRead);
			byRet[off + 23]= Convert.ToByte(NestedFromLog);

			return byRet;
		}

    }    // end of class

    public class PFAMediaClass: SCSISJEventClass
    {
		public bool		Hw;
        public bool		Reas;
        public bool		ReasAbsolute;
        public bool		ReasPerHead;
        /// <summary>
        /// ErrorMsrmnt_L and ErrorMsrmnt_H are read as separate fields: 4 bytes at payload offset 4
        /// and 2 bytes at offset 8, both little-endian.
        /// </summary>
        public uint		ErrorMsrmnt_L;
        public ushort	ErrorMsrmnt_H;
        public bool		Temp;
        public byte		OverTemp1;
        public byte		OverTemp2;
        /// <summary>
        /// Reset allocates 11 bytes, covering payload offsets 13 to 23.
        /// </summary>
        public byte[]	Fill;

		public override void Reset()
		{
			Fill= new byte[11];
		}

		public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			Hw= Convert.ToBoolean(byBuffer[off+ 0 ]);
			Reas= Convert.ToBoolean(byBuffer[off+ 1 ]);
			ReasAbsolute= Convert.ToBoolean(byBuffer[off+ 2 ]);
			ReasPerHead= Convert.ToBoolean(byBuffer[off+ 3 ]);
			ErrorMsrmnt_L= (uint)MakeLELong(byBuffer, off+ 4);
			ErrorMsrmnt_H= MakeLEShort(byBuffer, off+ 8);
			Temp= Convert.ToBoolean(byBuffer[off+ 10 ]);
			OverTemp1= byBuffer[off+ 11 ];
			OverTemp2= byBuffer[off+ 12 ];
			// Copies Fill.Length bytes, so Fill must already be allocated by Reset.
			Array.Copy(byBuffer, off+13, Fill, 0, Fill.Length);
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;
			
			byRet[off + 0]= Convert.ToByte(Hw);
			byRet[off + 1]= Convert.ToByte(Reas);
			byRet[off + 2]= Convert.ToByte(ReasAbsolute);
			byRet[off + 3]= Convert.ToByte(ReasPerHead);
			Array.Copy(ConvLELong(ErrorMsrmnt_L), 0, byRet, off+ 4, 4);
			Array.Copy(ConvLEShort(ErrorMsrmnt_H), 0, byRet, off+ 8, 2);
			byRet[off + 10]= Convert.ToByte(Temp);
			byRet[off + 11]= OverTemp1;
			byRet[off + 12]= OverTemp2;
			// Copies exactly 11 bytes, so a Fill array shorter than that makes Array.Copy throw.
			Array.Copy(Fill, 0, byRet, off+13, 11);

			return byRet;
		}

    }      // end of class


    /// <summary>
    /// Keeps the whole 24-byte payload as raw bytes without decoding any fields.
    /// </summary>
    public class NomalEventClass: SCSISJEventClass
    {
		public byte[] EventData;

		public override void Reset()
		{
			EventData= new byte[24];
		}

        public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			// Copies byte by byte into EventData, which must hold 24 bytes; Reset provides that.
			for(int i=0; i<24; ++i)
				EventData[i]= byBuffer[off+i];
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;
			Array.Copy(EventData, 0, byRet, off, 24 );

			return byRet;
		}
    }   // end of class

    public class FormalEventClass: SCSISJEventClass
    {
		public bool		FormatComplete;
		public byte		FormatOptions;
		public ushort   SectorSize;
		public ushort	FormatDefectListLength;
		public byte[]	Fill;

		public override void Reset()
		{
			Fill= new byte[18];
		}

		public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			FormatComplete = Convert.ToBoolean(byBuffer[off+0]);
			FormatOptions = byBuffer[off+1];
			SectorSize= MakeLEShort(byBuffer, off+2);
			FormatDefectListLength = MakeLEShort(byBuffer, off+4);
			// Fill takes the remaining 18 bytes, at payload offsets 6 to 23.
			Array.Copy(byBuffer, off+6, Fill, 0, Fill.Length);
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;

			byRet[off + 0]= Convert.ToByte(FormatComplete);
			byRet[off + 1]= FormatOptions;
			Array.Copy(ConvLEShort(SectorSize), 0, byRet, off+ 2, 2);
			Array.Copy(ConvLEShort(FormatDefectListLength), 0, byRet, off+ 4, 2);
			Array.Copy(Fill, 0, byRet, off+ 6, 18);

			return byRet;
		}

    }   // end of class


	/// <summary>
	/// Splits the payload into three flags, a pad byte, a 12-byte part-number field at offset 4, a
	/// 4-byte one at offset 16 and 4 fill bytes.
	/// </summary>
	public class DownloadEventClass_0: SCSISJEventClass
    {
		public 	bool	Saved;
		public  bool	IPDnld;
		public	bool	ServoDnld;
		public	byte	Pad;
		public	byte[]  IPPartNum;
		public	byte[]	ServoPartNum;
		public	byte[]  Fill;

		public override void Reset()
		{
			IPPartNum= new byte[12];
			ServoPartNum= new byte[4];
			Fill= new byte[4];
		}


		public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			Saved = Convert.ToBoolean(byBuffer[off+ 0]);
			IPDnld= Convert.ToBoolean(byBuffer[off+ 1]);
			ServoDnld= Convert.ToBoolean(byBuffer[off+ 2]);
			Pad= byBuffer[off+ 3];
			Array.Copy(byBuffer, off+4, IPPartNum, 0, IPPartNum.Length);
			Array.Copy(byBuffer, off+16, ServoPartNum, 0, ServoPartNum.Length);
			Array.Copy(byBuffer, off+20, Fill, 0, Fill.Length);
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;

			byRet[off + 0]= Convert.ToByte(Saved);
			byRet[off + 1]= Convert.ToByte(IPDnld);
			byRet[off + 2]= Convert.ToByte(ServoDnld);
			byRet[off + 3]= Pad;
			Array.Copy(IPPartNum, 0, byRet, off+4, 12);
			Array.Copy(ServoPartNum, 0, byRet, off+16, 4);
			Array.Copy(Fill, 0, byRet, off+20, 4);

			return byRet;
		}
    }  // end of class

	/// <summary>
	/// The record order differs from the declaration order. IPPartNum sits at payload offset 4 and
	/// ProductRevLevel at offset 16, and SetValue and GetByteData use the same order.
	/// </summary>
	public class DownloadEventClass_1: SCSISJEventClass
    {
		public  bool	NewCode;
		public	byte[]	Pad;
		public	byte[]	ProductRevLevel;
		public	byte[]	IPPartNum;
		public	byte[]	SPPartNum;

		public override void Reset()
		{
			Pad= new byte[3];
			ProductRevLevel= new byte[4];
			IPPartNum= new byte[12];
			SPPartNum= new byte[4];
		}


		public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+ 8;

			NewCode = Convert.ToBoolean(byBuffer[off+ 0]);
			Array.Copy(byBuffer, off+ 1, Pad, 0, Pad.Length);
			Array.Copy(byBuffer, off+4, IPPartNum, 0, IPPartNum.Length);
			Array.Copy(byBuffer, off+16, ProductRevLevel, 0, ProductRevLevel.Length);
			Array.Copy(byBuffer, off+20, SPPartNum, 0, SPPartNum.Length);
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off=8;

			byRet[off + 0]= Convert.ToByte(NewCode);
			Array.Copy(Pad, 0, byRet, off+1, 3);
			Array.Copy(IPPartNum, 0, byRet, off+4, 12);
			Array.Copy(ProductRevLevel, 0, byRet, off+16, ProductRevLevel.Length);
			Array.Copy(SPPartNum, 0, byRet, off+20, 4);

			return byRet;
		}
    }  // end of class


    /// <summary>
    /// Like NomalEventClass, stores the 24-byte payload as raw bytes, but copies it with
    /// Array.Copy.
    /// </summary>
    public class UserDefEventClass: SCSISJEventClass
    {
		public byte[]   UserData;

		public override void Reset()
		{
			UserData= new byte[24];
		}

        public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			Array.Copy(byBuffer, off, UserData, 0, UserData.Length);
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;
			Array.Copy(UserData, 0, byRet, off, 24 );

			return byRet;
		}

    }

    public class ModeSelEventClass: SCSISJEventClass
    {
        public bool	    Saved;
        public byte  	PageCount;
        public byte[]	ModePageData=null;

	    public  override void Reset()
		{
		   	ModePageData= new byte[22];
		}

        public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			Saved=Convert.ToBoolean(byBuffer[off]);
			PageCount= byBuffer[off+1];
			// Mode page bytes fill payload offsets 2 to 23, which is 22 bytes, and ModePageData
			// must be Reset-allocated to that size.
			System.Array.Copy(byBuffer, off+2, ModePageData, 0, ModePageData.Length);
		}

		public  override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;
			byRet[off+0]= Convert.ToByte(Saved);
			byRet[off+1]= PageCount;
			Array.Copy(ModePageData, 0, byRet, off+2, 22);

            return byRet;
		}

    }   // end of class

    public class SenseEventClass: SCSISJEventClass
    {
        public byte  	SenseKey;
        public byte  	SenseCode;
        public byte  	SenseQual;
        public byte  	Pad_0;
        public uint 	Information;
        public byte		Pad_1;
        public byte 	SenseKeyBits;
        public ushort 	SenseKeyBytes;
        public byte[]  	Cdb=null;

        public override void Reset()
		{
		   	Cdb= new byte[12];
		}

        public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			SenseKey= byBuffer[off+ 0];
			SenseCode= byBuffer[off+ 1];
			SenseQual= byBuffer[off+ 2];
			Pad_0= byBuffer[off+ 3];
			Information= (uint)MakeLELong(byBuffer, off+4);
			Pad_1= byBuffer[off+ 8];
			SenseKeyBits= byBuffer[off+ 9];
			SenseKeyBytes= MakeLEShort(byBuffer, off+10);
			// Cdb takes the last 12 payload bytes, at offsets 12 to 23.
			Array.Copy(byBuffer, off+12, Cdb, 0, Cdb.Length);
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;
			
			byRet[off+ 0]= SenseKey;
			byRet[off+ 1]= SenseCode;
			byRet[off+ 2]= SenseQual;
			byRet[off+ 3]= Pad_0;
			Array.Copy(ConvLELong(Information), 0, byRet, off+ 4, 4);
			byRet[off+ 8]= Pad_1;
			byRet[off+ 9]= SenseKeyBits;
			Array.Copy(ConvLEShort(SenseKeyBytes), 0, byRet, off+ 10, 2);
			Array.Copy(Cdb, 0, byRet, off+ 12, 12);

			return byRet;
		}

    } // end of class

    public class StartStopClass: SCSISJEventClass
    {
        public bool  	Start;
        public byte	 	StartAttempts;
        public ushort	StartCurrent;
        public uint  	StartPOH;
        public byte[]	Fill=null;

        public override void Reset()
		{
			Fill= new byte[16];
		}

		public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			Start= Convert.ToBoolean(byBuffer[off+0]);
			StartAttempts= byBuffer[off+1];
			StartCurrent= MakeLEShort(byBuffer, off+2);
			StartPOH= (uint)MakeLELong(byBuffer, off+4);
			// Fill covers the 16 bytes after StartPOH, at offsets 8 to 23.
			Array.Copy(byBuffer, off+8, Fill, 0, Fill.Length);
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;
			
			byRet[off+0]= Convert.ToByte(Start);
			byRet[off+1]= StartAttempts;
			Array.Copy(ConvLEShort(StartCurrent), 0, byRet, off+2, 2);
			Array.Copy(ConvLELong(StartPOH), 0, byRet, off+4, 4);
			Array.Copy(Fill, 0, byRet, off+8, 16);

			return byRet;
		}

    }   // end of class

    public class SafeEventClass: SCSISJEventClass
    {
        public uint  	LastSafeCyl;
        public byte  	LastSafeHd;
        public byte  	CurrBand;
        public ushort	NumSteps;
        public bool  	HeadUnloadDone;
        public byte[]	Fill=null;

        public override void Reset()
		{
			Fill= new byte[15];
		}

        public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			LastSafeCyl= (uint)MakeLELong(byBuffer, off+ 0);
			LastSafeHd= byBuffer[off+ 4];
			CurrBand= byBuffer[off+ 5];
			NumSteps= MakeLEShort(byBuffer, off+ 6);
			HeadUnloadDone= Convert.ToBoolean(byBuffer[off+ 8]);
			// Fill covers 15 bytes starting at offset 9, just after the one-byte HeadUnloadDone
			// flag.
			Array.Copy(byBuffer, off+ 9, Fill, 0, Fill.Length);
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;

			Array.Copy(ConvLELong(LastSafeCyl), 0, byRet, off+ 0, 4);
			byRet[off+ 4]= LastSafeHd;
			byRet[off+ 5]= CurrBand;
			Array.Copy(ConvLEShort(NumSteps), 0, byRet, off+ 6, 2);
			byRet[off+ 8]= Convert.ToByte(HeadUnloadDone);
			Array.Copy(Fill, 0,byRet ,off+ 9, 15);

			return byRet;
		}

    }  // end of class

    public class HardwareErrorClass: SCSISJEventClass
    {
		public byte 	DestReqServo;
        public byte 	LastReqServo;
        public byte 	PrimaryRetryCount;
        public byte	 	SecondaryRetryCount;
        public uint 	Seeks_L;
        public uint 	DestCylServo;
        public byte 	DestHdServo;
        public byte 	Pad;
        public ushort 	Sector;
        public uint 	LastCylServo;
        public byte 	LastHdServo;
        public byte[]	Fill=null;

        public override void Reset()
		{
			Fill= new byte[3];
		}

		public override void SetValue(byte[] byBuffer, int iIndex)
		{
			int off= iIndex+8;

			DestReqServo= byBuffer[off+ 0];
			LastReqServo= byBuffer[off+ 1];
			PrimaryRetryCount= byBuffer[off+ 2];
			SecondaryRetryCount= byBuffer[off+ 3];
			Seeks_L= (uint)MakeLELong(byBuffer, off+4);
			DestCylServo= (uint)MakeLELong(byBuffer, off+8);
			DestHdServo= byBuffer[off+ 12];
			Pad= byBuffer[off+ 13];
			Sector= MakeLEShort(byBuffer, off+14);
			LastCylServo= (uint)MakeLELong(byBuffer, off+16);
			LastHdServo= byBuffer[off+ 20];
			// The 3 Fill bytes complete the payload at offsets 21 to 23.
			Array.Copy(byBuffer, off+ 21, Fill, 0, Fill.Length);
		}

		public override byte[] GetByteData()
		{
			int off;
			byte[] 	byRet= new byte[32];

			off= 8;
			
			byRet[off+ 0]= DestReqServo;
			byRet[off+ 1]= LastReqServo;
			byRet[off+ 2]= PrimaryRetryCount;
			byRet[off+ 3]= SecondaryRetryCount;
			Array.Copy(ConvLELong(Seeks_L), 0, byRet, off+ 4, 4);
			Array.Copy(ConvLELong(DestCylServo), 0, byRet, off+ 8, 4);
			byRet[off+ 12]= DestHdServo;
			byRet[off+ 13]= Pad;
			Array.Copy(ConvLEShort(Sector), 0, byRet, off+ 14, 2);
			Array.Copy(ConvLELong(LastCylServo), 0, byRet, off+ 16, 4);
			byRet[off+ 20]= LastHdServo;
			Array.Copy(Fill, 0, byRet, off+ 21, 3);


			return byRet;
		}

    }     // end of class

    // SSB로그 엔트리 
    public class SSBLogEntry
    {
		public byte m_ID;
		public ulong	m_CurrentTime;
		public SSBLogHeader	m_SSBLogHeader= null;
		/// <summary>
		/// Typed as the base class, so it can hold any of the layouts above. It is null until
		/// assigned.
		/// </summary>
		public SCSISJEventClass	m_SSBLogData= null;
	}// end of class

} // End Of namespace
