/*
 * Typed ELListBoxItem list that works on the CollectionBase InnerList directly, so none of the
 * OnInsert, OnRemove or OnSet hooks run when it changes.
 */
#region " CLASS "
namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal class InnerCollection : System.Collections.CollectionBase
	{
		#region " PROPERTIES "
		public ELListBoxItem this[int index] {
			get {
				// Casts on read, so an element of another type added through AddRange or SetRange
				// throws InvalidCastException here.
				return (ELListBoxItem)InnerList[index];
			}
			set {
				InnerList[index] = value;
			}
		}
		#endregion " PROPERTIES "
		#region " METHODS "
		public void Add(ELListBoxItem obj)
		{
			InnerList.Add(obj);
		}
		/// <summary>
		/// Accepts any ICollection without checking element types and appends the items in that
		/// collection's enumeration order.
		/// </summary>
		public void AddRange(System.Collections.ICollection collection)
		{
			InnerList.AddRange(collection);
		}
		public bool Contains(ELListBoxItem obj)
		{
			return InnerList.Contains(obj);
		}
		public int IndexOf(ELListBoxItem obj)
		{
			return InnerList.IndexOf(obj);
		}
		public int IndexOf(ELListBoxItem obj, int startIndex)
		{
			return InnerList.IndexOf(obj, startIndex);
		}
		/// <summary>
		/// Searches count elements starting at startIndex and returns -1 when the item is not
		/// found; for example, startIndex 2 and count 3 look at indexes 2 to 4.
		/// </summary>
		public int IndexOf(ELListBoxItem obj, int startIndex, int count)
		{
			return InnerList.IndexOf(obj, startIndex, count);
		}
		public void Insert(int index, ELListBoxItem obj)
		{
			InnerList.Insert(index, obj);
		}
		public int LastIndexOf(ELListBoxItem obj)
		{
			return InnerList.LastIndexOf(obj);
		}
		public int LastIndexOf(ELListBoxItem obj, int startIndex)
		{
			return InnerList.LastIndexOf(obj, startIndex);
		}
		/// <summary>
		/// Searches backward, so startIndex 5 and count 3 look at indexes 5, 4 and 3.
		/// </summary>
		public int LastIndexOf(ELListBoxItem obj, int startIndex, int count)
		{
			return InnerList.LastIndexOf(obj, startIndex, count);
		}
		public void Remove(ELListBoxItem obj)
		{
			InnerList.Remove(obj);
		}
		public void RemoveRange(int startIndex, int count)
		{
			InnerList.RemoveRange(startIndex, count);
		}
		public void SetRange(int index, System.Collections.ICollection collection)
		{
			InnerList.SetRange(index, collection);
		}
		public void Sort(System.Collections.IComparer comparer)
		{
			InnerList.Sort(comparer);
		}
		/// <summary>
		/// Relies on each item's IComparable implementation; ArrayList.Sort throws
		/// InvalidOperationException when an element has none.
		/// </summary>
		public void Sort()
		{
			InnerList.Sort();
		}
		#endregion " METHODS "
	}
}
#endregion " CLASS "
