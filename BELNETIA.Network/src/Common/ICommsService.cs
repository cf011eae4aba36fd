namespace BELNETIA.Network.Common
{
    // This is an interface for an object that provides business logic for a service and receives the events
    // of its communications sessions.
    public interface ICommsService
    {
        // Lifetime
        // OnConnected(..) --> (send / receive) --> OnDisconnected(..)
        void OnConnected(CommsEventArgs connectEventArgs);
        /// <summary>
        /// Called between OnConnected and OnDisconnected for each completed receive; sent events
        /// follow the same lifetime.
        /// </summary>
        void OnReceived(CommsEventArgs receivedEventArgs);
        void OnSent(CommsEventArgs sentEventArgs);
        void OnDisconnected(CommsEventArgs disconnectEventArgs);
    }
}
