/*
 * Declares the Blf sort and label mode choices and a callback delegate that takes a dialed number.
 */
namespace CtiClientCommon
{
    public enum BlfSortModes { Extension, FirstName, LastName, Manual };
    public enum BlfLabelModes { ExtOnly, LabelOnly, Both };
    public delegate void AddToDialedList(string dialedNumber);
}
