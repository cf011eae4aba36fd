using System;

namespace AcdCommon
{
	/// <summary>
	/// Helpers shared by the ACD model classes.
	/// </summary>
	public class Utils
	{
		/// <summary>
		/// The clock that stamps state and call times.
		/// </summary>
		public static DateTime GetNow()
		{
			return DateTime.Now;
		}
	}
}
