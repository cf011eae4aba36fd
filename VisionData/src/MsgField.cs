/*
 * Describes one report column: a display moniker, the underlying column name, header colour,
 * entity type, a shared flag and thresholds. Every constructor ends in the three-argument one,
 * which resets all optional state. The DataColumn constructors then fill in the moniker, entity
 * type and shared flag from the column's caption and ExtendedProperties. Thresholds are held
 * either as one active m_thresh or as a list. DataThreshold, GetThreshold and ThresholdCount fall
 * back to the single field when no list exists.
 */
using System;
using System.Data;
using System.Collections;

namespace Vision.Data
{
    /// <summary>
    /// Logically contains a column definition -- physically contains
    /// a column in a DataTable.  Used with Reports.
    /// </summary>
    /// 
    [Serializable()]
    public class MsgField
    {
        string m_moniker;
        string m_colName;
        string m_headerColor;
        Vision.Data.Threshold m_thresh;
        string m_entity;
        ArrayList m_threshList;
        string m_threshColumn;
        bool m_shared;

        public MsgField()
            : this(null, null, "Lime")
        {
        }

        public MsgField(DataColumn col)
            : this(col, "Lime")
        {
        }

        /// <summary>
        /// The column name is used for both the moniker and the column name, and the lines below
        /// may then replace the moniker.
        /// </summary>
        public MsgField(DataColumn col, string color)
            : this(col.ColumnName, col.ColumnName, color)
        {

            // A Moniker property that is present but empty leaves the moniker as the column name;
            // only a missing property falls back to the caption.
            object moniker = col.ExtendedProperties["Moniker"];
            if (moniker != null)
            {
                string str = moniker.ToString();
                if (str.Length > 0)
                    m_moniker = str;
            }
            else
            {
                if (col.Caption != null)
                    m_moniker = col.Caption;
            }

            if (col.ExtendedProperties["EntityType"] != null)
            {
                this.EntityType = col.ExtendedProperties["EntityType"].ToString();
            }

            // Only the key's presence counts, so any stored value, even "false", marks the field
            // as shared.
            if (col.ExtendedProperties["Shared"] != null)
            {
                this.IsShared = true;
            }
        }

        public MsgField(string display) : this(display, null, "Lime") { }

        /// <summary>
        /// All threshold state starts empty, and IsShared is false.
        /// </summary>
        public MsgField(string display, string name, string color)
        {
            m_moniker = display;
            m_colName = name;
            m_headerColor = color;

            m_thresh = null;
            m_entity = null;
            m_threshList = null;
            m_threshColumn = null;
            m_shared = false;
        }


        public string Moniker
        {
            get
            {
                return m_moniker;
            }
            set
            {
                m_moniker = value;
            }
        }

        public string ColumnName
        {
            get
            {
                return m_colName;
            }
            set
            {
                m_colName = value;
            }
        }

        public string HeaderColor
        {
            get
            {
                return m_headerColor;
            }
            set
            {
                m_headerColor = value;
            }
        }

        public Vision.Data.Threshold DataThreshold
        {
            get
            {
                // The first list entry is promoted to m_thresh on first read and kept there, so
                // later reads return it even after the list changes.
                if (m_thresh == null && m_threshList != null && m_threshList.Count > 0)
                {
                    m_thresh = (Vision.Data.Threshold)m_threshList[0];
                }
                return m_thresh;
            }

            set
            {
                m_thresh = value;
            }
        }

        public string EntityType
        {
            get
            {
                return m_entity;
            }
            set
            {
                m_entity = value;
            }
        }

        public bool IsShared
        {
            get
            {
                return m_shared;
            }
            set
            {
                m_shared = value;
            }
        }

        public string ThresholdOnColumn
        {
            get
            {
                return m_threshColumn;
            }
            set
            {
                m_threshColumn = value;
            }
        }

        /// <summary>
        /// Duplicates are rejected by Contains, which uses Equals. With no ThresholdOnColumn, each
        /// call makes the added threshold active: adding A and then B leaves the list [A, B] with B
        /// active.
        /// </summary>
        public void AddThreshold(Vision.Data.Threshold thresh)
        {
            if (m_threshList == null)
            {
                m_threshList = new System.Collections.ArrayList();
            }
            if (!m_threshList.Contains(thresh))
                m_threshList.Add(thresh);

            // If no threshold column specified, then we set the local threshold member
            if (m_threshColumn == null)
                m_thresh = thresh;
        }

        /// <summary>
        /// With a list, an index outside it returns null; without a list, index 0 returns m_thresh
        /// and any other index returns null.
        /// </summary>
        public Threshold GetThreshold(int idx)
        {
            Threshold thresh = null;
            if (m_threshList != null)
            {
                if (idx >= 0 && idx < m_threshList.Count)
                    thresh = (Threshold)m_threshList[idx];
            }
            else if (idx == 0)
            {
                return m_thresh;
            }
            return thresh;
        }

        /// <summary>
        /// Matches GetThreshold: without a list the count is 1 or 0, depending on whether a single
        /// threshold is set.
        /// </summary>
        public int ThresholdCount
        {
            get
            {
                if (m_threshList == null)
                {
                    if (m_thresh != null) return 1;
                    return 0;
                }
                return m_threshList.Count;
            }
        }

        /// <summary>
        /// When a list exists, the threshold is removed from the list and also cleared from
        /// m_thresh if it is the active one. A null thresh with no list throws.
        /// </summary>
        public void RemoveThreshold(Vision.Data.Threshold thresh)
        {
            if (m_threshList != null)
            {
                m_threshList.Remove(thresh);
                // Once the active threshold is cleared, the next DataThreshold read promotes
                // whatever is now first in the list.
                if (m_thresh != null && m_thresh.Equals(thresh))
                    m_thresh = null;
            }
            else if (thresh.Equals(m_thresh))
                m_thresh = null;
        }

    }
}
