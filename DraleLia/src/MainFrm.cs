/*
 * Load builds the data folder, the TV handler, the Controller and its transaction DAO, offers to
 * clear stored transactions, starts the background parts and then a 100 ms timer. Each tick
 * updates running times and merges a copy of the DAO's manual table into the grid. Every tenth
 * tick refreshes the status labels and rebuilds the transaction list only when its inputs changed.
 * Grid clicks and Enter go to the DAO, and clock buttons go to the controller. Background threads
 * write the two volatile status strings, which the timer reads; the DAO's tables are read under
 * dao.SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DraleLia.Clocks;
using DraleLia.Objects;
using DraleLia.TV;
using log4net;

namespace DraleLia
{
    /// <summary>
    /// The main window: manual timing, the stored transactions, the per-device summary, an
    /// external clock and the status of every connection.
    /// </summary>
    public class MainFrm : Form
    {
        /// <summary>
        /// Set in Initialize and null until then; a second Initialize replaces it.
        /// </summary>
        public static TVHandler TVHandler;

        private static readonly ILog logger = LogManager.GetLogger(typeof(MainFrm));

        private Controller controller;
        private TransactionFileDAO dao;
        private DataTable manualView;
        private ListViewColumnSorter sorter = new ListViewColumnSorter();
        /// <summary>
        /// The last row and sync counts the transaction list was built from; UpdateStatus compares
        /// them to skip needless rebuilds.
        /// </summary>
        private DataRow shownLastRow;
        /// <summary>
        /// Starting at -1 makes the first UpdateStatus rebuild the list even when both counts are
        /// 0.
        /// </summary>
        private int shownSyncPrimary = -1;
        private int shownSyncSecondary = -1;
        /// <summary>
        /// Written from the controller's DataReceived handler; MinValue keeps the "(data)" mark off
        /// until the first data arrives.
        /// </summary>
        private DateTime lastClockData = DateTime.MinValue;
        /// <summary>
        /// Volatile because the TV handler's event and the controller-list loader thread write
        /// these strings while the UI timer reads them.
        /// </summary>
        private volatile string tvStatus = string.Empty;
        private volatile string controllerListStatus = "Controllers: loading";
        /// <summary>
        /// Counts timer ticks so that status work runs on every tenth one.
        /// </summary>
        private int tick;

        /// <summary>
        /// Asked at start, before the files are read, when an earlier run left transactions on them.
        /// </summary>
        internal Func<bool> askDeleteTransactions = () => MessageBox.Show("Transactions from an earlier run are stored on file. Delete them?",
            "Delete all transactions", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;

        #region Display components

        private IContainer components;
        private MenuStrip menuStrip;
        private ToolStripMenuItem menuSettings;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel labelPrimary;
        private ToolStripStatusLabel labelSecondary;
        private ToolStripStatusLabel labelTotals;
        private ToolStripStatusLabel labelClock;
        private ToolStripStatusLabel labelControllers;
        private ToolStripStatusLabel labelTag;
        private ToolStripStatusLabel labelAntennas;
        private ToolStripStatusLabel labelTV;
        private FlowLayoutPanel panelClock;
        private ComboBox comboClockType;
        private ComboBox comboPort;
        private ComboBox comboBaudRate;
        private ComboBox comboStopBits;
        private ComboBox comboStartNumber;
        private TextBox textBoxIp;
        private NumericUpDown numericTcpPort;
        private Button buttonStartClock;
        private Button buttonSpoolEmit;
        private Button buttonSportelFromPc;
        private DateTimePicker pickerSportelTime;
        private Button buttonSportelTime;
        private Label labelClockResult;
        private SplitContainer splitMain;
        private SplitContainer splitRight;
        private ManualTimingGrid gridManual;
        private DataGridViewButtonColumn columnSetTime;
        private DataGridViewButtonColumn columnDelete;
        private ListView listTransactions;
        private DataGridView gridSummary;
        private System.Windows.Forms.Timer timerUpdate;

        #endregion

        public MainFrm()
        {
            InitializeComponent();

            comboClockType.Items.AddRange(Enum.GetNames(typeof(ClockType)));
            comboClockType.SelectedIndex = 0;
            comboPort.Items.AddRange(SerialPort.GetPortNames());
            comboPort.Items.Add("N/A");
            // "N/A" is appended after the real port names, so index 0 is the first serial port, or
            // "N/A" when the machine has none.
            comboPort.SelectedIndex = 0;
            // Selecting by value works because "9600" is one of the entries added in
            // InitializeComponent; a value not in the list would leave no selection.
            comboBaudRate.SelectedItem = "9600";
            comboStopBits.SelectedIndex = 0;
            comboStartNumber.SelectedIndex = 0;
            // Set before any items exist, so every later Sort uses this sorter.
            listTransactions.ListViewItemSorter = sorter;
        }

        private void MainFrm_Load(object sender, EventArgs e)
        {
            // A per-user folder, unlike the common folder DeviceIDHelper uses.
            Initialize(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Constants.APPLICATION_FOLDER));
        }

        private void MainFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Shutdown();
        }

        /// <summary>
        /// Creates the controller and its data, then starts every part that runs in the background.
        /// </summary>
        internal void Initialize(string appDataDirectory)
        {
            // Created first, because the Controller below is given this path.
            Directory.CreateDirectory(appDataDirectory);
            TVHandler = new TVHandler();
            // The handler only stores the text; the label picks it up on the UI thread in
            // UpdateStatus.
            TVHandler.StatusChanged += (sender, status) => tvStatus = status;
            ApplyTVSettings();

            controller = new Controller(appDataDirectory);
            // UpdateStatus shows "(data)" for two seconds after each of these timestamps.
            controller.DataReceived += (sender, e) => lastClockData = DateTime.Now;
            dao = controller.TransactionFileDAO;
            // The files are deleted before dao.Initialize, so the discarded rows are never loaded.
            if (dao.HasTransactionsOnFile() && askDeleteTransactions())
            {
                dao.DeleteTransactionFiles();
            }
            dao.Initialize();
            controller.Init();

            // Loading the controller list off the UI thread keeps a slow or failing load from
            // holding up the form; the result reaches the status bar only through
            // controllerListStatus.
            Thread registryLoader = new Thread(() =>
            {
                try
                {
                    ChronoTrackControllerRegistry.Instance.Initialize();
                    controllerListStatus = $"Controllers: {ChronoTrackControllerRegistry.Instance.Controllers.Count} loaded";
                }
                catch (Exception ex)
                {
                    logger.Error("Could not load the ChronoTrack controller list.", ex);
                    controllerListStatus = "Controllers: not loaded (" + ex.Message + ")";
                }
            });
            // A background thread does not keep the process alive if the form closes while it is
            // still loading.
            registryLoader.IsBackground = true;
            registryLoader.Start();

            controller.StartMiniTrackListen();
            // The summary grid is bound to the controller's own table; UpdateStatus calls
            // UpdateSummary to refresh it.
            gridSummary.DataSource = controller.SummaryTable;
            // This first call creates manualView and binds it to the grid before any tick runs.
            RefreshManualTable();
            // Started last, so no tick can see controller or dao before they are set.
            timerUpdate.Start();
        }

        internal void Shutdown()
        {
            // The timer stops first, so no tick uses the DAO or controller while they shut down.
            timerUpdate.Stop();
            controller.Stop();
            if (controller.Updater != null)
            {
                controller.Updater.Stop();
            }
            dao.Stop();
            TVHandler.StopTimer();
        }

        private void ApplyTVSettings()
        {
            // Gives an empty address when TV output is off; otherwise, for example, host and port
            // 9000 become "host:9000".
            TVHandler.SetAddress(Settings.Default.TVEnabled ? Settings.Default.TVAddress + ":" + Settings.Default.TVPort : string.Empty);
        }

        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            dao.UpdateRunningTime();
            RefreshManualTable();
            // At the 100 ms interval set in InitializeComponent, every tenth tick is about once a
            // second.
            if (++tick % 10 == 0)
            {
                UpdateStatus();
            }
        }

        /// <summary>
        /// The grid shows a copy of the manual table, brought up to date here on the UI thread,
        /// since the DAO changes its table from other threads. A cell being edited is left alone.
        /// </summary>
        private void RefreshManualTable()
        {
            if (gridManual.IsCurrentCellInEditMode)
            {
                return;
            }
            DataTable current;
            lock (dao.SyncRoot)
            {
                // The copy is taken under the DAO's lock, so the merge below runs without holding
                // it.
                current = dao.ManualTable.Copy();
            }
            // The first copy becomes the bound table itself; later copies are merged into it so
            // the grid keeps its rows, selection and scroll position.
            if (manualView == null)
            {
                manualView = current;
                gridManual.DataSource = manualView;
                foreach (DataGridViewColumn column in gridManual.Columns)
                {
                    // Every column other than the bib column, the two button columns included, is
                    // set read-only.
                    column.ReadOnly = column.Name != Constants.BIBTAG_COLUMN_KEY;
                }
                foreach (string hidden in new[] { Constants.ID_COLUMN_KEY, Constants.DEVICEID_COLUMN_KEY, Constants.UUID_COLUMN_KEY, Constants.TUID_COLUMN_KEY, Constants.TEXTCONTENT_COLUMN_KEY, Constants.EDIT_FLAG_COLUMN_KEY })
                {
                    gridManual.Columns[hidden].Visible = false;
                }
                gridManual.Columns[Constants.CRTIME_COLUMN_KEY].DefaultCellStyle.Format = "HH:mm:ss.ff";
                return;
            }
            foreach (DataRow source in current.Rows)
            {
                // Find relies on the copy keeping the DAO table's primary key on the UUID column.
                DataRow target = manualView.Rows.Find(source[Constants.UUID_COLUMN_KEY]);
                if (target == null)
                {
                    manualView.ImportRow(source);
                    continue;
                }
                foreach (DataColumn column in current.Columns)
                {
                    // Writing only cells that differ keeps unchanged rows from sending change
                    // notifications to the grid.
                    if (!Equals(target[column.ColumnName], source[column]))
                    {
                        target[column.ColumnName] = source[column];
                    }
                }
            }
            // Select returns an array, so rows can be removed while looping; removing from Rows
            // during its own enumeration would throw. For example, with DAO rows A, B, C and shown
            // rows A, B, D, the loop above imports C and this one removes D.
            foreach (DataRow row in manualView.Select())
            {
                if (current.Rows.Find(row[Constants.UUID_COLUMN_KEY]) == null)
                {
                    manualView.Rows.Remove(row);
                }
            }
        }

        private void UpdateStatus()
        {
            // Recomputes the controller's summary table, which the summary grid is bound to.
            controller.UpdateSummary();
            Updater updater = controller.Updater;
            // A null Updater shows both connections as not connected.
            labelPrimary.Text = "Primary: " + (updater != null && updater.PrimaryConnected ? "connected" : "not connected");
            labelSecondary.Text = "Secondary: " + (updater != null && updater.SecondaryConnected ? "connected" : "not connected");
            labelTotals.Text = $"Read {controller.TotalRead}, primary {controller.TotalSyncPrimary}, secondary {controller.TotalSyncSecondary}";
            labelClock.Text = $"Clock: {controller.ClockName} {controller.ExternalClockStatus}" + (DateTime.Now - lastClockData < TimeSpan.FromSeconds(2) ? " (data)" : string.Empty);
            labelControllers.Text = controllerListStatus;
            labelTag.Text = "Tag: " + controller.MostRecentTagId();
            try
            {
                labelAntennas.Text = "Antennas: " + string.Join(", ", controller.AntennaReadingStatus().ToArray().OrderBy(pair => pair.Key).Select(pair => $"{pair.Key} {pair.Value:HH:mm:ss}"));
            }
            catch (InvalidOperationException)
            {
                // A reader thread changed the antenna list during the copy; the next update shows it.
            }
            labelTV.Text = tvStatus;

            // LastRow is compared by reference, so a new last row triggers a rebuild even when the
            // sync counts are unchanged.
            if (dao.LastRow != shownLastRow || controller.TotalSyncPrimary != shownSyncPrimary || controller.TotalSyncSecondary != shownSyncSecondary)
            {
                shownLastRow = dao.LastRow;
                shownSyncPrimary = controller.TotalSyncPrimary;
                shownSyncSecondary = controller.TotalSyncSecondary;
                RefreshTransactionList();
            }
        }

        /// <summary>
        /// Lists the regular rows, at most MaxGridRows of the newest (0 is all), with the fields in
        /// stored-line order and the time as sortable text.
        /// </summary>
        internal void RefreshTransactionList()
        {
            List<string[]> lines = new List<string[]>();
            lock (dao.SyncRoot)
            {
                // The strings are built under the lock and the ListView is filled after it is
                // released, so the lock is never held during UI work.
                List<DataRow> rows = dao.DataRows;
                int max = Settings.Default.MaxGridRows;
                // For example, with MaxGridRows 500 and 1200 rows, the first 700 are skipped and
                // the last 500 are listed.
                foreach (DataRow row in max > 0 && rows.Count > max ? rows.Skip(rows.Count - max) : rows)
                {
                    // The field order matches the column headers added in InitializeComponent. The
                    // date-first time format makes text order the same as time order.
                    // Field<DateTime> throws when CrTime is null, so every regular row needs a
                    // time.
                    lines.Add(new[]
                    {
                        row.Field<string>(Constants.DEVICEID_COLUMN_KEY),
                        row.Field<string>(Constants.UUID_COLUMN_KEY),
                        row[Constants.TUID_COLUMN_KEY].ToString(),
                        row.Field<DateTime>(Constants.CRTIME_COLUMN_KEY).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
                        row[Constants.BIBTAG_COLUMN_KEY].ToString(),
                        row.Field<string>(Constants.TRANSTYPE_COLUMN_KEY),
                        row.Field<string>(Constants.TEXTCONTENT_COLUMN_KEY),
                        row[Constants.PRIMARY_TRANSFERSTATE_COLUMN_KEY].ToString(),
                        row[Constants.SECONDARY_TRANSFERSTATE_COLUMN_KEY].ToString()
                    });
                }
            }
            // BeginUpdate holds off repainting until all items are in place.
            listTransactions.BeginUpdate();
            listTransactions.Items.Clear();
            listTransactions.Items.AddRange(lines.Select(line => new ListViewItem(line)).ToArray());
            // Reapplies the sorter's current column and order to the freshly added items.
            listTransactions.Sort();
            listTransactions.EndUpdate();
        }

        /// <summary>
        /// A click on the sorted column flips the order; another column sorts ascending.
        /// </summary>
        internal void SortTransactions(int column)
        {
            if (column == sorter.SortColumn)
            {
                // Ascending becomes Descending; any other order becomes Ascending.
                sorter.Order = sorter.Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                sorter.SortColumn = column;
                sorter.Order = SortOrder.Ascending;
            }
            listTransactions.Sort();
        }

        private void listTransactions_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            SortTransactions(e.Column);
        }

        internal void SetTime(string uuid)
        {
            // Marks the row as stopped, then asks the DAO for a new transaction if one is needed,
            // as DeleteRow does.
            dao.SetManualField(uuid, Constants.TIME_STOPPED_COLUMN_KEY, (int)TimeStatus.Stopped);
            dao.AddTransactionIfNeeded();
        }

        /// <summary>
        /// Stores the bib on the row and sends it; a bib that already has a time is sent only when
        /// the operator agrees.
        /// </summary>
        internal void SendBib(string uuid, int bib)
        {
            // The bib is stored before the check, so it stays on the row even when the operator
            // declines to send.
            dao.SetManualField(uuid, Constants.BIBTAG_COLUMN_KEY, bib);
            if (dao.GetTransactionCountForBibtag(bib) > 1 &&
                MessageBox.Show(this, $"Bib {bib} already has a time. Send this one as well?", "Bib already timed", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            dao.SendManualTransaction(uuid);
        }

        /// <summary>
        /// A row not yet sent is removed; a sent one is cancelled by a DISABLE row, once.
        /// </summary>
        internal void DeleteRow(string uuid)
        {
            DataRow row;
            lock (dao.SyncRoot)
            {
                // Only the lookup runs under the lock; the row's fields are read after it is
                // released.
                row = dao.ManualTable.Rows.Find(uuid);
            }
            if (row == null)
            {
                return;
            }
            // Field<ulong> needs the TUID column to hold UInt64 values.
            ulong tuid = row.Field<ulong>(Constants.TUID_COLUMN_KEY);
            // A set edit flag marks a row that has not been sent yet, so the row is simply
            // removed.
            if (row.Field<bool>(Constants.EDIT_FLAG_COLUMN_KEY))
            {
                dao.DeleteManualTransaction(tuid);
            }
            else if (!dao.HasDeleteTransaction(uuid))
            {
                // The DISABLE row carries the bib negated, for example -57 for bib 57;
                // HasDeleteTransaction keeps a second click from adding another.
                dao.CreateDeleteTransaction(tuid, -row.Field<int>(Constants.BIBTAG_COLUMN_KEY), "", true);
            }
            dao.AddTransactionIfNeeded();
        }

        private string ManualRowUuid(int rowIndex)
        {
            // Reads the hidden UUID cell; gives null if the cell does not hold a string.
            return gridManual.Rows[rowIndex].Cells[Constants.UUID_COLUMN_KEY].Value as string;
        }

        private void gridManual_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row have RowIndex -1.
            if (e.RowIndex < 0)
            {
                return;
            }
            string column = gridManual.Columns[e.ColumnIndex].Name;
            // These names are given to the button columns in InitializeComponent.
            if (column == Constants.SET_TIME_BUTTON_COLUMN)
            {
                SetTime(ManualRowUuid(e.RowIndex));
            }
            else if (column == Constants.DELETE_BUTTON_COLUMN)
            {
                DeleteRow(ManualRowUuid(e.RowIndex));
            }
        }

        private void gridManual_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicking a time cell switches that row's running time on or off;
            // UpdateRunningTime advances the running times on every tick.
            if (e.RowIndex >= 0 && gridManual.Columns[e.ColumnIndex].Name == Constants.CRTIME_COLUMN_KEY)
            {
                dao.ToggleRunningTimeUpdate(ManualRowUuid(e.RowIndex));
            }
        }

        private void gridManual_EnterPressed(object sender, EventArgs e)
        {
            DataGridViewRow row = gridManual.CurrentRow;
            int bib;
            // Convert.ToString turns null or DBNull into an empty string, so Enter on a blank bib,
            // or on text such as "12a", sends nothing.
            if (row != null && int.TryParse(Convert.ToString(row.Cells[Constants.BIBTAG_COLUMN_KEY].Value), out bib))
            {
                SendBib(ManualRowUuid(row.Index), bib);
            }
        }

        private void gridManual_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The stored int is shown as its TimeStatus name; FormattingApplied stops any further
            // formatting of the value.
            if (gridManual.Columns[e.ColumnIndex].Name == Constants.TIME_STOPPED_COLUMN_KEY && e.Value is int)
            {
                e.Value = ((TimeStatus)(int)e.Value).ToString();
                e.FormattingApplied = true;
            }
        }

        private void buttonStartClock_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty IP box means a serial clock; otherwise a TCP clock is started, and the
                // other list is passed empty.
                if (textBoxIp.Text.Trim().Length == 0)
                {
                    controller.StartExternalClockReader(new List<ClockSettings>
                    {
                        new ClockSettings { ClockType = comboClockType.Text, ClockPort = comboPort.Text, BaudRate = comboBaudRate.Text, StopBits = comboStopBits.Text, ClockSendsStartNumber = comboStartNumber.Text }
                    }, new List<ClockSettingsTCP>());
                }
                else
                {
                    controller.StartExternalClockReader(new List<ClockSettings>(), new List<ClockSettingsTCP>
                    {
                        new ClockSettingsTCP { ClockType = comboClockType.Text, Ip = textBoxIp.Text.Trim(), Port = (int)numericTcpPort.Value }
                    });
                }
                labelClockResult.Text = "Started " + controller.ClockName;
            }
            catch (Exception ex)
            {
                logger.Error("Could not start the external clock.", ex);
                MessageBox.Show(this, ex.Message, "External clock", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clock commands may wait for the next whole second, so they run off the UI thread and
        /// their text is shown when they are done.
        /// </summary>
        private void RunClockCommand(Func<string> command)
        {
            labelClockResult.Text = "...";
            // The continuation runs on the UI context captured here, so the label is set on the UI
            // thread; a failure shows the first inner exception's message.
            Task.Run(command).ContinueWith(task => labelClockResult.Text = task.IsFaulted ? task.Exception.InnerException.Message : task.Result,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void buttonSpoolEmit_Click(object sender, EventArgs e)
        {
            RunClockCommand(() => controller.SpoolEmitClocks());
        }

        private void buttonSportelFromPc_Click(object sender, EventArgs e)
        {
            RunClockCommand(() => controller.SetSportelTimeFromPc());
        }

        private void buttonSportelTime_Click(object sender, EventArgs e)
        {
            // The picker is read on the UI thread, because the command itself runs on a pool
            // thread.
            DateTime time = pickerSportelTime.Value;
            RunClockCommand(() => controller.SetSportelTime(time));
        }

        private void menuSettings_Click(object sender, EventArgs e)
        {
            using (SettingsDialog dialog = new SettingsDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // New TV settings take effect only when the dialog closes with OK.
                    ApplyTVSettings();
                }
            }
        }

        #region Generated code

        /// <summary>
        /// Disposing components also disposes timerUpdate, which was created in that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static Label FieldLabel(string text)
        {
            // The top margin of 7 matches the margin given to labelClockResult.
            return new Label { Text = text, AutoSize = true, Margin = new Padding(6, 7, 0, 0) };
        }

        /// <summary>
        /// Lays out the form: the clock panel is docked at the top, a split fills the rest with the
        /// manual grid on the left and the transaction list above the summary on the right, and the
        /// timer is set to 100 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.labelPrimary = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelSecondary = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelTotals = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelClock = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelControllers = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelTag = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelAntennas = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelTV = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelClock = new System.Windows.Forms.FlowLayoutPanel();
            this.comboClockType = new System.Windows.Forms.ComboBox();
            this.comboPort = new System.Windows.Forms.ComboBox();
            this.comboBaudRate = new System.Windows.Forms.ComboBox();
            this.comboStopBits = new System.Windows.Forms.ComboBox();
            this.comboStartNumber = new System.Windows.Forms.ComboBox();
            this.textBoxIp = new System.Windows.Forms.TextBox();
            this.numericTcpPort = new System.Windows.Forms.NumericUpDown();
            this.buttonStartClock = new System.Windows.Forms.Button();
            this.buttonSpoolEmit = new System.Windows.Forms.Button();
            this.buttonSportelFromPc = new System.Windows.Forms.Button();
            this.pickerSportelTime = new System.Windows.Forms.DateTimePicker();
            this.buttonSportelTime = new System.Windows.Forms.Button();
            this.labelClockResult = new System.Windows.Forms.Label();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.splitRight = new System.Windows.Forms.SplitContainer();
            this.gridManual = new DraleLia.ManualTimingGrid();
            this.columnSetTime = new System.Windows.Forms.DataGridViewButtonColumn();
            this.columnDelete = new System.Windows.Forms.DataGridViewButtonColumn();
            this.listTransactions = new System.Windows.Forms.ListView();
            this.gridSummary = new System.Windows.Forms.DataGridView();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panelClock.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericTcpPort)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.splitRight.Panel1.SuspendLayout();
            this.splitRight.Panel2.SuspendLayout();
            this.splitRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridManual)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSummary)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSettings});
            this.menuStrip.Name = "menuStrip";
            this.menuSettings.Text = "Settings";
            this.menuSettings.Click += new System.EventHandler(this.menuSettings_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelPrimary,
            this.labelSecondary,
            this.labelTotals,
            this.labelClock,
            this.labelControllers,
            this.labelTag,
            this.labelAntennas,
            this.labelTV});
            this.statusStrip.Name = "statusStrip";
            // 
            // panelClock
            // 
            this.panelClock.Controls.Add(FieldLabel("Clock"));
            this.panelClock.Controls.Add(this.comboClockType);
            this.panelClock.Controls.Add(FieldLabel("Port"));
            this.panelClock.Controls.Add(this.comboPort);
            this.panelClock.Controls.Add(FieldLabel("Baud rate"));
            this.panelClock.Controls.Add(this.comboBaudRate);
            this.panelClock.Controls.Add(FieldLabel("Stop bits"));
            this.panelClock.Controls.Add(this.comboStopBits);
            this.panelClock.Controls.Add(FieldLabel("Clock sends start number"));
            this.panelClock.Controls.Add(this.comboStartNumber);
            this.panelClock.Controls.Add(FieldLabel("IP"));
            this.panelClock.Controls.Add(this.textBoxIp);
            this.panelClock.Controls.Add(FieldLabel("TCP port"));
            this.panelClock.Controls.Add(this.numericTcpPort);
            this.panelClock.Controls.Add(this.buttonStartClock);
            this.panelClock.Controls.Add(this.buttonSpoolEmit);
            this.panelClock.Controls.Add(this.buttonSportelFromPc);
            this.panelClock.Controls.Add(this.pickerSportelTime);
            this.panelClock.Controls.Add(this.buttonSportelTime);
            this.panelClock.Controls.Add(this.labelClockResult);
            this.panelClock.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelClock.Name = "panelClock";
            this.panelClock.Size = new System.Drawing.Size(1000, 64);
            this.comboClockType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboClockType.Name = "comboClockType";
            this.comboClockType.Size = new System.Drawing.Size(200, 21);
            this.comboPort.Name = "comboPort";
            this.comboPort.Size = new System.Drawing.Size(80, 21);
            this.comboBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBaudRate.Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
            this.comboBaudRate.Name = "comboBaudRate";
            this.comboBaudRate.Size = new System.Drawing.Size(70, 21);
            this.comboStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStopBits.Items.AddRange(new object[] { "1", "2" });
            this.comboStopBits.Name = "comboStopBits";
            this.comboStopBits.Size = new System.Drawing.Size(40, 21);
            this.comboStartNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStartNumber.Items.AddRange(new object[] { "On", "Off" });
            this.comboStartNumber.Name = "comboStartNumber";
            this.comboStartNumber.Size = new System.Drawing.Size(50, 21);
            this.textBoxIp.Name = "textBoxIp";
            this.textBoxIp.Size = new System.Drawing.Size(110, 20);
            this.numericTcpPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numericTcpPort.Name = "numericTcpPort";
            this.numericTcpPort.Size = new System.Drawing.Size(63, 20);
            this.numericTcpPort.Value = new decimal(new int[] { 3221, 0, 0, 0 });
            this.buttonStartClock.AutoSize = true;
            this.buttonStartClock.Name = "buttonStartClock";
            this.buttonStartClock.Text = "Start";
            this.buttonStartClock.Click += new System.EventHandler(this.buttonStartClock_Click);
            this.buttonSpoolEmit.AutoSize = true;
            this.buttonSpoolEmit.Name = "buttonSpoolEmit";
            this.buttonSpoolEmit.Text = "Spool Emit";
            this.buttonSpoolEmit.Click += new System.EventHandler(this.buttonSpoolEmit_Click);
            this.buttonSportelFromPc.AutoSize = true;
            this.buttonSportelFromPc.Name = "buttonSportelFromPc";
            this.buttonSportelFromPc.Text = "Set Sportel time from PC";
            this.buttonSportelFromPc.Click += new System.EventHandler(this.buttonSportelFromPc_Click);
            this.pickerSportelTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.pickerSportelTime.Name = "pickerSportelTime";
            this.pickerSportelTime.ShowUpDown = true;
            this.pickerSportelTime.Size = new System.Drawing.Size(90, 20);
            this.buttonSportelTime.AutoSize = true;
            this.buttonSportelTime.Name = "buttonSportelTime";
            this.buttonSportelTime.Text = "Set Sportel time";
            this.buttonSportelTime.Click += new System.EventHandler(this.buttonSportelTime_Click);
            this.labelClockResult.AutoSize = true;
            this.labelClockResult.Margin = new System.Windows.Forms.Padding(6, 7, 0, 0);
            this.labelClockResult.Name = "labelClockResult";
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Name = "splitMain";
            this.splitMain.Panel1.Controls.Add(this.gridManual);
            this.splitMain.Panel2.Controls.Add(this.splitRight);
            this.splitMain.Size = new System.Drawing.Size(1000, 560);
            this.splitMain.SplitterDistance = 420;
            // 
            // splitRight
            // 
            this.splitRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitRight.Name = "splitRight";
            this.splitRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitRight.Panel1.Controls.Add(this.listTransactions);
            this.splitRight.Panel2.Controls.Add(this.gridSummary);
            this.splitRight.Size = new System.Drawing.Size(576, 560);
            this.splitRight.SplitterDistance = 380;
            // 
            // gridManual
            // 
            this.gridManual.AllowUserToAddRows = false;
            this.gridManual.AllowUserToDeleteRows = false;
            this.gridManual.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnSetTime,
            this.columnDelete});
            this.gridManual.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridManual.Name = "gridManual";
            this.gridManual.RowHeadersVisible = false;
            this.gridManual.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridManual_CellContentClick);
            this.gridManual.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridManual_CellDoubleClick);
            this.gridManual.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridManual_CellFormatting);
            this.gridManual.EnterPressed += new DraleLia.Objects.EnterPressedHandler(this.gridManual_EnterPressed);
            this.columnSetTime.Name = Constants.SET_TIME_BUTTON_COLUMN;
            this.columnSetTime.HeaderText = "";
            this.columnSetTime.Text = "Set time";
            this.columnSetTime.UseColumnTextForButtonValue = true;
            this.columnDelete.Name = Constants.DELETE_BUTTON_COLUMN;
            this.columnDelete.HeaderText = "";
            this.columnDelete.Text = "Delete";
            this.columnDelete.UseColumnTextForButtonValue = true;
            // 
            // listTransactions
            // 
            foreach (string header in new[] { "DeviceID", "UUID", "TUID", "CrTime", "BibTag", "TransType", "TextContent", "Primary", "Secondary" })
            {
                this.listTransactions.Columns.Add(header, 100);
            }
            this.listTransactions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listTransactions.FullRowSelect = true;
            this.listTransactions.Name = "listTransactions";
            this.listTransactions.View = System.Windows.Forms.View.Details;
            this.listTransactions.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listTransactions_ColumnClick);
            // 
            // gridSummary
            // 
            this.gridSummary.AllowUserToAddRows = false;
            this.gridSummary.AllowUserToDeleteRows = false;
            this.gridSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridSummary.Name = "gridSummary";
            this.gridSummary.ReadOnly = true;
            this.gridSummary.RowHeadersVisible = false;
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 100;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // MainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 680);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.panelClock);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainFrm";
            this.Text = "DraleLia time recorder";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFrm_FormClosing);
            this.Load += new System.EventHandler(this.MainFrm_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panelClock.ResumeLayout(false);
            this.panelClock.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericTcpPort)).EndInit();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.splitRight.Panel1.ResumeLayout(false);
            this.splitRight.Panel2.ResumeLayout(false);
            this.splitRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridManual)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSummary)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

    /// <summary>
    /// The manual timing grid: Enter ends the edit and raises EnterPressed instead of moving to
    /// the next row.
    /// </summary>
    public class ManualTimingGrid : DataGridView
    {
        public event EnterPressedHandler EnterPressed;

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Reached when a cell editor has focus. Masking with KeyCode treats Shift+Enter and
            // Ctrl+Enter as Enter too.
            return (keyData & Keys.KeyCode) == Keys.Enter ? OnEnterPressed() : base.ProcessDialogKey(keyData);
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            // Reached when the grid itself has focus, so both paths end in the same handler.
            return e.KeyCode == Keys.Enter ? OnEnterPressed() : base.ProcessDataGridViewKey(e);
        }

        private bool OnEnterPressed()
        {
            // EndEdit commits the typed bib to the cell before the handler reads it. Returning
            // true stops the grid from moving to the next row.
            EndEdit();
            EnterPressed?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}
