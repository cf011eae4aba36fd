// Stand-in for the ACT! SDK's Act.UI (the SDK can't be had): the ACT! main window that a plug-in
// is handed in OnLoad, its logon events, and the contact view that ShowContact opens.
using System;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;

namespace Act.UI
{
    public interface IPlugin
    {
        void OnLoad(ActApplication App);

        void OnUnLoad();
    }

    public class ActApplication : Form
    {
        public event EventHandler AfterLogon;
        public event EventHandler BeforeLogoff;

        public ActApplication(ActFramework framework)
        {
            ActFramework = framework;
            UIContactManager = new UIContactManager(this);
            Text = "ACT!";
        }

        public ActFramework ActFramework { get; private set; }

        public UIContactManager UIContactManager { get; private set; }

        /// <summary>The user has logged on to the database.</summary>
        public void Logon()
        {
            if (AfterLogon != null)
                AfterLogon(this, EventArgs.Empty);
        }

        /// <summary>The user is logging off the database.</summary>
        public void Logoff()
        {
            if (BeforeLogoff != null)
                BeforeLogoff(this, EventArgs.Empty);
        }
    }

    public class UIContactManager
    {
        private readonly ActApplication app;

        internal UIContactManager(ActApplication app)
        {
            this.app = app;
        }

        /// <summary>The contact on view.</summary>
        public Contact CurrentContact { get; private set; }

        /// <summary>Brings the contact into view: its name stands in the window's title.</summary>
        public void ShowContact(Contact contact)
        {
            CurrentContact = contact;
            app.Text = "ACT! - " + contact.FullName;
        }
    }
}
