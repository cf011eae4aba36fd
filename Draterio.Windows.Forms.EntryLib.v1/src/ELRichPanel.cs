/*
 * A container panel that is also an extender provider, adding footer-hint properties to any
 * control nested inside it at any depth. Each control's settings live in a FooterHint record kept
 * in a Hashtable keyed by the control. The record is created on first access, and creating it
 * subscribes the panel to the control's Enter and Leave events. Enter records the focused control
 * and invalidates the footer strip; the paint override then draws that control's hint image and
 * text using cloned copies of the footer styles. RadioGroupValue reads or checks directly
 * contained ELRadioButton controls through their CheckedValue.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using System.Reflection;

namespace Draterio.Windows.Forms.EntryLib.v1 {
    [Designer(typeof(ELRichPanelDesigner)), LicenseProviderAttribute(typeof(EntryLibLicenseProvider)), ToolboxItem(true), ToolboxBitmap(typeof(ELRichPanel), "ELRichPanel.ico")]
    [ProvideProperty("ShowFooterHint", typeof(Control)), ProvideProperty("FooterHintText", typeof(Control)), ProvideProperty("FooterHintImage", typeof(Control)), ProvideProperty("FooterHintImageIndex", typeof(Control)), ProvideProperty("FooterHintImageList", typeof(Control))] public class ELRichPanel : ELPanelControlBase, IExtenderProvider {
		/// <summary>
		/// A per-control settings holder. By default the hint is hidden, the text is empty, and the
		/// image index is -1, meaning no image-list image.
		/// </summary>
		private class FooterHint {
			private bool PShowFooterHint;
			private Image PFooterHintImage;
			private ImageList PFooterHintImageList;
			private string PFooterHintText = "";
			private int PFooterHintImageIndex = -1;

			public FooterHint() {}
			public bool ShowFooterHint {
				get { return PShowFooterHint; }
				set { PShowFooterHint = value; }
			}
			public string FooterHintText {
				get { return PFooterHintText; }
				set { PFooterHintText = value; }
			}
			public Image FooterHintImage {
				get { return PFooterHintImage; }
				set { PFooterHintImage = value; }
			}
			public int FooterHintImageIndex {
				get { return PFooterHintImageIndex; }
				set { PFooterHintImageIndex = value; }
			}
			public ImageList FooterHintImageList {
				get { return PFooterHintImageList; }
				set { PFooterHintImageList = value; }
			}
		}
		
		/// <summary>
		/// Holds the control that last raised Enter, and is set back to null on Leave. While it is
		/// null, no hint is painted.
		/// </summary>
		private Control MyFocusControl;
		/// <summary>
		/// Keys are the extended controls and values are their FooterHint records. Entries are
		/// added lazily and are not removed anywhere in this class.
		/// </summary>
		private Hashtable MyFooterHints = new Hashtable();

		public ELRichPanel() {
			// Verify license:
			if (Assembly.GetCallingAssembly() != typeof(ELRichPanel).Assembly) {
				EntryLibLicenseProvider.CheckLicense(typeof(ELRichPanel), this);
			}
			// The panel acts as a container but cannot take focus itself, so focus moves to its
			// child controls and their Enter events drive the hint.
			SetStyle(ControlStyles.ContainerControl, true);
			SetStyle(ControlStyles.Selectable, false);
		}

		#region IExtenderProvider Members
		/// <summary>
		/// Accepts only controls that ContainsControl finds somewhere beneath this panel. Accepting
		/// a control also creates its record and Enter/Leave subscriptions as a side effect.
		/// </summary>
		public bool CanExtend(object extendee) {
			if (extendee == null) {
				return false;
			}
			if (!(extendee is Control)) {
				return false;
			}
			if (!ContainsControl(this, (Control) extendee)) {
				return false;
			}
			EnsureFooterHintExists(extendee);
			return true;
		}

		[Category("FooterHint"), Description("Indicates whether FooterHint will be shown in container RichPanel for this control."), DefaultValue(false)] public bool GetShowFooterHint(Control MyControl) {
			return EnsureFooterHintExists(MyControl).ShowFooterHint;
		}
		/// <summary>
		/// The record is ensured before the flag is compared. Handlers are added or removed only
		/// when the flag actually changes. Removing with a newly created delegate works because
		/// delegates compare equal by target and method.
		/// </summary>
		public void SetShowFooterHint(Control MyControl, bool showFooterHint) {
			if (EnsureFooterHintExists(MyControl).ShowFooterHint != showFooterHint) {
				if (showFooterHint) {
					MyControl.Enter += new EventHandler(FooterHintControl_Enter);
					MyControl.Leave += new EventHandler(FooterHintControl_Leave);
				}
				else {
					MyControl.Enter -= new EventHandler(FooterHintControl_Enter);
					MyControl.Leave -= new EventHandler(FooterHintControl_Leave);
				}
			}
			EnsureFooterHintExists(MyControl).ShowFooterHint = showFooterHint;
		}

		[Category("FooterHint"), Description("Indicates FooterHintText which will be shown in the container RichPanel for this control."), DefaultValue("")] public string GetFooterHintText(Control MyControl) {
			return EnsureFooterHintExists(MyControl).FooterHintText;
		}
		public void SetFooterHintText(Control MyControl, string footerHintText) {
			EnsureFooterHintExists(MyControl).FooterHintText = footerHintText;
		}

		[Category("FooterHint"), Description("Indicates FooterHintImage which will be shown in the container RichPanel for this control."), DefaultValue(null)] public Image GetFooterHintImage(Control MyControl) {
			return EnsureFooterHintExists(MyControl).FooterHintImage;
		}
		public void SetFooterHintImage(Control MyControl, Image footerHintImage) {
			EnsureFooterHintExists(MyControl).FooterHintImage = footerHintImage;
		}

		[Category("FooterHint"), Description("Indicates FooterHintImageIndex which will be shown in the container RichPanel for this control."), DefaultValue(-1), Editor(typeof(Common.ImageIndexUITypeEditor), typeof(UITypeEditor)), TypeConverter(typeof(Common.ImageIndexConverter))] public int GetFooterHintImageIndex(Control MyControl) {
			return EnsureFooterHintExists(MyControl).FooterHintImageIndex;
		}
		public void SetFooterHintImageIndex(Control MyControl, int footerHintImageIndex) {
			EnsureFooterHintExists(MyControl).FooterHintImageIndex = footerHintImageIndex;
		}

		[Category("FooterHint"), Description("Indicates FooterHintImageList which will be shown in the container RichPanel for this control."), DefaultValue(null), RefreshProperties(RefreshProperties.Repaint)] public ImageList GetFooterHintImageList(Control MyControl) {
			return EnsureFooterHintExists(MyControl).FooterHintImageList;
		}
		public void SetFooterHintImageList(Control MyControl, ImageList footerHintImageList) {
			EnsureFooterHintExists(MyControl).FooterHintImageList = footerHintImageList;
		}

		/// <summary>
		/// Returns the control's record, creating it on first use. The key must be a Control,
		/// because the cast is done when the record is created.
		/// </summary>
		private FooterHint EnsureFooterHintExists(object key) {
			FooterHint hint = (FooterHint) MyFooterHints[key];
			if (hint == null) {
				hint = new FooterHint();
				MyFooterHints[key] = hint;
				((Control) key).Enter += new EventHandler(FooterHintControl_Enter);
				((Control) key).Leave += new EventHandler(FooterHintControl_Leave);
			}
			return hint;
		}
		#endregion

		/// <summary>
		/// The getter returns the CheckedValue of the first checked ELRadioButton among direct
		/// children only, or null if none is checked. The setter walks direct children in order.
		/// The first button whose CheckedValue equals the value is checked and the loop stops.
		/// Checked buttons before it are unchecked, including those with a null CheckedValue.
		/// Example: with A(1, checked), B(2) and C(3), setting 2 unchecks A, checks B and leaves C
		/// untouched.
		/// </summary>
		[Browsable(false), Category("Data"), Bindable(true), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Represents the value of the checked ELRadioButton control inside this container.")] public object RadioGroupValue {
			get {
				object MyObject = null;
				foreach (Control MyControl in Controls) {
					if (MyControl is ELRadioButton && ((ELRadioButton) MyControl).Checked) {
						MyObject = ((ELRadioButton) MyControl).CheckedValue;
						break;
					}
				}
				return MyObject;
			}
			set {
				foreach (Control MyControl in Controls) {
					if (MyControl is ELRadioButton) {
						// Do we have CheckedValue set?
						if (((ELRadioButton)MyControl).CheckedValue != null) {
							if (((ELRadioButton) MyControl).CheckedValue.Equals(value)) {
								((ELRadioButton) MyControl).Checked = true;
								break;
							} else if (((ELRadioButton) MyControl).Checked) {
								((ELRadioButton) MyControl).Checked = false;
							}
						} else if (((ELRadioButton) MyControl).Checked) {
							((ELRadioButton) MyControl).Checked = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// A depth-first recursive search through the Controls collections, using Equals. It
		/// returns false when the control is not found, including for the parent itself.
		/// </summary>
		private bool ContainsControl(Control MyParentControl, Control MyControl) {
			bool Contains = false;
			foreach (Control MyLocalControl in MyParentControl.Controls) {
				if (MyLocalControl.Equals(MyControl)) {
					Contains = true;
					break;
				}
				if (MyLocalControl.Controls.Count > 0) {
					if (ContainsControl(MyLocalControl, MyControl)) {
						Contains = true;
						break;
					}
				}
			}
			return Contains;
		}

		/// <summary>
		/// Returns false when no control has focus or its hint is off, and true after painting. A
		/// record always exists for MyFocusControl, because it is set only by Enter handlers, which
		/// are attached only after the record is created.
		/// </summary>
		protected override bool OnPaintFooterHint(Graphics MyGraphics, Rectangle MyRectangle) {
			if (MyFocusControl == null) {
				return false;
			}

			if (!((FooterHint) MyFooterHints[MyFocusControl]).ShowFooterHint) {
				return false;
			}

			// Clone Footer Hint Image Style and Footer Hint Text Style:
			Common.TextStyle MyFooterHintTextStyle = (Common.TextStyle) PFooterStyle.TextStyle.Clone();
			// Clones are used so the footer's own styles stay unchanged. They are disposed after
			// painting.
			ForegroundImageStyle MyFooterHintImageStyle = (ForegroundImageStyle) PFooterStyle.ForegroundImageStyle.Clone();

			// Change the images of the footer hint:
			if (((FooterHint) MyFooterHints[MyFocusControl]).FooterHintImage != null) {
				// A direct image takes priority, and only Image is replaced, so the list and index
				// cloned from the footer stay as they were. Next comes an image list with an index
				// above -1. Otherwise all image settings are cleared.
				MyFooterHintImageStyle.Image = ((FooterHint) MyFooterHints[MyFocusControl]).FooterHintImage;
			} else if (((FooterHint) MyFooterHints[MyFocusControl]).FooterHintImageList != null && ((FooterHint) MyFooterHints[MyFocusControl]).FooterHintImageIndex > -1) {
				MyFooterHintImageStyle.Image = null;
				MyFooterHintImageStyle.ImageList = ((FooterHint) MyFooterHints[MyFocusControl]).FooterHintImageList;
				MyFooterHintImageStyle.ImageIndex = ((FooterHint) MyFooterHints[MyFocusControl]).FooterHintImageIndex;
			} else {
				MyFooterHintImageStyle.Image = null;
				MyFooterHintImageStyle.ImageList = null;
				MyFooterHintImageStyle.ImageIndex = -1;
			}

			// Change the text of the footer hint:
			MyFooterHintTextStyle.Text = ((FooterHint) MyFooterHints[MyFocusControl]).FooterHintText;

			// Paint them:
			MyFooterHintImageStyle.Paint(MyGraphics, MyRectangle, base.RightToLeft);
			// The image and then the text are painted into the same rectangle, both using the
			// panel's RightToLeft setting.
			MyFooterHintTextStyle.Paint(MyGraphics, MyRectangle, base.RightToLeft);

			// Dispose them:
			MyFooterHintTextStyle.Dispose();
			MyFooterHintImageStyle.Dispose();
			return true;
		}

		/// <summary>
		/// Only the footer strip is invalidated. Example: with a Height of 200 and a footer height
		/// of 24, the rectangle is (0,176,Width,24).
		/// </summary>
		private void FooterHintControl_Enter(object sender, EventArgs e) {
			MyFocusControl = (Control)sender;
			// Invalidate the footer in order to paint the new FooterHint
			DoRefresh(new Rectangle(0, Height - PFooterStyle.Height, Width, PFooterStyle.Height));
		}
		/// <summary>
		/// Clearing the focused control makes the next footer paint skip the hint.
		/// </summary>
		private void FooterHintControl_Leave(object sender, EventArgs e) {
			MyFocusControl = null;
			// Invalidate the footer in order to paint the new FooterHint
			DoRefresh(new Rectangle(0, Height - PFooterStyle.Height, Width, PFooterStyle.Height));
		}

	}
}
