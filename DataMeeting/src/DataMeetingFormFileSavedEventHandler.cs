/*
 * Declares the event-handler signature: a sender plus a DataMeetingFormFileSavedEventArgs payload.
 */
namespace CALTETIX.Softphone.DataMeeting
{
    public delegate void DataMeetingFormFileSavedEventHandler(object sender, DataMeetingFormFileSavedEventArgs e);
}
