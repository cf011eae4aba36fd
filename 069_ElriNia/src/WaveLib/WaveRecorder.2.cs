namespace WaveLib
{
    public enum RecordMode
    {
        AUTO, MANUAL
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
    }
}
