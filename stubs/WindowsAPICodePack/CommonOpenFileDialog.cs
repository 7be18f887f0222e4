// Stand-in for the Windows API Code Pack's CommonOpenFileDialog (Microsoft.WindowsAPICodePack.Dialogs), which no
// registry serves here. As its callers use it, it picks a folder; the work is handed on to the framework's
// FolderBrowserDialog.
using System.IO;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult { None, Ok, Cancel }

    public class CommonOpenFileDialog
    {
        public string InitialDirectory { get; set; }
        public bool IsFolderPicker { get; set; }
        /// <summary>The folder picked.</summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            // A start folder that does not exist (yet) is left to the dialog.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = Directory.Exists(InitialDirectory) ? InitialDirectory : "" })
            {
                if (dialog.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                FileName = dialog.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
