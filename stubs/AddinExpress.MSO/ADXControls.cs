// Stand-in for the Add-in Express command bar and ribbon components (AddinExpress.MSO) that
// CygnusAddIn (037) places in Outlook. Outlook draws no bars here: each component keeps the state
// the add-in gives it, and the host (ADXHost) clicks it by its ControlTag or Id.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXClick_EventHandler(object sender);
    public delegate void ADXChange_EventHandler(object sender);
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    [Flags]
    public enum ADXRibbons { msrOutlookMailRead = 1, msrOutlookMailCompose = 2, msrOutlookAppointment = 4, msrOutlookContact = 8, msrOutlookExplorer = 16 }
    [Flags]
    public enum ADXOlExplorerItemTypes { olNone = 0, oeMailItem = 1, oeAppointmentItem = 2, oeContactItem = 4, oeAllItems = 0xFFFF }
    [Flags]
    public enum ADXOlInspectorItemTypes { oiNone = 0, oiMailItem = 1, oiAppointmentItem = 2, oiContactItem = 4 }
    public enum ADXOLItemTypeAction { oaDisable, oaHide }
    public enum ADXMsoButtonStyle { msoButtonAutomatic, msoButtonIcon, msoButtonCaption, msoButtonIconAndCaption, msoButtonIconAndCaptionBelow, adxMsoButtonIconAndCaption = msoButtonIconAndCaption }
    [Flags]
    public enum ADXMsoBarProtection { msoBarNoProtection = 0, adxMsoBarNoProtection = 0, msoBarNoCustomize = 1 }
    public enum ADXMsoBarPosition { msoBarLeft, msoBarTop, msoBarRight, msoBarBottom, msoBarFloating }
    public enum ADXRibbonXControlSize { adxRegularSize, adxLargeSize }
    public enum ADXRibbonXBoxStyle { adxbxHorizontal, adxbxVertical }

    /// <summary>What a ribbon callback gets: the control's Id and Tag.</summary>
    public interface IRibbonControl
    {
        string Id { get; }
        string Tag { get; }
        object Context { get; }
    }

    /// <summary>A control on a command bar, popup or context menu.</summary>
    public class ADXCommandBarControl : Component
    {
        private bool m_visible = true;
        private bool m_enabled = true;

        public ADXCommandBarControl() { ADXAddinModule.Register(this); }
        public ADXCommandBarControl(IContainer container) : this() { container.Add(this); }

        public string Caption { get; set; }
        public string TooltipText { get; set; }
        public string ControlTag { get; set; }
        public string Tag { get; set; }
        public bool BeginGroup { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public int AfterID { get; set; }
        public bool Visible { get { return m_visible; } set { m_visible = value; } }
        public bool Enabled { get { return m_enabled; } set { m_enabled = value; } }
        public ADXOlExplorerItemTypes OlExplorerItemTypes { get; set; }
        public ADXOlInspectorItemTypes OlInspectorItemTypes { get; set; }
        public ADXOLItemTypeAction OlItemTypeAction { get; set; }
        /// <summary>Screen position of the control; no bar is drawn here, so it is 0.</summary>
        public int Left { get { return 0; } }
        public int Top { get { return 0; } }
        /// <summary>1-based position in the bar or popup that holds the control, 0 when it is in none.</summary>
        public int Index { get { return Owner == null ? 0 : Owner.IndexOf(this) + 1; } }
        internal ADXBaseControlCollection Owner;

        public ADXCommandBarButton AsButton { get { return this as ADXCommandBarButton; } }
        public ADXCommandBarEdit AsEdit { get { return this as ADXCommandBarEdit; } }
        public ADXCommandBarComboBox AsComboBox { get { return this as ADXCommandBarComboBox; } }
        public ADXCommandBarDropDownList AsDropDownList { get { return this as ADXCommandBarDropDownList; } }
        public ADXCommandBarPopup AsPopup { get { return this as ADXCommandBarPopup; } }
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        public ADXCommandBarButton() { }
        public ADXCommandBarButton(IContainer container) : base(container) { }

        public int Image { get; set; } = -1;
        public int FaceID { get; set; }
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXMsoButtonStyle Style { get; set; }
        public event ADXClick_EventHandler Click;

        /// <summary>What the host does when the user clicks the button.</summary>
        public void PerformClick()
        {
            if (Enabled && Visible && Click != null) Click(this);
        }
    }

    public class ADXCommandBarEdit : ADXCommandBarControl
    {
        public string Text { get; set; }
        public event ADXChange_EventHandler Change;
        public void PerformChange() { if (Change != null) Change(this); }
    }

    public class ADXCommandBarComboBox : ADXCommandBarEdit { }

    public class ADXCommandBarDropDownList : ADXCommandBarEdit { }

    public class ADXCommandBarPopup : ADXCommandBarControl
    {
        public ADXCommandBarPopup() { Controls = new ADXCommandBarControlCollection(); }
        public ADXCommandBarPopup(IContainer container) : base(container) { Controls = new ADXCommandBarControlCollection(); }
        public ADXCommandBarControlCollection Controls { get; private set; }
    }

    /// <summary>The controls of a bar or popup, in order.</summary>
    public class ADXBaseControlCollection : CollectionBase
    {
        public ADXCommandBarControl this[int index] { get { return (ADXCommandBarControl)List[index]; } }
        public int Add(ADXCommandBarControl control) { control.Owner = this; return List.Add(control); }
        public void Remove(ADXCommandBarControl control) { if (List.Contains(control)) { List.Remove(control); control.Owner = null; } }
        internal int IndexOf(ADXCommandBarControl control) { return List.IndexOf(control); }
        public bool Contains(ADXCommandBarControl control) { return List.Contains(control); }

        /// <summary>Creates a control of type ctrlType with the tag and adds it before the 1-based position before (0 = at the end).</summary>
        public ADXCommandBarControl Add(Type ctrlType, string controlTag, int id, int before, bool temporary)
        {
            ADXCommandBarControl c = (ADXCommandBarControl)Activator.CreateInstance(ctrlType);
            c.ControlTag = controlTag;
            c.Temporary = temporary;
            c.Owner = this;
            if (before > 0 && before <= Count)
                List.Insert(before - 1, c);
            else
                List.Add(c);
            return c;
        }

        public ADXCommandBarControl GetControlByControlTag(string controlTag, bool recursive)
        {
            foreach (ADXCommandBarControl c in List)
            {
                if (c.ControlTag == controlTag)
                    return c;
                if (recursive && c is ADXCommandBarPopup)
                {
                    ADXCommandBarControl found = ((ADXCommandBarPopup)c).Controls.GetControlByControlTag(controlTag, true);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }

    public class ADXCommandBarControlCollection : ADXBaseControlCollection { }

    /// <summary>A command bar; it is connected once the host hands it its Office bar (CommandBarObj).</summary>
    public class ADXCommandBar : Component
    {
        private bool m_visible = true;

        public ADXCommandBar() { ADXAddinModule.Register(this); Controls = new ADXCommandBarControlCollection(); }
        public ADXCommandBar(IContainer container) : this() { container.Add(this); }

        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public ADXCommandBarControlCollection Controls { get; private set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public bool Visible { get { return m_visible; } set { m_visible = value; } }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public ADXMsoBarPosition Position { get; set; }
        public ADXMsoBarProtection Protection { get; set; }
        public object CommandBarObj { get; set; }
        public bool IsConnected { get { return CommandBarObj != null; } }
        public void UpdateCommandBarObj(ADXAddinModule module) { }
    }

    public class ADXOlExplorerCommandBar : ADXCommandBar
    {
        public ADXOlExplorerCommandBar() { }
        public ADXOlExplorerCommandBar(IContainer container) : base(container) { }
        public ADXOlExplorerItemTypes ItemTypes { get; set; }
    }

    public class ADXOlInspectorCommandBar : ADXCommandBar
    {
        public ADXOlInspectorCommandBar() { }
        public ADXOlInspectorCommandBar(IContainer container) : base(container) { }
        public ADXOlInspectorItemTypes ItemTypes { get; set; }
        public bool UseForRibbon { get; set; }
    }

    public class ADXContextMenu : ADXCommandBar
    {
        public ADXContextMenu() { }
        public ADXContextMenu(IContainer container) : base(container) { }
        public ADXOfficeHostApp SupportedApp { get; set; }
    }

    /// <summary>A ribbon tab, group, box, menu or button.</summary>
    public class ADXRibbonComponent : Component, IRibbonControl
    {
        private bool m_visible = true;
        private bool m_enabled = true;

        public ADXRibbonComponent() { ADXAddinModule.Register(this); Controls = new ADXRibbonControlCollection(); }
        public ADXRibbonComponent(IContainer container) : this() { container.Add(this); }

        public string Id { get; set; }
        public string IdMso { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public int Tag { get; set; }
        string IRibbonControl.Tag { get { return Tag.ToString(); } }
        /// <summary>
        /// Context is always null in this stub, unlike the Office ribbon, where a control's Context
        /// gives the window (such as an Outlook Explorer or Inspector) that the control was shown
        /// in.
        /// </summary>
        public object Context { get { return null; } }
        public ADXRibbons Ribbons { get; set; }
        public bool Visible { get { return m_visible; } set { m_visible = value; } }
        public bool Enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool ShowCaption { get; set; } = true;
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public ADXRibbonControlCollection Controls { get; private set; }

        public ADXRibbonButton AsRibbonButton { get { return this as ADXRibbonButton; } }
        public ADXRibbonMenu AsRibbonMenu { get { return this as ADXRibbonMenu; } }
    }

    public class ADXRibbonControlCollection : CollectionBase
    {
        public ADXRibbonComponent this[int index] { get { return (ADXRibbonComponent)List[index]; } }
        public int Add(ADXRibbonComponent control) { return List.Add(control); }
        public void Remove(ADXRibbonComponent control) { if (List.Contains(control)) List.Remove(control); }
    }

    public class ADXRibbonTab : ADXRibbonComponent
    {
        public ADXRibbonTab() { }
        public ADXRibbonTab(IContainer container) : base(container) { }
    }

    public class ADXRibbonGroup : ADXRibbonComponent
    {
        public ADXRibbonGroup() { }
        public ADXRibbonGroup(IContainer container) : base(container) { }
        public bool AutoScale { get; set; }
    }

    public class ADXRibbonBox : ADXRibbonComponent
    {
        public ADXRibbonBox() { }
        public ADXRibbonBox(IContainer container) : base(container) { }
        public ADXRibbonXBoxStyle BoxStyle { get; set; }
    }

    public class ADXRibbonMenu : ADXRibbonComponent
    {
        public ADXRibbonMenu() { }
        public ADXRibbonMenu(IContainer container) : base(container) { }
    }

    public class ADXRibbonContextMenu : ADXRibbonComponent
    {
        public ADXRibbonContextMenu() { ContextMenuNames = new StringCollection(); }
        public ADXRibbonContextMenu(IContainer container) : base(container) { ContextMenuNames = new StringCollection(); }
        public StringCollection ContextMenuNames { get; private set; }
    }

    public class ADXRibbonButton : ADXRibbonComponent
    {
        public ADXRibbonButton() { }
        public ADXRibbonButton(IContainer container) : base(container) { }
        public event ADXRibbonOnAction_EventHandler OnClick;

        /// <summary>What the host does when the user clicks the ribbon button.</summary>
        public void PerformClick()
        {
            if (Enabled && Visible && OnClick != null) OnClick(this, this, false);
        }
    }
}
