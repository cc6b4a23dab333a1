/*
 * Keeps one non-modal status window for a batch run in static fields. SD_Initialize must be called
 * first, because the other methods use the controls it creates; it also closes any window left
 * from an earlier run. Rows are added as items become known, and each step then marks the next row
 * in turn and moves the progress bar. Every update pumps the message queue, so the window repaints
 * while the work runs on the same thread.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;


namespace frmsExtensions
{
    /// <summary>Basisklasse mit nicht-modalem Statusfenster (Liste + Fortschritt) für Stapelläufe.</summary>
    public class StatusDialogByLisp
    {
        public static string _ToolName = Assembly.GetExecutingAssembly().GetName().Name;

        private static Form _frmStatus;
        private static ListView _lvItems;
        private static ProgressBar _pbProgress;
        /// <summary>
        /// Index of the next row to mark, and also the progress bar's value.
        /// </summary>
        private static int _step;

        public static void SD_Initialize(string _title, string _caption, string _listHeading)
        {
            SD_Close(true);
            _step = 0;
            _lvItems = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
            _lvItems.Columns.Add(_listHeading);
            _lvItems.Columns.Add("Status", 80);
            // Makes the first column fill what is left after the 80-pixel status column, a 4-pixel
            // margin and a scroll bar. For example, a client width of 544 with a 17-pixel scroll
            // bar gives 443.
            _lvItems.Resize += (s, e) => _lvItems.Columns[0].Width = _lvItems.ClientSize.Width - 84 - SystemInformation.VerticalScrollBarWidth;
            _pbProgress = new ProgressBar { Dock = DockStyle.Bottom, Maximum = 0 };
            _frmStatus = new Form { Text = _title, Size = new Size(560, 400), Padding = new Padding(8), StartPosition = FormStartPosition.CenterScreen };
            _frmStatus.Controls.AddRange(new Control[] { _lvItems, new Label { Text = _caption, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 0, 0, 6) }, _pbProgress });
            _frmStatus.Show();
        }

        public static void SD_AddItem(string _item)
        {
            _lvItems.Items.Add(_item).SubItems.Add("");
            _pbProgress.Maximum = _lvItems.Items.Count;
            Application.DoEvents();
        }

        public static void SD_PerformStep(bool _error)
        {
            // Rows are marked in the order they were added; one more step than there are rows
            // throws ArgumentOutOfRangeException.
            ListViewItem _lvi = _lvItems.Items[_step++];
            _lvi.SubItems[1].Text = _error ? "Fehler" : "OK";
            if (_error)
            {
                _lvi.ForeColor = Color.Red;
            }
            _lvi.EnsureVisible();
            _pbProgress.Value = _step;
            Application.DoEvents();
        }

        public static void SD_Close(bool _close)
        {
            if (_close && _frmStatus != null)
            {
                _frmStatus.Close();
                _frmStatus.Dispose();
                _frmStatus = null;
            }
        }
    }
}
