/*
 * Loads the chat display settings from ChatControlSettings.Default into the controls, lets the
 * user change them, and writes them back and saves them in buttonOk_Clicked. The settings cover
 * the font, the colours for own, other and whisper messages, the background colour, the line break
 * after the header, and the auto-save flag and folder. Until then, fontDialog.Font holds the
 * working font and the BackColor of the four display labels holds the working colours. The Load
 * handler swaps the designer captions for localized strings. The reset button reads the shipped
 * defaults from the executable's .config and changes only the controls, not the stored settings.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Configuration;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Chat
{

    /// <summary>
    /// クラス<br></br>
    /// Class Name      : ChatSettingsControl<br></br>
    /// 機能概要        : チャット関連の設定情報を取り扱うGUIのクラス<br></br>
    /// </summary>
    public partial class ChatSettingsControl : UserControl, IUserSettingsGui
    {
        #region 変数及び定数

        /// <summary>
        /// 参照ボタンなどのダイアログを表示するボタンの表示文字列
        /// </summary>
        private const string DIALOG_ACTION_STRING = "...";

        #endregion

        #region プロパティ

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ<br></br>
        /// </summary>
        public ChatSettingsControl()
        {
            // InitializeComponent must run before anything else here, because every following line
            // assigns to controls it creates.
            InitializeComponent();

            // 内容を更新する
            ChatControlSettings.Default.Reload();

            // 展開時の初期値
            // フォント
            fontDialog.Font = ChatControlSettings.Default.ChatFont;
            // The font is shown only as its name and size in read-only boxes; the Font object
            // itself stays in fontDialog.Font, which is what buttonOk_Clicked stores.
            fontSelectTextBox.Text = ChatControlSettings.Default.ChatFont.Name;
            // Size is a float formatted with the current culture, so 9.75 may appear as "9.75" or
            // "9,75".
            fontSizeTextBox.Text = ChatControlSettings.Default.ChatFont.Size.ToString();
            // 色
            myColorDisplayLabel.BackColor = ChatControlSettings.Default.MyFontColor;
            // Each colour is kept as the BackColor of its display label, so the label is both the
            // swatch and the value later saved.
            otherColorDisplayLabel.BackColor = ChatControlSettings.Default.OtherFontColor;
            whisperColorDisplayLabel.BackColor = ChatControlSettings.Default.WhisperFontColor;
            backColorDisplayLabel.BackColor = ChatControlSettings.Default.ChatBackColor;
            // 改行
            changingLlineCheckBox.Checked = ChatControlSettings.Default.ChangingLine;
            // 自動保存
            autoSaveCheckBox.Checked = ChatControlSettings.Default.AutoSave;
            autoSavePlaceTextBox.Text = ChatControlSettings.Default.AutoSaveFolder;
            // Setting Checked raises CheckedChanged only when the value differs from the
            // designer's false, so these two lines also cover an unchanged value.
            autoSavePlaceTextBox.Enabled = autoSaveCheckBox.Checked;
            referenceButton.Enabled = autoSaveCheckBox.Checked;

            // The three dialogs are not placed in the components container, so the base Dispose
            // never releases them; this handler does.
            this.Disposed += new System.EventHandler(ChatSettingsControl_Disposed);
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// メソッド名 : ChatSettingsControl_Disposed<br></br>
        /// 機能概要 : このコントロールが、コントロールコレクションから削除された時に<br></br>
        ///            呼び出します。<br></br>
        /// </summary>
        private void ChatSettingsControl_Disposed(object sender, System.EventArgs e)
        {
            // Releases the font dialog; its Font may be the same object the settings hold after
            // OK.
            fontDialog.Dispose();

            colorDialog.Dispose();

            folderBrowserDialog.Dispose();
        }

        /// <summary>
        /// <br></br>
        /// Method Name      : buttonOk_Clicked<br></br>
        /// 機能概要        : このGUIが所属するフォームがOKで閉じられる時に呼び出されます。<br></br>
        /// </summary>
        public void buttonOk_Clicked(object sender, System.EventArgs e)
        {
            // The dialog's Font object itself is handed to the settings;
            // initializationButton_Click compares references so it does not dispose a font the
            // settings still use.
            ChatControlSettings.Default.ChatFont = fontDialog.Font;
            ChatControlSettings.Default.MyFontColor = myColorDisplayLabel.BackColor;
            ChatControlSettings.Default.OtherFontColor = otherColorDisplayLabel.BackColor;
            ChatControlSettings.Default.WhisperFontColor = whisperColorDisplayLabel.BackColor;
            ChatControlSettings.Default.ChatBackColor = backColorDisplayLabel.BackColor;
            ChatControlSettings.Default.ChangingLine = changingLlineCheckBox.Checked;
            ChatControlSettings.Default.AutoSave = autoSaveCheckBox.Checked;
            // The folder text is stored even when auto-save is off, and it may be empty if no
            // folder was ever chosen.
            ChatControlSettings.Default.AutoSaveFolder = autoSavePlaceTextBox.Text;

            // Writes the changed values to user-scoped storage; without this call they would last
            // only in memory until the next Reload.
            ChatControlSettings.Default.Save();
        }

        /// <summary>
        /// <br></br>
        /// Method Name      : ValidateSettings<br></br>
        /// 機能概要        : 設定情報チェック<br></br>
        /// 引き数          : なし<br></br>
        /// 戻り値          : true：エラーなし、false：エラーあり<br></br>
        /// </summary>
        public bool ValidateSettings()
        {
            // Hides the red warning label and returns true whatever the entered values are.
            labelValidate.Visible = false;
            return true;
        }
        #endregion

        #region コントロールイベント

        private void ChatSettingsControl_Load(object sender, System.EventArgs e)
        {
            // Each caption is looked up by key through MessageUtil, so the designer's Japanese
            // text shows only until Load runs.
            fontMenuLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_Font");
            fontExplanationLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_FontStyle");
            chatColorMenuLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_ChatColor");
            chatColorExplanationLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_ChatSetting");
            chatMyColorLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_MyColor");
            chatOtherColorLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_OtherColor");
            chatWhisperColorLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_WhisperColor");
            backCoolorMenuLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_ChatBGColor");
            backColorExplanationLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_ChatBGColorSet");
            headerStyleManuLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_HeaderStyle");
            headerStyleExplanationLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_ChageLineSet");
            changingLlineCheckBox.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_IsChangeLine");
            autoSaveMenuLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_AutoSave");
            autoSaveCheckBox.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_AutoSaveSet");
            autoSaveAheadLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_SaveAhead");
            // The lookup result gets "..." appended to mark a button that opens a dialog; for
            // example "Select" becomes "Select...".
            fontSelectButton.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_Select") + DIALOG_ACTION_STRING;
            myColorSelectButton.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_Select") + DIALOG_ACTION_STRING;
            otherColorSelectButton.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_Select") + DIALOG_ACTION_STRING;
            whisperColorSelectButton.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_Select") + DIALOG_ACTION_STRING;
            backColorSelectButton.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_Select") + DIALOG_ACTION_STRING;
            referenceButton.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_Reference") + DIALOG_ACTION_STRING;
            initializationButton.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_Initialize");
            fontStyleLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_LabelFontStyle");
            fontSizeLabel.Text = MessageUtil.GetMessageString("2_4_3_0 Chat_Setting_LabelFontSize");
        }

        private void fontSelectButton_Click(object sender, System.EventArgs e)
        {
            // On cancel, the text boxes keep their text and fontDialog.Font keeps the previous
            // font, so nothing changes.
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                // フォント文字列の表示
                fontSelectTextBox.Text = fontDialog.Font.Name;

                // フォントサイズ文字列の表示
                fontSizeTextBox.Text = fontDialog.Font.Size.ToString();
            }
        }

        private void myColorSelectButton_Click(object sender, System.EventArgs e)
        {
            // Seeds the shared colour dialog with the current swatch, so it opens on that colour;
            // on cancel the swatch keeps its old colour.
            colorDialog.Color = myColorDisplayLabel.BackColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                myColorDisplayLabel.BackColor = colorDialog.Color;
            }
        }

        private void otherColorSelectButton_Click(object sender, System.EventArgs e)
        {
            // Uses the same shared dialog as the other colour buttons; seeding it first keeps the
            // previous button's colour from carrying over.
            colorDialog.Color = otherColorDisplayLabel.BackColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                otherColorDisplayLabel.BackColor = colorDialog.Color;
            }
        }

        private void whisperColorSelectButton_Click(object sender, System.EventArgs e)
        {
            colorDialog.Color = whisperColorDisplayLabel.BackColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                whisperColorDisplayLabel.BackColor = colorDialog.Color;
            }
        }

        private void backColorSelectButton_Click(object sender, System.EventArgs e)
        {
            colorDialog.Color = backColorDisplayLabel.BackColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                backColorDisplayLabel.BackColor = colorDialog.Color;
            }
        }

        private void referenceButton_Click(object sender, System.EventArgs e)
        {
            // The path text box is disabled, so besides the reset button this dialog is the only
            // way its text changes.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                autoSavePlaceTextBox.Text = folderBrowserDialog.SelectedPath;
            }
        }
        /// <summary>
        /// Unchecking only disables the folder controls; the path text is kept and is still saved
        /// on OK.
        /// </summary>
        private void autoSaveCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            autoSavePlaceTextBox.Enabled = autoSaveCheckBox.Checked;
            referenceButton.Enabled = autoSaveCheckBox.Checked;
        }


        /// <summary>gets the default configuration value from the .config file, rather than from user.config</summary>
        /// <param name="key">the setting to get</param>
        /// <returns>the config from the .config file</returns>
        private string getDefaultConfiguration(string key)
        {
            // ConfigurationUserLevel.None opens the application's own .config. A missing section
            // group, section or key yields null and then an exception on the next dereference,
            // which each caller catches to use the fallback.
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            ConfigurationSectionGroup sectionGroup = config.GetSectionGroup("userSettings");
            ClientSettingsSection section = (ClientSettingsSection)sectionGroup.Sections["CALTETIX.Softphone.DataMeeting.Chat.ChatControlSettings"];
            SettingElement element = section.Settings.Get(key);
            // Changes only the in-memory element; the configuration is never saved here.
            element.SerializeAs = SettingsSerializeAs.String;

            SettingValueElement value = element.Value;
            // Returns the text inside the value element. An empty value element has no first
            // child, so this throws and the caller falls back to DefaultValue.
            string setting = value.ValueXml.FirstChild.Value;

            return setting;
        }

        /// <summary>
        /// Resets only the controls to defaults; the stored settings change only if the user then
        /// confirms with OK.
        /// </summary>
        private void initializationButton_Click(object sender, System.EventArgs e)
        {
            // Disposes the font being replaced unless the settings still hold it. Every later read
            // of fontDialog.Font in this method comes after one of the two assignments below.
            if (!object.ReferenceEquals(fontDialog.Font, ChatControlSettings.Default.ChatFont))
            {
                fontDialog.Font.Dispose();
            }
            // フォント
            try
            {
                // FontConverter parses text of the form "name, 9pt" into a new Font. If the config
                // read or the parse throws, the catch parses the property's DefaultValue string
                // instead.
                fontDialog.Font = (Font)new FontConverter().ConvertFromString(getDefaultConfiguration("ChatFont"));
            }
            catch
            {
                fontDialog.Font = (Font)new System.Drawing.FontConverter().ConvertFromString(
                    (string)ChatControlSettings.Default.Properties["ChatFont"].DefaultValue);
            }

            // Refreshes both read-only boxes from whichever font the try or the catch produced.
            fontSelectTextBox.Text = fontDialog.Font.Name;
            fontSizeTextBox.Text = fontDialog.Font.Size.ToString();
            // 色
            try
            {
                // ColorConverter accepts a colour name or a component list, for example "0, 0,
                // 255" for pure blue.
                myColorDisplayLabel.BackColor = (Color)new ColorConverter().ConvertFromString(getDefaultConfiguration("MyFontColor"));
            }
            catch
            {
                myColorDisplayLabel.BackColor = (Color)new System.Drawing.ColorConverter().ConvertFromString(
                    (string)ChatControlSettings.Default.Properties["MyFontColor"].DefaultValue);
            }

            try
            {
                // Each setting has its own try, so one unreadable entry falls back alone and the
                // rest still come from the config file.
                otherColorDisplayLabel.BackColor = (Color)new ColorConverter().ConvertFromString(getDefaultConfiguration("OtherFontColor"));
            }
            catch
            {
                otherColorDisplayLabel.BackColor = (Color)new System.Drawing.ColorConverter().ConvertFromString(
                    (string)ChatControlSettings.Default.Properties["OtherFontColor"].DefaultValue);
            }

            try
            {
                whisperColorDisplayLabel.BackColor = (Color)new ColorConverter().ConvertFromString(getDefaultConfiguration("WhisperFontColor"));
            }
            catch
            {
                whisperColorDisplayLabel.BackColor = (Color)new System.Drawing.ColorConverter().ConvertFromString(
                    (string)ChatControlSettings.Default.Properties["WhisperFontColor"].DefaultValue);
            }

            try
            {
                backColorDisplayLabel.BackColor = (Color)new ColorConverter().ConvertFromString(getDefaultConfiguration("ChatBackColor"));
            }
            catch
            {
                backColorDisplayLabel.BackColor = (Color)new System.Drawing.ColorConverter().ConvertFromString(
                    (string)ChatControlSettings.Default.Properties["ChatBackColor"].DefaultValue);
            }

            // 改行
            try
            {
                // Convert.ToBoolean accepts "True" or "False" in any case; any other text throws
                // FormatException and selects the fallback.
                changingLlineCheckBox.Checked = System.Convert.ToBoolean(getDefaultConfiguration("ChangingLine"));
            }
            catch
            {
                changingLlineCheckBox.Checked = System.Convert.ToBoolean(
                        ChatControlSettings.Default.Properties["ChangingLine"].DefaultValue);
            }

            // 自動保存
            try
            {
                // When this changes the value, CheckedChanged also re-enables or disables the
                // folder text box and reference button.
                autoSaveCheckBox.Checked = System.Convert.ToBoolean(getDefaultConfiguration("AutoSave"));
            }
            catch
            {
                autoSaveCheckBox.Checked = System.Convert.ToBoolean(
                    ChatControlSettings.Default.Properties["AutoSave"].DefaultValue);
            }
            try
            {
                // An empty configured folder has no XML text node, so getDefaultConfiguration
                // throws and the property's DefaultValue is used.
                autoSavePlaceTextBox.Text = System.Convert.ToString(getDefaultConfiguration("AutoSaveFolder"));
            }
            catch
            {
                autoSavePlaceTextBox.Text = System.Convert.ToString(
                    ChatControlSettings.Default.Properties["AutoSaveFolder"].DefaultValue);
            }
        }

        #endregion
    }
    
}
