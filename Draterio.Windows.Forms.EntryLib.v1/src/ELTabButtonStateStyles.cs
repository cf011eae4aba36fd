/*
 * Groups the three style overrides a tab button uses when hovered, disabled and pressed, and
 * passes their refresh requests upward. The constructor makes this object the Parent of each
 * default child style. A change in a child therefore calls DoRefresh here, which passes it on to
 * this object's own Parent when one has been set. Replacing a child through its property
 * re-parents the new instance and refreshes at once, and Dispose disposes all three children.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Class used for specifying the Styles for the TabButton.
	/// </summary>
	[TypeConverterAttribute(typeof(ELTabButtonStateStylesConverter))]
	[System.Serializable()]
	public class ELTabButtonStateStyles : Draterio.Windows.Forms.EntryLib.v1.Common.IRefreshable, System.IDisposable
	{
		/// <summary>
		/// Receives the forwarded refresh requests; while it is null, both DoRefresh overloads do
		/// nothing.
		/// </summary>
		internal Draterio.Windows.Forms.EntryLib.v1.Common.IRefreshable Parent;

		#region >>>> Class Constructor <<<<

		public ELTabButtonStateStyles()
		{
			// Runs after the field initializers, so the three default styles already exist at this
			// point.
			PHoverStyle.Parent = this;
			PDisabledStyle.Parent = this;
			PPressedStyle.Parent = this;
		}
		
		#endregion >>>> Class Constructor <<<<

		#region >>>> Implements IRefreshable <<<<
		
		#region DoRefresh
		
		/// <summary>
		/// Refresh the Control.
		/// </summary>
		public void DoRefresh()
		{
			if (Parent != null)
			{
				Parent.DoRefresh();
			}
		}
		
		#endregion DoRefresh

		#region DoRefresh

		/// <summary>
		/// Refresh the Control with the given Rectangle.
		/// </summary>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		
		#endregion DoRefresh

		#region >>>> Implements IDisposable <<<<

		/// <summary>
		/// Disposes the memory used by this object.
		/// </summary>
		public void Dispose()
		{
			PHoverStyle.Dispose();
			PDisabledStyle.Dispose();
			PPressedStyle.Dispose();
		}
		
		#endregion >>>> Implements IDisposable <<<<

		#endregion >>>> Implements IRefreshable <<<<
		
		private ELTabButtonStateStyle PHoverStyle = new ELTabButtonStateStyle();
		[System.ComponentModel.Description("Indicates the Style that will be applied when Hover.")]
		public ELTabButtonStateStyle HoverStyle
		{
			get {return PHoverStyle;}
			set
			{
				// The value must not be null, because its Parent is assigned on the next line;
				// without that re-parenting, edits made to the new style would not reach the
				// owner.
				PHoverStyle = value;
				PHoverStyle.Parent = this;
				DoRefresh();
			}
		}

		private ELTabButtonStateStyle PDisabledStyle = new ELTabButtonStateStyle();
		[System.ComponentModel.Description("Indicates the Style that will be applied when Disabled.")]
		public ELTabButtonStateStyle DisabledStyle
		{
			get {return PDisabledStyle;}
			set
			{
				PDisabledStyle = value;
				PDisabledStyle.Parent = this;
				DoRefresh();
			}
		}

		private ELTabButtonStateStyle PPressedStyle = new ELTabButtonStateStyle();
		[System.ComponentModel.Description("Indicates the Style that will be applied when Pressed.")]
		public ELTabButtonStateStyle PressedStyle
		{
			get {return PPressedStyle;}
			set
			{
				PPressedStyle = value;
				PPressedStyle.Parent = this;
				DoRefresh();
			}
		}

	}
}
