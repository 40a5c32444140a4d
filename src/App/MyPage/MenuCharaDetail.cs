/*
 * Shows the detail screen for one character in MyPage. It loads the character's data from the
 * server and displays it on two panels, status and profile, which the player can swap between. In
 * getReady the outer menu sends one of three requests: another user's limited details, gacha
 * details, or the player's own full details. The success callback stores the rarity, which picks
 * the background, and hands the data to FrameTask. FrameTask fills the Status and Profile panels,
 * pairs each panel with its own character image task, and runs the frame-out/frame-in swap. Status
 * reaches the outer menu through the static Control class to send favorite, home and profile
 * requests. The outer exec re-enables buttons once that network object ends, and cleanUp releases
 * everything that was loaded.
 */
using System.Collections.Generic;

using UnityEngine;

using AppSystem;

using Common;

using SpriteStudio;

using App;

using App.MyPage;

using App.MyPage.Network;

using App.MyPage.Network.Chara;

namespace App.MyPage
{
//==========================================================
// メニュー:キャラ詳細
//==========================================================
public class MenuCharaDetail : MenuReplaceBaseObj
{
    //==========================================================
    // ステップ
    //==========================================================
    private enum EStep
    {
        /// <summary>
        /// Outer step: COMMUNICATION is set by the three Request methods and held until the network
        /// object ends, when exec returns to IDLE.
        /// </summary>
        IDLE = 0,
        COMMUNICATION
    }

    //==========================================================
    // フレームタスク
    //==========================================================
    private class FrameTask : MenuBaseObj.MenuTask
    {
        /// <summary>
        /// Preferences key for the one-time tutorial window. menuStart reads it with default 0 and
        /// writes 1, so the window opens only while the stored value is still 0.
        /// </summary>
        private const string c_m_PrefsKey = "TutorialCharaDetail";
        
        //==========================================================
        // メニュー
        //==========================================================
        private enum EMenu
        {
            /// <summary>
            /// STATUS and PROFILE double as indexes into m_aMenu and m_aCharaTask. Their values 0
            /// and 1 let exec toggle between them with XOR, and TOTAL (2) sizes both arrays.
            /// </summary>
            STATUS = 0,
            PROFILE,
            TOTAL
        }

        //==========================================================
        // ステップ
        //==========================================================
        private enum EStep
        {
            /// <summary>
            /// FrameTask steps: IDLE waits for the change button, FRAME_OUT and FRAME_IN follow the
            /// panel animations, and TUTORIAL waits for the tutorial window to close.
            /// </summary>
            IDLE = 0,
            FRAME_OUT,
            FRAME_IN,
            TUTORIAL
        }

        //==========================================================
        // トグルタスク
        //==========================================================
        private class ToggleTask : MenuBaseTask.ButtonBaseTask
        {
            /// <summary>
            /// Animation indexes played on the toggle's part: 1 shows the on look, 0 the off look.
            /// </summary>
            private const int c_m_iOnAnimation = 1;
            private const int c_m_iOffAnimation = 0;

            /// <summary>
            /// m_bOn is the state shown to the player. m_bLock stops press from flipping it, so a
            /// locked toggle changes only through On and Off.
            /// </summary>
            private bool m_bOn = false;
            private bool m_bLock = false;

            public ToggleTask() : base() {}

            /// <summary>
            /// Sets the state and plays its animation at once. Status calls this after a server
            /// request succeeds, so the toggle follows the server result and not the raw tap.
            /// </summary>
            public void On()
            {
                m_bOn = true;
                playAnimation(FrameTask.ToggleTask.c_m_iOnAnimation);
            }

            public void Off()
            {
                m_bOn = false;
                playAnimation(FrameTask.ToggleTask.c_m_iOffAnimation);
            }

            public bool IsOn()
            {
                return m_bOn;
            }

            public void Lock()
            {
                m_bLock = true;
            }

            public void UnLock()
            {
                m_bLock = false;
            }

            protected  override void initialize()
            {
                base.initialize();
                m_bOn = false;
                m_bLock = false;
            }

            /// <summary>
            /// Flips m_bOn on a press unless the toggle is locked. Status.startUp locks every
            /// toggle it shows, so for those toggles a tap is only read through IsTap and the flip
            /// happens later through On/Off.
            /// </summary>
            protected override void press()
            {
                if(!m_bLock)
                {
                    m_bOn = m_bOn ? false : true;
                }
            }

            /// <summary>
            /// The push animation follows the current state, so pressing an on toggle replays
            /// animation 1 and pressing an off one replays animation 0.
            /// </summary>
            protected override int getPushAnimation()
            {
                return m_bOn ? FrameTask.ToggleTask.c_m_iOnAnimation : FrameTask.ToggleTask.c_m_iOffAnimation;
            }

            protected override int getButtonPartNo()
            {
                return 0;
            }
        }

        /// <summary>
        /// Character image task whose alpha follows the color of the panel part it is attached to.
        /// Base.UpdateColor feeds it that color, so the character fades with the panel animation.
        /// </summary>
        private class CharaTask : MenuBaseObj.CharaBaseTask
        {
            /// <summary>
            /// m_bShow holds a visibility request made before the GameObject exists; initialize
            /// applies it.
            /// </summary>
            private bool m_bShow;
            private Color m_Color;

            public CharaTask(int iId) : base(iId) {}

            public void SetColor(Color color)
            {
                m_Color = color;
            }

            /// <summary>
            /// If the GameObject has not been created yet, only the flag is stored and initialize
            /// applies it later. Otherwise the visibility changes at once.
            /// </summary>
            public void SetActiveGameObject(bool bFlag)
            {
                if(getGameObject() == null)
                {
                    m_bShow = bFlag;
                }
                else
                {
                    getGameObject().SetActive(bFlag);
                }
            }

            /// <summary>
            /// Applies the stored visibility, forces one update, pauses the animation and starts
            /// with opaque white before hiding the user flag parts.
            /// </summary>
            protected override void initialize()
            {
                base.initialize();

                SetActiveGameObject(m_bShow);

                forceUpdate();

                pause();

                m_Color = Color.white;

                hideUserFlagParts();
            }

            /// <summary>
            /// Runs every frame: clears the texture alpha and then applies m_Color.a. The latest
            /// panel alpha therefore replaces the previous one each frame.
            /// </summary>
            protected override void exec()
            {
                resetTextureAlpha();
                setTextureAlpha(m_Color.a);
            }
        }

        /// <summary>
        /// Same character id, but loaded from the CHARA_B category. GetReady puts it at index 1, so
        /// it is the image paired with the PROFILE panel.
        /// </summary>
        private class CharaBTask : CharaTask
        {
            public CharaBTask(int iId) : base(iId) {}

            protected override ResourceDefine.ECategory getLoadDataCategory()
            {
                return ResourceDefine.ECategory.CHARA_B;
            }
        }

        //==========================================================
        // チェンジボタンタスク
        //==========================================================
        private class ChangeButtonTask : MenuBaseTask.CommonButtonTask
        {
            /// <summary>
            /// Change button that plays sound effect index 103 instead of the common button's
            /// default.
            /// </summary>
            public ChangeButtonTask() : base() {}

            protected override int getSEIndex()
            {
                return 103;
            }
        }

        //==========================================================
        // スターダストボードタスク
        //==========================================================
        private class StardustBoardTask : MenuBaseTask.MenuPartTask
        {
            public StardustBoardTask() : base() {}

            /// <summary>
            /// Fills text parts 1 to 4 from the first four entries, so aStarDust must hold at least
            /// four values.
            /// </summary>
            public void SetData(int[] aStarDust)
            {
                setText(1, getString(aStarDust[0]));                
                setText(2, getString(aStarDust[1]));
                setText(3, getString(aStarDust[2]));
                setText(4, getString(aStarDust[3]));
            }

            /// <summary>
            /// Caps the shown number at 9999. For example 12345 becomes "9999", while 42 stays
            /// "42".
            /// </summary>
            private string getString(int iValue)
            {
                if(iValue > 9999)
                {
                    iValue = 9999;
                }

                return iValue.ToString();
            }
        }

        /// <summary>
        /// Detail button that keeps looping animation 2 and uses 0 and 1 as push and release
        /// animations on part 0.
        /// </summary>
        private class PowerUpDetailButtonTask : MenuBaseTask.ButtonBaseTask
        {
            public PowerUpDetailButtonTask() : base() {}

            protected override bool isPlayLoopAnimation()
            {
                return true;
            }

            protected override int getLoopAnimation()
            {
                return 2;
            }

            protected override int getPushAnimation()
            {
                return 0;
            }

            protected override int getReleaseAnimation()
            {
                return 1;
            }

            protected override int getButtonPartNo()
            {
                return 0;
            }
        }

        //==========================================================
        // 基底メニュー
        //==========================================================
        private abstract class Base : Task
        {
            /// <summary>
            /// Each panel names the parts of its own layout where the change button, the back
            /// button and the character image are attached.
            /// </summary>
            protected abstract int getChangeButtonPartNo();
            protected abstract int getBackButtonPartNo();
            protected abstract int getCharaPartNo();
            
            /// <summary>
            /// m_GameObject is a holder created under the FrameTask object; SetActiveGameObject
            /// switches the whole panel through it. m_NullTask is the panel's layout task, and its
            /// animation 0/1 drives frame in and frame out.
            /// </summary>
            private GameObject                                  m_GameObject;
            private MenuBaseTask.MenuPartTask                   m_NullTask;
            private MenuBaseTask.CommonButtonTask               m_ChangeButtonTask;
            private MenuBaseTask.CommonBackButtonTask           m_BackButtonTask;
            private FrameTask.CharaTask                         m_CharaTask;

            protected MenuBaseTask.MenuPartTask getNullTask()
            {
                return m_NullTask;
            }

            protected MenuBaseTask.CommonButtonTask getChangeButtonTask()
            {
                return m_ChangeButtonTask;
            }

            protected GameObject getGameObject()
            {
                return m_GameObject;
            }

            /// <summary>
            /// The change and back buttons are created by FrameTask and passed in. initialize
            /// attaches them to this panel's parts, which is why they are not created here.
            /// </summary>
            public Base(GameObject parentGameObject, string gameObjectName, MenuBaseTask.MenuPartTask nullTask, MenuBaseTask.CommonButtonTask changeButtonTask, MenuBaseTask.CommonBackButtonTask backButtonTask)
            {
                m_GameObject = new GameObject(gameObjectName);
                m_GameObject.transform.parent = parentGameObject.transform;
                m_GameObject.transform.localPosition = Vector3.zero;
                m_GameObject.transform.localScale = Vector3.zero;

                m_NullTask = nullTask;
                m_ChangeButtonTask = changeButtonTask;
                m_BackButtonTask = backButtonTask;
            }

            public void SetActiveGameObject(bool bFlag)
            {
                m_GameObject.SetActive(bFlag);
            }

            public bool IsTapChangeButton()
            {
                return m_ChangeButtonTask.IsTap();
            }

            public bool IsTapBackButton()
            {
                return m_BackButtonTask.IsTap();
            }

            /// <summary>
            /// Resets the tap state of both buttons before startUp refills the panel. Without this,
            /// a tap left over from an earlier showing could close or swap the screen.
            /// </summary>
            public void StartUp()
            {
                m_ChangeButtonTask.Reset();
                m_BackButtonTask.Reset();

                startUp();
            }

            /// <summary>
            /// Animation 0 on the layout task is the frame-in animation and 1 the frame-out
            /// animation. IsPlaying reports whether either is still running.
            /// </summary>
            public void FrameIn()
            {
                m_NullTask.PlayAnimation(0);
            }

            public void FrameOut()
            {
                m_NullTask.PlayAnimation(1);
            }

            public void PauseAnimation()
            {
                m_NullTask.PauseAnimation();
            }

            public bool IsPlaying()
            {
                return m_NullTask.IsPlaying();
            }

            /// <summary>
            /// Parents the character image to the panel's character part. UpdateColor later reads
            /// that same part's color.
            /// </summary>
            public void SetChara(FrameTask.CharaTask charaTask)
            {
                m_CharaTask = charaTask;
                m_CharaTask.SetParentGameObject(m_NullTask.GetPartGameObject(getCharaPartNo()), Vector3.zero);
            }

            /// <summary>
            /// Copies the part's current color into the character task. FrameTask calls this every
            /// frame while a panel animation plays.
            /// </summary>
            public void UpdateColor()
            {
                m_CharaTask.SetColor(m_NullTask.GetColor(getCharaPartNo()));
            }

            /// <summary>
            /// Forces the layout task to update before reading the color. The value then reflects
            /// the animation's current frame even when it is paused or has just ended.
            /// </summary>
            public void ForceUpdateColor()
            {
                m_NullTask.ForceUpdate();

                m_CharaTask.SetColor(m_NullTask.GetColor(getCharaPartNo()));
            }

            public void Show(bool bFlag)
            {
                show(bFlag);
            }

            /// <summary>
            /// Sealed, so subclasses set up their extra parts in init, which runs only after both
            /// buttons are attached.
            /// </summary>
            protected sealed override void initialize()
            {
                m_ChangeButtonTask.SetParentGameObject(m_NullTask.GetPartGameObject(getChangeButtonPartNo()), Vector3.zero);
                m_BackButtonTask.SetParentGameObject(m_NullTask.GetPartGameObject(getBackButtonPartNo()), Vector3.zero);

                init();
            }

            protected virtual void startUp() {}
            protected virtual void show(bool bFlag) {}
            protected virtual void init() {}
        }

        //==========================================================
        // ステータス
        //==========================================================
        private class Status : FrameTask.Base
        {
            //==========================================================
            // ステップ
            //==========================================================
            private enum EStep
            {
                /// <summary>
                /// Status sub-steps: WINDOW while a confirmation window is open, and POWERUP_DETAIL
                /// while the power-up detail panel runs its callback chain.
                /// </summary>
                IDLE = 0,
                WINDOW,
                POWERUP_DETAIL
            }

            protected override int getChangeButtonPartNo()
            {
                return 4;
            }

            protected override int getBackButtonPartNo()
            {
                return 3;
            }

            protected override int getCharaPartNo()
            {
                return 5;
            }

            /// <summary>
            /// Expand, HP, skill, affection and rarity boards are created in init. Overlap board,
            /// toggles, stardust board and power-up parts are content tasks passed in by FrameTask.
            /// </summary>
            private MenuTask.LvBoardTask                        m_ExpBoard;
            private MenuTask.ParameterBoardTask                 m_HpBoard;
            private MenuBaseTask.MenuPartTask                   m_OverlapBoard;
            private MenuTask.SkillBoardTask                     m_SkillBoard;
            private MenuTask.AffectionBoardTask                 m_AffectionBoard;
            private MenuTask.RarityIconTask                     m_RarityIcon;
            private ToggleTask                                  m_FavoriteToggle;
            private ToggleTask                                  m_HomeCharaToggle;
            private ToggleTask                                  m_ProfileCharaToggle;
            private StardustBoardTask                           m_StardustBoardTask;
            private MenuBaseTask.MenuPartTask                   m_PowerUpDetailTask;
            private PowerUpDetailButtonTask                     m_PowerUpDetailButtonTask;
            private CharaDetails                                m_Data;
            private System.Action<System.Action>                m_Callback;
            private System.Action                               m_PowerUpDetailCallback;
            private EStep                                       m_Step;
            /// <summary>
            /// m_bToggle starts true. When FrameTask calls DisableToggle, startUp hides all three
            /// toggles whatever data is shown.
            /// </summary>
            private bool                                        m_bToggle = true;
            private bool                                        m_bHomeChara;
            /// <summary>
            /// m_bHomeChara and m_bProfileChara hold the confirmed state. The Reserve flags hold
            /// the state asked for, and communicationEnd copies them over once the request
            /// succeeds.
            /// </summary>
            private bool                                        m_bReserveHomeChara;
            private bool                                        m_bProfileChara;
            private bool                                        m_bReserveProfileChara;
            /// <summary>
            /// Set after a successful favorite, home or profile change. The outer cleanUp reads it
            /// through FrameTask to decide whether to refresh the character list.
            /// </summary>
            private bool                                        m_bUpdateCharaList = false;

            public Status(GameObject parentGameObject, MenuBaseTask.MenuPartTask nullTask, MenuBaseTask.CommonButtonTask changeButtonTask, MenuBaseTask.CommonBackButtonTask backButtonTask, MenuBaseTask.MenuPartTask overlapBoard, ToggleTask favoriteToggle, ToggleTask homeCharaToggle, ToggleTask profileCharaToggle, StardustBoardTask stardustBoardTask, MenuBaseTask.MenuPartTask powerUpDetailTask, PowerUpDetailButtonTask powerUpDetailButtonTask) : base(parentGameObject, "status", nullTask, changeButtonTask, backButtonTask)
            {
                m_OverlapBoard = overlapBoard;
                m_FavoriteToggle = favoriteToggle;
                m_HomeCharaToggle = homeCharaToggle;
                m_ProfileCharaToggle = profileCharaToggle;
                m_StardustBoardTask = stardustBoardTask;
                m_PowerUpDetailTask = powerUpDetailTask;
                m_PowerUpDetailButtonTask = powerUpDetailButtonTask;
            }

            /// <summary>
            /// Takes either plain CharaDetails or FullCharaDetails. startUp checks the runtime type
            /// to decide which parts to show.
            /// </summary>
            public void SetData(CharaDetails data)
            {
                m_Data = data;
            }

            public bool IsUpdateCharaList()
            {
                return m_bUpdateCharaList;
            }

            public void EnableToggle()
            {
                m_bToggle = true;
            }

            public void DisableToggle()
            {
                m_bToggle = false;
            }

            /// <summary>
            /// Each board is built the same way: create the task, copy the shared board visuals
            /// onto this panel's layer, attach it to a numbered part, register it, then initialize
            /// it. The affection board starts hidden until startUp has full data.
            /// </summary>
            protected override void init()
            {
                MenuBaseTask.MenuPartTask nullTask = getNullTask();

                m_HpBoard = new MenuTask.ParameterBoardTask();
                MenuCommonControl.CopyParameterBoard(m_HpBoard, nullTask.GetGameObject().layer);
                m_HpBoard.SetParentGameObject(nullTask.GetPartGameObject(7), Vector3.zero);
                addTask(m_HpBoard);
                m_HpBoard.Initialize();

                m_ExpBoard = new MenuTask.LvBoardTask();
                MenuCommonControl.CopyLvBoard(m_ExpBoard, nullTask.GetGameObject().layer);
                m_ExpBoard.SetParentGameObject(nullTask.GetPartGameObject(6), Vector3.zero);
                addTask(m_ExpBoard);
                m_ExpBoard.Initialize();

                // Reattaches the expand and HP boards and attaches the passed-in parts to their
                // numbered slots on this layout.
                m_ExpBoard.SetParentGameObject(nullTask.GetPartGameObject(6), Vector3.zero);
                m_HpBoard.SetParentGameObject(nullTask.GetPartGameObject(7), Vector3.zero);
                m_OverlapBoard.SetParentGameObject(nullTask.GetPartGameObject(9), Vector3.zero);
                m_FavoriteToggle.SetParentGameObject(nullTask.GetPartGameObject(11), Vector3.zero);
                m_HomeCharaToggle.SetParentGameObject(nullTask.GetPartGameObject(12), Vector3.zero);
                m_ProfileCharaToggle.SetParentGameObject(nullTask.GetPartGameObject(13), Vector3.zero);
                m_StardustBoardTask.SetParentGameObject(nullTask.GetPartGameObject(14), Vector3.zero);
                m_PowerUpDetailButtonTask.SetParentGameObject(nullTask.GetPartGameObject(15), Vector3.zero);

                m_SkillBoard = new MenuTask.SkillBoardTask();
                MenuCommonControl.CopySkillBoard(m_SkillBoard, nullTask.GetGameObject().layer);
                m_SkillBoard.SetParentGameObject(nullTask.GetPartGameObject(8), Vector3.zero);
                addTask(m_SkillBoard);
                m_SkillBoard.Initialize();

                m_AffectionBoard = new MenuTask.AffectionBoardTask();
                MenuCommonControl.CopyAffectionBoard(m_AffectionBoard, nullTask.GetGameObject().layer);
                m_AffectionBoard.SetParentGameObject(nullTask.GetPartGameObject(10), Vector3.zero);
                addTask(m_AffectionBoard);
                m_AffectionBoard.Initialize();
                m_AffectionBoard.SetActiveGameObject(false);

                m_RarityIcon = new MenuTask.RarityIconTask();
                MenuCommonControl.CopyRarityIcon(m_RarityIcon, nullTask.GetGameObject().layer);
                m_RarityIcon.SetParentGameObject(nullTask.GetPartGameObject(2), Vector3.zero);
                addTask(m_RarityIcon);
                m_RarityIcon.Initialize();
            }

            /// <summary>
            /// Refills the panel from m_Data on every showing, so SetData must be called before
            /// StartUp.
            /// </summary>
            protected override void startUp()
            {
                MenuTask.setSkillBoard(m_SkillBoard, m_Data.skill);

                getNullTask().SetText(1, getDBMessage(DBMessageDefine.ECategory.CHARA_NAME, m_Data.chara_id));

                // exp_rate is a fraction turned into a whole percent by truncation. For example
                // 0.456 becomes 45.
                m_ExpBoard.SetData(m_Data.lv, m_Data.max_lv, m_Data.need_exp, (int)(m_Data.exp_rate * 100.0f), m_Data.attr_id);
                // HP and attack are split into base and awake bonus. For example hp 1200 with
                // awake_hp 200 is shown as 1000 plus 200.
                m_HpBoard.SetData(m_Data.hp - m_Data.awake_hp, m_Data.awake_hp, m_Data.atk - m_Data.awake_atk, m_Data.awake_atk);

                m_RarityIcon.SetRarity((Define.ERarity)m_Data.rarity);

                string text;

                // Power-up details exist only when extra_data is set. The detail panel is shown at
                // the start of its animation 0 and paused, and the button opens it later.
                if(m_Data.extra_data != null)
                {
                    m_PowerUpDetailButtonTask.SetActiveGameObject(true);
                    m_PowerUpDetailButtonTask.Reset();
                    m_PowerUpDetailTask.SetActiveGameObject(true);
                    m_PowerUpDetailTask.PlayAnimation(0);
                    m_PowerUpDetailTask.PauseAnimation();
                    // Message 331 is formatted with the start and end times, each turned into
                    // month/day hour:minute by getDateString.
                    text = string.Format(getMessage(331), getDateString(m_Data.extra_data.start_time), getDateString(m_Data.extra_data.end_time));
                    m_PowerUpDetailTask.SetText(4, text);
                    // The target type picks the heading message, and then each target name is
                    // appended on its own line.
                    switch((ExtraData.ETarget)m_Data.extra_data.tgt_type)
                    {
                    case ExtraData.ETarget.BATTLE:
                        text = getMessage(332);
                        break;
                    case ExtraData.ETarget.CHARA:
                        text = getMessage(333);
                        break;
                    default:
                        text = getMessage(334);
                        break;
                    }
                    foreach(string name in m_Data.extra_data.tgt_text_list)
                    {
                        text += "\n" + name;
                    }
                    m_PowerUpDetailTask.SetText(5, text);
                    text = getMessage(335);
                    // Each effect line formats the SCL_ABI message for the effect type with val_1
                    // and val_2, under the heading from message 335.
                    foreach(ExtraData.SEffect data in m_Data.extra_data.eff_list)
                    {
                        text += "\n" + string.Format(getDBMessage(DBMessageDefine.ECategory.SCL_ABI, data.type), data.val_1, data.val_2);
                    }
                    m_PowerUpDetailTask.SetText(12, text);
                }
                else
                {
                    m_PowerUpDetailButtonTask.SetActiveGameObject(false);
                    m_PowerUpDetailTask.SetActiveGameObject(false);
                }

                // The as cast yields null when the data is plain CharaDetails, as it is from the
                // other-user request. That case hides everything that needs full data.
                FullCharaDetails data2 = m_Data as FullCharaDetails;
                
                if(data2 != null)
                {
                    m_OverlapBoard.SetActiveGameObject(true);
                    m_OverlapBoard.SetText(1, data2.max_awake_pt.ToString());
                    m_OverlapBoard.SetText(2, data2.awake_pt.ToString());
                    m_AffectionBoard.SetData(data2.love_pt, MenuTask.getAffectionString(data2.date_condition));
                    m_FavoriteToggle.SetActiveGameObject(true);

                    // Both branches lock the toggle, so taps never flip it directly. Only On and
                    // Off calls after a server reply change it.
                    if(data2.fav_f)
                    {
                        m_FavoriteToggle.On();
                        m_FavoriteToggle.Lock();
                    }
                    else
                    {
                        m_FavoriteToggle.Off();
                        m_FavoriteToggle.Lock();
                    }

                    m_HomeCharaToggle.SetActiveGameObject(true);
                    // The confirmed and reserved flags both start from the server's home flag, so
                    // a cancelled confirmation can restore the reserve from the toggle state.
                    if(data2.home_f)
                    {
                        m_HomeCharaToggle.On();
                        m_HomeCharaToggle.Lock();
                        m_bHomeChara = true;
                        m_bReserveHomeChara = true;

                    }
                    else
                    {
                        m_HomeCharaToggle.Off();
                        m_HomeCharaToggle.Lock();
                        m_bHomeChara = false;
                        m_bReserveHomeChara = false;
                    }

                    m_ProfileCharaToggle.SetActiveGameObject(true);
                    if(data2.main_f)
                    {
                        m_ProfileCharaToggle.On();
                        m_ProfileCharaToggle.Lock();
                        m_bProfileChara = true;
                        m_bReserveProfileChara = true;
                    }
                    else
                    {
                        m_ProfileCharaToggle.Off();
                        m_ProfileCharaToggle.Lock();
                        m_bProfileChara = false;
                        m_bReserveProfileChara = false;
                    }

                    // Clears the new flag for this character in the MyPage list once its full
                    // details have been opened.
                    App.MyPage.Control.UpdateNewCharaFlag(m_Data.chara_id);

                    // チェンジボタンを表示し、スターダストボードを表示する。
                    getChangeButtonTask().SetActiveGameObject(true);
                    m_StardustBoardTask.SetActiveGameObject(true);
                    m_StardustBoardTask.SetData(data2.star_list);
                }
                else
                {
                    m_OverlapBoard.SetActiveGameObject(false);
                    m_AffectionBoard.SetActiveGameObject(false);
                    m_FavoriteToggle.SetActiveGameObject(false);
                    m_HomeCharaToggle.SetActiveGameObject(false);
                    m_ProfileCharaToggle.SetActiveGameObject(false);

                    // チェンジボタンを非表示にし、スターダストボードも非表示
                    getChangeButtonTask().SetActiveGameObject(false);
                    m_StardustBoardTask.SetActiveGameObject(false);
                }

                // Runs after the data branches, so DisableToggle hides the toggles even when full
                // data would show them.
                if(!m_bToggle)
                {
                    m_FavoriteToggle.SetActiveGameObject(false);
                    m_HomeCharaToggle.SetActiveGameObject(false);
                    m_ProfileCharaToggle.SetActiveGameObject(false);
                }

                // Status starts paused at the start of its frame-out animation, with one forced
                // update so that pose is drawn at once.
                FrameOut();
                getNullTask().PauseAnimation();
                getNullTask().ForceUpdate();

                // Clears the list-refresh flag for the new showing, then waits for input.
                m_bUpdateCharaList = false;

                m_Step = EStep.IDLE;
            }

            /// <summary>
            /// In IDLE only one tap is handled per frame, in the order favorite, home, profile,
            /// power-up. In POWERUP_DETAIL the current callback of the detail chain runs every
            /// frame.
            /// </summary>
            protected override void exec()
            {
                switch(m_Step)
                {
                case EStep.IDLE:
                    if(m_FavoriteToggle.IsTap())
                    {
                        tapFavoriteChara();
                    }
                    else if(m_HomeCharaToggle.IsTap())
                    {
                        tapHomeChara();
                    }
                    else if(m_ProfileCharaToggle.IsTap())
                    {
                        tapProfileChara();
                    }
                    else if(m_PowerUpDetailButtonTask.IsTap())
                    {
                        tapPowerUpDetailButton();
                    }
                    break;
                case EStep.POWERUP_DETAIL:
                    m_PowerUpDetailCallback();
                    break;
                }
            }

            protected override void show(bool bFlag)
            {
                m_ExpBoard.SetActiveGameObject(bFlag);
                m_HpBoard.SetActiveGameObject(bFlag);
                m_SkillBoard.SetActiveGameObject(bFlag);
                m_AffectionBoard.SetActiveGameObject(bFlag);
                m_RarityIcon.SetActiveGameObject(bFlag);
            }

            /// <summary>
            /// Removing a favorite sends the request at once with no confirmation. Adding one first
            /// opens a yes/no window behind a fade.
            /// </summary>
            private void tapFavoriteChara()
            {
                if(m_FavoriteToggle.IsOn())
                {
                    m_FavoriteToggle.Reset();

                    Control.RequestFavoriteChara(false, favoriteSuccess);
                }
                else
                {
                    // Buttons stay disabled while the window is open; closeFavoriteWindow enables
                    // them again.
                    Control.DisableButton();

                    string title = getMessage(118);
                    string content = getMessage(119);

                    App.MenuCommonControl.OpenSelectWindow(title, content, closeFavoriteWindow);

                    App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -SpriteStudio.Define.ObjectSpace * 2.0f, 0.6f, false);
                    App.Control.FadeOut(Color.black, 0.2f);

                    m_Step = EStep.WINDOW;
                }
            }

            /// <summary>
            /// If this is already the home character, only an info window opens. Otherwise a yes/no
            /// window opens, and the request waits in m_Callback until closeSelectWindow runs with
            /// a yes.
            /// </summary>
            private void tapHomeChara()
            {
                Control.DisableButton();

                if(m_bHomeChara)
                {
                    string title = getMessage(112);
                    string content = getMessage(113);

                    App.MenuCommonControl.OpenWindow(title, content, closeWindow);
                }
                else
                {
                    string title = getMessage(110);
                    string content = string.Format(getMessage(111), getDBMessage(DBMessageDefine.ECategory.CHARA_NAME, m_Data.chara_id));
                    
                    App.MenuCommonControl.OpenSelectWindow(title, content, closeSelectWindow);

                    // Home and profile share m_Callback and closeSelectWindow, so the lambda
                    // stored last decides which request a yes sends.
                    m_Callback = (action) => Control.RequestHomeChara(action);
                    m_bReserveHomeChara = true;
                }

                // The fade darkens the layer behind the window. closeWindow and closeSelectWindow
                // fade back in.
                App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -SpriteStudio.Define.ObjectSpace * 2.0f, 0.6f, false);
                App.Control.FadeOut(Color.black, 0.2f);

                m_Step = EStep.WINDOW;
            }

            /// <summary>
            /// Same pattern as tapHomeChara, but for the profile character and its own messages and
            /// request.
            /// </summary>
            private void tapProfileChara()
            {
                Control.DisableButton();

                if(m_bProfileChara)
                {
                    string title = getMessage(116);
                    string content = getMessage(117);

                    App.MenuCommonControl.OpenWindow(title, content, closeWindow);
                }
                else
                {
                    string title = getMessage(114);
                    string content = string.Format(getMessage(115), getDBMessage(DBMessageDefine.ECategory.CHARA_NAME, m_Data.chara_id));
                    
                    App.MenuCommonControl.OpenSelectWindow(title, content, closeSelectWindow);

                    m_Callback = (action) => Control.RequestProfileChara(action);
                    m_bReserveProfileChara = true;
                }

                App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -SpriteStudio.Define.ObjectSpace * 2.0f, 0.6f, false);
                App.Control.FadeOut(Color.black, 0.2f);

                m_Step = EStep.WINDOW;
            }

            /// <summary>
            /// Closes an info-only window: enables buttons, fades in and returns to IDLE without
            /// sending anything.
            /// </summary>
            private void closeWindow()
            {
                Control.EnableButton();

                App.Control.FadeIn(Color.black, 0.2f);

                m_Step = EStep.IDLE;
            }

            /// <summary>
            /// A yes sends the stored request with communicationEnd as its success callback. A no
            /// resets both reserve flags from what the toggles show. For example, if home was off,
            /// tapping it set the reserve to true, and cancelling sets it back to false.
            /// </summary>
            private void closeSelectWindow(bool bSelect)
            {
                Control.EnableButton();

                App.Control.FadeIn(Color.black, 0.2f);

                m_Step = EStep.IDLE;

                if(bSelect)
                {
                    m_Callback(communicationEnd);
                }
                else
                {
                    m_bReserveHomeChara = m_HomeCharaToggle.IsOn();
                    m_bReserveProfileChara = m_ProfileCharaToggle.IsOn();
                }
            }

            /// <summary>
            /// Commits both reserved flags and redraws the toggles. A new home character also
            /// stores its pic_id in the shared temporary data.
            /// </summary>
            private void communicationEnd()
            {
                m_bHomeChara = m_bReserveHomeChara;

                if(m_bHomeChara)
                {
                    m_HomeCharaToggle.On();
                    MenuBaseObj.getTemporaryData().HomeChara = m_Data.pic_id;
                }
                else
                {
                    m_HomeCharaToggle.Off();
                }

                m_bProfileChara = m_bReserveProfileChara;

                if(m_bProfileChara)
                {
                    m_ProfileCharaToggle.On();
                }
                else
                {
                    m_ProfileCharaToggle.Off();
                }

                m_bUpdateCharaList = true;
            }

            /// <summary>
            /// Only a yes sends the request to add the favorite. A no just closes the window.
            /// </summary>
            private void closeFavoriteWindow(bool bSelect)
            {
                Control.EnableButton();

                App.Control.FadeIn(Color.black, 0.2f);

                m_Step = EStep.IDLE;

                if(bSelect)
                {
                    Control.RequestFavoriteChara(true, favoriteSuccess);
                }
            }

            /// <summary>
            /// Flips the toggle after the server accepts the change, so the displayed state
            /// reverses the state that was sent.
            /// </summary>
            private void favoriteSuccess()
            {
                if(m_FavoriteToggle.IsOn())
                {
                    m_FavoriteToggle.Off();
                }
                else
                {
                    m_FavoriteToggle.On();
                }

                m_bUpdateCharaList = true;
            }

            /// <summary>
            /// Plays the open animation and starts the chain frameInDetail, then waitDetail, then
            /// frameOutDetail, which exec runs through m_PowerUpDetailCallback.
            /// </summary>
            private void tapPowerUpDetailButton()
            {
                m_PowerUpDetailTask.PlayAnimation(0);
                Control.DisableButton();
                m_PowerUpDetailCallback = frameInDetail;
                m_Step = EStep.POWERUP_DETAIL;
            }

            /// <summary>
            /// Waits for the open animation to end before accepting taps to close.
            /// </summary>
            private void frameInDetail()
            {
                if(m_PowerUpDetailTask.IsPlaying())
                {
                    return;
                }
                m_PowerUpDetailCallback = waitDetail;
            }

            private void waitDetail()
            {
                // A tap outside the detail panel's bounding box plays close animation 1. Taps
                // inside it are ignored.
                if(isPushKey(EInputKey.TAP) && !m_PowerUpDetailTask.IsTapBoundingBox())
                {
                    m_PowerUpDetailTask.PlayAnimation(1);
                    m_PowerUpDetailCallback = frameOutDetail;
                }
            }

            /// <summary>
            /// After the close animation ends, resets the detail button, enables buttons and
            /// returns to IDLE.
            /// </summary>
            private void frameOutDetail()
            {
                if(m_PowerUpDetailTask.IsPlaying())
                {
                    return;
                }
                m_PowerUpDetailButtonTask.Reset();
                Control.EnableButton();
                m_Step = EStep.IDLE;
            }

            private string getDateString(int iTime)
            {
                System.DateTime date = Common.Utility.UnixTimeToDateTime(iTime);
                // Minutes are padded to two digits and the other fields are not. For example 3
                // July 09:05 prints as "7/3 9:05".
                return string.Format("{0}/{1} {2}:{3:D2}", date.Month, date.Day, date.Hour, date.Minute);
            }
        }

        //==========================================================
        // プロフィール
        //==========================================================
        private class Profile : FrameTask.Base
        {
            protected override int getChangeButtonPartNo()
            {
                return 4;
            }

            protected override int getBackButtonPartNo()
            {
                return 3;
            }

            protected override int getCharaPartNo()
            {
                return 5;
            }

            private MenuBaseTask.CommonButtonTask   m_VoiceButton;
            /// <summary>
            /// Nullable because limited data has no profile. In that case startUp returns before
            /// filling any texts.
            /// </summary>
            private SCharaProfile?                  m_Data;
            private int                             m_iUniqueId;
            private VoiceList                       m_Voice;

            public Profile(GameObject parentGameObject, MenuBaseTask.MenuPartTask nullTask, MenuBaseTask.CommonButtonTask changeButtonTask, MenuBaseTask.CommonBackButtonTask backButtonTask, MenuBaseTask.CommonButtonTask voiceButtonTask) : base(parentGameObject, "profile", nullTask, changeButtonTask, backButtonTask)
            {
                m_VoiceButton = voiceButtonTask;
            }

            public void SetData(SCharaProfile? data, int iUniqueId)
            {
                m_Data = data;
                m_iUniqueId = iUniqueId;
            }

            public void SetVoiceData(VoiceList voice)
            {
                m_Voice = voice;
            }

            /// <summary>
            /// Attaches the voice button to part 7 and keeps part 1 of this layout hidden.
            /// </summary>
            protected override void init()
            {
                MenuBaseTask.MenuPartTask nullTask = getNullTask();

                m_VoiceButton.SetParentGameObject(nullTask.GetPartGameObject(7), Vector3.zero);

                nullTask.GetPartGameObject(1).SetActive(false);
            }

            protected override void startUp()
            {
                // With no profile data, the frame-in pose, the texts and the voice button are all
                // left untouched.
                if(m_Data == null)
                {
                    return;
                }

                MenuBaseTask.MenuPartTask nullTask = getNullTask();

                // Unique ids from 10000 up to 19999 hide part 11, and any other id shows it.
                if(m_iUniqueId >= 10000 && m_iUniqueId < 20000)
                {
                    nullTask.GetPartGameObject(11).SetActive(false);
                }
                else
                {
                    nullTask.GetPartGameObject(11).SetActive(true);
                }

                nullTask.SetText(8, getDBMessage(DBMessageDefine.ECategory.CHARA, m_iUniqueId));
                nullTask.SetText(9, string.Format(getMessage(108), getDBMessage(DBMessageDefine.ECategory.ILLUSTRATOR, m_Data.Value.illustrator_id)));
                nullTask.SetText(10, string.Format(getMessage(109), getDBMessage(DBMessageDefine.ECategory.CV, m_Data.Value.cv_id)));

                // The voice button is shown only when a voice list was loaded, so exec's use of
                // m_Voice happens only when a list is present.
                if(m_Voice != null)
                {
                    m_VoiceButton.SetActiveGameObject(true);
                }
                else
                {
                    m_VoiceButton.SetActiveGameObject(false);
                }

                nullTask.SetText(14, string.Format(getMessage(105), m_Data.Value.birth_month, m_Data.Value.birth_day));
                nullTask.SetText(15, string.Format(getMessage(106), getDBMessage(DBMessageDefine.ECategory.STELLA, m_Data.Value.stella_id)));
                nullTask.SetText(16, string.Format(getMessage(107), m_Data.Value.age));

                // Profile starts paused at the start of frame-in; FrameTask.startUp also does this
                // for the panel that is not current.
                FrameIn();
                nullTask.PauseAnimation();
                nullTask.ForceUpdate();
            }

            /// <summary>
            /// Resets the voice button on each tap so the next tap is counted again, then plays a
            /// voice from the list.
            /// </summary>
            protected override void exec()
            {
                if(m_VoiceButton.IsTap())
                {
                    m_VoiceButton.Reset();
                    playVoice(m_Voice.GetData());
                }
            }
        }

        /// <summary>
        /// Resource getter from the outer menu, used to fetch the background texture in startUp.
        /// </summary>
        private System.Func<ResourceDefine.ECategory, int, Object>          m_GetResourceFunction;
        /// <summary>
        /// m_aMenu and m_aCharaTask are both indexed by EMenu, so panel i always shows the
        /// character task i.
        /// </summary>
        private Base[]                                                      m_aMenu;
        private EMenu                                                       m_Current;
        private List<MenuBaseTask.MenuPartTask>                             m_CopyList;
        private CharaTask[]                                                 m_aCharaTask;
        private int                                                         m_iCharaId;
        private int                                                         m_iBgId;
        private EStep                                                       m_Step;

        /// <summary>
        /// Set to true by the full-data SetData and false by the limited one, so the tutorial can
        /// only open for full data.
        /// </summary>
        private bool                                                        m_bEnableTutorial = true;

        public FrameTask(System.Func<ResourceDefine.ECategory, int, Object> getResourceFunction) : base()
        {
            m_GetResourceFunction = getResourceFunction;
        }

        public void SetCharaId(int iCharaId)
        {
            m_iCharaId = iCharaId;
        }

        /// <summary>
        /// Full data also carries the profile, which goes to the Profile panel with the character
        /// id.
        /// </summary>
        public void SetData(FullCharaDetails data, int iBgId)
        {
            m_iBgId = iBgId;
            m_bEnableTutorial = true;
            ((Status)m_aMenu[(int)EMenu.STATUS]).SetData(data);
            ((Profile)m_aMenu[(int)EMenu.PROFILE]).SetData(data.profile, (int)data.chara_id);
        }

        /// <summary>
        /// Limited data gives Profile a null profile and id 0, so Profile.startUp leaves that panel
        /// unfilled.
        /// </summary>
        public void SetData(CharaDetails data, int iBgId)
        {
            m_iBgId = iBgId;
            m_bEnableTutorial = false;
            ((Status)m_aMenu[(int)EMenu.STATUS]).SetData(data);
            ((Profile)m_aMenu[(int)EMenu.PROFILE]).SetData(null, 0);
        }

        public void SetVoiceData(VoiceList voice)
        {
            ((Profile)m_aMenu[(int)EMenu.PROFILE]).SetVoiceData(voice);
        }

        /// <summary>
        /// Creates both character tasks for the id set by SetCharaId. This must run before startUp,
        /// which indexes m_aCharaTask.
        /// </summary>
        public void GetReady()
        {
            m_aCharaTask = new CharaTask[2];

            m_aCharaTask[0] = addTask(new CharaTask(m_iCharaId));
            m_aCharaTask[1] = addTask(new CharaBTask(m_iCharaId));
        }

        /// <summary>
        /// Releases each character resource through the caller's release function, removes the
        /// tasks, clears the voice list and removes the background texture from material 0 of the
        /// content mesh.
        /// </summary>
        public void CleanUp(System.Action<ResourceDefine.ECategory, int> releaseFunction)
        {
            // m_aCharaTask is null after the first cleanup, so a second call returns here.
            if(m_aCharaTask == null)
            {
                // 2回目の読み込み, 2回目のCleanUpはスルー。
                return;
            }

            int iLen = m_aCharaTask.Length;
            for(int i = 0; i < iLen; i++)
            {
                releaseFunction(m_aCharaTask[i].GetLoadDataCategory(), m_aCharaTask[i].GetId());
                removeTask(m_aCharaTask[i]);
                m_aCharaTask[i] = null;
            }
            m_aCharaTask = null;

            ((Profile)m_aMenu[(int)EMenu.PROFILE]).SetVoiceData(null);

            // Renderer.materials returns the renderer's own material instances, so setting
            // mainTexture on element 0 changes what this mesh draws.
            MeshRenderer meshRenderer = getContentTask(0).GetGameObject().GetComponent<MeshRenderer>();
            Material[] materials = meshRenderer.materials;

            materials[0].mainTexture = null;
        }

        public bool IsUpdateCharaList()
        {
            return ((Status)m_aMenu[(int)EMenu.STATUS]).IsUpdateCharaList();
        }

        public void EnableToggle()
        {
            ((Status)m_aMenu[(int)EMenu.STATUS]).EnableToggle();
        }

        public void DisableToggle()
        {
            ((Status)m_aMenu[(int)EMenu.STATUS]).DisableToggle();
        }

        /// <summary>
        /// The screen ends when the back button of the current panel is tapped.
        /// </summary>
        public bool IsEnd()
        {
            return m_aMenu[(int)m_Current].IsTapBackButton();
        }

        /// <summary>
        /// Returns false before GetReady. Otherwise returns true while any character task is not
        /// yet active, and the outer isReady treats true as still waiting.
        /// </summary>
        public bool IsReady()
        {
            if(m_aCharaTask == null)
            {
                return false;
            }

            foreach(CharaTask task in m_aCharaTask)
            {
                if(!task.IsActive())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds both panels and then scales content 0 so its bounds fill the base screen size.
        /// </summary>
        protected override void initialize()
        {
            m_CopyList = new List<MenuBaseTask.MenuPartTask>();

            m_aMenu = new Base[(int)EMenu.TOTAL];
            createStatus();
            createProfile();

            MenuBaseTask.MenuPartTask content = getContentTask(0);
            Vector3[] aWorldBounds = content.GetWorldBounds(0);
            // Bounds points 0 and 2 give the width and height. For example, bounds 640 wide with a
            // base width of 1280 give an x scale of 2.
            Vector3 scale = new Vector3(AppSystem.Define.ScreenBaseWidth / Mathf.Abs(aWorldBounds[2].x - aWorldBounds[0].x),
                                        AppSystem.Define.ScreenBaseHeight / Mathf.Abs(aWorldBounds[2].y - aWorldBounds[0].y) ,
                                        1.0f);
            
            content.SetScale(scale);
        }

        /// <summary>
        /// Starts on STATUS. Each panel is activated, paired with its character task and started.
        /// The panel that is not current is posed at the start of frame-in and paused, and its
        /// character alpha follows that pose.
        /// </summary>
        protected override void startUp()
        {
            m_Current = EMenu.STATUS;

            int iLen = (int)EMenu.TOTAL;

            for(int i = 0; i < iLen; i++)
            {
                Base task = m_aMenu[i];

                task.SetActiveGameObject(true);
                // Requires GetReady to have filled m_aCharaTask with as many tasks as EMenu.TOTAL.
                m_aCharaTask[i].SetActiveGameObject(true);
                task.SetChara(m_aCharaTask[i]);
                task.StartUp();

                if(i != (int)m_Current)
                {
                    task.FrameIn();
                    task.PauseAnimation();
                    task.ForceUpdateColor();
                }
            }

            MeshRenderer meshRenderer = getContentTask(0).GetGameObject().GetComponent<MeshRenderer>();
            Material[] materials = meshRenderer.materials;

            // The background texture comes from the MENUBG resource picked by rarity, which the
            // outer preparation has loaded.
            materials[0].mainTexture = (Texture)m_GetResourceFunction(ResourceDefine.ECategory.MENUBG, m_iBgId);

            m_Step = EStep.IDLE;
        }

        protected override void menuStart()
        {
            // Runs only when full data was set and the stored flag is still 0. The flag is written
            // first, so the window opens at most once.
            if(m_bEnableTutorial && App.Control.GetPrefs(c_m_PrefsKey, 0) == 0)
            {
                App.Control.SetPrefs(c_m_PrefsKey, 1);
                App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -SpriteStudio.Define.ObjectSpace * 2.0f, 0.6f, false);
                App.Control.FadeOut(Color.black, 0.2f);

                string title = getMessage(256);
                string content = getMessage(247);

                App.MenuCommonControl.OpenWindow(title, content, closeTutorialWindow);
                Control.DisableButton();
                m_Step = EStep.TUTORIAL;
            }
        }

        /// <summary>
        /// A change-button tap plays frame-out on the current panel. When it ends, the current
        /// panel switches and frame-in plays. When frame-in ends, buttons are enabled again. During
        /// both animations the character alpha follows the panel every frame.
        /// </summary>
        protected override void exec()
        {
            switch(m_Step)
            {
            case EStep.IDLE:
                if (m_aMenu[(int)m_Current].IsTapChangeButton())
                {
                    frameOut();
                }
                break;

            case EStep.FRAME_OUT:
                if(m_aMenu[(int)m_Current].IsPlaying())
                {
                    m_aMenu[(int)m_Current].UpdateColor();
                }
                else
                {
                    m_aMenu[(int)m_Current].ForceUpdateColor();

                    // XOR with PROFILE (1) swaps the index: STATUS 0 becomes 1 and PROFILE 1
                    // becomes 0.
                    m_Current ^= EMenu.PROFILE;

                    frameIn();

                    m_aMenu[(int)m_Current].ForceUpdateColor();
                }
                break;

            case EStep.FRAME_IN:
                if(m_aMenu[(int)m_Current].IsPlaying())
                {
                    m_aMenu[(int)m_Current].UpdateColor();
                }
                else
                {
                    m_aMenu[(int)m_Current].ForceUpdateColor();

                    EnableButton();

                    m_Step = EStep.IDLE;
                }
                break;
            }
        }

        /// <summary>
        /// Copied buttons live in m_CopyList and not inside the panels, so they are shown and
        /// hidden here next to both panels.
        /// </summary>
        protected override void show(bool bFlag)
        {
            foreach(MenuBaseTask.MenuPartTask task in m_CopyList)
            {
                task.Show(bFlag);
            }

            for(int i = 0; i < (int)EMenu.TOTAL; i++)
            {
                m_aMenu[i].Show(bFlag);
            }
        }

        protected override int getLoadDataIndex()
        {
            return MenuDefine.ECharaDetailScene.LOADDATA_INDEX;
        }

        /// <summary>
        /// Chooses the task class for the layout parts this screen drives. The casts in
        /// createStatus and createProfile depend on these choices.
        /// </summary>
        protected override ContentTask createContentTask(int iAnimationIndex)
        {
            switch(iAnimationIndex)
            {
            case MenuDefine.ECharaDetailScene.PROFILE_VOICE_BUTTON:
                return addButtonTask(new MenuBaseTask.CommonButtonTask());
            case MenuDefine.ECharaDetailScene.FAVORITE_TOGGLE:
            case MenuDefine.ECharaDetailScene.FAVORITE_HOME_CHARA_TOGGLE:
            case MenuDefine.ECharaDetailScene.FAVORITE_PROFILE_CHARA_TOGGLE:
                return addButtonTask(new ToggleTask());
            // The RARITY index is built as a StardustBoardTask, which createStatus then uses as
            // the stardust board.
            case MenuDefine.ECharaDetailScene.RARITY:
                return new StardustBoardTask();
            case MenuDefine.ECharaDetailScene.POWERUP_BUTTON:
                return addButtonTask(new PowerUpDetailButtonTask());
            default:
                return base.createContentTask(iAnimationIndex);
            }
        }

        /// <summary>
        /// Status gets a change button labelled with message 83, its own back button, and the
        /// content tasks for its boards, toggles and power-up parts.
        /// </summary>
        private void createStatus()
        {
            m_aMenu[(int)EMenu.STATUS] = addTask(new Status(getGameObject(), getContentTask(MenuDefine.ECharaDetailScene.MENU_STATUS_NULL),
                                                             copyChangeButton(getMessage(83)),
                                                             copyBackButton(),
                                                             getContentTask(MenuDefine.ECharaDetailScene.OVERLAP_BOARD),
                                                             (ToggleTask)getContentTask(MenuDefine.ECharaDetailScene.FAVORITE_TOGGLE),
                                                             (ToggleTask)getContentTask(MenuDefine.ECharaDetailScene.FAVORITE_HOME_CHARA_TOGGLE),
                                                             (ToggleTask)getContentTask(MenuDefine.ECharaDetailScene.FAVORITE_PROFILE_CHARA_TOGGLE),
                                                             (StardustBoardTask)getContentTask(MenuDefine.ECharaDetailScene.RARITY),
                                                             getContentTask(MenuDefine.ECharaDetailScene.POWERUP_NULL),
                                                             (PowerUpDetailButtonTask)getContentTask(MenuDefine.ECharaDetailScene.POWERUP_BUTTON)));
        }

        private void createProfile()
        {
            m_aMenu[(int)EMenu.PROFILE] = addTask(new Profile(getGameObject(), getContentTask(MenuDefine.ECharaDetailScene.MENU_PROFILE_NULL),
                                                              copyChangeButton(getMessage(82)),
                                                              copyBackButton(),
                                                              (MenuBaseTask.CommonButtonTask)getContentTask(MenuDefine.ECharaDetailScene.PROFILE_VOICE_BUTTON)));
        }

        /// <summary>
        /// Each panel gets its own copy of the common button: registered for input, styled
        /// PURPLE_S, labelled and started hidden.
        /// </summary>
        private MenuBaseTask.CommonButtonTask copyChangeButton(string str)
        {
            MenuBaseTask.CommonButtonTask task = addButtonTask(new ChangeButtonTask());

            App.MenuCommonControl.CopyButton(task, -1, ECommonButtonType.PURPLE_S);

            addTask(task);
            task.Initialize();
            task.SetText(str);
            // Hidden at first and added to m_CopyList so show() controls it together with the
            // panels.
            task.Show(false);
            m_CopyList.Add(task);

            return task;
        }

        /// <summary>
        /// Same pattern as copyChangeButton, using the RED_S style and message 80.
        /// </summary>
        private MenuBaseTask.CommonBackButtonTask copyBackButton()
        {
            MenuBaseTask.CommonBackButtonTask task = addButtonTask(new MenuBaseTask.CommonBackButtonTask());

            App.MenuCommonControl.CopyButton(task, -1, ECommonButtonType.RED_S);

            addTask(task);
            task.Initialize();
            task.SetText(getMessage(80));
            task.Show(false);
            m_CopyList.Add(task);

            return task;
        }

        /// <summary>
        /// Undoes menuStart's tutorial fade and button lock and returns to IDLE.
        /// </summary>
        private void closeTutorialWindow()
        {
            Control.EnableButton();
            App.Control.FadeIn(Color.black, 0.2f);

            m_Step = EStep.IDLE;
        }

        /// <summary>
        /// Buttons stay disabled from frame-out until exec finishes frame-in.
        /// </summary>
        private void frameIn()
        {
            m_aMenu[(int)m_Current].FrameIn();
            m_Step = EStep.FRAME_IN;
            DisableButton();
        }

        private void frameOut()
        {
            m_aMenu[(int)m_Current].FrameOut();
            m_Step = EStep.FRAME_OUT;
            DisableButton();
        }
    }

    //==========================================================
    // 宣言
    //==========================================================
    private FrameTask                           m_FrameTask = null;
    /// <summary>
    /// Which of these is set decides the request in getReady: a friend id means the other user's
    /// data, m_iNo other than -1 means gacha data, and anything else means the player's own data.
    /// </summary>
    private string                              m_FriendId = null;
    private int                                 m_iUniqueId;
    private int                                 m_iNo;
    /// <summary>
    /// -1 means no voice list is held. preparation sets it to the unique id when one was loaded,
    /// and cleanUp releases it and resets it.
    /// </summary>
    private int                                 m_iVoiceId = -1;
    /// <summary>
    /// The current network object. isReady and exec poll it until it ends.
    /// </summary>
    private ObjBase                             m_NetworkObj = null;
    /// <summary>
    /// Remember whether MyPage's category and status panels were visible, so cleanUp shows only the
    /// ones this screen hid.
    /// </summary>
    private bool                                m_bShowCategory = false;
    private bool                                m_bShowStatus = false;
    private int                                 m_iRarity;
    private EStep                               m_Step;

    //---------------------------------
    // 初期化処理
    //---------------------------------
    protected override string getObjName()
    {
        return "MenuCharaDetail";
    }

    /// <summary>
    /// Registers this instance with the static Control so the nested panels can reach its request
    /// and button methods.
    /// </summary>
    protected override void initialize()
    {
        m_FrameTask = addMenuTask(new FrameTask(getResource));
        // Pushes the screen one ObjectSpace step along z.
        getGameObject().transform.localPosition = new Vector3(0.0f, 0.0f, SpriteStudio.Define.ObjectSpace * 1.0f);
        Control.SetInstance(this);
    }

    /// <summary>
    /// Friend path: enables toggles and clears m_iNo so getReady sends the other-user request.
    /// </summary>
    public void SetData(string friendId, int iUniqueId, int iCharaId)
    {
        m_FriendId = friendId;
        m_iUniqueId = iUniqueId;
        m_FrameTask.SetCharaId(iCharaId);
        m_FrameTask.EnableToggle();
        m_iNo = -1;
    }

    /// <summary>
    /// Gacha path: clears the friend id, disables toggles and keeps the number, so getReady sends
    /// the gacha request when iNo is not -1.
    /// </summary>
    public void SetData(int iUniqueId, int iCharaId, int iNo)
    {
        m_FriendId = null;
        m_iUniqueId = iUniqueId;
        m_FrameTask.SetCharaId(iCharaId);
        m_FrameTask.DisableToggle();
        m_iNo = iNo;
    }

    /// <summary>
    /// Each Request method disables buttons and starts a request. exec enables them again once the
    /// network object ends, and the end callback runs on success.
    /// </summary>
    public void RequestFavoriteChara(bool bEnable, System.Action endCallback)
    {
        DisableButton();

        m_NetworkObj = requestCommunication(new CommunicationFavorite(m_iUniqueId, bEnable, endCallback));

        m_Step = EStep.COMMUNICATION;
    }

    public void RequestHomeChara(System.Action endCallback)
    {
        DisableButton();

        m_NetworkObj = requestCommunication(new CommunicationHomeChara(m_iUniqueId, endCallback));

        m_Step = EStep.COMMUNICATION;
    }

    public void RequestProfileChara(System.Action endCallback)
    {
        DisableButton();

        m_NetworkObj = requestCommunication(new CommunicationProfileChara(m_iUniqueId, endCallback));

        m_Step = EStep.COMMUNICATION;
    }

    //---------------------------------
    // 開始処理
    //---------------------------------
    protected override void start()
    {
        // Hides the category and status panels while this screen is open and remembers what was
        // visible.
        m_bShowCategory = App.MyPage.Control.IsShowCategory();

        if(m_bShowCategory)
        {
            App.MyPage.Control.ShowCategory(false);
        }

        m_bShowStatus = App.MyPage.Control.IsShowStatus();

        if(m_bShowStatus)
        {
            App.MyPage.Control.ShowStatus(false);
        }

        m_NetworkObj = null;
        m_Step = EStep.IDLE;
    }

    //---------------------------------
    // 終了確認処理
    //---------------------------------
    public override bool IsEnd()
    {
        return m_FrameTask.IsEnd();
    }

    //---------------------------------
    // 実行処理
    //---------------------------------
    protected override void exec()
    {
        // The only work here is waiting for a change request to end, then enabling buttons again.
        switch(m_Step)
        {
        case EStep.COMMUNICATION:
            if(m_NetworkObj.IsEnd())
            {
                EnableButton();
                m_Step = EStep.IDLE;
            }
            break;
        }
    }

    //---------------------------------
    // 終了時の後片付け
    //---------------------------------
    protected override void cleanUp()
    {
        // Releases the voice list, the character resources, and through MENUBG the background,
        // then restores the hidden panels and refreshes the list if any change succeeded.
        if(m_iVoiceId != -1)
        {
            releaseResource(ResourceDefine.ECategory.PROFILEVOICELIST, m_iVoiceId);
            m_iVoiceId = -1;
        }

        // Called before the list check; FrameTask.CleanUp leaves Status's refresh flag unchanged,
        // so IsUpdateCharaList still reads it afterwards.
        m_FrameTask.CleanUp(releaseResource);

        if(m_bShowCategory)
        {
            App.MyPage.Control.ShowCategory(true);
        }

        if(m_bShowStatus)
        {
            App.MyPage.Control.ShowStatus(true);
        }

        if(m_FrameTask.IsUpdateCharaList())
        {
            App.MyPage.Control.UpdateExpulsionCharaList();
        }

        // getMenuBGId recomputes the same id from m_iRarity, so it matches the background loaded
        // in preparation.
        releaseResource(ResourceDefine.ECategory.MENUBG, getMenuBGId());

        MenuObj.unloadAssets();
    }

    //---------------------------------
    // 終了時の処理
    //---------------------------------
    protected override void onDestroy()
    {
        Control.SetInstance(null);
    }

    //---------------------------------
    // 準備待ちチェック
    //---------------------------------
    protected override bool isReady()
    {
        // Returns true, meaning still waiting, while the voice list or messages are loading, while
        // a character task is not active, or while the details request has not ended.
        if(isLoading(ResourceDefine.ECategory.PROFILEVOICELIST))
        {
            return true;
        }
        if(isLoadingDBMessage())
        {
            return true;
        }
        if(m_FrameTask.IsReady())
        {
            return true;
        }
        // Without a request in progress there is nothing more to wait for.
        if(m_NetworkObj == null)
        {
            return false;
        }

        return (m_NetworkObj.IsEnd() ? false : true);
    }

    //---------------------------------
    // 準備処理
    //---------------------------------
    protected override void getReady()
    {
        m_FrameTask.GetReady();

        // Only one details request is sent. Its success callback stores the rarity and hands the
        // data to FrameTask.
        if(m_FriendId != null)
        {
            m_NetworkObj = requestCommunication(new CommunicationLimitData(successGetLimitData, m_FriendId, m_iUniqueId));
        }
        else if(m_iNo != -1)
        {
            m_NetworkObj = requestCommunication(new CommunicationGachaCharaData(successGetGachaCharaData, m_iNo));
        }
        else
        {
            m_NetworkObj = requestCommunication(new CommunicationData(successGetData, m_iUniqueId));
        }

        loadDBMessage(DBMessageDefine.ECategory.CHARA_NAME);
        loadDBMessage(DBMessageDefine.ECategory.CHARA);
        loadDBMessage(DBMessageDefine.ECategory.STELLA);
        loadDBMessage(DBMessageDefine.ECategory.CV);
        loadDBMessage(DBMessageDefine.ECategory.ILLUSTRATOR);
        // Message categories 6, 7 and 12 are loaded by their raw numbers.
        loadDBMessage(6);
        loadDBMessage(7);
        loadDBMessage(12);
        loadDBMessage(DBMessageDefine.ECategory.SCL_ABI);

        // The voice list is loaded only if resource info exists for this unique id; preparation
        // checks the same condition.
        if(isExistsResourceInfo(ResourceDefine.ECategory.PROFILEVOICELIST, m_iUniqueId))
        {
            loadResource(null, ResourceDefine.ECategory.PROFILEVOICELIST, m_iUniqueId);
        }
    }

    //---------------------------------
    // 後処理
    //---------------------------------
    protected override void preparation()
    {
        // Passes the voice list, or null when none exists, to the Profile panel, and records its
        // id for release.
        VoiceList data = null;

        m_iVoiceId = -1;
        if(isExistsResourceInfo(ResourceDefine.ECategory.PROFILEVOICELIST, m_iUniqueId))
        {
            data = getResource(ResourceDefine.ECategory.PROFILEVOICELIST, m_iUniqueId) as VoiceList;
            m_iVoiceId = m_iUniqueId;
        }

        m_FrameTask.SetVoiceData(data);

        // The background depends on m_iRarity, so the details response must have arrived before
        // this runs.
        loadResource(null, ResourceDefine.ECategory.MENUBG, getMenuBGId());
    }

    /// <summary>
    /// Preparation continues while the background is still loading.
    /// </summary>
    protected override bool isPreparation()
    {
        return isLoading(ResourceDefine.ECategory.MENUBG);
    }

    /// <summary>
    /// All three success callbacks store the rarity first, then pass the data with the background
    /// id derived from it.
    /// </summary>
    private void successGetData(FullCharaDetails data)
    {
        m_iRarity = data.rarity;
        m_FrameTask.SetData(data, getMenuBGId());
    }

    private void successGetLimitData(CharaDetails data)
    {
        m_iRarity = data.rarity;
        m_FrameTask.SetData(data, getMenuBGId());
    }

    private void successGetGachaCharaData(FullCharaDetails data)
    {
        m_iRarity = data.rarity;
        m_FrameTask.SetData(data, getMenuBGId());
    }

    /// <summary>
    /// Maps rarity to one of three backgrounds. N gives DETAIL00; R, RP, HR and HRP give DETAIL01;
    /// any other rarity gives DETAIL02.
    /// </summary>
    private int getMenuBGId()
    {
        int iMenuBGId;

        switch((Define.ERarity)m_iRarity)
        {
        case Define.ERarity.N:
            iMenuBGId = (int)ResourceDefine.EIndexMenuBG.DETAIL00;
            break;
        case Define.ERarity.R:
        case Define.ERarity.RP:
        case Define.ERarity.HR:
        case Define.ERarity.HRP:
            iMenuBGId = (int)ResourceDefine.EIndexMenuBG.DETAIL01;
            break;
        default:
            iMenuBGId = (int)ResourceDefine.EIndexMenuBG.DETAIL02;
            break;
        }
        return iMenuBGId;
    }

    /// <summary>
    /// Each fetch request forwards its typed response to the callback given at creation.
    /// </summary>
    private class CommunicationData : ReqGetCharaDetails
    {
        private System.Action<FullCharaDetails>                 m_Callback;

        public CommunicationData(System.Action<FullCharaDetails> callback, int iUniqueId) : base(iUniqueId)
        {
            m_Callback = callback;
        }

        protected override void successFunc()
        {
            m_Callback(this.GetResponseData<FullCharaDetails>());
        }
    }

    private class CommunicationLimitData : ReqGetOtherUserCharaDetails
    {
        private System.Action<CharaDetails>                     m_Callback;

        public CommunicationLimitData(System.Action<CharaDetails> callback, string userId, int iUniqueId) : base(userId, iUniqueId)
        {
            m_Callback = callback;
        }

        protected override void successFunc()
        {
            m_Callback(this.GetResponseData<CharaDetails>());
        }
    }

    private class CommunicationGachaCharaData : ReqGetGachaGetCharaDetails
    {
        private System.Action<FullCharaDetails>                 m_Callback;

        public CommunicationGachaCharaData(System.Action<FullCharaDetails> callback, int iNo) : base(iNo)
        {
            m_Callback = callback;
        }

        protected override void successFunc()
        {
            m_Callback(this.GetResponseData<FullCharaDetails>());
        }
    }

    /// <summary>
    /// On success it updates MyPage's favorite flag for this character before running the panel
    /// callback.
    /// </summary>
    private class CommunicationFavorite : ReqSetFavoriteChara
    {
        int                                                     m_iUniqueId;
        bool                                                    m_bEnable;
        System.Action                                           m_EndCallback;

        public CommunicationFavorite(int iUniqueId, bool bEnable, System.Action endCallback) : base(iUniqueId, bEnable)
        {
            m_iUniqueId = iUniqueId;
            m_bEnable = bEnable;
            m_EndCallback = endCallback;
        }

        /// <summary>
        /// The list flag is updated before the callback, so the MyPage data already changed when
        /// Status flips the toggle.
        /// </summary>
        protected override void successFunc()
        {
            App.MyPage.Control.UpdateFavoriteCharaFlag(m_iUniqueId, m_bEnable);
            m_EndCallback();
        }
    }

    private class CommunicationHomeChara : ReqChangeHomeChara
    {
        int                                                     m_iUniqueId;
        System.Action                                           m_EndCallback;

        public CommunicationHomeChara(int iUniqueId, System.Action endCallback) : base(iUniqueId)
        {
            m_iUniqueId = iUniqueId;
            m_EndCallback = endCallback;
        }

        protected override void successFunc()
        {
            App.MyPage.Control.UpdateHomeCharaFlag(m_iUniqueId);
            // Stores the returned home status in the shared temporary data along with the home
            // flag update.
            MenuBaseObj.getTemporaryData().HomeCharaAnimation = GetResponseData<ChangeHomeResult>().home_status;
            m_EndCallback();
        }
    }

    private class CommunicationProfileChara : ReqChangeMainChara
    {
        int                                                     m_iUniqueId;
        System.Action                                           m_EndCallback;

        public CommunicationProfileChara(int iUniqueId, System.Action endCallback) : base(iUniqueId)
        {
            m_iUniqueId = iUniqueId;
            m_EndCallback = endCallback;
        }

        protected override void successFunc()
        {
            App.MyPage.Control.UpdateProfileCharaFlag(m_iUniqueId);
            m_EndCallback();
        }
    }

    /// <summary>
    /// Static bridge to the current MenuCharaDetail, set in initialize and cleared in onDestroy.
    /// The nested panel classes call it instead of holding a reference.
    /// </summary>
    private static class Control
    {
        /// <summary>
        /// Only one instance is held, so creating a second screen replaces the first one here.
        /// </summary>
        private static MenuCharaDetail s_m_Instance;

        public static void SetInstance(MenuCharaDetail instance)
        {
            s_m_Instance = instance;
        }

        public static void RequestFavoriteChara(bool bEnable, System.Action endCallback)
        {
            s_m_Instance.RequestFavoriteChara(bEnable, endCallback);
        }

        public static void RequestHomeChara(System.Action endCallback)
        {
            s_m_Instance.RequestHomeChara(endCallback);
        }

        public static void RequestProfileChara(System.Action endCallback)
        {
            s_m_Instance.RequestProfileChara(endCallback);
        }

        public static void EnableButton()
        {
            s_m_Instance.EnableButton();
        }

        public static void DisableButton()
        {
            s_m_Instance.DisableButton();
        }
    }
}
}
