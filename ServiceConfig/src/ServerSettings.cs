/*
 * Shows and collects the server options and the restart schedule as one page. Plain properties
 * wrap the text boxes and check boxes directly. The schedule goes through SetSchedule and
 * GetSchedule, which convert between a PeriodicEvent and four combo boxes. Since items are
 * selected by value, the constructor must fill the combo boxes before SetSchedule runs.
 * UpdateScheduleFields then enables only the fields the chosen interval uses, and runs again
 * whenever the interval changes. The three buttons are exposed as properties, so their handlers
 * are attached outside this class.
 */
using System;
using System.Windows.Forms;
using ElriNia;

namespace ServiceConfig
{
    /// <summary>
    /// Server page of the configuration tool: the service and XML ports, trace logging, machine
    /// name, large-system mode and the automatic restart schedule, with the Refresh, Reset and
    /// Backup buttons that frmSvcConfig2 wires up and a status line.
    /// </summary>
    public class ServerSettings : UserControl
    {
        private Label lblServerPort;
        private TextBox txtServerPort;
        private Label lblXmlPort;
        private TextBox txtXmlPort;
        private CheckBox chkTrace;
        private CheckBox chkMachineName;
        private CheckBox chkLargeSystem;
        private GroupBox gbSchedule;
        private ComboBox cbInterval;
        private DateTimePicker dtpTime;
        private ComboBox cbWeek;
        private ComboBox cbDay;
        private Button btnRefresh;
        private Button btnReset;
        private Button btnBackup;
        private Label lblStatus;

        public ServerSettings()
        {
            InitializeComponent();
            // The items are the enum values themselves, so SelectedItem casts straight back in
            // GetSchedule and UpdateScheduleFields; index 0, Never, is the fallback in
            // SetSchedule.
            cbInterval.Items.AddRange(new object[] { EventInterval.Never, EventInterval.Daily, EventInterval.Weekly, EventInterval.Monthly });
            cbWeek.Items.AddRange(new object[] { WeekOfMonth.First, WeekOfMonth.Second, WeekOfMonth.Third, WeekOfMonth.Last });
            // One list of all seven days serves both the weekly and the monthly day.
            foreach (DayOfWeek d in Enum.GetValues(typeof(DayOfWeek)))
            {
                cbDay.Items.Add(d);
            }
            // Runs after the lists are filled, so the interval box has a selection before
            // UpdateScheduleFields casts it.
            SetSchedule(null);
        }

        public Button BackupButton
        {
            get { return btnBackup; }
        }

        public Button ResetButton
        {
            get { return btnReset; }
        }

        public Button RefreshButton
        {
            get { return btnRefresh; }
        }

        /// <summary>
        /// Shows or hides the automatic restart schedule.
        /// </summary>
        public bool ResetsVisible
        {
            get { return gbSchedule.Visible; }
            set { gbSchedule.Visible = value; }
        }

        /// <summary>
        /// The service's own values are shown but not edited; the XML port stays editable, since
        /// Refresh and Reset send it to the server.
        /// </summary>
        public bool ReadOnly
        {
            get { return txtServerPort.ReadOnly; }
            set
            {
                txtServerPort.ReadOnly = value;
                // Check boxes have no ReadOnly, so they are disabled instead; the schedule
                // controls are not touched.
                chkTrace.Enabled = !value;
                chkMachineName.Enabled = !value;
                chkLargeSystem.Enabled = !value;
            }
        }

        public string StatusText
        {
            get { return lblStatus.Text; }
            set { lblStatus.Text = value; }
        }

        /// <summary>
        /// Text that is not a number reads as 0.
        /// </summary>
        public int XmlPort
        {
            get
            {
                int port;
                // TryParse leaves port at 0 when parsing fails, including for empty text. There is
                // no range check, so "-5" gives -5 and "70000" gives 70000.
                int.TryParse(txtXmlPort.Text, out port);
                return port;
            }
            set { txtXmlPort.Text = value.ToString(); }
        }

        public string ServerPort
        {
            get { return txtServerPort.Text; }
            set { txtServerPort.Text = value; }
        }

        public bool EnableTrace
        {
            get { return chkTrace.Checked; }
            set { chkTrace.Checked = value; }
        }

        public bool UseMachineName
        {
            get { return chkMachineName.Checked; }
            set { chkMachineName.Checked = value; }
        }

        public bool LargeSystemMode
        {
            get { return chkLargeSystem.Checked; }
            set { chkLargeSystem.Checked = value; }
        }

        /// <summary>
        /// A null schedule shows as Never.
        /// </summary>
        public void SetSchedule(PeriodicEvent schedule)
        {
            if (schedule == null)
            {
                schedule = new PeriodicEvent();
            }
            // A value missing from the list leaves the index at -1, hence the fallback to the
            // first entry.
            cbInterval.SelectedItem = schedule.Interval;
            if (cbInterval.SelectedIndex < 0)
            {
                cbInterval.SelectedIndex = 0;
            }
            // Only the clock time is kept and moved onto today's date, so 03:30 on any date
            // becomes today at 03:30.
            dtpTime.Value = DateTime.Today.Add(schedule.TimeOfDay.TimeOfDay);
            cbWeek.SelectedItem = schedule.MonthlyWeek;
            // One day box serves both intervals, so it shows MonthlyDay for Monthly and WeeklyDay
            // otherwise.
            cbDay.SelectedItem = (schedule.Interval == EventInterval.Monthly) ? schedule.MonthlyDay : schedule.WeeklyDay;
            // Called directly because assigning an interval that is already selected raises no
            // SelectedIndexChanged.
            UpdateScheduleFields();
        }

        public PeriodicEvent GetSchedule()
        {
            PeriodicEvent schedule = new PeriodicEvent();
            schedule.Interval = (EventInterval)cbInterval.SelectedItem;
            // For Never the time is not copied, and TimeOfDay keeps whatever a new PeriodicEvent
            // starts with.
            if (schedule.Interval != EventInterval.Never)
            {
                schedule.TimeOfDay = DateTime.Today.Add(dtpTime.Value.TimeOfDay);
            }
            // Both day fields take the one box's value, so Tuesday chosen for Weekly also becomes
            // MonthlyDay. These casts need a selection in every box, because a null SelectedItem
            // cannot be unboxed.
            schedule.WeeklyDay = (DayOfWeek)cbDay.SelectedItem;
            schedule.MonthlyDay = (DayOfWeek)cbDay.SelectedItem;
            schedule.MonthlyWeek = (WeekOfMonth)cbWeek.SelectedItem;
            return schedule;
        }

        private void UpdateScheduleFields()
        {
            EventInterval interval = (EventInterval)cbInterval.SelectedItem;
            // The time applies to every interval but Never, the day to Weekly and Monthly, and the
            // week only to Monthly.
            dtpTime.Enabled = interval != EventInterval.Never;
            cbDay.Enabled = interval == EventInterval.Weekly || interval == EventInterval.Monthly;
            cbWeek.Enabled = interval == EventInterval.Monthly;
        }

        private void cbInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateScheduleFields();
        }

        private void InitializeComponent()
        {
            this.lblServerPort = new Label();
            this.txtServerPort = new TextBox();
            this.lblXmlPort = new Label();
            this.txtXmlPort = new TextBox();
            this.chkTrace = new CheckBox();
            this.chkMachineName = new CheckBox();
            this.chkLargeSystem = new CheckBox();
            this.gbSchedule = new GroupBox();
            this.cbInterval = new ComboBox();
            this.dtpTime = new DateTimePicker();
            this.cbWeek = new ComboBox();
            this.cbDay = new ComboBox();
            this.btnRefresh = new Button();
            this.btnReset = new Button();
            this.btnBackup = new Button();
            this.lblStatus = new Label();
            this.gbSchedule.SuspendLayout();
            this.SuspendLayout();
            this.lblServerPort.Location = new System.Drawing.Point(12, 15);
            this.lblServerPort.Size = new System.Drawing.Size(120, 20);
            this.lblServerPort.Text = "Server port:";
            this.txtServerPort.Location = new System.Drawing.Point(140, 12);
            this.txtServerPort.Size = new System.Drawing.Size(80, 20);
            this.txtServerPort.Name = "txtServerPort";
            this.lblXmlPort.Location = new System.Drawing.Point(12, 45);
            this.lblXmlPort.Size = new System.Drawing.Size(120, 20);
            this.lblXmlPort.Text = "XML port:";
            this.txtXmlPort.Location = new System.Drawing.Point(140, 42);
            this.txtXmlPort.Size = new System.Drawing.Size(80, 20);
            this.txtXmlPort.Name = "txtXmlPort";
            this.chkTrace.Location = new System.Drawing.Point(12, 72);
            this.chkTrace.Size = new System.Drawing.Size(300, 22);
            this.chkTrace.Text = "Enable trace logging";
            this.chkTrace.Name = "chkTrace";
            this.chkMachineName.Location = new System.Drawing.Point(12, 97);
            this.chkMachineName.Size = new System.Drawing.Size(300, 22);
            this.chkMachineName.Text = "Use machine name";
            this.chkMachineName.Name = "chkMachineName";
            this.chkLargeSystem.Location = new System.Drawing.Point(12, 122);
            this.chkLargeSystem.Size = new System.Drawing.Size(300, 22);
            this.chkLargeSystem.Text = "Large system mode";
            this.chkLargeSystem.Name = "chkLargeSystem";
            this.gbSchedule.Controls.Add(this.cbInterval);
            this.gbSchedule.Controls.Add(this.dtpTime);
            this.gbSchedule.Controls.Add(this.cbWeek);
            this.gbSchedule.Controls.Add(this.cbDay);
            this.gbSchedule.Location = new System.Drawing.Point(12, 152);
            this.gbSchedule.Size = new System.Drawing.Size(360, 90);
            this.gbSchedule.Text = "Automatic restart";
            this.cbInterval.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbInterval.Location = new System.Drawing.Point(10, 22);
            this.cbInterval.Size = new System.Drawing.Size(110, 21);
            this.cbInterval.Name = "cbInterval";
            this.cbInterval.SelectedIndexChanged += new EventHandler(this.cbInterval_SelectedIndexChanged);
            this.dtpTime.Format = DateTimePickerFormat.Time;
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Location = new System.Drawing.Point(130, 22);
            this.dtpTime.Size = new System.Drawing.Size(100, 20);
            this.dtpTime.Name = "dtpTime";
            this.cbWeek.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbWeek.Location = new System.Drawing.Point(10, 55);
            this.cbWeek.Size = new System.Drawing.Size(110, 21);
            this.cbWeek.Name = "cbWeek";
            this.cbDay.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbDay.Location = new System.Drawing.Point(130, 55);
            this.cbDay.Size = new System.Drawing.Size(110, 21);
            this.cbDay.Name = "cbDay";
            this.btnRefresh.Location = new System.Drawing.Point(12, 255);
            this.btnRefresh.Size = new System.Drawing.Size(80, 25);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Visible = false;
            this.btnReset.Location = new System.Drawing.Point(100, 255);
            this.btnReset.Size = new System.Drawing.Size(80, 25);
            this.btnReset.Text = "Reset";
            this.btnReset.Name = "btnReset";
            this.btnBackup.Location = new System.Drawing.Point(188, 255);
            this.btnBackup.Size = new System.Drawing.Size(80, 25);
            this.btnBackup.Text = "Backup";
            this.btnBackup.Name = "btnBackup";
            this.lblStatus.Location = new System.Drawing.Point(12, 290);
            this.lblStatus.Size = new System.Drawing.Size(360, 20);
            this.lblStatus.Name = "lblStatus";
            this.Controls.AddRange(new Control[] { this.lblServerPort, this.txtServerPort, this.lblXmlPort, this.txtXmlPort,
                this.chkTrace, this.chkMachineName, this.chkLargeSystem, this.gbSchedule,
                this.btnRefresh, this.btnReset, this.btnBackup, this.lblStatus });
            this.Name = "ServerSettings";
            this.Size = new System.Drawing.Size(400, 320);
            this.gbSchedule.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
