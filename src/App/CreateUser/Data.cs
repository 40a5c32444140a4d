/*
 * Supplies hand-off data for a target scene: a DOWNLOAD target gets a DownLoad.AcceptData naming
 * MYPAGE, and every other kind gets null.
 */
using UnityEngine;
using App;

namespace App.CreateUser {
    public class Data : App.TemporaryData {
        public Data() {
        }

        protected override SceneAcceptData getAcceptData( Define.ESceneKind kind ) {
            SceneAcceptData data = null;
            switch( kind ) {
                case Define.ESceneKind.DOWNLOAD:
                    data = new App.DownLoad.AcceptData( false, Define.ESceneKind.MYPAGE, false, true, true, 1 );
                break;
            }
            return data; 
        }
    }
}
