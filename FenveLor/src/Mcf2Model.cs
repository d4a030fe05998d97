/*
 * Maps two-character model patterns to model type strings through two parallel lists that are
 * seeded from the built-in arrays and pair by position. getModelid checks the first two characters
 * of a 9-character code against the patterns. add appends pairs, and del can remove only appended
 * pairs, because iContain holds the seeded count.
 */
using System;
using System.Collections;


namespace FenveLor
{
	public class Mcf2Model
	{
		string[]sMdlPat=new string[]
			{"EF","EB","EC","EA","EE","ED",
				"FJ","FG","FH","FD","FK","FB","FC","FA","FE","FF",
				"F1","F2","F4","F3","FL","FM","FN","FP","FQ","FR","F5",
				"GA","GB","GC","GD","G1","G3","G2","GN","GM","GL","GK","GF"
			 };
		string[]sMdlType=new string[]
			{
				"DK23EA-20","DK23EA-30","DK23EA-40","DK23EA-60","DK23EB-20","DK23EB-40",
				"DK23FA-30","DK23FA-40","DK23FA-60","DK23FA-80","DK23FB-20","DK23FB-30","DK23FB-40","DK23FB-60",
				"DK23FA-20J","DK23FA-20N","DK14FA-20","DK13FA-40","DK14FA-15D","DK13FA-30D",
				"HEJ423030F9AT00","HEN423030F9AT00",
				"HEJ423020F9AT00","HEN423020F9AT00",
				"HHV428080F9SV00","HHV428040F9SV00",
				"HHD424020F7SV00",
				"HTC426060G9AT00","HTC426040G9AT00",
				"HTC426030G7AT00","HTC426020G7AT00",
				"HTC426030G7CE00","HTC426020G7CE10","HTC426020G7CE00",
				"HTC426060G8CE00","HTC426040G8CE00","HTC426030G5CE00",
				"HTC426020G5CE00",
				"HHD426030G7SV00"
			};
		private ArrayList sModelPat=new ArrayList();
		private ArrayList sModelType=new ArrayList();
		int iContain;

		private StringChk sc=new StringChk();

		public Mcf2Model()
		{
			sModelPat.AddRange(sMdlPat);
			sModelType.AddRange(sMdlType);
			iContain=sModelPat.Count;
		}


		/// <summary>
		/// Linear search that returns the first equal pattern, so an appended pair whose pattern
		/// already exists is never found.
		/// </summary>
		public bool getModel(string sMdlPat1,ref string sModel1)
		{
			bool iRet =false;
			for (int i=0;i<sModelPat.Count;i++)
			{
				if (sModelPat [i].ToString() ==sMdlPat1)
				{
					sModel1=sModelType [i].ToString();
					iRet =true;
					break;
				}
			}
			return iRet;
		}


		//getModelid
		public bool getModelid(string sMdlPat1,ref string sModelid1)
		{
			//getModelid
			bool iRet =false;
			// The code must be exactly 9 characters long. For a known prefix, GN, GM, GL and GK
			// return the prefix itself, and any other prefix returns characters 2 to 7. Example:
			// "EFABCDEF9" gives "ABCDEF".
			if (sMdlPat1.Length !=9)
			{
				return iRet;
			}
			string sModel1="";
			if (getModel (sMdlPat1.Substring (0,2),ref sModel1))
			{
				switch (sMdlPat1.Substring (0,2))
				{
					case "GN":
					case "GM":
					case "GL":
					case "GK":
						sModelid1=sMdlPat1.Substring (0,2);
						break;
					default :
						sModelid1=sMdlPat1.Substring (2,6);
						break;
				}
				iRet =true;
			}
			return iRet;
		}

		// add
		public bool add(string sPat,string sModel)
		{
			bool iRet =false;
			// Patterns must be 2 characters and models 15 characters; duplicates are not checked.
			if (sPat.Length !=2)
			{
				return iRet;
			}
			if (sModel.Length !=15)
			{
				return iRet;
			}
			sModelPat.Add(sPat);
			sModelType.Add(sModel);
			iRet =true;
			return iRet;
		}

		public bool del(string sPat)
		{
			bool iret =false;
			if(sModelPat.Contains(sPat))
			{
				int ipos=sModelPat.IndexOf(sPat);
				// IndexOf finds the first occurrence, so a pattern that also appears among the
				// seeded entries is not removed.
				if (ipos>=iContain)
				{
					sModelPat.RemoveAt(ipos);
					sModelType.RemoveAt(ipos);
					iret =true;
				}
			}
			return iret;
		}

	}
}
