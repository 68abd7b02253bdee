namespace Common.Base
{
    /// <summary>
    /// Receives the events of a SocketNetwork connection; id is the connection's id.
    /// </summary>
    public interface SocketEventHandler
    {
        void OnSocketConnect(int id);

        void OnSocketDisconnect(int id);

        void OnReceivePackage(int id, NetPackage package);

        void OnConnectError(int id, string msg);
    }
}
