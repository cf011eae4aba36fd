/*
 * A settings page that edits four video settings: auto-start mode, sending quality, and the
 * capture device's GUID and name. The constructor copies the saved VideoControlSettings values
 * into fields. Radio-button and combo-box handlers overwrite those fields as the user picks.
 * buttonOk_Clicked writes the fields back and saves them, so nothing is persisted before then. On
 * Load, the page fills in its texts, checks the buttons that match the fields and lists the
 * capture devices. The reset button restores only quality and auto-start from the configured
 * defaults.
 */
using System;
using System.Windows.Forms;
using System.Configuration;
using System.Security.Cryptography;
using System.Data;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    public partial class VideoSettingsControl : UserControl, IUserSettingsGui
    {

        /// <summary>
        /// Holds an AutoStart value as an int; videoQuality likewise holds a VideoQuality value.
        /// Both are pending edits until buttonOk_Clicked saves them.
        /// </summary>
        private int autoStart;
        private int videoQuality;
        private Guid captureDeviceGuid;
        private string captureDeviceName;
        /// <summary>
        /// Rows are added in the same order the combo box shows them, so a combo SelectedIndex is
        /// used directly as a row index here.
        /// </summary>
        private DataTable dataTable;

        public VideoSettingsControl()
        {
            InitializeComponent();

            // This runs after InitializeComponent. Checking the send/receive button in
            // InitializeComponent already raised its handler, and the assignments below overwrite
            // that with the saved values.
            VideoControlSettings.Default.Reload();
            videoQuality = VideoControlSettings.Default.VideoQuality;
            autoStart = VideoControlSettings.Default.AutoStart;
            captureDeviceGuid = VideoControlSettings.Default.CaptureDeviceGuid;
            captureDeviceName = VideoControlSettings.Default.CaptureDeviceName;

            this.dataTable = new DataTable();
            this.Disposed += new EventHandler(VideoSettingsControl_Disposed);
        }

        void VideoSettingsControl_Disposed(object sender, EventArgs e)
        {
            dataTable.Dispose();
        }

        #region IUserSettingGui メンバ
        
        /// <summary>
        /// 設定の登録ボタンが押された時の処理。
        /// </summary>
        public void buttonOk_Clicked(object sender, EventArgs e)
        {
            // Copies whatever the handlers last wrote, including a device picked in the combo box
            // or restored by the reset button, then persists all four values with one Save call.
            VideoControlSettings.Default.VideoQuality = videoQuality;
            VideoControlSettings.Default.AutoStart = autoStart;
            VideoControlSettings.Default.CaptureDeviceGuid = captureDeviceGuid;
            VideoControlSettings.Default.CaptureDeviceName = captureDeviceName;
            VideoControlSettings.Default.Save();
        }

        /// <summary>
        /// 入力チェック。
        /// </summary>
        /// <returns>入力チェック結果。</returns>
        public bool ValidateSettings()
        {
            
            // Always reports success because every value comes from a fixed radio choice or a
            // device listed by the system.
            return true;
        }

        #endregion
        /// <summary>
        /// 設定画面に合わせてラジオボタンの状態の書き変え
        /// </summary>
        private void ChangeRadioButton()
        {
            // A value matching no case checks no button, so the previously checked buttons stay as
            // they were and the field keeps its out-of-range value.
            switch (autoStart)
            {
                case (int)AutoStart.SendingReceiving:
                    this.ReceivingSendingRadioButton.Checked = true;
                    break;
                case (int)AutoStart.Receiving:
                    this.ReceivingRadioButton.Checked = true;
                    break;
                case (int)AutoStart.None:
                    this.NoneRadioButton.Checked = true;
                    break;
            }
            switch (videoQuality)
            {
                case (int)VideoQuality.Low:
                    this.LowRadioButton.Checked = true;
                    break;
                case (int)VideoQuality.Normal:
                    this.NormalRadioButton.Checked = true;
                    break;
                case (int)VideoQuality.High:
                    this.HighRadioButton.Checked = true;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// 送受信する設定のラジオボタンが押されたときの処理
        /// </summary>
        private void ReceivingSendingRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged is raised when this button is unchecked as well as when it is
            // checked. The handler assigns its value either way, so autoStart ends up as the value
            // of whichever button's event came last.
            this.autoStart = (int)AutoStart.SendingReceiving;
        }

        /// <summary>
        /// 受信のみのラジオボタンが押された時の処理
        /// </summary>
        private void ReceivingRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.autoStart = (int)AutoStart.Receiving;
        }

        /// <summary>
        /// 送受信なしのラジオボタンが押されたときの処理
        /// </summary>
        private void NoneRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.autoStart = (int)AutoStart.None;
        }
        
        /// <summary>
        /// 高品質ラジオボタンが押された時の処理
        /// </summary>
        private void HighRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.videoQuality = (int)VideoQuality.High;
        }

        /// <summary>
        /// 標準品質ラジオボタンが押された時の処理
        /// </summary>
        private void NormalRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.videoQuality = (int)VideoQuality.Normal;
        }

        /// <summary>
        /// 低品質ラジオボタンが押された時の処理
        /// </summary>
        private void LowRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.videoQuality = (int)VideoQuality.Low;
        }

        /// <summary>
        /// セッティング画面がロードされたときの処理
        /// </summary>
        private void VideoSettingsControl_Load(object sender, EventArgs e)
        {
            this.AutoStartLabel.Text = MessageUtil.GetMessageString("2_2_4_0 Video_Setting_AutoStart");
            this.ReceivingSendingRadioButton.Text = MessageUtil.GetMessageString("2_2_4_0 Video_Setting_SendReceive");
            this.ReceivingRadioButton.Text = MessageUtil.GetMessageString("2_2_4_0 Video_Setting_Receive");
            this.NoneRadioButton.Text = MessageUtil.GetMessageString("2_2_4_0 Video_Setting_Manual");
            this.VideoQualityLabel.Text = MessageUtil.GetMessageString("2_2_4_0 Video_Setting_VideoQuality");
            this.HighRadioButton.Text = MessageUtil.GetMessageString("2_2_4_0 Video_Setting_High");
            this.NormalRadioButton.Text = MessageUtil.GetMessageString("2_2_4_0 Video_Setting_Normal");
            this.LowRadioButton.Text = MessageUtil.GetMessageString("2_2_4_0 Video_Setting_Low");
            this.CaptureDeviceLabel.Text = MessageUtil.GetMessageString("2_2_4_0 Video_Setting_CaputureDevice");
            this.InitializeButton.Text = MessageUtil.GetMessageString("2_2_4_0 Video_Setting_Initialize");
            // Runs after the texts are set. The Checked changes it makes raise the handlers, which
            // write back the same values.
            ChangeRadioButton();

            dataTable.Columns.Add("DeviceName", typeof(string));
            dataTable.Columns.Add("Guid", typeof(Guid));
            CaptureDeviceSelector selector = new CaptureDeviceSelector();
            CaptureDeviceSelector.DeviceInfo[] devices = selector.GetVideoDeviceInfo();
            // With no device list, the combo box stays unbound, and the saved GUID and name pass
            // unchanged to buttonOk_Clicked.
            if (devices == null) {
                return;   // デバイスがなければfinish
            }
        
            foreach (CaptureDeviceSelector.DeviceInfo device in devices)
            {
                DataRow dataRow = dataTable.NewRow();
                dataRow["DeviceName"] = device.DeviceName;
                dataRow["Guid"] = (System.Guid)device.Guid;
                dataTable.Rows.Add(dataRow);
            }

            // The saved name is copied before binding. Binding a non-empty table selects its first
            // row, and SelectedIndexChanged then overwrites captureDeviceName with that row's
            // name.
            String captureDevice = captureDeviceName;
            this.CaptureDeviceComboBox.DataSource = dataTable;
            this.CaptureDeviceComboBox.DisplayMember = "DeviceName";
            // Selects the row whose name equals the saved name; if several rows share that name,
            // the last one wins. If none matches, the first row stays selected, and its GUID and
            // name become the pending setting.
            foreach (DataRowView item in this.CaptureDeviceComboBox.Items)
            {
                if (captureDevice.Equals(item["DeviceName"]))
                {
                    this.CaptureDeviceComboBox.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// 指定キーのデフォルト値を取得する
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns>値</returns>
        private string getDefaultConfiguration(string key)
        {
            // Reads the default from the application's own config file, not the per-user file that
            // Save writes, so values the user has saved do not affect the result. A missing
            // section, setting or value node throws, and InitializeButton_Click catches that.
            Configuration exeConfiguration
                = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            ConfigurationSectionGroup sectionGroup
                 = exeConfiguration.GetSectionGroup("userSettings");
            ClientSettingsSection section;
            section = (ClientSettingsSection)sectionGroup.Sections["CALTETIX.Softphone.DataMeeting.Video.VideoControlSettings"];
            SettingElement setting = section.Settings.Get(key);
            setting.SerializeAs = SettingsSerializeAs.String;
            SettingValueElement value = setting.Value;
            // Returns the raw text inside the value element; for example, a text of 2 later
            // becomes the int 2 through Convert.ToInt32.
            string serializedData = value.ValueXml.FirstChild.Value;
            return serializedData;
        }
    
        /// <summary>
        /// 初期設定に戻すボタンが押された時に呼ばれる処理
        /// </summary>
        private void InitializeButton_Click(object sender, EventArgs e)
        {
            try
            {
                // If the config lookup or the conversion throws, the DefaultValue declared on the
                // settings property is used instead. The capture device is not reset, and nothing
                // is saved until buttonOk_Clicked.
                videoQuality = Convert.ToInt32(getDefaultConfiguration("VideoQuality"));
            }
            catch
            {
                videoQuality = Convert.ToInt32(VideoControlSettings.Default.Properties["VideoQuality"].DefaultValue);
            }
            try
            {
                autoStart = Convert.ToInt32(getDefaultConfiguration("AutoStart"));
            }
            catch 
            { 
                autoStart = Convert.ToInt32(VideoControlSettings.Default.Properties["AutoStart"].DefaultValue); 
            }
            ChangeRadioButton();
        }

        /// <summary>
        /// ビデオデバイス一覧が選択された時の処理
        /// </summary>
        private void CaptureDeviceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Disposing check skips reading the table while the control is being torn down.
            if (!this.Disposing)
            {
                this.captureDeviceGuid = (Guid)this.dataTable.Rows[CaptureDeviceComboBox.SelectedIndex]["Guid"];
                this.captureDeviceName = (string)this.dataTable.Rows[CaptureDeviceComboBox.SelectedIndex]["DeviceName"];
            }
        }
    }
  
    #region ScrollbarStyleChangedEventArgs
    /// <summary>
    /// Contain the scroll style info.
    /// </summary>
    internal class ScrollbarStyleChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the VScroll.
        /// </summary>
        public bool VScroll
        {
            get { return _vScroll; }
        }

        /// <summary>
        /// Gets the HScroll.
        /// </summary>
        public bool HScroll
        {
            get { return _hScroll; }
        }

        private bool _vScroll;
        private bool _hScroll;

        /// <summary>
        /// Note the parameter order: horizontal first, then vertical.
        /// </summary>
        internal ScrollbarStyleChangedEventArgs(bool hScroll, bool vScroll)
        {
            _hScroll = hScroll;
            _vScroll = vScroll;
        }
    }
    #endregion
}
