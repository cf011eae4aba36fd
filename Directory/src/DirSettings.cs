/*
 * Defines the settings vocabulary for the directory list. It holds string constants for element
 * names and action identifiers, and an enum that numbers the list's columns. The class holds
 * public, mutable fields for the sort state, the order, size and visibility of each column, a flag
 * for dialing on double-click, and a collection of visible action names.
 */
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;
using System.Collections.Specialized;

namespace Directory
{	
	/// <summary>
	/// Tag names used for the Directory tool settings
	/// </summary>
	public struct DirectoryTags
	{
		public const string TOOL_NAME = "DirectoryList";
		public const string COL_TAG = "Column";
		public const string NUM_TAG = "Number";
		public const string NAME_TAG = "Name";
		public const string SIZE_TAG = "Size";
		public const string POS_TAG = "Position";
		public const string VISIBLE_TAG = "Visible";
		public const string SORT_COL_TAG = "SortColumn";
		public const string ASCENDING_TAG = "Ascending";
		public const string DIAL_TAG = "DialOnDblClick";
		public const string VISIBLE_ACTIONS_TAG = "VisibleActions";
		public const string VALUE_TAG = "Value";
		public const string LEFT_TAG = "Left";
		public const string TOP_TAG = "Top";
		public const string HEIGHT_TAG = "Height";
		public const string WIDTH_TAG = "Width";
		public const string ACTION_DELETE = "DELETE";
		public const string ACTION_POPUP = "POPUP";
	} ;

	/// <summary>
	/// Columns shown in the directory list
	/// </summary>
	public enum DirColumns
	{
		Name = 0,
		PrimaryNumber = 1,
		EMail = 2,
		Title = 3,
		Location = 4,
		AlternateNumbers = 5,
		Department = 6,
		SupervisorName = 7,
		SupervisorNumber = 8,
		AssistantName = 9,
		AssistantNumber = 10,
		CompanyName = 11,
		Address = 12,
		City = 13,
		State = 14,
		PostalCode = 15,
		Country = 16,
		Notes = 17,
		Blf = 18,
		PresenceState = 19,
		ExtensionName = 20,
		/// <summary>
		/// Not a column: its value 21 equals the number of members before it (0 through 20).
		/// </summary>
		ColumnCount = 21
	}

	/// <summary>
	/// Settings of the directory list: column layout, sorting and visible actions
	/// </summary>
	public class DirSettings
	{
		public bool SortAscending = true;

		public int SortColumn;

		/// <summary>
		/// The three column arrays start empty rather than null, so a fresh instance can report
		/// Length without a null check.
		/// </summary>
		public DirColumns[] ColumnOrder = new DirColumns[0];

		public int[] ColumnSize = new int[0];

		public bool[] ColumnVisibility = new bool[0];

		public bool DialOnDoubleClick = false;

        public System.Collections.Specialized.StringCollection
            VisibleActions = new StringCollection();
	} ;

} ;
