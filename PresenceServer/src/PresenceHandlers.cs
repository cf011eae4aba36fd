using System;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using static PresenceCommon.PresenceSrvrGlu;

namespace PresenceServer
{
    public partial class PresenceServer
    {
        /// <summary>
        /// Hooks the server to its glue object's events and to the directory's entry changes,
        /// which arrive as UDP wake-ups from the directory service on the remoting port.
        /// </summary>
        private bool AddHandlers()
        {
            try
            {
                IPresenceGlue glue = Publics.PresenceDir;
                glue.PresenceServerEvent += PresenceServerEventHandler;
                glue.PresenceClientEvent += PresenceClientEventHandler;

                int port = int.Parse(remotePresencePort);
                ContactDirEventReceiver = new UdpEventReceiver(DirectoryServer, port, 0);
                if (!ContactDirEventReceiver.Initialize())
                    return false;
                ContactDirListener = new DirectoryListener(Publics.ContactDir, ContactDirEventReceiver);
                ContactDirListener.EntryAdded += EntryAddedEventHandler;
                ContactDirListener.EntryChanged += EntryChangedEventHandler;
                ContactDirListener.EntryRemoved += EntryRemovedEventHandler;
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
                if (ContactDirListener != null)
                {
                    ContactDirListener.EntryAdded -= EntryAddedEventHandler;
                    ContactDirListener.EntryChanged -= EntryChangedEventHandler;
                    ContactDirListener.EntryRemoved -= EntryRemovedEventHandler;
                    ContactDirListener.Release();
                    ContactDirListener = null;
                }
                if (ContactDirEventReceiver != null)
                {
                    ContactDirEventReceiver.Shutdown();
                    ContactDirEventReceiver = null;
                }
                if (Publics.PresenceDir != null)
                {
                    IPresenceGlue glue = Publics.PresenceDir;
                    glue.PresenceServerEvent -= PresenceServerEventHandler;
                    glue.PresenceClientEvent -= PresenceClientEventHandler;
                }
            }
            catch (Exception ex)
            {
                Log("RemoveHandlers: " + ex.Message);
            }
        }
    }

    public partial class PresenceGlue
    {
        /// <summary>
        /// Raises the host's server event; SendPresenceServerEvent runs it on a pool thread.
        /// </summary>
        private void InvokePresenceServerEvent(PRESENCE_SERVER_EVENTS evt, object arg)
        {
            PresenceServerEventDelegate handler = this.PresenceServer_EventEvent;
            if (handler != null)
                handler(evt, arg);
        }

        private partial class ThreadedClientEvent
        {
            /// <summary>
            /// Delivers one event to one client on its own thread; a client that can't be reached
            /// is logged and the others are not held up.
            /// </summary>
            public void run()
            {
                try
                {
                    this._PresenceClientEventHandler(this._evt, this._arg);
                }
                catch (Exception ex)
                {
                    this.Log("ThreadedClientEvent " + this._evt + ": " + ex.Message);
                }
            }
        }
    }
}
