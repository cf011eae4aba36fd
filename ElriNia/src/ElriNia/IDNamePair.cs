using System;

namespace ElriNia
{
	/// <summary>
    /// A object that represents an ID number and its corresponding name
	/// </summary>
	[Serializable]
	public class IDNamePair
	{
		protected string m_id;
		protected string m_name;

		/// <summary>
		/// The identifier
		/// </summary>
		public string ID
		{
			get
			{
				return m_id;
			}
			set
			{
				m_id = value;
			}
		}

		/// <summary>
		/// The name
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}
		/// <summary>
		/// Constructs an empty instance of this class
		/// </summary>
		public IDNamePair()
		{
			ID = string.Empty;
			Name = string.Empty;
		}

		/// <summary>
		/// Constructs a filled instance of this class
		/// </summary>
		/// <param name="id">The identifier</param>
		/// <param name="name">The name</param>
		public IDNamePair(string id, string name)
		{
			// Null is stored as given. Only the default constructor guarantees empty strings.
			ID = id;
			Name = name;
		}

		/// <summary>
		/// Returns a human-readable string describing the object instance
		/// </summary>
		public override string ToString()
		{
			// Formats as ID/Name, for example "12/Sales". A null part prints as empty, giving
			// "12/".
			return string.Format("{0}/{1}", ID, Name);
		}
	}
}
