/*
 * Holds, in static fields shared by the whole program, one user-data object and the current
 * scene's temporary data. Replacing the temporary data hands the outgoing object to the incoming
 * one first.
 */
using UnityEngine;

namespace App
{
    public static class Data
    {
        //------------------------
        // 永続データ.
        //------------------------
        // ユーザーデータ.
        private static App.User.Data s_m_UserData = new App.User.Data();
        
        //------------------------
        // 一時保存データ.
        //------------------------
        private static TemporaryData s_m_TmpData;
        
        // シーン送りデータ取得.
        public static TemporaryData GetSceneTemporaryData()
        {
            return s_m_TmpData;
        }
        // シーン送りデータ差し替え.
        public static void ReplaceSceneTemporaryData(TemporaryData tmpData)
        {
            // The first scene finds no earlier data, and a null argument only empties the slot, so
            // neither case calls SetAcceptData.
            if(tmpData != null && s_m_TmpData != null)
            {
                tmpData.SetAcceptData(s_m_TmpData);
            }

            s_m_TmpData = tmpData;
        }
        
        /// <summary>
		/// ユーザーデータ取得.
		/// </summary>
		public static App.User.Data GetUserData()
        {
            return s_m_UserData;
        }
	}
}
