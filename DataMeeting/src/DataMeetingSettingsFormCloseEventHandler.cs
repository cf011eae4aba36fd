/*
 * Declares the event-handler signature: a sender plus a DataMeetingSettingsFormCloseEventArgs
 * payload.
 */
namespace CALTETIX.Softphone.DataMeeting
{
    public delegate void DataMeetingSettingsFormCloseEventHandler(object sender, DataMeetingSettingsFormCloseEventArgs e);
}
