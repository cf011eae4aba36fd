/*
 * Callback type for ICtiClient.BlfChange, passing a device, a state and a description.
 */
using ElriNia;

namespace CtiClientCommon
{
    public delegate void DeviceChangeEvent(DeviceDescriptor dev, DeviceStates state, string desc);
}
