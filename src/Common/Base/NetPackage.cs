using System;
using System.IO;

namespace Common.Base
{
    /// <summary>
    /// One network package: a 12-byte header (int32 package id, int32 body size, int32 msg id, as
    /// BitConverter writes them) followed by the protobuf-net body.
    /// </summary>
    public class NetPackage
    {
        public const int kHeadSize = 12;

        private int mId;
        private int mMsgId;
        private byte[] mBody = new byte[0];

        public int Id
        {
            get { return mId; }
        }

        public int MsgId
        {
            get { return mMsgId; }
        }

        public void SetProtoData<T>(int id, T msg, int msgId)
        {
            mId = id;
            mMsgId = msgId;
            using (MemoryStream stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, msg);
                mBody = stream.ToArray();
            }
        }

        public T GetProtoData<T>()
        {
            using (MemoryStream stream = new MemoryStream(mBody))
            {
                return ProtoBuf.Serializer.Deserialize<T>(stream);
            }
        }

        public byte[] GetBytes()
        {
            byte[] data = new byte[kHeadSize + mBody.Length];
            BitConverter.GetBytes(mId).CopyTo(data, 0);
            BitConverter.GetBytes(mBody.Length).CopyTo(data, 4);
            BitConverter.GetBytes(mMsgId).CopyTo(data, 8);
            mBody.CopyTo(data, kHeadSize);
            return data;
        }

        // Returns the bytes consumed (header + body, so > 0 even for an empty body) once a whole package is buffered, else 0.
        public int InitWithNetBytes(NetWorkBuffer buffer)
        {
            if (buffer.GetDataSize() < kHeadSize)
            {
                return 0;
            }
            int size = buffer.GetPackageSize();
            if (buffer.GetDataSize() < kHeadSize + size)
            {
                return 0;
            }
            mId = buffer.GetPackageId();
            mMsgId = buffer.GetMsgId();
            mBody = buffer.ReadData(size);
            return kHeadSize + size;
        }
    }
}
