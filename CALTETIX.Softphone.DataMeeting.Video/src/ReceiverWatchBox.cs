namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>The tile of another attendee, showing the picture received from it.</summary>
    public class ReceiverWatchBox : WatchBox
    {
    }
}
