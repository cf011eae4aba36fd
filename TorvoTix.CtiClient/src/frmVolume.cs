using System;
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Pop-up volume slider at the given screen point; moving it sets the phone volume through the
	/// client (ICtiClient.PhoneVolume), and the window closes when it loses the focus.
	/// </summary>
	public class frmVolume : Form
	{
		private readonly TrackBar trackVolume = new TrackBar();
		private readonly ICtiClient m_owner;

		private frmVolume(ICtiClient owner)
		{
			m_owner = owner;
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			ControlBox = false;
			ClientSize = new Size(50, 150);
			trackVolume.Orientation = Orientation.Vertical;
			trackVolume.Minimum = 0;
			trackVolume.Maximum = 9;
			trackVolume.Dock = DockStyle.Fill;
			trackVolume.Value = Math.Max(trackVolume.Minimum, Math.Min(trackVolume.Maximum, owner.PhoneVolume));
			trackVolume.ValueChanged += delegate { m_owner.PhoneVolume = trackVolume.Value; };
			Controls.Add(trackVolume);
			Deactivate += delegate { Close(); };
		}

		public static void Show(ICtiClient owner, Point p)
		{
			frmVolume frm = new frmVolume(owner);
			frm.Location = p;
			frm.TopMost = true;
			frm.Show();
		}
	}
}
