/*
 * Key identifiers whose upper half marks a group: 0x0001xxxx for the dial pad, 0x0002xxxx for
 * function keys, and single bits above for SoftKey, OneTouch and Dss. A digit key is 0x00010000
 * plus the digit, e.g. Dialpad7 = 0x00010007.
 */
namespace ElriNia {
	public enum CtiKeys {
		None = -1,
	  LineKey = 0x00000000,
	  Dialpad0 = 0x00010000,
		Dialpad1 = 0x00010001,
		Dialpad2 = 0x00010002,
		Dialpad3 = 0x00010003,
		Dialpad4 = 0x00010004,
		Dialpad5 = 0x00010005,
		Dialpad6 = 0x00010006,
		Dialpad7 = 0x00010007,
		Dialpad8 = 0x00010008,
		Dialpad9 = 0x00010009,
	  DialpadAsterisk = 0x0001000a,
	  DialpadPound = 0x0001000b,
	  /// <summary>
	  /// Shares value 0 with LineKey, so a value of 0 alone cannot tell the two apart.
	  /// </summary>
	  Speaker = 0x00000000,
    Call1 = 0x000000fa,
    Call2 = 0x000000fb,
    Transfer = 0x0002000c,
    Redial = 0x0002000d,
    Conference = 0x0002000e,
    Hold = 0x0002000f,
    Recall = 0x00020010,
    Feature = 0x00020011,
    Mic = 0x00020012,
    Message = 0x00020016,
    Directory = 0x00020017,
    Exit = 0x00020018,
    Help = 0x00020019,
    VolDown = 0x0002001a,
    VolUp = 0x0002001b,
    Page = 0x00020065,
    Protect = 0x00020066,
		Menu = 0x0002005e,
		Back = 0x0002005f,
		Enter = 0x00020060,
		Up = 0x00020061,
		Down = 0x00020062,
		Left = 0x00020063,
		Right = 0x00020064,
    SoftKey = 0x00040000,
    OneTouch = 0x00080000,
    Dss = 0x00100000
  }
}
