/*
 * Lays out the control's five labels in a left column and lines each input up with its label's
 * row, overriding the designer positions. The gap between rows comes from the location combo box's
 * height, and the input column starts three gaps right of the widest label.
 */
using Microsoft.VisualBasic;
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace PresenceClient
{
    public partial class DetailsControls : global::System.Windows.Forms.UserControl
    {
        public DetailsControls()
        {
            // The handler is attached before InitializeComponent, but it only runs when the
            // control first loads, by which time every control exists.
            this.Load += DetailsControls_Load;
            this.InitializeComponent();
        }

        private void DetailsControls_Load(object sender, global::System.EventArgs e)
        {
            int maxWidth;
            int inc;
            try {
                //so we can have a little space
                inc = cboLocation.Height;
                // maxWidth ends as the widest label, so inputs clear all labels; e.g. with a gap
                // of 24 and a widest label of 134, inputs start at 134 + 72 = 206.
                maxWidth = 0;

                //Layout the controls

                lblLocation.Top = inc;
                lblLocation.Left = inc;
                maxWidth = lblLocation.Width;

                lblReturnDate.Top = lblLocation.Bottom + inc;
                lblReturnDate.Left = inc;
                if (lblReturnDate.Width > maxWidth)
                    maxWidth = lblReturnDate.Width;

                lblReturnTime.Top = lblReturnDate.Bottom + inc;
                lblReturnTime.Left = inc;
                if (lblReturnTime.Width > maxWidth)
                    maxWidth = lblReturnTime.Width;

                lblDirect.Top = lblReturnTime.Bottom + inc;
                lblDirect.Left = inc;
                if (lblDirect.Width > maxWidth)
                    maxWidth = lblDirect.Width;

                lblSpecial.Top = lblDirect.Bottom + inc;
                lblSpecial.Left = inc;
                if (lblSpecial.Width > maxWidth)
                    maxWidth = lblSpecial.Width;

                // The date picker's width (278 in the designer) becomes the shared width for the
                // location, contact and special-instruction inputs.
                cboLocation.Width = dtpDate.Width;
                cboLocation.Left = maxWidth + (inc * 3);
                cboLocation.Top = lblLocation.Top;

                dtpDate.Left = cboLocation.Left;
                dtpDate.Top = lblReturnDate.Top;

                // Half that width, shifted right by itself, puts the time picker's right edge on
                // the date picker's: 139 wide at Left + 139 ends at Left + 278.
                dtpTime.Width = (int)Math.Round(cboLocation.Width / 2.0);
                dtpTime.Left = cboLocation.Left + dtpTime.Width;
                dtpTime.Top = lblReturnTime.Top;

                cboContactMethods.Width = cboLocation.Width;
                cboContactMethods.Left = cboLocation.Left;
                cboContactMethods.Top = lblDirect.Top;

                txtSpecial.Width = cboContactMethods.Width;
                txtSpecial.Left = cboContactMethods.Left;
                txtSpecial.Top = lblSpecial.Top;

                Panel1.Location = new Point(0, 0);
                Panel1.Dock = DockStyle.Fill;
                Panel1.Height = txtSpecial.Bottom + inc;
            }

            catch (Exception ex) {
                // A layout failure is recorded and cleared at once, so the control keeps whatever
                // positions were already set.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }
    }
}
