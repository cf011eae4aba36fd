/*
 * Lets the user pick a gradient start color, end color and angle, previewing each choice live on
 * ElRichPanel1. btnLastStart and btnLastEnd hold the selected swatch in each column; a click
 * un-highlights the previous swatch's container, highlights the new one in yellow and recolors the
 * preview. Callers set GradientStart and GradientEnd before the form shows, Load clicks the
 * matching swatches, and the getters then return the selected swatches' colors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CtiConsole
{
	public partial class frmColor
	{
		public frmColor ()
		{
			InitializeComponent ();
			// The default swatches count as selected from the start, so the first click handler
			// always has a previous container to reset.
			btnLastStart = btnDefaultStart;
			btnLastEnd = btnDefaultEnd;
		}

		public float GradientAngle {
			get { return _GradientAngle; }
			set {
				_GradientAngle = value;
				ElRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = _GradientAngle;
				// The angle is truncated to int, so any value other than 90, 45 or 135 checks
				// Horizontal.
				switch ((int)value) {
					case 90:
						rbVertical.Checked = true;
						break;
					case 45:
						rbForward.Checked = true;
						break;
					case 135:
						rbBackward.Checked = true;
						break;
					default:
						rbHorizontal.Checked = true;
						break;
				}
			}
		}

		public Color GradientEnd {
			// This returns the selected swatch's color, so a value set with no matching swatch
			// comes back as the previous selection.
			get { return btnLastEnd.BackColor; }
			set { _GradientEnd = value; }
		}

		public Color GradientStart {
			get { return btnLastStart.BackColor; }
			set { _GradientStart = value; }
		}

		private void btnStartColor_Click (object sender, System.EventArgs e)
		{
			// The Parent cast requires every swatch to sit inside an ELContainer; a failure here
			// is only reported in a message box.
			try {
				((Draterio.Windows.Forms.EntryLib.v1.ELContainer)(btnLastStart.Parent)).BackgroundStyle.SolidColor = Color.WhiteSmoke;
				btnLastStart = (Button)sender;
				((Draterio.Windows.Forms.EntryLib.v1.ELContainer)(btnLastStart.Parent)).BackgroundStyle.SolidColor = Color.Yellow;
				ElRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = btnLastStart.BackColor;
			} catch (Exception ex) {
				MessageBox.Show (ex.Message);
			}
		}

		private void btnEndColor_Click (object sender, EventArgs e)
		{
			try {
				((Draterio.Windows.Forms.EntryLib.v1.ELContainer)(btnLastEnd.Parent)).BackgroundStyle.SolidColor = Color.WhiteSmoke;
				btnLastEnd = (Button)sender;
				((Draterio.Windows.Forms.EntryLib.v1.ELContainer)(btnLastEnd.Parent)).BackgroundStyle.SolidColor = Color.Yellow;
				ElRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = btnLastEnd.BackColor;
			} catch (Exception ex) {
				MessageBox.Show (ex.Message);
			}
		}

		private void rb_CheckedChanged (object sender, EventArgs e)
		{
			try {
				if (((RadioButton)sender).Checked) {
					// Tag holds the angle in degrees as text, so "135" becomes 135.
					int tag = Convert.ToInt32 (((RadioButton)sender).Tag);
					ElRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = tag;
					_GradientAngle = tag;
				}
			} catch (Exception ex) {
				MessageBox.Show (ex.Message);
			}
		}

		private void frmColor_Load (object sender, System.EventArgs e)
		{
			try {
				foreach (var ctrl in flpEnd.Controls) {
					if (ctrl is Draterio.Windows.Forms.EntryLib.v1.ELContainer) {
						foreach (var item in ((Draterio.Windows.Forms.EntryLib.v1.ELContainer)ctrl).Controls) {
							if (item is Button) {
								// Comparing ARGB values lets a named color match an equal FromArgb
								// value.
								if (((Button)item).BackColor.ToArgb () == _GradientEnd.ToArgb ()) {
									((Button)item).PerformClick ();
									break;
								}
							}
						}
					}
				}
				foreach (var ctrl in flpStart.Controls) {
					if (ctrl is Draterio.Windows.Forms.EntryLib.v1.ELContainer) {
						foreach (var item in ((Draterio.Windows.Forms.EntryLib.v1.ELContainer)ctrl).Controls) {
							if (item is Button) {
								if (((Button)item).BackColor.ToArgb () == _GradientStart.ToArgb ()) {
									((Button)item).PerformClick ();
									break;
								}
							}
						}
					}
				}
			} catch (Exception ex) {
				MessageBox.Show (ex.Message);
			}
		}

		private void btnDefault_Click (object sender, EventArgs e)
		{
			try {
				// This reuses the normal click handlers, which restore SteelBlue as the start
				// color and LightSteelBlue as the end color.
				btnDefaultStart.PerformClick ();
				btnDefaultEnd.PerformClick ();
			} catch (Exception ex) {
				MessageBox.Show (ex.Message);
			}
		}
	}
}
