/*
 * Stores contact photos as square 128x128 PNG files in one folder, using the identifier as the
 * file name. PhotoMgr is a remoting object reached through IPhotoMgr, and every public method
 * turns the identifier into a path with GetPhotoPath, which returns null for paths that resolve
 * outside the photo folder. Saving crops the image to a centered square, resizes it, writes it,
 * then bumps the matching contact's PhotoVersion in the "Internal" directory through UpdateEntry.
 * Removing deletes the file and queues an Update event for the contact. Failures are logged and
 * come back as false or null instead of exceptions.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using TorvoTix.UdpEvent;
using System.Runtime.Remoting.Lifetime;

namespace TorvoTix.Directory {
    /// <summary>
    /// Interface Contract for Photo Mgr Service Class.
    /// </summary>
    public interface IPhotoMgr {
        bool HasPhoto(string identifier);
        byte[] GetPhotoData(string identifier);
        bool SavePhotoData(string identifier, byte[] imageData);
        bool RemovePhoto(string identifier);
    } // end interface

    /// <summary>
    /// PhotoMgr Service Class.
    /// </summary>
    internal class PhotoMgr : MarshalByRefObject, IPhotoMgr {

        #region Internal Data

        /// <summary>
        /// When empty, GetPhotoPath falls back to the current directory ".".
        /// </summary>
        string m_photoDir = String.Empty;

        #endregion

        #region Constructors
        internal PhotoMgr(string photoFolder) {
            m_photoDir = photoFolder;
            // A failure to create the folder is only logged, so the instance is still built and
            // later saves return false.
            try {								
                DirectoryInfo fInfo = new DirectoryInfo(photoFolder);
                if(!(System.IO.Directory.Exists(photoFolder))) {
                    System.IO.Directory.CreateDirectory(photoFolder);
                }// if
            }catch(Exception e) {
                LogUtil.Log("PhotoMgr Unable to create photo folder {0} Error: {1}",photoFolder,e.Message);
            }//try
        }// method

        /// <summary>
        /// Lease times can only be set while the lease is still Initial; 7*24 gives 168 hours, and
        /// each remote call renews it for that long again.
        /// </summary>
        public override object InitializeLifetimeService() {
            ILease lease = (ILease)base.InitializeLifetimeService();
            if(lease.CurrentState == LeaseState.Initial) {
                lease.InitialLeaseTime = TimeSpan.FromHours(7*24);
                lease.SponsorshipTimeout = TimeSpan.FromHours(7*24);
                lease.RenewOnCallTime = TimeSpan.FromHours(7*24);
            }// if
            return lease;
        }
		
        #endregion

        #region Public API

        /// <summary>
        /// An identifier that resolves outside the folder gives a null path and counts as having no
        /// photo.
        /// </summary>
        public bool HasPhoto(string identifier) {
            bool result = false;
            string photoPath = GetPhotoPath(identifier);
            if(photoPath != null) {
                result = File.Exists(photoPath);
            }// if
            return result;
        }// method

        /// <summary>
        /// Decodes the stored file and re-encodes it as PNG in memory, returning null when the file
        /// is missing, the identifier is rejected or decoding fails.
        /// </summary>
        public byte[] GetPhotoData(string identifier) {
            byte[] imageBytes = null;
            try {
                string photoPath = GetPhotoPath(identifier);
                if(photoPath != null && File.Exists(photoPath)) {
                    FileStream fs = File.OpenRead(photoPath);
                    Image img = Image.FromStream(fs);
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms,ImageFormat.Png);
                    fs.Close();
                    ms.Flush();
                    imageBytes = ms.ToArray();
                }// if exists
            }catch(Exception e) {
                LogUtil.Log("PhotoMgr.GetPhoto {0} Error: {1}",identifier,e.Message);
            }//try
            return imageBytes;
        }// method

        public bool SavePhotoData(string identifier, byte[] imageData) {
            bool result = false;
            try {
                LogUtil.Log("PhotoMgr.SavePhoto {0}",identifier);
                MemoryStream ms = new MemoryStream(imageData);
                Image img = Image.FromStream(ms);
                Bitmap source = new Bitmap(img);
                int padX = 0;
                int padY = 0;
                // side starts as the height, which is the shorter edge for landscape images and is
                // replaced by the width for portrait ones.
                int side = source.Height;
                if(source.Height != source.Width) {
                    //crop if needed
                    if(source.Width>source.Height) {
                        // Centers the crop: a 200x120 image gives padX 40 and side 120, so the
                        // kept square is x 40..159; with an odd difference, such as 201x120, the
                        // extra column is dropped on the right.
                        padX = (source.Width - source.Height)/2;
                    }else if(source.Height>source.Width) {
                        padY = (source.Height - source.Width)/2;
                        side = source.Width;
                    }// if
                    Size crop = new Size(side,side);
                    LogUtil.Log("PhotoMgr.SavePhoto {0} Crop {1} to {2}",identifier,source.Size,crop);
                    Rectangle rect = new Rectangle(new Point(padX,padY),crop);
                    source = source.Clone(rect,source.PixelFormat);
                }// if
                // Only the height is checked, because after cropping the bitmap is square.
                if(source.Height != 128) {
                    //resize if needed
                    LogUtil.Log("PhotoMgr.SavePhoto {0} Resize {1} to (128, 128)",identifier,source.Size);
                    img = new Bitmap(source,new Size(128,128));
                }else{
                    img = source;
                }// if

                // save as PNG only, will convert automatically...
                string photoPath = GetPhotoPath(identifier);
                // The path is checked only after the image work, and this exception is caught
                // below, so an invalid identifier just returns false.
                if(photoPath == null) {
                    throw new ArgumentException("Invalid photo identifier","identifier");
                }// if
                FileStream fs = File.Create(photoPath);
                img.Save(fs,ImageFormat.Png);
                fs.Flush();
                fs.Close();
                // result is set before the directory update, so a failure while updating the
                // contact is logged but the save still returns true.
                result = true;
                ContactDirectoryImpl dir = DirectoryService.Load("Internal") as ContactDirectoryImpl;
                if(dir!=null) {
                    // update contact item...
                    ContactItem contact = dir.Entries.FindByPhone(identifier);
                    if(contact == null) {
                        contact = dir.Entries.FindById(identifier);
                    }//if
                    if(contact!=null) {
                        // Raising the version lets the updated entry show that the photo changed.
                        contact.PhotoVersion+=1;
                        // fire update
                        LogUtil.Log("PhotoMgr.SavePhoto({0}) with version {1}",identifier,contact.PhotoVersion);
                        dir.UpdateEntry(contact);
                    }// if
                }// if
            }catch(Exception e) {
                LogUtil.Log("PhotoMgr.SavePhoto {0} Error: {1}",identifier,e.Message);
            }//try
            return result;
        }// method

        public bool RemovePhoto(string identifier) {
            bool result = false;
            try {
                string photoPath = GetPhotoPath(identifier);
                if(photoPath != null && File.Exists(photoPath)) {
                    LogUtil.Log("PhotoMgr.RemovePhoto for {0}",identifier);
                    File.Delete(photoPath);
                    result = true;
                    ContactDirectoryImpl dir = DirectoryService.Load("Internal") as ContactDirectoryImpl;
                    if(dir != null) {
                        // find and queue event		
                        ContactItem item = dir.Entries.FindByPhone(identifier);
                        if(item == null) {
                            item = dir.Entries.FindById(identifier);
                        }// if
                        if(item!=null) {
                            // Unlike saving, removal leaves PhotoVersion as it is and queues the
                            // Update event directly.
                            dir.QueueEvent(new DirEventArgs(dir.Identifier,DirEventType.Update,item));
                        }// if
                    }// if
                }// if
            }catch(Exception e) {
                LogUtil.Log("PhotoMgr.RemovePhoto {0} Error: {1}",identifier,e.Message);
            }//try
            return result;
        }// method

        #endregion

        #region Helpers

        /// <summary>
        /// Resolves identifier + ".png" to a full path and accepts it only if it starts with the
        /// folder plus a trailing separator, compared case-insensitively. With base C:\photos,
        /// "..\x" resolves to C:\x.png and is rejected, and the separator stops a sibling such as
        /// C:\photos2 from matching. Any exception from path resolution also yields null.
        /// </summary>
        private string GetPhotoPath(string identifier) {
            try {
                string baseDir = Path.GetFullPath(String.IsNullOrEmpty(m_photoDir) ? "." : m_photoDir);
                string prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
                string photoPath = Path.GetFullPath(Path.Combine(baseDir,identifier+".png"));
                if(photoPath.StartsWith(prefix,StringComparison.OrdinalIgnoreCase)) {
                    return photoPath;
                }// if
            }catch(Exception) {
            }//try
            return null;
        }// method

        #endregion
    }// end class

}// end namespace
