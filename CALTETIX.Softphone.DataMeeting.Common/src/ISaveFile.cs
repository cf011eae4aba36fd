/*
 * Declares two save operations for an implementer: SaveImmediately and SaveOnClose.
 */
namespace CALTETIX.Softphone.DataMeeting.Common
{
    public interface ISaveFile
    {
        void SaveImmediately();

        void SaveOnClose();
    }
}
