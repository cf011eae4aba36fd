/*
 * Holds the string constants Top, Bottom, Left, Right and Float, each equal to its own name.
 */
namespace CtiClientCommon
{
	public struct EdgeTypes
	{
		public const string Top="Top";
		public const string Bottom="Bottom";
		public const string Left="Left";
		public const string Right="Right";
		public const string Float = "Float";
	}
}
