using System;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Rtc.RtcLoggingNet;
using System.Collections.Generic;

namespace CALTETIX.Softphone.DataMeeting.Chat
{
    /// <summary>
    /// Event handler delegate for Whisper chat sending.
    /// </summary>
    internal delegate void WhisperChatEventHandler(object sender, WhisperChatEventArgs e);

    /// <summary>
    /// Whisper chat form class.
    /// </summary>
    internal partial class WhisperChatForm : System.Windows.Forms.Form
    {
        #region member

        /// <summary>
        /// User ID.
        /// </summary>
        private string _userID = String.Empty;

        /// <summary>
        /// Tool tip.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// Logger.
        /// </summary>
        private LoggingNet _loggingNet;

        /// <summary>
        /// Whether the form has been loaded.
        /// </summary>
        private bool _isFormLoad;

        /// <summary>
        /// Whether the key press of the Enter key is suppressed.
        /// </summary>
        private bool isCtrlEnter;
        
        #endregion

        #region event

        private WhisperChatEventHandler whisperChatHandler;
        /// <summary>
        /// Occurs when Whisper chat message send.
        /// </summary>
        public event WhisperChatEventHandler WhisperChat
        {
            // Synchronized on an instance accessor locks the form object itself, the same monitor
            // used by lock(this) in UserListDisplays.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { whisperChatHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { whisperChatHandler -= value; }
        }

        /// <summary>
        /// Whisper chat message event
        /// </summary>
        /// <param name="e"></param>
        private void OnWhisperChat(WhisperChatEventArgs e)
        {
            if (whisperChatHandler != null)
            {
                whisperChatHandler(this, e);
            }
        }

        #endregion

        #region public property

        /// <summary>
        /// User ID.(It sets from the external.)
        /// 値はユーザー情報テーブルのUSER_ID値になります。
        /// </summary>
        public string UserID
        {
            get
            {
                return _userID;
            }
            set
            {
                _userID = value;
            }
        }

        /// <summary>
        /// Whisper user list.(It sets from the external.)
        /// </summary>
        public UserList WhisperUserList
        {
            get
            {
                return _userList;
            }
            set
            {
                _userList = value;
            }
        }
        private UserList _userList;

        /// <summary>
        /// Set the output level.
        /// </summary>
        public int LogLevel
        {
            set
            {
                _loggingNet.SetoutLevel(value);
            }
        }

        /// <summary>
        /// Set the function name.
        /// </summary>
        public string LogFunctionName
        {
            set
            {
                _loggingNet.SetfunctionName(value);
            }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Constructor
        /// </summary>
        public WhisperChatForm(string logFileName)
        {
            this.InitializeComponent();
            this.toolTip = new ToolTip();

            _loggingNet = new LoggingNet(logFileName);
            _loggingNet.SetfunctionName("ChatControl");
            _loggingNet.SetfileName("WhisperChatForm.cs");
        }

        #endregion

        #region public function

        /// <summary>
        /// Updating of the user list.
        /// </summary>
        public void UpdateUserList()
        {
            if (this.InvokeRequired)
            {
                // Rebuilds the list on the UI thread. BeginInvoke is asynchronous, so the caller
                // returns before the list is refreshed.
                this.BeginInvoke(new MethodInvoker(UpdateUserList));
                return;
            }

            UserListDisplays();
        }



        /// <summary>
        /// WhisperChat return step.
        /// </summary>
        /// <param name="isResult"></param>
        public void WhisperChatResult(bool isResult)
        {
            _loggingNet.Debug("WhisperChatResult (isResult=" + isResult.ToString() + ")");

            // On success the text is cleared, and the window hides unless the keep-display box is
            // checked. On failure the text stays, so it can be sent again.
            if (isResult)
            {
                this.whisperChatText.Clear();

                if (!this.closeCheckBox.Checked)
                {
                    this.Hide();
                }
            }
            else
            {
                MessageBox.Show(this, MessageUtil.GetMessageString("2_4_4_0 Chat_Whisper_MessageBox_SendError"), MessageUtil.GetMessageString("2_4_4_0 Chat_Whisper_MessageBox_Title"), MessageBoxButtons.OK);
            }
        }

        #endregion

        #region private function

        /// <summary>
        /// User list displays.
        /// </summary>
        private void UserListDisplays()
        {
            if (this._userList == null)
            {
                _loggingNet.Warning("UserListDisplays (null User List)");
                return;
            }

            //If the user ID is not set, Whisper function is discarded.
            if (this._userID == string.Empty)
            {
                _loggingNet.Warning("UserListDisplays (It doesn't function.)");
                return;
            }

            lock (this)
            {
                object previousItem = this.addressList.SelectedItem;
                this.addressList.Items.Clear();

                foreach (UserInfo userInfo in this._userList.UserInfoList)
                {
                    // Lists only participants currently in the data meeting, and never the user's
                    // own ID.
                    if (userInfo.Status.UsingDataMeeting == true)
                    {
                        if (userInfo.Id != this._userID)
                        {
                            // The item text "Name Id" is matched again in sendButton_Click to find
                            // the recipient, so both formats must stay identical.
                            this.addressList.Items.Add(userInfo.Name + " " + userInfo.Id);
                            _loggingNet.Debug("UserListDisplays (userID:" + userInfo.Id + ")(userName:" + userInfo.Name + ")");
                        }
                    }
                }

                if (this.addressList.Items.Count != 0)
                {
                    // Keeps the previous recipient selected when still listed, otherwise preselects
                    // the first entry so a send has a destination. An empty list leaves
                    // SelectedIndex at -1, which the send step treats as no destination.
                    int previousIndex = (previousItem != null) ? this.addressList.Items.IndexOf(previousItem) : -1;
                    this.addressList.SelectedIndex = (previousIndex != -1) ? previousIndex : 0;
                }
            }
        }

        #endregion

        #region event

        /// <summary>
        /// Form Load event process.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WhisperChatForm_Load(object sender, EventArgs e)
        {
            //Adjust the placement of the window.
            this.AdjustWindowPlacement();

            //明細エリアのフォント
            labelAddress.Font = MessageUtil.GetMessageFont("$font_Chat_WhisperString");
            addressList.Font = MessageUtil.GetMessageFont("$font_Chat_WhisperString");
            closeCheckBox.Font = MessageUtil.GetMessageFont("$font_Chat_WhisperString");
            whisperChatText.Font = ChatControlSettings.Default.SendTextboxFont;

            //string load.
            this.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Title");
            labelAddress.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Address");
            closeCheckBox.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_ViewForm");
            fileMenuItemTop.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Menu_File");
            fileMenuItemSend.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Menu_File_Send");
            fileMenuItemClose.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Menu_File_Close");
            editMenuItemTop.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Menu_Edit");
            editMenuItemCopy.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Menu_Edit_Copy");
            editMenuItemCutout.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Menu_Edit_Cut");
            editMenuItemPaste.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Menu_Edit_Paste");
            editMenuItemDelete.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Menu_Edit_Delete");
            displayMenuItemTop.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Menu_View");
            displayMenuItemLeaves.Text = MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_Menu_View_Keep");

            this.toolTip.SetToolTip(this.sendButton.ToolTipControl, MessageUtil.GetMessageString("2_4_2_0 Chat_Whisper_ToolTip_Send"));

            //Settings are read again.
            ChatControlSettings.Default.Reload();
            
            //The keep-display setting is applied.
            this.closeCheckBox.Checked = ChatControlSettings.Default.WhisperClose;
            // The menu item mirrors the check box.
            this.displayMenuItemLeaves.Checked = ChatControlSettings.Default.WhisperClose;

            //User list display.
            this.UserListDisplays();

            // Set last, so size changes made during loading are not recorded by SizeChanged.
            this._isFormLoad = true;
        }

        /// <summary>
        /// Send button click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sendButton_Click(object sender, EventArgs e)
        {
            _loggingNet.Debug("I_sendButton_Click");

            // Index 0 holds the sender's ID and index 1 the recipient's ID.
            string[] sendAddress = new string[2];
            String sendText = "";
            int selectIndex;
            try
            {
                selectIndex = addressList.SelectedIndex;

                //The transmission destination isn't chosen.
                if (selectIndex == -1)
                {
                    return;
                }

                sendText = whisperChatText.Text;
                //The transmission message isn't input.
                if (sendText == "")
                {
                    return;
                }

                //The user ID of myself sets.
                sendAddress[0] = _userID;

                //The user ID of the destination sets.
                foreach (UserInfo userInfo in this._userList.UserInfoList)
                {
                    // The recipient is found by matching the displayed text against the current
                    // list. The first match wins.
                    if (addressList.SelectedItem.ToString().Equals(userInfo.Name + " " + userInfo.Id))
                    {
                        sendAddress[1] = userInfo.Id;
                        break;
                    }
                }

                _loggingNet.Debug("sendButton_Click (UserID:" + sendAddress[1] + ")");

                // The text box is not cleared here. It is cleared only by WhisperChatResult(true),
                // so the message stays until success is reported.
                OnWhisperChat(new WhisperChatEventArgs(sendAddress, sendText));
            }
            catch (Exception exception)
            {
                string funcName = "";
                System.Reflection.MethodBase myMB = exception.TargetSite;

                // TargetSite can be null, in which case the function name is logged as empty.
                if (myMB != null)
                {
                    funcName = myMB.Name;
                }

                _loggingNet.Error("sendButton_Click (send whisperChat Error)" + funcName + exception.ToString());
            }

            _loggingNet.Debug("O_sendButton_Click");
        }

        /// <summary>
        /// Keep-display check box click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeCheckBox_Click(object sender, EventArgs e)
        {
            // Reload discards any unsaved values held in memory before this one value is saved.
            // That includes the window status written by SizeChanged.
            ChatControlSettings.Default.Reload();
            ChatControlSettings.Default.WhisperClose = this.closeCheckBox.Checked;
            ChatControlSettings.Default.Save();

            // Keeps the menu item in step with the check box.
            this.displayMenuItemLeaves.Checked = this.closeCheckBox.Checked;
        }

        /// <summary>
        /// Form closing event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WhisperChatForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.SaveFormInfo();
            // A user close is cancelled and the form is only hidden, so the same instance can be
            // shown again. Other close reasons let the form really close. SaveFormInfo runs for
            // every reason.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// PreviewKeyDown event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void whisperChatText_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Reset on every key down, so only the KeyPress that directly follows an Enter send is
            // suppressed.
            isCtrlEnter = false;

            // Enter without Ctrl sends the message and sets the flag so the following KeyPress
            // drops the Enter character instead of inserting a line break into the multiline box.
            // Ctrl+Enter leaves the flag false, so the line break is typed.
            if ((e.KeyCode == Keys.Enter) && (e.Control == false))
            {
                sendButton_Click(sender, new EventArgs());
                isCtrlEnter = true;
            }
        }

        /// <summary>
        /// KeyPress event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void whisperChatText_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Paired with PreviewKeyDown. Without this, the Enter that triggered the send would
            // add a blank line.
            if (isCtrlEnter)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// SizeChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WhisperChatForm_SizeChanged(object sender, EventArgs e)
        {
            //Update of the WindowState
            if (this._isFormLoad)
            {
                // Changes made before Load finishes, including those applied by
                // AdjustWindowPlacement, are not recorded. Minimized is ignored, so Activated can
                // return to the last Normal or Maximized state. The value is only saved later, by
                // SaveFormInfo.
                switch (this.WindowState)
                {
                    case FormWindowState.Maximized:
                        ChatControlSettings.Default.WhisperChatForm_WindowStatus = FormWindowState.Maximized;
                        break;

                    case FormWindowState.Normal:
                        ChatControlSettings.Default.WhisperChatForm_WindowStatus = FormWindowState.Normal;
                        break;
                }
            }
        }

        /// <summary>
        /// Activated event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WhisperChatForm_Activated(object sender, EventArgs e)
        {
            //It recovers from the minimization state.
            if (WindowState == FormWindowState.Minimized)
            {
                // Restores the last Normal or Maximized state recorded by SizeChanged.
                WindowState = ChatControlSettings.Default.WhisperChatForm_WindowStatus;
            }
        }

        /// <summary>
        /// The event which started by the “File” -> “Send” menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fileMenuItemSend_Click(object sender, EventArgs e)
        {
            this.sendButton_Click(sender, e);
        }

        /// <summary>
        /// The event which started by the “File” -> “Close” menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fileMenuItemClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// The event which started by opening the “edit” menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editMenuItemTop_DropDownOpened(object sender, EventArgs e)
        {
            //It becomes disabled if focus out.
            if (!this.whisperChatText.Focused)
            {
                editMenuItemCopy.Enabled = false;
                editMenuItemCutout.Enabled = false;
                editMenuItemDelete.Enabled = false;
                editMenuItemPaste.Enabled = false;
                return;
            }

            //copy
            if (this.whisperChatText.SelectionLength > 0)
            {
                editMenuItemCopy.Enabled = true;
            }
            else
            {
                editMenuItemCopy.Enabled = false;
            }

            //CutOut
            if (this.whisperChatText.SelectionLength > 0)
            {
                editMenuItemCutout.Enabled = true;
            }
            else
            {
                editMenuItemCutout.Enabled = false;
            }

            //Delete
            if (this.whisperChatText.SelectionLength > 0)
            {
                editMenuItemDelete.Enabled = true;
            }
            else
            {
                editMenuItemDelete.Enabled = false;
            }
            // Delete is also enabled with no selection when the caret is not at the end, matching
            // the one-character delete in editMenuItemDelete_Click.
            if (this.whisperChatText.SelectionStart != this.whisperChatText.TextLength)
            {
                editMenuItemDelete.Enabled = true;
            }

            //paste
            if (System.Windows.Forms.Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
            {
                editMenuItemPaste.Enabled = true;
            }
            else
            {
                editMenuItemPaste.Enabled = false;
            }
        }

        /// <summary>
        /// The event which started by the “Copy” menu of the “edit”.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editMenuItemCopy_Click(object sender, EventArgs e)
        {
            // Shortcut keys can invoke this without the menu having opened, so the selection is
            // checked again here.
            if (this.whisperChatText.SelectionLength > 0)
            {
                this.whisperChatText.Copy();
            }
        }

        /// <summary>
        /// The event which started by the “Cutout” menu of the “edit”.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editMenuItemCutout_Click(object sender, EventArgs e)
        {
            if (this.whisperChatText.SelectionLength > 0)
            {
                this.whisperChatText.Cut();
            }
        }

        /// <summary>
        /// The event which started by the “Paste” menu of the “edit”.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editMenuItemPaste_Click(object sender, EventArgs e)
        {
            // Pastes only when the clipboard holds text.
            if (System.Windows.Forms.Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
            {
                this.whisperChatText.Paste();
            }
        }

        /// <summary>
        /// The event which started by the “Delete” menu of the “edit”.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editMenuItemDelete_Click(object sender, EventArgs e)
        {
            if (this.whisperChatText.SelectionLength > 0)
            {
                this.whisperChatText.SelectedText = string.Empty;
            }
            else if (this.whisperChatText.SelectionStart != this.whisperChatText.TextLength)
            {
                // With no selection, removes the one character after the caret, like the Delete
                // key. Example: "abc" with the caret at 1 becomes "ac".
                this.whisperChatText.Select(this.whisperChatText.SelectionStart, 1);
                this.whisperChatText.SelectedText = string.Empty;
            }
        }

        /// <summary>
        /// The event which started by the “Leaves display.” menu of the “display”.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void displayMenuItemLeaves_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled the menu item before Click fires. Setting Checked
            // in code does not raise the check box's Click, so its handler is called directly to
            // save the setting.
            this.closeCheckBox.Checked = this.displayMenuItemLeaves.Checked;
            this.closeCheckBox_Click(sender, e);
        }

        #endregion

        #region tool

        /// <summary>
        /// Adjust the placement of the window on the display.
        /// 既存処理を流用
        /// </summary>
        private void AdjustWindowPlacement()
        {
            int settingX, settingY, formWidth, formHeight;

            settingX = ChatControlSettings.Default.WhisperChatForm_Location.X;
            settingY = ChatControlSettings.Default.WhisperChatForm_Location.Y;
            formWidth = ChatControlSettings.Default.WhisperChatForm_Width;
            formHeight = ChatControlSettings.Default.WhisperChatForm_Height;

            //Default position.
            if ((settingX == int.MaxValue) && (settingY == int.MaxValue))
            {
                //Default position is the center of the owner form.
                int defaultX = Owner.Location.X + Owner.Width / 2 - formWidth / 2;
                // Example: owner at (100,100) sized 800x600 and form 284x192 gives x = 100 + 400 -
                // 142 = 358 and y = 100 + 300 - 96 = 304.
                int defaultY = Owner.Location.Y + Owner.Height / 2 - formHeight / 2;

                Location = new System.Drawing.Point(defaultX, defaultY);
                Size = new System.Drawing.Size(formWidth, formHeight);
                WindowState = ChatControlSettings.Default.WhisperChatForm_WindowStatus;
            }
            else
            {
                //Stored position and size.
                Location = new System.Drawing.Point(settingX, settingY);
                Size = new System.Drawing.Size(formWidth, formHeight);

                //The working area total area of each display is assumed to be a virtual display.
                System.Drawing.Rectangle virtualScreen = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;

                //Union of working area.This area is called a virtual screen.
                foreach (System.Windows.Forms.Screen each in System.Windows.Forms.Screen.AllScreens)
                {
                    virtualScreen = System.Drawing.Rectangle.Union(virtualScreen,
                        each.WorkingArea);
                }

                //Change the size of the port individually actually displayed if the display shape of client differs from the shape of the stored information.
                {
                    //Port information based on the physical display shape of client.Default size does not become a problem.
                    System.Drawing.Rectangle normalized = new System.Drawing.Rectangle(
                        this.Left, this.Top, formWidth, formHeight);

                    //When placed in front of the left end of the virtual display, the left end is adjusted.
                    if (normalized.Left < virtualScreen.Left)
                    {
                        // Offsets move the rectangle without resizing it. The right-edge check
                        // runs after the left-edge check, so a window wider than the virtual
                        // screen ends with its left edge outside again. Intersect then trims it.
                        normalized.Offset(virtualScreen.Left - normalized.Left, 0);
                    }
                    //If placed ahead of it higher than the upper edge of the virtual display, the upper edge is adjusted.
                    if (normalized.Top < virtualScreen.Top)
                    {
                        normalized.Offset(0, virtualScreen.Top - normalized.Top);
                    }
                    //When placed in front of right edge of the virtual display, the right edge is adjusted.
                    if (normalized.Right > virtualScreen.Right)
                    {
                        // Example: virtual screen 0..1920 and window 0..2000 gives an offset of
                        // -80, so the window spans -80..1920. Intersect then makes it 0..1920,
                        // width 1920.
                        normalized.Offset(virtualScreen.Right - normalized.Right, 0);
                    }
                    //When placed in front of lower edge of the virtual display below, the lower edge is adjusted.
                    if (normalized.Bottom > virtualScreen.Bottom)
                    {
                        normalized.Offset(0, virtualScreen.Bottom - normalized.Bottom);
                    }

                    //Before confining the port to a virtual display, according to the state of occurrence, it becomes impossible to call it from 1 on the display to see it.
                    //(It occurs only when port is remarkably small or big.)
                    //Adjust by the physical display on which the amount of confining is maximized.
                    normalized.Intersect(virtualScreen);

                    //Display.
                    Location = new System.Drawing.Point(normalized.X, normalized.Y);
                    Size = new System.Drawing.Size(normalized.Width, normalized.Height);
                    // Applied after the normal bounds are set, so a maximized window keeps these
                    // bounds for when it is restored.
                    WindowState = ChatControlSettings.Default.WhisperChatForm_WindowStatus;
                }
            }
        }

        /// <summary>
        /// Save the window state.
        /// </summary>
        private void SaveFormInfo()
        {
            switch (WindowState)
            {
                case FormWindowState.Normal:
                    ChatControlSettings.Default.WhisperChatForm_Location = new System.Drawing.Point(Location.X, Location.Y);
                    ChatControlSettings.Default.WhisperChatForm_Width = Size.Width;
                    ChatControlSettings.Default.WhisperChatForm_Height = Size.Height;
                    ChatControlSettings.Default.WhisperChatForm_WindowStatus = FormWindowState.Normal;
                    break;
                case FormWindowState.Maximized:
                    // While maximized or minimized, Location and Size describe that state, so the
                    // normal-state bounds come from RestoreBounds.
                    ChatControlSettings.Default.WhisperChatForm_Location = new System.Drawing.Point(RestoreBounds.Location.X, RestoreBounds.Location.Y);
                    ChatControlSettings.Default.WhisperChatForm_Width = RestoreBounds.Size.Width;
                    ChatControlSettings.Default.WhisperChatForm_Height = RestoreBounds.Size.Height;
                    ChatControlSettings.Default.WhisperChatForm_WindowStatus = FormWindowState.Maximized;
                    break;
                case FormWindowState.Minimized:
                    // The stored window status is left unchanged, so the window never reopens
                    // minimized.
                    ChatControlSettings.Default.WhisperChatForm_Location = new System.Drawing.Point(RestoreBounds.Location.X, RestoreBounds.Location.Y);
                    ChatControlSettings.Default.WhisperChatForm_Width = RestoreBounds.Size.Width;
                    ChatControlSettings.Default.WhisperChatForm_Height = RestoreBounds.Size.Height;
                    break;
            }
            ChatControlSettings.Default.Save();
        }


        #endregion
    }

    /// <summary>
    /// Whisper chat description.
    /// </summary>
    internal class WhisperChatEventArgs : EventArgs
    {
        private string[] _address;

        public string[] Address
        {
            get
            {
                return _address;
            }
        }

        private string _sendText;

        public string SendText
        {
            get
            {
                return _sendText;
            }
        }

        public WhisperChatEventArgs(string[] address, string sendText)
        {
            // The array is stored as passed, so later changes by the caller show through Address.
            this._address = address;
            this._sendText = sendText;
        }
    }
}
