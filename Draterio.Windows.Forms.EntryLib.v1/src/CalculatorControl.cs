/*
 * A keypad calculator built from a read-only display, a memory indicator, 27 keys and OK/Cancel
 * buttons. Clicks and typed characters both end in Press, which updates the entry string, the
 * accumulator, the pending operator and memory, then refreshes the display through ShowEntry. The
 * display always shows the entry string, and Value parses it with a cloned culture number format,
 * so separators follow the current culture. Keys are identified by the default caption stored in
 * their Tag, so changing ButtonCaptions alters only what is shown.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1.Calculation
{
	/// <summary>The calculator's display: the number being entered or the last result.</summary>
	internal class CalculatorDisplay : TextBox
	{
		public CalculatorDisplay()
		{
			ReadOnly = true;
			TextAlign = HorizontalAlignment.Right;
			BackColor = SystemColors.Window;
		}

		/// <summary>True shows the display right to left (scroll bar on the right side of the text).</summary>
		public bool ScrollBarOnRight
		{
			get { return RightToLeft == RightToLeft.No; }
			set { RightToLeft = value ? RightToLeft.No : RightToLeft.Yes; }
		}
	}

	/// <summary>
	/// The keypad calculator inside ELCalculator: digits, the four operations, square root,
	/// percent, reciprocal, sign, memory keys, and OK/Cancel (handled by ELCalculator).
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal class CalculatorControl : UserControl
	{
		// Key order of ButtonCaptions (29 captions, the last two are OK and Cancel).
		private static readonly string[] DefaultCaptions = {
			"Backspace", "CE", "C",
			"MC", "7", "8", "9", "/", "sqrt",
			"MR", "4", "5", "6", "*", "%",
			"MS", "1", "2", "3", "-", "1/x",
			"M+", "0", "+/-", ".", "+", "=",
			"OK", "Cancel" };

		internal CalculatorDisplay display1 = new CalculatorDisplay();
		internal ELButton buttonOK = new ELButton();
		internal ELButton buttonCancel = new ELButton();
		internal NumberFormatInfo MyNfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
		private readonly CalculatorMemory MyMemoryLabel = new CalculatorMemory();
		/// <summary>
		/// Holds the first 27 default captions' keys; OK and Cancel are separate ELButtons.
		/// </summary>
		private readonly CalculatorButton[] MyButtons = new CalculatorButton[27];
		private string[] PCaptions = (string[])DefaultCaptions.Clone();
		private bool PShowOkCancel = true;
		private bool PScaleFont = true;

		private double MyAccumulator = 0;
		private double MyMemory = 0;
		/// <summary>
		/// Null when no binary operator is waiting for its right operand.
		/// </summary>
		private string MyPendingOperator = null;
		private string MyEntry = "0";
		/// <summary>
		/// True when the next digit starts a new number instead of extending MyEntry; results,
		/// operators and the clear keys set it.
		/// </summary>
		private bool MyNewEntry = true;

		public CalculatorControl()
		{
			Controls.Add(display1);
			Controls.Add(MyMemoryLabel);
			for (int i = 0; i < MyButtons.Length; i++)
			{
				MyButtons[i] = new CalculatorButton();
				// Press works from this default caption, never from the visible text, so custom or
				// translated captions do not change behaviour.
				MyButtons[i].Tag = DefaultCaptions[i];
				// Indexes 0 to 2 are the clear keys, and indexes where i % 6 == 3 (3, 9, 15, 21)
				// are the memory keys; both groups get the darker colour.
				MyButtons[i].BackColor = i < 3 || i % 6 == 3 ? Color.Firebrick : Color.SteelBlue;
				MyButtons[i].Click += new EventHandler(Button_Click);
				Controls.Add(MyButtons[i]);
			}
			Controls.Add(buttonOK);
			Controls.Add(buttonCancel);
			ApplyCaptions();
			ShowEntry();
		}

		public bool ScaleFont { get { return PScaleFont; } set { PScaleFont = value; } }

		public bool ShowOkCancel
		{
			get { return PShowOkCancel; }
			set { PShowOkCancel = value; buttonOK.Visible = buttonCancel.Visible = value; LayoutKeys(); }
		}

		public string[] ButtonCaptions
		{
			get { return (string[])PCaptions.Clone(); }
			// The array needs at least 29 entries, since ApplyCaptions reads indexes 0 to 28;
			// copying it keeps later changes to the caller's array from reaching the keys.
			set { PCaptions = (string[])value.Clone(); ApplyCaptions(); }
		}

		private void ApplyCaptions()
		{
			for (int i = 0; i < MyButtons.Length; i++)
				MyButtons[i].Text = PCaptions[i];
			buttonOK.Text = PCaptions[27];
			buttonCancel.Text = PCaptions[28];
		}

		public double Value
		{
			// Parses the entry text, so an entry ending in the separator, such as 5., still reads
			// as 5.
			get { return double.Parse(MyEntry, MyNfi); }
			set
			{
				MyAccumulator = 0;
				MyPendingOperator = null;
				// The R format round-trips the double exactly; setting a value also drops any
				// pending operation, so the next operator starts fresh.
				MyEntry = value.ToString("R", MyNfi);
				MyNewEntry = true;
				ShowEntry();
			}
		}

		private void ShowEntry()
		{
			display1.Text = MyEntry;
			// The memory indicator shows M only while memory holds a non-zero value.
			MyMemoryLabel.Text = MyMemory != 0 ? "M" : "";
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			LayoutKeys();
		}

		/// <summary>Display on top, then the keys in rows of six (the first row holds the three clear keys).</summary>
		private void LayoutKeys()
		{
			int MyRows = PShowOkCancel ? 7 : 6;
			int MyGap = 2;
			int MyTop = display1.PreferredHeight + MyGap;
			display1.SetBounds(0, 0, Width, display1.PreferredHeight);
			// Splits the space below the display evenly among the rows and subtracts the gap; for
			// example, Height 226 with a 20-pixel display gives MyTop 22 and keys 204 / 7 - 2 = 27
			// high. Math.Max keeps every size at least 1 pixel on a tiny control.
			int MyKeyHeight = Math.Max(1, (Height - MyTop) / MyRows - MyGap);
			int MyKeyWidth = Math.Max(1, Width / 6 - MyGap);
			MyMemoryLabel.SetBounds(0, MyTop, MyKeyWidth, MyKeyHeight);
			for (int i = 0; i < 3; i++)
				MyButtons[i].SetBounds((i * 2 + 1) * Width / 7, MyTop, Width / 7 * 2 - MyGap, MyKeyHeight);
			for (int i = 3; i < MyButtons.Length; i++)
			{
				// Key i from 3 on goes to row 1 + (i - 3) / 6 and column (i - 3) % 6, so MC (index
				// 3) lands at row 1, column 0, and = (index 26) at row 4, column 5.
				int MyRow = 1 + (i - 3) / 6, MyColumn = (i - 3) % 6;
				MyButtons[i].SetBounds(MyColumn * (MyKeyWidth + MyGap), MyTop + MyRow * (MyKeyHeight + MyGap), MyKeyWidth, MyKeyHeight);
			}
			// OK and Cancel share row 5, directly below the four key rows.
			int MyOkTop = MyTop + 5 * (MyKeyHeight + MyGap);
			buttonOK.SetBounds(0, MyOkTop, Width / 2 - MyGap, MyKeyHeight);
			buttonCancel.SetBounds(Width / 2, MyOkTop, Width / 2, MyKeyHeight);
		}

		private void Button_Click(object sender, EventArgs e)
		{
			Press((string)((Control)sender).Tag);
		}

		protected override bool ProcessDialogChar(char charCode)
		{
			string MyKey = charCode.ToString();
			// Enter acts as =, backspace as Backspace, and both . and the culture's separator as
			// the . key. Any other character is handled only when it equals a default caption,
			// such as a digit, an operator or C for clear; everything else goes to the base
			// handler.
			if (charCode == '\r') MyKey = "=";
			else if (charCode == '\b') MyKey = "Backspace";
			else if (MyKey == MyNfi.NumberDecimalSeparator || charCode == '.') MyKey = ".";
			if (Array.IndexOf(DefaultCaptions, MyKey) >= 0)
			{
				Press(MyKey);
				return true;
			}
			return base.ProcessDialogChar(charCode);
		}

		/// <summary>Carries out one key of the keypad (keys are named by their default captions).</summary>
		internal void Press(string key)
		{
			// The entry is read before the switch, so unary keys, memory keys and operators all
			// act on the number currently shown.
			double MyValue = Value;
			switch (key)
			{
				case "0": case "1": case "2": case "3": case "4":
				case "5": case "6": case "7": case "8": case "9":
					// A lone leading 0 is replaced rather than extended, so pressing 0 then 7
					// shows 7, not 07.
					MyEntry = MyNewEntry || MyEntry == "0" ? key : MyEntry + key;
					MyNewEntry = false;
					break;
				case ".":
					if (MyNewEntry) { MyEntry = "0"; MyNewEntry = false; }
					if (MyEntry.IndexOf(MyNfi.NumberDecimalSeparator) < 0) MyEntry += MyNfi.NumberDecimalSeparator;
					break;
				case "Backspace":
					// Backspace does nothing on a result, and removing the last remaining
					// character leaves 0.
					if (!MyNewEntry) MyEntry = MyEntry.Length > 1 ? MyEntry.Substring(0, MyEntry.Length - 1) : "0";
					break;
				case "CE":
					MyEntry = "0"; MyNewEntry = true;
					break;
				case "C":
					MyEntry = "0"; MyNewEntry = true; MyAccumulator = 0; MyPendingOperator = null;
					break;
				// MyNewEntry is cleared again afterwards, so further digits extend the negated
				// number instead of starting a new one.
				case "+/-": SetResult(-MyValue); MyNewEntry = false; break;
				case "sqrt": SetResult(Math.Sqrt(MyValue)); break;
				case "1/x": SetResult(1 / MyValue); break;
				// Percent is taken of the accumulator: 200 + 10 % makes the entry 20, and = then
				// gives 220.
				case "%": SetResult(MyAccumulator * MyValue / 100); break;
				case "MC": MyMemory = 0; break;
				case "MR": SetResult(MyMemory); break;
				case "MS": MyMemory = MyValue; MyNewEntry = true; break;
				case "M+": MyMemory += MyValue; MyNewEntry = true; break;
				case "+": case "-": case "*": case "/": case "=":
					// A pending operator is applied when a number has been entered since it was
					// pressed, and always on =; an operator pressed right after another only
					// replaces the pending one. For example, 6 * 7 = shows 42, while 6 * + leaves
					// 6 with + pending.
					if (MyPendingOperator != null && !MyNewEntry || key == "=" && MyPendingOperator != null)
						MyValue = Apply(MyPendingOperator, MyAccumulator, MyValue);
					SetResult(MyValue);
					// The result becomes the left operand of the next operation, so 2 + 3 +
					// already shows 5 before the next number is typed.
					MyAccumulator = MyValue;
					MyPendingOperator = key == "=" ? null : key;
					break;
			}
			ShowEntry();
		}

		private static double Apply(string op, double left, double right)
		{
			switch (op)
			{
				case "+": return left + right;
				case "-": return left - right;
				case "*": return left * right;
				// Any operator other than +, - and * divides; with doubles, dividing by zero gives
				// infinity or NaN rather than an exception.
				default: return left / right;
			}
		}

		private void SetResult(double value)
		{
			// Uses the same round-trip format as the Value setter, and marks the entry as finished
			// so the next digit starts a new number.
			MyEntry = value.ToString("R", MyNfi);
			MyNewEntry = true;
		}
	}
}
