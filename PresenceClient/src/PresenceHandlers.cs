using System;
using static PresenceCommon.PresenceSrvrGlu;

namespace PresenceClient
{
    public partial class PresenceClient
    {
        /// <summary>
        /// Hooks the client to the server's client events through a GluEventWrapper, which the
        /// server calls back by remoting, and starts the timers' handlers.
        /// </summary>
        private bool AddHandlers()
        {
            try
            {
                eventWrapper = new GluEventWrapper();
                eventWrapper.PresenceClientEvent += PresenceClientEventHandler;
                CriticalDelegate = new PresenceClientEventDelegate(eventWrapper.PresenceClientEventHandler);
                Hook();
                tmrCheckEventHook.Elapsed += CheckEventHook;
                tmrAnimate.Elapsed += OnTimedEvent;
                return true;
            }
            catch (Exception ex)
            {
                Log("AddHandlers: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Adds the wrapper's handler to the server's client event; CheckEventHook calls it again
        /// when the server has dropped it.
        /// </summary>
        private void Hook()
        {
            PresenceDir.PresenceClientEvent += CriticalDelegate;
            _hooked = true;
        }

        private void RemoveHandlers()
        {
            try
            {
                tmrCheckEventHook.Stop();
                tmrCheckEventHook.Elapsed -= CheckEventHook;
                tmrAnimate.Elapsed -= OnTimedEvent;
                RemoveUI_Handlers();
                if (PresenceDir != null && CriticalDelegate != null)
                    PresenceDir.PresenceClientEvent -= CriticalDelegate;
                if (eventWrapper != null)
                    eventWrapper.PresenceClientEvent -= PresenceClientEventHandler;
                _hooked = false;
            }
            catch (Exception ex)
            {
                Log("RemoveHandlers: " + ex.Message);
            }
        }
    }
}
