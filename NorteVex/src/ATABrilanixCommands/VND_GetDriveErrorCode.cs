/*
 * Asks the drive for its last error with a vendor non-data command, features 0xAC. It keeps the
 * returned sense code and qualifier, which the properties and GetErrCode read after IssueCommand
 * has run.
 */
using System.Collections;

using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using NorteVex.Common;

namespace NorteVex.ATABrilanixCommands
{
	/// <summary>
	/// Get Drive Error Code
	/// </summary>
	///======================================================================
	public sealed class VND_GetDriveErrorCode : ATABrilanixCommand
	{
		/// <summary>
		/// The DRP and retry counts are the high and low bytes of one data register word.
		/// </summary>
		private		byte m_btDRPCount;
		private		byte m_btRetryCount;
		private		byte m_btSenseQualife;
		private		byte m_btSenseCode;

		public	VND_GetDriveErrorCode(NorteVexDirectIO.DirectIO diOrg, ref ArrayList alComRegisterList)
		{
			this.diCmd = diOrg;
			//copy alComRegisterList -> m_alComRegisterList
			this.alRegisterList = alComRegisterList as ArrayList;
		}
		~VND_GetDriveErrorCode()
		{
		}
		public byte btSenseQualife
		{
			get
			{
				return m_btSenseQualife;
			}
		}
		public byte btSenseCode
		{
			get
			{
				return m_btSenseCode;
			}
		}
		public override int IssueCommand(PortInfo ptAtaIO)
		{
			int iRet = 0;
			uint uiByte;
			TaskFileRegStruct tf_reg = new TaskFileRegStruct();
			tf_reg.Init();

			tf_reg.DH_Reg = 0xA0;
			tf_reg.FT_Reg = 0xAC;  //Command code of VND_GetDriveErrorCode
			tf_reg.CMD_Reg = 0xFB;
			tf_reg.VU_DataFlg = DataFlag.DF_NONDATA;

			iRet = ExecuteCommand(ptAtaIO, tf_reg); 
        
			// On failure both sense bytes are set to 0xFF, so GetErrCode then yields "FFFF".
			if(iRet == 0)
			{
				uiByte = ReadDATRegister(ref ptAtaIO);

				m_btDRPCount   = (byte)((uiByte >> 8) & 0xff);
				m_btRetryCount = (byte)(uiByte & 0xff);
				m_btSenseQualife = (byte)ReadSCRegister(ref ptAtaIO);
				m_btSenseCode    = (byte)ReadSNRegister(ref ptAtaIO);
			}
			else
			{
				m_btSenseCode = 0xff; 
				m_btSenseQualife = 0xff;
			}

			// The returned code is the GetStatus result, which replaces the ExecuteCommand
			// outcome.
			iRet = GetStatus(ref ptAtaIO);
			
			return iRet;
		}
		public string GetErrCode()
		{
			// Gives the qualifier then the code, each as two uppercase hex digits; e.g. 0x01 and
			// 0x5D give "015D".
			return m_btSenseQualife.ToString("X2") + m_btSenseCode.ToString("X2");
		}
	}
}
