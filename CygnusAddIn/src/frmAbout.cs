using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using Constants;

namespace CygnusAddIn
{
    public class frmAbout : System.Windows.Forms.Form
    {
        private const string ASCII_COPYRIGHT = "(c)";
        private const string COPYRIGHT_NOTICE = "Copyright " + ASCII_COPYRIGHT + " 2012 Example Software Ltd. All rights reserved.";

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.PictureBox pic;
        private System.Windows.Forms.Label lblAbout;
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.PictureBox picEncrypted;

        /// <summary>
        /// Read only in OnLoad, so it must be set before the dialog is shown.
        /// </summary>
        private bool _encrypted = false;
        public bool Encrypted
        {
            get { return _encrypted; }
            set { _encrypted = value; }
        }

        public string ExtraString 
        { 
            get { return _extraString;  }
            set
            {
                _extraString = value;
                // Each non-empty assignment appends one more line to the label; an empty string
                // leaves the text as it is.
                if( _extraString.Length > 0 )   lblAbout.Text += "\n" + _extraString;
            }
        }
        private string _extraString = String.Empty;

        public frmAbout(Icon ico, string prodName, string ApplicationProductVersion, string licInfo)
        {
            InitializeComponent();
            Setup(ico, prodName, ApplicationProductVersion, licInfo);
        }

        public void Setup(Icon ico, string ProdName, string ApplicationProductVersion, string licInfo )
        {

            Icon = ico;
            // A null argument falls back to the form's current Icon for the picture.
            if (ico == null) ico = this.Icon;

            if (ico != null)
            {
                Bitmap bmp = ico.ToBitmap();
                // The top-left pixel's colour becomes transparent, so the icon blends into the
                // form background.
                bmp.MakeTransparent(bmp.GetPixel(0, 0));
                pic.BackgroundImage = bmp;
                pic.BackgroundImageLayout = ImageLayout.Stretch;
            }

            this.Text = Strings.Format(Strings.GetString("About"), ProdName);
            string version = ApplicationProductVersion;

            try
            {
                // GetEntryAssembly returns null when the process was started from unmanaged code,
                // and in that case no suffix is added.
                Assembly assm = Assembly.GetEntryAssembly();
                if (assm != null)
                {
                    AssemblyConfigurationAttribute attrib = Attribute.GetCustomAttribute(assm, typeof(AssemblyConfigurationAttribute)) as AssemblyConfigurationAttribute;
                    // Appends the build configuration: the version text, a space, then a name such
                    // as "Debug".
                    if (attrib != null && !String.IsNullOrEmpty(attrib.Configuration))
                    {
                        version += " ";
                        version += attrib.Configuration;
                    }
                }
            }
            catch (System.Exception e)
            {
                TorvoTix.UdpEvent.LogUtil.Log("frmAbout.Setup error reading assembly info: {0}", e.Message);
            }

            string strv1 = Strings.Format(Strings.GetString("Version"), version );
            string strv2 = Strings.GetString("COPYRIGHT");
            // Assigns rather than appends, so earlier label text is replaced before the optional
            // lines are added back.
            lblAbout.Text = strv1 + "\n" + strv2;

            if (licInfo != null && licInfo.Length > 0)
                lblAbout.Text += "\n" + licInfo;

            // Keeps the ExtraString line if Setup runs again after ExtraString was set.
            if (_extraString.Length > 0)  lblAbout.Text += "\n" + _extraString;


            // A second image used to flag the encrypted version
            Bitmap bmp2 = (Bitmap)picEncrypted.Image;
            // Reuses the designer image as the background with its top-left colour made
            // transparent; whether it shows is decided later in OnLoad.
            bmp2.MakeTransparent(bmp2.GetPixel(0, 0));
            picEncrypted.BackgroundImage = bmp2;
            picEncrypted.BackgroundImageLayout = ImageLayout.Stretch; 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
            this.pic = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblAbout = new System.Windows.Forms.Label();
            this.picEncrypted = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEncrypted)).BeginInit();
            this.SuspendLayout();
            // 
            // pic
            // 
            resources.ApplyResources(this.pic, "pic");
            this.pic.Name = "pic";
            this.pic.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            // 
            // lblAbout
            // 
            resources.ApplyResources(this.lblAbout, "lblAbout");
            this.lblAbout.Name = "lblAbout";
            // 
            // picEncrypted
            // 
            resources.ApplyResources(this.picEncrypted, "picEncrypted");
            this.picEncrypted.Name = "picEncrypted";
            this.picEncrypted.TabStop = false;
            // 
            // frmAbout
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.picEncrypted);
            this.Controls.Add(this.lblAbout);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pic);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEncrypted)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Integer centring: a form 300 pixels wide with a 75-pixel button gives Left = (300 -
            // 75) / 2 = 112.
            btnOK.Left = (this.Width - btnOK.Width) / 2;
            picEncrypted.Visible = _encrypted;
        }
    }
}
