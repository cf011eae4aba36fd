/*
 * Names of visual-style classes, passed as the class argument when theme data is opened, as
 * XPButtonAppearance does with BUTTON_CLASS.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
    class XPControlClasses
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated; it is used only through
        /// its static fields.
        /// </summary>
        private XPControlClasses() { }

        /// <summary>
        /// Each value is passed as text when theme data is opened, so the spelling here decides
        /// which theme class's data is used.
        /// </summary>
        public static string BUTTON_CLASS = "BUTTON";
        public static string CLOCK_CLASS = "CLOCK";
        public static string COMBOBOX_CLASS = "COMBOBOX";
        public static string EDIT_CLASS = "EDIT";
        public static string EXPLORERBAR_CLASS = "EXPLORERBAR";
        public static string HEADER_CLASS = "HEADER";
        public static string LISTVIEW_CLASS = "LISTVIEW";
        public static string MENU_CLASS = "MENU";
        public static string MENUBAND_CLASS = "MENUBAND";
        public static string PAGE_CLASS = "PAGE";
        public static string PROGRESS_CLASS = "PROGRESS";
        public static string REBAR_CLASS = "REBAR";
        public static string SCROLLBAR_CLASS = "SCROLLBAR";
        public static string SPIN_CLASS = "SPIN";
        public static string STARTPANEL_CLASS = "STARTPANEL";
        public static string STATUS_CLASS = "STATUS";
        public static string TAB_CLASS = "TAB";
        public static string TASKBAND_CLASS = "TASKBAND";
        public static string TASKBAR_CLASS = "TASKBAR";
        public static string TOOLBAR_CLASS = "TOOLBAR";
        public static string TOOLTIP_CLASS = "TOOLTIP";
        public static string TRACKBAR_CLASS = "TRACKBAR";
        public static string TRAYNOTIFY_CLASS = "TRAYNOTIFY";
        public static string TREEVIEW_CLASS = "TREEVIEW";
        public static string WINDOW_CLASS = "WINDOW";
    }
}
