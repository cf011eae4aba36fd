/*
 * Designer for ELRichPanel that fills in header, footer and container defaults when the control is
 * created, and adds snap lines at the header and footer edges so that child controls can align to
 * them.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using Draterio.Windows.Forms.EntryLib.v1;
using Draterio.Windows.Forms.EntryLib.v1.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	public class ELRichPanelDesigner : ELParentControlBaseDesigner
	{
		public ELRichPanelDesigner() : base()
		{
		}
		/// <summary>
		/// Puts the control's name in the header, makes the header 24 pixels high, left-aligns and
		/// vertically centres both captions, and gives the footer and container backgrounds a
		/// 45-degree gradient angle.
		/// </summary>
		public override void OnSetComponentDefaults()
		{
			ELRichPanel MyControl = (ELRichPanel)Control;

			MyControl.HeaderStyle.TextStyle.Text = MyControl.Name;
			MyControl.HeaderStyle.TextStyle.TextAlign = ContentAlignment.MiddleLeft;
			MyControl.HeaderStyle.Height = 24;

			MyControl.FooterStyle.TextStyle.Text = "Footer of " + MyControl.Name;
			MyControl.FooterStyle.BackgroundStyle.GradientAngle = 45F;
			MyControl.FooterStyle.TextStyle.TextAlign = ContentAlignment.MiddleLeft;

			MyControl.ContainerStyle.BackgroundStyle.GradientAngle = 45F;
		}
		/// <summary>
		/// Adds to the base snap lines, and only for visible parts. A 200-pixel-high panel with a
		/// 24-pixel footer gets a footer top line at 176 and a bottom line at 175, while the
		/// header's lines sit at its height; the Horizontal lines carry the Padding.Top and
		/// Padding.Bottom filters.
		/// </summary>
		public override IList SnapLines
		{
			get
			{
				ArrayList MyArrayList = (base.SnapLines as ArrayList);
				ELPanelControlBase MyControl = (ELPanelControlBase)Control;

				if (MyControl.HeaderStyle.Visible == true)
				{
					MyArrayList.Add(new SnapLine(SnapLineType.Top, MyControl.HeaderStyle.Height, SnapLinePriority.Always));
					MyArrayList.Add(new SnapLine(SnapLineType.Bottom, MyControl.HeaderStyle.Height, SnapLinePriority.Always));
					MyArrayList.Add(new SnapLine(SnapLineType.Horizontal, MyControl.HeaderStyle.Height, "Padding.Top", SnapLinePriority.Always));
				}

				if (MyControl.FooterStyle.Visible == true)
				{
					MyArrayList.Add(new SnapLine(SnapLineType.Top, MyControl.Height - MyControl.FooterStyle.Height, SnapLinePriority.Always));
					MyArrayList.Add(new SnapLine(SnapLineType.Bottom, MyControl.Height - MyControl.FooterStyle.Height - 1, SnapLinePriority.Always));
					MyArrayList.Add(new SnapLine(SnapLineType.Horizontal, MyControl.Height - MyControl.FooterStyle.Height, "Padding.Bottom", SnapLinePriority.Always));
				}
				
				return MyArrayList;
			}
		}
	}
}
