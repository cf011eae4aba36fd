 /*
  * Declares an add-in contract: the add-in exposes a control, a context menu, a preferences page
  * and two names, receives an ICtiClient through CtiProvider, and saves or loads its settings
  * through XML writers and readers.
  */
 using System.Windows.Forms;
 using System.Xml;

namespace CtiClientCommon
{
	public interface IConsoleAddIn
    {
		// Properties

		System.Windows.Forms.Control UserInterface { get; }
		System.Windows.Forms.ContextMenuStrip AddinMenu { get; }
		IPreferences Preferences { get; }

		string AddInName { get; } 
		string DisplayName { get; }


        bool Hidden { get; set; }

        ICtiClient CtiProvider { get; set; }

		// Methods
		void SaveSettings(XmlTextWriter writer);
		void LoadSettings(XmlTextReader reader);
		void EndSetting(XmlTextReader reader);
        void initialize();
	}
}
