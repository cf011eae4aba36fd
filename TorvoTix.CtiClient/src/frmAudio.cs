/*
 * Lets the user pick an audio device in a borderless window whose back color equals its
 * TransparencyKey, so only the chamfered panel shows. The caller fills the combo box through
 * LoadNames, and each selection change copies the chosen item's value into dev, which
 * CurrentDevice returns; setting CurrentDevice selects a matching item. A left press on the panel
 * header records a grab point that MouseMove uses to drag the window, and the header button hides
 * it. On first use, AudioPreferences swaps the combo box for an AudioPrefs page and enlarges the
 * window.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1;

#endregion
 
namespace TorvoTix.CtiClient
{
	#region frmAudio Form (Public Class)
	
	public class frmAudio : System.Windows.Forms.Form
	{
		#region Class Data
		
		private System.ComponentModel.IContainer components;
		private ELRichPanel rpAudio;
		private ELComboBox cbAudio;
		private ELButton btnOK;
		private ELButton btnCancel;
		
		#endregion
		
		/// <summary>
		/// Handlers are attached after InitializeComponent because the controls don't exist until
		/// it runs.
		/// </summary>
		public frmAudio()
		{
			InitializeComponent();

			cbAudio.SelectedIndexChanged += new EventHandler(cbAudio_SelectedIndexChanged);
			rpAudio.MouseMove += new MouseEventHandler(rpAudio_MouseMove);
			rpAudio.MouseDown += new MouseEventHandler(rpAudio_MouseDown);
			rpAudio.HeaderButtonClick += new ELPanelControlBase.ELHeaderButtonClickEventHandler(rpAudio_HeaderButtonClick);
		}
		#region Methods (5)	
		// Public Methods (1) 
		
		public void LoadNames(string[] names)
		{
			cbAudio.Items.Clear();
			for (int i = 0;i < names.Length;i++)
			{
				cbAudio.Items.Add(new ELListBoxItem(names[i]));
			}
			// Selecting the first item raises SelectedIndexChanged, which fills dev.
			if (cbAudio.Items.Count > 0)
				cbAudio.SelectedIndex = 0;
		}
		
		// Private Methods (4) 
		
		private void cbAudio_SelectedIndexChanged(object sender, System.EventArgs e) 
		{
			// SelectedIndex is -1 when nothing is selected, so dev falls back to empty instead of
			// converting a missing value.
			if (cbAudio.SelectedIndex < 0)
				dev = string.Empty;
			else
				dev = Convert.ToString(cbAudio.SelectedValue);
		}
		
		private void rpAudio_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{	
				// Point.Empty means no drag. e.X/e.Y are panel-relative and the panel moves with
				// the form, so shifting by the difference keeps the grab point under the cursor.
				// Grabbed at (10,5) and now at (14,3), the form moves by (4,-2).
				if (MyMousePosition != Point.Empty)
					this.Location = new Point (this.Location.X + (e.X - MyMousePosition.X),this.Location.Y + (e.Y - MyMousePosition.Y));
			}
		}
		
		private void rpAudio_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Dragging starts only on a left press inside the header strip that misses every
			// header button. Any other press clears MyMousePosition, so MouseMove does nothing.
			if (e.Y < rpAudio.HeaderStyle.Height && e.Button == MouseButtons.Left)
			{
				Boolean b_Caption_OnBranch = true;

				// The sender is the panel these handlers are attached to, so button bounds and
				// e.X/e.Y share its coordinates; a hit on any one button is enough to cancel the
				// drag.
				foreach (ELHeaderButton l_TitleButton in ((ELRichPanel)sender).HeaderStyle.ButtonStyle.Buttons)
				{
					if (l_TitleButton.Bounds.Contains(e.X,e.Y))
					{
						b_Caption_OnBranch = false;
					}
				}

				if (b_Caption_OnBranch)
				{
					MyMousePosition = new Point(e.X,e.Y);
				}
				else
				{
					MyMousePosition = Point.Empty;
				}
			}
			else
			{
				MyMousePosition = Point.Empty;
			}
		}
		
		private void rpAudio_HeaderButtonClick(object sender, Draterio.Windows.Forms.EntryLib.v1.ELHeaderButtonClickEventArgs e)
		{
			// Hides rather than closes, so the instance and its chosen device stay usable.
			this.Hide();
		}
		#endregion Methods	

		#region Properties (1) 

		public string CurrentDevice
		{
			get { return dev; }
			set
			{
				// Matches each item's Value. A value not in the list leaves both the selection and
				// dev unchanged. A null value throws.
				for (int i = 0; i < cbAudio.Items.Count; i++)
				{
					if (value.Equals(cbAudio.Items[i].Value))
					{
						// Changing the index also runs cbAudio_SelectedIndexChanged; assigning dev
						// afterwards keeps dev equal to the string passed in.
						cbAudio.SelectedIndex = i;
						dev = value;
						break;
					}
				}
			}
		}

		/// <summary>
		/// The full audio settings page (devices, special audio), shown in this window in place of
		/// the plain device list; CtiPhone opens the window this way for its audio settings.
		/// </summary>
		public AudioPrefs AudioPreferences
		{
			get
			{
				// Built once on first access; later calls return the same page without moving
				// anything again.
				if (m_audioPrefs == null)
				{
					m_audioPrefs = new AudioPrefs();
					cbAudio.Visible = false;
					m_audioPrefs.Location = cbAudio.Location;
					rpAudio.Controls.Add(m_audioPrefs);
					// Puts the buttons 8 pixels below the page and grows the form by the same
					// amount. With the page bottom at 200 and btnOK.Top at 60, grow is 148. The
					// width becomes the larger of the current width and the page's right edge plus
					// 16.
					int grow = m_audioPrefs.Bottom + 8 - btnOK.Top;
					btnOK.Top += grow;
					btnCancel.Top += grow;
					Size = new Size(Math.Max(Width, m_audioPrefs.Right + 16), Height + grow);
				}
				return m_audioPrefs;
			}
		}

		#endregion Properties

		#region Fields (2) 
		private AudioPrefs m_audioPrefs;

		private string dev = string.Empty;
		/// <summary>
		/// Only rpAudio_MouseDown sets this grab point; MouseMove reads it.
		/// </summary>
		private Point MyMousePosition = Point.Empty;

		#endregion Fields
		#region Construction

		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is released only on an explicit Dispose, not on the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Draterio.Windows.Forms.EntryLib.v1.ContainerStyle titleStyle1 = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle3 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle3 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle4 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle4 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton headerButton3 = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles editorButtonStateStyles3 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent5 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent6 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAudio));
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.ELComboBoxButton elComboBoxButton1 = new Draterio.Windows.Forms.EntryLib.v1.ELComboBoxButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles editorButtonStateStyles4 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent7 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle captionStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle signImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.SignImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles captionStateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.CaptionStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle captionStateStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle captionStateStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle captionStateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent8 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle editBoxStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles editBoxStateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle editBoxStateStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyle();
			this.rpAudio = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
			this.btnCancel = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.btnOK = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.cbAudio = new Draterio.Windows.Forms.EntryLib.v1.ELComboBox();
			((System.ComponentModel.ISupportInitialize)(this.rpAudio)).BeginInit();
			this.rpAudio.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnOK)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbAudio)).BeginInit();
			this.SuspendLayout();
			// 
			// rpAudio
			// 
			this.rpAudio.BackColor = System.Drawing.Color.Transparent;
			titleStyle1.BackgroundImageStyle = backgroundImageStyle12;
			paintStyle7.GradientAngle = 45F;
			titleStyle1.BackgroundStyle = paintStyle7;
			borderShape4.BottomLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Chamfer;
			borderShape4.BottomRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Chamfer;
			borderShape4.TopLeft = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Chamfer;
			borderShape4.TopRight = Draterio.Windows.Forms.EntryLib.v1.Common.BorderShapes.Chamfer;
			borderStyle5.BorderShape = borderShape4;
			titleStyle1.BorderStyle = borderStyle5;
			this.rpAudio.ContainerStyle = titleStyle1;
			this.rpAudio.Controls.Add(this.btnCancel);
			this.rpAudio.Controls.Add(this.btnOK);
			this.rpAudio.Controls.Add(this.cbAudio);
			resources.ApplyResources(this.rpAudio, "rpAudio");
			this.rpAudio.Expanded = true;
			headerStyle3.BackgroundImageStyle = backgroundImageStyle13;
			paintStyle8.GradientAngle = 45F;
			headerStyle3.BackgroundStyle = paintStyle8;
			headerStyle3.ButtonStyle = headerButtonStyle3;
			paintStyle9.GradientAngle = 0F;
			paintStyle9.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle9.SolidColor = System.Drawing.Color.FromArgb(((byte)(253)), ((byte)(240)), ((byte)(191)));
			headerStyle3.FlashStyle = paintStyle9;
			headerStyle3.ForegroundImageStyle = foregroundImageStyle6;
			textStyle4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle4.TextIndent = textIndent4;
			headerStyle3.TextStyle = textStyle4;
			headerStyle3.Visible = false;
			this.rpAudio.FooterStyle = headerStyle3;
			headerStyle4.BackgroundImageStyle = backgroundImageStyle14;
			headerStyle4.BackgroundStyle = paintStyle10;
			paintStyle11.GradientAngle = 45F;
			headerButton3.BackgroundStyle = paintStyle11;
			foregroundImageStyle7.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle6.Image")));
			foregroundImageStyle7.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			headerButton3.ForegroundImageStyle = foregroundImageStyle7;
			editorButtonStateStyles3.DisabledStyle = editorButtonStateStyle5;
			editorButtonStateStyles3.HoverStyle = editorButtonStateStyle6;
			editorButtonStateStyles3.PressedStyle = editorButtonStateStyle7;
			headerButton3.StateStyles = editorButtonStateStyles3;
			textStyle5.TextIndent = textIndent5;
			headerButton3.TextStyle = textStyle5;
			headerButtonStyle4.Buttons.Add(headerButton3);
			headerStyle4.ButtonStyle = headerButtonStyle4;
			paintStyle12.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle12.SolidColor = System.Drawing.Color.FromArgb(((byte)(253)), ((byte)(240)), ((byte)(191)));
			headerStyle4.FlashStyle = paintStyle12;
			headerStyle4.ForegroundImageStyle = foregroundImageStyle8;
			headerStyle4.Height = 24;
			textStyle6.Font = new System.Drawing.Font("Tahoma", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			textStyle6.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			resources.ApplyResources(textStyle6, "textStyle7");
			textStyle6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle6.TextIndent = textIndent6;
			headerStyle4.TextStyle = textStyle6;
			this.rpAudio.HeaderStyle = headerStyle4;
			this.rpAudio.Name = "rpAudio";
			// 
			// btnCancel
			// 
			this.btnCancel.BackgroundImageStyle = backgroundImageStyle15;
			this.btnCancel.BackgroundStyle = paintStyle13;
			borderStyle6.BorderShape = borderShape5;
			this.btnCancel.BorderStyle = borderStyle6;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			foregroundImageStyle9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCancel.ForegroundImageStyle = foregroundImageStyle9;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			stateStyles1.DisabledStyle = stateStyle1;
			stateStyles1.FocusStyle = stateStyle2;
			stateStyles1.HoverStyle = stateStyle3;
			stateStyles1.PressedStyle = stateStyle4;
			this.btnCancel.StateStyles = stateStyles1;
			resources.ApplyResources(textStyle1, "textStyle1");
			textStyle1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle1.TextIndent = textIndent1;
			this.btnCancel.TextStyle = textStyle1;
			// 
			// btnOK
			// 
			this.btnOK.BackgroundImageStyle = backgroundImageStyle1;
			this.btnOK.BackgroundStyle = paintStyle1;
			borderStyle1.BorderShape = borderShape1;
			this.btnOK.BorderStyle = borderStyle1;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			foregroundImageStyle1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnOK.ForegroundImageStyle = foregroundImageStyle1;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			stateStyles2.DisabledStyle = stateStyle5;
			stateStyles2.FocusStyle = stateStyle6;
			stateStyles2.HoverStyle = stateStyle7;
			stateStyles2.PressedStyle = stateStyle8;
			this.btnOK.StateStyles = stateStyles2;
			resources.ApplyResources(textStyle2, "textStyle2");
			textStyle2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle2.TextIndent = textIndent2;
			this.btnOK.TextStyle = textStyle2;
			// 
			// cbAudio
			// 
			elComboBoxButton1.BackgroundStyle = paintStyle14;
			elComboBoxButton1.ForegroundImageStyle = foregroundImageStyle10;
			editorButtonStateStyles4.DisabledStyle = editorButtonStateStyle8;
			editorButtonStateStyles4.HoverStyle = editorButtonStateStyle9;
			editorButtonStateStyles4.PressedStyle = editorButtonStateStyle10;
			elComboBoxButton1.StateStyles = editorButtonStateStyles4;
			textStyle7.TextIndent = textIndent7;
			elComboBoxButton1.TextStyle = textStyle7;
			this.cbAudio.ButtonStyle = elComboBoxButton1;
			captionStyle2.BackgroundImageStyle = backgroundImageStyle16;
			captionStyle2.BackgroundStyle = paintStyle15;
			borderStyle8.BorderShape = borderShape7;
			captionStyle2.BorderStyle = borderStyle8;
			captionStyle2.CaptionSize = 100;
			paintStyle16.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle16.SolidColor = System.Drawing.Color.FromArgb(((byte)(253)), ((byte)(240)), ((byte)(191)));
			captionStyle2.FlashStyle = paintStyle16;
			captionStyle2.ForegroundImageStyle = foregroundImageStyle11;
			captionStyle2.SignImageStyle = signImageStyle2;
			captionStateStyles2.DisabledStyle = captionStateStyle4;
			captionStateStyles2.FocusStyle = captionStateStyle5;
			captionStateStyles2.HoverStyle = captionStateStyle6;
			captionStyle2.StateStyles = captionStateStyles2;
			textStyle8.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			resources.ApplyResources(textStyle8, "textStyle4");
			textStyle8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle8.TextIndent = textIndent8;
			captionStyle2.TextStyle = textStyle8;
			this.cbAudio.CaptionStyle = captionStyle2;
			this.cbAudio.CheckedDisplaySeparator = ',';
			this.cbAudio.DropDownBackgroundImageStyle = backgroundImageStyle17;
			paintStyle17.GradientAngle = 45F;
			paintStyle17.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle17.SolidColor = System.Drawing.SystemColors.Window;
			this.cbAudio.DropDownBackgroundStyle = paintStyle17;
			this.cbAudio.DropDownStyle = Draterio.Windows.Forms.EntryLib.v1.DropDownStyles.DropDownList;
			borderStyle10.BorderShape = borderShape6;
			editBoxStyle2.BorderStyle = borderStyle10;
			editBoxStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			editBoxStateStyles2.DisabledStyle = editBoxStateStyle6;
			editBoxStateStyles2.FocusStyle = editBoxStateStyle7;
			editBoxStateStyles2.HoverStyle = editBoxStateStyle8;
			editBoxStyle2.StateStyles = editBoxStateStyles2;
			this.cbAudio.EditBoxStyle = editBoxStyle2;
			resources.ApplyResources(this.cbAudio, "cbAudio");
			this.cbAudio.Name = "cbAudio";
			// 
			// frmAudio
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(1)));
			this.Controls.Add(this.rpAudio);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmAudio";
			this.TransparencyKey = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(1)));
			((System.ComponentModel.ISupportInitialize)(this.rpAudio)).EndInit();
			this.rpAudio.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnOK)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbAudio)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion
}
