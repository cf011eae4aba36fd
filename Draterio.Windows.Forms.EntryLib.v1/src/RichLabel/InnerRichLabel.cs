/*
 * Shows HTML-like markup as a scrollable, painted label with clickable links. Setting Text
 * rebuilds a BodyElement tree through HtmlParser; if that parse throws, the tree is rebuilt from
 * the text escaped, so every character shows literally. A change of text, font, size, style or
 * image list lays the tree out again and sets the scroll height. Painting and hit testing go to
 * the tree, while the mouse handlers track one hot link and raise LinkClick with its href and
 * text. RichElement rewrites loose markup as well-formed XML, and Utilities parses attribute
 * values.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	/// <summary>Raised when a link (an &lt;a href=…&gt; element) of a rich label is clicked.</summary>
	public class LinkClickEventArgs : EventArgs
	{
		private readonly string PHRef;
		private readonly string PText;

		public LinkClickEventArgs(string hRef, string text)
		{
			PHRef = hRef;
			PText = text;
		}

		/// <summary>The href attribute of the link.</summary>
		public string HRef { get { return PHRef; } }

		/// <summary>The text shown by the link.</summary>
		public string Text { get { return PText; } }
	}

	/// <summary>
	/// The scrolling surface of ELRichLabel: parses Text (HTML-like markup) into a BodyElement
	/// tree, lays it out to the client width, paints it, and tracks the mouse over links.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class InnerRichLabel : ScrollableControl
	{
		public delegate void LinkClickHandler(object sender, LinkClickEventArgs e);

		public event LinkClickHandler LinkClick;

		private BodyElement PBody;
		private string PText = string.Empty;
		private BackgroundStyle PBackgroundStyle = new BackgroundStyle();
		private ELRichLabelElementStyleCollection PStyles;
		private ImageList PSmallImageList;
		private ImageList PLargeImageList;
		/// <summary>
		/// The AElement under the mouse, or null. It points into PBody, so CreateBody clears it
		/// whenever the tree is replaced.
		/// </summary>
		private WindowlessControl MyHotControl;

		public InnerRichLabel()
		{
			PStyles = new ELRichLabelElementStyleCollection(this);
			PBackgroundStyle.Name = "Body";
			PBackgroundStyle.StyleChanged += new EventHandler(Style_Changed);
			// SupportsTransparentBackColor must be on before the next line sets a transparent
			// BackColor, which WinForms otherwise rejects. ResizeRedraw repaints on every resize,
			// so OnSizeChanged need not call Invalidate.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			// With AutoScroll on, the AutoScrollMinSize set by RecalculateLayout shows a vertical
			// scroll bar once the laid-out body is taller than the client area.
			AutoScroll = true;
			CreateBody();
		}

		internal ELRichLabelElementStyle BackgroundStyle { get { return PBackgroundStyle; } }

		public ELRichLabelElementStyleCollection Styles { get { return PStyles; } }

		public ImageList SmallImageList
		{
			get { return PSmallImageList; }
			set { PSmallImageList = value; RecalculateLayout(); Invalidate(); }
		}

		public ImageList LargeImageList
		{
			get { return PLargeImageList; }
			set { PLargeImageList = value; RecalculateLayout(); Invalidate(); }
		}

		/// <summary>The markup shown; markup that does not parse is shown as plain text.</summary>
		public override string Text
		{
			get { return PText; }
			set
			{
				PText = value ?? string.Empty;
				CreateBody();
				try
				{
					// Any exception from this parse is caught. The body is created again because
					// the failed parse may have left part of a tree, and the text is then parsed
					// escaped. An exception from that second parse is not caught, and PText has
					// already changed by then.
					new HtmlParser().LoadXml(PText, PBody);
				}
				catch (Exception)
				{
					CreateBody();
					new HtmlParser().LoadXml(EscapeText(PText), PBody);
				}
				RecalculateLayout();
				Invalidate();
			}
		}

		/// <summary>
		/// The ampersand is replaced first; if it came after the others, "&amp;lt;" would become
		/// "&amp;amp;lt;". Example: "a&amp;&lt;b&gt;" gives "a&amp;amp;&amp;lt;b&amp;gt;".
		/// </summary>
		private static string EscapeText(string text)
		{
			return new StringBuilder(text).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").ToString();
		}

		private void CreateBody()
		{
			if (PBody != null)
				PBody.Dispose();
			MyHotControl = null;
			PBody = new BodyElement();
			PBody.HostControl = this;
			PBody.Font = Font;
		}

		private void Style_Changed(object sender, EventArgs e)
		{
			RecalculateLayout();
			Invalidate();
		}

		/// <summary>Lays the elements out again for the current width and fonts.</summary>
		internal void RecalculateLayout()
		{
			// && binds tighter than ||. Layout is skipped when there is no body, or when the
			// handle does not exist yet and the width is zero; once the handle exists, it runs
			// even at width zero.
			if (PBody == null || !IsHandleCreated && Width == 0)
				return;
			PBody.Font = Font;
			using (Graphics g = CreateGraphics())
			{
				// The body takes the new size before CalculateLayout, so the layout uses the
				// current width.
				PBody.OnSizeChanged();
				PBody.CalculateLayout(g);
			}
			AutoScrollMinSize = new Size(0, PBody.Bounds.Height);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			RecalculateLayout();
			Invalidate();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			RecalculateLayout();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (PBody != null)
				PBody.OnPaint(e);
		}

		/// <summary>The link under pt (the element that answers the hit test), or null.</summary>
		private WindowlessControl LinkFromPoint(Point pt)
		{
			// Starts at the deepest element under the point and walks up Parent to the first
			// AElement, so bold text inside a link still returns the link. Returns null when no
			// ancestor is a link.
			WindowlessControl MyControl = PBody == null ? null : PBody.ControlFromPoint(pt);
			while (MyControl != null && !(MyControl is AElement))
				MyControl = MyControl.Parent;
			return MyControl;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			WindowlessControl MyControl = LinkFromPoint(e.Location);
			// Leave and enter are sent only when the hot link changes, the old link leaving before
			// the new one enters; moving within one link sends nothing.
			if (MyControl != MyHotControl)
			{
				if (MyHotControl != null)
					MyHotControl.OnMouseLeave();
				MyHotControl = MyControl;
				if (MyHotControl != null)
					MyHotControl.OnMouseEnter();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (MyHotControl != null)
			{
				MyHotControl.OnMouseLeave();
				MyHotControl = null;
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			AElement MyLink = LinkFromPoint(e.Location) as AElement;
			if (MyLink != null)
			{
				MyLink.OnMouseClick(MyLink);
				if (LinkClick != null)
					LinkClick(this, new LinkClickEventArgs(MyLink.HRef, GetText(MyLink)));
			}
		}

		/// <summary>
		/// Depth-first: the element's own text, then each child's text in order, with nothing
		/// inserted between them. Example: an empty link with children "Read" and " more" gives
		/// "Read more".
		/// </summary>
		private static string GetText(WindowlessControl element)
		{
			StringBuilder MyText = new StringBuilder(element.Text);
			foreach (WindowlessControl child in element.Container.Components)
				MyText.Append(GetText(child));
			return MyText.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && PBody != null)
				PBody.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>Line break (&lt;br/&gt;): ends the current line of its paragraph.</summary>
	internal class BrElement : BaseElement
	{
		public BrElement()
		{
			SizingMode = SizingMode.Fixed;
		}
	}

	/// <summary>&lt;font fontname=… fontsize=… bold italic underline&gt;: changes the font of its children.</summary>
	internal class FontElement : DecoratorElement
	{
		/// <summary>
		/// Starts from the font base.Initialize left, so only the attributes given change it.
		/// Unknown attributes are ignored. The size passes through GetNumberFromString with the
		/// invariant culture, so "10.5pt" gives 10.5 in any locale; a size with no leading number,
		/// such as "pt", makes float.Parse throw.
		/// </summary>
		public override void Initialize(XmlNode node)
		{
			base.Initialize(node);
			Font MyFont = base.Font;
			string MyName = MyFont.FontFamily.Name;
			float MySize = MyFont.Size;
			FontStyle MyStyle = MyFont.Style;
			foreach (XmlAttribute xA in node.Attributes)
			{
				switch (xA.Name.ToLower())
				{
					case Constants.ATT_FONT_NAME: MyName = xA.Value; break;
					case Constants.ATT_FONT_SIZE: MySize = float.Parse(Utilities.GetNumberFromString(xA.Value), CultureInfo.InvariantCulture); break;
					case Constants.ATT_FONT_BOLD: MyStyle = SetStyle(MyStyle, FontStyle.Bold, xA.Value); break;
					case Constants.ATT_FONT_ITALIC: MyStyle = SetStyle(MyStyle, FontStyle.Italic, xA.Value); break;
					case Constants.ATT_FONT_UNDERLINE: MyStyle = SetStyle(MyStyle, FontStyle.Underline, xA.Value); break;
				}
			}
			Font = new Font(MyName, MySize, MyStyle);
		}

		private static FontStyle SetStyle(FontStyle style, FontStyle flag, string value)
		{
			// A bare attribute, which ReadTag writes with an empty value, turns the flag on, as do
			// "true", "yes" (any case) and "1". Any other value clears it, so bold="no" removes
			// Bold inherited from an outer font.
			bool MyOn = value == "" || value.ToLower() == "true" || value == "1" || value.ToLower() == "yes";
			return MyOn ? style | flag : style & ~flag;
		}
	}

	/// <summary>
	/// Normalises rich-label markup into well-formed XML: tag and attribute names in lower case,
	/// unquoted attribute values quoted, empty elements (br, img) closed, unclosed tags closed
	/// and stray closing tags dropped.
	/// </summary>
	internal class RichElement
	{
		private static readonly string[] EmptyTags = { "br", "img" };
		private readonly StringBuilder PXml = new StringBuilder();

		public void Parse(string text)
		{
			PXml.Length = 0;
			Stack MyOpen = new Stack();
			int i = 0;
			while (i < text.Length)
			{
				int MyTagStart = text.IndexOf('<', i);
				if (MyTagStart < 0)
				{
					AppendText(text.Substring(i));
					break;
				}
				AppendText(text.Substring(i, MyTagStart - i));
				int MyTagEnd = text.IndexOf('>', MyTagStart);
				if (MyTagEnd < 0)
					throw new XmlException("Unterminated tag at " + MyTagStart);
				string MyTag = text.Substring(MyTagStart + 1, MyTagEnd - MyTagStart - 1).Trim();
				i = MyTagEnd + 1;
				// Comments, "<?…>" instructions and an empty "<>" are dropped whole; every tag
				// ends at its first '>'.
				if (MyTag.StartsWith("!--") || MyTag.StartsWith("?") || MyTag.Length == 0)
					continue;
				if (MyTag.StartsWith("/"))
				{
					string MyName = MyTag.Substring(1).Trim().ToLower();
					// A closing tag whose name is not open is dropped. Otherwise every tag above
					// it is closed too: "<b><i>x</b>" gives "<b><i>x</i></b>", and a later "</i>"
					// is dropped.
					if (!MyOpen.Contains(MyName))
						continue;
					while (MyOpen.Count > 0)
					{
						string MyTop = (string)MyOpen.Pop();
						PXml.Append("</").Append(MyTop).Append('>');
						if (MyTop == MyName)
							break;
					}
					continue;
				}
				bool MySelfClosed = MyTag.EndsWith("/");
				if (MySelfClosed)
					MyTag = MyTag.Substring(0, MyTag.Length - 1).Trim();
				string MyTagName = ReadTag(MyTag);
				if (MySelfClosed || Array.IndexOf(EmptyTags, MyTagName) >= 0)
					PXml.Append("/>");
				else
				{
					PXml.Append('>');
					MyOpen.Push(MyTagName);
				}
			}
			// Tags still open are closed in reverse order, so "<b><i>x" gives "<b><i>x</i></b>".
			while (MyOpen.Count > 0)
				PXml.Append("</").Append((string)MyOpen.Pop()).Append('>');
		}

		/// <summary>Writes "&lt;name attr="value" …" and returns the name.</summary>
		private string ReadTag(string tag)
		{
			// Names run to the first blank and are lower-cased. A value may be double- or
			// single-quoted (an unclosed quote runs to the end of the tag), unquoted up to the
			// next blank, or absent, which gives "". Example: FONT Size=12 bold writes <font
			// size="12" bold="" and returns "font".
			int p = 0;
			while (p < tag.Length && !char.IsWhiteSpace(tag[p])) p++;
			string MyName = tag.Substring(0, p).ToLower();
			PXml.Append('<').Append(MyName);
			while (p < tag.Length)
			{
				while (p < tag.Length && char.IsWhiteSpace(tag[p])) p++;
				int MyStart = p;
				while (p < tag.Length && tag[p] != '=' && !char.IsWhiteSpace(tag[p])) p++;
				string MyAttribute = tag.Substring(MyStart, p - MyStart).ToLower();
				// An empty name, such as from a stray '=', skips one character, so the loop always
				// advances.
				if (MyAttribute.Length == 0) { p++; continue; }
				while (p < tag.Length && char.IsWhiteSpace(tag[p])) p++;
				string MyValue = "";
				if (p < tag.Length && tag[p] == '=')
				{
					p++;
					while (p < tag.Length && char.IsWhiteSpace(tag[p])) p++;
					if (p < tag.Length && (tag[p] == '"' || tag[p] == '\''))
					{
						char MyQuote = tag[p++];
						int MyEnd = tag.IndexOf(MyQuote, p);
						if (MyEnd < 0) MyEnd = tag.Length;
						MyValue = tag.Substring(p, MyEnd - p);
						p = MyEnd + 1;
					}
					else
					{
						MyStart = p;
						while (p < tag.Length && !char.IsWhiteSpace(tag[p])) p++;
						MyValue = tag.Substring(MyStart, p - MyStart);
					}
				}
				// Values are decoded before they are escaped, so "&amp;" and a raw "&" both come
				// out as "&amp;", escaped exactly once.
				PXml.Append(' ').Append(MyAttribute).Append("=\"").Append(Escape(System.Net.WebUtility.HtmlDecode(MyValue))).Append('"');
			}
			return MyName;
		}

		private void AppendText(string text)
		{
			PXml.Append(Escape(System.Net.WebUtility.HtmlDecode(text)));
		}

		private static string Escape(string text)
		{
			return new StringBuilder(text).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").ToString();
		}

		public string GetXml()
		{
			return PXml.ToString();
		}
	}

	/// <summary>Value parsing shared by the rich-label elements.</summary>
	internal class Utilities
	{
		/// <summary>A colour from a name ("red"), "#RRGGBB", "#AARRGGBB" or "r,g,b".</summary>
		public static Color GetColorFromString(string value)
		{
			value = value.Trim();
			if (value.StartsWith("#"))
			{
				int MyArgb = int.Parse(value.Substring(1), NumberStyles.HexNumber);
				// Six hex digits get full alpha; eight are read as ARGB. "#FF0000" parses to
				// 0xFF0000 and becomes opaque red, while "#80FF0000" keeps alpha 0x80.
				return value.Length <= 7 ? Color.FromArgb(255, Color.FromArgb(MyArgb)) : Color.FromArgb(MyArgb);
			}
			if (value.IndexOf(',') > 0)
			{
				string[] MyParts = value.Split(',');
				int[] MyValues = new int[MyParts.Length];
				for (int i = 0; i < MyParts.Length; i++)
					MyValues[i] = int.Parse(MyParts[i].Trim());
				// Four numbers are alpha, red, green, blue; otherwise the first three are red,
				// green, blue. "128,255,0,0" is half-transparent red, and fewer than three numbers
				// throws.
				return MyValues.Length == 4 ? Color.FromArgb(MyValues[0], MyValues[1], MyValues[2], MyValues[3]) : Color.FromArgb(MyValues[0], MyValues[1], MyValues[2]);
			}
			return Color.FromName(value);
		}

		public static FontStyle GetFontStyle(Font font)
		{
			return font.Style;
		}

		/// <summary>The leading number of a value such as "120px" or "10.5pt".</summary>
		public static string GetNumberFromString(string value)
		{
			// Keeps digits, dots, and a minus sign only as the first character, stopping at the
			// first other character: "-10.5pt" gives "-10.5" and "px12" gives "".
			StringBuilder MyNumber = new StringBuilder();
			foreach (char c in value.Trim())
			{
				if (char.IsDigit(c) || c == '.' || (c == '-' && MyNumber.Length == 0))
					MyNumber.Append(c);
				else
					break;
			}
			return MyNumber.ToString();
		}
	}
}
