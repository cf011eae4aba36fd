/*
 * Keeps the board in fields guarded by sync: the document list, one DrawXmlControl per page keyed
 * "docId/page", the shown page, the shared page and the lock holder. A local request updates that
 * state, writes the page into CacheManager through WritePageCache, and raises events through
 * Raise, which goes to Parent's thread with BeginInvoke when needed. It then sends a message whose
 * fields Receive reads back in the same order. On boot, the client adds the blank whiteboard
 * document and asks the others for a catch-up. ApplyCatchup merges documents and figures from each
 * answer and replaces the shared page and the lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CALTETIX.Rtc.RtcApSdk;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	/// <summary>
	/// The meeting's whiteboard client. Every member keeps the same board: the documents
	/// (the blank "whiteboard" document and the registered ones), each page's image and drawn
	/// figures (share.xml, kept through DrawXmlControl in CacheManager's page cache), the lock
	/// and the page that synchronized members show. A change made here is applied at once and
	/// sent to the other members as a WhiteboardMessage of the matching WhiteboardMessageType;
	/// a member that joins late asks for the board (CatchupRequest). The control's events are
	/// raised on Parent's thread.
	/// </summary>
	public class WhiteboardClient : RtcApSdkClient
	{
		/// <summary>The document every meeting starts with.</summary>
		public const string WHITEBOARD_DOCID = "0";
		/// <summary>
		/// This counts registered documents only. CanRegisterDocument subtracts one for the
		/// whiteboard document, so the list can reach 11 entries.
		/// </summary>
		public const int MAX_REGISTER_DOCUMENT = 10;
		/// <summary>
		/// This limits the whiteboard document's pages only. A registered document gets as many
		/// pages as its conversion yields.
		/// </summary>
		public const int MAX_PAGE = 100;
		/// <summary>
		/// The figure XML of a fresh page: an empty root with no elements.
		/// </summary>
		private const string EMPTY_SHARE_XML = "<DrawData></DrawData>";

		/// <summary>
		/// Shared by every instance in the process, so the cache folder names differ even for
		/// clients created at the same moment.
		/// </summary>
		private static int instanceCount;

		private readonly object sync = new object();
		private readonly CacheManager cacheManager;
		private readonly List<DocumentInfo> documents = new List<DocumentInfo>();
		/// <summary>
		/// One figure set per page, created empty by GetPageDraw on first access. Every access
		/// holds sync.
		/// </summary>
		private readonly Dictionary<string, DrawXmlControl> pageDraws = new Dictionary<string, DrawXmlControl>();
		private DocumentInfo currentDocInfo = new DocumentInfo();
		private PageInfo currentPageInfo = new PageInfo();
		/// <summary>
		/// This stays null until Boot, a catch-up or a page change sets it. While it is null,
		/// ShowSyncPage does nothing.
		/// </summary>
		private PageInfo syncPageInfo;
		/// <summary>
		/// The user ID of the member holding the lock, or null when nobody holds it. IsLocked and
		/// HasLock compare it with UserID.
		/// </summary>
		private string lockUserId;
		private bool isSynchronized = true;
		private bool registeringDocument;
		/// <summary>
		/// Set only while Register converts a file, so that CancelRegisteringDocument can reach the
		/// converter from another thread.
		/// </summary>
		private DocumentToSwf documentToSwf;
		private string saveCacheFolder;

		public Control Parent;
		public UserList UserList;

		public event EventHandler<DocumentListEventArgs> DocumentListUpdated;
		public event EventHandler<DocumentEventArgs> DocumentRegistering;
		public event EventHandler<RegisterDocumentEventArgs> RegisteringProcessChanged;
		public event EventHandler<DocumentEventArgs> DocumentRegistered;
		public event EventHandler<CacheEventArgs> PageAdd;
		public event EventHandler<DocumentEventArgs> DocumentChanged;
		public event EventHandler<PageEventArgs> PageChanging;
		public event EventHandler<PageEventArgs> PageShow;
		public event EventHandler<DocumentEventArgs> DocumentInfoUpdated;
		public event EventHandler<DrawEventArgs> ObjectDrawn;
		public event EventHandler<EraseEventArgs> AllObjectErased;
		public event EventHandler<OperationEventArgs> ZOrderChanged;
		public event EventHandler LockGot;
		public event EventHandler LockReleased;
		public event EventHandler Locked;
		public event EventHandler Unlocked;
		public event EventHandler RegisterDocumentStop;
		public event EventHandler AddPageStop;
		public new event EventHandler<ErrorEventArgs> Error;

		public WhiteboardClient(string logPath) : base(logPath)
		{
			string folder = WhiteboardClientSettings.Default.ClientCacheFolder;
			// A rooted path is used as given. A relative one becomes a folder under the temp
			// directory, named from the setting, the process ID and the instance count. For
			// example, "wbcache" for the second client of process 4242 gives "wbcache_4242_2".
			if (!Path.IsPathRooted(folder))
			{
				// each client of each program on this machine keeps its own cache
				folder = Path.Combine(Path.GetTempPath(), string.Format("{0}_{1}_{2}", folder,
					System.Diagnostics.Process.GetCurrentProcess().Id, Interlocked.Increment(ref instanceCount)));
			}
			this.cacheManager = new CacheManager(folder);
			// The cache is set up before Boot is hooked, so it is ready before any page is written
			// into it.
			this.cacheManager.Initialize();
			base.Boot += new ClientBootEventHandler(this.WhiteboardClient_Boot);
		}

		#region Properties
		public DocumentInfo CurrentDocInfo { get { lock (sync) { return currentDocInfo; } } }
		public PageInfo CurrentPageInfo { get { lock (sync) { return currentPageInfo; } } }
		public string CaptureFolder { get { return cacheManager.CaptureFolder; } }

		/// <summary>Another member holds the lock.</summary>
		public bool IsLocked { get { lock (sync) { return lockUserId != null && lockUserId != UserID; } } }

		/// <summary>This user holds the lock.</summary>
		public bool HasLock { get { lock (sync) { return lockUserId != null && lockUserId == UserID; } } }

		/// <summary>This user follows the page that the members show together.</summary>
		public bool IsSynchronized
		{
			get { return isSynchronized; }
			set
			{
				// Turning this on shows the shared page at once. Turning it off keeps whatever
				// page is shown.
				isSynchronized = value;
				if (value)
				{
					ShowSyncPage();
				}
			}
		}

		public bool RegisteringDocument { get { return registeringDocument; } }

		public bool CanAddPage
		{
			get
			{
				lock (sync)
				{
					DocumentInfo wb = FindDocument(WHITEBOARD_DOCID);
					// With 99 whiteboard pages one more may be added; at 100 this is false. It is
					// also false before Boot has added the whiteboard document.
					return wb != null && wb.TotalPageNum < MAX_PAGE;
				}
			}
		}

		public bool CanRegisterDocument
		{
			// The whiteboard plus 10 registered documents makes Count 11, and 11 - 1 < 10 fails.
			// This is also false during a registration or while another member holds the lock.
			get { lock (sync) { return !registeringDocument && !IsLocked && documents.Count - 1 < MAX_REGISTER_DOCUMENT; } }
		}
		#endregion

		#region Board state
		/// <summary>
		/// Document "0", page 3 gives the key "0/3".
		/// </summary>
		private static string PageKey(string docId, int pageNum) { return docId + "/" + pageNum; }

		private DocumentInfo FindDocument(string docId)
		{
			foreach (DocumentInfo doc in documents)
			{
				if (doc.DocId == docId)
				{
					return doc;
				}
			}
			return null;
		}

		private DrawXmlControl GetPageDraw(string docId, int pageNum)
		{
			DrawXmlControl draw;
			string key = PageKey(docId, pageNum);
			// A page never drawn on gets an empty figure set here, so a lookup never finds a page
			// missing. Callers hold sync because the dictionary is shared.
			if (!pageDraws.TryGetValue(key, out draw))
			{
				draw = new DrawXmlControl();
				draw.LoadXml(EMPTY_SHARE_XML);
				pageDraws[key] = draw;
			}
			return draw;
		}

		private DocumentInfo CreateWhiteboardDocument()
		{
			// The whiteboard starts with one page and with no registering user or base file. Its
			// type is PowerPoint, which lets GetSaveDocumentInfo offer it for saving.
			DocumentInfo wb = new DocumentInfo(GroupID, WHITEBOARD_DOCID, "Whiteboard", DocumentAttribute.WHITEBOARD, 1, string.Empty, string.Empty);
			wb.Type = DocumentType.PowerPoint;
			return wb;
		}

		/// <summary>Writes the page's image (blank for the whiteboard's pages) and figures into the page cache.</summary>
		private CacheInfo WritePageCache(PageInfo pageInfo, byte[] image)
		{
			string tmp = cacheManager.TmpFolder;
			// Both files get new unique names, so a write never overwrites the files of the cache
			// entry it replaces.
			string imagePath = Path.Combine(tmp, Guid.NewGuid().ToString("N") + ".swf");
			string sharePath = Path.Combine(tmp, Guid.NewGuid().ToString("N") + ".xml");
			CacheInfo old = cacheManager.GetCacheInfo(pageInfo);
			// A null image means keep the current one, which is copied from the page's existing
			// cache entry. With no entry yet, or with an empty array, an empty image file is
			// written.
			if (image == null && old != null)
			{
				File.Copy(old.DocumentImagePath, imagePath, true);
			}
			else
			{
				File.WriteAllBytes(imagePath, image ?? new byte[0]);
			}
			lock (sync)
			{
				// The figures are saved under sync, so a figure from Receive can't change the XML
				// while it is being written.
				GetPageDraw(pageInfo.DocId, pageInfo.PageNum).Save(sharePath);
			}
			CacheInfo info = new CacheInfo();
			info.CachePageInfo = new PageInfo(pageInfo);
			info.DocumentImagePath = imagePath;
			info.ShareDrawInfoPath = sharePath;
			cacheManager.AddPageCache(info);
			// This returns the entry as CacheManager now holds it for the page, not the local info
			// object.
			return cacheManager.GetCacheInfo(pageInfo);
		}

		public CacheInfo GetCacheInfo(PageInfo pageInfo)
		{
			// The page's cache is rewritten with the current figures before it is returned, so the
			// caller gets the latest XML with the image kept so far.
			return WritePageCache(pageInfo, null);
		}

		public DocumentType GetDocumentType(FileInfo fileInfo)
		{
			// Only the extension decides, and case is ignored: "Report.PDF" gives PDF, and a file
			// without an extension gives Unknown.
			switch (fileInfo.Extension.ToLowerInvariant())
			{
				case ".doc": case ".docx": return DocumentType.Word;
				case ".ppt": case ".pptx": return DocumentType.PowerPoint;
				case ".xls": case ".xlsx": return DocumentType.Excel;
				case ".pdf": return DocumentType.PDF;
				case ".txt": return DocumentType.Text;
				default: return DocumentType.Unknown;
			}
		}
		#endregion

		#region Raising events on the control's thread
		private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
		{
			if (handler == null)
			{
				return;
			}
			// Handlers run on Parent's thread. From another thread they are queued with
			// BeginInvoke, and this returns before they run. Without a created handle, or when
			// already on that thread, they run here at once.
			if (Parent != null && Parent.IsHandleCreated && Parent.InvokeRequired)
			{
				Parent.BeginInvoke(handler, this, args);
			}
			else
			{
				handler(this, args);
			}
		}

		private void Raise(EventHandler handler)
		{
			// The plain handler is wrapped so that both kinds of event share one path to the
			// control's thread.
			Raise<EventArgs>(handler == null ? null : new EventHandler<EventArgs>(handler), EventArgs.Empty);
		}

		private void RaiseError(WhiteboardError error, object tag)
		{
			ErrorEventArgs e = new ErrorEventArgs();
			e.errorInfo.Error = error;
			e.errorInfo.Tag = tag;
			Raise(Error, e);
		}

		private void RaiseDocumentList()
		{
			DocumentListEventArgs e = new DocumentListEventArgs();
			lock (sync)
			{
				// A snapshot array, so handlers can go through it while other threads change the
				// list.
				e.DocumentList = documents.ToArray();
			}
			Raise(DocumentListUpdated, e);
		}

		private void ShowPage(PageInfo pageInfo)
		{
			PageInfo old;
			DocumentInfo doc;
			lock (sync)
			{
				doc = FindDocument(pageInfo.DocId);
				// A page outside 1..TotalPageNum, or in an unknown document, is ignored and raises
				// no event. Only a valid page replaces the shown one.
				if (doc == null || pageInfo.PageNum < 1 || pageInfo.PageNum > doc.TotalPageNum)
				{
					return;
				}
				old = currentPageInfo;
				currentPageInfo = new PageInfo(pageInfo);
			}
			// PageChanging is skipped when the previous page's DocId is empty.
			if (old.DocId.Length > 0)
			{
				PageEventArgs changing = new PageEventArgs();
				changing.PageInfo = old;
				Raise(PageChanging, changing);
			}
			// DocumentChanged fires only when the document changes. Moving from page 2 to page 3
			// of one document raises PageChanging and PageShow but not DocumentChanged.
			if (old.DocId != pageInfo.DocId)
			{
				lock (sync)
				{
					currentDocInfo = doc;
				}
				DocumentEventArgs changed = new DocumentEventArgs();
				changed.DocInfo = doc;
				Raise(DocumentChanged, changed);
			}
			PageEventArgs show = new PageEventArgs();
			show.PageInfo = new PageInfo(pageInfo);
			Raise(PageShow, show);
		}
		#endregion

		#region Requests from the control
		/// <summary>Tells the control the documents of the board.</summary>
		public void RequestGetDocumentList()
		{
			RaiseDocumentList();
		}

		/// <summary>Shows the page that the members show together.</summary>
		public void ShowSyncPage()
		{
			PageInfo page;
			lock (sync)
			{
				page = syncPageInfo;
			}
			if (page != null)
			{
				ShowPage(page);
			}
		}

		public void ChangeDocument(DocumentInfo docInfo)
		{
			// Changing the document always opens its page 1.
			ChangePage(new PageInfo(docInfo.GId, docInfo.DocId, 1));
		}

		/// <summary>Shows pageInfo; when synchronized, the other synchronized members follow.</summary>
		public void ChangePage(PageInfo pageInfo)
		{
			ShowPage(pageInfo);
			// When not synchronized, the page changes only here; the shared page and the other
			// members stay where they are.
			if (isSynchronized)
			{
				lock (sync)
				{
					syncPageInfo = new PageInfo(pageInfo);
				}
				// The fields are the document ID and then the page number, the order Receive reads
				// them under ChangePageNotify.
				SendMessage(WhiteboardMessageType.ChangePageNotify, pageInfo.DocId, pageInfo.PageNum);
			}
		}

		/// <summary>Adds a blank page to the whiteboard document and shows it.</summary>
		public void AddPage()
		{
			DocumentInfo wb;
			lock (sync)
			{
				wb = FindDocument(WHITEBOARD_DOCID);
				// The page count is checked and raised under the lock, so two calls at 99 can't
				// both pass and make 101.
				if (wb == null || wb.TotalPageNum >= MAX_PAGE)
				{
					Raise(AddPageStop);
					return;
				}
				wb.TotalPageNum++;
			}
			ApplyAddPage(wb);
			// Only the new total is sent. A receiver keeps the larger of its own count and this
			// one, so a repeated or late notice never shrinks the board: 5 here and a notice of 4
			// stays 5.
			SendMessage(WhiteboardMessageType.AddPageNotify, wb.TotalPageNum);
			// The member that added the page then moves to it; when synchronized, this moves the
			// other members too.
			ChangePage(new PageInfo(wb.GId, wb.DocId, wb.TotalPageNum));
		}

		private void ApplyAddPage(DocumentInfo wb)
		{
			CacheEventArgs add = new CacheEventArgs();
			// An empty array is passed, not null, so the new page gets a blank image instead of a
			// copy of an older cache entry.
			add.CacheInfo = WritePageCache(new PageInfo(wb.GId, wb.DocId, wb.TotalPageNum), new byte[0]);
			Raise(PageAdd, add);
			DocumentEventArgs updated = new DocumentEventArgs();
			updated.DocInfo = wb;
			Raise(DocumentInfoUpdated, updated);
			if (wb.TotalPageNum >= MAX_PAGE)
			{
				Raise(AddPageStop);
			}
		}

		/// <summary>Adds a figure drawn here to the page, for every member.</summary>
		public void RequestDrawObject(PageInfo pageInfo, DrawInfo drawInfo)
		{
			lock (sync)
			{
				// The figure is applied locally first, then sent with each capture image attached.
				GetPageDraw(pageInfo.DocId, pageInfo.PageNum).UpdateDrawElementXml(drawInfo.DrawXml);
			}
			WhiteboardMessage message = NewMessage(pageInfo.DocId, pageInfo.PageNum, (int)drawInfo.Type, drawInfo.DrawXml, drawInfo.ImageInfos.Count);
			foreach (ImageInfo image in drawInfo.ImageInfos)
			{
				string path = Path.Combine(CaptureFolder, image.Filename);
				// A capture file missing from CaptureFolder is sent as zero bytes, so the image
				// count that Receive reads still matches. Each image goes as name, length and
				// bytes, the order DrawObjectNotify reads them.
				byte[] bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
				message.Add(image.Filename, bytes.Length, bytes);
			}
			Send(WhiteboardMessageType.DrawObjectNotify, message);
		}

		/// <summary>Erases every figure of the page, for every member.</summary>
		public void RemoveAllObject(PageInfo pageInfo)
		{
			ApplyRemoveAll(pageInfo.DocId, pageInfo.PageNum, UserID);
			SendMessage(WhiteboardMessageType.RemoveAllObjectNotify, pageInfo.DocId, pageInfo.PageNum);
		}

		private void ApplyRemoveAll(string docId, int pageNum, string userId)
		{
			lock (sync)
			{
				GetPageDraw(docId, pageNum).RemoveAllElement();
			}
			EraseEventArgs e = new EraseEventArgs();
			e.PageInfo = new PageInfo(GroupID, docId, pageNum);
			// When UserList is unset or the user isn't found, an empty UserInfo is passed, so
			// handlers never get null.
			e.UserInfo = (UserList != null ? UserList.Search(userId) : null) ?? new UserInfo();
			Raise(AllObjectErased, e);
		}

		/// <summary>Moves a figure of the current page up or down the drawing order, for every member.</summary>
		public void RequestReplaceZOrder(OperationInfo opeInfo)
		{
			// The operation carries no page of its own, so it always applies to the current page.
			PageInfo page = CurrentPageInfo;
			lock (sync)
			{
				GetPageDraw(page.DocId, page.PageNum).MoveDrawElement(opeInfo.DrawXml, opeInfo.Type);
			}
			SendMessage(WhiteboardMessageType.ReplaceZOrderNotify, page.DocId, page.PageNum, (int)opeInfo.Type, opeInfo.DrawXml);
		}

		/// <summary>Takes the lock when nobody holds it: the others can then only watch.</summary>
		public void RequestGetLock()
		{
			lock (sync)
			{
				// Only a free lock is taken. When anyone holds it, this user included, nothing
				// happens and no event is raised.
				if (lockUserId != null)
				{
					return;
				}
				lockUserId = UserID;
			}
			SendMessage(WhiteboardMessageType.LockNotify);
			Raise(LockGot);
		}

		public void RequestReleaseLock()
		{
			lock (sync)
			{
				// Only the holder can release the lock; for anyone else this call does nothing.
				if (lockUserId != UserID)
				{
					return;
				}
				lockUserId = null;
			}
			SendMessage(WhiteboardMessageType.UnlockNotify);
			Raise(LockReleased);
		}

		/// <summary>
		/// Converts the file into one page image each (DocumentToSwf) and hands the pages out to
		/// every member; Error tells of a conversion that failed.
		/// </summary>
		public void RegisterDocument(string filePath)
		{
			if (!CanRegisterDocument)
			{
				RaiseError(WhiteboardError.MaxRegisterCountOverError, null);
				return;
			}
			FileInfo file = new FileInfo(filePath);
			DocumentType type = GetDocumentType(file);
			if (type == DocumentType.Unknown)
			{
				RaiseError(WhiteboardError.UnsupportedDocumentError, null);
				return;
			}
			// The ID joins the user ID and the current tick count, so two registrations by one
			// user get different IDs. The page count stays 0 until the conversion finishes.
			DocumentInfo doc = new DocumentInfo(GroupID, UserID + "_" + DateTime.Now.Ticks, file.Name, DocumentAttribute.REGISTERING, 0, UserID, file.FullName);
			doc.Type = type;
			// This is set before the thread starts, so CanRegisterDocument refuses a second
			// registration at once.
			registeringDocument = true;
			DocumentEventArgs registering = new DocumentEventArgs();
			registering.DocInfo = doc;
			Raise(DocumentRegistering, registering);
			// The conversion runs on a background thread, so the caller isn't blocked and the
			// thread doesn't keep the process alive. Every event from Register reaches Parent
			// through Raise.
			Thread t = new Thread(delegate() { Register(doc, file.FullName); });
			t.IsBackground = true;
			t.Start();
		}

		private void RaiseStatus(RegisterDocumentStatus status, DocumentInfo doc)
		{
			RegisterDocumentEventArgs e = new RegisterDocumentEventArgs();
			e.Status = status;
			e.RegisteringDocument = doc;
			Raise(RegisteringProcessChanged, e);
		}

		private void Register(DocumentInfo doc, string filePath)
		{
			string[] pages;
			try
			{
				RaiseStatus(RegisterDocumentStatus.Translating, doc);
				documentToSwf = new DocumentToSwf();
				documentToSwf.IsPrintQuality = WhiteboardClientSettings.Default.PrintQuality;
				// Each document's pages go into their own folder, named by its ID, under the temp
				// folder.
				string outPath = Path.Combine(cacheManager.TmpFolder, doc.DocId);
				Directory.CreateDirectory(outPath);
				pages = documentToSwf.Convert(filePath, outPath);
			}
			catch (Exception ex)
			{
				registeringDocument = false;
				logger.Error("RegisterDocument " + ex.Message);
				// The Tag is the exception only when it is a DocumentToSwfException; any other
				// failure gives a null Tag.
				RaiseError(WhiteboardError.DocumentTranslateError, ex as DocumentToSwfException);
				return;
			}
			finally
			{
				// The field is cleared on success and failure alike, so a later
				// CancelRegisteringDocument finds nothing to cancel.
				documentToSwf = null;
			}
			RaiseStatus(RegisterDocumentStatus.Registering, doc);
			// The page count is known only now: one page per file returned by the conversion.
			doc.TotalPageNum = pages.Length;
			doc.Attribute = DocumentAttribute.SHARE;
			RaiseStatus(RegisterDocumentStatus.Handouting, doc);
			try
			{
				List<byte[]> images = new List<byte[]>();
				foreach (string page in pages)
				{
					images.Add(File.ReadAllBytes(page));
				}
				// The document is added locally before it is sent. An IOException while reading
				// the pages ends with HandoutPageDataError before anything is added or sent.
				AddDocument(doc, images);
				WhiteboardMessage message = NewMessage(doc.Serialize(), images.Count);
				foreach (byte[] image in images)
				{
					message.Add(image.Length, image);
				}
				Send(WhiteboardMessageType.RegisterDocumentNotify, message);
			}
			catch (IOException ex)
			{
				RaiseError(WhiteboardError.HandoutPageDataError, ex);
			}
			// This is reached after a handout error too, so DocumentRegistered is raised either
			// way.
			registeringDocument = false;
			DocumentEventArgs registered = new DocumentEventArgs();
			registered.DocInfo = doc;
			Raise(DocumentRegistered, registered);
		}

		private void AddDocument(DocumentInfo doc, List<byte[]> images)
		{
			lock (sync)
			{
				// The document is added under sync before its pages are cached. RaiseDocumentList
				// then reports the list with it included.
				documents.Add(doc);
			}
			for (int i = 0; i < images.Count; i++)
			{
				WritePageCache(new PageInfo(doc.GId, doc.DocId, i + 1), images[i]);
			}
			RaiseDocumentList();
		}

		/// <summary>Stops a conversion under way (close: the control is closing).</summary>
		public void CancelRegisteringDocument(bool close)
		{
			// The field is read once into a local because Register may clear it at any moment from
			// its own thread. RegisterDocumentStop is raised whether or not a conversion was
			// running.
			DocumentToSwf converter = documentToSwf;
			if (converter != null)
			{
				converter.Cancel();
			}
			Raise(RegisterDocumentStop);
		}

		/// <summary>A picture on the clipboard, as a capture image of the current page (null when there is none).</summary>
		public ImageInfo CreateCaptureImage()
		{
			if (!Clipboard.ContainsImage())
			{
				return null;
			}
			// The clipboard image is saved as PNG in the temp folder and handed to CacheManager
			// for the current page. The Image object is disposed after the save.
			using (Image image = Clipboard.GetImage())
			{
				if (image == null)
				{
					return null;
				}
				string path = Path.Combine(cacheManager.TmpFolder, Guid.NewGuid().ToString("N") + ".png");
				image.Save(path, ImageFormat.Png);
				return cacheManager.CreateCaptureImage(CurrentPageInfo, path);
			}
		}

		/// <summary>The documents with figures that this user may save (its own, or the whiteboard's when it leads the meeting).</summary>
		public DocumentInfo[] GetSaveDocumentInfo()
		{
			UserInfo me = UserList != null ? UserList.Search(UserID) : null;
			// When UserList is unset or the user isn't in it, the user counts as not leading the
			// meeting.
			bool isMaster = me != null && me.Status.IsMeetingMaster;
			List<DocumentInfo> list = new List<DocumentInfo>();
			lock (sync)
			{
				foreach (DocumentInfo doc in documents)
				{
					bool mine = doc.RegistUserId == UserID || (DocumentAttribute.WHITEBOARD.Equals(doc.Attribute) && isMaster);
					// Only PowerPoint and Word documents are offered, and the whiteboard counts as
					// PowerPoint.
					if (!mine || (doc.Type != DocumentType.PowerPoint && doc.Type != DocumentType.Word))
					{
						continue;
					}
					for (int page = 1; page <= doc.TotalPageNum; page++)
					{
						// A document qualifies as soon as any page has a figure, so the loop
						// breaks at the first one. A copy is returned, so callers can't change the
						// board's own info.
						if (GetPageDraw(doc.DocId, page).GetDrawElementCount(new SearchXmlInfo()) > 0)
						{
							DocumentInfo copy = new DocumentInfo();
							copy.Copy(doc);
							list.Add(copy);
							break;
						}
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>A copy of the document's pages (image and figures) to save from.</summary>
		public CacheInfo[] CreateSaveCache(DocumentInfo docInfo)
		{
			for (int page = 1; page <= docInfo.TotalPageNum; page++)
			{
				// Every page is rewritten first, so the copy carries the latest figures.
				WritePageCache(new PageInfo(docInfo.GId, docInfo.DocId, page), null);
			}
			// Each call makes a new folder and remembers only that one, so RemoveSaveCache deletes
			// just the last.
			saveCacheFolder = Path.Combine(cacheManager.TmpFolder, "save_" + Guid.NewGuid().ToString("N"));
			return cacheManager.CopyCache(docInfo, saveCacheFolder);
		}

		public void RemoveSaveCache()
		{
			if (saveCacheFolder != null && Directory.Exists(saveCacheFolder))
			{
				Directory.Delete(saveCacheFolder, true);
			}
			saveCacheFolder = null;
		}

		/// <summary>
		/// Writes the drawn figures into a copy of the document. The figures are put into the
		/// Word or PowerPoint file by Office, a host program; where it cannot be started the save
		/// ends with SaveDocumentError.
		/// </summary>
		public void SaveDrawnDocument(SaveDocumentInfo info)
		{
			FileInfo target = new FileInfo(info.FileName);
			DocumentInfo doc = info.SaveDocInfo;
			// The whiteboard may be saved only with the PowerPoint extension. Any other document
			// must keep its own type, judged by extension; for example, a Word document saved as
			// .xlsx is refused.
			if (DocumentAttribute.WHITEBOARD.Equals(doc.Attribute) ? !SaveFileUtil.SAVEEXTENSION_POWERPOINT.Equals(target.Extension, StringComparison.OrdinalIgnoreCase)
				: GetDocumentType(target) != doc.Type)
			{
				RaiseError(WhiteboardError.InvalidSaveFileExtensionError, info);
				return;
			}
			// Case is ignored when comparing, as Windows paths do.
			if (target.FullName.Equals(doc.BaseDocument, StringComparison.OrdinalIgnoreCase))
			{
				RaiseError(WhiteboardError.OverwriteBaseDocumentError, info);
				return;
			}
			if (target.Exists && target.IsReadOnly)
			{
				RaiseError(WhiteboardError.CannotSaveReadonlyFileError, info);
				return;
			}
			try
			{
				Microsoft.Office.Interop.PowerPoint._Application app = new Microsoft.Office.Interop.PowerPoint.ApplicationClass();
				app.Quit();
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				logger.Error("SaveDrawnDocument " + ex.Message);
			}
			RaiseError(WhiteboardError.SaveDocumentError, info);
		}

		public override void Dispose()
		{
			// base.Dispose runs first; the page figures and the cache are released after it.
			base.Dispose();
			lock (sync)
			{
				foreach (DrawXmlControl draw in pageDraws.Values)
				{
					draw.Dispose();
				}
				pageDraws.Clear();
			}
			cacheManager.Dispose();
		}
		#endregion

		#region Messages
		/// <summary>
		/// The values are added in the order given, and receivers read them back in that order.
		/// </summary>
		private static WhiteboardMessage NewMessage(params object[] values)
		{
			WhiteboardMessage message = new WhiteboardMessage();
			message.Add(values);
			return message;
		}

		private void SendMessage(WhiteboardMessageType type, params object[] values)
		{
			Send(type, NewMessage(values));
		}

		private void Send(WhiteboardMessageType type, WhiteboardMessage message)
		{
			// The message is disposed whether or not it is sent.
			using (message)
			{
				// Before boot completes, nothing is sent or logged, although local state has
				// already changed.
				if (BootCompleted && Send(null, null, (int)type, message.SendData) != MCUSendStatus.SUCCESS)
				{
					logger.Error("Send " + type + " failed");
				}
			}
		}

		private void WhiteboardClient_Boot(object sender, EventArgs e)
		{
			lock (sync)
			{
				// The whiteboard is inserted at the front only when absent, so a second boot
				// doesn't add another.
				if (FindDocument(WHITEBOARD_DOCID) == null)
				{
					documents.Insert(0, CreateWhiteboardDocument());
				}
				if (syncPageInfo == null)
				{
					// The shared page starts as page 1 of the whiteboard until a catch-up replaces
					// it.
					syncPageInfo = new PageInfo(GroupID, WHITEBOARD_DOCID, 1);
				}
			}
			// Page 1 gets a blank image in the cache before the catch-up is requested.
			WritePageCache(new PageInfo(GroupID, WHITEBOARD_DOCID, 1), new byte[0]);
			// Every member that receives this answers with SendCatchup, so a joining member may
			// get several answers, and ApplyCatchup merges each one.
			SendMessage(WhiteboardMessageType.CatchupRequest);
		}

		protected override void Receive(int commandID, byte[] receiveData)
		{
			string from = ReceivedFrom;
			// Each case reads its fields in exactly the order the matching sender added them.
			// Command IDs with no case are ignored.
			BinaryReader r = new BinaryReader(new MemoryStream(receiveData));
			switch ((WhiteboardMessageType)commandID)
			{
				case WhiteboardMessageType.DrawObjectNotify:
				{
					PageInfo page = new PageInfo(GroupID, r.ReadString(), r.ReadInt32());
					DrawInfo draw = new DrawInfo();
					draw.Type = (DrawType)r.ReadInt32();
					draw.DrawXml = r.ReadString();
					int images = r.ReadInt32();
					List<string> files = new List<string>();
					for (int i = 0; i < images; i++)
					{
						// Directory parts of the received name are dropped, and the file is
						// written into TmpFolder.
						string name = Path.GetFileName(r.ReadString());
						byte[] bytes = r.ReadBytes(r.ReadInt32());
						string tmp = Path.Combine(cacheManager.TmpFolder, name);
						File.WriteAllBytes(tmp, bytes);
						files.Add(tmp);
						ImageInfo image = new ImageInfo();
						image.Filename = name;
						image.Size = bytes.Length;
						draw.ImageInfos.Add(image);
					}
					cacheManager.AddCaptureImage(page, files.ToArray());
					lock (sync)
					{
						GetPageDraw(page.DocId, page.PageNum).UpdateDrawElementXml(draw.DrawXml);
					}
					DrawEventArgs e = new DrawEventArgs();
					e.PageInfo = page;
					e.DrawInfo = draw;
					Raise(ObjectDrawn, e);
					break;
				}
				case WhiteboardMessageType.RemoveAllObjectNotify:
					// The sender's ID is passed as the user who erased, so AllObjectErased can
					// name them.
					ApplyRemoveAll(r.ReadString(), r.ReadInt32(), from);
					break;
				case WhiteboardMessageType.ReplaceZOrderNotify:
				{
					PageInfo page = new PageInfo(GroupID, r.ReadString(), r.ReadInt32());
					OperationInfo ope = new OperationInfo();
					ope.Type = (MoveType)r.ReadInt32();
					ope.DrawXml = r.ReadString();
					lock (sync)
					{
						GetPageDraw(page.DocId, page.PageNum).MoveDrawElement(ope.DrawXml, ope.Type);
					}
					OperationEventArgs e = new OperationEventArgs();
					e.PageInfo = page;
					e.OperationInfo = ope;
					Raise(ZOrderChanged, e);
					break;
				}
				case WhiteboardMessageType.LockNotify:
					lock (sync)
					{
						// A lock notice always takes effect and replaces any holder recorded here.
						lockUserId = from;
					}
					Raise(Locked);
					break;
				case WhiteboardMessageType.UnlockNotify:
					lock (sync)
					{
						// The lock is cleared only when the sender is the recorded holder, but
						// Unlocked is raised either way.
						if (lockUserId == from)
						{
							lockUserId = null;
						}
					}
					Raise(Unlocked);
					break;
				case WhiteboardMessageType.ChangePageNotify:
				{
					PageInfo page = new PageInfo(GroupID, r.ReadString(), r.ReadInt32());
					lock (sync)
					{
						// The shared page is recorded even when not synchronized, so turning
						// synchronization on later jumps to it.
						syncPageInfo = page;
					}
					if (isSynchronized)
					{
						ShowPage(page);
					}
					break;
				}
				case WhiteboardMessageType.AddPageNotify:
				{
					DocumentInfo wb;
					lock (sync)
					{
						wb = FindDocument(WHITEBOARD_DOCID);
						// The larger count is kept: 5 here and a notice of 4 stays 5.
						wb.TotalPageNum = Math.Max(wb.TotalPageNum, r.ReadInt32());
					}
					ApplyAddPage(wb);
					break;
				}
				case WhiteboardMessageType.RegisterDocumentNotify:
				{
					DocumentInfo doc = (DocumentInfo)SerializableData.Desirialize(r.ReadString(), typeof(DocumentInfo));
					List<byte[]> images = new List<byte[]>();
					int count = r.ReadInt32();
					for (int i = 0; i < count; i++)
					{
						images.Add(r.ReadBytes(r.ReadInt32()));
					}
					AddDocument(doc, images);
					break;
				}
				case WhiteboardMessageType.CatchupRequest:
					SendCatchup(from);
					break;
				case WhiteboardMessageType.CatchupResponse:
					ApplyCatchup(r);
					break;
			}
		}

		/// <summary>The board for a member that joined late: lock, shown page, documents and figures.</summary>
		private void SendCatchup(string to)
		{
			WhiteboardMessage message = new WhiteboardMessage();
			lock (sync)
			{
				// The header holds the lock holder (empty when none), the shared page and the
				// document count. Then comes each document's serialized info and, for each page,
				// the image length, the image bytes and the figure XML. All of it is read under
				// sync.
				message.Add(lockUserId ?? string.Empty, syncPageInfo.DocId, syncPageInfo.PageNum, documents.Count);
				foreach (DocumentInfo doc in documents)
				{
					message.Add(doc.Serialize());
					for (int page = 1; page <= doc.TotalPageNum; page++)
					{
						CacheInfo cache = cacheManager.GetCacheInfo(new PageInfo(doc.GId, doc.DocId, page));
						// A page with no cache entry is sent with an empty image.
						byte[] image = cache != null ? File.ReadAllBytes(cache.DocumentImagePath) : new byte[0];
						message.Add(image.Length, image, GetPageDraw(doc.DocId, page).GetXml());
					}
				}
			}
			using (message)
			{
				// The answer goes only to the member that asked.
				Send(new string[] { to }, null, (int)WhiteboardMessageType.CatchupResponse, message.SendData);
			}
		}

		private void ApplyCatchup(BinaryReader r)
		{
			string lockUser = r.ReadString();
			// This local named sync hides the field, so the locks below use this.sync.
			PageInfo sync = new PageInfo(GroupID, r.ReadString(), r.ReadInt32());
			int count = r.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				DocumentInfo doc = (DocumentInfo)SerializableData.Desirialize(r.ReadString(), typeof(DocumentInfo));
				lock (this.sync)
				{
					DocumentInfo known = FindDocument(doc.DocId);
					if (known == null)
					{
						documents.Add(doc);
					}
					else
					{
						// A known document keeps its entry; only its page count may grow.
						known.TotalPageNum = Math.Max(known.TotalPageNum, doc.TotalPageNum);
					}
				}
				for (int page = 1; page <= doc.TotalPageNum; page++)
				{
					// Every page in the message is read, even for a known document, because
					// skipping one would misread every field after it.
					byte[] image = r.ReadBytes(r.ReadInt32());
					string xml = r.ReadString();
					lock (this.sync)
					{
						GetPageDraw(doc.DocId, page).UpdateDrawElementXml(xml);
					}
					// The page cache is rewritten with the received image and the page's current
					// figures.
					WritePageCache(new PageInfo(doc.GId, doc.DocId, page), image);
				}
			}
			lock (this.sync)
			{
				syncPageInfo = sync;
				// An empty holder leaves any lock already known here in place.
				if (lockUser.Length > 0)
				{
					lockUserId = lockUser;
				}
			}
			RaiseDocumentList();
			if (lockUser.Length > 0)
			{
				Raise(Locked);
			}
			if (isSynchronized)
			{
				ShowPage(sync);
			}
		}
		#endregion
	}
}
