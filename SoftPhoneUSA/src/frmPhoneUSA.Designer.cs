namespace SoftPhoneUSA
{
    partial class frmPhoneUSA
    {        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPhoneUSA));
            this.ilSoftKey2 = new System.Windows.Forms.ImageList(this.components);
            this.ilSoftKey3 = new System.Windows.Forms.ImageList(this.components);
            this.ilSoftKey1 = new System.Windows.Forms.ImageList(this.components);
            this.ilExit = new System.Windows.Forms.ImageList(this.components);
            this.ilLineKey = new System.Windows.Forms.ImageList(this.components);
            this.ilMenu = new System.Windows.Forms.ImageList(this.components);
            this.ilFeature = new System.Windows.Forms.ImageList(this.components);
            this.ilHold = new System.Windows.Forms.ImageList(this.components);
            this.ilRecall = new System.Windows.Forms.ImageList(this.components);
            this.ilTransfer = new System.Windows.Forms.ImageList(this.components);
            this.ilCall = new System.Windows.Forms.ImageList(this.components);
            this.ilAnswer = new System.Windows.Forms.ImageList(this.components);
            this.ilSpeaker = new System.Windows.Forms.ImageList(this.components);
            this.ilHook = new System.Windows.Forms.ImageList(this.components);
            this.ilSecurity = new System.Windows.Forms.ImageList(this.components);
            this.ilNW = new System.Windows.Forms.ImageList(this.components);
            this.ilSecurity2 = new System.Windows.Forms.ImageList(this.components);
            this.tlpDisplay = new System.Windows.Forms.TableLayoutPanel();
            this.lblRow4 = new System.Windows.Forms.Label();
            this.lblRow3 = new System.Windows.Forms.Label();
            this.lblRow2 = new System.Windows.Forms.Label();
            this.lblRow1 = new System.Windows.Forms.Label();
            this.ilMic = new System.Windows.Forms.ImageList(this.components);
            this.tipPhone = new System.Windows.Forms.ToolTip(this.components);
            this.tmrDemo = new System.Windows.Forms.Timer(this.components);
            this.picClose = new System.Windows.Forms.PictureBox();
            this.btnMenu = new TorvoTix.Controls.PictureButton();
            this.btnSecurity2 = new TorvoTix.Controls.PicListButton();
            this.btnMW = new TorvoTix.Controls.PicListButton();
            this.btnSecurity = new TorvoTix.Controls.PicListButton();
            this.dss60 = new TorvoTix.Controls.PicListButton();
            this.ilDss = new System.Windows.Forms.ImageList(this.components);
            this.dss59 = new TorvoTix.Controls.PicListButton();
            this.dss58 = new TorvoTix.Controls.PicListButton();
            this.dss57 = new TorvoTix.Controls.PicListButton();
            this.dss56 = new TorvoTix.Controls.PicListButton();
            this.dss55 = new TorvoTix.Controls.PicListButton();
            this.dss54 = new TorvoTix.Controls.PicListButton();
            this.dss53 = new TorvoTix.Controls.PicListButton();
            this.dss52 = new TorvoTix.Controls.PicListButton();
            this.dss51 = new TorvoTix.Controls.PicListButton();
            this.dss50 = new TorvoTix.Controls.PicListButton();
            this.dss49 = new TorvoTix.Controls.PicListButton();
            this.dss48 = new TorvoTix.Controls.PicListButton();
            this.dss47 = new TorvoTix.Controls.PicListButton();
            this.dss46 = new TorvoTix.Controls.PicListButton();
            this.dss45 = new TorvoTix.Controls.PicListButton();
            this.dss44 = new TorvoTix.Controls.PicListButton();
            this.dss43 = new TorvoTix.Controls.PicListButton();
            this.dss42 = new TorvoTix.Controls.PicListButton();
            this.dss41 = new TorvoTix.Controls.PicListButton();
            this.dss40 = new TorvoTix.Controls.PicListButton();
            this.dss39 = new TorvoTix.Controls.PicListButton();
            this.dss38 = new TorvoTix.Controls.PicListButton();
            this.dss37 = new TorvoTix.Controls.PicListButton();
            this.dss36 = new TorvoTix.Controls.PicListButton();
            this.dss35 = new TorvoTix.Controls.PicListButton();
            this.dss34 = new TorvoTix.Controls.PicListButton();
            this.dss33 = new TorvoTix.Controls.PicListButton();
            this.dss32 = new TorvoTix.Controls.PicListButton();
            this.dss31 = new TorvoTix.Controls.PicListButton();
            this.dss30 = new TorvoTix.Controls.PicListButton();
            this.dss29 = new TorvoTix.Controls.PicListButton();
            this.dss28 = new TorvoTix.Controls.PicListButton();
            this.dss27 = new TorvoTix.Controls.PicListButton();
            this.dss26 = new TorvoTix.Controls.PicListButton();
            this.dss25 = new TorvoTix.Controls.PicListButton();
            this.dss24 = new TorvoTix.Controls.PicListButton();
            this.dss23 = new TorvoTix.Controls.PicListButton();
            this.dss22 = new TorvoTix.Controls.PicListButton();
            this.dss21 = new TorvoTix.Controls.PicListButton();
            this.dss20 = new TorvoTix.Controls.PicListButton();
            this.dss19 = new TorvoTix.Controls.PicListButton();
            this.dss18 = new TorvoTix.Controls.PicListButton();
            this.dss17 = new TorvoTix.Controls.PicListButton();
            this.dss16 = new TorvoTix.Controls.PicListButton();
            this.dss15 = new TorvoTix.Controls.PicListButton();
            this.dss14 = new TorvoTix.Controls.PicListButton();
            this.dss13 = new TorvoTix.Controls.PicListButton();
            this.dss12 = new TorvoTix.Controls.PicListButton();
            this.dss11 = new TorvoTix.Controls.PicListButton();
            this.dss10 = new TorvoTix.Controls.PicListButton();
            this.dss9 = new TorvoTix.Controls.PicListButton();
            this.dss8 = new TorvoTix.Controls.PicListButton();
            this.dss7 = new TorvoTix.Controls.PicListButton();
            this.dss6 = new TorvoTix.Controls.PicListButton();
            this.dss5 = new TorvoTix.Controls.PicListButton();
            this.dss4 = new TorvoTix.Controls.PicListButton();
            this.dss3 = new TorvoTix.Controls.PicListButton();
            this.dss2 = new TorvoTix.Controls.PicListButton();
            this.dss1 = new TorvoTix.Controls.PicListButton();
            this.dialPound = new TorvoTix.Controls.PictureButton();
            this.btnSoftKey3 = new TorvoTix.Controls.PicListButton();
            this.btnSoftKey4 = new TorvoTix.Controls.PicListButton();
            this.btnSoftKey2 = new TorvoTix.Controls.PicListButton();
            this.btnSoftKey1 = new TorvoTix.Controls.PicListButton();
            this.btnHelp = new TorvoTix.Controls.PicListButton();
            this.btnExit = new TorvoTix.Controls.PicListButton();
            this.lk24 = new TorvoTix.Controls.PicListButton();
            this.lk23 = new TorvoTix.Controls.PicListButton();
            this.lk22 = new TorvoTix.Controls.PicListButton();
            this.lk21 = new TorvoTix.Controls.PicListButton();
            this.lk20 = new TorvoTix.Controls.PicListButton();
            this.lk19 = new TorvoTix.Controls.PicListButton();
            this.lk18 = new TorvoTix.Controls.PicListButton();
            this.lk17 = new TorvoTix.Controls.PicListButton();
            this.lk16 = new TorvoTix.Controls.PicListButton();
            this.lk15 = new TorvoTix.Controls.PicListButton();
            this.lk14 = new TorvoTix.Controls.PicListButton();
            this.lk13 = new TorvoTix.Controls.PicListButton();
            this.lk12 = new TorvoTix.Controls.PicListButton();
            this.lk11 = new TorvoTix.Controls.PicListButton();
            this.lk10 = new TorvoTix.Controls.PicListButton();
            this.lk9 = new TorvoTix.Controls.PicListButton();
            this.lk8 = new TorvoTix.Controls.PicListButton();
            this.lk7 = new TorvoTix.Controls.PicListButton();
            this.lk6 = new TorvoTix.Controls.PicListButton();
            this.lk5 = new TorvoTix.Controls.PicListButton();
            this.lk4 = new TorvoTix.Controls.PicListButton();
            this.lk3 = new TorvoTix.Controls.PicListButton();
            this.lk2 = new TorvoTix.Controls.PicListButton();
            this.lk1 = new TorvoTix.Controls.PicListButton();
            this.dialStar = new TorvoTix.Controls.PictureButton();
            this.dial0 = new TorvoTix.Controls.PictureButton();
            this.dial9 = new TorvoTix.Controls.PictureButton();
            this.dial8 = new TorvoTix.Controls.PictureButton();
            this.dial7 = new TorvoTix.Controls.PictureButton();
            this.dial6 = new TorvoTix.Controls.PictureButton();
            this.dial5 = new TorvoTix.Controls.PictureButton();
            this.dial4 = new TorvoTix.Controls.PictureButton();
            this.dial3 = new TorvoTix.Controls.PictureButton();
            this.dial2 = new TorvoTix.Controls.PictureButton();
            this.dial1 = new TorvoTix.Controls.PictureButton();
            this.btnFeature = new TorvoTix.Controls.PicListButton();
            this.btnHold = new TorvoTix.Controls.PicListButton();
            this.btnRecall = new TorvoTix.Controls.PicListButton();
            this.btnCursor = new TorvoTix.Controls.PicCursor();
            this.btnTransfer = new TorvoTix.Controls.PicListButton();
            this.btnSpeaker = new TorvoTix.Controls.PicListButton();
            this.btnAnswer = new TorvoTix.Controls.PicListButton();
            this.btnMic = new TorvoTix.Controls.PicListButton();
            this.btnHook = new TorvoTix.Controls.PicListButton();
            this.tmrKeyPress = new System.Windows.Forms.Timer(this.components);
            this.opt8 = new TorvoTix.Controls.PicListButton();
            this.opt7 = new TorvoTix.Controls.PicListButton();
            this.opt6 = new TorvoTix.Controls.PicListButton();
            this.opt5 = new TorvoTix.Controls.PicListButton();
            this.opt4 = new TorvoTix.Controls.PicListButton();
            this.opt3 = new TorvoTix.Controls.PicListButton();
            this.opt2 = new TorvoTix.Controls.PicListButton();
            this.opt1 = new TorvoTix.Controls.PicListButton();
            this.tlpDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSecurity2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSecurity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss60)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss59)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss58)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss57)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss56)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss55)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss54)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss53)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss52)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss51)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss50)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss49)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss48)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss47)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss46)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss45)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss44)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss43)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss42)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss41)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss40)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss39)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss38)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss37)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss36)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss35)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss34)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss33)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss32)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss31)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss30)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss29)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss28)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss27)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss26)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss25)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dialPound)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSoftKey3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSoftKey4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSoftKey2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSoftKey1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dialStar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFeature)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnHold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRecall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCursor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTransfer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSpeaker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAnswer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnHook)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt1)).BeginInit();
            this.SuspendLayout();
            // 
            // ilSoftKey2
            // 
            this.ilSoftKey2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSoftKey2.ImageStream")));
            this.ilSoftKey2.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSoftKey2.Images.SetKeyName(0, "softkey_normal.gif");
            this.ilSoftKey2.Images.SetKeyName(1, "softkey_down.gif");
            // 
            // ilSoftKey3
            // 
            this.ilSoftKey3.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSoftKey3.ImageStream")));
            this.ilSoftKey3.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSoftKey3.Images.SetKeyName(0, "softkey2_normal.gif");
            this.ilSoftKey3.Images.SetKeyName(1, "softkey2_down.gif");
            // 
            // ilSoftKey1
            // 
            this.ilSoftKey1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSoftKey1.ImageStream")));
            this.ilSoftKey1.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSoftKey1.Images.SetKeyName(0, "softkey1_normal.gif");
            this.ilSoftKey1.Images.SetKeyName(1, "softkey1_down.gif");
            // 
            // ilExit
            // 
            this.ilExit.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilExit.ImageStream")));
            this.ilExit.TransparentColor = System.Drawing.Color.Transparent;
            this.ilExit.Images.SetKeyName(0, "exit_normal.gif");
            this.ilExit.Images.SetKeyName(1, "exit_down.gif");
            // 
            // ilLineKey
            // 
            this.ilLineKey.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLineKey.ImageStream")));
            this.ilLineKey.TransparentColor = System.Drawing.Color.Transparent;
            this.ilLineKey.Images.SetKeyName(0, "04_off.bmp");
            this.ilLineKey.Images.SetKeyName(1, "04_on.bmp");
            this.ilLineKey.Images.SetKeyName(2, "04_gr_off.bmp");
            this.ilLineKey.Images.SetKeyName(3, "04_gr_on.bmp");
            this.ilLineKey.Images.SetKeyName(4, "04_red_off.bmp");
            this.ilLineKey.Images.SetKeyName(5, "04_red_on.bmp");
            this.ilLineKey.Images.SetKeyName(6, "LK_purple_off.bmp");
            this.ilLineKey.Images.SetKeyName(7, "LK_purple_on.bmp");
            this.ilLineKey.Images.SetKeyName(8, "LK_blue_off.bmp");
            this.ilLineKey.Images.SetKeyName(9, "LK_blue_on.bmp");
            this.ilLineKey.Images.SetKeyName(10, "LK_blue_off.bmp");
            this.ilLineKey.Images.SetKeyName(11, "LK_blue_on.bmp");
            this.ilLineKey.Images.SetKeyName(12, "LK_orange_off.bmp");
            this.ilLineKey.Images.SetKeyName(13, "LK_orange_on.bmp");
            this.ilLineKey.Images.SetKeyName(14, "LK_dkblue_off.bmp");
            this.ilLineKey.Images.SetKeyName(15, "LK_dkblue_on.bmp");
            this.ilLineKey.Images.SetKeyName(16, "LK_pink_off.bmp");
            this.ilLineKey.Images.SetKeyName(17, "LK_pink_on.bmp");
            // 
            // ilMenu
            // 
            this.ilMenu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMenu.ImageStream")));
            this.ilMenu.TransparentColor = System.Drawing.Color.Transparent;
            this.ilMenu.Images.SetKeyName(0, "menu_off.bmp");
            this.ilMenu.Images.SetKeyName(1, "menu_on.bmp");
            // 
            // ilFeature
            // 
            this.ilFeature.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilFeature.ImageStream")));
            this.ilFeature.TransparentColor = System.Drawing.Color.Transparent;
            this.ilFeature.Images.SetKeyName(0, "feature_normal.gif");
            this.ilFeature.Images.SetKeyName(1, "feature_pressed.gif");
            this.ilFeature.Images.SetKeyName(2, "feature_green.gif");
            this.ilFeature.Images.SetKeyName(3, "light_feature_gr_on.bmp");
            this.ilFeature.Images.SetKeyName(4, "light_feature_red_off.bmp");
            this.ilFeature.Images.SetKeyName(5, "light_feature_red_on.bmp");
            // 
            // ilHold
            // 
            this.ilHold.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilHold.ImageStream")));
            this.ilHold.TransparentColor = System.Drawing.Color.Transparent;
            this.ilHold.Images.SetKeyName(0, "hold_normal.gif");
            this.ilHold.Images.SetKeyName(1, "hold_pressed.gif");
            // 
            // ilRecall
            // 
            this.ilRecall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilRecall.ImageStream")));
            this.ilRecall.TransparentColor = System.Drawing.Color.Transparent;
            this.ilRecall.Images.SetKeyName(0, "Recall_normal.gif");
            this.ilRecall.Images.SetKeyName(1, "Recall_pressed.gif");
            // 
            // ilTransfer
            // 
            this.ilTransfer.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTransfer.ImageStream")));
            this.ilTransfer.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTransfer.Images.SetKeyName(0, "btm_transfer_off.bmp");
            this.ilTransfer.Images.SetKeyName(1, "btm_transfer_on.bmp");
            this.ilTransfer.Images.SetKeyName(2, "btm_transfer_gr_off.bmp");
            this.ilTransfer.Images.SetKeyName(3, "btm_transfer_gr_on.bmp");
            this.ilTransfer.Images.SetKeyName(4, "btm_transfer_red_off.bmp");
            this.ilTransfer.Images.SetKeyName(5, "btm_transfer_red_on.bmp");
            // 
            // ilCall
            // 
            this.ilCall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilCall.ImageStream")));
            this.ilCall.TransparentColor = System.Drawing.Color.Transparent;
            this.ilCall.Images.SetKeyName(0, "speaker_normal.gif");
            this.ilCall.Images.SetKeyName(1, "speaker_pressed.gif");
            // 
            // ilAnswer
            // 
            this.ilAnswer.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilAnswer.ImageStream")));
            this.ilAnswer.TransparentColor = System.Drawing.Color.Transparent;
            this.ilAnswer.Images.SetKeyName(0, "L02_off_nomal.bmp");
            this.ilAnswer.Images.SetKeyName(1, "L02_on_nomal.bmp");
            this.ilAnswer.Images.SetKeyName(2, "L02_off_gr.bmp");
            this.ilAnswer.Images.SetKeyName(3, "L02_on_gr.bmp");
            this.ilAnswer.Images.SetKeyName(4, "L02_off_re.bmp");
            this.ilAnswer.Images.SetKeyName(5, "L02_on_re.bmp");
            // 
            // ilSpeaker
            // 
            this.ilSpeaker.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSpeaker.ImageStream")));
            this.ilSpeaker.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSpeaker.Images.SetKeyName(0, "speaker_normal.gif");
            this.ilSpeaker.Images.SetKeyName(1, "speaker_pressed.gif");
            this.ilSpeaker.Images.SetKeyName(2, "btm_speaker_gr_off.bmp");
            this.ilSpeaker.Images.SetKeyName(3, "btm_speaker_gr_on.bmp");
            this.ilSpeaker.Images.SetKeyName(4, "btm_speaker_red_off.bmp");
            this.ilSpeaker.Images.SetKeyName(5, "btm_speaker_red_on.bmp");
            // 
            // ilHook
            // 
            this.ilHook.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilHook.ImageStream")));
            this.ilHook.TransparentColor = System.Drawing.Color.Transparent;
            this.ilHook.Images.SetKeyName(0, "");
            this.ilHook.Images.SetKeyName(1, "");
            this.ilHook.Images.SetKeyName(2, "");
            this.ilHook.Images.SetKeyName(3, "");
            // 
            // ilSecurity
            // 
            this.ilSecurity.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSecurity.ImageStream")));
            this.ilSecurity.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSecurity.Images.SetKeyName(0, "security_off.bmp");
            this.ilSecurity.Images.SetKeyName(1, "security_on.bmp");
            this.ilSecurity.Images.SetKeyName(2, "sec_btn_off.bmp");
            this.ilSecurity.Images.SetKeyName(3, "sec_btn_on.bmp");
            // 
            // ilNW
            // 
            this.ilNW.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilNW.ImageStream")));
            this.ilNW.TransparentColor = System.Drawing.Color.Transparent;
            this.ilNW.Images.SetKeyName(0, "lcd_01.bmp");
            this.ilNW.Images.SetKeyName(1, "lcd_05.bmp");
            this.ilNW.Images.SetKeyName(2, "lcd_07.bmp");
            this.ilNW.Images.SetKeyName(3, "lcd_02.bmp");
            this.ilNW.Images.SetKeyName(4, "lcd_03.bmp");
            this.ilNW.Images.SetKeyName(5, "lcd_06.bmp");
            this.ilNW.Images.SetKeyName(6, "lcd_04.bmp");
            // 
            // ilSecurity2
            // 
            this.ilSecurity2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSecurity2.ImageStream")));
            this.ilSecurity2.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSecurity2.Images.SetKeyName(0, "");
            this.ilSecurity2.Images.SetKeyName(1, "");
            this.ilSecurity2.Images.SetKeyName(2, "");
            // 
            // tlpDisplay
            // 
            this.tlpDisplay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(236)))), ((int)(((byte)(223)))));
            resources.ApplyResources(this.tlpDisplay, "tlpDisplay");
            this.tlpDisplay.Controls.Add(this.lblRow4, 0, 3);
            this.tlpDisplay.Controls.Add(this.lblRow3, 0, 2);
            this.tlpDisplay.Controls.Add(this.lblRow2, 0, 1);
            this.tlpDisplay.Controls.Add(this.lblRow1, 0, 0);
            this.tlpDisplay.Name = "tlpDisplay";
            // 
            // lblRow4
            // 
            resources.ApplyResources(this.lblRow4, "lblRow4");
            this.lblRow4.Name = "lblRow4";
            // 
            // lblRow3
            // 
            resources.ApplyResources(this.lblRow3, "lblRow3");
            this.tlpDisplay.SetColumnSpan(this.lblRow3, 4);
            this.lblRow3.Name = "lblRow3";
            // 
            // lblRow2
            // 
            resources.ApplyResources(this.lblRow2, "lblRow2");
            this.tlpDisplay.SetColumnSpan(this.lblRow2, 4);
            this.lblRow2.Name = "lblRow2";
            // 
            // lblRow1
            // 
            resources.ApplyResources(this.lblRow1, "lblRow1");
            this.tlpDisplay.SetColumnSpan(this.lblRow1, 4);
            this.lblRow1.Name = "lblRow1";
            // 
            // ilMic
            // 
            this.ilMic.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMic.ImageStream")));
            this.ilMic.TransparentColor = System.Drawing.Color.Transparent;
            this.ilMic.Images.SetKeyName(0, "light_mic_off.bmp");
            this.ilMic.Images.SetKeyName(1, "light_mic_on.bmp");
            this.ilMic.Images.SetKeyName(2, "light_mic_gr_off.bmp");
            this.ilMic.Images.SetKeyName(3, "light_mic_gr_on.bmp");
            this.ilMic.Images.SetKeyName(4, "light_mic_red_off.bmp");
            this.ilMic.Images.SetKeyName(5, "light_mic_red_off.bmp");
            // 
            // tipPhone
            // 
            this.tipPhone.IsBalloon = true;
            // 
            // tmrDemo
            // 
            this.tmrDemo.Enabled = true;
            this.tmrDemo.Interval = 125;
            this.tmrDemo.Tick += new System.EventHandler(this.tmrDemo_Tick);
            // 
            // picClose
            // 
            this.picClose.BackColor = System.Drawing.Color.Transparent;
            this.picClose.BackgroundImage = global::SoftPhoneUSA.Properties.Resources.dock_close1;
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.ErrorImage = global::SoftPhoneUSA.Properties.Resources.dock_close1;
            this.picClose.Name = "picClose";
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // btnMenu
            // 
            this.btnMenu.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnMenu, "btnMenu");
            this.btnMenu.MakeTransparent = true;
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnMenu.NormalImage")));
            this.btnMenu.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnMenu.PressedImage")));
            this.btnMenu.TabStop = false;
            this.btnMenu.Tag = "1";
            this.btnMenu.Click += new System.EventHandler(this.btnMenu_Click);
            // 
            // btnSecurity2
            // 
            this.btnSecurity2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSecurity2, "btnSecurity2");
            this.btnSecurity2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSecurity2.ImageIndex = 0;
            this.btnSecurity2.ImageList = this.ilSecurity;
            this.btnSecurity2.Name = "btnSecurity2";
            this.btnSecurity2.TabStop = false;
            // 
            // btnMW
            // 
            this.btnMW.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnMW, "btnMW");
            this.btnMW.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMW.ImageIndex = 0;
            this.btnMW.ImageList = this.ilNW;
            this.btnMW.Name = "btnMW";
            this.btnMW.TabStop = false;
            // 
            // btnSecurity
            // 
            this.btnSecurity.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSecurity, "btnSecurity");
            this.btnSecurity.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSecurity.ImageIndex = 0;
            this.btnSecurity.ImageList = this.ilSecurity2;
            this.btnSecurity.Name = "btnSecurity";
            this.btnSecurity.TabStop = false;
            // 
            // dss60
            // 
            this.dss60.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss60, "dss60");
            this.dss60.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss60.ImageIndex = 0;
            this.dss60.ImageList = this.ilDss;
            this.dss60.Name = "dss60";
            this.dss60.TabStop = false;
            this.dss60.Tag = "100";
            // 
            // ilDss
            // 
            this.ilDss.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDss.ImageStream")));
            this.ilDss.TransparentColor = System.Drawing.Color.Transparent;
            this.ilDss.Images.SetKeyName(0, "dss_off.bmp");
            this.ilDss.Images.SetKeyName(1, "dss_on.bmp");
            this.ilDss.Images.SetKeyName(2, "dss_gr_off.bmp");
            this.ilDss.Images.SetKeyName(3, "dss_gr_on.bmp");
            this.ilDss.Images.SetKeyName(4, "dss_red_off.bmp");
            this.ilDss.Images.SetKeyName(5, "dss_red_on.bmp");
            this.ilDss.Images.SetKeyName(6, "dss_light_off.bmp");
            this.ilDss.Images.SetKeyName(7, "dss_light_on.bmp");
            this.ilDss.Images.SetKeyName(8, "dss_purple_off.bmp");
            this.ilDss.Images.SetKeyName(9, "dss_purple_on.bmp");
            this.ilDss.Images.SetKeyName(10, "dss_light_off.bmp");
            this.ilDss.Images.SetKeyName(11, "dss_light_on.bmp");
            this.ilDss.Images.SetKeyName(12, "dss_blue_off.bmp");
            this.ilDss.Images.SetKeyName(13, "dss_blue_on.bmp");
            this.ilDss.Images.SetKeyName(14, "dss_light_off.bmp");
            this.ilDss.Images.SetKeyName(15, "dss_light_on.bmp");
            this.ilDss.Images.SetKeyName(16, "dss_blue_off.bmp");
            this.ilDss.Images.SetKeyName(17, "dss_blue_on.bmp");
            this.ilDss.Images.SetKeyName(18, "dss_light_off.bmp");
            this.ilDss.Images.SetKeyName(19, "dss_light_on.bmp");
            this.ilDss.Images.SetKeyName(20, "dss_orange_off.bmp");
            this.ilDss.Images.SetKeyName(21, "dss_orange_on.bmp");
            this.ilDss.Images.SetKeyName(22, "dss_light_off.bmp");
            this.ilDss.Images.SetKeyName(23, "dss_light_on.bmp");
            this.ilDss.Images.SetKeyName(24, "dss_blue_off.bmp");
            this.ilDss.Images.SetKeyName(25, "dss_blue_on.bmp");
            this.ilDss.Images.SetKeyName(26, "dss_light_off.bmp");
            this.ilDss.Images.SetKeyName(27, "dss_light_on.bmp");
            this.ilDss.Images.SetKeyName(28, "dss_red_off.bmp");
            this.ilDss.Images.SetKeyName(29, "dss_red_on.bmp");
            this.ilDss.Images.SetKeyName(30, "dss_light_off.bmp");
            this.ilDss.Images.SetKeyName(31, "dss_light_on.bmp");
            // 
            // dss59
            // 
            this.dss59.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss59, "dss59");
            this.dss59.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss59.ImageIndex = 0;
            this.dss59.ImageList = this.ilDss;
            this.dss59.Name = "dss59";
            this.dss59.TabStop = false;
            this.dss59.Tag = "99";
            // 
            // dss58
            // 
            this.dss58.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss58, "dss58");
            this.dss58.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss58.ImageIndex = 0;
            this.dss58.ImageList = this.ilDss;
            this.dss58.Name = "dss58";
            this.dss58.TabStop = false;
            this.dss58.Tag = "98";
            // 
            // dss57
            // 
            this.dss57.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss57, "dss57");
            this.dss57.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss57.ImageIndex = 0;
            this.dss57.ImageList = this.ilDss;
            this.dss57.Name = "dss57";
            this.dss57.TabStop = false;
            this.dss57.Tag = "97";
            // 
            // dss56
            // 
            this.dss56.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss56, "dss56");
            this.dss56.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss56.ImageIndex = 0;
            this.dss56.ImageList = this.ilDss;
            this.dss56.Name = "dss56";
            this.dss56.TabStop = false;
            this.dss56.Tag = "96";
            // 
            // dss55
            // 
            this.dss55.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss55, "dss55");
            this.dss55.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss55.ImageIndex = 0;
            this.dss55.ImageList = this.ilDss;
            this.dss55.Name = "dss55";
            this.dss55.TabStop = false;
            this.dss55.Tag = "95";
            // 
            // dss54
            // 
            this.dss54.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss54, "dss54");
            this.dss54.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss54.ImageIndex = 0;
            this.dss54.ImageList = this.ilDss;
            this.dss54.Name = "dss54";
            this.dss54.TabStop = false;
            this.dss54.Tag = "94";
            // 
            // dss53
            // 
            this.dss53.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss53, "dss53");
            this.dss53.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss53.ImageIndex = 0;
            this.dss53.ImageList = this.ilDss;
            this.dss53.Name = "dss53";
            this.dss53.TabStop = false;
            this.dss53.Tag = "93";
            // 
            // dss52
            // 
            this.dss52.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss52, "dss52");
            this.dss52.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss52.ImageIndex = 0;
            this.dss52.ImageList = this.ilDss;
            this.dss52.Name = "dss52";
            this.dss52.TabStop = false;
            this.dss52.Tag = "92";
            // 
            // dss51
            // 
            this.dss51.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss51, "dss51");
            this.dss51.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss51.ImageIndex = 0;
            this.dss51.ImageList = this.ilDss;
            this.dss51.Name = "dss51";
            this.dss51.TabStop = false;
            this.dss51.Tag = "91";
            // 
            // dss50
            // 
            this.dss50.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss50, "dss50");
            this.dss50.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss50.ImageIndex = 0;
            this.dss50.ImageList = this.ilDss;
            this.dss50.Name = "dss50";
            this.dss50.TabStop = false;
            this.dss50.Tag = "90";
            // 
            // dss49
            // 
            this.dss49.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss49, "dss49");
            this.dss49.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss49.ImageIndex = 0;
            this.dss49.ImageList = this.ilDss;
            this.dss49.Name = "dss49";
            this.dss49.TabStop = false;
            this.dss49.Tag = "89";
            // 
            // dss48
            // 
            this.dss48.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss48, "dss48");
            this.dss48.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss48.ImageIndex = 0;
            this.dss48.ImageList = this.ilDss;
            this.dss48.Name = "dss48";
            this.dss48.TabStop = false;
            this.dss48.Tag = "88";
            // 
            // dss47
            // 
            this.dss47.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss47, "dss47");
            this.dss47.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss47.ImageIndex = 0;
            this.dss47.ImageList = this.ilDss;
            this.dss47.Name = "dss47";
            this.dss47.TabStop = false;
            this.dss47.Tag = "87";
            // 
            // dss46
            // 
            this.dss46.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss46, "dss46");
            this.dss46.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss46.ImageIndex = 0;
            this.dss46.ImageList = this.ilDss;
            this.dss46.Name = "dss46";
            this.dss46.TabStop = false;
            this.dss46.Tag = "86";
            // 
            // dss45
            // 
            this.dss45.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss45, "dss45");
            this.dss45.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss45.ImageIndex = 0;
            this.dss45.ImageList = this.ilDss;
            this.dss45.Name = "dss45";
            this.dss45.TabStop = false;
            this.dss45.Tag = "85";
            // 
            // dss44
            // 
            this.dss44.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss44, "dss44");
            this.dss44.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss44.ImageIndex = 0;
            this.dss44.ImageList = this.ilDss;
            this.dss44.Name = "dss44";
            this.dss44.TabStop = false;
            this.dss44.Tag = "84";
            // 
            // dss43
            // 
            this.dss43.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss43, "dss43");
            this.dss43.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss43.ImageIndex = 0;
            this.dss43.ImageList = this.ilDss;
            this.dss43.Name = "dss43";
            this.dss43.TabStop = false;
            this.dss43.Tag = "83";
            // 
            // dss42
            // 
            this.dss42.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss42, "dss42");
            this.dss42.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss42.ImageIndex = 0;
            this.dss42.ImageList = this.ilDss;
            this.dss42.Name = "dss42";
            this.dss42.TabStop = false;
            this.dss42.Tag = "82";
            // 
            // dss41
            // 
            this.dss41.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss41, "dss41");
            this.dss41.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss41.ImageIndex = 0;
            this.dss41.ImageList = this.ilDss;
            this.dss41.Name = "dss41";
            this.dss41.TabStop = false;
            this.dss41.Tag = "81";
            // 
            // dss40
            // 
            this.dss40.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss40, "dss40");
            this.dss40.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss40.ImageIndex = 0;
            this.dss40.ImageList = this.ilDss;
            this.dss40.Name = "dss40";
            this.dss40.TabStop = false;
            this.dss40.Tag = "80";
            // 
            // dss39
            // 
            this.dss39.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss39, "dss39");
            this.dss39.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss39.ImageIndex = 0;
            this.dss39.ImageList = this.ilDss;
            this.dss39.Name = "dss39";
            this.dss39.TabStop = false;
            this.dss39.Tag = "79";
            // 
            // dss38
            // 
            this.dss38.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss38, "dss38");
            this.dss38.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss38.ImageIndex = 0;
            this.dss38.ImageList = this.ilDss;
            this.dss38.Name = "dss38";
            this.dss38.TabStop = false;
            this.dss38.Tag = "78";
            // 
            // dss37
            // 
            this.dss37.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss37, "dss37");
            this.dss37.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss37.ImageIndex = 0;
            this.dss37.ImageList = this.ilDss;
            this.dss37.Name = "dss37";
            this.dss37.TabStop = false;
            this.dss37.Tag = "77";
            // 
            // dss36
            // 
            this.dss36.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss36, "dss36");
            this.dss36.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss36.ImageIndex = 0;
            this.dss36.ImageList = this.ilDss;
            this.dss36.Name = "dss36";
            this.dss36.TabStop = false;
            this.dss36.Tag = "76";
            // 
            // dss35
            // 
            this.dss35.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss35, "dss35");
            this.dss35.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss35.ImageIndex = 0;
            this.dss35.ImageList = this.ilDss;
            this.dss35.Name = "dss35";
            this.dss35.TabStop = false;
            this.dss35.Tag = "75";
            // 
            // dss34
            // 
            this.dss34.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss34, "dss34");
            this.dss34.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss34.ImageIndex = 0;
            this.dss34.ImageList = this.ilDss;
            this.dss34.Name = "dss34";
            this.dss34.TabStop = false;
            this.dss34.Tag = "74";
            // 
            // dss33
            // 
            this.dss33.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss33, "dss33");
            this.dss33.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss33.ImageIndex = 0;
            this.dss33.ImageList = this.ilDss;
            this.dss33.Name = "dss33";
            this.dss33.TabStop = false;
            this.dss33.Tag = "73";
            // 
            // dss32
            // 
            this.dss32.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss32, "dss32");
            this.dss32.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss32.ImageIndex = 0;
            this.dss32.ImageList = this.ilDss;
            this.dss32.Name = "dss32";
            this.dss32.TabStop = false;
            this.dss32.Tag = "72";
            // 
            // dss31
            // 
            this.dss31.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss31, "dss31");
            this.dss31.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss31.ImageIndex = 0;
            this.dss31.ImageList = this.ilDss;
            this.dss31.Name = "dss31";
            this.dss31.TabStop = false;
            this.dss31.Tag = "71";
            // 
            // dss30
            // 
            this.dss30.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss30, "dss30");
            this.dss30.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss30.ImageIndex = 0;
            this.dss30.ImageList = this.ilDss;
            this.dss30.Name = "dss30";
            this.dss30.TabStop = false;
            this.dss30.Tag = "70";
            // 
            // dss29
            // 
            this.dss29.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss29, "dss29");
            this.dss29.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss29.ImageIndex = 0;
            this.dss29.ImageList = this.ilDss;
            this.dss29.Name = "dss29";
            this.dss29.TabStop = false;
            this.dss29.Tag = "69";
            // 
            // dss28
            // 
            this.dss28.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss28, "dss28");
            this.dss28.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss28.ImageIndex = 0;
            this.dss28.ImageList = this.ilDss;
            this.dss28.Name = "dss28";
            this.dss28.TabStop = false;
            this.dss28.Tag = "68";
            // 
            // dss27
            // 
            this.dss27.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss27, "dss27");
            this.dss27.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss27.ImageIndex = 0;
            this.dss27.ImageList = this.ilDss;
            this.dss27.Name = "dss27";
            this.dss27.TabStop = false;
            this.dss27.Tag = "67";
            // 
            // dss26
            // 
            this.dss26.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss26, "dss26");
            this.dss26.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss26.ImageIndex = 0;
            this.dss26.ImageList = this.ilDss;
            this.dss26.Name = "dss26";
            this.dss26.TabStop = false;
            this.dss26.Tag = "66";
            // 
            // dss25
            // 
            this.dss25.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss25, "dss25");
            this.dss25.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss25.ImageIndex = 0;
            this.dss25.ImageList = this.ilDss;
            this.dss25.Name = "dss25";
            this.dss25.TabStop = false;
            this.dss25.Tag = "65";
            // 
            // dss24
            // 
            this.dss24.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss24, "dss24");
            this.dss24.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss24.ImageIndex = 0;
            this.dss24.ImageList = this.ilDss;
            this.dss24.Name = "dss24";
            this.dss24.TabStop = false;
            this.dss24.Tag = "64";
            // 
            // dss23
            // 
            this.dss23.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss23, "dss23");
            this.dss23.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss23.ImageIndex = 0;
            this.dss23.ImageList = this.ilDss;
            this.dss23.Name = "dss23";
            this.dss23.TabStop = false;
            this.dss23.Tag = "63";
            // 
            // dss22
            // 
            this.dss22.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss22, "dss22");
            this.dss22.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss22.ImageIndex = 0;
            this.dss22.ImageList = this.ilDss;
            this.dss22.Name = "dss22";
            this.dss22.TabStop = false;
            this.dss22.Tag = "62";
            // 
            // dss21
            // 
            this.dss21.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss21, "dss21");
            this.dss21.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss21.ImageIndex = 0;
            this.dss21.ImageList = this.ilDss;
            this.dss21.Name = "dss21";
            this.dss21.TabStop = false;
            this.dss21.Tag = "61";
            // 
            // dss20
            // 
            this.dss20.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss20, "dss20");
            this.dss20.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss20.ImageIndex = 0;
            this.dss20.ImageList = this.ilDss;
            this.dss20.Name = "dss20";
            this.dss20.TabStop = false;
            this.dss20.Tag = "60";
            // 
            // dss19
            // 
            this.dss19.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss19, "dss19");
            this.dss19.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss19.ImageIndex = 0;
            this.dss19.ImageList = this.ilDss;
            this.dss19.Name = "dss19";
            this.dss19.TabStop = false;
            this.dss19.Tag = "59";
            // 
            // dss18
            // 
            this.dss18.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss18, "dss18");
            this.dss18.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss18.ImageIndex = 0;
            this.dss18.ImageList = this.ilDss;
            this.dss18.Name = "dss18";
            this.dss18.TabStop = false;
            this.dss18.Tag = "58";
            // 
            // dss17
            // 
            this.dss17.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss17, "dss17");
            this.dss17.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss17.ImageIndex = 0;
            this.dss17.ImageList = this.ilDss;
            this.dss17.Name = "dss17";
            this.dss17.TabStop = false;
            this.dss17.Tag = "57";
            // 
            // dss16
            // 
            this.dss16.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss16, "dss16");
            this.dss16.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss16.ImageIndex = 0;
            this.dss16.ImageList = this.ilDss;
            this.dss16.Name = "dss16";
            this.dss16.TabStop = false;
            this.dss16.Tag = "56";
            // 
            // dss15
            // 
            this.dss15.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss15, "dss15");
            this.dss15.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss15.ImageIndex = 0;
            this.dss15.ImageList = this.ilDss;
            this.dss15.Name = "dss15";
            this.dss15.TabStop = false;
            this.dss15.Tag = "55";
            // 
            // dss14
            // 
            this.dss14.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss14, "dss14");
            this.dss14.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss14.ImageIndex = 0;
            this.dss14.ImageList = this.ilDss;
            this.dss14.Name = "dss14";
            this.dss14.TabStop = false;
            this.dss14.Tag = "54";
            // 
            // dss13
            // 
            this.dss13.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss13, "dss13");
            this.dss13.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss13.ImageIndex = 0;
            this.dss13.ImageList = this.ilDss;
            this.dss13.Name = "dss13";
            this.dss13.TabStop = false;
            this.dss13.Tag = "53";
            // 
            // dss12
            // 
            this.dss12.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss12, "dss12");
            this.dss12.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss12.ImageIndex = 0;
            this.dss12.ImageList = this.ilDss;
            this.dss12.Name = "dss12";
            this.dss12.TabStop = false;
            this.dss12.Tag = "52";
            // 
            // dss11
            // 
            this.dss11.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss11, "dss11");
            this.dss11.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss11.ImageIndex = 0;
            this.dss11.ImageList = this.ilDss;
            this.dss11.Name = "dss11";
            this.dss11.TabStop = false;
            this.dss11.Tag = "51";
            // 
            // dss10
            // 
            this.dss10.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss10, "dss10");
            this.dss10.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss10.ImageIndex = 0;
            this.dss10.ImageList = this.ilDss;
            this.dss10.Name = "dss10";
            this.dss10.TabStop = false;
            this.dss10.Tag = "50";
            // 
            // dss9
            // 
            this.dss9.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss9, "dss9");
            this.dss9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss9.ImageIndex = 0;
            this.dss9.ImageList = this.ilDss;
            this.dss9.Name = "dss9";
            this.dss9.TabStop = false;
            this.dss9.Tag = "49";
            // 
            // dss8
            // 
            this.dss8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss8, "dss8");
            this.dss8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss8.ImageIndex = 0;
            this.dss8.ImageList = this.ilDss;
            this.dss8.Name = "dss8";
            this.dss8.TabStop = false;
            this.dss8.Tag = "48";
            // 
            // dss7
            // 
            this.dss7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss7, "dss7");
            this.dss7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss7.ImageIndex = 0;
            this.dss7.ImageList = this.ilDss;
            this.dss7.Name = "dss7";
            this.dss7.TabStop = false;
            this.dss7.Tag = "47";
            // 
            // dss6
            // 
            this.dss6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss6, "dss6");
            this.dss6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss6.ImageIndex = 0;
            this.dss6.ImageList = this.ilDss;
            this.dss6.Name = "dss6";
            this.dss6.TabStop = false;
            this.dss6.Tag = "46";
            // 
            // dss5
            // 
            this.dss5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss5, "dss5");
            this.dss5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss5.ImageIndex = 0;
            this.dss5.ImageList = this.ilDss;
            this.dss5.Name = "dss5";
            this.dss5.TabStop = false;
            this.dss5.Tag = "45";
            // 
            // dss4
            // 
            this.dss4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss4, "dss4");
            this.dss4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss4.ImageIndex = 0;
            this.dss4.ImageList = this.ilDss;
            this.dss4.Name = "dss4";
            this.dss4.TabStop = false;
            this.dss4.Tag = "44";
            // 
            // dss3
            // 
            this.dss3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss3, "dss3");
            this.dss3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss3.ImageIndex = 0;
            this.dss3.ImageList = this.ilDss;
            this.dss3.Name = "dss3";
            this.dss3.TabStop = false;
            this.dss3.Tag = "43";
            // 
            // dss2
            // 
            this.dss2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss2, "dss2");
            this.dss2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss2.ImageIndex = 0;
            this.dss2.ImageList = this.ilDss;
            this.dss2.Name = "dss2";
            this.dss2.TabStop = false;
            this.dss2.Tag = "42";
            // 
            // dss1
            // 
            this.dss1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dss1, "dss1");
            this.dss1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dss1.ImageIndex = 0;
            this.dss1.ImageList = this.ilDss;
            this.dss1.Name = "dss1";
            this.dss1.TabStop = false;
            this.dss1.Tag = "41";
            // 
            // dialPound
            // 
            this.dialPound.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dialPound, "dialPound");
            this.dialPound.MakeTransparent = true;
            this.dialPound.Name = "dialPound";
            this.dialPound.NormalImage = ((System.Drawing.Image)(resources.GetObject("dialPound.NormalImage")));
            this.dialPound.PressedImage = ((System.Drawing.Image)(resources.GetObject("dialPound.PressedImage")));
            this.dialPound.TabStop = false;
            this.dialPound.Tag = "11";
            // 
            // btnSoftKey3
            // 
            this.btnSoftKey3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSoftKey3, "btnSoftKey3");
            this.btnSoftKey3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSoftKey3.ImageIndex = 0;
            this.btnSoftKey3.ImageList = this.ilSoftKey2;
            this.btnSoftKey3.Name = "btnSoftKey3";
            this.btnSoftKey3.TabStop = false;
            this.btnSoftKey3.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnSoftKey3.Click += new System.EventHandler(this.btnSoftKey3_Click);
            this.btnSoftKey3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnSoftKey3.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnSoftKey3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnSoftKey4
            // 
            this.btnSoftKey4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSoftKey4, "btnSoftKey4");
            this.btnSoftKey4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSoftKey4.ImageIndex = 0;
            this.btnSoftKey4.ImageList = this.ilSoftKey3;
            this.btnSoftKey4.Name = "btnSoftKey4";
            this.btnSoftKey4.TabStop = false;
            this.btnSoftKey4.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnSoftKey4.Click += new System.EventHandler(this.btnSoftKey4_Click);
            this.btnSoftKey4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnSoftKey4.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnSoftKey4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnSoftKey2
            // 
            this.btnSoftKey2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSoftKey2, "btnSoftKey2");
            this.btnSoftKey2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSoftKey2.ImageIndex = 0;
            this.btnSoftKey2.ImageList = this.ilSoftKey2;
            this.btnSoftKey2.Name = "btnSoftKey2";
            this.btnSoftKey2.TabStop = false;
            this.btnSoftKey2.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnSoftKey2.Click += new System.EventHandler(this.btnSoftKey2_Click);
            this.btnSoftKey2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnSoftKey2.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnSoftKey2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnSoftKey1
            // 
            this.btnSoftKey1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSoftKey1, "btnSoftKey1");
            this.btnSoftKey1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSoftKey1.ImageIndex = 0;
            this.btnSoftKey1.ImageList = this.ilSoftKey1;
            this.btnSoftKey1.Name = "btnSoftKey1";
            this.btnSoftKey1.TabStop = false;
            this.btnSoftKey1.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnSoftKey1.Click += new System.EventHandler(this.btnSoftKey1_Click);
            this.btnSoftKey1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnSoftKey1.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnSoftKey1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnHelp
            // 
            this.btnHelp.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHelp.ImageIndex = 0;
            this.btnHelp.ImageList = this.ilExit;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.TabStop = false;
            this.btnHelp.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            this.btnHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnHelp.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnExit.ImageIndex = 0;
            this.btnExit.ImageList = this.ilExit;
            this.btnExit.Name = "btnExit";
            this.btnExit.TabStop = false;
            this.btnExit.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            this.btnExit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnExit.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnExit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // lk24
            // 
            this.lk24.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk24, "lk24");
            this.lk24.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk24.ImageIndex = 0;
            this.lk24.ImageList = this.ilLineKey;
            this.lk24.Name = "lk24";
            this.lk24.TabStop = false;
            this.lk24.Tag = "24";
            // 
            // lk23
            // 
            this.lk23.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk23, "lk23");
            this.lk23.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk23.ImageIndex = 0;
            this.lk23.ImageList = this.ilLineKey;
            this.lk23.Name = "lk23";
            this.lk23.TabStop = false;
            this.lk23.Tag = "23";
            // 
            // lk22
            // 
            this.lk22.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk22, "lk22");
            this.lk22.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk22.ImageIndex = 0;
            this.lk22.ImageList = this.ilLineKey;
            this.lk22.Name = "lk22";
            this.lk22.TabStop = false;
            this.lk22.Tag = "22";
            // 
            // lk21
            // 
            this.lk21.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk21, "lk21");
            this.lk21.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk21.ImageIndex = 0;
            this.lk21.ImageList = this.ilLineKey;
            this.lk21.Name = "lk21";
            this.lk21.TabStop = false;
            this.lk21.Tag = "21";
            // 
            // lk20
            // 
            this.lk20.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk20, "lk20");
            this.lk20.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk20.ImageIndex = 0;
            this.lk20.ImageList = this.ilLineKey;
            this.lk20.Name = "lk20";
            this.lk20.TabStop = false;
            this.lk20.Tag = "20";
            // 
            // lk19
            // 
            this.lk19.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk19, "lk19");
            this.lk19.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk19.ImageIndex = 0;
            this.lk19.ImageList = this.ilLineKey;
            this.lk19.Name = "lk19";
            this.lk19.TabStop = false;
            this.lk19.Tag = "19";
            // 
            // lk18
            // 
            this.lk18.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk18, "lk18");
            this.lk18.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk18.ImageIndex = 0;
            this.lk18.ImageList = this.ilLineKey;
            this.lk18.Name = "lk18";
            this.lk18.TabStop = false;
            this.lk18.Tag = "18";
            // 
            // lk17
            // 
            this.lk17.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk17, "lk17");
            this.lk17.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk17.ImageIndex = 0;
            this.lk17.ImageList = this.ilLineKey;
            this.lk17.Name = "lk17";
            this.lk17.TabStop = false;
            this.lk17.Tag = "17";
            // 
            // lk16
            // 
            this.lk16.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk16, "lk16");
            this.lk16.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk16.ImageIndex = 0;
            this.lk16.ImageList = this.ilLineKey;
            this.lk16.Name = "lk16";
            this.lk16.TabStop = false;
            this.lk16.Tag = "16";
            // 
            // lk15
            // 
            this.lk15.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk15, "lk15");
            this.lk15.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk15.ImageIndex = 0;
            this.lk15.ImageList = this.ilLineKey;
            this.lk15.Name = "lk15";
            this.lk15.TabStop = false;
            this.lk15.Tag = "15";
            // 
            // lk14
            // 
            this.lk14.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk14, "lk14");
            this.lk14.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk14.ImageIndex = 0;
            this.lk14.ImageList = this.ilLineKey;
            this.lk14.Name = "lk14";
            this.lk14.TabStop = false;
            this.lk14.Tag = "14";
            // 
            // lk13
            // 
            this.lk13.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk13, "lk13");
            this.lk13.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk13.ImageIndex = 0;
            this.lk13.ImageList = this.ilLineKey;
            this.lk13.Name = "lk13";
            this.lk13.TabStop = false;
            this.lk13.Tag = "13";
            // 
            // lk12
            // 
            this.lk12.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk12, "lk12");
            this.lk12.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk12.ImageIndex = 0;
            this.lk12.ImageList = this.ilLineKey;
            this.lk12.Name = "lk12";
            this.lk12.TabStop = false;
            this.lk12.Tag = "12";
            // 
            // lk11
            // 
            this.lk11.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk11, "lk11");
            this.lk11.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk11.ImageIndex = 0;
            this.lk11.ImageList = this.ilLineKey;
            this.lk11.Name = "lk11";
            this.lk11.TabStop = false;
            this.lk11.Tag = "11";
            // 
            // lk10
            // 
            this.lk10.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk10, "lk10");
            this.lk10.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk10.ImageIndex = 0;
            this.lk10.ImageList = this.ilLineKey;
            this.lk10.Name = "lk10";
            this.lk10.TabStop = false;
            this.lk10.Tag = "10";
            // 
            // lk9
            // 
            this.lk9.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk9, "lk9");
            this.lk9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk9.ImageIndex = 0;
            this.lk9.ImageList = this.ilLineKey;
            this.lk9.Name = "lk9";
            this.lk9.TabStop = false;
            this.lk9.Tag = "9";
            // 
            // lk8
            // 
            this.lk8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk8, "lk8");
            this.lk8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk8.ImageIndex = 0;
            this.lk8.ImageList = this.ilLineKey;
            this.lk8.Name = "lk8";
            this.lk8.TabStop = false;
            this.lk8.Tag = "8";
            // 
            // lk7
            // 
            this.lk7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk7, "lk7");
            this.lk7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk7.ImageIndex = 0;
            this.lk7.ImageList = this.ilLineKey;
            this.lk7.Name = "lk7";
            this.lk7.TabStop = false;
            this.lk7.Tag = "7";
            // 
            // lk6
            // 
            this.lk6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk6, "lk6");
            this.lk6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk6.ImageIndex = 0;
            this.lk6.ImageList = this.ilLineKey;
            this.lk6.Name = "lk6";
            this.lk6.TabStop = false;
            this.lk6.Tag = "6";
            // 
            // lk5
            // 
            this.lk5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk5, "lk5");
            this.lk5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk5.ImageIndex = 0;
            this.lk5.ImageList = this.ilLineKey;
            this.lk5.Name = "lk5";
            this.lk5.TabStop = false;
            this.lk5.Tag = "5";
            // 
            // lk4
            // 
            this.lk4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk4, "lk4");
            this.lk4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk4.ImageIndex = 0;
            this.lk4.ImageList = this.ilLineKey;
            this.lk4.Name = "lk4";
            this.lk4.TabStop = false;
            this.lk4.Tag = "4";
            // 
            // lk3
            // 
            this.lk3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk3, "lk3");
            this.lk3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk3.ImageIndex = 0;
            this.lk3.ImageList = this.ilLineKey;
            this.lk3.Name = "lk3";
            this.lk3.TabStop = false;
            this.lk3.Tag = "3";
            // 
            // lk2
            // 
            this.lk2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk2, "lk2");
            this.lk2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk2.ImageIndex = 0;
            this.lk2.ImageList = this.ilLineKey;
            this.lk2.Name = "lk2";
            this.lk2.TabStop = false;
            this.lk2.Tag = "2";
            // 
            // lk1
            // 
            this.lk1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lk1, "lk1");
            this.lk1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lk1.ImageIndex = 0;
            this.lk1.ImageList = this.ilLineKey;
            this.lk1.Name = "lk1";
            this.lk1.TabStop = false;
            this.lk1.Tag = "1";
            // 
            // dialStar
            // 
            this.dialStar.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dialStar, "dialStar");
            this.dialStar.MakeTransparent = true;
            this.dialStar.Name = "dialStar";
            this.dialStar.NormalImage = ((System.Drawing.Image)(resources.GetObject("dialStar.NormalImage")));
            this.dialStar.PressedImage = ((System.Drawing.Image)(resources.GetObject("dialStar.PressedImage")));
            this.dialStar.TabStop = false;
            this.dialStar.Tag = "10";
            // 
            // dial0
            // 
            this.dial0.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dial0, "dial0");
            this.dial0.MakeTransparent = true;
            this.dial0.Name = "dial0";
            this.dial0.NormalImage = ((System.Drawing.Image)(resources.GetObject("dial0.NormalImage")));
            this.dial0.PressedImage = ((System.Drawing.Image)(resources.GetObject("dial0.PressedImage")));
            this.dial0.TabStop = false;
            this.dial0.Tag = "0";
            // 
            // dial9
            // 
            this.dial9.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dial9, "dial9");
            this.dial9.MakeTransparent = true;
            this.dial9.Name = "dial9";
            this.dial9.NormalImage = ((System.Drawing.Image)(resources.GetObject("dial9.NormalImage")));
            this.dial9.PressedImage = ((System.Drawing.Image)(resources.GetObject("dial9.PressedImage")));
            this.dial9.TabStop = false;
            this.dial9.Tag = "9";
            // 
            // dial8
            // 
            this.dial8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dial8, "dial8");
            this.dial8.MakeTransparent = true;
            this.dial8.Name = "dial8";
            this.dial8.NormalImage = ((System.Drawing.Image)(resources.GetObject("dial8.NormalImage")));
            this.dial8.PressedImage = ((System.Drawing.Image)(resources.GetObject("dial8.PressedImage")));
            this.dial8.TabStop = false;
            this.dial8.Tag = "8";
            // 
            // dial7
            // 
            this.dial7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dial7, "dial7");
            this.dial7.MakeTransparent = true;
            this.dial7.Name = "dial7";
            this.dial7.NormalImage = ((System.Drawing.Image)(resources.GetObject("dial7.NormalImage")));
            this.dial7.PressedImage = ((System.Drawing.Image)(resources.GetObject("dial7.PressedImage")));
            this.dial7.TabStop = false;
            this.dial7.Tag = "7";
            // 
            // dial6
            // 
            this.dial6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dial6, "dial6");
            this.dial6.MakeTransparent = true;
            this.dial6.Name = "dial6";
            this.dial6.NormalImage = ((System.Drawing.Image)(resources.GetObject("dial6.NormalImage")));
            this.dial6.PressedImage = ((System.Drawing.Image)(resources.GetObject("dial6.PressedImage")));
            this.dial6.TabStop = false;
            this.dial6.Tag = "6";
            // 
            // dial5
            // 
            this.dial5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dial5, "dial5");
            this.dial5.MakeTransparent = true;
            this.dial5.Name = "dial5";
            this.dial5.NormalImage = ((System.Drawing.Image)(resources.GetObject("dial5.NormalImage")));
            this.dial5.PressedImage = ((System.Drawing.Image)(resources.GetObject("dial5.PressedImage")));
            this.dial5.TabStop = false;
            this.dial5.Tag = "5";
            // 
            // dial4
            // 
            this.dial4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dial4, "dial4");
            this.dial4.MakeTransparent = true;
            this.dial4.Name = "dial4";
            this.dial4.NormalImage = ((System.Drawing.Image)(resources.GetObject("dial4.NormalImage")));
            this.dial4.PressedImage = ((System.Drawing.Image)(resources.GetObject("dial4.PressedImage")));
            this.dial4.TabStop = false;
            this.dial4.Tag = "4";
            // 
            // dial3
            // 
            this.dial3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dial3, "dial3");
            this.dial3.MakeTransparent = true;
            this.dial3.Name = "dial3";
            this.dial3.NormalImage = ((System.Drawing.Image)(resources.GetObject("dial3.NormalImage")));
            this.dial3.PressedImage = ((System.Drawing.Image)(resources.GetObject("dial3.PressedImage")));
            this.dial3.TabStop = false;
            this.dial3.Tag = "3";
            // 
            // dial2
            // 
            this.dial2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dial2, "dial2");
            this.dial2.MakeTransparent = true;
            this.dial2.Name = "dial2";
            this.dial2.NormalImage = ((System.Drawing.Image)(resources.GetObject("dial2.NormalImage")));
            this.dial2.PressedImage = ((System.Drawing.Image)(resources.GetObject("dial2.PressedImage")));
            this.dial2.TabStop = false;
            this.dial2.Tag = "2";
            // 
            // dial1
            // 
            this.dial1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.dial1, "dial1");
            this.dial1.MakeTransparent = true;
            this.dial1.Name = "dial1";
            this.dial1.NormalImage = ((System.Drawing.Image)(resources.GetObject("dial1.NormalImage")));
            this.dial1.PressedImage = ((System.Drawing.Image)(resources.GetObject("dial1.PressedImage")));
            this.dial1.TabStop = false;
            this.dial1.Tag = "1";
            // 
            // btnFeature
            // 
            this.btnFeature.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnFeature, "btnFeature");
            this.btnFeature.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFeature.ImageIndex = 0;
            this.btnFeature.ImageList = this.ilFeature;
            this.btnFeature.Name = "btnFeature";
            this.btnFeature.TabStop = false;
            this.btnFeature.Tag = "6";
            this.btnFeature.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnFeature.Click += new System.EventHandler(this.btnFeature_Click);
            this.btnFeature.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnFeature.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnFeature.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnHold
            // 
            this.btnHold.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnHold, "btnHold");
            this.btnHold.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHold.ImageIndex = 0;
            this.btnHold.ImageList = this.ilHold;
            this.btnHold.Name = "btnHold";
            this.btnHold.TabStop = false;
            this.btnHold.Tag = "4";
            this.btnHold.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnHold.Click += new System.EventHandler(this.btnHold_Click);
            this.btnHold.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnHold.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnHold.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnRecall
            // 
            this.btnRecall.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnRecall, "btnRecall");
            this.btnRecall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRecall.ImageIndex = 0;
            this.btnRecall.ImageList = this.ilRecall;
            this.btnRecall.Name = "btnRecall";
            this.btnRecall.TabStop = false;
            this.btnRecall.Tag = "5";
            this.btnRecall.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnRecall.Click += new System.EventHandler(this.btnRecall_Click);
            this.btnRecall.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnRecall.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnRecall.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnCursor
            // 
            this.btnCursor.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnCursor, "btnCursor");
            this.btnCursor.CenterImage = ((System.Drawing.Image)(resources.GetObject("btnCursor.CenterImage")));
            this.btnCursor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCursor.DownImage = ((System.Drawing.Image)(resources.GetObject("btnCursor.DownImage")));
            this.btnCursor.ImageIndex = 0;
            this.btnCursor.ImageList = null;
            this.btnCursor.LeftImage = ((System.Drawing.Image)(resources.GetObject("btnCursor.LeftImage")));
            this.btnCursor.MakeTransparent = true;
            this.btnCursor.Name = "btnCursor";
            this.btnCursor.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCursor.NormalImage")));
            this.btnCursor.RightImage = ((System.Drawing.Image)(resources.GetObject("btnCursor.RightImage")));
            this.btnCursor.TabStop = false;
            this.btnCursor.Tag = "0";
            this.btnCursor.UpImage = ((System.Drawing.Image)(resources.GetObject("btnCursor.UpImage")));
            this.btnCursor.Click += new System.EventHandler(this.btnCursor_Click);
            // 
            // btnTransfer
            // 
            this.btnTransfer.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnTransfer, "btnTransfer");
            this.btnTransfer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTransfer.ImageIndex = 0;
            this.btnTransfer.ImageList = this.ilTransfer;
            this.btnTransfer.Name = "btnTransfer";
            this.btnTransfer.TabStop = false;
            this.btnTransfer.Tag = "1";
            this.btnTransfer.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnTransfer.Click += new System.EventHandler(this.btnTransfer_Click);
            this.btnTransfer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnTransfer.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnTransfer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnSpeaker
            // 
            this.btnSpeaker.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSpeaker, "btnSpeaker");
            this.btnSpeaker.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSpeaker.ImageIndex = 0;
            this.btnSpeaker.ImageList = this.ilSpeaker;
            this.btnSpeaker.Name = "btnSpeaker";
            this.btnSpeaker.TabStop = false;
            this.btnSpeaker.Tag = "8";
            this.btnSpeaker.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnSpeaker.Click += new System.EventHandler(this.btnSpeaker_Click);
            this.btnSpeaker.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnSpeaker.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnSpeaker.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnAnswer
            // 
            this.btnAnswer.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnAnswer, "btnAnswer");
            this.btnAnswer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAnswer.ImageIndex = 0;
            this.btnAnswer.ImageList = this.ilAnswer;
            this.btnAnswer.Name = "btnAnswer";
            this.btnAnswer.TabStop = false;
            this.btnAnswer.Tag = "7";
            this.btnAnswer.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnAnswer.Click += new System.EventHandler(this.btnAnswer_Click);
            this.btnAnswer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnAnswer.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnAnswer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnMic
            // 
            this.btnMic.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnMic, "btnMic");
            this.btnMic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMic.ImageIndex = 0;
            this.btnMic.ImageList = this.ilMic;
            this.btnMic.Name = "btnMic";
            this.btnMic.TabStop = false;
            this.btnMic.Tag = "10";
            this.btnMic.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnMic.Click += new System.EventHandler(this.btnMic_Click);
            this.btnMic.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnMic.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnMic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // btnHook
            // 
            this.btnHook.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnHook, "btnHook");
            this.btnHook.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHook.ImageIndex = 0;
            this.btnHook.ImageList = this.ilHook;
            this.btnHook.Name = "btnHook";
            this.btnHook.TabStop = false;
            this.btnHook.MouseLeave += new System.EventHandler(this.button_MouseLeave);
            this.btnHook.Click += new System.EventHandler(this.btnHook_Click);
            this.btnHook.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.btnHook.MouseHover += new System.EventHandler(this.button_MouseHover);
            this.btnHook.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            // 
            // tmrKeyPress
            // 
            this.tmrKeyPress.Tick += new System.EventHandler(this.tmrKeyPress_Tick);
            // 
            // opt8
            // 
            this.opt8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.opt8, "opt8");
            this.opt8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.opt8.ImageIndex = 0;
            this.opt8.ImageList = this.ilLineKey;
            this.opt8.Name = "opt8";
            this.opt8.TabStop = false;
            this.opt8.Tag = "32";
            // 
            // opt7
            // 
            this.opt7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.opt7, "opt7");
            this.opt7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.opt7.ImageIndex = 0;
            this.opt7.ImageList = this.ilLineKey;
            this.opt7.Name = "opt7";
            this.opt7.TabStop = false;
            this.opt7.Tag = "31";
            // 
            // opt6
            // 
            this.opt6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.opt6, "opt6");
            this.opt6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.opt6.ImageIndex = 0;
            this.opt6.ImageList = this.ilLineKey;
            this.opt6.Name = "opt6";
            this.opt6.TabStop = false;
            this.opt6.Tag = "30";
            // 
            // opt5
            // 
            this.opt5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.opt5, "opt5");
            this.opt5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.opt5.ImageIndex = 0;
            this.opt5.ImageList = this.ilLineKey;
            this.opt5.Name = "opt5";
            this.opt5.TabStop = false;
            this.opt5.Tag = "29";
            // 
            // opt4
            // 
            this.opt4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.opt4, "opt4");
            this.opt4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.opt4.ImageIndex = 0;
            this.opt4.ImageList = this.ilLineKey;
            this.opt4.Name = "opt4";
            this.opt4.TabStop = false;
            this.opt4.Tag = "28";
            // 
            // opt3
            // 
            this.opt3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.opt3, "opt3");
            this.opt3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.opt3.ImageIndex = 0;
            this.opt3.ImageList = this.ilLineKey;
            this.opt3.Name = "opt3";
            this.opt3.TabStop = false;
            this.opt3.Tag = "27";
            // 
            // opt2
            // 
            this.opt2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.opt2, "opt2");
            this.opt2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.opt2.ImageIndex = 0;
            this.opt2.ImageList = this.ilLineKey;
            this.opt2.Name = "opt2";
            this.opt2.TabStop = false;
            this.opt2.Tag = "26";
            // 
            // opt1
            // 
            this.opt1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.opt1, "opt1");
            this.opt1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.opt1.ImageIndex = 0;
            this.opt1.ImageList = this.ilLineKey;
            this.opt1.Name = "opt1";
            this.opt1.TabStop = false;
            this.opt1.Tag = "25";
            // 
            // frmPhoneUSA
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Fuchsia;
            this.BackgroundImage = global::SoftPhoneUSA.Properties.Resources.PhoneUS_8_60;
            this.Controls.Add(this.opt8);
            this.Controls.Add(this.opt7);
            this.Controls.Add(this.opt6);
            this.Controls.Add(this.opt5);
            this.Controls.Add(this.opt4);
            this.Controls.Add(this.opt3);
            this.Controls.Add(this.opt2);
            this.Controls.Add(this.opt1);
            this.Controls.Add(this.btnMenu);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.tlpDisplay);
            this.Controls.Add(this.btnSecurity2);
            this.Controls.Add(this.btnMW);
            this.Controls.Add(this.btnSecurity);
            this.Controls.Add(this.dss60);
            this.Controls.Add(this.dss59);
            this.Controls.Add(this.dss58);
            this.Controls.Add(this.dss57);
            this.Controls.Add(this.dss56);
            this.Controls.Add(this.dss55);
            this.Controls.Add(this.dss54);
            this.Controls.Add(this.dss53);
            this.Controls.Add(this.dss52);
            this.Controls.Add(this.dss51);
            this.Controls.Add(this.dss50);
            this.Controls.Add(this.dss49);
            this.Controls.Add(this.dss48);
            this.Controls.Add(this.dss47);
            this.Controls.Add(this.dss46);
            this.Controls.Add(this.dss45);
            this.Controls.Add(this.dss44);
            this.Controls.Add(this.dss43);
            this.Controls.Add(this.dss42);
            this.Controls.Add(this.dss41);
            this.Controls.Add(this.dss40);
            this.Controls.Add(this.dss39);
            this.Controls.Add(this.dss38);
            this.Controls.Add(this.dss37);
            this.Controls.Add(this.dss36);
            this.Controls.Add(this.dss35);
            this.Controls.Add(this.dss34);
            this.Controls.Add(this.dss33);
            this.Controls.Add(this.dss32);
            this.Controls.Add(this.dss31);
            this.Controls.Add(this.dss30);
            this.Controls.Add(this.dss29);
            this.Controls.Add(this.dss28);
            this.Controls.Add(this.dss27);
            this.Controls.Add(this.dss26);
            this.Controls.Add(this.dss25);
            this.Controls.Add(this.dss24);
            this.Controls.Add(this.dss23);
            this.Controls.Add(this.dss22);
            this.Controls.Add(this.dss21);
            this.Controls.Add(this.dss20);
            this.Controls.Add(this.dss19);
            this.Controls.Add(this.dss18);
            this.Controls.Add(this.dss17);
            this.Controls.Add(this.dss16);
            this.Controls.Add(this.dss15);
            this.Controls.Add(this.dss14);
            this.Controls.Add(this.dss13);
            this.Controls.Add(this.dss12);
            this.Controls.Add(this.dss11);
            this.Controls.Add(this.dss10);
            this.Controls.Add(this.dss9);
            this.Controls.Add(this.dss8);
            this.Controls.Add(this.dss7);
            this.Controls.Add(this.dss6);
            this.Controls.Add(this.dss5);
            this.Controls.Add(this.dss4);
            this.Controls.Add(this.dss3);
            this.Controls.Add(this.dss2);
            this.Controls.Add(this.dss1);
            this.Controls.Add(this.dialPound);
            this.Controls.Add(this.dialStar);
            this.Controls.Add(this.dial0);
            this.Controls.Add(this.dial9);
            this.Controls.Add(this.dial8);
            this.Controls.Add(this.dial7);
            this.Controls.Add(this.dial6);
            this.Controls.Add(this.dial5);
            this.Controls.Add(this.dial4);
            this.Controls.Add(this.dial3);
            this.Controls.Add(this.dial2);
            this.Controls.Add(this.dial1);
            this.Controls.Add(this.btnFeature);
            this.Controls.Add(this.btnHold);
            this.Controls.Add(this.btnRecall);
            this.Controls.Add(this.btnCursor);
            this.Controls.Add(this.btnTransfer);
            this.Controls.Add(this.btnSpeaker);
            this.Controls.Add(this.btnAnswer);
            this.Controls.Add(this.btnMic);
            this.Controls.Add(this.btnHook);
            this.Controls.Add(this.lk24);
            this.Controls.Add(this.lk23);
            this.Controls.Add(this.lk22);
            this.Controls.Add(this.lk21);
            this.Controls.Add(this.lk20);
            this.Controls.Add(this.lk19);
            this.Controls.Add(this.lk18);
            this.Controls.Add(this.lk17);
            this.Controls.Add(this.lk16);
            this.Controls.Add(this.lk15);
            this.Controls.Add(this.lk14);
            this.Controls.Add(this.lk13);
            this.Controls.Add(this.lk12);
            this.Controls.Add(this.lk11);
            this.Controls.Add(this.lk10);
            this.Controls.Add(this.lk9);
            this.Controls.Add(this.lk8);
            this.Controls.Add(this.lk7);
            this.Controls.Add(this.lk6);
            this.Controls.Add(this.lk5);
            this.Controls.Add(this.lk4);
            this.Controls.Add(this.lk3);
            this.Controls.Add(this.lk2);
            this.Controls.Add(this.lk1);
            this.Controls.Add(this.btnSoftKey3);
            this.Controls.Add(this.btnSoftKey4);
            this.Controls.Add(this.btnSoftKey2);
            this.Controls.Add(this.btnSoftKey1);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmPhoneUSA";
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.Load += new System.EventHandler(this.frmPhoneUSA_Load);
            this.tlpDisplay.ResumeLayout(false);
            this.tlpDisplay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSecurity2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSecurity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss60)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss59)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss58)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss57)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss56)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss55)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss54)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss53)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss52)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss51)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss50)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss49)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss48)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss47)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss46)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss45)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss44)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss43)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss42)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss41)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss40)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss39)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss38)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss37)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss36)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss35)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss34)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss33)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss32)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss31)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss30)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss29)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss28)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss27)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss26)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss25)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dss1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dialPound)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSoftKey3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSoftKey4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSoftKey2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSoftKey1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnExit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lk1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dialStar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dial1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFeature)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnHold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRecall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCursor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTransfer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSpeaker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAnswer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnHook)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.opt1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
