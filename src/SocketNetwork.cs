/*
 * Runs one TCP connection on its own thread and rebuilds packages from the byte stream. Connect
 * starts the thread, which resolves the host, connects, then loops. Each Receive lands in a
 * scratch buffer and is copied into a 64 KB ring buffer. Packages are then parsed from the ring
 * while parsing succeeds and passed to the SocketEventHandler. Send writes asynchronously from the
 * caller's thread; Close closes the socket, which ends the receive loop, after which the thread
 * clears its fields and reports the disconnect.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common;
using Common.Base;

public class EventArgsNetPackage : EventArgs
{
    public NetPackage package;

    public EventArgsNetPackage(NetPackage pg)
    {
        package = pg;
    }
}

public class NetWorkBuffer
{
    public const int kBuffSize = 1024 * 64;

    /// <summary>
    /// receiveOnceBuff takes one Receive call's bytes, which WriteData then copies into the
    /// receiveBuff ring.
    /// </summary>
    public byte[] receiveOnceBuff = new byte[kBuffSize];
    public byte[] receiveBuff = new byte[kBuffSize];

    /// <summary>
    /// Equal indices mean the ring is empty; data runs from readIndex up to writeIndex, wrapping
    /// past the end.
    /// </summary>
    public int readIndex = 0;
    public int writeIndex = 0;

    public Socket socket;

    //获取缓存中有效数据个数
    public int GetDataSize()
    {
        // Example: readIndex 65000 and writeIndex 100 give 65536 - 65000 + 100 = 636 bytes.
        if (readIndex <= writeIndex)
            return writeIndex - readIndex;
        else
            return kBuffSize - readIndex + writeIndex;
    }
    /// <summary>
    /// Each package starts with a 12-byte header of three ints at offsets 0, 4 and 8: package id,
    /// size and message id.
    /// </summary>
    public int GetPackageId()
    {
        return ReadInt(0);
    }
    public int GetPackageSize()
    {
        return ReadInt(4);
    }
    public int GetMsgId()
    {
        return ReadInt(8);
    }

    // The 4-byte int that starts offset bytes past readIndex, read across the ring's end.
    int ReadInt(int offset)
    {
        byte[] bytes = new byte[4];
        int start = (readIndex + offset) % kBuffSize;
        // Example: start 65534 takes two bytes from the end and two from the front. BitConverter
        // uses the machine's byte order.
        if (start > (kBuffSize - 4))
        {
            Array.Copy(receiveBuff, start, bytes, 0, kBuffSize - start);
            Array.Copy(receiveBuff, 0, bytes, kBuffSize - start, 4 - (kBuffSize - start));
        }
        else
        {
            Array.Copy(receiveBuff, start, bytes, 0, 4);
        }
        return BitConverter.ToInt32(bytes, 0);
    }

    //从缓存里面读取数据，readIndex需要移动，如果实际上已经不足size了，会出错的
    public byte[] ReadData(int size)
    {
        byte[] readBytes = new byte[size];

        // Skips the 12-byte header with wrapping; for example, readIndex 65530 gives a body start
        // of 6.
        int	temReadIndex = readIndex + 12 > kBuffSize ? readIndex + 12 - kBuffSize : readIndex + 12;
        if (temReadIndex + size > kBuffSize)
        {
            Array.Copy(receiveBuff, temReadIndex, readBytes, 0, kBuffSize - temReadIndex);
            Array.Copy(receiveBuff, 0, readBytes, kBuffSize - temReadIndex, size - (kBuffSize - temReadIndex));
        }
        else
        {
            Array.Copy(receiveBuff, temReadIndex, readBytes, 0, size);
        }
        readIndex += size + 12;

        if (readIndex >= kBuffSize)
        {
            readIndex = readIndex - kBuffSize;
        }
        return readBytes;
    }

    public void WriteData(int size)
    {
        if (writeIndex + size >= kBuffSize)
        {
            Array.Copy(receiveOnceBuff, 0, receiveBuff, writeIndex, kBuffSize - writeIndex);
            Array.Copy(receiveOnceBuff, kBuffSize - writeIndex, receiveBuff, 0, size - (kBuffSize - writeIndex));
            // Example: writeIndex 65000 and size 1000 copy 536 bytes to the end and 464 to the
            // front, leaving writeIndex 464. A write ending exactly at the end takes this branch
            // with an empty second copy and sets writeIndex to 0.
            writeIndex = size - (kBuffSize - writeIndex);
        }
        else
        {
            Array.Copy(receiveOnceBuff, 0, receiveBuff, writeIndex, size);
            writeIndex += size;
        }
    }
};

public class SocketNetwork
{

    Socket mSocket;
    uint mPort;
    Thread mNetworkThread;
    string mHost = string.Empty;

    NetWorkBuffer mBuffer;
    int mId;
    SocketEventHandler mHandler;

    public SocketNetwork(int id, SocketEventHandler handler)
    {
        mId = id;
        mHandler = handler;
    }

    public void Connect(string host, uint port)
    {
        mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        mHost = host;
        mPort = port;
        mNetworkThread = new Thread(NetworkThreadRun);
        mNetworkThread.Start();
    }

    void NetworkThreadRun()
    {
        //->Run on thread
        try
        {
            IPAddress ip = null;
            // Host names are resolved and the first address returned is used; a literal address is
            // parsed directly.
            if (!Util.IsIP(mHost))
            {
                IPHostEntry hostInfo = Dns.GetHostEntry(mHost);
                ip = hostInfo.AddressList[0];
            }
            else
            {
                ip = IPAddress.Parse(mHost);
            }
            IPEndPoint ipEnd = new IPEndPoint(ip, (int)mPort);

            mSocket.Connect(ipEnd);
        }
        catch (Exception e)
        {
            // Any failure while resolving or connecting is reported only as a connect error; the
            // thread ends without a disconnect report.
            mSocket.Close();
            mHandler.OnConnectError(mId, e.Message);
            GLogger.LogError("network", "connect error " + e.Message);
            return;
        }

        mHandler.OnSocketConnect(mId);
        mBuffer = new NetWorkBuffer();
        while (mSocket.Connected)
        {
            try
            {
                // At most the free room of the ring, which keeps one byte free so that full and
                // empty differ.
                int size = mSocket.Receive(mBuffer.receiveOnceBuff, 0, NetWorkBuffer.kBuffSize - 1 - mBuffer.GetDataSize(), SocketFlags.None);
                if (size > 0)
                {
                    if (size > NetWorkBuffer.kBuffSize)
                    {
                        GLogger.LogError("network", "数据包大小超出范围");
                        continue;
                    }

                    mBuffer.WriteData(size);
                    ReadBuf(mBuffer);
                }
                else
                {
                    // Receive returns 0 when the peer has closed the connection.
                    GLogger.LogInformation(1, "network", "Network package receive 0 size");
                    break;
                }

            }
            catch (Exception)
            {
                // Also reached when Close, called from another thread, makes the blocked Receive
                // throw.
                if (mSocket != null)
                {
                    mSocket.Close();
                }
                break;
            }
        }

        // Cleared before the disconnect report, so Connected returns false once that report is
        // made.
        mNetworkThread = null;
        mSocket = null;
        mHandler.OnSocketDisconnect(mId);
    }

    public void Send(NetPackage package)
    {
        GLogger.LogInformation(2, "network", "send package id=" + package.Id);
        // The network thread clears mSocket when it ends, so each call reads it once.
        Socket socket = mSocket;
        if (socket != null && socket.Connected)
        {
            byte[] data = package.GetBytes();
            // The socket is passed as state so the callback ends the send on it even if mSocket
            // has since been cleared.
            socket.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(SendCallback), socket);
        }
    }

    public void Close()
    {
        Socket socket = mSocket;
        if (socket != null)
        {
            socket.Close();
        }
    }

    public bool Connected()
    {
        Socket socket = mSocket;
        if (socket != null && socket.Connected)
        {
            return true;
        }

        return false;
    }

    //保证了获取本次逻辑最大数据量，保证处理了足够的数据
    void ReadBuf(NetWorkBuffer buff)
    {
        NetPackage package = new NetPackage();

        // A positive result is taken as one package read from the ring; the method then recurses,
        // one level per package, until parsing yields nothing.
        int dataSize = package.InitWithNetBytes(buff);
        if (dataSize > 0)
        {
            GLogger.LogInformation(2, "network", "ReceiveCallback Package.Id = " + package.Id + " dataSize " + dataSize);
            
            // Called on the network thread, not Unity's main thread.
            mHandler.OnReceivePackage(mId, package);

            ReadBuf(buff);
        }
    }

    void SendCallback(IAsyncResult result)
    {
        try
        {
            ((Socket)result.AsyncState).EndSend(result);
            GLogger.LogInformation(2, "network", "send complete");
        }
        catch (Exception)
        {
            // A failed send is only logged; the request then waits for a reply or a disconnect.
            GLogger.LogInformation(2, "network", "send failed");
        }
    }
};
