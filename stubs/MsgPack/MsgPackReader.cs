// Stands in for the missing part of the MsgPack library (MsgPackReader); the MessagePack package does the decoding.
using System;
using System.Buffers;
using System.IO;
using MessagePack;

namespace MsgPack
{
	public class MsgPackReader
	{
		private byte[] m_Buf;
		private int m_Pos;
		private byte[] m_Raw;

		/// <summary>
		/// Copies the whole stream into memory at once, unlike the MsgPack library's reader, which
		/// takes bytes from the stream as each value is read.
		/// </summary>
		public MsgPackReader(Stream strm)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				strm.CopyTo(ms);
				m_Buf = ms.ToArray();
			}
		}

		public TypePrefixes Type { get; private set; }
		public uint Length { get; private set; }
		public int ValueSigned { get; private set; }
		public long ValueSigned64 { get; private set; }
		public uint ValueUnsigned { get; private set; }
		public ulong ValueUnsigned64 { get; private set; }
		public float ValueFloat { get; private set; }
		public double ValueDouble { get; private set; }

		// Reads the next value's header (and a raw value's bytes); fix types come back as their base prefix,
		// str8 and bin types (newer than TypePrefixes) as Raw16/Raw32
		public bool Read()
		{
			if (m_Pos >= m_Buf.Length)
				return false;
			MessagePackReader r = new MessagePackReader(new ReadOnlyMemory<byte>(m_Buf, m_Pos, m_Buf.Length - m_Pos));
			byte c = r.NextCode;
			Type = c < 0x80 ? TypePrefixes.PositiveFixNum : c >= 0xE0 ? TypePrefixes.NegativeFixNum
				: c < 0x90 ? TypePrefixes.FixMap : c < 0xA0 ? TypePrefixes.FixArray : c < 0xC0 ? TypePrefixes.FixRaw
				: c == 0xC4 || c == 0xC5 || c == 0xD9 ? TypePrefixes.Raw16 : c == 0xC6 ? TypePrefixes.Raw32 : (TypePrefixes)c;
			switch (r.NextMessagePackType)
			{
				case MessagePackType.Integer:
					if (c >= 0xCC && c <= 0xCF)
					{
						ValueUnsigned64 = r.ReadUInt64();
						ValueUnsigned = (uint)ValueUnsigned64;
					}
					else
					{
						ValueSigned64 = r.ReadInt64();
						ValueSigned = (int)ValueSigned64;
					}
					break;
				case MessagePackType.Float:
					if (c == 0xCA)
						ValueFloat = r.ReadSingle();
					else
						ValueDouble = r.ReadDouble();
					break;
				case MessagePackType.String:
					m_Raw = r.ReadStringSequence().Value.ToArray();
					Length = (uint)m_Raw.Length;
					break;
				case MessagePackType.Binary:
					m_Raw = r.ReadBytes().Value.ToArray();
					Length = (uint)m_Raw.Length;
					break;
				case MessagePackType.Array:
					Length = (uint)r.ReadArrayHeader();
					break;
				case MessagePackType.Map:
					Length = (uint)r.ReadMapHeader();
					break;
				default:
					r.Skip();
					break;
			}
			m_Pos += (int)r.Consumed;
			return true;
		}

		public int ReadValueRaw(byte[] buf, int offset, int count)
		{
			// Every call copies from the start of the value's bytes, which Read has already taken,
			// whereas the library's reader reads on from the stream; so a value read in several
			// calls gets its first bytes again.
			count = Math.Min(count, m_Raw.Length);
			Array.Copy(m_Raw, 0, buf, offset, count);
			return count;
		}
	}
}
