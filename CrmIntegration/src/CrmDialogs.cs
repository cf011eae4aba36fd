/*
 * Three small fixed-size dialogs built in code: a notice with a single OK button, and two settings
 * forms whose values the caller sets before ShowDialog and reads back afterwards. Each button's
 * DialogResult closes its form with that result, and AcceptButton and CancelButton bind Enter and
 * Esc to those buttons.
 */
namespace CrmIntegration
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Constants;

	/// <summary>
	/// Shown by ACTMapper.CheckPort when the ACT plug-in does not answer: ACT must be running with
	/// the plug-in loaded (restarted after the plug-in was copied into its Plugins folder).
	/// </summary>
	public class frmACTConnection : System.Windows.Forms.Form
	{
		private Label lblMessage;
		private Button btnOK;

		public frmACTConnection()
		{
			this.lblMessage = new Label();
			this.btnOK = new Button();
			// Layout is suspended while controls are placed and resumed once all are added, so it
			// runs once instead of after every change.
			this.SuspendLayout();
			this.lblMessage.Location = new Point(12, 12);
			this.lblMessage.Size = new Size(296, 48);
			this.lblMessage.Name = "lblMessage";
			// The localized message is followed by a fixed English sentence telling the user to
			// start the program, or restart it so that it loads the plug-in.
			this.lblMessage.Text = Strings.GetString(Strings.CtiClient_MsgBox11) + " Start ACT, or restart it so that it loads the plug-in.";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(233, 68);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			// Since OK is the AcceptButton and has its DialogResult set, pressing Enter closes the
			// dialog and ShowDialog returns OK.
			this.AcceptButton = this.btnOK;
			this.ClientSize = new Size(320, 103);
			this.Controls.AddRange(new Control[] { this.lblMessage, this.btnOK });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "frmACTConnection";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = Strings.GetString(Strings.ACT);
			this.ResumeLayout(false);
		}
	}

	/// <summary>Goldmine settings: keep a local phone-number cache and refresh it every Hours.</summary>
	public class frmGoldmine : System.Windows.Forms.Form
	{
		private CheckBox chkCache;
		private Label lblHours;
		private NumericUpDown numHours;
		private Button btnOK;
		private Button btnCancel;

		public frmGoldmine()
		{
			this.chkCache = new CheckBox();
			this.lblHours = new Label();
			this.numHours = new NumericUpDown();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.chkCache.Location = new Point(12, 12);
			this.chkCache.Size = new Size(240, 20);
			this.chkCache.Name = "chkCache";
			this.chkCache.Text = "Use a local contact cache";
			// Keeps the hours box enabled only while caching is checked; setting UseCache raises
			// this too whenever the value actually changes.
			this.chkCache.CheckedChanged += new EventHandler(this.chkCache_CheckedChanged);
			this.lblHours.Location = new Point(28, 42);
			this.lblHours.Size = new Size(130, 20);
			this.lblHours.Name = "lblHours";
			this.lblHours.Text = "Refresh every (hours)";
			this.numHours.Location = new Point(162, 40);
			this.numHours.Size = new Size(60, 20);
			this.numHours.Minimum = 1;
			// Hours can range from 1 to 168, that is, one hour to one week.
			this.numHours.Maximum = 168;
			this.numHours.Name = "numHours";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(96, 74);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(177, 74);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			// Esc triggers Cancel, which closes the form with DialogResult.Cancel, so the caller
			// can ignore UseCache and Hours.
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(264, 109);
			this.Controls.AddRange(new Control[] { this.chkCache, this.lblHours, this.numHours, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "frmGoldmine";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Strings.GetString(Strings.Goldmine);
			this.ResumeLayout(false);
			// Called once by hand because a new checkbox starts unchecked and raises no
			// CheckedChanged, so the hours box would otherwise start enabled.
			chkCache_CheckedChanged(this, EventArgs.Empty);
		}

		public bool UseCache
		{
			get { return chkCache.Checked; }
			set { chkCache.Checked = value; }
		}

		public int Hours
		{
			get { return (int)numHours.Value; }
			// Clamped because NumericUpDown.Value throws for a value outside Minimum to Maximum:
			// setting Hours to 0 stores 1, and setting it to 200 stores 168.
			set { numHours.Value = Math.Max(numHours.Minimum, Math.Min(numHours.Maximum, value)); }
		}

		private void chkCache_CheckedChanged(object sender, EventArgs e)
		{
			numHours.Enabled = chkCache.Checked;
		}
	}

	/// <summary>Time Matters settings: send the caller's number with the area code in parentheses.</summary>
	public class frmTimeMatters : System.Windows.Forms.Form
	{
		private CheckBox chkParens;
		private Button btnOK;
		private Button btnCancel;

		public frmTimeMatters()
		{
			this.chkParens = new CheckBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.chkParens.Location = new Point(12, 12);
			this.chkParens.Size = new Size(240, 20);
			this.chkParens.Name = "chkParens";
			this.chkParens.Text = "Area code in parentheses";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(96, 44);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(177, 44);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(264, 79);
			this.Controls.AddRange(new Control[] { this.chkParens, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "frmTimeMatters";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Strings.GetString(Strings.TimeMatters);
			this.ResumeLayout(false);
		}

		public bool UseParens
		{
			// Read after ShowDialog returns OK; the form neither stores nor applies the choice
			// itself.
			get { return chkParens.Checked; }
			set { chkParens.Checked = value; }
		}
	}
}
