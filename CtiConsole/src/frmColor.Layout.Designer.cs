using System;
using System.Drawing;

namespace CtiConsole
{
	public partial class frmColor : System.Windows.Forms.Form
	{
		//Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		
		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		internal Draterio.Windows.Forms.EntryLib.v1.ELRichPanel ElRichPanel1;
		internal System.Windows.Forms.Button btnYellowStart;
		internal System.Windows.Forms.GroupBox GroupBox2;
		internal System.Windows.Forms.FlowLayoutPanel flpEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer22;
		internal System.Windows.Forms.Button btnAquaEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer23;
		internal System.Windows.Forms.Button btnBlueEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer24;
		internal System.Windows.Forms.Button btnBrownEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer25;
		internal System.Windows.Forms.Button btnFuchsiaEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer26;
		internal System.Windows.Forms.Button btnGrayEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer27;
		internal System.Windows.Forms.Button btnGreenEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer28;
		internal System.Windows.Forms.Button btnLimeEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer29;
		internal System.Windows.Forms.Button btnMaroonEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer30;
		internal System.Windows.Forms.Button btnNavyEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer31;
		internal System.Windows.Forms.Button btnOliveEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer32;
		internal System.Windows.Forms.Button btnPurpleEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer33;
		internal System.Windows.Forms.Button btnRedEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer34;
		internal System.Windows.Forms.Button btnSilverEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer35;
		internal System.Windows.Forms.Button btnTealEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer36;
		internal System.Windows.Forms.Button btnWhiteEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer37;
		internal System.Windows.Forms.Button btnYellowEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer38;
		internal System.Windows.Forms.Button btnLightGrayEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer39;
		internal System.Windows.Forms.Button btnLightCyanEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer40;
		internal System.Windows.Forms.Button btnOrangeEnd;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer41;
		internal System.Windows.Forms.Button btnLightGrayStart;
		internal System.Windows.Forms.Button btnLightCyanStart;
		internal System.Windows.Forms.Button btnOrangeStart;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.Button btnSave;
		internal System.Windows.Forms.RadioButton rbBackward;
		internal System.Windows.Forms.GroupBox GroupBox3;
		internal System.Windows.Forms.RadioButton rbForward;
		internal System.Windows.Forms.RadioButton rbVertical;
		internal System.Windows.Forms.RadioButton rbHorizontal;
		internal System.Windows.Forms.Button btnWhiteStart;
		internal System.Windows.Forms.Button btnTealStart;
		internal System.Windows.Forms.Button btnSilverStart;
		internal System.Windows.Forms.FlowLayoutPanel flpStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer2;
		internal System.Windows.Forms.Button btnAquaStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer3;
		internal System.Windows.Forms.Button btnBlueStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer4;
		internal System.Windows.Forms.Button btnBrownStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer5;
		internal System.Windows.Forms.Button btnFuchsiaStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer6;
		internal System.Windows.Forms.Button btnGrayStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer7;
		internal System.Windows.Forms.Button btnGreenStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer8;
		internal System.Windows.Forms.Button btnLimeStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer9;
		internal System.Windows.Forms.Button btnMaroonStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer10;
		internal System.Windows.Forms.Button btnNavyStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer11;
		internal System.Windows.Forms.Button btnOliveStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer12;
		internal System.Windows.Forms.Button btnPurpleStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer13;
		internal System.Windows.Forms.Button btnRedStart;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer14;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer15;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer16;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer17;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer18;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer19;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer20;
		private Draterio.Windows.Forms.EntryLib.v1.ELContainer elContainer21;
		internal System.Windows.Forms.Button btnDefaultStart;
		internal System.Windows.Forms.GroupBox GroupBox1;
		internal System.Windows.Forms.Button btnDefaultEnd;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnDefault;
		private System.Windows.Forms.Label label3;
		private Color _GradientEnd = Color.LightSteelBlue;
		private Color _GradientStart = Color.SteelBlue;
		private System.Windows.Forms.Button btnLastStart;
		private System.Windows.Forms.Button btnLastEnd;
		private float _GradientAngle;
		
		private void InitializeComponent ()
		{
			this.ElRichPanel1 = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel ();
			this.btnYellowStart = new System.Windows.Forms.Button ();
			this.GroupBox2 = new System.Windows.Forms.GroupBox ();
			this.flpEnd = new System.Windows.Forms.FlowLayoutPanel ();
			this.elContainer22 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnAquaEnd = new System.Windows.Forms.Button ();
			this.elContainer23 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnBlueEnd = new System.Windows.Forms.Button ();
			this.elContainer24 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnBrownEnd = new System.Windows.Forms.Button ();
			this.elContainer25 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnFuchsiaEnd = new System.Windows.Forms.Button ();
			this.elContainer26 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnGrayEnd = new System.Windows.Forms.Button ();
			this.elContainer27 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnGreenEnd = new System.Windows.Forms.Button ();
			this.elContainer28 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnLimeEnd = new System.Windows.Forms.Button ();
			this.elContainer29 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnMaroonEnd = new System.Windows.Forms.Button ();
			this.elContainer30 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnNavyEnd = new System.Windows.Forms.Button ();
			this.elContainer31 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnOliveEnd = new System.Windows.Forms.Button ();
			this.elContainer32 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnPurpleEnd = new System.Windows.Forms.Button ();
			this.elContainer33 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnRedEnd = new System.Windows.Forms.Button ();
			this.elContainer34 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnSilverEnd = new System.Windows.Forms.Button ();
			this.elContainer35 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnTealEnd = new System.Windows.Forms.Button ();
			this.elContainer36 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnWhiteEnd = new System.Windows.Forms.Button ();
			this.elContainer37 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnYellowEnd = new System.Windows.Forms.Button ();
			this.elContainer38 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnLightGrayEnd = new System.Windows.Forms.Button ();
			this.elContainer39 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnLightCyanEnd = new System.Windows.Forms.Button ();
			this.elContainer40 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnOrangeEnd = new System.Windows.Forms.Button ();
			this.elContainer41 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnDefaultEnd = new System.Windows.Forms.Button ();
			this.label2 = new System.Windows.Forms.Label ();
			this.btnLightGrayStart = new System.Windows.Forms.Button ();
			this.btnLightCyanStart = new System.Windows.Forms.Button ();
			this.btnOrangeStart = new System.Windows.Forms.Button ();
			this.btnCancel = new System.Windows.Forms.Button ();
			this.btnSave = new System.Windows.Forms.Button ();
			this.rbBackward = new System.Windows.Forms.RadioButton ();
			this.GroupBox3 = new System.Windows.Forms.GroupBox ();
			this.rbForward = new System.Windows.Forms.RadioButton ();
			this.rbVertical = new System.Windows.Forms.RadioButton ();
			this.rbHorizontal = new System.Windows.Forms.RadioButton ();
			this.btnWhiteStart = new System.Windows.Forms.Button ();
			this.btnTealStart = new System.Windows.Forms.Button ();
			this.btnSilverStart = new System.Windows.Forms.Button ();
			this.flpStart = new System.Windows.Forms.FlowLayoutPanel ();
			this.elContainer2 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnAquaStart = new System.Windows.Forms.Button ();
			this.elContainer3 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnBlueStart = new System.Windows.Forms.Button ();
			this.elContainer4 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnBrownStart = new System.Windows.Forms.Button ();
			this.elContainer5 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnFuchsiaStart = new System.Windows.Forms.Button ();
			this.elContainer6 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnGrayStart = new System.Windows.Forms.Button ();
			this.elContainer7 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnGreenStart = new System.Windows.Forms.Button ();
			this.elContainer8 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnLimeStart = new System.Windows.Forms.Button ();
			this.elContainer9 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnMaroonStart = new System.Windows.Forms.Button ();
			this.elContainer10 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnNavyStart = new System.Windows.Forms.Button ();
			this.elContainer11 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnOliveStart = new System.Windows.Forms.Button ();
			this.elContainer12 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnPurpleStart = new System.Windows.Forms.Button ();
			this.elContainer13 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnRedStart = new System.Windows.Forms.Button ();
			this.elContainer14 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.elContainer15 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.elContainer16 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.elContainer17 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.elContainer18 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.elContainer19 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.elContainer20 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.elContainer21 = new Draterio.Windows.Forms.EntryLib.v1.ELContainer ();
			this.btnDefaultStart = new System.Windows.Forms.Button ();
			this.GroupBox1 = new System.Windows.Forms.GroupBox ();
			this.label1 = new System.Windows.Forms.Label ();
			this.btnDefault = new System.Windows.Forms.Button ();
			this.label3 = new System.Windows.Forms.Label ();
			((System.ComponentModel.ISupportInitialize)this.ElRichPanel1).BeginInit ();
			this.GroupBox2.SuspendLayout ();
			this.flpEnd.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer22).BeginInit ();
			this.elContainer22.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer23).BeginInit ();
			this.elContainer23.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer24).BeginInit ();
			this.elContainer24.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer25).BeginInit ();
			this.elContainer25.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer26).BeginInit ();
			this.elContainer26.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer27).BeginInit ();
			this.elContainer27.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer28).BeginInit ();
			this.elContainer28.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer29).BeginInit ();
			this.elContainer29.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer30).BeginInit ();
			this.elContainer30.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer31).BeginInit ();
			this.elContainer31.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer32).BeginInit ();
			this.elContainer32.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer33).BeginInit ();
			this.elContainer33.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer34).BeginInit ();
			this.elContainer34.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer35).BeginInit ();
			this.elContainer35.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer36).BeginInit ();
			this.elContainer36.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer37).BeginInit ();
			this.elContainer37.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer38).BeginInit ();
			this.elContainer38.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer39).BeginInit ();
			this.elContainer39.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer40).BeginInit ();
			this.elContainer40.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer41).BeginInit ();
			this.elContainer41.SuspendLayout ();
			this.GroupBox3.SuspendLayout ();
			this.flpStart.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer2).BeginInit ();
			this.elContainer2.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer3).BeginInit ();
			this.elContainer3.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer4).BeginInit ();
			this.elContainer4.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer5).BeginInit ();
			this.elContainer5.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer6).BeginInit ();
			this.elContainer6.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer7).BeginInit ();
			this.elContainer7.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer8).BeginInit ();
			this.elContainer8.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer9).BeginInit ();
			this.elContainer9.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer10).BeginInit ();
			this.elContainer10.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer11).BeginInit ();
			this.elContainer11.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer12).BeginInit ();
			this.elContainer12.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer13).BeginInit ();
			this.elContainer13.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer14).BeginInit ();
			this.elContainer14.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer15).BeginInit ();
			this.elContainer15.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer16).BeginInit ();
			this.elContainer16.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer17).BeginInit ();
			this.elContainer17.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer18).BeginInit ();
			this.elContainer18.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer19).BeginInit ();
			this.elContainer19.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer20).BeginInit ();
			this.elContainer20.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.elContainer21).BeginInit ();
			this.elContainer21.SuspendLayout ();
			this.GroupBox1.SuspendLayout ();
			this.SuspendLayout ();
			//
			//ElRichPanel1
			//
			this.ElRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = 0.0f;
			this.ElRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.LightSteelBlue;
			this.ElRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.SteelBlue;
			this.ElRichPanel1.ContainerStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			this.ElRichPanel1.Expanded = true;
			this.ElRichPanel1.FooterStyle.BackgroundStyle.GradientAngle = 45.0f;
			this.ElRichPanel1.FooterStyle.FlashStyle.GradientAngle = 0.0f;
			this.ElRichPanel1.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.ElRichPanel1.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb (253, 240, 191);
			this.ElRichPanel1.FooterStyle.TextStyle.Text = "Footer of ElRichPanel1";
			this.ElRichPanel1.FooterStyle.Visible = false;
			this.ElRichPanel1.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.ElRichPanel1.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb (253, 240, 191);
			this.ElRichPanel1.HeaderStyle.Height = 24;
			this.ElRichPanel1.HeaderStyle.TextStyle.Text = "ElRichPanel1";
			this.ElRichPanel1.HeaderStyle.Visible = false;
			this.ElRichPanel1.Location = new System.Drawing.Point (242, 68);
			this.ElRichPanel1.Name = "ElRichPanel1";
			this.ElRichPanel1.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.ElRichPanel1.Size = new System.Drawing.Size (257, 213);
			this.ElRichPanel1.TabIndex = 4;
			//
			//btnYellowStart
			//
			this.btnYellowStart.BackColor = System.Drawing.Color.Yellow;
			this.btnYellowStart.Location = new System.Drawing.Point (5, 5);
			this.btnYellowStart.Name = "btnYellowStart";
			this.btnYellowStart.Size = new System.Drawing.Size (23, 23);
			this.btnYellowStart.TabIndex = 15;
			this.btnYellowStart.UseVisualStyleBackColor = false;
			this.btnYellowStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//GroupBox2
			//
			this.GroupBox2.Controls.Add (this.flpEnd);
			this.GroupBox2.Controls.Add (this.label2);
			this.GroupBox2.Location = new System.Drawing.Point (538, 20);
			this.GroupBox2.Name = "GroupBox2";
			this.GroupBox2.Size = new System.Drawing.Size (192, 297);
			this.GroupBox2.TabIndex = 3;
			this.GroupBox2.TabStop = false;
			//
			//flpEnd
			//
			this.flpEnd.Controls.Add (this.elContainer22);
			this.flpEnd.Controls.Add (this.elContainer23);
			this.flpEnd.Controls.Add (this.elContainer24);
			this.flpEnd.Controls.Add (this.elContainer25);
			this.flpEnd.Controls.Add (this.elContainer26);
			this.flpEnd.Controls.Add (this.elContainer27);
			this.flpEnd.Controls.Add (this.elContainer28);
			this.flpEnd.Controls.Add (this.elContainer29);
			this.flpEnd.Controls.Add (this.elContainer30);
			this.flpEnd.Controls.Add (this.elContainer31);
			this.flpEnd.Controls.Add (this.elContainer32);
			this.flpEnd.Controls.Add (this.elContainer33);
			this.flpEnd.Controls.Add (this.elContainer34);
			this.flpEnd.Controls.Add (this.elContainer35);
			this.flpEnd.Controls.Add (this.elContainer36);
			this.flpEnd.Controls.Add (this.elContainer37);
			this.flpEnd.Controls.Add (this.elContainer38);
			this.flpEnd.Controls.Add (this.elContainer39);
			this.flpEnd.Controls.Add (this.elContainer40);
			this.flpEnd.Controls.Add (this.elContainer41);
			this.flpEnd.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flpEnd.Location = new System.Drawing.Point (3, 42);
			this.flpEnd.Name = "flpEnd";
			this.flpEnd.Size = new System.Drawing.Size (186, 252);
			this.flpEnd.TabIndex = 1;
			//
			//elContainer22
			//
			this.elContainer22.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer22.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer22.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer22.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer22.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer22.Controls.Add (this.btnAquaEnd);
			this.elContainer22.Location = new System.Drawing.Point (6, 6);
			this.elContainer22.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer22.Name = "elContainer22";
			this.elContainer22.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer22.Size = new System.Drawing.Size (33, 33);
			this.elContainer22.TabIndex = 42;
			this.elContainer22.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnAquaEnd
			//
			this.btnAquaEnd.BackColor = System.Drawing.Color.Aqua;
			this.btnAquaEnd.Location = new System.Drawing.Point (5, 5);
			this.btnAquaEnd.Name = "btnAquaEnd";
			this.btnAquaEnd.Size = new System.Drawing.Size (23, 23);
			this.btnAquaEnd.TabIndex = 0;
			this.btnAquaEnd.UseVisualStyleBackColor = false;
			this.btnAquaEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer23
			//
			this.elContainer23.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer23.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer23.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer23.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer23.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer23.Controls.Add (this.btnBlueEnd);
			this.elContainer23.Location = new System.Drawing.Point (51, 6);
			this.elContainer23.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer23.Name = "elContainer23";
			this.elContainer23.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer23.Size = new System.Drawing.Size (33, 33);
			this.elContainer23.TabIndex = 43;
			this.elContainer23.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnBlueEnd
			//
			this.btnBlueEnd.BackColor = System.Drawing.Color.Blue;
			this.btnBlueEnd.Location = new System.Drawing.Point (5, 5);
			this.btnBlueEnd.Name = "btnBlueEnd";
			this.btnBlueEnd.Size = new System.Drawing.Size (23, 23);
			this.btnBlueEnd.TabIndex = 1;
			this.btnBlueEnd.UseVisualStyleBackColor = false;
			this.btnBlueEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer24
			//
			this.elContainer24.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer24.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer24.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer24.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer24.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer24.Controls.Add (this.btnBrownEnd);
			this.elContainer24.Location = new System.Drawing.Point (96, 6);
			this.elContainer24.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer24.Name = "elContainer24";
			this.elContainer24.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer24.Size = new System.Drawing.Size (33, 33);
			this.elContainer24.TabIndex = 44;
			this.elContainer24.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnBrownEnd
			//
			this.btnBrownEnd.BackColor = System.Drawing.Color.Brown;
			this.btnBrownEnd.Location = new System.Drawing.Point (5, 5);
			this.btnBrownEnd.Name = "btnBrownEnd";
			this.btnBrownEnd.Size = new System.Drawing.Size (23, 23);
			this.btnBrownEnd.TabIndex = 2;
			this.btnBrownEnd.UseVisualStyleBackColor = false;
			this.btnBrownEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer25
			//
			this.elContainer25.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer25.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer25.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer25.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer25.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer25.Controls.Add (this.btnFuchsiaEnd);
			this.elContainer25.Location = new System.Drawing.Point (141, 6);
			this.elContainer25.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer25.Name = "elContainer25";
			this.elContainer25.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer25.Size = new System.Drawing.Size (33, 33);
			this.elContainer25.TabIndex = 45;
			this.elContainer25.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnFuchsiaEnd
			//
			this.btnFuchsiaEnd.BackColor = System.Drawing.Color.Fuchsia;
			this.btnFuchsiaEnd.Location = new System.Drawing.Point (5, 5);
			this.btnFuchsiaEnd.Name = "btnFuchsiaEnd";
			this.btnFuchsiaEnd.Size = new System.Drawing.Size (23, 23);
			this.btnFuchsiaEnd.TabIndex = 3;
			this.btnFuchsiaEnd.UseVisualStyleBackColor = false;
			this.btnFuchsiaEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer26
			//
			this.elContainer26.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer26.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer26.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer26.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer26.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer26.Controls.Add (this.btnGrayEnd);
			this.elContainer26.Location = new System.Drawing.Point (6, 51);
			this.elContainer26.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer26.Name = "elContainer26";
			this.elContainer26.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer26.Size = new System.Drawing.Size (33, 33);
			this.elContainer26.TabIndex = 46;
			this.elContainer26.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnGrayEnd
			//
			this.btnGrayEnd.BackColor = System.Drawing.Color.Gray;
			this.btnGrayEnd.Location = new System.Drawing.Point (5, 5);
			this.btnGrayEnd.Name = "btnGrayEnd";
			this.btnGrayEnd.Size = new System.Drawing.Size (23, 23);
			this.btnGrayEnd.TabIndex = 4;
			this.btnGrayEnd.UseVisualStyleBackColor = false;
			this.btnGrayEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer27
			//
			this.elContainer27.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer27.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer27.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer27.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer27.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer27.Controls.Add (this.btnGreenEnd);
			this.elContainer27.Location = new System.Drawing.Point (51, 51);
			this.elContainer27.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer27.Name = "elContainer27";
			this.elContainer27.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer27.Size = new System.Drawing.Size (33, 33);
			this.elContainer27.TabIndex = 47;
			this.elContainer27.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnGreenEnd
			//
			this.btnGreenEnd.BackColor = System.Drawing.Color.Green;
			this.btnGreenEnd.Location = new System.Drawing.Point (5, 5);
			this.btnGreenEnd.Name = "btnGreenEnd";
			this.btnGreenEnd.Size = new System.Drawing.Size (23, 23);
			this.btnGreenEnd.TabIndex = 5;
			this.btnGreenEnd.UseVisualStyleBackColor = false;
			this.btnGreenEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer28
			//
			this.elContainer28.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer28.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer28.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer28.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer28.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer28.Controls.Add (this.btnLimeEnd);
			this.elContainer28.Location = new System.Drawing.Point (96, 51);
			this.elContainer28.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer28.Name = "elContainer28";
			this.elContainer28.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer28.Size = new System.Drawing.Size (33, 33);
			this.elContainer28.TabIndex = 48;
			this.elContainer28.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnLimeEnd
			//
			this.btnLimeEnd.BackColor = System.Drawing.Color.Lime;
			this.btnLimeEnd.Location = new System.Drawing.Point (5, 5);
			this.btnLimeEnd.Name = "btnLimeEnd";
			this.btnLimeEnd.Size = new System.Drawing.Size (23, 23);
			this.btnLimeEnd.TabIndex = 6;
			this.btnLimeEnd.UseVisualStyleBackColor = false;
			this.btnLimeEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer29
			//
			this.elContainer29.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer29.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer29.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer29.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer29.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer29.Controls.Add (this.btnMaroonEnd);
			this.elContainer29.Location = new System.Drawing.Point (141, 51);
			this.elContainer29.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer29.Name = "elContainer29";
			this.elContainer29.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer29.Size = new System.Drawing.Size (33, 33);
			this.elContainer29.TabIndex = 49;
			this.elContainer29.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnMaroonEnd
			//
			this.btnMaroonEnd.BackColor = System.Drawing.Color.Maroon;
			this.btnMaroonEnd.Location = new System.Drawing.Point (5, 5);
			this.btnMaroonEnd.Name = "btnMaroonEnd";
			this.btnMaroonEnd.Size = new System.Drawing.Size (23, 23);
			this.btnMaroonEnd.TabIndex = 7;
			this.btnMaroonEnd.UseVisualStyleBackColor = false;
			this.btnMaroonEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer30
			//
			this.elContainer30.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer30.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer30.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer30.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer30.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer30.Controls.Add (this.btnNavyEnd);
			this.elContainer30.Location = new System.Drawing.Point (6, 96);
			this.elContainer30.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer30.Name = "elContainer30";
			this.elContainer30.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer30.Size = new System.Drawing.Size (33, 33);
			this.elContainer30.TabIndex = 50;
			this.elContainer30.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnNavyEnd
			//
			this.btnNavyEnd.BackColor = System.Drawing.Color.Navy;
			this.btnNavyEnd.Location = new System.Drawing.Point (5, 5);
			this.btnNavyEnd.Name = "btnNavyEnd";
			this.btnNavyEnd.Size = new System.Drawing.Size (23, 23);
			this.btnNavyEnd.TabIndex = 8;
			this.btnNavyEnd.UseVisualStyleBackColor = false;
			this.btnNavyEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer31
			//
			this.elContainer31.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer31.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer31.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer31.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer31.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer31.Controls.Add (this.btnOliveEnd);
			this.elContainer31.Location = new System.Drawing.Point (51, 96);
			this.elContainer31.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer31.Name = "elContainer31";
			this.elContainer31.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer31.Size = new System.Drawing.Size (33, 33);
			this.elContainer31.TabIndex = 51;
			this.elContainer31.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnOliveEnd
			//
			this.btnOliveEnd.BackColor = System.Drawing.Color.Olive;
			this.btnOliveEnd.Location = new System.Drawing.Point (5, 5);
			this.btnOliveEnd.Name = "btnOliveEnd";
			this.btnOliveEnd.Size = new System.Drawing.Size (23, 23);
			this.btnOliveEnd.TabIndex = 9;
			this.btnOliveEnd.UseVisualStyleBackColor = false;
			this.btnOliveEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer32
			//
			this.elContainer32.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer32.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer32.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer32.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer32.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer32.Controls.Add (this.btnPurpleEnd);
			this.elContainer32.Location = new System.Drawing.Point (96, 96);
			this.elContainer32.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer32.Name = "elContainer32";
			this.elContainer32.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer32.Size = new System.Drawing.Size (33, 33);
			this.elContainer32.TabIndex = 52;
			this.elContainer32.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnPurpleEnd
			//
			this.btnPurpleEnd.BackColor = System.Drawing.Color.Purple;
			this.btnPurpleEnd.Location = new System.Drawing.Point (5, 5);
			this.btnPurpleEnd.Name = "btnPurpleEnd";
			this.btnPurpleEnd.Size = new System.Drawing.Size (23, 23);
			this.btnPurpleEnd.TabIndex = 10;
			this.btnPurpleEnd.UseVisualStyleBackColor = false;
			this.btnPurpleEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer33
			//
			this.elContainer33.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer33.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer33.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer33.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer33.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer33.Controls.Add (this.btnRedEnd);
			this.elContainer33.Location = new System.Drawing.Point (141, 96);
			this.elContainer33.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer33.Name = "elContainer33";
			this.elContainer33.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer33.Size = new System.Drawing.Size (33, 33);
			this.elContainer33.TabIndex = 53;
			this.elContainer33.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnRedEnd
			//
			this.btnRedEnd.BackColor = System.Drawing.Color.Red;
			this.btnRedEnd.Location = new System.Drawing.Point (5, 5);
			this.btnRedEnd.Name = "btnRedEnd";
			this.btnRedEnd.Size = new System.Drawing.Size (23, 23);
			this.btnRedEnd.TabIndex = 11;
			this.btnRedEnd.UseVisualStyleBackColor = false;
			this.btnRedEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer34
			//
			this.elContainer34.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer34.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer34.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer34.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer34.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer34.Controls.Add (this.btnSilverEnd);
			this.elContainer34.Location = new System.Drawing.Point (6, 141);
			this.elContainer34.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer34.Name = "elContainer34";
			this.elContainer34.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer34.Size = new System.Drawing.Size (33, 33);
			this.elContainer34.TabIndex = 54;
			this.elContainer34.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnSilverEnd
			//
			this.btnSilverEnd.BackColor = System.Drawing.Color.Silver;
			this.btnSilverEnd.Location = new System.Drawing.Point (5, 5);
			this.btnSilverEnd.Name = "btnSilverEnd";
			this.btnSilverEnd.Size = new System.Drawing.Size (23, 23);
			this.btnSilverEnd.TabIndex = 12;
			this.btnSilverEnd.UseVisualStyleBackColor = false;
			this.btnSilverEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer35
			//
			this.elContainer35.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer35.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer35.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer35.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer35.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer35.Controls.Add (this.btnTealEnd);
			this.elContainer35.Location = new System.Drawing.Point (51, 141);
			this.elContainer35.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer35.Name = "elContainer35";
			this.elContainer35.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer35.Size = new System.Drawing.Size (33, 33);
			this.elContainer35.TabIndex = 55;
			this.elContainer35.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnTealEnd
			//
			this.btnTealEnd.BackColor = System.Drawing.Color.Teal;
			this.btnTealEnd.Location = new System.Drawing.Point (5, 5);
			this.btnTealEnd.Name = "btnTealEnd";
			this.btnTealEnd.Size = new System.Drawing.Size (23, 23);
			this.btnTealEnd.TabIndex = 13;
			this.btnTealEnd.UseVisualStyleBackColor = false;
			this.btnTealEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer36
			//
			this.elContainer36.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer36.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer36.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer36.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer36.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer36.Controls.Add (this.btnWhiteEnd);
			this.elContainer36.Location = new System.Drawing.Point (96, 141);
			this.elContainer36.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer36.Name = "elContainer36";
			this.elContainer36.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer36.Size = new System.Drawing.Size (33, 33);
			this.elContainer36.TabIndex = 56;
			this.elContainer36.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnWhiteEnd
			//
			this.btnWhiteEnd.BackColor = System.Drawing.Color.White;
			this.btnWhiteEnd.Location = new System.Drawing.Point (5, 5);
			this.btnWhiteEnd.Name = "btnWhiteEnd";
			this.btnWhiteEnd.Size = new System.Drawing.Size (23, 23);
			this.btnWhiteEnd.TabIndex = 14;
			this.btnWhiteEnd.UseVisualStyleBackColor = false;
			this.btnWhiteEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer37
			//
			this.elContainer37.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer37.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer37.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer37.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer37.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer37.Controls.Add (this.btnYellowEnd);
			this.elContainer37.Location = new System.Drawing.Point (141, 141);
			this.elContainer37.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer37.Name = "elContainer37";
			this.elContainer37.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer37.Size = new System.Drawing.Size (33, 33);
			this.elContainer37.TabIndex = 57;
			this.elContainer37.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnYellowEnd
			//
			this.btnYellowEnd.BackColor = System.Drawing.Color.Yellow;
			this.btnYellowEnd.Location = new System.Drawing.Point (5, 5);
			this.btnYellowEnd.Name = "btnYellowEnd";
			this.btnYellowEnd.Size = new System.Drawing.Size (23, 23);
			this.btnYellowEnd.TabIndex = 15;
			this.btnYellowEnd.UseVisualStyleBackColor = false;
			this.btnYellowEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer38
			//
			this.elContainer38.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer38.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer38.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer38.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer38.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer38.Controls.Add (this.btnLightGrayEnd);
			this.elContainer38.Location = new System.Drawing.Point (6, 186);
			this.elContainer38.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer38.Name = "elContainer38";
			this.elContainer38.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer38.Size = new System.Drawing.Size (33, 33);
			this.elContainer38.TabIndex = 58;
			this.elContainer38.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnLightGrayEnd
			//
			this.btnLightGrayEnd.BackColor = System.Drawing.Color.LightGray;
			this.btnLightGrayEnd.Location = new System.Drawing.Point (5, 5);
			this.btnLightGrayEnd.Name = "btnLightGrayEnd";
			this.btnLightGrayEnd.Size = new System.Drawing.Size (23, 23);
			this.btnLightGrayEnd.TabIndex = 16;
			this.btnLightGrayEnd.UseVisualStyleBackColor = false;
			this.btnLightGrayEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer39
			//
			this.elContainer39.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer39.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer39.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer39.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer39.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer39.Controls.Add (this.btnLightCyanEnd);
			this.elContainer39.Location = new System.Drawing.Point (51, 186);
			this.elContainer39.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer39.Name = "elContainer39";
			this.elContainer39.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer39.Size = new System.Drawing.Size (33, 33);
			this.elContainer39.TabIndex = 59;
			this.elContainer39.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnLightCyanEnd
			//
			this.btnLightCyanEnd.BackColor = System.Drawing.Color.LightCyan;
			this.btnLightCyanEnd.Location = new System.Drawing.Point (5, 5);
			this.btnLightCyanEnd.Name = "btnLightCyanEnd";
			this.btnLightCyanEnd.Size = new System.Drawing.Size (23, 23);
			this.btnLightCyanEnd.TabIndex = 17;
			this.btnLightCyanEnd.UseVisualStyleBackColor = false;
			this.btnLightCyanEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer40
			//
			this.elContainer40.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer40.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer40.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer40.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer40.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer40.Controls.Add (this.btnOrangeEnd);
			this.elContainer40.Location = new System.Drawing.Point (96, 186);
			this.elContainer40.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer40.Name = "elContainer40";
			this.elContainer40.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer40.Size = new System.Drawing.Size (33, 33);
			this.elContainer40.TabIndex = 60;
			this.elContainer40.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnOrangeEnd
			//
			this.btnOrangeEnd.BackColor = System.Drawing.Color.Orange;
			this.btnOrangeEnd.Location = new System.Drawing.Point (5, 5);
			this.btnOrangeEnd.Name = "btnOrangeEnd";
			this.btnOrangeEnd.Size = new System.Drawing.Size (23, 23);
			this.btnOrangeEnd.TabIndex = 18;
			this.btnOrangeEnd.UseVisualStyleBackColor = false;
			this.btnOrangeEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//elContainer41
			//
			this.elContainer41.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer41.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer41.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer41.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer41.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer41.Controls.Add (this.btnDefaultEnd);
			this.elContainer41.Location = new System.Drawing.Point (141, 186);
			this.elContainer41.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer41.Name = "elContainer41";
			this.elContainer41.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer41.Size = new System.Drawing.Size (33, 33);
			this.elContainer41.TabIndex = 61;
			this.elContainer41.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnDefaultEnd
			//
			this.btnDefaultEnd.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnDefaultEnd.Location = new System.Drawing.Point (5, 5);
			this.btnDefaultEnd.Name = "btnDefaultEnd";
			this.btnDefaultEnd.Size = new System.Drawing.Size (23, 23);
			this.btnDefaultEnd.TabIndex = 19;
			this.btnDefaultEnd.UseVisualStyleBackColor = false;
			this.btnDefaultEnd.Click += new System.EventHandler (this.btnEndColor_Click);
			//
			//label2
			//
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Location = new System.Drawing.Point (3, 16);
			this.label2.Margin = new System.Windows.Forms.Padding (3, 5, 3, 5);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size (186, 26);
			this.label2.TabIndex = 2;
			this.label2.Text = "End Color";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			//btnLightGrayStart
			//
			this.btnLightGrayStart.BackColor = System.Drawing.Color.LightGray;
			this.btnLightGrayStart.Location = new System.Drawing.Point (5, 5);
			this.btnLightGrayStart.Name = "btnLightGrayStart";
			this.btnLightGrayStart.Size = new System.Drawing.Size (23, 23);
			this.btnLightGrayStart.TabIndex = 16;
			this.btnLightGrayStart.UseVisualStyleBackColor = false;
			this.btnLightGrayStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//btnLightCyanStart
			//
			this.btnLightCyanStart.BackColor = System.Drawing.Color.LightCyan;
			this.btnLightCyanStart.Location = new System.Drawing.Point (5, 5);
			this.btnLightCyanStart.Name = "btnLightCyanStart";
			this.btnLightCyanStart.Size = new System.Drawing.Size (23, 23);
			this.btnLightCyanStart.TabIndex = 17;
			this.btnLightCyanStart.UseVisualStyleBackColor = false;
			this.btnLightCyanStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//btnOrangeStart
			//
			this.btnOrangeStart.BackColor = System.Drawing.Color.Orange;
			this.btnOrangeStart.Location = new System.Drawing.Point (5, 5);
			this.btnOrangeStart.Name = "btnOrangeStart";
			this.btnOrangeStart.Size = new System.Drawing.Size (23, 23);
			this.btnOrangeStart.TabIndex = 18;
			this.btnOrangeStart.UseVisualStyleBackColor = false;
			this.btnOrangeStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point (655, 346);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size (75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			//btnSave
			//
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Location = new System.Drawing.Point (538, 346);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size (75, 23);
			this.btnSave.TabIndex = 4;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			//
			//rbBackward
			//
			this.rbBackward.AutoSize = true;
			this.rbBackward.Location = new System.Drawing.Point (18, 147);
			this.rbBackward.Name = "rbBackward";
			this.rbBackward.Size = new System.Drawing.Size (118, 17);
			this.rbBackward.TabIndex = 3;
			this.rbBackward.Tag = "135";
			this.rbBackward.Text = "Backward Diagonal";
			this.rbBackward.UseVisualStyleBackColor = true;
			this.rbBackward.Click += new System.EventHandler (this.rb_CheckedChanged);
			//
			//GroupBox3
			//
			this.GroupBox3.Controls.Add (this.rbBackward);
			this.GroupBox3.Controls.Add (this.rbForward);
			this.GroupBox3.Controls.Add (this.rbVertical);
			this.GroupBox3.Controls.Add (this.rbHorizontal);
			this.GroupBox3.Location = new System.Drawing.Point (813, 36);
			this.GroupBox3.Name = "GroupBox3";
			this.GroupBox3.Size = new System.Drawing.Size (146, 324);
			this.GroupBox3.TabIndex = 6;
			this.GroupBox3.TabStop = false;
			this.GroupBox3.Text = "Gradient Angle";
			//
			//rbForward
			//
			this.rbForward.AutoSize = true;
			this.rbForward.Location = new System.Drawing.Point (18, 106);
			this.rbForward.Name = "rbForward";
			this.rbForward.Size = new System.Drawing.Size (108, 17);
			this.rbForward.TabIndex = 2;
			this.rbForward.Tag = "45";
			this.rbForward.Text = "Forward Diagonal";
			this.rbForward.UseVisualStyleBackColor = true;
			this.rbForward.Click += new System.EventHandler (this.rb_CheckedChanged);
			//
			//rbVertical
			//
			this.rbVertical.AutoSize = true;
			this.rbVertical.Location = new System.Drawing.Point (18, 68);
			this.rbVertical.Name = "rbVertical";
			this.rbVertical.Size = new System.Drawing.Size (60, 17);
			this.rbVertical.TabIndex = 1;
			this.rbVertical.Tag = "90";
			this.rbVertical.Text = "Vertical";
			this.rbVertical.UseVisualStyleBackColor = true;
			this.rbVertical.Click += new System.EventHandler (this.rb_CheckedChanged);
			//
			//rbHorizontal
			//
			this.rbHorizontal.AutoSize = true;
			this.rbHorizontal.Checked = true;
			this.rbHorizontal.Location = new System.Drawing.Point (18, 33);
			this.rbHorizontal.Name = "rbHorizontal";
			this.rbHorizontal.Size = new System.Drawing.Size (115, 17);
			this.rbHorizontal.TabIndex = 0;
			this.rbHorizontal.TabStop = true;
			this.rbHorizontal.Tag = "0";
			this.rbHorizontal.Text = "Horizontal (Default)";
			this.rbHorizontal.UseVisualStyleBackColor = true;
			this.rbHorizontal.Click += new System.EventHandler (this.rb_CheckedChanged);
			//
			//btnWhiteStart
			//
			this.btnWhiteStart.BackColor = System.Drawing.Color.White;
			this.btnWhiteStart.Location = new System.Drawing.Point (5, 5);
			this.btnWhiteStart.Name = "btnWhiteStart";
			this.btnWhiteStart.Size = new System.Drawing.Size (23, 23);
			this.btnWhiteStart.TabIndex = 14;
			this.btnWhiteStart.UseVisualStyleBackColor = false;
			this.btnWhiteStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//btnTealStart
			//
			this.btnTealStart.BackColor = System.Drawing.Color.Teal;
			this.btnTealStart.Location = new System.Drawing.Point (5, 5);
			this.btnTealStart.Name = "btnTealStart";
			this.btnTealStart.Size = new System.Drawing.Size (23, 23);
			this.btnTealStart.TabIndex = 13;
			this.btnTealStart.UseVisualStyleBackColor = false;
			this.btnTealStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//btnSilverStart
			//
			this.btnSilverStart.BackColor = System.Drawing.Color.Silver;
			this.btnSilverStart.Location = new System.Drawing.Point (5, 5);
			this.btnSilverStart.Name = "btnSilverStart";
			this.btnSilverStart.Size = new System.Drawing.Size (23, 23);
			this.btnSilverStart.TabIndex = 12;
			this.btnSilverStart.UseVisualStyleBackColor = false;
			this.btnSilverStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//flpStart
			//
			this.flpStart.Controls.Add (this.elContainer2);
			this.flpStart.Controls.Add (this.elContainer3);
			this.flpStart.Controls.Add (this.elContainer4);
			this.flpStart.Controls.Add (this.elContainer5);
			this.flpStart.Controls.Add (this.elContainer6);
			this.flpStart.Controls.Add (this.elContainer7);
			this.flpStart.Controls.Add (this.elContainer8);
			this.flpStart.Controls.Add (this.elContainer9);
			this.flpStart.Controls.Add (this.elContainer10);
			this.flpStart.Controls.Add (this.elContainer11);
			this.flpStart.Controls.Add (this.elContainer12);
			this.flpStart.Controls.Add (this.elContainer13);
			this.flpStart.Controls.Add (this.elContainer14);
			this.flpStart.Controls.Add (this.elContainer15);
			this.flpStart.Controls.Add (this.elContainer16);
			this.flpStart.Controls.Add (this.elContainer17);
			this.flpStart.Controls.Add (this.elContainer18);
			this.flpStart.Controls.Add (this.elContainer19);
			this.flpStart.Controls.Add (this.elContainer20);
			this.flpStart.Controls.Add (this.elContainer21);
			this.flpStart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flpStart.Location = new System.Drawing.Point (3, 42);
			this.flpStart.Name = "flpStart";
			this.flpStart.Size = new System.Drawing.Size (186, 252);
			this.flpStart.TabIndex = 0;
			//
			//elContainer2
			//
			this.elContainer2.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer2.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer2.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer2.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer2.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer2.Controls.Add (this.btnAquaStart);
			this.elContainer2.Location = new System.Drawing.Point (6, 6);
			this.elContainer2.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer2.Name = "elContainer2";
			this.elContainer2.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer2.Size = new System.Drawing.Size (33, 33);
			this.elContainer2.TabIndex = 22;
			this.elContainer2.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnAquaStart
			//
			this.btnAquaStart.BackColor = System.Drawing.Color.Aqua;
			this.btnAquaStart.Font = new System.Drawing.Font ("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte (0));
			this.btnAquaStart.Location = new System.Drawing.Point (5, 5);
			this.btnAquaStart.Name = "btnAquaStart";
			this.btnAquaStart.Size = new System.Drawing.Size (23, 23);
			this.btnAquaStart.TabIndex = 0;
			this.btnAquaStart.UseVisualStyleBackColor = false;
			this.btnAquaStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer3
			//
			this.elContainer3.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer3.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer3.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer3.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer3.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer3.Controls.Add (this.btnBlueStart);
			this.elContainer3.Location = new System.Drawing.Point (51, 6);
			this.elContainer3.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer3.Name = "elContainer3";
			this.elContainer3.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer3.Size = new System.Drawing.Size (33, 33);
			this.elContainer3.TabIndex = 23;
			this.elContainer3.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnBlueStart
			//
			this.btnBlueStart.BackColor = System.Drawing.Color.Blue;
			this.btnBlueStart.Location = new System.Drawing.Point (5, 5);
			this.btnBlueStart.Name = "btnBlueStart";
			this.btnBlueStart.Size = new System.Drawing.Size (23, 23);
			this.btnBlueStart.TabIndex = 1;
			this.btnBlueStart.UseVisualStyleBackColor = false;
			this.btnBlueStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer4
			//
			this.elContainer4.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer4.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer4.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer4.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer4.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer4.Controls.Add (this.btnBrownStart);
			this.elContainer4.Location = new System.Drawing.Point (96, 6);
			this.elContainer4.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer4.Name = "elContainer4";
			this.elContainer4.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer4.Size = new System.Drawing.Size (33, 33);
			this.elContainer4.TabIndex = 24;
			this.elContainer4.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnBrownStart
			//
			this.btnBrownStart.BackColor = System.Drawing.Color.Brown;
			this.btnBrownStart.Location = new System.Drawing.Point (5, 5);
			this.btnBrownStart.Name = "btnBrownStart";
			this.btnBrownStart.Size = new System.Drawing.Size (23, 23);
			this.btnBrownStart.TabIndex = 2;
			this.btnBrownStart.UseVisualStyleBackColor = false;
			this.btnBrownStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer5
			//
			this.elContainer5.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer5.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer5.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer5.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer5.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer5.Controls.Add (this.btnFuchsiaStart);
			this.elContainer5.Location = new System.Drawing.Point (141, 6);
			this.elContainer5.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer5.Name = "elContainer5";
			this.elContainer5.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer5.Size = new System.Drawing.Size (33, 33);
			this.elContainer5.TabIndex = 25;
			this.elContainer5.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnFuchsiaStart
			//
			this.btnFuchsiaStart.BackColor = System.Drawing.Color.Fuchsia;
			this.btnFuchsiaStart.Location = new System.Drawing.Point (5, 5);
			this.btnFuchsiaStart.Name = "btnFuchsiaStart";
			this.btnFuchsiaStart.Size = new System.Drawing.Size (23, 23);
			this.btnFuchsiaStart.TabIndex = 3;
			this.btnFuchsiaStart.UseVisualStyleBackColor = false;
			this.btnFuchsiaStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer6
			//
			this.elContainer6.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer6.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer6.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer6.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer6.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer6.Controls.Add (this.btnGrayStart);
			this.elContainer6.Location = new System.Drawing.Point (6, 51);
			this.elContainer6.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer6.Name = "elContainer6";
			this.elContainer6.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer6.Size = new System.Drawing.Size (33, 33);
			this.elContainer6.TabIndex = 26;
			this.elContainer6.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnGrayStart
			//
			this.btnGrayStart.BackColor = System.Drawing.Color.Gray;
			this.btnGrayStart.Location = new System.Drawing.Point (5, 5);
			this.btnGrayStart.Name = "btnGrayStart";
			this.btnGrayStart.Size = new System.Drawing.Size (23, 23);
			this.btnGrayStart.TabIndex = 4;
			this.btnGrayStart.UseVisualStyleBackColor = false;
			this.btnGrayStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer7
			//
			this.elContainer7.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer7.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer7.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer7.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer7.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer7.Controls.Add (this.btnGreenStart);
			this.elContainer7.Location = new System.Drawing.Point (51, 51);
			this.elContainer7.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer7.Name = "elContainer7";
			this.elContainer7.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer7.Size = new System.Drawing.Size (33, 33);
			this.elContainer7.TabIndex = 27;
			this.elContainer7.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnGreenStart
			//
			this.btnGreenStart.BackColor = System.Drawing.Color.Green;
			this.btnGreenStart.Location = new System.Drawing.Point (5, 5);
			this.btnGreenStart.Name = "btnGreenStart";
			this.btnGreenStart.Size = new System.Drawing.Size (23, 23);
			this.btnGreenStart.TabIndex = 5;
			this.btnGreenStart.UseVisualStyleBackColor = false;
			this.btnGreenStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer8
			//
			this.elContainer8.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer8.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer8.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer8.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer8.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer8.Controls.Add (this.btnLimeStart);
			this.elContainer8.Location = new System.Drawing.Point (96, 51);
			this.elContainer8.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer8.Name = "elContainer8";
			this.elContainer8.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer8.Size = new System.Drawing.Size (33, 33);
			this.elContainer8.TabIndex = 28;
			this.elContainer8.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnLimeStart
			//
			this.btnLimeStart.BackColor = System.Drawing.Color.Lime;
			this.btnLimeStart.Location = new System.Drawing.Point (5, 5);
			this.btnLimeStart.Name = "btnLimeStart";
			this.btnLimeStart.Size = new System.Drawing.Size (23, 23);
			this.btnLimeStart.TabIndex = 6;
			this.btnLimeStart.UseVisualStyleBackColor = false;
			this.btnLimeStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer9
			//
			this.elContainer9.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer9.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer9.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer9.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer9.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer9.Controls.Add (this.btnMaroonStart);
			this.elContainer9.Location = new System.Drawing.Point (141, 51);
			this.elContainer9.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer9.Name = "elContainer9";
			this.elContainer9.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer9.Size = new System.Drawing.Size (33, 33);
			this.elContainer9.TabIndex = 29;
			this.elContainer9.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnMaroonStart
			//
			this.btnMaroonStart.BackColor = System.Drawing.Color.Maroon;
			this.btnMaroonStart.Location = new System.Drawing.Point (5, 5);
			this.btnMaroonStart.Name = "btnMaroonStart";
			this.btnMaroonStart.Size = new System.Drawing.Size (23, 23);
			this.btnMaroonStart.TabIndex = 7;
			this.btnMaroonStart.UseVisualStyleBackColor = false;
			this.btnMaroonStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer10
			//
			this.elContainer10.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer10.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer10.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer10.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer10.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer10.Controls.Add (this.btnNavyStart);
			this.elContainer10.Location = new System.Drawing.Point (6, 96);
			this.elContainer10.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer10.Name = "elContainer10";
			this.elContainer10.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer10.Size = new System.Drawing.Size (33, 33);
			this.elContainer10.TabIndex = 30;
			this.elContainer10.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnNavyStart
			//
			this.btnNavyStart.BackColor = System.Drawing.Color.Navy;
			this.btnNavyStart.Location = new System.Drawing.Point (5, 5);
			this.btnNavyStart.Name = "btnNavyStart";
			this.btnNavyStart.Size = new System.Drawing.Size (23, 23);
			this.btnNavyStart.TabIndex = 8;
			this.btnNavyStart.UseVisualStyleBackColor = false;
			this.btnNavyStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer11
			//
			this.elContainer11.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer11.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer11.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer11.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer11.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer11.Controls.Add (this.btnOliveStart);
			this.elContainer11.Location = new System.Drawing.Point (51, 96);
			this.elContainer11.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer11.Name = "elContainer11";
			this.elContainer11.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer11.Size = new System.Drawing.Size (33, 33);
			this.elContainer11.TabIndex = 31;
			this.elContainer11.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnOliveStart
			//
			this.btnOliveStart.BackColor = System.Drawing.Color.Olive;
			this.btnOliveStart.Location = new System.Drawing.Point (5, 5);
			this.btnOliveStart.Name = "btnOliveStart";
			this.btnOliveStart.Size = new System.Drawing.Size (23, 23);
			this.btnOliveStart.TabIndex = 9;
			this.btnOliveStart.UseVisualStyleBackColor = false;
			this.btnOliveStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer12
			//
			this.elContainer12.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer12.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer12.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer12.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer12.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer12.Controls.Add (this.btnPurpleStart);
			this.elContainer12.Location = new System.Drawing.Point (96, 96);
			this.elContainer12.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer12.Name = "elContainer12";
			this.elContainer12.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer12.Size = new System.Drawing.Size (33, 33);
			this.elContainer12.TabIndex = 32;
			this.elContainer12.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnPurpleStart
			//
			this.btnPurpleStart.BackColor = System.Drawing.Color.Purple;
			this.btnPurpleStart.Location = new System.Drawing.Point (5, 5);
			this.btnPurpleStart.Name = "btnPurpleStart";
			this.btnPurpleStart.Size = new System.Drawing.Size (23, 23);
			this.btnPurpleStart.TabIndex = 10;
			this.btnPurpleStart.UseVisualStyleBackColor = false;
			this.btnPurpleStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer13
			//
			this.elContainer13.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer13.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer13.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer13.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer13.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer13.Controls.Add (this.btnRedStart);
			this.elContainer13.Location = new System.Drawing.Point (141, 96);
			this.elContainer13.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer13.Name = "elContainer13";
			this.elContainer13.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer13.Size = new System.Drawing.Size (33, 33);
			this.elContainer13.TabIndex = 33;
			this.elContainer13.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnRedStart
			//
			this.btnRedStart.BackColor = System.Drawing.Color.Red;
			this.btnRedStart.Location = new System.Drawing.Point (5, 5);
			this.btnRedStart.Name = "btnRedStart";
			this.btnRedStart.Size = new System.Drawing.Size (23, 23);
			this.btnRedStart.TabIndex = 11;
			this.btnRedStart.UseVisualStyleBackColor = false;
			this.btnRedStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//elContainer14
			//
			this.elContainer14.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer14.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer14.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer14.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer14.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer14.Controls.Add (this.btnSilverStart);
			this.elContainer14.Location = new System.Drawing.Point (6, 141);
			this.elContainer14.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer14.Name = "elContainer14";
			this.elContainer14.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer14.Size = new System.Drawing.Size (33, 33);
			this.elContainer14.TabIndex = 34;
			this.elContainer14.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//elContainer15
			//
			this.elContainer15.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer15.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer15.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer15.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer15.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer15.Controls.Add (this.btnTealStart);
			this.elContainer15.Location = new System.Drawing.Point (51, 141);
			this.elContainer15.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer15.Name = "elContainer15";
			this.elContainer15.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer15.Size = new System.Drawing.Size (33, 33);
			this.elContainer15.TabIndex = 35;
			this.elContainer15.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//elContainer16
			//
			this.elContainer16.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer16.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer16.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer16.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer16.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer16.Controls.Add (this.btnWhiteStart);
			this.elContainer16.Location = new System.Drawing.Point (96, 141);
			this.elContainer16.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer16.Name = "elContainer16";
			this.elContainer16.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer16.Size = new System.Drawing.Size (33, 33);
			this.elContainer16.TabIndex = 36;
			this.elContainer16.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//elContainer17
			//
			this.elContainer17.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer17.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer17.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer17.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer17.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer17.Controls.Add (this.btnYellowStart);
			this.elContainer17.Location = new System.Drawing.Point (141, 141);
			this.elContainer17.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer17.Name = "elContainer17";
			this.elContainer17.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer17.Size = new System.Drawing.Size (33, 33);
			this.elContainer17.TabIndex = 37;
			this.elContainer17.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//elContainer18
			//
			this.elContainer18.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer18.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer18.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer18.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer18.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer18.Controls.Add (this.btnLightGrayStart);
			this.elContainer18.Location = new System.Drawing.Point (6, 186);
			this.elContainer18.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer18.Name = "elContainer18";
			this.elContainer18.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer18.Size = new System.Drawing.Size (33, 33);
			this.elContainer18.TabIndex = 38;
			this.elContainer18.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//elContainer19
			//
			this.elContainer19.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer19.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer19.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer19.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer19.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer19.Controls.Add (this.btnLightCyanStart);
			this.elContainer19.Location = new System.Drawing.Point (51, 186);
			this.elContainer19.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer19.Name = "elContainer19";
			this.elContainer19.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer19.Size = new System.Drawing.Size (33, 33);
			this.elContainer19.TabIndex = 39;
			this.elContainer19.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//elContainer20
			//
			this.elContainer20.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer20.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer20.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer20.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer20.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer20.Controls.Add (this.btnOrangeStart);
			this.elContainer20.Location = new System.Drawing.Point (96, 186);
			this.elContainer20.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer20.Name = "elContainer20";
			this.elContainer20.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer20.Size = new System.Drawing.Size (33, 33);
			this.elContainer20.TabIndex = 40;
			this.elContainer20.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//elContainer21
			//
			this.elContainer21.BackgroundStyle.GradientAngle = 0.0f;
			this.elContainer21.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
			this.elContainer21.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
			this.elContainer21.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			this.elContainer21.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
			this.elContainer21.Controls.Add (this.btnDefaultStart);
			this.elContainer21.Location = new System.Drawing.Point (141, 186);
			this.elContainer21.Margin = new System.Windows.Forms.Padding (6);
			this.elContainer21.Name = "elContainer21";
			this.elContainer21.Padding = new System.Windows.Forms.Padding (4, 3, 4, 3);
			this.elContainer21.Size = new System.Drawing.Size (33, 33);
			this.elContainer21.TabIndex = 41;
			this.elContainer21.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			//
			//btnDefaultStart
			//
			this.btnDefaultStart.BackColor = System.Drawing.Color.SteelBlue;
			this.btnDefaultStart.Font = new System.Drawing.Font ("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte (0));
			this.btnDefaultStart.Location = new System.Drawing.Point (5, 5);
			this.btnDefaultStart.Name = "btnDefaultStart";
			this.btnDefaultStart.Size = new System.Drawing.Size (23, 23);
			this.btnDefaultStart.TabIndex = 21;
			this.btnDefaultStart.UseVisualStyleBackColor = false;
			this.btnDefaultStart.Click += new System.EventHandler (this.btnStartColor_Click);
			//
			//GroupBox1
			//
			this.GroupBox1.Controls.Add (this.flpStart);
			this.GroupBox1.Controls.Add (this.label1);
			this.GroupBox1.Location = new System.Drawing.Point (20, 20);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new System.Drawing.Size (192, 297);
			this.GroupBox1.TabIndex = 5;
			this.GroupBox1.TabStop = false;
			//
			//label1
			//
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Location = new System.Drawing.Point (3, 16);
			this.label1.Margin = new System.Windows.Forms.Padding (3, 5, 3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size (186, 26);
			this.label1.TabIndex = 1;
			this.label1.Text = "Start Color";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			//btnDefault
			//
			this.btnDefault.AutoSize = true;
			this.btnDefault.Location = new System.Drawing.Point (329, 294);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new System.Drawing.Size (91, 23);
			this.btnDefault.TabIndex = 7;
			this.btnDefault.Text = "Restore Default";
			this.btnDefault.UseVisualStyleBackColor = true;
			this.btnDefault.Click += new System.EventHandler (this.btnDefault_Click);
			//
			//label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point (305, 43);
			this.label3.Margin = new System.Windows.Forms.Padding (3, 5, 3, 5);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size (125, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Gradient Pattern Preview";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			//frmColor
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF (6.0f, 13.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size (990, 396);
			this.Controls.Add (this.label3);
			this.Controls.Add (this.btnDefault);
			this.Controls.Add (this.btnCancel);
			this.Controls.Add (this.btnSave);
			this.Controls.Add (this.ElRichPanel1);
			this.Controls.Add (this.GroupBox2);
			this.Controls.Add (this.GroupBox1);
			this.Controls.Add (this.GroupBox3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmColor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Custom Color";
			this.Load += new System.EventHandler (this.frmColor_Load);
			((System.ComponentModel.ISupportInitialize)this.ElRichPanel1).EndInit ();
			this.GroupBox2.ResumeLayout (false);
			this.flpEnd.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer22).EndInit ();
			this.elContainer22.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer23).EndInit ();
			this.elContainer23.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer24).EndInit ();
			this.elContainer24.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer25).EndInit ();
			this.elContainer25.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer26).EndInit ();
			this.elContainer26.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer27).EndInit ();
			this.elContainer27.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer28).EndInit ();
			this.elContainer28.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer29).EndInit ();
			this.elContainer29.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer30).EndInit ();
			this.elContainer30.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer31).EndInit ();
			this.elContainer31.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer32).EndInit ();
			this.elContainer32.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer33).EndInit ();
			this.elContainer33.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer34).EndInit ();
			this.elContainer34.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer35).EndInit ();
			this.elContainer35.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer36).EndInit ();
			this.elContainer36.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer37).EndInit ();
			this.elContainer37.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer38).EndInit ();
			this.elContainer38.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer39).EndInit ();
			this.elContainer39.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer40).EndInit ();
			this.elContainer40.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer41).EndInit ();
			this.elContainer41.ResumeLayout (false);
			this.GroupBox3.ResumeLayout (false);
			this.GroupBox3.PerformLayout ();
			this.flpStart.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer2).EndInit ();
			this.elContainer2.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer3).EndInit ();
			this.elContainer3.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer4).EndInit ();
			this.elContainer4.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer5).EndInit ();
			this.elContainer5.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer6).EndInit ();
			this.elContainer6.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer7).EndInit ();
			this.elContainer7.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer8).EndInit ();
			this.elContainer8.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer9).EndInit ();
			this.elContainer9.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer10).EndInit ();
			this.elContainer10.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer11).EndInit ();
			this.elContainer11.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer12).EndInit ();
			this.elContainer12.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer13).EndInit ();
			this.elContainer13.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer14).EndInit ();
			this.elContainer14.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer15).EndInit ();
			this.elContainer15.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer16).EndInit ();
			this.elContainer16.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer17).EndInit ();
			this.elContainer17.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer18).EndInit ();
			this.elContainer18.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer19).EndInit ();
			this.elContainer19.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer20).EndInit ();
			this.elContainer20.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.elContainer21).EndInit ();
			this.elContainer21.ResumeLayout (false);
			this.GroupBox1.ResumeLayout (false);
			this.ResumeLayout (false);
			this.PerformLayout ();
		}
	}
}
