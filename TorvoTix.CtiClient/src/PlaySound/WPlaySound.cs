using System.Media;

namespace PlaySound
{
	/// <summary>
	/// Plays a wave file without waiting for it to end (the ring sound of CtiClient).
	/// </summary>
	public static class WPlaySound
	{
		public static void PlaySound(string fileName)
		{
			using (SoundPlayer player = new SoundPlayer(fileName))
			{
				player.Play();
			}
		}
	}
}
