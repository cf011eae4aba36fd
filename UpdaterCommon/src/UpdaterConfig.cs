/*
 * Holds the updater's settings for serialization: switches for automatic checking, downloading and
 * installing, for refreshing hosted installers, for deleting old installers and for sending email,
 * plus the mail server and account, the manifest and updates locations, a daily check time and a
 * view port value. Each property passes straight through to its field with no validation. Most
 * defaults come from field initializers, and the constructor fills the two that must be worked out
 * at run time.
 */
using System;

namespace UpdaterCommon {
   /// <summary>
   /// For serializing updater configuration changes.  E.g. to change email account information etc.
   /// </summary>
   [Serializable]
   public class UpdaterConfig {
      /// <summary>
      /// Every switch starts off, so a fresh configuration does not check, download, install or
      /// send mail until a switch is turned on.
      /// </summary>
      private bool _AutoCheck                   = false;
      private bool _AutoDownload                = false;
      private bool _AutoInstall                 = false;
      private bool _AutoUpdateHostedInstallers  = false;
      private bool _DeleteOldInstallers         = false;
      private bool _SendEmail                   = false;
      private string _EmailPassword             = "<EMAIL_PASSWORD>";
      private string _EmailRecipient            = "recipient@updates.example";
      private string _EmailSender               = "sender@updates.example";
      /// <summary>
      /// Has no initializer because the constructor always sets it.
      /// </summary>
      private DateTime _CheckTime;
      private string _ManifestUrl               = "http://www.updates.example/updates/Manifest.xml";
      private string _SmtpServer                = "smtp.updates.example";
      private string _UpdatesUrl                = "http://www.updates.example/updates";
      private string _UpdaterViewPort           = string.Empty;

      public bool AutoCheck { get { return _AutoCheck; } set { _AutoCheck = value; } }
      public bool AutoDownload { get { return _AutoDownload; } set { _AutoDownload = value; } }
      public bool AutoInstall { get { return _AutoInstall; } set { _AutoInstall = value; } }
      public bool AutoUpdateHostedInstallers { get { return _AutoUpdateHostedInstallers; } set { _AutoUpdateHostedInstallers = value; } }
      public DateTime CheckTime { get { return _CheckTime; } set { _CheckTime = value; } }
      public bool DeleteOldInstallers { get { return _DeleteOldInstallers; } set { _DeleteOldInstallers = value; } }
      public string EmailPassword { get { return _EmailPassword; } set { _EmailPassword = value; } }
      public string EmailRecipient { get { return _EmailRecipient; } set { _EmailRecipient = value; } }
      public string EmailSender { get { return _EmailSender; } set { _EmailSender = value; } }
      public string ManifestUrl { get { return _ManifestUrl; } set { _ManifestUrl = value; } }
      public bool SendEmail { get { return _SendEmail; } set { _SendEmail = value; } }
      public string SmtpServer { get { return _SmtpServer; } set { _SmtpServer = value; } }
      public string UpdaterViewPort { get { return _UpdaterViewPort; } set { _UpdaterViewPort = value; } }
      public string UpdatesUrl { get { return _UpdatesUrl; } set { _UpdatesUrl = value; } }

      public UpdaterConfig() {
         // Takes today's local date and fixes the time at 00:30:00. For example, an object built
         // at 15:00 on any day holds 00:30 of that same day, which is already earlier than now.
         _CheckTime        = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 30, 0);
         // Replaces the empty initializer with a value looked up by key in
         // UpdaterConstants.Strings when the object is constructed.
         _UpdaterViewPort  = UpdaterConstants.Strings.GetString( "DEFAULT_UPDATER_VIEW_PORT" );
      }
   } // end class
} // end namespace
