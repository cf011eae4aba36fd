using System;
using System.Text;

namespace TorvoTix.Directory {

	/// <summary>
	/// Represents an individual's full name.
	/// </summary>
	[Serializable]
	public class FullName : IComparable {
		
		//
		// Protected Fields
		//
		protected internal string m_first = null;
		protected internal string m_last = null;
		protected internal string m_middle = null;

		//
		// Constructors
		//

		/// <summary>
		/// Default constructor for a FullName.
		/// </summary>
		public FullName() : this(string.Empty, string.Empty, string.Empty) {}

		/// <summary>
		/// Creates a new FullName with a first and last name only.
		/// </summary>
		public FullName(string first, string last) : this(first, last, string.Empty) {}

		/// <summary>
		/// Creates a new FullName.
		/// </summary>
		public FullName(string first, string last, string middle) {
			this.m_first = first;
			this.m_last = last;
			this.m_middle = middle;
		}
		
		/// <summary>
		/// Gets/Sets the Display Mode that is used to display 
		/// the object.
		/// </summary>
		internal static NameDisplayModes dispMode = NameDisplayModes.FirstMiddleLast;
		/// <summary>
		/// This setting is static and shared by all instances, and it changes ToString, CompareTo,
		/// Equals and GetHashCode together.
		/// </summary>
		public static NameDisplayModes DisplayMode {
			get { return dispMode; }
			set { dispMode = value; }
		}

		/// <summary>
		/// The first name.
		/// </summary>
		public virtual string First {
			get { return m_first; }
			set { m_first = value; }
		}

		/// <summary>
		/// The middle name.
		/// </summary>
		public virtual string Middle {
			get { return m_middle; }
			set { m_middle = value; }
		}

		/// <summary>
		/// The last name.
		/// </summary>
		public virtual string Last {
			get { return m_last; }
			set { m_last = value; }
		}

		//
		// Methods
		//
		/// <summary>
		/// Returns the string representation of the object.
		/// </summary>
		public override string  ToString() {
			return ToString(dispMode);
		}

		/// <summary>
		/// Returns the string representation of the object
		/// in the given display mode.
		/// </summary>
		public string ToString(NameDisplayModes mode) {
			StringBuilder str = new StringBuilder();
			if (mode == NameDisplayModes.FirstMiddleLast) {
				if (m_first != null && m_first.Length > 0) {
					str.Append(m_first);
				}
				if (m_middle != null && m_middle.Length > 0) {
					str.Append(" ");
					str.Append(m_middle);
				}
				if (m_last != null && m_last.Length > 0) {
					str.Append(" ");
					str.Append(m_last);
				}
			} else {
				if (m_last != null && m_last.Length > 0) {
					str.Append(m_last);
					if (mode == NameDisplayModes.LastFirst) {
						str.Append(", ");
					} else {
						str.Append(" ");
					}
				}
				if (m_first != null && m_first.Length > 0) {
					str.Append(m_first);
				}
				if (m_middle != null && m_middle.Length > 0) {
					str.Append(" ");
					str.Append(m_middle);
				}
			}
			// Trim drops the leading space left when an earlier part is empty, so a middle name of
			// "Ann" and a last name of "Lee" give "Ann Lee" rather than " Ann Lee".
			return str.ToString().Trim();
		}

		/// <summary>
		/// Compares this object to another one for CompareTo and sorting purposes.
		/// </summary>
		/// <param name="o"></param>
		public virtual int CompareTo(object o) {
			if (o is FullName) {
				FullName other = (FullName) o;
				return string.Compare(ToString(), other.ToString(), true);
			} else if (o is string) {
				return string.Compare(ToString(), (string) o, true);
			} else {
				// Null and any other type sort after this name and are never equal to it.
				return 1;
			}
		}

		/// <summary>
		/// Returns true of this object equals another one.
		/// </summary>
		public override bool Equals(object obj) {
			return (this.CompareTo(obj) == 0);
		}

		/// <summary>
		/// GetHashCode() override.
		/// </summary>
		public override int GetHashCode() {
			// This hashes the same case-insensitive text that Equals compares, so equal names give
			// equal hashes. Changing DisplayMode changes the hash of every instance.
			System.Collections.IEqualityComparer comp = StringComparer.CurrentCultureIgnoreCase;
			return comp.GetHashCode(this.ToString()); 
		}


	}

}
