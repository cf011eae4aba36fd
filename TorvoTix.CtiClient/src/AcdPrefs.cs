/*
 * Builds a preferences page of agent check boxes, text fields and a checked list of queues, and
 * fills them from the owner's current ACD and alert settings in Initialize. The edited values are
 * read back through the properties. AllQueues must be set before Initialize, because Initialize
 * builds one list row per queue and ActiveQueues maps checked rows back to queues by index.
 * Initialize also stores a key of the checked queue IDs, which ActiveQueuesChanged compares
 * against later.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// ACD page: agent log-in (agent ID, AIC), the ACD MIS server, and the abandoned-call alerts
	/// with the queues they watch (offered only when abandoned-call alerts are allowed).
	/// </summary>
	public class AcdPrefs : PrefsPage
	{
		private readonly CheckBox chkAcd, chkIdRequired, chkAic, chkAlerts, chkAudible, chkPopup;
		private readonly TextBox txtAgentId, txtAic, txtServerIp, txtServerPort;
		private readonly CheckedListBox clbQueues;
		/// <summary>
		/// Never null, because the setter replaces null. Row i of clbQueues stands for
		/// m_allQueues[i].
		/// </summary>
		private IDNamePair[] m_allQueues = new IDNamePair[0];
		/// <summary>
		/// Pipe-joined IDs of the queues checked at the end of Initialize.
		/// </summary>
		private string m_initialQueues = string.Empty;
		private bool m_allowAlerts;

		public AcdPrefs(bool allowAbandonedCallAlerts) : base("ACD")
		{
			chkAcd = AddCheck(GetString("AcdEnabled"));
			chkIdRequired = AddCheck(GetString("IdRequired"));
			txtAgentId = AddField(GetString("AgentId"), new TextBox());
			chkAic = AddCheck(GetString("AicEnabled"));
			txtAic = AddField(GetString("AIC"), new TextBox());
			txtServerIp = AddField(GetString("ServerIP"), new TextBox());
			txtServerPort = AddField(GetString("ServerPort"), new TextBox());
			chkAlerts = AddCheck(GetString("EnableAlerts"));
			chkAudible = AddCheck(GetString("AlertAudible"));
			chkPopup = AddCheck(GetString("AlertPopup"));
			clbQueues = AddField(GetString("Queues"), new CheckedListBox());
			clbQueues.Height = 80;
			AllowAbandonedCallAlerts = allowAbandonedCallAlerts;
		}

		public ICtiClient CtiClient
		{
			get { return m_owner; }
			set { m_owner = value; }
		}

		public bool AllowAbandonedCallAlerts
		{
			get { return m_allowAlerts; }
			// The chained assignment gives the flag and the Enabled state of the four alert
			// controls the same value. Checked states are left as they are.
			set { m_allowAlerts = chkAlerts.Enabled = chkAudible.Enabled = chkPopup.Enabled = clbQueues.Enabled = value; }
		}

		/// <summary>The queues of the ACD server, offered for the alerts.</summary>
		public IDNamePair[] AllQueues
		{
			get { return m_allQueues; }
			// Null becomes an empty array, so the loops in Initialize and ActiveQueues need no
			// null check.
			set { m_allQueues = value ?? new IDNamePair[0]; }
		}

		public override void Initialize()
		{
			// Without an owner or settings, every control keeps its current value and the queue
			// key is not reset.
			if (m_owner == null || m_owner.CurSettings == null)
				return;
			AcdSettings acd = m_owner.CurSettings.AcdSettings;
			AlertSettings alerts = m_owner.CurSettings.AlertSettings;
			chkAcd.Checked = acd.IsEnabled;
			chkIdRequired.Checked = acd.IdRequired;
			txtAgentId.Text = acd.AgentId;
			chkAic.Checked = acd.AicEnabled;
			txtAic.Text = acd.Aic;
			txtServerIp.Text = acd.ServerIp;
			txtServerPort.Text = acd.ServerPort;
			chkAlerts.Checked = alerts.EnableAlerts;
			chkAudible.Checked = alerts.AlertAudible;
			chkPopup.Checked = alerts.AlertPopup;
			clbQueues.Items.Clear();
			// A queue is checked when its ID appears in alerts.ActiveQueues. For example, with
			// queues A, B and C and only B active, only row B is checked. Active queues missing
			// from m_allQueues get no row.
			foreach (IDNamePair q in m_allQueues)
			{
				bool active = false;
				if (alerts.ActiveQueues != null)
					foreach (IDNamePair a in alerts.ActiveQueues)
						active |= a.ID == q.ID;
				clbQueues.Items.Add(q.Name, active);
			}
			// Snapshot taken after loading, so an untouched page reports no change.
			m_initialQueues = QueueKey(ActiveQueues);
		}

		public bool AcdEnabled { get { return chkAcd.Checked; } }
		public bool IdRequired { get { return chkIdRequired.Checked; } }
		public string AgentId { get { return txtAgentId.Text.Trim(); } }
		public bool AicEnabled { get { return chkAic.Checked; } }
		public string AIC { get { return txtAic.Text.Trim(); } }
		public string ServerIP { get { return txtServerIp.Text.Trim(); } }
		public string ServerPort { get { return txtServerPort.Text.Trim(); } }
		public bool EnableAlerts { get { return chkAlerts.Checked; } }
		public bool AlertAudible { get { return chkAudible.Checked; } }
		public bool AlertPopup { get { return chkPopup.Checked; } }

		public IDNamePair[] ActiveQueues
		{
			get
			{
				List<IDNamePair> active = new List<IDNamePair>();
				// Bounded by both counts, because AllQueues can be replaced after Initialize
				// without the list being rebuilt.
				for (int i = 0; i < clbQueues.Items.Count && i < m_allQueues.Length; i++)
					if (clbQueues.GetItemChecked(i))
						active.Add(m_allQueues[i]);
				return active.ToArray();
			}
		}

		/// <summary>True when the checked queues differ from those loaded by Initialize.</summary>
		public bool ActiveQueuesChanged
		{
			// Both keys list IDs in m_allQueues order, so the same checked set always gives the
			// same key.
			get { return QueueKey(ActiveQueues) != m_initialQueues; }
		}

		private static string QueueKey(IDNamePair[] queues)
		{
			List<string> ids = new List<string>();
			foreach (IDNamePair q in queues)
				ids.Add(q.ID);
			// For example, IDs 4 and 7 give "4|7".
			return string.Join("|", ids.ToArray());
		}
	}
}
