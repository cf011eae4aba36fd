using System;
using System.Runtime.InteropServices;

namespace Licensing
{
   /// <summary>
   /// Wrapper class for call to Win32.
   /// </summary>
   public class APIWrap
   {
      /// <summary>
      /// Open a device such as a logical partition, etc
      /// </summary>
      /// <param name="lpFileName">Name of device such as \\.\SCSI0:</param>
      /// <param name="dwDesiredAccess">generic flags indicate access level for file</param>
      /// <param name="dwShareMode">Share mode also affects access</param>
      /// <param name="lpSecurityAttributes">Security attributes of the file object</param>
      /// <param name="dwCreationDisposition">Indicates what action to take when the
      /// file does not exist.</param>
      /// <param name="dwFlagsAndAttributes">Special flags actually that control the
      /// handling of the file.</param>
      /// <param name="hTemplateFile">A handle to an open file with the GENERIC_READ access.
      /// If a temp file is not required, use NULL</param>
      /// <returns>Handle of the device if successful, -1 for error.</returns>
      [DllImport("kernel32.dll", CharSet=CharSet.Unicode)]
      public static extern IntPtr CreateFile
      (
         string        lpFileName,
         uint        dwDesiredAccess,
         int            dwShareMode,
         IntPtr lpSecurityAttributes,
         int            dwCreationDisposition,
         int            dwFlagsAndAttributes,
         IntPtr        hTemplateFile
      );

      /// <summary>
      /// Close a device
      /// </summary>
      /// <param name="hObject">handle of object to close</param>
      /// <returns>true on success, false on error</returns>
      [DllImport("kernel32.dll", CharSet=CharSet.Unicode)]
      public static extern bool CloseHandle
      (
         IntPtr hObject      
      );

      /// <summary>
      /// Pass a device io control message
      /// </summary>
      /// <param name="hDevice">Handle of the device obtained from CreateFile</param>
      /// <param name="dwIoControlCode">Control code</param>
      /// <param name="lpInBuffer">Input buffer, can be NULL
      /// </param>
      /// <param name="nInBufferSize">Size of input buffer</param>
      /// <param name="lpOutBuffer">Pointer to the buffer to receive output data</param>
      /// <param name="nOutBufferSize">Size of the output buffer</param>
      /// <param name="lpBytesReturned">Number of bytes return in outbuffer</param>
      /// <param name="lpOverlapped">0 for no overlap.  Windows 9x does not support this</param>
      /// <returns>true if operation completed, false otherwise</returns>
      [DllImport("kernel32.dll", CharSet=CharSet.Ansi)]
      public static extern bool DeviceIoControl
      (
         IntPtr    hDevice,
         int     dwIoControlCode,
         IntPtr lpInBuffer,
         int     nInBufferSize,
         IntPtr    lpOutBuffer,
         int     nOutBufferSize,
         ref int lpBytesReturned,
         IntPtr    lpOverlapped
      );
   }
}
