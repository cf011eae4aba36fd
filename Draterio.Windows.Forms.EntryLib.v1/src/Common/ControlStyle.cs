namespace Draterio.Windows.Forms.EntryLib.v1.Common {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;

	/// <summary>Represents style collections for use of custom editboxes.</summary>
	[Serializable()]
	[TypeConverterAttribute(typeof(ControlStyleConverter))]
	public class ControlStyle : IRefreshable, IDisposable {
		/// <summary>
		/// Receives the refresh requests that the three child styles pass up to it.
		/// </summary>
		internal IRefreshable Parent;
		private PaintStyle PBackgroundStyle = new PaintStyle();
		private BorderStyle PBorderStyle = new BorderStyle();
		private ForegroundImageStyle PForegroundImageStyle = new ForegroundImageStyle();


		/// <summary>
		/// Default constructor.
		/// </summary>
		public ControlStyle() {
			// Child styles pass their changes up through this object, so each one needs its parent
			// set before it is edited.
			PBackgroundStyle.Parent = this;
			PBorderStyle.Parent = this;
			PForegroundImageStyle.Parent = this;
		}

		/// <summary>This method refreshes all the styles.</summary>
		public void DoRefresh() {
			if (Parent != null)
				Parent.DoRefresh();
		}

		/// <summary>This method refreshes all the styles.</summary>
		/// <param name="RefreshRactangle">The Rectangle which we want to paint again.</param>
		public void DoRefresh(Rectangle RefreshRactangle) {
			if (Parent != null)
				Parent.DoRefresh(RefreshRactangle);
		}

		/// <summary>This method disposes the control styles</summary>
		public void Dispose() { 
			// Only the styles held now are disposed; one that was replaced earlier is not disposed
			// here.
			PBackgroundStyle.Dispose();
			PBorderStyle.Dispose();
			PForegroundImageStyle.Dispose();
		}


		/// <summary>Indicates the BackgroundStyle of the control.</summary>
		[Category("Appearance")]
		[Description("Indicates the BackgroundStyle of the control.")]
		public PaintStyle BackgroundStyle {
			get {
				return PBackgroundStyle;
			}

			set {
				// There is no null check, so assigning null fails on the Parent assignment that
				// follows.
				PBackgroundStyle = value;
				PBackgroundStyle.Parent = this;
				// Repaints the owner at once so the designer shows the new look.
				DoRefresh();
			}
		}

		/// <summary>Indicates the BorderStyle of the control.</summary>
		[Category("Appearance")]
		[Description("Indicates the BorderStyle of the control.")]
		public BorderStyle BorderStyle {
			get {
				return PBorderStyle;
			}

			set {
				PBorderStyle = value;
				PBorderStyle.Parent = this;
				DoRefresh();
			}
		}

		/// <summary>Indicates the ForegroundImageStyle of the control.</summary>
		[Category("Appearance")]
		[Description("Indicates the ForegroundImageStyle of the control.")]
		public ForegroundImageStyle ForegroundImageStyle {
			get {
				return PForegroundImageStyle;
			}

			set {
				PForegroundImageStyle = value;
				PForegroundImageStyle.Parent = this;
				DoRefresh();
			}
		}
	}
}
