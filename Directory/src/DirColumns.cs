using System.IO;
using System.Windows.Forms;

namespace Directory
{
    /// <summary>
    /// The column values for entries in the directory.
    /// </summary>
    public enum DirColumns
    {
        /// <summary>
        /// The name of the contact.
        /// </summary>
        Name = 0,
        /// <summary>
        /// The primary phone number of the contact.
        /// </summary>
        PrimaryNumber,
        /// <summary>
        /// The email address of the contact.
        /// </summary>
        EMail,
        /// <summary>
        /// The title of the contact.
        /// </summary>
        Title,
        /// <summary>
        /// The location of the contact.
        /// </summary>
        Location,
        /// <summary>
        /// Additional/alternate phone numbers of the contact.
        /// </summary>
        AlternateNumbers,
        /// <summary>
        /// The department of the contact.
        /// </summary>
        Department,
        /// <summary>
        /// The name of the contact's manager/supervisor.
        /// </summary>
        SupervisorName,
        /// <summary>
        /// The phone number of the contact's manager/supervisor.
        /// </summary>
        SupervisorNumber,
        /// <summary>
        /// The name of the contact's assistant.
        /// </summary>
        AssistantName,
        /// <summary>
        /// The phone number of the contact's assistant.
        /// </summary>
        AssistantNumber,
        /// <summary>
        /// The name of the contact's company.
        /// </summary>
        CompanyName,
        /// <summary>
        /// The address of the contact.
        /// </summary>
        Address,
        /// <summary>
        /// The city of the contact.
        /// </summary>
        City,
        /// <summary>
        /// The state of the contact.
        /// </summary>
        State,
        /// <summary>
        /// The postal code for the contact.
        /// </summary>
        PostalCode,
        /// <summary>
        /// The country of the contact.
        /// </summary>
        Country,
        /// <summary>
        /// Additional notes about the contact.
        /// </summary>
        Notes,
        /// <summary>
        /// The busy lamp field (BLF) for the contact being on or off line.
        /// </summary>
        Blf,
        /// <summary>
        /// The extended online presence (XOP) status for the contact.
        /// </summary>
        PresenceState,
        /// <summary>
        /// The name of the extension.
        /// </summary>
        ExtensionName,
        /// <summary>
        /// The (desired) number of columns.
        /// </summary>
        ColumnCount
    };

    /// <summary>
    /// The description of the columns for the directory entries.
    /// </summary>
    public struct DirectoryTags {
	    /// <summary>
	    /// The tool's tag.
	    /// </summary>
	    public const string TOOL_NAME = "DirectoryList";

	    /// <summary>
	    /// The column tag.
	    /// </summary>
	    public const string COL_TAG = "Column";

	    /// <summary>
	    /// The column number tag.
	    /// </summary>
	    public const string NUM_TAG = "Number";

	    /// <summary>
	    /// The column name tag.
	    /// </summary>
	    public const string NAME_TAG = "Name";

	    /// <summary>
	    /// The column size tag.
	    /// </summary>
	    public const string SIZE_TAG = "Size";

	    /// <summary>
	    /// The column position tag.
	    /// </summary>
	    public const string POS_TAG = "Position";

	    /// <summary>
	    /// The column visibility tag.
	    /// </summary>
	    public const string VISIBLE_TAG = "Visible";

	    /// <summary>
	    /// The column sort order tag.
	    /// </summary>
	    public const string SORT_COL_TAG = "SortColumn";

	    /// <summary>
	    /// The column order (by name) ascending/descending tag.
	    /// </summary>
	    public const string ASCENDING_TAG = "Ascending";

	    /// <summary>
	    /// The dial on double-click setting tag.
	    /// </summary>
	    public const string DIAL_TAG = "DialOnDblClick";

	    /// <summary>
	    /// The popup actions tag.
	    /// </summary>
	    public const string VISIBLE_ACTIONS_TAG = "VisibleActions";

	    /// <summary>
	    /// The value of the column/item.
	    /// </summary>
	    public const string VALUE_TAG = "Value";

	    /// <summary>
	    /// The left (position) of the column.
	    /// </summary>
	    public const string LEFT_TAG = "Left";

	    /// <summary>
	    /// The top(position) of the column.
	    /// </summary>
	    public const string TOP_TAG = "Top";

	    /// <summary>
	    /// The height of the column.
	    /// </summary>
	    public const string HEIGHT_TAG = "Height";

	    /// <summary>
	    /// The width of the column.
	    /// </summary>
	    public const string WIDTH_TAG = "Width";

        /// <summary>
        /// The delete string.
        /// </summary>
        public const string ACTION_DELETE = "DELETE";

        /// <summary>
        /// The popup string.
        /// </summary>
        public const string ACTION_POPUP = "POPUP";
    }
}
