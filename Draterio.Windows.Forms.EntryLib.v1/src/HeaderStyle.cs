#region HeaderStyle
#region using
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
#endregion using
#region namespace
namespace Draterio.Windows.Forms.EntryLib.v1
{
	#region [Class - HeaderStyle.]
	/// <summary>
	/// Style that is used to paint the ELListBox and ELComboBoxPopupForm Headers.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(Draterio.Windows.Forms.EntryLib.v1.HeaderStyleConverter))]
	public class HeaderStyle: Draterio.Windows.Forms.EntryLib.v1.Common.IRefreshable
	{
		/// <summary>
		/// Owner that refresh requests are passed to. While it is null, changes to the header
		/// repaint nothing.
		/// </summary>
		internal Draterio.Windows.Forms.EntryLib.v1.Common.IRefreshable Parent;
		#region " Protected Fields "
		protected Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle PBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
		protected Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle PTextStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
		protected Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle PBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
		protected Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle PForegroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
		protected Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle PFlashStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
		protected HeaderButtonStyle PButtonStyle = new HeaderButtonStyle();
		/// <summary>
		/// Must match the DefaultValue(16) on Height, or the designer will write or skip the wrong
		/// value.
		/// </summary>
		protected System.Int32 PHeight = 16;
		protected System.Boolean PVisible = true;
		protected System.Windows.Forms.Cursor PCursor = System.Windows.Forms.Cursors.Default;
		/// <summary>
		/// These two must match the DefaultValue attributes on Office2003Scheme and VisualStyle for
		/// the same reason.
		/// </summary>
		protected Common.Office2003Schemes POffice2003Scheme = Common.Office2003Schemes.TitleBar;
		protected ControlVisualStyles PVisualStyle = ControlVisualStyles.Office2003;
		
		#endregion " Protected Fields "
		#region " Constructors "
		/// <summary>
		/// Points each nested style back at this header, so a change inside a style travels up
		/// through DoRefresh to the owning control.
		/// </summary>
		public HeaderStyle()
		{
			this.PBackgroundStyle.Parent = this;
			this.PTextStyle.Parent = this;
			this.PBackgroundImageStyle.Parent = this;
			this.PForegroundImageStyle.Parent = this;
			this.PButtonStyle.Parent = this;
		}
		#endregion " Constructors "
		#region [Methods -  Interface]
		/// <summary>
		/// Forwards to the owning control. A header with no Parent ignores the request.
		/// </summary>
		public void DoRefresh()
		{
			if (Parent != null)
			{
				Parent.DoRefresh();
			}
		}
		public void DoRefresh(System.Drawing.Rectangle RefreshRactangle)
		{
			if (Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		#endregion [Methods -  Interface]
		#region " Properties "
		/// <summary>
		/// Indicates the height of the ELListBoxHeader
		/// </summary>
		[Description("Indicates the Height.")]
		[DefaultValue(16)]
		public System.Int32 Height {
			get {
				return PHeight;
			}
			// There is no range check, so zero or negative heights are stored as given and a
			// refresh is requested.
			set {
				PHeight = value;
				DoRefresh();
			}
			
		}
		/// <summary>
		/// Indicates the Visiblity.
		/// </summary>
		[Description("Indicates the Visibility.")]
		[DefaultValue(true)]
		public System.Boolean Visible {
			get {
				return PVisible;
			}
			set {
				PVisible = value;
				DoRefresh();
			}
			
		}
		/// <summary>
		/// Indicates the Cursor that appears when Mouse Pass over the ELListBoxHeader
		/// </summary>
		[Description("The cursor that appears when mouse passes over the Header.")]
		public System.Windows.Forms.Cursor Cursor {
			get {
				return PCursor;
			}
			set {
				PCursor = value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Designer hook that is used instead of DefaultValue, since a Cursor cannot be an
		/// attribute argument. The cursor is written only when it differs from Cursors.Default.
		/// </summary>
		public System.Boolean ShouldSerializeCursor()
		{
			
			return PCursor.Equals(Cursors.Default) == false;
		}
		public void ResetCursor()
		{
			
			// Resetting goes through the setter so that it also triggers a refresh.
			this.Cursor = Cursors.Default;
		}
		/// <summary>
		/// Indicates the Style of the background of the ELListBoxHeader.
		/// </summary>
		[Description("Indicates the BackgroundStyle of the Header.")]
		[Category("Appearance")]
		public Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle BackgroundStyle {
			get {
				return PBackgroundStyle;
			}
			// A replacement style has its Parent set to this header, or its later edits would not
			// reach the owner. Assigning null throws here because Parent is set on the value.
			set {
				PBackgroundStyle = value;
				PBackgroundStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates the Style of the text of the ELListBoxHeader.
		/// </summary>
		[Description("Indicates the TextStyle of the Header.")]
		[Category("Appearance")]
		public Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle TextStyle {
			get {
				return PTextStyle;
			}
			set {
				PTextStyle = value;
				PTextStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates the Style of the background image of the ELListBoxHeader.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the BackgroundImageStyle of the Header.")]
		public Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle BackgroundImageStyle {
			get {
				return PBackgroundImageStyle;
			}
			set {
				PBackgroundImageStyle = value;
				PBackgroundImageStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates the Style of the foreground image of the ELListBoxHeader.
		/// </summary>
		[Description("Indicates the ForegroundImageStyle of the Header.")]
		[Category("Appearance")]
		public Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle ForegroundImageStyle {
			get {
				return PForegroundImageStyle;
			}
			set {
				PForegroundImageStyle = value;
				PForegroundImageStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates the FlashStyle of the ELListBoxHeaderControl.
		/// </summary>
		[Description("Indicates the FlashStyle of the Header.")]
		[Category("Appearance")]
		public Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle FlashStyle {
			get {
				return PFlashStyle;
			}
			set {
				PFlashStyle = value;
				PFlashStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates the ButtonStyle of the ELListBoxHeader
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the ButtonStyle of the Header.")]
		public Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle ButtonStyle {
			get {
				return PButtonStyle;
			}
			// The button style is re-parented the same way, so its changes also refresh the owner.
			set {
				PButtonStyle = value;
				PButtonStyle.Parent = this;
				DoRefresh();
			}
		}
		/// <summary>
		/// Indicates which Office2003 colors should be used to paint ELListBoxHeader
		/// </summary>
		[DefaultValue(Common.Office2003Schemes.TitleBar)]
		[Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.")]
		[Category("Appearance")]
		public Common.Office2003Schemes Office2003Scheme {
			get {
				return POffice2003Scheme;
			}
			set {
				POffice2003Scheme = value;
				DoRefresh();
			}
			
		}
		/// <summary>
		/// Indicates whether ELListBoxHeader should be painted using Office2003 theme or not.
		/// </summary>
		[DefaultValue(ControlVisualStyles.Office2003)]
		[Category("Appearance")]
		[Description("Indicates the VisualStyle of the Control.")]
		public ControlVisualStyles VisualStyle {
			get {
				return PVisualStyle;
			}
			set {
				PVisualStyle = value;
				DoRefresh();
			}
			
		}
		#endregion " Properties "
	}
	#endregion [Class - HeaderStyle.]
}
#endregion namespace
#endregion HeaderStyle
