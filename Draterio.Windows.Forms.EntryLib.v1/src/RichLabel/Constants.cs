/*
 * Holds the lowercase attribute names the rich label markup reads for alignment, colors, image
 * indexes, image resources, style, fonts, width, links and tooltip hints.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	using System;
	using System.Xml.Serialization;

	/// <summary>
	/// Constants
	/// </summary>
	internal class Constants
	{
		internal const string ATT_VERT_ALIGNMENT = "verticalalignment";
		internal const string ATT_HOR_ALIGNMENT = "horizontalalignment";
		internal const string ATT_FILE_NAME = "filename";
		internal const string ATT_BACK_COLOR = "backcolor";
		internal const string ATT_FORE_COLOR = "forecolor";
		internal const string ATT_SMALL_IMAGE = "smallimageindex";
		internal const string ATT_LARGE_IMAGE = "largeimageindex";
		internal const string ATT_RES_IMAGE = "resource";
		internal const string ATT_STYLE = "style";
		internal const string ATT_FONT_NAME = "fontname";
		internal const string ATT_FONT_SIZE = "fontsize";
		internal const string ATT_FONT_BOLD = "bold";
		internal const string ATT_FONT_ITALIC = "italic";
		internal const string ATT_FONT_UNDERLINE = "underline";
		internal const string ATT_WIDTH = "width";
		internal const string ATT_HREF = "href";
		internal const string ATT_HINT = "tooltiphint";
		/// <summary>
		/// Paragraph.CreateNewLine adds this value to the y position before a new line whenever
		/// line spacing is requested.
		/// </summary>
		internal const Int32 LINE_SPACE = 1;
	}
}
