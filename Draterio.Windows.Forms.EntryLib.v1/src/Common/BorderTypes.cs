namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>
	/// Empty and None are distinct members, and Empty is the zero default.
	/// </summary>
	public enum BorderTypes 
	{
		Empty,
		None,
		Solid,
		DoubleSolid, 
		Inner3D, 
		DoubleInner3D,
		Outer3D, 
		DoubleOuter3D,
		Dot,
		Dash,
		// Asked for by 043 Callout; no painter of this library draws it.
		OneSide
	}  
}
