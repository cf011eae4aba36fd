/*
 * Mirrors the line contract for phone devices: initialize with an IPhoneListener, negotiate
 * versions, open and close IPhone objects, and query capabilities. Unlike lineOpen, phoneOpen also
 * takes a string ext. The interface raises OnPhoneCreate with only a device id and accepts work
 * through the two AddRequest overloads.
 */
namespace MimeVio
{
	using System;

	using ElriNia;

	public interface ITapiPhone
	{

		#region properties
		int NumDevices { get; }
		int LastOpenResult { get; }
		#endregion properties

		#region events
		event PhoneCreateEvent OnPhoneCreate;
		#endregion events

		#region methods
		int initialize(string appName, IPhoneListener listener);

		int shutdown();

		int negotiatePhoneAPIVersion(int deviceId, int lowVersion,
		                    int highVersion);

		IPhone phoneOpen(int deviceId, string ext, int APIVersion,
		                  int ExtVersion, int privilege);

		int phoneClose(IPhone thePhone);

		IPhoneCapabilities getDeviceCapabilities(int deviceId,
		                                       int APIVersion, int ExtVersion);

		int negotiateExtVersion(int deviceId, int APIVersion,
		                        int extLowVersion, int extHighVersion);
		void AddRequest(int request, IPhone phone);
		void AddRequest(int request, IPhone phone, IntPtr buffer);
		#endregion methods
	}
	public struct PhoneExtensionId
	{
		public int dwExtensionID0;
		public int dwExtensionID1;
		public int dwExtensionID2;
		public int dwExtensionID3;
	}

	/// <summary>
	/// Has the same field layout as LineInitializeExParams, so the same 24 or 32 byte size applies.
	/// </summary>
	public struct PhoneInitializeExParams
	{
		public int dwTotalSize;
		public int dwNeededSize;
		public int dwUsedSize;
		public int dwOptions;
		public IntPtr hEvent;
		public int dwCompletionKey;
	}
}
