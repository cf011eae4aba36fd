namespace CtiCallLog
{
	/// <summary>
	/// The call log's data columns, in the grid's order after its leading icon column
	/// (grid column index = ListCols value + 1).
	/// </summary>
	public enum ListCols
	{
		TYPE = 0,
		INDATE,
		INTIME,
		USER,
		NUMBER,
		NAME,
		DURATION,
		LINE,
		NOTE
	}
}
