/*
 * Declares a parameterless completion delegate, the string names used to tag stored list settings
 * and list actions, and a fixed index for each call log column.
 */
namespace CtiCallLog
{
	public delegate void ArchiveCompleteEvent();

	public struct CallListTags
	{
		public const string TOOL_NAME = "CallLogList";
		public const string COL_TAG = "Column";
		public const string NUM_TAG = "Number";
		public const string SIZE_TAG = "Size";
		public const string POS_TAG = "Position";
		public const string SORT_COL_TAG = "SortColumn";
		public const string ASCENDING_TAG = "Ascending";
		public const string DIAL_TAG = "DialOnDblClick";
		public const string LEFT_TAG = "Left";
		public const string TOP_TAG = "Top";
		public const string HEIGHT_TAG = "Height";
		public const string WIDTH_TAG = "Width";
		public const string ACTION_DELETE = "DELETE";
		public const string ACTION_POPUP = "POPUP";
	}

	public struct CallLogColumns
	{
		public const int TYPE = 0;
		public const int DATE = 1;
		public const int TIME = 2;
		public const int USER = 3;
		public const int NUMBER = 4;
		public const int NAME = 5;
		public const int DURATION = 6;
		public const int LINE = 7;
		public const int NOTES = 8;
		/// <summary>
		/// NOTES is index 8, so NUM_COLUMNS is one past the last index and matches the nine-entry
		/// arrays in CallLogSettings.
		/// </summary>
		public const int NUM_COLUMNS = 9;
	}

}
