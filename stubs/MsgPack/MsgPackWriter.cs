// Stands in for the missing part of the MsgPack library (MsgPackWriter); the MessagePack package does the encoding.
using System.Buffers;
using System.IO;
using MessagePack;

namespace MsgPack
{
	public class MsgPackWriter
	{
		private delegate void WriteFn(ref MessagePackWriter w);

		private Stream m_Stream;
		private ArrayBufferWriter<byte> m_Buf = new ArrayBufferWriter<byte>();

		public MsgPackWriter(Stream strm)
		{
			m_Stream = strm;
		}

		// OldSpec: strings and byte arrays go out as raw (str), as this library's msgpack version did
		private void put(WriteFn fn)
		{
			MessagePackWriter w = new MessagePackWriter(m_Buf) { OldSpec = true };
			fn(ref w);
			w.Flush();
			m_Stream.Write(m_Buf.WrittenSpan);
			m_Buf.Clear();
		}

		public void WriteNil() { put((ref MessagePackWriter w) => w.WriteNil()); }
		public void WriteMapHeader(int count) { put((ref MessagePackWriter w) => w.WriteMapHeader(count)); }
		public void WriteArrayHeader(int count) { put((ref MessagePackWriter w) => w.WriteArrayHeader(count)); }
		public void Write(bool v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(byte v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(sbyte v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(short v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(ushort v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(int v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(uint v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(long v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(ulong v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(float v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(double v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(string v) { put((ref MessagePackWriter w) => w.Write(v)); }
		public void Write(byte[] v) { put((ref MessagePackWriter w) => w.Write(v)); }
	}
}
