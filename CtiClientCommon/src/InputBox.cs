/*
 * Delegate in the standard sender-and-arguments form, used for validating an input box.
 */
namespace CtiClientCommon
{
	#region Event Delegates
	public delegate void InputBoxValidatingHandler(object sender, InputBoxValidatingArgs e);
	#endregion
}
