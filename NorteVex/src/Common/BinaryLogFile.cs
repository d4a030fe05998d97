/*
 * Writes and reads a binary log format in which each record starts with a 16-byte header of four
 * little-endian UInt32 values (total record size, record type code, revision, header size)
 * followed by a body. Open creates or appends to the file and remembers where the new record
 * begins. A header that SaveLogHeader writes there can later be rewritten in place by
 * SaveLogHeaderUpDate. DecodeResultLog walks a file header by header, hands each known record type
 * to its decoder object and skips the rest. The remaining methods are primitive encoders and
 * decoders that wrap the caller's stream in a fresh BinaryReader or BinaryWriter on each call, so
 * reads must follow the same order and widths as the writes.
 */
#region using ディレクティブ
using System;
using System.Collections;
using System.IO;
using System.Data.Odbc;
using System.Text;
using NorteVex.GUI;
using NorteVex.ATATestSequence;
#endregion

namespace NorteVex.Common
{
	/// <summary>
	/// BinaryLogFile の概要の説明です。
	/// </summary>
	public class BinaryLogFile : LogFile
	{
		/// <summary>The header SaveLogHeader writes (four UInt32) and a step name field.</summary>
		public const int STANDARD_HEADER_LEN = 16;
		public const int STEP_NAME_LEN = 30;

		/// <summary>Record types of the steps Decode reads (the codes BLBViewForm decodes).</summary>
		public enum EnumTestNo : uint
		{
			/// <summary>
			/// DecodeResultLog gives each of these four codes its own decoder type; any other code
			/// read from a header is skipped by its record size.
			/// </summary>
			IdentifyCheck = 0xF003,
			ZoneInformation = 0xF004,
			InitialReadWriteCheck = 0xF010,
			CheckDefectMap = 0xF040,
		}

		/// <summary>
		/// Stream position at the moment of the latest Open: zero for a newly created file, the
		/// previous file length when appending. SaveLogHeaderUpDate seeks back here, so it only
		/// targets the record started by the most recent Open on this instance.
		/// </summary>
		private long		m_StartPosition ;

		public BinaryLogFile()
		{
			// logDir is taken from the shared TextLogFolder setting at construction time.
			logDir = NorteVex.GUI.Form1.FileFolderNames.TextLogFolder;
		}

		#region public method
		/// <summary>
		/// ファイルを書き込み用にオープンする
		/// ファイルはＨＤＤのシリアル番号とＨＤＤポートで一意に決定される
		/// </summary>
		/// <param name="hd">ＨＤＤの固定情報</param>
		/// <param name="portNum">ＨＤＤポート</param>
		/// <param name="bAppend">追加書き込みフラグ</param>
		/// <returns>Streamファイルストリーム</returns>
		public Stream Open(HDDInfoStruct hd, int portNum, bool bAppend)
		{
			// The file is named after the port inside the folder chosen for this drive, e.g. port
			// 2 gives port2.blb; the folder goes through CheckAndCreateDirectory before the file
			// is opened.
			string logFolder = GetLogFolderName(hd);
			CheckAndCreateDirectory(logFolder);
			string logFile = logFolder + "\\" + "port" + portNum.ToString() + ".blb";

			FileStream fs;
			// Append places the stream at the current end of file, while Create truncates an
			// existing file to zero length; either mode creates a missing file.
			if (bAppend)
			{
				fs = new FileStream(logFile, FileMode.Append);
			}
			else
			{
				fs = new FileStream(logFile, FileMode.Create);
			}
			// Recorded before anything is written, so SaveLogHeaderUpDate can return to the first
			// byte of this record. In Append mode FileStream rejects seeks before the initial end,
			// and this position is exactly that end, so the later rewrite is allowed.
			m_StartPosition = fs.Position;
			return (Stream)fs;
		}
		
		/// <summary>
		/// ファイルを書き込み用にオープンする
		/// </summary>
		/// <param name="filepath">ファイルパス</param>
		/// <param name="bAppend">追加書き込みフラグ</param>
		/// <returns>Streamファイルストリーム</returns>
		public Stream Open(string filepath, bool bAppend)
		{
			// Same as the drive-based overload but with an explicit path; no folder is checked or
			// created here.
			FileStream fs;
			if (bAppend)
			{
				fs = new FileStream(filepath, FileMode.Append);
			}
			else
			{
				fs = new FileStream(filepath, FileMode.Create);
			}
			m_StartPosition = fs.Position;
			return (Stream)fs;
		}

		/// <summary>
		/// 解析済み結果ログファイル、ＢＩＮ形式をデコードする
		/// </summary>
		/// <param name="strPath">入力ログファイルのパス</param>
		/// <returns>デコードしたテスト結果のリスト</returns>
		public ArrayList DecodeResultLog(string strPath)
		{
			uint	uiSizeAll = 0;
			uint	uiOrig = 0;
			uint	uiRev = 0;
			uint	uiSizeHead = 0;
			uint	uiDecSize;
			FileStream fs_bin;
			ATATests aTest =null;
			ArrayList arlist = new ArrayList();

			// A missing file yields an empty list. Otherwise records are read back to back until
			// the position reaches the file length, so each decoder must leave the stream exactly
			// at the next header.
			if (File.Exists(strPath) == true)
			{
				fs_bin = new FileStream(strPath, FileMode.Open);
				BinaryReader binReader = new BinaryReader(fs_bin);

				// ReadLogHeader advances fs_bin by 16 bytes itself; binReader only serves to
				// compare the position and length of the shared underlying stream.
				while(binReader.BaseStream.Position < binReader.BaseStream.Length)
				{ 
					// ＢＩＮヘッダのデコード
					ReadLogHeader(ref uiSizeAll, ref uiOrig, ref uiRev, ref uiSizeHead, fs_bin);

					uiDecSize = uiSizeHead;

					// ログの種別毎に処理を行う
					switch (uiOrig)
					{
						// A known type code gets a fresh decoder object, which reads its own body
						// from fs_bin in DecodeBinFile.
						case (uint)EnumTestNo.IdentifyCheck:
							aTest = new IdentifyCheck();
							break;
						case (uint)EnumTestNo.CheckDefectMap:
							aTest = new CheckDefectMapTest();
							break;
						case (uint)EnumTestNo.InitialReadWriteCheck:
							aTest = new ATAReadWriteTest();
							break;
						case (uint)EnumTestNo.ZoneInformation:
							aTest = new CZoneInformation();
							break;
						default:
							aTest = null;
							// 特に解析をせず読み捨てる
							if ((fs_bin.Length - fs_bin.Position) >= (uiSizeAll - 16))
							{
								// uiSizeAll counts the 16 header bytes already read, so the body
								// to skip is uiSizeAll - 16; a record of size 100 skips 84 bytes.
								// The seek happens only when that many bytes remain.
								fs_bin.Seek(uiSizeAll - 16, SeekOrigin.Current);
							}
							break;
					}
					if (aTest != null)
					{
						// The type code is stored on the object before decoding, and decoded
						// objects are added in file order.
						aTest.m_uiOrigCode = uiOrig;
						// デコードする
						aTest.DecodeBinFile(fs_bin, uiSizeAll, uiRev, uiDecSize, uiOrig);
						arlist.Add(aTest);
					}
				}
				binReader.Close();
				fs_bin.Close();
			}
			return arlist;
		}
		public void DecodeResultLog(ref ArrayList alResults, string strPath)
		{
			// An empty list returns without touching the disk; otherwise strPath is opened with
			// OpenOrCreate for writing and closed at once, which creates it if absent and leaves
			// existing contents unchanged.
			if (alResults.Count <= 0)
			{
				return;
			}
			FileStream fs_Bin = new System.IO.FileStream(strPath,System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
			fs_Bin.Close();
		}

		#region 読み書き処理

		/// <summary>
		/// Writes the 16-byte header at the current position in the order total size, type code,
		/// revision, header size; ReadLogHeader reads back the same order.
		/// </summary>
		public void SaveLogHeader(uint uiSizeAll, uint uiOrig, uint uiRev, uint uiSizeHead, Stream srmBin)
		{
			//全体のサイズ
			WriteUInt32(uiSizeAll , srmBin);

			//元データ種別
			WriteUInt32(uiOrig , srmBin);

			//元データのリビジョン
			WriteUInt32(uiRev, srmBin);

			//ヘッダサイズ
			WriteUInt32(uiSizeHead, srmBin);
		}

		/// <summary>
		/// Saves the caller's position, rewrites the 16 bytes at m_StartPosition, then restores the
		/// position so later body writes continue where they left off. The stream must be the one
		/// returned by the latest Open, and a header must already occupy that spot, or body bytes
		/// are overwritten.
		/// </summary>
		public void SaveLogHeaderUpDate(uint uiSizeAll, uint uiOrig, uint uiRev, uint uiSizeHead, Stream srmBin)
		{
			//現在位置退避
			long Pos = srmBin.Position;

			//ヘッダー位置に移動
			srmBin.Position = m_StartPosition;

			SaveLogHeader(uiSizeAll, uiOrig, uiRev, uiSizeHead, srmBin);

			//現在位置復帰
			srmBin.Position = Pos;
		}

		/// <summary>
		/// Consumes 16 bytes; BinaryReader throws EndOfStreamException if fewer remain, and
		/// DecodeResultLog lets it propagate.
		/// </summary>
		public void ReadLogHeader(ref uint uiSizeAll, ref uint uiOrig, ref uint uiRev, ref uint uiSizeHead, Stream srmBin)
		{
			//全体のサイズ
			uiSizeAll = ReadUInt32(srmBin);
			
			//元データ種別
			uiOrig = ReadUInt32(srmBin);
			
			//元データのリビジョン
			uiRev = ReadUInt32(srmBin);

			//ヘッダサイズ
			uiSizeHead = ReadUInt32(srmBin);
		}
		
		public void WriteByte(byte data, Stream stream)
		{
			//
			// BinaryWriter.Write(byte) メソッドを用いて、引数dataを
			// バイナリ ストリームに書き込みます。
			//
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(data);
		}
		
		public void WriteBytes(byte data, int count, Stream stream)
		{
			//
			// BinaryWriter.Write(byte) メソッドを用いて、引数dataを
			// バイナリ ストリームにcount回書き込みます。
			//
			int i;
			BinaryWriter writer = new BinaryWriter(stream);
			// A count of zero or less writes nothing; WriteStrToChars uses this to pad fixed-width
			// fields with zero bytes.
			for (i = 0; i < count; i++)
			{
				writer.Write(data);
			}
		}
		
		public byte[] ReadBytes(int count, Stream stream)
		{
			//
			// BinaryReader.ReadBytes(int)メソッドを用いて、
			// Streamから読み込みます		
			//
			BinaryReader reader = new BinaryReader(stream);
			// Returns fewer than count bytes, possibly an empty array, when the stream ends first.
			return reader.ReadBytes(count);
		}
		
		/// <summary>
		/// Layout: two Int32 dimensions, then every byte row by row. A 2x3 array takes 8 + 6 = 14
		/// bytes, and element [1,0] is the fourth data byte.
		/// </summary>
		public void WriteByteOfTwoDimensions(byte[,] data, Stream stream)
		{
			//
			// バイナリ ストリームに書き込む為のヘルパークラス
			//
			BinaryWriter writer = new BinaryWriter(stream);
			
			//２次元の配列サイズを書き込む
			writer.Write(data.GetLength(0));
			writer.Write(data.GetLength(1));

			//２次元配列をシーケンシャルデータに戻して書き込む
			for (int i = 0; i < data.GetLength(0); i++)
			{
				for (int j = 0; j < data.GetLength(1); j++)
				{
					writer.Write(data[i, j]);
				}
			}
		}

		//２次元データが欲しい場合のサンプルです
		public byte[,] ReadByteOfTwoDimensions(Stream stream)
		{
			//
			// バイナリ ストリームから読み込む為のヘルパークラス
			//
			BinaryReader reader = new BinaryReader(stream);

			//２次元の配列サイズを読み込む
			byte[,] data = new byte[reader.ReadUInt32(), reader.ReadUInt32()];

			//２次元配列をシーケンシャルデータで読み込む
			for (int i = 0; i < data.GetLength(0); i++)
			{
				// The two size reads in the array creation above run left to right, so the first
				// stored value becomes the row count, matching WriteByteOfTwoDimensions. Reading
				// the Int32 sizes as UInt32 gives the same value for any size that was written.
				for (int j = 0; j < data.GetLength(1); j++)
				{
					data[i, j] = reader.ReadByte();
				}
			}

			return data;
		}

		//２次元データが欲しい場合のサンプルです
		public void WriteUShortOfTwoDimensions(ushort[,] data, Stream stream)
		{
			// Each ushort is stored low byte first in a row-major byte buffer; the stream then
			// gets rows, columns, buffer length and the buffer. In a 2x3 array, [1,2] = 0x1234
			// lands at index 1*3*2 + 2*2 = 10 as 0x34 and at index 11 as 0x12, giving 12 header
			// bytes plus 12 data bytes.
			int iIDataMx = data.GetLength(0);
			int iJDataMx = data.GetLength(1);
			int iDataSize = 2;
			//
			// バイナリ ストリームに書き込む為のヘルパークラス
			//

			byte[] bufOut = new byte[iIDataMx * iJDataMx * iDataSize];
			int i, j, k;
			for (i = 0; i < iIDataMx; i++)
			{
				for (j = 0; j < iJDataMx; j++)
				{
					for (k = 0; k < iDataSize; k++)
					{
						bufOut[i * iJDataMx * iDataSize + j * iDataSize + k] = 
							(byte)(data[i, j] >> (8 * k));
					}
				}
			}

			BinaryWriter writer = new BinaryWriter(stream);
			//２次元の配列サイズを書き込む
			writer.Write(iIDataMx);
			writer.Write(iJDataMx);
			writer.Write(bufOut.Length);

			//２次元配列をシーケンシャルデータに戻して書き込む
			for (i = 0; i < bufOut.Length; i++)
			{
				writer.Write(bufOut[i]);
			}

		}

		//２次元データが欲しい場合のサンプルです
		public ushort[,] ReadUShortOfTwoDimensions(Stream stream)
		{
			//
			// バイナリ ストリームから読み込む為のヘルパークラス
			//
			BinaryReader reader = new BinaryReader(stream);

			// Reads the layout that WriteUShortOfTwoDimensions produces. The stored byte count
			// decides how many bytes are consumed, while rows and columns decide the shape. Each
			// element is rebuilt by OR-ing byte k shifted left by 8*k.
			int iIDataMx = reader.ReadInt32();
			int iJDataMx = reader.ReadInt32();
			int iDataSize  = 2;
			byte[] bufIn = new byte[reader.ReadInt32()];
			ushort[,] data = new ushort[iIDataMx, iJDataMx];
			int i, j, k;
			for (i = 0; i < bufIn.Length; i++)
			{
				bufIn[i] = reader.ReadByte();
			}


			//２次元配列をシーケンシャルデータで読み込む
			for (i = 0; i < iIDataMx; i++)
			{
				for (j = 0; j < iJDataMx; j++)
				{
					data[i, j] = 0;
					for (k = 0; k < iDataSize; k++)
					{
						data[i, j] |= (ushort)(bufIn[i * iJDataMx * iDataSize + 
							j * iDataSize + k] << (8 * k));
					}
				}
			}

			return data;
		}

		public void WriteBool(bool data, Stream stream)
		{
			// A bool takes one byte, 1 or 0.
			if (data == true)
			{
				WriteByte(1, stream);
			}
			else
			{
				WriteByte(0, stream);
			}
		}
		public bool ReadBool(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);

			byte data = reader.ReadByte();
			// Any nonzero byte, such as 0x02, reads as true; only 0x00 gives false.
			if (data == 0x00)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// The bytes go out with no length prefix, so the reader must know the count in advance.
		/// </summary>
		public void WriteBuffer(byte[] data, Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(data);
		}

		/// <summary>
		/// Each uint goes out as four little-endian bytes with no count prefix; an empty array
		/// writes nothing.
		/// </summary>
		public void WriteBufferUint(uint[] data, Stream stream)
		{
			int i;
			BinaryWriter writer = new BinaryWriter(stream);
			for(i = 0; i< data.Length; i++)
				writer.Write(data[i]);
		}

		//
		// BinaryFile.ReadByte(Stream) メソッド。
		//  BinaryReader.ReadByte()メソッドを用いて、
		//  Streamから1バイトを読み込みます。
		public byte ReadByte(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			return reader.ReadByte();
		}

		//
		// BinaryFile.WriteUInt64(ulong) メソッド
		// BinaryWriter.Write(ulong) メソッドを用いて、引数dataを
		// バイナリ ストリームに書き込みます。
		//
		public void WriteUInt64(UInt64 data, Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(data);
		}
		//
		// BinaryFile.ReadUInt64(Stream) メソッド
		//	BinaryReader.ReadUInt64() メソッドを用いて、
		//  Streamから符号なし64ビット整数を読み込みます
		public UInt64 ReadUInt64(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			return reader.ReadUInt64();
		}

		//
		// BinaryFile.WriteUInt32(uint) メソッド
		// BinaryWriter.Write(uint) メソッドを用いて、引数dataを
		// バイナリ ストリームに書き込みます。
		//
		public void WriteUInt32(uint data, Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(data);
		}
		//
		// BinaryFile.ReadUInt32(Stream) メソッド
		//	BinaryReader.ReadUInt32() メソッドを用いて、
		//  Streamから符号なし32ビット整数を読み込みます
		public uint ReadUInt32(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			return reader.ReadUInt32();
		}

		//
		// 小数点以下nまでdouble型の変数dataをUInt64型の変数に割り当てる。
		// BinaryWriter.Write(ulong) メソッドを用いて、
		// バイナリ ストリームに書き込みます。
		//
		public void WriteDoubleToUInt64(double data, int n, Stream stream)
		{
			//
			// 小数点以下nまでdouble型の変数dataをUInt64型の変数に割り当てる。
			//
			UInt64 temp = (UInt64)Math.Floor(data * Math.Pow(10, n));

			//
			//BinaryWriter.Write(ulong) メソッドを用いて、
			// バイナリ ストリームに書き込みます。
			//
			BinaryWriter writer = new BinaryWriter(stream);
			// The value is scaled by 10^n and floored, which drops digits past the n-th decimal:
			// 3.75 with n = 1 becomes 37, and ReadUint64ToDouble(1) turns that back into 3.7.
			writer.Write(temp);
		}
		//
		// BinaryReader.ReadUInt64()メソッドを用いて、
		// Streamから読み込んだ値を倍精度浮動小数点に変換します。
		public double ReadUint64ToDouble(int n, Stream stream)
		{
			//
			// 入力ストリームから符号なし64ビット整数を得る。
			//
			BinaryReader reader = new BinaryReader(stream);
			// Multiplies by 10^-n, reversing WriteDoubleToUInt64 with the same n.
			UInt64 a = reader.ReadUInt64();

			//得た符号なし64ビット整数を、小数点以下nまでで分けて、double型の変数に割り当てる。
			return a * Math.Pow(10, -n);
		}
		public double ReadInt64ToDouble(int n, Stream stream)
		{
			//
			// 入力ストリームから64ビット整数を得る。
			//
			BinaryReader reader = new BinaryReader(stream);
			// The bits are reinterpreted as signed, so a stored 0xFFFFFFFFFFFFFFFF reads as -1 and
			// gives -0.01 for n = 2.
			Int64 a = (Int64)reader.ReadUInt64();

			//得た64ビット整数を、小数点以下nまでで分けて、double型の変数に割り当てる。
			return a * Math.Pow(10, -n);
		}
		// float版
		//
		// 小数点以下n+1までfloat型の変数dataをUInt32型の変数に割り当てる。
		// BinaryWriter.Write(uint) メソッドを用いて、
		// バイナリ ストリームに書き込みます。
		//
		public void WriteFloatToUInt32(float data, int n, Stream stream)
		{
			//
			// 小数点以下n+1までfloat型の変数dataをUInt32型の変数に割り当てる。
			//
			UInt32 temp = (UInt32)Math.Floor(data * Math.Pow(10, (n + 1)));

			//
			//BinaryWriter.Write(uint) メソッドを用いて、
			// バイナリ ストリームに書き込みます。
			//
			BinaryWriter writer = new BinaryWriter(stream);
			// Here the scale is 10^(n+1): 3.75 with n = 0 becomes floor(37.5) = 37, and
			// ReadUint32ToFloat(0) gives back 3.7.
			writer.Write(temp);
		}
		//
		// BinaryReader.ReadUInt32()メソッドを用いて、
		// Streamから読み込んだ値を浮動小数点に変換します。
		public float ReadInt32ToFloat(int n, Stream stream)
		{
			//
			// 入力ストリームから32ビット整数を得る。
			//
			BinaryReader reader = new BinaryReader(stream);
			// Signed reinterpretation scaled by 10^-n, not by 10^-(n+1) as in ReadUint32ToFloat; a
			// stored 0xFFFFFFFF reads as -1 before scaling.
			Int32 a = (Int32)reader.ReadUInt32();

			//得た32ビット整数を、小数点以下nまでで分けて、float型の変数に割り当てる。
			return (float)(a * Math.Pow(10, -n));
		}
		public float ReadUint32ToFloat(int n, Stream stream)
		{
			//
			// 入力ストリームから符号なし32ビット整数を得る。
			//
			BinaryReader reader = new BinaryReader(stream);
			UInt32 a = reader.ReadUInt32();

			//得た符号なし32ビット整数を、小数点以下(n+1)までで分けて、float型の変数に割り当てる。
			return (float)(a * Math.Pow(10, -(n + 1)));
		}
		//
		// 小数点以下nまでfloat型の変数dataをUInt16型の変数に割り当てて書き込む。
		//
		public void WriteFloatToUInt16(float data, int n, Stream stream)
		{
			// Scaled by 10^n and floored into two bytes, e.g. 1.25 with n = 2 stores 125.
			UInt16 temp = (UInt16)Math.Floor(data * Math.Pow(10, n));
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(temp);
		}

		//
		// BinaryFile.WriteUInt16(ushort) メソッド
		// BinaryWriter.Write(ushort) メソッドを用いて、引数dataを
		// バイナリ ストリームに書き込みます。
		//
		public void WriteUInt16(UInt16 data, Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(data);
		}
		//
		// BinaryFile.ReadUInt16(Stream) メソッド
		//  BinaryReader.ReadUInt16() メソッドを用いて、
		//  Streamから符号なし16ビット整数を読み込みます。
		//
		public UInt16 ReadUInt16(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			return reader.ReadUInt16();
		}
		
		//
		// BinaryFile.WriteChar(char) メソッド
		// BinaryWriter.Write(char) メソッドを用いて、引数dataを
		// バイナリ ストリームに書き込みます。
		//
		public void WriteChar(char data, Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			// With the default UTF-8 encoding, a char of 0x7F or below takes one byte and other
			// chars take up to three.
			writer.Write(data);
		}
		//
		// BinaryFile.ReadChar(Stream) メソッド
		//	BinaryReader.ReadChar() メソッドを用いて、
		//  Streamから文字を読み込みます
		public char ReadChar(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			return reader.ReadChar();
		}
		
		//
		// BinaryFile.WriteChars(char[]) メソッド
		// BinaryWriter.Write(char[]) メソッドを用いて、引数dataを
		// バイナリ ストリームに書き込みます。
		//
		public void WriteChars(char[] data, int count, Stream stream)
		{
			char[] c = data;
			// If any character is above 0x7F, the whole field is replaced by count zero chars, so
			// every written char is one UTF-8 byte and the field is exactly count bytes. count
			// must not exceed the length of the array being written.
			if(c != null)
			{
				bool bNull = true;

				for(int i=0;i<data.Length;i++)
				{
					char t = c[i];
					char aa = System.Convert.ToChar(0x7f);
					if( aa < t)
					{
						bNull = false;
					}
				}

				if(bNull == false)
				{
					char[] dd = new char[count];
					c = dd;
				}
			}

			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(c, 0, count);
		}
		//
		// BinaryFile.ReadChars(Stream) メソッド
		// BinaryReader.ReadChars()メソッドを用いて、
		// Streamから文字配列を読み込みます
		public char[] ReadChars(int count, Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			return reader.ReadChars(count);
		}
		public void WriteStrToChars(string data, int count, Stream stream)
		{
			// Writes a fixed field of exactly count bytes. An all-ASCII string is cut to count
			// characters and padded with zero bytes, so "ABC" with count 5 gives 'A','B','C',0,0.
			// A null string, or one with any character above 0x7F, yields count zero bytes.
			int			length = 0;
			string str = data;
			if(str != null)
			{
				bool bkKana = true;
				for(int j=0;j<str.Length;j++)
				{
					char t = str[j];
					char aa = System.Convert.ToChar(0x7f);
					if( aa < t)
					{
						bkKana = false;
					}
				}

				if(bkKana == true)
				{
					length = str.Length;
					if(length > count)
						length = count;

					WriteChars(str.ToCharArray(0, length), length, stream);
				}
			}

			length = count - length;
			if(length > 0)
			{
				this.WriteBytes(0, length, stream);
			}
		}

		public string ReadStr(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			return reader.ReadString();
		}

		public void WriteStr(string data, Stream stream)
		{
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(data);
		}

		//バイナリデータに文字数分書き込む
		public void WriteUniCodeChars(char data, int count, Stream stream)
		{
			// Writes count copies of data as UTF-16 code units of two bytes each.
			BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode );
			for(int i=0;i<count;i++)
			{
				writer.Write(data);
			}
		}
		//バイナリデータから１文字読み込む
		public char ReadUnicodeChar(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream, Encoding.Unicode);
			char c = reader.ReadChar();

			return c;
		}

		public void WriteUniCodeStr(string data, int count, Stream stream)
		{
			// Fixed field of count UTF-16 chars (2*count bytes): a shorter string is padded with
			// '\0' chars, and a string of count or more chars is cut to its first count.
			BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode );
			char[] c = data.ToCharArray();
			int length = count - c.Length;
			if(length > 0)
			{
				writer.Write(c, 0 , c.Length);
				WriteUniCodeChars('\0', length, stream);
			}
			else
			{
				writer.Write(c, 0 , count);
			}

		}
		public string ReadUniCodeStr(Stream stream)
		{
			// Reads a length-prefixed string decoded as UTF-16.
			BinaryReader reader = new BinaryReader(stream, Encoding.Unicode);
			return reader.ReadString();
		}

		public string ReadUniCodeStr(int count, Stream stream)
		{
			// Reads count UTF-16 chars and keeps those before the first '\0', reversing
			// WriteUniCodeStr with the same count.
			string str = "";
			BinaryReader reader = new BinaryReader(stream, Encoding.Unicode);

			char[] c = new Char[count];
			c = reader.ReadChars(count);

			for(int i=0;i<c.Length;i++)
			{
				if(c[i] == 0)
					break;
				else
					str = str + Convert.ToString(c[i]);
			}
			return str;
		}
		
		/// <summary>
		/// バイナリから指定サイズ分の文字列を取得
		/// </summary>
		/// <param name="count">文字数</param>
		/// <param name="stream">入力ストリーム</param>
		/// <returns>文字列</returns>
		public string ReadCharsToStr(int count, Stream stream)
		{
			// Reads count chars with the default UTF-8 decoding and keeps those before the first
			// '\0', reversing WriteStrToChars for ASCII text; an all-zero field gives an empty
			// string.
			string str = "";
			char[] c = new Char[count];
			BinaryReader reader = new BinaryReader(stream);

			c = reader.ReadChars(count);

			for(int i=0;i<c.Length;i++)
			{
				if(c[i] == 0)
					break;
				else
					str = str + Convert.ToString(c[i]);
			}
			return str;
		}

		public void WriteDateTime(DateTime data, Stream stream)
		{
			// Eight bytes in all: four for the date, then four for the time.
			WriteDate(data, stream);
			WriteTime(data, stream);
		}
		public DateTime ReadDateTime(Stream stream)
		{
			DateTime data;
			data = new DateTime();
			// ReadDate must run first, because ReadTime rebuilds the value from the year, month
			// and day already in data.
			ReadDate(ref data, stream);
			ReadTime(ref data, stream);

			return data;
		}
		public void WriteDate(DateTime data, Stream stream)
		{
			// Year as UInt16, then month and day as one byte each.
			System.UInt16	Year = (UInt16)data.Year;
			byte			Month = (byte)data.Month;
			byte			Day = (byte)data.Day;

			this.WriteUInt16(Year, stream);
			this.WriteByte(Month, stream);
			this.WriteByte(Day, stream);
		}

		public void ReadDate(ref DateTime data, Stream stream)
		{
			int Year  = this.ReadUInt16(stream);
			int Month = this.ReadByte(stream);
			int Day = this.ReadByte(stream);

			// The DateTime constructor throws ArgumentOutOfRangeException for out-of-range parts,
			// so a stored year, month or day of 0 throws here.
			data =  new DateTime(Year, Month, Day);
		}
		public void WriteTime(DateTime data, Stream stream)
		{
			byte	Hour = (byte)data.Hour;
			byte	Minute = (byte)data.Minute;
			byte	Second = (byte)data.Second;
			byte	Millisecond = (byte)data.Millisecond;

			this.WriteByte(Hour, stream);
			this.WriteByte(Minute, stream);
			this.WriteByte(Second, stream);
			this.WriteByte(Millisecond, stream);
		}
		public void ReadTime(ref DateTime data, Stream stream)
		{
			int Hour = this.ReadByte(stream);
			int Minute = this.ReadByte(stream);
			int Second = this.ReadByte(stream);
			int Millisecond = this.ReadByte(stream);

			// Replaces data with a new value that keeps its date and takes the stored time parts.
			data =  new DateTime(data.Year, data.Month, data.Day, Hour, Minute, Second, Millisecond);
		}
		#endregion
		#endregion
	}
}
