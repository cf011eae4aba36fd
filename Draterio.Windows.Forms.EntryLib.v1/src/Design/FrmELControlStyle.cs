/*
 * Builds a dialog in which a tree lists an object and the style objects nested in its properties,
 * and a property grid edits whichever node is selected. InitializeClass must run before the form
 * is shown. It loads a property filter from an embedded resource, adds a root node for the object,
 * and walks its listed property types recursively. For panels, entry boxes and tabs it also adds
 * grouping nodes for their buttons or pages. Selecting a node puts its Tag into the grid and sets
 * which footer buttons and menu items are enabled, based on the node's position and the clipboard
 * contents. Footer buttons and menu items share one handler, keyed by button Key strings, that
 * opens or saves .els XML files and copies or pastes styles through the clipboard.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	/// <summary>
	/// Design-time dialog that lists a control's nested style objects in a tree and edits the
	/// selected one in the property grid, with open, save, copy and paste of styles.
	/// </summary>
	internal class FrmELControlStyle : System.Windows.Forms.Form
	{
		public ELLabel ELLblTop;
		public ELContainer ELCBottom;
		public ELButton ELBtnOk;
		public ELContainer ELCMiddle;
		public ELRichPanel ELRPClasses;
		public TreeView TrvClasses;
		public ELRichPanel ELRPProperties;
		public ModifiedPropertyGrid PGrid;
		public ELButton ELBtnCancel;

		private System.ComponentModel.Container components;
		private ContextMenu CtxMenu;
		private MenuItem MnCopy;
		private MenuItem MnPaste;

		/// <summary>
		/// InitializeClass loads this filter document and InitializeObject queries it once for each
		/// property it visits.
		/// </summary>
		private XmlDocument MyPropertyFilterXmlDocument = new XmlDocument();

		public FrmELControlStyle()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Components are released only when disposing is true, while the base call always runs.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The four footer buttons get the Keys ELRPBtnOpen, ELRPBtnSave, ELRPBtnCopy and
		/// ELRPBtnPaste, which the handlers below look up by string, so renaming a Key here means
		/// changing every lookup. Ok and Cancel carry DialogResult values and are set as
		/// AcceptButton and CancelButton, so Enter and Esc close the dialog with that result.
		/// </summary>
		private void InitializeComponent()
		{
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle lblTopBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle lblTopBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle lblTopBorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape lblTopBorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle lblTopForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmELControlStyle));
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle lblTopTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent lblTopTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle bottomBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle bottomBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle bottomBorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape bottomBorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle cancelBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle cancelBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle cancelBorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape cancelBorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle cancelForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles cancelStateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle cancelDisabledStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle cancelFocusStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle cancelHoverStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle cancelPressedStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle cancelTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent cancelTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle okBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle okBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle okBorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape okBorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle okForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles okStateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle okDisabledStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle okFocusStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle okHoverStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle okPressedStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle okTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent okTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle middleBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle middleBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle middleBorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape middleBorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.ContainerStyle propertiesContainerStyle = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle propertiesContainerBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle propertiesContainerBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle propertiesContainerBorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape propertiesContainerBorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle propertiesFooterStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle propertiesFooterBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle propertiesFooterBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle propertiesFooterButtonStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle propertiesFooterFlashStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle propertiesFooterForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle propertiesFooterTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent propertiesFooterTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle propertiesHeaderStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle propertiesHeaderBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle propertiesHeaderBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle propertiesHeaderButtonStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle propertiesHeaderFlashStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle propertiesHeaderForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle propertiesHeaderTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent propertiesHeaderTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.ContainerStyle classesContainerStyle = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle classesContainerBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle classesContainerBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle classesContainerBorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape classesContainerBorderShape = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle classesFooterStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle classesFooterBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle classesFooterBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle classesFooterButtonStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton openButton = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle openButtonBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle openButtonForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles openButtonStateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle openButtonDisabledStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle openButtonHoverStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle openButtonPressedStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle openButtonTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent openButtonTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton saveButton = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle saveButtonBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle saveButtonForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles saveButtonStateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle saveButtonDisabledStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle saveButtonHoverStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle saveButtonPressedStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle saveButtonTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent saveButtonTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton copyButton = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle copyButtonBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle copyButtonForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles copyButtonStateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle copyButtonDisabledStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle copyButtonHoverStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle copyButtonPressedStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle copyButtonTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent copyButtonTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton pasteButton = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle pasteButtonBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle pasteButtonForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles pasteButtonStateStyles = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle pasteButtonDisabledStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle pasteButtonHoverStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle pasteButtonPressedStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle pasteButtonTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent pasteButtonTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle classesFooterFlashStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle classesFooterForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle classesFooterTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent classesFooterTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle classesHeaderStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle classesHeaderBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle classesHeaderBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle classesHeaderButtonStyle = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle classesHeaderFlashStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle classesHeaderForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle classesHeaderTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent classesHeaderTextIndent = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			this.ELLblTop = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
			this.ELCBottom = new Draterio.Windows.Forms.EntryLib.v1.ELContainer();
			this.ELBtnCancel = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnOk = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELCMiddle = new Draterio.Windows.Forms.EntryLib.v1.ELContainer();
			this.ELRPProperties = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
			this.PGrid = new Draterio.Windows.Forms.EntryLib.v1.ModifiedPropertyGrid();
			this.ELRPClasses = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
			this.TrvClasses = new System.Windows.Forms.TreeView();
			this.CtxMenu = new System.Windows.Forms.ContextMenu();
			this.MnCopy = new System.Windows.Forms.MenuItem();
			this.MnPaste = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.ELLblTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).BeginInit();
			this.ELCBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCMiddle)).BeginInit();
			this.ELCMiddle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELRPProperties)).BeginInit();
			this.ELRPProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELRPClasses)).BeginInit();
			this.ELRPClasses.SuspendLayout();
			this.SuspendLayout();
			// 
			// ELLblTop
			// 
			this.ELLblTop.BackgroundImageStyle = lblTopBackgroundImageStyle;
			this.ELLblTop.BackgroundStyle = lblTopBackgroundStyle;
			lblTopBorderStyle.BorderShape = lblTopBorderShape;
			lblTopBorderStyle.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			this.ELLblTop.BorderStyle = lblTopBorderStyle;
			this.ELLblTop.Dock = System.Windows.Forms.DockStyle.Top;
			lblTopForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle1.Image")));
			lblTopForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ELLblTop.ForegroundImageStyle = lblTopForegroundImageStyle;
			this.ELLblTop.Location = new System.Drawing.Point(0, 0);
			this.ELLblTop.Name = "ELLblTop";
			this.ELLblTop.Size = new System.Drawing.Size(480, 32);
			this.ELLblTop.TabIndex = 0;
			lblTopTextStyle.BackColor = System.Drawing.SystemColors.ControlText;
			lblTopTextStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(162)));
			lblTopTextStyle.ForeColor = System.Drawing.SystemColors.Window;
			lblTopTextStyle.Text = "Style";
			lblTopTextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			lblTopTextStyle.TextIndent = lblTopTextIndent;
			lblTopTextStyle.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
			this.ELLblTop.TextStyle = lblTopTextStyle;
			// 
			// ELCBottom
			// 
			this.ELCBottom.BackgroundImageStyle = bottomBackgroundImageStyle;
			bottomBackgroundStyle.GradientAngle = 0F;
			this.ELCBottom.BackgroundStyle = bottomBackgroundStyle;
			bottomBorderStyle.BorderShape = bottomBorderShape;
			bottomBorderStyle.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			this.ELCBottom.BorderStyle = bottomBorderStyle;
			this.ELCBottom.Controls.Add(this.ELBtnCancel);
			this.ELCBottom.Controls.Add(this.ELBtnOk);
			this.ELCBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ELCBottom.Location = new System.Drawing.Point(0, 390);
			this.ELCBottom.Name = "ELCBottom";
			this.ELCBottom.Office2003Scheme = Draterio.Windows.Forms.EntryLib.v1.Common.Office2003Schemes.ClientArea;
			this.ELCBottom.Size = new System.Drawing.Size(480, 40);
			this.ELCBottom.TabIndex = 1;
			// 
			// ELBtnCancel
			// 
			this.ELBtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ELBtnCancel.BackgroundImageStyle = cancelBackgroundImageStyle;
			this.ELBtnCancel.BackgroundStyle = cancelBackgroundStyle;
			cancelBorderStyle.BorderShape = cancelBorderShape;
			this.ELBtnCancel.BorderStyle = cancelBorderStyle;
			this.ELBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cancelForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnCancel.ForegroundImageStyle = cancelForegroundImageStyle;
			this.ELBtnCancel.Location = new System.Drawing.Point(400, 8);
			this.ELBtnCancel.Name = "ELBtnCancel";
			this.ELBtnCancel.Size = new System.Drawing.Size(72, 24);
			cancelStateStyles.DisabledStyle = cancelDisabledStyle;
			cancelStateStyles.FocusStyle = cancelFocusStyle;
			cancelStateStyles.HoverStyle = cancelHoverStyle;
			cancelStateStyles.PressedStyle = cancelPressedStyle;
			this.ELBtnCancel.StateStyles = cancelStateStyles;
			this.ELBtnCancel.TabIndex = 1;
			cancelTextStyle.Text = "Cancel";
			cancelTextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			cancelTextStyle.TextIndent = cancelTextIndent;
			this.ELBtnCancel.TextStyle = cancelTextStyle;
			this.ELBtnCancel.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ButtonVisualStyles.System;
			// 
			// ELBtnOk
			// 
			this.ELBtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ELBtnOk.BackgroundImageStyle = okBackgroundImageStyle;
			this.ELBtnOk.BackgroundStyle = okBackgroundStyle;
			okBorderStyle.BorderShape = okBorderShape;
			this.ELBtnOk.BorderStyle = okBorderStyle;
			this.ELBtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			okForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnOk.ForegroundImageStyle = okForegroundImageStyle;
			this.ELBtnOk.Location = new System.Drawing.Point(320, 8);
			this.ELBtnOk.Name = "ELBtnOk";
			this.ELBtnOk.Size = new System.Drawing.Size(72, 24);
			okStateStyles.DisabledStyle = okDisabledStyle;
			okStateStyles.FocusStyle = okFocusStyle;
			okStateStyles.HoverStyle = okHoverStyle;
			okStateStyles.PressedStyle = okPressedStyle;
			this.ELBtnOk.StateStyles = okStateStyles;
			this.ELBtnOk.TabIndex = 0;
			okTextStyle.Text = "Ok";
			okTextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			okTextStyle.TextIndent = okTextIndent;
			this.ELBtnOk.TextStyle = okTextStyle;
			this.ELBtnOk.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ButtonVisualStyles.System;
			// 
			// ELCMiddle
			// 
			this.ELCMiddle.BackgroundImageStyle = middleBackgroundImageStyle;
			middleBackgroundStyle.GradientAngle = 45F;
			this.ELCMiddle.BackgroundStyle = middleBackgroundStyle;
			middleBorderStyle.BorderShape = middleBorderShape;
			middleBorderStyle.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			this.ELCMiddle.BorderStyle = middleBorderStyle;
			this.ELCMiddle.Controls.Add(this.ELRPProperties);
			this.ELCMiddle.Controls.Add(this.ELRPClasses);
			this.ELCMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ELCMiddle.Location = new System.Drawing.Point(0, 32);
			this.ELCMiddle.Name = "ELCMiddle";
			this.ELCMiddle.Size = new System.Drawing.Size(480, 358);
			this.ELCMiddle.TabIndex = 2;
			// 
			// ELRPProperties
			// 
			this.ELRPProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ELRPProperties.BackColor = System.Drawing.Color.Transparent;
			propertiesContainerStyle.BackgroundImageStyle = propertiesContainerBackgroundImageStyle;
			propertiesContainerBackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
			propertiesContainerStyle.BackgroundStyle = propertiesContainerBackgroundStyle;
			propertiesContainerBorderShape.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			propertiesContainerBorderShape.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			propertiesContainerBorderStyle.BorderShape = propertiesContainerBorderShape;
			propertiesContainerStyle.BorderStyle = propertiesContainerBorderStyle;
			this.ELRPProperties.ContainerStyle = propertiesContainerStyle;
			this.ELRPProperties.Controls.Add(this.PGrid);
			this.ELRPProperties.Expanded = true;
			propertiesFooterStyle.BackgroundImageStyle = propertiesFooterBackgroundImageStyle;
			propertiesFooterBackgroundStyle.GradientEndColor = System.Drawing.SystemColors.InactiveCaption;
			propertiesFooterBackgroundStyle.GradientStartColor = System.Drawing.SystemColors.ActiveCaption;
			propertiesFooterStyle.BackgroundStyle = propertiesFooterBackgroundStyle;
			propertiesFooterStyle.ButtonStyle = propertiesFooterButtonStyle;
			propertiesFooterStyle.FlashStyle = propertiesFooterFlashStyle;
			propertiesFooterStyle.ForegroundImageStyle = propertiesFooterForegroundImageStyle;
			propertiesFooterTextStyle.Text = "Footer of elRichPanel1";
			propertiesFooterTextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			propertiesFooterTextStyle.TextIndent = propertiesFooterTextIndent;
			propertiesFooterStyle.TextStyle = propertiesFooterTextStyle;
			propertiesFooterStyle.Visible = false;
			this.ELRPProperties.FooterStyle = propertiesFooterStyle;
			propertiesHeaderStyle.BackgroundImageStyle = propertiesHeaderBackgroundImageStyle;
			propertiesHeaderStyle.BackgroundStyle = propertiesHeaderBackgroundStyle;
			propertiesHeaderStyle.ButtonStyle = propertiesHeaderButtonStyle;
			propertiesHeaderStyle.FlashStyle = propertiesHeaderFlashStyle;
			propertiesHeaderStyle.ForegroundImageStyle = propertiesHeaderForegroundImageStyle;
			propertiesHeaderStyle.Height = 24;
			propertiesHeaderTextStyle.BackColor = System.Drawing.SystemColors.ControlText;
			propertiesHeaderTextStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(162)));
			propertiesHeaderTextStyle.ForeColor = System.Drawing.SystemColors.Window;
			propertiesHeaderTextStyle.Text = "Properties :";
			propertiesHeaderTextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			propertiesHeaderTextStyle.TextIndent = propertiesHeaderTextIndent;
			propertiesHeaderTextStyle.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
			propertiesHeaderStyle.TextStyle = propertiesHeaderTextStyle;
			this.ELRPProperties.HeaderStyle = propertiesHeaderStyle;
			this.ELRPProperties.Location = new System.Drawing.Point(248, 8);
			this.ELRPProperties.Name = "ELRPProperties";
			this.ELRPProperties.Size = new System.Drawing.Size(224, 344);
			this.ELRPProperties.TabIndex = 1;
			// 
			// PGrid
			// 
			this.PGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.PGrid.BackColor = System.Drawing.SystemColors.Control;
			this.PGrid.CommandsVisibleIfAvailable = true;
			this.PGrid.LargeButtons = false;
			this.PGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.PGrid.Location = new System.Drawing.Point(1, 24);
			this.PGrid.Name = "PGrid";
			this.PGrid.Size = new System.Drawing.Size(222, 319);
			this.PGrid.TabIndex = 0;
			this.PGrid.Text = "PropertyGrid";
			this.PGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.PGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// ELRPClasses
			// 
			this.ELRPClasses.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.ELRPClasses.BackColor = System.Drawing.Color.Transparent;
			classesContainerStyle.BackgroundImageStyle = classesContainerBackgroundImageStyle;
			classesContainerBackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
			classesContainerStyle.BackgroundStyle = classesContainerBackgroundStyle;
			classesContainerBorderShape.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			classesContainerBorderShape.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			classesContainerBorderStyle.BorderShape = classesContainerBorderShape;
			classesContainerStyle.BorderStyle = classesContainerBorderStyle;
			this.ELRPClasses.ContainerStyle = classesContainerStyle;
			this.ELRPClasses.Controls.Add(this.TrvClasses);
			this.ELRPClasses.Expanded = true;
			classesFooterStyle.BackgroundImageStyle = classesFooterBackgroundImageStyle;
			classesFooterBackgroundStyle.GradientAngle = 0F;
			classesFooterBackgroundStyle.GradientEndColor = System.Drawing.SystemColors.InactiveCaption;
			classesFooterBackgroundStyle.GradientStartColor = System.Drawing.SystemColors.ActiveCaption;
			classesFooterStyle.BackgroundStyle = classesFooterBackgroundStyle;
			classesFooterButtonStyle.ButtonAlignment = System.Windows.Forms.LeftRightAlignment.Left;
			openButtonBackgroundStyle.GradientAngle = 45F;
			openButton.BackgroundStyle = openButtonBackgroundStyle;
			openButtonForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle6.Image")));
			openButtonForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			openButton.ForegroundImageStyle = openButtonForegroundImageStyle;
			openButton.Key = "ELRPBtnOpen";
			openButtonStateStyles.DisabledStyle = openButtonDisabledStyle;
			openButtonStateStyles.HoverStyle = openButtonHoverStyle;
			openButtonStateStyles.PressedStyle = openButtonPressedStyle;
			openButton.StateStyles = openButtonStateStyles;
			openButtonTextStyle.TextIndent = openButtonTextIndent;
			openButton.TextStyle = openButtonTextStyle;
			openButton.ToolTip = "Open Style File";
			saveButtonBackgroundStyle.GradientAngle = 45F;
			saveButton.BackgroundStyle = saveButtonBackgroundStyle;
			saveButtonForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle7.Image")));
			saveButtonForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			saveButton.ForegroundImageStyle = saveButtonForegroundImageStyle;
			saveButton.Key = "ELRPBtnSave";
			saveButtonStateStyles.DisabledStyle = saveButtonDisabledStyle;
			saveButtonStateStyles.HoverStyle = saveButtonHoverStyle;
			saveButtonStateStyles.PressedStyle = saveButtonPressedStyle;
			saveButton.StateStyles = saveButtonStateStyles;
			saveButtonTextStyle.TextIndent = saveButtonTextIndent;
			saveButton.TextStyle = saveButtonTextStyle;
			saveButton.ToolTip = "Save Style File";
			copyButtonBackgroundStyle.GradientAngle = 45F;
			copyButton.BackgroundStyle = copyButtonBackgroundStyle;
			copyButtonForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle8.Image")));
			copyButtonForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			copyButton.ForegroundImageStyle = copyButtonForegroundImageStyle;
			copyButton.Key = "ELRPBtnCopy";
			copyButtonStateStyles.DisabledStyle = copyButtonDisabledStyle;
			copyButtonStateStyles.HoverStyle = copyButtonHoverStyle;
			copyButtonStateStyles.PressedStyle = copyButtonPressedStyle;
			copyButton.StateStyles = copyButtonStateStyles;
			copyButtonTextStyle.TextIndent = copyButtonTextIndent;
			copyButton.TextStyle = copyButtonTextStyle;
			copyButton.ToolTip = "Copy Class Style";
			pasteButtonBackgroundStyle.GradientAngle = 45F;
			pasteButton.BackgroundStyle = pasteButtonBackgroundStyle;
			pasteButtonForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle9.Image")));
			pasteButtonForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			pasteButton.ForegroundImageStyle = pasteButtonForegroundImageStyle;
			pasteButton.Key = "ELRPBtnPaste";
			pasteButtonStateStyles.DisabledStyle = pasteButtonDisabledStyle;
			pasteButtonStateStyles.HoverStyle = pasteButtonHoverStyle;
			pasteButtonStateStyles.PressedStyle = pasteButtonPressedStyle;
			pasteButton.StateStyles = pasteButtonStateStyles;
			pasteButtonTextStyle.TextIndent = pasteButtonTextIndent;
			pasteButton.TextStyle = pasteButtonTextStyle;
			pasteButton.ToolTip = "Paste Class Style";
			classesFooterButtonStyle.Buttons.Add(openButton);
			classesFooterButtonStyle.Buttons.Add(saveButton);
			classesFooterButtonStyle.Buttons.Add(copyButton);
			classesFooterButtonStyle.Buttons.Add(pasteButton);
			classesFooterButtonStyle.ButtonSize = new System.Drawing.Size(24, 24);
			classesFooterStyle.ButtonStyle = classesFooterButtonStyle;
			classesFooterStyle.FlashStyle = classesFooterFlashStyle;
			classesFooterStyle.ForegroundImageStyle = classesFooterForegroundImageStyle;
			classesFooterStyle.Height = 28;
			classesFooterTextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			classesFooterTextStyle.TextIndent = classesFooterTextIndent;
			classesFooterStyle.TextStyle = classesFooterTextStyle;
			this.ELRPClasses.FooterStyle = classesFooterStyle;
			classesHeaderStyle.BackgroundImageStyle = classesHeaderBackgroundImageStyle;
			classesHeaderStyle.BackgroundStyle = classesHeaderBackgroundStyle;
			classesHeaderButtonStyle.ButtonSize = new System.Drawing.Size(20, 20);
			classesHeaderStyle.ButtonStyle = classesHeaderButtonStyle;
			classesHeaderStyle.FlashStyle = classesHeaderFlashStyle;
			classesHeaderStyle.ForegroundImageStyle = classesHeaderForegroundImageStyle;
			classesHeaderStyle.Height = 24;
			classesHeaderTextStyle.BackColor = System.Drawing.SystemColors.ControlText;
			classesHeaderTextStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			classesHeaderTextStyle.ForeColor = System.Drawing.SystemColors.Window;
			classesHeaderTextStyle.Text = "Classes :";
			classesHeaderTextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			classesHeaderTextStyle.TextIndent = classesHeaderTextIndent;
			classesHeaderTextStyle.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
			classesHeaderStyle.TextStyle = classesHeaderTextStyle;
			this.ELRPClasses.HeaderStyle = classesHeaderStyle;
			this.ELRPClasses.Location = new System.Drawing.Point(8, 8);
			this.ELRPClasses.Name = "ELRPClasses";
			this.ELRPClasses.Size = new System.Drawing.Size(224, 344);
			this.ELRPClasses.TabIndex = 0;
			this.ELRPClasses.FooterButtonClick += new Draterio.Windows.Forms.EntryLib.v1.ELPanelControlBase.ELHeaderButtonClickEventHandler(this.ELRPClasses_FooterButtonClick);
			// 
			// TrvClasses
			// 
			this.TrvClasses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TrvClasses.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.TrvClasses.ContextMenu = this.CtxMenu;
			this.TrvClasses.HideSelection = false;
			this.TrvClasses.ImageIndex = -1;
			this.TrvClasses.Location = new System.Drawing.Point(1, 24);
			this.TrvClasses.Name = "TrvClasses";
			this.TrvClasses.SelectedImageIndex = -1;
			this.TrvClasses.Size = new System.Drawing.Size(222, 292);
			this.TrvClasses.TabIndex = 0;
			this.TrvClasses.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TrvClasses_AfterSelect);
			// 
			// CtxMenu
			// 
			this.CtxMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.MnCopy,
																					this.MnPaste});
			// 
			// MnCopy
			// 
			this.MnCopy.Index = 0;
			this.MnCopy.Text = "Copy";
			this.MnCopy.Click += new System.EventHandler(this.MnCopy_Click);
			// 
			// MnPaste
			// 
			this.MnPaste.Index = 1;
			this.MnPaste.Text = "Paste";
			this.MnPaste.Click += new System.EventHandler(this.MnPaste_Click);
			// 
			// FrmELControlStyle
			// 
			this.AcceptButton = this.ELBtnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.ELBtnCancel;
			this.ClientSize = new System.Drawing.Size(480, 430);
			this.Controls.Add(this.ELCMiddle);
			this.Controls.Add(this.ELCBottom);
			this.Controls.Add(this.ELLblTop);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmELControlStyle";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Style";
			((System.ComponentModel.ISupportInitialize)(this.ELLblTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).EndInit();
			this.ELCBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCMiddle)).EndInit();
			this.ELCMiddle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELRPProperties)).EndInit();
			this.ELRPProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELRPClasses)).EndInit();
			this.ELRPClasses.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		private void MnCopy_Click(object sender, EventArgs e)
		{
			// Reuses the footer handler. The key must match the one set on the footer button in
			// InitializeComponent.
			ELRPClasses_FooterButtonClick(this,new ELHeaderButtonClickEventArgs(ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnCopy"]));
		}

		/// <summary>
		/// Routes the menu item through the footer handler with the Paste button's key, like Copy.
		/// </summary>
		private void MnPaste_Click(object sender, EventArgs e)
		{
			ELRPClasses_FooterButtonClick(this,new ELHeaderButtonClickEventArgs(ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnPaste"]));
		}

		/// <summary>
		/// Handles three cases: a grouping node with a null Tag, the root at Nodes[0], and any
		/// other style node.
		/// </summary>
		private void TrvClasses_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// A null Tag clears the grid as well as disabling the commands below.
			PGrid.SelectedObject = e.Node.Tag;

			if (e.Node.Tag == null)
			{
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnOpen"].Enabled = false;
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnSave"].Enabled = false;
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnCopy"].Enabled = false;
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnPaste"].Enabled = false;

				MnCopy.Enabled = false;
				MnPaste.Enabled = false;

				return;
			}else if (e.Node.Equals(TrvClasses.Nodes[0]))
			{
				// Open and Save are enabled only on the root, so style files always hold the whole
				// object.
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnOpen"].Enabled = true;
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnSave"].Enabled = true;
			}
			else{
				// Nested style, button and tab page nodes can only be copied and pasted.
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnOpen"].Enabled = false;
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnSave"].Enabled = false;
			}

			// The clipboard format is named after the selected object's full type name, so Paste
			// is enabled only for data copied from an object of the same type.
			DataFormats.Format ClassFormat = DataFormats.GetFormat(PGrid.SelectedObject.GetType().FullName);

			IDataObject DataObject = Clipboard.GetDataObject();

			// For example, after copying a Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle,
			// selecting another BorderStyle node enables Paste, while selecting a TextStyle node
			// disables it because its format name differs.
			if (DataObject.GetDataPresent(ClassFormat.Name))
			{
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnPaste"].Enabled = true;
				MnPaste.Enabled = true;
			}else{
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnPaste"].Enabled = false;
				MnPaste.Enabled = false;
			}

			// Copy may still be disabled from a grouping node selected earlier.
			if (ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnCopy"].Enabled == false)
			{
				ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnCopy"].Enabled = true;
				MnCopy.Enabled = true;
			}
		}

		/// <summary>
		/// Every case acts on PGrid.SelectedObject, which is the Tag of the selected tree node, and
		/// a Key matching no case does nothing.
		/// </summary>
		private void ELRPClasses_FooterButtonClick(object sender, ELHeaderButtonClickEventArgs e)
		{
			switch (e.ELHeaderButton.Key)
			{
				case "ELRPBtnOpen":
				{
					// A new dialog is created on each click and disposed afterwards, and the grid
					// is refreshed even when the user cancels.
					OpenFileDialog OpenFileDialog1 = new OpenFileDialog();
					OpenFileDialog1.Filter = "EntryLib.Net Style File(*.els)|*.els";
					OpenFileDialog1.Title = "Open EntryLib.Net Style File...";
					if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
					{
						XmlDocument doc = new XmlDocument();
						doc.Load(OpenFileDialog1.FileName);
						((ISupportInitialize)(PGrid.SelectedObject)).BeginInit();
						// Loading happens between BeginInit and EndInit so the object receives all
						// the loaded values as one batch.
						XmlSerializer.DeSerializeObjectFromXML(PGrid.SelectedObject,doc);
						((ISupportInitialize)(PGrid.SelectedObject)).EndInit();
					}
					PGrid.Refresh();
					OpenFileDialog1.Dispose();
					break;
				}
				case "ELRPBtnSave":
				{
					SaveFileDialog SaveFileDialog1 = new SaveFileDialog();
					SaveFileDialog1.Filter = "EntryLib.Net Style File(*.els)|*.els";
					SaveFileDialog1.Title = "Save EntryLib.Net Style File...";
					if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
					{
						XmlDocument doc = new XmlDocument();
						XmlSerializer.SerializeObjectToXml(PGrid.SelectedObject,doc,true);
						doc.Save(SaveFileDialog1.FileName);
					}
					PGrid.Refresh();
					SaveFileDialog1.Dispose();
					break;
				}
				case "ELRPBtnCopy":
				{
					XmlDocument doc = new XmlDocument();
					XmlSerializer.SerializeObjectToXml(PGrid.SelectedObject,doc,true);

					// This is the same type-named format that TrvClasses_AfterSelect and Paste
					// compute, so the three stay in step only while all of them use the full type
					// name.
					DataFormats.Format CurrentFormat = DataFormats.GetFormat(PGrid.SelectedObject.GetType().FullName);
					MemoryStream ms = new MemoryStream();
					doc.Save(ms);

					// The serialized XML goes on the clipboard as a stream under the type-named
					// format. Paste reads it back under the same name.
					DataObject CurrentDataObject = new DataObject(CurrentFormat.Name, ms);
					// Passing true keeps the data on the clipboard after this application exits.
					Clipboard.SetDataObject(CurrentDataObject, true);
					// Paste can be enabled at once because the current selection has exactly the
					// type whose format was just written.
					ELRPClasses.FooterStyle.ButtonStyle.Buttons["ELRPBtnPaste"].Enabled = true;
					break;
				}
				case "ELRPBtnPaste":
				{
					// The format is worked out from the current selection, so pasting goes ahead
					// only when the clipboard holds data copied from an object of the same type.
					DataFormats.Format CurrentFormat = DataFormats.GetFormat(PGrid.SelectedObject.GetType().FullName);
					IDataObject CurrentDataObject = Clipboard.GetDataObject();
					// When nothing is stored under that name, Paste leaves the object and the grid
					// unchanged.
					if (CurrentDataObject.GetDataPresent(CurrentFormat.Name))
					{
						// Passing false to GetData returns data only under this exact format, with
						// no conversion.
						MemoryStream ms = (MemoryStream)CurrentDataObject.GetData(CurrentFormat.Name, false);

						XmlDocument doc = new XmlDocument();
						doc.Load(ms);

						// Not every style object implements ISupportInitialize, so the batch calls
						// are made only when it does. The name lookup ignores case.
						if (PGrid.SelectedObject.GetType().GetInterface("ISupportInitialize", true) != null)
						{
							((ISupportInitialize)(PGrid.SelectedObject)).BeginInit();
						}

						XmlSerializer.DeSerializeObjectFromXML(PGrid.SelectedObject,doc);

						if (PGrid.SelectedObject.GetType().GetInterface("ISupportInitialize", true) != null)
						{
							((ISupportInitialize)(PGrid.SelectedObject)).EndInit();
						}

						// Refreshes the grid so that it shows the values just deserialized into
						// the object.
						PGrid.Refresh();
					}

					break;
				}
			}
		}


		/// <summary>
		/// Call this before showing the form. It rebuilds the tree from scratch, so calling it
		/// again drops the previous nodes.
		/// </summary>
		public void InitializeClass(object MyClass)
		{
			// The resource name must match the embedded file's manifest name, because
			// GetManifestResourceStream returns null when no resource has that name.
			Assembly ThisAssembly = this.GetType().Assembly;
			// The same field document is reloaded on each call, and Load replaces its earlier
			// content.
			Stream MyStream = ThisAssembly.GetManifestResourceStream("Draterio.Windows.Forms.EntryLib.v1.Design.PropertyPages.PropertyFilter.xml");
			MyPropertyFilterXmlDocument.Load(MyStream);

			// BeginUpdate and EndUpdate suppress redrawing while the whole tree is built.
			TrvClasses.BeginUpdate();
			TrvClasses.Nodes.Clear();
			// The root node holds the object itself and stays at Nodes[0]. TrvClasses_AfterSelect
			// relies on that to allow Open and Save only here.
			TreeNode RootTreeNode = new TreeNode(MyClass.GetType().Name);
			RootTreeNode.Tag = MyClass;
			TrvClasses.Nodes.Add(RootTreeNode);
			InitializeObject(MyClass,RootTreeNode);

			// Only the first matching branch runs. For any other type the tree holds just the root
			// and its property nodes.
			if (MyClass is ELPanelControlBase)
			{
				ELPanelControlBase t = (ELPanelControlBase)MyClass;

				// A grouping node is added only when at least one button exists. All grouping
				// nodes come after the root, which keeps the root at Nodes[0].
				if (t.HeaderStyle.ButtonStyle.Buttons.Count > 0)
				{
					TreeNode HeaderButtonsTreeNode = new TreeNode("HeaderButtons");
					// A null Tag marks a grouping node. Selecting it disables every footer button
					// and menu item.
					HeaderButtonsTreeNode.Tag = null;

					int i=0;
					foreach (ELHeaderButton MyELHeaderButton in t.HeaderStyle.ButtonStyle.Buttons)
					{
						i++;
						// Numbering starts at 1, so the first button shows as "HeaderButton[1]".
						TreeNode HeaderButtonTreeNode = new TreeNode("HeaderButton[" + i.ToString() + "]");
						HeaderButtonTreeNode.Tag = MyELHeaderButton;

						InitializeObject(MyELHeaderButton,HeaderButtonTreeNode);

						HeaderButtonsTreeNode.Nodes.Add(HeaderButtonTreeNode);
					}

					TrvClasses.Nodes.Add(HeaderButtonsTreeNode);
				}

				// Footer buttons follow the header pattern, with their own counter that restarts
				// at 1.
				if (t.FooterStyle.ButtonStyle.Buttons.Count > 0)
				{
					TreeNode FooterButtonsTreeNode = new TreeNode("FooterButtons");
					FooterButtonsTreeNode.Tag = null;

					int i=0;
					foreach (ELHeaderButton MyELHeaderButton in t.FooterStyle.ButtonStyle.Buttons)
					{
						i++;
						TreeNode FooterButtonTreeNode = new TreeNode("FooterButton[" + i.ToString() + "]");
						FooterButtonTreeNode.Tag = MyELHeaderButton;

						InitializeObject(MyELHeaderButton,FooterButtonTreeNode);

						FooterButtonsTreeNode.Nodes.Add(FooterButtonTreeNode);
					}


					TrvClasses.Nodes.Add(FooterButtonsTreeNode);
				}
			}else if (MyClass is ELEntryBox)
			{
				ELEntryBox t = (ELEntryBox)MyClass;

				// Entry box buttons are grouped the same way, under their own numbered nodes.
				if (t.ButtonStyle.Buttons.Count > 0)
				{
					TreeNode EntryBoxButtonsTreeNode = new TreeNode("EntryBoxButtons");
					EntryBoxButtonsTreeNode.Tag = null;

					int i=0;
					foreach (ELEntryBoxButton MyELHeaderButton in t.ButtonStyle.Buttons)
					{
						i++;
						TreeNode EntryBoxButtonTreeNode = new TreeNode("EntryBoxButton[" + i.ToString() + "]");
						EntryBoxButtonTreeNode.Tag = MyELHeaderButton;

						InitializeObject(MyELHeaderButton,EntryBoxButtonTreeNode);

						EntryBoxButtonsTreeNode.Nodes.Add(EntryBoxButtonTreeNode);
					}

					TrvClasses.Nodes.Add(EntryBoxButtonsTreeNode);
				}
			}
			else if (MyClass is ELTab)
			{
				ELTab t = (ELTab)MyClass;

				// Each tab page becomes a numbered node, and its listed style properties are
				// walked beneath it.
				if (t.TabPages.Count > 0)
				{
					TreeNode TabPagesTreeNode = new TreeNode("TabPages");
					TabPagesTreeNode.Tag = null;

					int i=0;
					foreach (ELTabPage MyELTabPage in t.TabPages)
					{
						i++;
						TreeNode TabPageTreeNode = new TreeNode("TabPage[" + i.ToString() + "]");
						TabPageTreeNode.Tag = MyELTabPage;

						InitializeObject(MyELTabPage,TabPageTreeNode);

						TabPagesTreeNode.Nodes.Add(TabPageTreeNode);
					}

					TrvClasses.Nodes.Add(TabPagesTreeNode);
				}
			}

			TrvClasses.EndUpdate();
			// Every level is expanded, so nested style nodes are visible without clicking.
			TrvClasses.ExpandAll();
			// Selecting the root raises AfterSelect, which fills the grid and sets the button
			// states for the first time.
			TrvClasses.SelectedNode = RootTreeNode;
			// Gives the tree keyboard focus so arrow keys move the selection at once.
			TrvClasses.Select();
		}

		/// <summary>
		/// Walks depth-first and adds one child node for each browsable property whose type the
		/// filter lists. Recursion stops at properties that have no child properties.
		/// </summary>
		private void InitializeObject(object MyObject,TreeNode ParentTreeNode)
		{
			foreach (PropertyDescriptor MyPropertyDescriptor in TypeDescriptor.GetProperties(MyObject))
			{
				// A property becomes a node only when its type's full name appears as a Class Type
				// attribute in the filter document.
				if (MyPropertyFilterXmlDocument.SelectNodes("/Classes/Class[@Type='" + MyPropertyDescriptor.PropertyType.FullName + "']").Count > 0)
				{
					// A non-browsable property is skipped even when its type is listed.
					if (MyPropertyDescriptor.IsBrowsable == false)
						continue;

					// The node shows the property name. For example, if the filter lists both the
					// BorderStyle and BorderShape types, a label yields a BorderStyle node with a
					// BorderShape node beneath it.
					TreeNode ChildTreeNode = new TreeNode(MyPropertyDescriptor.Name);
					// When the property's value is null, the node has a null Tag, and selecting it
					// disables every command just as a grouping node does.
					ChildTreeNode.Tag = MyPropertyDescriptor.GetValue(MyObject);

					ParentTreeNode.Nodes.Add(ChildTreeNode);

					// Nested style objects are walked only when the grid would show child
					// properties for them.
					if (MyPropertyDescriptor.GetChildProperties().Count > 0)
					{
						// Recurses on the property's value, so nested style objects appear at
						// their own depth in the tree.
						InitializeObject(ChildTreeNode.Tag,ChildTreeNode);
					}

				}


			}
		}
	}
}
