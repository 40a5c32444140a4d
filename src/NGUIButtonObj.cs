using UnityEngine;

/// <summary>
/// NGUI用ボタンオブジェクト.
/// </summary>
public class NGUIButtonObj : MonoBehaviour
{

    /// <summary>
    /// プッシュフラグ.
    /// </summary>
    private bool m_bPush = false;
    private bool m_bPushOld = false;


    /// <summary>
    /// 起動時.
    /// </summary>
    public void Awake()
    {
        m_bPush = false;
        m_bPushOld = false;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update()
    {
        // A push stays true through the first Update after it and is cleared in the second.
        // Readers in any script order see it for one frame.
        if( m_bPushOld )
        {
            m_bPush = false;
        }
        m_bPushOld = m_bPush;
    }

    /// <summary>
    /// プッシュ時に呼ばれる関数の取得.
    /// </summary>
    public string GetPushCallbackFunctionName()
    {
        return "push";
    }

    /// <summary>
    /// プッシュの判定.
    /// </summary>
    public bool IsPush()
    {
        return m_bPush;
    }

    /// <summary>
    /// プッシュ時コールバック関数.
    /// </summary>
    private void push()
    {
        // Called by name from UIButtonMessage, so the name must stay equal to
        // GetPushCallbackFunctionName.
        m_bPush = true;
    }
}
