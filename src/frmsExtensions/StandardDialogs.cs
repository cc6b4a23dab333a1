/*
 * Shows a file-open dialog that is titled with the given assembly's name and filtered to *.dwg
 * files, and hands back the chosen path.
 */
using System.Reflection;
using System.Windows.Forms;


namespace frmsExtensions
{
    public enum StandardFileExtensions
    {
        AutoCADDrawing
    }

    /// <summary>Standard-Dateidialoge; liefern "" bei Abbruch.</summary>
    public static class StandardDialogs
    {
        public static string dtOpenFileDialog(Assembly _assembly, StandardFileExtensions _ext)
        {
            using (OpenFileDialog _dlg = new OpenFileDialog())
            {
                _dlg.Title = _assembly.GetName().Name;
                // Bisher gibt es nur StandardFileExtensions.AutoCADDrawing
                _dlg.Filter = "AutoCAD drawing (*.dwg)|*.dwg";
                // No owner is passed, so WinForms makes the active window the dialog's owner.
                return _dlg.ShowDialog() == DialogResult.OK ? _dlg.FileName : "";
            }
        }
    }
}
