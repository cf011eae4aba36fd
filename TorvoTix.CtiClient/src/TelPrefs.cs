/*
 * Builds a page of check boxes, an orbit text box and a list view of feature codes. Initialize
 * loads the codes and the paging option from the owner's LocalManager, and the headset and park
 * options from CurSettings. Label edits write straight into the FeatureCode objects in m_codes,
 * which AllFeatureCodes returns. MonitoredOrbits parses the text box afresh on every read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Telephony page: the PBX feature access codes (writeable ones can be edited in place),
	/// one-digit paging, blind transfer, inbound display, headset and the enhanced park options.
	/// </summary>
	public class TelPrefs : PrefsPage
	{
		private readonly CheckBox chkOneDigitPage, chkBlindTransfer, chkShowAllInbound, chkHeadset, chkParkMonitoring, chkValet;
		private readonly TextBox txtOrbits;
		private readonly ListView lvCodes;
		private FeatureCode[] m_codes = new FeatureCode[0];

		public TelPrefs() : base("Telephony")
		{
			chkOneDigitPage = AddCheck(GetString("OneDigitPage"));
			chkBlindTransfer = AddCheck(GetString("UseBlindTransfer"));
			chkShowAllInbound = AddCheck(GetString("ShowAllInbound"));
			chkHeadset = AddCheck(GetString("UseHeadset"));
			chkParkMonitoring = AddCheck(GetString("DisplayParkMonitoring"));
			chkValet = AddCheck(GetString("DisplayValet"));
			txtOrbits = AddField(GetString("MonitoredOrbits"), new TextBox());
			lvCodes = AddField(GetString("FeatureCodes"), new ListView());
			lvCodes.View = View.Details;
			lvCodes.Height = 120;
			lvCodes.LabelEdit = true;
			lvCodes.Columns.Add("Code", 60);
			lvCodes.Columns.Add("Feature", 130);
			// Row index equals the index in m_codes, because Initialize adds one row per code in
			// order. Editing a read-only code is cancelled. The edited label is the Code column.
			lvCodes.BeforeLabelEdit += delegate(object s, LabelEditEventArgs e) { e.CancelEdit = m_codes[e.Item].ReadOnly; };
			// Label is null when the edit is cancelled, so AccessCode changes only when text is
			// entered.
			lvCodes.AfterLabelEdit += delegate(object s, LabelEditEventArgs e) { if (e.Label != null) m_codes[e.Item].AccessCode = e.Label; };
		}

		public override void Initialize()
		{
			if (m_owner == null)
				return;
			ICtiManager mgr = m_owner.LocalManager;
			if (mgr != null)
			{
				m_codes = mgr.AllFeatureCodes ?? new FeatureCode[0];
				// One-digit paging is checked only when there are exactly 9 internal paging zones.
				// Without a manager, both the codes and this box keep their earlier values.
				chkOneDigitPage.Checked = mgr.InternalPagingZones == 9;
			}
			lvCodes.Items.Clear();
			foreach (FeatureCode fc in m_codes)
				lvCodes.Items.Add(new ListViewItem(new string[] { fc.AccessCode, fc.Description }));
			if (m_owner.CurSettings != null)
			{
				chkHeadset.Checked = m_owner.CurSettings.UseHeadset;
				EnhancedParkSettings park = m_owner.CurSettings.EnhancedParkSettings;
				chkParkMonitoring.Checked = park.DisplayParkMonitoring;
				chkValet.Checked = park.DisplayValetButton;
				// For example, orbits 1, 2 and 5 become "1,2,5".
				txtOrbits.Text = string.Join(",", park.MonitoredOrbits.ConvertAll(delegate(int o) { return o.ToString(); }).ToArray());
			}
		}

		public FeatureCode[] AllFeatureCodes { get { return m_codes; } }
		public bool OneDigitPage { get { return chkOneDigitPage.Checked; } }
		public bool UseBlindTransfer { get { return chkBlindTransfer.Checked; } set { chkBlindTransfer.Checked = value; } }
		public bool ShowAllInbound { get { return chkShowAllInbound.Checked; } set { chkShowAllInbound.Checked = value; } }
		public bool UseHeadset { get { return chkHeadset.Checked; } set { chkHeadset.Checked = value; } }
		public bool DisplayParkMonitoring { get { return chkParkMonitoring.Checked; } }
		public bool DisplayValet { get { return chkValet.Checked; } }

		/// <summary>The orbit numbers typed in the box, separated by commas or spaces; others are skipped.</summary>
		public List<int> MonitoredOrbits
		{
			get
			{
				List<int> orbits = new List<int>();
				// Splits on commas, spaces and semicolons. For example, "5, 7;x 5" gives [5, 7],
				// because "x" does not parse and the second 5 is a duplicate.
				foreach (string part in txtOrbits.Text.Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					int orbit;
					if (int.TryParse(part, out orbit) && !orbits.Contains(orbit))
						orbits.Add(orbit);
				}
				return orbits;
			}
		}
	}
}
