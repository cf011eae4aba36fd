// Stand-in for the ACT! SDK's Act.Framework.Contacts (the SDK can't be had): a contact is its full
// name and its field values by column name (BUSINESS_PHONE, MOBILE_PHONE, ...).
using System;
using System.Collections.Generic;
using Act.Shared.Collections;

namespace Act.Framework.Contacts
{
    public class Contact
    {
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Contact(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }

        /// <summary>The value of a column; an unset column reads as empty.</summary>
        public string this[string column]
        {
            get
            {
                string value;
                return fields.TryGetValue(column, out value) ? value : string.Empty;
            }
            set { fields[column] = value; }
        }
    }

    public class ContactList : ReadOnlyList<Contact>
    {
        public ContactList(IEnumerable<Contact> contacts) : base(contacts)
        {
        }
    }
}
