/*
 * Holds an ordered list of ELHeaderButton items and passes refresh requests up to whichever
 * IRefreshable owns the collection. Each button that is added or replaced gets the collection as
 * its Parent, so the button's own refresh calls reach this collection and then go on to Parent.
 * Adding, replacing or removing a button also triggers a full refresh.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Collections;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	#region ELHeaderButtonCollection class
	[Serializable()]		
	public class ELHeaderButtonCollection:CollectionBase, IRefreshable
	{
		#region Private instance variable
		
		/// <summary>
		/// Owner that receives forwarded refreshes; while it is null, both DoRefresh overloads do
		/// nothing.
		/// </summary>
		internal IRefreshable Parent;
		#endregion

		#region Implement the IRefreshable Interface

		public void DoRefresh()
		{
			if(this.Parent != null)
			{
				this.Parent.DoRefresh();
			}
		}

		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if(this.Parent != null)
			{
				this.Parent.DoRefresh(RefreshRactangle);
			}
		}

		#endregion

		#region Operations

		public void Add(ELHeaderButton NewELHeaderButton)
		{
			this.List.Add(NewELHeaderButton);			
		}

		public void Remove(ELHeaderButton AELHeaderButton)
		{
			List.Remove(AELHeaderButton);
		}

		#endregion

		#region Indexers

		public ELHeaderButton this[int index]
		{
			get
			{
				return (ELHeaderButton)(List[index]);
			}
		}

		public ELHeaderButton this[string key]
		{
			get
			{
				// Linear search that returns the first button whose Key exactly equals key, or
				// null when nothing matches, including when the list is empty.
				foreach(ELHeaderButton button in List)
				{
					if(button.Key == key)
					{
						return button;
					}
				}

				return null;
			}
		}

		#endregion

		#region CollectionBase overrides

		/// <summary>
		/// Pointing the button at this collection is what routes its refreshes through here to the
		/// owner.
		/// </summary>
		protected override void OnInsertComplete(int index, Object value)
		{
			((ELHeaderButton)value).Parent = this;
			DoRefresh();
		}

		/// <summary>
		/// Removed buttons keep their Parent reference; only insertion and replacement set it.
		/// </summary>
		protected override void OnRemoveComplete(int index, Object value)
		{
			DoRefresh();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			((ELHeaderButton)newValue).Parent = this;
			DoRefresh();
		}

		#endregion
	}
	#endregion

}
