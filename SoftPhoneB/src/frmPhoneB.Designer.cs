using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoTix.Controls;
using SoftPhoneB.Properties;

namespace SoftPhoneB {
    partial class frmPhoneB {
        private IContainer components;
        private PicListButton btnSoftKey1, btnSoftKey2, btnSoftKey3, btnSoftKey4;
        private PicListButton btnHelp;
        private PicListButton btnExit;
        private ImageList ilExit;
        private ImageList ilSoftKey1;
        private PicListButton lk1, lk2, lk3, lk4, lk5, lk6, lk7, lk8, lk9, lk10, lk11, lk12,
            lk13, lk14, lk15, lk16, lk17, lk18, lk19, lk20, lk21, lk22, lk23, lk24;
        private ImageList ilLineKey;
        private PictureButton dialPound, dialStar;
        private PictureButton dial0, dial1, dial2, dial3, dial4, dial5, dial6, dial7, dial8, dial9;
        private PicListButton btnCall2;
        private PicListButton btnHold;
        private PicListButton btnDnd;
        private PicCursor btnCursor;
        private PicListButton btnConf;
        private PicListButton btnSpeaker;
        private PicListButton btnAnswer;
        private PicListButton btnMic;
        private PicListButton btnHook;
        private PicListButton dss1, dss2, dss3, dss4, dss5, dss6, dss7, dss8, dss9, dss10,
            dss11, dss12, dss13, dss14, dss15, dss16, dss17, dss18, dss19, dss20,
            dss21, dss22, dss23, dss24, dss25, dss26, dss27, dss28, dss29, dss30,
            dss31, dss32, dss33, dss34, dss35, dss36, dss37, dss38, dss39, dss40,
            dss41, dss42, dss43, dss44, dss45, dss46, dss47, dss48, dss49, dss50,
            dss51, dss52, dss53, dss54, dss55, dss56, dss57, dss58, dss59, dss60;
        private PicListButton btnMW;
        private ImageList ilHook;
        private ImageList ilRecall;
        private ImageList ilFeature;
        private ImageList ilConf;
        private ImageList ilSpeaker;
        private ImageList ilHold;
        private ImageList ilAnswer;
        private ImageList ilCall;
        private ImageList ilNW;
        private ImageList ilSecurity;
        private ImageList ilSecurity2;
        private TableLayoutPanel tlpDisplay;
        private Label lblRow3;
        private Label lblRow2;
        private Label lblRow1;
        private Label lblRow4;
        private ImageList ilMenu;
        private ToolTip tipPhone;
        private System.Windows.Forms.Timer tmrDemo;
        private PictureBox picClose;
        private PictureButton btnMenu;
        private System.Windows.Forms.Timer tmrKeyPress;
        private PicListButton btnDial;
        private PicListButton btnFlash;
        private PicListButton opt1, opt2, opt3, opt4, opt5, opt6, opt7, opt8,
            opt9, opt10, opt11, opt12, opt13, opt14, opt15, opt16;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static void InitImages(ComponentResourceManager resources, ImageList list, string name, Color transparent, params string[] keys) {
            list.ImageStream = (ImageListStreamer)resources.GetObject(name + ".ImageStream");
            list.TransparentColor = transparent;
            for (var i = 0; i < keys.Length; i++) list.Images.SetKeyName(i, keys[i]);
        }

        private static void InitKey(ComponentResourceManager resources, PicListButton key, string name, ImageList images, string tag) {
            key.BackColor = Color.Transparent;
            resources.ApplyResources(key, name);
            key.Cursor = Cursors.Hand;
            key.ImageIndex = 0;
            key.ImageList = images;
            key.Name = name;
            key.TabStop = false;
            if (tag != null) key.Tag = tag;
        }

        private static void InitPictureButton(ComponentResourceManager resources, PictureButton button, string name, string tag) {
            button.BackColor = Color.Transparent;
            resources.ApplyResources(button, name);
            button.MakeTransparent = true;
            button.Name = name;
            button.NormalImage = (Image)resources.GetObject(name + ".NormalImage");
            button.PressedImage = (Image)resources.GetObject(name + ".PressedImage");
            button.TabStop = false;
            button.Tag = tag;
        }

        private void InitializeComponent() {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(frmPhoneB));
            ilSoftKey1 = new ImageList(components);
            ilExit = new ImageList(components);
            ilLineKey = new ImageList(components);
            ilMenu = new ImageList(components);
            ilFeature = new ImageList(components);
            ilHold = new ImageList(components);
            ilRecall = new ImageList(components);
            ilConf = new ImageList(components);
            ilCall = new ImageList(components);
            ilAnswer = new ImageList(components);
            ilSpeaker = new ImageList(components);
            ilHook = new ImageList(components);
            ilSecurity = new ImageList(components);
            ilNW = new ImageList(components);
            ilSecurity2 = new ImageList(components);
            tlpDisplay = new TableLayoutPanel();
            lblRow4 = new Label();
            lblRow3 = new Label();
            lblRow2 = new Label();
            lblRow1 = new Label();
            tipPhone = new ToolTip(components);
            tmrDemo = new System.Windows.Forms.Timer(components);
            picClose = new PictureBox();
            tmrKeyPress = new System.Windows.Forms.Timer(components);
            var optKeys = new[] {
                opt1 = new PicListButton(), opt2 = new PicListButton(), opt3 = new PicListButton(), opt4 = new PicListButton(),
                opt5 = new PicListButton(), opt6 = new PicListButton(), opt7 = new PicListButton(), opt8 = new PicListButton(),
                opt9 = new PicListButton(), opt10 = new PicListButton(), opt11 = new PicListButton(), opt12 = new PicListButton(),
                opt13 = new PicListButton(), opt14 = new PicListButton(), opt15 = new PicListButton(), opt16 = new PicListButton()
            };
            btnFlash = new PicListButton();
            btnDial = new PicListButton();
            btnMenu = new PictureButton();
            btnMW = new PicListButton();
            var dssKeys = new[] {
                dss1 = new PicListButton(), dss2 = new PicListButton(), dss3 = new PicListButton(), dss4 = new PicListButton(),
                dss5 = new PicListButton(), dss6 = new PicListButton(), dss7 = new PicListButton(), dss8 = new PicListButton(),
                dss9 = new PicListButton(), dss10 = new PicListButton(), dss11 = new PicListButton(), dss12 = new PicListButton(),
                dss13 = new PicListButton(), dss14 = new PicListButton(), dss15 = new PicListButton(), dss16 = new PicListButton(),
                dss17 = new PicListButton(), dss18 = new PicListButton(), dss19 = new PicListButton(), dss20 = new PicListButton(),
                dss21 = new PicListButton(), dss22 = new PicListButton(), dss23 = new PicListButton(), dss24 = new PicListButton(),
                dss25 = new PicListButton(), dss26 = new PicListButton(), dss27 = new PicListButton(), dss28 = new PicListButton(),
                dss29 = new PicListButton(), dss30 = new PicListButton(), dss31 = new PicListButton(), dss32 = new PicListButton(),
                dss33 = new PicListButton(), dss34 = new PicListButton(), dss35 = new PicListButton(), dss36 = new PicListButton(),
                dss37 = new PicListButton(), dss38 = new PicListButton(), dss39 = new PicListButton(), dss40 = new PicListButton(),
                dss41 = new PicListButton(), dss42 = new PicListButton(), dss43 = new PicListButton(), dss44 = new PicListButton(),
                dss45 = new PicListButton(), dss46 = new PicListButton(), dss47 = new PicListButton(), dss48 = new PicListButton(),
                dss49 = new PicListButton(), dss50 = new PicListButton(), dss51 = new PicListButton(), dss52 = new PicListButton(),
                dss53 = new PicListButton(), dss54 = new PicListButton(), dss55 = new PicListButton(), dss56 = new PicListButton(),
                dss57 = new PicListButton(), dss58 = new PicListButton(), dss59 = new PicListButton(), dss60 = new PicListButton()
            };
            dialPound = new PictureButton();
            btnSoftKey3 = new PicListButton();
            btnSoftKey4 = new PicListButton();
            btnSoftKey2 = new PicListButton();
            btnSoftKey1 = new PicListButton();
            btnHelp = new PicListButton();
            btnExit = new PicListButton();
            var lineKeys = new[] {
                lk1 = new PicListButton(), lk2 = new PicListButton(), lk3 = new PicListButton(), lk4 = new PicListButton(),
                lk5 = new PicListButton(), lk6 = new PicListButton(), lk7 = new PicListButton(), lk8 = new PicListButton(),
                lk9 = new PicListButton(), lk10 = new PicListButton(), lk11 = new PicListButton(), lk12 = new PicListButton(),
                lk13 = new PicListButton(), lk14 = new PicListButton(), lk15 = new PicListButton(), lk16 = new PicListButton(),
                lk17 = new PicListButton(), lk18 = new PicListButton(), lk19 = new PicListButton(), lk20 = new PicListButton(),
                lk21 = new PicListButton(), lk22 = new PicListButton(), lk23 = new PicListButton(), lk24 = new PicListButton()
            };
            dialStar = new PictureButton();
            var dialKeys = new[] {
                dial0 = new PictureButton(), dial1 = new PictureButton(), dial2 = new PictureButton(), dial3 = new PictureButton(),
                dial4 = new PictureButton(), dial5 = new PictureButton(), dial6 = new PictureButton(), dial7 = new PictureButton(),
                dial8 = new PictureButton(), dial9 = new PictureButton()
            };
            btnCall2 = new PicListButton();
            btnHold = new PicListButton();
            btnDnd = new PicListButton();
            btnCursor = new PicCursor();
            btnConf = new PicListButton();
            btnSpeaker = new PicListButton();
            btnAnswer = new PicListButton();
            btnMic = new PicListButton();
            btnHook = new PicListButton();

            var initializing = new List<ISupportInitialize> { picClose };
            initializing.AddRange(optKeys);
            initializing.Add(btnFlash);
            initializing.Add(btnDial);
            initializing.Add(btnMenu);
            initializing.Add(btnMW);
            initializing.AddRange(dssKeys);
            initializing.Add(dialPound);
            initializing.Add(btnSoftKey3);
            initializing.Add(btnSoftKey4);
            initializing.Add(btnSoftKey2);
            initializing.Add(btnSoftKey1);
            initializing.Add(btnHelp);
            initializing.Add(btnExit);
            initializing.AddRange(lineKeys);
            initializing.Add(dialStar);
            initializing.AddRange(dialKeys);
            initializing.Add(btnCall2);
            initializing.Add(btnHold);
            initializing.Add(btnDnd);
            initializing.Add(btnCursor);
            initializing.Add(btnConf);
            initializing.Add(btnSpeaker);
            initializing.Add(btnAnswer);
            initializing.Add(btnMic);
            initializing.Add(btnHook);

            tlpDisplay.SuspendLayout();
            foreach (var item in initializing) item.BeginInit();
            SuspendLayout();
            //
            // image lists
            //
            InitImages(resources, ilSoftKey1, "ilSoftKey1", Color.Transparent, "topA_off.bmp", "topA_on.bmp");
            InitImages(resources, ilExit, "ilExit", Color.Transparent, "topB_off.bmp", "topB_on.bmp");
            InitImages(resources, ilLineKey, "ilLineKey", Color.Transparent,
                "Line_key_off.bmp", "Line_key_on.bmp", "Line_key_green_off.bmp", "Line_key_green_on.bmp", "Line_key_red_off.bmp", "Line_key_red_on.bmp");
            InitImages(resources, ilMenu, "ilMenu", Color.Transparent, "side_menu_off.bmp", "side_menu_on.bmp");
            InitImages(resources, ilFeature, "ilFeature", Color.Transparent,
                "feature_normal.gif", "feature_pressed.gif", "feature_green.gif", "light_feature_gr_on.bmp", "light_feature_red_off.bmp", "light_feature_red_on.bmp");
            InitImages(resources, ilHold, "ilHold", Color.Transparent, "hold_key_off.bmp", "hold_key_on.bmp");
            InitImages(resources, ilRecall, "ilRecall", Color.Transparent, "Recall_normal.gif", "Recall_pressed.gif");
            InitImages(resources, ilConf, "ilConf", Color.Transparent, "conf_key_off.bmp", "conf_key_on.bmp");
            InitImages(resources, ilCall, "ilCall", Color.Transparent, "speaker_normal.gif", "speaker_pressed.gif", "speaker_normal.gif");
            InitImages(resources, ilAnswer, "ilAnswer", Color.Transparent,
                "spk_key_off.bmp", "spk_key_on.bmp", "spk_key_green_off.bmp", "spk_key_green_on.bmp", "spk_key_red_off.bmp", "spk_key_red_on.bmp");
            InitImages(resources, ilSpeaker, "ilSpeaker", Color.Transparent, "", "", "", "", "", "");
            InitImages(resources, ilHook, "ilHook", Color.Transparent,
                "telephone_normal.gif", "telephone_down.gif", "02_HangOn_nomal.gif", "02_HangOn_down.gif");
            InitImages(resources, ilSecurity, "ilSecurity", Color.Transparent,
                "security_off.bmp", "security_on.bmp", "sec_btn_off.bmp", "sec_btn_on.bmp");
            InitImages(resources, ilNW, "ilNW", Color.Magenta,
                "lcd_01.bmp", "lcd_05.bmp", "lcd_07.bmp", "lcd_02.bmp", "lcd_03bmp.bmp", "lcd_04.bmp", "lcd_06.bmp");
            InitImages(resources, ilSecurity2, "ilSecurity2", Color.Transparent,
                "security_led_off.bmp", "security_led_gr.bmp", "security_led_red.bmp");
            //
            // tlpDisplay
            //
            tlpDisplay.BackColor = Color.Transparent;
            resources.ApplyResources(tlpDisplay, "tlpDisplay");
            tlpDisplay.Controls.Add(lblRow4, 0, 3);
            tlpDisplay.Controls.Add(lblRow3, 0, 2);
            tlpDisplay.Controls.Add(lblRow2, 0, 1);
            tlpDisplay.Controls.Add(lblRow1, 0, 0);
            tlpDisplay.Name = "tlpDisplay";
            resources.ApplyResources(lblRow4, "lblRow4");
            lblRow4.Name = "lblRow4";
            resources.ApplyResources(lblRow3, "lblRow3");
            tlpDisplay.SetColumnSpan(lblRow3, 4);
            lblRow3.Name = "lblRow3";
            resources.ApplyResources(lblRow2, "lblRow2");
            tlpDisplay.SetColumnSpan(lblRow2, 4);
            lblRow2.Name = "lblRow2";
            resources.ApplyResources(lblRow1, "lblRow1");
            tlpDisplay.SetColumnSpan(lblRow1, 4);
            lblRow1.Name = "lblRow1";
            //
            // tipPhone, timers, picClose
            //
            tipPhone.IsBalloon = true;
            tmrDemo.Enabled = true;
            tmrDemo.Interval = 125;
            tmrDemo.Tick += tmrDemo_Tick;
            picClose.BackColor = Color.Transparent;
            picClose.BackgroundImage = Resources.B_close_on;
            resources.ApplyResources(picClose, "picClose");
            picClose.Name = "picClose";
            picClose.TabStop = false;
            picClose.Click += picClose_Click;
            tmrKeyPress.Tick += tmrKeyPress_Tick;
            //
            // line keys 25 through 40
            //
            for (var i = 0; i < optKeys.Length; i++)
                InitKey(resources, optKeys[i], "opt" + (i + 1), ilLineKey, (i + 25).ToString());
            //
            // btnFlash, btnDial, btnMenu, btnMW
            //
            InitKey(resources, btnFlash, "btnFlash", ilConf, "1");
            btnFlash.Click += btnFlash_Click;
            InitKey(resources, btnDial, "btnDial", ilConf, "1");
            btnDial.Click += btnDial_Click;
            InitPictureButton(resources, btnMenu, "btnMenu", "1");
            btnMenu.Click += btnMenu_Click;
            InitKey(resources, btnMW, "btnMW", ilNW, null);
            btnMW.BackColor = Color.Silver;
            //
            // DSS keys
            //
            for (var i = 0; i < dssKeys.Length; i++)
                InitKey(resources, dssKeys[i], "dss" + (i + 1), ilLineKey, (i + 41).ToString());
            //
            // soft keys, help and exit
            //
            InitPictureButton(resources, dialPound, "dialPound", "11");
            InitKey(resources, btnSoftKey3, "btnSoftKey3", ilSoftKey1, null);
            btnSoftKey3.Click += btnSoftKey3_Click;
            InitKey(resources, btnSoftKey4, "btnSoftKey4", ilSoftKey1, null);
            btnSoftKey4.Click += btnSoftKey4_Click;
            InitKey(resources, btnSoftKey2, "btnSoftKey2", ilSoftKey1, null);
            btnSoftKey2.Click += btnSoftKey2_Click;
            InitKey(resources, btnSoftKey1, "btnSoftKey1", ilSoftKey1, null);
            btnSoftKey1.Click += btnSoftKey1_Click;
            InitKey(resources, btnHelp, "btnHelp", ilExit, null);
            btnHelp.Click += btnHelp_Click;
            InitKey(resources, btnExit, "btnExit", ilExit, null);
            btnExit.Click += btnExit_Click;
            //
            // line keys 1 through 24
            //
            for (var i = 0; i < lineKeys.Length; i++)
                InitKey(resources, lineKeys[i], "lk" + (i + 1), ilLineKey, (i + 1).ToString());
            //
            // dial pad
            //
            InitPictureButton(resources, dialStar, "dialStar", "10");
            for (var i = 0; i < dialKeys.Length; i++)
                InitPictureButton(resources, dialKeys[i], "dial" + i, i.ToString());
            //
            // feature keys
            //
            InitKey(resources, btnCall2, "btnCall2", ilAnswer, "6");
            btnCall2.Click += btnCall2_Click;
            InitKey(resources, btnHold, "btnHold", ilHold, "4");
            btnHold.Click += btnHold_Click;
            InitKey(resources, btnDnd, "btnDnd", ilAnswer, "5");
            btnDnd.Click += btnDnd_Click;
            btnCursor.BackColor = Color.Transparent;
            resources.ApplyResources(btnCursor, "btnCursor");
            btnCursor.CenterImage = (Image)resources.GetObject("btnCursor.CenterImage");
            btnCursor.Cursor = Cursors.Hand;
            btnCursor.DownImage = (Image)resources.GetObject("btnCursor.DownImage");
            btnCursor.ImageIndex = 0;
            btnCursor.ImageList = null;
            btnCursor.LeftImage = (Image)resources.GetObject("btnCursor.LeftImage");
            btnCursor.MakeTransparent = true;
            btnCursor.Name = "btnCursor";
            btnCursor.NormalImage = (Image)resources.GetObject("btnCursor.NormalImage");
            btnCursor.RightImage = (Image)resources.GetObject("btnCursor.RightImage");
            btnCursor.TabStop = false;
            btnCursor.Tag = "0";
            btnCursor.UpImage = (Image)resources.GetObject("btnCursor.UpImage");
            btnCursor.Click += btnCursor_Click;
            InitKey(resources, btnConf, "btnConf", ilConf, "1");
            btnConf.Click += btnConf_Click;
            InitKey(resources, btnSpeaker, "btnSpeaker", ilAnswer, "8");
            btnSpeaker.Click += btnSpeaker_Click;
            InitKey(resources, btnAnswer, "btnAnswer", ilAnswer, "7");
            btnAnswer.Click += btnAnswer_Click;
            InitKey(resources, btnMic, "btnMic", ilAnswer, "10");
            btnMic.Click += btnMic_Click;
            InitKey(resources, btnHook, "btnHook", ilHook, null);
            btnHook.Click += btnHook_Click;
            //
            // frmPhoneB
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(30, 30, 30);
            BackgroundImage = Resources.PhoneB_16_60;
            for (var i = 7; i >= 0; i--) {
                Controls.Add(optKeys[i + 8]);
                Controls.Add(optKeys[i]);
            }
            Controls.Add(btnFlash);
            Controls.Add(btnDial);
            Controls.Add(btnMenu);
            Controls.Add(picClose);
            Controls.Add(tlpDisplay);
            Controls.Add(btnMW);
            for (var i = dssKeys.Length - 1; i >= 0; i--) Controls.Add(dssKeys[i]);
            Controls.Add(dialPound);
            Controls.Add(dialStar);
            Controls.Add(dial0);
            for (var i = dialKeys.Length - 1; i >= 1; i--) Controls.Add(dialKeys[i]);
            Controls.Add(btnCall2);
            Controls.Add(btnHold);
            Controls.Add(btnDnd);
            Controls.Add(btnCursor);
            Controls.Add(btnConf);
            Controls.Add(btnSpeaker);
            Controls.Add(btnAnswer);
            Controls.Add(btnMic);
            Controls.Add(btnHook);
            for (var i = lineKeys.Length - 1; i >= 0; i--) Controls.Add(lineKeys[i]);
            Controls.Add(btnSoftKey3);
            Controls.Add(btnSoftKey4);
            Controls.Add(btnSoftKey2);
            Controls.Add(btnSoftKey1);
            Controls.Add(btnHelp);
            Controls.Add(btnExit);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmPhoneB";
            TransparencyKey = Color.FromArgb(30, 30, 30);
            Load += frmPhoneB_Load;
            tlpDisplay.ResumeLayout(false);
            tlpDisplay.PerformLayout();
            foreach (var item in initializing) item.EndInit();
            ResumeLayout(false);
        }
    }
}
