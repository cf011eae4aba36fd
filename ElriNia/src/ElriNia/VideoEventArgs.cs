#region using

using System;

#endregion



namespace ElriNia
{
    /// <summary>
    /// Parameters for a video event.
    /// </summary>
    [Serializable()]
    public class VideoEventArgs
    {
        /// <summary>
        /// Handle of the video.
        /// </summary>
        public String Handle;
        /// <summary>
        /// Mode - Offering, Talking, etc.
        /// </summary>
        public Int32 Mode;
        /// <summary>
        /// System code.
        /// </summary>
        public Int32 SystemCode;
        #region ctor
        /// <summary>
        /// Constructs a video event with default parameters.
        /// </summary>
        public VideoEventArgs()
        {
        }
        #endregion
       
    }
}
