using System;
using System.Drawing;
using System.Windows.Forms;
using AcdCommon;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Abandoned calls window: the calls the ACD abandon manager holds as pending, refreshed
	/// from it when shown and on every alert event the client passes on.
	/// </summary>
	public class frmCalls : Form
	{
		private readonly ListView lvCalls = new ListView();
		private readonly ICtiClient m_owner;
		private IAbandonMgr m_mgr;

		public frmCalls(ICtiClient owner)
		{
			m_owner = owner;
			Text = "Abandoned Calls";
			ClientSize = new Size(360, 240);
			StartPosition = FormStartPosition.CenterScreen;
			lvCalls.Dock = DockStyle.Fill;
			lvCalls.View = View.Details;
			lvCalls.FullRowSelect = true;
			lvCalls.Columns.Add("Call", 80);
			lvCalls.Columns.Add("Group", 80);
			lvCalls.Columns.Add("Callback", 120);
			Controls.Add(lvCalls);
		}

		public IAbandonMgr Manager
		{
			get { return m_mgr; }
			set { m_mgr = value; }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			RefreshCalls();
		}

		/// <summary>An alert from the ACD: the list is read again from the manager.</summary>
		public void ProcessEvent(AlertEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<AlertEventArgs>(ProcessEvent), e);
				return;
			}
			RefreshCalls();
		}

		private void RefreshCalls()
		{
			lvCalls.Items.Clear();
			if (m_mgr == null)
				return;
			try
			{
				foreach (AbandonedCall call in m_mgr.GetPendingCalls())
					lvCalls.Items.Add(new ListViewItem(new string[] { call.CallID.ToString(), call.GroupID.ToString(), call.CallbackStatus.ToString() }));
			}
			catch (Exception ex)
			{
				TorvoTix.UdpEvent.LogUtil.Log("frmCalls.RefreshCalls: " + ex.Message);
			}
		}
	}
}
