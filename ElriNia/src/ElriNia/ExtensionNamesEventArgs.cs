/*
 * Callback signature passing a DeviceDescriptorList of extension names.
 */
namespace ElriNia {
  public delegate void ExtensionNamesEvent(DeviceDescriptorList names);
}
