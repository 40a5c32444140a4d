/*
 * Plays a gacha draw presentation as a chain of frame-driven tasks. GachaEffectTask builds a
 * normal or special background task and an EffectTask under one root object, then steps through
 * ACTIVE, WAIT, GET_CHARA, RESULT and two wipe steps in exec. EffectTask lays out up to six
 * StarTask slots from the draw result. It advances their star and magic-square stages from user
 * flags raised by its NullBaseTask animation, and stops once that animation reaches its result. A
 * ReplaceTask hands over to the acquisition screen, and its start and end callbacks return control
 * to GachaEffectTask; subclasses can swap the effect, star, icon and replace tasks through the
 * virtual create methods.
 */
namespace App
{
    namespace MyPage
    {
        /// <summary>
        /// Abstract holder for the nested gacha task types; apart from a protected constructor it
        /// adds no members of its own.
        /// </summary>
        public abstract class MenuGachaBase : MenuBaseObj
        {
            //========================================================================
            //========================================================================
            //========================================================================
            protected MenuGachaBase()
            {
            }

            //========================================================================
            //========================================================================
            //========================================================================
            protected class GachaEffectTask : Task
            {
                //============================================================
                //============================================================
                //============================================================
                public GachaEffectTask
                    ( bool bSpecial
                    , System.Action endCallback
                    , bool bWipeIn
                    )
                {
                    // Only stores the options here. The background and effect tasks are built
                    // later in initialize, where bSpecial picks the background; the callback is
                    // invoked from end or endNotPlayBGM.
                    m_bSpecial = bSpecial;
                    m_EndCallback = endCallback;
                    m_bWipeIn = bWipeIn;
                }

                public void SetParentGameObject
                    ( UnityEngine.GameObject parentGameObject
                    )
                {
                    // Uses m_GameObject, which initialize creates, so call this only after the
                    // task has initialized. Position and scale are reset so the root sits at the
                    // parent's origin at unit size.
                    m_GameObject.transform.parent = parentGameObject.transform;
                    m_GameObject.transform.localPosition = UnityEngine.Vector3.zero;
                    m_GameObject.transform.localScale = UnityEngine.Vector3.one;
                }

                public void SetData
                    ( App.MyPage.Network.Gacha.GachaTry data
                    )
                {
                    // Must be set before initialize runs, because initialize passes this result to
                    // EffectTask, whose own initialize reads its chara list to choose the layout
                    // and star count.
                    m_Data = data;
                }

                public bool IsReady()
                {
                    // Returns true as soon as the background task reports ready or BGM is still
                    // playing; only when neither holds does the effect task's readiness decide.
                    if (m_BgTask.IsReady() == true)
                    {
                        return true;
                    }
                    if (Control.IsPlayBGM() == true)
                    {
                        return true;
                    }
                    return m_EffectTask.IsReady();
                }

	            public void StartUp()
	            {
                    // Starts the background intro and the effect together; the ACTIVE step then
                    // lets exec watch for a skip tap or for the effect to finish.
                    m_BgTask.PlayIntroAnimation();
                    m_EffectTask.StartUp();
                    m_Step = EStep.ACTIVE;
	            }

                /// <summary>
                /// True only in END. On the wipe path end() sets END but exec replaces it with
                /// WIPE_IN on the same frame, so IsEnd turns true only after the wipe in stops.
                /// </summary>
                public override bool IsEnd()
                {
                    return (m_Step == EStep.END);
                }

                protected void end()
                {
                    // Order matters: the star tasks leave the effect first, then the owner's
                    // callback runs, the root is hidden and the BGM stopped in initialize is
                    // restarted. Setting END makes IsEnd true unless the caller changes the step
                    // afterwards.
                    m_EffectTask.Release();
                    m_EndCallback();
                    m_GameObject.SetActive(false);
                    Control.PlayBGM();
                    m_Step = EStep.END;
                }

                protected void endNotPlayBGM()
                {
                    // Same teardown as end, but leaves the BGM stopped.
                    m_EffectTask.Release();
                    m_EndCallback();
                    m_GameObject.SetActive(false);
                    m_Step = EStep.END;
                }

                protected void getChara()
                {
                    // The GET_CHARA step in exec then hands the draw result to the acquisition
                    // screen.
                    m_Step = EStep.GET_CHARA;
                }

                protected override void initialize()
                {
                    // bSpecial only chooses which background resource is loaded (index 28 or 27);
                    // both variants share BgBaseTask behaviour.
                    if (m_bSpecial == true)
                    {
                        m_BgTask = new BgSpecialTask();
                    }
                    else
                    {
                        m_BgTask = new BgNormalTask();
                    }
                    // The background is added as a child task first, so the bg field is set before
                    // IsReady or StartUp can use it.
                    addTask<BgBaseTask>(m_BgTask);
                    // The effect comes from the virtual hook and receives the draw result before
                    // addTask, so its initialize can read the chara list.
                    m_EffectTask = createEffectTask();
                    m_EffectTask.SetData(m_Data);
                    addTask<EffectTask>(m_EffectTask);
                    // A single root holds both children, so hiding it in end or destroying it in
                    // cleanUp covers the whole presentation.
                    m_GameObject = new UnityEngine.GameObject("Gacha");
                    m_GameObject.transform.localPosition = UnityEngine.Vector3.zero;
                    m_GameObject.transform.localScale = UnityEngine.Vector3.one;
                    m_BgTask.SetParentGameObject(m_GameObject);
                    m_EffectTask.SetParentGameObject(m_GameObject);
                    // Fades the BGM out over one second; end brings it back with PlayBGM,
                    // endNotPlayBGM does not.
                    Control.StopBGM(1f);
                    m_Step = EStep.IDLE;
                }

                protected override void exec()
                {
                    switch (m_Step)
                    {
                    case EStep.ACTIVE :
                        // IsSkip is true only while the background is still in its intro and its
                        // skip area is tapped. Both children then jump to their result frames, SE
                        // 101 plays and the step goes straight to WAIT.
                        if (m_BgTask.IsSkip() == true)
                        {
                            m_BgTask.Result();
                            m_EffectTask.Result();
                            playSE(101);
                            m_Step = EStep.WAIT;
                        }
                        else if (m_EffectTask.IsEnd() == true)
                        {
                            m_Step = EStep.WAIT;
                        }
                        break;

                    case EStep.WAIT :
                        // A tap stops the jingle that EffectTask.startUp began, plays SE 101 and
                        // runs effectEnd. That overridable hook chooses the next step, and in the
                        // base it is GET_CHARA.
                        if (isPushKey(EInputKey.TAP) == true)
                        {
                            m_EffectTask.End();
                            playSE(101);
                            effectEnd();
                        }
                        break;

                    case EStep.GET_CHARA :
                        // Stores the acquired list for the acquisition screen, then starts that
                        // screen with a replace task bound to replaceStart and replaceEnd.
                        // replaceEnd is what moves the step on from here.
                        getTemporaryData().SetAcquisitionChara(m_Data.get_chara_list);
                        Control.StartUpGetChara(getCharaReplaceTask());
                        break;

                    case EStep.RESULT :
                        // Reached only from replaceEnd when more than one chara was drawn. A tap
                        // plays SE 101 and starts the panel wipe out.
                        if (isPushKey(EInputKey.TAP) == true)
                        {
                            playSE(101);
                            WipeControl.PanelWipeOut();
                            m_Step = EStep.WIPE_OUT;
                        }
                        break;

                    case EStep.WIPE_OUT :
                        // Waits for the wipe out to finish, then starts the wipe in, shows the
                        // status again and tears the presentation down.
                        if (WipeControl.IsPlaying() == true)
                        {
                            // 何もしない
                        }
                        else
                        {
                            WipeControl.PanelWipeIn();
                            Control.ShowStatus(true);
                            end();
                            // end() has just set END, and this overwrite keeps IsEnd false until
                            // the wipe in has finished. With the two lines swapped, the task would
                            // report the end while the wipe is still playing.
                            m_Step = EStep.WIPE_IN;
                        }
                        break;

                    case EStep.WIPE_IN :
                        if (WipeControl.IsPlaying() == true)
                        {
                            // 何もしない
                        }
                        else
                        {
                            // Once the wipe in stops, the panel is disabled and only then does
                            // IsEnd report true.
                            WipeControl.PanelDisable();
                            m_Step = EStep.END;
                        }
                        break;
                    }
                }

                protected override void cleanUp()
                {
                    // Destroying the root also destroys everything parented to it. Menu resource
                    // 26 is the same index that EffectTask loads.
                    UnityEngine.Object.Destroy(m_GameObject);
                    releaseResource(ResourceDefine.ECategory.MENU, 26);
                }

                protected virtual ReplaceTask createReplaceTask()
                {
                    // Override point for a custom replace task; getCharaReplaceTask configures
                    // whatever this returns.
                    return new ReplaceTask();
                }

                protected virtual void replaceStart()
                {
                    // Called through ReplaceTask when the acquisition screen starts. It makes sure
                    // the root is active and the status bar is shown.
                    m_GameObject.SetActive(true);
                    Control.ShowStatus(true);
                }

                protected virtual void replaceEnd()
                {
                    // With more than one chara, the presentation comes back for a result step: the
                    // status is hidden, every star's icon is opened and RESULT waits for a tap.
                    // With one chara, or none, it tears down at once through end, with no wipe
                    // steps.
                    if (m_Data.get_chara_list.Length > 1)
                    {
                        Control.ShowStatus(false);
                        m_EffectTask.OpenIcon();
                        m_Step = EStep.RESULT;
                    }
                    else
                    {
                        end();
                    }
                }

                /// <summary>
                /// Hook run after the WAIT tap. The base goes straight to GET_CHARA; overrides can
                /// add their own steps before calling getChara.
                /// </summary>
                protected virtual void effectEnd()
                {
                    // メモ：ステータス変更演出なし
                    getChara();
                }

                protected virtual EffectTask createEffectTask()
                {
                    // Override point for a custom effect. initialize calls SetData on the result
                    // before adding it, so any subclass still gets the draw result.
                    return new EffectTask();
                }

                //============================================================
                //============================================================
                //============================================================
                private ReplaceTask getCharaReplaceTask()
                {
                    // Builds the replace task through the virtual hook and binds this instance's
                    // replaceStart and replaceEnd, so overrides of those still run. m_bWipeIn
                    // decides whether the replace task runs its second wipe in.
                    ReplaceTask replaceTask = createReplaceTask();
                    replaceTask.SetParam
                        ( new System.Action(replaceStart)
                        , new System.Action(replaceEnd)
                        , m_bWipeIn
                        );
                    return replaceTask;
                }

                //============================================================
                //============================================================
                //============================================================
                protected class ReplaceTask : MenuReplaceTask
                {
                    public ReplaceTask
                        (
                        )
                    {
                    }

                    /// <summary>
                    /// Must be called before the replace task reaches its start and end hooks,
                    /// because both call these callbacks directly.
                    /// </summary>
                    public void SetParam
                        ( System.Action replaceStartCallback
                        , System.Action replaceEndCallback
                        , bool bWipeIn
                        )
                    {
                        m_ReplaceStartCallback = replaceStartCallback;
                        m_ReplaceEndCallback = replaceEndCallback;
                        m_bWipeIn = bWipeIn;
                    }
                    
                    protected override void wipeInSecond()
                    {
                        // With m_bWipeIn false, the base second wipe in is skipped entirely.
                        if (m_bWipeIn == true)
                        {
                            base.wipeInSecond();
                        }
                    }

                    /// <summary>
                    /// Sealed, so subclasses of ReplaceTask cannot bypass the callbacks; customise
                    /// GachaEffectTask.replaceStart and replaceEnd instead.
                    /// </summary>
                    protected sealed override void replaceStart()
                    {
                        m_ReplaceStartCallback();
                    }

                    protected sealed override void replaceEnd()
                    {
                        m_ReplaceEndCallback();
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    private System.Action m_ReplaceStartCallback;
                    private System.Action m_ReplaceEndCallback;
                    private bool m_bWipeIn;
                }

                //============================================================
                //============================================================
                //============================================================
                protected class EffectTask : MenuObj.MenuBaseTask
                {
                    //============================================================
                    //============================================================
                    //============================================================
                    public EffectTask()
                    {
                    }

                    /// <summary>
                    /// Must be set before initialize, which reads the chara list to pick the layout
                    /// and build the stars.
                    /// </summary>
                    public void SetData
                        ( App.MyPage.Network.Gacha.GachaTry data
                        )
                    {
                        m_Data = data;
                    }

                    public void Result()
                    {
                        // Skip path. It forces the null task into its result animation and every
                        // star to its last stage, then shows content 13. Setting m_bResult stops
                        // lateExec from handling flags or repeating the result.
                        m_NullTask.Result();
                        foreach (StarTask task in m_TaskList)
                        {
                            task.Result();
                        }
                        getContentTask(13).SetActiveGameObject(true);
                        m_bResult = true;
                    }

                    public void End()
                    {
                        // Stops the jingle whose key startUp stored.
                        deleteJingle(m_iJingleKey);
                    }

                    public void OpenIcon()
                    {
                        // Used by GachaEffectTask.replaceEnd after several charas, once each star
                        // has been moved to its result by Result.
                        foreach (StarTask task in m_TaskList)
                        {
                            task.OpenIcon();
                        }
                    }

                    public void Release()
                    {
                        // Removes each star task from this task; GachaEffectTask.end calls this
                        // before hiding the root.
                        foreach(StarTask task in m_TaskList)
                        {
                            removeTask(task);
                        }
                    }

                    public bool IsEnd()
                    {
                        // True once the null task has finished its intro and result and is
                        // looping; the state of the stars is not checked.
                        return m_NullTask.IsEnd();
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    protected override void initialize()
                    {
                        // The full list length picks the layout. Exactly one entry uses the single
                        // part (content 0) and hides the multi part; any other count, zero
                        // included, uses the multi part (content 1) and hides the single part.
                        int iTotal = m_Data.get_chara_list.Length;
                        if (iTotal == 1)
                        {
                            m_NullTask =(NullBaseTask)getContentTask(0);
                            getContentTask(1).SetActiveGameObject(false);
                        }
                        else
                        {
                            m_NullTask = (NullBaseTask)getContentTask(1);
                            getContentTask(0).SetActiveGameObject(false);
                        }
                        m_NullTask.SetActiveGameObject(true);
                        m_TaskList = new System.Collections.Generic.List<StarTask>();
                        // At most six slots exist, so a longer list is cut to its first six
                        // entries.
                        if (iTotal > 6)
                        {
                            iTotal = 6;
                        }
                        // Each row pairs a list index with its raw rarity, read from meet when
                        // type is 1 and from reinforce otherwise.
                        int[,] aiTable = new int[iTotal, 2];
                        for (int ii = 0; ii < iTotal; ii++)
                        {
                            aiTable[ii, 0] = ii;
                            aiTable[ii, 1] = (m_Data.get_chara_list[ii].type == 1)
                                ? m_Data.get_chara_list[ii].meet.rarity
                                : m_Data.get_chara_list[ii].reinforce.rarity;
                        }
                        // Shuffles by swapping each row with a random row. Random.Range with int
                        // arguments excludes the upper bound, so the partner is in 0..iTotal-1.
                        for (int iReplace1st = 0; iReplace1st < iTotal; iReplace1st++)
                        {
                            replace(ref aiTable, iReplace1st, UnityEngine.Random.Range(0, iTotal));
                        }
                        // Finds the first row with the highest rarity. The strict comparison keeps
                        // the earliest row on ties, and if no rarity is above 0, iCenter stays 0.
                        // Example: shuffled rarities 3, 5, 5 give iCenter 1.
                        int iCenter = 0;
                        int iRarity = 0;
                        for (int ii = 0; ii < iTotal; ii++)
                        {
                            if (aiTable[ii, 1] > iRarity)
                            {
                                iCenter = ii;
                                iRarity = aiTable[ii, 1];
                            }
                        }
                        // The best row is moved to the centre slot: index 3 of six, or index 1 of
                        // three, which getParentIndex maps to parent 3. Other counts keep the
                        // shuffled order.
                        if (iTotal == 6)
                        {
                            replace(ref aiTable, 3, iCenter);
                        }
                        else if (iTotal == 3)
                        {
                            replace(ref aiTable, 1, iCenter);
                        }
                        // Each slot gets a StarTask for its shuffled entry, hung under that slot's
                        // star, magic-square and result parents. setParts builds a fresh template
                        // array per star, and the original list index is passed as iNo for
                        // subclasses.
                        for (int ii = 0; ii < iTotal; ii++)
                        {
                            m_TaskList.Add
                                ( addTask
                                    ( createStarTask
                                            ( m_Data.get_chara_list[aiTable[ii, 0]]
                                            , m_NullTask.GetParentStarGameObject(getParentIndex(ii, iTotal))
                                            , m_NullTask.GetParentMagicSquareGameObject(getParentIndex(ii, iTotal))
                                            , m_NullTask.GetParentResultGameObject(getParentIndex(ii, iTotal))
                                            , setParts()
                                            , aiTable[ii, 0]
                                            )
                                    )
                                );
                        }
                    }

                    protected override void startUp()
                    {
                        // Stars are started before the null task, so each shows its stage 0 appear
                        // when the intro animation begins.
                        foreach (StarTask task in m_TaskList)
                        {
                            task.StartUp();
                        }
                        m_NullTask.StartUp();
                        // The flag trackers reset to 0 so that lateExec reacts to the first flag
                        // values the null task raises.
                        m_iMagicSquareUserFlag = 0;
                        m_iStarUserFlag = 0;
                        m_bResult = false;
                        // Jingle 6 starts here and its key is kept for End.
                        m_iJingleKey = playJingle(6);
                        // Content 13 is set looping and started but kept hidden until Result or
                        // lateExec shows it.
                        MenuPartTask task19 = getContentTask(13);
                        task19.SetAnimationLoop(true);
                        task19.PlayAnimation();
                        task19.SetActiveGameObject(false);
                    }

                    protected override void lateExec()
                    {
                        // Flag handling stops once the result is shown, whether the null task
                        // reached it on its own or Result was called by a skip.
                        if (m_bResult == false)
                        {
                            int iNtf = m_NullTask.GetUserFlag();
                            // The null task's user flag is tested bitwise: the change bit must be
                            // set, and the magic-square bit then chooses between waking magic
                            // squares and advancing stars.
                            if ((iNtf & c_m_iChangeUserFlag) > 0)
                            {
                                if ((iNtf & c_m_iMagicSquareUserFlag) > 0)
                                {
                                    // Acting only when the value grows means a flag that stays set
                                    // across frames does not repeat the step. Each new, higher
                                    // value wakes the next magic square on every star.
                                    if (iNtf > m_iMagicSquareUserFlag)
                                    {
                                        foreach (StarTask task in m_TaskList)
                                        {
                                            task.AppearMagicSquare();
                                        }
                                        m_iMagicSquareUserFlag = iNtf;
                                    }
                                }
                                else
                                {
                                    // Each new, higher value advances every star one stage; stars
                                    // already at their last stage return false.
                                    if (iNtf > m_iStarUserFlag)
                                    {
                                        bool bSe = false;
                                        foreach (StarTask task in m_TaskList)
                                        {
                                            if (task.ChangeStar() == true)
                                            {
                                                bSe = true;
                                            }
                                        }
                                        m_iStarUserFlag = iNtf;
                                        if (bSe == true)
                                        {
                                            // The SE number is offset by how far the flag exceeds
                                            // the change bit. Example: a flag of 262147 gives ii 3
                                            // and SE 114. It plays only if at least one star
                                            // advanced.
                                            int ii = m_iStarUserFlag - c_m_iChangeUserFlag;

                                            playSE(111 + ii);
                                        }
                                    }
                                }
                            }
                            // When the null task's intro ends it enters RESULT, and the stars jump
                            // to their last stage just as on a skip.
                            if(m_NullTask.IsResult() == true)
                            {
                                foreach (StarTask task in m_TaskList)
                                {
                                    task.Result();
                                }
                                getContentTask(13).SetActiveGameObject(true);
                                m_bResult = true;
                            }
                        }
                    }

                    protected override int getLoadDataIndex()
                    {
                        // Menu resource 26, the index that GachaEffectTask.cleanUp releases.
                        return 26;
                    }

                    protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex)
                    {
                        // Content 0 and 1 become the single and multi null tasks that initialize
                        // casts to NullBaseTask. Every other content index is a plain part task
                        // used as a template or overlay.
                        switch (iAnimationIndex)
                        {
                        case 0 :
                            return new PartSingleTask();

                        case 1 :
                            return new PartMultiTask();

                        default :
                            return new OriginalPartTask();
                        }
                    }

                    protected virtual StarTask createStarTask
                        ( App.MyPage.Network.GetChara data
                        , UnityEngine.GameObject parentStarGameObject
                        , UnityEngine.GameObject parentMagicSquareGameObject
                        , UnityEngine.GameObject parentResultGameObject
                        , SParts[] aOriginalParts
                        , int iNo
                        )
                    {
                        // The base ignores iNo; overrides receive it as the entry's index in the
                        // unshuffled list.
                        return new StarTask
                            (
                            data	
                            , parentStarGameObject
                            , parentMagicSquareGameObject
                            , parentResultGameObject
                            , aOriginalParts	
                            )
                        ;
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    private SParts[] setParts()
                    {
                        // Builds a per-rarity template table from content tasks. Every rarity gets
                        // a star template, and every rarity except N gets a magic-square template;
                        // StarTask copies from these by stage rarity.
                        SParts[] aParts = new SParts[(int)ERarity.TOTAL];
                        aParts[(int)ERarity.N].star = getContentTask(7);
                        aParts[(int)ERarity.N].magicSquare = null;
                        aParts[(int)ERarity.R].star = getContentTask(9);
                        aParts[(int)ERarity.R].magicSquare = getContentTask(3);
                        aParts[(int)ERarity.HR].star = getContentTask(8);
                        aParts[(int)ERarity.HR].magicSquare = getContentTask(2);
                        aParts[(int)ERarity.SR].star = getContentTask(10);
                        aParts[(int)ERarity.SR].magicSquare = getContentTask(4);
                        aParts[(int)ERarity.UR].star = getContentTask(11);
                        aParts[(int)ERarity.UR].magicSquare = getContentTask(5);
                        aParts[(int)ERarity.XR].star = getContentTask(12);
                        aParts[(int)ERarity.XR].magicSquare = getContentTask(6);
                        return aParts;
                    }

                    private void replace(ref int[,] aiTable, int iIndex00, int iIndex01)
                    {
                        // Swaps both columns of two rows; swapping a row with itself leaves it
                        // unchanged.
                        int iId = aiTable[iIndex00, 0];
                        int iRarity = aiTable[iIndex00, 1];
                        aiTable[iIndex00, 0] = aiTable[iIndex01, 0];
                        aiTable[iIndex00, 1] = aiTable[iIndex01, 1];
                        aiTable[iIndex01, 0] = iId;
                        aiTable[iIndex01, 1] = iRarity;
                    }

                    private int getParentIndex(int iNo, int iTotal)
                    {
                        // Three stars use parents 1, 3 and 5 (iNo 0, 1, 2), spreading them across
                        // the six-slot layout; any other count uses the slot index as is.
                        // PartSingleTask ignores the index.
                        if (iTotal == 3)
                        {
                            return 1 + iNo * 2;
                        }
                        return iNo;
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    protected class StarTask : Task
                    {
                        //============================================================
                        //============================================================
                        //============================================================
                        public StarTask
                            ( App.MyPage.Network.GetChara data
                            , UnityEngine.GameObject parentStarGameObject
                            , UnityEngine.GameObject parentMagicSquareGameObject
                            , UnityEngine.GameObject parentResultGameObject
                            , SParts[] aOriginalParts
                            )
                        {
                            // Only stores the inputs; the stage parts are built in initialize.
                            m_Data = data;
                            m_ParentStarGameObject = parentStarGameObject;
                            m_ParentMagicSquareGameObject = parentMagicSquareGameObject;
                            m_ParentResultGameObject = parentResultGameObject;
                            m_aOriginalParts = aOriginalParts;
                        }
                        
                        //============================================================
                        private static readonly int[,] s_m_aiTable = new int[,]
                        { { 0, 0, 0, 0, 0 }
                        , { 1, 0, 1, 1, 1 }
                        , { 2, 0, 1, 2, 2 }
                        , { 2, 0, 1, 3, 3 }
                        , { 3, 0, 1, 3, 4 }
                        , { 3, 0, 1, 3, 5 }
                        };

                        public void AppearMagicSquare()
                        {
                            // The pre-increment means stage 0's magic square is never woken here;
                            // the first call wakes stage 1. In the stage table every stage after 0
                            // is R or higher, and those templates all have magic squares, so the
                            // entry is set. Does nothing at the last stage.
                            if (m_iCurrentMagicSquareNo < m_aParts.Length - 1)
                            {
                                ((MagicSquare)m_aParts[++m_iCurrentMagicSquareNo].magicSquare).WakeUp();
                            }
                        }

                        public bool ChangeStar()
                        {
                            // Hides the current star, shows the next one and plays its appear
                            // animation. Returns false at the last stage so EffectTask can skip
                            // the SE when no star moved.
                            if (m_iCurrentStarNo < m_aParts.Length - 1)
                            {
                                m_aParts[m_iCurrentStarNo].star.SetActiveGameObject(false);
                                m_iCurrentStarNo++;
                                m_aParts[m_iCurrentStarNo].star.SetActiveGameObject(true);
                                ((Star)m_aParts[m_iCurrentStarNo].star).Appear();
                                return true;
                            }
                            return false;
                        }

                        public void Result()
                        {
                            // Jumps straight to the last stage's star if it is not already there,
                            // so a skip shows the final rarity at once.
                            if (m_iCurrentStarNo < m_aParts.Length - 1)
                            {
                                m_aParts[m_iCurrentStarNo].star.SetActiveGameObject(false);
                                m_iCurrentStarNo = m_aParts.Length - 1;
                                m_aParts[m_iCurrentStarNo].star.SetActiveGameObject(true);
                            }
                            // Every stage's magic square is hidden, including any still playing
                            // its wake animation.
                            for (int ii = 0; ii < m_aParts.Length; ii++)
                            {
                                if (m_aParts[ii].magicSquare != null)
                                {
                                    m_aParts[ii].magicSquare.SetActiveGameObject(false);
                                }
                            }
                            ((Star)m_aParts[m_iCurrentStarNo].star).Result();
                            // The final star is moved under the result parent at its origin, out
                            // of the star parent where the stages appeared.
                            m_aParts[m_iCurrentStarNo].star.SetParentGameObject(m_ParentResultGameObject, UnityEngine.Vector3.zero);
                        }

                        public void OpenIcon()
                        {
                            ((Star)m_aParts[m_iCurrentStarNo].star).OpenIcon();
                        }

                        public void StartUp()
                        {
                            // Rewinds both counters to stage 0 and plays that star's appear;
                            // initialize has already shown it.
                            m_iCurrentMagicSquareNo = 0;
                            m_iCurrentStarNo = 0;
                            ((Star)m_aParts[m_iCurrentStarNo].star).Appear();
                        }

	                    //============================================================
	                    protected override void initialize()
	                    {
                            int iUniqueId;
                            int iCharaId;
                            int iPicId;
                            // type 1 reads meet and any other type reads reinforce. The rarity is
                            // held in iCharaId, and the pic id becomes the icon's load index
                            // through createObj.
                            if (m_Data.type == 1)
                            {
                                iUniqueId = m_Data.meet.chara_id;
                                iCharaId = m_Data.meet.rarity;
                                iPicId = m_Data.meet.pic_id;
                            }
                            else
                            {
                                iUniqueId = m_Data.reinforce.chara_id;
                                iCharaId = m_Data.reinforce.rarity;
                                iPicId = m_Data.reinforce.pic_id;
                            }
	                        int iRarity = (int)convRarity(iCharaId);
                            // s_m_aiTable has one row per local rarity: column 0 is the stage
                            // count minus one, and the columns after it give each stage's rarity.
                            // Example: XR (row 5) gives 4 stages N, R, SR, XR; HR (row 2) gives 3
                            // stages N, R, HR with the last column unused; N gives a single N
                            // stage.
                            int iTotal = s_m_aiTable[iRarity, 0] + 1;
                            m_aParts = new SParts[iTotal];
                            for (int ii = 0; ii < iTotal; ii++)
                            {
                                // Each stage's star is made by the hook and copies the template of
                                // its rarity. It is added as a child task, parented under the star
                                // parent and initialized hidden.
                                m_aParts[ii].star = createObj
                                    ( iUniqueId
                                    , iPicId
                                    , (ERarity)s_m_aiTable[iRarity, ii + 1]
                                    );
                                m_aParts[ii].star.Copy(m_aOriginalParts[s_m_aiTable[iRarity, ii + 1]].star);
                                addTask(m_aParts[ii].star);
                                m_aParts[ii].star.SetParentGameObject(m_ParentStarGameObject, UnityEngine.Vector3.zero);
                                m_aParts[ii].star.Initialize();
                                m_aParts[ii].star.SetActiveGameObject(false);
                                // Only stages whose rarity template has a magic square get one, so
                                // an N stage keeps null here, and Result checks for that.
                                if (m_aOriginalParts[s_m_aiTable[iRarity, ii + 1]].magicSquare != null)
                                {
                                    m_aParts[ii].magicSquare = new MagicSquare();
                                    m_aParts[ii].magicSquare.Copy(m_aOriginalParts[s_m_aiTable[iRarity, ii + 1]].magicSquare);
                                    addTask(m_aParts[ii].magicSquare);
                                    m_aParts[ii].magicSquare.SetParentGameObject(m_ParentMagicSquareGameObject, UnityEngine.Vector3.zero);
                                    m_aParts[ii].magicSquare.Initialize();
                                    m_aParts[ii].magicSquare.SetActiveGameObject(false);
                                }
                                else
                                {
                                    m_aParts[ii].magicSquare = null;
                                }
                            }
                            // Stage 0 is shown first; ChangeStar or Result reveal the later
                            // stages.
                            m_aParts[0].star.SetActiveGameObject(true);
                        }

                        protected override void cleanUp()
                        {
                            // Releases each stage's battle icon resource under the id its icon was
                            // loaded with; a star with no icon task reports 0.
                            foreach(SParts parts in m_aParts)
                            {
                                releaseResource
                                    ( ResourceDefine.ECategory.CHARABATTLEICON
                                    , ((Star)parts.star).GetCharaId()
                                    );
                            }
                        }

                        protected virtual Star createObj(int iUniqueId, int iCharaId, ERarity rarity)
                        {
                            // The second argument is what the Star loads its icon by; the base
                            // ignores iUniqueId, which is passed for overrides.
                            return new Star(iCharaId, rarity);
                        }

                        //============================================================
                        //============================================================
                        //============================================================
                        private ERarity convRarity(int iRarity)
                        {
                            // The plain and P variant of each rarity map to the same local stage
                            // rarity. Any other value, N included, falls back to N, which gives a
                            // single stage.
                            switch ((Define.ERarity)iRarity)
                            {
                            case Define.ERarity.R :
                            case Define.ERarity.RP :
                                return ERarity.R;

                            case Define.ERarity.HR :
                            case Define.ERarity.HRP :
                                return ERarity.HR;

                            case Define.ERarity.SR :
                            case Define.ERarity.SRP :
                                return ERarity.SR;

                            case Define.ERarity.UR :
                            case Define.ERarity.URP :
                                return ERarity.UR;

                            case Define.ERarity.XR :
                            case Define.ERarity.XRP :
                                return ERarity.XR;
                            }
                            return ERarity.N;
                        }

                        //============================================================
                        //============================================================
                        //============================================================
                        protected class Star : MenuPartTask
                        {
                            //============================================================
                            //============================================================
                            //============================================================
                            public Star
                                ( int iCharaId
                                , ERarity rarity
                                )
                            {
                                // Stores the icon load index and the rarity; the rarity selects
                                // which parts hold the icon and its frame.
                                m_iCharaId = iCharaId;
                                m_Rarity = rarity;
                            }

                            public void Appear()
                            {
                                // Plays the appear animation once; exec switches to the loop
                                // animation when it stops.
                                playAnimation(c_m_iAppearAnimationNo);
                                setLoop(false);
                                m_Step = EStep.APPEAR;
                            }

                            public void Result()
                            {
                                // Switches to the looping result animation and forces an update so
                                // the new animation is applied before the icon frame part is
                                // hidden. OpenIcon shows the frame again, and result is a hook for
                                // subclasses.
                                playAnimation(c_m_iResultAnimationNo);
                                setLoop(true);
                                forceUpdate();
                                getPartGameObject(getIconFramePartNo()).SetActive(false);
                                result();
                            }

                            public void OpenIcon()
                            {
                                // Shows both the frame part and the icon. IconTask keeps the flag
                                // even if its object has not been built yet.
                                getPartGameObject(getIconFramePartNo()).SetActive(true);
                                m_IconTask.SetActiveGameObject(true);
                            }

                            public int GetCharaId()
                            {
                                // Returns 0 when no icon task exists, which is the id
                                // StarTask.cleanUp then releases.
                                if (m_IconTask == null)
                                {
                                    return 0;
                                }
                                return m_IconTask.GetCharaId();
                            }

                            //============================================================
                            //============================================================
                            //============================================================
                            protected override void initialize()
	                        {
                                base.initialize();
                                setUpdateFrame(true);
                                // The icon is created through the hook and hung under the rarity's
                                // icon parent part. It starts hidden because IconTask's flag
                                // defaults to false until OpenIcon.
                                m_IconTask = addTask<IconTask>(createIconTask(m_iCharaId));
                                m_IconTask.SetParentGameObject
                                ( getPartGameObject(getParentIconPartNo())
                                , UnityEngine.Vector3.zero
                                );
                                m_Step = EStep.IDLE;
	                        }

                            protected override void exec()
                            {
                                switch (m_Step)
                                {
                                case EStep.APPEAR :
                                    // Once the appear animation stops, the star switches to its
                                    // looping animation.
                                    if (isPlaying() == false)
                                    {
                                        playAnimation(c_m_iLoopAnimationNo);
                                        setLoop(true);
                                    }
                                    break;
                                }
                            }

                            protected virtual IconTask createIconTask(int iCharaId)
                            {
                                return new IconTask(iCharaId);
                            }

                            protected virtual void result()
                            {
                                // 何もしない
                            }

                            private int getParentIconPartNo()
                            {
                                // N stars keep the icon in part 7; every other rarity uses part 9.
                                switch (m_Rarity)
                                {
                                case ERarity.R :
                                case ERarity.HR :
                                case ERarity.SR :
                                case ERarity.UR :
                                case ERarity.XR :
                                    return 9;

                                default :
                                    return 7;
                                }
                            }

                            private int getIconFramePartNo()
                            {
                                // N stars keep the icon frame in part 8; every other rarity uses
                                // part 10.
                                switch (m_Rarity)
                                {
                                case ERarity.R :
                                case ERarity.HR :
                                case ERarity.SR :
                                case ERarity.UR :
                                case ERarity.XR :
                                    return 10;

                                default :
                                    return 8;
                                }
                            }

                            //============================================================
                            //============================================================
                            //============================================================
                            protected class IconTask : MenuObj.SsSpriteBaseTask
                            {
                                //============================================================
                                //============================================================
                                //============================================================
                                public IconTask(int iCharaID)
                                {
                                    m_iCharaID = iCharaID;
                                }
                                public void SetActiveGameObject(bool bFlag)
                                {
                                    // Records the flag even before the object exists; initialize
                                    // applies it, so an early call is not lost.
                                    m_bFlag = bFlag;
                                    if (getGameObject() != null)
                                    {
                                        getGameObject().SetActive(m_bFlag);
                                    }
                                }

                                public int GetCharaId() { return m_iCharaID; }

                                //============================================================
                                protected override void initialize()
                                {
                                    base.initialize();
                                    // Puts the icon on the mid layer and applies the flag recorded
                                    // by SetActiveGameObject.
                                    setLayer(SpriteStudio.Define.MidLayer, 0.0f);
                                    getGameObject().SetActive(m_bFlag);
                                }

                                protected override ResourceDefine.ECategory getLoadDataCategory()
                                {
                                    // Icons load from the battle icon category by the stored id,
                                    // the same pair that StarTask.cleanUp releases.
                                    return ResourceDefine.ECategory.CHARABATTLEICON;
                                }

                                protected override int getLoadDataIndex()
                                {
                                    return m_iCharaID;
                                }

                                //============================================================
                                //============================================================
                                //============================================================
                                private int m_iCharaID;
                                private bool m_bFlag;
                            }

                            private enum EStep
                            {
                                IDLE
                            ,   APPEAR
                            ,   LOOP
                            }

                            //============================================================
                            //============================================================
                            //============================================================
                            private const int c_m_iAppearAnimationNo = 0;
                            private const int c_m_iLoopAnimationNo = 1;
                            private const int c_m_iResultAnimationNo = 2;
                            private int m_iCharaId;
                            private ERarity m_Rarity;
                            private IconTask m_IconTask;
                            private EStep m_Step;
                        }

                        //============================================================
                        //============================================================
                        //============================================================
                        private class MagicSquare : MenuPartTask
                        {
                            //============================================================
                            //============================================================
                            //============================================================
                            public MagicSquare()
                            {
                            }

                            public void WakeUp()
                            {
                                // Shows the square and plays animation 0; exec hides it again once
                                // that stops, so each wake plays once.
                                SetActiveGameObject(true);
                                playAnimation(0);
                                m_Step = EStep.ACTIVE;
                            }

                            //============================================================
                            //============================================================
                            //============================================================
                            protected override void initialize()
	                        {
                                // Frame updates are enabled so exec can see when the wake
                                // animation ends.
                                base.initialize();
                                setUpdateFrame(true);
                                m_Step = EStep.IDLE;
	                        }

	                        protected override void exec()
	                        {
	                            switch (m_Step)
                                {
                                case EStep.ACTIVE :
                                    // Hides itself when its animation has finished.
                                    if (isPlaying() == false)
                                    {
                                        SetActiveGameObject(false);
                                    }
                                    break;
                                }
	                        }

                            //============================================================
                            //============================================================
                            //============================================================
                            private enum EStep
                            {
                                IDLE
                            ,   ACTIVE
                            }

                            //============================================================
                            //============================================================
                            //============================================================
                            private EStep m_Step;
                        }

                        //============================================================
                        //============================================================
                        //============================================================
                        private const int c_m_iMaxChange = 3;
                        private App.MyPage.Network.GetChara m_Data;
                        private UnityEngine.GameObject m_ParentStarGameObject;
                        private UnityEngine.GameObject m_ParentMagicSquareGameObject;
                        private UnityEngine.GameObject m_ParentResultGameObject;
                        private SParts[] m_aOriginalParts;
                        private SParts[] m_aParts;
                        private int m_iCurrentMagicSquareNo;
                        private int m_iCurrentStarNo;
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    private abstract class NullBaseTask : MenuPartTask
                    {
                        //============================================================
                        //============================================================
                        //============================================================
                        protected NullBaseTask()
                        {
                        }
                        
                        /// <summary>
                        /// EffectTask.lateExec reads the user flag every frame; the parent getters
                        /// map a slot index to the layout's part objects.
                        /// </summary>
                        public abstract int GetUserFlag();
                        public abstract void ResetUserFlag();
                        public abstract UnityEngine.GameObject GetParentStarGameObject(int iNo);
                        public abstract UnityEngine.GameObject GetParentMagicSquareGameObject(int iNo);
                        public abstract UnityEngine.GameObject GetParentResultGameObject(int iNo);

                        public void Result()
                        {
                            // Public so the skip path can jump here from any step; exec then waits
                            // for this animation to stop before looping.
                            playAnimation(c_m_iResultAnimationNo);
                            m_Step = EStep.RESULT;
                        }

                        public bool IsResult()
                        {
                            return (m_Step == EStep.RESULT);
                        }

                        public bool IsEnd()
                        {
                            // True in LOOP, the last step, after both intro and result have
                            // played.
                            return (m_Step == EStep.LOOP);
                        }

                        //============================================================
                        //============================================================
                        //============================================================
                        public override void StartUp()
                        {
                            // The intro plays once; exec moves on to the result when it stops.
                            playAnimation(c_m_iIntroAnimationNo);
                            setLoop(false);
                            m_Step = EStep.INTRO;
                        }
                        
                        protected override void initialize()
	                    {
                            base.initialize();
                            setUpdateFrame(true);
                            m_Step = EStep.IDLE;
	                    }

	                    protected override void exec()
	                    {
	                        switch (m_Step)
                            {
                            case EStep.INTRO :
                                // The intro finishing leads into the same Result used by a skip.
                                if (isPlaying() == false)
                                {
                                    Result();
                                }
                                break;

                            case EStep.RESULT :
                                // After the result animation, the looping animation runs until the
                                // task is removed.
                                if (isPlaying() == false)
                                {
                                    playAnimation(c_m_iLoopAnimationNo);
                                    setLoop(true);
                                    m_Step = EStep.LOOP;
                                }
                                break;
                            }
	                    }

                        //============================================================
                        //============================================================
                        //============================================================
                        private enum EStep
                        {
                            IDLE
                        ,   INTRO
                        ,   RESULT
                        ,   LOOP
                        }

                        //============================================================
                        //============================================================
                        //============================================================
                        private const int c_m_iIntroAnimationNo = 0;
                        private const int c_m_iResultAnimationNo = 1;
                        private const int c_m_iLoopAnimationNo = 2;
                        private EStep m_Step;
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    private class PartSingleTask : NullBaseTask
                    {
                        //============================================================
                        //============================================================
                        //============================================================
                        public PartSingleTask()
                        {
                        }

                        public override int GetUserFlag()
                        {
                            // Reads user flag slot 0, as the multi layout does.
                            return getUserFlag(0);
                        }

                        public override void ResetUserFlag()
                        {
                            resetUserFlag(0);
                        }

                        public override UnityEngine.GameObject GetParentStarGameObject(int iNo)
                        {
                            // Only one slot exists, so iNo is ignored by each getter.
                            return getPartGameObject(1);
                        }

                        public override UnityEngine.GameObject GetParentMagicSquareGameObject(int iNo)
                        {
                            return getPartGameObject(2);
                        }

                        public override UnityEngine.GameObject GetParentResultGameObject(int iNo)
                        {
                            return getPartGameObject(3);
                        }
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    private class PartMultiTask : NullBaseTask
                    {
                        //============================================================
                        //============================================================
                        //============================================================
                        public PartMultiTask()
                        {
                        }

                        //============================================================
                        //============================================================
                        //============================================================
                        private static readonly int[] s_m_aiStarTable = new int[]
                        { 2
                        , 5
                        , 8
                        , 11
                        , 14
                        , 17
                        };
                        /// <summary>
                        /// Each table is indexed by slot 0..5, matching the six-slot cap in
                        /// EffectTask.initialize and the parents 1, 3 and 5 used for three stars.
                        /// </summary>
                        private static readonly int[] s_m_aiMagicSquareTable = new int[]
                        { 3
                        , 6
                        , 9
                        , 12
                        , 15
                        , 18
                        };
                        private static readonly int[] s_m_aiResultTable = new int[]
                        { 19
                        , 20
                        , 21
                        , 22
                        , 23
                        , 24
                        };

                        public override int GetUserFlag()
                        {
                            return getUserFlag(0);
                        }

                        public override void ResetUserFlag()
                        {
                            resetUserFlag(0);
                        }

                        public override UnityEngine.GameObject GetParentStarGameObject(int iNo)
                        {
                            // iNo must be in 0..5, or the table lookup throws.
                            return getPartGameObject(s_m_aiStarTable[iNo]);
                        }

                        public override UnityEngine.GameObject GetParentMagicSquareGameObject(int iNo)
                        {
                            return getPartGameObject(s_m_aiMagicSquareTable[iNo]);
                        }

                        public override UnityEngine.GameObject GetParentResultGameObject(int iNo)
                        {
                            return getPartGameObject(s_m_aiResultTable[iNo]);
                        }
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    protected enum ERarity
                    {
                        /// <summary>
                        /// Local stage rarity. Its values index the template array from setParts
                        /// and the rows of StarTask's stage table, and TOTAL sizes the template
                        /// array.
                        /// </summary>
                        N
                    ,   R
                    ,   HR
                    ,   SR
                    ,   UR
                    ,   XR
                    ,   TOTAL
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    protected struct SParts
                    {
                        /// <summary>
                        /// star is set for every template and stage; magicSquare is null for N.
                        /// </summary>
                        public MenuObj.MenuBaseTask.MenuPartTask star;
                        public MenuObj.MenuBaseTask.MenuPartTask magicSquare;
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    private const int c_m_iMaxStar = 6;
                    /// <summary>
                    /// Bits tested against the null task's user flag in lateExec; the change bit
                    /// must be set for either action.
                    /// </summary>
                    private const int c_m_iChangeUserFlag = 262144;
                    private const int c_m_iMagicSquareUserFlag = 4096;
                    private App.MyPage.Network.Gacha.GachaTry m_Data;
                    private NullBaseTask m_NullTask;
                    private System.Collections.Generic.List<StarTask> m_TaskList;
                    /// <summary>
                    /// Set by Result or by lateExec once the result is shown; while true, lateExec
                    /// does nothing.
                    /// </summary>
                    private bool m_bResult;
                    /// <summary>
                    /// Highest flag value already acted on for each kind; lateExec acts only on a
                    /// larger value.
                    /// </summary>
                    private int m_iMagicSquareUserFlag;
                    private int m_iStarUserFlag;
                    private int m_iJingleKey;
                }

                //============================================================
                //============================================================
                //============================================================
                private abstract class BgBaseTask : MenuObj.MenuBaseTask
                {
                    //============================================================
                    //============================================================
                    //============================================================
                    protected BgBaseTask()
                    {
                    }

                    public void PlayIntroAnimation()
                    {
                        // Background and frame both play the intro once with frame updates on, so
                        // exec can see the background finish.
                        m_BgTask.PlayAnimation(c_m_iIntroAnimationNo);
                        m_BgTask.SetAnimationLoop(false);
                        m_BgTask.SetUpdateFrame(true);
                        m_FrameTask.PlayAnimation(c_m_iIntroAnimationNo);
                        m_FrameTask.SetAnimationLoop(false);
                        m_FrameTask.SetUpdateFrame(true);
                        m_Step = EStep.INTRO;
                    }

                    public bool IsSkip()
                    {
                        // Only true during INTRO, so the skip area works until the intro ends or
                        // Result runs.
                        if (m_Step != EStep.INTRO)
                        {
                            return false;
                        }
                        return m_FrameTask.IsTapPart(c_m_iSkipAreaPartNo);
                    }

                    public void Result()
                    {
                        m_BgTask.PlayAnimation(c_m_iResultAnimationNo);
                        m_FrameTask.PlayAnimation(c_m_iResultAnimationNo);
                        // Clears the skip text so the prompt disappears; the tap text stays.
                        m_FrameTask.SetText(c_m_iSkipTextPartNo, string.Empty);
                        m_Step = EStep.RESULT;
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    protected override void initialize()
                    {
                        base.initialize();
                        // Content 0 is the background and content 1 the frame; the frame's skip
                        // and tap text parts are filled from messages 171 and 172.
                        m_BgTask = getContentTask(0);
                        m_FrameTask = getContentTask(1);
                        m_FrameTask.SetText(c_m_iSkipTextPartNo, getMessage(171));
                        m_FrameTask.SetText(c_m_iTapTextPartNo, getMessage(172));
                        m_Step = EStep.IDLE;
                    }

                    protected override void exec()
                    {
                        switch (m_Step)
                        {
                        case EStep.INTRO :
                            // The background animation alone drives the steps: intro, then result,
                            // then both parts loop; the frame just follows.
                            if (m_BgTask.IsPlaying() == false)
                            {
                                Result();
                            }
                            break;

                        case EStep.RESULT :
                            if (m_BgTask.IsPlaying() == false)
                            {
                                m_BgTask.PlayAnimation(c_m_iLoopAnimationNo);
                                m_BgTask.SetAnimationLoop(true);
                                m_FrameTask.PlayAnimation(c_m_iLoopAnimationNo);
                                m_FrameTask.SetAnimationLoop(true);
                                m_Step = EStep.LOOP;
                            }
                            break;
                        }
                    }

                    //============================================================
                    //============================================================
                    //============================================================
                    private const int c_m_iBgPartNo = 0;
                    private const int c_m_iFramePartNo = 1;
                    private const int c_m_iSkipTextPartNo = 1;
                    private const int c_m_iSkipAreaPartNo = 2;
                    private const int c_m_iTapTextPartNo = 3;
                    private const int c_m_iIntroAnimationNo = 0;
                    private const int c_m_iResultAnimationNo = 1;
                    private const int c_m_iLoopAnimationNo = 2;
                    private MenuPartTask m_BgTask;
                    private MenuPartTask m_FrameTask;
                    private EStep m_Step;

                    //============================================================
                    //============================================================
                    //============================================================
                    private enum EStep
                    {
                        IDLE
                    ,   INTRO
                    ,   RESULT
                    ,   LOOP
                    }
                }

                //============================================================
                //============================================================
                //============================================================
                private class BgNormalTask : BgBaseTask
                {
                    //============================================================
                    //============================================================
                    //============================================================
                    public BgNormalTask()
                    {
                    }

                    protected override int getLoadDataIndex()
                    {
                        // Resource index for the normal background, chosen when bSpecial is false.
                        return 27;
                    }
                }

                //============================================================
                //============================================================
                //============================================================
                private class BgSpecialTask : BgBaseTask
                {
                    //============================================================
                    //============================================================
                    //============================================================
                    public BgSpecialTask()
                    {
                    }

                    protected override int getLoadDataIndex()
                    {
                        // Resource index for the special background, chosen when bSpecial is true.
                        return 28;
                    }
                }

                //============================================================
                //============================================================
                //============================================================
                private enum EStep
                {
                    /// <summary>
                    /// IDLE after initialize, ACTIVE from StartUp, WAIT after a skip or the
                    /// effect's end, and GET_CHARA from effectEnd. RESULT follows from replaceEnd
                    /// with several charas, then the two wipe steps, and END for IsEnd.
                    /// </summary>
                    IDLE
                ,   ACTIVE
                ,   WAIT
                ,   GET_CHARA
                ,   RESULT
                ,   WIPE_OUT
                ,   WIPE_IN
                ,   END
                }

                //============================================================
                //============================================================
                //============================================================
                private bool m_bSpecial;
                private System.Action m_EndCallback;
                /// <summary>
                /// Passed to the replace task; when false, its second wipe in is skipped.
                /// </summary>
                private bool m_bWipeIn;
                private UnityEngine.GameObject m_GameObject;
                private BgBaseTask m_BgTask;
                private EffectTask m_EffectTask;
                private App.MyPage.Network.Gacha.GachaTry m_Data;
                /// <summary>
                /// Read by IsEnd; end and endNotPlayBGM set it to END, and the wipe path then sets
                /// it to WIPE_IN.
                /// </summary>
                private EStep m_Step;
            }
        }
    }
}
