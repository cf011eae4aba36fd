/*
 * Declares copy, cut, paste and delete operations, each paired with a read-only flag that an
 * implementer reports.
 */
namespace CALTETIX.Softphone.DataMeeting.Common
{
    public interface IEdit
    {
        void Copy();
        void Cut();
        void Paste();
        void Delete();

        bool EnableCopy { get; }
        bool EnableCut { get; }
        bool EnablePaste { get; }
        bool EnableDelete { get; }
    }
}
