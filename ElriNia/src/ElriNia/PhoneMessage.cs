/*
 * Defines serializable message objects for phones. A PhoneMsg carries message text, target
 * extensions and response prompts. PhoneMsgList holds such messages in a plain ArrayList, and
 * PhoneMsgTemplates pairs a PhoneMsgList with a shared prompt collection.
 */
using System;
using System.Net.Sockets;
using System.Collections.Specialized;
using System.Collections;

namespace ElriNia
{
	// Serializable Definitions used by both the client and server
	// instances of the server. These are used to send live data
	// as well as configuration.
	// All of these classes must be explicitly marked as serializable.
	// Serializable attributed data members has to be open or they will not show.

	[Serializable]
	public class PhoneMsg
	{
		public string	Extension;
		public string	Message;
		public StringCollection Prompts;
		public bool		IgnoreResponse;
		/// <summary>
		/// Extension holds either one target or several joined with ';', while Extensions holds the
		/// targets separately. Only the StringCollection constructor fills both.
		/// </summary>
		public StringCollection Extensions;

		public PhoneMsg()
		{
			Extension		= String.Empty;
			Message			= String.Empty;
			Prompts			= new StringCollection();
			Extensions		= new StringCollection();
			IgnoreResponse	= false;
		}
		public PhoneMsg( string msg, string[] prompts )
			: this( string.Empty, msg, prompts ) {}

		/// <summary>
		/// Extensions is left empty here even though Extension is set. A null prompts array gives
		/// an empty Prompts.
		/// </summary>
		public PhoneMsg( string ext, string msg, string[] prompts )
		{
			Extension		= ext;
			Extensions		= new StringCollection();
			Message			= msg;
			IgnoreResponse	= false;
			
			Prompts			= new StringCollection();
			if( null != prompts )
			{
				for( int i = 0; i < prompts.Length; i++ )
					Prompts.Add( prompts[i] );
			}
		}

		public PhoneMsg( StringCollection exts, string msg, string[] prompts )
		{
			Extension	= string.Empty;
			// The caller's collection is stored itself, not a copy, so later changes to exts also
			// show in Extensions. A null exts throws at exts.Count.
			Extensions	= exts;
			Message		= msg;
			IgnoreResponse	= false;

			// Joins the extensions with ';': {"201","202","203"} becomes "201;202;203". An empty
			// collection leaves Extension empty.
			if( exts.Count > 0 )
			{
				Extension = exts[0];
				for( int i = 1; i < exts.Count; i++ )
				{
					Extension += ";";
					Extension += exts[i];
				}
			}
			
			Prompts		= new StringCollection();
			if( null != prompts )
			{
				for( int i = 0; i < prompts.Length; i++ )
					Prompts.Add( prompts[i] );
			}
		}
		public PhoneMsg( string msg, StringCollection prompts )
		{
			Extension		= string.Empty;
			Extensions		= new StringCollection();
			Message			= msg;
			IgnoreResponse	= false;

			Prompts	= new StringCollection();
			// Unlike the array constructors, this one throws if prompts is null.
			for( int i = 0; i < prompts.Count; i++ )
				Prompts.Add( prompts[i] );
		}
	}

	[Serializable]
	public class PhoneMsgList : ICollection
	{
		protected ArrayList m_list;

		////////////////////////////////////
		#region CONSTRUCTORS

		public PhoneMsgList()
		{
			// A plain ArrayList, without the synchronized wrapper that the descriptor lists use.
			m_list = new ArrayList();
		}

		#endregion CONSTRUCTORS

		/////////////////////////////////
		#region PROPERTIES

		public ArrayList List
		{
			get { return m_list; }
			set { m_list = value;	}
		}

		#endregion PROPERTIES

		////////////////////////////////////
		#region METHODS
	
		public void Clear()
		{
			m_list.Clear();
		}

		public void Add( PhoneMsg msg )
		{
			// There is no duplicate check; the same message object can be added more than once.
			m_list.Add( msg );
		}

		public void RemoveAt( int index )
		{
			if( index >= Count || index < 0 )
				throw new IndexOutOfRangeException( "The supplied index is out of range" );
			m_list.RemoveAt( index );
		}

		public void Remove( PhoneMsg msg )
		{
			try
			{
				m_list.Remove( msg );
			}
			catch
			{
			}
		}

		public PhoneMsg this[int index] 
		{
			get 
			{ 
				if( index >= Count || index < 0 )
					throw new IndexOutOfRangeException( "The supplied index is out of range" );
				return (PhoneMsg)m_list[index];
			}
		}

		public void Insert( int index, PhoneMsg msg )
		{
			m_list.Insert( index, msg );
		}

		public void CopyTo( Array array, int index )
		{
			m_list.CopyTo( array, index );
		}

		public int IndexOf( PhoneMsg msg )
		{
			return m_list.IndexOf( msg );
		}
		#endregion METHODS
		//////////////////////////////////////
		#region ICollection Implementation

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

		#endregion //ICollection Implementation 
		//////////////////////////////////////
		#region IEnumerable Implementation

		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		#endregion /IEnumerable Implementation 
	}

	[Serializable]
	public class PhoneMsgTemplates
	{
		public PhoneMsgList Messages;
		public StringCollection Prompts;

		public PhoneMsgTemplates()
		{
			Messages	= new PhoneMsgList();
			// Messages and Prompts both start empty, so neither is null on a new template set.
			Prompts		= new StringCollection();
		}
	}

}
