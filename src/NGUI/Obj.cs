/*
 * Wraps one GameObject for UI code. The constructor looks up a fixed set of components once and
 * stores them in an array indexed by EComponentIndex. Each component operation casts its entry
 * back and acts on it, and does nothing or returns false when that component was absent.
 * InitButton links the object's UIButtonMessage to a new child NGUIButtonObj, so IsPushButton can
 * poll for presses instead of handling callbacks.
 */
using System;
using UnityEngine;

namespace NGUI
{
    /// <summary>
    /// オブジェ.
    /// </summary>
    public class Obj
    {
        /// <summary>
        /// ゲームオブジェクト.
        /// </summary>
        private GameObject m_Obj = null;

        /// <summary>
        /// コンポーネント構造列挙.
        /// </summary>
        private enum EComponentIndex
        {
            TRANSFORM = 0,          // 常に1個.
            BOX_COLLIDER,           // 1個だけ？.
            BUTTON_MESSAGE,         // 1個だけ？.
            LABEL,                  // 複数可.
            ANIMATION,              // 1個だけ？.
            SPRITE,                 // 複数可？.

            TOTAL,
        };


        /// <summary>
        /// オブジェクトに付随しているコンポーネント.
        /// </summary> 
        private UnityEngine.Object[] m_aComponent = null;


        /// <summary>
        /// ボタンオブジェ.
        /// </summary>
        private NGUIButtonObj m_ButtonObj = null;


        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public Obj( GameObject obj )
        {
            m_Obj = obj;
            // There is one slot per EComponentIndex value before TOTAL. GetComponent stores only
            // the first matching component of each kind, so a second UILabel or UISprite on the
            // object is never reached.
            m_aComponent = new UnityEngine.Object[ (int)EComponentIndex.TOTAL ];
            // The array is filled only here, so components added or removed after construction are
            // not seen by this wrapper.
            m_aComponent[ (int)EComponentIndex.TRANSFORM ] = m_Obj.transform;
            m_aComponent[ (int)EComponentIndex.BOX_COLLIDER ] = m_Obj.GetComponent<BoxCollider>();
            m_aComponent[ (int)EComponentIndex.BUTTON_MESSAGE ] = m_Obj.GetComponent<UIButtonMessage>();
            m_aComponent[ (int)EComponentIndex.LABEL ] = m_Obj.GetComponent<UILabel>();
            m_aComponent[ (int)EComponentIndex.ANIMATION ] = m_Obj.GetComponent<Animation>();
            m_aComponent[ (int)EComponentIndex.SPRITE ] = m_Obj.GetComponent<UISprite>();
        }

        /// <summary>
        /// アクティブフォルグセット.
        /// </summary>
        public void SetActive( bool bFlag )
        {
            m_Obj.SetActive( bFlag );
        }

        /// <summary>
        /// テキスト表示.
        /// </summary>
        public void SetText( string text )
        {
            // The slot is typed UnityEngine.Object, so this comparison uses Unity's equality and
            // also treats a destroyed component as missing.
            if( null == m_aComponent[ (int)EComponentIndex.LABEL ] )
            {
                return;
            }
            ( (UILabel)( m_aComponent[ (int)EComponentIndex.LABEL ] ) ).text = text;
        }

        /// <summary>
        /// アニメーション開始.
        /// </summary>
        public void PlayAnimation( string name )
        {
            if( null == m_aComponent[ (int)EComponentIndex.ANIMATION ] )
            {
                return;
            }
            ( (Animation)( m_aComponent[ (int)EComponentIndex.ANIMATION ] ) ).Play( name );
        }

        /// <summary>
        /// アニメーション停止.
        /// </summary>
        public void StopAnimation()
        {
            if( null == m_aComponent[ (int)EComponentIndex.ANIMATION ] )
            {
                return;
            }
            ( (Animation)( m_aComponent[ (int)EComponentIndex.ANIMATION ] ) ).Stop();
        }

        /// <summary>
        /// アニメーションしているかを取得.
        /// </summary>
        public bool IsPlayAnimation()
        {
            if( null == m_aComponent[ (int)EComponentIndex.ANIMATION ] )
            {
                return false;
            }
            // This reports whether any clip on the Animation is playing, not just the clip passed
            // to PlayAnimation.
            return ( (Animation)( m_aComponent[ (int)EComponentIndex.ANIMATION ] ) ).isPlaying;
        }

        /// <summary>
        /// アニメーションループモードセット.
        /// </summary>
        public void SetAnimationWrapMode( WrapMode wrapMode )
        {
            if( null == m_aComponent[ (int)EComponentIndex.ANIMATION ] )
            {
                return;
            }
            ( (Animation)( m_aComponent[ (int)EComponentIndex.ANIMATION ] ) ).wrapMode = wrapMode;
        }

        /// <summary>
        /// ボックスコライダーのアクティブセット.
        /// </summary>
        public void EnableBoxCollider( bool bFlag )
        {
            if( null == m_aComponent[ (int)EComponentIndex.BOX_COLLIDER ] )
            {
                return;
            }
            ( (BoxCollider)( m_aComponent[ (int)EComponentIndex.BOX_COLLIDER ] ) ).enabled = bFlag;
        }

        /// <summary>
        /// ボタン変換.
        /// </summary>
        public void InitButton()
        {
            // Without a UIButtonMessage nothing is created, and IsPushButton keeps returning
            // false.
            if( null == m_aComponent[ (int)EComponentIndex.BUTTON_MESSAGE ] )
            {
                return;
            }

            // ボタンオブジェを作成
            m_ButtonObj = new GameObject( "button" ).AddComponent<NGUIButtonObj>();
            // Making the helper a child keeps it in this object's hierarchy, so it is destroyed
            // along with this object.
            m_ButtonObj.gameObject.transform.parent = m_Obj.transform;

            // ボタンメッセージコンポーネントをボタンオブジェ用にセット
            UIButtonMessage btnMsg = (UIButtonMessage)m_aComponent[ (int)EComponentIndex.BUTTON_MESSAGE ];
            // This redirects the message to the helper. Its GetPushCallbackFunctionName returns
            // push, the private method that sets its press flag.
            btnMsg.target = m_ButtonObj.gameObject;
            btnMsg.functionName = m_ButtonObj.GetPushCallbackFunctionName();
        }

        /// <summary>
        /// ボタンのプッシュ判定.
        /// </summary>
        public bool IsPushButton()
        {
            if( null == m_ButtonObj )
            {
                return false;
            }

            // After push sets the flag, the helper's first Update keeps it and the second Update
            // clears it, so polls made between those two Updates see true.
            return m_ButtonObj.IsPush();
        }

        /// <summary>
        /// オブジか取得.
        /// </summary>
        public GameObject GetGameObject()
        {
            return m_Obj;
        }

    }

}

// EOF
