/*
 * Runs a ten-page setup wizard that connects the client to an SL1100 system, and edits a
 * CygSettings object with it. The constructor fills the adapter list and key table. The caller
 * then sets flags, CurrentSettings and the audio lists through IConfigForm. During page moves,
 * wizSetup_BeforeSwitchPages validates pages, pings the address, may read ports through XmlPro,
 * and skips pages that do not apply. wizSetup_Finish writes the controls back, sets m_dirty on any
 * change and closes with OK, after which the caller reads CurrentSettings and HasChanged.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;

using TorvoTix.Controls;
using System.Management;
using TorvoTix.CtiServer;
using TorvoTix.UdpEvent;
using Constants;
using ElriNia;
using System.Text;


#endregion

namespace TorvoTix.CtiClient
{
    /// <summary>
    /// The IConfigForm members are implemented explicitly, so the caller reaches CurrentSettings,
    /// HasChanged and the audio lists only through an IConfigForm reference. SetSpecialAudioList is
    /// also public on the class itself.
    /// </summary>
    public class frmSL1100_Config : Form, IConfigForm
    {
        /// <summary>
        /// One choosable handset key action. Value is the code saved for it. A Count above 0 means
        /// a numbered group of keys, chosen as 1..Count with a spinner and saved as Value plus that
        /// number. Desc is the text the combos show through ToString.
        /// </summary>
        class FunctionCode
        {
            public int Value;
            public int Count;
            public string Desc = string.Empty;

            public override string ToString()
            {
                return Desc;
            }
        }


        /// <summary>
        /// Values are page indexes into wizSetup.Pages and must stay in the order of the
        /// Pages.AddRange call in InitializeComponent: wpWelcome, wpNetwork1, wpNetwork2, wpXmlPro,
        /// wpNetwork3, wpNetwork4, wpPhone1, wpMode1, wpPhone2, wpMode2. The page switch handlers
        /// also use 7 and 9 as literals for DESKSET_EXTENSION and AUDIO_DEVICE.
        /// </summary>
        enum WIZARD_PAGE
        {
            /// <summary>
            /// Page 0, wpWelcome. It is seen only on first run; otherwise the form moves past it as
            /// soon as it loads.
            /// </summary>
            WELCOME,
            CHOOSE_NIC,
            CPU_ADDRESS,
            /// <summary>
            /// Page 3, wpXmlPro. It is reachable only when m_useXmlPro is set, because the address
            /// and port pages redirect around it.
            /// </summary>
            USE_XMLPRO,
            PORT_NUMBERS,
            O_AND_M,
            /// <summary>
            /// Page 6, wpPhone1, where window or attendant CTI is chosen. That choice decides
            /// whether the next page ends the wizard.
            /// </summary>
            DESKSET_OR_SOFTPHONE,
            /// <summary>
            /// Page 7, wpMode1. Its style switches between Finish and Welcome depending on the
            /// attendant choice.
            /// </summary>
            DESKSET_EXTENSION,
            SOFTPHONE_MODE,
            /// <summary>
            /// Page 9, wpMode2, the last page, which the designer styles Finish.
            /// </summary>
            AUDIO_DEVICE,
        }

        /// <summary>
        /// The parameterless form behaves as a rerun: the welcome page is skipped at load and Back
        /// is turned off on the first page shown.
        /// </summary>
        public frmSL1100_Config() : this(false) { }

        /// <summary>
        /// Create form to config SL1100
        /// </summary>
        /// <param name="firstRun">Style is slightly different when run form form in the installutil.exe process</param>
        public frmSL1100_Config(bool firstRun)
        {
            // Must run first, since it creates every control and page that the subscriptions and
            // loaders below use.
            this.InitializeComponent();

            // Read later by the Load handler and by AfterSwitchPages, and both run only once the
            // form is shown.
            _firstRun = firstRun;
 
            this.wizSetup.BeforeSwitchPages += new Wizard.BeforeSwitchPagesEventHandler(wizSetup_BeforeSwitchPages);
            this.wizSetup.AfterSwitchPages += new Wizard.AfterSwitchPagesEventHandler(wizSetup_AfterSwitchPages);
            this.wizSetup.Finish += new System.EventHandler(this.wizSetup_Finish);
            this.wizSetup.Cancel += new CancelEventHandler(this.wizSetup_Cancel);
            this.cbAudio.SelectedIndexChanged += new EventHandler(this.cbAudio_SelectedIndexChanged);

            // Adapters must be loaded before settings are applied, because the settings setter
            // matches the saved adapter against m_nicList.
            LoadNics();
            // The key combos are filled here, before any settings arrive, because the settings
            // setter selects entries out of them by reference.
            LoadFunctions();
        }

        /// <summary>
        /// True only for the installer run. It decides whether the welcome page is shown and
        /// whether Back can reach it.
        /// </summary>
        internal bool _firstRun;
        /// <summary>
        /// Created on the first XmlPro read and kept for any retry after a failure.
        /// </summary>
        internal XmlPro.XmlPro dbHandler;
        /// <summary>
        /// Set after one complete read and never cleared, so later visits to the installer page do
        /// not read again.
        /// </summary>
        internal bool xmlProSuccess;
        internal bool m_allowCtiOnly;
        /// <summary>
        /// Decides whether a Basic license checks a mode button in the settings setter, and whether
        /// Finish turns remote call control on.
        /// </summary>
        internal bool m_allowTapi;
        internal bool m_allowTermType;
        /// <summary>
        /// When false, the installer login page is skipped in both directions.
        /// </summary>
        internal bool m_useXmlPro;
        internal bool m_dirty;
        /// <summary>
        /// Parallel to cbNic.Items: entry n describes combo item n.
        /// </summary>
        private List<NicDescriptor> m_nicList = new List<NicDescriptor>();
        /// <summary>
        /// Starts as a default CygSettings, so Finish has values to compare with even when
        /// CurrentSettings is never assigned. The setter replaces it with the result of
        /// value.Clone(), not with the object passed in.
        /// </summary>
        private CygSettings m_settings = new CygSettings();
        /// <summary>
        /// The key table in combo order, with None at index 0.
        /// </summary>
        private List<FunctionCode> m_functions = new List<FunctionCode>();

        #region IConfigForm Members

        bool IConfigForm.AllowCtiOnly
        {
            get { return m_allowCtiOnly; }
            set { m_allowCtiOnly = value; }
        }

        /// <summary>
        /// Set this before assigning CurrentSettings, because the setter reads m_allowTapi when it
        /// picks the mode button for a Basic license.
        /// </summary>
        bool IConfigForm.AllowRemoteTapi
        {
            get { return m_allowTapi; }
            set { m_allowTapi = value; }
        }

        bool IConfigForm.AllowTermType
        {
            get { return m_allowTermType; }
            set { m_allowTermType = value; }
        }

        /// <summary>
        /// Read only during page moves, so it can be set any time before the address page is left.
        /// </summary>
        bool IConfigForm.UseXmlPro
        {
            get { return m_useXmlPro; }
            set { m_useXmlPro = value; }
        }


        string IConfigForm.CurrentAudioDevice
        {
            // For this drop-down list, Text is the selected device's name, or empty when nothing
            // is selected.
            get { return cbAudio.Text; }
        }

        CygSettings IConfigForm.CurrentSettings
        {
            get
            {
                // Returns the object that Finish edited, so after OK the caller reads the saved
                // values here.
                return m_settings;
            }
            set
            {
                // The controls load in a fixed order: adapter, address and ports, login mode,
                // audio device, license buttons, special device, then the key panel. Later steps
                // depend on state set by earlier ones, such as the Enabled flags that the special
                // device selection sets. Reordering these steps therefore changes what gets
                // loaded.
                m_settings = value.Clone();

                // Any exception stops loading at that point. Controls after it keep their previous
                // values, and the error is only logged.
                try
                {
                    // For phone types starting with AJ, the stored CTI flags never select the
                    // attendant button below.
                    bool allowTermType = m_settings.PhoneType.StartsWith("AJ");


                    // Cleared first, so the test after the caption search can tell whether any
                    // adapter matched.
                    cbNic.SelectedIndex = -1;
                    // With no saved adapter name, the adapter is matched by MAC, ignoring case.
                    // When no MAC matches, the first adapter stays selected.
                    if (String.IsNullOrEmpty(m_settings.LocalNIC))
                    {
                        if (m_nicList.Count > 0)
                            cbNic.SelectedIndex = 0;

                        if (!(String.IsNullOrEmpty(m_settings.LocalMAC)))
                        {
                            for (int n = 0; n < m_nicList.Count; n++)
                            {
                                if (String.Compare(m_nicList[n].MACAddress, m_settings.LocalMAC, true) == 0)
                                {
                                    cbNic.SelectedIndex = n;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int n = 0; n < m_nicList.Count; n++)
                        {
                            // Compared with the trimmed captions that LoadNics built. When two
                            // adapters share a caption, the first one listed wins.
                            if (String.Compare(m_nicList[n].Caption, m_settings.LocalNIC, true) == 0)
                            {
                                cbNic.SelectedIndex = n;
                                break;
                            }
                        }
                        // The saved adapter is not on this machine. A placeholder built from the
                        // saved IP and MAC is appended, so Finish keeps the stored adapter instead
                        // of taking the first one listed. It is added to both lists together to
                        // keep cbNic indexes aligned with m_nicList.
                        if (cbNic.SelectedIndex < 0)
                        {
                            LogUtil.Log("Adding missing NIC to list {0}", m_settings.LocalNIC);
                            NicDescriptor ni = new NicDescriptor();
                            ni.Caption = m_settings.LocalNIC;
                            ni.IPAddress = m_settings.LocalIP;
                            ni.MACAddress = m_settings.LocalMAC;
                            m_nicList.Add(ni);
                            cbNic.Items.Add(ni.Caption);
                            // The new entry is last in both lists, so Count - 1 is also its combo
                            // index.
                            cbNic.SelectedIndex = m_nicList.Count - 1;
                        }
                    }

                    #region CygInfo 
                    // With no saved address, the host name SL1100 is resolved and its first
                    // address is offered. A failed lookup is only logged and leaves the field
                    // empty for the user.
                    if (m_settings.ServerIP.Length == 0)
                    {
                        IPHostEntry hostEntry = null;
                        try
                        {
                            // Only the first address returned is offered, whatever its address
                            // family.
                            hostEntry = Dns.GetHostEntry("SL1100");
                        }
                        catch (Exception dnsEx)
                        {
                            LogUtil.Log("frmConfig.CurrentSettings Host lookup failed {0}", dnsEx.Message);
                        }
                        if (hostEntry != null && hostEntry.AddressList.Length > 0)
                        {
                            txtIP.Text = hostEntry.AddressList[0].ToString();
                        }
                    }
                    else
                    {
                        // The stored address is shown as it is; Finish trims it before saving.
                        txtIP.Text = m_settings.ServerIP;
                    }

                    txtCtiPort.Text = m_settings.CtiPort.ToString();
                    txtSipPort.Text = m_settings.SipPort.ToString();
                    txtLicPort.Text = m_settings.LicensePort.ToString();

                    // These values may later be overwritten and locked by a successful XmlPro
                    // read.
                    txtOMPort.Text = m_settings.OMPort.ToString();
                    txtOMUser.Text = m_settings.OMUser;
                    txtOMPass.Text = m_settings.OMPassword;
                    #endregion


                    #region Sys Setup
                    // SystemMode 0 selects plug-and-play, 1 auto, and any other value manual.
                    // Finish writes 2 for manual.
                    if (m_settings.SystemMode == 0)
                    {
                        rbPlugNPlay.Checked = true;
                    }
                    else if (m_settings.SystemMode == 1)
                    {
                        // Checking rbAuto unchecks whichever of the other two buttons was checked.
                        // That button's CheckedChanged handler then enables the login boxes,
                        // because rbAuto has no handler of its own.
                        rbAuto.Checked = true;
                    }
                    else
                    {
                        rbManual.Checked = true;
                        // Called directly because CheckedChanged does not fire when the button was
                        // already checked, and the login fields must still be disabled for manual
                        // mode.
                        rbManual_CheckedChanged(rbManual, new EventArgs());
                    }
                    #endregion

                    #region Audio Box
                    // object.Equals is used, so a null saved name matches no item and the
                    // selection stays as SetAudioList left it. A match raises
                    // SelectedIndexChanged, which reloads the special device list.
                    for (int n = 0; n < cbAudio.Items.Count; n++)
                    {
                        if (object.Equals(m_settings.AudioDeviceName, cbAudio.Items[n]))
                        {
                            cbAudio.SelectedIndex = n;
                            break;
                        }
                    }
                    #endregion

                    #region General Info
                    // The extension box shows CtiExtension. Finish writes the box back to both
                    // CtiExtension and Extension.
                    txtExt.Text = m_settings.CtiExtension;
                    txtUser.Text = m_settings.UserName;
                    txtPass.Text = m_settings.Password;

                    // License is tested as bit flags, Licensed first. With neither flag set, no
                    // mode button is checked here. In the AudioPort case a button is checked only
                    // when remote TAPI is allowed.
                    if ((((int)m_settings.License) & ((int)LicenseMode.Superior)) > 0 )
                    {
                        // Under Superior, attendant CTI follows CtiMode, and phone types starting
                        // with AJ always get the window button.
                        if (m_settings.CtiMode && !allowTermType)
                        {
                            rbAttendCti.Checked = true;
                        }
                        else
                        {
                            rbWindow.Checked = true;
                        }
                    }
                    else if ((((int)m_settings.License) & ((int)LicenseMode.Basic)) > 0 )
                    {
                        // Under Basic, CtiOnly decides instead, and nothing is checked unless
                        // m_allowTapi is set. Both buttons then keep their designer state, in
                        // which neither is checked, and Finish saves Basic with Toolbar mode.
                        if (m_settings.CtiOnly && !allowTermType)
                        {
                            if (m_allowTapi)
                            {
                                rbAttendCti.Checked = true;
                            }
                        }
                        else 
                        {
                            if (m_allowTapi)
                            {
                                rbWindow.Checked = true;
                            }
                        }
                    }

                    chkTrial.Checked = m_settings.TrialMode;
                    #endregion

                    #region Remote Audio Settings
                    if(!String.IsNullOrEmpty(m_settings.AudioDeviceName))
                    {
                        for (int n = 0; n < cbAudio.Items.Count; n++)
                        {
                            if (m_settings.AudioDeviceName.Equals(cbAudio.Items[n]))
                            {
                                cbAudio.SelectedIndex = n;
                                break;
                            }
                        }
                        // The special device is matched only after the audio device above. Each
                        // audio selection reloads the special list through
                        // cbAudio_SelectedIndexChanged and clears any special choice made before
                        // it.
                        if (!string.IsNullOrEmpty(m_settings.SpecialAudioName))
                        {
                            // The items are the ones loaded by the audio selection above.
                            // Selecting one runs cdSpecial_SelectedIndexChanged, which enables the
                            // panel and the controls that the key block below tests through
                            // Enabled.
                            for (int n = 0; n < this.cdSpecial.Items.Count; n++)
                            {
                                if (m_settings.SpecialAudioName.Equals(cdSpecial.Items[n]))
                                {
                                    cdSpecial.SelectedIndex = n;
                                    break;
                                }
                            }
                        }
                    }
                    #endregion

                    #region AJ-30 Settings
                    // The track bar runs from 0 to 9, and TrackBar throws for a value outside its
                    // range. That exception lands in the catch below and skips every later field.
                    trackRingVol.Value = m_settings.RingVolume;

                    // SpecialSettings[0] adapter,
                    // SpecialSettings[1] hook_status,
                    // SpecialSettings[2] ring_status
                    // SpecialSettings[3] handset_host

                    // SpecialSettings[4] -SParkey1, 
                    // SpecialSettings[5] -SParkey2, 
                    // SpecialSettings[6] -SParkey3, 
                    // SpecialSettings[7] -SParkey4

                    // SpecialSettings[8] -wait
                    // SpecialSettings[9] -Tap handset
                    if (m_settings.SpecialSettings.Length == 10)
                    {
                        // Settings arrays of any length other than ten are ignored here, and the
                        // panel keeps its designer defaults. Finish always writes ten entries.
                        chkCradle.Checked = m_settings.SpecialSettings[0].Equals("1");
                        // Both hook boxes share SpecialSettings[1]. cdSpecial_SelectedIndexChanged
                        // enables at most one of them, and the special device is selected earlier
                        // in this setter, so the Enabled test picks the same box that Finish will
                        // read back from.
                        if (chkHook.Enabled) chkHook.Checked = m_settings.SpecialSettings[1].Equals("1");
                        if (chkHeadHook.Enabled) chkHeadHook.Checked = m_settings.SpecialSettings[1].Equals("1");
                        // Ring status is loaded whether or not the selected device type enables
                        // its box.
                        chkRing.Checked = m_settings.SpecialSettings[2].Equals("1");

                        // A stored 1 selects the second local volume entry; any other text selects
                        // the first.
                        if (m_settings.SpecialSettings[3].Equals("1"))
                            cbLocalVol.SelectedIndex = 1;
                        else
                            cbLocalVol.SelectedIndex = 0;



                        // Reused for all four keys and for the wait value; each TryParse
                        // overwrites it.
                        int code = 0;
                        FunctionCode function;

                        
                        // An empty entry means no key. Text that does not parse, or a code that
                        // FindFunction cannot place, leaves the combo and spinner as they were.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[4]))
                        {
                            if (int.TryParse(m_settings.SpecialSettings[4], out code))
                            {
                                // Trace: a stored 262147 is 0x40003, which folds to 0x40000 and
                                // returns the SKey entry. The offset shown is then 262147 - 262144
                                // = 3.
                                function = FindFunction(code);
                                if (function != null)
                                {
                                    // Assigning SelectedItem raises cbF1_SelectedIndexChanged,
                                    // which resets the spinner to 1 and sets Maximum to the
                                    // entry's Count, so the stored offset must be written after
                                    // this line, not before. The match works by reference because
                                    // all four combos hold the same FunctionCode objects.
                                    cbF1.SelectedItem = function;
                                    // An offset is shown only for entries with a Count and a code
                                    // that differs from the base. A code equal to its base, or an
                                    // entry without a count, leaves the spinner disabled.
                                    if (function.Value != code && function.Count > 0)
                                    {
                                        // Turns the stored code into the spinner offset, for
                                        // example 1048600 - 1048576 = 24 for DssKey.
                                        code -= function.Value;
                                        // Maximum is raised first because NumericUpDown throws
                                        // when Value is set above Maximum. That exception would
                                        // reach the catch at the end of the setter and skip every
                                        // setting still to be loaded. A stored PKey code of 100,
                                        // for example, lifts the maximum from 24 to 100.
                                        if (code > this.nud1.Maximum)
                                            nud1.Maximum = code;

                                        nud1.Value = code;
                                    }
                                    else
                                    {
                                        // For a counted entry whose code equals its base, such as
                                        // 262144 for SKey, the combo handler may have just enabled
                                        // the spinner at 1. It is turned off here so that no
                                        // offset is shown.
                                        nud1.Enabled = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no stored key the combo is cleared, and Finish saves a cleared
                            // combo back as an empty entry.
                            cbF1.SelectedIndex = -1;
                            nud1.Enabled = false;
                        }


                        // Same decoding as the first key, for SpecialSettings[5], cbF2 and nud2.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[5]))
                        {
                            if (int.TryParse(m_settings.SpecialSettings[5], out code))
                            {
                                function = FindFunction(code);
                                if (function != null)
                                {
                                    cbF2.SelectedItem = function;
                                    if (function.Value != code && function.Count > 0)
                                    {
                                        code -= function.Value;
                                        if (code > this.nud2.Maximum)
                                            nud2.Maximum = code;

                                        // As with the first key, a raised Maximum can exceed the
                                        // entry's Count until the next combo change sets it back.
                                        nud2.Value = code;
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


                        // Same decoding as the first key, for SpecialSettings[6], cbF3 and nud3.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[6]))
                        {
                            if (int.TryParse(m_settings.SpecialSettings[6], out code))
                            {
                                function = FindFunction(code);
                                if (function != null)
                                {
                                    cbF3.SelectedItem = function;
                                    if (function.Value != code && function.Count > 0)
                                    {
                                        code -= function.Value;
                                        if (code > this.nud3.Maximum)
                                            nud3.Maximum = code;

                                        nud3.Value = code;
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


                        // Same decoding as the first key, for SpecialSettings[7], cbF4 and nud4.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[7]))
                        {
                            if (int.TryParse(m_settings.SpecialSettings[7], out code))
                            {
                                function = FindFunction(code);
                                if (function != null)
                                {
                                    cbF4.SelectedItem = function;
                                    if (function.Value != code && function.Count > 0)
                                    {
                                        code -= function.Value;
                                        if (code > this.nud4.Maximum)
                                            nud4.Maximum = code;

                                        nud4.Value = code;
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

                        if (int.TryParse(m_settings.SpecialSettings[8], out code))
                        {
                            if (code < 0)
                                code = 0;
                        }

                        // Only the exact text 1 checks the box; any other value leaves it
                        // unchecked.
                        chkAnalogHeadset.Checked = m_settings.SpecialSettings[9].Equals("1");
                    }
                    #endregion

                }
                catch (Exception ex)
                {
                    LogUtil.Log("frmConfig.CurrentSettings Error {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Did dialog settings change
        /// </summary>
        bool IConfigForm.HasChanged
        {
            // Only wizSetup_Finish sets this flag, and nothing in this form resets it. Cancel
            // leaves it as it was.
            get { return m_dirty; }
        }


        /// <summary>
        /// Called to set the Audio device combobox selection
        /// </summary>
        /// <param name="names"></param>
        void IConfigForm.SetAudioList(string[] names)
        {
            // The match below uses m_settings. Called after CurrentSettings, this reselects the
            // stored device; called before it, it uses the default settings' name.
            cbAudio.Items.Clear();
            cbAudio.Items.AddRange(names);
            if (m_settings != null && !string.IsNullOrEmpty(m_settings.AudioDeviceName))
            {
                for (int i = 0; i < cbAudio.Items.Count; i++)
                {
                    if (m_settings.AudioDeviceName.Equals(cbAudio.Items[i]))
                    {
                        // Selecting raises SelectedIndexChanged, so the special device list is
                        // reloaded for the chosen device. The first match wins, and with no match
                        // nothing is selected.
                        cbAudio.SelectedIndex = i;
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Same behavior as the public SetSpecialAudioList.
        /// </summary>
        void IConfigForm.SetSpecialAudioList(string[] list)
        {
            cdSpecial.Items.Clear();
            for (int i = 0; i < list.Length; i++)
            {
                if (!string.IsNullOrEmpty(list[i]))
                    cdSpecial.Items.Add(list[i]);
            }

            cdSpecial.Enabled = cdSpecial.Items.Count > 0;
            cdSpecial_SelectedIndexChanged(cdSpecial, new EventArgs()); 
        }


        #endregion

        /// <summary>
        /// Copies the wizard fields into m_settings and sets m_dirty when a stored value actually
        /// changes. Text fields are trimmed before comparing. A port box whose text does not parse
        /// leaves the stored port unchanged, with no message.
        /// </summary>
        private void wizSetup_Finish(object sender, System.EventArgs e)
        {
            // Guards the comparisons below, which all read m_settings.
            if (m_settings == null)
                m_settings = new CygSettings();

            string str;
            int port;
            bool allowTermType =  m_settings.PhoneType.StartsWith("AJ");
            
            // Only phone types starting with AJ are kept. The same flag also keeps CtiOnly
            // unchanged in window mode below.
            if (!allowTermType)
                m_settings.PhoneType = "A-24";

            // With no audio device selected, the stored device name is kept.
            if (cbAudio.SelectedItem != null)
            {
                str = cbAudio.SelectedItem.ToString();
                if (!str.Equals(m_settings.AudioDeviceName))
                {
                    m_dirty = true;
                    m_settings.AudioDeviceName = str;
                }
            }

            // CtiMode follows the attendant button directly, independent of the license block
            // further down.
            if (rbAttendCti.Checked != m_settings.CtiMode)
            {
                m_settings.CtiMode = rbAttendCti.Checked;
                m_dirty = true;
            }


            if (int.TryParse(txtCtiPort.Text.Trim(), out port))
            {
                if (port != m_settings.CtiPort)
                {
                    m_dirty = true;
                    m_settings.CtiPort = port;
                }
            }

            str = txtExt.Text.Trim();
            // The same extension text is stored in both CtiExtension and Extension.
            if (!str.Equals(m_settings.CtiExtension))
            {
                m_dirty = true;
                m_settings.CtiExtension = str;
            }

            if (!str.Equals(m_settings.Extension))
            {
                m_dirty = true;
                m_settings.Extension = str;
            }

            // The combo index doubles as the m_nicList index. This holds because LoadNics and the
            // settings setter always add to both lists together.
            if (cbNic.SelectedIndex >= 0)
            {
                // The IP is compared exactly, so it is saved again whenever the adapter's address
                // has changed since the last run.
                str = m_nicList[cbNic.SelectedIndex].IPAddress;
                if (!str.Equals(m_settings.LocalIP))
                {
                    m_dirty = true;
                    m_settings.LocalIP = str;
                }

                str = m_nicList[cbNic.SelectedIndex].Caption;
                // The adapter caption is compared ignoring case, as in the settings setter. When
                // it changes, the MAC is always taken from the new adapter. The two branches
                // differ only in the log text.
                if (String.Compare(str, m_settings.LocalNIC, true) != 0)
                {
                    m_dirty = true;
                    m_settings.LocalNIC = str;
                    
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
                // Without a selection, LocalIP, LocalNIC and LocalMAC keep their stored values.
                LogUtil.Log("Config:  No NIC selected");
            }

            // Leading and trailing spaces are removed from the password before it is compared and
            // saved.
            str = txtPass.Text.Trim();
            if (!str.Equals(m_settings.Password))
            {
                m_dirty = true;
                m_settings.Password = str;
            }

            //
            // CYG SETTINGS
            //
            str = txtIP.Text.Trim();
            // The ping check on the address page used the same trimmed text.
            if (!str.Equals(m_settings.ServerIP))
            {
                m_dirty = true;
                m_settings.ServerIP = str;
            }

            if (int.TryParse(txtSipPort.Text.Trim(), out port))
            {
                if (port != m_settings.SipPort)
                {
                    m_dirty = true;
                    m_settings.SipPort = port;
                }
            }

            if (int.TryParse(txtLicPort.Text.Trim(), out port))
            {
                if (port != m_settings.LicensePort)
                {
                    m_dirty = true;
                    m_settings.LicensePort = port;
                }
            }

          

            // The old mode is kept, so a single comparison after the three-way choice can set the
            // flag.
            int sysMode = m_settings.SystemMode;

            // With none of the three buttons checked, manual (2) is stored.
            if (rbPlugNPlay.Checked)
                m_settings.SystemMode = 0;
            else if (rbAuto.Checked)
                m_settings.SystemMode = 1;
            else
                m_settings.SystemMode = 2;

            if (m_settings.SystemMode != sysMode)
                m_dirty = true;


            str = txtUser.Text.Trim();
            if (!str.Equals(m_settings.UserName))
            {
                m_dirty = true;
                m_settings.UserName = str;
            }

            str = txtOMUser.Text.Trim();
            if (!str.Equals(m_settings.OMUser))
            {
                m_dirty = true;
                m_settings.OMUser = str;
            }

            str = txtOMPass.Text.Trim();
            if (!str.Equals(m_settings.OMPassword))
            {
                m_dirty = true;
                m_settings.OMPassword = str;
            }

            if (int.TryParse(txtOMPort.Text.Trim(), out port))
            {
                if (port != m_settings.OMPort)
                {
                    m_dirty = true;
                    m_settings.OMPort = port;
                }
            }

            // Snapshot of the three values the mode block may change, so one comparison afterwards
            // covers all of them.
            LicenseMode license = m_settings.License;
            GuiMode gMode = m_settings.WindowMode;
            bool ctiOnly = m_settings.CtiOnly;

            // Window gives Licensed and ClassicUsa, and clears CtiOnly except for AJ phone types.
            // Attendant CTI gives Licensed and ClassicUsa with CtiOnly. Neither gives AudioPort.
            // The settings setter reads these back through the License flags.
            if (rbWindow.Checked)
            {
                // The window button saves Superior with Window mode.
                m_settings.License = LicenseMode.Superior;
                m_settings.WindowMode = GuiMode.Window;
                if (!allowTermType) m_settings.CtiOnly = false;
            }
            else if (rbAttendCti.Checked)
            {
                // Attendant CTI also saves Superior with Window mode. Only CtiOnly and the earlier
                // CtiMode tell it apart from the window choice.
                m_settings.License = LicenseMode.Superior;
                m_settings.WindowMode = GuiMode.Window;
                m_settings.CtiOnly = true;
            }
            else
            {
                // Reached when neither mode button is checked, which the settings setter can leave
                // for a Basic license without m_allowTapi. Basic with Toolbar mode is then saved.
                m_settings.License = LicenseMode.Basic;
                m_settings.WindowMode = GuiMode.Toolbar;
                m_settings.CtiOnly = true;
            }

            // Remote call control follows m_allowTapi only when the service is enabled, CtiOnly is
            // set and a service address exists. Otherwise it is turned off.
            if (m_settings.EnableSvc && m_settings.CtiOnly && !string.IsNullOrEmpty(m_settings.ServiceIP))
            {
                m_settings.UseRemoteCallControl = m_allowTapi;
            }
            else
            {
                m_settings.UseRemoteCallControl = false;
            }

            if (license != m_settings.License || gMode != m_settings.WindowMode || ctiOnly != m_settings.CtiOnly)
            {
                m_dirty = true;
            }

            #region Options
            if (m_settings.TrialMode != chkTrial.Checked)
            {
                m_dirty = true;
                m_settings.TrialMode = chkTrial.Checked;
            }
            #endregion

            // A manual MAC overrides the adapter's MAC and always marks the settings changed, even
            // when the text is the same.
            if (chkMAC.Checked)
            {
                m_settings.LocalMAC = txtMac.Text;
                m_dirty = true;
            }


            // The track bar value, 0 to 9, is saved as RingVolume.
            if (m_settings.RingVolume != trackRingVol.Value)
            {
                m_dirty = true;
                m_settings.RingVolume = trackRingVol.Value;
            }

            // With the special device list disabled, a saved special device name is cleared. With
            // it enabled, the name is compared ignoring case.
            if (cdSpecial.Enabled)
            {
                // The old name is kept so the code can decide afterwards whether the saved name
                // changed.
                str = m_settings.SpecialAudioName;
                // Only a selected item is saved; otherwise the special device name is cleared.
                if (!string.IsNullOrEmpty(cdSpecial.Text) && cdSpecial.SelectedIndex >= 0)
                    m_settings.SpecialAudioName = cdSpecial.Text;
                else
                    m_settings.SpecialAudioName = string.Empty;

                // Because case is ignored, a change in letter case alone does not set m_dirty,
                // although the new text is still stored.
                if (string.Compare(str, m_settings.SpecialAudioName, true) != 0)
                    m_dirty = true;


                // The key settings are rebuilt only while pnlSpecial is enabled, which needs a
                // special device selected. Otherwise the stored SpecialSettings are kept
                // unchanged.
                if (m_settings != null && pnlSpecial.Enabled)
                {
                    // A new array is built each time and every entry is filled below, so no value
                    // from the stored array carries over.
                    string[] specials = new string[10];

                    #region Extended Special Settings 2
                    // SpecialSettings[0] adapter,
                    // SpecialSettings[1] hook_status,
                    // SpecialSettings[2] ring_status
                    // SpecialSettings[3] handset_host

                    // SpecialSettings[4] -SParkey1, 
                    // SpecialSettings[5] -SParkey2, 
                    // SpecialSettings[6] -SParkey3, 
                    // SpecialSettings[7] -SParkey4

                    // SpecialSettings[8] -wait
                    // SpecialSettings[9] -Tap handset
                    if (chkCradle.Checked)
                        specials[0] = "1";
                    else
                        specials[0] = "0";

                    // Index 1 is 1 when whichever hook box is enabled is checked. At most one of
                    // them is enabled at a time.
                    specials[1] = "0";
                    if (chkHook.Checked && chkHook.Enabled)
                        specials[1] = "1";

                    if (chkHeadHook.Checked && chkHeadHook.Enabled)
                        specials[1] = "1";

                    if (chkRing.Checked)
                        specials[2] = "1";
                    else
                        specials[2] = "0";

                    // Any selection past the first local volume entry saves 1. This matches the
                    // setter, which selects the second entry for a stored 1.
                    if (cbLocalVol.SelectedIndex > 0)
                        specials[3] = "1";
                    else
                        specials[3] = "0";


                    FunctionCode function;

                    // A key is saved as its entry's Value plus the spinner offset when the entry
                    // has a Count, else as the Value alone. Examples: DssKey with spinner 3 gives
                    // 0x100000 + 3 = 1048579, and PKey with 5 gives 5. Index 0 is the None entry,
                    // so None or no selection is saved as an empty string, which the settings
                    // setter reads back as no key. Every offset the spinners allow stays inside
                    // its fold range in FindFunction (PKey up to 24 is under 250, SKey up to 4 is
                    // under 0x80000), so the saved number decodes back to the same entry.
                    if (cbF1.SelectedIndex > 0)
                    {
                        function = (FunctionCode)cbF1.SelectedItem;
                        // port serves here as a scratch integer for the key code.
                        port = function.Value;
                        if (function.Count > 0)
                            port = port + Convert.ToInt32(nud1.Value);

                        specials[4] = port.ToString();
                    }
                    else
                        specials[4] = string.Empty;


                    // Same rule for the second key, saved at index 5.
                    if (cbF2.SelectedIndex > 0)
                    {
                        function = (FunctionCode)cbF2.SelectedItem;
                        port = function.Value;
                        if (function.Count > 0)
                            port = port + Convert.ToInt32(nud2.Value);

                        specials[5] = port.ToString();
                    }
                    else
                        specials[5] = string.Empty;


                    // Same rule for the third key, saved at index 6.
                    if (cbF3.SelectedIndex > 0)
                    {
                        function = (FunctionCode)cbF3.SelectedItem;
                        port = function.Value;
                        if (function.Count > 0)
                            port = port + Convert.ToInt32(nud3.Value);

                        specials[6] = port.ToString();
                    }
                    else
                        specials[6] = string.Empty;


                    // Same rule for the fourth key, saved at index 7.
                    if (cbF4.SelectedIndex > 0)
                    {
                        function = (FunctionCode)cbF4.SelectedItem;
                        port = function.Value;
                        if (function.Count > 0)
                            port = port + Convert.ToInt32(nud4.Value);

                        specials[7] = port.ToString();
                    }
                    else
                        specials[7] = string.Empty;
                    
                    
                    // Index 8 is always saved as 0.
                    specials[8] = "0";


                    // Saved as 1 or 0 whether or not the device type enables the box.
                    if (chkAnalogHeadset.Checked)
                        specials[9] = "1";
                    else
                        specials[9] = "0";
                    #endregion

                    // Entries are compared one by one with string value equality. A missing array,
                    // or one of any other length, counts as changed.
                    if (m_settings.SpecialSettings == null || m_settings.SpecialSettings.Length != specials.Length)
                    {
                        m_dirty = true;
                    }
                    else
                    {
                        for (int n = 0; n < specials.Length; n++)
                        {
                            if (m_settings.SpecialSettings[n] != specials[n])
                                m_dirty = true;
                        }
                    }

                    // The new array replaces the stored one even when nothing changed.
                    m_settings.SpecialSettings = specials;
                }
            }
            else if (!string.IsNullOrEmpty(m_settings.SpecialAudioName))
            {
                // In this branch the stored SpecialSettings entries are left untouched; only the
                // name is cleared.
                m_dirty = true;
                m_settings.SpecialAudioName = string.Empty;
            }

            // Setting DialogResult before closing lets ShowDialog return OK to the caller, which
            // then reads CurrentSettings and HasChanged.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void wizSetup_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Nothing is copied into m_settings here, so CurrentSettings still returns the values
            // the setter loaded.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }



        /// <summary>
        /// Every audio selection reloads the special device list. This clears any special selection
        /// and disables the key panel until a special device is chosen again.
        /// </summary>
        private void cbAudio_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbAudio.SelectedIndex >= 0)
            {
                // The call takes no argument, so the same special list is offered whichever audio
                // device is picked. The reload only resets the special selection.
                SetSpecialAudioList(CtiManager.GetSpecialAudioDeviceNames());
            }
            else
            {
                // Only the special list is turned off; pnlSpecial keeps its last state.
                cdSpecial.Enabled = false;
            }
        }

        internal void LoadNics()
        {
            ManagementClass objManClass;
            ManagementObjectCollection objCol = null;

            LogUtil.Log("frmConfig.LoadNics");

            try
            {
                objManClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
                objCol = objManClass.GetInstances();
            }
            catch (Exception ex)
            {
                LogUtil.Log("Get Network Adapters Failure: " + ex.Message);
            }

            if (objCol != null)
            {
                string caption;

                foreach (ManagementObject adapter in objCol)
                {
                    // Each adapter has its own try, so one bad entry is logged and skipped without
                    // ending the loop. A null IPAddress array, for example, throws on the Length
                    // test below and lands here.
                    try
                    {
                        // A missing IPEnabled value converts to false, so that adapter is skipped
                        // as disabled.
                        bool ipEnabled = Convert.ToBoolean(adapter["IPEnabled"]);
                        caption = string.Empty;
                        if (adapter["Caption"] != null)
                            caption = Convert.ToString(adapter["Caption"]);

                        if (ipEnabled)
                        {
                            // A missing MAC converts to an empty string, and the adapter is
                            // skipped.
                            string mac = Convert.ToString(adapter["MacAddress"]);
                            if (!string.IsNullOrEmpty(mac))
                            {
                                // The MAC is kept without separators, so 00:1A:2B:3C:4D:5E becomes
                                // 001A2B3C4D5E. It is later compared ignoring case.
                                if (mac.IndexOf(":") > 0)
                                    mac = mac.Replace(":", "");

                                mac = mac.Trim();


                                string[] ipArr = (string[])adapter["IPAddress"];
                                if (ipArr.Length > 0)
                                {
                                    // Only the first address in the array is kept for the adapter.
                                    string ip = ipArr[0];

                                    if (ip.Equals("0.0.0.0"))
                                        ip = string.Empty;

                                    if (!string.IsNullOrEmpty(ip) && !string.IsNullOrEmpty(caption))
                                    {
                                        NicDescriptor nic = new NicDescriptor();
                                        nic.MACAddress = mac;
                                        nic.IPAddress = ip;

                                        // Drops a bracketed prefix, so "[00000007] Some Adapter"
                                        // becomes "Some Adapter". The saved LocalNIC is matched
                                        // against this trimmed text, so changing the trimming
                                        // breaks matching for names already saved.
                                        if (caption.IndexOf(']') > 0)
                                            caption = caption.Substring(caption.IndexOf(']') + 1);

                                        caption = caption.Trim();

                                        nic.Caption = caption;

                                        LogUtil.Log("Load NIC {0}", caption);

                                        m_nicList.Add(nic);
                                        cbNic.Items.Add(caption);
                                    }
                                    else
                                    {
                                        LogUtil.Log("LoadNics:  Ignore NIC {0} with no valid IP Addresses", caption);
                                    }
                                }
                                else
                                {
                                    LogUtil.Log("LoadNics:  Ignore NIC {0} with no IP Addresses", caption);
                                }
                            }
                            else
                            {
                                LogUtil.Log("LoadNics:  Ignore NIC {0} with no MAC", caption);
                            }
                        }
                        else
                        {
                            LogUtil.Log("LoadNics:  Ignore disabled NIC {0}", caption);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("LoadNics Error: {0}", ex.Message);
                    }

                    // After each adapter, the first entry is selected again whenever the list is
                    // not empty. The settings setter later picks the saved adapter.
                    if (cbNic.Items.Count > 0)
                        cbNic.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Runs before every page move and is keyed on the page being left. It can veto the move
        /// through e.Cancel, redirect it through e.NewIndex to skip pages that do not apply, and
        /// run the checks for the address, the XmlPro read, the ports and the required extension or
        /// user name. A redirected index does not pass through this handler again, so the target
        /// page's own checks do not run for that move.
        /// </summary>
        private void wizSetup_BeforeSwitchPages(object sender, Wizard.BeforeSwitchPagesEventArgs e)
        {
            WizardPage page = wizSetup.Pages[e.OldIndex];

            switch ((WIZARD_PAGE)e.OldIndex)
            {
                case WIZARD_PAGE.WELCOME:
                    // With only one adapter, the adapter page is skipped in both directions.
                    // Forward from here goes straight to the address page, and Back from the
                    // address page returns here.
                    if (m_nicList.Count == 1)
                    {
                        e.NewIndex = (int)WIZARD_PAGE.CPU_ADDRESS;
                    }
                    break;
                case WIZARD_PAGE.CHOOSE_NIC:
                    // Same redirect as from the welcome page, in either direction, for any visit
                    // to this page while only one adapter is listed.
                    if (m_nicList.Count == 1)
                    {
                        e.NewIndex = (int)WIZARD_PAGE.CPU_ADDRESS;
                    }
                    break;
                case WIZARD_PAGE.CPU_ADDRESS:
                    // Going Back to a skipped adapter page returns to the welcome page without the
                    // address check. Any other move, including Back when several adapters are
                    // listed, must pass the check below.
                    if ((e.NewIndex == (int)WIZARD_PAGE.CHOOSE_NIC && m_nicList.Count == 1) )
                    {
                        e.NewIndex = (int)WIZARD_PAGE.WELCOME;
                        break;
                    }


                    bool failed = false;

                    // Only the trimmed text is checked and pinged; the XmlPro read later uses the
                    // box text as typed.
                    string hostname = txtIP.Text.Trim();
                    if (hostname.Length == 0)
                    {
                        MessageBox.Show(this, Strings.GetString("Setup_MsgBox2"), Strings.GetString("InvalidInfo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Cancel = true;
                    }
                    else
                    {
                        // Ping.Send throws for a name it cannot resolve. Both that and a
                        // non-success reply count as failure, show the red label and keep the
                        // wizard on this page.
                        Ping pingSender = new Ping();

                        PingReply reply = null;
                        try
                        {
                            // Send blocks the UI thread until a reply arrives or its timeout
                            // passes, so an unreachable address holds the wizard for that long.
                            reply = pingSender.Send(hostname);
                        }
                        catch (Exception er)
                        {
                            LogUtil.Log("frmSL1100_Config:  Ping Error: {0}", er.Message);
                            failed = true;
                        }

                        if (reply != null)
                        {
                            if (reply.Status == IPStatus.Success)
                            {
                                LogUtil.Log("Ping succeeded to {0}", txtIP.Text);
                                failed = false;
                            }
                            else
                            {
                                failed = true;
                                LogUtil.Log("Ping to {0} Failed: {1}", txtIP.Text, reply.Status);
                            }
                        }

                        if (failed)
                        {
                            lblVerifyIpAddress.Visible = true;
                            e.Cancel = true;
                        }
                        else
                        {
                            // A good ping hides any red label left from an earlier failure.
                            lblVerifyIpAddress.Visible = false;
                        }
                    }
                    // The installer login page is skipped in both directions when m_useXmlPro is
                    // off. The PORT_NUMBERS case below does the same for Back.
                    if (e.NewIndex == (int)WIZARD_PAGE.USE_XMLPRO && !m_useXmlPro)
                    {
                        e.NewIndex = (int)WIZARD_PAGE.PORT_NUMBERS;
                    }
                    break;
                case WIZARD_PAGE.USE_XMLPRO:
                    // Reads from the phone system only when moving forward with both installer
                    // fields filled in. Leaving either field blank skips the read and lets the
                    // ports be typed by hand. After one successful read, xmlProSuccess stops
                    // further reads, so returning to this page does not refresh the values.
                    if (e.NewIndex > (int)WIZARD_PAGE.USE_XMLPRO && !string.IsNullOrEmpty(txtInstallerName.Text) && !string.IsNullOrEmpty(txtInstallerPassword.Text))
                    {
                        if (!xmlProSuccess)
                        {
                            try
                            {
                                this.Cursor = Cursors.WaitCursor;
                            
                                // Created once and reused, so a retry after a failed read keeps
                                // the same handler.
                                if (this.dbHandler == null)
                                    this.dbHandler = new XmlPro.XmlPro();

                                // Uses the address currently in the address box, which the
                                // previous page has just pinged.
                                this.dbHandler.Address = this.txtIP.Text;
                                this.dbHandler.Password = txtInstallerPassword.Text;
                                this.dbHandler.Username = txtInstallerName.Text;

                                string cti = string.Empty;
                                string sip = string.Empty;
                                string lic = string.Empty;
                                string oam = string.Empty;
                                string modeStr = string.Empty;
                                string omUser = string.Empty;
                                string omPass = string.Empty;
                                bool success;

                                #region Read
                                // Each read runs only if the one before it succeeded, so success
                                // is true after this region only when all five port and mode reads
                                // returned data.
                                success = this.dbHandler.Read("1020", "8", "0", "0");
                                if (success)
                                {
                                    // Each value is taken from ResponseData right after its own
                                    // Read, before the next Read is issued.
                                    cti = dbHandler.ResponseData;
                                    success = this.dbHandler.Read("1046", "0", "0", "5");
                                    if (success)
                                    {
                                        sip = dbHandler.ResponseData;

                                        success = this.dbHandler.Read("1047", "0", "0", "0");
                                        if (success)
                                        {
                                            lic = dbHandler.ResponseData;

                                            success = this.dbHandler.Read("1020", "10", "0", "0"); //Read the OAM_S port number
                                            if (success)
                                            {
                                                oam = dbHandler.ResponseData;

                                                success = this.dbHandler.Read("1046", "0", "0", "0"); //Read the system operation mode
                                                if (success)
                                                {
                                                    modeStr = dbHandler.ResponseData;

                                                    // Scans entries 1 to 7 for one whose item 2 reads as
                                                    // 5, and takes its items 0 and 1 as the maintenance
                                                    // login. This scan never changes success, so the
                                                    // ports are still applied when no entry matches or
                                                    // one of these reads fails.
                                                    int sysMode = -1;
                                                    // Scans entries 1 through 7; entry 8 and later are
                                                    // never read.
                                                    for (int i = 1; i < 8; i++)
                                                    {

                                                        // An entry whose item cannot be read or parsed is
                                                        // passed over. TryParse then leaves sysMode at 0,
                                                        // which never equals 5.
                                                        if (this.dbHandler.Read("9002", i.ToString(), "0", "2") && int.TryParse(dbHandler.ResponseData, out sysMode))
                                                        {
                                                            if (sysMode == 5)
                                                            {
                                                                // A failed read of the user or password ends the
                                                                // scan and leaves both maintenance fields as they
                                                                // were.
                                                                if (!this.dbHandler.Read("9002", i.ToString(), "0", "0"))
                                                                    break;

                                                                omUser = dbHandler.ResponseData;

                                                                if (!this.dbHandler.Read("9002", i.ToString(), "0", "1"))
                                                                    break;

                                                                omPass = dbHandler.ResponseData;


                                                                txtOMPass.Text = omPass;
                                                                // The boxes are disabled rather than made read-only.
                                                                // A disabled box still holds its text, so Finish
                                                                // saves the login read here.
                                                                txtOMPass.Enabled = false;
                                                                txtOMUser.Text = omUser;
                                                                txtOMUser.Enabled = false;
                                                                break;
                                                            }

                                                        }
                                                    }


                                                }

                                            }

                                        }

                                    }

                                }
                                #endregion

                                // Values read from the system are locked: the port boxes become
                                // read-only, so Finish saves what was read.
                                if (success)
                                {
                                    // The read text goes into the box as it is. The port page
                                    // check then requires it to parse as an int.
                                    txtCtiPort.Text = cti;
                                    txtCtiPort.ReadOnly = true;
                                    txtSipPort.Text = sip;
                                    txtSipPort.ReadOnly = true;
                                    txtLicPort.Text = lic;
                                    txtLicPort.ReadOnly = true;

                                    txtOMPort.Text = oam;
                                    txtOMPort.ReadOnly = true;
                                    
                                    int mode = -1;
                                    // Mode 0 selects plug-and-play, 1 auto, and anything else
                                    // manual, matching the SystemMode mapping in Finish. The mode
                                    // group is disabled only when the text parses, so unparseable
                                    // text leaves the buttons as they were and still editable.
                                    if (int.TryParse(modeStr, out mode))
                                    {
                                        switch (mode)
                                        {
                                            // -1 is also the starting value, so a read value of -1
                                            // changes nothing and the mode group stays editable.
                                            case -1:
                                                break;
                                            case 0:
                                                rbPlugNPlay.Checked = true;
                                                gbMode.Enabled = false;
                                                break;
                                            case 1:
                                                rbAuto.Checked = true;
                                                gbMode.Enabled = false;
                                                break;
                                            default:
                                                rbManual.Checked = true;
                                                gbMode.Enabled = false;
                                                break;
                                        }

                                    }

                                    // Set only when every port read succeeded, whether or not a
                                    // maintenance login was found.
                                    xmlProSuccess = true;
                                }
                                else
                                {
                                    // A failed read applies none of the values read so far, clears
                                    // the installer credentials, and keeps the wizard on this page
                                    // with the red label shown.
                                    LogUtil.Log("XmlPro failure: " + dbHandler.LastError);
                                    lblUseXmlPro.Visible = true;
                                    txtInstallerName.Clear();
                                    txtInstallerPassword.Clear();
                                    e.Cancel = true;
                                }

                          
                            }
                            catch (Exception ex)
                            {
                                LogUtil.Log("XmlPro failure: " + ex.Message);
                                lblUseXmlPro.Visible = true;
                                txtInstallerName.Clear();
                                txtInstallerPassword.Clear();
                                e.Cancel = true;
                            }

                            // Restored outside the try, so the wait cursor is cleared after both
                            // success and exception.
                            this.Cursor = Cursors.Default;
                        }
                    }
                    break;
                case WIZARD_PAGE.PORT_NUMBERS:
                    // Each port must be non-empty and parse as an int, and only the first bad one
                    // is reported. The maintenance port page has no check of its own.
                    if (txtCtiPort.Text.Length == 0)
                    { 
                        MessageBox.Show(this, Strings.GetString("Setup_MsgBox3"), Strings.GetString("InvalidInfo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Cancel = true;
                        break;
                    }
                    else
                    {
                        int port;
                        if (!int.TryParse(txtCtiPort.Text, out port))
                        {
                            MessageBox.Show(this, Strings.GetString("Setup_MsgBox3"), Strings.GetString("InvalidInfo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Cancel = true;
                            break;
                        }
                    }

                    if (txtSipPort.Text.Length == 0)
                    {
                        MessageBox.Show(this, Strings.GetString("Setup_MsgBox3"), Strings.GetString("InvalidInfo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Cancel = true;
                        break;
                    }
                    else
                    {
                        int port;
                        if (!int.TryParse(txtSipPort.Text, out port))
                        {
                            MessageBox.Show(this, Strings.GetString("Setup_MsgBox3"), Strings.GetString("InvalidInfo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Cancel = true;
                            break;
                        }
                    }

                    if (txtLicPort.Text.Length == 0)
                    {
                        MessageBox.Show(this, Strings.GetString("Setup_MsgBox3"), Strings.GetString("InvalidInfo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Cancel = true;
                        break;
                    }
                    else
                    {
                        int port;
                        if (!int.TryParse(txtLicPort.Text, out port))
                        {
                            MessageBox.Show(this, Strings.GetString("Setup_MsgBox3"), Strings.GetString("InvalidInfo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Cancel = true;
                            break;
                        }
                    }
                    // Reached only when all three ports pass, and hides the red port label.
                    lblVerifyPortNumbers.Visible = false;

                    // With m_useXmlPro off, Back from here returns to the address page, whose ping
                    // check runs again before the user can move forward.
                    if (e.NewIndex == (int)WIZARD_PAGE.USE_XMLPRO && !m_useXmlPro)
                    {
                        e.NewIndex = (int)WIZARD_PAGE.CPU_ADDRESS;
                    }

                    break;
                case WIZARD_PAGE.O_AND_M:
                    break;
                case WIZARD_PAGE.DESKSET_OR_SOFTPHONE:
                    // Attendant CTI ends the wizard at the extension page: its style becomes
                    // Finish and Next is disabled. Otherwise the page is set back to a normal
                    // page, so Next leads on to the softphone pages. The literal 7 is
                    // DESKSET_EXTENSION.
                    if (e.NewIndex == (int)WIZARD_PAGE.DESKSET_EXTENSION)
                    {
                        if (rbAttendCti.Checked)
                        {
                            // Assigning Style to a page already inside the wizard runs
                            // UpdateButtons at once, so Finish is enabled for that page before it
                            // is shown.
                            wizSetup.Pages[7].Style = WizardPageStyle.Finish;
                            wizSetup.NextEnabled = false;
                        }
                        else
                        {
                            // Welcome style restores the normal buttons and also makes the page
                            // draw the wizard's welcome image.
                            wizSetup.Pages[7].Style = WizardPageStyle.Welcome;
                            // Needed because an earlier attendant choice may have turned Next off,
                            // and that flag applies to every page.
                            wizSetup.NextEnabled = true;
                        }
                    }
                    break;
                case WIZARD_PAGE.DESKSET_EXTENSION:
                    // The extension is required only for attendant CTI, and only when moving
                    // forward.
                    if (rbAttendCti.Checked && e.NewIndex > (int)WIZARD_PAGE.DESKSET_EXTENSION && txtExt.Text.Trim().Length == 0)
                    {
                        MessageBox.Show(this, Strings.GetString("Splash_MsgBox1"), Strings.GetString("MoreInfo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Cancel = true;
                    }
                    break;
                case WIZARD_PAGE.SOFTPHONE_MODE:
                    // Forward to the audio page (9) requires a user name in auto mode. Any other
                    // move, including Back, goes to the extension page (7).
                    if (e.NewIndex == 9)
                    {
                        // Manual and plug-and-play need no user name at this point.
                        if (rbAuto.Checked && txtUser.Text.Trim().Length == 0)
                        {
                            MessageBox.Show(this, Strings.GetString("Splash_MsgBox4"), Strings.GetString("MoreInfo"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        e.NewIndex = 7;
                    }
                    break;
                case WIZARD_PAGE.AUDIO_DEVICE:
                    break;
            }
        }

        /// <summary>
        /// Runs after a page is shown, keyed on the new page, and sets Back, Next and focus for it.
        /// BackEnabled and NextEnabled apply to the whole wizard, so a case that leaves one alone
        /// keeps the value from the page before.
        /// </summary>
        private void wizSetup_AfterSwitchPages(object sender, Wizard.AfterSwitchPagesEventArgs e)
        {
            switch ((WIZARD_PAGE)e.NewIndex)
            {
                case WIZARD_PAGE.WELCOME:
                    // The welcome page is first, so Back has nowhere to go.
                    wizSetup.BackEnabled = false;
                    wizSetup.NextEnabled = true;
                    break;
                case WIZARD_PAGE.CHOOSE_NIC:
                    // Back is offered here only on first run, because otherwise the welcome page
                    // was skipped at load.
                    wizSetup.BackEnabled = _firstRun;
                    wizSetup.NextEnabled = true;
                    break;
                case WIZARD_PAGE.CPU_ADDRESS:
                    // With one adapter, Back from here leads to the welcome page, so it follows
                    // the same first-run rule as the adapter page.
                    if (m_nicList.Count == 1)
                    {
                        wizSetup.BackEnabled = _firstRun;
                    }
                    else
                    {
                        wizSetup.BackEnabled = true;
                    }
                    // Focus lands in the address box so the user can type at once.
                    this.txtIP.Focus();
                    break;
                case WIZARD_PAGE.PORT_NUMBERS:
                    wizSetup.BackEnabled = true;
                    this.txtCtiPort.Focus();
                    break;
                case WIZARD_PAGE.O_AND_M:
                    wizSetup.BackEnabled = true;
                    this.txtOMPort.Focus();
                    break;
                case WIZARD_PAGE.DESKSET_OR_SOFTPHONE:
                    wizSetup.BackEnabled = true;
                    break;
                case WIZARD_PAGE.DESKSET_EXTENSION:
                    wizSetup.BackEnabled = true;
                    // Repeats the Finish check from the page move, which keeps Next off when the
                    // extension page ends the wizard.
                    if (wizSetup.Pages[(int)WIZARD_PAGE.DESKSET_EXTENSION].Style == WizardPageStyle.Finish)
                        wizSetup.NextEnabled = false;
                    this.txtExt.Focus();
                    break;
                case WIZARD_PAGE.SOFTPHONE_MODE:
                    wizSetup.BackEnabled = true;
                    break;
                case WIZARD_PAGE.AUDIO_DEVICE:
                    wizSetup.BackEnabled = true;
                    break;
                case WIZARD_PAGE.USE_XMLPRO:
                    // Clears the red label from an earlier failed read on each visit.
                    this.lblUseXmlPro.Visible = false;
                    this.txtInstallerName.Focus();
                    wizSetup.BackEnabled = true;
                    break;
            }

            // Repaints the form so the new page, including any welcome image, appears at once.
            this.Refresh();
        }

        /// <summary>
        /// Empty names are dropped, and the list is disabled when nothing is left. The selection
        /// handler is called directly because clearing the items leaves no selection, and the panel
        /// state must follow that.
        /// </summary>
        public void SetSpecialAudioList(string[] list)
        {
            cdSpecial.Items.Clear();
            for (int i = 0; i < list.Length; i++)
            {
                if (!string.IsNullOrEmpty(list[i]))
                    cdSpecial.Items.Add(list[i]);
            }

            cdSpecial.Enabled = cdSpecial.Items.Count > 0;
            cdSpecial_SelectedIndexChanged(cdSpecial, new EventArgs()); 
        }

        /// <summary>
        /// Enables the device-specific options from the upper-cased special device name. Names
        /// containing UTR get the four key mappings and the analog headset. Names containing PHONE
        /// B/BU get hook, ring and handset volume. All others get only the headset hook. UTR is
        /// tested first, so a name containing both takes the UTR set. With no selection, the whole
        /// panel is disabled.
        /// </summary>
        private void cdSpecial_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the list, as SetSpecialAudioList does before reloading, leaves no selection
            // and so disables the whole panel.
            if (cdSpecial.SelectedIndex < 0)
            {
                pnlSpecial.Enabled = false;
                return;
            }

            pnlSpecial.Enabled = true;
            // Upper-casing makes the name tests ignore case, so a lower-case utr in the name still
            // matches.
            string text = cdSpecial.Text.ToUpper();

            if (text.Contains("UTR"))
            {
                chkHeadHook.Enabled = false;
                chkRing.Enabled = false;
                chkHook.Enabled = false;
                lblVol.Enabled = false;
                cbLocalVol.Enabled = false;
                // chkCradle is never touched here, so it stays usable for every device type while
                // the panel is enabled.
                chkAnalogHeadset.Enabled = true;
                lblF1.Enabled = true;
                lblF2.Enabled = true;
                lblF3.Enabled = true;
                lblF4.Enabled = true;
                cbF1.Enabled = true;
                cbF2.Enabled = true;
                cbF3.Enabled = true;
                cbF4.Enabled = true;
            }
            else if(text.Contains("PHONE B/BU"))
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
            }

            // Spinners first follow their combos. The combo handlers then turn off any spinner
            // whose selected entry has no Count, since these lines alone would enable it.
            nud1.Enabled = cbF1.Enabled;
            nud2.Enabled = cbF2.Enabled;
            nud3.Enabled = cbF3.Enabled;
            nud4.Enabled = cbF4.Enabled;

            // All four combos are enabled together, so cbF1 stands for all of them. The handlers
            // receive null event arguments, which they never read.
            if (cbF1.Enabled)
            {
                cbF1_SelectedIndexChanged(cbF1, null);
                cbF2_SelectedIndexChanged(cbF2, null);
                cbF3_SelectedIndexChanged(cbF3, null);
                cbF4_SelectedIndexChanged(cbF4, null);
            }
        }

        /// <summary>
        /// Keeps the spinner within 1..Count of the selected entry. The value is reset to 1 before
        /// Maximum is lowered, because NumericUpDown would otherwise clamp it to the new Maximum:
        /// moving from DssKey at 600 to SKey gives 1, not 4. Enabled follows the combo, so a
        /// disabled combo never enables its spinner.
        /// </summary>
        private void cbF1_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode selected = (FunctionCode)cbF1.SelectedItem;
            if (selected != null)
            {
                if (selected.Count > 0)
                {
                    // The value is brought back to 1 when it lies above the new Count or is 0. For
                    // example, a spinner at 30 becomes 1 when the combo moves to PKey, whose Count
                    // is 24.
                    if (nud1.Value > (decimal)selected.Count || nud1.Value == 0)
                        nud1.Value = 1;

                    nud1.Maximum = (decimal)selected.Count;
                    nud1.Enabled = cbF1.Enabled;
                }
                else
                {
                    nud1.Enabled = false;
                }
            }
            else
            {
                // No selection, as after clearing the combo, always turns the spinner off.
                nud1.Enabled = false;
            }
        }

        /// <summary>
        /// Same rules as cbF1_SelectedIndexChanged, for cbF2 and nud2.
        /// </summary>
        private void cbF2_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode selected = (FunctionCode)cbF2.SelectedItem;
            if (selected != null)
            {
                if (selected.Count > 0)
                {
                    if (nud2.Value > (decimal)selected.Count || nud2.Value == 0)
                        nud2.Value = 1;

                    nud2.Maximum = (decimal)selected.Count;
                    nud2.Enabled = cbF2.Enabled;
                }
                else
                {
                    nud2.Enabled = false;
                }
            }
            else
            {
                nud2.Enabled = false;
            }
        }

        /// <summary>
        /// Same rules as cbF1_SelectedIndexChanged, for cbF3 and nud3.
        /// </summary>
        private void cbF3_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode selected = (FunctionCode)cbF3.SelectedItem;
            if (selected != null)
            {
                if (selected.Count > 0)
                {
                    if (nud3.Value > (decimal)selected.Count || nud3.Value == 0)
                        nud3.Value = 1;

                    nud3.Maximum = (decimal)selected.Count;
                    nud3.Enabled = cbF3.Enabled;
                }
                else
                {
                    nud3.Enabled = false;
                }
            }
            else
            {
                nud3.Enabled = false;
            }
        }

        /// <summary>
        /// Same rules as cbF1_SelectedIndexChanged, for cbF4 and nud4.
        /// </summary>
        private void cbF4_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode selected = (FunctionCode)cbF4.SelectedItem;
            if (selected != null)
            {
                if (selected.Count > 0)
                {
                    if (nud4.Value > (decimal)selected.Count || nud4.Value == 0)
                        nud4.Value = 1;

                    nud4.Maximum = (decimal)selected.Count;
                    nud4.Enabled = cbF4.Enabled;
                }
                else
                {
                    nud4.Enabled = false;
                }
            }
            else
            {
                nud4.Enabled = false;
            }
        }

        private void rbManual_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both checking and unchecking, so leaving manual mode enables the user and
            // password boxes again.
            txtUser.Enabled = !rbManual.Checked;
            txtPass.Enabled = txtUser.Enabled;
        }

        private void rbPlugNPlay_CheckedChanged(object sender, EventArgs e)
        {
            // Plug-and-play disables the same boxes, and leaving it enables them again.
            txtUser.Enabled = !rbPlugNPlay.Checked;
            txtPass.Enabled = !rbPlugNPlay.Checked;
        }

        /// <summary>
        /// Maps a stored key code back to the table entry it was built from. Codes above 0x40000,
        /// 0x80000 or 0x100000 fold down to that base, so the remainder becomes the spinner offset.
        /// Anything under 250 folds to 0. Examples: 0x100003 gives the DssKey entry with offset 3,
        /// 0x40002 gives SKey with offset 2, and 0x2000E is left as is and matches its own entry
        /// exactly. Returns null when nothing matches, and callers then leave the combo as it was.
        /// </summary>
        private FunctionCode FindFunction(int val)
        {
            int value = val;

            // Tested from the largest base down, so 0x100007 folds to 0x100000 and not to a lower
            // base. Codes from 250 up to 0x40000, such as the single-key codes, are kept unchanged
            // and must equal an entry's Value exactly.
            if (value > 0x100000)
                value = 0x100000;
            else if (value > 0x80000)
                value = 0x80000;
            else if (value > 0x40000)
                value = 0x40000;
            else if (value < 250)
                value = 0;


            // Searched in list order, so the first entry with the folded value is returned.
            foreach (FunctionCode code in m_functions)
            {
                if (code.Value == value)
                {
                    // Two entries share Value 0: a single key with Count 0, and PKey with Count
                    // 24, and the single key comes first in the list. A stored 0 returns the
                    // single key. Any other code under 250, say 5, skips it and returns PKey, so
                    // the caller shows offset 5 - 0 = 5.
                    if (value == 0)
                    {//Checking for no function which perhaps is 0 or -1, so verify by the count
                        if (val == value || code.Count != 0)
                        {
                            return code;
                        }
                    }
                    else
                    {
                        return code;
                    }
                }
            }

            // Reached for a code such as 300, which stays as it is and matches no entry in the
            // table.
            return null;
        }

        private void frmSL1100_Config_Load(object sender, EventArgs e)
        {
            // Without first run, the welcome page is skipped by calling Next at load. That move
            // passes through BeforeSwitchPages, so with one adapter it lands on the address page.
            // Back is then turned off so the skipped page cannot be reached.
            if (!_firstRun)
            {//Skip the Welcome page
                this.wizSetup.Next();
                this.wizSetup.BackEnabled = false;
            }
        }

        /// <summary>
        /// Builds the key table shared by the four key combos. Index 0 must stay the None entry,
        /// because Finish saves only selections above index 0. The same objects are added to every
        /// combo, so setting SelectedItem from FindFunction's result matches by reference.
        /// </summary>
        private void LoadFunctions()
        {
            FunctionCode code;
            // The suffix is added to each key name through Strings.Format before the text is
            // looked up.
            const string langChrs = "_D";

            code = new FunctionCode();
            code.Desc = Strings.GetString("None");
            // -1 is never saved, because Finish writes an empty entry for index 0.
            code.Value = -1;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("FKey3{0}", langChrs));
            code.Value = 0x2000E;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("FKey4{0}", langChrs));
            code.Value = 0x2000F;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("FKey5{0}", langChrs));
            code.Value = 0x20010;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("FKey8{0}", langChrs));
            // Shares Value 0 with PKey and must stay ahead of it, because FindFunction relies on
            // list order to return this entry for a stored 0.
            code.Value = 0x0;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("FKey10{0}", langChrs));
            code.Value = 0x20012;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("FKey12{0}", langChrs));
            code.Value = 0x20017;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("SKeyExit{0}", langChrs));
            code.Value = 0x20018;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("SKeyHelp{0}", langChrs));
            code.Value = 0x20019;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("JKey11{0}", langChrs));
            code.Value = 0x2005f;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("JKey12{0}", langChrs));
            code.Value = 0x20060;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("JKey13{0}", langChrs));
            code.Value = 0x20061;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("JKey14{0}", langChrs));
            code.Value = 0x20062;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("JKey15{0}", langChrs));
            code.Value = 0x20063;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString(Strings.Format("JKey16{0}", langChrs));
            code.Value = 0x20064;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString("PKey");
            code.Value = 0x0;
            // Saved codes are 1 to 24.
            code.Count = 24;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString("SKey");
            code.Value = 0x40000;
            // Saved codes are 0x40001 to 0x40004, that is 262145 to 262148.
            code.Count = 4;
            m_functions.Add(code);

            code = new FunctionCode();
            code.Desc = Strings.GetString("DssKey");
            code.Value = 0x100000;
            // Saved codes are 0x100001 to 0x100258, that is 1048577 to 1049176.
            code.Count = 600;
            m_functions.Add(code);

            cbF1.Items.Clear();
            cbF2.Items.Clear();
            cbF3.Items.Clear();
            cbF4.Items.Clear();
            for (int n = 0; n < m_functions.Count; n++)
            {
                cbF1.Items.Add(m_functions[n]);
                // Items are taken from cbF1.Items, which holds the same FunctionCode instance just
                // added.
                cbF2.Items.Add(cbF1.Items[n]);
                cbF3.Items.Add(cbF1.Items[n]);
                cbF4.Items.Add(cbF1.Items[n]);
            }
        }

        /// <summary>
        /// Widens a drop-down to fit its longest item text, adding 2 pixels of margin plus the
        /// scroll bar width when there are more items than MaxDropDownItems. The width only grows:
        /// a list narrower than the current DropDownWidth keeps that width.
        /// </summary>
        private void cb_DropDown(object sender, System.EventArgs e)
        {
            try
            {
                ComboBox combo = (ComboBox)sender;


                int nMaxWidth = combo.DropDownWidth;
                Graphics graphics = combo.CreateGraphics();
                Font font = combo.Font;
                int nVertScrollbarWidth = (combo.Items.Count > combo.MaxDropDownItems) ?
                    SystemInformation.VerticalScrollBarWidth : 0;

                int newWidth;
                foreach (Object item in combo.Items)
                {
                    string sTemp = item.ToString();
                    // MeasureString returns a float that is truncated here. Example: text 180.6
                    // pixels wide, in a combo with 12 items, MaxDropDownItems 8 and a 17-pixel
                    // scroll bar, needs 180 + 17 + 2 = 199.
                    newWidth = (int)graphics.MeasureString(sTemp, font).Width
                        + nVertScrollbarWidth + 2;

                    if (nMaxWidth < newWidth)
                        nMaxWidth = newWidth;
                }

                combo.DropDownWidth = nMaxWidth;
            }
            catch (Exception ex)
            {
                // On failure the width stays as it was and the error is only logged.
                LogUtil.Log("frmSL1100_Config.cb_DropDown: " + ex.Message);
            }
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
            // components stays null here. base.Dispose disposes the child controls through the
            // Controls collection.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates every control and wizard page, applies their resources and hooks their events.
        /// wizSetup.Pages is filled in the order WIZARD_PAGE depends on, which differs from the
        /// order the pages are added as controls; page indexes come only from Pages. wpMode2 is the
        /// only page styled Finish here. The four spinners start at a minimum of 1, and the ring
        /// volume track bar runs from 0 to 9, starting at 5.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSL1100_Config));
            this.wizSetup = new TorvoTix.Controls.Wizard();
            this.wpXmlPro = new TorvoTix.Controls.WizardPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtInstallerPassword = new System.Windows.Forms.TextBox();
            this.txtInstallerName = new System.Windows.Forms.TextBox();
            this.lblUseXmlPro = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.wpNetwork2 = new TorvoTix.Controls.WizardPage();
            this.lblVerifyIpAddress = new System.Windows.Forms.Label();
            this.lblCygInfo = new System.Windows.Forms.GroupBox();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.lblIP = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.wpNetwork3 = new TorvoTix.Controls.WizardPage();
            this.lblVerifyPortNumbers = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblLicenseMB = new System.Windows.Forms.Label();
            this.lblSipMB = new System.Windows.Forms.Label();
            this.lblCtiPortMB = new System.Windows.Forms.Label();
            this.txtLicPort = new System.Windows.Forms.TextBox();
            this.lblLicense = new System.Windows.Forms.Label();
            this.txtSipPort = new System.Windows.Forms.TextBox();
            this.lblSip = new System.Windows.Forms.Label();
            this.txtCtiPort = new System.Windows.Forms.TextBox();
            this.lblCtiPort = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.wpNetwork1 = new TorvoTix.Controls.WizardPage();
            this.label3 = new System.Windows.Forms.Label();
            this.lblNetIF = new System.Windows.Forms.GroupBox();
            this.cbNic = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkMAC = new System.Windows.Forms.CheckBox();
            this.txtMac = new System.Windows.Forms.TextBox();
            this.wpWelcome = new TorvoTix.Controls.WizardPage();
            this.label1 = new System.Windows.Forms.Label();
            this.wpMode2 = new TorvoTix.Controls.WizardPage();
            this.gbAudio = new System.Windows.Forms.GroupBox();
            this.pnlSpecial = new System.Windows.Forms.Panel();
            this.nud4 = new System.Windows.Forms.NumericUpDown();
            this.nud3 = new System.Windows.Forms.NumericUpDown();
            this.nud2 = new System.Windows.Forms.NumericUpDown();
            this.nud1 = new System.Windows.Forms.NumericUpDown();
            this.cbLocalVol = new System.Windows.Forms.ComboBox();
            this.lblVol = new System.Windows.Forms.Label();
            this.chkAnalogHeadset = new System.Windows.Forms.CheckBox();
            this.cbF4 = new System.Windows.Forms.ComboBox();
            this.lblF4 = new System.Windows.Forms.Label();
            this.cbF2 = new System.Windows.Forms.ComboBox();
            this.lblF2 = new System.Windows.Forms.Label();
            this.cbF3 = new System.Windows.Forms.ComboBox();
            this.lblF3 = new System.Windows.Forms.Label();
            this.cbF1 = new System.Windows.Forms.ComboBox();
            this.lblF1 = new System.Windows.Forms.Label();
            this.chkCradle = new System.Windows.Forms.CheckBox();
            this.chkHeadHook = new System.Windows.Forms.CheckBox();
            this.chkRing = new System.Windows.Forms.CheckBox();
            this.chkHook = new System.Windows.Forms.CheckBox();
            this.lblRing = new System.Windows.Forms.Label();
            this.trackRingVol = new System.Windows.Forms.TrackBar();
            this.cbAudio = new System.Windows.Forms.ComboBox();
            this.lblAudio = new System.Windows.Forms.Label();
            this.cdSpecial = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.wpPhone2 = new TorvoTix.Controls.WizardPage();
            this.gbLogin = new System.Windows.Forms.GroupBox();
            this.gbMode = new System.Windows.Forms.GroupBox();
            this.rbManual = new System.Windows.Forms.RadioButton();
            this.rbAuto = new System.Windows.Forms.RadioButton();
            this.rbPlugNPlay = new System.Windows.Forms.RadioButton();
            this.txtPass = new System.Windows.Forms.TextBox();
            this.lblPass = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.wpMode1 = new TorvoTix.Controls.WizardPage();
            this.txtExt = new System.Windows.Forms.TextBox();
            this.lblExt = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.wpPhone1 = new TorvoTix.Controls.WizardPage();
            this.chkTrial = new System.Windows.Forms.CheckBox();
            this.rbAttendCti = new System.Windows.Forms.RadioButton();
            this.rbWindow = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.wpNetwork4 = new TorvoTix.Controls.WizardPage();
            this.lblVerifyOM = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblOMUserMB = new System.Windows.Forms.Label();
            this.lblOMPortMB = new System.Windows.Forms.Label();
            this.txtOMPass = new System.Windows.Forms.TextBox();
            this.lblOMPass = new System.Windows.Forms.Label();
            this.txtOMUser = new System.Windows.Forms.TextBox();
            this.lblOMUser = new System.Windows.Forms.Label();
            this.txtOMPort = new System.Windows.Forms.TextBox();
            this.lblOMPort = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.wizSetup.SuspendLayout();
            this.wpXmlPro.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.wpNetwork2.SuspendLayout();
            this.lblCygInfo.SuspendLayout();
            this.wpNetwork3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.wpNetwork1.SuspendLayout();
            this.lblNetIF.SuspendLayout();
            this.wpWelcome.SuspendLayout();
            this.wpMode2.SuspendLayout();
            this.gbAudio.SuspendLayout();
            this.pnlSpecial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackRingVol)).BeginInit();
            this.wpPhone2.SuspendLayout();
            this.gbLogin.SuspendLayout();
            this.gbMode.SuspendLayout();
            this.wpMode1.SuspendLayout();
            this.wpPhone1.SuspendLayout();
            this.wpNetwork4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizSetup
            // 
            this.wizSetup.Controls.Add(this.wpXmlPro);
            this.wizSetup.Controls.Add(this.wpNetwork2);
            this.wizSetup.Controls.Add(this.wpNetwork1);
            this.wizSetup.Controls.Add(this.wpWelcome);
            this.wizSetup.Controls.Add(this.wpMode2);
            this.wizSetup.Controls.Add(this.wpPhone2);
            this.wizSetup.Controls.Add(this.wpMode1);
            this.wizSetup.Controls.Add(this.wpPhone1);
            this.wizSetup.Controls.Add(this.wpNetwork4);
            this.wizSetup.Controls.Add(this.wpNetwork3);
            this.wizSetup.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 10.2F);
            resources.ApplyResources(this.wizSetup, "wizSetup");
            this.wizSetup.Name = "wizSetup";
            this.wizSetup.Pages.AddRange(new TorvoTix.Controls.WizardPage[] {
            this.wpWelcome,
            this.wpNetwork1,
            this.wpNetwork2,
            this.wpXmlPro,
            this.wpNetwork3,
            this.wpNetwork4,
            this.wpPhone1,
            this.wpMode1,
            this.wpPhone2,
            this.wpMode2});
            this.wizSetup.WelcomeImage = ((System.Drawing.Image)(resources.GetObject("wizSetup.WelcomeImage")));
            // 
            // wpXmlPro
            // 
            this.wpXmlPro.Controls.Add(this.groupBox3);
            this.wpXmlPro.Controls.Add(this.lblUseXmlPro);
            this.wpXmlPro.Controls.Add(this.label13);
            resources.ApplyResources(this.wpXmlPro, "wpXmlPro");
            this.wpXmlPro.Name = "wpXmlPro";
            this.wpXmlPro.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.txtInstallerPassword);
            this.groupBox3.Controls.Add(this.txtInstallerName);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Name = "label15";
            // 
            // txtInstallerPassword
            // 
            resources.ApplyResources(this.txtInstallerPassword, "txtInstallerPassword");
            this.txtInstallerPassword.Name = "txtInstallerPassword";
            // 
            // txtInstallerName
            // 
            resources.ApplyResources(this.txtInstallerName, "txtInstallerName");
            this.txtInstallerName.Name = "txtInstallerName";
            // 
            // lblUseXmlPro
            // 
            this.lblUseXmlPro.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblUseXmlPro, "lblUseXmlPro");
            this.lblUseXmlPro.ForeColor = System.Drawing.Color.Red;
            this.lblUseXmlPro.Name = "lblUseXmlPro";
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // wpNetwork2
            // 
            this.wpNetwork2.Controls.Add(this.lblVerifyIpAddress);
            this.wpNetwork2.Controls.Add(this.lblCygInfo);
            this.wpNetwork2.Controls.Add(this.label4);
            resources.ApplyResources(this.wpNetwork2, "wpNetwork2");
            this.wpNetwork2.Name = "wpNetwork2";
            this.wpNetwork2.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            // 
            // lblVerifyIpAddress
            // 
            this.lblVerifyIpAddress.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblVerifyIpAddress, "lblVerifyIpAddress");
            this.lblVerifyIpAddress.ForeColor = System.Drawing.Color.Red;
            this.lblVerifyIpAddress.Name = "lblVerifyIpAddress";
            // 
            // lblCygInfo
            // 
            this.lblCygInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblCygInfo.Controls.Add(this.txtIP);
            this.lblCygInfo.Controls.Add(this.lblIP);
            resources.ApplyResources(this.lblCygInfo, "lblCygInfo");
            this.lblCygInfo.Name = "lblCygInfo";
            this.lblCygInfo.TabStop = false;
            // 
            // txtIP
            // 
            resources.ApplyResources(this.txtIP, "txtIP");
            this.txtIP.Name = "txtIP";
            // 
            // lblIP
            // 
            resources.ApplyResources(this.lblIP, "lblIP");
            this.lblIP.BackColor = System.Drawing.SystemColors.Window;
            this.lblIP.Name = "lblIP";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // wpNetwork3
            // 
            this.wpNetwork3.Controls.Add(this.lblVerifyPortNumbers);
            this.wpNetwork3.Controls.Add(this.groupBox1);
            this.wpNetwork3.Controls.Add(this.label5);
            resources.ApplyResources(this.wpNetwork3, "wpNetwork3");
            this.wpNetwork3.Name = "wpNetwork3";
            this.wpNetwork3.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            // 
            // lblVerifyPortNumbers
            // 
            this.lblVerifyPortNumbers.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblVerifyPortNumbers, "lblVerifyPortNumbers");
            this.lblVerifyPortNumbers.ForeColor = System.Drawing.Color.Red;
            this.lblVerifyPortNumbers.Name = "lblVerifyPortNumbers";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.lblLicenseMB);
            this.groupBox1.Controls.Add(this.lblSipMB);
            this.groupBox1.Controls.Add(this.lblCtiPortMB);
            this.groupBox1.Controls.Add(this.txtLicPort);
            this.groupBox1.Controls.Add(this.lblLicense);
            this.groupBox1.Controls.Add(this.txtSipPort);
            this.groupBox1.Controls.Add(this.lblSip);
            this.groupBox1.Controls.Add(this.txtCtiPort);
            this.groupBox1.Controls.Add(this.lblCtiPort);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblLicenseMB
            // 
            resources.ApplyResources(this.lblLicenseMB, "lblLicenseMB");
            this.lblLicenseMB.Name = "lblLicenseMB";
            // 
            // lblSipMB
            // 
            resources.ApplyResources(this.lblSipMB, "lblSipMB");
            this.lblSipMB.Name = "lblSipMB";
            // 
            // lblCtiPortMB
            // 
            resources.ApplyResources(this.lblCtiPortMB, "lblCtiPortMB");
            this.lblCtiPortMB.Name = "lblCtiPortMB";
            // 
            // txtLicPort
            // 
            resources.ApplyResources(this.txtLicPort, "txtLicPort");
            this.txtLicPort.Name = "txtLicPort";
            // 
            // lblLicense
            // 
            resources.ApplyResources(this.lblLicense, "lblLicense");
            this.lblLicense.BackColor = System.Drawing.SystemColors.Window;
            this.lblLicense.Name = "lblLicense";
            // 
            // txtSipPort
            // 
            resources.ApplyResources(this.txtSipPort, "txtSipPort");
            this.txtSipPort.Name = "txtSipPort";
            // 
            // lblSip
            // 
            resources.ApplyResources(this.lblSip, "lblSip");
            this.lblSip.BackColor = System.Drawing.SystemColors.Window;
            this.lblSip.Name = "lblSip";
            // 
            // txtCtiPort
            // 
            resources.ApplyResources(this.txtCtiPort, "txtCtiPort");
            this.txtCtiPort.Name = "txtCtiPort";
            // 
            // lblCtiPort
            // 
            resources.ApplyResources(this.lblCtiPort, "lblCtiPort");
            this.lblCtiPort.BackColor = System.Drawing.SystemColors.Window;
            this.lblCtiPort.Name = "lblCtiPort";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // wpNetwork1
            // 
            this.wpNetwork1.Controls.Add(this.label3);
            this.wpNetwork1.Controls.Add(this.lblNetIF);
            resources.ApplyResources(this.wpNetwork1, "wpNetwork1");
            this.wpNetwork1.Name = "wpNetwork1";
            this.wpNetwork1.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblNetIF
            // 
            this.lblNetIF.BackColor = System.Drawing.Color.Transparent;
            this.lblNetIF.Controls.Add(this.cbNic);
            this.lblNetIF.Controls.Add(this.label2);
            this.lblNetIF.Controls.Add(this.chkMAC);
            this.lblNetIF.Controls.Add(this.txtMac);
            resources.ApplyResources(this.lblNetIF, "lblNetIF");
            this.lblNetIF.Name = "lblNetIF";
            this.lblNetIF.TabStop = false;
            // 
            // cbNic
            // 
            this.cbNic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbNic, "cbNic");
            this.cbNic.FormattingEnabled = true;
            this.cbNic.Name = "cbNic";
            this.cbNic.DropDown += new System.EventHandler(this.cb_DropDown);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.SystemColors.Window;
            this.label2.Name = "label2";
            // 
            // chkMAC
            // 
            resources.ApplyResources(this.chkMAC, "chkMAC");
            this.chkMAC.BackColor = System.Drawing.SystemColors.Window;
            this.chkMAC.Name = "chkMAC";
            this.chkMAC.UseVisualStyleBackColor = false;
            // 
            // txtMac
            // 
            resources.ApplyResources(this.txtMac, "txtMac");
            this.txtMac.Name = "txtMac";
            // 
            // wpWelcome
            // 
            this.wpWelcome.Controls.Add(this.label1);
            resources.ApplyResources(this.wpWelcome, "wpWelcome");
            this.wpWelcome.Name = "wpWelcome";
            this.wpWelcome.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // wpMode2
            // 
            this.wpMode2.Controls.Add(this.gbAudio);
            this.wpMode2.Controls.Add(this.label11);
            resources.ApplyResources(this.wpMode2, "wpMode2");
            this.wpMode2.Name = "wpMode2";
            this.wpMode2.Style = TorvoTix.Controls.WizardPageStyle.Finish;
            // 
            // gbAudio
            // 
            this.gbAudio.BackColor = System.Drawing.Color.Transparent;
            this.gbAudio.Controls.Add(this.pnlSpecial);
            this.gbAudio.Controls.Add(this.lblRing);
            this.gbAudio.Controls.Add(this.trackRingVol);
            this.gbAudio.Controls.Add(this.cbAudio);
            this.gbAudio.Controls.Add(this.lblAudio);
            this.gbAudio.Controls.Add(this.cdSpecial);
            this.gbAudio.Controls.Add(this.label12);
            resources.ApplyResources(this.gbAudio, "gbAudio");
            this.gbAudio.Name = "gbAudio";
            this.gbAudio.TabStop = false;
            // 
            // pnlSpecial
            // 
            this.pnlSpecial.Controls.Add(this.nud4);
            this.pnlSpecial.Controls.Add(this.nud3);
            this.pnlSpecial.Controls.Add(this.nud2);
            this.pnlSpecial.Controls.Add(this.nud1);
            this.pnlSpecial.Controls.Add(this.cbLocalVol);
            this.pnlSpecial.Controls.Add(this.lblVol);
            this.pnlSpecial.Controls.Add(this.chkAnalogHeadset);
            this.pnlSpecial.Controls.Add(this.cbF4);
            this.pnlSpecial.Controls.Add(this.lblF4);
            this.pnlSpecial.Controls.Add(this.cbF2);
            this.pnlSpecial.Controls.Add(this.lblF2);
            this.pnlSpecial.Controls.Add(this.cbF3);
            this.pnlSpecial.Controls.Add(this.lblF3);
            this.pnlSpecial.Controls.Add(this.cbF1);
            this.pnlSpecial.Controls.Add(this.lblF1);
            this.pnlSpecial.Controls.Add(this.chkCradle);
            this.pnlSpecial.Controls.Add(this.chkHeadHook);
            this.pnlSpecial.Controls.Add(this.chkRing);
            this.pnlSpecial.Controls.Add(this.chkHook);
            resources.ApplyResources(this.pnlSpecial, "pnlSpecial");
            this.pnlSpecial.Name = "pnlSpecial";
            // 
            // nud4
            // 
            resources.ApplyResources(this.nud4, "nud4");
            this.nud4.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud4.Name = "nud4";
            this.nud4.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nud3
            // 
            resources.ApplyResources(this.nud3, "nud3");
            this.nud3.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud3.Name = "nud3";
            this.nud3.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nud2
            // 
            resources.ApplyResources(this.nud2, "nud2");
            this.nud2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud2.Name = "nud2";
            this.nud2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nud1
            // 
            resources.ApplyResources(this.nud1, "nud1");
            this.nud1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud1.Name = "nud1";
            this.nud1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbLocalVol
            // 
            this.cbLocalVol.FormattingEnabled = true;
            this.cbLocalVol.Items.AddRange(new object[] {
            resources.GetString("cbLocalVol.Items"),
            resources.GetString("cbLocalVol.Items1")});
            resources.ApplyResources(this.cbLocalVol, "cbLocalVol");
            this.cbLocalVol.Name = "cbLocalVol";
            // 
            // lblVol
            // 
            resources.ApplyResources(this.lblVol, "lblVol");
            this.lblVol.Name = "lblVol";
            // 
            // chkAnalogHeadset
            // 
            resources.ApplyResources(this.chkAnalogHeadset, "chkAnalogHeadset");
            this.chkAnalogHeadset.Name = "chkAnalogHeadset";
            this.chkAnalogHeadset.UseVisualStyleBackColor = true;
            // 
            // cbF4
            // 
            this.cbF4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbF4.FormattingEnabled = true;
            resources.ApplyResources(this.cbF4, "cbF4");
            this.cbF4.Name = "cbF4";
            this.cbF4.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cbF4.SelectedIndexChanged += new System.EventHandler(this.cbF4_SelectedIndexChanged);
            // 
            // lblF4
            // 
            resources.ApplyResources(this.lblF4, "lblF4");
            this.lblF4.Name = "lblF4";
            // 
            // cbF2
            // 
            this.cbF2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbF2.FormattingEnabled = true;
            resources.ApplyResources(this.cbF2, "cbF2");
            this.cbF2.Name = "cbF2";
            this.cbF2.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cbF2.SelectedIndexChanged += new System.EventHandler(this.cbF2_SelectedIndexChanged);
            // 
            // lblF2
            // 
            resources.ApplyResources(this.lblF2, "lblF2");
            this.lblF2.Name = "lblF2";
            // 
            // cbF3
            // 
            this.cbF3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbF3.FormattingEnabled = true;
            resources.ApplyResources(this.cbF3, "cbF3");
            this.cbF3.Name = "cbF3";
            this.cbF3.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cbF3.SelectedIndexChanged += new System.EventHandler(this.cbF3_SelectedIndexChanged);
            // 
            // lblF3
            // 
            resources.ApplyResources(this.lblF3, "lblF3");
            this.lblF3.Name = "lblF3";
            // 
            // cbF1
            // 
            this.cbF1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbF1.FormattingEnabled = true;
            resources.ApplyResources(this.cbF1, "cbF1");
            this.cbF1.Name = "cbF1";
            this.cbF1.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cbF1.SelectedIndexChanged += new System.EventHandler(this.cbF1_SelectedIndexChanged);
            // 
            // lblF1
            // 
            resources.ApplyResources(this.lblF1, "lblF1");
            this.lblF1.Name = "lblF1";
            // 
            // chkCradle
            // 
            resources.ApplyResources(this.chkCradle, "chkCradle");
            this.chkCradle.Name = "chkCradle";
            this.chkCradle.UseVisualStyleBackColor = true;
            // 
            // chkHeadHook
            // 
            resources.ApplyResources(this.chkHeadHook, "chkHeadHook");
            this.chkHeadHook.Name = "chkHeadHook";
            this.chkHeadHook.UseVisualStyleBackColor = true;
            // 
            // chkRing
            // 
            resources.ApplyResources(this.chkRing, "chkRing");
            this.chkRing.Name = "chkRing";
            this.chkRing.UseVisualStyleBackColor = true;
            // 
            // chkHook
            // 
            resources.ApplyResources(this.chkHook, "chkHook");
            this.chkHook.Name = "chkHook";
            this.chkHook.UseVisualStyleBackColor = true;
            // 
            // lblRing
            // 
            resources.ApplyResources(this.lblRing, "lblRing");
            this.lblRing.Name = "lblRing";
            // 
            // trackRingVol
            // 
            resources.ApplyResources(this.trackRingVol, "trackRingVol");
            this.trackRingVol.BackColor = System.Drawing.SystemColors.Control;
            this.trackRingVol.LargeChange = 1;
            this.trackRingVol.Maximum = 9;
            this.trackRingVol.Name = "trackRingVol";
            this.trackRingVol.Value = 5;
            // 
            // cbAudio
            // 
            this.cbAudio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbAudio, "cbAudio");
            this.cbAudio.FormattingEnabled = true;
            this.cbAudio.Name = "cbAudio";
            this.cbAudio.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cbAudio.SelectedIndexChanged += new System.EventHandler(this.cbAudio_SelectedIndexChanged);
            // 
            // lblAudio
            // 
            resources.ApplyResources(this.lblAudio, "lblAudio");
            this.lblAudio.Name = "lblAudio";
            // 
            // cdSpecial
            // 
            this.cdSpecial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cdSpecial, "cdSpecial");
            this.cdSpecial.FormattingEnabled = true;
            this.cdSpecial.Name = "cdSpecial";
            this.cdSpecial.DropDown += new System.EventHandler(this.cb_DropDown);
            this.cdSpecial.SelectedIndexChanged += new System.EventHandler(this.cdSpecial_SelectedIndexChanged);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // wpPhone2
            // 
            this.wpPhone2.Controls.Add(this.gbLogin);
            this.wpPhone2.Controls.Add(this.label10);
            resources.ApplyResources(this.wpPhone2, "wpPhone2");
            this.wpPhone2.Name = "wpPhone2";
            this.wpPhone2.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            // 
            // gbLogin
            // 
            this.gbLogin.BackColor = System.Drawing.SystemColors.Window;
            this.gbLogin.Controls.Add(this.gbMode);
            this.gbLogin.Controls.Add(this.txtPass);
            this.gbLogin.Controls.Add(this.lblPass);
            this.gbLogin.Controls.Add(this.txtUser);
            this.gbLogin.Controls.Add(this.lblUser);
            resources.ApplyResources(this.gbLogin, "gbLogin");
            this.gbLogin.Name = "gbLogin";
            this.gbLogin.TabStop = false;
            // 
            // gbMode
            // 
            this.gbMode.BackColor = System.Drawing.SystemColors.Window;
            this.gbMode.Controls.Add(this.rbManual);
            this.gbMode.Controls.Add(this.rbAuto);
            this.gbMode.Controls.Add(this.rbPlugNPlay);
            resources.ApplyResources(this.gbMode, "gbMode");
            this.gbMode.Name = "gbMode";
            this.gbMode.TabStop = false;
            // 
            // rbManual
            // 
            resources.ApplyResources(this.rbManual, "rbManual");
            this.rbManual.Name = "rbManual";
            this.rbManual.TabStop = true;
            this.rbManual.UseVisualStyleBackColor = true;
            this.rbManual.CheckedChanged += new System.EventHandler(this.rbManual_CheckedChanged);
            // 
            // rbAuto
            // 
            resources.ApplyResources(this.rbAuto, "rbAuto");
            this.rbAuto.Name = "rbAuto";
            this.rbAuto.TabStop = true;
            this.rbAuto.UseVisualStyleBackColor = true;
            // 
            // rbPlugNPlay
            // 
            resources.ApplyResources(this.rbPlugNPlay, "rbPlugNPlay");
            this.rbPlugNPlay.Name = "rbPlugNPlay";
            this.rbPlugNPlay.TabStop = true;
            this.rbPlugNPlay.UseVisualStyleBackColor = true;
            this.rbPlugNPlay.CheckedChanged += new System.EventHandler(this.rbPlugNPlay_CheckedChanged);
            // 
            // txtPass
            // 
            resources.ApplyResources(this.txtPass, "txtPass");
            this.txtPass.Name = "txtPass";
            // 
            // lblPass
            // 
            resources.ApplyResources(this.lblPass, "lblPass");
            this.lblPass.BackColor = System.Drawing.SystemColors.Window;
            this.lblPass.Name = "lblPass";
            // 
            // txtUser
            // 
            resources.ApplyResources(this.txtUser, "txtUser");
            this.txtUser.Name = "txtUser";
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.BackColor = System.Drawing.SystemColors.Window;
            this.lblUser.Name = "lblUser";
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // wpMode1
            // 
            this.wpMode1.Controls.Add(this.txtExt);
            this.wpMode1.Controls.Add(this.lblExt);
            this.wpMode1.Controls.Add(this.label9);
            resources.ApplyResources(this.wpMode1, "wpMode1");
            this.wpMode1.Name = "wpMode1";
            this.wpMode1.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            // 
            // txtExt
            // 
            resources.ApplyResources(this.txtExt, "txtExt");
            this.txtExt.Name = "txtExt";
            // 
            // lblExt
            // 
            resources.ApplyResources(this.lblExt, "lblExt");
            this.lblExt.BackColor = System.Drawing.Color.Transparent;
            this.lblExt.Name = "lblExt";
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // wpPhone1
            // 
            this.wpPhone1.Controls.Add(this.chkTrial);
            this.wpPhone1.Controls.Add(this.rbAttendCti);
            this.wpPhone1.Controls.Add(this.rbWindow);
            this.wpPhone1.Controls.Add(this.label8);
            this.wpPhone1.Controls.Add(this.label7);
            resources.ApplyResources(this.wpPhone1, "wpPhone1");
            this.wpPhone1.Name = "wpPhone1";
            this.wpPhone1.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            // 
            // chkTrial
            // 
            resources.ApplyResources(this.chkTrial, "chkTrial");
            this.chkTrial.BackColor = System.Drawing.Color.Transparent;
            this.chkTrial.Name = "chkTrial";
            this.chkTrial.UseVisualStyleBackColor = false;
            // 
            // rbAttendCti
            // 
            resources.ApplyResources(this.rbAttendCti, "rbAttendCti");
            this.rbAttendCti.BackColor = System.Drawing.Color.Transparent;
            this.rbAttendCti.Name = "rbAttendCti";
            this.rbAttendCti.TabStop = true;
            this.rbAttendCti.UseVisualStyleBackColor = false;
            // 
            // rbWindow
            // 
            resources.ApplyResources(this.rbWindow, "rbWindow");
            this.rbWindow.BackColor = System.Drawing.Color.Transparent;
            this.rbWindow.Name = "rbWindow";
            this.rbWindow.TabStop = true;
            this.rbWindow.UseVisualStyleBackColor = false;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.label8.UseMnemonic = false;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.UseMnemonic = false;
            // 
            // wpNetwork4
            // 
            this.wpNetwork4.Controls.Add(this.lblVerifyOM);
            this.wpNetwork4.Controls.Add(this.groupBox2);
            this.wpNetwork4.Controls.Add(this.label6);
            resources.ApplyResources(this.wpNetwork4, "wpNetwork4");
            this.wpNetwork4.Name = "wpNetwork4";
            this.wpNetwork4.Style = TorvoTix.Controls.WizardPageStyle.Welcome;
            // 
            // lblVerifyOM
            // 
            this.lblVerifyOM.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblVerifyOM, "lblVerifyOM");
            this.lblVerifyOM.ForeColor = System.Drawing.Color.Red;
            this.lblVerifyOM.Name = "lblVerifyOM";
            this.lblVerifyOM.UseMnemonic = false;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.lblOMUserMB);
            this.groupBox2.Controls.Add(this.lblOMPortMB);
            this.groupBox2.Controls.Add(this.txtOMPass);
            this.groupBox2.Controls.Add(this.lblOMPass);
            this.groupBox2.Controls.Add(this.txtOMUser);
            this.groupBox2.Controls.Add(this.lblOMUser);
            this.groupBox2.Controls.Add(this.txtOMPort);
            this.groupBox2.Controls.Add(this.lblOMPort);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lblOMUserMB
            // 
            resources.ApplyResources(this.lblOMUserMB, "lblOMUserMB");
            this.lblOMUserMB.Name = "lblOMUserMB";
            // 
            // lblOMPortMB
            // 
            resources.ApplyResources(this.lblOMPortMB, "lblOMPortMB");
            this.lblOMPortMB.Name = "lblOMPortMB";
            // 
            // txtOMPass
            // 
            resources.ApplyResources(this.txtOMPass, "txtOMPass");
            this.txtOMPass.Name = "txtOMPass";
            // 
            // lblOMPass
            // 
            resources.ApplyResources(this.lblOMPass, "lblOMPass");
            this.lblOMPass.BackColor = System.Drawing.SystemColors.Window;
            this.lblOMPass.Name = "lblOMPass";
            // 
            // txtOMUser
            // 
            resources.ApplyResources(this.txtOMUser, "txtOMUser");
            this.txtOMUser.Name = "txtOMUser";
            // 
            // lblOMUser
            // 
            resources.ApplyResources(this.lblOMUser, "lblOMUser");
            this.lblOMUser.BackColor = System.Drawing.SystemColors.Window;
            this.lblOMUser.Name = "lblOMUser";
            // 
            // txtOMPort
            // 
            resources.ApplyResources(this.txtOMPort, "txtOMPort");
            this.txtOMPort.Name = "txtOMPort";
            // 
            // lblOMPort
            // 
            resources.ApplyResources(this.lblOMPort, "lblOMPort");
            this.lblOMPort.BackColor = System.Drawing.SystemColors.Window;
            this.lblOMPort.Name = "lblOMPort";
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.UseMnemonic = false;
            // 
            // frmSL1100_Config
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "frmSL1100_Config";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.frmSL1100_Config_Load);
            this.wizSetup.ResumeLayout(false);
            this.wpXmlPro.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.wpNetwork2.ResumeLayout(false);
            this.lblCygInfo.ResumeLayout(false);
            this.lblCygInfo.PerformLayout();
            this.wpNetwork3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.wpNetwork1.ResumeLayout(false);
            this.lblNetIF.ResumeLayout(false);
            this.lblNetIF.PerformLayout();
            this.wpWelcome.ResumeLayout(false);
            this.wpMode2.ResumeLayout(false);
            this.gbAudio.ResumeLayout(false);
            this.gbAudio.PerformLayout();
            this.pnlSpecial.ResumeLayout(false);
            this.pnlSpecial.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackRingVol)).EndInit();
            this.wpPhone2.ResumeLayout(false);
            this.gbLogin.ResumeLayout(false);
            this.gbLogin.PerformLayout();
            this.gbMode.ResumeLayout(false);
            this.gbMode.PerformLayout();
            this.wpMode1.ResumeLayout(false);
            this.wpMode1.PerformLayout();
            this.wpPhone1.ResumeLayout(false);
            this.wpPhone1.PerformLayout();
            this.wpNetwork4.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Remains null, because InitializeComponent creates no container; Dispose checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The order of its Pages list, not the control order, gives each page the index used by
        /// WIZARD_PAGE.
        /// </summary>
        private TorvoTix.Controls.Wizard wizSetup;
        /// <summary>
        /// Page 0 (WELCOME).
        /// </summary>
        private TorvoTix.Controls.WizardPage wpWelcome;
        /// <summary>
        /// Page 9 (AUDIO_DEVICE): audio device, special device, ring volume and key options.
        /// </summary>
        private TorvoTix.Controls.WizardPage wpMode2;
        /// <summary>
        /// Page 8 (SOFTPHONE_MODE): login mode, user name and password.
        /// </summary>
        private TorvoTix.Controls.WizardPage wpPhone2;
        /// <summary>
        /// Page 7 (DESKSET_EXTENSION): the extension box.
        /// </summary>
        private TorvoTix.Controls.WizardPage wpMode1;
        /// <summary>
        /// Page 6 (DESKSET_OR_SOFTPHONE): window or attendant CTI, and trial mode.
        /// </summary>
        private TorvoTix.Controls.WizardPage wpPhone1;
        /// <summary>
        /// Page 5 (O_AND_M): maintenance port and login, with no check of its own.
        /// </summary>
        private TorvoTix.Controls.WizardPage wpNetwork4;
        /// <summary>
        /// Page 4 (PORT_NUMBERS): the three ports checked on leaving.
        /// </summary>
        private TorvoTix.Controls.WizardPage wpNetwork3;
        /// <summary>
        /// Page 2 (CPU_ADDRESS): the address pinged on leaving.
        /// </summary>
        private TorvoTix.Controls.WizardPage wpNetwork2;
        /// <summary>
        /// Page 1 (CHOOSE_NIC): skipped when only one adapter is listed.
        /// </summary>
        private TorvoTix.Controls.WizardPage wpNetwork1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox lblNetIF;
        /// <summary>
        /// Item n is the caption of m_nicList entry n.
        /// </summary>
        private System.Windows.Forms.ComboBox cbNic;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// When checked, the text of txtMac is saved as LocalMAC exactly as typed, without
        /// trimming.
        /// </summary>
        private System.Windows.Forms.CheckBox chkMAC;
        private System.Windows.Forms.TextBox txtMac;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Shown after a failed ping and hidden after a good one.
        /// </summary>
        private System.Windows.Forms.Label lblVerifyIpAddress;
        private System.Windows.Forms.GroupBox lblCygInfo;
        /// <summary>
        /// Pinged when the address page is left, and used as the XmlPro address.
        /// </summary>
        private System.Windows.Forms.TextBox txtIP;
        private System.Windows.Forms.Label lblIP;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblVerifyPortNumbers;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblLicenseMB;
        private System.Windows.Forms.Label lblSipMB;
        private System.Windows.Forms.Label lblCtiPortMB;
        /// <summary>
        /// Like the other two port boxes, read-only after a successful XmlPro read.
        /// </summary>
        private System.Windows.Forms.TextBox txtLicPort;
        private System.Windows.Forms.Label lblLicense;
        private System.Windows.Forms.TextBox txtSipPort;
        private System.Windows.Forms.Label lblSip;
        private System.Windows.Forms.TextBox txtCtiPort;
        private System.Windows.Forms.Label lblCtiPort;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblVerifyOM;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblOMUserMB;
        private System.Windows.Forms.Label lblOMPortMB;
        /// <summary>
        /// Disabled, holding the password read from the system, when the XmlPro scan finds a
        /// maintenance login.
        /// </summary>
        private System.Windows.Forms.TextBox txtOMPass;
        private System.Windows.Forms.Label lblOMPass;
        private System.Windows.Forms.TextBox txtOMUser;
        private System.Windows.Forms.Label lblOMUser;
        /// <summary>
        /// Filled and locked by a successful XmlPro read. Finish saves it only when it parses.
        /// </summary>
        private System.Windows.Forms.TextBox txtOMPort;
        private System.Windows.Forms.Label lblOMPort;
        private System.Windows.Forms.RadioButton rbWindow;
        /// <summary>
        /// Checking this ends the wizard at the extension page, where the extension becomes
        /// required.
        /// </summary>
        private System.Windows.Forms.RadioButton rbAttendCti;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Saved as TrialMode.
        /// </summary>
        private System.Windows.Forms.CheckBox chkTrial;
        private System.Windows.Forms.Label label10;
        /// <summary>
        /// Required when attendant CTI is chosen and the user moves forward.
        /// </summary>
        private System.Windows.Forms.TextBox txtExt;
        private System.Windows.Forms.Label lblExt;
        private System.Windows.Forms.GroupBox gbLogin;
        /// <summary>
        /// Disabled when the XmlPro read returns a mode that parses.
        /// </summary>
        private System.Windows.Forms.GroupBox gbMode;
        private System.Windows.Forms.RadioButton rbManual;
        private System.Windows.Forms.RadioButton rbAuto;
        private System.Windows.Forms.RadioButton rbPlugNPlay;
        private System.Windows.Forms.TextBox txtPass;
        private System.Windows.Forms.Label lblPass;
        /// <summary>
        /// Required in auto mode when moving forward from the login page.
        /// </summary>
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox gbAudio;
        /// <summary>
        /// Enabled only while a special device is selected. Finish rebuilds SpecialSettings only
        /// then.
        /// </summary>
        private System.Windows.Forms.Panel pnlSpecial;
        private System.Windows.Forms.NumericUpDown nud4;
        private System.Windows.Forms.NumericUpDown nud3;
        private System.Windows.Forms.NumericUpDown nud2;
        /// <summary>
        /// The four spinners share a designer minimum of 1, and their Maximum follows the selected
        /// entry's Count.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nud1;
        /// <summary>
        /// Two items from resources; index 1 saves 1 in SpecialSettings entry 3.
        /// </summary>
        private System.Windows.Forms.ComboBox cbLocalVol;
        private System.Windows.Forms.Label lblVol;
        private System.Windows.Forms.CheckBox chkAnalogHeadset;
        private System.Windows.Forms.ComboBox cbF4;
        private System.Windows.Forms.Label lblF4;
        private System.Windows.Forms.ComboBox cbF2;
        private System.Windows.Forms.Label lblF2;
        private System.Windows.Forms.ComboBox cbF3;
        private System.Windows.Forms.Label lblF3;
        /// <summary>
        /// Like cbF2 to cbF4, it holds the shared FunctionCode objects from m_functions, with None
        /// at index 0.
        /// </summary>
        private System.Windows.Forms.ComboBox cbF1;
        private System.Windows.Forms.Label lblF1;
        /// <summary>
        /// Saved as SpecialSettings entry 0.
        /// </summary>
        private System.Windows.Forms.CheckBox chkCradle;
        private System.Windows.Forms.CheckBox chkHeadHook;
        private System.Windows.Forms.CheckBox chkRing;
        private System.Windows.Forms.CheckBox chkHook;
        private System.Windows.Forms.Label lblRing;
        /// <summary>
        /// Range 0 to 9; saved as RingVolume.
        /// </summary>
        private System.Windows.Forms.TrackBar trackRingVol;
        /// <summary>
        /// Filled by SetAudioList. Every selection reloads the special device list.
        /// </summary>
        private System.Windows.Forms.ComboBox cbAudio;
        private System.Windows.Forms.Label lblAudio;
        /// <summary>
        /// Filled from CtiManager on every audio selection. Its choice decides which key options
        /// are enabled.
        /// </summary>
        private System.Windows.Forms.ComboBox cdSpecial;
        private System.Windows.Forms.Label label12;
        /// <summary>
        /// Page 3 (USE_XMLPRO): installer name and password for reading settings from the phone
        /// system.
        /// </summary>
        private TorvoTix.Controls.WizardPage wpXmlPro;
        private System.Windows.Forms.TextBox txtInstallerPassword;
        /// <summary>
        /// Both installer boxes are cleared after a failed read.
        /// </summary>
        private System.Windows.Forms.TextBox txtInstallerName;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox3;
        /// <summary>
        /// Shown after a failed read and hidden on each visit to the page.
        /// </summary>
        private System.Windows.Forms.Label lblUseXmlPro;
    }
}
