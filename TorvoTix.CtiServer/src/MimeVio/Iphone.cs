/*
 * Declares a phone device with read-only identity and ring settings and a settable listener. It
 * provides get/set pairs for hookswitch, volume, gain, display, lamps, buttons, data and state
 * masks. It also has Start/End calls that bracket display and lamp control. Alongside sit plain
 * int key codes and a uint enum of error codes.
 */
namespace MimeVio
{
	using ElriNia;

	public interface IPhone
	{
		#region properties
		int Handle { get; }
		int DeviceID { get; }
		int Icon { get;  }
		int RingMode { get; }
		int RingVolume { get; }
		IPhoneStatus Status { get; }
		/// <summary>
		/// The only settable property, so the receiver of phone events can be swapped on an
		/// existing object.
		/// </summary>
		IPhoneListener Listener { get; set; }
		#endregion properties

		#region methods

		string getID(string devClass);

		int configDialog(string devClass);

		int getHookswitch();
		int setHookswitch(int hookswitchDevs, int devMode);

		int getVolume(int device);
		int setVolume(int device, int volume);

		int getGain(int device);
		int setGain(int device, int gain);

		string getDisplay();
		int setDisplay(int row, int column, string data);

		int setRing(int mode, int volume);

		IButtonInfo getButtonInfo(int buttonID);
		int setButtonInfo(int buttonID, IButtonInfo info);

		/// <summary>
		/// getLamp returns uint, the same type setLamp takes as lampMode, whereas getPhoneLamp
		/// returns int.
		/// </summary>
		uint getLamp(int lampID);
		int getPhoneLamp(int lampID);

		int setLamp(int lampID, uint lampMode);
		LampPattern getLampPattern(int lampId);

		string getData(int dataID);
		int setData(int dataID, string data);

		int getPhoneStates();
		int setPhoneStates(int phoneStates);

		int getButtonModes();
		int setButtonModes(int buttonModes);

		int getButtonStates();
		int setButtonStates(int buttonStates);

		/// <summary>
		/// Takes all three masks in one call, each an int like the single-mask setters above.
		/// </summary>
		int setStatusMessages(int phoneStates,
		                      int buttonModes,
		                      int buttonStates);

		int setDevSpecificStatusMessages(int flags);

		IPhoneStatus getStatus();
		int keyPress(int keyNumber);


		/// <summary>
		/// Each Start has a matching End with no arguments, so an End call cannot say which rows or
		/// lamps it closes; both LampControlStart overloads share LampControlEnd.
		/// </summary>
		int DisplayControlStart(DisplayRows rows);
		int DisplayControlEnd();

		int LampControlStart(int lamp);
		int LampControlStart(int[] lamps);
		int LampControlEnd();

		int GenerateRing(RingTypes type, int duration);

		int SendXml(string xml);
		#endregion methods
	}

	/// <summary>
	/// Holds only constants, read as IPhone_Fields.KEY_0 and so on without creating an instance.
	/// </summary>
	public struct IPhone_Fields
	{
		public const int KEY_0 = 0;
		public const int KEY_1 = 1;
		public const int KEY_2 = 2;
		public const int KEY_3 = 3;
		public const int KEY_4= 4;
		public const int KEY_5 = 5;
		public const int KEY_6 = 6;
		public const int KEY_7 = 7;
		public const int KEY_8 = 8;
		public const int KEY_9 = 9;
		/// <summary>
		/// Asterisk and pound follow the digits, so the twelve keypad keys take codes 0 to 11
		/// without gaps.
		/// </summary>
		public const int KEY_ASTERISK = 10;
		public const int KEY_POUND = 11;
		public const int KEY_TRANSFER = 12;
		public const int KEY_REDIAL = 13;
		public const int KEY_CONF = 14;
		public const int KEY_HOLD = 15;
		public const int KEY_RECALL = 16;
		public const int KEY_FEATURE = 17;
		public const int KEY_ANSWER = 18;
		public const int KEY_SPEAKER = 19;
		public const int KEY_INTERCOM = 20;
		public const int KEY_MIC = 21;
		public const int KEY_MSG_WAIT = 22;
		public const int KEY_NO_FEATURE = 23;
		public const int KEY_EXIT = 24;
		public const int KEY_HELP = 25;
		public const int KEY_VOL_DOWN = 26;
		public const int KEY_VOL_UP = 27;
		/// <summary>
		/// KEY_FIRST_LINE is 28 and KEY_FIRST_DSS is 52, which leaves 24 codes (28 to 51) before
		/// the next named block. Likewise, 52 to 71 gives 20 codes before KEY_SOFT_1 at 72.
		/// </summary>
		public const int KEY_FIRST_LINE = 28;
		public const int KEY_FIRST_DSS = 52;
		public const int KEY_SOFT_1 = 72;
		public const int KEY_SOFT_2 = 73;
		public const int KEY_SOFT_3 = 74;
		public const int KEY_SOFT_4 = 75;
	}


	/// <summary>
	/// The base 0x90000000 is 2415919104, above int.MaxValue, so the enum needs uint. An int result
	/// of -1879048190 cast to uint is 0x90000002, which is BadDeviceId.
	/// </summary>
	public enum PhoneErrReturn : uint
	{
		OK = 0,
		Allocated = (0x90000000 + 1),
		BadDeviceId = (0x90000000 + 2),
		IncompatibleApiVersion = (0x90000000 + 3),
		IncompatibleExtVersion = (0x90000000 + 4),
		IniFileCorrupt = (0x90000000 + 5),
		InUse = (0x90000000 + 6),
		InvalidAppHandle = (0x90000000 + 7),
		InvalidAppName = (0x90000000 + 8),
		InvalidLampButtonId = (0x90000000 + 9),
		InvalidButtonMode = (0x90000000 + 10),
		InvalidButtonState  = (0x90000000 + 11),
		InvalidDataId = (0x90000000 + 12),
		InvalidDeviceClass = (0x90000000 + 13),
		InvalidExtVersion = (0x90000000 + 14),
		InvalidHookswitchDev = (0x90000000 + 15),
		InvalidHookswitchMode = (0x90000000 + 16),
		InvalidLampMode = (0x90000000 + 17),
		InvalidParam = (0x90000000 + 18),
		InvalidPhoneHandle = (0x90000000 + 19),
		InvalidPhoneState = (0x90000000 + 20),
		InvalidPointer = (0x90000000 + 21),
		InvalidPrivilege = (0x90000000 + 22),
		InvalidRingMode = (0x90000000 + 23),
		NoDevice = (0x90000000 + 24),
		NODriver = (0x90000000 + 25),
		NoMem = (0x90000000 + 26),
		NotOwner = (0x90000000 + 27),
		OperationFailed = (0x90000000 + 28),
		OperationUnknown = (0x90000000 + 29),
		/// <summary>
		/// No member uses offset 30, so the raw value 0x9000001E casts to an unnamed enum value.
		/// </summary>
		ResourceUnavail = (0x90000000 + 31),
		RequestOverrun = (0x90000000 + 32),
		StructureTooSmall = (0x90000000 + 33),
		Uninitialized = (0x90000000 + 34),
		Reinit = (0x90000000 + 35),
		Disconnected = (0x90000000 + 36),
		ServiceNotRunning = (0x90000000 + 37)
	}
}
