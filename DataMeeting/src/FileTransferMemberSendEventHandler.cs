/*
 * Declares the event-handler signature: a sender plus a FileTransferMemberSendEventArgs payload.
 */
namespace CALTETIX.Softphone.DataMeeting
{
	public delegate void FileTransferMemberSendEventHandler(object sender, FileTransferMemberSendEventArgs e);
}
