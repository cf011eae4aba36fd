// Stand-in for the Add-in Express host library (AddinExpress.MSO): the add-in module, the Outlook
// event components and the item-events base class that CygnusAddIn (037) uses. Outlook and the
// Add-in Express COM loader are host programs and are not rebuilt; the members here keep the state
// the add-in sets and raise the events that the host would raise. ADXHost plays the loader's part.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXSendMessage_EventHandler(object sender, ADXSendMessageEventArgs e);
    public delegate void ADXOlInspector_EventHandler(object sender, object inspector, string folderName);
    public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);
    public delegate void ADXOlExplorerBeforeFolderSwitch_EventHandler(object sender, ADXOlExplorerBeforeFolderSwitchEventArgs e);
    public delegate void ADXOlContextMenu_EventHandler(object sender, object commandBar, object target);
    public delegate void ADXOlContextMenuClose_EventHandler(object sender, ADXOlContextMenu contextMenu);
    public delegate void ADXOlItemEvent_EventHandler(object sender, object item);

    public enum ADXOfficeHostApp { ohaExcel = 1, ohaWord = 2, ohaOutlook = 4, ohaPowerPoint = 8 }

    public enum ADXOlContextMenu { cmItem, cmView, cmShortcut, cmFolder, cmStore, cmAttachment }

    public class ADXSendMessageEventArgs : EventArgs
    {
        public ADXSendMessageEventArgs(int message, IntPtr wParam, IntPtr lParam)
        {
            Message = message; WParam = wParam; LParam = lParam;
        }
        public int Message { get; private set; }
        public IntPtr WParam { get; private set; }
        public IntPtr LParam { get; private set; }
    }

    public class ADXCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class ADXOlExplorerBeforeFolderSwitchEventArgs : ADXCancelEventArgs
    {
        public ADXOlExplorerBeforeFolderSwitchEventArgs(object explorer, object newFolder)
        {
            Explorer = explorer; NewFolder = newFolder;
        }
        public object Explorer { get; private set; }
        public object NewFolder { get; private set; }
    }

    /// <summary>
    /// The add-in module. SendMessage posts to the module's own window, so OnSendMessage runs on the
    /// thread that created the module, after the caller returns, as a posted window message does.
    /// </summary>
    public class ADXAddinModule : Component
    {
        private readonly List<Component> m_parts = new List<Component>();
        private readonly Control m_window;

        [ThreadStatic] private static ADXAddinModule s_building;

        public ADXAddinModule()
        {
            s_building = this;
            m_window = new Control();
            m_window.CreateControl();
            IntPtr handle = m_window.Handle;
        }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXSendMessage_EventHandler OnSendMessage;

        public object HostApplication { get; set; }
        public string HostVersion { get; set; }
        public object CommandBarsObj { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }

        /// <summary>The components (event sources, bars, ribbon controls) built with this module.</summary>
        public IList<Component> Parts { get { return m_parts; } }

        internal static void Register(Component part)
        {
            if (s_building != null)
                s_building.m_parts.Add(part);
        }

        /// <summary>The command bar named name in CommandBarsObj (a Microsoft.Office.Core.CommandBars), or null.</summary>
        public object FindCommandBarObj(string name)
        {
            Microsoft.Office.Core.CommandBars bars = CommandBarsObj as Microsoft.Office.Core.CommandBars;
            return bars == null ? null : bars.Find(name);
        }

        public void SendMessage(int message, IntPtr wParam, IntPtr lParam)
        {
            ADXSendMessageEventArgs e = new ADXSendMessageEventArgs(message, wParam, lParam);
            m_window.BeginInvoke(new MethodInvoker(delegate
            {
                if (OnSendMessage != null)
                    OnSendMessage(this, e);
            }));
        }

        public virtual void UninstallControls() { }

        public virtual IContainer GetContainer() { return null; }

        /// <summary>
        /// ADXRegister and ADXUnregister do nothing in this stub, while Add-in Express writes and
        /// removes the registry entries that make Office load the add-in.
        /// </summary>
        public static void ADXRegister(Type t) { }

        public static void ADXUnregister(Type t) { }

        internal void RaiseAddinInitialize()
        {
            if (AddinInitialize != null) AddinInitialize(this, EventArgs.Empty);
        }

        internal void RaiseAddinBeginShutdown()
        {
            if (AddinBeginShutdown != null) AddinBeginShutdown(this, EventArgs.Empty);
        }
    }

    /// <summary>The Outlook application events, raised by the host (ADXHost).</summary>
    public class ADXOutlookAppEvents : Component
    {
        public ADXOutlookAppEvents() { ADXAddinModule.Register(this); }
        public ADXOutlookAppEvents(IContainer container) : this() { container.Add(this); }

        public event EventHandler Startup;
        public event EventHandler Quit;
        public event EventHandler CommandBarsUpdate;
        public event ADXOlInspector_EventHandler InspectorActivate;
        public event ADXOlInspector_EventHandler InspectorClose;
        public event ADXOlExplorer_EventHandler ExplorerActivate;
        public event ADXOlExplorer_EventHandler ExplorerClose;
        public event ADXOlExplorer_EventHandler ExplorerSelectionChange;
        public event ADXOlExplorerBeforeFolderSwitch_EventHandler ExplorerBeforeFolderSwitch;
        public event ADXOlContextMenu_EventHandler ItemContextMenuDisplay;
        public event ADXOlContextMenu_EventHandler ViewContextMenuDisplay;
        public event ADXOlContextMenu_EventHandler ShortcutContextMenuDisplay;
        public event ADXOlContextMenuClose_EventHandler ContextMenuClose;
        public event ADXOlItemEvent_EventHandler ItemLoad;

        internal void RaiseStartup() { if (Startup != null) Startup(this, EventArgs.Empty); }
        internal void RaiseQuit() { if (Quit != null) Quit(this, EventArgs.Empty); }
        internal void RaiseCommandBarsUpdate() { if (CommandBarsUpdate != null) CommandBarsUpdate(this, EventArgs.Empty); }
        internal void RaiseInspectorActivate(object insp, string folder) { if (InspectorActivate != null) InspectorActivate(this, insp, folder); }
        internal void RaiseInspectorClose(object insp, string folder) { if (InspectorClose != null) InspectorClose(this, insp, folder); }
        internal void RaiseExplorerActivate(object exp) { if (ExplorerActivate != null) ExplorerActivate(this, exp); }
        internal void RaiseExplorerClose(object exp) { if (ExplorerClose != null) ExplorerClose(this, exp); }
        internal void RaiseExplorerSelectionChange(object exp) { if (ExplorerSelectionChange != null) ExplorerSelectionChange(this, exp); }
        internal void RaiseExplorerBeforeFolderSwitch(ADXOlExplorerBeforeFolderSwitchEventArgs e) { if (ExplorerBeforeFolderSwitch != null) ExplorerBeforeFolderSwitch(this, e); }
        internal void RaiseItemContextMenuDisplay(object bar, object target) { if (ItemContextMenuDisplay != null) ItemContextMenuDisplay(this, bar, target); }
        internal void RaiseContextMenuClose(ADXOlContextMenu menu) { if (ContextMenuClose != null) ContextMenuClose(this, menu); }
        internal void RaiseItemLoad(object item) { if (ItemLoad != null) ItemLoad(this, item); }
    }

    /// <summary>
    /// Base of a class that handles the events of one Outlook item. The host calls the Process*
    /// methods of the connection that holds the item (see ADXHost.SaveItem and DeleteItem).
    /// </summary>
    public abstract class ADXOutlookItemEvents : IDisposable
    {
        internal static readonly List<ADXOutlookItemEvents> Connected = new List<ADXOutlookItemEvents>();

        protected ADXOutlookItemEvents(ADXAddinModule module) { Module = module; }

        public ADXAddinModule Module { get; private set; }
        public object ItemObj { get; private set; }
        public bool IsConnected { get { return ItemObj != null; } }

        /// <summary>
        /// releaseOnDisconnect is ignored in this stub, and RemoveConnection only drops ItemObj,
        /// whereas Add-in Express releases the item's COM object on disconnect when the flag is
        /// true.
        /// </summary>
        public void ConnectTo(object item, bool releaseOnDisconnect)
        {
            RemoveConnection();
            ItemObj = item;
            lock (Connected) Connected.Add(this);
        }

        public void RemoveConnection()
        {
            ItemObj = null;
            lock (Connected) Connected.Remove(this);
        }

        public void Dispose() { RemoveConnection(); }

        public abstract void ProcessAttachmentAdd(object attachment);
        public abstract void ProcessAttachmentRead(object attachment);
        public abstract void ProcessBeforeAttachmentSave(object attachment, ADXCancelEventArgs e);
        public abstract void ProcessBeforeCheckNames(ADXCancelEventArgs e);
        public abstract void ProcessClose(ADXCancelEventArgs e);
        public abstract void ProcessCustomAction(object action, object response, ADXCancelEventArgs e);
        public abstract void ProcessCustomPropertyChange(string name);
        public abstract void ProcessForward(object forward, ADXCancelEventArgs e);
        public abstract void ProcessOpen(ADXCancelEventArgs e);
        public abstract void ProcessPropertyChange(string name);
        public abstract void ProcessRead();
        public abstract void ProcessReply(object response, ADXCancelEventArgs e);
        public abstract void ProcessReplyAll(object response, ADXCancelEventArgs e);
        public abstract void ProcessSend(ADXCancelEventArgs e);
        public abstract void ProcessWrite(ADXCancelEventArgs e);
        public abstract void ProcessBeforeDelete(object item, ADXCancelEventArgs e);
        public virtual void ProcessAttachmentRemove(object attachment) { }
        public virtual void ProcessBeforeAttachmentAdd(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentPreview(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentRead(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentWriteToTempFile(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessUnload() { }
        public virtual void ProcessBeforeAutoSave(ADXCancelEventArgs e) { }
    }
}
