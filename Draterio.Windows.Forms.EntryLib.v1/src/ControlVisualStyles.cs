namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Selects plain or Office2003 painting for a control.
	/// </summary>
	public enum ControlVisualStyles
	{
		Standard,
		Office2003,
		// Asked for by 043 Callout; painted as Standard.
		VS2005Plus,
	}
}
