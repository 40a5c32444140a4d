/*
 * First-byte markers of the MessagePack format. The fixed forms pack data into the marker itself.
 * PositiveFixNum covers 0x00 to 0x7F, and NegativeFixNum covers 0xE0 to 0xFF, meaning -32 to -1.
 * FixMap and FixArray keep a count in their low 4 bits, and FixRaw keeps a length in its low 5
 * bits.
 */
namespace MsgPack
{
	public enum TypePrefixes : byte
	{
		PositiveFixNum =     0x00,
		NegativeFixNum =     0xE0,
		Nil =                0xC0,
		False =              0xC2,
		True =               0xC3,
		Float =              0xCA,
		Double =             0xCB,
		UInt8 =              0xCC,
		UInt16 =             0xCD,
		UInt32 =             0xCE,
		UInt64 =             0xCF,
		Int8 =               0xD0,
		Int16 =              0xD1,
		Int32 =              0xD2,
		Int64 =              0xD3,
		Raw16 =              0xDA,
		Raw32 =              0xDB,
		Array16 =            0xDC,
		Array32 =            0xDD,
		Map16 =              0xDE,
		Map32 =              0xDF,
		FixRaw =             0xA0,
		/// <summary>
		/// For example, a three-element array starts with 0x90 | 3, which is 0x93.
		/// </summary>
		FixArray =           0x90,
		FixMap =             0x80
	}
}
