/*
 * Declares a Hashtable-backed list holder with Count, Rows, an expanded-mode switch and a settable
 * ICtiClient reference.
 */
namespace CtiClientCommon
{
    using System.Collections;

    public interface IBlind
    {
        void AddList(Hashtable list);

        Hashtable AssignedPositions { get; set; }
        int Count { get; }
        bool ExpandedMode { get; set; }
        Hashtable List { get; }
        int Rows { get; }
        ICtiClient TheClient { get; set; }
    }
}
