namespace Draterio.Windows.Forms.EntryLib.v1.Common {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;

	/// <summary>Represents presentation styles for the states of a caption.</summary>
	[Serializable()]
	[TypeConverterAttribute(typeof(CaptionStateStylesConverter))]
	public class CaptionStateStyles : IRefreshable, IDisposable {
		/// <summary>
		/// Collects refreshes from the hover, disabled and focus styles; while null, nothing gets
		/// repainted.
		/// </summary>
		internal IRefreshable Parent;
		private StateStyle PHoverStyle = new StateStyle();
		private StateStyle PDisabledStyle = new StateStyle();
		private StateStyle PFocusStyle = new StateStyle();


		/// <summary>
		/// Default constructor.
		/// </summary>
		public CaptionStateStyles() {
			// Links each default style back here so its edits reach the owner control.
			PHoverStyle.Parent = this;
			PDisabledStyle.Parent = this;
			PFocusStyle.Parent = this;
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

		/// <summary>This method disposes the caption state styles</summary>
		public void Dispose() { 
			// Any style replaced earlier through a setter is not disposed here.
			PHoverStyle.Dispose();
			PDisabledStyle.Dispose();
			PFocusStyle.Dispose();
		}


		/// <summary>Indicates the Style that will be applied when Hover.</summary>
		[Description("Indicates the Style that will be applied when Hover.")]
		public StateStyle HoverStyle {
			get {
				return PHoverStyle;
			}

			set {
				// Assigning null throws on the next line.
				PHoverStyle = value;
				PHoverStyle.Parent = this;
				// Repaints the owner at once so the change can be seen.
				DoRefresh();
			}
		}


		/// <summary>Indicates the Style that will be applied when Disabled.</summary>
		[Description("Indicates the Style that will be applied when Disabled.")]
		public StateStyle DisabledStyle {
			get {
				return PDisabledStyle;
			}

			set {
				PDisabledStyle = value;
				PDisabledStyle.Parent = this;
				DoRefresh();
			}
		}


		/// <summary>Indicates the Style that will be applied when Focus.</summary>
		[Description("Indicates the Style that will be applied when Focus.")]
		public StateStyle FocusStyle {
			get {
				return PFocusStyle;
			}

			set {
				PFocusStyle = value;
				PFocusStyle.Parent = this;
				DoRefresh();
			}
		}
	}
}
