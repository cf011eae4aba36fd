/*
 * Contract for a named preferences page that can be hidden, tracks pending changes, and applies or
 * cancels them.
 */
using System.Windows.Forms;

namespace CtiClientCommon
{
    public interface IPreferences
    {
        string PreferenceName { get; }
        bool Hidden { get; set; }
        bool HasChanged { get; set; }
        void Initialize();
        bool UpdatePreferences();
        void CancelChanges();
    }
}
