/*
 * Lets a component expose an ELStyleManager it can both read and replace.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	public interface IStyleManager
	{
		ELStyleManager StyleManager {get; set;}
	}
}
