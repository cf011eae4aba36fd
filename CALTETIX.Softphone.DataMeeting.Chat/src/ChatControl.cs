/*
 * A Windows Forms user control that shows a meeting's chat, sends typed messages and whispers
 * through a ChatClient, and saves the chat text to a file. Incoming ChatInfo batches arrive
 * through the client's OutputChat event and are moved onto the UI thread. They are then appended
 * to a rich text box with per-sender fonts, colors, a marked first character, indents and
 * clickable callto links. Nothing is displayed until a single catch-up has been started, by either
 * the Load event or the client's Boot event, whichever comes first under a shared lock. Fonts,
 * colors and save folders come from ChatControlSettings through LoadConfiguration, which logs and
 * so runs last in the constructor. Every save ends in SaveChat, reached from the save button, from
 * SaveOnClose at meeting end (silent auto-save or a prompt), or from the folder and file dialogs,
 * which loop until a save succeeds or is cancelled and then remember the folder.
 */
#region Using Directives
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Softphone.DataMeeting.Chat.Properties;
using CALTETIX.Softphone.DataMeeting.Chat;
using CALTETIX.Rtc.RtcLoggingNet;
#endregion Using Directives

namespace CALTETIX.Softphone.DataMeeting.Chat
{
    /// <summary>
    /// It is a class of the chat control.
    /// </summary>
    public class ChatControl : UserControl, IEdit, ISaveFile
    {
        /// <summary>
        /// The measure for a thread safe calling coming from the update thread.
        /// </summary>
        /// <param name="outputData">Chat information</param>
        private delegate void ControlOutputChatHandler(ChatInfo[] outputData);

        #region Field
        /// <summary>
        /// Date and time format of the saved chat file name.
        /// </summary>
        private const string SAVECHATTEXT_DATETIMEFORMAT = "yyyyMMdd_HHmm";
        /// <summary>
        /// Format of the saved chat file name.
        /// </summary>
        private const string SAVECHATTEXT_FILENAMEFORMAT = "Chat_{0}.txt";
        /// <summary>
        /// Client Ap.
        /// </summary>
        private ChatClient chatClient = null;
        #region Event Member
        /// <summary>
        /// It notifies that the saving of a file is compktsd.
        /// </summary>
        public event EventHandler<FileSavedEventArgs> FileSaved;

        /// <summary>
        /// The notification processing that the saving of a file is
        /// finished is carried out. 
        /// </summary>
        /// <param name="e">A file saving event argument</param>
        private void OnFileSaved(FileSavedEventArgs e)
        {
            // Copying the delegate into a local first means a handler removed on another thread
            // between the null check and the call cannot leave a null reference to invoke.
            var h = this.FileSaved;
            if (h != null)
            {
                h(this, e);
            }
        }

        /// <summary>
        /// It notifies the update of a final state of the display of a
        /// whisper dialog.
        /// </summary>
        public event DisplayChangedEventHandler WhisperDisplayChanged;

        /// <summary>
        /// The notification processing of the update of a final state
        /// of a whisper dialog is carried out. 
        /// </summary>
        /// <param name="e">A final state argument of a whisper</param>
        private void OnWhisperDisplayChanged(DisplayChangedEventArgs e)
        {
            // Exit when there is no event handler.
            if (this.WhisperDisplayChanged != null)
            {
                // Execute the event.
                this.WhisperDisplayChanged(this, e);
            }
        }

        /// <summary>
        /// It notifies the DataMeeting control to doing preprocessing.
        /// </summary>
        public event EventHandler BeginFileSave;

        /// <summary>
        /// It notifies processing of prededicate before file save.
        /// </summary>
        /// <param name="e">Event argument</param>
        private void OnBeginFileSave(EventArgs e)
        {
            // Confirm event handlers.
            if (this.BeginFileSave != null)
            {
                // Execute event.
                this.BeginFileSave(this, e);
            }
        }

        /// <summary>
        /// Raised by SaveImmediately once the save dialog work has ended, whether the user saved,
        /// cancelled or an exception was logged, so listeners can undo what they did on
        /// BeginFileSave.
        /// </summary>
        public event EventHandler EndFileSave;

        private void OnEndFileSave(EventArgs e)
        {
            // Confirm event handlers.
            if (this.EndFileSave != null)
            {
                // Execute event
                this.EndFileSave(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Output a font
        /// </summary>
        private Font _chatFont;
        /// <summary>
        /// Output chat changes the line or not the information
        /// </summary>
        private bool _changingline = true;
        /// <summary>
        /// Output a font color of own chat.
        /// </summary>
        private Color _myFontColor;
        /// <summary>
        /// Output a font color of the chat which let the own chat off.
        /// </summary>
        private Color _otherFontColor;
        /// <summary>
        /// Output a font color of the whisper during the transmission.
        /// </summary>
        private Color _whisperFontColor;
        /// <summary>
        /// The font of space
        /// </summary>
        private Font fontSpace;
        /// <summary>
        /// The font of header
        /// </summary>
        private Font fontHeader;
        /// <summary>
        /// The font of message
        /// </summary>
        private Font fontMessage;
        /// <summary>
        /// Save the regular expression
        /// </summary>
        private Regex regex =
            new Regex("callto:[!#$%&*+,\\-./0-9:;=?@a-zA-Z^_|~()]+");
        /// <summary>
        /// This is FolderBrowserDialog
        /// </summary>
        private FolderBrowserDialog folderBrowserDialog =
            new FolderBrowserDialog();
        /// <summary>
        /// This is SaveFileDialog
        /// </summary>
        private SaveFileDialog saveFileDialog = new SaveFileDialog();
        /// <summary>
        /// Auto save on left the conference flag
        /// </summary>
        private bool _autoSave = true;
        /// <summary>
        /// Auto save folder
        /// </summary>
        private string _autoSaveFolder = string.Empty;
        /// <summary>
        /// Default save folder
        /// </summary>
        private string _defaultSaveFolder = string.Empty;
        /// <summary>
        /// The instance of whisperChatForm
        /// </summary>
        WhisperChatForm whisperChatForm;
        /// <summary>
        /// The instance of LoggingNet
        /// </summary>
        private LoggingNet _loggingNet = null;
        /// <summary>
        /// The tool tip
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// whether Ctrl+Enter was pressed
        /// </summary>
        private bool isCtrlEnter = false;
        /// <summary>
        /// Menu Copy(this is for outputChatTxt)
        /// </summary>
        private MenuItem menuCopy;
        /// <summary>
        /// ContextMenu(this is for outputChatTxt)
        /// </summary>
        private ContextMenu contextMenu;
        /// <summary>
        /// Set once, under the lock, by whichever of ChatControl_Load or chatClient_Boot starts the
        /// catch-up first, so ChatCatchUp is requested only once; chatClient_OutputChat drops every
        /// batch that arrives while it is still false.
        /// </summary>
        private bool completedCatchup = false;
        #endregion Field

        #region Attribute
        /// <summary>
        /// Gets the Client Ap.
        /// </summary>
        public CALTETIX.Rtc.RtcApSdk.RtcApSdkClient ClientAp
        {
            get
            {
                // The ChatClient created in the constructor is returned as the SDK client type, so
                // callers get the same instance this control sends and catches up through.
                return this.chatClient;
            }
        }

        /// <summary>
        /// Gets or sets the user list of the whisper dialog.
        /// </summary>
        public UserList WhisperUserList
        {
            get
            {
                // Reads the list held by the whisper form; OutputChat looks up each sender's ID
                // here to build the name header, and senders missing from it are not displayed.
                return this.whisperChatForm.WhisperUserList;
            }
            set
            {
                // Replaces the whisper form's list, which also changes which senders OutputChat
                // can name and therefore display.
                this.whisperChatForm.WhisperUserList = value;
            }
        }

        /// <summary>
        /// It acquires whether whisper dialog is displayed.
        /// </summary>
        public bool IsWhisperDisplayed
        {
            // Reflects the whisper form's Visible property at the moment of the call, whether it
            // was shown through WhisperDiaplayChange, the whisper button or the form itself.
            get { return this.whisperChatForm.Visible; }
        }
        #endregion Attribute

        #region Method

        /// <summary>
        /// initialize the class and a field.
        /// </summary>
        public ChatControl()
        {
            // Creates the child controls first; later steps attach a context menu to
            // outputChatTxt, which is still null before this call.
            InitializeComponent();
            // Register a destructor for Disposed
            this.Disposed += this.ChatControl_Disposed;

            #region Instantiation of LoggingNet
            // One log folder, a DataMeeting subfolder of the trace log folder, is handed to the
            // chat client, the whisper form and this control's logger, each given the same level
            // and function name.
            string _logFilePath = Path.Combine(
                LogUtil.TraceLogFolder,
                "DataMeeting");
            int _outLevel = LogUtil.GuiLogLevel;
            string _cs = "ChatControl";
            #endregion // Instantiation of LoggingNet

            #region Create an instance of ChatClient.
            // Boot, Error and OutputChat are the client's only links back to this control; the
            // methods those handlers reach check InvokeRequired and marshal onto the UI thread
            // before touching controls.
            this.chatClient = new ChatClient(_logFilePath);
            this.chatClient.LogLevel = _outLevel;
            this.chatClient.LogFunctionName = _cs;
            this.chatClient.Boot += this.chatClient_Boot;
            this.chatClient.Error += this.chatClient_Error;
            this.chatClient.OutputChat += this.chatClient_OutputChat;
            #endregion Create an instance of ChatClient.

            #region Instantiation of whisperChatForm
            // The whisper form is built here but stays hidden until WhisperDiaplayChange(true);
            // its WhisperChat requests are sent through the chat client and its visibility changes
            // are forwarded as WhisperDisplayChanged.
            this.whisperChatForm = new WhisperChatForm(_logFilePath);
            this.whisperChatForm.LogLevel = _outLevel;
            this.whisperChatForm.LogFunctionName = _cs;
            this.whisperChatForm.WhisperChat += whisperChatForm_WhisperChat;
            this.whisperChatForm.VisibleChanged += 
                whisperChatForm_VisibleChanged;
            #endregion Instantiation of whisperChatForm

            #region Instantiation of ToolTip controller
            this.toolTip = new System.Windows.Forms.ToolTip();
            #endregion Instantiation of ToolTip controller

            #region Instantiation of menuCopy
            // The Copy item's caption is filled in ChatControl_Load from the message resources;
            // clicking it runs Copy, which acts on whichever text box has focus.
            this.menuCopy = new MenuItem();
            this.menuCopy.Index = 0;
            this.menuCopy.Click += menuCopy_Click;
            #endregion Instantiation of ContextMenu
            
            #region Instantiation of ContextMenu, and assign ContextMenu to outputChatTxt
            this.contextMenu = new ContextMenu();
            this.contextMenu.MenuItems.Add(this.menuCopy);
            outputChatTxt.ContextMenu = this.contextMenu;
            // Popup enables or disables the Copy item just before the menu opens, using
            // EnableCopy.
            outputChatTxt.ContextMenu.Popup += this.ContextMenu_Popup;
            #endregion Instantiation of ContextMenu, and assign ContextMenu to outputChatTxt

            #region Instantiation of LoggingNet
            // The logger must exist before LoadConfiguration, which logs from its first statement
            // and from its exception handler.
            this._loggingNet = new LoggingNet(_logFilePath);
            this._loggingNet.SetoutLevel(_outLevel);
            this._loggingNet.SetfunctionName(_cs);
            this._loggingNet.SetfileName("ChatControl.cs");
            #endregion // Instantiation of LoggingNet

            // Read a configuration file
            this.LoadConfiguration();
        }

        /// <summary>
        /// Release the resources when this control is destroyed.
        /// </summary>
        /// <param name="sender">Object of the event transmission origin</param>
        /// <param name="e">Event data</param>
        private void ChatControl_Disposed(
            object sender,
            EventArgs e)
        {
            // Runs on the control's Disposed event and releases the whisper form and the chat
            // client, which Dispose(bool) below does not reach.
            this.whisperChatForm.Dispose();
            this.chatClient.Dispose();
        }

        /// <summary>
        /// Read a configuration file and update a value.
        /// </summary>
        public void LoadConfiguration()
        {
            #region LogPrint
            // Can be called again after construction to pick up changed settings; each field below
            // is overwritten from the freshly reloaded settings.
            this._loggingNet.Debug("I_LoadConfiguration");
            #endregion

            try
            {
                // Takes the same lock as the catch-up checks in chatClient_Boot and
                // ChatControl_Load, so a reload and the catch-up decision never run at the same
                // time.
                lock (this)
                {
                    #region Get Configuration file information
                    // instance generate
                    ChatControlSettings.Default.Reload();

                    // Release the memory of the font
                    if (this._chatFont != null
                        && this.fontSpace != null
                        && this.fontHeader != null
                        && this.fontMessage != null)
                    {
                        // Old fonts are released only when all four exist, which skips the first
                        // call, when all are still null; replacements are created right after.
                        this._chatFont.Dispose();
                        this.fontSpace.Dispose();
                        this.fontHeader.Dispose();
                        this.fontMessage.Dispose();
                    }
                    // Font style of the character string which is output
                    this._chatFont = ChatControlSettings.Default.ChatFont;

                    // Create the font
                    this.fontSpace = new Font(
                        this._chatFont.FontFamily,
                        this._chatFont.Size,
                        this._chatFont.Style | FontStyle.Bold);
                    // The header font, used for the sender's name, is the chat font with Bold
                    // added to its style, like the one-space font above; both keep the configured
                    // family and size.
                    this.fontHeader = new Font(
                        this._chatFont.FontFamily,
                        this._chatFont.Size,
                        this._chatFont.Style | FontStyle.Bold);
                    // Message fragments use the configured chat style unchanged, so only the
                    // leading space and the name appear bold.
                    this.fontMessage = new Font(
                        this._chatFont.FontFamily,
                        this._chatFont.Size,
                        this._chatFont.Style);

                    // Only the whole box's background follows this setting; the per-entry
                    // background set in OutputChat covers just the leading space of each entry.
                    this.outputChatTxt.BackColor =
                        ChatControlSettings.Default.ChatBackColor;
                    #region LogPrint
                    this._loggingNet.Debug(
                        string.Format(
                        "LoadConfiguration (ChatFont:{0}, "+
                        "ChatBackColor:{1})",
                        ChatControlSettings.Default.ChatFont.ToString(),
                        ChatControlSettings.Default.ChatBackColor.ToString()));
                    #endregion
                    
                    // Output color of the own chat sentences
                    this._myFontColor = ChatControlSettings.Default.MyFontColor;
                    // The output color of other people's chat sentences.
                    this._otherFontColor =
                        ChatControlSettings.Default.OtherFontColor;
                    // Output the color of the whisper.
                    this._whisperFontColor =
                        ChatControlSettings.Default.WhisperFontColor;
                    // Change the line or not  you should read or not
                    this._changingline = 
                        ChatControlSettings.Default.ChangingLine;

                    #region LogPrint
                    this._loggingNet.Debug(string.Format(
                        "LoadConfiguration "+
                        "(ChangingLine:{0} MyFontColor:{1},"+
                            "OtherFontColor:{2},WhisperFontColor:{3})",
                        this._changingline,
                        this._myFontColor.ToString(),
                        this._otherFontColor.ToString(),
                        this._whisperFontColor.ToString()));
                    #endregion

                    #region Automatic save at end of meeting process
                    // Automatic save at end of meeting
                    this._autoSave = ChatControlSettings.Default.AutoSave;
                    #region LogPrint
                    this._loggingNet.Debug(
                        string.Format(
                        "LoadConfiguration (AutoSave:{0})",
                        this._autoSave));
                    #endregion

                    // Auto save folder
                    if (ChatControlSettings.Default.AutoSaveFolder !=
                        string.Empty)
                    {
                        // An empty AutoSaveFolder setting leaves _autoSaveFolder empty;
                        // SaveOnClose then relies on FolderAccessUtil.CanSave for that empty path
                        // to choose between a silent save and the folder prompt.
                        this._autoSaveFolder =
                            ChatControlSettings.Default.AutoSaveFolder;
                    }
                    else
                    {
                        this._autoSaveFolder = string.Empty;
                    }
                    #region LogPrint
                    this._loggingNet.Debug(
                        string.Format(
                        "LoadConfiguration (AutoSaveFolder:{0})",
                        this._autoSaveFolder));
                    #endregion
                    #endregion

                    #region Default Save Folder
                    if (ChatControlSettings.Default.DefaultSaveFolder != 
                        string.Empty)
                    {
                        this._defaultSaveFolder =
                            ChatControlSettings.Default.DefaultSaveFolder;
                    }
                    else
                    {
                        // With no saved default folder, the user's Personal (documents) folder
                        // becomes the start folder for the save file dialog.
                        this._defaultSaveFolder = Environment.GetFolderPath(
                            Environment.SpecialFolder.Personal);
                    }
                    #region LogPrint
                    this._loggingNet.Debug(
                        string.Format(
                        "LoadConfiguration (DefaultSaveFolder:{0})",
                        this._defaultSaveFolder));
                    #endregion
                    #endregion

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The name of the method that threw, when the exception carries one, is put before
                // the full exception text in the error log; every catch block in this control
                // follows the same pattern.
                string _errorPosition = "";
                System.Reflection.MethodBase _targetSite = ex.TargetSite;
                if (_targetSite != null)
                {
                    _errorPosition = _targetSite.Name;
                }

                #region LogPrint
                this._loggingNet.Error(
                    "LoadConfiguration "+
                    "(Configuration file information acquisition failure)" +
                    _errorPosition +
                    ex.ToString());
                #endregion
            }
            #region LogPrint
            this._loggingNet.Debug("O_LoadConfiguration");
            #endregion
        }

        #region IEdit Members

        #region Edit Method

        /// <summary>
        /// Operates Save processing.
        /// </summary>
        public void SaveImmediately()
        {
            #region LogPrint
            this._loggingNet.Debug("I_SaveImmediately");
            #endregion

            // Event notification
            this.OnBeginFileSave(new EventArgs());

            try
            {
                // Shows the save dialog in the last folder a file was saved to, or the configured
                // default; its loop keeps asking until a save succeeds or the user cancels, so
                // this call returns only after that.
                this.ShowSaveFileDialog(this._defaultSaveFolder);
            }
            catch (Exception ex)
            {
                string _errorPosition = "";
                System.Reflection.MethodBase _targetSite = ex.TargetSite;
                if (_targetSite != null)
                {
                    _errorPosition = _targetSite.Name;
                }

                #region LogPrint
                this._loggingNet.Error(
                    "SaveImmediately (Chat Save Error)" +
                    _errorPosition +
                    ex.ToString());
                #endregion
            }

            // EndFileSave is raised after the try block, so it follows BeginFileSave even when the
            // dialog work threw and the exception was only logged.
            this.OnEndFileSave(new EventArgs());

            #region LogPrint
            this._loggingNet.Debug("O_SaveImmediately");
            #endregion
        }

        /// <summary>
        /// Operate Save processing when a meeting is completed.
        /// </summary>
        public void SaveOnClose()
        {
            #region LogPrint
            this._loggingNet.Debug("I_SaveOnClose");
            #endregion

            // Invoke, unlike the BeginInvoke used by the chat output paths, blocks the calling
            // thread until the whole save, dialogs included, has finished on the UI thread; the
            // re-entered call does the work and this one just returns.
            if (this.InvokeRequired)
            {
                // If there is a difference the thread where a line occurs
                // the thread of the display element,
                // carry out the Invoke process.
                this.Invoke(new MethodInvoker(this.SaveOnClose));
                return;
            }

            #region LogPrint
            this._loggingNet.Debug(
                string.Format(
                "I_SaveOnClose (this._autoSave={0})",
                this._autoSave));
            #endregion

            string _fileName = string.Empty;

            try
            {
                // With nothing in the output box no file is written and no prompt appears.
                if (this.outputChatTxt.Text == string.Empty)
                {
                    #region LogPrint
                    this._loggingNet.Debug(
                        "O_SaveOnClose (The chat output doesn't exist.)");
                    #endregion
                    return;
                }

                // Settings information reading
                ChatControlSettings _settings = new ChatControlSettings();
                // AutoSave is read from a new settings instance here rather than from the
                // _autoSave field filled by LoadConfiguration, so it reflects the stored setting
                // at this moment.
                if (_settings.AutoSave == true)
                {
                    // Auto-save writes straight into _autoSaveFolder without any dialog, but only
                    // when FolderAccessUtil.CanSave accepts that folder; otherwise the user is
                    // asked whether to pick one.
                    bool _checkSaveFolder = FolderAccessUtil.CanSave(
                        this._autoSaveFolder);
                    if (_checkSaveFolder == true)
                    {
                        // Obtain the present time
                        string _dateTimeString =
                            DateTime.Now.ToString(
                            ChatControl.SAVECHATTEXT_DATETIMEFORMAT);

                        // The name follows SAVECHATTEXT_FILENAMEFORMAT with the time as
                        // yyyyMMdd_HHmm, so a save at 09:05 ends in _0905.txt inside the auto-save
                        // folder; a second save in the same minute gets the same name and SaveChat
                        // overwrites the file.
                        _fileName = Path.Combine(
                            this._autoSaveFolder,
                            string.Format(
                                ChatControl.SAVECHATTEXT_FILENAMEFORMAT,
                                _dateTimeString));
                        #region LogPrint
                        this._loggingNet.Debug(
                            string.Format(
                            "SaveOnClose (fileName={0})",
                            _fileName));
                        #endregion

                        // Preservation
                        this.SaveChat(_fileName);
                    }
                    else
                    {
                        // On OK the folder browser opens at the Personal folder, not at
                        // _autoSaveFolder; a folder that then saves successfully is stored as the
                        // new AutoSaveFolder setting. Cancel leaves the chat unsaved.
                        DialogResult _dialogResult =
                            MessageBox.Show(
                                this,
                                MessageUtil.GetMessageString(
                                "2_4_4_0 Chat_MessageBox_AutoSave"),
                                MessageUtil.GetMessageString(
                                "2_4_4_0 Chat_MessageBox_Title"),
                                MessageBoxButtons.OKCancel);
                        
                        // When an OK button is pressed
                        if (_dialogResult == DialogResult.OK)
                        {
                            // Folder Browser dialog box is displayed
                            this.SaveFolderDialog(
                                Environment.GetFolderPath(
                                Environment.SpecialFolder.Personal));
                        }
                    }
                }
                else
                {
                    // Confirm whether  dialog box is displayed
                    DialogResult _dialogResult =
                        MessageBox.Show(
                            this,
                            MessageUtil.GetMessageString(
                            "2_4_4_0 Chat_MessageBox_Save"),
                            MessageUtil.GetMessageString(
                            "2_4_4_0 Chat_MessageBox_Title"),
                            MessageBoxButtons.OKCancel);
                    
                    // When an OK button is pressed
                    if (_dialogResult == DialogResult.OK)
                    {
                        // SaveFile dialog box is displayed
                        this.ShowSaveFileDialog(
                            this._defaultSaveFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                string _errorPosition = "";
                System.Reflection.MethodBase _targetSite = ex.TargetSite;
                if (_targetSite != null)
                {
                    _errorPosition = _targetSite.Name;
                }
                #region LogPrint
                this._loggingNet.Error(
                    "SaveOnClose (Auto Save Error)" +
                    _errorPosition +
                    ex.ToString());
                #endregion
            }

            #region LogPrint
            this._loggingNet.Debug("O_SaveOnClose");
            #endregion
        }

        /// <summary>
        /// Send Chat text.
        /// </summary>
        public void SendChatText()
        {
            #region LogPrint
            this._loggingNet.Debug("I_SendChatText");
            #endregion
            try
            {
                // An empty box sends nothing and shows no message; text made only of spaces or
                // line breaks is not empty and is sent.
                if (this.inputChatTxt.Text == string.Empty)
                {
                    #region LogPrint
                    this._loggingNet.Debug("SendChatText (no send chat string.)");
                    #endregion
                    // When there is no character string which corresponds
                    return;
                }
                // Both leading arguments are null here, while whisperChatForm_WhisperChat passes
                // the whisper address as the first one; the text goes exactly as typed, line
                // breaks included.
                bool isSend = this.chatClient.SendChat(
                    null,
                    null,
                    this.inputChatTxt.Text);
                // The input is cleared only on success; when SendChat reports failure the error
                // message is shown and the text stays in the box so it can be sent again.
                if (isSend == true)
                {
                    this.inputChatTxt.Clear();
                }
                else
                {
                    MessageBox.Show(this, 
                        MessageUtil.GetMessageString("2_4_4_0 Chat_MessageBox_SendError"),
                        MessageUtil.GetMessageString("2_4_4_0 Chat_MessageBox_Title"),
                        MessageBoxButtons.OK);
                }
            }
            catch(Exception ex)
            {
                string _errorPosition = "";
                System.Reflection.MethodBase _targetSite = ex.TargetSite;
                if (_targetSite != null)
                {
                    _errorPosition = _targetSite.Name;
                }
                #region LogPrint
                this._loggingNet.Error(
                    "SendChatText (send chat Error)" +
                    _errorPosition +
                    ex.ToString());
                #endregion
            }
            #region LogPrint
            this._loggingNet.Debug("O_SendChatText");
            #endregion
        }

        /// <summary>
        /// Operate display switch processing of Whisper dialog.
        /// </summary>
        /// <param name="isChange">Whether to display a dialog</param>
        public void WhisperDiaplayChange(bool isChange)
        {
            #region LogPrint
            this._loggingNet.Debug(string.Format(
                "I_WhisperDiaplayChange (isChange={0})",
                isChange));
            #endregion
            try
            {
                // true shows the whisper form and false hides it; the form is never closed here,
                // so its list and state survive being hidden.
                if (true == isChange)
                {
                    #region LogPrint
                    this._loggingNet.Debug(
                        "WhisperDiaplayChange (Whisper dialog display)");
                    #endregion
                    // Display the Whisper dialog box
                    this.whisperChatForm.Show(this);
                }
                else
                {
                    #region LogPrint
                    this._loggingNet.Debug(
                        "WhisperDiaplayChange (Whisper dialog non-display)");
                    #endregion
                    // Do not display the Whisper dialog box
                    this.whisperChatForm.Hide();
                }
                // Raised with the requested state even if the form was already in that state; when
                // Show or Hide really changes visibility, whisperChatForm_VisibleChanged raises
                // the event too, so listeners can see the same state twice.
                this.OnWhisperDisplayChanged(
                    new DisplayChangedEventArgs(isChange));
            }
            catch (Exception ex)
            {
                string _errorPosition = "";
                System.Reflection.MethodBase _targetSite = ex.TargetSite;
                if (_targetSite != null)
                {
                    _errorPosition = _targetSite.Name;
                }
                #region LogPrint
                this._loggingNet.Error(
                    "WhisperDiaplayChange "+
                    "(Whisper dialog display switch failure)" +
                    _errorPosition +
                    ex.ToString());
                #endregion
            }
            #region LogPrint
            this._loggingNet.Debug("O_WhisperDiaplayChange");
            #endregion
        }

        /// <summary>
        /// Operate updating processing of user list.
        /// </summary>
        public void UpdateUserList()
        {
            #region LogPrint
            // Delegates to the whisper form, whose list is also the one OutputChat uses to resolve
            // sender names.
            this._loggingNet.Debug("I_UpdateUserList");
            #endregion
            // User list is updated.
            this.whisperChatForm.UpdateUserList();
            #region LogPrint
            this._loggingNet.Debug("O_UpdateUserList");
            #endregion
        }

        /// <summary>
        /// Terminate resident dialogs.
        /// </summary>
        public void CloseDialogs()
        {
            #region LogPrint
            // Only logs; the whisper form is not closed here and is disposed together with the
            // control in ChatControl_Disposed.
            this._loggingNet.Debug("I_CloseDialogs");
            #endregion

            // nothing to do

            #region LogPrint
            this._loggingNet.Debug("O_CloseDialogs");
            #endregion
        }
        #endregion Edit Method

        #endregion IEdit Members

        /// <summary>
        /// Chat catch up processing
        /// </summary>
        private void ChatCatchUp()
        {
            // Reached from the Load handler on the UI thread or from chatClient_Boot; from another
            // thread BeginInvoke queues the call without waiting, so the Boot handler returns
            // while the catch-up is still pending.
            if (this.InvokeRequired)
            {
                // Invokes from a different thread
                this.BeginInvoke(
                    new MethodInvoker(this.ChatCatchUp));
                return;
            }

            #region LogPrint
            this._loggingNet.Debug("I_ChatCatchUp");
            #endregion

            // completedCatchup is already true before this request, so whatever the client
            // delivers through OutputChat in response passes the check in chatClient_OutputChat
            // and is displayed.
            this.chatClient.ChatCatchUp();

            #region LogPrint
            this._loggingNet.Debug("O_ChatCatchUp");
            #endregion
        }

        /// <summary>
        /// Operate output processing of chat character string.
        /// </summary>
        /// <param name="outputData">Chat character string data of 
        /// transmission origin</param>
        private void OutputChat(ChatInfo[] outputData)
        {
            // Batches from the client's event are posted to the UI thread with BeginInvoke,
            // passing the array as the single argument, because the rich text box may only be
            // changed on the thread that created it.
            if (this.InvokeRequired)
            {
                // Invokes from a different thread
                this.BeginInvoke(
                    new ControlOutputChatHandler(this.OutputChat),
                    new object[] { outputData });
                return;
            }

            #region LogPrint
            this._loggingNet.Debug("I_OutputChat");
            #endregion

            try
            {
                // Start position of the output chat
                int _currentPosition = 0;

                #region LogPrint
                this._loggingNet.Debug(string.Format(
                    "OutputChat (outputData length={0} " +
                    "changingline={1})",
                    outputData.Length,
                    this._changingline));
                #endregion
                // Each entry is appended at the end of the box in three parts, a one-character
                // space, the sender header and the message lines, and then formatting is applied
                // back over what was just added; an exception ends the loop and the remaining
                // entries are not shown.
                for (int i = 0;
                    i < outputData.Length;
                    i++)
                {
                    // Acquire the user name (whose user name is displayed
                    // sounds that is based on a user list like the main part
                    // of chat? )
                    UserInfo _userInfo = this.WhisperUserList.Search(
                        outputData[i].UserID);
                    // A message from an unknown sender is skipped, and the later ones in
                    // outputData are still shown. The finally block still clears the array.
                    if (_userInfo == null)
                    {
                        continue;
                    }

                    #region LogPrint
                    this._loggingNet.Debug(string.Format(
                        "OutputChat "+
                        "(userID={0},IsCast={1},ChatString={2})",
                        outputData[i].UserID,
                        outputData[i].IsCast,
                        outputData[i].ChatString.Replace("%","%%")));
                    #endregion

                    #region Character string display

                    #region Space display
                    // Display a space.
                    _currentPosition = this.outputChatTxt.Text.Length;
                    // Appending always happens at the current end of the text, whatever the user
                    // last selected; _currentPosition marks where this entry begins for the later
                    // formatting steps.
                    this.outputChatTxt.SelectionStart = _currentPosition;
                    // One color is chosen per entry and used for the space, the header and every
                    // message line.
                    Color _fontColor = this.GetChatFontColor(
                        outputData[i].IsCast,
                        outputData[i].UserID);
                    // Setting the selection font and color before assigning SelectedText makes the
                    // inserted text take them; each later part repeats this pair before its own
                    // insert.
                    this.outputChatTxt.SelectionFont = this.fontSpace;
                    this.outputChatTxt.SelectionColor = _fontColor;
                    this.outputChatTxt.SelectedText = " ";
                    // The width of the inserted space, measured in the space font, becomes the
                    // indent given to the entry's lines further down.
                    int _spaceWidth = this.GetStringWidth(
                        this.outputChatTxt.Text.Substring(
                        _currentPosition,
                        1),
                        this.fontSpace);
                    #endregion
                    #region Name display
                    // Display the name
                    this.outputChatTxt.SelectionFont = this.fontHeader;
                    this.outputChatTxt.SelectionColor = _fontColor;
                    // The header is the sender's name, or the ID when the name is empty, followed
                    // by a line break or a space according to ChangingLine.
                    this.outputChatTxt.SelectedText =
                        this.CreateHeaderString(_userInfo);
                    #endregion
                    #region Text display
                    // Display the text
                    string[] _chatString =
                        outputData[i].ChatString.Split('\n');
                    // Splitting on '\n' and writing each piece back with '\n' makes every message
                    // end with a line break even when it had none; a message ending in '\n' gives
                    // an empty last piece and so an empty last line.
                    foreach (string _fragmentationMessage in _chatString)
                    {
                        this.outputChatTxt.SelectionFont = this.fontMessage;
                        this.outputChatTxt.SelectionColor = _fontColor;
                        this.outputChatTxt.SelectedText =
                            _fragmentationMessage + "\n";
                    }
                    #endregion
                    #region Set the background color of a chat text
                    // Settings a background color of a chat text
                    // Load a background color
                    this.outputChatTxt.SelectionStart = _currentPosition;
                    // Only the leading space, one character at _currentPosition, gets a background
                    // color, marking the start of each entry: one fixed color for the user's own
                    // messages and another for everyone else's.
                    this.outputChatTxt.SelectionLength = 1;
                    // Compared with the client's own user ID, so one's own whispers get the
                    // own-message background even though their text uses the whisper color.
                    if (this.chatClient.MyUserID == outputData[i].UserID)
                    {
                        // Background color of the own chat
                        this.outputChatTxt.SelectionBackColor =
                            Color.FromArgb(229, 229, 229);
                    }
                    else
                    {
                        // Background color of other people's chat
                        this.outputChatTxt.SelectionBackColor =
                            Color.FromArgb(193, 222, 255);
                    }
                    #endregion
                    #region Setting of hyperlink
                    // Decision of the hyperlink
                    MatchCollection mc = this.regex.Matches(
                        this.outputChatTxt.Text,
                        _currentPosition);

                    // The search starts at _currentPosition, so only the entry just added is
                    // scanned; each match is 'callto:' followed by one or more of the listed
                    // characters, so it stops at a space or line break.
                    foreach (Match m in mc)
                    {
                        // Hyperlink setup
                        this.outputChatTxt.Select(m.Index, m.Length);
                        // Each match is marked as a link through the ChatRichTextBox selection;
                        // clicks on links reach outputChatTxt_LinkClicked, which opens only text
                        // matching the same pattern in full.
                        this.outputChatTxt.SetSelectionLink(true);
                    }
                    #endregion
                    #region Indent configuration
                    // Search for the "\n" location
                    int _lastEnter = this.outputChatTxt.Text.IndexOf("\n",
                      _currentPosition) + 1;
                    // Search for the "\n" location to the end
                    this.outputChatTxt.Select(
                        _currentPosition,
                        _lastEnter - _currentPosition);
                    // Setting indent
                    this.outputChatTxt.SelectionHangingIndent = _spaceWidth;

                    // Indent to the end of a character string
                    if (this.outputChatTxt.Text.Length != _lastEnter)
                    {
                        // _lastEnter is one past the entry's first '\n', and the range up to it
                        // got the hanging indent above. With ChangingLine on, an empty box, sender
                        // u1 and message 'hi\nyo', the text becomes ' u1\nhi\nyo\n', _lastEnter is
                        // 4, and 'hi\nyo\n' (length 10 - 4 = 6) gets a left indent of the space
                        // width. With ChangingLine off, ' u1 hi\n' is the first paragraph and only
                        // 'yo\n' is indented; a one-line message leaves nothing after _lastEnter
                        // and this step is skipped.
                        this.outputChatTxt.Select(
                            _lastEnter,
                            this.outputChatTxt.Text.Length - _lastEnter);
                        // indent configuration
                        this.outputChatTxt.SelectionIndent = _spaceWidth;
                    }
                    
                    // The last selection made above always ends at the end of the text;
                    // ScrollToCaret then scrolls the box there so the newest entry comes into
                    // view.
                    this.outputChatTxt.ScrollToCaret();
                    #endregion
                    #endregion
                }
            }
            catch (Exception ex)
            {
                #region LogPrint
                string _errorPosition = "";
                System.Reflection.MethodBase _targetSite = ex.TargetSite;
                if (_targetSite != null)
                {
                    _errorPosition = _targetSite.Name;
                }
                this._loggingNet.Error(
                    "OutputChat (Chat string output failure)" +
                    _errorPosition +
                    ex.ToString());
                #endregion
            }
            finally
            {
                // Runs after success and after an exception that stopped the loop part-way;
                // entries not yet displayed are discarded along with the rest.
                for (int i = 0; i < outputData.Length; i++)
                {
                    outputData[i] = null;
                }
            }
            #region LogPrint
            this._loggingNet.Debug("O_OutputChat");
            #endregion
        }

        /// <summary>
        /// Gets a color of character string.
        /// </summary>
        /// <param name="isCast">Whether the chat is sent to everyone</param>
        /// <param name="userID">User ID of the speaker</param>
        /// <returns>Color of character string</returns>
        private Color GetChatFontColor(bool isCast, string userID)
        {
            Color _fontColor;
            // A whisper takes the whisper color before ownership is checked, so one's own whisper
            // is not shown in the own-message color.
            if (isCast == false)
            {
                // Output the color of the whisper
                _fontColor = this._whisperFontColor;
            }
            else if (this.chatClient.MyUserID == userID)
            {
                // The Conference chat, my own chat
                // Output my own color of the chat sentences
                _fontColor = this._myFontColor;
            }
            else
            {
                // The Conference chat, chat of a member
                // Output the color of other people's chat sentences
                _fontColor = this._otherFontColor;
            }
            return _fontColor;
        }

        /// <summary>
        /// By measuring the width of the character, the width of the
        /// character group is acquired
        /// </summary>
        /// <param name="s">Character list</param>
        /// <param name="font">The Font object of the character</param>
        /// <returns>Width of the character list</returns>
        private int GetStringWidth(string s, Font font)
        {
            // A Graphics for the output box is created on each call and disposed before returning;
            // the unbounded size and NoPadding make the result the plain width of the text in
            // pixels, with no wrapping or side padding.
            Graphics g = this.outputChatTxt.CreateGraphics();
            Size area = new Size(int.MaxValue, int.MaxValue);
            TextFormatFlags format =
                TextFormatFlags.NoPadding;
            Size z = TextRenderer.MeasureText(g, s, font, area, format);
            g.Dispose();
            return z.Width;
        }

        /// <summary>
        /// Create an information string of the ID, setup heading.
        /// </summary>
        /// <param name="userInfo">User information for display</param>
        /// <returns>The ID information character string of a speaker</returns>
        private string CreateHeaderString(UserInfo userInfo)
        {
            #region Display of the ID, name
            string _headerText = string.Empty;
            // The display name wins; an empty name falls back to the user ID.
            if( userInfo.Name != string.Empty)
            {
                _headerText = userInfo.Name;
            }
            else
            {
                _headerText = userInfo.Id;
            }
            // ChangingLine true puts the message on the line below the name; false continues on
            // the same line after a space, which changes where OutputChat finds the first line
            // break when indenting.
            if (this._changingline == true)
            {
                // Line feed
                _headerText += "\n";
            }
            else
            {
                // No carriage return
                _headerText += " ";
            }
            #endregion
            return _headerText;
        }

        /// <summary>
        /// Save a chat information file.
        /// </summary>
        /// <param name="fileName">Saving file path</param>
        /// <returns>The save state</returns>
        private bool SaveChat(string fileName)
        {
            #region LogPrint
            this._loggingNet.Debug(string.Format(
                "I_SaveChat (fileName={0})",
                fileName));
            #endregion
            // The folder part of the path is checked first; a refused folder shows a message and
            // returns false without touching the file, which makes the dialog loops ask again.
            try
            {
                // Is saving to under my account possible still
                if(FolderAccessUtil.CanSave(
                    Path.GetDirectoryName(fileName)) == false)
                {
                    MessageBox.Show(this,
                        MessageUtil.GetMessageString(
                        "2_4_4_0 Chat_MessageBox_NotCanSave"),
                        MessageUtil.GetMessageString(
                        "2_4_4_0 Chat_MessageBox_Title"),
                        MessageBoxButtons.OK);
                    return false;
                }
                #region LogPrint
                this._loggingNet.Debug("SaveChat (file save)");
                #endregion
                // Generate StreamWriter
                using (StreamWriter _fileStream = new StreamWriter(
                    new FileStream(fileName, FileMode.Create),
                    Encoding.UTF8))
                {
                    // Save the line one by one
                    foreach (string _line in this.outputChatTxt.Lines)
                    {
                        // The file is created or overwritten and written as UTF-8; only the text
                        // from the box's Lines is written, without fonts, colors or link marks,
                        // each line ended by the writer's newline.
                        _fileStream.WriteLine(_line);
                    }
                }
                #region LogPrint
                this._loggingNet.Debug(
                    string.Format("SaveChat (OnFileSaved={0})",
                    fileName));
                #endregion                
                // FileSaved is raised only after the using block has closed the file, and still
                // inside the try, so an exception from a handler is reported as a save failure and
                // SaveChat returns false.
                this.OnFileSaved(new FileSavedEventArgs(fileName));
            }
            catch(Exception e)
            {
                // Any failure in opening or writing the file shows the save error message, is
                // logged and returns false, leaving the dialog loops free to ask again.
                MessageBox.Show(this,
                        MessageUtil.GetMessageString(
                        "2_4_4_0 Chat_MessageBox_SaveError"),
                        MessageUtil.GetMessageString(
                        "2_4_4_0 Chat_MessageBox_Title"),
                        MessageBoxButtons.OK);
                #region LogPrint
                string _errorPosition = "";
                System.Reflection.MethodBase _targetSite = e.TargetSite;
                if (_targetSite != null)
                {
                    _errorPosition = _targetSite.Name;
                }

                this._loggingNet.Error(
                    "SaveChat (File save failure)" +
                    _errorPosition +
                    e.ToString());
                #endregion
                return false;
            }
            #region LogPrint
            this._loggingNet.Debug("O_SaveChat");
            #endregion
            return true;
        }

        /// <summary>
        /// Display a Folder dialog box
        /// </summary>
        /// <param name="initialDirectory">Folder choice initial value</param>
        private void SaveFolderDialog(string initialDirectory)
        {
            #region LogPrint
            this._loggingNet.Debug("I_SaveFolderDialog");
            #endregion
            string _fileName = string.Empty;

            // The browser starts at the given folder; SaveOnClose passes the Personal folder.
            this.folderBrowserDialog.SelectedPath = initialDirectory;

            DialogResult _dialogResult;
            bool _isSaved = false;
            // Loops until SaveChat succeeds or the user cancels, so a refused or failed save shows
            // the folder browser again.
            while (_isSaved == false)
            {

                // Folder Browser dialog box is displayed
                _dialogResult = this.folderBrowserDialog.ShowDialog();
                // Any result other than OK ends the loop without saving, through the same flag
                // that marks success.
                if (_dialogResult == DialogResult.OK)
                {
                    // Builds the same Chat_yyyyMMdd_HHmm.txt shape as the other save paths by
                    // hand, each part padded to two digits, so month 3 and minute 5 become 03 and
                    // 05.
                    _fileName = string.Format(
                        @"{0}\Chat_{1}{2:d2}{3:d2}_{4:d2}{5:d2}.txt",
                        this.folderBrowserDialog.SelectedPath,
                        DateTime.Now.Year,
                        DateTime.Now.Month,
                        DateTime.Now.Day,
                        DateTime.Now.Hour,
                        DateTime.Now.Minute);

                    // Preservation
                    _isSaved = this.SaveChat(_fileName);
                    if (_isSaved == true)
                    {
                        #region LogPrint
                        this._loggingNet.Debug(string.Format(
                            "SaveFolderDialog (AutoSaveFolder:{0})",
                            this.folderBrowserDialog.SelectedPath));
                        #endregion
                        // Recording of folder information
                        ChatControlSettings.Default.AutoSaveFolder =
                            this.folderBrowserDialog.SelectedPath;
                        // Storing the folder in the persisted settings makes it the AutoSaveFolder
                        // that the next LoadConfiguration reads, so later meeting ends can
                        // auto-save there without asking.
                        ChatControlSettings.Default.Save();
                    }
                }
                else
                {
                    // Redundant saving prevention flag open
                    _isSaved = true;
                }
            }
            #region LogPrint
            this._loggingNet.Debug("O_SaveFolderDialog");
            #endregion
        }

        /// <summary>
        /// It displays the dialog relevant to the name of file save.
        /// </summary>
        /// <param name="initialDirectory">Initial folder</param>
        private void ShowSaveFileDialog(string initialDirectory)
        {
            #region LogPrint
            this._loggingNet.Debug("I_ShowSaveFileDialog");
            #endregion

            // The suggested name is Chat_ plus the current time as yyyyMMdd_HHmm plus .txt, so a
            // save at 14:30 suggests a name ending in _1430.txt.
            string _dateTimeString =
                DateTime.Now.ToString(
                ChatControl.SAVECHATTEXT_DATETIMEFORMAT);
            
            string _fileName = string.Format(
                ChatControl.SAVECHATTEXT_FILENAMEFORMAT,
                _dateTimeString);

            // The user may still pick All files and any extension; SaveChat writes to whatever
            // path the dialog returns.
            this.saveFileDialog.InitialDirectory = initialDirectory;
            this.saveFileDialog.FileName = _fileName;
            this.saveFileDialog.Filter =
                "Text File (*.txt)|*.txt|All File (*.*)|*.*";

            // We shows the SaveFile dialog by returning simple results.
            DialogResult dialogResult;
            // Prevention flag open of redundant saving
            bool savedFlag = false;

            // Repeats the dialog after a failed save, with the dialog's FileName still holding the
            // last choice, until a save succeeds or the dialog is cancelled.
            while (savedFlag == false)
            {
                dialogResult = this.saveFileDialog.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    #region LogPrint
                    this._loggingNet.Debug(
                        string.Format(
                        "ShowSaveFileDialog (fileName:{0})",
                        this.saveFileDialog.FileName));
                    #endregion
                    // Preservation
                    savedFlag = this.SaveChat(this.saveFileDialog.FileName);
                    if (savedFlag == true)
                    {
                        // Acquire a folder path
                        FileInfo fileInfo =
                            new FileInfo(this.saveFileDialog.FileName);
                        // Recording of a folder
                        ChatControlSettings.Default.DefaultSaveFolder =
                            fileInfo.Directory.FullName;
                        ChatControlSettings.Default.Save();
                        // The chosen file's folder is stored both in the settings and in
                        // _defaultSaveFolder, so the next SaveImmediately or end-of-meeting prompt
                        // opens there without reloading the configuration.
                        _defaultSaveFolder = fileInfo.Directory.FullName;
                    }
                }
                else
                {
                    // Prevention flag open of redundant saving
                    savedFlag = true;
                }
            }
            #region LogPrint
            this._loggingNet.Debug("O_ShowSaveFileDialog");
            #endregion
        }

        #region Chat Client Event Handlers

        /// <summary>
        /// After chat start processing is completed, it is generated.
        /// </summary>
        /// <param name="sender">Object of the event transmission origin</param>
        /// <param name="e">Event data</param>
        private void chatClient_Boot(object sender, EventArgs e)
        {
            #region LogPrint
            this._loggingNet.Debug("I_chatClient_Boot");
            #endregion
            // Boot can arrive before the control's window exists; Created is false then, and the
            // catch-up is left to ChatControl_Load, which checks only the flag.
            lock (this)
            {
                if (this.Created && !this.completedCatchup)
                {
                    this.completedCatchup = true;
                    this.ChatCatchUp();
                }
            }
            // Passes the client's own user ID to the whisper form on every Boot, after the
            // catch-up decision and outside the lock.
            this.whisperChatForm.UserID = this.chatClient.MyUserID;
            #region LogPrint
            this._loggingNet.Debug("O_chatClient_Boot");
            #endregion
        }

        /// <summary>
        /// It is generated when the chat of an error was generated.
        /// </summary>
        /// <param name="sender">Object of the event transmission origin</param>
        /// <param name="e">Event data</param>
        private void chatClient_Error(object sender,
            CALTETIX.Rtc.RtcApSdk.ClientErrorEventArgs e)
        {
            // Only the error code is logged; nothing is shown to the user and the control's state
            // is unchanged.
            this._loggingNet.Error("chatClient_Error"
                + string.Format("errorCode = {0}", e.ErrorCode));
        }

        /// <summary>
        /// It is generated when the rHis exists in the chat.
        /// </summary>
        /// <param name="sender">Object of the event transmission origin</param>
        /// <param name="e">Chat event data</param>
        private void chatClient_OutputChat(object sender,
            OutputChatEventArgs e)
        {
            #region LogPrint
            this._loggingNet.Debug("I_chatClient_OutputChat");
            #endregion
            // Batches arriving before the window exists or before catch-up has started are dropped
            // here, not queued; after that every batch goes to OutputChat, which moves onto the UI
            // thread.
            if (this.Created && this.completedCatchup)
            {
                this.OutputChat(e.ChatData);
            }
            #region LogPrint
            this._loggingNet.Debug("O_chatClient_OutputChat");
            #endregion
        }
        #endregion Event handling Methods

        /// <summary>
        /// A load event of this control.
        /// </summary>
        /// <param name="sender">Object of the event transmission origin</param>
        /// <param name="e">Event data</param>
        private void ChatControl_Load(object sender, EventArgs e)
        {
            // Set the message resources
            this.headerTitleLabel.Text =
                MessageUtil.GetMessageString("2_4_1_0 Chat_Title");
            // Tooltips are registered on each image button's ToolTipControl rather than on the
            // button, with every caption taken from the message resources.
            this.toolTip.SetToolTip(
                this.sendButton.ToolTipControl,
                MessageUtil.GetMessageString("2_4_1_0 Chat_ToolTip_Send"));
            this.toolTip.SetToolTip(
                this.saveButton.ToolTipControl,
                MessageUtil.GetMessageString("2_4_1_0 Chat_ToolTip_Save"));
            this.toolTip.SetToolTip(
                this.whisperButton.ToolTipControl,
                MessageUtil.GetMessageString("2_4_1_0 Chat_ToolTip_WhisperChat"));
            this.menuCopy.Text =
                MessageUtil.GetMessageString("2_4_1_0 Chat_RightClick_Copy");
            this.headerTitleLabel.Font =
                MessageUtil.GetMessageFont("$font_Chat_HeaderTitleFont");
            // The input font comes from SendTextboxFont, separate from the ChatFont that
            // LoadConfiguration applies to output; a later LoadConfiguration does not change it.
            this.inputChatTxt.Font = ChatControlSettings.Default.SendTextboxFont;
            
            // Catch up process
            lock (this)
            {
                // Shares the completedCatchup check with chatClient_Boot under the same lock, so
                // whichever arrives first starts the single catch-up; here the call is on the UI
                // thread and goes straight to the client.
                if (!this.completedCatchup)
                {
                    this.completedCatchup = true;
                    this.ChatCatchUp();
                }
            }
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            #region LogPrint
            this._loggingNet.Debug("I_sendButton_Click");
            #endregion
            // The send button and plain Enter in the input box both end in SendChatText; focus
            // returns to the input box so typing can continue.
            this.SendChatText();
            this.inputChatTxt.Focus();
            #region LogPrint
            this._loggingNet.Debug("O_sendButton_Click");
            #endregion
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            #region LogPrint
            this._loggingNet.Debug("I_saveButton_Click");
            #endregion
            // SaveImmediately raises BeginFileSave and EndFileSave around the save dialog.
            this.SaveImmediately();
            #region LogPrint
            this._loggingNet.Debug("O_saveButton_Click");
            #endregion
        }

        private void whisperButton_Click(object sender, EventArgs e)
        {
            #region LogPrint
            this._loggingNet.Debug("I_whisperButton_Click");
            #endregion
            // Current display state mem [remembering]
            if (this.whisperChatForm.Visible != true)
            {
                // display of ON-OFF state
                this.WhisperDiaplayChange(true);
            }
            else
            {
                // When the whisper form is already visible it is only brought to the front; no
                // display-changed event is raised in that case.
                whisperChatForm.Activate();
            }
            #region LogPrint
            this._loggingNet.Debug("O_whisperButton_Click");
            #endregion
        }

        private void whisperChatForm_WhisperChat(object sender, WhisperChatEventArgs e)
        {
            #region LogPrint
            this._loggingNet.Debug("I_whisperChatForm_WhisperChat");
            #endregion
            // The whisper form supplies the recipient address and the text; the send result is
            // passed straight back so the form can react to success or failure.
            bool isSend = this.chatClient.SendChat(
                e.Address,
                null,
                e.SendText);
            whisperChatForm.WhisperChatResult(isSend);
            #region LogPrint
            this._loggingNet.Debug("O_whisperChatForm_WhisperChat");
            #endregion
        }

        /// <summary>
        /// Acquire a display state
        /// </summary>
        /// <param name="sender">Object of the event transmission origin</param>
        /// <param name="e">Event data</param>
        private void whisperChatForm_VisibleChanged(
            object sender,
            EventArgs e)
        {
            #region LogPrint
            // Forwards every visibility change of the whisper form, including ones not made
            // through WhisperDiaplayChange, so listeners follow the form's real state.
            this._loggingNet.Debug("I_whisperChatForm_VisibleChanged");
            #endregion
            // display state configuration
            this.OnWhisperDisplayChanged(
                new DisplayChangedEventArgs (whisperChatForm.Visible));
            #region LogPrint
            this._loggingNet.Debug("O_whisperChatForm_VisibleChanged");
            #endregion
        }

        private void outputChatTxt_LinkClicked(
            object sender,
            LinkClickedEventArgs e)
        {
            #region LogPrint
            this._loggingNet.Debug(
                string.Format("I_outputChatTxt_LinkClicked (Link={0})",
                    e.LinkText));
            #endregion
            try
            {
                // Open the call link with the associated application
                Match _linkMatch = this.regex.Match(e.LinkText ?? string.Empty);
                // The clicked text is started only when the callto pattern matches all of it from
                // the first character; a partial match or any other text is ignored. A null link
                // text becomes an empty string, which cannot match, so LinkText.Length is never
                // read on null.
                if (_linkMatch.Success
                    && _linkMatch.Index == 0
                    && _linkMatch.Length == e.LinkText.Length)
                {
                    // Process.Start hands the link to the shell, which opens whatever application
                    // is registered for it; a failure there is caught and logged below.
                    Process.Start(e.LinkText);
                }
            }
            catch(Exception ex)
            {
                #region LogPrint
                string _errorPosition = "";
                System.Reflection.MethodBase _targetSite = ex.TargetSite;
                if (_targetSite != null)
                {
                    _errorPosition = _targetSite.Name;
                }

                this._loggingNet.Error(
                    "outputChatTxt_LinkClicked (Execution "+
                    "failure of link)" +
                    _errorPosition +
                    ex.ToString());
                #endregion
            }
            #region LogPrint
            this._loggingNet.Debug("O_outputChatTxt_LinkClicked");
            #endregion
        }

        /// <summary>
        /// Operate response processing of Enter key by keyboard input of
        /// chat-character inputted title.
        /// </summary>
        /// <param name="sender">Object of the event transmission origin</param>
        /// <param name="e">Event data of keyboard input</param>
        private void inputChatTxt_PreviewKeyDown(
            object sender,
            PreviewKeyDownEventArgs e)
        {
            // When "control" is pressed during Enter key input
            // It does not transmit it.
            // At that time, the "return" sound is canceled by a source code of inputChatTxt
            this.isCtrlEnter = false;
            
            // Plain Enter sends, then sets isCtrlEnter so the KeyPress that follows is swallowed
            // and no line break lands in the box a successful send has just cleared. Ctrl+Enter
            // leaves the flag false, so the multiline box inserts a line break instead.
            if ((e.KeyCode == Keys.Return) && (!e.Control))
            {
                // Carry out transmission processing of a chat.
                this.sendButton_Click(sender, new EventArgs());

                // Suppress the following key press.
                this.isCtrlEnter = true;

            }

            // The cursor is moved when shift+tab is pushed.
            if ((e.KeyCode == Keys.Tab) && (!e.Control) && (e.Shift))
            {
                // Name of focus item, direction of move of focus, display scope of master control of focus,
                SelectNextControl(
                    (System.Windows.Forms.Control)sender,
                     false,
                     true,
                     true,
                     true );
                // Marking Shift+Tab as an input key stops the standard Tab navigation from moving
                // focus a second time, and the flag swallows its KeyPress.
                e.IsInputKey = true;
                // Suppress the following key press.
                this.isCtrlEnter = true;
            }
        }
        
        /// <summary>
        /// Operate response processing of Enter key by keyboard input
        /// of chat-characterinputted title.
        /// </summary>
        /// <param name="sender">Object of the event transmission origin</param>
        /// <param name="e">Event data</param>
        private void inputChatTxt_KeyPress(
            object sender,
            KeyPressEventArgs e)
        {
            // When "control" is pressed during Enter key input
            // It does not transmit it.
            // At that time, the "return" sound is canceled by a source code of inputChatTxt
            if ( this.isCtrlEnter == true )
            {
                // Set by inputChatTxt_PreviewKeyDown for plain Enter and Shift+Tab; marking the
                // key press handled keeps its character out of the text box.
                e.Handled = true;
            }
        }

        private void ContextMenu_Popup(object sender, EventArgs e)
        {
            // The Copy item's state is recomputed each time the menu opens, from the focus and
            // selection at that moment.
            if (this.EnableCopy)
            {
                this.menuCopy.Enabled = true;
            }
            else
            {
                this.menuCopy.Enabled = false;
            }
        }

        private void menuCopy_Click(
            object sender,
            EventArgs e)
        {
            // Uses the same focus-based Copy as the public edit method, so it copies from
            // whichever text box has focus.
            this.Copy();
        }

        #endregion Method

        /// <summary>
        /// Tab keys and shift+tab keys are validated during buttons
        /// are focused.
        /// </summary>
        private void whisperButton_PreviewKeyDown(object sender,
            System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // Tab moves the focus forward, shift+tab moves it backward.
            if ((e.KeyCode == Keys.Tab) && (!e.Control))
            {
                // Tab moves focus forward and Shift+Tab backward among tab-stop controls, nested
                // ones included, wrapping at the ends; the save button shares this handler.
                bool forward = true;
                if (e.Shift)
                {
                    forward = false;
                }
                this.SelectNextControl(
                    (System.Windows.Forms.Control)sender,
                    forward,
                    true,
                    true,
                    true);
                // Marked as an input key so the standard Tab handling does not move focus a second
                // time.
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Shift keys and tab keys are validated during the output
        /// text is focused.
        /// </summary>
        private void outputChatTxt_PreviewKeyDown(object sender,
            System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // The focus is moved backward when shift+tab is pushed.
            if ((e.KeyCode == Keys.Tab) && (!e.Control) && (e.Shift))
            {
                // Only Shift+Tab is handled in the read-only output box; the box is not a tab
                // stop, so plain Tab is left to default handling.
                this.SelectNextControl(
                    (System.Windows.Forms.Control)sender,
                    false,
                    true,
                    true,
                    true);
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Operate Copy processing of Right-click menu.
        /// </summary>
        public void Copy()
        {
            // Copies only from a focused box with a non-empty selection; the output box is
            // read-only, so copy is the only edit it takes part in.
            if (this.outputChatTxt.Focused)
            {
                if (this.outputChatTxt.SelectionLength > 0)
                {
                    outputChatTxt.Copy();
                }
            }
            else if (this.inputChatTxt.Focused)
            {
                if(this.inputChatTxt.SelectionLength > 0)
                {
                    inputChatTxt.Copy();
                }
            }
        }

        /// <summary>
        /// Operate Cut processing of Right-click menu.
        /// </summary>
        public void Cut()
        {
            // Cut, Paste and Delete act only on the input box, and only while it has focus.
            if (this.inputChatTxt.Focused)
            {
                if(this.inputChatTxt.SelectionLength > 0)
                {
                    this.inputChatTxt.Cut();
                }
            }
        }

        /// <summary>
        /// Operate Paste processing of Right-click menu.
        /// </summary>
        public void Paste()
        {
            if (this.inputChatTxt.Focused)
            {
                // Pastes only when the clipboard holds data in text format; other clipboard
                // content leaves the box unchanged.
                if (System.Windows.Forms.Clipboard.GetDataObject().GetDataPresent(
                            System.Windows.Forms.DataFormats.Text))
                {
                    this.inputChatTxt.Paste();
                }
            }
        }

        /// <summary>
        /// Operate Delete processing of Right-click menu.
        /// </summary>
        public void Delete()
        {
            if (this.inputChatTxt.Focused)
            {
                // Works like the Delete key: a selection is removed; otherwise the one character
                // after the caret is removed, and nothing happens with the caret at the end. For
                // 'abc' with the caret at 1, 'b' is selected and removed, leaving 'ac'.
                if (this.inputChatTxt.SelectionLength > 0)
                {
                    this.inputChatTxt.SelectedText = string.Empty;
                }
                else
                {
                    if (this.inputChatTxt.SelectionStart != this.inputChatTxt.TextLength)
                    {
                        // Operate deleting processing
                        this.inputChatTxt.Select(this.inputChatTxt.SelectionStart, 1);
                        this.inputChatTxt.SelectedText = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a status of Copy.
        /// </summary>
        public bool EnableCopy
        {
            get
            {
                bool ret = false;
                // Uses the same focus and selection tests as Copy, so the menu is enabled exactly
                // when Copy would do something.
                if (this.outputChatTxt.Focused)
                {
                    if (this.outputChatTxt.SelectionLength > 0)
                    {
                        ret = true;
                    }
                }
                else if (this.inputChatTxt.Focused)
                {
                    if (this.inputChatTxt.SelectionLength > 0)
                    {
                        ret = true;
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Gets a status of Cut.
        /// </summary>
        public bool EnableCut
        {
            get
            {
                bool ret = false;
                // True only when the focused input box has a selection, the same test Cut uses.
                if (this.inputChatTxt.Focused)
                {
                    if (this.inputChatTxt.SelectionLength > 0)
                    {
                        ret = true;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets a status of Paste.
        /// </summary>
        public bool EnablePaste
        {
            get
            {
                bool ret = false;
                if (this.inputChatTxt.Focused)
                {
                    // Same clipboard test as Paste, limited to a focused input box.
                    if (System.Windows.Forms.Clipboard.GetDataObject().GetDataPresent(
                            System.Windows.Forms.DataFormats.Text))
                    {
                        ret = true;
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Gets a status of Delete.
        /// </summary>
        public bool EnableDelete
        {
            get
            {
                bool ret = false;
                if (this.inputChatTxt.Focused)
                {
                    // Matches Delete: enabled with a selection, or with the caret anywhere but the
                    // end of the text.
                    if ((this.inputChatTxt.SelectionLength > 0) ||
                        (this.inputChatTxt.SelectionStart != this.inputChatTxt.TextLength))
                    {
                        ret = true;
                    }
                }
                return ret;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Multiline entry box for new messages; its PreviewKeyDown and KeyPress handlers turn
        /// plain Enter into a send and keep Ctrl+Enter as a line break.
        /// </summary>
        private System.Windows.Forms.TextBox inputChatTxt;
        /// <summary>
        /// Shows or raises the whisper form; its PreviewKeyDown handler, also used by saveButton,
        /// handles Tab and Shift+Tab focus moves.
        /// </summary>
        private CALTETIX.Softphone.DataMeeting.Common.ImageButton whisperButton;
        private CALTETIX.Softphone.DataMeeting.Common.ImageButton sendButton;
        private System.Windows.Forms.Panel toolBarBasePanel;
        private CALTETIX.Softphone.DataMeeting.Common.ImageButton saveButton;
        private System.Windows.Forms.PictureBox toolBarLeft;
        private System.Windows.Forms.PictureBox toolBarRight;
        /// <summary>
        /// Read-only rich text output: OutputChat appends formatted entries to it, SaveChat writes
        /// its Lines, and its LinkClicked handler opens callto links.
        /// </summary>
        private RichTextBoxLinks.ChatRichTextBox outputChatTxt;
        private System.Windows.Forms.Panel headerBasePanel;
        private System.Windows.Forms.Label headerTitleLabel;
        private System.Windows.Forms.PictureBox headerLeft;
        private System.Windows.Forms.PictureBox headerRight;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container and the base control; the whisper form and chat
            // client are released separately in ChatControl_Disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatControl));
            this.inputChatTxt = new System.Windows.Forms.TextBox();
            this.headerBasePanel = new System.Windows.Forms.Panel();
            this.headerTitleLabel = new System.Windows.Forms.Label();
            this.headerLeft = new System.Windows.Forms.PictureBox();
            this.headerRight = new System.Windows.Forms.PictureBox();
            this.whisperButton = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
            this.sendButton = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
            this.toolBarBasePanel = new System.Windows.Forms.Panel();
            this.saveButton = new CALTETIX.Softphone.DataMeeting.Common.ImageButton();
            this.toolBarLeft = new System.Windows.Forms.PictureBox();
            this.toolBarRight = new System.Windows.Forms.PictureBox();
            this.outputChatTxt = new RichTextBoxLinks.ChatRichTextBox();
            this.headerBasePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.headerLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.headerRight)).BeginInit();
            this.toolBarBasePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toolBarLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolBarRight)).BeginInit();
            this.SuspendLayout();
            // 
            // inputChatTxt
            // 
            this.inputChatTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.inputChatTxt.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.inputChatTxt.Location = new System.Drawing.Point(2, 328);
            this.inputChatTxt.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.inputChatTxt.Multiline = true;
            this.inputChatTxt.Name = "inputChatTxt";
            this.inputChatTxt.Size = new System.Drawing.Size(200, 63);
            this.inputChatTxt.TabIndex = 2;
            this.inputChatTxt.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.inputChatTxt_PreviewKeyDown);
            this.inputChatTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.inputChatTxt_KeyPress);
            // 
            // headerBasePanel
            // 
            this.headerBasePanel.BackColor = System.Drawing.Color.Transparent;
            this.headerBasePanel.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Chat.Properties.Resources.Header2;
            this.headerBasePanel.Controls.Add(this.headerTitleLabel);
            this.headerBasePanel.Controls.Add(this.headerLeft);
            this.headerBasePanel.Controls.Add(this.headerRight);
            this.headerBasePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerBasePanel.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.headerBasePanel.Location = new System.Drawing.Point(0, 0);
            this.headerBasePanel.MaximumSize = new System.Drawing.Size(0, 19);
            this.headerBasePanel.Name = "headerBasePanel";
            this.headerBasePanel.Size = new System.Drawing.Size(250, 19);
            this.headerBasePanel.TabIndex = 0;
            // 
            // headerTitleLabel
            // 
            this.headerTitleLabel.AutoSize = true;
            this.headerTitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.headerTitleLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.headerTitleLabel.Location = new System.Drawing.Point(10, 4);
            this.headerTitleLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.headerTitleLabel.Name = "headerTitleLabel";
            this.headerTitleLabel.Size = new System.Drawing.Size(41, 12);
            this.headerTitleLabel.TabIndex = 0;
            this.headerTitleLabel.Text = "チャット";
            // 
            // headerLeft
            // 
            this.headerLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.headerLeft.ErrorImage = null;
            this.headerLeft.Image = global::CALTETIX.Softphone.DataMeeting.Chat.Properties.Resources.Header1;
            this.headerLeft.Location = new System.Drawing.Point(0, 0);
            this.headerLeft.MaximumSize = new System.Drawing.Size(10, 19);
            this.headerLeft.Name = "headerLeft";
            this.headerLeft.Size = new System.Drawing.Size(10, 19);
            this.headerLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.headerLeft.TabIndex = 0;
            this.headerLeft.TabStop = false;
            // 
            // headerRight
            // 
            this.headerRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.headerRight.ErrorImage = null;
            this.headerRight.Image = global::CALTETIX.Softphone.DataMeeting.Chat.Properties.Resources.Header3;
            this.headerRight.Location = new System.Drawing.Point(220, 0);
            this.headerRight.MaximumSize = new System.Drawing.Size(30, 19);
            this.headerRight.Name = "headerRight";
            this.headerRight.Size = new System.Drawing.Size(30, 19);
            this.headerRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.headerRight.TabIndex = 1;
            this.headerRight.TabStop = false;
            // 
            // whisperButton
            // 
            this.whisperButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.whisperButton.AutoSize = true;
            this.whisperButton.BackColor = System.Drawing.Color.Transparent;
            this.whisperButton.ClickedImage = ((System.Drawing.Image)(resources.GetObject("whisperButton.ClickedImage")));
            this.whisperButton.DisabledImage = null;
            this.whisperButton.FlatAppearance.BorderSize = 0;
            this.whisperButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.whisperButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.whisperButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.whisperButton.FocusedImage = ((System.Drawing.Image)(resources.GetObject("whisperButton.FocusedImage")));
            this.whisperButton.Location = new System.Drawing.Point(215, 369);
            this.whisperButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.whisperButton.Name = "whisperButton";
            this.whisperButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("whisperButton.NormalImage")));
            this.whisperButton.Size = new System.Drawing.Size(23, 22);
            this.whisperButton.TabIndex = 4;
            this.whisperButton.TextVisible = false;
            this.whisperButton.UseOnMouseFocus = true;
            this.whisperButton.UseVisualStyleBackColor = true;
            this.whisperButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.whisperButton_PreviewKeyDown);
            this.whisperButton.Click += new System.EventHandler(this.whisperButton_Click);
            // 
            // sendButton
            // 
            this.sendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sendButton.AutoSize = true;
            this.sendButton.BackColor = System.Drawing.Color.Transparent;
            this.sendButton.ClickedImage = ((System.Drawing.Image)(resources.GetObject("sendButton.ClickedImage")));
            this.sendButton.DisabledImage = null;
            this.sendButton.FlatAppearance.BorderSize = 0;
            this.sendButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.sendButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.sendButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sendButton.FocusedImage = ((System.Drawing.Image)(resources.GetObject("sendButton.FocusedImage")));
            this.sendButton.Location = new System.Drawing.Point(206, 328);
            this.sendButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.sendButton.Name = "sendButton";
            this.sendButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("sendButton.NormalImage")));
            this.sendButton.Size = new System.Drawing.Size(40, 36);
            this.sendButton.TabIndex = 3;
            this.sendButton.TextVisible = false;
            this.sendButton.UseOnMouseFocus = true;
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // toolBarBasePanel
            // 
            this.toolBarBasePanel.BackColor = System.Drawing.Color.Transparent;
            this.toolBarBasePanel.BackgroundImage = global::CALTETIX.Softphone.DataMeeting.Chat.Properties.Resources.C_T_base2;
            this.toolBarBasePanel.Controls.Add(this.saveButton);
            this.toolBarBasePanel.Controls.Add(this.toolBarLeft);
            this.toolBarBasePanel.Controls.Add(this.toolBarRight);
            this.toolBarBasePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolBarBasePanel.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.toolBarBasePanel.Location = new System.Drawing.Point(0, 394);
            this.toolBarBasePanel.MaximumSize = new System.Drawing.Size(0, 26);
            this.toolBarBasePanel.Name = "toolBarBasePanel";
            this.toolBarBasePanel.Size = new System.Drawing.Size(250, 26);
            this.toolBarBasePanel.TabIndex = 5;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveButton.AutoSize = true;
            this.saveButton.BackColor = System.Drawing.Color.Transparent;
            this.saveButton.ClickedImage = ((System.Drawing.Image)(resources.GetObject("saveButton.ClickedImage")));
            this.saveButton.DisabledImage = null;
            this.saveButton.FlatAppearance.BorderSize = 0;
            this.saveButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.saveButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveButton.FocusedImage = ((System.Drawing.Image)(resources.GetObject("saveButton.FocusedImage")));
            this.saveButton.Location = new System.Drawing.Point(6, 2);
            this.saveButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.saveButton.Name = "saveButton";
            this.saveButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("saveButton.NormalImage")));
            this.saveButton.Size = new System.Drawing.Size(23, 22);
            this.saveButton.TabIndex = 0;
            this.saveButton.TextVisible = false;
            this.saveButton.UseOnMouseFocus = true;
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.whisperButton_PreviewKeyDown);
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // toolBarLeft
            // 
            this.toolBarLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolBarLeft.ErrorImage = null;
            this.toolBarLeft.Image = global::CALTETIX.Softphone.DataMeeting.Chat.Properties.Resources.C_T_base1;
            this.toolBarLeft.Location = new System.Drawing.Point(0, 0);
            this.toolBarLeft.MaximumSize = new System.Drawing.Size(10, 26);
            this.toolBarLeft.Name = "toolBarLeft";
            this.toolBarLeft.Size = new System.Drawing.Size(10, 26);
            this.toolBarLeft.TabIndex = 5;
            this.toolBarLeft.TabStop = false;
            // 
            // toolBarRight
            // 
            this.toolBarRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBarRight.ErrorImage = null;
            this.toolBarRight.Image = global::CALTETIX.Softphone.DataMeeting.Chat.Properties.Resources.C_T_base3;
            this.toolBarRight.Location = new System.Drawing.Point(240, 0);
            this.toolBarRight.MaximumSize = new System.Drawing.Size(10, 26);
            this.toolBarRight.Name = "toolBarRight";
            this.toolBarRight.Size = new System.Drawing.Size(10, 26);
            this.toolBarRight.TabIndex = 6;
            this.toolBarRight.TabStop = false;
            // 
            // outputChatTxt
            // 
            this.outputChatTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.outputChatTxt.BackColor = System.Drawing.SystemColors.Window;
            this.outputChatTxt.Location = new System.Drawing.Point(0, 19);
            this.outputChatTxt.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.outputChatTxt.Name = "outputChatTxt";
            this.outputChatTxt.ReadOnly = true;
            this.outputChatTxt.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.outputChatTxt.Size = new System.Drawing.Size(250, 305);
            this.outputChatTxt.TabIndex = 1;
            this.outputChatTxt.TabStop = false;
            this.outputChatTxt.Text = "";
            this.outputChatTxt.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.outputChatTxt_LinkClicked);
            this.outputChatTxt.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.outputChatTxt_PreviewKeyDown);
            // 
            // ChatControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(100)))));
            this.Controls.Add(this.headerBasePanel);
            this.Controls.Add(this.outputChatTxt);
            this.Controls.Add(this.whisperButton);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.inputChatTxt);
            this.Controls.Add(this.toolBarBasePanel);
            this.MinimumSize = new System.Drawing.Size(50, 19);
            this.Name = "ChatControl";
            this.Size = new System.Drawing.Size(250, 420);
            this.Load += new System.EventHandler(this.ChatControl_Load);
            this.headerBasePanel.ResumeLayout(false);
            this.headerBasePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.headerLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.headerRight)).EndInit();
            this.toolBarBasePanel.ResumeLayout(false);
            this.toolBarBasePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toolBarLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolBarRight)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
