/*
 * Declares the line-device contract and two plain data structs. Device-level members take an int
 * deviceId. The two negotiate methods return an int, the same type that lineOpen,
 * getDeviceCapabilities and getAddressCaps take as APIVersion and ExtVersion. An opened line comes
 * back as an ILine object, and lineClose takes that object instead of a device id.
 */
namespace MimeVio
{
	using System;

	using ElriNia;

	public interface ITapiLine
	{
		int NumDevices { get; }

		ILineTranslateCaps TranslateCaps { get; }
		bool Online { get; }
		int LastOpenResult { get; }

		int initialize(string appName, ILineListener listener);

		int shutdown();

		int negotiateAPIVersion(int deviceId, int lowVersion,
		                    int highVersion);

		ILine lineOpen(int deviceId, int APIVersion,
		                  int ExtVersion, int privilege);

		int lineClose(ILine theLine);

		ILineCapabilities getDeviceCapabilities(int deviceId,
		                                       int APIVersion, int ExtVersion);

		int negotiateExtVersion(int deviceId, int APIVersion,
		                        int extLowVersion, int extHighVersion);

		void lineRegisterRequestRecipient(int registrationInstance, int requestMode,
		                                  int enableReq);

		ILineAddressCaps getAddressCaps(int deviceId, int addr,
		                                    int APIVersion, int ExtVersion);

		void removeCall(ICall call);
	}
	public struct LineExtensionId
	{
		public int dwExtensionID0;
		public int dwExtensionID1;
		public int dwExtensionID2;
		public int dwExtensionID3;
	}

	/// <summary>
	/// With the default sequential layout the fields keep this order, and the IntPtr sets the size:
	/// 24 bytes in a 32-bit process, and 32 bytes in a 64-bit one (16 + 8 + 4, padded to 8).
	/// </summary>
	public struct LineInitializeExParams
	{
		public int dwTotalSize;
		public int dwNeededSize;
		public int dwUsedSize;
		public int dwOptions;
		public IntPtr hEvent;
		public int dwCompletionKey;
	}

}
