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
    // Licence levels and engine grants of the softphone engine path; each takes a bit of its own, so
    // none of them holds a feature bit. Demo (nothing granted) < Partial < Full < BlueBox.
    Demo = 0x00000000,
    Partial = 0x00020000,
    Full = 0x00040000,
    BlueBox = 0x00080000,
    Video = 0x00100000,
    PC = 0x00200000,
    PortalPreview = 0x00400000,
    Shared_Recognizer = 0x00800000,
    Undefined = unchecked((int)0x80000000),
    // Feature bits the client (075) tests; only a granted licence sets them.
    QuickMessage = 0x00000008,
    DataConference = 0x00000080,
    WorldPhone = 0x00000200,
    TapiPark = 0x00000800,
    SerialPhones = 0x00004000,
    AutoAttended = 0x00008000,
    CallLog = 0x00010000,
  }
}
