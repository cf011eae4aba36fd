/*
 * Media-mode bit set starting at 0x02, leaving bit 0x01 unused; e.g. DataModem | G3Fax = 0x30.
 */
using System;

namespace ElriNia {
  [Flags]
  public enum LineMediaMode : uint {
    Unknown = 0x00000002,
    InterpelraVio = 0x00000004,
    AutomatedVoice = 0x00000008,
    DataModem = 0x00000010,
    G3Fax = 0x00000020,
    TDD = 0x00000040,
    G4Fax = 0x00000080,
    DigitalData = 0x00000100,
    Teletex = 0x00000200,
    VideoText = 0x00000400,
    Telex = 0x00000800,
    Mixed = 0x00001000,
    ADSI = 0x00002000,
    VoiceView = 0x00004000,
    Video = 0x00008000
  }
}
