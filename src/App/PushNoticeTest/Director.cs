/*
 * Debug scene that lets a tester send push-notification requests and see how they end. initialize
 * registers myOnDrawGUI as the OnGUI callback and clears the request state. The GUI buttons build
 * either a user-targeted or a platform-targeted request, store it in m_netReq and enqueue it with
 * AppSystem.Control. exec then polls that same m_netReq every frame until it ends. m_netReq is the
 * only link between the drawing callback and exec, and the status, state and timing fields that
 * exec updates are what the GUI shows on its next pass.
 */
using UnityEngine;

// プッシュ通知テスト用シーン

namespace App.PushNoticeTest
{
    public class Director : SceneBase
    {

        protected override Define.ESceneKind getTransitionScene() { return Define.ESceneKind.TITLE; }

        protected override TemporaryData createTemporaryData() { return null; }




        protected override void initialize()
        {
            // Without this registration nothing is drawn and no request can ever be sent, since
            // both send buttons live in myOnDrawGUI.
            setCallback(BehaviourObj.ECallbackType.ON_GUI, myOnDrawGUI);
            m_netState = ENet.Wait;
            m_netReq = null;
        }

        protected override void exec()
        {
            // Polls once per frame; while no request is pending this does nothing.
            if (m_netReq != null)
            {
                // An unfinished request is simply checked again on the next frame.
                if (m_netReq.IsEnd())
                {
                    // On error the status message keeps its previous text; only success writes it.
                    if (m_netReq.IsError() == false)
                    {
                        string debugLog = string.Empty;

                        string response = m_netReq.GetResponseStringData();
                        if (!string.IsNullOrEmpty(response))
                        {
                            // Logs the UTF-8 byte length rather than the character count: for
                            // example "é1" is two characters but three bytes.
                            int responseLength = System.Text.Encoding.UTF8.GetByteCount(response);
                            debugLog += "Recive(" + responseLength.ToString() + "byte)";
                            DebugLog.Print(debugLog, DebugLog.ECategory.ALL);
                        }

                        m_StatuMsg = "RequestSuccess !";
                    }

                    // Runs for success and error alike, so a finished request is always released,
                    // and clearing m_netReq stops polling until a button issues a new one.
                    m_netState = ENet.Wait;
                    // The stopwatch's elapsed milliseconds at completion become the connect time
                    // shown in the second label.
                    m_sw.Stop();
                    m_connectTime = m_sw.ElapsedMilliseconds;
                    m_netReq = null;
                }
            }
        }

        protected override Scene.SpriteStudioMenu createRootMenu() { return null; }

        void myOnDrawGUI()
        {
            // Controls stack top to bottom by adding each rectangle's height to y: the two 30-high
            // labels end at y=60, separator and status at 100, the next separator and caption at
            // 140, the 100-high text field at 240 and the SendUser button at 340.
            Rect aRect = new Rect(0, 0, 100, 0);
            aRect.height = 30;
            GUI.Label(aRect, m_netState.ToString());
            aRect.y += aRect.height;
            GUI.Label(aRect, "connect time =" + m_connectTime.ToString());
            aRect.y += aRect.height;

            aRect.height = 20;
            aRect.width = 400;
            GUI.Label(aRect, "==================================");
            aRect.y += aRect.height;

            aRect.height = 20;
            aRect.width = 500;
            GUI.Label(aRect, "Status : " + m_StatuMsg);
            aRect.y += aRect.height;

            aRect.height = 20;
            aRect.width = 400;
            GUI.Label(aRect, "==================================");
            aRect.y += aRect.height;

            aRect.height = 20;
            GUI.Label(aRect, "TargetUserId");
            aRect.y += aRect.height;

            aRect.width = 200;
            aRect.height = 100;
            // GUI.TextField returns the edited text each pass, so it must be written back for
            // typing to persist.
            m_inputUserId = GUI.TextField(aRect, m_inputUserId);
            aRect.y += aRect.height;

            aRect.width = 100;
            aRect.height = 100;
            if (GUI.Button(aRect, "SendUser"))
            {
                // An empty user id never reaches the network; the status line reports it instead.
                if (!string.IsNullOrEmpty(m_inputUserId))
                {
                    // Replaces any request still being tracked, so exec follows only the most
                    // recent one.
                    m_netReq = new App.Network.RemoteNotification.RequestSendUser(
                        m_inputUserId,
                        "app06test",
                        "UserNotice testBodyText"
                    );

                    AppSystem.Control.EnQueueNetworkRequest(m_netReq);
                }
                else
                {
                    m_StatuMsg = "ErrorUserId";
                }
            }
            aRect.y += aRect.height;


            aRect.height = 20;
            aRect.width = 400;
            GUI.Label(aRect, "==================================");
            aRect.y += aRect.height;


            // Extra 50-unit gap: the platform caption lands at y=410 and the two toggles side by
            // side at y=430, at x=0 and x=100.
            aRect.y += 50;
            aRect.width = 100;
            aRect.height = 20;
            GUI.Label(aRect, "TargetPlatform");
            aRect.y += aRect.height;

            aRect.width = 100;
            aRect.height = 100;
            m_iOS_PushNotice = GUI.Toggle(aRect, m_iOS_PushNotice, "iOS");
            aRect.x += aRect.width;
            m_Android_PushNotice = GUI.Toggle(aRect, m_Android_PushNotice, "Android");
            aRect.y += aRect.height;

            // Moves x back to the left edge so the SendPlatform button sits under the iOS toggle
            // at y=530.
            aRect.x -= aRect.width;
            aRect.width = 100;
            aRect.height = 100;
            if (GUI.Button(aRect, "SendPlatform"))
            {
                // Starts with no bits and ORs in each ticked platform; with both ticked the
                // request targets iOS | ANDROID.
                App.Network.RemoteNotification.RequestSendPlatform.EBitFlg flg = (App.Network.RemoteNotification.RequestSendPlatform.EBitFlg)0;
                if (m_iOS_PushNotice)
                {
                    flg |= App.Network.RemoteNotification.RequestSendPlatform.EBitFlg.iOS;
                }
                if (m_Android_PushNotice)
                {
                    flg |= App.Network.RemoteNotification.RequestSendPlatform.EBitFlg.ANDROID;
                }
                // Zero means neither toggle is ticked, which is reported on the status line
                // instead of being sent.
                if (flg != 0)
                {
                    m_netReq = new App.Network.RemoteNotification.RequestSendPlatform(
                        flg,
                        "app06test",
                        "PlatformNotice testBodyText"
                    );

                    AppSystem.Control.EnQueueNetworkRequest(m_netReq);
                }
                else
                {
                    m_StatuMsg = "NoSelect TargetPlatform";
                }
            }
            aRect.y += aRect.height;
        }

        enum ENet
        {
            Wait,
            Connect,
        };

        ENet m_netState;
        /// <summary>
        /// Pending request shared between myOnDrawGUI, which sets it, and exec, which polls and
        /// clears it; null means idle.
        /// </summary>
        App.Network.Obj m_netReq = null;
        long m_connectTime = 0; // 接続処理に掛かった時間
        System.Diagnostics.Stopwatch m_sw = new System.Diagnostics.Stopwatch();

        bool m_iOS_PushNotice = false;
        bool m_Android_PushNotice = false;
        string m_StatuMsg = "---";
        string m_inputUserId = string.Empty;
    }
}
