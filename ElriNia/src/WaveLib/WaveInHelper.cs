/*
 * Turns a nonzero waveIn result code into an exception whose message carries the code and the
 * driver's error text.
 */
using System;

namespace WaveLib
{
	/// <summary>
	/// Summary description for WaveInHelper.
	/// </summary>
	class WaveInHelper
	{
		public static void Try(int err) 
		{
			if (err != 0) 
			{
				byte[] buffer = new byte[256];

				buffer.Initialize();
				WaveNative.waveInGetErrorText(err, buffer, 256);

				// Text runs up to the first zero byte; with none in 256 bytes, message stays null
				// and reads "code: ".
				string message = null;
				for (int i=0; i<256; i++) 
				{
					if (buffer[i]==0) {
						message = System.Text.Encoding.ASCII.GetString(buffer, 0, i);
						break;
					}
				}
				throw new Exception(err.ToString() + ": " + message);
			}
		}
	}
}
