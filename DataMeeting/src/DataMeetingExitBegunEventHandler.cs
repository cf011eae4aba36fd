/*
 * Declares the event-handler signature: a sender plus a DataMeetingExitBegunEventArgs payload.
 */
namespace CALTETIX.Softphone.DataMeeting
{
    public delegate void DataMeetingExitBegunEventHandler(object sender, DataMeetingExitBegunEventArgs e);
}
