using System;

namespace CALTETIX.Softphone.DataMeeting.Chat
{
    /// <summary>
    /// Event handler delegate for window display and non-display occurring notice.
    /// </summary>
    public delegate void DisplayChangedEventHandler(object sender, DisplayChangedEventArgs e);

    /// <summary>
    /// Window argument class for display and non-display occurring notice.
    /// </summary>
    public class DisplayChangedEventArgs : EventArgs
    {
        private bool _isChanged;
        public bool IsChanged
        {
            get
            {
                return _isChanged;
            }
        }

        /// <summary>
        /// Holds one flag set at construction and read-only afterwards. Its meaning is decided by
        /// the code raising the event.
        /// </summary>
        public DisplayChangedEventArgs(bool isChanged)
        {
            this._isChanged = isChanged;
        }
    }
}
