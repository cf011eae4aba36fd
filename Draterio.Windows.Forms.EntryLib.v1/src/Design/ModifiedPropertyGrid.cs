namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>The property grid of the style editor (FrmELControlStyle).</summary>
	public class ModifiedPropertyGrid : System.Windows.Forms.PropertyGrid
	{
	}
}
