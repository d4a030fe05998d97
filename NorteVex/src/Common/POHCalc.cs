namespace NorteVex.Common
{
	public class POHCalc
	{
		// POH and POS convert
		public string GetPOHLog(ulong poh, ushort pos)
		{
			int dd=0,hh=0;
			int min2=0, sec2=0;
			int lbp2=0, rbp2=0;
			if (poh != 0)
			{
				// poh counts hours: 50 gives 2 days 2 hours.
				dd = (int)(poh / 24);
				hh = (int)(poh % 24);
			}

			if (pos != 0)
			{
				// pos counts tenths of a second: 6150 gives 10 min 15 sec.
				min2 = (pos / 600);
				sec2 = (pos % 600) / 10;
				rbp2 = (pos % 600) % 10;
				if (min2 > 6)
				{
					lbp2 = (min2 / 6);
				}
			}

			// hours / min2=xxx /(xxxx days / xx hour / xx sec2: xx/10)
			string POHLog;
			POHLog = poh + "." + lbp2 + " hours /( " + dd + " days  / " + hh + " hours / " + min2 + " min / " + sec2 + " sec )";

			return (POHLog);
		}

	}
}
