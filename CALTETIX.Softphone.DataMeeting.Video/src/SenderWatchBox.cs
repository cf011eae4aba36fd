namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>The tile of this user, showing the picture it sends.</summary>
    public class SenderWatchBox : WatchBox
    {
    }
}
