/*
 * Converts a string to bytes by encoding it as UTF-7 and replacing each byte b with 255 minus b.
 * Decode applies the same inversion, which undoes itself, and then decodes UTF-7.
 */
using System.Text ;

namespace NorteVex.Common
{
	/// <summary>
	/// Str2BinClass の概要の説明です。
	/// </summary>
	public class Str2BinClass
	{
		public Str2BinClass()
		{
		}
		/// <summary>
		/// 文字列を難読化処理する
		/// </summary>
		/// <param name="strData">入力文字列</param>
		/// <returns>難読化処理結果</returns>
		public byte[] Encode(string strData)
		{
			int i;
			byte[] binData = System.Text.Encoding.UTF7.GetBytes(strData);
			for (i = 0; i < binData.Length; i++)
			{
				// 'A' encodes to 0x41 in UTF-7 and is stored as 0xBE.
				binData[i] = (byte)(0xff - binData[i]);
			}
			return binData;
		}
		/// <summary>
		/// 難読化されたデータを文字列に戻す
		/// </summary>
		/// <param name="binData">難読化されたデータ</param>
		/// <returns>文字データ</returns>
		public string Decode(byte[] binData)
		{
			int i;
			string strData="";
			byte[] newData = new byte[binData.Length];
			for (i = 0; i < binData.Length; i++)
			{
				newData[i] = (byte)(0xff - binData[i]);
			}
			strData = System.Text.Encoding.UTF7.GetString(newData, 0, newData.Length);
			return strData;
		}
	}
}
