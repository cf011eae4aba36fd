using System.Drawing;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Chat.Properties;

namespace CALTETIX.Softphone.DataMeeting.Chat
{
    partial class ChatSettingsControl
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.fontMenuLabel = new System.Windows.Forms.Label();
            this.fontExplanationLabel = new System.Windows.Forms.Label();
            this.chatColorMenuLabel = new System.Windows.Forms.Label();
            this.chatColorExplanationLabel = new System.Windows.Forms.Label();
            this.chatMyColorLabel = new System.Windows.Forms.Label();
            this.chatOtherColorLabel = new System.Windows.Forms.Label();
            this.chatWhisperColorLabel = new System.Windows.Forms.Label();
            this.backCoolorMenuLabel = new System.Windows.Forms.Label();
            this.backColorExplanationLabel = new System.Windows.Forms.Label();
            this.headerStyleManuLabel = new System.Windows.Forms.Label();
            this.headerStyleExplanationLabel = new System.Windows.Forms.Label();
            this.autoSaveMenuLabel = new System.Windows.Forms.Label();
            this.changingLlineCheckBox = new System.Windows.Forms.CheckBox();
            this.autoSaveCheckBox = new System.Windows.Forms.CheckBox();
            this.autoSaveAheadLabel = new System.Windows.Forms.Label();
            this.referenceButton = new System.Windows.Forms.Button();
            this.autoSavePlaceTextBox = new System.Windows.Forms.TextBox();
            this.fontSelectTextBox = new System.Windows.Forms.TextBox();
            this.fontSizeTextBox = new System.Windows.Forms.TextBox();
            this.fontSelectButton = new System.Windows.Forms.Button();
            this.initializationButton = new System.Windows.Forms.Button();
            this.myColorDisplayLabel = new System.Windows.Forms.Label();
            this.myColorSelectButton = new System.Windows.Forms.Button();
            this.otherColorSelectButton = new System.Windows.Forms.Button();
            this.otherColorDisplayLabel = new System.Windows.Forms.Label();
            this.whisperColorSelectButton = new System.Windows.Forms.Button();
            this.whisperColorDisplayLabel = new System.Windows.Forms.Label();
            this.backColorSelectButton = new System.Windows.Forms.Button();
            this.backColorDisplayLabel = new System.Windows.Forms.Label();
            this.labelValidate = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.layoutPanelWishperColor = new System.Windows.Forms.FlowLayoutPanel();
            this.layoutPanelChatFontTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.layoutPanelChatStringTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.layoutPanelHeaderTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.layoutPanelAutoSaveTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.layoutPanelMyColor = new System.Windows.Forms.FlowLayoutPanel();
            this.layoutPanelOtherColor = new System.Windows.Forms.FlowLayoutPanel();
            this.layoutPanelBackColor = new System.Windows.Forms.FlowLayoutPanel();
            this.layoutPanelAutoSave = new System.Windows.Forms.FlowLayoutPanel();
            this.panelSaveText = new System.Windows.Forms.Panel();
            this.fontPTLabel = new System.Windows.Forms.Label();
            this.fontSizeLabel = new System.Windows.Forms.Label();
            this.fontStyleLabel = new System.Windows.Forms.Label();
            this.panelFont = new System.Windows.Forms.Panel();
            this.panelChatStringColor = new System.Windows.Forms.Panel();
            this.panelChatBackColor = new System.Windows.Forms.Panel();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.panelAutoSave = new System.Windows.Forms.Panel();
            this.layoutPanelBose = new System.Windows.Forms.FlowLayoutPanel();
            this.panelInitialize = new System.Windows.Forms.Panel();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.layoutPanelWishperColor.SuspendLayout();
            this.layoutPanelChatFontTitle.SuspendLayout();
            this.layoutPanelChatStringTitle.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.layoutPanelHeaderTitle.SuspendLayout();
            this.layoutPanelAutoSaveTitle.SuspendLayout();
            this.layoutPanelMyColor.SuspendLayout();
            this.layoutPanelOtherColor.SuspendLayout();
            this.layoutPanelBackColor.SuspendLayout();
            this.layoutPanelAutoSave.SuspendLayout();
            this.panelSaveText.SuspendLayout();
            this.panelFont.SuspendLayout();
            this.panelChatStringColor.SuspendLayout();
            this.panelChatBackColor.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.panelAutoSave.SuspendLayout();
            this.layoutPanelBose.SuspendLayout();
            this.panelInitialize.SuspendLayout();
            this.SuspendLayout();
            // 
            // fontMenuLabel
            // 
            this.fontMenuLabel.AutoSize = true;
            this.fontMenuLabel.ForeColor = System.Drawing.Color.Blue;
            this.fontMenuLabel.Location = new System.Drawing.Point(16, 0);
            this.fontMenuLabel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.fontMenuLabel.Name = "fontMenuLabel";
            this.fontMenuLabel.Size = new System.Drawing.Size(38, 12);
            this.fontMenuLabel.TabIndex = 0;
            this.fontMenuLabel.Text = "フォント";
            // 
            // fontExplanationLabel
            // 
            this.fontExplanationLabel.AutoSize = true;
            this.fontExplanationLabel.Location = new System.Drawing.Point(30, 20);
            this.fontExplanationLabel.Margin = new System.Windows.Forms.Padding(30, 8, 0, 0);
            this.fontExplanationLabel.Name = "fontExplanationLabel";
            this.fontExplanationLabel.Size = new System.Drawing.Size(161, 12);
            this.fontExplanationLabel.TabIndex = 0;
            this.fontExplanationLabel.Text = "チャットの書体大きさを設定します";
            // 
            // chatColorMenuLabel
            // 
            this.chatColorMenuLabel.AutoSize = true;
            this.chatColorMenuLabel.ForeColor = System.Drawing.Color.Blue;
            this.chatColorMenuLabel.Location = new System.Drawing.Point(16, 0);
            this.chatColorMenuLabel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.chatColorMenuLabel.Name = "chatColorMenuLabel";
            this.chatColorMenuLabel.Size = new System.Drawing.Size(109, 12);
            this.chatColorMenuLabel.TabIndex = 0;
            this.chatColorMenuLabel.Text = "チャット文字列表示色";
            // 
            // chatColorExplanationLabel
            // 
            this.chatColorExplanationLabel.AutoSize = true;
            this.chatColorExplanationLabel.Location = new System.Drawing.Point(30, 20);
            this.chatColorExplanationLabel.Margin = new System.Windows.Forms.Padding(54, 8, 0, 0);
            this.chatColorExplanationLabel.Name = "chatColorExplanationLabel";
            this.chatColorExplanationLabel.Size = new System.Drawing.Size(180, 12);
            this.chatColorExplanationLabel.TabIndex = 0;
            this.chatColorExplanationLabel.Text = "チャットの文字列表示色を設定します";
            // 
            // chatMyColorLabel
            // 
            this.chatMyColorLabel.AutoSize = true;
            this.chatMyColorLabel.Location = new System.Drawing.Point(40, 37);
            this.chatMyColorLabel.Margin = new System.Windows.Forms.Padding(74, 8, 0, 0);
            this.chatMyColorLabel.Name = "chatMyColorLabel";
            this.chatMyColorLabel.Size = new System.Drawing.Size(75, 12);
            this.chatMyColorLabel.TabIndex = 0;
            this.chatMyColorLabel.Text = "自分の表示色";
            // 
            // chatOtherColorLabel
            // 
            this.chatOtherColorLabel.AutoSize = true;
            this.chatOtherColorLabel.Location = new System.Drawing.Point(40, 81);
            this.chatOtherColorLabel.Margin = new System.Windows.Forms.Padding(74, 8, 0, 0);
            this.chatOtherColorLabel.Name = "chatOtherColorLabel";
            this.chatOtherColorLabel.Size = new System.Drawing.Size(75, 12);
            this.chatOtherColorLabel.TabIndex = 0;
            this.chatOtherColorLabel.Text = "他人の表示色";
            // 
            // chatWhisperColorLabel
            // 
            this.chatWhisperColorLabel.AutoSize = true;
            this.chatWhisperColorLabel.Location = new System.Drawing.Point(40, 125);
            this.chatWhisperColorLabel.Margin = new System.Windows.Forms.Padding(74, 8, 0, 0);
            this.chatWhisperColorLabel.Name = "chatWhisperColorLabel";
            this.chatWhisperColorLabel.Size = new System.Drawing.Size(118, 12);
            this.chatWhisperColorLabel.TabIndex = 0;
            this.chatWhisperColorLabel.Text = "ささやきチャットの表示色";
            // 
            // backCoolorMenuLabel
            // 
            this.backCoolorMenuLabel.AutoSize = true;
            this.backCoolorMenuLabel.ForeColor = System.Drawing.Color.Blue;
            this.backCoolorMenuLabel.Location = new System.Drawing.Point(16, 0);
            this.backCoolorMenuLabel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.backCoolorMenuLabel.Name = "backCoolorMenuLabel";
            this.backCoolorMenuLabel.Size = new System.Drawing.Size(157, 12);
            this.backCoolorMenuLabel.TabIndex = 0;
            this.backCoolorMenuLabel.Text = "チャット文字列表示領域背景色";
            // 
            // backColorExplanationLabel
            // 
            this.backColorExplanationLabel.AutoSize = true;
            this.backColorExplanationLabel.Location = new System.Drawing.Point(30, 20);
            this.backColorExplanationLabel.Margin = new System.Windows.Forms.Padding(54, 8, 0, 0);
            this.backColorExplanationLabel.Name = "backColorExplanationLabel";
            this.backColorExplanationLabel.Size = new System.Drawing.Size(238, 12);
            this.backColorExplanationLabel.TabIndex = 0;
            this.backColorExplanationLabel.Text = "チャットの文字列表示領域の背景色を設定します";
            // 
            // headerStyleManuLabel
            // 
            this.headerStyleManuLabel.AutoSize = true;
            this.headerStyleManuLabel.ForeColor = System.Drawing.Color.Blue;
            this.headerStyleManuLabel.Location = new System.Drawing.Point(16, 0);
            this.headerStyleManuLabel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.headerStyleManuLabel.Name = "headerStyleManuLabel";
            this.headerStyleManuLabel.Size = new System.Drawing.Size(79, 12);
            this.headerStyleManuLabel.TabIndex = 0;
            this.headerStyleManuLabel.Text = "ヘッダ表示形式";
            // 
            // headerStyleExplanationLabel
            // 
            this.headerStyleExplanationLabel.AutoSize = true;
            this.headerStyleExplanationLabel.Location = new System.Drawing.Point(30, 20);
            this.headerStyleExplanationLabel.Margin = new System.Windows.Forms.Padding(54, 8, 0, 0);
            this.headerStyleExplanationLabel.Name = "headerStyleExplanationLabel";
            this.headerStyleExplanationLabel.Size = new System.Drawing.Size(254, 12);
            this.headerStyleExplanationLabel.TabIndex = 0;
            this.headerStyleExplanationLabel.Text = "ヘッダと本文の間に改行をいれるかどうかを設定します";
            // 
            // autoSaveMenuLabel
            // 
            this.autoSaveMenuLabel.AutoSize = true;
            this.autoSaveMenuLabel.ForeColor = System.Drawing.Color.Blue;
            this.autoSaveMenuLabel.Location = new System.Drawing.Point(16, 0);
            this.autoSaveMenuLabel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.autoSaveMenuLabel.Name = "autoSaveMenuLabel";
            this.autoSaveMenuLabel.Size = new System.Drawing.Size(53, 12);
            this.autoSaveMenuLabel.TabIndex = 0;
            this.autoSaveMenuLabel.Text = "自動保存";
            // 
            // changingLlineCheckBox
            // 
            this.changingLlineCheckBox.AutoSize = true;
            this.changingLlineCheckBox.Location = new System.Drawing.Point(30, 37);
            this.changingLlineCheckBox.Margin = new System.Windows.Forms.Padding(54, 8, 0, 0);
            this.changingLlineCheckBox.Name = "changingLlineCheckBox";
            this.changingLlineCheckBox.Size = new System.Drawing.Size(66, 16);
            this.changingLlineCheckBox.TabIndex = 6;
            this.changingLlineCheckBox.Text = "改行あり";
            this.changingLlineCheckBox.UseVisualStyleBackColor = true;
            // 
            // autoSaveCheckBox
            // 
            this.autoSaveCheckBox.AutoSize = true;
            this.autoSaveCheckBox.Location = new System.Drawing.Point(30, 20);
            this.autoSaveCheckBox.Margin = new System.Windows.Forms.Padding(54, 8, 0, 0);
            this.autoSaveCheckBox.Name = "autoSaveCheckBox";
            this.autoSaveCheckBox.Size = new System.Drawing.Size(91, 16);
            this.autoSaveCheckBox.TabIndex = 7;
            this.autoSaveCheckBox.Text = "自動保存する";
            this.autoSaveCheckBox.UseVisualStyleBackColor = true;
            this.autoSaveCheckBox.CheckedChanged += new System.EventHandler(this.autoSaveCheckBox_CheckedChanged);
            // 
            // autoSaveAheadLabel
            // 
            this.autoSaveAheadLabel.AutoSize = true;
            this.autoSaveAheadLabel.Location = new System.Drawing.Point(0, 3);
            this.autoSaveAheadLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.autoSaveAheadLabel.Name = "autoSaveAheadLabel";
            this.autoSaveAheadLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.autoSaveAheadLabel.Size = new System.Drawing.Size(41, 12);
            this.autoSaveAheadLabel.TabIndex = 0;
            this.autoSaveAheadLabel.Text = "保存先";
            // 
            // referenceButton
            // 
            this.referenceButton.AutoSize = true;
            this.referenceButton.Location = new System.Drawing.Point(270, 0);
            this.referenceButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.referenceButton.Name = "referenceButton";
            this.referenceButton.Size = new System.Drawing.Size(39, 22);
            this.referenceButton.TabIndex = 9;
            this.referenceButton.Text = "参照";
            this.referenceButton.UseVisualStyleBackColor = true;
            this.referenceButton.Click += new System.EventHandler(this.referenceButton_Click);
            // 
            // autoSavePlaceTextBox
            // 
            this.autoSavePlaceTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.autoSavePlaceTextBox.Enabled = false;
            this.autoSavePlaceTextBox.Location = new System.Drawing.Point(0, 0);
            this.autoSavePlaceTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.autoSavePlaceTextBox.Name = "autoSavePlaceTextBox";
            this.autoSavePlaceTextBox.Size = new System.Drawing.Size(220, 19);
            this.autoSavePlaceTextBox.TabIndex = 8;
            // 
            // fontSelectTextBox
            // 
            this.fontSelectTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(245)))), ((int)(((byte)(250)))));
            this.fontSelectTextBox.Location = new System.Drawing.Point(40, 52);
            this.fontSelectTextBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.fontSelectTextBox.Name = "fontSelectTextBox";
            this.fontSelectTextBox.ReadOnly = true;
            this.fontSelectTextBox.Size = new System.Drawing.Size(126, 19);
            this.fontSelectTextBox.TabIndex = 0;
            // 
            // fontSizeTextBox
            // 
            this.fontSizeTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(245)))), ((int)(((byte)(250)))));
            this.fontSizeTextBox.Location = new System.Drawing.Point(172, 52);
            this.fontSizeTextBox.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.fontSizeTextBox.Name = "fontSizeTextBox";
            this.fontSizeTextBox.ReadOnly = true;
            this.fontSizeTextBox.Size = new System.Drawing.Size(39, 19);
            this.fontSizeTextBox.TabIndex = 0;
            // 
            // fontSelectButton
            // 
            this.fontSelectButton.AutoSize = true;
            this.fontSelectButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fontSelectButton.Location = new System.Drawing.Point(230, 50);
            this.fontSelectButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.fontSelectButton.Name = "fontSelectButton";
            this.fontSelectButton.Size = new System.Drawing.Size(39, 22);
            this.fontSelectButton.TabIndex = 1;
            this.fontSelectButton.Text = "選択";
            this.fontSelectButton.UseVisualStyleBackColor = true;
            this.fontSelectButton.Click += new System.EventHandler(this.fontSelectButton_Click);
            // 
            // initializationButton
            // 
            this.initializationButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.initializationButton.AutoSize = true;
            this.initializationButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.initializationButton.Location = new System.Drawing.Point(24, 0);
            this.initializationButton.Margin = new System.Windows.Forms.Padding(0);
            this.initializationButton.Name = "initializationButton";
            this.initializationButton.Size = new System.Drawing.Size(94, 22);
            this.initializationButton.TabIndex = 10;
            this.initializationButton.Text = "初期設定に戻す";
            this.initializationButton.UseVisualStyleBackColor = true;
            this.initializationButton.Click += new System.EventHandler(this.initializationButton_Click);
            // 
            // myColorDisplayLabel
            // 
            this.myColorDisplayLabel.BackColor = System.Drawing.SystemColors.Window;
            this.myColorDisplayLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.myColorDisplayLabel.Location = new System.Drawing.Point(0, 4);
            this.myColorDisplayLabel.Margin = new System.Windows.Forms.Padding(0, 4, 3, 4);
            this.myColorDisplayLabel.Name = "myColorDisplayLabel";
            this.myColorDisplayLabel.Size = new System.Drawing.Size(124, 13);
            this.myColorDisplayLabel.TabIndex = 0;
            // 
            // myColorSelectButton
            // 
            this.myColorSelectButton.AutoSize = true;
            this.myColorSelectButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.myColorSelectButton.Location = new System.Drawing.Point(127, 0);
            this.myColorSelectButton.Margin = new System.Windows.Forms.Padding(0);
            this.myColorSelectButton.Name = "myColorSelectButton";
            this.myColorSelectButton.Size = new System.Drawing.Size(39, 22);
            this.myColorSelectButton.TabIndex = 2;
            this.myColorSelectButton.Text = "選択";
            this.myColorSelectButton.UseVisualStyleBackColor = true;
            this.myColorSelectButton.Click += new System.EventHandler(this.myColorSelectButton_Click);
            // 
            // otherColorSelectButton
            // 
            this.otherColorSelectButton.AutoSize = true;
            this.otherColorSelectButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.otherColorSelectButton.Location = new System.Drawing.Point(127, 0);
            this.otherColorSelectButton.Margin = new System.Windows.Forms.Padding(0);
            this.otherColorSelectButton.Name = "otherColorSelectButton";
            this.otherColorSelectButton.Size = new System.Drawing.Size(39, 22);
            this.otherColorSelectButton.TabIndex = 3;
            this.otherColorSelectButton.Text = "選択";
            this.otherColorSelectButton.UseVisualStyleBackColor = true;
            this.otherColorSelectButton.Click += new System.EventHandler(this.otherColorSelectButton_Click);
            // 
            // otherColorDisplayLabel
            // 
            this.otherColorDisplayLabel.BackColor = System.Drawing.SystemColors.Window;
            this.otherColorDisplayLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.otherColorDisplayLabel.Location = new System.Drawing.Point(0, 4);
            this.otherColorDisplayLabel.Margin = new System.Windows.Forms.Padding(0, 4, 3, 4);
            this.otherColorDisplayLabel.Name = "otherColorDisplayLabel";
            this.otherColorDisplayLabel.Size = new System.Drawing.Size(124, 13);
            this.otherColorDisplayLabel.TabIndex = 0;
            // 
            // whisperColorSelectButton
            // 
            this.whisperColorSelectButton.AutoSize = true;
            this.whisperColorSelectButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.whisperColorSelectButton.Location = new System.Drawing.Point(127, 0);
            this.whisperColorSelectButton.Margin = new System.Windows.Forms.Padding(0);
            this.whisperColorSelectButton.Name = "whisperColorSelectButton";
            this.whisperColorSelectButton.Size = new System.Drawing.Size(39, 22);
            this.whisperColorSelectButton.TabIndex = 4;
            this.whisperColorSelectButton.Text = "選択";
            this.whisperColorSelectButton.UseVisualStyleBackColor = true;
            this.whisperColorSelectButton.Click += new System.EventHandler(this.whisperColorSelectButton_Click);
            // 
            // whisperColorDisplayLabel
            // 
            this.whisperColorDisplayLabel.BackColor = System.Drawing.SystemColors.Window;
            this.whisperColorDisplayLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.whisperColorDisplayLabel.Location = new System.Drawing.Point(0, 4);
            this.whisperColorDisplayLabel.Margin = new System.Windows.Forms.Padding(0, 4, 3, 4);
            this.whisperColorDisplayLabel.Name = "whisperColorDisplayLabel";
            this.whisperColorDisplayLabel.Size = new System.Drawing.Size(124, 13);
            this.whisperColorDisplayLabel.TabIndex = 0;
            // 
            // backColorSelectButton
            // 
            this.backColorSelectButton.AutoSize = true;
            this.backColorSelectButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.backColorSelectButton.Location = new System.Drawing.Point(127, 0);
            this.backColorSelectButton.Margin = new System.Windows.Forms.Padding(0);
            this.backColorSelectButton.Name = "backColorSelectButton";
            this.backColorSelectButton.Size = new System.Drawing.Size(39, 22);
            this.backColorSelectButton.TabIndex = 5;
            this.backColorSelectButton.Text = "選択";
            this.backColorSelectButton.UseVisualStyleBackColor = true;
            this.backColorSelectButton.Click += new System.EventHandler(this.backColorSelectButton_Click);
            // 
            // backColorDisplayLabel
            // 
            this.backColorDisplayLabel.BackColor = System.Drawing.SystemColors.Window;
            this.backColorDisplayLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.backColorDisplayLabel.Location = new System.Drawing.Point(0, 4);
            this.backColorDisplayLabel.Margin = new System.Windows.Forms.Padding(0, 4, 3, 4);
            this.backColorDisplayLabel.Name = "backColorDisplayLabel";
            this.backColorDisplayLabel.Size = new System.Drawing.Size(124, 13);
            this.backColorDisplayLabel.TabIndex = 0;
            // 
            // labelValidate
            // 
            this.labelValidate.AutoSize = true;
            this.labelValidate.ForeColor = System.Drawing.Color.Red;
            this.labelValidate.Location = new System.Drawing.Point(0, 20);
            this.labelValidate.Margin = new System.Windows.Forms.Padding(0);
            this.labelValidate.MaximumSize = new System.Drawing.Size(220, 0);
            this.labelValidate.Name = "labelValidate";
            this.labelValidate.Size = new System.Drawing.Size(41, 12);
            this.labelValidate.TabIndex = 0;
            this.labelValidate.Text = "未設定";
            this.labelValidate.Visible = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = Resources.I_midasi;
            this.pictureBox5.Location = new System.Drawing.Point(0, 2);
            this.pictureBox5.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(9, 9);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox5.TabIndex = 48;
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = Resources.I_midasi;
            this.pictureBox4.Location = new System.Drawing.Point(0, 2);
            this.pictureBox4.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(9, 9);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox4.TabIndex = 47;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = Resources.I_midasi;
            this.pictureBox3.Location = new System.Drawing.Point(0, 2);
            this.pictureBox3.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(9, 9);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox3.TabIndex = 46;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = Resources.I_midasi;
            this.pictureBox2.Location = new System.Drawing.Point(0, 2);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(9, 9);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 45;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.I_midasi;
            this.pictureBox1.Location = new System.Drawing.Point(0, 2);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(9, 9);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 44;
            this.pictureBox1.TabStop = false;
            // 
            // layoutPanelWishperColor
            // 
            this.layoutPanelWishperColor.AutoSize = true;
            this.layoutPanelWishperColor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelWishperColor.Controls.Add(this.whisperColorDisplayLabel);
            this.layoutPanelWishperColor.Controls.Add(this.whisperColorSelectButton);
            this.layoutPanelWishperColor.Location = new System.Drawing.Point(45, 140);
            this.layoutPanelWishperColor.Margin = new System.Windows.Forms.Padding(84, 3, 0, 0);
            this.layoutPanelWishperColor.Name = "layoutPanelWishperColor";
            this.layoutPanelWishperColor.Size = new System.Drawing.Size(166, 22);
            this.layoutPanelWishperColor.TabIndex = 50;
            // 
            // layoutPanelChatFontTitle
            // 
            this.layoutPanelChatFontTitle.AutoSize = true;
            this.layoutPanelChatFontTitle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelChatFontTitle.Controls.Add(this.pictureBox1);
            this.layoutPanelChatFontTitle.Controls.Add(this.fontMenuLabel);
            this.layoutPanelChatFontTitle.Location = new System.Drawing.Point(0, 0);
            this.layoutPanelChatFontTitle.Margin = new System.Windows.Forms.Padding(0);
            this.layoutPanelChatFontTitle.Name = "layoutPanelChatFontTitle";
            this.layoutPanelChatFontTitle.Size = new System.Drawing.Size(54, 12);
            this.layoutPanelChatFontTitle.TabIndex = 51;
            // 
            // layoutPanelChatStringTitle
            // 
            this.layoutPanelChatStringTitle.AutoSize = true;
            this.layoutPanelChatStringTitle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelChatStringTitle.Controls.Add(this.pictureBox2);
            this.layoutPanelChatStringTitle.Controls.Add(this.chatColorMenuLabel);
            this.layoutPanelChatStringTitle.Location = new System.Drawing.Point(0, 0);
            this.layoutPanelChatStringTitle.Margin = new System.Windows.Forms.Padding(0);
            this.layoutPanelChatStringTitle.Name = "layoutPanelChatStringTitle";
            this.layoutPanelChatStringTitle.Size = new System.Drawing.Size(125, 12);
            this.layoutPanelChatStringTitle.TabIndex = 52;
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.AutoSize = true;
            this.flowLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel5.Controls.Add(this.pictureBox3);
            this.flowLayoutPanel5.Controls.Add(this.backCoolorMenuLabel);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(173, 12);
            this.flowLayoutPanel5.TabIndex = 53;
            // 
            // layoutPanelHeaderTitle
            // 
            this.layoutPanelHeaderTitle.AutoSize = true;
            this.layoutPanelHeaderTitle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelHeaderTitle.Controls.Add(this.pictureBox4);
            this.layoutPanelHeaderTitle.Controls.Add(this.headerStyleManuLabel);
            this.layoutPanelHeaderTitle.Location = new System.Drawing.Point(0, 0);
            this.layoutPanelHeaderTitle.Margin = new System.Windows.Forms.Padding(24, 20, 0, 0);
            this.layoutPanelHeaderTitle.Name = "layoutPanelHeaderTitle";
            this.layoutPanelHeaderTitle.Size = new System.Drawing.Size(95, 12);
            this.layoutPanelHeaderTitle.TabIndex = 54;
            // 
            // layoutPanelAutoSaveTitle
            // 
            this.layoutPanelAutoSaveTitle.AutoSize = true;
            this.layoutPanelAutoSaveTitle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelAutoSaveTitle.Controls.Add(this.pictureBox5);
            this.layoutPanelAutoSaveTitle.Controls.Add(this.autoSaveMenuLabel);
            this.layoutPanelAutoSaveTitle.Location = new System.Drawing.Point(0, 0);
            this.layoutPanelAutoSaveTitle.Margin = new System.Windows.Forms.Padding(24, 20, 0, 0);
            this.layoutPanelAutoSaveTitle.Name = "layoutPanelAutoSaveTitle";
            this.layoutPanelAutoSaveTitle.Size = new System.Drawing.Size(69, 12);
            this.layoutPanelAutoSaveTitle.TabIndex = 55;
            // 
            // layoutPanelMyColor
            // 
            this.layoutPanelMyColor.AutoSize = true;
            this.layoutPanelMyColor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelMyColor.Controls.Add(this.myColorDisplayLabel);
            this.layoutPanelMyColor.Controls.Add(this.myColorSelectButton);
            this.layoutPanelMyColor.Location = new System.Drawing.Point(45, 52);
            this.layoutPanelMyColor.Margin = new System.Windows.Forms.Padding(84, 3, 0, 0);
            this.layoutPanelMyColor.Name = "layoutPanelMyColor";
            this.layoutPanelMyColor.Size = new System.Drawing.Size(166, 22);
            this.layoutPanelMyColor.TabIndex = 57;
            // 
            // layoutPanelOtherColor
            // 
            this.layoutPanelOtherColor.AutoSize = true;
            this.layoutPanelOtherColor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelOtherColor.Controls.Add(this.otherColorDisplayLabel);
            this.layoutPanelOtherColor.Controls.Add(this.otherColorSelectButton);
            this.layoutPanelOtherColor.Location = new System.Drawing.Point(45, 96);
            this.layoutPanelOtherColor.Margin = new System.Windows.Forms.Padding(84, 3, 0, 0);
            this.layoutPanelOtherColor.Name = "layoutPanelOtherColor";
            this.layoutPanelOtherColor.Size = new System.Drawing.Size(166, 22);
            this.layoutPanelOtherColor.TabIndex = 57;
            // 
            // layoutPanelBackColor
            // 
            this.layoutPanelBackColor.AutoSize = true;
            this.layoutPanelBackColor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelBackColor.Controls.Add(this.backColorDisplayLabel);
            this.layoutPanelBackColor.Controls.Add(this.backColorSelectButton);
            this.layoutPanelBackColor.Location = new System.Drawing.Point(45, 37);
            this.layoutPanelBackColor.Margin = new System.Windows.Forms.Padding(84, 3, 0, 0);
            this.layoutPanelBackColor.Name = "layoutPanelBackColor";
            this.layoutPanelBackColor.Size = new System.Drawing.Size(166, 22);
            this.layoutPanelBackColor.TabIndex = 57;
            // 
            // layoutPanelAutoSave
            // 
            this.layoutPanelAutoSave.AutoSize = true;
            this.layoutPanelAutoSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelAutoSave.Controls.Add(this.autoSaveAheadLabel);
            this.layoutPanelAutoSave.Controls.Add(this.panelSaveText);
            this.layoutPanelAutoSave.Controls.Add(this.referenceButton);
            this.layoutPanelAutoSave.Location = new System.Drawing.Point(45, 37);
            this.layoutPanelAutoSave.Margin = new System.Windows.Forms.Padding(84, 8, 0, 0);
            this.layoutPanelAutoSave.Name = "layoutPanelAutoSave";
            this.layoutPanelAutoSave.Size = new System.Drawing.Size(312, 32);
            this.layoutPanelAutoSave.TabIndex = 57;
            // 
            // panelSaveText
            // 
            this.panelSaveText.AutoSize = true;
            this.panelSaveText.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelSaveText.Controls.Add(this.autoSavePlaceTextBox);
            this.panelSaveText.Controls.Add(this.labelValidate);
            this.panelSaveText.Location = new System.Drawing.Point(44, 0);
            this.panelSaveText.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.panelSaveText.MaximumSize = new System.Drawing.Size(220, 0);
            this.panelSaveText.Name = "panelSaveText";
            this.panelSaveText.Size = new System.Drawing.Size(220, 32);
            this.panelSaveText.TabIndex = 66;
            // 
            // fontPTLabel
            // 
            this.fontPTLabel.AutoSize = true;
            this.fontPTLabel.Location = new System.Drawing.Point(214, 59);
            this.fontPTLabel.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
            this.fontPTLabel.Name = "fontPTLabel";
            this.fontPTLabel.Size = new System.Drawing.Size(15, 12);
            this.fontPTLabel.TabIndex = 60;
            this.fontPTLabel.Text = "pt";
            // 
            // fontSizeLabel
            // 
            this.fontSizeLabel.AutoSize = true;
            this.fontSizeLabel.Location = new System.Drawing.Point(170, 37);
            this.fontSizeLabel.Name = "fontSizeLabel";
            this.fontSizeLabel.Size = new System.Drawing.Size(34, 12);
            this.fontSizeLabel.TabIndex = 59;
            this.fontSizeLabel.Text = "サイズ";
            // 
            // fontStyleLabel
            // 
            this.fontStyleLabel.AutoSize = true;
            this.fontStyleLabel.Location = new System.Drawing.Point(40, 37);
            this.fontStyleLabel.Name = "fontStyleLabel";
            this.fontStyleLabel.Size = new System.Drawing.Size(41, 12);
            this.fontStyleLabel.TabIndex = 58;
            this.fontStyleLabel.Text = "スタイル";
            // 
            // panelFont
            // 
            this.panelFont.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelFont.AutoSize = true;
            this.panelFont.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFont.Controls.Add(this.fontExplanationLabel);
            this.panelFont.Controls.Add(this.fontSelectButton);
            this.panelFont.Controls.Add(this.fontPTLabel);
            this.panelFont.Controls.Add(this.layoutPanelChatFontTitle);
            this.panelFont.Controls.Add(this.fontSizeTextBox);
            this.panelFont.Controls.Add(this.fontStyleLabel);
            this.panelFont.Controls.Add(this.fontSizeLabel);
            this.panelFont.Controls.Add(this.fontSelectTextBox);
            this.panelFont.Location = new System.Drawing.Point(24, 12);
            this.panelFont.Margin = new System.Windows.Forms.Padding(24, 12, 0, 0);
            this.panelFont.MinimumSize = new System.Drawing.Size(550, 72);
            this.panelFont.Name = "panelFont";
            this.panelFont.Size = new System.Drawing.Size(550, 72);
            this.panelFont.TabIndex = 61;
            // 
            // panelChatStringColor
            // 
            this.panelChatStringColor.AutoSize = true;
            this.panelChatStringColor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelChatStringColor.Controls.Add(this.layoutPanelChatStringTitle);
            this.panelChatStringColor.Controls.Add(this.layoutPanelWishperColor);
            this.panelChatStringColor.Controls.Add(this.chatWhisperColorLabel);
            this.panelChatStringColor.Controls.Add(this.layoutPanelOtherColor);
            this.panelChatStringColor.Controls.Add(this.chatOtherColorLabel);
            this.panelChatStringColor.Controls.Add(this.chatColorExplanationLabel);
            this.panelChatStringColor.Controls.Add(this.layoutPanelMyColor);
            this.panelChatStringColor.Controls.Add(this.chatMyColorLabel);
            this.panelChatStringColor.Location = new System.Drawing.Point(24, 104);
            this.panelChatStringColor.Margin = new System.Windows.Forms.Padding(24, 20, 0, 0);
            this.panelChatStringColor.MinimumSize = new System.Drawing.Size(550, 162);
            this.panelChatStringColor.Name = "panelChatStringColor";
            this.panelChatStringColor.Size = new System.Drawing.Size(550, 162);
            this.panelChatStringColor.TabIndex = 62;
            // 
            // panelChatBackColor
            // 
            this.panelChatBackColor.AutoSize = true;
            this.panelChatBackColor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelChatBackColor.Controls.Add(this.flowLayoutPanel5);
            this.panelChatBackColor.Controls.Add(this.backColorExplanationLabel);
            this.panelChatBackColor.Controls.Add(this.layoutPanelBackColor);
            this.panelChatBackColor.Location = new System.Drawing.Point(24, 286);
            this.panelChatBackColor.Margin = new System.Windows.Forms.Padding(24, 20, 0, 0);
            this.panelChatBackColor.MinimumSize = new System.Drawing.Size(550, 59);
            this.panelChatBackColor.Name = "panelChatBackColor";
            this.panelChatBackColor.Size = new System.Drawing.Size(550, 59);
            this.panelChatBackColor.TabIndex = 63;
            // 
            // panelHeader
            // 
            this.panelHeader.AutoSize = true;
            this.panelHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelHeader.Controls.Add(this.layoutPanelHeaderTitle);
            this.panelHeader.Controls.Add(this.headerStyleExplanationLabel);
            this.panelHeader.Controls.Add(this.changingLlineCheckBox);
            this.panelHeader.Location = new System.Drawing.Point(24, 365);
            this.panelHeader.Margin = new System.Windows.Forms.Padding(24, 20, 0, 0);
            this.panelHeader.MinimumSize = new System.Drawing.Size(550, 53);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(550, 53);
            this.panelHeader.TabIndex = 64;
            // 
            // panelAutoSave
            // 
            this.panelAutoSave.AutoSize = true;
            this.panelAutoSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelAutoSave.Controls.Add(this.layoutPanelAutoSaveTitle);
            this.panelAutoSave.Controls.Add(this.autoSaveCheckBox);
            this.panelAutoSave.Controls.Add(this.layoutPanelAutoSave);
            this.panelAutoSave.Location = new System.Drawing.Point(24, 438);
            this.panelAutoSave.Margin = new System.Windows.Forms.Padding(24, 20, 0, 0);
            this.panelAutoSave.MinimumSize = new System.Drawing.Size(550, 75);
            this.panelAutoSave.Name = "panelAutoSave";
            this.panelAutoSave.Size = new System.Drawing.Size(550, 75);
            this.panelAutoSave.TabIndex = 65;
            // 
            // layoutPanelBose
            // 
            this.layoutPanelBose.AutoSize = true;
            this.layoutPanelBose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelBose.Controls.Add(this.panelFont);
            this.layoutPanelBose.Controls.Add(this.panelChatStringColor);
            this.layoutPanelBose.Controls.Add(this.panelChatBackColor);
            this.layoutPanelBose.Controls.Add(this.panelHeader);
            this.layoutPanelBose.Controls.Add(this.panelAutoSave);
            this.layoutPanelBose.Dock = System.Windows.Forms.DockStyle.Top;
            this.layoutPanelBose.Location = new System.Drawing.Point(0, 0);
            this.layoutPanelBose.Margin = new System.Windows.Forms.Padding(0);
            this.layoutPanelBose.MaximumSize = new System.Drawing.Size(600, 0);
            this.layoutPanelBose.Name = "layoutPanelBose";
            this.layoutPanelBose.Size = new System.Drawing.Size(600, 513);
            this.layoutPanelBose.TabIndex = 58;
            // 
            // panelInitialize
            // 
            this.panelInitialize.Controls.Add(this.initializationButton);
            this.panelInitialize.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelInitialize.Location = new System.Drawing.Point(0, 522);
            this.panelInitialize.Margin = new System.Windows.Forms.Padding(0);
            this.panelInitialize.MaximumSize = new System.Drawing.Size(0, 34);
            this.panelInitialize.Name = "panelInitialize";
            this.panelInitialize.Size = new System.Drawing.Size(600, 34);
            this.panelInitialize.TabIndex = 59;
            // 
            // ChatSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelInitialize);
            this.Controls.Add(this.layoutPanelBose);
            this.Name = "ChatSettingsControl";
            this.Size = new System.Drawing.Size(600, 556);
            this.Load += new System.EventHandler(this.ChatSettingsControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.layoutPanelWishperColor.ResumeLayout(false);
            this.layoutPanelWishperColor.PerformLayout();
            this.layoutPanelChatFontTitle.ResumeLayout(false);
            this.layoutPanelChatFontTitle.PerformLayout();
            this.layoutPanelChatStringTitle.ResumeLayout(false);
            this.layoutPanelChatStringTitle.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.layoutPanelHeaderTitle.ResumeLayout(false);
            this.layoutPanelHeaderTitle.PerformLayout();
            this.layoutPanelAutoSaveTitle.ResumeLayout(false);
            this.layoutPanelAutoSaveTitle.PerformLayout();
            this.layoutPanelMyColor.ResumeLayout(false);
            this.layoutPanelMyColor.PerformLayout();
            this.layoutPanelOtherColor.ResumeLayout(false);
            this.layoutPanelOtherColor.PerformLayout();
            this.layoutPanelBackColor.ResumeLayout(false);
            this.layoutPanelBackColor.PerformLayout();
            this.layoutPanelAutoSave.ResumeLayout(false);
            this.layoutPanelAutoSave.PerformLayout();
            this.panelSaveText.ResumeLayout(false);
            this.panelSaveText.PerformLayout();
            this.panelFont.ResumeLayout(false);
            this.panelFont.PerformLayout();
            this.panelChatStringColor.ResumeLayout(false);
            this.panelChatStringColor.PerformLayout();
            this.panelChatBackColor.ResumeLayout(false);
            this.panelChatBackColor.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.panelAutoSave.ResumeLayout(false);
            this.panelAutoSave.PerformLayout();
            this.layoutPanelBose.ResumeLayout(false);
            this.layoutPanelBose.PerformLayout();
            this.panelInitialize.ResumeLayout(false);
            this.panelInitialize.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label fontMenuLabel;
        private Label fontExplanationLabel;
        private Label chatColorMenuLabel;
        private Label chatColorExplanationLabel;
        private Label chatMyColorLabel;
        private Label chatOtherColorLabel;
        private Label chatWhisperColorLabel;
        private Label backCoolorMenuLabel;
        private Label backColorExplanationLabel;
        private Label headerStyleManuLabel;
        private Label headerStyleExplanationLabel;
        private Label autoSaveMenuLabel;
        private CheckBox changingLlineCheckBox;
        private CheckBox autoSaveCheckBox;
        private Label autoSaveAheadLabel;
        private Button referenceButton;
        private TextBox autoSavePlaceTextBox;
        private TextBox fontSelectTextBox;
        private TextBox fontSizeTextBox;
        private Button fontSelectButton;
        private Button initializationButton;
        private Label myColorDisplayLabel;
        private Button myColorSelectButton;
        private Button otherColorSelectButton;
        private Label otherColorDisplayLabel;
        private Button whisperColorSelectButton;
        private Label whisperColorDisplayLabel;
        private Button backColorSelectButton;
        private Label backColorDisplayLabel;
        private Label labelValidate;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox4;
        private PictureBox pictureBox5;
        private FlowLayoutPanel layoutPanelWishperColor;
        private FlowLayoutPanel layoutPanelChatFontTitle;
        private FlowLayoutPanel layoutPanelChatStringTitle;
        private FlowLayoutPanel flowLayoutPanel5;
        private FlowLayoutPanel layoutPanelHeaderTitle;
        private FlowLayoutPanel layoutPanelAutoSaveTitle;
        private FlowLayoutPanel layoutPanelBackColor;
        private FlowLayoutPanel layoutPanelAutoSave;
        private FlowLayoutPanel layoutPanelMyColor;
        private FlowLayoutPanel layoutPanelOtherColor;
        private Label fontPTLabel;
        private Label fontSizeLabel;
        private Label fontStyleLabel;
        private Panel panelFont;
        private Panel panelChatStringColor;
        private Panel panelAutoSave;
        private Panel panelHeader;
        private Panel panelChatBackColor;
        private Panel panelSaveText;
        private FlowLayoutPanel layoutPanelBose;
        private Panel panelInitialize;
        private FontDialog fontDialog;
        private FolderBrowserDialog folderBrowserDialog;
        private ColorDialog colorDialog;
    }
}
