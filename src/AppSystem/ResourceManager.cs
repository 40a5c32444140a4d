/*
 * Keeps a per-category table that maps integer keys to resource paths and load types, loads
 * resources on demand through the Control queues, and caches the loaded objects, either by
 * category and key or by a generated key for direct paths. start() creates the tables and queues
 * the built-in asset list, and successLoadResourcesList fills the tables from it. DownLoadStart
 * runs a tree of DownLoadObj nodes: first the asset list, then one file list per masked category.
 * That pass decides which asset bundles changed and records them in m_DownLoadFileInfoList, which
 * DownLoadFileStart then downloads file by file. LoadInfo builds the same tables from list files
 * already stored locally. m_Step and the single error-callback field are shared by these paths, so
 * DownLoadStart must finish before DownLoadFileStart is called.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AppSystem {

public class ResourceManager : Base
{
    /// <summary>
    /// Stored so that a DownLoadStart request made before the built-in list has loaded can be
    /// replayed later from successLoadResourcesList with the same arguments.
    /// </summary>
    private bool m_bForce;
    private int m_iMask;
    
    private DownLoadAssetListObj m_DownLoadObj;
    /// <summary>
    /// Filled by coroutine() and consumed by downLoadFileCoroutine. File-list entries come first
    /// and the asset-list entry comes last.
    /// </summary>
    private List<DownLoadFileInfo> m_DownLoadFileInfoList;
    /// <summary>
    /// m_iDownLoadFile is the total number of changed files found by the list pass.
    /// m_iDownLoadedFile counts files finished so far, for progress reporting.
    /// </summary>
    private int m_iDownLoadFile;
    private int m_iDownLoadedFile;
    /// <summary>
    /// One field shared by every download path. Whichever operation set it last receives the
    /// errors, and any operation that completes clears it to null.
    /// </summary>
    private ResourceDownLoadErrorCallback m_DownLoadErrorCallback;
    
    /// <summary>
    /// Starts at INIT, the enum default, because no value is assigned before start() or
    /// DownLoadStart runs.
    /// </summary>
    private EStep m_Step;
    
    private System.Action m_Callback;
    
    /// <summary>
    /// Indexed by ResourceDefine.ECategory and created in start(). The category overloads of
    /// LoadResource, IsExistsResourceInfo and GetResource dereference it, so they need start() to
    /// have run first.
    /// </summary>
    private ResourceInfo[] m_aResourceInfo;
    
    /// <summary>
    /// Resources requested by category, searched linearly by key. An entry is added at request
    /// time, so it exists before its object has loaded.
    /// </summary>
    private List<Resource>[] m_aResourceList;
    
    /// <summary>
    /// Resources requested by path, keyed by the counter m_iResourceDictionaryKey rather than by
    /// any key from the tables.
    /// </summary>
    private Dictionary<int, Resource> m_ResourceDictionary;
    private int m_iResourceDictionaryKey;
    
    public ResourceManager()
    {
    }

    /// <summary>
    /// In the INIT state the built-in list has not been parsed yet, so the request is only marked
    /// as DOWNLOAD_START and successLoadResourcesList calls this again. That second call takes the
    /// else branch and starts the download.
    /// </summary>
    public void DownLoadStart(bool bForce, int iMask)
    {
        m_bForce = bForce;
        m_iMask = iMask;
        if ( m_Step == EStep.INIT ) {
            m_Step = EStep.DOWNLOAD_START;
        } else {
            m_Step = EStep.WAIT;
            setCoroutine(coroutine());
        }
    }
    
    /// <summary>
    /// Downloads the files collected by the last DownLoadStart pass. bWriteList decides whether
    /// each list is saved to disk after its files.
    /// </summary>
    public void DownLoadFileStart(bool bWriteList, ResourceDownLoadErrorCallback errorCallback)
    {
        m_DownLoadErrorCallback = errorCallback;
        m_Step = EStep.WAIT;
        setCoroutine(downLoadFileCoroutine(bWriteList));
    }
    
    /// <summary>
    /// True only while one of the list or file passes is running. The single-file overload never
    /// sets WAIT.
    /// </summary>
    public bool IsDownLoad()
    {
        return ( m_Step == EStep.WAIT ) ? true : false;
    }
    
    /// <summary>
    /// Downloads one asset bundle outside the list mechanism. m_Step is left unchanged, so
    /// IsDownLoad does not reflect it.
    /// </summary>
    public void DownLoadStart(string path, ResourceDownLoadSuccessCallback successCallback, ResourceDownLoadErrorCallback errorCallback, bool bForce)
    {
        m_DownLoadErrorCallback = errorCallback;
        
        setCoroutine(downLoadCoroutine(new DownLoadFile(path, successCallback, bForce)));
    }
    
    public int GetNumDownLoadFile()
    {
        return m_iDownLoadFile;
    }
    
    public int GetNumDownLoadedFile()
    {
        return m_iDownLoadedFile;
    }
    
    /// <summary>
    /// Runs the asset-list tree and fills the tables from it. After that yield, the resulting file
    /// lists are counted so GetNumDownLoadFile is ready before m_Step returns to IDLE.
    /// </summary>
    private IEnumerator coroutine()
    {
        m_DownLoadObj = new DownLoadAssetListObj(m_iMask);
        yield return setCoroutine(m_DownLoadObj.Exec(m_bForce, downLoadError));
        m_DownLoadObj.SetResourceInfo(ref m_aResourceInfo);
        
        // Counters and the list are rebuilt on each pass, so results from an earlier DownLoadStart
        // are discarded.
        m_iDownLoadFile = 0;
        m_iDownLoadedFile = 0;
        m_DownLoadFileInfoList = new List<DownLoadFileInfo>();
        m_DownLoadObj.SetDownLoadFileInfoList(ref m_DownLoadFileInfoList);
        // The asset-list entry carries a null file list and adds nothing. For example, two changed
        // categories with 3 and 4 changed bundles give m_iDownLoadFile = 7.
        foreach ( DownLoadFileInfo downLoadFileInfo in m_DownLoadFileInfoList ) {
            List<DownLoadFileObj> downloadFileObjList = downLoadFileInfo.GetDownLoadFileList();
            if ( downloadFileObjList != null ) {
                m_iDownLoadFile += downLoadFileInfo.GetDownLoadFileList().Count;
            }
        }

        m_Step = EStep.IDLE;
        m_DownLoadErrorCallback = null;
    }
    
    /// <summary>
    /// Files are fetched one at a time, in list order, and m_iDownLoadedFile rises after each file.
    /// </summary>
    private IEnumerator downLoadFileCoroutine(bool bWriteList)
    {
        foreach ( DownLoadFileInfo downLoadFileInfo in m_DownLoadFileInfoList ) {
            List<DownLoadFileObj> downloadFileObjList = downLoadFileInfo.GetDownLoadFileList();
            if ( downloadFileObjList != null ) {
                foreach ( DownLoadFileObj downLoadFileObj in downLoadFileInfo.GetDownLoadFileList() ) {
                    yield return setCoroutine(downLoadFileObj.Exec(m_bForce, downLoadError));
                    m_iDownLoadedFile++;
                }
            }
            // Because the asset-list entry comes last, each list file, and finally the asset list
            // itself, is written only after the files listed before it have been fetched.
            if ( bWriteList ) {
                downLoadFileInfo.WriteData();
            }
        }

        m_Step = EStep.IDLE;
        m_DownLoadErrorCallback = null;
    }

    /// <summary>
    /// Polls DownLoadFile.IsEnd each frame. That flag is set only by its success path or by the
    /// already-on-disk path.
    /// </summary>
    private IEnumerator downLoadCoroutine(DownLoadFile obj)
    {
        obj.DownLoadStart(downLoadError);
        while ( !obj.IsEnd() ) {
            yield return null;
        }
        
        m_DownLoadErrorCallback = null;
    }

    /// <summary>
    /// Forwards to the current user callback and returns false when none is set. bRetry is passed
    /// by reference so that callback can change it.
    /// </summary>
    private bool downLoadError(ref bool bRetry, EIOErrorCode errorCode)
    {
        return ( m_DownLoadErrorCallback != null ) && m_DownLoadErrorCallback(ref bRetry, errorCode);
    }

    public void LoadInfo(System.Action successCallback, System.Action errorCallback)
    {
        setCoroutine(loadInfoCoroutine(successCallback, errorCallback));
    }

    /// <summary>
    /// Reads the locally stored lists instead of downloading them. Both callbacks are invoked
    /// directly, so neither may be null.
    /// </summary>
    private IEnumerator loadInfoCoroutine(System.Action successCallback, System.Action errorCallback)
    {
        LoadAssetListObj obj = new LoadAssetListObj();
        yield return setCoroutine(obj.Exec(errorCallback));
        obj.SetResourceInfo(ref m_aResourceInfo);
        
        // Runs once Exec has finished, even if errorCallback was already invoked for a missing
        // list file.
        successCallback();
    }
    
    /// <summary>
    /// Does nothing except log an error when the key is not in the category table. An existing
    /// entry either calls back at once (already loaded) or queues the callback (still loading).
    /// </summary>
    public void LoadResource(ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iKey)
    {
        if ( !m_aResourceInfo[(int)category].IsContainsKey(iKey) ) {
            DebugLog.PrintError("LoadResource error Category:" + category.ToString() + " Key:" + iKey.ToString(), DebugLog.ECategory.ALL);
            return;
        }
        
        List<Resource> resourceList = m_aResourceList[(int)category];
        foreach ( Resource resource in resourceList ) {
            if ( resource.GetKey() == iKey ) {
                if ( resource.GetObj() != null ) {
                    if ( successCallback != null ) successCallback(resource.GetObj());
                } else {
                    resource.AddCallback(successCallback);
                }
                return;
            }
        }

        // The Resource constructor queues the load. Later requests for the same key find this
        // entry and join its callback list instead of loading again.
        resourceList.Add(new Resource(iKey, successCallback, m_aResourceInfo[(int)category].GetResourceType(iKey), m_aResourceInfo[(int)category].GetPath(iKey)));
    }
    
    /// <summary>
    /// Returns the generated key of an existing entry with the same path; otherwise it creates one.
    /// The key is what ReleaseResource(int) expects.
    /// </summary>
    public int LoadResource(ResourceLoadSuccessCallback successCallback, string dataPath, bool bAssetBundle)
    {
        foreach ( KeyValuePair<int, Resource> pair in m_ResourceDictionary ) {
            if ( pair.Value.GetPath() == dataPath ) {
                if ( pair.Value.GetObj() != null ) {
                    if ( successCallback != null ) successCallback(pair.Value.GetObj());
                } else {
                    pair.Value.AddCallback(successCallback);
                }
                return pair.Key;
            }
        }

        // The stored key is the counter before the increment. For example, counter 5 stores at key
        // 5, the counter becomes 6, and 5 is returned. At counter 100000 the entry is stored at
        // 100000, the counter resets to 0, and 100000 is returned. The indexer replaces any entry
        // still held under a reused key.
        m_ResourceDictionary[m_iResourceDictionaryKey] = new Resource(0, successCallback, (bAssetBundle) ? ResourceDefine.EType.ASSETBUNDLE : ResourceDefine.EType.RESOURCE, dataPath);
        m_iResourceDictionaryKey++;
        if ( m_iResourceDictionaryKey > 100000 ) {
            m_iResourceDictionaryKey = 0;
            return 100000;
        }
        
        return m_iResourceDictionaryKey - 1;
    }

    /// <summary>
    /// Returns null both when the key was never requested and when its load has not completed yet.
    /// </summary>
    public UnityEngine.Object GetResource(ResourceDefine.ECategory category, int iKey)
    {
        List<Resource> resourceList = m_aResourceList[(int)category];
        foreach ( Resource resource in resourceList ) {
            if ( resource.GetKey() == iKey ) {
                return resource.GetObj();
            }
        }

        return null;
    }
    
    public bool IsExistsResourceInfo(ResourceDefine.ECategory category, int iKey)
    {
        return m_aResourceInfo[(int)category].IsContainsKey(iKey);
    }
    
    public bool IsExistsResource(ResourceDefine.ECategory category, int iKey)
    {
        List<Resource> resourceList = m_aResourceList[(int)category];
        foreach ( Resource resource in resourceList ) {
            if ( resource.GetKey() == iKey ) {
                return true;
            }
        }

        return false;
    }
    
    public bool IsExistsResource(string dataPath)
    {
        foreach ( KeyValuePair<int, Resource> pair in m_ResourceDictionary ) {
            if ( pair.Value.GetPath() == dataPath ) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// CleanUp clears the cached object and the entry is dropped, so the next LoadResource for this
    /// key loads it again.
    /// </summary>
    public void ReleaseResource(ResourceDefine.ECategory category, int iKey)
    {
        List<Resource> resourceList = m_aResourceList[(int)category];
        foreach ( Resource resource in resourceList ) {
            if ( resource.GetKey() == iKey ) {
                resource.CleanUp();
                // The break must follow Remove, because continuing a foreach over a modified List
                // throws InvalidOperationException.
                resourceList.Remove(resource);
                break;
            }
        }
    }
    
    /// <summary>
    /// Only removes the entry; unlike the category overload, it does not call CleanUp.
    /// </summary>
    public bool ReleaseResource(int iKey)
    {
        if ( !m_ResourceDictionary.ContainsKey(iKey) ) {
            return false;
        }
        m_ResourceDictionary.Remove(iKey);
        return true;
    }
    
    /// <summary>
    /// Counts only entries whose object has arrived, so pending loads are excluded.
    /// </summary>
    public int GetTotalLoadedResources()
    {
        int iResult = 0;
        foreach ( List<Resource> resourceList in m_aResourceList ) {
            foreach ( Resource resource in resourceList ) {
                if ( resource.GetObj() != null ) {
                    iResult++;
                }
            }
        }
        
        foreach ( KeyValuePair<int, Resource> pair in m_ResourceDictionary ) {
            if ( pair.Value.GetObj() != null ) {
                iResult++;
            }
        }

        return iResult;
    }

    /// <summary>
    /// Registers start and update as the behaviour's START and UPDATE callbacks.
    /// </summary>
    protected override void createBehaviour()
    {
        setCallback(BehaviourObj.ECallbackType.START, start);
        setCallback(BehaviourObj.ECallbackType.UPDATE, update);
    }
    
    protected override string getObjName()
    {
        return "ResourceManager";
    }
    
    /// <summary>
    /// Creates one ResourceInfo and one Resource list for each category up to TOTAL.
    /// </summary>
    private void start()
    {
        m_aResourceInfo = new ResourceInfo[(int)ResourceDefine.ECategory.TOTAL];
        m_aResourceList = new List<Resource>[(int)ResourceDefine.ECategory.TOTAL];
        m_ResourceDictionary = new Dictionary<int, Resource>();
        m_iResourceDictionaryKey = 0;
        for ( int i = 0;i < (int)ResourceDefine.ECategory.TOTAL;i++ ) {
            m_aResourceInfo[i] = new ResourceInfo();
            m_aResourceList[i] = new List<Resource>();
        }
        
        // The built-in list is parsed by successLoadResourcesList when the load completes.
        Control.EnQueueLoadResourceObj(Define.ResourcesAssetList, successLoadResourcesList, null);
        
        // Keeps a DOWNLOAD_START request made before start() ran, so successLoadResourcesList can
        // still act on it.
        if ( m_Step != EStep.DOWNLOAD_START ) {
            m_Step = EStep.INIT;
        }
    }
    
    private void update()
    {
        switch ( m_Step ) {
        case EStep.WAIT:
            break;
        case EStep.IDLE:
            break;
        }
    }

    /// <summary>
    /// Each line reads "path,category,key". For example, "a/b,2,10" registers key 10 in category 2
    /// with path "a/b" and type RESOURCE. int.Parse throws on a malformed number, and a category
    /// outside the array throws on indexing.
    /// </summary>
    private void successLoadResourcesList(params object[] aArg)
    {
        string[] token = ((TextAsset)aArg[0]).text.Split('\n');
        foreach ( string text in token ) {
            // Stops at the first empty line, which also covers the empty token after a trailing
            // newline. Any lines after a blank one are ignored.
            if ( text.Length == 0 ) {
                break;
            }
            string[] paramList = text.Split(',');
            int iCategory = int.Parse(paramList[1]);
            string path = paramList[0];
            int iKey = int.Parse(paramList[2]);
            m_aResourceInfo[iCategory].Set(path, ResourceDefine.EType.RESOURCE, iKey);
        }

        // Replays a deferred request, now that the tables exist and the state is past INIT.
        if ( m_Step == EStep.DOWNLOAD_START ) {
            DownLoadStart(m_bForce, m_iMask);
        } else {
            m_Step = EStep.IDLE;
        }
    }

    /// <summary>
    /// A node in the download tree. Exec fetches this node's list and then runs the child nodes
    /// that success() added while that list was parsed.
    /// </summary>
    private abstract class DownLoadObj
    {
        protected class Info
        {
            private int m_iCategory;
            private string m_Path;
            private int m_iKey;
            private int m_iTimeStamp;

            public Info(int iCategory, string path, int iKey, int iTimeStamp)
            {
                m_iCategory = iCategory;
                m_Path = path;
                m_iKey = iKey;
                m_iTimeStamp = iTimeStamp;
            }
            
            public int GetCategory()
            {
                return m_iCategory;
            }
                        
            public string GetPath()
            {
                return m_Path;
            }
            
            public int GetKey()
            {
                return m_iKey;
            }
            
            public int GetTimeStamp()
            {
                return m_iTimeStamp;
            }
        }

        protected List<DownLoadObj> m_ObjList;
        
        protected List<Info> m_InfoList;
        
        /// <summary>
        /// The raw bytes of the downloaded list, kept until WriteData hands them to the write
        /// queue. writeSuccess clears them.
        /// </summary>
        private byte[] m_aData;
        
        /// <summary>
        /// Cleared only by the success handlers, so each wait loop in Exec ends only after a
        /// successful load or download.
        /// </summary>
        private bool m_bWait;

        protected abstract string getOutputPath();

        public DownLoadObj()
        {
            m_ObjList = new List<DownLoadObj>();
            m_InfoList = new List<Info>();
            m_aData = null;
        }

        public IEnumerator Exec(bool bForce, IOErrorCallback errorCallback)
        {
            // Unless forced, the copy already on disk is loaded into m_InfoList first.
            // downLoadSuccessFunc then uses it as the old version when comparing timestamps.
            if ( !bForce && isCompare() && Control.FileExists(getDownLoadOutputName()) ) {
                Control.EnQueueAssetBundleLoadObj(getDownLoadOutputName(), localDataLoadSuccess, null);
                m_bWait = true;
                while ( m_bWait ) {
                    yield return null;
                }
            }
            // The output name is empty when isDownLoadAndWrite is false; list nodes then keep
            // their bytes in m_aData for WriteData. dataCheck lets a subclass reject the received
            // data.
            if ( isUpdate() ) {
                m_bWait = true;
                Control.EnQueueDownLoadObj(getDownLoadURI(), (isDownLoadAndWrite()) ? getDownLoadOutputName() : string.Empty, downLoadSuccess, errorCallback, dataCheck);
                
                while ( m_bWait ) {
                    yield return null;
                }

                // Children are stepped by hand with MoveNext inside this coroutine, so they run
                // one after another, one yield per step.
                foreach (DownLoadObj obj in m_ObjList) {
                    var func = obj.Exec (bForce, errorCallback);
                    while (func != null && func.MoveNext ()) {
                        yield return null;
                    }
                }
                
            }

        }
        
        /// <summary>
        /// Adds the children first and this node last, which places the root asset list after all
        /// category lists.
        /// </summary>
        public void SetDownLoadFileInfoList(ref List<DownLoadFileInfo> downLoadFileInfoList)
        {
            foreach ( DownLoadObj obj in m_ObjList ) {
                obj.SetDownLoadFileInfoList(ref downLoadFileInfoList);
            }
            
            addDownLoadFileInfoList(ref downLoadFileInfoList);
        }

        /// <summary>
        /// Does nothing when no data was downloaded or after a write has already completed.
        /// </summary>
        public void WriteData()
        {
            if ( m_aData != null ) {
                Control.EnQueueWriteObj(m_aData, getDownLoadOutputName(), writeSuccess, null);
            }
        }
    
        /// <summary>
        /// Only the children add entries, each before its own children. The root's own list is not
        /// added to the tables.
        /// </summary>
        public void SetResourceInfo(ref ResourceInfo[] aResourceInfo)
        {
            foreach ( DownLoadObj obj in m_ObjList ) {
                obj.addResourceInfo(ref aResourceInfo);
                obj.SetResourceInfo(ref aResourceInfo);
            }
        }

        protected virtual string getDownLoadURI()
        {
            return Define.AssetListURI;
        }

        protected virtual void addDownLoadFileInfoList(ref List<DownLoadFileInfo> downLoadFileInfoList)
        {
            downLoadFileInfoList.Add(new DownLoadFileInfo(this, null));
        }

        protected virtual void addResourceInfo(ref ResourceInfo[] aResourceInfo)
        {
        }

        protected virtual bool isUpdate()
        {
            return true;
        }

        protected virtual bool isCompare()
        {
            return true;
        }

        protected virtual bool isDownLoadAndWrite()
        {
            return true;
        }

        /// <summary>
        /// Each line reads "path,category,key,timestamp". An entry is marked for update unless the
        /// old list has the same category and path with an equal or newer timestamp.
        /// </summary>
        protected virtual void downLoadSuccessFunc(params object[] aArg)
        {
            m_aData = (byte[])aArg[0];

            // 内容解析
            string[] token = System.Text.Encoding.UTF8.GetString((byte[])aArg[0]).Split('\n');
            List<Info> newInfoList = new List<Info>();
            foreach ( string text in token ) {
                if ( text.Length == 0 ) {
                    break;
                }
                string[] paramList = text.Split(',');
                int iCategory = int.Parse(paramList[1]);
                string path = paramList[0];
                int iKey = int.Parse(paramList[2]);
                int iTimeStamp = int.Parse(paramList[3]);
                
                Info info = new Info(iCategory, path, iKey, iTimeStamp);
                newInfoList.Add(info);
                // For example, old stamp 5 and new 7 give bUpdate true; old 7 and new 7 give
                // false; a path absent from the old list gives true.
                bool bUpdate = true;
                foreach ( Info oldInfo in m_InfoList ) {
                    if ( ( oldInfo.GetCategory() == iCategory ) && ( oldInfo.GetPath() == path ) ) {
                        if ( oldInfo.GetTimeStamp() >= iTimeStamp ) {
                            bUpdate = false;
                        }
                        // Removing the matched old entry and breaking at once keeps the enumerator
                        // valid and shortens later searches.
                        m_InfoList.Remove(oldInfo);
                        break;
                    }
                }
                success(bUpdate, info);
            }
            // The new list replaces the old one, so entries dropped from the server list are
            // forgotten.
            m_InfoList = newInfoList;
        }
        
        protected virtual void success(bool bUpdate, Info info)
        {
        }
        
        protected virtual bool dataCheck(WWW www)
        {
            return true;
        }
        
        private string getDownLoadOutputName()
        {
            string path = getOutputPath();
            return path;
        }
        
        /// <summary>
        /// Parses the locally stored copy into m_InfoList without calling success(), so no child
        /// nodes are created from it.
        /// </summary>
        private void localDataLoadSuccess(params object[] aArg)
        {
            // 内容解析
            string[] token = System.Text.Encoding.UTF8.GetString(((WWW)aArg[0]).bytes).Split('\n');
            foreach ( string text in token ) {
                if ( text.Length == 0 ) {
                    break;
                }
                string[] paramList = text.Split(',');
                m_InfoList.Add(new Info(int.Parse(paramList[1]), paramList[0], int.Parse(paramList[2]), int.Parse(paramList[3])));
            }

            m_bWait = false;
        }
        
        private void downLoadSuccess(params object[] aArg)
        {
            downLoadSuccessFunc(aArg);
            m_bWait = false;
        }

        private void writeSuccess(params object[] aArg)
        {
            m_aData = null;
        }
    }
    
    /// <summary>
    /// The root node for the asset list. Each of its entries names a category file list, and its
    /// data is written to disk only through WriteData.
    /// </summary>
    private class DownLoadAssetListObj : DownLoadObj
    {
        private int m_iMask;

        public DownLoadAssetListObj(int iMask)
        {
            m_iMask = iMask;
        }
        
        protected override bool isDownLoadAndWrite()
        {
            return false;
        }
        
        protected override void success(bool bUpdate, Info info)
        {
            int iCategory = info.GetCategory();
            if ( iCategory == (int)ResourceDefine.ECategory.RESOURCE ) {
                return;
            }
            // Bit n of the mask enables category n. For example, a mask of 6 (binary 110) keeps
            // categories 1 and 2 and skips 3.
            if ( ( m_iMask & ( 1 << iCategory ) ) == 0 ) {
                // 設定されていないカテゴリは処理を行わない
                return;
            }
            m_ObjList.Add(new DownLoadFileListObj(info.GetPath(), iCategory, bUpdate));
        }

        protected override string getOutputPath()
        {
            return Path.GetFileName(Define.AssetListURI);
        }
    }
    
    /// <summary>
    /// A per-category list of asset bundles. Its changed entries become DownLoadFileObj items held
    /// in m_DownLoadFileList, not children, so Exec does not fetch them; downLoadFileCoroutine
    /// does.
    /// </summary>
    private class DownLoadFileListObj : DownLoadObj
    {
        private string m_Name;
        
        private int m_iType;

        private bool m_bUpdate;

        private List<DownLoadFileObj> m_DownLoadFileList;

        public DownLoadFileListObj(string name, int iType, bool bUpdate)
        {
            m_Name = name;
            m_iType = iType;
            m_bUpdate = bUpdate;
            m_DownLoadFileList = new List<DownLoadFileObj>();
        }
        
        protected override string getDownLoadURI()
        {
            return Define.AssetURI + m_Name;
        }
        
        /// <summary>
        /// An unchanged list contributes nothing: no files to fetch, and no list to rewrite.
        /// </summary>
        protected override void addDownLoadFileInfoList(ref List<DownLoadFileInfo> downLoadFileInfoList)
        {
            if ( m_bUpdate == false ) {
                return;
            }
            downLoadFileInfoList.Add(new DownLoadFileInfo(this, m_DownLoadFileList));
        }
        /// <summary>
        /// Registers each entry under its own category index with this list's type. Entries whose
        /// category is beyond the table are skipped.
        /// </summary>
        protected override void addResourceInfo(ref ResourceInfo[] aResourceInfo)
        {
            foreach ( Info info in m_InfoList ) {
                int iCategory = info.GetCategory();
                if ( iCategory >= aResourceInfo.Length ) {
                    continue;
                }
                aResourceInfo[iCategory].Set(info.GetPath(), (ResourceDefine.EType)m_iType, info.GetKey());
            }
        }
        
        /// <summary>
        /// With no old entries, because there is no local copy or because the pass is forced, the
        /// list is always downloaded and marked as updated.
        /// </summary>
        protected override bool isUpdate()
        {
            if ( m_InfoList.Count == 0 ) {
                m_bUpdate = true;
                return true;
            }
            return m_bUpdate;
        }
        
        protected override bool isDownLoadAndWrite()
        {
            return false;
        }

        /// <summary>
        /// Only entries whose timestamp changed, or which are new, are queued for download.
        /// </summary>
        protected override void success(bool bUpdate, Info info)
        {
            if ( bUpdate ) {
                m_DownLoadFileList.Add(new DownLoadFileObj(info.GetPath()));
            }
        }

        protected override string getOutputPath()
        {
            return m_Name;
        }
    }
    
    /// <summary>
    /// One asset bundle. It skips the local comparison, is written straight to m_Path by the
    /// download queue, and does not parse its contents.
    /// </summary>
    private class DownLoadFileObj : DownLoadObj
    {
        private string m_Path;
        
        public DownLoadFileObj(string path)
        {
            m_Path = path;
        }

        protected override string getDownLoadURI()
        {
            return Define.AssetPlatformURI + m_Path;
        }
        
        protected override bool isCompare()
        {
            return false;
        }
        
        protected override void downLoadSuccessFunc(params object[] aArg)
        {
        }

        /// <summary>
        /// Rejects data that does not open as an asset bundle.
        /// </summary>
        protected override bool dataCheck(WWW www)
        {
            if ( www.assetBundle == null ) {
                DebugLog.PrintError("corruption an asset bundle", DebugLog.ECategory.IO);
                return false;
            }

            return true;
        }
        
        protected override string getOutputPath()
        {
            return m_Path;
        }
    }

    /// <summary>
    /// Pairs a list node, to be written later, with the files to fetch before that write. The list
    /// is null for the root asset list.
    /// </summary>
    private class DownLoadFileInfo
    {
        private DownLoadObj m_TopObj;

        private List<DownLoadFileObj> m_DownLoadFileList;

        public DownLoadFileInfo(DownLoadObj topObj, List<DownLoadFileObj> downLoadFileList)
        {
            m_TopObj = topObj;
            m_DownLoadFileList = downLoadFileList;
        }
        
        public void WriteData()
        {
            m_TopObj.WriteData();
        }
        
        public List<DownLoadFileObj> GetDownLoadFileList()
        {
            return m_DownLoadFileList;
        }
    }

    /// <summary>
    /// A standalone download of one asset bundle to a path with the same name.
    /// </summary>
    private class DownLoadFile
    {
        private string m_Path;
        
        private ResourceDownLoadSuccessCallback m_Callback;
        
        private bool m_bForce;
        
        private bool m_bEnd;

        public DownLoadFile(string path, ResourceDownLoadSuccessCallback callback, bool bForce)
        {
            m_Path = path;
            m_Callback = callback;
            m_bForce = bForce;
        }
        
        public void DownLoadStart(IOErrorCallback errorCallback)
        {
            m_bEnd = false;
            // When the file is already on disk and the download is not forced, the callback
            // receives null, and the end flag is set at once without any download.
            if ( !Control.FileExists(getDownLoadOutputName()) || m_bForce ) {
                Control.EnQueueDownLoadObj(Define.AssetPlatformURI + m_Path, getDownLoadOutputName(), downLoadSuccess, errorCallback, dataCheck);
            } else {
                if ( m_Callback != null ) m_Callback(null);
                m_bEnd = true;
            }
        }
        
        public bool IsEnd()
        {
            return m_bEnd;
        }

        private string getDownLoadOutputName()
        {
            string path = m_Path;
            return path;
        }
        
        private void downLoadSuccess(params object[] aArg)
        {
            if ( m_Callback != null ) m_Callback(aArg[0]);
            m_bEnd = true;
        }

        private bool dataCheck(WWW www)
        {
            if ( www.assetBundle == null ) {
                DebugLog.PrintError("corruption an asset bundle", DebugLog.ECategory.IO);
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// The local-only counterpart of DownLoadObj. It reads stored lists from disk and never
    /// downloads.
    /// </summary>
    private abstract class LoadObj
    {
        protected class Info
        {
            private int m_iCategory;
            private string m_Path;
            private int m_iKey;

            public Info(int iCategory, string path, int iKey)
            {
                m_iCategory = iCategory;
                m_Path = path;
                m_iKey = iKey;
            }
            
            public int GetCategory()
            {
                return m_iCategory;
            }
                        
            public string GetPath()
            {
                return m_Path;
            }
            
            public int GetKey()
            {
                return m_iKey;
            }
        }

        protected List<LoadObj> m_ObjList;
        
        protected List<Info> m_InfoList;
        
        private bool m_bWait;

        protected abstract string getOutputPath();

        public LoadObj()
        {
            m_ObjList = new List<LoadObj>();
            m_InfoList = new List<Info>();
        }

        /// <summary>
        /// A missing file invokes errorCallback and ends this node without running children. This
        /// applies at every level of the tree.
        /// </summary>
        public IEnumerator Exec(System.Action errorCallback)
        {
            if ( Control.FileExists(getDownLoadOutputName()) ) {
                Control.EnQueueAssetBundleLoadObj(getDownLoadOutputName(), loadSuccess, loadError);

                m_bWait = true;
                while ( m_bWait ) {
                    yield return null;
                }

                foreach (LoadObj obj in m_ObjList) {
                    var func = obj.Exec (errorCallback);
                    while (func != null && func.MoveNext ()) {
                        yield return null;
                    }
                }
            } else {
                errorCallback();
            }
        }

        public void SetResourceInfo(ref ResourceInfo[] aResourceInfo)
        {
            foreach ( LoadObj obj in m_ObjList ) {
                obj.addResourceInfo(ref aResourceInfo);
                obj.SetResourceInfo(ref aResourceInfo);
            }
        }

        protected virtual void addResourceInfo(ref ResourceInfo[] aResourceInfo)
        {
        }

        protected virtual void success(Info info)
        {
        }
        
        private string getDownLoadOutputName()
        {
            string path = getOutputPath();
            return path;
        }
        
        /// <summary>
        /// Lines read "path,category,key" here; any fourth field is ignored. Each entry is passed
        /// to success(), which may add a child node.
        /// </summary>
        private void loadSuccess(params object[] aArg)
        {
            // 内容解析
            string[] token = System.Text.Encoding.UTF8.GetString(((WWW)aArg[0]).bytes).Split('\n');
            foreach ( string text in token ) {
                if ( text.Length == 0 ) {
                    break;
                }
                string[] paramList = text.Split(',');
                Info info = new Info(int.Parse(paramList[1]), paramList[0], int.Parse(paramList[2]));
                
                m_InfoList.Add(info);
                success(info);
            }

            m_bWait = false;
        }
        
        /// <summary>
        /// Sets no retry and logs the error. m_bWait is left set, so Exec keeps waiting.
        /// </summary>
        private bool loadError(ref bool bRetry, EIOErrorCode errorCode)
        {
            bRetry = false;
            DebugLog.PrintError("resource load error", DebugLog.ECategory.IO);
            return false;
        }
    }
    
    /// <summary>
    /// Unlike DownLoadAssetListObj, it applies no mask and also skips CHECK_TEST, so every other
    /// listed category's list file must exist locally.
    /// </summary>
    private class LoadAssetListObj : LoadObj
    {
        public LoadAssetListObj()
        {
        }

        protected override void success(Info info)
        {
            int iCategory = info.GetCategory();
            if ( ( iCategory == (int)ResourceDefine.ECategory.RESOURCE ) ) {
                return;
            }
            if ( iCategory == (int)ResourceDefine.ECategory.CHECK_TEST ) {
                return;
            }
            m_ObjList.Add(new LoadFileListObj(info.GetPath(), iCategory));
        }

        protected override string getOutputPath()
        {
            return Path.GetFileName(Define.AssetListURI);
        }
    }
    
    /// <summary>
    /// Supplies the file name of one category list and registers its entries with the category's
    /// type.
    /// </summary>
    private class LoadFileListObj : LoadObj
    {
        private string m_Name;
        
        private int m_iType;

        public LoadFileListObj(string name, int iType)
        {
            m_Name = name;
            m_iType = iType;
        }

        protected override void addResourceInfo(ref ResourceInfo[] aResourceInfo)
        {
            foreach ( Info info in m_InfoList ) {
                if ( info.GetCategory() >= aResourceInfo.Length ) {
                    continue;
                }
                aResourceInfo[info.GetCategory()].Set(info.GetPath(), (ResourceDefine.EType)m_iType, info.GetKey());
            }
        }

        protected override string getOutputPath()
        {
            return m_Name;
        }
    }

    /// <summary>
    /// Maps keys to a path and load type within a single category. Set overwrites an existing key.
    /// </summary>
    private class ResourceInfo
    {
        private class Info
        {
            private string m_Path;
            
            private ResourceDefine.EType m_Type;

            public Info(string path, ResourceDefine.EType type)
            {
                m_Path = path;
                m_Type = type;
            }

            public string GetPath()
            {
                return m_Path;
            }
            
            public ResourceDefine.EType GetResourceType()
            {
                return m_Type;
            }
        }

        private Dictionary<int, Info> m_InfoDictionary;

        public ResourceInfo()
        {
            m_InfoDictionary = new Dictionary<int, Info>();
        }
 
        public void Set(string path, ResourceDefine.EType type, int iKey)
        {
            m_InfoDictionary[iKey] = new Info(path, type);
        }
        
        /// <summary>
        /// Missing keys yield an empty path here and the RESOURCE type from GetResourceType.
        /// Callers check IsContainsKey first.
        /// </summary>
        public string GetPath(int iKey)
        {
            if ( !m_InfoDictionary.ContainsKey(iKey) ) {
                return string.Empty;
            }
            return m_InfoDictionary[iKey].GetPath();
        }
        
        public ResourceDefine.EType GetResourceType(int iKey)
        {
            if ( !m_InfoDictionary.ContainsKey(iKey) ) {
                return ResourceDefine.EType.RESOURCE;
            }
            return m_InfoDictionary[iKey].GetResourceType();
        }
        
        public int GetTotalResource()
        {
            return m_InfoDictionary.Count;
        }
        
        public bool IsContainsKey(int iKey)
        {
            return m_InfoDictionary.ContainsKey(iKey);
        }
        
        public void Clear()
        {
            m_InfoDictionary.Clear();
        }
    }
    
    /// <summary>
    /// One requested asset, together with the callbacks waiting for it. Loading starts in the
    /// constructor.
    /// </summary>
    private class Resource
    {
        private int m_iKey;
        
        private List<ResourceLoadSuccessCallback> m_SuccessCallbackList;
        
        private Object m_Obj;
        
        private string m_Path;

        /// <summary>
        /// RESOURCE types load through the resource queue; every other type loads as an asset
        /// bundle. A null callback is ignored by AddCallback.
        /// </summary>
        public Resource(int iKey, ResourceLoadSuccessCallback successCallback, ResourceDefine.EType type, string path)
        {
            m_iKey = iKey;
            m_SuccessCallbackList = new List<ResourceLoadSuccessCallback>();
            AddCallback(successCallback);
            m_Obj = null;
            m_Path = path;
            if ( type == ResourceDefine.EType.RESOURCE ) {
                Control.EnQueueLoadResourceObj(path, resourceCallback, errorCallback);
            } else {
                Control.EnQueueAssetBundleLoadObj(path, assetBundleCallback, errorCallback);
            }
        }

        public int GetKey()
        {
            return m_iKey;
        }
        
        public Object GetObj()
        {
            return m_Obj;
        }
        
        public string GetPath()
        {
            return m_Path;
        }
        
        public void AddCallback(ResourceLoadSuccessCallback successCallback)
        {
            if ( successCallback == null ) {
                return;
            }
            m_SuccessCallbackList.Add(successCallback);
        }
        
        /// <summary>
        /// Clears only the cached object. Queued callbacks are kept.
        /// </summary>
        public void CleanUp()
        {
            m_Obj = null;
        }
        
        /// <summary>
        /// Every queued callback receives the object. The list is not cleared afterwards.
        /// </summary>
        private void resourceCallback(params object[] aArg)
        {
            m_Obj = (Object)aArg[0];
            foreach ( ResourceLoadSuccessCallback successCallback in m_SuccessCallbackList ) {
                successCallback(m_Obj);
            }
        }
        
        /// <summary>
        /// A WWW result with no asset bundle is treated as an error: m_Obj stays null and no
        /// callback runs. Otherwise the bundle's mainAsset becomes the cached object.
        /// </summary>
        private void assetBundleCallback(params object[] aArg)
        {
            WWW www = (WWW)aArg[0];
            if ( www.assetBundle == null ) {
                bool bRetry = false;
                errorCallback(ref bRetry, EIOErrorCode.UNKNOWN);
                return;
            }
            m_Obj = www.assetBundle.mainAsset;
            foreach ( ResourceLoadSuccessCallback successCallback in m_SuccessCallbackList ) {
                successCallback(m_Obj);
            }
        }
        
        private bool errorCallback(ref bool bRetry, EIOErrorCode errorCode)
        {
            bRetry = false;
            DebugLog.PrintError("resource load error", DebugLog.ECategory.IO);
            return false;
        }
    }
    
    /// <summary>
    /// INIT is the state before the built-in list is parsed, DOWNLOAD_START a deferred download
    /// request, WAIT a list or file pass in progress, and IDLE ready.
    /// </summary>
    private enum EStep
    {
        INIT,
        DOWNLOAD_START,
        IDLE,
        WAIT,
    }
}

}
