/*
 * Opens every meeting-tool screen and dialog to confirm it can be created and shown. It then
 * checks three UI behaviours: the video owner's refresh button during hold, chat output when one
 * sender is unknown, and ImageToggleButton images. Open puts a plain control in a host Form, shows
 * it, pumps messages once and checks visibility before closing. Private members are reached by
 * reflection where the behaviour has no public entry.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Chat;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Softphone.DataMeeting.FileTransfer;
using CALTETIX.Softphone.DataMeeting.Video;
using CALTETIX.Softphone.DataMeeting.Whiteboard;
using Xunit;

namespace DataMeeting.Tests
{
    /// <summary>Each screen of the meeting's tools opens with its resources (run under Xvfb).</summary>
    public class FormsTests
    {
        static void Open(Func<Control> create)
        {
            Control c = create();
            // Dialogs are already Forms and are shown as they are; other controls fill a new host
            // form.
            Form host = c as Form;
            if (host == null)
            {
                host = new Form();
                c.Dock = DockStyle.Fill;
                host.Controls.Add(c);
            }
            host.Show();
            // DoEvents runs the pending show messages before Visible is read.
            Application.DoEvents();
            Assert.True(c.Visible);
            // Disposing the host form also disposes the control added to it as a child.
            host.Close();
            host.Dispose();
        }

        [Fact]
        public void ToolScreensOpen()
        {
            Open(() => new ChatControl());
            Open(() => new ChatSettingsControl());
            Open(() => new FileTransferControl());
            Open(() => new SaveAskDlg(System.IO.Path.GetTempPath(), "a.txt", new string[0]));
            Open(() => new SendResultDlg(new[] { "a.txt" }, new SendErrorInfo[0]));
            Open(() => new RecvNoticeDlg(new Control(), new RecvNoticeDlgParam { TransInfo = new FileTransferInfo { UserID = "bob", FileName = new[] { "a.txt" } }, SenderName = "bob", SuccessFiles = new[] { "a.txt" }, FailureFiles = new string[0], DefSaveFolder = System.IO.Path.GetTempPath() }));
            Open(() => new RecvSavedDlg(new FileTransferInfo(), new string[0], System.IO.Path.GetTempPath(), new string[0]));
            Open(() => new WhiteboardControl());
            Open(() => new WhiteboardSettingsControl());
            Open(() => new AnimationMessageBox());
            Open(() => new VideoControl());
            Open(() => new VideoSettingsControl());
            Open(() => new CaptureDeviceDialog());
            Open(() => new ModelessMessageBox());
            Open(() => new ProcessingDialog());
        }

        // Refresh is off only for a host on hold; a guest on hold keeps it, and the host gets it
        // back when added again off hold.
        [Fact]
        public void OwnersRefreshButtonIsOffOnlyForAHostOnHold()
        {
            using (var video = new VideoControl())
            {
                // Find searches nested children, so the button is found wherever it sits in the
                // layout.
                Control refresh = video.Controls.Find("UpdateUserListButton", true)[0];
                // Adding the same ID again replaces the owner's state, which lets the test step
                // through guest on hold, host on hold and host in a call.
                video.AddUser("100", new CALTETIX.Softphone.DataMeeting.Video.UserInfo { Owner = true, AttendeeType = AttendeeType.Guest, PhoneStatus = PhoneStatus.Hold });
                Assert.True(refresh.Enabled);
                video.AddUser("100", new CALTETIX.Softphone.DataMeeting.Video.UserInfo { Owner = true, AttendeeType = AttendeeType.Host, PhoneStatus = PhoneStatus.Hold });
                Assert.False(refresh.Enabled);
                video.AddUser("100", new CALTETIX.Softphone.DataMeeting.Video.UserInfo { Owner = true, AttendeeType = AttendeeType.Host, PhoneStatus = PhoneStatus.Call });
                Assert.True(refresh.Enabled);
            }
        }

        [Fact]
        public void ChatFromAnUnknownSenderDoesNotHideTheRestOfTheBatch()
        {
            using (var chat = new ChatControl())
            {
                chat.WhisperUserList = new UserList(new[] { new CALTETIX.Softphone.DataMeeting.Common.UserInfo("bob", "Bob", "127.0.0.1", new UserStatus()) });
                // Calls the private OutputChat overload that takes ChatInfo[], with one message
                // from an ID missing from WhisperUserList and one from bob.
                typeof(ChatControl).GetMethod("OutputChat", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ChatInfo[]) }, null)
                    .Invoke(chat, new object[] { new[] { new ChatInfo { UserID = "ghost", ChatString = "lost" }, new ChatInfo { UserID = "bob", ChatString = "hi there" } } });
                string text = ((Control)typeof(ChatControl).GetField("outputChatTxt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chat)).Text;
                Assert.Contains("hi there", text);
                // The unknown sender's line is dropped while the known sender's line is still
                // shown.
                Assert.DoesNotContain("lost", text);
            }
        }

        [Fact]
        public void ToggleButtonShowsTheImageOfItsState()
        {
            var normal = new System.Drawing.Bitmap(1, 1);
            var selected = new System.Drawing.Bitmap(1, 1);
            var disabled = new System.Drawing.Bitmap(1, 1);
            var button = new ImageToggleButton { NormalImage = normal, SelectedNormalImage = selected, DisabledImage = disabled, SelectedDisabledImage = disabled };
            int changes = 0;
            button.SelectedChanged += (s, e) => changes++;
            Assert.Same(normal, button.CurrentImage);
            // PerformClick toggles Selected and fires SelectedChanged once; setting Selected to
            // the value it already has fires nothing, so changes stays at 1.
            button.PerformClick();
            Assert.True(button.Selected);
            Assert.Same(selected, button.CurrentImage);
            button.Selected = true;
            Assert.Equal(1, changes);
            button.Enabled = false;
            // Both disabled images are the same bitmap, so this passes whichever of the two is
            // chosen.
            Assert.Same(disabled, button.CurrentImage);
        }
    }
}
