/*
 * Defines serializable data holders: a call log record, a busy lamp with its extension, label and
 * mode, and a list of lamps. LogEntry getters for user, name, number and line turn null into an
 * empty string, and ToString renders one comma-separated line. BusyLamp works out its DSS flag
 * from the characters of each extension it is given and can copy itself. BusyLampList wraps an
 * ArrayList with bounds-checked index access and lookups by extension or by label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ElriNia
{
    #region Data Classes

    [Serializable]
    public class LogEntry
    {
        internal bool m_outbound;
        internal DateTime m_date;
        internal string m_user;
        internal string m_name;
        internal string m_number;
        internal int m_duration;
        internal string m_line;
        internal string m_notes;
        internal string m_audioFile;
        /// <summary>
        /// Typed as object; the constructor fills it with a new GUID string, so each new entry gets
        /// its own id.
        /// </summary>
        internal object m_id;

        public virtual bool Outbound
        {
            get { return m_outbound; }
            set { m_outbound = value; }
        }

        public virtual DateTime Date
        {
            get { return m_date; }
            set { m_date = value; }
        }

        public virtual string User
        {
            get { if (m_user != null) return m_user; return string.Empty; }
            set { m_user = value; }
        }
        public virtual string Name
        {
            get { if (m_name != null) return m_name; return string.Empty; }
            set { m_name = value; }
        }
        public virtual string Number
        {
            get { if (m_number != null) return m_number; return string.Empty; }
            set { m_number = value; }
        }
        public virtual int Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }
        public virtual string Line
        {
            get { if (m_line != null) return m_line; return string.Empty; }
            set { m_line = value; }
        }
        public virtual string Notes
        {
            // Unlike User, Name, Number and Line, Notes and AudioFile return null when unset.
            get { return m_notes; }
            set { m_notes = value; }
        }
        public virtual string AudioFile
        {
            get { return m_audioFile; }
            set { m_audioFile = value; }
        }

        public virtual object UniqueID
        {
            get { return this.m_id; }
            set { this.m_id = value; }
        }

        /// <summary>
        /// Builds a new array of nine column names on each call; "Direction" stands for Outbound,
        /// and UniqueID has no column.
        /// </summary>
        public static string[] Fields
        {
            get
            {
                List<string> list = new List<string>();
                list.Add("Direction");
                list.Add("Date");
                list.Add("User");
                list.Add("Number");
                list.Add("Name");
                list.Add("Duration");
                list.Add("Line");
                list.Add("AudioFile");
                list.Add("Note");
                return list.ToArray();
            }
        }

        public LogEntry()
        {
            m_outbound = false;
            m_user = string.Empty;
            // Date defaults to the moment of construction and User to empty, while name, number,
            // line, notes and audio file start as null.
            m_date = DateTime.Now;
            m_name = null;
            m_number = null;
            m_duration = 0;
            m_line = null;
            m_notes = null;
            m_audioFile = null;
            this.m_id = Guid.NewGuid().ToString();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The date is formatted with the current culture, so the text differs between
            // machines.
            sb.Append(m_date.ToString());
            sb.Append(", ");
            if (m_outbound)
                sb.Append("Out, ");
            else
                sb.Append("In, ");
            sb.Append(m_user);
            sb.Append(", ");
            if (!String.IsNullOrEmpty(m_number))
                sb.Append(m_number);
            sb.Append(", ");
            if (!String.IsNullOrEmpty(m_name))
                sb.Append(m_name);
            sb.Append(", ");

            TimeSpan duration = TimeSpan.FromSeconds(m_duration);
            string durString = duration.ToString();
            // Drops a leading zero hour: 75 seconds gives "00:01:15", shortened to "01:15", while
            // 3725 seconds stays "01:02:05".
            if (durString.Length > 5 && durString.StartsWith("00:"))
            {
                durString = durString.Substring(3);
            }
            sb.Append(durString);
            sb.Append(", ");

            if (!String.IsNullOrEmpty(m_audioFile))
                sb.Append(m_audioFile);
            sb.Append(", ");
            if (!String.IsNullOrEmpty(m_notes))
                sb.Append(m_notes);
            return sb.ToString();
        }

    }

    [Serializable]
    public class BusyLamp : ICloneable
    {
        protected internal int m_num;
        protected internal string m_ext;
        protected internal string m_label;
        protected internal string m_last;
        protected internal bool m_trunk;
        protected internal bool m_local;
        protected internal LampModes m_mode;
        /// <summary>
        /// The initializer runs before the constructor body, so the Extension setter called there
        /// starts from true.
        /// </summary>
        protected internal bool m_DSS = true;

        public BusyLamp(int num, string ext, bool local)
        {
            m_num = num;
            // Set through the property so DSS is worked out from the extension.
            Extension = ext;
            m_local = local;
            m_label = string.Empty;
            m_last = string.Empty;
            m_trunk = false;
            m_mode = LampModes.Off;
        }

        public virtual int LampNumber
        {
            get { return m_num; }
            set { m_num = value; }
        }

        public virtual string Extension
        {
            get { if (m_ext != null) return m_ext; return string.Empty; }
            // DSS stays true only while every extension assigned is all digits: "204" keeps it,
            // "20A" or null clears it. An empty string keeps it, since the loop does not run. Once
            // cleared, a later all-digit extension does not set it again; only the DSS setter can.
            set
            {
                m_ext = value;

                // We keep DSS true until we find and extension that isnt
                // a proper DSS number
                if (value != null)
                {
                    if (m_DSS)
                    {
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (!Char.IsDigit(value[i]))
                            {
                                m_DSS = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    m_DSS = false;
                }
            }
        }

        public virtual string Label
        {
            get { if (m_label != null) return m_label; else return string.Empty; }
            set { m_label = value; }
        }

        public virtual bool IsTrunk
        {
            get { return m_trunk; }
            set { m_trunk = value; }
        }

        public virtual bool Local
        {
            get { return m_local; }
            set { m_local = value; }
        }


        public virtual bool DSS
        {
            get { return m_DSS; }
            set { m_DSS = value; }
        }

        public virtual LampModes Mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        #region ICloneable Members

        public virtual object Clone()
        {
            // Passing m_ext through the constructor re-runs the digit check, then DSS is
            // overwritten with the source value.
            BusyLamp blClone = new BusyLamp(m_num, m_ext, m_local);
            blClone.Mode = m_mode;
            blClone.DSS = m_DSS;
            blClone.IsTrunk = m_trunk;
            // m_last has no property, so it is copied straight into the field.
            blClone.m_last = m_last;
            // A null label is not copied, so the clone keeps the constructor's empty string.
            if (m_label != null)
            {
                blClone.Label = m_label;
            }
            return blClone;
        }

        #endregion

    }

    [Serializable]
    public class BusyLampList : ICollection
    {

        /// <summary>
        /// Holds BusyLamp objects; the typed members cast each element back to BusyLamp.
        /// </summary>
        protected ArrayList m_list;

        public BusyLampList()
        {
            m_list = new ArrayList();
        }

        /// <summary>
        /// The setter swaps the backing list; a list holding anything other than BusyLamp makes the
        /// indexer and finds throw InvalidCastException.
        /// </summary>
        public ArrayList List
        {
            get { return m_list; }
            set { m_list = value; }
        }

        public void Clear()
        {
            m_list.Clear();
        }

        public void Add(BusyLamp lamp)
        {
            m_list.Add(lamp);
        }

        /// <summary>
        /// Does the same as RemoveAt; an index outside 0 to Count-1 throws IndexOutOfRangeException
        /// before the list is touched.
        /// </summary>
        public void Remove(int index)
        {
            if ((index >= Count) || (index < 0))
            {
                throw new IndexOutOfRangeException("The supplied index is out of range");
            }
            m_list.RemoveAt(index);
        }

        public void RemoveAt(int index)
        {
            if ((index >= Count) || (index < 0))
            {
                throw new IndexOutOfRangeException("The supplied index is out of range");
            }
            m_list.RemoveAt(index);
        }

        /// <summary>
        /// Any exception is swallowed; a lamp not in the list leaves it unchanged.
        /// </summary>
        public void Remove(BusyLamp lamp)
        {
            try
            {
                m_list.Remove(lamp);
            }
            catch
            {

            }
        }

        public BusyLamp this[int index]
        {
            get
            {
                if ((index >= Count) || (index < 0))
                {
                    throw new IndexOutOfRangeException("The supplied index is out of range");
                }
                return (BusyLamp)m_list[index];
            }
        }
        /// <summary>
        /// Has no bounds check of its own, so a bad index fails with the ArrayList's
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int index, BusyLamp lamp)
        {
            m_list.Insert(index, lamp);
        }

        public void CopyTo(Array array, int index)
        {
            m_list.CopyTo((Array)array, (int)index);
        }

        public int IndexOf(BusyLamp lamp)
        {
            return m_list.IndexOf(lamp);
        }



        public int Count
        {
            get
            {
                return m_list.Count;
            }
        }

        /// <summary>
        /// Returns the first lamp whose extension matches exactly and case-sensitively, or null;
        /// ext must not be null.
        /// </summary>
        public BusyLamp Find(string ext)
        {
            for (int i = 0; i < m_list.Count; i++)
            {
                BusyLamp lamp = (BusyLamp)m_list[i];
                if (ext.Equals(lamp.Extension))
                    return lamp;
            }
            return null;
        }

        /// <summary>
        /// Returns the first lamp whose label matches ignoring case, or null; lamp labels are never
        /// null, as the getter returns empty for null.
        /// </summary>
        public BusyLamp FindByLabel(string label)
        {
            for (int i = 0; i < m_list.Count; i++)
            {
                BusyLamp lamp = (BusyLamp)m_list[i];
                if (String.Compare(label, lamp.Label, true) == 0)
                    return lamp;
            }
            return null;
        }


        #region ICollection Members

        /// <summary>
        /// Returns the list object itself as the lock target, and IsSynchronized reports false.
        /// </summary>
        public object SyncRoot
        {
            get { return (object)this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion
    }

}
#endregion
