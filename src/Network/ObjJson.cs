/*
 * JSON request type: subclasses write fields through addPostData inside createPostData, and
 * makePostData signs the JSON and encrypts it for posting. Replies are decrypted, split into a
 * signature line and the rest, checked against a local signature, then split again into a header
 * line, parsed into the response header, and a data part kept as text and handed to the subclass's
 * deserializer.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using AppSystem;
using Common;
using LitJson;

namespace Network
{
    public abstract class ObjJson:ObjBase
    {
        protected ObjJson()
        {
        }

        /// <summary>
        /// These overloads write into the writer that makePostData creates just before calling
        /// createPostData.
        /// </summary>
        protected sealed override void addPostData(string propertyName, bool bValue)
        {
            m_JsonWriter.WritePropertyName(propertyName);
            m_JsonWriter.Write(bValue);
        }

        protected sealed override void addPostData(string propertyName, ulong ulValue)
        {
            m_JsonWriter.WritePropertyName(propertyName);
            m_JsonWriter.Write(ulValue);
        }

        protected sealed override void addPostData(string propertyName, long lValue)
        {
            m_JsonWriter.WritePropertyName(propertyName);
            m_JsonWriter.Write(lValue);
        }

        protected sealed override void addPostData(string propertyName, int iValue)
        {
            m_JsonWriter.WritePropertyName(propertyName);
            m_JsonWriter.Write(iValue);
        }

        protected sealed override void addPostData(string propertyName, double dValue)
        {
            m_JsonWriter.WritePropertyName(propertyName);
            m_JsonWriter.Write(dValue);
        }

        protected sealed override void addPostData(string propertyName, decimal value)
        {
            m_JsonWriter.WritePropertyName(propertyName);
            m_JsonWriter.Write(value);
        }

        protected sealed override void addPostData(string propertyName, string value)
        {
            m_JsonWriter.WritePropertyName(propertyName);
            m_JsonWriter.Write(value);
        }

        protected sealed override string makePostData(out string signature)
        {
            m_JsonWriter = new JsonWriter();

            m_JsonWriter.WriteObjectStart();
            createPostData();
            m_JsonWriter.WriteObjectEnd();
            string result = m_JsonWriter.ToString();

            // An object with no fields serializes as {} (2 characters), so nothing is posted and
            // post falls back to a GET.
            if( result.Length <= c_SIZE_MIN_POST_DATA ){
                signature = null;
                return null;
            }

            // The signature covers the plain JSON, before encryption.
            signature = createSignatureFromJson(result);
            if(isEncrypt())
            {
                return Utility.EncryptRc4( result, getRc4Key() );
            }
            else
            {
                return result;
            }
        }

        public sealed override string GetResponseStringData()
        {
            return m_ResponseJsonData;
        }

        protected sealed override void createResponseObj(string responseData, out IResponseObj response, out IDeserializer deserializer)
        {
            deserializer = null;
            ResponseObj<string> resObj = new ResponseObj<string>();
            string responseJson = null;
            string resultErrorDebugDump = null;

            do
            {
                string decodeData = string.Empty;
                try
                {
                    // Decryption runs whatever isEncrypt returns; any exception becomes
                    // ERROR_UNKNOWN with its message as description.
                    decodeData = Utility.DecryptRc4(responseData, getRc4Key());
                }catch(Exception e){
                    resObj.SetId((int)EResId.ERROR_UNKNOWN);
                    resObj.SetDescription(e.Message);
                    resultErrorDebugDump = "Common.Utility.DecryptRc4 Errror " + e.Message+ "\nresponseData"+responseData;
                    break;
                }

                string resSignature;
                // Expected layout is signature, newline, JSON; e.g. S, newline, {h}, newline, {d}
                // gives resSignature S and responseJson {h}, newline, {d}.
                splitText(out resSignature, out responseJson, decodeData);
                // No newline means no JSON part.
                if(responseJson == null)
                {
                    resObj.SetId((int)EResId.ERROR_UNKNOWN);
                    resultErrorDebugDump = "error unknown ";
                    resultErrorDebugDump += decodeData;
                    break;
                }

                // The signature covers both the header line and the data, so changing either fails
                // the check.
                string localSignature = createSignatureFromJson(responseJson);
                if(resSignature.CompareTo( localSignature ) != 0){
                    resObj.SetId((int)EResId.ERROR_SIGNATURE);
                    resultErrorDebugDump = "RES:"+resSignature+" CMP:"+localSignature;
                    resObj.SetDescription(resultErrorDebugDump);
                    break;
                }

                string responseJsonHeader;
                // Second split: the first line is the header JSON, the rest is the data kept for
                // GetResponseStringData.
                splitText(out responseJsonHeader, out m_ResponseJsonData, responseJson);
                try
                {
                    resObj.SetHeader(JsonMapper.ToObject<ResponseObj<string>.Header>(responseJsonHeader));
                }
                catch (Exception e)
                {
                    resObj.SetId((int)EResId.ERROR_UNKNOWN);
                    resObj.SetDescription(e.Message);
                    resultErrorDebugDump = "Json " + e.Message;
                    break;
                }

                // A parsed header with a non-zero id is a server-side error; no deserializer is
                // made.
                if( resObj.GetId() != 0 ){
                    resultErrorDebugDump = "ResId:"+resObj.GetId();
                    break;
                }


                // An OK reply with no data part is still a success, just without a deserializer.
                if(string.IsNullOrEmpty(m_ResponseJsonData))
                {
                    break;
                }

                resObj.SetData(m_ResponseJsonData);
                // The subclass chooses the data type; when createDeserializer returns null only
                // the raw text is kept.
                deserializer = createDeserializer();
                if(deserializer != null && m_ResponseJsonData != null )
                {
                    deserializer.SetData(m_ResponseJsonData);
                }
            }
            while(false);

            response = (IResponseObj)resObj;

            // Debug builds log either the failure reason or the verified JSON.
            if(Debug.isDebugBuild)
            {
                if(resultErrorDebugDump != null)
                {
                    DebugLog.Print("error "+getURI()+" "+resultErrorDebugDump , DebugLog.ECategory.NETWORK);
                }
                else
                {
                    DebugLog.Print(responseJson + "\nURL=" + getURI() , DebugLog.ECategory.NETWORK);
                }
            }
        }

        private string createSignatureFromJson(string data)
        {
            return createSignature( Encoding.UTF8.GetBytes(data) );
        }

        private void splitText(out string dest00, out string dest01, string srcData)
        {
            // A limit of 2 splits only at the first newline: a|b|c with | as newline gives a and
            // b|c; with no newline dest01 is null. Split always returns at least one element, so
            // dest00 is never null.
            string[] aStrDivText = srcData.Split("\n".ToCharArray(),2);
            dest00 = (aStrDivText.Length<=0) ? null : aStrDivText[0];
            dest01 = (aStrDivText.Length<=1) ? null : aStrDivText[1];
        }

        private const int c_SIZE_MIN_POST_DATA = 2;

        /// <summary>
        /// Starts empty and is set by the second split of each reply; null when the reply has no
        /// data line.
        /// </summary>
        private string m_ResponseJsonData = string.Empty;
        private JsonWriter m_JsonWriter;
    }
}
