/*
 * A modal dialog for composing an input mask from preset rows, typed text or one-character helper
 * buttons, with a preview box that enforces the result. Picking a list row or clicking a helper
 * button rewrites the Mask box's Text. Every Text change is copied into the preview's mask
 * validation style. The Validate button then asks the preview whether its entry fits that mask. Ok
 * and Cancel close the dialog through AcceptButton and CancelButton, with DialogResult OK or
 * Cancel.
 */
#region Using

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

#endregion Using

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Dialog for choosing a preset mask or composing one. The Mask box drives the Preview box's
	/// mask, so the preview always applies the current mask text.
	/// </summary>
	internal class FrmMaskEditor : System.Windows.Forms.Form
	{
		#region Private Fields

		/// <summary>
		/// Single-selection, full-row list of seven presets; each row's Tag carries the mask string
		/// that is applied.
		/// </summary>
		private System.Windows.Forms.ListView LstMask;
		#region Locals
		private System.Windows.Forms.ColumnHeader ClmMaskDescription;
		private System.Windows.Forms.ColumnHeader ClmDataFormat;
		private Draterio.Windows.Forms.EntryLib.v1.ELLabel ELLblMaskEditor;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer ELCBottom;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnCancel;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnOk;
		private Draterio.Windows.Forms.EntryLib.v1.ELPanel ELPnlCenter;
		/// <summary>
		/// Public, unlike the other fields, so code outside the class can read or preset the mask;
		/// setting its Text also updates the preview, because the handler is attached in
		/// InitializeComponent.
		/// </summary>
		public Draterio.Windows.Forms.EntryLib.v1.ELEntryBox ELEBMask;
		/// <summary>
		/// Its ValidationType is Mask, while the Mask box sets no ValidationType, so only the
		/// preview enforces the mask.
		/// </summary>
		private Draterio.Windows.Forms.EntryLib.v1.ELEntryBox ELEBPreview;
		private System.Windows.Forms.ToolTip TTip;
		private Draterio.Windows.Forms.EntryLib.v1.ELLabel ELLblInfo;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtn0;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtn9;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnSharp;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnL;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnQuestionMark;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnHighA;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnLowA;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnAnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnC;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnDot;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnComma;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnDoubleDot;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnSlash;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnBackSlash;
		private Draterio.Windows.Forms.EntryLib.v1.ELButton ELBtnValidateMask;
		#endregion
		/// <summary>
		/// The ToolTip is created with this container, so disposing it releases the tooltips too.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// InitializeComponent creates and wires every control; all handlers below rely on it
		/// having run.
		/// </summary>
		public FrmMaskEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion Constructors

		#region Destructors / Finalizers

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed children are released only on an explicit Dispose call, not from the
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs on both paths so the Form's own resources are always released.
			base.Dispose( disposing );
		}

		#endregion Destructors / Finalizers

		#region Methods

		#region Form Designer Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Numeric (5 Digits)",
																													  "12345"}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Phone Number",
																													  "(574)555-0123"}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Phone number no area code",
																													  "555-0123"}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Short Date",
																													  "12/11/2005"}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Social Security Number",
																													  "00-00-1234"}, -1);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Time",
																													  "23:11"}, -1);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Zip Code",
																													  "98052-6399"}, -1);
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmMaskEditor));
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent3 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles3 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles4 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent5 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles5 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent6 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles6 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle22 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle23 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle24 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent7 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape8 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles7 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle25 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle26 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle27 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle28 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent8 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape9 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles8 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle29 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle30 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle31 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle32 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent9 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape10 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles9 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle33 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle34 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle35 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle36 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent10 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape11 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles10 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle37 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle38 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle39 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle40 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent11 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape12 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles11 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle41 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle42 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle43 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle44 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent12 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape13 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles12 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle45 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle46 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle47 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle48 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent13 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape14 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles13 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle49 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle50 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle51 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle52 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent14 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape15 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles14 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle53 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle54 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle55 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle56 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent15 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape16 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles15 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle57 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle58 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle59 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle60 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent16 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			EntryBoxButtonStyle entryBoxButtonStyle1 = new EntryBoxButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle captionStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape17 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle signImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles captionStateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle61 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle62 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle63 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent17 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle editBoxStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape18 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles editBoxStateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			ValidationStyle validationStyle1 = new ValidationStyle();
			DateTimeValidationStyle dateTimeValidationStyle1 = new DateTimeValidationStyle();
			MaskValidationStyle maskValidationStyle1 = new MaskValidationStyle();
			NumericValidationStyle numericValidationStyle1 = new NumericValidationStyle();
			StringValidationStyle stringValidationStyle1 = new StringValidationStyle();
			EntryBoxButtonStyle entryBoxButtonStyle2 = new EntryBoxButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle captionStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape19 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle signImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles captionStateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle64 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle65 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle66 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent18 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle editBoxStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape20 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles editBoxStateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			ValidationStyle validationStyle2 = new ValidationStyle();
			DateTimeValidationStyle dateTimeValidationStyle2 = new DateTimeValidationStyle();
			MaskValidationStyle maskValidationStyle2 = new MaskValidationStyle();
			NumericValidationStyle numericValidationStyle2 = new NumericValidationStyle();
			StringValidationStyle stringValidationStyle2 = new StringValidationStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle22 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape21 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent19 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle23 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle22 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape22 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle22 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle24 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle23 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape23 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles16 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle67 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle68 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle69 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle70 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent20 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle23 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle25 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle24 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape24 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles17 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle71 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle72 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle73 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle74 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle21 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent21 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			this.LstMask = new System.Windows.Forms.ListView();
			this.ClmMaskDescription = new System.Windows.Forms.ColumnHeader();
			this.ClmDataFormat = new System.Windows.Forms.ColumnHeader();
			this.ELLblMaskEditor = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
			this.ELPnlCenter = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
			this.ELBtnValidateMask = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnBackSlash = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnSlash = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnDoubleDot = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnComma = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnDot = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnC = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnAnd = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnLowA = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnHighA = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnQuestionMark = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnL = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnSharp = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtn9 = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtn0 = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELEBPreview = new Draterio.Windows.Forms.EntryLib.v1.ELEntryBox();
			this.ELEBMask = new Draterio.Windows.Forms.EntryLib.v1.ELEntryBox();
			this.ELLblInfo = new Draterio.Windows.Forms.EntryLib.v1.ELLabel();
			this.ELCBottom = new Draterio.Windows.Forms.EntryLib.v1.ELContainer();
			this.ELBtnCancel = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.ELBtnOk = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.TTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.ELLblMaskEditor)).BeginInit();
			this.ELPnlCenter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnValidateMask)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnBackSlash)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnSlash)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnDoubleDot)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnComma)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnDot)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnAnd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnLowA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnHighA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnQuestionMark)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnSharp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtn9)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtn0)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELEBPreview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELEBMask)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELLblInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).BeginInit();
			this.ELCBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).BeginInit();
			this.SuspendLayout();
			// 
			// LstMask
			// 
			this.LstMask.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.LstMask.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.ClmMaskDescription,
																					  this.ClmDataFormat});
			this.LstMask.FullRowSelect = true;
			listViewItem1.Tag = "00000";
			listViewItem2.Tag = "(999)000-0000";
			listViewItem3.Tag = "000-0000";
			listViewItem4.Tag = "00/00/0000";
			listViewItem5.Tag = "000-00-0000";
			listViewItem6.Tag = "00:00";
			listViewItem7.Tag = "00000-9999";
			this.LstMask.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					listViewItem1,
																					listViewItem2,
																					listViewItem3,
																					listViewItem4,
																					listViewItem5,
																					listViewItem6,
																					listViewItem7});
			this.LstMask.Location = new System.Drawing.Point(8, 48);
			this.LstMask.MultiSelect = false;
			this.LstMask.Name = "LstMask";
			this.LstMask.Size = new System.Drawing.Size(392, 160);
			this.LstMask.TabIndex = 0;
			this.LstMask.View = System.Windows.Forms.View.Details;
			this.LstMask.SelectedIndexChanged += new System.EventHandler(this.LstMask_SelectedIndexChanged);
			// 
			// ClmMaskDescription
			// 
			this.ClmMaskDescription.Text = "Mask Description";
			this.ClmMaskDescription.Width = 220;
			// 
			// ClmDataFormat
			// 
			this.ClmDataFormat.Text = "Data Format";
			this.ClmDataFormat.Width = 140;
			// 
			// ELLblMaskEditor
			// 
			this.ELLblMaskEditor.BackgroundImageStyle = backgroundImageStyle1;
			this.ELLblMaskEditor.BackgroundStyle = paintStyle1;
			borderStyle1.BorderShape = borderShape1;
			this.ELLblMaskEditor.BorderStyle = borderStyle1;
			this.ELLblMaskEditor.Dock = System.Windows.Forms.DockStyle.Top;
			foregroundImageStyle1.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle1.Image")));
			foregroundImageStyle1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ELLblMaskEditor.ForegroundImageStyle = foregroundImageStyle1;
			this.ELLblMaskEditor.Location = new System.Drawing.Point(0, 0);
			this.ELLblMaskEditor.Name = "ELLblMaskEditor";
			this.ELLblMaskEditor.Size = new System.Drawing.Size(408, 32);
			this.ELLblMaskEditor.TabIndex = 1;
			textStyle1.BackColor = System.Drawing.SystemColors.ControlText;
			textStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(162)));
			textStyle1.ForeColor = System.Drawing.SystemColors.Window;
			textStyle1.Text = "Mask Editor";
			textStyle1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle1.TextIndent = textIndent1;
			textStyle1.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
			this.ELLblMaskEditor.TextStyle = textStyle1;
			// 
			// ELPnlCenter
			// 
			this.ELPnlCenter.BackgroundImageStyle = backgroundImageStyle2;
			paintStyle2.GradientAngle = 45F;
			this.ELPnlCenter.BackgroundStyle = paintStyle2;
			this.ELPnlCenter.Controls.Add(this.ELBtnValidateMask);
			this.ELPnlCenter.Controls.Add(this.ELBtnBackSlash);
			this.ELPnlCenter.Controls.Add(this.ELBtnSlash);
			this.ELPnlCenter.Controls.Add(this.ELBtnDoubleDot);
			this.ELPnlCenter.Controls.Add(this.ELBtnComma);
			this.ELPnlCenter.Controls.Add(this.ELBtnDot);
			this.ELPnlCenter.Controls.Add(this.ELBtnC);
			this.ELPnlCenter.Controls.Add(this.ELBtnAnd);
			this.ELPnlCenter.Controls.Add(this.ELBtnLowA);
			this.ELPnlCenter.Controls.Add(this.ELBtnHighA);
			this.ELPnlCenter.Controls.Add(this.ELBtnQuestionMark);
			this.ELPnlCenter.Controls.Add(this.ELBtnL);
			this.ELPnlCenter.Controls.Add(this.ELBtnSharp);
			this.ELPnlCenter.Controls.Add(this.ELBtn9);
			this.ELPnlCenter.Controls.Add(this.ELBtn0);
			this.ELPnlCenter.Controls.Add(this.ELEBPreview);
			this.ELPnlCenter.Controls.Add(this.LstMask);
			this.ELPnlCenter.Controls.Add(this.ELEBMask);
			this.ELPnlCenter.Controls.Add(this.ELLblInfo);
			this.ELPnlCenter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ELPnlCenter.Location = new System.Drawing.Point(0, 32);
			this.ELPnlCenter.Name = "ELPnlCenter";
			this.ELPnlCenter.Size = new System.Drawing.Size(408, 358);
			this.ELPnlCenter.TabIndex = 2;
			// 
			// ELBtnValidateMask
			// 
			this.ELBtnValidateMask.BackgroundImageStyle = backgroundImageStyle3;
			this.ELBtnValidateMask.BackgroundStyle = paintStyle3;
			borderStyle2.BorderShape = borderShape2;
			this.ELBtnValidateMask.BorderStyle = borderStyle2;
			foregroundImageStyle2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnValidateMask.ForegroundImageStyle = foregroundImageStyle2;
			this.ELBtnValidateMask.Location = new System.Drawing.Point(328, 281);
			this.ELBtnValidateMask.Name = "ELBtnValidateMask";
			this.ELBtnValidateMask.Size = new System.Drawing.Size(72, 24);
			stateStyles1.DisabledStyle = stateStyle1;
			stateStyles1.FocusStyle = stateStyle2;
			stateStyles1.HoverStyle = stateStyle3;
			stateStyles1.PressedStyle = stateStyle4;
			this.ELBtnValidateMask.StateStyles = stateStyles1;
			this.ELBtnValidateMask.TabIndex = 18;
			this.ELBtnValidateMask.Text = "Validate";
			textStyle2.Text = "Validate";
			textStyle2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle2.TextIndent = textIndent2;
			this.ELBtnValidateMask.TextStyle = textStyle2;
			this.ELBtnValidateMask.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ButtonVisualStyles.System;
			this.ELBtnValidateMask.Click += new System.EventHandler(this.ELBtnValidateMask_Click);
			// 
			// ELBtnBackSlash
			// 
			this.ELBtnBackSlash.BackgroundImageStyle = backgroundImageStyle4;
			this.ELBtnBackSlash.BackgroundStyle = paintStyle4;
			borderStyle3.BorderShape = borderShape3;
			this.ELBtnBackSlash.BorderStyle = borderStyle3;
			foregroundImageStyle3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnBackSlash.ForegroundImageStyle = foregroundImageStyle3;
			this.ELBtnBackSlash.Location = new System.Drawing.Point(376, 224);
			this.ELBtnBackSlash.Name = "ELBtnBackSlash";
			this.ELBtnBackSlash.Size = new System.Drawing.Size(16, 16);
			stateStyles2.DisabledStyle = stateStyle5;
			stateStyles2.FocusStyle = stateStyle6;
			stateStyles2.HoverStyle = stateStyle7;
			stateStyles2.PressedStyle = stateStyle8;
			this.ELBtnBackSlash.StateStyles = stateStyles2;
			this.ELBtnBackSlash.TabIndex = 17;
			this.ELBtnBackSlash.Text = "\\";
			textStyle3.Text = "\\";
			textStyle3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle3.TextIndent = textIndent3;
			this.ELBtnBackSlash.TextStyle = textStyle3;
			this.TTip.SetToolTip(this.ELBtnBackSlash, "Escape. Escapes a mask character, turning it into a literal.");
			this.ELBtnBackSlash.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnSlash
			// 
			this.ELBtnSlash.BackgroundImageStyle = backgroundImageStyle5;
			this.ELBtnSlash.BackgroundStyle = paintStyle5;
			borderStyle4.BorderShape = borderShape4;
			this.ELBtnSlash.BorderStyle = borderStyle4;
			foregroundImageStyle4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnSlash.ForegroundImageStyle = foregroundImageStyle4;
			this.ELBtnSlash.Location = new System.Drawing.Point(360, 224);
			this.ELBtnSlash.Name = "ELBtnSlash";
			this.ELBtnSlash.Size = new System.Drawing.Size(16, 16);
			stateStyles3.DisabledStyle = stateStyle9;
			stateStyles3.FocusStyle = stateStyle10;
			stateStyles3.HoverStyle = stateStyle11;
			stateStyles3.PressedStyle = stateStyle12;
			this.ELBtnSlash.StateStyles = stateStyles3;
			this.ELBtnSlash.TabIndex = 16;
			this.ELBtnSlash.Text = "/";
			textStyle4.Text = "/";
			textStyle4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle4.TextIndent = textIndent4;
			this.ELBtnSlash.TextStyle = textStyle4;
			this.TTip.SetToolTip(this.ELBtnSlash, "Date separator.  The character used does depend on Regional Settings.");
			this.ELBtnSlash.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnDoubleDot
			// 
			this.ELBtnDoubleDot.BackgroundImageStyle = backgroundImageStyle6;
			this.ELBtnDoubleDot.BackgroundStyle = paintStyle6;
			borderStyle5.BorderShape = borderShape5;
			this.ELBtnDoubleDot.BorderStyle = borderStyle5;
			foregroundImageStyle5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnDoubleDot.ForegroundImageStyle = foregroundImageStyle5;
			this.ELBtnDoubleDot.Location = new System.Drawing.Point(344, 224);
			this.ELBtnDoubleDot.Name = "ELBtnDoubleDot";
			this.ELBtnDoubleDot.Size = new System.Drawing.Size(16, 16);
			stateStyles4.DisabledStyle = stateStyle13;
			stateStyles4.FocusStyle = stateStyle14;
			stateStyles4.HoverStyle = stateStyle15;
			stateStyles4.PressedStyle = stateStyle16;
			this.ELBtnDoubleDot.StateStyles = stateStyles4;
			this.ELBtnDoubleDot.TabIndex = 15;
			this.ELBtnDoubleDot.Text = ":";
			textStyle5.Text = ":";
			textStyle5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle5.TextIndent = textIndent5;
			this.ELBtnDoubleDot.TextStyle = textStyle5;
			this.TTip.SetToolTip(this.ELBtnDoubleDot, "Time separator.  The character used does depend on Regional Settings.");
			this.ELBtnDoubleDot.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnComma
			// 
			this.ELBtnComma.BackgroundImageStyle = backgroundImageStyle7;
			this.ELBtnComma.BackgroundStyle = paintStyle7;
			borderStyle6.BorderShape = borderShape6;
			this.ELBtnComma.BorderStyle = borderStyle6;
			foregroundImageStyle6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnComma.ForegroundImageStyle = foregroundImageStyle6;
			this.ELBtnComma.Location = new System.Drawing.Point(328, 224);
			this.ELBtnComma.Name = "ELBtnComma";
			this.ELBtnComma.Size = new System.Drawing.Size(16, 16);
			stateStyles5.DisabledStyle = stateStyle17;
			stateStyles5.FocusStyle = stateStyle18;
			stateStyles5.HoverStyle = stateStyle19;
			stateStyles5.PressedStyle = stateStyle20;
			this.ELBtnComma.StateStyles = stateStyles5;
			this.ELBtnComma.TabIndex = 14;
			this.ELBtnComma.Text = ",";
			textStyle6.Text = ",";
			textStyle6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle6.TextIndent = textIndent6;
			this.ELBtnComma.TextStyle = textStyle6;
			this.TTip.SetToolTip(this.ELBtnComma, "Thousands placeholder.  The character used does depend on Regional Settings.");
			this.ELBtnComma.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnDot
			// 
			this.ELBtnDot.BackgroundImageStyle = backgroundImageStyle8;
			this.ELBtnDot.BackgroundStyle = paintStyle8;
			borderStyle7.BorderShape = borderShape7;
			this.ELBtnDot.BorderStyle = borderStyle7;
			foregroundImageStyle7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnDot.ForegroundImageStyle = foregroundImageStyle7;
			this.ELBtnDot.Location = new System.Drawing.Point(312, 224);
			this.ELBtnDot.Name = "ELBtnDot";
			this.ELBtnDot.Size = new System.Drawing.Size(16, 16);
			stateStyles6.DisabledStyle = stateStyle21;
			stateStyles6.FocusStyle = stateStyle22;
			stateStyles6.HoverStyle = stateStyle23;
			stateStyles6.PressedStyle = stateStyle24;
			this.ELBtnDot.StateStyles = stateStyles6;
			this.ELBtnDot.TabIndex = 13;
			this.ELBtnDot.Text = ".";
			textStyle7.Text = ".";
			textStyle7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle7.TextIndent = textIndent7;
			this.ELBtnDot.TextStyle = textStyle7;
			this.TTip.SetToolTip(this.ELBtnDot, "Decimal placeholder.  The character used does depend on Regional Settings.");
			this.ELBtnDot.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnC
			// 
			this.ELBtnC.BackgroundImageStyle = backgroundImageStyle9;
			this.ELBtnC.BackgroundStyle = paintStyle9;
			borderStyle8.BorderShape = borderShape8;
			this.ELBtnC.BorderStyle = borderStyle8;
			foregroundImageStyle8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnC.ForegroundImageStyle = foregroundImageStyle8;
			this.ELBtnC.Location = new System.Drawing.Point(296, 224);
			this.ELBtnC.Name = "ELBtnC";
			this.ELBtnC.Size = new System.Drawing.Size(16, 16);
			stateStyles7.DisabledStyle = stateStyle25;
			stateStyles7.FocusStyle = stateStyle26;
			stateStyles7.HoverStyle = stateStyle27;
			stateStyles7.PressedStyle = stateStyle28;
			this.ELBtnC.StateStyles = stateStyles7;
			this.ELBtnC.TabIndex = 12;
			this.ELBtnC.Text = "C";
			textStyle8.Text = "C";
			textStyle8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle8.TextIndent = textIndent8;
			this.ELBtnC.TextStyle = textStyle8;
			this.TTip.SetToolTip(this.ELBtnC, "Character, optional.");
			this.ELBtnC.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnAnd
			// 
			this.ELBtnAnd.BackgroundImageStyle = backgroundImageStyle10;
			this.ELBtnAnd.BackgroundStyle = paintStyle10;
			borderStyle9.BorderShape = borderShape9;
			this.ELBtnAnd.BorderStyle = borderStyle9;
			foregroundImageStyle9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnAnd.ForegroundImageStyle = foregroundImageStyle9;
			this.ELBtnAnd.Location = new System.Drawing.Point(280, 224);
			this.ELBtnAnd.Name = "ELBtnAnd";
			this.ELBtnAnd.Size = new System.Drawing.Size(16, 16);
			stateStyles8.DisabledStyle = stateStyle29;
			stateStyles8.FocusStyle = stateStyle30;
			stateStyles8.HoverStyle = stateStyle31;
			stateStyles8.PressedStyle = stateStyle32;
			this.ELBtnAnd.StateStyles = stateStyles8;
			this.ELBtnAnd.TabIndex = 11;
			this.ELBtnAnd.Text = "&";
			textStyle9.Text = "&";
			textStyle9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle9.TextIndent = textIndent9;
			this.ELBtnAnd.TextStyle = textStyle9;
			this.TTip.SetToolTip(this.ELBtnAnd, "Character, required.");
			this.ELBtnAnd.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnLowA
			// 
			this.ELBtnLowA.BackgroundImageStyle = backgroundImageStyle11;
			this.ELBtnLowA.BackgroundStyle = paintStyle11;
			borderStyle10.BorderShape = borderShape10;
			this.ELBtnLowA.BorderStyle = borderStyle10;
			foregroundImageStyle10.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnLowA.ForegroundImageStyle = foregroundImageStyle10;
			this.ELBtnLowA.Location = new System.Drawing.Point(264, 224);
			this.ELBtnLowA.Name = "ELBtnLowA";
			this.ELBtnLowA.Size = new System.Drawing.Size(16, 16);
			stateStyles9.DisabledStyle = stateStyle33;
			stateStyles9.FocusStyle = stateStyle34;
			stateStyles9.HoverStyle = stateStyle35;
			stateStyles9.PressedStyle = stateStyle36;
			this.ELBtnLowA.StateStyles = stateStyles9;
			this.ELBtnLowA.TabIndex = 10;
			this.ELBtnLowA.Text = "a";
			textStyle10.Text = "a";
			textStyle10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle10.TextIndent = textIndent10;
			this.ELBtnLowA.TextStyle = textStyle10;
			this.TTip.SetToolTip(this.ELBtnLowA, "Alphanumeric, optional.");
			this.ELBtnLowA.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnHighA
			// 
			this.ELBtnHighA.BackgroundImageStyle = backgroundImageStyle12;
			this.ELBtnHighA.BackgroundStyle = paintStyle12;
			borderStyle11.BorderShape = borderShape11;
			this.ELBtnHighA.BorderStyle = borderStyle11;
			foregroundImageStyle11.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnHighA.ForegroundImageStyle = foregroundImageStyle11;
			this.ELBtnHighA.Location = new System.Drawing.Point(248, 224);
			this.ELBtnHighA.Name = "ELBtnHighA";
			this.ELBtnHighA.Size = new System.Drawing.Size(16, 16);
			stateStyles10.DisabledStyle = stateStyle37;
			stateStyles10.FocusStyle = stateStyle38;
			stateStyles10.HoverStyle = stateStyle39;
			stateStyles10.PressedStyle = stateStyle40;
			this.ELBtnHighA.StateStyles = stateStyles10;
			this.ELBtnHighA.TabIndex = 9;
			this.ELBtnHighA.Text = "A";
			textStyle11.Text = "A";
			textStyle11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle11.TextIndent = textIndent11;
			this.ELBtnHighA.TextStyle = textStyle11;
			this.TTip.SetToolTip(this.ELBtnHighA, "Alphanumeric, optional.");
			this.ELBtnHighA.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnQuestionMark
			// 
			this.ELBtnQuestionMark.BackgroundImageStyle = backgroundImageStyle13;
			this.ELBtnQuestionMark.BackgroundStyle = paintStyle13;
			borderStyle12.BorderShape = borderShape12;
			this.ELBtnQuestionMark.BorderStyle = borderStyle12;
			foregroundImageStyle12.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnQuestionMark.ForegroundImageStyle = foregroundImageStyle12;
			this.ELBtnQuestionMark.Location = new System.Drawing.Point(232, 224);
			this.ELBtnQuestionMark.Name = "ELBtnQuestionMark";
			this.ELBtnQuestionMark.Size = new System.Drawing.Size(16, 16);
			stateStyles11.DisabledStyle = stateStyle41;
			stateStyles11.FocusStyle = stateStyle42;
			stateStyles11.HoverStyle = stateStyle43;
			stateStyles11.PressedStyle = stateStyle44;
			this.ELBtnQuestionMark.StateStyles = stateStyles11;
			this.ELBtnQuestionMark.TabIndex = 8;
			this.ELBtnQuestionMark.Text = "?";
			textStyle12.Text = "?";
			textStyle12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle12.TextIndent = textIndent12;
			this.ELBtnQuestionMark.TextStyle = textStyle12;
			this.TTip.SetToolTip(this.ELBtnQuestionMark, "Letter, optional.");
			this.ELBtnQuestionMark.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnL
			// 
			this.ELBtnL.BackgroundImageStyle = backgroundImageStyle14;
			this.ELBtnL.BackgroundStyle = paintStyle14;
			borderStyle13.BorderShape = borderShape13;
			this.ELBtnL.BorderStyle = borderStyle13;
			foregroundImageStyle13.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnL.ForegroundImageStyle = foregroundImageStyle13;
			this.ELBtnL.Location = new System.Drawing.Point(216, 224);
			this.ELBtnL.Name = "ELBtnL";
			this.ELBtnL.Size = new System.Drawing.Size(16, 16);
			stateStyles12.DisabledStyle = stateStyle45;
			stateStyles12.FocusStyle = stateStyle46;
			stateStyles12.HoverStyle = stateStyle47;
			stateStyles12.PressedStyle = stateStyle48;
			this.ELBtnL.StateStyles = stateStyles12;
			this.ELBtnL.TabIndex = 7;
			this.ELBtnL.Text = "L";
			textStyle13.Text = "L";
			textStyle13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle13.TextIndent = textIndent13;
			this.ELBtnL.TextStyle = textStyle13;
			this.TTip.SetToolTip(this.ELBtnL, "Letter, required.");
			this.ELBtnL.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtnSharp
			// 
			this.ELBtnSharp.BackgroundImageStyle = backgroundImageStyle15;
			this.ELBtnSharp.BackgroundStyle = paintStyle15;
			borderStyle14.BorderShape = borderShape14;
			this.ELBtnSharp.BorderStyle = borderStyle14;
			foregroundImageStyle14.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtnSharp.ForegroundImageStyle = foregroundImageStyle14;
			this.ELBtnSharp.Location = new System.Drawing.Point(200, 224);
			this.ELBtnSharp.Name = "ELBtnSharp";
			this.ELBtnSharp.Size = new System.Drawing.Size(16, 16);
			stateStyles13.DisabledStyle = stateStyle49;
			stateStyles13.FocusStyle = stateStyle50;
			stateStyles13.HoverStyle = stateStyle51;
			stateStyles13.PressedStyle = stateStyle52;
			this.ELBtnSharp.StateStyles = stateStyles13;
			this.ELBtnSharp.TabIndex = 6;
			this.ELBtnSharp.Text = "#";
			textStyle14.Text = "#";
			textStyle14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle14.TextIndent = textIndent14;
			this.ELBtnSharp.TextStyle = textStyle14;
			this.TTip.SetToolTip(this.ELBtnSharp, "Digit or space, optional.");
			this.ELBtnSharp.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtn9
			// 
			this.ELBtn9.BackgroundImageStyle = backgroundImageStyle16;
			this.ELBtn9.BackgroundStyle = paintStyle16;
			borderStyle15.BorderShape = borderShape15;
			this.ELBtn9.BorderStyle = borderStyle15;
			foregroundImageStyle15.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtn9.ForegroundImageStyle = foregroundImageStyle15;
			this.ELBtn9.Location = new System.Drawing.Point(184, 224);
			this.ELBtn9.Name = "ELBtn9";
			this.ELBtn9.Size = new System.Drawing.Size(16, 16);
			stateStyles14.DisabledStyle = stateStyle53;
			stateStyles14.FocusStyle = stateStyle54;
			stateStyles14.HoverStyle = stateStyle55;
			stateStyles14.PressedStyle = stateStyle56;
			this.ELBtn9.StateStyles = stateStyles14;
			this.ELBtn9.TabIndex = 5;
			this.ELBtn9.Text = "9";
			textStyle15.Text = "9";
			textStyle15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle15.TextIndent = textIndent15;
			this.ELBtn9.TextStyle = textStyle15;
			this.TTip.SetToolTip(this.ELBtn9, "Digit or space, optional.");
			this.ELBtn9.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELBtn0
			// 
			this.ELBtn0.BackgroundImageStyle = backgroundImageStyle17;
			this.ELBtn0.BackgroundStyle = paintStyle17;
			borderStyle16.BorderShape = borderShape16;
			this.ELBtn0.BorderStyle = borderStyle16;
			foregroundImageStyle16.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ELBtn0.ForegroundImageStyle = foregroundImageStyle16;
			this.ELBtn0.Location = new System.Drawing.Point(168, 224);
			this.ELBtn0.Name = "ELBtn0";
			this.ELBtn0.Size = new System.Drawing.Size(16, 16);
			stateStyles15.DisabledStyle = stateStyle57;
			stateStyles15.FocusStyle = stateStyle58;
			stateStyles15.HoverStyle = stateStyle59;
			stateStyles15.PressedStyle = stateStyle60;
			this.ELBtn0.StateStyles = stateStyles15;
			this.ELBtn0.TabIndex = 4;
			this.ELBtn0.Text = "0";
			textStyle16.Text = "0";
			textStyle16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle16.TextIndent = textIndent16;
			this.ELBtn0.TextStyle = textStyle16;
			this.TTip.SetToolTip(this.ELBtn0, "Digit, required.");
			this.ELBtn0.Click += new System.EventHandler(this.ELBtn0_Click);
			// 
			// ELEBPreview
			// 
			this.ELEBPreview.ButtonStyle = entryBoxButtonStyle1;
			captionStyle1.BackgroundImageStyle = backgroundImageStyle18;
			captionStyle1.BackgroundStyle = paintStyle18;
			borderShape17.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape17.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape17.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape17.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderStyle17.BorderShape = borderShape17;
			borderStyle17.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			captionStyle1.BorderStyle = borderStyle17;
			paintStyle19.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle19.SolidColor = System.Drawing.Color.FromArgb(((System.Byte)(253)), ((System.Byte)(240)), ((System.Byte)(191)));
			captionStyle1.FlashStyle = paintStyle19;
			captionStyle1.ForegroundImageStyle = foregroundImageStyle17;
			captionStyle1.SignImageStyle = signImageStyle1;
			captionStateStyles1.DisabledStyle = stateStyle61;
			captionStateStyles1.FocusStyle = stateStyle62;
			captionStateStyles1.HoverStyle = stateStyle63;
			captionStyle1.StateStyles = captionStateStyles1;
			textStyle17.BackColor = System.Drawing.SystemColors.ControlText;
			textStyle17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			textStyle17.ForeColor = System.Drawing.SystemColors.Window;
			textStyle17.Text = "Preview";
			textStyle17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle17.TextIndent = textIndent17;
			textStyle17.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
			captionStyle1.TextStyle = textStyle17;
			this.ELEBPreview.CaptionStyle = captionStyle1;
			borderShape18.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape18.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape18.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape18.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderStyle18.BorderShape = borderShape18;
			borderStyle18.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			editBoxStyle1.BorderStyle = borderStyle18;
			editBoxStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			editBoxStateStyle1.BackColor = System.Drawing.Color.Empty;
			editBoxStateStyles1.DisabledStyle = editBoxStateStyle1;
			editBoxStateStyle2.BackColor = System.Drawing.Color.Empty;
			editBoxStateStyles1.FocusStyle = editBoxStateStyle2;
			editBoxStateStyle3.BackColor = System.Drawing.Color.Empty;
			editBoxStateStyles1.HoverStyle = editBoxStateStyle3;
			editBoxStyle1.StateStyles = editBoxStateStyles1;
			this.ELEBPreview.EditBoxStyle = editBoxStyle1;
			this.ELEBPreview.Location = new System.Drawing.Point(8, 280);
			this.ELEBPreview.Name = "ELEBPreview";
			this.ELEBPreview.SelectionLength = 0;
			this.ELEBPreview.SelectionStart = 0;
			this.ELEBPreview.SelectionText = "";
			this.ELEBPreview.Size = new System.Drawing.Size(320, 25);
			this.ELEBPreview.TabIndex = 3;
			maskValidationStyle1.PromptChar = '_';
			validationStyle1.DateTimeValidationStyle = dateTimeValidationStyle1;
			validationStyle1.MaskValidationStyle = maskValidationStyle1;
			validationStyle1.NumericValidationStyle = numericValidationStyle1;
			validationStyle1.PasswordChar = '\0';
			validationStyle1.StringValidationStyle = stringValidationStyle1;
			validationStyle1.ValidationType = Draterio.Windows.Forms.EntryLib.v1.ValidationTypes.Mask;
			this.ELEBPreview.ValidationStyle = validationStyle1;
			// 
			// ELEBMask
			// 
			this.ELEBMask.ButtonStyle = entryBoxButtonStyle2;
			captionStyle2.BackgroundImageStyle = backgroundImageStyle19;
			captionStyle2.BackgroundStyle = paintStyle20;
			borderShape19.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape19.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape19.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape19.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderStyle19.BorderShape = borderShape19;
			borderStyle19.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			captionStyle2.BorderStyle = borderStyle19;
			captionStyle2.CaptionAlignment = Draterio.Windows.Forms.EntryLib.v1.Common.SideAlignment.Top;
			captionStyle2.CaptionSize = 30;
			paintStyle21.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle21.SolidColor = System.Drawing.Color.FromArgb(((System.Byte)(253)), ((System.Byte)(240)), ((System.Byte)(191)));
			captionStyle2.FlashStyle = paintStyle21;
			captionStyle2.ForegroundImageStyle = foregroundImageStyle18;
			captionStyle2.SignImageStyle = signImageStyle2;
			captionStateStyles2.DisabledStyle = stateStyle64;
			captionStateStyles2.FocusStyle = stateStyle65;
			captionStateStyles2.HoverStyle = stateStyle66;
			captionStyle2.StateStyles = captionStateStyles2;
			textStyle18.BackColor = System.Drawing.SystemColors.ControlText;
			textStyle18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			textStyle18.ForeColor = System.Drawing.SystemColors.Window;
			textStyle18.Text = "Mask";
			textStyle18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle18.TextIndent = textIndent18;
			textStyle18.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
			captionStyle2.TextStyle = textStyle18;
			this.ELEBMask.CaptionStyle = captionStyle2;
			borderShape20.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape20.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape20.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderShape20.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Round;
			borderStyle20.BorderShape = borderShape20;
			borderStyle20.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			editBoxStyle2.BorderStyle = borderStyle20;
			editBoxStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			editBoxStateStyle4.BackColor = System.Drawing.Color.Empty;
			editBoxStateStyles2.DisabledStyle = editBoxStateStyle4;
			editBoxStateStyle5.BackColor = System.Drawing.Color.Empty;
			editBoxStateStyles2.FocusStyle = editBoxStateStyle5;
			editBoxStateStyle6.BackColor = System.Drawing.Color.Empty;
			editBoxStateStyles2.HoverStyle = editBoxStateStyle6;
			editBoxStyle2.StateStyles = editBoxStateStyles2;
			this.ELEBMask.EditBoxStyle = editBoxStyle2;
			this.ELEBMask.Location = new System.Drawing.Point(8, 216);
			this.ELEBMask.Name = "ELEBMask";
			this.ELEBMask.SelectionLength = 0;
			this.ELEBMask.SelectionStart = 0;
			this.ELEBMask.SelectionText = "";
			this.ELEBMask.Size = new System.Drawing.Size(392, 55);
			this.ELEBMask.TabIndex = 2;
			maskValidationStyle2.PromptChar = '_';
			validationStyle2.DateTimeValidationStyle = dateTimeValidationStyle2;
			validationStyle2.MaskValidationStyle = maskValidationStyle2;
			validationStyle2.NumericValidationStyle = numericValidationStyle2;
			validationStyle2.PasswordChar = '\0';
			validationStyle2.StringValidationStyle = stringValidationStyle2;
			this.ELEBMask.ValidationStyle = validationStyle2;
			this.ELEBMask.TextChanged += new System.EventHandler(this.ELEBMask_TextChanged);
			// 
			// ELLblInfo
			// 
			this.ELLblInfo.BackgroundImageStyle = backgroundImageStyle20;
			paintStyle22.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent;
			this.ELLblInfo.BackgroundStyle = paintStyle22;
			borderStyle21.BorderShape = borderShape21;
			borderStyle21.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			this.ELLblInfo.BorderStyle = borderStyle21;
			this.ELLblInfo.ForegroundImageStyle = foregroundImageStyle19;
			this.ELLblInfo.Location = new System.Drawing.Point(8, 0);
			this.ELLblInfo.Name = "ELLblInfo";
			this.ELLblInfo.Size = new System.Drawing.Size(392, 48);
			this.ELLblInfo.TabIndex = 1;
			textStyle19.BackColor = System.Drawing.SystemColors.ControlText;
			textStyle19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(162)));
			textStyle19.ForeColor = System.Drawing.SystemColors.Window;
			textStyle19.Text = "Please select a predefined mask from the list below or enter your own custom mask" +
				" to \'Mask\' entrybox either by keyboard or with helper buttons.";
			textStyle19.TextIndent = textIndent19;
			textStyle19.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
			this.ELLblInfo.TextStyle = textStyle19;
			// 
			// ELCBottom
			// 
			this.ELCBottom.BackgroundImageStyle = backgroundImageStyle21;
			paintStyle23.GradientAngle = 45F;
			this.ELCBottom.BackgroundStyle = paintStyle23;
			borderStyle22.BorderShape = borderShape22;
			borderStyle22.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
			this.ELCBottom.BorderStyle = borderStyle22;
			this.ELCBottom.Controls.Add(this.ELBtnCancel);
			this.ELCBottom.Controls.Add(this.ELBtnOk);
			this.ELCBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ELCBottom.Location = new System.Drawing.Point(0, 350);
			this.ELCBottom.Name = "ELCBottom";
			this.ELCBottom.Office2003Scheme = Draterio.Windows.Forms.EntryLib.v1.Common.Office2003Schemes.ClientArea;
			this.ELCBottom.Size = new System.Drawing.Size(408, 40);
			this.ELCBottom.TabIndex = 5;
			// 
			// ELBtnCancel
			// 
			this.ELBtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ELBtnCancel.BackgroundImageStyle = backgroundImageStyle22;
			this.ELBtnCancel.BackgroundStyle = paintStyle24;
			borderStyle23.BorderShape = borderShape23;
			this.ELBtnCancel.BorderStyle = borderStyle23;
			this.ELBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ELBtnCancel.ForegroundImageStyle = foregroundImageStyle20;
			this.ELBtnCancel.Location = new System.Drawing.Point(328, 8);
			this.ELBtnCancel.Name = "ELBtnCancel";
			this.ELBtnCancel.Size = new System.Drawing.Size(72, 24);
			stateStyles16.DisabledStyle = stateStyle67;
			stateStyles16.FocusStyle = stateStyle68;
			stateStyles16.HoverStyle = stateStyle69;
			stateStyles16.PressedStyle = stateStyle70;
			this.ELBtnCancel.StateStyles = stateStyles16;
			this.ELBtnCancel.TabIndex = 1;
			this.ELBtnCancel.Text = "Cancel";
			textStyle20.Text = "Cancel";
			textStyle20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle20.TextIndent = textIndent20;
			this.ELBtnCancel.TextStyle = textStyle20;
			this.ELBtnCancel.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ButtonVisualStyles.System;
			// 
			// ELBtnOk
			// 
			this.ELBtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ELBtnOk.BackgroundImageStyle = backgroundImageStyle23;
			this.ELBtnOk.BackgroundStyle = paintStyle25;
			borderStyle24.BorderShape = borderShape24;
			this.ELBtnOk.BorderStyle = borderStyle24;
			this.ELBtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ELBtnOk.ForegroundImageStyle = foregroundImageStyle21;
			this.ELBtnOk.Location = new System.Drawing.Point(248, 8);
			this.ELBtnOk.Name = "ELBtnOk";
			this.ELBtnOk.Size = new System.Drawing.Size(72, 24);
			stateStyles17.DisabledStyle = stateStyle71;
			stateStyles17.FocusStyle = stateStyle72;
			stateStyles17.HoverStyle = stateStyle73;
			stateStyles17.PressedStyle = stateStyle74;
			this.ELBtnOk.StateStyles = stateStyles17;
			this.ELBtnOk.TabIndex = 0;
			this.ELBtnOk.Text = "Ok";
			textStyle21.Text = "Ok";
			textStyle21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle21.TextIndent = textIndent21;
			this.ELBtnOk.TextStyle = textStyle21;
			this.ELBtnOk.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ButtonVisualStyles.System;
			// 
			// FrmMaskEditor
			// 
			this.AcceptButton = this.ELBtnOk;
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.ELBtnCancel;
			this.ClientSize = new System.Drawing.Size(408, 390);
			this.Controls.Add(this.ELCBottom);
			this.Controls.Add(this.ELPnlCenter);
			this.Controls.Add(this.ELLblMaskEditor);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmMaskEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Mask Editor";
			((System.ComponentModel.ISupportInitialize)(this.ELLblMaskEditor)).EndInit();
			this.ELPnlCenter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELBtnValidateMask)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnBackSlash)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnSlash)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnDoubleDot)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnComma)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnDot)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnC)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnAnd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnLowA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnHighA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnQuestionMark)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnSharp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtn9)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtn0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELEBPreview)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELEBMask)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELLblInfo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).EndInit();
			this.ELCBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion Form Designer Generated Code

		private void LstMask_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// This event also fires when the selection is cleared; with nothing selected the mask
			// text is left as it is.
			if (LstMask.SelectedItems.Count > 0)
			{
				// Tag holds the mask itself, while the second column only shows sample data, e.g.
				// mask "00/00/0000" for "12/11/2005".
				ELEBMask.Text = LstMask.SelectedItems[0].Tag.ToString();
			}
		}

		private void ELEBMask_TextChanged(object sender, System.EventArgs e)
		{
			// Runs for typed text, list picks and helper buttons alike, since each of them sets
			// ELEBMask.Text.
			ELEBPreview.ValidationStyle.MaskValidationStyle.Mask = ELEBMask.Text;
		}

		/// <summary>
		/// Shared by every helper button; the button's Text is the mask character inserted at the
		/// caret. Any selected text is kept, not replaced.
		/// </summary>
		private void ELBtn0_Click(object sender, System.EventArgs e)
		{
			// Captured first because the new caret position is computed from it after Text is
			// replaced.
			int selectionStart = ELEBMask.SelectionStart;
			// Example: text "00" with the caret at 2 and the "/" button gives "00/", and the caret
			// then moves to 3.
			ELEBMask.Text = ELEBMask.Text.Insert(selectionStart, ((ELButton) sender).Text);
			// Clicking a button takes focus away; this returns it so typing continues in the Mask
			// box.
			ELEBMask.Focus();
			// Each button text is one character, so +1 puts the caret just after it.
			ELEBMask.SelectionStart = selectionStart + 1;
			// Clears any selection so the next insert lands exactly at the caret.
			ELEBMask.SelectionLength = 0;
		}

		private void ELBtnValidateMask_Click(object sender, System.EventArgs e)
		{
			// Checks the preview's entry against the mask most recently copied in from the Mask
			// box.
			if (ELEBPreview.IsEntryValid())
			{
				MessageBox.Show(this, "Entry is valid!", "Mask Entry", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				// Returns early so the warning box below is not also shown.
				return;
			}
			MessageBox.Show(this, "Entry is invalid!", "Mask Entry", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		#endregion
	}
}
