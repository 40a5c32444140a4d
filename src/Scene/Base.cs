/*
 * Provides the lifecycle and resource bookkeeping for a scene object. createBehaviour wires the
 * engine callbacks. callbackStart registers the scene with Control, builds the task manager and
 * resource lists, and calls getReady. Each LateUpdate then asks isReady until it returns false, at
 * which point start runs and the step becomes ACTIVE. Only in the ACTIVE step do the update and
 * lateUpdate hooks and the task manager run each frame. Loads made through the scene are kept as
 * Resource or FlexibleResource records so CleanUp and releaseResource can release them through
 * AppSystem.Control, while sound, download and network calls go straight to Control without being
 * recorded.
 */
using System;
using System.Collections.Generic;

namespace Scene
{
	public abstract class Base : AppSystem.Base
	{
		// public:
		public abstract void GetTransitionSceneData(out string sceneName, out int BGMId);


		// protected or private:
		private enum EStep
		{
			/// <summary>
			/// Set in callbackStart after getReady; callbackUpdate does no work in this step, and
			/// callbackLateUpdate polls isReady to leave it.
			/// </summary>
			READY = 0,
			ACTIVE,
		}

		
		/////////////////////////////////
		// Variables.
		/////////////////////////////////
		private Base.EStep m_Step;
		
		/// <summary>
		/// Built in callbackStart and ticked only in the ACTIVE step, from callbackUpdate and
		/// callbackLateUpdate; CleanUp releases its tasks.
		/// </summary>
		private AppSystem.TaskManager m_TaskManager;
		
		/// <summary>
		/// Both lists are created in callbackStart, so loading or releasing through them before the
		/// START callback has run would meet a null list.
		/// </summary>
		private List<Base.Resource> m_ResourceList;
		private List<Base.FlexibleResource> m_FlexibleResourceList;

		
		/// <summary>
		/// Record of one category and index load, kept until CleanUp or releaseResource so the load
		/// can be released again.
		/// </summary>
		private class Resource
		{
			/////////////////////////////////
			// Variables.
			/////////////////////////////////
			private UnityEngine.Object m_Obj;
			private AppSystem.ResourceLoadSuccessCallback m_Callback;
			private ResourceDefine.ECategory m_Category;
			private int m_iIndex;
			/// <summary>
			/// True when Control already held this resource before the load was requested; CleanUp
			/// then skips the release call.
			/// </summary>
			private bool m_bExistsResource;
			
			
			/////////////////////////////////
			// Methods.
			/////////////////////////////////
			public Resource(AppSystem.ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex)
			{
				m_Obj = null;
				m_Callback = successCallback;
				m_Category = category;
				m_iIndex = iIndex;
				m_bExistsResource = false;
				// Checked before LoadResource so it reflects the state before this request, not
				// the load it starts.
				if(AppSystem.Control.IsExistsResource(m_Category, m_iIndex) == true)
				{
					m_bExistsResource = true;
				}
				// The completion goes to this.callback first, which stores the object and then
				// forwards it to the caller's callback.
				AppSystem.Control.LoadResource(new AppSystem.ResourceLoadSuccessCallback(this.callback), m_Category, m_iIndex);
			}
			
			public bool IsLoading()
			{
				// Counts as loading until a non-null object has been delivered; a delivery of null
				// keeps it loading.
				return (m_Obj == null) ? (true) : (false);
			}
			
			/// <summary>
			/// Records of any other category report false, so isLoading(category) only waits on
			/// loads of that one category.
			/// </summary>
			public bool IsLoading(ResourceDefine.ECategory category)
			{
				if(m_Category != category)
				{
					return false;
				}
				return this.IsLoading();
			}

			public void CleanUp()
			{
				if(m_bExistsResource == false)
				{
					AppSystem.Control.ReleaseResource(m_Category, m_iIndex);
				}
				// The stored object is dropped in every case, so IsLoading reports true again
				// afterwards.
				m_Obj = null;
			}
		
			public UnityEngine.Object GetObject()
			{
				return m_Obj;
			}

			public ResourceDefine.ECategory GetCategory()
			{
				return m_Category;
			}

			public int GetIndex()
			{
				return m_iIndex;
			}

			private void callback(UnityEngine.Object obj)
			{
				m_Obj = obj;
				if(m_Callback != null)
				{
					m_Callback(m_Obj);
				}
			}
		}

		/// <summary>
		/// Record of a load by data path rather than by category, identified by the key Control
		/// returns from LoadResource.
		/// </summary>
		private class FlexibleResource
		{
			/////////////////////////////////
			// Variables.
			/////////////////////////////////
			private UnityEngine.Object m_Obj;
			private AppSystem.ResourceLoadSuccessCallback m_Callback;
			private int m_iKey;
			private bool m_bExistsResource;
			
			
			/////////////////////////////////
			// Methods.
			/////////////////////////////////
			public FlexibleResource(AppSystem.ResourceLoadSuccessCallback successCallback, string dataPath, bool bAssetBundle)
			{
				m_Obj = null;
				m_Callback = successCallback;
				m_bExistsResource = false;
				if(AppSystem.Control.IsExistsResource(dataPath) == true)
				{
					m_bExistsResource = true;
				}
				// This key is the handle later passed to ReleaseResource and matched by the
				// scene's releaseResource(int).
				m_iKey = AppSystem.Control.LoadResource(new AppSystem.ResourceLoadSuccessCallback(callback), dataPath, bAssetBundle);
			}

			public UnityEngine.Object GetObject()
			{
				return m_Obj;
			}

			public int GetKey()
			{
				return m_iKey;
			}

			/// <summary>
			/// When the resource existed before this load, the release is skipped and only the
			/// stored object is cleared; otherwise the key is released and the stored object is
			/// left as it is.
			/// </summary>
			public void CleanUp()
			{
				if(m_bExistsResource == false)
				{
					AppSystem.Control.ReleaseResource(m_iKey);
				}
				else
				{
					m_Obj = null;
				}
			}

			private void callback(UnityEngine.Object obj)
			{
				m_Obj = obj;
				if(m_Callback != null)
				{
					m_Callback(m_Obj);
				}
			}
		}	
		
		/// <summary>
		/// Shows or hides the whole scene by toggling its root game object.
		/// </summary>
		public void SetActive(bool bFlag)
		{
			this.getGameObject().SetActive(bFlag);
		}
		
		/// <summary>
		/// Subclass cleanup runs first, while tasks and resources still exist, then tasks and
		/// category resources are freed and the scene object is destroyed. Flexible resources are
		/// released here as well.
		/// </summary>
		public void CleanUp()
		{
			// 下位方法実行のクリーンナップ.
			this.cleanUp();
			
			
			// タスク、リソースの開放.
			m_TaskManager.CleanUp();
			foreach(Resource resource in m_ResourceList)
			{
				resource.CleanUp();
			}
			m_ResourceList.Clear();
			foreach(var resource in m_FlexibleResourceList)
			{
				resource.CleanUp();
			}
			m_FlexibleResourceList.Clear();
			
			// シーンの破棄.
			UnityEngine.Object.Destroy(this.getGameObject());
		}
	
		public void LoadResource(AppSystem.ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex)
		{
			this.loadResource(successCallback, category, iIndex);
		}

		/// <summary>
		/// Unlike the category overload, this one returns the record's key, which the caller needs
		/// to release the load early through releaseResource(int).
		/// </summary>
		public int LoadResource(AppSystem.ResourceLoadSuccessCallback successCallback, string dataPath, bool bAssetBundle)
		{
			var resource = new Base.FlexibleResource(successCallback, dataPath, bAssetBundle);
			m_FlexibleResourceList.Add(resource);
			return resource.GetKey();
		}

		public T RequestNetwork<T>(T obj) where T : Network.ObjBase
		{
			return this.requestNetwork<T>(obj);
		}

		/// <summary>
		/// Counts distinct loaded objects. Category records with a null object are skipped, and an
		/// object already seen is counted once; then every non-null flexible object is added. For
		/// example, two category records holding the same clip, one category record still loading
		/// and one loaded flexible record give a count of 2.
		/// </summary>
		public int GetTotalLoadedResources()
		{
			if(m_ResourceList == null)
			{
				return 0;
			}
			var listTemp = new List<UnityEngine.Object>();
			foreach(var resource in m_ResourceList)
			{
				var objTemp = resource.GetObject();
				if(objTemp == null)
				{
					continue;
				}
				if(listTemp.Contains(objTemp) == true)
				{
					continue;
				}
				listTemp.Add(objTemp);
			}
			foreach(var resource in m_FlexibleResourceList)
			{
				var objTemp = resource.GetObject();
				if(objTemp == null)
				{
					continue;
				}
				listTemp.Add(objTemp);
			}
			return listTemp.Count;
		}

		public virtual bool IsEnd()
		{
			return false;
		}

		public virtual bool IsPlayBGM()
		{
			return true;
		}

		public virtual int GetBGMId()
		{
			return 0;
		}
		
		/// <summary>
		/// True for the whole READY step and false once start has run and the step is ACTIVE; this
		/// is separate from the protected isReady hook.
		/// </summary>
		public virtual bool IsReady()
		{
			return (m_Step == EStep.ACTIVE) ? (false) : (true);
		}
		
		/// <summary>
		/// Returns the same task so a subclass can add it and keep a reference in one expression.
		/// </summary>
		protected T addTask<T>(T task) where T : AppSystem.Task
		{
			m_TaskManager.Add(task);
			
			return task;
		}
			
		protected void removeTask(AppSystem.Task task)
		{
			m_TaskManager.Remove(task);
		}
		
		protected void loadResource(AppSystem.ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex)
		{
			// Every call adds a new record, even for a category and index already listed;
			// releaseResource(category, index) later removes all of them together.
			m_ResourceList.Add(new Base.Resource(successCallback, category, iIndex));
		}
		
		/// <summary>
		/// Downloads are not recorded in the resource lists, so CleanUp does not touch them.
		/// </summary>
		protected void downLoadResource(string path, AppSystem.ResourceDownLoadSuccessCallback successCallback, AppSystem.ResourceDownLoadErrorCallback errorCallback, bool bForce)
		{
			AppSystem.Control.DownLoadResource(path, successCallback, errorCallback, bForce);
		}

		protected void loadSE(AppSystem.ResourceLoadSuccessCallback successCallback, int iIndex)
		{
			this.loadResource(successCallback, ResourceDefine.ECategory.SE, iIndex);
		}
		
		protected void loadBGM(AppSystem.ResourceLoadSuccessCallback successCallback, int iIndex)
		{
			this.loadResource(successCallback, ResourceDefine.ECategory.BGM, iIndex);
		}
	
		protected void loadJingle(AppSystem.ResourceLoadSuccessCallback successCallback, int iIndex)
		{
			this.loadResource(successCallback, ResourceDefine.ECategory.JINGLE, iIndex);
		}
	
		protected void loadVoice(AppSystem.ResourceLoadSuccessCallback successCallback, int iIndex)
		{
			this.loadResource(successCallback, ResourceDefine.ECategory.VOICE, iIndex);
		}
		
		protected UnityEngine.Object getResource(ResourceDefine.ECategory category, int iIndex)
		{
			return AppSystem.Control.GetResource(category, iIndex);
		}
		
		protected void releaseResource(ResourceDefine.ECategory category, int iIndex)
		{
			// Matches are gathered first and removed afterwards, since removing from
			// m_ResourceList inside the foreach would throw InvalidOperationException. Every
			// record with the pair is cleaned up, so duplicate loads are all released.
			var listTemp = new List<Resource>();
			foreach(Resource resource in m_ResourceList)
			{
				if((resource.GetCategory() == category) && (resource.GetIndex() == iIndex))
				{
					resource.CleanUp();
					listTemp.Add(resource);
				}
			}
			foreach(Resource resource in listTemp)
			{
				m_ResourceList.Remove(resource);
			}
		}
		
		protected void releaseResource(int iKey)
		{
			// Same two-pass removal as the category overload, keyed by the value that the path
			// overload of LoadResource returned.
			var listTemp = new List<Base.FlexibleResource>();
			foreach(var resource in m_FlexibleResourceList)
			{
				if(resource.GetKey() == iKey)
				{
					resource.CleanUp();
					listTemp.Add(resource);
				}
			}
			foreach(var resource in listTemp)
			{
				m_FlexibleResourceList.Remove(resource);
			}
		}
	
		/// <summary>
		/// True while any category record has no object yet; flexible records are not consulted, so
		/// path loads never hold this up.
		/// </summary>
		protected bool isLoading()
		{
			foreach(Resource resource in m_ResourceList)
			{
				if(resource.IsLoading() == true)
				{
					return true;
				}
			}
			
			return false;
		}
		
		protected bool isLoading(ResourceDefine.ECategory category)
		{
			foreach(Resource resource in m_ResourceList)
			{
				if(resource.IsLoading(category) == true)
				{
					return true;
				}
			}
			return false;
		}

		protected void playSE(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, Action playEndCallback, float fVolume)
		{
			AppSystem.Control.PlaySE(audioClip, parentGameObject, playEndCallback, fVolume);
		}
		
		protected void playSE(int iId, UnityEngine.GameObject parentGameObject, Action playEndCallback, float fVolume)
		{
			AppSystem.Control.PlaySE(iId, parentGameObject, playEndCallback, fVolume);
		}

		/// <summary>
		/// Shortcut that plays the sound effect under the scene's own game object.
		/// </summary>
		protected void playSE(int iId, Action playEndCallback, float fVolume)
		{
			this.playSE(iId, this.getGameObject(), playEndCallback, fVolume);
		}

		protected int playJingle(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, Action playEndCallback)
		{
			return AppSystem.Control.PlayJingle(audioClip, parentGameObject, playEndCallback);
		}

		protected int playJingle(int iId, UnityEngine.GameObject parentGameObject, Action playEndCallback)
		{
			return AppSystem.Control.PlayJingle(iId, parentGameObject, playEndCallback);
		}

		/// <summary>
		/// Variant that takes a key from the caller instead of returning one; reserveJingleKey
		/// supplies such a key.
		/// </summary>
		protected void playJingle(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, Action playEndCallback, int iKey)
		{
			AppSystem.Control.PlayJingle(audioClip, parentGameObject, playEndCallback, iKey);
		}

		protected int reserveJingleKey()
		{
			return AppSystem.Control.ReserveJingleKey();
		}

		protected void deleteJingle(int iKey)
		{
			AppSystem.Control.DeleteJingle(iKey);
		}

		protected int playVoice(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, Action playEndCallback)
		{
			return AppSystem.Control.PlayVoice(audioClip, parentGameObject, playEndCallback);
		}

		protected int playVoice(int iId, UnityEngine.GameObject parentGameObject, Action playEndCallback)
		{
			return AppSystem.Control.PlayVoice(iId, parentGameObject, playEndCallback);
		}

		/// <summary>
		/// Voice counterpart of the keyed jingle call; reserveVoiceKey supplies such a key.
		/// </summary>
		protected void playVoice(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, Action playEndCallback, int iKey)
		{
			AppSystem.Control.PlayVoice(audioClip, parentGameObject, playEndCallback, iKey);
		}

		protected int reserveVoiceKey()
		{
			return AppSystem.Control.ReserveVoiceKey();
		}

		protected void deleteVoice(int iKey)
		{
			AppSystem.Control.DeleteVoice(iKey);
		}

		/// <summary>
		/// Only queues the request with Control and hands back the same object, so the caller keeps
		/// the reference it passed in.
		/// </summary>
		protected T requestNetwork<T>(T obj) where T : Network.ObjBase
		{
			AppSystem.Control.EnQueueNetworkRequest(obj);
			return obj;
		}

		/// <summary>
		/// These four handlers drive the whole scene lifecycle; ON_ENABLE and ON_DISABLE are not
		/// registered for scenes.
		/// </summary>
		protected override void createBehaviour()
		{
			this.setCallback(BehaviourObj.ECallbackType.START, new Action(this.callbackStart));
			this.setCallback(BehaviourObj.ECallbackType.UPDATE, new Action(this.callbackUpdate));
			this.setCallback(BehaviourObj.ECallbackType.LATE_UPDATE, new Action(this.callbackLateUpdate));
			this.setCallback((BehaviourObj.ECallbackType.ON_DESTROY), new Action(this.callbackOnDestroy));
		}

		/// <summary>
		/// Removes every dot from the full type name, so a class Scene.Title would be named
		/// SceneTitle.
		/// </summary>
		protected override string getObjName()
		{
			return this.GetType().FullName.Replace(".", string.Empty);
		}
		
		
		/////////////////////////////////
		// Methods.
		/////////////////////////////////
		protected virtual void getReady()
		{
		}

		/// <summary>
		/// Subclasses return true while still preparing, for example while isLoading() reports
		/// pending loads; returning false lets callbackLateUpdate run start. With the default
		/// false, a scene starts on its first LateUpdate.
		/// </summary>
		protected virtual bool isReady()
		{
			return false;
		}

		protected virtual void start()
		{
		}

		protected virtual void update()
		{
		}

		protected virtual void lateUpdate()
		{
		}

		protected virtual void onDestroy()
		{
		}

		protected virtual void cleanUp()
		{
		}



		/// <summary>
		/// The scene is registered with Control first so it can be reached through Control while
		/// getReady issues its loads; the lists must exist before getReady because it may call
		/// loadResource.
		/// </summary>
		private void callbackStart()
		{
			Control.SetSceneInstance(this);
			
			m_TaskManager = new AppSystem.TaskManager();
			m_ResourceList = new List<Base.Resource>();
			m_FlexibleResourceList = new List<Base.FlexibleResource>();
			
			this.getReady();
			
			m_Step = EStep.READY;
		}
		
		/// <summary>
		/// In READY nothing runs; in ACTIVE the subclass update runs before the task manager
		/// update.
		/// </summary>
		private void callbackUpdate()
		{
			switch(m_Step)
			{
			case EStep.READY:
				break;
			case EStep.ACTIVE:
				this.update();

				m_TaskManager.Update();
				break;
			default:
				break;
			}
		}

		private void callbackLateUpdate()
		{
			switch(m_Step)
			{
			case EStep.READY:
				// The move to ACTIVE happens in LateUpdate, so update first runs on the frame
				// after start.
				if(this.isReady() == false)
				{
					this.start();
					
					m_Step = EStep.ACTIVE;
				}
				break;
			case EStep.ACTIVE:
				this.lateUpdate();

				m_TaskManager.LateUpdate();
				break;
			default:
				break;
			}
		}

		private void callbackOnDestroy()
		{
			// 下位方法の破棄.
			this.onDestroy();
			
			// Cleared after the subclass hook, so onDestroy can still reach the scene through
			// Control.
			Control.SetSceneInstance(null);
		}
	}
}
