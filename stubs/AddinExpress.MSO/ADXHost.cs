// Stand-in for the Add-in Express COM loader and Outlook's side of it: what Outlook does with a
// registered add-in (load the module, raise its events, click its buttons, save or delete items).
// It drives the module in this process; there is no COM registration or Outlook window here.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public static class ADXHost
    {
        /// <summary>The loader's start: hands the module its host application and raises AddinInitialize.</summary>
        public static void Connect(ADXAddinModule module, object application, string hostVersion)
        {
            module.HostApplication = application;
            module.HostVersion = hostVersion;
            module.RaiseAddinInitialize();
        }

        public static void Startup(ADXAddinModule module) { ForEvents(module, e => e.RaiseStartup()); }
        public static void ExplorerActivate(ADXAddinModule module, object explorer) { ForEvents(module, e => e.RaiseExplorerActivate(explorer)); }
        public static void ExplorerSelectionChange(ADXAddinModule module, object explorer) { ForEvents(module, e => e.RaiseExplorerSelectionChange(explorer)); }
        public static void ExplorerClose(ADXAddinModule module, object explorer) { ForEvents(module, e => e.RaiseExplorerClose(explorer)); }
        public static void FolderSwitch(ADXAddinModule module, object explorer, object folder) { ForEvents(module, e => e.RaiseExplorerBeforeFolderSwitch(new ADXOlExplorerBeforeFolderSwitchEventArgs(explorer, folder))); }
        public static void InspectorActivate(ADXAddinModule module, object inspector, string folderName) { ForEvents(module, e => e.RaiseInspectorActivate(inspector, folderName)); }
        public static void InspectorClose(ADXAddinModule module, object inspector, string folderName) { ForEvents(module, e => e.RaiseInspectorClose(inspector, folderName)); }
        public static void ItemLoad(ADXAddinModule module, object item) { ForEvents(module, e => e.RaiseItemLoad(item)); }
        public static void ItemContextMenu(ADXAddinModule module, object target)
        {
            ForEvents(module, e => e.RaiseItemContextMenuDisplay(null, target));
            ForEvents(module, e => e.RaiseContextMenuClose(ADXOlContextMenu.cmItem));
        }

        /// <summary>Outlook's Quit, then the loader's AddinBeginShutdown.</summary>
        public static void Quit(ADXAddinModule module)
        {
            ForEvents(module, e => e.RaiseQuit());
            module.RaiseAddinBeginShutdown();
        }

        /// <summary>Saving an item: each connection that holds it gets ProcessWrite.</summary>
        public static void SaveItem(object item)
        {
            foreach (ADXOutlookItemEvents ev in Holding(item))
                ev.ProcessWrite(new ADXCancelEventArgs());
        }

        /// <summary>Deleting an item: each connection that holds it gets ProcessBeforeDelete.</summary>
        public static void DeleteItem(object item)
        {
            foreach (ADXOutlookItemEvents ev in Holding(item))
                ev.ProcessBeforeDelete(item, new ADXCancelEventArgs());
        }

        /// <summary>The user clicks the command bar button with this ControlTag or the ribbon button with this Id.</summary>
        public static bool Click(ADXAddinModule module, string tagOrId)
        {
            foreach (Component c in module.Parts)
            {
                ADXCommandBarButton b = c as ADXCommandBarButton;
                if (b != null && b.ControlTag == tagOrId) { b.PerformClick(); return true; }
                ADXRibbonButton r = c as ADXRibbonButton;
                if (r != null && r.Id == tagOrId) { r.PerformClick(); return true; }
            }
            return false;
        }

        private static List<ADXOutlookItemEvents> Holding(object item)
        {
            List<ADXOutlookItemEvents> list = new List<ADXOutlookItemEvents>();
            lock (ADXOutlookItemEvents.Connected)
                foreach (ADXOutlookItemEvents ev in ADXOutlookItemEvents.Connected)
                    if (ev.ItemObj == item) list.Add(ev);
            return list;
        }

        private static void ForEvents(ADXAddinModule module, Action<ADXOutlookAppEvents> raise)
        {
            foreach (Component c in new List<Component>(module.Parts))
                if (c is ADXOutlookAppEvents) raise((ADXOutlookAppEvents)c);
        }
    }
}
