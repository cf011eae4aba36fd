/*
 * Shows a form as a pop-up at a given location and closes it when a mouse button is pressed or
 * released outside the form's bounds. PopupWindowHelper.ShowPopup places the form, hands it to
 * PopupWindowHelperMessageFilter and registers that filter for the whole application. For each
 * mouse-button message, the filter compares the cursor with the form's bounds. On an outside click
 * it raises PopupCancel, and unless a handler sets Cancel it calls back into ClosePopup, which
 * unregisters the filter, hides the form and raises PopupClosed. The file also holds a converter
 * that tells the designer to rebuild BorderStyle through its parameterless constructor, and a
 * drop-down editor that applies one corner shape to all four corners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Draterio.Windows.Forms.EntryLib.v1.Design;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
    /// <summary>
    /// Carries the form that ClosePopup has just hidden; the helper has already dropped its own
    /// reference by the time this is raised.
    /// </summary>
    internal class PopupClosedEventArgs : EventArgs
    {
        private Form PPopup;
        public Form Popup
        { get { return PPopup; } }

        public PopupClosedEventArgs(Form popup)
        {
            PPopup = popup;
        }
    }

    /// <summary>
    /// Raised for an outside click before anything closes; a handler that sets Cancel to true keeps
    /// the pop-up open and keeps the filter watching it.
    /// </summary>
    public class PopupCancelEventArgs : EventArgs
    {
        private bool PCancel;
        private Point PCursorLocation;
        private Form PPopup;

        public PopupCancelEventArgs(Form popup, Point location)
        {
            PPopup = popup;
            PCursorLocation = location;
            // Starts as false, so the pop-up closes unless some handler objects.
            PCancel = false;
        }

        public Form Popup
        { get { return PPopup; } }
        public Point CursorLocation
        { get { return PCursorLocation; } }

        public bool Cancel
        {
            get { return PCancel; }
            set { PCancel = value; }
        }
    }

    internal class PopupWindowHelperMessageFilter : System.Windows.Forms.IMessageFilter
    {
        private PopupWindowHelper Owner;

        public PopupWindowHelperMessageFilter(PopupWindowHelper owner)
        {
            Owner = owner;
        }
        /// <summary>
        /// The form being watched. While it is null the filter ignores every message, and
        /// OnCancelPopup sets it back to null after a close.
        /// </summary>
        private Form PPopup;
        // Mouse messages are in the 0x200 range.
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MBUTTONDOWN = 0x0207;

        // Non-client mouse messages are in the 0xA0 range.
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int WM_NCRBUTTONDOWN = 0xA4;
        private const int WM_NCMBUTTONDOWN = 0xA7;

        private const int WM_LBUTTONUP = 0x202;
        private const int WM_RBUTTONUP = 0x205;
        private const int WM_MBUTTONUP = 0x208;
        private const int WM_NCLBUTTONUP = 0xA2;
        private const int WM_NCRBUTTONUP = 0xA5;
        private const int WM_NCMBUTTONUP = 0xA8;


        public event PopupCancelEventHandler PopupCancel;

        public Form Popup
        {
            get { return PPopup; }
            set { PPopup = value; }
        }

        /// <summary>
        /// Only mouse-button messages are checked, both down and up, client and non-client. The
        /// method always returns false, so the message still reaches its target window and the
        /// click that dismisses the pop-up also acts on the control under it.
        /// </summary>
        public bool PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            if (PPopup != null)
            {
                switch (m.Msg)
                {
                    case WM_LBUTTONDOWN:
                    case WM_RBUTTONDOWN:
                    case WM_MBUTTONDOWN:
                    case WM_NCLBUTTONDOWN:
                    case WM_NCRBUTTONDOWN:
                    case WM_NCMBUTTONDOWN:
                    case WM_LBUTTONUP:
                    case WM_RBUTTONUP:
                    case WM_MBUTTONUP:
                    case WM_NCLBUTTONUP:
                    case WM_NCRBUTTONUP:
                    case WM_NCMBUTTONUP:
                        {
                            // A press and a release both get here, so one outside click can raise
                            // PopupCancel twice if the first was cancelled; after a real close
                            // PPopup is null and the release is skipped.
                            OnMouseDown();
                            break;
                        }
                }
            }
            return false;
        }

        private void OnMouseDown()
        {
            // Cursor.Position is in screen coordinates, the same space as a top-level form's
            // Bounds; client messages carry client-relative coordinates in LParam, so these are
            // not read.
            Point MyPoint = Cursor.Position;

            // Contains excludes the right and bottom edges: for a pop-up at (100,100) sized
            // 200x150, a press at (300,120) counts as outside.
            if (!PPopup.Bounds.Contains(MyPoint))
            {
                OnCancelPopup(new PopupCancelEventArgs(PPopup, MyPoint));
            }
        }

        protected virtual void OnCancelPopup(PopupCancelEventArgs e)
        {
            if (PopupCancel != null)
            {
                PopupCancel(this, e);
            }

            // Handlers run first so they can veto. ClosePopup then unregisters the filter and
            // raises PopupClosed, and the local reference is cleared last.
            if (!e.Cancel)
            {
                Owner.ClosePopup();
                PPopup = null;
            }
        }
    }


    /// <summary>
    /// For an InstanceDescriptor it describes the object as a call to BorderStyle's parameterless
    /// constructor. For a string it returns an empty string, so the property grid shows no summary
    /// text beside the expandable entry.
    /// </summary>
    internal class BorderStyleConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                System.Reflection.ConstructorInfo ci = typeof(BorderStyle).GetConstructor(Type.EmptyTypes);
                // Passing false for isComplete means the descriptor only covers construction, so
                // the individual properties still have to be written separately.
                return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, null, false);
            }
            if (destType == typeof(string))
            {
                return "";
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }

    internal class BorderShapeUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// One list serves every edit; it is filled and wired on the first call only.
        /// </summary>
        ListBox LstBorderShapes = new ListBox();
        private System.Windows.Forms.Design.IWindowsFormsEditorService MyEditorService;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            MyEditorService = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
            // Clearing the selection keeps an earlier pick from looking like a new one. The
            // SelectedIndexChanged this raises carries -1, which the handler ignores.
            LstBorderShapes.SelectedIndex = -1;
            // An empty list marks the first call, so the handler is attached once; attaching it on
            // every call would stack duplicate handlers.
            if (LstBorderShapes.Items.Count == 0)
            {
                LstBorderShapes.SelectedIndexChanged += new EventHandler(LstBorderShapes_SelectedIndexChanged);
                LstBorderShapes.BorderStyle = System.Windows.Forms.BorderStyle.None;
                LstBorderShapes.Items.AddRange(new string[] { "Rectangle", "Circle", "Round", "Chamfer" });
            }
            // Blocks until the handler calls CloseDropDown or the user dismisses the drop-down.
            MyEditorService.DropDownControl(LstBorderShapes);

            // An index of -1 means the drop-down was dismissed without a pick, and the incoming
            // value is handed back unchanged.
            if (LstBorderShapes.SelectedIndex > -1)
            {
                // A fresh BorderShape is built instead of changing the incoming value, and all
                // four corners get the chosen shape.
                BorderShape MyBorderShape = new BorderShape();
                switch (LstBorderShapes.SelectedItem.ToString())
                {
                    case "Rectangle":
                        {
                            MyBorderShape.TopLeft = BorderShapes.Rectangle;
                            MyBorderShape.TopRight = BorderShapes.Rectangle;
                            MyBorderShape.BottomLeft = BorderShapes.Rectangle;
                            MyBorderShape.BottomRight = BorderShapes.Rectangle;
                            break;
                        }
                    case "Circle":
                        {
                            MyBorderShape.TopLeft = BorderShapes.Circle;
                            MyBorderShape.TopRight = BorderShapes.Circle;
                            MyBorderShape.BottomLeft = BorderShapes.Circle;
                            MyBorderShape.BottomRight = BorderShapes.Circle;
                            break;
                        }
                    case "Round":
                        {
                            MyBorderShape.TopLeft = BorderShapes.Round;
                            MyBorderShape.TopRight = BorderShapes.Round;
                            MyBorderShape.BottomLeft = BorderShapes.Round;
                            MyBorderShape.BottomRight = BorderShapes.Round;
                            break;
                        }
                    case "Chamfer":
                        {
                            MyBorderShape.TopLeft = BorderShapes.Chamfer;
                            MyBorderShape.TopRight = BorderShapes.Chamfer;
                            MyBorderShape.BottomLeft = BorderShapes.Chamfer;
                            MyBorderShape.BottomRight = BorderShapes.Chamfer;
                            break;
                        }
                }

                // UITypeEditor's base EditValue returns the value it is given, so this returns the
                // new shape.
                return base.EditValue(context, provider, MyBorderShape);
            }
            else
            {
                return base.EditValue(context, provider, value);
            }
        }

        /// <summary>
        /// Closing as soon as something is selected makes a single click commit the choice.
        /// </summary>
        private void LstBorderShapes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LstBorderShapes.SelectedIndex > -1)
            {
                MyEditorService.CloseDropDown();
            }
        }
    }
}

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
    /// <summary>
    /// Shows a form as a pop-up and closes it when the mouse is pressed outside it (through
    /// PopupWindowHelperMessageFilter).
    /// </summary>
    internal class PopupWindowHelper
    {
        /// <summary>
        /// Created once and reused for every ShowPopup; it holds a reference back to this helper so
        /// it can call ClosePopup.
        /// </summary>
        private readonly PopupWindowHelperMessageFilter MyFilter;
        private Form PPopup;

        public event PopupClosedEventHandler PopupClosed;

        public PopupWindowHelper()
        {
            MyFilter = new PopupWindowHelperMessageFilter(this);
        }

        /// <summary>
        /// StartPosition must be Manual, or Location is ignored when the form is shown. The filter
        /// gets the form and is registered before Show, so clicks are watched from the moment the
        /// form is visible.
        /// </summary>
        public void ShowPopup(Form popup, Point location)
        {
            PPopup = popup;
            PPopup.StartPosition = FormStartPosition.Manual;
            PPopup.Location = location;
            MyFilter.Popup = PPopup;
            Application.AddMessageFilter(MyFilter);
            PPopup.Show();
        }

        public void ClosePopup()
        {
            // This runs before the null check, so the filter is removed even when nothing is
            // showing. The filter's own Popup field is left as it is here, but it is overwritten
            // by the next ShowPopup.
            Application.RemoveMessageFilter(MyFilter);
            if (PPopup == null)
                return;
            Form MyPopup = PPopup;
            // The field is cleared before Hide and the event, so a ClosePopup call made from a
            // PopupClosed handler returns early.
            PPopup = null;
            // Hide rather than Close leaves the form usable for a later ShowPopup.
            MyPopup.Hide();
            if (PopupClosed != null)
                PopupClosed(this, new PopupClosedEventArgs(MyPopup));
        }
    }
}
