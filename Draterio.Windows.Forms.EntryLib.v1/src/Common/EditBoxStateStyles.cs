namespace Draterio.Windows.Forms.EntryLib.v1.Common {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;

	/// <summary>Represents presentation styles for a state in an editbox.</summary>
	[Serializable()]
	[TypeConverterAttribute(typeof(EditBoxStateStylesConverter))]
	public class EditBoxStateStyles : IRefreshable, IDisposable {
		/// <summary>
		/// Receives refresh requests bubbled up from the three state styles; while null, refreshes
		/// stop here and go no further.
		/// </summary>
		internal IRefreshable Parent;
		private EditBoxStateStyle PHoverStyle = new EditBoxStateStyle();
		private EditBoxStateStyle PDisabledStyle = new EditBoxStateStyle();
		private EditBoxStateStyle PFocusStyle = new EditBoxStateStyle();


		/// <summary>
		/// Default constructor.
		/// </summary>
		public EditBoxStateStyles() {
			// Each child style forwards its refresh to this object, so the parent link must be set
			// before any style change can repaint the control.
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

		/// <summary>This method disposes the editbox state styles</summary>
		public void Dispose() { 
			// Disposes only the styles held now; a style replaced through a setter is not disposed
			// here.
			PHoverStyle.Dispose();
			PDisabledStyle.Dispose();
			PFocusStyle.Dispose();
		}


		/// <summary>Indicates the Style that will be applied when Hover.</summary>
		[Description("Indicates the Style that will be applied when Hover.")]
		public EditBoxStateStyle HoverStyle {
			get {
				return PHoverStyle;
			}

			set {
				// The setter does not check for null, so assigning null throws on the next line
				// when Parent is set.
				PHoverStyle = value;
				PHoverStyle.Parent = this;
				// Repaints the owner right away so the new hover look shows without waiting for
				// another change.
				DoRefresh();
			}
		}


		/// <summary>Indicates the Style that will be applied when Disabled.</summary>
		[Description("Indicates the Style that will be applied when Disabled.")]
		public EditBoxStateStyle DisabledStyle {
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
		public EditBoxStateStyle FocusStyle {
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
