/*
 * Edits the audio part of a CygSettings object in a Windows Forms user control: the main and
 * special audio device, ring and off-hook volume, core audio use, and the special device options
 * packed into the string array SpecialSettings. The CurrentSettings setter clones the given
 * settings and pushes them into the controls. UpdatePreferences reads the controls back into that
 * clone and sets HasChanged for each difference, and CancelChanges reloads from the owner.
 * Initialize must run before function keys can be shown, because it builds the shared FunctionCode
 * list that fills the four F-key combo boxes and then reapplies the settings. Choosing a device in
 * cbAudio refills cbSpecial, whose selection decides which pnlSpecial controls are enabled and so
 * which values are loaded and saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using CtiClientCommon;
using ElriNia;
using TorvoTix.CtiServer;
using TorvoTix.UdpEvent;
using Strings = Constants.Strings;

namespace TorvoTix.CtiClient
{
    public class AudioPrefs : UserControl, IPreferences
    {
        /// <summary>
        /// Entry in the function-key combo boxes. An entry with Count 0 stands for one fixed code.
        /// An entry with Count above 0 stands for a numbered family whose saved code is Value plus
        /// an index from 1 to Count, chosen in the matching nud control.
        /// </summary>
        private class FunctionCode
        {
            /// <summary>
            /// Code saved for this entry, or the base that the index is added to for numbered
            /// families; -1 marks the "None" entry.
            /// </summary>
            public int Value;
            /// <summary>
            /// Number of keys in a numbered family; 0 means the entry takes no index and its nud
            /// control is disabled.
            /// </summary>
            public int Count;

            /// <summary>
            /// Combo boxes display items through ToString, so the localized Desc is the text the
            /// user sees.
            /// </summary>
            public override string ToString()
            {
                return Desc;
            }

            public string Desc = string.Empty;
        }

        /// <summary>
        /// Built by Initialize and shared by cbF1 to cbF4, so an entry returned by FindFunction can
        /// be assigned by reference as the SelectedItem of any of them. Index 0 must be "None",
        /// because UpdatePreferences saves index 0 as an empty slot.
        /// </summary>
        List<FunctionCode> m_functions = new List<FunctionCode>();

        /// <summary>
        /// Looked up in the application's startup folder by AllowCoreAudio and IsJapan.
        /// </summary>
        private const string CONFIG_FILE = "Config.ini";
        /// <summary>
        /// Returned as PreferenceName.
        /// </summary>
        private const string AUDIO = "Audio";
        
        /// <summary>
        /// Source of settings for Initialize when none were set, and for CancelChanges, which needs
        /// it to be set first.
        /// </summary>
        private CtiClientCommon.ICtiClient m_owner;
        /// <summary>
        /// Private clone of the settings being edited; UpdatePreferences writes into this clone,
        /// not into the object that was passed to CurrentSettings.
        /// </summary>
        private CygSettings m_settings;

        #region UI Event Handlers

        /// <summary>
        /// Enables the pnlSpecial controls that apply to the chosen special device by matching
        /// parts of its upper-cased name. A name containing "utr" enables the four function keys
        /// and the analog headset option. One containing "Phone B/BU" enables hook, ring and local
        /// volume. Any other name enables head-hook, plus power when the name starts with "CS".
        /// </summary>
        private void cbSpecial_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the "None" entry added by SetSpecialAudioList and -1 means no selection;
            // both turn the whole panel off.
            if (cbSpecial.SelectedIndex <= 0)
            {
                pnlSpecial.Enabled = false;
            }
            else
            {
                pnlSpecial.Enabled = true;

                // Upper-casing makes the matches below case-insensitive. The order of the tests
                // matters: a name holding both "UTR" and "PHONE B/BU" takes the first branch.
                string temp = cbSpecial.Text.ToUpper();

                if (temp.Contains("UTR"))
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
                else if (temp.Contains("PHONE B/BU"))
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

                    chkPower.Enabled = temp.StartsWith("CS");
                }

                // The count fields first follow their combo box. This can enable a count field
                // whose selected entry takes no index, which the handler calls below then correct.
                nud1.Enabled = cbF1.Enabled;
                nud2.Enabled = cbF2.Enabled;
                nud3.Enabled = cbF3.Enabled;
                nud4.Enabled = cbF4.Enabled;

                // The four F-key combos are enabled together, so checking cbF1 covers them all.
                // Each handler call reapplies the Count rules to its own count field, and passing
                // null is harmless because the handlers never read their event args.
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
        /// Refills the special device list whenever a main device is selected, and turns the
        /// special choice off when nothing is selected. The chosen main device is not passed to
        /// CtiManager.
        /// </summary>
        private void cbAudio_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbAudio.SelectedIndex >= 0)
            {
                SetSpecialAudioList(CtiManager.GetSpecialAudioDeviceNames());
            }
            else
            {
                cbSpecial.Enabled = false;
            }
        }

        /// <summary>
        /// Keeps nud1 consistent with the entry chosen in cbF1. Numbered families get the range 1
        /// to Count; any other entry, or no selection, disables nud1.
        /// </summary>
        private void cbF1_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode func = (FunctionCode)cbF1.SelectedItem;

            if (func != null)
            {
                if (func.Count > 0)
                {
                    // The value is reset to 1 before Maximum is lowered, because NumericUpDown
                    // would otherwise clamp it to the new Maximum. Example: nud1 shows 10 and the
                    // user picks SKey (Count 4); Value becomes 1 and then Maximum becomes 4,
                    // rather than Value ending at 4.
                    if (nud1.Value > func.Count || nud1.Value == 0)
                    {
                        nud1.Value = 1;
                    }
                    nud1.Maximum = func.Count;

                    // Enabled only when the combo itself is, so a device branch that disabled the
                    // F keys keeps the count field off.
                    nud1.Enabled = cbF1.Enabled;
                }
                else
                {
                    nud1.Enabled = false;
                }
            }
            else
            {
                nud1.Enabled = false;
            }
        }

        /// <summary>
        /// Same rules as cbF1_SelectedIndexChanged, applied to cbF2 and nud2.
        /// </summary>
        private void cbF2_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode func = (FunctionCode)cbF2.SelectedItem;

            if (func != null)
            {
                if (func.Count > 0)
                {
                    if (nud2.Value > func.Count || nud2.Value == 0)
                    {
                        nud2.Value = 1;
                    }
                    nud2.Maximum = func.Count;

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
        /// Same rules as cbF1_SelectedIndexChanged, applied to cbF3 and nud3.
        /// </summary>
        private void cbF3_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode func = (FunctionCode)cbF3.SelectedItem;

            if (func != null)
            {
                if (func.Count > 0)
                {
                    if (nud3.Value > func.Count || nud3.Value == 0)
                    {
                        nud3.Value = 1;
                    }

                    nud3.Maximum = func.Count;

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
        /// Same rules as cbF1_SelectedIndexChanged, applied to cbF4 and nud4.
        /// </summary>
        private void cbF4_SelectedIndexChanged(object sender, EventArgs e)
        {
            FunctionCode func = (FunctionCode)cbF4.SelectedItem;

            if (func != null)
            {
                if (func.Count > 0)
                {
                    if (nud4.Value > func.Count || nud4.Value == 0)
                    {
                        nud4.Value = 1;
                    }

                    nud4.Maximum = func.Count;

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

        /// <summary>
        /// The off-hook level slider can be edited only while its option is checked; when the
        /// option is off, UpdatePreferences saves the level as "0".
        /// </summary>
        private void chkOffHookVol_CheckedChanged(object sender, EventArgs e)
        {
            trackOffHookVol.Enabled = chkOffHookVol.Checked;        
        }

        #endregion

        /// <summary>
        /// Builds only the controls. Initialize must be called afterwards to fill the function
        /// lists and load the settings.
        /// </summary>
        public AudioPrefs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the main device list and reselects the stored device name with a case-sensitive
        /// match. The selection fires cbAudio_SelectedIndexChanged, which refills the special
        /// device list. If the name is not in the list, nothing is selected.
        /// </summary>
        public void SetAudioList(string[] names)
        {
            cbAudio.Items.Clear();

            cbAudio.Items.AddRange(names);

            // With no settings yet, or an empty stored name, the list is shown without a
            // selection.
            if (CurrentSettings != null && !string.IsNullOrEmpty(CurrentSettings.AudioDeviceName))
            {
                for (int i = 0; i < cbAudio.Items.Count; i++)
                {
                    if (CurrentSettings.AudioDeviceName.Equals(cbAudio.Items[i]))
                    {
                        cbAudio.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Text of the main device combo as it is currently shown.
        /// </summary>
        public string CurrentAudioDevice
        {
            get { return cbAudio.Text; }
        }

        /// <summary>
        /// Rebuilds cbSpecial from the given names, drops null and empty ones, and puts "None" at
        /// index 0. Example: {"", "A", null} gives the items "None" and "A". When no usable name
        /// remains, the list stays empty and the Enabled state of cbSpecial is left as it was.
        /// </summary>
        public void SetSpecialAudioList(string[] list)
        {
            cbSpecial.Items.Clear();

            List<string> temp = new List<string>();

            if (list.Length > 0)
            {
                for (int i = 0; i < list.Length; i++)
                {
                    if (!string.IsNullOrEmpty(list[i]))
                    {
                        temp.Add(list[i]);
                    }
                }
            }

            if (temp.Count > 0)
            {
                cbSpecial.Items.Add(Strings.GetString("None"));
                cbSpecial.Items.AddRange(temp.ToArray());

                cbSpecial.Enabled = true;

                // The match ignores case and starts at 1, so "None" is never chosen here. Setting
                // SelectedIndex already raises cbSpecial_SelectedIndexChanged.
                if (CurrentSettings != null && !string.IsNullOrEmpty(CurrentSettings.SpecialAudioName))
                {
                    for (int i = 1; i < cbSpecial.Items.Count; i++)
                    {
                        if (string.Compare(CurrentSettings.SpecialAudioName, cbSpecial.Items[i].ToString(), true) == 0)
                        {
                            cbSpecial.SelectedIndex = i;
                            break;
                        }
                    }
                }

                // The refill selects the stored device when it is listed; otherwise nothing is
                // selected and this call turns pnlSpecial off until the user picks a device.
                cbSpecial_SelectedIndexChanged(cbSpecial, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the current settings.
        /// </summary>
        public CygSettings CurrentSettings
        {
            get { return m_settings; }
            // The clone keeps edits made by UpdatePreferences apart from the caller's object. A
            // null value throws here, before the try block below.
            set
            {
                m_settings = value.Clone();

                // Any exception while loading is logged and swallowed, so the controls after the
                // failing step keep their previous state.
                try
                {
                    chkOffHookVol.Checked = m_settings.UseOffhookVolume;
                    trackOffHookVol.Enabled = chkOffHookVol.Checked;

                    // TrackBar throws for values outside its 0 to 9 range, and that exception ends
                    // loading through the catch below.
                    trackRingVol.Value = m_settings.RingVolume;

                    // The checkbox is hidden and cleared when Config.ini turns the feature off. It
                    // is shown but greyed out and cleared when the OS major version is 5 or lower.
                    if (AllowCoreAudio())
                    {
                        chkCoreAudio.Visible = true;
                        if (OSVersionInfo.MajorVersion > 5)
                        {
                            // core audio is only offered from Vista on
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

                    // Arrays with fewer than 10 slots leave every special control unchanged. Slot
                    // layout: 0 cradle, 1 hook or head-hook, 2 ring, 3 local volume, 4 to 7 the F1
                    // to F4 codes, 8 off-hook level, 9 analog headset, 10 power (optional). A null
                    // array throws and is logged by the catch.
                    if (m_settings.SpecialSettings.Length >= 10)
                    {
                        chkCradle.Checked = m_settings.SpecialSettings[0].Equals("1");

                        // Slot 1 serves both hook and head-hook, and only the checkbox enabled at
                        // this moment receives it. The result therefore depends on the special
                        // device selection in effect before this setter runs.
                        if (chkHook.Enabled)
                        {
                            chkHook.Checked = m_settings.SpecialSettings[1].Equals("1");
                        }

                        if (chkHeadHook.Enabled)
                        {
                            chkHeadHook.Checked = m_settings.SpecialSettings[1].Equals("1");
                        }

                        chkRing.Checked = m_settings.SpecialSettings[2].Equals("1");

                        if (m_settings.SpecialSettings[3].Equals("1")) // local vol
                        {
                            cbLocalVol.SelectedIndex = 1;
                        }
                        else // line level
                        {
                            cbLocalVol.SelectedIndex = 0;
                        }

                        int val = 0;

                        // An empty slot clears the F1 selection. A slot that does not parse, or a
                        // code with no matching entry, leaves cbF1 as it was.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[4])) // f1
                        {
                            if (int.TryParse(m_settings.SpecialSettings[4], out val))
                            {
                                // Example: "262146" maps to SKey (base 262144), so cbF1 shows SKey
                                // and nud1 gets 2. "131084" matches an FKey entry exactly, so nud1
                                // is disabled.
                                FunctionCode temp = FindFunction(val);

                                if (temp != null)
                                {
                                    // Assigning SelectedItem raises cbF1_SelectedIndexChanged,
                                    // which sets nud1 to the range 1 to Count before the index is
                                    // written below.
                                    cbF1.SelectedItem = temp;

                                    if (temp.Value != val && temp.Count > 0)
                                    {
                                        // val now holds the index within the family, for example
                                        // 262146 - 262144 = 2.
                                        val -= temp.Value;
                                        // Maximum is raised for a stored index beyond the family's
                                        // Count, because NumericUpDown throws when Value falls
                                        // outside its range.
                                        if (val > nud1.Maximum)
                                        {
                                            nud1.Maximum = val;
                                        }
                                        nud1.Value = val;
                                    }
                                    else
                                    {
                                        // Exact codes and entries without a Count carry no index.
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


                        // F2 comes from slot 5 and is handled exactly like F1 above.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[5])) // f2
                        {
                            if (int.TryParse(m_settings.SpecialSettings[5], out val))
                            {
                                FunctionCode temp = FindFunction(val);

                                if (temp != null)
                                {
                                    cbF2.SelectedItem = temp;

                                    if (temp.Value != val && temp.Count > 0)
                                    {
                                        val -= temp.Value;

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


                        // F3 comes from slot 6 and is handled exactly like F1 above.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[6])) // f3
                        {
                            if (int.TryParse(m_settings.SpecialSettings[6], out val))
                            {
                                FunctionCode temp = FindFunction(val);

                                if (temp != null)
                                {
                                    cbF3.SelectedItem = temp;

                                    if (temp.Value != val && temp.Count > 0)
                                    {
                                        val -= temp.Value;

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

                        // F4 comes from slot 7 and is handled exactly like F1 above.
                        if (!string.IsNullOrEmpty(m_settings.SpecialSettings[7])) // f4
                        {
                            if (int.TryParse(m_settings.SpecialSettings[7], out val))
                            {
                                FunctionCode temp = FindFunction(val);

                                if (temp != null)
                                {
                                    cbF4.SelectedItem = temp;

                                    if (temp.Value != val && temp.Count > 0)
                                    {
                                        val -= temp.Value;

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
                        
                        // offhook audio level
                        if (int.TryParse(m_settings.SpecialSettings[8], out val))
                        {
                            // The level is clamped into the slider's range instead of throwing:
                            // "12" becomes 9 and "-3" becomes 0. Text that does not parse leaves
                            // the slider unchanged.
                            if (val < 0)
                            {
                                val = 0;
                            }

                            if (val > trackOffHookVol.Maximum)
                            {
                                val = trackOffHookVol.Maximum;
                            }

                            trackOffHookVol.Value = val;
                        }

                        chkAnalogHeadset.Checked = m_settings.SpecialSettings[9].Equals("1");

                        // With exactly 10 slots the power checkbox keeps its current state.
                        if (m_settings.SpecialSettings.Length > 10)
                        {
                            chkPower.Checked = m_settings.SpecialSettings[10].Equals("1");
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("AudioPrefs.CurrentSettings Error: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Reads Features/CoreAudio from Config.ini with true as the default. A missing file or any
        /// read error also leaves the result true.
        /// </summary>
        private bool AllowCoreAudio()
        {
            bool allow = true;

            try
            {
                string iniFullPath = Path.Combine(Application.StartupPath, CONFIG_FILE);

                if (File.Exists(iniFullPath))
                {
                    WinUtils.IniFile read = new WinUtils.IniFile(iniFullPath);
                    allow = read.ReadBoolean("Features", "CoreAudio", true);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("AudioPrefs.AllowCoreAudio Error {0}", ex.Message);
            }
            return allow;
        }

        /// <summary>
        /// True only when Connection/PbxType in Config.ini equals "Japan", ignoring case; a missing
        /// file or a read error gives false. The file is read on every access, so Initialize reads
        /// the property once into a local.
        /// </summary>
        private bool IsJapan
        {
            get
            {
                bool value = false;

                try
                {
                    string iniFullPath = Path.Combine(Application.StartupPath, CONFIG_FILE);

                    if (File.Exists(iniFullPath))
                    {
                        WinUtils.IniFile read = new WinUtils.IniFile(iniFullPath);

                        string pbx = read.ReadString("Connection", "PbxType", "SV8100");

                        if (string.Compare(pbx, "Japan", true) == 0)
                        {
                            value = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("AudioPrefs.IsJapan Error {0}", ex.Message);
                }
                return value;
            }
        }


        /// <summary>
        /// Maps a saved F-key code back to its list entry and first clamps numbered families to
        /// their base value; returns null when no entry matches. Examples: 1048586 becomes 1048576
        /// and returns DssKey (index 10); 262146 returns SKey; 5 becomes 0 and returns PKey (index
        /// 5); 0 returns the FKey8 entry; 131084 is matched as it is.
        /// </summary>
        private FunctionCode FindFunction(int val)
        {
            int temp = val;

            // The tests run from the largest base down, so each code lands in the highest family
            // whose base it exceeds.
            if (temp > 1048576) // dss key
            {
                temp = 1048576;
            }
            else if (temp > 524288) // pkey
            {
                temp = 524288;
            }
            else if (temp > 262144) // skey
            {
                temp = 262144;
            }
            else if (temp < 250) // none
            {
                // Codes below 250 are taken as PKey indexes, which are saved as the bare index
                // because the PKey base is 0.
                temp = 0;
            }

            foreach (FunctionCode code in m_functions)
            {
                if (code.Value == temp)
                {
                    // Two entries share the value 0: the fixed FKey8 code (Count 0) and PKey
                    // (Count 24). A stored 0 matches FKey8, which comes first in the list, while
                    // any other small code skips it and matches PKey. For nonzero values the first
                    // entry with that value wins.
                    if (temp != 0 || (val == temp || code.Count != 0))
                    {
                        return code;
                    }                        
                }
            }

            return null;
        }

        #region IPreferences Members

        /// <summary>
        /// Gets the name of the preference.
        /// </summary>
        /// <value>The name of the preference.</value>
        public string PreferenceName
        {
            get { return AUDIO; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CtiClientCommon.IPreferences"/> 
        /// is hidden.
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        public bool Hidden
        {
            // Never hidden; assignments are ignored.
            get { return false; }
            set {}
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Errors while building the lists or loading the settings are logged and swallowed.
            try
            {
                // The panel starts disabled unless a special device is already selected;
                // cbSpecial_SelectedIndexChanged refines this once a device is chosen.
                pnlSpecial.Enabled = (cbSpecial.SelectedIndex >= 0);

                FunctionCode temp;

                #region build audio function code list

                bool japan = IsJapan;

                // The suffix selects the Japanese or the default resource string for each key
                // description.
                string temp_localized_tag = "_A";
                if (japan)
                {
                    temp_localized_tag = "_AJ";
                }

                // "None" must stay first, because UpdatePreferences treats index 0 as no key and
                // writes an empty slot.
                temp = new FunctionCode();
                temp.Desc = Strings.GetString("None");
                temp.Value = -1;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("FKey1{0}", temp_localized_tag));
                temp.Value = 131084;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("FKey4{0}", temp_localized_tag));
                temp.Value = 131087;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("FKey5{0}", temp_localized_tag));
                temp.Value = 131088;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("FKey6{0}", temp_localized_tag));
                temp.Value = 131089;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("FKey7{0}", temp_localized_tag));
                // 250 sits exactly at the edge of FindFunction's below-250 rule, so it is matched
                // as it is and not taken as a PKey index.
                temp.Value = 250;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("FKey8{0}", temp_localized_tag));
                // Shares the value 0 with PKey. FindFunction returns this entry only for a stored
                // 0, which is also what UpdatePreferences writes for it, since its Count is 0.
                temp.Value = 0;
                m_functions.Add(temp);

                // The Japan list adds FKey9, JKey1 and JKey3 and leaves out FKey10; the remaining
                // entries are the same in both lists.
                if (japan)
                {
                    temp = new FunctionCode();
                    temp.Desc = Strings.GetString(Strings.Format("FKey9{0}", temp_localized_tag));
                    temp.Value = 251;
                    m_functions.Add(temp);
                }

                if (!japan)
                {
                    temp = new FunctionCode();
                    temp.Desc = Strings.GetString(Strings.Format("FKey10{0}", temp_localized_tag));
                    temp.Value = 131090;
                    m_functions.Add(temp);
                }

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("FKey13{0}", temp_localized_tag));
                temp.Value = 131096;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("FKey14{0}", temp_localized_tag));
                temp.Value = 131097;
                m_functions.Add(temp);

                if (japan)
                {
                    temp = new FunctionCode();
                    temp.Desc = Strings.GetString(Strings.Format("JKey1{0}", temp_localized_tag));
                    temp.Value = 131173;
                    m_functions.Add(temp);
                }

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("JKey2{0}", temp_localized_tag));
                temp.Value = 131166;
                m_functions.Add(temp);


                if (japan)
                {
                    temp = new FunctionCode();
                    temp.Desc = Strings.GetString(Strings.Format("JKey3{0}", temp_localized_tag));
                    temp.Value = 131167;
                    m_functions.Add(temp);
                }

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("JKey4{0}", temp_localized_tag));
                temp.Value = 131168;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("JKey5{0}", temp_localized_tag));
                temp.Value = 131169;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("JKey6{0}", temp_localized_tag));
                temp.Value = 131170;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("JKey7{0}", temp_localized_tag));
                temp.Value = 131171;
                m_functions.Add(temp);

                temp = new FunctionCode();
                temp.Desc = Strings.GetString(Strings.Format("JKey8{0}", temp_localized_tag));
                temp.Value = 131172;
                m_functions.Add(temp);

                // Numbered family with base 0, so a saved PKey code is just its index from 1 to
                // 24.
                temp = new FunctionCode();
                temp.Desc = Strings.GetString("PKey");
                temp.Value = 0;
                temp.Count = 24;
                m_functions.Add(temp);

                // Saved as 262144 plus an index from 1 to 4, for example 262147 for index 3.
                temp = new FunctionCode();
                temp.Desc = Strings.GetString("SKey");
                temp.Value = 262144; // 0x40000
                temp.Count = 4;
                m_functions.Add(temp);

                // Saved as 1048576 plus an index from 1 to 600, for example 1048586 for index 10.
                temp = new FunctionCode();
                temp.Desc = Strings.GetString("DssKey");
                temp.Value = 1048576; // 0x100000
                temp.Count = 600;
                m_functions.Add(temp);

                #endregion build
                
                // load into func keys
                cbF1.Items.Clear();
                cbF2.Items.Clear();
                cbF3.Items.Clear();
                cbF4.Items.Clear();

                // The same FunctionCode objects go into all four combos, so an entry found by
                // FindFunction can be selected in any of them.
                for (int i = 0; i < m_functions.Count; i++)
                {
                    cbF1.Items.Add(m_functions[i]);
                    cbF2.Items.Add(cbF1.Items[i]);
                    cbF3.Items.Add(cbF1.Items[i]);
                    cbF4.Items.Add(cbF1.Items[i]);
                }

                // Settings are reapplied now that the F-key combos are filled, because a setter
                // run before Initialize could not select any function entry. With no settings and
                // no owner, nothing is loaded.
                if (m_settings == null)
                {
                    if (m_owner != null)
                    {
                        CurrentSettings = m_owner.CygnusSettings;
                    }
                }
                else
                {
                    // Passing the stored clone back through the setter makes a fresh clone and
                    // reloads every control.
                    CurrentSettings = m_settings;
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("AudioPrefs.Initialize Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Updates the preferences.
        /// </summary>
        /// <returns>true if changes successfully updated; otherwise false</returns>
        public bool UpdatePreferences()
        {
            // Copies each control into the private settings clone and sets HasChanged for every
            // value that differs; HasChanged is never cleared here. Returns true on every path,
            // including after an exception, which is logged.
            try
            {
                // With no main device selected, the stored device name is kept.
                if (cbAudio.SelectedItem != null)
                {
                    string val = cbAudio.SelectedItem.ToString();
                    if (!(val.Equals(m_settings.AudioDeviceName)))
                    {
                        HasChanged = true;
                        m_settings.AudioDeviceName = val;
                    }
                }

                if (m_settings.RingVolume != trackRingVol.Value)
                {
                    HasChanged = true;
                    m_settings.RingVolume = trackRingVol.Value;
                }

                if (m_settings.UseCoreAudio != chkCoreAudio.Checked)
                {
                    HasChanged = true;
                    m_settings.UseCoreAudio = chkCoreAudio.Checked;
                }

                if (m_settings.UseOffhookVolume != chkOffHookVol.Checked)
                {
                    HasChanged = true;
                    m_settings.UseOffhookVolume = chkOffHookVol.Checked;
                }

                // Special device values are written only while cbSpecial is enabled. The options
                // array is written only while pnlSpecial is also enabled, so choosing "None" keeps
                // the old array.
                if (cbSpecial.Enabled)
                {
                    string val = m_settings.SpecialAudioName;
                    // Index 0 is "None" and is saved as an empty name. The comparison below
                    // ignores case, so a change of letter case alone does not set HasChanged.
                    if (!string.IsNullOrEmpty(cbSpecial.Text) && cbSpecial.SelectedIndex > 0)
                    {
                        m_settings.SpecialAudioName = cbSpecial.Text;
                    }
                    else
                    {
                        m_settings.SpecialAudioName = string.Empty;
                    }

                    // test changes
                    if (string.Compare(val, m_settings.SpecialAudioName, true) != 0)
                    {
                        HasChanged = true;
                    }

                    if (m_settings != null)
                    {
                        if (pnlSpecial.Enabled)
                        {
                            int val1;
                            // Uses the same layout the CurrentSettings setter reads. Slot 10
                            // (power) is always written, so a stored 10-slot array grows to 11
                            // slots and counts as a change.
                            string[] temp = new string[11];
                            if (chkCradle.Checked)
                            {
                                temp[0] = "1";
                            }
                            else
                            {
                                temp[0] = "0";
                            }

                            // Hook and head-hook share slot 1 and only the enabled one counts, so
                            // the saved flag follows the device branch chosen in
                            // cbSpecial_SelectedIndexChanged.
                            temp[1] = "0";
                            if (chkHook.Checked && chkHook.Enabled)
                            {
                                temp[1] = "1";
                            }

                            if (chkHeadHook.Checked && chkHeadHook.Enabled)
                            {
                                temp[1] = "1";
                            }

                            if (chkRing.Checked)
                            {
                                temp[2] = "1";
                            }
                            else
                            {
                                temp[2] = "0";
                            }

                            if (cbLocalVol.SelectedIndex > 0) // local vol
                            {
                                temp[3] = "1";
                            }
                            else // line level
                            {
                                temp[3] = "0";
                            }

                            // Index 0 ("None") or no selection gives an empty slot. Otherwise the
                            // code is the entry's Value, plus nud1 for numbered families: SKey
                            // with nud1 at 3 gives 262147 and PKey with nud1 at 5 gives 5.
                            // FindFunction turns these codes back into the same entry and index.
                            if (cbF1.SelectedIndex > 0)
                            {
                                FunctionCode code = (FunctionCode)cbF1.SelectedItem;
                                val1 = code.Value;

                                if ( code.Count > 0)
                                {
                                    val1 += System.Convert.ToInt32(nud1.Value);
                                }

                                temp[4] = val1.ToString();
                            }
                            else
                            {
                                temp[4] = string.Empty;
                            }

                            // The same encoding follows for F2 into slot 5, F3 into slot 6 and F4
                            // into slot 7.
                            if (cbF2.SelectedIndex > 0)
                            {
                                FunctionCode code = (FunctionCode)cbF2.SelectedItem;
                                val1 = code.Value;

                                if (code.Count > 0)
                                {
                                    val1 += System.Convert.ToInt32(nud2.Value);
                                }

                                temp[5] = val1.ToString();
                            }
                            else
                            {
                                temp[5] = string.Empty;
                            }


                            if (cbF3.SelectedIndex > 0)
                            {
                                FunctionCode code = (FunctionCode)cbF3.SelectedItem;
                                val1 = code.Value;

                                if (code.Count > 0)
                                {
                                    val1 += System.Convert.ToInt32(nud3.Value);
                                }

                                temp[6] = val1.ToString();
                            }
                            else
                            {
                                temp[6] = string.Empty;
                            }

                            if (cbF4.SelectedIndex > 0)
                            {
                                FunctionCode code = (FunctionCode)cbF4.SelectedItem;
                                val1 = code.Value;

                                if (code.Count > 0)
                                {
                                    val1 += System.Convert.ToInt32(nud4.Value);
                                }

                                temp[7] = val1.ToString();
                            }
                            else
                            {
                                temp[7] = string.Empty;
                            }

                            // offhook audio level
                            if(chkOffHookVol.Checked)
                            {
                                temp[8] = trackOffHookVol.Value.ToString();                    
                            }
                            else
                            {
                                // With the off-hook volume option off, the level is saved as "0"
                                // whatever the slider shows.
                                temp[8] = "0";
                            }

                            if (chkAnalogHeadset.Checked)
                            {
                                temp[9] = "1";
                            }
                            else
                            {
                                temp[9] = "0";
                            }

                            if (chkPower.Checked)
                            {
                                temp[10] = "1";
                            }
                            else
                            {
                                temp[10] = "0";
                            }

                            // A missing array, or one of a different length, counts as changed
                            // without comparing slots.
                            if (m_settings.SpecialSettings == null ||
                                m_settings.SpecialSettings.Length != temp.Length)
                            {
                                HasChanged = true;
                            }
                            else
                            {
                                // String inequality compares text, so only slots whose text
                                // differs set HasChanged.
                                for (int i = 0; i < temp.Length; i++)
                                {
                                    if (m_settings.SpecialSettings[i] != temp[i])
                                    {
                                        HasChanged = true;
                                    }
                                }
                            }

                            // The array is replaced even when no slot differs.
                            m_settings.SpecialSettings = temp;
                        }
                    }
                }                
            }
            catch (Exception e)
            {
                LogUtil.Log("AudioPrefs.UpdatePreferences Error: {0}", e.Message);
            }

            return true;
        }

        /// <summary>
        /// Cancels the changes.
        /// </summary>
        public void CancelChanges()
        {
            // Discards edits by reloading from the owner, whose settings the setter clones again;
            // Owner must be set before this is called.
            CurrentSettings = m_owner.CygnusSettings;
            HasChanged = false;
        }

        #endregion

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>The owner.</value>
        public ICtiClient Owner
        {
            get { return m_owner; }
            set { m_owner = value; }
        }

        /// <summary>
        /// Set by UpdatePreferences when any saved value differs; within this control only
        /// CancelChanges clears it.
        /// </summary>
        public bool HasChanged { get; set; }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox gbAudio;
        private System.Windows.Forms.CheckBox chkCoreAudio;
        private System.Windows.Forms.Panel pnlSpecial;
        private System.Windows.Forms.CheckBox chkPower;
        private System.Windows.Forms.NumericUpDown nud4;
        private System.Windows.Forms.NumericUpDown nud3;
        private System.Windows.Forms.NumericUpDown nud2;
        private System.Windows.Forms.NumericUpDown nud1;
        private System.Windows.Forms.ComboBox cbLocalVol;
        private System.Windows.Forms.Label lblVol;
        private System.Windows.Forms.CheckBox chkAnalogHeadset;
        private System.Windows.Forms.TrackBar trackOffHookVol;
        private System.Windows.Forms.ComboBox cbF4;
        private System.Windows.Forms.Label lblF4;
        private System.Windows.Forms.ComboBox cbF2;
        private System.Windows.Forms.Label lblF2;
        private System.Windows.Forms.ComboBox cbF3;
        private System.Windows.Forms.Label lblF3;
        private System.Windows.Forms.ComboBox cbF1;
        private System.Windows.Forms.Label lblF1;
        private System.Windows.Forms.CheckBox chkCradle;
        private System.Windows.Forms.CheckBox chkHeadHook;
        private System.Windows.Forms.CheckBox chkRing;
        private System.Windows.Forms.CheckBox chkOffHookVol;
        private System.Windows.Forms.CheckBox chkHook;
        private System.Windows.Forms.Label lblRing;
        private System.Windows.Forms.TrackBar trackRingVol;
        private System.Windows.Forms.ComboBox cbAudio;
        private System.Windows.Forms.Label lblAudio;
        private System.Windows.Forms.ComboBox cbSpecial;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the layout. The count fields have Minimum 1, both sliders run from 0 to 9
        /// starting at 5, and cbLocalVol holds two entries (0 line level, 1 local volume). The
        /// combo box and checkbox handlers above are wired up here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioPrefs));
            this.gbAudio = new System.Windows.Forms.GroupBox();
            this.chkCoreAudio = new System.Windows.Forms.CheckBox();
            this.pnlSpecial = new System.Windows.Forms.Panel();
            this.chkPower = new System.Windows.Forms.CheckBox();
            this.nud4 = new System.Windows.Forms.NumericUpDown();
            this.nud3 = new System.Windows.Forms.NumericUpDown();
            this.nud2 = new System.Windows.Forms.NumericUpDown();
            this.nud1 = new System.Windows.Forms.NumericUpDown();
            this.cbLocalVol = new System.Windows.Forms.ComboBox();
            this.lblVol = new System.Windows.Forms.Label();
            this.chkAnalogHeadset = new System.Windows.Forms.CheckBox();
            this.trackOffHookVol = new System.Windows.Forms.TrackBar();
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
            this.chkOffHookVol = new System.Windows.Forms.CheckBox();
            this.chkHook = new System.Windows.Forms.CheckBox();
            this.lblRing = new System.Windows.Forms.Label();
            this.trackRingVol = new System.Windows.Forms.TrackBar();
            this.cbAudio = new System.Windows.Forms.ComboBox();
            this.lblAudio = new System.Windows.Forms.Label();
            this.cbSpecial = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbAudio.SuspendLayout();
            this.pnlSpecial.SuspendLayout();
            this.nud4.BeginInit();
            this.nud3.BeginInit();
            this.nud2.BeginInit();
            this.nud1.BeginInit();
            this.trackOffHookVol.BeginInit();
            this.trackRingVol.BeginInit();
            this.SuspendLayout();
            // 
            // gbAudio
            // 
            this.gbAudio.Controls.Add(this.chkCoreAudio);
            this.gbAudio.Controls.Add(this.pnlSpecial);
            this.gbAudio.Controls.Add(this.lblRing);
            this.gbAudio.Controls.Add(this.trackRingVol);
            this.gbAudio.Controls.Add(this.cbAudio);
            this.gbAudio.Controls.Add(this.lblAudio);
            this.gbAudio.Controls.Add(this.cbSpecial);
            this.gbAudio.Controls.Add(this.label2);
            resources.ApplyResources(this.gbAudio, "gbAudio");
            this.gbAudio.Name = "gbAudio";
            this.gbAudio.TabStop = false;
            // 
            // chkCoreAudio
            // 
            resources.ApplyResources(this.chkCoreAudio, "chkCoreAudio");
            this.chkCoreAudio.Name = "chkCoreAudio";
            this.chkCoreAudio.UseVisualStyleBackColor = true;
            // 
            // pnlSpecial
            // 
            this.pnlSpecial.Controls.Add(this.chkPower);
            this.pnlSpecial.Controls.Add(this.nud4);
            this.pnlSpecial.Controls.Add(this.nud3);
            this.pnlSpecial.Controls.Add(this.nud2);
            this.pnlSpecial.Controls.Add(this.nud1);
            this.pnlSpecial.Controls.Add(this.cbLocalVol);
            this.pnlSpecial.Controls.Add(this.lblVol);
            this.pnlSpecial.Controls.Add(this.chkAnalogHeadset);
            this.pnlSpecial.Controls.Add(this.trackOffHookVol);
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
            this.pnlSpecial.Controls.Add(this.chkOffHookVol);
            this.pnlSpecial.Controls.Add(this.chkHook);
            resources.ApplyResources(this.pnlSpecial, "pnlSpecial");
            this.pnlSpecial.Name = "pnlSpecial";
            // 
            // chkPower
            // 
            resources.ApplyResources(this.chkPower, "chkPower");
            this.chkPower.Name = "chkPower";
            this.chkPower.UseVisualStyleBackColor = true;
            // 
            // nud4
            // 
            resources.ApplyResources(this.nud4, "nud4");
            this.nud4.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nud4.Name = "nud4";
            this.nud4.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nud3
            // 
            resources.ApplyResources(this.nud3, "nud3");
            this.nud3.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nud3.Name = "nud3";
            this.nud3.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nud2
            // 
            resources.ApplyResources(this.nud2, "nud2");
            this.nud2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nud2.Name = "nud2";
            this.nud2.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nud1
            // 
            resources.ApplyResources(this.nud1, "nud1");
            this.nud1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nud1.Name = "nud1";
            this.nud1.Value = new decimal(new int[] { 1, 0, 0, 0 });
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
            // trackOffHookVol
            // 
            resources.ApplyResources(this.trackOffHookVol, "trackOffHookVol");
            this.trackOffHookVol.LargeChange = 1;
            this.trackOffHookVol.Maximum = 9;
            this.trackOffHookVol.Name = "trackOffHookVol";
            this.trackOffHookVol.Value = 5;
            // 
            // cbF4
            // 
            this.cbF4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbF4.FormattingEnabled = true;
            resources.ApplyResources(this.cbF4, "cbF4");
            this.cbF4.Name = "cbF4";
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
            // chkOffHookVol
            // 
            resources.ApplyResources(this.chkOffHookVol, "chkOffHookVol");
            this.chkOffHookVol.Name = "chkOffHookVol";
            this.chkOffHookVol.UseVisualStyleBackColor = true;
            this.chkOffHookVol.CheckedChanged += new System.EventHandler(this.chkOffHookVol_CheckedChanged);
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
            this.cbAudio.SelectedIndexChanged += new System.EventHandler(this.cbAudio_SelectedIndexChanged);
            // 
            // lblAudio
            // 
            resources.ApplyResources(this.lblAudio, "lblAudio");
            this.lblAudio.Name = "lblAudio";
            // 
            // cbSpecial
            // 
            this.cbSpecial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbSpecial, "cbSpecial");
            this.cbSpecial.FormattingEnabled = true;
            this.cbSpecial.Name = "cbSpecial";
            this.cbSpecial.SelectedIndexChanged += new System.EventHandler(this.cbSpecial_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // AudioPrefs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbAudio);
            this.Name = "AudioPrefs";
            this.gbAudio.ResumeLayout(false);
            this.gbAudio.PerformLayout();
            this.pnlSpecial.ResumeLayout(false);
            this.pnlSpecial.PerformLayout();
            this.nud4.EndInit();
            this.nud3.EndInit();
            this.nud2.EndInit();
            this.nud1.EndInit();
            this.trackOffHookVol.EndInit();
            this.trackRingVol.EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
