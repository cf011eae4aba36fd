using System;
using System.Collections;

namespace UpdaterCommon {
   /// <summary>
   /// General callback shapes with no return value. VoidDelegate matches the void members such as
   /// CancelAsync and no_op.
   /// </summary>
   public delegate void StringDelegate( string s );
   public delegate void VoidDelegate();

   /* Main Delegates --------------------------------------------------------*/
   #region delegates
   /// <summary>
   /// Allows the DownloadInstallers method to become asynchronous.
   /// </summary>
   /// <param name="ForInstalling">
   /// The ArrayList of Installers to download for installation.
   /// </param>
   /// <param name="ForHosting">
   /// The ArrayList of Installers to download for hosting.
   /// </param>
   /// <param name="blocking">
   /// If true, will block until the asynchronous method returns.
   /// </param>
   public delegate bool DownloadInstallersDelegate( ArrayList ForInstalling, ArrayList ForHosting, bool blocking );
   #endregion delegates

   /* Main Interface --------------------------------------------------------*/
   #region interface
   /// <summary>
   /// Adds GUI support to the updater
   /// </summary>
   public interface IUpdaterGlue {
      /// <summary>
      /// ConfigChanged and DownloadsComplete carry no data. The two Completed events pass a
      /// BooleanEventArgs, and ProgressChanged passes a percentage and file name.
      /// </summary>
      event EventHandler ConfigChanged;
      event EventHandler< BooleanEventArgs > DownloadDataCompleted;
      event EventHandler< BooleanEventArgs > DownloadFilesCompleted;
      event EventHandler DownloadsComplete;
      event EventHandler< ProgressEventArgs > ProgressChanged;
      UpdaterConfig Config { get; set; }
      /// <summary>
      /// The member name is lowercase, so implementers must use exactly this spelling.
      /// </summary>
      Product[] products { get; set; }
      bool DownloadInProgress { get; }
      bool IsBusy { get; }
      int UpdatesForHostedInstallers { get; }
      int UpdatesForInstalledApps { get; }

      /// <summary>
      /// Cancels current activity.
      /// </summary>
      void CancelAsync();

      /// <summary>
      /// Determines whether an application can be updated by a given installer.
      /// </summary>
      /// <param name="p">
      /// The application passed in as a Product.
      /// </param>
      /// <param name="installer">
      /// The selected installer as a Product.
      /// </param>
      /// <returns>
      /// Returns true if same name as the installer (first full token); or if the 
      /// product and installer match except for the last two file name parts.  This
      /// is a case where the product has been relocated, which is allowable IF the
      /// location has been added to the Hosted Installer Locations.  
      /// </returns>
      bool CanUpdate( Product p, Product installer );

      /// <summary>
      /// Determines whether an application can be updated by a given installer.
      /// </summary>
      /// <param name="p">
      /// The application passed in as a Product.
      /// </param>
      /// <param name="words">
      /// The tokenized installer name.
      /// </param>
      /// <returns>
      /// Returns true if same name as the installer (first full token); or if the 
      /// product and installer match except for the last two file name parts.  This
      /// is a case where the product has been relocated, which is allowable IF the
      /// location has been added to the Hosted Installer Locations.  
      /// </returns>
      bool CanUpdate( Product p, string[] words );

      /// <summary>
      /// Downloads the versions of installers given.
      /// </summary>
      /// <param name="ForInstalling">
      /// Installers to be downloaded to the Updates_Server and Updated folders.
      /// </param>
      /// <param name="ForHosting">
      /// Installers to be downloaded to the Updates_Server folder, but not the Updated folder.
      /// </param>
      bool DownloadInstallers( ArrayList ForInstalling, ArrayList ForHosting );

      /// <summary>
      /// This overload's signature matches DownloadInstallersDelegate, so it can be run
      /// asynchronously through that delegate.
      /// </summary>
      bool DownloadInstallers( ArrayList ForInstalling, ArrayList ForHosting, bool blocking );
      bool FetchManifest();
      /// <summary>
      /// Like DownloadInstallers, this pairs a default form with one that takes an explicit
      /// blocking choice.
      /// </summary>
      bool FetchManifest( bool blocking );
      Product GetProductInfoFromInstallerName( string installerName );
      bool IsNumeric( string s );
      void no_op();

      /// <summary>
      /// Runs all needed installers.
      /// </summary>
      bool RunInstallers();
      bool SendEmail();
      bool SendEmail( string msg );
      bool Shutdown();
      bool UpdateHostedInstallers();
   }
   #endregion interface

   /* Arguments for inter-app communications --------------------------------*/
   #region eventhosts
   [Serializable]
   public class BooleanEventArgs: EventArgs {
      public bool b { get; set; }
   }
   /// <summary>
   /// Serializable is not inherited from EventArgs, so each subclass needs its own attribute to be
   /// passed by value between applications.
   /// </summary>
   [Serializable]
   public class ProgressEventArgs: EventArgs {
      /// <summary>
      /// Nothing here keeps percentage within 0 to 100 or requires fileName to be set.
      /// </summary>
      public int percentage { get; set; }
      public string fileName { get; set; }
   }
   #endregion eventhosts

} // end namespace
