/*
 * Callback type for ICtiClient.UpdateCallTable, passing a start index and an end index.
 */
namespace CtiClientCommon
{
    public delegate void UpdateCallTableEvent(int startIdx, int endIdx);
}
