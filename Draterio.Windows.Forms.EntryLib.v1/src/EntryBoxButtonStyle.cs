/*
 * Holds the button size, gap and button collection for an entry box, and passes every change up as
 * a refresh request. Setting ButtonSize, ButtonGap or Buttons calls DoRefresh, which forwards to
 * Parent only once a parent has been set. The collection is given this object as its Parent, both
 * in the constructor and whenever Buttons is replaced. The ShouldSerialize/Reset pairs let the
 * designer skip an empty size or an empty collection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	[TypeConverter(typeof(EntryBoxButtonStyleConverter))]
	public class EntryBoxButtonStyle :IRefreshable
	{
		protected Size PButtonSize = Size.Empty;
		protected int PButtonGap = 0;
		protected ELEntryBoxButtonCollection PButtons = new ELEntryBoxButtonCollection();
		#region Ctor
		public EntryBoxButtonStyle()
		{
			PButtons.Parent = this;
		}
		#endregion

		#region update the EntryBox
		/// <summary>
		/// Null until an owner assigns it; while it is null, both DoRefresh overloads do nothing.
		/// </summary>
		internal IRefreshable Parent = null;
		public void DoRefresh()
		{
			if (Parent != null)
			{
				Parent.DoRefresh();
			}
		}

		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		#endregion

		#region The Properties

		[Description("Indicates the desired size of the ELEntryBoxButton.")]
		public Size ButtonSize
		{
			get
			{
				return PButtonSize;
			}
			set
			{
				PButtonSize = value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeButtonSize()
		{
			// Size.Empty counts as "not set", so only a non-empty size is written by the designer.
			return !PButtonSize.Equals(Size.Empty);
		}
		public void ResetButtonSize()
		{
			ButtonSize = Size.Empty;
		}

		[DefaultValue(0)]
		[Description("Indicates the Gap between ELEntryBoxButtons.")]
		public int ButtonGap
		{
			get
			{
				return PButtonGap;
			}
			set
			{
				PButtonGap = value;
				DoRefresh();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Indicates a Collection of ELEntryBoxButtons.")]
		public ELEntryBoxButtonCollection Buttons
		{
			get
			{
				return PButtons;
			}
			set
			{
				PButtons = value;
				// The new collection is reparented to this style, as the constructor does for the
				// first one, before the refresh.
				PButtons.Parent = this;
				DoRefresh();
			}
		}
		public bool ShouldSerializeButtons()
		{
			return PButtons.Count != 0;
		}
		public void ResetButtons()
		{
			// Empties the current collection in place; the Buttons setter and its DoRefresh are
			// not run.
			Buttons.Clear();
		}
		#endregion
	}
}
