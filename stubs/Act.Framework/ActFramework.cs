// Stand-in for the ACT! SDK's Act.Framework (the SDK can't be had): the database that a logged-on
// ACT! user works in, reduced to an in-memory contact table and the phone masks.
using System.Collections.Generic;
using Act.Framework.Contacts;
using Act.Framework.Lookups;
using Act.Framework.Phones;

namespace Act.Framework
{
    public class ActFramework
    {
        public ActFramework()
        {
            Contacts = new List<Contact>();
            Lookups = new LookupManager(this);
            PhoneManager = new PhoneManager();
        }

        /// <summary>The contact table (TBL_CONTACT).</summary>
        public List<Contact> Contacts { get; private set; }

        public LookupManager Lookups { get; private set; }

        public PhoneManager PhoneManager { get; private set; }
    }
}
