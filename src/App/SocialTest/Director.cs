/*
 * A test scene that opens an in-app web view through WebMediator, using buttons drawn in the GUI
 * callback and a phase field that exec advances every frame. A button only records a request phase
 * while the scene is in Wait. On the next exec the view is created with m_OpenURL and the phase
 * moves to its matching wait state, where the polling variant takes WebMediator messages each
 * frame. exec also handles a finished App.Network.Obj request, logging its size and recording
 * stopwatch time for the state and connect-time labels.
 */
using System.Diagnostics;
using UnityEngine;
using Scene;
using Common;

namespace App.SocialTest {
public class Director : SceneBase {

    private enum ENet {
        Wait,
        Connect,
    }
    /// <summary>
    /// Each open phase creates the view once in exec and then moves to its _Wait counterpart; none
    /// of the code here sets the phase back to Wait.
    /// </summary>
    private enum EPhase{
        Wait,
        WebView,
        WebView_Wait,
        WebViewWithPollMsg,
        WebViewWithPollMsg_Wait,
    }
    private App.Network.Obj m_netReq = null;
    private ENet m_netState = ENet.Wait;
    private long m_connectTime = 0;
    private Stopwatch m_sw = new Stopwatch();
    private EPhase m_Phase = EPhase.Wait;
    /// <summary>
    /// URL handed to createWebView; it starts empty here and is passed as it stands.
    /// </summary>
    private string m_OpenURL = string.Empty;

    protected override Define.ESceneKind getTransitionScene() {
        return Define.ESceneKind.TITLE;
    }

    protected override TemporaryData createTemporaryData() {
        return null;
    }

    protected override void initialize() {
        setCallback(BehaviourObj.ECallbackType.ON_GUI, myOnDrawGUI);
        m_netState = ENet.Wait;

        m_netReq = null;
    }

    protected override void exec() {
        // On completion the size is logged only on success; state, timing and the request slot
        // reset either way.
        if (m_netReq != null && m_netReq.IsEnd()) {
            if (!m_netReq.IsError()) {
                string str = string.Empty;
                string responceStrData = m_netReq.GetResponseStringData();

                if (!string.IsNullOrEmpty(responceStrData)) {
                    int recivesize = System.Text.Encoding.UTF8.GetByteCount(responceStrData);
                    str += "Recive(" + recivesize.ToString() + "byte)";
                    DebugLog.Print(str);
                }
            }
            m_netState = ENet.Wait;
            m_sw.Stop();
            m_connectTime = m_sw.ElapsedMilliseconds;
            m_netReq = null;
        }
        switch( m_Phase ){
            case EPhase.Wait: break;
            case EPhase.WebView:
            {
                this.createWebView( m_OpenURL );
                m_Phase = EPhase.WebView_Wait;
                break;
            }
            case EPhase.WebView_Wait:
            {
                break;
            }

            case EPhase.WebViewWithPollMsg:
            {
                this.createWebView( m_OpenURL );
                m_Phase = EPhase.WebViewWithPollMsg_Wait;
                break;
            }
            case EPhase.WebViewWithPollMsg_Wait:
            {
                // One message is taken per frame for as long as this phase lasts.
                WebMediatorMessage message = WebMediator.PollMessage();
                if( message == null ){
                    break;
                };
                break;
            }
        }
    }

    protected override Scene.SpriteStudioMenu createRootMenu() {
        return null;
    }
    void createWebView( string url )
    {
        WebMediator.Install();
        WebMediator.LoadUrl( url );
        // Install runs before the page is loaded and shown. Margins are 5 percent of the screen,
        // cast down to int, the first and third taken from width and the second and fourth from
        // height: on 1920 by 1080 that gives 96 and 54.
        WebMediator.SetMargin( (int)(Screen.width*0.05), (int)(Screen.height*0.05), (int)(Screen.width*0.05), (int)(Screen.height*0.05) );
        WebMediator.Show();
    }
    void myOnDrawGUI(){
        Rect rect = new Rect(0, 0, 100, 0);
        rect.height = 30;
        GUI.Label(rect, m_netState.ToString());
        rect.y += rect.height;
        GUI.Label(rect, "connect time =" + m_connectTime.ToString());
        rect.y += rect.height;

        // ----------------
        rect.height = 20;
        rect.width = 400;
        GUI.Label(rect, "==================================");
        rect.y += rect.height;

        rect.width = 100;
        rect.height = 100;
        if (GUI.Button(rect, "Open\nWebView")) {
            // Presses are ignored unless the scene is in Wait, so a second view is not requested
            // while one is pending.
            if( m_Phase == EPhase.Wait ){
                m_Phase = EPhase.WebView;
            }
        }
        rect.y += rect.height;

        rect.width = 100;
        rect.height = 100;
        if (GUI.Button(rect, "Open\nWebViewPoll")) {
            if( m_Phase == EPhase.Wait ){
                m_Phase = EPhase.WebViewWithPollMsg;
            }
        }
        rect.y += rect.height;

        rect.width = 100;
        rect.height = 100;
        if (GUI.Button(rect, "OBVEVIO\nLogout")) {
        }
        rect.y += rect.height;

    }
}
}
