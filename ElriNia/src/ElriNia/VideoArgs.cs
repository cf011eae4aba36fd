#region using

using System;

#endregion

namespace ElriNia
{
    /// <summary>
    /// Arguments for a video event.
    /// </summary>
    [Serializable()]
    public class VideoArgs : CtiEventArgs
    {
        /// <summary>
        /// Video event args.
        /// </summary>
        public VideoEventArgs Args;
        /// <summary>
        /// Set only by the constructor and exposed read-only, so the event type cannot change after
        /// construction, unlike the public Args field.
        /// </summary>
        private DevEventType m_type;
        #region ctor
        /// <summary>
        /// Constructs a video event with type and arguments.
        /// </summary>
        /// <param name="type">Type of the event.</param>
        /// <param name="args">Arguments of the event.</param>
        public VideoArgs(DevEventType type, VideoEventArgs args)
        {
            m_type = type;
            // Stored as passed, without a null check.
            Args = args;
        }
        #endregion
        #region properties
        /// <summary>
        /// Type of the event.
        /// </summary>
        public DevEventType EventType
        {
            get { return m_type; }
        }
        #endregion
    }
}
