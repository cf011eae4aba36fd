using NLog;

namespace PelraVio.Network.RFW.ReparteeFileClient.Defs
{
	public class Consts
	{
        /// <summary>
        /// Open treats a zero handle as a failed open.
        /// </summary>
        internal const int InvalidFileHandle = 0;

		/// <summary>
		/// Matches the -1 that Tell returns when it has no valid offset.
		/// </summary>
		public const int Failure					= -1;	// Used for non-boolean operation failures

		public Consts() 
		{}
	}
}
