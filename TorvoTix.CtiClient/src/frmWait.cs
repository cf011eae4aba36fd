/*
 * Shows a small fixed-size "Please wait" dialog whose progress bar creeps forward on a one-second
 * timer and wraps back to empty, giving motion rather than real progress. Start resets the bar and
 * shows the form, OnShown and Start both run the timer, and Pause, the Cancel button and closing
 * the form stop it. Cancel only records DialogResult.Cancel and stops the timer, leaving the
 * caller to read the result and close the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// "Connecting" window shown while the client reaches the server or PBX. Start runs the
	/// progress bar round, Pause stops it; Cancel sets DialogResult to Cancel, which the start-up
	/// loop (CtiPhone.Startup) polls.
	/// </summary>
	public class frmWait : Form
	{
		private readonly Label lblTitle = new Label();
		private readonly ProgressBar pbWait = new ProgressBar();
		private readonly Button btnCancel = new Button();
		private readonly Timer tmrProgress = new Timer();

		public frmWait()
		{
			Text = "Please wait";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(320, 110);
			lblTitle.SetBounds(12, 12, 296, 20);
			pbWait.SetBounds(12, 40, 296, 18);
			// With a 1000 ms tick, a maximum of 30 makes the bar fill in about 30 seconds before
			// it wraps.
			pbWait.Maximum = 30;
			btnCancel.SetBounds(233, 72, 75, 25);
			btnCancel.Text = "Cancel";
			// DialogResult is set before Pause, so the cancel result is recorded even though the
			// bar simply freezes.
			btnCancel.Click += delegate { DialogResult = DialogResult.Cancel; Pause(); };
			Controls.AddRange(new Control[] { lblTitle, pbWait, btnCancel });
			tmrProgress.Interval = 1000;
			// At Maximum the bar goes back to 0 instead of going past it: with Maximum 30, the
			// tick after Value 30 gives 0.
			tmrProgress.Tick += delegate { pbWait.Value = pbWait.Value >= pbWait.Maximum ? 0 : pbWait.Value + 1; };
		}

		public string Title
		{
			get { return lblTitle.Text; }
			set { lblTitle.Text = value; }
		}

		public int MaxProgress
		{
			get { return pbWait.Maximum; }
			set { pbWait.Maximum = value; }
		}

		public int CurrentProgress
		{
			get { return pbWait.Value; }
			// Clamped to the bar's range so an out-of-range value never reaches ProgressBar: with
			// Maximum 30 and Minimum 0, 45 becomes 30 and -5 becomes 0.
			set { pbWait.Value = Math.Max(pbWait.Minimum, Math.Min(pbWait.Maximum, value)); }
		}

		public void Start()
		{
			// The bar is reset before the timer starts, so every Start begins from empty.
			pbWait.Value = 0;
			tmrProgress.Start();
			Show();
		}

		public void Pause()
		{
			tmrProgress.Stop();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			tmrProgress.Start();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The timer is stopped before the base close handling so no tick reaches the bar after
			// the form has closed.
			tmrProgress.Stop();
			base.OnFormClosed(e);
		}
	}
}
