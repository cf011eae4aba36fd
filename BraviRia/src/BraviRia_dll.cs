/*
 * Declares .NET delegate types for COM event callbacks. Each one takes only integers marked as
 * input, and ComVisible(false) keeps the delegates out of COM type exports.
 */
namespace BraviRia
{
    #pragma warning disable 1591
    
    
    /// <summary>
    /// Carries two integers from the shortcut icon update event: an icon type and an indicator.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ITellaViaExpandEvents_OnShortcutIconUpdateEventHandler([System.Runtime.InteropServices.InAttribute()] int iconType, [System.Runtime.InteropServices.InAttribute()] int iconIndicate);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ICygUsbDevCtrlEvents_OnDeviceEventEventHandler([System.Runtime.InteropServices.InAttribute()] int eventId);
    
    /// <summary>
    /// The license activate and deactivate handlers each receive a single integer result.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ICygVideoEvents_OnLicenseActivateEventEventHandler([System.Runtime.InteropServices.InAttribute()] int result);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ICygVideoEvents_OnLicenseDeActivateEventEventHandler([System.Runtime.InteropServices.InAttribute()] int result);
}
#pragma warning restore 1591
