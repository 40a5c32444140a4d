/*
 * Builds a task tree in which each Task owns a TaskManager of child tasks. Each frame calls Update
 * and then LateUpdate on the root, and both descend through the managers. Adds and removes made
 * while a level is updating are queued and applied in LateUpdate, so no list changes while it is
 * being iterated. Init runs when a task is added, and CleanUp runs when it is removed, children
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AppSystem
{
	/// <summary>
	/// タスク.
	/// </summary>
	public abstract class Task
	{
		private TaskManager m_TaskManager;

		/// <summary>
		/// Children added or removed while this task is updating. They are applied at the end of
		/// LateUpdate.
		/// </summary>
		private List<Task> m_AddList;
		private List<Task> m_RemoveList;

		private bool m_bSleep;
		/// <summary>
		/// True from the start of Update until the end of LateUpdate.
		/// </summary>
		private bool m_bUpdate;

		public Task()
		{
			m_TaskManager = new TaskManager();

			m_AddList = new List<Task>();
			m_RemoveList = new List<Task>();
			m_bSleep = false;
			m_bUpdate = false;
		}

		public void Init()
		{
			init();
		}

		public void Update()
		{
			// Set before update() runs, so addTask and removeTask called from it are queued.
			m_bUpdate = true;

			update();
			m_TaskManager.Update();
		}

		public void LateUpdate()
		{
			lateUpdate();
			m_TaskManager.LateUpdate();

			m_bUpdate = false;

			// Uses AddList rather than Add because addTask already called Init.
			foreach( Task refTask in m_AddList ){
				m_TaskManager.AddList( refTask );
			}
			m_AddList.Clear();

			foreach( Task refTask in m_RemoveList ){
				m_TaskManager.Remove( refTask );
			}
			m_RemoveList.Clear();
		}

		public void CleanUp()
		{
			m_TaskManager.CleanUp();
			cleanUp();
		}

		public void WakeUp()
		{
			m_bSleep = false;
		}

		public void Sleep()
		{
			m_bSleep = true;
		}

		public bool IsSleep()
		{
			return m_bSleep;
		}

		public virtual bool IsEnd()
		{
			return false;
		}

		protected T addTask<T>( T task )
		where T : Task
		{
			// While updating, Init runs now and the task joins the manager at the end of
			// LateUpdate. Otherwise Add calls Init and inserts the task.
			if( m_bUpdate == true ){
				task.Init();
				m_AddList.Add( task );
			} else {
				m_TaskManager.Add( task );
			}
			
			return task;
		}

		protected void removeTask( Task task )
		{
			if( m_bUpdate == true ){
				m_RemoveList.Add(task);
			} else {
				m_TaskManager.Remove( task );
			}
		}

		protected void wakeUpTask()
		{
			m_TaskManager.WakeUp();
		}

		protected void sleepTask()
		{
			m_TaskManager.Sleep();
		}

		protected virtual void init(){}
		protected virtual void update(){}
		protected virtual void lateUpdate(){}
		protected virtual void cleanUp(){}
	}

	/// <summary>
	/// タスクマネージャ.
	/// </summary>
	public class TaskManager
	{
		private List<Task> m_TaskList;

		private List<Task> m_AddList;
		private List<Task> m_RemoveList;

		private bool m_bSleep;
		private bool m_bUpdate;

		public TaskManager()
		{
			m_TaskList = new List<Task>();

			m_AddList = new List<Task>();
			m_RemoveList = new List<Task>();
			m_bSleep = false;
			m_bUpdate = false;
		}

		public void Update()
		{
			// A sleeping manager skips its children and, in LateUpdate, also leaves its queued
			// adds and removes pending.
			if( m_bSleep == true ){
				return;
			}
			
			m_bUpdate = true;

			foreach( Task refTask in m_TaskList ){
				if( refTask.IsSleep() == true ){
					continue;
				}

				refTask.Update();
			}
		}

		public void LateUpdate()
		{
			if( m_bSleep == true ){
				return;
			}
			
			// Ended tasks are collected and removed after the loop, because removing from
			// m_TaskList inside the foreach would throw.
			List<Task> removeList = new List<Task>();
			foreach( Task refTask in m_TaskList ){
				if( refTask.IsSleep() == true ){
					continue;
				}

				refTask.LateUpdate();

				if( refTask.IsEnd() == true ){
					removeList.Add( refTask );
				}
			}
			
			// Cleared first so that the Remove calls below take effect at once and call CleanUp.
			m_bUpdate = false;

			foreach( Task refTask in removeList ){
				Remove( refTask );
			}

			foreach( Task refTask in m_AddList ){
				AddList( refTask );
			}
			m_AddList.Clear();

			foreach( Task refTask in m_RemoveList ){
				Remove( refTask );
			}
			m_RemoveList.Clear();
		}

		public void Add( Task task )
		{
			if( task == null ){
				return;
			}

			task.Init();

			// A manager that is iterating queues the task. The task is already initialized, so
			// LateUpdate inserts it with AddList.
			if( m_bUpdate == true ){
				m_AddList.Add( task );
			} else {
				m_TaskList.Add( task );
			}
		}

		public void AddList( Task task )
		{
			if( task == null ){
				return;
			}

			m_TaskList.Add( task );
		}

		public void Remove( Task task )
		{
			if( task == null ){
				return;
			}
			
			if( m_bUpdate == true ){
				m_RemoveList.Add(task);
			} else {
				m_TaskList.Remove( task );
				task.CleanUp();
			}
		}

		public void CleanUp()
		{
			m_bUpdate = false;

			// Runs backwards so that removing index i does not shift the entries still to visit.
			// With m_bUpdate false, each Remove cleans up immediately.
			for( int i = m_TaskList.Count - 1; i >= 0; i-- ){
				Remove( m_TaskList[i] );
			}
		}

		public void WakeUp()
		{
			m_bSleep = false;
		}

		public void Sleep()
		{
			m_bSleep = true;
		}
	}
}
