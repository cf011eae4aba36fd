/*
 * Manages an on-disk working area for whiteboard pages under one root folder. Initialize wipes the
 * root and recreates it with capture and tmp subfolders. Page files are then moved into
 * cache/<gId>/<docId>/<pageNum> folders, and capture images into the capture folder. Page cache
 * entries are found again only by building their path, while images added through AddCaptureImage
 * are also recorded in an in-memory table keyed by group, document and page. Dispose and the
 * finalizer delete the whole root, so cached files last only as long as this object; CaptureFolder
 * and TmpFolder stay empty until Initialize runs.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    public class CacheManager : IDisposable
    {
        public const string PAGE_IMAGE_FILENAME = "page.swf";
        public const string SHARE_FILENAME = "share.xml";

        const string CACHE_FOLDER = "cache";
        const string CAPTURE_FOLDER = "capture";
        const string TEMP_FOLDER = "tmp";
        /// <summary>
        /// Capture file names join user id, group, document, page and the running counter; for
        /// example user "u1", gId "A", docId "7", page 3 and counter 0 give "u1_gAd7p3seq0.png".
        /// </summary>
        const string CAPTURE_FILENAME_FORMAT = "{0}_g{1}d{2}p{3}seq{4}.png";
        /// <summary>
        /// Key into captureImageTable; for example gId "A", docId "7" and page 3 give "gAd7p3".
        /// </summary>
        const string KEY_FORMAT = "g{0}d{1}p{2}";
        const char REPLACE_CHAR = '-';

        string rootPath = string.Empty;
        string captureFolder = string.Empty;
        string tmpFolder = string.Empty;
        string userId = string.Empty;
        /// <summary>
        /// Lists of capture images per page key, filled only by AddCaptureImage; CreateCaptureImage
        /// does not record its files here.
        /// </summary>
        Dictionary<string, List<ImageInfo>> captureImageTable = new Dictionary<string,List<ImageInfo>>();
        /// <summary>
        /// Counter appended by CreateCaptureImage. It advances only after the move succeeds, so a
        /// failed move reuses the same number on the next call.
        /// </summary>
        int captureImageSequence = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cachePath"></param>
        public CacheManager(string cachePath)
        {
            rootPath = cachePath;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CacheManager()
        {
            // An undisposed instance still deletes its root folder when it is finalized.
            Dispose();
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Directory.Delete throws when the root is missing, so the catch lets Dispose run
                // twice, or before Initialize, without failing.
                RemoveAllCache();
            }
            catch 
            { 
                // 何もしない
            }
            // Once the root is deleted, finalization is suppressed so the deletion is not
            // attempted a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// ユーザIdを設定
        /// </summary>
        public string UserId
        {
            get
            {
                return userId;
            }
            set
            {
                userId = value;
                // Each character that is invalid in a file name becomes '-'. For example, "a:b"
                // becomes "a-b" on Windows, so the id can be embedded in capture file names.
                ReplaceInvalidCharactor(ref userId);
            }
        }

        /// <summary>
        /// キャッシュフォルダ
        /// </summary>
        public string CacheFolder
        {
            get
            {
                // Built from rootPath on every read, so it gives an absolute path only after
                // Initialize has resolved rootPath.
                return Path.Combine(rootPath, CACHE_FOLDER);
            }
        }

        /// <summary>
        /// キャプチャフォルダ
        /// </summary>
        public string CaptureFolder
        {
            get
            {
                return captureFolder;
            }
        }

        /// <summary>
        /// 一時フォルダ
        /// </summary>
        public string TmpFolder
        {
            get
            {
                return tmpFolder;
            }
        }

        /// <summary>
        /// 初期化処理を行う
        /// </summary>
        public void Initialize()
        {
            // A relative root is resolved once against the current directory, so later deletions
            // and containment checks all use the same absolute path.
            if (!Path.IsPathRooted(rootPath))
            {
                rootPath = Path.GetFullPath(rootPath);
            }
            // 起動時に削除する
            if (Directory.Exists(rootPath))
            {
                // Everything already under the root is deleted recursively, so cachePath must not
                // point at a folder that holds other data.
                Directory.Delete(rootPath, true);
            }

            // ホワイトボードルートフォルダを存在確認して作る
            Directory.CreateDirectory(rootPath);

            // キャプチャフォルダを作る
            captureFolder = Path.Combine(rootPath, CAPTURE_FOLDER);
            Directory.CreateDirectory(captureFolder);

            // 一時フォルダを作る
            tmpFolder = Path.Combine(rootPath, TEMP_FOLDER);
            Directory.CreateDirectory(tmpFolder);
        }

        /// <summary>
        /// ページ描画のキャッシュを作る
        /// </summary>
        /// <param name="cacheInfo"></param>
        public void AddPageCache(CacheInfo cacheInfo)
        {
            // Both source paths must be non-empty and must exist; otherwise ArgumentException is
            // thrown before anything is moved.
            if (cacheInfo == null ||
                cacheInfo.CachePageInfo == null ||
                cacheInfo.DocumentImagePath == null || cacheInfo.DocumentImagePath.Length <= 0 ||
                cacheInfo.ShareDrawInfoPath == null || cacheInfo.ShareDrawInfoPath.Length <= 0)
            {
                throw new ArgumentException("CacheInfo is null or member is invalid.");
            }

            if (!File.Exists(cacheInfo.DocumentImagePath) || !File.Exists(cacheInfo.ShareDrawInfoPath))
            {
                throw new ArgumentException("Saving file is not exist.");
            }

            // フォルダを作る
            string pagePath = GetPagePath(cacheInfo.CachePageInfo);

            // 画像をコピー
            string page = Path.Combine(pagePath, PAGE_IMAGE_FILENAME);
            // GetPagePath creates the page folder when needed. An older page image is deleted
            // first because File.Move does not overwrite.
            if (File.Exists(page))
            {
                File.Delete(page);
            }
            // The file is moved, not copied, so the source path in cacheInfo no longer exists
            // afterwards; if the share move below fails, the image has already been moved.
            File.Move(cacheInfo.DocumentImagePath, page);

            // shareファイルをコピー
            // 上書きしていい
            string share = Path.Combine(pagePath, SHARE_FILENAME);
            if (File.Exists(share))
            {
                File.Delete(share);
            }
            // Moves the share file the same way, so the caller's ShareDrawInfoPath is also gone
            // after a successful call.
            File.Move(cacheInfo.ShareDrawInfoPath, share);
        }

        /// <summary>
        /// キャプチャーの画像キャッシュを作る
        /// </summary>
        /// <param name="pageInfo"></param>
        /// <param name="imagefilenames"></param>
        public void AddCaptureImage(PageInfo pageInfo, string[] imagefilenames)
        {
            // pageInfo and imagefilenames must not be null.
            string key = string.Format(KEY_FORMAT, pageInfo.GId, pageInfo.DocId, pageInfo.PageNum);
            List<ImageInfo> list = null;
            // The list is created on first use, so repeated calls for the same page append to it.
            if (!captureImageTable.TryGetValue(key, out list))
            {
                list = new List<ImageInfo>();
                captureImageTable[key] = list;
            }

            // Names that do not exist are skipped silently.
            foreach (string name in imagefilenames)
            {
                if (File.Exists(name))
                {
                    FileInfo info = new FileInfo(name);
                    // Only the bare file name is kept, so files with the same name from different
                    // folders map to the same capture path.
                    string toFilename = Path.Combine(captureFolder, info.Name);
                    ImageInfo image = new ImageInfo();
                    image.Filename = info.Name;
                    image.Size = info.Length;
                    // The entry is added before the move and even when the name already exists, so
                    // one list can hold the same name more than once.
                    list.Add(image);

                    // すでに同じ名前のファイルが存在したら消す
                    if (File.Exists(toFilename))
                    {
                        // If the capture folder already holds this name, the incoming file is
                        // discarded and the existing copy is kept.
                        File.Delete(name);
                    }
                    else
                    {
                        File.Move(name, toFilename);
                    }
                }
            }
        }

        /// <summary>
        /// キャッシュ情報を取得する
        /// </summary>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public CacheInfo GetCacheInfo(PageInfo pageInfo)
        {
            // GetPagePath creates the page folder even for a lookup that ends up returning null.
            string path = GetPagePath(pageInfo);
            string page = Path.Combine(path, PAGE_IMAGE_FILENAME);
            string share = Path.Combine(path, SHARE_FILENAME);

            CacheInfo info = new CacheInfo();
            info.CachePageInfo = pageInfo;

            if (File.Exists(page))
            {
                info.DocumentImagePath = page;
            }
            else
            {
                // Without the page image there is no usable entry, so the method returns null
                // instead of a partly filled CacheInfo.
                return null;
            }

            if (File.Exists(share))
            {
                info.ShareDrawInfoPath = share;
            }
            else
            {
                // Likewise, a missing share file returns null even when the page image exists.
                return null;
            }

            return info;
        }

        /// <summary>
        /// キャプチャ画像情報を取得する
        /// </summary>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public ImageInfo[] GetCaptureImages(PageInfo pageInfo)
        {
            string key = string.Format(KEY_FORMAT, pageInfo.GId, pageInfo.DocId, pageInfo.PageNum);
            List<ImageInfo> list = null;
            // An unknown key gives an empty array rather than null. ToArray returns a new array,
            // so callers cannot change the stored list.
            if (!captureImageTable.TryGetValue(key, out list))
            {
                // リストが存在しない
                list = new List<ImageInfo>();
            }
            return list.ToArray();
        }

        /// <summary>
        /// 資料単位のキャッシュを削除する
        /// </summary>
        /// <param name="gId"></param>
        /// <param name="docId"></param>
        public void RemoveDocumentCache(string gId, string docId)
        {
            string path = GetDocumentPath(gId, docId);
            // Removes every page folder of the document and throws if the folder is missing;
            // entries in captureImageTable are left in place.
            Directory.Delete(path, true);
        }

        /// <summary>
        /// 全キャッシュを削除する
        /// </summary>
        public void RemoveAllCache()
        {
            // Removes the capture and tmp folders too, so Initialize must run again before the
            // cache is used.
            Directory.Delete(rootPath, true);
        }

        /// <summary>
        /// 一時ディレクトリ内のキャッシュを削除する
        /// </summary>
        public void RemoveTmpCache()
        {
            // 一時ディレクトリ直下のファイルを削除
            string[] files = Directory.GetFiles(tmpFolder);
            // Only the contents are removed; the tmp folder itself remains for reuse.
            foreach (string file in files)
            {
                File.Delete(file);
            }

            // 一時ディレクトリ直下のフォルダ(中身も)も削除
            string[] directories = Directory.GetDirectories(tmpFolder);
            foreach (string directory in directories)
            {
                Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// キャプチャーファイルを作成する。
        /// </summary>
        /// <param name="pageInfo"></param>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        public ImageInfo CreateCaptureImage(PageInfo pageInfo, string imagePath)
        {
            // The source image must exist; it is moved, not copied, into the capture folder.
            if (!File.Exists(imagePath))
            {
                throw new ArgumentException("Image file is not exist.");
            }

            string filename = string.Format(CAPTURE_FILENAME_FORMAT, userId, pageInfo.GId, pageInfo.DocId, pageInfo.PageNum, captureImageSequence);
            string capturePath = Path.Combine(captureFolder, filename);
            // gId and docId are not sanitized the way the user id is, so this check is what
            // rejects values that would resolve outside the capture folder.
            EnsureInsideFolder(captureFolder, capturePath);

            // 同名のファイルが存在したら消す
            if (File.Exists(capturePath))
            {
                // A file with the same name is replaced without warning.
                File.Delete(capturePath);
            }

            File.Move(imagePath, capturePath);

            FileInfo info = new FileInfo(capturePath);
            // The counter is per instance and is never reset, so names stay unique only within
            // this instance's lifetime.
            captureImageSequence++;

            ImageInfo image = new ImageInfo();
            image.Filename = filename;
            image.Size = info.Length;

            return image;
        }

        /// <summary>
        /// 指定した資料をローカルのキャッシュを用いずにファイルシステムへ直接コピーします。
        /// 保存名変更ダイアログの編集結果は、しっかり反映されます。
        /// </summary>
        /// <param name="docInfo">コピー対象の資料</param>
        /// <param name="path">コピー先ディレクトリ</param>
        /// <returns>コピー後のキャッシュ情報</returns>
        public CacheInfo[] CopyCache(DocumentInfo docInfo, string path)
        {
            // ディレクトリがなかったら作成する(多重起動によりフォルダを作成しようとするときに、        
            // 作成する前にフォルダが作成される可能性もあるので確認する)
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string rootDir = GetDocumentPath(docInfo.GId, docInfo.DocId);    // コピー元資料のルートディレクトリ
            // Copies the whole document folder, page folders included; Directory.GetFiles throws
            // if the document was never cached.
            CopyDirectory(rootDir, path);

            List<CacheInfo> cache = new List<CacheInfo>();    // コピー後のキャッシュ情報

            // Entries for pages 1 to TotalPageNum are built from paths alone and are not checked
            // for existence. A TotalPageNum of 0 gives an empty array.
            for (int i = 1; i <= docInfo.TotalPageNum; ++i)
            {
                // ページ番号単位のディレクトリ
                string pageDir = Path.Combine(path, i.ToString());
                PageInfo pageInfo = new PageInfo(docInfo.GId, docInfo.DocId, i);

                CacheInfo info = new CacheInfo();
                info.CachePageInfo = pageInfo;
                info.DocumentImagePath = Path.Combine(pageDir, PAGE_IMAGE_FILENAME);
                info.ShareDrawInfoPath = Path.Combine(pageDir, SHARE_FILENAME);

                cache.Add(info);
            }
            return cache.ToArray();
        }

        /// <summary>
        /// 資料のパスを作成する
        /// </summary>
        /// <param name="gId"></param>
        /// <param name="docId"></param>
        /// <returns></returns>
        string GetDocumentPath(string gId, string docId)
        {
            // キャッシュフォルダからパスを作る
            string cacheFolder = Path.Combine(rootPath, CACHE_FOLDER);
            string path = Path.Combine(cacheFolder, gId);
            path = Path.Combine(path, docId);
            // The check rejects gId or docId values such as ".." or an absolute path, because
            // Path.Combine with an absolute second part discards cacheFolder.
            EnsureInsideFolder(cacheFolder, path);

            return path;
        }

        /// <summary>
        /// path が baseFolder の中を指しているか確認する
        /// </summary>
        /// <param name="baseFolder"></param>
        /// <param name="path"></param>
        static void EnsureInsideFolder(string baseFolder, string path)
        {
            // A trailing separator is added to both paths so that "…\cache2" does not count as
            // inside "…\cache". A path equal to the base passes, and the comparison ignores case.
            string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Path is outside of the cache folder.");
            }
        }

        /// <summary>
        /// ページのパスを作成する
        /// </summary>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        string GetPagePath(PageInfo pageInfo)
        {
            string path = GetDocumentPath(pageInfo.GId, pageInfo.DocId);

            // The page number is written as plain decimal text, for example 3 gives "3", matching
            // the folder names CopyCache reads.
            string pagepath = Path.Combine(path, pageInfo.PageNum.ToString());
            if (!Directory.Exists(pagepath))
            {
                Directory.CreateDirectory(pagepath);
            }

            return pagepath;
        }

        /// <summary>
        /// ファイル名に使えない文字を '-' に置き換える
        /// </summary>
        /// <param name="path"></param>
        void ReplaceInvalidCharactor(ref string path)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();

            foreach (char c in invalidChars)
            {
                // Applies each replacement in turn to the whole string.
                path = path.Replace(c, REPLACE_CHAR);
            }
        }

        /// <summary>
        /// dest で指定したフォルダに source で指定したフォルダの内容をコピーする
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        public void CopyDirectory(string source, string dest)
        {
            // Copies recursively and overwrites files of the same name; files that exist only in
            // dest are kept.
            if (!Directory.Exists(dest))
            {
                Directory.CreateDirectory(dest);
            }

            string[] files = Directory.GetFiles(source);
            foreach (string file in files)
            {
                string destFile = Path.Combine(dest, Path.GetFileName(file));

                // 上書きしていい
                File.Copy(file, destFile, true);
            }

            string[] directories = Directory.GetDirectories(source);
            foreach (string directory in directories)
            {
                // フォルダの中身もコピーする
                string destDirectory = Path.Combine(dest, Path.GetFileName(directory));
                CopyDirectory(directory, destDirectory);
            }
        }
    }

}
