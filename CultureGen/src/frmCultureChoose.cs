/*
 * Lets the user pick one of the cultures found in the source folder and applies it. On load the
 * combo box gets the invariant culture first, then each Program.Languages entry whose folder still
 * exists under LanguagePath, with the entry matching Program.CurrentCulture preselected. Update
 * optionally deletes the previous culture's target folder, runs Program.CopyFiles for the chosen
 * culture and closes; picking the first entry clears the saved locale instead.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace CultureGen
{
    public partial class frmCultureChoose : Form
    {
        /// <summary>
        /// When empty at load time it is taken from the settings' SourcePath.
        /// </summary>
        internal string LanguagePath = string.Empty;
        /// <summary>
        /// Name of the preselected culture; stays empty when none matched.
        /// </summary>
        internal string ExistingLanguage = string.Empty;

        /// <summary>
        /// Wraps a culture so the combo box displays its DisplayName.
        /// </summary>
        internal class CultureMap
        {
            internal CultureInfo Culture;

            internal CultureMap(CultureInfo ci)
            {
                Culture = ci;
            }

            public override string ToString()
            {
                return Culture.DisplayName;
            }
        }

        public frmCultureChoose()
        {
            InitializeComponent();
        }

        internal bool CopyFiles(CultureInfo culture)
        {
            return Program.CopyFiles(culture);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Index 0 is the invariant entry and -1 means nothing selected; both clear the locale
            // instead of copying anything.
            if (cbCulture.SelectedIndex > 0)
            {
                Cursor = Cursors.WaitCursor;

                CultureMap cm = cbCulture.SelectedItem as CultureMap;

                if (chkDelete.Checked && !string.IsNullOrEmpty(ExistingLanguage))
                {
                    Program.DeleteCulture(ExistingLanguage);
                }

                // The result is ignored; failures appear only in the log.
                CopyFiles(cm.Culture);

                Cursor = Cursors.Default;
            }
            else
            {
                Program.MySettings.Locale = string.Empty;
            }
            Close();
        }

        private void frmCultureChoose_Load(object sender, EventArgs e)
        {
            TopMost = true;
            try
            {
                if (string.IsNullOrEmpty(LanguagePath))
                {
                    LanguagePath = Program.MySettings.SourcePath;
                }

                CultureInfo ci = CultureInfo.InvariantCulture;
                CultureMap cm = new CultureMap(ci );
                cbCulture.Items.Add(cm);

                // The invariant name is empty, so it matches only when the current culture is
                // empty, as after a previous run that chose this entry.
                if (string.Compare(ci.Name, Program.CurrentCulture, true) == 0)
                {
                    cbCulture.SelectedItem = cm;
                    ExistingLanguage = ci.Name;
                }

                for (int i = 0; i < Program.Languages.Count; i++ )
                {
                    ci = Program.Languages[i];

                    if (string.IsNullOrEmpty(ci.Name))
                        continue;

                    // Rechecks each folder because LanguagePath may differ from the path
                    // LoadLanguages scanned.
                    string checkDir = LanguagePath + "\\" + ci.Name;
                    if (Directory.Exists(checkDir))
                    {
                        cm = new CultureMap(ci);
                        cbCulture.Items.Add( cm );

                        if (string.Compare(ci.Name, Program.CurrentCulture, true) == 0)
                        {
                            cbCulture.SelectedItem = cm;
                            ExistingLanguage = ci.Name;
                        }
                    }

                }
            }
            catch (Exception xe )
            {
                Program.Log("frmCultureChoose.Load Error: " + xe.Message);

                // Closing here lets Main carry on and save the settings unchanged.
                Close();
            }


        }
    }
}
