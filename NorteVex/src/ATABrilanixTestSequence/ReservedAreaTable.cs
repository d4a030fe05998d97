using System;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// Summary description for ReservedAreaTable.
	/// </summary>
	public class ReservedAreaTable
	{
		/// <summary>
		/// Holds the primary and backup LBA of a reserved-area table together with its length.
		/// </summary>
		public UInt64 PrimaryLBA;
		public UInt64 Backup_LBA;
		public short  Lengh;
	}
}
