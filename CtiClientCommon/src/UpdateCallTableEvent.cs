/*
 * Signature for UpdateCallTable, carrying a start index and an end index.
 */
namespace CtiClientCommon
{
	public delegate void UpdateCallTableEvent(int startIdx, int endIdx);
}
