/*
 * Binds one of four validator styles (string, numeric, date/time, mask) to an inner text box and
 * keeps a parsed Value in step with its text. ValidationType chooses which style is
 * MyCurrentValidator; HookToTextBox switches it and resubscribes the box events, and
 * ValidateTextBox reparses the text or falls back by NullType. Every change event of the four
 * styles ends in PropertyChanged, which reparses, redisplays and raises ValidationPropertyChanged.
 * A focused box shows the raw edit string (GetDefString); leaving it shows the formatted ToString
 * text, or nothing for empty values. In Mask mode keys, focus and clipboard actions go to
 * MaskValidationStyle.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	[TypeConverter(typeof(ValidationStyleConverter)),Serializable]
	public class ValidationStyle
	{
		/// <summary>
		/// The box being validated; null until set through TextBox, and most text-box work below is
		/// guarded while it is null.
		/// </summary>
		private ELInnerTextBox PTextBox = null;
		private ValidationTypes PValidationType = ValidationTypes.String;
		private NullTypes PNullType = NullTypes.NoNulls;
		/// <summary>
		/// The last parsed value: null or DBNull.Value as NullType allows, otherwise what the
		/// current validator's Parse returned.
		/// </summary>
		private object PValue = null;
		private DateTimeValidationStyle PDateTimeValidationStyle = new DateTimeValidationStyle();
		private bool PAcceptsReturn = false;
		private bool PAcceptsTab = false;
		private bool PMultiline = false;
		/// <summary>
		/// '\0' means no password masking in a Windows Forms TextBox.
		/// </summary>
		private char PPasswordChar = '\0';
		private bool PReadOnly = false;
		private bool PHideSelection = true;
		/// <summary>
		/// 32767 matches the MaxLength default of a Windows Forms TextBox.
		/// </summary>
		private int PMaxLength = 32767;
		private bool PWordWrap = true;
		private StringValidationStyle PStringValidationStyle = new StringValidationStyle();
		private NumericValidationStyle PNumericValidationStyle = new NumericValidationStyle();
		private MaskValidationStyle PMaskValidationStyle = new MaskValidationStyle();
		/// <summary>
		/// Points at the style picked by ValidationType; starts as the string style to match the
		/// String default.
		/// </summary>
		internal IValidator MyCurrentValidator;
		/// <summary>
		/// One shared delegate for every style subscription, so each style setter detaches and
		/// attaches the same handler.
		/// </summary>
		private EventHandler MyPropertyChangedHandler;
		/// <summary>
		/// Raised at the end of PropertyChanged, after the text has been reparsed and redisplayed.
		/// </summary>
		internal EventHandler ValidationPropertyChanged;

		public ValidationStyle()
		{
			// Subscribing to every change event of all four styles makes any setting change
			// reparse and redisplay the text, whichever style is active.
			this.MyPropertyChangedHandler = new EventHandler(this.PropertyChanged);
			this.PStringValidationStyle.CharacterCasingChanged += MyPropertyChangedHandler;
			this.PStringValidationStyle.InvalidCharactersChanged += MyPropertyChangedHandler;
			this.PDateTimeValidationStyle.DateSeparatorChanged += MyPropertyChangedHandler;
			this.PDateTimeValidationStyle.FormatTypeChanged += MyPropertyChangedHandler;
			this.PDateTimeValidationStyle.MaximumChanged += MyPropertyChangedHandler;
			this.PDateTimeValidationStyle.MinimumChanged += MyPropertyChangedHandler;
			this.PDateTimeValidationStyle.TimeSeparatorChanged += MyPropertyChangedHandler;
			this.PDateTimeValidationStyle.EntryTypeChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.AllowParenthesessChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.CurrencySymbolChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.DecimalDigitsChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.DecimalSeparatorChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.EditTypeChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.FormatTypeChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.MaximumChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.MinimumChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.NumericTypeChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.SymbolAlignmentChanged += MyPropertyChangedHandler;
			this.PNumericValidationStyle.ThousandSeparatorChanged += MyPropertyChangedHandler;
			this.PMaskValidationStyle.AllowPromptChanged += MyPropertyChangedHandler;
			this.PMaskValidationStyle.MaskChanged += MyPropertyChangedHandler;
			this.PMaskValidationStyle.PromptCharChanged += MyPropertyChangedHandler;
			this.MyCurrentValidator = this.PStringValidationStyle;
		}

		[Browsable(false)]
		internal ELInnerTextBox TextBox
		{
			get
			{
				return this.PTextBox;
			}
			set
			{
				// Hooking and validation run only when a different, non-null box is assigned.
				if (this.PTextBox != value)
				{
					this.PTextBox = value;
					if (this.PTextBox != null)
					{
						// Hooking first sets MyCurrentValidator, so the validation that follows
						// parses with the right style.
						this.HookToTextBox();
						this.ValidateTextBox();
					}
				}
			}
		}

		[DefaultValue(ValidationTypes.String)]
		[Category("Behavior")]
		[Description("Indicates the type of validation.")]
		public ValidationTypes ValidationType
		{
			get
			{
				return PValidationType;
			}
			set
			{
				// Without a box only the type is stored; MyCurrentValidator is not switched until
				// HookToTextBox runs when a box is attached.
				if (PValidationType != value)
				{
					PValidationType = value;
					if (TextBox != null)
					{
						HookToTextBox();
						ValidateTextBox();
					}
				}
			}
		}

		[Category("Behavior")]
		[Description("Indicates the StringValidationStyle.")]
		public StringValidationStyle StringValidationStyle
		{
			get
			{
				return this.PStringValidationStyle;
			}
			set
			{
				// Detaching first stops the replaced style's events from reparsing this box.
				if (this.PStringValidationStyle != null)
				{
					this.PStringValidationStyle.CharacterCasingChanged -= MyPropertyChangedHandler;
					this.PStringValidationStyle.InvalidCharactersChanged -= MyPropertyChangedHandler;
				}
				this.PStringValidationStyle = value;
				// The current validator follows the new object only when String is the active
				// type; the new style must be non-null because its events are subscribed next.
				if (this.PValidationType == ValidationTypes.String) this.MyCurrentValidator = value;
				this.PStringValidationStyle.CharacterCasingChanged += MyPropertyChangedHandler;
				this.PStringValidationStyle.InvalidCharactersChanged += MyPropertyChangedHandler;
			}
		}

		[Description("Indicates the DateTimeValidationStyle.")]
		[Category("Behavior")]
		public DateTimeValidationStyle DateTimeValidationStyle
		{
			get
			{
				return this.PDateTimeValidationStyle;
			}
			set
			{
				if (this.PDateTimeValidationStyle != null)
				{
					this.PDateTimeValidationStyle.DateSeparatorChanged -= MyPropertyChangedHandler;
					this.PDateTimeValidationStyle.FormatTypeChanged -= MyPropertyChangedHandler;
					this.PDateTimeValidationStyle.MaximumChanged -= MyPropertyChangedHandler;
					this.PDateTimeValidationStyle.MinimumChanged -= MyPropertyChangedHandler;
					this.PDateTimeValidationStyle.TimeSeparatorChanged -= MyPropertyChangedHandler;
					this.PDateTimeValidationStyle.EntryTypeChanged -= MyPropertyChangedHandler;
				}
				this.PDateTimeValidationStyle = value;
				// As with the string style, the validator switches only if DateTime is active.
				if (this.PValidationType == ValidationTypes.DateTime) this.MyCurrentValidator = value;
				this.PDateTimeValidationStyle.DateSeparatorChanged += MyPropertyChangedHandler;
				this.PDateTimeValidationStyle.FormatTypeChanged += MyPropertyChangedHandler;
				this.PDateTimeValidationStyle.MaximumChanged += MyPropertyChangedHandler;
				this.PDateTimeValidationStyle.MinimumChanged += MyPropertyChangedHandler;
				this.PDateTimeValidationStyle.TimeSeparatorChanged += MyPropertyChangedHandler;
				this.PDateTimeValidationStyle.EntryTypeChanged += MyPropertyChangedHandler;
			}
		}

		[Category("Behavior")]
		[Description("Indicates the NumericValidationStyle.")]
		public NumericValidationStyle NumericValidationStyle
		{
			get
			{
				return this.PNumericValidationStyle;
			}
			set
			{
				if (this.PNumericValidationStyle != null)
				{
					this.PNumericValidationStyle.AllowParenthesessChanged -= MyPropertyChangedHandler;
					this.PNumericValidationStyle.CurrencySymbolChanged -= MyPropertyChangedHandler;
					this.PNumericValidationStyle.DecimalDigitsChanged -= MyPropertyChangedHandler;
					this.PNumericValidationStyle.DecimalSeparatorChanged -= MyPropertyChangedHandler;
					this.PNumericValidationStyle.EditTypeChanged -= MyPropertyChangedHandler;
					this.PNumericValidationStyle.FormatTypeChanged -= MyPropertyChangedHandler;
					this.PNumericValidationStyle.MaximumChanged -= MyPropertyChangedHandler;
					this.PNumericValidationStyle.MinimumChanged -= MyPropertyChangedHandler;
					this.PNumericValidationStyle.NumericTypeChanged -= MyPropertyChangedHandler;
					this.PNumericValidationStyle.SymbolAlignmentChanged -= MyPropertyChangedHandler;
					this.PNumericValidationStyle.ThousandSeparatorChanged -= MyPropertyChangedHandler;
				}
				this.PNumericValidationStyle = value;
				// As above, the validator switches only if Numeric is active.
				if (this.PValidationType == ValidationTypes.Numeric) this.MyCurrentValidator = value;
				this.PNumericValidationStyle.AllowParenthesessChanged += MyPropertyChangedHandler;
				this.PNumericValidationStyle.CurrencySymbolChanged += MyPropertyChangedHandler;
				this.PNumericValidationStyle.DecimalDigitsChanged += MyPropertyChangedHandler;
				this.PNumericValidationStyle.DecimalSeparatorChanged += MyPropertyChangedHandler;
				this.PNumericValidationStyle.EditTypeChanged += MyPropertyChangedHandler;
				this.PNumericValidationStyle.FormatTypeChanged += MyPropertyChangedHandler;
				this.PNumericValidationStyle.MaximumChanged += MyPropertyChangedHandler;
				this.PNumericValidationStyle.MinimumChanged += MyPropertyChangedHandler;
				this.PNumericValidationStyle.NumericTypeChanged += MyPropertyChangedHandler;
				this.PNumericValidationStyle.SymbolAlignmentChanged += MyPropertyChangedHandler;
				this.PNumericValidationStyle.ThousandSeparatorChanged += MyPropertyChangedHandler;
			}
		}

		[Category("Behavior")]
		[Description("Indicates the MaskValidationStyle.")]
		public MaskValidationStyle MaskValidationStyle
		{
			get
			{
				return this.PMaskValidationStyle;
			}
			set
			{
				if (this.PMaskValidationStyle != null)
				{
					this.PMaskValidationStyle.AllowPromptChanged -= MyPropertyChangedHandler;
					this.PMaskValidationStyle.MaskChanged -= MyPropertyChangedHandler;
					this.PMaskValidationStyle.PromptCharChanged -= MyPropertyChangedHandler;
				}
				this.PMaskValidationStyle = value;
				if (this.PValidationType == ValidationTypes.Mask) this.MyCurrentValidator = value;
				this.PMaskValidationStyle.AllowPromptChanged += MyPropertyChangedHandler;
				this.PMaskValidationStyle.MaskChanged += MyPropertyChangedHandler;
				this.PMaskValidationStyle.PromptCharChanged += MyPropertyChangedHandler;
				// Unlike the other styles, the mask style is also handed the attached box, as
				// HookToTextBox does when switching to Mask.
				if (this.TextBox != null)
				{
					this.PMaskValidationStyle.MyTextBox = this.TextBox;
				}
			}
		}

		[DefaultValue(NullTypes.NoNulls)]
		[Category("Behavior")]
		[Description("Indicates whether Null values should be allowed and how.")]
		public NullTypes NullType
		{
			get
			{
				return PNullType;
			}
			set
			{
				// Stored with no equality check; revalidation applies the new rule to the current
				// text at once.
				PNullType = value;
				if (TextBox != null)
				{
					ValidateTextBox();
				}
			}
		}

		[DefaultValue(null)]
		[Category("Behavior")]
		[Browsable(false)]
		[Description("Gets/Sets the value.")]
		internal object Value
		{
			get
			{
				return this.PValue;
			}
			set
			{
				// A null that NullType does not allow is not stored: PValue keeps its old value
				// and the box shows the validator's default instead.
				if (value == null && PNullType != NullTypes.AllowNull)
				{
					if (TextBox != null)
					{
						TextBox.Text = MyCurrentValidator.ToString(MyCurrentValidator.Default);
					}
					return;
				}
				// DBNull.Value is treated the same way unless NullType is AllowDBNull; a null
				// under AllowNull passes both checks and goes through the conversion below.
				if (value == DBNull.Value && PNullType != NullTypes.AllowDBNull)
				{
					if (TextBox != null)
					{
						TextBox.Text = MyCurrentValidator.ToString(MyCurrentValidator.Default);
					}
					return;
				}
				object TempValue = value;
				try
				{
					// A mask value is pasted into the mask from position 0, and TempValue stays
					// the raw string.
					if (PValidationType == ValidationTypes.Mask && value is string)
					{
						PMaskValidationStyle.PasteText(0, (string)value);
					}
					else
					{
						string temp = "";
						// Focused boxes get the edit string, unfocused ones the formatted text;
						// either way PValue becomes Parse of that text, e.g. with Upper casing
						// "abc" gives "ABC" in both cases. Writing TextBox.Text raises
						// TextChanged, which updates PValue first; the assignment at the end then
						// overwrites it with TempValue.
						if (TextBox != null && TextBox.Focused)
						{
							temp = MyCurrentValidator.GetDefString(TempValue);
						}
						else
						{
							temp = MyCurrentValidator.ToString(TempValue);
						}
						if (TextBox != null)
						{
							TextBox.Text = temp;
						}
						TempValue = MyCurrentValidator.Parse(temp);
					}
				}
				catch
				{
					// Any failure while formatting or parsing stores the validator's default and
					// shows it.
					TempValue = MyCurrentValidator.Default;
					if (TextBox != null)
					{
						TextBox.Text = MyCurrentValidator.ToString(MyCurrentValidator.Default);
					}
				}
				this.PValue = TempValue;
			}
		}



		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Indicates whether return characters are accepted as input for multi-line edit controls.")]
		public bool AcceptsReturn
		{
			get
			{
				return this.PAcceptsReturn;
			}
			set
			{
				this.PAcceptsReturn = value;
				if (this.TextBox != null)
				{
					this.TextBox.AcceptsReturn = this.PAcceptsReturn;
				}
			}
		}

		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Indicates whether tab characters are accepted as input for multi-line edit controls.")]
		public bool AcceptsTab
		{
			get
			{
				return this.PAcceptsTab;
			}
			set
			{
				this.PAcceptsTab = value;
				if (this.TextBox != null)
				{
					this.TextBox.AcceptsTab = this.PAcceptsTab;
				}
			}
		}

		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Indicates whether the selection should be hidden when the edit control looses focus.")]
		public bool HideSelection
		{
			get
			{
				return this.PHideSelection;
			}
			set
			{
				this.PHideSelection = value;
				if (this.TextBox != null)
				{
					this.TextBox.HideSelection = this.PHideSelection;
				}
			}
		}

		[DefaultValue(32767)]
		[Category("Behavior")]
		[Description("Indicates the maximum number of characters which can be entered to the edit control.")]
		public int MaxLength
		{
			get
			{
				return this.PMaxLength;
			}
			set
			{
				this.PMaxLength = value;
				if (this.TextBox != null)
				{
					this.TextBox.MaxLength = this.PMaxLength;
				}
			}
		}

		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Indicates whether the text of the control can span more than one line.")]
		public bool Multiline
		{
			get
			{
				return this.PMultiline;
			}
			set
			{
				this.PMultiline = value;
				if (this.TextBox != null)
				{
					this.TextBox.Multiline = this.PMultiline;
				}
			}
		}

		[DefaultValue("")]
		[Category("Behavior")]
		[Description("Indicates the character to display for password input for single-line edit controls.")]
		public char PasswordChar
		{
			get
			{
				return this.PPasswordChar;
			}
			set
			{
				this.PPasswordChar = value;
				if (this.TextBox != null)
				{
					this.TextBox.PasswordChar = this.PPasswordChar;
				}
			}
		}

		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Indicates whether the text in the edit control can be changed or not.")]
		public bool ReadOnly
		{
			get
			{
				return this.PReadOnly;
			}
			set
			{
				this.PReadOnly = value;
				if (this.TextBox != null)
				{
					this.TextBox.ReadOnly = this.PReadOnly;
				}
			}
		}

		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Indicates whether lines are automatically word-wrapped for multi-line edit controls.")]
		public bool WordWrap
		{
			get
			{
				return this.PWordWrap;
			}
			set
			{
				this.PWordWrap = value;
				if (this.TextBox != null)
				{
					this.TextBox.WordWrap = this.PWordWrap;
				}
			}
		}

		internal virtual void HookKeyEvents(ELInnerTextBox MyTextBox)
		{
			// New delegates are made on each call; UnhookKeyEvents still removes them because
			// delegates to the same method and target compare equal.
			MyTextBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
			MyTextBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
			MyTextBox.TextChanged += new EventHandler(TextBox_TextChanged);
			MyTextBox.Enter += new EventHandler(TextBox_Enter);
			MyTextBox.Leave += new EventHandler(TextBox_Leave);
			MyTextBox.ValidateText += new ValidateTextEventHandler(TextBox_ValidateText);
		}

		internal virtual void UnhookKeyEvents(ELInnerTextBox MyTextBox)
		{
			MyTextBox.KeyPress -= new KeyPressEventHandler(TextBox_KeyPress);
			MyTextBox.KeyDown -= new KeyEventHandler(TextBox_KeyDown);
			MyTextBox.TextChanged -= new EventHandler(TextBox_TextChanged);
			MyTextBox.Enter -= new EventHandler(TextBox_Enter);
			MyTextBox.Leave -= new EventHandler(TextBox_Leave);
			MyTextBox.ValidateText -= new ValidateTextEventHandler(TextBox_ValidateText);
		}

		internal virtual void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Read-only boxes skip key handling; outside Mask mode KeyDown does nothing else.
			if (this.PReadOnly)
				return;

			if (this.PValidationType == ValidationTypes.Mask)
			{
				this.PMaskValidationStyle.KeyDown(sender, e);
			}
		}

		internal virtual void TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (this.PReadOnly)
				return;

			if (PValidationType == ValidationTypes.Mask)
			{
				this.PMaskValidationStyle.KeyPress(sender, e);
			}
			else
			{
				// Builds the text as it would be after the key: the selection is removed and the
				// key inserted at the caret. Backspace (char 8) leaves the text as it is.
				ELInnerTextBox CurrentTextBox = sender as ELInnerTextBox;
				string FullText = CurrentTextBox.Text;
				if (e.KeyChar != (char)8)
				{
					if (CurrentTextBox.SelectionLength > 0)
					{
						FullText = FullText.Remove(CurrentTextBox.SelectionStart, CurrentTextBox.SelectionLength);
					}
					FullText = FullText.Insert(CurrentTextBox.SelectionStart, "" + e.KeyChar);
				}

				char MyCurrentChar = e.KeyChar;
				int CharPos = CurrentTextBox.SelectionStart;
				// The key is suppressed when the validator rejects it or changes it, and backspace
				// is never checked. A changed key is not lost; the block below writes it in by
				// hand, e.g. 'a' under Upper casing is suppressed and 'A' inserted.
				e.Handled = ((e.KeyChar != (char)8) && (!MyCurrentValidator.CheckKey(FullText, ref MyCurrentChar, ref CharPos))) || (MyCurrentChar != e.KeyChar);

				if (MyCurrentChar != e.KeyChar)
				{
					// If CheckKey left caretPos alone, the caret ends right after the new
					// character; otherwise it ends at the position CheckKey returned, e.g. 3
					// unchanged gives 4, while a returned 5 gives 5.
					if (CurrentTextBox.SelectionStart == CharPos)
					{
						CharPos = CurrentTextBox.SelectionStart;
					}
					else
					{
						CharPos--;
					}
					if (CurrentTextBox.SelectionLength > 0)
					{
						// Clearing the selection leaves the caret at its start, where the character
						// goes. Neither write runs KeyPress again for the substituted character.
						CurrentTextBox.SelectedText = "";
					}
					CurrentTextBox.Text = CurrentTextBox.Text.Insert(CurrentTextBox.SelectionStart, "" + MyCurrentChar);
					CurrentTextBox.SelectionStart = CharPos + 1;
				}
			}
		}

		internal virtual void TextBox_Enter(object sender, System.EventArgs e)
		{
			if (this.PValidationType == ValidationTypes.Mask)
			{
				// Other types replace the text on focus with the edit string of the current value,
				// or of the default if that throws.
				this.PMaskValidationStyle.Enter(sender, System.EventArgs.Empty);
			}
			else
			{
				try
				{
					(sender as ELInnerTextBox).Text = this.MyCurrentValidator.GetDefString(this.PValue);
				}
				catch
				{
					(sender as ELInnerTextBox).Text = this.MyCurrentValidator.GetDefString(this.MyCurrentValidator.Default);
				}
			}
		}
		internal virtual void TextBox_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				ELInnerTextBox MyTextBox = sender as ELInnerTextBox;
				// Blank or whitespace-only text maps to NullType's empty value; otherwise the text
				// is parsed. Any failure, including a null sender, is swallowed, so PValue keeps
				// its last good value while the text cannot be parsed.
				if (MyTextBox.Text.Trim() == "")
				{
					switch (PNullType)
					{
						case NullTypes.AllowNull:
							this.PValue = null;
							break;
						case NullTypes.NoNulls:
							this.PValue = this.MyCurrentValidator.Default;
							break;
						case NullTypes.AllowDBNull:
							this.PValue = DBNull.Value;
							break;
					}
				}
				else
				{
					this.PValue = this.MyCurrentValidator.Parse(this.TextBox.Text);
				}
			}
			catch
			{
			}
		}

		protected virtual internal void TextBox_Leave(object sender, System.EventArgs e)
		{
			if (this.PValidationType == ValidationTypes.Mask)
			{
				this.PMaskValidationStyle.Leave(sender, System.EventArgs.Empty);
			}
			else
			{
				// Null, DBNull and, under NoNulls, the validator's Default leave the box empty;
				// other values are shown formatted. The Default test uses object ==, a reference
				// comparison, so it matches only the very object Default returned.
				if (PValue == null || PValue == DBNull.Value || (PNullType == NullTypes.NoNulls && PValue == MyCurrentValidator.Default))
				{
					this.TextBox.Text = "";
				}
				else
				{
					this.TextBox.Text = this.MyCurrentValidator.ToString(this.PValue);
				}
			}
		}

		private void PropertyChanged(object sender, System.EventArgs e)
		{
			// Reparsing comes first so PValue reflects the new settings before it is formatted;
			// the write to TextBox.Text then raises TextChanged again.
			TextBox_TextChanged(TextBox, e);
			try
			{
				if (TextBox != null) TextBox.Text = MyCurrentValidator.ToString(PValue);
			}
			catch
			{
				if (TextBox != null) TextBox.Text = MyCurrentValidator.ToString(MyCurrentValidator.Default);
			}
			if (ValidationPropertyChanged != null)
			{
				ValidationPropertyChanged(this, System.EventArgs.Empty);
			}
		}

		private void TextBox_ValidateText(object sender, ValidateTextEventArgs ValidationResult)
		{
			// In Mask mode cut, copy and paste are done by the mask style and ValidationResult is
			// set false; otherwise the proposed string is test-parsed, only an exception sets it
			// false, and success leaves it as the event args set it.
			if (PValidationType == ValidationTypes.Mask)
			{
				switch (ValidationResult.Action)
				{
					case TextBoxDataActions.Cut:
						PMaskValidationStyle.CutText();
						break;
					case TextBoxDataActions.Copy:
						PMaskValidationStyle.CopyText();
						break;
					case TextBoxDataActions.Paste:
						this.PMaskValidationStyle.PasteText(TextBox.SelectionStart);
						break;
				}
				ValidationResult.ValidationResult = false;
			}
			else
			{
				try
				{
					MyCurrentValidator.Parse(ValidationResult.String);
				}
				catch
				{
					ValidationResult.ValidationResult = false;
				}
			}
		}

		/// <summary>
		/// This procedure updates the properties of the current TextBox
		/// </summary>
		internal void UpdateTextBox()
		{
			// TextBox must be set before this is called; unlike the property setters, nothing here
			// checks for null.
			TextBox.AcceptsReturn = PAcceptsReturn;
			TextBox.AcceptsTab = PAcceptsTab;
			TextBox.HideSelection = PHideSelection;
			TextBox.MaxLength = PMaxLength;
			TextBox.Multiline = PMultiline;
			TextBox.PasswordChar = PPasswordChar;
			TextBox.ReadOnly = PReadOnly;
			TextBox.WordWrap = PWordWrap;
		}

		/// <summary>
		/// This procedure sets up some stuff for the TextBox
		/// </summary>
		private void HookToTextBox()
		{
			// Unhooking first keeps repeated calls, such as one per ValidationType change, from
			// subscribing the handlers twice.
			if (TextBox != null)
			{
				UnhookKeyEvents(TextBox);
			}
			switch (this.PValidationType)
			{
				case ValidationTypes.Numeric:
					this.MyCurrentValidator = NumericValidationStyle;
					break;
				case ValidationTypes.Mask:
					this.MyCurrentValidator = MaskValidationStyle;
					if (TextBox != null)
					{
						PMaskValidationStyle.MyTextBox = TextBox;
					}
					break;
				case ValidationTypes.String:
					this.MyCurrentValidator = StringValidationStyle;
					break;
				case ValidationTypes.DateTime:
					this.MyCurrentValidator = DateTimeValidationStyle;
					break;
			}
			if (this.PTextBox != null)
			{
				HookKeyEvents(PTextBox);
			}
			// Other types revalidate the current text with the newly chosen validator; Mask mode
			// skips this.
			if (this.PValidationType != ValidationTypes.Mask)
			{
				ValidateTextBox();
			}
		}

		/// <summary>
		/// This procedure validates the current TextBox value
		/// </summary>
		internal void ValidateTextBox()
		{
			try
			{
				// Reparses and reformats only when the text is non-blank and PValue is neither
				// null nor DBNull, e.g. "abc" under Upper casing becomes "ABC". Every other case,
				// a parse failure, or no attached box (the Text access throws) goes to the catch.
				if (this.TextBox.Text.Trim() != "" && this.PValue != null && this.PValue != DBNull.Value)
				{
					this.PValue = this.MyCurrentValidator.Parse(this.TextBox.Text);
					this.TextBox.Text = this.MyCurrentValidator.ToString(this.PValue);
				}
				else
				{
					throw new ArgumentException();
				}
			}
			catch
			{
				// The fallback follows NullType: NoNulls stores and shows the formatted default,
				// while the other two store their null marker and clear the box.
				switch (this.PNullType)
				{
					case NullTypes.NoNulls:
						this.PValue = this.MyCurrentValidator.Default;
						if (TextBox != null) TextBox.Text = this.MyCurrentValidator.ToString(this.PValue);
						break;
					case NullTypes.AllowNull:
						this.PValue = null;
						if (TextBox != null) TextBox.Text = "";
						break;
					case NullTypes.AllowDBNull:
						this.PValue = DBNull.Value;
						if (TextBox != null) TextBox.Text = "";
						break;
				}
			}
		}
	}
}
