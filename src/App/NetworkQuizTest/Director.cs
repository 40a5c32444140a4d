/*
 * A test scene that sends one MessagePack-packed TestData record, RC4-encrypted, as the form field
 * "data" of a POST, then decrypts, verifies and unpacks the reply into the same record type.
 * Pressing the on-screen button starts a coroutine that polls the WWW request for up to ten
 * seconds and then hands it to the parser. The parser splits the decrypted bytes at their first
 * line break into a signature and a signed payload, checks an HMAC-SHA1 signature, and splits the
 * payload again to reach the body. Separately, exec watches a queued App.Network.Obj request, logs
 * its size and records elapsed stopwatch time for the GUI, and benchmark times LitJson against
 * MsgPack on 2000-record arrays, gathering its log lines in dispStrList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Common;
using LitJson;
using MsgPack;
using Scene;
using UnityEngine;

namespace App.NetworkQuizTest {
public class Director : SceneBase {

    // API/TestFunc にデータを送信、受け取ったデータを変換して取得する。

    private const string c_m_SignatureKey = "SIGNATURE_KEY_PLACEHOLDER";
    /// <summary>
    /// Shared RC4 key: the same bytes encrypt the request in networkTestPost and decrypt the reply
    /// in networkTestParseData.
    /// </summary>
    private static readonly byte[] c_m_aRc4Key = Encoding.UTF8.GetBytes("RC4_KEY_PLACEHOLDER");

    private enum ENet {
        Wait,
        Connect,
    }

    private enum ERequestType {
        None,
        StgData,
        QuizData,
    }

    /// <summary>
    /// Request polled by exec each frame; null means none is in flight, and exec nulls it after
    /// handling so a finished request is logged only once.
    /// </summary>
    private App.Network.Obj m_netReq = null;
    private ENet m_netState = ENet.Wait;
    /// <summary>
    /// Tags m_netReq so exec can prefix its log line; it is reset to None together with the
    /// request.
    /// </summary>
    private ERequestType m_reqType = ERequestType.None;
    /// <summary>
    /// Milliseconds read from m_sw when a request finishes, shown by myOnDrawGUI.
    /// </summary>
    private long m_connectTime = 0;
    private Stopwatch m_sw = new Stopwatch();
    /// <summary>
    /// Lines appended by benchmarkLog and joined into one log at the end of benchmark; nothing here
    /// clears it, so a later run also prints the earlier lines.
    /// </summary>
    private List<string> dispStrList = new List<string>();

    /// <summary>
    /// Wrapper giving both serializers a single object whose one field holds the whole array.
    /// </summary>
    class TestDataAll
    {
        public TestData[] data;
    }

    class TestNumericDataAll
    {
        public TestNumericData[] data;
    }

    /// <summary>
    /// Its public fields are what the packers write; the same shape is used for the request and for
    /// the reply body.
    /// </summary>
    class TestData
	{
        public int        	hp;
        public string      	name;
        public double       speed;
    }

    class TestNumericData
    {
        public int          val1;
        public int          val2;
        public double       val3;
    }

    protected override Define.ESceneKind getTransitionScene() {
        return Define.ESceneKind.TITLE;
    }

    protected override TemporaryData createTemporaryData() {
        return null;
    }

    protected override void initialize() {
        setCallback(BehaviourObj.ECallbackType.ON_GUI, myOnDrawGUI);
        m_netState = ENet.Wait;
        m_reqType = ERequestType.None;

        m_netReq = null;

        if (m_netReq != null) {
            AppSystem.Control.EnQueueNetworkRequest(m_netReq);
        }
    }

    /// <summary>
    /// Runs every frame; when a request ends its size is logged only on success, but state, timing
    /// and the request slot are reset on both success and error.
    /// </summary>
    protected override void exec() {
        if (m_netReq != null && m_netReq.IsEnd()) {
            if (!m_netReq.IsError()) {
                string str = string.Empty;
                switch (m_reqType) {
                    case ERequestType.StgData:
                    {
                        str += "StgData ";
                        break;
                    }
                    case ERequestType.QuizData:
                    {
                        str += "QuizData ";
                        break;
                    }
                }
                string responceStrData = m_netReq.GetResponseStringData();
                if (!string.IsNullOrEmpty(responceStrData)) {
                    // Size is the UTF-8 byte count of the returned string, so each non-ASCII
                    // character counts as 2 to 4 bytes.
                    int recivesize = Encoding.UTF8.GetByteCount(responceStrData);
                    str += "Recive(" + recivesize.ToString() + "byte)";
                    DebugLog.Print(str);
                }
            }
            m_netState = ENet.Wait;
            m_sw.Stop();
            m_connectTime = m_sw.ElapsedMilliseconds;
            m_netReq = null;
            m_reqType = ERequestType.None;
        }
    }

    protected override Scene.SpriteStudioMenu createRootMenu() {
        return null;
    }

    void myOnDrawGUI(){
        // Labels stack downward in 30-pixel rows: state at y 0, connect time at y 30.
        Rect rect = new Rect(0, 0, 100, 0);
        rect.height = 30;
        GUI.Label(rect, m_netState.ToString());
        rect.y += rect.height;
        rect.height = 30;
        rect.width = 200;
        GUI.Label(rect, "connect time =" + m_connectTime.ToString());
        rect.y += rect.height;

        rect.y += 100;
        rect.y += rect.height;
        // The rect is replaced outright, so the earlier y changes have no effect and the button
        // sits at x 150, y 0, 100 by 100 pixels.
        rect = new Rect(150, 0, 100, 100);

        // ----------------
        if (GUI.Button(rect, "TestRequest")) {
            // Each press starts its own coroutine, which sends one request.
            setCoroutine(networkTestFunc());
        }
    }

    /// <summary>
    /// シリアライズ/デシリアライズの速度と結果のログを出力する
    /// </summary>
    void benchmark()
    {
        // 2000 records with hp from 12456 to 14455 and a fixed name and speed give the JSON and
        // MsgPack rounds identical input.
        TestDataAll bmTestDataAll = new TestDataAll();
        bmTestDataAll.data = new TestData[2000];
        for(int i = 0; i < 2000; i++)
        {
            bmTestDataAll.data[i] = new TestData()
            {
                hp = 12456 + i,
                name = "TestUser",
                speed = 0.1,
            };
        }

        TestNumericDataAll bmTestNumericDataAll = new TestNumericDataAll();
        bmTestNumericDataAll.data = new TestNumericData[2000];
        for(int i = 0; i < 2000; i++)
        {
            bmTestNumericDataAll.data[i] = new TestNumericData()
            {
                val1 = 54321 + i,
                val2 = 98765 + i,
                val3 = 0.1234,
            };
        }

        // Ten rounds; serialization and deserialization are timed separately, and size is the
        // UTF-8 byte count of the JSON text.
        for (int i=0;i<10;i++)
        {
            TimeSpan timeSer;
            TimeSpan timeDeser;
            int size;
            Stopwatch sw = Stopwatch.StartNew();
            string bmjsonStr = JsonMapper.ToJson( bmTestDataAll );
            sw.Stop();
            timeSer = sw.Elapsed;

            size = Encoding.UTF8.GetByteCount(bmjsonStr);
            sw = Stopwatch.StartNew();
            JsonMapper.ToObject<TestDataAll>(bmjsonStr);
            sw.Stop();
            timeDeser = sw.Elapsed;
            benchmarkLog(string.Format("Json{0}",i + 1), timeSer, timeDeser, size);
        }

        // One packer is reused for all ten rounds; size is the packed byte length.
        ObjectPacker bmPacker = new ObjectPacker();
        for (int i = 0; i < 10; i++)
        {
            TimeSpan timeSer;
            TimeSpan timeDeser;
            int size;
            Stopwatch sw = Stopwatch.StartNew();
            byte[] pkbuf = bmPacker.Pack( bmTestDataAll );
            sw.Stop();
            timeSer = sw.Elapsed;

            size = pkbuf.Length;
            sw = Stopwatch.StartNew();
            TestDataAll obj = bmPacker.Unpack<TestDataAll>(pkbuf);
            sw.Stop();
            timeDeser = sw.Elapsed;
            benchmarkLog(string.Format("MsgPack{0}",i + 1), timeSer, timeDeser, size);
        }

        {
            string logStr = "AllLog\n";
            foreach (var str in dispStrList)
            {
                logStr += str;
            }
            DebugLog.Print(logStr);
        }
    }

    void benchmarkLog(string title,System.TimeSpan serTime, System.TimeSpan deserTime,int size)
    {
        // Integer division truncates: 1500 bytes reports 1KB and anything under 1024 bytes reports
        // 0KB.
        size /= 1024;

        // title is concatenated into the format string itself, so a brace in it would be read as a
        // format item.
        var str = string.Format( title + "\nSer={0} Deser={1} Total={2} Size={3}KB",
                                    serTime, deserTime, serTime + deserTime, size );
        DebugLog.Print(str);
        str += "\n";
        dispStrList.Add(str);
    }

    /// <summary>
    /// The loop ends when the request is done, reports an error, or about ten seconds of frame time
    /// have accumulated; after a timeout the parser still runs on the unfinished request, and the
    /// WWW is disposed afterwards.
    /// </summary>
    IEnumerator networkTestFunc()
    {
        DebugLog.Print("NetworkTest Start");
        WWW www = networkTestPost();
        float fTime = 0;
        while (www.isDone == false && www.error == null) {
            // Time.deltaTime follows the time scale, so the timeout counts scaled game time rather
            // than wall-clock time.
            fTime += Time.deltaTime;
            if (fTime >= 10.0f) {
                DebugLog.Print("TimeOut !!");
                break;
            }
            yield return null;
        }
        networkTestParseData(www);
        www.Dispose();
        DebugLog.Print("NetworkTest End");

        yield return null;
    }

    WWW networkTestPost()
    {
        string url = App.Network.Define.URI + "testMsgPack/TestFunc";

        WWWForm form = new WWWForm();

        ObjectPacker packer = new ObjectPacker();
        byte[] postByte = null;
        {
            // hp is negative, so the request carries a signed integer encoding.
            TestData data = new TestData()
            {
                hp = -32458,
                name = "TestUser",
                speed = 0.5,
            };
            postByte = packer.Pack( data );
        }

        DebugLog.Print("PostSize = " + postByte.Length);

        // RC4で暗号化
        string encData = Common.Utility.EncryptRc4FromBytes(postByte, c_m_aRc4Key);
        // The field value is the text from EncryptRc4FromBytes; the reply is expected back as text
        // that DecryptRc4ToBytes reverses with the same key.
        form.AddField("data", encData);

        WWW www = new WWW(url, form);

        return www;
    }

    /// <summary>
    /// Expects the decrypted reply as signature, line break, payload, where the payload is itself
    /// header, line break, body. For bytes "SIG\nHDR\nBODY", sigbuf is "SIG", databuf is
    /// "HDR\nBODY", and the signature must equal the Base64 HMAC of all of "HDR\nBODY".
    /// </summary>
    void networkTestParseData(WWW www)
    {
        if (www.error != null){ 
            DebugLog.Print("Error = "+ www.error);
        }else{
            DebugLog.Print("Success ! Responce Size " + www.bytes.Length);
            DebugLog.Print("Success ! Responce " + www.text);

            // デコード
            byte[] decodeByteArray = Common.Utility.DecryptRc4ToBytes(www.text, c_m_aRc4Key);
            DebugLog.Print("Data + Sig Byte Size " + decodeByteArray.Length);

            // シグネチャとデータの分離
            byte[] sigbuf;
            byte[] databuf;
            splitByte(out sigbuf, out databuf, decodeByteArray);
            DebugLog.Print("Byte A Size " + (sigbuf != null ? sigbuf.Length : 0));
            DebugLog.Print("Byte B Size " + (databuf != null ? databuf.Length : 0));
            // A missing signature becomes an empty string, which never matches, because the
            // computed one is always 28 characters.
            string responceDataSiginature = Encoding.UTF8.GetString( sigbuf ?? new byte[0] );
            DebugLog.Print("Sig Size = " + Encoding.UTF8.GetBytes( responceDataSiginature ).Length);

            // databuf is null when there is no line break or nothing follows it; the whole
            // decrypted text is then logged instead.
            if( databuf == null )
            {
                DebugLog.Print("Error unknown " + Encoding.UTF8.GetString( decodeByteArray ));
            }
            else
            {
                DebugLog.Print("Data Size = " + databuf.Length);

                // 署名データを検査
                string responceCreateSiginature = createSignature( databuf );
                if (responceDataSiginature.CompareTo( responceCreateSiginature ) != 0) {                
                    DebugLog.Print("Error Signature RES:" + responceDataSiginature + " CMP:" + responceCreateSiginature);
                    return;
                }

                byte[] respHeader;
                byte[] respBody;
                // Only the bytes after the payload's first line break are unpacked; the header
                // part is not read.
                splitByte(out respHeader, out respBody, databuf);

                ObjectPacker packer = new ObjectPacker();
                TestData data = packer.Unpack<TestData>( respBody );

                DebugLog.Print( string.Format("HP={0} NAME={1} SPEED={2}",
                                                    data.hp, data.name, data.speed ));
            }
        }
    }

    /// <summary>
    /// Splits srcData at its first line break, LF or CRLF, into the part before and the part after;
    /// later breaks stay inside dest01. For 41 42 0D 0A 43 the CRLF is found at index 2, so dest00
    /// is 41 42 and dest01 is 43. A side that would be empty stays null, and both stay null when no
    /// break is found.
    /// </summary>
    void splitByte(out byte[] dest00, out byte[] dest01, byte[] srcData)
    {
        dest00 = null;
        dest01 = null;
        int index = 0;
        int size = srcData.Length;
        int splitLength = -1;
        while (index < size)
        {
            // 0x0a 0x0d を探す
            if (srcData[index] == 0x0a)
            {
                splitLength = 1;
                break;
            }
            else if ((index + 1) < size)
            {
                // A lone CR that is not followed by LF is kept as ordinary data.
                if (srcData[index] == 0x0d && srcData[index + 1] == 0x0a)
                {
                    splitLength = 2;
                    break;
                }
            }
            index++;
        }
        if (splitLength == -1) {
            // 分割ポイントが見つからない場合
            return;
        }

        int sigsize = index;
        if (sigsize > 0)
        {
            dest00 = new byte[sigsize];
            Array.Copy(srcData, 0, dest00, 0, sigsize);
        }
        // Data starts after the separator, so its length subtracts the separator's 1 or 2 bytes as
        // well as the signature.
        int datasize = size - index - splitLength;
        if (datasize > 0)
        {
            dest01 = new byte[datasize];
            Array.Copy(srcData, ((index) + splitLength), dest01, 0, datasize);
        }
    }

    /// <summary>
    /// Base64 of the 20-byte SHA-1 HMAC, always 28 characters; a new HMAC instance is made per
    /// call.
    /// </summary>
    string createSignature(byte[] data)
    {
        HMACSHA1 hmacsha1 = new HMACSHA1( Encoding.UTF8.GetBytes( c_m_SignatureKey ) );
        string sig = Convert.ToBase64String(hmacsha1.ComputeHash(data));
        return sig;
    }
}
}
