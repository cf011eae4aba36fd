namespace BELNETIA.Network.Repartee.Vox
{
    // Defines the possible wave sample formats
    public enum WaveFormats
    {
        /// <summary>
        /// Values are the wave format tags, so they must not be renumbered.
        /// </summary>
        Pcm = 0x0001, 			/* PCM */
        Float = 0x0003 			/* IEEE float */
    }
}
