/*
 * Turns a tree of typed nodes into a flat byte array and back, handing the bytes to
 * AppSystem.Control's write and load queues. createDataList is the hook that fills m_DataList.
 * Write runs WriteInit on every node to compute sizes, allocates one array of the summed size and
 * writes the nodes back to back. loadSuccess reads them in the same order, calls ReadSuccess on
 * each and then Reflection on all. A node with a header starts with its 4-byte total size followed
 * by its header children, while fixed-size values have no header. Multi-byte values go through
 * BitConverter, so they use the platform's byte order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

namespace Common
{
	//バイナリiO基底クラス
	public abstract class BinIO {
		//データ基底
		protected abstract class Data {
			//パケット基底
			protected abstract class PacketBase
			{
				protected PacketBase(){}
			}

			//パケット
			protected class Packet<T> : PacketBase
			{
				/// <summary>
				/// Boxes a value so the untyped setData/getData overrides can cast the PacketBase
				/// back to their own value type; SetData and GetData check the type before building
				/// one.
				/// </summary>
				private T m_Value;
				public Packet() {}
				public Packet(T value) { m_Value = value; }
				//値設定
				public void SetValue(T value) { m_Value = value; }
				//値取得
				public T GetValue() { return m_Value; }
			}

			//コンストラクタ
			public Data() {
				// A new node has a header and no children, and its sizes stay 0 until WriteInit
				// fills them.
				m_CildDataList = new List<Data>();
				m_HeaderChildDataList = new List<Data>();
				m_ChildDataSize = 0;
				m_HeaderChildDataSize = 0;
				m_ReadDataSize = 0;
				m_bHeader = true;
				m_bSuccess = true;
			}

			//データサイズ取得
			public uint GetSize() { return getHeaderSize() + getSize() + getChildDataSize(); }
			//データ読み込みサイズ
			public uint GetReadSize() { return m_ReadDataSize; }

			//初期化
			public void WriteInit() {
				// calcSize runs before the header children are initialised, so a node can first
				// store values such as a length into them. The sums below are what GetSize
				// reports, so WriteInit must come before GetSize and Write.
				writeInit();
				calcSize();

				foreach(var data in m_HeaderChildDataList) {
					data.WriteInit();
					m_HeaderChildDataSize += data.GetSize();
				}
				foreach(var data in m_CildDataList) {
					data.WriteInit();
					m_ChildDataSize += data.GetSize();
				}
			}

			//ファイル書き込み
			public bool Write(ref byte[] aData, uint index) {
				// Header layout is the total GetSize as 4 bytes, then each header child in order.
				// Example: a ValueString holding "abc" writes 12, then the length 3, then the
				// three bytes and one padding byte.
				if(m_bHeader) {
					Array.Copy(BitConverter.GetBytes(GetSize()), 0, aData, (int)index, (int)getHeaderCurrentSize());
					index += getHeaderCurrentSize();
					writeHeaderChildData(ref aData, index);
					index += getHeaderChildSize();
				}
				// The node's own payload and its body children are both written from the same
				// index, so the first child starts where the payload starts.
				write(ref aData, index);
				writeChildData(ref aData, index);
				return m_bSuccess;
			}

			//読み込み
			public bool Read(byte[] aData, uint index) {
				// Returns false when index is at or past the end, when a header's declared size
				// runs past the array, or when any child read fails.
				uint max = (uint)(aData.Length);
				if(index >= max) return false;
				if(m_bHeader) {
					// The stored size covers the whole node, header included. It becomes
					// GetReadSize, which callers add to skip to the next sibling, padding
					// included.
					m_ReadDataSize = (uint)BitConverter.ToInt32(aData, (int)index);
					if(index + m_ReadDataSize > max) return false;
					index += getHeaderCurrentSize();
					foreach(var data in m_HeaderChildDataList) {
						if(!data.Read(aData, index)) return false;
						index += data.GetReadSize();
						if(index > max) return false;
					}
				} else {
					// Headerless nodes have a fixed length, so their read size is the computed
					// GetSize.
					m_ReadDataSize = GetSize();
				}
				// Header children are read before readData so that readData can use them;
				// ValueString takes its byte length from header child 0.
				readInit();
				readData(aData, index);
				// Body children are read from the same index as readData, mirroring Write.
				foreach(var data in m_CildDataList) {
					if(!data.Read(aData, index)) return false;
					index += data.GetReadSize();
					if(index > max) return false;
				}
				return m_bSuccess;
			}

			//有効なデータか
			public bool IsEnableData() {
				// Checks header children (only when a header exists), then this node, then the
				// body children; the first invalid one makes the result false.
				if(m_bHeader) {
					foreach(var data in m_HeaderChildDataList) {
						if(!data.IsEnableData()) return false;
					}
				}
				if(!isEnableData()) return false;
				foreach(var data in m_CildDataList) {
					if(!data.IsEnableData()) return false;
				}
				return true;
			}
	
			//反映
			public void Reflection() {
				// Applies this node and then its body children; header children are not visited.
				reflection();
				foreach(var data in m_CildDataList) {
					data.Reflection();
				}
			}

			//値設定
			public void SetData<T>(T value) {
				// Rejects a value whose runtime type differs from getValueType, logging it and
				// clearing the success flag so that a later Write of this node returns false.
				// Example: SetData<int> on a ValueUInt fails because int is not uint.
				if(value.GetType() != getValueType()) {
					DebugLog.Print("SetData error Different Type", DebugLog.ECategory.IO);
					m_bSuccess = false;
					return;
				}
				setData(new Packet<T>(value));
			}

			//値取得
			public void GetData<T>(ref T value) {
				// The check uses the incoming value's runtime type, so value must be non-null; on
				// a mismatch value is left unchanged.
				if(value.GetType() != getValueType()) {
					DebugLog.Print("GetData error Different Type", DebugLog.ECategory.IO);
					m_bSuccess = false;
					return;
				}
				// getData fills the packet; the base getData leaves it at default(T).
				var packet = new Packet<T>();
				getData(packet);
				value = packet.GetValue();
			}

			//読み込み成功
			public virtual void ReadSuccess() {}

			//ヘッダーデータ追加
			protected void addHeaderChildData(Data data) { m_HeaderChildDataList.Add(data); }
			/// <summary>
			/// Adds one new node per member, in array order, through the member's CreateInstance.
			/// </summary>
			protected void addHeaderChildData(MemberBase[] aMember) { foreach(var member in aMember) addHeaderChildData(member.CreateInstance()); }

			//子データ追加
			protected void addChildData(Data data) { m_CildDataList.Add(data); }
			protected void addChildData(MemberBase[] aMember) { foreach(var member in aMember) addChildData(member.CreateInstance()); }
			//子データ挿入
			protected void insertChildData(Data data, int index) { m_CildDataList.Insert(index, data); }
			//子データの数
			protected int getNumChildData() { return m_CildDataList.Count; }
			//子データの削除
			protected void removeChildData(int index) { m_CildDataList.RemoveAt(index); }

			//ヘッダー子データ取得
			protected Data getHeaderChildData(int index) {
				// An index past the end returns null rather than throwing; a negative index still
				// throws from the list.
				if(index >= m_HeaderChildDataList.Count) return null;
				return m_HeaderChildDataList[index];
			}
			//子データ取得
			protected Data getChildData(int index) {
				if(index >= m_CildDataList.Count) return null;
				return m_CildDataList[index];
			}

			//ヘッダーサイズ取得
			protected uint getHeaderSize() { return getHeaderCurrentSize() + getHeaderChildSize(); }
			//実データ読み込みサイズ取得
			protected uint getReadSize() { return m_ReadDataSize - getHeaderSize(); }
			// 子データサイズ取得
			protected uint getChildDataSize() { return m_ChildDataSize; }
			//ヘッダー無し
			protected void disableHeader() { m_bHeader = false; }

			//値の型取得
			protected virtual Type getValueType() { return typeof(int); }
			//値設定
			protected virtual void setData(PacketBase packet) {}
			//値取得
			protected virtual void getData(PacketBase packet) {}

			// データサイズ取得
			protected virtual uint getSize() { return 0; }
			//サイズ計算
			protected virtual void calcSize() {}
			// 書き込み初期化
			protected virtual void writeInit() {}
			//ヘッダー書き込み
			protected virtual void writeHeader(ref byte[] aData, uint index) {}
			//書き込み
			protected virtual void write(ref byte[] aData, uint index) {}
			//読み込み初期化
			protected virtual void readInit() {}
			//読み込み
			protected virtual void readData(byte[] aData, uint index) {}
			//有効なデータか
			protected virtual bool isEnableData() { return true; }
			//反映
			protected virtual void reflection() {}
	
			//ヘッダーサイズ
			private uint getHeaderCurrentSize() { return (uint)(m_bHeader ? sizeof(int) : 0); }
			// 子データサイズ
			private uint getHeaderChildSize() { return m_HeaderChildDataSize; }
			//子ヘッダーデータの書き込み
			private void writeHeaderChildData(ref byte[] aData, uint index) {
				// index is a local copy advanced by each child's GetSize; the first failing child
				// stops the loop and marks this node as failed.
				foreach(var data in m_HeaderChildDataList) {
					if(!data.Write(ref aData, index)) {
						m_bSuccess = false;
						return;
					}
					index += data.GetSize();
				}
			}
			// 子データの書き込み
			private void writeChildData(ref byte[] aData, uint index) {
				// Same scheme as writeHeaderChildData, applied to the body children.
				foreach(var data in m_CildDataList) {
					if(!data.Write(ref aData, index)) {
						m_bSuccess = false;
						return;
					}
					index += data.GetSize();
				}
			}

			// 子データリスト
			private List<Data> m_CildDataList;
			/// <summary>
			/// Header children sit between the size prefix and the payload; body children start at
			/// the payload's index.
			/// </summary>
			private List<Data> m_HeaderChildDataList;
			// 子データサイズ
			private uint m_ChildDataSize;
			/// <summary>
			/// Both sums are filled by WriteInit and feed GetSize.
			/// </summary>
			private uint m_HeaderChildDataSize;
			// 読み込みデータサイズ
			private uint m_ReadDataSize;
			// ヘッダーの有無
			private bool m_bHeader;
			// 成功判定
			private bool m_bSuccess;
		}

		//文字列
		protected class ValueString : Data {
			public ValueString() {
				m_Str = string.Empty;
				m_Size = 0;
				// Header child 0 is the ValueUInt that holds the unpadded UTF-8 byte count.
				addHeaderChildData(new ValueUInt());
			}
			public ValueString(string str) {
				m_Str = str;
				m_Size = 0;
				addHeaderChildData(new ValueUInt());
			}
			private string m_Str;
			private uint m_Size;
			/// <summary>
			/// The UTF-8 bytes of m_Str, produced by calcSize and copied out by write.
			/// </summary>
			private byte[] m_aData;
			protected override Type getValueType() { return typeof(string); }
			protected override void setData(PacketBase packet) { m_Str = ((Packet<string>)(packet)).GetValue(); }
			protected override void getData(PacketBase packet) { ((Packet<string>)packet).SetValue(m_Str); }
			protected override uint getSize() { return m_Size; }
			protected override void calcSize() {
				m_aData = Encoding.UTF8.GetBytes(m_Str);
				m_Size = (uint)m_aData.Length;
				getHeaderChildData(0).SetData<uint>(m_Size);
				// Pads the payload to a multiple of 4. For 5 bytes r is 1, so 3 is added to give
				// 8; for 8 bytes r is 0 and nothing is added. The header keeps the unpadded count.
				var r = m_Size % sizeof(int);
				m_Size += r <= 0 ? 0 : (uint)(sizeof(int) - r);
			}
			protected override void write(ref byte[] aData, uint index) {
				// An empty string has no payload, so only the size prefix (8) and the zero length
				// are written.
				if(m_Size == 0) return;
				// Only the real bytes are copied, and the padding keeps whatever the target array
				// holds, which is zeros in the array BinIO.Write allocates.
				Array.Copy(m_aData, 0, aData, (int)index, m_aData.Length);
			}
			protected override void readData(byte[] aData, uint index) {
				// m_Size becomes the unpadded length here; the parent skips the padding by using
				// the stored total size.
				getHeaderChildData(0).GetData<uint>(ref m_Size);
				if(m_Size == 0) {
					m_Str = string.Empty;
					return;
				}
				var data = new byte[m_Size];
				Array.Copy(aData, (int)index, data, 0, (int)m_Size);
				m_Str = Encoding.UTF8.GetString(data);
			}
		}

		//値
		protected class Value : Data {
			/// <summary>
			/// Values drop the size prefix, so each one occupies exactly getSize bytes and Read
			/// takes its size from GetSize.
			/// </summary>
			public Value() { disableHeader(); }
		}
		//整数値
		protected class ValueInt : Value {
			private int m_Value;
			public ValueInt() { m_Value = 0; }
			public ValueInt(int value) { m_Value = value; }
			protected override Type getValueType() { return typeof(int); }
			protected override void setData(PacketBase packet) { m_Value = ((Packet<int>)(packet)).GetValue(); }
			protected override void getData(PacketBase packet) { ((Packet<int>)packet).SetValue(m_Value); }
			protected override uint getSize() { return sizeof(int); }
			protected override void write(ref byte[] aData, uint index) { Array.Copy(BitConverter.GetBytes(m_Value), 0, aData, (int)index, (int)getSize()); }
			protected override void readData(byte[] aData, uint index) { m_Value = BitConverter.ToInt32(aData, (int)index); }
		}
		//整数値
		protected class ValueUInt : Value {
			private uint m_Value;
			public ValueUInt() { m_Value = 0; }
			public ValueUInt(uint value) { m_Value = value; }
			protected override Type getValueType() { return typeof(uint); }
			protected override void setData(PacketBase packet) { m_Value = ((Packet<uint>)(packet)).GetValue(); }
			protected override void getData(PacketBase packet) { ((Packet<uint>)packet).SetValue(m_Value); }
			protected override uint getSize() { return sizeof(uint); }
			protected override void write(ref byte[] aData, uint index) { Array.Copy(BitConverter.GetBytes(m_Value), 0, aData, (int)index, (int)getSize()); }
			protected override void readData(byte[] aData, uint index) { m_Value = BitConverter.ToUInt32(aData, (int)index); }
		}

		//実数値
		protected class ValueDouble : Value {
			private double m_Value;
			public ValueDouble() { m_Value = 0.0; }
			public ValueDouble(double value) { m_Value = value; }
			protected override Type getValueType() { return typeof(double); }
			protected override void setData(PacketBase packet) { m_Value = ((Packet<double>)(packet)).GetValue(); }
			protected override void getData(PacketBase packet) { ((Packet<double>)packet).SetValue(m_Value); }
			protected override uint getSize() { return sizeof(double); }
			protected override void write(ref byte[] aData, uint index) { Array.Copy(BitConverter.GetBytes(m_Value), 0, aData, (int)index, (int)getSize()); }
			protected override void readData(byte[] aData, uint index) { m_Value = BitConverter.ToDouble(aData, (int)index); }
		}
	
		//byte値
		protected class ValueByte : Value {
			private byte m_Value;
			public ValueByte() { m_Value = 0; }
			public ValueByte(byte value) { m_Value = value; }
			protected override Type getValueType() { return typeof(byte); }
			protected override void setData(PacketBase packet) { m_Value = ((Packet<byte>)(packet)).GetValue(); }
			protected override void getData(PacketBase packet) { ((Packet<byte>)packet).SetValue(m_Value); }
			protected override uint getSize() { return (uint)sizeof(byte); }
			protected override void write(ref byte[] aData, uint index) { aData[index] = m_Value; }
			protected override void readData(byte[] aData, uint index) { m_Value = aData[index]; }
		}

		//ブール値
		protected class ValueBool : Value {
			private bool m_Value;
			public ValueBool() { m_Value = false; }
			public ValueBool(bool value) { m_Value = value; }
			protected override Type getValueType() { return typeof(bool); }
			protected override void setData(PacketBase packet) { m_Value = ((Packet<bool>)(packet)).GetValue(); }
			protected override void getData(PacketBase packet) { ((Packet<bool>)packet).SetValue(m_Value); }
			protected override uint getSize() { return (uint)sizeof(bool); }
			/// <summary>
			/// Written as 1 or 0 and read back with ToBoolean, which treats any nonzero byte as
			/// true.
			/// </summary>
			protected override void write(ref byte[] aData, uint index) { aData[index] = ((byte)(m_Value ? 1 : 0)); }
			protected override void readData(byte[] aData, uint index) { m_Value = BitConverter.ToBoolean(aData, (int)index); }
		}

		//short値
		protected class ValueShort : Value {
			private short m_Value;
			public ValueShort() { m_Value = 0; }
			public ValueShort(short value) { m_Value = value; }
			protected override Type getValueType() { return typeof(short); }
			protected override void setData(PacketBase packet) { m_Value = ((Packet<short>)(packet)).GetValue(); }
			protected override void getData(PacketBase packet) { ((Packet<short>)packet).SetValue(m_Value); }
			protected override uint getSize() { return (uint)sizeof(short); }
			protected override void write(ref byte[] aData, uint index) { Array.Copy(BitConverter.GetBytes(m_Value), 0, aData, (int)index, (int)getSize()); }
			protected override void readData(byte[] aData, uint index) { m_Value = BitConverter.ToInt16(aData, (int)index); }
		}

		//メンバー
		protected abstract class MemberBase
		{
			public abstract Data CreateInstance();
		}
		//メンバー
		protected class Member<T> : MemberBase where T : Data, new()
		{
			/// <summary>
			/// The new() constraint lets the member build a default node of type T on demand.
			/// </summary>
			public override Data CreateInstance() { return new T(); }
		}


		//リスト
		protected List<Data> m_DataList;


		// コンストラクタ
		public BinIO() {
			m_DataList = new List<Data>();
			m_bExec = false;
			m_bError = false;
		}

		//ディスク書き込み
		public void Write(string fileName) {
			// m_bExec stays true after this method returns, until the write queue calls
			// writeSuccess; a failed node write clears it and sets m_bError instead.
			m_bExec = true;
			m_bError = false;
			createDataList();
			uint size = 0;
			// Every node must finish WriteInit before the array is sized, because GetSize depends
			// on it.
			foreach(var data in m_DataList) {
				data.WriteInit();
				size += data.GetSize();
			}
			// The buffer is exactly the summed size, so nodes written back to back fill it with no
			// gap.
			var aData = new byte[size];
			uint index = 0;
			foreach(var data in m_DataList) {
				if(!data.Write(ref aData, index)) {
					m_bExec = false;
					m_bError = true;
					DebugLog.Print("Write Data Failed", DebugLog.ECategory.IO);
					return;
				}
				index += data.GetSize();
			}
			AppSystem.Control.EnQueueWriteObj(aData, fileName, writeSuccess, null);
		}

		//ディスク読み込み
		public void Load(string fileName) {
			// The file arrives through the load queue, and the parsing happens in loadSuccess.
			m_bExec = true;
			m_bError = false;
			AppSystem.Control.EnQueueLoadResourceObj(fileName, loadSuccess, null);
		}

		//実行中か
		public bool IsExecution() { return m_bExec; }
		//失敗したか
		public bool IsError() { return m_bError; }

		//データリスト生成
		protected virtual void createDataList() {}


		//書き込み成功
		private void writeSuccess(params object[] aArg) {
			m_bExec = false;
			m_bError = false;
		}
		//読み込み成功
		private void loadSuccess(params object[] aArg) {
			// The loaded object is taken as a TextAsset, and its raw bytes are parsed.
			var aData = (aArg[0] as TextAsset).bytes;
			// createDataList runs before reading, as it does in Write, so the nodes are read in
			// the order they are listed.
			createDataList();
			uint max = (uint)(aData.Length);
			uint index = 0;
			foreach(var data in m_DataList) {
				if(!data.Read(aData, index)) {
					m_bExec = false;
					m_bError = true;
					DebugLog.Print("Read Data Failed", DebugLog.ECategory.IO);
					return;
				}
				// Each node gets ReadSuccess right after its own read, before any Reflection runs.
				data.ReadSuccess();
				index += data.GetReadSize();
				// Reading stops once the bytes are used up, and any later nodes keep their
				// constructed values but still receive Reflection. Example: a 12-byte file holding
				// one string node ends the loop after that node.
				if(index >= max) break;
			}
			// Reflection runs only after every node has been read, so each reflection sees all
			// loaded values.
			foreach(var data in m_DataList) {
				data.Reflection();
			}
			m_bExec = false;
			m_bError = false;
		}

		// 実行フラグ
		private bool m_bExec;
		// エラーフラグ
		private bool m_bError;
	}
}
