/*
 * A callback that receives a Windows Forms DialogResult and a manager id, and returns a bool.
 */
using System.Windows.Forms;

namespace AtgConnect
{
    public interface IManagerConfirmationDialogCallback
    {
        bool OnDialogClosed(DialogResult Result, int ManagerId);
    }
}
