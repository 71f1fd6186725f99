// Stands in for ProudNet's Marshaler (Nettention.Proud), the part for the engine's types: a Vector3
// as three floats (x, y, z).
using UnityEngine;

namespace Nettention.Proud
{
    public partial class Marshaler
    {
        public static void Write(Message msg, Vector3 value)
        {
            Write(msg, value.x);
            Write(msg, value.y);
            Write(msg, value.z);
        }

        public static bool Read(Message msg, out Vector3 value)
        {
            float x, y, z;
            bool ok = Read(msg, out x) & Read(msg, out y) & Read(msg, out z);
            value = new Vector3(x, y, z);
            return ok;
        }
    }
}
