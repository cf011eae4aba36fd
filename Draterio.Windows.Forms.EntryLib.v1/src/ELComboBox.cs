/*
 * Implements a combo box whose items, data binding, checking and selection all live in a hidden
 * ELListBox, which is shown as a popup through a DropDownContainer when the drop-down button is
 * pressed or F4 is used. Most data and drop-down appearance properties forward straight to that
 * list box, and its events are raised again with this control as the sender. In DropDown style the
 * user types into the inherited text box, with exact-match syncing and autocomplete. In
 * DropDownList style the control hides that text box and paints the selected text, checked values
 * and images itself in OnPaintBackground. OnPositionTextBox computes the button, image and inner
 * edit rectangles that painting and mouse hit-testing then rely on, and MyDropDownActive makes
 * most focus and mouse handlers return early while the popup is open.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// Designer attributes put the control in the toolbox with a license provider and declare
    /// lookup binding through DataSource, ValueMember and SelectedValue, which forward to the inner
    /// list box's members of the same names.
    /// </summary>
    [ToolboxItem(true)]
    [LicenseProvider(typeof(EntryLibLicenseProvider))]
    [ToolboxBitmap(typeof(ELComboBox), "ELComboBox.ico")]
    [LookupBindingProperties("DataSource", "DataSource", "ValueMember", "SelectedValue")]
    public class ELComboBox : ELCaptionControlBase
    {
        /// <summary>
        /// Default button width in pixels, used when ButtonStyle.ButtonSize has no width; it also
        /// caps the distance rectangle height and supplies the default drop-down item height (40 by
        /// 16).
        /// </summary>
        private const int ButtonWidth = 16;

        /// <summary>
        /// Owns the items, checked items, data binding and selection; it stays hidden inside this
        /// control until ShowDropDown hands it to a popup container.
        /// </summary>
        private ELListBox MyListBox = new ELListBox();
        /// <summary>
        /// Inner area of the edit box minus the button width plus one pixel, recomputed by
        /// OnPositionTextBox; used for the focus highlight, the DropDownList click test and
        /// owner-draw bounds.
        /// </summary>
        protected Rectangle MyEditBoxInnerRectangle = Rectangle.Empty;
        /// <summary>
        /// Where the selected item's image is drawn in the edit portion; Empty when there is no
        /// ImageList or the display type is not TextAndImage, and a non-empty value makes
        /// OnUpdateSelectedItem repaint.
        /// </summary>
        private Rectangle MyImageRectangle = Rectangle.Empty;
        /// <summary>
        /// Selected index captured when the popup opens or when typed text selects an item; Click
        /// and Return compare against it to decide whether SelectedIndexChanged must be raised by
        /// hand, since it is suppressed while the popup is open.
        /// </summary>
        private int MyLastSelectedIndex = -1;
        /// <summary>
        /// Created anew by each ShowDropDown and set back to null when the popup closes.
        /// </summary>
        private DropDownContainer MyDropDownContainer;
        /// <summary>
        /// Set by a key press in the text box so that OnUpdateSelectedItem leaves the typed text
        /// alone; OnUpdateSelectedItem and the no-change branch of the TextChanged handler clear it
        /// again.
        /// </summary>
        private bool MyKeyEntry;
        /// <summary>
        /// Set by Click or Return before closing the popup so the close handler skips its
        /// mouse-leave and mouse-move simulation; the close handler always clears it.
        /// </summary>
        private bool SelectionChangedByClick;
        /// <summary>
        /// Holds the button's rectangles, graphics path, border and hover/pressed states that the
        /// mouse handlers update and OnPaintBackground draws.
        /// </summary>
        protected ELComboBoxButton PButtonStyle = new ELComboBoxButton();
        protected DropDownStyles PDropDownStyle;
        /// <summary>
        /// Upper limit on the rows the popup's automatic height covers; read only by ShowDropDown.
        /// </summary>
        protected int PMaxDropDownItems = 8;
        /// <summary>
        /// Popup size override; a zero width or zero height means that dimension is computed from
        /// the edit box or the items.
        /// </summary>
        protected Size PDropDownSize = Size.Empty;
        protected bool PDropDownShadow = false;
        protected bool PAutoComplete = true;
        protected DisplayTypes PComboDisplayType = DisplayTypes.TextAndImage;
        /// <summary>
        /// Character placed between checked item values when the edit portion lists them.
        /// </summary>
        protected char PCheckedDisplaySeparator = ',';

        /// <summary>
        /// Raised through the list box handler only while the popup is closed; while it is open,
        /// Click or Return raise it after closing if the index moved.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs whenever the 'SelectedIndex' property for this control changes.")]
        public event EventHandler SelectedIndexChanged;

        [Category("Behavior")]
        [Description("Occurs whenever the 'CheckedItems' property for this control changes.")]
        public event EventHandler CheckedItemsChanged;

        [Category("Property Changed")]
        [Description("Occurs whenever the 'DataSource' property for this control changes.")]
        public event EventHandler DataSourceChanged;

        [Category("Property Changed")]
        [Description("Occurs whenever the 'ValueMember' property for this control changes.")]
        public event EventHandler ValueMemberChanged;

        [Category("Property Changed")]
        [Description("Occurs whenever the 'KeyMember' property for this control changes.")]
        public event EventHandler KeyMemberChanged;

        [Category("Property Changed")]
        [Description("Occurs whenever the 'ImageIndexMember' property for this control changes.")]
        public event EventHandler ImageIndexMemberChanged;

        /// <summary>
        /// Forwarded from the list box when it measures items for custom drawing.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs whenever a particular item's height needs to be measured.")]
        public event MeasureItemEventHandler MeasureItem;

        /// <summary>
        /// Forwarded from the list box, and also raised by OnPaintBackground for the edit portion
        /// in owner-draw DropDownList mode, with the selected index and the inner edit rectangle.
        /// </summary>
        [Category("Behavior")]
        [Description("Occurs whenever a particular item/area needs to be painted.")]
        public event DrawItemEventHandler DrawItem;

        public ELComboBox()
            : base()
        {
            // The license check runs only when the constructor is called from outside this
            // assembly, so controls created inside the library skip it.
            if (Assembly.GetCallingAssembly() != typeof(ELComboBox).Assembly)
            { EntryLibLicenseProvider.CheckLicense(typeof(ELComboBox), this); }

            // Links the default button style object back to this control; the ButtonStyle setter
            // repeats the link for any replacement object.
            PButtonStyle.Parent = this;

            // The list box appears only inside the popup, so its header and footer are turned off
            // and it starts hidden.
            MyListBox.HeaderStyle.Visible = false;
            MyListBox.FooterStyle.Visible = false;
            MyListBox.Visible = false;
            // Gives the popup list a solid window-coloured background and the standard visual
            // style by default.
            DropDownBackgroundStyle.PaintType = PaintTypes.Solid;
            DropDownBackgroundStyle.SolidColor = SystemColors.Window;
            DropDownVisualStyle = ControlVisualStyles.Standard;

            // These subscriptions forward every list box event to this control's own events, and
            // the Click and KeyDown handlers close the popup and commit the selection.
            MyListBox.SelectedIndexChanged += new EventHandler(MyListBox_SelectedIndexChanged);
            MyListBox.CheckedItemsChanged += new EventHandler(MyListBox_CheckedItemsChanged);
            MyListBox.DataSourceChanged += new EventHandler(MyListBox_DataSourceChanged);
            MyListBox.ValueMemberChanged += new EventHandler(MyListBox_ValueMemberChanged);
            MyListBox.KeyMemberChanged += new EventHandler(MyListBox_KeyMemberChanged);
            MyListBox.ImageIndexMemberChanged += new EventHandler(MyListBox_ImageIndexMemberChanged);
            MyListBox.MeasureItem += new MeasureItemEventHandler(MyListBox_MeasureItem);
            MyListBox.DrawItem += new DrawItemEventHandler(MyListBox_DrawItem);
            MyListBox.Click += new EventHandler(MyListBox_Click);
            MyListBox.KeyDown += new KeyEventHandler(MyListBox_KeyDown);
            // Text box handlers provide arrow and F4 navigation, exact-match selection syncing and
            // prefix autocomplete.
            MyTextBox.KeyDown += new KeyEventHandler(MyTextBox_KeyDown);
            MyTextBox.TextChanged += new EventHandler(MyTextBox_TextChanged);
            MyTextBox.KeyPress += new KeyPressEventHandler(MyTextBox_KeyPress);
            // The list box is added as a hidden child so that it belongs to this control when no
            // popup is showing.
            Controls.Add(MyListBox);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the list box before the base disposal when managed resources are being
            // released.
            if (disposing && MyListBox != null) MyListBox.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hides the base property so the right-to-left setting also reaches the list box, making
        /// the popup use the same direction as the edit portion.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public new RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }
            set
            {
                base.RightToLeft = value;
                MyListBox.RightToLeft = value;
            }
        }

        /// <summary>
        /// The setter repaints because the separator appears in the painted list of checked values.
        /// </summary>
        [Category("Appearance")]
        [Description("Indicates the character used to separate CheckedItems while shown in EditBox portion.")]
        [DefaultValue(",")]
        public char CheckedDisplaySeparator
        {
            get
            {
                return PCheckedDisplaySeparator;
            }
            set
            {
                PCheckedDisplaySeparator = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// With TextAndImage and an ImageList, OnPositionTextBox reserves an image rectangle and
        /// OnCalculateTextBoxHeight grows the height to fit the image; the setter repaints to apply
        /// the change.
        /// </summary>
        [Category("Appearance")]
        [Description("Indicates whether Image will be displayed in EditBox portion if an ImageList is associated with the control.")]
        [DefaultValue(DisplayTypes.TextAndImage)]
        public DisplayTypes ComboDisplayType
        {
            get
            {
                return PComboDisplayType;
            }
            set
            {
                PComboDisplayType = value;
                DoRefresh();
            }
        }

        [Category("Appearance")]
        [Description("Controls the appearance and functionality of the ComboBox.")]
        [DefaultValue(DropDownStyles.DropDown)]
        public DropDownStyles DropDownStyle
        {
            get
            {
                return PDropDownStyle;
            }
            set
            {
                // A Checked combo must use DropDownList; this check is skipped while Initializing
                // so designer-generated property order cannot throw, and OnFinishingInitialization
                // enforces the rule afterwards.
                if (Initializing == false && (MyListBox.ListBoxType == ListBoxTypes.Checked) && value == DropDownStyles.DropDown)
                { throw new System.ArgumentException("Cannot change the DropDownStyle to 'DropDown' while ComboBoxType is 'Checked'."); }
                PDropDownStyle = value;
                // DropDown shows the editable text box and calls ChangeTabStop(false);
                // DropDownList hides the text box, calls ChangeTabStop(true) and relies on
                // OnPaintBackground to draw the text.
                if (PDropDownStyle == DropDownStyles.DropDown)
                {
                    MyTextBox.Visible = true;
                    ChangeTabStop(false);
                }
                else
                {
                    MyTextBox.Visible = false;
                    ChangeTabStop(true);
                }
                DoRefresh();
            }
        }

        /// <summary>
        /// Drop-down appearance properties forward to the list box's ContainerStyle, so they style
        /// the popup list rather than the edit portion.
        /// </summary>
        [Category("DropDown Appearance")]
        [Description("Indicates the Office2003 Color Scheme to be used by the DropDown portion if VisualStyle is Office2003.")]
        [DefaultValue(Office2003Schemes.ButtonBar)]
        public Office2003Schemes DropDownOffice2003Scheme
        {
            get
            {
                return MyListBox.ContainerStyle.Office2003Scheme;
            }
            set
            {
                MyListBox.ContainerStyle.Office2003Scheme = value;
            }
        }

        [Category("DropDown Appearance")]
        [Description("Indicates the VisualStyle of the DropDown portion.")]
        [DefaultValue(ControlVisualStyles.Standard)]
        public ControlVisualStyles DropDownVisualStyle
        {
            get
            {
                return MyListBox.ContainerStyle.VisualStyle;
            }
            set
            {
                MyListBox.ContainerStyle.VisualStyle = value;
            }
        }

        [Category("DropDown Appearance")]
        [Description("Indicates the BackgroundStyle of the DropDown portion.")]
        public PaintStyle DropDownBackgroundStyle
        {
            get
            {
                return MyListBox.ContainerStyle.BackgroundStyle;
            }
            set
            {
                MyListBox.ContainerStyle.BackgroundStyle = value;
            }
        }

        [Category("DropDown Appearance")]
        [Description("Indicates the BackgroundImageStyle of the DropDown portion.")]
        public BackgroundImageStyle DropDownBackgroundImageStyle
        {
            get
            {
                return MyListBox.ContainerStyle.BackgroundImageStyle;
            }
            set
            {
                MyListBox.ContainerStyle.BackgroundImageStyle = value;
            }
        }

        [Category("DropDown Appearance")]
        [Description("Indicates the BorderColor of the DropDown portion.")]
        public Color DropDownBorderColor
        {
            get
            {
                return MyListBox.ContainerStyle.BorderStyle.BorderColor;
            }
            set
            {
                MyListBox.ContainerStyle.BorderStyle.BorderColor = value;
            }
        }

        /// <summary>
        /// The designer writes the border colour only when it differs from ActiveCaption, the value
        /// ResetDropDownBorderColor restores.
        /// </summary>
        public bool ShouldSerializeDropDownBorderColor()
        { if (MyListBox.ContainerStyle.BorderStyle.BorderColor == SystemColors.ActiveCaption) return false; else return true; }

        public void ResetDropDownBorderColor()
        { DropDownBorderColor = SystemColors.ActiveCaption; }

        /// <summary>
        /// ShowDropDown uses the smaller of this and the item count as the row count, e.g. 8 with
        /// 20 items gives 8 rows, and 8 with 3 items gives 3.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates the maximum count of item which will be shown in dropdown portion.")]
        [DefaultValue(8)]
        public int MaxDropDownItems
        {
            get
            {
                return PMaxDropDownItems;
            }
            set
            {
                PMaxDropDownItems = value;
            }
        }

        /// <summary>
        /// Read only by ShowDropDown; Size.Empty leaves both dimensions automatic, and setting one
        /// dimension to zero keeps that dimension automatic.
        /// </summary>
        [Category("DropDown Appearance")]
        [Description("Indicates the dropdown size.")]
        public Size DropDownSize
        {
            get
            {
                return PDropDownSize;
            }
            set
            {
                PDropDownSize = value;
            }
        }

        /// <summary>
        /// Size.Empty is the unset value, so it is not serialized and ResetDropDownSize restores
        /// it.
        /// </summary>
        public bool ShouldSerializeDropDownSize()
        { if (PDropDownSize.Equals(Size.Empty)) return false; else return true; }

        public void ResetDropDownSize()
        { DropDownSize = Size.Empty; }

        /// <summary>
        /// Read by MyTextBox_KeyPress; when false, typed characters are inserted normally and only
        /// exact matches select items.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether typing into the EditBox should cause an AutoComplete from items.")]
        [DefaultValue(true)]
        public bool AutoComplete
        {
            get
            {
                return PAutoComplete;
            }
            set
            {
                PAutoComplete = value;
            }
        }

        /// <summary>
        /// Replacing the button style relinks the new object to this control and repaints, since
        /// layout and drawing read its values.
        /// </summary>
        [Category("Appearance")]
        [Description("Indicates the ButtonStyle of the ComboBox control.")]
        public ELComboBoxButton ButtonStyle
        {
            get
            {
                return PButtonStyle;
            }
            set
            {
                PButtonStyle = value;
                PButtonStyle.Parent = this;
                DoRefresh();
            }
        }

        /// <summary>
        /// Items belong to the list box; the designer serializes their contents, skipping an empty
        /// collection.
        /// </summary>
        [Category("Data")]
        [Description("Indicates the Items in the ComboBox.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ELListBoxItemCollection Items
        {
            get
            {
                return MyListBox.Items;
            }
        }

        public bool ShouldSerializeItems()
        { if (MyListBox.Items.Count == 0) return false; else return true; }

        public void ResetItems()
        { MyListBox.Items.Clear(); }

        /// <summary>
        /// Hidden from the designer because checked state is changed at run time; changes raise
        /// CheckedItemsChanged and repaint the edit portion.
        /// </summary>
        [Category("Data")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ELListBoxItemCollection CheckedItems
        {
            get
            {
                return MyListBox.CheckedItems;
            }
        }

        [Category("DropDown Appearance")]
        [Description("Indicates whether HotTrack rectangle should be drawn when mouse passes over the items.")]
        [DefaultValue(false)]
        public bool DropDownHotTrackItem
        {
            get
            {
                return MyListBox.HotTrackItem;
            }
            set
            {
                MyListBox.HotTrackItem = value;
            }
        }

        /// <summary>
        /// The setter recalculates the control size because a TextAndImage combo grows to the image
        /// height in OnCalculateTextBoxHeight.
        /// </summary>
        [Category("Appearance")]
        [Description("Indicates the ImageList to be used to set item icons.")]
        [DefaultValue(null)]
        public ImageList ImageList
        {
            get
            {
                return MyListBox.ImageList;
            }
            set
            {
                MyListBox.ImageList = value;
                CalculateControlSize();
            }
        }

        [Category("DropDown Appearance")]
        [Description("Indicates the desired item size.")]
        public Size DropDownItemSize
        {
            get
            {
                return MyListBox.ItemSize;
            }
            set
            {
                MyListBox.ItemSize = value;
            }
        }

        /// <summary>
        /// The default item size is 40 by the button width; only other sizes are serialized.
        /// </summary>
        public bool ShouldSerializeDropDownItemSize()
        { if (MyListBox.ItemSize.Equals(new Size(40, ButtonWidth))) return false; else return true; }

        public void ResetDropDownItemSize()
        { DropDownItemSize = new Size(40, ButtonWidth); }

        [Category("Behavior")]
        [Description("Indicates whether clicking an item should cause the item to be checked in CheckedComboBox type.")]
        [DefaultValue(false)]
        public bool CheckOnClick
        {
            get
            {
                return MyListBox.CheckOnClick;
            }
            set
            {
                MyListBox.CheckOnClick = value;
            }
        }

        [Category("Behavior")]
        [Description("Indicates whether ComboBox items should be drawn by control itself or user.")]
        [DefaultValue(DrawMode.Normal)]
        public DrawMode DrawMode
        {
            get
            {
                return MyListBox.DrawMode;
            }
            set
            {
                MyListBox.DrawMode = value;
            }
        }

        /// <summary>
        /// Mirror of the DropDownStyle rule: switching to Checked while in DropDown style throws
        /// unless Initializing.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates ComboBox type, standard or checked.")]
        [DefaultValue(ListBoxTypes.Standard)]
        public ListBoxTypes ComboBoxType
        {
            get
            {
                return MyListBox.ListBoxType;
            }
            set
            {
                if (Initializing == false && value == ListBoxTypes.Checked && PDropDownStyle == DropDownStyles.DropDown)
                { throw new System.ArgumentException("Cannot change the ComboBoxType to 'Checked' while DropDownStyle is 'DropDown'."); }
                MyListBox.ListBoxType = value;
            }
        }

        [Category("Behavior")]
        [Description("Indicates if values in dropdown should be displayed in columns horizontally.")]
        [DefaultValue(false)]
        public bool MultiColumn
        {
            get
            {
                return MyListBox.MultiColumn;
            }
            set
            {
                MyListBox.MultiColumn = value;
            }
        }

        [Category("Behavior")]
        [Description("Indicates whether the DropDown list is sorted.")]
        [DefaultValue(false)]
        public bool Sorted
        {
            get
            {
                return MyListBox.Sorted;
            }
            set
            {
                MyListBox.Sorted = value;
            }
        }

        [Category("DropDown Appearance")]
        [Description("Indicates the ForeColor of the DropDown item.")]
        public Color DropDownItemForeColor
        {
            get
            {
                return MyListBox.ItemForeColor;
            }
            set
            {
                MyListBox.ItemForeColor = value;
            }
        }

        /// <summary>
        /// Each ShouldSerialize and Reset pair treats the named system colour as the default, so
        /// the designer writes only colours that differ from it.
        /// </summary>
        public bool ShouldSerializeDropDownItemForeColor()
        { if (MyListBox.ItemForeColor.Equals(SystemColors.ControlText)) return false; else return true; }

        public void ResetDropDownItemForeColor()
        { DropDownItemForeColor = SystemColors.ControlText; }

        [Category("DropDown Appearance")]
        [Description("Indicates the BackColor of the hottracked item.")]
        public Color DropDownItemHotTrackBackColor
        {
            get
            {
                return MyListBox.ItemHotTrackBackColor;
            }
            set
            {
                MyListBox.ItemHotTrackBackColor = value;
            }
        }

        public bool ShouldSerializeDropDownItemHotTrackBackColor()
        { if (MyListBox.ItemHotTrackBackColor.Equals(SystemColors.InactiveBorder)) return false; else return true; }

        public void ResetDropDownItemHotTrackBackColor()
        { DropDownItemHotTrackBackColor = SystemColors.InactiveBorder; }

        [Category("DropDown Appearance")]
        [Description("Indicates the ForeColor of the hottracked item.")]
        public Color DropDownItemHotTrackForeColor
        {
            get
            {
                return MyListBox.ItemHotTrackForeColor;
            }
            set
            {
                MyListBox.ItemHotTrackForeColor = value;
            }
        }

        public bool ShouldSerializeDropDownItemHotTrackForeColor()
        { if (MyListBox.ItemHotTrackForeColor.Equals(SystemColors.HighlightText)) return false; else return true; }

        public void ResetDropDownItemHotTrackForeColor()
        { DropDownItemHotTrackForeColor = SystemColors.HighlightText; }

        /// <summary>
        /// Data properties forward to the list box, which performs the binding; its change events
        /// come back through the forwarding handlers.
        /// </summary>
        [Category("Data")]
        [Description("Indicates the list that this control will get it's items.")]
        [TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public object DataSource
        {
            get
            {
                return MyListBox.DataSource;
            }
            set
            {
                MyListBox.DataSource = value;
            }
        }

        [Category("Data")]
        [Description("Indicates the property to use as the value in the items in the control.")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design")]
        [DefaultValue("")]
        public string ValueMember
        {
            get
            {
                return MyListBox.ValueMember;
            }
            set
            {
                MyListBox.ValueMember = value;
            }
        }

        [Category("Data")]
        [Description("Indicates the property to use as the key in the items in the control.")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design")]
        [DefaultValue("")]
        public string KeyMember
        {
            get
            {
                return MyListBox.KeyMember;
            }
            set
            {
                MyListBox.KeyMember = value;
            }
        }

        [Category("Data")]
        [Description("Indicates the property to use as the imageindex in the items in the control.")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, System.Design")]
        [DefaultValue("")]
        public string ImageIndexMember
        {
            get
            {
                return MyListBox.ImageIndexMember;
            }
            set
            {
                MyListBox.ImageIndexMember = value;
            }
        }

        /// <summary>
        /// Selection properties forward to the list box; changes it reports reach this control
        /// through MyListBox_SelectedIndexChanged and then OnUpdateSelectedItem.
        /// </summary>
        [Category("Data")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ELListBoxItem SelectedItem
        {
            get
            {
                return MyListBox.SelectedItem;
            }
            set
            {
                MyListBox.SelectedItem = value;
            }
        }

        [Category("Data")]
        [Description("Indicates the Selected item index.")]
        [Bindable(true)]
        [Browsable(false)]
        [DefaultValue(-1)]
        public int SelectedIndex
        {
            get
            {
                return MyListBox.SelectedIndex;
            }
            set
            {
                MyListBox.SelectedIndex = value;
            }
        }

        [Category("Data")]
        [Description("Indicates the Selected item value.")]
        [Bindable(true)]
        [Browsable(false)]
        [DefaultValue(null)]
        public Object SelectedValue
        {
            get
            {
                return MyListBox.SelectedValue;
            }
            set
            {
                MyListBox.SelectedValue = value;
            }
        }

        [Category("Data")]
        [Description("Indicates the Selected item key.")]
        [Bindable(true)]
        [Browsable(false)]
        [DefaultValue(null)]
        public Object SelectedKey
        {
            get
            {
                return MyListBox.SelectedKey;
            }
            set
            {
                MyListBox.SelectedKey = value;
            }
        }

        [Category("DropDown Appearance")]
        [Description("Indicates whether shadow should be shown for DropDown window in supported OSs.")]
        [DefaultValue(false)]
        public bool DropDownShadow
        {
            get
            {
                return PDropDownShadow;
            }
            set
            {
                PDropDownShadow = value;
            }
        }

        /// <summary>
        /// Hides the base Text so it reads and writes the text box; in DropDownList style the
        /// hidden text box still holds the selected value that OnPaintBackground draws.
        /// </summary>
        [Browsable(false)]
        [Description("The Text contained in EditBox.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string Text
        {
            get
            {
                return MyTextBox.Text;
            }
            set
            {
                MyTextBox.Text = value;
            }
        }

        /// <summary>
        /// While the popup is open the user may browse items without committing, so text updates
        /// and the public event wait for Click or Return, which call this handler after closing.
        /// </summary>
        private void MyListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (MyDropDownActive == false)
            {
                OnUpdateSelectedItem();
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, e);
            }
        }

        /// <summary>
        /// The edit portion lists checked values, so any change to them repaints before the event
        /// is raised.
        /// </summary>
        private void MyListBox_CheckedItemsChanged(object sender, System.EventArgs e)
        {
            DoRefresh();
            if (CheckedItemsChanged != null) CheckedItemsChanged(this, e);
        }

        /// <summary>
        /// The remaining list box handlers only re-raise the event with this control as the sender.
        /// </summary>
        private void MyListBox_DataSourceChanged(object sender, System.EventArgs e)
        {
            if (DataSourceChanged != null) DataSourceChanged(this, e);
        }

        private void MyListBox_ValueMemberChanged(object sender, System.EventArgs e)
        {
            if (ValueMemberChanged != null) ValueMemberChanged(this, e);
        }

        private void MyListBox_KeyMemberChanged(object sender, System.EventArgs e)
        {
            if (KeyMemberChanged != null) KeyMemberChanged(this, e);
        }

        private void MyListBox_ImageIndexMemberChanged(object sender, System.EventArgs e)
        {
            if (ImageIndexMemberChanged != null) ImageIndexMemberChanged(this, e);
        }

        private void MyListBox_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            if (MeasureItem != null) MeasureItem(this, e);
        }

        private void MyListBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (DrawItem != null) DrawItem(this, e);
        }

        /// <summary>
        /// Focus shifts to the popup list and back while the drop-down is open, so those
        /// transitions are ignored.
        /// </summary>
        protected override void OnEnter(System.EventArgs e)
        {
            if (MyDropDownActive == true) return;
            base.OnEnter(e);
            // In DropDownList style the focus highlight is set when focus arrives by keyboard or
            // from a press outside the control's path; a press inside it is left to OnMouseDown,
            // which may open the popup instead.
            if (PDropDownStyle == DropDownStyles.DropDownList)
            {
                Point p = PointToClient(Cursor.Position);
                if (CheckPointInPath(p.X, p.Y) == false || Control.MouseButtons == MouseButtons.None)
                {
                    MySelected = true;
                    if (MyControlState != ControlStates.Focus) MyControlState = ControlStates.Focus;
                    DoRefresh();
                }
            }
        }

        /// <summary>
        /// Focus changes caused by the popup are ignored, as in OnEnter.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            if (MyDropDownActive == true) return;
            base.OnLeave(e);
            if (PDropDownStyle == DropDownStyles.DropDownList)
            {
                // Leaving drops the focus highlight; a Hover state is kept so the control still
                // looks hovered if the pointer is over it.
                if (MyControlState != ControlStates.Hover) MyControlState = ControlStates.Default;
                MySelected = false;
                Refresh();
            }
        }

        /// <summary>
        /// Updates the button's hover and pressed states from the pointer; a state becomes Hover
        /// only with no button held and Pressed only with the left button, and the control repaints
        /// only when some state changed.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (MyDropDownActive == true) return;
            bool MyDoRefresh = false;
            Point p = new Point(e.X, e.Y);
            base.OnMouseMove(e);
            // System style hit-tests the plain button rectangles, while Standard and Office2003
            // test the button's graphics path, which is in button-local coordinates, so the
            // pointer is first offset by the rectangle's top-left corner.
            switch (PButtonStyle.VisualStyle)
            {
                case EditorButtonVisualStyles.System:
                    switch (PButtonStyle.ButtonType)
                    {
                        case ELComboBoxButtonTypes.DropDown:
                            if (PButtonStyle.MyButtonRectangle.Contains(p))
                            {
                                if (PButtonStyle.MyControlState != ControlStates.Hover && e.Button == MouseButtons.None)
                                { PButtonStyle.MyControlState = ControlStates.Hover; MyDoRefresh = true; }
                                else if (PButtonStyle.MyControlState != ControlStates.Pressed && e.Button == MouseButtons.Left)
                                { PButtonStyle.MyControlState = ControlStates.Pressed; MyDoRefresh = true; }
                            }
                            else
                            { if (PButtonStyle.MyControlState != ControlStates.Default) { PButtonStyle.MyControlState = ControlStates.Default; MyDoRefresh = true; } }
                            break;
                        // A spin button has two halves with separate states: MyButtonRectangle is
                        // the upper half and MyButtonRectangle2 the lower, and each half returns
                        // to Default when the pointer is not over it.
                        case ELComboBoxButtonTypes.Spin:
                            if (PButtonStyle.MyButtonRectangle.Contains(p))
                            {
                                if (PButtonStyle.MyControlState != ControlStates.Hover && e.Button == MouseButtons.None)
                                { PButtonStyle.MyControlState = ControlStates.Hover; MyDoRefresh = true; }
                                else if (PButtonStyle.MyControlState != ControlStates.Pressed && e.Button == MouseButtons.Left)
                                { PButtonStyle.MyControlState = ControlStates.Pressed; MyDoRefresh = true; }
                            }
                            else
                            { if (PButtonStyle.MyControlState != ControlStates.Default) { PButtonStyle.MyControlState = ControlStates.Default; MyDoRefresh = true; } }
                            if (PButtonStyle.MyButtonRectangle2.Contains(p))
                            {
                                if (PButtonStyle.MyControlState2 != ControlStates.Hover && e.Button == MouseButtons.None)
                                { PButtonStyle.MyControlState2 = ControlStates.Hover; MyDoRefresh = true; }
                                else if (PButtonStyle.MyControlState2 != ControlStates.Pressed && e.Button == MouseButtons.Left)
                                { PButtonStyle.MyControlState2 = ControlStates.Pressed; MyDoRefresh = true; }
                            }
                            else
                            { if (PButtonStyle.MyControlState2 != ControlStates.Default) { PButtonStyle.MyControlState2 = ControlStates.Default; MyDoRefresh = true; } }
                            break;
                    }
                    break;
                case EditorButtonVisualStyles.Standard:
                case EditorButtonVisualStyles.Office2003:
                    switch (PButtonStyle.ButtonType)
                    {
                        case ELComboBoxButtonTypes.DropDown:
                            if (PButtonStyle.MyGraphicsPath.IsVisible(new Point(p.X - PButtonStyle.MyButtonRectangle.Left, p.Y - PButtonStyle.MyButtonRectangle.Top)))
                            {
                                if (PButtonStyle.MyControlState != ControlStates.Hover && e.Button == MouseButtons.None)
                                { PButtonStyle.MyControlState = ControlStates.Hover; MyDoRefresh = true; }
                                else if (PButtonStyle.MyControlState != ControlStates.Pressed && e.Button == MouseButtons.Left)
                                { PButtonStyle.MyControlState = ControlStates.Pressed; MyDoRefresh = true; }
                            }
                            else
                            { if (PButtonStyle.MyControlState != ControlStates.Default) { PButtonStyle.MyControlState = ControlStates.Default; MyDoRefresh = true; } }
                            break;
                        case ELComboBoxButtonTypes.Spin:
                            // Here the path covers the whole spin button, and MyButtonRectangle
                            // decides which half is hot; the other half is reset to Default so
                            // only one half shows hover or pressed at a time.
                            if (PButtonStyle.MyGraphicsPath.IsVisible(new Point(p.X - PButtonStyle.MyButtonRectangle.Left, p.Y - PButtonStyle.MyButtonRectangle.Top)))
                            {
                                if (PButtonStyle.MyButtonRectangle.Contains(p))
                                {
                                    if (PButtonStyle.MyControlState != ControlStates.Hover && e.Button == MouseButtons.None)
                                    { PButtonStyle.MyControlState = ControlStates.Hover; MyDoRefresh = true; }
                                    else if (PButtonStyle.MyControlState != ControlStates.Pressed && e.Button == MouseButtons.Left)
                                    { PButtonStyle.MyControlState = ControlStates.Pressed; MyDoRefresh = true; }
                                    if (PButtonStyle.MyControlState2 != ControlStates.Default) { PButtonStyle.MyControlState2 = ControlStates.Default; MyDoRefresh = true; }
                                }
                                else
                                {
                                    if (PButtonStyle.MyControlState2 != ControlStates.Hover && e.Button == MouseButtons.None)
                                    { PButtonStyle.MyControlState2 = ControlStates.Hover; MyDoRefresh = true; }
                                    else if (PButtonStyle.MyControlState2 != ControlStates.Pressed && e.Button == MouseButtons.Left)
                                    { PButtonStyle.MyControlState2 = ControlStates.Pressed; MyDoRefresh = true; }
                                    if (PButtonStyle.MyControlState != ControlStates.Default) { PButtonStyle.MyControlState = ControlStates.Default; MyDoRefresh = true; }
                                }
                            }
                            else
                            {
                                if (PButtonStyle.MyControlState != ControlStates.Default) { PButtonStyle.MyControlState = ControlStates.Default; MyDoRefresh = true; }
                                if (PButtonStyle.MyControlState2 != ControlStates.Default) { PButtonStyle.MyControlState2 = ControlStates.Default; MyDoRefresh = true; }
                            }
                            break;
                    }
                    break;
            }
            if (MyDoRefresh == true) DoRefresh();
        }

        /// <summary>
        /// Returns the button to Default when the pointer leaves and invalidates just the affected
        /// rectangle.
        /// </summary>
        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (MyDropDownActive == true) return;
            base.OnMouseLeave(e);
            if (PButtonStyle.MyControlState == ControlStates.Hover || PButtonStyle.MyControlState == ControlStates.Pressed)
            {
                PButtonStyle.MyControlState = ControlStates.Default;
                Invalidate(PButtonStyle.MyButtonRectangle, true);
            }
            else if (PButtonStyle.ButtonType == ELComboBoxButtonTypes.Spin)
            {
                if (PButtonStyle.MyControlState2 == ControlStates.Hover || PButtonStyle.MyControlState2 == ControlStates.Pressed)
                {
                    PButtonStyle.MyControlState2 = ControlStates.Default;
                    Invalidate(PButtonStyle.MyButtonRectangle2, true);
                }
            }
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (MyDropDownActive == true) return;
            base.OnMouseDown(e);
            Point p = new Point(e.X, e.Y);
            // Only the left button presses the button or opens the popup; other buttons just reach
            // the base handler.
            if (e.Button == MouseButtons.Left)
            {
                bool MyDoRefresh = false;
                switch (PButtonStyle.VisualStyle)
                {
                    case EditorButtonVisualStyles.System:
                        switch (PButtonStyle.ButtonType)
                        {
                            case ELComboBoxButtonTypes.DropDown:
                                if (PButtonStyle.MyButtonRectangle.Contains(p))
                                { if (PButtonStyle.MyControlState != ControlStates.Pressed) { PButtonStyle.MyControlState = ControlStates.Pressed; MyDoRefresh = true; } }
                                break;
                            case ELComboBoxButtonTypes.Spin:
                                if (PButtonStyle.MyButtonRectangle.Contains(p))
                                { if (PButtonStyle.MyControlState != ControlStates.Pressed) { PButtonStyle.MyControlState = ControlStates.Pressed; MyDoRefresh = true; } }
                                if (PButtonStyle.MyButtonRectangle2.Contains(p))
                                { if (PButtonStyle.MyControlState2 != ControlStates.Pressed) { PButtonStyle.MyControlState2 = ControlStates.Pressed; MyDoRefresh = true; } }
                                break;
                        }
                        break;
                    case EditorButtonVisualStyles.Standard:
                    case EditorButtonVisualStyles.Office2003:
                        switch (PButtonStyle.ButtonType)
                        {
                            case ELComboBoxButtonTypes.DropDown:
                                if (PButtonStyle.MyGraphicsPath.IsVisible(new Point(p.X - PButtonStyle.MyButtonRectangle.Left, p.Y - PButtonStyle.MyButtonRectangle.Top)))
                                { if (PButtonStyle.MyControlState != ControlStates.Pressed) { PButtonStyle.MyControlState = ControlStates.Pressed; MyDoRefresh = true; } }
                                break;
                            case ELComboBoxButtonTypes.Spin:
                                if (PButtonStyle.MyGraphicsPath.IsVisible(new Point(p.X - PButtonStyle.MyButtonRectangle.Left, p.Y - PButtonStyle.MyButtonRectangle.Top)))
                                {
                                    if (PButtonStyle.MyButtonRectangle.Contains(p))
                                    { if (PButtonStyle.MyControlState != ControlStates.Pressed) { PButtonStyle.MyControlState = ControlStates.Pressed; MyDoRefresh = true; } }
                                    if (PButtonStyle.MyButtonRectangle2.Contains(p))
                                    { if (PButtonStyle.MyControlState2 != ControlStates.Pressed) { PButtonStyle.MyControlState2 = ControlStates.Pressed; MyDoRefresh = true; } }
                                }
                                break;
                        }
                        break;
                }
                // In DropDownList style a click on the painted text acts like a click on the
                // drop-down button, and for a spin button it only focuses the control.
                if (PDropDownStyle == DropDownStyles.DropDownList && MyEditBoxInnerRectangle.Contains(p))
                {
                    switch (PButtonStyle.ButtonType)
                    {
                        case ELComboBoxButtonTypes.DropDown:
                            if (PButtonStyle.MyControlState != ControlStates.Pressed)
                            { PButtonStyle.MyControlState = ControlStates.Pressed; MyDoRefresh = true; }
                            break;
                        case ELComboBoxButtonTypes.Spin:
                            if (MySelected == false) Select();
                            break;
                    }
                }
                // A newly pressed drop-down button opens the popup unless it is already open; for
                // a spin button both halves are repainted, and a pressed upper half moves to the
                // next item while any other change moves to the previous one.
                if (MyDoRefresh == true)
                {
                    if (PButtonStyle.ButtonType == ELComboBoxButtonTypes.DropDown)
                    {
                        Invalidate(PButtonStyle.MyButtonRectangle);
                        if (PDropDownStyle == DropDownStyles.DropDownList) Invalidate();
                        if (PButtonStyle.MyControlState == ControlStates.Pressed && MyDropDownActive == false) ShowDropDown();
                    }
                    else
                    {
                        Invalidate(new Rectangle(PButtonStyle.MyButtonRectangle.Left, PButtonStyle.MyButtonRectangle.Top, PButtonStyle.MyButtonRectangle.Width, PButtonStyle.MyButtonRectangle.Height + PButtonStyle.MyButtonRectangle2.Height));
                        if (PButtonStyle.MyControlState == ControlStates.Pressed) IncrementSelectedItem(); else DecrementSelectedItem();
                    }
                }
            }
        }

        /// <summary>
        /// Up, Down and F4 are reported as input keys so they reach OnKeyDown instead of focus
        /// navigation; every other key returns false rather than deferring to the base.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case System.Windows.Forms.Keys.Up:
                case System.Windows.Forms.Keys.Down:
                case System.Windows.Forms.Keys.F4:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only a Standard combo reuses the text box's arrow and F4 handling, so a Checked combo
        /// gets none of it here.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            if (MyListBox.ListBoxType == ListBoxTypes.Standard) MyTextBox_KeyDown(this, e);
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Down moves to the next item, Up to the previous one, and F4 opens the popup; each is
        /// marked handled so the text box does not also act on it.
        /// </summary>
        private void MyTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Down:
                    IncrementSelectedItem();
                    e.Handled = true;
                    break;
                case System.Windows.Forms.Keys.Up:
                    DecrementSelectedItem();
                    e.Handled = true;
                    break;
                case System.Windows.Forms.Keys.F4:
                    ShowDropDown();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Keeps the selection in step with the typed text: an exact match selects that item, text
        /// matching no item clears the selection, and when neither changes anything MyKeyEntry is
        /// cleared here because OnUpdateSelectedItem will not run.
        /// </summary>
        private void MyTextBox_TextChanged(object sender, System.EventArgs e)
        {
            int MyIndex = MyListBox.FindStringExact(MyTextBox.Text);
            // For example, typing "Red" when item 2 is "Red" selects index 2 and records it, so a
            // later Click or Return compares against the typed choice.
            if (MyIndex > -1 && MyIndex != MyListBox.SelectedIndex)
            { MyListBox.SelectedIndex = MyIndex; MyLastSelectedIndex = MyIndex; }
            else if (MyIndex == -1 && MyListBox.SelectedIndex != -1) { MyListBox.SelectedIndex = -1; MyLastSelectedIndex = -1; }
            else MyKeyEntry = false;
        }

        private void MyTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Marks the change as typed so the selection change triggered through TextChanged does
            // not overwrite the text.
            MyKeyEntry = true;
            // Backspace returns early so deleting characters never triggers a fresh completion.
            if (e.KeyChar == 8) return;
            // The prefix is the text before the caret plus the typed character; text after the
            // caret, usually the previous completion, is discarded.
            string MySubString = MyTextBox.Text.Substring(0, MyTextBox.SelectionStart);
            MySubString += e.KeyChar;
            int MyIndex;
            if (PAutoComplete == true)
            {
                // For example, with text "Ap", the caret at 2 and 'p' typed, the prefix is "App";
                // if FindString returns an "Apple" item, the text becomes "Apple" with "le"
                // selected, and the key is marked handled so 'p' is not inserted twice.
                MyIndex = MyListBox.FindString(MySubString);
                if (MyIndex > -1)
                {
                    MyTextBox.Text = Convert.ToString(MyListBox.Items[MyIndex].Value);
                    MyTextBox.SelectionStart = MySubString.Length;
                    MyTextBox.SelectionLength = MyTextBox.Text.Length - MySubString.Length;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Limits the distance rectangle height to the button size: 16 when no button size is set,
        /// otherwise the smaller positive dimension of a non-square size, e.g. 20 by 30 caps at 20;
        /// square sizes apply no cap.
        /// </summary>
        protected override Rectangle OnUpdateDistanceRectangle(Rectangle MyDistanceRectangle)
        {
            if (PButtonStyle.ButtonSize == Size.Empty)
            {
                if (MyDistanceRectangle.Height > ButtonWidth) MyDistanceRectangle.Height = ButtonWidth;
            }
            else
            {
                if (PButtonStyle.ButtonSize.Height > PButtonStyle.ButtonSize.Width && PButtonStyle.ButtonSize.Width > 0)
                {
                    if (MyDistanceRectangle.Height > PButtonStyle.ButtonSize.Width)
                    { MyDistanceRectangle.Height = PButtonStyle.ButtonSize.Width; }
                }
                else if (PButtonStyle.ButtonSize.Width > PButtonStyle.ButtonSize.Height && PButtonStyle.ButtonSize.Height > 0)
                {
                    if (MyDistanceRectangle.Height > PButtonStyle.ButtonSize.Height)
                    { MyDistanceRectangle.Height = PButtonStyle.ButtonSize.Height; }
                }
            }
            return MyDistanceRectangle;
        }

        /// <summary>
        /// Lays out the button and image inside the text box area, shrinks and moves the text box
        /// to the space left over, and records the button, image and inner edit rectangles used by
        /// painting and hit-testing.
        /// </summary>
        protected override void OnPositionTextBox(PositionTextBoxEventArgs e)
        {
            Rectangle MyRectangle = new Rectangle(e.TextBoxRectangle.Location, e.TextBoxRectangle.Size);
            // The working rectangle is widened by one pixel on each side, and by one more on every
            // side when the edit box has no border.
            MyRectangle.Inflate(1, 0);
            if (PEditBoxStyle.BorderStyle.BorderType == BorderTypes.None)
            { MyRectangle.Inflate(1, 1); }
            else
            { MyRectangle.Inflate(0, 0); }
            // Button height is the configured height limited to the area height, or the full
            // height if unset; width is the configured width limited to the area height, or 16
            // limited the same way, e.g. an unset button in a 20-pixel area is 16 by 20 and in a
            // 12-pixel area is 12 by 12.
            Size MyButtonSize = Size.Empty;
            if (PButtonStyle.ButtonSize.Height > 0)
            {
                if (MyRectangle.Height > PButtonStyle.ButtonSize.Height)
                { MyButtonSize.Height = PButtonStyle.ButtonSize.Height; }
                else
                { MyButtonSize.Height = MyRectangle.Height; }
            }
            else
            { MyButtonSize.Height = MyRectangle.Height; }
            if (PButtonStyle.ButtonSize.Width > 0)
            {
                if (MyRectangle.Height > PButtonStyle.ButtonSize.Width)
                { MyButtonSize.Width = PButtonStyle.ButtonSize.Width; }
                else
                { MyButtonSize.Width = MyRectangle.Height; }
            }
            else
            {
                if (MyRectangle.Height > ButtonWidth)
                { MyButtonSize.Width = ButtonWidth; }
                else
                { MyButtonSize.Width = MyRectangle.Height; }
            }
            // The button is placed at the left edge after right-to-left translation, so the text
            // box is narrowed and shifted right by the button width.
            if (RtlTranslateLeftRight(PButtonStyle.ButtonPosition) == LeftRightAlignment.Left)
            {
                if (PButtonStyle.ButtonType == ELComboBoxButtonTypes.Spin)
                {
                    // A spin button is vertically centred and split into two halves: the upper
                    // half gets the rounded-down half height and the lower half the rest, e.g. 21
                    // pixels gives 10 and 11.
                    PButtonStyle.MyButtonRectangle = new Rectangle(new Point(MyRectangle.Location.X, (MyRectangle.Size.Height - MyButtonSize.Height) / 2 + MyRectangle.Location.Y), new Size(MyButtonSize.Width, MyButtonSize.Height / 2));
                    PButtonStyle.MyButtonRectangle2 = new Rectangle(new Point(MyRectangle.Location.X, (MyRectangle.Size.Height - MyButtonSize.Height) / 2 + MyRectangle.Location.Y + MyButtonSize.Height / 2), new Size(MyButtonSize.Width, MyButtonSize.Height - MyButtonSize.Height / 2));
                }
                else
                {
                    PButtonStyle.MyButtonRectangle = new Rectangle(new Point(MyRectangle.Location.X, (MyRectangle.Size.Height - MyButtonSize.Height) / 2 + MyRectangle.Location.Y), MyButtonSize);
                }
                MyRectangle.Size = new Size(MyRectangle.Size.Width - MyButtonSize.Width, MyRectangle.Size.Height);
                MyRectangle.Location = new Point(MyRectangle.Location.X + MyButtonSize.Width, MyRectangle.Location.Y);
                e.Size = new Size(MyRectangle.Width, e.Size.Height);
                e.Location = new Point(MyRectangle.Location.X, e.Location.Y);
                // Outer corners copy the edit box border shape and edge radius while inner corners
                // stay square, so the button joins the text area seamlessly.
                PButtonStyle.MyBorderStyle.BorderShape.BottomRight = BorderShapes.Rectangle;
                PButtonStyle.MyBorderStyle.BorderShape.BottomLeft = PEditBoxStyle.BorderStyle.BorderShape.BottomLeft;
                PButtonStyle.MyBorderStyle.BorderShape.TopLeft = PEditBoxStyle.BorderStyle.BorderShape.TopLeft;
                PButtonStyle.MyBorderStyle.BorderShape.TopRight = BorderShapes.Rectangle;
                PButtonStyle.MyBorderStyle.EdgeRadius = PEditBoxStyle.BorderStyle.EdgeRadius;
                // The inner edit rectangle starts from the edit box's inner area and excludes the
                // button plus one pixel, here on the left.
                MyEditBoxInnerRectangle = PEditBoxStyle.BorderStyle.GetInnerRectangle(MyEditBoxRectangle, MyDistanceRectangle);
                MyEditBoxInnerRectangle.X += MyButtonSize.Width + 1;
                MyEditBoxInnerRectangle.Width -= MyButtonSize.Width + 1;
            }
            else
            {
                // Right-hand placement puts the button at the right edge, so the text box only
                // narrows and keeps its position.
                if (PButtonStyle.ButtonType == ELComboBoxButtonTypes.Spin)
                {
                    PButtonStyle.MyButtonRectangle = new Rectangle(new Point(MyRectangle.Location.X + MyRectangle.Size.Width - MyButtonSize.Width, (MyRectangle.Size.Height - MyButtonSize.Height) / 2 + MyRectangle.Location.Y), new Size(MyButtonSize.Width, MyButtonSize.Height / 2));
                    PButtonStyle.MyButtonRectangle2 = new Rectangle(new Point(MyRectangle.Location.X + MyRectangle.Size.Width - MyButtonSize.Width, (MyRectangle.Size.Height - MyButtonSize.Height) / 2 + MyRectangle.Location.Y + MyButtonSize.Height / 2), new Size(MyButtonSize.Width, MyButtonSize.Height - MyButtonSize.Height / 2));
                }
                else
                {
                    PButtonStyle.MyButtonRectangle = new Rectangle(new Point(MyRectangle.Location.X + MyRectangle.Size.Width - MyButtonSize.Width, (MyRectangle.Size.Height - MyButtonSize.Height) / 2 + MyRectangle.Location.Y), MyButtonSize);
                }
                MyRectangle.Size = new Size(MyRectangle.Size.Width - MyButtonSize.Width, MyRectangle.Size.Height);
                e.Size = new Size(MyRectangle.Width, e.Size.Height);
                PButtonStyle.MyBorderStyle.BorderShape.BottomRight = PEditBoxStyle.BorderStyle.BorderShape.BottomRight;
                PButtonStyle.MyBorderStyle.BorderShape.BottomLeft = BorderShapes.Rectangle;
                PButtonStyle.MyBorderStyle.BorderShape.TopLeft = BorderShapes.Rectangle;
                PButtonStyle.MyBorderStyle.BorderShape.TopRight = PEditBoxStyle.BorderStyle.BorderShape.TopRight;
                PButtonStyle.MyBorderStyle.EdgeRadius = PEditBoxStyle.BorderStyle.EdgeRadius;
                MyEditBoxInnerRectangle = PEditBoxStyle.BorderStyle.GetInnerRectangle(MyEditBoxRectangle, MyDistanceRectangle);
                MyEditBoxInnerRectangle.Width -= MyButtonSize.Width + 1;
            }
            PButtonStyle.MyInnerRectangle = MyDistanceRectangle;
            Rectangle MyImageMeasureRectangle = MyEditBoxRectangle;
            // When an image is shown, space for it is taken from the text box: if the edit box is
            // at least image height plus 2, an image-sized rectangle is vertically centred, e.g. a
            // 16-pixel image in a 22-pixel box sits 3 pixels down, otherwise a square of the edit
            // box height is used.
            if (MyListBox.ImageList != null && PComboDisplayType == DisplayTypes.TextAndImage)
            {
                if (RightToLeft == RightToLeft.Yes)
                {
                    // In right-to-left mode the image sits at the right end of the text area and
                    // the text box only narrows; the location assignments leave the position
                    // unchanged.
                    if (MyImageMeasureRectangle.Height >= MyListBox.ImageList.ImageSize.Height + 2)
                    {
                        MyImageRectangle = new Rectangle(e.Location.X + e.Size.Width - MyListBox.ImageList.ImageSize.Width - 2, (MyImageMeasureRectangle.Height - MyListBox.ImageList.ImageSize.Height) / 2 + MyImageMeasureRectangle.Location.Y, MyListBox.ImageList.ImageSize.Width, MyListBox.ImageList.ImageSize.Height);
                        e.Size = new Size(e.Size.Width - MyListBox.ImageList.ImageSize.Width - 2, e.Size.Height);
                        e.Location = new Point(e.Location.X, e.Location.Y);
                    }
                    else
                    {
                        MyImageRectangle = new Rectangle(e.Location.X + e.Size.Width - MyListBox.ImageList.ImageSize.Width - 2, MyImageMeasureRectangle.Y, MyImageMeasureRectangle.Height, MyImageMeasureRectangle.Height);
                        e.Size = new Size(e.Size.Width - MyRectangle.Height - 2, e.Size.Height);
                        e.Location = new Point(e.Location.X, e.Location.Y);
                    }
                }
                else
                {
                    // Left-to-right puts the image one pixel in from the text box's left edge and
                    // shifts the text box right by the image width plus 2.
                    if (MyImageMeasureRectangle.Height >= MyListBox.ImageList.ImageSize.Height + 2)
                    {
                        MyImageRectangle = new Rectangle(e.Location.X + 1, (MyImageMeasureRectangle.Height - MyListBox.ImageList.ImageSize.Height) / 2 + MyImageMeasureRectangle.Location.Y, MyListBox.ImageList.ImageSize.Width, MyListBox.ImageList.ImageSize.Height);
                        e.Size = new Size(e.Size.Width - MyListBox.ImageList.ImageSize.Width - 2, e.Size.Height);
                        e.Location = new Point(e.Location.X + MyListBox.ImageList.ImageSize.Width + 2, e.Location.Y);
                    }
                    else
                    {
                        MyImageRectangle = new Rectangle(e.Location.X + 1, MyImageMeasureRectangle.Y, MyImageMeasureRectangle.Height, MyImageMeasureRectangle.Height);
                        e.Size = new Size(e.Size.Width - MyRectangle.Height - 2, e.Size.Height);
                        e.Location = new Point(e.Location.X + MyRectangle.Height + 2, e.Location.Y);
                    }
                }
            }
            else
            { MyImageRectangle = Rectangle.Empty; }
            // A final 1-pixel shift and 4-pixel reduction keep the text clear of the button and
            // border.
            e.Size = new Size(e.Size.Width - 4, e.Size.Height);
            e.Location = new Point(e.Location.X + 1, e.Location.Y);
        }

        /// <summary>
        /// In DropDownList style the edit portion is painted here instead of by the text box: text
        /// or checked items in normal draw mode, or a DrawItem event in owner-draw mode; in every
        /// mode the button is drawn last.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            if (PDropDownStyle == DropDownStyles.DropDownList && MyListBox.DrawMode == DrawMode.Normal)
            {
                // Focus without an open popup fills the inner edit rectangle with the highlight
                // colour and switches the text to the highlight text colour.
                if (MyControlState == ControlStates.Focus && MyDropDownActive == false) pevent.Graphics.FillRectangle(SystemBrushes.Highlight, MyEditBoxInnerRectangle);
                StringFormat MyStringFormat = new StringFormat();
                MyStringFormat.FormatFlags = MyStringFormat.FormatFlags | StringFormatFlags.NoWrap;
                switch (PEditBoxStyle.TextAlign)
                {
                    case HorizontalAlignment.Center:
                        MyStringFormat.Alignment = StringAlignment.Center;
                        break;
                    case HorizontalAlignment.Left:
                        MyStringFormat.Alignment = StringAlignment.Near;
                        break;
                    case HorizontalAlignment.Right:
                        MyStringFormat.Alignment = StringAlignment.Far;
                        break;
                }
                MyStringFormat.LineAlignment = StringAlignment.Center;
                if (this.RightToLeft == RightToLeft.Yes) MyStringFormat.FormatFlags = MyStringFormat.FormatFlags | StringFormatFlags.DirectionRightToLeft;
                MyStringFormat.Trimming = StringTrimming.None;
                SolidBrush MyForeBrush = new SolidBrush(PEditBoxStyle.ForeColor);
                if (MyControlState == ControlStates.Focus && MyDropDownActive == false) MyForeBrush.Color = SystemColors.HighlightText;
                // Plain text is drawn when the display type is Text, when a Standard combo shows
                // TextAndImage, because its image is drawn separately at the end, or when there is
                // no ImageList; only a Checked combo with images takes the bitmap path.
                if (PComboDisplayType == DisplayTypes.Text | ((ComboBoxType == ListBoxTypes.Standard) && PComboDisplayType == DisplayTypes.TextAndImage) | MyListBox.ImageList == null)
                {
                    string MyText = "";
                    // A Standard combo draws the text box text, while a Checked combo joins the
                    // checked values with the separator and removes the trailing one, e.g. "A,B,"
                    // becomes "A,B".
                    if (MyListBox.ListBoxType == ListBoxTypes.Standard)
                    {
                        MyText = Text;
                    }
                    else
                    {
                        foreach (ELListBoxItem MyItem in MyListBox.CheckedItems)
                        {
                            MyText += MyItem.Value.ToString() + PCheckedDisplaySeparator;
                        }
                        if (MyText.Length > 0) MyText = MyText.Substring(0, MyText.Length - 1);
                    }
                    pevent.Graphics.DrawString(MyText, PEditBoxStyle.Font, MyForeBrush, new RectangleF(MyTextBox.Bounds.Left, MyTextBox.Bounds.Top, MyTextBox.Bounds.Width, MyTextBox.Bounds.Height), MyStringFormat);
                }
                else
                {
                    // Checked items with images are composed on an offscreen bitmap as wide as the
                    // inner edit area and as tall as the image rectangle, starting from the
                    // highlight or the last edit box colour as background.
                    Bitmap MyBitmap = new Bitmap(MyEditBoxInnerRectangle.Width, MyImageRectangle.Height);
                    Graphics MyGraphics = Graphics.FromImage(MyBitmap);
                    if (MyControlState == ControlStates.Focus && MyDropDownActive == false)
                    { MyGraphics.FillRectangle(SystemBrushes.Highlight, 0, 0, MyBitmap.Width + 1, MyBitmap.Height + 1); }
                    else
                    {
                        SolidBrush MyBackBrush = new SolidBrush(MyLastEditBoxColor);
                        MyGraphics.FillRectangle(MyBackBrush, 0, 0, MyBitmap.Width + 1, MyBitmap.Height + 1);
                        MyBackBrush.Dispose();
                    }
                    int MyMovingPointX = 0;
                    // Right-to-left composes from the bitmap's right edge leftwards: each image
                    // sits left of the current x, the text is right-aligned to end at x, and x
                    // moves left by the measured text width until it passes zero.
                    if (this.RightToLeft == RightToLeft.Yes)
                    {
                        MyMovingPointX = MyBitmap.Width;
                        for (int i = 0; i < MyListBox.CheckedItems.Count; i++)
                        {
                            ELListBoxItem MyItem = MyListBox.CheckedItems[i];
                            if (MyItem.ImageIndex > -1 && MyItem.ImageIndex < MyListBox.ImageList.Images.Count)
                            {
                                MyMovingPointX -= MyListBox.ImageList.ImageSize.Width;
                                MyListBox.ImageList.Draw(MyGraphics, MyMovingPointX, 0, MyListBox.ImageList.ImageSize.Width, MyImageRectangle.Height, MyItem.ImageIndex);
                            }
                            string MyString = "";
                            if (i == MyListBox.CheckedItems.Count - 1)
                            {
                                MyString = MyItem.Value.ToString();
                            }
                            else
                            {
                                MyString = MyItem.Value.ToString() + PCheckedDisplaySeparator;
                            }
                            MyGraphics.DrawString(MyString, PEditBoxStyle.Font, MyForeBrush, new RectangleF(0, 0, MyMovingPointX, MyImageRectangle.Height), MyStringFormat);
                            MyMovingPointX -= (int)MyGraphics.MeasureString(MyString, PEditBoxStyle.Font).Width;
                            if (MyMovingPointX < 0) break;
                        }
                    }
                    else
                    {
                        // Left-to-right draws each image, then its text, moving x right by the
                        // image width and the measured text width, and stops once x passes the
                        // text box's right edge.
                        for (int i = 0; i < MyListBox.CheckedItems.Count; i++)
                        {
                            ELListBoxItem MyItem = MyListBox.CheckedItems[i];
                            if (MyItem.ImageIndex > -1 && MyItem.ImageIndex < MyListBox.ImageList.Images.Count)
                            {
                                MyListBox.ImageList.Draw(MyGraphics, MyMovingPointX, 0, MyListBox.ImageList.ImageSize.Width, MyImageRectangle.Height, MyItem.ImageIndex);
                                MyMovingPointX += MyListBox.ImageList.ImageSize.Width;
                            }
                            string MyString = "";
                            if (i == MyListBox.CheckedItems.Count - 1)
                            {
                                MyString = MyItem.Value.ToString();
                            }
                            else
                            {
                                MyString = MyItem.Value.ToString() + PCheckedDisplaySeparator;
                            }
                            MyGraphics.DrawString(MyString, PEditBoxStyle.Font, MyForeBrush, new RectangleF(MyMovingPointX, 0, MyEditBoxRectangle.Width, MyImageRectangle.Height), MyStringFormat);
                            MyMovingPointX += (int)MyGraphics.MeasureString(MyString, PEditBoxStyle.Font).Width;
                            if (MyMovingPointX > MyTextBox.Right) break;
                        }
                    }
                    // The bitmap is drawn unscaled, starting at the text box's left in
                    // right-to-left mode and at the image rectangle's left otherwise.
                    if (this.RightToLeft == RightToLeft.Yes)
                    { pevent.Graphics.DrawImageUnscaled(MyBitmap, MyTextBox.Left, MyImageRectangle.Top); }
                    else
                    { pevent.Graphics.DrawImageUnscaled(MyBitmap, MyImageRectangle.Left, MyImageRectangle.Top); }
                    MyGraphics.Dispose();
                    MyBitmap.Dispose();
                    MyStringFormat.Dispose();
                }
                MyForeBrush.Dispose();
            }
            else if (PDropDownStyle == DropDownStyles.DropDownList)
            {
                // Owner-draw DropDownList lets handlers paint the selected item into the inner
                // edit rectangle, flagged Selected while focused with the popup closed.
                DrawItemState MyItemState = DrawItemState.None;
                if (MyControlState == ControlStates.Focus && MyDropDownActive == false) MyItemState = MyItemState | DrawItemState.Selected;
                DrawItemEventArgs e1 = new DrawItemEventArgs(pevent.Graphics, PEditBoxStyle.Font, MyEditBoxInnerRectangle, MyListBox.SelectedIndex, MyItemState, PEditBoxStyle.ForeColor, PEditBoxStyle.BackColor);
                if (DrawItem != null) DrawItem(this, e1);
            }
            // A Standard combo in normal draw mode draws the selected item's image in the reserved
            // rectangle in both styles, skipping image indexes outside the ImageList.
            if (MyListBox.DrawMode == DrawMode.Normal && ComboBoxType == ListBoxTypes.Standard)
            {
                if (MyImageRectangle != Rectangle.Empty && MyListBox.SelectedItem != null)
                {
                    if (MyListBox.SelectedItem.ImageIndex > -1 && MyListBox.SelectedItem.ImageIndex < MyListBox.ImageList.Images.Count)
                    {
                        MyListBox.ImageList.Draw(pevent.Graphics, MyImageRectangle.Left, MyImageRectangle.Top, MyImageRectangle.Width, MyImageRectangle.Height, MyListBox.SelectedItem.ImageIndex);
                    }
                }
            }
            PButtonStyle.DrawButton(pevent.Graphics);
        }

        /// <summary>
        /// The text box height is the font height, or the image height when images are shown and
        /// taller, e.g. a 13-pixel font with 16-pixel images gives 16.
        /// </summary>
        protected override int OnCalculateTextBoxHeight()
        {
            if (MyListBox.ImageList == null || PComboDisplayType == DisplayTypes.Text)
            {
                return MyTextBox.Font.Height;
            }
            else
            {
                if (MyListBox.ImageList.ImageSize.Height < MyTextBox.Font.Height)
                {
                    return MyTextBox.Font.Height;
                }
                else
                {
                    return MyListBox.ImageList.ImageSize.Height;
                }
            }

        }

        /// <summary>
        /// Applies the rule that a Checked combo uses DropDownList once initialization ends, since
        /// the setter checks are skipped during initialization.
        /// </summary>
        protected override void OnFinishingInitialization()
        {
            if (ComboBoxType == ListBoxTypes.Checked && PDropDownStyle != DropDownStyles.DropDownList)
            { DropDownStyle = DropDownStyles.DropDownList; }
        }

        /// <summary>
        /// Sizes and positions the list box in screen coordinates, shows it in a new popup
        /// container owned by the form and marks the drop-down active.
        /// </summary>
        private void ShowDropDown()
        {
            Rectangle MyRectangle = MyEditBoxRectangle;
            int MyItemCount;
            if (PMaxDropDownItems > MyListBox.Items.Count)
            { MyItemCount = MyListBox.Items.Count; }
            else
            { MyItemCount = PMaxDropDownItems; }
            // An empty list uses the edit box height; otherwise the automatic height is rows times
            // item height plus 2, where normal draw mode takes the first item's bounds height,
            // e.g. 8 rows of 15 pixels gives 122.
            if (MyListBox.Items.Count == 0) MyListBox.Height = MyRectangle.Height;
            else if (PDropDownSize.Height == 0)
            {
                int MyItemHeight = MyListBox.ItemSize.Height;
                if (MyListBox.DrawMode == DrawMode.Normal && MyListBox.Items.Count > 0)
                { MyItemHeight = MyListBox.Items[0].Bounds().Height; }
                MyListBox.Height = (MyItemCount) * MyItemHeight + 2;
            }
            else MyListBox.Height = PDropDownSize.Height;
            // An unset width makes the popup as wide as the edit box.
            if (PDropDownSize.Width == 0) MyListBox.Width = MyRectangle.Width;
            else MyListBox.Width = PDropDownSize.Width;
            // With the button on the right the popup's left edge lines up with the edit box's left
            // edge; with it on the left the right edges line up, so the popup extends towards the
            // text.
            if (RtlTranslateLeftRight(PButtonStyle.ButtonPosition) == LeftRightAlignment.Right)
            {
                Point p = PointToScreen(new Point(MyRectangle.Left, MyRectangle.Bottom));
                MyListBox.Location = new Point(p.X, p.Y);
            }
            else
            {
                Point p = PointToScreen(new Point(MyRectangle.Right, MyRectangle.Bottom));
                MyListBox.Location = new Point(p.X - MyListBox.Width, p.Y);
            }
            // Stores the index before browsing so Click and Return can tell whether the selection
            // really changed, and scrolls the selected item, or the first one, into view.
            MyLastSelectedIndex = MyListBox.SelectedIndex;
            if (MyLastSelectedIndex > -1) MyListBox.EnsureVisible(MyLastSelectedIndex);
            else MyListBox.EnsureVisible(0);
            MyDropDownContainer = new DropDownContainer(FindForm());
            MyDropDownContainer.UseShadow = PDropDownShadow;
            MyDropDownContainer.DropDownClosed += new EventHandler(MyDropDownContainer_DropDownClosed);
            // The container takes the list box position in the form's client coordinates,
            // converted back from the screen point computed above.
            MyDropDownContainer.ShowDropDown(MyListBox, FindForm().PointToClient(MyListBox.Location));
            MyListBox.Select();
            // Setting the flag last means the selection changes above still passed through the
            // normal handlers before the popup suppresses them.
            MyDropDownActive = true;
        }

        /// <summary>
        /// Restores hover and focus state after the popup closes, except when Click or Return
        /// closed it, since those handlers set the state themselves.
        /// </summary>
        private void MyDropDownContainer_DropDownClosed(object sender, EventArgs e)
        {
            MyDropDownActive = false;
            Point p = PointToClient(Cursor.Position);
            // If the pointer is outside the control the close is treated as a mouse leave, and the
            // selected look is dropped unless the control itself, rather than its text box, still
            // has focus.
            if (CheckPointInPath(p.X, p.Y) == false && SelectionChangedByClick == false)
            {
                if (this.Focused == false || MyTextBox.Focused == true)
                { MySelected = false; }
                OnMouseLeave(e);
            }
            else if (SelectionChangedByClick == false)
            {
                // If the pointer is still over the control, a mouse move with the current buttons
                // is simulated to recompute the button's hover state.
                MySelected = false;
                MouseEventArgs e1 = new MouseEventArgs(Control.MouseButtons, 0, p.X, p.Y, 0);
                OnMouseMove(e1);
            }
            SelectionChangedByClick = false;
            MyDropDownContainer = null;
            DoRefresh();
        }

        private void MyListBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Return commits the browsed selection: it closes the popup, focuses the control
                // or selects all of the text box, raises SelectedIndexChanged if the index moved
                // in a Standard combo, and sets the focus look from where focus actually landed.
                case System.Windows.Forms.Keys.Return:
                    if (MyListBox.Visible == true)
                    {
                        SelectionChangedByClick = true;
                        MyDropDownContainer.CloseDropDown();
                        if (PDropDownStyle == DropDownStyles.DropDownList) Select();
                        else { MyTextBox.Select(); MyTextBox.SelectAll(); }
                        if (MyListBox.SelectedIndex != MyLastSelectedIndex && MyListBox.ListBoxType == ListBoxTypes.Standard) MyListBox_SelectedIndexChanged(this, new System.EventArgs());
                        if ((PDropDownStyle == DropDownStyles.DropDownList && Focused) || (PDropDownStyle == DropDownStyles.DropDown && MyTextBox.Focused))
                        {
                            MySelected = true;
                            MyControlState = ControlStates.Focus;
                        }
                        else
                        {
                            MySelected = false;
                            MyControlState = ControlStates.Default;
                        }
                        PButtonStyle.MyControlState = ControlStates.Default;
                        DoRefresh();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only a Standard combo closes on click; in a Checked combo clicks go to checking items
        /// and the popup stays open.
        /// </summary>
        private void MyListBox_Click(object sender, System.EventArgs e)
        {
            if (MyListBox.Visible == true && MyListBox.ListBoxType == ListBoxTypes.Standard)
            {
                SelectionChangedByClick = true;
                MyDropDownContainer.CloseDropDown();
                if (PDropDownStyle == DropDownStyles.DropDownList) Select();
                else { MyTextBox.Select(); MyTextBox.SelectAll(); }
                // The event is raised by hand because MyListBox_SelectedIndexChanged suppressed it
                // while the popup was open, and only when the index differs from the one captured
                // at opening.
                if (MyListBox.SelectedIndex != MyLastSelectedIndex) MyListBox_SelectedIndexChanged(this, new System.EventArgs());
                if ((PDropDownStyle == DropDownStyles.DropDownList && Focused) || (PDropDownStyle == DropDownStyles.DropDown && MyTextBox.Focused))
                {
                    MySelected = true;
                    MyControlState = ControlStates.Focus;
                }
                else
                {
                    MySelected = false;
                    MyControlState = ControlStates.Default;
                }
                PButtonStyle.MyControlState = ControlStates.Default;
                DoRefresh();
            }
        }

        /// <summary>
        /// Copies the selected item's value into Text unless the change came from typing, and in
        /// DropDown style selects all of it when the popup flag is set.
        /// </summary>
        private void OnUpdateSelectedItem()
        {
            if (MyListBox.SelectedItem != null)
            {
                if (MyKeyEntry == false)
                {
                    Text = MyListBox.SelectedItem.Value.ToString();
                    if (DropDownStyle == DropDownStyles.DropDown && MyDropDownActive == true) MyTextBox.SelectAll();
                }
            }
            else if (PDropDownStyle == DropDownStyles.DropDownList) { Text = ""; }
            // The typed-input flag lasts for one update only, so the next selection change from
            // the list or arrows updates the text again.
            MyKeyEntry = false;
            // A repaint is needed when the edit portion is painted by this control, either for the
            // image or for DropDownList text.
            if (MyImageRectangle != Rectangle.Empty || PDropDownStyle == DropDownStyles.DropDownList)
            { DoRefresh(); }
        }

        /// <summary>
        /// With no selection the first item is chosen; otherwise the index moves up by one and
        /// stops at the last item, e.g. index 4 of 5 items stays 4, and an empty list changes
        /// nothing.
        /// </summary>
        private void IncrementSelectedItem()
        {
            if (MyListBox.SelectedItem == null && MyListBox.Items.Count > 0) MyListBox.SelectedIndex = 0;
            else if (MyListBox.SelectedItem != null && MyListBox.Items.Count > 0 && MyListBox.SelectedIndex < MyListBox.Items.Count - 1) MyListBox.SelectedIndex++;
            OnUpdateSelectedItem();
        }

        /// <summary>
        /// With no selection this also chooses the first item rather than the last; otherwise the
        /// index moves down by one and stops at 0.
        /// </summary>
        private void DecrementSelectedItem()
        {
            if (MyListBox.SelectedItem == null && MyListBox.Items.Count > 0) MyListBox.SelectedIndex = 0;
            else if (MyListBox.SelectedItem != null && MyListBox.Items.Count > 0 && MyListBox.SelectedIndex > 0) MyListBox.SelectedIndex--;
            OnUpdateSelectedItem();
        }

    }
}
