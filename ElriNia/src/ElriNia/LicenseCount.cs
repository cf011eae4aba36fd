using System;
using System.Text;
using System.Collections.Specialized;

namespace ElriNia
{
    /// <summary>
    /// Helper that stores the License mode, a count of available licenses,
    /// and a list of users that have been assigned that license mode.
    /// </summary>
    [Serializable]
    public class LicenseCount
    {
        /// <summary>
        /// Count is a public field. Lowering it below Used releases nobody; it only blocks new
        /// assignments.
        /// </summary>
        public LicenseMode License;
        public int Count;
        private StringCollection _assignedUsers;
        public int Used
        {
            // Used always equals the number of names in AssignedUsers.
            get { return AssignedUsers.Count; }
        }

        /// <summary>
        /// StringCollection of usernames assigned to this license mode
        /// </summary>
        public StringCollection AssignedUsers
        {
            get { return _assignedUsers; }
            internal set { _assignedUsers = value; }
        }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="mode">The license mode supported</param>
        /// <param name="cnt">The number of seats available</param>
        public LicenseCount(LicenseMode mode, int cnt)
        {
            License = mode;
            Count = cnt;
            AssignedUsers = new StringCollection();
        }

        /// <summary>
        /// Assign a seat for this license mode to a user (if there is an available seat)
        /// </summary>
        /// <param name="user">The username</param>
        /// <returns>True if the user holds a seat afterwards, false if no seats remain</returns>
        public bool AssignLicense(string user)
        {
            // A user who already holds a seat gets true without taking another, so this method
            // never adds a name twice. Names match exactly, case included. With Count at 0 or
            // less, every new user is refused.
            bool bl = false;

            //already signed in, thats ok
            if (AssignedUsers.Contains(user))
            {
                bl = true;
            }
            // else lets see if there are merely empty seats available
            else if (Count > AssignedUsers.Count)
            {
                AssignedUsers.Add(user);
                bl = true;
            }
            return bl;
        }

        /// <summary>
        /// Release a user from a license seat (they are no longer a viable API user)
        /// </summary>
        /// <param name="user">The username</param>
        /// <returns>True if the user was found and released from the license</returns>
        public bool ReleaseLicense(string user)
        {
            bool bl = false;

            // A name that holds no seat returns false and changes nothing.
            if (AssignedUsers.Contains(user))
            {
                AssignedUsers.Remove(user);
                bl = true;
            }
            return bl;
        }

        /// <summary>
        /// Determines if a user is using this license
        /// </summary>
        /// <param name="user">The username</param>
        /// <returns>True if the user has been assigned this license</returns>
        public bool IsAssigned(string user)
        {
            bool bl = AssignedUsers.Contains(user);
            return bl;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Example: "License:X; Total:5; Assigned:2", then "Users:a,b" on a new line when
            // anyone holds a seat.
            sb.AppendFormat("License:{0}; Total:{1}; Assigned:{2}", License, Count, AssignedUsers.Count);
            if (Used > 0)
            {
                sb.AppendLine();
                sb.Append("Users:");
                string[] sa = new string[AssignedUsers.Count];
                AssignedUsers.CopyTo(sa, 0);
                sb.Append(string.Join(",", sa));
            }
            return sb.ToString();
        }

    }
}
