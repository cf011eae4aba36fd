/*
 * Parameterless void callback type, matching ICtiClient.MainFormReady_Handler's signature.
 */
namespace CtiClientCommon
{
    public delegate void MainFormReadyEvent();
}
