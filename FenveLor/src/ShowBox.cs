/*
 * Shows warning and error message boxes titled "Login   " plus the sPrev value captured when the
 * ShowBox is created, with four spaces added after each message.
 */
using System.Windows.Forms;

using Microsoft.Win32;

using FenveLor;

namespace FenveLor
{
    public class ShowBox
    {
        private string sPrev = HiUtilityMainForm1.sPrev;

        public ShowBox(){}

        public void Warning(string sMessage)
        {
            MessageBox.Show(sMessage + "    ", "Login   " + sPrev,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
        }

        public void Error(string sMessage)
        {
            MessageBox.Show(sMessage + "    ", "Login   " + sPrev,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
        }
    }
}
