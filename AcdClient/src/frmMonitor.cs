/*
 * Shows a DataMessage in a read-only grid, with one column per header and one row per message row,
 * colouring header text and cell backgrounds from colour names. Data set before the Load event is
 * only stored; frmMonitor_Load then sets m_loaded and draws it, and every later set redraws it.
 * UpdateData moves calls onto the window's thread and drops them once the window is disposed. The
 * menu item passes CurrentMessage to AcdClient.SelectRows when both are set.
 */
namespace AcdClient
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using Vision.Data;

  /// <summary>
  /// The ACD agent or queue monitor: shows the DataMessage that AcdConnection builds from the MIS
  /// tables (headers, rows and cell colours), refreshed through UpdateData from the refresh thread.
  /// Its menu lets the user pick the agents or queues to show (AcdConnection.SelectRows).
  /// </summary>
  public class frmMonitor : System.Windows.Forms.Form
  {
    private DataGridView dgvData;
    private ContextMenuStrip cmMonitor;
    private ToolStripMenuItem mnuSelect;
    private DataMessage m_data;
    private bool m_loaded;

    public frmMonitor()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      this.dgvData = new DataGridView();
      this.cmMonitor = new ContextMenuStrip();
      this.mnuSelect = new ToolStripMenuItem();
      this.SuspendLayout();
      this.mnuSelect.Name = "mnuSelect";
      this.mnuSelect.Click += new EventHandler(this.mnuSelect_Click);
      this.cmMonitor.Items.Add(this.mnuSelect);
      this.cmMonitor.Name = "cmMonitor";
      this.dgvData.AllowUserToAddRows = false;
      this.dgvData.AllowUserToDeleteRows = false;
      this.dgvData.ReadOnly = true;
      this.dgvData.RowHeadersVisible = false;
      this.dgvData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      this.dgvData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.dgvData.ContextMenuStrip = this.cmMonitor;
      this.dgvData.Dock = DockStyle.Fill;
      this.dgvData.Name = "dgvData";
      this.ClientSize = new Size(360, 200);
      this.Controls.Add(this.dgvData);
      this.Name = "frmMonitor";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.Manual;
      this.Load += new EventHandler(this.frmMonitor_Load);
      this.ResumeLayout(false);
    }

    public AcdConnection AcdClient { get; set; }

    /// <summary>The monitor layout (fields and selected rows) the data is built from.</summary>
    public DisplayMessage CurrentMessage { get; set; }

    public bool IsQueueMonitor { get; set; }

    public bool HasThreshold { get; set; }

    /// <summary>True once the window has loaded; before that CurrentData is only stored.</summary>
    public bool IsLoaded { get { return m_loaded; } }

    public string SelectText
    {
      get { return mnuSelect.Text; }
      set { mnuSelect.Text = value; }
    }

    public DataMessage CurrentData
    {
      get { return m_data; }
      set
      {
        m_data = value;
        if (m_loaded)
          ShowData();
      }
    }

    /// <summary>Called from the refresh thread: shows the new data on the window's thread.</summary>
    public void UpdateData(DataMessage data)
    {
      // Data that arrives after the window is disposed is dropped.
      if (IsDisposed)
        return;
      if (InvokeRequired)
      {
        // The queued call re-enters UpdateData on the window's thread, where InvokeRequired is
        // false, so that pass sets CurrentData. The caller does not wait for it.
        BeginInvoke(new Action<DataMessage>(UpdateData), data);
        return;
      }
      CurrentData = data;
    }

    private void frmMonitor_Load(object sender, EventArgs e)
    {
      m_loaded = true;
      ShowData();
    }

    private void ShowData()
    {
      DataMessage data = m_data;
      // The grid is cleared first, so null data or null Headers leaves it empty.
      dgvData.Rows.Clear();
      dgvData.Columns.Clear();
      if (data == null || data.Headers == null)
        return;
      foreach (MsgCell header in data.Headers)
      {
        // Names come from the running count ("col0", "col1", ...), so they stay unique within one
        // rebuild.
        int col = dgvData.Columns.Add("col" + dgvData.Columns.Count, header.Text);
        Color color = ToColor(header.Color);
        if (!color.IsEmpty)
          dgvData.Columns[col].HeaderCell.Style.ForeColor = color;
      }
      foreach (MsgRow row in data.Rows)
      {
        int idx = dgvData.Rows.Add();
        DataGridViewRow gridRow = dgvData.Rows[idx];
        // Cells past the last header are dropped, and a row shorter than the headers leaves its
        // trailing cells empty.
        for (int i = 0; i < row.Cells.Count && i < dgvData.Columns.Count; i++)
        {
          MsgCell cell = row.Cells[i];
          gridRow.Cells[i].Value = cell.Text;
          Color color = ToColor(cell.Color);
          if (!color.IsEmpty)
            gridRow.Cells[i].Style.BackColor = color;
        }
      }
    }

    private static Color ToColor(string name)
    {
      if (string.IsNullOrEmpty(name))
        return Color.Empty;
      // For example, "Red" gives a known colour, while "Redd" is unknown and becomes Color.Empty,
      // so the cell keeps its default style.
      Color color = Color.FromName(name);
      return color.IsKnownColor ? color : Color.Empty;
    }

    private void mnuSelect_Click(object sender, EventArgs e)
    {
      if (AcdClient != null && CurrentMessage != null)
        AcdClient.SelectRows(CurrentMessage);
    }
  }
}
