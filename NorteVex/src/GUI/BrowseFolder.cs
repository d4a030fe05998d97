/*
 * Shows a modal folder-picker dialog that starts at the desktop and returns the chosen path, or an
 * empty string when the user closes it without confirming.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace NorteVex.GUI {
    public class BrowseFolder : FolderNameEditor {
        /// <summary>
        /// One browser instance is reused, so each call overwrites the description and settings
        /// left by the previous call.
        /// </summary>
        private FolderBrowser fb = new FolderBrowser();

        public string BrowseDialog(string description, Form owner) {
            fb.Description = description;
            fb.StartLocation = FolderBrowserFolder.Desktop;
            fb.Style = FolderBrowserStyles.RestrictToDomain;
            if (fb.ShowDialog(owner) == DialogResult.OK) {
                return fb.DirectoryPath;
            }
            return string.Empty;
        }
    }
}
