/*
 * Implements an entry box that wraps the inner text box MyTextBox and lays out, hit-tests and
 * paints a row of side buttons (standard, drop-down and two-part spin) around it. The value lives
 * in the ValidationStyle object. The Value and Text setters and the text box's Validated event
 * write through it, and CheckValueChanged compares the result with the last reported value before
 * raising ValueChanged. When validation is DateTime with Masked entry, the text box is hidden and
 * the control paints a list of date/time sections parsed from the current culture's pattern
 * itself, turning clicks and keys into section selection, typing and stepping. Drop-down buttons
 * show their DropDownControl in a DropDownContainer. MyDropDownActive makes the mouse handlers
 * ignore input until the container reports that it has closed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

// Designer
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// State is split between the base class (MyTextBox, MyControlState, MySelected,
    /// MyDropDownActive, PEditBoxStyle, MyEditBoxRectangle) and the fields below. In masked
    /// date/time mode, PSections and the selection index take over the role the text box plays in
    /// the other modes.
    /// </summary>
    [
    System.ComponentModel.DefaultBindingProperty("Value"),
    System.ComponentModel.ToolboxItem(true), 
    System.Drawing.ToolboxBitmap(typeof(ELEntryBox), "ELEntryBox.ico"), 
    System.ComponentModel.LicenseProviderAttribute(typeof(EntryLibLicenseProvider))
]
    public class ELEntryBox : ELCaptionControlBase
    {
        #region Private Members
        /// <summary>
        /// Holds the current value and selects the entry mode. The constructor binds it to
        /// MyTextBox, and replacing it through the ValidationStyle setter rewires its change event
        /// and text box hooks.
        /// </summary>
        protected ValidationStyle PValidationStyle = new ValidationStyle();
        /// <summary>
        /// Owns the Buttons collection that the mouse, keyboard, layout, paint and dispose code
        /// below iterates in collection order.
        /// </summary>
        protected EntryBoxButtonStyle PButtonStyle = new EntryBoxButtonStyle();
        /// <summary>
        /// Default button width in pixels when ButtonSize has no width. It also caps the distance
        /// rectangle height when ButtonSize is empty: a 20 pixel tall area gets 16 pixel wide
        /// buttons.
        /// </summary>
        private const int ButtonWidth = 16;
        /// <summary>
        /// Offscreen buffer for masked date painting. It starts at 1x1, is replaced in
        /// OnPaintBackground whenever the text box size differs, and is disposed in Dispose.
        /// </summary>
        private System.Drawing.Bitmap MyMaskedBitmap = new Bitmap(1, 1);
        /// <summary>
        /// Created anew by PrivateShowDropDown for each opening and set back to null when the
        /// drop-down closes.
        /// </summary>
        private DropDownContainer MyDropDownContainer;
        /// <summary>
        /// The button whose drop-down is open or was last opened. The close and selection handlers
        /// read its DropDownControl to copy values and unhook events.
        /// </summary>
        private ELEntryBoxButton MyDropDownButton;
        private ToolTip MyToolTip;
        /// <summary>
        /// Remembers which button's tooltip is currently assigned. Hovering the same button again
        /// does not call SetToolTip again, and leaving a button clears the tooltip only when that
        /// button owns it.
        /// </summary>
        private ELEntryBoxButton MyLastToolTipButton;
        private string PDateMask = string.Empty;
        private string PCustomMask = string.Empty;
        /// <summary>
        /// Index into PSections of the selected section, or -1 for none. ParseFormat resets it to
        /// -1, and the SelectionPosition setter wraps it and skips separators.
        /// </summary>
        private int _SelectionPosition = -1;
        /// <summary>
        /// Last value announced through ValueChanged. It starts as null, so the first non-null
        /// value reaching CheckValueChanged raises the event.
        /// </summary>
        private object MyLastValue;
        /// <summary>
        /// MyTempValue and ValueSetDuringInitilization hold a Value assigned while Initializing is
        /// true, so that OnFinishingInitialization can apply it again once initialization is over.
        /// </summary>
        private object MyTempValue;
        private bool ValueSetDuringInitilization;
        /// <summary>
        /// Ordered date/time sections (month, day, year, hour, minute, second, AM/PM and
        /// separators) built by ParseFormat. They are painted and hit-tested in masked mode.
        /// </summary>
        private SectionsCollection PSections;
        /// <summary>
        /// Section at _SelectionPosition. It receives typed characters and Up/Down steps, and its
        /// pending edits are committed when the selection moves or focus is lost.
        /// </summary>
        private BaseDateTimeSection _CurrentSection;
        #endregion

        #region Delegates
        public delegate void ELEntryBoxButtonClickEventHandler(object sender, ELEntryBoxButtonClickEventArgs e);
        public delegate void ELEntryBoxDroppingDownEventHandler(object sender, ELEntryBoxDropDownEventArgs e);
        public delegate void ELEntryBoxDropDownClosedEventHandler(object sender, ELEntryBoxDropDownEventArgs e);
        #endregion

        #region Events
        /// <summary>
        /// Backing delegates for the events below. The add and remove accessors carry
        /// MethodImplOptions.Synchronized, so subscribing and unsubscribing lock on the control
        /// instance.
        /// </summary>
        private ELEntryBoxButtonClickEventHandler ButtonClickEvent;
        private ELEntryBoxDroppingDownEventHandler DroppingDownEvent;
        private ELEntryBoxDropDownClosedEventHandler DropDownClosedEvent;
        private System.EventHandler ValueChangedEvent;

        [Description("Occurs when an EntryBox button is clicked."), Category("Action")]
        public event ELEntryBoxButtonClickEventHandler ButtonClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ButtonClickEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ButtonClickEvent -= value;
            }
        }

        [Category("Action"), Description("Occurs when an EntryBox button is about to show it's DropDown part.")]
        public event ELEntryBoxDroppingDownEventHandler DroppingDown
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                DroppingDownEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                DroppingDownEvent -= value;
            }
        }

        [Category("Action"), Description("Occurs when an EntryBox button's DropDown part is closed.")]
        public event ELEntryBoxDropDownClosedEventHandler DropDownClosed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                DropDownClosedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                DropDownClosedEvent -= value;
            }
        }

        [Description("Occurs when value of Value property has changed on Control."), Category("Property Changed")]
        public event System.EventHandler ValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine and Delegate.Remove do the same as += and -= on the delegate
                // field, so ValueChanged subscribes like the other three events.
                ValueChangedEvent = (System.EventHandler)System.Delegate.Combine(ValueChangedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ValueChangedEvent = (System.EventHandler)System.Delegate.Remove(ValueChangedEvent, value);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Constructor
        /// </summary>
        public ELEntryBox()
        {
            // GetCallingAssembly is the assembly of the code calling this constructor. Instances
            // created from inside this library skip the license check, while instances created by
            // any other assembly pass through EntryLibLicenseProvider.CheckLicense.
            if (System.Reflection.Assembly.GetCallingAssembly() != typeof(ELEntryBox).Assembly)
            {
                EntryLibLicenseProvider.CheckLicense(typeof(ELEntryBox), this);
            }
            // The validation style is bound to the text box before its change event is hooked. The
            // button style gets this control as Parent so it can reach its owner.
            PValidationStyle.TextBox = MyTextBox;
            PButtonStyle.Parent = this;
            // Enter clears button hover and pressed looks through OnMouseLeave. KeyDown routes
            // button shortcuts, and Validated reports a value typed into the box.
            MyTextBox.Enter += MyTextBox_Enter;
            MyTextBox.KeyDown += MyTextBox_KeyDown;
            MyTextBox.Validated += MyTextBox_Validated;
            PValidationStyle.ValidationPropertyChanged += ValidationStylePropertyChanged;
            // The section collection is owned by this control. It stays empty until ParseFormat
            // finds a non-empty date pattern.
            PSections = new SectionsCollection(this);
            MyToolTip = new ToolTip();
        }

        /// <summary>
        /// Indicates the ValidationStyle of the EntryBox control.
        /// </summary>
        /// <seealso cref="EntryBoxButtonStyle"></seealso>
        /// <seealso cref="ValidationTypes"></seealso>
        [Category("Behavior"), Description("Indicates the ValidationStyle of the EntryBox control.")]
        public ValidationStyle ValidationStyle
        {
            get
            {
                return PValidationStyle;
            }
            // The old style is detached first (change handler, text box link and key hooks) so it
            // no longer reacts to MyTextBox. The new style is then attached, sections are rebuilt
            // for its DateTime format, and the change handler is run directly so text box
            // visibility and tab stop match the new style at once.
            set
            {
                if ((PValidationStyle != null))
                {
                    PValidationStyle.ValidationPropertyChanged -= ValidationStylePropertyChanged;
                    PValidationStyle.TextBox = null;
                    PValidationStyle.UnhookKeyEvents(MyTextBox);
                    PValidationStyle = null;
                }
                PValidationStyle = value;
                PValidationStyle.ValidationPropertyChanged += ValidationStylePropertyChanged;
                PValidationStyle.TextBox = MyTextBox;
                PValidationStyle.UpdateTextBox();
                ParseFormat();
                ValidationStylePropertyChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indicates the ButtonStyle of the EntryBox control.
        /// </summary>
        /// <seealso cref="ValidationStyle"></seealso>
        [Category("Appearance"), Description("Indicates the ButtonStyle of the EntryBox control.")]
        public EntryBoxButtonStyle ButtonStyle
        {
            get
            {
                return PButtonStyle;
            }
            // Only the Parent link and a redraw happen here. Button rectangles are recomputed by
            // the base layout pass that calls OnPositionTextBox.
            set
            {
                PButtonStyle = value;
                PButtonStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Represents the value of the control.
        /// </summary>
        [Description("Represents the value of the control."), Category("Appearance"), DefaultValue(null), Bindable(true), Editor(typeof(Draterio.Windows.Forms.EntryLib.v1.Common.ObjectTypeUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public object Value
        {
            get
            {
                return PValidationStyle.Value;
            }
            // While Initializing is true the value is also stored for replay in
            // OnFinishingInitialization. A Mask style ignores the assignment completely in design
            // mode or during initialization. Other styles take the value at once.
            set
            {
                if (Initializing)
                {
                    MyTempValue = value;
                    ValueSetDuringInitilization = true;
                }
                if ((this.DesignMode || Initializing))
                {
                    if ((PValidationStyle.ValidationType == ValidationTypes.Mask))
                    {
                        return;
                    }
                }
                PValidationStyle.Value = value;
                // The control repaints itself only when the text box is hidden, which happens in
                // masked date mode, where the value is drawn as sections. Otherwise the text box
                // shows the value.
                if (!(MyTextBox.Visible))
                {
                    DoRefresh();
                }
                // Compares the style's stored value, not the raw argument, so whatever the style
                // did to the value is what ValueChanged reports.
                CheckValueChanged(PValidationStyle.Value);
            }
        }

        /// <summary>
        /// Gets the text as UnMasked if ValidationType is MaskValidationStyle, excluding literals.
        /// </summary>
        [Browsable(false), Description("Gets the text as UnMasked if ValidationType is MaskValidationStyle, excluding literals."), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string UnMaskedText
        {
            // Mask mode asks the mask style for its text without literals. Other modes return the
            // same string as Text.
            get
            {
                if (PValidationStyle.ValidationType == ValidationTypes.Mask)
                {
                    return PValidationStyle.MaskValidationStyle.GetUnmaskedText();
                }
                else
                {
                    return Text;
                }
            }
        }

        /// <summary>
        /// The Text contained in EditBox.
        /// </summary>
        /// <remarks>
        /// The text by default is always the default formatted text of the 
        /// value displayed to the user, similar to the behavior of TextBox, etc.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden), Description("The Text contained in EditBox.")]
        public string Text
        {
            // Mask mode formats the stored value with ToString. Other modes return the text box
            // content as typed, including masked date mode, where that box is hidden.
            get
            {
                if (PValidationStyle.ValidationType == ValidationTypes.Mask)
                {
                    return PValidationStyle.Value.ToString();
                }
                else
                {
                    return MyTextBox.Text;
                }
            }
            // Does nothing unless a validator is present. Any exception from parsing, formatting
            // or pasting is swallowed, which leaves the text box and value as they were.
            // CheckValueChanged still runs afterwards.
            set
            {
                try
                {
                    if (PValidationStyle.MyCurrentValidator != null)
                    {
                        if (PValidationStyle.ValidationType == ValidationTypes.Mask)
                        {
                            // Blank or whitespace-only text is not pasted. The mask is assigned to
                            // itself instead.
                            if (value.Trim() == "")
                            {
                                PValidationStyle.MaskValidationStyle.Mask = PValidationStyle.MaskValidationStyle.Mask;
                            }
                            else
                            {
                                // Non-blank text is pasted from character index 0 through the mask
                                // style.
                                PValidationStyle.MaskValidationStyle.PasteText(0, value);
                            }
                        }
                        else
                        {
                            // Round-trips through the validator: the text is parsed into a value,
                            // the value is formatted back into the text box, and the parsed value
                            // is stored. The box ends up in the validator's own format, not the
                            // caller's spelling.
                            object MyValue = PValidationStyle.MyCurrentValidator.Parse(value);
                            MyTextBox.Text = PValidationStyle.MyCurrentValidator.ToString(MyValue);
                            PValidationStyle.Value = MyValue;
                        }
                    }
                }
                catch
                {
                }
                CheckValueChanged(PValidationStyle.Value);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Runs when focus leaves the text box after validation, so a value typed by hand raises
        /// ValueChanged at that point.
        /// </summary>
        private void MyTextBox_Validated(object sender, System.EventArgs e)
        {
            CheckValueChanged(PValidationStyle.Value);
        }

        /// <summary>
        /// In masked date mode the control itself, not the hidden text box, holds focus. Entering
        /// and leaving focus there sets the focus state, commits section edits and repaints before
        /// the base handler runs.
        /// </summary>
        protected override void OnGotFocus(System.EventArgs e)
        {
            if ((PValidationStyle.ValidationType == ValidationTypes.DateTime && PValidationStyle.DateTimeValidationStyle.EntryType == DateTimeEntryTypes.Masked))
            {
                OnMaskedGotFocus(System.EventArgs.Empty);
            }
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            if ((PValidationStyle.ValidationType == ValidationTypes.DateTime && PValidationStyle.DateTimeValidationStyle.EntryType == DateTimeEntryTypes.Masked))
            {
                OnMaskedLostFocus(System.EventArgs.Empty);
            }
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Tracks hover and pressed looks for buttons while the mouse moves, and does nothing while
        /// a drop-down is open. System-style buttons are hit-tested by rectangle. Standard and
        /// Office2003 buttons are hit-tested against their graphics path, so cursor positions in
        /// clipped corners do not count.
        /// </summary>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            if (MyDropDownActive)
            {
                return;
            }
            System.Drawing.Point MyCursorPosition = new System.Drawing.Point(e.X, e.Y);
            base.OnMouseMove(e);
            foreach (ELEntryBoxButton MyButton in PButtonStyle.Buttons)
            {
                switch (MyButton.VisualStyle)
                {
                    case EditorButtonVisualStyles.System:
                        switch (MyButton.ButtonType)
                        {
                            case EntryBoxButtonTypes.Standard:
                                // Fall through
                            case EntryBoxButtonTypes.DropDown:
                                if ((MyButton.MyButtonRectangle.Contains(MyCursorPosition)))
                                {
                                    // A button turns Hover only when no mouse button is down and
                                    // Pressed only while the left button is held. Other mouse
                                    // buttons change nothing. The state is assigned and
                                    // invalidated only when it actually changes, so plain movement
                                    // inside a button causes no repaint.
                                    if ((MyButton.MyControlState != ControlStates.Hover && e.Button == System.Windows.Forms.MouseButtons.None))
                                    {
                                        MyButton.MyControlState = ControlStates.Hover;
                                        Invalidate(MyButton.MyButtonRectangle, true);
                                        // The tooltip is reassigned only when moving onto a
                                        // different button than the one that set it last, so
                                        // moving inside one button does not reset it.
                                        if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                        {
                                            MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                            MyToolTip.Active = true;
                                            MyLastToolTipButton = MyButton;
                                        }
                                    }
                                    else if ((MyButton.MyControlState != ControlStates.Pressed && e.Button == System.Windows.Forms.MouseButtons.Left))
                                    {
                                        MyButton.MyControlState = ControlStates.Pressed;
                                        Invalidate(MyButton.MyButtonRectangle, true);
                                        if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                        {
                                            MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                            MyToolTip.Active = true;
                                            MyLastToolTipButton = MyButton;
                                        }
                                    }
                                }
                                else if ((MyButton.MyControlState != ControlStates.Default))
                                {
                                    MyButton.MyControlState = ControlStates.Default;
                                    Invalidate(MyButton.MyButtonRectangle, true);
                                    if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton == MyButton))
                                    {
                                        MyToolTip.RemoveAll();
                                        MyLastToolTipButton = null;
                                    }
                                }
                                break;
                            // A spin button has two parts: MyButtonRectangle with MyControlState
                            // for the upper half and MyButtonRectangle2 with MyControlState2 for
                            // the lower half. Each half is tracked on its own, but both share one
                            // tooltip.
                            case EntryBoxButtonTypes.Spin:
                                if ((MyButton.MyButtonRectangle.Contains(MyCursorPosition)))
                                {
                                    if ((MyButton.MyControlState != ControlStates.Hover && e.Button == System.Windows.Forms.MouseButtons.None))
                                    {
                                        MyButton.MyControlState = ControlStates.Hover;
                                        Invalidate(MyButton.MyButtonRectangle, true);
                                        if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                        {
                                            MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                            MyToolTip.Active = true;
                                            MyLastToolTipButton = MyButton;
                                        }
                                    }
                                    else if ((MyButton.MyControlState != ControlStates.Pressed && e.Button == System.Windows.Forms.MouseButtons.Left))
                                    {
                                        MyButton.MyControlState = ControlStates.Pressed;
                                        Invalidate(MyButton.MyButtonRectangle, true);
                                        if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                        {
                                            MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                            MyToolTip.Active = true;
                                            MyLastToolTipButton = MyButton;
                                        }
                                    }
                                }
                                else if ((MyButton.MyControlState != ControlStates.Default))
                                {
                                    MyButton.MyControlState = ControlStates.Default;
                                    Invalidate(MyButton.MyButtonRectangle, true);
                                    if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton == MyButton))
                                    {
                                        MyToolTip.RemoveAll();
                                        MyLastToolTipButton = null;
                                    }
                                }
                                if ((MyButton.MyButtonRectangle2.Contains(MyCursorPosition)))
                                {
                                    if ((MyButton.MyControlState2 != ControlStates.Hover && e.Button == System.Windows.Forms.MouseButtons.None))
                                    {
                                        MyButton.MyControlState2 = ControlStates.Hover;
                                        Invalidate(MyButton.MyButtonRectangle2, true);
                                        if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                        {
                                            MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                            MyToolTip.Active = true;
                                            MyLastToolTipButton = MyButton;
                                        }
                                    }
                                    else if ((MyButton.MyControlState2 != ControlStates.Pressed && e.Button == System.Windows.Forms.MouseButtons.Left))
                                    {
                                        MyButton.MyControlState2 = ControlStates.Pressed;
                                        Invalidate(MyButton.MyButtonRectangle2, true);
                                        if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                        {
                                            MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                            MyToolTip.Active = true;
                                            MyLastToolTipButton = MyButton;
                                        }
                                    }
                                }
                                else if ((MyButton.MyControlState2 != ControlStates.Default))
                                {
                                    MyButton.MyControlState2 = ControlStates.Default;
                                    Invalidate(MyButton.MyButtonRectangle2, true);
                                    if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton == MyButton))
                                    {
                                        MyToolTip.RemoveAll();
                                        MyLastToolTipButton = null;
                                    }
                                }
                                break;
                        }
                        break;
                    case EditorButtonVisualStyles.Standard:
                        // Fall through
                    case EditorButtonVisualStyles.Office2003:
                        switch (MyButton.ButtonType)
                        {
                            case EntryBoxButtonTypes.Standard:
                                // Fall through
                            case EntryBoxButtonTypes.DropDown:
                                // The cursor is translated into button-local coordinates before
                                // the path test. With the cursor at (105, 8) and the rectangle at
                                // left 100, top 2, the path is tested at (5, 6).
                                if (MyButton.MyGraphicsPath.IsVisible(new System.Drawing.Point(MyCursorPosition.X - MyButton.MyButtonRectangle.Left, MyCursorPosition.Y - MyButton.MyButtonRectangle.Top)))
                                {
                                    if ((MyButton.MyControlState != ControlStates.Hover && e.Button == System.Windows.Forms.MouseButtons.None))
                                    {
                                        MyButton.MyControlState = ControlStates.Hover;
                                        Invalidate(MyButton.MyButtonRectangle, true);
                                        if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                        {
                                            MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                            MyToolTip.Active = true;
                                            MyLastToolTipButton = MyButton;
                                        }
                                    }
                                    else if ((MyButton.MyControlState != ControlStates.Pressed && e.Button == System.Windows.Forms.MouseButtons.Left))
                                    {
                                        MyButton.MyControlState = ControlStates.Pressed;
                                        Invalidate(MyButton.MyButtonRectangle, true);
                                        if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                        {
                                            MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                            MyToolTip.Active = true;
                                            MyLastToolTipButton = MyButton;
                                        }
                                    }
                                }
                                else if ((MyButton.MyControlState != ControlStates.Default))
                                {
                                    MyButton.MyControlState = ControlStates.Default;
                                    Invalidate(MyButton.MyButtonRectangle, true);
                                    if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton == MyButton))
                                    {
                                        MyToolTip.RemoveAll();
                                        MyLastToolTipButton = null;
                                    }
                                }
                                break;
                            case EntryBoxButtonTypes.Spin:
                                // For path-shaped spin buttons, the path decides whether the
                                // button is hit and the upper rectangle decides which half. A
                                // point inside the path but outside the upper rectangle counts as
                                // the lower half.
                                if (MyButton.MyGraphicsPath.IsVisible(new System.Drawing.Point(MyCursorPosition.X - MyButton.MyButtonRectangle.Left, MyCursorPosition.Y - MyButton.MyButtonRectangle.Top)))
                                {
                                    if ((MyButton.MyButtonRectangle.Contains(MyCursorPosition)))
                                    {
                                        if ((MyButton.MyControlState != ControlStates.Hover && e.Button == System.Windows.Forms.MouseButtons.None))
                                        {
                                            MyButton.MyControlState = ControlStates.Hover;
                                            Invalidate(MyButton.MyButtonRectangle, true);
                                            if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                            {
                                                MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                                MyToolTip.Active = true;
                                                MyLastToolTipButton = MyButton;
                                            }
                                        }
                                        else if ((MyButton.MyControlState != ControlStates.Pressed && e.Button == System.Windows.Forms.MouseButtons.Left))
                                        {
                                            MyButton.MyControlState = ControlStates.Pressed;
                                            Invalidate(MyButton.MyButtonRectangle, true);
                                            if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                            {
                                                MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                                MyToolTip.Active = true;
                                                MyLastToolTipButton = MyButton;
                                            }
                                        }
                                        // Only one half can look hot at a time, so the upper half
                                        // being hit resets the lower half to Default.
                                        if ((MyButton.MyControlState2 != ControlStates.Default))
                                        {
                                            MyButton.MyControlState2 = ControlStates.Default;
                                            Invalidate(MyButton.MyButtonRectangle2, true);
                                            if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton == MyButton))
                                            {
                                                MyToolTip.RemoveAll();
                                                MyLastToolTipButton = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if ((MyButton.MyControlState2 != ControlStates.Hover && e.Button == System.Windows.Forms.MouseButtons.None))
                                        {
                                            MyButton.MyControlState2 = ControlStates.Hover;
                                            Invalidate(MyButton.MyButtonRectangle2, true);
                                            if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                            {
                                                MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                                MyToolTip.Active = true;
                                                MyLastToolTipButton = MyButton;
                                            }
                                        }
                                        else if ((MyButton.MyControlState2 != ControlStates.Pressed && e.Button == System.Windows.Forms.MouseButtons.Left))
                                        {
                                            MyButton.MyControlState2 = ControlStates.Pressed;
                                            Invalidate(MyButton.MyButtonRectangle2, true);
                                            if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton != MyButton))
                                            {
                                                MyToolTip.SetToolTip(this, MyButton.ToolTip);
                                                MyToolTip.Active = true;
                                                MyLastToolTipButton = MyButton;
                                            }
                                        }
                                        // Symmetrically, the lower half being hit resets the upper
                                        // half.
                                        if ((MyButton.MyControlState != ControlStates.Default))
                                        {
                                            MyButton.MyControlState = ControlStates.Default;
                                            Invalidate(MyButton.MyButtonRectangle, true);
                                            if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton == MyButton))
                                            {
                                                MyToolTip.RemoveAll();
                                                MyLastToolTipButton = null;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if ((MyButton.MyControlState != ControlStates.Default))
                                    {
                                        MyButton.MyControlState = ControlStates.Default;
                                        Invalidate(MyButton.MyButtonRectangle, true);
                                    }
                                    if ((MyButton.MyControlState2 != ControlStates.Default))
                                    {
                                        MyButton.MyControlState2 = ControlStates.Default;
                                        Invalidate(MyButton.MyButtonRectangle2, true);
                                    }
                                    if ((MyButton.ToolTip.Trim() != "" && MyLastToolTipButton == MyButton))
                                    {
                                        MyToolTip.RemoveAll();
                                        MyLastToolTipButton = null;
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Resets hover and pressed looks when the mouse leaves, but not while a drop-down is open.
        /// For a spin button the lower half is checked only when the upper half was neither hovered
        /// nor pressed. Tooltips are not touched here.
        /// </summary>
        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (MyDropDownActive)
            {
                return;
            }
            base.OnMouseLeave(e);
            foreach (ELEntryBoxButton MyButton in PButtonStyle.Buttons)
            {
                if ((MyButton.MyControlState == ControlStates.Hover || MyButton.MyControlState == ControlStates.Pressed))
                {
                    MyButton.MyControlState = ControlStates.Default;
                    Invalidate(MyButton.MyButtonRectangle, true);
                }
                else if (MyButton.ButtonType == EntryBoxButtonTypes.Spin)
                {
                    if ((MyButton.MyControlState2 == ControlStates.Hover || MyButton.MyControlState2 == ControlStates.Pressed))
                    {
                        MyButton.MyControlState2 = ControlStates.Default;
                        Invalidate(MyButton.MyButtonRectangle2, true);
                    }
                }
            }
        }

        /// <summary>
        /// Reuses the mouse-leave reset so buttons lose their hot look when the inner text box is
        /// entered.
        /// </summary>
        private void MyTextBox_Enter(object sender, System.EventArgs e)
        {
            OnMouseLeave(new System.EventArgs());
        }

        /// <summary>
        /// Button clicks fire on left mouse-down, not on release. A button already in the Pressed
        /// state does not fire again. ButtonClicked records a button hit so that the same click is
        /// not also treated as a section click in masked date mode below.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (MyDropDownActive)
            {
                return;
            }
            bool ButtonClicked = false;
            base.OnMouseDown(e);
            System.Drawing.Point MyCursorPosition = new System.Drawing.Point(e.X, e.Y);
            if ((e.Button == System.Windows.Forms.MouseButtons.Left))
            {
                foreach (ELEntryBoxButton MyButton in PButtonStyle.Buttons)
                {
                    switch (MyButton.VisualStyle)
                    {
                        case EditorButtonVisualStyles.System:
                            switch (MyButton.ButtonType)
                            {
                                case EntryBoxButtonTypes.Standard:
                                    // Fall through
                                case EntryBoxButtonTypes.DropDown:
                                    if ((MyButton.MyButtonRectangle.Contains(MyCursorPosition) && MyButton.MyControlState != ControlStates.Pressed))
                                    {
                                        MyButton.MyControlState = ControlStates.Pressed;
                                        Invalidate(MyButton.MyButtonRectangle, true);
                                        ButtonClicked = true;
                                        OnCustomClick(MyCursorPosition);
                                    }
                                    break;
                                case EntryBoxButtonTypes.Spin:
                                    if ((MyButton.MyButtonRectangle.Contains(MyCursorPosition) && MyButton.MyControlState != ControlStates.Pressed))
                                    {
                                        // Spin halves take focus first. In masked date mode the
                                        // section stepping depends on the control being focused
                                        // and a section being selected.
                                        if ((!MySelected))
                                        {
                                            Select();
                                        }
                                        MyButton.MyControlState = ControlStates.Pressed;
                                        Invalidate(MyButton.MyButtonRectangle, true);
                                        ButtonClicked = true;
                                        OnCustomClick(MyCursorPosition);
                                    }
                                    if ((MyButton.MyButtonRectangle2.Contains(MyCursorPosition) && MyButton.MyControlState2 != ControlStates.Pressed))
                                    {
                                        if ((!MySelected))
                                        {
                                            Select();
                                        }
                                        MyButton.MyControlState2 = ControlStates.Pressed;
                                        Invalidate(MyButton.MyButtonRectangle2, true);
                                        ButtonClicked = true;
                                        OnCustomClick(MyCursorPosition);
                                    }
                                    break;
                            }
                            break;
                        case EditorButtonVisualStyles.Standard:
                            // Fall through
                        case EditorButtonVisualStyles.Office2003:
                            switch (MyButton.ButtonType)
                            {
                                case EntryBoxButtonTypes.Standard:
                                    // Fall through
                                case EntryBoxButtonTypes.DropDown:
                                    if ((MyButton.MyGraphicsPath.IsVisible(new System.Drawing.Point(MyCursorPosition.X - MyButton.MyButtonRectangle.Left, MyCursorPosition.Y - MyButton.MyButtonRectangle.Top)) && MyButton.MyControlState != ControlStates.Pressed))
                                    {
                                        MyButton.MyControlState = ControlStates.Pressed;
                                        Invalidate(MyButton.MyButtonRectangle, true);
                                        ButtonClicked = true;
                                        OnCustomClick(MyCursorPosition);
                                    }
                                    break;
                                case EntryBoxButtonTypes.Spin:
                                    if ((MyButton.MyGraphicsPath.IsVisible(new System.Drawing.Point(MyCursorPosition.X - MyButton.MyButtonRectangle.Left, MyCursorPosition.Y - MyButton.MyButtonRectangle.Top))))
                                    {
                                        if ((MyButton.MyButtonRectangle.Contains(MyCursorPosition) && MyButton.MyControlState != ControlStates.Pressed))
                                        {
                                            if ((!MySelected))
                                            {
                                                Select();
                                            }
                                            MyButton.MyControlState = ControlStates.Pressed;
                                            Invalidate(MyButton.MyButtonRectangle, true);
                                            ButtonClicked = true;
                                            OnCustomClick(MyCursorPosition);
                                        }
                                        if ((MyButton.MyButtonRectangle2.Contains(MyCursorPosition) && MyButton.MyControlState2 != ControlStates.Pressed))
                                        {
                                            if ((!MySelected))
                                            {
                                                Select();
                                            }
                                            MyButton.MyControlState2 = ControlStates.Pressed;
                                            Invalidate(MyButton.MyButtonRectangle2, true);
                                            ButtonClicked = true;
                                            OnCustomClick(MyCursorPosition);
                                        }
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
            // In masked date mode a left or right press inside the edit box, not on a button,
            // selects the control and is passed on in text box coordinates. With e.X at 40 and
            // MyTextBox.Left at 6, the sections see X as 34, which matches the Bounds recorded by
            // OnMaskedPaint.
            if ((PValidationStyle.ValidationType == ValidationTypes.DateTime && PValidationStyle.DateTimeValidationStyle.EntryType == DateTimeEntryTypes.Masked && !ButtonClicked && MyEditBoxRectangle.Contains(new System.Drawing.Point(e.X, e.Y))))
            {
                if (!MySelected)
                {
                    MySelected = true;
                    DoRefresh();
                }
                OnMaskedMouseDown(new System.Windows.Forms.MouseEventArgs(e.Button, e.Clicks, e.X - MyTextBox.Left, e.Y - MyTextBox.Top, e.Delta));
            }
        }

        /// <summary>
        /// Resolves a point to the buttons containing it and runs their action. It is used both by
        /// mouse-down and by keyboard shortcuts, which pass a point inside the target button. The
        /// result is true when at least one button handled the point.
        /// </summary>
        private bool OnCustomClick(System.Drawing.Point MyCursorPosition)
        {
            bool WasProcessed = false;
            foreach (ELEntryBoxButton MyButton in PButtonStyle.Buttons)
            {
                switch (MyButton.VisualStyle)
                {
                    case EditorButtonVisualStyles.System:
                        switch (MyButton.ButtonType)
                        {
                            case EntryBoxButtonTypes.Standard:
                                // Fall through
                            case EntryBoxButtonTypes.DropDown:
                                if ((MyButton.MyButtonRectangle.Contains(MyCursorPosition)))
                                {
                                    // For System-style standard and drop-down buttons, ButtonClick
                                    // is raised before the drop-down opens. In the Standard and
                                    // Office2003 branch below the order is reversed.
                                    if ((ButtonClickEvent != null))
                                    {
                                        ELEntryBoxButtonClickEventArgs e = new ELEntryBoxButtonClickEventArgs(MyButton, ELEntryBoxButtonParts.Top);
                                        ButtonClickEvent(this, e);
                                    }
                                    if ((MyButton.ButtonType == EntryBoxButtonTypes.DropDown))
                                    {
                                        MyDropDownButton = MyButton;
                                        PrivateShowDropDown();
                                    }
                                    WasProcessed = true;
                                }
                                break;
                            case EntryBoxButtonTypes.Spin:
                                if ((MyButton.MyButtonRectangle.Contains(MyCursorPosition)))
                                {
                                    // Upper spin half: masked date mode steps the current section
                                    // up, but only once a section is selected. Numeric mode adds
                                    // Increment to Value, and an Increment of 0 disables that
                                    // part.
                                    if ((PValidationStyle.ValidationType == ValidationTypes.DateTime && PValidationStyle.DateTimeValidationStyle.EntryType == DateTimeEntryTypes.Masked))
                                    {
                                        if (_SelectionPosition >= 0)
                                        {
                                            if (ProcessStep(true))
                                            {
                                                DoRefresh();
                                            }
                                        }
                                    }
                                    else if ((PValidationStyle.ValidationType == ValidationTypes.Numeric && PValidationStyle.NumericValidationStyle.Increment != 0))
                                    {
                                        Value = System.Convert.ToDouble(Value) + PValidationStyle.NumericValidationStyle.Increment;
                                    }
                                    if ((ButtonClickEvent != null))
                                    {
                                        ELEntryBoxButtonClickEventArgs e = new ELEntryBoxButtonClickEventArgs(MyButton, ELEntryBoxButtonParts.Top);
                                        ButtonClickEvent(this, e);
                                    }
                                    WasProcessed = true;
                                }
                                // Lower spin half mirrors the upper one with a downward step or a
                                // subtraction: Value 10 with Increment 0.5 becomes 9.5. It reports
                                // the Bottom part in ButtonClick.
                                if ((MyButton.MyButtonRectangle2.Contains(MyCursorPosition)))
                                {
                                    if ((PValidationStyle.ValidationType == ValidationTypes.DateTime && PValidationStyle.DateTimeValidationStyle.EntryType == DateTimeEntryTypes.Masked))
                                    {
                                        if (_SelectionPosition >= 0)
                                        {
                                            if (ProcessStep(false))
                                            {
                                                DoRefresh();
                                            }
                                        }
                                    }
                                    else if ((PValidationStyle.ValidationType == ValidationTypes.Numeric && PValidationStyle.NumericValidationStyle.Increment != 0))
                                    {
                                        Value = System.Convert.ToDouble(Value) - PValidationStyle.NumericValidationStyle.Increment;
                                    }
                                    if ((ButtonClickEvent != null))
                                    {
                                        ELEntryBoxButtonClickEventArgs e = new ELEntryBoxButtonClickEventArgs(MyButton, ELEntryBoxButtonParts.Bottom);
                                        ButtonClickEvent(this, e);
                                    }
                                    WasProcessed = true;
                                }
                                break;
                        }
                        break;
                    case EditorButtonVisualStyles.Standard:
                        // Fall through
                    case EditorButtonVisualStyles.Office2003:
                        switch (MyButton.ButtonType)
                        {
                            case EntryBoxButtonTypes.Standard:
                                // Fall through
                            case EntryBoxButtonTypes.DropDown:
                                if (MyButton.MyGraphicsPath.IsVisible(new System.Drawing.Point((MyCursorPosition.X - MyButton.MyButtonRectangle.Left), (MyCursorPosition.Y - MyButton.MyButtonRectangle.Top))))
                                {
                                    if ((MyButton.ButtonType == EntryBoxButtonTypes.DropDown))
                                    {
                                        MyDropDownButton = MyButton;
                                        PrivateShowDropDown();
                                    }
                                    if ((ButtonClickEvent != null))
                                    {
                                        ELEntryBoxButtonClickEventArgs e = new ELEntryBoxButtonClickEventArgs(MyButton, ELEntryBoxButtonParts.Top);
                                        ButtonClickEvent(this, e);
                                    }
                                    WasProcessed = true;
                                }
                                break;
                            case EntryBoxButtonTypes.Spin:
                                // Any point inside the path but outside MyButtonRectangle is
                                // handled as the lower half. This also covers the synthesized
                                // shortcut point inside MyButtonRectangle2.
                                if (MyButton.MyGraphicsPath.IsVisible(new System.Drawing.Point(MyCursorPosition.X - MyButton.MyButtonRectangle.Left, MyCursorPosition.Y - MyButton.MyButtonRectangle.Top)))
                                {
                                    if ((MyButton.MyButtonRectangle.Contains(MyCursorPosition)))
                                    {
                                        if ((PValidationStyle.ValidationType == ValidationTypes.DateTime && PValidationStyle.DateTimeValidationStyle.EntryType == DateTimeEntryTypes.Masked))
                                        {
                                            if (_SelectionPosition >= 0)
                                            {
                                                if (ProcessStep(true))
                                                {
                                                    DoRefresh();
                                                }
                                            }
                                        }
                                        else if ((PValidationStyle.ValidationType == ValidationTypes.Numeric && PValidationStyle.NumericValidationStyle.Increment != 0))
                                        {
                                            Value = System.Convert.ToDouble(Value) + PValidationStyle.NumericValidationStyle.Increment;
                                        }
                                        if ((ButtonClickEvent != null))
                                        {
                                            ELEntryBoxButtonClickEventArgs e = new ELEntryBoxButtonClickEventArgs(MyButton, ELEntryBoxButtonParts.Top);
                                            ButtonClickEvent(this, e);
                                        }
                                        WasProcessed = true;
                                    }
                                    else
                                    {
                                        if ((PValidationStyle.ValidationType == ValidationTypes.DateTime && PValidationStyle.DateTimeValidationStyle.EntryType == DateTimeEntryTypes.Masked))
                                        {
                                            if (_SelectionPosition >= 0)
                                            {
                                                if (ProcessStep(false))
                                                {
                                                    DoRefresh();
                                                }
                                            }
                                        }
                                        else if ((PValidationStyle.ValidationType == ValidationTypes.Numeric && PValidationStyle.NumericValidationStyle.Increment != 0))
                                        {
                                            Value = System.Convert.ToDouble(Value) - PValidationStyle.NumericValidationStyle.Increment;
                                        }
                                        if ((ButtonClickEvent != null))
                                        {
                                            ELEntryBoxButtonClickEventArgs e = new ELEntryBoxButtonClickEventArgs(MyButton, ELEntryBoxButtonParts.Bottom);
                                            ButtonClickEvent(this, e);
                                        }
                                        WasProcessed = true;
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
            return WasProcessed;
        }

        /// <summary>
        /// Ignores clicks while a drop-down is open. Button actions already ran on mouse-down.
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            if (MyDropDownActive)
            {
                return;
            }
            System.Drawing.Point MyCursorPosition = PointToClient(Control.MousePosition);
            base.OnClick(e);
        }

        /// <summary>
        /// KeyData includes modifiers, so a shortcut must match the full combination (for example
        /// Ctrl+Down, not just Down). The first matching button wins. The synthesized point is the
        /// horizontal centre and a quarter of the height down: rectangle (100, 2, 16, 8) gives
        /// (108, 4), which lies inside that rectangle.
        /// </summary>
        private void MyTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            foreach (ELEntryBoxButton MyButton in PButtonStyle.Buttons)
            {
                if ((Keys)MyButton.Shortcut == e.KeyData)
                {
                    OnCustomClick(new System.Drawing.Point(MyButton.MyButtonRectangle.Left + (MyButton.MyButtonRectangle.Width / 2), MyButton.MyButtonRectangle.Top + (MyButton.MyButtonRectangle.Height / 4)));
                    // Marking the key handled keeps the text box from also processing it.
                    e.Handled = true;
                    break;
                }
                else if ((MyButton.ButtonType == EntryBoxButtonTypes.Spin && (Keys)MyButton.SecondShortcut == e.KeyData))
                {
                    OnCustomClick(new System.Drawing.Point(MyButton.MyButtonRectangle2.Left + (MyButton.MyButtonRectangle2.Width / 2), MyButton.MyButtonRectangle2.Top + (MyButton.MyButtonRectangle2.Height / 4)));
                    e.Handled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// In masked date mode the control itself receives keys, so the same shortcut routing runs
        /// here before base handling.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            MyTextBox_KeyDown(this, e);
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Limits the distance rectangle's height to the button size's smaller positive side. Empty
        /// ButtonSize caps it at 16. A 20x12 size caps it at 12, and so does 12x20. A square 16x16
        /// size meets neither branch and leaves the height unchanged.
        /// </summary>
        protected override System.Drawing.Rectangle OnUpdateDistanceRectangle(System.Drawing.Rectangle MyDistanceRectangle)
        {
            if ((PButtonStyle.ButtonSize == System.Drawing.Size.Empty))
            {
                if ((MyDistanceRectangle.Height > ButtonWidth))
                {
                    MyDistanceRectangle.Height = ButtonWidth;
                }
            }
            else
            {
                if ((PButtonStyle.ButtonSize.Height > PButtonStyle.ButtonSize.Width && PButtonStyle.ButtonSize.Width > 0))
                {
                    if ((MyDistanceRectangle.Height > PButtonStyle.ButtonSize.Width))
                    {
                        MyDistanceRectangle.Height = PButtonStyle.ButtonSize.Width;
                    }
                }
                else if ((PButtonStyle.ButtonSize.Width > PButtonStyle.ButtonSize.Height && PButtonStyle.ButtonSize.Height > 0))
                {
                    if ((MyDistanceRectangle.Height > PButtonStyle.ButtonSize.Height))
                    {
                        MyDistanceRectangle.Height = PButtonStyle.ButtonSize.Height;
                    }
                }
            }
            return MyDistanceRectangle;
        }

        /// <summary>
        /// Places the buttons and shrinks the text box to the space left over. The text box
        /// rectangle is widened by 1 pixel per side (and by 1 more pixel on every side without a
        /// border). Buttons are then laid out in collection order from the left or right edge, each
        /// one vertically centred and taking its width plus ButtonGap from the available area.
        /// </summary>
        protected override void OnPositionTextBox(PositionTextBoxEventArgs e)
        {
            Rectangle MyTempRectangle;
            System.Drawing.Size MyTempSize;
            bool First;
            bool Last;
            Rectangle MyOuterRectangle = e.TextBoxRectangle;
            MyTempRectangle = new Rectangle(MyOuterRectangle.Location, e.TextBoxRectangle.Size);
            MyTempRectangle.Inflate(1, 0);
            if (PEditBoxStyle.BorderStyle.BorderType == BorderTypes.None)
            {
                MyTempRectangle.Inflate(1, 1);
            }
            else
            {
                MyTempRectangle.Inflate(0, 0);
            }
            MyTempSize = System.Drawing.Size.Empty;
            // Button height is ButtonSize.Height capped at the area height, or the full area
            // height when no height is set.
            if ((PButtonStyle.ButtonSize.Height > 0))
            {
                if ((MyTempRectangle.Height > PButtonStyle.ButtonSize.Height))
                {
                    MyTempSize.Height = PButtonStyle.ButtonSize.Height;
                }
                else
                {
                    MyTempSize.Height = MyTempRectangle.Height;
                }
            }
            else
            {
                MyTempSize.Height = MyTempRectangle.Height;
            }
            // Button width is compared with the area height, not its width. ButtonSize.Width 30 in
            // a 20 pixel tall area gives 20, and 12 gives 12. Without a width, buttons are 16
            // wide, or square when the area is 16 pixels or less.
            if ((PButtonStyle.ButtonSize.Width > 0))
            {
                if ((MyTempRectangle.Height > PButtonStyle.ButtonSize.Width))
                {
                    MyTempSize.Width = PButtonStyle.ButtonSize.Width;
                }
                else
                {
                    MyTempSize.Width = MyTempRectangle.Height;
                }
            }
            else if ((MyTempRectangle.Height > ButtonWidth))
            {
                MyTempSize.Width = ELEntryBox.ButtonWidth;
            }
            else
            {
                MyTempSize.Width = MyTempRectangle.Height;
            }

            First = true;
            Last = true;
            foreach (ELEntryBoxButton MyButton in PButtonStyle.Buttons)
            {
                // RtlTranslateLeftRight mirrors ButtonPosition under right-to-left layout, so a
                // Left button is placed on the right edge there.
                if ((RtlTranslateLeftRight(MyButton.ButtonPosition) == System.Windows.Forms.LeftRightAlignment.Left))
                {
                    if ((MyButton.ButtonType == EntryBoxButtonTypes.Spin))
                    {
                        // Spin halves split the height with the remainder going to the lower half.
                        // A height of 20 at y 2 gives an upper half at y 2, height 10, and a lower
                        // half at y 12, height 10. A height of 21 gives halves of 10 and 11.
                        MyButton.MyButtonRectangle = new Rectangle(new System.Drawing.Point(MyTempRectangle.Location.X, (MyTempRectangle.Size.Height - MyTempSize.Height) / 2 + MyTempRectangle.Location.Y), new System.Drawing.Size(MyTempSize.Width, MyTempSize.Height / 2));
                        MyButton.MyButtonRectangle2 = new Rectangle(new System.Drawing.Point(MyTempRectangle.Location.X, (MyTempRectangle.Size.Height - MyTempSize.Height) / 2 + MyTempRectangle.Location.Y + MyTempSize.Height / 2), new System.Drawing.Size(MyTempSize.Width, MyTempSize.Height - MyTempSize.Height / 2));
                    }
                    else
                    {
                        MyButton.MyButtonRectangle = new Rectangle(new System.Drawing.Point(MyTempRectangle.Location.X, (MyTempRectangle.Size.Height - MyTempSize.Height) / 2 + MyTempRectangle.Location.Y), MyTempSize);
                    }
                    // Left buttons sit at the current left edge, and the area then starts after
                    // the button and gap. The text box start and width follow the area.
                    MyTempRectangle.Size = new System.Drawing.Size(MyTempRectangle.Size.Width - MyTempSize.Width - PButtonStyle.ButtonGap, MyTempRectangle.Size.Height);
                    MyTempRectangle.Location = new System.Drawing.Point(MyTempRectangle.Location.X + MyTempSize.Width + PButtonStyle.ButtonGap, MyTempRectangle.Location.Y);
                    e.Size = new System.Drawing.Size(MyTempRectangle.Width, e.Size.Height);
                    e.Location = new System.Drawing.Point(MyTempRectangle.Location.X, e.Location.Y);
                }
                else
                {
                    if ((MyButton.ButtonType == EntryBoxButtonTypes.Spin))
                    {
                        // Right buttons are inset by the gap from the current right edge. With
                        // area X 0, width 100, button width 16 and gap 2, the button starts at 82
                        // and the remaining area is 82 wide.
                        MyButton.MyButtonRectangle = new Rectangle(new System.Drawing.Point(MyTempRectangle.Location.X + MyTempRectangle.Size.Width - MyTempSize.Width - PButtonStyle.ButtonGap, (MyTempRectangle.Size.Height - MyTempSize.Height) / 2 + MyTempRectangle.Location.Y), new System.Drawing.Size(MyTempSize.Width, MyTempSize.Height / 2));
                        MyButton.MyButtonRectangle2 = new Rectangle(new System.Drawing.Point(MyTempRectangle.Location.X + MyTempRectangle.Size.Width - MyTempSize.Width - PButtonStyle.ButtonGap, (MyTempRectangle.Size.Height - MyTempSize.Height) / 2 + MyTempRectangle.Location.Y + MyTempSize.Height / 2), new System.Drawing.Size(MyTempSize.Width, MyTempSize.Height - MyTempSize.Height / 2));
                    }
                    else
                    {
                        MyButton.MyButtonRectangle = new Rectangle(new System.Drawing.Point(MyTempRectangle.Location.X + MyTempRectangle.Size.Width - MyTempSize.Width - PButtonStyle.ButtonGap, (MyTempRectangle.Size.Height - MyTempSize.Height) / 2 + MyTempRectangle.Location.Y), MyTempSize);
                    }
                    MyTempRectangle.Size = new System.Drawing.Size(MyTempRectangle.Size.Width - MyTempSize.Width - PButtonStyle.ButtonGap, MyTempRectangle.Size.Height);
                    e.Size = new System.Drawing.Size(MyTempRectangle.Width, e.Size.Height);
                }
                MyButton.MyInnerRectangle = MyDistanceRectangle;
                // The first left-aligned button in collection order takes the edit box's left
                // corner shapes, and the first right-aligned one takes its right corners. Both are
                // the outermost buttons on their side, so they match the box's rounded ends. Inner
                // buttons are square.
                if ((RtlTranslateLeftRight(MyButton.ButtonPosition) == System.Windows.Forms.LeftRightAlignment.Left && First == true))
                {
                    MyButton.MyBorderStyle.BorderShape.BottomRight = BorderShapes.Rectangle;
                    MyButton.MyBorderStyle.BorderShape.BottomLeft = PEditBoxStyle.BorderStyle.BorderShape.BottomLeft;
                    MyButton.MyBorderStyle.BorderShape.TopLeft = PEditBoxStyle.BorderStyle.BorderShape.TopLeft;
                    MyButton.MyBorderStyle.BorderShape.TopRight = BorderShapes.Rectangle;
                    MyButton.MyBorderStyle.EdgeRadius = PEditBoxStyle.BorderStyle.EdgeRadius;
                    First = false;
                }
                else if ((RtlTranslateLeftRight(MyButton.ButtonPosition) == System.Windows.Forms.LeftRightAlignment.Right && Last == true))
                {
                    MyButton.MyBorderStyle.BorderShape.BottomRight = PEditBoxStyle.BorderStyle.BorderShape.BottomRight;
                    MyButton.MyBorderStyle.BorderShape.BottomLeft = BorderShapes.Rectangle;
                    MyButton.MyBorderStyle.BorderShape.TopLeft = BorderShapes.Rectangle;
                    MyButton.MyBorderStyle.BorderShape.TopRight = PEditBoxStyle.BorderStyle.BorderShape.TopRight;
                    MyButton.MyBorderStyle.EdgeRadius = PEditBoxStyle.BorderStyle.EdgeRadius;
                    Last = false;
                }
                else
                {
                    MyButton.MyBorderStyle.BorderShape.BottomRight = BorderShapes.Rectangle;
                    MyButton.MyBorderStyle.BorderShape.BottomLeft = BorderShapes.Rectangle;
                    MyButton.MyBorderStyle.BorderShape.TopLeft = BorderShapes.Rectangle;
                    MyButton.MyBorderStyle.BorderShape.TopRight = BorderShapes.Rectangle;
                }
            }
            // Final inset of the text box: 4 pixels narrower and moved 1 pixel right.
            e.Size = new System.Drawing.Size(e.Size.Width - 4, e.Size.Height);
            e.Location = new System.Drawing.Point(e.Location.X + 1, e.Location.Y);
        }

        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            // Masked date mode paints the hidden text box's area from a bitmap. Bitmap needs
            // positive dimensions, so a zero-sized text box skips this, while buttons are still
            // drawn below.
            if ((MyTextBox.Width > 0 && MyTextBox.Height > 0 && PValidationStyle.ValidationType == ValidationTypes.DateTime && PValidationStyle.DateTimeValidationStyle.EntryType == DateTimeEntryTypes.Masked))
            {
                if ((MyMaskedBitmap.Size.Width != MyTextBox.Width || MyMaskedBitmap.Size.Height != MyTextBox.Height))
                {
                    MyMaskedBitmap.Dispose();
                    MyMaskedBitmap = new Bitmap(MyTextBox.Width, MyTextBox.Height);
                }
                Graphics MyGraphic = Graphics.FromImage(MyMaskedBitmap);
                SolidBrush MyBrush = new SolidBrush(PEditBoxStyle.BackColor);
                // A flashing edit box uses a fixed colour under the Office2003 visual style and
                // FlashBackColor otherwise. Without flashing, a state style's back colour is used
                // only when it is not Empty, and Default and Pressed keep BackColor.
                if ((MyEditBoxFlashState == true))
                {
                    if ((PVisualStyle == ControlVisualStyles.Office2003))
                    {
                        MyBrush.Color = Color.FromArgb(253, 240, 191);
                    }
                    else
                    {
                        MyBrush.Color = PEditBoxStyle.FlashBackColor;
                    }
                }
                else
                {
                    switch (MyControlState)
                    {
                        case ControlStates.Default:
                            break;
                        case ControlStates.Pressed:
                            break;
                        case ControlStates.Disabled:
                            if ((PEditBoxStyle.StateStyles.DisabledStyle.BackColor != System.Drawing.Color.Empty))
                            {
                                MyBrush.Color = PEditBoxStyle.StateStyles.DisabledStyle.BackColor;
                            }
                            break;
                        case ControlStates.Focus:
                            if ((PEditBoxStyle.StateStyles.FocusStyle.BackColor != System.Drawing.Color.Empty))
                            {
                                MyBrush.Color = PEditBoxStyle.StateStyles.FocusStyle.BackColor;
                            }
                            break;
                        case ControlStates.Hover:
                            if ((PEditBoxStyle.StateStyles.HoverStyle.BackColor != System.Drawing.Color.Empty))
                            {
                                MyBrush.Color = PEditBoxStyle.StateStyles.HoverStyle.BackColor;
                            }
                            break;
                    }
                }
                MyGraphic.FillRectangle(MyBrush, 0, 0, MyMaskedBitmap.Width, MyMaskedBitmap.Height);
                MyBrush.Dispose();
                // The clip rectangle covers the whole buffer. OnMaskedPaint uses its width as the
                // right-to-left starting X.
                System.Windows.Forms.PaintEventArgs PaintEventArgs = new System.Windows.Forms.PaintEventArgs(MyGraphic, new Rectangle(0, 0, MyTextBox.Width, MyTextBox.Height));
                OnMaskedPaint(PaintEventArgs);
                // The finished buffer is drawn without scaling at the text box location, so
                // section Bounds are in text box coordinates.
                pevent.Graphics.DrawImageUnscaled(MyMaskedBitmap, MyTextBox.Left, MyTextBox.Top);
                PaintEventArgs.Dispose();
                MyGraphic.Dispose();
            }
            // Buttons are drawn after the masked content in all modes.
            foreach (ELEntryBoxButton MyButton in PButtonStyle.Buttons)
            {
                MyButton.DrawButton(pevent.Graphics, RightToLeft);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the buffer bitmap, the tooltip and the buttons in the style's collection
            // before base disposal.
            if (disposing)
            {
                if ((MyMaskedBitmap != null))
                {
                    MyMaskedBitmap.Dispose();
                }
                if ((MyToolTip != null))
                {
                    MyToolTip.Dispose();
                }
                foreach (ELEntryBoxButton MyButton in PButtonStyle.Buttons)
                {
                    MyButton.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnFinishingInitialization()
        {
            // Applies the value stored during initialization, except for the Mask type, whose
            // stored value is dropped. Validation of the text box runs in every case.
            if ((PValidationStyle.ValidationType != ValidationTypes.Mask && ValueSetDuringInitilization))
            {
                PValidationStyle.Value = MyTempValue;
                ValueSetDuringInitilization = false;
            }
            PValidationStyle.ValidateTextBox();
        }

        /// <summary>
        /// DroppingDown is raised first, so handlers can assign DropDownControl. If it is still
        /// null, nothing opens and MyDropDownActive stays false.
        /// </summary>
        private void PrivateShowDropDown()
        {
            OnDroppingDown(new ELEntryBoxDropDownEventArgs(MyDropDownButton));
            if ((MyDropDownButton.DropDownControl == null))
            {
                return;
            }
            System.Drawing.Rectangle MyRectangle = MyEditBoxRectangle;
            // Anchors the popup at the button's right edge and the edit box's bottom in screen
            // coordinates. For a right-aligned button the popup's right edge meets the button's
            // right edge. Otherwise the popup's left edge meets the button's left edge: a right
            // edge at 120 with width 16 gives 104.
            System.Drawing.Point MyCursorPosition = PointToScreen(new System.Drawing.Point(MyDropDownButton.MyButtonRectangle.Right, MyRectangle.Bottom));
            if (RtlTranslateLeftRight(MyDropDownButton.ButtonPosition) == System.Windows.Forms.LeftRightAlignment.Right)
            {
                MyCursorPosition = new System.Drawing.Point(MyCursorPosition.X - MyDropDownButton.DropDownControl.Width, MyCursorPosition.Y);
            }
            else
            {
                MyCursorPosition = new System.Drawing.Point(MyCursorPosition.X - MyDropDownButton.MyButtonRectangle.Width, MyCursorPosition.Y);
            }
            // Known popup types are hooked and seeded with the current value. A value that cannot
            // be converted seeds the calendar with null and the calculator with 0.
            if (MyDropDownButton.DropDownControl is ELCalendar)
            {
                ((ELCalendar)MyDropDownButton.DropDownControl).IsDropDownControl = true;
                ((ELCalendar)MyDropDownButton.DropDownControl).SelectionChanged += DropDownCalendar_SelectionChanged;
                try
                {
                    ((ELCalendar)MyDropDownButton.DropDownControl).Value = System.Convert.ToDateTime(PValidationStyle.Value);
                }
                catch
                {
                    ((ELCalendar)MyDropDownButton.DropDownControl).Value = null;
                }
            }
            else if (MyDropDownButton.DropDownControl is ELCalculator)
            {
                ((ELCalculator)MyDropDownButton.DropDownControl).OkButtonClick += DropDownCalendar_OkButtonClick;
                ((ELCalculator)MyDropDownButton.DropDownControl).CancelButtonClick += DropDownCalendar_CancelButtonClick;
                try
                {
                    ((ELCalculator)MyDropDownButton.DropDownControl).Value = Convert.ToDouble(PValidationStyle.Value);
                }
                catch
                {
                    ((ELCalculator)MyDropDownButton.DropDownControl).Value = 0;
                }
            }
            // Set before showing so mouse handlers ignore input while the popup is open. The close
            // handler clears it.
            MyDropDownActive = true;
            MyDropDownContainer = new DropDownContainer(FindForm());
            MyDropDownContainer.UseShadow = MyDropDownButton.DropDownShadow;
            MyDropDownContainer.DropDownClosed += MyDropDownContainer_DropDownClosed;
            // ShowDropDown takes the anchor in the owning form's client coordinates, so the screen
            // point is converted through FindForm.
            MyDropDownContainer.ShowDropDown(MyDropDownButton.DropDownControl, FindForm().PointToClient(MyCursorPosition));
            MyDropDownButton.DropDownControl.Select();
        }

        /// <summary>
        /// Focuses the text box and selects its whole content.
        /// </summary>
        private void OnUpdateSelectedItem()
        {
            MyTextBox.Select();
            MyTextBox.SelectAll();
        }

        protected void OnDroppingDown(ELEntryBoxDropDownEventArgs e)
        {
            if ((DroppingDownEvent != null))
            {
                DroppingDownEvent(this, e);
            }
        }

        protected void OnDropDownClosed(ELEntryBoxDropDownEventArgs e)
        {
            if ((DropDownClosedEvent != null))
            {
                DropDownClosedEvent(this, e);
            }
        }

        /// <summary>
        /// Unhooks the handlers added in PrivateShowDropDown so a later opening does not subscribe
        /// them twice. MyDropDownActive is cleared first because OnMouseLeave does nothing while it
        /// is set.
        /// </summary>
        private void MyDropDownContainer_DropDownClosed(object sender, System.EventArgs e)
        {
            MyDropDownActive = false;
            if (MyDropDownButton.DropDownControl is ELCalendar)
            {
                ((ELCalendar)MyDropDownButton.DropDownControl).IsDropDownControl = false;
                ((ELCalendar)MyDropDownButton.DropDownControl).SelectionChanged -= DropDownCalendar_SelectionChanged;
            }
            else if (MyDropDownButton.DropDownControl is ELCalculator)
            {
                ((ELCalculator)MyDropDownButton.DropDownControl).OkButtonClick -= DropDownCalendar_OkButtonClick;
                ((ELCalculator)MyDropDownButton.DropDownControl).CancelButtonClick -= DropDownCalendar_CancelButtonClick;
            }
            System.Drawing.Point MyCursorPosition = PointToClient(Control.MousePosition);
            // If the mouse is no longer over the control's path, button looks are reset. The
            // control is deselected when it does not hold focus itself or when the text box does.
            if (!(CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y)))
            {
                if (!Focused || MyTextBox.Focused)
                {
                    MySelected = false;
                }
                OnMouseLeave(e);
            }
            OnDropDownClosed(new ELEntryBoxDropDownEventArgs(MyDropDownButton));
            MyDropDownContainer = null;
            DoRefresh();
        }

        /// <summary>
        /// Copies the picked date only for DateTime or String validation. An exception from the
        /// Value setter is swallowed so the popup still closes, and focus returns to the control.
        /// </summary>
        private void DropDownCalendar_SelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                if ((PValidationStyle.ValidationType == ValidationTypes.DateTime || PValidationStyle.ValidationType == ValidationTypes.String))
                {
                    Value = ((ELCalendar)MyDropDownButton.DropDownControl).Value;
                }
            }
            catch
            {
            }
            MyDropDownContainer.CloseDropDown();
            Select();
        }

        /// <summary>
        /// Copies the calculator result only for Numeric or String validation, then closes and
        /// refocuses the same way as the calendar.
        /// </summary>
        private void DropDownCalendar_OkButtonClick(object sender, System.EventArgs e)
        {
            try
            {
                if ((PValidationStyle.ValidationType == ValidationTypes.Numeric || PValidationStyle.ValidationType == ValidationTypes.String))
                {
                    Value = ((ELCalculator)MyDropDownButton.DropDownControl).Value;
                }
            }
            catch
            {
            }
            MyDropDownContainer.CloseDropDown();
            Select();
        }

        /// <summary>
        /// Closes without touching the value.
        /// </summary>
        private void DropDownCalendar_CancelButtonClick(object sender, System.EventArgs e)
        {
            MyDropDownContainer.CloseDropDown();
            Select();
        }

        /// <summary>
        /// Leaves the Default state and deselects, unless the mouse is still hovering. The current
        /// section's pending edit is committed before the repaint.
        /// </summary>
        private void OnMaskedLostFocus(System.EventArgs e)
        {
            if (MyControlState != ControlStates.Hover)
            {
                MyControlState = ControlStates.Default;
                MySelected = false;
            }
            if (_CurrentSection != null)
            {
                _CurrentSection.CommitChanges();
            }
            DoRefresh();
        }

        /// <summary>
        /// On first focus the selection moves from -1 to 0 through SelectionPosition, which skips a
        /// leading separator. Sections [MM, /, dd] select the month.
        /// </summary>
        private void OnMaskedGotFocus(System.EventArgs e)
        {
            if (MyControlState != ControlStates.Focus)
            {
                MyControlState = ControlStates.Focus;
                MySelected = true;
            }
            if (_SelectionPosition < 0)
            {
                SelectionPosition += 1;
            }
            DoRefresh();
        }

        /// <summary>
        /// Lays the sections side by side, leftwards from the right edge under right-to-left
        /// layout. Each section's Bounds is stored for hit-testing. The selected section is
        /// highlighted only while the control is focused.
        /// </summary>
        private void OnMaskedPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle MyRectangle = Rectangle.Empty;
            int MyXCoordinate = 0;
            if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
            {
                MyXCoordinate = e.ClipRectangle.Width;
            }
            StringFormat MyFormat = new StringFormat();
            for (int MyCounter = 0; MyCounter < PSections.Count; MyCounter++)
            {
                BaseDateTimeSection MySection = PSections[MyCounter];
                SizeF MySize = SizeF.Empty;
                // A four-digit year is measured with a fixed four-character sample so its width
                // does not depend on the text currently shown.
                if (MySection is YearSection && MySection.SectionFormat == "yyyy")
                {
                    MySize = e.Graphics.MeasureString("1234", Font);
                }
                else
                {
                    MySize = e.Graphics.MeasureString(MySection.Text, Font);
                }
                if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                {
                    // Widths are rounded up, so a measured width of 14.2 becomes 15 and the next
                    // section starts 15 pixels further.
                    MyRectangle = Rectangle.FromLTRB(MyXCoordinate - (int)Math.Ceiling(MySize.Width), 0, MyXCoordinate, (int)Math.Ceiling(MySize.Height));
                }
                else
                {
                    MyRectangle = Rectangle.FromLTRB(MyXCoordinate, 0, MyXCoordinate + (int)Math.Ceiling(MySize.Width), (int)Math.Ceiling(MySize.Height));
                }
                MySection.Bounds = MyRectangle;
                if ((MySection.Selected == true && Focused))
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, MyRectangle);
                    // Section text is drawn only when Value is a DateTime. Separators are drawn
                    // regardless, so a null value shows just the separators.
                    if (Value is DateTime || MySection is Separator)
                    {
                        e.Graphics.DrawString(MySection.Text, Font, SystemBrushes.HighlightText, MyRectangle, MyFormat);
                    }
                }
                else
                {
                    // Foreground follows the state styles, using a state colour only when it is
                    // not Empty.
                    SolidBrush MyBrush = new SolidBrush(PEditBoxStyle.ForeColor);
                    switch (MyControlState)
                    {
                        case ControlStates.Default:
                            break;
                        case ControlStates.Pressed:
                            break;
                        case ControlStates.Disabled:
                            if ((PEditBoxStyle.StateStyles.DisabledStyle.ForeColor != System.Drawing.Color.Empty))
                            {
                                MyBrush.Color = PEditBoxStyle.StateStyles.DisabledStyle.ForeColor;
                            }
                            break;
                        case ControlStates.Focus:
                            if ((PEditBoxStyle.StateStyles.FocusStyle.ForeColor != System.Drawing.Color.Empty))
                            {
                                MyBrush.Color = PEditBoxStyle.StateStyles.FocusStyle.ForeColor;
                            }
                            break;
                        case ControlStates.Hover:
                            if ((PEditBoxStyle.StateStyles.HoverStyle.ForeColor != System.Drawing.Color.Empty))
                            {
                                MyBrush.Color = PEditBoxStyle.StateStyles.HoverStyle.ForeColor;
                            }
                            break;
                    }
                    
                    if (Value is DateTime || MySection is Separator)
                    {
                        e.Graphics.DrawString(MySection.Text, Font, MyBrush, MyRectangle, MyFormat);
                    }

                    MyBrush.Dispose();
                }
                if ((RightToLeft == System.Windows.Forms.RightToLeft.Yes))
                {
                    MyXCoordinate -= MyRectangle.Width;
                }
                else
                {
                    MyXCoordinate += MyRectangle.Width;
                }
            }
            MyFormat.Dispose();
        }

        /// <summary>
        /// Focus errors are ignored. Every selectable section's Selected flag is overwritten by its
        /// own hit test, which deselects the ones not hit. The last section hit is the one
        /// reported.
        /// </summary>
        private void OnMaskedMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                Focus();
            }
            catch
            {
            }
            int MyFoundPosition = -1;
            for (int MyCounter = 0; MyCounter <= PSections.Count - 1; MyCounter++)
            {
                BaseDateTimeSection MySection = PSections[MyCounter];
                if ((!(MySection is Separator)))
                {
                    // Day sections with more than two format letters show day names (ddd, dddd)
                    // and are never selectable, which matches SelectableSectionCount.
                    if ((!(MySection is DaySection) || MySection.SectionFormat.Length <= 2))
                    {
                        MySection.Selected = MySection.Hittest(e.X, e.Y);
                        if ((MySection.Selected == true))
                        {
                            MyFoundPosition = MyCounter;
                        }
                    }
                }
            }
            // A hit on a new section moves the selection through the setter, which commits the
            // previous section's edit. A hit on the current section changes nothing further.
            if ((MyFoundPosition != -1 && MyFoundPosition != _SelectionPosition))
            {
                SelectionPosition = MyFoundPosition;
                DoRefresh(MyEditBoxRectangle);
            }
            // A click that hits no section leaves the current section marked as selected, since
            // the loop above cleared its flag.
            if ((MyFoundPosition == -1 && _SelectionPosition != -1))
            {
                PSections[_SelectionPosition].Selected = true;
            }
        }

        /// <summary>
        /// Intercepts keys only in masked date mode with a section selected. Other modes and the
        /// unselected state fall through to normal processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if ((PValidationStyle.ValidationType != ValidationTypes.DateTime || PValidationStyle.DateTimeValidationStyle.EntryType != DateTimeEntryTypes.Masked))
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            if ((_SelectionPosition < 0))
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            switch (keyData)
            {
                // Left and Right move the selection one step, swapped under right-to-left layout.
                // The setter wraps the index and skips separators.
                case System.Windows.Forms.Keys.Left:
                    if ((RightToLeft == System.Windows.Forms.RightToLeft.Yes))
                    {
                        SelectionPosition += 1;
                    }
                    else
                    {
                        SelectionPosition -= 1;
                    }
                    return true;
                case System.Windows.Forms.Keys.Right:
                    if ((RightToLeft == System.Windows.Forms.RightToLeft.Yes))
                    {
                        SelectionPosition -= 1;
                    }
                    else
                    {
                        SelectionPosition += 1;
                    }
                    return true;
                // Up and Down step the current section. Both keys are consumed even when the step
                // changes nothing.
                case System.Windows.Forms.Keys.Up:
                    if ((ProcessStep(true)))
                    {
                        DoRefresh();
                    }
                    return true;
                case System.Windows.Forms.Keys.Down:
                    if ((ProcessStep(false)))
                    {
                        DoRefresh();
                    }
                    return true;
                // Returning false leaves Tab to the normal focus navigation.
                case System.Windows.Forms.Keys.Tab:
                    return false;
                default:
                    // The key code is cast to a character for the current section. Keys.D0 to
                    // Keys.D9 share their codes with the characters '0' to '9', and the cast drops
                    // modifier bits. Characters the section rejects fall through to base
                    // processing.
                    if ((_CurrentSection.InsertChar((char)keyData)))
                    {
                        DoRefresh();
                        return true;
                    }
                    else
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }
            }
        }

        /// <summary>
        /// Runs whenever a validation property changes. Masked date mode hides the text box,
        /// changes the tab stop and rebuilds the sections each time. Other modes show the text box
        /// again and restore the tab stop only when it had been hidden.
        /// </summary>
        private void ValidationStylePropertyChanged(object sender, System.EventArgs e)
        {
            if ((PValidationStyle.ValidationType == ValidationTypes.DateTime && PValidationStyle.DateTimeValidationStyle.EntryType == DateTimeEntryTypes.Masked))
            {
                if ((MyTextBox.Visible))
                {
                    MyTextBox.Visible = false;
                }
                ChangeTabStop(true);
                ParseFormat();
            }
            else
            {
                if ((!(MyTextBox.Visible)))
                {
                    MyTextBox.Visible = true;
                    ChangeTabStop(false);
                }
            }
            PValidationStyle.ValidateTextBox();
            DoRefresh();
        }

        /// <summary>
        /// Counts sections that can hold the selection, with the same filter as OnMaskedMouseDown.
        /// Pattern "dddd, MMMM dd, yyyy" splits into nine tokens, of which MMMM, dd and yyyy count,
        /// giving 3.
        /// </summary>
        private int SelectableSectionCount()
        {
            int MyCount = 0;
            foreach (BaseDateTimeSection MySection in PSections)
            {
                if ((!(MySection is Separator)))
                {
                    if ((!(MySection is DaySection) || MySection.SectionFormat.Length <= 2))
                    {
                        MyCount++;
                    }
                }
            }
            return MyCount;
        }

        #endregion

        #region Friend Properties
        internal BaseDateTimeSection CurrentSection
        {
            get
            {
                return _CurrentSection;
            }
        }

        /// <summary>
        /// Moving the selection commits and ends the current section's edit first. The index wraps:
        /// Count or more becomes 0, and below 0 becomes Count - 1. Only the section finally chosen
        /// is marked Selected.
        /// </summary>
        internal int SelectionPosition
        {
            get
            {
                return _SelectionPosition;
            }
            set
            {
                if ((_SelectionPosition != value))
                {
                    if ((_CurrentSection != null && _CurrentSection.InEdit))
                    {
                        _CurrentSection.CommitChanges();
                        _CurrentSection.InEdit = false;
                    }
                    // The step size is kept so that a landing on an unselectable section moves
                    // again in the same direction. With [MM, /, dd, /, yyyy] and position 0, +1
                    // lands on "/" and moves on to dd at 2. From 4, +1 wraps to 0.
                    int modifier = value - _SelectionPosition;
                    _SelectionPosition = value;
                    if ((_SelectionPosition >= PSections.Count))
                    {
                        _SelectionPosition = 0;
                    }
                    if ((_SelectionPosition < 0))
                    {
                        _SelectionPosition = PSections.Count - 1;
                    }
                    _CurrentSection = PSections[_SelectionPosition];
                    if ((_CurrentSection is Separator))
                    {
                        // The separator retry needs more than one section, and the day-name retry
                        // needs at least one selectable section.
                        if ((PSections.Count > 1))
                        {
                            SelectionPosition += modifier;
                        }
                        return;
                    }
                    else if ((_CurrentSection is DaySection && _CurrentSection.SectionFormat.Length > 2))
                    {
                        if ((SelectableSectionCount() > 0))
                        {
                            SelectionPosition += modifier;
                        }
                        return;
                    }
                    for (int MyCounter = 0; MyCounter < PSections.Count; MyCounter++)
                    {
                        BaseDateTimeSection MyItem = PSections[MyCounter];
                        MyItem.Selected = (MyCounter == _SelectionPosition);
                    }
                    DoRefresh(MyEditBoxRectangle);
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Chooses the culture pattern for the format type, joining date and time patterns with a
        /// space for the combined types. A format type matching no case keeps the previous mask.
        /// </summary>
        private void ParseFormat()
        {
            switch (PValidationStyle.DateTimeValidationStyle.FormatType)
            {
                case DateTimeFormatTypes.ShortDate:
                    PDateMask = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                    break;
                case DateTimeFormatTypes.LongDate:
                    PDateMask = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern;
                    break;
                case DateTimeFormatTypes.ShortDateTime:
                    PDateMask = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " + System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                    break;
                case DateTimeFormatTypes.LongDateTime:
                    PDateMask = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern + " " + System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                    break;
                case DateTimeFormatTypes.LongTime:
                    PDateMask = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                    break;
                case DateTimeFormatTypes.ShortTime:
                    PDateMask = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                    break;
            }
            // Sections are rebuilt from tokens classified by their first letter, case-sensitively:
            // "M" is month but "m" is minute, "H" and "h" are hour, "t" is AM/PM. Anything else
            // becomes a separator. Pattern "M/d/yyyy" yields Month, Separator, Day, Separator,
            // Year.
            if (PDateMask != null && PDateMask.Length > 0)
            {
                PSections.Clear();
                System.Collections.ArrayList MySections = SplitMask();
                foreach (string MySection in MySections)
                {
                    if (MySection.StartsWith("M"))
                    {
                        BaseDateTimeSection MyMonth = PSections.Add(typeof(MonthSection), section_SectionValueChanged);
                        MyMonth.SectionFormat = MySection;
                    }
                    else if (MySection.StartsWith("d"))
                    {
                        BaseDateTimeSection MyDay = PSections.Add(typeof(DaySection), section_SectionValueChanged);
                        MyDay.SectionFormat = MySection;
                    }
                    else if (MySection.StartsWith("y"))
                    {
                        BaseDateTimeSection MyYear = PSections.Add(typeof(YearSection), section_SectionValueChanged);
                        MyYear.SectionFormat = MySection;
                    }
                    else if (MySection.StartsWith("H"))
                    {
                        BaseDateTimeSection MyHour = PSections.Add(typeof(HourSection), section_SectionValueChanged);
                        MyHour.SectionFormat = MySection;
                    }
                    else if (MySection.StartsWith("h"))
                    {
                        BaseDateTimeSection MyHour = PSections.Add(typeof(HourSection), section_SectionValueChanged);
                        MyHour.SectionFormat = MySection;
                    }
                    else if (MySection.StartsWith("m"))
                    {
                        BaseDateTimeSection MyMinute = PSections.Add(typeof(MinuteSection), section_SectionValueChanged);
                        MyMinute.SectionFormat = MySection;
                    }
                    else if (MySection.StartsWith("s"))
                    {
                        BaseDateTimeSection MySecond = PSections.Add(typeof(SecondSection), section_SectionValueChanged);
                        MySecond.SectionFormat = MySection;
                    }
                    else if (MySection.StartsWith("t"))
                    {
                        BaseDateTimeSection MyAMPM = PSections.Add(typeof(AMPMSection), section_SectionValueChanged);
                        MyAMPM.SectionFormat = MySection;
                    }
                    else
                    {
                        BaseDateTimeSection MySeparator = PSections.Add(typeof(Separator), section_SectionValueChanged);
                        switch (MySection)
                        {
                            // The tokens "/", "." and ":" are shown with the date and time
                            // separators of MyDateTimeFormat; other tokens are shown as they are.
                            case "/":
                            case ".":
                                MySeparator.Text = PValidationStyle.DateTimeValidationStyle.MyDateTimeFormat.DateSeparator;
                                break;
                            case ":":
                                MySeparator.Text = PValidationStyle.DateTimeValidationStyle.MyDateTimeFormat.TimeSeparator;
                                break;
                            default:
                                MySeparator.Text = MySection;
                                break;
                        }
                    }
                }
            }
            // The selection is cleared in every case, so the next focus or key movement starts
            // again from the sections' beginning.
            _SelectionPosition = -1;
        }

        /// <summary>
        /// Each match is either a run of letters, digits and underscores or a single other
        /// character. "HH:mm" splits into HH, ":" and mm, and a space becomes its own separator
        /// token.
        /// </summary>
        private System.Collections.ArrayList SplitMask()
        {
            System.Collections.ArrayList MyList = new System.Collections.ArrayList();
            System.Text.RegularExpressions.Regex MyRegex = new System.Text.RegularExpressions.Regex("\\w+|[^A-Za-z0-9_]", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
            for (System.Text.RegularExpressions.Match MyMatch = MyRegex.Match(PDateMask); MyMatch.Success; MyMatch = MyMatch.NextMatch())
            {
                MyList.Add(MyMatch.Value);
            }
            return MyList;
        }

        /// <summary>
        /// Steps the current section by the increment that DateTimeValidationStyle sets for its
        /// type. AM/PM and separator sections return false. A true result tells the caller to
        /// repaint.
        /// </summary>
        private bool ProcessStep(bool increment)
        {
            if ((_CurrentSection == null))
            {
                return false;
            }
            if ((_CurrentSection is YearSection))
            {
                if (increment)
                {
                    return _CurrentSection.Increment(PValidationStyle.DateTimeValidationStyle.YearIncrement);
                }
                else
                {
                    return _CurrentSection.Decrement(PValidationStyle.DateTimeValidationStyle.YearIncrement);
                }
            }
            else if ((_CurrentSection is MonthSection))
            {
                if (increment)
                {
                    return _CurrentSection.Increment(PValidationStyle.DateTimeValidationStyle.MonthIncrement);
                }
                else
                {
                    return _CurrentSection.Decrement(PValidationStyle.DateTimeValidationStyle.MonthIncrement);
                }
            }
            else if ((_CurrentSection is DaySection))
            {
                if (increment)
                {
                    return _CurrentSection.Increment(PValidationStyle.DateTimeValidationStyle.DayIncrement);
                }
                else
                {
                    return _CurrentSection.Decrement(PValidationStyle.DateTimeValidationStyle.DayIncrement);
                }
            }
            else if ((_CurrentSection is HourSection))
            {
                if (increment)
                {
                    return _CurrentSection.Increment(PValidationStyle.DateTimeValidationStyle.HourIncrement);
                }
                else
                {
                    return _CurrentSection.Decrement(PValidationStyle.DateTimeValidationStyle.HourIncrement);
                }
            }
            else if ((_CurrentSection is MinuteSection))
            {
                if (increment)
                {
                    return _CurrentSection.Increment(PValidationStyle.DateTimeValidationStyle.MinuteIncrement);
                }
                else
                {
                    return _CurrentSection.Decrement(PValidationStyle.DateTimeValidationStyle.MinuteIncrement);
                }
            }
            else if ((_CurrentSection is SecondSection))
            {
                if (increment)
                {
                    return _CurrentSection.Increment(PValidationStyle.DateTimeValidationStyle.SecondIncrement);
                }
                else
                {
                    return _CurrentSection.Decrement(PValidationStyle.DateTimeValidationStyle.SecondIncrement);
                }
            }
            else
            {
                return false;
            }
        }

        private void section_SectionValueChanged(BaseDateTimeSection sender)
        {
        }
        #endregion

        /// <summary>
        /// Null and DBNull are compared by identity. Other values use Equals, so a boxed int 5
        /// followed by a double 5.0 counts as a change. Because the Value setter, the Text setter
        /// and the text box's Validated event all route through here, ValueChanged fires once per
        /// distinct value whichever path set it.
        /// </summary>
        private void CheckValueChanged(object NewValue)
        {
            bool Changed = false;
            if ((MyLastValue == null))
            {
                if ((NewValue != null))
                {
                    Changed = true;
                }
            }
            else if ((MyLastValue == DBNull.Value))
            {
                if ((NewValue != DBNull.Value))
                {
                    Changed = true;
                }
            }
            else if (!(MyLastValue.Equals(NewValue)))
            {
                Changed = true;
            }
            if (Changed)
            {
                MyLastValue = NewValue;
                OnValueChanged();
            }
        }

        protected void OnValueChanged()
        {
            if ((ValueChangedEvent != null))
            {
                ValueChangedEvent(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns True if the entire input characters are valid according to the mask
        /// </summary>
        /// <remarks>
        /// This functions works if and only if the validation style is MaskValidationStyle.
        /// If the validation style is not MaskValidationStyle, this function
        /// always returns true.
        /// </remarks>
        /// <returns></returns>
        public bool IsEntryValid()
        {
            if ((PValidationStyle.ValidationType == ValidationTypes.Mask))
            {
                return PValidationStyle.MaskValidationStyle.IsEntryValid();
            }
            return true;
        }

        /// <summary>
        /// Closes the drop down if open.
        /// </summary>
        /// <remarks>
        /// This function is equivalent to calling CloseDropDown on the containing DropDownContainer object.
        /// </remarks>
        public void CloseDropDown()
        {
            // Only acts while a drop-down is open. The container's DropDownClosed event, hooked in
            // PrivateShowDropDown, is where the control's drop-down state is reset.
            if (MyDropDownActive)
            {
                MyDropDownContainer.CloseDropDown();
                Select();
            }
        }

        /// <summary>
        /// Shows the drop down for a particular dropdown button.
        /// </summary>
        /// <param name="MyELEntryBoxButton">The EntryBoxButton to display the dropdown.  Must be of DropDown type.</param>
        /// <remarks>
        /// This function will close the current dropdown and open another in the event
        /// that another dropdown is already open.
        /// </remarks>
        public void ShowDropDown(ELEntryBoxButton MyELEntryBoxButton)
        {
            // Buttons that are not of DropDown type are ignored. An open drop-down is closed
            // first, so at most one container is active.
            if ((MyELEntryBoxButton.ButtonType == EntryBoxButtonTypes.DropDown))
            {
                if (MyDropDownActive)
                {
                    CloseDropDown();
                }
                MyDropDownButton = MyELEntryBoxButton;
                PrivateShowDropDown();
            }
        }
    }
}
