using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Lifetime;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	///////////////////////////
	/// PhotoMgr service
	///
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class PhotoMgr : MarshalByRefObject, IPhotoMgr
	{

    //-----------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    /// 
    internal PhotoMgr(string photoFolder)
    {
      // The path is kept even if creating the folder fails. GetPhotoPath falls back to the current
      // directory when this is null or empty.
      m_photoDir = photoFolder;

      // A failure here is only logged and the constructor never throws. Later file calls fail
      // inside each method's own try and report false or null.
      try
      {
        // Check if directory exists
        DirectoryInfo di = new DirectoryInfo(photoFolder);
        if (!System.IO.Directory.Exists(photoFolder))
        {
          System.IO.Directory.CreateDirectory(photoFolder);
        }

      }
      catch (Exception e)
      {
        LogUtil.Log("PhotoMgr Unable to create photo folder {0} Error: {1}", photoFolder, e.Message);
      }
    }

     //----------------------
     // Remoting Control - never time out
     //
     public override Object InitializeLifetimeService()
     {
       // Lease settings can only be changed while the lease is still in the Initial state. Once
       // the object is registered, the existing lease is returned unchanged.
       ILease lease = (ILease)base.InitializeLifetimeService();
       if (lease.CurrentState == LeaseState.Initial)
       {
         // Seven days for each setting, renewed on every call, so an instance that is used at
         // least weekly stays alive.
         lease.InitialLeaseTime = TimeSpan.FromHours(24 * 7);
         lease.SponsorshipTimeout = TimeSpan.FromHours(24 * 7);
         lease.RenewOnCallTime = TimeSpan.FromHours(24 * 7);
       }
       return lease;
     }


     //-----------------------------
     // Determines if a user photo is available
     // 
     // Parameters:
     //  identifier	Either a phone number or directory ID
     //
     // Returns:
     //  True if a photo exists
     //
     public bool HasPhoto(string identifier)
     {
       bool bPhoto = false;
       string filePath = GetPhotoPath(identifier);
       // A null path means the identifier resolved outside the photo folder, and that counts as no
       // photo.
       bPhoto = filePath != null && File.Exists(filePath);

       return bPhoto;
     }


     //-----------------------------
     // Retrieves a user photo in the form of a byte array
     // 
     // Parameters:
     //  identifier	Either a phone number or directory ID
     //
     // Returns:
     //  Byte array of the photo in png format, or null if not found
     //
     public byte[] GetPhotoData(string identifier)
     {
       byte[] photoData = null;

       try
       {
         string filePath = GetPhotoPath(identifier);
         if (filePath != null && File.Exists(filePath))
         {
           FileStream fs = File.OpenRead(filePath);
           // Whatever format was stored, the caller always receives PNG bytes, because the image
           // is re-encoded below.
           Image img = Image.FromStream(fs);

           MemoryStream ms = new MemoryStream();
           img.Save(ms, ImageFormat.Png);
           fs.Close();
           ms.Flush();
           photoData = ms.ToArray();
         }

       }
       catch (Exception e)
       {
         // Any failure is logged and returns null, the same result as a missing photo.
         LogUtil.Log("PhotoMgr.GetPhoto {0} Error: {1}", identifier, e.Message);
       }

       return photoData;
     }


     //-----------------------------
     // Saves a user photo in the form of a byte array
     // 
     // Parameters:
     //  identifier	Either a phone number or directory ID
     //  imageData   Raw data containing a picture file
     //
     // Returns:
     //  True if the photo as successfully saved
     //
     public bool SavePhotoData(string identifier, byte[] imageData)
     {
       bool bOK = false;
       try
       {
         LogUtil.Log("PhotoMgr.SavePhoto {0}", identifier);
         MemoryStream ms = new MemoryStream(imageData);
         // The bytes are decoded before any file is touched, so data that is not an image throws
         // here and nothing is written. Null data also throws and returns false.
         Image img = Image.FromStream(ms);

         string filePath = GetPhotoPath(identifier);
         if (filePath == null)
         {
           throw new ArgumentException("Photo identifier does not refer to a file in the photo folder");
         }
         // File.Create overwrites any photo already stored for this identifier.
         FileStream fs = File.Create(filePath);
         img.Save(fs, ImageFormat.Png);
         fs.Flush();
         fs.Close();

         // The result reflects only the file write. An error while queuing the notice below is
         // logged but the method still returns true.
         bOK = true;

         // Check internal directory for photo updates
         ContactDirectoryImpl intlDir = DirectoryService.Load("Internal") as ContactDirectoryImpl;
         if (intlDir != null)
         {
           // Find the entry by number or ID and generate an event
           ContactItem entry = intlDir.Entries.FindByPhone(identifier);
           if (entry == null)
           {
             entry = intlDir.Entries.FindById(identifier);
           }
           if (entry != null)
           {
             intlDir.QueueEvent(new DirEventArgs(intlDir.Identifier, DirEventType.Update, entry));
           }
         }
       }
       catch (Exception e)
       {
         LogUtil.Log("PhotoMgr.SavePhoto {0} Error: {1}", identifier, e.Message);
       }
       return bOK;
     }
 
    
    //-----------------------------
     // Deletes a user photo matching the identifier. The identifier
     // is generally a phone number, but can also be an ID.
     // 
     // Parameters:
     //  identifier	Either a phone number or directory ID
     //
     // Returns:
     //  True if the photo was deleted.
     //
     public bool RemovePhoto(string identifier)
     {
       bool bOK = false;
       try
       {
         // When no file exists this returns false, and no notice is queued.
         string filePath = GetPhotoPath(identifier);
         if (filePath != null && File.Exists(filePath))
         {
           LogUtil.Log("PhotoMgr.RemovePhoto for {0}", identifier);
           File.Delete(filePath);
           bOK = true;

           // Check internal directory for photo updates
           ContactDirectoryImpl intlDir = DirectoryService.Load("Internal") as ContactDirectoryImpl;
           if (intlDir != null)
           {
             // Find the entry by number or ID and generate an event
             ContactItem entry = intlDir.Entries.FindByPhone(identifier);
             if (entry == null)
             {
               entry = intlDir.Entries.FindById(identifier);
             }
             if (entry != null)
             {
               intlDir.QueueEvent(new DirEventArgs(intlDir.Identifier, DirEventType.Update, entry));
             }
           }
        }

       }
       catch (Exception e)
       {
         LogUtil.Log("PhotoMgr.RemovePhoto {0} Error: {1}", identifier, e.Message);
       }
       return bOK;
     }

     //-----------------------------
     // Builds the full path of the photo file for an identifier.
     // Returns null if the path would lie outside the photo folder.
     //
     private string GetPhotoPath(string identifier)
     {
       // Example: folder "C:\photos" with identifier "..\x" resolves to "C:\x.png". That fails the
       // prefix test below, so null is returned.
       string baseDir = Path.GetFullPath(String.IsNullOrEmpty(m_photoDir) ? "." : m_photoDir);
       string filePath = Path.GetFullPath(Path.Combine(baseDir, identifier + ".png"));
       // The trailing separator stops "C:\photos2\a.png" from passing as being under "C:\photos".
       if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
       {
         baseDir += Path.DirectorySeparatorChar;
       }
       // The comparison ignores case, matching how Windows compares paths.
       if (!filePath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
       {
         return null;
       }
       return filePath;
     }

     #region Member variables

     private string m_photoDir = String.Empty;

    #endregion
  }
}
