/*
 * Defines the cells a DataMessage table is built from and the list that holds them. MsgCell stores
 * a color and text, and MsgHeader adds an optional Threshold for header cells. CellList wraps an
 * ArrayList so cells can be added, indexed and enumerated.
 */
using System;

namespace Vision.Data
{
	[Serializable]
	public class MsgCell
	{
		protected string m_color;
		protected string m_text;

		public MsgCell() 
		{
			m_color = "Lime";
			m_text = "";
		}

		/// <summary>
		/// Null or empty input becomes Lime. For text containing brackets, only what lies between
		/// the first [ and the last ] is kept: Color [Red] gives start 7 and end 10, which yields
		/// Red. If nothing lies between the brackets, as in [], the value is kept as given.
		/// </summary>
		public string Color 
		{
			get { return m_color; }
			set 
			{
				m_color= value;
				if(m_color == null) 
				{
					m_color = "Lime";
				}
				else if(m_color.Length == 0) 
				{
					m_color = "Lime";
				}
				else 
				{
					int startBrac = m_color.IndexOf('[');
					if(startBrac >= 0)
					{
						// found one
						startBrac++;
						int endBrac = m_color.LastIndexOf(']');
						if(endBrac > startBrac) 
						{
							m_color = m_color.Substring(startBrac, endBrac-startBrac);
						}
					}
				}
			}
		}
		
		public string Text
		{
			get { return m_text; }
			set { m_text = value; }
		}
	}


	[Serializable]
	public class MsgHeader : MsgCell 
	{
		/// <summary>
		/// Null unless set; BuildTable writes a Threshold element only when this is non-null.
		/// </summary>
		protected Threshold m_threshold;

		public MsgHeader() 
		{
			m_threshold = null;
		}

		public Threshold DataThreshold 
		{
			get { return m_threshold; }
			set { m_threshold = value; }
		}
	} 


	[Serializable]
	public class CellList:System.Collections.ICollection
	{
		protected System.Collections.ArrayList m_list;

		public CellList()
		{
			m_list = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Exposes the backing list itself, so replacing it changes what every other member acts
		/// on.
		/// </summary>
		public System.Collections.ArrayList List
		{
			get { return m_list; }
			set { m_list = value; }
		}

		public void Clear()
		{
			m_list.Clear();
		}

		public void Add(MsgCell cell)
		{
			m_list.Add(cell);
		}

		/// <summary>
		/// Out-of-range indexes throw IndexOutOfRangeException here, as in the indexer; Insert and
		/// CopyTo leave range checks to ArrayList.
		/// </summary>
		public void RemoveAt(int index)
		{
			if(index >= Count || index < 0)
			{
				throw(new IndexOutOfRangeException("The supplied index is out of range"));
			}
			m_list.RemoveAt(index);
		}

		public void Remove(MsgCell cell)
		{
			m_list.Remove(cell);
		}

		// indexer
		public MsgCell this[ int index ]
		{
			get 
			{ 
				if(index >= Count || index < 0)
				{
					throw(new IndexOutOfRangeException("The supplied index is out of range"));
				}
				return( (MsgCell)m_list[index] ); 
			}
		}

		public void Insert(int index, MsgCell cell)
		{
			m_list.Insert(index, cell);
		}

		public void CopyTo(System.Array array, int index)
		{
			m_list.CopyTo(array, index);
		}

		public int IndexOf(MsgCell cell)
		{
			return(m_list.IndexOf(cell));
		}

		#region ICollection Members

		public int Count
		{
			get { return m_list.Count; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		#endregion

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		#endregion
	}
}
