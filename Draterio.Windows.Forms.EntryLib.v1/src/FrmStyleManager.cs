/*
 * Keeps one live instance of each EntryLib control type as the item key in a combo box, shows the
 * selected one for editing, and moves all of them to and from one XML style document. Loading (the
 * constructor or Open) fills the existing instances from matching Class elements under a Style
 * root. Saving (OK or Save) rebuilds the document from the instances. The document field is the
 * shared state between these steps. ResetStyle must run before DeSerializeStyle so that there are
 * instances to fill.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Dialog that holds one default instance per control type, lets the property grid edit it, and
	/// round-trips all instances through MyStyleXmlDocument.
	/// </summary>
	internal class FrmStyleManager : FrmELControlStyle
	{
		/// <summary>
		/// Holds either the last loaded document or, after SerializeStyle, a new one built from the
		/// current instances. The constructor catch, Open and SerializeStyle each replace the whole
		/// object, so references taken earlier go stale.
		/// </summary>
		internal XmlDocument MyStyleXmlDocument = new XmlDocument();
		private ELComboBox ELCboTypes;
		private ELButton ELBtnSave;
		private System.ComponentModel.IContainer components;
		private ELButton ELBtnReset;
		private ELButton ELBtnOpen;
		
		public FrmStyleManager()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Takes the style as an XML string. Any parse failure is swallowed here, so a bad or empty
		/// string opens the dialog with default instances instead of throwing.
		/// </summary>
		public FrmStyleManager(string MyStyleXmlString)
		{
			InitializeComponent();
			try
			{
				try
				{
					// With no resolver, external entities and DTDs named in the string are not
					// fetched during parsing.
					MyStyleXmlDocument.XmlResolver = null;
					MyStyleXmlDocument.LoadXml(MyStyleXmlString);
				}
				catch
				{
					// Drops whatever a failed LoadXml left behind, so DeSerializeStyle sees a
					// document with no Style root.
					MyStyleXmlDocument = new XmlDocument();
				}
			}
			finally
			{
				// Runs even if loading failed. Reset must come first because DeSerializeStyle
				// walks the combo items; an empty document matches no Class element, so every type
				// keeps its defaults.
				ResetStyle();
				DeSerializeStyle();
			}
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Designer generated code		
		private void InitializeComponent()
		{
			Draterio.Windows.Forms.EntryLib.v1.ELComboBoxButton comboBoxButton17 = new Draterio.Windows.Forms.EntryLib.v1.ELComboBoxButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle41 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles editorButtonStateStyles29 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent17 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle captionStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle33 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle42 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape17 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle43 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle signImageStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles captionStateStyles17 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle65 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle66 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle67 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent18 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle34 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle44 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle editBoxStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape18 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles editBoxStateStyles17 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle35 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle45 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape19 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmStyleManager));
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles67 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle68 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle69 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle70 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle71 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent19 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle36 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle46 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape20 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles68 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle72 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle73 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle74 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle75 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent20 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle37 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle47 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape21 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles69 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle76 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle77 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle78 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle79 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent21 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			this.ELCboTypes = new ELComboBox();
			this.ELBtnOpen = new ELButton();
			this.ELBtnSave = new ELButton();
			this.ELBtnReset = new ELButton();
			((System.ComponentModel.ISupportInitialize)(this.ELLblTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).BeginInit();
			this.ELCBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCMiddle)).BeginInit();
			this.ELCMiddle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELRPClasses)).BeginInit();
			this.ELRPClasses.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELRPProperties)).BeginInit();
			this.ELRPProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCboTypes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnOpen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnSave)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnReset)).BeginInit();
			this.SuspendLayout();
			// 
			// ELLblTop
			// 
			this.ELLblTop.Name = "ELLblTop";
			// 
			// ELCBottom
			// 
			this.ELCBottom.Controls.Add(this.ELBtnReset);
			this.ELCBottom.Controls.Add(this.ELBtnSave);
			this.ELCBottom.Controls.Add(this.ELBtnOpen);
			this.ELCBottom.Name = "ELCBottom";
			this.ELCBottom.Controls.SetChildIndex(this.ELBtnOpen, 0);
			this.ELCBottom.Controls.SetChildIndex(this.ELBtnSave, 0);
			this.ELCBottom.Controls.SetChildIndex(this.ELBtnReset, 0);
			this.ELCBottom.Controls.SetChildIndex(this.ELBtnOk, 0);
			this.ELCBottom.Controls.SetChildIndex(this.ELBtnCancel, 0);
			// 
			// ELBtnOk
			// 
			this.ELBtnOk.Name = "ELBtnOk";
			this.ELBtnOk.Click += new System.EventHandler(this.ELBtnOk_Click);
			// 
			// ELCMiddle
			// 
			this.ELCMiddle.Controls.Add(this.ELCboTypes);
			this.ELCMiddle.Name = "ELCMiddle";
			this.ELCMiddle.Controls.SetChildIndex(this.ELCboTypes, 0);
			this.ELCMiddle.Controls.SetChildIndex(this.ELRPClasses, 0);
			this.ELCMiddle.Controls.SetChildIndex(this.ELRPProperties, 0);
			// 
			// ELRPClasses
			// 
			this.ELRPClasses.Location = new System.Drawing.Point(8, 40);
			this.ELRPClasses.Name = "ELRPClasses";
			this.ELRPClasses.Size = new System.Drawing.Size(224, 312);
			// 
			// TrvClasses
			// 
			this.TrvClasses.Name = "TrvClasses";
			this.TrvClasses.Size = new System.Drawing.Size(222, 260);
			// 
			// ELRPProperties
			// 
			this.ELRPProperties.Name = "ELRPProperties";
			// 
			// PGrid
			// 
			this.PGrid.HelpVisible = true;
			this.PGrid.Name = "PGrid";
			this.PGrid.ToolbarVisible = true;
			// 
			// ELBtnCancel
			// 
			this.ELBtnCancel.Name = "ELBtnCancel";
			// 
			// ELCboTypes
			// 
			comboBoxButton17.BackgroundStyle = paintStyle41;
			comboBoxButton17.ForegroundImageStyle = foregroundImageStyle17;
			editorButtonStateStyles29.DisabledStyle = editorButtonStateStyle17;
			editorButtonStateStyles29.HoverStyle = editorButtonStateStyle18;
			editorButtonStateStyles29.PressedStyle = editorButtonStateStyle19;
			comboBoxButton17.StateStyles = editorButtonStateStyles29;
			textStyle17.TextIndent = textIndent17;
			comboBoxButton17.TextStyle = textStyle17;
			this.ELCboTypes.ButtonStyle = comboBoxButton17;
			captionStyle17.BackgroundImageStyle = backgroundImageStyle33;
			captionStyle17.BackgroundStyle = paintStyle42;
			borderShape17.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape17.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape17.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape17.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderStyle17.BorderShape = borderShape17;
			borderStyle17.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			captionStyle17.BorderStyle = borderStyle17;
			captionStyle17.FlashStyle = paintStyle43;
			captionStyle17.ForegroundImageStyle = foregroundImageStyle18;
			captionStyle17.SignImageStyle = signImageStyle17;
			captionStateStyles17.DisabledStyle = stateStyle65;
			captionStateStyles17.FocusStyle = stateStyle66;
			captionStateStyles17.HoverStyle = stateStyle67;
			captionStyle17.StateStyles = captionStateStyles17;
			textStyle18.BackColor = System.Drawing.SystemColors.ControlText;
			textStyle18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(162)));
			textStyle18.ForeColor = System.Drawing.SystemColors.HighlightText;
			textStyle18.Text = "Types";
			textStyle18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle18.TextIndent = textIndent18;
			textStyle18.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
			captionStyle17.TextStyle = textStyle18;
			this.ELCboTypes.CaptionStyle = captionStyle17;
			this.ELCboTypes.CheckedDisplaySeparator = ',';
			this.ELCboTypes.DropDownBackgroundImageStyle = backgroundImageStyle34;
			paintStyle44.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle44.SolidColor = System.Drawing.SystemColors.Window;
			this.ELCboTypes.DropDownBackgroundStyle = paintStyle44;
			this.ELCboTypes.DropDownStyle = DropDownStyles.DropDownList;
			this.ELCboTypes.DropDownVisualStyle = ControlVisualStyles.Standard;
			borderShape18.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape18.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape18.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape18.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderStyle18.BorderShape = borderShape18;
			borderStyle18.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			editBoxStyle17.BorderStyle = borderStyle18;
			editBoxStyle17.ForeColor = System.Drawing.SystemColors.WindowText;
			editBoxStateStyle17.BackColor = System.Drawing.Color.Empty;
			editBoxStateStyles17.DisabledStyle = editBoxStateStyle17;
			editBoxStateStyle18.BackColor = System.Drawing.Color.Empty;
			editBoxStateStyles17.FocusStyle = editBoxStateStyle18;
			editBoxStateStyle19.BackColor = System.Drawing.Color.Empty;
			editBoxStateStyles17.HoverStyle = editBoxStateStyle19;
			editBoxStyle17.StateStyles = editBoxStateStyles17;
			this.ELCboTypes.EditBoxStyle = editBoxStyle17;
			this.ELCboTypes.Location = new System.Drawing.Point(8, 8);
			this.ELCboTypes.Name = "ELCboTypes";
			this.ELCboTypes.Size = new System.Drawing.Size(224, 25);
			this.ELCboTypes.Sorted = true;
			this.ELCboTypes.TabIndex = 2;
			this.ELCboTypes.SelectedIndexChanged += new System.EventHandler(this.ELCboTypes_SelectedIndexChanged);
			// 
			// ELBtnOpen
			// 
			this.ELBtnOpen.BackgroundImageStyle = backgroundImageStyle35;
			this.ELBtnOpen.BackgroundStyle = paintStyle45;
			borderStyle19.BorderShape = borderShape19;
			this.ELBtnOpen.BorderStyle = borderStyle19;
			foregroundImageStyle19.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle3.Image")));
			foregroundImageStyle19.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			foregroundImageStyle19.ImageIndent = new System.Drawing.Point(2, 0);
			this.ELBtnOpen.ForegroundImageStyle = foregroundImageStyle19;
			this.ELBtnOpen.Location = new System.Drawing.Point(8, 8);
			this.ELBtnOpen.Name = "ELBtnOpen";
			this.ELBtnOpen.Size = new System.Drawing.Size(72, 24);
			stateStyles67.DisabledStyle = stateStyle68;
			stateStyles67.FocusStyle = stateStyle69;
			stateStyles67.HoverStyle = stateStyle70;
			stateStyles67.PressedStyle = stateStyle71;
			this.ELBtnOpen.StateStyles = stateStyles67;
			this.ELBtnOpen.TabIndex = 2;
			this.ELBtnOpen.Text = "Open";
			textStyle19.Text = "Open";
			textStyle19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle19.TextIndent = textIndent19;
			this.ELBtnOpen.TextStyle = textStyle19;
			this.ELBtnOpen.VisualStyle = ButtonVisualStyles.System;
			this.ELBtnOpen.Click += new System.EventHandler(this.ELBtnOpen_Click);
			// 
			// ELBtnSave
			// 
			this.ELBtnSave.BackgroundImageStyle = backgroundImageStyle36;
			this.ELBtnSave.BackgroundStyle = paintStyle46;
			borderStyle20.BorderShape = borderShape20;
			this.ELBtnSave.BorderStyle = borderStyle20;
			foregroundImageStyle20.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle4.Image")));
			foregroundImageStyle20.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			foregroundImageStyle20.ImageIndent = new System.Drawing.Point(2, 0);
			this.ELBtnSave.ForegroundImageStyle = foregroundImageStyle20;
			this.ELBtnSave.Location = new System.Drawing.Point(84, 8);
			this.ELBtnSave.Name = "ELBtnSave";
			this.ELBtnSave.Size = new System.Drawing.Size(72, 24);
			stateStyles68.DisabledStyle = stateStyle72;
			stateStyles68.FocusStyle = stateStyle73;
			stateStyles68.HoverStyle = stateStyle74;
			stateStyles68.PressedStyle = stateStyle75;
			this.ELBtnSave.StateStyles = stateStyles68;
			this.ELBtnSave.TabIndex = 3;
			this.ELBtnSave.Text = "Save";
			textStyle20.Text = "Save";
			textStyle20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle20.TextIndent = textIndent20;
			this.ELBtnSave.TextStyle = textStyle20;
			this.ELBtnSave.VisualStyle = ButtonVisualStyles.System;
			this.ELBtnSave.Click += new System.EventHandler(this.ELBtnSave_Click);
			// 
			// ELBtnReset
			// 
			this.ELBtnReset.BackgroundImageStyle = backgroundImageStyle37;
			this.ELBtnReset.BackgroundStyle = paintStyle47;
			borderStyle21.BorderShape = borderShape21;
			this.ELBtnReset.BorderStyle = borderStyle21;
			foregroundImageStyle21.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle5.Image")));
			foregroundImageStyle21.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			foregroundImageStyle21.ImageIndent = new System.Drawing.Point(1, 0);
			this.ELBtnReset.ForegroundImageStyle = foregroundImageStyle21;
			this.ELBtnReset.Location = new System.Drawing.Point(160, 8);
			this.ELBtnReset.Name = "ELBtnReset";
			this.ELBtnReset.Size = new System.Drawing.Size(72, 24);
			stateStyles69.DisabledStyle = stateStyle76;
			stateStyles69.FocusStyle = stateStyle77;
			stateStyles69.HoverStyle = stateStyle78;
			stateStyles69.PressedStyle = stateStyle79;
			this.ELBtnReset.StateStyles = stateStyles69;
			this.ELBtnReset.TabIndex = 4;
			this.ELBtnReset.Text = "Reset";
			textStyle21.Text = "Reset";
			textStyle21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle21.TextIndent = textIndent21;
			this.ELBtnReset.TextStyle = textStyle21;
			this.ELBtnReset.VisualStyle = ButtonVisualStyles.System;
			this.ELBtnReset.Click += new System.EventHandler(this.ELBtnReset_Click);
			// 
			// FrmStyleManager
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(480, 430);
			this.Name = "FrmStyleManager";
			this.Text = "Style Manager";
			this.Load += new System.EventHandler(this.FrmStyleManager_Load);
			((System.ComponentModel.ISupportInitialize)(this.ELLblTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).EndInit();
			this.ELCBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCMiddle)).EndInit();
			this.ELCMiddle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELRPClasses)).EndInit();
			this.ELRPClasses.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELRPProperties)).EndInit();
			this.ELRPProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCboTypes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnOpen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnSave)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnReset)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		private void FrmStyleManager_Load(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Passes the control instance stored as the item's Key to InitializeClass. A null
		/// selection, as can happen while the items are cleared, is ignored.
		/// </summary>
		private void ELCboTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ELCboTypes.SelectedItem != null)
				InitializeClass(ELCboTypes.SelectedItem.Key);
		}
		
		private void ELBtnReset_Click(object sender, System.EventArgs e)
		{
			// Only OK resets. The reset throws away every current instance and builds new ones, so
			// edits the user has not saved are lost.
			if(MessageBox.Show(this, "Resetting the style will cause everything you have done so far to be lost, do you want to reset anyway?", "Reset Style", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				ResetStyle();
			}
		}

		private void ELBtnOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "EntryLib.Net StyleManager File(*.elsm)|*.elsm";
			openFileDialog.Title = "Open EntryLib.Net StyleManager File...";
			try
			{
				// The grid is refreshed even when the dialog is cancelled.
				if(openFileDialog.ShowDialog() == DialogResult.OK)
				{
					XmlDocument openedDocument = new XmlDocument();
					openedDocument.XmlResolver = null;
					// No reset before applying, so types absent from the opened file keep the edits
					// already made.
					try
					{
						openedDocument.Load(openFileDialog.FileName);
					}
					catch(XmlException ex)
					{
						// On a parse error the method returns before the field is assigned, so the
						// current document and all instances stay as they were.
						MessageBox.Show(this, ex.Message, "Open Style", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					MyStyleXmlDocument = openedDocument;
					DeSerializeStyle();
				}
				PGrid.Refresh();
			}
			finally
			{
				openFileDialog.Dispose();
			}
		}

		private void ELBtnSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "EntryLib.Net StyleManager File(*.elsm)|*.elsm";
			saveFileDialog.Title = "Save EntryLib.Net StyleManager File...";
			if(saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Serialize first so the file holds the current edits, not the last loaded
				// document.
				SerializeStyle();
				// Writes the document that SerializeStyle has just rebuilt, which holds a Style
				// root with one Class element per combo item.
				MyStyleXmlDocument.Save(saveFileDialog.FileName);
			}
			saveFileDialog.Dispose();
		}

		private void ELBtnOk_Click(object sender, System.EventArgs e)
		{
			// The caller reads the result from MyStyleXmlDocument after the dialog closes.
			SerializeStyle();
		}
		
		/// <summary>
		/// Builds a new instance of each of the 19 listed types, so earlier edits and loaded values
		/// are gone. The tree and grid are cleared first so they no longer point at the old
		/// instances.
		/// </summary>
		protected void ResetStyle()
		{
			TrvClasses.Nodes.Clear();
			PGrid.SelectedObject = null;
			ELCboTypes.Items.Clear();
			ELCboTypes.Items.Add(new ELListBoxItem("ELButton", new ELButton()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELCalculator", new ELCalculator()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELCalendar", new ELCalendar()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELCheckBox", new ELCheckBox()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELComboBox", new ELComboBox()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELContainer", new ELContainer()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELEntryBox", new ELEntryBox()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELGroupBox", new ELGroupBox()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELLabel", new ELLabel()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELListBox", new ELListBox()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELPanel", new ELPanel()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELRadioButton", new ELRadioButton()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELRichPanel", new ELRichPanel()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELHeaderButton", new ELHeaderButton()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELEntryBoxButton", new ELEntryBoxButton()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELRichLabel", new ELRichLabel()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELDivider", new ELDivider()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELTab", new ELTab()));
			ELCboTypes.Items.Add(new ELListBoxItem("ELTabPage", new ELTabPage()));
			// Setting the index raises SelectedIndexChanged, which fills the tree and grid for the
			// first item.
			ELCboTypes.SelectedIndex = 0;
		}
		
		protected void DeSerializeStyle()
		{
			foreach(ELListBoxItem Item in ELCboTypes.Items)
			{
				// Only the first Class element whose Type equals the instance's full type name is
				// applied; types without one keep their current values.
				XmlNodeList nodeList = MyStyleXmlDocument.SelectNodes(@"/Style/Class[@Type='" + Item.Key.GetType().FullName + "']");
				if(nodeList.Count > 0)
				{
					// Fills the existing instance in place, so the object held by the combo item,
					// and any grid showing it, keeps the same reference.
					XmlSerializer.DeSerializeObjectFromXML(Item.Key, (XmlElement)nodeList[0]);
				}
			}
			// The grid does not see in-place changes to its selected object until it is refreshed.
			PGrid.Refresh();
		}

		protected void SerializeStyle()
		{
			// The old document is discarded; only types listed in the combo are written back.
			MyStyleXmlDocument = new XmlDocument();

			PropertyDescriptor AssemblyVersion = TypeDescriptor.GetProperties(this.GetType().Assembly.GetName())["Version"];
			XmlElement style = MyStyleXmlDocument.CreateElement("Style");
			XmlAttribute ver = MyStyleXmlDocument.CreateAttribute("Version");
			ver.Value = AssemblyVersion.Converter.ConvertToString(this.GetType().Assembly.GetName().Version);
			style.Attributes.Append(ver);

			// A fixed culture with user overrides off keeps the written values the same on every
			// machine.
			CultureInfo culture = CultureInfo.InvariantCulture;
			foreach(ELListBoxItem Item in ELCboTypes.Items)
			{
				// Elements are appended in combo item order, one per item, all created by the new
				// document, so they can be appended to it.
				XmlElement element = XmlSerializer.SerializeClassToXml(Item.Key, MyStyleXmlDocument, true, culture);
				style.AppendChild(element);
			}
			// The root is attached only after all children are built, so it is the document's
			// single top-level element.
			MyStyleXmlDocument.AppendChild(style);
		}
	}
}
