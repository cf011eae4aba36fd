using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Container style is used to provide a common properties for multiple containers
	/// </summary>

	[Serializable]
	[TypeConverter(typeof(ContainerStyleConverter))]
	public class ContainerStyle : IRefreshable
	{
		/// <summary>
		/// Holds the object which is refreshed when this style changes.
		/// </summary>
		internal IRefreshable Parent;

		//Proteceted Variables
		/// <summary>
		/// Stores the PaintStyle for Background
		/// </summary>
		protected PaintStyle PBackgroundStyle = new PaintStyle();
		/// <summary>
		/// Stores the BorderSyle
		/// </summary>
		protected Common.BorderStyle PBorderStyle = new Common.BorderStyle();
		/// <summary>
		/// Stores the BackgroundImageStyle
		/// </summary>
		protected BackgroundImageStyle PBackgroundImageStyle = new BackgroundImageStyle();
		/// <summary>
		/// Stores the Office 2003 Color Scheme if <see cref="PVisualStyle"/> is Office2003.
		/// </summary>
		protected Office2003Schemes POffice2003Scheme = Office2003Schemes.ButtonBar;
		/// <summary>
		/// Stores the Visual Style of the control
		/// </summary>
		protected ControlVisualStyles PVisualStyle = ControlVisualStyles.Office2003;
		/// <summary>
		/// Stores the Cursor of the control.
		/// </summary>
		protected Cursor PCursor = Cursors.Default;
		/// <summary>
		/// ContainerStyle Constructor
		/// </summary>
		public ContainerStyle()
		{
			//this class is using for saving information about a contianer, this is no actual container so that there is no way to inform it when it needs to update :(
			PBackgroundStyle.Parent = this;
			// Children point back at this style so their changes reach DoRefresh, which forwards
			// to Parent only when one is set.
			PBorderStyle.Parent = this;
			PBackgroundImageStyle.Parent = this;
		}
		/// <summary>
		/// Refreshes the parent, if any.
		/// </summary>
		public void DoRefresh()
		{
			// A style not attached to any control has no Parent, and refreshing it then does
			// nothing.
			if (Parent != null)
			{
				Parent.DoRefresh();
			}
		}
		/// <summary>
		/// Refreshes the specified rectangle of the parent, if any.
		/// </summary>
		/// <param name="RefreshRactangle"></param>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		[Category("Appearance")]
		[Description("Indicates the BackgroundStyle of the control.")]
		public PaintStyle BackgroundStyle
		{
			get
			{
				return PBackgroundStyle;
			}
			set
			{
				PBackgroundStyle = value;
				// A replacement object must be re-parented, or later edits to it would not refresh
				// the owner.
				PBackgroundStyle.Parent = this;
				DoRefresh();
			}
		}

		[Category("Appearance")]
		[Description("Indicates the BorderStyle of the control.")]
			public Common.BorderStyle BorderStyle
		{
			get
			{
				return PBorderStyle;
			}
			set
			{
				PBorderStyle = value;
				PBorderStyle.Parent = this;
				DoRefresh();
			}
		}
		
		[Category("Appearance")]
		[Description("Indicates the BackgroundImageStyle of the control.")]
		public BackgroundImageStyle BackgroundImageStyle
		{
			get
			{
				return PBackgroundImageStyle;
			}
			set
			{
				PBackgroundImageStyle = value;
				PBackgroundImageStyle.Parent = this;
				DoRefresh();
			}
		}
		
		[Category("Appearance")]
		[Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.")]
		[DefaultValue(Office2003Schemes.ButtonBar)]
		public Office2003Schemes Office2003Scheme
		{
			get
			{
				return POffice2003Scheme;
			}
			set
			{
				POffice2003Scheme = value;
				DoRefresh();
			}
		}

		[Category("Appearance")]
		[Description("Indicates the VisualStyle of the Control.")]
		[DefaultValue(ControlVisualStyles.Office2003)]
		public ControlVisualStyles VisualStyle
		{
			get
			{
				return PVisualStyle;
			}
			set
			{
				PVisualStyle = value;
				DoRefresh();
			}
		}

		[Description("The cursor that appears when mouse passes over the Container.")]
		public Cursor Cursor
		{
			get
			{
				return PCursor;
			}
			set
			{
				PCursor = value;
				this.DoRefresh();
			}
		}
		public bool ShouldSerializeCursor()
		{
			// Cursor has no DefaultValueAttribute, so the designer uses this method to write the
			// cursor only when it differs from Cursors.Default.
			return !PCursor.Equals(Cursors.Default);
		}

		public void ResetCursor()
		{
			Cursor = Cursors.Default;
		}
	}
}
