/*
 * Holds call list display preferences; the constructor gives each of nine columns its own index as
 * position and a width of 100.
 */
namespace CtiCallLog
{
	public class CallLogSettings
	{
		public int SortColumn;
		public bool SortAscending = true;
		public bool DialOnDoubleClick = true;
		public int[] ColumnSize = new int[9];
		public int[] ColumnOrder = new int[9];

		public CallLogSettings()
		{
			for (int i=0; i<ColumnOrder.Length; i++)
			{
				ColumnOrder[i] = i;
				ColumnSize[i] = 100;
			}
		}
	}
}
