/*
 * Loads the application's saved settings into a tabbed Windows Forms dialog, lets the user edit
 * them, and writes them back only when Save is clicked. The constructor reads each value from
 * Settings.Default into the controls. It rebuilds the Korenix clock list from three ';'-separated
 * strings into ListView rows. The Add, Remove and Remove all buttons change those rows in memory
 * only. The save handler copies the controls back, joins the rows into the three strings again,
 * calls Save and sets DialogResult to OK; Close sets Cancel and writes nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DraleLia
{
    /// <summary>
    /// Edits live only in the controls; Settings.Default is not touched until buttonApply_Click, so
    /// closing the dialog any other way discards them.
    /// </summary>
    public class SettingsDialog : Form
    {
        #region Display components

        private Button buttonCancel;
        private Button buttonApply;
        private IContainer components;
        private TabControl tabControl;
        private TabPage tabPage2;
        private CheckBox checkBoxSecondarySms;
        private CheckBox checkBoxPrimarySms;
        private Label label6;
        /// <summary>
        /// InitializeComponent sets its Maximum to 100000, and its label tells the user that 0
        /// means all rows.
        /// </summary>
        private NumericUpDown numericUpDownMaxRows;
        private NumericUpDown numericUpDownUdpPort;
        private Label label8;
        private CheckBox checkBoxMiniTrack;
        private Label labelPrimaryPort;
        private Label labelPrimaryHostname;
        private TextBox textBoxPrimaryHostname;
        private NumericUpDown numericUpDownPrimaryPort;
        private Label labelSecondaryPort;
        private NumericUpDown numericUpDownSecondaryPort;
        private Label labelSecondaryHostname;
        private TextBox textBoxSecondaryHostname;
        private TextBox textBoxPrimaryPassword;
        private TextBox textBoxPrimaryUsername;
        private Label labelPrimaryPassword;
        private Label labelPrimaryUsername;
        private TextBox textBoxSecondaryPassword;
        private TextBox textBoxSecondaryUsername;
        private Label labelSecondaryPassword;
        private Label labelSecondaryUsername;
        private TabPage tabPage3;
        private Label labelKorenixHost;
        private TextBox textBoxKorenixHost;
        private ComboBox comboBoxKorenixClockType1;
        private NumericUpDown numericPortNumberS1;
        private Label labelClockType;
        private Label labelPortNumber;
        private Button buttonRemove;
        private Button buttonAdd;
        /// <summary>
        /// Each row holds host, port and clock type as sub-items 0, 1 and 2, in that order. The
        /// load loop and the three joins in buttonApply_Click depend on this order.
        /// </summary>
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Button buttonRemoveAll;
        private TabPage tabPage1;
        private NumericUpDown numTVPort;
        private Label label3;
        private Label label4;
        private TextBox tbTVAddress;
        private Label label1;
        private CheckBox cbTVEnabled;

        #endregion


        public SettingsDialog()
        {
            // Must run first because it creates every control used below. The values it sets are
            // then replaced by the saved settings.
            InitializeComponent();

            // InitializeComponent wires only Save and Close, so the list buttons are hooked up
            // here. Wiring them in the designer as well would run each handler twice.
            buttonAdd.Click += buttonAdd_Click;
            buttonRemove.Click += buttonRemove_Click;
            buttonRemoveAll.Click += buttonRemoveAll_Click;

            checkBoxPrimarySms.Checked = Settings.Default.PrimarySmsEnabled;
            checkBoxSecondarySms.Checked = Settings.Default.SecondarySmsEnabled;
            textBoxPrimaryHostname.Text = Settings.Default.PrimarySmsHostname;
            textBoxSecondaryHostname.Text = Settings.Default.SecondarySmsHostname;
            // Assigning a NumericUpDown Value outside its Minimum..Maximum range (0..65535 for the
            // ports) throws ArgumentOutOfRangeException, so a saved value outside that range stops
            // the dialog from opening.
            numericUpDownPrimaryPort.Value = Settings.Default.PrimarySmsPort;
            numericUpDownSecondaryPort.Value = Settings.Default.SecondarySmsPort;
            textBoxPrimaryUsername.Text = Settings.Default.PrimaryUsername;
            textBoxPrimaryPassword.Text = Settings.Default.PrimaryPassword;
            textBoxSecondaryUsername.Text = Settings.Default.SecondaryUsername;
            textBoxSecondaryPassword.Text = Settings.Default.SecondaryPassword;

            checkBoxMiniTrack.Checked = Settings.Default.UdpEnabled;
            numericUpDownUdpPort.Value = Settings.Default.UdpPortNumber;
            numericUpDownMaxRows.Value = Settings.Default.MaxGridRows;

            // Empty fields are kept, so a clock saved with no type or host keeps its row; only an
            // empty list gives no entries.
            string[] hosts = Settings.Default.ExternalClockHosts == "" ? new string[0] : Settings.Default.ExternalClockHosts.Split(';');
            string[] ports = Settings.Default.ExternalClockPorts == "" ? new string[0] : Settings.Default.ExternalClockPorts.Split(';');
            string[] types = Settings.Default.ExternalClockTypes == "" ? new string[0] : Settings.Default.ExternalClockTypes.Split(';');

            // Make sure all three parameters have same number of items
            if (hosts.Length != ports.Length || hosts.Length != types.Length)
            {
                // Example: hosts "a;b", ports "3221" and types "X;Y" have lengths 2, 1 and 2, so
                // all three are emptied and the list starts blank instead of misaligned.
                hosts = new string[0];
                ports = new string[0];
                types = new string[0];
            }
            for (int i = 0; i < hosts.Length; ++i)
            {
                var item = new ListViewItem(new[] { hosts[i], ports[i], types[i] });
                listView1.Items.Add(item);
            }

            tbTVAddress.Text = Settings.Default.TVAddress;
            numTVPort.Value = Settings.Default.TVPort;
            cbTVEnabled.Checked = Settings.Default.TVEnabled;

            // Names of the Clocks.ClockType members, which Enum.GetNames sorts by their values;
            // the Select passes each name through unchanged.
            var enumValues = Enum.GetNames(typeof(Clocks.ClockType)).AsEnumerable().Select(element => element);

            // The empty first entry lets a clock be added with no type. It is saved as an empty
            // field, which the load above keeps; the Korenix reader does not connect it.
            comboBoxKorenixClockType1.Items.Add(string.Empty);
            comboBoxKorenixClockType1.Items.AddRange(enumValues.ToArray());
        }

        private void buttonRemoveAll_Click(object sender, EventArgs e)
        {
            this.listView1.Items.Clear();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // MultiSelect is false in InitializeComponent, so SelectedItems holds at most one row
            // and this loop removes just that one.
            for (int i = 0; i < this.listView1.SelectedItems.Count; i++)
            {
                this.listView1.Items.Remove(listView1.SelectedItems[i]);
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The combo box uses the DropDownList style, so the user cannot type into it. If no
            // entry is chosen, SelectedItem is null and the type is stored as "". The port is
            // stored as the string of Value, for example "3221".
            var item = new ListViewItem(new[] { this.textBoxKorenixHost.Text, this.numericPortNumberS1.Value.ToString(), comboBoxKorenixClockType1.SelectedItem?.ToString() ?? string.Empty });
            this.listView1.Items.Add(item);
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // Only the primary credentials trigger this warning. Cancel returns before any setting
            // is written, so nothing is half saved.
            if (Settings.Default.PrimaryUsername != textBoxPrimaryUsername.Text || Settings.Default.PrimaryPassword != textBoxPrimaryPassword.Text)
            {
                if (MessageBox.Show(this, "Usually the values for username and passord shpuld not be changed. Are you sure you want to continue?", "Change username/password?", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return;
                }
            }
            // These casts from decimal cannot overflow int, because no control's Maximum is above
            // 100000.
            Settings.Default.MaxGridRows = (int)numericUpDownMaxRows.Value;
            Settings.Default.UdpEnabled = checkBoxMiniTrack.Checked;
            Settings.Default.UdpPortNumber = (int)numericUpDownUdpPort.Value;

            Settings.Default.PrimarySmsEnabled = checkBoxPrimarySms.Checked;
            Settings.Default.SecondarySmsEnabled = checkBoxSecondarySms.Checked;
            Settings.Default.PrimarySmsHostname = textBoxPrimaryHostname.Text;
            Settings.Default.SecondarySmsHostname = textBoxSecondaryHostname.Text;
            Settings.Default.PrimarySmsPort = (int)numericUpDownPrimaryPort.Value;
            Settings.Default.SecondarySmsPort = (int)numericUpDownSecondaryPort.Value;
            Settings.Default.PrimaryUsername = textBoxPrimaryUsername.Text;
            Settings.Default.PrimaryPassword = textBoxPrimaryPassword.Text;
            Settings.Default.SecondaryUsername = textBoxSecondaryUsername.Text;
            Settings.Default.SecondaryPassword = textBoxSecondaryPassword.Text;

            // The three lists are stored as parallel ';'-joined strings, matched by position. A
            // host or type holding ';' splits into a different count on the next load. The count
            // check above then drops every row.
            Settings.Default.ExternalClockHosts = string.Join(";", ToEnumerable(listView1.Items).Select(item => item.SubItems[0].Text));
            Settings.Default.ExternalClockPorts = string.Join(";", ToEnumerable(listView1.Items).Select(item => item.SubItems[1].Text));
            Settings.Default.ExternalClockTypes = string.Join(";", ToEnumerable(listView1.Items).Select(item => item.SubItems[2].Text));

            Settings.Default.TVAddress = tbTVAddress.Text;
            Settings.Default.TVPort = (int)numTVPort.Value;
            Settings.Default.TVEnabled = cbTVEnabled.Checked;
            
            // Persists the values assigned above. Setting DialogResult then closes the dialog when
            // it was opened with ShowDialog.
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes a modal dialog without saving. Rows added or removed are lost because they
            // exist only in listView1.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// ListViewItemCollection is not a generic IEnumerable, so this yields its items typed for
        /// the LINQ Select calls. Each of the three joins enumerates it afresh and reads the
        /// current rows.
        /// </summary>
        private IEnumerable<ListViewItem> ToEnumerable(ListView.ListViewItemCollection collection)
        {
            for (var i = 0; i < collection.Count; i++)
            {
                yield return collection[i];
            }
        }

        #region Generated code

        /// <summary>
        /// Disposes the designer container when it is present, then lets the base Form dispose its
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three tabs and their controls, sets ranges and starting values, and wires
        /// Save and Close. Each SuspendLayout and BeginInit call is paired with a ResumeLayout or
        /// EndInit at the end, so layout runs once and NumericUpDown range checks wait until all
        /// properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDialog));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.textBoxSecondaryPassword = new System.Windows.Forms.TextBox();
            this.textBoxSecondaryUsername = new System.Windows.Forms.TextBox();
            this.labelSecondaryPassword = new System.Windows.Forms.Label();
            this.labelSecondaryUsername = new System.Windows.Forms.Label();
            this.textBoxPrimaryPassword = new System.Windows.Forms.TextBox();
            this.textBoxPrimaryUsername = new System.Windows.Forms.TextBox();
            this.labelPrimaryPassword = new System.Windows.Forms.Label();
            this.labelPrimaryUsername = new System.Windows.Forms.Label();
            this.labelSecondaryPort = new System.Windows.Forms.Label();
            this.numericUpDownSecondaryPort = new System.Windows.Forms.NumericUpDown();
            this.labelSecondaryHostname = new System.Windows.Forms.Label();
            this.textBoxSecondaryHostname = new System.Windows.Forms.TextBox();
            this.numericUpDownPrimaryPort = new System.Windows.Forms.NumericUpDown();
            this.labelPrimaryPort = new System.Windows.Forms.Label();
            this.labelPrimaryHostname = new System.Windows.Forms.Label();
            this.textBoxPrimaryHostname = new System.Windows.Forms.TextBox();
            this.checkBoxMiniTrack = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.numericUpDownUdpPort = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.numericUpDownMaxRows = new System.Windows.Forms.NumericUpDown();
            this.checkBoxSecondarySms = new System.Windows.Forms.CheckBox();
            this.checkBoxPrimarySms = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.buttonRemoveAll = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.labelClockType = new System.Windows.Forms.Label();
            this.labelPortNumber = new System.Windows.Forms.Label();
            this.comboBoxKorenixClockType1 = new System.Windows.Forms.ComboBox();
            this.numericPortNumberS1 = new System.Windows.Forms.NumericUpDown();
            this.labelKorenixHost = new System.Windows.Forms.Label();
            this.textBoxKorenixHost = new System.Windows.Forms.TextBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.numTVPort = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbTVAddress = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbTVEnabled = new System.Windows.Forms.CheckBox();
            this.tabControl.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSecondaryPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrimaryPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUdpPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxRows)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericPortNumberS1)).BeginInit();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTVPort)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonCancel.Location = new System.Drawing.Point(350, 356);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonApply.Location = new System.Drawing.Point(264, 356);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 11;
            this.buttonApply.Text = "Save";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.tabPage3);
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(413, 338);
            this.tabControl.TabIndex = 12;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.textBoxSecondaryPassword);
            this.tabPage2.Controls.Add(this.textBoxSecondaryUsername);
            this.tabPage2.Controls.Add(this.labelSecondaryPassword);
            this.tabPage2.Controls.Add(this.labelSecondaryUsername);
            this.tabPage2.Controls.Add(this.textBoxPrimaryPassword);
            this.tabPage2.Controls.Add(this.textBoxPrimaryUsername);
            this.tabPage2.Controls.Add(this.labelPrimaryPassword);
            this.tabPage2.Controls.Add(this.labelPrimaryUsername);
            this.tabPage2.Controls.Add(this.labelSecondaryPort);
            this.tabPage2.Controls.Add(this.numericUpDownSecondaryPort);
            this.tabPage2.Controls.Add(this.labelSecondaryHostname);
            this.tabPage2.Controls.Add(this.textBoxSecondaryHostname);
            this.tabPage2.Controls.Add(this.numericUpDownPrimaryPort);
            this.tabPage2.Controls.Add(this.labelPrimaryPort);
            this.tabPage2.Controls.Add(this.labelPrimaryHostname);
            this.tabPage2.Controls.Add(this.textBoxPrimaryHostname);
            this.tabPage2.Controls.Add(this.checkBoxMiniTrack);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.numericUpDownUdpPort);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.numericUpDownMaxRows);
            this.tabPage2.Controls.Add(this.checkBoxSecondarySms);
            this.tabPage2.Controls.Add(this.checkBoxPrimarySms);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(405, 312);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "General";
            // 
            // textBoxSecondaryPassword
            // 
            this.textBoxSecondaryPassword.Location = new System.Drawing.Point(235, 206);
            this.textBoxSecondaryPassword.Name = "textBoxSecondaryPassword";
            this.textBoxSecondaryPassword.Size = new System.Drawing.Size(105, 20);
            this.textBoxSecondaryPassword.TabIndex = 25;
            this.textBoxSecondaryPassword.UseSystemPasswordChar = true;
            // 
            // textBoxSecondaryUsername
            // 
            this.textBoxSecondaryUsername.Location = new System.Drawing.Point(77, 206);
            this.textBoxSecondaryUsername.Name = "textBoxSecondaryUsername";
            this.textBoxSecondaryUsername.Size = new System.Drawing.Size(100, 20);
            this.textBoxSecondaryUsername.TabIndex = 24;
            // 
            // labelSecondaryPassword
            // 
            this.labelSecondaryPassword.AutoSize = true;
            this.labelSecondaryPassword.Location = new System.Drawing.Point(184, 211);
            this.labelSecondaryPassword.Name = "labelSecondaryPassword";
            this.labelSecondaryPassword.Size = new System.Drawing.Size(53, 13);
            this.labelSecondaryPassword.TabIndex = 23;
            this.labelSecondaryPassword.Text = "Password";
            // 
            // labelSecondaryUsername
            // 
            this.labelSecondaryUsername.AutoSize = true;
            this.labelSecondaryUsername.Location = new System.Drawing.Point(12, 211);
            this.labelSecondaryUsername.Name = "labelSecondaryUsername";
            this.labelSecondaryUsername.Size = new System.Drawing.Size(55, 13);
            this.labelSecondaryUsername.TabIndex = 22;
            this.labelSecondaryUsername.Text = "Username";
            // 
            // textBoxPrimaryPassword
            // 
            this.textBoxPrimaryPassword.Location = new System.Drawing.Point(235, 84);
            this.textBoxPrimaryPassword.Name = "textBoxPrimaryPassword";
            this.textBoxPrimaryPassword.Size = new System.Drawing.Size(105, 20);
            this.textBoxPrimaryPassword.TabIndex = 21;
            this.textBoxPrimaryPassword.UseSystemPasswordChar = true;
            // 
            // textBoxPrimaryUsername
            // 
            this.textBoxPrimaryUsername.Location = new System.Drawing.Point(77, 84);
            this.textBoxPrimaryUsername.Name = "textBoxPrimaryUsername";
            this.textBoxPrimaryUsername.Size = new System.Drawing.Size(100, 20);
            this.textBoxPrimaryUsername.TabIndex = 20;
            // 
            // labelPrimaryPassword
            // 
            this.labelPrimaryPassword.AutoSize = true;
            this.labelPrimaryPassword.Location = new System.Drawing.Point(184, 89);
            this.labelPrimaryPassword.Name = "labelPrimaryPassword";
            this.labelPrimaryPassword.Size = new System.Drawing.Size(53, 13);
            this.labelPrimaryPassword.TabIndex = 19;
            this.labelPrimaryPassword.Text = "Password";
            // 
            // labelPrimaryUsername
            // 
            this.labelPrimaryUsername.AutoSize = true;
            this.labelPrimaryUsername.Location = new System.Drawing.Point(9, 89);
            this.labelPrimaryUsername.Name = "labelPrimaryUsername";
            this.labelPrimaryUsername.Size = new System.Drawing.Size(55, 13);
            this.labelPrimaryUsername.TabIndex = 18;
            this.labelPrimaryUsername.Text = "Username";
            // 
            // labelSecondaryPort
            // 
            this.labelSecondaryPort.AutoSize = true;
            this.labelSecondaryPort.Location = new System.Drawing.Point(12, 182);
            this.labelSecondaryPort.Name = "labelSecondaryPort";
            this.labelSecondaryPort.Size = new System.Drawing.Size(26, 13);
            this.labelSecondaryPort.TabIndex = 17;
            this.labelSecondaryPort.Text = "Port";
            // 
            // numericUpDownSecondaryPort
            // 
            this.numericUpDownSecondaryPort.Location = new System.Drawing.Point(77, 180);
            this.numericUpDownSecondaryPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownSecondaryPort.Name = "numericUpDownSecondaryPort";
            this.numericUpDownSecondaryPort.Size = new System.Drawing.Size(100, 20);
            this.numericUpDownSecondaryPort.TabIndex = 16;
            this.numericUpDownSecondaryPort.Value = new decimal(new int[] {
            61611,
            0,
            0,
            0});
            // 
            // labelSecondaryHostname
            // 
            this.labelSecondaryHostname.AutoSize = true;
            this.labelSecondaryHostname.Location = new System.Drawing.Point(12, 157);
            this.labelSecondaryHostname.Name = "labelSecondaryHostname";
            this.labelSecondaryHostname.Size = new System.Drawing.Size(45, 13);
            this.labelSecondaryHostname.TabIndex = 15;
            this.labelSecondaryHostname.Text = "Address";
            // 
            // textBoxSecondaryHostname
            // 
            this.textBoxSecondaryHostname.Location = new System.Drawing.Point(77, 154);
            this.textBoxSecondaryHostname.Name = "textBoxSecondaryHostname";
            this.textBoxSecondaryHostname.Size = new System.Drawing.Size(263, 20);
            this.textBoxSecondaryHostname.TabIndex = 14;
            // 
            // numericUpDownPrimaryPort
            // 
            this.numericUpDownPrimaryPort.Location = new System.Drawing.Point(77, 58);
            this.numericUpDownPrimaryPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownPrimaryPort.Name = "numericUpDownPrimaryPort";
            this.numericUpDownPrimaryPort.Size = new System.Drawing.Size(100, 20);
            this.numericUpDownPrimaryPort.TabIndex = 13;
            this.numericUpDownPrimaryPort.Value = new decimal(new int[] {
            61611,
            0,
            0,
            0});
            // 
            // labelPrimaryPort
            // 
            this.labelPrimaryPort.AutoSize = true;
            this.labelPrimaryPort.Location = new System.Drawing.Point(9, 60);
            this.labelPrimaryPort.Name = "labelPrimaryPort";
            this.labelPrimaryPort.Size = new System.Drawing.Size(26, 13);
            this.labelPrimaryPort.TabIndex = 12;
            this.labelPrimaryPort.Text = "Port";
            // 
            // labelPrimaryHostname
            // 
            this.labelPrimaryHostname.AutoSize = true;
            this.labelPrimaryHostname.Location = new System.Drawing.Point(9, 35);
            this.labelPrimaryHostname.Name = "labelPrimaryHostname";
            this.labelPrimaryHostname.Size = new System.Drawing.Size(45, 13);
            this.labelPrimaryHostname.TabIndex = 11;
            this.labelPrimaryHostname.Text = "Address";
            // 
            // textBoxPrimaryHostname
            // 
            this.textBoxPrimaryHostname.Location = new System.Drawing.Point(77, 32);
            this.textBoxPrimaryHostname.Name = "textBoxPrimaryHostname";
            this.textBoxPrimaryHostname.Size = new System.Drawing.Size(263, 20);
            this.textBoxPrimaryHostname.TabIndex = 10;
            this.textBoxPrimaryHostname.Text = "timing-server.example";
            // 
            // checkBoxMiniTrack
            // 
            this.checkBoxMiniTrack.AutoSize = true;
            this.checkBoxMiniTrack.Location = new System.Drawing.Point(6, 263);
            this.checkBoxMiniTrack.Name = "checkBoxMiniTrack";
            this.checkBoxMiniTrack.Size = new System.Drawing.Size(116, 17);
            this.checkBoxMiniTrack.TabIndex = 9;
            this.checkBoxMiniTrack.Text = "MiniTrack via UDP";
            this.checkBoxMiniTrack.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(207, 264);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(116, 13);
            this.label8.TabIndex = 8;
            this.label8.Text = "UDP-port for MiniTrack";
            // 
            // numericUpDownUdpPort
            // 
            this.numericUpDownUdpPort.Location = new System.Drawing.Point(128, 260);
            this.numericUpDownUdpPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownUdpPort.Name = "numericUpDownUdpPort";
            this.numericUpDownUdpPort.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownUdpPort.TabIndex = 7;
            this.numericUpDownUdpPort.Value = new decimal(new int[] {
            10006,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(82, 288);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(145, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "Maximum rows shown, 0 is all";
            // 
            // numericUpDownMaxRows
            // 
            this.numericUpDownMaxRows.Location = new System.Drawing.Point(6, 286);
            this.numericUpDownMaxRows.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDownMaxRows.Name = "numericUpDownMaxRows";
            this.numericUpDownMaxRows.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownMaxRows.TabIndex = 2;
            // 
            // checkBoxSecondarySms
            // 
            this.checkBoxSecondarySms.AutoSize = true;
            this.checkBoxSecondarySms.Location = new System.Drawing.Point(15, 131);
            this.checkBoxSecondarySms.Name = "checkBoxSecondarySms";
            this.checkBoxSecondarySms.Size = new System.Drawing.Size(232, 17);
            this.checkBoxSecondarySms.TabIndex = 1;
            this.checkBoxSecondarySms.Text = "Send to secondary StreamManager Service";
            this.checkBoxSecondarySms.UseVisualStyleBackColor = true;
            // 
            // checkBoxPrimarySms
            // 
            this.checkBoxPrimarySms.AutoSize = true;
            this.checkBoxPrimarySms.Location = new System.Drawing.Point(12, 9);
            this.checkBoxPrimarySms.Name = "checkBoxPrimarySms";
            this.checkBoxPrimarySms.Size = new System.Drawing.Size(216, 17);
            this.checkBoxPrimarySms.TabIndex = 0;
            this.checkBoxPrimarySms.Text = "Send to primary StreamManager Service";
            this.checkBoxPrimarySms.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.buttonRemoveAll);
            this.tabPage3.Controls.Add(this.buttonRemove);
            this.tabPage3.Controls.Add(this.buttonAdd);
            this.tabPage3.Controls.Add(this.listView1);
            this.tabPage3.Controls.Add(this.labelClockType);
            this.tabPage3.Controls.Add(this.labelPortNumber);
            this.tabPage3.Controls.Add(this.comboBoxKorenixClockType1);
            this.tabPage3.Controls.Add(this.numericPortNumberS1);
            this.tabPage3.Controls.Add(this.labelKorenixHost);
            this.tabPage3.Controls.Add(this.textBoxKorenixHost);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(405, 312);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Korenix SDS";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // buttonRemoveAll
            // 
            this.buttonRemoveAll.Location = new System.Drawing.Point(261, 63);
            this.buttonRemoveAll.Name = "buttonRemoveAll";
            this.buttonRemoveAll.Size = new System.Drawing.Size(83, 23);
            this.buttonRemoveAll.TabIndex = 5;
            this.buttonRemoveAll.Text = "Remove all";
            this.buttonRemoveAll.UseVisualStyleBackColor = true;
            // 
            // buttonRemove
            // 
            this.buttonRemove.Location = new System.Drawing.Point(166, 63);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(89, 23);
            this.buttonRemove.TabIndex = 4;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(73, 63);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(87, 23);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(73, 92);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(271, 214);
            this.listView1.TabIndex = 6;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Host";
            this.columnHeader1.Width = 104;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Port";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Clock type";
            this.columnHeader3.Width = 103;
            // 
            // labelClockType
            // 
            this.labelClockType.AutoSize = true;
            this.labelClockType.Location = new System.Drawing.Point(7, 39);
            this.labelClockType.Name = "labelClockType";
            this.labelClockType.Size = new System.Drawing.Size(57, 13);
            this.labelClockType.TabIndex = 20;
            this.labelClockType.Text = "Clock type";
            // 
            // labelPortNumber
            // 
            this.labelPortNumber.AutoSize = true;
            this.labelPortNumber.Location = new System.Drawing.Point(249, 9);
            this.labelPortNumber.Name = "labelPortNumber";
            this.labelPortNumber.Size = new System.Drawing.Size(26, 13);
            this.labelPortNumber.TabIndex = 19;
            this.labelPortNumber.Text = "Port";
            // 
            // comboBoxKorenixClockType1
            // 
            this.comboBoxKorenixClockType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKorenixClockType1.FormattingEnabled = true;
            this.comboBoxKorenixClockType1.Location = new System.Drawing.Point(73, 36);
            this.comboBoxKorenixClockType1.Name = "comboBoxKorenixClockType1";
            this.comboBoxKorenixClockType1.Size = new System.Drawing.Size(271, 21);
            this.comboBoxKorenixClockType1.TabIndex = 2;
            // 
            // numericPortNumberS1
            // 
            this.numericPortNumberS1.Location = new System.Drawing.Point(281, 6);
            this.numericPortNumberS1.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericPortNumberS1.Name = "numericPortNumberS1";
            this.numericPortNumberS1.Size = new System.Drawing.Size(63, 20);
            this.numericPortNumberS1.TabIndex = 1;
            this.numericPortNumberS1.Value = new decimal(new int[] {
            3221,
            0,
            0,
            0});
            // 
            // labelKorenixHost
            // 
            this.labelKorenixHost.AutoSize = true;
            this.labelKorenixHost.Location = new System.Drawing.Point(7, 9);
            this.labelKorenixHost.Name = "labelKorenixHost";
            this.labelKorenixHost.Size = new System.Drawing.Size(29, 13);
            this.labelKorenixHost.TabIndex = 1;
            this.labelKorenixHost.Text = "Host";
            // 
            // textBoxKorenixHost
            // 
            this.textBoxKorenixHost.Location = new System.Drawing.Point(73, 6);
            this.textBoxKorenixHost.Name = "textBoxKorenixHost";
            this.textBoxKorenixHost.Size = new System.Drawing.Size(170, 20);
            this.textBoxKorenixHost.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.cbTVEnabled);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.numTVPort);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.tbTVAddress);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(405, 312);
            this.tabPage1.TabIndex = 3;
            this.tabPage1.Text = "TV";
            // 
            // numTVPort
            // 
            this.numTVPort.Location = new System.Drawing.Point(77, 73);
            this.numTVPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numTVPort.Name = "numTVPort";
            this.numTVPort.Size = new System.Drawing.Size(100, 20);
            this.numTVPort.TabIndex = 26;
            this.numTVPort.Value = new decimal(new int[] {
            9090,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(26, 13);
            this.label3.TabIndex = 25;
            this.label3.Text = "Port";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 13);
            this.label4.TabIndex = 24;
            this.label4.Text = "Address";
            // 
            // tbTVAddress
            // 
            this.tbTVAddress.Location = new System.Drawing.Point(77, 32);
            this.tbTVAddress.Name = "tbTVAddress";
            this.tbTVAddress.Size = new System.Drawing.Size(263, 20);
            this.tbTVAddress.TabIndex = 23;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(74, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 27;
            this.label1.Text = "http://url";
            // 
            // cbTVEnabled
            // 
            this.cbTVEnabled.AutoSize = true;
            this.cbTVEnabled.Location = new System.Drawing.Point(12, 9);
            this.cbTVEnabled.Name = "cbTVEnabled";
            this.cbTVEnabled.Size = new System.Drawing.Size(65, 17);
            this.cbTVEnabled.TabIndex = 28;
            this.cbTVEnabled.Text = "Enabled";
            this.cbTVEnabled.UseVisualStyleBackColor = true;
            // 
            // SettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(437, 391);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SettingsDialog";
            this.Text = "Settings";
            this.tabControl.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSecondaryPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrimaryPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUdpPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxRows)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericPortNumberS1)).EndInit();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTVPort)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
