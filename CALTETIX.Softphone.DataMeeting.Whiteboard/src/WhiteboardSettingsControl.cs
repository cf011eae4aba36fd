#region
// <summary>
// ホワイトボード入力コントールクラス
// </summary>
#endregion

using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;
namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    public partial class WhiteboardSettingsControl : UserControl,IUserSettingsGui
    {
        /// <summary>
        /// Filled only by textBoxAutoSaveFolder_TextChanged. buttonOk_Clicked saves it even when
        /// auto-save is off, so it must always track the text box.
        /// </summary>
        private string autoSavePath = string.Empty;
        /// <summary>
        /// The constructor overwrites this from the stored setting before the control is shown, so
        /// the initializer value is never saved.
        /// </summary>
        private bool autoSave = true;
        private const string OPENDIALOG_TEXT = "...";
        private bool printQuality = false;
        /// <summary>
        /// This is a separate instance rather than WhiteboardControlSettings.Default. Loading,
        /// default lookup and Save all go through this one object.
        /// </summary>
        private WhiteboardControlSettings settings = new WhiteboardControlSettings();
        
        public WhiteboardClientSettings ClientSettings
        {
            get { return clientSettings; }
            set { clientSettings = value; }
        }
        private WhiteboardClientSettings clientSettings = new WhiteboardClientSettings();
        public WhiteboardSettingsControl()
        {
            InitializeComponent();
            // ここからは、設定値の初期化です。
            this.folderBrowserDialog.SelectedPath = this.settings.AutoSaveFolder;
            this.autoSave = this.settings.AutoSave;
            this.printQuality = this.clientSettings.PrintQuality;

            // folderBrowserDialog is not added to components, so Dispose(bool) would not release
            // it. This handler disposes it instead.
            this.Disposed += new EventHandler(WhiteboardSettingsControl_Disposed);
        }

        void WhiteboardSettingsControl_Disposed(object sender, EventArgs e)
        {
            this.folderBrowserDialog.Dispose();
        }

        /// <summary>
        /// This saves the pending field values, not the controls directly: first the auto-save pair
        /// into settings, then print quality into clientSettings, each with its own Save call.
        /// </summary>
        public void buttonOk_Clicked(object sender, EventArgs e)
        {
            settings.AutoSave = this.autoSave;
            settings.AutoSaveFolder = this.autoSavePath;
            settings.Save();
            this.clientSettings.PrintQuality = printQuality;
            this.clientSettings.Save();
        }


        /// <summary>
        /// This always returns true. It only hides the error label and does no folder check.
        /// </summary>
        public bool ValidateSettings()
        {
            this.labelValidate.Visible = false;

            return true;
        }

        /// <summary>
        /// Setting Checked may fire CheckedChanged, which already syncs the fields and enabled
        /// states. When the stored value is false, though, Checked does not change and no event
        /// fires, so the two lines after it set Enabled themselves. Setting the text box next fires
        /// TextChanged and fills autoSavePath.
        /// </summary>
        private void WhiteboardSettingsControl_Load(object sender, EventArgs e)
        {
            this.checkBoxAutoSave.Checked = this.settings.AutoSave;
            // 自動保存する場合だけ、入力可能
            this.textBoxAutoSaveFolder.Enabled = this.checkBoxAutoSave.Checked;
            this.buttonAutoSaveFolderReference.Enabled = this.checkBoxAutoSave.Checked;
            this.textBoxAutoSaveFolder.Text = this.settings.AutoSaveFolder;
            this.checkBoxPrintQuality.Checked = this.clientSettings.PrintQuality;

            // 言語の設定
            // 自動保存
            labelAutoSave.Text = MessageUtil.GetMessageString("2_3_6_0_Whiteboard_Setting_AutoSaveTitle");
            // 保存先：
            labelAutoSaveFolder.Text = MessageUtil.GetMessageString("2_3_6_0_Whiteboard_Setting_AutoSave_FolderLabel");
            // 自動保存する
            this.checkBoxAutoSave.Text = MessageUtil.GetMessageString("2_3_6_0_Whiteboard_Setting_AutoSave_CheckBox");
            // 参照..
            buttonAutoSaveFolderReference.Text = MessageUtil.GetMessageString("2_3_6_0_Whiteboard_Setting_AutoSave_Button") + OPENDIALOG_TEXT;
            // 初期設定に戻す
            this.buttonDefault.Text = MessageUtil.GetMessageString("2_3_6_0_Whiteboard_Setting_Initialize");
            // 資料登録
            labelRegisterDocument.Text = MessageUtil.GetMessageString("2_3_6_0_Whiteboard_Setting_RegisterDocument");
            // 印刷品質設定
            this.checkBoxPrintQuality.Text = MessageUtil.GetMessageString("2_3_6_0_Whiteboard_Setting_RegisterDocument_PrintQuality");
        }

        /// <summary>
        /// The dialog starts from the saved folder, not from what is typed in the box. If that
        /// folder does not exist, it falls back to the user's documents folder. Only an OK result
        /// copies the path into the text box, which updates autoSavePath through TextChanged.
        /// </summary>
        private void buttonAutoSaveFolderReference_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(this.settings.AutoSaveFolder))
            {
                this.folderBrowserDialog.SelectedPath = this.settings.AutoSaveFolder;
            }
            else
            {
                this.folderBrowserDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            DialogResult result = this.folderBrowserDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.textBoxAutoSaveFolder.Text = this.folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// This opens the application's exe configuration and returns the text of the first XML
        /// node under the setting's value. If the group, section or key is missing, or the value
        /// has no child node, a null dereference throws, and buttonDefault_Click catches it.
        /// </summary>
        private string getDefaultConfiguration(string key, string sectionGroup, string sections)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            ConfigurationSectionGroup grp = config.GetSectionGroup(sectionGroup);
            ClientSettingsSection sec = (ClientSettingsSection)grp.Sections[sections];

            SettingElement element = sec.Settings.Get(key);
            // This changes the element in memory only; the configuration is not saved here.
            element.SerializeAs = SettingsSerializeAs.String;
            SettingValueElement el = element.Value;
            return el.ValueXml.FirstChild.Value;
        }

        /// <summary>
        /// Each setting is restored on its own, so a failure on one still lets the others load.
        /// Only the controls change: their handlers update the fields, and nothing is stored until
        /// buttonOk_Clicked.
        /// </summary>
        private void buttonDefault_Click(object sender, EventArgs e)
        {
            // app.configの内容を反映させる
            try
            {
                this.checkBoxAutoSave.Checked = Convert.ToBoolean(getDefaultConfiguration("AutoSave", "userSettings", "CALTETIX.Softphone.DataMeeting.Whiteboard.WhiteboardControlSettings"));
            }
            catch
            {
                // The fallback is the DefaultSettingValue attribute string "False", which
                // Convert.ToBoolean turns into false.
                this.checkBoxAutoSave.Checked = Convert.ToBoolean(this.settings.Properties["AutoSave"].DefaultValue);
            }

            try
            {
                this.textBoxAutoSaveFolder.Text = Convert.ToString(getDefaultConfiguration("AutoSaveFolder", "userSettings", "CALTETIX.Softphone.DataMeeting.Whiteboard.WhiteboardControlSettings"));
            }
            catch
            {
                this.textBoxAutoSaveFolder.Text = Convert.ToString(this.settings.Properties["AutoSaveFolder"].DefaultValue);
            }

            try
            {
                checkBoxPrintQuality.Checked = Convert.ToBoolean(getDefaultConfiguration("PrintQuality", "userSettings", "CALTETIX.Softphone.DataMeeting.Whiteboard.WhiteboardClientSettings"));
            }
            catch
            {
                this.checkBoxPrintQuality.Checked = Convert.ToBoolean(this.clientSettings.Properties["PrintQuality"].DefaultValue);
            }
        }

        /// <summary>
        /// This keeps the saved flag and the folder inputs in step, so the folder can be edited
        /// only while auto-save is checked.
        /// </summary>
        private void checkBoxAutoSave_CheckedChanged(object sender, EventArgs e)
        {
            this.autoSave = this.checkBoxAutoSave.Checked;

            this.textBoxAutoSaveFolder.Enabled = this.checkBoxAutoSave.Checked;
            this.buttonAutoSaveFolderReference.Enabled = this.checkBoxAutoSave.Checked;
        }

        private void textBoxAutoSaveFolder_TextChanged(object sender, EventArgs e)
        {
            autoSavePath = this.textBoxAutoSaveFolder.Text;
        }

        private void checkBoxPrintQuality_CheckedChanged(object sender, EventArgs e)
        {
            this.printQuality = checkBoxPrintQuality.Checked;
        }
    }
}
