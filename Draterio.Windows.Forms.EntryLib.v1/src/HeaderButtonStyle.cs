namespace Draterio.Windows.Forms.EntryLib.v1
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using Draterio.Windows.Forms.EntryLib.v1.Common;

	/// <summary>
	/// Class for styling the ELHeaderButtons.
	/// </summary>
	[TypeConverter(typeof(HeaderButtonStyleConverter))]
	public class HeaderButtonStyle : IRefreshable
	{
		#region Protectd Properties
		/// <summary>
		/// Indicates the size of the ELHeaderButton.
		/// </summary>
		protected System.Drawing.Size PButtonSize = Size.Empty;
		/// <summary>
		/// Indicates the gap between the Header Buttons.
		/// </summary>
		protected int PButtonGap;
		/// <summary>
		/// Property of the Collection of ButtonsList of HeaderButtons
		/// </summary>
		protected ELHeaderButtonCollection PButtons = new ELHeaderButtonCollection();
		/// <summary>
		/// Indicates the button alignment.
		/// </summary>
		protected System.Windows.Forms.LeftRightAlignment PButtonAlignment = System.Windows.Forms.LeftRightAlignment.Right;
		#endregion Protectd Properties

		#region Internal Propeties
		/// <summary>
		/// Indicates the Parent.
		/// </summary>
		internal IRefreshable Parent=null;
		#endregion Internal Propeties

		#region Constructor
		/// <summary>
		/// Constructor for the HeaderButtonStyle.
		/// </summary>
		public HeaderButtonStyle()
		{
			// The collection gets this style as Parent, and so does each replacement assigned
			// through Buttons.
			PButtons.Parent = this;
		}
		#endregion Constructor
		
		#region Methods
		/// <summary>
		/// Refreshes the ELHeaderButton.
		/// </summary>
		public void DoRefresh()
		{
			// Without a Parent, a change is only stored and nothing repaints.
			if(Parent != null)
			{
				Parent.DoRefresh();
			}
		}
		/// <summary>
		/// Refreshes the ELHeaderButton.
		/// </summary>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			//Refresh self
			if(Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		#endregion Methods
		#region Properties
		/// <summary>
		/// Gets and Sets the size of the HeaderButton.
		/// </summary>
		[Description("Indicates the desired size of the ELHeaderButton.")]
		public Size ButtonSize
		{
			get{ return(PButtonSize);}
			set
			{
				PButtonSize = value ;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates whether to serialize the ButtonSize or not.
		/// </summary>
		/// <returns>True if the serialization required.</returns>
		public bool ShouldSerializeButtonSize()
		{
			// Size.Empty is the default here, in the field initializer and in ResetButtonSize;
			// change all three together.
			return !PButtonSize.Equals(Size.Empty);
		}
		/// <summary>
		/// Resets the ButtonSize to the default value.
		/// </summary>
		public void ResetButtonSize()
		{
			ButtonSize = Size.Empty;
		}
		/// <summary>
		/// Gets and Sets the Gap between the ELHeaderButtons.
		/// </summary>
		[DefaultValue(0)]
		[Description("Indicates the Gap between ELHeaderButtons.")]
		public int ButtonGap
		{
			// DefaultValue(0) matches the field's implicit zero, so an unchanged gap is left out
			// of designer code.
			get{ return(PButtonGap); }
			set
			{
				PButtonGap = value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Gets and Sets the Collection of ELHeaderButtons.
		/// </summary>
		[Description("Indicates a Collection of ELHeaderButtons.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ELHeaderButtonCollection Buttons
		{
			// With Content visibility, the designer adds items to the existing collection instead
			// of assigning a new one, so this getter must not return null.
			get{ return(PButtons);}
			set
			{
				PButtons = value;
				PButtons.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates whether to serialize the Collection.
		/// </summary>
		/// <returns>True if serialization required.</returns>
		public bool ShouldSerializeButtons()
		{
			// An empty collection is not written to designer code.
			return !(PButtons.Count == 0);
		}
		/// <summary>
		/// Resets the collection.
		/// </summary>
		public void ResetButtons()
		{
			// Clears in place rather than replacing the collection, so its Parent link is kept.
			this.Buttons.Clear();
		}
		/// <summary>
		/// Gets and Sets the button alignment.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the alignment of the Buttons.")]
		[DefaultValue(System.Windows.Forms.LeftRightAlignment.Right)]
		public System.Windows.Forms.LeftRightAlignment ButtonAlignment
		{
			get{ return(PButtonAlignment);}
			set
			{
				PButtonAlignment = value;
				DoRefresh();
			}
		}
		#endregion Properties
	}
}
