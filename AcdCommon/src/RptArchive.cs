/*
 * A serializable record of one archived report run: its identifier, when it ran, and the file it
 * was written to.
 */
using System;

namespace AcdCommon
{
    /// <summary>
    /// With no constructor, ID and Filename start null and RunTime starts at DateTime.MinValue.
    /// </summary>
    [Serializable()]
    public class RptArchive
    {
        #region "Members"

        private string _ID;
        public string ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

        private DateTime _RunTime;
        public DateTime RunTime
        {
            get
            {
                return _RunTime;
            }
            set
            {
                _RunTime = value;
            }
        }

        private string _Filename;
        public string Filename
        {
            get
            {
                return _Filename;
            }
            set
            {
                _Filename = value;
            }
        }

        #endregion
    }
}
