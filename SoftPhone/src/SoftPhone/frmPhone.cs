/*
 * Declares the fields of a phone-style Windows Forms window and shows how it is torn down. The UI
 * is built from image-driven buttons: PicListButton keys beside ImageList fields, PictureButton
 * dial keys, PictureBox labels, a PicCursor, a four-row text display, two timers, a tooltip and a
 * context menu. Size-variant bitmaps and widths, some internal layout integers and an ICtiClient
 * reference are kept as shared form state. Two user32 imports and the matching Win32 message
 * constants are declared, and Dispose releases the designer container before handing off to the
 * base Form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CtiClientCommon;
using TorvoTix.Controls;

namespace SoftPhone
{
    public partial class frmPhone : Form, IPhoneForm
    {
        /// <summary>
        /// 0xA1 is the standard Win32 value of WM_NCLBUTTONDOWN, the message a window gets when the
        /// left button is pressed in its non-client area such as the title bar.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        /// <summary>
        /// 0x2 is the standard Win32 hit-test code HTCAPTION; sent as wParam with WM_NCLBUTTONDOWN,
        /// it reports the press as landing on the caption.
        /// </summary>
        private const int HT_CAPTION = 0x2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Most keys are PicListButton fields, and each is declared next to an ImageList of the
        /// same theme.
        /// </summary>
        private PicListButton btnHook;
        private ImageList ilHook;
        private ImageList ilMic;
        private PicListButton btnMic;
        private ImageList ilSpeaker;
        private PicListButton btnSpeaker;
        private PicListButton btnAnswer;
        private ImageList ilOutou;
        private ImageList ilHassin;
        private PicListButton btnCall;
        private ImageList ilFeature;
        private PicListButton btnTransfer;
        private ImageList ilLineKey;
        /// <summary>
        /// lk1 to lk24 are spread over this line and later blocks of six, and some blocks are
        /// listed in descending order (lk12 down to lk7), so declaration order gives no numeric
        /// order.
        /// </summary>
        private PicListButton lk1;
        private ImageList ilDSSKey;
        /// <summary>
        /// dss1 to dss60 follow the same pattern in blocks of six, interleaved with the PictureBox
        /// fields dssLabel1 to dssLabel10; the later blocks are declared out of numeric order
        /// (dss60 before dss54).
        /// </summary>
        private PicListButton dss1;
        private ImageList ilSecurity;
        private PicListButton btnSecurity;
        private ImageList ilNW;
        private PicListButton btnMW;
        private ImageList ilSecurity2;
        private PicListButton btnSecurity2;
        private ImageList ilExit;
        private PicListButton btnExit;
        private ImageList ilHelp;
        private PicListButton btnHelp;
        private ImageList ilSoftKey1;
        private PicListButton btnSoftKey1;
        private ImageList ilSoftKey2;
        private PicListButton btnSoftKey2;
        private ImageList ilSoftKey3;
        private PicListButton btnSoftKey4;
        private ImageList ilTenKey;
        private ImageList ilCursor;
        /// <summary>
        /// btnCursor is the only PicCursor field; its own control type sets it apart from the
        /// PicListButton keys.
        /// </summary>
        private PicCursor btnCursor;
        private ImageList ilClear;
        private PicListButton btnClear;
        private ImageList ilHook2;
        private PicListButton btnHook2;
        private ImageList ilHoryu;
        private PicListButton btnHold;
        private ImageList ilMenu;
        private PicListButton btnMenu;
        private ImageList ilTransfer;
        private PicListButton btnFeature;
        private System.Windows.Forms.Timer tmrDemo;
        private PictureBox pbMedInsert1;
        private PictureBox optLabel1;
        private PictureBox dssLabel1;
        private PicListButton btnSoftKey3;
        private PicListButton lk2;
        private PicListButton lk3;
        private PicListButton lk4;
        private PicListButton lk5;
        private PicListButton lk6;
        private PicListButton lk12;
        private PicListButton lk11;
        private PicListButton lk10;
        private PicListButton lk9;
        private PicListButton lk8;
        private PicListButton lk7;
        private PictureBox pictureBox1;
        private PicListButton lk18;
        private PicListButton lk17;
        private PicListButton lk16;
        private PicListButton lk15;
        private PicListButton lk14;
        private PicListButton lk13;
        private PictureBox pictureBox2;
        private PicListButton lk24;
        private PicListButton lk23;
        private PicListButton lk22;
        private PicListButton lk21;
        private PicListButton lk20;
        private PicListButton lk19;
        private PictureBox pictureBox3;
        /// <summary>
        /// opt1 to opt16 are declared in pairs n and n+8 (opt9 with opt1, opt10 with opt2), each
        /// pair beside an optLabel PictureBox, giving eight labels for sixteen keys.
        /// </summary>
        private PicListButton opt9;
        private PicListButton opt1;
        private PicListButton opt10;
        private PicListButton opt2;
        private PictureBox optLabel2;
        private PicListButton opt11;
        private PicListButton opt3;
        private PictureBox optLabel3;
        private PicListButton opt12;
        private PicListButton opt4;
        private PictureBox optLabel4;
        private PicListButton opt13;
        private PicListButton opt5;
        private PictureBox optLabel5;
        private PicListButton opt16;
        private PicListButton opt8;
        private PictureBox optLabel8;
        private PicListButton opt15;
        private PicListButton opt7;
        private PictureBox optLabel7;
        private PicListButton opt14;
        private PicListButton opt6;
        private PictureBox optLabel6;
        private PicListButton dss2;
        private PicListButton dss4;
        private PicListButton dss3;
        private PicListButton dss6;
        private PicListButton dss5;
        private PicListButton dss12;
        private PicListButton dss11;
        private PicListButton dss10;
        private PicListButton dss9;
        private PicListButton dss8;
        private PicListButton dss7;
        private PictureBox dssLabel2;
        private PicListButton dss18;
        private PicListButton dss17;
        private PicListButton dss16;
        private PicListButton dss15;
        private PicListButton dss14;
        private PicListButton dss13;
        private PictureBox dssLabel3;
        private PicListButton dss24;
        private PicListButton dss23;
        private PicListButton dss22;
        private PicListButton dss21;
        private PicListButton dss20;
        private PicListButton dss19;
        private PictureBox dssLabel4;
        private PicListButton dss30;
        private PicListButton dss29;
        private PicListButton dss28;
        private PicListButton dss27;
        private PicListButton dss26;
        private PicListButton dss25;
        private PictureBox dssLabel5;
        private PicListButton dss36;
        private PicListButton dss35;
        private PicListButton dss34;
        private PicListButton dss33;
        private PicListButton dss32;
        private PicListButton dss31;
        private PictureBox dssLabel6;
        private PicListButton dss42;
        private PicListButton dss41;
        private PicListButton dss40;
        private PicListButton dss39;
        private PicListButton dss38;
        private PicListButton dss37;
        private PictureBox dssLabel7;
        private PicListButton dss60;
        private PicListButton dss59;
        private PicListButton dss58;
        private PicListButton dss57;
        private PicListButton dss56;
        private PicListButton dss55;
        private PictureBox dssLabel10;
        private PicListButton dss54;
        private PicListButton dss53;
        private PicListButton dss52;
        private PicListButton dss51;
        private PicListButton dss50;
        private PicListButton dss49;
        private PictureBox dssLabel9;
        private PicListButton dss48;
        private PicListButton dss47;
        private PicListButton dss46;
        private PicListButton dss45;
        private PicListButton dss44;
        private PicListButton dss43;
        private PictureBox dssLabel8;
        private PictureBox picClose;
        /// <summary>
        /// The twelve dial keys (0 to 9, star, pound) use PictureButton rather than PicListButton,
        /// so they do not share the ImageList pattern of the other keys.
        /// </summary>
        private PictureButton dial1;
        private PictureButton dial2;
        private PictureButton dial3;
        private PictureButton dial4;
        private PictureButton dial5;
        private PictureButton dial6;
        private PictureButton dial7;
        private PictureButton dial8;
        private PictureButton dial9;
        private PictureButton dial0;
        private PictureButton dialStar;
        private PictureButton dialPound;
        private ToolTip tipPhone;
        /// <summary>
        /// The display is a TableLayoutPanel declared beside four Label fields, lblRow1 to lblRow4.
        /// </summary>
        private TableLayoutPanel tlpDisplay;
        private Label lblRow4;
        private Label lblRow3;
        private Label lblRow2;
        private Label lblRow1;
        private System.Windows.Forms.Timer tmrKeyPress;
        private ContextMenuStrip cmMain;
        private ToolStripMenuItem showBorderToolStripMenuItem;

        /// <summary>
        /// Four bitmaps and four widths are declared in matching small, medium, medium-large and
        /// large sizes.
        /// </summary>
        private Bitmap imgSmall;
        private Bitmap imgMedium;
        private Bitmap imgLarge;
        private Bitmap imgMedLarge;
        private int widthLarge;
        private int widthMedLarge;
        private int widthMedium;
        private int widthSmall;
        private bool stopping;
        /// <summary>
        /// These fields are internal, not private, so other types in the same assembly can read and
        /// change them directly.
        /// </summary>
        internal int optLeft;
        internal int dssLeft;
        internal int lampSlice;
        /// <summary>
        /// m_client is internal and typed by the ICtiClient interface; nothing here assigns it, so
        /// it stays null until other code sets it.
        /// </summary>
        internal ICtiClient m_client;

        /// <summary>
        /// SendMessage is imported with plain int wParam and lParam, which fits small values such
        /// as the constants above.
        /// </summary>
        [DllImportAttribute("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd,
                   int Msg, int wParam, int lParam);
        /// <summary>
        /// ReleaseCapture ends any mouse capture the calling thread holds and reports success as a
        /// bool.
        /// </summary>
        [DllImportAttribute("user32.dll")]
        private static extern bool ReleaseCapture();

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only when disposing is true; on the finalizer path
            // (false) other managed objects may already be gone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call always runs, even when components is null, so the Form's own window
            // handle and child controls are still released.
            base.Dispose(disposing);
        }
    }
}
