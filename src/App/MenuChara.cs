/*
 * Runs a character-list screen made of four sub-menus (Top, Command, Evolution, Expulsion) and one
 * shared frame task that owns the icon grid, sort controls, page buttons and cursor. getReady
 * starts a request for the character data and loads messages. preparation stores the response,
 * passes it to the frame task, and runs a coroutine that switches to the start menu. While the
 * screen is running, exec and lateExec step a transition state machine each frame: frame out the
 * old menu, wait until the new one is ready, start it up, frame in, then poll for the next
 * transition. Flag updates are written both to the stored response and to the frame task's list.
 * cleanUp copies the frame task's data back into the response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		public partial class MenuChara : MenuBaseObj
		{
			/// <summary>
			/// Outer transition state. exec and lateExec move it through FRAME_OUT, READY,
			/// STARTUP_WAIT, STARTUP, FRAME_IN and back to IDLE.
			/// </summary>
			private MenuChara.EStep	m_Step;
			/// <summary>
			/// Step of preparationCoroutine. isPreparation reports true until this reaches END.
			/// </summary>
			private MenuChara.EPreStep	m_PreStep;
			private MenuChara.EMenu	m_CurrentMenu	= MenuChara.EMenu.NONE;
			private MenuChara.EMenu	m_OldMenu	= MenuChara.EMenu.NONE;
			/// <summary>
			/// Menu that the next preparation switches to. OpenCommandMenu sets it to COMMAND, and
			/// the coroutine puts it back to TOP once it finishes.
			/// </summary>
			private MenuChara.EMenu	m_StartMenu;
			private MenuChara.CommonFrameTask	m_CommonFrameTask;
			/// <summary>
			/// Request started in getReady. isReady polls it and preparation reads its response.
			/// </summary>
			private App.MyPage.Network.ObjBase	m_NetworkObj;
			/// <summary>
			/// Character data from the server. The Update*Flag methods and SetAddUpperLimit change
			/// it in place, and cleanUp writes the frame task's copy back into it.
			/// </summary>
			private App.MyPage.Network.Chara.SCharaTop	m_TopData;
			public int GetNumChara()
			{
				return this.m_CommonFrameTask.GetNumChara();
			}
			public string GetNumCharaStr()
			{
				return this.m_CommonFrameTask.GetNumCharaStr();
			}
			/// <summary>
			/// Forwards to whichever sub-menu is current. The cast assumes every registered menu
			/// derives from MenuCharaBase.
			/// </summary>
			public void TapIcon(App.MyPage.Network.Chara.StockChara charaData)
			{
				((MenuChara.MenuCharaBase)this.getMenu((int)this.m_CurrentMenu)).TapIcon(charaData);
			}
			public void TapIcon(int iData)
			{
				((MenuChara.MenuCharaBase)this.getMenu((int)this.m_CurrentMenu)).TapIcon(iData);
			}
			public List<App.MyPage.Network.Chara.StockChara> GetBelongChara()
			{
				return this.m_CommonFrameTask.GetBelongChara();
			}
			public void ReleaseResource(ResourceDefine.ECategory category, int iIndex)
			{
				this.releaseResource(category, iIndex);
			}
			public T RequestCommunication<T>(T obj) where T : App.MyPage.Network.ObjBase
			{
				return this.requestCommunication<T>(obj);
			}
			public void SetCursor(int iUniqueId)
			{
				this.m_CommonFrameTask.SetCursor(iUniqueId);
			}
			public void ResetCursor()
			{
				this.m_CommonFrameTask.ResetCursor();
			}
			public void CommunicationExpulsion(Action callback)
			{
				this.m_CommonFrameTask.CommunicationExpulsion(callback);
			}
			public void UpdatePartyMember(List<int> iMemberList)
			{
				this.m_CommonFrameTask.UpdatePartyMember(iMemberList);
			}
			public void UpdateCharaIcon()
			{
				this.m_CommonFrameTask.UpdateCharaIcon();
			}
			public string GetExpulsionString()
			{
				return this.m_CommonFrameTask.GetExpulsionString();
			}
			public int GetAddUpperLimit()
			{
				return this.m_TopData.up_num;
			}
			/// <summary>
			/// Besides storing the new limit, it rebuilds the visible icons so that they reflect
			/// the change.
			/// </summary>
			public void SetAddUpperLimit(int iAdd)
			{
				this.m_TopData.up_num = iAdd;
				this.m_CommonFrameTask.ResetCharaIcon();
			}
			public int GetAddUpperLimitPrice()
			{
				return this.m_TopData.need_num;
			}
			public void UpperLimitUp()
			{
				this.m_CommonFrameTask.UpperLimitUp();
			}
			public bool IsContainsChara(int iUniqueId)
			{
				return this.m_CommonFrameTask.IsContainsChara(iUniqueId);
			}
			/// <summary>
			/// The response goes to updateCharaList, which replaces m_TopData and rebuilds the list
			/// for the current menu. The caller's callback is handed to the communication object.
			/// </summary>
			public void UpdateCharaList(Action callback)
			{
				this.requestCommunication<MenuChara.CommunicationUpdate>(new MenuChara.CommunicationUpdate(new Action<App.MyPage.Network.Chara.SCharaTop>(this.updateCharaList), callback));
			}
			private IEnumerator preparationCoroutine()
			{
				// Runs once per preparation. Each step advances at most once per frame, because
				// the loop yields between steps.
				this.m_Step = MenuChara.EStep.PREPARATION;
				this.m_PreStep = MenuChara.EPreStep.INIT_WAIT;
				this.m_OldMenu = MenuChara.EMenu.NONE;
				// On re-entry the previously shown menu is kept active when it differs from the
				// start menu, so it can be forced out before the new one appears.
				if (this.m_CurrentMenu != this.m_StartMenu && this.m_CurrentMenu != MenuChara.EMenu.NONE)
				{
					this.m_OldMenu = this.m_CurrentMenu;
					this.getMenu((int)this.m_OldMenu).SetActiveGameObject(true);
				}
				if (this.m_StartMenu != MenuChara.EMenu.TOP)
				{
					App.MyPage.Control.ForceFrameOutCategory();
				}
				while (this.m_PreStep != MenuChara.EPreStep.END)
				{
					switch (this.m_PreStep)
					{
					case MenuChara.EPreStep.INIT_WAIT:
						// Waits for the old menu's GameObject to become active in the hierarchy
						// before touching it. With no old menu, it moves on at once.
						if (this.m_OldMenu == MenuChara.EMenu.NONE || ((MenuChara.MenuCharaBase)this.getMenu((int)this.m_OldMenu)).GetGameObject().activeInHierarchy)
						{
							this.m_PreStep = MenuChara.EPreStep.INIT;
						}
						break;
					case MenuChara.EPreStep.INIT:
						if (this.m_OldMenu != MenuChara.EMenu.NONE)
						{
							// Shows the old menu and snaps it to its framed-out pose, so no
							// animation plays during preparation.
							MenuChara.MenuCharaBase oldMenu = (MenuChara.MenuCharaBase)this.getMenu((int)this.m_OldMenu);
							oldMenu.Show();
							oldMenu.ForceFrameOut();
						}
						this.m_CurrentMenu = this.m_StartMenu;
						this.m_CommonFrameTask.SetCurrentMenu(this.m_CurrentMenu);
						((MenuChara.MenuCharaBase)this.getMenu((int)this.m_CurrentMenu)).GetReady();
						this.m_PreStep = MenuChara.EPreStep.READY;
						break;
					case MenuChara.EPreStep.READY:
					{
						// This class's own isReady returns true while work is still pending, so
						// the code waits for IsReady to turn false. Only then does it snap both
						// the menu and the frame into place.
						MenuChara.MenuCharaBase currentMenu = (MenuChara.MenuCharaBase)this.getMenu((int)this.m_CurrentMenu);
						if (!currentMenu.IsReady())
						{
							currentMenu.ForceFrameIn();
							this.m_CommonFrameTask.ForceFrameIn();
							this.m_PreStep = MenuChara.EPreStep.WAIT;
						}
						break;
					}
					case MenuChara.EPreStep.WAIT:
						if (this.m_OldMenu != MenuChara.EMenu.NONE)
						{
							this.getMenu((int)this.m_OldMenu).SetActiveGameObject(false);
						}
						// Resets the start menu so that a later preparation opens Top, unless
						// OpenCommandMenu is called again.
						this.m_StartMenu = MenuChara.EMenu.TOP;
						this.m_PreStep = MenuChara.EPreStep.END;
						break;
					}
					// No yield after reaching END, so the coroutine finishes in the same frame as
					// its last step.
					if (this.m_PreStep != MenuChara.EPreStep.END)
					{
						yield return null;
					}
				}
			}
			public void CommonFrameScreenIn()
			{
				this.m_CommonFrameTask.GetGameObject().transform.localPosition = Vector3.zero;
			}
			public void CommonFrameScreenOut()
			{
				// Moves the frame two base screen widths to the right instead of deactivating it.
				// CommonFrameScreenIn brings it back to the origin.
				this.m_CommonFrameTask.GetGameObject().transform.localPosition = new Vector3(AppSystem.Define.ScreenBaseWidth * 2f, 0f, 0f);
			}
			public void OpenCommandMenu()
			{
				this.m_StartMenu = MenuChara.EMenu.COMMAND;
			}
			public void UpdateFavoriteFlag(int iUniqueId, bool bFlag)
			{
				// While the temporary data flags the list for update, neither m_TopData nor the
				// frame task is touched. preparation clears that flag.
				if (MenuBaseObj.getTemporaryData().IsUpdateCharaList())
				{
					return;
				}
				// Forward scan that stops at the first entry with this id.
				for (int i = 0; i < this.m_TopData.chara_list.Length; i++)
				{
					if (this.m_TopData.chara_list[i].chara_id == iUniqueId)
					{
						this.m_TopData.chara_list[i].fav_f = bFlag;
						break;
					}
				}
				this.m_CommonFrameTask.UpdateFavoriteFlag(iUniqueId, bFlag);
			}
			public void UpdateHomeCharaFlag(int iUniqueId)
			{
				if (MenuBaseObj.getTemporaryData().IsUpdateCharaList())
				{
					return;
				}
				// Scans every entry backwards, setting home_f on entries with this id and clearing
				// it on all others. This leaves the flag only on the chosen character.
				for (int i = this.m_TopData.chara_list.Length; i-- > 0;)
				{
					if (this.m_TopData.chara_list[i].chara_id == iUniqueId)
					{
						this.m_TopData.chara_list[i].home_f = true;
					}
					else if (this.m_TopData.chara_list[i].home_f)
					{
						this.m_TopData.chara_list[i].home_f = false;
					}
				}
				this.m_CommonFrameTask.UpdateHomeCharaFlag(iUniqueId);
			}
			public void UpdateProfileCharaFlag(int iUniqueId)
			{
				if (MenuBaseObj.getTemporaryData().IsUpdateCharaList())
				{
					return;
				}
				// Same exclusive pattern as the home flag, applied to main_f.
				for (int i = this.m_TopData.chara_list.Length; i-- > 0;)
				{
					if (this.m_TopData.chara_list[i].chara_id == iUniqueId)
					{
						this.m_TopData.chara_list[i].main_f = true;
					}
					else if (this.m_TopData.chara_list[i].main_f)
					{
						this.m_TopData.chara_list[i].main_f = false;
					}
				}
				this.m_CommonFrameTask.UpdateProfileCharaFlag(iUniqueId);
			}
			public void UpdateNewFlag(int iUniqueId)
			{
				if (MenuBaseObj.getTemporaryData().IsUpdateCharaList())
				{
					return;
				}
				// Clears new_f on every entry with this id, with no early exit.
				for (int i = this.m_TopData.chara_list.Length; i-- > 0;)
				{
					if (this.m_TopData.chara_list[i].chara_id == iUniqueId)
					{
						this.m_TopData.chara_list[i].new_f = false;
					}
				}
				this.m_CommonFrameTask.UpdateNewFlag(iUniqueId);
			}
			public void UpdateExpulsionCharaList()
			{
				// Only the Expulsion menu shows the filtered expulsion list. In any other menu
				// this does nothing.
				if (this.m_CurrentMenu != MenuChara.EMenu.EXPULSION)
				{
					return;
				}
				this.m_CommonFrameTask.UpdateExpulsionCharaList();
				((MenuChara.Expulsion)this.getMenu((int)this.m_CurrentMenu)).Reset();
			}
			public void EnableButton()
			{
				this.enableButton();
			}
			public void DisableButton()
			{
				this.disableButton();
			}
			protected override string getObjName()
			{
				return "MenuChara";
			}
			protected override void initialize()
			{
				// Registers this object with the static Control accessor, which the frame task and
				// sub-menus call back through. onDestroy clears it.
				MenuChara.Control.SetInstance(this);
				// getMenu is indexed by casting EMenu to int, so this registration order must line
				// up with the EMenu values. Every menu starts hidden.
				this.addMenu<MenuChara.Top>(new MenuChara.Top()).SetActiveGameObject(false);
				this.addMenu<MenuChara.Command>(new MenuChara.Command()).SetActiveGameObject(false);
				this.addMenu<MenuChara.Evolution>(new MenuChara.Evolution()).SetActiveGameObject(false);
				this.addMenu<MenuChara.Expulsion>(new MenuChara.Expulsion()).SetActiveGameObject(false);
				this.m_CommonFrameTask = this.addMenuTask<MenuChara.CommonFrameTask>(new MenuChara.CommonFrameTask());
			}
			protected override void menuStart()
			{
				// Called once the screen is ready. It puts the state machine in IDLE so lateExec
				// starts polling for transitions.
				this.m_Step = MenuChara.EStep.IDLE;
				this.m_CommonFrameTask.MenuStart();
				((MenuChara.MenuCharaBase)this.getMenu((int)this.m_CurrentMenu)).MenuStart();
			}
			protected override void exec()
			{
				switch (this.m_Step)
				{
				case MenuChara.EStep.FRAME_OUT:
					// Waits until the old menu's IsFrameOut returns false, which is the same
					// pending-means-true convention used by isReady.
					if (!this.isFrameOut())
					{
						this.m_Step = MenuChara.EStep.READY;
					}
					break;
				case MenuChara.EStep.READY:
					// Once the new menu has finished loading, it is started up, and only then is
					// the old menu ended and hidden.
					if (!this.getMenu((int)this.m_CurrentMenu).IsReady())
					{
						this.getMenu((int)this.m_CurrentMenu).StartUp();
						((MenuChara.MenuCharaBase)this.getMenu((int)this.m_OldMenu)).MenuEnd();
						this.getMenu((int)this.m_OldMenu).SetActiveGameObject(false);
						this.m_Step = MenuChara.EStep.STARTUP_WAIT;
					}
					break;
				// Spends one frame here, so startup work finishes before lateExec frames the new
				// menu in.
				case MenuChara.EStep.STARTUP_WAIT:
					this.m_Step = MenuChara.EStep.STARTUP;
					break;
				case MenuChara.EStep.FRAME_IN:
					// After the frame-in animation of the current menu ends, buttons come back and
					// both the frame task and the menu get MenuStart.
					if (!this.isFrameIn())
					{
						MenuChara.Control.EnableButton();
						this.m_CommonFrameTask.MenuStart();
						((MenuChara.MenuCharaBase)this.getMenu((int)this.m_CurrentMenu)).MenuStart();
						this.m_Step = MenuChara.EStep.IDLE;
					}
					break;
				}
			}
			protected override void lateExec()
			{
				switch (this.m_Step)
				{
				case MenuChara.EStep.STARTUP:
					// Frame task Reset rebuilds the character list for the menu that is now
					// current before the frame plays in.
					this.getMenu((int)this.m_CurrentMenu).FrameIn();
					this.m_CommonFrameTask.Reset();
					this.m_CommonFrameTask.FrameIn();
					this.m_Step = MenuChara.EStep.FRAME_IN;
					break;
				case MenuChara.EStep.IDLE:
				{
					// Polled every frame while idle. A sub-menu asks for a transition by returning
					// anything other than NONE from GetTransitionMenu. Example: Top returns
					// EVOLUTION, buttons are disabled, setCurrentMenu sets old to TOP and current
					// to EVOLUTION, and the step becomes FRAME_OUT.
					MenuChara.MenuCharaBase menuCharaBase = (MenuChara.MenuCharaBase)this.getMenu((int)this.m_CurrentMenu);
					if (menuCharaBase.GetTransitionMenu() != MenuChara.EMenu.NONE)
					{
						MenuChara.Control.DisableButton();
						this.setCurrentMenu(menuCharaBase.GetTransitionMenu());
					}
					break;
				}
				}
			}
			protected override void onDestroy()
			{
				MenuChara.Control.SetInstance(null);
			}
			protected override bool isReady()
			{
				// True means the screen is still busy: messages are loading or the character
				// request has not ended.
				return this.isLoadingDBMessage() || !this.m_NetworkObj.IsEnd();
			}
			protected override void getReady()
			{
				// Starts the request before hiding the menus. preparation depends on m_NetworkObj
				// having been set here.
				this.m_NetworkObj = this.requestCommunication<App.MyPage.Network.Chara.ReqCharaTop>(new App.MyPage.Network.Chara.ReqCharaTop());
				int numMenu = this.getNumMenu();
				for (int i = 0; i < numMenu; i++)
				{
					base.getMenu(i).SetActiveGameObject(false);
				}
				this.loadDBMessage(2);
				this.loadDBMessage(3);
				this.loadDBMessage(6);
				this.loadDBMessage(7);
				this.loadDBMessage(12);
			}
			protected override void preparation()
			{
				this.m_TopData = this.m_NetworkObj.GetResponseData<App.MyPage.Network.Chara.SCharaTop>();
				// Clears the list-update flag, so later Update*Flag calls apply again.
				MenuBaseObj.getTemporaryData().SetUpdateCharaList(false);
				this.m_CommonFrameTask.Preparation(this.m_TopData);
				base.setCoroutine(this.preparationCoroutine());
			}
			protected override bool isPreparation()
			{
				// Preparation stays in progress until the coroutine sets END.
				return this.m_PreStep != MenuChara.EPreStep.END;
			}
			protected override void exit()
			{
			}
			protected override bool isExit()
			{
				// Exit waits for the sort window to close. With no frame task there is nothing to
				// wait for.
				return this.m_CommonFrameTask == null || this.m_CommonFrameTask.IsCloseSortWindow();
			}
			protected override void enableButton()
			{
				this.m_CommonFrameTask.EnableButton();
				((MenuChara.MenuCharaBase)this.getMenu((int)this.m_CurrentMenu)).EnableButton();
			}
			protected override void disableButton()
			{
				this.m_CommonFrameTask.DisableButton();
				((MenuChara.MenuCharaBase)this.getMenu((int)this.m_CurrentMenu)).DisableButton();
			}
			protected override void cleanUp()
			{
				// Copies the frame task's character data back into m_TopData before the frame task
				// releases its own state.
				this.m_CommonFrameTask.ReflectionData(ref this.m_TopData);
				this.m_CommonFrameTask.CleanUp();
				int numMenu = this.getNumMenu();
				for (int i = 0; i < numMenu; i++)
				{
					((MenuChara.MenuCharaBase)this.getMenu(i)).CleanUp();
				}
				MenuObj.unloadAssets();
			}
			private void setCurrentMenu(MenuChara.EMenu menu)
			{
				// Starts the old menu and the frame animating out, and starts loading the target
				// menu in parallel. exec then follows the FRAME_OUT state.
				this.getMenu((int)this.m_CurrentMenu).FrameOut();
				this.m_OldMenu = this.m_CurrentMenu;
				this.m_CurrentMenu = menu;
				this.m_CommonFrameTask.SetCurrentMenu(this.m_CurrentMenu);
				this.m_CommonFrameTask.FrameOut();
				((MenuChara.MenuCharaBase)this.getMenu((int)this.m_CurrentMenu)).GetReady();
				this.m_Step = MenuChara.EStep.FRAME_OUT;
			}
			private void updateCharaList(App.MyPage.Network.Chara.SCharaTop data)
			{
				// Response handler for UpdateCharaList. It replaces the stored data and rebuilds
				// the list for the current menu.
				this.m_TopData = data;
				this.m_CommonFrameTask.Preparation(this.m_TopData);
				this.m_CommonFrameTask.Reset();
			}
			private bool isFrameIn()
			{
				return this.getMenu((int)this.m_CurrentMenu).IsFrameIn();
			}
			private bool isFrameOut()
			{
				return this.getMenu((int)this.m_OldMenu).IsFrameOut();
			}
			private partial class CommonFrameTask : MenuBaseObj.MenuTask
			{
				/// <summary>
				/// Ten icon slots are shown per page. The frame task owns the character list,
				/// sorting, paging, cursor and the expulsion selection that the sub-menus share.
				/// </summary>
				private const int c_m_iNumPageChara = 10;
				/// <summary>
				/// Frame task state. In IDLE, exec has no matching case, so input is ignored until
				/// enableButton sets ACTIVE.
				/// </summary>
				private MenuChara.CommonFrameTask.EStep	m_Step;
				private MenuChara.CommonFrameTask.SortButtonTask	m_SortButton;
				private MenuChara.CommonFrameTask.SortWindowTask	m_SortWindow;
				private MenuChara.CommonFrameTask.ChangeButtonTask	m_ButtonL;
				private MenuChara.CommonFrameTask.ChangeButtonTask	m_ButtonR;
				private MenuChara.CommonFrameTask.CursorTask	m_Cursor;
				private MenuChara.CommonFrameTask.BelongChara	m_BelongChara;
				private List<MenuChara.CommonFrameTask.Icon>	m_IconList;
				/// <summary>
				/// Characters picked for expulsion. Reset clears it, and CommunicationExpulsion and
				/// GetExpulsionString read it.
				/// </summary>
				private List<MenuChara.CommonFrameTask.CharaData>	m_ExpulsionList;
				/// <summary>
				/// Copied from the outer menu by SetCurrentMenu. Reset uses it to choose which list
				/// to build.
				/// </summary>
				private MenuChara.EMenu	m_CurrentMenu;
				public CommonFrameTask()
				{
					this.m_BelongChara = new MenuChara.CommonFrameTask.BelongChara();
				}
				public GameObject GetGameObject()
				{
					return base.getGameObject();
				}
				public void Preparation(App.MyPage.Network.Chara.SCharaTop charaData)
				{
					this.m_BelongChara.SetChara(charaData);
				}
				public int GetNumChara()
				{
					return this.m_BelongChara.GetNumChara();
				}
				public string GetNumCharaStr()
				{
					int numChara = this.m_BelongChara.GetNumChara();
					string text = numChara.ToString();
					// When the count is over the upper limit, the number is wrapped in markup tags
					// before formatting. For example, 105 against a limit of 100 is wrapped, while
					// 100 is not. Message 72 receives the text as argument 0 and the limit as
					// argument 1.
					if (numChara > this.m_BelongChara.GetUpperLimit())
					{
						text = "[FF0000]" + text + "[-]";
					}
					return string.Format(base.getMessage(72), text, this.m_BelongChara.GetUpperLimit());
				}
				public bool IsCloseSortWindow()
				{
					return this.m_SortWindow == null || this.m_SortWindow.IsClose();
				}
				public void SetCurrentMenu(MenuChara.EMenu currentMenu)
				{
					this.m_CurrentMenu = currentMenu;
				}
				public List<App.MyPage.Network.Chara.StockChara> GetBelongChara()
				{
					return this.m_BelongChara.GetCharaList();
				}
				/// <summary>
				/// Rebuilds the list from scratch: the cursor and flags are reset, the list is
				/// filtered by the current menu, sorted, and then paged. It relies on m_SortWindow
				/// and m_Cursor, which createContentTask creates.
				/// </summary>
				public void Reset()
				{
					this.m_Cursor.Reset();
					this.m_BelongChara.ResetFlag();
					switch (this.m_CurrentMenu)
					{
					case MenuChara.EMenu.EVOLUTION:
						this.m_BelongChara.EvolutionCharaList();
						break;
					case MenuChara.EMenu.EXPULSION:
						this.m_BelongChara.ExpulsionCharaList();
						break;
					default:
						this.m_BelongChara.ResetCharaList();
						break;
					}
					this.m_BelongChara.Sort(this.m_SortWindow.GetSortType());
					// Any expulsion picks are dropped, because the list they referred to was
					// rebuilt.
					this.m_ExpulsionList.Clear();
					this.setPage();
				}
				public void SetCursor(int iUniqueId)
				{
					List<MenuChara.CommonFrameTask.Icon>.Enumerator enumerator = this.m_IconList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							MenuChara.CommonFrameTask.Icon current = enumerator.Current;
							// Empty slots have no character data and are skipped. If the id is not
							// on the current page, nothing is selected.
							if (current.GetCharaData() != null && current.GetCharaData().GetData().chara_id == iUniqueId)
							{
								this.selectIcon(current);
								break;
							}
						}
					}
					finally
					{
						((IDisposable)enumerator).Dispose();
					}
				}
				public void ResetCursor()
				{
					this.m_Cursor.Reset();
					// A null character tells the current sub-menu that the selection was cleared.
					MenuChara.Control.TapIcon(null);
				}
				public void ResetCharaIcon()
				{
					this.setCharaIcon();
				}
				public void CommunicationExpulsion(Action callback)
				{
					App.MyPage.Network.Chara.ReqCharaSell.SellData sellData = new App.MyPage.Network.Chara.ReqCharaSell.SellData();
					// Sends the id of every picked character. On success, successExpulsion runs,
					// and the caller's callback travels with the request.
					foreach (MenuChara.CommonFrameTask.CharaData current in this.m_ExpulsionList)
					{
						sellData.chara_id_list.Add(current.GetData().chara_id);
					}
					MenuChara.Control.RequestCommunication<MenuChara.CommonFrameTask.Communication>(new MenuChara.CommonFrameTask.Communication(new Action(this.successExpulsion), callback, sellData));
				}
				public void UpdatePartyMember(List<int> iMemberList)
				{
					this.m_BelongChara.UpdatePartyMember(iMemberList);
					List<MenuChara.CommonFrameTask.Icon>.Enumerator enumerator = this.m_IconList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							MenuChara.CommonFrameTask.Icon current = enumerator.Current;
							current.UpdatePartyIcon();
						}
					}
					finally
					{
						((IDisposable)enumerator).Dispose();
					}
				}
				public void UpdateCharaIcon()
				{
					// Buttons stay disabled until exec passes ICON_FRAME_OUT and ICON_FRAME_IN and
					// returns to ACTIVE.
					MenuChara.Control.DisableButton();
					this.frameOut();
					this.m_Step = MenuChara.CommonFrameTask.EStep.ICON_FRAME_OUT;
				}
				public string GetExpulsionString()
				{
					string text = base.getMessage(85) + "\n";
					bool flag = false;
					int num = 0;
					// Adds up the price of every pick and notes whether any pick has rarity 3 or
					// more. Example: picks with rarity 2 and price 100 and rarity 4 and price 300
					// add message 86, then report a count of 2 and a total of 400.
					foreach (MenuChara.CommonFrameTask.CharaData current in this.m_ExpulsionList)
					{
						if (current.GetData().rarity >= 3)
						{
							flag = true;
						}
						num += current.GetData().price;
					}
					if (flag)
					{
						text = text + base.getMessage(86) + "\n";
					}
					text += "\n";
					text = text + string.Format(base.getMessage(87), this.m_ExpulsionList.Count) + "\n";
					return text + string.Format(base.getMessage(88), num);
				}
				public void UpperLimitUp()
				{
					this.m_BelongChara.UpperLimitUp();
				}
				public bool IsContainsChara(int iUniqueId)
				{
					return this.m_BelongChara.IsContainsChara(iUniqueId);
				}
				public void ReflectionData(ref App.MyPage.Network.Chara.SCharaTop data)
				{
					this.m_BelongChara.ReflectionData(ref data);
				}
				public void UpdateFavoriteFlag(int iUniqueId, bool bFlag)
				{
					this.m_BelongChara.UpdateFavoriteFlag(iUniqueId, bFlag);
					// The icon label is changed only under the favorite sort. Under any other
					// sort, only the list data is updated.
					if (this.m_SortWindow.GetSortType() == MenuChara.CommonFrameTask.ESortType.FAVORITE)
					{
						List<MenuChara.CommonFrameTask.Icon>.Enumerator enumerator = this.m_IconList.GetEnumerator();
						try
						{
							while (enumerator.MoveNext())
							{
								MenuChara.CommonFrameTask.Icon current = enumerator.Current;
								if (current.GetCharaData() != null && current.GetCharaData().GetData().chara_id == iUniqueId)
								{
									if (bFlag)
									{
										current.SetText(base.getMessage(78));
									}
									else
									{
										current.SetText(string.Empty);
									}
									break;
								}
							}
						}
						finally
						{
							((IDisposable)enumerator).Dispose();
						}
					}
				}
				public void UpdateHomeCharaFlag(int iUniqueId)
				{
					this.m_BelongChara.UpdateHomeCharaFlag(iUniqueId);
				}
				public void UpdateProfileCharaFlag(int iUniqueId)
				{
					this.m_BelongChara.UpdateProfileCharaFlag(iUniqueId);
				}
				public void UpdateNewFlag(int iUniqueId)
				{
					this.m_BelongChara.UpdateNewFlag(iUniqueId);
					List<MenuChara.CommonFrameTask.Icon>.Enumerator enumerator = this.m_IconList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							MenuChara.CommonFrameTask.Icon current = enumerator.Current;
							if (current.GetCharaData() != null && current.GetCharaData().GetData().chara_id == iUniqueId)
							{
								current.ClearNewIcon();
								break;
							}
						}
					}
					finally
					{
						((IDisposable)enumerator).Dispose();
					}
				}
				public void ForceFrameIn()
				{
					// Plays animation 0 and jumps straight to its last frame, so the frame appears
					// framed in without visible animation.
					MenuObj.MenuBaseTask.MenuPartTask contentTask = base.getContentTask(1);
					contentTask.PlayAnimation(0);
					contentTask.SetAnimationFrame(contentTask.GetAnimationEndFrame());
					contentTask.ForceUpdate();
				}
				public void UpdateExpulsionCharaList()
				{
					this.Reset();
				}
				public void CleanUp()
				{
					this.m_BelongChara.CleanUp();
					List<MenuChara.CommonFrameTask.Icon>.Enumerator enumerator = this.m_IconList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							MenuChara.CommonFrameTask.Icon current = enumerator.Current;
							current.CleanUp();
						}
					}
					finally
					{
						((IDisposable)enumerator).Dispose();
					}
				}
				protected override void initialize()
				{
					// The content task with index 1 supplies the layer and the parent objects for
					// every part created below.
					MenuObj.MenuBaseTask.MenuPartTask contentTask = base.getContentTask(1);
					int layer = contentTask.GetGameObject().layer;
					this.m_SortButton = this.addButtonTask<MenuChara.CommonFrameTask.SortButtonTask>(new MenuChara.CommonFrameTask.SortButtonTask());
					App.MenuCommonControl.CopySortButton(this.m_SortButton, layer);
					this.m_SortButton.SetParentGameObject(contentTask.GetPartGameObject(0), Vector3.zero);
					this.addTask<MenuChara.CommonFrameTask.SortButtonTask>(this.m_SortButton);
					this.m_SortButton.Initialize();
					this.m_SortButton.SetActiveGameObject(false);
					// m_ButtonL, m_ButtonR, m_SortWindow and m_Cursor already exist here because
					// createContentTask builds them.
					this.m_ButtonL.SetParentGameObject(contentTask.GetPartGameObject(2), Vector3.zero);
					this.m_ButtonR.SetParentGameObject(contentTask.GetPartGameObject(3), Vector3.zero);
					this.m_SortWindow.SetCursor(base.getContentTask(6));
					this.m_Cursor.SetActiveGameObject(false);
					MenuObj.MenuBaseTask.MenuPartTask contentTask2 = base.getContentTask(5);
					MenuObj.MenuBaseTask.MenuPartTask contentTask3 = base.getContentTask(8);
					MenuObj.MenuBaseTask.MenuPartTask contentTask4 = base.getContentTask(9);
					this.m_IconList = new List<MenuChara.CommonFrameTask.Icon>();
					// Each of the ten slots gets a party icon, a near-layer copy of content 8, a
					// copy of content 9 and the icon itself. For slot i they attach to part
					// objects 14+i, 34+i, 24+i and 4+i.
					for (int i = 0; i < c_m_iNumPageChara; i++)
					{
						MenuObj.MenuBaseTask.MenuPartTask menuPartTask = new MenuObj.MenuBaseTask.MenuPartTask();
						MenuCommonControl.CopyPartyIcon(menuPartTask, layer);
						menuPartTask.SetParentGameObject(contentTask.GetPartGameObject(14 + i));
						this.addTask<MenuObj.MenuBaseTask.MenuPartTask>(menuPartTask);
						menuPartTask.Initialize();
						MenuObj.MenuBaseTask.MenuPartTask menuPartTask2 = new MenuObj.MenuBaseTask.MenuPartTask();
						menuPartTask2.Copy(contentTask3, SpriteStudio.Define.NearLayer);
						menuPartTask2.SetParentGameObject(contentTask.GetPartGameObject(34 + i));
						this.addTask<MenuObj.MenuBaseTask.MenuPartTask>(menuPartTask2);
						menuPartTask2.Initialize();
						MenuObj.MenuBaseTask.MenuPartTask menuPartTask3 = new MenuObj.MenuBaseTask.MenuPartTask();
						menuPartTask3.Copy(contentTask4, layer);
						menuPartTask3.SetParentGameObject(contentTask.GetPartGameObject(24 + i));
						this.addTask<MenuObj.MenuBaseTask.MenuPartTask>(menuPartTask3);
						menuPartTask3.Initialize();
						MenuChara.CommonFrameTask.Icon iconTask = new MenuChara.CommonFrameTask.Icon();
						this.m_IconList.Add(iconTask);
						iconTask.Copy(contentTask2, layer);
						iconTask.SetParentGameObject(contentTask.GetPartGameObject(4 + i));
						this.addTask<MenuChara.CommonFrameTask.Icon>(iconTask);
						this.addButtonTask<MenuChara.CommonFrameTask.Icon>(iconTask);
						// Links the three part tasks to the icon before Initialize, so the icon
						// can drive them.
						iconTask.SetIcon(menuPartTask, menuPartTask2, menuPartTask3);
						iconTask.Initialize();
					}
					this.m_ExpulsionList = new List<MenuChara.CommonFrameTask.CharaData>();
					this.m_Step = MenuChara.CommonFrameTask.EStep.ACTIVE;
				}
				protected override void startUp()
				{
					this.m_SortButton.SetSortText(this.m_SortWindow.GetSortText());
					this.m_BelongChara.Sort(this.m_SortWindow.GetSortType());
					this.setPage();
				}
				protected override void exec()
				{
					switch (this.m_Step)
					{
					case MenuChara.CommonFrameTask.EStep.ACTIVE:
						this.active();
						break;
					case MenuChara.CommonFrameTask.EStep.SORT:
						// Waits for the sort window to close. A changed sort animates the icons
						// out and back in around the re-sort. Otherwise the sort button is reset
						// and input returns at once.
						if (this.m_SortWindow.IsClose())
						{
							if (this.m_SortWindow.IsChange())
							{
								this.frameOut();
								this.m_Step = MenuChara.CommonFrameTask.EStep.ICON_FRAME_OUT;
							}
							else
							{
								this.m_SortButton.Reset();
								MenuChara.Control.EnableButton();
								this.m_Step = MenuChara.CommonFrameTask.EStep.ACTIVE;
							}
						}
						break;
					case MenuChara.CommonFrameTask.EStep.ICON_FRAME_OUT:
						// Waits for the frame-out animation, then re-sorts and rebuilds the page
						// while the icons are hidden.
						if (this.getContentTask(1).IsPlaying())
						{
							return;
						}
						this.m_SortButton.SetSortText(this.m_SortWindow.GetSortText());
						this.m_BelongChara.Sort(this.m_SortWindow.GetSortType());
						this.setPage();
						this.frameIn();
						this.m_Step = MenuChara.CommonFrameTask.EStep.ICON_FRAME_IN;
						break;
					case MenuChara.CommonFrameTask.EStep.ICON_FRAME_IN:
						if (this.getContentTask(1).IsPlaying())
						{
							return;
						}
						this.m_SortButton.Reset();
						MenuChara.Control.EnableButton();
						this.m_Step = MenuChara.CommonFrameTask.EStep.ACTIVE;
						break;
					case MenuChara.CommonFrameTask.EStep.CHANGE_PAGE:
						// Waits until neither page button is still playing its tap animation
						// before resetting them and re-enabling sort.
						if ((this.m_ButtonL.IsTapAnimation() && this.m_ButtonL.IsPlaying()) || (this.m_ButtonR.IsTapAnimation() && this.m_ButtonR.IsPlaying()))
						{
							return;
						}
						this.m_ButtonL.Reset();
						this.m_ButtonR.Reset();
						this.m_SortButton.Enable();
						this.m_Step = MenuChara.CommonFrameTask.EStep.ACTIVE;
						break;
					}
				}
				protected override int getLoadDataIndex()
				{
					return 16;
				}
				protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex)
				{
					// Maps animation indices to task types and keeps references to the page
					// buttons, the sort window and the cursor. Indices not listed fall back to the
					// base behavior.
					switch (iAnimationIndex)
					{
					case 3:
					{
						this.m_ButtonL = new MenuChara.CommonFrameTask.ChangeButtonTask();
						return this.addButtonTask<MenuChara.CommonFrameTask.ChangeButtonTask>(this.m_ButtonL);
					}
					case 4:
					{
						this.m_ButtonR = new MenuChara.CommonFrameTask.ChangeButtonTask();
						return this.addButtonTask<MenuChara.CommonFrameTask.ChangeButtonTask>(this.m_ButtonR);
					}
					case 1:
						return new MenuChara.CommonFrameTask.NullTask();
					case 2:
						this.m_SortWindow = new MenuChara.CommonFrameTask.SortWindowTask();
						return this.m_SortWindow;
					case 5:
					case 8:
					case 9:
						return new MenuObj.MenuBaseTask.OriginalPartTask();
					case 7:
						this.m_Cursor = new MenuChara.CommonFrameTask.CursorTask();
						return this.m_Cursor;
					default:
						return base.createContentTask(iAnimationIndex);
					}
				}
				protected override void show(bool bFlag)
				{
					// Showing or hiding covers all icon slots and the sort button together.
					List<MenuChara.CommonFrameTask.Icon>.Enumerator enumerator = this.m_IconList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							MenuChara.CommonFrameTask.Icon current = enumerator.Current;
							current.Show(bFlag);
						}
					}
					finally
					{
						((IDisposable)enumerator).Dispose();
					}
					this.m_SortButton.SetActiveGameObject(bFlag);
				}
				protected override void frameIn()
				{
					this.getContentTask(1).PlayAnimation(0);
				}
				protected override void frameOut()
				{
					this.getContentTask(1).PlayAnimation(2);
				}
				protected override void enableButton()
				{
					this.m_Step = MenuChara.CommonFrameTask.EStep.ACTIVE;
				}
				protected override void disableButton()
				{
					this.m_Step = MenuChara.CommonFrameTask.EStep.IDLE;
				}
				private void setPage()
				{
					this.setCharaIcon();
					this.setPageText();
					// Page buttons appear only when the list spans more than one page. For
					// example, 10 characters fit on one page and show no buttons, while 11 need
					// two pages and show both.
					if (this.m_BelongChara.GetTotalPage() > 1)
					{
						this.m_ButtonL.SetActiveGameObject(true);
						this.m_ButtonR.SetActiveGameObject(true);
					}
					else
					{
						this.m_ButtonL.SetActiveGameObject(false);
						this.m_ButtonR.SetActiveGameObject(false);
					}
				}
			}
		}
	}
}
