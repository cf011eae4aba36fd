/*
 * Holds the per-state look of editor buttons and captions, and the small sign image beside a
 * caption's edit box. Every style object keeps an IRefreshable Parent, and each property setter
 * calls DoRefresh, which walks up that chain so a change to a nested style repaints whatever sits
 * at the top; a style with no Parent ignores the refresh. EditorButtonStateStyles owns its three
 * state styles, re-parents any replacement and disposes them with itself. SignImageStyle.Paint
 * picks the image to draw and fits it into a rectangle, and Office2003Colors supplies fixed
 * colours for painting.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>
	/// Per-state overrides of a button or caption (hover, pressed, disabled, focus): the editor
	/// button's overrides plus a background image. Unset values leave the target unchanged.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(StateStyleConverter))]
	public class StateStyle : EditorButtonStateStyle
	{
		/// <summary>
		/// Null means this state sets no background image, so UpdateBackgroundImageStyle then
		/// leaves the target's image as it is.
		/// </summary>
		private Image PBackgroundImage = null;

		[Description("Indicates the background image used in this state.")]
		[DefaultValue(null)]
		public Image BackgroundImage
		{
			get { return PBackgroundImage; }
			set
			{
				PBackgroundImage = value;
				// Assigning any value, null included, asks for a repaint through the refresh
				// chain.
				DoRefresh();
			}
		}

		internal void UpdateBackgroundImageStyle(BackgroundImageStyle MyBackgroundImageStyle)
		{
			if (PBackgroundImage != null)
			{
				// A clone is handed over so the target gets its own Image object; disposing it
				// there does not dispose the one held here, and each call yields a fresh copy.
				MyBackgroundImageStyle.Image = (Image)PBackgroundImage.Clone();
			}
		}
	}

	/// <summary>Hover, pressed and disabled styles of an editor button.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Serializable()]
	public class EditorButtonStateStyles : IRefreshable, IDisposable
	{
		/// <summary>
		/// Set by whoever owns this object; while it is null, refresh requests from the three state
		/// styles stop here.
		/// </summary>
		internal IRefreshable Parent;

		private EditorButtonStateStyle PHoverStyle = new EditorButtonStateStyle();
		private EditorButtonStateStyle PPressedStyle = new EditorButtonStateStyle();
		private EditorButtonStateStyle PDisabledStyle = new EditorButtonStateStyle();

		public EditorButtonStateStyles()
		{
			// Each state style reports its changes to this object, which forwards them to Parent.
			PHoverStyle.Parent = this;
			PPressedStyle.Parent = this;
			PDisabledStyle.Parent = this;
		}

		public void DoRefresh()
		{
			if (Parent != null)
				Parent.DoRefresh();
		}

		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (Parent != null)
				Parent.DoRefresh(RefreshRactangle);
		}

		/// <summary>
		/// Disposes whichever styles are current, including any assigned through the setters below.
		/// </summary>
		public void Dispose()
		{
			PHoverStyle.Dispose();
			PPressedStyle.Dispose();
			PDisabledStyle.Dispose();
		}

		[Description("Indicates the Style that will be applied when Hover.")]
		public EditorButtonStateStyle HoverStyle
		{
			get { return PHoverStyle; }
			// value must not be null, because its Parent is set right away; the style it replaces
			// is not disposed here.
			set { PHoverStyle = value; PHoverStyle.Parent = this; DoRefresh(); }
		}

		[Description("Indicates the Style that will be applied when Pressed.")]
		public EditorButtonStateStyle PressedStyle
		{
			get { return PPressedStyle; }
			set { PPressedStyle = value; PPressedStyle.Parent = this; DoRefresh(); }
		}

		[Description("Indicates the Style that will be applied when Disabled.")]
		public EditorButtonStateStyle DisabledStyle
		{
			get { return PDisabledStyle; }
			set { PDisabledStyle = value; PDisabledStyle.Parent = this; DoRefresh(); }
		}
	}

	public enum SignImagePositions
	{
		Left = 0,
		Right = 1
	}

	/// <summary>The small image shown beside a caption's edit box (left or right of it).</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Serializable()]
	public class SignImageStyle : IRefreshable, IDisposable
	{
		/// <summary>
		/// Takes priority in Paint; the ImageList entry is used only while this is null.
		/// </summary>
		private Image PImage = null;
		private System.Windows.Forms.ImageList PImageList = null;
		/// <summary>
		/// -1 selects no list entry, and Paint also ignores indexes at or beyond Images.Count.
		/// </summary>
		private int PImageIndex = -1;
		private SignImagePositions PImagePosition = SignImagePositions.Right;

		internal IRefreshable Parent = null;

		public void DoRefresh()
		{
			if (Parent != null)
				Parent.DoRefresh();
		}

		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (Parent != null)
				Parent.DoRefresh(RefreshRactangle);
		}

		/// <summary>
		/// Releases nothing: the Image and ImageList stay with whoever assigned them.
		/// </summary>
		public void Dispose()
		{
		}

		[DefaultValue(null)]
		public Image Image
		{
			get { return PImage; }
			set { PImage = value; DoRefresh(); }
		}

		[DefaultValue(null)]
		public System.Windows.Forms.ImageList ImageList
		{
			get { return PImageList; }
			set { PImageList = value; DoRefresh(); }
		}

		[DefaultValue(-1)]
		[TypeConverter(typeof(ImageIndexConverter))]
		public int ImageIndex
		{
			get { return PImageIndex; }
			set { PImageIndex = value; DoRefresh(); }
		}

		[DefaultValue(SignImagePositions.Right)]
		public SignImagePositions ImagePosition
		{
			get { return PImagePosition; }
			set { PImagePosition = value; DoRefresh(); }
		}

		/// <summary>Draws the image (or the ImageList entry) centred in MyRectangle, shrunk to fit.</summary>
		internal void Paint(Graphics MyGraphics, Rectangle MyRectangle)
		{
			Image MyImage = PImage;
			// The list is read only when the index lies inside it, so an out-of-range index draws
			// nothing instead of throwing.
			if (MyImage == null && PImageList != null && PImageIndex > -1 && PImageIndex < PImageList.Images.Count)
				MyImage = PImageList.Images[PImageIndex];
			if (MyImage == null)
				return;
			Size MySize = MyImage.Size;
			// Only images larger than the rectangle are scaled, keeping the aspect ratio, and
			// smaller ones keep their size. Example: 32x16 into 20x20 gives scale min(0.625, 1.25)
			// = 0.625, so 20x10 after truncation, drawn 5 pixels below the top.
			if (MySize.Width > MyRectangle.Width || MySize.Height > MyRectangle.Height)
			{
				float MyScale = Math.Min((float)MyRectangle.Width / MySize.Width, (float)MyRectangle.Height / MySize.Height);
				MySize = new Size((int)(MySize.Width * MyScale), (int)(MySize.Height * MyScale));
			}
			// Centring uses integer division, so an odd leftover pixel ends up on the right or
			// bottom side.
			MyGraphics.DrawImage(MyImage, MyRectangle.Left + (MyRectangle.Width - MySize.Width) / 2,
				MyRectangle.Top + (MyRectangle.Height - MySize.Height) / 2, MySize.Width, MySize.Height);
			// The image list hands out a new copy on every read.
			if (MyImage != PImage)
				MyImage.Dispose();
		}
	}

	/// <summary>Colour scheme that an Office2003-style control paints its background with.</summary>
	public enum Office2003Schemes
	{
		ButtonBar,
		ClientArea,
		Divider,
		TitleBar,
		ToolBar,
		SolidDark,
		SolidMiddle,
		SolidLight
	}

	/// <summary>The colours of the Office 2003 (blue) look.</summary>
	internal static class Office2003Colors
	{
		/// <summary>
		/// Static and read-only, so every painting routine shares the same colour values.
		/// </summary>
		internal static readonly Color MenuBorder = Color.FromArgb(0, 45, 150);
		internal static readonly Color ToolStripEnd = Color.FromArgb(123, 164, 224);
		internal static readonly Color ToolStripMiddle = Color.FromArgb(203, 225, 252);
		internal static readonly Color ToolStripEndLine = Color.FromArgb(59, 97, 156);
		internal static readonly Color MenuStripBegin = Color.FromArgb(158, 190, 245);
		internal static readonly Color MenuStripEnd = Color.FromArgb(196, 218, 250);
		internal static readonly Color TitleBarBegin = Color.FromArgb(89, 135, 214);
		internal static readonly Color TitleBarEnd = Color.FromArgb(4, 57, 148);
		internal static readonly Color MenuBandBegin = Color.FromArgb(227, 239, 255);
		internal static readonly Color MenuBandMiddle = Color.FromArgb(203, 225, 252);
		internal static readonly Color MenuBandEnd = Color.FromArgb(123, 164, 224);
		internal static readonly Color ToolDropDownButtonHoverBegin = Color.FromArgb(255, 255, 222);
		internal static readonly Color ToolDropDownButtonHoverEnd = Color.FromArgb(255, 203, 136);
		internal static readonly Color ToolDropDownButtonPressedBegin = Color.FromArgb(254, 128, 62);
		internal static readonly Color ToolDropDownButtonPressedEnd = Color.FromArgb(255, 223, 154);
		internal static readonly Color ButtonBarBegin = Color.FromArgb(203, 225, 252);
		internal static readonly Color ButtonBarEnd = Color.FromArgb(125, 166, 223);
		internal static readonly Color ButtonBarSelectedBegin = Color.FromArgb(255, 223, 154);
		internal static readonly Color ButtonBarSelectedEnd = Color.FromArgb(255, 166, 76);
		internal static readonly Color ButtonBarHoverBegin = Color.FromArgb(255, 255, 220);
		internal static readonly Color ButtonBarHoverEnd = Color.FromArgb(247, 192, 91);
		internal static readonly Color ButtonBarPressedBegin = Color.FromArgb(254, 128, 62);
		internal static readonly Color ButtonBarPressedEnd = Color.FromArgb(255, 223, 154);
	}
}
