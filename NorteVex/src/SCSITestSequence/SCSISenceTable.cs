/*
 * Maps sense key, code and qualifier triples to message text. The table is a list of SenseEntry
 * items searched in order.
 */
using System.Collections;

namespace NorteVex.SCSITestSequence
{	/////////////////////////////////////////////////////////////
	/// SenseTable
	///			Sense Table Class
	/////////////////////////////////////////////////////////////
	public class SenseTable : ArrayList
	{
		public SenseTable()
			: base()
		{
		}

		/// <summary>
		/// Linear search that returns the message of the first matching entry. With duplicate
		/// triples, the one added first wins. Every item must be a SenseEntry, or the cast throws.
		/// </summary>
		public string GetSenseMessage(byte bKey, byte bCode, byte bQual)
		{
			for(int i=0;i < this.Count;i++)
			{
				SenseEntry se = (SenseEntry)this[i];
				if(se.IsEqual(bKey, bCode, bQual))
					return(se.m_strMsg);
			}
			// An empty string means no entry matched, including when the table is empty.
			return("");
		}
	}

	#region Sense Entry Class
	
	/////////////////////////////////////////////////////////////
	/// Sense Entry Class
	/////////////////////////////////////////////////////////////
	public class SenseEntry
	{
		public byte m_bKey;			// Key
		public byte m_bCode;		// Code
		public byte m_bQual;		// Qaulifier
		public string m_strMsg;		// Message

		public SenseEntry(byte bKey, byte bCode, byte bQual, string strMsg)
		{
			m_bKey = bKey;
			m_bCode = bCode;
			m_bQual = bQual;
			m_strMsg = strMsg;
		}

		/// <summary>
		/// All three bytes must match; there is no wildcard value.
		/// </summary>
		public bool IsEqual(byte bKey, byte bCode, byte bQual)
		{
			bool isEqual = false;
			if( (m_bKey == bKey) && (m_bCode == bCode) && (m_bQual == bQual))
				isEqual = true;
			return(isEqual);
		}
	}
	#endregion
}//End Of Namespace
