/*
 * Holds the directory list's saved view: column order, sizes and visibility, visible popup
 * actions, sort column and direction, and whether double-click dials.
 */
using System.Collections.Specialized;

namespace Directory
{
	/// <summary>
	/// The directory list settings save structure.
	/// </summary>
	public class DirSettings
	{
        /// <summary>
        /// The column arrays start empty, not null.
        /// </summary>
        public DirColumns[] ColumnOrder = new DirColumns[0];
		public int[] ColumnSize = new int[0];
		public bool[] ColumnVisibility = new bool[0];
        public StringCollection VisibleActions = new StringCollection();
        public bool SortAscending = true;
        public int SortColumn = 0;
        public bool DialOnDoubleClick = false;
    }
}
