/*
 * Lists the modes returned by ICtiClient.CurrentMode; Attendant, being first, is the default.
 */
namespace CtiClientCommon
{
    public enum StartupMode
    {
        Attendant,
        Assistant,
        Admin,
        Softphone
    }
}
