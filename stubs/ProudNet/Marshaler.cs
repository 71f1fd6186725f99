// Stands in for ProudNet's Marshaler (Nettention.Proud): writes each RMI argument into a Message
// and reads it back. Wire form (the stand-in server reads and writes the same): int, HostID as
// int32; ushort as uint16; long as int64; float as IEEE single; bool as one byte (0/1); string as
// int32 byte count then UTF-8 bytes; List<T> as int32 count then the items; Vector3 as three floats
// (MarshalerUnity.cs).
// All numbers little-endian. A Read that runs past the end returns false and leaves a default.
// Not static, so the project's own marshalers can derive from it and add their types.
using System;
using System.Collections.Generic;
using System.Text;

namespace Nettention.Proud
{
    public partial class Marshaler
    {
        public static void Write(Message msg, int value)
        {
            msg.WriteBytes(BitConverter.GetBytes(value));
        }

        public static bool Read(Message msg, out int value)
        {
            byte[] bytes;
            bool ok = msg.ReadBytes(4, out bytes);
            value = ok ? BitConverter.ToInt32(bytes, 0) : 0;
            return ok;
        }

        public static void Write(Message msg, ushort value)
        {
            msg.WriteBytes(BitConverter.GetBytes(value));
        }

        public static bool Read(Message msg, out ushort value)
        {
            byte[] bytes;
            bool ok = msg.ReadBytes(2, out bytes);
            value = ok ? BitConverter.ToUInt16(bytes, 0) : (ushort)0;
            return ok;
        }

        public static void Write(Message msg, long value)
        {
            msg.WriteBytes(BitConverter.GetBytes(value));
        }

        public static bool Read(Message msg, out long value)
        {
            byte[] bytes;
            bool ok = msg.ReadBytes(8, out bytes);
            value = ok ? BitConverter.ToInt64(bytes, 0) : 0L;
            return ok;
        }

        public static void Write(Message msg, float value)
        {
            msg.WriteBytes(BitConverter.GetBytes(value));
        }

        public static bool Read(Message msg, out float value)
        {
            byte[] bytes;
            bool ok = msg.ReadBytes(4, out bytes);
            value = ok ? BitConverter.ToSingle(bytes, 0) : 0f;
            return ok;
        }

        public static void Write(Message msg, bool value)
        {
            msg.WriteRaw(new byte[] { value ? (byte)1 : (byte)0 });
        }

        public static bool Read(Message msg, out bool value)
        {
            byte[] bytes;
            bool ok = msg.ReadRaw(1, out bytes);
            value = ok && bytes[0] != 0;
            return ok;
        }

        public static void Write(Message msg, HostID value)
        {
            Write(msg, (int)value);
        }

        public static bool Read(Message msg, out HostID value)
        {
            int number;
            bool ok = Read(msg, out number);
            value = (HostID)number;
            return ok;
        }

        public static void Write(Message msg, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Write(msg, bytes.Length);
            msg.WriteRaw(bytes);
        }

        public static bool Read(Message msg, out string value)
        {
            value = string.Empty;
            int start = msg.ReadOffset;
            int length;
            byte[] bytes;
            if (!Read(msg, out length) || !msg.ReadRaw(length, out bytes))
            {
                msg.ReadOffset = start;
                return false;
            }
            value = Encoding.UTF8.GetString(bytes);
            return true;
        }

        public static void Write(Message msg, List<int> values)
        {
            Write(msg, values == null ? 0 : values.Count);
            if (values == null)
            {
                return;
            }
            for (int i = 0; i < values.Count; i++)
            {
                Write(msg, values[i]);
            }
        }

        public static bool Read(Message msg, out List<int> values)
        {
            values = new List<int>();
            int count;
            if (!Read(msg, out count) || count < 0)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                int value;
                if (!Read(msg, out value))
                {
                    return false;
                }
                values.Add(value);
            }
            return true;
        }

        public static void Write(Message msg, List<string> values)
        {
            Write(msg, values == null ? 0 : values.Count);
            if (values == null)
            {
                return;
            }
            for (int i = 0; i < values.Count; i++)
            {
                Write(msg, values[i]);
            }
        }

        public static bool Read(Message msg, out List<string> values)
        {
            values = new List<string>();
            int count;
            if (!Read(msg, out count) || count < 0)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                string value;
                if (!Read(msg, out value))
                {
                    return false;
                }
                values.Add(value);
            }
            return true;
        }
    }
}

namespace Proud
{
    /// <summary>
    /// The bare name two generated files write for Nettention.Proud.Marshaler.
    /// </summary>
    public class Marshaler : Nettention.Proud.Marshaler
    {
    }
}
