/*
 * Fills ZoneInfo from the drive's physical parameters: a vendor read command is issued once,
 * without retry, and GetZoneParam decodes into a working copy. That copy and the command status
 * are passed back even when the command fails.
 */
using System.Windows.Forms;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
	public sealed class DecodeZoneForNomalEvergency:DecodeZoneFor
	{		
		public sealed override int GetZoneInfoStruct(ref ZoneInfo ziData)
		{
			m_ziData = ziData;
			VND_ReadPhysicalParameter cmdReadPhyPara = new VND_ReadPhysicalParameter(m_diTest, ref m_alCommandLIst);
			iDecodeResult = cmdReadPhyPara.IssueCommand(m_ptAtaIO);
			if(iDecodeResult == (int) (ErrorHandle.ERROR_NOERROR))
			    iDecodeResult = cmdReadPhyPara.GetZoneParam(ref m_ziData);
			m_bStatus = cmdReadPhyPara.m_bStatus;
			ziData = m_ziData;
			return iDecodeResult ;
		}
		
		public DecodeZoneForNomalEvergency () : base()
		{
		}
	}
}
