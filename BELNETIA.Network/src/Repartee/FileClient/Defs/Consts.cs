namespace BELNETIA.Network.Repartee.FileClient.Defs
{
	/// <summary>Constants from the EntryFile.h</summary>
	public class Consts
	{
		/// <summary>
		/// A file handle of zero marks an invalid handle.
		/// </summary>
		internal const int InvalidFileHandle = 0;
		/// <summary>
		/// A value of -1 marks failure.
		/// </summary>
		public const int Failure = -1;
	}
}
