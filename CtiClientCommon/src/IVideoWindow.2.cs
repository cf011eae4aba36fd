/*
 * Declares the video window that ICtiClient exposes as VidWindow: it adds, finds, tests and ends
 * parties by VideoPartnerInfo or string handle, handles indirect invites and ends by extension,
 * and shows, switches, closes or shuts down video.
 */
namespace CtiClientCommon
{
    #region Using Directives


    using ElriNia;

    #endregion // Using Directives

    public interface IVideoWindow
    {
        VideoDescriptor AddParty(VideoPartnerInfo partner);
        VideoPartnerInfo EndIndirectVideo(string ext);
        VideoPartnerInfo EndVideo(string handle);
        VideoPartnerInfo FindPartner(string handle);
        bool HasParty(VideoPartnerInfo partner);

        void IndirectInvite(VideoPartnerInfo partner);

        int SessionCount { get; }

        bool CloseVideo();
        
        void ShowVideo();

        void ShutdownVideo();

        void SwitchView();

        void VideoInvite(string dest);

        bool Visible { get; set; }
    }
}
