/*
 * Drives two player-side parts of the battle menu: a commander that slides party members across a
 * row of position objects during a member change, and a looping board of status tiles that the
 * user drags or steps with arrows to pick which three characters fight. While its step is CHANGE,
 * the commander moves every player in its move list at a fixed speed. Each player advances through
 * change, drop, hidden and enter states as it crosses drop lines and exit points. When the wait
 * runs out and animations have finished, battle members participate and the rest leave. The board
 * holds the roster twice as a doubly linked chain of tiles: dragging shifts every tile and wraps
 * tiles from one end to the other, and on release the chain snaps to the grid and reports the
 * fourth to sixth tiles through the battle member callback. startUp relies on the tiles built in
 * awake, and Start ends the introduction step.
 */
using System.Collections.Generic;

using UnityEngine;

namespace App.Game
{
	public partial class Menu : MenuObj
	{
		// ============================================================
		// キャラ
		// ============================================================
		private partial class Chara : MenuObj
		{
			private partial class PlayerChief : Chief
			{
			    // ============================================================
			    // 指揮官
			    // ============================================================
			    private partial class PlayerCommander : Commander
			    {
			        /// <summary>
			        /// Commander steps. exec runs change() only for CHANGE and hands every other
			        /// step to the base class.
			        /// </summary>
			        private enum EStep
			        {
			            ACTIVE = 0, // 確定
			            CHANGE, // 変更
			        }

			        /// <summary>
			        /// Every member this commander creates is of this kind, and its unit is treated
			        /// as a Player.
			        /// </summary>
			        private class BattleMember : Member
			        {
			            public BattleMember()
			            {
			            }

			            /// <summary>
			            /// Does nothing while no unit is set; otherwise forwards the call to the
			            /// unit's attack.
			            /// </summary>
			            public void Attack()
			            {
			                if (GetUnit() == null)
			                {
			                    return;
			                }

			                GetUnit().Attack();
			            }

			            /// <summary>
			            /// Ignored without a unit; otherwise passes the direction to the unit as a
			            /// Player.
			            /// </summary>
			            public void SetFlip(int iDir)
			            {
			                if (GetUnit() == null)
			                {
			                    return;
			                }

			                (GetUnit() as Player).SetFlip(iDir);
			            }

			            /// <summary>
			            /// The base assignment runs first, then the Player's coffin is parented to
			            /// this member's position object.
			            /// </summary>
			            protected override void setUnit()
			            {
			                base.setUnit();

			                (GetUnit() as Player).SetCoffinParentGameObject(getPosition());
			            }

			            /// <summary>
			            /// The body is empty, so fainting triggers nothing for these members.
			            /// </summary>
			            protected override void faint()
			            {
			            }
			        }

			        /// <summary>
			        /// Rebuilds one member per position object with line numbers 0..n-1 in array
			        /// order, then derives the spacing, exit points and drop lines from the end
			        /// positions. At least two positions are needed, because the spacing reads
			        /// entries 0 and 1.
			        /// </summary>
			        public override void SetPosition(GameObject[] aPosition)
			        {
			            int iNum = aPosition.Length;

			            clearMember();
			            for (int i = 0; i < iNum; i++)
			            {
			                Member member = addMember();

			                member.SetPosition(aPosition[i]);
			                member.SetLineNo(i);
			            }

			            {
			                // Local x gap between the first two positions; for example, positions
			                // at x 0, 100 and 200 give 100.
			                m_fWidth = aPosition[1].transform.localPosition.x - aPosition[0].transform.localPosition.x;

			                // The left exit sits one spacing left of the first position and shares
			                // its parent, scale and layer; with the example above it is at x -100.
			                m_ExitObjectL = new GameObject("Exit");
			                m_ExitObjectL.transform.parent = aPosition[0].transform.parent;
			                m_ExitObjectL.transform.localPosition = aPosition[0].transform.localPosition + new Vector3(-m_fWidth, 0f, 0f);
			                m_ExitObjectL.transform.localScale = aPosition[0].transform.localScale;
			                m_ExitObjectL.layer = aPosition[0].layer;

			                // The right exit mirrors it one spacing past the last position, at x
			                // 300 in the example.
			                m_ExitObjectR = new GameObject("Exit");
			                m_ExitObjectR.transform.parent = aPosition[iNum - 1].transform.parent;
			                m_ExitObjectR.transform.localPosition = aPosition[iNum - 1].transform.localPosition + new Vector3(m_fWidth, 0f, 0f);
			                m_ExitObjectR.transform.localScale = aPosition[iNum - 1].transform.localScale;
			                m_ExitObjectR.layer = aPosition[iNum - 1].layer;

			                // Divides out the first position's scale so the spacing is in the exit
			                // objects' own units. Half of it, mapped through an exit's matrix,
			                // then lands halfway between that exit and its end position when the
			                // scales match. For example, scale 2 turns 100 into 50; local x 25
			                // maps to 50 parent units, so the left line sits at x -50.
			                m_fWidth *= 1f / aPosition[0].transform.localScale.x;
			                m_fDropLineL = m_ExitObjectL.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(m_fWidth * 0.5f, 0f, 0f)).x;
			                m_fDropLineR = m_ExitObjectR.transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(-m_fWidth * 0.5f, 0f, 0f)).x;
			            }
			        }

			        /// <summary>
			        /// Only CHANGE is handled here; returning skips base.exec for that frame.
			        /// </summary>
			        protected override void exec()
			        {
			            switch (m_Step)
			            {
			                case EStep.CHANGE:
			                    change();
			                    return;
			            }

			            base.exec();
			        }

			        /// <summary>
			        /// Every member this commander creates is a BattleMember.
			        /// </summary>
			        protected override Member createMember()
			        {
			            return new BattleMember();
			        }

			        /// <summary>
			        /// Per-frame body of the CHANGE step: slides the players while m_fWaitTime
			        /// counts down, then finishes the change once the wait has run out.
			        /// </summary>
			        private void change()
			        {
			            // Once the wait reaches zero it stays non-positive, so the finishing
			            // branch below repeats every frame until it completes.
			            m_fWaitTime -= Time.deltaTime;

			            if (m_fWaitTime <= 0f)
			            {
			                // Cleared when any entering or dropping player is still playing its
			                // animation; change() then returns, and the check repeats next frame
			                // with positions reset to zero again.
			                bool bWaiting = true;
			                foreach (Player player in m_MoveList)
			                {
			                    // Snaps each player back to its zero offset before the animation
			                    // check.
			                    player.SetPosition(Vector3.zero);

			                    if (player.IsEnter() || player.IsDrop())
			                    {
			                        if (player.IsAnimationPlaying())
			                        {
			                            bWaiting = false;
			                        }
			                    }
			                }

                            if (!bWaiting)
                            {
                                return;
                            }

			                // Battle members join, with their attack timer cleared when
			                // m_bClearAttackTime is set. Every other player leaves and is handed
			                // the parent of this commander's game object.
			                foreach (Player player in m_MoveList)
			                {
			                    if (player.IsBattleMember())
			                    {
			                        player.Participate();

			                        if (m_bClearAttackTime)
			                        {
			                            player.ClearAttackTime();
			                        }
			                    }
			                    else
			                    {
			                        player.Leave(getGameObject().transform.parent.gameObject);
			                    }
			                }

			                // The change is done, so later frames fall through to base.exec.
			                m_Step = EStep.ACTIVE;
			                return;
			            }

			            // Horizontal step for this frame, with the direction set by the sign of
			            // m_fMoveSpeed; for example, -200 over 0.05 s moves each player 10 units
			            // left.
			            Vector2 vAdd = new Vector2(m_fMoveSpeed * Time.deltaTime, 0f);
			            foreach (Player player in m_MoveList)
			            {
			                movePlayer(player, vAdd);
			            }
			        }

			        /// <summary>
			        /// Adds the frame step, then advances the player by at most one state. Change
			        /// becomes drop at the drop line ahead, drop becomes hidden at the exit, hidden
			        /// becomes enter at the opposite drop line (only for players in m_EnterList),
			        /// and enter returns to change once its animation stops.
			        /// </summary>
			        private void movePlayer(Player player, Vector2 vAdd)
			        {
			            Vector2 vPosition = player.GetPosition();
			            vPosition += vAdd;
			            player.SetPosition(vPosition);

			            if (player.IsChange())
			            {
			                if (m_fMoveSpeed < 0f)
			                {
			                    Vector3 vWorldPosition = player.GetWorldPosition();

			                    // Moving left, the left drop line triggers the drop; moving right,
			                    // the right one does.
			                    if (vWorldPosition.x <= m_fDropLineL)
			                    {
			                        player.Drop();
			                    }
			                }
			                else
			                {
			                    Vector3 vWorldPosition = player.GetWorldPosition();

			                    if (vWorldPosition.x >= m_fDropLineR)
			                    {
			                        player.Drop();
			                    }
			                }
			            }
			            else if (player.IsDrop())
			            {
			                if (m_fMoveSpeed < 0f)
			                {
			                    Vector3 vWorldPosition = player.GetWorldPosition();

			                    if (vWorldPosition.x <= m_ExitObjectL.transform.position.x)
			                    {
			                        // Places the hidden player at an offset equal to the distance
			                        // still to travel before the wait ends. For example, speed
			                        // -200 with 0.5 s left gives +100, which the frame steps bring
			                        // back to 0 just as change() starts finishing.
			                        player.SetPosition(new Vector2(-m_fMoveSpeed * m_fWaitTime, 0f));
			                        player.Hidden();
			                    }
			                }
			                else
			                {
			                    Vector3 vWorldPosition = player.GetWorldPosition();

			                    if (vWorldPosition.x >= m_ExitObjectR.transform.position.x)
			                    {
			                        player.SetPosition(new Vector2(-m_fMoveSpeed * m_fWaitTime, 0f));
			                        player.Hidden();
			                    }
			                }
			            }
			            else if (player.IsHidden())
			            {
			                // Only players queued in m_EnterList come back. Moving left, they
			                // enter once past the right drop line; moving right, once past the
			                // left one.
			                if (m_EnterList.Contains(player))
			                {
			                    if (m_fMoveSpeed < 0f)
			                    {
			                        Vector3 vWorldPosition = player.GetWorldPosition();

			                        if (vWorldPosition.x <= m_fDropLineR)
			                        {
			                            player.Enter();

			                            // Non-battle members leave the queue once they have
			                            // entered, so they enter only once; battle members stay
			                            // queued.
			                            if (!player.IsBattleMember())
			                            {
			                                m_EnterList.Remove(player);
			                            }
			                        }
			                    }
			                    else
			                    {
			                        if (player.GetWorldPosition().x >= m_fDropLineL)
			                        {
			                            player.Enter();

			                            if (!player.IsBattleMember())
			                            {
			                                m_EnterList.Remove(player);
			                            }
			                        }
			                    }
			                }
			            }
			            else if (player.IsEnter() && !player.IsAnimationPlaying())
			            {
			                // The entry animation is over, so the player returns to the change
			                // state and keeps moving.
			                player.Change();
			            }
			        }
			    }

			    // ============================================================
			    // キャラボード
			    // ============================================================
			    private partial class CharaBoard : MenuObj
			    {
			        // ============================================================
			        // ステータスタスク
			        // ============================================================
			        private partial class StatusTask : Task
			        {
			            /// <summary>
			            /// Neighbour links in the board's chain; loopLeft and loopRight rewrite
			            /// them as tiles wrap.
			            /// </summary>
			            private StatusTask m_Prev;
			            private StatusTask m_Next;
			            private BoardTask m_BoardTask;
			            private Player m_Player;
			            private GameObject m_GameObject;
			            /// <summary>
			            /// Roster index of this tile. startUp sets it to the list index modulo the
			            /// roster size, so both copies of a player share a number.
			            /// </summary>
			            private int m_iNo;

			            public StatusTask(Player player)
			            {
			                m_Player = player;
			            }

			            /// <summary>
			            /// Creates a "board" child under the given parent at zero local position
			            /// and unit scale, then registers and awakes a BoardTask for this tile's
			            /// player.
			            /// </summary>
			            public void Awake(GameObject parentGameObject)
			            {
			                m_GameObject = new GameObject("board");
			                m_GameObject.transform.parent = parentGameObject.transform;
			                m_GameObject.transform.localPosition = Vector3.zero;
			                m_GameObject.transform.localScale = Vector3.one;

			                m_BoardTask = addTask<BoardTask>(new BoardTask(m_Player));
			                m_BoardTask.Awake();
			            }

			            /// <summary>
			            /// Forwards to the BoardTask created in Awake, so Awake has to run first.
			            /// </summary>
			            public void Start()
			            {
			                m_BoardTask.Start();
			            }

			            public int GetNo()
			            {
			                return m_iNo;
			            }

			            public void SetNo(int iNo)
			            {
			                m_iNo = iNo;
			            }

			            public StatusTask GetPrev()
			            {
			                return m_Prev;
			            }

			            public void SetPrev(StatusTask prev)
			            {
			                m_Prev = prev;
			            }
			        }

			        /// <summary>
			        /// Count of roster entries copied in front of the roster at the left of the
			        /// chain. BlinkAdvantageMember also uses it to cap the target index at 2.
			        /// </summary>
			        private const int c_m_iLeftRemainder = 2; // あまり
			        /// <summary>
			        /// Number of tiles taken as battle members, picked after skipping the same
			        /// number of tiles from the left.
			        /// </summary>
			        private const int c_m_iNumBattleMember = 3; // 戦闘に参加できる人数
			        /// <summary>
			        /// Horizontal drag needed to start moving the row, as a fraction of the base
			        /// screen width.
			        /// </summary>
			        private const float c_m_fSwipeWRate = 0.05f; // スワイプ判定横
			        /// <summary>
			        /// Downward drag needed to ready a skill, as a fraction of the base screen
			        /// height.
			        /// </summary>
			        private const float c_m_fSwipeHRate = 0.01f; // スワイプ判定縦

			        /// <summary>
			        /// Tile count, twice the roster size.
			        /// </summary>
			        private int m_iNum; // 管理数
			        private Player[] m_aPlayer;
			        /// <summary>
			        /// Tile spacing, taken in startUp from the first tile's bounds.
			        /// </summary>
			        private float m_fWidth;
			        /// <summary>
			        /// Touch x last applied by move(); its distance from the start position decides
			        /// whether a shift count is reported in selectBattleMember.
			        /// </summary>
			        private Vector2 m_vTouchPosition;
			        private Vector2 m_vTouchStartPosition;
			        /// <summary>
			        /// Ends of the tile chain; they change whenever a tile wraps.
			        /// </summary>
			        private StatusTask m_LeftTask;
			        private StatusTask m_RightTask;
			        /// <summary>
			        /// The three tiles currently fighting, in line order.
			        /// </summary>
			        private StatusTask[] m_aBattleMember;
			        private StatusTask m_SkillChara;
			        /// <summary>
			        /// Tiles in creation order. Unlike the chain, this order never changes, so
			        /// index lookups into it refer to the creation layout.
			        /// </summary>
			        private List<StatusTask> m_StatusTaskList;
			        private FrameTask m_FrameTask;
			        private GameObject m_FramePosition;
					private System.Action<Player[], List<Player>, int> m_BattleMemberCallback; // 戦闘メンバーが確定したときのコールバック
			        /// <summary>
			        /// Wrap edges, one spacing beyond the outermost tiles as first laid out.
			        /// </summary>
			        private float m_fLeftEnd;
			        private float m_fRightEnd;
			        /// <summary>
			        /// Roster number of the left tile when the current hold began.
			        /// </summary>
			        private int m_fOldLeftNo;
			        /// <summary>
			        /// Set by GameSet; it blocks readying a skill and cancels one being held.
			        /// </summary>
			        private bool m_bGameSet;
			        /// <summary>
			        /// Set by TouchLock; it makes the ACTIVE step ignore input without changing the
			        /// step.
			        /// </summary>
			        private bool m_bLock;

			        /// <summary>
			        /// INTRODUCTION, LOCK, PAUSE and ACTIVE_SKILL have no case in exec, so the
			        /// board ignores input in them until some call changes the step.
			        /// </summary>
			        private enum EStep
			        {
			            INTRODUCTION = 0, // ステータスボード導入中
			            ACTIVE,
			            ACTIVE_SKILL_HOLD,
			            ACTIVE_SKILL,
			            HOLD,
			            MOVE,
			            LOCK,
			            PAUSE,
			        }
			        private EStep m_Step;
			        /// <summary>
			        /// Step saved by Pause and restored by Play.
			        /// </summary>
			        private EStep m_TmpStep;

			        public CharaBoard(Player[] aPlayer)
			        {
			            m_aPlayer = aPlayer;
			        }

					public void SetBattleMemberCallback (System.Action<Player[], List<Player>, int> callback)
					{
						m_BattleMemberCallback = callback;
					}

			        public void SetFramePosition(GameObject position)
			        {
			            m_FramePosition = position;
			        }

			        /// <summary>
			        /// Maps a roster index to a tile in creation order. With five players, index 0
			        /// gives list index 2, the first tile of the full copy, and index 4 gives
			        /// (4+1)%5+1 = 1, the copy placed in front.
			        /// </summary>
			        public GameObject GetBonusEffectParentGameObject(int iCharaNo)
			        {
			            return m_StatusTaskList[(iCharaNo + 1) % 5 + 1].GetBonusEffectParentGameObject();
			        }

			        /// <summary>
			        /// Uses the same index mapping as GetBonusEffectParentGameObject.
			        /// </summary>
			        public void UpdateSkillGauge(int iCharaNo)
			        {
			            m_StatusTaskList[(iCharaNo + 1) % 5 + 1].UpdateSkillGauge();
			        }

			        /// <summary>
			        /// Ends the skill readied in ACTIVE_SKILL_HOLD. m_SkillChara must be set; the
			        /// board returns from ACTIVE_SKILL to ACTIVE.
			        /// </summary>
			        public void EndSkill()
			        {
			            m_SkillChara.EndSkill();
			            m_SkillChara.Participate();
			            m_Step = EStep.ACTIVE;
			        }

			        public bool IsMove()
			        {
			            return (m_Step == EStep.MOVE) ? true : false;
			        }

			        /// <summary>
			        /// Blinks the tiles in the three slots facing the given targets when a tile's
			        /// player is standing and the target is weak to that player's attribute.
			        /// Exactly three targets are required; with any other count nothing changes.
			        /// </summary>
			        public void BlinkAdvantageMember(Unit[] aTarget)
			        {
			            const int c_m_iMax = 3;
			            int iNum = aTarget.Length;

			            if (iNum != c_m_iMax)
			            {
			                return;
			            }

			            // Rounds the left edge and the spacing half away from zero, then finds the
			            // first target slot four spacings right of the edge; for example, edge
			            // -350 and spacing 100 give (-350 + 400) / 100 = 0.
			            int iLeft = (int)((m_fLeftEnd >= 0f) ? m_fLeftEnd + 0.5f : m_fLeftEnd - 0.5f);
			            int iWidth = (int)(m_fWidth + 0.5f);
			            int iNo = (iLeft + 4 * iWidth) / iWidth;
			            StatusTask pTask = m_LeftTask;

			            float fRate = 1f / m_fWidth;
			            // Truncates the left tile's left half to the grid the same way adjust
			            // does. If that grid point lies right of the tile (fLast > 0), half a
			            // spacing is added before each tile's slot is read. Example: spacing 100
			            // and left tile at -230 give fLeft -200, fLast 30 and an offset of 50.
			            float fLeft = (int)((pTask.GetPosition().x - m_fWidth * 0.5f) * fRate) * m_fWidth;
			            float fLast = (fLeft - pTask.GetPosition().x);
			            float fLeftRemainder = (fLast > 0f) ? m_fWidth * 0.5f : 0f;
			            int iCount = 0;
			            while (pTask != null)
			            {
			                Vector2 vPosition = pTask.GetPosition();

			                // The tile's slot is its offset x divided by the spacing and
			                // truncated; a match compares it with target iCount.
			                if ((int)((vPosition.x + fLeftRemainder) * fRate) == iNo + iCount)
			                {
			                    // A present target blinks the tile only if the player stands and
			                    // the target is weak to the player's attribute; otherwise the
			                    // blink is left unchanged. An empty target cancels the blink.
			                    if (aTarget[iCount] != null)
			                    {
			                        if (pTask.GetPlayer().IsStand() && aTarget[iCount].IsWeak(pTask.GetPlayer().GetAttribute()))
			                        {
			                            pTask.Blink();
			                        }
			                    }
			                    else
			                    {
			                        pTask.BlinkCancel();
			                    }

			                    // The counter stops at 2, so after the third matched slot, later
			                    // tiles are compared against that same slot.
			                    if (iCount < c_m_iLeftRemainder)
			                    {
			                        iCount++;
			                    }
			                }
			                else
			                {
			                    // Tiles outside the target slots stop blinking.
			                    pTask.BlinkCancel();
			                }

			                pTask = pTask.GetNext();
			            }
			        }

			        /// <summary>
			        /// Has no effect during the introduction; otherwise stops exec's input handling
			        /// until UnLock.
			        /// </summary>
			        public void Lock()
			        {
			            if (m_Step == EStep.INTRODUCTION)
			            {
			                return;
			            }

			            m_Step = EStep.LOCK;
			        }

			        /// <summary>
			        /// Ends every tile's move, lets the battle members join again and returns to
			        /// ACTIVE; ignored during the introduction.
			        /// </summary>
			        public void UnLock()
			        {
			            if (m_Step == EStep.INTRODUCTION)
			            {
			                return;
			            }

			            StatusTask pTask = m_LeftTask;
			            while (pTask != null)
			            {
			                pTask.MoveEnd();
			                pTask = pTask.GetNext();
			            }

			            foreach (StatusTask task in m_aBattleMember)
			            {
			                task.Participate();
			            }
			            m_Step = EStep.ACTIVE;
			        }

			        public void TouchLock()
			        {
			            m_bLock = true;
			        }

			        public void TouchUnLock()
			        {
			            m_bLock = false;
			        }

			        /// <summary>
			        /// Restores the step saved by Pause. Without an earlier Pause this is
			        /// INTRODUCTION, the enum default.
			        /// </summary>
			        public void Play()
			        {
			            m_Step = m_TmpStep;
			        }

			        /// <summary>
			        /// A skill in progress is saved as ACTIVE, so Play resumes normal input instead
			        /// of the skill step.
			        /// </summary>
			        public void Pause()
			        {
			            m_TmpStep = m_Step;
			            if (m_TmpStep == EStep.ACTIVE_SKILL)
			            {
			                m_TmpStep = EStep.ACTIVE;
			            }
			            m_Step = EStep.PAUSE;
			        }

			        /// <summary>
			        /// Starts every tile, lets the starting battle members join and ends the
			        /// introduction.
			        /// </summary>
			        public void Start()
			        {
			            StatusTask pTask = m_LeftTask;
			            while (pTask != null)
			            {
			                pTask.Start();
			                pTask = pTask.GetNext();
			            }

			            foreach (StatusTask task in m_aBattleMember)
			            {
			                task.Participate();
			            }
			            m_Step = EStep.ACTIVE;
			        }

			        /// <summary>
			        /// Snaps the chain and selects again, which fires the battle member callback.
			        /// </summary>
			        public void Revive()
			        {
			            adjust();
			            selectBattleMember();
			        }

			        /// <summary>
			        /// iLineNo indexes the three battle member tiles, so it must be 0 to 2.
			        /// </summary>
			        public Player GetBattleMember(int iLineNo)
			        {
			            return m_aBattleMember[iLineNo].GetPlayer();
			        }

			        /// <summary>
			        /// Shows the value as text at every tile whose player matches, at the tile's
			        /// cure position.
			        /// </summary>
			        public void Popup(Player player, int iValue, Color color)
			        {
			            foreach (StatusTask pTask in m_StatusTaskList)
			            {
			                if (pTask.GetPlayer() == player)
			                {
			                    Control.Popup(iValue.ToString(), color, pTask.GetCurePosition(), Vector3.one);
			                }
			            }
			        }

			        /// <summary>
			        /// Read by exec to block skills until ClearGameSet.
			        /// </summary>
			        public void GameSet()
			        {
			            m_bGameSet = true;
			        }

			        /// <summary>
			        /// Hides the frame and every tile's Lv display and blink, then clears the game
			        /// set flag.
			        /// </summary>
			        public void ClearGameSet()
			        {
			            m_FrameTask.SetActiveGameObject(false);

			            StatusTask task = m_LeftTask;
			            while (task != null)
			            {
			                task.HideLv();
			                task.BlinkCancel();
			                task = task.GetNext();
			            }
			            m_bGameSet = false;
			        }

			        protected override string getObjName()
			        {
			            return "CharaBoard";
			        }

			        /// <summary>
			        /// Builds the roster twice, in an order that starts two entries early; with
			        /// five players the tiles are 3, 4, 0, 1, 2, 3, 4, 0, 1, 2. At least two
			        /// players are needed.
			        /// </summary>
			        protected override void awake()
			        {
			            m_StatusTaskList = new List<StatusTask>();

			            int iNum = m_aPlayer.Length;
			            m_iNum = iNum * 2;
			            for (int i = iNum - c_m_iLeftRemainder; i < iNum; i++)
			            {
			                addStatusTask(new StatusTask(m_aPlayer[i]));
			            }

			            for (int i = 0; i < iNum; i++)
			            {
			                addStatusTask(new StatusTask(m_aPlayer[i]));
			            }

			            for (int i = 0; i < iNum - c_m_iLeftRemainder; i++)
			            {
			                addStatusTask(new StatusTask(m_aPlayer[i]));
			            }

			            // Frame shown while the row is being dragged.
			            m_FrameTask = addMenuTask<FrameTask>(new FrameTask());
			        }

			        /// <summary>
			        /// Lays the tiles out left to right in creation order, links them into the
			        /// chain, sets the wrap edges and selects the starting battle members.
			        /// </summary>
			        protected override void startUp()
			        {
			            Vector3 vPosition = Vector3.zero;

			            Vector2[] vBounds = null;
			            StatusTask prevTask = null;
			            StatusTask task = null;
			            for (int i = 0; i < m_iNum; i++)
			            {
			                task = m_StatusTaskList[i];
			                // No is the roster index, so with five players both tiles of player 3
			                // get 3.
			                task.SetNo(i % m_aPlayer.Length);

			                if (i == 0)
			                {
			                    task.SetPrev(null);
			                    task.SetNext(m_StatusTaskList[i + 1]);
			                    // The spacing comes from the first tile's bounds, and the row
			                    // starts two spacings left of that tile's position.
			                    vBounds = task.GetBounds();
			                    m_fWidth = vBounds[1].x - vBounds[0].x;
			                    vPosition = task.GetPosition();
			                    vPosition.x -= m_fWidth * c_m_iLeftRemainder;
			                    m_LeftTask = task;
			                }
			                else if (i == m_iNum - 1)
			                {
			                    task.SetPrev(prevTask);
			                    task.SetNext(null);
			                    m_RightTask = task;
			                }
			                else
			                {
			                    task.SetPrev(prevTask);
			                    task.SetNext(m_StatusTaskList[i + 1]);
			                }

			                task.SetPosition(vPosition);
			                vPosition.x += m_fWidth;
			                prevTask = task;
			            }

			            // The edges sit one spacing beyond the outermost tiles, so a tile wraps
			            // once it has moved a full spacing past the row.
			            m_fLeftEnd = m_LeftTask.GetPosition().x - m_fWidth;
			            m_fRightEnd = m_RightTask.GetPosition().x + m_fWidth;

			            // Shifts the row one spacing right. The rightmost tile reaches m_fRightEnd
			            // and wraps to the front, so every slot stays filled and the order now
			            // starts one tile earlier.
			            moveRight(m_RightTask, m_fWidth);

			            m_vTouchPosition = Vector2.zero;
			            m_vTouchStartPosition = m_vTouchPosition;
			            m_fOldLeftNo = m_LeftTask.GetNo();

			            m_aBattleMember = new StatusTask[c_m_iNumBattleMember];
			            // Fires the callback with the first members; the count is 0 because both
			            // touch positions are zero.
			            selectBattleMember();

			            // The starting members leave here; Start later lets them join.
			            foreach (StatusTask task2 in m_aBattleMember)
			            {
			                task2.Leave();
			            }

			            m_FrameTask.SetParentGameObject(m_FramePosition);
			            m_FrameTask.SetActiveGameObject(false);

			            m_bGameSet = false;
			            m_bLock = false;

			            m_Step = EStep.INTRODUCTION;
			        }

			        protected override void exec()
			        {
			            switch (m_Step)
			            {
			                case EStep.ACTIVE:
			                    if (m_bLock)
			                    {
			                        break;
			                    }

			                    // A push inside the board band starts a hold, recording where the
			                    // touch began and the left tile's number for the later shift
			                    // count.
			                    if (isPush())
			                    {
                                    m_vTouchPosition = getTouchWorldPosition();
                                    m_vTouchStartPosition = m_vTouchPosition;
			                        m_fOldLeftNo = m_LeftTask.GetNo();
			                        m_Step = EStep.HOLD;
			                    }
			                    else if (Control.IsTapLeftArrow())
			                    {
			                        // Arrow taps shift the row by exactly one tile, left or right.
			                        moveBlock(-1);
			                    }
			                    else if (Control.IsTapRightArrow())
			                    {
			                        moveBlock(1);
			                    }

			                    break;

			                case EStep.HOLD:
			                    // A horizontal drag past the threshold puts every tile into move
			                    // mode with its Lv shown, shows the frame and applies the first
			                    // step at once.
			                    if (isSwipeSide())
			                    {
			                        StatusTask task = m_LeftTask;
			                        while (task != null)
			                        {
			                            task.Leave();
			                            task.ShowLv();
			                            task.MoveStart();
			                            task = task.GetNext();
			                        }

			                        m_FrameTask.SetActiveGameObject(true);
			                        move();
			                        m_Step = EStep.MOVE;
			                        break;
			                    }

			                    // A downward drag readies the skill of the battle member under the
			                    // touch if that skill is usable, unless the game is set. The
			                    // return skips the release check below.
			                    if (!m_bGameSet && isSwipeDown())
			                    {
			                        foreach (StatusTask task in m_aBattleMember)
			                        {
			                            if (task.UseableSkill() && task.IsPush())
			                            {
			                                m_SkillChara = task;
			                                m_SkillChara.SkillReady();
			                                m_SkillChara.ShowSkillReadyEffect(true);
			                                playSE(207);
			                                m_Step = EStep.ACTIVE_SKILL_HOLD;
			                                return;
			                            }
			                        }
			                    }

			                    // Releasing without a swipe goes back to ACTIVE with nothing
			                    // changed.
			                    if (!isPressKey(EInputKey.TOUCH))
			                    {
			                        m_Step = EStep.ACTIVE;
			                    }

			                    break;

			                case EStep.MOVE:
			                    // Follows the finger while touching. On release it snaps the row,
			                    // picks the new members and hides the frame, Lv display and
			                    // blinks. adjust must come before selectBattleMember, because
			                    // selection counts tiles from the left end.
			                    if (isPressKey(EInputKey.TOUCH))
			                    {
			                        move();
			                    }
			                    else
			                    {
			                        m_Step = EStep.ACTIVE;
			                        adjust();
			                        selectBattleMember();
			                        m_FrameTask.SetActiveGameObject(false);

			                        StatusTask task = m_LeftTask;
			                        while (task != null)
			                        {
			                            task.HideLv();
			                            task.BlinkCancel();
			                            task = task.GetNext();
			                        }
			                    }
			                    break;

			                case EStep.ACTIVE_SKILL_HOLD:
			                    // Swiping or flicking up, the game being set, or the player no
			                    // longer standing cancels the readied skill and puts the member
			                    // back into battle.
			                    if (isPressKey(EInputKey.SWIPE_UP) || isPressKey(EInputKey.FLICK_UP) || m_bGameSet || !m_SkillChara.GetPlayer().IsStand())
			                    {
			                        m_SkillChara.Participate();
			                        m_SkillChara.ShowSkillReadyEffect(false);
			                        m_Step = EStep.ACTIVE;
			                    }
			                    else if (!isPressKey(EInputKey.TOUCH))
			                    {
			                        // Releasing fires the skill. ACTIVE_SKILL has no case in exec,
			                        // so the board waits for EndSkill.
			                        m_SkillChara.Skill();
			                        m_SkillChara.ShowSkillReadyEffect(false);
			                        m_Step = EStep.ACTIVE_SKILL;
			                    }
			                    break;
			            }
			        }

			        /// <summary>
			        /// The board is ready as soon as any single tile is ready.
			        /// </summary>
			        protected override bool isReady()
			        {
			            foreach (StatusTask task in m_StatusTaskList)
			            {
			                if (task.IsReady())
			                {
			                    return true;
			                }
			            }

			            return false;
			        }

			        /// <summary>
			        /// True only on the frame the touch is pushed, and only if its y lies between
			        /// corner 3's y and corner 0's y plus three quarters of the height of the first
			        /// tile's world bounds; for example, corners at y 0 and 100 accept 0 to 175.
			        /// </summary>
			        private bool isPush()
			        {
			            if (!isPushKey(EInputKey.TOUCH))
			            {
			                return false;
			            }

			            Vector2 vTouchWorldPosition = getPushWorldPosition();

			            Vector3[] vBounds = m_StatusTaskList[0].GetWorldBounds();
			            float fHeight = Mathf.Abs(vBounds[0].y - vBounds[3].y);

			            if (vTouchWorldPosition.y <= vBounds[0].y + fHeight * 0.75f && vTouchWorldPosition.y >= vBounds[3].y)
			            {
			                return true;
			            }

			            return false;
			        }

			        /// <summary>
			        /// For example, a base width of 1000 needs a 50-unit horizontal move from the
			        /// touch start, in either direction.
			        /// </summary>
			        private bool isSwipeSide()
			        {
			            float fRangeW = c_m_fSwipeWRate * AppSystem.Define.ScreenBaseWidth;
			            if (Mathf.Abs(getTouchWorldPosition().x - m_vTouchStartPosition.x) >= fRangeW)
			            {
			                return true;
			            }

			            return false;
			        }

			        /// <summary>
			        /// Only downward movement counts: the touch must fall at least 1% of the base
			        /// height below its start.
			        /// </summary>
			        private bool isSwipeDown()
			        {
			            float fRangeH = c_m_fSwipeHRate * AppSystem.Define.ScreenBaseHeight;
			            if (getTouchWorldPosition().y - m_vTouchStartPosition.y <= -fRangeH)
			            {
			                return true;
			            }

			            return false;
			        }

			        /// <summary>
			        /// Awakes the tile under the board's object, records it in creation order and
			        /// registers it as a child task.
			        /// </summary>
			        private StatusTask addStatusTask(StatusTask task)
			        {
			            task.Awake(getGameObject());
			            m_StatusTaskList.Add(task);

			            return addTask<StatusTask>(task);
			        }

			        /// <summary>
			        /// Moves the row by the change in touch x since the previous call. The end tile
			        /// is noted first, so a sound plays when it changes, which means a tile
			        /// wrapped. A zero change takes the left branch and moves nothing.
			        /// </summary>
			        private void move()
			        {
			            Vector2 vPosition = getTouchWorldPosition();
			            float fMove = vPosition.x - m_vTouchPosition.x;
			            StatusTask pTask = null;

			            if (fMove > 0f)
			            {
			                pTask = m_RightTask;
			                moveRight(m_RightTask, fMove);
			                if (m_RightTask != pTask)
			                {
			                    playSE(205);
			                }
			            }
			            else
			            {
			                pTask = m_LeftTask;
			                moveLeft(m_LeftTask, fMove);
			                if (m_LeftTask != pTask)
			                {
			                    playSE(205);
			                }
			            }

			            m_vTouchPosition = vPosition;
			        }

			        /// <summary>
			        /// Shifts each tile from the given one toward the left end through the prev
			        /// links, wrapping at the right edge. A wrapped tile is placed one spacing
			        /// before the old left tile, which has not moved yet. The recursion then
			        /// reaches it again through the old left tile's new prev link and shifts it by
			        /// the same amount, which keeps the spacing.
			        /// </summary>
			        private void moveRight(StatusTask task, float fMove)
			        {
			            if (task == null)
			            {
			                return;
			            }

			            task.AddPosition(new Vector3(fMove, 0f, 0f));

			            StatusTask pPrev = task.GetPrev();
			            loopRight(task);
			            moveRight(pPrev, fMove);
			        }

			        /// <summary>
			        /// Mirror of moveRight: walks the next links from the left end and wraps tiles
			        /// at the left edge.
			        /// </summary>
			        private void moveLeft(StatusTask task, float fMove)
			        {
			            if (task == null)
			            {
			                return;
			            }

			            task.AddPosition(new Vector3(fMove, 0f, 0f));

			            StatusTask pNext = task.GetNext();
			            loopLeft(task);
			            moveLeft(pNext, fMove);
			        }

			        /// <summary>
			        /// A tile at or past m_fRightEnd is unlinked from the right end, linked in
			        /// front of the left tile one spacing before it, and becomes the new left tile.
			        /// </summary>
			        private void loopRight(StatusTask task)
			        {
			            Vector2 vPosition = task.GetPosition();
			            if (vPosition.x >= m_fRightEnd)
			            {
			                m_RightTask = task.GetPrev();
			                m_RightTask.SetNext(null);

			                task.SetPrev(null);
			                task.SetNext(m_LeftTask);
			                m_LeftTask.SetPrev(task);

			                vPosition = m_LeftTask.GetPosition();
			                vPosition.x -= m_fWidth;
			                task.SetPosition(vPosition);
			                m_LeftTask = task;
			            }
			        }

			        /// <summary>
			        /// A tile at or past m_fLeftEnd is unlinked from the left end, linked after the
			        /// right tile one spacing beyond it, and becomes the new right tile.
			        /// </summary>
			        private void loopLeft(StatusTask task)
			        {
			            Vector2 vPosition = task.GetPosition();
			            if (vPosition.x <= m_fLeftEnd)
			            {
			                m_LeftTask = task.GetNext();
			                m_LeftTask.SetPrev(null);

			                task.SetPrev(m_RightTask);
			                task.SetNext(null);
			                m_RightTask.SetNext(task);

			                vPosition = m_RightTask.GetPosition();
			                vPosition.x += m_fWidth;
			                task.SetPosition(vPosition);
			                m_RightTask = task;
			            }
			        }

			        /// <summary>
			        /// Snaps the row to the spacing grid using the left tile; (int) truncates
			        /// toward zero. With spacing 100 and the left tile at -230: -280/100 truncates
			        /// to -2, so fLeft is -200, the distance is 30 and everything moves right by
			        /// 30.5. At -260: -3.1 truncates to -3, so fLeft is -300 and everything moves
			        /// left by 40.5.
			        /// </summary>
			        private void adjust()
			        {
			            Vector2 vPosition = m_LeftTask.GetPosition();
			            float fLeft = (int)((vPosition.x - m_fWidth * 0.5f) / m_fWidth) * m_fWidth;
			            float fDistance = fLeft - vPosition.x;

			            if (fDistance > 0f)
			            {
			                moveRight(m_RightTask, fDistance + 0.5f);
			            }
			            else
			            {
			                moveLeft(m_LeftTask, fDistance - 0.5f);
			                // After a left shift, checks the rightmost tile against m_fRightEnd
			                // again and wraps it if it sits at or past that edge.
			                loopRight(m_RightTask);
			            }
			        }

			        /// <summary>
			        /// Skips three tiles from the left and takes the next three as battle members.
			        /// It then passes those members, the roster order from the left tile and a
			        /// signed shift count to the callback.
			        /// </summary>
			        private void selectBattleMember()
			        {
			            StatusTask pTask = m_LeftTask;

			            for (int i = 0; i < c_m_iNumBattleMember; i++)
			            {
			                pTask = pTask.GetNext();
			            }

			            Player[] aBattleMember = new Player[c_m_iNumBattleMember];
			            for (int i = 0; i < c_m_iNumBattleMember; i++)
			            {
			                m_aBattleMember[i] = pTask;
			                aBattleMember[i] = m_aBattleMember[i].GetPlayer();
			                pTask = pTask.GetNext();
			            }

			            float fDistance = m_vTouchPosition.x - m_vTouchStartPosition.x;
			            // Drags under half a spacing count as no move; otherwise only the sign of
			            // the truncated distance is used.
			            int iMove = (Mathf.Abs(fDistance) < m_fWidth * 0.5f) ? 0 : (int)fDistance;

			            int iBlock = 0;
			            int iMax = m_aPlayer.Length;
			            if (iMove != 0)
			            {
			                // The shift count comes from the change in the left tile's number,
			                // wrapped by the roster size: rightward drags give positive counts,
			                // leftward ones negative. With five players, right from 3 to 2 gives
			                // 1, right from 0 to 3 gives 0 + 5 - 3 = 2, and left from 4 to 0 gives
			                // 4 - 5 = -1.
			                iBlock = m_LeftTask.GetNo() - m_fOldLeftNo;
			                if (iMove > 0)
			                {
			                    if (m_LeftTask.GetNo() >= m_fOldLeftNo)
			                    {
			                        iBlock = m_fOldLeftNo + iMax - m_LeftTask.GetNo();
			                    }
			                    else
			                    {
			                        iBlock = m_fOldLeftNo - m_LeftTask.GetNo();
			                    }
			                }
			                else
			                {
			                    if (m_fOldLeftNo >= m_LeftTask.GetNo())
			                    {
			                        iBlock = m_fOldLeftNo - (m_LeftTask.GetNo() + iMax);
			                    }
			                    else
			                    {
			                        iBlock = m_fOldLeftNo - m_LeftTask.GetNo();
			                    }
			                }
			            }

			            // A count equal to the roster size means the left number did not change (a
			            // right drag from 3 back to 3 gives 5), so it is reported as 0.
			            if (Mathf.Abs(iBlock) == iMax)
			            {
			                iBlock = 0;
			            }

			            // Roster order starting at the left tile, one full roster long.
			            List<Player> aPlayer = new List<Player>();
			            pTask = m_LeftTask;
			            for (int i = 0; i < iMax; i++)
			            {
			                aPlayer.Add(pTask.GetPlayer());
			                pTask = pTask.GetNext();
			            }

			            m_BattleMemberCallback(aBattleMember, aPlayer, iBlock);
			        }

			        /// <summary>
			        /// Same selection, but the caller's step (±1 from the arrows) is passed on as
			        /// the count unchanged.
			        /// </summary>
			        private void selectBattleMember(int iMove)
			        {
			            StatusTask pTask = m_LeftTask;

			            for (int i = 0; i < c_m_iNumBattleMember; i++)
			            {
			                pTask = pTask.GetNext();
			            }

			            Player[] aBattleMember = new Player[c_m_iNumBattleMember];
			            for (int i = 0; i < c_m_iNumBattleMember; i++)
			            {
			                m_aBattleMember[i] = pTask;
			                aBattleMember[i] = m_aBattleMember[i].GetPlayer();
			                pTask = pTask.GetNext();
			            }

			            List<Player> aPlayer = new List<Player>();
			            pTask = m_LeftTask;
                        int iMax = m_aPlayer.Length;
			            for (int i = 0; i < iMax; i++)
			            {
			                aPlayer.Add(pTask.GetPlayer());
			                pTask = pTask.GetNext();
			            }

			            m_BattleMemberCallback(aBattleMember, aPlayer, iMove);
			        }

			        /// <summary>
			        /// Arrow step: puts every tile into move mode, shifts the row one spacing,
			        /// snaps it and selects again. Unlike the drag path, it shows neither the Lv
			        /// display nor the frame.
			        /// </summary>
			        private void moveBlock(int iMove)
			        {
			            StatusTask task = m_LeftTask;
			            while (task != null)
			            {
			                task.Leave();
			                task.MoveStart();
			                task = task.GetNext();
			            }

			            if (iMove < 0)
			            {
			                // Moving the left tile a full spacing left puts it on m_fLeftEnd, so
			                // it wraps to the right end.
			                moveLeft(m_LeftTask, -m_fWidth);
			            }
			            else
			            {
			                moveRight(m_RightTask, m_fWidth);
			            }

			            playSE(101);

			            adjust();
			            selectBattleMember(iMove);
			        }
			    }
			}
		}
	}
}
