/*
 * Builds a page with two check boxes, a compression list holding every Compression value, and a
 * device list. Initialize rebuilds the device list as "None" followed by the owner's
 * GetAudioDevices(true) entries, so the list index is the stored device number: 0 is none and n is
 * the nth device.
 */
using System;
using System.Windows.Forms;
using CtiClientCommon;
using WaveLib;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Recording page: record every call, the confirmation beep, the compression and the
	/// recording device (0 is none, 1 the first device of the client's list).
	/// </summary>
	public class RecordPrefs : PrefsPage
	{
		private readonly CheckBox chkRecordAll, chkBeep;
		private readonly ComboBox cboCompression, cboDevice;

		public RecordPrefs() : base("Recording")
		{
			chkRecordAll = AddCheck(GetString("RecordAllCalls"));
			chkBeep = AddCheck(GetString("PlayBeep"));
			cboCompression = AddField(GetString("Compression"), new ComboBox());
			cboCompression.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (Compression c in Enum.GetValues(typeof(Compression)))
				cboCompression.Items.Add(c);
			cboDevice = AddField(GetString("RecordingDevice"), new ComboBox());
			cboDevice.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public override void Initialize()
		{
			if (m_owner == null || m_owner.CurSettings == null)
				return;
			RecordSettings s = m_owner.CurSettings.RecordSettings;
			chkRecordAll.Checked = s.RecordAllCalls;
			chkBeep.Checked = s.PlayBeep;
			// If the saved value matches no item, the selection stays as it was.
			cboCompression.SelectedItem = s.RecordCompression;
			cboDevice.Items.Clear();
			cboDevice.Items.Add(GetString("None"));
			string[] devices = m_owner.GetAudioDevices(true);
			if (devices != null)
				cboDevice.Items.AddRange(devices);
			// An out-of-range saved index falls back to None. For example, a saved 3 with two
			// devices gives three items (indices 0 to 2), so None is chosen.
			cboDevice.SelectedIndex = (s.RecordingDevice >= 0 && s.RecordingDevice < cboDevice.Items.Count) ? s.RecordingDevice : 0;
		}

		public bool RecordAll { get { return chkRecordAll.Checked; } }
		public bool Beep { get { return chkBeep.Checked; } }
		/// <summary>
		/// Low is returned when nothing is selected.
		/// </summary>
		public Compression RecordCompression { get { return cboCompression.SelectedItem != null ? (Compression)cboCompression.SelectedItem : Compression.Low; } }
		/// <summary>
		/// An index of -1 (nothing selected) becomes 0, which is None.
		/// </summary>
		public int RecordingDevice { get { return Math.Max(0, cboDevice.SelectedIndex); } }
	}
}
