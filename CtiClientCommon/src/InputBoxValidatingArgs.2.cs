/*
 * Handler signature for input-box validation, receiving the sender and an InputBoxValidatingArgs.
 */
namespace CtiClientCommon
{
    public delegate void InputBoxValidatingHandler(object sender, InputBoxValidatingArgs e);
}
