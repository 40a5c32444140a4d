/*
 * Turns a request's post fields into a MessagePack map and decodes MessagePack responses for the
 * network objects derived from it. makePostData resets the field dictionary and lets the subclass
 * fill it through the addPostData overloads during createPostData. It then writes each key and
 * value with the recursive postDataWriteObject, signs the bytes, and either RC4-encrypts them or
 * returns them as a UTF-8 string. On the response side, createResponseObj decrypts the text,
 * splits off a signature line and checks it, then reads a length-prefixed MessagePack header. Any
 * bytes after the header become the payload, which GetResponseBytesData and GetResponseStringData
 * expose and an optional deserializer receives.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using MsgPack;
using UnityEngine;

// レスポンスに　MsgPack　を使うもの用
namespace Network
{
	public abstract class ObjMsgPack : ObjBase
	{
		/// <summary>
		/// Holds fields only from the reset in makePostData until they are serialized, so the
		/// addPostData overloads must be called from createPostData; a repeated key throws because
		/// Dictionary.Add rejects duplicates.
		/// </summary>
		private Dictionary<string, object> m_MsgPackWriter;
		/// <summary>
		/// Stays null until a response with a non-empty body after its header arrives, and a later
		/// failed response does not clear it.
		/// </summary>
		private byte[] m_ResponseMsgPack;
		private MsgPack.ObjectPacker m_MsgPacker = new MsgPack.ObjectPacker();
		
		protected ObjMsgPack(){}
		
		protected sealed override void addPostData(string propertyName, bool bValue)
		{
			m_MsgPackWriter.Add(propertyName, bValue);
		}

		protected sealed override void addPostData(string propertyName, ulong ulValue)
		{
			m_MsgPackWriter.Add(propertyName, ulValue);
		}

		protected sealed override void addPostData(string propertyName, long lValue)
		{
			m_MsgPackWriter.Add(propertyName, lValue);
		}
		
		protected sealed override void addPostData(string propertyName, int iValue)
		{
			m_MsgPackWriter.Add(propertyName, iValue);
		}

		protected sealed override void addPostData(string propertyName, double dValue)
		{
			m_MsgPackWriter.Add(propertyName, dValue);
		}

		protected sealed override void addPostData(string propertyName, decimal value)
		{
			m_MsgPackWriter.Add(propertyName, value);
		}
		
		protected sealed override void addPostData(string propertyName, string value)
		{
			m_MsgPackWriter.Add(propertyName, value);
		}
		
		/// <summary>
		/// Unlike the sealed typed overloads, this one is not an override; postDataWriteObject
		/// decides at write time how arrays, lists or structured values are encoded.
		/// </summary>
		protected void addPostData(string propertyName, object value)
		{
			m_MsgPackWriter.Add(propertyName, value);
		}

		// NOTE:
		// ObjMsgPackではsignatureに余分な文字を添えるので
		// GetPostData()は引数にポインタを用意する
		// GetResponseData()は文字列を返しているので
		// こちらでうまく隠蔽できなかった
		protected sealed override string makePostData(out string signature)
		{
			byte[] result = null;
			// A new dictionary on each call, so fields from a previous request are never carried
			// into this one.
			m_MsgPackWriter = new Dictionary<string, object>();
			
			createPostData();			
			
			using (MemoryStream stream = new MemoryStream())
			{
				MsgPackWriter writer = new MsgPackWriter(stream);
				// The map header needs the entry count before any entry, which is why fields are
				// first gathered in the dictionary instead of being written as they are added.
				writer.WriteMapHeader(m_MsgPackWriter.Count);
				foreach (KeyValuePair<string, object> p in m_MsgPackWriter)
				{
					writer.Write(p.Key);

					object value = p.Value;
					
					postDataWriteObject(writer, value);
				}
			
				result = stream.ToArray();
			}
			
			// フィールドのキャッシュをクリア
			MsgPack.ReflectionCache.Clear();
			
			if (result == null)
			{
				signature = null;
				return null;
			}
			
			// 暗号化文字列を返却
			signature = createSignature(result);
			if (isEncrypt()) {
				return Common.Utility.EncryptRc4FromBytes (result, getRc4Key ());
			}
				
			// 本当は生ByteでPostしたほうがいいが...
			return Encoding.UTF8.GetString (result);
		}
		
		/**
		 * goで(objMsgPackStruct.go)自動生成しているコードはstringをByteとして送っている
		 * documentにも記載が見当たらないので、
		 * ここでそろえておく
		 */
		private void postDataWriteObject(MsgPackWriter writer, object o)
		{
			// nullの場合
			if (o == null)
			{
				writer.WriteNil();
				return;
			}
			
			// Branches are tried in order: null, primitives, strings, arrays, generic lists, then
			// any other object as a field map; each branch returns, so a value is written once.
			System.Type type = o.GetType();

			// 値型の場合
			if (type.IsPrimitive)
			{
				// C#では数値型だけ明示的なキャストが必要
				if(type.Equals(typeof(int))) {
					writer.Write((int)o);
				}
				else if(type.Equals(typeof(float))) {
					writer.Write((float)o);
				}
				else if(type.Equals(typeof(double))) {
					writer.Write((double)o);
				}
				else if(type.Equals(typeof(long))) {
					writer.Write((long)o);
				}
				else if(type.Equals(typeof(ulong))) {
					writer.Write((ulong)o);
				}
				else if(type.Equals(typeof(bool))) {
					writer.Write((bool)o);
				}
				else {
					// Primitive types other than the six listed, such as byte, short, char or
					// uint, are written as nil; a short field holding 5 therefore arrives as nil.
					writer.WriteNil();
				}
				return;
			}
			
			// string型の場合はByteに変換
			if (type.Equals(typeof(string))) {
				// Only values come through here, so map keys written with writer.Write(string) do
				// not get this byte conversion.
				writer.Write(Encoding.UTF8.GetBytes((string)o));
				return;
			}
			
			// 配列型の場合
			if (type.IsArray)
			{
				// 配列分回す
				System.Array array = (System.Array)o;
				// Each element goes back through this method, so nested arrays and arrays of
				// objects follow the same rules.
				writer.WriteArrayHeader (array.Length);
				for (int i = 0; i < array.Length; ++i)
				{
					object value = array.GetValue (i);
					postDataWriteObject (writer, value);
				}
				return;
			}
			
			// Generitc型の場合
			if (type.IsGenericType) {
				FieldInfo field;
				
				// Reads the private _size and _items fields that List<T> has and writes only the
				// first _size items as an array, e.g. a list of 3 items with capacity 4 gives a
				// 3-element array; if _items is not an array, the value falls through to the field
				// map below.
				ReflectionCacheEntry entry = ReflectionCache.Lookup (type);
				
				// _sizeを取り出す
				entry.FieldMap.TryGetValue ("_size", out field);
				int writeNum = (int)field.GetValue (o);
				
				// _itemsを取り出す
				entry.FieldMap.TryGetValue ("_items", out field);
				object items = field.GetValue (o);
				
				// _itemsがArrayならSizeだけを書き出したい
				if(items.GetType().IsArray)
				{
					postDataWriteArray (writer, (System.Array)items, writeNum);
					return;
				}
			}
			
			// それ以外か処理が出来ないならreflectionで全部書き出す
			ReflectionCacheEntry entryReflection = ReflectionCache.Lookup (type);
			
			// Any other object becomes a map from field name to value, using the cached field
			// list, with each value written recursively.
			writer.WriteMapHeader (entryReflection.FieldMap.Count);
			foreach (KeyValuePair<string, FieldInfo> pair in entryReflection.FieldMap)
			{
				writer.Write (pair.Key);
				object value = pair.Value.GetValue (o);
				
				// これ以下再帰的な処理だぜ
				
				// インターフェースかつnullではない場合
				if(pair.Value.FieldType.IsInterface && value != null) {
					writer.WriteArrayHeader(2); // 配列長2固定
					writer.Write(value.GetType().FullName);
				}
				
				postDataWriteObject (writer, value);
			}
		}
		
		// writeNumで指定した長さだけをMapで書き出す
		private void postDataWriteArray(MsgPackWriter writer, System.Array ary, int writeNum)
		{
			// Writes only the first writeNum elements; for a list, _size never exceeds the backing
			// array length, so GetValue stays in range.
			writer.WriteArrayHeader (writeNum);
			for (int i = 0; i < writeNum; i++) {
				object value = ary.GetValue (i);
				postDataWriteObject (writer, value);
			}
		}
		
		public byte[] GetResponseBytesData()
		{
			return m_ResponseMsgPack;
		}
		
		public sealed override string GetResponseStringData()
		{
			// Gives an empty string instead of null when no payload has been stored; otherwise it
			// decodes the payload as UTF-8, which is how the debug log below prints responses.
			if (m_ResponseMsgPack == null) {
				return string.Empty;
			}
			
			return Encoding.UTF8.GetString (m_ResponseMsgPack);
		}
		
		// MsgPack専用にoverride
		// -------------------------------------------------------------------------
		protected sealed override void createResponseObj(string responseData, out IResponseObj response, out IDeserializer deserializer)
		{
			// Stays null on every error path and when the body has no payload after the header.
			deserializer = null;

			// Ids set here are 2 for decryption, framing, header-size and header-unpack failures
			// and 3 for a signature mismatch; otherwise the id comes from the unpacked header, and
			// any nonzero value counts as an error.
			ResponseObj<byte[]> oResponse = new ResponseObj<byte[]>();
			byte[] sourceHeader = null;
			string error = null;
			
			// 複合化
			byte[] decryptBytes = null;
			try {
				// A failure here sets error, which skips all further parsing.
				decryptBytes = Common.Utility.DecryptRc4ToBytes(responseData, getRc4Key());
			} catch (System.Exception e) {
				oResponse.SetId(2);
				oResponse.SetDescription(e.Message);
				error = "Common.Utility.DecryptRc4 Errror " + e.Message + "\nresponseData" + responseData;
			}
			
			if (error == null)
			{
				byte[] aTop;
				
				// The decrypted layout is the signature text, a line break (LF or CRLF), then the
				// framed body; e.g. abc, CRLF, body gives aTop = abc and sourceHeader = body.
				splitByte(out aTop, out sourceHeader, decryptBytes);
				
				string recvSignature = (aTop != null) ? Encoding.UTF8.GetString(aTop) : string.Empty;
				
				// sourceHeader is null when there is no line break or nothing follows it; the
				// whole decrypted text then goes into the log message.
				if( sourceHeader == null ) {
					oResponse.SetId(2);
					error = "error unknown ";
					error += Encoding.UTF8.GetString (decryptBytes);
				}
				else
				{
					// 署名一致確認
					string md5Signature = createSignature(sourceHeader);
					if( recvSignature.CompareTo(md5Signature) != 0 ) {
						oResponse.SetId(3);
						error = "RES:"+recvSignature+" CMP:"+md5Signature;
						oResponse.SetDescription(error);
					}
					else
					{
						// The header length is a 4-byte little-endian prefix; on big-endian hosts
						// those bytes are reversed in place, which is why this step comes after
						// the signature check.
						if(!System.BitConverter.IsLittleEndian)
						{
							System.Array.Reverse(sourceHeader, 0, 4);
						}
						
						uint headerSize = System.BitConverter.ToUInt32(sourceHeader, 0);
						if( headerSize <= 0 )
						{
							oResponse.SetId(2);
							error = "HeaderSize Error!!";
							oResponse.SetDescription(error);
						}
						else
						{
							// ヘッダーだけを取り出すためにコピー
							byte[] headerData = new byte[headerSize];
							// Header bytes sit right after the prefix: with a prefix of 10, they
							// are bytes 4 to 13.
							System.Array.Copy (sourceHeader, 4, headerData, 0, (int)headerSize);

							// ヘッダー部分をデシリアライズ
							try {
								oResponse.SetHeader(m_MsgPacker.Unpack<ResponseObj<byte[]>.Header>(headerData));
							} catch (System.Exception e) {
								oResponse.SetId(2);
								oResponse.SetDescription(e.Message);
								error = "MsgPack " + e.Message;
							}
							
							if (error == null)
							{
								// ResIDが0以外の場合、エラー
								if( oResponse.GetId() != 0 ) {
									error = "ResId:" + oResponse.GetId();
								}
								else
								{
									// 本体マップ部分
									int msgPackSize = sourceHeader.Length - (int)(4 + headerSize);
									if( msgPackSize > 0 )
									{
										m_ResponseMsgPack = new byte[msgPackSize];
										System.Array.Copy (sourceHeader, 4+(int)headerSize, m_ResponseMsgPack, 0, msgPackSize);

										// Deserializerにわたすデータ
										oResponse.SetData(m_ResponseMsgPack);

										// resDataのオプション部分(配列意外)をDeserializer生成
										deserializer = createDeserializer();
										if( deserializer != null && m_ResponseMsgPack != null ) {
											deserializer.SetData (m_ResponseMsgPack);
										}
									}
								}
							}
						}
					}
				}
			}
			
			response = oResponse;
			
			// The response is logged only in debug builds.
			if(Debug.isDebugBuild)
			{
				if(error != null)
					DebugLog.Print("error " + getURI() + " " + error, DebugLog.ECategory.NETWORK);
				else
					DebugLog.Print(GetResponseStringData() + " \nURL=" + getURI(), DebugLog.ECategory.NETWORK);
			}
		}
		
		/// <summary>
		/// Splits srcData at the first LF or CRLF: dest00 gets the bytes before it and dest01 the
		/// bytes after it; each stays null when its side is empty, and both stay null when there is
		/// no line break. E.g. for a, b, CR, LF, x, y, z: i = 2, split = 2, dest00 = ab and dest01
		/// = 7 - 2 - 2 = 3 bytes, xyz.
		/// </summary>
		private void splitByte(out byte[] dest00, out byte[] dest01, byte[] srcData)
		{
			dest00 = null;
			dest01 = null;
			
			int i = 0;
			int size = srcData.Length;
			int split = -1;
			for(; i < size; i++)
			{
				if(srcData[i] == '\n')
				{
					split = 1;
					break;
				}
				else
				if(i+1 < size)
				{
					if(srcData[i] == '\r')
					{
						if(srcData[i+1] == '\n')
						{
							split = 2;
							break;
						}
					}
				}
			}
			
			if( split == -1 )
			{
				return;
			}
			
			int srcLen = i;
			if( srcLen > 0 )
			{
				dest00 = new byte[srcLen];
				System.Array.Copy (srcData, 0, dest00, 0, srcLen);
			}
			
			srcLen = size - i - split;
			if( srcLen > 0 )
			{
				dest01 = new byte[srcLen];
				System.Array.Copy(srcData, (i+split), dest01, 0, srcLen);
			}
		}
	}
}
