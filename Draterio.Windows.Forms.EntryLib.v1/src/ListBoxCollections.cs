/*
 * Presents the items of an InnerListBox as list views: all items, the items with one selection
 * flag, or the items in one check state. No view stores items; each scans the owner's innerList
 * and counts the items its kind accepts, so view positions are translated on every access. Adding
 * to or removing from the full view changes innerList and rebuilds the rows. Adding to or removing
 * from a selection or check view only changes that flag or state on an item already in the list.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// A view on the items of an InnerListBox: all of them (Normal), the selected ones or the
	/// ones in one check state. Positions in the view are translated to inner-list positions.
	/// </summary>
	public abstract class BaseItemCollection : ICollection
	{
		protected internal InnerListBox POwner;
		internal CollectionKind kind;
		protected internal bool selected;
		protected internal CheckState checkState;
		/// <summary>
		/// Only the full view refuses changes while a DataSource is set; selection and check views
		/// turn this off so bound items can still be selected and checked.
		/// </summary>
		protected internal bool lockIfDataSource = true;

		protected BaseItemCollection(InnerListBox owner)
		{
			POwner = owner;
			kind = CollectionKind.Normal;
		}

		protected BaseItemCollection(InnerListBox owner, CheckState checkState)
		{
			POwner = owner;
			kind = CollectionKind.Checked;
			this.checkState = checkState;
			lockIfDataSource = false;
		}

		protected BaseItemCollection(InnerListBox owner, bool selected)
		{
			POwner = owner;
			kind = CollectionKind.Selected;
			this.selected = selected;
			lockIfDataSource = false;
		}

		protected internal abstract void CheckValue(object value);
		protected internal abstract object InnerGetObject(int virtualIndex);
		public abstract void RemoveAt(int index);

		protected internal bool AcceptsItem(ELListBoxItem item)
		{
			switch (kind)
			{
				case CollectionKind.Selected: return item.Selected == selected;
				case CollectionKind.Checked: return item.CheckState == checkState;
				default: return true;
			}
		}

		/// <summary>Inner-list position of the virtualIndex-th accepted item, -1 when there is none.</summary>
		protected internal int TraduceIndex(int virtualIndex)
		{
			// Linear scan: with items A (checked), B, C (checked), position 1 of the Checked view
			// maps to innerList position 2.
			InnerCollection inner = POwner.innerList;
			for (int i = 0, j = 0; i < inner.Count; i++)
			{
				if (AcceptsItem(inner[i]))
				{
					if (j == virtualIndex)
						return i;
					j++;
				}
			}
			return -1;
		}

		protected internal void OnChanged(bool added)
		{
			// Raises any events collected in the owner's pending flags.
			POwner.FirePendingChanges();
		}

		public int Count
		{
			get
			{
				if (kind == CollectionKind.Normal)
					return POwner.innerList.Count;
				int MyCount = 0;
				foreach (ELListBoxItem item in POwner.innerList)
					if (AcceptsItem(item)) MyCount++;
				return MyCount;
			}
		}

		public void Clear()
		{
			// Works from the last position down so positions not yet visited stay valid as items
			// leave the view.
			for (int i = Count - 1; i >= 0; i--)
				RemoveAt(i);
		}

		public virtual void CopyTo(Array array, int index)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			// Only checks the arguments; ELListBoxItemCollection copies the items after this.
			if (index < 0 || array.Length - index < Count)
				throw new ArgumentOutOfRangeException("index");
		}

		public void Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		public void Remove(object value)
		{
			CheckValue(value);
			int MyIndex = POwner.innerList.IndexOf((ELListBoxItem)value);
			if (MyIndex >= 0)
				RemoveInner(MyIndex);
		}

		/// <summary>Takes the item at an inner-list position out of this view.</summary>
		internal void RemoveInner(int innerIndex)
		{
			ELListBoxItem item = POwner.innerList[innerIndex];
			switch (kind)
			{
				case CollectionKind.Normal:
					// The full view detaches the item, removes it and rebuilds the rows.
					if (lockIfDataSource) POwner.CheckNoDataSource();
					item.POwner = null;
					POwner.innerList.Remove(item);
					POwner.RefreshInnerList();
					POwner.RefreshView(item, false);
					OnChanged(false);
					break;
				case CollectionKind.Selected:
					// A selection view flips the item's selection instead, which takes it out of
					// the view.
					if (item.Selected == selected) item.Selected = !selected;
					break;
				case CollectionKind.Checked:
					// A check view advances the state: with indeterminate checks allowed a Checked
					// item becomes Indeterminate and so moves into that view.
					if (item.CheckState == checkState) item.CheckState = POwner.GetNextCheckedState(checkState);
					break;
			}
		}

		public bool IsReadOnly { get { return kind != CollectionKind.Normal; } }
		public bool IsFixedSize { get { return false; } }
		public object SyncRoot { get { return this; } }
		public bool IsSynchronized { get { return false; } }

		public IEnumerator GetEnumerator()
		{
			// Count is read once; each step looks its item up through the indexer.
			int MyCount = Count;
			for (int i = 0; i < MyCount; i++)
				yield return InnerGetObject(i);
		}
	}

	/// <summary>The items of an ELListBox, or its selected or checked items.</summary>
	public class ELListBoxItemCollection : BaseItemCollection, IList
	{
		public ELListBoxItemCollection(InnerListBox owner) : base(owner) { }
		public ELListBoxItemCollection(InnerListBox owner, bool selected) : base(owner, selected) { }
		public ELListBoxItemCollection(InnerListBox owner, CheckState checkState) : base(owner, checkState) { }

		public ELListBoxItem this[int index]
		{
			get
			{
				int MyIndex = TraduceIndex(index);
				if (MyIndex < 0)
					throw new ArgumentOutOfRangeException("index");
				return POwner.innerList[MyIndex];
			}
			set
			{
				// Only the full view allows replacement, and there view positions equal innerList
				// positions.
				if (kind != CollectionKind.Normal)
					throw new NotSupportedException();
				POwner.CheckNoDataSource();
				ELListBoxItem MyOld = POwner.innerList[index];
				MyOld.POwner = null;
				value.POwner = POwner;
				POwner.innerList[index] = value;
				POwner.RefreshInnerList();
				OnChanged(true);
			}
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (ELListBoxItem)value; }
		}

		/// <summary>Adds an item (Normal), or selects or checks an item of the list.</summary>
		public int Add(ELListBoxItem item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			switch (kind)
			{
				case CollectionKind.Selected:
					// Selection and check views only mark an item this list already owns and
					// return its position in the view.
					if (item.POwner != POwner) throw new ArgumentException("Item doesn't belongs to this control");
					item.Selected = selected;
					return IndexOf(item);
				case CollectionKind.Checked:
					if (item.POwner != POwner) throw new ArgumentException("Item doesn't belongs to this control");
					item.CheckState = checkState;
					return IndexOf(item);
			}
			if (lockIfDataSource) POwner.CheckNoDataSource();
			// An item owned by another list is first removed from that list's items.
			if (item.POwner != null && item.POwner != POwner)
				item.POwner.Items.Remove(item);
			item.POwner = POwner;
			POwner.innerList.Add(item);
			POwner.RefreshInnerList();
			POwner.RefreshView(item, true);
			OnChanged(true);
			return POwner.innerList.IndexOf(item);
		}

		public int Add(object value)
		{
			// Values that are not ELListBoxItems are wrapped in a new item.
			return Add(value as ELListBoxItem ?? new ELListBoxItem(value));
		}

		public void AddRange(ELListBoxItem[] items)
		{
			foreach (ELListBoxItem item in items)
				Add(item);
		}

		public void AddRange(object[] values)
		{
			foreach (object value in values)
				Add(value);
		}

		public void Remove(ELListBoxItem item)
		{
			base.Remove(item);
		}

		public override void RemoveAt(int index)
		{
			int MyIndex = TraduceIndex(index);
			if (MyIndex < 0)
				throw new ArgumentOutOfRangeException("index");
			RemoveInner(MyIndex);
		}

		public bool Contains(ELListBoxItem item)
		{
			return IndexOf(item) >= 0;
		}

		public int IndexOf(ELListBoxItem item)
		{
			InnerCollection inner = POwner.innerList;
			// Counts only the items this view accepts; -1 when the item is absent or outside the
			// view.
			for (int i = 0, j = 0; i < inner.Count; i++)
			{
				if (AcceptsItem(inner[i]))
				{
					if (inner[i] == item) return j;
					j++;
				}
			}
			return -1;
		}

		int IList.Add(object value) { return Add(value); }
		bool IList.Contains(object value) { return Contains(value as ELListBoxItem); }
		int IList.IndexOf(object value) { return IndexOf(value as ELListBoxItem); }

		public override void CopyTo(Array array, int index)
		{
			base.CopyTo(array, index);
			foreach (object item in this)
				array.SetValue(item, index++);
		}

		protected internal override void CheckValue(object value)
		{
			if (!(value is ELListBoxItem))
				throw new ArgumentException("value");
		}

		protected internal override object InnerGetObject(int virtualIndex)
		{
			return this[virtualIndex];
		}
	}
}
