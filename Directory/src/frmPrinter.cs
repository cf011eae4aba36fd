/*
 * A modal dialog that fills a drop-down with the installed printer names, preselects the default
 * printer and lets the user confirm a choice. The list is built once in the constructor, so
 * printers added while the dialog is open do not appear. The OK button is enabled only when the
 * list has at least one entry, and PrinterName then returns the name chosen.
 */
namespace Directory
{
	using System;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;

	/// <summary>
	/// Checks for a valid printer before the grid is printed (DirPanel.ConfirmPrinter): lists the
	/// installed printers; OK is possible only when there is one.
	/// </summary>
	public class frmPrinter : System.Windows.Forms.Form
	{
		private Label lblPrinter;
		private ComboBox cbPrinter;
		private Button btnOK;
		private Button btnCancel;

		public frmPrinter()
		{
			this.lblPrinter = new Label();
			this.cbPrinter = new ComboBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblPrinter.Location = new Point(12, 15);
			this.lblPrinter.Size = new Size(60, 20);
			this.lblPrinter.Name = "lblPrinter";
			this.lblPrinter.Text = "Printer";
			// DropDownList allows picking only from the list, so PrinterName can only return an
			// installed printer's name or null.
			this.cbPrinter.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbPrinter.Location = new Point(76, 12);
			this.cbPrinter.Size = new Size(220, 21);
			this.cbPrinter.Name = "cbPrinter";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(140, 44);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(221, 44);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(308, 79);
			this.Controls.AddRange(new Control[] { this.lblPrinter, this.cbPrinter, this.btnOK, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "frmPrinter";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Print";
			this.ResumeLayout(false);

			// A new PrinterSettings starts on the default printer, so its name marks which entry
			// to preselect.
			string current = new PrinterSettings().PrinterName;
			foreach (string name in PrinterSettings.InstalledPrinters)
			{
				int idx = cbPrinter.Items.Add(name);
				if (name == current)
					cbPrinter.SelectedIndex = idx;
			}
			// When the default printer is not among the installed names, the first entry is chosen
			// instead, so a non-empty list always has a selection.
			if (cbPrinter.SelectedIndex < 0 && cbPrinter.Items.Count > 0)
				cbPrinter.SelectedIndex = 0;
			btnOK.Enabled = cbPrinter.Items.Count > 0;
		}

		/// <summary>The printer chosen, or null when none is installed.</summary>
		public string PrinterName
		{
			// The as cast yields null when nothing is selected, which the constructor allows only
			// for an empty list.
			get { return cbPrinter.SelectedItem as string; }
		}
	}
}
