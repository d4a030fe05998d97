/*
 * Reads a comma-separated text file into a string table with a fixed column count, then reshapes
 * it for callers. The core LoadDim(file, table, columns) tries Load_csv_data up to three times.
 * Load_line reads the lines with the default encoding, and Decomp_line splits each line on commas
 * into the table. The other LoadDim overloads and the Load_*_data methods turn columns into
 * parallel arrays, while drvdatabuf and csvbuf copy one row into a DrvData by fixed column
 * positions.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Globalization;
using Microsoft.Win32;




namespace FenveLor 
{
	public class LoadDim5
	{
		string[,] sBuf;

		System.Text.Encoding enc_default ;

		public LoadDim5()
		{
			init();
			SetDefaultEncoding();
		}

		private void init()
		{
		}

		/// <summary>
		/// Maps row ipos onto DrvData. The row needs at least 35 columns, and columns 13, 21, 30
		/// and 31 are not read. For a FIELD record, column 4 moves to scmbEUN and sCAdat is
		/// cleared.
		/// </summary>
		public void drvdatabuf(int ipos,string[,] sBuf2,ref DrvData drv)
		{
			drv.sModelid=sBuf2[ipos,0]; drv.sSn=sBuf2[ipos,1];drv.sCsn=sBuf2[ipos,2];drv.sModel=sBuf2[ipos,3];
			drv.sCAdat=sBuf2[ipos,4];drv.sCBdat=sBuf2[ipos,5];drv.sCCdat=sBuf2[ipos,6];drv.sCDdat=sBuf2[ipos,7];drv.sCGdat=sBuf2[ipos,8];drv.sCFdat=sBuf2[ipos,9];
			drv.sFaildate=sBuf2[ipos,10];drv.sWeek=sBuf2[ipos,11];drv.sVIerr=sBuf2[ipos,12];
			drv.scmbC1=sBuf2[ipos,14];drv.scmbC2=sBuf2[ipos,15];drv.scmbC3=sBuf2[ipos,16];drv.scmbC4=sBuf2[ipos,17];drv.scmbC5=sBuf2[ipos,18];drv.sNRerr=sBuf2[ipos,19];
			drv.sErrFAL1=sBuf2[ipos,20];drv.sErrFAL1N=sBuf2[ipos,22];
			
			drv.sDatetime=sBuf2[ipos,23];drv.sComment=sBuf2[ipos,24];drv.sCPN=sBuf2[ipos,25];drv.sPrev=sBuf2[ipos,26];
			
			drv.sLsn=sBuf2[ipos,27];drv.sPN=sBuf2[ipos,28];drv.sDPN=sBuf2[ipos,29];drv.sUserName=sBuf2[ipos,32];drv.sLogsn=sBuf2[ipos,33];drv.sCIdat=sBuf2[ipos,34];
			if(drv.scmbC5=="FIELD")
			{
				drv.scmbEUN=drv.sCAdat;
				drv.sCAdat="";
			}else{drv.scmbEUN="";}

		}
		/// <summary>
		/// Same mapping for the column order listed below. Fields are read up to index 227, so the
		/// row needs at least 228 columns; the FIELD rule matches drvdatabuf.
		/// </summary>
		public void csvbuf(int ipos,string[,] sBuf2,ref DrvData drv)
		{
			//<SN> <C5> <CBDAT> <CPN> <LSN> <DPN> <CSN> <PN> <MODEL> <CGDAT> <FAILDATE> <WEEK> <CADAT> <CDDAT> <CCOMMENT> <ERRFLG1><ERROR1> 
			drv.scmbC2=sBuf2[ipos,0];drv.scmbC5=sBuf2[ipos,1];drv.sCBdat=sBuf2[ipos,2];drv.sCPN=sBuf2[ipos,3];drv.sLsn=sBuf2[ipos,4];
			drv.sDPN=sBuf2[ipos,5];drv.sCsn=sBuf2[ipos,6];drv.sPN=sBuf2[ipos,7];drv.sModel=sBuf2[ipos,8];
			drv.sCGdat=sBuf2[ipos,9];drv.sFaildate=sBuf2[ipos,10];drv.sWeek=sBuf2[ipos,11];
			drv.sCAdat=sBuf2[ipos,12];drv.sCDdat=sBuf2[ipos,13];drv.sComment=sBuf2[ipos,14];
			drv.sL1ErrCode=sBuf2[ipos,15];drv.sL1ErrDcrp=sBuf2[ipos,16];
			drv.sUserName=sBuf2[ipos,210];drv.scmbC1=sBuf2[ipos,211];drv.scmbC3=sBuf2[ipos,212];drv.scmbC4=sBuf2[ipos,213];drv.sCCdat=sBuf2[ipos,214];
			drv.sVIerr=sBuf2[ipos,215];drv.sNRerr=sBuf2[ipos,217];drv.sPrev=sBuf2[ipos,219];drv.sVelviBexVer=sBuf2[ipos,220];
			drv.sCIdat=sBuf2[ipos,227];
			if(drv.scmbC5=="FIELD")
			{
				drv.scmbEUN=drv.sCAdat;
				drv.sCAdat="";
			}else{drv.scmbEUN="";}
		}

		/// <summary>
		/// Row 0 is a header whose column 4 holds the mode, and each later row gives one code, so a
		/// 5-line file yields arrays of 4. The file is split into 7 columns, and numeric columns
		/// are parsed with Convert.ToUInt32.
		/// </summary>
		public bool Load_vi_data(string sfilename,ref uint uimode,ref string[] scode,ref string[] sdcrp,ref uint[] uiweight,ref uint[] uifa1err,ref uint[] uioaterr)
		{
			bool iret =false;

			int i, j;
			string[,] sBuf={{""}};

			if (LoadDim(sfilename,ref sBuf,7))
			{
				uimode=System.Convert.ToUInt32(sBuf[0,4]);//mode

				i=sBuf.GetLength(0)-1;
				scode=new string[i];
				sdcrp=new string[i];
				uiweight=new uint[i];
				uifa1err=new uint[i];
				uioaterr=new uint[i];
				for (j=0;j<i;j++)
				{
					scode [j]=sBuf[j+1,1];//Error code
					sdcrp [j]=sBuf[j+1,3];//Error description
					uiweight[j]=System.Convert.ToUInt32(sBuf[j+1,2]);//Weight each code	
					uifa1err[j]=System.Convert.ToUInt32(sBuf[j+1,4]);//FA1 Error flag
					uioaterr[j]=System.Convert.ToUInt32(sBuf[j+1,5]);//OAT error flag
				}

				iret=true;
			}

			sBuf=new string[1,1];
			return iret;
		}
		/// <summary>
		/// Same layout as Load_vi_data, with text columns 6 and 7 added from an 8-column split.
		/// </summary>
		public bool Load_dnr_data(string sfilename,ref uint uimode,ref string[] scode,ref string[] sdcrp,ref uint[] uiweight,ref uint[] uifa1err,ref uint[] uioaterr,ref string[] sstderr,ref string[] sstddcrp)
		{
			bool iret =false;

			int i, j;
			string[,] sBuf={{""}};

			if (LoadDim(sfilename,ref sBuf,8))
			{
				uimode=System.Convert.ToUInt32(sBuf[0,4]);//mode

				i=sBuf.GetLength(0)-1;
				scode=new string[i];
				sdcrp=new string[i];
				uiweight=new uint[i];
				uifa1err=new uint[i];
				uioaterr=new uint[i];
				sstderr=new string[i];
				sstddcrp=new string[i];
				for (j=0;j<i;j++)
				{
					scode [j]=sBuf[j+1,1];//Error code
					sdcrp [j]=sBuf[j+1,3];//Error description
					uiweight[j]=System.Convert.ToUInt32(sBuf[j+1,2]);//Weight each code	
					uifa1err[j]=System.Convert.ToUInt32(sBuf[j+1,4]);//FA1 Error flag
					uioaterr[j]=System.Convert.ToUInt32(sBuf[j+1,5]);//OAT error flag
					sstderr[j]=sBuf[j+1,6];//Standard error
					sstddcrp[j]=sBuf[j+1,7];//Standard error description
				}

				iret=true;
			}

			sBuf=new string[1,1];
			return iret;
		}
		
		/// <summary>
		/// Row 0 gives the tag from column 1 and the mode from column 4. Each later row gives a
		/// code from column 1 and a description from column 3.
		/// </summary>
		public bool Load_cmb_data(string sfilename,ref string stag,ref uint uimode,ref string[] scode,ref string[] sdcrp)
		{
			bool iret =false;

			int i, j;
			string[,] sBuf={{""}};

			if (LoadDim(sfilename,ref sBuf,5))
			{
				stag=sBuf[0,1];
				uimode=System.Convert.ToUInt32(sBuf[0,4]);//mode
				i=sBuf.GetLength(0)-1;
				scode=new string[i];
				sdcrp=new string[i];

				for (j=0;j<i;j++)
				{
					scode[j]=sBuf[j+1,1];
					sdcrp[j]=sBuf[j+1,3];
				}

				iret=true;
			}

			sBuf=new string[1,1];
			return iret;
		}

		/// <summary>
		/// Unlike the Load_*_data methods, every row, the first included, becomes an entry. The
		/// inner result is assigned in the condition, so a failed load leaves the caller's arrays
		/// untouched.
		/// </summary>
		public bool LoadDim(string sfilename,ref string[] sCSNkey,ref string[] sDrvPN,ref string[] sModelType,ref string[] sBarType,ref string[] sRemark)
		{
			bool iret =false;

			int i, j;
					string[,] sBuf={{""}};

			if (iret=LoadDim(sfilename,ref sBuf,5))
			{
				i=sBuf.GetLength(0);
				sCSNkey=new string[i];		sDrvPN=new string[i];		sModelType=new string[i];		sBarType=new string[i];		sRemark=new string[i];		
				for (j=0;j<i;j++)
				{
					sCSNkey[j]=sBuf[j,0];		sDrvPN[j]=sBuf[j,1];		sModelType[j]=sBuf[j,2];		sBarType[j]=sBuf[j,3];		sRemark[j]=sBuf[j,4];		
				}
			}
			sBuf=new string[1,1];
			return iret;
		}




		/// <summary>
		/// Two-column key/value form, so text after a second comma is dropped.
		/// </summary>
		public bool LoadDim(string sfilename,ref string[] sKey,ref string[] sValue1)
		{
			bool iret =false;

			int i, j;
			string[,] sBuf={{""}};

			if (iret=LoadDim(sfilename,ref sBuf,2))
			{
				i=sBuf.GetLength(0);
				sKey=new string[i];
				sValue1=new string[i];
				for (j=0;j<i;j++)
				{
					sKey[j]=sBuf[j,0];
					sValue1[j]=sBuf[j,1];
				}
			}
			sBuf=new string[1,1];
			return iret;
			
		}




		/// <summary>
		/// One-column form used for combo box lists: each line becomes one value, cut at its first
		/// comma.
		/// </summary>
		public bool LoadDim(string sfilename,ref string[] sValue1)
		{
			bool iret =false;

			int i, j;
			string[,] sBuf={{""}};

			if (LoadDim(sfilename,ref sBuf,1))
			{
				i=sBuf.GetLength(0);
				sValue1=new string[i];
				for (j=0;j<i;j++)
				{
					sValue1[j]=sBuf[j,0];
				}
				iret=true;
			}

			sBuf=new string[1,1];
			return iret;
		}

		/// <summary>
		/// Succeeds once Load_csv_data returns a count other than -1. A missing or locked file is
		/// tried three times in all, and a locked file shows its warning on each try. An empty file
		/// succeeds with zero rows.
		/// </summary>
		public bool LoadDim(string sfilename,ref string[,] sBuf2,int icolumn)
		{
			int iLineCount;
			int iWazaretime=0;
			bool iret =false;
			do
			{
				iLineCount=Load_csv_data(sfilename,ref sBuf2,icolumn);
				iWazaretime++;
			}
			while(iLineCount==-1 && iWazaretime<3);
			if (iLineCount!=-1)
			{
				iret =true;
			}

			return iret;
		}

		/// <summary>
		/// Load_line counts lines into j from 0, so the table gets one row per line and i columns.
		/// A result of -1 skips allocation and leaves sBuf as passed.
		/// </summary>
		private int Load_csv_data(string sfilename,ref string[,] sBuf,int i)
		{
			string[] sLinedata;
			int j; 

			string[] sA={""};
			sLinedata = sA;
		
			j=0;
			Load_line(sfilename,ref j,ref sLinedata);
			
			if (j!=-1)
			{
				sBuf=new string[j,i];
				Decomp_line(sLinedata,ref sBuf);
	
			}

			return j;


		}
		/// <summary>
		/// Sets j to -1 when the file is absent or reading raises an IOException; otherwise j grows
		/// by one per line read.
		/// </summary>
		private void Load_line(string sfilename, ref int j,ref string[] sLinedata)
		{
			if (!File.Exists(sfilename)){
				j=-1;
				return;
			}

			StreamReader sr=null;
			ArrayList sA=new ArrayList();;
			try
			{
				sr=new StreamReader(sfilename, enc_default);
			
				while (sr.Peek() != -1)
				{
					sA.Add(sr.ReadLine());
					j=j+1;
				}
				sr.Close();
				
				sLinedata=new string [sA.Count];
			
				for (int i=0;i<sA.Count;i++)
				{
					sLinedata[i]=sA[i].ToString();
				}

			}
			catch(IOException )
			{	
				System.Windows.Forms.MessageBox.Show("The required file is locking now!\r\n"+ sfilename
					,"Warning    Login   "+HiUtilityMainForm1.sPrev,
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Exclamation
					);
				j=-1;
			}
			finally
			{
				if (sr!=null && sr!= System.IO.StreamReader.Null){sr.Close();}
				sA.Clear();
			}


		}
		/// <summary>
		/// Splits each line at every comma, with no quote handling. Fields past the column count
		/// are dropped, and missing trailing columns become "". Example with 3 columns: "A,B" gives
		/// field 0 "A" before the comma, field 1 "B" from the tail, and field 2 "".
		/// </summary>
		private void Decomp_line(string[] sLinedata,ref string[,] sBuf)
		{
			int iarrlen1=sLinedata.Length;
			int iarrlen2=sBuf.GetLength (1);
			for (int i=0;i<iarrlen1;i++)
			{
				int ifstpos,iedpos,ifpos,ilpos;
				string scsvbuf =sLinedata[i];
				ifstpos=scsvbuf.IndexOf(",");
				ilpos=scsvbuf.Length;
				iedpos=-1;
				ifpos=0;
				while(ifstpos!=-1)
				{
					if (ifpos<iarrlen2)
					{sBuf[i,ifpos]=scsvbuf.Substring(iedpos+1,ifstpos-iedpos-1);}

					iedpos=ifstpos;
					ifstpos=scsvbuf.IndexOf(",",ifstpos+1);
					ifpos++;
				}
				if (ifpos<iarrlen2)
				{sBuf[i,ifpos]=scsvbuf.Substring(iedpos+1,ilpos-iedpos-1);}
				ifpos++;

				
				for (;ifpos<iarrlen2;ifpos++)
				{
					sBuf[i,ifpos]="";
				}
			}
		}


		/// <summary>
		/// Both branches assign Encoding.Default, so the installed UI language does not change the
		/// encoding Load_line uses.
		/// </summary>
		private void SetDefaultEncoding()
		{
			string sSystemLang=System.Globalization.CultureInfo.InstalledUICulture.ThreeLetterWindowsLanguageName.ToString();
						
			switch(sSystemLang)
			{
				case "JPN" :
					enc_default = System.Text.Encoding.Default ;
					break;
				default :
					enc_default = System.Text.Encoding.Default;
					break;
			}

		}





	}
}
