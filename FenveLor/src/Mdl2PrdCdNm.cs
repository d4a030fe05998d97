/*
 * Maps model strings to product code names through two parallel lists filled by add and addrange,
 * and list entries may be wildcard patterns. getPN and contain look a model up by exact check or
 * wildcard match. SetDefCount marks how many entries are fixed, so del removes only entries added
 * later. chkOD and chkMD test a model string's length and prefix.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;


namespace FenveLor
{
	
	/// <summary>
	/// Mdl2PrdCdNm の概要の説明です。
	/// </summary>
	public class Mdl2PrdCdNm
	{
		private System.Collections.ArrayList sMdlTyp =new System.Collections.ArrayList();
		private System.Collections.ArrayList sPrdCdNm =new System.Collections.ArrayList();
		private StringChk sc=new StringChk();

		private int iContain;

		public Mdl2PrdCdNm()
		{

		}


		/// <summary>
		/// Same rule as CmbTool.IsMatch: the pattern may match anywhere, '*' stands for any run and
		/// '?' for any one character, and only sDestination is upper-cased.
		/// </summary>
		public bool IsMatch(string sDestination ,string sSource)
		{

			string sTemp=sSource;

			sTemp="*"+sTemp+"*";

			sTemp=sTemp.Replace("*",".*");
			sTemp=sTemp.Replace("?",".");
			
			System.Text.RegularExpressions.Regex reg=
				new System.Text.RegularExpressions.Regex(sTemp);
			sDestination=sDestination.ToUpper();
			return reg.IsMatch(sDestination);

		}



		/// <summary>
		/// Returns the product code of the first non-empty entry that passes sc.Chk or, failing
		/// that, the wildcard match. sPN is left unchanged when nothing matches.
		/// </summary>
		public bool getPN(string sModel,ref string sPN)
		{
			bool iret=false;
			for (int i=0;i< sMdlTyp.Count;i++)
			{
				if (sMdlTyp[i].ToString()!=string.Empty)
				{
					if (sc.Chk(sModel,sMdlTyp[i].ToString()))
					{
						sPN=sPrdCdNm[i].ToString();
						return true;
					}
					else
					{
						if (IsMatch(sModel,sMdlTyp[i].ToString()))
						{
							sPN=sPrdCdNm[i].ToString();
							return true;
						}
				
					}
				}
			}
			return iret;
		}


		//add
		public bool add(string sModelType,string sPrdCode)
		{
			//add
			bool iret=false;
			if (sModelType !=null
				&& sPrdCode !=null
				&& sModelType!=""
				&& sPrdCode!=""
				)
			{
				sMdlTyp.Add(sModelType);
				sPrdCdNm.Add(sPrdCode);
				iret=true;
			}
			return iret;


		}
		public bool addrange(string[] sMdlTypeList,string[] sPrdCodeList)
		{
			//range addrange
			bool iret=false;
			// Both arrays must be non-null and equal in length. Their elements are appended as
			// given, without the empty-value checks that add applies.
			if (sMdlTypeList !=null && sPrdCodeList !=null && sMdlTypeList.Length ==sPrdCodeList.Length)
			{
				sMdlTyp.AddRange(sMdlTypeList);
				sPrdCdNm.AddRange(sPrdCodeList);
				iret=true;
			}
			return iret;

		}

		public void  SetDefCount()
		{
			iContain=sPrdCdNm.Count;
		}

		public bool del(string sMdlType)
		{
			bool iret=false;
			if(sMdlTyp.Contains(sMdlType))
			{
				int ipos=sMdlTyp.IndexOf(sMdlType);
				// Until SetDefCount is called, iContain is 0, so any entry can be removed.
				if (ipos>=iContain)
				{
					sMdlTyp.RemoveAt(ipos);
					sPrdCdNm.RemoveAt(ipos);
					iret =true;
				}
			}
			return iret;
		}

		//contain
		public bool contain(string sModel)
		{
			//contain
			bool iret =false;
			// Exact membership is tried first, then a wildcard match against each non-empty entry.
			if(sMdlTyp.Contains(sModel))
			{
				iret =true;
			}
			else
			{
				for (int i=0;i< sMdlTyp.Count; i++)
				{
					iret=sMdlTyp[i].ToString ()!=string.Empty && IsMatch(sModel,sMdlTyp[i].ToString ());
					if (iret==true)
					{
						break;
					}
				}
			}
			return iret;
		}

		//getcount
		public int getCount()
		{
			//getcount
			return sMdlTyp.Count;
		}

		//getNewList
		public void getNewList(ref string[] sModelout)
		{
			//getNewList
			sModelout=new string[sMdlTyp.Count];
			sMdlTyp.CopyTo(sModelout);
		}

		public bool chkOD(string sModel)
		{
			bool iret =false;
			// Only lengths 15, 9 and 10 pass. A 9-character HTC, HHV or HHD model
			// returns false.
			if (sModel.Length !=15 && sModel.Length !=9 && sModel.Length!=10)
			{
				return iret;
			}
			
			
			// Example: "HTC426060G9AT00" has "G" at index 9 and passes, and "HEJ423030F9AT00" has
			// "3" at index 5 and passes. Prefixes not listed return false.
			switch (sModel.Substring (0,3))
			{
				case "DK1":
				case "DK2":
					iret =true;
					break ;
				case "HTC":
					if (sModel.Length>9 && sModel.Substring (9,1)=="G")
					{
						iret =true;
					}
					break;
				case "HEJ":
				case "HEN":
					if (sModel.Substring (5,1)=="3")
					{
						iret =true;
					}
					break;
				case "HHV":
					if (sModel.Length>9 && sModel.Substring (9,1)=="F")
					{
						iret =true;
					}
					break;
				case "HHD":
					if(sModel.Length>9 && (sModel.Substring (9,1)=="F"
						||sModel.Substring (9,1)=="G"))
					{
						iret =true;
					}
					break;

			}
			return iret;
		}

		public bool chkMD(string sModel)
		{
			bool iret =false;
			if (sModel.Length !=15 )
			{
				return iret;
			}
			
			
			switch (sModel.Substring (0,3))
			{
				case "HMS":
					iret =true;
					break ;
			}
			return iret;
		}
	}
}
