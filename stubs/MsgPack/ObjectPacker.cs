// Stands in for the missing part of the MsgPack library (ObjectPacker): objects as maps of their fields
// (ReflectionCache), arrays and lists as arrays; the MessagePack package does the encoding and decoding.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using MessagePack;
using MessagePack.Formatters;

namespace MsgPack
{
	public class ObjectPacker
	{
		public byte[] Pack(object o)
		{
			ArrayBufferWriter<byte> buf = new ArrayBufferWriter<byte>();
			MessagePackWriter w = new MessagePackWriter(buf) { OldSpec = true };
			pack(ref w, o);
			w.Flush();
			return buf.WrittenSpan.ToArray();
		}

		public T Unpack<T>(byte[] buf)
		{
			MessagePackReader r = new MessagePackReader(buf);
			return (T)unpack(ref r, typeof(T));
		}

		private void pack(ref MessagePackWriter w, object o)
		{
			if (o == null) { w.WriteNil(); return; }
			Type type = o.GetType();
			if (type.IsEnum) o = Convert.ChangeType(o, Enum.GetUnderlyingType(type));
			switch (o)
			{
				case bool v: w.Write(v); return;
				case float v: w.Write(v); return;
				case double v: w.Write(v); return;
				case ulong v: w.Write(v); return;
				case char v: w.Write(v); return;
				case string v: w.Write(v); return;
				case IList list:
					w.WriteArrayHeader(list.Count);
					foreach (object item in list) pack(ref w, item);
					return;
			}
			if (o.GetType().IsPrimitive) { w.Write(Convert.ToInt64(o)); return; }
			IDictionary<string, FieldInfo> fields = ReflectionCache.Lookup(type).FieldMap;
			w.WriteMapHeader(fields.Count);
			foreach (KeyValuePair<string, FieldInfo> p in fields)
			{
				w.Write(p.Key);
				pack(ref w, p.Value.GetValue(o));
			}
		}

		// Tolerant as a client: unknown keys and values of the wrong kind are skipped, numbers convert
		// between widths, str and bin both read as string
		private object unpack(ref MessagePackReader r, Type type)
		{
			object def = type.IsValueType ? Activator.CreateInstance(type) : null;
			if (r.TryReadNil()) return def;
			if (type == typeof(object)) return readPrimitive(ref r);
			MessagePackType kind = r.NextMessagePackType;
			if (type.IsArray || typeof(IList).IsAssignableFrom(type))
			{
				if (kind != MessagePackType.Array) { r.Skip(); return def; }
				int n = r.ReadArrayHeader();
				Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList list = type.IsArray ? Array.CreateInstance(elem, n) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < n; i++)
				{
					object v = unpack(ref r, elem);
					if (type.IsArray) list[i] = v; else list.Add(v);
				}
				return list;
			}
			if (kind == MessagePackType.Map)
			{
				IDictionary<string, FieldInfo> fields = ReflectionCache.Lookup(type).FieldMap;
				object o = Activator.CreateInstance(type, true);
				int n = r.ReadMapHeader();
				for (int i = 0; i < n; i++)
				{
					FieldInfo field;
					if (fields.TryGetValue(toString(readPrimitive(ref r)), out field))
						field.SetValue(o, unpack(ref r, field.FieldType));
					else
						r.Skip();
				}
				return o;
			}
			if (kind == MessagePackType.Array || kind == MessagePackType.Map) { r.Skip(); return def; }
			object value = readPrimitive(ref r);
			if (type == typeof(string)) return toString(value);
			if (type.IsEnum) return Enum.ToObject(type, Convert.ChangeType(value, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture));
			return Convert.ChangeType(value is byte[] ? toString(value) : value, type, CultureInfo.InvariantCulture);
		}

		private object readPrimitive(ref MessagePackReader r)
		{
			return PrimitiveObjectFormatter.Instance.Deserialize(ref r, MessagePackSerializerOptions.Standard);
		}

		private string toString(object value)
		{
			return value is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
