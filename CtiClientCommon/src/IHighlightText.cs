/*
 * Declares HighlightTextHandler, a void callback that takes one string.
 */
namespace CtiClientCommon
{
    public delegate void HighlightTextHandler (string data);
}
