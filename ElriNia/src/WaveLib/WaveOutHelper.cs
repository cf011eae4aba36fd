using System;

namespace WaveLib
{
	internal class WaveOutHelper
	{
		// Checks the return value for any errors.
		public static void Try( int err )
		{
			// Any nonzero result counts as failure, and the message holds only the numeric code.
			if ( err != 0 ) throw new Exception(err.ToString());
		}
	}
}
