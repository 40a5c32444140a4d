/*
 * Builds the player side of the battle menu: playable units, a decoy variant and a commander that
 * reorders them across battle slots. Each Player runs a per-frame step machine in exec. The step
 * decides whether the inherited battle logic and affection counting run, or whether the unit waits
 * on enter, change, skill or clear animations. A Player owns a coffin task that stands in for it
 * while it is not standing, and an optional power-up effect. It also spawns two skill effect tasks
 * for the length of a skill. PlayerCommander.SetUnit re-parents the current and incoming units to
 * an exit object, places them and sets them to CHANGE; BattleStart later calls Enter on the new
 * battle members. The affection interval and cap are static, so every Player shares them, and init
 * copies the cap into each unit's remaining count.
 */
#pragma warning disable 0219, 0414
using UnityEngine;

using System.Collections.Generic;
using System.Linq;
using SpriteStudio;
using LitJson;
using static ResourceDefine;

namespace App.Game
{
    public partial class Menu : MenuObj {
        private partial class Chara : MenuObj
        {
            private partial class PlayerChief : Menu.Chara.Chief
            {
                private partial class Player : Menu.Chara.Unit
                {
#region インターフェース
                    /// <summary>
                    /// 取得.
                    /// <returns>座標</returns>
                    /// </summary>
                    public Vector3 GetPosition() { return getPosition(); }

                    /// <summary>
                    /// 設定.
                    /// <param name="vPos">座標</param>
                    /// </summary>
                    public void SetPosition(Vector3 vPos) {
                        // The coffin receives the same position vector so it sits where the unit
                        // is. It is shown in the unit's place whenever the unit is down.
                        setPosition(vPos);
                        m_CoffinTask.SetPosition(vPos);
                    }

                    /// <summary>
                    /// 加算.
                    /// <param name="vAdd">座標(加算値)</param>
                    /// </summary>
                    public void AddPosition(Vector3 vAdd) {
                        // The same delta is applied to the coffin, so a unit and coffin that start
                        // aligned stay aligned after any number of relative moves.
                        addPosition(vAdd);
                        m_CoffinTask.AddPosition(vAdd);
                    }

                    /// <summary>
                    /// 取得.
                    /// <returns>レベル</returns>
                    /// </summary>
                    public int GetLv() { return m_Data.unitData.GetData().iLv; }

                    /// <summary>
                    /// 脱退.
                    /// <param name="parentGameObject">親ゲームオブジェクト</param>
                    /// </summary>
                    public void Leave(GameObject parentGameObject)
                    {
                        // The cast relies on createAvatar having built a PlayerAvatar. The avatar
                        // is parented under this unit's own object, paused and hidden, and the
                        // coffin is parented there too and deactivated. Only then is the unit
                        // itself moved under the given parent and returned to ACTIVE.
                        PlayerAvatar avatar = (PlayerAvatar)getAvatar();
                        avatar.Leave(getGameObject());
                        m_CoffinTask.SetParentGameObject(getGameObject());
                        m_CoffinTask.SetActiveGameObject(false);
                        // This guard matches the one in initialize: m_PowerUpEffectTask exists
                        // only when bPowerUp is true, and every use of it in this class sits
                        // behind the same check.
                        if(m_Data.bPowerUp == true){
                            m_PowerUpEffectTask.SetActiveGameObject(false);
                        }
                        Rest();
                        SetParentGameObject(parentGameObject);
                        // Back in ACTIVE, exec's default branch runs the inherited logic and the
                        // affection counter again, unless the clear flag is set.
                        m_Step = EStep.ACTIVE;
                    }

                    /// <summary>
                    /// 変更.
                    /// </summary>
                    public void Change()
                    {
                        // The footwork animation is started only for a unit that is standing and
                        // not reviving, so a downed or reviving unit keeps what it shows. CHANGE
                        // makes exec skip all battle logic until another call sets a new step.
                        if (IsStand() == true && isRevive() == false) { getAvatar().PlayFootworkAnimation(); }
                        m_Step = EStep.CHANGE;
                    }

                    /// <summary>
                    /// 変更中か？
                    /// <returns>true::変更中</returns>
                    /// </summary>
                    public bool IsChange() { return m_Step == EStep.CHANGE; }

                    /// <summary>
                    /// 入場.
                    /// </summary>
                    public void Enter()
                    {
                        // A standing unit becomes visible and plays its non-looping enter
                        // animation. A unit that is not standing shows its coffin instead. Both
                        // paths end in ENTER, which exec treats as frozen.
                        if (IsStand() == true)
                        {
                            ShowAvatar();
                            PlayerAvatar avatar = (PlayerAvatar)getAvatar();
                            avatar.PlayEnterAnimation();
                            // Super armor stays on after entering until Participate (standing
                            // branch) or endSkill turns it off.
                            m_bSuperArmor = true;
                            if(m_Data.bPowerUp == true){
                                m_PowerUpEffectTask.SetActiveGameObject(true);
                            }
                        } else {
                            // A downed unit enters as its coffin, and the power-up effect is kept
                            // hidden for it.
                            m_CoffinTask.SetActiveGameObject(true);
                            if(m_Data.bPowerUp == true){
                                m_PowerUpEffectTask.SetActiveGameObject(false);
                            }
                        }
                        m_Step = EStep.ENTER;
                    }

                    /// <summary>
                    /// 入場中か？
                    /// <returns>true::入場中</returns>
                    /// </summary>
                    public bool IsEnter() { return m_Step == EStep.ENTER; }

                    /// <summary>
                    /// 退場.
                    /// </summary>
                    public void Drop()
                    {
                        // A standing unit plays its drop animation and loses the power-up effect.
                        // A downed unit has its coffin hidden. Super armor is set in both cases.
                        if (IsStand() == true)
                        {
                            PlayerAvatar avatar = (PlayerAvatar)getAvatar();
                            avatar.PlayDropAnimation();
                            if(m_Data.bPowerUp == true){
                                m_PowerUpEffectTask.SetActiveGameObject(false);
                            }
                        } else {
                            m_CoffinTask.SetActiveGameObject(false);
                        }
                        // Set outside the branch, so even a downed unit gets super armor while
                        // dropping.
                        m_bSuperArmor = true;
                        m_Step = EStep.DROP;
                    }

                    /// <summary>
                    /// 退場中か？
                    /// <returns>true::退場中</returns>
                    /// </summary>
                    public bool IsDrop() { return m_Step == EStep.DROP; }

                    /// <summary>
                    /// 消す.
                    /// </summary>
                    public void Hidden() { HideAvatar(); m_CoffinTask.SetActiveGameObject(false); m_Step = EStep.HIDDEN; }

                    /// <summary>
                    /// 消えたか？
                    /// <returns>true::消えた</returns>
                    /// </summary>
                    public bool IsHidden() { return m_Step == EStep.HIDDEN; }

                    /// <summary>
                    /// バトルメンバーを設定.
                    /// <param name="bFlag">設定値</param>
                    /// </summary>
                    public void SetBattleMember(bool bFlag) { m_BattleMember = bFlag; }

                    /// <summary>
                    /// バトルメンバーか？
                    /// <returns>true::バトルメンバー</returns>
                    /// </summary>
                    public bool IsBattleMember() { return m_BattleMember; }

                    /// <summary>
                    /// アニメーションを再生.
                    /// </summary>
                    public void PlayAnimation()
                    {
                        // Starts whatever animation the avatar is set to. The commander calls this
                        // on filler units right after hiding them.
                        PlayerAvatar avatar = (PlayerAvatar)getAvatar();
                        avatar.PlayAnimation();
                    }

                    /// <summary>
                    /// アニメーションが再生中か？
                    /// <returns>true::再生中</returns>
                    /// </summary>
                    public bool IsAnimationPlaying()
                    {
                        // A unit that is not standing always reports false, without asking its
                        // avatar.
                        if (IsStand() == false) { return false; }
                        PlayerAvatar avatar = (PlayerAvatar)getAvatar();
                        return avatar.IsPlaying();
                    }

                    ///	<summary>
                    /// キャラクターID.
                    /// </summary>
                    public int GetCharaID() {
                        // Reads the character id from the unit data. createAvatar uses the same id
                        // to build the avatar.
                        var data = m_Data.unitData.GetData();
                        return data.charaData.iCharaId;
                    }

                    /// <summary>
                    /// 向き設定.
                    /// <param name="iDir">向き</param>
                    /// </summary>
                    public void SetFlip(int iDir)
                    {
                        PlayerAvatar avatar = (PlayerAvatar)getAvatar();
                        // Forwards to PlayerAvatar.SetFlip: a positive direction turns horizontal
                        // flip on, and zero or negative turns it off. For example, the commander
                        // passes its block count, so moving by -2 blocks clears the flip.
                        avatar.SetFlip(iDir);
                    }

                    /// <summary>
                    /// スターを加算.
                    /// <param name="iAmount">量</param>
                    /// <param name="attribute">属性</parma>
                    /// </summary>
                    public void AddStar(int iAmount, Define.EAttribute attribute)
                    {
                        // The popup goes through the virtual addStar, which Helper overrides to do
                        // nothing. The star amount is still written into the unit data for both
                        // classes.
                        addStar(iAmount, attribute);
                        m_Data.unitData.AddStar(attribute, iAmount);
                    }

                    /// <summary>
                    /// スキルを発動.
                    /// </summary>
                    public void Skill()
                    {
                        PlayerAvatar avatar = (PlayerAvatar)getAvatar();

                        // 移動する.
                        Vector3 pos = getPosition();
                        // Only z changes: it becomes TopLayerPositionZ minus the avatar's current
                        // world z. For example, with a top-layer value of 0 and an avatar world z
                        // of -10, the unit's z becomes 10, while x and y stay where they were.
                        pos.z = SpriteStudio.Define.TopLayerPositionZ - avatar.GetWorldPosition().z;
                        setPosition(pos);

                        // スーパーアーマーOn.
                        m_bSuperArmor = true;

                        // アニメーション変更.
                        avatar.PlaySkillAnimation();
                        // Frame updates stay on through SKILL_PAUSE and SKILL, and exec turns them
                        // off once the unit has risen to y 1500. The invocation effect is not kept
                        // in a field. The looping SkillEffectTask is kept in m_SkillEffect so exec
                        // can start it after the pose and remove it at the top. Entering
                        // SKILL_PAUSE also makes isInvincible return true.
                        avatar.SetUpdateFrame(true);

                        // スキルエフェクト表示.
                        addTask(new SkillInvocationEffectTask(GetAvatarGameObject()));

                        // スキルエフェクトタスクを作成.
                        m_SkillEffect = addTask<SkillEffectTask>(new SkillEffectTask(this));

                        // スキル準備.
                        readySkill();

                        // 再生.
                        playSE(219, null, 1.0f, null);

                        // フェーズ変更.
                        m_Step = EStep.SKILL_PAUSE;
                    }

                    /// <summary>
                    /// 攻撃時間をクリア.
                    /// </summary>
                    public void ClearAttackTime() { clearAttackTime(); }

                    /// <summary>
                    /// 戦闘開始.
                    /// </summary>
                    public void Participate()
                    {
                        // A standing unit is shown, loses super armor and runs the inherited
                        // participation. A downed unit shows its coffin with the power-up effect
                        // hidden. Either way the step becomes ACTIVE, which re-enables exec's
                        // default branch.
                        if (IsStand() == true)
                        {
                            ShowAvatar();
                            m_bSuperArmor = false;
                            base.Participate();
                        } else {
                            m_CoffinTask.SetActiveGameObject(true);
                            if(m_Data.bPowerUp == true){
                                m_PowerUpEffectTask.SetActiveGameObject(false);
                            }
                        }
                        m_Step = EStep.ACTIVE;
                    }

                    /// <summary>
                    /// スキルが発動可能か？
                    /// <returns>true::発動可能</returns>
                    /// </summary>
                    public override bool IsReadySkill()
                    {
                        // Returns false only in SKILL_WAIT, the span between invocationSkill and
                        // endSkill. It returns true in every other step, including SKILL_PAUSE and
                        // SKILL.
                        return m_Step == EStep.SKILL_WAIT ? false : true;
                    }

                    /// <summary>
                    /// クリア演出開始.
                    /// </summary>
                    public override void PlayClearAnimation()
                    {
                        // Affection counting stops before the standing check, so a unit that is
                        // down at clear time also stops gaining affection.
                        m_bAffectionStop = true;            //好感度アップカウント休止
                        
                        // まだ動いているのなら無視する.
                        if (IsStand() == false) { return; }

                        // クリアアニメーション再生.
                        PlayerAvatar avatar = (PlayerAvatar)getAvatar();
                        // The animation does not loop. While it plays, exec's CLEAR branch waits;
                        // afterwards it counts down this wait time and calls PlayClearAnimation
                        // again. The result is a repeating cycle of animation, then one second of
                        // pause.
                        avatar.PlayClearAnimation();

                        // 1秒待つ.
                        m_fClearWaitTime = 1.0f;

                        // クリアフラグON
                        m_bClear = true;

                        // フェーズ変更.
                        m_Step = EStep.CLEAR;
                    }

                    /// <summary>
                    /// コンボ加算.
                    /// </summary>
                    /// <param name="fAffectionUpTime">アップ時間</param>
                    /// <param name="iUpUpperLimitAffection">アップ回数</param>
                    public static void SetAffectionData(float fAffectionUpTime, int iUpUpperLimitAffection)
                    {
                        // These statics are shared by every Player. init copies the cap into
                        // m_iUpAffection when it runs, so a later call changes the interval and
                        // the cap check for existing units but not their remaining count.
                        s_m_fAffectionUpTime = fAffectionUpTime;
                        s_m_iUpUpperLimitAffection = iUpUpperLimitAffection;
                    }
#endregion

#region MenuTaskから継承したメソッド
                    /// <summary>
                    /// オブジェクト名を取得.
                    /// <returns>オブジェクト名</returns>
                    /// </summary>
                    protected override string getObjName() { return "Player"; }

                    /// <summary>
                    /// 初期化.
                    /// </summary>
                    protected override void initialize()
                    {
                        // 祖先クラス
                        base.initialize();

                        // 棺桶タスクを作成.
                        m_CoffinTask = addTask<CoffinTask>(new CoffinTask());
                        // The coffin lives under the unit's own game object.
                        // CoffinTask.initialized deactivates it until swoon, Enter or Participate
                        // shows it.
                        m_CoffinTask.SetParentGameObject(getGameObject());

                        //クリアフラグを初期化
                        m_bClear = false;

                        //好感度カウントストップフラグ
                        m_bAffectionStop = false;

                        // This is the only place the power-up task is created, so the field stays
                        // null when bPowerUp is false. Each other access checks the same flag.
                        if(m_Data.bPowerUp == true){
                            m_PowerUpEffectTask = addTask<PowerUpEffectTask>(new PowerUpEffectTask(this));
                        }

                        // チュートリアルなら不死身にする
                        if (((Data)App.Data.GetSceneTemporaryData()).IsTutorial() == true) { m_bUndead = true; }
                        else { m_bUndead = false; }
                    }

                    /// <summary>
                    /// 処理.
                    /// </summary>
                    protected override void exec()
                    {
                        // The step decides whether this frame runs battle logic at all. Only the
                        // default branch, which covers ACTIVE and SKILL_WAIT, calls base.exec and
                        // counts affection.
                        switch (m_Step)
                        {
                            // While changing, entering, dropping or hidden, nothing runs, so the
                            // unit neither attacks nor gains affection.
                            case EStep.CHANGE:      // 変更中は動かない.
                            case EStep.ENTER:       // 入場中は動かない.
                            case EStep.DROP:        // 退場中は動かない.
                            case EStep.HIDDEN:      // 消えている間は動かない.
                                break;
                            case EStep.CLEAR:       // クリア.
                                // アニメーション再生中なら無視する.
                                if (((PlayerAvatar)getAvatar()).IsPlaying() == true) { break; }
                                // Counts scaled time only after the clear animation has stopped.
                                // For example, at 60 fps each frame takes about 0.0167 from the
                                // 1.0 wait, so the animation replays after about 60 idle frames.
                                m_fClearWaitTime -= Time.deltaTime;
                                if (m_fClearWaitTime <= 0.0f) { PlayClearAnimation(); }
                                break;
                            // Waits for the non-looping skill animation from Skill to finish. Then
                            // the unit switches to footwork and the paused skill effect is started
                            // before the rise begins.
                            case EStep.SKILL_PAUSE: // スキル発動ポーズ中.
                                if (((PlayerAvatar)getAvatar()).IsPlaying() == true) { break; }
                                getAvatar().PlayFootworkAnimation();
                                m_SkillEffect.PlayAnimation();
                                m_Step = EStep.SKILL;
                                break;
                            case EStep.SKILL:
                                Vector3 pos = getPosition();
                                // The unit rises until its y reaches 1500, then removes the
                                // effect, stops avatar frame updates, invokes the skill and waits
                                // in SKILL_WAIT.
                                if (pos.y >= 1500.0f)
                                {
                                    // The task is removed before the field is cleared. Nothing
                                    // else in this class reads m_SkillEffect after this point
                                    // until the next Skill call.
                                    removeTask(m_SkillEffect);
                                    m_SkillEffect = null;

                                    // アニメーション変更.
                                    ((PlayerAvatar)getAvatar()).SetUpdateFrame(false);

                                    // スキル発動.
                                    invocationSkill();
                                    // SKILL_WAIT has no case of its own, so the default branch
                                    // runs battle logic while the skill is pending. endSkill moves
                                    // the step on to SKILL_END.
                                    m_Step = EStep.SKILL_WAIT;
                                }
                                else
                                {
                                    // The rise uses unscaled time, so it continues while Unity's
                                    // time scale is 0. For example, at 60 fps each frame adds
                                    // about 83.3, so going from y 0 to 1500 takes 18 frames, about
                                    // 0.3 s.
                                    pos.y += 5000.0f * Time.unscaledDeltaTime;
                                    setPosition(pos);
                                }
                                break;
                            // This runs for one frame: it places the end effect at the unit's
                            // world position and then waits for the avatar's animation, which
                            // endSkill started through Enter.
                            case EStep.SKILL_END:
                                // スキル終了.
                                Menu.Chara.Control.StartEffect(GetWorldPosition());
                                m_Step = EStep.SKILL_END_WAIT;
                                break;
                            // Once the avatar's animation has stopped, Participate shows the unit,
                            // clears super armor and returns it to ACTIVE.
                            case EStep.SKILL_END_WAIT: // スキル終了待ち.
                                            // アニメーションが再生中なら無視する.
                                if (getAvatar().IsAnimationPlaying() == true) { break; }

                                // 実装に戻す.
                                Participate();
                                m_Step = EStep.ACTIVE;
                                break;
                            // Covers ACTIVE and SKILL_WAIT. After a clear, this calls
                            // PlayClearAnimation every frame. For a standing unit that moves the
                            // step to CLEAR, so the clear cycle resumes after any step change.
                            default:
                                // クリア済みか？
                                if (m_bClear == true) { PlayClearAnimation(); }
                                else { base.exec(); calculationUpAffection(); }
                                break;
                        }
                    }

                    /// <summary>
                    /// 初期化.
                    /// </summary>
                    protected override void init()
                    {
                        // Each init grants a full set of affection-ups from the shared cap. It
                        // also restarts the participation timer, drops battle membership and super
                        // armor, and returns to ACTIVE.
                        m_iUpAffection = s_m_iUpUpperLimitAffection;
                        m_fParticipationTime = 0.0f;
                        m_BattleMember = false;
                        m_bSuperArmor = false;
                        m_Step = EStep.ACTIVE;
                    }

                    /// <summary>
                    /// 攻撃間隔時間(s)を取得.
                    /// <returns>攻撃間隔時間(s)</returns>
                    /// </summary>
                    protected override float getAttackWaitTime()
                    {
                        // The attack interval in seconds comes straight from the attack parameter
                        // sent with the unit data.
                        return m_Data.attackParam.itvl;
                    }

                    /// <summary>
                    /// 攻撃.
                    /// </summary>
                    protected override void attack()
                    {
                        // Shot speed is 1000 times spd_rate, so a spd_rate of 1.5 gives 1500. The
                        // network picture id is mapped to an app id. A type of 1 fires a normal
                        // shot, and any other type value performs a melee attack.
                        Network.AtkParam atk = m_Data.attackParam;

                        // データ作成.
                        SShotData data = new SShotData(
                            1000.0f * atk.spd_rate,
                            atk.pow,
                            (Define.EAttribute)atk.attr,
                            networkIdToAppId(atk.pic_id));

                        if(atk.type == 1)
                        {
                            normalShot(data);
                        } else {
                            melee(data);
                        }
                    }

                    /// <summary>
                    /// ダメージ音を再生するか？
                    /// <returns>true::再生する</returns>
                    /// </summary>
                    protected override bool isPlayDamageSE() {
                        // ボイスを再生するので効果音は再生しない.
                        return false;
                    }

                    /// <summary>
                    /// 回復.
                    /// <param name="iValue">回復値</param>
                    /// <param name="color">回復量の色</param>
                    /// </summary>
                    protected override void cure(int iValue, Color color)
                    {
                        // Heal numbers are reported through the popup callback only while the unit
                        // is resting. Otherwise this override shows nothing.
                        if (IsRest() == true) { m_PopupCallback(this, iValue, color); }
                    }

                    /// <summary>
                    /// ダメージ表示.
                    /// <param name="iValue">表示値</param>
                    /// <param name="color">表示色</param>
                    /// <param name="vSize">サイズ</param>
                    /// </summary>
                    protected override void damagePopup(int iValue, Color color, Vector3 vSize)
                    {
                        // An active battle member uses the inherited popup. A resting or benched
                        // unit reports through the callback instead. isShowHitEffect applies the
                        // same test.
                        if (IsRest() == false && IsBattleMember() == true)
                        {
                            base.damagePopup(iValue, color, vSize);
                        }
                        else
                        {
                            m_PopupCallback(this, iValue, color);
                        }
                    }

                    /// <summary>
                    /// スーパーアーマー.
                    /// <returns>スーパーアーマーか？</returns>
                    /// </summary>
                    protected override bool isSuperArmor() { return m_bSuperArmor; }

                    /// <summary>
                    /// 不死身か？
                    /// <returns>不死身か？</returns>
                    /// </summary>
                    protected override bool isUnDead() { return m_bUndead; }

                    /// <summary>
                    /// 無敵か？
                    /// <returns>無敵か？</returns>
                    /// </summary>
                    protected override bool isInvincible() {
                        // Invincibility covers only the pose and the rise of a skill. SKILL_WAIT
                        // and the end steps are not invincible.
                        switch (m_Step)
                        {
                            case EStep.SKILL_PAUSE: // スキル発動中は無敵.
                            case EStep.SKILL:       // スキル発動中は無敵.
                                return true;
                            default:
                                return false;
                        }
                    }

                    /// <summary>
                    /// 気絶.
                    /// </summary>
                    override protected void swoon()
                    {
                        // The unit snaps to its local origin and the coffin's appear animation is
                        // rewound. Because lowercase setPosition is used, the coffin's own
                        // position is not updated here. Only battle members actually show the
                        // coffin.
                        setPosition(Vector3.zero);
                        m_CoffinTask.SetAppearAnimation();
                        if (m_BattleMember == true) { m_CoffinTask.SetActiveGameObject(true); }
                    }

                    /// <summary>
                    /// 気絶から復活.
                    /// </summary>
                    override protected void revive()
                    {
                        // Only a battle member plays the effect and enters again. The coffin is
                        // hidden after Enter for every unit, so it ends hidden even if Enter took
                        // its not-standing branch and showed it.
                        if (m_BattleMember == true) {
                            Menu.Chara.Control.StartEffect(GetWorldPosition());
                            Enter();
                        }
                        m_CoffinTask.SetActiveGameObject(false);
                    }

                    /// <summary>
                    /// ヒットエフェクトを表示するか？
                    /// <returns>true::表示する</returns>
                    /// </summary>
                    override protected bool isShowHitEffect()
                    {
                        // 隠れているか、回復中なら表示しない.
                        if (IsRest() == false && IsBattleMember() == true) { return true; }
                        // The hit effect appears for the same units that get the inherited damage
                        // popup: battle members that are not resting.
                        return false;
                    }

                    /// <summary>
                    /// スキル終了.
                    /// </summary>
                    override protected void endSkill()
                    {
                        // 移動する.
                        setPosition(Vector3.zero);
                        // Enter sets super armor, and the next line clears it, so the order
                        // matters. The SKILL_END assignment also replaces the ENTER step that
                        // Enter just set, so exec runs the end-effect branch next frame.
                        Enter();
                        m_bSuperArmor = false;

                        // フェーズ変更.
                        m_Step = EStep.SKILL_END;

                        // 再生.
                        playSE(208, null, 1.0f, null);
                        // The skill voice list may be null, and then only the sound effect plays.
                        if(m_SkillVoice != null){
                            playVoice(m_SkillVoice.GetData(), null);
                        }
                    }

                    /// <summary>
                    /// ガード時の吹き飛びモーション開始処理.
                    /// </summary>
                    override protected void blowOffInit()
                    {
                        // 祖先クラス
                        base.blowOffInit();
                        // A guard blow-off hides the power-up effect after the inherited setup.
                        // Only Enter turns it back on, in its standing branch.
                        if(m_Data.bPowerUp == true){
                            m_PowerUpEffectTask.SetActiveGameObject(false);
                        }
                    }

                    /// <summary>
                    /// アバター生成.
                    /// <returns>アバター</returns>
                    /// </summary>
                    protected override Unit.Avatar createAvatar()
                    {
                        // The avatar is built from the character id, and this unit's damage method
                        // becomes its voice callback for both damage and blow-off.
                        var data = m_Data.unitData.GetData();
                        return new PlayerAvatar(data.charaData.iCharaId, damage);
                    }

                    /// <summary>
                    /// パラメータ取得.
                    /// <returns>パラメータ</returns>
                    /// </summary>
                    protected override SUnitParameter getParameter()
                    {
                        // HP and attack come from the unit data, and rest time and rest HP come
                        // from the scene's battle data. Max HP equals starting HP and max rest
                        // time equals rest time, so the unit starts full. AP and its charge time
                        // are zero.
                        var data = m_Data.unitData.GetData();
                        var batt = ((Data)App.Data.GetSceneTemporaryData()).GetData();

                        SUnitParameter param = new SUnitParameter();
                        param.iHp = data.iHp;
                        param.iHpMax = param.iHp;
                        param.iAp = 0;
                        param.fApChargeTime = 0.0f;
                        param.iAtk = data.iAtk;
                        param.attribute = data.attribute;
                        param.fRestTime = batt.rec_time;
                        param.fRestTimeMax = param.fRestTime;
                        param.iRestHp = batt.rec_val;
                        param.skill = m_Data.skillData;

                        return param;
                    }
#endregion
#region 実装メソッド
                    /// <summary>
                    /// スターが加算された瞬間に呼出される.
                    /// <param name="iAmount">量</param>
                    /// <param name="attribute">属性</parma>
                    /// </summary>
                    virtual protected void addStar(int iAmount, Define.EAttribute attribute)
                    {
                        // 色を属性から判断する.
                        Color color;
                        // The star popup color follows the attribute. For example, 3 stars of FIRE
                        // show "+3" in red, 130 units above the avatar. Any attribute not listed
                        // uses white.
                        switch (attribute)
                        {
                            case Define.EAttribute.FIRE:    color = Color.red;   break;
                            case Define.EAttribute.WATER:   color = Color.blue;  break;
                            case Define.EAttribute.WIND:    color = Color.green; break;
                            case Define.EAttribute.HOLY:    color = Color.yellow; break;
                            case Define.EAttribute.DARK:    color = Color.gray; break;
                            default:                        color = Color.white; break;
                        }
                        Menu.Control.Popup("+" + iAmount.ToString(), color, getAvatar().GetWorldPosition() + new Vector3(0.0f, 130.0f, 0.0f), Vector3.one);
                    }

                    /// <summary>
                    /// アップ(好感度)計算.
                    /// </summary>
                    private void calculationUpAffection()
                    {
                        // 計算停止中なら無視する.
                        if (m_bAffectionStop == true) { return; }

                        // Only a battle member with affection-ups left accumulates scaled time.
                        // For example, with an interval of 10 and a cap of 3, ups happen at about
                        // 10, 20 and 30 seconds, and any excess time carries over. After the third
                        // up the remaining count is 0 and counting ends. If the unit data is
                        // already at the cap, no up happens, but the count still goes down.
                        if (m_BattleMember == true && m_iUpAffection > 0)
                        {
                            m_fParticipationTime += Time.deltaTime;
                            if (m_fParticipationTime >= s_m_fAffectionUpTime)
                            {
                                // アップ値上限チェック.
                                if (m_Data.unitData.GetUpAffection() < s_m_iUpUpperLimitAffection)
                                {
                                    m_Data.unitData.UpAffection();
                                }

                                // アップ(好感度)を規定回数行ったら終了.
                                if (--m_iUpAffection > 0) { m_fParticipationTime -= s_m_fAffectionUpTime; }
                            }
                        }
                    }

                    /// <summary>
                    /// ダメージ.
                    /// </summary>
                    private void damage()
                    {
                        // Plays a damage voice only if a damage voice list was supplied. The
                        // avatar calls this for both damage and blow-off.
                        if (m_DamageVoice != null)
                        {
                            playVoice(m_DamageVoice.GetData(), null);
                        }
                    }
#endregion

#region 内部クラス
                    /// <summary>
                    /// プレイヤーアバター.
                    /// </summary>
                    private class PlayerAvatar : Unit.Avatar
                    {
                        /// <summary>
                        /// ダメージコールバック.
                        /// </summary>
                        private System.Action m_DamageCallback = null;

                        #region コンストラクタ/デストラクタ
                        /// <summary>
                        /// コンストラクタ.
                        /// <param name="iCharaID">プレイヤーキャラクターID</param>
                        /// <param name="damageCallback">ダメージコールバック</param>
                        /// </summary>
                        public PlayerAvatar(int iCharaID, System.Action damageCallback) : base(iCharaID)
                        {
                            // The callback is later invoked without a null check, so the unit must
                            // pass a callback; createAvatar passes its damage method.
                            m_DamageCallback = damageCallback;
                        }
                        #endregion

                        #region インターフェース
                        /// <summary>
                        /// 脱退.
                        /// <param name="parentGameObject">親ゲームオブジェクト</param>
                        /// </summary>
                        public void Leave(GameObject parentGameObject)
                        {
                            // The avatar is re-parented first, then paused and made invisible, so
                            // it stays frozen under its new parent until it is shown again.
                            SetParentGameObject(parentGameObject);
                            pause();			// ポーズする.
                            Hide();				// 不可視にする.
                        }

                        /// <summary>
                        /// 方向を設定する.
                        /// <param name="iDir">向き</param>
                        /// </summary>
                        public void SetFlip(int iDir)
                        {
                            // Only the sign of the direction matters: 2 flips, while 0 and -2 both
                            // leave the avatar unflipped.
                            setHFlip(iDir > 0 ? true : false);
                        }

                        /// <summary>
                        /// 入場アニメーションに切り替える.
                        /// </summary>
                        public void PlayEnterAnimation() {
                            // Each Play*Animation index pairs with the index overrides at the end
                            // of this class. Each turns looping off, because exec's SKILL_PAUSE
                            // and CLEAR branches wait for IsPlaying to become false.
                            replaceAnimation(3);
                            setLoop(false);
                        }

                        /// <summary>
                        /// 退場アニメーションに切り替える.
                        /// </summary>
                        public void PlayDropAnimation() {
                            replaceAnimation(4);
                            setLoop(false);
                        }

                        /// <summary>
                        /// スキルアニメーションに切り替える.
                        /// </summary>
                        public void PlaySkillAnimation() {
                            // Without looping off, IsPlaying would not turn false and SKILL_PAUSE
                            // would not advance to the rise.
                            replaceAnimation(6);
                            setLoop(false);
                        }

                        /// <summary>
                        /// クリア演出アニメーションに切り替える.
                        /// </summary>
                        public void PlayClearAnimation() {
                            // Looping is off so the CLEAR countdown in exec can start once the
                            // animation ends.
                            replaceAnimation(7);
                            setLoop(false);
                        }

                        /// <summary>
                        /// 再生中か？
                        /// <returns>true::再生中</returns>
                        /// </summary>
                        public bool IsPlaying() { return isPlaying(); }

                        /// <summary>
                        /// アップデートのON/OFF.
                        /// <param name="bFlag">true::ON  false::OFF</param>
                        /// </summary>
                        public void SetUpdateFrame(bool bFlag) { setUpdateFrame(bFlag); }
                        #endregion

                        #region オーバーライド
                        /// <summary>
                        /// ぶっ飛びSEのインデックスを取得.
                        /// <returns>SEのインデックス</returns>
                        /// </summary>
                        protected override int getBlowOffSEIndex()
                        {
                            return 211;
                        }

                        /// <summary>
                        /// ダメージボイスを取得する.
                        /// </summary>
                        protected override void getDamageVoice()
                        {
                            // Damage and blow-off both go to the same unit callback, so both play
                            // from the damage voice list.
                            m_DamageCallback();
                        }

                        /// <summary>
                        /// 吹き飛びボイスを取得する.
                        /// </summary>
                        protected override void getBlowOffVoice()
                        {
                            m_DamageCallback();
                        }

                        /// <summary>
                        /// 待機アニメーションインデックスを取得.
                        /// <returns>アニメーションインデックス</returns>
                        /// </summary>
                        protected override int getFootWorkAnimationIndex() { return 0; }

                        /// <summary>
                        /// 攻撃アニメーションインデックスを取得.
                        /// <returns>アニメーションインデックス</returns>
                        /// </summary>
                        protected override int getAttackAnimationIndex() { return 2; }

                        /// <summary>
                        /// ダメージ演出アニメーションインデックスを取得.
                        /// <returns>アニメーションインデックス</returns>
                        /// </summary>
                        protected override int getDamageAnimationIndex() { return 1; }

                        /// <summary>
                        /// ぶっ飛びアニメーションインデックスを取得.
                        /// <returns>アニメーションインデックス</returns>
                        /// </summary>
                        protected override int getBlowOffAnimationIndex() { return 5; }
                        #endregion
                    }

                    /// <summary>
                    /// 棺桶タスク.
                    /// </summary>
                    private class CoffinTask : MenuBaseTask
                    {
                        /// <summary>
                        /// No setup happens here. The content is arranged in initialized once
                        /// loading is done.
                        /// </summary>
                        public CoffinTask(){}

                        /// <summary>
                        /// 有効/無効の切り替え.
                        /// <param name="bFlag">有効:true 無効:false</param>
                        /// </summary>
                        public void SetActiveGameObject(bool bFlag) { getGameObject().SetActive(bFlag); }

                        /// <summary>
                        /// 位置を設定する
                        /// <param name="vPos">位置情報</param>
                        /// </summary>
                        public void SetPosition(Vector3 vPos)
                        {
                            // This sets the coffin's local position relative to its parent, which
                            // initialize sets to the unit's own object.
                            getGameObject().transform.localPosition = vPos;
                        }

                        /// <summary>
                        /// 位置を加算する.
                        /// <param name="vAdd">加算する位置情報</param>
                        /// </summary>
                        public void AddPosition(Vector3 vAdd)
                        {
                            // localPosition is a Vector3 value, so the offset is applied to a copy
                            // and then assigned back.
                            Vector3 vPos = getGameObject().transform.localPosition;
                            vPos += vAdd;
                            getGameObject().transform.localPosition = vPos;
                        }

                        /// <summary>
                        /// 出現アニメーション再生.
                        /// </summary>
                        public void SetAppearAnimation()
                        {
                            // 出現アニメーションに設定する.
                            MenuPartTask task = getContentTask(0);
                            // Rewinds the first content part to animation 0 and forces an update,
                            // so the appearance starts from its first frame the moment the coffin
                            // is activated.
                            task.PlayAnimation(0);
                            task.ForceUpdate();
                        }

                        ///	<summary>
                        /// 初期化が完了した時に呼び出される.
                        ///	</summary>
                        protected override void initialized() {
                            // The coffin is centred, paused on animation 0 and force-updated so a
                            // frame is ready. It is then deactivated until a swoon, Enter or
                            // Participate shows it.
                            MenuPartTask task = getContentTask(0);
                            task.SetPosition(Vector3.zero);
                            task.PlayAnimation(0);
                            task.PauseAnimation();
                            task.ForceUpdate();
                            SetActiveGameObject(false);
                        }

                        ///	<summary>
                        /// ロードデータのインデックスを取得する.
                        /// <returns>ロードデータのインデックス</returns>
                        /// </summary>
                        protected override int getLoadDataIndex() { return (int)ResourceDefine.EIndexMenu.GAME_COFFIN; }
                    }

                    /// <summary>
                    /// スキル発動エフェクト.
                    /// </summary>
                    private class SkillInvocationEffectTask : SsaListBaseTask
                    {
                        /// <summary>
                        /// 親ゲームオブジェクト.
                        /// </summary>
                        private GameObject m_ParentGameObject = null;

                        /// <summary>
                        /// 初期化フラグ.
                        /// </summary>
                        private bool m_bInit = false;

                        #region コンストラクタ/デストラクタ
                        /// <summary>
                        /// コンストラクタ.
                        /// <param name="parentGameObject">親ゲームオブジェクト</param>
                        /// </summary>
                        public SkillInvocationEffectTask(GameObject parentGameObject)
                        {
                            // The parent is only stored here and applied in initialize.
                            m_ParentGameObject = parentGameObject;
                        }
                        #endregion

                        #region インターフェース
                        /// <summary>
                        /// 演出が終了しているか？
                        /// <returns>true::終了している</returns>
                        /// </summary>
                        public override bool IsEnd()
                        {
                            // The effect is never reported as ended before initialize has started
                            // its animation. After that it ends when the non-looping animation
                            // stops.
                            if (m_bInit == false) { return false; }
                            return isPlaying() == true ? false : true;
                        }
                        #endregion

                        #region オーバーライド
                        /// <summary>
                        /// 初期化.
                        /// </summary>
                        protected override void initialize()
                        {
                            // 最前面のレイヤ.
                            setMidLayer();

                            // 座標
                            setPosition(new Vector3(0.0f, 0.0f, SpriteStudio.Define.ObjectSpace));

                            // 親オブジェクトを設定.
                            SetParentGameObject(m_ParentGameObject);

                            // 再生.
                            replaceAnimation((int)EffectAnimation.SKILL_INVOCATION);
                            // The invocation effect plays once with frame updates on, which is
                            // what lets IsEnd turn true.
                            setLoop(false);
                            setUpdateFrame(true);
                            m_bInit = true;
                        }

                        /// <summary>
                        /// 終了処理.
                        /// </summary>
                        protected override void cleanUp()
                        {
                            // Tearing down the task destroys its game object, so nothing of the
                            // effect remains under the avatar.
                            GameObject.Destroy(getGameObject());
                        }

                        /// <summary>
                        /// ロードデータのカテゴリーを取得する.
                        /// <returns>ロードデータのカテゴリー</returns>
                        /// </summary>
                        protected override ECategory getLoadDataCategory() { return ECategory.EFFECT; }

                        /// <summary>
                        /// ロードデータのインデックスを取得する.
                        /// <returns>ロードデータのインデックス</returns>
                        /// </summary>
                        protected override int getLoadDataIndex() { return (int)EffectSs.SKILL_EFFECT; }
                        #endregion
                    }

                    /// <summary>
                    /// スキル発動に合わせる演出.
                    /// </summary>
                    private class SkillEffectTask : SsaListBaseTask
                    {
                        /// <summary>
                        /// ユニット.
                        /// </summary>
                        private Unit m_Unit;

                        #region コンストラクタ/デストラクタ
                        /// <summary>
                        /// コンストラクタ.
                        /// <param name="unit">ユニット</param>
                        /// </summary>
                        public SkillEffectTask(Unit unit)
                        {
                            m_Unit = unit;
                        }
                        #endregion

                        #region インターフェース
                        /// <summary>
                        /// 演出開始.
                        /// </summary>
                        public void PlayAnimation()
                        {
                            play();
                        }
                        #endregion
#region オーバーライド
                        /// <summary>
                        /// 初期化.
                        /// </summary>
                        protected override void initialize()
                        {
                            // 最前面のレイヤ.
                            setMidLayer();
                            // The effect is parented to the avatar, so it follows the unit during
                            // the rise. It starts paused until exec's SKILL_PAUSE branch calls
                            // PlayAnimation.
                            setPosition(new Vector3(0.0f, 0.0f, -SpriteStudio.Define.ObjectSpace));

                            // 親オブジェクトを設定.
                            SetParentGameObject(m_Unit.GetAvatarGameObject());

                            // アニメーションを設定.
                            replaceAnimation((int)EffectAnimation.SKILL);
                            // Looping keeps the effect running for as long as the rise lasts. exec
                            // removes the task once the unit reaches y 1500.
                            setLoop(true);
                            setUpdateFrame(true);

                            // 初期はポーズ状態.
                            pause();
                        }

                        /// <summary>
                        /// 終了処理.
                        /// </summary>
                        protected override void cleanUp()
                        {
                            // Removal from exec destroys the effect's game object here.
                            GameObject.Destroy(getGameObject());
                        }

                        /// <summary>
                        /// ロードデータのカテゴリーを取得する.
                        /// <returns>ロードデータのカテゴリー</returns>
                        /// </summary>
                        protected override ECategory getLoadDataCategory() { return ECategory.EFFECT; }

                        /// <summary>
                        /// ロードデータのインデックスを取得する.
                        /// <returns>ロードデータのインデックス</returns>
                        /// </summary>
                        protected override int getLoadDataIndex() { return (int)EffectSs.SKILL_EFFECT; }
                        #endregion
                    }

                    /// <summary>
                    /// パワーアップエフェクト.
                    /// </summary>
                    private class PowerUpEffectTask : SsaListBaseTask
                    {
                        /// <summary>
                        /// ユニット.
                        /// </summary>
                        private Unit m_Unit;

                        /// <summary>
                        /// 初期化フラグ.
                        /// </summary>
                        private bool m_bInit;

                        #region コンストラクタ/デストラクタ
                        /// <summary>
                        /// コンストラクタ.
                        /// <param name="unit">ユニット</param>
                        /// </summary>
                        public PowerUpEffectTask(
                            Unit unit)
                        {
                            // Only the unit is stored. Its avatar object is looked up during
                            // initialize and exec.
                            m_Unit = unit;
                        }
                        #endregion
#region オーバーライド
                        /// <summary>
                        /// 初期化.
                        /// </summary>
                        protected override void initialize()
                        {
                            // 最前面のレイヤ.
                            setMidLayer();
                            // The avatar object may not exist yet when this runs. m_bInit records
                            // whether the effect could be attached now or must wait for exec.
                            setPosition(new Vector3(0.0f, 0.0f, -SpriteStudio.Define.ObjectSpace));

                            GameObject parentGameObject = m_Unit.GetAvatarGameObject();

                            // 親オブジェクトを設定.
                            SetParentGameObject(parentGameObject);

                            if(parentGameObject != null){
                                m_bInit = true;
                            } else {
                                m_bInit = false;
                            }

                            // アニメーションを設定.
                            replaceAnimation((int)EffectAnimation.POWERUP);
                            // The effect loops and starts inactive. The Player's Enter turns it on
                            // only for a standing unit.
                            setLoop(true);

                            // 最初は非アクティブ/
                            SetActiveGameObject(false);
                        }

                        /// <summary>
                        /// 処理.
                        /// </summary>
                        protected override void exec()
                        {
                            // Each frame retries the parent lookup until the avatar object exists,
                            // then attaches once and stops checking.
                            if (m_bInit == false && m_Unit.GetAvatarGameObject() != null)
                            {
                                // 親オブジェクトを設定.
                                SetParentGameObject(m_Unit.GetAvatarGameObject());
                                m_bInit = true;
                            }
                        }

                        /// <summary>
                        /// 終了処理.
                        /// </summary>
                        protected override void cleanUp()
                        {
                            // Destroys the effect's game object when the task is torn down.
                            GameObject.Destroy(getGameObject());
                        }

                        /// <summary>
                        /// ロードデータのカテゴリーを取得する.
                        /// <returns>ロードデータのカテゴリー</returns>
                        /// </summary>
                        protected override ECategory getLoadDataCategory() { return ECategory.EFFECT; }

                        /// <summary>
                        /// ロードデータのインデックスを取得する.
                        /// <returns>ロードデータのインデックス</returns>
                        /// </summary>
                        protected override int getLoadDataIndex() { return (int)EffectSs.SKILL_EFFECT; }
#endregion
                    }
#endregion
                    /// <summary>
                    /// プレイヤー用ステップ.
                    /// </summary>
                    private enum EStep
                    {
                        ACTIVE,         // 通常.
                        CHANGE,         // 変更時.
                        ENTER,          // 登場時.
                        DROP,           // 退場時.
                        HIDDEN,         // 見えない.
                        /// <summary>
                        /// Set by Skill. exec leaves this step once the non-looping skill animation
                        /// ends.
                        /// </summary>
                        SKILL_PAUSE,    // スキル発動ポーズ中.
                        SKILL,          // スキル発動.
                        /// <summary>
                        /// The only step in which IsReadySkill returns false. exec runs it through
                        /// its default branch.
                        /// </summary>
                        SKILL_WAIT,     // スキル発動待ち.
                        SKILL_END,      // スキル終了.
                        SKILL_END_WAIT, // スキル終了待ち.
                        /// <summary>
                        /// Entered from PlayClearAnimation. exec alternates a finished clear
                        /// animation with a one-second wait.
                        /// </summary>
                        CLEAR,          // クリア演出
                    }
                }

                /// <summary>
                /// だましプレイヤー.
                /// </summary>
                private class Helper : Player
                {
                    #region コンストラクタ/デストラクタ
                    /// <summary>
                    /// コンストラクタ.
                    /// <param name="data">ユニットデータ</param>
                    /// <param name="popupCallback">ポップアップ表示コールバック</param>
                    /// </summary>
                    public Helper(
                        SUnitData data,
                        System.Action<Player, int, Color> popupCallback,
                        VoiceList damageVoice,
                        VoiceList skillVoice) : base(data, popupCallback, damageVoice, skillVoice)
                    {
                    }
                    #endregion

                    #region オーバーライド実装メソッド
                    /// <summary>
                    /// スターが加算された瞬間に呼出される.
                    /// <param name="iAmount">量</param>
                    /// <param name="attribute">属性</parma>
                    /// </summary>
                    override protected void addStar(int iAmount, Define.EAttribute attribute)
                    {
                        // だましプレイヤーキャラクターなのでポップアップを出さない.
                        return;
                    }
                    #endregion
                }

                /// <summary>
                /// プレイヤー指揮官.
                /// </summary>
                private partial class PlayerCommander : Menu.Chara.Commander
                {
                    /// <summary>
                    /// 移動速度.
                    /// </summary>
                    private const float c_m_fMoveSpeed = 1300.0f;

                    /// <summary>
                    /// 横幅.
                    /// </summary>
                    private float m_fWidth = 0.0f;

                    /// <summary>
                    /// 移動距離
                    /// </summary>
                    private float m_fMove = 0.0f;

                    /// <summary>
                    /// 移動速度.
                    /// </summary>
                    private float m_fMoveSpeed = 0.0f;

                    /// <summary>
                    /// 待機時間.
                    /// </summary>
                    private float m_fWaitTime = 0.0f;

                    /// <summary>
                    /// 移動先オブジェクト(左).
                    /// </summary>
                    private GameObject m_ExitObjectL = null;

                    /// <summary>
                    /// 移動先オブジェクト(右).
                    /// </summary>
                    private GameObject m_ExitObjectR = null;

                    /// <summary>
                    /// 退場ライン(左).
                    /// </summary>
                    private float m_fDropLineL = 0.0f;

                    /// <summary>
                    /// 退場ライン(右).
                    /// </summary>
                    private float m_fDropLineR = 0.0f;

                    /// <summary>
                    /// 待機リスト.
                    /// </summary>
                    private List<Player> m_MoveList = new List<Player>();

                    /// <summary>
                    /// 入場リスト.
                    /// </summary>
                    private List<Player> m_EnterList = new List<Player>();

                    /// <summary>
                    /// 攻撃タイミングをクリアするか？
                    /// </summary>
                    private bool m_bClearAttackTime = false;

                    /// <summary>
                    /// 処理ステップ.
                    /// </summary>
                    private EStep m_Step;

                    /// <summary>
                    /// コンストラクタ.
                    /// </summary>
                    public PlayerCommander() {}

                    /// <summary>
                    /// ユニットを設定.
                    /// <param name="aBattleMember">戦闘時メンバー</param>
                    /// <param name="playerList">プレイヤーのリスト</param>
                    /// <param name="iMoveBlock">位置変更のブロック数</param>
                    /// </summary>
                    public void SetUnit(Player[] aBattleMember, List<Player> playerList, int iMoveBlock)
                    {
                        // The supplied battle members must match the commander's slot count one to
                        // one; otherwise the call leaves everything unchanged.
                        int iNumMember = getNumMember();
                        if (iNumMember != aBattleMember.Length) { return; }

                        // Distance is the slot width times the block count, speed takes the sign
                        // of the direction, and the wait is distance over speed. For example, a
                        // width of 200 and -2 blocks give -400, -1300 and about 0.308 s. Zero
                        // blocks give 0 and a positive speed.
                        m_fMove = m_fWidth * iMoveBlock;
                        m_fMoveSpeed = c_m_fMoveSpeed * (iMoveBlock >= 0 ? 1 : -1);
                        m_fWaitTime = m_fMove / m_fMoveSpeed;

                        // Both lists are rebuilt on every call. m_MoveList ends up with the
                        // outgoing and incoming units, and m_EnterList with the incoming and
                        // filler units.
                        m_MoveList.Clear();
                        m_EnterList.Clear();

                        // 移動先のオブジェクトを取得.
                        GameObject exitObject = iMoveBlock >= 0 ? m_ExitObjectR : m_ExitObjectL;

                        Player unit;
                        // First pass: every unit now in a slot leaves the battle. Each is
                        // re-parented to the exit object on the side of travel, placed where it
                        // currently appears, set to CHANGE, flipped and removed from playerList
                        // for now.
                        for (int i = 0; i < iNumMember; i++)
                        {
                            // 指揮官メンバーにユニットを割り当て.
                            var batt = (BattleMember)getMember(i);
                            unit = (Player)batt.GetUnit();
                            if (unit != null)
                            {
                                m_MoveList.Add(unit);
                                unit.SetBattleMember(false);

                                // 親オブジェクトを消すと座標データが変わるので
                                // 退避しておく.
                                var parent = unit.GetAvatarGameObject();
                                // The world position is saved before re-parenting, because
                                // changing the parent would change the local coordinates.
                                Vector3 pos = parent.transform.position;

                                // 親オブジェクトの変更
                                unit.SetAvatarParentGameObject(exitObject);

                                // 退場先から現在の座標まで移動(退場ライン基準)
                                Vector3 localPos = parent.transform.parent.transform.worldToLocalMatrix.MultiplyPoint3x4(pos);
                                // The saved world point is converted into the space of the
                                // avatar's new parent. Only x is kept, and the Vector2 becomes a
                                // Vector3 with y and z at 0.
                                unit.SetPosition(new Vector2(localPos.x, 0.0f));
                                unit.Change();
                                unit.SetFlip(iMoveBlock);

                                // プレイヤリストから一時的に消す.
                                playerList.Remove(unit);
                            }
                        }

                        // 戦闘時参加メンバー分ループ.
                        for (int i = 0; i < iNumMember; ++i)
                        {
                            // Second pass: each incoming member takes its slot. If it was already
                            // on screen, the first pass put it in m_MoveList; it is taken out of
                            // that list and its world position is saved.
                            var batt = (BattleMember)getMember(i);

                            // 元から画面に居れば位置ブロック変化分だけオフセットする.
                            bool bOut = true;
                            Vector3 vPos = Vector3.zero;
                            if (m_MoveList.Contains(aBattleMember[i]) == true) {
                                bOut = false;
                                m_MoveList.Remove(aBattleMember[i]);
                                vPos = aBattleMember[i].GetAvatarGameObject().transform.position;
                            }

                            // The slot gets the unit and the movement direction. The unit is
                            // marked as a battle member and set to CHANGE, so its exec stays idle
                            // during the move.
                            batt.SetUnit(aBattleMember[i]);
                            batt.SetFlip(iMoveBlock);
                            aBattleMember[i].SetBattleMember(true);
                            aBattleMember[i].Change();

                            // 画面外から移動してくる場合は外のオフセットを加算して配置.
                            float x = -m_fMove;
                            // A member already on screen keeps its current x in its parent's
                            // space. Any other member starts one move distance back at x =
                            // -m_fMove, for example -400 for width 200 and 2 blocks, and is hidden
                            // unless the block count is 0.
                            if (bOut == false)
                            {
                                GameObject parent = aBattleMember[i].GetAvatarGameObject();
                                Vector3 local = parent.transform.parent.transform.worldToLocalMatrix.MultiplyPoint3x4(vPos);
                                x = local.x;
                            }
                            else if (iMoveBlock != 0) { aBattleMember[i].Hidden(); }

                            aBattleMember[i].SetPosition(new Vector2(x, 0.0f));
                            // Every incoming member is listed both to move and to enter, and
                            // leaves playerList until the move is over.
                            m_MoveList.Add(aBattleMember[i]);
                            m_EnterList.Add(aBattleMember[i]);

                            // プレイヤリストから一時的に消す.
                            playerList.Remove(aBattleMember[i]);
                        }

                        // ブロック数が戦闘時に参加しているメンバーより
                        // 大きい場合は空欄を生成する.
                        if (Mathf.Abs(iMoveBlock) > iNumMember)
                        {
                            // When the shift is wider than the battle party, the remaining units
                            // in playerList are lined up as hidden filler behind the party edge on
                            // the side of travel.
                            float fOffset = 0.0f;
                            Vector3 vPos;
                            if (iMoveBlock > 0) {
                                vPos = aBattleMember[iNumMember - 1].GetAvatarGameObject().transform.parent.position;
                                fOffset = m_fWidth;
                            } else {
                                vPos = aBattleMember[0].GetAvatarGameObject().transform.parent.position;
                                fOffset = -m_fWidth;
                            }
                            // The edge slot's world position is converted into the exit object's
                            // space and then moved one slot outward and back by the move distance.
                            // For example, width 200 and 4 blocks give edge x + 200 - 800 = edge x
                            // - 600, and each further filler unit adds another 200.
                            vPos = exitObject.transform.worldToLocalMatrix.MultiplyPoint3x4(vPos);
                            vPos.x += fOffset - m_fMove;

                            foreach(Player player in playerList)
                            {
                                // 退場先から現在の座標まで移動(退場ライン基準)
                                m_MoveList.Add(player);
                                m_EnterList.Add(player);
                                player.SetBattleMember(false);
                                player.SetAvatarParentGameObject(exitObject);
                                // Filler avatars take the exit object's layer, so they render on
                                // the same layer as the units moving with them.
                                player.GetAvatarGameObject().layer = exitObject.layer;
                                player.SetPosition(new Vector2(vPos.x, 0.0f));
                                player.Change();
                                player.Hidden();
                                player.PlayAnimation();
                                player.SetFlip(iMoveBlock);

                                vPos.x += fOffset;
                            }
                        }
                        // 移動方向が右なら.
                        if (iMoveBlock > 0) { m_bClearAttackTime = true; }
                        else { m_bClearAttackTime = false; }

                        // フェーズ切り替え.
                        m_Step = EStep.CHANGE;
                    }

                    /// <summary>
                    /// ターゲットユニットを取得.
                    /// <resujt>ターゲットのユニット</result>
                    /// </summary>
                    public Unit[] GetTargets()
                    {
                        // Returns one entry per slot, in slot order. An entry is null when its
                        // slot has no target, or when the target is in stealth or not standing.
                        int iNumMember = getNumMember();
                        Unit[] aTarget = new Unit[iNumMember];

                        for (int i = 0; i < iNumMember; i++)
                        {
                            var batt = (BattleMember)getMember(i);
                            Menu.Chara.Member member = batt.GetTarget();

                            aTarget[i] = null;
                            if (member != null && member.IsStealth() == false && member.IsStand() == true)
                            {
                                aTarget[i] = member.GetUnit();
                            }
                        }
                        return aTarget;
                    }

                     /// <summary>
                    /// 動いているか？
                    /// <resujt>true::動いている</result>
                    /// </summary>
                    public bool IsChange() { return m_Step == EStep.CHANGE; }

                    /// <summary>
                    /// 戦闘開始.
                    /// </summary>
                    public void BattleStart()
                    {
                        // Only members still flagged as battle members enter with a start effect.
                        // Filler units from SetUnit were flagged false, so they stay hidden.
                        foreach(Player unit in m_EnterList)
                        {
                            if (unit.IsBattleMember() == true) {
                                unit.Enter();
                                Menu.Chara.Control.StartEffect(unit.GetWorldPosition());
                            }
                        }
                        m_Step = EStep.CHANGE;
                    }
                }
            }
        }
    }
}
