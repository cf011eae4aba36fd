using System;
using System.Windows.Forms;
using System.Reflection;
using Constants;
using TorvoTix.UdpEvent;
using System.Drawing;

namespace CygnusAddIn 
{
	/// <summary>
	/// External Contact modeless form, displaying the "About" text.
	/// </summary>
    #pragma warning disable 1591
	public class frmAbout : System.Windows.Forms.Form
	{
        private const string ASCII_COPYRIGHT = "(c)";
        private const string COPYRIGHT_NOTICE = "Copyright " + ASCII_COPYRIGHT + " 2014 Example Ltd. All rights reserved.";
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox pic;
		private System.Windows.Forms.Label lblAbout;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox picEncrypted;
		private string _extraString = string.Empty;
		/// <summary>
		/// Read only in OnLoad, so it must be set before the form is first shown; later changes do
		/// not alter the picture's visibility.
		/// </summary>
		private bool _encrypted;
		public bool Encrypted
		{
			get { return _encrypted; }
			set	{ _encrypted = value; }
		}
		public string ExtraString
		{
			get { return _extraString;}
			// Each non-empty assignment appends one more line to the label at once, while Setup
			// rebuilds the text and includes only the latest value.
			set
			{
				_extraString = value;
				if(_extraString.Length > 0)
				{
					lblAbout.Text += "\n" + _extraString;
				}
			}
		}

		public frmAbout(Icon ico, string prodName, string ApplicationProductVersion, string licInfo)
		{
			// Setup uses pic, lblAbout and picEncrypted, so the controls must exist before it
			// runs.
			InitializeComponent();
			Setup(ico, prodName, ApplicationProductVersion, licInfo);
		}

		/// <summary>
		/// Sets the form up with the correct text.
		/// </summary>
		/// <param name="licInfo">The text to display in place of the license info</param>
		public void Setup(Icon ico, string ProdName, string ApplicationProductVersion, string licInfo)
		{
            
			this.Icon = ico;
			// A null icon is still assigned, and the form's resulting Icon is then read back and
			// used for the picture.
			if(ico == null)
			{
				ico = this.Icon;
			}
			if(ico != null)
			{
				Bitmap bmp = ico.ToBitmap();
				// The colour of the top-left pixel is treated as background and made transparent.
				bmp.MakeTransparent(bmp.GetPixel(0,0));
				pic.BackgroundImage = bmp; 
				pic.BackgroundImageLayout = ImageLayout.Stretch;
			}
			this.Text = Strings.Format(Strings.GetString("About"), ProdName);
			string versionString = ApplicationProductVersion;
            try
            {
                Assembly ass = Assembly.GetEntryAssembly();
                if (ass != null)
                {
                    // Appends the entry assembly's configuration text after a space: for example,
                    // version "1.2" with configuration "Debug" shows "1.2 Debug". An absent or
                    // empty attribute leaves the version as passed.
                    AssemblyConfigurationAttribute aca = Attribute.GetCustomAttribute(ass, typeof(AssemblyConfigurationAttribute)) as AssemblyConfigurationAttribute;
                    if (aca != null)
                    {
                        if (!string.IsNullOrEmpty(aca.Configuration))
                        {
                            versionString += " ";
                            versionString += aca.Configuration;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, and the version is shown without a suffix.
                TorvoTix.UdpEvent.LogUtil.Log("frmAbout.Setup error reading assembly info: {0}", ex.Message);
            }
			string version = Strings.Format(Strings.GetString("Version"), versionString);
			string copyright = Strings.GetString("COPYRIGHT");
			// Replaces the whole label text, dropping anything appended earlier, then re-adds the
			// licence and extra lines in that order.
			lblAbout.Text = version + "\n" + copyright;
			if(licInfo != null && licInfo.Length > 0)
			{
				lblAbout.Text += "\n" + licInfo;
			}
			if(_extraString.Length > 0)
			{
				lblAbout.Text += "\n" + _extraString;
			}


			// Reuses the image loaded from resources as a stretched background, with its top-left
			// colour made transparent.
			Bitmap bmp2 = (Bitmap)picEncrypted.Image;
			bmp2.MakeTransparent(bmp2.GetPixel(0,0));
			picEncrypted.BackgroundImage = bmp2; 
			picEncrypted.BackgroundImageLayout = ImageLayout.Stretch;

		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Loads dialog and centers the OK button
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Centres the button using the outer form width: a form 300 wide with a button 80 wide
			// gives Left 110.
			btnOK.Left = (this.Width - btnOK.Width)/2;
			picEncrypted.Visible = _encrypted;
		}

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
    }
    #pragma warning restore 1591
}
