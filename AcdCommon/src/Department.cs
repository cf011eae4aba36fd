/*
 * A serializable department record with a generated identifier, a display name and a collection of
 * extension strings.
 */
using System;
using System.Collections.Specialized;

namespace AcdCommon
{
    [Serializable()]
    public class Department
    {
        #region "Members"

        private string _UniqueID;
        public string UniqueID
        {
            get
            {
                return _UniqueID;
            }
            set
            {
                _UniqueID = value;
            }
        }

        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        private StringCollection _Extensions;
        public StringCollection Extensions
        {
            get
            {
                return _Extensions;
            }
            set
            {
                _Extensions = value;
            }
        }

        /// <summary>
        /// Each new instance gets a fresh GUID string as UniqueID, so no two departments share one
        /// unless it is set by hand; Extensions starts out null.
        /// </summary>
        public Department()
        {
            Department s = this;
            s.UniqueID = System.Guid.NewGuid().ToString();
        }
        #endregion
    }
}
