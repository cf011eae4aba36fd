/*
 * Parameterless callback type used by the ICtiClient.UpdateCustomWindow event.
 */
namespace CtiClientCommon
{
    public delegate void UpdateCustomWindowEvent();
}
