// Stand-in for the ACT! SDK's Act.Framework.Lookups (the SDK can't be had): criteria lookups over
// the in-memory contact table. Like follows SQL LIKE ('%' any run, '_' one character, no case).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Act.Framework.Contacts;

namespace Act.Framework.Lookups
{
    public enum LogicalOperator
    {
        Open,
        Or
    }

    public enum OperatorEnum
    {
        Like
    }

    public class CriteriaColumn
    {
        public CriteriaColumn(string tableName, string columnName)
        {
            TableName = tableName;
            ColumnName = columnName;
        }

        public string TableName { get; private set; }

        public string ColumnName { get; private set; }
    }

    public class Criteria
    {
        private readonly CriteriaColumn column;
        private readonly Regex like;

        /// <summary>Open starts the expression and Or joins a term to it; the parenthesis counts
        /// are kept by the SDK for grouping, which a list of Or terms does not need.</summary>
        public Criteria(LogicalOperator logicalOperator, byte openParens, byte closeParens, CriteriaColumn column, OperatorEnum op, object value)
        {
            LogicalOperator = logicalOperator;
            this.column = column;
            string pattern = Regex.Escape(System.Convert.ToString(value)).Replace("%", ".*").Replace("_", ".");
            like = new Regex("^" + pattern + "$", RegexOptions.IgnoreCase);
        }

        public LogicalOperator LogicalOperator { get; private set; }

        internal bool Matches(Contact contact)
        {
            return like.IsMatch(contact[column.ColumnName]);
        }
    }

    public class ContactLookup
    {
        private readonly List<Contact> contacts;

        internal ContactLookup(List<Contact> contacts)
        {
            this.contacts = contacts;
        }

        public ContactList GetContacts(object sortCriteria)
        {
            return new ContactList(contacts);
        }
    }

    public class LookupManager
    {
        private readonly ActFramework framework;

        internal LookupManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public CriteriaColumn GetCriteriaColumn(string tableName, string columnName, bool realNames)
        {
            return new CriteriaColumn(tableName, columnName);
        }

        /// <summary>Finds the contacts that match the criteria, joined left to right.</summary>
        public ContactLookup LookupContactsReplace(Criteria[] criteria, bool includePrivate, bool includeUsers)
        {
            List<Contact> found = framework.Contacts.FindAll(delegate (Contact c)
            {
                bool match = false;
                foreach (Criteria cr in criteria)
                {
                    match = cr.LogicalOperator == LogicalOperator.Open ? cr.Matches(c) : match || cr.Matches(c);
                }
                return match;
            });
            return new ContactLookup(found);
        }
    }
}
