/*
 * Declares what a console form exposes to other code: its presence menu, button and status label,
 * a settable client, hotkey registration, preference reloading, feature switches, shutdown and
 * presence updates.
 */
using CtiClientCommon;
using PresenceCommon;
using System.Windows.Forms;

namespace CtiConsole
{
    public interface IConsoleForm
    {
        ToolStripMenuItem PresenceMenuItem { get; }
        ToolStripSplitButton PresenceButton { get; }
        ToolStripStatusLabel PresenceStatusLabel { get; }
        ICtiClient Client { get; set; }

        bool RegisterHighlightedDialHotKey(Keys hotkey);
        void ReloadPreferences(bool force);
        void SetFeatures(bool supportsPhoneMsg);
        void Shutdown();

        /// <summary>
        /// Overloaded to take either a whole Hashtable of items or one contact item.
        /// </summary>
        void UpdatePresence(System.Collections.Hashtable items );
        void UpdatePresence(PresenceContactItem item);
    }
}
