/*
 * Holds ELEntryBoxButton items and passes every change upward. Each inserted or replaced button
 * gets this collection as its Parent. Inserts, removals and replacements call DoRefresh, which
 * forwards the request to the collection's own Parent when one is set.
 */
#region "ELEntryBoxButtonCollection"
using System;
#region namespace
namespace Draterio.Windows.Forms.EntryLib.v1
{
	#region public class ELEntryBoxButtonCollection
	/// <summary>
	/// Collection of ELEntryBoxButton objects that refreshes its parent when changed.
	/// </summary>
	[Serializable]
	public class ELEntryBoxButtonCollection: System.Collections.CollectionBase, Draterio.Windows.Forms.EntryLib.v1.Common.IRefreshable
	{
		internal Draterio.Windows.Forms.EntryLib.v1.Common.IRefreshable Parent;
		#region Interface Methods
		public void DoRefresh()
		{
			// With no Parent attached, refresh requests are dropped silently.
			if (this.Parent != null)
			{
				this.Parent.DoRefresh();
			}
		}
		public void DoRefresh(System.Drawing.Rectangle RefreshRactangle)
		{
			if (this.Parent != null)
			{
				this.Parent.DoRefresh(RefreshRactangle);
			}
		}
		#endregion Interface Methods
		public void Add(ELEntryBoxButton NewELEntryBoxButton)
		{
			// Goes through List rather than InnerList so CollectionBase runs OnInsertComplete,
			// which links the button and triggers the refresh.
			this.List.Add(NewELEntryBoxButton);
		}
		public void Remove(ELEntryBoxButton AELEntryBoxButton)
		{
			
			this.List.Remove(AELEntryBoxButton);
		}
		public ELEntryBoxButton this[int index] {
			get {
				
				return (ELEntryBoxButton)List[index];
			}
		}
		protected override void OnInsertComplete(int index, object value)
		{
			((ELEntryBoxButton)value).Parent = this;
			this.DoRefresh();
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			
			this.DoRefresh();
		}
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			
			((ELEntryBoxButton)newValue).Parent = this;
			this.DoRefresh();
		}
	}
	#endregion public class ELEntryBoxButtonCollection
}
#endregion namespace
#endregion "ELEntryBoxButtonCollection"
