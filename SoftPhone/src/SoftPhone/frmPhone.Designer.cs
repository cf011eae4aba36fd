using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoTix.Controls;

namespace SoftPhone
{
    // The layout of frmPhone, rebuilt from its fields and the code that uses them. The skin
    // (Properties.Resources.JapanBase*) is 800 x 420 with the 16 option keys at x 410 and the
    // 60 DSS keys at x 540; the smaller skins cut those columns off (see SetAddOns).
    partial class frmPhone
    {
        // Key images come in pairs (normal, hover) per lamp colour: unlit, green, red, amber.
        private static readonly Color[] lampColors = { Color.Gray, Color.Green, Color.Red, Color.Orange };

        private static ImageList KeyImages(IContainer container, int width, int height, int count)
        {
            ImageList list = new ImageList(container);
            list.ColorDepth = ColorDepth.Depth24Bit;
            list.ImageSize = new Size(width, height);
            for (int i = 0; i < count; i++)
                list.Images.Add(KeyImage(width, height, lampColors[(i / 2) % lampColors.Length], i % 2 == 1));
            return list;
        }

        // The frame takes the top-left colour, which PicListButton makes transparent.
        private static Bitmap KeyImage(int width, int height, Color color, bool light)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(light ? ControlPaint.Light(color) : color);
                g.DrawRectangle(Pens.Magenta, 0, 0, width - 1, height - 1);
            }
            return bmp;
        }

        private void InitKey(PicListButton key, string name, ImageList images, int x, int y, string tip)
        {
            key.BackColor = Color.Transparent;
            key.Cursor = Cursors.Hand;
            key.Location = new Point(x, y);
            key.Size = images.ImageSize;
            key.Name = name;
            key.TabStop = false;
            key.ImageList = images;
            key.ImageIndex = 0;
            key.MouseDown += button_MouseDown;
            key.MouseUp += button_MouseUp;
            key.MouseLeave += button_MouseLeave;
            key.MouseHover += button_MouseHover;
            if (tip != null) tipPhone.SetToolTip(key, tip);
            Controls.Add(key);
        }

        private void InitializeComponent()
        {
            components = new Container();
            tipPhone = new ToolTip(components);
            tmrDemo = new Timer(components);
            tmrKeyPress = new Timer(components);
            cmMain = new ContextMenuStrip(components);
            showBorderToolStripMenuItem = new ToolStripMenuItem();
            SuspendLayout();

            ilLineKey = KeyImages(components, 50, 22, 8);
            ilDSSKey = KeyImages(components, 46, 22, 8);
            ilHook = KeyImages(components, 60, 28, 4);
            ilHook2 = KeyImages(components, 60, 28, 4);
            ilMic = KeyImages(components, 44, 22, 6);
            ilSpeaker = KeyImages(components, 44, 22, 6);
            ilOutou = KeyImages(components, 44, 22, 6);
            ilHassin = KeyImages(components, 44, 22, 6);
            ilFeature = KeyImages(components, 44, 22, 6);
            ilTransfer = KeyImages(components, 44, 22, 6);
            ilHoryu = KeyImages(components, 44, 22, 6);
            ilSecurity = KeyImages(components, 20, 14, 2);
            ilSecurity2 = KeyImages(components, 20, 14, 2);
            ilNW = KeyImages(components, 30, 14, 6);
            ilExit = KeyImages(components, 44, 18, 2);
            ilHelp = KeyImages(components, 44, 18, 2);
            ilClear = KeyImages(components, 44, 18, 2);
            ilMenu = KeyImages(components, 44, 18, 2);
            ilSoftKey1 = KeyImages(components, 56, 18, 2);
            ilSoftKey2 = KeyImages(components, 56, 18, 2);
            ilSoftKey3 = KeyImages(components, 56, 18, 2);
            ilTenKey = KeyImages(components, 44, 28, 2);
            ilCursor = KeyImages(components, 48, 48, 6);

            // display
            tlpDisplay = new TableLayoutPanel();
            lblRow1 = new Label(); lblRow2 = new Label(); lblRow3 = new Label(); lblRow4 = new Label();
            tlpDisplay.SuspendLayout();
            tlpDisplay.BackColor = Color.FromArgb(190, 205, 170);
            tlpDisplay.ColumnCount = 1;
            tlpDisplay.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpDisplay.RowCount = 4;
            Label[] rows = { lblRow1, lblRow2, lblRow3, lblRow4 };
            for (int i = 0; i < rows.Length; i++)
            {
                tlpDisplay.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
                rows[i].Dock = DockStyle.Fill;
                rows[i].Font = new Font("Courier New", 11F);
                rows[i].Name = "lblRow" + (i + 1);
                rows[i].TextAlign = ContentAlignment.MiddleLeft;
                tlpDisplay.Controls.Add(rows[i], 0, i);
            }
            tlpDisplay.Location = new Point(30, 30);
            tlpDisplay.Name = "tlpDisplay";
            tlpDisplay.Size = new Size(230, 84);
            Controls.Add(tlpDisplay);

            // soft keys and the keys under the display
            btnSoftKey1 = new PicListButton(); btnSoftKey2 = new PicListButton();
            btnSoftKey3 = new PicListButton(); btnSoftKey4 = new PicListButton();
            InitKey(btnSoftKey1, "btnSoftKey1", ilSoftKey1, 30, 120, null);
            InitKey(btnSoftKey2, "btnSoftKey2", ilSoftKey2, 88, 120, null);
            InitKey(btnSoftKey3, "btnSoftKey3", ilSoftKey3, 146, 120, null);
            InitKey(btnSoftKey4, "btnSoftKey4", ilSoftKey3, 204, 120, null);
            btnSoftKey1.Click += btnSoftKey1_Click;
            btnSoftKey2.Click += btnSoftKey2_Click;
            btnSoftKey3.Click += btnSoftKey3_Click;
            btnSoftKey4.Click += btnSoftKey4_Click;
            btnExit = new PicListButton(); btnHelp = new PicListButton();
            btnClear = new PicListButton(); btnMenu = new PicListButton();
            InitKey(btnExit, "btnExit", ilExit, 30, 144, "Exit");
            InitKey(btnHelp, "btnHelp", ilHelp, 30, 166, "Help");
            InitKey(btnClear, "btnClear", ilClear, 216, 144, "Clear");
            InitKey(btnMenu, "btnMenu", ilMenu, 216, 166, "Menu");
            btnExit.Click += btnExit_Click;
            btnHelp.Click += btnHelp_Click;
            btnClear.Click += btnClear_Click;
            btnMenu.Click += btnMenu_Click;
            btnCursor = new PicCursor();
            btnCursor.BackColor = Color.Transparent;
            btnCursor.Location = new Point(121, 142);
            btnCursor.Name = "btnCursor";
            btnCursor.Size = ilCursor.ImageSize;
            btnCursor.TabStop = false;
            btnCursor.ImageList = ilCursor;
            btnCursor.Click += btnCursor_Click;
            Controls.Add(btnCursor);

            // message lamp and the two security lamps
            btnMW = new PicListButton(); btnSecurity = new PicListButton(); btnSecurity2 = new PicListButton();
            InitKey(btnMW, "btnMW", ilNW, 230, 8, "Message");
            InitKey(btnSecurity, "btnSecurity", ilSecurity, 30, 8, null);
            InitKey(btnSecurity2, "btnSecurity2", ilSecurity2, 54, 8, null);
            btnSecurity.Click += btnSecurity_Click;
            btnSecurity2.Click += btnSecurity2_Click;

            // dial pad; each tag is its ButtonIds value (Asterisk 10, Pound 11)
            PictureButton[] dials = {
                dial1 = new PictureButton(), dial2 = new PictureButton(), dial3 = new PictureButton(),
                dial4 = new PictureButton(), dial5 = new PictureButton(), dial6 = new PictureButton(),
                dial7 = new PictureButton(), dial8 = new PictureButton(), dial9 = new PictureButton(),
                dialStar = new PictureButton(), dial0 = new PictureButton(), dialPound = new PictureButton() };
            string[] dialTags = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "0", "11" };
            string[] dialNames = { "dial1", "dial2", "dial3", "dial4", "dial5", "dial6", "dial7", "dial8", "dial9", "dialStar", "dial0", "dialPound" };
            for (int i = 0; i < dials.Length; i++)
            {
                PictureButton d = dials[i];
                d.BackColor = Color.Transparent;
                d.Location = new Point(80 + (i % 3) * 48, 200 + (i / 3) * 32);
                d.Size = ilTenKey.ImageSize;
                d.MakeTransparent = true;
                d.Name = dialNames[i];
                d.NormalImage = ilTenKey.Images[0];
                d.PressedImage = ilTenKey.Images[1];
                d.TabStop = false;
                d.Tag = dialTags[i];
                Controls.Add(d);
            }

            // fixed keys beside the dial pad
            btnTransfer = new PicListButton(); btnFeature = new PicListButton(); btnHold = new PicListButton();
            btnCall = new PicListButton(); btnAnswer = new PicListButton();
            btnMic = new PicListButton(); btnSpeaker = new PicListButton();
            btnHook = new PicListButton(); btnHook2 = new PicListButton();
            InitKey(btnTransfer, "btnTransfer", ilTransfer, 30, 200, "Transfer");
            InitKey(btnFeature, "btnFeature", ilFeature, 30, 232, "Feature");
            InitKey(btnHold, "btnHold", ilHoryu, 30, 264, "Hold");
            InitKey(btnCall, "btnCall", ilHassin, 30, 296, "Call");
            InitKey(btnAnswer, "btnAnswer", ilOutou, 226, 200, "Answer");
            InitKey(btnMic, "btnMic", ilMic, 226, 232, "Mic");
            InitKey(btnSpeaker, "btnSpeaker", ilSpeaker, 226, 264, "Speaker");
            InitKey(btnHook, "btnHook", ilHook, 80, 340, "Hook");
            InitKey(btnHook2, "btnHook2", ilHook2, 150, 340, "Hands free");
            btnTransfer.Click += btnTenso_Click;
            btnFeature.Click += btnTokusyu_Click;
            btnHold.Click += btnHold_Click;
            btnCall.Click += btnHassin_Click;
            btnAnswer.Click += btnAnswer_Click;
            btnMic.Click += btnMic_Click;
            btnSpeaker.Click += btnSpeaker_Click;
            btnHook.Click += btnHook_Click;
            btnHook2.Click += btnHook2_Click;

            // line keys 1-24 (two columns), BLF numbers 1-24
            PicListButton[] lineKeys = {
                lk1 = new PicListButton(), lk2 = new PicListButton(), lk3 = new PicListButton(), lk4 = new PicListButton(),
                lk5 = new PicListButton(), lk6 = new PicListButton(), lk7 = new PicListButton(), lk8 = new PicListButton(),
                lk9 = new PicListButton(), lk10 = new PicListButton(), lk11 = new PicListButton(), lk12 = new PicListButton(),
                lk13 = new PicListButton(), lk14 = new PicListButton(), lk15 = new PicListButton(), lk16 = new PicListButton(),
                lk17 = new PicListButton(), lk18 = new PicListButton(), lk19 = new PicListButton(), lk20 = new PicListButton(),
                lk21 = new PicListButton(), lk22 = new PicListButton(), lk23 = new PicListButton(), lk24 = new PicListButton() };
            for (int i = 0; i < lineKeys.Length; i++)
            {
                InitKey(lineKeys[i], "lk" + (i + 1), ilLineKey, 280 + (i / 12) * 56, 30 + (i % 12) * 30, null);
                lineKeys[i].Tag = (i + 1).ToString();
            }

            // option keys 1-16 (BLF 25-40) and their paper labels
            PicListButton[] optKeys = {
                opt1 = new PicListButton(), opt2 = new PicListButton(), opt3 = new PicListButton(), opt4 = new PicListButton(),
                opt5 = new PicListButton(), opt6 = new PicListButton(), opt7 = new PicListButton(), opt8 = new PicListButton(),
                opt9 = new PicListButton(), opt10 = new PicListButton(), opt11 = new PicListButton(), opt12 = new PicListButton(),
                opt13 = new PicListButton(), opt14 = new PicListButton(), opt15 = new PicListButton(), opt16 = new PicListButton() };
            for (int i = 0; i < optKeys.Length; i++)
            {
                InitKey(optKeys[i], "opt" + (i + 1), ilLineKey, 410 + (i / 8) * 60, 30 + (i % 8) * 45, null);
                optKeys[i].Tag = (25 + i).ToString();
            }
            PictureBox[] optLabels = {
                optLabel1 = new PictureBox(), optLabel2 = new PictureBox(), optLabel3 = new PictureBox(), optLabel4 = new PictureBox(),
                optLabel5 = new PictureBox(), optLabel6 = new PictureBox(), optLabel7 = new PictureBox(), optLabel8 = new PictureBox() };
            for (int i = 0; i < optLabels.Length; i++)
                InitInsert(optLabels[i], "optLabel" + (i + 1), Properties.Resources.PaperInsert, 410, 53 + i * 45, 110);

            // DSS keys 1-60 (five columns, BLF 41-100) and their paper labels
            PicListButton[] dssKeys = new PicListButton[60];
            dssKeys[0] = dss1 = new PicListButton(); dssKeys[1] = dss2 = new PicListButton(); dssKeys[2] = dss3 = new PicListButton();
            dssKeys[3] = dss4 = new PicListButton(); dssKeys[4] = dss5 = new PicListButton(); dssKeys[5] = dss6 = new PicListButton();
            dssKeys[6] = dss7 = new PicListButton(); dssKeys[7] = dss8 = new PicListButton(); dssKeys[8] = dss9 = new PicListButton();
            dssKeys[9] = dss10 = new PicListButton(); dssKeys[10] = dss11 = new PicListButton(); dssKeys[11] = dss12 = new PicListButton();
            dssKeys[12] = dss13 = new PicListButton(); dssKeys[13] = dss14 = new PicListButton(); dssKeys[14] = dss15 = new PicListButton();
            dssKeys[15] = dss16 = new PicListButton(); dssKeys[16] = dss17 = new PicListButton(); dssKeys[17] = dss18 = new PicListButton();
            dssKeys[18] = dss19 = new PicListButton(); dssKeys[19] = dss20 = new PicListButton(); dssKeys[20] = dss21 = new PicListButton();
            dssKeys[21] = dss22 = new PicListButton(); dssKeys[22] = dss23 = new PicListButton(); dssKeys[23] = dss24 = new PicListButton();
            dssKeys[24] = dss25 = new PicListButton(); dssKeys[25] = dss26 = new PicListButton(); dssKeys[26] = dss27 = new PicListButton();
            dssKeys[27] = dss28 = new PicListButton(); dssKeys[28] = dss29 = new PicListButton(); dssKeys[29] = dss30 = new PicListButton();
            dssKeys[30] = dss31 = new PicListButton(); dssKeys[31] = dss32 = new PicListButton(); dssKeys[32] = dss33 = new PicListButton();
            dssKeys[33] = dss34 = new PicListButton(); dssKeys[34] = dss35 = new PicListButton(); dssKeys[35] = dss36 = new PicListButton();
            dssKeys[36] = dss37 = new PicListButton(); dssKeys[37] = dss38 = new PicListButton(); dssKeys[38] = dss39 = new PicListButton();
            dssKeys[39] = dss40 = new PicListButton(); dssKeys[40] = dss41 = new PicListButton(); dssKeys[41] = dss42 = new PicListButton();
            dssKeys[42] = dss43 = new PicListButton(); dssKeys[43] = dss44 = new PicListButton(); dssKeys[44] = dss45 = new PicListButton();
            dssKeys[45] = dss46 = new PicListButton(); dssKeys[46] = dss47 = new PicListButton(); dssKeys[47] = dss48 = new PicListButton();
            dssKeys[48] = dss49 = new PicListButton(); dssKeys[49] = dss50 = new PicListButton(); dssKeys[50] = dss51 = new PicListButton();
            dssKeys[51] = dss52 = new PicListButton(); dssKeys[52] = dss53 = new PicListButton(); dssKeys[53] = dss54 = new PicListButton();
            dssKeys[54] = dss55 = new PicListButton(); dssKeys[55] = dss56 = new PicListButton(); dssKeys[56] = dss57 = new PicListButton();
            dssKeys[57] = dss58 = new PicListButton(); dssKeys[58] = dss59 = new PicListButton(); dssKeys[59] = dss60 = new PicListButton();
            for (int i = 0; i < dssKeys.Length; i++)
            {
                InitKey(dssKeys[i], "dss" + (i + 1), ilDSSKey, 540 + (i % 5) * 51, 30 + (i / 5) * 30, null);
                dssKeys[i].Tag = (41 + i).ToString();
            }
            PictureBox[] dssLabels = {
                dssLabel1 = new PictureBox(), dssLabel2 = new PictureBox(), dssLabel3 = new PictureBox(), dssLabel4 = new PictureBox(),
                dssLabel5 = new PictureBox(), dssLabel6 = new PictureBox(), dssLabel7 = new PictureBox(), dssLabel8 = new PictureBox(),
                dssLabel9 = new PictureBox(), dssLabel10 = new PictureBox() };
            for (int i = 0; i < dssLabels.Length; i++)
                InitInsert(dssLabels[i], "dssLabel" + (i + 1), Properties.Resources.PaperInsert2, 540 + (i % 5) * 51, i < 5 ? 20 : 390, 46);

            // paper inserts beside the line keys, and the close box
            pbMedInsert1 = new PictureBox(); pictureBox1 = new PictureBox(); pictureBox2 = new PictureBox(); pictureBox3 = new PictureBox();
            InitInsert(pbMedInsert1, "pbMedInsert1", Properties.Resources.PaperInsert3, 280, 392, 106);
            InitInsert(pictureBox1, "pictureBox1", Properties.Resources.PaperInsert, 280, 20, 50);
            InitInsert(pictureBox2, "pictureBox2", Properties.Resources.PaperInsert, 336, 20, 50);
            InitInsert(pictureBox3, "pictureBox3", Properties.Resources.PaperInsert2, 30, 380, 230);
            picClose = new PictureBox();
            picClose.BackColor = Color.DarkGray;
            picClose.Cursor = Cursors.Hand;
            picClose.Location = new Point(776, 4);
            picClose.Name = "picClose";
            picClose.Size = new Size(16, 16);
            picClose.TabStop = false;
            picClose.Click += picClose_Click;
            Controls.Add(picClose);

            // timers and the context menu
            tmrDemo.Interval = 125;
            tmrDemo.Tick += tmrDemo_Tick;
            tmrKeyPress.Tick += tmrKeyPress_Tick;
            showBorderToolStripMenuItem.Name = "showBorderToolStripMenuItem";
            showBorderToolStripMenuItem.Text = "Show Border";
            showBorderToolStripMenuItem.Click += showBorderToolStripMenuItem_Click;
            cmMain.Items.Add(showBorderToolStripMenuItem);
            cmMain.Name = "cmMain";

            // frmPhone
            AutoScaleMode = AutoScaleMode.None;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size(800, 420);
            ContextMenuStrip = cmMain;
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmPhone";
            Text = "Phone";
            Load += frmPhone_Load;
            tlpDisplay.ResumeLayout(false);
            ResumeLayout(false);
        }

        private void InitInsert(PictureBox box, string name, Image image, int x, int y, int width)
        {
            box.BackgroundImage = image;
            box.BackgroundImageLayout = ImageLayout.Stretch;
            box.Location = new Point(x, y);
            box.Name = name;
            box.Size = new Size(width, 6);
            box.TabStop = false;
            Controls.Add(box);
        }
    }
}
