using System;

namespace WaveLib
{
    /// <summary>
    /// Checks the result codes of wave API calls.
    /// </summary>
    internal class WaveOutHelper
    {
        /// <summary>
        /// Any result other than no-error is thrown, with the numeric code as the message.
        /// </summary>
        public static void Try(int err)
        {
            if(err != WaveNative.MMSYSERR_NOERROR)
                throw new Exception(""+err);   
            
        }
    }
}
