/*
 * Contract for the video window: tracks parties by VideoPartnerInfo or string handle, and shows,
 * switches, closes or shuts down video.
 */
namespace CtiClientCommon
{
    public interface IVideoWindow
    {
        int SessionCount { get; }
        bool Visible { get; set; }
        ElriNia.VideoDescriptor AddParty(ElriNia.VideoPartnerInfo partner);
        bool CloseVideo();
        /// <summary>
        /// Takes an extension rather than a handle, unlike EndVideo; both return a
        /// VideoPartnerInfo.
        /// </summary>
        ElriNia.VideoPartnerInfo EndIndirectVideo(string ext);
        ElriNia.VideoPartnerInfo EndVideo(string handle);
        ElriNia.VideoPartnerInfo FindPartner(string handle);
        bool HasParty(ElriNia.VideoPartnerInfo partner);
        void IndirectInvite(ElriNia.VideoPartnerInfo partner);
        void ShowVideo();
        void ShutdownVideo();
        void SwitchView();
        void VideoInvite(string dest);
    }
}
