namespace WaveLib
{
    public enum RecordMode
    {
        AUTO, MANUAL,
        // Member the client library (056 CallTableEntry) uses: a call that is not recorded.
        Off
    }
    public enum RecordState
    {
        /// <summary>
        /// UNKNOWN is 0, so an unset state field reads as UNKNOWN.
        /// </summary>
        UNKNOWN, OPEN, STARTED, PAUSED, CLOSED
    }
    public enum Compression
    {
        Low,
        Medium,
        High,
        // Members the CTI server (053) uses.
        G726_32 = 3,
        G711 = 4,
    }
}
