/*
 * Opens the device path \\.\SCSI0:, sends it a single device control request and keeps the raw
 * 560-byte reply. The constructor must run Init first, then slices three inclusive byte ranges out
 * of the reply with GetData. GetData turns each byte into a character, swaps each adjacent pair of
 * characters and trims the ends. If the device cannot be opened, the request fails or an exception
 * occurs, the reply buffer stays null and all three strings come back empty.
 */
using System;
using System.Runtime.InteropServices;

namespace Licensing
{
   /// <summary>
   /// Get hard drive information directly from the drive.
   /// </summary>
   public class Firmware
   {
      private string m_serial;
      private string m_model;
      private string m_controller;
      /// <summary>
      /// Raw reply bytes; assigned only after DeviceIoControl succeeds, so GetData treats null as
      /// no data.
      /// </summary>
      byte[] buffer;

      /// <summary>
      /// The drive's serial number.
      /// </summary>
      public string SerialNumber
      {
         get { return m_serial; }
      }

      /// <summary>
      /// Drive's model (make) number.
      /// </summary>
      public string ModelNumber
      {
         get { return m_model; }
      }

      /// <summary>
      /// The drive's firmware level.
      /// </summary>
      public string ControllerRevision
      {
         get { return m_controller; }
      }

      public Firmware()
      {
         // Must come before the GetData calls, because they read the buffer that Init fills.
         Init();
         // Both ends of the range are inclusive, so 64..83 reads 20 bytes before the pair swap.
         m_serial   = GetData( 64, 83 );
         m_model    = GetData( 98, 137 );
         m_controller = GetData( 90,97 );
      }

      private void Init()
      {
         int count = 0;

         // One unmanaged block serves as both the request and the reply area; it is freed in the
         // cleanup block below.
         IntPtr hInBuffer = Marshal.AllocCoTaskMem(560);

         IntPtr hDevice = IntPtr.Zero;

         byte[] inBuffer  = new byte[560];

         try
         {

         // 0xC0000000 asks for read and write access, share mode 3 allows shared read and write,
         // and disposition 3 opens an existing device only.
         hDevice = APIWrap.CreateFile("\\\\.\\SCSI0:",
                                                 0xC0000000,
                                                 3,
                                                 IntPtr.Zero,
                                                 3,
                                                 0,
                                                 IntPtr.Zero );
         // CreateFile reports failure as -1; in that case no request is sent and buffer stays
         // null.
         if ( hDevice.ToInt32() != -1 )
         {
            // Only these header bytes are set; every other byte keeps the zero it got when the
            // array was created.
            inBuffer[0] = 28;
            inBuffer[4] = (byte)'S';
            inBuffer[5] = (byte)'C';
            inBuffer[6] = (byte)'S';
            inBuffer[7] = (byte)'I';
            inBuffer[8] = (byte)'D';
            inBuffer[9] = (byte)'I';
            inBuffer[10] = (byte)'S';
            inBuffer[11] = (byte)'K';
            inBuffer[12] = 0x10;
            inBuffer[13] = 0x27;
            inBuffer[16] = 0x01;
            inBuffer[17] = 0x05;
            inBuffer[18] = 0x1b;
            inBuffer[24] = 0x14;
            inBuffer[25] = 0x02;
            inBuffer[38] = 0xec;
            // All 560 bytes are copied, even though the call below passes only 63 as the input
            // size.
            Marshal.Copy(inBuffer,0,hInBuffer,560);
   
            // The same pointer is given as input and output, so the reply overwrites the request
            // in place.
            bool OK = APIWrap.DeviceIoControl( 
                                       hDevice,
                                       315400,
                                       hInBuffer,
                                       63,
                                       hInBuffer,
                                       560,
                                       ref count,
                                       IntPtr.Zero );
   
            if ( OK )
            {
               // Copies the reply back over the request bytes, and that array becomes buffer.
               Marshal.Copy(hInBuffer,inBuffer,0,560);
               buffer = inBuffer;
            }
         }

         } catch { }


         // Free allocated memory
         try
         {
            // Cleanup runs whether or not the request succeeded, and any exception from freeing or
            // closing is ignored.
            Marshal.FreeCoTaskMem(hInBuffer);

            APIWrap.CloseHandle( hDevice );
         }
         catch {}

      }

      /// <summary>
      /// Call this to extract "string" data from the firmware data.
      /// </summary>
      /// <param name="nFrom">Index of the first byte</param>
      /// <param name="nTo">Index of the last byte</param>
      /// <returns>The requested string.</returns>
      public string GetData( int nFrom, int nTo )
      {
          // Each byte maps straight to one character; an index past 559 throws
          // IndexOutOfRangeException.
          int n = 0;

         string operate; 
         operate = "";

         if ( buffer != null )
         {
            for(n=nFrom;n<=nTo;n++)
            {
               operate = operate + Convert.ToString(Convert.ToChar(buffer[n]));
            }
            operate = Swap(operate);
         }

         return operate;
      }

      /// <summary>
      /// Swaps the characters in each pair, e.g. "BADC" becomes "ABCD"; with odd length the last
      /// character is dropped, so "BAC" gives "AB".
      /// </summary>
      private string Swap( string os )
      {
         int n;
         string k;
         string fs;
         string ss;

         fs="";
         ss="";
         k="";

         for(n=0;n<os.Length/2;n++)
         {
         fs=os.Substring(2*n,1);
         ss=os.Substring(2*n+1,1);
         k=k+ss+fs;
         }
         return k.Trim();
      }
   }
}
