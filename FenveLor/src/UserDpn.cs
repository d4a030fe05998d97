/*
 * Holds a table of rows keyed by a CSN key, each row with a drive part number, model type, bar
 * type and remark. The five fields are kept in five parallel lists that stay aligned by index.
 * Rows come in through add or addrange and go out as arrays, as CSV text or through getDpnModel
 * lookups. SetDefCount marks the current rows as fixed, del removes only rows added after that,
 * and refresh clears the table and resets the mark to 0.
 */
using System;
using System.Collections;

namespace FenveLor
{
	/// <summary>
	/// UserDpn の概要の説明です。
	/// </summary>
	public class UserDpn
	{
		private System.Collections.ArrayList sCSNkey;
		private System.Collections.ArrayList sDrvPN;
		private System.Collections.ArrayList sModelType;
		private System.Collections.ArrayList sBarType;
		private System.Collections.ArrayList sRemark;
		int iContain;
		public UserDpn()
		{
			init();
		}

		private void init()
		{
			 sCSNkey=new System.Collections.ArrayList();
			sDrvPN=new System.Collections.ArrayList();
			sModelType=new System.Collections.ArrayList();
			sBarType=new System.Collections.ArrayList();
			sRemark=new System.Collections.ArrayList();
			iContain=sCSNkey.Count;
		}
		//refresh
		public void refresh()
		{
			init();
		}


		//add
		public void add(string sCSNkey1,string sDrvPN1,string sModelType1,string sBarType1,string sRemark1)
		{
			sCSNkey.Add(sCSNkey1);
			sDrvPN.Add(sDrvPN1);
			sModelType.Add(sModelType1);
			sBarType.Add(sBarType1);
			sRemark.Add(sRemark1);

		}
		/// <summary>
		/// All five arrays must be non-null. Callers must pass arrays of equal length to keep the
		/// lists aligned by index.
		/// </summary>
		public bool addrange(string[] sCSNkeyList,string[] sDrvPNList,string[] sModelTypeList,string[] sBarTypeList,string[] sRemarkList)
		{
			//addrange
			bool iRet=false;
			if (sCSNkeyList !=null
				&& sDrvPNList !=null
				&& sModelTypeList!=null
				&& sBarTypeList!=null
				&& sRemarkList!=null
				)
			{
				sCSNkey.AddRange(sCSNkeyList);
				sDrvPN.AddRange(sDrvPNList);
				sModelType.AddRange(sModelTypeList);
				sBarType.AddRange(sBarTypeList);
				sRemark.AddRange(sRemarkList);
				iRet=true;
			}
			return iRet;

		}

		//del
		public void del(string sCSNkey1)
		{
			//del
			if(sCSNkey.Contains(sCSNkey1))
			{
				int ipos=sCSNkey.IndexOf(sCSNkey1);
				if (ipos>=iContain)
				{
					sCSNkey.RemoveAt(ipos);
					sDrvPN.RemoveAt(ipos);
					sModelType.RemoveAt(ipos);
					sBarType.RemoveAt(ipos);
					sRemark.RemoveAt(ipos);

				}
			}


		}
		/// <summary>
		/// The key at isel is looked up again with IndexOf, so when an earlier row has the same
		/// key, that earlier row is the one checked and removed.
		/// </summary>
		public void del(int isel)
		{
			//del
			if(sCSNkey.Contains(sCSNkey[isel]))
			{
				int ipos=sCSNkey.IndexOf(sCSNkey[isel]);
				if (ipos>=iContain)
				{
					sCSNkey.RemoveAt(ipos);
					sDrvPN.RemoveAt(ipos);
					sModelType.RemoveAt(ipos);
					sBarType.RemoveAt(ipos);
					sRemark.RemoveAt(ipos);

				}
			}


		}


		public void SetDefCount(){iContain=sCSNkey.Count;}

		public int getCount(){return sCSNkey.Count ;}

		public bool chkCSNkey(string sCSNkey1)
		{
			return sCSNkey.Contains(sCSNkey1);
		}
		public void getNewList(ref string[] sCSNkeyout,ref string[] sDrvPNout,ref string[] sModelTypeout,ref string[] sBarTypeout,ref string[] sRemarkout)
		{
			
			sCSNkeyout=new string[sCSNkey.Count ];
			sDrvPNout=new string[sCSNkey.Count ];
			sModelTypeout=new string[sCSNkey.Count ];
			sBarTypeout=new string[sCSNkey.Count ];
			sRemarkout=new string[sCSNkey.Count ];

			sCSNkey.CopyTo(sCSNkeyout);
			sDrvPN.CopyTo(sDrvPNout);
			sModelType.CopyTo(sModelTypeout);
			sBarType.CopyTo(sBarTypeout);
			sRemark.CopyTo(sRemarkout);
		}

		/// <summary>
		/// Writes one line per row in the five-column order that LoadDim splits on commas, so
		/// values must contain no commas to read back into the same columns.
		/// </summary>
		public string getNewCsv()
		{
			string sNewCsv="";

			for(int i=0;i< sCSNkey.Count;i++)
			{
				sNewCsv+=sCSNkey[i].ToString()+","+sDrvPN[i].ToString()+","+sModelType[i].ToString()+","+sBarType[i].ToString()+","+sRemark[i].ToString()+"\r\n";
			}

			return sNewCsv;
		}
		/// <summary>
		/// Needs at least one row, and returns only the most recently added row as a CSV line.
		/// </summary>
		public string getLastLine()
		{
			string sNewCsv="";
			int i=sCSNkey.Count-1;

				sNewCsv+=sCSNkey[i].ToString()+","+sDrvPN[i].ToString()+","+sModelType[i].ToString()+","+sBarType[i].ToString()+","+sRemark[i].ToString()+"\r\n";
			return sNewCsv;
		}

		public void clrDim(ref string[] sCSNkeyout,ref string[] sDrvPNout,ref string[] sModelTypeout,ref string[] sBarTypeout,ref string[] sRemarkout)
		{
			
			sCSNkeyout=new string[0];
			sDrvPNout=new string[0];
			sModelTypeout=new string[0];
			sBarTypeout=new string[0];
			sRemarkout=new string[0];

		}
		public bool getDpnModel(string skey,ref string sDPN,ref string sModel)
		{
			//getDpnModel
			bool iret=false;
			// The loop does not stop at a match, so the last row with the key supplies both
			// outputs.
			for (int i=0;i< sCSNkey.Count;i++)
			{
				if (skey==sCSNkey[i].ToString()) 
				{
					sDPN =sDrvPN[i].ToString();
					sModel= sModelType[i].ToString();
					iret=true;
				}
			}
			return iret;
		}
	}
}
