/*
 * Sorts track records by zone, then cylinder, then head, and sector records by sector number,
 * through the non-generic IComparer interface. Each comparer reads its public Key field on every
 * call, and each casts both arguments to its own record type.
 */
using System.Collections;

namespace NorteVex.ATAQualenixTestSequence
{
	public class PDComparer : IComparer
	{
		public enum SortKey {CHS};
		/// <summary>
		/// An unset Key is CHS, the enum's only and zero value.
		/// </summary>
		public SortKey Key ;

		public int Compare(object x,object y)
		{
			PDTrackData pdCmpX = (PDTrackData)x;
			PDTrackData pdCmpY = (PDTrackData)y;
		
			switch(Key)
			{
				case SortKey.CHS :
					// Zone ranks first, so zone 1 cylinder 900 sorts before zone 2 cylinder 10.
					if (pdCmpX.btZone < pdCmpY.btZone)
						return -1;
					else if (pdCmpX.btZone == pdCmpY.btZone)
					{
						if (pdCmpX.ulCylinder < pdCmpY.ulCylinder)
							return -1;
						else if (pdCmpX.ulCylinder == pdCmpY.ulCylinder)
						{
							// Head breaks ties only when zone and cylinder are equal.
							if (pdCmpX.btHead < pdCmpY.btHead)
								return -1;
							else if (pdCmpX.btHead == pdCmpY.btHead)
								return 0;
							else
								return 1;
						}
						else
							return 1;
					}
					else
						return 1;
					
				default :
					return 1;
			}
		}
	}

	public class PDSctComparer : IComparer
	{
		public enum SortKey {Sector};
		public SortKey Key ;

		public int Compare(object x,object y)
		{
			PDSectData pdSecCmpX = (PDSectData)x;
			PDSectData pdSecCmpY = (PDSectData)y;
		
			switch(Key)
			{
				case SortKey.Sector :
					// Equal sectors return 0, leaving their relative order to the sort routine.
					if (pdSecCmpX.uiSector < pdSecCmpY.uiSector)
						return -1;
					else if (pdSecCmpX.uiSector == pdSecCmpY.uiSector)
						return 0;
					else
						return 1;
					
				default :
					return 1;
			}
		}
	}
}
