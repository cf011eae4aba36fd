// The native middleware's objects, which the wrappers hold only by pointer.
namespace CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper.Wrapping
{
    public struct CVideoSenderWrapper { }

    public struct CVideoReceiverWrapper { }

    public struct CVideoEncodingSessionWrapper { }

    public struct CVideoDecodingSessionWrapper { }
}
