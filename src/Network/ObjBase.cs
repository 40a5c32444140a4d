/*
 * Base for one HTTP request to the server, run as Unity coroutines. Exec sends the body built by
 * makePostData, waits with a timeout and a reachability check, then turns the reply or transport
 * error into an IResponseObj and an optional IDeserializer through the subclass's
 * createResponseObj. Callers check IsError; on success they call Success, on failure they run
 * Error, which shows maintenance, version-up or generic error windows and sets IsRetry and IsEnd.
 * The response id picks the error handling, and subclasses take over ids other than maintenance
 * and version-up through error.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections;
using AppSystem;
using Common;
using LitJson;
using MsgPack;

namespace Network
{
    public abstract class ObjBase
    {
        protected abstract string getURI();
        protected abstract void createResponseObj(string responseData, out IResponseObj response, out IDeserializer deserializer);

        protected ObjBase()
        {
        }

        /// <summary>
        /// Coroutine that yields one frame per poll. m_bError marks only a timeout or lost
        /// reachability; a transport error ends the loop with m_bError false, so parseData turns it
        /// into an error response.
        /// </summary>
        public IEnumerator Exec()
        {
            m_bError = false;

            WWW www = post();

            float fTime = Time.realtimeSinceStartup;

            while( !www.isDone && www.error == null ){
                // Counts unscaled real time from the request start against c_m_fTimeOutTime.
                if( Time.realtimeSinceStartup - fTime >= c_m_fTimeOutTime ){
                    m_bError = true;
                    break;
                }
                if( Application.internetReachability == NetworkReachability.NotReachable ){
                    m_bError = true;
                    break;
                }
                yield return null;
            }

            // After a timeout or loss of reachability parseData is skipped and the response object
            // is not replaced.
            if( !m_bError ){
                parseData(www) ;
            }

            www.Dispose();
            www = null;

            // Logs the URI and elapsed real time, also on failure.
            DebugLog.Print( getURI() + " \nused time " + (Time.realtimeSinceStartup - fTime) + "(s)" ,DebugLog.ECategory.NETWORK );
        }

        public bool IsError()
        {
            // True for timeout or lost reachability, or when the response header id is not
            // RESPONSE_OK.
            return (m_bError || (m_ResponseObj != null && m_ResponseObj.IsError())) ? true : false;
        }

        public bool IsEnd()
        {
            return m_bEnd;
        }

        /// <summary>
        /// Runs the subclass hook before marking the request ended.
        /// </summary>
        public void Success()
        {
            success();
            m_bEnd = true;
        }

        public bool IsEnableResponseData()
        {
            return (m_ResponseObj == null) ? false : true;
        }

        /// <summary>
        /// Casts whatever the deserializer holds; default(T) when createResponseObj made no
        /// deserializer, e.g. after an error or with empty data.
        /// </summary>
        public T GetResponseData<T>()
        {
            if(m_Deserializer == null)
            {
                return default(T);
            }
            return ((T)m_Deserializer.GetData());
        }

        public int GetResponseId()
        {
            if (m_ResponseObj == null)
            {
                // -1 means no response object exists; Error shows it in the generic message.
                return -1;
            }
            return m_ResponseObj.GetId();
        }

        public int GetResponseCode()
        {
            return m_ResponseObj.GetCode();
        }

        public string GetResponseDescription()
        {
            return m_ResponseObj.GetDescription();
        }

        public virtual string GetResponseStringData()
        {
            return string.Empty;
        }

        /// <summary>
        /// Hooks for subclasses; the base versions do nothing, sign with c_m_SignatureKey, encrypt,
        /// use c_m_aRc4Key and create no deserializer.
        /// </summary>
        protected virtual void success() { }
        protected virtual void createPostData() { }
        protected virtual string getSignatureKey() { return c_m_SignatureKey; }
        protected virtual bool isEncrypt() { return true; }
        protected virtual byte[] getRc4Key() { return c_m_aRc4Key; }
        protected virtual IDeserializer createDeserializer() { return null; }
        protected virtual string getBaseAddress() { return string.Empty; }

        /// <summary>
        /// The base returns null, which makes post send a plain GET; a non-null result is posted
        /// with its signature.
        /// </summary>
        protected virtual string makePostData(out string signature)
        {
            signature = null;
            return null;
        }

        /// <summary>
        /// Only ObjJson gives these bodies; here the value is dropped.
        /// </summary>
        protected virtual void addPostData(string propertyName, bool bValue) { }
        protected virtual void addPostData(string propertyName, ulong ulValue) { }
        protected virtual void addPostData(string propertyName, long lValue) { }
        protected virtual void addPostData(string propertyName, int iValue) { }
        protected virtual void addPostData(string propertyName, double dValue) { }
        protected virtual void addPostData(string propertyName, decimal value) { }
        protected virtual void addPostData(string propertyName, string value) { }

        /// <summary>
        /// A null body means no form, so WWW issues a GET; otherwise the signature and data fields
        /// make it a POST.
        /// </summary>
        private WWW post()
        {
            string signature;
            string data = makePostData(out signature);
            if( data ==null ){
                return new WWW( getURI());
            }

            WWWForm form = new WWWForm();

            form.AddField("signature", signature);
            form.AddField("data", data);

            return new WWW( getURI(), form);
        }

        private void parseData(WWW responseData)
        {
            string resultErrorDebugDump = null;
            // do/while(false) lets each failure break out to the shared debug log below.
            do
            {
                if (responseData.error != null)
                {
                    resultErrorDebugDump = responseData.error;
                    // The status code is the first run of three digits in the error text, e.g.
                    // 404; with no match Value is empty, TryParse fails and iCode is 0.
                    Match match = Regex.Match(responseData.error, @"\d\d\d");
                    int iCode;
                    int.TryParse(match.Value, out iCode);
                    m_ResponseObj = createErrorResponse((int)EResId.ERROR_CONNECTION_GAMESERVER, iCode, responseData.error);
                    break;
                }
                // A finished request with no text is reported as ERROR_UNKNOWN with code 0.
                if (responseData.isDone && string.IsNullOrEmpty(responseData.text))
                {
                    resultErrorDebugDump = "responseData.text empty !!";
                    m_ResponseObj = createErrorResponse((int)EResId.ERROR_UNKNOWN);
                    break;
                }
                // The subclass decodes the body and supplies both the response and the
                // deserializer.
                createResponseObj(responseData.text, out m_ResponseObj, out m_Deserializer);
            } while (false);

            if (Debug.isDebugBuild && resultErrorDebugDump != null)
            {
                DebugLog.PrintError("error " + getURI() + " " + resultErrorDebugDump, DebugLog.ECategory.NETWORK);
            }
        }

        protected string createSignature(byte[] data)
        {
            // HMAC-SHA1 keyed with the UTF-8 bytes of getSignatureKey, returned as Base64; ObjJson
            // compares this with the signature in each reply.
            HMACSHA1 sha1 = new HMACSHA1(Encoding.UTF8.GetBytes(getSignatureKey()));
            return Convert.ToBase64String(sha1.ComputeHash(data));
        }

        /// <summary>
        /// Builds a header-only response; IsError on it is true unless resId is RESPONSE_OK.
        /// </summary>
        protected IResponseObj createErrorResponse(int resId, int code=(int)0, string description=("") )
        {
            ResponseObj<string> responseObj = new ResponseObj<string>();
            responseObj.SetId(resId);
            responseObj.SetCode(code);
            responseObj.SetDescription(description);
            return responseObj;
        }

        /// <summary>
        /// Coroutine run after a failed request. It fades out, runs errorProcess every frame until
        /// it returns false, then shows the generic window or a select window depending on the
        /// flags left, fades back in and sets IsEnd only when no retry was chosen.
        /// </summary>
        public IEnumerator Error()
        {
            m_bRetry = true;
            // Decided on the first call and kept for later calls: fade only if no fade was drawn
            // then; the same choice controls the fade-in at the end.
            m_bFade = m_bFade ?? !AppSystem.Control.IsFadeDraw();
            if(m_bFade.Value)
            {
                AppSystem.Control.FadeOut(Color.black,c_m_fFadeTime);
            }

            //基底エラー処理
            int iResponseId = GetResponseId();
            // Defaults show the generic window; a subclass's error may clear bOpenWindow, set
            // bOpenSelectWindow or change bRetry, and returns true to keep being polled.
            bool bOpenWindow = true;
            bool bOpenSelectWindow = false;
            while(errorProcess(ref bOpenWindow,ref bOpenSelectWindow, ref m_bRetry, iResponseId))
            {
                yield return null;
            }

            if(bOpenWindow)
            {
                // The generic window always leads to a retry, overriding what error set.
                m_bRetry = true;
                m_bClose = false;
                openWindow(AppSystem.Control.GetMessage(c_m_iMsgErrTitle), string.Format(AppSystem.Control.GetMessage(c_m_iMsgErrBody), iResponseId), closeWindow);
                while(!m_bClose)
                {
                    yield return null;
                }
            }
            else if( bOpenSelectWindow )
            {
                m_bClose = false;
                // The select window's answer decides the retry: true retries, false ends the
                // request.
                openSelectWindow(AppSystem.Control.GetMessage( c_m_iMsgErrTitle ), string.Format(AppSystem.Control.GetMessage( c_m_iMsgErrBody ), iResponseId), (bool bSelect) => { m_bRetry = bSelect; m_bClose = true; });
                while( !m_bClose ){
                    yield return null;
                }
            }


            if(m_bFade.Value)
            {
                AppSystem.Control.FadeIn(Color.black,c_m_fFadeTime);
                while(AppSystem.Control.IsFade())
                {
                    yield return null;
                }
            }

            m_bEnd = !m_bRetry;
            yield break;
        }

        public bool IsRetry()
        {
            return m_bRetry;
        }

        protected void openWindow(string title,string bodyText,Action closeCallback)
        {
            App.MenuCommonControl.OpenSystemWindow(title,bodyText,closeCallback);
        }

        protected void openSelectWindow(string title,string bodyText,Action<bool> closeCallback)
        {
            App.MenuCommonControl.OpenSystemSelectWindow(title,bodyText,closeCallback);
        }

        protected virtual bool error(ref bool bOpenWindow,ref bool bOpenSelectWindow,ref bool bRetry,int iResponseId)
        {
            return false;
        }

        /// <summary>
        /// Maintenance and version-up are handled here and always return true, so Error's loop does
        /// not end for them: a window opens, and once closed the application quits. Other ids go to
        /// the subclass's error.
        /// </summary>
        private bool errorProcess(ref bool bOpenWindow,ref bool bOpenSelectWindow,ref bool bRetry,int iResponseId)
        {
            switch((EResId)iResponseId)
            {
            case EResId.ERROR_MAINTENANCE:   //メンテナンス
            case EResId.ERROR_VERSIONUP:     //バージョンアップ
                switch(m_ExitStep)
                {
                case EExitStep.INIT:
                    m_bClose = false;
                    // Maintenance shows the server's description as the body; version-up uses
                    // fixed messages.
                    string title = iResponseId != (int)EResId.ERROR_VERSIONUP ? AppSystem.Control.GetMessage(c_m_iMsgMaintenanceTitle) : AppSystem.Control.GetMessage(c_m_iMsgVersionUpTitle);
                    string body = iResponseId != (int)EResId.ERROR_VERSIONUP ? GetResponseDescription() : AppSystem.Control.GetMessage(c_m_iMsgVersionUpBody);
                    openWindow(title, body, closeWindow);
                    m_ExitStep = EExitStep.WAIT;
                    break;
                case EExitStep.WAIT:
                    if(m_bClose)
                    {
                        m_ExitStep = EExitStep.QUIT;
                    }
                    break;
                case EExitStep.QUIT:
                    // Reached on the frame after the window closes; version-up also opens the
                    // update page.
                    Application.Quit();
                    if(iResponseId==(int)EResId.ERROR_VERSIONUP)
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=jp.co.teldanor.App06");   //バージョンアップに飛ばす
                    }
                    break;
                }
                return true;
            default:
                return error(ref bOpenWindow,ref bOpenSelectWindow,ref bRetry,iResponseId);
            }
        }
        private void closeWindow()
        {
            m_bClose = true;
        }

        /// <summary>
        /// Ids from the response header; only RESPONSE_OK (0) counts as success in
        /// ResponseObj.IsError.
        /// </summary>
        protected enum EResId
        {
            RESPONSE_OK =0,

            ERROR_APP_VERSION = 1,
            ERROR_UNKNOWN = 2,
            ERROR_SIGNATURE = 3,
            ERROR_SEND_PARAMETER = 4,

            ERROR_AUTHORIZE = 100,
            ERROR_AUTHORIZE_RETRY = 101,

            ERROR_TRANSACTION_CREATE = 200,
            ERROR_TRANSACTION_OPEN = 201,
            ERROR_TRANSACTION_CLOSE = 202,

            ERROR_TRANSACTION_DB = 203,

            ERROR_CONNECTION_GAMESERVER = 300,
            ERROR_CONNECTION_DATABASE = 301,
            ERROR_CONNECTION_PLATFORM = 302,

            DATABASE_NO_RESOURCE = 400,

            ERROR_MAINTENANCE = 1000,
            ERROR_VERSIONUP = 1010,
            ERROR_DEVICE_AUTHORIZE = 1100,
        }

        private enum EExitStep
        {
            INIT,
            WAIT,
            QUIT,
        }

        /// <summary>
        /// Response header plus typed data; SetHeader replaces the whole header when it is parsed
        /// from JSON.
        /// </summary>
        protected class ResponseObj<T> : IResponseObj
        {
            public ResponseObj()
            {
                m_Header = new Header();
            }

            public void SetId(int iId)
            {
                m_Header.SetId(iId);
            }

            public void SetCode(int iCode)
            {
                m_Header.SetCode(iCode);
            }

            public void SetDescription(string description)
            {
                m_Header.SetDescription(description);
            }

            public void SetHeader(Header header)
            {
                m_Header = header;
            }

            public int GetId()
            {
                return m_Header.GetId();
            }

            public int  GetCode()
            {
                return m_Header.GetCode();
            }

            public string GetDescription()
            {
                return m_Header.GetDescription();
            }

            public void SetData(T data)
            {
                m_Data = data;
            }

            public T GetData()
            {
                return m_Data;
            }

            public bool IsError()
            {
                // A null header, as SetHeader(null) leaves, counts as an error.
                if(m_Header== null ){
                    return true;
                }
                return m_Header.GetId()==(int)EResId.RESPONSE_OK ? false : true;
            }

            /// <summary>
            /// Public fields named id, statusCode and description, which JsonMapper fills by name
            /// from the reply's header line.
            /// </summary>
            public class Header
            {
                public Header()
                {
                }

                public void SetId(int _id)
                {
                    id = _id;
                }

                public int GetId()
                {
                    return id;
                }

                public void SetCode(int _statusCode)
                {
                    statusCode = _statusCode;
                }

                public int GetCode()
                {
                    return statusCode;
                }

                public void SetDescription(string _description)
                {
                    description = _description;
                }

                public string GetDescription()
                {
                    return description;
                }

                public int    id;
                public int    statusCode;
                public string description;
            }

            private Header m_Header;
            private T m_Data;
        }

        /// <summary>
        /// Holds T decoded from MessagePack bytes or a JSON string; a failed decode is logged and
        /// keeps the earlier value, default(T) if none.
        /// </summary>
        protected class Deserializer<T> : IDeserializer
        {
            public Deserializer()
            {

            }

            public void SetData(byte[] bytes)
            {
                try{
                    ObjectPacker obj = new ObjectPacker();
                    m_Data = obj.Unpack<T>(bytes);
                }
                catch(Exception e){
                    DebugLog.PrintError( "Deserialize error "+e.Message ,DebugLog.ECategory.ALL );
                }
            }

            public void SetData(string str)
            {
                try{
                    m_Data = JsonMapper.ToObject<T>(str);
                }
                catch(Exception e){
                    DebugLog.PrintError( "Deserialize error "+e.Message ,DebugLog.ECategory.ALL );
                }
            }

            public object GetData()
            {
                return m_Data;
            }

            private T m_Data;
        }

        protected interface IResponseObj
        {
            int GetId();
            int GetCode();
            string GetDescription();
            bool IsError();
        }

        protected interface IDeserializer
        {
            void SetData(string str);
            void SetData(byte[] bytes);
            object GetData();
        }

        /// <summary>
        /// Real seconds Exec waits before giving up.
        /// </summary>
        private const float c_m_fTimeOutTime = 60.0f;
        private const string  c_m_SignatureKey = "SIGNATURE_KEY_PLACEHOLDER";
        private const float c_m_fFadeTime = 0.2f;

        /// <summary>
        /// Message ids passed to AppSystem.Control.GetMessage; c_m_iMsgErrBody is formatted with
        /// the response id as its first argument.
        /// </summary>
        private const int c_m_iMsgErrTitle = 0;
        private const int c_m_iMsgErrBody = 1;
        private const int c_m_iMsgVersionUpTitle = 2;
        private const int c_m_iMsgVersionUpBody = 3;
        private const int c_m_iMsgMaintenanceTitle = 4;

        private bool m_bError = false;
        private bool m_bEnd = false;
        private IResponseObj m_ResponseObj =null;
        private IDeserializer m_Deserializer =null;
        private bool m_bRetry = false;
        private bool m_bClose = false;
        /// <summary>
        /// null until the first Error call decides whether to fade.
        /// </summary>
        private bool? m_bFade = null;
        private static readonly byte[] c_m_aRc4Key = System.Text.Encoding.UTF8.GetBytes("RC4_KEY_PLACEHOLDER");
        /// <summary>
        /// Progress of the maintenance or version-up window; it is not reset.
        /// </summary>
        private EExitStep m_ExitStep = EExitStep.INIT;
    }
}
