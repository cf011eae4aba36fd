/*
 * Declares the fields of a phone-style Windows Forms window: image-list buttons, a twelve-key dial
 * pad, four display row labels, a tooltip, two timers, four bitmaps each paired with a width, and
 * a CTI client reference. Two Win32 imports support moving the window by a press outside its title
 * bar. The Dispose override releases the designer's component container before the base form
 * cleans up.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoTix.Controls;
using System.Runtime.InteropServices;
using CtiClientCommon;
using Constants;

namespace SoftPhoneUSA
{
	public partial class frmPhoneUSA : Form, IPhoneForm
	{
		#region static members
		// window dragging support
		private const int WM_NCLBUTTONDOWN = 0xA1;
		/// <summary>
		/// WM_NCLBUTTONDOWN is the Win32 non-client left-button-down message and HT_CAPTION is the
		/// title-bar hit-test code; sending the pair makes Windows treat the press as a press on
		/// the caption and start moving the window.
		/// </summary>
		private const int HT_CAPTION = 0x2;

		/// <summary>
		/// SendMessage is declared with plain int parameters so the message and hit-test constants
		/// above can be passed directly as Msg and wParam.
		/// </summary>
		[DllImportAttribute("user32.dll")]
		private static extern int SendMessage ( IntPtr hWnd , int Msg , int wParam , int lParam );
		/// <summary>
		/// In the usual order ReleaseCapture is called first, so the form gives up mouse capture
		/// before the caption press is sent and Windows can run its own move.
		/// </summary>
		[DllImportAttribute("user32.dll")]
		private static extern bool ReleaseCapture ();
		#endregion

		/// <summary>
		/// Container the designer uses for non-control components; it stays null when none were
		/// added, which is why Dispose checks it before use.
		/// </summary>
		private IContainer components;
		private PicListButton btnSoftKey3;
		private PicListButton btnSoftKey4;
		private PicListButton btnSoftKey2;
		private PicListButton btnSoftKey1;
		private PicListButton btnHelp;
		private PicListButton btnExit;
		private ImageList ilExit;
		private ImageList ilSoftKey1;
		private ImageList ilSoftKey2;
		private ImageList ilSoftKey3;
		/// <summary>
		/// Twenty-four lk buttons, lk1 to lk24, declared in descending order.
		/// </summary>
		private PicListButton lk24;
		private PicListButton lk23;
		private PicListButton lk22;
		private PicListButton lk21;
		private PicListButton lk20;
		private PicListButton lk19;
		private PicListButton lk18;
		private PicListButton lk17;
		private PicListButton lk16;
		private PicListButton lk15;
		private PicListButton lk14;
		private PicListButton lk13;
		private PicListButton lk12;
		private PicListButton lk11;
		private PicListButton lk10;
		private PicListButton lk9;
		private PicListButton lk8;
		private PicListButton lk7;
		private PicListButton lk6;
		private PicListButton lk5;
		private PicListButton lk4;
		private PicListButton lk3;
		private PicListButton lk2;
		private PicListButton lk1;
		private ImageList ilLineKey;
		private PictureButton dialPound;
		private PictureButton dialStar;
		private PictureButton dial0;
		private PictureButton dial9;
		private PictureButton dial8;
		private PictureButton dial7;
		private PictureButton dial6;
		private PictureButton dial5;
		private PictureButton dial4;
		private PictureButton dial3;
		private PictureButton dial2;
		private PictureButton dial1;
		private PicListButton btnFeature;
		private PicListButton btnHold;
		private PicListButton btnRecall;
		private PicCursor btnCursor;
		private PicListButton btnTransfer;
		private PicListButton btnSpeaker;
		private PicListButton btnAnswer;
		private PicListButton btnMic;
		private PicListButton btnHook;
		/// <summary>
		/// Sixty dss buttons, dss1 to dss60, with ilDss as the only image list field named for
		/// them.
		/// </summary>
		private PicListButton dss60;
		private PicListButton dss59;
		private PicListButton dss58;
		private PicListButton dss57;
		private PicListButton dss56;
		private PicListButton dss55;
		private PicListButton dss54;
		private PicListButton dss53;
		private PicListButton dss52;
		private PicListButton dss51;
		private PicListButton dss50;
		private PicListButton dss49;
		private PicListButton dss48;
		private PicListButton dss47;
		private PicListButton dss46;
		private PicListButton dss45;
		private PicListButton dss44;
		private PicListButton dss43;
		private PicListButton dss42;
		private PicListButton dss41;
		private PicListButton dss40;
		private PicListButton dss39;
		private PicListButton dss38;
		private PicListButton dss37;
		private PicListButton dss36;
		private PicListButton dss35;
		private PicListButton dss34;
		private PicListButton dss33;
		private PicListButton dss32;
		private PicListButton dss31;
		private PicListButton dss30;
		private PicListButton dss29;
		private PicListButton dss28;
		private PicListButton dss27;
		private PicListButton dss26;
		private PicListButton dss25;
		private PicListButton dss24;
		private PicListButton dss23;
		private PicListButton dss22;
		private PicListButton dss21;
		private PicListButton dss20;
		private PicListButton dss19;
		private PicListButton dss18;
		private PicListButton dss17;
		private PicListButton dss16;
		private PicListButton dss15;
		private PicListButton dss14;
		private PicListButton dss13;
		private PicListButton dss12;
		private PicListButton dss11;
		private PicListButton dss10;
		private PicListButton dss9;
		private PicListButton dss8;
		private PicListButton dss7;
		private PicListButton dss6;
		private PicListButton dss5;
		private PicListButton dss4;
		private PicListButton dss3;
		private PicListButton dss2;
		private PicListButton dss1;
		private PicListButton btnSecurity2;
		private PicListButton btnMW;
		private PicListButton btnSecurity;
		private ImageList ilHook;
		private ImageList ilRecall;
		private ImageList ilFeature;
		private ImageList ilTransfer;
		private ImageList ilSpeaker;
		private ImageList ilHold;
		private ImageList ilAnswer;
		private ImageList ilCall;
		private ImageList ilNW;
		private ImageList ilSecurity;
		private ImageList ilSecurity2;
		/// <summary>
		/// Display of four Label rows inside one TableLayoutPanel; the rows are declared in the
		/// order 3, 2, 1, 4.
		/// </summary>
		private TableLayoutPanel tlpDisplay;
		private Label lblRow3;
		private Label lblRow2;
		private Label lblRow1;
		private Label lblRow4;
		private ImageList ilMenu;
		private ImageList ilMic;
		private ToolTip tipPhone;
		private Timer tmrDemo;
		private PictureBox picClose;
		private PictureButton btnMenu;
		private Timer tmrKeyPress;
		/// <summary>
		/// Eight opt buttons, opt1 to opt8.
		/// </summary>
		private PicListButton opt8;
		private PicListButton opt7;
		private PicListButton opt6;
		private PicListButton opt5;
		private PicListButton opt4;
		private PicListButton opt3;
		private PicListButton opt2;
		private PicListButton opt1;
		private ImageList ilDss;

		/// <summary>
		/// Four bitmaps, each matched by name to one of the width fields below: small, large,
		/// medium and medium-large.
		/// </summary>
		private Bitmap imgSmall;
		private Bitmap imgLarge;
		private Bitmap imgMedium;
		private Bitmap imgMedLarge;
		private int widthLarge;
		private int widthSmall;
		private int widthMedium;
		private int widthMedLarge;

		private bool stopping;

		/// <summary>
		/// Internal rather than private, so other types in the same assembly can read and set these
		/// values and the client reference directly.
		/// </summary>
		internal int optLeft;
		internal int dssLeft;
		internal int lampSlice;
		internal ICtiClient m_client;

		/// <summary>
		/// Standard Dispose(bool) override: disposing is true when reached through Dispose() and
		/// false when reached from a finalizer, where managed objects must not be touched.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			// Only on the explicit path, and only if the container exists, are the components it
			// holds disposed.
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			// Called on both paths so the base Form still releases its own resources.
			base.Dispose( disposing );
		}
	}
}
