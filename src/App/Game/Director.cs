/*
 * Runs the battle scene. Preparation loads party and battle resources, asks the server to start
 * the battle unless a saved one is resumed, and then loads the stage music in a coroutine. Public
 * methods named like the strings Game.Control sends end the battle: Clear, and GameOver in a
 * challenge battle, send the result, while TransitionTitle and the Return methods abandon it.
 * Every end path meets in END_WAIT, which lateExec leaves once loading and any fade are done: to
 * NETWORK_WAIT when a result request is out, to END otherwise.
 */
using UnityEngine;
using System.Collections;

namespace App.Game
{
	public class Director : SceneBase
	{
		/// <summary>
		/// BGM_LOAD has no case in the coroutine; only loadBgmSuccess moves it on to STOP_BGM.
		/// </summary>
		private enum EPreparationStep
		{
			LOAD = 0,
			BGM_LOAD,
			STOP_BGM,
			END,
		};
		
		/// <summary>
		/// WAIT likewise is left only by the loadBossBgmSuccess callback.
		/// </summary>
		private enum EBgmLoadStep
		{
			LOAD = 0,
			WAIT,
			PLAY,
			END,
		}
		
		private enum EStep
		{
			DIRECT = 0,
			END_WAIT,
			NETWORK_WAIT,
			END,
			
			GAME_OVER,	//使わない
		};
		
		private const int c_m_iCameraDepth = 10;
		/// <summary>
		/// Seconds of silence between the old music stopping and the boss music starting.
		/// </summary>
		private const float c_m_fWaitTime = 2f;
		
		private EStep m_Step;
		private EPreparationStep	m_PreparationStep;
		private EBgmLoadStep		m_BgmLoadStep;

		/// <summary>
		/// The pending battle start or result request; null when the scene ends with no request.
		/// </summary>
		private App.Network.Obj m_NetworkObj;
		private float m_fWaitTime;

		private bool m_bResign;
		/// <summary>
		/// Set by every abandon path; makes the setup hooks skip and sends the scene to TITLE or
		/// MYPAGE.
		/// </summary>
		private bool m_bTransition;
		private bool m_bReturnTitle;

		public Director()
		{
		}

		public void Clear()
		{
			requestClearNetwork(true);
		}

		public void GameOver()
		{
			// Only challenge battles report a game over to the server; otherwise the scene ends
			// with no request.
			if(Data.GetSceneTemporaryData().IsChallengeBattle())
			{
				requestClearNetwork(false);
			}
			else
			{
				m_NetworkObj = null;
				m_Step = EStep.END_WAIT;
			}
		}

		public void Resign()
		{
			m_bResign = true;
		}

		public void ChangeBossBGM()
		{
			setCoroutine(changeBossBGM());
		}

		public void ClearComebackData()
		{
			clearSaveStateCode();
		}

		public void TransitionTitle()
		{
			m_bTransition = true;
			m_bReturnTitle = true;
			// Forcing preparation to END lets the scene leave preparation at once, even in the
			// middle of loading.
			m_PreparationStep = EPreparationStep.END;
			m_Step = EStep.END_WAIT;
		}

		public void ReturnQuest()
		{
			var data = Data.GetSceneTemporaryData();
			data.ReturnQuest();
			
			m_bTransition = true;
			m_PreparationStep = EPreparationStep.END;
			m_Step = EStep.END_WAIT;
		}

		public void ReturnEventQuest()
		{
			var data = Data.GetSceneTemporaryData();
			data.ReturnEventQuest();

			m_bTransition = true;
			m_PreparationStep = EPreparationStep.END;
			m_Step = EStep.END_WAIT;
		}

		public void ReturnHome()
		{
			m_bTransition = true;
			m_PreparationStep = EPreparationStep.END;
			m_Step = EStep.END_WAIT;
		}

		public override bool IsEnd()
		{
			return (m_Step == EStep.END);
		}

		protected override void initialize()
		{
			// A transition already requested, such as an unusable comeback state sending the
			// player to the title, leaves no battle to set up.
			if(m_bTransition)
			{
				return;
			}

			DebugLog.Print("Game Start", DebugLog.ECategory.GAME);

			disableLoadIcon();

			var camera = App.Control.GetCamera();
			// Clearing only depth and taking depth 10 draws this camera over cameras of lower
			// depth without erasing their image.
			camera.clearFlags = CameraClearFlags.Depth;
			camera.depth = c_m_iCameraDepth;

			m_Step = EStep.DIRECT;
		}

		protected override void startUp()
		{
			if(m_bTransition)
			{
				return;
			}

			AppSystem.Control.PlayBGM(getGameBgmId(Data.GetSceneTemporaryData().GetData().bgm_id));
		}

		protected override void exec()
		{
			switch(m_Step)
			{
			case EStep.NETWORK_WAIT:
				// Reached only from END_WAIT with m_NetworkObj set, so the result reply is awaited
				// before the scene ends.
				if(m_NetworkObj.IsEnd())
				{
					m_Step = EStep.END;
				}
				break;
			}
		}

		protected override void lateExec()
		{
			switch(m_Step)
			{
			case EStep.END_WAIT:
				// Waits for outstanding loads, and when abandoning also for a running fade, before
				// the wipe is enabled.
				if(isLoading())
				{
					break;
				}

				if(m_bTransition)
				{
					if(AppSystem.Control.IsFade())
					{
						break;
					}
				}
				FadeControl.EnablePanelWipe();
				if(m_NetworkObj != null)
				{
					m_Step = EStep.NETWORK_WAIT;
				}
				else
				{
					m_Step = EStep.END;
				}
				break;
			}
		}

		protected override Scene.SpriteStudioMenu createRootMenu()
		{
			if(m_bTransition)
			{
				return null;
			}
			return new Menu();
		}

		protected override void preparation()
		{
			var data = Data.GetSceneTemporaryData();
			// Started by name nothing is handed on: the battle left in the middle (OutputData) is read back.
			if(data.GetComebackData() == null)
			{
				inputData(inputComeback, TransitionTitle);
				return;
			}
			var party = data.GetParty();
			var memberList = party.GetMemberList();

			int iMemberMax = memberList.Count;
			// Each member's battle sprite is loaded; the voice lists are loaded only when resource
			// info exists for that character id.
			for(int i = 0; i < iMemberMax; i++)
			{
				var member = memberList[i];
				var charaData = member.GetData();
				
				int iCharaId = charaData.charaData.iCharaId;
				loadResource(null, ResourceDefine.ECategory.CHARA_B, iCharaId);
				if(App.Control.IsExistsResourceInfo(ResourceDefine.ECategory.DAMAGEVOICELIST, iCharaId))
				{
					loadResource(null, ResourceDefine.ECategory.DAMAGEVOICELIST, iCharaId);
				}

				if(App.Control.IsExistsResourceInfo(ResourceDefine.ECategory.SKILLVOICELIST, iCharaId))
				{
					loadResource(null, ResourceDefine.ECategory.SKILLVOICELIST, iCharaId);
				}
			}

			loadResource(null, ResourceDefine.ECategory.EFFECT, 0);
			loadResource(null, ResourceDefine.ECategory.EFFECT, 1);
			loadResource(null, ResourceDefine.ECategory.ITEM,   0);

			// A resumed battle already holds its battle data, so only a fresh battle asks the
			// server to start one with the chosen party, quest, helper and bp.
			if(!data.IsComeback())
			{
				var setUp = new App.Game.Network.SBattleStart();
				setUp.sel_party_id = data.GetCurrentParty();
				setUp.quest_id = data.GetQuestId();
				setUp.help_user_id = data.GetHelperData().userId;
				setUp.sel_bp = data.GetUseBp();
				m_NetworkObj = requestNetwork<App.Game.Network.ReqBattleStart>(new App.Game.Network.ReqBattleStart(setUp));
			}

			m_PreparationStep = EPreparationStep.LOAD;
			setCoroutine(preparationCoroutine());
		}

		protected override bool isPreparation()
		{
			return (m_PreparationStep != EPreparationStep.END);
		}

		protected override Define.ESceneKind getTransitionScene()
		{
			if(m_bTransition)
			{
				if(m_bReturnTitle)
				{
					return Define.ESceneKind.TITLE;
				}
				return Define.ESceneKind.MYPAGE;
			}

			// A resign from a resumed, non-challenge battle goes to DOWNLOAD; every other case, a
			// plain clear or game over included, goes to MYPAGE.
			if(m_bResign && !Data.GetSceneTemporaryData().IsChallengeBattle())
			{
				if(Data.GetSceneTemporaryData().IsComeback())
				{
					return Define.ESceneKind.DOWNLOAD;
				}
			}
			return Define.ESceneKind.MYPAGE;
		}

		protected override TemporaryData createTemporaryData()
		{
			return new Data();
		}

		private IEnumerator	preparationCoroutine()
		{
			while(true)
			{
				switch(m_PreparationStep)
				{
				case EPreparationStep.LOAD:
					if(isLoading())
					{
						break;
					}
					App.Game.Network.SBattleData data;
					var gameData = Data.GetSceneTemporaryData();
					// The data comes from the resumed state or from the start reply, which is
					// stored so later GetData calls, as in changeBossBGM, find it.
					if(gameData.IsComeback())
					{
						data = gameData.GetData();
					}
					else
					{
						if(!m_NetworkObj.IsEnd())
						{
							break;
						}
						data = m_NetworkObj.GetResponseData<App.Game.Network.SBattleData>();
						gameData.SetData(data);
					}
					
					loadResource(loadBgmSuccess, ResourceDefine.ECategory.BGM, getGameBgmId(data.bgm_id));
					m_PreparationStep = EPreparationStep.BGM_LOAD;
					break;
					
				case EPreparationStep.STOP_BGM:
					if(AppSystem.Control.IsPlayBGM())
					{
						break;
					}
					m_PreparationStep = EPreparationStep.END;
					break;
				}
				if(m_PreparationStep == EPreparationStep.END)
				{
					break;
				}
				// Yields once per frame, so each stage is checked again every frame.
				yield return null;
			}
		}
		
		// The saved battle is handed on as Login hands it on when it resumes one.
		private void inputComeback(OutputBase outputData)
		{
			// Only a saved state coded GAME can be resumed here; anything else abandons to the
			// title.
			if(outputData.GetCode() != Define.EStateCode.GAME)
			{
				TransitionTitle();
				return;
			}
			var sender = new App.Login.Data();
			sender.ComebackData = outputData;
			var data = Data.GetSceneTemporaryData();
			data.SetSceneKind(Define.ESceneKind.GAME);
			data.SetAcceptData(sender);
			// Preparation runs again with this accepted data in place.
			preparation();
		}

		private void	loadBgmSuccess(Object obj)
		{
			// Once an end path has started, a late callback must not reopen a preparation that was
			// forced to END.
			switch(m_Step)
			{
			case EStep.END_WAIT:
			case EStep.END:
				break;
			default:
				m_PreparationStep = EPreparationStep.STOP_BGM;
				break;
			}
		}

		private IEnumerator	changeBossBGM()
		{
			var gameData = Data.GetSceneTemporaryData();
			App.Game.Network.SBattleData data = gameData.GetData();
			// Nothing happens when the boss uses the same track as the stage.
			if(data.boss_bgm_id != data.bgm_id)
			{
				m_BgmLoadStep = EBgmLoadStep.LOAD;
				int iBgmId = getGameBgmId(data.boss_bgm_id);
				while(true)
				{
					switch(m_BgmLoadStep)
					{
					case EBgmLoadStep.LOAD:
						Game.Control.StopBGM();
						loadResource(loadBossBgmSuccess, ResourceDefine.ECategory.BGM, iBgmId);
						m_BgmLoadStep = EBgmLoadStep.WAIT;
						break;

					case EBgmLoadStep.PLAY:
						if(AppSystem.Control.IsPlayBGM())
						{
							break;
						}
						// The 2 s countdown starts only once nothing is playing; at 60 fps that is
						// about 120 frames before PlayBGM.
						m_fWaitTime -= Time.deltaTime;
						if(m_fWaitTime > 0)
						{
							break;
						}
						AppSystem.Control.PlayBGM(iBgmId);
						m_BgmLoadStep = EBgmLoadStep.END;
						break;
					}
					if(m_BgmLoadStep == EBgmLoadStep.END)
					{
						break;
					}
					yield return null;
				}
			}
		}
		
		private void loadBossBgmSuccess(Object obj)
		{
			m_fWaitTime = c_m_fWaitTime;
			m_BgmLoadStep = EBgmLoadStep.PLAY;
		}
		
		private int getGameBgmId(int iNetworkBgmId)
		{
			// The server id is used unchanged as the resource id.
			return iNetworkBgmId;
		}

		private void requestClearNetwork(bool bClear)
		{
			var gameData = Data.GetSceneTemporaryData();
			gameData.Clear();

			var park = new App.Game.Network.ApplyBattleData();
			// status is 0 for a clear, 2 for a resign and 1 for any other game over.
			if(bClear)
			{
				park.status = 0;
			}
			else
			{
				if(m_bResign)
				{
					park.status = 2;
				}
				else
				{
					park.status = 1;
				}
			}
			park.get_exp = gameData.Exp;
			park.get_garo = gameData.Coin;

			var party = gameData.GetParty();
			// The last member is the helper and is left out of this loop: 4 members give iHelpId
			// 3, so members 0 to 2 go into apply_chara_list.
			int iHelpId = party.GetMemberList().Count-1;
			foreach(var member in party.GetMemberList())
			{
				if(iHelpId <= 0)
				{
					break;
				}
				var data = new App.Game.Network.CharaReqData();
				data.chara_id = member.GetData().iUniqueId;
				data.love_pt = member.GetUpAffection() + member.GetSpecialAffection();
				// Stars are sent for attributes 1 up to TOTAL-1, and only those above zero.
				for(int i = 1; i < (int)App.Define.EAttribute.TOTAL; i++)
				{
					var eAttribute = (App.Define.EAttribute)i;
					int iStar = member.GetStar(eAttribute);
					if(iStar <= 0)
					{
						continue;
					}
					var star = new App.Game.Network.SStar();
					star.attr = i;
					star.val = iStar;
					data.star_list.Add(star);
				}

				park.apply_chara_list.Add(data);
				iHelpId--;
			};

			var killCageGradeList = gameData.GetRescueCharaList();
			foreach(var grade in killCageGradeList)
			{
				var killCageGrade = new App.Game.Network.SKillCage();
				killCageGrade.grade = grade;
				park.kill_cage_grade_list.Add(killCageGrade);
			}
			
			// The helper is sent on its own as help_chara, under the same affection and star
			// rules.
			var helpData = party.GetMemberList()[party.GetMemberList().Count-1];
			park.help_chara = new App.Game.Network.CharaReqData();
			park.help_chara.chara_id = helpData.GetData().iUniqueId;
			park.help_chara.love_pt = helpData.GetUpAffection() + helpData.GetSpecialAffection();
			for(int i = 1; i < (int)App.Define.EAttribute.TOTAL; i++)
			{
				var eAttribute = (App.Define.EAttribute)i;
				int iStar = helpData.GetStar(eAttribute);
				if(iStar <= 0)
				{
					continue;
				}
				var star = new App.Game.Network.SStar();
				star.attr = i;
				star.val = iStar;
				park.help_chara.star_list.Add(star);
			}

			park.boss_data.damage = gameData.BossDamage;
			
			m_NetworkObj = requestNetwork<App.Game.Network.ReqBattleResultApply>(new App.Game.Network.ReqBattleResultApply(park));
			// m_NetworkObj is now set, so lateExec moves on to NETWORK_WAIT.
			m_Step = EStep.END_WAIT;
		}
	};
}
