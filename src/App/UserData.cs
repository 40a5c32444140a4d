/*
 * Holds the user's id, nickname, session id and flag in memory. The three volume properties have
 * no fields of their own: each access goes through Control.GetPrefs or SetPrefs under a fixed key
 * name.
 */
namespace App
{
    namespace User
    {
        public class Data
        {
            private string  m_UserId;
            private string  m_Nickname;
            private string  m_SessionID;
            private int     m_iFlag;

            public string UserId
            {
                get{ return m_UserId; }
                set{ m_UserId = value; }
            }
            public string Nickname
            {
                get{ return m_Nickname; }
                set{ m_Nickname = value; }
            }
            public string SessionID
            {
                get{ return m_SessionID; }
                set{ m_SessionID = value; }
            }
            public int Flag
            {
                get{ return m_iFlag; }
                set{ m_iFlag = value; }
            }
            public float BGMVolume
            {
                // 0.5 is the fallback passed to GetPrefs. Every read calls Control again instead
                // of caching the value.
                get{ return Control.GetPrefs("BGMVolume", 0.5f); }
                set{ Control.SetPrefs("BGMVolume", value); }
            }
            public float SEVolume
            {
                get{ return Control.GetPrefs("SEVolume", 0.5f); }
                set{ Control.SetPrefs("SEVolume", value); }
            }
            public float VoiceVolume
            {
                get{ return Control.GetPrefs("VoiceVolume", 0.5f); }
                set{ Control.SetPrefs("VoiceVolume", value); }
            }
        }
    }
}
