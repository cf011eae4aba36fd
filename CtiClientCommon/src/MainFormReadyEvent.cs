/*
 * No-argument void callback; ICtiClient's MainFormReady_Handler has exactly this shape.
 */
namespace CtiClientCommon
{
    public delegate void MainFormReadyEvent();
}
