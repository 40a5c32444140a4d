/*
 * Plays game audio through five sub-players held in one array indexed by ESound: a single
 * background track, one-shot effects, looping effects, jingles and voices. SoundManager's public
 * methods cast the right slot and forward the call, and the index-based overloads first fetch an
 * AudioClip through Control.GetResource. Each sub-player and each playing sound is its own Base
 * object. Its start callback adds an AudioSource and begins playback, and its update or destroy
 * callbacks report back to the owner, which keeps the keyed dictionaries and lists in step.
 * Background tracks load clips through reference-counted Resource entries and fade out before a
 * queued replacement starts. Jingles lower the background volume through Control.SetBGMVolume
 * while entries exist.
 */
namespace AppSystem
{
	public class SoundManager : Base
	{
		public SoundManager()
		{
			// The array is sized by ESound.TOTAL but stays empty until createBehaviour fills it,
			// so every forwarding method below depends on createBehaviour having run first.
			m_aSound = new Base[(int)ESound.TOTAL];
		}

		/// <summary>
		/// Returns the id the new track will carry, or -1 when iIndex is already the current track.
		/// Pass that id to StopBGM(int, float) or SetBGMVolume(float, int) to act on this track
		/// only.
		/// </summary>
		public int PlayBGM(int iIndex, UnityEngine.GameObject parentGameObject)
		{
			return( (((BGM)m_aSound[(int)ESound.BGM]).Play(iIndex, parentGameObject, true)));
		}

		/// <summary>
		/// Calls AudioSource.Play again on the current track and reapplies its volume. Does nothing
		/// when there is no current track or its start callback has not yet created the source.
		/// </summary>
		public void PlayBGM()
		{
			((BGM)m_aSound[(int)ESound.BGM]).Play();
		}

		/// <summary>
		/// Same queueing and return rules as PlayBGM, but the track plays once. After it ends, its
		/// object stays current until it is stopped or deleted.
		/// </summary>
		public int UnLoopPlayBGM(int iIndex, UnityEngine.GameObject parentGameObject)
		{
			return( (((BGM)m_aSound[(int)ESound.BGM]).Play(iIndex, parentGameObject, false)));
		}

		/// <summary>
		/// Fades the current track out over the default 2 seconds without destroying it. The track
		/// object stays current and can be started again with PlayBGM().
		/// </summary>
		public void StopBGM()
		{
			((BGM)m_aSound[(int)ESound.BGM]).Stop();
		}

		public void StopBGM(float fStopTime)
		{
			((BGM)m_aSound[(int)ESound.BGM]).Stop(fStopTime);
		}

		/// <summary>
		/// Ignored unless iId matches the current track, so a caller holding an older id cannot
		/// stop a newer track.
		/// </summary>
		public void StopBGM(int iId, float fStopTime)
		{
			((BGM)m_aSound[(int)ESound.BGM]).Stop(iId, fStopTime);
		}

		/// <summary>
		/// Fades out and destroys the current track. A track already queued by PlayBGM(int, ...)
		/// still starts once that destruction completes.
		/// </summary>
		public void DeleteBGM()
		{
			((BGM)m_aSound[(int)ESound.BGM]).Delete();
		}

		/// <summary>
		/// Starts loading the clip for iIndex ahead of playback. A later play of the same index
		/// joins the same Resource entry instead of requesting another load.
		/// </summary>
		public void LoadBGM(int iIndex)
		{
			((BGM)m_aSound[(int)ESound.BGM]).Load(iIndex);
		}

		public bool IsPlayBGM()
		{
			return(((BGM)m_aSound[(int)ESound.BGM]).IsPlay());
		}

		/// <summary>
		/// The base volume multiplies each track's own volume and is also given to tracks created
		/// later.
		/// </summary>
		public void SetBaseBGMVolume(float fBaseVolume)
		{
			((BGM)m_aSound[(int)ESound.BGM]).SetBaseVolume(fBaseVolume);
		}

		public void SetBGMVolume(float fVolume)
		{
			((BGM)m_aSound[(int)ESound.BGM]).SetVolume(fVolume);
		}

		/// <summary>
		/// When iKey is not the current track's id but a track is queued, the volume is held and
		/// applied as soon as the queued track starts.
		/// </summary>
		public void SetBGMVolume(float fVolume, int iKey)
		{
			((BGM)m_aSound[(int)ESound.BGM]).SetVolume(fVolume, iKey);
		}



		/// <summary>
		/// Dropped, without calling playEndCallback, when the clip is null or the same clip was
		/// already requested since SE's last update.
		/// </summary>
		public void PlaySE(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, System.Action playEndCallback, float fVolume)
		{
			((SE)m_aSound[(int)ESound.SE]).Play(audioClip, parentGameObject, playEndCallback, fVolume);
		}

		/// <summary>
		/// A resource that is missing or is not an AudioClip becomes null here, so the request is
		/// dropped.
		/// </summary>
		public void PlaySE(int iIndex, UnityEngine.GameObject parentGameObject, System.Action playEndCallback, float fVolume)
		{
			PlaySE(getSEResource(iIndex), parentGameObject, playEndCallback, fVolume);
		}

		/// <summary>
		/// One base volume is shared by one-shot and looping effects. It only affects sounds
		/// started after the call, because both sub-players read it when creating each sound
		/// object.
		/// </summary>
		public void SetBaseSEVolume(float fBaseVolume)
		{
			((SE)m_aSound[(int)ESound.SE]).SetBaseVolume(fBaseVolume);
			((LoopSE)m_aSound[(int)ESound.LOOP_SE]).SetBaseVolume(fBaseVolume);
		}

		/// <summary>
		/// Returns the key needed by SetLoopSEVolume and DeleteLoopSE, or -1 for a null clip. The
		/// sound loops until it is deleted.
		/// </summary>
		public int PlayLoopSE(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, float fVolume)
		{
			return( (((LoopSE)m_aSound[(int)ESound.LOOP_SE]).Play(audioClip, parentGameObject, fVolume)) );
		}

		public int PlayLoopSE(int iIndex, UnityEngine.GameObject parentGameObject, float fVolume)
		{
			return( (PlayLoopSE(getSEResource(iIndex), parentGameObject, fVolume) ));
		}

		public void DeleteLoopSE(int iKey)
		{
			((LoopSE)m_aSound[(int)ESound.LOOP_SE]).Delete(iKey);
		}
		
		public void SetLoopSEVolume(float fVolume, int iKey)
		{
			((LoopSE)m_aSound[(int)ESound.LOOP_SE]).SetVolume(fVolume, iKey);
		}



		/// <summary>
		/// Returns the jingle's key, or -1 for a null clip. While the jingle dictionary holds
		/// entries, the background volume is lowered.
		/// </summary>
		public int PlayJingle(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, System.Action playEndCallback)
		{
			return( (((Jingle)m_aSound[(int)ESound.JINGLE]).Play(audioClip, parentGameObject, playEndCallback)) );
		}

		public int PlayJingle(int iIndex, UnityEngine.GameObject parentGameObject, System.Action playEndCallback)
		{
			return( (PlayJingle(getJingleResource(iIndex), parentGameObject, playEndCallback)) );
		}

		/// <summary>
		/// Plays into a key obtained from ReserveJingleKey. The call is ignored when that key is
		/// not in the jingle dictionary.
		/// </summary>
		public void PlayJingle(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, System.Action playEndCallback, int iKey)
		{
			((Jingle)m_aSound[(int)ESound.JINGLE]).Play(audioClip, parentGameObject, playEndCallback, iKey);
		}

		/// <summary>
		/// Reserves a key before any clip is chosen, so the caller can later play into it or cancel
		/// it with DeleteJingle.
		/// </summary>
		public int ReserveJingleKey()
		{
			return( (((Jingle)m_aSound[(int)ESound.JINGLE]).ReserveKey()) );
		}

		/// <summary>
		/// For a playing jingle this stops it, runs its end callback and destroys it. For a key
		/// that is only reserved, the entry is removed at once.
		/// </summary>
		public void DeleteJingle(int iKey)
		{
			((Jingle)m_aSound[(int)ESound.JINGLE]).Delete(iKey);
		}

		public void SetBaseJingleVolume(float fBaseVolume)
		{
			((Jingle)m_aSound[(int)ESound.JINGLE]).SetBaseVolume(fBaseVolume);
		}



		/// <summary>
		/// Returns the voice key, or -1 when the clip is null or the same clip was already started
		/// since Voice's last update.
		/// </summary>
		public int PlayVoice(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, System.Action playEndCallback)
		{
			return( (((Voice)m_aSound[(int)ESound.VOICE]).Play(audioClip, parentGameObject, playEndCallback)) );
		}

		public int PlayVoice(int iIndex, UnityEngine.GameObject parentGameObject, System.Action playEndCallback)
		{
			return( (PlayVoice(getVoiceResource(iIndex), parentGameObject, playEndCallback)) );
		}

		public void PlayVoice(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, System.Action playEndCallback, int iKey)
		{
			((Voice)m_aSound[(int)ESound.VOICE]).Play(audioClip, parentGameObject, playEndCallback, iKey);
		}

		/// <summary>
		/// Returns -1 if called before the Voice sub-player's start callback has created its
		/// dictionary.
		/// </summary>
		public int ReserveVoiceKey()
		{
			return( (((Voice)m_aSound[(int)ESound.VOICE]).ReserveKey()) );
		}

		public void DeleteVoice(int iKey)
		{
			((Voice)m_aSound[(int)ESound.VOICE]).Delete(iKey);
		}

		public void SetBaseVoiceVolume(float fBaseVolume)
		{
			((Voice)m_aSound[(int)ESound.VOICE]).SetBaseVolume(fBaseVolume);
		}



		/// <summary>
		/// Sub-players are created in ESound order and each is parented under the manager's own
		/// object, which also serves as their default parent. Slot positions must match the casts
		/// in the forwarding methods above.
		/// </summary>
		protected override void createBehaviour()
		{
			UnityEngine.GameObject gameObject = getGameObject();

			m_aSound[(int)ESound.BGM] = new BGM();
			m_aSound[(int)ESound.SE] = new SE();
			m_aSound[(int)ESound.LOOP_SE] = new LoopSE();
			m_aSound[(int)ESound.JINGLE] = new Jingle();
			m_aSound[(int)ESound.VOICE] = new Voice();
			for(int i = 0; i < (int)ESound.TOTAL; i++)
			{
				m_aSound[i].CreateBehaviour();
				m_aSound[i].SetParentGameObject(gameObject);
			}

			// The AudioListener is added from the start callback, once the manager's object has
			// started.
			setCallback(BehaviourObj.ECallbackType.START, start);
		}

		protected override string getObjName()
		{
			return("SoundManager");
		}



		private UnityEngine.AudioClip getSEResource(int iId)
		{
			// The cast uses as, so anything that is not an AudioClip becomes null, which every
			// Play path treats as nothing to play.
			return( Control.GetResource(ResourceDefine.ECategory.SE, iId) as UnityEngine.AudioClip );
		}

		private UnityEngine.AudioClip getJingleResource(int iId)
		{
			return( Control.GetResource(ResourceDefine.ECategory.JINGLE, iId) as UnityEngine.AudioClip );
		}

		private UnityEngine.AudioClip getVoiceResource(int iId)
		{
			return( Control.GetResource(ResourceDefine.ECategory.VOICE, iId) as UnityEngine.AudioClip );
		}



		private void start()
		{
			getGameObject().AddComponent<UnityEngine.AudioListener>();
		}

		/// <summary>
		/// One sub-player per ESound value from BGM to VOICE, filled by createBehaviour and read
		/// through fixed casts.
		/// </summary>
		private Base[] m_aSound;



		/// <summary>
		/// Keeps at most one current track in m_PlayObj, plus older tracks still fading out in
		/// m_ObjList. It also keeps one Resource per track index, so a clip is loaded once and
		/// released when its last track object is destroyed. A new index requested while a track
		/// plays is queued in the m_iWait fields and started from remove once the old track object
		/// is gone.
		/// </summary>
		private class BGM : Base
		{
			public BGM()
			{
				m_ObjList = new System.Collections.Generic.List<Obj>();
				m_ResourceList = new System.Collections.Generic.List<Resource>();
			}

			/// <summary>
			/// Returns m_iId before any new Obj exists, which is the id play() gives the next Obj,
			/// whether now or when a queued track starts in remove. Example: m_iId is 7 and index 2
			/// is playing. Calling with index 5 returns 7 and fades index 2 out; when that object
			/// is destroyed, index 5 starts as id 7.
			/// </summary>
			public int Play(int iIndex, UnityEngine.GameObject parentGameObject, bool bLoop)
			{
				// Requesting the index that is already current returns -1 and leaves the track
				// running rather than restarting it.
				if(iIndex == m_iIndex)
				{
					return( -1 );
				}

				int iReturn = m_iId;
				// Captured before Delete clears m_iIndex. A value of -1 means no track is current,
				// so the new one can start without waiting for a fade.
				int iPlayIndex = m_iIndex;
				Delete();
				if(iPlayIndex == -1)
				{
					play(iIndex, parentGameObject, bLoop);
				}
				else
				{
					// Queued: the fading track's destruction calls remove, which plays these saved
					// arguments.
					m_iWaitIndex = iIndex;
					m_ParentGameObject = parentGameObject;
					m_bLoop = bLoop;
				}
				return( iReturn );
			}

			public bool IsPlay()
			{
				if(m_PlayObj == null)
				{
					return( false );
				}
				// Obj.IsPlay also reports true while a track is fading out.
				return( m_PlayObj.IsPlay() );
			}

			public void Play()
			{
				if(m_PlayObj == null)
				{
					return;
				}
				m_PlayObj.Play();
			}

			public void Stop()
			{
				if(m_PlayObj == null)
				{
					return;
				}
				m_PlayObj.Stop();
			}

			public void Stop(float fStopTime)
			{
				if(m_PlayObj == null)
				{
					return;
				}
				m_PlayObj.Stop(fStopTime);
			}

			public void Stop(int iId, float fStopTime)
			{
				if(m_PlayObj == null)
				{
					return;
				}
				// Only the track with the matching id is stopped; any other id is ignored.
				if(m_PlayObj.GetId() == iId)
				{
					m_PlayObj.Stop(fStopTime);
				}
			}

			public void SetBaseVolume(float fBaseVolume)
			{
				m_fBaseVolume = fBaseVolume;
				if(m_PlayObj != null)
				{
					m_PlayObj.SetBaseVolume(m_fBaseVolume);
				}
			}

			public void SetVolume(float fVolume)
			{
				if(m_PlayObj == null)
				{
					return;
				}
				m_PlayObj.SetVolume(fVolume);
			}

			public void SetVolume(float fVolume, int iId)
			{
				if(m_PlayObj == null)
				{
					return;
				}
				if(m_PlayObj.GetId() == iId)
				{
					m_PlayObj.SetVolume(fVolume);
				}
				else if(m_iWaitIndex != -1)
				{
					// The id did not match the current track but a track is queued, so the volume
					// is kept for that queued track. In m_fWaitVolume, -1 means no pending volume.
					m_fWaitVolume = fVolume;
				}
			}

			public void Delete()
			{
				if(m_PlayObj == null)
				{
					return;
				}
				m_PlayObj.Delete();
				// The Obj only begins its fade here, and m_PlayObj stays set until its destruction
				// reaches remove. Clearing m_iIndex lets the same index be requested again, and it
				// makes the next Play start at once instead of queueing.
				m_iIndex = -1;
			}

			/// <summary>
			/// Adds a Resource with no track object, which starts the load; an index already in the
			/// list is left alone. Such an entry is removed only after a track object using it has
			/// been destroyed.
			/// </summary>
			public void Load(int iIndex)
			{
				foreach(Resource resource in m_ResourceList)
				{
					if(resource.GetIndex() == iIndex)
					{
						return;
					}
				}
				m_ResourceList.Add(new Resource(iIndex, null, new ResourceRemoveCallback(resourceRemove)));
			}

			protected override void createBehaviour()
			{
				setCallback(BehaviourObj.ECallbackType.START,      start);
				setCallback(BehaviourObj.ECallbackType.ON_ENABLE,  onEnable);
				setCallback(BehaviourObj.ECallbackType.ON_DISABLE, onDisable);
				setCallback(BehaviourObj.ECallbackType.ON_DESTROY, onDestroy);
			}

			protected override string getObjName()
			{
				return("BGM");
			}



			private void start()
			{
				m_iId = 0;
			}

			private void onEnable()
			{
				// Enabling or disabling the BGM object switches every track object with it,
				// including tracks still fading out.
				foreach(Obj obj in m_ObjList)
				{
					obj.SetActive(true);
				}
			}

			private void onDisable()
			{
				foreach(Obj obj in m_ObjList)
				{
					obj.SetActive(false);
				}
			}

			private void onDestroy()
			{
				m_ObjList.Clear();
			}

			/// <summary>
			/// Called from Obj.onDestroy once a track object is destroyed. If it was the current
			/// track, the current state is cleared and a queued track is started with its saved
			/// parent, loop flag and pending volume. The wait fields then return to their field
			/// defaults.
			/// </summary>
			private void remove(Obj obj)
			{
				if(m_PlayObj == obj)
				{
					m_PlayObj = null;
					m_iIndex = -1;
				}

				m_ObjList.Remove(obj);
				if( (m_PlayObj == null) && (m_iWaitIndex != -1) )
				{
					play(m_iWaitIndex, m_ParentGameObject, m_bLoop);
					if(m_fWaitVolume >= 0.0f)
					{
						m_PlayObj.SetVolume(m_fWaitVolume);
					}
					m_ParentGameObject = null; 
					m_iWaitIndex = -1;
					m_fWaitVolume = -1.0f;
					m_bLoop = true;
				}
			}

			private void resourceRemove(Resource resource)
			{
				m_ResourceList.Remove(resource);
			}

			private void play(int iIndex, UnityEngine.GameObject parentGameObject, bool bLoop)
			{
				// Each new track starts from the sub-player's base volume and takes the current
				// id.
				Obj obj = new Obj(new RemoveCallback(remove), m_fBaseVolume, m_iId, bLoop);
				obj.CreateBehaviour();
				obj.SetParentGameObject((parentGameObject != null) ? parentGameObject : getGameObject());
				// Built inactive, so its start callback, which creates the AudioSource and plays,
				// cannot run until Resource hands it a loaded clip and activates it.
				obj.SetActive(false);
				m_ObjList.Add(obj);
				m_PlayObj = obj;
				m_iIndex = iIndex;
				// Ids run from 0 to 100000 and then wrap to 0.
				m_iId++;
				if(m_iId > 100000)
				{
					m_iId = 0;
				}

				// A track whose index is already loaded or loading joins that Resource. Otherwise
				// a new Resource is created, and its constructor requests the load.
				foreach(Resource resource in m_ResourceList)
				{
					if(resource.GetIndex() == m_iIndex)
					{
						resource.AddObj(m_PlayObj);
						return;
					}
				}
				m_ResourceList.Add(new Resource(m_iIndex, m_PlayObj, new ResourceRemoveCallback(resourceRemove)));
			}

			/// <summary>
			/// The current track. Older tracks may still be fading in m_ObjList.
			/// </summary>
			private Obj m_PlayObj;
			private System.Collections.Generic.List<Obj> m_ObjList;
			private System.Collections.Generic.List<Resource> m_ResourceList;
			private UnityEngine.GameObject m_ParentGameObject;
			/// <summary>
			/// -1 means no current index. Play compares against it to skip repeats.
			/// </summary>
			private int m_iIndex = -1;
			private int m_iId;
			/// <summary>
			/// -1 means nothing is queued. m_ParentGameObject, m_bLoop and m_fWaitVolume belong to
			/// the queued request.
			/// </summary>
			private int m_iWaitIndex = -1;
			private float m_fWaitVolume = -1.0f;
			private float m_fBaseVolume = 1.0f;
			private bool  m_bLoop = true;



			/// <summary>
			/// One background track with its own object and AudioSource. m_Step is ACTIVE during
			/// normal play and STOP during a fade-out. The fade runs in update and, when m_bDestroy
			/// is set, ends by destroying the object.
			/// </summary>
			private class Obj : Base
			{
				public Obj(RemoveCallback removeCallback, float fBaseVolume, int iId, bool bLoop)
				{
					m_AudioClip = null;
					m_Audio = null;
					m_RemoveCallback = removeCallback;
					m_bDestroy = false;
					m_fBaseVolume = fBaseVolume;
					m_iId = iId;
					m_bLoop = bLoop;
				}

				public void SetActive(bool bFlag)
				{
					getGameObject().SetActive(bFlag);
				}

				public void SetAudioClip(UnityEngine.AudioClip audioClip)
				{
					// Only the first clip given is kept; later calls are ignored.
					if(m_AudioClip != null)
					{
						return;
					}
					m_AudioClip = audioClip;
				}

				/// <summary>
				/// False until start has created the source. True during a fade even if the source
				/// itself has stopped.
				/// </summary>
				public bool IsPlay()
				{
					if(m_Audio == null)
					{
						return( false );
					}
					if(m_Step == EStep.STOP)
					{
						return( true );
					}
					return( m_Audio.isPlaying );
				}

				public void SetResourceRemoveCallback(RemoveCallback removeCallback)
				{
					m_ResourceRemoveCallback = removeCallback;
				}

				public void Play()
				{
					if(m_Audio == null)
					{
						return;
					}
					m_Audio.Play();
					m_Audio.volume = getVolume();
				}

				/// <summary>
				/// Starts the default 2-second fade. It is ignored unless ACTIVE, so a second stop
				/// cannot restart a running fade.
				/// </summary>
				public void Stop()
				{
					if(m_Step != EStep.ACTIVE)
					{
						return;
					}
					m_fTime = 0.0f;
					m_fStopTime = c_m_fStopTime;
					// A source that is not playing needs no fade, so m_fTime is set to the end and
					// the next update stops it at once.
					if( (m_Audio != null) && (!m_Audio.isPlaying) )
					{
						m_fTime = m_fStopTime;
					}
					m_Step = EStep.STOP;
				}

				/// <summary>
				/// Same as Stop() with a caller-chosen length. A length of 0 ends on the next
				/// update, because 0 &gt;= 0 is reached before any division.
				/// </summary>
				public void Stop(float fStopTime)
				{
					if(m_Step != EStep.ACTIVE)
					{
						return;
					}
					m_fTime = 0.0f;
					m_fStopTime = fStopTime;
					if( (m_Audio != null) && (!m_Audio.isPlaying) )
					{
						m_fTime = m_fStopTime;
					}
					m_Step = EStep.STOP;
				}

				public void SetBaseVolume(float fVolume)
				{
					m_fBaseVolume = fVolume;
					if(m_Audio == null)
					{
						return;
					}
					// During a fade the source volume is left alone. Update recomputes it from
					// getVolume every frame, so the new value still shapes the rest of the fade.
					if(m_Step == EStep.STOP)
					{
						return;
					}
					m_Audio.volume = getVolume();
				}

				public void SetVolume(float fVolume)
				{
					m_fVolume = fVolume;
					if(m_Audio == null)
					{
						return;
					}
					if(m_Step == EStep.STOP)
					{
						return;
					}
					m_Audio.volume = getVolume();
				}

				/// <summary>
				/// If a fade is already running, Stop does nothing, but setting m_bDestroy makes
				/// that fade end in destruction.
				/// </summary>
				public void Delete()
				{
					Stop();
					m_bDestroy = true;
				}

				public int GetId()
				{
					return( m_iId );
				}



				protected override void createBehaviour()
				{
					setCallback(BehaviourObj.ECallbackType.START,      start);
					setCallback(BehaviourObj.ECallbackType.UPDATE,     update);
					setCallback(BehaviourObj.ECallbackType.ON_DESTROY, onDestroy);
				}

				protected override string getObjName()
				{
					return("BGM");
				}



				/// <summary>
				/// Runs only after Resource has given the clip and activated the object. It reads
				/// m_AudioClip.name, so it depends on the clip being set before activation.
				/// </summary>
				private void start()
				{
					m_Audio = getGameObject().AddComponent<UnityEngine.AudioSource>();
					m_Audio.clip = m_AudioClip;
					m_Audio.loop = m_bLoop;
					m_Audio.volume = getVolume();
					m_Audio.Play();
					getGameObject().name = "BGM_" + m_AudioClip.name;
					DebugLog.Print(m_AudioClip.name, DebugLog.ECategory.SOUND);
					m_Step = EStep.ACTIVE;
				}

				private void update()
				{
					switch(m_Step)
					{
					case EStep.STOP:
						// When the fade time is reached the source stops. A deleted track is
						// destroyed; otherwise it returns to ACTIVE and remains the current track.
						if(m_fTime >= m_fStopTime)
						{
							m_Audio.Stop();
							if(m_bDestroy == true)
							{
								// onDestroy is called directly so the owners are told at once. Any
								// second call finds m_RemoveCallback null and returns.
								onDestroy();
								UnityEngine.Object.Destroy(getGameObject());
							}
							m_Step = EStep.ACTIVE;
						}
						else
						{
							// Linear fade. Example: volume 0.8, length 2 s and m_fTime 0.5 give
							// 0.8 - 0.25 * 0.8 = 0.6. Unscaled time keeps the fade moving when the
							// time scale is zero.
							m_Audio.volume = getVolume() - (m_fTime / m_fStopTime) * getVolume();
							m_fTime += UnityEngine.Time.unscaledDeltaTime;
						}
						break;
					}
				}

				private void onDestroy()
				{
					//登録削除送信
					if(m_RemoveCallback == null)
					{
						return;
					}
					// Tells BGM.remove first and then the owning Resource. Clearing
					// m_RemoveCallback afterwards makes repeated calls do nothing.
					m_RemoveCallback(this);
					m_ResourceRemoveCallback(this);
					m_RemoveCallback = null;
				}

				private float getVolume()
				{
					// Example: base 0.5 and volume 0.8 give 0.4.
					return( m_fBaseVolume * m_fVolume );
				}

				private UnityEngine.AudioClip  m_AudioClip;
				private UnityEngine.AudioSource    m_Audio;
				private RemoveCallback                 m_RemoveCallback;
				private RemoveCallback                 m_ResourceRemoveCallback;
				private EStep                               m_Step;
				private float                                  m_fVolume = 1.0f;
				private float                                    m_fTime;
				private float                                m_fStopTime;
				private bool                                 m_bDestroy;
				private float                            m_fBaseVolume;
				private int                                        m_iId;
				private bool                                    m_bLoop;
				/// <summary>
				/// Fade length in seconds used by Stop() and therefore by Delete().
				/// </summary>
				private const float c_m_fStopTime = 2.0f;

				private enum EStep
				{
					ACTIVE,
					STOP
				}
			}



			/// <summary>
			/// Shares one loaded clip among all track objects of one BGM index. Objects added
			/// before the clip arrives wait inactive, then callback gives them the clip and
			/// activates them. When the last object is removed, the clip is released and the entry
			/// drops out of BGM's list.
			/// </summary>
			private class Resource
			{
				public Resource(int iIndex, Obj obj, ResourceRemoveCallback removeCallback)
				{
					m_iIndex = iIndex;
					m_ObjList = new System.Collections.Generic.List<Obj>();
					m_AudioClipObj = null;
					AddObj(obj);
					m_RemoveCallback = removeCallback;
					// Any Obj passed in is already in m_ObjList before the load request, so a load
					// that completes inside this call still reaches it.
					Control.LoadResource(new ResourceLoadSuccessCallback(callback), ResourceDefine.ECategory.BGM, iIndex);
				}

				public int GetIndex()
				{
					return( m_iIndex );
				}

				public void AddObj(Obj obj)
				{
					// A null obj comes from BGM.Load and adds nothing.
					if(obj == null)
					{
						return;
					}
					m_ObjList.Add(obj);
					obj.SetResourceRemoveCallback(new RemoveCallback(remove));
					// The clip is already loaded, so the object starts right away instead of
					// waiting for callback.
					if(m_AudioClipObj != null)
					{
						obj.SetAudioClip(GetAudioClip());
						obj.SetActive(true);
					}
				}

				public UnityEngine.AudioClip GetAudioClip()
				{
					return( m_AudioClipObj as UnityEngine.AudioClip );
				}



				private void callback(UnityEngine.Object audioClipObj)
				{
					m_AudioClipObj = audioClipObj;
					foreach(Obj obj in m_ObjList)
					{
						obj.SetAudioClip(GetAudioClip());
						obj.SetActive(true);
					}
				}

				private void remove(Obj obj)
				{
					m_ObjList.Remove(obj);
					// Only the last track object leaving releases the clip. After this, playing
					// the index again creates a new Resource and a new load.
					if(m_ObjList.Count == 0)
					{
						m_AudioClipObj = null;
						Control.ReleaseResource(ResourceDefine.ECategory.BGM, m_iIndex);
						m_RemoveCallback(this);
					}
				}

				private int                             m_iIndex;
				private UnityEngine.Object        m_AudioClipObj;
				private System.Collections.Generic.List<Obj> m_ObjList;
				private ResourceRemoveCallback    m_RemoveCallback;
			}



			private delegate void RemoveCallback(Obj obj);

			private delegate void ResourceRemoveCallback(Resource resource);
		}



		/// <summary>
		/// Plays keyed one-shot jingles and lowers the background volume through
		/// Control.SetBGMVolume while its dictionary holds entries. Keys come from one counter
		/// shared with ReserveKey, and a reserved key holds a null entry until a clip is played
		/// into it.
		/// </summary>
		private class Jingle : Base
		{
			public Jingle()
			{
			}

			public int Play(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, System.Action playEndCallback)
			{
				if(audioClip == null)
				{
					return( -1 );
				}

				Obj obj = new Obj(audioClip, playEndCallback, m_fBaseVolume, m_iKey, new System.Action<int>(remove));
				obj.CreateBehaviour();
				obj.SetParentGameObject((parentGameObject != null) ? parentGameObject : getGameObject());
				m_ObjDictionary[m_iKey] = obj;
				// Only the first dictionary entry starts lowering, and Count includes reserved
				// null entries. With m_fTime at 0, m_fAdd is also 0, and the next update finds
				// m_fTime at or below 0. The background volume therefore jumps straight to 0.1.
				if(m_ObjDictionary.Count == 1)
				{
					m_fTime = 0.0f;
					m_fAdd = -0.9f * m_fTime;
					m_fTargetVolume = c_m_fBgmVolumeLowerLimit;
					m_Step = EStep.VOLUME_FADE;
				}
				m_iKey++;
				// Keys run from 0 to 100000. Example: playing under key 100000 moves the counter
				// to 100001, which wraps to 0, and 100000 is returned.
				if(m_iKey > 100000)
				{
					m_iKey = 0;
					return( 100000 );
				}
				return( m_iKey - 1 );
			}

			public void Play(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject,  System.Action playEndCallback, int iKey)
			{
				if(audioClip == null)
				{
					return;
				}
				// Only a key made by ReserveKey or still held by a jingle is accepted. An existing
				// jingle object under that key is replaced in the dictionary without being
				// stopped.
				if(!m_ObjDictionary.ContainsKey(iKey))
				{
					return;
				}

				Obj obj = new Obj(audioClip, playEndCallback, m_fBaseVolume, iKey, new System.Action<int>(remove));
				obj.CreateBehaviour();
				obj.SetParentGameObject((parentGameObject != null) ? parentGameObject : getGameObject());
				m_ObjDictionary[iKey] = obj;
				// Filling a reserved entry leaves Count unchanged, so lowering starts here only
				// when this key is the sole entry.
				if(m_ObjDictionary.Count == 1)
				{
					m_fTime = 0.0f;
					m_fAdd = -0.9f * m_fTime;
					m_fTargetVolume = c_m_fBgmVolumeLowerLimit;
					m_Step = EStep.VOLUME_FADE;
				}
			}

			/// <summary>
			/// Same counter and wrap rule as Play. The null entry lets Play(..., iKey) and Delete
			/// find the key.
			/// </summary>
			public int ReserveKey()
			{
				m_ObjDictionary[m_iKey] = null;
				m_iKey++;
				if(m_iKey > 100000)
				{
					m_iKey = 0;
					return( 100000 );
				}
				return( m_iKey - 1 );
			}

			public void Delete(int iKey)
			{
				if(!m_ObjDictionary.ContainsKey(iKey))
				{
					return;
				}
				// A live jingle leaves the dictionary later, through its onDestroy. A reserved
				// null entry is removed here directly, and this path does not start the volume
				// restore in remove.
				if(m_ObjDictionary[iKey] != null)
				{
					m_ObjDictionary[iKey].Delete();
				}
				else
				{
					m_ObjDictionary.Remove(iKey);
				}
			}

			public void SetBaseVolume(float fBaseVolume)
			{
				// Read only when a jingle is created, so jingles already playing keep their
				// volume.
				m_fBaseVolume = fBaseVolume;
			}



			protected override void createBehaviour()
			{
				setCallback(BehaviourObj.ECallbackType.START,  start);
				setCallback(BehaviourObj.ECallbackType.UPDATE, update);
			}

			protected override string getObjName()
			{
				return("Jingle");
			}



			private void start()
			{
				m_fBgmVolume = c_m_fBgmVolumeUpperLimit;

				// The dictionary is created in start, so Play, ReserveKey and Delete depend on
				// start having run.
				m_ObjDictionary = new System.Collections.Generic.Dictionary<int, Obj>();
				m_iKey = 0;
				m_Step = EStep.IDLE;
			}

			private void update()
			{
				// m_fTime counts down. While it is positive the volume moves by m_fAdd per second;
				// at 0 the volume is set to m_fTargetVolume and the fade ends. The value is sent
				// to Control.SetBGMVolume on every fade frame, including the last.
				switch(m_Step)
				{
				case EStep.VOLUME_FADE:
					m_fTime -= UnityEngine.Time.unscaledDeltaTime;
					if(m_fTime <= 0.0f)
					{
						m_fBgmVolume = m_fTargetVolume;
						m_Step = EStep.IDLE;
					}
					else
					{
						m_fBgmVolume += m_fAdd * UnityEngine.Time.unscaledDeltaTime;
					}
					Control.SetBGMVolume(m_fBgmVolume);
					break;
				}
			}

			private void remove(int iKey)
			{
				m_ObjDictionary.Remove(iKey);
				// Restore after the last entry: m_fTime is 0.2 and m_fAdd 0.18. Over 0.2 s the
				// volume rises by about 0.036 from 0.1, then it is set to 1.0 when the time runs
				// out.
				if(m_ObjDictionary.Count == 0)
				{
					m_fTime = c_m_fBgmVolumeFadeEndTime;
					m_fAdd = 0.9f * m_fTime;
					m_fTargetVolume = c_m_fBgmVolumeUpperLimit;
					m_Step = EStep.VOLUME_FADE;
				}
			}

			private float m_fBaseVolume = 1.0f;

			/// <summary>
			/// Last background volume sent by the fade; start sets it to 1.0.
			/// </summary>
			private float m_fBgmVolume;
			private float m_fTargetVolume;
			private float m_fTime;
			private float m_fAdd;
			private System.Collections.Generic.Dictionary<int, Obj> m_ObjDictionary;
			private int m_iKey;

			private const float                 c_m_fBgmVolumeUpperLimit =    1.0f;
			private const float                 c_m_fBgmVolumeLowerLimit =    0.1f;
			private const float               c_m_fBgmVolumeFadeStartTime =   0.0f;
			private const float                 c_m_fBgmVolumeFadeEndTime =   0.2f;

			private EStep                                      m_Step;



			/// <summary>
			/// One playing jingle. It destroys itself when its source stops, and its onDestroy
			/// removes its key from Jingle.
			/// </summary>
			private class Obj : Base
			{
				public Obj(UnityEngine.AudioClip audioClip, System.Action playEndCallback, float fVolume, int iKey, System.Action<int> removeCallback)
				{
					m_AudioClip = audioClip;
					m_PlayEndCallback = playEndCallback;
					m_fVolume = fVolume;
					m_iKey = iKey;
					m_RemoveCallback = removeCallback;
				}

				/// <summary>
				/// Stops the source and runs the end callback at once, then destroys the object;
				/// onDestroy then removes the key.
				/// </summary>
				public void Delete()
				{
					m_Audio.Stop();
					if(m_PlayEndCallback != null)
					{
						m_PlayEndCallback();
					}
					UnityEngine.Object.Destroy(getGameObject());
				}



				protected override void createBehaviour()
				{
					setCallback(BehaviourObj.ECallbackType.START,      start);
					setCallback(BehaviourObj.ECallbackType.UPDATE,     update);
					setCallback(BehaviourObj.ECallbackType.ON_DESTROY, onDestroy);
				}

                protected override string getObjName()
                {
                    return (m_AudioClip.name);
				}



				private void start()
				{
					m_Audio = getGameObject().AddComponent<UnityEngine.AudioSource>();
					m_Audio.clip = m_AudioClip;
					m_Audio.volume = getVolume();
					m_Audio.Play();
					DebugLog.Print(m_AudioClip.name, DebugLog.ECategory.SOUND);
				}

				private void update()
				{
					// Polled every frame. Once the source is no longer playing, the end callback
					// runs and the object is destroyed, which reaches Jingle.remove through
					// onDestroy.
					if(!m_Audio.isPlaying)
					{
						if(m_PlayEndCallback != null)
						{
							m_PlayEndCallback();
						}
						UnityEngine.Object.Destroy(getGameObject());
						return;
					}
				}

				private void onDestroy()
				{
					m_RemoveCallback(m_iKey);
				}

				private float getVolume()
				{
					return( m_fVolume );
				}

				private UnityEngine.AudioClip m_AudioClip;
				private UnityEngine.AudioSource m_Audio;
				private System.Action         m_PlayEndCallback;
				private float                           m_fVolume;
				private int                               m_iKey;
				private System.Action<int>     m_RemoveCallback;
			}



			private enum EStep
			{
				IDLE, // アイドル
				VOLUME_FADE // 音量フェード
			}
		}



		/// <summary>
		/// Plays keyed looping effects that run until Delete is called with their key. Volume is
		/// base times per-sound volume, and only the per-sound part can change after creation.
		/// </summary>
		private class LoopSE : Base
		{
			public LoopSE()
			{
			}

			public int Play(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, float fVolume)
			{
				if(audioClip == null)
				{
					return ( -1 );
				}

				Obj obj = new Obj(audioClip, fVolume, m_fBaseVolume, m_iKey, new System.Action<int>(remove));
				obj.CreateBehaviour();
				obj.SetParentGameObject((parentGameObject != null) ? parentGameObject : getGameObject());
				m_ObjDictionary[m_iKey] = obj;
				m_iKey++;
				if(m_iKey > 100000)
				{
					m_iKey = 0;
					return( 100000 );
				}
				return( m_iKey - 1 );
			}

			/// <summary>
			/// Same counter and wrap rule as Play, leaving a null entry under the key.
			/// </summary>
			public int ReserveKey()
			{
				m_ObjDictionary[m_iKey] = null;
				m_iKey++;
				if(m_iKey > 100000)
				{
					m_iKey = 0;
					return( 100000 );
				}
				return( m_iKey - 1 );
			}

			public void SetVolume(float fVolume, int iKey)
			{
				// Unknown keys are ignored.
				if(!m_ObjDictionary.ContainsKey(iKey))
				{
					return;
				}
				m_ObjDictionary[iKey].SetVolume(fVolume);
			}

			public void Delete(int iKey)
			{
				if(!m_ObjDictionary.ContainsKey(iKey))
				{
					return;
				}
				// The entry is removed later by the object's onDestroy, not here.
				m_ObjDictionary[iKey].Delete();
			}

			public void SetBaseVolume(float fBaseVolume)
			{
				// Applies only to sounds created afterwards.
				m_fBaseVolume = fBaseVolume;
			}



			protected override void createBehaviour()
			{
				setCallback(BehaviourObj.ECallbackType.START, start);
			}

			protected override string getObjName()
			{
				return("LoopSE");
			}



			private void start()
			{
				m_ObjDictionary = new System.Collections.Generic.Dictionary<int, Obj>();
				m_iKey = 0;
			}

			private void remove(int iKey)
			{
				m_ObjDictionary.Remove(iKey);
			}

			private System.Collections.Generic.Dictionary<int, Obj> m_ObjDictionary;
			private int m_iKey;
			private float m_fBaseVolume = 1.0f;



			private class Obj : Base
			{
				public Obj(UnityEngine.AudioClip audioClip, float fVolume, float fBaseVolume, int iKey, System.Action<int> removeCallback)
				{
					m_AudioClip = audioClip;
					m_fVolume = fVolume;
					m_fBaseVolume = fBaseVolume;
					m_iKey = iKey;
					m_RemoveCallback = removeCallback;
				}

				public void Delete()
				{
					m_Audio.Stop();
					UnityEngine.Object.Destroy(getGameObject());
				}

				public void SetVolume(float fVolume)
				{
					m_fVolume = fVolume;
					// Before start creates the source the value is only stored; start then uses
					// it.
					if(m_Audio == null)
					{
						return;
					}
					m_Audio.volume = getVolume();
				}



				protected override void createBehaviour()
				{
					setCallback(BehaviourObj.ECallbackType.START,      start);
					setCallback(BehaviourObj.ECallbackType.ON_DESTROY, onDestroy);
				}

				protected override string getObjName()
				{
					return (m_AudioClip.name);
				}



				private void start()
				{
					m_Audio = getGameObject().AddComponent<UnityEngine.AudioSource>();
					m_Audio.clip = m_AudioClip;
					m_Audio.loop = true;
					m_Audio.volume = getVolume();
					m_Audio.Play();
					DebugLog.Print(m_AudioClip.name, DebugLog.ECategory.SOUND);
				}

				private void onDestroy()
				{
					m_RemoveCallback(m_iKey);
				}

				private float getVolume()
				{
					// Example: base 1.0 and volume 0.5 give 0.5.
					return( m_fBaseVolume * m_fVolume );
				}

				private UnityEngine.AudioClip m_AudioClip;
				private UnityEngine.AudioSource   m_Audio;
				private float          m_fVolume = 1.0f;
				private float      m_fBaseVolume;
				private int                  m_iKey;
				private System.Action<int> m_RemoveCallback;
			}
		}



		/// <summary>
		/// Fire-and-forget effects. m_AudioList records clips requested since the last update and
		/// is cleared on every update, so each clip starts at most once per frame.
		/// </summary>
		private class SE : Base
		{
			public SE()
			{
			}

			public void Play(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, System.Action playEndCallback, float fVolume)
			{
				if(audioClip == null)
				{
					return;
				}

				if(m_AudioList.Contains(audioClip))
				{
					return;
				}

				// Volume is fixed at creation as base times requested volume, e.g. 0.5 * 0.8 =
				// 0.4. SE keeps no reference to the object.
				Obj obj = new Obj(audioClip, playEndCallback, m_fBaseVolume * fVolume);
				obj.CreateBehaviour();
				obj.SetParentGameObject((parentGameObject != null) ? parentGameObject : getGameObject());
				m_AudioList.Add(audioClip);
			}

			public void SetBaseVolume(float fBaseVolume)
			{
				m_fBaseVolume = fBaseVolume;
			}



			protected override void createBehaviour()
			{
				setCallback(BehaviourObj.ECallbackType.START,  start);
				setCallback(BehaviourObj.ECallbackType.UPDATE, update);
			}

			protected override string getObjName()
			{
				return("SE");
			}



			private void start()
			{
				m_AudioList = new System.Collections.Generic.List<UnityEngine.AudioClip>();
			}

			private void update()
			{
				m_AudioList.Clear();
			}

			private System.Collections.Generic.List<UnityEngine.AudioClip> m_AudioList;
			private float m_fBaseVolume = 1.0f;



			/// <summary>
			/// Destroys itself after its source stops and runs the end callback. Nothing else stops
			/// it early.
			/// </summary>
			private class Obj : Base
			{
				public Obj(UnityEngine.AudioClip audioClip, System.Action playEndCallback, float fVolume)
				{
					m_AudioClip = audioClip;
					m_PlayEndCallback = playEndCallback;
					m_fVolume = fVolume;
				}



				protected override void createBehaviour()
				{
					setCallback(BehaviourObj.ECallbackType.START,  start);
					setCallback(BehaviourObj.ECallbackType.UPDATE, update);
				}

				protected override string getObjName()
				{
					return (m_AudioClip.name);
				}



				private void start()
				{
					m_Audio = getGameObject().AddComponent<UnityEngine.AudioSource>();
					m_Audio.clip = m_AudioClip;
					m_Audio.volume = getVolume();
					m_Audio.Play();
					DebugLog.Print(m_AudioClip.name, DebugLog.ECategory.SOUND);
				}

				private void update()
			{
					if(!m_Audio.isPlaying)
					{
						if(m_PlayEndCallback != null)
						{
							m_PlayEndCallback();
						}
						UnityEngine.Object.Destroy(getGameObject());
						return;
					}
				}

				private float getVolume()
				{
					return( m_fVolume );
				}

				private UnityEngine.AudioClip m_AudioClip;
				private UnityEngine.AudioSource   m_Audio;
				private System.Action         m_PlayEndCallback;
				private float          m_fVolume = 1.0f;
			}
		}



		/// <summary>
		/// Keyed voices handled like Jingle but without lowering the background volume. It adds
		/// SE's per-frame check, so a clip already started since Voice's last update is rejected.
		/// </summary>
		private class Voice : Base
		{
			public Voice()
			{
			}

			public int Play(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, System.Action playEndCallback)
			{
				if(audioClip == null)
				{
					return( -1 );
				}

				if(m_AudioList.Contains(audioClip))
				{
					// A repeated clip in the same frame returns -1 and uses no key.
					return( -1 );
				}

				Obj obj = new Obj(audioClip, playEndCallback, m_fBaseVolume, m_iKey, new System.Action<int>(remove));
				obj.CreateBehaviour();
				obj.SetParentGameObject((parentGameObject != null) ? parentGameObject : getGameObject());
				m_ObjDictionary[m_iKey] = obj;
				m_AudioList.Add(audioClip);
				m_iKey++;
				if(m_iKey > 100000)
				{
					m_iKey = 0;
					return( 100000 );
				}
				return( m_iKey - 1 );
			}

			public void Play(UnityEngine.AudioClip audioClip, UnityEngine.GameObject parentGameObject, System.Action playEndCallback, int iKey)
			{
				if(audioClip == null)
				{
					return;
				}

				if(m_AudioList.Contains(audioClip))
				{
					return;
				}

				// The key must already exist, from ReserveKey or a live voice.
				if(!m_ObjDictionary.ContainsKey(iKey))
				{
					return;
				}

				Obj obj = new Obj(audioClip, playEndCallback, m_fBaseVolume, iKey, new System.Action<int>(remove));
				obj.CreateBehaviour();
				obj.SetParentGameObject((parentGameObject != null) ? parentGameObject : getGameObject());
					m_ObjDictionary[iKey] = obj;
				m_AudioList.Add(audioClip);
			}

			public int ReserveKey()
			{
				// The dictionary is null until start runs, so -1 is returned then.
				if(m_ObjDictionary == null)
				{
					return( -1 );
				}
				m_ObjDictionary[m_iKey] = null;
				m_iKey++;
				if(m_iKey > 100000)
				{
					m_iKey = 0;
					return( 100000 );
				}
				return( m_iKey - 1 );
			}

			public void Delete(int iKey)
			{
				if(m_ObjDictionary == null)
				{
					return;
				}
				if(!m_ObjDictionary.ContainsKey(iKey))
				{
					return;
				}
				// A live voice leaves the dictionary through its onDestroy; a reserved null entry
				// is removed here.
				if(m_ObjDictionary[iKey] != null)
				{
					m_ObjDictionary[iKey].Delete();
				}
				else
				{
					m_ObjDictionary.Remove(iKey);
				}
			}

			public void SetBaseVolume(float fBaseVolume)
			{
				m_fBaseVolume = fBaseVolume;
			}



			protected override void createBehaviour()
			{
				setCallback(BehaviourObj.ECallbackType.START,  start);
				setCallback(BehaviourObj.ECallbackType.UPDATE, update);
			}

			protected override string getObjName()
			{
				return("Voice");
			}



			private void start()
			{
				m_ObjDictionary = new System.Collections.Generic.Dictionary<int, Obj>();
				m_AudioList = new System.Collections.Generic.List<UnityEngine.AudioClip>();
				m_iKey = 0;
			}

			private void update()
			{
				// Clearing every frame limits the duplicate check to requests made since the last
				// update.
				m_AudioList.Clear();
			}

			private void remove(int iKey)
			{
				m_ObjDictionary.Remove(iKey);
			}

			private float m_fBaseVolume = 1.0f;

			System.Collections.Generic.Dictionary<int, Obj> m_ObjDictionary;
			private System.Collections.Generic.List<UnityEngine.AudioClip> m_AudioList;
			private int m_iKey;



			private class Obj : Base
			{
				public Obj(UnityEngine.AudioClip audioClip, System.Action playEndCallback, float fVolume, int iKey, System.Action<int> removeCallback)
				{
					m_AudioClip = audioClip;
					m_PlayEndCallback = playEndCallback;
					m_fVolume = fVolume;
					m_iKey = iKey;
					m_RemoveCallback = removeCallback;
				}

				/// <summary>
				/// Stops the source and runs the end callback at once, then destroys the object;
				/// onDestroy then removes the key from Voice.
				/// </summary>
				public void Delete()
				{
					m_Audio.Stop();
					if(m_PlayEndCallback != null)
					{
						m_PlayEndCallback();
					}
					UnityEngine.Object.Destroy(getGameObject());
				}



				protected override void createBehaviour()
				{
					setCallback(BehaviourObj.ECallbackType.START,      start);
					setCallback(BehaviourObj.ECallbackType.UPDATE,     update);
					setCallback(BehaviourObj.ECallbackType.ON_DESTROY, onDestroy);
				}

                protected override string getObjName()
                {
                    return (m_AudioClip.name);
				}



				private void start()
				{
					m_Audio = getGameObject().AddComponent<UnityEngine.AudioSource>();
					m_Audio.clip = m_AudioClip;
					m_Audio.volume = getVolume();
					m_Audio.Play();
					DebugLog.Print(m_AudioClip.name, DebugLog.ECategory.SOUND);
				}

				private void update()
				{
					if(!m_Audio.isPlaying)
					{
						if(m_PlayEndCallback != null)
						{
							m_PlayEndCallback();
						}
						UnityEngine.Object.Destroy(getGameObject());
						return;
					}
				}

				private void onDestroy()
				{
					m_RemoveCallback(m_iKey);
				}

				private float getVolume()
				{
					return( m_fVolume );
				}

				private UnityEngine.AudioClip m_AudioClip;
				private UnityEngine.AudioSource m_Audio;
				private System.Action         m_PlayEndCallback;
				private float                           m_fVolume = 1.0f;
				private int                               m_iKey;
				private System.Action<int>     m_RemoveCallback;
			}
		}



		/// <summary>
		/// Values index m_aSound, and TOTAL is the count, 5, used for the array size and the setup
		/// loop. New kinds must go before TOTAL.
		/// </summary>
		private enum ESound
		{
			BGM,
			SE,
			LOOP_SE,
			JINGLE,
			VOICE,
			TOTAL
		}
	}
}
