/*
 * Implements string validation for the entry box: a casing rule applied to keys, parsed values and
 * display text, plus a set of characters a typed key may not be. The CharacterCasing and
 * InvalidCharacters setters raise their change events only when the value really differs, and
 * ValidationStyle subscribes to both. CheckKey runs for each key press, recasing the key and
 * testing it against InvalidCharacters. Parse and ToString apply the same casing to whole strings,
 * with Proper casing done by ToProper. The default value is the empty string.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Text;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	[TypeConverter(typeof(StringValidationStyleConverter)),Serializable]
	public class StringValidationStyle : IValidator
	{
		private CharacterCasing PCharacterCasing;
		private string PInvalidCharacters = "";

		public StringValidationStyle()
		{
		}

		[DefaultValue(CharacterCasing.Normal)]
		[Category("Behavior")]
		[Description("Indicates the character casing in the TextBox.")]
		public CharacterCasing CharacterCasing
		{
			get
			{
				return PCharacterCasing;
			}
			set
			{
				if (PCharacterCasing != value)
				{
					PCharacterCasing = value;
					OnCharacterCasingChanged(System.EventArgs.Empty);
				}
			}
		}

		protected internal event EventHandler CharacterCasingChanged ;

		protected virtual void OnCharacterCasingChanged(System.EventArgs args)
		{
			// CompareExchange with null and null reads the delegate field atomically into a local,
			// so the null check and the call use the same snapshot.
			EventHandler handler = System.Threading.Interlocked.CompareExchange(ref CharacterCasingChanged, null, null);
			if (handler != null)
			{
				handler(this, args);
			}
		}

		[DefaultValue("")]
		[Category("Behavior")]
		[Description("Indicates the invalid characters which can't be entered by the user.")]
		public string InvalidCharacters
		{
			get
			{
				return this.PInvalidCharacters;
			}
			set
			{
				if (PInvalidCharacters != value)
				{
					this.PInvalidCharacters = value;
					OnInvalidCharactersChanged(System.EventArgs.Empty);
				}
			}
		}

		protected internal event EventHandler InvalidCharactersChanged;

		protected virtual void OnInvalidCharactersChanged(System.EventArgs args)
		{
			EventHandler handler = System.Threading.Interlocked.CompareExchange(ref InvalidCharactersChanged, null, null);
			if (handler != null)
			{
				handler(this, args);
			}
		}

		object IValidator.Parse(string value)
		{
			// A null input parses to the empty string instead of throwing.
			if (value == null)
				return "";
			switch (this.PCharacterCasing)
			{
				case CharacterCasing.Lower:
					return value.ToLower();
				case CharacterCasing.Upper:
					return value.ToUpper();
				case CharacterCasing.Proper:
					return ToProper(value);
				default:
					return value;
			}
		}

		bool IValidator.CheckKey(string text, ref char keyChar, ref int caretPos)
		{
			switch (this.CharacterCasing)
			{
				case CharacterCasing.Lower:
					keyChar = char.ToLower(keyChar);
					break;
				case CharacterCasing.Upper:
					keyChar = char.ToUpper(keyChar);
					break;
				case CharacterCasing.Proper:
					// Looks at the text before the caret with surrounding spaces trimmed: if it is
					// empty or ends in '.', the key starts a sentence, e.g. "Hi. " trims to "Hi."
					// so the key is upper-cased.
					string tmp = text.Substring(0, caretPos).Trim();
					if (tmp == "" || tmp.EndsWith("."))
					{
						keyChar = char.ToUpper(keyChar);
					}
					else
					{
						keyChar = char.ToLower(keyChar);
					}
					break;
			}
			// The test uses the key after recasing, so under Upper casing a typed 'a' is looked up
			// as 'A'.
			return this.PInvalidCharacters.IndexOf(keyChar) < 0;
		}

		string IValidator.ToString(object value)
		{
			switch (this.CharacterCasing)
			{
				case CharacterCasing.Normal:
					// String concatenation turns a null value into the empty string instead of
					// throwing.
					return "" + value;
				case CharacterCasing.Proper:
					return ToProper("" + value);
				case CharacterCasing.Lower:
					return ("" + value).ToLower();
				case CharacterCasing.Upper:
					return ("" + value).ToUpper();
				default:
					return "" + value;
			}
		}

		string IValidator.GetDefString(object value)
		{
			// Returns the text with no casing applied; ValidationStyle shows this form while the
			// box has focus.
			return "" + value;
		}

		private string ToProper(string value)
		{
			// Keeps each '.'-separated part's leading whitespace, upper-cases its first other
			// character and lower-cases the rest, e.g. "hELLO. wORLD" becomes "Hello." then "
			// World." and finally "Hello. World".
			System.Text.StringBuilder builder = new StringBuilder();
			foreach (string part in value.Split('.'))
			{
				int pos = 0;
				while (pos < part.Length && char.IsWhiteSpace(part[pos]))
				{
					builder.Append(part[pos]);
					pos++;
				}
				if (pos < part.Length)
				{
					builder.Append(char.ToUpper(part[pos]));
					if (pos + 1 < part.Length)
					{
						builder.Append(part.Substring(pos + 1, part.Length - pos - 1).ToLower());
					}
				}
				// A '.' is added after every part. The last one is removed below, since Split
				// gives one more part than there are dots.
				builder.Append('.');
			}
			string res = builder.ToString();
			if (res.Length > 0)
			{
				return res.Substring(0, res.Length - 1);
			}
			else
			{
				return res;
			}
		}

		object IValidator.Default
		{
			get
			{
				return "";
			}
		}
	}
}
