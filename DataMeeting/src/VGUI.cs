/*
 * Defines an argument carrier for meeting-control callbacks, a holder for a softphone send-data
 * value, a table of resource-string keys, and a SplitContainer subclass that draws two bitmap
 * buttons on its splitter bar. The buttons collapse or restore the panels through a small state
 * machine. A press in MIDDLE captures the mouse and enters EXPAND1 or EXPAND2. A release over the
 * same button moves to TERMINAL1 or TERMINAL2 and snaps the splitter to an edge, and from a
 * terminal state the other button goes through RESTORE1 or RESTORE2 back to MIDDLE and the saved
 * position. UpdateState re-derives the state from panel sizes whenever the splitter moves or the
 * control resizes, while the snap and restore helpers briefly detach the SplitterMoved handler so
 * their own moves do not feed back into it. Key-down and key-up are overridden with empty bodies,
 * so the base key handlers never run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Resources;


namespace CALTETIX.Softphone.DataMeeting
{
	// event arguments for DataMeeting control callback.
	public class GuiCallbackEventArgs:EventArgs
    {
        /// <summary>
        /// Plain public fields with no validation; the parameterless constructor leaves Result and
        /// ErrorCode at zero and MeetingId as String.Empty.
        /// </summary>
        public int Result;
        public int ErrorCode;
        public string MeetingId;
        /// <summary>
        /// Stores the three values exactly as passed, so a null meetingId stays null.
        /// </summary>
        public GuiCallbackEventArgs(int result, int errorCode, string meetingId)
        {
            this.Result = result;
            this.ErrorCode = errorCode;
            this.MeetingId = meetingId;
        }
        public GuiCallbackEventArgs()
            : this(0, 0, String.Empty)
        {
        }
	}


    /// <summary>
    /// SPhone Send Data
    /// </summary>
    public class SphoneSendDataWrapper
    {
        /// <summary>
        /// SPhone send data
        /// </summary>
        public SoftphoneConnector.SphoneSendData Ssd;

        /// <summary>
        /// SPhone Send Data
        /// </summary>
        /// <param name="ssd">SPhone send data</param>
        public SphoneSendDataWrapper(SoftphoneConnector.SphoneSendData ssd)
        {
            // Keeps the argument as given; the constructor does no checks or conversion.
            this.Ssd = ssd;
        }
    }

    /// <summary>
    /// The definition of identifier for string registered to resource file.
    /// </summary>
    internal class DataMeetingMessageKey
    {
        /// <summary>
        /// OK.
        /// </summary>
        public const string OK = "2_0_0_0 OK";
        /// <summary>
        /// Cancel.
        /// </summary>
        public const string CANCEL = "2_0_0_0 Cancel";
        /// <summary>
        /// DataMeeting Title.
        /// </summary>
        public const string TITLE = "2_1_1_0 Title";
        /// <summary>
        /// Menu:File.
        /// </summary>
        public const string MENU_FILE = "2_1_1_0 Menu_File";
        /// <summary>
        /// Menu:File->FileTransfer.
        /// </summary>
        public const string MENU_FILE_FILETRANSFER = "2_1_1_0 Menu_File_FileTransfer";
        /// <summary>
        /// Menu:File->EndMeeting.
        /// </summary>
        public const string MENU_FILE_ENDMEETING = "2_1_1_0 Menu_File_EndMeeting";
        /// <summary>
        /// Menu:File->ExitMeeting.
        /// </summary>
        public const string MENU_FILE_EXITMEETING = "2_1_1_0 Menu_File_ExitMeeting";
        /// <summary>
        /// Menu:Edit.
        /// </summary>
        public const string MENU_EDIT = "2_1_1_0 Menu_Edit";
        /// <summary>
        /// Menu:Edit->Copy.
        /// </summary>
        public const string MENU_EDIT_COPY = "2_1_1_0 Menu_Edit_Copy";
        /// <summary>
        /// Menu:Edit->Cut.
        /// </summary>
        public const string MENU_EDIT_CUT = "2_1_1_0 Menu_Edit_Cut";
        /// <summary>
        /// Menu:Edit->Paste.
        /// </summary>
        public const string MENU_EDIT_PASTE = "2_1_1_0 Menu_Edit_Paste";
        /// <summary>
        /// Menu:Edit->Delete.
        /// </summary>
        public const string MENU_EDIT_DELETE = "2_1_1_0 Menu_Edit_Delete";
        /// <summary>
        /// Menu:View.
        /// </summary>
        public const string MENU_VIEW = "2_1_1_0 Menu_View";
        /// <summary>
        /// Menu:View->Attendees.
        /// </summary>
        public const string MENU_VIEW_ATTENDEES = "2_1_1_0 Menu_View_Attendees";
        /// <summary>
        /// Menu:View->Chat.
        /// </summary>
        public const string MENU_VIEW_CHAT = "2_1_1_0 Menu_View_Chat";
        /// <summary>
        /// Menu:View->Whiteboard.
        /// </summary>
        public const string MENU_VIEW_WHITEBOARD = "2_1_1_0 Menu_View_Whiteboard";
        /// <summary>
        /// Menu:Attendees.
        /// </summary>
        public const string MENU_ATTENDEES = "2_1_1_0 Menu_Attendees";
        /// <summary>
        /// Menu:Attendees->UpdateAttendeeList.
        /// </summary>
        public const string MENU_ATTENDEES_UPDATEATTENDEELIST = "2_1_1_0 Menu_Attendees_UpdateAttendeeList";
        /// <summary>
        /// Menu:Attendees->View.
        /// </summary>
        public const string MENU_ATTENDEES_VIEW = "2_1_1_0 Menu_Attendees_View";
        /// <summary>
        /// Menu:Attendees->Row1.
        /// </summary>
        public const string MENU_ATTENDEES_ROW1 = "2_1_1_0 Menu_Attendees_Row1";
        /// <summary>
        /// Menu:Attendees->Row2.
        /// </summary>
        public const string MENU_ATTENDEES_ROW2 = "2_1_1_0 Menu_Attendees_Row2";
        /// <summary>
        /// Menu:Attendees->SendStop.
        /// </summary>
        public const string MENU_ATTENDEES_SENDSTOP = "2_1_1_0 Menu_Attendees_SendStop";
        /// <summary>
        /// Menu:Attendees->SendReceiveStop.
        /// </summary>
        public const string MENU_ATTENDEES_SENDRECEIVESTOP = "2_1_1_0 Menu_Attendees_SendReceiveStop";
        /// <summary>
        /// Menu:Whiteboard.
        /// </summary>
        public const string MENU_WHITEBOARD = "2_1_1_0 Menu_Whiteboard";
        /// <summary>
        /// Menu:Chat.
        /// </summary>
        public const string MENU_CHAT = "2_1_1_0 Menu_Chat";
        /// <summary>
        /// Menu:Chat->Save.
        /// </summary>
        public const string MENU_CHAT_SAVE = "2_1_1_0 Menu_Chat_Save";
        /// <summary>
        /// Menu:Chat->Send.
        /// </summary>
        public const string MENU_CHAT_SEND = "2_1_1_0 Menu_Chat_Send";
        /// <summary>
        /// Menu:Chat->Whisper.
        /// </summary>
        public const string MENU_CHAT_WHISPER = "2_1_1_0 Menu_Chat_Whisper";
        /// <summary>
        /// Menu:Tool.
        /// </summary>
        public const string MENU_TOOL = "2_1_1_0 Menu_Tool";
        /// <summary>
        /// Menu:Tool->Setup.
        /// </summary>
        public const string MENU_TOOL_SETUP = "2_1_1_0 Menu_Tool_Setup";
        /// <summary>
        /// Menu:Help.
        /// </summary>
        public const string MENU_HELP = "2_1_1_0 Menu_Help";
        /// <summary>
        /// Menu:Help->Help.
        /// </summary>
        public const string MENU_HELP_HELP = "2_1_1_0 Menu_Help_Help";
        /// <summary>
        /// Menu:Help->About.
        /// </summary>
        public const string MENU_HELP_ABOUT = "2_1_1_0 Menu_Help_About";

        /// <summary>
        /// Starting DataMeeting...
        /// </summary>
        public const string BOOTDIALOG_TITLE = "2_1_2_0 BootDialog_Title";
        /// <summary>
        /// Please wait for connecting...
        /// </summary>
        public const string BOOTDIALOG_MESSAGE = "2_1_2_0 BootDialog_Message";
        /// <summary>
        /// Version Info.
        /// </summary>
        public const string VERSIONDIALOG_TITLE = "2_1_3_0 VersionDialog_Title";
        /// <summary>
        /// Product Name.
        /// </summary>
        public const string VERSIONDIALOG_PRODUCTNAME = "2_1_3_0 VersionDialog_ProductName";
        /// <summary>
        /// Version
        /// </summary>
        public const string VERSIONDIALOG_VERSION = "2_1_3_0 VersionDialog_Version";
        /// <summary>
        /// Copyright.
        /// </summary>
        public const string VERSIONDIALOG_COPYRIGHT = "2_1_3_0 VersionDialog_Copyright";
        /// <summary>
        /// Description
        /// </summary>
        public const string VERSIONDIALOG_DESCRIPTION = "2_1_3_0 VersionDialog_Description";
        /// <summary>
        /// Tool.
        /// </summary>
        public const string TOOLDIALOG_TITLE = "2_1_4_0 ToolDialog_Title";
        /// <summary>
        /// Chat.
        /// </summary>
        public const string TOOLDIALOG_TAB_CHAT = "2_1_4_0 ToolDialog_Tab_Chat";
        /// <summary>
        /// Video.
        /// </summary>
        public const string TOOLDIALOG_TAB_VIDEO = "2_1_4_0 ToolDialog_Tab_Video";
        /// <summary>
        /// Whiteboard.
        /// </summary>
        public const string TOOLDIALOG_TAB_WHITEBOARD = "2_1_4_0 ToolDialog_Tab_Whiteboard";
        /// <summary>
        /// Error.
        /// </summary>
        public const string MESSAGE_CAPTION_ERROR = "2_1_9_0 Message_Caption_Error";
        /// <summary>
        /// Closed Softphone screen.
        /// </summary>
        public const string MESSAGE_SOFTPHONECLOSE = "2_1_9_0 Message_SoftphoneClose";
        /// <summary>
        /// Softphone send data has illegal data.
        /// </summary>
        public const string MESSAGE_SOFTPHONEDATAILLEGAL = "2_1_9_0 Message_SoftphoneDataIllegal";
        /// <summary>
        /// Commandline arguments are invalid.
        /// </summary>
        public const string MESSAGE_INVALIDCOMMANDLINEARGS = "2_1_9_0 Message_InvalidCommandLineArgs";
        /// <summary>
        /// Setting file was not found.
        /// </summary>
        public const string MESSAGE_SETTINGSFILENOTFOUND = "2_1_9_0 Message_SettingsFileNotFound";
        /// <summary>
        /// Directory for Softphone log files can not be accessed.
        /// </summary>
        public const string MESSAGE_FOLDERCANNOTACCESS = "2_1_9_0 Message_FolderCannotAccess";
        /// <summary>
        /// Decreased memory cannnot be decreased anymore.
        /// </summary>
        public const string MESSAGE_MEMORYDECREASED = "2_1_9_0 Message_MemoryDecreased";
        /// <summary>
        /// Sends file to all attendees.
        /// </summary>
        public const string TITLE_BOOT_DATAMEETING = "2_1_2_0 Title_Boot_DataMeeting";
        /// <summary>
        /// Please wait for connecting...
        /// </summary>
        public const string BOOT_DATAMEETING = "2_1_2_0 Boot_DataMeeting";

        /// <summary>
        /// Sends files to specified attendees.
        /// </summary>
        public const string TITLE_BOOT_FILETRANSFER = "2_1_2_0 Title_Boot_FileTransfer";
        /// <summary>
        /// Please wait for sending files...
        /// </summary> 
        public const string BOOT_FILETRANSFER = "2_1_2_0 Boot_FileTransfer";
    }

    /// <summary>
    /// Summary description for SplitContainerExt.
    /// </summary>
    public class SplitContainerExt : System.Windows.Forms.SplitContainer
    {
        /// <summary>
        /// minimum position for SplitContainer.
        /// </summary>
        public const int POSITION_MIN = 0;
        /// <summary>
        /// maximum position for SplitContainer.
        /// </summary>
        public const int POSITION_MAX = 9000;
        /// <summary>
        /// difference of Dock for SplitContainer.
        /// </summary>
        public const int DEF_DOCK_BLANK = 10;

        /// <summary>
        /// The faces currently shown for the two buttons in the states that use the live face
        /// (MIDDLE, and the non-hidden button in TERMINAL1/TERMINAL2). OnMouseMove swaps each
        /// between its Up and Over bitmap, CreateButtons and OnMouseLeave reset them to Up, and the
        /// button rectangles are sized from these fields, so while they are null both rectangles
        /// are empty and no hit test succeeds.
        /// </summary>
        private Bitmap bmpButton1;
        private Bitmap bmpButton2;

        /// <summary>
        /// The four faces per button, set through the public properties. Any of them may be null,
        /// in which case DrawBitmap simply draws nothing for that state.
        /// </summary>
        private Bitmap bmpButton1Up, bmpButton2Up;
        private Bitmap bmpButton1Down, bmpButton2Down;
        private Bitmap bmpButton1Hide, bmpButton2Hide;
        private Bitmap bmpButton1Over, bmpButton2Over;

        /// <summary>
        /// Current button state. It selects which bitmaps DrawButtons paints and which transition a
        /// mouse press or release takes; UpdateState overwrites it from the panel sizes.
        /// </summary>
        private SplitterState state;
        /// <summary>
        /// Splitter distance that OnRestored1 and OnRestored2 return to. It is only used when it
        /// lies strictly between 0 and the control's height or width; otherwise half the size is
        /// used and saved here.
        /// </summary>
        private int restorePos;

        /// <summary>
        /// SplitContainer with buttons for three states.
        /// </summary>
        public SplitContainerExt()
        {
            bmpButton1 = null;
            bmpButton2 = null;
            bmpButton1Up = null;
            bmpButton2Up = null;
            bmpButton1Down = null;
            bmpButton2Down = null;
            bmpButton1Hide = null;
            bmpButton2Hide = null;
            bmpButton1Over = null;
            bmpButton2Over = null;
            // A new control starts with neither panel collapsed.
            state = SplitterState.MIDDLE;
            // During construction the control has no parent yet, so SplitterPosition returns -1
            // here; with restorePos at -1 a restore before any press in MIDDLE falls back to half
            // the control size.
            restorePos = this.SplitterPosition;
            // Zero minimum sizes let the splitter reach either edge, and make UpdateState's
            // collapse threshold 0 + DEF_DOCK_BLANK, i.e. a panel of 10 pixels or less counts as
            // collapsed.
            base.Panel1MinSize = 0;
            base.Panel2MinSize = 0;

            // This handler is detached and reattached around every programmatic move in the
            // OnExpanded and OnRestored methods so those moves do not re-enter UpdateState.
            this.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
        }

        /// <summary>
        /// bitmap for button1 up.
        /// </summary>
        public Bitmap BitmapButton1Up
        {
            get
            {
                return bmpButton1Up;
            }
            set
            {
                // Assigning a face neither repaints nor resizes the splitter; CreateButtons must
                // run again for a new size to affect SplitterWidth.
                this.bmpButton1Up = value;
            }
        }
        /// <summary>
        /// bitmap for button2 up.
        /// </summary>
        public Bitmap BitmapButton2Up
        {
            get
            {
                return bmpButton2Up;
            }
            set
            {
                this.bmpButton2Up = value;
            }
        }
        /// <summary>
        /// bitmap for button1 down.
        /// </summary>
        public Bitmap BitmapButton1Down
        {
            get
            {
                return bmpButton1Down;
            }
            set
            {
                this.bmpButton1Down = value;
            }
        }
        /// <summary>
        /// bitmap for button2 down.
        /// </summary>
        public Bitmap BitmapButton2Down
        {
            get
            {
                return bmpButton2Down;
            }
            set
            {
                this.bmpButton2Down = value;
            }
        }
        /// <summary>
        /// bitmap for button1 hide.
        /// </summary>
        public Bitmap BitmapButton1Hide
        {
            get
            {
                return bmpButton1Hide;
            }
            set
            {
                this.bmpButton1Hide = value;
            }
        }
        /// <summary>
        /// bitmap for button2 hide.
        /// </summary>
        public Bitmap BitmapButton2Hide
        {
            get
            {
                return bmpButton2Hide;
            }
            set
            {
                this.bmpButton2Hide = value;
            }
        }
        /// <summary>
        /// bitmap for button1 over.
        /// </summary>
        public Bitmap BitmapButton1Over
        {
            get
            {
                return bmpButton1Over;
            }
            set
            {
                this.bmpButton1Over = value;
            }
        }
        /// <summary>
        /// bitmap for button2 over.
        /// </summary>
        public Bitmap BitmapButton2Over
        {
            get
            {
                return bmpButton2Over;
            }
            set
            {
                this.bmpButton2Over = value;
            }
        }
        /// <summary>
        /// state for currently.
        /// </summary>
        [Browsable(false)]
        public SplitterState SplitterState
        {
            get
            {
                return state;
            }
            set
            {
                // Setting the state only changes the field: the splitter does not move and nothing
                // is repainted until the next invalidation.
                state = value;
            }
        }
        /// <summary>
        /// SplitPosition for SplitContainer.
        /// </summary>
        [Browsable(false)]
        public int SplitterPosition
        {
            get
            {
                // Without a parent the position reads as -1, a value OnRestored treats as invalid
                // because it is not greater than 0.
                if (this.Parent != null)
                {
                    return SplitterDistance;
                }
                return -1;
            }
            set
            {
                // The old distance is kept so that, if the base SplitterDistance setter throws for
                // the requested value (for example POSITION_MAX on a small control), the catch
                // writes it back and no exception leaves this setter. With no parent nothing is
                // assigned at all.
                int comp = SplitterDistance;
                try
                {
                    if (this.Parent != null)
                    {
                        SplitterDistance = value;
                    }
                }
                catch
                {
                    SplitterDistance = comp;
                }
            }
        }
        /// <summary>
        /// restore position for SplitContainer.
        /// </summary>
        [Browsable(false)]
        public int RestorePosition
        {
            get
            {
                return restorePos;
            }
            set
            {
                restorePos = value;
            }
        }
        /// <summary>
        /// Creates buttons.
        /// </summary>
        /// <returns>result</returns>
        public bool CreateButtons()
        {
            // set up SplitterWidth
            this.bmpButton1 = this.bmpButton1Up;
            // The resting faces become the live faces; until this or a mouse move sets them, both
            // are null and the buttons are neither drawn nor clickable.
            this.bmpButton2 = this.bmpButton2Up;

            // With Horizontal orientation the bar runs left to right, so its thickness must fit
            // the bitmap heights; with Vertical it must fit the widths. The larger bitmap wins:
            // heights 8 and 10 give a SplitterWidth of 8, then 10. If the first bitmap is null,
            // the second only applies when it is larger than the existing width.
            if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                if (this.bmpButton1 != null)
                {
                    this.SplitterWidth = this.bmpButton1.Height;
                }
                if (this.bmpButton2 != null && this.bmpButton2.Height > this.SplitterWidth)
                {
                    this.SplitterWidth = this.bmpButton2.Height;
                }
            }
            else if (this.Orientation == System.Windows.Forms.Orientation.Vertical)
            {
                if (this.bmpButton1 != null)
                {
                    this.SplitterWidth = this.bmpButton1.Width;
                }
                if (this.bmpButton2 != null && this.bmpButton2.Width > this.SplitterWidth)
                {
                    this.SplitterWidth = this.bmpButton2.Width;
                }
            }
            // Always returns true; there is no failure path.
            return true; // success
        }

        /// <summary>
        /// get rectangle for button1.
        /// </summary>
        /// <returns>result</returns>
        public virtual Rectangle GetRectButton1()
        {
            // A null current face gives an empty rectangle at the origin, which contains no point,
            // so that button cannot be hovered or pressed.
            if (this.bmpButton1 == null)
            {
                return new Rectangle();
            }

            // set up SplitRect
            Rectangle rectSplit = this.SplitterRectangle;

            // set up SplitCenter
            Point ptSplit = new Point((int)Math.Round(rectSplit.Width / 2d), (int)Math.Round(rectSplit.Height / 2d));

            Rectangle rectButton = new Rectangle();
            rectButton.Width = this.bmpButton1.Width;
            rectButton.Height = this.bmpButton1.Height;

            if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                rectButton.Y = rectSplit.Y;
                // Button1 ends exactly at the midpoint and GetRectButton2 starts there. On a
                // 400-pixel bar with 20-pixel bitmaps, button1 covers X 180 to 199 and button2
                // covers X 200 to 219. Rectangle.Contains excludes the right and bottom edges, so
                // the two never both claim a point.
                rectButton.X = ptSplit.X - rectButton.Width;
            }
            else if (this.Orientation == System.Windows.Forms.Orientation.Vertical)
            {
                rectButton.X = rectSplit.X;
                rectButton.Y = ptSplit.Y - rectButton.Height;
            }

            return rectButton; // success
        }
        /// <summary>
        /// get rectangle for button2.
        /// </summary>
        /// <returns>result</returns>
        public virtual Rectangle GetRectButton2()
        {
            if (this.bmpButton2 == null)
            {
                return new Rectangle();
            }

            // set up SplitRect
            Rectangle rectSplit = this.SplitterRectangle;

            // set up SplitCenter
            Point ptSplit = new Point((int)Math.Round(rectSplit.Width / 2d), (int)Math.Round(rectSplit.Height / 2d));

            Rectangle rectButton = new Rectangle();
            rectButton.Width = this.bmpButton2.Width;
            rectButton.Height = this.bmpButton2.Height;

            if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                rectButton.Y = rectSplit.Y;
                // Button2 starts at the midpoint where button1 ends, placing the pair side by side
                // and centred on the bar.
                rectButton.X = ptSplit.X;
            }
            else if (this.Orientation == System.Windows.Forms.Orientation.Vertical)
            {
                rectButton.X = rectSplit.X;
                rectButton.Y = ptSplit.Y;
            }

            return rectButton; // success
        }

        /// <summary>
        /// drawing bitmap.
        /// </summary>
        /// <param name="graphics">graphics</param>
        /// <param name="bitmap">bitmap</param>
        /// <param name="rcDraw">drawing rectangle</param>
        protected virtual void DrawBitmap(Graphics graphics, Bitmap bitmap, Rectangle rcDraw)
        {
            // Skips missing faces so an unset bitmap for a state just leaves that spot blank.
            if (bitmap != null)
            {
                graphics.DrawImage(bitmap, rcDraw);
            }
        }

        /// <summary>
        /// drawing buttons.
        /// </summary>
        /// <param name="graphics">graphics</param>
        protected virtual void DrawButtons(Graphics graphics)
        {
            // State-to-face table. MIDDLE uses the live (Up/Over) faces; EXPAND shows the pressed
            // button Down and the other Up; TERMINAL hides the collapse button and keeps the other
            // live for restoring; RESTORE shows the hidden button plus the opposite button Down;
            // DISABLED hides both.
            if (state == SplitterState.MIDDLE)
            {
                DrawBitmap(graphics, this.bmpButton1, this.GetRectButton1());
                DrawBitmap(graphics, this.bmpButton2, this.GetRectButton2());
            }
            else if (state == SplitterState.EXPAND1)
            {
                DrawBitmap(graphics, this.bmpButton1Down, this.GetRectButton1());
                DrawBitmap(graphics, this.bmpButton2Up, this.GetRectButton2());
            }
            else if (state == SplitterState.EXPAND2)
            {
                DrawBitmap(graphics, this.bmpButton1Up, this.GetRectButton1());
                DrawBitmap(graphics, this.bmpButton2Down, this.GetRectButton2());
            }
            else if (state == SplitterState.TERMINAL1)
            {
                DrawBitmap(graphics, this.bmpButton1Hide, this.GetRectButton1());
                DrawBitmap(graphics, this.bmpButton2, this.GetRectButton2());
            }
            else if (state == SplitterState.TERMINAL2)
            {
                DrawBitmap(graphics, this.bmpButton1, this.GetRectButton1());
                DrawBitmap(graphics, this.bmpButton2Hide, this.GetRectButton2());
            }
            else if (state == SplitterState.RESTORE1)
            {
                DrawBitmap(graphics, this.bmpButton1Hide, this.GetRectButton1());
                DrawBitmap(graphics, this.bmpButton2Down, this.GetRectButton2());
            }
            else if (state == SplitterState.RESTORE2)
            {
                DrawBitmap(graphics, this.bmpButton1Down, this.GetRectButton1());
                DrawBitmap(graphics, this.bmpButton2Hide, this.GetRectButton2());
            }
            else if (state == SplitterState.DISABLED)
            {
                DrawBitmap(graphics, this.bmpButton1Hide, this.GetRectButton1());
                DrawBitmap(graphics, this.bmpButton2Hide, this.GetRectButton2());
            }
        }

        /// <summary>
        /// override for OnPaint.
        /// </summary>
        /// <param name="e">paint event</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Buttons are painted before base.OnPaint, which raises the Paint event, so Paint
            // subscribers draw after the buttons.
            this.DrawButtons(e.Graphics);
            base.OnPaint(e);
        }

        /// <summary>
        /// RedrawBorder.
        /// </summary>
        private void RedrawBorder()
        {
            // Only the splitter bar is invalidated, since the buttons are the only thing this
            // class paints.
            this.Invalidate(this.SplitterRectangle);
        }

        /// <summary>
        /// override MouseDown.
        /// </summary>
        /// <param name="e">event</param>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // A press in MIDDLE always records the current distance as the restore point, even
            // when the press misses both buttons and starts an ordinary drag.
            if (state == SplitterState.MIDDLE)
            {
                // record SplitterPosition only in MIDDLE state
                restorePos = this.SplitterPosition;

                Rectangle rectButton1 = this.GetRectButton1();
                if (rectButton1.Contains(new Point(e.X, e.Y)))
                {
                    // Capturing the mouse ensures the release is delivered here even if the
                    // pointer leaves the control, so the EXPAND state can always be resolved in
                    // OnMouseUp.
                    this.Capture = true;
                    state = SplitterState.EXPAND1;
                    RedrawBorder();
                    return;
                }

                Rectangle rectButton2 = this.GetRectButton2();
                if (rectButton2.Contains(new Point(e.X, e.Y)))
                {
                    this.Capture = true;
                    state = SplitterState.EXPAND2;
                    RedrawBorder();
                    return;
                }
            }

            // In TERMINAL1 button1 is shown hidden, so a press on it is swallowed without reaching
            // the base handler; only button2 can start a restore.
            if (state == SplitterState.TERMINAL1)
            {
                Rectangle rectButton1 = this.GetRectButton1();
                if (rectButton1.Contains(new Point(e.X, e.Y)))
                {
                    // Returning here also keeps the base handler from starting a splitter drag
                    // from the hidden button.
                    return;
                }

                Rectangle rectButton2 = this.GetRectButton2();
                if (rectButton2.Contains(new Point(e.X, e.Y)))
                {
                    this.Capture = true;
                    state = SplitterState.RESTORE1;
                    RedrawBorder();
                    return;
                }
            }

            // Mirror of TERMINAL1: in TERMINAL2 only button1 can start a restore, and a press on
            // the hidden button2 is swallowed.
            if (state == SplitterState.TERMINAL2)
            {
                Rectangle rectButton1 = this.GetRectButton1();
                if (rectButton1.Contains(new Point(e.X, e.Y)))
                {
                    this.Capture = true;
                    state = SplitterState.RESTORE2;
                    RedrawBorder();
                    return;
                }

                Rectangle rectButton2 = this.GetRectButton2();
                if (rectButton2.Contains(new Point(e.X, e.Y)))
                {
                    return;
                }
            }

            // Reached when no button was hit or the state has no press handling, letting the base
            // SplitContainer handle the press, including dragging the splitter.
            base.OnMouseDown(e);
        }

        /// <summary>
        /// override MouseUp.
        /// </summary>
        /// <param name="e">event</param>
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            // A click completes only when the release lands on the same button that was pressed;
            // releasing elsewhere cancels back to MIDDLE without moving the splitter.
            if (state == SplitterState.EXPAND1)
            {
                Rectangle rectButton1 = this.GetRectButton1();
                if (rectButton1.Contains(new Point(e.X, e.Y)))
                {
                    state = SplitterState.TERMINAL1;

                    // The distance is recorded again just before the snap, so the restore point
                    // reflects any change since the press.
                    restorePos = this.SplitterPosition;
                    // Snaps the splitter to the edge that collapses one panel; which edge depends
                    // on orientation (see OnExpanded1).
                    this.OnExpanded1();
                }
                else
                {
                    state = SplitterState.MIDDLE;
                }

                // Capture taken in OnMouseDown is released on every path out of this state.
                this.Capture = false;
                RedrawBorder();
                return;
            }

            // Mirror of EXPAND1 for button2, snapping toward the opposite edge through
            // OnExpanded2.
            if (state == SplitterState.EXPAND2)
            {
                Rectangle rectButton2 = this.GetRectButton2();
                if (rectButton2.Contains(new Point(e.X, e.Y)))
                {
                    state = SplitterState.TERMINAL2;

                    restorePos = this.SplitterPosition;
                    this.OnExpanded2();
                }
                else
                {
                    state = SplitterState.MIDDLE;
                }

                this.Capture = false;
                RedrawBorder();
                return;
            }

            // A restore likewise completes only on a release over the pressed button2; elsewhere
            // the control stays collapsed in TERMINAL1.
            if (state == SplitterState.RESTORE1)
            {
                Rectangle rectButton2 = this.GetRectButton2();
                if (rectButton2.Contains(new Point(e.X, e.Y)))
                {
                    state = SplitterState.MIDDLE;

                    this.OnRestored1();
                }
                else
                {
                    state = SplitterState.TERMINAL1;
                }

                this.Capture = false;
                RedrawBorder();
                return;
            }

            // Mirror of RESTORE1: button1 restores from TERMINAL2, and a release off the button
            // returns to TERMINAL2.
            if (state == SplitterState.RESTORE2)
            {
                Rectangle rectButton1 = this.GetRectButton1();
                if (rectButton1.Contains(new Point(e.X, e.Y)))
                {
                    state = SplitterState.MIDDLE;

                    this.OnRestored2();
                }
                else
                {
                    state = SplitterState.TERMINAL2;
                }

                this.Capture = false;
                RedrawBorder();
                return;
            }

            // Reached only when no button interaction is in progress, so ordinary splitter drags
            // finish in the base handler.
            base.OnMouseUp(e);
        }

        /// <summary>
        /// override MouseMove.
        /// </summary>
        /// <param name="e">event</param>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            // Both rectangles come from the live faces, so if an Over bitmap differs in size from
            // its Up bitmap, the hit area changes while hovering.
            Rectangle rectButton1 = this.GetRectButton1();
            Rectangle rectButton2 = this.GetRectButton2();

            if (rectButton1.Contains(new Point(e.X, e.Y)) || rectButton2.Contains(new Point(e.X, e.Y)))
            {
                // The hand cursor marks either button, whatever the current state.
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = this.DefaultCursor;
            }

            if (rectButton1.Contains(new Point(e.X, e.Y)))
            {
                // The face is swapped and the bar redrawn only when it actually changes, so
                // ordinary mouse movement does not invalidate on every event.
                if (this.bmpButton1 != this.bmpButton1Over)
                {
                    this.bmpButton1 = this.bmpButton1Over;
                    RedrawBorder();
                }
            }
            else
            {
                if (this.bmpButton1 != this.bmpButton1Up)
                {
                    this.bmpButton1 = this.bmpButton1Up;
                    RedrawBorder();
                }
            }

            if (rectButton2.Contains(new Point(e.X, e.Y)))
            {
                if (this.bmpButton2 != this.bmpButton2Over)
                {
                    this.bmpButton2 = this.bmpButton2Over;
                    RedrawBorder();
                }
            }
            else
            {
                if (this.bmpButton2 != this.bmpButton2Up)
                {
                    this.bmpButton2 = this.bmpButton2Up;
                    RedrawBorder();
                }
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// override MouseLeave.
        /// </summary>
        /// <param name="e">event</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving the control resets the cursor and both live faces so no hover highlight is
            // left behind.
            this.Cursor = this.DefaultCursor;
            this.bmpButton1 = this.bmpButton1Up;
            this.bmpButton2 = this.bmpButton2Up;
            RedrawBorder();

            base.OnMouseLeave(e);
        }

        /// <summary>
        /// handler for SplitterMoved.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="sevent">event args</param>
        private void OnSplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs sevent)
        {
            // Every splitter move, whether a user drag or a programmatic one made while this
            // handler is attached, re-derives the state; a panel dragged to within 10 pixels of an
            // edge is then snapped fully shut.
            this.UpdateState();
            RedrawBorder();
        }

        /// <summary>
        /// override OnLocationChanged.
        /// </summary>
        /// <param name="e">event</param>
        protected override void OnLocationChanged(EventArgs e)
        {
            // The base runs first, then the bar is invalidated so the buttons are repainted at the
            // new location.
            base.OnLocationChanged(e);
            RedrawBorder();
        }

        /// <summary>
        /// override OnSizeChanged.
        /// </summary>
        /// <param name="e">event</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // State is re-derived before the base raises SizeChanged, so size-change subscribers
            // already see the updated SplitterState.
            this.UpdateState();
            base.OnSizeChanged(e);
            RedrawBorder();
        }

        /// <summary>
        /// update the state.
        /// </summary>
        public void UpdateState()
        {
            // Threshold is panel min size plus DEF_DOCK_BLANK, which is 10 pixels with the zero
            // minimums set in the constructor. For example, a vertical control with Panel1.Width 8
            // and Panel2.Width 300 becomes TERMINAL1 and calls OnExpanded1, which moves the
            // splitter to 0. Any EXPAND or RESTORE state in progress is overwritten, and nothing
            // is repainted here; callers invalidate afterwards.
            if (this.Orientation == System.Windows.Forms.Orientation.Vertical)
            {
                // Both panels at or under the threshold disables both buttons. Both snaps run, and
                // OnExpanded2 runs last, so its edge is where the splitter ends up.
                if (this.Panel1.Width <= this.Panel1MinSize + DEF_DOCK_BLANK &&
                    this.Panel2.Width <= this.Panel2MinSize + DEF_DOCK_BLANK)
                {
                    this.state = SplitterState.DISABLED;
                    this.OnExpanded1();
                    this.OnExpanded2();
                }
                else if (this.Panel1.Width <= this.Panel1MinSize + DEF_DOCK_BLANK)
                {
                    this.state = SplitterState.TERMINAL1;
                    this.OnExpanded1();
                }
                else if (this.Panel2.Width <= this.Panel2MinSize + DEF_DOCK_BLANK)
                {
                    this.state = SplitterState.TERMINAL2;
                    this.OnExpanded2();
                }
                else
                {
                    this.state = SplitterState.MIDDLE;
                }
            }
            else if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                // In horizontal layout the state naming follows what each snap produces:
                // OnExpanded1 pushes the splitter to POSITION_MAX and shrinks panel2, so a small
                // Panel2 maps to TERMINAL1 and a small Panel1 maps to TERMINAL2.
                if (this.Panel1.Height <= this.Panel1MinSize + DEF_DOCK_BLANK &&
                    this.Panel2.Height <= this.Panel2MinSize + DEF_DOCK_BLANK)
                {
                    this.state = SplitterState.DISABLED;
                    this.OnExpanded1();
                    this.OnExpanded2();
                }
                else if (this.Panel1.Height <= this.Panel1MinSize + DEF_DOCK_BLANK)
                {
                    this.state = SplitterState.TERMINAL2;
                    this.OnExpanded2();
                }
                else if (this.Panel2.Height <= this.Panel2MinSize + DEF_DOCK_BLANK)
                {
                    this.state = SplitterState.TERMINAL1;
                    this.OnExpanded1();
                }
                else
                {
                    this.state = SplitterState.MIDDLE;
                }
            }
        }
        /// <summary>
        /// OnExpanded1() method.
        /// </summary>
        protected virtual void OnExpanded1()
        {
            // Removing a freshly created delegate works because delegates compare equal by target
            // and method. Detaching keeps the SplitterMoved raised by this move from re-running
            // UpdateState, which could call back into this method.
            this.SplitterMoved -= new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);

            if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                // Horizontal pushes the splitter to POSITION_MAX, collapsing panel2, while
                // vertical uses POSITION_MIN, collapsing panel1. The value goes through
                // SplitterPosition, so it has no effect without a parent, and if the base setter
                // throws, the old distance is put back.
                this.SplitterPosition = POSITION_MAX;
            }
            else if (this.Orientation == System.Windows.Forms.Orientation.Vertical)
            {
                this.SplitterPosition = POSITION_MIN;
            }

            // Reattached on the normal path only; if the assignment above threw past the setter's
            // catch, the handler would stay detached.
            this.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
        }
        /// <summary>
        /// OnExpanded2() method.
        /// </summary>
        protected virtual void OnExpanded2()
        {
            // Opposite snap to OnExpanded1: horizontal goes to POSITION_MIN, collapsing panel1,
            // and vertical goes to POSITION_MAX, collapsing panel2, with the same detach and
            // reattach of SplitterMoved.
            this.SplitterMoved -= new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);

            if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                this.SplitterPosition = POSITION_MIN;
            }
            else if (this.Orientation == System.Windows.Forms.Orientation.Vertical)
            {
                this.SplitterPosition = POSITION_MAX;
            }

            this.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
        }
        /// <summary>
        /// OnRestored1() method.
        /// </summary>
        protected virtual void OnRestored1()
        {
            this.SplitterMoved -= new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);

            if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                // The saved position is reused only when it lies strictly inside the control's
                // height. Otherwise the split goes to the middle and that value becomes the new
                // restore point: a height of 300 with restorePos -1 gives 150 for both.
                if ((this.restorePos > 0) && (this.restorePos < this.Height))
                {
                    this.SplitterPosition = this.restorePos;
                }
                else
                {
                    this.SplitterPosition = this.Height / 2;
                    this.restorePos = this.Height / 2;
                }
            }
            else if (this.Orientation == System.Windows.Forms.Orientation.Vertical)
            {
                // Same rule against the width for vertical layout: a width of 401 with restorePos
                // 0 gives 401 / 2 = 200 by integer division.
                if ((this.restorePos > 0) && (this.restorePos < this.Width))
                {
                    this.SplitterPosition = this.restorePos;
                }
                else
                {
                    this.SplitterPosition = this.Width / 2;
                    this.restorePos = this.Width / 2;
                }
            }

            this.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
        }
        /// <summary>
        /// OnRestored2() method.
        /// </summary>
        protected virtual void OnRestored2()
        {
            // Same steps as OnRestored1; each virtual can be overridden separately to tell the two
            // restore directions apart.
            this.SplitterMoved -= new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);

            if (this.Orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                if ((this.restorePos > 0) && (this.restorePos < this.Height))
                {
                    this.SplitterPosition = this.restorePos;
                }
                else
                {
                    this.SplitterPosition = this.Height / 2;
                    this.restorePos = this.Height / 2;
                }
            }
            else if (this.Orientation == System.Windows.Forms.Orientation.Vertical)
            {
                if ((this.restorePos > 0) && (this.restorePos < this.Width))
                {
                    this.SplitterPosition = this.restorePos;
                }
                else
                {
                    this.SplitterPosition = this.Width / 2;
                    this.restorePos = this.Width / 2;
                }
            }

            this.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitterMoved);
        }

        /// <summary>
        /// KeyDown process.
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
        }

        /// <summary>
        /// KeyUp process.
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
        }

        /// <summary>
        /// ShowFocusCues.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                // No focus rectangle is ever requested for this control.
                return false;
            }
        }

        /// <summary>
        /// Focused.
        /// </summary>
        public override bool Focused
        {
            get
            {
                // Always reports false, whatever the control's actual focus.
                return false;
            }
        }
    }
}
