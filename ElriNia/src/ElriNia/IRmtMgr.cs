using System;

namespace ElriNia {
  /// <summary>
  /// Admin and non-regular-user interface for the instance of the application.
  /// </summary>
  public interface IRmtMgr {
    MarshalByRefObject GetClient();

    LicenseMode GetCurrentLicense();

    SelteLioDevice GetDevice();

    ICtiManager GetManager();

    /// <summary>
    /// Register, KeepAlive and Release all take the caller's string id.
    /// </summary>
    int Register( string id );

    int KeepAlive( string id );

    void ShowWindow();

    void Release( string id );

    bool IsTrialMode { get; }

    bool HasWindow { get; }
  }
}
