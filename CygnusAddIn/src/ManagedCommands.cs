/*
 * Declares a callback signature that receives the current telephony feature mask.
 */
using System.Windows.Forms;
using ElriNia;

namespace CygnusAddIn
{
    delegate void EnableCommandsEvent(TelephonyFeatures currentMask);
}
