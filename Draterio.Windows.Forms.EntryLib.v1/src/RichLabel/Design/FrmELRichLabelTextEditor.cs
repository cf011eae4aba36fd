/*
 * Runs a modal editor for rich-label markup in a RichTextBox and colors tags, attributes and
 * values as the user types. The constructor builds a keyword list and sorts it. Each line is split
 * into tokens by a regex, each token is looked up in that list by binary search, and a rule based
 * on the nearby tokens decides whether it gets colored. A NativeWindow attached to the editor
 * turns redrawing off during a recolor and gives the start index of a line. OK checks the markup
 * by parsing it with RichElement, and Closing asks about unsaved edits. The PInProcess flag and
 * the editor's Modified flag link these steps.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Text.RegularExpressions;
using System.Text;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design
{
	/// <summary>
	/// The editor content is both the input and the result, and the Text property exposes it. OK
	/// and Cancel set DialogResult and hide the form.
	/// </summary>
	internal class FrmELRichLabelTextEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox rtfEditor;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set only while ColorizeAll runs, so that rtfEditor_TextChanged returns at once and does
		/// not recolor the caret line during a full pass.
		/// </summary>
		private bool PInProcess = false;
		#region ELControl_Declare
		private ELRichPanel ELRPBackground;
		public ELContainer ELCBottom;
		public ELButton ELBtnCancel;
		public ELButton ELBtnOk;
		#endregion

		public FrmELRichLabelTextEditor(string text)
		{
			InitializeComponent();
			
			base.Text="RichLabel Editor";

			// Keyword lowercases every entry and Word lowercases every token, so matching ignores
			// case.
			PKeywords = new ArrayList();
			#region Custom element keywords


			PKeywords.Add(new Keyword("<", Color.Blue, KeywordTypes.Tag));
			PKeywords.Add(new Keyword(">", Color.Blue, KeywordTypes.Tag));

			PKeywords.Add(new Keyword("table", Color.Brown, KeywordTypes.Tag));
			PKeywords.Add(new Keyword("col", Color.Brown, KeywordTypes.Tag));
			PKeywords.Add(new Keyword("row", Color.Brown, KeywordTypes.Tag));
			PKeywords.Add(new Keyword("a", Color.Brown, KeywordTypes.Tag));
			PKeywords.Add(new Keyword("b", Color.Brown, KeywordTypes.Tag));
			PKeywords.Add(new Keyword("u", Color.Brown, KeywordTypes.Tag));
			PKeywords.Add(new Keyword("i", Color.Brown, KeywordTypes.Tag));
			PKeywords.Add(new Keyword("span", Color.Brown, KeywordTypes.Tag));
			PKeywords.Add(new Keyword("br", Color.Brown, KeywordTypes.Tag));
			PKeywords.Add(new Keyword("font", Color.Brown, KeywordTypes.Tag));

			PKeywords.Add(new Keyword("width", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("horizontalalignment", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("verticalalignment", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("fontname", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("width", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("filename", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("backcolor", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("forecolor", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("smallimageindex", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("largeimageindex", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("resource", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("style", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("fontsize", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("bold", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("italic", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("underline", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("href", Color.Red, KeywordTypes.Attribute));
			PKeywords.Add(new Keyword("tooltiphint", Color.Red, KeywordTypes.Attribute));

			PKeywords.Add(new Keyword("center", Color.Blue, KeywordTypes.Value));
			PKeywords.Add(new Keyword("far", Color.Blue, KeywordTypes.Value));
			PKeywords.Add(new Keyword("near", Color.Blue, KeywordTypes.Value));

			PKeywords.Add(new Keyword("\"", Color.Blue, KeywordTypes.Value));
			PKeywords.Add(new Keyword("'", Color.Blue, KeywordTypes.Value));
			#endregion
			// BinarySearch in ColorizeLine needs this order, and it must use the same string
			// comparison. Any keyword added later must be followed by another sort.
			PKeywords.Sort(new KeywordComparer(false));

			// Created after InitializeComponent, so TextChanged events raised while the designer
			// code runs find PRichEdit null and skip coloring.
			PRichEdit = new RichEditSubclasser(this.rtfEditor);
			// This assignment raises TextChanged, which recolors the caret line. ColorizeAll then
			// colors every line and clears Modified, so the loaded text does not count as an edit.
			this.rtfEditor.Text = text;
			ColorizeAll();
			this.Closing += new CancelEventHandler(FrmELRichLabelTextEditor_Closing);
		}

		/// <summary>
		/// Hides Form.Text. Inside this class this.Text reads and writes the editor content, which
		/// is why the caption is set through base.Text. The designer's this.Text assignment fills
		/// the editor before the constructor overwrites it.
		/// </summary>
		public string Text
		{
			get{return this.rtfEditor.Text;}
			set{this.rtfEditor.Text = value;}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region ELControl_Designer

		/// <summary>
		/// The editor sits inside a panel whose header raises HeaderButtonClick, and a bottom bar
		/// holds Ok and Cancel, which carry DialogResult values. Both the editor's TextChanged and
		/// the form's TextChanged go to rtfEditor_TextChanged.
		/// </summary>
		private void InitializeComponent()
		{
      ContainerStyle ELRPBackground_ContainerStyle = new ContainerStyle();
      BackgroundImageStyle ELRPBackground_ContainerStyle_BackgroundImageStyle = new BackgroundImageStyle();
      PaintStyle ELRPBackground_ContainerStyle_BackgroundStyle = new PaintStyle();
      Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle ELRPBackground_ContainerStyle_BorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
      BorderShape ELRPBackground_ContainerStyle_BorderStyle_BorderShape = new BorderShape();
      HeaderStyle ELRPBackground_FooterStyle = new HeaderStyle();
      BackgroundImageStyle ELRPBackground_FooterStyle_BackgroundImageStyle = new BackgroundImageStyle();
      PaintStyle ELRPBackground_FooterStyle_BackgroundStyle = new PaintStyle();
      HeaderButtonStyle ELRPBackground_FooterStyle_ButtonStyle = new HeaderButtonStyle();
      PaintStyle ELRPBackground_FooterStyle_FlashStyle = new PaintStyle();
      ForegroundImageStyle ELRPBackground_FooterStyle_ForegroundImageStyle = new ForegroundImageStyle();
      TextStyle ELRPBackground_FooterStyle_TextStyle = new TextStyle();
      TextIndent ELRPBackground_FooterStyle_TextStyle_TextIndent = new TextIndent();
      HeaderStyle ELRPBackground_HeaderStyle = new HeaderStyle();
      BackgroundImageStyle ELRPBackground_HeaderStyle_BackgroundImageStyle = new BackgroundImageStyle();
      PaintStyle ELRPBackground_HeaderStyle_BackgroundStyle = new PaintStyle();
      HeaderButtonStyle ELRPBackground_HeaderStyle_ButtonStyle = new HeaderButtonStyle();
      PaintStyle ELRPBackground_HeaderStyle_FlashStyle = new PaintStyle();
      ForegroundImageStyle ELRPBackground_HeaderStyle_ForegroundImageStyle = new ForegroundImageStyle();
      TextStyle ELRPBackground_HeaderStyle_TextStyle = new TextStyle();
      TextIndent ELRPBackground_HeaderStyle_TextStyle_TextIndent = new TextIndent();
      BackgroundImageStyle ELCBottom_BackgroundImageStyle = new BackgroundImageStyle();
      PaintStyle ELCBottom_BackgroundStyle = new PaintStyle();
      Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle ELCBottom_BorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
      BorderShape ELCBottom_BorderStyle_BorderShape = new BorderShape();
      BackgroundImageStyle ELBtnCancel_BackgroundImageStyle = new BackgroundImageStyle();
      PaintStyle ELBtnCancel_BackgroundStyle = new PaintStyle();
      Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle ELBtnCancel_BorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
      BorderShape ELBtnCancel_BorderStyle_BorderShape = new BorderShape();
      ForegroundImageStyle ELBtnCancel_ForegroundImageStyle = new ForegroundImageStyle();
      StateStyles ELBtnCancel_StateStyles = new StateStyles();
      StateStyle ELBtnCancel_StateStyles_DisabledStyle = new StateStyle();
      StateStyle ELBtnCancel_StateStyles_FocusStyle = new StateStyle();
      StateStyle ELBtnCancel_StateStyles_HoverStyle = new StateStyle();
      StateStyle ELBtnCancel_StateStyles_PressedStyle = new StateStyle();
      TextStyle ELBtnCancel_TextStyle = new TextStyle();
      TextIndent ELBtnCancel_TextStyle_TextIndent = new TextIndent();
      BackgroundImageStyle ELBtnOk_BackgroundImageStyle = new BackgroundImageStyle();
      PaintStyle ELBtnOk_BackgroundStyle = new PaintStyle();
      Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle ELBtnOk_BorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
      BorderShape ELBtnOk_BorderStyle_BorderShape = new BorderShape();
      ForegroundImageStyle ELBtnOk_ForegroundImageStyle = new ForegroundImageStyle();
      StateStyles ELBtnOk_StateStyles = new StateStyles();
      StateStyle ELBtnOk_StateStyles_DisabledStyle = new StateStyle();
      StateStyle ELBtnOk_StateStyles_FocusStyle = new StateStyle();
      StateStyle ELBtnOk_StateStyles_HoverStyle = new StateStyle();
      StateStyle ELBtnOk_StateStyles_PressedStyle = new StateStyle();
      TextStyle ELBtnOk_TextStyle = new TextStyle();
      TextIndent ELBtnOk_TextStyle_TextIndent = new TextIndent();
      this.rtfEditor = new System.Windows.Forms.RichTextBox();
      this.ELRPBackground = new ELRichPanel();
      this.ELCBottom = new ELContainer();
      this.ELBtnCancel = new ELButton();
      this.ELBtnOk = new ELButton();
      ((System.ComponentModel.ISupportInitialize)(this.ELRPBackground)).BeginInit();
      this.ELRPBackground.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).BeginInit();
      this.ELCBottom.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).BeginInit();
      this.SuspendLayout();
      // 
      // rtfEditor
      // 
      this.rtfEditor.AcceptsTab = true;
      this.rtfEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
        | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.rtfEditor.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.rtfEditor.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.rtfEditor.Location = new System.Drawing.Point(1, 32);
      this.rtfEditor.Name = "rtfEditor";
      this.rtfEditor.Size = new System.Drawing.Size(486, 277);
      this.rtfEditor.TabIndex = 0;
      this.rtfEditor.Text = "";
      this.rtfEditor.WordWrap = false;
      this.rtfEditor.TextChanged += new System.EventHandler(this.rtfEditor_TextChanged);
      // 
      // ELRPBackground
      // 
      this.ELRPBackground.BackColor = System.Drawing.Color.Transparent;
      ELRPBackground_ContainerStyle.BackgroundImageStyle = ELRPBackground_ContainerStyle_BackgroundImageStyle;
      ELRPBackground_ContainerStyle_BackgroundStyle.GradientAngle = 45F;
      ELRPBackground_ContainerStyle.BackgroundStyle = ELRPBackground_ContainerStyle_BackgroundStyle;
      ELRPBackground_ContainerStyle_BorderStyle.BorderShape = ELRPBackground_ContainerStyle_BorderStyle_BorderShape;
      ELRPBackground_ContainerStyle.BorderStyle = ELRPBackground_ContainerStyle_BorderStyle;
      this.ELRPBackground.ContainerStyle = ELRPBackground_ContainerStyle;
      this.ELRPBackground.Controls.Add(this.rtfEditor);
      this.ELRPBackground.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ELRPBackground.Expanded = true;
      ELRPBackground_FooterStyle.BackgroundImageStyle = ELRPBackground_FooterStyle_BackgroundImageStyle;
      ELRPBackground_FooterStyle_BackgroundStyle.GradientAngle = 0F;
      ELRPBackground_FooterStyle.BackgroundStyle = ELRPBackground_FooterStyle_BackgroundStyle;
      ELRPBackground_FooterStyle.ButtonStyle = ELRPBackground_FooterStyle_ButtonStyle;
      ELRPBackground_FooterStyle_FlashStyle.GradientAngle = 0F;
      ELRPBackground_FooterStyle_FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
      ELRPBackground_FooterStyle_FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((byte)(253)), ((byte)(240)), ((byte)(191)));
      ELRPBackground_FooterStyle.FlashStyle = ELRPBackground_FooterStyle_FlashStyle;
      ELRPBackground_FooterStyle.ForegroundImageStyle = ELRPBackground_FooterStyle_ForegroundImageStyle;
      ELRPBackground_FooterStyle_TextStyle.TextIndent = ELRPBackground_FooterStyle_TextStyle_TextIndent;
      ELRPBackground_FooterStyle.TextStyle = ELRPBackground_FooterStyle_TextStyle;
      this.ELRPBackground.FooterStyle = ELRPBackground_FooterStyle;
      ELRPBackground_HeaderStyle.BackgroundImageStyle = ELRPBackground_HeaderStyle_BackgroundImageStyle;
      ELRPBackground_HeaderStyle.BackgroundStyle = ELRPBackground_HeaderStyle_BackgroundStyle;
      ELRPBackground_HeaderStyle.ButtonStyle = ELRPBackground_HeaderStyle_ButtonStyle;
      ELRPBackground_HeaderStyle_FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
      ELRPBackground_HeaderStyle_FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((byte)(253)), ((byte)(240)), ((byte)(191)));
      ELRPBackground_HeaderStyle.FlashStyle = ELRPBackground_HeaderStyle_FlashStyle;
      ELRPBackground_HeaderStyle.ForegroundImageStyle = ELRPBackground_HeaderStyle_ForegroundImageStyle;
      ELRPBackground_HeaderStyle.Height = 32;
      ELRPBackground_HeaderStyle_TextStyle.BackColor = System.Drawing.SystemColors.ControlText;
      ELRPBackground_HeaderStyle_TextStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
      ELRPBackground_HeaderStyle_TextStyle.ForeColor = System.Drawing.SystemColors.Window;
      ELRPBackground_HeaderStyle_TextStyle.Text = "RichLabel Editor";
      ELRPBackground_HeaderStyle_TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      ELRPBackground_HeaderStyle_TextStyle.TextIndent = ELRPBackground_HeaderStyle_TextStyle_TextIndent;
      ELRPBackground_HeaderStyle_TextStyle.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.BlockShadow;
      ELRPBackground_HeaderStyle.TextStyle = ELRPBackground_HeaderStyle_TextStyle;
      this.ELRPBackground.HeaderStyle = ELRPBackground_HeaderStyle;
      this.ELRPBackground.Location = new System.Drawing.Point(0, 0);
      this.ELRPBackground.Name = "ELRPBackground";
      this.ELRPBackground.Size = new System.Drawing.Size(488, 310);
      this.ELRPBackground.TabIndex = 5;
      this.ELRPBackground.HeaderButtonClick += new Draterio.Windows.Forms.EntryLib.v1.ELPanelControlBase.ELHeaderButtonClickEventHandler(this.ELRPBackground_HeaderButtonClick);
      // 
      // ELCBottom
      // 
      this.ELCBottom.BackgroundImageStyle = ELCBottom_BackgroundImageStyle;
      ELCBottom_BackgroundStyle.GradientAngle = 45F;
      this.ELCBottom.BackgroundStyle = ELCBottom_BackgroundStyle;
      ELCBottom_BorderStyle.BorderShape = ELCBottom_BorderStyle_BorderShape;
      ELCBottom_BorderStyle.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.None;
      this.ELCBottom.BorderStyle = ELCBottom_BorderStyle;
      this.ELCBottom.Controls.Add(this.ELBtnCancel);
      this.ELCBottom.Controls.Add(this.ELBtnOk);
      this.ELCBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.ELCBottom.Location = new System.Drawing.Point(0, 310);
      this.ELCBottom.Name = "ELCBottom";
      this.ELCBottom.Office2003Scheme = Office2003Schemes.ClientArea;
      this.ELCBottom.Size = new System.Drawing.Size(488, 40);
      this.ELCBottom.TabIndex = 6;
      // 
      // ELBtnCancel
      // 
      this.ELBtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.ELBtnCancel.BackgroundImageStyle = ELBtnCancel_BackgroundImageStyle;
      this.ELBtnCancel.BackgroundStyle = ELBtnCancel_BackgroundStyle;
      ELBtnCancel_BorderStyle.BorderShape = ELBtnCancel_BorderStyle_BorderShape;
      this.ELBtnCancel.BorderStyle = ELBtnCancel_BorderStyle;
      this.ELBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      ELBtnCancel_ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.ELBtnCancel.ForegroundImageStyle = ELBtnCancel_ForegroundImageStyle;
      this.ELBtnCancel.Location = new System.Drawing.Point(408, 8);
      this.ELBtnCancel.Name = "ELBtnCancel";
      this.ELBtnCancel.Size = new System.Drawing.Size(72, 24);
      ELBtnCancel_StateStyles.DisabledStyle = ELBtnCancel_StateStyles_DisabledStyle;
      ELBtnCancel_StateStyles.FocusStyle = ELBtnCancel_StateStyles_FocusStyle;
      ELBtnCancel_StateStyles.HoverStyle = ELBtnCancel_StateStyles_HoverStyle;
      ELBtnCancel_StateStyles.PressedStyle = ELBtnCancel_StateStyles_PressedStyle;
      this.ELBtnCancel.StateStyles = ELBtnCancel_StateStyles;
      this.ELBtnCancel.TabIndex = 1;
      ELBtnCancel_TextStyle.Text = "Cancel";
      ELBtnCancel_TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      ELBtnCancel_TextStyle.TextIndent = ELBtnCancel_TextStyle_TextIndent;
      this.ELBtnCancel.TextStyle = ELBtnCancel_TextStyle;
      this.ELBtnCancel.VisualStyle = ButtonVisualStyles.System;
      this.ELBtnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // ELBtnOk
      // 
      this.ELBtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.ELBtnOk.BackgroundImageStyle = ELBtnOk_BackgroundImageStyle;
      this.ELBtnOk.BackgroundStyle = ELBtnOk_BackgroundStyle;
      ELBtnOk_BorderStyle.BorderShape = ELBtnOk_BorderStyle_BorderShape;
      this.ELBtnOk.BorderStyle = ELBtnOk_BorderStyle;
      this.ELBtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      ELBtnOk_ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.ELBtnOk.ForegroundImageStyle = ELBtnOk_ForegroundImageStyle;
      this.ELBtnOk.Location = new System.Drawing.Point(328, 8);
      this.ELBtnOk.Name = "ELBtnOk";
      this.ELBtnOk.Size = new System.Drawing.Size(72, 24);
      ELBtnOk_StateStyles.DisabledStyle = ELBtnOk_StateStyles_DisabledStyle;
      ELBtnOk_StateStyles.FocusStyle = ELBtnOk_StateStyles_FocusStyle;
      ELBtnOk_StateStyles.HoverStyle = ELBtnOk_StateStyles_HoverStyle;
      ELBtnOk_StateStyles.PressedStyle = ELBtnOk_StateStyles_PressedStyle;
      this.ELBtnOk.StateStyles = ELBtnOk_StateStyles;
      this.ELBtnOk.TabIndex = 0;
      ELBtnOk_TextStyle.Text = "Ok";
      ELBtnOk_TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      ELBtnOk_TextStyle.TextIndent = ELBtnOk_TextStyle_TextIndent;
      this.ELBtnOk.TextStyle = ELBtnOk_TextStyle;
      this.ELBtnOk.VisualStyle = ButtonVisualStyles.System;
      this.ELBtnOk.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // FrmELRichLabelTextEditor
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(488, 350);
      this.Controls.Add(this.ELRPBackground);
      this.Controls.Add(this.ELCBottom);
      this.KeyPreview = true;
      this.Name = "FrmELRichLabelTextEditor";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "RichLabel Editor";
      this.TextChanged += new System.EventHandler(this.rtfEditor_TextChanged);
      ((System.ComponentModel.ISupportInitialize)(this.ELRPBackground)).EndInit();
      this.ELRPBackground.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ELCBottom)).EndInit();
      this.ELCBottom.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ELBtnCancel)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ELBtnOk)).EndInit();
      this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Escape acts like Cancel only outside preview mode. Returning true consumes the key, so
		/// base processing never sees it.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if(!PInPreview && keyData == Keys.Escape)
			{
				btnCancel_Click(null, null);
				return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}

		#region Coloring		
		private class Keyword
		{
			private string PText;
			private Color PColor;
			private KeywordTypes PKeywordType;
			public Keyword(string text, Color color, KeywordTypes keywordType)
			{
				// The text is stored lowercased. A null text throws here, while the Text setter
				// ignores null.
				PText=text.ToLower();
				PColor=color;
				PKeywordType=keywordType;
			}
			
			public string Text
			{
				get{return PText;}
				set
				{
					if(value!=null)
						PText=value.ToLower();
				}
			}

			public Color Color
			{
				get{return PColor;}
				set{PColor=value;}
			}

			public KeywordTypes KeywordType
			{
				get{return PKeywordType;}
				set{PKeywordType=value;}
			}
		}

		/// <summary>
		/// A token cut from one line, with its character offset inside that line.
		/// </summary>
		private class Word
		{
			private int PPos;
			private string PText=string.Empty;
			public Word()
			{
				
			}
			public string Text
			{
				get{return PText;}
				set{PText=value.ToLower();}
			}

			public int Position
			{
				get{return PPos;}
				set{PPos=value;}
			}
		}

		private class KeywordComparer:IComparer
		{
			private	bool PSearching;

			public KeywordComparer(bool forSearching)
			{
				PSearching=forSearching;
			}

			#region IComparer Members

			/// <summary>
			/// BinarySearch passes the list element as x and the searched Word as y. In search
			/// mode, a mismatch of types is reported as equal. In sort mode, both arguments are
			/// cast to Keyword.
			/// </summary>
			public int Compare(object x, object y)
			{
				Keyword swc;
				Word sww;
				
				if(PSearching)
				{
					swc = x as Keyword;
					sww = y as Word;

					if(sww!=null && swc!=null)
						return swc.Text.CompareTo(sww.Text.ToLower());

					return 0;
				}
				else
				{
					Keyword swx = x as Keyword ;
					Keyword swy = y as Keyword ;

					return swx.Text.CompareTo(swy.Text);
				}
			}

			#endregion
		}
		

		/// <summary>
		/// Locks painting, recolors every line, moves the caret to the start and clears Modified.
		/// Callers that must keep Modified save it first.
		/// </summary>
		public void ColorizeAll()
		{
			if(PRichEdit==null)
				return;
			
			// Prevents the SelectionColor changes below from starting per-line recoloring in
			// rtfEditor_TextChanged.
			PInProcess = true;
			this.Cursor = Cursors.WaitCursor;
			PRichEdit.LockPaint = true;
			
			for(int i=0;i<this.rtfEditor.Lines.Length;i++)
			{
				ColorizeLine(this.rtfEditor.Lines[i],i);
			}
			
			this.rtfEditor.SelectionStart = 0;
			this.rtfEditor.SelectionLength = 0;

			PRichEdit.LockPaint = false;
			
			this.rtfEditor.Modified = false;
			PInProcess = false;
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// lineIndex -1 means the line holding the caret, as EM_LINEINDEX defines it. For example,
		/// `&lt;font fontname="Arial"&gt;` gives the tokens &lt;, font, fontname, =, ", arial, "
		/// and &gt; at offsets 0, 1, 6, 14, 15, 16, 21 and 22.
		/// </summary>
		private void ColorizeLine(string text, int lineIndex)
		{
			if(text==null || text.Length==0)
				return;

			ArrayList arrWords = new ArrayList();

			//Split the text we got
			Regex r=new Regex("\\w+|[^A-Za-z0-9_ \\f\\t\\v]",RegexOptions.Compiled|RegexOptions.IgnoreCase);

			// Each match is either a run of word characters or one punctuation character. Spaces,
			// tabs, form feeds and vertical tabs are skipped, so offsets stay exact.
			for(Match m=r.Match(text);m.Success;m=m.NextMatch())
			{
				Word sww=new Word();
				sww.Text=m.Value;
				sww.Position=m.Index;
				arrWords.Add(sww);
			}			

			if(arrWords.Count==0)
				return;

			// Converts the line number into the editor's absolute character index, which is added
			// to each token's offset.
			int pos=PRichEdit.GetLineStartIndex(lineIndex);

			this.rtfEditor.SelectionStart=pos;
			this.rtfEditor.SelectionLength=text.Length;
			// Resets the whole line to the default color first, so a token that no longer
			// qualifies loses any old color.
			this.rtfEditor.SelectionColor = RichTextBox.DefaultForeColor;	

			KeywordComparer swkc =new KeywordComparer(true);

			for(int i=0;i<arrWords.Count;i++)
			{
				Word sww=(Word) arrWords[i];

				//Do a binary search for the word
				int findPos=PKeywords.BinarySearch(sww,swkc);
					
				// A negative result means the token is not a keyword. Duplicate entries share the
				// same type and color, so either match behaves the same.
				if(findPos >-1)		// Word is a keyword
				{
					bool valid=false;
					// At index 0 only "<" qualifies. After that, a Value needs a quote just before
					// it, and an Attribute needs a "<" earlier with no ">" in between. Any keyword
					// also qualifies right after "<" or "</", and ">" always qualifies.
					if(i>0)
					{
						if(((Keyword)PKeywords[findPos]).KeywordType == KeywordTypes.Value)
						{
							if(((Word)arrWords[i-1]).Text=="'" || ((Word)arrWords[i-1]).Text=="\"")
								valid=true;
						}
						else if(((Keyword)PKeywords[findPos]).KeywordType == KeywordTypes.Attribute)
						{
							// Scans back to the start of this line only. An attribute on a line
							// after its "<" therefore stays uncolored.
							for(int z=i;z>=0;z--)
							{
								// Encountered ">" break
								if(((Word)arrWords[z]).Text==">")
									break;
								// Encountered "<" attribute keyword valid
								else if(((Word)arrWords[z]).Text=="<")
								{
									valid=true;
									break;
								}
							}
						}
						// probably a tag
						else if(((Keyword)PKeywords[findPos]).KeywordType == KeywordTypes.Tag)
						{
							if(sww.Text=="<")
								valid=true;
						}
						//Check for the "/" ending tag
						if(!valid && i>1)
						{
							if(((Word)arrWords[i-1]).Text=="/" && ((Word)arrWords[i-2]).Text=="<")
								valid=true;
						}
						// other keywords, check for the "<" or ">"
						if(!valid)
						{
							if(((Word)arrWords[i-1]).Text=="<")
								valid=true;
							if(sww.Text==">")
								valid=true;
						}
					}
					else if(sww.Text=="<")
						valid=true;

					// In the example, "<" and ">" turn blue, font turns brown and fontname turns
					// red. The quotes stay default, because neither follows a quote.
					if(valid)
					{
						Keyword swc = PKeywords[findPos] as Keyword;
						this.rtfEditor.SelectionStart=pos+sww.Position;
						this.rtfEditor.SelectionLength=sww.Text.Length;
						this.rtfEditor.SelectionColor=swc.Color;
					}
						
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Attaches to the editor's window handle, reading Handle here forces the handle to be
		/// created, and sends redraw and line-index messages.
		/// </summary>
		private class RichEditSubclasser:NativeWindow
		{
			RichTextBox MyRichTextBox; 
			private bool PLockPaint;

			[System.Runtime.InteropServices.DllImport("user32", CharSet = 
				System.Runtime.InteropServices.CharSet.Auto)]
			private static extern System.IntPtr SendMessage(
				System.IntPtr hwnd, 
				int msg, 
				bool wparam, 
				System.IntPtr lparam); 
                 
			//Somehow set the WM_SETREDRAW value to false 
			//so that the control will lose its ability to repaint itself. 
			private const int WM_SETREDRAW = 11; 

			public RichEditSubclasser(RichTextBox richTextbox)
			{				
				AssignHandle(richTextbox.Handle);
				MyRichTextBox = richTextbox;
			}

			/// <summary>
			/// Only a real change sends WM_SETREDRAW. Turning redraw back on also calls Refresh, so
			/// the recolored text appears in one paint.
			/// </summary>
			public bool LockPaint
			{
				get{return PLockPaint;}
				set
				{
					
					if(PLockPaint!=value)
					{
						PLockPaint=value;
						if(PLockPaint)
						{
							SendMessage(this.Handle, WM_SETREDRAW, false, IntPtr.Zero); 
						}
						else
						{
							SendMessage(this.Handle, WM_SETREDRAW, true, IntPtr.Zero); 
							if (MyRichTextBox != null) 
							{ 
								//Force a repaint after we turn the painting back on. 
								MyRichTextBox.Refresh(); 
							} 
						}
					}
				}
			}

			/// <summary>
			/// Every message, WM_PAINT included, still reaches the base window procedure. Redraw is
			/// held off by WM_SETREDRAW in LockPaint.
			/// </summary>
			protected override void WndProc(ref Message m)
			{
				if(PLockPaint)
				{
					switch(m.Msg)
					{
						case NativeWin32.WM_PAINT:
							m.Result = System.IntPtr.Zero;
							break;
					}
				}
				base.WndProc (ref m);
			}

			/// <summary>
			/// Returns the character index of the first character on the given line. -1 selects the
			/// caret's line.
			/// </summary>
			public int GetLineStartIndex(int lineIndex)
			{
				return NativeWin32.SendMessage(this.Handle,NativeWin32.EM_LINEINDEX,lineIndex,0);
			}

		}
		
		/// <summary>
		/// Validate whether the syntax has a valid xml format or not 
		/// </summary>
		/// <returns></returns>
		private bool ValidateSyntax()
		{
            // Any exception from parsing, or from the steps before it, returns false.
            try
			{
				// we will not validate syntax that is not changed since-
				// the last validation
				if(!this.rtfEditor.Modified)
					return true;
				
				// PLastXml keeps the raw text before any rewriting. Cancel in preview mode
				// restores it.
				StringBuilder sb=new StringBuilder();
				string text = this.rtfEditor.Text;
				
				// for the validation of the syntax we will use the-
				// XML reader.
				PLastXml = text;

				sb.Append(text);
				// due to xml reader restrictions we replace all- 
				// "<br>" elements to have an attached ending to replace-
				// it's behavior as a single closing element.
				sb.Replace("<br>", "<br/>");
				// For example, `a<br>b` becomes `<body>a<br/>b</body>`. Text that already starts
				// with `<body` is left unwrapped.
				if(!text.StartsWith("<body"))
				{
					sb.Insert(0,"<body>");
					sb.Append("</body>");
				}
				text = sb.ToString();
				// The parse result is discarded. Only whether Parse throws matters.
				RichElement xe = new RichElement();
				xe.Parse(text);
				return true;
            }
			catch{return false;} //we have occured an exception
		}
		#region VirtualProperties

        /// <summary>
        /// Write-only. It changes the two button captions only when the value actually changes.
        /// </summary>
        private bool InPreview
        {
            set
            {
                if (this.PInPreview != value)
                {
                    this.PInPreview = value;
                    if (this.PInPreview)
                    {
                        this.ELBtnOk.Text = "Accept";
                        this.ELBtnCancel.Text = "Undo";
                    }
                    else
                    {
                        this.ELBtnOk.Text = "OK";
                        this.ELBtnCancel.Text = "Cancel";
                    }
                }
            }
        }
		#endregion
		#region Control_Event_Handler

		/// <summary>
		/// Method for handling the OK button click .
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
            // In preview, OK only leaves preview and keeps the dialog open.
            if (this.PInPreview)
            {
                this.InPreview = false;
                return;
            }
            // If validation fails and the user answers No, the method returns with Modified still
            // true. The Closing handler relies on this.
            if (!ValidateSyntax())
				if(
					MessageBox.Show(this,
					"The syntax you entered could not be validated successfully. Do you wish to continue anyway?",
					"ELRichLabel FrmELRichLabelTextEditor", 
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question)== DialogResult.No)
					return;
			// Modified is cleared and the form is hidden before DialogResult is set. The Closing
			// prompt fires only while the form is visible and modified, so it stays silent.
			this.rtfEditor.Modified = false;
			this.Hide();
			DialogResult=DialogResult.OK;
		}

		/// <summary>
		/// Recolors only the line holding the end of the selection. Selection and scroll position
		/// are saved first and restored afterward, so typing does not move the view.
		/// </summary>
		private void rtfEditor_TextChanged(object sender, System.EventArgs e)
		{
			if(PRichEdit==null)
				return;
			
			if(PInProcess)
				return;
		
			string text = rtfEditor.Text;
			
			// make sure to colorize only if there is the need (an empty content-
			// would not require colorizing) to prevent colorizing on loading
			if(text.Length>0)
			{
				// lock the painting to improve performance and prevent flickering effect
				PRichEdit.LockPaint=true;

				// determine the current selected text to maintain its position
				int cp = rtfEditor.SelectionStart + rtfEditor.SelectionLength;
				int li = rtfEditor.GetLineFromCharIndex(cp);
				string line = rtfEditor.Lines[li];
				int selectionStart=rtfEditor.SelectionStart;
				int selectionLength=rtfEditor.SelectionLength;

				// get the scroll position
				Point scroll=new Point();
				// EM_GETSCROLLPOS fills scroll with the current scroll offset, and EM_SETSCROLLPOS
				// puts the same offset back after coloring.
				NativeWin32.SendMessage(rtfEditor.Handle, NativeWin32.EM_GETSCROLLPOS, 0, ref scroll);

				// begin colorizing
				ColorizeLine(line,-1);

				// restore edit position
				this.rtfEditor.SelectionStart=selectionStart;
				this.rtfEditor.SelectionLength=selectionLength;
				// Text typed next at the restored caret starts in the default color, not in a
				// keyword color left by the last selection.
				this.rtfEditor.SelectionColor = RichTextBox.DefaultForeColor;			
			
				// restore the scroll position
				NativeWin32.SendMessage(rtfEditor.Handle, NativeWin32.EM_SETSCROLLPOS, 0, ref scroll);

				// unlock the painting
				PRichEdit.LockPaint=false;
			}
		}
		
		/// <summary>
		/// Saves Modified because ColorizeAll clears it. A font change alone must not count as an
		/// edit.
		/// </summary>
		private void SetEditorFontSize(float fontSize)
		{
			bool modified=this.rtfEditor.Modified;
			// change and re-colorize (since we have a new font size)
			Font font=new Font(rtfEditor.Font.FontFamily,fontSize, FontStyle.Regular);
			rtfEditor.Font=font;
			ColorizeAll();
			rtfEditor.Modified=modified;
		}
		#endregion

		#region Private methods
        /// <summary>
        /// In preview, Cancel puts back the text saved by the last validation, recolors it with
        /// painting held off, and stays open. Otherwise it closes with Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            if (this.PInPreview)
            {
                this.PRichEdit.LockPaint = true;
                this.rtfEditor.Text = this.PLastXml;
                this.ColorizeAll();
                this.PRichEdit.LockPaint = false;
                this.InPreview = false;
                return;
            }
            DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        /// <summary>
        /// Yes runs the OK path. If the user then declines to continue past a failed validation,
        /// Modified stays true and the close is cancelled.
        /// </summary>
        private void FrmELRichLabelTextEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // confirm to save on modified controls
            if (this.Visible && this.rtfEditor.Modified)
            {
                DialogResult result=MessageBox.Show(
                    this, 
                    "Modified contents have not been save.\r\nDo you want to save the changes?",
                    "Confirmation",
					MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question);
                switch (result)
                {
                    // on "no" we can safely close the form
                    case DialogResult.No:break;
                    // on "yes" we need to validate&assign the changes then close the form
                    case DialogResult.Yes:
                        
                        InPreview=false;
                        btnOK_Click(null, null);
                        if (this.rtfEditor.Modified)
                            e.Cancel=true;
                        break;
                    // on "cancel" we need to cancel the closing event
                    case DialogResult.Cancel:
                        e.Cancel=true;
                        break;
                }
            }
        }

        /// <summary>
        /// Buttons are told apart by their Key string. Keys other than these two are ignored.
        /// </summary>
        private void ELRPBackground_HeaderButtonClick(object sender, ELHeaderButtonClickEventArgs e)
        {
            switch(e.ELHeaderButton.Key)
            {
                case "BtnLarger":
                    // Starting from 8.25, Larger gives 12.375, then 18.5625, then 27.84375, which
                    // is allowed because 18.5625 is still under 24. Smaller divides back down
                    // until the size is no longer above 8.25.
                    if(this.rtfEditor.Font.Size <24)
                    {
                        SetEditorFontSize(this.rtfEditor.Font.Size*1.5F);
                    }
                    break;
                case "BtnSmaller":
                    if(this.rtfEditor.Font.Size >8.25F)
                    {
                        SetEditorFontSize(this.rtfEditor.Font.Size/1.5F);
                    }
                    break;
            }
        }
        #endregion
        #region Private variables

        /// <summary>
        /// When true, OK accepts and Cancel restores PLastXml instead of closing. The captions
        /// change to match.
        /// </summary>
        private bool PInPreview;
        /// <summary>
        /// Set by ValidateSyntax to the unwrapped editor text. It starts empty.
        /// </summary>
        private string PLastXml = string.Empty;
		/// <summary>
		/// Keyword objects sorted by lowercase text, searched with KeywordComparer in search mode.
		/// </summary>
		private ArrayList PKeywords;
        /// <summary>
        /// Null until the constructor creates it. Handlers return early while it is null.
        /// </summary>
        private RichEditSubclasser PRichEdit;
        #endregion
    }
}
