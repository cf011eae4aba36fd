/*
 * Shows a fixed, topmost dialog that lists video capture devices in a drop-down and saves the
 * chosen device's Guid and name to VideoControlSettings when OK is clicked. On Load the form
 * replaces its texts with localized messages, fills a two-column DataTable (DeviceName, Guid) from
 * CaptureDeviceSelector and binds it to the combo box. SelectedIndexChanged copies the selected
 * row into the captureDeviceGuid and captureDeviceName fields. The OK handler only persists those
 * fields, so it saves whatever the last successful selection change stored, or Guid.Empty and an
 * empty name if none did.
 */
using System;
using System.Windows.Forms;
using System.Data;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper;

using CALTETIX.Rtc.RtcLoggingNet;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// CaptureDeviceDialog
    /// </summary>
	public class CaptureDeviceDialog : Form
	{
		//Capture Device Guid
		private Guid captureDeviceGuid;
		//Capture Device Name
		private string captureDeviceName;
        // DataTable
        private DataTable dataTable;

        /// <summary>
        /// ロギングライブラリのインスタンス
        /// </summary>
        private LoggingNet _loggingNet;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label ExplanationLabel;
        private System.Windows.Forms.ComboBox comboBoxCaptureDevice;
        private System.Windows.Forms.Button buttonOK;

		public CaptureDeviceDialog()
		{
            //初期化処理
            InitializeComponent();

            //デバイスGuid格納変数の初期化
            captureDeviceGuid = Guid.Empty;
            // These empty defaults are what OK saves when no selection was ever read, for example
            // when no devices were found.
            captureDeviceName = string.Empty;

            //初期化
            dataTable = new DataTable();

            // ロギング初期化
            _loggingNet = LogUtil.CreateGuiLogInstance("DataMeeting");
            // The logger is tagged with file and function names, so later Debug and Error entries
            // from this dialog carry them.
            _loggingNet.SetfileName("CaptureDeviceDialog.cs");
            _loggingNet.SetfunctionName("CaptureDevieDialog");

		}

        /// <summary>
        /// OK ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void buttonOK_Click(object sender, EventArgs e)
		{
            // I_ and O_ messages mark entry to and exit from each handler in the log.
            _loggingNet.Debug("I_buttonOk_Click");

			//デバイスのGUIDを設定に保存する
			VideoControlSettings.Default.CaptureDeviceGuid = captureDeviceGuid;

            //デバイス名を設定に保存する
            VideoControlSettings.Default.CaptureDeviceName = captureDeviceName;

			// Writes both values assigned above to the settings store in one call; the Guid and
			// name are always saved together.
			VideoControlSettings.Default.Save();

            _loggingNet.Debug("O_buttonOk_Click");
		}

        /// <summary>
        /// フォーム ロード
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void CaptureDeviceDialog_Load(object sender, EventArgs e)
		{
            _loggingNet.Debug("I_CaptureDeviceDialog_Load");

            // Localized texts from MessageUtil replace the designer's default title, label and
            // button texts each time the form loads.
            this.Text = MessageUtil.GetMessageString(VideoMessageKey.VIDEO_CAPUTUREDEVICE_TITLE);
			ExplanationLabel.Text = MessageUtil.GetMessageString(VideoMessageKey.VIDEO_CAPUTUREDEVICE_LABEL);
            buttonOK.Text = MessageUtil.GetMessageString(VideoMessageKey.VIDEO_CAPUTUREDEVICE_BUTTONOK);

            // Any exception while building or binding the table is logged and swallowed, so the
            // dialog still opens, with an empty or partly filled list.
            try
            {
                //デバイス名のカラムとGUIDのカラムを追加する
                dataTable.Columns.Add("DeviceName", typeof(string));
                dataTable.Columns.Add("Guid", typeof(Guid));

                //コンバイナにより接続されているDeviceのNameとGuidを取得する
                CaptureDeviceSelector capSelector = new CaptureDeviceSelector();
                CaptureDeviceSelector.DeviceInfo[] deviceInfos = capSelector.GetVideoDeviceInfo();

                //情報がない場合は終了
                if (deviceInfos == null)
                {
                    // With no device list the method returns before binding, so the combo box
                    // stays empty and the O_ log entry is not written.
                    return;
                }

                //取得したDevice NameとGuidをDataTableに格納する
                foreach (CaptureDeviceSelector.DeviceInfo info in deviceInfos)
                {
                    //行の作成
                    DataRow row = dataTable.NewRow();
                    // Rows are added in the order of the device array, so a combo box index equals
                    // the row index that SelectedIndexChanged reads.
                    row["DeviceName"] = info.DeviceName;
                    row["Guid"] = info.Guid;

                    //データテーブルに行を追加する
                    dataTable.Rows.Add(row);
                }

                //コンボボックスにdataTableを設定する
                comboBoxCaptureDevice.DataSource = dataTable;
                // Only the name column is displayed; no ValueMember is set, so the Guid is read
                // from the table by index instead.
                comboBoxCaptureDevice.DisplayMember = "DeviceName";
                
            }
            catch
            {    
                _loggingNet.Error("DataRowCollection add failure");
            }
            
            _loggingNet.Debug("O_CaptureDeviceDialog_Load");
		}

        /// <summary>
        /// コンボボックス SelectedIndexChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void comboBoxCaptureDevice_SelectedIndexChanged(object sender, EventArgs e)
		{
            _loggingNet.Debug("I_comboBoxCaptureDevice_SelectedIndexChanged");

            // With no selection, SelectedIndex is -1 and Rows[-1] throws; the error is logged and
            // both fields keep their previous values.
            try
            {
                //Guidを取り出す
                captureDeviceGuid = (Guid)dataTable.Rows[comboBoxCaptureDevice.SelectedIndex]["Guid"];

                //Name取り出し
                captureDeviceName = (string)dataTable.Rows[comboBoxCaptureDevice.SelectedIndex]["DeviceName"];
            }
            catch
            {
                _loggingNet.Error("Index acquisition failure");
            }
   
            _loggingNet.Debug("O_comboBoxCaptureDevice_SelectedIndexChanged");
		}

        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose and only if it was
            // created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// initialize conponent
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager components = new System.ComponentModel.ComponentResourceManager(typeof(CaptureDeviceDialog));

            //動画キャプチャデバイス
            this.ExplanationLabel = new System.Windows.Forms.Label();
            this.comboBoxCaptureDevice = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // ExplanationLabel
            // 
            this.ExplanationLabel.AutoSize = true;
            this.ExplanationLabel.Location = new System.Drawing.Point(12, 34);
            this.ExplanationLabel.Name = "ExplanationLabel";
            this.ExplanationLabel.Size = new System.Drawing.Size(102, 12);
            this.ExplanationLabel.TabIndex = 0;
            this.ExplanationLabel.Text = "カメラデバイスの変更";

            // comboBoxCaptureDevice
            // 
            this.comboBoxCaptureDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCaptureDevice.FormattingEnabled = true;
            this.comboBoxCaptureDevice.Location = new System.Drawing.Point(14, 49);
            this.comboBoxCaptureDevice.Name = "comboBoxCaptureDevice";
            this.comboBoxCaptureDevice.Size = new System.Drawing.Size(205, 20);
            this.comboBoxCaptureDevice.TabIndex = 1;
            this.comboBoxCaptureDevice.SelectedIndexChanged += new System.EventHandler(this.comboBoxCaptureDevice_SelectedIndexChanged);
            
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(144, 92);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            
                        
            // CaptureDeviceDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(231, 127);
            this.ControlBox = false;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.comboBoxCaptureDevice);
            this.Controls.Add(this.ExplanationLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(components.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CaptureDeviceDialog";
            this.Text = "CaptureDeviceDialog";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.CaptureDeviceDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
