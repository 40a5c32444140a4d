/*
 * Builds one combined display from SpriteStudioData, using either the data passed to the
 * constructor or, if none was given, a resource loaded through loadResource with the category and
 * index that subclasses supply. construction creates a root GameObject and runs a coroutine on a
 * temporary BehaviourObj. For each output parameter, the coroutine creates a ContentTask, parents
 * its Obj under the root and records its frame ranges, text, priority and layer. It yields
 * whenever about a millisecond of real time has passed, so a large build spreads over several
 * frames. The subclass hooks initialize and then initialized run at fixed points, and exec and
 * lateExec run only once the build has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 表示データの統合.
/// </summary>
namespace SpriteStudio
{
	public abstract class CombineTask : AppSystem.Task, IParentObject
	{
		/// <summary>
		/// Real-time budget in seconds the build coroutine may use before it yields to the next
		/// frame. 0.001 is one millisecond.
		/// </summary>
		private const float c_m_fWaitTime = 0.001f;

		/// <summary>
		/// LOAD is the enum default (value 0), so a new task is in LOAD even when init skips
		/// loading. Only the end of the build coroutine moves it to ACTIVE.
		/// </summary>
		private enum EStep
		{
			LOAD,
			ACTIVE,
		}

		/// <summary>
		/// One part of the combined display: it wraps the Obj handed over through SetObjData, makes
		/// the base operations public and keeps the part's clip frame ranges.
		/// </summary>
		protected class ContentTask : Task
		{
			/// <summary>
			/// Start and end frame of one clip. Its index in m_AnimDataList is the animation number
			/// that playAnimation takes.
			/// </summary>
			private class AnimData
			{
				private float m_fStartFrame;
				private float m_fEndFrame;

				public AnimData( float fStartFrame, float fEndFrame )
				{
					m_fStartFrame = fStartFrame;
					m_fEndFrame = fEndFrame;
				}

				public float GetStartFrame()
				{
					return m_fStartFrame;
				}

				public float GetEndFrame()
				{
					return m_fEndFrame;
				}
			};


			private int m_iPriority;
			private List<AnimData> m_AnimDataList = new List<AnimData>();
			/// <summary>
			/// Mirrors the last value passed to Show. It starts true, although the build coroutine
			/// hides each part right after creating it.
			/// </summary>
			private bool m_bShow = true;

			public ContentTask()
			{
			}

			public void Initialize()
			{
				initialize();
			}

			public void SetAnimationData( SpriteStudioData.OutputAnimationParameter animData )
			{
				setAnimationData( animData.m_fStartFrame, animData.m_fEndFrame );
			}

			public Vector3 GetPosition()
			{
				return getPosition();
			}

			public void SetPosition( Vector3 vPosition )
			{
				setPosition( vPosition );
			}

			public Vector3 GetWorldPosition()
			{
				return getWorldPosition();
			}

			public void AddPosition( Vector3 vAdd )
			{
				addPosition( vAdd );
			}

			public Vector3 GetScale()
			{
				return getScale();
			}

			public void SetScale( Vector3 vScale )
			{
				setScale( vScale );
			}

			public void SetPriority( int iPriority )
			{
				m_iPriority = iPriority;
			}

			/// <summary>
			/// Any value other than Top, Near or Mid, including unknown layer numbers, goes to the
			/// far layer. The priority offset is applied afterwards, so SetPriority must be called
			/// first, as the build coroutine does.
			/// </summary>
			public void SetLayer( int iLayer )
			{
				if( iLayer == Define.TopLayer )
				{
					setTopLayer();
				}
				else if( iLayer == Define.NearLayer )
				{
					setNearLayer();
				}
				else if( iLayer == Define.MidLayer )
				{
					setMidLayer();
				}
				else
				{
					setFarLayer();
				}

				placeDrawPriority();
			}

			public GameObject GetGameObject()
			{
				return getGameObject();
			}

			public GameObject GetPartGameObject( int iIndex )
			{
				return getPartGameObject( iIndex );
			}

			public void PlayAnimation()
			{
				play();
			}

			public void PlayAnimation( int iAnimNo )
			{
				playAnimation( iAnimNo );
			}

			public void SetAnimationLoop( bool bLoop )
			{
				setLoop( bLoop );
			}

			public void PauseAnimation()
			{
				pause();
			}

			public void SetAnimationFrame( float fFrame )
			{
				setFrame( fFrame );
			}

			public float GetAnimationEndFrame()
			{
				return getEndFrame();
			}

			public void SetUpdateFrame( bool bFlag )
			{
				setUpdateFrame( bFlag );
			}

			public void SetAnimationSpeed( float fSpeed )
			{
				setSpeed( fSpeed );
			}

			public bool IsPlaying()
			{
				return isPlaying();
			}

			public void SetPlayDirectionForward()
			{
				setPlayDirectionForward();
			}

			public void SetPlayDirectionReverse()
			{
				setPlayDirectionReverse();
			}

			/// <summary>
			/// Uses activeInHierarchy, so this is false when a parent is inactive even if this
			/// object is active itself.
			/// </summary>
			public bool IsActiveGameObject()
			{
				return getGameObject().activeInHierarchy;
			}

			public Color GetColor( int iIndex )
			{
				return getColor( iIndex );
			}

			public SBlendColor GetBlendColor( int iIndex )
			{
				return getBlendColor( iIndex );
			}

			public void ForceUpdate()
			{
				forceUpdate();
			}

			/// <summary>
			/// Hides or shows both the sprite and its entered text, and records the state for
			/// IsShow.
			/// </summary>
			public void Show( bool bFlag )
			{
				show( bFlag );
				showText( bFlag );
				m_bShow = bFlag;
			}

			public bool IsShow()
			{
				return m_bShow;
			}

			public void ShowPart( int iIndex, bool bFlag )
			{
				showPart( iIndex, bFlag );
			}

			public Vector2 GetTextSize( int iIndex, string text )
			{
				return getTextSize( iIndex, text );
			}

			public void SetText( int iIndex, string text )
			{
				setText( iIndex, text );
			}

			public virtual void SetActiveGameObject( bool bFlag )
			{
				getGameObject().SetActive( bFlag );
			}

			/// <summary>
			/// Registers one text element on the part m_iParentPartNo, then sets that same part's
			/// string, color, pivot and effect.
			/// </summary>
			public virtual void EntryText( TextManager textManager, SpriteStudioData.OutputTextParameter textParam  )
			{
				entryText( textManager, textParam.m_iParentPartNo, textParam.m_vPos, textParam.m_vScale, textParam.m_iFontId );
				setText( textParam.m_iParentPartNo, textParam.m_Text );
				setTextColor( textParam.m_iParentPartNo, textParam.m_FontColor );
				setTextPivot( textParam.m_iParentPartNo, textParam.m_Pivot );
				setTextEffect( textParam.m_iParentPartNo, textParam.m_Effect, textParam.m_EffectColor, textParam.m_vEffectDistance );
			}

			/// <summary>
			/// Out-of-range numbers, including negatives, are ignored. Otherwise it limits playback
			/// to the clip's range, rewinds and plays. For example, with clips added as (0,30) then
			/// (31,60), playAnimation(1) plays frames 31 to 60.
			/// </summary>
			protected void playAnimation( int iAnimNo )
			{
				if( iAnimNo < 0 || iAnimNo >= m_AnimDataList.Count )
				{
					return;
				}

				setStartEndFrame( m_AnimDataList[iAnimNo].GetStartFrame(), m_AnimDataList[iAnimNo].GetEndFrame() );
				resetFrame();
				play();
			}

			/// <summary>
			/// Returns 0 for an out-of-range number, which looks the same as a clip that really
			/// starts at frame 0.
			/// </summary>
			protected float getAnimationStartFrame( int iAnimNo )
			{
				if( iAnimNo < 0 || iAnimNo >= m_AnimDataList.Count )
				{
					return 0.0f;
				}
					
				return m_AnimDataList[iAnimNo].GetStartFrame();
			}

			protected float getAnimationEndFrame( int iAnimNo )
			{
				if( iAnimNo < 0 || iAnimNo >= m_AnimDataList.Count )
				{
					return 0.0f;
				}
					
				return m_AnimDataList[iAnimNo].GetEndFrame();
			}

			protected int getNumAnimation()
			{
				return m_AnimDataList.Count;
			}

			/// <summary>
			/// Appends, so animation numbers follow the order of m_AnimationParamList in the data.
			/// </summary>
			protected void setAnimationData( float fStartFrame, float fEndFrame )
			{
				m_AnimDataList.Add( new AnimData( fStartFrame, fEndFrame ) );
			}

			protected int getPriority()
			{
				return m_iPriority;
			}

			/// <summary>
			/// Offsets the current Z by priority times Define.ObjectSpace (-2). For example,
			/// priority 3 adds -6, moving the part toward the NearClip side.
			/// </summary>
			protected void placeDrawPriority()
			{
				setPosition( getPosition() + new Vector3( 0.0f, 0.0f, getPriority() * Define.ObjectSpace ) );
			}

			/// <summary>
			/// Sealed and empty. Part setup goes through Initialize instead, which the owning
			/// CombineTask's build coroutine calls.
			/// </summary>
			protected sealed override void start()
			{
			}

			protected virtual void initialize()
			{
			}
		};


		private SpriteStudioData m_Data;
		private GameObject m_GameObj;
		private GameObject m_ParentGameObject;
		/// <summary>
		/// Local position for the root under the parent. Null means zero.
		/// </summary>
		private Vector3? m_vPosition;

		/// <summary>
		/// Null until the build coroutine starts. getNumContentTask checks for that, but
		/// getContentTask does not.
		/// </summary>
		private List<ContentTask> m_ContentTask;

		/// <summary>
		/// Hosts the build coroutine and is destroyed when the coroutine ends.
		/// </summary>
		private BehaviourObj m_InitBehaviour;

		private EStep m_Step;

		public CombineTask()
		{
			m_Data = null;
		}

		public CombineTask( SpriteStudioData data )
		{
			m_Data = data;
		}

		/// <summary>
		/// Clears any stored position. If the root already exists it is reparented now with zero
		/// local position and unit scale. The end of the build coroutine applies the parent again
		/// in either case.
		/// </summary>
		public void SetParentGameObject( GameObject parentGameObject )
		{
			m_ParentGameObject = parentGameObject;
			m_vPosition = null;

			if( m_GameObj != null )
			{
				m_GameObj.transform.parent = m_ParentGameObject.transform;
				m_GameObj.transform.localPosition = Vector3.zero;
				m_GameObj.transform.localScale = Vector3.one;
			}
		}

		public void SetParentGameObject( GameObject parentGameObject, Vector3 vPosition )
		{
			m_ParentGameObject = parentGameObject;
			m_vPosition = vPosition;

			if( m_GameObj != null )
			{
				m_GameObj.transform.parent = m_ParentGameObject.transform;
				m_GameObj.transform.localPosition = (Vector3)m_vPosition;
				m_GameObj.transform.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// True only after the build coroutine has finished. Before that, update and lateUpdate
		/// skip exec and lateExec.
		/// </summary>
		public bool IsActive()
		{
			return (m_Step == EStep.ACTIVE) ? true : false;
		}

		protected GameObject getGameObject()
		{
			return m_GameObj;
		}

		/// <summary>
		/// Only the upper bound is checked, and it returns null past the end.
		/// </summary>
		protected ContentTask getContentTask( int iAnimationIndex )
		{

			if( iAnimationIndex >= m_ContentTask.Count )
			{
				return null;
			}

			return m_ContentTask[iAnimationIndex];
		}

		protected int getNumContentTask()
		{
			if( null == m_ContentTask )
			{
				return 0;
			}

			return m_ContentTask.Count;
		}

		/// <summary>
		/// With data from the constructor, building starts at once. Otherwise loading is requested
		/// and loadSuccess builds when the resource arrives.
		/// </summary>
		protected sealed override void init()
		{
			if( m_Data == null )
			{
				// データをロードする.
				m_Step = EStep.LOAD;
				loadResource( loadSuccess, getLoadDataCategory(), getLoadDataIndex() );
			}
			else
			{
				construction( m_Data );
			}
		}

		protected sealed override void update()
		{
			switch( m_Step )
			{
			case EStep.LOAD:
				break;
			case EStep.ACTIVE:
				exec();
				break;
			}
		}

		protected sealed override void lateUpdate()
		{
			switch( m_Step )
			{
			case EStep.LOAD:
				break;
			case EStep.ACTIVE:
				lateExec();
				break;
			}
		}

		/// <summary>
		/// Destroys the root, and with it every part GameObject parented under it.
		/// </summary>
		protected sealed override void cleanUp()
		{
			UnityEngine.Object.Destroy( getGameObject() );
		}

		protected virtual void initialize()
		{
		}

		protected virtual void initialized()
		{
		}

		protected virtual void exec()
		{
		}

		protected virtual void lateExec()
		{
		}

		protected virtual void loadResource( AppSystem.ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex )
		{
			AppSystem.Control.LoadResource( successCallback, category, iIndex );
		}

		/// <summary>
		/// Subclasses override this to choose what to load. It is used only when no data was passed
		/// in.
		/// </summary>
		protected virtual ResourceDefine.ECategory getLoadDataCategory()
		{
			return ResourceDefine.ECategory.TOTAL;
		}

		protected virtual int getLoadDataIndex()
		{
			return 0;
		}

		protected virtual TextManager getTextManager( int iLayer )
		{
			return null;
		}

		/// <summary>
		/// Called once per output parameter with its index, so subclasses can supply their own
		/// ContentTask type per part.
		/// </summary>
		protected virtual ContentTask createContentTask( int iAnimationIndex )
		{
			return new ContentTask();
		}

		/// <summary>
		/// The loaded object must be a GameObject that carries a SpriteStudioData component.
		/// </summary>
		private void loadSuccess( UnityEngine.Object obj )
		{
			GameObject loadGameObj = obj as GameObject;
			construction( loadGameObj.GetComponent<SpriteStudioData>() );
		}

		private void construction( SpriteStudioData data )
		{
			// 変換情報から表示物を生成する.
			m_GameObj = new GameObject( data.gameObject.name );
			m_InitBehaviour = m_GameObj.AddComponent<BehaviourObj>();
			m_InitBehaviour.StartCoroutine( coroutine( data ) );
		}

		private IEnumerator coroutine( SpriteStudioData data )
		{
			// Paired with wakeUpTask at the end, so the two calls bracket the whole multi-frame
			// build.
			sleepTask();

			m_ContentTask = new List<ContentTask>();

			int iNum = data.m_OutputParamList.Count;

			float fTime = Time.realtimeSinceStartup;

			// Each part's Obj goes under the root at the stored local position and scale, with the
			// stored Unity layer.
			for( int i = 0; i < iNum; i++ )
			{
				SpriteStudioData.OutputParameter param = data.m_OutputParamList[i];

				ContentTask task = createContentTask( i );
				Obj obj = new Obj( param.m_SsAnimation );
				GameObject gameObject = obj.GetGameObject();
				gameObject.transform.parent = m_GameObj.transform;
				gameObject.transform.localPosition = param.m_vPos;
				gameObject.transform.localScale = param.m_vScale;
				gameObject.layer = param.m_iLayer;
				task.SetObjData( obj );

				foreach( var anim in param.m_AnimationParamList )
				{
					task.SetAnimationData( anim );
				}

				addTask( task );
				m_ContentTask.Add( task );

				// Text is entered only when a subclass returns a TextManager for this layer. The
				// default returns null, so text is skipped.
				TextManager textManager = getTextManager( param.m_iLayer );

				if( textManager != null )
				{
					foreach( var textParam in param.m_TextParamList )
					{
						task.EntryText( textManager, textParam );
					}
				}

				// Hidden at once so nothing half-built shows. Priority is set before the layer
				// because SetLayer applies the priority offset.
				task.Show( false );
				task.SetPriority( param.m_iPriority );
				task.SetLayer( param.m_iLayer );

				// Once the budget is used up it yields and resumes next frame with a fresh start
				// time.
				if( Time.realtimeSinceStartup - fTime >= c_m_fWaitTime )
				{
					yield return null;
					fTime = Time.realtimeSinceStartup;
				}
			}

			// Applies a parent that was given before or during the build.
			if( m_ParentGameObject != null )
			{
				m_GameObj.transform.parent = m_ParentGameObject.transform;
				m_GameObj.transform.localPosition = (m_vPosition == null) ? Vector3.zero : (Vector3)m_vPosition;
				m_GameObj.transform.localScale = Vector3.one;
			}

			// Subclass hook that runs after every part exists and is placed, while all parts are
			// still hidden.
			initialize();

			if( Time.realtimeSinceStartup - fTime >= c_m_fWaitTime )
			{
				yield return null;
				fTime = Time.realtimeSinceStartup;
			}

			// Each part is shown, runs its own initialize, has its visibility recorded and is
			// hidden again. A part's initialize can therefore call Show(false) to stay hidden.
			bool[] aShow = new bool[m_ContentTask.Count];
			int iCount = 0;

			foreach( ContentTask task in m_ContentTask )
			{
				task.Show( true );
				task.Initialize();
				aShow[iCount++] = task.IsShow();
				task.Show( false );

				if( Time.realtimeSinceStartup - fTime >= c_m_fWaitTime )
				{
					yield return null;
					fTime = Time.realtimeSinceStartup;
				}
			}

			// Second pass that reveals all parts marked visible together in one frame, even if the
			// previous loop spread over frames.
			iCount = 0;
			foreach( ContentTask task in m_ContentTask )
			{
				if( aShow[iCount++] )
				{
					task.Show( true );
				}
			}

			m_Step = EStep.ACTIVE;
			wakeUpTask();

			initialized();

			// Removes only the host component. The root GameObject stays.
			UnityEngine.Object.Destroy( m_InitBehaviour );
		}
	};
}
