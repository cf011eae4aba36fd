/*
 * Fills a list box with every IPv4 address on this machine's network interfaces and returns the
 * one the user selects. The caller calls SetPbxAddress to label the prompt, shows the form
 * modally, and reads LocalIP after OK.
 */
using System.Drawing;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace CtiPhone
{
    /// <summary>
    /// No local address is in the PBX's subnet: lists this PC's IPv4 addresses so that the user
    /// picks the one to reach the PBX from.
    /// </summary>
    public class frmChooseIP : Form
    {
        private readonly Label lblPbx = new Label();
        private readonly ListBox lbAddresses = new ListBox();

        public frmChooseIP()
        {
            Text = "Choose IP Address";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(300, 200);
            lblPbx.SetBounds(12, 12, 276, 20);
            lbAddresses.SetBounds(12, 36, 276, 120);
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
                {
                    // Only IPv4 addresses are listed; IPv6 entries on the same interfaces are
                    // skipped.
                    if (ua.Address.AddressFamily == AddressFamily.InterNetwork)
                        lbAddresses.Items.Add(ua.Address.ToString());
                }
            }
            // The first address is preselected so that OK alone returns a value; with no IPv4
            // address the list stays empty and LocalIP gives null.
            if (lbAddresses.Items.Count > 0)
                lbAddresses.SelectedIndex = 0;
            Button btnOK = new Button();
            btnOK.SetBounds(132, 164, 75, 25);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            Button btnCancel = new Button();
            btnCancel.SetBounds(213, 164, 75, 25);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lblPbx, lbAddresses, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Only updates the label text, so it can be called before or after the form is shown.
        /// </summary>
        public void SetPbxAddress(string address)
        {
            lblPbx.Text = "PBX " + address + ": use local address";
        }

        public string LocalIP
        {
            // Gives null when nothing is selected, so callers must check before use.
            get { return lbAddresses.SelectedItem as string; }
        }
    }
}
