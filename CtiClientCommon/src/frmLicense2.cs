/*
 * Activation dialog built by the designer: its Activate and Cancel buttons close it through their
 * DialogResult values, ActCode returns the text typed in txtActCode, and the link label opens the
 * data of its first link through Process.Start.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace CtiClientCommon
{
    /// <summary>
    /// Summary description for frmLicense2.
    /// </summary>
    public partial class frmLicense2 : System.Windows.Forms.Form
    {
		public frmLicense2()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Reads only the first code box; txtActCode2 is not part of this result.
		/// </summary>
		public string ActCode()
		{
            return txtActCode.Text;
		}

        private void llWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            llWebsite.LinkVisited = true;
            try
            {
                System.Diagnostics.Process.Start(llWebsite.Links[0].LinkData.ToString());
            }
            catch (Exception exception)
            {
                // A failed Process.Start propagates from the click handler as an ArgumentException
                // that wraps the original exception.
                throw new ArgumentException("Link error", exception);
            }
        }

        /// <summary>
        /// Nothing runs here; the dialog closes with OK because of the button's DialogResult.
        /// </summary>
        private void btnActivate_Click(object sender, EventArgs e)
        {
            
        }

    }
}
