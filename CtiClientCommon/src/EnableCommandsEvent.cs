/*
 * Callback type for ICtiClient.EnableButtons, carrying one TelephonyFeatures mask as its argument.
 */
namespace CtiClientCommon
{
    using ElriNia;
    public delegate void EnableCommandsEvent(TelephonyFeatures currentMask);
}
