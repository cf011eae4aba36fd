/*
 * Serializable data holders for phone messages. A PhoneMsg carries a target extension string,
 * message text, a list of prompt strings and an IgnoreResponse flag. PhoneMsgList wraps an
 * ArrayList of messages behind ICollection and adds range-checked indexing. PhoneMsgTemplates
 * pairs such a list with a shared prompt collection. Every constructor that completes leaves
 * Prompts and Extensions non-null.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace ElriNia
{
	[Serializable]
	public class PhoneMsg
	{
		public string Extension;
		public string Message;
		public StringCollection Prompts;
		public bool IgnoreResponse;
        public StringCollection Extensions;

		public PhoneMsg()
		{
			Extension = "";
			Message = "";
			Prompts = new StringCollection();
            Extensions = new StringCollection();
            IgnoreResponse = false;
		}

		/// <summary>
		/// Delegates with an empty extension; when no prompts are passed, Prompts ends up empty.
		/// </summary>
		public PhoneMsg(string msg, params string[] prompts) : this("", msg, prompts)
		{
		}

		public PhoneMsg(string ext, string msg, string[] prompts)
		{
			Extension = ext;
            Extensions = new StringCollection();
			Message = msg;
			IgnoreResponse = false;
			Prompts = new StringCollection();
			if( prompts != null )
			{
				for( int i=0; i<prompts.Length; i++ )
					Prompts.Add(prompts[i]);
			}
		}

		/// <summary>
		/// Extension becomes the entries of exts joined by semicolons, so {"101","102"} gives
		/// "101;102", and an empty collection leaves it "". Extensions holds exts itself, not a
		/// copy. A null exts throws on the Count check.
		/// </summary>
		public PhoneMsg(StringCollection exts, string msg, string[] prompts)
        {
            Extension = "";
            Extensions = exts;
            Message = msg;
            IgnoreResponse = false;

            if (exts.Count > 0)
            {
                Extension = exts[0];
                for (int i = 1; i < exts.Count; i++)
                {
                    Extension += ";";
                    Extension += exts[i];
                }
            }

            Prompts = new StringCollection();
            if (prompts != null)
            {
                for (int i = 0; i < prompts.Length; i++)
                    Prompts.Add(prompts[i]);
            }
        }

		/// <summary>
		/// Prompts are copied one by one into a new collection, so later changes to the caller's
		/// collection do not reach this message; a null prompts throws.
		/// </summary>
		public PhoneMsg(string msg, StringCollection prompts)
		{
			Extension = "";
            Extensions = new StringCollection();
            Message = msg;
			IgnoreResponse = false;
			Prompts = new StringCollection();
			for( int i=0; i<prompts.Count; i++ )
				Prompts.Add(prompts[i]);
		}
	}

	[Serializable]
	public class PhoneMsgList : ICollection
	{
		protected ArrayList m_list;

		public PhoneMsgList()
		{
			m_list = new ArrayList();
		}

		public ArrayList List 
		{ 
			get { return m_list; } 
			set { m_list = value; } 
		}

		public void Clear()
		{
			m_list.Clear();
		}
		
		public void Add(PhoneMsg msg)
		{
			m_list.Add(msg);
		}

		public void RemoveAt(int index)
		{
			// Any index outside 0..Count-1 throws IndexOutOfRangeException here before the list is
			// touched.
			if( index < Count && index >= 0 )
				m_list.RemoveAt(index);
			else
				throw new IndexOutOfRangeException("The supplied index is out of range");
		}

		/// <summary>
		/// Removing a message that is not in the list does nothing, and any exception from the
		/// removal is swallowed.
		/// </summary>
		public void Remove(PhoneMsg msg) {
			try {
				m_list.Remove(msg);
			}
			catch {
			}
		}

		public PhoneMsg this[int index]
		{
			get
			{
				// Uses the same range check as RemoveAt, and the stored object is cast back to
				// PhoneMsg.
				if(index < Count && index >= 0) 
					return (PhoneMsg) m_list[index];
				else
					throw new IndexOutOfRangeException("The supplied index is out of range");
			}
		}

		public void Insert(int index, PhoneMsg msg)
		{
			m_list.Insert(index, msg);
		}

		#region ICollection implementation.

		public void CopyTo(Array array, int index)
		{
			m_list.CopyTo(array, index);
		}

		public int IndexOf(PhoneMsg msg)
		{
			return m_list.IndexOf(msg);
		}

		public int Count
		{
			get{ return m_list.Count; }
		}

		public object SyncRoot
		{
			// The wrapper itself serves as the lock object for callers that synchronize on it.
			get { return this; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		#endregion		

		#region IEnumerable implementation

		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		#endregion
	}

	[Serializable]
	public class PhoneMsgTemplates
	{
		public PhoneMsgList Messages;
		public StringCollection Prompts;

		public PhoneMsgTemplates()
		{
			Messages = new PhoneMsgList();
			Prompts = new StringCollection();
		}
	}
}
