/*
 * Shows a modal one-line prompt and returns the typed text with whether it was accepted. Show
 * fills the dialog, attaches the optional validator and blocks in ShowDialog. The OK click runs
 * the validator and closes the dialog only when the validator does not cancel, while the Cancel
 * button or Esc close it through the form's CancelButton.
 */
namespace CrmIntegration
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CtiClientCommon;

	/// <summary>
	/// A one-line input dialog. Show returns whether OK was pressed and the text; the validating
	/// handler sees the text on OK and may set Cancel (with a Message) to keep the dialog open.
	/// </summary>
	public class InputBox : System.Windows.Forms.Form
	{
		private Label lblPrompt;
		private TextBox txtInput;
		private Button btnOK;
		private Button btnCancel;
		/// <summary>
		/// Null means any text is accepted, since btnOK_Click then goes straight to closing with
		/// OK.
		/// </summary>
		private InputBoxValidatingHandler m_validator;

		public InputBox()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblPrompt = new Label();
			this.txtInput = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblPrompt.Location = new Point(12, 9);
			this.lblPrompt.Size = new Size(296, 36);
			this.lblPrompt.Name = "lblPrompt";
			this.txtInput.Location = new Point(12, 48);
			this.txtInput.Size = new Size(296, 20);
			this.txtInput.Name = "txtInput";
			this.btnOK.Location = new Point(152, 78);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(233, 78);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(320, 113);
			this.Controls.AddRange(new Control[] { this.lblPrompt, this.txtInput, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "InputBox";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public static InputBoxResult Show(string prompt, string title, string defaultText, InputBoxValidatingHandler validator)
		{
			using (InputBox box = new InputBox())
			{
				box.lblPrompt.Text = prompt;
				box.Text = title;
				box.txtInput.Text = defaultText;
				box.m_validator = validator;
				InputBoxResult result = new InputBoxResult();
				// The text is read back even after a cancel, so callers must check OK before using
				// it.
				result.OK = box.ShowDialog() == DialogResult.OK;
				result.Text = box.txtInput.Text;
				return result;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (m_validator != null)
			{
				// btnOK has no DialogResult of its own, so the dialog stays open unless this
				// handler sets OK at the end.
				InputBoxValidatingArgs args = new InputBoxValidatingArgs();
				args.Text = txtInput.Text;
				m_validator(this, args);
				if (args.Cancel)
				{
					if (!string.IsNullOrEmpty(args.Message))
						MessageBox.Show(this, args.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					txtInput.Focus();
					return;
				}
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
