/*
 * Declares the event-handler signature: a sender plus a FileTransferSendEventArgs payload.
 */
namespace CALTETIX.Softphone.DataMeeting
{
    public delegate void FileTransferSendEventHandler(object sender, FileTransferSendEventArgs e);
}
