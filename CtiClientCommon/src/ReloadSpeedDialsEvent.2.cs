/*
 * Parameterless callback type behind the ICtiClient.ReloadSpeedDials event; handlers receive no
 * arguments.
 */
namespace CtiClientCommon
{
    public delegate void ReloadSpeedDialsEvent();
}
