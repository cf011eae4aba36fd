/*
 * Declares the event-handler signature: a sender plus a GuiCallbackEventArgs payload.
 */
namespace CALTETIX.Softphone.DataMeeting
{
    public delegate void ChangeGuiStatusEndedEventHandler(object sender, GuiCallbackEventArgs e);
}
