using System;
using System.Collections.Specialized;
using CtiClientCommon;
using ElriNia;
using TorvoTix.Directory;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// ICtiClient members that the other pieces of CtiClient do not hold: the busy-lamp list,
	/// user rights and the newer InUC/SL switches that the views and the start (068) read.
	/// </summary>
	public partial class CtiClient
	{
		public event ReloadBlfsEvent ReloadBlfs;
		public event BlfAddedEvent BlfAdded;

		private bool m_inUcMode;
		private bool m_presenceFirstReady;
		private bool m_profileImageChanged;

		#region Busy-lamp list
		/// <summary>
		/// Directory IDs of the contacts shown on the busy-lamp panel, kept in the user settings
		/// like the speed-dial list.
		/// </summary>
		public StringCollection BlfList
		{
			get { return currentSettings != null ? currentSettings.BlfList : new StringCollection(); }
		}

		public void AddToBlf(string _name)
		{
			if (currentSettings == null || currentSettings.BlfList.Contains(_name))
				return;
			DeviceDescriptor buddy = m_inUcHandler != null ? m_inUcHandler.Devices.Find(_name) : null;
			if (buddy != null)
				m_inUcHandler.AddBuddyDevice(buddy);
			currentSettings.BlfList.Add(_name);
			if (BlfAdded != null)
				BlfAdded();
		}

		public void RemoveFromBlf(string _name)
		{
			if (currentSettings == null || !currentSettings.BlfList.Contains(_name))
				return;
			DeviceDescriptor buddy = m_inUcHandler != null ? m_inUcHandler.Devices.Find(_name) : null;
			if (buddy != null)
				m_inUcHandler.RemoveBuddyDevice(buddy);
			currentSettings.BlfList.Remove(_name);
			ReloadBlfList();
		}

		public void ReloadBlfList()
		{
			if (ReloadBlfs != null)
				ReloadBlfs();
		}

		public ContactList GetBlfContactsList()
		{
			ContactList lst = new ContactList();
			foreach (string id in BlfList)
			{
				ContactItem c = FindContactById(id);
				if (c != null)
					lst.Add(c);
			}
			return lst;
		}
		#endregion

		#region User rights
		public bool AdvancedFeatures
		{
			get { return m_curUser != null && m_curUser.AdvancedFeatures; }
		}

		public bool CanEditPresence
		{
			get { return m_curUser != null && m_curUser.CanEditPresence; }
		}

		public bool CanSeeBlfDetails
		{
			get { return m_curUser != null && m_curUser.CanSeeBlfDetails; }
		}

		/// <summary>This client has no setting that keeps its windows from docking.</summary>
		public bool CanDockWindows
		{
			get { return true; }
		}
		#endregion

		#region Session state
		public bool ForceExit
		{
			get { return m_forceExit; }
			set { m_forceExit = value; }
		}

		/// <summary>The SL series: every PBX type from SL1100 on (the order CtiClient.LinksConfig.cs relies on).</summary>
		public bool IsSL
		{
			get { return m_currentPbx >= ElriNia.PbxType.SL1100; }
		}

		public bool InUcMode
		{
			get { return m_inUcMode; }
		}

		/// <summary>The InUC user information is shown without taking over the call control (Config.ini UcInfoOnly).</summary>
		public bool UcInfoOnly { get; set; }

		/// <summary>The user signed in at start (SV9100 UC login), whose rights the client applies.</summary>
		public void SetCurrentUser(CtiUser user)
		{
			m_curUser = user;
		}

		public void SetInUcMode(bool active)
		{
			m_inUcMode = active;
		}

		public bool PresenceFirstReady
		{
			get { return m_presenceFirstReady; }
			set { m_presenceFirstReady = value; }
		}

		/// <summary>Recording settings: each recording kept in a file of its own.</summary>
		public bool SaveIndividualRecordings
		{
			get { return currentSettings != null && currentSettings.RecordSettings.SaveIndFiles; }
		}

		public bool ProfileImageChanged
		{
			get { return m_profileImageChanged; }
			set { m_profileImageChanged = value; }
		}
		#endregion

		#region Multi-ring group
		/// <summary>The CTI manager holds multi-ring settings (the PBX's group) for this client's extension.</summary>
		public bool HasMultiRing
		{
			get { return ActiveManager != null && ActiveManager.GetMultipleRingSettings(CurrentExtension) != null; }
		}

		/// <summary>
		/// Opens the ring-members window on the extension's group; after OK the numbers typed there
		/// are kept in the user settings.
		/// </summary>
		public void UpdateRingMembers()
		{
			ICtiManager mgr = ActiveManager;
			using (frmRingMembers frm = new frmRingMembers())
			{
				frm.Setup(mgr, mgr.GetMultipleRingSettings(CurrentExtension), (string[])currentSettings.RingParties.Clone());
				if (frm.ShowDialog(mainForm) == System.Windows.Forms.DialogResult.OK)
					currentSettings.RingParties = frm.CurrentParties;
			}
		}
		#endregion

		#region Features of the newer version that this client does not offer
		/// <summary>One call window per view; the tabbed layout is not part of this client.</summary>
		public bool MultiTab
		{
			get { return false; }
		}
		#endregion
	}
}
