using System;
using System.Collections;
using System.Windows.Forms;

namespace CtiClientCommon
{
	/// <summary>
	/// Provides element by element comparison of ToolStripMenuItem array elements.
	/// </summary>
	public class MoreMenuItemComparer : IComparer
	{
		private ToolStrip ts;
		/// <summary>
		/// Initializes with ToolStrip Entry Reference (of what's to be compared.)
		/// </summary>
		public MoreMenuItemComparer (ToolStrip t)
		{
			this.ts = t;
		}

		int IComparer.Compare (object objA, object objB)
		{
			int returnVal = 0;
			try
			{
				// Menu items sort by the index of the ToolStripButton in their Tag; a button not
				// found in the strip gets index -1 and sorts first.
				returnVal = ts.Items.IndexOf ((ToolStripButton)((ToolStripMenuItem)objA).Tag).CompareTo (ts.Items.IndexOf ((ToolStripButton)((ToolStripMenuItem)objB).Tag));
			} 
			catch (Exception){}
			return returnVal;
		}// Compare
	}// MoreMenuItemComparer
}// Namespace
