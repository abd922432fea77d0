using GooglePlayGames.BasicApi.Nearby;

namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Listener for messages from remote endpoints.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a message is received from a remote endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint identifier.</param>
        /// <param name="data">Data.</param>
        /// <param name="isReliableMessage">if the message was sent reliably.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Called when a remote endpoint is disconnected.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint identifier.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }

    /// <summary>
    /// Listener for endpoint discovery events.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when a remote endpoint is discovered.
        /// </summary>
        /// <param name="discoveredEndpoint">Endpoint details.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when a remote endpoint is lost (no longer in range).
        /// </summary>
        /// <param name="lostEndpointId">Remote endpoint identifier.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
