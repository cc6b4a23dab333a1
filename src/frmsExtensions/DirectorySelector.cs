/*
 * A folder picker form. The user types a path or picks one with the "..." button, and every change
 * to the text lists the folder's *.dwg files again, both in DwgFiles and in the list box. The
 * caller reads DwgFiles and SelectedPath once the dialog has closed. OK and Cancel close it
 * through their DialogResult, and Enter and Esc press them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;


namespace frmsExtensions
{
    /// <summary>Ordnerwahl (Eingabe oder "..."), listet die *.dwg-Dateien des Ordners.</summary>
    public class DirectorySelector : Form
    {
        private readonly TextBox _txtPath = new TextBox { Name = "txtPath", Dock = DockStyle.Fill };
        private readonly ListBox _lstDwgFiles = new ListBox { Name = "lstDwgFiles", Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly Button _btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };

        /// <summary>
        /// Starts empty and is replaced with a new list on each text change, never changed in
        /// place, so a list the caller already holds keeps its old contents.
        /// </summary>
        public List<string> DwgFiles { get; private set; } = new List<string>();

        public string SelectedPath
        {
            // Trimmed when read; the text box itself keeps what was typed.
            get { return _txtPath.Text.Trim(); }
            // Setting the text raises TextChanged, which reads the file list again.
            set { _txtPath.Text = value; }
        }

        public DirectorySelector() : this("Zeichnungsverzeichnis wählen", "Zeichnungen die bearbeitet werden sollen:")
        {
        }

        public DirectorySelector(string _title, string _label)
        {
            Text = _title;
            Size = new Size(480, 400);
            MinimumSize = new Size(300, 250);
            Padding = new Padding(8);
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;

            Button _btnBrowse = new Button { Name = "btnBrowse", Text = "...", Dock = DockStyle.Right, Width = 30 };
            _btnBrowse.Click += (s, e) =>
            {
                // The browser opens at the folder typed so far.
                using (FolderBrowserDialog _dlg = new FolderBrowserDialog { SelectedPath = SelectedPath })
                {
                    if (_dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        SelectedPath = _dlg.SelectedPath;
                    }
                }
            };
            Panel _pnlPath = new Panel { Dock = DockStyle.Top, Height = 23 };
            _pnlPath.Controls.AddRange(new Control[] { _txtPath, _btnBrowse });
            Button _btnCancel = new Button { Name = "btnCancel", Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel _pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            _pnlButtons.Controls.AddRange(new Control[] { _btnCancel, _btnOK });
            // Dock: das zuletzt hinzugefügte Control wird zuerst angeordnet
            Controls.AddRange(new Control[] { _lstDwgFiles, new Label { Text = _label, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 8, 0, 4) }, _pnlPath, _pnlButtons });
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
            _txtPath.TextChanged += (s, e) => ReadDwgFiles();
        }

        private void ReadDwgFiles()
        {
            // A path that doesn't exist, including an empty one, gives an empty list rather than
            // an exception. The full paths are sorted with the default string comparison.
            DwgFiles = Directory.Exists(SelectedPath) ? Directory.GetFiles(SelectedPath, "*.dwg").OrderBy(f => f).ToList() : new List<string>();
            _lstDwgFiles.Items.Clear();
            // Only file names are shown, but the order is the same as in DwgFiles, so row i of the
            // box is DwgFiles[i].
            _lstDwgFiles.Items.AddRange(DwgFiles.Select(Path.GetFileName).ToArray());
        }
    }
}
