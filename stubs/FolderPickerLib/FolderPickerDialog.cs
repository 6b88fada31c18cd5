// Stand-in for FolderPickerLib (no registry serves it here): a folder picker with the members that
// PanelOptions calls, handing the choice on to WinForms' FolderBrowserDialog.
using System.Windows.Forms;

namespace FolderPickerLib
{
    public class FolderPickerDialog
    {
        public string SelectedPath { get; private set; }

        public bool? ShowDialog()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                SelectedPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}
