/*
 * Shows a fixed-size, centered notice that the audio device failed to open, with a Help button
 * that opens a topic in a help file and an OK button that closes the dialog. The caller sets
 * HelpFileName and HelpTopicId before the user clicks Help.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CtiPhone
{
    /// <summary>
    /// Tells that the chosen audio device could not be opened; Help opens the topic about audio
    /// devices in the help file.
    /// </summary>
    public class frmAudioError : Form
    {
        public frmAudioError()
        {
            Text = "Audio";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(340, 110);
            Label lblMessage = new Label();
            lblMessage.SetBounds(12, 12, 316, 50);
            lblMessage.Text = "The audio device could not be opened. Choose another audio device in the audio settings.";
            Button btnHelp = new Button();
            btnHelp.SetBounds(172, 74, 75, 25);
            btnHelp.Text = "Help";
            // Both properties are read when the button is clicked, not at construction, so they
            // can be set after the form is built; the topic number is passed as text because this
            // ShowHelp overload takes the topic as an object.
            btnHelp.Click += delegate { Help.ShowHelp(this, HelpFileName, HelpNavigator.TopicId, HelpTopicId.ToString()); };
            Button btnOK = new Button();
            btnOK.SetBounds(253, 74, 75, 25);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            Controls.AddRange(new Control[] { lblMessage, btnHelp, btnOK });
            // With AcceptButton set, pressing Enter acts as OK and closes the dialog with
            // DialogResult.OK.
            AcceptButton = btnOK;
        }

        public string HelpFileName { get; set; }

        public int HelpTopicId { get; set; }
    }
}
