/*
 * A modal design-time dialog that edits one value as a pair of a TypeCode and text. The
 * constructor stores the incoming object in PValue. The Load handler fills the combo box with
 * every TypeCode and shows the value's code and text form. On an OK close, the Closing handler
 * parses the text to the chosen code and writes the result back into PValue, which callers read
 * through Value. A failed parse shows a message and cancels the close, so the user stays in the
 * dialog until the text parses or they cancel.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Design.PropertyPages
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using Draterio.Windows.Forms.EntryLib.v1.Common;

    /// <summary>
    /// Design-time editor that lets the user pick a TypeCode and enter text for it. When the dialog
    /// closes with OK, Value is replaced by the converted object.
    /// </summary>
    internal class FrmObjectType : System.Windows.Forms.Form
    {
        #region Private Parts

        private Draterio.Windows.Forms.EntryLib.v1.ELContainer ELCBottom;
        private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnCancel;
        private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnOk;
        private Draterio.Windows.Forms.EntryLib.v1.ELContainer ELCTop;
        private Draterio.Windows.Forms.EntryLib.v1.ELEntryBox ELEbValue;
        private Draterio.Windows.Forms.EntryLib.v1.ELComboBox ELCboType;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Backing store for Value. Load reads it to fill the controls and Closing overwrites it on
        /// OK, so callers should read Value only after ShowDialog returns.
        /// </summary>
        protected object PValue;
        #endregion

        public FrmObjectType()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting Value here, before the form is shown, is what lets the Load handler display the
        /// starting type and text.
        /// </summary>
        public FrmObjectType(object MyValue)
        {
            InitializeComponent();
            this.Value = MyValue;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only a disposing call releases the designer container; the base call runs in both
            // cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.EntryBoxButtonStyle entryBoxButtonStyle1 = new EntryBoxButtonStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle captionStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle signImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles captionStateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent3 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle editBoxStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles editBoxStateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.ValidationStyle validationStyle1 = new ValidationStyle();
            Draterio.Windows.Forms.EntryLib.v1.DateTimeValidationStyle dateTimeValidationStyle1 = new DateTimeValidationStyle();
            Draterio.Windows.Forms.EntryLib.v1.MaskValidationStyle maskValidationStyle1 = new MaskValidationStyle();
            Draterio.Windows.Forms.EntryLib.v1.NumericValidationStyle numericValidationStyle1 = new NumericValidationStyle();
            Draterio.Windows.Forms.EntryLib.v1.StringValidationStyle stringValidationStyle1 = new StringValidationStyle();
            Draterio.Windows.Forms.EntryLib.v1.ELComboBoxButton eLComboBoxButton1 = new ELComboBoxButton();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles editorButtonStateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle captionStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle signImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles captionStateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent5 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
            Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle editBoxStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape8 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles editBoxStateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
            Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
            this.ELCBottom = new Draterio.Windows.Forms.EntryLib.v1.ELContainer();
            this.ELBtnCancel = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
            this.ELBtnOk = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
            this.ELCTop = new Draterio.Windows.Forms.EntryLib.v1.ELContainer();
            this.ELEbValue = new Draterio.Windows.Forms.EntryLib.v1.ELEntryBox();
            this.ELCboType = new Draterio.Windows.Forms.EntryLib.v1.ELComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).BeginInit();
            this.ELCBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELCTop)).BeginInit();
            this.ELCTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ELEbValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELCboType)).BeginInit();
            this.SuspendLayout();
            // 
            // ELCBottom
            // 
            this.ELCBottom.BackgroundImageStyle = backgroundImageStyle1;
            paintStyle1.GradientAngle = 0F;
            this.ELCBottom.BackgroundStyle = paintStyle1;
            borderStyle1.BorderShape = borderShape1;
            borderStyle1.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELCBottom.BorderStyle = borderStyle1;
            this.ELCBottom.Controls.Add(this.ELBtnCancel);
            this.ELCBottom.Controls.Add(this.ELBtnOk);
            this.ELCBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ELCBottom.Location = new System.Drawing.Point(0, 102);
            this.ELCBottom.Name = "ELCBottom";
            this.ELCBottom.Office2003Scheme = Draterio.Windows.Forms.EntryLib.v1.Common.Office2003Schemes.ClientArea;
            this.ELCBottom.Size = new System.Drawing.Size(208, 40);
            this.ELCBottom.TabIndex = 2;
            // 
            // ELBtnCancel
            // 
            this.ELBtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ELBtnCancel.BackgroundImageStyle = backgroundImageStyle2;
            this.ELBtnCancel.BackgroundStyle = paintStyle2;
            borderStyle2.BorderShape = borderShape2;
            this.ELBtnCancel.BorderStyle = borderStyle2;
            this.ELBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            foregroundImageStyle1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ELBtnCancel.ForegroundImageStyle = foregroundImageStyle1;
            this.ELBtnCancel.Location = new System.Drawing.Point(128, 8);
            this.ELBtnCancel.Name = "ELBtnCancel";
            this.ELBtnCancel.Size = new System.Drawing.Size(72, 24);
            stateStyles1.DisabledStyle = stateStyle1;
            stateStyles1.FocusStyle = stateStyle2;
            stateStyles1.HoverStyle = stateStyle3;
            stateStyles1.PressedStyle = stateStyle4;
            this.ELBtnCancel.StateStyles = stateStyles1;
            this.ELBtnCancel.TabIndex = 1;
            textStyle1.Text = "Cancel";
            textStyle1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            textStyle1.TextIndent = textIndent1;
            this.ELBtnCancel.TextStyle = textStyle1;
            this.ELBtnCancel.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ButtonVisualStyles.System;
            // 
            // ELBtnOk
            // 
            this.ELBtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ELBtnOk.BackgroundImageStyle = backgroundImageStyle3;
            this.ELBtnOk.BackgroundStyle = paintStyle3;
            borderStyle3.BorderShape = borderShape3;
            this.ELBtnOk.BorderStyle = borderStyle3;
            this.ELBtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            foregroundImageStyle2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ELBtnOk.ForegroundImageStyle = foregroundImageStyle2;
            this.ELBtnOk.Location = new System.Drawing.Point(48, 8);
            this.ELBtnOk.Name = "ELBtnOk";
            this.ELBtnOk.Size = new System.Drawing.Size(72, 24);
            stateStyles2.DisabledStyle = stateStyle5;
            stateStyles2.FocusStyle = stateStyle6;
            stateStyles2.HoverStyle = stateStyle7;
            stateStyles2.PressedStyle = stateStyle8;
            this.ELBtnOk.StateStyles = stateStyles2;
            this.ELBtnOk.TabIndex = 0;
            textStyle2.Text = "Ok";
            textStyle2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            textStyle2.TextIndent = textIndent2;
            this.ELBtnOk.TextStyle = textStyle2;
            this.ELBtnOk.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ButtonVisualStyles.System;
            // 
            // ELCTop
            // 
            this.ELCTop.BackgroundImageStyle = backgroundImageStyle4;
            paintStyle4.GradientAngle = 45F;
            this.ELCTop.BackgroundStyle = paintStyle4;
            borderStyle4.BorderShape = borderShape4;
            borderStyle4.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            this.ELCTop.BorderStyle = borderStyle4;
            this.ELCTop.Controls.Add(this.ELEbValue);
            this.ELCTop.Controls.Add(this.ELCboType);
            this.ELCTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ELCTop.Name = "ELCTop";
            this.ELCTop.Size = new System.Drawing.Size(208, 102);
            this.ELCTop.TabIndex = 3;
            // 
            // ELEbValue
            // 
            this.ELEbValue.ButtonStyle = entryBoxButtonStyle1;
            captionStyle1.BackgroundImageStyle = backgroundImageStyle5;
            captionStyle1.BackgroundStyle = paintStyle5;
            borderShape5.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape5.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape5.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape5.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderStyle5.BorderShape = borderShape5;
            borderStyle5.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            captionStyle1.BorderStyle = borderStyle5;
            captionStyle1.Cursor = System.Windows.Forms.Cursors.Default;
            captionStyle1.ForegroundImageStyle = foregroundImageStyle3;
            captionStyle1.SignImageStyle = signImageStyle1;
            captionStateStyles1.DisabledStyle = stateStyle9;
            captionStateStyles1.FocusStyle = stateStyle11;
            captionStateStyles1.HoverStyle = stateStyle12;
            captionStyle1.StateStyles = captionStateStyles1;
            textStyle3.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(162)));
            textStyle3.ForeColor = System.Drawing.SystemColors.HighlightText;
            textStyle3.Text = "Value";
            textStyle3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textStyle3.TextIndent = textIndent3;
            textStyle3.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            captionStyle1.TextStyle = textStyle3;
            this.ELEbValue.CaptionStyle = captionStyle1;
            borderShape6.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape6.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape6.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape6.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderStyle6.BorderShape = borderShape6;
            borderStyle6.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            editBoxStyle1.BorderStyle = borderStyle6;
            editBoxStyle1.Cursor = System.Windows.Forms.Cursors.IBeam;
            editBoxStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            editBoxStateStyle1.BackColor = System.Drawing.Color.Empty;
            editBoxStateStyles1.DisabledStyle = editBoxStateStyle1;
            editBoxStateStyle2.BackColor = System.Drawing.Color.Empty;
            editBoxStateStyles1.FocusStyle = editBoxStateStyle3;
            editBoxStateStyle4.BackColor = System.Drawing.Color.Empty;
            editBoxStateStyles1.HoverStyle = editBoxStateStyle4;
            editBoxStyle1.StateStyles = editBoxStateStyles1;
            this.ELEbValue.EditBoxStyle = editBoxStyle1;
            this.ELEbValue.Location = new System.Drawing.Point(8, 48);
            this.ELEbValue.Name = "ELEbValue";
            this.ELEbValue.Size = new System.Drawing.Size(192, 25);
            this.ELEbValue.TabIndex = 1;
            validationStyle1.DateTimeValidationStyle = dateTimeValidationStyle1;
            maskValidationStyle1.PromptChar = '_';
            validationStyle1.MaskValidationStyle = maskValidationStyle1;
            validationStyle1.NumericValidationStyle = numericValidationStyle1;
            validationStyle1.PasswordChar = '\0';
            validationStyle1.StringValidationStyle = stringValidationStyle1;
            validationStyle1.Value = "";
            this.ELEbValue.ValidationStyle = validationStyle1;
            // 
            // ELCboType
            // 
            eLComboBoxButton1.BackgroundStyle = paintStyle6;
            eLComboBoxButton1.Cursor = System.Windows.Forms.Cursors.Default;
            eLComboBoxButton1.ForegroundImageStyle = foregroundImageStyle4;
            editorButtonStateStyles1.DisabledStyle = editorButtonStateStyle1;
            editorButtonStateStyles1.HoverStyle = editorButtonStateStyle2;
            editorButtonStateStyles1.PressedStyle = editorButtonStateStyle3;
            eLComboBoxButton1.StateStyles = editorButtonStateStyles1;
            textStyle4.TextIndent = textIndent4;
            eLComboBoxButton1.TextStyle = textStyle4;
            this.ELCboType.ButtonStyle = eLComboBoxButton1;
            captionStyle2.BackgroundImageStyle = backgroundImageStyle6;
            captionStyle2.BackgroundStyle = paintStyle7;
            borderShape7.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape7.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape7.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape7.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderStyle7.BorderShape = borderShape7;
            borderStyle7.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            captionStyle2.BorderStyle = borderStyle7;
            captionStyle2.Cursor = System.Windows.Forms.Cursors.Default;
            captionStyle2.ForegroundImageStyle = foregroundImageStyle5;
            captionStyle2.SignImageStyle = signImageStyle2;
            captionStateStyles2.DisabledStyle = stateStyle13;
            captionStateStyles2.FocusStyle = stateStyle15;
            captionStateStyles2.HoverStyle = stateStyle16;
            captionStyle2.StateStyles = captionStateStyles2;
            textStyle5.BackColor = System.Drawing.SystemColors.ControlText;
            textStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(162)));
            textStyle5.ForeColor = System.Drawing.SystemColors.HighlightText;
            textStyle5.Text = "Type";
            textStyle5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            textStyle5.TextIndent = textIndent5;
            textStyle5.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
            captionStyle2.TextStyle = textStyle5;
            this.ELCboType.CaptionStyle = captionStyle2;
            this.ELCboType.CheckedDisplaySeparator = ',';
            this.ELCboType.DropDownBackgroundImageStyle = backgroundImageStyle7;
            paintStyle8.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            paintStyle8.SolidColor = System.Drawing.SystemColors.Window;
            this.ELCboType.DropDownBackgroundStyle = paintStyle8;
            this.ELCboType.DropDownStyle = Draterio.Windows.Forms.EntryLib.v1.DropDownStyles.DropDownList;
            this.ELCboType.DropDownVisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            borderShape8.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape8.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape8.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderShape8.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
            borderStyle8.BorderShape = borderShape8;
            borderStyle8.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
            editBoxStyle2.BorderStyle = borderStyle8;
            editBoxStyle2.Cursor = System.Windows.Forms.Cursors.IBeam;
            editBoxStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            editBoxStateStyle5.BackColor = System.Drawing.Color.Empty;
            editBoxStateStyles2.DisabledStyle = editBoxStateStyle5;
            editBoxStateStyle6.BackColor = System.Drawing.Color.Empty;
            editBoxStateStyle7.BackColor = System.Drawing.Color.Empty;
            editBoxStateStyles2.FocusStyle = editBoxStateStyle7;
            editBoxStateStyle8.BackColor = System.Drawing.Color.Empty;
            editBoxStateStyles2.HoverStyle = editBoxStateStyle8;
            editBoxStyle2.StateStyles = editBoxStateStyles2;
            this.ELCboType.EditBoxStyle = editBoxStyle2;
            this.ELCboType.Location = new System.Drawing.Point(8, 16);
            this.ELCboType.Name = "ELCboType";
            this.ELCboType.Size = new System.Drawing.Size(192, 25);
            this.ELCboType.TabIndex = 0;
            // 
            // FrmObjectType
            // 
            this.AcceptButton = this.ELBtnOk;
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.ELBtnCancel;
            this.ClientSize = new System.Drawing.Size(208, 142);
            this.Controls.Add(this.ELCTop);
            this.Controls.Add(this.ELCBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmObjectType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Object Editor";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmObjectType_Closing);
            this.Load += new System.EventHandler(this.FrmObjectType_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).EndInit();
            this.ELCBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELCTop)).EndInit();
            this.ELCTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ELEbValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ELCboType)).EndInit();
            this.ResumeLayout(false);

        }
        
        /// <summary>
        /// Holds the object being edited. After an OK close it holds the converted result, which
        /// can be null.
        /// </summary>
        public object Value
        {
            get
            {
                return this.PValue;
            }
            set
            {
                this.PValue = value;
            }                
        }

        private void FrmObjectType_Load(object sender, System.EventArgs e)
        {
            // Every TypeCode member is listed, and each item's key is the enum value itself.
            // SelectedKey can therefore be set and read as a TypeCode.
            Array TATypes = Enum.GetValues(typeof (TypeCode));
            foreach (object o in TATypes)
            {
                ELCboType.Items.Add(new ELListBoxItem(o.ToString(), o));
            }
            if(this.PValue==null)
            {
                ELCboType.SelectedKey = TypeCode.String;
                ELEbValue.Text = "";
            }
            else
            {
                try
                {
                    TypeConverter Converter = TypeDescriptor.GetConverter(PValue);
                    // Any type without a basic TypeCode shows up as Object, which converts back to
                    // null on OK.
                    ELCboType.SelectedKey = Type.GetTypeCode(PValue.GetType());
                    // For example, a boxed int 42 selects Int32 and shows "42". The converter
                    // comes from the runtime type, so any exception it throws lands in the catch
                    // below.
                    ELEbValue.Text = Converter.ConvertToString(this.PValue);
                }
                catch
                {
                    // Falls back to String with empty text when the existing value cannot be shown
                    // as text.
                    ELCboType.SelectedKey = Type.GetTypeCode(typeof(System.String));
                    ELEbValue.Text = "";                
                }
            }
        }

        /// <summary>
        /// Only an OK result converts the text; any other dialog result leaves PValue as it was.
        /// </summary>
        private void FrmObjectType_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(this.DialogResult==DialogResult.OK)
            {
                try
                {
                    // For example, Int32 with the text "abc" makes the parse throw, so the old
                    // value is kept and the message below is shown.
                    this.PValue = ConvertStringToObjecType(ELEbValue.Text);
                }
                catch 
                {
                    // The message names the text and the selected code, for example 'abc' is not a
                    // 'Int32' type of value.
                    MessageBox.Show(this, "'" + ELEbValue.Text + "' is not a '" + ((TypeCode)ELCboType.SelectedKey).ToString() + "' type of value.",  "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Cancelling the Closing event keeps the dialog open with the user's text
                    // intact, so it can be corrected.
                    e.Cancel = true;
                }

            }
        }

        #region Convert Methods
        /// <summary>
        /// Converts the text to the type selected in the combo box. Object, or null text, yields
        /// null.
        /// </summary>
        private object ConvertStringToObjecType(string MyString)
        {
            object MyValue = null;
            bool UseChangeType = false;
            if (MyString==null) return null;
            // The cast relies on each combo item's key being the TypeCode itself, as set up in
            // Load.
            TypeCode MyCode = (TypeCode) ELCboType.SelectedKey;
            // Parsing follows the current culture. For example, "1,5" reads as 1.5 only where the
            // comma is the decimal separator.
            CultureInfo MyCulture = CultureInfo.CurrentCulture;

            // This check comes before any parsing, so text entered while Object is selected is
            // discarded.
            if (MyCode == TypeCode.Object)
                return null;
			
            //Convert the string into the DataType defined by Type code.
            try 
            {
                string strValue = MyString;
                // String implements IConvertible, so each To... call below parses the text with
                // the given culture. An empty string throws FormatException, and an out-of-range
                // number throws OverflowException, for example "300" as Byte.
                IConvertible Converter = strValue;
     
                switch (MyCode)
                {
                    case TypeCode.Boolean:
                        // Only "true", in any letter case, gives true. Any other text, including
                        // an empty string, gives false and never fails.
                        if (String.Compare(strValue, bool.TrueString, true) == 0)
                        {
                            MyValue = true;
                        }
                        else 
                        {
                            MyValue = false;
                        }
                        break;
                    case TypeCode.Char:
                    case TypeCode.SByte:
                    case TypeCode.UInt16:
                    case TypeCode.UInt32:
                    case TypeCode.UInt64:
                        // These codes are converted after the try block, so their conversion
                        // exceptions reach the Closing handler.
                        UseChangeType = true;
                        break;
                    case TypeCode.Byte:
                        MyValue = Converter.ToByte(MyCulture);
                        break;
                    case TypeCode.Int16:
                        MyValue = Converter.ToInt16(MyCulture);
                        break;
                    case TypeCode.Int32:
                        MyValue = Converter.ToInt32(MyCulture);
                        break;
                    case TypeCode.Int64:
                        MyValue = Converter.ToInt64(MyCulture);
                        break;
                    case TypeCode.Single:
                        MyValue = Converter.ToSingle(MyCulture);
                        break;
                    case TypeCode.Double:
                        MyValue = Converter.ToDouble(MyCulture);
                        break;
                    case TypeCode.Decimal:
                        MyValue = Converter.ToDecimal(MyCulture);
                        break;
                    case TypeCode.DateTime:
                        // Dates are read in the current culture's formats, so the order of day and
                        // month depends on the machine.
                        MyValue = Converter.ToDateTime(MyCulture);
                        break;
                    // String, DBNull and Empty reach this branch and are also handed to
                    // Convert.ChangeType below.
                    default:
                        UseChangeType = true;
                        break;
                }
            }
            catch
            {
                // The catch only rethrows with the original stack, so every parse failure still
                // reaches the Closing handler.
                throw;
            }

            if (UseChangeType)
                return System.Convert.ChangeType(MyString, MyCode, MyCulture);

            // Holds the parsed value for the codes handled in the switch, including false for
            // Boolean.
            return MyValue;
        }

        #endregion
    }

}
