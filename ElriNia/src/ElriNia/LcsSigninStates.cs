namespace ElriNia {
  /// <summary>
  /// Plain sequence 0 to 6, so default(LcsSigninStates) is Logon.
  /// </summary>
  public enum LcsSigninStates {
    Logon = 0,
    Login = 1,
    LogPending = 2,
    LogFail = 3,
    Authorized = 4,
    AuthPending = 5,
    AuthFailed = 6,
    // Members the CTI server (053) uses.
    None = 7,
  }
}
