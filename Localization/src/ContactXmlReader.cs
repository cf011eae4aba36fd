using System;
using System.Collections;
using System.Resources;
using System.Drawing;

namespace Localization
{
	// Summary:
	//     Enumerates the resources in ContactXML data.
	public class ContactXmlReader : IResourceReader
	{
		// store our tokens
		private Hashtable tokens;


		/// <summary>
		/// Reads the extension items of the ContactXML data as resource
		/// key/value pairs, adding a ".Font" entry for items that define a font.
		/// </summary>
		/// <param name="data">The ContactXML data to read the resources from.</param>
		public ContactXmlReader( ContactXML data )
		{
			// blank out tokens list
			tokens = new Hashtable();
            
			// do some pre-loading
			FontStyle.Bold.ToString();
			FontStyle.Italic.ToString();
			FontStyle.Regular.ToString();
			FontStyle.Strikeout.ToString();
			FontStyle.Underline.ToString();

			// process data contents
			if (data.ContactItems != null)
			{
				foreach (ContactXMLItem node in data.ContactItems)
				{
					if (node.Extensions != null)
					{
						foreach(ExtensionItem item in node.Extensions)
						{
							if (item.name != null && item.Text != null)
							{
								tokens[item.name] = item.Text;

								// The font entry key replaces the last segment of the item name,
								// so "Form.Label.Text" yields "Form.Label.Font". A name with no
								// '.' makes Substring throw.
								if (item.font != null && item.font.Length > 0)
								{
									string names = "";
									string keyname = item.name.Substring(0,item.name.LastIndexOf('.'));
									keyname += ".Font";

									int location;

									FontStyle fontStyleVar = FontStyle.Regular;

									// A comma at position 0 is not treated as a style separator,
									// so the whole string is used as the font name.
									if (item.font.IndexOf(',') > 0)
									{
										// stylized font
										string[] fontSections = item.font.Split(',');

										// 1st is the font name
										names = fontSections[0].Trim();	

										// combine the styles in parts [1..x]
										for( location = 1; location < fontSections.Length; location++ )
										{
											// Enum.Parse throws on an unknown style name, and that
											// aborts the whole constructor. "Arial, Bold, Italic"
											// combines into Bold | Italic.
											fontStyleVar |= (FontStyle) Enum.Parse( typeof(FontStyle),fontSections[location].Trim());
										}
									}
									else
									{
										// font does not have style
										names = item.font.Trim();
									}

									// fontsize is parsed with the invariant culture, so "8.25"
									// reads the same under cultures that use a comma as the
									// decimal separator.
									Font font = new Font(names,float.Parse(item.fontsize, System.Globalization.CultureInfo.InvariantCulture),fontStyleVar);

									tokens[keyname] = font;

								}
							}
						}
					}
				}
			}
		}

		#region Implementation of IResourceReader

		/// <summary>
		/// Closes any open resources.
		/// </summary>
		public void Close()
		{
		}

		#endregion // Implementation of IResourceReader

		#region Implementation of IDictionary

		/// <summary>
		/// Returns a standard IEnumerator for this dictionary, that
		/// enumerates the name/value pairs as DictionaryEntry objects.
		/// </summary>
		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		void System.IDisposable.Dispose()
		{
		}

		/// <summary>
		/// Returns an IDictionaryEnumerator that enumerates the
		/// name/value pairs in this resource as DictionaryEntry objects.
		/// </summary>
		public IDictionaryEnumerator GetEnumerator()
		{
			return tokens.GetEnumerator();
		}

		#endregion // Implementation of IDictionary

		/// <summary>
		/// This returns the live table rather than a copy, so callers that change it also change
		/// what the reader enumerates.
		/// </summary>
		public Hashtable GetPairs()
		{
			return tokens;
		}
	}

}
