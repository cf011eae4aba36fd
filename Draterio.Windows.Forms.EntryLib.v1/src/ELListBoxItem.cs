using System;
using System.Windows.Forms;
using System.ComponentModel;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using System.Drawing;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Specifies an Item of ELListBox.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(ELListBoxItemConverter))]
	public class ELListBoxItem : IComparable
	{
		///<summary>The display value of an item in ELListBox Control.</summary>
		protected internal object PValue;

		///<summary>The unique key of an item in ELListBox Control.</summary>
		protected internal object PKey;

		///<summary>The toggel state of an item in ELListBox Control.</summary>
		protected internal CheckState PCheckState;

		//<summary>Whether the given Item is Selected or Not.</summary>
		protected internal bool PSelected;

		/// <summary>
		/// The cached display text is cleared whenever Value changes, and GetText rebuilds it on
		/// demand.
		/// </summary>
		protected string cachedToString;

		///<summary>The list box of which the item is a part of.</summary>
		[NonSerialized()]
		protected internal InnerListBox POwner;

		///<summary>The bounding rectangle of an item in ELListBox Control.</summary>
		[NonSerialized()]
		protected internal Rectangle PBounds;

		///<summary>The index of the image of an item in ELListBox Control.</summary>
		protected internal int PImageIndex = -1;

		///<summary>
		///Summary:
		///    Initializes a new instance of the ELListBoxItem class with
		///    the specified value, key, a CheckState Value and an image index.
		///Parameters:
		///    value:
		///        The Value of item to be created.
		///    key:
		///        The Shortcut Key of item to be created.
		///    checkState:
		///        The CheckState of item to be created.
		///    imageIndex:
		///        The ImageIndex of the Item.
		/// </summary>
		public ELListBoxItem(object value, object key, CheckState checkState, int imageIndex)
		{
			this.PValue = value;
			this.PKey = key;
			this.PCheckState = checkState;
			this.PImageIndex = imageIndex;
		}

		///<summary>
		///Summary:
		///    Initializes a new instance of the ELListBoxItem class with
		///    the specified value, key and a CheckState Value.
		///Parameters:
		///    value:
		///        The Value of item to be created.
		///    key:
		///        The Shortcut Key of item to be created.
		///    checkState:
		///        The CheckState of item to be created.
		/// </summary>
		public ELListBoxItem(object value, object key, CheckState checkState)
		{
			this.PValue = value;
			this.PKey = key;
			this.PCheckState = checkState;
		}

		///<summary>
		///Summary:
		///    Initializes a new instance of the ELListBoxItem class with
		///    the specified value and shortcut key.
		///Parameters:
		///    value:
		///        The Value of item to be created.
		///    key:
		///        The Key of item to be created.
		/// </summary>
		public ELListBoxItem(object value, object key)
		{
			this.PValue = value;
			this.PKey = key;
		}

		///<summary>
		///Summary:
		///    Initializes a new instance of the ELListBoxItem class with
		///    the specified value.
		///Parameters:
		///    value:
		///        The Value of item to be created.
		/// </summary>
		public ELListBoxItem(object value)
		{
			this.PValue = value;
		}

		///<summary>
		///Summary:
		///    Initializes a new instance of the ELListBoxItem
		///    class with a default value
		/// </summary>
		public ELListBoxItem() : this((object)"item") {}
	
		/// <summary>
		/// Gets or sets the value of the item.
		/// </summary>
		[DefaultValue(null), Editor(typeof(ObjectTypeUITypeEditor), typeof(UITypeEditor))]
		public object Value  
		{
			get 
			{
				return this.PValue;
			}
			set 
			{
				// This is a reference comparison, so an equal but distinct boxed value still
				// counts as a change and triggers a refresh.
				if (this.PValue == value)
				{
					return;
				}
				this.PValue = value;
				this.cachedToString = null;
				if (this.POwner != null)
				{
					this.POwner.RefreshView(this, true);
				}
			}
		}

		///<summary>
		///Summary:
		///    Represents the unique key and Shortcut Key for the item.
		///Returns:
		///    The Shortcut Key of the item.
		/// </summary>
		[Editor(typeof(ObjectTypeUITypeEditor), typeof(UITypeEditor)), DefaultValue(null)]
		public object Key
		{
			get 
			{
				return this.PKey;
			}
			set 
			{
				this.PKey = value;
			}
		}
	
		/// <summary>
		/// Indicates the State of the Checkbox of an Item.
		/// </summary>
		public CheckState CheckState
		{
			get 
			{
				return this.PCheckState;
			}
			set 
			{
				if (this.PCheckState == value)
				{
					return;
				}
				// list of checked items changed
				//
				if (this.POwner != null) 
				{
					// The three flags record which lists of checked, indeterminate and unchecked
					// items have changed. Both the old and the new state are flagged because an
					// item leaves one list and joins another.
					if (value == CheckState.Checked || this.PCheckState == CheckState.Checked)
					{
						this.POwner.checkedChanged = true;
					}
					// list of indeterminate items changed
					//
					if (value == CheckState.Indeterminate || this.PCheckState == CheckState.Indeterminate)
					{
						this.POwner.indeterminateChanged = true;
					}
					// list of UNchecked items changed
					//
					if (value == CheckState.Unchecked || this.PCheckState == CheckState.Unchecked)
					{
						this.POwner.uncheckedChanged = true;
					}
				}
				// The new state must be stored before FirePendingChanges so that handlers read the
				// updated value.
				this.PCheckState = value;
				if (this.POwner != null)
				{
					this.POwner.RefreshItem(this);
					this.POwner.FirePendingChanges();
				}
			}
		}

		///<summary>
		///Summary:
		///    Represents the index for the image to be picked up from the image list
		///    of the Button List View.
		///Returns:
		///    The index of image to be displayed
		/// </summary>
		[Description("Indicates the Index of the Image to be picked up from the ImageList."),
		DefaultValueAttribute(-1), Editor(typeof(ImageIndexUITypeEditor), typeof(UITypeEditor)), TypeConverter(typeof(Draterio.Windows.Forms.EntryLib.v1.Common.ImageIndexConverter))]
		public int ImageIndex
		{
			get 
			{
				return this.PImageIndex;
			}
			set 
			{
				if (this.PImageIndex == value)
				{
					return;
				}

				this.PImageIndex = value;
				
				if (this.POwner != null)
				{
					this.POwner.RefreshItem(this);
				}
			}
		}

		/// <summary>
		/// Indicates whether the condition Selected is Set or Not.
		/// </summary>
		public bool Selected
		{
			get 
			{
				return this.PSelected;
			}
			set 
			{
				if (this.PSelected == value)
				{
					return;
				}

				if (this.POwner != null) 
				{
					// Any selection toggle marks both the selected list and the unselected list as
					// changed.
					this.POwner.selectedChanged = true;
					this.POwner.unSelectedChanged = true;
				}
			
				this.PSelected = value;
				if (this.POwner != null)
				{
					this.POwner.RefreshItem(this);
					POwner.FirePendingChanges();
				}
			}
		}

		/// <summary>
		/// The method returns true when no owner is set, which is the opposite of what the name
		/// suggests; callers rely on this exact result.
		/// </summary>
		internal bool Owned() 
		{
			return POwner == null;
		}

		internal Rectangle Bounds() 
		{
			if (this.POwner == null)
			{
				return Rectangle.Empty;
			}
			// The owner lays out its view before the cached bounds are returned; an item with no
			// owner reports an empty rectangle.
			this.POwner.ReallyRefreshView();
			return this.PBounds;

		}

		internal string GetText()
		{
			if (this.cachedToString == null) 
			{
			    // Concatenating with an empty string turns a null value into an empty string
			    // instead of throwing.
			    this.cachedToString = "" + this.PValue;
			}
			return this.cachedToString;
		}

		/// <summary>
		/// Summary:
		///    Returns the text for the ItemView of the item.
		/// Returns:
		///    The text  for the ItemView of the item.
		/// </summary>		
		public override String ToString()
		{
		    return GetText();
		}

		internal void Remove()
		{
		    if (POwner != null)
		    {
			    POwner.Items.Remove(this);
		    }
		}

		/// <summary>
		/// Returns the comparison string using the 'string compare with ignore case' method
		/// </summary>
		public int CompareTo(object obj)
		{
			// The sort order is a case-insensitive comparison of the display text. A null value
			// sorts as an empty string.
			return string.Compare(""+this, ""+obj, true);
		}
	}
}
