
/*
 * Public enumeration of two hover modes for captionable controls, numbered 0 and 1.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	public enum CaptionableControlHoverModes
	{
		Standard = 0,
		EditBox = 1
	}
}
