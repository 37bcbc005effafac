namespace RakNet
{
    /// <summary>
    /// Used by RakPeer::Connect()
    /// </summary>
    public enum ConnectionAttemptResult
    {
        /// <summary>
        /// It worked
        /// </summary>
        CONNECTION_ATTEMPT_STARTED,

        /// <summary>
        /// The input parameters to Connect() were wrong
        /// </summary>
        INVALID_PARAMETER,

        /// <summary>
        /// The hostname passed to the connect function didn't resolve, or truncated to 0 characters
        /// </summary>
        CANNOT_RESOLVE_DOMAIN_NAME,

        /// <summary>
        /// Already connected to this system. You can make multiple connections to the same system if you specify false for the 3rd parameter to Connect(). However, it is rare that you would want to do this
        /// </summary>
        ALREADY_CONNECTED_TO_ENDPOINT,

        /// <summary>
        /// You can only be in the process of connecting to one system at a time if you specify false for the 3rd parameter to Connect().
        /// </summary>
        CONNECTION_ATTEMPT_ALREADY_IN_PROGRESS,

        /// <summary>
        /// An encryption key was passed to InitializeSecurity, and there was a problem starting up the needed libraries
        /// </summary>
        SECURITY_INITIALIZATION_FAILED
    }

    /// <summary>
    /// Possible states returned from RakPeer::GetConnectionState().
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Connection is pending - call GetConnectionState again later.
        /// </summary>
        IS_PENDING,

        /// <summary>
        /// Connect() was called, but the process hasn't started yet.
        /// </summary>
        IS_CONNECTING,

        /// <summary>
        /// We are connected (note: We may be in the process of reading the new incoming connection packet)
        /// </summary>
        IS_CONNECTED,

        /// <summary>
        /// Connection was closed, or CloseConnection() was called but the system hasn't closed yet.
        /// </summary>
        IS_DISCONNECTING,

        /// <summary>
        /// Connection is closing without notifying the remote system.
        /// </summary>
        IS_SILENTLY_DISCONNECTING,

        /// <summary>
        /// No longer connected. Nothing is currently pending, and there is no
        /// established connection or in progress connection request.
        /// </summary>
        IS_DISCONNECTED,

        /// <summary>
        /// Deprecated.
        /// </summary>
        IS_NOT_CONNECTED,
    }
}
