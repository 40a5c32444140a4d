namespace App.Game {
    #if true
    public partial class Menu : MenuObj {
        private static partial class Control {
            //================================================================
            //
            // Functions
            //
            //================================================================
            public static void WriteComebackData() {
                s_m_Instance.writeComebackData();
            }

            public static void ComboAttack() {
                s_m_Instance.comboAttack();
            }

            public static bool IsTapLeftArrow() {
                return s_m_Instance.isTapLeftArrow();
            }

            public static bool IsTapRightArrow() {
                return s_m_Instance.isTapRightArrow();
            }

        }

        //======================================================================
        //
        // チュートリアル
        //
        //======================================================================
        private partial class Tutorial : MenuObj {
            private FrameTask m_FrameTask;

            //==================================================================
            //
            // Functions
            //
            //==================================================================
            public Tutorial() {
            }

            public void OpenWindow(int iNo) {
                m_FrameTask.OpenWindow(iNo);
            }

            //==================================================================
            //
            // private Functions
            //
            //==================================================================
            protected override void initialize() {
                m_FrameTask = this.addMenuTask<FrameTask>(new FrameTask());
                loadResource(loadSuccess, ResourceDefine.ECategory.MESSAGE, 6);
            }

            private void loadSuccess(UnityEngine.Object obj) {
                m_FrameTask.SetMessage(obj);
            }

            //======================================================================
            //
            // フレームタスク
            //
            //======================================================================
            private class FrameTask : MenuBaseTask {
                private enum EStep {
                    IDLE,
                    WINDOW_FRAME_IN,
                    WINDOW_OPEN,
                    WINDOW_FRAME_OUT,
                }

                private MenuPartTask m_WindowTask;
                private CommonButtonTask m_ButtonTask;
                private MenuPartTask m_CursorTask;
                private MenuPartTask m_CusorNullTask;

                private Message.Manager m_MessageManager;

                private int m_iWindowNo;
                private EStep m_Step;
                //==============================================================
                //
                // Function
                //
                //==============================================================
                public FrameTask() {
                }

                public void SetMessage(UnityEngine.Object obj) {
                    m_MessageManager = new Message.Manager();
                    m_MessageManager.CreateBehaviour();
                    m_MessageManager.SetMessageData(obj);
                }

                public void OpenWindow(int iNo) {
                    m_iWindowNo = iNo;

                    string title;
                    string body00;
                    string body01;

                    switch (m_iWindowNo) {
                    case (int)0:
                        title = getMessage(6);
                        body00 = getMessage(7);
                        body01 = string.Empty;
                        break;
                    case (int)1:
                        title = getMessage(8);
                        body00 = getMessage(9);
                        body01 = getMessage(10);
                        break;
                    case (int)2:
                    default:
                        title = getMessage(11);
                        body00 = getMessage(12);
                        body01 = getMessage(13);
                        break;
                    }

                    openWindow(title, body00, body01);
                }
                //==============================================================
                //
                // Private Function
                //
                //==============================================================
                protected override void initialize() {
                    m_WindowTask = getContentTask((int)AnimationIndex.WINDOW);
                    m_WindowTask.SetActiveGameObject(false);

                    m_ButtonTask = new CommonButtonTask();
                    MenuCommonControl.CopyOkButton(m_ButtonTask, m_WindowTask.GetGameObject().layer);
                    m_ButtonTask.SetParentGameObject(m_WindowTask.GetPartGameObject((int)AnimationIndex.WINDOW_PARTS.button), UnityEngine.Vector3.zero);
                    addTask(m_ButtonTask);
                    m_ButtonTask.Initialize();
                    m_ButtonTask.SetUpdateFrame(true);

                    var partTask = getContentTask((int)AnimationIndex.CHARA);
                    partTask.SetParentGameObject(m_WindowTask.GetPartGameObject((int)AnimationIndex.WINDOW_PARTS.chara), UnityEngine.Vector3.zero);

                    var iInfoTask = getContentTask((int)AnimationIndex.INFO);
                    iInfoTask.SetActiveGameObject(false);

                    m_CursorTask = getContentTask((int)AnimationIndex.CURSOR);
                    m_CursorTask.SetActiveGameObject(false);

                    m_CusorNullTask = getContentTask((int)AnimationIndex.CURSOR_NULL);
                    m_CusorNullTask.SetActiveGameObject(false);
                    m_Step = EStep.IDLE;
                }

                protected override void startUp() {
                    m_MessageManager.SetParentGameObject(getGameObject());
                }

                protected override void lateExec() {
                    switch (m_Step) {
                    case EStep.WINDOW_FRAME_IN:
                        if (m_WindowTask.IsPlaying() == true) {
                            break;
                        }

                        m_ButtonTask.Enable();
                        m_Step = EStep.WINDOW_OPEN;
                        break;
                    case EStep.WINDOW_OPEN:
                        if (m_ButtonTask.IsTap() == false) {
                            break;
                        }

                        m_WindowTask.PlayAnimation((int)AnimationIndex.WINDOW_ANIMATION.frameOut + m_iWindowNo*2);
                        m_Step = EStep.WINDOW_FRAME_OUT;
                        break;
                    case EStep.WINDOW_FRAME_OUT:
                        if (m_WindowTask.IsPlaying() == true) {
                            break;
                        }

                        m_WindowTask.SetActiveGameObject(false);

                        App.Control.FadeIn(UnityEngine.Color.black, 0.2f);
                        Menu.Control.TimeStart();

                        if (m_iWindowNo == 0) {
                            var iInfoTask = (InfoTask)getContentTask((int)AnimationIndex.INFO);
                            iInfoTask.Show();
                        }
                        
                        m_Step = EStep.IDLE;
                        break;
                    }
                }

                protected override int getLoadDataIndex() {
                    return (int)ResourceIndex.TUTORIAL;
                }

                protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex) {
                    switch (iAnimationIndex) {
                    case (int)AnimationIndex.CHARA:
                        return new CharaTask();
                    case (int)AnimationIndex.INFO:
                        return new InfoTask();
                    default:
                        return new PartTask();
                    }
                }

                protected override bool isReady() {
                    return (m_MessageManager == null) ? (true) : (false);
                }

                private void openWindow(string title, string body00, string body01) {
                    App.Control.SetFadeData(SpriteStudio.Define.TopLayer, 0.0f, 0.6f, true);
                    App.Control.FadeOut(UnityEngine.Color.black, 0.2f);

                    m_WindowTask.SetActiveGameObject(true);
                    m_WindowTask.PlayAnimation((int)AnimationIndex.WINDOW_ANIMATION.frameIn + (m_iWindowNo*2));

                    m_WindowTask.SetText((int)AnimationIndex.WINDOW_PARTS.title, title);
                    m_WindowTask.SetText((int)AnimationIndex.WINDOW_PARTS.back00, body00);
                    m_WindowTask.SetText((int)AnimationIndex.WINDOW_PARTS.back01, body01);


                    m_ButtonTask.Disable();
                    m_Step = EStep.WINDOW_FRAME_IN;
                    Menu.Control.TimeStop();
                }

                private string getMessage(int iIndex) {
                    return m_MessageManager.GetMessage(iIndex);
                }


                private class CharaTask : MenuPartTask {
                    public CharaTask() {
                    }

                    protected override void initialize() {
                        base.setLoop(true);
                        this.setScale(getInvalidScreenRate());
                        this.setUpdateFrame(true);
                    }
                }

                private class PartTask : MenuPartTask {
                    public PartTask() {
                    }

                    protected override void initialize() {
                        base.initialize();
                        this.setUpdateFrame(true);
                    }
                }

                private class InfoTask : MenuPartTask {
                    private const float c_m_fWaitTime = 8.0f;

                    private EStep m_Step;
                    private float m_fTime;

                    private enum EStep {
                        IDLE,
                        ACTIVE,
                    }

                    public InfoTask() {
                    }

                    public void Show() {
                        m_fTime = c_m_fWaitTime;
                        m_Step = EStep.ACTIVE;
                        this.SetActiveGameObject(true);
                    }

                    protected override void initialize() {
                        this.setLoop(true);
                        m_Step = EStep.IDLE;
                   }

                    protected override void exec() {
                        switch (m_Step) {
                        case EStep.ACTIVE:
                            m_fTime -= UnityEngine.Time.deltaTime;
                            if (m_fTime <= 0.0f) {
                                m_Step = EStep.IDLE;
                                this.SetActiveGameObject(false);
                            }
                            break;
                        }
                    }
                }


            }
        }

        private partial class UI : MenuObj {
            private UITask m_UITask;

            //==================================================================
            //
            // Functions
            //
            //==================================================================
            public UI() {
            }

            public bool Resign() {
                return m_UITask.Resign();
            }

            public void Clear() {
                m_UITask.Clear();
            }

            public void GameOver() {
                m_UITask.GameOver();
            }

            public bool IsPlaying() {
                return m_UITask.IsPlaying();
            }

            public UnityEngine.Vector3 GetCoinPosition() {
                return m_UITask.GetCoinPosition();
            }

            public UnityEngine.GameObject GetHeartPosition() {
                return m_UITask.GetHeartPosition();
            }

            public UnityEngine.GameObject[] GetPlayerPosition() {
                return m_UITask.GetPlayerPosition();
            }

            public UnityEngine.GameObject GetSubstitutePlayerPosition() {
                return m_UITask.GetSubstitutePlayerPosition();
            }

            public UnityEngine.GameObject GetCharaBoardFramePosition() {
                return m_UITask.GetCharaBoardFramePosition();
            }

            public UnityEngine.GameObject[] GetEnemyPosition() {
                return m_UITask.GetEnemyPosition();
            }

            public void CountUpCombo() {
                m_UITask.CountUpCombo();
            }

            public void ClearCombo() {
                m_UITask.ClearCombo();
            }

            public int GetComboCount() {
                return m_UITask.GetComboCount();
            }

            public float SpecialCoinRate() {
                return m_UITask.SpecialCoinRate();
            }

            public void AddSkillText(int iSkill) {
                m_UITask.AddSkillText(iSkill);
            }

            public void CoinUpEffect() {
                m_UITask.ShowCoinUpEffect(true);
            }

            public void ClearCoinUpEffect() {
                m_UITask.ShowCoinUpEffect(false);
            }

            public IClock ShowClock() {
                return m_UITask.ShowClock();
            }

            public bool IsTapLeftArrow() {
                return m_UITask.IsTapLeftArrow();
            }

            public bool IsTapRightArrow() {
                return m_UITask.IsTapRightArrow();
            }

            public void Active() {
                m_UITask.Active();
            }

            public bool IsActive() {
                return m_UITask.IsActive();
            }

            public void Idle() {
                m_UITask.Idle();
            }

            public bool IsIdle() {
                return m_UITask.IsIdle();
            }

            public T RequestCommunication<T>(T obj) where T : App.Network.Obj {
                return base.requestNetwork<T>(obj);
            }

            //==================================================================
            //
            // Private Function
            //
            //==================================================================
            protected override string getObjName() {
                return "UI";
            }

            protected override void awake() {
                m_UITask = this.addMenuTask<UITask>(new UITask());

                Control.SetInstance(this);
            }

            protected override void onDestroy() {
                Control.SetInstance(null);
            }

            public void Popup(string str, UnityEngine.Color color, UnityEngine.Vector3 vPosition, UnityEngine.Vector3 vSize) {
                m_UITask.Popup(str, color, vPosition, vSize);
            }


            //==================================================================
            //
            // UIタスク
            //
            //==================================================================
            private partial class UITask : MenuBaseTask {
                //
                // All
                //
                private ResultBase m_Content;
                private int m_iCombo;

                private ComboTask m_ComboTask;

                private SkillTask m_SkillTask;

                private ClockTask m_ClockTask;

                private PauseWindowTask m_PauseWindowTask;
                private PauseTask m_PauseTask;

                private EStep m_Step;

                //==============================================================
                //
                // Functions
                //
                //==============================================================
                public UITask() {
                }

                public bool Resign() {
                    return (m_Step == EStep.RESIGN) ? (true) : (false);
                }

                public void Clear() {
                    var animationIndex =
                        (((Data)App.Data.GetSceneTemporaryData()).IsChallengeBattle() == false)
                            ? ((int)AnimationIndex.CLEAR)
                            : ((int)AnimationIndex.CHALLENGE_CLEAR)
                        ;
                    m_Content = (ResultBase)getContentTask(animationIndex);
                    m_Content.SetActiveGameObject(true);
                    m_Content.FrameIn();

                    m_Step = EStep.FRAME_IN;
                }

                public void GameOver() {
                    var animationIndex =
                        (((Data)App.Data.GetSceneTemporaryData()).IsChallengeBattle() == false)
                            ? ((int)AnimationIndex.GAMEOVER)
                            : ((int)AnimationIndex.CHALLENGE_GAMEOVER)
                        ;
                    m_Content = (ResultBase)getContentTask(animationIndex);
                    m_Content.SetActiveGameObject(true);
                    m_Content.FrameIn();

                    m_Step = EStep.FRAME_IN;
                }

                public bool IsPlaying() {
                    return (m_Step != EStep.END) ? (true) : (false);
                }

                public UnityEngine.Vector3 GetCoinPosition() {
                    UnityEngine.GameObject coinObj = this.getContentTask((int)AnimationIndex.PART).GetPartGameObject((int)AnimationIndex.PART_PARTS.coin);

                    return worldPositionToCameraLocalPosition(coinObj, coinObj.transform.position);
                }

                public UnityEngine.GameObject GetHeartPosition() {
                    return this.getContentTask((int)AnimationIndex.PART).GetPartGameObject((int)AnimationIndex.PART_PARTS.heart);
                }

                public UnityEngine.GameObject[] GetPlayerPosition() {
                    UnityEngine.GameObject[] array = new UnityEngine.GameObject[3];

                    MenuPartTask partTask = this.getContentTask((int)AnimationIndex.COMMON);
                    array[0] = partTask.GetPartGameObject((int)AnimationIndex.COMMON_PARTS.boardRoot_PositionA);
                    array[1] = partTask.GetPartGameObject((int)AnimationIndex.COMMON_PARTS.boardRoot_PositionB);
                    array[2] = partTask.GetPartGameObject((int)AnimationIndex.COMMON_PARTS.boardRoot_PositionC);

                    return array;
                }

                public UnityEngine.GameObject GetSubstitutePlayerPosition() {
                    return this.getContentTask((int)AnimationIndex.COMMON).GetPartGameObject((int)AnimationIndex.COMMON_PARTS.boardRoot_PositionD);
                }

                public UnityEngine.GameObject GetCharaBoardFramePosition() {
                    return this.getContentTask((int)AnimationIndex.COMMON).GetPartGameObject((int)AnimationIndex.COMMON_PARTS.boardRoot_CharaPositionNumber);
                }

                public UnityEngine.GameObject[] GetEnemyPosition() {
                    UnityEngine.GameObject[] array = new UnityEngine.GameObject[3];

                    MenuPartTask partTask = this.getContentTask((int)AnimationIndex.COMMON);
                    array[0] = partTask.GetPartGameObject((int)AnimationIndex.COMMON_PARTS.boardRoot_EnemyPositionA);
                    array[1] = partTask.GetPartGameObject((int)AnimationIndex.COMMON_PARTS.boardRoot_EnemyPositionB);
                    array[2] = partTask.GetPartGameObject((int)AnimationIndex.COMMON_PARTS.boardRoot_EnemyPositionC);

                    return array;
                }

                public void CountUpCombo() {
                    m_ComboTask.SetCombo(++m_iCombo);
                }

                public void ClearCombo() {
                    m_iCombo = 0;
                    m_ComboTask.ClearCombo();
                }

                public int GetComboCount() {
                    return m_iCombo;
                }

                public float SpecialCoinRate() {
                    return m_ComboTask.SpecialCoinRate();
                }

                public void AddSkillText(int iSkill) {
                    m_SkillTask.AddSkill(iSkill);
                }

                public void ShowCoinUpEffect(bool bFlag) {
                    this.getContentTask((int)AnimationIndex.COIN_UP_EFFECT).SetActiveGameObject(bFlag);
                }

                public IClock ShowClock() {
                    return m_ClockTask;
                }

                public bool IsTapLeftArrow() {
                    return this.getContentTask((int)AnimationIndex.ARROW).IsTapPart((int)AnimationIndex.ARROW_PARTS.leftTap);
                }

                public bool IsTapRightArrow() {
                    return this.getContentTask((int)AnimationIndex.ARROW).IsTapPart((int)AnimationIndex.ARROW_PARTS.rigthTap);
                }

                public void Active() {
                    m_Step = EStep.ACTIVE;
                }

                public bool IsActive() {
                    return (m_Step == EStep.ACTIVE) ? (true) : (false);
                }

                public void Idle() {
                    m_Step = EStep.IDLE;
                }

                public bool IsIdle() {
                    return (m_Step == EStep.IDLE) ? (true) : (false);
                }


                //==============================================================
                //
                // private Functions
                //
                //==============================================================
                protected override void initialize() {
                    var partTask = (MenuPart)getContentTask((int)AnimationIndex.PART);

                    m_ComboTask = addTask<ComboTask>(new ComboTask(partTask, getContentTask((int)AnimationIndex.COMBO), (ComboTextTask)getContentTask((int)AnimationIndex.COMBO_TEXT)));

                    MenuPartTask partTask2 = getContentTask((int)AnimationIndex.SKILL);
                    partTask2.SetParentGameObject(partTask.GetPartGameObject((int)AnimationIndex.PART_PARTS.skill), UnityEngine.Vector3.zero);
                    m_SkillTask = addTask<SkillTask>(new SkillTask(partTask2));

                    partTask2 = getContentTask((int)AnimationIndex.CLOCK);
                    partTask2.SetParentGameObject(partTask.GetPartGameObject((int)AnimationIndex.PART_PARTS.clock), UnityEngine.Vector3.zero);
                    m_ClockTask = addTask<ClockTask>(new ClockTask(partTask2));

                    m_PauseWindowTask = (PauseWindowTask)getContentTask((int)AnimationIndex.PAUSE_WINDOW);
                    m_PauseWindowTask.SetParts(getContentTask((int)AnimationIndex.PAUSE_WINDOW_GAUGE), getContentTask((int)AnimationIndex.PAUSE_WINDOW_CURSOR), getContentTask((int)AnimationIndex.PAUSE_WINDOW_BOARD));
                    m_PauseTask = addTask<PauseTask>(new PauseTask(m_PauseWindowTask));
                }

                protected override void initialized() {
                    var partTask = getContentTask((int)AnimationIndex.PART);

                    var tapEffect = getContentTask((int)AnimationIndex.COIN_UP_EFFECT);
                    tapEffect.SetActiveGameObject(false);
                    tapEffect.SetAnimationLoop(true);
                    tapEffect.SetParentGameObject(partTask.GetPartGameObject((int)AnimationIndex.PART_PARTS.coin), UnityEngine.Vector3.zero);
                    tapEffect.PlayAnimation();

                    var arrowTask = getContentTask((int)AnimationIndex.ARROW);
                    arrowTask.SetParentGameObject(partTask.GetPartGameObject((int)AnimationIndex.PART_PARTS.tapme));
                    arrowTask.PlayAnimation();
                    arrowTask.SetAnimationLoop(true);
                }

                protected override void startUp() {
                    m_iCombo = 0;
                    m_Step = EStep.ACTIVE;
                }

                protected override void exec() {
                    switch (m_Step) {
                    case EStep.ACTIVE :
                        if (((Data)App.Data.GetSceneTemporaryData()).IsTutorial() == false) {
                            if (m_PauseWindowTask.IsTap() == true) {
                                playSE((int)Sound.SE.MENU, null, 1.0f, null);

                                m_PauseTask.FrameIn();
                                m_Step = EStep.PAUSE;
                            }
                        }
                        break;
                    case EStep.FRAME_IN :
                        if (m_Content.IsFrameIn() == true) {
                            break;
                        }

                        m_Content.Loop();
                        m_Step = EStep.WAIT;
                        break;
                    case EStep.WAIT :
                        if (isPushKey(EInputKey.TAP) == true) {
                            m_Content.FrameOut();
                            m_Step = EStep.FRAME_OUT;
                        }
                        break;
                    case EStep.FRAME_OUT :
                        if (m_Content.IsFrameOut() == true) {
                            break;
                        }

                        m_Step = EStep.END;
                        break;
                    case EStep.PAUSE :
                        if (m_PauseWindowTask.IsTap() == true) {
                            playSE((int)Sound.SE.MENU, null, 1.0f, null);

                            m_PauseTask.FrameOut();
                            m_Step = EStep.ACTIVE;
                        } else if (m_PauseTask.IsResign() == true) {
                            m_Step = EStep.RESIGN;
                        }
                        break;
                    }
                }

                protected override int getLoadDataIndex() {
                    return (int)ResourceIndex.UI;
                }

                protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex) {
                    switch (iAnimationIndex) {
                    case (int)AnimationIndex.PART:
                        return new MenuPart();
                    case (int)AnimationIndex.CLEAR:
                    case (int)AnimationIndex.CHALLENGE_CLEAR:
                        return new ClearContent();
                    case (int)AnimationIndex.GAMEOVER:
                    case (int)AnimationIndex.CHALLENGE_GAMEOVER:
                        return new GameOverContent();
                    case (int)AnimationIndex.INVIND_DAMAGE:
                    case (int)AnimationIndex.COMBO:
                    case (int)AnimationIndex.PAUSE_WINDOW_BOARD:
                        return new OriginalPartTask();
                    case (int)AnimationIndex.COMBO_TEXT:
                        return new ComboTextTask();
                    case (int)AnimationIndex.PAUSE_WINDOW:
                        if (((Data)App.Data.GetSceneTemporaryData()).IsTutorial() == true) {
                            return new TutorialPauseWindowTask();
                        } else {
                            return new PauseWindowTask();
                        }
                    default:
                        return base.createContentTask(iAnimationIndex);
                    }
                }

                public void Popup(string str, UnityEngine.Color color, UnityEngine.Vector3 vPosition, UnityEngine.Vector3 vSize) {
                    PopupTask task = new PopupTask(str, color, vPosition, vSize);
                    task.Copy(getContentTask((int)AnimationIndex.INVIND_DAMAGE));
                    task.SetParentGameObject(getGameObject());

                    this.addTask(task);
                    task.Initialize();
                }

                //================================================================
                //
                // メニューパート
                //
                //================================================================
                private class MenuPart : MenuPartTask {
                    private enum EStep {
                        IDLE,
                        COMBO_FRAME_IN,
                        COMBO_FRAME_OUT,
                    }

                    private Data m_SceneData;

                    private int m_iCoin;
                    private int m_iNumEnemy;

                    private EStep m_Step;

                    //==========================================================
                    //
                    // Functions
                    //
                    //==========================================================
                    public MenuPart() {
                    }

                    public void ComboFrameIn() {
                        playAnimation((int)PartsAnimationIndex.comboFrameIn);
                        m_Step = EStep.COMBO_FRAME_IN;
                    }

                    public void ComboFrameOut() {
                        if (m_Step != EStep.COMBO_FRAME_IN) {
                            return;
                        }

                        playAnimation((int)PartsAnimationIndex.comboFrameOut);
                        m_Step = EStep.COMBO_FRAME_OUT;
                    }

                    //==========================================================
                    //
                    // Private Functions
                    //
                    //==========================================================
                    protected override void initialize() {
                        base.initialize();

                        m_SceneData = ((Data)App.Data.GetSceneTemporaryData());

                        m_iCoin = m_SceneData.DrawCoin;
                        this.setText((int)PartsAnimationIndex.coin_element_1, m_iCoin.ToString(), 0);

                        m_iNumEnemy = m_SceneData.NumEnemy;
                        this.setText((int)PartsAnimationIndex.numEnemy_element_1, m_iNumEnemy.ToString(), 0);

                        playAnimation((int)PartsAnimationIndex.iidle_00);

                        m_Step = EStep.IDLE;
                    }

                    protected override void exec() {
                        int iCoin = m_SceneData.DrawCoin;
                        if (iCoin != m_iCoin) {
                            m_iCoin += 100;
                            if (m_iCoin > iCoin) {
                                m_iCoin = iCoin;
                            }
                            this.setText((int)PartsAnimationIndex.coin_element_1, m_iCoin.ToString(), 0);
                        }

                        int iNumEnemy = m_SceneData.NumEnemy;
                        if (iNumEnemy != m_iNumEnemy) {
                            --m_iNumEnemy;
                            if (m_iNumEnemy < iNumEnemy) {
                                m_iNumEnemy = iNumEnemy;
                            }
                            this.setText((int)PartsAnimationIndex.numEnemy_element_1, m_iNumEnemy.ToString(), 0);
                        }

                        switch (m_Step) {
                        case EStep.COMBO_FRAME_OUT :
                            if (this.isPlaying() == true) {
                                return;
                            }

                            playAnimation((int)PartsAnimationIndex.iidle_00);
                            m_Step = EStep.IDLE;
                            break;
                        }
                    }
                }

                //==============================================================
                //
                // ベース
                //
                //==============================================================
                private abstract class ResultBase : MenuPartTask {
                    protected ResultBase() {
                    }

                    public override bool IsFrameIn() {
                        return isPlaying();
                    }

                    public override bool IsFrameOut() {
                        return isPlaying();
                    }

                    public virtual void Loop() {
                    }

                    protected override void initialize() {
                        this.SetActiveGameObject(false);
                    }
                }


                private class ClearContent : ResultBase {
                    private const int c_m_iFrameInAnimation = 0;
                    private const int c_m_iFrameOutAnimation = 1;
                    private const int c_m_iLoopAnimation = 2;

                    public ClearContent() {
                    }

                    public override void FrameIn() {
                        playAnimation(c_m_iFrameInAnimation);
                        playJingle((int)Sound.JINGLE.CLEAR, null);
                        playVoice((int)Sound.VOICE.CLEAR, null);

                        setLoop(false);
                    }

                    public override void FrameOut() {
                        playAnimation(c_m_iFrameOutAnimation);
                        setLoop(false);
                    }

                    public override void Loop() {
                        playAnimation(c_m_iLoopAnimation);
                        setLoop(true);
                    }
                }

                //================================================================
                //
                // スキルテキストタスク
                //
                //================================================================
                private class SkillTask : Task {
                    private enum EStep {
                        IDLE,
                        ACTIVE,
                    }

                    private MenuPartTask m_PartTask;

                    private System.Collections.Generic.Queue<int> m_iSkillQueue;

                    private EStep m_Step;

                    //==========================================================
                    //
                    // Functions
                    //
                    //==========================================================
                    public SkillTask(MenuPartTask partTask) {
                        m_PartTask = partTask;
                    }

                    public void AddSkill(int iSkill) {
                        m_iSkillQueue.Enqueue(iSkill);

                        if (m_Step == EStep.IDLE) {
                            if (playAnimation(iSkill) == true) {
                                m_PartTask.SetActiveGameObject(true);
                                m_Step = EStep.ACTIVE;
                            } else {
                                m_iSkillQueue.Dequeue();
                            }
                        }
                    }

                    //==========================================================
                    //
                    // Private Functions
                    //
                    //==========================================================
                    protected override void initialize() {
                        m_PartTask.SetActiveGameObject(false);

                        m_iSkillQueue = new System.Collections.Generic.Queue<int>();

                        m_Step = EStep.IDLE;
                    }

                    protected override void exec() {
                        switch (m_Step) {
                        case EStep.ACTIVE :
                            if (m_PartTask.IsPlaying() == true) {
                                break;
                            }

                            if (m_iSkillQueue.Count > 0) {
                                m_iSkillQueue.Dequeue();
                            }

                            if (m_iSkillQueue.Count > 0) {
                                while (m_iSkillQueue.Count > 0) {
                                    if (playAnimation(m_iSkillQueue.Peek()) == true) {
                                        break;
                                    }

                                    m_iSkillQueue.Dequeue();
                                }
                            } else {
                                m_Step = EStep.IDLE;
                            }
                            break;
                        }
                    }

                    private bool playAnimation(int iSkill) {
                        switch (iSkill) {
                        case (int)Network.SSkill.EType.RECOVERY_SELF :
                        case (int)Network.SSkill.EType.RECOVERY_ATTR :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.recovery);
                            break;
                        case (int)Network.SSkill.EType.ALL_ATK :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.allAttack);
                            break;
                        case (int)Network.SSkill.EType.STOP :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.gameStop);
                            break;
                        case (int)Network.SSkill.EType.DMG_DOWN :
                        case (int)Network.SSkill.EType.DMG_DOWN_SELF :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.defenceDown);
                            break;
                        case (int)Network.SSkill.EType.ATK_UP :
                        case (int)Network.SSkill.EType.ATK_UP_JOIN:
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.offenceUp);
                            break;
                        case (int)Network.SSkill.EType.CHARGE_UP :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.chargeUp);
                            break;
                        case (int)Network.SSkill.EType.GARO_UP :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.garooUp);
                            break;
                        case (int)Network.SSkill.EType.DRAIN :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.drain);
                            break;
                        case (int)Network.SSkill.EType.REVIVAL :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.resuscitation);
                            break;
                        case (int)Network.SSkill.EType.PENETRATION :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.penetration);
                            break;
                        case (int)Network.SSkill.EType.HIT_STOP :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.hitStop);
                            break;
                        case (int)Network.SSkill.EType.RELOAD_UP :
                        case (int)Network.SSkill.EType.HASTEGA :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.reloadUp);
                            break;
                        case (int)Network.SSkill.EType.SUPER_ARMOR :
                            m_PartTask.PlayAnimation((int)AnimationIndex.SKILL_ANIMATION.sueprArmor);
                            break;
                        default :
                            return false;
                        }

                        return true;
                    }
                }

                //================================================================
                //
                // ポーズウィンドウタスク
                //
                //================================================================
                private partial class PauseWindowTask : MenuPartTask {
                    private MenuPartTask m_Gauge;
                    private MenuPartTask m_CursorTask;
                    private MenuPartTask m_BoardTask;
                    private CommonButtonTask m_ButtonTask;

                    private System.Collections.Generic.List<IconTask> m_IconTaskList;

                    private EStep m_Step;

                    //==========================================================
                    //
                    // Functions
                    //
                    //==========================================================
                    public PauseWindowTask() {
                    }

                    public void SetParts(MenuPartTask gauge, MenuPartTask cursorTask, MenuPartTask boardTask) {
                        m_Gauge = gauge;
                        m_CursorTask = cursorTask;
                        m_BoardTask = boardTask;
                    }

                    public bool IsClose() {
                        return (m_Step == EStep.IDLE) ? (true) : (false);
                    }

                    public override void FrameIn() {
                        playAnimation((int)PartWindowsPartsAnimationIndex.frameIn);

                        buttonDisable();
                        m_Step = EStep.FRAME_IN;
                    }

                    public override void FrameOut() {
                        playAnimation((int)PartWindowsPartsAnimationIndex.frameOut);

                        buttonDisable();
                        m_Step = EStep.FRAME_OUT;
                    }

                    public virtual bool IsTap() {
                        return this.IsTapPart((int)PartWindowsPartsAnimationIndex.closeTap);
                    }

                    protected override void initialize() {
                        base.initialize();

                        int iLayer = getGameObject().layer;

                        m_Gauge.SetParentGameObject(getPartGameObject((int)PartWindowsPartsAnimationIndex.gauge), UnityEngine.Vector3.zero);
                        this.setText((int)PartWindowsPartsAnimationIndex.gauge_text, getMessage((int)MessageNumber.TITLE), 0);

                        m_ButtonTask = new CommonButtonTask();
                        MenuCommonControl.CopyButton(m_ButtonTask, iLayer, ECommonButtonType.RED);
                        m_ButtonTask.SetParentGameObject(getPartGameObject((int)PartWindowsPartsAnimationIndex.button), UnityEngine.Vector3.zero);
                        addTask(m_ButtonTask);
                        m_ButtonTask.Initialize();
                        m_ButtonTask.SetText(getMessage((int)MessageNumber.RESIGN));
                        m_ButtonTask.SetUpdateFrame(true);

                        this.setText((int)PartWindowsPartsAnimationIndex.text_exp, getMessage((int)MessageNumber.EXP), 0);

                        var adminData = ((Data)App.Data.GetSceneTemporaryData());
                        
                        var partyData = adminData.GetParty();
                        System.Collections.Generic.List<MemberData> memberList = partyData.GetMemberList();
                        int iCount = memberList.Count;

                        m_IconTaskList = new System.Collections.Generic.List<IconTask>();
                        for (int i = 0; i < iCount; ++i) {
                            IconTask task = new IconTask(memberList[i].GetData(), i);
                            task.Copy(m_BoardTask, iLayer);
                            task.SetParentGameObject(getPartGameObject((int)PartWindowsPartsAnimationIndex.board_icon_000 + i));
                            addTask(task);
                            task.Initialize();
                            m_IconTaskList.Add(task);
                        }
                        selectIcon(m_IconTaskList[0]);

                        setUpdateFrame(true);

                        m_Step = EStep.IDLE;
                    }
                }
            }
        }
    }
    #endif
}
