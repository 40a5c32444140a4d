/*
 * Holds the editable data of one scripted event: a list of timeline elements (Chara, BG, Window,
 * Filter, BGM, SE, Wait, SelectWindow and LoopSE), plus a message list, a voice list and a name
 * table, all marked for serialization. Each Element owns a list of KeyFrame tracks, one per
 * animated property, and each track holds Key objects kept sorted by frame. A caller asks a track
 * for its value at a frame. The track finds the keys around that frame and either blends them
 * through Key.Lerp, or, in the overriding tracks, returns only a key lying exactly on or before
 * that frame. Keys, tracks and elements each implement ICloneable through copy constructors, so
 * cloning an element deep-copies its tracks and keys.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

[Serializable]
public class EventData
{
	/// <summary>
	/// One value per concrete Element subclass. TOTAL comes after the real kinds, so it equals
	/// their count, and it is also what Element.GetElementType returns when a subclass does not
	/// override it.
	/// </summary>
	public enum EElementType
	{
		CHARA,
		BG,
		WINDOW,
		FILTER,
		BGM,
		SE,
		WAIT,
		SELECT_WINDOW,
		LOOP_SE,

		TOTAL,
	};
	/// <summary>
	/// One value per KeyFrame subclass; each of the fourteen track classes below returns a
	/// different one from GetKeyFrameType. TOTAL follows the last real kind and no track here
	/// returns it.
	/// </summary>
	public enum EKeyFrameType
	{
		POSITION,
		SCALE,
		ROTATE,
		COLOR,
		WORD,
		VOLUME,
		ANIMATION,
		SELECT_WORD,
		WAIT,
		ALPHA,
		NAME,
		BGM_VOLUME,
		HIDE_PARTS,
		ANIMATION_LOOP,

		TOTAL,
	}

	[Serializable]
	public struct SVoiceData
	{
		public string	path;
		public int		iMessageIndex;
		public bool		bForceDownLoad;

		public SVoiceData(string _path, int _iMessageIndex)
		{
			path			= _path;
			iMessageIndex	= _iMessageIndex;
			// The constructor always starts bForceDownLoad as false; only code outside this struct
			// can set it.
			bForceDownLoad	= false;
		}
	};


	/// <summary>
	/// Base of every timeline element: a start and end frame, a group number, a text, an expand
	/// flag and a list of property tracks. Subclasses fill the track list in their default
	/// constructors. Their copy constructors go through this class's copy constructor, which
	/// deep-clones each track.
	/// </summary>
	[Serializable]
	public abstract class Element : ICloneable
	{
		/// <summary>
		/// A single value pinned to a frame. Each subclass supplies GetValue, Lerp toward the
		/// following key in its track, and clone. Clone forwards to clone, so a copy always has the
		/// subclass's own type.
		/// </summary>
		[Serializable]
		public abstract class Key : ICloneable
		{
			/// <summary>
			/// Private but serialized, so the frame is saved. Changing it through Frame does not
			/// re-sort the owning track; call KeyFrame.Sort afterwards.
			/// </summary>
			[SerializeField] private int m_iFrame;

			//--------------------------------------
			// 値取得
			public abstract object GetValue();

			// 線形補間
			public abstract object Lerp(Key next, float fRate);

			//クローンを作成
			protected abstract object clone();

			//--------------------------------------
			// 生成.
			public Key(){ Frame = 0; }
			public Key(int iFrame){ Frame = iFrame; }

			// コピーコンストラクタ
			public Key(Key obj)
			{
				// Copies only the frame; each subclass copy constructor copies its own value
				// fields after this runs.
				this.m_iFrame = obj.m_iFrame;
			}



			//--------------------------------------
			// IClonableメンバ
			//--------------------------------------
			public object Clone()
			{
				return this.clone();
			}


			//--------------------------------------
			// 参照.
			public int Frame
			{
				get{ return m_iFrame; }
				set{ m_iFrame = value; }
			}
		};
		/// <summary>
		/// Holds an int whose Lerp ignores both the next key and the rate. Through
		/// KeyFrame.GetValue, a track of these therefore steps: a key's value holds until the frame
		/// of the next key is reached.
		/// </summary>
		[Serializable]
		public class IntKey : Key
		{
			[SerializeField] private int m_iValue;
			public IntKey(){ Value = 0; }
			public IntKey(int iValue, int iFrame) : base(iFrame){ Value = iValue; }
			public IntKey(IntKey obj) : base(obj)
			{
				this.m_iValue = obj.m_iValue;
			}


			//--------------------------------------
			// Key 継承メンバ
			public override object GetValue()
			{
				return this.Value;
			}
			public override object Lerp(Key next, float fRate)
			{
				return this.Value;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new IntKey(this);
			}

			//--------------------------------------
			// メンバ参照
			public int Value
			{
				get{ return m_iValue; }
				set{ m_iValue = value; }
			}
		};
		/// <summary>
		/// Holds a float and is the only scalar key here that really blends toward the next key.
		/// </summary>
		[Serializable]
		public class FloatKey : Key
		{
			[SerializeField] private float m_fValue;
			public FloatKey(){ Value = 0f; }
			public FloatKey(FloatKey obj) : base(obj){
				this.m_fValue = obj.m_fValue;
			}
			public FloatKey(float fValue, int iFrame) : base(iFrame){ Value = fValue; }

			//--------------------------------------
			// Key 継承メンバ
			public override object GetValue()
			{
				return this.Value;
			}
			public override object Lerp(Key next, float fRate)
			{
				// Linear blend. With this key at 2, the next at 6 and a rate of 0.25, this gives
				// (6-2)*0.25+2 = 3. The cast throws InvalidCastException if the next key in the
				// track is not a FloatKey.
				float fDis = ((FloatKey)next).Value - this.Value;
				return fDis * fRate + this.Value;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new FloatKey(this);
			}

			//--------------------------------------
			// メンバ参照
			public float Value
			{
				get{ return m_fValue; }
				set{ m_fValue = value; }
			}
		};
		/// <summary>
		/// Holds a bool. Like IntKey, Lerp returns this key's own value, so the value holds until
		/// the next key.
		/// </summary>
		[Serializable]
		public class BoolKey : Key
		{
			[SerializeField] private bool m_bValue;
			public BoolKey(){ Value = false; }
			public BoolKey(bool bValue, int iFrame) : base(iFrame){ Value = bValue; }
			public BoolKey(BoolKey obj) : base(obj)
			{
				this.m_bValue = obj.m_bValue;
			}


			//--------------------------------------
			// Key 継承メンバ
			public override object GetValue()
			{
				return this.Value;
			}
			public override object Lerp(Key next, float fRate)
			{
				return this.Value;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new BoolKey(this);
			}

			//--------------------------------------
			// メンバ参照
			public bool Value
			{
				get{ return m_bValue; }
				set{ m_bValue = value; }
			}
		};
		/// <summary>
		/// Stores x and y as two separate floats. Value builds a fresh Vector2 on each read, so
		/// changing a returned vector leaves the key unchanged; assign Value to update it.
		/// </summary>
		[Serializable]
		public class Vector2Key : Key
		{
			[SerializeField] private float m_fX;
			[SerializeField] private float m_fY;
			public Vector2Key(){ Value = Vector2.zero; }
			public Vector2Key(Vector2 vValue, int iFrame) : base(iFrame){ Value = vValue; }
			public Vector2Key(Vector2Key obj) : base(obj)
			{
				this.m_fX = obj.m_fX;
				this.m_fY = obj.m_fY;
			}


			//--------------------------------------
			// Key 継承メンバ
			public override object GetValue()
			{
				return this.Value;
			}
			public override object Lerp(Key next, float fRate)
			{
				// Component-wise blend. From (0,0) toward (10,4) at rate 0.5, the difference
				// (10,4) is scaled to (5,2) and added back to the start, giving (5,2).
				Vector2 vDis = ((Vector2Key)next).Value - Value;
				return vDis * fRate + Value;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new Vector2Key(this);
			}

			//--------------------------------------
			// メンバ参照
			public Vector2 Value
			{
				get{ return new Vector2(this.m_fX, this.m_fY); }
				set
				{
					this.m_fX = value.x;
					this.m_fY = value.y;
				}
			}
		};
		/// <summary>
		/// Holds a colour as four floats. The default constructor starts at white, not at the
		/// all-zero colour.
		/// </summary>
		[Serializable]
		public class ColorKey : Key
		{
			[SerializeField] private float m_fR;
			[SerializeField] private float m_fG;
			[SerializeField] private float m_fB;
			[SerializeField] private float m_fA;
			public ColorKey(){ Value = Color.white; }
			public ColorKey(Color value, int iFrame) : base(iFrame){ Value = value; }
			public ColorKey(ColorKey obj) : base(obj)
			{
				this.m_fR = obj.m_fR;
				this.m_fG = obj.m_fG;
				this.m_fB = obj.m_fB;
				this.m_fA = obj.m_fA;
			}


			//--------------------------------------
			// Key 継承メンバ
			public override object GetValue()
			{
				return this.Value;
			}
			public override object Lerp(Key next, float fRate)
			{
				// Each channel is blended separately. From (1,0,0,1) to (0,0,1,1) at rate 0.25,
				// this gives (0.75,0,0.25,1). Alpha is blended along with the other channels.
				Color start	= this.Value;
				Color end	= ((ColorKey)next).Value;
				Color value = new Color();
				{
					value.r = (end.r - start.r) * fRate + start.r;
					value.g = (end.g - start.g) * fRate + start.g;
					value.b = (end.b - start.b) * fRate + start.b;
					value.a = (end.a - start.a) * fRate + start.a;
				}
				return value;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new ColorKey(this);
			}

			//--------------------------------------
			// メンバ参照
			public Color Value
			{
				get{ return new Color(this.m_fR, this.m_fG, this.m_fB, this.m_fA); }
				set
				{
					this.m_fR = value.r;
					this.m_fG = value.g;
					this.m_fB = value.b;
					this.m_fA = value.a;
				}
			}
		};
		/// <summary>
		/// Same storage as IntKey. It overrides Lerp only to return its own value, which matches
		/// the inherited behaviour, and clone so copies stay WordKeys.
		/// </summary>
		[Serializable]
		public class WordKey : IntKey
		{
			public WordKey(){}
			public WordKey(int iValue, int iFrame) : base(iValue, iFrame){}
			public WordKey(WordKey obj) : base(obj){}


			//--------------------------------------
			// IntKey 継承メンバ
			public override object Lerp(Key next, float fRate)
			{
				return Value;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new WordKey(this);
			}
		};
		/// <summary>
		/// An int key whose Lerp reports its value only at rate zero or below, and 0 elsewhere.
		/// </summary>
		[Serializable]
		public class AnimationKey : IntKey
		{
			public AnimationKey(){}
			public AnimationKey(int iValue, int iFrame) : base(iValue, iFrame){}
			public AnimationKey(AnimationKey obj) : base(obj){}


			//--------------------------------------
			// IntKey 継承メンバ
			public override object Lerp(Key next, float fRate)
			{
				// Under the base KeyFrame.GetValue, the rate is 0 only when the frame asked for is
				// exactly this key's frame. Any frame strictly between this key and the next
				// yields 0 instead of the stored value.
				if(fRate <= 0f)
				{
					return Value;
				}
				return 0;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new AnimationKey(this);
			}
		};
		/// <summary>
		/// A key whose value is a word index with a list of answers, each answer being a word index
		/// and a group number.
		/// </summary>
		[Serializable]
		public class SelectWordKey : Key
		{
			[Serializable]
			public struct SAnswer : ICloneable
			{
				public	int	iWord;
				public	int iGroup;

				//--------------------------------------
				// ICloneable 継承メンバ
				public SAnswer(int _iWord, int _iGroup)
				{
					iWord	= _iWord;
					iGroup	= _iGroup;
				}
				public SAnswer(SAnswer obj)
				{
					this.iWord	= obj.iWord;
					this.iGroup	= obj.iGroup;
				}
				public object Clone()
				{
					return new SAnswer(this);
				}
				public override string ToString()
				{
					return "Answer(" + iWord + ", " + iGroup + ")";
				}
			};
			/// <summary>
			/// The list-taking constructor keeps the caller's list itself. The copy constructor
			/// builds a new list and copies every answer, so only the copy path gives an
			/// independent list.
			/// </summary>
			[Serializable]
			public struct SValue : ICloneable
			{
				public	int							iWord;
				public	List<SAnswer>				answerList;

				//--------------------------------------
				// ICloneable 継承メンバ
				public SValue(int _iWord, SAnswer _answer00, SAnswer _answer01, SAnswer _answer02)
				{
					// This constructor always produces exactly three answers, in the order given.
					iWord	= _iWord;
					answerList = new List<SAnswer>();
					answerList.Add( _answer00 );
					answerList.Add( _answer01 );
					answerList.Add( _answer02 );
				}
				public SValue(int _iWord, List<SAnswer> _answerList)
				{
					iWord	= _iWord;
					answerList = _answerList;
				}
				/// <summary>
				/// foreach over obj.answerList throws NullReferenceException if that list is null,
				/// as it is in a default-initialised SValue.
				/// </summary>
				public SValue(SValue obj)
				{
					this.iWord	= obj.iWord;
					this.answerList = new List<SAnswer>();
					foreach( SAnswer a in obj.answerList )
					{
						this.answerList.Add( (SAnswer)a.Clone() );
					}
				}
				public object Clone()
				{
					return new SValue(this);
				}
				public override string ToString()
				{
					// With iWord 3 and answers (1,0) and (2,1), this builds "(3, Answer(1, 0),
					// Answer(2, 1))".
					string str = "(" + iWord;
					foreach( SAnswer s in answerList )
					{
						str += (", " + s.ToString());
					}
					str += ")";
					return str;
				}
			};
			[SerializeField] private SValue m_Value;

			/// <summary>
			/// A new key starts at frame 0 holding InvalidValue rather than a default SValue with a
			/// null list.
			/// </summary>
			public SelectWordKey(){ Value = InvalidValue; }
			public SelectWordKey(SValue value, int iFrame) : base(iFrame){ Value = value; }
			public SelectWordKey(SelectWordKey obj) : base(obj)
			{
				// Clones through SValue's copy constructor, so the copy gets its own answer list.
				this.m_Value = (SValue)obj.m_Value.Clone();
			}


			//--------------------------------------
			// メンバ参照
			public SValue Value
			{
				get{ return m_Value; }
				set{ m_Value = value; }
			}
			public static SValue InvalidValue
			{
				// Builds a new value with its own list on every read: word -1 and three answers of
				// word -1, group 0. Lerp and SelectWordKeyFrame return it to mean that no key
				// applies.
				get{ return new SValue(-1, new SAnswer(-1, 0), new SAnswer(-1, 0), new SAnswer(-1, 0)); }
			}


			//--------------------------------------
			// Key 継承メンバ
			public override object GetValue()
			{
				return Value;
			}
			public override object Lerp(Key next, float fRate)
			{
				// Returns the stored choice only when asked exactly at this key's frame; at any
				// frame past it, the result is InvalidValue.
				if(fRate <= 0f)
				{
					return Value;
				}
				return InvalidValue;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new SelectWordKey(this);
			}
		};
		/// <summary>
		/// An int key that reports its value only at rate zero or below; at any positive rate it
		/// gives -1.
		/// </summary>
		[Serializable]
		public class WaitKey : IntKey
		{
			public WaitKey(){}
			public WaitKey(int iValue, int iFrame) : base(iValue, iFrame){}
			public WaitKey(WaitKey obj) : base(obj){}


			//--------------------------------------
			// IntKey 継承メンバ
			public override object Lerp(Key next, float fRate)
			{
				if(fRate <= 0f)
				{
					return Value;
				}
				return -1;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new WaitKey(this);
			}
		};
		/// <summary>
		/// An int key that reports its value only at rate zero or below; at any positive rate it
		/// gives 0.
		/// </summary>
		[Serializable]
		public class HidePartsKey : IntKey
		{
			public HidePartsKey(){}
			public HidePartsKey(int iValue, int iFrame) : base(iValue, iFrame){}
			public HidePartsKey(HidePartsKey obj) : base(obj){}


			//--------------------------------------
			// IntKey 継承メンバ
			public override object Lerp(Key next, float fRate)
			{
				if(fRate <= 0f)
				{
					return Value;
				}
				return 0;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new HidePartsKey(this);
			}
		};
		/// <summary>
		/// A key whose value is three floats: fStart, fEnd and fTime. The default constructor
		/// leaves all three at zero, which equals InvalidValue.
		/// </summary>
		[Serializable]
		public class BGMVolumeKey : Key
		{
			[Serializable]
			public struct SValue : ICloneable
			{
				public	float						fStart;
				public	float						fEnd;
				public	float						fTime;

				//--------------------------------------
				// ICloneable 継承メンバ
				public SValue(float _fStart, float _fEnd, float _fTime)
				{
					fStart	= _fStart;
					fEnd	= _fEnd;
					fTime	= _fTime;
				}
				public SValue(SValue obj)
				{
					this.fStart	= obj.fStart;
					this.fEnd	= obj.fEnd;
					this.fTime	= obj.fTime;
				}
				public object Clone()
				{
					return new SValue(this);
				}
				public override string ToString()
				{
					string str = "(" + fStart + ", " + fEnd + ", " + fTime + ")";
					return str;
				}
			};
			[SerializeField] private SValue m_Value;

			public BGMVolumeKey(){}
			public BGMVolumeKey(SValue value, int iFrame) : base(iFrame){ Value = value; }
			public BGMVolumeKey(BGMVolumeKey obj) : base(obj)
			{
				// SValue holds only floats, so this assignment copies it completely; no deeper
				// clone is needed.
				this.m_Value = obj.m_Value;
			}


			//--------------------------------------
			// メンバ参照
			public SValue Value
			{
				get{ return m_Value; }
				set{ m_Value = value; }
			}
			public static SValue InvalidValue
			{
				get{ return new SValue(0f,0f,0f); }
			}


			//--------------------------------------
			// Key 継承メンバ
			public override object GetValue()
			{
				return Value;
			}
			/// <summary>
			/// Same rule as SelectWordKey: the stored value is returned only on this key's own
			/// frame, and InvalidValue is returned past it.
			/// </summary>
			public override object Lerp(Key next, float fRate)
			{
				if(fRate <= 0f)
				{
					return Value;
				}
				return InvalidValue;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new BGMVolumeKey(this);
			}
		};

		/// <summary>
		/// A track of keys for one property. It is kept sorted by frame so that GetValue can find
		/// the keys on either side of a frame in one pass.
		/// </summary>
		[Serializable]
		public abstract class KeyFrame : ICloneable
		{
			/// <summary>
			/// GetList hands out this live list. Anyone who inserts through it, or edits a key's
			/// Frame, must call Sort before GetValue, which relies on ascending order.
			/// </summary>
			[SerializeField] private List<Key>	m_KeyList = new List<Key>();

			//--------------------------------------
			// 生成.
			public KeyFrame()
			{
			}
			public KeyFrame(KeyFrame obj)
			{
				// Each key is cloned and passed through Add, so the copy is re-sorted after every
				// insertion and is in frame order even if the source was not.
				foreach( Key key in obj.m_KeyList )
				{
					this.Add( (Key)key.Clone() );
				}
			}


			//--------------------------------------
			// キーリスト
			public List<Key> GetList()
			{
				return m_KeyList;
			}
			public void Add(Key key)
			{
				m_KeyList.Add(key);
				// Re-sorting after every insert keeps the list ordered, at the cost of one full
				// sort per Add.
				Sort();
			}
			public void Remove(Key key)
			{
				// Removing an entry keeps the others in order, so no re-sort is needed.
				// List.Remove drops the first entry equal to key; the classes here do not override
				// Equals, so this means the same object.
				m_KeyList.Remove(key);
			}
			public void Sort()
			{
				// Sorts by ascending frame. List.Sort is not stable, so keys sharing a frame may
				// end up in either order.
				m_KeyList.Sort(
					delegate(Key a, Key b){
						return a.Frame - b.Frame;
					}
				);
			}
			public void Clear()
			{
				m_KeyList.Clear();
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			public object Clone()
			{
				return this.clone();
			}
			/// <summary>
			/// Returns null for an empty track. Otherwise it returns the first key's value before
			/// the first key, the last key's value from the last key onward, and pre.Lerp(next,
			/// rate) in between. Subclasses that only report exact or step values override this
			/// method.
			/// </summary>
			public virtual object GetValue(int iFrame)
			{
				if( m_KeyList.Count == 0 )
					return null;

				//前後のキーを取得
				Key pre		= m_KeyList[0];
				Key next	= null;
				// Keys at 0, 10 and 20 with iFrame 12: pre ends on the key at 10 and next is the
				// key at 20. A key exactly at iFrame becomes pre, never next.
				foreach(Key key in m_KeyList)
				{
					if( key.Frame <= iFrame )
					{
						pre = key;
					}
					else
					if( key.Frame > iFrame )
					{
						next = key;
						break;
					}
				}
				//次のキーがない
				if(next == null)
				{
					// iFrame is at or after the last key, so that key's value holds.
					return pre.GetValue();
				}

				//線形補間
				int iTotalFrame = next.Frame - pre.Frame;
				//0除算なので
				if(iTotalFrame == 0)
				{
					// This happens only when iFrame lies before the first key. In that case pre is
					// still list[0], the same key as next, so the first key's value is returned
					// instead of dividing by zero.
					return pre.GetValue();
				}
				iFrame -= pre.Frame;
				// Keys at 10 and 30 with iFrame 15: the offset is 5 and the span is 20, so the
				// rate is 0.25. The rate is always at least 0 and below 1 here.
				return pre.Lerp(next, (float)iFrame/(float)iTotalFrame);
			}
			public abstract EKeyFrameType GetKeyFrameType();


			//--------------------------------------
			// 継承メンバ
			protected abstract object clone();
		};
		/// <summary>
		/// Uses the base interpolating GetValue. Which key type it holds is decided by the code
		/// that adds the keys.
		/// </summary>
		[Serializable]
		public class PositionKeyFrame : KeyFrame
		{
			public PositionKeyFrame(){}
			public PositionKeyFrame(PositionKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.POSITION;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new PositionKeyFrame(this);
			}
		};
		/// <summary>
		/// Uses the base interpolating GetValue.
		/// </summary>
		[Serializable]
		public class ScaleKeyFrame : KeyFrame
		{
			public ScaleKeyFrame(){}
			public ScaleKeyFrame(ScaleKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.SCALE;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new ScaleKeyFrame(this);
			}
		};
		/// <summary>
		/// Uses the base interpolating GetValue.
		/// </summary>
		[Serializable]
		public class RotateKeyFrame : KeyFrame
		{
			public RotateKeyFrame(){}
			public RotateKeyFrame(RotateKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.ROTATE;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new RotateKeyFrame(this);
			}
		};
		/// <summary>
		/// Uses the base interpolating GetValue, so colour keys in it blend per channel through
		/// ColorKey.Lerp.
		/// </summary>
		[Serializable]
		public class ColorKeyFrame : KeyFrame
		{
			public ColorKeyFrame(){}
			public ColorKeyFrame(ColorKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.COLOR;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new ColorKeyFrame(this);
			}
		};
		/// <summary>
		/// Reports a value only on a key's exact frame; this override does not call Lerp.
		/// </summary>
		[Serializable]
		public class WordKeyFrame : KeyFrame
		{
			public WordKeyFrame(){}
			public WordKeyFrame(WordKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override object GetValue(int iFrame)
			{
				List<Key> keyList = GetList();
				if( keyList.Count == 0 )
					return null;

				//前後のキーを取得
				Key pre = null;
				// Takes the first key whose frame equals iFrame. If several keys share that frame,
				// sort order decides which one answers.
				foreach(Key key in keyList)
				{
					if( key.Frame == iFrame )
					{
						pre = key;
						break;
					}
				}

				// Gives a boxed -1 on frames with no key; on an empty track it gives null instead,
				// from the check above.
				return (pre==null)? (object)-1 : pre.GetValue();
			}
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.WORD;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new WordKeyFrame(this);
			}
		};
		/// <summary>
		/// Uses the base interpolating GetValue.
		/// </summary>
		[Serializable]
		public class VolumeKeyFrame : KeyFrame
		{
			public VolumeKeyFrame(){}
			public VolumeKeyFrame(VolumeKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.VOLUME;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new VolumeKeyFrame(this);
			}
		};
		/// <summary>
		/// A step track: the value of the last key at or before iFrame, 0 before the first key, and
		/// null for an empty track. Keys at 5 (value 2) and 20 (value 7) give 2 at frame 12 and 0
		/// at frame 3.
		/// </summary>
		[Serializable]
		public class AnimationKeyFrame : KeyFrame
		{
			public AnimationKeyFrame(){}
			public AnimationKeyFrame(AnimationKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override object GetValue(int iFrame)
			{
				List<Key> keyList = GetList();
				if( keyList.Count == 0 )
					return null;

				//前後のキーを取得
				Key pre		= null;
				// Scans the whole list without breaking, so with several keys on the same frame
				// the one sorted last wins.
				foreach(Key key in keyList)
				{
					if( key.Frame <= iFrame )
					{
						pre = key;
					}
				}
				//前のキーがない
				if(pre == null)
				{
					return 0;
				}

				return pre.GetValue();
			}
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.ANIMATION;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new AnimationKeyFrame(this);
			}
		};
		/// <summary>
		/// Exact-frame lookup like WordKeyFrame, but a frame with no key yields
		/// SelectWordKey.InvalidValue rather than -1.
		/// </summary>
		[Serializable]
		public class SelectWordKeyFrame : KeyFrame
		{
			public SelectWordKeyFrame(){}
			public SelectWordKeyFrame(SelectWordKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override object GetValue(int iFrame)
			{
				List<Key> keyList = GetList();
				if( keyList.Count == 0 )
					return null;

				//前後のキーを取得
				Key pre = null;
				foreach(Key key in keyList)
				{
					if( key.Frame == iFrame )
					{
						pre = key;
						break;
					}
				}

				return (pre==null)? (object)SelectWordKey.InvalidValue : pre.GetValue();
			}
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.SELECT_WORD;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new SelectWordKeyFrame(this);
			}
		};
		/// <summary>
		/// Exact-frame lookup: the value of the first key on iFrame, boxed -1 when no key sits
		/// there, and null for an empty track.
		/// </summary>
		[Serializable]
		public class WaitKeyFrame : KeyFrame
		{
			public WaitKeyFrame(){}
			public WaitKeyFrame(WaitKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override object GetValue(int iFrame)
			{
				List<Key> keyList = GetList();
				if( keyList.Count == 0 )
					return null;

				//前後のキーを取得
				Key pre = null;
				foreach(Key key in keyList)
				{
					if( key.Frame == iFrame )
					{
						pre = key;
						break;
					}
				}

				return (pre==null)? (object)-1 : pre.GetValue();
			}
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.WAIT;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new WaitKeyFrame(this);
			}
		};
		/// <summary>
		/// Uses the base interpolating GetValue.
		/// </summary>
		[Serializable]
		public class AlphaKeyFrame : KeyFrame
		{
			public AlphaKeyFrame(){}
			public AlphaKeyFrame(AlphaKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.ALPHA;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new AlphaKeyFrame(this);
			}
		};
		/// <summary>
		/// Uses the base interpolating GetValue.
		/// </summary>
		[Serializable]
		public class NameKeyFrame : KeyFrame
		{
			public NameKeyFrame(){}
			public NameKeyFrame(NameKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.NAME;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new NameKeyFrame(this);
			}
		};
		/// <summary>
		/// Exact-frame lookup: a frame with no key gives BGMVolumeKey.InvalidValue (all zeros), and
		/// an empty track gives null.
		/// </summary>
		[Serializable]
		public class BGMVolumeKeyFrame : KeyFrame
		{
			public BGMVolumeKeyFrame(){}
			public BGMVolumeKeyFrame(BGMVolumeKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override object GetValue(int iFrame)
			{
				List<Key> keyList = GetList();
				if( keyList.Count == 0 )
					return null;

				//前後のキーを取得
				Key pre = null;
				foreach(Key key in keyList)
				{
					if( key.Frame == iFrame )
					{
						pre = key;
						break;
					}
				}

				return (pre==null)? (object)BGMVolumeKey.InvalidValue : pre.GetValue();
			}
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.BGM_VOLUME;
			}



			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new BGMVolumeKeyFrame(this);
			}
		};
		/// <summary>
		/// Same step rule as AnimationKeyFrame: the value of the last key at or before iFrame, and
		/// 0 before the first key.
		/// </summary>
		[Serializable]
		public class HidePartsKeyFrame : KeyFrame
		{
			public HidePartsKeyFrame(){}
			public HidePartsKeyFrame(HidePartsKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override object GetValue(int iFrame)
			{
				List<Key> keyList = GetList();
				if( keyList.Count == 0 )
					return null;

				//前後のキーを取得
				Key pre		= null;
				foreach(Key key in keyList)
				{
					if( key.Frame <= iFrame )
					{
						pre = key;
					}
				}
				//前のキーがない
				if(pre == null)
				{
					return 0;
				}

				return pre.GetValue();
			}
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.HIDE_PARTS;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new HidePartsKeyFrame(this);
			}
		};
		/// <summary>
		/// A step track like AnimationKeyFrame, except that both an empty track and a frame before
		/// the first key give true, not null or 0.
		/// </summary>
		[Serializable]
		public class AnimationLoopKeyFrame : KeyFrame
		{
			public AnimationLoopKeyFrame(){}
			public AnimationLoopKeyFrame(AnimationLoopKeyFrame obj) : base(obj){}


			//--------------------------------------
			// KeyFrame 継承メンバ
			public override object GetValue(int iFrame)
			{
				List<Key> keyList = GetList();
				if( keyList.Count == 0 )
					return true;

				//前後のキーを取得
				Key pre		= null;
				foreach(Key key in keyList)
				{
					if( key.Frame <= iFrame )
					{
						pre = key;
					}
				}
				//前のキーがない
				if(pre == null)
				{
					return true;
				}

				return pre.GetValue();
			}
			public override EKeyFrameType GetKeyFrameType()
			{
				return EKeyFrameType.ANIMATION_LOOP;
			}


			//--------------------------------------
			// ICloneable 継承メンバ
			protected override object clone()
			{
				return new AnimationLoopKeyFrame(this);
			}
		};



		[SerializeField] private int		m_iGroup;						// グループ
		/// <summary>
		/// Start and end are stored as given; nothing here keeps start at or below end, or both
		/// within EventData.TotalFrame.
		/// </summary>
		[SerializeField] private int		m_iStartFrame;					// 開始フレーム
		[SerializeField] private int		m_iEndFrame;					// 終了フレーム
		[SerializeField] private string		m_Text = string.Empty;			// テキスト.
		/// <summary>
		/// Filled by the subclass default constructors or by the copy constructor, never both,
		/// since copy constructors chain to Element(Element) and skip the subclass default
		/// constructors.
		/// </summary>
		[SerializeField] private List<KeyFrame> m_KeyFrameList			// キーフレームリスト.
			= new List<KeyFrame>();
		/// <summary>
		/// New elements start expanded, and the flag is carried over on copy.
		/// </summary>
		[SerializeField] private bool		m_bExpand = true;				// 展開.

		//継承メンバ.
		protected abstract object clone();		//クローンを作成

		// 生成.
		public Element(){}
		// コピーコンストラクタ
		public Element(Element obj)
		{
			this.m_Text			= obj.m_Text;
			this.m_iGroup		= obj.m_iGroup;
			this.m_iStartFrame	= obj.m_iStartFrame;
			this.m_iEndFrame	= obj.m_iEndFrame;
			// Every track is cloned, so the copy shares no track or key with obj. The copy's track
			// list is exactly obj's list, in the same order.
			foreach( KeyFrame key in obj.m_KeyFrameList )
			{
				this.addKeyFrame( (KeyFrame)key.Clone() );
			}
			m_bExpand = obj.m_bExpand;
		}

		//--------------------------------------
		// 参照
		public string Text
		{
			get{ return m_Text; }
			set{ m_Text = value; }
		}
		public int Group
		{
			get{ return m_iGroup; }
			set{ m_iGroup = value; }
		}
		public bool Expand
		{
			get{ return m_bExpand; }
			set{ m_bExpand = value; }
		}
		/// <summary>
		/// Virtual so a subclass can tie its range to other values; SE makes EndFrame follow
		/// StartFrame.
		/// </summary>
		public virtual int StartFrame
		{
			get{ return m_iStartFrame; }
			set{ m_iStartFrame = value; }
		}
		public virtual int EndFrame
		{
			get{ return m_iEndFrame; }
			set{ m_iEndFrame = value; }
		}
		public List<KeyFrame> GetKeyFrameList()
		{
			// The live list is returned, so changes made through it change this element directly.
			return m_KeyFrameList;
		}


		//--------------------------------------
		// ICloneable 継承メンバ
		public object Clone()
		{
			return this.clone();
		}
		public virtual EElementType GetElementType()
		{
			// Subclasses override this; an element that does not override it reports TOTAL.
			return EElementType.TOTAL;
		}
		protected void addKeyFrame( KeyFrame keyFrame )
		{
			// Appends without checking for an existing track of the same type, so calling code
			// decides which tracks exist.
			m_KeyFrameList.Add(keyFrame);
		}
	}
	/// <summary>
	/// Gets eight tracks in a fixed order: position, scale, rotate, color, alpha, animation,
	/// hide-parts and animation-loop. Code that indexes the list by position depends on this order.
	/// </summary>
	[Serializable]
	public class Chara : Element
	{
		[SerializeField] private int m_iID;

		//--------------------------------------
		// 生成
		public Chara()
		{
			addKeyFrame( new PositionKeyFrame() );
			addKeyFrame( new ScaleKeyFrame() );
			addKeyFrame( new RotateKeyFrame() );
			addKeyFrame( new ColorKeyFrame() );
			addKeyFrame( new AlphaKeyFrame() );
			addKeyFrame( new AnimationKeyFrame() );
			addKeyFrame( new HidePartsKeyFrame() );
			addKeyFrame( new AnimationLoopKeyFrame() );
		}
		// コピーコンストラクタ
		public Chara(Chara obj) : base(obj)
		{
			// The base copy constructor has already cloned the tracks; only the ID is left to
			// copy.
			this.m_iID = obj.m_iID;
		}
		public int ID
		{
			get{ return m_iID; }
			set{ m_iID = value; }
		}


		//--------------------------------------
		//継承メンバ
		public override EElementType GetElementType()
		{
			return EElementType.CHARA;
		}
		protected override object clone()
		{
			return new Chara(this);
		}
	}
	/// <summary>
	/// Gets position, scale, rotate and color tracks, plus an ID that is copied on clone.
	/// </summary>
	[Serializable]
	public class BG : Element
	{
		[SerializeField] private int m_iID;

		//--------------------------------------
		// 生成
		public BG()
		{
			addKeyFrame( new PositionKeyFrame() );
			addKeyFrame( new ScaleKeyFrame() );
			addKeyFrame( new RotateKeyFrame() );
			addKeyFrame( new ColorKeyFrame() );
		}
		// コピーコンストラクタ
		public BG(BG obj) : base(obj)
		{
			this.m_iID = obj.m_iID;
		}
		public int ID
		{
			get{ return m_iID; }
			set{ m_iID = value; }
		}


		//--------------------------------------
		//継承メンバ
		public override EElementType GetElementType()
		{
			return EElementType.BG;
		}
		protected override object clone()
		{
			return new BG(this);
		}
	};
	/// <summary>
	/// Gets the four transform and colour tracks plus a name track and a word track. WordKeyFrame
	/// reports a value only on exact key frames.
	/// </summary>
	[Serializable]
	public class Window : Element
	{
		public Window()
		{
			addKeyFrame( new PositionKeyFrame() );
			addKeyFrame( new ScaleKeyFrame() );
			addKeyFrame( new RotateKeyFrame() );
			addKeyFrame( new ColorKeyFrame() );
			addKeyFrame( new NameKeyFrame() );
			addKeyFrame( new WordKeyFrame() );
		}
		// コピーコンストラクタ
		public Window(Window obj) : base(obj)
		{
		}


		//--------------------------------------
		//継承メンバ
		public override EElementType GetElementType()
		{
			return EElementType.WINDOW;
		}
		protected override object clone()
		{
			return new Window(this);
		}
	};
	/// <summary>
	/// Gets the same four tracks as BG but carries no ID.
	/// </summary>
	[Serializable]
	public class Filter : Element
	{
		public Filter()
		{
			addKeyFrame( new PositionKeyFrame() );
			addKeyFrame( new ScaleKeyFrame() );
			addKeyFrame( new RotateKeyFrame() );
			addKeyFrame( new ColorKeyFrame() );
		}
		// コピーコンストラクタ
		public Filter(Filter obj) : base(obj)
		{
		}


		//--------------------------------------
		//継承メンバ
		public override EElementType GetElementType()
		{
			return EElementType.FILTER;
		}
		protected override object clone()
		{
			return new Filter(this);
		}
	};
	/// <summary>
	/// Gets a single BGMVolumeKeyFrame track plus an ID.
	/// </summary>
	[Serializable]
	public class BGM : Element
	{
		[SerializeField] private int m_iID;

		//--------------------------------------
		// 生成
		public BGM()
		{
			addKeyFrame( new BGMVolumeKeyFrame() );
		}
		// コピーコンストラクタ
		public BGM(BGM obj) : base(obj)
		{
			this.m_iID = obj.m_iID;
		}
		public int ID
		{
			get{ return m_iID; }
			set{ m_iID = value; }
		}


		//--------------------------------------
		//継承メンバ
		public override EElementType GetElementType()
		{
			return EElementType.BGM;
		}
		protected override object clone()
		{
			return new BGM(this);
		}
	};
	/// <summary>
	/// Has no tracks at all, only an ID and a volume. A new SE starts at volume 1.0.
	/// </summary>
	[Serializable]
	public class SE : Element
	{
		[SerializeField] private int	m_iID;
		[SerializeField] private float	m_fVolume = 1.0f;

		//--------------------------------------
		// 生成
		public SE(){}
		// コピーコンストラクタ
		public SE(SE obj) : base(obj)
		{
			this.m_iID		= obj.m_iID;
			this.m_fVolume	= obj.m_fVolume;
		}
		public int ID
		{
			get{ return m_iID; }
			set{ m_iID = value; }
		}
		public float Volume
		{
			get{ return m_fVolume; }
			set{ m_fVolume = value; }
		}
		/// <summary>
		/// The end always reads as the start frame and assignments are dropped, so an SE always
		/// spans a single frame. The copy constructor still copies the stored m_iEndFrame field,
		/// which this getter ignores.
		/// </summary>
		public override int EndFrame
		{
			get{ return StartFrame; }
			set{}
		}

		//--------------------------------------
		//継承メンバ
		public override EElementType GetElementType()
		{
			return EElementType.SE;
		}
		protected override object clone()
		{
			return new SE(this);
		}
	};
	/// <summary>
	/// Gets one WaitKeyFrame track, which reports a value only on exact key frames and -1
	/// elsewhere.
	/// </summary>
	[Serializable]
	public class Wait : Element
	{
		public Wait()
		{
			addKeyFrame( new WaitKeyFrame() );
		}
		// コピーコンストラクタ
		public Wait(Wait obj) : base(obj)
		{
		}


		//--------------------------------------
		//継承メンバ
		public override EElementType GetElementType()
		{
			return EElementType.WAIT;
		}
		protected override object clone()
		{
			return new Wait(this);
		}
	};
	/// <summary>
	/// Gets only a color track and a select-word track; there are no position, scale or rotate
	/// tracks.
	/// </summary>
	[Serializable]
	public class SelectWindow : Element
	{
		public SelectWindow()
		{
			addKeyFrame( new ColorKeyFrame() );
			addKeyFrame( new SelectWordKeyFrame() );
		}
		// コピーコンストラクタ
		public SelectWindow(SelectWindow obj) : base(obj)
		{
		}


		//--------------------------------------
		//継承メンバ
		public override EElementType GetElementType()
		{
			return EElementType.SELECT_WINDOW;
		}
		protected override object clone()
		{
			return new SelectWindow(this);
		}
	};
	/// <summary>
	/// Gets the same single BGMVolumeKeyFrame track as BGM, along with its own ID.
	/// </summary>
	[Serializable]
	public class LoopSE : Element
	{
		[SerializeField] private int m_iID;

		//--------------------------------------
		// 生成
		public LoopSE()
		{
			addKeyFrame( new BGMVolumeKeyFrame() );
		}
		// コピーコンストラクタ
		public LoopSE(LoopSE obj) : base(obj)
		{
			this.m_iID = obj.m_iID;
		}
		public int ID
		{
			get{ return m_iID; }
			set{ m_iID = value; }
		}


		//--------------------------------------
		//継承メンバ
		public override EElementType GetElementType()
		{
			return EElementType.LOOP_SE;
		}
		protected override object clone()
		{
			return new LoopSE(this);
		}
	};

	/// <summary>
	/// Read through Version. Per its comment, 0x00010000 splits as upper 16 bits 1 and lower 16
	/// bits 0.
	/// </summary>
	[SerializeField] const int c_m_iVersion = 0x00010000;										//バージョン 上位16はメジャーバージョン 下位16はマイナーバージョン
	[SerializeField] private List<Element>		m_ElementList		= new List<Element>();	//エレメントリスト
	/// <summary>
	/// New event data starts with a length of 100 frames.
	/// </summary>
	[SerializeField] private int				m_iTotalFrame		= 100;					//総フレーム
	[SerializeField] private List<string>		m_MessageList		= new List<string>();	//メッセージリスト
	[SerializeField] private List<SVoiceData>	m_VoiceDataList		= new List<SVoiceData>();	//ボイスデータリスト
	[SerializeField] private string				m_MessageFile		= string.Empty;			//メッセージファイル
	/// <summary>
	/// AddName writes through the indexer, so a repeated key replaces the earlier name.
	/// </summary>
	[SerializeField] private Dictionary<int, string>	m_NameDictionary= new Dictionary<int, string>();	// 名前辞書.
	[SerializeField] private string				m_NameFile			= string.Empty;			//名前ファイル
	/// <summary>
	/// Marked NonSerialized, so it is not stored with the rest of the data and must be set again by
	/// whoever loads the event.
	/// </summary>
	[NonSerialized] private string m_Name = string.Empty;					// 名前.

	
	//----------------------------------------------------
	// 初期化.
	public EventData()
	{
	}


	//----------------------------------------------------
	// 参照
	public int Version
	{
		get{ return c_m_iVersion; }
	}
	public int TotalFrame
	{
		get{ return m_iTotalFrame; }
		set{ m_iTotalFrame = value; }
	}
	public string Name
	{
		get{ return m_Name; }
		set{ m_Name = value; }
	}
	public string MessageFile
	{
		get{ return m_MessageFile; }
		set{ m_MessageFile = value; }
	}
	public string NameFile
	{
		get{ return m_NameFile; }
		set{ m_NameFile = value; }
	}


	//----------------------------------------------------
	// 要素リスト操作.
	public Element AddElement( Element element )
	{
		// Appends without a duplicate check and returns the same element, so a caller can add it
		// and configure it in one expression.
		m_ElementList.Add(element);
		return element;
	}
	public void RemoveElement( Element element )
	{
		// Removes the first entry that is the same object; if the element is absent, nothing
		// changes.
		m_ElementList.Remove(element);
	}
	public List<Element> GetElementList()
	{
		// The live list is returned, so edits through it change this event directly.
		return m_ElementList;
	}
	public void ClearElementList()
	{
		m_ElementList.Clear();
	}


	//----------------------------------------------------
	// メッセージリスト操作.
	public void AddMessage( string message )
	{
		// Messages keep insertion order, and their positions are the indices that other lists can
		// refer to.
		m_MessageList.Add( message );
	}
	public List<string> GetMessageList()
	{
		return m_MessageList;
	}
	public void ClearMessageList()
	{
		m_MessageList.Clear();
	}
	//----------------------------------------------------
	// ボイスデータリスト操作.
	public void AddVoiceData( string path, int iMessageIndex )
	{
		// Wraps the arguments in an SVoiceData whose force-download flag is false.
		m_VoiceDataList.Add( new SVoiceData(path, iMessageIndex) );
	}
	public List<SVoiceData> GetVoiceDataList()
	{
		return m_VoiceDataList;
	}
	public void ClearVoiceDataList()
	{
		m_VoiceDataList.Clear();
	}
	//----------------------------------------------------
	// 名前辞書操作.
	public void AddName( int iKey, string name )
	{
		// Inserts or replaces, so repeated calls with one key never throw and the last name wins.
		m_NameDictionary[iKey] = name;
	}
	public Dictionary<int, string> GetNmaeDictionary()
	{
		// The live dictionary is returned, so edits through it change this event directly.
		return m_NameDictionary;
	}
	public void ClearNameDictionary()
	{
		m_NameDictionary.Clear();
	}
}
