/*
 * Declares the event-handler signature: a sender plus a GuiCallbackEventArgs payload.
 */
namespace CALTETIX.Softphone.DataMeeting
{
    public delegate void EndMeetingBegunEventHandler(object sender,GuiCallbackEventArgs e);
}
