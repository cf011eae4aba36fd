/*
 * Declares P/Invoke signatures for three kernel32 calls: CreateFile opens a handle,
 * DeviceIoControl sends control codes through it, and CloseHandle releases it.
 */
using System;
using System.Runtime.InteropServices;

namespace Licensing
{
	/**
	 * This class encapsulates several operating system functions to wrap
	 * the resource management and communication with the driver.
	 */
	public class APIWrap
	{
		/// <summary>
		/// On failure this returns INVALID_HANDLE_VALUE (-1), not IntPtr.Zero.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr CreateFile([MarshalAs(UnmanagedType.LPWStr)] string lpFileName,
			UInt32 dwDesiredAccess, Int32 dwShareMode, IntPtr lpSecurityAttributes, 
			Int32 dwCreationDisposition, Int32 dwFlagsAndAttributes, IntPtr hTemplateFile);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		public static extern Boolean CloseHandle(IntPtr hObject);

		/// <summary>
		/// Buffers are raw pointers the caller must allocate and free; the byte count written comes
		/// back through lpBytesReturned.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
		public static extern bool DeviceIoControl(IntPtr hDevice, 
			Int32 dwIoControlCode, IntPtr lpInBuffer, Int32 nInBufferSize, 
			IntPtr lpOutBuffer, Int32 nOutBufferSize, ref Int32 lpBytesReturned, IntPtr lpOverlapped);
	}
}
