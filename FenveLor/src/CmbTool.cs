/*
 * Helpers that drive Windows Forms combo boxes from a string list. The selection and text-change
 * handlers filter the box and recolor it, and list entries may be wildcard patterns. The save and
 * load routines keep the box's items in a text file with one item per line. Each save method edits
 * the items first and then writes every item, so the file matches the box after the call;
 * load_cmbdata reads the same one-column format back through LoadDim5.
 */
using System;

namespace FenveLor
{
	/// <summary>
	/// CmbTool の概要の説明です。
	/// </summary>
	public class CmbTool
	{
		public CmbTool()
		{
		}
		/// <summary>
		/// Copies the selected item into scxd and turns the box light green. With no item selected,
		/// reading SelectedItem throws, the flag is set, the box turns white and scxd is left
		/// unchanged. When the item count differs from acmb, so the box holds a filtered list, the
		/// full list is restored and the item is selected again by value.
		/// </summary>
		public void cmb_SelIdxChgd(System.Windows.Forms.ComboBox cmb,string[] acmb,ref string scxd)
		{
			bool isExistSel =false;
			try
			{
				scxd=cmb.SelectedItem.ToString();
				
			}
			catch (System.Exception )
			{
				isExistSel=true;
			}
			if (isExistSel!=true)
			{

				if(cmb.Items.Count!=acmb.Length)
				{
					cmb.Items.Clear();
					cmb.Items.AddRange(acmb);
					cmb.SelectedItem=scxd;
				}

				cmb.BackColor =System.Drawing.Color.LightGreen ;
			}
			else
			{

				cmb.BackColor =System.Drawing.Color.White ;
			}
		}
		/// <summary>
		/// Treats sSource as a wildcard pattern that may match anywhere: it is wrapped in '*', each
		/// '*' becomes '.*', each '?' becomes '.', and other characters keep their regex meaning.
		/// Only sDestination is upper-cased. Example: "AB?" becomes ".*AB..*", which matches "xabc"
		/// once that is turned into "XABC".
		/// </summary>
		public bool IsMatch(string sDestination ,string sSource)
		{
			string sTemp=sSource;
			
			sTemp="*"+sTemp+"*";

			sTemp=sTemp.Replace("*",".*");
			sTemp=sTemp.Replace("?",".");


			System.Text.RegularExpressions.Regex reg=new System.Text.RegularExpressions.Regex(sTemp);
			sDestination=sDestination.ToUpper();
			return reg.IsMatch(sDestination);

		}
		/// <summary>
		/// Filters the list as the user types, and iPos saves the text length for the caret
		/// (SelectAll makes the selection span the text). The first acmb entry whose pattern
		/// matches the text replaces the list with the upper-cased text alone and drops earlier
		/// candidates. Otherwise, entries with no '*' or '?' after their first character that start
		/// with the upper-cased text are collected. Two or more candidates become the list, exactly
		/// one is selected and the full list comes back, and none leaves the list unchanged.
		/// </summary>
		public void cmb_TxtChgd(System.Windows.Forms.ComboBox cmb,string[] acmb)
		{
			System.Collections.ArrayList lst=new System.Collections.ArrayList();
			string[] arrlst={""};
				int iPos=0,j;

				cmb.BackColor =System.Drawing.Color.White ;
				cmb.SelectAll();
				iPos=cmb.SelectionLength;

				if (cmb.SelectedIndex !=-1 && cmb.SelectedItem .ToString() !=cmb.Text.ToUpper())
				{
					cmb.Items.Clear();
					cmb.Items.AddRange(acmb);
				}
				if (cmb.SelectedIndex==-1)
				{
					if (cmb.Text.Length>0)
					{
						for (j=0;j<acmb.Length;j++)
						{
							if (IsMatch(cmb.Text,acmb[j].ToString()))
							{
								lst.Clear();
								lst.Add(cmb.Text.ToUpper());
								arrlst=new string[lst.Count];
								lst.CopyTo(arrlst);
								cmb.Items.Clear();
								cmb.Items.AddRange(arrlst);
								break;
							}
							else
							{

								if( acmb[j].ToString().IndexOf("*")<=0
									&& acmb[j].ToString().IndexOf("?")<=0
									&& acmb[j].ToString().Length>=cmb.Text.Length
									&& acmb[j].ToString().Substring(0,cmb.Text.Length)==cmb.Text.ToUpper()								)
								{
									lst.Add(acmb[j].ToString());
								}
							}
						}


						if (lst.Count>1)
						{
							arrlst=new string[lst.Count];
							lst.CopyTo(arrlst);
							cmb.Items.Clear();
							cmb.Items.AddRange(arrlst);
						}
						if (lst.Count==1)
						{
							cmb.SelectedItem=lst[0].ToString();
							cmb.Items.Clear();
							cmb.Items.AddRange(acmb);

						}
					}
					else
					{
						cmb.Items.Clear();
						cmb.Items.AddRange(acmb);
					}
				}
				if (iPos>cmb.Text.Length){iPos=cmb.Text.Length;
				}
				cmb.SelectionStart=iPos;
		}
		public void cmbCXd_TxtChgd(System.Windows.Forms.ComboBox cmb)
		{
			cmb.BackColor =System.Drawing.Color.White ;
			cmb.SelectAll();
			int iPos=cmb.SelectionLength;
			// Text that no item holds leaves the selection as it is (as on .NET; Mono would clear it
			// and raise SelectedIndexChanged with no item). The other TextChanged handlers do the same.
			if (cmb.Items.Contains(cmb.Text.ToUpper())) cmb.SelectedItem=cmb.Text.ToUpper();
			cmb.SelectionStart=iPos;
		}

		/// <summary>
		/// Each item is written followed by CRLF, so it becomes one line of the file.
		/// </summary>
		public void save_add_cmbdata(System.Windows.Forms.ComboBox cmb,ref string[] scmbdata,string sfilename)
		{
		
			Add_cmb(cmb);
			Get_cmb(cmb,ref scmbdata);

			string sbuf="";
			for(int i=0;i<scmbdata.Length;i++)
			{
				sbuf+=scmbdata[i] +"\r\n";
			}
			Csvtool ct=new Csvtool();
			ct.OverWriteText(sbuf,sfilename);


		}
		public void save_del_cmbdata(System.Windows.Forms.ComboBox cmb,ref string[] scmbdata,string sfilename)
		{
		
			Del_cmb(cmb);
			Get_cmb(cmb,ref scmbdata);

			string sbuf="";
			for(int i=0;i<scmbdata.Length;i++)
			{
				sbuf+=scmbdata[i] +"\r\n";
			}
			Csvtool ct=new Csvtool();
			ct.OverWriteText(sbuf,sfilename);


		}
		public bool load_cmbdata(System.Windows.Forms.ComboBox cmb ,ref string[] scmbdata,string sfilename)
		{
			bool iret=false;
			
			LoadDim5 loaddim=new LoadDim5();
			if(loaddim.LoadDim(sfilename,ref scmbdata))
			{
				if(scmbdata!=null)
				{
					cmb.Items.Clear();
					cmb.Items.AddRange(scmbdata);
					
					iret=true;
				}
			}
			return iret;
		}

		//Update Content of Combobox	
		private void Get_cmb(System.Windows.Forms.ComboBox cmb,ref string[] sitem)
		{
			int icount=cmb.Items.Count;
			sitem=new string[icount];
			cmb.Items.CopyTo(sitem,0);

		}
		/// <summary>
		/// Commas, tabs and line breaks are stripped so the value stays one field on one line when
		/// LoadDim reads it back. Blank values and values already in the list are not added.
		/// </summary>
		private void Add_cmb(System.Windows.Forms.ComboBox cmb)
		{
			string sCSN=cmb.Text;
			sCSN=sCSN.Trim();
			sCSN=removechar(sCSN).ToUpper();
			if(!cmb.Items.Contains(sCSN) && sCSN!="")
			{
				cmb.Items.Add(sCSN);
				cmb.Text=sCSN;
			}
		}
		private void Del_cmb(System.Windows.Forms.ComboBox cmb)
		{
			string sCSN=cmb.Text;
			// The last remaining item is never removed. Text not in the list is only cleared.
			// Removal uses the position of Text in the list.
			if(cmb.Items.Contains(sCSN) && cmb.Items.Count >1)
			{
				cmb.Items.RemoveAt(cmb.Items.IndexOf(sCSN));
				cmb.SelectedIndex=cmb.Items.Count-1;
			}
			else
			{
				cmb.Text="";
			}
		}

		private string removechar(string stemp)
		{
			int i;
			string sout="";
			for(i=0;i<stemp.Length;i++)
			{
				if(((stemp.Substring (i,1)!="\r") && 
					(stemp.Substring (i,1)!="\n")) && 
					(stemp.Substring (i,1)!="\t")&& 
					(stemp.Substring (i,1)!=","))
				{
					sout+=stemp.Substring (i,1);
				}

			}
			sout=sout.Trim();
			return sout;
		}


	}
}
