/*
 * Drives screen transitions that cover and uncover the display. A Wipe owns a WipeTask whose
 * content tasks are the panel, quest, event and cage cover animations plus a loading icon, and a
 * separate LoadTask holds a loading animation. SetData builds the WipeTask and must run before
 * start, which adds it to a private TaskManager that update and lateUpdate tick. Each XxxWipeOut
 * activates and plays a cover animation, XxxWipeIn plays the uncover one, and XxxDisable hides
 * everything at once. ForceWipeIn runs a small state machine in exec that uncovers whatever is
 * showing and then hides it.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteStudio;

namespace App {
public class Wipe : AppSystem.Base {
  public Wipe() {
  }

  /// <summary>
  /// Both arguments must be GameObjects carrying SpriteStudioData; the first supplies the cover
  /// animations, the second the loading animation.
  /// </summary>
  public void SetData(Object wipeObj, Object loadObj) {
    m_WipeTask = new WipeTask(((GameObject)wipeObj).GetComponent<SpriteStudioData>(),
                              ((GameObject)loadObj).GetComponent<SpriteStudioData>());
  }

  public void PanelWipeIn() {
    m_WipeTask.PanelWipeIn();
  }

  public void PanelWipeOut() {
    m_WipeTask.PanelWipeOut();
  }

  public void QuestWipeIn() {
    m_WipeTask.QuestWipeIn();
  }

  public void QuestWipeOut() {
    m_WipeTask.QuestWipeOut();
  }

  public void EventWipeIn() {
    m_WipeTask.EventWipeIn();
  }

  public void EventWipeOut() {
    m_WipeTask.EventWipeOut();
  }

  public void CageWipeIn() {
    m_WipeTask.CageWipeIn();
  }

  public void CageWipeOut() {
    m_WipeTask.CageWipeOut();
  }

  public bool IsPlaying() {
    return m_WipeTask.IsPlaying();
  }

  public bool IsActive() {
    return m_WipeTask.IsActiveGameObject();
  }

  public void PanelDisable() {
    m_WipeTask.PanelDisable();
  }

  public void QuestDisable() {
    m_WipeTask.QuestDisable();
  }

  public void EventDisable() {
    m_WipeTask.EventDisable();
  }

  public void CageDisable() {
    m_WipeTask.CageDisable();
  }

  public void ForceWipeIn() {
    m_WipeTask.ForceWipeIn();
  }

  private class WipeTask : MenuTask {
    public WipeTask(SpriteStudioData data, SpriteStudioData loadData) : base(data) {
      m_LoadTask = new LoadTask(loadData);
    }

    /// <summary>
    /// Only starts the uncover animation; the objects stay active until PanelDisable or a forced
    /// wipe-in hides them.
    /// </summary>
    public void PanelWipeIn() {
      ((PartTask)getContentTask((int)EAnimationPattern.PANEL)).WipeIn();
      m_Step = EStep.WIPE_IN;
    }

    /// <summary>
    /// The root is activated and woken before the part, since initialized and the Disable methods
    /// leave it inactive and asleep. The loading animation is shown only for panel and cage wipes
    /// and only when its task is active.
    /// </summary>
    public void PanelWipeOut() {
      getGameObject().SetActive(true);
      WakeUp();
      ((PartTask)getContentTask((int)EAnimationPattern.PANEL)).WipeOut();
      if(m_LoadTask.IsActive()) {
        m_LoadTask.SetActiveGameObject(true);
      }

      m_Step = EStep.WIPE_OUT;
    }

    public void QuestWipeIn() {
      ((QuestPartTask)getContentTask((int)EAnimationPattern.QUEST)).WipeIn();
      m_Step = EStep.WIPE_IN;
    }

    public void QuestWipeOut() {
      // クエストのスタート演出と待機ボタンを先に作成する.
      getGameObject().SetActive(true);
      WakeUp();
      QuestPartTask partTask = (QuestPartTask)getContentTask((int)EAnimationPattern.QUEST);
      partTask.WipeOut();
      partTask.Start();

      m_Step = EStep.WIPE_OUT;
    }

    public void EventWipeIn() {
      ((EventPartTask)getContentTask((int)EAnimationPattern.EVENT)).WipeIn();
      m_Step = EStep.WIPE_IN;
    }

    public void EventWipeOut() {
      // クエストのスタート演出と待機ボタンを先に作成する.
      getGameObject().SetActive(true);
      WakeUp();
      EventPartTask partTask = (EventPartTask)getContentTask((int)EAnimationPattern.EVENT);
      partTask.WipeOut();
      partTask.Start();

      m_Step = EStep.WIPE_OUT;
    }

    public void CageWipeIn() {
      ((PartTask)getContentTask((int)EAnimationPattern.CAGE)).WipeIn();
      m_Step = EStep.WIPE_IN;
    }

    public void CageWipeOut() {
      getGameObject().SetActive(true);
      WakeUp();
      ((PartTask)getContentTask((int)EAnimationPattern.CAGE)).WipeOut();
      if(m_LoadTask.IsActive()) {
        m_LoadTask.SetActiveGameObject(true);
      }

      m_Step = EStep.WIPE_OUT;
    }

    /// <summary>
    /// Counts only content tasks whose objects are active, so hidden parts don't hold a forced
    /// wipe-in open; the loading icon is not in m_ContentTaskList, so its looping never counts.
    /// </summary>
    public bool IsPlaying() {
      foreach(CombineTask.ContentTask task in m_ContentTaskList) {
        if(task.IsActiveGameObject() && task.IsPlaying()) {
          return true;
        }
      }
      return false;
    }

    public bool IsActiveGameObject() {
      return getGameObject().activeInHierarchy;
    }

    /// <summary>
    /// Hides the part before the root and puts the task to sleep, skipping any uncover animation;
    /// the state returns to IDLE so a later ForceWipeIn does nothing.
    /// </summary>
    public void PanelDisable() {
      getContentTask((int)EAnimationPattern.PANEL).GetGameObject().SetActive(false);
      getGameObject().SetActive(false);
      Sleep();
      if(m_LoadTask.IsActive()) {
        m_LoadTask.SetActiveGameObject(false);
      }
      m_Step = EStep.IDLE;
    }

    public void QuestDisable() {
      getContentTask((int)EAnimationPattern.QUEST).GetGameObject().SetActive(false);
      getGameObject().SetActive(false);
      Sleep();
      m_Step = EStep.IDLE;
    }

    public void EventDisable() {
      getContentTask((int)EAnimationPattern.EVENT).GetGameObject().SetActive(false);
      getGameObject().SetActive(false);
      Sleep();
      m_Step = EStep.IDLE;
    }

    public void CageDisable() {
      getContentTask((int)EAnimationPattern.CAGE).GetGameObject().SetActive(false);
      getGameObject().SetActive(false);
      Sleep();
      m_Step = EStep.IDLE;
    }

    /// <summary>
    /// From WIPE_OUT, or an earlier forced state, it waits c_m_fFoceWipeInWaitTime (0.4 seconds)
    /// before uncovering; from WIPE_IN the uncover is already playing, so it only waits for it to
    /// end. Calling it again while forcing restarts the 0.4-second wait.
    /// </summary>
    public void ForceWipeIn() {
      if(m_Step == EStep.IDLE) {
        return;
      }

      if(m_Step != EStep.WIPE_IN) {
        m_fWaitTime = c_m_fFoceWipeInWaitTime;
        m_Step = EStep.FORCE_WIPE_IN_WAIT;
      }
      else {
        m_Step = EStep.FORCE_WIPE_IN;
      }
    }

    /// <summary>
    /// Registers the LoadTask as a child task and parents its object under this task's root, then
    /// sleeps until a wipe-out wakes it.
    /// </summary>
    protected override void initialize() {
      addTask<LoadTask>(m_LoadTask);
      m_LoadTask.SetParentGameObject(getGameObject());

      Sleep();

      m_Step = EStep.IDLE;
    }

    /// <summary>
    /// Every content task starts hidden. The ICON pattern's animation is handed to the quest and
    /// event parts, which each build their own icon from it, and the icon task itself is then
    /// dropped from m_ContentTaskList so IsPlaying and exec ignore it.
    /// </summary>
    protected override void initialized() {
      getGameObject().SetActive(false);

      m_ContentTaskList = new List<CombineTask.ContentTask>();

      int iContentTaskNum = getNumContentTask();
      for(int i = 0; i < iContentTaskNum; ++i) {
        CombineTask.ContentTask task = getContentTask(i);
        task.SetActiveGameObject(false);
        m_ContentTaskList.Add(task);
      }

      LoadingIconTask iconTask = (LoadingIconTask)getContentTask((int)EAnimationPattern.ICON);
      ((QuestPartTask)getContentTask((int)EAnimationPattern.QUEST)).SetIcon(iconTask);
      ((EventPartTask)getContentTask((int)EAnimationPattern.EVENT)).SetIcon(iconTask);

      m_ContentTaskList.Remove(iconTask);
    }

    protected override void exec() {
      switch(m_Step) {
      case EStep.FORCE_WIPE_IN_WAIT:
        // Counts down by frame time; at 60 frames per second, 0.4 seconds runs out after about 24
        // frames. Then every active PartTask, including quest and event parts, which derive from
        // it, starts its uncover animation.
        m_fWaitTime -= Time.deltaTime;
        if(m_fWaitTime <= 0) {
          foreach(CombineTask.ContentTask task in m_ContentTaskList) {
            PartTask partTask = task as PartTask;
            if(partTask != null && partTask.IsActiveGameObject()) {
              partTask.WipeIn();
            }
          }
          m_Step = EStep.FORCE_WIPE_IN;
        }
        break;
      case EStep.FORCE_WIPE_IN:
        // Once no active part is still playing, every PartTask is hidden, whether it was shown or
        // not, and the root is hidden and put to sleep.
        if(!IsPlaying()) {
          foreach(CombineTask.ContentTask task in m_ContentTaskList) {
            PartTask partTask = task as PartTask;
            if(partTask != null) {
              partTask.SetActiveGameObject(false);
            }
          }
          getGameObject().SetActive(false);
          Sleep();

          m_Step = EStep.IDLE;
        }
        break;
      }
    }

    /// <summary>
    /// Maps each animation index to its task class; any pattern not listed, such as PANEL or CAGE,
    /// gets a plain PartTask.
    /// </summary>
    protected override CombineTask.ContentTask createContentTask(int iAnimationIndex) {
            EAnimationPattern pattern = (EAnimationPattern)iAnimationIndex;
      switch(pattern) {
      case EAnimationPattern.EVENT :
        return new EventPartTask();
      case EAnimationPattern.QUEST :
        return new QuestPartTask();
      case EAnimationPattern.ICON :
        return new LoadingIconTask();
      default :
       return new PartTask();
      }
    }

    /// <summary>
    /// One cover animation: index 1 uncovers and index 0 covers. It starts asleep and paused with
    /// looping off, and only WipeOut activates and wakes it.
    /// </summary>
    private class PartTask : CombineTask.ContentTask {
      private const int c_m_iWipeIn = 1;
      private const int c_m_iWipeOut = 0;

      public PartTask() {
      }

      public void WipeIn() {
        playAnimation(c_m_iWipeIn);
      }

      public void WipeOut() {
        getGameObject().SetActive(true);
        WakeUp();
        playAnimation(c_m_iWipeOut);
        // フレーム更新無しの場合、演出によっては挙動不振が発生するので強制更新.
        forceUpdate();
      }

      protected override void initialize() {
        Sleep();

        setLoop(false);
        pause();

        setUpdateFrame(true);

        setLayer(AppSystem.Define.Layer, 0.0f);
      }
    }

    // ローディングアイコン
    private class LoadingIconTask : CombineTask.ContentTask {
      public LoadingIconTask() {
      }

      public void SetColor(Color color) {
        resetColor();
        setColor(color);
      }

      public SsAnimation GetSsAnimation() {
        return getSsAnimation();
      }

      protected override void initialize() {
        setLoop(true);
        setLayer(AppSystem.Define.Layer, 0.0f);
        setUpdateFrame(true);
      }
    }

    private abstract class StartQuestTask : PartTask {
      protected StartQuestTask() {
      }

      /// <summary>
      /// Builds a separate LoadingIconTask over the shared icon's SsAnimation, adds it as a child,
      /// initializes it at once and attaches it at the origin of the part named by getIconParentNo,
      /// so each start animation has its own icon.
      /// </summary>
      public void SetIcon(LoadingIconTask iconTask) {
        m_IconTask = new LoadingIconTask();
        m_IconTask.SetObjData(new Obj(iconTask.GetSsAnimation()));
        addTask<LoadingIconTask>(m_IconTask);
        m_IconTask.Initialize();
        m_IconTask.SetParentGameObject(getPartGameObject(getIconParentNo()), Vector3.zero);
      }

      /// <summary>
      /// Needs SetIcon to have run first. Copies the colour of the icon's parent part and forces an
      /// update so the icon matches on the first shown frame; exec then keeps it in step each
      /// frame.
      /// </summary>
      public void Start() {
        m_IconTask.SetColor(getColor(getIconParentNo()));
        m_IconTask.ForceUpdate();
      }

      protected override void exec() {
        if(m_IconTask != null) {
          m_IconTask.SetColor(getColor(getIconParentNo()));
        }
      }

      protected abstract int getIconParentNo();

      private LoadingIconTask m_IconTask;
    }

    private class QuestPartTask : StartQuestTask {
      public QuestPartTask() {
      }

      protected override int getIconParentNo() {
        return (int)EQuestStartAnimationParts.BUTTON_WAITING_ICON;
      }
    }

    private class EventPartTask : StartQuestTask {
      public EventPartTask() {
      }

      protected override int getIconParentNo() {
        return (int)EEventStartAnimationParts.BUTTON_WAITING_ICON;
      }
    }

    private class LoadTask : MenuTask {
      public LoadTask(SpriteStudioData data) : base(data) {
      }

      public void SetActiveGameObject(bool bFlag) {
        getGameObject().SetActive(bFlag);
      }

      /// <summary>
      /// Puts the LOAD part on the app layer at depth SpriteStudio.Define.ObjectSpace, then hides
      /// the root until a panel or cage wipe-out shows it.
      /// </summary>
      protected override void initialized() {
        GameObject rGameObject = getContentTask((int)EAnimationPattern.LOAD).GetGameObject();
        rGameObject.layer = AppSystem.Define.Layer;
        rGameObject.transform.localPosition = new Vector3(0.0f, 0.0f, SpriteStudio.Define.ObjectSpace);
        SetActiveGameObject(false);
      }
    }

    private const float c_m_fFoceWipeInWaitTime = 0.4f;
    private List<CombineTask.ContentTask> m_ContentTaskList;
    private LoadTask m_LoadTask;
    private float m_fWaitTime;
    private EStep m_Step;

    private enum EStep {
      IDLE,
        WIPE_IN,
        WIPE_OUT,
        FORCE_WIPE_IN_WAIT,
        FORCE_WIPE_IN,
     }
   }

  private WipeTask m_WipeTask;
  AppSystem.TaskManager m_TaskManager;

  protected override void createBehaviour() {
    setCallback(BehaviourObj.ECallbackType.START, start);
    setCallback(BehaviourObj.ECallbackType.UPDATE, update);
    setCallback(BehaviourObj.ECallbackType.LATE_UPDATE, lateUpdate);
  }

  protected override string getObjName() {
    return "Wipe";
  }

  /// <summary>
  /// Registers this object with WipeControl last, after the WipeTask is in the task manager and
  /// parented under this object.
  /// </summary>
  private void start() {
    m_TaskManager = new AppSystem.TaskManager();
    m_TaskManager.Add(m_WipeTask);

    GameObject rGameObject = getGameObject();
    m_WipeTask.SetParentGameObject(rGameObject);

    WipeControl.SetInstance(this);
  }

  private void update() {
    m_TaskManager.Update();
  }

  private void lateUpdate() {
    m_TaskManager.LateUpdate();
  }
 }
}
