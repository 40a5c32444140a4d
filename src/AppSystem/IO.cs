/*
 * Runs file, scene, resource and web operations one at a time on a single coroutine that starts
 * when the object's START callback fires. Each EnQueue method wraps its arguments in an ObjBase
 * subclass and appends it to m_QueList. The coroutine walks a copy of that list in order, calls
 * Start, runs Exec, then either reports success or polls the error callback. The success callback
 * gets whatever getSuccessCallbackArgs returns for that operation, and CleanUp runs after every
 * attempt. An operation leaves the list only when it succeeds or when its error callback declines
 * a retry.
 */
namespace AppSystem
{
	public class IO : Base
	{
		public IO() : base()
		{
			// Holds pending operations in enqueue order. An operation stays here until it finishes
			// without a retry, so a retried one runs again on a later pass of the coroutine.
			m_QueList = new System.Collections.Generic.List<ObjBase>();
		}

        public void EnQueueLoadSceneObj(string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback) {
            AddQue(new LoadSceneObj(name, successCallback, errorCallback));
        }

        public void EnQueueLoadSyncSceneObj(string name, IOSuccessCallback successCallback) {
            AddQue(new LoadSyncSceneObj(name, successCallback));
        }

        public void EnQueueWriteObj(byte[] aBuf, string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback) {
            AddQue(new WriteObj(aBuf, name, successCallback, errorCallback));
        }

        public void EnQueueLoadResourceObj(string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback) {
            AddQue(new LoadResourceObj(name, successCallback, errorCallback));
        }

        public void EnQueueLoadObj(string path, IOSuccessCallback successCallback, IOErrorCallback errorCallback) {
			AddQue(new LoadObj(path, successCallback, errorCallback));
		}

        public void EnQueueAssetBundleLoadObj(string path, IOSuccessCallback successCallback, IOErrorCallback errorCallback) {
            AddQue(new LoadObj("file://" + getDataDirectoryPath() + path, successCallback, errorCallback));
        }

        public void EnQueueDownLoadObj(string name, string outputName, IOSuccessCallback successCallback, IOErrorCallback errorCallback, IODataCheckCallback dataCheckCallback) {
            AddQue(new DownLoadObj(name, outputName, successCallback, errorCallback, dataCheckCallback));
        }

        public bool FileExists(string filePath) {
            // The path is resolved under the persistent data directory, the same root that
            // WriteObj and DownLoadObj write into.
            return System.IO.File.Exists(getDataDirectoryPath() + filePath);
        }

        public int GetNumQue() {
            // This count includes the operation currently running, because an operation is removed
            // only after its callbacks and CleanUp have run.
            return m_QueList.Count;
        }

        protected override void createBehaviour() {
            // Operations queued before START fires just wait in the list until the coroutine
            // begins.
            setCallback(BehaviourObj.ECallbackType.START, start);
        }

        protected override string getObjName() {
            return "IO";
        }

        void start() {
            setCoroutine(coroutine());
        }

        void AddQue(ObjBase que)
        {
            m_QueList.Add(que);
        }

        System.Collections.IEnumerator coroutine() {
            while(true) {
                // The loop iterates a snapshot because items are removed from m_QueList inside it,
                // and removing from a List being enumerated would throw. Items added during this
                // pass are picked up on the next pass.
                var queList = new System.Collections.Generic.List<ObjBase>(m_QueList);
                foreach(var que in queList) {
                    que.Start();

                    // The outcome is checked only after the yielded Exec coroutine result, so
                    // IsError sees the state Exec left behind.
                    yield return setCoroutine(que.Exec());

                    if (que.IsError()) {
                        var retry = true;
                        // Error is called again every frame for as long as the error callback
                        // returns true. This lets the callback wait, for example on a user prompt,
                        // before it settles the retry flag.
                        while (que.Error(ref retry)) {
                            yield return null;
                        }
                        // On retry the operation is cleaned up but kept in m_QueList, so the next
                        // pass of the outer loop runs Exec on it again. With no error callback,
                        // retry stays true, and the operation is retried on every pass.
                        if (retry) {
                            que.CleanUp();
                            continue;
                        }
                    } else {
                        que.Success();
                    }

                    que.CleanUp();

                    // This runs after a success, or after an error whose callback set retry to
                    // false.
                    m_QueList.Remove(que);
                }

                // This wait gives one frame between passes, so an empty or all-retrying list does
                // not spin within a single frame.
                yield return null;
            }
        }

        static string getDataDirectoryPath()
        {
            return UnityEngine.Application.persistentDataPath + "/";
        }


        private abstract class ObjBase
        {
            protected string m_Name;
            IOSuccessCallback m_SuccessCallback;
            IOErrorCallback m_ErrorCallback;
            /// <summary>
            /// This is set by Start and used only to report the elapsed time in the success log.
            /// </summary>
            float m_fStartTime;

            public abstract System.Collections.IEnumerator Exec();
            public abstract bool IsError();

            public ObjBase(string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback)
            {
                m_Name = name;
                m_SuccessCallback = successCallback;
                m_ErrorCallback = errorCallback;
            }

            public void Start() {
                m_fStartTime = UnityEngine.Time.realtimeSinceStartup;
            }

            public void Success()
            {
                // The success callback runs before the log line and before CleanUp, so objects
                // handed to it, such as LoadObj's WWW, are still valid during the call.
                if (m_SuccessCallback != null) m_SuccessCallback(getSuccessCallbackArgs());
                DebugLog.Print("load success " + m_Name + "\nused time " + (UnityEngine.Time.realtimeSinceStartup - m_fStartTime).ToString() + "(s)", DebugLog.ECategory.IO);
            }

            public bool Error(ref bool bRetry) {
                DebugLog.PrintError("error " + m_Name, DebugLog.ECategory.IO);
                // Retry is preset to true. An error callback has to clear it to drop the
                // operation, and a missing callback leaves it true.
                bRetry = true;
                // A true return means the callback wants to be polled again next frame. A false
                // return ends the error handling with the current retry value.
                return (m_ErrorCallback != null) && m_ErrorCallback(ref bRetry, getErrorCode());
            }

            public virtual void CleanUp() {}

            protected virtual object getSuccessCallbackArgs() { return null; }
            protected virtual EIOErrorCode getErrorCode() { return EIOErrorCode.UNKNOWN; }
        }

        private class LoadSceneObj : ObjBase {
            UnityEngine.AsyncOperation m_Operation;

            public LoadSceneObj(string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback) : base (name, successCallback, errorCallback)
            {
                m_Operation = null;
            }

            public override System.Collections.IEnumerator Exec()
            {
                m_Operation = UnityEngine.Application.LoadLevelAdditiveAsync(m_Name);
                yield return m_Operation;
            }

            public override bool IsError()
            {
                // This counts as an error only if the async operation could not be created. A
                // scene that loads, however slowly, counts as success, and the callback receives
                // null.
                return m_Operation == null;
            }
        }

        private class LoadSyncSceneObj : ObjBase {
            public LoadSyncSceneObj(string name, IOSuccessCallback successCallback) : base (name, successCallback, null)
            {}

            public override System.Collections.IEnumerator Exec()
            {
                // No error callback is kept, and IsError is always false, so the success callback
                // always runs with a null argument after a one-frame wait.
                UnityEngine.Application.LoadLevel(m_Name);
                yield return null;
            }

            public override bool IsError()
            {
                return false;
            }
        }

        private class WriteObj : ObjBase {
            byte[] m_aBuf;
            bool m_bError;
            EIOErrorCode m_ErrorCode;

            public WriteObj(byte[] aBuf, string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback) : base (name, successCallback, errorCallback)
            {
                m_aBuf = aBuf;
                m_bError = false;
                m_ErrorCode = EIOErrorCode.UNKNOWN;
            }

            public override System.Collections.IEnumerator Exec()
            {
                string outputPath = getDataDirectoryPath() + m_Name;
                string dirName = System.IO.Path.GetDirectoryName(outputPath);
                // The directory is created before the write so that a nested name such as
                // "save/slot1.dat" works on first use.
                if (!System.IO.Directory.Exists(dirName)) {
                    System.IO.Directory.CreateDirectory(dirName);
                }
                try {
                    System.IO.File.WriteAllBytes(outputPath, m_aBuf);
                } catch (System.Exception e) {
                    m_bError = true;
                    // Any exception from the write is reported with the DISC_FULL code, whatever
                    // its actual type.
                    m_ErrorCode = EIOErrorCode.DISC_FULL;
                    DebugLog.PrintError("data write error " + e.Message, DebugLog.ECategory.ALL);
                }
                yield return null;
            }

            public override void CleanUp()
            {
                // The error flag is reset so that a retried write is judged only by its own
                // attempt.
                m_bError = false;
            }

            public override bool IsError()
            {
                return m_bError;
            }

            protected override EIOErrorCode getErrorCode()
            {
                return m_ErrorCode;
            }

        }

        private class LoadResourceObj : ObjBase {
            protected UnityEngine.Object m_Data;

            public LoadResourceObj(string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback) : base (name, successCallback, errorCallback)
            {
                m_Data = null;
            }

            public override System.Collections.IEnumerator Exec()
            {
                m_Data = UnityEngine.Resources.Load(m_Name);
                yield return null;
            }

            public override bool IsError()
            {
                // Resources.Load returns null when nothing matches the name, which makes the
                // operation an error. On success, the loaded object is passed to the callback.
                return m_Data == null;
            }

            protected override object getSuccessCallbackArgs()
            {
                return m_Data;
            }
        }

		private class LoadObj : ObjBase
		{
			UnityEngine.WWW m_WWW;

			public LoadObj( string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback) : base( name, successCallback, errorCallback)
			{}

			public override System.Collections.IEnumerator Exec()
			{
                m_WWW = new UnityEngine.WWW(m_Name);
				yield return m_WWW;
				if(m_WWW.error != null)
				{
					DebugLog.PrintError(m_WWW.error, DebugLog.ECategory.IO);
				}
			}

			public override void CleanUp()
			{
                // CleanUp runs right after the success callback. Any asset bundle is unloaded with
                // false, which keeps objects already loaded from it, and then the WWW is disposed,
                // so callbacks must not keep the WWW itself.
                if (m_WWW.assetBundle != null) {
                    m_WWW.assetBundle.Unload(false);
                }
				m_WWW.Dispose();
				m_WWW = null;
			}

			public override bool IsError()
			{
				return m_WWW.error != null;
			}

            protected override object getSuccessCallbackArgs()
            {
                // The callback receives the WWW, and it is the callback's job to read its text,
                // bytes or bundle.
                return m_WWW;
            }
		}

        private class DownLoadObj : ObjBase
        {
            string m_OutputName;
            IODataCheckCallback m_DataCheckCallback;
            bool m_bError;
            EIOErrorCode m_ErrorCode;
            object m_Data;

            public DownLoadObj(string name, string outputName, IOSuccessCallback successCallback, IOErrorCallback errorCallback, IODataCheckCallback dataCheckCallback) : base(name, successCallback, errorCallback) {
                m_OutputName = outputName;
                m_DataCheckCallback = dataCheckCallback;
                m_bError = false;
                m_ErrorCode = EIOErrorCode.UNKNOWN;
            }

            public override System.Collections.IEnumerator Exec()
            {
                // The current file time is appended as a query value, so each attempt, including a
                // retry, requests a distinct URL.
                var str = string.Format("{0}?datetime={1}", m_Name, System.DateTime.Now.ToFileTime());
                var getter = new UnityEngine.WWW(str);
                yield return getter;
                if (getter.error != null) {
                    DebugLog.PrintError(getter.error, DebugLog.ECategory.IO);
                    m_bError = true;
                } else if (m_DataCheckCallback( getter )) {
                    m_Data = getter.bytes;
                    // With an empty output name, nothing is written, and the bytes only go to the
                    // success callback.
                    if (m_OutputName.Length > 0) {
                        string outputPath = getDataDirectoryPath() + m_OutputName;
                        string dirName = System.IO.Path.GetDirectoryName(outputPath);
                        if (!System.IO.Directory.Exists(dirName)) {
                            System.IO.Directory.CreateDirectory(dirName);
                        }
                        try
                        {
                            System.IO.File.WriteAllBytes(outputPath, getter.bytes);
                        }
                        catch (System.IO.IOException e)
                        {
                            // Only IOException is caught here and reported as DISC_FULL, so m_Data
                            // is already set even though the operation now counts as an error.
                            m_bError = true;
                            m_ErrorCode = EIOErrorCode.DISC_FULL;
                            DebugLog.PrintError("download write error " + e.Message, DebugLog.ECategory.ALL);
                        }
                        finally
                        {
                            if (getter.assetBundle != null)
                            {
                                // Any bundle created from the response is unloaded together with
                                // its loaded objects. The saved bytes and m_Data are raw data and
                                // stay usable.
                                getter.assetBundle.Unload(true);
                            }
                        }
                    }
                } else {
                    m_bError = true;
                }
                getter.Dispose();
                getter = null;
            }

            public override void CleanUp()
            {
                m_bError = false;
                // Dropping the byte array after the success callback releases the download. A
                // retry then starts with no data and no error flag.
                m_Data = null;
            }

            public override bool IsError()
            {
                return m_bError;
            }

            protected override object getSuccessCallbackArgs()
            {
                return m_Data;
            }

            protected override EIOErrorCode getErrorCode()
            {
                return m_ErrorCode;
            }
        }

		System.Collections.Generic.List<ObjBase> m_QueList;
	}
}
