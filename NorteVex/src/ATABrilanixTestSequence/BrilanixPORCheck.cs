using System.Collections;
using NorteVexDirectIO;
using NorteVex.ATATestSequence;
using NorteVex.Common;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// This class provides a function of reading Power On Reset errors.
	/// </summary>
	internal class BrilanixPORCheck : ATABrilanixTests
	{
		//<-1.09 For R/W 0/1 Mode Change
		private const byte MODE_NOMAL	= 0;	
		private const byte MODE_TRIAL	= 1;
		//->
		//Declaration of private data for read back error
		private ushort m_usPORerr;
		private uint m_uiPORLba;

		//Access to read back error
		public ushort POR_Error
		{
			get{return m_usPORerr;}
		}
		public uint POR_Lba
		{
			get{return m_uiPORLba;}
		}
		//overloaded constructor to able to return command log data.
		/// <summary>
		/// This constructor of BrilanixPORCheck class is to redirect a argment DirectIO class instance, 
		/// 2-Port Structure and HDDInfo Structure to member construct of this class.
		/// </summary>
		/// <param name="diTest">Specified argument to redirect private construct of m_diTest.</param>
		/// <param name="ptAtaIO">Specified Set to private construct m_ptAtaIO.</param>
		/// <param name="Hddinfo">Specified Set to private construct m_Hddinfo.</param>
		/// <param name="alCommandList">Specified log list object.</param>
		public BrilanixPORCheck(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hddinfo;
			m_alCommandLIst = alCommandList;
		}
		
		
		/// <summary>
		/// The sequence of issuing command of read back error.
		/// </summary>
		//<1.10> New Mode Change
		public int ReadPORError(byte mode)
		{
			int iRtn = -1;
			SPC_ModeChange ModeChange = new SPC_ModeChange( m_diTest, m_ptAtaIO, m_Hddinfo, ref m_alCommandLIst );
			// Normal mode makes one attempt; any other mode retries once. Both switch with
			// argument 1 and go back with 0.
			if(mode == MODE_NOMAL)
				iRtn = ModeChange.IssueCommand( MODE_NOMAL + 1);
			else
			{
				for( int i = 0; i< 2 ;i++)
				{
					iRtn = ModeChange.IssueCommand( MODE_NOMAL + 1);
					if(iRtn == 0)
						break;
				}
			}
			// The error words are read even when mode change failed; a mode-change failure is
			// kept as the result, otherwise the result of restoring normal mode is returned.
			ushort[] bBuffer = ModeChange.GetInformationBlock();
			m_usPORerr = bBuffer[0];
			// The LBA is split across two words, low word first. For example, words 0x1234 and
			// 0x0005 give 0x00051234.
			m_uiPORLba = (uint)(bBuffer[1] + (bBuffer[2] << 16));
			int iRestore = ModeChange.IssueCommand( MODE_NOMAL );
			if(iRtn == 0)
				iRtn = iRestore;

			return iRtn;
		}			
	}
}
