namespace CALTETIX.Softphone.DataMeeting
{
    /// <summary>
    /// Handler signature for form events, carrying DataMeetingFormEventArgs.
    /// </summary>
    public delegate void DataMeetingFormEventHandler(object sender, DataMeetingFormEventArgs e);
}
