namespace CtiClientCommon
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Small player window for one recording. The client (ICtiClient.PlaybackShow) creates it,
    /// sets WaveFile and calls Start; playing and stopping go through the client's own playback
    /// (PlaybackRecording, PlaybackStop).
    /// </summary>
    public class frmPlayback : System.Windows.Forms.Form
    {
        private ICtiClient m_client = null;
        private string m_wave = string.Empty;
        private Label lblFile;
        private Button btnPlay;
        private Button btnStop;

        public frmPlayback()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblFile = new Label();
            this.btnPlay = new Button();
            this.btnStop = new Button();
            this.SuspendLayout();
            this.lblFile.Location = new Point(12, 12);
            this.lblFile.Size = new Size(276, 20);
            this.lblFile.Name = "lblFile";
            this.btnPlay.Location = new Point(132, 40);
            this.btnPlay.Size = new Size(75, 23);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Text = "Play";
            this.btnPlay.Click += new EventHandler(this.btnPlay_Click);
            this.btnStop.Location = new Point(213, 40);
            this.btnStop.Size = new Size(75, 23);
            this.btnStop.Name = "btnStop";
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new EventHandler(this.btnStop_Click);
            this.ClientSize = new Size(300, 75);
            this.Controls.AddRange(new Control[] { this.lblFile, this.btnPlay, this.btnStop });
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "frmPlayback";
            this.Text = "Playback";
            this.FormClosing += new FormClosingEventHandler(this.frmPlayback_FormClosing);
            this.ResumeLayout(false);
        }

        public ICtiClient Client
        {
            get { return m_client; }
            set { m_client = value; }
        }

        public string WaveFile
        {
            get { return m_wave; }
            set
            {
                m_wave = value;
                lblFile.Text = System.IO.Path.GetFileName(value ?? string.Empty);
            }
        }

        /// <summary>
        /// The type-B client shows its windows flat.
        /// </summary>
        public void SetAppearance(bool typeB)
        {
            FlatStyle style = typeB ? FlatStyle.Flat : FlatStyle.Standard;
            btnPlay.FlatStyle = style;
            btnStop.FlatStyle = style;
        }

        public bool Start()
        {
            bool playing = false;
            try
            {
                if (m_client != null && !string.IsNullOrEmpty(m_wave))
                {
                    playing = m_client.PlaybackRecording(m_wave);
                    // The client's wave player tells when the recording has played out; the
                    // client's PlaybackInProgress (which the voicemail device waits on) follows it.
                    if (playing && m_client.Playback != null)
                    {
                        m_client.Playback.PlayComplete -= Played;
                        m_client.Playback.PlayComplete += Played;
                    }
                }
            }
            catch (Exception ex)
            {
                TorvoTix.UdpEvent.LogUtil.Log("frmPlayback.Start: " + ex.Message);
            }
            return playing;
        }

        private void Played()
        {
            m_client.PlaybackInProgress = false;
        }

        public void Stop()
        {
            try
            {
                if (m_client != null && m_client.PlaybackInProgress)
                {
                    m_client.PlaybackStop();
                }
            }
            catch (Exception ex)
            {
                TorvoTix.UdpEvent.LogUtil.Log("frmPlayback.Stop: " + ex.Message);
            }
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            Stop();
            Start();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            Stop();
        }

        private void frmPlayback_FormClosing(object sender, FormClosingEventArgs e)
        {
            Stop();
            if (m_client != null && m_client.Playback != null)
                m_client.Playback.PlayComplete -= Played;
        }
    }
}
