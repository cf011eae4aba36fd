/*
 * Declares the event-handler signature: a sender plus a FileTransferReceiveEventArgs payload.
 */
namespace CALTETIX.Softphone.DataMeeting
{
    public delegate void FileTransferReceiveEventHandler(object sender, FileTransferReceiveEventArgs e);
}
