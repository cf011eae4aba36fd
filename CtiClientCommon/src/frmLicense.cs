/*
 * A dialog that registers a product license through a Licensing.LicenseClient, either online with
 * product number, serial or feature key, dealer ID and tech ID, or offline with an activation code
 * the user types in. Setup must run before either registration button, because both handlers use
 * the client and its license manager that Setup stores. Continue validates, trims and dash-strips
 * the input, calls the online RegisterLicense and then closes whether or not it succeeded. The
 * phone button shows frmLicense2 with a machine or server ID and a contact site, packs the two hex
 * halves typed there into one 32-bit code and calls the offline RegisterLicense. When the current
 * culture is en-AU or en-NZ, isAus changes the labels, hides the tech and end-user fields and
 * selects other message texts.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using Microsoft.Win32;
using System.Globalization;

namespace CtiClientCommon
{
    public class frmLicense : System.Windows.Forms.Form
	{
		#region constants
        /// <summary>
        /// Passed as the application code argument to both RegisterLicense overloads.
        /// </summary>
        internal const string attendCode = "YOUR_APP_CODE";
		#endregion

		/// <summary>
		/// The manager and client stay null until Setup is called.
		/// </summary>
		private Licensing.LicenseMgr lm;
        private Licensing.LicenseClient lc;
        /// <summary>
        /// Ends up holding the trimmed serial with dashes and other low characters removed (see
        /// RemoveDashes).
        /// </summary>
        String serialNo;
		String actCode;
		int level;
        String prodNo;
        String dealerID;
        String techID;
        /// <summary>
        /// Set only in the constructor; it picks alternate labels and messages throughout.
        /// </summary>
        bool  isAus = false;
        

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSerial;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnContinue;
		protected     frmLicense ActivationScreen;
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.TextBox txtProductNumber;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtDealerID;
        private System.Windows.Forms.TextBox txtTechID;
        private Button btnPhone;
        private TextBox tbEndUser;
        private Label lblSerial;
        private Label lblStock;
        private Label lblAssoc;
        private Label lblTech;
        private Label lblUser;

        public frmLicense()
		{
			//
			// Required designer support
			//
            
			InitializeComponent();
            // The full culture name is compared, so only the exact en-AU or en-NZ cultures match
            // (case-insensitive); neutral "en" or en-GB keep the default layout.
            CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            string language = ci.ToString();
            if ( string.Compare(language, "en-AU", true) == 0 || string.Compare(language, "en-NZ", true) == 0)
            {
                this.isAus = true;
                this.lblSerial.Text = "Please enter the Feature Key you received with your CD";
                this.lblAssoc.Text = "Channel Partner ID:";
                this.lblTech.Visible = false;
                this.txtTechID.Visible = false;
                this.lblUser.Visible = false;
                this.tbEndUser.Visible = false;
            }
     	}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

        /// <summary>
        /// Stores the client and takes its LicenseManager; call before showing the form so both
        /// button handlers have them.
        /// </summary>
        public void Setup(Licensing.LicenseClient licClient)
        {
            lc = licClient;
            lm = lc.LicenseManager;
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLicense));
            this.label1 = new System.Windows.Forms.Label();
            this.lblSerial = new System.Windows.Forms.Label();
            this.txtSerial = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnContinue = new System.Windows.Forms.Button();
            this.lblStock = new System.Windows.Forms.Label();
            this.txtProductNumber = new System.Windows.Forms.TextBox();
            this.lblAssoc = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtDealerID = new System.Windows.Forms.TextBox();
            this.lblTech = new System.Windows.Forms.Label();
            this.txtTechID = new System.Windows.Forms.TextBox();
            this.btnPhone = new System.Windows.Forms.Button();
            this.tbEndUser = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblSerial
            // 
            resources.ApplyResources(this.lblSerial, "lblSerial");
            this.lblSerial.Name = "lblSerial";
            // 
            // txtSerial
            // 
            resources.ApplyResources(this.txtSerial, "txtSerial");
            this.txtSerial.Name = "txtSerial";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnContinue
            // 
            resources.ApplyResources(this.btnContinue, "btnContinue");
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // lblStock
            // 
            resources.ApplyResources(this.lblStock, "lblStock");
            this.lblStock.Name = "lblStock";
            // 
            // txtProductNumber
            // 
            resources.ApplyResources(this.txtProductNumber, "txtProductNumber");
            this.txtProductNumber.Name = "txtProductNumber";
            // 
            // lblAssoc
            // 
            resources.ApplyResources(this.lblAssoc, "lblAssoc");
            this.lblAssoc.Name = "lblAssoc";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtDealerID
            // 
            resources.ApplyResources(this.txtDealerID, "txtDealerID");
            this.txtDealerID.Name = "txtDealerID";
            // 
            // lblTech
            // 
            resources.ApplyResources(this.lblTech, "lblTech");
            this.lblTech.Name = "lblTech";
            // 
            // txtTechID
            // 
            resources.ApplyResources(this.txtTechID, "txtTechID");
            this.txtTechID.Name = "txtTechID";
            // 
            // btnPhone
            // 
            resources.ApplyResources(this.btnPhone, "btnPhone");
            this.btnPhone.Name = "btnPhone";
            this.btnPhone.Click += new System.EventHandler(this.button1_Click);
            // 
            // tbEndUser
            // 
            resources.ApplyResources(this.tbEndUser, "tbEndUser");
            this.tbEndUser.Name = "tbEndUser";
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.Name = "lblUser";
            // 
            // frmLicense
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.tbEndUser);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtTechID);
            this.Controls.Add(this.txtDealerID);
            this.Controls.Add(this.txtProductNumber);
            this.Controls.Add(this.txtSerial);
            this.Controls.Add(this.lblTech);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblAssoc);
            this.Controls.Add(this.lblStock);
            this.Controls.Add(this.lblSerial);
            this.Controls.Add(this.btnPhone);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicense";
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
        }

		private void btnContinue_Click(object sender, System.EventArgs e)
		{
            // IsValidInput shows its own message, so this returns silently.
            if (!IsValidInput())
                return;

            // serialNo is overwritten below with the trimmed, dash-free form; prodNo, dealerID and
            // techID keep the raw text, while the register call reads the trimmed text boxes.
            prodNo = txtProductNumber.Text;
            serialNo = txtSerial.Text;   
            dealerID = txtDealerID.Text;
            techID = txtTechID.Text;

            NameValueCollection nvc = new NameValueCollection();
            // Always level 1, sent to the server as the "Level" entry of the collection.
            level = 1;

			nvc.Add("Level", level.ToString());

            // Trimming writes back into the text boxes, which are then read directly as the
            // register call's arguments.
            txtSerial.Text = txtSerial.Text.Trim();
            serialNo = RemoveDashes(txtSerial.Text);
            txtProductNumber.Text = txtProductNumber.Text.Trim();
            txtDealerID.Text = txtDealerID.Text.Trim();
            txtTechID.Text = txtTechID.Text.Trim();

            // Online overload: sends dealer and tech IDs plus the name-value collection.
            Licensing.RegisterResponses res = lc.RegisterLicense(serialNo, txtProductNumber.Text, attendCode, txtDealerID.Text, txtTechID.Text, nvc);
            if (res == Licensing.RegisterResponses.Success)
            {
                // Setting DialogResult to OK is how the caller of ShowDialog learns of success;
                // modGlobals.upgraded records it globally.
                this.DialogResult = DialogResult.OK;
                modGlobals.upgraded = true;
            }
            else
            {
                // The raw server reply is passed on so ErrorMessage can look for error numbers in
                // it.
                string resp = lc.WebResponse;
                ErrorMessage(res, resp);
            }

            // Reached on success and on failure alike; after a failure the dialog closes without
            // DialogResult having been set to OK.
            Close();
        }

        /// <summary>
        /// Checks product number, serial and dealer ID in that order and stops at the first empty
        /// one, so only one message is shown. Lengths are of the untrimmed text, and the tech ID is
        /// never checked.
        /// </summary>
        internal bool IsValidInput()
        {
            bool valid = true;

            if (txtProductNumber.Text.Length == 0)
            {
                valid = false;
                MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox1"), global::Constants.Strings.GetString("MoreInfo"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (txtSerial.Text.Length == 0)
            {
                valid = false;    
                if (isAus)
                    MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox2"), global::Constants.Strings.GetString("MoreInfo"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                else
                    MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox3"), global::Constants.Strings.GetString("MoreInfo"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (txtDealerID.Text.Length == 0)
            {
                 valid = false;    
                if (isAus)
                    MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox4"), global::Constants.Strings.GetString("MoreInfo"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                else
                    MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox5"), global::Constants.Strings.GetString("MoreInfo"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return valid;
        }

        /// <summary>
        /// Keeps only characters whose code is greater than '-' (0x2D), so space, '!', '#', '+' and
        /// ',' are dropped as well as dashes; e.g. "AB-12 C" becomes "AB12C".
        /// </summary>
        internal string RemoveDashes(string temp)
        {
            char one = '-';

            string total = String.Empty;
            for (int i = 0; i < temp.Length; i++)
            {
                if (one.CompareTo(temp[i]) < 0)
                    total += temp.Substring(i, 1);
            }

            return total;
        }

        /// <summary>
        /// Keeps only characters above space (0x20), so tabs, newlines and other control characters
        /// go too; e.g. "A B\t1" becomes "AB1".
        /// </summary>
        public string removeSpaces(string temp)
        {
            char one = ' ';

            string total = String.Empty;
            for (int i = 0; i < temp.Length; i++)
            {
                if (one.CompareTo(temp[i]) < 0)
                    total += temp.Substring(i, 1);
            }

            return total;
        }

        void Log(string text)
        {
            TorvoTix.UdpEvent.LogUtil.Log(text);
        }

        /// <summary>
        /// Only UnableToPerformUpgrade inspects the response text; NoSeats,
        /// LicenseAlreadyRegistered and any other result each map to a fixed message.
        /// </summary>
        private void ErrorMessage(Licensing.RegisterResponses result, string response)
        {
            if (result == Licensing.RegisterResponses.UnableToPerformUpgrade)
            {
                string resp = response.Trim();

                // The error number is found by substring search, checked from 105 down to 100, and
                // the first match wins; e.g. "Error 104: ..." takes the 104 branch. IndexOf > 0
                // holds for any match, since the text starts with "Error".
                if (resp.StartsWith("Error"))
                {
                    if (resp.IndexOf("105") > 0)
                    {
                        MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox6"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        Log("Error 105: Unable to perform upgrade.");
                    }
                    else if (resp.IndexOf("104") > 0)
                    {
                        if (isAus)
                            MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox7"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        else
                            MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox8"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        Log("Error: 104 - This Associate Number is not registered in our system.");
                    }
                    else if (resp.IndexOf("103") > 0)
                    {
                        MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox9"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        Log("Error: 103 - Invalid Credentials.");
                    }
                    else if (resp.IndexOf("102") > 0)
                    {
                        if (isAus)
                            MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox10"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        else
                            MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox11"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        Log("Error: 102 - The Product Number/Serial Number is not registerd within our system.");
                    }
                    else if (resp.IndexOf("101") > 0)
                    {
                        MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox12"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        Log("Error: 100 - Licensing Server is down temporarily.");
                    }
                    else if (resp.IndexOf("100") > 0)
                    {
                        MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox13"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        Log("Error: 100 - Licensing Server is down temporarily.");
                    }
                    else
                    {
                        MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox14"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        Log("Error: Unable to perform upgrade.");
                    }
                }
                else
                {
		            // A reply not starting with "Error" (case-sensitive) gets the same generic
		            // message as an unrecognized error number.
		            MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox14"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Log("Error: Unable to perform upgrade.");
                }
            }
            else if (result == Licensing.RegisterResponses.NoSeats)
            {
                MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox15"), global::Constants.Strings.GetString("NoSeats"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (result == Licensing.RegisterResponses.LicenseAlreadyRegistered)
            {
                MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox16"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
		        MessageBox.Show(this, global::Constants.Strings.GetString("License_MsgBox17"), global::Constants.Strings.GetString("LicenseError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
          
        }

        /// <summary>
        /// Writes serial, activation code, level and product number under the per-user application
        /// data registry key; actCode and the others must be non-null because each is trimmed.
        /// </summary>
        private void SaveSettings()
        {
            Application.UserAppDataRegistry.SetValue("SerialNumber", serialNo.Trim());
            Application.UserAppDataRegistry.SetValue("ActivationCode", actCode.Trim());
            Application.UserAppDataRegistry.SetValue("Level", level.ToString());
            Application.UserAppDataRegistry.SetValue("ProductNumber",prodNo.Trim());
         }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Manual activation: shows the ID and site in frmLicense2, then registers with the code
        /// the user enters there.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            if (!IsValidInput() )
                return;

            prodNo = txtProductNumber.Text.Trim();
            // Same normalization as Continue, but here the stored fields get the trimmed values
            // directly.
            serialNo = RemoveDashes(txtSerial.Text.Trim());
            dealerID = txtDealerID.Text.Trim();
            techID = txtTechID.Text.Trim();

            frmLicense2 frmL = new frmLicense2();

            DialogResult ret;          

            // Show the Hardware ID to the user
            String id = lm.HardwareID;
            // For a serial the client treats as a server license, the server ID is shown instead
            // of this machine's hardware ID.
            if (lc.IsServerLicense(serialNo))
                id = lc.ServerId;
            frmL.lbKey.Text = id;

            String site = lm.ContactServer;
            // A non-empty ManualURL is appended directly to the contact server, with no separator
            // added.
            if (lm.ManualURL != null && lm.ManualURL.Length > 0)
                site += lm.ManualURL;
            frmL.llWebsite.Text = site;
            frmL.llWebsite.Links.Add(0, (site.Length + 7), "http://" + site);
            modGlobals.contactServer = lm.ContactServer;
            ret = frmL.ShowDialog(this);

            if (ret == DialogResult.OK)
            {
                bool success = false;
                uint ac = 0;

                // The two halves are joined with a dash only for logging and for the actCode
                // field; the numeric code is built from the halves separately.
                String Ac1 = frmL.txtActCode.Text.Trim();
                String Ac2 = frmL.txtActCode2.Text.Trim();
                string actCode = Ac1 + "-" + Ac2;

                try
                {    
                    // Each half must be 1 to 4 characters, so each parses to at most 0xFFFF.
                    // Example: "1A2B" and "00FF" give 0x1A2B << 16 = 0x1A2B0000, plus 0xFF =
                    // 0x1A2B00FF (439025919).
                    if (Ac1.Length > 0 && Ac1.Length <= 4 && (Ac2.Length > 0) && (Ac2.Length <= 4))
                    {
                        uint c;
                        ulong code2 = 0;
                        // Non-hex text throws FormatException here; the catch logs it and ac stays
                        // 0.
                        c = System.Convert.ToUInt32(Ac1, 16);
                        code2 = (c << 16);
                        c = System.Convert.ToUInt32(Ac2, 16);
                        code2 += c;
                        // Cannot overflow, because the high half is at most 0xFFFF0000 and the low
                        // half at most 0xFFFF.
                        ac = System.Convert.ToUInt32(code2);
                    }
                }
                catch (Exception ex)
                {
                    Log("Activation Code Error for " + actCode + ": " + ex.Message);
                }

                // Zero covers wrong lengths, parse failures and a code such as "0000-0000"; all of
                // these get the fixed English message below.
                if (ac != 0)
                {
                    Log("Activation Code: " + actCode);

                    // The local actCode shadows the field, hence the explicit this.
                    this.actCode = actCode;
                    // Offline overload: takes the numeric activation code instead of dealer and
                    // tech IDs.
                    Licensing.RegisterResponses res = lc.RegisterLicense(serialNo, prodNo, attendCode, ac);
                    if (res == Licensing.RegisterResponses.Success)
                    {
                        this.DialogResult = DialogResult.OK;
                        success = true;
                        modGlobals.upgraded = true;
                    }
                    else
                    {
                        // On failure the global serial and activation code are cleared.
                        modGlobals.serialNo = "";
                        modGlobals.actCode = "";
                        ErrorMessage(res, actCode);                  
                    }
                }
                else
                {
		            MessageBox.Show(this, "IPK II Attendant was unable to perform the upgrade.", "Upgrade Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                // Unlike Continue, the form closes only on success, so after an error the user can
                // try again.
                if (success)
                    this.Close();
            }
        }   

        /// <summary>
        /// True only for a 20-character string that starts with "iPAT" and ends with "U"; both
        /// checks are case-sensitive.
        /// </summary>
        internal bool IsUpgrade(String serNo)
        {
            if (serNo.StartsWith("iPAT") && serNo.EndsWith("U") && serNo.Length == 20)
                return true;
            return false;
        }
    }
}
