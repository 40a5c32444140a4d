/*
 * SetSceneKind records this object's scene kind; SetAcceptData then asks the sender for data for
 * that kind and applies it only when it is not null.
 */
using System;

namespace App {
    [Serializable]
    public abstract class TemporaryData {
        /// <summary>
        /// Not serialized, so a deserialized object holds the enum's default until SetSceneKind
        /// runs.
        /// </summary>
        [NonSerialized]
        private Define.ESceneKind m_Kind;

        protected TemporaryData() {
        }

        public void SetSceneKind( Define.ESceneKind kind ) {
            m_Kind = kind;
        }

        public void SetAcceptData( TemporaryData sender ) {
            SceneAcceptData data = sender.getAcceptData( m_Kind );
            if( data != null ) {
                setAcceptData( data );
            }
        }

        protected virtual SceneAcceptData getAcceptData( Define.ESceneKind kind ) {
            return null;
        }

        protected virtual void setAcceptData( SceneAcceptData data ) {}
    }
}
