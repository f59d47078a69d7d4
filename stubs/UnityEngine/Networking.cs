// Stand-in for the engine's old networking messages: a writer that collects bytes and a reader
// that reads them back. Packed integers use 7 bits a byte, low bits first, the top bit set while
// more bytes follow.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class MessageBase
	{
		public virtual void Serialize(NetworkWriter writer) { }
		public virtual void Deserialize(NetworkReader reader) { }
	}

	public class NetworkWriter
	{
		readonly List<byte> bytes = new List<byte>();

		public void WritePackedUInt32(uint value)
		{
			while (value >= 0x80)
			{
				bytes.Add((byte)(value | 0x80));
				value >>= 7;
			}
			bytes.Add((byte)value);
		}

		public byte[] ToArray() => bytes.ToArray();
	}

	public class NetworkReader
	{
		readonly byte[] bytes;
		int pos;

		public NetworkReader(byte[] buffer) { bytes = buffer; }
		public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }

		public uint ReadPackedUInt32()
		{
			uint value = 0;
			for (int shift = 0; ; shift += 7)
			{
				byte b = bytes[pos++];
				value |= (uint)(b & 0x7f) << shift;
				if (b < 0x80) return value;
			}
		}
	}
}
