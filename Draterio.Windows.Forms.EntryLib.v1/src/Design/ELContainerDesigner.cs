namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	/// <summary>Designer of ELContainer: a parent-control designer, as for the other EL containers.</summary>
	public class ELContainerDesigner : ELParentControlBaseDesigner
	{
	}
}
