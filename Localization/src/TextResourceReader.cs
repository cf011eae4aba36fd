using System;
using System.IO;
using System.Resources;
using System.Collections;

namespace Localization
{

	// Summary:
	//     Enumerates the resources in a text file.
	internal class TextResourceReader : IResourceReader
	{
		/// <summary>
		/// Loads a text file, and treats lines of the form "key = value"
		/// as resource key/value pairs.
		/// </summary>
		/// <param name="reader">The TextReader to read the data from.</param>
		internal TextResourceReader(TextReader reader)
		{
			// Keys are unique and the last line with a given key wins, because later assignments
			// overwrite earlier ones.
			tokens = new Hashtable();

			string input = reader.ReadLine();
			while (input != null) 
			{
                int eqPos = input.IndexOf('=');
                // A line with no '=' or one that starts with '=' has no key and is skipped, so
                // comments and blank lines need no special handling.
                if (eqPos > 0)
                {
                    string key = input.Substring(0, eqPos).Trim();
                    string val = input.Substring(eqPos+1);
                    // Only one leading space is dropped, so "a =  x" keeps " x"; a value of a
                    // single space is kept as is.
                    if (val.Length > 1 && val[0] == ' ')
                    {
                        val = val.Substring(1);
                    }
                    tokens[key] = val;
                }
				input = reader.ReadLine();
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
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Nothing is held open here, because the caller owns and closes the TextReader.
		/// </summary>
		void IDisposable.Dispose()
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

		internal Hashtable tokens;
	}

}
