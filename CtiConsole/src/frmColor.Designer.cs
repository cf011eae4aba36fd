namespace CtiConsole
{
    public class frmColor : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button btnLastStart;
        private System.Windows.Forms.Button btnLastEnd;
        private System.ComponentModel.IContainer components;
        internal Draterio.Windows.Forms.v1.EntryLib.ELRichPanel ElRichPanel1;
        internal System.Windows.Forms.Button btnYellowStart;
        internal System.Windows.Forms.GroupBox GroupBox2;
        internal System.Windows.Forms.FlowLayoutPanel flpEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer22;
        internal System.Windows.Forms.Button btnAquaEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer23;
        internal System.Windows.Forms.Button btnBlueEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer24;
        internal System.Windows.Forms.Button btnBrownEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer25;
        internal System.Windows.Forms.Button btnFuchsiaEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer26;
        internal System.Windows.Forms.Button btnGrayEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer27;
        internal System.Windows.Forms.Button btnGreenEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer28;
        internal System.Windows.Forms.Button btnLimeEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer29;
        internal System.Windows.Forms.Button btnMaroonEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer30;
        internal System.Windows.Forms.Button btnNavyEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer31;
        internal System.Windows.Forms.Button btnOliveEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer32;
        internal System.Windows.Forms.Button btnPurpleEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer33;
        internal System.Windows.Forms.Button btnRedEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer34;
        internal System.Windows.Forms.Button btnSilverEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer35;
        internal System.Windows.Forms.Button btnTealEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer36;
        internal System.Windows.Forms.Button btnWhiteEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer37;
        internal System.Windows.Forms.Button btnYellowEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer38;
        internal System.Windows.Forms.Button btnLightGrayEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer39;
        internal System.Windows.Forms.Button btnLightCyanEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer40;
        internal System.Windows.Forms.Button btnOrangeEnd;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer41;
        internal System.Windows.Forms.Button btnDefaultEnd;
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
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer2;
        internal System.Windows.Forms.Button btnAquaStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer3;
        internal System.Windows.Forms.Button btnBlueStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer4;
        internal System.Windows.Forms.Button btnBrownStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer5;
        internal System.Windows.Forms.Button btnFuchsiaStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer6;
        internal System.Windows.Forms.Button btnGrayStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer7;
        internal System.Windows.Forms.Button btnGreenStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer8;
        internal System.Windows.Forms.Button btnLimeStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer9;
        internal System.Windows.Forms.Button btnMaroonStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer10;
        internal System.Windows.Forms.Button btnNavyStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer11;
        internal System.Windows.Forms.Button btnOliveStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer12;
        internal System.Windows.Forms.Button btnPurpleStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer13;
        internal System.Windows.Forms.Button btnRedStart;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer14;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer15;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer16;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer17;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer18;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer19;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer20;
        private Draterio.Windows.Forms.v1.EntryLib.ELContainer elContainer21;
        internal System.Windows.Forms.Button btnDefaultStart;
        internal System.Windows.Forms.GroupBox GroupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Label label3;


		private System.Drawing.Color _GradientEnd = System.Drawing.Color.LightSteelBlue;
        private float _GradientAngle;

		private System.Drawing.Color _GradientStart = System.Drawing.Color.SteelBlue;
        public frmColor()
		{
			InitializeComponent();

			btnLastStart = this.btnDefaultStart;
			btnLastEnd = this.btnDefaultEnd;
		}

		public float GradientAngle
		{
			get
			{
				return _GradientAngle;
			}
			set
			{
				_GradientAngle = value;
                ElRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = _GradientAngle;
				switch ((int)value) {
					case 90:
						rbVertical.Checked = true;
						break;
					case 45:
						rbForward.Checked = true;
						break;
					case 135:
						rbBackward.Checked = true;
						break;
					default:
						rbHorizontal.Checked = true;
						break;
				}
			}
		}

		public System.Drawing.Color GradientEnd
		{
			get { return btnLastEnd.BackColor; }
			set { _GradientEnd = value; }
		}

		public System.Drawing.Color GradientStart
		{
			get { return btnLastStart.BackColor; }
			set { _GradientStart = value; }
		}

		private void btnStartColor_Click(object sender, System.EventArgs e)
		{
			try {
				((Draterio.Windows.Forms.v1.EntryLib.ELContainer)btnLastStart.Parent).BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;

				btnLastStart = ((System.Windows.Forms.Button)sender);
				((Draterio.Windows.Forms.v1.EntryLib.ELContainer)btnLastStart.Parent).BackgroundStyle.SolidColor = System.Drawing.Color.Yellow;

				ElRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = btnLastStart.BackColor;

			} catch (System.Exception ex) {
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		private void btnEndColor_Click(object sender, System.EventArgs e)
		{
			try {
				((Draterio.Windows.Forms.v1.EntryLib.ELContainer)btnLastEnd.Parent).BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;

				btnLastEnd = ((System.Windows.Forms.Button)sender);
				((Draterio.Windows.Forms.v1.EntryLib.ELContainer)btnLastEnd.Parent).BackgroundStyle.SolidColor = System.Drawing.Color.Yellow;

				ElRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = btnLastEnd.BackColor;
			} catch (System.Exception ex) 
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		private void rb_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
                if (((System.Windows.Forms.RadioButton)sender).Checked) 
				{
                    int _angle = System.Convert.ToInt32(((System.Windows.Forms.RadioButton)sender).Tag);

                    ElRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = _angle;
					_GradientAngle = _angle;
				}
			} catch (System.Exception ex) {
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		private void frmColor_Load(object sender, System.EventArgs e)
		{
			try 
			{
				foreach (System.Windows.Forms.Control _ctl in flpEnd.Controls) 
				{
					if (_ctl is Draterio.Windows.Forms.v1.EntryLib.ELContainer) 
					{
						foreach (System.Windows.Forms.Control _ctl2 in _ctl.Controls) 
						{
							if (_ctl2 is System.Windows.Forms.Button) 
							{
								if (_ctl2.BackColor.ToArgb() == _GradientEnd.ToArgb()) 
								{
									((System.Windows.Forms.Button)_ctl2).PerformClick();
									break;
								}
							}
						}
					}
				}

				foreach (System.Windows.Forms.Control _ctl in flpStart.Controls) 
				{
					if (_ctl is Draterio.Windows.Forms.v1.EntryLib.ELContainer) 
					{
						foreach (System.Windows.Forms.Control _ctl2 in _ctl.Controls) 
						{
							if (_ctl2 is System.Windows.Forms.Button) 
							{
								if (_ctl2.BackColor.ToArgb() == _GradientStart.ToArgb()) 
								{
									((System.Windows.Forms.Button)_ctl2).PerformClick();
									break;
								}
							}
						}
					}
				}
			} catch (System.Exception ex) 
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		private void btnDefault_Click(object sender, System.EventArgs e)
		{
			try 
			{
				btnDefaultStart.PerformClick();
				btnDefaultEnd.PerformClick();
			} catch (System.Exception ex) 
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		protected override void Dispose(bool disposing)
		{ 
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmColor));
            this.ElRichPanel1 = new Draterio.Windows.Forms.v1.EntryLib.ELRichPanel();
            this.btnYellowStart = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.GroupBox2 = new System.Windows.Forms.GroupBox();
            this.flpEnd = new System.Windows.Forms.FlowLayoutPanel();
            this.elContainer22 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnAquaEnd = new System.Windows.Forms.Button();
            this.elContainer23 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnBlueEnd = new System.Windows.Forms.Button();
            this.elContainer24 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnBrownEnd = new System.Windows.Forms.Button();
            this.elContainer25 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnFuchsiaEnd = new System.Windows.Forms.Button();
            this.elContainer26 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnGrayEnd = new System.Windows.Forms.Button();
            this.elContainer27 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnGreenEnd = new System.Windows.Forms.Button();
            this.elContainer28 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnLimeEnd = new System.Windows.Forms.Button();
            this.elContainer29 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnMaroonEnd = new System.Windows.Forms.Button();
            this.elContainer30 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnNavyEnd = new System.Windows.Forms.Button();
            this.elContainer31 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnOliveEnd = new System.Windows.Forms.Button();
            this.elContainer32 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnPurpleEnd = new System.Windows.Forms.Button();
            this.elContainer33 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnRedEnd = new System.Windows.Forms.Button();
            this.elContainer34 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnSilverEnd = new System.Windows.Forms.Button();
            this.elContainer35 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnTealEnd = new System.Windows.Forms.Button();
            this.elContainer36 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnWhiteEnd = new System.Windows.Forms.Button();
            this.elContainer37 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnYellowEnd = new System.Windows.Forms.Button();
            this.elContainer38 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnLightGrayEnd = new System.Windows.Forms.Button();
            this.elContainer39 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnLightCyanEnd = new System.Windows.Forms.Button();
            this.elContainer40 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnOrangeEnd = new System.Windows.Forms.Button();
            this.elContainer41 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnDefaultEnd = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnLightGrayStart = new System.Windows.Forms.Button();
            this.btnLightCyanStart = new System.Windows.Forms.Button();
            this.btnOrangeStart = new System.Windows.Forms.Button();
            this.GroupBox3 = new System.Windows.Forms.GroupBox();
            this.rbBackward = new System.Windows.Forms.RadioButton();
            this.rbForward = new System.Windows.Forms.RadioButton();
            this.rbVertical = new System.Windows.Forms.RadioButton();
            this.rbHorizontal = new System.Windows.Forms.RadioButton();
            this.btnWhiteStart = new System.Windows.Forms.Button();
            this.btnTealStart = new System.Windows.Forms.Button();
            this.btnSilverStart = new System.Windows.Forms.Button();
            this.flpStart = new System.Windows.Forms.FlowLayoutPanel();
            this.elContainer2 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnAquaStart = new System.Windows.Forms.Button();
            this.elContainer3 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnBlueStart = new System.Windows.Forms.Button();
            this.elContainer4 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnBrownStart = new System.Windows.Forms.Button();
            this.elContainer5 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnFuchsiaStart = new System.Windows.Forms.Button();
            this.elContainer6 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnGrayStart = new System.Windows.Forms.Button();
            this.elContainer7 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnGreenStart = new System.Windows.Forms.Button();
            this.elContainer8 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnLimeStart = new System.Windows.Forms.Button();
            this.elContainer9 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnMaroonStart = new System.Windows.Forms.Button();
            this.elContainer10 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnNavyStart = new System.Windows.Forms.Button();
            this.elContainer11 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnOliveStart = new System.Windows.Forms.Button();
            this.elContainer12 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnPurpleStart = new System.Windows.Forms.Button();
            this.elContainer13 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnRedStart = new System.Windows.Forms.Button();
            this.elContainer14 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.elContainer15 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.elContainer16 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.elContainer17 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.elContainer18 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.elContainer19 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.elContainer20 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.elContainer21 = new Draterio.Windows.Forms.v1.EntryLib.ELContainer();
            this.btnDefaultStart = new System.Windows.Forms.Button();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnDefault = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ElRichPanel1)).BeginInit();
            this.GroupBox2.SuspendLayout();
            this.flpEnd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer22)).BeginInit();
            this.elContainer22.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer23)).BeginInit();
            this.elContainer23.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer24)).BeginInit();
            this.elContainer24.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer25)).BeginInit();
            this.elContainer25.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer26)).BeginInit();
            this.elContainer26.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer27)).BeginInit();
            this.elContainer27.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer28)).BeginInit();
            this.elContainer28.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer29)).BeginInit();
            this.elContainer29.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer30)).BeginInit();
            this.elContainer30.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer31)).BeginInit();
            this.elContainer31.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer32)).BeginInit();
            this.elContainer32.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer33)).BeginInit();
            this.elContainer33.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer34)).BeginInit();
            this.elContainer34.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer35)).BeginInit();
            this.elContainer35.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer36)).BeginInit();
            this.elContainer36.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer37)).BeginInit();
            this.elContainer37.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer38)).BeginInit();
            this.elContainer38.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer39)).BeginInit();
            this.elContainer39.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer40)).BeginInit();
            this.elContainer40.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer41)).BeginInit();
            this.elContainer41.SuspendLayout();
            this.GroupBox3.SuspendLayout();
            this.flpStart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer2)).BeginInit();
            this.elContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer3)).BeginInit();
            this.elContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer4)).BeginInit();
            this.elContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer5)).BeginInit();
            this.elContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer6)).BeginInit();
            this.elContainer6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer7)).BeginInit();
            this.elContainer7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer8)).BeginInit();
            this.elContainer8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer9)).BeginInit();
            this.elContainer9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer10)).BeginInit();
            this.elContainer10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer11)).BeginInit();
            this.elContainer11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer12)).BeginInit();
            this.elContainer12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer13)).BeginInit();
            this.elContainer13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer14)).BeginInit();
            this.elContainer14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer15)).BeginInit();
            this.elContainer15.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer16)).BeginInit();
            this.elContainer16.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer17)).BeginInit();
            this.elContainer17.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer18)).BeginInit();
            this.elContainer18.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer19)).BeginInit();
            this.elContainer19.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer20)).BeginInit();
            this.elContainer20.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.elContainer21)).BeginInit();
            this.elContainer21.SuspendLayout();
            this.GroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ElRichPanel1
            // 
            this.ElRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = 0F;
            this.ElRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.LightSteelBlue;
            this.ElRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.SteelBlue;
            this.ElRichPanel1.ContainerStyle.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            this.ElRichPanel1.Expanded = true;
            this.ElRichPanel1.FooterStyle.BackgroundStyle.GradientAngle = 45F;
            this.ElRichPanel1.FooterStyle.FlashStyle.GradientAngle = 0F;
            this.ElRichPanel1.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.ElRichPanel1.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.ElRichPanel1.FooterStyle.TextStyle.Text = resources.GetString("resource.Text");
            this.ElRichPanel1.FooterStyle.Visible = false;
            this.ElRichPanel1.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.ElRichPanel1.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.ElRichPanel1.HeaderStyle.Height = 24;
            this.ElRichPanel1.HeaderStyle.TextStyle.Text = resources.GetString("resource.Text1");
            this.ElRichPanel1.HeaderStyle.Visible = false;
            resources.ApplyResources(this.ElRichPanel1, "ElRichPanel1");
            this.ElRichPanel1.Name = "ElRichPanel1";
            // 
            // btnYellowStart
            // 
            this.btnYellowStart.BackColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.btnYellowStart, "btnYellowStart");
            this.btnYellowStart.Name = "btnYellowStart";
            this.btnYellowStart.UseVisualStyleBackColor = false;
            this.btnYellowStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // GroupBox2
            // 
            this.GroupBox2.Controls.Add(this.flpEnd);
            this.GroupBox2.Controls.Add(this.label2);
            resources.ApplyResources(this.GroupBox2, "GroupBox2");
            this.GroupBox2.Name = "GroupBox2";
            this.GroupBox2.TabStop = false;
            // 
            // flpEnd
            // 
            this.flpEnd.Controls.Add(this.elContainer22);
            this.flpEnd.Controls.Add(this.elContainer23);
            this.flpEnd.Controls.Add(this.elContainer24);
            this.flpEnd.Controls.Add(this.elContainer25);
            this.flpEnd.Controls.Add(this.elContainer26);
            this.flpEnd.Controls.Add(this.elContainer27);
            this.flpEnd.Controls.Add(this.elContainer28);
            this.flpEnd.Controls.Add(this.elContainer29);
            this.flpEnd.Controls.Add(this.elContainer30);
            this.flpEnd.Controls.Add(this.elContainer31);
            this.flpEnd.Controls.Add(this.elContainer32);
            this.flpEnd.Controls.Add(this.elContainer33);
            this.flpEnd.Controls.Add(this.elContainer34);
            this.flpEnd.Controls.Add(this.elContainer35);
            this.flpEnd.Controls.Add(this.elContainer36);
            this.flpEnd.Controls.Add(this.elContainer37);
            this.flpEnd.Controls.Add(this.elContainer38);
            this.flpEnd.Controls.Add(this.elContainer39);
            this.flpEnd.Controls.Add(this.elContainer40);
            this.flpEnd.Controls.Add(this.elContainer41);
            resources.ApplyResources(this.flpEnd, "flpEnd");
            this.flpEnd.Name = "flpEnd";
            // 
            // elContainer22
            // 
            this.elContainer22.BackgroundStyle.GradientAngle = 0F;
            this.elContainer22.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer22.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer22.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer22.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer22.Controls.Add(this.btnAquaEnd);
            resources.ApplyResources(this.elContainer22, "elContainer22");
            this.elContainer22.Name = "elContainer22";
            this.elContainer22.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnAquaEnd
            // 
            this.btnAquaEnd.BackColor = System.Drawing.Color.Aqua;
            resources.ApplyResources(this.btnAquaEnd, "btnAquaEnd");
            this.btnAquaEnd.Name = "btnAquaEnd";
            this.btnAquaEnd.UseVisualStyleBackColor = false;
            this.btnAquaEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer23
            // 
            this.elContainer23.BackgroundStyle.GradientAngle = 0F;
            this.elContainer23.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer23.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer23.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer23.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer23.Controls.Add(this.btnBlueEnd);
            resources.ApplyResources(this.elContainer23, "elContainer23");
            this.elContainer23.Name = "elContainer23";
            this.elContainer23.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnBlueEnd
            // 
            this.btnBlueEnd.BackColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.btnBlueEnd, "btnBlueEnd");
            this.btnBlueEnd.Name = "btnBlueEnd";
            this.btnBlueEnd.UseVisualStyleBackColor = false;
            this.btnBlueEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer24
            // 
            this.elContainer24.BackgroundStyle.GradientAngle = 0F;
            this.elContainer24.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer24.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer24.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer24.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer24.Controls.Add(this.btnBrownEnd);
            resources.ApplyResources(this.elContainer24, "elContainer24");
            this.elContainer24.Name = "elContainer24";
            this.elContainer24.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnBrownEnd
            // 
            this.btnBrownEnd.BackColor = System.Drawing.Color.Brown;
            resources.ApplyResources(this.btnBrownEnd, "btnBrownEnd");
            this.btnBrownEnd.Name = "btnBrownEnd";
            this.btnBrownEnd.UseVisualStyleBackColor = false;
            this.btnBrownEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer25
            // 
            this.elContainer25.BackgroundStyle.GradientAngle = 0F;
            this.elContainer25.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer25.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer25.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer25.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer25.Controls.Add(this.btnFuchsiaEnd);
            resources.ApplyResources(this.elContainer25, "elContainer25");
            this.elContainer25.Name = "elContainer25";
            this.elContainer25.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnFuchsiaEnd
            // 
            this.btnFuchsiaEnd.BackColor = System.Drawing.Color.Fuchsia;
            resources.ApplyResources(this.btnFuchsiaEnd, "btnFuchsiaEnd");
            this.btnFuchsiaEnd.Name = "btnFuchsiaEnd";
            this.btnFuchsiaEnd.UseVisualStyleBackColor = false;
            this.btnFuchsiaEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer26
            // 
            this.elContainer26.BackgroundStyle.GradientAngle = 0F;
            this.elContainer26.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer26.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer26.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer26.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer26.Controls.Add(this.btnGrayEnd);
            resources.ApplyResources(this.elContainer26, "elContainer26");
            this.elContainer26.Name = "elContainer26";
            this.elContainer26.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnGrayEnd
            // 
            this.btnGrayEnd.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.btnGrayEnd, "btnGrayEnd");
            this.btnGrayEnd.Name = "btnGrayEnd";
            this.btnGrayEnd.UseVisualStyleBackColor = false;
            this.btnGrayEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer27
            // 
            this.elContainer27.BackgroundStyle.GradientAngle = 0F;
            this.elContainer27.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer27.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer27.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer27.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer27.Controls.Add(this.btnGreenEnd);
            resources.ApplyResources(this.elContainer27, "elContainer27");
            this.elContainer27.Name = "elContainer27";
            this.elContainer27.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnGreenEnd
            // 
            this.btnGreenEnd.BackColor = System.Drawing.Color.Green;
            resources.ApplyResources(this.btnGreenEnd, "btnGreenEnd");
            this.btnGreenEnd.Name = "btnGreenEnd";
            this.btnGreenEnd.UseVisualStyleBackColor = false;
            this.btnGreenEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer28
            // 
            this.elContainer28.BackgroundStyle.GradientAngle = 0F;
            this.elContainer28.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer28.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer28.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer28.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer28.Controls.Add(this.btnLimeEnd);
            resources.ApplyResources(this.elContainer28, "elContainer28");
            this.elContainer28.Name = "elContainer28";
            this.elContainer28.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnLimeEnd
            // 
            this.btnLimeEnd.BackColor = System.Drawing.Color.Lime;
            resources.ApplyResources(this.btnLimeEnd, "btnLimeEnd");
            this.btnLimeEnd.Name = "btnLimeEnd";
            this.btnLimeEnd.UseVisualStyleBackColor = false;
            this.btnLimeEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer29
            // 
            this.elContainer29.BackgroundStyle.GradientAngle = 0F;
            this.elContainer29.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer29.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer29.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer29.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer29.Controls.Add(this.btnMaroonEnd);
            resources.ApplyResources(this.elContainer29, "elContainer29");
            this.elContainer29.Name = "elContainer29";
            this.elContainer29.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnMaroonEnd
            // 
            this.btnMaroonEnd.BackColor = System.Drawing.Color.Maroon;
            resources.ApplyResources(this.btnMaroonEnd, "btnMaroonEnd");
            this.btnMaroonEnd.Name = "btnMaroonEnd";
            this.btnMaroonEnd.UseVisualStyleBackColor = false;
            this.btnMaroonEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer30
            // 
            this.elContainer30.BackgroundStyle.GradientAngle = 0F;
            this.elContainer30.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer30.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer30.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer30.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer30.Controls.Add(this.btnNavyEnd);
            resources.ApplyResources(this.elContainer30, "elContainer30");
            this.elContainer30.Name = "elContainer30";
            this.elContainer30.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnNavyEnd
            // 
            this.btnNavyEnd.BackColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.btnNavyEnd, "btnNavyEnd");
            this.btnNavyEnd.Name = "btnNavyEnd";
            this.btnNavyEnd.UseVisualStyleBackColor = false;
            this.btnNavyEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer31
            // 
            this.elContainer31.BackgroundStyle.GradientAngle = 0F;
            this.elContainer31.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer31.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer31.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer31.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer31.Controls.Add(this.btnOliveEnd);
            resources.ApplyResources(this.elContainer31, "elContainer31");
            this.elContainer31.Name = "elContainer31";
            this.elContainer31.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnOliveEnd
            // 
            this.btnOliveEnd.BackColor = System.Drawing.Color.Olive;
            resources.ApplyResources(this.btnOliveEnd, "btnOliveEnd");
            this.btnOliveEnd.Name = "btnOliveEnd";
            this.btnOliveEnd.UseVisualStyleBackColor = false;
            this.btnOliveEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer32
            // 
            this.elContainer32.BackgroundStyle.GradientAngle = 0F;
            this.elContainer32.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer32.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer32.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer32.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer32.Controls.Add(this.btnPurpleEnd);
            resources.ApplyResources(this.elContainer32, "elContainer32");
            this.elContainer32.Name = "elContainer32";
            this.elContainer32.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnPurpleEnd
            // 
            this.btnPurpleEnd.BackColor = System.Drawing.Color.Purple;
            resources.ApplyResources(this.btnPurpleEnd, "btnPurpleEnd");
            this.btnPurpleEnd.Name = "btnPurpleEnd";
            this.btnPurpleEnd.UseVisualStyleBackColor = false;
            this.btnPurpleEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer33
            // 
            this.elContainer33.BackgroundStyle.GradientAngle = 0F;
            this.elContainer33.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer33.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer33.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer33.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer33.Controls.Add(this.btnRedEnd);
            resources.ApplyResources(this.elContainer33, "elContainer33");
            this.elContainer33.Name = "elContainer33";
            this.elContainer33.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnRedEnd
            // 
            this.btnRedEnd.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.btnRedEnd, "btnRedEnd");
            this.btnRedEnd.Name = "btnRedEnd";
            this.btnRedEnd.UseVisualStyleBackColor = false;
            this.btnRedEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer34
            // 
            this.elContainer34.BackgroundStyle.GradientAngle = 0F;
            this.elContainer34.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer34.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer34.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer34.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer34.Controls.Add(this.btnSilverEnd);
            resources.ApplyResources(this.elContainer34, "elContainer34");
            this.elContainer34.Name = "elContainer34";
            this.elContainer34.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnSilverEnd
            // 
            this.btnSilverEnd.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.btnSilverEnd, "btnSilverEnd");
            this.btnSilverEnd.Name = "btnSilverEnd";
            this.btnSilverEnd.UseVisualStyleBackColor = false;
            this.btnSilverEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer35
            // 
            this.elContainer35.BackgroundStyle.GradientAngle = 0F;
            this.elContainer35.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer35.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer35.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer35.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer35.Controls.Add(this.btnTealEnd);
            resources.ApplyResources(this.elContainer35, "elContainer35");
            this.elContainer35.Name = "elContainer35";
            this.elContainer35.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnTealEnd
            // 
            this.btnTealEnd.BackColor = System.Drawing.Color.Teal;
            resources.ApplyResources(this.btnTealEnd, "btnTealEnd");
            this.btnTealEnd.Name = "btnTealEnd";
            this.btnTealEnd.UseVisualStyleBackColor = false;
            this.btnTealEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer36
            // 
            this.elContainer36.BackgroundStyle.GradientAngle = 0F;
            this.elContainer36.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer36.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer36.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer36.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer36.Controls.Add(this.btnWhiteEnd);
            resources.ApplyResources(this.elContainer36, "elContainer36");
            this.elContainer36.Name = "elContainer36";
            this.elContainer36.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnWhiteEnd
            // 
            this.btnWhiteEnd.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnWhiteEnd, "btnWhiteEnd");
            this.btnWhiteEnd.Name = "btnWhiteEnd";
            this.btnWhiteEnd.UseVisualStyleBackColor = false;
            this.btnWhiteEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer37
            // 
            this.elContainer37.BackgroundStyle.GradientAngle = 0F;
            this.elContainer37.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer37.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer37.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer37.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer37.Controls.Add(this.btnYellowEnd);
            resources.ApplyResources(this.elContainer37, "elContainer37");
            this.elContainer37.Name = "elContainer37";
            this.elContainer37.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnYellowEnd
            // 
            this.btnYellowEnd.BackColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(this.btnYellowEnd, "btnYellowEnd");
            this.btnYellowEnd.Name = "btnYellowEnd";
            this.btnYellowEnd.UseVisualStyleBackColor = false;
            this.btnYellowEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer38
            // 
            this.elContainer38.BackgroundStyle.GradientAngle = 0F;
            this.elContainer38.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer38.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer38.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer38.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer38.Controls.Add(this.btnLightGrayEnd);
            resources.ApplyResources(this.elContainer38, "elContainer38");
            this.elContainer38.Name = "elContainer38";
            this.elContainer38.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnLightGrayEnd
            // 
            this.btnLightGrayEnd.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.btnLightGrayEnd, "btnLightGrayEnd");
            this.btnLightGrayEnd.Name = "btnLightGrayEnd";
            this.btnLightGrayEnd.UseVisualStyleBackColor = false;
            this.btnLightGrayEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer39
            // 
            this.elContainer39.BackgroundStyle.GradientAngle = 0F;
            this.elContainer39.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer39.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer39.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer39.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer39.Controls.Add(this.btnLightCyanEnd);
            resources.ApplyResources(this.elContainer39, "elContainer39");
            this.elContainer39.Name = "elContainer39";
            this.elContainer39.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnLightCyanEnd
            // 
            this.btnLightCyanEnd.BackColor = System.Drawing.Color.LightCyan;
            resources.ApplyResources(this.btnLightCyanEnd, "btnLightCyanEnd");
            this.btnLightCyanEnd.Name = "btnLightCyanEnd";
            this.btnLightCyanEnd.UseVisualStyleBackColor = false;
            this.btnLightCyanEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer40
            // 
            this.elContainer40.BackgroundStyle.GradientAngle = 0F;
            this.elContainer40.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer40.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer40.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer40.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer40.Controls.Add(this.btnOrangeEnd);
            resources.ApplyResources(this.elContainer40, "elContainer40");
            this.elContainer40.Name = "elContainer40";
            this.elContainer40.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnOrangeEnd
            // 
            this.btnOrangeEnd.BackColor = System.Drawing.Color.Orange;
            resources.ApplyResources(this.btnOrangeEnd, "btnOrangeEnd");
            this.btnOrangeEnd.Name = "btnOrangeEnd";
            this.btnOrangeEnd.UseVisualStyleBackColor = false;
            this.btnOrangeEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // elContainer41
            // 
            this.elContainer41.BackgroundStyle.GradientAngle = 0F;
            this.elContainer41.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer41.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer41.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer41.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer41.Controls.Add(this.btnDefaultEnd);
            resources.ApplyResources(this.elContainer41, "elContainer41");
            this.elContainer41.Name = "elContainer41";
            this.elContainer41.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnDefaultEnd
            // 
            this.btnDefaultEnd.BackColor = System.Drawing.Color.LightSteelBlue;
            resources.ApplyResources(this.btnDefaultEnd, "btnDefaultEnd");
            this.btnDefaultEnd.Name = "btnDefaultEnd";
            this.btnDefaultEnd.UseVisualStyleBackColor = false;
            this.btnDefaultEnd.Click += new System.EventHandler(this.btnEndColor_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnLightGrayStart
            // 
            this.btnLightGrayStart.BackColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.btnLightGrayStart, "btnLightGrayStart");
            this.btnLightGrayStart.Name = "btnLightGrayStart";
            this.btnLightGrayStart.UseVisualStyleBackColor = false;
            this.btnLightGrayStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // btnLightCyanStart
            // 
            this.btnLightCyanStart.BackColor = System.Drawing.Color.LightCyan;
            resources.ApplyResources(this.btnLightCyanStart, "btnLightCyanStart");
            this.btnLightCyanStart.Name = "btnLightCyanStart";
            this.btnLightCyanStart.UseVisualStyleBackColor = false;
            this.btnLightCyanStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // btnOrangeStart
            // 
            this.btnOrangeStart.BackColor = System.Drawing.Color.Orange;
            resources.ApplyResources(this.btnOrangeStart, "btnOrangeStart");
            this.btnOrangeStart.Name = "btnOrangeStart";
            this.btnOrangeStart.UseVisualStyleBackColor = false;
            this.btnOrangeStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // GroupBox3
            // 
            this.GroupBox3.Controls.Add(this.rbBackward);
            this.GroupBox3.Controls.Add(this.rbForward);
            this.GroupBox3.Controls.Add(this.rbVertical);
            this.GroupBox3.Controls.Add(this.rbHorizontal);
            resources.ApplyResources(this.GroupBox3, "GroupBox3");
            this.GroupBox3.Name = "GroupBox3";
            this.GroupBox3.TabStop = false;
            // 
            // rbBackward
            // 
            resources.ApplyResources(this.rbBackward, "rbBackward");
            this.rbBackward.Name = "rbBackward";
            this.rbBackward.Tag = "135";
            this.rbBackward.UseVisualStyleBackColor = true;
            this.rbBackward.Click += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbForward
            // 
            resources.ApplyResources(this.rbForward, "rbForward");
            this.rbForward.Name = "rbForward";
            this.rbForward.Tag = "45";
            this.rbForward.UseVisualStyleBackColor = true;
            this.rbForward.Click += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbVertical
            // 
            resources.ApplyResources(this.rbVertical, "rbVertical");
            this.rbVertical.Name = "rbVertical";
            this.rbVertical.Tag = "90";
            this.rbVertical.UseVisualStyleBackColor = true;
            this.rbVertical.Click += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbHorizontal
            // 
            resources.ApplyResources(this.rbHorizontal, "rbHorizontal");
            this.rbHorizontal.Checked = true;
            this.rbHorizontal.Name = "rbHorizontal";
            this.rbHorizontal.TabStop = true;
            this.rbHorizontal.Tag = "0";
            this.rbHorizontal.UseVisualStyleBackColor = true;
            this.rbHorizontal.Click += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // btnWhiteStart
            // 
            this.btnWhiteStart.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnWhiteStart, "btnWhiteStart");
            this.btnWhiteStart.Name = "btnWhiteStart";
            this.btnWhiteStart.UseVisualStyleBackColor = false;
            this.btnWhiteStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // btnTealStart
            // 
            this.btnTealStart.BackColor = System.Drawing.Color.Teal;
            resources.ApplyResources(this.btnTealStart, "btnTealStart");
            this.btnTealStart.Name = "btnTealStart";
            this.btnTealStart.UseVisualStyleBackColor = false;
            this.btnTealStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // btnSilverStart
            // 
            this.btnSilverStart.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.btnSilverStart, "btnSilverStart");
            this.btnSilverStart.Name = "btnSilverStart";
            this.btnSilverStart.UseVisualStyleBackColor = false;
            this.btnSilverStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // flpStart
            // 
            this.flpStart.Controls.Add(this.elContainer2);
            this.flpStart.Controls.Add(this.elContainer3);
            this.flpStart.Controls.Add(this.elContainer4);
            this.flpStart.Controls.Add(this.elContainer5);
            this.flpStart.Controls.Add(this.elContainer6);
            this.flpStart.Controls.Add(this.elContainer7);
            this.flpStart.Controls.Add(this.elContainer8);
            this.flpStart.Controls.Add(this.elContainer9);
            this.flpStart.Controls.Add(this.elContainer10);
            this.flpStart.Controls.Add(this.elContainer11);
            this.flpStart.Controls.Add(this.elContainer12);
            this.flpStart.Controls.Add(this.elContainer13);
            this.flpStart.Controls.Add(this.elContainer14);
            this.flpStart.Controls.Add(this.elContainer15);
            this.flpStart.Controls.Add(this.elContainer16);
            this.flpStart.Controls.Add(this.elContainer17);
            this.flpStart.Controls.Add(this.elContainer18);
            this.flpStart.Controls.Add(this.elContainer19);
            this.flpStart.Controls.Add(this.elContainer20);
            this.flpStart.Controls.Add(this.elContainer21);
            resources.ApplyResources(this.flpStart, "flpStart");
            this.flpStart.Name = "flpStart";
            // 
            // elContainer2
            // 
            this.elContainer2.BackgroundStyle.GradientAngle = 0F;
            this.elContainer2.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer2.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer2.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer2.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer2.Controls.Add(this.btnAquaStart);
            resources.ApplyResources(this.elContainer2, "elContainer2");
            this.elContainer2.Name = "elContainer2";
            this.elContainer2.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnAquaStart
            // 
            this.btnAquaStart.BackColor = System.Drawing.Color.Aqua;
            resources.ApplyResources(this.btnAquaStart, "btnAquaStart");
            this.btnAquaStart.Name = "btnAquaStart";
            this.btnAquaStart.UseVisualStyleBackColor = false;
            this.btnAquaStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer3
            // 
            this.elContainer3.BackgroundStyle.GradientAngle = 0F;
            this.elContainer3.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer3.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer3.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer3.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer3.Controls.Add(this.btnBlueStart);
            resources.ApplyResources(this.elContainer3, "elContainer3");
            this.elContainer3.Name = "elContainer3";
            this.elContainer3.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnBlueStart
            // 
            this.btnBlueStart.BackColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.btnBlueStart, "btnBlueStart");
            this.btnBlueStart.Name = "btnBlueStart";
            this.btnBlueStart.UseVisualStyleBackColor = false;
            this.btnBlueStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer4
            // 
            this.elContainer4.BackgroundStyle.GradientAngle = 0F;
            this.elContainer4.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer4.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer4.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer4.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer4.Controls.Add(this.btnBrownStart);
            resources.ApplyResources(this.elContainer4, "elContainer4");
            this.elContainer4.Name = "elContainer4";
            this.elContainer4.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnBrownStart
            // 
            this.btnBrownStart.BackColor = System.Drawing.Color.Brown;
            resources.ApplyResources(this.btnBrownStart, "btnBrownStart");
            this.btnBrownStart.Name = "btnBrownStart";
            this.btnBrownStart.UseVisualStyleBackColor = false;
            this.btnBrownStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer5
            // 
            this.elContainer5.BackgroundStyle.GradientAngle = 0F;
            this.elContainer5.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer5.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer5.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer5.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer5.Controls.Add(this.btnFuchsiaStart);
            resources.ApplyResources(this.elContainer5, "elContainer5");
            this.elContainer5.Name = "elContainer5";
            this.elContainer5.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnFuchsiaStart
            // 
            this.btnFuchsiaStart.BackColor = System.Drawing.Color.Fuchsia;
            resources.ApplyResources(this.btnFuchsiaStart, "btnFuchsiaStart");
            this.btnFuchsiaStart.Name = "btnFuchsiaStart";
            this.btnFuchsiaStart.UseVisualStyleBackColor = false;
            this.btnFuchsiaStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer6
            // 
            this.elContainer6.BackgroundStyle.GradientAngle = 0F;
            this.elContainer6.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer6.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer6.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer6.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer6.Controls.Add(this.btnGrayStart);
            resources.ApplyResources(this.elContainer6, "elContainer6");
            this.elContainer6.Name = "elContainer6";
            this.elContainer6.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnGrayStart
            // 
            this.btnGrayStart.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.btnGrayStart, "btnGrayStart");
            this.btnGrayStart.Name = "btnGrayStart";
            this.btnGrayStart.UseVisualStyleBackColor = false;
            this.btnGrayStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer7
            // 
            this.elContainer7.BackgroundStyle.GradientAngle = 0F;
            this.elContainer7.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer7.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer7.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer7.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer7.Controls.Add(this.btnGreenStart);
            resources.ApplyResources(this.elContainer7, "elContainer7");
            this.elContainer7.Name = "elContainer7";
            this.elContainer7.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnGreenStart
            // 
            this.btnGreenStart.BackColor = System.Drawing.Color.Green;
            resources.ApplyResources(this.btnGreenStart, "btnGreenStart");
            this.btnGreenStart.Name = "btnGreenStart";
            this.btnGreenStart.UseVisualStyleBackColor = false;
            this.btnGreenStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer8
            // 
            this.elContainer8.BackgroundStyle.GradientAngle = 0F;
            this.elContainer8.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer8.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer8.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer8.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer8.Controls.Add(this.btnLimeStart);
            resources.ApplyResources(this.elContainer8, "elContainer8");
            this.elContainer8.Name = "elContainer8";
            this.elContainer8.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnLimeStart
            // 
            this.btnLimeStart.BackColor = System.Drawing.Color.Lime;
            resources.ApplyResources(this.btnLimeStart, "btnLimeStart");
            this.btnLimeStart.Name = "btnLimeStart";
            this.btnLimeStart.UseVisualStyleBackColor = false;
            this.btnLimeStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer9
            // 
            this.elContainer9.BackgroundStyle.GradientAngle = 0F;
            this.elContainer9.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer9.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer9.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer9.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer9.Controls.Add(this.btnMaroonStart);
            resources.ApplyResources(this.elContainer9, "elContainer9");
            this.elContainer9.Name = "elContainer9";
            this.elContainer9.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnMaroonStart
            // 
            this.btnMaroonStart.BackColor = System.Drawing.Color.Maroon;
            resources.ApplyResources(this.btnMaroonStart, "btnMaroonStart");
            this.btnMaroonStart.Name = "btnMaroonStart";
            this.btnMaroonStart.UseVisualStyleBackColor = false;
            this.btnMaroonStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer10
            // 
            this.elContainer10.BackgroundStyle.GradientAngle = 0F;
            this.elContainer10.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer10.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer10.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer10.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer10.Controls.Add(this.btnNavyStart);
            resources.ApplyResources(this.elContainer10, "elContainer10");
            this.elContainer10.Name = "elContainer10";
            this.elContainer10.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnNavyStart
            // 
            this.btnNavyStart.BackColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.btnNavyStart, "btnNavyStart");
            this.btnNavyStart.Name = "btnNavyStart";
            this.btnNavyStart.UseVisualStyleBackColor = false;
            this.btnNavyStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer11
            // 
            this.elContainer11.BackgroundStyle.GradientAngle = 0F;
            this.elContainer11.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer11.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer11.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer11.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer11.Controls.Add(this.btnOliveStart);
            resources.ApplyResources(this.elContainer11, "elContainer11");
            this.elContainer11.Name = "elContainer11";
            this.elContainer11.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnOliveStart
            // 
            this.btnOliveStart.BackColor = System.Drawing.Color.Olive;
            resources.ApplyResources(this.btnOliveStart, "btnOliveStart");
            this.btnOliveStart.Name = "btnOliveStart";
            this.btnOliveStart.UseVisualStyleBackColor = false;
            this.btnOliveStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer12
            // 
            this.elContainer12.BackgroundStyle.GradientAngle = 0F;
            this.elContainer12.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer12.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer12.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer12.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer12.Controls.Add(this.btnPurpleStart);
            resources.ApplyResources(this.elContainer12, "elContainer12");
            this.elContainer12.Name = "elContainer12";
            this.elContainer12.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnPurpleStart
            // 
            this.btnPurpleStart.BackColor = System.Drawing.Color.Purple;
            resources.ApplyResources(this.btnPurpleStart, "btnPurpleStart");
            this.btnPurpleStart.Name = "btnPurpleStart";
            this.btnPurpleStart.UseVisualStyleBackColor = false;
            this.btnPurpleStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer13
            // 
            this.elContainer13.BackgroundStyle.GradientAngle = 0F;
            this.elContainer13.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer13.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer13.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer13.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer13.Controls.Add(this.btnRedStart);
            resources.ApplyResources(this.elContainer13, "elContainer13");
            this.elContainer13.Name = "elContainer13";
            this.elContainer13.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnRedStart
            // 
            this.btnRedStart.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.btnRedStart, "btnRedStart");
            this.btnRedStart.Name = "btnRedStart";
            this.btnRedStart.UseVisualStyleBackColor = false;
            this.btnRedStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // elContainer14
            // 
            this.elContainer14.BackgroundStyle.GradientAngle = 0F;
            this.elContainer14.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer14.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer14.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer14.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer14.Controls.Add(this.btnSilverStart);
            resources.ApplyResources(this.elContainer14, "elContainer14");
            this.elContainer14.Name = "elContainer14";
            this.elContainer14.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // elContainer15
            // 
            this.elContainer15.BackgroundStyle.GradientAngle = 0F;
            this.elContainer15.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer15.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer15.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer15.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer15.Controls.Add(this.btnTealStart);
            resources.ApplyResources(this.elContainer15, "elContainer15");
            this.elContainer15.Name = "elContainer15";
            this.elContainer15.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // elContainer16
            // 
            this.elContainer16.BackgroundStyle.GradientAngle = 0F;
            this.elContainer16.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer16.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer16.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer16.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer16.Controls.Add(this.btnWhiteStart);
            resources.ApplyResources(this.elContainer16, "elContainer16");
            this.elContainer16.Name = "elContainer16";
            this.elContainer16.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // elContainer17
            // 
            this.elContainer17.BackgroundStyle.GradientAngle = 0F;
            this.elContainer17.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer17.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer17.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer17.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer17.Controls.Add(this.btnYellowStart);
            resources.ApplyResources(this.elContainer17, "elContainer17");
            this.elContainer17.Name = "elContainer17";
            this.elContainer17.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // elContainer18
            // 
            this.elContainer18.BackgroundStyle.GradientAngle = 0F;
            this.elContainer18.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer18.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer18.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer18.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer18.Controls.Add(this.btnLightGrayStart);
            resources.ApplyResources(this.elContainer18, "elContainer18");
            this.elContainer18.Name = "elContainer18";
            this.elContainer18.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // elContainer19
            // 
            this.elContainer19.BackgroundStyle.GradientAngle = 0F;
            this.elContainer19.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer19.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer19.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer19.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer19.Controls.Add(this.btnLightCyanStart);
            resources.ApplyResources(this.elContainer19, "elContainer19");
            this.elContainer19.Name = "elContainer19";
            this.elContainer19.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // elContainer20
            // 
            this.elContainer20.BackgroundStyle.GradientAngle = 0F;
            this.elContainer20.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer20.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer20.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer20.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer20.Controls.Add(this.btnOrangeStart);
            resources.ApplyResources(this.elContainer20, "elContainer20");
            this.elContainer20.Name = "elContainer20";
            this.elContainer20.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // elContainer21
            // 
            this.elContainer21.BackgroundStyle.GradientAngle = 0F;
            this.elContainer21.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elContainer21.BackgroundStyle.GradientStartColor = System.Drawing.Color.White;
            this.elContainer21.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.elContainer21.BackgroundStyle.SolidColor = System.Drawing.Color.WhiteSmoke;
            this.elContainer21.Controls.Add(this.btnDefaultStart);
            resources.ApplyResources(this.elContainer21, "elContainer21");
            this.elContainer21.Name = "elContainer21";
            this.elContainer21.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Control;
            // 
            // btnDefaultStart
            // 
            this.btnDefaultStart.BackColor = System.Drawing.Color.SteelBlue;
            resources.ApplyResources(this.btnDefaultStart, "btnDefaultStart");
            this.btnDefaultStart.Name = "btnDefaultStart";
            this.btnDefaultStart.UseVisualStyleBackColor = false;
            this.btnDefaultStart.Click += new System.EventHandler(this.btnStartColor_Click);
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.flpStart);
            this.GroupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.GroupBox1, "GroupBox1");
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnDefault
            // 
            resources.ApplyResources(this.btnDefault, "btnDefault");
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // frmColor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.ElRichPanel1);
            this.Controls.Add(this.GroupBox2);
            this.Controls.Add(this.GroupBox1);
            this.Controls.Add(this.GroupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmColor";
            this.Load += new System.EventHandler(this.frmColor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ElRichPanel1)).EndInit();
            this.GroupBox2.ResumeLayout(false);
            this.flpEnd.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer22)).EndInit();
            this.elContainer22.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer23)).EndInit();
            this.elContainer23.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer24)).EndInit();
            this.elContainer24.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer25)).EndInit();
            this.elContainer25.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer26)).EndInit();
            this.elContainer26.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer27)).EndInit();
            this.elContainer27.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer28)).EndInit();
            this.elContainer28.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer29)).EndInit();
            this.elContainer29.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer30)).EndInit();
            this.elContainer30.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer31)).EndInit();
            this.elContainer31.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer32)).EndInit();
            this.elContainer32.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer33)).EndInit();
            this.elContainer33.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer34)).EndInit();
            this.elContainer34.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer35)).EndInit();
            this.elContainer35.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer36)).EndInit();
            this.elContainer36.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer37)).EndInit();
            this.elContainer37.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer38)).EndInit();
            this.elContainer38.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer39)).EndInit();
            this.elContainer39.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer40)).EndInit();
            this.elContainer40.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer41)).EndInit();
            this.elContainer41.ResumeLayout(false);
            this.GroupBox3.ResumeLayout(false);
            this.GroupBox3.PerformLayout();
            this.flpStart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer2)).EndInit();
            this.elContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer3)).EndInit();
            this.elContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer4)).EndInit();
            this.elContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer5)).EndInit();
            this.elContainer5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer6)).EndInit();
            this.elContainer6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer7)).EndInit();
            this.elContainer7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer8)).EndInit();
            this.elContainer8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer9)).EndInit();
            this.elContainer9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer10)).EndInit();
            this.elContainer10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer11)).EndInit();
            this.elContainer11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer12)).EndInit();
            this.elContainer12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer13)).EndInit();
            this.elContainer13.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer14)).EndInit();
            this.elContainer14.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer15)).EndInit();
            this.elContainer15.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer16)).EndInit();
            this.elContainer16.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer17)).EndInit();
            this.elContainer17.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer18)).EndInit();
            this.elContainer18.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer19)).EndInit();
            this.elContainer19.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer20)).EndInit();
            this.elContainer20.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.elContainer21)).EndInit();
            this.elContainer21.ResumeLayout(false);
            this.GroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
    }
}
