/*
 * Three sizing choices, Normal, Stretch and Tile, with Normal the zero default.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	public enum SizeMode
	{
		Normal,
		Stretch,
		Tile
	}
}
