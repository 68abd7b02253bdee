/*
 * Sends each request over its own short-lived socket and delivers the reply on Unity's main
 * thread. Send queues the request as pending and starts connecting. Once the socket is connected,
 * Update writes the request and moves it to the sent table. When a reply arrives, Update calls the
 * request's callback and closes the socket. Socket threads only record replies and errors under
 * mLock, and Update turns an error into a "NETWORK_ERROR" broadcast. The screen is locked once per
 * request written and unlocked once per reply, or force-unlocked on an error.
 */
using Common.Base;
using Common.Event;
using System.Collections.Generic;

public class ShortPackage
{
    public int msgId;
    public Callback<NetPackage> responseCallback;
    public NetPackage requestPackage;
    public NetPackage responsePackage;
    public SocketNetwork connect;
}

public class ShortConnectManager : MonoSingleton<ShortConnectManager>, SocketEventHandler
{
    public string Ip = "127.0.0.1";

    public uint Port = 9898;

    /// <summary>
    /// Ids start at 1000 and key both tables and the matching SocketNetwork, so each reply is found
    /// by its connection id.
    /// </summary>
    int mNextMsgId = 1000;
    Dictionary<int, ShortPackage> mSendedPackages = new Dictionary<int, ShortPackage>();
    Dictionary<int, ShortPackage> mPendingPackages = new Dictionary<int, ShortPackage>();
    object mLock = new object();
    /// <summary>
    /// Holds only the latest error; empty means none.
    /// </summary>
    string mErrorMessage = string.Empty;

    void Start()
    {
    }

    void Update()
    {
        // The socket threads hand in replies and errors under the same lock.
        lock (mLock)
        {
            List<int> removeIds = new List<int>();
            foreach (KeyValuePair<int, ShortPackage> item in mPendingPackages)
            {
                ShortPackage pack = item.Value;

                // A socket that is still connecting stays pending and is checked again next frame.
                if (pack.connect.Connected())
                {
                    // Stored in the sent table before writing, because OnReceivePackage drops
                    // replies for ids it cannot find there.
                    mSendedPackages[pack.msgId] = item.Value;
                    pack.connect.Send(pack.requestPackage);

                    removeIds.Add(pack.msgId);
                }
           
            }
            // Removal waits for a second loop because changing a dictionary while enumerating it
            // throws.
            foreach (int id in removeIds)
            {
                if (LockCanvasManager.GetInstance() != null) {
                    LockCanvasManager.GetInstance().LockScreen();
                }
                mPendingPackages.Remove(id);
            }

            if (mErrorMessage.Length > 0)
            {
                Messenger.Broadcast("NETWORK_ERROR", mErrorMessage);
                mErrorMessage = string.Empty;
                if (LockCanvasManager.GetInstance() != null) {
                    LockCanvasManager.GetInstance().ForceUnlockScreen();
                }
            }

            removeIds.Clear();
            foreach (KeyValuePair<int, ShortPackage> item in mSendedPackages)
            {
                ShortPackage pack = item.Value;

                if (pack.responsePackage != null)
                {
                    // The callback runs with mLock held. A Send made from it re-enters the lock on
                    // the same thread, which C# locks allow, and only adds to the pending table.
                    pack.responseCallback(pack.responsePackage);
                    // Closing ends the socket thread, whose disconnect report then finds the reply
                    // already set or the entry gone, and sets no error.
                    pack.connect.Close();

                    removeIds.Add(item.Key);
                }
            }
            foreach (int id in removeIds)
            {
                if (LockCanvasManager.GetInstance () != null) {
                    LockCanvasManager.GetInstance().UnlockScreen();
                }
                mSendedPackages.Remove(id);
            }
        }
    }

    public void Send<T>(int id, T msg, Callback<NetPackage> responseCallback)
    {
        NetPackage pg = new NetPackage();
        int msgId = GetNewMsgId();
        pg.SetProtoData(id, msg, msgId);

        ShortPackage pack = new ShortPackage();
        pack.msgId = msgId;
        pack.requestPackage = pg;
        pack.responseCallback = responseCallback;

        SocketNetwork netConnect = new SocketNetwork(msgId, this);
        pack.connect = netConnect;
        // Queued before the connect starts, so a connect error finds it.
        lock (mLock)
        {
            mPendingPackages[msgId] = pack;
        }
        netConnect.Connect(Ip, Port);
    }

    public virtual void OnSocketConnect(int id)
    {
    }

    public virtual void OnSocketDisconnect(int id)
    {
        // Closed before its reply: the request fails as a connect error does.
        lock (mLock)
        {
            ShortPackage pack;
            // A disconnect after the reply has arrived, or for a request already delivered, is
            // ignored.
            if (mSendedPackages.TryGetValue(id, out pack) && pack.responsePackage == null)
            {
                mSendedPackages.Remove(id);
                mErrorMessage = "connection closed before the reply";
            }
        }
    }

    public virtual void OnReceivePackage(int id, NetPackage package)
    {
        lock (mLock)
        {
            if (mSendedPackages.ContainsKey(id))
            {
                mSendedPackages[id].responsePackage = package;
            }
        }
    }

    public virtual void OnConnectError(int id, string msg)
    {
        lock (mLock)
        {
            mErrorMessage = msg;
            // The request was never written, so no screen lock was taken for it.
            mPendingPackages.Remove(id);
        }
    }

    int GetNewMsgId()
    {
        return mNextMsgId++;
    }

    void OnConnect(bool connect)
    {
    }
}
