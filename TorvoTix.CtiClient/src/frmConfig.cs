/*
 * Runs a three-page setup wizard that edits a copy of a settings object and reports whether
 * anything changed. Values given through the Allow properties and CurrentSettings before the form
 * loads are what Load reads. Load lays out the group boxes, adapts captions and visible choices to
 * the phone type, builds the function-key list, and reassigns CurrentSettings so the controls are
 * filled from the settings. BeforeSwitchPages checks each page as the user leaves it. Finish
 * copies every control back into m_settings, sets m_dirty whenever a value differs, and closes
 * with OK.
 */
namespace TorvoTix.CtiClient
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Management;
    using System.Windows.Forms;
    using Constants;
    using Localization;
    using TorvoTix.Controls;
    using TorvoTix.CtiServer;
    using TorvoTix.UdpEvent;
    using ElriNia;
    using WinUtils;

    public partial class frmConfig : Form, IConfigForm
    {
        /// <summary>
        /// Descriptors of usable network adapters. Entries are always appended together with their
        /// caption in cbNic, so index i here describes item i in the combo box. Finish relies on
        /// this when it reads m_nicList[cbNic.SelectedIndex].
        /// </summary>
        private List<ElriNia.NicDescriptor> m_nicList = new List<ElriNia.NicDescriptor>();
        /// <summary>
        /// Working settings edited by the form. The CurrentSettings setter replaces this with a
        /// clone of the value passed in, so Finish changes only this copy until the caller reads it
        /// back.
        /// </summary>
        private ElriNia.CygSettings m_settings = new ElriNia.CygSettings();

        /// <summary>
        /// Builds the controls and attaches the wizard's page-switch, finish and cancel handlers.
        /// It fills the adapter list at once, so m_nicList is populated before the CurrentSettings
        /// setter tries to select a saved NIC.
        /// </summary>
        public frmConfig()
        {
            this.InitializeComponent();

            wizSetup.BeforeSwitchPages += wizSetup_BeforeSwitchPages;
            wizSetup.AfterSwitchPages += wizSetup_AfterSwitchPages;
            wizSetup.Finish += wizSetup_Finish;
            wizSetup.Cancel += wizSetup_Cancel;
            cbAudio.SelectedIndexChanged += new System.EventHandler(this.cbAudio_SelectedIndexChanged);
            LoadNics();
        }

        /// <summary>
        /// Manual mode disables the user name and password boxes, and leaving manual mode enables
        /// them again.
        /// </summary>
        private void rbManual_CheckedChanged(object sender, EventArgs e)
        {
            txtUser.Enabled = !rbManual.Checked;
            txtPass.Enabled = txtUser.Enabled;
        }

        /// <summary>
        /// When the audio selection changes to a real device, the special device list is reloaded
        /// from CtiManager, which refreshes cdSpecial and the enabled state of pnlSpecial. With no
        /// device selected, the special device choice is disabled. This handler is what fills
        /// cdSpecial before the CurrentSettings setter looks for a saved special device.
        /// </summary>
        private void cbAudio_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(cbAudio.SelectedIndex >= 0)
            {
                SetSpecialAudioList(CtiManager.GetSpecialAudioDeviceNames());
            }
            else
            {
                cdSpecial.Enabled = false;
            }
        }

        /// <summary>
        /// Cancelling closes the form with DialogResult.Cancel. Finish does not run, so no control
        /// value is copied into m_settings.
        /// </summary>
        private void wizSetup_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Copies each control back into m_settings in turn. Most fields follow one pattern: read
        /// and trim the control, and only when it differs from the stored value assign it and set
        /// m_dirty. This keeps HasChanged false when the user finishes without edits. Port boxes
        /// that fail int.TryParse are skipped and keep their stored number. The form then closes
        /// with DialogResult.OK.
        /// </summary>
        private void wizSetup_Finish(object sender, EventArgs e)
        {
            // Falls back to default settings when m_settings is null, so the comparisons below
            // have an object to work on.
            if(m_settings == null)
            {
                m_settings = new ElriNia.CygSettings();
            }

            string s;
            int n;

            // Phone types starting with "AJ" keep their stored type. Any other type is rewritten
            // from the terminal-type buttons: "B-24" for rbUX5000, otherwise "A-24". Load reads
            // this back by checking whether the type starts with "B".
            bool phoneAJ = m_settings.PhoneType.StartsWith("AJ");

            if (!phoneAJ)
            {
                if (rbUX5000.Checked)
                {
                    m_settings.PhoneType = "B-24";
                }
                else
                {
                    m_settings.PhoneType = "A-24";
                }
            }

            // Without a selected device, the stored AudioDeviceName is kept.
            if(cbAudio.SelectedItem != null)
            {
                s = cbAudio.SelectedItem.ToString();
                if (!s.Equals(m_settings.AudioDeviceName))
                {
                    m_dirty = true;
                    m_settings.AudioDeviceName = s;
                }
            }

            // Only rbCti is compared; the paired CheckedChanged handlers keep rbSip as its
            // inverse.
            if (rbCti.Checked != m_settings.CtiMode)
            {
                m_settings.CtiMode = rbCti.Checked;
                m_dirty = true;
            }

            // In CTI mode the SIP-only flag is skipped here, but the unconditional comparison
            // further down copies chkSipOnly anyway.
            if ((rbCti.Checked == false) && (m_settings.SipOnly != chkSipOnly.Checked))
            {
                m_settings.SipOnly = chkSipOnly.Checked;
                m_dirty = true;
            }

            // For example, "  5000 " trims to "5000" and parses, while "abc" fails TryParse and
            // CtiPort keeps its old value. Page 0 validation rejects non-numeric ports when the
            // user leaves that page.
            if(int.TryParse(txtCtiPort.Text.Trim(), out n))
            {
                if(n != m_settings.CtiPort)
                {
                    m_dirty = true;
                    m_settings.CtiPort = n;
                }
            }

            // string.Equals compares ordinally and case-sensitively, so a change of letter case
            // alone counts as a change. A null stored value never equals the trimmed text, so it
            // is replaced by the text (possibly empty) and marks the form dirty.
            s = txtExt.Text.Trim();
            if (!s.Equals(m_settings.CtiExtension))
            {
                m_dirty = true;
                m_settings.CtiExtension = s;
            }

            s = txtSipExt.Text.Trim();
            if (!s.Equals(m_settings.Extension))
            {
                m_dirty = true;
                m_settings.Extension = s;
            }

            // The selected index is used directly in m_nicList. This works because LoadNics and
            // the CurrentSettings setter add to m_nicList and cbNic.Items in the same order.
            if (cbNic.SelectedIndex >= 0)
            {
                s = m_nicList[cbNic.SelectedIndex].IPAddress;
                if (!s.Equals(m_settings.LocalIP))
                {
                    m_dirty = true;
                    m_settings.LocalIP = s;
                }

                s = m_nicList[cbNic.SelectedIndex].Caption;
                // The caption comparison ignores case. Only a real change of adapter refreshes
                // LocalMAC from the new adapter. Both branches assign the same MAC and differ only
                // in what they log.
                if (string.Compare(s, m_settings.LocalNIC, true) != 0)
                {
                    m_dirty = true;
                    m_settings.LocalNIC = s;
                    if (string.IsNullOrEmpty(m_settings.LocalMAC))
                    {
                        m_settings.LocalMAC = m_nicList[cbNic.SelectedIndex].MACAddress;
                        LogUtil.Log("Config: Set Local MAC to {0} for NIC {1}", m_settings.LocalMAC, m_settings.LocalNIC);
                    }
                    else
                    {
                        m_settings.LocalMAC = m_nicList[cbNic.SelectedIndex].MACAddress;
                        LogUtil.Log("Config: Change Local MAC to {0} after changing NIC to {1}", m_settings.LocalMAC, m_settings.LocalNIC);
                    }
                }
            }
            else
            {
                LogUtil.Log("Config:  No NIC selected");
            }

            // Password and server IP use the same trimmed, case-sensitive comparison as the
            // extensions.
            s = txtPass.Text.Trim();
            if (!s.Equals(m_settings.Password))
            {
                m_dirty = true;
                m_settings.Password = s;
            }

            s = txtIP.Text.Trim();
            if (!s.Equals(m_settings.ServerIP))
            {
                m_dirty = true;
                m_settings.ServerIP = s;
            }

            if(m_settings.SipEncrypt != chkEncrypt.Checked)
            {
                m_dirty = true;
                m_settings.SipEncrypt = chkEncrypt.Checked;
            }

            // Runs whatever the phone mode, so after Finish SipOnly always equals
            // chkSipOnly.Checked, including in CTI mode where the earlier check was skipped.
            if(m_settings.SipOnly != chkSipOnly.Checked)
            {
                m_dirty = true;
                m_settings.SipOnly = chkSipOnly.Checked;
            }

            if (int.TryParse(txtSipPort.Text.Trim(), out n))
            {
                if (n != m_settings.SipPort)
                {
                    m_dirty = true;
                    m_settings.SipPort = n;
                }
            }

            if (int.TryParse(txtLicPort.Text.Trim(), out n))
            {
                if (n != m_settings.LicensePort)
                {
                    m_dirty = true;
                    m_settings.LicensePort = n;
                }
            }

            if(m_settings.EnableSvc != chkShared.Checked)
            {
                m_dirty = true;
                m_settings.EnableSvc = chkShared.Checked;
            }

            // The service port and IP are saved whether or not chkShared is checked.
            if (int.TryParse(txtSvcPort.Text.Trim(), out n))
            {
                if (n != m_settings.ServicePort)
                {
                    m_dirty = true;
                    m_settings.ServicePort = n;
                }
            }

            s = txtSvcIp.Text.Trim();
            if (!s.Equals(m_settings.ServiceIP))
            {
                m_dirty = true;
                m_settings.ServiceIP = s;
            }

            // Remembers the old mode so a change can be detected after the radio buttons are
            // mapped. Plug-and-play is 0, automatic is 1, and anything else, including manual, is
            // 2. The setter maps these numbers back, and any value other than 0 or 1 selects
            // rbManual.
            n = m_settings.SystemMode;
            if (rbPlugNPlay.Checked)
            {
                m_settings.SystemMode = 0;
            }
            else if (rbAuto.Checked)
            {
                m_settings.SystemMode = 1;
            }
            else
            {
                m_settings.SystemMode = 2;
            }

            if (m_settings.SystemMode != n)
            {
                m_dirty = true;
            }

            if(m_settings.UseNat != chkNat.Checked)
            {
                m_dirty = true;
                m_settings.UseNat = chkNat.Checked;
            }

            s = txtUser.Text.Trim();
            if (!s.Equals(m_settings.UserName))
            {
                m_dirty = true;
                m_settings.UserName = s;
            }

            // The OM user and password use the same trimmed comparison and are stored even when
            // empty.
            s = txtOMUser.Text.Trim();
            if (!s.Equals(m_settings.OMUser))
            {
                m_dirty = true;
                m_settings.OMUser = s;
            }
           
            s = txtOMPass.Text.Trim();
            if (!s.Equals(m_settings.OMPassword))
            {
                m_dirty = true;
                m_settings.OMPassword = s;
            }

            if (int.TryParse(txtOMPort.Text.Trim(), out n))
            {
                if (n != m_settings.OMPort)
                {
                    m_dirty = true;
                    m_settings.OMPort = n;
                }
            }

            // The local port ranges are saved one bound at a time. Page 0 validation has already
            // refused a pair such as 5070 to 5060 with the MaxLessThanMin warning.
            if (int.TryParse(txtSipRcvMin.Text.Trim(), out n))
            {
                if (n != m_settings.LocalSipPortMin)
                {
                    m_dirty = true;
                    m_settings.LocalSipPortMin = n;
                }
            }

            if (int.TryParse(txtSipRcvMax.Text.Trim(), out n))
            {
                if (n != m_settings.LocalSipPortMax)
                {
                    m_dirty = true;
                    m_settings.LocalSipPortMax = n;
                }
            }

            if (int.TryParse(txtRtpMin.Text.Trim(), out n))
            {
                if (n != m_settings.LocalRtpPortMin)
                {
                    m_dirty = true;
                    m_settings.LocalRtpPortMin = n;
                }
            }

            if (int.TryParse(txtRtpMax.Text.Trim(), out n))
            {
                if (n != m_settings.LocalRtpPortMax)
                {
                    m_dirty = true;
                    m_settings.LocalRtpPortMax = n;
                }
            }

            // Takes a snapshot of license, window mode and CTI-only first. All three are
            // reassigned below, and comparing against the snapshot afterwards marks the form dirty
            // only if the combination really changed.
            LicenseMode oldLicense = m_settings.License;
            GuiMode oldMode = m_settings.WindowMode;
            bool oldCtiOnly = m_settings.CtiOnly;

            // Maps the license choice to the stored settings. rbPhone gives Value with toolbar and
            // no CTI-only. rbToolbar gives Basic with toolbar. rbWindow gives Superior with
            // window. rbAttendCti gives Superior with window and CTI-only. rbAssistCti, or no
            // choice, gives Basic with toolbar and CTI-only. The CurrentSettings setter inverts
            // this mapping to pick a radio button.
            if(rbPhone.Checked)
            {
                m_settings.License = LicenseMode.Value;
                m_settings.WindowMode = GuiMode.Toolbar;
                m_settings.CtiOnly = false;
            }
            else if(rbToolbar.Checked)
            {
                m_settings.License = LicenseMode.Basic;
                m_settings.WindowMode = GuiMode.Toolbar;
                // For AJ phones, CTI-only is the inverse of chkNotCtiOnly, because Load hides the
                // assist and attend buttons for them. Other phones get CTI-only only through
                // rbAssistCti or rbAttendCti.
                if(phoneAJ)
                {
                    m_settings.CtiOnly = !chkNotCtiOnly.Checked;
                }
                else
                {
                    m_settings.CtiOnly = false;
                }
            }
            else if(rbWindow.Checked)
            {
                m_settings.License = LicenseMode.Superior;
                m_settings.WindowMode = GuiMode.Window;
                if (phoneAJ)
                {
                    m_settings.CtiOnly = !chkNotCtiOnly.Checked;
                }
                else
                {
                    m_settings.CtiOnly = false;
                }
            }
            else if (rbAttendCti.Checked)
            {
                m_settings.License = LicenseMode.Superior;
                m_settings.WindowMode = GuiMode.Window;
                m_settings.CtiOnly = true;
            }
            else
            {
                m_settings.License = LicenseMode.Basic;
                m_settings.WindowMode = GuiMode.Toolbar;
                m_settings.CtiOnly = true;
            }

            // Remote call control is turned on only when the shared service is enabled, the setup
            // is CTI-only, a service IP is present, and the caller allowed remote TAPI. Otherwise
            // it is cleared.
            if (m_settings.EnableSvc && m_settings.CtiOnly && (!string.IsNullOrEmpty(m_settings.ServiceIP)))
            {
                m_settings.UseRemoteCallControl = m_allowTapi;
            }
            else
            {
                m_settings.UseRemoteCallControl = false;
            }

            // License is treated as flags: Advanced and InMail are OR'ed onto the base mode only
            // when their checkbox is both checked and enabled. For example, choosing rbAttendCti
            // disables and clears chkEnhanced through rbAssistCti_CheckedChanged, so Advanced is
            // not added.
            if (chkEnhanced.Checked && chkEnhanced.Enabled)
            {
                m_settings.License |= LicenseMode.Advanced;
            }

            // Voice mail turns remote call control back off, even when the rule above turned it
            // on.
            if (chkVMail.Checked && chkVMail.Enabled)
            {
                m_settings.License |= LicenseMode.InMail;
                m_settings.UseRemoteCallControl = false;
            }

            // This comparison runs after the add-on flags, so adding only InMail to an otherwise
            // unchanged Basic license still marks the form dirty.
            if (oldLicense != m_settings.License || oldMode != m_settings.WindowMode || oldCtiOnly != m_settings.CtiOnly)
            {
                m_dirty = true;
            }

            if (m_settings.TrialMode != chkTrial.Checked)
            {
                m_dirty = true;
                m_settings.TrialMode = chkTrial.Checked;
            }

            // A manual MAC replaces the one taken from the selected NIC above, and always marks
            // the form dirty even if the text is the same. txtMac is not trimmed.
            if (chkMAC.Checked)
            {
                m_settings.LocalMAC = txtMac.Text;
                m_dirty = true;
            }

            // The track bar's range of 0 to 9 bounds what can be saved here.
            if(m_settings.RingVolume != trackRingVol.Value)
            {
                m_dirty = true;
                m_settings.RingVolume = trackRingVol.Value;
            }

            // When core audio is not offered, the setter has forced this box unchecked, so
            // UseCoreAudio becomes false here.
            if (m_settings.UseCoreAudio != chkCoreAudio.Checked)
            {
                m_dirty = true;
                m_settings.UseCoreAudio = chkCoreAudio.Checked;
            }

            if(m_settings.UseOffhookVolume != chkOffHookVol.Checked)
            {
                m_dirty = true;
                m_settings.UseOffhookVolume = chkOffHookVol.Checked;
            }


            // Special device settings are saved only while cdSpecial is enabled, that is, while
            // SetSpecialAudioList found at least one name. Otherwise SpecialAudioName and
            // SpecialSettings keep their stored values.
            if (cdSpecial.Enabled)
            {
                s = m_settings.SpecialAudioName;
                // Needs both non-empty text and a real list selection; without them the name is
                // cleared to empty. The dirty check ignores case, so "Headset" against "HEADSET"
                // is no change.
                if (!string.IsNullOrEmpty(cdSpecial.Text) && (cdSpecial.SelectedIndex >= 0))
                {
                    m_settings.SpecialAudioName = cdSpecial.Text;
                }
                else
                {
                    m_settings.SpecialAudioName = string.Empty;
                }
                if (string.Compare(s, m_settings.SpecialAudioName, true) != 0)
                {
                    m_dirty = true;
                }

                // pnlSpecial is enabled only while a special device is selected, so its options
                // are rebuilt only in that case.
                if ((m_settings != null) && pnlSpecial.Enabled)
                {
                    // Eleven positional strings, read back in the same positions by the
                    // CurrentSettings setter. Position 0 is cradle, 1 hook, 2 ring, 3 local
                    // volume, 4 to 7 the four function keys, 8 off-hook volume, 9 analog headset
                    // and 10 power. Flags are "1" or "0", and an unused key is an empty string.
                    string[] newSettings = new string[11];

                    if (chkCradle.Checked)
                    {
                        newSettings[0] = "1";
                    }
                    else
                    {
                        newSettings[0] = "0";
                    }

                    // One slot serves both hook checkboxes. cdSpecial_SelectedIndexChanged never
                    // enables both together, so only the enabled one can set the slot to "1".
                    newSettings[1] = "0";
                    if (chkHook.Checked && chkHook.Enabled)
                    {
                        newSettings[1] = "1";
                    }
                    if (chkHeadHook.Checked && chkHeadHook.Enabled)
                    {
                        newSettings[1] = "1";
                    }

                    if (chkRing.Checked)
                    {
                        newSettings[2] = "1";
                    }
                    else
                    {
                        newSettings[2] = "0";
                    }

                    // Index 0 of cbLocalVol maps to "0" and any later item to "1". The designer
                    // gives the box two items.
                    if (cbLocalVol.SelectedIndex > 0)
                    {
                        newSettings[3] = "1";
                    }
                    else
                    {
                        newSettings[3] = "0";
                    }

                    FunctionCode fn;

                    // Index 0 is the "None" entry that Load puts first in m_functions, so only a
                    // real choice is stored. The stored code is the entry's Value, plus the
                    // up-down number for entries with a Count. For example, SKey has Value 0x40000
                    // and Count 4, so nud1 at 3 stores "262147" (0x40003). An entry without a
                    // Count stores its Value alone.
                    if (cbF1.SelectedIndex > 0)
                    {
                        fn = (FunctionCode)cbF1.SelectedItem;
                        n = fn.Value;
                        if (fn.Count > 0)
                        {
                            n += System.Convert.ToInt32(nud1.Value);
                        }
                        newSettings[4] = n.ToString();
                    }
                    else
                    {
                        newSettings[4] = string.Empty;
                    }

                    // Same encoding as key 1, using cbF2 and nud2.
                    if (cbF2.SelectedIndex > 0)
                    {
                        fn = (FunctionCode)cbF2.SelectedItem;
                        n = fn.Value;
                        if (fn.Count > 0)
                        {
                            n += System.Convert.ToInt32(nud2.Value);
                        }
                        newSettings[5] = n.ToString();
                    }
                    else
                    {
                        newSettings[5] = string.Empty;
                    }

                    // Same encoding as key 1, using cbF3 and nud3.
                    if (cbF3.SelectedIndex > 0)
                    {
                        fn = (FunctionCode)cbF3.SelectedItem;
                        n = fn.Value;
                        if (fn.Count > 0)
                        {
                            n += System.Convert.ToInt32(nud3.Value);
                        }
                        newSettings[6] = n.ToString();
                    }
                    else
                    {
                        newSettings[6] = string.Empty;
                    }

                    // Same encoding as key 1, using cbF4 and nud4.
                    if (cbF4.SelectedIndex > 0)
                    {
                        fn = (FunctionCode)cbF4.SelectedItem;
                        n = fn.Value;
                        if (fn.Count > 0)
                        {
                            n += System.Convert.ToInt32(nud4.Value);
                        }
                        newSettings[7] = n.ToString();
                    }
                    else
                    {
                        newSettings[7] = string.Empty;
                    }

                    // The off-hook volume is stored only while its checkbox is on; "0" stands for
                    // off.
                    if (chkOffHookVol.Checked)
                    {
                        newSettings[8] = trackOffHookVol.Value.ToString();
                    }
                    else
                    {
                        newSettings[8] = "0";
                    }

                    if (chkAnalogHeadset.Checked)
                    {
                        newSettings[9] = "1";
                    }
                    else
                    {
                        newSettings[9] = "0";
                    }

                    if (chkPower.Checked)
                    {
                        newSettings[10] = "1";
                    }
                    else
                    {
                        newSettings[10] = "0";
                    }


                    // A stored array of a different length counts as changed. For example, a
                    // ten-entry array without the power flag always marks the form dirty, because
                    // eleven entries are written. Otherwise each position is compared.
                    if (m_settings.SpecialSettings == null || m_settings.SpecialSettings.Length != newSettings.Length)
                    {
                        m_dirty = true;
                    }
                    else
                    {
                        for (int i = 0; i < newSettings.Length; i++)
                        {
                            // The string != operator compares contents, so equal text at every
                            // position leaves m_dirty as it was.
                            if (m_settings.SpecialSettings[i] != newSettings[i])
                            {
                                m_dirty = true;
                            }
                        }
                    }
                    m_settings.SpecialSettings = newSettings;
                }
            }


            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Replaces the audio device list and reselects the stored device by exact, case-sensitive
        /// name. A name not in the list leaves nothing selected after the clear. A changed
        /// selection raises cbAudio_SelectedIndexChanged, which reloads the special device list.
        /// </summary>
        public void SetAudioList(string[] names)
        {
            cbAudio.Items.Clear();
            cbAudio.Items.AddRange(names);
            if ((m_settings != null) && !string.IsNullOrEmpty(m_settings.AudioDeviceName))
            {
                for (int i = 0; i < cbAudio.Items.Count; i++)
                {
                    if (m_settings.AudioDeviceName.Equals(cbAudio.Items[i]))
                    {
                        cbAudio.SelectedIndex = i;
                        break;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Returns the text shown in the audio combo box, which is empty when nothing is selected
        /// in the drop-down list.
        /// </summary>
        public string CurrentAudioDevice
        {
            get { return cbAudio.Text; }
        }

        #region IConfigForm Members

        /// <summary>
        /// Read by Load. When false, the assist and attend CTI choices are hidden, a checked one is
        /// moved to toolbar or window, and chkNotCtiOnly is hidden and checked. Set it before the
        /// form loads.
        /// </summary>
        public bool AllowCtiOnly
        {
            get
            {
                return m_allowCtiOnly;
            }
            set
            {
                m_allowCtiOnly = value;
            }
        }

        /// <summary>
        /// Read by Load, by the CurrentSettings setter and by Finish. On non-AJ phones it hides the
        /// toolbar and assist buttons. It also changes how a Basic license maps to radio buttons,
        /// and it is one of the conditions for remote call control.
        /// </summary>
        public bool AllowRemoteTapi
        {
            get
            {
                return m_allowTapi;
            }
            set
            {
                m_allowTapi = value;
            }
        }

        /// <summary>
        /// When false, Load hides the terminal-type group for non-AJ phones. Finish still writes
        /// the phone type from whichever terminal button is checked.
        /// </summary>
        public bool AllowTermType
        {
            get
            {
                return m_allowTermType;
            }
            set
            {
                m_allowTermType = value;
            }
        }

        /// <summary>
        /// Always reports false, and assigned values are discarded.
        /// </summary>
        public bool UseXmlPro
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Rebuilds cdSpecial from the given names, skipping null or empty entries, and enables it
        /// only when at least one name remains. Clearing leaves no selection, so the selection
        /// handler is called directly to disable pnlSpecial until a device is picked.
        /// </summary>
        public void SetSpecialAudioList(string[] list)
        {
            cdSpecial.Items.Clear();
            for (int i = 0; i < list.Length; i++)
            {
                if (!string.IsNullOrEmpty(list[i]))
                {
                    cdSpecial.Items.Add(list[i]);
                }
            }
            cdSpecial.Enabled = (cdSpecial.Items.Count > 0);
            cdSpecial_SelectedIndexChanged(cdSpecial, new EventArgs());
            return;
        }

        /// <summary>
        /// True once Finish has found any difference between the controls and the stored settings.
        /// </summary>
        public bool HasChanged
        {
            get { return m_dirty; }
        }

        /// <summary>
        /// The getter returns the working copy itself, so after an OK result the caller sees every
        /// value Finish wrote.
        /// </summary>
        public ElriNia.CygSettings CurrentSettings
        {
            get
            {
                return m_settings;
            }
            // Stores a clone of the value and pushes every setting into the controls. Load calls
            // this again as its last step, after the function-key list exists. A value assigned
            // before the form is shown is therefore applied twice, and the function-key combo
            // boxes are filled only by the second pass. Any exception is logged and stops the
            // filling at the failing control.
            set
            {
                m_settings = value.Clone();
                try
                {
                    bool phoneAJ = m_settings.PhoneType.StartsWith("AJ");

                    // Clearing the selection first lets the checks below tell whether any adapter
                    // matched.
                    cbNic.SelectedIndex = -1;
                    // With no saved adapter name, the first adapter is taken. It is then replaced
                    // by one whose MAC matches the saved LocalMAC ignoring case; for example,
                    // "001a2b3c4d5e" matches "001A2B3C4D5E".
                    if (string.IsNullOrEmpty(m_settings.LocalNIC))
                    {
                        if (m_nicList.Count > 0)
                        {
                            cbNic.SelectedIndex = 0;
                        }

                        if (!string.IsNullOrEmpty(m_settings.LocalMAC))
                        {
                            for (int i = 0; i < m_nicList.Count; i++)
                            {
                                if (string.Compare(m_nicList[i].MACAddress, m_settings.LocalMAC, true) == 0)
                                {
                                    cbNic.SelectedIndex = i;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < m_nicList.Count; i++)
                        {
                            if (string.Compare(m_nicList[i].Caption, m_settings.LocalNIC, true) == 0)
                            {
                                cbNic.SelectedIndex = i;
                                break;
                            }
                        }
                        // A saved adapter that is not present now is appended to both m_nicList
                        // and cbNic, keeping the two aligned. The earlier choice stays selected,
                        // and Finish reads back its saved IP and MAC.
                        if (cbNic.SelectedIndex < 0)
                        {
                            LogUtil.Log("Adding missing NIC to list {0}", m_settings.LocalNIC);
                            ElriNia.NicDescriptor newNic = new ElriNia.NicDescriptor();
                            newNic.Caption = m_settings.LocalNIC;
                            newNic.IPAddress = m_settings.LocalIP;
                            newNic.MACAddress = m_settings.LocalMAC;
                            m_nicList.Add(newNic);
                            cbNic.Items.Add(newNic.Caption);
                            cbNic.SelectedIndex = m_nicList.Count - 1;
                        }
                    }

                    // Numbers are shown with ToString, so Finish's TryParse reads them back
                    // unchanged unless the user edits them.
                    txtIP.Text = m_settings.ServerIP;
                    txtCtiPort.Text = m_settings.CtiPort.ToString();
                    txtSipPort.Text = m_settings.SipPort.ToString();
                    txtLicPort.Text = m_settings.LicensePort.ToString();
                    txtOMPort.Text = m_settings.OMPort.ToString();
                    txtOMUser.Text = m_settings.OMUser;
                    txtOMPass.Text = m_settings.OMPassword;
                    txtSvcIp.Text = m_settings.ServiceIP;
                    txtSvcPort.Text = m_settings.ServicePort.ToString();
                    txtSipRcvMin.Text = m_settings.LocalSipPortMin.ToString();
                    txtSipRcvMax.Text = m_settings.LocalSipPortMax.ToString();
                    txtRtpMin.Text = m_settings.LocalRtpPortMin.ToString();
                    txtRtpMax.Text = m_settings.LocalRtpPortMax.ToString();

                    chkShared.Checked = m_settings.EnableSvc;
                    // Manual mode's handler is also called directly, because setting Checked
                    // raises CheckedChanged only on a change, and the login fields must be
                    // disabled even when rbManual was already checked.
                    if (m_settings.SystemMode == 0)
                    {
                        rbPlugNPlay.Checked = true;
                    }
                    else if (m_settings.SystemMode == 1)
                    {
                        rbAuto.Checked = true;
                    }
                    else
                    {
                        rbManual.Checked = true;
                        rbManual_CheckedChanged(rbManual, new EventArgs());
                    }

                    // Setting rbCti raises its handler, which sets rbSip to the inverse. The
                    // explicit assignment after it gives the same result.
                    rbCti.Checked = m_settings.CtiMode;
                    rbSip.Checked = !m_settings.CtiMode;
                    chkSipOnly.Checked = m_settings.SipOnly;
                    // object.Equals matches only an equal string, and a null name selects nothing.
                    // A new selection raises cbAudio_SelectedIndexChanged, which fills cdSpecial.
                    for (int i = 0; i < cbAudio.Items.Count; i++)
                    {
                        if (object.Equals(m_settings.AudioDeviceName, cbAudio.Items[i]))
                        {
                            cbAudio.SelectedIndex = i;
                            break;
                        }
                    }
                    txtExt.Text = m_settings.CtiExtension;
                    txtSipExt.Text = m_settings.Extension;

                    txtUser.Text = m_settings.UserName;
                    txtPass.Text = m_settings.Password;
                    chkNat.Checked = m_settings.UseNat;
                    chkEncrypt.Checked = m_settings.SipEncrypt;

                    // The inverse of CtiOnly, matching Finish, which stores !chkNotCtiOnly.Checked
                    // for AJ phones.
                    chkNotCtiOnly.Checked = !m_settings.CtiOnly;

                    // Inverts Finish's license mapping. Superior gives rbAttendCti for CTI-only
                    // non-AJ phones, and rbWindow otherwise. Basic depends on CTI-only and remote
                    // TAPI; for example, Basic with CtiOnly on a non-AJ phone gives rbAttendCti
                    // when m_allowTapi is set, and rbAssistCti when it is not, matching Load
                    // hiding rbAssistCti and rbToolbar under remote TAPI. Any other license gives
                    // rbPhone, or rbToolbar for AJ phones.
                    if ((m_settings.License & LicenseMode.Superior) != 0)
                    {
                        if(m_settings.CtiOnly == true && !phoneAJ)
                        {
                            rbAttendCti.Checked = true;
                        }
                        else
                        {
                            rbWindow.Checked = true;
                        }
                    }
                    else if ((m_settings.License & LicenseMode.Basic) != 0)
                    {
                        if (m_settings.CtiOnly == true && !phoneAJ)
                        {
                            if (m_allowTapi)
                            {
                                rbAttendCti.Checked = true;
                            }
                            else
                            {
                                rbAssistCti.Checked = true;
                            }
                        }
                        else
                        {
                            if (m_allowTapi)
                            {
                                rbWindow.Checked = true;
                            }
                            else
                            {
                                rbToolbar.Checked = true;
                            }
                        }
                    }
                    else
                    {
                        if (phoneAJ)
                        {
                            rbToolbar.Checked = true;
                        }
                        else
                        {
                            rbPhone.Checked = true;
                        }
                    }

                    // Runs after the license buttons are set. Choosing assist or attend CTI
                    // disables chkEnhanced through its handler, and in that case Advanced is not
                    // shown.
                    if ((m_settings.License & LicenseMode.Advanced) != 0 && chkEnhanced.Enabled)
                    {
                        chkEnhanced.Checked = true;
                    }

                    // Voice mail is restored whether or not its box is enabled. Finish saves it
                    // only while the box is enabled.
                    if ((m_settings.License & LicenseMode.InMail) != 0)
                    {
                        chkVMail.Checked = true;
                    }

                    chkTrial.Checked = m_settings.TrialMode;
                    // The audio device is searched again with a case-sensitive match. Selecting it
                    // fills cdSpecial through the audio handler, and only after that can the saved
                    // special device name be found there. Both lookups are skipped when no audio
                    // device name is stored.
                    if (!string.IsNullOrEmpty(m_settings.AudioDeviceName))
                    {
                        for (int i = 0; i < cbAudio.Items.Count; i++)
                        {
                            if (m_settings.AudioDeviceName.Equals(cbAudio.Items[i]))
                            {
                                cbAudio.SelectedIndex = i;
                                break;
                            }
                        }
                        if (!string.IsNullOrEmpty(m_settings.SpecialAudioName))
                        {
                            for (int i = 0; i < cdSpecial.Items.Count; i++)
                            {
                                if (m_settings.SpecialAudioName.Equals(cdSpecial.Items[i]))
                                {
                                    cdSpecial.SelectedIndex = i;
                                    break;
                                }
                            }
                        }
                    }

                    // The track bar's enabled state is set directly as well, because the checkbox
                    // handler runs only when the checked state changes.
                    chkOffHookVol.Checked = m_settings.UseOffhookVolume;
                    trackOffHookVol.Enabled = chkOffHookVol.Checked;
                    // A RingVolume outside the track bar's 0 to 9 range makes TrackBar throw. The
                    // catch below logs it, and the later controls are left unfilled.
                    trackRingVol.Value = m_settings.RingVolume;

                    // Core audio is shown unless Config.ini turns it off. It can be turned on only
                    // when OSVersionInfo reports "Windows Vista" or "Windows 7"; for any other
                    // name the box is shown unchecked and disabled, so Finish stores false.
                    if(AllowCoreAudio())
                    {
                        chkCoreAudio.Visible = true;
                        if (OSVersionInfo.Name.Equals("Windows Vista") || OSVersionInfo.Name.Equals("Windows 7"))
                        {
                            chkCoreAudio.Checked = m_settings.UseCoreAudio;
                            chkCoreAudio.Enabled = true;
                        }
                        else
                        {
                            chkCoreAudio.Checked = false;
                            chkCoreAudio.Enabled = false;
                        }
                    }
                    else
                    {
                        chkCoreAudio.Checked = false;
                        chkCoreAudio.Visible = false;
                    }
              
                    // Arrays with fewer than ten entries are ignored, and the special controls
                    // keep their current state. Index 10, the power flag, is read only when
                    // present. A null SpecialSettings throws here, and the catch logs it.
                    if (m_settings.SpecialSettings.Length >= 10)
                    {
                        chkCradle.Checked = m_settings.SpecialSettings[0].Equals("1");

                        // Slot 1 is applied only to the hook box that is enabled for the selected
                        // device, mirroring Finish.
                        if (chkHook.Enabled)
                        {
                            chkHook.Checked = m_settings.SpecialSettings[1].Equals("1");
                        }
                        if (chkHeadHook.Enabled)
                        {
                            chkHeadHook.Checked = m_settings.SpecialSettings[1].Equals("1");
                        }
                        chkRing.Checked = m_settings.SpecialSettings[2].Equals("1");

                        if (m_settings.SpecialSettings[3].Equals("1"))
                        {
                            cbLocalVol.SelectedIndex = 1;
                        }
                        else
                        {
                            cbLocalVol.SelectedIndex = 0;
                        }

                        int val = 0;
                        FunctionCode fn;
                        // Restores key 1. For example, a stored "262147" is mapped by FindFunction
                        // to the SKey entry (Value 0x40000, Count 4), which is selected; because
                        // 262147 differs from 0x40000, the remainder 3 goes into nud1. A stored
                        // "0" finds the zero-valued entry without a Count, so nud1 is disabled. An
                        // empty slot clears the selection. Unparsable text or an unknown code
                        // leaves cbF1 as it was.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[4]))
                        {
                            if (int.TryParse(m_settings.SpecialSettings[4], out val))
                            {
                                fn = FindFunction(val);
                                if (fn != null)
                                {
                                    cbF1.SelectedItem = fn;
                                    if ((fn.Value != val) && (fn.Count > 0))
                                    {
                                        val -= fn.Value;
                                        // The maximum is raised when the stored offset exceeds it,
                                        // because NumericUpDown throws for a Value above Maximum.
                                        // For example, a DssKey code with offset 700 raises the
                                        // maximum from 600 to 700.
                                        if (val > nud1.Maximum)
                                        {
                                            nud1.Maximum = val;
                                        }
                                        nud1.Value = val;
                                    }
                                    else
                                    {
                                        nud1.Enabled = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            cbF1.SelectedIndex = -1;
                            nud1.Enabled = false;
                        }

                        // Same restore as key 1, into cbF2 and nud2.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[5]))
                        {
                            if (int.TryParse(m_settings.SpecialSettings[5], out val))
                            {
                                fn = FindFunction(val);
                                if (fn != null)
                                {
                                    cbF2.SelectedItem = fn;
                                    if ((fn.Value != val) && (fn.Count > 0))
                                    {
                                        val -= fn.Value;
                                        if (val > nud2.Maximum)
                                        {
                                            nud2.Maximum = val;
                                        }
                                        nud2.Value = val;
                                    }
                                    else
                                    {
                                        nud2.Enabled = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            cbF2.SelectedIndex = -1;
                            nud2.Enabled = false;
                        }

                        // Same restore as key 1, into cbF3 and nud3.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[6]))
                        {
                            if (int.TryParse(m_settings.SpecialSettings[6], out val))
                            {
                                fn = FindFunction(val);
                                if (fn != null)
                                {
                                    cbF3.SelectedItem = fn;
                                    if ((fn.Value != val) && (fn.Count > 0))
                                    {
                                        val -= fn.Value;
                                        if (val > nud3.Maximum)
                                        {
                                            nud3.Maximum = val;
                                        }
                                        nud3.Value = val;
                                    }
                                    else
                                    {
                                        nud3.Enabled = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            cbF3.SelectedIndex = -1;
                            nud3.Enabled = false;
                        }

                        // Same restore as key 1, into cbF4 and nud4.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[7]))
                        {
                            if (int.TryParse(m_settings.SpecialSettings[7], out val))
                            {
                                fn = FindFunction(val);
                                if (fn != null)
                                {
                                    cbF4.SelectedItem = fn;
                                    if ((fn.Value != val) && (fn.Count > 0))
                                    {
                                        val -= fn.Value;
                                        if (val > nud4.Maximum)
                                        {
                                            nud4.Maximum = val;
                                        }
                                        nud4.Value = val;
                                    }
                                    else
                                    {
                                        nud4.Enabled = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            cbF4.SelectedIndex = -1;
                            nud4.Enabled = false;
                        }

                        // The off-hook volume is clamped to the bar's range: "12" becomes the
                        // maximum 9 and "-3" becomes 0. Unparsable text leaves the bar unchanged.
                        if (int.TryParse(m_settings.SpecialSettings[8], out val))
                        {
                            if (val < 0)
                            {
                                val = 0;
                            }
                            else if (val > trackOffHookVol.Maximum)
                            {
                                val = trackOffHookVol.Maximum;
                            }
                            trackOffHookVol.Value = val;
                        }

                        // Index 9 is read whenever the array has at least ten entries.
                        chkAnalogHeadset.Checked = m_settings.SpecialSettings[9].Equals("1");
                        if(m_settings.SpecialSettings.Length > 10)
                        {
                            chkPower.Checked = m_settings.SpecialSettings[10].Equals("1");
                        }
                    }

                    // Filled even though Load hides chkMAC and txtMac.
                    txtMac.Text = m_settings.LocalMAC;
                }
                catch (Exception ex)
                {
                    LogUtil.Log("frmConfig.CurrentSettings Error {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Reads the CoreAudio flag from the Features section of Config.ini in the application's
        /// startup folder, with true passed as the default. A missing file or any read error also
        /// yields true.
        /// </summary>
        private bool AllowCoreAudio()
        {
            bool returnVal = true;
            try
            {
                string fileName = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(fileName))
                {
                    IniFile config = new IniFile(fileName);
                    returnVal = config.ReadBoolean("Features", "CoreAudio", true);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmConfig.AllowCoreAudio Error {0}", ex.Message);
            }

            return returnVal;
        }

        /// <summary>
        /// One entry of the function-key lists. Value is the code stored for the key. A positive
        /// Count marks an entry that takes a number from 1 to Count from the matching up-down,
        /// which is added to Value when saving. Desc is the text the combo boxes display through
        /// ToString.
        /// </summary>
        private class FunctionCode
        {
            public int Value;
            public int Count;
            public override string ToString()
            {
                return Desc;
            }

            public string Desc = string.Empty;
        }

        /// <summary>
        /// Filled in Load in display order, with "None" at index 0. All four key combo boxes hold
        /// these same objects, which is why SelectedItem can be set to an entry returned by
        /// FindFunction.
        /// </summary>
        private List<FunctionCode> m_functions = new List<FunctionCode>();

        /// <summary>
        /// Maps a stored code back to its entry by first reducing it to a base value. Values above
        /// 0x100000 become 0x100000, above 0x80000 become 0x80000, above 0x40000 become 0x40000,
        /// and below 250 become 0; anything else must match a Value exactly. For example, 0x100005
        /// reduces to 0x100000 and returns the DssKey entry, while 0x2000f returns the entry with
        /// that exact Value.
        /// </summary>
        private FunctionCode FindFunction(int val)
        {
            int newVal = val;
            if (newVal > 0x100000)
            {
                newVal = 0x100000;
            }
            else if (newVal > 0x80000)
            {
                newVal = 0x80000;
            }
            else if (newVal > 0x40000)
            {
                newVal = 0x40000;
            }
            else if (newVal < 250)
            {
                newVal = 0;
            }

            // Two entries share the value 0: a key entry without a Count and PKey with Count 24.
            // The code settles this by whether reduction happened. An exact 0 returns the first
            // zero entry, while 5 reduces to 0, skips the entry whose Count is 0, and returns
            // PKey. Nonzero bases return the first match.
            foreach (FunctionCode fn in m_functions)
            {
                if (fn.Value == newVal)
                {
                    if (newVal != 0)
                    {
                        return fn;
                    }

                    if (val != newVal)
                    {
                        if (fn.Count != 0)
                        {
                            return fn;
                        }
                    }
                    else
                    {
                        return fn;
                    }
                }
            }

            // No entry matched; callers then leave that key's combo box unchanged.
            return null;
        }
        #endregion

        internal void LoadNics()
        {
            ManagementClass mc;
            ManagementObjectCollection moc = null;
            LogUtil.Log("frmConfig.LoadNics");
            try
            {
                mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                moc = mc.GetInstances();
            }
            catch (Exception ex)
            {
                LogUtil.Log("Get Network Adapters Failure: " + ex.Message);
            }

            if (moc != null)
            {
                string Name;
                bool IPEnabled;
                foreach (ManagementObject mo in moc)
                {
                    try
                    {
                        IPEnabled = System.Convert.ToBoolean(mo["IPEnabled"]);
                        Name = string.Empty;
                        if (mo["Caption"] != null)
                        {
                            Name = System.Convert.ToString(mo["Caption"]);
                        }
                        if (IPEnabled)
                        {
                            string mac = System.Convert.ToString(mo["MacAddress"]);
                            if (!string.IsNullOrEmpty(mac))
                            {
                                // For example, "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E", the
                                // form the setter compares with LocalMAC while ignoring case.
                                if (mac.IndexOf(":") > 0)
                                {
                                    mac = mac.Replace(":", "");
                                }
                                mac = mac.Trim();

                                // Only the first address in the list is used.
                                string[] ipList = (string[])mo["IPAddress"];
                                if (ipList.Length > 0)
                                {
                                    string ipAddr = ipList[0];
                                    if (ipAddr.Equals("0.0.0.0"))
                                    {
                                        ipAddr = string.Empty;
                                    }
                                    if (!string.IsNullOrEmpty(ipAddr) && !string.IsNullOrEmpty(Name))
                                    {
                                        NicDescriptor nic = new NicDescriptor();
                                        nic.MACAddress = mac;
                                        nic.IPAddress = ipAddr;
                                        // Text up to and including the first ']' is dropped; for
                                        // example, "[00000007] Ethernet Adapter" becomes "Ethernet
                                        // Adapter". This trimmed text is the name saved in
                                        // LocalNIC and matched by the settings setter.
                                        if (Name.IndexOf(']') > 0)
                                        {
                                            Name = Name.Substring(Name.IndexOf(']') + 1);
                                        }
                                        Name = Name.Trim();
                                        nic.Caption = Name;

                                        LogUtil.Log("Load NIC {0}", Name);
                                        m_nicList.Add(nic);
                                        cbNic.Items.Add(Name);
                                    }
                                    else
                                    {
                                        LogUtil.Log("LoadNics:  Ignore NIC {0} with no valid IP Addresses", Name);
                                    }
                                }
                                else
                                {
                                    LogUtil.Log("LoadNics:  Ignore NIC {0} with no IP Addresses", Name);
                                }
                            }
                            else
                            {
                                LogUtil.Log("LoadNics:  Ignore NIC {0} with no MAC", Name);
                            }
                        }
                        else
                        {
                            LogUtil.Log("LoadNics:  Ignore disabled NIC {0}", Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("LoadNics Error: {0}", ex.Message);
                    }

                    // Once any adapter is listed, the first one is selected, so a NIC is chosen
                    // even before settings are applied.
                    if (cbNic.Items.Count > 0)
                    {
                        cbNic.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Back is enabled on every page but the first, and Next on every page but the last. The
        /// login group is then shrunk to end just below its lowest visible control, which depends
        /// on which checkboxes Load hid for the phone type.
        /// </summary>
        private void wizSetup_AfterSwitchPages(object sender, Wizard.AfterSwitchPagesEventArgs e)
        {
            wizSetup.BackEnabled = (e.NewIndex > 0);
            wizSetup.NextEnabled = (e.NewIndex < wizSetup.Pages.Count - 1);

            if (chkEncrypt.Visible)
            {
                gbLogin.Height = lblEncrypt.Bottom + 5;
            }
            else if (chkNat.Visible)
            {
                gbLogin.Height = chkNat.Bottom + 10;
            }
            else
            {
                gbLogin.Height = txtPass.Bottom + 10;
            }
        }

        /// <summary>
        /// Shows a modal exclamation box owned by the form, with both message and title looked up
        /// by key in Strings.
        /// </summary>
        private void ShowWarning(string messageKey, string titleKey)
        {
            MessageBox.Show(this, Strings.GetString(messageKey), Strings.GetString(titleKey), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Checks the page being left, indexed in the order the designer adds pages: 0 wpNetwork, 1
        /// wpPhone, 2 wpMode. Setting e.Cancel keeps the wizard on that page. A missing server IP
        /// stops at its first warning; every other failed check shows its own box, so several
        /// warnings can appear in a row.
        /// </summary>
        private void wizSetup_BeforeSwitchPages(object sender, Wizard.BeforeSwitchPagesEventArgs e)
        {
            WizardPage oldPage = wizSetup.Pages[e.OldIndex];
            int port;
            int min;
            int max;

            switch (e.OldIndex)
            {
                case 0:
                    // Only emptiness is checked; the address is not parsed, and spaces alone pass.
                    if (txtIP.Text.Length == 0)
                    {
                        ShowWarning("Setup_MsgBox2", "InvalidInfo");
                        e.Cancel = true;
                        return;
                    }

                    if (!int.TryParse(txtCtiPort.Text, out port))
                    {
                        ShowWarning("Setup_MsgBox3", "InvalidInfo");
                        e.Cancel = true;
                    }

                    if (!int.TryParse(txtSipPort.Text, out port))
                    {
                        ShowWarning("Setup_MsgBox3", "InvalidInfo");
                        e.Cancel = true;
                    }

                    if (!int.TryParse(txtLicPort.Text, out port))
                    {
                        ShowWarning("Setup_MsgBox3", "InvalidInfo");
                        e.Cancel = true;
                    }

                    // Each range needs both bounds numeric and the maximum not below the minimum;
                    // equal bounds such as 5060 to 5060 pass.
                    if (!int.TryParse(txtSipRcvMin.Text, out min) || !int.TryParse(txtSipRcvMax.Text, out max))
                    {
                        ShowWarning("Setup_MsgBox3", "InvalidInfo");
                        e.Cancel = true;
                    }
                    else if (max < min)
                    {
                        ShowWarning("MaxLessThanMin", "InvalidInfo");
                        e.Cancel = true;
                    }

                    if (!int.TryParse(txtRtpMin.Text, out min) || !int.TryParse(txtRtpMax.Text, out max))
                    {
                        ShowWarning("Setup_MsgBox3", "InvalidInfo");
                        e.Cancel = true;
                    }
                    else if (max < min)
                    {
                        ShowWarning("MaxLessThanMin", "InvalidInfo");
                        e.Cancel = true;
                    }
                    break;

                case 1:
                    // Automatic mode needs a user name. The deskset group is disabled for the
                    // phone license before the phone-type page appears.
                    if (rbAuto.Checked && txtUser.Text.Trim().Length == 0)
                    {
                        ShowWarning("Splash_MsgBox4", "MoreInfo");
                        e.Cancel = true;
                    }
                    gbDeskset.Enabled = !rbPhone.Checked;
                    break;

                case 2:
                    // A CTI deskset needs an extension.
                    if (rbCti.Checked && txtExt.Text.Trim().Length == 0)
                    {
                        ShowWarning("Splash_MsgBox1", "MoreInfo");
                        e.Cancel = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Plug-and-play disables the login fields, and leaving it enables them.
        /// </summary>
        private void rbPlugNPlay_CheckedChanged(object sender, EventArgs e)
        {
            txtUser.Enabled = !rbPlugNPlay.Checked;
            txtPass.Enabled = !rbPlugNPlay.Checked;
        }

        /// <summary>
        /// rbCti and rbSip sit in different group boxes, so WinForms does not make them exclusive;
        /// each handler sets the other to its inverse. The echo stops because the second assignment
        /// matches the current value and raises no further CheckedChanged. Audio settings and the
        /// SIP-only box are usable only in SIP mode.
        /// </summary>
        private void rbCti_CheckedChanged(object sender, EventArgs e)
        {
            rbSip.Checked = !rbCti.Checked;
            gbAudio.Enabled = rbSip.Checked;
            chkSipOnly.Enabled = rbSip.Checked;
        }

        /// <summary>
        /// Arranges the network and login pages, adapts captions and visible choices to the phone
        /// type and the Allow flags, and builds the function-key list and the four key combo boxes.
        /// It finally reapplies CurrentSettings so every control reflects m_settings. m_settings
        /// must already hold the caller's settings, and its PhoneType must not be null, because
        /// StartsWith is called on it.
        /// </summary>
        private void frmConfig_Load(object sender, EventArgs e)
        {
            int pad = 0;
            int width = 0;
            int top = 0;
            // Group boxes start at 30% of the form width, span 65%, and begin 1.5 caption heights
            // down. For example, a 700-pixel form with a 20-pixel caption gives left 210, width
            // 455 and top 30. Each following box starts 5 pixels below the previous one.
            pad = (int)(this.Width * 0.3);
            width = (int)(this.Width * 0.65);
            top = (int)(SystemInformation.CaptionHeight * 1.5);

            lblCygInfo.Top = top;
            lblCygInfo.Left = pad;
            lblCygInfo.Width = width;

            gbShared.Top = lblCygInfo.Bottom + 5;
            gbShared.Left = pad;
            gbShared.Width = width;

            lblNetIF.Top = gbShared.Bottom + 5;
            lblNetIF.Left = pad;
            lblNetIF.Width = width;

            gbAdvanced.Top = lblNetIF.Bottom + 5;
            gbAdvanced.Left = pad;
            gbAdvanced.Width = width;

            groupBox2.Top = top;
            groupBox2.Left = pad;

            gbLogin.Top = groupBox2.Bottom + 5;
            gbLogin.Left = pad;

            // Sets the client area to the form's outer width and its current client height.
            int height = this.ClientSize.Height;
            this.ClientSize = new Size(this.Width, height);

            // The panel starts enabled only if a special device is already selected.
            pnlSpecial.Enabled = (cdSpecial.SelectedIndex >= 0);

            FunctionCode fn;
            // is150 is false here, so phoneType becomes "_AJ" for AJ phones and "_A" otherwise.
            // The suffix chooses the localized key texts, such as "FKey4_A".
            bool is150 = false;
            bool phoneAJ = m_settings.PhoneType.StartsWith("AJ");
            string phoneType = "_A";
            if (phoneAJ)
            {
                phoneType = "_AJ";
            }
            else if (is150)
            {
                phoneType = "_B";
            }

            chkSipOnly.Visible = false;

            // For AJ phones the terminal-type, shared-service, NAT, enhanced, voice-mail and
            // assist/attend controls are hidden, and the texts with keys ending "_JP" are used.
            // chkNotCtiOnly is shown instead.
            if (phoneAJ)
            {
                gbTermType.Visible = false;
                gbTermType.Height = 0;
                rbPhone.Text = Strings.GetString("LicenseValue_JP");
                rbToolbar.Text = Strings.GetString("LicenseBasic_JP");
                rbWindow.Text = Strings.GetString("LicenseSuperior_JP");
                Text = Strings.GetString("WindowTitle_JP");

                gbShared.Visible = false;

                // Moves the lower boxes up into the space left by the hidden shared-service group.
                lblNetIF.Top = lblCygInfo.Bottom + 5;
                gbAdvanced.Top = lblNetIF.Bottom + 5;
                chkShared.Checked = false;
                chkNat.Visible = false;
                chkNat.Checked = false;
                chkEnhanced.Visible = false;
                // Checked while hidden; Finish adds Advanced only when chkEnhanced is also
                // enabled.
                chkEnhanced.Checked = true;
                lblEnhance.Visible = false;
                rbAssistCti.Visible = false;
                rbAttendCti.Visible = false;
                chkNotCtiOnly.Visible = true;
                chkVMail.Visible = false;

                // Applies the checkbox's current state, because its handler runs only on a change.
                chkNotCtiOnly_CheckedChanged(chkNotCtiOnly, new EventArgs());

                // rbPhone is hidden for AJ phones further down, so a phone license choice moves to
                // the toolbar button.
                if(rbPhone.Checked)
                {
                    rbToolbar.Checked = true;
                }
            }
            else
            {

                // Restores the terminal type from PhoneType: "B…" selects rbUX5000 and anything
                // else rbSV8100, the inverse of Finish writing "B-24" or "A-24".
                if (m_settings.PhoneType.StartsWith("B"))
                {
                    rbUX5000.Checked = true;
                }
                else
                {
                    rbSV8100.Checked = true;
                }
                if (!AllowTermType)
                {
                    gbTermType.Visible = false;
                    gbTermType.Height = 0;
                }

                chkNotCtiOnly.Visible = false;
                lblSipWarning.Visible = false;

                if (is150)
                {
                    rbPhone.Text = Strings.GetString("LicenseValue_B");
                    rbToolbar.Text = Strings.GetString("LicenseBasic_B");
                    rbWindow.Text = Strings.GetString("LicenseSuperior_B");
                    Text = Strings.GetString("WindowTitle_B");
                    chkNat.Visible = false;
                }
                else
                {
                    // With remote TAPI, the toolbar and assist buttons are hidden. rbAttendCti
                    // takes rbPhone's old position, read before rbPhone moves into the toolbar
                    // slot. A choice that pointed at a hidden button moves to its window
                    // counterpart.
                    if (m_allowTapi)
                    {
                        rbToolbar.Visible = false;
                        rbAttendCti.Top = rbPhone.Top;
                        rbPhone.Top = rbToolbar.Top;
                        rbAssistCti.Visible = false;
                        if (rbAssistCti.Checked)
                        {
                            rbAttendCti.Checked = true;
                        }
                        else if (rbToolbar.Checked)
                        {
                            rbWindow.Checked = true;
                        }
                    }
                    else
                    {
                        rbPhone.Text = Strings.GetString("LicenseValue_US");
                        rbToolbar.Text = Strings.GetString("LicenseBasic_US");
                        rbWindow.Text = Strings.GetString("LicenseSuperior_US");
                    }
                    Text = Strings.GetString("WindowTitle_US");
                    chkNat.Visible = false;
                }
            }
            // Without CTI-only permission, the assist and attend buttons are hidden and a checked
            // one is mapped to toolbar or window. chkNotCtiOnly is hidden and checked.
            if(!m_allowCtiOnly)
            {
                rbAssistCti.Visible = false;
                rbAttendCti.Visible = false;
                if (rbAssistCti.Checked)
                {
                    rbToolbar.Checked = true;
                }
                else if (rbAttendCti.Checked)
                {
                    rbWindow.Checked = true;
                }
                chkNotCtiOnly.Visible = false;
                chkNotCtiOnly.Checked = true;
            }
            wpNetwork.Description = Strings.Format(Strings.GetString("ConfigDesc"), Text);

            // The list starts with "None" at index 0 with Value -1. Finish treats index 0 as no
            // key and stores an empty string.
            fn = new FunctionCode();
            fn.Desc = Strings.GetString("None");
            fn.Value = -1;
            m_functions.Add(fn);

            if (!is150)
            {
                fn = new FunctionCode();
                fn.Desc = Strings.GetString(Strings.Format("FKey1{0}", phoneType));
                fn.Value = 0x2000c;
                m_functions.Add(fn);
            }
            if (is150)
            {
                fn = new FunctionCode();
                fn.Desc = Strings.GetString(Strings.Format("FKey3{0}", phoneType));
                fn.Value = 0x2000e;
                m_functions.Add(fn);
            }

            rbPhone.Visible = !phoneAJ;

            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("FKey4{0}", phoneType));
            fn.Value = 0x2000f;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("FKey5{0}", phoneType));
            fn.Value = 0x20010;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("FKey6{0}", phoneType));
            fn.Value = 0x20011;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("FKey7{0}", phoneType));
            fn.Value = 0xfa;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("FKey8{0}", phoneType));
            fn.Value = 0;
            m_functions.Add(fn);
            if (is150 || phoneAJ)
            {
                fn = new FunctionCode();
                fn.Desc = Strings.GetString(Strings.Format("FKey9{0}", phoneType));
                fn.Value = 0xfb;
                m_functions.Add(fn);
            }
            if (!phoneAJ)
            {
                fn = new FunctionCode();
                fn.Desc = Strings.GetString(Strings.Format("FKey10{0}", phoneType));
                fn.Value = 0x20012;
                m_functions.Add(fn);
            }
            if (is150)
            {
                fn = new FunctionCode();
                fn.Desc = Strings.GetString(Strings.Format("FKey12{0}", phoneType));
                fn.Value = 0x20017;
                m_functions.Add(fn);
            }
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("FKey13{0}", phoneType));
            fn.Value = 0x20018;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("FKey14{0}", phoneType));
            fn.Value = 0x20019;
            m_functions.Add(fn);

            if (phoneAJ)
            {
                fn = new FunctionCode();
                fn.Desc = Strings.GetString(Strings.Format("JKey1{0}", phoneType));
                fn.Value = 0x20065;
                m_functions.Add(fn);
            }
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("JKey2{0}", phoneType));
            fn.Value = 0x2005e;
            m_functions.Add(fn);
            if (phoneAJ)
            {
                fn = new FunctionCode();
                fn.Desc = Strings.GetString(Strings.Format("JKey3{0}", phoneType));
                fn.Value = 0x2005f;
                m_functions.Add(fn);
            }

            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("JKey4{0}", phoneType));
            fn.Value = 0x20060;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("JKey5{0}", phoneType));
            fn.Value = 0x20061;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("JKey6{0}", phoneType));
            fn.Value = 0x20062;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("JKey7{0}", phoneType));
            fn.Value = 0x20063;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString(Strings.Format("JKey8{0}", phoneType));
            fn.Value = 0x20064;
            m_functions.Add(fn);


            // The last three entries take a number: PKey (Value 0, 1 to 24), SKey (0x40000, 1 to
            // 4) and DssKey (0x100000, 1 to 600). FindFunction returns the first zero-valued entry
            // for an exact 0, so the countless zero entry added earlier must stay ahead of PKey.
            fn = new FunctionCode();
            fn.Desc = Strings.GetString("PKey");
            fn.Value = 0;
            fn.Count = 24;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString("SKey");
            fn.Value = 0x40000;
            fn.Count = 4;
            m_functions.Add(fn);
            fn = new FunctionCode();
            fn.Desc = Strings.GetString("DssKey");
            fn.Value = 0x100000;
            fn.Count = 600;
            m_functions.Add(fn);

            cbF1.Items.Clear();
            cbF2.Items.Clear();
            cbF3.Items.Clear();
            cbF4.Items.Clear();
            // The four combo boxes share the same FunctionCode objects, so an entry found by
            // FindFunction can be selected in any of them by reference.
            for (int i = 0; i < m_functions.Count; i++)
            {
                cbF1.Items.Add(m_functions[i]);
                cbF2.Items.Add(cbF1.Items[i]);
                cbF3.Items.Add(cbF1.Items[i]);
                cbF4.Items.Add(cbF1.Items[i]);
            }

            rbManual.CheckedChanged += new EventHandler(rbManual_CheckedChanged);

            chkMAC.Visible = false;
            txtMac.Visible = false;

            // Reapplies the settings now that the function list and the phone-type layout exist.
            // The setter clones m_settings into a fresh copy.
            CurrentSettings = this.m_settings;
        }

        private void rbPhone_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPhone.Checked)
            {
                rbCti.Checked = false;
                rbCti.Enabled = false;
                rbSip.Checked = true;
            }
            else
            {
                rbCti.Enabled = true;
            }
        }

        /// <summary>
        /// Adapts the special options to the selected device name, matched on its uppercase text.
        /// Names containing "UTR" get analog headset and the four function keys. Names containing
        /// "PHONE B/BU" get hook, ring and local volume. Any other name gets the headset hook, plus
        /// power when the name starts with "CS". With no selection, the whole panel is disabled.
        /// </summary>
        private void cdSpecial_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cdSpecial.SelectedIndex < 0)
            {
                pnlSpecial.Enabled = false;
            }
            else
            {
                pnlSpecial.Enabled = true;

                string selection = cdSpecial.Text.ToUpper();
                if (selection.Contains("UTR"))
                {
                    chkHeadHook.Enabled = false;
                    chkRing.Enabled = false;
                    chkHook.Enabled = false;
                    lblVol.Enabled = false;
                    cbLocalVol.Enabled = false;
                    chkAnalogHeadset.Enabled = true;
                    lblF1.Enabled = true;
                    lblF2.Enabled = true;
                    lblF3.Enabled = true;
                    lblF4.Enabled = true;
                    cbF1.Enabled = true;
                    cbF2.Enabled = true;
                    cbF3.Enabled = true;
                    cbF4.Enabled = true;
                    chkPower.Enabled = false;
                }
                else if (selection.Contains("PHONE B/BU"))
                {
                    chkHeadHook.Enabled = false;
                    chkRing.Enabled = true;
                    chkHook.Enabled = true;
                    lblVol.Enabled = true;
                    cbLocalVol.Enabled = true;
                    chkAnalogHeadset.Enabled = false;
                    lblF1.Enabled = false;
                    lblF2.Enabled = false;
                    lblF3.Enabled = false;
                    lblF4.Enabled = false;
                    cbF1.Enabled = false;
                    cbF2.Enabled = false;
                    cbF3.Enabled = false;
                    cbF4.Enabled = false;
                    chkPower.Enabled = false;
                }
                else
                {
                    chkHeadHook.Enabled = true;
                    chkRing.Enabled = false;
                    chkHook.Enabled = false;
                    lblVol.Enabled = false;
                    cbLocalVol.Enabled = false;
                    chkAnalogHeadset.Enabled = false;
                    lblF1.Enabled = false;
                    lblF2.Enabled = false;
                    lblF3.Enabled = false;
                    lblF4.Enabled = false;
                    cbF1.Enabled = false;
                    cbF2.Enabled = false;
                    cbF3.Enabled = false;
                    cbF4.Enabled = false;
                    chkPower.Enabled = selection.StartsWith("CS");
                }
                // Up-downs follow their combo boxes. The key handlers then run again, so each
                // up-down stays enabled only if its selected entry has a Count, with its range set
                // to that Count.
                nud1.Enabled = cbF1.Enabled;
                nud2.Enabled = cbF2.Enabled;
                nud3.Enabled = cbF3.Enabled;
                nud4.Enabled = cbF4.Enabled;
                if (cbF1.Enabled)
                {
                    cbF1_SelectedIndexChanged(cbF1, null);
                    cbF2_SelectedIndexChanged(cbF2, null);
                    cbF3_SelectedIndexChanged(cbF3, null);
                    cbF4_SelectedIndexChanged(cbF4, null);
                }
            }
        }

        /// <summary>
        /// Mirror of rbCti_CheckedChanged with the roles swapped.
        /// </summary>
        private void rbSip_CheckedChanged(object sender, EventArgs e)
        {
            rbCti.Checked = !rbSip.Checked;
            gbAudio.Enabled = rbSip.Checked;
            chkSipOnly.Enabled = rbSip.Checked;
        }

        /// <summary>
        /// The off-hook volume bar is usable only while its checkbox is on.
        /// </summary>
        private void chkOffHookVol_CheckedChanged(object sender, EventArgs e)
        {
            trackOffHookVol.Enabled = chkOffHookVol.Checked;
        }

        /// <summary>
        /// For an entry with a Count, the number is reset to 1 when it is 0 or above the Count, and
        /// only then is Maximum lowered to the Count, so Value never sits above the new Maximum.
        /// For example, moving from DssKey at 300 to SKey resets 300 to 1 and sets Maximum to 4.
        /// Entries without a Count disable the up-down.
        /// </summary>
        private void cbF1_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode fn = (FunctionCode)cbF1.SelectedItem;
            if (fn != null && fn.Count > 0)
            {
                if (nud1.Value > fn.Count || nud1.Value == 0)
                {
                    nud1.Value = 1;
                }
                nud1.Maximum = fn.Count;
                nud1.Enabled = cbF1.Enabled;
            }
            else
            {
                nud1.Enabled = false;
            }
        }

        /// <summary>
        /// Same as cbF1_SelectedIndexChanged, for cbF2 and nud2.
        /// </summary>
        private void cbF2_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode fn = (FunctionCode)cbF2.SelectedItem;
            if (fn != null && fn.Count > 0)
            {
                if (nud2.Value > fn.Count || nud2.Value == 0)
                {
                    nud2.Value = 1;
                }
                nud2.Maximum = fn.Count;
                nud2.Enabled = cbF2.Enabled;
            }
            else
            {
                nud2.Enabled = false;
            }
        }

        /// <summary>
        /// Same as cbF1_SelectedIndexChanged, for cbF3 and nud3.
        /// </summary>
        private void cbF3_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode fn = (FunctionCode)cbF3.SelectedItem;
            if (fn != null && fn.Count > 0)
            {
                if (nud3.Value > fn.Count || nud3.Value == 0)
                {
                    nud3.Value = 1;
                }
                nud3.Maximum = fn.Count;
                nud3.Enabled = cbF3.Enabled;
            }
            else
            {
                nud3.Enabled = false;
            }
        }

        /// <summary>
        /// Same as cbF1_SelectedIndexChanged, for cbF4 and nud4.
        /// </summary>
        private void cbF4_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode fn = (FunctionCode)cbF4.SelectedItem;
            if (fn != null && fn.Count > 0)
            {
                if (nud4.Value > fn.Count || nud4.Value == 0)
                {
                    nud4.Value = 1;
                }
                nud4.Maximum = fn.Count;
                nud4.Enabled = cbF4.Enabled;
            }
            else
            {
                nud4.Enabled = false;
            }
        }

        private void wpNetwork_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shared by rbAssistCti, rbAttendCti, rbPhone and rbWindow. Assist or attend CTI forces
        /// the CTI deskset, disables the softphone group, and clears and disables Enhanced. Other
        /// choices re-enable Enhanced and the softphone group, with the deskset off for the phone
        /// license. Checking rbToolbar unchecks whichever wired button was checked, which raises
        /// this handler too.
        /// </summary>
        private void rbAssistCti_CheckedChanged(object sender, EventArgs e)
        {
            if (rbAssistCti.Checked || rbAttendCti.Checked)
            {
                chkEnhanced.Enabled = false;
                chkEnhanced.Checked = false;
                rbCti.Checked = true;
                gbSoftphone.Enabled = false;
                gbDeskset.Enabled = true;
            }
            else
            {
                chkEnhanced.Enabled = true;
                gbSoftphone.Enabled = true;
                gbDeskset.Enabled = !rbPhone.Checked;
            }

        }

        /// <summary>
        /// Unchecked means CTI-only: the softphone group is disabled and CTI deskset mode is
        /// forced.
        /// </summary>
        private void chkNotCtiOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (chkNotCtiOnly.Checked)
            {
                gbSoftphone.Enabled = true;
            }
            else
            {
                gbSoftphone.Enabled = false;
                rbCti.Checked = true;
                rbSip.Checked = false;
            }
        }

        /// <summary>
        /// Widens a combo box's drop-down to fit its widest item text plus 2 pixels, and never
        /// narrows it. For example, a widest item measuring 180.6 pixels, 12 items with
        /// MaxDropDownItems 8, and a 17-pixel scroll bar give 180 + 17 + 2 = 199. Errors are logged
        /// and leave the width unchanged.
        /// </summary>
        private void cb_DropDown(object sender, EventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox)sender;

                int width = cb.DropDownWidth;
                System.Drawing.Graphics g = cb.CreateGraphics();
                Font font = cb.Font;
                //checks if a scrollbar will be displayed. 
                //If yes, then get its width to adjust the size of the drop down list. 
                int vertScrollBarWidth =
                    (cb.Items.Count > cb.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;

                int newWidth;
                foreach (object s in cb.Items)
                {
                    newWidth = (int)g.MeasureString(s.ToString(), font).Width + vertScrollBarWidth + 2; //adding padding
                    if (width < newWidth)
                    {
                        width = newWidth;
                    }
                }
                cb.DropDownWidth = width;
            }
            catch(Exception ex)
            {
                LogUtil.Log("frmConfig.cb_DropDown: " + ex.Message);
            }
        }
    }
}
