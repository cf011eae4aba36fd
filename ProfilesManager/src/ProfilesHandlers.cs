using System;
using ProfilesCommon.ProfilesSrvrGlu;

namespace ProfilesManager
{
    public partial class ProfilesServer
    {
        /// <summary>
        /// Hooks the server to the events of the profiles object it publishes.
        /// </summary>
        private bool AddHandlers()
        {
            try
            {
                IProfilesGlue glue = ProfilesDir;
                glue.ProfilesServerEvent += ProfilesServerEventHandler;
                glue.ProfilesClientEvent += ProfilesClientEventHandler;
                return true;
            }
            catch (Exception ex)
            {
                Log("AddHandlers: " + ex.Message);
                return false;
            }
        }

        private void RemoveHandlers()
        {
            try
            {
                if (ProfilesDir != null)
                {
                    IProfilesGlue glue = ProfilesDir;
                    glue.ProfilesServerEvent -= ProfilesServerEventHandler;
                    glue.ProfilesClientEvent -= ProfilesClientEventHandler;
                }
            }
            catch (Exception ex)
            {
                Log("RemoveHandlers: " + ex.Message);
            }
        }

        public partial class ProfilesGlue
        {
            /// <summary>
            /// Raises the host's server event; SendProfilesServerEvent runs it on a pool thread.
            /// </summary>
            private void InvokeProfilesServerEvent(PROFILES_SERVER_EVENTS evt, object arg)
            {
                ProfilesServerEventDelegate handler = ProfilesServer_EventEvent;
                if (handler != null)
                    handler(evt, arg);
            }

            private partial class ThreadedClientEvent
            {
                /// <summary>
                /// Delivers one event to one client on its own thread; a client that can't be
                /// reached is logged and the others are not held up.
                /// </summary>
                public void run()
                {
                    try
                    {
                        _ProfilesClientEventHandler(_evt, _arg);
                    }
                    catch (Exception ex)
                    {
                        Log("ThreadedClientEvent " + _evt + ": " + ex.Message);
                    }
                }
            }
        }
    }

    public partial class ProfilesClient
    {
        /// <summary>
        /// Subscribes to the server's client events through a wrapper that lives in this process,
        /// so the server can call back over remoting.
        /// </summary>
        private bool AddHandlers()
        {
            try
            {
                eventWrapper = new GluEventWrapper();
                eventWrapper.ProfilesClientEvent += ProfilesClientEventHandler;
                ProfilesDir.ProfilesClientEvent += eventWrapper.ProfilesClientEventHandler;
                return true;
            }
            catch (Exception ex)
            {
                Log("AddHandlers: " + ex.Message);
                return false;
            }
        }

        private void RemoveHandlers()
        {
            try
            {
                if (eventWrapper != null)
                {
                    if (ProfilesDir != null)
                        ProfilesDir.ProfilesClientEvent -= eventWrapper.ProfilesClientEventHandler;
                    eventWrapper.ProfilesClientEvent -= ProfilesClientEventHandler;
                    eventWrapper = null;
                }
            }
            catch (Exception ex)
            {
                Log("RemoveHandlers: " + ex.Message);
            }
        }
    }
}
