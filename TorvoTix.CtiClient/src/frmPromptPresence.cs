/*
 * A prompt dialog about the user's presence state: Setup shows either the exit choice (when
 * leaving) or the office and ignore choices, and fills the status text from the presence client;
 * callers then read InTheOffice and ChangePresence to act on the chosen option.
 */
using System.Windows.Forms;

using TorvoTix.CtiClient;

namespace TorvoTix.CtiClient
{
    public partial class frmPromptPresence : Form
    {
        private PresenceCommon.IPresenceClient m_client;
        private string prompt = string.Empty;

        public frmPromptPresence()
        {
            InitializeComponent();
            // The designer text is kept as a format template so that Setup fills in the state name
            // from this text.
            prompt = lblStatus.Text;

        }

        internal bool InTheOffice
        {
            get { return rbOffice.Checked; }
        }

        internal bool ChangePresence
        {
            get { return rbChange.Checked; }
        }

        internal void Setup(bool leaving, PresenceCommon.IPresenceClient presClient)
        {
            if (leaving)
            {
                // If we are leaving, we ALWAYS logout - cannot do on phone in the office
                this.rbOffice.Visible = false;
                this.rbIgnore.Visible = false;
                // Moves the exit option up into the place of the hidden office option.
                this.rbExit.Top = this.rbOffice.Top;
                this.rbExit.Checked = true;
            }
            else
            {
                this.rbExit.Visible = false;
                // Ignore is preselected, so the dialog changes nothing unless the user picks
                // another option.
                this.rbIgnore.Checked = true;
            }
            PresenceCommon.PresenceContactItem me = presClient.CurrentUser;
            string presStatus = presClient.PresenceStateString(me.PresenceStatus);
            lblStatus.Text = Constants.Strings.Format(prompt, presStatus);

            // The office option's own text is used as a format template for the in-the-office
            // state name.
            rbOffice.Text = Constants.Strings.Format(rbOffice.Text, presClient.PresenceStateString(PresenceCommon.PresenceStates.InTheOffice));
            m_client = presClient;
        }
    }
}
