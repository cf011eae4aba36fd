/*
 * Gives the property grid a drop-down list for picking a gradient angle of 0, 90, 45 or 135,
 * drawing each row as a small gradient sample with a label. EditValue gets the editor service,
 * preselects the entry that matches the current value, shows the list and returns the chosen angle
 * parsed as an int. Picking a row closes the drop-down through the SelectedIndexChanged handler.
 * The ListBox and the service are fields kept between edits, so the list is filled and its
 * handlers are attached only on the first edit.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{

	internal class GradientAngleUITypeEditor : UITypeEditor
	{

		/// <summary>
		/// One list is reused for every edit made through this editor instance.
		/// </summary>
		private ListBox LstGradientTypes = new ListBox();
		/// <summary>
		/// EditValue sets this on each call, and SelectedIndexChanged uses it to close the
		/// drop-down.
		/// </summary>
		private IWindowsFormsEditorService MyEditorService;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		} // End Function GetEditStyle 

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			MyEditorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// Clearing the selection means that a value matching no item leaves the index at -1,
			// so the original value is returned instead of a selection left over from an earlier
			// edit.
			LstGradientTypes.SelectedIndex = -1;
			// An empty list marks the first use, so the handlers are attached once; attaching them
			// again would make each event run several times.
			if (LstGradientTypes.Items.Count == 0) {
				LstGradientTypes.SelectedIndexChanged += new EventHandler(LstGradientTypes_SelectedIndexChanged);
				LstGradientTypes.MeasureItem += new MeasureItemEventHandler(LstGradientTypes_MeasureItem);
				LstGradientTypes.DrawItem += new DrawItemEventHandler(LstGradientTypes_DrawItem);

				LstGradientTypes.BorderStyle = System.Windows.Forms.BorderStyle.None;
				// Variable owner drawing makes the list raise MeasureItem and DrawItem, which size
				// and paint each row.
				LstGradientTypes.DrawMode = DrawMode.OwnerDrawVariable;
				LstGradientTypes.Items.AddRange(new object[] {
					"0",
					"90",
					"45",
					"135"
				});
			}

			// Items are matched as text: an int value of 90 gives "90", which selects the second
			// item.
			foreach (object item in LstGradientTypes.Items) {
				if (item.ToString() == value.ToString()) {
					LstGradientTypes.SelectedItem = item;
					break;
				}
			}

			// Blocks until the drop-down closes, either because a row was picked or because the
			// user dismissed it.
			MyEditorService.DropDownControl(LstGradientTypes);
			if (LstGradientTypes.SelectedIndex > -1) {
				// The item text is turned back into a number: "135" becomes the int 135.
				return base.EditValue(context, provider, int.Parse(LstGradientTypes.Items[LstGradientTypes.SelectedIndex].ToString()));
			}

			return base.EditValue(context, provider, value);
		} // End Function EditValue

		private void LstGradientTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Visible is also required, so selection changes made while the list is not on screen
			// do not close the drop-down.
			if (LstGradientTypes.SelectedIndex > -1 && LstGradientTypes.Visible) {
				MyEditorService.CloseDropDown();
			}
		} // End Sub LstGradientTypes_SelectedIndexChanged

		private void LstGradientTypes_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			// Each row is the font height plus 4 pixels, for example 17 for a 13-pixel font.
			e.ItemHeight = LstGradientTypes.Font.Height + 4;
		} // End Sub LstGradientTypes_MeasureItem

		private void LstGradientTypes_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Skips indexes outside the item list, such as -1, before they can reach Items.
			if ((e.Index < 0) || (e.Index > (LstGradientTypes.Items.Count -1))) {
				return;
			}
			e.DrawBackground();

			// The brush spans a square as high as the row, and the row's own text gives the angle,
			// so the "45" row shows a diagonal sample.
			LinearGradientBrush BackBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, e.Bounds.Height, e.Bounds.Height), SystemColors.ActiveCaption, SystemColors.Window, float.Parse(LstGradientTypes.Items[e.Index].ToString()));
			Pen LinePen = default(Pen);
			// Selected rows use the window colour for the label so that it stands out on the
			// highlight background.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
				LinePen = new Pen(System.Drawing.SystemColors.Window, 1f);
			} else {
				LinePen = new Pen(System.Drawing.SystemColors.WindowText, 1f);
			}

			StringFormat TextFormat = default(StringFormat);
			TextFormat = new StringFormat();
			TextFormat.Alignment = StringAlignment.Near;
			TextFormat.LineAlignment = StringAlignment.Center;
			//Draw a box for the text/gradient image
			e.Graphics.DrawRectangle(System.Drawing.SystemPens.WindowText, e.Bounds.Left + 1, e.Bounds.Top + 1, e.Bounds.Height - 3, e.Bounds.Height - 3);

			//Fill the box with the gradient brush and draw the text
			e.Graphics.FillRectangle(BackBrush, e.Bounds.Left + 2, e.Bounds.Top + 2, e.Bounds.Height - 4, e.Bounds.Height - 4);

			// Maps each angle to the label shown to its right, in the space after the square
			// sample.
			switch (LstGradientTypes.Items[e.Index].ToString()) {
				case "0":
					e.Graphics.DrawString("Horizontal", LstGradientTypes.Font, LinePen.Brush, new Rectangle(e.Bounds.Left + e.Bounds.Height, e.Bounds.Top + 1, e.Bounds.Width - e.Bounds.Height, e.Bounds.Height), TextFormat);
					break;
				case "45":
					e.Graphics.DrawString("ForwardDiagonal", LstGradientTypes.Font, LinePen.Brush, new Rectangle(e.Bounds.Left + e.Bounds.Height, e.Bounds.Top + 1, e.Bounds.Width - e.Bounds.Height, e.Bounds.Height), TextFormat);
					break;
				case "90":
					e.Graphics.DrawString("Vertical", LstGradientTypes.Font, LinePen.Brush, new Rectangle(e.Bounds.Left + e.Bounds.Height, e.Bounds.Top + 1, e.Bounds.Width - e.Bounds.Height, e.Bounds.Height), TextFormat);
					break;
				case "135":
					e.Graphics.DrawString("BackwardDiagonal", LstGradientTypes.Font, LinePen.Brush, new Rectangle(e.Bounds.Left + e.Bounds.Height, e.Bounds.Top + 1, e.Bounds.Width - e.Bounds.Height, e.Bounds.Height), TextFormat);
					break;
			}

			// The brush, pen and format are created on each draw, so they are released here.
			BackBrush.Dispose();
			LinePen.Dispose();
			TextFormat.Dispose();
		} // End Sub LstGradientTypes_DrawItem
	} // End Class GradientAngleUITypeEditor
} // End Namespace
