/*
 * Declares the main console window contract: it holds an ICtiClient through Client, exposes
 * presence toolbar, menu and status items, and offers layout, preference reload, presence update
 * and shutdown calls, plus a ColorSelectionChanged event.
 */
namespace CtiClientCommon
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Windows.Forms;
    using PresenceCommon;
    using TorvoTix.Directory;

    #endregion // Using Directives

    public interface IConsoleForm
    {
        ICtiClient Client { get; set; }
        ToolStripSplitButton PresenceButton { get; }
        ToolStripMenuItem PresenceMenuItem { get; }
        ToolStripStatusLabel PresenceStatusLabel { get; }

        void InitVmHandler();
        bool RegisterHighlightedDialHotKey(Keys hotkey);
        void ReloadPreferences(bool force);
        void ResizeBlfs();
        void SetFeatures(bool supportsPhoneMsg);
        void Shutdown();
        void ShowAbandonedCallsList();
        void ShowPinnedCallLog();
        void SaveLayouts();

        void SortLamps();
        /// <summary>
        /// UpdatePresence has three overloads, taking a Hashtable, one PresenceContactItem, or a
        /// Hashtable with a force flag; an implementer must supply each.
        /// </summary>
        void UpdatePresence(Hashtable items);
        void UpdatePresence(PresenceContactItem item);
        void UpdatePresence(Hashtable items, bool force);
        /// <summary>
        /// LayoutBlfs has a parameterless form and one taking setPreferredTab.
        /// </summary>
        void LayoutBlfs();
        void LayoutBlfs(bool setPreferredTab);
        void LogToForm(string s);

        event EventHandler ColorSelectionChanged;
    }
}
