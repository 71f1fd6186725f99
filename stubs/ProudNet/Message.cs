// Stands in for ProudNet's Message (Nettention.Proud): the byte buffer one RMI call is marshaled
// into and read back from. Layout: the RmiID first (int32), then each argument as Marshaler writes
// it; all numbers little-endian.
using System;
using System.Collections.Generic;

namespace Nettention.Proud
{
    public class Message
    {
        private readonly List<byte> _data;
        private int _readOffset;

        public Message()
        {
            _data = new List<byte>();
        }

        public Message(byte[] data)
        {
            _data = new List<byte>(data);
        }

        public bool SimplePacketMode { get; set; }

        /// <summary>
        /// Where the next read starts; a stub puts it back when a message is not one of its own.
        /// </summary>
        public int ReadOffset
        {
            get { return _readOffset; }
            set { _readOffset = value; }
        }

        public int Length
        {
            get { return _data.Count; }
        }

        /// <summary>
        /// Set once a read wanted more bytes than were left.
        /// </summary>
        public bool ReadFailed { get; private set; }

        public void Write(RmiID rmiID)
        {
            WriteBytes(BitConverter.GetBytes((int)rmiID));
        }

        public bool Read(out RmiID rmiID)
        {
            byte[] bytes;
            bool ok = ReadBytes(4, out bytes);
            rmiID = ok ? (RmiID)BitConverter.ToInt32(bytes, 0) : RmiID.RmiID_None;
            return ok;
        }

        public byte[] ToArray()
        {
            return _data.ToArray();
        }

        internal void WriteBytes(byte[] bytes)
        {
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            _data.AddRange(bytes);
        }

        internal void WriteRaw(byte[] bytes)
        {
            _data.AddRange(bytes);
        }

        /// <summary>
        /// Takes count bytes from the read offset; fails without moving when fewer remain.
        /// </summary>
        internal bool ReadBytes(int count, out byte[] bytes)
        {
            if (!ReadRaw(count, out bytes))
            {
                return false;
            }
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return true;
        }

        internal bool ReadRaw(int count, out byte[] bytes)
        {
            if (count < 0 || _readOffset + count > _data.Count)
            {
                bytes = null;
                ReadFailed = true;
                return false;
            }
            bytes = _data.GetRange(_readOffset, count).ToArray();
            _readOffset += count;
            return true;
        }

        public override string ToString()
        {
            return "Message(" + _data.Count + " bytes, read at " + _readOffset + ")";
        }
    }
}
