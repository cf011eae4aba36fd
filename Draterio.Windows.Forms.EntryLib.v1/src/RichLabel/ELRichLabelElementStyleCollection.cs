/*
 * A typed collection of rich-label element styles owned by an InnerRichLabel. Styles added through
 * Add are subscribed, so their StyleChanged event makes the owner recompute layout and repaint.
 * Lookups by instance use reference equality, and lookup by name ignores case. UElement is a
 * decorator element that forces underline onto the font it inherits.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Draterio.Windows.Forms.EntryLib.v1.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel {
    [Serializable()] public class ELRichLabelElementStyleCollection : System.Collections.CollectionBase {
		private InnerRichLabel POwner;

		public ELRichLabelElementStyleCollection(InnerRichLabel owner) {
			POwner = owner;
		}

		/// <summary>
		/// Only this method subscribes to StyleChanged. Styles placed with Insert or an indexer set
		/// do not trigger relayout.
		/// </summary>
		public int Add(ELRichLabelElementStyle style) {
			style.StyleChanged += new EventHandler(style_StyleChanged);
			return List.Add(style);
		}

		public int IndexOf(ELRichLabelElementStyle style) {
			for (int i=0; i < List.Count;i++) {
				if ((object) this[i] == (object) style) return i;
			}
			return -1;
		}

		public void Insert(int index, ELRichLabelElementStyle style) {
			List.Insert(index, style);
		}

		/// <summary>
		/// Null is ignored. A style named "body" in any letter case is refused with
		/// ArgumentException.
		/// </summary>
		public void Remove(ELRichLabelElementStyle style) {
			if (style != null) {
				if (style.Name.ToLower() == "body") {
					throw new ArgumentException("Body style can not be removed", "style");
				}
				List.Remove(style);
			}
		}

		public ELRichLabelElementStyle Find(ELRichLabelElementStyle style) {
			foreach(ELRichLabelElementStyle MyStyle in this) {
				if ((object) MyStyle == (object) style) {
					return MyStyle;
				}
			}
			return null;
		}

		public bool Contains(ELRichLabelElementStyle style) {
			return Find(style) != null;
		}

		/// <summary>
		/// By Index.
		/// </summary>
		public ELRichLabelElementStyle this[int index] {
			get { return (ELRichLabelElementStyle) List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// By Name, non case sensitive.
		/// </summary>
		public ELRichLabelElementStyle this[string name] {
			// A null or empty name returns null. Otherwise the first style whose lowercased name
			// matches is returned, or null if none matches.
			get {
				ELRichLabelElementStyle MyStyle=null;
				if (name!=null && name.Length>0) {
					name=name.ToLower();
					foreach (ELRichLabelElementStyle LocalStyle in List) {
						if (LocalStyle.Name.ToLower().Equals(name)) {
							MyStyle = LocalStyle;
							break;
						}
					}
				}
				return MyStyle;
			}
			// Replaces the first style with a matching name in place. If no name matches, nothing
			// is changed.
			set {
				name=name.ToLower();
				foreach (ELRichLabelElementStyle StyleItem in List) {
					if (StyleItem.Name.ToLower().Equals(name)) {
						List[List.IndexOf(StyleItem)] = value;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Recomputes layout before invalidating, so the repaint uses the new layout. Nothing
		/// happens when there is no owner.
		/// </summary>
		private void style_StyleChanged(object sender, System.EventArgs e) {
			if (POwner != null) {
				POwner.RecalculateLayout();
				POwner.Invalidate();
			}
		}
	}

	
	#region UElement
	/// <summary>
	/// Represents underlined text
	/// </summary>
	internal class UElement : DecoratorElement {

		public UElement() {
		}

		/// <summary>
		/// If the inherited font is not underlined, a new font is built with underline plus any
		/// bold and italic, and stored back through the base setter, so later gets return it
		/// directly. Example: a bold 10pt font becomes bold underlined 10pt.
		/// </summary>
		public override Font Font {
			get {
				Font MyFont = base.Font;
				
				if (!MyFont.Underline) {
					FontStyle MyFontStyle = FontStyle.Underline;
					if (MyFont.Bold) {
						MyFontStyle = MyFontStyle | FontStyle.Bold;
					}
					if (MyFont.Italic) {
						MyFontStyle = MyFontStyle | FontStyle.Italic;
					}
					base.Font = new Font(MyFont, MyFontStyle);
				}
				return base.Font;
			}
			set { // Base style changed
				base.Font = value;
			}
		}
	}
	#endregion 
}
