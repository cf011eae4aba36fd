/*
 * Builds a dialog that lists the components of a designed form which carry a style manager, shown
 * as a checkable tree, and links or unlinks them to one style manager. The designer-host
 * constructor fills the tree through FillControls. Each node's Tag holds the object it stands for,
 * and each node starts checked if that object already points to the given manager. The header
 * buttons check or clear every node through CheckNodes and UnCheckNodes, which change only the
 * tree. Nothing is written to the components until Ok runs ConnectControls, which walks the same
 * tree and writes the StyleManager property of each node's Tag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Dialog that lists style-manager-aware components on the designed form as a checkable tree
	/// and links the checked ones to one style manager when Ok is clicked.
	/// </summary>
	public class FrmControlConnector : Form
	{
		private ELContainer ELCMiddle;
		private ELContainer ELCBottom;
		private ELButton ELBtnCancel;
		private ELButton ELBtnOk;
		private ELLabel ELLblTop;
		private ELRichPanel ELRPControls;
		private TreeView TrvControls;
		private Container components = null;
		/// <summary>
		/// The manager that checked items are linked to. The parameterless constructor leaves it
		/// null.
		/// </summary>
		private ELStyleManager MyELStyleManager;

		/// <summary>
		/// Leaves the tree empty and the style manager unset, so Ok changes nothing here.
		/// </summary>
		public FrmControlConnector()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Lists every component in the host's container, including ones nested under other
		/// controls, because it reads the container rather than the form's control tree.
		/// </summary>
		public FrmControlConnector(IDesignerHost MyDesignerHost, ELStyleManager MyStyleManager)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must be set before FillControls runs, which compares every item against it and needs
			// it non-null.
			this.MyELStyleManager = MyStyleManager;

			// Suspends repainting while nodes are added, so the tree redraws once.
			TrvControls.BeginUpdate();
			TrvControls.Nodes.Clear();
			this.FillControls(MyDesignerHost);
			TrvControls.EndUpdate();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed resources are released here, when called from Dispose() rather than
			// from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmControlConnector));
			this.ELCMiddle = new Draterio.Windows.Forms.EntryLib.v1.ELContainer();
			this.ELRPControls = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
			this.TrvControls = new System.Windows.Forms.TreeView();
			this.ELCBottom = new Draterio.Windows.Forms.EntryLib.v1.ELContainer();
			this.ELBtnCancel = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnOk = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELLblTop = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
			((System.ComponentModel.ISupportInitialize)(this.ELCMiddle)).BeginInit();
			this.ELCMiddle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELRPControls)).BeginInit();
			this.ELRPControls.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).BeginInit();
			this.ELCBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELLblTop)).BeginInit();
			this.SuspendLayout();
			// 
			// ELCMiddle
			// 
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			this.ELCMiddle.BackgroundImageStyle = backgroundImageStyle1;
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			paintStyle1.GradientAngle = 45F;
			this.ELCMiddle.BackgroundStyle = paintStyle1;
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			borderStyle1.BorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			borderStyle1.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			this.ELCMiddle.BorderStyle = borderStyle1;
			this.ELCMiddle.Controls.Add(this.ELRPControls);
			this.ELCMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ELCMiddle.Location = new System.Drawing.Point(0, 32);
			this.ELCMiddle.Name = "ELCMiddle";
			this.ELCMiddle.Size = new System.Drawing.Size(392, 406);
			this.ELCMiddle.TabIndex = 5;
			// 
			// ELRPControls
			// 
			this.ELRPControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			Draterio.Windows.Forms.EntryLib.v1.ContainerStyle ELRPControls_ContainerStyle = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle ELRPControls_ContainerStyle_BackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			ELRPControls_ContainerStyle.BackgroundImageStyle = ELRPControls_ContainerStyle_BackgroundImageStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle ELRPControls_ContainerStyle_PaintStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			ELRPControls_ContainerStyle_PaintStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
			ELRPControls_ContainerStyle.BackgroundStyle = ELRPControls_ContainerStyle_PaintStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle ELRPControls_ContainerStyle_BorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape ELRPControls_ContainerStyle_BorderStyle_BorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			ELRPControls_ContainerStyle_BorderStyle_BorderShape.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			ELRPControls_ContainerStyle_BorderStyle_BorderShape.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			ELRPControls_ContainerStyle_BorderStyle.BorderShape = ELRPControls_ContainerStyle_BorderStyle_BorderShape;
			ELRPControls_ContainerStyle.BorderStyle = ELRPControls_ContainerStyle_BorderStyle;
			this.ELRPControls.ContainerStyle = ELRPControls_ContainerStyle;
			this.ELRPControls.Controls.Add(this.TrvControls);
			this.ELRPControls.Expanded = true;
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle ELRPControls_HeaderStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle ELRPControls_HeaderStyle_BackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			ELRPControls_HeaderStyle.BackgroundImageStyle = ELRPControls_HeaderStyle_BackgroundImageStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle ELRPControls_HeaderStyle_PaintStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			ELRPControls_HeaderStyle_PaintStyle.GradientEndColor = System.Drawing.SystemColors.InactiveCaption;
			ELRPControls_HeaderStyle_PaintStyle.GradientStartColor = System.Drawing.SystemColors.ActiveCaption;
			ELRPControls_HeaderStyle.BackgroundStyle = ELRPControls_HeaderStyle_PaintStyle;
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle ELRPControls_HeaderStyle_ButtonStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			ELRPControls_HeaderStyle_ButtonStyle.ButtonAlignment = System.Windows.Forms.LeftRightAlignment.Left;
			ELRPControls_HeaderStyle_ButtonStyle.ButtonSize = new System.Drawing.Size(24, 24);
			ELRPControls_HeaderStyle.ButtonStyle = ELRPControls_HeaderStyle_ButtonStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle ELRPControls_HeaderStyle_FlashStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			ELRPControls_HeaderStyle.FlashStyle = ELRPControls_HeaderStyle_FlashStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle ELRPControls_HeaderStyle_ForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			ELRPControls_HeaderStyle.ForegroundImageStyle = ELRPControls_HeaderStyle_ForegroundImageStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle ELRPControls_HeaderStyle_TextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent ELRPControls_HeaderStyle_TextStyle_TextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			ELRPControls_HeaderStyle_TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			ELRPControls_HeaderStyle_TextStyle.TextIndent = ELRPControls_HeaderStyle_TextStyle_TextIndent;
			ELRPControls_HeaderStyle.TextStyle = ELRPControls_HeaderStyle_TextStyle;
			ELRPControls_HeaderStyle.Visible = false;
			this.ELRPControls.FooterStyle = ELRPControls_HeaderStyle;
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle ELRPControls_HeaderStyle1 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle ELRPControls_HeaderStyle1_BackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			ELRPControls_HeaderStyle1.BackgroundImageStyle = ELRPControls_HeaderStyle1_BackgroundImageStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle ELRPControls_HeaderStyle1_PaintStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			ELRPControls_HeaderStyle1.BackgroundStyle = ELRPControls_HeaderStyle1_PaintStyle;
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle ELRPControls_HeaderStyle1_ButtonStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton ELRPBtnSelectNone = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_BackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			ELRPBtnSelectNone.BackgroundStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_BackgroundStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_ForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_ForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle2.Image")));
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			ELRPBtnSelectNone.ForegroundImageStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_ForegroundImageStyle;
			ELRPBtnSelectNone.Key = "ELRPBtnSelectNone";
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles_DisabledStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles.DisabledStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles_DisabledStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles_HoverStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles.HoverStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles_HoverStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles_PressedStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles.PressedStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles_PressedStyle;
			ELRPBtnSelectNone.StateStyles = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_StateStyles;
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_TextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_TextStyle_TextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_TextStyle.TextIndent = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_TextStyle_TextIndent;
			ELRPBtnSelectNone.TextStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectNone_TextStyle;
			ELRPBtnSelectNone.ToolTip = "Select None";
			Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton ELRPBtnSelectAll = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_BackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			ELRPBtnSelectAll.BackgroundStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_BackgroundStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_ForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_ForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle3.Image")));
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			ELRPBtnSelectAll.ForegroundImageStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_ForegroundImageStyle;
			ELRPBtnSelectAll.Key = "ELRPBtnSelectAll";
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles_DisabledStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles.DisabledStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles_DisabledStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles_HoverStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles.HoverStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles_HoverStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles_PressedStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles.PressedStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles_PressedStyle;
			ELRPBtnSelectAll.StateStyles = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_StateStyles;
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_TextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_TextStyle_TextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_TextStyle.TextIndent = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_TextStyle_TextIndent;
			ELRPBtnSelectAll.TextStyle = ELRPControls_HeaderStyle1_ButtonStyle_ELRPBtnSelectAll_TextStyle;
			ELRPBtnSelectAll.ToolTip = "Select All";
			ELRPControls_HeaderStyle1_ButtonStyle.Buttons.Add(ELRPBtnSelectNone);
			ELRPControls_HeaderStyle1_ButtonStyle.Buttons.Add(ELRPBtnSelectAll);
			ELRPControls_HeaderStyle1_ButtonStyle.ButtonSize = new System.Drawing.Size(20, 20);
			ELRPControls_HeaderStyle1.ButtonStyle = ELRPControls_HeaderStyle1_ButtonStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle ELRPControls_HeaderStyle1_FlashStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			ELRPControls_HeaderStyle1.FlashStyle = ELRPControls_HeaderStyle1_FlashStyle;
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle ELRPControls_HeaderStyle1_ForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			ELRPControls_HeaderStyle1.ForegroundImageStyle = ELRPControls_HeaderStyle1_ForegroundImageStyle;
			ELRPControls_HeaderStyle1.Height = 28;
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle ELRPControls_HeaderStyle1_TextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			ELRPControls_HeaderStyle1_TextStyle.BackColor = System.Drawing.SystemColors.ControlText;
			ELRPControls_HeaderStyle1_TextStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			ELRPControls_HeaderStyle1_TextStyle.ForeColor = System.Drawing.SystemColors.Window;
			ELRPControls_HeaderStyle1_TextStyle.Text = "Controls :";
			ELRPControls_HeaderStyle1_TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent ELRPControls_HeaderStyle1_TextStyle_TextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			ELRPControls_HeaderStyle1_TextStyle.TextIndent = ELRPControls_HeaderStyle1_TextStyle_TextIndent;
			ELRPControls_HeaderStyle1_TextStyle.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
			ELRPControls_HeaderStyle1.TextStyle = ELRPControls_HeaderStyle1_TextStyle;
			this.ELRPControls.HeaderStyle = ELRPControls_HeaderStyle1;
			this.ELRPControls.Location = new System.Drawing.Point(8, 8);
			this.ELRPControls.Name = "ELRPControls";
			this.ELRPControls.Size = new System.Drawing.Size(376, 392);
			this.ELRPControls.TabIndex = 0;
			this.ELRPControls.HeaderButtonClick += new Draterio.Windows.Forms.EntryLib.v1.ELPanelControlBase.ELHeaderButtonClickEventHandler(this.ELRPControls_ELHeaderButtonClick);
			// 
			// TrvControls
			// 
			this.TrvControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TrvControls.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.TrvControls.CheckBoxes = true;
			this.TrvControls.HideSelection = false;
			this.TrvControls.ImageIndex = -1;
			this.TrvControls.Location = new System.Drawing.Point(1, 29);
			this.TrvControls.Name = "TrvControls";
			this.TrvControls.SelectedImageIndex = -1;
			this.TrvControls.Size = new System.Drawing.Size(374, 362);
			this.TrvControls.TabIndex = 0;
			// 
			// ELCBottom
			// 
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			this.ELCBottom.BackgroundImageStyle = backgroundImageStyle2;
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			paintStyle2.GradientAngle = 0F;
			this.ELCBottom.BackgroundStyle = paintStyle2;
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			borderStyle2.BorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			borderStyle2.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			this.ELCBottom.BorderStyle = borderStyle2;
			this.ELCBottom.Controls.Add(this.ELBtnCancel);
			this.ELCBottom.Controls.Add(this.ELBtnOk);
			this.ELCBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ELCBottom.Location = new System.Drawing.Point(0, 438);
			this.ELCBottom.Name = "ELCBottom";
			this.ELCBottom.Office2003Scheme = Draterio.Windows.Forms.EntryLib.v1.Common.Office2003Schemes.ClientArea;
			this.ELCBottom.Size = new System.Drawing.Size(392, 40);
			this.ELCBottom.TabIndex = 4;
			// 
			// ELBtnCancel
			// 
			this.ELBtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			this.ELBtnCancel.BackgroundImageStyle = backgroundImageStyle3;
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			this.ELBtnCancel.BackgroundStyle = paintStyle3;
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			borderStyle3.BorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			this.ELBtnCancel.BorderStyle = borderStyle3;
			this.ELBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			foregroundImageStyle3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnCancel.ForegroundImageStyle = foregroundImageStyle3;
			this.ELBtnCancel.Location = new System.Drawing.Point(312, 8);
			this.ELBtnCancel.Name = "ELBtnCancel";
			this.ELBtnCancel.Size = new System.Drawing.Size(72, 24);
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			stateStyles2.DisabledStyle = stateStyle1;
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			stateStyles2.FocusStyle = stateStyle2;
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			stateStyles2.HoverStyle = stateStyle3;
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			stateStyles2.PressedStyle = stateStyle4;
			this.ELBtnCancel.StateStyles = stateStyles2;
			this.ELBtnCancel.TabIndex = 1;
			this.ELBtnCancel.Text = "Cancel";
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle TextStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			TextStyle1.Text = "Cancel";
			TextStyle1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			TextStyle1.TextIndent = textIndent2;
			this.ELBtnCancel.TextStyle = TextStyle1;
			this.ELBtnCancel.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ButtonVisualStyles.System;
			// 
			// ELBtnOk
			// 
			this.ELBtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			this.ELBtnOk.BackgroundImageStyle = backgroundImageStyle4;
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			this.ELBtnOk.BackgroundStyle = paintStyle4;
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			borderStyle4.BorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			this.ELBtnOk.BorderStyle = borderStyle4;
			this.ELBtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			foregroundImageStyle4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnOk.ForegroundImageStyle = foregroundImageStyle4;
			this.ELBtnOk.Location = new System.Drawing.Point(232, 8);
			this.ELBtnOk.Name = "ELBtnOk";
			this.ELBtnOk.Size = new System.Drawing.Size(72, 24);
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles3 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			stateStyles3.DisabledStyle = stateStyle5;
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			stateStyles3.FocusStyle = stateStyle6;
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			stateStyles3.HoverStyle = stateStyle7;
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			stateStyles3.PressedStyle = stateStyle8;
			this.ELBtnOk.StateStyles = stateStyles3;
			this.ELBtnOk.TabIndex = 0;
			this.ELBtnOk.Text = "Ok";
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle TextStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			TextStyle2.Text = "Ok";
			TextStyle2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent3 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			TextStyle2.TextIndent = textIndent3;
			this.ELBtnOk.TextStyle = TextStyle2;
			this.ELBtnOk.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ButtonVisualStyles.System;
			this.ELBtnOk.Click += new System.EventHandler(this.ELBtnOk_Click);
			// 
			// ELLblTop
			// 
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			this.ELLblTop.BackgroundImageStyle = backgroundImageStyle5;
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			this.ELLblTop.BackgroundStyle = paintStyle5;
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			borderStyle5.BorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			borderStyle5.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			this.ELLblTop.BorderStyle = borderStyle5;
			this.ELLblTop.Dock = System.Windows.Forms.DockStyle.Top;
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			foregroundImageStyle5.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle7.Image")));
			foregroundImageStyle5.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ELLblTop.ForegroundImageStyle = foregroundImageStyle5;
			this.ELLblTop.Location = new System.Drawing.Point(0, 0);
			this.ELLblTop.Name = "ELLblTop";
			this.ELLblTop.Size = new System.Drawing.Size(392, 32);
			this.ELLblTop.TabIndex = 3;
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle TextStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			TextStyle3.BackColor = System.Drawing.SystemColors.ControlText;
			TextStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(162)));
			TextStyle3.ForeColor = System.Drawing.SystemColors.Window;
			TextStyle3.Text = "Style Manager Control Connector";
			TextStyle3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			TextStyle3.TextIndent = textIndent4;
			TextStyle3.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
			this.ELLblTop.TextStyle = TextStyle3;
			// 
			// FrmControlConnector
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 478);
			this.Controls.Add(this.ELCMiddle);
			this.Controls.Add(this.ELCBottom);
			this.Controls.Add(this.ELLblTop);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmControlConnector";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Style Manager Control Connector";
			((System.ComponentModel.ISupportInitialize)(this.ELCMiddle)).EndInit();
			this.ELCMiddle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELRPControls)).EndInit();
			this.ELRPControls.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).EndInit();
			this.ELCBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELLblTop)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A key other than the two below matches no case, and the tree is left unchanged.
		/// </summary>
		private void ELRPControls_ELHeaderButtonClick(object sender, ELHeaderButtonClickEventArgs e)
		{
			// These keys must match the Key values given to the header buttons in
			// InitializeComponent.
			switch (e.ELHeaderButton.Key)
			{
				case "ELRPBtnSelectAll" :
					TrvControls.BeginUpdate();
					// Sets the check marks in the tree only. The components keep their current
					// manager until Ok is clicked.
					this.CheckNodes(TrvControls.Nodes);
					TrvControls.EndUpdate();
					break;
				case "ELRPBtnSelectNone" :
					TrvControls.BeginUpdate();
					this.UnCheckNodes(TrvControls.Nodes);
					TrvControls.EndUpdate();
					break;
			}
		}

		/// <summary>
		/// The connection is applied here, before the button's DialogResult closes the dialog.
		/// </summary>
		private void ELBtnOk_Click(object sender, System.EventArgs e)
		{
			// Starts at the root collection. ConnectControls recurses into the child nodes itself.
			this.ConnectControls(TrvControls.Nodes);
		}

		/// <summary>
		/// Every node's Tag must expose a "StyleManager" property. Parent and child nodes are
		/// applied independently.
		/// </summary>
		private void ConnectControls(TreeNodeCollection MyTreeNodeCollection)
		{
			PropertyDescriptor MyPropertyDescriptor;

			foreach (TreeNode MyTreeNode in MyTreeNodeCollection)
			{
				MyPropertyDescriptor = TypeDescriptor.GetProperties(MyTreeNode.Tag)["StyleManager"];
				if (MyTreeNode.Checked)
				{
					MyPropertyDescriptor.SetValue(MyTreeNode.Tag, MyELStyleManager);
				}
				else
				{
					// An unchecked item is cleared only if it points to this manager, so links to
					// other managers are kept.
					if (MyPropertyDescriptor.GetValue(MyTreeNode.Tag) != null && MyPropertyDescriptor.GetValue(MyTreeNode.Tag).Equals(MyELStyleManager))
					{
						// Clears the link by writing null through the property descriptor, so the
						// designer sees the change like any property edit.
						MyPropertyDescriptor.SetValue(MyTreeNode.Tag, null);
					}
				}
				// Trees built by FillControls are at most two levels deep, but the recursion
				// handles any depth.
				if (MyTreeNode.Nodes.Count > 0)
				{
					this.ConnectControls(MyTreeNode.Nodes);
				}
			}
		}

		private void FillControls(IDesignerHost MyDesignerHost)
		{
			TreeNode MyControlTreeNode;
			int Subindex;
			TreeNode MyTreeNode;
			int Subindex2;
			TreeNode MyTreeNode1;
			TreeNode MyTreeNode2;

			// ELTabPage is skipped at the top level because tab pages are listed under their
			// ELTab. The interface name match ignores case.
			foreach (object MyObject in MyDesignerHost.Container.Components)
			{
				if (MyObject.GetType().GetInterface("IStyleManager", true) != null && !(MyObject is ELTabPage))
				{
					// Every component that passes the test above must be a Control to supply a
					// name.
					MyControlTreeNode = new TreeNode(((Control)MyObject).Name);
					MyControlTreeNode.Tag = MyObject;
					// The initial check state mirrors the current link, so a dialog closed with Ok
					// and no edits writes back the same links.
					if (MyELStyleManager.Equals(((Draterio.Windows.Forms.EntryLib.v1.Common.IStyleManager)MyObject).StyleManager))
					{
						MyControlTreeNode.Checked = true;
					}
					else
					{
						MyControlTreeNode.Checked = false;
					}
					TrvControls.Nodes.Add(MyControlTreeNode);
					// Only the first matching branch adds children. A component that is none of
					// these types appears as a leaf.
					if (MyObject is ELEntryBox)
					{
						Subindex = 0;
						// Each button is cast to IStyleManager, and the cast throws if an item
						// does not implement it.
						foreach (ELEntryBoxButton MyELEntryBoxButton in ((ELEntryBox)MyObject).ButtonStyle.Buttons)
						{
							// Labels are positional, for example the third button becomes
							// "ELEntryBoxButton[2]".
							MyTreeNode = new TreeNode("ELEntryBoxButton[" + Subindex + "]");
							MyTreeNode.Tag = MyELEntryBoxButton;
							if (MyELStyleManager.Equals(((Draterio.Windows.Forms.EntryLib.v1.Common.IStyleManager)MyELEntryBoxButton).StyleManager))
							{
								MyTreeNode.Checked = true;
							}
							else
							{
								MyTreeNode.Checked = false;
							}
							MyControlTreeNode.Nodes.Add(MyTreeNode);
							Subindex++;
						}
					}
					else if (MyObject is ELTab)
					{
						Subindex = 0;
						// The pages keep their TabPages order, so "ELTabPage[0]" is the first page
						// of that tab.
						foreach (ELTabPage MyELTabPage in ((ELTab)MyObject).TabPages)
						{
							MyTreeNode = new TreeNode("ELTabPage[" + Subindex + "]");
							MyTreeNode.Tag = MyELTabPage;
							if (MyELStyleManager.Equals(((Draterio.Windows.Forms.EntryLib.v1.Common.IStyleManager)MyELTabPage).StyleManager))
							{
								MyTreeNode.Checked = true;
							}
							else
							{
								MyTreeNode.Checked = false;
							}
							MyControlTreeNode.Nodes.Add(MyTreeNode);
							Subindex++;
						}
					}
					else if (MyObject.GetType().IsSubclassOf(typeof(ELPanelControlBase)))
					{
						// IsSubclassOf is false for ELPanelControlBase itself, so only derived
						// panel types list their header and footer buttons.
						Subindex2 = 0;
						foreach (ELHeaderButton MyELHeaderButton1 in ((ELPanelControlBase)MyObject).HeaderStyle.ButtonStyle.Buttons)
						{
							MyTreeNode1 = new TreeNode("Header.ELHeaderButton[" + Subindex2 + "]");
							MyTreeNode1.Tag = MyELHeaderButton1;
							if (MyELStyleManager.Equals(((Draterio.Windows.Forms.EntryLib.v1.Common.IStyleManager)MyELHeaderButton1).StyleManager))
							{
								MyTreeNode1.Checked = true;
							}
							else
							{
								MyTreeNode1.Checked = false;
							}
							MyControlTreeNode.Nodes.Add(MyTreeNode1);
							Subindex2++;
						}
						// Footer buttons restart at 0, so "Header.ELHeaderButton[0]" and
						// "Footer.ELHeaderButton[0]" can both appear.
						Subindex2 = 0;
						foreach (ELHeaderButton MyELHeaderButton2 in ((ELPanelControlBase)MyObject).FooterStyle.ButtonStyle.Buttons)
						{
							MyTreeNode2 = new TreeNode("Footer.ELHeaderButton[" + Subindex2 + "]");
							MyTreeNode2.Tag = MyELHeaderButton2;
							if (MyELStyleManager.Equals(((Draterio.Windows.Forms.EntryLib.v1.Common.IStyleManager)MyELHeaderButton2).StyleManager))
							{
								MyTreeNode2.Checked = true;
							}
							else
							{
								MyTreeNode2.Checked = false;
							}
							MyControlTreeNode.Nodes.Add(MyTreeNode2);
							Subindex2++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works depth first, checking each node before its children.
		/// </summary>
		private void CheckNodes(TreeNodeCollection MyTreeNodeCollection)
		{
			foreach (TreeNode MyTreeNode in MyTreeNodeCollection)
			{
				MyTreeNode.Checked = true;
				if (MyTreeNode.Nodes.Count > 0)
				{
					this.CheckNodes(MyTreeNode.Nodes);
				}
			}
		}

		/// <summary>
		/// Mirrors CheckNodes with false. As with checking, the components change only when Ok
		/// calls ConnectControls, which then clears links that point to this manager.
		/// </summary>
		private void UnCheckNodes(TreeNodeCollection MyTreeNodeCollection)
		{
			foreach (TreeNode MyTreeNode in MyTreeNodeCollection)
			{
				MyTreeNode.Checked = false;
				if (MyTreeNode.Nodes.Count > 0)
				{
					this.UnCheckNodes(MyTreeNode.Nodes);
				}
			}
		}

	}
}
