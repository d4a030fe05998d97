using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorteVexDirectIO;
using NorteVex.Common;
using NorteVex.ATACommands;
using NorteVex.ATABrilanixCommands;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// This Class defines Unlock Password for Google Unlock Dll.
    /// </summary>
    public sealed class UnlockPasswordwithDLL : ATABrilanixTests
    {
        [DllImport("google_unlock.dll")]
        private static extern int GoogleUnlock(Byte[] Indentify, Byte[] PASSWORD);

        /// <summary>
        /// Constructior of UnlockPasswordwithDLL
        /// </summary>
        /// <param name="diTest"></param>
        /// <param name="ptAtaIO"></param>
        /// <param name="Hddinfo"></param>
        /// <param name="alCommandList"></param>
        public UnlockPasswordwithDLL(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref System.Collections.ArrayList alCommandList)
        {
            m_diTest = diTest;
            m_ptAtaIO = ptAtaIO;
            m_Hddinfo = Hddinfo;
            m_alCommandLIst = alCommandList;
        }

        /// <summary>
        /// Exucute Unlock Command by calling Google Unlock DLL 
        /// </summary>
        /// <param name="bIdentify_HumanReadable"></param>
        /// <returns></returns>
        public int ExecuteUnlock_RAW(byte[] bIdentify_HumanReadable)
        {
            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;
            byte[] pPassword = new byte[32];
            // The identity bytes are swapped in pairs before being passed to the library, so index
            // 0 takes byte 1 and index 1 takes byte 0. The length must be even, or the last even
            // index reads past the end.
            byte[] bReadableRawIdentity = new byte[bIdentify_HumanReadable.Length];

            for (int i = 0; i < bIdentify_HumanReadable.Length; i++)
            {
                if (i % 2 == 0)
                    bReadableRawIdentity[i] = bIdentify_HumanReadable[i + 1];
                else
                    bReadableRawIdentity[i] = bIdentify_HumanReadable[i - 1];
            }

            // The password is pre-filled with ASCII spaces, so any bytes the library leaves
            // unwritten are sent as spaces rather than zeros.
            for (int i = 0; i < pPassword.Length; i++)
                pPassword[i] = Convert.ToByte(Convert.ToChar(" "));

            try
            {
                // If the library can't be loaded, the exception is caught and only a message box
                // is shown. The unlock then still goes ahead with the all-space password.
                GoogleUnlock(bReadableRawIdentity, pPassword);
            }
            catch (Exception)
            {
                String stmessage = "google_unlock.dll file was not able to Import to VelviBex.\r\n";
                MessageBox.Show(stmessage);
            }
            // This builds the pair-swapped form of the password for the retry, e.g. bytes "AB"
            // become "BA". The space fill is overwritten in full because 32 is even.
            byte[] ReversepPassword = new byte[32];
            for (int i = 0; i < ReversepPassword.Length; i++)
                ReversepPassword[i] = Convert.ToByte(Convert.ToChar(" "));
            for (int i = 0; i < pPassword.Length; i++)
            {
                if (i % 2 == 0)
                {
                    ReversepPassword[i] = pPassword[i + 1];
                }
                else
                {
                    ReversepPassword[i] = pPassword[i - 1];
                }
            }
            byte Identifer = 0;

            ATACommands.SecurityUnlock CmdUnlock = new ATACommands.SecurityUnlock(m_diTest, m_ptAtaIO, ref m_alCommandLIst);
            ATACommands.SoftReset CmdSoftreset = new ATACommands.SoftReset(m_diTest);
            // The password sent is stored in the drive info, so later steps see the one last
            // tried.
            m_Hddinfo.bPassword = pPassword;
            iStatus = CmdUnlock.IssueCommand(Identifer, pPassword);

            // Some Supplier output password with opposite byte order pwd[0]=1,pwd[1]=0, could not match VelviBex
            // Need try opposite password again
            if (iStatus != (int)eSTATUS.ST_DEFAULT)
            {
                m_Hddinfo.bPassword = ReversepPassword;
                // A soft reset is issued before the second attempt, so the retry starts from a
                // reset drive state.
                CmdSoftreset.IssueCommand(m_ptAtaIO);
                iStatus = CmdUnlock.IssueCommand(Identifer, ReversepPassword);
            }

            return iStatus;
        }
        /// <summary>
        /// Exucute Unlock Command by calling Google Unlock DLL 
        /// </summary>
        /// <param name="bIdentify_HumanReadable"></param>
        /// <returns></returns>
        public int ExecuteUnlock_HR(byte[] bIdentify_HumanReadable)
        {
            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;
            byte[] pPassword = new byte[32];

            for (int i = 0; i < pPassword.Length; i++)
                pPassword[i] = Convert.ToByte(Convert.ToChar(" "));

            try
            {
                // Unlike ExecuteUnlock_RAW, the identity is passed to the library as given, with
                // no pair swap.
                GoogleUnlock(bIdentify_HumanReadable, pPassword);
            }
            catch (Exception)
            {
                String stmessage = "google_unlock.dll file was not able to Import to VelviBex.\r\n";
                MessageBox.Show(stmessage);
            }
            byte[] ReversepPassword = new byte[32];
            for (int i = 0; i < ReversepPassword.Length; i++)
                ReversepPassword[i] = Convert.ToByte(Convert.ToChar(" "));
            for (int i = 0; i < pPassword.Length; i++)
            {
                if (i % 2 == 0)
                {
                    ReversepPassword[i] = pPassword[i + 1];
                }
                else
                {
                    ReversepPassword[i] = pPassword[i - 1];
                }
            }
            byte Identifer = 0;

            ATACommands.SecurityUnlock CmdUnlock = new ATACommands.SecurityUnlock(m_diTest, m_ptAtaIO, ref m_alCommandLIst);
            ATACommands.SoftReset CmdSoftreset = new ATACommands.SoftReset(m_diTest);
            m_Hddinfo.bPassword = pPassword;
            iStatus = CmdUnlock.IssueCommand(Identifer, pPassword);

            // Some Supplier output password with opposite byte order pwd[0]=1,pwd[1]=0, could not match VelviBex
            // Need try opposite password again
            if (iStatus != (int)eSTATUS.ST_DEFAULT)
            {
                m_Hddinfo.bPassword = ReversepPassword;
                CmdSoftreset.IssueCommand(m_ptAtaIO);
                iStatus = CmdUnlock.IssueCommand(Identifer, ReversepPassword);
            }

            return iStatus;
        }

        /// <summary>
        /// Exucute Lock by calling Google Unlock DLL 
        /// </summary>
        /// <param name="Identifer"></param>
        /// <param name="bLevel"></param>
        /// <param name="bIdentify"></param>
        /// <returns></returns>
        public int ExecuteLock(byte Identifer, byte bLevel, byte[] bIdentify)
        {
            int iStatus = (int)eSTATUS.ST_UNKNOWN_ERROR;
            byte[] pPassword = new byte[32];

            for (int i = 0; i < pPassword.Length; i++)
                pPassword[i] = Convert.ToByte(Convert.ToChar(" "));

            // There is no try/catch here, so a failure to load the library propagates to the
            // caller. The password is used without the swapped retry.
            GoogleUnlock(bIdentify, pPassword);
            byte[] bpasswd = pPassword;

            ATACommands.SecuritySetPassword CmdUnlock = new ATACommands.SecuritySetPassword(m_diTest, m_ptAtaIO, ref m_alCommandLIst);
            iStatus = CmdUnlock.IssueCommand(Identifer, bLevel, bpasswd);
            return iStatus;
        }

    }
}
