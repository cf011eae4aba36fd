/*
 * Builds one attendee's video tile. An 18-pixel caption sits above a black panel that fills the
 * rest of the 160×120 video area. Each of the five attendee properties stores its value and then
 * rebuilds the caption. The caption picks one state label by priority and adds the name and number
 * after it. The tile and its inner panel send their drag events to the same two handlers, so a
 * file list dropped anywhere on the tile reaches every handler added through
 * AddFileDropEventHandler, with the control's Name as UserID.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// One attendee's tile: a caption with the attendee's state and name over the window that
    /// the middleware draws the video into (VideoWindow). Files dropped on it are handed to the
    /// FileDropEventHandler added, with the attendee's key (Name).
    /// </summary>
    public class WatchBox : UserControl
    {
        /// <summary>
        /// The tile is this wide and VIDEO_HEIGHT plus 18 high. Once the 18-pixel caption is
        /// docked, the video panel gets exactly VIDEO_WIDTH × VIDEO_HEIGHT.
        /// </summary>
        public const int VIDEO_WIDTH = 160;
        public const int VIDEO_HEIGHT = 120;

        private readonly Label caption = new Label();
        private readonly Panel videoWindow = new Panel();
        private FileDropEventHandler fileDrop;
        private string phoneNumber = string.Empty;
        private string userName = string.Empty;
        private AttendeeType attendeeType;
        private DataMeetingStatus dataMeetingStatus;
        private PhoneStatus phoneStatus;

        public WatchBox()
        {
            this.Size = new Size(VIDEO_WIDTH, VIDEO_HEIGHT + 18);
            this.BackColor = Color.White;
            caption.Dock = DockStyle.Top;
            caption.Height = 18;
            caption.AutoEllipsis = true;
            caption.Font = MessageUtil.GetMessageFont(VideoMessageKey.VIDEO_WATCHBOX_FONT);
            videoWindow.Dock = DockStyle.Fill;
            videoWindow.BackColor = Color.Black;
            // videoWindow is added before caption because WinForms docks controls in reverse order
            // of the collection. The top-docked caption takes its strip first, and the Fill panel
            // gets what is left.
            this.Controls.Add(videoWindow);
            this.Controls.Add(caption);
            this.DragEnter += new DragEventHandler(WatchBox_DragEnter);
            this.DragDrop += new DragEventHandler(WatchBox_DragDrop);
            // The panel covers the whole area below the caption, so it needs the same drag
            // handlers. Without them, a drop onto the video would never reach this code.
            videoWindow.DragEnter += new DragEventHandler(WatchBox_DragEnter);
            videoWindow.DragDrop += new DragEventHandler(WatchBox_DragDrop);
        }

        /// <summary>The window the attendee's video is drawn into.</summary>
        public Control VideoWindow { get { return videoWindow; } }

        public bool VideoVisible
        {
            get { return videoWindow.Visible; }
            set { videoWindow.Visible = value; }
        }

        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            // Drops can land on the inner panel as well as on the tile, so the setting is passed
            // on to it. The getter reports only the tile's own value.
            set { base.AllowDrop = value; videoWindow.AllowDrop = value; }
        }

        /// <summary>
        /// A null value is stored as an empty string. Every setter redraws the caption at once.
        /// </summary>
        public string PhoneNumber { get { return phoneNumber; } set { phoneNumber = value ?? string.Empty; UpdateCaption(); } }
        public string UserName { get { return userName; } set { userName = value ?? string.Empty; UpdateCaption(); } }
        public AttendeeType AttendeeType { get { return attendeeType; } set { attendeeType = value; UpdateCaption(); } }
        public DataMeetingStatus DataMeetingStatus { get { return dataMeetingStatus; } set { dataMeetingStatus = value; UpdateCaption(); } }
        public PhoneStatus PhoneStatus { get { return phoneStatus; } set { phoneStatus = value; UpdateCaption(); } }

        /// <summary>
        /// Handlers are combined, not replaced: each one added is called on every drop, in the
        /// order it was added.
        /// </summary>
        public void AddFileDropEventHandler(FileDropEventHandler handler)
        {
            fileDrop += handler;
        }

        /// <summary>
        /// The first matching rule wins: host, then hold, then entry, otherwise abstention. A host
        /// whose phone is on hold still shows the host label.
        /// </summary>
        private void UpdateCaption()
        {
            string state;
            if (attendeeType == AttendeeType.Host)
            {
                state = VideoMessageKey.VIDEO_ICON_HOST;
            }
            else if (phoneStatus == PhoneStatus.Hold)
            {
                state = VideoMessageKey.VIDEO_ICON_HOLD;
            }
            else if (dataMeetingStatus == DataMeetingStatus.EnableDataMeeting)
            {
                state = VideoMessageKey.VIDEO_ICON_ENTRY;
            }
            else
            {
                state = VideoMessageKey.VIDEO_ICON_ABSTENTION;
            }
            // This gives "[label] name number". An empty name leaves two spaces between the label
            // and the number.
            caption.Text = string.Format("[{0}] {1} {2}", MessageUtil.GetMessageString(state), userName, phoneNumber);
        }

        private void WatchBox_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is offered only when drops are enabled, a handler is present and the data holds
            // files. Otherwise the effect is None, and no DragDrop follows.
            e.Effect = AllowDrop && fileDrop != null && e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void WatchBox_DragDrop(object sender, DragEventArgs e)
        {
            // This repeats the handler and file-data checks from DragEnter, so a drop without
            // files or without a handler is ignored.
            if (fileDrop == null || !e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return;
            }
            FileDropEventArgs args = new FileDropEventArgs();
            // The tile's Name is the attendee key that handlers receive.
            args.UserID = this.Name;
            args.Data = e.Data;
            // For FileDrop data, the array holds the full paths of the dropped files.
            args.FileList = (string[])e.Data.GetData(DataFormats.FileDrop);
            fileDrop(this, args);
        }
    }
}
