namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	partial class WhiteboardControl
	{
		/// <summary>必要なデザイナ変数</summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false</param>
		protected override void Dispose(bool disposing)
		{
			this.whiteboardClient.Dispose();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhiteboardControl));
			this.panelFlash = new System.Windows.Forms.Panel();
			this.flashControl = new CALTETIX.Softphone.DataMeeting.Whiteboard.FlashControl();
			this.ClipboardTimer = new System.Windows.Forms.Timer(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.fontDialog = new System.Windows.Forms.FontDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.panelTool = new System.Windows.Forms.Panel();
			this.panelLowerTool = new System.Windows.Forms.Panel();
			this.pictureSeparator = new System.Windows.Forms.PictureBox();
			this.colorSample = new System.Windows.Forms.PictureBox();
			this.upDownLineWidth = new CALTETIX.Softphone.DataMeeting.Whiteboard.PointControl();
			this.buttonSelectFont = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			this.buttonSynchronize = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			this.comboBoxZoom = new System.Windows.Forms.ComboBox();
			this.labelLineWidth = new System.Windows.Forms.Label();
			this.buttonFigure = new CALTETIX.Softphone.DataMeeting.Whiteboard.ImageDropDownButton();
			this.figureControl = new CALTETIX.Softphone.DataMeeting.Whiteboard.FigureControl();
			this.buttonAddPage = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			this.buttonMarker = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			this.buttonSaveDocument = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			this.buttonPen = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			this.buttonCapture = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			this.buttonTextBox = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			this.buttonSelectColor = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			this.buttonAllErase = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			this.buttonSelection = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			this.buttonEraser = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			this.buttonHand = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			this.panelPageTool = new System.Windows.Forms.Panel();
			this.labelPageNum = new System.Windows.Forms.Label();
			this.buttonHeadPage = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			this.buttonPrevPage = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			this.buttonNextPage = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			this.buttonTailPage = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
			this.buttonLock = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			this.buttonOpenClose = new CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton();
			this.comboBoxDocList = new CALTETIX.Softphone.DataMeeting.Whiteboard.OpenComboBox();
			this.pictureToolRight = new System.Windows.Forms.PictureBox();
			this.pictureToolLeft = new System.Windows.Forms.PictureBox();
			this.panelHeader = new System.Windows.Forms.Panel();
			this.headerRightImage = new System.Windows.Forms.PictureBox();
			this.headerLeftImage = new System.Windows.Forms.PictureBox();
			this.labelHeader = new System.Windows.Forms.Label();
			this.panelFlash.SuspendLayout();
			this.panelTool.SuspendLayout();
			this.panelLowerTool.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureSeparator)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.colorSample)).BeginInit();
			this.panelPageTool.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureToolRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureToolLeft)).BeginInit();
			this.panelHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.headerRightImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.headerLeftImage)).BeginInit();
			this.SuspendLayout();
			// 
			// panelFlash
			// 
			this.panelFlash.Controls.Add(this.flashControl);
			this.panelFlash.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelFlash.Location = new System.Drawing.Point(0, 19);
			this.panelFlash.Name = "panelFlash";
			this.panelFlash.Size = new System.Drawing.Size(714, 566);
			this.panelFlash.TabIndex = 1;
			// 
			// flashControl
			// 
			this.flashControl.BackColor = System.Drawing.Color.White;
			this.flashControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.flashControl.CaptureFolder = "";
			this.flashControl.Cursor = System.Windows.Forms.Cursors.Default;
			this.flashControl.CursorVisible = true;
			this.flashControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flashControl.LineAlpha = ((uint)(255u));
			this.flashControl.LineColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
			this.flashControl.LineWidth = 3F;
			this.flashControl.Location = new System.Drawing.Point(0, 0);
			this.flashControl.MarkerAlpha = ((uint)(192u));
			this.flashControl.Multiline = true;
			this.flashControl.Name = "flashControl";
			this.flashControl.ReadOnly = true;
			this.flashControl.SelectionAreaSize = new System.Drawing.Point(5, 5);
			this.flashControl.Size = new System.Drawing.Size(714, 566);
			this.flashControl.TabIndex = 0;
			this.flashControl.TabStop = false;
			this.flashControl.TextFont = null;
			this.flashControl.Tool = CALTETIX.Softphone.DataMeeting.Whiteboard.WhiteboardToolType.Pen;
			this.flashControl.UserId = "";
			this.flashControl.FlashOperate += new System.EventHandler<CALTETIX.Softphone.DataMeeting.Whiteboard.FlashOperateEventArgs>(this.flashControl_FlashOperate);
			this.flashControl.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.flashControl_PreviewKeyDown);
			this.flashControl.FlashShowPage += new System.EventHandler<CALTETIX.Softphone.DataMeeting.Whiteboard.FlashStatusEventArgs>(this.flashControl_FlashShowPage);
			this.flashControl.FlashDraw += new System.EventHandler<CALTETIX.Softphone.DataMeeting.Whiteboard.FlashDrawEventArgs>(this.flashControl_FlashDraw);
			this.flashControl.FlashInitialized += new System.EventHandler<CALTETIX.Softphone.DataMeeting.Whiteboard.FlashStatusEventArgs>(this.flashControl_FlashInitialized);
			this.flashControl.FlashError += new System.EventHandler(this.flashControl_FlashError);
			this.flashControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flashControl_MouseDown);
			this.flashControl.Leave += new System.EventHandler(this.flashControl_Leave);
			this.flashControl.ObjectSelectionChanged += new System.EventHandler(this.flashControl_ObjectSelectionChanged);
			// 
			// ClipboardTimer
			// 
			this.ClipboardTimer.Enabled = true;
			this.ClipboardTimer.Interval = 1000;
			this.ClipboardTimer.Tick += new System.EventHandler(this.ClipboardTimer_Tick);
			// 
			// fontDialog
			// 
			this.fontDialog.AllowVerticalFonts = false;
			this.fontDialog.FontMustExist = true;
			this.fontDialog.ShowEffects = false;
			// 
			// openFileDialog
			// 
			this.openFileDialog.RestoreDirectory = true;
			this.openFileDialog.SupportMultiDottedExtensions = true;
			this.openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog_FileOk);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.RestoreDirectory = true;
			this.saveFileDialog.SupportMultiDottedExtensions = true;
			this.saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog_FileOk);
			// 
			// panelTool
			// 
			this.panelTool.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources.W_T_base2;
			this.panelTool.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.panelTool.Controls.Add(this.panelLowerTool);
			this.panelTool.Controls.Add(this.panelPageTool);
			this.panelTool.Controls.Add(this.buttonLock);
			this.panelTool.Controls.Add(this.buttonOpenClose);
			this.panelTool.Controls.Add(this.comboBoxDocList);
			this.panelTool.Controls.Add(this.pictureToolRight);
			this.panelTool.Controls.Add(this.pictureToolLeft);
			this.panelTool.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelTool.Location = new System.Drawing.Point(0, 585);
			this.panelTool.MinimumSize = new System.Drawing.Size(460, 0);
			this.panelTool.Name = "panelTool";
			this.panelTool.Size = new System.Drawing.Size(714, 54);
			this.panelTool.TabIndex = 1;
			this.panelTool.SizeChanged += new System.EventHandler(this.panelTool_SizeChanged);
			// 
			// panelLowerTool
			// 
			this.panelLowerTool.AutoSize = true;
			this.panelLowerTool.BackColor = System.Drawing.Color.Transparent;
			this.panelLowerTool.Controls.Add(this.pictureSeparator);
			this.panelLowerTool.Controls.Add(this.colorSample);
			this.panelLowerTool.Controls.Add(this.upDownLineWidth);
			this.panelLowerTool.Controls.Add(this.buttonSelectFont);
			this.panelLowerTool.Controls.Add(this.buttonSynchronize);
			this.panelLowerTool.Controls.Add(this.comboBoxZoom);
			this.panelLowerTool.Controls.Add(this.labelLineWidth);
			this.panelLowerTool.Controls.Add(this.buttonFigure);
			this.panelLowerTool.Controls.Add(this.buttonAddPage);
			this.panelLowerTool.Controls.Add(this.buttonMarker);
			this.panelLowerTool.Controls.Add(this.buttonSaveDocument);
			this.panelLowerTool.Controls.Add(this.buttonPen);
			this.panelLowerTool.Controls.Add(this.buttonCapture);
			this.panelLowerTool.Controls.Add(this.buttonTextBox);
			this.panelLowerTool.Controls.Add(this.buttonSelectColor);
			this.panelLowerTool.Controls.Add(this.buttonAllErase);
			this.panelLowerTool.Controls.Add(this.buttonSelection);
			this.panelLowerTool.Controls.Add(this.buttonEraser);
			this.panelLowerTool.Controls.Add(this.buttonHand);
			this.panelLowerTool.Location = new System.Drawing.Point(34, 28);
			this.panelLowerTool.Name = "panelLowerTool";
			this.panelLowerTool.Size = new System.Drawing.Size(670, 28);
			this.panelLowerTool.TabIndex = 4;
			// 
			// pictureSeparator
			// 
			this.pictureSeparator.Image = global::CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources.separater2;
			this.pictureSeparator.Location = new System.Drawing.Point(454, 0);
			this.pictureSeparator.Name = "pictureSeparator";
			this.pictureSeparator.Size = new System.Drawing.Size(2, 21);
			this.pictureSeparator.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureSeparator.TabIndex = 18;
			this.pictureSeparator.TabStop = false;
			// 
			// colorSample
			// 
			this.colorSample.BackColor = System.Drawing.Color.Black;
			this.colorSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.colorSample.Location = new System.Drawing.Point(424, 5);
			this.colorSample.Name = "colorSample";
			this.colorSample.Size = new System.Drawing.Size(12, 12);
			this.colorSample.TabIndex = 17;
			this.colorSample.TabStop = false;
			// 
			// upDownLineWidth
			// 
			this.upDownLineWidth.BackColor = System.Drawing.Color.White;
			this.upDownLineWidth.ForeColor = System.Drawing.Color.Black;
			this.upDownLineWidth.Location = new System.Drawing.Point(514, 1);
			this.upDownLineWidth.Name = "upDownLineWidth";
			this.upDownLineWidth.PointMaxSize = 1584;
			this.upDownLineWidth.PointMinSize = 1;
			this.upDownLineWidth.PointSize = 3;
			this.upDownLineWidth.ReadOnly = true;
			this.upDownLineWidth.Size = new System.Drawing.Size(63, 19);
			this.upDownLineWidth.TabIndex = 15;
			this.upDownLineWidth.Text = "3 pt";
			this.upDownLineWidth.MouseUp += new System.Windows.Forms.MouseEventHandler(this.upDownLineWidth_MouseUp);
			this.upDownLineWidth.TextChanged += new System.EventHandler(this.upDownLineWidth_TextChanged);
			// 
			// buttonSelectFont
			// 
			this.buttonSelectFont.AutoSize = true;
			this.buttonSelectFont.BackColor = System.Drawing.Color.Transparent;
			this.buttonSelectFont.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonSelectFont.ClickedImage")));
			this.buttonSelectFont.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonSelectFont.DisabledImage")));
			this.buttonSelectFont.FlatAppearance.BorderSize = 0;
			this.buttonSelectFont.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonSelectFont.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonSelectFont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonSelectFont.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonSelectFont.FocusedImage")));
			this.buttonSelectFont.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.buttonSelectFont.Location = new System.Drawing.Point(588, 1);
			this.buttonSelectFont.Name = "buttonSelectFont";
			this.buttonSelectFont.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonSelectFont.NormalImage")));
			this.buttonSelectFont.Size = new System.Drawing.Size(77, 19);
			this.buttonSelectFont.TabIndex = 16;
			this.buttonSelectFont.Text = "フォント(&F)";
			this.buttonSelectFont.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.buttonSelectFont.TextVisible = true;
			this.buttonSelectFont.UseOnMouseFocus = true;
			this.buttonSelectFont.UseVisualStyleBackColor = true;
			this.buttonSelectFont.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonSelectFont.Click += new System.EventHandler(this.buttonSelectFont_Click);
			// 
			// buttonSynchronize
			// 
			this.buttonSynchronize.AutoSize = true;
			this.buttonSynchronize.BackColor = System.Drawing.Color.Transparent;
			this.buttonSynchronize.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonSynchronize.ClickedImage")));
			this.buttonSynchronize.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonSynchronize.DisabledImage")));
			this.buttonSynchronize.FlatAppearance.BorderSize = 0;
			this.buttonSynchronize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonSynchronize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonSynchronize.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonSynchronize.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonSynchronize.FocusedImage")));
			this.buttonSynchronize.Location = new System.Drawing.Point(0, 0);
			this.buttonSynchronize.Name = "buttonSynchronize";
			this.buttonSynchronize.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonSynchronize.NormalImage")));
			this.buttonSynchronize.PrimaryStatus = CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus.Normal;
			this.buttonSynchronize.Selected = true;
			this.buttonSynchronize.SelectedClickedImage = null;
			this.buttonSynchronize.SelectedDisabledImage = null;
			this.buttonSynchronize.SelectedFocusedImage = null;
			this.buttonSynchronize.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonSynchronize.SelectedNormalImage")));
			this.buttonSynchronize.Size = new System.Drawing.Size(23, 22);
			this.buttonSynchronize.TabIndex = 0;
			this.buttonSynchronize.Text = "imagePushButton1";
			this.buttonSynchronize.TextVisible = false;
			this.buttonSynchronize.UseOnMouseFocus = true;
			this.buttonSynchronize.UseVisualStyleBackColor = true;
			this.buttonSynchronize.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonSynchronize.SelectedChanged += new System.EventHandler(this.buttonSynchronize_SelectedChanged);
			// 
			// comboBoxZoom
			// 
			this.comboBoxZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxZoom.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.comboBoxZoom.FormattingEnabled = true;
			this.comboBoxZoom.Items.AddRange(new object[] {
            "400%",
            "300%",
            "250%",
            "200%",
            "150%",
            "125%",
            "100%",
            "75%",
            "66%"});
			this.comboBoxZoom.Location = new System.Drawing.Point(88, 1);
			this.comboBoxZoom.Name = "comboBoxZoom";
			this.comboBoxZoom.Size = new System.Drawing.Size(65, 20);
			this.comboBoxZoom.TabIndex = 3;
			this.comboBoxZoom.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.comboBoxZoom.SelectionChangeCommitted += new System.EventHandler(this.comboBoxZoom_SelectionChangeCommitted);
			this.comboBoxZoom.DropDownClosed += new System.EventHandler(this.comboBox_DropDownClosed);
			this.comboBoxZoom.DropDown += new System.EventHandler(this.comboBox_DropDown);
			// 
			// labelLineWidth
			// 
			this.labelLineWidth.BackColor = System.Drawing.Color.Transparent;
			this.labelLineWidth.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.labelLineWidth.ImageAlign = System.Drawing.ContentAlignment.TopRight;
			this.labelLineWidth.Location = new System.Drawing.Point(454, 5);
			this.labelLineWidth.Name = "labelLineWidth";
			this.labelLineWidth.Size = new System.Drawing.Size(57, 19);
			this.labelLineWidth.TabIndex = 14;
			this.labelLineWidth.Text = "線の太さ";
			this.labelLineWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// buttonFigure
			// 
			this.buttonFigure.AutoSize = true;
			this.buttonFigure.BackColor = System.Drawing.Color.Transparent;
			this.buttonFigure.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonFigure.ClickedImage")));
			this.buttonFigure.Control = this.figureControl;
			this.buttonFigure.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonFigure.DisabledImage")));
			this.buttonFigure.DropDownRightMargin = 10;
			this.buttonFigure.FlatAppearance.BorderSize = 0;
			this.buttonFigure.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonFigure.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonFigure.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonFigure.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonFigure.FocusedImage")));
			this.buttonFigure.Location = new System.Drawing.Point(341, 0);
			this.buttonFigure.Name = "buttonFigure";
			this.buttonFigure.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonFigure.NormalImage")));
			this.buttonFigure.PrimaryStatus = CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus.Normal;
			this.buttonFigure.Selected = false;
			this.buttonFigure.SelectedClickedImage = null;
			this.buttonFigure.SelectedDisabledImage = null;
			this.buttonFigure.SelectedFocusedImage = null;
			this.buttonFigure.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonFigure.SelectedNormalImage")));
			this.buttonFigure.Size = new System.Drawing.Size(31, 22);
			this.buttonFigure.TabIndex = 11;
			this.buttonFigure.Text = "imagePushButton1";
			this.buttonFigure.TextVisible = false;
			this.buttonFigure.UseOnMouseFocus = true;
			this.buttonFigure.UseVisualStyleBackColor = true;
			this.buttonFigure.DropDownClosing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.buttonFigure_DropDownClosing);
			this.buttonFigure.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonFigure.Click += new System.EventHandler(this.buttonFigure_Click);
			this.buttonFigure.DropDownOpening += new System.EventHandler(this.buttonFigure_DropDownOpening);
			// 
			// figureControl
			// 
			this.figureControl.FigureTool = CALTETIX.Softphone.DataMeeting.Whiteboard.WhiteboardToolType.Line;
			this.figureControl.Location = new System.Drawing.Point(0, 0);
			this.figureControl.Name = "figureControl";
			this.figureControl.Size = new System.Drawing.Size(23, 69);
			this.figureControl.TabIndex = 1;
			this.figureControl.FigureChanged += new System.EventHandler(this.figureControl_FigureChanged);
			// 
			// buttonAddPage
			// 
			this.buttonAddPage.AutoSize = true;
			this.buttonAddPage.BackColor = System.Drawing.Color.Transparent;
			this.buttonAddPage.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonAddPage.ClickedImage")));
			this.buttonAddPage.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonAddPage.DisabledImage")));
			this.buttonAddPage.FlatAppearance.BorderSize = 0;
			this.buttonAddPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonAddPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonAddPage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonAddPage.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonAddPage.FocusedImage")));
			this.buttonAddPage.Location = new System.Drawing.Point(26, 0);
			this.buttonAddPage.Name = "buttonAddPage";
			this.buttonAddPage.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonAddPage.NormalImage")));
			this.buttonAddPage.Size = new System.Drawing.Size(23, 22);
			this.buttonAddPage.TabIndex = 1;
			this.buttonAddPage.Text = "imageButton1";
			this.buttonAddPage.TextVisible = false;
			this.buttonAddPage.UseOnMouseFocus = true;
			this.buttonAddPage.UseVisualStyleBackColor = true;
			this.buttonAddPage.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonAddPage.Click += new System.EventHandler(this.buttonAddPage_Click);
			// 
			// buttonMarker
			// 
			this.buttonMarker.AutoSize = true;
			this.buttonMarker.BackColor = System.Drawing.Color.Transparent;
			this.buttonMarker.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonMarker.ClickedImage")));
			this.buttonMarker.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonMarker.DisabledImage")));
			this.buttonMarker.FlatAppearance.BorderSize = 0;
			this.buttonMarker.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonMarker.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonMarker.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonMarker.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonMarker.FocusedImage")));
			this.buttonMarker.Location = new System.Drawing.Point(315, 0);
			this.buttonMarker.Name = "buttonMarker";
			this.buttonMarker.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonMarker.NormalImage")));
			this.buttonMarker.PrimaryStatus = CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus.Normal;
			this.buttonMarker.Selected = false;
			this.buttonMarker.SelectedClickedImage = null;
			this.buttonMarker.SelectedDisabledImage = null;
			this.buttonMarker.SelectedFocusedImage = null;
			this.buttonMarker.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonMarker.SelectedNormalImage")));
			this.buttonMarker.Size = new System.Drawing.Size(23, 22);
			this.buttonMarker.TabIndex = 10;
			this.buttonMarker.Text = "imagePushButton1";
			this.buttonMarker.TextVisible = false;
			this.buttonMarker.UseOnMouseFocus = true;
			this.buttonMarker.UseVisualStyleBackColor = true;
			this.buttonMarker.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonMarker.Click += new System.EventHandler(this.buttonMarker_Click);
			// 
			// buttonSaveDocument
			// 
			this.buttonSaveDocument.AutoSize = true;
			this.buttonSaveDocument.BackColor = System.Drawing.Color.Transparent;
			this.buttonSaveDocument.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonSaveDocument.ClickedImage")));
			this.buttonSaveDocument.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonSaveDocument.DisabledImage")));
			this.buttonSaveDocument.FlatAppearance.BorderSize = 0;
			this.buttonSaveDocument.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonSaveDocument.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonSaveDocument.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonSaveDocument.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonSaveDocument.FocusedImage")));
			this.buttonSaveDocument.Location = new System.Drawing.Point(52, 0);
			this.buttonSaveDocument.Name = "buttonSaveDocument";
			this.buttonSaveDocument.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonSaveDocument.NormalImage")));
			this.buttonSaveDocument.Size = new System.Drawing.Size(23, 22);
			this.buttonSaveDocument.TabIndex = 2;
			this.buttonSaveDocument.Text = "imageButton1";
			this.buttonSaveDocument.TextVisible = false;
			this.buttonSaveDocument.UseOnMouseFocus = true;
			this.buttonSaveDocument.UseVisualStyleBackColor = true;
			this.buttonSaveDocument.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonSaveDocument.Click += new System.EventHandler(this.buttonSaveDocument_Click);
			// 
			// buttonPen
			// 
			this.buttonPen.AutoSize = true;
			this.buttonPen.BackColor = System.Drawing.Color.Transparent;
			this.buttonPen.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonPen.ClickedImage")));
			this.buttonPen.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonPen.DisabledImage")));
			this.buttonPen.FlatAppearance.BorderSize = 0;
			this.buttonPen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonPen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonPen.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonPen.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonPen.FocusedImage")));
			this.buttonPen.Location = new System.Drawing.Point(289, 0);
			this.buttonPen.Name = "buttonPen";
			this.buttonPen.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonPen.NormalImage")));
			this.buttonPen.PrimaryStatus = CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus.Normal;
			this.buttonPen.Selected = true;
			this.buttonPen.SelectedClickedImage = null;
			this.buttonPen.SelectedDisabledImage = null;
			this.buttonPen.SelectedFocusedImage = null;
			this.buttonPen.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonPen.SelectedNormalImage")));
			this.buttonPen.Size = new System.Drawing.Size(23, 22);
			this.buttonPen.TabIndex = 9;
			this.buttonPen.Text = "imagePushButton1";
			this.buttonPen.TextVisible = false;
			this.buttonPen.UseOnMouseFocus = true;
			this.buttonPen.UseVisualStyleBackColor = true;
			this.buttonPen.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonPen.Click += new System.EventHandler(this.buttonPen_Click);
			// 
			// buttonCapture
			// 
			this.buttonCapture.AutoSize = true;
			this.buttonCapture.BackColor = System.Drawing.Color.Transparent;
			this.buttonCapture.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonCapture.ClickedImage")));
			this.buttonCapture.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonCapture.DisabledImage")));
			this.buttonCapture.FlatAppearance.BorderSize = 0;
			this.buttonCapture.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonCapture.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonCapture.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCapture.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonCapture.FocusedImage")));
			this.buttonCapture.Location = new System.Drawing.Point(375, 0);
			this.buttonCapture.Name = "buttonCapture";
			this.buttonCapture.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonCapture.NormalImage")));
			this.buttonCapture.Size = new System.Drawing.Size(23, 22);
			this.buttonCapture.TabIndex = 12;
			this.buttonCapture.Text = "imageButton2";
			this.buttonCapture.TextVisible = false;
			this.buttonCapture.UseOnMouseFocus = true;
			this.buttonCapture.UseVisualStyleBackColor = true;
			this.buttonCapture.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonCapture.Click += new System.EventHandler(this.buttonCapture_Click);
			// 
			// buttonTextBox
			// 
			this.buttonTextBox.AutoSize = true;
			this.buttonTextBox.BackColor = System.Drawing.Color.Transparent;
			this.buttonTextBox.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonTextBox.ClickedImage")));
			this.buttonTextBox.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonTextBox.DisabledImage")));
			this.buttonTextBox.FlatAppearance.BorderSize = 0;
			this.buttonTextBox.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonTextBox.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonTextBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonTextBox.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonTextBox.FocusedImage")));
			this.buttonTextBox.Location = new System.Drawing.Point(263, 0);
			this.buttonTextBox.Name = "buttonTextBox";
			this.buttonTextBox.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonTextBox.NormalImage")));
			this.buttonTextBox.PrimaryStatus = CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus.Normal;
			this.buttonTextBox.Selected = false;
			this.buttonTextBox.SelectedClickedImage = null;
			this.buttonTextBox.SelectedDisabledImage = null;
			this.buttonTextBox.SelectedFocusedImage = null;
			this.buttonTextBox.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonTextBox.SelectedNormalImage")));
			this.buttonTextBox.Size = new System.Drawing.Size(23, 22);
			this.buttonTextBox.TabIndex = 8;
			this.buttonTextBox.Text = "imagePushButton1";
			this.buttonTextBox.TextVisible = false;
			this.buttonTextBox.UseOnMouseFocus = true;
			this.buttonTextBox.UseVisualStyleBackColor = true;
			this.buttonTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonTextBox.Click += new System.EventHandler(this.buttonTextBox_Click);
			// 
			// buttonSelectColor
			// 
			this.buttonSelectColor.AutoSize = true;
			this.buttonSelectColor.BackColor = System.Drawing.Color.Transparent;
			this.buttonSelectColor.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonSelectColor.ClickedImage")));
			this.buttonSelectColor.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonSelectColor.DisabledImage")));
			this.buttonSelectColor.FlatAppearance.BorderSize = 0;
			this.buttonSelectColor.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonSelectColor.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonSelectColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonSelectColor.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonSelectColor.FocusedImage")));
			this.buttonSelectColor.Location = new System.Drawing.Point(401, 0);
			this.buttonSelectColor.Name = "buttonSelectColor";
			this.buttonSelectColor.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonSelectColor.NormalImage")));
			this.buttonSelectColor.Size = new System.Drawing.Size(23, 22);
			this.buttonSelectColor.TabIndex = 13;
			this.buttonSelectColor.Text = "imageButton2";
			this.buttonSelectColor.TextVisible = false;
			this.buttonSelectColor.UseOnMouseFocus = true;
			this.buttonSelectColor.UseVisualStyleBackColor = true;
			this.buttonSelectColor.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonSelectColor.Click += new System.EventHandler(this.buttonSelectColor_Click);
			// 
			// buttonAllErase
			// 
			this.buttonAllErase.AutoSize = true;
			this.buttonAllErase.BackColor = System.Drawing.Color.Transparent;
			this.buttonAllErase.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonAllErase.ClickedImage")));
			this.buttonAllErase.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonAllErase.DisabledImage")));
			this.buttonAllErase.FlatAppearance.BorderSize = 0;
			this.buttonAllErase.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonAllErase.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonAllErase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonAllErase.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonAllErase.FocusedImage")));
			this.buttonAllErase.Location = new System.Drawing.Point(237, 0);
			this.buttonAllErase.Name = "buttonAllErase";
			this.buttonAllErase.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonAllErase.NormalImage")));
			this.buttonAllErase.Size = new System.Drawing.Size(23, 22);
			this.buttonAllErase.TabIndex = 7;
			this.buttonAllErase.Text = "imageButton1";
			this.buttonAllErase.TextVisible = false;
			this.buttonAllErase.UseOnMouseFocus = true;
			this.buttonAllErase.UseVisualStyleBackColor = true;
			this.buttonAllErase.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonAllErase.Click += new System.EventHandler(this.buttonAllErase_Click);
			// 
			// buttonSelection
			// 
			this.buttonSelection.AutoSize = true;
			this.buttonSelection.BackColor = System.Drawing.Color.Transparent;
			this.buttonSelection.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonSelection.ClickedImage")));
			this.buttonSelection.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonSelection.DisabledImage")));
			this.buttonSelection.FlatAppearance.BorderSize = 0;
			this.buttonSelection.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonSelection.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonSelection.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonSelection.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonSelection.FocusedImage")));
			this.buttonSelection.Location = new System.Drawing.Point(159, 0);
			this.buttonSelection.Name = "buttonSelection";
			this.buttonSelection.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonSelection.NormalImage")));
			this.buttonSelection.PrimaryStatus = CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus.Normal;
			this.buttonSelection.Selected = false;
			this.buttonSelection.SelectedClickedImage = null;
			this.buttonSelection.SelectedDisabledImage = null;
			this.buttonSelection.SelectedFocusedImage = null;
			this.buttonSelection.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonSelection.SelectedNormalImage")));
			this.buttonSelection.Size = new System.Drawing.Size(23, 22);
			this.buttonSelection.TabIndex = 4;
			this.buttonSelection.Text = "imagePushButton1";
			this.buttonSelection.TextVisible = false;
			this.buttonSelection.UseOnMouseFocus = true;
			this.buttonSelection.UseVisualStyleBackColor = true;
			this.buttonSelection.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonSelection.Click += new System.EventHandler(this.buttonSelection_Click);
			// 
			// buttonEraser
			// 
			this.buttonEraser.AutoSize = true;
			this.buttonEraser.BackColor = System.Drawing.Color.Transparent;
			this.buttonEraser.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonEraser.ClickedImage")));
			this.buttonEraser.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonEraser.DisabledImage")));
			this.buttonEraser.FlatAppearance.BorderSize = 0;
			this.buttonEraser.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonEraser.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonEraser.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonEraser.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonEraser.FocusedImage")));
			this.buttonEraser.Location = new System.Drawing.Point(211, 0);
			this.buttonEraser.Name = "buttonEraser";
			this.buttonEraser.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonEraser.NormalImage")));
			this.buttonEraser.PrimaryStatus = CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus.Normal;
			this.buttonEraser.Selected = false;
			this.buttonEraser.SelectedClickedImage = null;
			this.buttonEraser.SelectedDisabledImage = null;
			this.buttonEraser.SelectedFocusedImage = null;
			this.buttonEraser.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonEraser.SelectedNormalImage")));
			this.buttonEraser.Size = new System.Drawing.Size(23, 22);
			this.buttonEraser.TabIndex = 6;
			this.buttonEraser.Text = "imagePushButton1";
			this.buttonEraser.TextVisible = false;
			this.buttonEraser.UseOnMouseFocus = true;
			this.buttonEraser.UseVisualStyleBackColor = true;
			this.buttonEraser.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonEraser.Click += new System.EventHandler(this.buttonEraser_Click);
			// 
			// buttonHand
			// 
			this.buttonHand.AutoSize = true;
			this.buttonHand.BackColor = System.Drawing.Color.Transparent;
			this.buttonHand.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonHand.ClickedImage")));
			this.buttonHand.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonHand.DisabledImage")));
			this.buttonHand.FlatAppearance.BorderSize = 0;
			this.buttonHand.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonHand.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonHand.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonHand.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonHand.FocusedImage")));
			this.buttonHand.Location = new System.Drawing.Point(185, 0);
			this.buttonHand.Name = "buttonHand";
			this.buttonHand.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonHand.NormalImage")));
			this.buttonHand.PrimaryStatus = CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus.Normal;
			this.buttonHand.Selected = false;
			this.buttonHand.SelectedClickedImage = null;
			this.buttonHand.SelectedDisabledImage = null;
			this.buttonHand.SelectedFocusedImage = null;
			this.buttonHand.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonHand.SelectedNormalImage")));
			this.buttonHand.Size = new System.Drawing.Size(23, 22);
			this.buttonHand.TabIndex = 5;
			this.buttonHand.Text = "imagePushButton1";
			this.buttonHand.TextVisible = false;
			this.buttonHand.UseOnMouseFocus = true;
			this.buttonHand.UseVisualStyleBackColor = true;
			this.buttonHand.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonHand.Click += new System.EventHandler(this.buttonHand_Click);
			// 
			// panelPageTool
			// 
			this.panelPageTool.BackColor = System.Drawing.Color.Transparent;
			this.panelPageTool.Controls.Add(this.labelPageNum);
			this.panelPageTool.Controls.Add(this.buttonHeadPage);
			this.panelPageTool.Controls.Add(this.buttonPrevPage);
			this.panelPageTool.Controls.Add(this.buttonNextPage);
			this.panelPageTool.Controls.Add(this.buttonTailPage);
			this.panelPageTool.Location = new System.Drawing.Point(163, 0);
			this.panelPageTool.Name = "panelPageTool";
			this.panelPageTool.Size = new System.Drawing.Size(145, 27);
			this.panelPageTool.TabIndex = 2;
			// 
			// labelPageNum
			// 
			this.labelPageNum.BackColor = System.Drawing.Color.White;
			this.labelPageNum.Location = new System.Drawing.Point(48, 6);
			this.labelPageNum.Name = "labelPageNum";
			this.labelPageNum.Size = new System.Drawing.Size(48, 20);
			this.labelPageNum.TabIndex = 2;
			this.labelPageNum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelPageNum.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			// 
			// buttonHeadPage
			// 
			this.buttonHeadPage.AutoSize = true;
			this.buttonHeadPage.BackColor = System.Drawing.Color.Transparent;
			this.buttonHeadPage.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonHeadPage.ClickedImage")));
			this.buttonHeadPage.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonHeadPage.DisabledImage")));
			this.buttonHeadPage.FlatAppearance.BorderSize = 0;
			this.buttonHeadPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonHeadPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonHeadPage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonHeadPage.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonHeadPage.FocusedImage")));
			this.buttonHeadPage.Location = new System.Drawing.Point(0, 4);
			this.buttonHeadPage.Name = "buttonHeadPage";
			this.buttonHeadPage.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonHeadPage.NormalImage")));
			this.buttonHeadPage.Size = new System.Drawing.Size(23, 22);
			this.buttonHeadPage.TabIndex = 0;
			this.buttonHeadPage.Text = "imageButton1";
			this.buttonHeadPage.TextVisible = false;
			this.buttonHeadPage.UseOnMouseFocus = true;
			this.buttonHeadPage.UseVisualStyleBackColor = true;
			this.buttonHeadPage.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonHeadPage.Click += new System.EventHandler(this.buttonHeadPage_Click);
			// 
			// buttonPrevPage
			// 
			this.buttonPrevPage.AutoSize = true;
			this.buttonPrevPage.BackColor = System.Drawing.Color.Transparent;
			this.buttonPrevPage.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonPrevPage.ClickedImage")));
			this.buttonPrevPage.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonPrevPage.DisabledImage")));
			this.buttonPrevPage.FlatAppearance.BorderSize = 0;
			this.buttonPrevPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonPrevPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonPrevPage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonPrevPage.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonPrevPage.FocusedImage")));
			this.buttonPrevPage.Location = new System.Drawing.Point(24, 4);
			this.buttonPrevPage.Name = "buttonPrevPage";
			this.buttonPrevPage.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonPrevPage.NormalImage")));
			this.buttonPrevPage.Size = new System.Drawing.Size(23, 22);
			this.buttonPrevPage.TabIndex = 1;
			this.buttonPrevPage.Text = "imageButton1";
			this.buttonPrevPage.TextVisible = false;
			this.buttonPrevPage.UseOnMouseFocus = true;
			this.buttonPrevPage.UseVisualStyleBackColor = true;
			this.buttonPrevPage.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonPrevPage.Click += new System.EventHandler(this.buttonPrevPage_Click);
			// 
			// buttonNextPage
			// 
			this.buttonNextPage.AutoSize = true;
			this.buttonNextPage.BackColor = System.Drawing.Color.Transparent;
			this.buttonNextPage.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonNextPage.ClickedImage")));
			this.buttonNextPage.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonNextPage.DisabledImage")));
			this.buttonNextPage.FlatAppearance.BorderSize = 0;
			this.buttonNextPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonNextPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonNextPage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonNextPage.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonNextPage.FocusedImage")));
			this.buttonNextPage.Location = new System.Drawing.Point(98, 4);
			this.buttonNextPage.Name = "buttonNextPage";
			this.buttonNextPage.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonNextPage.NormalImage")));
			this.buttonNextPage.Size = new System.Drawing.Size(23, 22);
			this.buttonNextPage.TabIndex = 3;
			this.buttonNextPage.Text = "imageButton1";
			this.buttonNextPage.TextVisible = false;
			this.buttonNextPage.UseOnMouseFocus = true;
			this.buttonNextPage.UseVisualStyleBackColor = true;
			this.buttonNextPage.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonNextPage.Click += new System.EventHandler(this.buttonNextPage_Click);
			// 
			// buttonTailPage
			// 
			this.buttonTailPage.AutoSize = true;
			this.buttonTailPage.BackColor = System.Drawing.Color.Transparent;
			this.buttonTailPage.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonTailPage.ClickedImage")));
			this.buttonTailPage.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonTailPage.DisabledImage")));
			this.buttonTailPage.FlatAppearance.BorderSize = 0;
			this.buttonTailPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonTailPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonTailPage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonTailPage.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonTailPage.FocusedImage")));
			this.buttonTailPage.Location = new System.Drawing.Point(122, 4);
			this.buttonTailPage.Name = "buttonTailPage";
			this.buttonTailPage.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonTailPage.NormalImage")));
			this.buttonTailPage.Size = new System.Drawing.Size(23, 22);
			this.buttonTailPage.TabIndex = 4;
			this.buttonTailPage.Text = "imageButton1";
			this.buttonTailPage.TextVisible = false;
			this.buttonTailPage.UseOnMouseFocus = true;
			this.buttonTailPage.UseVisualStyleBackColor = true;
			this.buttonTailPage.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonTailPage.Click += new System.EventHandler(this.buttonTailPage_Click);
			// 
			// buttonLock
			// 
			this.buttonLock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonLock.AutoSize = true;
			this.buttonLock.BackColor = System.Drawing.Color.Transparent;
			this.buttonLock.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonLock.ClickedImage")));
			this.buttonLock.DisabledImage = ((System.Drawing.Image)(resources.GetObject("buttonLock.DisabledImage")));
			this.buttonLock.FlatAppearance.BorderSize = 0;
			this.buttonLock.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonLock.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonLock.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonLock.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonLock.FocusedImage")));
			this.buttonLock.Location = new System.Drawing.Point(673, 4);
			this.buttonLock.Name = "buttonLock";
			this.buttonLock.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonLock.NormalImage")));
			this.buttonLock.PrimaryStatus = CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus.Normal;
			this.buttonLock.Selected = false;
			this.buttonLock.SelectedClickedImage = null;
			this.buttonLock.SelectedDisabledImage = null;
			this.buttonLock.SelectedFocusedImage = null;
			this.buttonLock.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonLock.SelectedNormalImage")));
			this.buttonLock.Size = new System.Drawing.Size(23, 22);
			this.buttonLock.TabIndex = 3;
			this.buttonLock.Text = "imagePushButton1";
			this.buttonLock.TextVisible = false;
			this.buttonLock.UseOnMouseFocus = true;
			this.buttonLock.UseVisualStyleBackColor = true;
			this.buttonLock.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonLock.Click += new System.EventHandler(this.buttonLock_Click);
			// 
			// buttonOpenClose
			// 
			this.buttonOpenClose.AutoSize = true;
			this.buttonOpenClose.BackColor = System.Drawing.Color.Transparent;
			this.buttonOpenClose.ClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonOpenClose.ClickedImage")));
			this.buttonOpenClose.DisabledImage = null;
			this.buttonOpenClose.FlatAppearance.BorderSize = 0;
			this.buttonOpenClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonOpenClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.buttonOpenClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOpenClose.FocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonOpenClose.FocusedImage")));
			this.buttonOpenClose.Location = new System.Drawing.Point(6, 3);
			this.buttonOpenClose.Name = "buttonOpenClose";
			this.buttonOpenClose.NormalImage = ((System.Drawing.Image)(resources.GetObject("buttonOpenClose.NormalImage")));
			this.buttonOpenClose.PrimaryStatus = CALTETIX.Softphone.DataMeeting.Common.PrimaryStatus.Selected;
			this.buttonOpenClose.Selected = true;
			this.buttonOpenClose.SelectedClickedImage = ((System.Drawing.Image)(resources.GetObject("buttonOpenClose.SelectedClickedImage")));
			this.buttonOpenClose.SelectedDisabledImage = null;
			this.buttonOpenClose.SelectedFocusedImage = ((System.Drawing.Image)(resources.GetObject("buttonOpenClose.SelectedFocusedImage")));
			this.buttonOpenClose.SelectedNormalImage = ((System.Drawing.Image)(resources.GetObject("buttonOpenClose.SelectedNormalImage")));
			this.buttonOpenClose.Size = new System.Drawing.Size(24, 24);
			this.buttonOpenClose.TabIndex = 0;
			this.buttonOpenClose.Text = "imagePushButton1";
			this.buttonOpenClose.TextVisible = false;
			this.buttonOpenClose.UseOnMouseFocus = true;
			this.buttonOpenClose.UseVisualStyleBackColor = true;
			this.buttonOpenClose.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.buttonOpenClose.SelectedChanged += new System.EventHandler(this.buttonOpenClose_SelectedChanged);
			// 
			// comboBoxDocList
			// 
			this.comboBoxDocList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDocList.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.comboBoxDocList.FormattingEnabled = true;
			this.comboBoxDocList.Location = new System.Drawing.Point(34, 4);
			this.comboBoxDocList.Name = "comboBoxDocList";
			this.comboBoxDocList.Size = new System.Drawing.Size(123, 20);
			this.comboBoxDocList.TabIndex = 1;
			this.comboBoxDocList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Control_PreviewKeyDown);
			this.comboBoxDocList.SelectionChangeCommitted += new System.EventHandler(this.comboBoxDocList_SelectionChangeCommitted);
			this.comboBoxDocList.DropDownClosed += new System.EventHandler(this.comboBox_DropDownClosed);
			this.comboBoxDocList.DropDown += new System.EventHandler(this.comboBox_DropDown);
			// 
			// pictureToolRight
			// 
			this.pictureToolRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.pictureToolRight.Image = global::CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources.W_T_base3;
			this.pictureToolRight.InitialImage = global::CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources.W_T_base3;
			this.pictureToolRight.Location = new System.Drawing.Point(704, 0);
			this.pictureToolRight.Name = "pictureToolRight";
			this.pictureToolRight.Size = new System.Drawing.Size(10, 54);
			this.pictureToolRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureToolRight.TabIndex = 21;
			this.pictureToolRight.TabStop = false;
			// 
			// pictureToolLeft
			// 
			this.pictureToolLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pictureToolLeft.Image = global::CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources.W_T_base1;
			this.pictureToolLeft.InitialImage = global::CALTETIX.Softphone.DataMeeting.Whiteboard.Properties.Resources.W_T_base1;
			this.pictureToolLeft.Location = new System.Drawing.Point(0, 0);
			this.pictureToolLeft.Name = "pictureToolLeft";
			this.pictureToolLeft.Size = new System.Drawing.Size(10, 54);
			this.pictureToolLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureToolLeft.TabIndex = 22;
			this.pictureToolLeft.TabStop = false;
			// 
			// panelHeader
			// 
			this.panelHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelHeader.BackgroundImage")));
			this.panelHeader.Controls.Add(this.headerRightImage);
			this.panelHeader.Controls.Add(this.headerLeftImage);
			this.panelHeader.Controls.Add(this.labelHeader);
			this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelHeader.Location = new System.Drawing.Point(0, 0);
			this.panelHeader.Name = "panelHeader";
			this.panelHeader.Size = new System.Drawing.Size(714, 19);
			this.panelHeader.TabIndex = 0;
			// 
			// headerRightImage
			// 
			this.headerRightImage.Dock = System.Windows.Forms.DockStyle.Right;
			this.headerRightImage.Image = ((System.Drawing.Image)(resources.GetObject("headerRightImage.Image")));
			this.headerRightImage.InitialImage = ((System.Drawing.Image)(resources.GetObject("headerRightImage.InitialImage")));
			this.headerRightImage.Location = new System.Drawing.Point(684, 0);
			this.headerRightImage.Name = "headerRightImage";
			this.headerRightImage.Size = new System.Drawing.Size(30, 19);
			this.headerRightImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.headerRightImage.TabIndex = 27;
			this.headerRightImage.TabStop = false;
			// 
			// headerLeftImage
			// 
			this.headerLeftImage.Image = ((System.Drawing.Image)(resources.GetObject("headerLeftImage.Image")));
			this.headerLeftImage.InitialImage = ((System.Drawing.Image)(resources.GetObject("headerLeftImage.InitialImage")));
			this.headerLeftImage.Location = new System.Drawing.Point(0, 0);
			this.headerLeftImage.Name = "headerLeftImage";
			this.headerLeftImage.Size = new System.Drawing.Size(10, 19);
			this.headerLeftImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.headerLeftImage.TabIndex = 26;
			this.headerLeftImage.TabStop = false;
			// 
			// labelHeader
			// 
			this.labelHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelHeader.BackColor = System.Drawing.Color.Transparent;
			this.labelHeader.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
			this.labelHeader.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.labelHeader.Location = new System.Drawing.Point(10, 0);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Size = new System.Drawing.Size(675, 19);
			this.labelHeader.TabIndex = 0;
			this.labelHeader.Text = "コミュニケーションボード";
			this.labelHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WhiteboardControl
			// 
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.panelFlash);
			this.Controls.Add(this.panelTool);
			this.Controls.Add(this.panelHeader);
			this.MinimumSize = new System.Drawing.Size(200, 150);
			this.Name = "WhiteboardControl";
			this.Size = new System.Drawing.Size(714, 639);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.WhiteboardControl_DragOver);
			this.Load += new System.EventHandler(this.WhiteboardControl_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.WhiteboardControl_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.WhiteboardControl_DragEnter);
			this.panelFlash.ResumeLayout(false);
			this.panelFlash.PerformLayout();
			this.panelTool.ResumeLayout(false);
			this.panelTool.PerformLayout();
			this.panelLowerTool.ResumeLayout(false);
			this.panelLowerTool.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureSeparator)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.colorSample)).EndInit();
			this.panelPageTool.ResumeLayout(false);
			this.panelPageTool.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureToolRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureToolLeft)).EndInit();
			this.panelHeader.ResumeLayout(false);
			this.panelHeader.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.headerRightImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.headerLeftImage)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private FlashControl flashControl;
		private System.Windows.Forms.Label labelPageNum;
		private System.Windows.Forms.ComboBox comboBoxZoom;
		private OpenComboBox comboBoxDocList;
		private System.Windows.Forms.Label labelHeader;
		private System.Windows.Forms.Panel panelHeader;
		private System.Windows.Forms.PictureBox headerRightImage;
		private System.Windows.Forms.PictureBox headerLeftImage;
		private System.Windows.Forms.Panel panelTool;
		private System.Windows.Forms.Panel panelFlash;
		private CALTETIX.Softphone.DataMeeting.Common.ImageButton buttonHeadPage;
		private CALTETIX.Softphone.DataMeeting.Common.ImageButton buttonPrevPage;
		private CALTETIX.Softphone.DataMeeting.Common.ImageButton buttonNextPage;
		private CALTETIX.Softphone.DataMeeting.Common.ImageButton buttonTailPage;
		private CALTETIX.Softphone.DataMeeting.Common.ImageButton buttonAddPage;
		private CALTETIX.Softphone.DataMeeting.Common.ImageButton buttonCapture;
		private CALTETIX.Softphone.DataMeeting.Common.ImageButton buttonSaveDocument;
		private CALTETIX.Softphone.DataMeeting.Common.ImageButton buttonSelectColor;
		private CALTETIX.Softphone.DataMeeting.Common.ImageButton buttonSelectFont;
		private CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton buttonOpenClose;
		private CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton buttonLock;
		private CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton buttonSynchronize;
		private CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton buttonSelection;
		private CALTETIX.Softphone.DataMeeting.Common.ImageButton buttonAllErase;
		private CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton buttonEraser;
		private CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton buttonHand;
		private CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton buttonTextBox;
		private ImageDropDownButton buttonFigure;
		private CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton buttonMarker;
		private CALTETIX.Softphone.DataMeeting.Common.ImageToggleButton buttonPen;
		private System.Windows.Forms.Label labelLineWidth;
		private System.Windows.Forms.Panel panelPageTool;
		private FigureControl figureControl;
		private System.Windows.Forms.Timer ClipboardTimer;
		private System.Windows.Forms.PictureBox pictureToolLeft;
		private System.Windows.Forms.PictureBox pictureToolRight;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel panelLowerTool;
		private PointControl upDownLineWidth;
		private System.Windows.Forms.ColorDialog colorDialog;
		private System.Windows.Forms.FontDialog fontDialog;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.PictureBox colorSample;
		private System.Windows.Forms.PictureBox pictureSeparator;
	}
}
