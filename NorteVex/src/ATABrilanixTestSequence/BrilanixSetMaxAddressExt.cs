/*
 * Sets the drive's maximum address to its native maximum, using the 48-bit read native max command
 * and then the set max address command. The value read is kept for ulLbaProperty, and a failure at
 * either step appends one line to the inherited error message builder.
 */
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;
using System;
using System.Collections;
using NorteVexDirectIO;


namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// This is used to issue ATA Brilanix SetMaxAddress command by reading the Naitive Max value 
    /// </summary>
    public sealed class BrilanixSetMaxAddressExt : ATABrilanixTests
    {
        private UInt64 ulLba;
        public UInt64 ulLbaProperty
        {
            get { return ulLba; }
        }

        public BrilanixSetMaxAddressExt(DirectIO diTest, PortInfo ptAtaIO,
            HDDInfoStruct Hdd_info, ref ArrayList alCommandList)
        {
            m_diTest       = diTest;
            m_ptAtaIO      = ptAtaIO;
            m_Hddinfo      = Hdd_info;
            m_alCommandLIst = alCommandList;
        }
        /// <summary>
        /// Returns the failing command's code, or the set command's code on success; ulLba keeps
        /// the value read even when the set step fails.
        /// </summary>
        public int SetMaxLBA()
        {
            int errorcode = 0;
            ReadNaitiveMaxAddressExt ReadMaxAdd =
                new ReadNaitiveMaxAddressExt(m_diTest, m_Hddinfo, ref m_alCommandLIst);
            errorcode = ReadMaxAdd.IssueCommand(m_ptAtaIO);
            if (errorcode == (int)ECommandResult.NoError)
            {
                ulLba = ReadMaxAdd.Get48bitLBAaddress(m_ptAtaIO);
                SetMaxAddressExt SetMaxAdd =
                    new SetMaxAddressExt(m_diTest, m_Hddinfo, ref m_alCommandLIst);
                // The set step runs only after a successful read, and it reuses the exact address
                // the read returned.
                errorcode = SetMaxAdd.IssueCommand(m_ptAtaIO, ulLba);
                if (errorcode != (int)ECommandResult.NoError)
                {
                    m_strErrMsg.Append("      SetMaxAddress Ext Command Fail\r\n");
                }
            }
            else
            {
                m_strErrMsg.Append("      Read Naitive MaxAddress Command Fail !!\r\n");
            }
            return errorcode;
        }
    }
}
