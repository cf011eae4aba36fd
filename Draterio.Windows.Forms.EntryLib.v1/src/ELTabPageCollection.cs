/*
 * Holds the tab pages of an ELTab and keeps the owner's selected index consistent as pages are
 * added or removed. Parent is the owning IRefreshable; Add and Remove cast it to ELTab, and
 * refresh requests are forwarded to it. Insertions, removals and replacements made through the
 * underlying list raise CollectionChanged after the change completes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	[Serializable()]
	public class ELTabPageCollection:CollectionBase, IRefreshable {
		private CollectionChangeEventHandler collectionChanged;

		[Browsable(false)]
		public event CollectionChangeEventHandler CollectionChanged {
			// Synchronized accessors lock on the collection instance, so concurrent subscriptions
			// do not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				collectionChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				collectionChanged -= value;
			}
		}

		/// <summary>
		/// Owner set from outside the class; while it is null, DoRefresh does nothing and Add skips
		/// selection handling.
		/// </summary>
		internal IRefreshable Parent;

		#region Invalidate
		public void DoRefresh()
		{
			if(Parent != null)
				Parent.DoRefresh();
		}
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if(Parent != null)
				Parent.DoRefresh(RefreshRactangle);
		}
		#endregion

		/// <summary>
		/// The page is appended first, which raises CollectionChanged, and then sized. If the owner
		/// has no selection (-1), the first visible page is selected, so adding only hidden pages
		/// leaves nothing selected.
		/// </summary>
		public void Add(ELTabPage NewELTabPage)
		{
			this.List.Add(NewELTabPage);
			NewELTabPage.UpdateSize();
			if(this.Parent != null)
			{
				if(((ELTab)this.Parent).SelectedTabPageIndex == -1)
				{
					ELTab tab = (ELTab)this.Parent;
					for(int X = 0; X < tab.TabPages.Count; X++)
					{
						if(tab.TabPages[X].Visible)
						{
							tab.SelectedTabPageIndex = X;
							break;
						}
					}
				}
				else
					((ELTab)this.Parent).UpdateTabSelection(false);
			}
		}

		/// <summary>
		/// Selection is adjusted before the page leaves the list, so indices refer to the old
		/// order. Removing the selected page at index 2 of 3 selects 1. Removing it at index 0 sets
		/// 0, which after removal is the former second page. Removing an unselected page ahead of
		/// the selection shifts the selection down by one.
		/// </summary>
		public void Remove(ELTabPage AELTabPage)
		{
			if(AELTabPage.Selected)
			{
				int AIndex = this.List.IndexOf(AELTabPage);
				if(this.List.Count > 1)
				{
					if(AIndex > 0 || AIndex == this.List.Count)
						((ELTab)this.Parent).SelectedTabPageIndex = AIndex -1;
					else
						((ELTab)this.Parent).SelectedTabPageIndex = AIndex;
				}
				else
					((ELTab)this.Parent).SelectedTabPageIndex = -1;
			}
			else if(((ELTab)this.Parent).SelectedTabPageIndex > this.List.IndexOf(AELTabPage))
				((ELTab)this.Parent).SelectedTabPageIndex = ((ELTab)this.Parent).SelectedTabPageIndex - 1;
			this.List.Remove(AELTabPage);
		}

		public ELTabPage this[int index]
		{
			get
			{
				return (ELTabPage)this.List[index];
			}
		}

		public int IndexOf(ELTabPage AELTabPage)
		{
			return List.IndexOf(AELTabPage);
		}

		public bool Contains(ELTabPage AELTabPage)
		{
			return List.Contains(AELTabPage);
		}

		#region Events
		protected override void OnInsertComplete(int index, object value) {
			OnCollectionChanged(
				new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
		}

		protected override void OnRemoveComplete(int index, object value) {
			OnCollectionChanged(
				new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
		}

		/// <summary>
		/// Replacing an item by index is reported as Refresh and carries the new value.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, 
			object newValue) {
			OnCollectionChanged(
				new CollectionChangeEventArgs(CollectionChangeAction.Refresh, 
				newValue));
		}

		protected virtual void OnCollectionChanged(CollectionChangeEventArgs e) {
			if (collectionChanged != null)
				collectionChanged(this, e);
		}
		#endregion

	}
}
