using System;
using System.Collections;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Represents a collection of indices of a <see cref="ELListBox" />.
	/// </summary>
	public class IndexCollection : BaseItemCollection, IList
	{
		#region ICollection and IList interface members.

		/// <summary>
		/// Constructs a new instance of <see cref="IndexCollection" /> for checked items.
		/// </summary>
		public IndexCollection(InnerListBox owner, CheckState checkState) :
		base(owner, checkState)
		{
		}

		/// <summary>
		/// Constructs a new instance of <see cref="IndexCollection" /> for selected items.
		/// </summary>
		public IndexCollection(InnerListBox owner, bool selected) :
		base(owner, selected)
		{
		}

		/// <summary>
		/// Copies all this collection integers to an array of integers. 
		/// </summary>
		/// <param name="array">An <see cref="Array" /> of integers where elements will be pasted.</param>
		/// <param name="index">The start index, within <c>array</c>, where this integer copy begins.</param>
		public override void CopyTo(Array array, int index)
		{
			base.CopyTo(array, index);

			InnerCollection inner = POwner.innerList;

			// Writes inner-list positions, not items, for every accepted item. They go in list
			// order into consecutive slots starting at index.
			for (int i = 0; i < inner.Count; i++)
			{
				if (AcceptsItem(inner[i]))
				{
					array.SetValue(i, index++);
				}
			}
		}

		/// <summary>
		/// Adds a new integer to the collection. For checked collections, this method
		/// has the effect of checking the item at <c>index</c> (if was not still chacked);
		/// in selected collections, this method has the effect of selecting the item at <c>index</c>.
		/// </summary>
		/// <param name="index">The index of the item that would be checked/selected.</param>
		/// <returns>The item's virtual index in this collection (notice that this
		/// is not the same as <c>index</c> in some collections).</returns>
		public int Add(int index)
		{
			// When lockIfDataSource is set, the owner's CheckNoDataSource check runs before any
			// change is made.
			if (this.lockIfDataSource)
			{
				POwner.CheckNoDataSource();
			}

			// index is a position in the owner's inner list, not a position within this
			// collection.
			if ((index < 0) || (index >= POwner.innerList.Count))
			{
				throw new ArgumentOutOfRangeException("index");
			}


			ELListBoxItem item = POwner.innerList[index];

			switch (this.kind)
			{
				case CollectionKind.Normal:
					// Normal collections do not support adding by index.
					throw new InvalidOperationException("Incorrect operation");
				case CollectionKind.Selected:
					if (item.POwner != POwner)
					{
						throw new ArgumentException("Item doesn't belongs to this control");
					}

					// The item is assigned only when its state differs. Adding an item that is
					// already in the collection changes nothing and still returns its position.
					if (item.Selected != selected)
					{
						item.Selected = selected;
					}
					break;
				case CollectionKind.Checked:
					if (item.POwner != POwner)
					{
						throw new ArgumentException("Item doesn't belongs to this control");
					}
					if (item.CheckState != checkState)
					{
						item.CheckState = checkState;
					}
					break;
			}

			// Returns the item's position among accepted items. If items 1 and 4 are the only
			// accepted ones, Add(4) returns 1.
			return IndexOf(index);
		}

		/// <summary>
		/// Removes an item from this collection. The effect of removing an item from this collection depends
		/// upon the collection's <c>kind</c>: in checked collections, this method
		/// has the effect of unchecking the item at <c>index</c> (if was not still unchacked);
		/// in selected collections, this method has the effect of deselecting the item at <c>index</c>.
		/// <para>
		/// When removing an item from the <c>Normal</c> collection, the associated item is removed from the list and
		/// the items positions are updated (associated to remaining items).
		/// </para>
		/// </summary>
		/// <param name="index">The index of the item that would be removed.</param>		
		public override void RemoveAt(int index)
		{
			if (this.lockIfDataSource)
			{
				POwner.CheckNoDataSource();
			}

			// Get the inner list index
			int innerIndex = (int)InnerGetObject(index);

			// RemoveAt takes a position within this collection. It is translated to an inner-list
			// position, and Remove then works on that position.
			if (innerIndex == -1)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			else
			{
				Remove(innerIndex);
			}
		}

		/// <summary>
		/// Removes an item from this collection. The effect of removing an item from this collection depends
		/// upon the collection's <c>kind</c>: in checked collections, this method
		/// has the effect of unchecking the item at <c>index</c> (if was not still unchacked);
		/// in selected collections, this method has the effect of deselecting the item at <c>index</c>.
		/// </summary>
		/// <param name="index">The index of the item that would be removed.</param>
		public void Remove(int index)
		{
			if (this.lockIfDataSource)
			{
				POwner.CheckNoDataSource();
			}

			if ((index < 0) || (index >= POwner.innerList.Count))
			{
				throw new ArgumentOutOfRangeException("index");
			}

			ELListBoxItem item = POwner.innerList[index];

			// For Normal collections the item leaves the list. The order is: detach its owner,
			// remove it, renumber the remaining items, refresh the view, and raise Changed.
			if (this.kind == CollectionKind.Normal)
			{
				// Remove actions for Normal collection

				//Disable ELListBoxItem
				item.POwner = null;

				//Remove The ELListBoxItem from the Inner List
				POwner.innerList.Remove(item);

				//Update the Index property of each RemainContolsListBoxItem
				POwner.RefreshInnerList();

				//Raise the RefreshView
				POwner.RefreshView(item, false);

				//Raise the OnChanged event
				this.OnChanged(false);
				return;
			}

			if (this.kind == CollectionKind.Selected)
			{
				// Remove actions for Selected collection
				if (item.Selected == this.selected)
				{
					// The selection flag is flipped only when the item matches this collection.
					// Removing an item that is not in it is silently ignored.
					item.Selected = !this.selected;
				}
			}
			else if (this.kind == CollectionKind.Checked)
			{
				// Remove actions for Checked collection
				if (item.CheckState == this.checkState)
				{
					// The item moves to the owner's next check state after this collection's
					// state, which is not necessarily Unchecked.
					item.CheckState = POwner.GetNextCheckedState(this.checkState);
				}
			}
		}

		/// <summary>
		/// Retrieves the index of an integer in this collection, given its actual position.
		/// </summary>
		/// <param name="index">An integer position.</param>
		/// <returns>The index (a non-negative number) of the integer (or <c>-1</c> of the integer is not in
		/// this collection).</returns>
		public int IndexOf(int index)
		{
			// The argument is an inner-list position, and the result counts the accepted items
			// that come before it. If positions 0, 2 and 5 are accepted, IndexOf(5) is 2 and
			// IndexOf(3) is -1.
			InnerCollection inner = POwner.innerList;
			int innerCount = inner.Count;

			if ((index < 0) || (index >= innerCount))
			{
				throw new ArgumentOutOfRangeException("index");
			}

			ELListBoxItem item = inner[index];

			for (int i = 0, j = 0; i < innerCount; i++)
			{
				if (AcceptsItem(inner[i]))
				{
					j++;

					if (inner[i] == item)
					{
						return j - 1;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Determines if an item is assiciated to this collection. This simply means
		/// that the item belongs to <see cref="POwner" />.
		/// </summary>
		/// <param name="index">An integer.</param>
		/// <returns><c>true</c> if the integer is associated to this collection,
		/// <c>false</c> otherwise (note that this does not mean that the item is in 
		/// the current collection).</returns>
		public bool Contains(int index)
		{
			if ((index < 0) || (index >= POwner.innerList.Count))
			{
				throw new ArgumentOutOfRangeException("index");
			}

			ELListBoxItem item = POwner.innerList[index];

			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// An item owned by another list gives false rather than an exception. For Normal
			// collections, any owned item counts.
			if (item.POwner != POwner)
			{
				// Item doesn't belongs to this listbox
				return false;
			}

			if (this.kind == CollectionKind.Normal)
			{
				return true;
			}
			if (this.kind == CollectionKind.Selected)
			{
				return item.Selected == this.selected;
			}

			return (this.kind == CollectionKind.Checked) && (item.CheckState == this.checkState);
		}

		/// <summary>
		/// Provides access to individual integers of this collection. Use <see cref="Add" />
		/// if you need to add new integers to the collection.
		/// </summary>
		/// <param name="index">The location of the desired integer.</param>
		/// <returns>An integer.</returns>
		public int this[int index]
		{
			get
			{
				// The position within this collection is translated to an inner-list position;
				// assigning through the indexer is not supported.
				return (int)InnerGetObject(index);
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}

		int IList.Add(object obj)
		{
			// The IList members unbox obj to int, so any other boxed type throws
			// InvalidCastException.
			return this.Add((int)obj);
		}

		int IList.IndexOf(object obj)
		{
			return this.IndexOf((int)obj);
		}

		bool IList.Contains(object obj)
		{
			return this.Contains((int)obj);
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}

		protected internal override void CheckValue(object value)
		{
			if (!(value is ELListBoxItem))
			{
				throw new ArgumentException("value");
			}
		}

		protected internal override object InnerGetObject(int virtualIndex)
		{
			return TraduceIndex(virtualIndex);
		}
		#endregion
	}
}
