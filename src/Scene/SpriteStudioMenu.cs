/*
 * Builds a tree of menus, each owning a task manager and a list of child menus attached under its
 * game object. createBehaviour calls awake at once and then registers the engine callbacks. Each
 * frame, the menu's own update or lateUpdate hook runs before its tasks. CleanUp runs the subclass
 * hook, then cleans every child menu in turn and finally the tasks. The nested task bases send
 * resource loading and text manager lookup through SpriteStudioControl, so they work without a
 * reference to the scene.
 */
using System;
using System.Collections.Generic;
using AppSystem;
using SpriteStudio;
using UnityEngine;


namespace Scene
{
	public abstract class SpriteStudioMenu : AppSystem.Base
	{
		/////////////////////////////////
		// Variables.
		/////////////////////////////////
		private TaskManager m_TaskManager;
		
		/// <summary>
		/// Seals start, so derived list tasks put their setup in initialize.
		/// </summary>
		protected new abstract class SsaListTask : SpriteStudio.SsaListTask
		{
			protected sealed override void start()
			{
				this.initialize();
			}

			protected void entryText(int iIndex, int iFontId)
			{
				// Uses the game object's layer as the key, so text goes to the manager of the
				// layer the sprite sits on.
				this.entryText(SpriteStudioControl.GetTextManager(this.getGameObject().layer), iIndex, iFontId);
			}

			protected override void loadResource(ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex)
			{
				SpriteStudioControl.LoadResource(successCallback, category, iIndex);
			}
			
			protected virtual void initialize()
			{
			}
		}

		protected new abstract class MenuTask : SpriteStudio.MenuTask
		{
			public MenuTask()
			{
			}

			public MenuTask(SpriteStudioData data) : base(data)
			{
			}

			protected override void loadResource(ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex)
			{
				SpriteStudioControl.LoadResource(successCallback, category, iIndex);
			}

			protected override TextManager getTextManager(int iLayer)
			{
				return SpriteStudioControl.GetTextManager(iLayer);
			}
		}

		protected new abstract class SsSpriteTask : SpriteStudio.Task
		{
			protected void entryText(int iIndex, int iFontId)
			{
				this.entryText(SpriteStudioControl.GetTextManager(this.getGameObject().layer), iIndex, iFontId);
			}

			protected override void loadResource(ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex)
			{
				SpriteStudioControl.LoadResource(successCallback, category, iIndex);
			}
		}
		
		// メニューリスト
		private List<SpriteStudioMenu> m_MenuList;



		public SpriteStudioMenu()
		{
			m_TaskManager = new TaskManager();
			m_MenuList = new List<SpriteStudioMenu>();
		}
		
		public bool IsActiveGameObject()
		{
			return this.getGameObject().activeInHierarchy;
		}
		
		public void CleanUp()
		{
			this.cleanUp();
			
			// メニューの開放.
			foreach(var menu in m_MenuList)
			{
				menu.CleanUp();
			}
			m_TaskManager.CleanUp();
		}
		
		protected T addTask<T>(T task) where T : AppSystem.Task
		{
			m_TaskManager.Add(task);
			return task;
		}

		protected T addSpriteStudioTask<T>(T task) where T : AppSystem.Task, IParentObject
		{
			// Parents the task under this menu's object before it is registered.
			task.SetParentGameObject(this.getGameObject());
			return this.addTask<T>(task);
		}
		
		protected void removeTask(AppSystem.Task task)
		{
			m_TaskManager.Remove(task);
		}
		
		protected void wakeUpTask()
		{
			m_TaskManager.WakeUp();
		}
		
		protected void sleepTask()
		{
			m_TaskManager.Sleep();
		}
		
		protected T addMenu<T>(T menu) where T : SpriteStudioMenu
		{
			// The child gets its behaviour and is parented under this menu before it is listed, so
			// CleanUp will reach it.
			menu.CreateBehaviour();
			menu.SetParentGameObject(this.getGameObject());
			
			m_MenuList.Add(menu);
			
			return menu;
		}
	
		protected void removeMenu<T>(T menu) where T : SpriteStudioMenu
		{
			// Only takes the menu off the list; it is not cleaned up or destroyed here, and
			// CleanUp no longer reaches it.
			m_MenuList.Remove(menu);
		}

		protected SpriteStudioMenu getMenu(int iIndex)
		{
			// Negative indices, or indices at or past the count, give null instead of throwing.
			if(iIndex < 0)
			{
				return null;
			}
			if(iIndex >= m_MenuList.Count)
			{
				return null;
			}
			return m_MenuList[iIndex];
		}

		protected int getNumMenu()
		{
			if(m_MenuList == null)
			{
				return 0;
			}
			return m_MenuList.Count;
		}

		protected override void createBehaviour()
		{
			// awake runs during createBehaviour itself, before any callback is registered.
			this.awake();
			this.setCallback(BehaviourObj.ECallbackType.START, new Action(this.callbackStart));
			this.setCallback(BehaviourObj.ECallbackType.UPDATE, new Action(this.callbackUpdate));
			this.setCallback(BehaviourObj.ECallbackType.LATE_UPDATE, new Action(this.callbackLateUpdate));
			this.setCallback(BehaviourObj.ECallbackType.ON_ENABLE, new Action(this.callbackOnEnable));
			this.setCallback(BehaviourObj.ECallbackType.ON_DISABLE, new Action(this.callbackOnDisable));
			this.setCallback(BehaviourObj.ECallbackType.ON_DESTROY, new Action(this.callbackOnDestroy));
		}

		protected override string getObjName()
		{
			return this.GetType().FullName.Replace(".", string.Empty);
		}
		
		
		
		/////////////////////////////////
		// Methods.
		/////////////////////////////////
		protected virtual void awake()
		{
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

		protected virtual void onEnable()
		{
		}
		
		protected virtual void onDisable()
		{
		}

		protected virtual void onDestroy()
		{
		}
		
		protected virtual void cleanUp()
		{
		}


		private void callbackStart()
		{
			this.start();
		}

		private void callbackUpdate()
		{
			this.update();
			// Tasks tick after the subclass update; child menus are not ticked here, since addMenu
			// gives each one its own behaviour.
			m_TaskManager.Update();
		}

		private void callbackLateUpdate()
		{
			this.lateUpdate();
			m_TaskManager.LateUpdate();
		}

		private void callbackOnEnable()
		{
			this.onEnable();
		}
		
		private void callbackOnDisable()
		{
			this.onDisable();
		}

		private void callbackOnDestroy()
		{
			this.onDestroy();
		}
	}
}
