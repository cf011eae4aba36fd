/*
 * Builds the whiteboard's right-click menu as a drop-down of one menu item and turns clicks on its
 * entries into events that carry the chosen value. The constructor creates every fixed entry first
 * and then replaces the built-in texts with localized messages. Current state is kept only on the
 * items themselves: the checked zoom child, the checked tool child, and the width number in the
 * width item's Tag. Properties and the private Get/Set helpers read and write that state. The zoom
 * and document submenus start empty until the host calls AddZoomScale and AddDocumentList. Clicks
 * never change a check mark themselves, so after handling an event the host sets the matching
 * property.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard {
	/// <summary>
	/// ホワイトボードの右クリックメニューを管理するクラスです。
	/// </summary>
	public class WhiteboardMenu : ToolStripMenuItem {

		#region ----- Constant -----

		/// <summary>
		/// Holds the localized width caption once the constructor runs and is used as a
		/// string.Format pattern by the LineWidth setter. With the initial "{0}", a width of 5 is
		/// shown as "5 pt".
		/// </summary>
		private string lineWidthFormat = "{0}";
		/// <summary>
		/// Appended to each zoom entry's number, so a scale of 150 is shown as "150%".
		/// </summary>
		private const string PERCENT = "%";
		/// <summary>
		/// Appended to the width number before it is formatted into the width caption.
		/// </summary>
		private const string WIDTH_UNIT = " pt";
		/// <summary>
		/// Appended by the constructor to the localized texts of the register, save, font and color
		/// entries only.
		/// </summary>
		private const string DIALOG_OPEN_TEXT = "...";
		#endregion

		#region ----- Component -----

		/// <summary>
		/// The four separators split the top-level list into document, editing, drawing-setting,
		/// page/sync and toolbar groups, in the order given by the final AddRange in
		/// InitializeComponent.
		/// </summary>
		private ToolStripSeparator separatorDocumentOperation;
		private ToolStripSeparator separatorOperation;
		private ToolStripSeparator separatorTool;
		private ToolStripSeparator separatorPageOperation;
		/// <summary>
		/// Bound to Ctrl+U and forwarded as RegisterDocumentClicked.
		/// </summary>
		private ToolStripMenuItem menuItemRegisterDocument;
		private ToolStripMenuItem menuItemAddPage;
		private ToolStripMenuItem menuItemSaveDocument;
		/// <summary>
		/// Has no Click handler of its own and is bound to Ctrl+W. Its drop-down holds one entry
		/// per document, added by AddDocumentList, and each entry's Tag is a DocumentInfo.
		/// </summary>
		private ToolStripMenuItem menuItemChangeDocument;
		/// <summary>
		/// Created disabled. It stays disabled until the host sets UnselecteionEnabled.
		/// </summary>
		private ToolStripMenuItem menuItemUnselection;
		private ToolStripMenuItem menuItemDrawCapture;
		/// <summary>
		/// Its drop-down is empty until AddZoomScale fills it with entries whose Tag is an int
		/// percentage. The checked entry is the value ZoomScale returns.
		/// </summary>
		private ToolStripMenuItem menuItemZoom;
		private ToolStripMenuItem menuItemSelectFont;
		/// <summary>
		/// Its Tag holds the current width as an int, written only by the LineWidth setter, and its
		/// Text shows that width. The bold and thin children raise LineWidthChanged rather than
		/// setting a width.
		/// </summary>
		private ToolStripMenuItem menuItemSetLineWidth;
		private ToolStripMenuItem menuItemSelectColor;
		/// <summary>
		/// Nine children are tagged with a WhiteboardToolType and share ToolItem_Clicked. The
		/// separator and the erase-all entry carry no tool tag.
		/// </summary>
		private ToolStripMenuItem menuItemSelectTool;
		private ToolStripMenuItem menuItemChangePage;
		private ToolStripMenuItem menuItemLock;
		private ToolStripMenuItem menuItemSynchronize;
		private ToolStripMenuItem menuItemDisplayTool;
		/// <summary>
		/// Created disabled, like the unselect entry. Its four children carry a MoveType Tag.
		/// </summary>
		private ToolStripMenuItem menuItemChangeOrder;
		private ToolStripMenuItem toolItemSelection;
		private ToolStripMenuItem toolItemHand;
		private ToolStripMenuItem toolItemLine;
		private ToolStripMenuItem toolItemRectangle;
		private ToolStripMenuItem toolItemEllipse;
		private ToolStripMenuItem toolItemTextBox;
		private ToolStripMenuItem toolItemPen;
		private ToolStripMenuItem toolItemMarker;
		private ToolStripMenuItem toolItemEraser;
		private ToolStripSeparator toolItemSeparator;
		/// <summary>
		/// Has no Tag and its own handler, so it raises AllEraseClicked instead of ToolSelected.
		/// SetTool always leaves it unchecked.
		/// </summary>
		private ToolStripMenuItem toolItemAllErase;
		private ToolStripMenuItem changePageItemHead;
		private ToolStripMenuItem changePageItemPrevious;
		private ToolStripMenuItem changePageItemNext;
		private ToolStripMenuItem changePageItemTail;
		private ToolStripMenuItem orderItemTop;
		private ToolStripMenuItem orderItemBottom;
		private ToolStripMenuItem orderItemUpper;
		private ToolStripMenuItem orderItemLower;
		/// <summary>
		/// Tagged true, while the thin entry is tagged false. LineWidthItem_Click passes that bool
		/// on as IsBold.
		/// </summary>
		private ToolStripMenuItem widthItemBold;
		private ToolStripMenuItem widthItemThin;
		#endregion	// Component

		#region ----- Constructor -----

		#region -- WhiteboardMenu --
		/// <summary>
		/// InitializeComponent must run before anything else here, because it creates every item
		/// that the following lines assign texts to. Without it, the first assignment would
		/// dereference a null field.
		/// </summary>
		public WhiteboardMenu() {
			InitializeComponent();

			// The localized text replaces the Japanese text set in InitializeComponent. The dialog
			// suffix is added only to this entry and the save, font and color entries.
			this.menuItemRegisterDocument.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_RegisterDocument") + DIALOG_OPEN_TEXT;    //資料登録
			this.menuItemAddPage.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_AddPage");                                        //ページ追加
			this.menuItemSaveDocument.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_SaveDocuemnt") + DIALOG_OPEN_TEXT;           //資料保存
			this.menuItemChangeDocument.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_ChangeDocument");                          //資料切替
			this.menuItemUnselection.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Unselection");                                 //選択解除
			this.menuItemDrawCapture.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_PasteCapture");                                //キャプチャ画像貼り付け
			this.menuItemZoom.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Zoom");                                               //ズーム
			this.menuItemSelectFont.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Font") + DIALOG_OPEN_TEXT;                     //フォント
			this.menuItemSelectTool.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools");                                       //描画ツール
			this.toolItemSelection.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools_Selection");                               //オブジェクトの選択
			this.toolItemHand.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools_Hand");                                         //手のひらツール
			this.toolItemTextBox.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools_TextBox");                                   //テキスト
			this.toolItemPen.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools_Pen");                                           //ペン
			this.toolItemMarker.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools_Marker");                                     //蛍光ペン
			this.toolItemLine.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools_Line");                                         //直線
			this.toolItemRectangle.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools_Rectangle");                               //四角形
			this.toolItemEllipse.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools_Ellipse");                                   //楕円
			this.toolItemEraser.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools_Eraser");                                     //消しゴム
			this.toolItemAllErase.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Tools_AllErase");                                 //消しゴム[全削除]
			this.menuItemSelectColor.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Color") + DIALOG_OPEN_TEXT;                    //塗りつぶしの色
			// Only the format is stored here, not the width entry's Text. That entry keeps its
			// built-in caption until the LineWidth setter is first called.
			this.lineWidthFormat = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_LineWidth");                                            //線の太さ
			this.widthItemBold.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_LineWidth_Bold");                                    //太く
			this.widthItemThin.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_LineWidth_Thin");                                    //細く
			this.menuItemChangeOrder.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Order");                                       //順序
			this.orderItemTop.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Order_Top");                                          //最前面へ移動
			this.orderItemBottom.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Order_Bottom");                                    //最背面へ移動
			this.orderItemUpper.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Order_Upper");                                      //前面へ移動
			this.orderItemLower.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Order_Lower");                                      //背面へ移動
			this.menuItemChangePage.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Page");                                         //ページめくり
			this.changePageItemHead.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Page_Head");                                    //最初のページ
			this.changePageItemPrevious.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Page_Previous");                            //前のページ
			this.changePageItemNext.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Page_Next");                                    //次のページ
			this.changePageItemTail.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Page_Tail");                                    //最後のページ
			this.menuItemSynchronize.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Synchronize");                                 //同期
			this.menuItemLock.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_Lock");                                               //ロック
			this.menuItemDisplayTool.Text = MessageUtil.GetMessageString("2_3_4_0_Whiteboard_Menu_ToolBar");                                     //ツールバー表示
		}
		#endregion	// WhiteboardMenu
		#endregion	// Constructor

		#region ----- InitializeComponent -----

		/// <summary>
		/// メニュー項目を生成・配置します。
		/// </summary>
		private void InitializeComponent() {
			this.menuItemRegisterDocument = new ToolStripMenuItem();
			this.menuItemAddPage = new ToolStripMenuItem();
			this.menuItemSaveDocument = new ToolStripMenuItem();
			this.menuItemChangeDocument = new ToolStripMenuItem();
			this.menuItemUnselection = new ToolStripMenuItem();
			this.menuItemDrawCapture = new ToolStripMenuItem();
			this.menuItemZoom = new ToolStripMenuItem();
			this.menuItemSelectFont = new ToolStripMenuItem();
			this.menuItemSetLineWidth = new ToolStripMenuItem();
			this.widthItemBold = new ToolStripMenuItem();
			this.widthItemThin = new ToolStripMenuItem();
			this.menuItemSelectColor = new ToolStripMenuItem();
			this.menuItemSelectTool = new ToolStripMenuItem();
			this.toolItemSelection = new ToolStripMenuItem();
			this.toolItemHand = new ToolStripMenuItem();
			this.toolItemLine = new ToolStripMenuItem();
			this.toolItemRectangle = new ToolStripMenuItem();
			this.toolItemEllipse = new ToolStripMenuItem();
			this.toolItemTextBox = new ToolStripMenuItem();
			this.toolItemPen = new ToolStripMenuItem();
			this.toolItemMarker = new ToolStripMenuItem();
			this.toolItemEraser = new ToolStripMenuItem();
			this.toolItemSeparator = new ToolStripSeparator();
			this.toolItemAllErase = new ToolStripMenuItem();
			this.menuItemChangePage = new ToolStripMenuItem();
			this.changePageItemHead = new ToolStripMenuItem();
			this.changePageItemPrevious = new ToolStripMenuItem();
			this.changePageItemNext = new ToolStripMenuItem();
			this.changePageItemTail = new ToolStripMenuItem();
			this.menuItemLock = new ToolStripMenuItem();
			this.menuItemSynchronize = new ToolStripMenuItem();
			this.menuItemDisplayTool = new ToolStripMenuItem();
			this.menuItemChangeOrder = new ToolStripMenuItem();
			this.orderItemTop = new ToolStripMenuItem();
			this.orderItemBottom = new ToolStripMenuItem();
			this.orderItemUpper = new ToolStripMenuItem();
			this.orderItemLower = new ToolStripMenuItem();
			this.separatorDocumentOperation = new ToolStripSeparator();
			this.separatorOperation = new ToolStripSeparator();
			this.separatorTool = new ToolStripSeparator();
			this.separatorPageOperation = new ToolStripSeparator();
			//
			// menuItemRegisterDocument
			//
			this.menuItemRegisterDocument.Name = "menuItemRegisterDocument";
			this.menuItemRegisterDocument.ShortcutKeys = Keys.Control | Keys.U;
			this.menuItemRegisterDocument.Size = new Size( 180, 22 );
			this.menuItemRegisterDocument.Text = "資料登録";
			this.menuItemRegisterDocument.Click += new EventHandler( menuItemRegisterDocument_Click );
			//
			// menuItemAddPage
			//
			this.menuItemAddPage.Name = "menuItemAddPage";
			this.menuItemAddPage.Size = new Size( 180, 22 );
			this.menuItemAddPage.Text = "ページ追加";
			this.menuItemAddPage.Click += new EventHandler( menuItemAddPage_Click );
			//
			// menuItemSaveDocument
			//
			this.menuItemSaveDocument.Name = "menuItemSaveDocument";
			this.menuItemSaveDocument.Size = new Size( 180, 22 );
			this.menuItemSaveDocument.Text = "資料保存";
			this.menuItemSaveDocument.Click += new EventHandler( menuItemSaveDocument_Click );
			//
			// menuItemChangeDocument
			//
			this.menuItemChangeDocument.Name = "menuItemChangeDocument";
			this.menuItemChangeDocument.ShortcutKeys = Keys.Control | Keys.W;
			this.menuItemChangeDocument.Size = new Size( 180, 22 );
			this.menuItemChangeDocument.Text = "資料切替";
			//
			// menuItemUnselection
			//
			this.menuItemUnselection.Enabled = false;
			this.menuItemUnselection.Name = "menuItemUnselection";
			this.menuItemUnselection.Size = new Size( 180, 22 );
			this.menuItemUnselection.Text = "選択解除";
			this.menuItemUnselection.Click += new EventHandler( menuItemUnselection_Click );
			//
			// menuItemDrawCapture
			//
			this.menuItemDrawCapture.Name = "menuItemDrawCapture";
			this.menuItemDrawCapture.Size = new Size( 180, 22 );
			this.menuItemDrawCapture.Text = "キャプチャ画像貼り付け";
			this.menuItemDrawCapture.Click += new EventHandler( menuItemDrawCapture_Click );
			//
			// menuItemZoom
			//
			this.menuItemZoom.Name = "menuItemZoom";
			this.menuItemZoom.Size = new Size( 180, 22 );
			this.menuItemZoom.Text = "ズーム";
			//
			// menuItemSelectFont
			//
			this.menuItemSelectFont.Name = "menuItemSelectFont";
			this.menuItemSelectFont.Size = new Size( 180, 22 );
			this.menuItemSelectFont.Text = "フォント";
			this.menuItemSelectFont.Click += new EventHandler( menuItemSelectFont_Click );
			//
			// menuItemSetLineWidth
			//
			this.menuItemSetLineWidth.DropDownItems.AddRange( new ToolStripItem[] {
				this.widthItemBold,
				this.widthItemThin } );
			this.menuItemSetLineWidth.Name = "menuItemSetLineWidth";
			this.menuItemSetLineWidth.Size = new Size( 180, 22 );
			this.menuItemSetLineWidth.Text = "線の太さ";
			//
			// widthItemBold
			//
			this.widthItemBold.Name = "widthItemBold";
			this.widthItemBold.Size = new Size( 88, 22 );
			this.widthItemBold.Tag = true;
			this.widthItemBold.Text = "太く";
			this.widthItemBold.Click += new EventHandler( LineWidthItem_Click );
			//
			// widthItemThin
			//
			this.widthItemThin.Name = "widthItemThin";
			this.widthItemThin.Size = new Size( 88, 22 );
			this.widthItemThin.Tag = false;
			this.widthItemThin.Text = "細く";
			this.widthItemThin.Click += new EventHandler( LineWidthItem_Click );
			//
			// menuItemSelectColor
			//
			this.menuItemSelectColor.Name = "menuItemSelectColor";
			this.menuItemSelectColor.Size = new Size( 180, 22 );
			this.menuItemSelectColor.Text = "塗りつぶしの色";
			this.menuItemSelectColor.Click += new EventHandler( menuItemSelectColor_Click );
			//
			// menuItemSelectTool
			//
			this.menuItemSelectTool.DropDownItems.AddRange( new ToolStripItem[] {
				this.toolItemSelection,
				this.toolItemHand,
				this.toolItemLine,
				this.toolItemRectangle,
				this.toolItemEllipse,
				this.toolItemTextBox,
				this.toolItemPen,
				this.toolItemMarker,
				this.toolItemEraser,
				this.toolItemSeparator,
				this.toolItemAllErase } );
			this.menuItemSelectTool.Name = "menuItemSelectTool";
			this.menuItemSelectTool.Size = new Size( 180, 22 );
			this.menuItemSelectTool.Text = "描画ツール";
			//
			// toolItemSelection
			//
			this.toolItemSelection.Name = "toolItemSelection";
			this.toolItemSelection.Size = new Size( 155, 22 );
			this.toolItemSelection.Tag = WhiteboardToolType.Selection;
			this.toolItemSelection.Text = "オブジェクトの選択";
			this.toolItemSelection.Click += new EventHandler( ToolItem_Clicked );
			//
			// toolItemHand
			//
			this.toolItemHand.Name = "toolItemHand";
			this.toolItemHand.Size = new Size( 155, 22 );
			this.toolItemHand.Tag = WhiteboardToolType.Hand;
			this.toolItemHand.Text = "手のひらツール";
			this.toolItemHand.Click += new EventHandler( ToolItem_Clicked );
			//
			// toolItemLine
			//
			this.toolItemLine.Name = "toolItemLine";
			this.toolItemLine.Size = new Size( 155, 22 );
			this.toolItemLine.Tag = WhiteboardToolType.Line;
			this.toolItemLine.Text = "直線";
			this.toolItemLine.Click += new EventHandler( ToolItem_Clicked );
			//
			// toolItemRectangle
			//
			this.toolItemRectangle.Name = "toolItemRectangle";
			this.toolItemRectangle.Size = new Size( 155, 22 );
			this.toolItemRectangle.Tag = WhiteboardToolType.Rectangle;
			this.toolItemRectangle.Text = "四角形";
			this.toolItemRectangle.Click += new EventHandler( ToolItem_Clicked );
			//
			// toolItemEllipse
			//
			this.toolItemEllipse.Name = "toolItemEllipse";
			this.toolItemEllipse.Size = new Size( 155, 22 );
			this.toolItemEllipse.Tag = WhiteboardToolType.Ellipse;
			this.toolItemEllipse.Text = "楕円";
			this.toolItemEllipse.Click += new EventHandler( ToolItem_Clicked );
			//
			// toolItemTextBox
			//
			this.toolItemTextBox.Name = "toolItemTextBox";
			this.toolItemTextBox.Size = new Size( 155, 22 );
			this.toolItemTextBox.Tag = WhiteboardToolType.TextBox;
			this.toolItemTextBox.Text = "テキスト";
			this.toolItemTextBox.Click += new EventHandler( ToolItem_Clicked );
			//
			// toolItemPen
			//
			this.toolItemPen.Name = "toolItemPen";
			this.toolItemPen.Size = new Size( 155, 22 );
			this.toolItemPen.Tag = WhiteboardToolType.Pen;
			this.toolItemPen.Text = "ペン";
			this.toolItemPen.Click += new EventHandler( ToolItem_Clicked );
			//
			// toolItemMarker
			//
			this.toolItemMarker.Name = "toolItemMarker";
			this.toolItemMarker.Size = new Size( 155, 22 );
			this.toolItemMarker.Tag = WhiteboardToolType.Marker;
			this.toolItemMarker.Text = "蛍光ペン";
			this.toolItemMarker.Click += new EventHandler( ToolItem_Clicked );
			//
			// toolItemEraser
			//
			this.toolItemEraser.Name = "toolItemEraser";
			this.toolItemEraser.Size = new Size( 155, 22 );
			this.toolItemEraser.Tag = WhiteboardToolType.Eraser;
			this.toolItemEraser.Text = "消しゴム";
			this.toolItemEraser.Click += new EventHandler( ToolItem_Clicked );
			//
			// toolItemSeparator
			//
			this.toolItemSeparator.Name = "toolItemSeparator";
			this.toolItemSeparator.Size = new Size( 152, 6 );
			//
			// toolItemAllErase
			//
			this.toolItemAllErase.Name = "toolItemAllErase";
			this.toolItemAllErase.Size = new Size( 155, 22 );
			this.toolItemAllErase.Text = "消しゴム[全削除]";
			this.toolItemAllErase.Click += new EventHandler( toolItemAllErase_Click );
			//
			// menuItemChangePage
			//
			this.menuItemChangePage.DropDownItems.AddRange( new ToolStripItem[] {
				this.changePageItemHead,
				this.changePageItemPrevious,
				this.changePageItemNext,
				this.changePageItemTail } );
			this.menuItemChangePage.Name = "menuItemChangePage";
			this.menuItemChangePage.Size = new Size( 180, 22 );
			this.menuItemChangePage.Text = "ページめくり";
			//
			// changePageItemHead
			//
			this.changePageItemHead.Name = "changePageItemHead";
			this.changePageItemHead.Size = new Size( 134, 22 );
			this.changePageItemHead.Tag = ChangePageType.Head;
			this.changePageItemHead.Text = "最初のページ";
			this.changePageItemHead.Click += new EventHandler( ChangePageItem_Click );
			//
			// changePageItemPrevious
			//
			this.changePageItemPrevious.Name = "changePageItemPrevious";
			this.changePageItemPrevious.Size = new Size( 134, 22 );
			this.changePageItemPrevious.Tag = ChangePageType.Previous;
			this.changePageItemPrevious.Text = "前のページ";
			this.changePageItemPrevious.Click += new EventHandler( ChangePageItem_Click );
			//
			// changePageItemNext
			//
			this.changePageItemNext.Name = "changePageItemNext";
			this.changePageItemNext.Size = new Size( 134, 22 );
			this.changePageItemNext.Tag = ChangePageType.Next;
			this.changePageItemNext.Text = "次のページ";
			this.changePageItemNext.Click += new EventHandler( ChangePageItem_Click );
			//
			// changePageItemTail
			//
			this.changePageItemTail.Name = "changePageItemTail";
			this.changePageItemTail.Size = new Size( 134, 22 );
			this.changePageItemTail.Tag = ChangePageType.Tail;
			this.changePageItemTail.Text = "最後のページ";
			this.changePageItemTail.Click += new EventHandler( ChangePageItem_Click );
			//
			// menuItemLock
			//
			this.menuItemLock.Name = "menuItemLock";
			this.menuItemLock.Size = new Size( 180, 22 );
			this.menuItemLock.Text = "ロック";
			this.menuItemLock.Click += new EventHandler( menuItemLock_Click );
			//
			// menuItemSynchronize
			//
			this.menuItemSynchronize.Checked = true;
			this.menuItemSynchronize.CheckState = CheckState.Checked;
			this.menuItemSynchronize.Name = "menuItemSynchronize";
			this.menuItemSynchronize.Size = new Size( 180, 22 );
			this.menuItemSynchronize.Text = "同期";
			this.menuItemSynchronize.Click += new EventHandler( menuItemSynchronize_Click );
			//
			// menuItemDisplayTool
			//
			this.menuItemDisplayTool.Checked = true;
			this.menuItemDisplayTool.CheckState = CheckState.Checked;
			this.menuItemDisplayTool.Name = "menuItemDisplayTool";
			this.menuItemDisplayTool.ShortcutKeys = Keys.Control | Keys.T;
			this.menuItemDisplayTool.Size = new Size( 180, 22 );
			this.menuItemDisplayTool.Text = "ツールバー表示";
			this.menuItemDisplayTool.Click += new EventHandler( menuItemDisplayTool_Click );
			//
			// menuItemChangeOrder
			//
			this.menuItemChangeOrder.DropDownItems.AddRange( new ToolStripItem[] {
				this.orderItemTop,
				this.orderItemBottom,
				this.orderItemUpper,
				this.orderItemLower } );
			this.menuItemChangeOrder.Enabled = false;
			this.menuItemChangeOrder.Name = "menuItemChangeOrder";
			this.menuItemChangeOrder.Size = new Size( 180, 22 );
			this.menuItemChangeOrder.Text = "順序";
			//
			// orderItemTop
			//
			this.orderItemTop.Name = "orderItemTop";
			this.orderItemTop.Size = new Size( 140, 22 );
			this.orderItemTop.Tag = MoveType.Top;
			this.orderItemTop.Text = "最前面へ移動";
			this.orderItemTop.Click += new EventHandler( OrderChangeItem_Click );
			//
			// orderItemBottom
			//
			this.orderItemBottom.Name = "orderItemBottom";
			this.orderItemBottom.Size = new Size( 140, 22 );
			this.orderItemBottom.Tag = MoveType.Bottom;
			this.orderItemBottom.Text = "最背面へ移動";
			this.orderItemBottom.Click += new EventHandler( OrderChangeItem_Click );
			//
			// orderItemUpper
			//
			this.orderItemUpper.Name = "orderItemUpper";
			this.orderItemUpper.Size = new Size( 140, 22 );
			this.orderItemUpper.Tag = MoveType.Upper;
			this.orderItemUpper.Text = "前面へ移動";
			this.orderItemUpper.Click += new EventHandler( OrderChangeItem_Click );
			//
			// orderItemLower
			//
			this.orderItemLower.Name = "orderItemLower";
			this.orderItemLower.Size = new Size( 140, 22 );
			this.orderItemLower.Tag = MoveType.Lower;
			this.orderItemLower.Text = "背面へ移動";
			this.orderItemLower.Click += new EventHandler( OrderChangeItem_Click );
			//
			// separatorDocumentOperation
			//
			this.separatorDocumentOperation.Name = "separatorDocumentOperation";
			this.separatorDocumentOperation.Size = new Size( 177, 6 );
			//
			// separatorOperation
			//
			this.separatorOperation.Name = "separatorOperation";
			this.separatorOperation.Size = new Size( 177, 6 );
			//
			// separatorTool
			//
			this.separatorTool.Name = "separatorTool";
			this.separatorTool.Size = new Size( 177, 6 );
			//
			// separatorPageOperation
			//
			this.separatorPageOperation.Name = "separatorPageOperation";
			this.separatorPageOperation.Size = new Size( 177, 6 );
			//
			// WhiteboardMenu
			//
			this.DropDownItems.AddRange( new ToolStripItem[] {
				this.menuItemRegisterDocument,
				this.menuItemAddPage,
				this.menuItemSaveDocument,
				this.menuItemChangeDocument,
				this.separatorDocumentOperation,
				this.menuItemUnselection,
				this.menuItemDrawCapture,
				this.menuItemZoom,
				this.separatorOperation,
				this.menuItemSelectFont,
				this.menuItemSelectTool,
				this.menuItemSelectColor,
				this.menuItemSetLineWidth,
				this.menuItemChangeOrder,
				this.separatorTool,
				this.menuItemChangePage,
				this.menuItemSynchronize,
				this.menuItemLock,
				this.separatorPageOperation,
				this.menuItemDisplayTool } );
		}
		#endregion	// InitializeComponent

		#region ----- Event -----

		#region -- RegisterDocumentClicked --
		/// <summary>
		/// 資料登録が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler RegisterDocumentClicked;
		#endregion // RegisterDocumentClicked

		#region -- AddPageClicked --
		/// <summary>
		/// ページ追加が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler AddPageClicked;
		#endregion // AddPageClicked

		#region -- SaveDocumentCliked --
		/// <summary>
		/// 資料保存が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler SaveDocumentCliked;
		#endregion // SaveDocumentCliked

		#region -- DocumentSelected --
		/// <summary>
		/// 資料一覧から資料が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler<DocumentEventArgs> DocumentSelected;
		#endregion // DocumentSelected

		#region -- UnselectionClieked --
		/// <summary>
		/// 選択解除が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler UnselectionClieked;
		#endregion // UnselectionClieked

		#region -- DrawCaptureImageClicked --
		/// <summary>
		/// キャプチャ画像貼り付けが選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler DrawCaptureImageClicked;
		#endregion // DrawCaptureImageClicked

		#region -- ZoomChanged --
		/// <summary>
		/// 表示倍率が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler<ZoomEventArgs> ZoomChanged;
		#endregion // ZoomChanged

		#region -- SelectFontClicked --
		/// <summary>
		/// フォント選択が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler SelectFontClicked;
		#endregion // SelectFontClicked

		#region -- LineWidthChanged --
		/// <summary>
		/// 線の太さが選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler<LineWidthEventArgs> LineWidthChanged;
		#endregion // LineWidthChanged

		#region -- SelectColorClicked --
		/// <summary>
		/// 色選択が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler SelectColorClicked;
		#endregion // SelectColorClicked

		#region -- ToolSelected --
		/// <summary>
		/// 描画ツールが選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler<ToolEventArgs> ToolSelected;
		#endregion	// ToolSelected

		#region -- AllEraseClicked --
		/// <summary>
		/// 消しゴム[全削除]が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler AllEraseClicked;
		#endregion // AllEraseClicked

		#region -- PageChanged --
		/// <summary>
		/// ページめくりが選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler<PageChangedEventArgs> PageChanged;
		#endregion // PageChanged

		#region -- OrderChanged --
		/// <summary>
		/// 順序が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler<OrderChangedEventArgs> OrderChanged;
		#endregion // OrderChanged

		#region -- LockChanged --
		/// <summary>
		/// ロックが選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler LockChanged;
		#endregion // LockChanged

		#region -- SynchronizationChanged --
		/// <summary>
		/// 同期が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler SynchronizationChanged;
		#endregion // SynchronizationChanged

		#region -- ToolDisplayChanged --
		/// <summary>
		/// ツールバー表示が選択された際に呼び出されるイベントハンドラです。
		/// </summary>
		public event EventHandler ToolDisplayChanged;
		#endregion // ToolDisplayChanged

		#endregion	// Event

		#region ----- Property -----

		/// <summary>
		/// LineWidthを取得・設定します。
		/// </summary>
		public int LineWidth {
			// Returns 3 until the setter has stored a width in the Tag. After that, it unboxes
			// whatever int was last set.
			get {
				int lineWidth = 3;
				if( this.menuItemSetLineWidth != null && this.menuItemSetLineWidth.Tag != null ) {
					lineWidth = (int)this.menuItemSetLineWidth.Tag;
				}
				return lineWidth;
			}
			set {
				// The number and unit are joined into one string first, then placed into the
				// localized pattern. For example, 5 becomes "5 pt", and the pattern "{0}" gives
				// the caption "5 pt".
				this.menuItemSetLineWidth.Text = string.Format(lineWidthFormat, (value + WIDTH_UNIT));
				// The Tag is what the getter reads back, so the displayed caption and the returned
				// width always come from the same value.
				this.menuItemSetLineWidth.Tag = value;
			}
		}

		/// <summary>
		/// 表示倍率を取得・設定します。
		/// </summary>
		public int ZoomScale {
			// Reads the check marks of the zoom submenu through GetZoomScale. It is not a stored
			// field.
			get {
				return GetZoomScale();
			}
			// Checks only the entry whose Tag equals the value. If no entry matches, none stays
			// checked, and the getter then falls back to 100.
			set {
				SetZoomScale(value);
			}
		}

		/// <summary>
		/// 描画ツールを取得・設定します。
		/// </summary>
		public WhiteboardToolType SelectedTool {
			// Both accessors work on the check marks of the tool submenu through GetTool and
			// SetTool.
			get {
				return GetTool();
			}
			set {
				SetTool(value);
			}
		}

		#region -- RegisterDocumentEnabled --
		/// <summary>
		/// 資料登録の有効/無効を取得・設定します。
		/// </summary>
		public bool RegisterDocumentEnabled {
			get {
				return this.menuItemRegisterDocument.Enabled;
			}
			set {
				this.menuItemRegisterDocument.Enabled = value;
			}
		}
		#endregion // RegisterDocumentEnabled

		#region -- AddPageEnabled --
		/// <summary>
		/// ページ追加の有効/無効を設定します。
		/// </summary>
		public bool AddPageEnabled {
			get {
				return this.menuItemAddPage.Enabled;
			}
			set {
				this.menuItemAddPage.Enabled = value;
			}
		}
		#endregion // AddPageEnabled

		#region -- SaveDocumentEnabled --
		/// <summary>
		/// 資料保存の有効/無効を設定します。
		/// </summary>
		public bool SaveDocumentEnabled {
			get {
				return this.menuItemSaveDocument.Enabled;
			}
			set {
				this.menuItemSaveDocument.Enabled = value;
			}
		}
		#endregion // SaveDocumentEnabled

		#region -- ChangeDocumentEnabled --
		/// <summary>
		/// 資料切替の有効/無効を設定します。
		/// </summary>
		public bool ChangeDocumentEnabled {
			get {
				return this.menuItemChangeDocument.Enabled;
			}
			set {
				this.menuItemChangeDocument.Enabled = value;
				// Disables the drop-down along with the parent entry, so the submenu of documents
				// follows the parent's enabled state.
				this.menuItemChangeDocument.DropDown.Enabled = value;
			}
		}
		#endregion // ChangeDocumentEnabled

		#region -- UnselecteionEnabled --
		/// <summary>
		/// 選択解除の有効/無効を設定します。
		/// </summary>
		public bool UnselecteionEnabled {
			get {
				return this.menuItemUnselection.Enabled;
			}
			set {
				this.menuItemUnselection.Enabled = value;
			}
		}
		#endregion // UnselectionEnabled

		#region -- DrawCaptureImageEnabled --
		/// <summary>
		/// キャプチャ画像貼り付けの有効/無効を設定します。
		/// </summary>
		public bool DrawCaptureImageEnabled {
			get {
				return this.menuItemDrawCapture.Enabled;
			}
			set {
				this.menuItemDrawCapture.Enabled = value;
			}
		}
		#endregion // DrawCaptureImageEnabled

		#region -- SelectFontEnabled --
		/// <summary>
		/// フォント選択の有効/無効を設定します。
		/// </summary>
		public bool SelectFontEnabled {
			get {
				return this.menuItemSelectFont.Enabled;
			}
			set {
				this.menuItemSelectFont.Enabled = value;
			}
		}
		#endregion // SelectFontEnabled

		#region -- LineWidthEnabled --
		/// <summary>
		/// 線の太さ選択の有効/無効を設定します。
		/// </summary>
		public bool LineWidthEnabled {
			get {
				return this.menuItemSetLineWidth.Enabled;
			}
			set {
				this.menuItemSetLineWidth.Enabled = value;
				// Disables both the width entry and its bold/thin drop-down together.
				this.menuItemSetLineWidth.DropDown.Enabled = value;
			}
		}
		#endregion // LineWidthEnabled

		#region -- SelectColorEnabled --
		/// <summary>
		/// 色選択の有効/無効を設定します。
		/// </summary>
		public bool SelectColorEnabled {
			get {
				return this.menuItemSelectColor.Enabled;
			}
			set {
				this.menuItemSelectColor.Enabled = value;
			}
		}
		#endregion // SelectColorEnabled

		#region -- ToolEnabled --
		/// <summary>
		/// 描画ツールの有効/無効を設定します。
		/// </summary>
		public bool ToolEnabled {
			get {
				return this.menuItemSelectTool.Enabled;
			}
			set {
				this.menuItemSelectTool.Enabled = value;
				// Disables both the tool entry and its drop-down, which holds every tool entry and
				// the erase-all entry.
				this.menuItemSelectTool.DropDown.Enabled = value;
			}
		}
		#endregion	// ToolEnabled

		#region -- ChangePageEnabled --
		/// <summary>
		/// ページめくりの有効/無効を設定します。
		/// </summary>
		public bool ChangePageEnabled {
			get {
				return this.menuItemChangePage.Enabled;
			}
			set {
				this.menuItemChangePage.Enabled = value;
				// Disables both the page entry and its drop-down of four page moves.
				this.menuItemChangePage.DropDown.Enabled = value;
			}
		}
		#endregion

		#region -- NextPageEnabled --
		/// <summary>
		/// 次のページ選択の有効/無効を設定します。
		/// </summary>
		public bool NextPageEnabled {
			get {
				return this.changePageItemNext.Enabled;
			}
			set {
				// Last page is switched together with next page, so both forward moves are enabled
				// or disabled at once. The getter reports only the next-page entry.
				this.changePageItemNext.Enabled = value;
				this.changePageItemTail.Enabled = value;
			}
		}
		#endregion // NextPageEnabled

		#region -- PrevPageEnabled --
		/// <summary>
		/// 前ページ選択の有効/無効を設定します。
		/// </summary>
		public bool PrevPageEnabled {
			get {
				return this.changePageItemPrevious.Enabled;
			}
			set {
				// First page is switched together with previous page. The getter reads only the
				// previous-page entry.
				this.changePageItemPrevious.Enabled = value;
				this.changePageItemHead.Enabled = value;
			}
		}
		#endregion // PrevPageEnabled

		#region -- ChangeOrderEnabled --
		/// <summary>
		/// 順序変更の有効/無効を設定します。
		/// </summary>
		public bool ChangeOrderEnabled {
			get {
				return this.menuItemChangeOrder.Enabled;
			}
			set {
				this.menuItemChangeOrder.Enabled = value;
				// Disables both the order entry and its four move entries.
				this.menuItemChangeOrder.DropDown.Enabled = value;
			}
		}
		#endregion // ChangeOrderEnabled

		#region -- LockEnabled --
		/// <summary>
		/// ロックの有効/無効を設定します。
		/// </summary>
		public bool LockEnabled {
			get {
				return this.menuItemLock.Enabled;
			}
			set {
				this.menuItemLock.Enabled = value;
			}
		}
		#endregion // LockEnabled

		#region -- LockChecked --
		/// <summary>
		/// ロックのチェック状態を取得・設定します。
		/// </summary>
		public bool LockChecked {
			get {
				return this.menuItemLock.Checked;
			}
			// CheckOnClick is never set on this entry, so clicking it raises LockChanged without
			// changing the check. The host must write the new state back through this property.
			set {
				this.menuItemLock.Checked = value;
			}
		}
		#endregion // LockChecked

		#region -- SynchronizationEnabled --
		/// <summary>
		/// 同期の有効/無効を設定します。
		/// </summary>
		public bool SynchronizationEnabled {
			get {
				return this.menuItemSynchronize.Enabled;
			}
			set {
				// The synchronize entry starts checked, but clicks do not toggle it. Its check
				// changes only through SynchronizationChecked.
				this.menuItemSynchronize.Enabled = value;
			}
		}
		#endregion // SynchronizationEnabled

		#region -- MenuItemSynchronize --
		/// <summary>
		/// 同期のチェック状態を取得・設定します。
		/// </summary>
		public bool SynchronizationChecked {
			get {
				return this.menuItemSynchronize.Checked;
			}
			set {
				// Set by the host after it handles SynchronizationChanged, since the click handler
				// leaves the check untouched.
				this.menuItemSynchronize.Checked = value;
			}
		}
		#endregion // MenuItemSynchronize

		#region -- MenuItemDisplayTool --
		/// <summary>
		/// ツールバー表示のチェック状態を取得・設定します。
		/// </summary>
		public bool DisplayToolChecked {
			get {
				return this.menuItemDisplayTool.Checked;
			}
			set {
				// The toolbar entry starts checked and, like lock and synchronize, changes its
				// check only through this setter.
				this.menuItemDisplayTool.Checked = value;
			}
		}
		#endregion // MenuItemDisplayTool

		#endregion	// Property

		#region ----- Method -----

		#region -- AddDocumentList --
		/// <summary>
		/// 資料一覧を追加します。
		/// </summary>
		/// <param name="docList"></param>
		public void AddDocumentList( DocumentInfo[] docList ) {
			// Appends an entry for each document not already listed and never removes any. A null
			// array throws at this foreach.
			foreach( DocumentInfo docInfo in docList ) {
				//重複を確認
				bool isExist = false;
				// Scans the current drop-down entries for an existing entry that points to the
				// same document. For n existing and m new documents, this is about n×m
				// comparisons.
				foreach( ToolStripItem item in menuItemChangeDocument.DropDown.Items ) {
					if( item is ToolStripMenuItem ) {
						// Every menu entry in this drop-down is created below with a DocumentInfo
						// Tag, which keeps this cast valid.
						DocumentInfo savedDoc = (DocumentInfo)item.Tag;
						// Two documents count as the same only when both GId and DocId match. A
						// document with the same DocId but another GId is added as a new entry.
						if( savedDoc.GId.Equals( docInfo.GId ) && savedDoc.DocId.Equals( docInfo.DocId ) ) {
							isExist = true;
							break;
						}
					}
				}
				if( isExist ) {
					continue;
				}

				// Each new entry shows DocName and keeps the whole DocumentInfo in its Tag, which
				// the click handler later passes on.
				ToolStripMenuItem menuItem = new ToolStripMenuItem();
				menuItem.Tag = docInfo;
				menuItem.Text = docInfo.DocName;
				menuItem.Click += new EventHandler( DocumentListItem_Click );
				this.menuItemChangeDocument.DropDown.Items.AddRange( new ToolStripMenuItem[] { menuItem } );
			}
		}
		#endregion // AddDocumentList

		#region -- SetDocument --
		/// <summary>
		/// 表示中の資料を設定します。
		/// </summary>
		/// <param name="docInfo">資料情報</param>
		public void SetDocument( DocumentInfo docInfo ) {
			// Checks every entry matching the given document on both GId and DocId, and unchecks
			// all others. If the document was never added, every entry ends up unchecked.
			foreach( ToolStripItem item in menuItemChangeDocument.DropDown.Items ) {
				if( item is ToolStripMenuItem ) {
					DocumentInfo savedDoc = (DocumentInfo)item.Tag;
					if( savedDoc.GId.Equals( docInfo.GId ) && savedDoc.DocId.Equals( docInfo.DocId ) ) {
						((ToolStripMenuItem)item).Checked = true;
					}
					else {
						((ToolStripMenuItem)item).Checked = false;
					}
				}
			}
		}
		#endregion // SetDocument

		#region -- AddZoomScale --
		/// <summary>
		/// ズーム倍率のリストを追加します。
		/// </summary>
		/// <param name="scale">スケール </param>
		/// <param name="defaultValue">デフォルト値。</param>
		public void AddZoomScale( int[] scale, int defaultValue ) {
			// Builds one entry per scale in array order and appends them after any existing
			// entries. A second call therefore adds another full set.
			List<ToolStripMenuItem> menuList = new List<ToolStripMenuItem>();
			foreach( int thisScale in scale ) {
				ToolStripMenuItem menuItem = new ToolStripMenuItem();
				menuItem.Text = thisScale.ToString() + PERCENT;
				menuItem.Tag = thisScale;
				// For scale {50, 100, 200} and default 100, the entries are "50%", "100%" and
				// "200%", and only "100%" is checked. If the default is missing, none is checked,
				// and GetZoomScale returns 100.
				if( thisScale == defaultValue ) {
					menuItem.Checked = true;
				}
				menuItem.Click += new EventHandler( ZoomItem_Click );
				menuList.Add( menuItem );
			}
			menuItemZoom.DropDown.Items.AddRange( menuList.ToArray() );
		}
		#endregion // ZoomScale

		#region -- SetZoomScale --
		/// <summary>
		/// 表示倍率を設定する。
		/// </summary>
		/// <param name="scale">スケール値。</param>
		private void SetZoomScale( int scale ) {
			// Every menu entry here was created by AddZoomScale with an int Tag, so the unboxing
			// cast holds.
			foreach( ToolStripItem item in menuItemZoom.DropDown.Items ) {
				if( item is ToolStripMenuItem ) {
					if( (int)item.Tag == scale ) {
						((ToolStripMenuItem)item).Checked = true;
					}
					else {
						((ToolStripMenuItem)item).Checked = false;
					}
				}
			}
		}
		#endregion // SetZoomScale

		#region -- GetZoomScale --
		/// <summary>
		/// 表示倍率を取得する。
		/// </summary>
		/// <returns>スケール値</returns>
		private int GetZoomScale() {
			// Returns 100 when nothing is checked, for example before AddZoomScale or after
			// setting a scale that is not listed. Otherwise it returns the first checked entry's
			// scale.
			int zoom = 100;
			foreach( ToolStripItem item in menuItemZoom.DropDown.Items ) {
				if ( item is ToolStripMenuItem &&
					 ((ToolStripMenuItem)item).Checked ) {
					zoom = (int)item.Tag;
					break;
				}
			}
			return zoom;
		}
		#endregion // GetZoomScale

		#region -- SetTool --
		/// <summary>
		/// 描画ツールを設定する。
		/// </summary>
		/// <param name="type">描画ツールの種類。</param>
		private void SetTool( WhiteboardToolType type ) {
			// Separators are skipped by the type check. Boxed Equals compares the enum with each
			// Tag, so the erase-all entry, with its null Tag, is always unchecked.
			foreach( ToolStripItem item in this.menuItemSelectTool.DropDown.Items ) {
				if( item is ToolStripMenuItem ) {
					if( type.Equals( item.Tag ) ) {
						((ToolStripMenuItem)item).Checked = true;
					}
					else {
						((ToolStripMenuItem)item).Checked = false;
					}
				}
			}
		}
		#endregion	// SetTool

		#region -- GetTool --
		/// <summary>
		/// 描画ツールを取得する。
		/// </summary>
		/// <returns>描画ツールの種類</returns>
		private WhiteboardToolType GetTool() {
			// Falls back to Pen when no tool entry is checked, which is the case until
			// SelectedTool is first set. Otherwise it returns the first checked entry's tool.
			WhiteboardToolType tool = WhiteboardToolType.Pen;
			foreach( ToolStripItem item in this.menuItemSelectTool.DropDown.Items ) {
				if( item is ToolStripMenuItem &&
					((ToolStripMenuItem)item).Checked ) {
						tool = (WhiteboardToolType)item.Tag;
						break;
				}
			}
			return tool;
		}
		#endregion	// GetTool
		#endregion	// Method

		#region ----- EventHandler -----

		#region -- menuItemRegisterDocument_Click --
		/// <summary>
		/// 資料登録が選択された際の処理を行います。
		/// </summary>
		private void menuItemRegisterDocument_Click( object sender, EventArgs e ) {
			// Each plain click handler follows the same pattern: raise only if someone subscribed,
			// and pass this menu as sender with empty arguments. Subscribers cannot tell which
			// item was clicked from the sender.
			if( this.RegisterDocumentClicked != null ) {
				this.RegisterDocumentClicked.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // menuItemRegisterDocument_Click

		#region -- menuItemAddPage_Click --
		/// <summary>
		/// ページ追加が選択された際の処理を行います。
		/// </summary>
		private void menuItemAddPage_Click( object sender, EventArgs e ) {
			// Raised with this menu as sender. The add-page entry has no state of its own to
			// update.
			if( this.AddPageClicked != null ) {
				this.AddPageClicked.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // menuItemAddPage_Click

		#region -- menuItemSaveDocument_Click --
		/// <summary>
		/// 資料保存が選択された際の処理を行います。
		/// </summary>
		private void menuItemSaveDocument_Click( object sender, EventArgs e ) {
			// Forwarded as SaveDocumentCliked with empty arguments.
			if( this.SaveDocumentCliked != null ) {
				this.SaveDocumentCliked.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // menuItemSaveDocument_Click

		#region -- DocumentListItem_Click --
		/// <summary>
		/// 資料が選択された際の処理を行います。
		/// </summary>
		private void DocumentListItem_Click( object sender, EventArgs e ) {
			if( this.DocumentSelected != null ) {
				// The sender is the clicked document entry created by AddDocumentList. Its check
				// mark is not moved here, so the host should call SetDocument once the switch is
				// done.
				ToolStripMenuItem item = (ToolStripMenuItem) sender;
				DocumentEventArgs args = new DocumentEventArgs();
				args.DocInfo = (DocumentInfo)item.Tag;
				this.DocumentSelected.Invoke( this, args );
			}
		}
		#endregion // DocumentListItem_Click

		#region -- menuItemUnselection_Click --
		/// <summary>
		/// 選択解除が選択された際の処理を行います。
		/// </summary>
		private void menuItemUnselection_Click( object sender, EventArgs e ) {
			// Only reachable while the entry is enabled. It starts disabled.
			if( this.UnselectionClieked != null ) {
				this.UnselectionClieked.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // menuItemUnselection_Click

		#region -- menuItemDrawCapture_Click --
		/// <summary>
		/// キャプチャ画像貼り付けが選択された際の処理を行います。
		/// </summary>
		private void menuItemDrawCapture_Click( object sender, EventArgs e ) {
			// Forwarded as DrawCaptureImageClicked with empty arguments.
			if( this.DrawCaptureImageClicked != null ) {
				this.DrawCaptureImageClicked.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // menuItemDrawCapture_Click

		#region -- ZoomItem_Click --
		/// <summary>
		/// ズームが選択された際の処理を行います。
		/// </summary>
		private void ZoomItem_Click( object sender, EventArgs e ) {
			if( this.ZoomChanged != null ) {
				// The selected scale is read from the Tag set in AddZoomScale. The check stays on
				// the old entry until the host sets ZoomScale.
				ToolStripMenuItem item = (ToolStripMenuItem)sender;
				ZoomEventArgs args = new ZoomEventArgs();
				args.Scale = (int)item.Tag;
				this.ZoomChanged.Invoke( this, args );
			}
		}
		#endregion // ZoomItem_Click

		#region -- menuItemSelectFont_Click --
		/// <summary>
		/// フォント設定が選択された際の処理を行います。
		/// </summary>
		private void menuItemSelectFont_Click( object sender, EventArgs e ) {
			// Forwarded as SelectFontClicked with empty arguments.
			if( this.SelectFontClicked != null ) {
				this.SelectFontClicked.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // menuItemSelectFont_Click

		#region -- LineWidthItem_Click --
		/// <summary>
		/// 線の太さが選択された際の処理を行います。
		/// </summary>
		private void LineWidthItem_Click( object sender, EventArgs e ) {
			if( this.LineWidthChanged != null ) {
				ToolStripMenuItem item = (ToolStripMenuItem)sender;
				LineWidthEventArgs args = new LineWidthEventArgs();
				// Carries only a direction, true for bold and false for thin. The host computes
				// the new width and writes it back through LineWidth.
				args.IsBold = (bool)item.Tag;
				this.LineWidthChanged.Invoke( this, args );
			}
		}
		#endregion // LineWidthItem_Click

		#region -- menuItemSelectColor_Click --
		/// <summary>
		/// 色設定が選択された際の処理を行います。
		/// </summary>
		private void menuItemSelectColor_Click( object sender, EventArgs e ) {
			// Forwarded as SelectColorClicked with empty arguments.
			if( this.SelectColorClicked != null ) {
				this.SelectColorClicked.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // menuItemSelectColor_Click

		#region -- ToolItem_Clicked --
		/// <summary>
		/// 描画ツールが選択された際の処理を行います。
		/// </summary>
		private void ToolItem_Clicked( object sender, EventArgs e ) {
			if( this.ToolSelected != null ) {
				// The cast works because ToolStripMenuItem derives from ToolStripDropDownItem.
				// Only entries with a tool Tag subscribe to this handler, so the enum unboxing
				// holds.
				ToolStripDropDownItem item = (ToolStripDropDownItem)sender;
				ToolEventArgs args = new ToolEventArgs();
				args.Tool = (WhiteboardToolType)item.Tag;
				// Raised without changing the check mark. The host confirms the choice by setting
				// SelectedTool.
				this.ToolSelected( this, args );
			}
		}
		#endregion	// ToolItem_Clicked

		#region -- toolItemAllErase_Click --
		/// <summary>
		/// 消しゴム[全削除]が選択された際の処理を行います。
		/// </summary>
		private void toolItemAllErase_Click( object sende, EventArgs e ) {
			// Kept separate from the tool entries because the erase-all entry has no tool Tag to
			// pass.
			if( this.AllEraseClicked != null ) {
				this.AllEraseClicked.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // toolItemAllErase_Click

		#region -- ChangePageItem_Click --
		/// <summary>
		/// ページめくりが選択された際の処理を行います。
		/// </summary>
		private void ChangePageItem_Click( object sender, EventArgs e ) {
			if( this.PageChanged != null ) {
				// Each of the four page entries carries its ChangePageType in the Tag. The host is
				// responsible for acting on it and updating NextPageEnabled and PrevPageEnabled.
				ToolStripDropDownItem item = (ToolStripDropDownItem)sender;
				PageChangedEventArgs args = new PageChangedEventArgs();
				args.Type = (ChangePageType)item.Tag;
				this.PageChanged( this, args );
			}
		}
		#endregion // ChangePageItem_Click

		#region -- OrderChangeItem_Click --
		/// <summary>
		/// 順序変更が選択された際の処理を行います。
		/// </summary>
		private void OrderChangeItem_Click( object sender, EventArgs e ) {
			if( this.OrderChanged != null ) {
				// The MoveType comes from the Tag of one of the four order entries. These entries
				// are usable only after ChangeOrderEnabled is set to true.
				ToolStripDropDownItem item = (ToolStripDropDownItem)sender;
				OrderChangedEventArgs args = new OrderChangedEventArgs();
				args.Type = (MoveType)item.Tag;
				this.OrderChanged( this, args );
			}
		}
		#endregion // OrderChangeItem_Click

		#region -- menuItemLock_Click --
		/// <summary>
		/// ロックが選択された際の処理を行います。
		/// </summary>
		private void menuItemLock_Click( object sender, EventArgs e ) {
			// No lock state is sent with the event. The host reads or decides the state and
			// applies it through LockChecked.
			if( this.LockChanged != null ) {
				this.LockChanged.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // menuItemLock_Click

		#region -- menuItemSynchronize_Click --
		/// <summary>
		/// 同期が選択された際の処理を行います。
		/// </summary>
		private void menuItemSynchronize_Click( object sender, EventArgs e ) {
			// Raised with empty arguments. The check is changed only through
			// SynchronizationChecked.
			if( this.SynchronizationChanged != null ) {
				this.SynchronizationChanged.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // menuItemSynchronize_Click

		#region -- menuItemDisplayTool_Click --
		/// <summary>
		/// ツールバー表示が選択された際の処理を行います。
		/// </summary>
		private void menuItemDisplayTool_Click( object sender, EventArgs e ) {
			// Bound to Ctrl+T through the entry's shortcut. The host updates DisplayToolChecked
			// after handling the event.
			if( this.ToolDisplayChanged != null ) {
				this.ToolDisplayChanged.Invoke( this, new System.EventArgs() );
			}
		}
		#endregion // menuItemDisplayTool_Click

		#endregion // EventHandler
	}
}
