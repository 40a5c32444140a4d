/*
 * Converts loosely typed object graphs to MessagePack through MsgPackWriter, and reads them back
 * through MsgPackReader. The supported inputs are null, the listed primitives, strings, arrays,
 * dictionaries and arrays of key/value pairs. The results come back as boxed values, byte[],
 * object[] and Dictionary<object, object>. The public Pack and Unpack overloads only wrap streams
 * or byte arrays and hand off to one private recursive method for each direction. Both walk
 * depth-first: a container header carrying its element count is followed by exactly that many
 * nested values, so writer and reader stay aligned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace MsgPack
{
    /// <summary>
    /// オブジェクトをそのままシリアライズすることに特化したクラスです。
    /// </summary>
    public class BoxingPacker
    {
        /// <summary>
        /// Open generic KeyValuePair definition, compared against an array's element type so that
        /// an array of any KeyValuePair&lt;TKey, TValue&gt; is packed as a map rather than as an
        /// array.
        /// </summary>
        private static Type KeyValuePairDefinitionType;

        public BoxingPacker() { }

        static BoxingPacker()
        {
            // The definition is taken once from a closed type here, so Pack does not repeat this
            // reflection on every call.
            KeyValuePairDefinitionType = typeof(KeyValuePair<object, object>).GetGenericTypeDefinition();
        }

        /// <summary>
        /// オブジェクトをTypePrefixesに対応した形式でパックして書き込み。
        /// </summary>
        /// <param name="strm">出力ストリーム</param>
        /// <param name="o">書き込むオブジェクト</param>
        public void Pack(Stream strm, Object o)
        {
            // Neither the writer nor the stream is disposed here, so the stream stays open for the
            // caller after packing.
            MsgPackWriter writer = new MsgPackWriter(strm);
            Pack(writer, o);
        }

        /// <summary>
        /// オブジェクトをパックしてバイナリデータを生成。
        /// </summary>
        /// <param name="o">書き込むオブジェクト</param>
        /// <returns>パックされたバイナリデータ</returns>
        public byte[] Pack(Object o)
        {
            byte[] ret;
            using (MemoryStream strm = new MemoryStream())
            {
                Pack(strm, o);
                // ToArray is taken inside the using block, before the MemoryStream is disposed,
                // and returns a copy of everything written.
                ret = strm.ToArray();
            }
            return ret;
        }

        /// <summary>
        /// オブジェクトをTypePrefixesに対応した形式でパック。
        /// </summary>
        /// <param name="writer">出力ストリーム</param>
        /// <param name="o">書き込むオブジェクト</param>
        private void Pack(MsgPackWriter writer, Object o)
        {
            // Null is written as nil at any depth, including as a dictionary value or an array
            // element.
            if (o == null)
            {
                writer.WriteNil();
            }
            else
            {
                Type type = o.GetType();
                // IsPrimitive is also true for char, IntPtr and UIntPtr, which match none of the
                // branches below and reach the throw. Decimal is not primitive, so it reaches the
                // final throw instead.
                if (type.IsPrimitive)
                {
                    // Exact type matches on the boxed value, so each primitive goes to the writer
                    // overload of its own type.
                    if (type.Equals(typeof(Int32)))
                    {
                        writer.Write((Int32)o);
                    }
                    else if (type.Equals(typeof(UInt32)))
                    {
                        writer.Write((UInt32)o);
                    }
                    else if (type.Equals(typeof(Single)))
                    {
                        writer.Write((Single)o);
                    }
                    else if (type.Equals(typeof(Double)))
                    {
                        writer.Write((Double)o);
                    }
                    else if (type.Equals(typeof(Int64)))
                    {
                        writer.Write((Int64)o);
                    }
                    else if (type.Equals(typeof(UInt64)))
                    {
                        writer.Write((UInt64)o);
                    }
                    else if (type.Equals(typeof(Boolean)))
                    {
                        writer.Write((Boolean)o);
                    }
                    else if (type.Equals(typeof(Byte)))
                    {
                        writer.Write((Byte)o);
                    }
                    else if (type.Equals(typeof(SByte)))
                    {
                        writer.Write((SByte)o);
                    }
                    else if (type.Equals(typeof(Int16)))
                    {
                        writer.Write((Int16)o);
                    }
                    else if (type.Equals(typeof(UInt16)))
                    {
                        writer.Write((UInt16)o);
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }
                }
                else if (o is IDictionary)
                {
                    // IDictionary is tested before arrays and strings, so both Hashtable and
                    // Dictionary<K, V> take this path. Each key is written followed by its value,
                    // both recursively.
                    IDictionary dict = (IDictionary)o;
                    writer.WriteMapHeader(dict.Count);
                    // Enumerating as DictionaryEntry works through the non-generic IDictionary
                    // interface whatever the key and value types are.
                    foreach (DictionaryEntry entry in dict)
                    {
                        Pack(writer, entry.Key);
                        Pack(writer, entry.Value);
                    }
                }
                else if (type.IsArray)
                {
                    Array array = (Array)o;
                    Type elementType = type.GetElementType();
                    // For example, a KeyValuePair<string, int>[] of length 2 yields a map header
                    // of 2, then key, value, key, value.
                    if (elementType.IsGenericType && elementType.GetGenericTypeDefinition().Equals(KeyValuePairDefinitionType))
                    {
                        //Dictionary
                        PropertyInfo keyProp = elementType.GetProperty("Key");
                        PropertyInfo valueProp = elementType.GetProperty("Value");
                        // Key and Value are read by reflection because the pair's type arguments
                        // are known only at run time. Any other array is written as a plain array.
                        writer.WriteMapHeader(array.Length);
                        for (int i = 0; i < array.Length; i++)
                        {
                            Object pair = array.GetValue(i);
                            Pack(writer, keyProp.GetValue(pair, null));
                            Pack(writer, valueProp.GetValue(pair, null));
                        }
                    }
                    else
                    {
                        writer.WriteArrayHeader(array.Length);
                        for (int i = 0; i < array.Length; i++)
                        {
                            // Elements are boxed by GetValue and packed recursively, so jagged
                            // arrays and arrays of dictionaries nest.
                            Pack(writer, array.GetValue(i));
                        }
                    }
                }
                else if (o is string)
                {
                    writer.Write((string)o);
                }
                else
                {
                    // Types matching none of the branches above end up here, for example List<T>,
                    // decimal or any class.
                    throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// 入力ストリームからパックされたオブジェクトを取得してオブジェクトを構築。
        /// </summary>
        /// <param name="strm">入力ストリーム</param>
        /// <returns>構築したオブジェクト</returns>
        public Object Unpack(Stream strm)
        {
            // A new reader is created for each call and reads only one top-level value from the
            // stream.
            MsgPackReader reader = new MsgPackReader(strm);
            return Unpack(reader);
        }

        /// <summary>
        /// バイナリデータからパックされたオブジェクトを取得してオブジェクトを構築。
        /// </summary>
        /// <param name="buf">バイナリデータ</param>
        /// <param name="offset">パックされたオブジェクトを取得する始点バイト数</param>
        /// <param name="size">パックされたオブジェクトのでーたサイズ</param>
        /// <returns>構築したオブジェクト</returns>
        public Object Unpack(byte[] buf, int offset, int size)
        {
            Object ret;
            // This MemoryStream reads the given slice of buf directly without copying it. Any
            // bytes after the first value are ignored.
            using (MemoryStream strm = new MemoryStream(buf, offset, size))
            {
                ret = Unpack(strm);
            }
            return ret;
        }

        /// <summary>
        /// バイナリデータからパックされたオブジェクトを取得してオブジェクトを構築。
        /// </summary>
        /// <param name="buf">バイナリデータ</param>
        /// <returns>構築したオブジェクト</returns>
        public Object Unpack(byte[] buf)
        {
            // Unpacks the whole buffer, starting at offset 0.
            return Unpack(buf, 0, buf.Length);
        }

        /// <summary>
        /// オブジェクトを構築する内部メソッド
        /// </summary>
        /// <param name="reader">入力ストリーム</param>
        /// <returns>構築したオブジェクト</returns>
        private Object Unpack(MsgPackReader reader)
        {
            // Read returning false means the input ended, so a value cut short, even inside a
            // container, fails here.
            if (!reader.Read())
            {
                throw new FormatException();
            }
            switch (reader.Type)
            {
                case TypePrefixes.Int8:
                case TypePrefixes.Int16:
                case TypePrefixes.Int32:
                case TypePrefixes.PositiveFixNum:
                case TypePrefixes.NegativeFixNum:
                    // Fixnums and signed 8 to 32 bit values are all returned through the same
                    // ValueSigned property.
                    return reader.ValueSigned;
                case TypePrefixes.Int64:
                    return reader.ValueSigned64;
                case TypePrefixes.UInt8:
                case TypePrefixes.UInt16:
                case TypePrefixes.UInt32:
                    return reader.ValueUnsigned;
                case TypePrefixes.UInt64:
                    return reader.ValueUnsigned64;
                case TypePrefixes.True:
                    return true;
                case TypePrefixes.False:
                    return false;
                case TypePrefixes.Float:
                    return reader.ValueFloat;
                case TypePrefixes.Double:
                    return reader.ValueDouble;
                case TypePrefixes.Nil:
                    return null;
                case TypePrefixes.Raw16:
                case TypePrefixes.Raw32:
                case TypePrefixes.FixRaw:
                    // Length gives the byte count of the raw payload, which is copied into a new
                    // array and returned as byte[], not converted to a string.
                    byte[] ret_raw = new byte[reader.Length];
                    reader.ReadValueRaw(ret_raw, 0, ret_raw.Length);
                    return ret_raw;
                case TypePrefixes.Array16:
                case TypePrefixes.Array32:
                case TypePrefixes.FixArray:
                    // Length here counts elements. Each recursive Unpack consumes one complete
                    // value, including any nested container, so the next iteration starts at the
                    // next element.
                    object[] ret_array = new object[reader.Length];
                    for (int i = 0; i < ret_array.Length; i++)
                    {
                        ret_array[i] = Unpack(reader);
                    }
                    return ret_array;
                case TypePrefixes.Map16:
                case TypePrefixes.Map32:
                case TypePrefixes.FixMap:
                    // The count serves as the initial capacity. Dictionary.Add throws on a
                    // duplicate key, and a nil key, which unpacks to null, makes Add throw
                    // ArgumentNullException.
                    Dictionary<Object, Object> ret_dic = new Dictionary<object, object>((int)reader.Length);
                    int size = (int)reader.Length;
                    for (int i = 0; i < size; i++)
                    {
                        Object key = Unpack(reader);
                        Object value = Unpack(reader);
                        ret_dic.Add(key, value);
                    }
                    return ret_dic;
                default:
                    // Prefixes without a case above are rejected rather than skipped.
                    throw new FormatException();
            }
        }
    }
}
