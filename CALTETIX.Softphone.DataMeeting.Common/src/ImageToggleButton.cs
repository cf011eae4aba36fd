using System;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	/// <summary>
	/// An ImageButton that a click turns on or off (Selected; SelectedChanged tells of it).
	/// </summary>
	public class ImageToggleButton : ImageButton
	{
		protected override void OnClick(EventArgs e)
		{
			this.Selected = !this.Selected;
			base.OnClick(e);
		}
	}
}
