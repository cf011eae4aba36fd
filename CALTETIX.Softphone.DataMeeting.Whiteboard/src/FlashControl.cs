/*
 * Hosts a native whiteboard renderer inside a read-only multiline TextBox and relays traffic in
 * both directions. When the window handle is created, Initialize passes the path of CollaBoard.swf
 * to CreateFlash in UnmanagedFlashWrapper.dll, keeps the returned id in flashId and hands over
 * delegates that the wrapper calls back. Those callbacks become the control's public events, or
 * are routed through three dictionaries filled in the constructor. Public properties and methods
 * forward drawing settings, page data and edit commands to the wrapper. The isLocked,
 * objectSelected, objectCopyed and inputingText flags gate the context menu and the edit commands.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Web;

using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Rtc.RtcLoggingNet;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// Flash表示クラス
    /// </summary>
    public class FlashControl : TextBox
    {
        #region 定数

        /// <summary>
        /// CollaBoard SWFファイル名
        /// </summary>
        private const string COLLABOARD = @"CollaBoard.swf";

        /// <summary>
        /// Flash Wrapper XML記述名
        /// </summary>
        private const string DESCRIPTOR_SHARE = "share";

        /// <summary>
        /// Flash Wrapper Notify Mode
        /// </summary>
        private const uint INVOKEMODE = 0;
        #endregion

        #region 宣言

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// コンテキストメニュー
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        /// <summary>
        /// toolStripMenuItemCopy
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        /// <summary>
        /// toolStripMenuItemCut
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
        /// <summary>
        /// toolStripMenuItemPaste
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
        /// <summary>
        /// toolStripMenuItemDelete
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
        /// <summary>
        /// toolStripSeparator
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        /// <summary>
        /// toolStripMenuItemOrder
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOrder;
        /// <summary>
        /// toolStripMenuItemTop
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTop;
        /// <summary>
        /// toolStripMenuItemBottom
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemBottom;
        /// <summary>
        /// toolStripMenuItemUpper
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUpper;
        /// <summary>
        /// toolStripMenuItemLower
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLower;

        /// <summary>
        /// Flash制御用
        /// </summary>
        private WhiteboardToolType tool;
        /// <summary>
        /// Stays null until TextFont is set. SetTexteMode reads it without a null check, so setting
        /// Tool to TextBox while it is null throws NullReferenceException.
        /// </summary>
        private Font textFont = null;
        /// <summary>
        /// When true, the Tool setter stores the tool without applying it. Edit commands and
        /// renderer UI events return early, and the context menu opening is cancelled.
        /// </summary>
        private bool isLocked = false;

        /// <summary>
        /// Set from selection callbacks in Flash_OperatedSelection and cleared after a cut or
        /// delete; read through ObjectSelected to enable menu items.
        /// </summary>
        private bool objectSelected = false;
        /// <summary>
        /// Becomes true after the renderer reports a copy or cut and is never reset in this class.
        /// ObjectCopyed also reports true whenever the clipboard holds text.
        /// </summary>
        private bool objectCopyed = false;
        /// <summary>
        /// True while text is being typed in TextBox mode. A left press in that mode sets it, as
        /// does a selection callback naming a text object. A tool change, KillFocus or any other
        /// selection callback clears it.
        /// </summary>
        private bool inputingText = false;

        #region log
        /// <summary>
        /// Log出力用
        /// </summary>
        private LoggingNet logger;

        #endregion

        #region Flashからのイベント

        /// <summary>
        /// Flashらのイベント呼び出し用Delegateインスタンス
        /// </summary>
        private InitializeHandler initHandler;
        /// <summary>
        /// The callback delegates live in instance fields so they stay referenced as long as the
        /// control does. Initialize hands them to native code inside CallbackData, and a delegate
        /// with no managed reference could be collected while the wrapper still calls it.
        /// </summary>
        private ShowPageDataHandler showPageDataHandler;
        private DrawHandler drawHandler;
        private LButtonDownHandler lButtonDownHandler;
        private LButtonUpHandler lButtonUpHandler;
        private ErrorHandler errorHandler;
        private OperateHandler operateHandler;
        private FlashUIHandler uiHandler;

        #endregion

        #region 内部イベント

        /// <summary>
        /// FlashInitializedイベント
        /// </summary>
        public event EventHandler<FlashStatusEventArgs> FlashInitialized;
        /// <summary>
        /// FlashShowPageイベント
        /// </summary>
        public event EventHandler<FlashStatusEventArgs> FlashShowPage;
        /// <summary>
        /// FlashDrawイベント
        /// </summary>
        public event EventHandler<FlashDrawEventArgs> FlashDraw;
        /// <summary>
        /// FlashOperateイベント
        /// </summary>
        public event EventHandler<FlashOperateEventArgs> FlashOperate;
        /// <summary>
        /// FlashErrorイベント
        /// </summary>
        public event EventHandler FlashError;

        /// <summary>
        /// Raised from Flash_OperatedSelection after objectSelected and inputingText are updated,
        /// including when KillFocus forces an unselected state.
        /// </summary>
        public event EventHandler ObjectSelectionChanged;

        #endregion
        #endregion

        #region Flash Wrapper DLL
        /// <summary>
        /// Creates the renderer instance. The returned int is kept in flashId and passed as the id
        /// to the later wrapper calls, and the delegates in callbackData are how the wrapper
        /// reports back.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll", EntryPoint = "InitializeWrapper", CharSet = CharSet.Ansi)]
        private static extern int CreateFlash(string collabord, string userId, IntPtr parent, ref ScrollParam sParam, ref LogParam lParam, IntPtr instance, ref CallbackData callbackData);

        /// <summary>
        /// Takes no id; OnHandleDestroyed calls it to tear down the wrapper instance.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll", EntryPoint = "DeleteFlash")]
        private static extern int DestroyFlash();

        /// <summary>
        /// listCount must equal the length of list; AddPage passes a one-element array.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int AddPageData(int id, string docId, string pageNum, string imagePath, XmlFileData[] list, int listCount, string currentDescriptor, int width, int height);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int ShowPageData(int id, string docId, string pageNum);

        /// <summary>
        /// With no MarshalAs attribute, the bool return is marshaled as a four-byte Win32 BOOL.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern bool IsPageExist(int id, string docId, string pageNum);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int DeletePageData(int id, string docId, string pageNum);

        [DllImport("UnmanagedFlashWrapper.dll", EntryPoint = "SetXMLFileAttribute")]
        private static extern int SetXmlFileAttribute(int id, string docId, string pageNum, string descriptor, XmlFileAttribute attribute);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int DrawStroke(int id, string docId, string pageNum, string descriptor, string xmlData, uint invokeMode);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int ClearStroke(int id, string docId, string pageNum, string descriptor, string userId);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int CreateInputText(int id, string descriptor, string userId);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int ExchangeXMLFile(int id, string docId, string pageNum, string descriptor);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int SetCursorImage(int id, string name, double scale, int x, int y);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int SetCursorVisible(int id, bool visible);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int SetLineAlphaValue(int id, uint alphaValue);

        /// <summary>
        /// LineColor sends the RGB value with its alpha byte zeroed; transparency travels
        /// separately through SetLineAlphaValue.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int SetLineColorValue(int id, uint colorValue);

        /// <summary>
        /// Pen sends Normal and Marker sends Fadeout; other tools leave the line mode as last set.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int SetLineMode(int id, FlashLineMode mode);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int SetLineWidthValue(int id, uint width);

        /// <summary>
        /// Every tool method and SetLockMode switch the renderer through this call.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int SetMode(int id, FlashMode mode);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int SetNotifyMode(int id, FlashNotifyMode mode);

        /// <summary>
        /// Read through the public GetScale overload with flashId.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern float GetScale(int id);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int SetScale(int id, float scale);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern int SaveStroke(int id, string docId, string pageNum, string descriptor);

        [DllImport("UnmanagedFlashWrapper.dll", EntryPoint = "Resize")]
        private static extern int FlashResize(int id, int x, int y, int width, int height);

        /// <summary>
        /// Exported as SetBitmap and called by the public DrawImage(ImageInfo) with the image file
        /// name.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll", EntryPoint = "SetBitmap")]
        private static extern void DrawImage(int id, string filename);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void SetFolderPath(int id, string folderPath);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void SetTextFont(int id, string font);

        /// <summary>
        /// Exported as SwapDepth; ReplaceZOrder passes the move mode and the object XML.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll", EntryPoint = "SwapDepth")]
        private static extern void ReplaceZOrder(int id, FlashOperationMode swapInfo, string xml);

        /// <summary>
        /// The move modes it takes are the same keys under which operationMethods routes
        /// Flash_Operate callbacks to OperationNotify.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void GetSwapObject(int id, FlashOperationMode swapInfo);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void CopyObject(int id);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void PasteObject(int id);

        /// <summary>
        /// Exported as DeleteSelectObject. CutObject calls it after CopyObject, and DeleteObject
        /// calls it on its own.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll", EntryPoint = "DeleteSelectObject")]
        private static extern void DeleteObject(int id);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void SetTextBold(int id, bool isBold);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void SetTextItalic(int id, bool isItalic);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void SetTextFontSize(int id, int size);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void ClearSelectObj(int id);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void KillObjectFocus(int id);

        /// <summary>
        /// Called by the SelectionAreaSize setter, and again from Flash_Initialized with the stored
        /// size.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void SetSelectArea(int id, int width, int height);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void ReleaseMouseButton(int id);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void SetLockImageVisible(int id, bool isVisible);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void SetInputFocus(int id);

        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void SetDefaultCursorVisible(int id, bool isVisible);

        /// <summary>
        /// Receives the URL-encoded clipboard text built in PasteObject.
        /// </summary>
        [DllImport("UnmanagedFlashWrapper.dll")]
        private static extern void PasteString(int id, string text);

        #endregion

        #region インスタンス変数
        /// <summary>
        /// Stays -1 until Initialize stores the id from CreateFlash. Setters called before the
        /// handle exists still call the wrapper, with -1 as the id.
        /// </summary>
        private int flashId = -1;
        /// <summary>
        /// Must be set before the window handle is created, because Initialize passes it to
        /// CreateFlash. Flash_OperatedDrawCapture also stamps it into draw events.
        /// </summary>
        private string userId = string.Empty;

        /// <summary>
        /// Sent to the wrapper through SetFolderPath only in Flash_Initialized, so a value set
        /// after that callback is not forwarded.
        /// </summary>
        private string captureFolder = string.Empty;

        /// <summary>
        /// 現在表示している資料情報
        /// </summary>
        private PageInfo currentPage = new PageInfo();

        /// <summary>
        /// ポインタ表示属性
        /// </summary>
        private bool cursorVisible = true;

        /// <summary>
        /// 線の太さ
        /// </summary>
        private float lineWidth = 3;
        /// <summary>
        /// 線の色
        /// </summary>
        private Color lineColor = Color.Black;
        /// <summary>
        /// 線のアルファ値
        /// </summary>
        private uint lineAlpha = 255;
        /// <summary>
        /// マーカーのアルファ値
        /// </summary>
        private uint markerAlpha = 192;

        /// <summary>
        /// 消しゴムモードでの矩形選択範囲のサイズ
        /// </summary>
        private Point selectionAreaSize = new Point(5, 5);

        #region Flashコールバック呼出し用
        /// <summary>
        /// Flashコールバック呼出し用(書き込み)
        /// </summary>
        private Dictionary<WhiteboardToolType, MethodInvoker> modeSetMethods = new Dictionary<WhiteboardToolType, MethodInvoker>();
        /// <summary>
        /// Flashコールバック呼出し用(操作)
        /// </summary>
        private Dictionary<FlashOperationMode, FlashOperationHandler> operationMethods = new Dictionary<FlashOperationMode, FlashOperationHandler>();
        /// <summary>
        /// Flashコールバック呼出し用(ユーザイベント)
        /// </summary>
        private Dictionary<FlashOperationMode, MethodInvoker> flashUIEventMethods = new Dictionary<FlashOperationMode, MethodInvoker>();

        /// <summary>
        /// FlashOperationHandler
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objectXml"></param>
        /// <param name="ext"></param>
        private delegate void FlashOperationHandler(string status, string objectXml, string ext);
        #endregion
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FlashControl()
        {
            // Builds the menu items first; Initialize later replaces their texts with localized
            // ones.
            InitializeComponent();
            // Assigns an empty strip to the ContextMenuStrip property, separate from the
            // contextMenuStrip field that holds the items. The populated menu appears only through
            // the explicit Show calls in FlashControl_MouseDown and OnPreviewKeyDown.
            this.ContextMenuStrip = new ContextMenuStrip();
            // logger 取得
            logger = LogUtil.CreateGuiLogInstance("DataMeeting");
            // Sets the file and function names this logger attaches to its output.
            logger.SetfileName("FlashControl");
            logger.SetfunctionName("FlashControl");

            // 各内部処理のdelegateを作成
            this.initHandler = new InitializeHandler(Flash_Initialized);
            this.showPageDataHandler = new ShowPageDataHandler(Flash_ShowPageData);
            this.drawHandler = new DrawHandler(Flash_Draw);
            this.lButtonDownHandler = new LButtonDownHandler(Flash_LButtonDown);
            this.lButtonUpHandler = new LButtonUpHandler(Flash_LButtonUp);
            this.errorHandler = new ErrorHandler(Flash_Error);
            this.operateHandler = new OperateHandler(Flash_Operate);
            this.uiHandler = new FlashUIHandler(Flash_FlashUIEvent);

            //描画モード設定メソッド登録
            this.modeSetMethods.Add(WhiteboardToolType.Pen, new MethodInvoker(SetPenMode));
            // The Tool setter reads modeSetMethods with the indexer, so any tool type left out of
            // these nine entries makes setting Tool throw KeyNotFoundException.
            this.modeSetMethods.Add(WhiteboardToolType.Marker, new MethodInvoker(SetMarkerPenMode));
            this.modeSetMethods.Add(WhiteboardToolType.Eraser, new MethodInvoker(SetEraserMode));
            this.modeSetMethods.Add(WhiteboardToolType.TextBox, new MethodInvoker(SetTexteMode));
            this.modeSetMethods.Add(WhiteboardToolType.Line, new MethodInvoker(SetLineMode));
            this.modeSetMethods.Add(WhiteboardToolType.Rectangle, new MethodInvoker(SetRectangleMode));
            this.modeSetMethods.Add(WhiteboardToolType.Ellipse, new MethodInvoker(SetEllipseMode));
            this.modeSetMethods.Add(WhiteboardToolType.Selection, new MethodInvoker(SetSelectionMode));
            this.modeSetMethods.Add(WhiteboardToolType.Hand, new MethodInvoker(SetHandMode));

            //操作電コールバック呼出し用登録
            this.operationMethods[FlashOperationMode.Copy] = Flash_OperatedCopy;
            // Keys are the mode values the wrapper passes to Flash_Operate. A mode with no entry
            // here, such as Delete, is ignored there.
            this.operationMethods[FlashOperationMode.Paste] = Flash_OperatedPaste;
            this.operationMethods[FlashOperationMode.Cut] = Flash_OperatedCut;
            this.operationMethods[FlashOperationMode.MoveTop] = Flash_OperatedMoveTop;
            this.operationMethods[FlashOperationMode.MoveBottom] = Flash_OperatedMoveBottom;
            this.operationMethods[FlashOperationMode.MoveUpper] = Flash_OperatedMoveUpper;
            this.operationMethods[FlashOperationMode.MoveLower] = Flash_OperatedMoveLower;
            this.operationMethods[FlashOperationMode.DrawCapture] = Flash_OperatedDrawCapture;
            this.operationMethods[FlashOperationMode.Selection] = Flash_OperatedSelection;

            //UIイベントコールバック呼出し用登録
            this.flashUIEventMethods[FlashOperationMode.Copy] = Flash_Copy;
            // Keys are the modes passed to Flash_FlashUIEvent. Copy, Cut, Paste and Delete run the
            // same public commands as the context menu, while the move, capture and selection
            // entries point to empty methods.
            this.flashUIEventMethods[FlashOperationMode.Paste] = Flash_Paste;
            this.flashUIEventMethods[FlashOperationMode.Cut] = Flash_Cut;
            this.flashUIEventMethods[FlashOperationMode.MoveTop] = Flash_MoveTop;
            this.flashUIEventMethods[FlashOperationMode.MoveBottom] = Flash_MoveBottom;
            this.flashUIEventMethods[FlashOperationMode.MoveUpper] = Flash_MoveUpper;
            this.flashUIEventMethods[FlashOperationMode.MoveLower] = Flash_MoveLower;
            this.flashUIEventMethods[FlashOperationMode.DrawCapture] = Flash_DrawCapture;
            this.flashUIEventMethods[FlashOperationMode.Selection] = Flash_Selection;
            this.flashUIEventMethods[FlashOperationMode.Delete] = Flash_Delete;
        }

        #endregion

        #region プロパティ
        /// <summary>
        /// ユーザIDを取得・設定します
        /// </summary>
        public string UserId
        {
            get { return this.userId; }
            set { this.userId = value; }
        }


        /// <summary>
        /// キャプチャ画像出力先フォルダを取得・設定します
        /// </summary>
        public string CaptureFolder
        {
            get { return this.captureFolder; }
            set { this.captureFolder = value; }
        }

        /// <summary>
        /// 現在表示している資料情報を取得します
        /// </summary>
        public PageInfo CurrentPage
        {
            get
            {
                // ShowPage replaces this when a different page is requested, and
                // Flash_OperatedDrawCapture copies its DocId and PageNum into the draw event.
                return this.currentPage;
            }
        }

        #region 描画モード・属性


        /// <summary>
        /// 描画モードを取得・設定します
        /// </summary>
        public WhiteboardToolType Tool
        {
            get
            {
                return this.tool;
            }
            set
            {
                // Called first, even while locked, so the renderer's button state is released
                // before the mode switch.
                ReleaseMouseButton(this.flashId);

                // The tool is stored even while locked. On unlock, the Locked setter reassigns
                // Tool to itself to apply the stored mode.
                this.tool = value;

                // The indexer throws KeyNotFoundException for a tool without an entry, so the null
                // check only guards a registered null delegate.
                MethodInvoker invoker = this.modeSetMethods[tool];
                if (invoker != null && !this.isLocked)
                {
                    invoker();
                }

                // Any tool assignment ends text-input state, including the same-tool reassignment
                // done by the Locked setter.
                this.inputingText = false;
            }
        }

        /// <summary>
        /// マウスポインタ表示属性を取得・設定します
        /// </summary>
        public bool CursorVisible
        {
            get
            {
                return this.cursorVisible;
            }
            set
            {
                this.cursorVisible = value;
                // Sent immediately; Initialize sends the stored value again when the renderer is
                // created.
                SetCursorVisible(this.flashId, this.cursorVisible);
            }
        }

        /// <summary>
        /// 線の太さを取得・設定します
        /// </summary>
        public float LineWidth
        {
            get
            {
                return this.lineWidth;
            }
            set
            {
                this.lineWidth = value;
                // The cast to uint truncates the fraction, so 3.7 is sent as 3.
                SetLineWidthValue(this.flashId, (uint)this.lineWidth);
            }
        }

        /// <summary>
        /// テキストのフォントを取得・設定します
        /// </summary>
        public Font TextFont
        {
            get { return this.textFont; }
            set
            {
                this.textFont = value;
                // A null font is stored, but nothing is sent to the wrapper.
                if (value != null)
                {
                    SetTextFont(this.flashId, this.textFont.Name);
                    SetTextBold(this.flashId, this.textFont.Bold);
                    SetTextItalic(this.flashId, this.textFont.Italic);
                    // Size is in the font's own unit and is truncated; a 10.5 point font is sent
                    // as 10.
                    SetTextFontSize(this.flashId, (int)this.textFont.Size);
                }
            }
        }

        /// <summary>
        /// 線の色を取得・設定します
        /// </summary>
        public Color LineColor
        {
            get
            {
                return this.lineColor;
            }
            set
            {
                // Alpha is zeroed so the value carries only RGB, and the getter returns that
                // zero-alpha color rather than the value assigned. Color.Red, ARGB FF FF 00 00,
                // becomes 00 FF 00 00 and is sent as 16711680.
                this.lineColor = Color.FromArgb(0, value.R, value.G, value.B);
                SetLineColorValue(this.flashId, (uint)this.lineColor.ToArgb());
            }
        }

        /// <summary>
        /// 線のアルファ値を取得・設定します
        /// </summary>
        public uint LineAlpha
        {
            get
            {
                return this.lineAlpha;
            }
            set
            {
                this.lineAlpha = value;
                // In Marker mode the renderer is using markerAlpha, so the value is only stored.
                // SetPenMode, SetLineMode, SetRectangleMode or SetEllipseMode send it on the next
                // switch.
                if (this.tool != WhiteboardToolType.Marker)
                {
                    SetLineAlphaValue(this.flashId, this.lineAlpha);
                }
            }
        }

        /// <summary>
        /// マーカーのアルファ値を取得・設定します
        /// </summary>
        public uint MarkerAlpha
        {
            get
            {
                return this.markerAlpha;
            }
            set
            {
                this.markerAlpha = value;
                // Outside Marker mode the value is only stored; SetMarkerPenMode sends it when
                // Marker is chosen.
                if (this.tool == WhiteboardToolType.Marker)
                {
                    SetLineAlphaValue(this.flashId, this.markerAlpha);
                }
            }
        }

        public bool Locked
        {
            get
            {
                return this.isLocked;
            }
            set
            {
                // Stored before acting, so the Tool assignment in the unlock path sees isLocked
                // false and applies the mode.
                this.isLocked = value;
                // false→true
                if (value == true)
                {
                    // Locking switches the renderer to Silent mode without touching the stored
                    // tool.
                    this.SetLockMode();
                }
                //true→false
                else if (value == false)
                {
                    // Unlocking reassigns the stored tool to itself. That reruns its mode method
                    // and restores the alpha or font settings the tool sends.
                    ReleaseMouseButton(this.flashId);
                    this.Tool = this.tool;
                }
            }
        }

        /// <summary>
        /// 操作対象があるかどうかを取得します
        /// </summary>
        public bool ObjectSelected
        {
            get
            {
                // While typing in TextBox mode, the text counts as a selection. Copy, Cut, Delete
                // and Order stay enabled even if the renderer has reported no selection.
                if (this.tool == WhiteboardToolType.TextBox && inputingText)
                {
                    return true;
                }
                return this.objectSelected;
            }
        }

        /// <summary>
        /// ペーストできるかどうかを取得します
        /// </summary>
        public bool ObjectCopyed
        {
            get
            {
                // Any clipboard text makes paste available, because PasteObject pastes clipboard
                // text as a string before falling back to the renderer's own copied object.
                if (Clipboard.ContainsText())
                {
                    return true;
                }
                return this.objectCopyed;
            }
        }

        /// <summary>
        /// 消しゴムモードでの矩形選択範囲のサイズを取得・設定します。
        /// </summary>
        public Point SelectionAreaSize
        {
            get { return this.selectionAreaSize; }
            set
            {
                this.selectionAreaSize = value;
                // Also resent from Flash_Initialized, so a value set before initialization
                // completes still reaches the renderer.
                SetSelectArea(this.flashId, this.selectionAreaSize.X, this.selectionAreaSize.Y);
            }
        }

        /// <summary>
        /// テキスト入力中かどうかを取得します
        /// </summary>
        public bool InputingText
        {
            get { return this.inputingText; }
        }

        #endregion
        #endregion

        #region 公開メソッド

        /// <summary>
        /// 指定された資料情報を持つページがFlash上に存在するか確認します
        /// </summary>
        /// <param name="pageInfo">資料情報</param>
        /// <returns>存在しているかどうか</returns>
        public bool IsPageExist(PageInfo pageInfo)
        {
            // Throws ArgumentException rather than ArgumentNullException for a null page; the page
            // number is sent as its decimal string.
            if (pageInfo == null)
            {
                throw new ArgumentException("PageInfo is null");
            }

            return IsPageExist(this.flashId, pageInfo.DocId, pageInfo.PageNum.ToString());
        }

        /// <summary>
        /// ページを追加します
        /// </summary>
        /// <param name="cacheInfo">キャッシュ情報</param>
        public void AddPage(CacheInfo cacheInfo)
        {
            if (cacheInfo == null)
            {
                throw new ArgumentException("CacheInfo is null");
            }

            // One XML entry is sent: the shared drawing file under the share descriptor, flagged
            // to show, view and call back. The same descriptor is also passed as the current one.
            XmlFileData[] dataArray = new XmlFileData[1];
            dataArray[0].Filename = cacheInfo.ShareDrawInfoPath;
            dataArray[0].Descriptor = DESCRIPTOR_SHARE;
            dataArray[0].Attribute = new XmlFileAttribute();
            dataArray[0].Attribute.IsShow = true;
            dataArray[0].Attribute.IsView = true;
            dataArray[0].Attribute.NeedsCallback = true;

            // cacheInfo.CachePageInfo is dereferenced without a check, so a null page inside the
            // cache info throws NullReferenceException.
            AddPageData(this.flashId, cacheInfo.CachePageInfo.DocId, cacheInfo.CachePageInfo.PageNum.ToString(),
                cacheInfo.DocumentImagePath, dataArray, dataArray.Length, DESCRIPTOR_SHARE,
                cacheInfo.ImageSize.Width, cacheInfo.ImageSize.Height);
        }

        /// <summary>
        /// ページを表示します
        /// </summary>
        /// <param name="pageInfo">資料情報</param>
        public void ShowPage(PageInfo pageInfo)
        {
            if (pageInfo == null)
            {
                throw new ArgumentException("PageInfo is null.");
            }

            // DocId must not be null, since Equals is called on it. Asking for the page already
            // shown returns before KillObjectFocus and ShowPageData run.
            if (pageInfo.DocId.Equals(this.currentPage.DocId) && pageInfo.PageNum == this.currentPage.PageNum)
            {
                return;
            }

            // Focus is dropped on the old page first. currentPage is replaced before ShowPageData,
            // so it already names the new page during and after that call.
            KillObjectFocus(this.flashId);
            this.currentPage = pageInfo;
            ShowPageData(this.flashId, pageInfo.DocId, pageInfo.PageNum.ToString());
        }

        /// <summary>
        /// 指定された描画情報を描画します。
        /// </summary>
        /// <param name="pageInfo">資料情報</param>
        /// <param name="drawInfo">描画情報</param>
        public void Draw(PageInfo pageInfo, DrawInfo drawInfo)
        {
            if (pageInfo == null)
            {
                throw new ArgumentException("PageInfo is null.");
            }

            if (drawInfo == null)
            {
                throw new ArgumentException("DrawInfo is null.");
            }

            // Strokes always go to the share descriptor, with INVOKEMODE as the notify mode.
            DrawStroke(this.flashId, pageInfo.DocId, pageInfo.PageNum.ToString(), DESCRIPTOR_SHARE, drawInfo.DrawXml, INVOKEMODE);
        }

        /// <summary>
        /// 指定された画像を描画します。（挿入機能）
        /// </summary>
        /// <param name="imageInfo">画像情報</param>
        public void DrawImage(ImageInfo imageInfo)
        {
            if (imageInfo == null)
            {
                throw new ArgumentException("ImageInfo is null.");
            }

            // Any selection is cleared before the image is handed to the renderer.
            this.UnselectObject();
            DrawImage(this.flashId, imageInfo.Filename);
        }

        /// <summary>
        /// 指定された資料情報を持つ全ての描画オブジェクトを削除します
        /// </summary>
        /// <param name="pageInfo">資料情報</param>
        /// <param name="userInfo">ユーザー情報</param>
        public void RemoveAllDrawnObject(PageInfo pageInfo, UserInfo userInfo)
        {
            // There are no null checks, so a null pageInfo or userInfo throws
            // NullReferenceException. Only the given user's id is passed, along with the share
            // descriptor.
            ClearStroke(this.flashId, pageInfo.DocId, pageInfo.PageNum.ToString(), DESCRIPTOR_SHARE, userInfo.Id);
        }

        /// <summary>
        /// 重なり順の入れ替え対象オブジェクトの取得を要求します
        /// </summary>
        /// <param name="type">移動タイプ</param>
        public void GetReplaceZOrderInfo(MoveType type)
        {
            // Starts as MoveTop, so a MoveType outside the four cases requests a move to the top.
            FlashOperationMode mode = FlashOperationMode.MoveTop;
            switch (type)
            {
                case MoveType.Top:
                    mode = FlashOperationMode.MoveTop;
                    break;
                case MoveType.Bottom:
                    mode = FlashOperationMode.MoveBottom;
                    break;
                case MoveType.Upper:
                    mode = FlashOperationMode.MoveUpper;
                    break;
                case MoveType.Lower:
                    mode = FlashOperationMode.MoveLower;
                    break;
            }

            // Only a request; nothing is reordered here. The reply modes are handled in
            // operationMethods, whose move handlers raise FlashOperate through OperationNotify.
            GetSwapObject(this.flashId, mode);
        }

        /// <summary>
        /// オブジェクトの重なり順を入れ替えます
        /// </summary>
        /// <param name="info">操作情報</param>
        public void ReplaceZOrder(OperationInfo info)
        {
            // Same mapping as GetReplaceZOrderInfo, again with MoveTop as the fallback; info must
            // not be null.
            FlashOperationMode mode = FlashOperationMode.MoveTop;
            switch (info.Type)
            {
                case MoveType.Top:
                    mode = FlashOperationMode.MoveTop;
                    break;
                case MoveType.Bottom:
                    mode = FlashOperationMode.MoveBottom;
                    break;
                case MoveType.Upper:
                    mode = FlashOperationMode.MoveUpper;
                    break;
                case MoveType.Lower:
                    mode = FlashOperationMode.MoveLower;
                    break;
            }
            // info.DrawXml is sent unchanged as the XML of the objects to reorder.
            ReplaceZOrder(this.flashId, mode, info.DrawXml);
        }

        /// <summary>
        /// flashが保持している倍率を取得します。
        /// </summary>
        /// <returns></returns>
        public float GetScale()
        {
            return GetScale(flashId);
        }

        /// <summary>
        /// flashが保持している倍率を設定します。
        /// </summary>
        /// <param name="scale"></param>
        public void SetScale(float scale)
        {
            // Forwarded directly with no range check.
            SetScale(this.flashId, scale);
        }

        /// <summary>
        /// オブジェクトをコピーします
        /// </summary>
        public void CopyObject()
        {
            // A copy does nothing while locked. Flash_OperatedCopy handles the Copy mode when it
            // comes back through Flash_Operate, setting the clipboard and objectCopyed.
            if (this.isLocked)
            {
                return;
            }
            ReleaseMouseButton(this.flashId);
            CopyObject(this.flashId);
        }

        /// <summary>
        /// オブジェクトを貼り付けます
        /// </summary>
        public void PasteObject()
        {
            if (this.isLocked)
            {
                return;
            }

            // As in each edit command here, the mouse button is released before the operation.
            ReleaseMouseButton(this.flashId);
            //クリップボードにテキストがある場合はペーストテキスト
            if (Clipboard.ContainsText())
            {
                //文字列をエンコード
                //全角文字を送るとflash側に正しく読み込まれない。
                string b64 = HttpUtility.UrlEncode(Clipboard.GetText());
                // UrlEncode yields ASCII only, which survives the default ANSI string marshaling
                // of the import. "a b" becomes "a+b", and a non-ASCII character becomes its UTF-8
                // bytes as %xx escapes.
                PasteString(this.flashId, b64);
            }
            else
            {
                // With no clipboard text, the renderer pastes its own copied object.
                PasteObject(this.flashId);
            }
        }

        /// <summary>
        /// オブジェクトをカットします
        /// </summary>
        public void CutObject()
        {
            if (this.isLocked)
            {
                return;
            }

            ReleaseMouseButton(this.flashId);
            // A cut is a copy followed by a delete through the wrapper. objectSelected is cleared
            // without raising ObjectSelectionChanged.
            CopyObject(this.flashId);
            DeleteObject(this.flashId);
            this.objectSelected = false;
        }

        /// <summary>
        /// オブジェクトを消去します
        /// </summary>
        public void DeleteObject()
        {
            if (this.isLocked)
            {
                return;
            }

            ReleaseMouseButton(this.flashId);
            DeleteObject(this.flashId);
            // Cleared without raising ObjectSelectionChanged, as in CutObject.
            this.objectSelected = false;
        }

        /// <summary>
        /// オブジェクトの選択を解除します
        /// </summary>
        public void UnselectObject()
        {
            // Unlike the edit commands, this ignores isLocked and does not release the mouse
            // button.
            ClearSelectObj(this.flashId);
        }

        /// <summary>
        /// オブジェクトを保存します
        /// </summary>
        /// <param name="pageInfo">保存ページ</param>
        public void SaveObject(PageInfo pageInfo)
        {
            // No null check; saves the share descriptor's strokes for the given page.
            SaveStroke(this.flashId, pageInfo.DocId, pageInfo.PageNum.ToString(), DESCRIPTOR_SHARE);
        }

        public void KillFocus()
        {
            if (this.inputingText)
            {
                //文字入力を終了させるため選択モードに切り替える
                this.inputingText = false;
                // Feeds Flash_OperatedSelection an Unselected status string. Its null objectXml
                // fails TryParse, so inputingText stays false, objectSelected becomes false and
                // ObjectSelectionChanged is raised.
                this.Flash_OperatedSelection(((int)FlashSelectionMode.Unselected).ToString(), null, null);
            }

            //オブジェクトの選択状態を解除する
            KillObjectFocus(flashId);
        }

        public void ShowLockIcon(bool isVisible)
        {
            // Changes only the lock icon's visibility; isLocked is untouched.
            SetLockImageVisible(this.flashId, isVisible);
        }

        public void SetInputFocus()
        {
            SetInputFocus(this.flashId);
        }

        public void SetDefaultCursorVisible(bool isVisible)
        {
            SetDefaultCursorVisible(this.flashId, isVisible);
        }

        #endregion

        #region イベントハンドラのオーバーライド
        /// <summary>
        /// コントロールをメッセージを受信できるようにする
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // Initialize runs before the base call, so flashId is set before any HandleCreated
            // subscriber runs. Initialize also needs this.Handle as the parent window.
            this.Initialize();
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// OnHandleDestroyed
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            //FlashのDestroy
            try
            {
                // Any exception from the native call is logged as a warning and swallowed so the
                // base handler still runs; the int result is not checked.
                DestroyFlash();
            }
            catch
            {
                this.logger.Warning("Failed to destroy Flash.");
            }
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// イベントが発生する前にキーが押された時に発生します。
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // The Apps key opens the populated menu at the control's center unless it is already
            // visible; a 200 by 100 control shows it at (100, 50).
            if (e.Alt)
            {
                //Altが押された時はマウスボタンを解放
                ReleaseMouseButton(this.flashId);
            }
            else if (e.KeyCode == Keys.Apps && !contextMenuStrip.Visible)
            {
                //コンテキストメニューのキー押下の場合は強制的にコンテキストメニューを表示する
                this.contextMenuStrip.Show(this, new Point(this.Width / 2, this.Height / 2));
            }

            // The base call runs in every branch, so normal key preview still happens.
            base.OnPreviewKeyDown(e);
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// Flashを初期化
        /// </summary>
        private void Initialize()
        {
            // CollaBoard.swf is looked up beside the executable, in Application.StartupPath.
            string path = System.IO.Path.Combine(
                System.Windows.Forms.Application.StartupPath, COLLABOARD);

            //flashスクロールパラメータ
            ScrollParam sParam = new ScrollParam();
            sParam.time = 10;
            sParam.width = 10;

            //flashログパラメータ
            LogParam lParam = new LogParam();
            // The wrapper logs to the same folder, under the same name and at the same level as
            // the managed GUI logger, with rotation and retention values from shared constants.
            lParam.logFolder = LogUtil.TraceLogFolder;
            lParam.logFilename = "DataMeeting";
            lParam.logLevel = LogUtil.GuiLogLevel;
            lParam.backupHour = Constant.DEFAULT_RTC_LOG_BACKUP_HOURS;
            lParam.logLineMax = Constant.DEFAULT_RTC_LOG_LOG_LINE_MAX;
            lParam.logMode = true;
            lParam.logSizeMax = Constant.DEFAULT_RTC_LOG_LOG_SIZE_MAX;
            lParam.queueSize = Constant.DEFAULT_RTC_LOG_QUEUE_SIZE;
            lParam.retryMax = Constant.DEFAULT_RTC_LOG_RETRY_MAX;
            lParam.fileComplessType = Constant.RTC_LOG_FILECOMP_ZIP;
            lParam.fileCountMax = LogUtil.MaxCountMiddleLogFile;

            //flashコールバックデータ
            CallbackData cData = new CallbackData();
            cData.InitHandler = this.initHandler;
            cData.ShowPageDataHandler = this.showPageDataHandler;
            cData.DrawStrokeHandler = this.drawHandler;
            cData.LButtonDownHandler = this.lButtonDownHandler;
            cData.LButtonUpHandler = this.lButtonUpHandler;
            cData.ErrorHandler = this.errorHandler;
            cData.OperationHandler = this.operateHandler;
            cData.UIEventHandler = this.uiHandler;

            //flashのインスタンス作成
            this.flashId = CreateFlash(path, this.userId, this.Handle, ref sParam, ref lParam, IntPtr.Zero, ref cData);
            // The id returned by CreateFlash is not checked. The calls below push Pen mode and the
            // stored width, color, alpha and cursor flag so the renderer starts in step with the
            // properties. lineColor still holds opaque black, 0xFF000000, unless LineColor was set
            // earlier.
            SetMode(this.flashId, FlashMode.Pen);
            //線の太さを設定
            SetLineWidthValue(this.flashId, (uint)this.LineWidth);
            //線の色を設定
            SetLineColorValue(this.flashId, (uint)this.lineColor.ToArgb());
            //線のアルファ値を設定
            SetLineAlphaValue(this.flashId, this.lineAlpha);
            //マウスポインタ表示属性を設定
            SetCursorVisible(this.flashId, this.cursorVisible);

            // SizeChanged is hooked only after the renderer exists, so earlier resizes are not
            // forwarded.
            this.SizeChanged += new EventHandler(FlashControl_SizeChanged);

            // Menu texts set in InitializeComponent are replaced here with strings from
            // MessageUtil.
            this.toolStripMenuItemCopy.Text             = MessageUtil.GetMessageString("2_3_5_0_Whiteboard_ContextMenu_Copy");
            this.toolStripMenuItemCut.Text              = MessageUtil.GetMessageString("2_3_5_0_Whiteboard_ContextMenu_Cut");
            this.toolStripMenuItemPaste.Text            = MessageUtil.GetMessageString("2_3_5_0_Whiteboard_ContextMenu_Paste");
            this.toolStripMenuItemDelete.Text           = MessageUtil.GetMessageString("2_3_5_0_Whiteboard_ContextMenu_Delete");
            this.toolStripMenuItemOrder.Text            = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Order");
            this.toolStripMenuItemTop.Text              = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Order_Top");
            this.toolStripMenuItemBottom.Text           = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Order_Bottom");
            this.toolStripMenuItemUpper.Text            = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Order_Upper");
            this.toolStripMenuItemLower.Text            = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Order_Lower");
        }

        #region 描画モードセットメソッド

        /// <summary>
        /// 描画モードをペンモードに設定します
        /// </summary>
        private void SetPenMode()
        {
            // Pen restores lineAlpha, which Marker may have replaced with markerAlpha.
            SetMode(this.flashId, FlashMode.Pen);
            SetLineMode(this.flashId, FlashLineMode.Normal);
            SetLineAlphaValue(this.flashId, this.lineAlpha);
        }

        /// <summary>
        /// 描画モードをマーカーモードに設定します
        /// </summary>
        private void SetMarkerPenMode()
        {
            // Marker uses the fadeout line mode and markerAlpha, 192 by default, instead of
            // lineAlpha.
            SetMode(this.flashId, FlashMode.Marker);
            SetLineMode(this.flashId, FlashLineMode.Fadeout);
            SetLineAlphaValue(this.flashId, this.markerAlpha);
        }

        /// <summary>
        /// 描画モードを消しゴムモードに設定します
        /// </summary>
        private void SetEraserMode()
        {
            SetMode(this.flashId, FlashMode.FreeErase);
        }

        /// <summary>
        /// 描画モードをテキストモードに設定します
        /// </summary>
        private void SetTexteMode()
        {
            SetMode(this.flashId, FlashMode.TextBox);
            // Requires textFont to be set; the four font settings are resent each time TextBox is
            // chosen.
            SetTextFont(this.flashId, this.textFont.Name);
            SetTextFontSize(this.flashId, (int)this.textFont.Size);
            SetTextBold(this.flashId, this.textFont.Bold);
            SetTextItalic(this.flashId, this.textFont.Italic);
        }

        /// <summary>
        /// 描画モードを直線モードに設定します
        /// </summary>
        private void SetLineMode()
        {
            // Line, Rectangle and Ellipse each restore lineAlpha after switching, as Pen does.
            SetMode(this.flashId, FlashMode.Line);
            SetLineAlphaValue(this.flashId, this.lineAlpha);
        }

        /// <summary>
        /// 描画モードを四角形モードに設定します
        /// </summary>
        private void SetRectangleMode()
        {
            SetMode(this.flashId, FlashMode.Rectangle);
            SetLineAlphaValue(this.flashId, this.lineAlpha);
        }

        /// <summary>
        /// 描画モードを楕円モードに設定します
        /// </summary>
        private void SetEllipseMode()
        {
            SetMode(this.flashId, FlashMode.Ellipse);
            SetLineAlphaValue(this.flashId, this.lineAlpha);
        }

        /// <summary>
        /// 描画モードを選択モードに設定します
        /// </summary>
        private void SetSelectionMode()
        {
            // Selection and Hand change only the mode, leaving the alpha as last sent.
            SetMode(this.flashId, FlashMode.Selection);
        }

        /// <summary>
        /// 描画モードをポインタモードに設定します
        /// </summary>
        private void SetHandMode()
        {
            SetMode(this.flashId, FlashMode.Pan);
        }

        /// <summary>
        /// 描画モードを編集ロックモードに設定します
        /// </summary>
        private void SetLockMode()
        {
            // Locking releases the button and clears any selection before switching to Silent. It
            // also closes an open context menu so no command can be chosen while locked.
            ReleaseMouseButton(this.flashId);
            ClearSelectObj(this.flashId);
            SetMode(this.flashId, FlashMode.Silent);
            if (contextMenuStrip.Visible)
            {
                contextMenuStrip.Close();
            }
            
        }
        #endregion

        #region FlashOperationEventHandlerから呼び出し博せるメソッド
        /// <summary>
        /// 指定パラメータ資料の指定対象の情報を取得します。
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objectXml"></param>
        /// <param name="ext"></param>
        private void Flash_OperatedCopy(string status, string objectXml, string ext)
        {
            // objectCopyed is set before ext is read. A null ext throws on Length, and the catch
            // in Flash_Operate logs it.
            this.objectCopyed = true;
            if (ext.Length > 0)
            {
                // A non-empty ext goes onto the clipboard. An empty one clears it, so the next
                // PasteObject falls back to the renderer's own copied object instead of old
                // clipboard text.
                Clipboard.SetText(ext);
            }
            else
            {
                Clipboard.Clear();
            }
            // Focus returns to the renderer, and Paste is enabled in the menu right away.
            SetInputFocus(this.flashId);
            this.toolStripMenuItemPaste.Enabled = true;
        }

        /// <summary>
        /// 指定パラメータ資料の指定対象の情報を取得します。
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objectXml"></param>
        /// <param name="ext"></param>
        private void Flash_OperatedCut(string status, string objectXml, string ext)
        {
            // A cut only records that something can be pasted; the clipboard is left as it is.
            this.objectCopyed = true;
            this.toolStripMenuItemPaste.Enabled = true;
        }

        /// <summary>
        /// 指定パラメータ資料の指定対象の情報を取得します。
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objectXml"></param>
        /// <param name="ext"></param>
        private void Flash_OperatedPaste(string status, string objectXml, string ext)
        {
        }

        /// <summary>
        /// 指定パラメータ資料の指定対象の情報を取得します。
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objectXml"></param>
        /// <param name="ext"></param>
        private void Flash_OperatedMoveTop(string status, string objectXml, string ext)
        {
            // Each move handler forwards the status and XML to OperationNotify with its own
            // MoveType.
            this.OperationNotify(status, MoveType.Top, objectXml);
        }

        /// <summary>
        /// 指定パラメータ資料の指定対象の情報を取得します。
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objectXml"></param>
        /// <param name="ext"></param>
        private void Flash_OperatedMoveBottom(string status, string objectXml, string ext)
        {
            this.OperationNotify(status, MoveType.Bottom, objectXml);
        }

        /// <summary>
        /// 指定パラメータ資料の指定対象の情報を取得します。
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objectXml"></param>
        /// <param name="ext"></param>
        private void Flash_OperatedMoveUpper(string status, string objectXml, string ext)
        {
            this.OperationNotify(status, MoveType.Upper, objectXml);
        }

        /// <summary>
        /// 指定パラメータ資料の指定対象の情報を取得します。
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objectXml"></param>
        /// <param name="ext"></param>
        private void Flash_OperatedMoveLower(string status, string objectXml, string ext)
        {
            this.OperationNotify(status, MoveType.Lower, objectXml);
        }

        /// <summary>
        /// 指定パラメータ資料の指定対象の情報を取得します。
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objectXml"></param>
        /// <param name="ext"></param>
        private void Flash_OperatedDrawCapture(string status, string objectXml, string ext)
        {
            // Built only when there is a subscriber. Page and user come from currentPage and
            // userId rather than the callback, and ext is passed as the image. A non-integer
            // status makes Int32.Parse throw, which Flash_Operate logs.
            if (this.FlashDraw != null)
            {
                FlashDrawEventArgs arg = new FlashDrawEventArgs();
                arg.Status = Int32.Parse(status);
                arg.Descriptor = DESCRIPTOR_SHARE;
                arg.DocId = this.currentPage.DocId;
                arg.PageNum = this.currentPage.PageNum;
                arg.UserId = this.userId;
                arg.elementType = FlashElementType.Stroke;
                arg.Object = objectXml;
                arg.image = ext;
                this.FlashDraw(this, arg);
            }
        }

        /// <summary>
        /// 指定パラメータ資料の指定対象の情報を取得します。
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objectXml"></param>
        /// <param name="ext"></param>
        private void Flash_OperatedSelection(string status, string objectXml, string ext)
        {
            // Only FlashSelectionMode.Selected counts as selected; any other value means
            // unselected. objectXml carries a mode number here, and text input begins only when it
            // parses to FlashOperationMode.Text on a selection.
            int iStatus = Int32.Parse(status);
            this.objectSelected = FlashSelectionMode.Selected.Equals((FlashSelectionMode)iStatus);

            int iMode = -1;
            if (Int32.TryParse(objectXml, out iMode) && iMode == (int)FlashOperationMode.Text && this.objectSelected)
            {
                inputingText = true;
            }
            else
            {
                inputingText = false;
            }

            // Raised for every selection callback, whether or not the state changed.
            if (this.ObjectSelectionChanged != null)
            {
                this.ObjectSelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// オブジェクトの移動・順変に伴うイベント通知
        /// </summary>
        /// <param name="status">ステータス</param>
        /// <param name="type">移動タイプ</param>
        /// <param name="objectXml">XMLファイル１行分</param>
        private void OperationNotify(string status, MoveType type, string objectXml)
        {
            // The status must parse as an integer; nothing is built when there is no subscriber.
            if (this.FlashOperate != null)
            {
                FlashOperateEventArgs arg = new FlashOperateEventArgs();
                arg.Status = Int32.Parse(status);
                arg.ObjectXml = objectXml;
                arg.Type = type;
                this.FlashOperate(this, arg);
            }
        }
        #endregion

        #region FlashUIEventHandlerから呼び出し博せるメソッド
        /// <summary>
        /// Copy Object
        /// </summary>
        private void Flash_Copy()
        {
            // Flash_Copy, Flash_Cut, Flash_Paste and Flash_Delete go through the public commands,
            // so the lock check and button release also apply to commands raised by the renderer.
            this.CopyObject();
        }

        /// <summary>
        /// Cut Object
        /// </summary>
        private void Flash_Cut()
        {
            this.CutObject();
        }

        /// <summary>
        /// Paste Object
        /// </summary>
        private void Flash_Paste()
        {
            this.PasteObject();
        }

        /// <summary>
        /// オブジェクトの最前面へ操作。
        /// </summary>
        private void Flash_MoveTop()
        {
        }

        /// <summary>
        /// オブジェクトの最背面へ移動
        /// </summary>
        private void Flash_MoveBottom()
        {
        }

        /// <summary>
        /// オブジェクトを前面へ操作。
        /// </summary>
        private void Flash_MoveUpper()
        {
        }

        /// <summary>
        /// オブジェクトを背面へ操作。
        /// </summary>
        private void Flash_MoveLower()
        {
        }

        /// <summary>
        /// 周辺領域を含む指定矩形範囲をとらえ、PNG形式の画像を生成
        /// </summary>
        private void Flash_DrawCapture()
        {
        }

        /// <summary>
        /// 選択モード
        /// </summary>
        private void Flash_Selection()
        {
        }

        /// <summary>
        /// 描画されたオブジェクトの削除
        /// </summary>
        private void Flash_Delete()
        {
            this.DeleteObject();
        }
        #endregion

        #region Flashから呼ばれ博すレメソッド

        /// <summary>
        /// FlashのInitializeが終了した場合に呼ばれ博す。
        /// </summary>
        /// <param name="p">フラッシュID</param>
        /// <param name="status">ステータス</param>
        private void Flash_Initialized(IntPtr p, int status)
        {
            // The wrapper's status is passed on unchanged.
            FlashStatusEventArgs e = new FlashStatusEventArgs();
            e.Status = status;

            if (this.FlashInitialized != null)
            {
                this.FlashInitialized(this, e);
            }

            // The capture folder and selection area are sent after subscribers run, so values set
            // inside a FlashInitialized handler are included.
            SetFolderPath(this.flashId, this.captureFolder);
            SetSelectArea(this.flashId, this.selectionAreaSize.X, this.selectionAreaSize.Y);
        }

        /// <summary>
        /// Flashのページ表示が成了した場合に呼ばれます。
        /// </summary>
        /// <param name="p">フラッシュID</param>
        /// <param name="status">ステータス</param>
        private void Flash_ShowPageData(IntPtr p, int status)
        {
            FlashStatusEventArgs e = new FlashStatusEventArgs();
            e.Status = status;

            if (this.FlashShowPage != null)
            {
                this.FlashShowPage(this, e);
            }
        }

        /// <summary>
        /// データ描画時に呼ばれます
        /// </summary>
        /// <param name="p">フラッシュID</param>
        /// <param name="docId">文書ID</param>
        /// <param name="pageNum">ページ番号</param>
        /// <param name="descriptor">リソース名</param>
        /// <param name="userId">ユーザー識別子</param>
        /// <param name="stroke">描画される線</param>
        /// <param name="elementType">要素種別</param>
        private void Flash_Draw(IntPtr p, string docId, string pageNum, string descriptor, string userId, string stroke, int elementType)
        {
            // pageNum arrives as a string. "3" becomes 3, while any value that fails to parse
            // drops the whole draw notification with no event.
            int iPageNum = 0;
            try
            {
                iPageNum = Int32.Parse(pageNum);
            }
            catch
            {
                return;
            }
            FlashDrawEventArgs e = new FlashDrawEventArgs();
            e.DocId = docId;
            e.PageNum = iPageNum;
            e.Descriptor = descriptor;
            e.UserId = userId;
            e.Object = stroke;
            // elementType is cast to FlashElementType with no range check. Unlike
            // Flash_OperatedDrawCapture, this path leaves Status and image unset.
            e.elementType = (FlashElementType)elementType;

            if (this.FlashDraw != null)
            {
                this.FlashDraw(this, e);
            }
        }

        /// <summary>
        /// 左クリックダウン時に呼ばれ博す
        /// </summary>
        /// <param name="p">フラッシュID</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        private void Flash_LButtonDown(IntPtr p, int x, int y)
        {
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            // Renderer clicks are re-raised as the control's own MouseDown, so
            // FlashControl_MouseDown and outside subscribers see them with the reported
            // coordinates.
            this.OnMouseDown(args);
        }

        /// <summary>
        /// 左クリック左ボタンアップ時に呼ばれ博す
        /// </summary>
        /// <param name="p">フラッシュID</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        private void Flash_LButtonUp(IntPtr p, int x, int y)
        {
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            // Reported as MouseUp with the same single left click.
            this.OnMouseUp(args);
        }

        /// <summary>
        /// エラー時に呼ばれ博す
        /// </summary>
        /// <param name="p">フラッシュID</param>
        private void Flash_Error(IntPtr p)
        {
            if (this.FlashError != null)
            {
                // Carries no detail; subscribers learn only that an error occurred.
                this.FlashError(this, new EventArgs());
            }
        }

        /// <summary>
        /// 操作メソッド
        /// </summary>
        /// <param name="p">フラッシュID</param>
        /// <param name="mode">オブジェクト操作モード</param>
        /// <param name="status">指定パラメータ資料の指定対象の情報を取得</param>
        /// <param name="objectXml">移動処理を行うオブジェクトのXML</param>
        /// <param name="ext">テキスト操作で写す文字列</param>
        private void Flash_Operate(IntPtr p, FlashOperationMode mode, string status, string objectXml, string ext)
        {
            try
            {
                FlashOperationHandler method = null;
                // Modes without an entry are ignored. Any exception from a handler, such as a
                // failed Int32.Parse, is logged and not rethrown into the native caller.
                if (this.operationMethods.TryGetValue(mode, out method))
                {
                    method(status, objectXml, ext);
                }
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// UIイベント
        /// </summary>
        /// <param name="p">フラッシュID</param>
        /// <param name="mode">データ変更通知の引き金となるFlashのUI操作種別</param>
        /// <param name="x">通知される X座標</param>
        /// <param name="y">通知される Y座標</param>
        private void Flash_FlashUIEvent(IntPtr p, FlashOperationMode mode, int x, int y)
        {
            // Every UI event is dropped while locked, right clicks included.
            if (this.isLocked)
            {
                return;
            }
            if (mode == FlashOperationMode.RButtonDown)
            {
                // A right press becomes a right MouseDown, which FlashControl_MouseDown turns into
                // the context menu at x, y.
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Right, 1, x, y, 0);
                this.OnMouseDown(e);
            }
            else
            {
                MethodInvoker method = null;
                if (this.flashUIEventMethods.TryGetValue(mode, out method))
                {
                    method();
                }
            }
        }
        #endregion
        #endregion

        #region プライベートイベントハンドラ
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Cancels any opening while locked, and a second opening while the menu is already
            // shown.
            if (contextMenuStrip.Visible || this.isLocked)
            {
                //ロック中またはコンテキストメニューが表示された状態ならメニュー非表示
                e.Cancel = true;
            }
            else
            {
                // Copy, Cut, Order and Delete follow ObjectSelected, which includes text being
                // typed; Paste follows ObjectCopyed, which includes clipboard text.
                this.toolStripMenuItemCopy.Enabled = this.ObjectSelected;
                this.toolStripMenuItemCut.Enabled = this.ObjectSelected;
                this.toolStripMenuItemOrder.Enabled = this.ObjectSelected;
                this.toolStripMenuItemDelete.Enabled = this.ObjectSelected;
                this.toolStripMenuItemPaste.Enabled = this.ObjectCopyed;

                //コンテキストメニューを表示している間はデフォルトのカーソル表示を行う
                SetDefaultCursorVisible(flashId, true);
            }
        }

        private void contextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            //コンテキストメニュー終了時にデフォルトのカーソル表示オフ
            SetDefaultCursorVisible(flashId, false);
        }

        private void toolStripMenuItemCopy_Click(object sender, EventArgs e)
        {
            this.CopyObject();
        }

        private void toolStripMenuItemCut_Click(object sender, EventArgs e)
        {
            this.CutObject();
        }

        private void toolStripMenuItemPaste_Click(object sender, EventArgs e)
        {
            this.PasteObject();
        }

        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            this.DeleteObject();
        }

        private void toolStripMenuOrder_Click(object sender, EventArgs e)
        {
            // Tag holds the MoveType set in InitializeComponent for the four order items; an item
            // without one would fail this cast.
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            MoveType type = (MoveType)item.Tag;
            this.GetReplaceZOrderInfo(type);
        }

        private void FlashControl_SizeChanged(object sender, EventArgs e)
        {
            // Fills the whole control from the origin. This handler is attached only in
            // Initialize, after the renderer exists.
            FlashResize(this.flashId, 0, 0, this.Width, this.Height);
        }

        /// <summary>
        /// Handles both real mouse presses and those re-raised from renderer callbacks.
        /// </summary>
        private void FlashControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && !this.isLocked)
            {
                // A right press opens the menu at the click point unless locked;
                // contextMenuStrip_Opening may still cancel it.
                contextMenuStrip.Show(this, new Point(e.X, e.Y));
            }

            //入力文字判定処理
            if (e.Button == MouseButtons.Left && !this.isLocked && this.tool == WhiteboardToolType.TextBox)
            {
                // A left press in TextBox mode is taken as the start of text input, which makes
                // ObjectSelected true.
                this.inputingText = true;
            }
        }

        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Focus goes back to the renderer whenever the menu closes, whether or not an item was
            // chosen.
            SetInputFocus(this.flashId);
        }
        #endregion

        #region デザイナで生成したコード
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the context menu and its items through components; the native renderer is
            // destroyed in OnHandleDestroyed, not here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components                 = new System.ComponentModel.Container();
            this.contextMenuStrip           = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCopy      = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCut       = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPaste     = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDelete    = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator         = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemOrder     = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTop       = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemBottom    = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemUpper     = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLower     = new System.Windows.Forms.ToolStripMenuItem();

            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripMenuItemCopy,
                this.toolStripMenuItemCut,
                this.toolStripMenuItemPaste,
                this.toolStripMenuItemDelete,
                this.toolStripSeparator,
                this.toolStripMenuItemOrder});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(113, 120);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStrip.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStrip_Closing);
            this.contextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(this.contextMenuStrip_Closed);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            this.toolStripMenuItemCopy.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItemCopy.Text = "コピー";
            this.toolStripMenuItemCopy.Click += new System.EventHandler(this.toolStripMenuItemCopy_Click);
            // 
            // toolStripMenuItemCut
            // 
            this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
            this.toolStripMenuItemCut.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItemCut.Text = "切り取り";
            this.toolStripMenuItemCut.Click += new System.EventHandler(this.toolStripMenuItemCut_Click);
            // 
            // toolStripMenuItemPaste
            // 
            this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
            this.toolStripMenuItemPaste.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItemPaste.Text = "貼り付け";
            this.toolStripMenuItemPaste.Click += new System.EventHandler(this.toolStripMenuItemPaste_Click);
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            this.toolStripMenuItemDelete.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItemDelete.Text = "削除";
            this.toolStripMenuItemDelete.Click += new System.EventHandler(this.toolStripMenuItemDelete_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(109, 6);
            // 
            // toolStripMenuItemOrder
            // 
            this.toolStripMenuItemOrder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripMenuItemTop,
                this.toolStripMenuItemBottom,
                this.toolStripMenuItemUpper,
                this.toolStripMenuItemLower});
            this.toolStripMenuItemOrder.Name = "toolStripMenuItemOrder";
            this.toolStripMenuItemOrder.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItemOrder.Text = "順序";
            // 
            // toolStripMenuItemTop
            // 
            this.toolStripMenuItemTop.Name = "toolStripMenuItemTop";
            this.toolStripMenuItemTop.Size = new System.Drawing.Size(140, 22);
            this.toolStripMenuItemTop.Tag = MoveType.Top;
            this.toolStripMenuItemTop.Text = "最前面へ移動";
            this.toolStripMenuItemTop.Click += new System.EventHandler(this.toolStripMenuOrder_Click);
            // 
            // toolStripMenuItemBottom
            // 
            this.toolStripMenuItemBottom.Name = "toolStripMenuItemBottom";
            this.toolStripMenuItemBottom.Size = new System.Drawing.Size(140, 22);
            this.toolStripMenuItemBottom.Tag = MoveType.Bottom;
            this.toolStripMenuItemBottom.Text = "最背面へ移動";
            this.toolStripMenuItemBottom.Click += new System.EventHandler(this.toolStripMenuOrder_Click);
            // 
            // toolStripMenuItemUpper
            // 
            this.toolStripMenuItemUpper.Name = "toolStripMenuItemUpper";
            this.toolStripMenuItemUpper.Size = new System.Drawing.Size(140, 22);
            this.toolStripMenuItemUpper.Tag = MoveType.Upper;
            this.toolStripMenuItemUpper.Text = "前面へ移動";
            this.toolStripMenuItemUpper.Click += new System.EventHandler(this.toolStripMenuOrder_Click);
            // 
            // toolStripMenuItemLower
            // 
            this.toolStripMenuItemLower.Name = "toolStripMenuItemLower";
            this.toolStripMenuItemLower.Size = new System.Drawing.Size(140, 22);
            this.toolStripMenuItemLower.Tag = MoveType.Lower;
            this.toolStripMenuItemLower.Text = "最背面へ移動";
            this.toolStripMenuItemLower.Click += new System.EventHandler(this.toolStripMenuOrder_Click);
            // 
            // this
            // 
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Multiline = true;
            this.ReadOnly = true;
            this.Size = new System.Drawing.Size(100, 19);
            this.MouseDown += new MouseEventHandler(FlashControl_MouseDown);

            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
