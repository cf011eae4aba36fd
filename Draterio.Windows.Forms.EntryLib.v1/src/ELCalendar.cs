using System;
using Common            = Draterio.Windows.Forms.EntryLib.v1.Common;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Design            = Draterio.Windows.Forms.EntryLib.v1.Design;

namespace Draterio.Windows.Forms.EntryLib.v1
{

/// <summary>
/// This is our Calendar class which we can use to get DateTime entries dynamically by the user.
///
/// This Calendar is different to the .NET's one because you have many extra options and mostly
/// that you can select one or many dates depending on your SelectionStyle setting.
/// 
/// You can also change the Maximum Number of Dates for the selection range with the MaximumSelectionCount property.
/// Another extra feature of the ELCalendar is the AnnuallyBoldedDates property by 
/// which you can specify the days which repeat in every year.
///
/// There are some showing/hiding properties like ShowWeekNumbers, ShowNoneButton, ShowTodayButton, etc.
/// Another important property is the NullType which allows you to Chose the mode for null behavior of
/// Calendar.
///
/// The SelectionChanged and the DatesChanged events are two important event for the UI for data changes.
/// </summary>

[System.ComponentModel.DefaultBindingProperty("Value")]
[ToolboxItem(true)]
[ToolboxBitmap(typeof(Draterio.Windows.Forms.EntryLib.v1.ELCalendar),"ELCalendar.ico")]
[LicenseProvider(typeof(Draterio.Windows.Forms.EntryLib.v1.EntryLibLicenseProvider))]
[Designer(typeof(Design.ELCalendarDesigner))]
public class ELCalendar : ELPanelControlBase
  {
   /// <summary>
   /// Occurs when selected dates are changed by user interaction (Key/Mouse).
   /// </summary>
   [Description("Occurs when selected dates are changed by user interaction (Key/Mouse).")]
   public event EventHandler SelectionChanged;


   /// <summary>
   /// Occurs when selected dates changed with Value/Values properties.
   /// </summary>
   [Description("Occurs when selected dates changed with Value/Values properties.")]
   public event EventHandler DatesChanged;


   /// <summary>
   /// The calendar control which is embedded into this control.
   /// </summary>
   internal CalendarControl MyCalendarControl = new CalendarControl();


   /// <summary>
   /// This is used by ELComboDate control; so it can understand calendar control dates change.
   /// </summary>
   internal bool IsDropDownControl;


   /// <summary>
   /// This is VisualStyle of Buttons inside Calendar.
   /// </summary>
   protected CalendarButtonVisualStyles PButtonVisualStyle = 
              CalendarButtonVisualStyles.Office2003;


   /// <summary>
   /// This is our NullType.
   /// </summary>
   protected NullTypes PNullType;

   

   /// <summary>
   /// Initialization of the Calendar
   /// </summary>
   public ELCalendar()
     {
      #region LicenseCheck
      // Calls coming from this library's own assembly skip the license check, so only outside
      // callers are checked.
      if (Assembly.GetCallingAssembly() != typeof(ELCalendar).Assembly)
        {
         EntryLibLicenseProvider.CheckLicense(typeof(ELCalendar),this);
        }
      #endregion

      // The control is not a container, so focus stays on it instead of moving into the inner
      // calendar.
      SetStyle(ControlStyles.ContainerControl,false);
      // Selectable lets this control take focus and keyboard input itself.
      SetStyle(ControlStyles.Selectable,true);

      ContainerStyle.VisualStyle = ControlVisualStyles.Standard;
      ContainerStyle.BackgroundStyle.PaintType = 
         Common.PaintTypes.Solid;
      ContainerStyle.BackgroundStyle.SolidColor = SystemColors.Window;

      #region Event Declarations
      // Starting with today's date means the selection is not empty and the change snapshot below
      // has one entry to compare against.
      MyCalendarControl.Values = new DateTime[] { MyCalendarControl.TodayDate };
      // The snapshot is a cloned array, so it stays independent of the array the inner control
      // holds and keeps the earlier state for CompareLastValues.
      MyLastValue = (DateTime[])MyCalendarControl.Values.Clone();
      MyCalendarControl.SizeChanged    += new EventHandler(MyCalendarControl_SizeChanged);
      MyCalendarControl.ValueChanged   += new EventHandler(MyCalendarControl_ValueChanged);
      // SelectionChanged comes from the day matrix, where the user clicks and types, while
      // ValueChanged comes from the inner control as a whole; the two are forwarded as different
      // events.
      MyCalendarControl.dayMatrixViewer.SelectionChanged += new EventHandler(MyCalendarControl_SelectionChanged);
      Controls.Add(MyCalendarControl);
      #endregion
     }


   /// <summary>
   /// This is used to determine VisualStyle of the buttons inside Calendar. 
   /// Default Style is Office2003
   /// </summary>
   [Description("Indicates the VisualStyle of the buttons in Calendar.")]
   [DefaultValue(CalendarButtonVisualStyles.Office2003)]
   [Category("Appearance")]
   public CalendarButtonVisualStyles ButtonVisualStyle
     {
      get
        {
         return PButtonVisualStyle;
        }
      set
        {
         PButtonVisualStyle = value;
         // Every style other than Office2003 maps the Today and None buttons to the System style.
         if (PButtonVisualStyle == CalendarButtonVisualStyles.Office2003)
           {
            MyCalendarControl.buttonToday.VisualStyle = ButtonVisualStyles.Office2003;
            MyCalendarControl.buttonNone.VisualStyle = ButtonVisualStyles.Office2003;
           }
         else
           {
            MyCalendarControl.buttonToday.VisualStyle = ButtonVisualStyles.System;
            MyCalendarControl.buttonNone.VisualStyle = ButtonVisualStyles.System;
           }
        }
     }


   /// <summary>
   /// This is used to determine VisualStyle of the ELCalendar. 
   /// Default Style is Office2003
   /// </summary>
   [Category("Appearance")]
   [Description("Indicates the VisualStyle of the Control.")]
   [DefaultValue(ControlVisualStyles.Office2003)]
   public new ControlVisualStyles VisualStyle
     {
      get
        {
         return MyCalendarControl.VisualStyle;
        }
      set
        {
         MyCalendarControl.VisualStyle = value;
        }
     }


   /// <summary>
   /// Causes the control to be drawn themed on supported environments.
   /// </summary>
   [DefaultValue(true)]
   [Category("Appearance")]
   [Description("Causes the control to be drawn themed on supported environments.")]
   public bool EnableThemes
     {
      get
        {
         return MyCalendarControl.EnableThemes;
        }
      set
        {
         MyCalendarControl.EnableThemes = value;
         MyCalendarControl.buttonToday.EnableThemes = value;
         MyCalendarControl.buttonNone.EnableThemes = value;
        }
     }


   /// <summary>
   /// Identifies the BackgroundStyle of the Calendar Caption.
   /// </summary>
   [Description("Indicates the BackgroundStyle of the Calendar Caption.")]
   [Category("Appearance")]
   public Common.PaintStyle CaptionBackgroundStyle
     {
      get
        {
         return MyCalendarControl.CaptionBackgroundStyle;
        }
      set
        {
         MyCalendarControl.CaptionBackgroundStyle = value;
         // The parent is set on the object the inner control now holds, after the assignment, so
         // it belongs to this control.
         MyCalendarControl.CaptionBackgroundStyle.Parent = this;
        }
     }


   /// <summary>
   /// This is used to Get or Set BorderColor of the Today Rectangle
   /// </summary>
   [Description("Indicates the BorderColor of the Today rectangle.")]
   [Category("Appearance")]
   public Color TodayBorderColor
     {
      get
        {
         return MyCalendarControl.TodayBorderColor;
        }
      set
        {
         MyCalendarControl.TodayBorderColor = value;
        }
     }
   ///  <summary>This method is used by the Designer to determine if the property should be serialized in the Designer</summary>
   ///  <returns><see langword="true"/> if this TodayBorderColor should be serialized; otherwise, <see langword="false"/>.</returns>
   public bool ShouldSerializeTodayBorderColor()
    {
     // The default compared here must match the colour ResetTodayBorderColor assigns, or the
     // designer writes out values that are really the default.
     return !MyCalendarControl.TodayBorderColor.Equals(Color.DarkRed);
    }

   /// <summary>This method is used by the Designer to set the value of this property to its default</summary>
   public void ResetTodayBorderColor()
    {
     this.TodayBorderColor = Color.DarkRed;
    }


   /// <summary>
   /// This is used to Get or Set BackColor of the selected 
   /// dates of the control.
   /// </summary>
   [Description("Indicates the BackColor of the selected item.")]
   [Category("Appearance")]
   public Color SelectionBackColor
     {
      get
        {
         return MyCalendarControl.SelectionBackColor;
        }
      set
        {
         MyCalendarControl.SelectionBackColor = value;
        }
     }
   ///  <summary>This method is used by the Designer to determine if the property should be serialized in the Designer</summary>
   ///  <returns><see langword="true"/> if this SelectionBackColor should be serialized; otherwise, <see langword="false"/>.</returns>
   public bool ShouldSerializeSelectionBackColor()
    {
     return 
        !MyCalendarControl.SelectionBackColor.Equals(SystemColors.Highlight);
    }

   /// <summary>This method is used by the Designer to set the value of this property to its default</summary>
   public void ResetSelectionBackColor()
    {
     this.SelectionBackColor = SystemColors.Highlight;
    }


   /// <summary>
   /// This is used to Get or Set ForeColor of the selected 
   /// dates of the control.
   /// </summary>
   [Description("Indicates the ForeColor of the selected item.")]
   [Category("Appearance")]
   public Color SelectionForeColor
     {
      get
        {
         return MyCalendarControl.SelectionForeColor;
        }
      set
        {
         MyCalendarControl.SelectionForeColor = value;
        }
     }
   ///  <summary>This method is used by the Designer to determine if the property should be serialized in the Designer</summary>
   ///  <returns><see langword="true"/> if this SelectionForeColor should be serialized; otherwise, <see langword="false"/>.</returns>
   public bool ShouldSerializeSelectionForeColor()
    {
     return 
        !MyCalendarControl.SelectionForeColor.Equals(SystemColors.HighlightText);
    }

   /// <summary>This method is used by the Designer to set the value of this property to its default</summary>
   public void ResetSelectionForeColor()
    {
     this.SelectionForeColor = SystemColors.HighlightText;
    }


   /// <summary>
   /// This property is used to determine the general font of the Calendar. 
   /// When set it sets CalendarControl's font property as well.
   /// </summary>
   [Browsable(true)]
   [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
   public new System.Drawing.Font Font
     {
      get
        {
         return base.Font;
        }
      set
        {
         base.Font = value;
         // The inner control gets the same font, so both the outer panel and the calendar text
         // change together.
         MyCalendarControl.Font = value;
        }
     }


   /// <summary>
   /// This is used to Get or Set AnnuallyBoldedDates
   /// In Annually bolded dates you can specify the dates which repeat in every year. 
   /// Their Month and Day values are same but year value may be different. 
   /// The dates specified in this property indicates bolded days.
   /// </summary>
   [Description("Indicates the AnnuallyBoldedDates.")]
   [Category("Behavior")]
   public DateTime[] AnnuallyBoldedDates
     {
      get
        {
         return MyCalendarControl.AnnuallyBoldedDates;
        }
      set
        {
         MyCalendarControl.AnnuallyBoldedDates = value;
        }
     }
   ///  <summary>This method is used by the Designer to determine if the property should be serialized in the Designer</summary>
   ///  <returns><see langword="true"/> if this AnnuallyBoldedDates should be serialized; otherwise, <see langword="false"/>.</returns>
   public bool ShouldSerializeAnnuallyBoldedDates()
    {
     return !(MyCalendarControl.AnnuallyBoldedDates.Length == 0);
    }

   /// <summary>This method is used by the Designer to set the value of this property to its default</summary>
   public void ResetAnnuallyBoldedDates()
    {
     this.AnnuallyBoldedDates = new DateTime[] {};
    }


   /// <summary>
   /// This is used to Get or Set MonthlyBoldedDates
   /// In Monthly bolded dates you can specify the dates which repeat in the same month with given day 
   /// in every month. Their Month and Day values are same but year value is different. 
   /// The dates specified in this property indicates bolded days.
   /// Year Value will not be considered.
   /// </summary>
   [Category("Behavior")]
   [Description("Indicates the MonthlyBoldedDates.")]
   public DateTime[] MonthlyBoldedDates
     {
      get
        {
         return MyCalendarControl.MonthlyBoldedDates;
        }
      set
        {
         MyCalendarControl.MonthlyBoldedDates = value;
        }
     }
   ///  <summary>This method is used by the Designer to determine if the property should be serialized in the Designer</summary>
   ///  <returns><see langword="true"/> if this MonthlyBoldedDates should be serialized; otherwise, <see langword="false"/>.</returns>
   public bool ShouldSerializeMonthlyBoldedDates()
    {
     return !(MyCalendarControl.MonthlyBoldedDates.Length == 0);
    }

   /// <summary>This method is used by the Designer to set the value of this property to its default</summary>
   public void ResetMonthlyBoldedDates()
    {
     this.MonthlyBoldedDates = new DateTime[] {};
    }


   /// <summary>
   /// This is used to Get or Set BoldedDates
   /// The dates specified in BoldedDates will be shown in bold.
   /// </summary>
   [Category("Behavior")]
   [Description("Indicates the BoldedDates.")]
   public DateTime[] BoldedDates
     {
      get
        {
         return MyCalendarControl.BoldedDates;
        }
      set
        {
         MyCalendarControl.BoldedDates = value;
        }
     }
   ///  <summary>This method is used by the Designer to determine if the property should be serialized in the Designer</summary>
   ///  <returns><see langword="true"/> if this BoldedDates should be serialized; otherwise, <see langword="false"/>.</returns>
   public bool ShouldSerializeBoldedDates()
    {
     return !(MyCalendarControl.BoldedDates.Length == 0);
    }

   /// <summary>This method is used by the Designer to set the value of this property to its default</summary>
   public void ResetBoldedDates()
    {
     this.BoldedDates = new DateTime[] {};
    }


   /// <summary>
   /// This is used to Get or Set Current TodayDate
   /// </summary>
   [Category("Behavior")]
   [Description("Indicates the date used as Today Date.")]
   public DateTime TodayDate
     {
      get
        {
         return MyCalendarControl.TodayDate;
        }
      set
        {
         MyCalendarControl.TodayDate = value;
        }
     }


   /// <summary>
   /// This is used to Get or Set Current DayOfWeekAbbreviation
   /// </summary>
   [Description("Indicates the format for Day of the week.")]
   [Category("Behavior")]
   [DefaultValue(DayOfWeekAbbreviations.UseFirstLetter)]
   public DayOfWeekAbbreviations DayOfWeekAbbreviation
     {
      get
        {
         return MyCalendarControl.DayOfWeekAbbreviation;
        }
      set
        {
         MyCalendarControl.DayOfWeekAbbreviation = value;
        }
     }


   /// <summary>
   /// This is used to Get or Set FirstDayOfWeek
   /// </summary>
   [Category("Behavior")]
   [Description("Indicates the first day of the week shown in calendar.")]
   [DefaultValue(Day.Default)]
   public Day FirstDayOfWeek
     {
      get
        {
         return MyCalendarControl.FirstDayOfWeek;
        }
      set
        {
         MyCalendarControl.FirstDayOfWeek = value;
        }
     }


   /// <summary>
   /// This is used to Get or Set MaximumDate
   /// </summary>
   [Category("Behavior")]
   [Description("Indicates the Maximum Date value that Calendar will accept.")]
   public DateTime MaximumDate
     {
      get
        {
         return MyCalendarControl.MaximumDate;
        }
      set
        {
         MyCalendarControl.MaximumDate = value;
        }
     }
   ///  <summary>This method is used by the Designer to determine if the property should be serialized in the Designer</summary>
   ///  <returns><see langword="true"/> if this MaximumDate should be serialized; otherwise, <see langword="false"/>.</returns>
   public bool ShouldSerializeMaximumDate()
    {
     // This default must stay equal to the date ResetMaximumDate assigns.
     return (!(MyCalendarControl.MaximumDate == new DateTime(9998,12,31)));
    }

   /// <summary>This method is used by the Designer to set the value of this property to its default</summary>
   public void ResetMaximumDate()
    {
     this.MaximumDate = new DateTime(9998,12,31);
    }


   /// <summary>
   /// This is used to Get or Set MinimumDate
   /// </summary>
   [Category("Behavior")]
   [Description("Indicates the Minimum Date value that Calendar will accept.")]
   public DateTime MinimumDate
     {
      get
        {
         return MyCalendarControl.MinimumDate;
        }
      set
        {
         MyCalendarControl.MinimumDate = value;
        }
     }
   ///  <summary>This method is used by the Designer to determine if the property should be serialized in the Designer</summary>
   ///  <returns><see langword="true"/> if this MinimumDate should be serialized; otherwise, <see langword="false"/>.</returns>
   public bool ShouldSerializeMinimumDate()
    {
     // This default must stay equal to the date ResetMinimumDate assigns.
     return (!(MyCalendarControl.MinimumDate == new DateTime(1753,1,1)));
    }

   /// <summary>This method is used by the Designer to set the value of this property to its default</summary>
   public void ResetMinimumDate()
    {
     this.MinimumDate = new DateTime(1753,1,1);
    }


   /// <summary>
   /// Maximum Nuber of the dates allowed to be selected in Calendar in SelectionStyle Range and Free.
   /// </summary>
   [DefaultValue(7)]
   [Category("Behavior")]
   [Description("Indicates the maximum number of days can be selected in the calendar control.")]
   public int MaximumSelectionCount
     {
      get
        {
         return MyCalendarControl.MaximumSelectionCount;
        }
      set
        {
         MyCalendarControl.MaximumSelectionCount = value;
        }
     }


   /// <summary>
   /// Determines the Scroll rate of the calendar control.
   /// </summary>
   [Description("Indicates the scroll rate for the calendar control.")]
   [DefaultValue(1)]
   [Category("Behavior")]
   public int ScrollChange
     {
      get
        {
         return MyCalendarControl.ScrollChange;
        }
      set
        {
         MyCalendarControl.ScrollChange = value;
        }
     }


   /// <summary>
   /// Used to Get or Set the SelectionStyles of the calendar.
   /// </summary>
   [Description("Indicates the date selection mode of the calendar control as single, range or free.")]
   [Category("Behavior")]
   [DefaultValue(SelectionStyles.Single)]
   public SelectionStyles SelectionStyle
     {
      get
        {
         return MyCalendarControl.SelectionStyle;
        }
      set
        {
         MyCalendarControl.SelectionStyle = value;
        }
     }


   /// <summary>
   /// Determines whether NoneButton should be shown or not.
   /// </summary>
   [Category("Behavior")]
   [Description("Indicates None button should be shown.")]
   [DefaultValue(true)]
   public bool ShowNoneButton
     {
      get
        {
         return MyCalendarControl.ShowNoneButton;
        }
      set
        {
         MyCalendarControl.ShowNoneButton = value;
        }
     }


   /// <summary>
   /// Indicates whether Today Button should be shown or not.
   /// </summary>
   [Category("Behavior")]
   [DefaultValue(true)]
   [Description("Indicates Today button should be shown.")]
   public bool ShowTodayButton
     {
      get
        {
         return MyCalendarControl.ShowTodayButton;
        }
      set
        {
         MyCalendarControl.ShowTodayButton = value;
        }
     }


   /// <summary>
   /// Indicates whether Today Rectangle should be shown or not.
   /// </summary>
   [Category("Behavior")]
   [Description("Indicates whether Today rectangle should be shown.")]
   [DefaultValue(true)]
   public bool ShowTodayRectangle
     {
      get
        {
         return MyCalendarControl.ShowToday;
        }
      set
        {
         MyCalendarControl.ShowToday = value;
        }
     }


   /// <summary>
   /// Indicates whether Week number should be shown or not.
   /// </summary>
   [DefaultValue(false)]
   [Description("Indicates whether Week number should be shown.")]
   [Category("Behavior")]
   public bool ShowWeekNumbers
     {
      get
        {
         return MyCalendarControl.WeekNumbers;
        }
      set
        {
         MyCalendarControl.WeekNumbers = value;
        }
     }


   /// <summary>
   /// Determines whether Null values should be allowed and how.
   /// </summary>
   [Description("Indicates whether Null values should be allowed and how.")]
   [Category("Behavior")]
   [DefaultValue(NullTypes.NoNulls)]
   public NullTypes NullType
     {
      get
        {
         return PNullType;
        }
      set
        {
         PNullType = value;
         // Switching to NoNulls while nothing is selected puts today back, so NoNulls never leaves
         // the calendar empty.
         if ((PNullType == NullTypes.NoNulls) && Values.Length == 0)
          Values = new DateTime[] {TodayDate};
        }
     }


   /// <summary>
   /// This property is used to get or set the selected value of ELCalendar. 
   /// Value is Object Type. It returns null for no selection and the selected date for a selected value.
   /// For allowing multiple selection you should either change the SelectionStyle to Range or 
   /// to Free and then use the Values property which is an DateTime array.
   /// </summary>
   [Browsable(false)]
   [Bindable(true)]
   public object Value
     {
      get
        {
         return MyCalendarControl.Value;
        }
      set
        {
         // Under NoNulls a null is dropped and the current selection stays as it is.
         if ((value == null) && (PNullType == NullTypes.NoNulls))
           return;
         if ((value == null) || (value == DBNull.Value))
           {
            // Under AllowNull null or DBNull clears the value to null; under AllowDBNull it becomes DBNull.
            if (PNullType == NullTypes.AllowNull)
              {
               MyCalendarControl.Value = null;
               return;
              }
            if (PNullType == NullTypes.AllowDBNull)
              {
               MyCalendarControl.Value = DBNull.Value;
               return;
              }
           }
         else
           {
            if (MyCalendarControl.Value != value)
               MyCalendarControl.Value = value;
           }
        }
     }


   /// <summary>
   /// This is used to Get or Set Selected Values
   /// In ELCalendar you can get multiple selections only by setting SelectionStyle to 
   /// Range or Free and using Values property. The maximum number of the selections can be
   /// set by MaximumSelectionCount property.
   /// </summary>
   [Category("Data")]
   [Description("Indicates the Value array of the Calendar.")]
   public DateTime[] Values
     {
      get
        {
         return MyCalendarControl.Values;
        }
      set
        {
         // Under NoNulls an empty array becomes a one-element array holding today, for the same
         // reason as in NullType.
         if (value.Length == 0 && PNullType == NullTypes.NoNulls)
            MyCalendarControl.Values = new DateTime[] {TodayDate};
         else MyCalendarControl.Values = value;
         // At design time the control is refreshed straight away, so the designer surface shows
         // the new selection.
         if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Designtime)
             this.DoRefresh();
        }
     }
   ///  <summary>This method is used by the Designer to determine if the property should be serialized in the Designer</summary>
   ///  <returns><see langword="true"/> if this Values should be serialized; otherwise, <see langword="false"/>.</returns>
   public bool ShouldSerializeValues()
    {
     // An empty selection is not serialized. At run time the empty array then goes through the
     // Values setter rules like any other assignment.
     return !(MyCalendarControl.Values.Length == 0);
    }

   /// <summary>This method is used by the Designer to set the value of this property to its default</summary>
   public void ResetValues()
    {
     // Under NoNulls this reset ends with today selected, not with an empty array, because the
     // Values setter replaces the empty array.
     this.Values = new DateTime[] {};
    }



   /// <summary> 
   /// This event is used to set the size of the ELCalendarControl
   /// </summary>
   private void MyCalendarControl_SizeChanged(
        object       sender, 
        EventArgs    e)
     {
      // The fixed two-pixel layout is used when header and footer are both visible, or when the
      // corners next to the visible bands, or all four corners, are RoundedMaximum. In every other
      // case the size is measured through the border's inner rectangle below.
      if ((PHeaderStyle.Visible && PFooterStyle.Visible) ||
          (PContainerStyle.BorderStyle.BorderShape.BottomLeft == Common.BorderShapes.Circle &&
           PContainerStyle.BorderStyle.BorderShape.BottomRight == Common.BorderShapes.Circle &&
           PContainerStyle.BorderStyle.BorderShape.TopLeft == Common.BorderShapes.Circle &&
           PContainerStyle.BorderStyle.BorderShape.TopRight == Common.BorderShapes.Circle) ||
          (!PHeaderStyle.Visible && PFooterStyle.Visible && 
           PContainerStyle.BorderStyle.BorderShape.TopLeft == Common.BorderShapes.Circle &&
           PContainerStyle.BorderStyle.BorderShape.TopRight == Common.BorderShapes.Circle) ||
          (!PFooterStyle.Visible && PHeaderStyle.Visible && 
           PContainerStyle.BorderStyle.BorderShape.BottomLeft == Common.BorderShapes.Circle &&
           PContainerStyle.BorderStyle.BorderShape.BottomRight == Common.BorderShapes.Circle))
        {
         // Example: calendar 180x150, header 20, footer 20, both visible. The size is 184 by
         // 150+20+20+2, and the two pixels taken off further down give 190. The location is
         // (2,20).
         Size newSize = new Size(MyCalendarControl.Width + 4,
                                 MyCalendarControl.Height + 
                                 PHeaderStyle.Height + 
                                 PFooterStyle.Height + 2);
         Point newLocation = new Point(2,PHeaderStyle.Height);                       
         if (!PHeaderStyle.Visible)
           {
            newSize.Height -= PHeaderStyle.Height;
            // With the header hidden, the calendar moves up to Y = 1 (20 - 19), and the height
            // becomes 150+20+20+2-20 = 172.
            newLocation.Y -= (PHeaderStyle.Height-1);
           }
         if (!PFooterStyle.Visible)
           {
            newSize.Height -= PFooterStyle.Height;
           }
         if (PHeaderStyle.Visible && PFooterStyle.Visible)
            newSize.Height -= 2;
         // Location and Size are assigned only when they differ. Setting Size again raises layout
         // work, and this handler runs on every background paint.
         if (!MyCalendarControl.Location.Equals(newLocation))
            MyCalendarControl.Location = newLocation;                              
         if (!this.Size.Equals(newSize))
            this.Size = newSize;                              
        }
      else
        {      
         // Width and height start one pixel short of the calendar, so each loop below runs at
         // least once.
         int width = MyCalendarControl.Width - 1;
         int height = MyCalendarControl.Height - 1;
         int destWidth = width;
         int destHeight = height;
         int currentHeaderHeight;
         // The outer reference height is the control height, one pixel more when there is no
         // border. It shrinks to a visible header or footer height if that is smaller.
         if (this.PContainerStyle.BorderStyle.BorderType == Common.BorderTypes.None)
            currentHeaderHeight = this.Height + 1;
         else
            currentHeaderHeight = this.Height;
         if (PHeaderStyle.Visible && (PHeaderStyle.Height < currentHeaderHeight )) 
            currentHeaderHeight = PHeaderStyle.Height;
         if (PFooterStyle.Visible && (PFooterStyle.Height < currentHeaderHeight )) 
            currentHeaderHeight = PFooterStyle.Height;
         Rectangle outerRect = new Rectangle(0,0,this.Width,currentHeaderHeight);

         // Grow the outer width one pixel at a time until the border's inner rectangle is at least
         // as wide as the calendar. How many pixels this adds depends on the border style.
         while ((width) < (MyCalendarControl.Width))
           {
            destWidth++;
            width = PContainerStyle.BorderStyle.GetInnerRectangle(new Rectangle(0,0,destWidth,MyCalendarControl.Height),outerRect).Width;
           }
         while ((height) < (MyCalendarControl.Height))
           {
            destHeight++;
            height = PContainerStyle.BorderStyle.GetInnerRectangle(new Rectangle(0,0,(MyCalendarControl.Height),destHeight),outerRect).Height;
           }
         // The inner rectangle of the final outer size gives the calendar's offset inside the
         // border.
         Rectangle histRect = PContainerStyle.BorderStyle.GetInnerRectangle(new Rectangle(0,0,destWidth,destHeight),outerRect);
         Size newSize = new Size(destWidth,destHeight);
         // Header and footer are never both visible here, because that case is handled in the
         // first branch. So at most one band's height is added.
         if (PHeaderStyle.Visible)
           {
            MyCalendarControl.Location = new Point(histRect.Left, histRect.Top + PHeaderStyle.Height);
            this.Size = new Size(newSize.Width,newSize.Height + PHeaderStyle.Height);
            return;
           }
         if (PFooterStyle.Visible)
           {
            MyCalendarControl.Location = new Point(histRect.Left, histRect.Top);
            this.Size = new Size(newSize.Width,newSize.Height + PFooterStyle.Height);
            return;
           }
         MyCalendarControl.Location = new Point(histRect.Left, histRect.Top);
         this.Size = newSize;
        }
     }


   /// <summary>
   /// OnPaintBackground sets size of the Control
   /// </summary>
   /// <param name="pevent">The event arguemnts of the Paint Event.</param>
   protected override void OnPaintBackground(PaintEventArgs pevent)
     {
      // The layout is recomputed on every background paint, so changes to header, footer or border
      // style resize the control even without a size change from the inner calendar.
      base.OnPaintBackground (pevent);
      // Set MyCalendarControl size again
      MyCalendarControl_SizeChanged(this, new EventArgs());
     }


   /// <summary>
   /// This event is used to forward the ValueChanged event of ELCalendarControl
   /// to the upper control.
   /// </summary>
   private void MyCalendarControl_ValueChanged(
        object      sender, 
        EventArgs   e)
     {
      // The comparison runs even when no one is subscribed, so the snapshot stays current.
      bool bEquals = CompareLastValues();
      if ((DatesChanged != null) && (!bEquals))
        DatesChanged.Invoke(this,e);
     }


   /// <summary>
   /// This event is used to forward the SelectionChanged event of ELCalendarControl
   /// to the upper control.
   /// </summary>
   private void MyCalendarControl_SelectionChanged(
        object       sender, 
        EventArgs    e)
     {
      // Both handlers share one snapshot. Whichever runs first for a given change updates it, and
      // the other then sees no difference and raises nothing.
      bool bEquals = CompareLastValues();
      // In a single-selection drop-down the event is raised even when the date is unchanged, so a
      // click on the already selected date still reaches the host.
      if (((SelectionChanged != null) && (!bEquals)) || 
          (IsDropDownControl && 
          (MyCalendarControl.SelectionStyle == SelectionStyles.Single))) 
        SelectionChanged.Invoke(this,e);
     }
  
   /// <summary>
   /// Last Value before change
   /// </summary>
   private DateTime[] MyLastValue;


   /// <summary>
   /// Used to compare last value with new value
   /// </summary>
   private bool CompareLastValues()
     {
      bool bEq = true;

      // Arrays of different length are unequal. Otherwise entries are compared in order, so the
      // same dates in a different order count as a change.
      if (MyLastValue.Length != MyCalendarControl.Values.Length)
        bEq = false;
      if (bEq)
        {
         for (int i=0; i<MyLastValue.Length; i++)
           {
            // Only the date part is compared, as the current culture's short date text, so a
            // change in time of day alone is not reported.
            if (MyLastValue[i].ToShortDateString() != 
               MyCalendarControl.Values[i].ToShortDateString())
              {
               bEq = false;
               break;
              }
           }
        }
      // The snapshot is replaced only when a difference is found. That makes it the baseline for
      // the next comparison.
      if (!bEq)
         MyLastValue = (DateTime[])MyCalendarControl.Values.Clone();
      return bEq;
     }

  }
}
