using System;

namespace ElriNia {
  /// <summary>
  /// Module bits sit low; VersionBit1 to 4 occupy 0x01000000 to 0x08000000, apart from them.
  /// </summary>
  [Flags]
  public enum LicenseMode {
    None           = 0x00000000,
    Value          = 0x00000001,
    Basic          = 0x00000002,
    Superior       = 0x00000004,
    SharedServices = 0x00000010,
    SysReports     = 0x00000020,
    EnhanceCrm     = 0x00000040,
    Acd            = 0x00000100,
    InMail         = 0x00000400,
    Web            = 0x00001000,
    Advanced       = 0x00002000,
    VersionBit1    = 0x01000000,
    VersionBit2    = 0x02000000,
    VersionBit3    = 0x04000000,
    VersionBit4    = 0x08000000,
  }
}
