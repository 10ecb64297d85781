/*
 * Shows a message box that stays above other windows during an install, and logs every message to
 * the installer session whether or not the box is shown. The shorter overloads fill in an empty
 * title, an OK button and no icon, then pass the call on to the full overload.
 */
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Deployment.WindowsInstaller;

namespace TelnoRio
{
    public static class TopMostMessageBox
    {
        #region Public methods

        public static DialogResult Show(string message, int uiLevel, Session session)
        {
            return Show(message, string.Empty, MessageBoxButtons.OK, uiLevel, session);
        }

        public static DialogResult Show(string message, string title, int uiLevel, Session session)
        {
            return Show(message, title, MessageBoxButtons.OK, uiLevel, session);
        }

        public static DialogResult Show(string message, string title, MessageBoxButtons buttons, int uiLevel, Session session)
        {
            return Show(message, title, buttons, MessageBoxIcon.None, uiLevel, session);
        }

        public static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, int uiLevel, Session session)
        {
            session.Log("MessageBox: " + message);
            // At any UI level below full, the box is skipped and callers receive OK as if the user
            // had accepted.
            if (uiLevel < (int)InstallUIOptions.Full)
            {
                // message boxes are only shown when the installer runs with its full UI
                return DialogResult.OK;
            }

            // A 1x1 form is placed beyond the virtual screen's far edges, made topmost and passed
            // as the owner, so the message box opens on top of it. The form is disposed once the
            // box closes.
            Form tmpForm = new Form();
            tmpForm.Size = new Size(1, 1);
            tmpForm.StartPosition = FormStartPosition.Manual;
            Rectangle rect = SystemInformation.VirtualScreen;
            tmpForm.Location = new Point(rect.Bottom + 10, rect.Right + 10);
            tmpForm.Show();
            tmpForm.Focus();
            tmpForm.BringToFront();
            tmpForm.TopMost = true;

            DialogResult result = MessageBox.Show(tmpForm, message, title, buttons, icon);
            tmpForm.Dispose();

            return result;
        }

        #endregion
    }
}
