/*
 * Builds the quest calendar menu: it fetches one month of calendar data, shows the days of that
 * month in a grid, shows the quests of the selected day on pages of four, and hands a tapped quest
 * on to the quest confirmation menu. MenuQuest sends the network requests and keeps the latest
 * SCalendarData in a nullable field. The nested FrameTask builds and drives every on-screen part
 * from that data. Nested tasks have no reference to the menu, so they reach it through the static
 * Control class, which is only valid between initialize and onDestroy. A month change or a jump
 * starts a request, which puts FrameTask into a WAIT step. When the request ends, CommunicationEnd
 * rebuilds the calendar from the stored data and restores the step that was saved.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using SpriteStudio;
using AppSystem;

namespace App
{
    namespace MyPage{
        public class MenuQuest : MenuBaseObj{
            /// <summary>
            /// Static forwarder to the single live MenuQuest, so that deeply nested tasks can read
            /// and replace the month data and start requests. Every member dereferences
            /// s_m_Instance with no check, so a call made before initialize has registered the
            /// menu, or after onDestroy has cleared it, throws a NullReferenceException.
            /// </summary>
            private static class Control{
                private static MenuQuest s_m_Instance;

                /// <summary>
                /// Called with this from MenuQuest.initialize and with null from onDestroy; nothing
                /// else changes the stored instance.
                /// </summary>
                public static void SetInstance(MenuQuest instance)
                {
                    s_m_Instance = instance;
                }

                public static void SetMonthData(MyPage.Network.QuestCalendar.SCalendarData data)
                {
                    s_m_Instance.SetMonthData(data);
                }

                public static MyPage.Network.QuestCalendar.SCalendarData GetMonthData()
                {
                    return s_m_Instance.GetMonthData();
                }

                public static void CommunicationMonthDataStart(int iMonth)
                {
                    s_m_Instance.CommunicationMonthDataStart(iMonth);
                }

                public static void CommunicationJumpStart()
                {
                    s_m_Instance.CommunicationJumpStart();
                }

                public static T RequestCommunication<T>(T obj) where T : MyPage.Network.ObjBase
                {
                    return s_m_Instance.RequestCommunication(obj);
                }
            }
        
            /// <summary>
            /// Owns every part of the calendar screen. initialize takes the content tasks by
            /// animation index, copies buttons and templates from them and wires the parts
            /// together. startUp fills the parts from the stored month data. exec and lateExec then
            /// run a step machine: ACTIVE for normal input, TASK_WAIT while a sub-task such as the
            /// month picker or the quest check runs, WAIT during communication, and the TUTORIAL
            /// steps for the guided flow.
            /// </summary>
            private class FrameTask : MenuBaseObj.MenuTask{
                /// <summary>
                /// Runs in front of the move to quest confirmation and adds a day check ahead of
                /// the checks in the base class. m_iSelectDay is 0-based, because lateExec passes
                /// GetSelectDay() - 1 to it.
                /// </summary>
                private class CheckTask : MenuBaseObj.QuestCheckTask{
                    private int m_iSelectDay;
                    private bool m_bCheckDay;

                    public CheckTask(SQuestData data, int iSelectDay, Action<SQuestData> transitionCallback) : base(data, transitionCallback){
                        m_iSelectDay = iSelectDay;
                    }
                
                    /// <summary>
                    /// The day check is armed again on every initialize, so each run of the task
                    /// checks the day once more before the base checks take over.
                    /// </summary>
                    protected override void initialize(){
                        m_bCheckDay = true;
                    
                        base.initialize();
                    }

                    /// <summary>
                    /// open_day and unlock_day are 1-based day counts, so a 0-based day greater
                    /// than count - 1 lies past the limit. With open_day 10, choosing day 12 gives
                    /// 11 &gt; 9 and opens the first message pair. The open_day test comes first,
                    /// so a day past both limits shows that pair. m_bCheckDay is cleared only when
                    /// the day passes both limits. base.check runs on every call whatever the day
                    /// result is.
                    /// </summary>
                    protected override void check(){
                        if(m_bCheckDay == true){
                            MyPage.Network.QuestCalendar.SMonthData monthData = Control.GetMonthData().month_data;

                            if(m_iSelectDay > (monthData.open_day - 1)){
                                openWindow(getMessage(14), getMessage(15));
                            }
                            else if(m_iSelectDay > (monthData.unlock_day - 1)){
                                openWindow(getMessage(26), getMessage(27));
                            }
                            else{
                                m_bCheckDay = false;
                            }
                        }

                        base.check();
                    }

                    /// <summary>
                    /// Sends the request through the outer menu, so the network object is created
                    /// by MenuQuest's requestCommunication.
                    /// </summary>
                    protected override void requestCommunication(MyPage.Network.ObjBase obj){
                        Control.RequestCommunication(obj);
                    }
                }

                /// <summary>
                /// Button used for both jump buttons (today and last played day). It only overrides
                /// the sound effect index and is built by FrameTask.createButton.
                /// </summary>
                private class JumpButton : MenuObj.MenuBaseTask.CommonButtonTask{
                    public JumpButton(){
                    }

                    protected override int getSEIndex(){
                        return 103;
                    }
                }

                /// <summary>
                /// Links the month label, the day grid, the quest panel, the month arrow buttons
                /// and the jump button. SetMonth rebuilds all of them from one SMonthData. In
                /// ACTIVE, exec turns day taps, flicks and button taps into a day selection or a
                /// new month request. WINDOW blocks all input until the version-lock message window
                /// calls closeWindow.
                /// </summary>
                private class CalendarTask : Task{
                    private enum EStep{
                        IDLE,

                        ACTIVE,
                        WINDOW,
                    }

                    /// <summary>
                    /// Starts in IDLE and becomes ACTIVE in SetMonth. Idle() sets it back to IDLE
                    /// during communication, so exec ignores input until the next SetMonth.
                    /// </summary>
                    private EStep m_Step;
                    private MonthTask       m_MonthTask;
                    private DayBgTask       m_BGTask;
                    private QuestPanelTask  m_QuestPanelTask;

                    /// <summary>
                    /// Made in the constructor from the two arrow buttons and added as a child task
                    /// in initialize.
                    /// </summary>
                    private ButtonManageTask        m_ButtonManageTask;
                
                    private MenuObj.MenuBaseTask.MenuPartTask       m_PlateTask;

                    private MenuObj.MenuBaseTask.CommonButtonTask   m_JumpButtonTask;

                    /// <summary>
                    /// Index into s_m_aiMonth, not a calendar month: 0 stands for month 4 and 11
                    /// for month 3. Flicks and arrow buttons step this index, and changeMonth turns
                    /// it back into a month number.
                    /// </summary>
                    private int     m_iMonthIndex;
                    private bool    m_bPress;
                    /// <summary>
                    /// Follows Enable and Disable. SetMonth reads it so that arrow buttons shown
                    /// again during a rebuild are put back to sleep while the calendar is disabled.
                    /// </summary>
                    private bool    m_bEnable;

                    private MyPage.Network.QuestCalendar.SMonthData m_Data;

                    /// <summary>
                    /// Cleared only by EnableTutorialDay and never set again, so after the tutorial
                    /// day step a flick can no longer change the month in this task instance.
                    /// </summary>
                    private bool    m_bEnableFlick = true;

                    /// <summary>
                    /// Display order of the months, from 4 round to 3. MonthWindowTask holds the
                    /// same table, and FrameTask passes CalendarTask.GetMonth() (an index) straight
                    /// to SelectMonthTask.SetMonth, so both tables must keep the same order.
                    /// </summary>
                    private static readonly int[] s_m_aiMonth = {
                        4, 5, 6, 7, 8, 9, 10, 11, 12, 1, 2, 3,
                    };

                    /// <summary>
                    /// The jump button is not known yet. startUp supplies it through
                    /// SetJumpButtonTask before the first SetMonth, and exec calls
                    /// m_JumpButtonTask.IsTap directly, so that order must hold.
                    /// </summary>
                    public CalendarTask(MonthTask monthTask, DayBgTask bgTask, QuestPanelTask questPanelTask, ChangeButtonTask buttonTaskL, ChangeButtonTask buttonTaskR, MenuObj.MenuBaseTask.MenuPartTask plateTask){
                        m_MonthTask                 = monthTask;
                        m_BGTask                    = bgTask;
                        m_QuestPanelTask            = questPanelTask;
                        m_ButtonManageTask          = new ButtonManageTask(buttonTaskL, buttonTaskR);
                        m_PlateTask                 = plateTask;
                        m_JumpButtonTask            = null;
                        m_bPress                    = false;
                        m_Step                      = EStep.IDLE;
                    }

                    public void SetJumpButtonTask(MenuObj.MenuBaseTask.CommonButtonTask jumpButtonTask){
                        m_JumpButtonTask = jumpButtonTask;
                    }

                    public int GetMonth(){
                        return m_iMonthIndex;
                    }

                    /// <summary>
                    /// iMonth is a calendar month (1 to 12). iSelectDay is 1-based, with -1 or 0 meaning
                    /// no day is selected. lQuestId picks the quest page to open, with -1 meaning
                    /// none.
                    /// </summary>
                    public void SetMonth(MyPage.Network.QuestCalendar.SMonthData data, int iMonth, int iSelectDay, long lQuestId){
                        // Turns the calendar month into an index by linear search; for example,
                        // month 1 gives index 9. A month not in the table leaves the index at 0,
                        // which is month 4.
                        m_Data = data;
                        m_iMonthIndex = 0;
                        for (int i = 0; i < s_m_aiMonth.Length; ++i){
                            if (s_m_aiMonth[i] == iMonth){
                                m_iMonthIndex = i;
                                break;
                            }
                        }

                        // MonthTask gets the calendar month back from the table, so the label
                        // always matches the index in use and not the raw argument.
                        m_MonthTask.Set(s_m_aiMonth[m_iMonthIndex]);
                    
                        // カレンダーの日付
                        int startDayType    = m_Data.start_day_type - 1;// 何曜始まりか
                        // Entries past the 31st in day_list are never read, because the loop below
                        // always runs 31 times.
                        int numDay          = m_Data.day_list.Length;   // この月の日数
                        // start_day_type is 1-based, and the offset taken from it is both the grid
                        // column of day 1 and the weekday shift. EDays starts at MON = 0, so
                        // column 0 is Monday. With start_day_type 3 the offset is 2: day 1 sits in
                        // column 2 (Wednesday), and day 5 gives (4 + 2) % 7 = 6, which is SUN.
                        // Days beyond numDay are hidden by parking them under the inactive list
                        // object.
                        for (int i = 0; i < 31; ++i){// 未使用の日付は非表示にしておく
                            if (i >= numDay){
                                m_BGTask.DisableDay(i);
                            }
                            else{
                                m_BGTask.EnableDay(i, startDayType);

                                // The holiday flag from the data wins over the weekday colour.
                                // Sundays get the same holiday colour and Saturdays their own.
                                if (m_Data.day_list[i].is_holiday){
                                    m_BGTask.SetHoliDay(i);
                                }
                                else if ((i + startDayType) % 7 == (int)EDays.SUN){
                                    m_BGTask.SetHoliDay(i);
                                }
                                else if ((i + startDayType) % 7 == (int)EDays.SAT){
                                    m_BGTask.SetSaturDay(i);
                                }
                                else{
                                    m_BGTask.SetWeekDay(i);
                                }

                                // unlock_day is checked before open_day, so days after unlock_day
                                // get no icons and the version-lock look whatever open_day says.
                                // SetDayData hides the lock background and clears the version-lock
                                // flag, so it has to run before VersionLockDay; otherwise the lock
                                // would be undone.
                                if (i > m_Data.unlock_day - 1){// バージョンロック
                                    m_BGTask.SetDayData(i, null);
                                    m_BGTask.VersionLockDay(i);
                                }
                                else{
                                    // イベントデータ登録
                                    List<SEventIconData>    eventData = new List<SEventIconData>();

                                    // Bit masks indexed by EDayIconType: iEvent records which
                                    // kinds of quest occur on the day and iNew which kinds include
                                    // a new quest. Several quests of one kind merge into one bit,
                                    // and genres outside the three cases, such as BATTLE, add no
                                    // icon.
                                    int iEvent = 0;
                                    int iNew = 0;
                                    int numEvent = m_Data.day_list[i].quest_list.Length;
                                    for (int ii = 0; ii < numEvent; ++ii){
                                        switch ((EQuestIconType)m_Data.day_list[i].quest_list[ii].genre_type){
                                        case EQuestIconType.DATE:
                                        case EQuestIconType.BIRTHDAY:
                                        case EQuestIconType.USER_BIRTHDAY:
                                            iEvent |= 1 << (int)EDayIconType.DATE;
                                            if (m_Data.day_list[i].quest_list[ii].new_flg == true){
                                                iNew |= 1 << (int)EDayIconType.DATE;
                                            }
                                            break;
                                        case EQuestIconType.EVENT_DATE:
                                        case EQuestIconType.EVENT_BATTLE:
                                            iEvent |= 1 << (int)EDayIconType.EVENT;
                                            if (m_Data.day_list[i].quest_list[ii].new_flg == true){
                                                iNew |= 1 << (int)EDayIconType.EVENT;
                                            }
                                            break;
                                        case EQuestIconType.REWARD_BATTLE:
                                            iEvent |= 1 << (int)EDayIconType.REWARD_BATTLE;
                                            if (m_Data.day_list[i].quest_list[ii].new_flg == true){
                                                iNew |= 1 << (int)EDayIconType.REWARD_BATTLE;
                                            }
                                            break;
                                        }
                                    }
                                    // Expands the bits in enum order, so the list is always
                                    // ordered DATE, EVENT, REWARD_BATTLE. A new DATE quest plus an
                                    // older REWARD_BATTLE quest gives iEvent 0b101 and iNew 0b001,
                                    // which becomes [(DATE, true), (REWARD_BATTLE, false)].
                                    for (int ii = 0; ii < (int)EDayIconType.TOTAL; ++ii){
                                        if ((iEvent & (1 << ii)) == 0){
                                            continue;
                                        }
                                        eventData.Add(new SEventIconData(
                                            (EDayIconType)ii,
                                            ((iNew & (1 << ii)) == 0)? false : true
                                        ));
                                    }

                                    // SetDayData resets the day's lock overlay, so LockDay or
                                    // UnlockDay below must come after it to stay visible.
                                    m_BGTask.SetDayData(i, eventData);

                                    // Days past open_day are locked. Days opened since the
                                    // previous visit (after prev_open_day, up to open_day) play
                                    // the unlock effect instead. With prev_open_day 5 and open_day
                                    // 8, indices 5 to 7 (days 6 to 8) unlock and the rest stay
                                    // plain.
                                    if (i > m_Data.open_day - 1){
                                        m_BGTask.LockDay(i);
                                    }
                                    else if (m_Data.prev_open_day < m_Data.open_day && i > m_Data.prev_open_day - 1 && i <= m_Data.open_day - 1){
                                        m_BGTask.UnlockDay(i);
                                    }
                                }
                            }
                        }
                        // Restarts the icon cycle of the grid from its first slot with a full
                        // wait, so a month change never resumes half way through a fade.
                        m_BGTask.Reset();

                        // iSelectDay is 1-based. A value of 0 or -1 turns into -1 or -2, and
                        // SelectDay treats any value of -1 or less as no selection.
                        selectDay(iSelectDay - 1);
                    
                        if(iSelectDay <= 0){
                            m_QuestPanelTask.Hide();
                        }
                        else{
                            // Compares the 1-based day with open_day, which matches exec's 0-based
                            // test iDay < open_day. lQuestId makes the panel open on the page that
                            // holds that quest.
                            m_QuestPanelTask.Set(m_Data.day_list[iSelectDay - 1].quest_list, (iSelectDay <= m_Data.open_day)? true : false, lQuestId);
                        }

                        // ボタン
                        if (m_iMonthIndex == 0){
                            // Hides the left arrow at the first index and the right arrow at the
                            // last, so the arrow handlers in exec never step outside the table.
                            m_ButtonManageTask.Show(false, true);
                        }
                        else if (m_iMonthIndex == s_m_aiMonth.Length - 1){
                            m_ButtonManageTask.Show(true, false);
                        }
                        else{
                            m_ButtonManageTask.Show(true, true);
                        }

                        // Show above activates the arrow objects again. While the calendar is
                        // disabled they are put to sleep here, although the Enable call at the end
                        // of the method wakes them again.
                        if (m_bEnable == false){
                            m_ButtonManageTask.Sleep();
                        }

                        // A rebuild always ends ACTIVE and enabled, so each completed
                        // communication gives input back to the calendar.
                        m_Step = EStep.ACTIVE;
                        Enable();
                    }

                    public int GetSelectDay(){
                        // Returns 1-based, and 0 when nothing is selected, because DayBgTask
                        // stores -1 for no selection.
                        return m_BGTask.GetSelectDay();
                    }
                    public bool IsQuestSelect(){
                        return m_QuestPanelTask.IsTap();
                    }
                    /// <summary>
                    /// Takes the quest of the tapped panel and fills the day fields from the
                    /// selected day: date text, weekday text, empty stage and quest names, no BP
                    /// use. bLock is true only when the quest has an item of type 1.
                    /// </summary>
                    public SQuestData GetQuestData(){
                        SQuestData data = m_QuestPanelTask.GetData();
                        int iSelectDay = GetSelectDay() - 1;
                        data.dayData.dateTime   = getDateTime(iSelectDay);
                        data.dayData.days       = getDays(iSelectDay);
                        data.dayData.stageName  = string.Empty;
                        data.dayData.questName  = string.Empty;
                        data.dayData.bLock      = (data.dayData.data.item == null || data.dayData.data.item.type != 1)? false : true;
                        data.dayData.bUseBp     = false;
                        return data;
                    }
                
                    public void ResetQuest(){
                        // Clears the tap state of all four panels, so the same tap is not read
                        // again as a new quest selection.
                        m_QuestPanelTask.Reset();
                    }

                    /// <summary>
                    /// Turns on the grid, the panel and the arrow buttons. The jump button is
                    /// skipped until startUp has supplied it. The arrows only wake if their objects
                    /// are active, so a hidden end arrow stays off.
                    /// </summary>
                    public void Enable(){
                        m_bEnable = true;
                    
                        m_BGTask.Enable();
                        m_QuestPanelTask.Enable();

                        m_ButtonManageTask.WakeUp();
                        if(m_JumpButtonTask != null){
                            m_JumpButtonTask.Enable();
                        }
                    }
                    /// <summary>
                    /// Counterpart of Enable. m_bEnable goes false, so a later SetMonth keeps the
                    /// arrows asleep.
                    /// </summary>
                    public void Disable(){
                        m_bEnable = false;
                    
                        m_BGTask.Disable();
                        m_QuestPanelTask.Disable();

                        m_ButtonManageTask.Sleep();
                        if(m_JumpButtonTask != null){
                            m_JumpButtonTask.Disable();
                        }
                    }
                    /// <summary>
                    /// Only the arrows and the quest panel follow bFlag; the grid's visibility is
                    /// set by the menu's own show handling.
                    /// </summary>
                    public void Show(bool bFlag){
                        m_ButtonManageTask.Show(bFlag, bFlag);
                        m_QuestPanelTask.Show(bFlag);
                    }
                    public void Idle(){
                        // Used while a request runs: all input goes off and exec leaves ACTIVE, so
                        // nothing reacts until CommunicationEnd calls SetMonth.
                        Disable();
                        m_Step = EStep.IDLE;
                    }
                    /// <summary>
                    /// Starts the paused day animations (the unlock effects), enables the grid and
                    /// enables the panel. Called after every SetMonth in CommunicationEnd and from
                    /// FrameTask.menuStart.
                    /// </summary>
                    public void MenuStart(){
                        m_BGTask.MenuStart();
                        m_QuestPanelTask.MenuStart();
                    }
                    public void EnableTutorialDay(){
                        // Tutorial day step: only the first day's button is enabled, the arrow
                        // animations are paused and flicking is switched off for good.
                        m_BGTask.EnableTutorialDay();
                        m_ButtonManageTask.Pause();
                        m_bEnableFlick = false;
                    }
                    public void EnableTutorialQuest(){
                        m_QuestPanelTask.EnableTutorialQuest();
                    }
                    public void EnableTutorialEvent(){
                        m_QuestPanelTask.EnableTutorialEvent();
                    }

                    /// <summary>
                    /// Adds the arrow manager as a child so that its exec restarts the arrow loops,
                    /// and hides both arrows until SetMonth decides which to show.
                    /// </summary>
                    protected override void initialize(){
                        addTask(m_ButtonManageTask);
                        m_ButtonManageTask.Show(false, false);

                        m_bEnable = true;
                    }

                    /// <summary>
                    /// Only ACTIVE reads input; IDLE and WINDOW do nothing here.
                    /// </summary>
                    protected override void exec(){
                        switch (m_Step){
                        case EStep.ACTIVE:
                            bool bFlag = false;
                            // A press inside the grid area is first checked for a day tap, and
                            // flicks count only when no day was tapped. bFlag marks the input as
                            // used, so the arrow and jump buttons are not checked in the same
                            // frame.
                            if(m_BGTask.IsContainsPushPoint()){
                                int iDay = m_BGTask.ChangeDay();
                                if(iDay >= 0){
                                    selectDay(iDay);
                                    m_BGTask.PushReset();
                                    // iDay is 0-based here, so iDay < open_day means the day is
                                    // open. -1 as the quest id shows the first page.
                                    m_QuestPanelTask.Set(m_Data.day_list[iDay].quest_list, (iDay < m_Data.open_day)? true : false, -1);

                                    bFlag = true;

                                    // A version-locked day is still selected and its panel filled.
                                    // A message window then opens over a darkened fade, the menu
                                    // buttons go off, and WINDOW holds input until the window's
                                    // close callback runs.
                                    if(m_BGTask.IsVersionLock(iDay) == true){
                                        string message  = getMessage(26);
                                        string subject  = getMessage(27);
                                        App.MenuCommonControl.OpenWindow(message, subject, closeWindow);
                                        MyPage.Control.DisableButton();

                                        App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -SpriteStudio.Define.ObjectSpace * 2.0f, 0.6f, false);
                                        App.Control.FadeOut(Color.black, 0.2f);

                                        m_Step = EStep.WINDOW;
                                    }
                                }
                                else if(m_bPress == false && m_bEnableFlick == true){
                                    // A left flick or swipe moves to the next month and a right
                                    // one to the previous, each only inside the table bounds. The
                                    // index is changed before the request is sent, but SetMonth
                                    // later works it out again from the returned sel_month.
                                    if(isPushKey(EInputKey.FLICK_LEFT) == true || isPushKey(EInputKey.SWIPE_LEFT)){
                                        if(m_iMonthIndex < s_m_aiMonth.Length - 1){
                                            changeMonth(++m_iMonthIndex);
                                            bFlag = true;
                                        }
                                    }
                                    else if(isPushKey(EInputKey.FLICK_RIGHT) == true || isPushKey(EInputKey.SWIPE_RIGHT)){
                                        if(m_iMonthIndex > 0){
                                            changeMonth(--m_iMonthIndex);
                                            bFlag = true;
                                        }
                                    }
                                }
                            }
                            // The arrow taps do not check bounds; they rely on SetMonth hiding the
                            // arrow at each end of the table. Priority is left arrow, then right
                            // arrow, then jump button.
                            if(bFlag == false){
                                if(m_ButtonManageTask.IsLTap()){
                                    m_ButtonManageTask.Reset();
                                    changeMonth(--m_iMonthIndex);
                                }
                                else if(m_ButtonManageTask.IsRTap()){
                                    m_ButtonManageTask.Reset();
                                    changeMonth(++m_iMonthIndex);
                                }
                                else if(m_JumpButtonTask.IsTap()){
                                    m_JumpButtonTask.Reset();
                                    jumpDay();
                                }
                            }
                            break;
                        }
                    }

                    /// <summary>
                    /// Sends the calendar month for the index to the menu. The menu stores it as
                    /// sel_month with no day, starts the request and calls CommunicationWait, which
                    /// idles this task.
                    /// </summary>
                    private void changeMonth(int iMonthIndex){
                        Control.CommunicationMonthDataStart(s_m_aiMonth[iMonthIndex]);
                    }
                    private void jumpDay(){
                        // Asks the menu for the recent month; the response replaces the whole
                        // stored calendar data, selected month and day included.
                        Control.CommunicationJumpStart();
                    }
                    /// <summary>
                    /// Moves the cursor and writes the date and weekday into text part 1 of the
                    /// plate, or clears that text when no day is selected (negative index).
                    /// </summary>
                    private void selectDay(int iDay){
                        m_BGTask.SelectDay(iDay);
                        if(iDay >= 0){
                            string str = getDateTime(iDay) + " ";
                            str += getDays(iDay);
                            m_PlateTask.SetText(1, str);
                        }
                        else{
                            m_PlateTask.SetText(1, string.Empty);
                        }
                    }
                    private string getDateTime(int iDay){
                        // Message 30 is used as a format string with the calendar month and the
                        // 1-based day number.
                        return string.Format(getMessage(30), s_m_aiMonth[m_iMonthIndex], iDay + 1);
                    }
                    private string getDays(int iDay){
                        // Same weekday formula as the grid colouring: (start_day_type - 1 + iDay)
                        // % 7, counted from Monday. With start_day_type 3 and iDay 4 the index is
                        // 6, so message 238 is read.
                        int iType = ((m_Data.start_day_type - 1) + iDay) % 7;
                        return getMessage(232 + iType);
                    }
                    private void closeWindow(){
                        // Close callback of the version-lock window: turns the menu buttons back
                        // on, fades the dark layer out and lets exec read input again.
                        MyPage.Control.EnableButton();

                        App.Control.FadeIn(Color.black, 0.2f);

                        m_Step = EStep.ACTIVE;
                    }
                }

                /// <summary>
                /// Button that opens the month picker and also acts as the picker's back button.
                /// SelectMonthTask.initialize sets m_bOpen through Open, and reset clears it. While
                /// it is closed, any frame with the BACK key skips the base handling, so the
                /// hardware back key does not trigger it.
                /// </summary>
                private class MonthButtonTask : MenuObj.MenuBaseTask.CommonBackButtonTask{
                    private bool m_bOpen;

                    public MonthButtonTask(){
                    }

                    public void Open(){
                        m_bOpen = true;
                    }

                    protected override void exec(){
                        if(m_bOpen == false){
                            if (isPushKey(EInputKey.BACK) == true){
                                return;
                            }
                        }
                        base.exec();
                    }

                    protected override void reset(){
                        m_bOpen = false;
                        base.reset();
                    }

                    protected override int getSEIndex(){
                        return 103;
                    }
                }
                /// <summary>
                /// The month picker window: a grid of 4 rows by 3 columns, 12 cells matching the
                /// month table. A press turns the touch position into a cell and moves the cursor
                /// there.
                /// </summary>
                private class MonthWindowTask : MenuObj.MenuBaseTask.ButtonBaseTask{
                    /// <summary>
                    /// The row and column counts; their product of 12 has to match the length of
                    /// s_m_aiMonth.
                    /// </summary>
                    private const int c_m_iLow      = 4;
                    private const int c_m_iColumn   = 3;

                    /// <summary>
                    /// Same order as CalendarTask's table. The cell index row * 3 + column selects
                    /// from it.
                    /// </summary>
                    private static readonly int[] s_m_aiMonth = {
                        4, 5, 6, 7, 8, 9, 10, 11, 12, 1, 2, 3,
                    };

                    private MenuObj.MenuBaseTask.MenuPartTask m_CursorTask;
                    private int m_iSelectMonth;

                    private Vector2 m_vBasePosition;
                    private Vector2 m_vRect;
                    private Vector2 m_vCursorRect;

                    public MonthWindowTask(){
                    }

                    public void SetCursor(MenuObj.MenuBaseTask.MenuPartTask cursorTask){
                        m_CursorTask = cursorTask;

                        // Takes the grid's corner (bounds[0]) and size (bounds[2] - bounds[0])
                        // from part 2, and the size of one cursor cell, then puts the cursor under
                        // part 1. press needs these values, so this must run first; the
                        // SelectMonthTask constructor calls it.
                        Vector3[] bounds = GetWorldBounds(2);
                        m_vBasePosition     = new Vector2(bounds[0].x,  bounds[0].y);
                        m_vRect             = new Vector2(bounds[2].x - bounds[0].x,
                                                            bounds[2].y - bounds[0].y);

                        Vector2[] cursorBounds = m_CursorTask.GetBounds();
                        m_vCursorRect = new Vector2(cursorBounds[2].x - cursorBounds[0].x,
                                                            cursorBounds[2].y - cursorBounds[0].y);
                        m_CursorTask.SetParentGameObject(getPartGameObject(1));
                    }

                    public int GetSelectMonth(){
                        return s_m_aiMonth[m_iSelectMonth];
                    }

                    /// <summary>
                    /// Walks the cells row by row until the counter reaches the index, which gives
                    /// row = index / 3 and column = index % 3. Index 7 gives row 2, column 1. An
                    /// index outside 0 to 11 leaves the cursor and the selection as they were, and
                    /// the cursor still switches to part 0.
                    /// </summary>
                    public void SetSelectMonth(int iSelectMonth){
                        int iCounter = 0;
                        bool bFound = false;
                        for(int i = 0; i < c_m_iLow && bFound == false; ++i){
                            for(int ii = 0; ii < c_m_iColumn; ++ii){
                                if(iCounter == iSelectMonth){
                                    setCursor(i, ii);
                                    setSelectMonth(i, ii);
                                    bFound = true;
                                    break;
                                }
                                ++iCounter;
                            }
                        }
                        m_CursorTask.GetPartGameObject(0).SetActive(true);
                        m_CursorTask.GetPartGameObject(4).SetActive(false);
                    }

                    public override void FrameIn(){
                        playAnimation(0);
                    }
                    public override void FrameOut(){
                        playAnimation(1);
                    }

                    protected override void press(){
                        // Offset of the touch from the grid corner, in the same space as the
                        // cached bounds.
                        Vector2 pos = getPushLocalPosition() - m_vBasePosition;
                        // The fraction of the grid height times 4 rows, truncated, gives the row.
                        // Abs makes the direction of the y axis irrelevant. A fraction of 0.6
                        // gives (int)2.4 = 2. Nothing clamps it, so it only stays in 0 to 3 while
                        // the press lies inside the grid bounds.
                        int iLow    = (int)(Mathf.Abs(pos.y / m_vRect.y) * c_m_iLow);        // 上から下へ
                        // Same for columns: a fraction of 0.5 gives (int)1.5 = 1. Together with
                        // row 2 this selects index 7, which is month 11.
                        int iColumn = (int)(Mathf.Abs(pos.x / m_vRect.x) * c_m_iColumn);    // 左から右へ

                        setSelectMonth(iLow, iColumn);
                        setCursor(iLow, iColumn);

                        // While pressed, the cursor shows part 4 instead of part 0; SetSelectMonth
                        // switches them back.
                        m_CursorTask.GetPartGameObject(0).SetActive(false);
                        m_CursorTask.GetPartGameObject(4).SetActive(true);
                    }

                    protected override int getPushAnimation(){
                        return 2;
                    }

                    protected override int getButtonPartNo(){
                        return 0;
                    }
                    protected override int getSEIndex(){
                        return 103;
                    }
                    private void setCursor(int iLow, int iColumn){
                        // Places the cursor by whole cell steps from its parent; the sign of the
                        // stored cell size sets the direction.
                        Vector2 v = new Vector2(
                            m_vCursorRect.x * iColumn,
                            m_vCursorRect.y * iLow
                        );

                        m_CursorTask.SetPosition(v);
                    }

                    private void setSelectMonth(int iLow, int iColumn){
                        // Row-major index: column + row * 3.
                        m_iSelectMonth  = iColumn + (iLow * c_m_iColumn);
                    }
                }

                /// <summary>
                /// Modal month picker started by FrameTask through startUpTask. FRAME_IN waits for
                /// the window and the tone-down layer to finish animating. ACTIVE waits for the
                /// back button, a month tap or a tap elsewhere. FRAME_OUT waits for all animations,
                /// then asks for the chosen month if one was picked and reports END.
                /// </summary>
                private class SelectMonthTask : Task{
                    private enum EStep{
                        FRAME_IN,
                        ACTIVE,
                        FRAME_OUT,
                        END,
                    }
                    private EStep m_Step;

                    private MonthWindowTask         m_WindowTask;
                    private MonthButtonTask         m_ButtonTask;
                    private MenuObj.MenuBaseTask.MenuPartTask   m_ToneDownTask;

                    private bool m_bSelectMonth;

                    public SelectMonthTask(MonthWindowTask windowTask, MonthButtonTask buttonTask, MenuObj.MenuBaseTask.MenuPartTask toneDownTask, MenuObj.MenuBaseTask.MenuPartTask cursorTask){
                        m_WindowTask        = windowTask;
                        m_ButtonTask        = buttonTask;
                        m_ToneDownTask      = toneDownTask;

                        // The window and the dark layer stay hidden until initialize runs.
                        // SetCursor reads the window's part bounds, so the window's parts must
                        // exist at construction.
                        m_WindowTask.GetGameObject().SetActive(false);
                        m_WindowTask.SetCursor(cursorTask);
                        m_ToneDownTask.GetGameObject().SetActive(false);
                    }

                    public bool IsTap(){
                        // FrameTask checks this button tap to decide when to open the picker.
                        return m_ButtonTask.IsTap();
                    }
                
                    public void Reset(){
                        m_ButtonTask.Reset();
                    }

                    public int GetMonth(){
                        // Returns a calendar month, not an index.
                        return m_WindowTask.GetSelectMonth();
                    }

                    public void SetMonth(int iSelectMonth){
                        m_WindowTask.SetSelectMonth(iSelectMonth);
                    }

                    public override bool IsEnd(){
                        // FrameTask's TASK_WAIT polls this before it removes the task.
                        return (m_Step == EStep.END)? true : false;
                    }

                    protected override void initialize(){
                        // 初期化
                        m_WindowTask.GetGameObject().SetActive(true);
                        // Shows the window and the dark layer and marks the button as open, so
                        // BACK reaches it. m_bSelectMonth is cleared so a choice from an earlier
                        // run is not reused.
                        m_WindowTask.StartUp();
                        m_ToneDownTask.GetGameObject().SetActive(true);
                        m_ButtonTask.Reset();
                        m_ButtonTask.Open();
                    
                        frameIn();

                        m_bSelectMonth = false;
                    }

                    protected override void lateExec(){
                        switch(m_Step){
                        case EStep.FRAME_IN:
                            // The window stays disabled until both frame-in animations have ended,
                            // so early taps do nothing.
                            if(m_WindowTask.IsFrameIn()){   break;}
                            if(m_ToneDownTask.IsFrameIn()){ break;}

                            m_WindowTask.Enable();
                            m_Step = EStep.ACTIVE;
                            break;

                        case EStep.ACTIVE:
                            // Closing through the button does not set m_bSelectMonth, so no
                            // request is sent.
                            if(m_ButtonTask.IsTap()){
                                frameOut();
                            }
                            else if(m_WindowTask.IsTap()){
                                m_bSelectMonth = true;
                                frameOut();
                            }
                            else if(isPushKey(EInputKey.TAP) == true && m_ButtonTask.IsTapAnimation() == false && m_WindowTask.IsTapAnimation() == false){
                                // A tap anywhere else closes without choosing, but only when
                                // neither the button nor the window is playing its tap animation,
                                // so a tap that hit them is not also read as a tap outside.
                                frameOut();
                            }
                            break;

                        case EStep.FRAME_OUT:
                            // The request starts only after every animation has ended. It moves
                            // FrameTask to WAIT and keeps TASK_WAIT as the step to return to, so
                            // after the response FrameTask goes back to TASK_WAIT, sees END and
                            // removes this task.
                            if(m_ButtonTask.IsPlaying()){   break;}
                            if(m_WindowTask.IsFrameOut()){  break;}
                            if(m_ToneDownTask.IsFrameOut()){break;}
                            // 完全に終了した時
                            m_ButtonTask.Reset();
                            if(m_bSelectMonth == true){
                                Control.CommunicationMonthDataStart(m_WindowTask.GetSelectMonth());
                            }
                            m_WindowTask.GetGameObject().SetActive(false);
                            m_ToneDownTask.GetGameObject().SetActive(false);
                            m_Step = EStep.END;
                            break;
                        }
                    }

                    private void frameIn(){
                        // The window is disabled while it frames in or out, so a month cannot be
                        // picked during the animation.
                        m_WindowTask.FrameIn();
                        m_WindowTask.Disable();

                        m_ToneDownTask.PlayAnimation(0);

                        m_Step = EStep.FRAME_IN;
                    }
                    private void frameOut(){
                        m_WindowTask.FrameOut();
                        m_WindowTask.Disable();

                        m_ToneDownTask.PlayAnimation(1);

                        m_Step = EStep.FRAME_OUT;
                    }
                }

                /// <summary>
                /// Bit positions of the day icon masks and slots of DayTask.m_aData. TOTAL (3) is
                /// the slot count and the length of the icon cycle in DayBgTask.
                /// </summary>
                private enum EDayIconType{
                    DATE,
                    EVENT,
                    REWARD_BATTLE,
                    TOTAL,
                }
                /// <summary>
                /// Compared with the data's recent_type. Only TODAY is tested, so any other value,
                /// NONE included, shows the last-day button.
                /// </summary>
                private enum EJumpButton{
                    NONE,   // 無し。
                
                    TODAY,  // 「今日の日付」へ移動可能
                    LAST,   // 「最後に遊んだ日」へ移動可能
                }

                /// <summary>
                /// One icon kind for a day, with bNew set when at least one quest of that kind is
                /// new.
                /// </summary>
                private struct SEventIconData{
                    public SEventIconData(EDayIconType _iconType, bool _bNew){
                        IconType = _iconType;
                        bNew = _bNew;
                    }
                
                    public EDayIconType IconType;
                    public bool         bNew;
                }

                /// <summary>
                /// FrameTask steps. exec handles TASK_WAIT and TUTORIAL_WAIT; lateExec handles
                /// ACTIVE, TUTORIAL00 and TUTORIAL01. WAIT covers communication. IDLE holds the
                /// tutorial between startUp and menuStart. TUTORIAL_ERROR waits for the error
                /// window. END follows a menu change.
                /// </summary>
                private enum EStep{
                    ACTIVE,
                    TASK_WAIT,
                    WAIT,
                    TUTORIAL_WAIT,
                    TUTORIAL00,
                    TUTORIAL01,
                    TUTORIAL_ERROR,

                    IDLE,
                    END,
                }
                /// <summary>
                /// Monday first. The value is both the grid column and the offset added to message
                /// 232 in getDays.
                /// </summary>
                private enum EDays{
                    MON,
                    TUE,
                    WED,
                    THU,
                    FRI,
                    SAT,
                    SUN,

                    TOTAL,
                }

                private class MonthTask : MenuObj.MenuBaseTask.MenuPartTask{
                    public MonthTask(){}

                    public void Set(int iMonth){
                        // Frames are 0-based, so month 1 is frame 0 and month 12 is frame 11.
                        setFrame((iMonth - 1));
                    }
                }

                /// <summary>
                /// Background of the quest panel area. Part 9 is the flick area. Parts 3 to 6
                /// anchor the four quest slots, part 7 holds the no-quest text, part 8 parents the
                /// back button, and its animations carry the press feedback of each slot.
                /// </summary>
                private class BGTask : MenuObj.MenuBaseTask.MenuPartTask{
                    public BGTask(){}

                    public bool IsContainsPushPoint(){
                        return isContainsPoint(9, getPushLocalPosition());
                    }
                }

                /// <summary>
                /// Arrow button used for months and for quest pages. It loops animation 1 while
                /// idle, and press stops the loop so the tap animation can finish.
                /// </summary>
                private class ChangeButtonTask : MenuObj.MenuBaseTask.ButtonBaseTask{
                    public ChangeButtonTask(){}

                    public void Show(){
                        SetActiveGameObject(true);
                    }
                    public void Hide(){
                        SetActiveGameObject(false);
                    }
                    public void PlayLoop(){
                        setLoop(true);
                        playAnimation(1);
                    }
                    public void WakeUp(){
                        // An arrow that Show has hidden stays hidden and disabled. Only visible
                        // arrows are shown and enabled again.
                        if(IsActiveGameObject() == false){
                            return;
                        }

                        Show();
                        Enable();
                    }
                    public void Sleep(){
                        Disable();
                    }

                    protected override void press(){
                        setLoop(false);
                    }
                    protected override int getPushAnimation(){
                        return 0;
                    }

                    protected override void startUp(){
                        setLoop(true);
                        playAnimation(1);
                    }
                    protected override int getButtonPartNo(){
                        return 0;
                    }
                    protected override int getSEIndex(){
                        return 103;
                    }
                }

                /// <summary>
                /// Drives a left/right pair of ChangeButtonTask. After a tap, Reset stops both
                /// loops, and exec waits until no visible button is still playing before the loops
                /// start again.
                /// </summary>
                private class ButtonManageTask : Task{
                    private ChangeButtonTask        m_ButtonTaskL;
                    private ChangeButtonTask        m_ButtonTaskR;

                    private bool m_bReset = false;

                    public ButtonManageTask(ChangeButtonTask buttonTaskL, ChangeButtonTask buttonTaskR){
                        m_ButtonTaskL = buttonTaskL;
                        m_ButtonTaskR = buttonTaskR;
                    }

                    public void Show(bool bFlagL, bool bFlagR){
                        if(bFlagL == true){
                            m_ButtonTaskL.Show();
                        }
                        else{
                            m_ButtonTaskL.Hide();
                        }

                        if(bFlagR == true){
                            m_ButtonTaskR.Show();
                        }
                        else{
                            m_ButtonTaskR.Hide();
                        }
                    }

                    public bool IsLTap(){
                        return m_ButtonTaskL.IsTap();
                    }
                    public bool IsRTap(){
                        return m_ButtonTaskR.IsTap();
                    }
                
                    public void Reset(){
                        m_bReset = true;
                        m_ButtonTaskL.SetAnimationLoop(false);
                        m_ButtonTaskR.SetAnimationLoop(false);
                    }

                    public void Pause(){
                        m_ButtonTaskL.PauseAnimation();
                        m_ButtonTaskR.PauseAnimation();
                    }

                    public void WakeUp(){
                        m_ButtonTaskL.WakeUp();
                        m_ButtonTaskR.WakeUp();
                    }
                    public void Sleep(){
                        m_ButtonTaskL.Sleep();
                        m_ButtonTaskR.Sleep();
                    }

                    protected override void initialize(){
                        m_ButtonTaskL.PlayLoop();
                        m_ButtonTaskR.PlayLoop();
                    }
                    protected override void exec(){
                        // Does nothing until Reset has been called. Hidden buttons do not hold up
                        // the restart: at the first month only the right arrow's animation is
                        // waited for.
                        if(m_bReset == false){
                            return;
                        }

                        bool bFlag = true;
                        if(m_ButtonTaskL.IsActiveGameObject() == true && m_ButtonTaskL.IsPlaying() == true){
                            bFlag = false;
                        }
                        if(m_ButtonTaskR.IsActiveGameObject() == true && m_ButtonTaskR.IsPlaying() == true){
                            bFlag = false;
                        }

                        if(bFlag == true){
                            m_ButtonTaskL.PlayLoop();
                            m_ButtonTaskR.PlayLoop();
                            m_bReset = false;
                        }
                    }
                }

                /// <summary>
                /// The day grid. It holds 31 DayTask cells copied from templates and 42 empty
                /// anchor objects in 7 columns by 6 rows, and places each used day on the anchor
                /// for its weekday and week. exec also cycles the event icons of every day in step,
                /// through the icon kinds in turn.
                /// </summary>
                private class DayBgTask : MenuObj.MenuBaseTask.MenuPartTask{
                    /// <summary>
                    /// One calendar day. It has its own GameObject holding a button (BaseTask), a
                    /// lock overlay (BGTask), an event icon and a new icon, all built from
                    /// templates in initialize. m_aData maps each icon kind to the icon shown when
                    /// the cycle reaches that slot.
                    /// </summary>
                    private class DayTask : Task{
                        /// <summary>
                        /// Day button. m_iDay is the 1-based number drawn into text part 3. Active
                        /// plays animation 0, FadeOut plays 1 and FadeIn plays 2.
                        /// </summary>
                        private class BaseTask : MenuObj.MenuBaseTask.ButtonBaseTask{
                            private int m_iDay;

                            public BaseTask(int iDay){
                                m_iDay = iDay;
                            }

                            public void Active(){
                                playAnimation(0);
                            }
                            public void FadeIn(){
                                playAnimation(2);
                            }
                            public void FadeOut(){
                                playAnimation(1);
                            }
                            public void SetWeekDay(){
                                setText(3, m_iDay.ToString(), 0);
                            }
                            public void SetHoliDay(){
                                // Wraps the day number in a colour markup tag pair, for holidays
                                // and Sundays; SetSaturDay does the same with another colour.
                                setText(3, "[FF0000]" + m_iDay.ToString() + "[-]", 0);
                            }
                            public void SetSaturDay(){
                                setText(3, "[0000FF]" + m_iDay.ToString() + "[-]", 0);
                            }

                            /// <summary>
                            /// Starts paused and not looping, so the button animates only when one
                            /// of the methods above plays it.
                            /// </summary>
                            protected override void initialize(){
                                setText(3, m_iDay.ToString(), 0);
                                pause();
                                setLoop(false);
                            }
                            protected override int getButtonPartNo(){
                                return 1;
                            }
                            protected override int getSEIndex(){
                                return 103;
                            }
                        }

                        /// <summary>
                        /// Lock overlay of a day. Unlock leaves animation 2 paused; MenuStart
                        /// resumes it, so the unlock effect plays only once the menu has started.
                        /// </summary>
                        private class BGTask : MenuObj.MenuBaseTask.MenuPartTask{
                            public BGTask(){
                            }

                            public void Lock(){
                                playAnimation(1);
                            }
                            public void Unlock(){
                                playAnimation(2);
                                pause();
                            }
                            public void VersionLock(){
                                playAnimation(3);
                            }
                            public void MenuStart(){
                                play();
                            }
                        }

                        private class IconTask : MenuObj.MenuBaseTask.MenuPartTask{
                            public IconTask(){
                            }

                            public void SetColor(Color color){
                                resetColor(Color.white);
                                setColor(color);
                            }
                        }

                        private GameObject          m_GameObject;

                        private MenuObj.MenuBaseTask.OriginalPartTask   m_OriginalDayTask;
                        private MenuObj.MenuBaseTask.OriginalPartTask   m_OriginalNewIconTask;
                        private MenuObj.MenuBaseTask.OriginalPartTask   m_OriginalSpecialDayTask;
                        private MenuObj.MenuBaseTask.OriginalPartTask   m_OriginalDateEventTask;

                        private BaseTask            m_BaseTask;
                        private BGTask              m_BGTask;
                        private IconTask            m_NewIconTask;
                        private IconTask            m_EventIconTask;

                        private int                 m_iDay;
                        /// <summary>
                        /// One entry per icon kind, sized TOTAL in initialize. SetData fills it.
                        /// </summary>
                        private SEventIconData[]    m_aData;
                        /// <summary>
                        /// True only when a day has two or more icon kinds. Days with one kind
                        /// never take part in the fade cycle.
                        /// </summary>
                        private bool                m_bMultiIcon;
                        /// <summary>
                        /// Set when a fade starts and cleared by Active. While it is set, exec
                        /// copies the base button's colours to the icons.
                        /// </summary>
                        private bool                m_bFade;
                        /// <summary>
                        /// Slot of m_aData whose icon is on screen now.
                        /// </summary>
                        private int                 m_iEventNo;
                        private bool                m_bVersionLock;

                        public DayTask(MenuObj.MenuBaseTask.OriginalPartTask originalDayTask, MenuObj.MenuBaseTask.OriginalPartTask originalSpecialDayTask, MenuObj.MenuBaseTask.OriginalPartTask originalDateEventTask, MenuObj.MenuBaseTask.OriginalPartTask originalNewIconTask, int iDay, int iLayer){
                            // The cell object is made here, but its parts are built in initialize,
                            // once the task has been added to DayBgTask.
                            m_GameObject = new GameObject("day");
                            m_GameObject.transform.localPosition  = Vector3.zero;
                            m_GameObject.transform.localScale     = Vector3.one;
                            m_GameObject.layer = iLayer;

                            m_OriginalDayTask           = originalDayTask;
                            m_OriginalSpecialDayTask    = originalSpecialDayTask;
                            m_OriginalDateEventTask     = originalDateEventTask;
                            m_OriginalNewIconTask       = originalNewIconTask;

                            m_iDay          = iDay;
                            m_bVersionLock  = false;
                        }

                        public void SetParentGameObject(GameObject parentGameObj){
                            // Position and scale are reset after reparenting, so the cell sits
                            // exactly on its anchor whatever its old parent was.
                            m_GameObject.transform.parent         = parentGameObj.transform;
                            m_GameObject.transform.localPosition  = Vector3.zero;
                            m_GameObject.transform.localScale     = Vector3.one;
                        }

                        public void SetActiveGameObject(bool bFlag){
                            m_GameObject.SetActive(bFlag);
                        }

                        public void StartUp(){
                            m_BaseTask.StartUp();
                        }

                        public GameObject GetCursorPosGameObject(){
                            return m_BaseTask.GetPartGameObject(7);
                        }

                        public bool IsTap(){
                            return m_BaseTask.IsTap();
                        }

                        public void PushReset(){
                            m_BaseTask.Reset();
                        }

                        public void Enable(){
                            m_BaseTask.Enable();
                        }
                        public void Disable(){
                            m_BaseTask.Disable();
                        }

                        public void SetData(List<SEventIconData> dataList){
                            // The version-lock flag and the overlay are always reset here. That is
                            // why SetMonth calls this before LockDay, UnlockDay or VersionLockDay.
                            m_bMultiIcon = false;

                            // No data hides both icons. The base button is not sent to Active
                            // here.
                            if(dataList == null || dataList.Count == 0){
                                m_NewIconTask.SetActiveGameObject(false);
                                m_EventIconTask.SetActiveGameObject(false);
                            }
                            else{
                                // Shows the first kind at once. Every slot is first filled with
                                // that kind and then the slots of the kinds present are
                                // overwritten. [DATE, REWARD_BATTLE] gives m_aData = [DATE, DATE,
                                // REWARD_BATTLE]; when the cycle reaches slot 1 the kind is
                                // unchanged, so nothing fades.
                                m_iEventNo = 0;
                                m_EventIconTask.SetActiveGameObject(true);
                                m_BaseTask.Active();
                                setEventIcon(dataList[m_iEventNo]);

                                for(int i = 0; i < (int)EDayIconType.TOTAL; ++i){
                                    m_aData[i] = dataList[m_iEventNo];
                                }
                                foreach(SEventIconData data in dataList){
                                    m_aData[(int)data.IconType] = data;
                                }

                                // Only days with more than one kind take part in the cycle.
                                if(dataList.Count > 1){
                                    m_bMultiIcon = true;
                                }
                            }

                            m_BGTask.SetActiveGameObject(false);
                            m_bVersionLock = false;
                        }

                        public void Lock(){
                            m_BGTask.SetActiveGameObject(true);
                            m_BGTask.Lock();
                            m_bVersionLock = false;
                        }
                        public void Unlock(){
                            m_BGTask.SetActiveGameObject(true);
                            m_BGTask.Unlock();
                            m_bVersionLock = false;
                        }
                        public void VersionLock(){
                            m_BGTask.SetActiveGameObject(true);
                            m_BGTask.VersionLock();
                            m_bVersionLock = true;
                        }

                        public void SetWeekDay(){
                            m_BaseTask.SetWeekDay();
                        }
                        public void SetHoliDay(){
                            m_BaseTask.SetHoliDay();
                        }
                        public void SetSaturDay(){
                            m_BaseTask.SetSaturDay();
                        }

                        public void Active(){
                            // Ends a fade: the base goes back to animation 0 and both icons are
                            // tinted white. Days with a single kind ignore it.
                            if(m_bMultiIcon == false){
                                return;
                            }

                            m_BaseTask.Active();
                            m_EventIconTask.SetColor(Color.white);
                            m_NewIconTask.SetColor(Color.white);
                            m_bFade = false;
                        }

                        public void FadeInIcon(int iNo){
                            // Switches icons only when the incoming slot holds a different kind.
                            // m_iEventNo moves to the new slot either way, which keeps the
                            // FadeOutIcon comparison correct. From [DATE, DATE, REWARD_BATTLE],
                            // step 0 to 1 does nothing and step 1 to 2 fades to REWARD_BATTLE.
                            if(m_bMultiIcon == false){
                                return;
                            }

                            if(m_aData[iNo].IconType != m_aData[m_iEventNo].IconType){
                                m_BaseTask.FadeIn();
                                setEventIcon(m_aData[iNo]);
                                m_bFade = true;
                            }
                            m_iEventNo = iNo;
                        }

                        public void FadeOutIcon(int iNo){
                            // Fades out only when the next slot holds a different kind from the
                            // one shown, so cells whose slots repeat a kind stay still.
                            if(m_bMultiIcon == false){
                                return;
                            }

                            if(m_aData[iNo].IconType == m_aData[m_iEventNo].IconType){
                                return;
                            }
                            m_BaseTask.FadeOut();
                            m_bFade = true;
                        }

                        public bool IsPlaying(){
                            return m_BaseTask.IsPlaying();
                        }

                        public void MenuStart(){
                            m_BGTask.MenuStart();
                        }

                        public bool IsVersionLock(){
                            return m_bVersionLock;
                        }

                        protected override void initialize(){
                            // The button is built first because both icons are parented under its
                            // parts 5 and 6.
                            m_BaseTask      = initPart<BaseTask>(new BaseTask(m_iDay), m_OriginalDayTask, m_GameObject);
                            m_BGTask        = initPart<BGTask>(new BGTask(), m_OriginalSpecialDayTask, m_GameObject);
                            m_EventIconTask = initPart<IconTask>(new IconTask(), m_OriginalDateEventTask, m_BaseTask.GetPartGameObject(5));
                            m_NewIconTask   = initPart<IconTask>(new IconTask(), m_OriginalNewIconTask, m_BaseTask.GetPartGameObject(6));
                            m_NewIconTask.SetAnimationLoop(true);

                            m_aData = new SEventIconData[(int)EDayIconType.TOTAL];
                            m_bFade = false;
                        }

                        protected override void exec(){
                            // The icon tasks are separate objects under the button's parts 5 and
                            // 6. During a fade they take their colour from those parts of the base
                            // animation, so they fade together with the button.
                            if(m_bFade == true && IsPlaying() == true){
                                Color color = m_BaseTask.GetColor(5);
                                m_EventIconTask.SetColor(color);

                                color = m_BaseTask.GetColor(6);
                                m_NewIconTask.SetColor(color);
                            }
                        }

                        private T initPart<T>(T partTask, MenuObj.MenuBaseTask.OriginalPartTask originalTask, GameObject parentGameObject) where T : MenuObj.MenuBaseTask.MenuPartTask{
                            // Copies the template onto this cell's layer, parents it, registers it
                            // as a child task and initializes it.
                            partTask.Copy(originalTask, parentGameObject.layer);
                            partTask.SetParentGameObject(parentGameObject);
                            addTask(partTask);
                            partTask.Initialize();
                            return partTask;
                        }

                        private void setEventIcon(SEventIconData data){
                            // The new icon shows only for a kind that has a new quest. The event
                            // icon plays 2 for DATE, 3 for EVENT and 7 for any other kind, which
                            // with the current enum means REWARD_BATTLE.
                            m_NewIconTask.SetActiveGameObject(data.bNew);
                            if(data.bNew == true){
                                m_NewIconTask.PlayAnimation(0);
                            }

                            switch(data.IconType){
                            case EDayIconType.DATE:
                                m_EventIconTask.PlayAnimation(2);
                                break;
                            case EDayIconType.EVENT:
                                m_EventIconTask.PlayAnimation(3);
                                break;
                            default:
                                m_EventIconTask.PlayAnimation(7);
                                break;
                            }
                        }
                    }

                    private enum EStep{
                        WAIT,
                        FADEOUT,
                        FADEIN,
                    }

                    /// <summary>
                    /// 7 columns by 6 rows make 42 anchors. The highest index used is day index 30
                    /// plus offset 6, which is 36, so every month fits.
                    /// </summary>
                    private const int c_m_iDays         = 7;
                    private const int c_m_iWeeks        = 6;
                    /// <summary>
                    /// Number of exec calls between the end of one icon fade and the start of the
                    /// next.
                    /// </summary>
                    private const int c_m_iWaitFrame    = 60;

                    private MenuObj.MenuBaseTask.OriginalPartTask   m_OriginalDayTask;
                    private MenuObj.MenuBaseTask.OriginalPartTask   m_OriginalSpecialDayTask;
                    private MenuObj.MenuBaseTask.OriginalPartTask   m_OriginalDateEventTask;
                    private MenuObj.MenuBaseTask.OriginalPartTask   m_OriginalNewIconTask;
                    private MenuObj.MenuBaseTask.MenuPartTask       m_CursorTask;

                    private DayTask[]       m_aDayTask;
                    private GameObject[]    m_aDayNullGameObject;
                    private GameObject      m_DayListGameObject;

                    private bool    m_bEnable;
                    private int     m_iWaitFrame;
                    /// <summary>
                    /// Cycle slot shown now, from 0 to TOTAL - 1. exec wraps the next slot back to
                    /// 0.
                    /// </summary>
                    private int     m_iShowIcon;
                    private EStep   m_Step;
                    /// <summary>
                    /// 0-based selected day, or -1 or less for none. GetSelectDay adds 1.
                    /// </summary>
                    private int     m_iSelectDay;

                    public DayBgTask(){
                    }

                    public void SetPart(MenuObj.MenuBaseTask.OriginalPartTask originalDayTask, MenuObj.MenuBaseTask.OriginalPartTask originalSpecialDayTask, MenuObj.MenuBaseTask.OriginalPartTask originalDateEventTask, MenuObj.MenuBaseTask.OriginalPartTask originalNewIconTask, MenuObj.MenuBaseTask.MenuPartTask cursorTask){
                        m_OriginalDayTask           = originalDayTask;
                        m_OriginalSpecialDayTask    = originalSpecialDayTask;
                        m_OriginalDateEventTask     = originalDateEventTask;
                        m_OriginalNewIconTask       = originalNewIconTask;
                        m_CursorTask                = cursorTask;
                    }

                    public void SetDayData(int iDay, List<SEventIconData> dataList){
                        // These setters ignore indices of 31 or more. A negative index is not
                        // guarded.
                        if(iDay >= m_aDayTask.Length){
                            return;
                        }
                        m_aDayTask[iDay].SetData(dataList);
                    }

                    public void LockDay(int iDay){
                        if(iDay >= m_aDayTask.Length){
                            return;
                        }
                        m_aDayTask[iDay].Lock();
                    }

                    public void UnlockDay(int iDay){
                        if(iDay >= m_aDayTask.Length){
                            return;
                        }
                        m_aDayTask[iDay].Unlock();
                    }

                    public void VersionLockDay(int iDay){
                        if(iDay >= m_aDayTask.Length){
                            return;
                        }
                        m_aDayTask[iDay].VersionLock();
                    }

                    public void EnableDay(int iDay, int iFirstDay){
                        // Puts the cell on anchor iDay + offset. With offset 2, index 0 goes to
                        // anchor 2 (row 0, column 2) and index 5 to anchor 7 (row 1, column 0).
                        m_aDayTask[iDay].SetParentGameObject(m_aDayNullGameObject[iDay + iFirstDay]);
                    }

                    public void DisableDay(int iDay){
                        // The list object was made inactive in initialize, so a parked cell is not
                        // shown.
                        m_aDayTask[iDay].SetParentGameObject(m_DayListGameObject);
                    }

                    public void SelectDay(int iDay){
                        m_iSelectDay = iDay;

                        // No selection hides the cursor and restarts the icon cycle's wait, even
                        // in the middle of a fade.
                        if(iDay <= -1){
                            m_CursorTask.SetActiveGameObject(false);
                            m_iWaitFrame = c_m_iWaitFrame;
                            m_Step = EStep.WAIT;
                        }
                        else{
                            m_CursorTask.SetActiveGameObject(true);
                            // Sets the cursor's depth from its priority and then puts it under
                            // part 7 of the chosen day's button.
                            m_CursorTask.SetPosition(new Vector3(0.0f, 0.0f, m_CursorTask.GetPriorityPosition()));
                            m_CursorTask.SetParentGameObject(m_aDayTask[iDay].GetCursorPosGameObject());
                        }
                    }

                    public int GetSelectDay(){
                        // 1-based result, with 0 for no selection. FrameTask's tutorial step uses
                        // > 0 to mean a day is selected.
                        return m_iSelectDay + 1;
                    }

                    public int ChangeDay(){
                        // Returns the index of the first tapped cell, or -1. Parked cells are
                        // included in the scan as well.
                        int iNumDay = m_aDayTask.Length;
                        for(int i = 0; i < iNumDay; ++i){
                            if(m_aDayTask[i].IsTap() == true){
                                return i;
                            }
                        }
                        return -1;
                    }

                    public void SetWeekDay(int iDay){
                        if(iDay >= m_aDayTask.Length){
                            return;
                        }
                        m_aDayTask[iDay].SetWeekDay();
                    }

                    public void SetHoliDay(int iDay){
                        if(iDay >= m_aDayTask.Length){
                            return;
                        }
                        m_aDayTask[iDay].SetHoliDay();
                    }

                    public void SetSaturDay(int iDay){
                        if(iDay >= m_aDayTask.Length){
                            return;
                        }
                        m_aDayTask[iDay].SetSaturDay();
                    }

                    public bool IsContainsPushPoint(){
                        // A disabled grid reports no push, so CalendarTask skips both day taps and
                        // flicks.
                        if(m_bEnable == false){
                            return false;
                        }
                        return isContainsPoint(0, getPushLocalPosition());
                    }

                    public void Enable(){
                        foreach(DayTask task in m_aDayTask){
                            task.Enable();
                        }
                        m_bEnable = true;
                    }
                    public void Disable(){
                        foreach(DayTask task in m_aDayTask){
                            task.Disable();
                        }
                        m_bEnable = false;
                    }

                    public void Reset(){
                        m_iShowIcon     = 0;
                        m_iWaitFrame    = c_m_iWaitFrame;
                        m_Step          = EStep.WAIT;
                    }

                    public void PushReset(){
                        foreach(DayTask task in m_aDayTask){
                            task.PushReset();
                        }
                    }

                    public void MenuStart(){
                        foreach(DayTask task in m_aDayTask){
                            task.MenuStart();
                        }
                        Enable();
                    }

                    public void EnableTutorialDay(){
                        // Tutorial: only the first day's button is enabled, while the area flag is
                        // set so a tap on it is read.
                        m_aDayTask[0].Enable();
                        m_bEnable = true;
                    }

                    public bool IsVersionLock(int iDay){
                        if(iDay >= m_aDayTask.Length){
                            return false;
                        }
                        return m_aDayTask[iDay].IsVersionLock();
                    }

                    public override void StartUp(){
                        // Every cell starts up, then all input goes off; it comes back through
                        // Enable or MenuStart.
                        foreach(DayTask task in m_aDayTask){
                            task.StartUp();
                        }
                        Disable();
                    }

                    protected override void initialize(){
                        // The anchors are built in a parent that cancels the background's scale,
                        // so cells keep template size whatever scale part 0 has.
                        GameObject bgGameObj = getPartGameObject(0);
                        Vector3 vScale = bgGameObj.transform.localScale;
                        vScale = new Vector3(1.0f / vScale.x, 1.0f / vScale.y, 1.0f);
                        Vector3[] bounds = GetWorldBounds(0);

                        GameObject topGameObj = new GameObject("day_top");
                        topGameObj.transform.parent         = bgGameObj.transform;
                        topGameObj.layer                    = bgGameObj.layer;
                        topGameObj.transform.localPosition  = Vector3.zero;
                        topGameObj.transform.localScale     = vScale;

                        GameObject nullListGameObj = new GameObject("day_null_list");
                        nullListGameObj.transform.parent        = topGameObj.transform;
                        nullListGameObj.layer                   = topGameObj.layer;
                        // Moves the anchor list to the top-left corner of part 0's bounds (half
                        // the width left, half the height up). The depth comes from the day
                        // template's priority.
                        nullListGameObj.transform.localPosition = new Vector3(
                            Mathf.Abs(bounds[2].x - bounds[0].x) * -0.5f,
                            Mathf.Abs(bounds[2].y - bounds[0].y) * 0.5f,
                            SpriteStudio.Define.ObjectSpace * m_OriginalDayTask.GetPriority()
                        );
                        nullListGameObj.transform.localScale    = Vector3.one;

                        // Cell size comes from the day template's part 1. bounds[2] gives the
                        // width and bounds[3] the height.
                        bounds = m_OriginalDayTask.GetWorldBounds(1);
                        float fWidth    = Mathf.Abs(bounds[2].x - bounds[0].x);
                        float fHeight   = Mathf.Abs(bounds[3].y - bounds[0].y);
                        // A shift of half a cell makes each anchor mark a cell centre. With a 700
                        // by 600 area and 100 by 100 cells, the first anchor sits at (-300, 250).
                        nullListGameObj.transform.localPosition += new Vector3(fWidth * 0.5f, fHeight * -0.5f, 0.0f);

                        m_aDayNullGameObject = new GameObject[c_m_iDays * c_m_iWeeks];
                        for(int i = 0; i < c_m_iWeeks; ++i){
                            for(int ii = 0; ii < c_m_iDays; ++ii){
                                int iIndex = ii + i * c_m_iDays;
                                m_aDayNullGameObject[iIndex] = new GameObject("day");
                                m_aDayNullGameObject[iIndex].transform.parent        = nullListGameObj.transform;
                                m_aDayNullGameObject[iIndex].layer                   = nullListGameObj.layer;
                                // Columns go right and rows go down. In the example above, anchor
                                // 8 (row 1, column 1) sits at (100, -100) from the first one.
                                m_aDayNullGameObject[iIndex].transform.localPosition = new Vector3(fWidth * ii, fHeight * -i, 0.0f);
                                m_aDayNullGameObject[iIndex].transform.localScale    = Vector3.one;
                            }
                        }

                        m_DayListGameObject = new GameObject("day_list");
                        m_DayListGameObject.transform.parent        = topGameObj.transform;
                        m_DayListGameObject.transform.localPosition = Vector3.zero;
                        m_DayListGameObject.transform.localScale    = Vector3.one;
                        m_DayListGameObject.layer                   = topGameObj.layer;

                        // Day numbers 1 to 31 are fixed per cell. Every cell starts parked in the
                        // hidden list until EnableDay places it.
                        m_aDayTask = new DayTask[31];
                        for(int i = 0; i < 31; ++i){
                            DayTask task = new DayTask(m_OriginalDayTask, m_OriginalSpecialDayTask, m_OriginalDateEventTask, m_OriginalNewIconTask, i + 1, m_DayListGameObject.layer);
                            task.SetParentGameObject(m_DayListGameObject);
                            addTask(task);
                            m_aDayTask[i] = task;
                        }

                        // Paused and not looping, so the background plays nothing by itself.
                        pause();
                        setLoop(false);

                        m_DayListGameObject.SetActive(false);

                        m_iSelectDay    = -1;
                        m_iShowIcon     = 0;
                        m_iWaitFrame    = c_m_iWaitFrame;
                        m_Step          = EStep.WAIT;
                    }

                    protected override void exec(){
                        // Next cycle slot, wrapping at TOTAL: 0, 1, 2, 0 and so on.
                        int iNextIcon = m_iShowIcon + 1;
                        if(iNextIcon >= (int)EDayIconType.TOTAL){
                            iNextIcon = 0;
                        }

                        bool bPlaying;
                        switch(m_Step){
                        case EStep.WAIT:
                            // Counts the wait down. At zero every cell starts fading out towards
                            // the next slot.
                            if(--m_iWaitFrame > 0){
                                break;
                            }

                            foreach(DayTask task in m_aDayTask){
                                task.FadeOutIcon(iNextIcon);
                            }
                            m_Step = EStep.FADEOUT;
                            break;

                        case EStep.FADEOUT:
                            // Waits until no cell's button is playing, then moves to the next slot
                            // and starts the fades in.
                            bPlaying = false;
                            foreach(DayTask task in m_aDayTask){
                                if(task.IsPlaying() == true){
                                    bPlaying = true;
                                    break;
                                }
                            }
                            if(bPlaying == true){
                                break;
                            }

                            m_iShowIcon = iNextIcon;
                            foreach(DayTask task in m_aDayTask){
                                task.FadeInIcon(m_iShowIcon);
                            }
                            m_Step = EStep.FADEIN;
                            break;

                        case EStep.FADEIN:
                            // When every fade in has ended, all cells go back to their resting
                            // state and the wait starts again.
                            bPlaying = false;
                            foreach(DayTask task in m_aDayTask){
                                if(task.IsPlaying() == true){
                                    bPlaying = true;
                                    break;
                                }
                            }
                            if(bPlaying == true){
                                break;
                            }

                            foreach(DayTask task in m_aDayTask){
                                task.Active();
                            }
                            m_iWaitFrame = c_m_iWaitFrame;
                            m_Step = EStep.WAIT;
                            break;
                        }
                    }

                    protected override void show(bool bFlag){
                        // Shows or hides every cell, parked ones included.
                        foreach(DayTask task in m_aDayTask){
                            task.SetActiveGameObject(bFlag);
                        }
                    }
                }

                /// <summary>
                /// Shows one day's quests four per page in four Panel slots, with page dots and
                /// arrows handled by PageIconTask. Set splits the list into pages and opens one.
                /// lateExec turns pages on flicks or arrow taps while every panel is idle.
                /// </summary>
                private class QuestPanelTask : Task{
                    /// <summary>
                    /// Holds the quests of one page, up to four.
                    /// </summary>
                    private class PageData{
                        private List<MyPage.Network.QuestCalendar.QuestData> m_DataList;

                        public PageData(){
                            m_DataList = new List<MyPage.Network.QuestCalendar.QuestData>();
                        }

                        public void Add(MyPage.Network.QuestCalendar.QuestData data){
                            m_DataList.Add(data);
                        }

                        public int GetNumData(){
                            return m_DataList.Count;
                        }

                        public MyPage.Network.QuestCalendar.QuestData GetData(int iIndex){
                            return m_DataList[iIndex];
                        }
                    }

                    /// <summary>
                    /// One quest slot made of a board, a tappable frame, a genre icon with its
                    /// new-icon badge, and an item icon, all under one GameObject on the slot's
                    /// anchor. Every part is registered with QuestPanelTask through the delegate
                    /// passed in.
                    /// </summary>
                    private class Panel{
                        private class BoardTask : MenuObj.MenuBaseTask.MenuPartTask{
                            private MyPage.Network.QuestCalendar.QuestData      m_Data;
                            private bool                        m_bCheck;
                            private bool                m_bEnable = true;

                            public BoardTask(){
                            }

                            /// <summary>
                            /// Animation 2 when the day is not open; animation 1 when the quest
                            /// cannot be entered yet, with a recheck in exec; animation 0
                            /// otherwise.
                            /// </summary>
                            public void Set(MyPage.Network.QuestCalendar.QuestData data, bool bOpenDay){
                                m_Data = data;
                                m_bCheck = false;
                            
                                if(bOpenDay == false){
                                    playAnimation(2);
                                }
                                else if(isEnter() == false){
                                    playAnimation(1);
                                    m_bCheck = true;
                                }
                                else{
                                    playAnimation(0);
                                }
                            }

                            public void Enable(){
                                m_bEnable = true;
                            }
                            public void Disable(){
                                m_bEnable = false;
                            }

                            protected override void exec(){
                                base.exec();
                            
                                // While enabled, switches to the normal look as soon as the
                                // player's values meet the requirements.
                                if(m_bCheck == true && m_bEnable == true && isEnter() == true){
                                    playAnimation(0);
                                    m_bCheck = false;
                                }
                            }

                            /// <summary>
                            /// Fails when MaxAp is below the cost, since the quest can then never
                            /// be entered. For items of type 1 it also fails when holdings are
                            /// below item.value: the object count for converted type 2, MagicStone
                            /// for 4 and Coin for 3. Other types add no check. Last comes current
                            /// Ap &gt;= use_ap. FrameTask.isEnter repeats the same rules.
                            /// </summary>
                            private bool isEnter(){
                                // AP足りているか確認
                                if(MenuBaseObj.getTemporaryData().MaxAp < m_Data.use_ap){    return false;   }

                                if(m_Data.item != null && m_Data.item.type == 1){
                                    int iConvType = Utility.ConvDBObjectType(m_Data.item.obj_id);
                                    if(iConvType == 2){
                                        // オブジェクトチケットは所持数をそのまま参照する
                                        int iHaveNum = MenuTask.getNumObject(m_Data.item.obj_id);
                                        if(iHaveNum < m_Data.item.value){
                                            return false;
                                        }                                    
                                    }
                                    if(iConvType == 4 && MenuBaseObj.getTemporaryData().MagicStone < m_Data.item.value){
                                        return false;
                                    }
                                    if(iConvType == 3 && MenuBaseObj.getTemporaryData().Coin < m_Data.item.value){
                                        return false;
                                    }
                                }

                                return (MenuBaseObj.getTemporaryData().Ap >= m_Data.use_ap);
                            }
                        }

                        /// <summary>
                        /// The tappable quest frame. Press and release feedback plays on the shared
                        /// background task, slot i using animation 2i for press and 2i + 1 for
                        /// release; slot 2 uses 4 and 5. Set chooses the frame's own animation and
                        /// the dummy push and release animations.
                        /// </summary>
                        private class FrameTask : MenuObj.MenuBaseTask.ButtonBaseTask{
                            private const float c_m_fPressTime = 0.1f;

                            private enum EStep{
                                IDLE,
                                PRESS,
                                RELEASE,
                                PUSH,
                            }

                            private int m_iAnimationNo;
                            private int m_iDummyAnimationNo;
                            private EStep m_Step;

                            private BGTask       m_AnimationTask;
                            private int         m_iPushAnimationNo;
                            private MyPage.Network.QuestCalendar.QuestData      m_Data;

                            public FrameTask(BGTask animationTask, int iPanelNo){
                                m_AnimationTask     = animationTask;
                                m_iPushAnimationNo  = 0 + iPanelNo * 2;
                            }

                            /// <summary>
                            /// Text parts: 5 holds the quest name from DB message group 12 by
                            /// quest_id, 7 the AP cost, and 8 the item name with "x" and the count
                            /// when the count is over 1.
                            /// </summary>
                            public void Set(MyPage.Network.QuestCalendar.QuestData data, bool bOpenDay, bool bMain){
                                m_Data = data;

                                // クエスト名
                                setText(5, getDBMessage(12, data.quest_id));
                                // Date-type genres (DATE, EVENT_DATE, BIRTHDAY, USER_BIRTHDAY) get
                                // label message 260 and are never treated as main. All others get
                                // message 259.
                                setText(7, data.use_ap.ToString());

                                string itemObjName = string.Empty;
                                if(data.item != null){
                                    itemObjName = MenuTask.getObjectName(data.item.obj_id);
                                    if(data.item.value > 1){
                                        itemObjName = itemObjName + "x" + data.item.value.ToString();
                                    }
                                }
                                setText(8, itemObjName);

                                EQuestIconType type  = (EQuestIconType)data.genre_type;
                                switch(type){
                                case EQuestIconType.DATE:
                                case EQuestIconType.EVENT_DATE:
                                case EQuestIconType.BIRTHDAY:
                                case EQuestIconType.USER_BIRTHDAY:
                                    setText(4, getMessage(260));
                                    bMain = false;
                                    break;
                                default:
                                    setText(4, getMessage(259));
                                    break;
                                }
                            
                                // アイコン
                                bool bReward = false;
                                // Reward means an item of type 1, the same test that sets bLock in
                                // CalendarTask.GetQuestData.
                                if(data.item != null && data.item.type == 1){
                                    bReward = true;
                                }

                                // Choice of animations: default 1 with dummy 6; reward and main 0
                                // with 4; reward and not main 2 with 8; no reward and not main 3
                                // with 10. The dummy is the push animation, and the next number up
                                // is the release. A reward battle in the first slot of page 1
                                // gives 0 and 4.
                                m_iAnimationNo      = 1;
                                m_iDummyAnimationNo = 6;
                                if(bReward == true){
                                    if(bMain == true){
                                        m_iAnimationNo      = 0;
                                        m_iDummyAnimationNo = 4;
                                    }
                                    else{
                                        m_iAnimationNo      = 2;
                                        m_iDummyAnimationNo = 8;
                                    }
                                }
                                else if(bMain == false){
                                    m_iAnimationNo      = 3;
                                    m_iDummyAnimationNo = 10;
                                }
                                playAnimation(m_iAnimationNo);
                                setLoop(true);

                                // その日にカレンダーが開いていないならロック
                                if(bOpenDay == false){
                                    // A closed day disables and pauses the frame. A quest that
                                    // cannot be entered only pauses, and stays tappable so the
                                    // later checks can report it.
                                    Disable();
                                    pause();
                                }
                                else{
                                    // APが足らない時はロック
                                    if(isEnter() == false){
                                        pause();
                                    }
                                    Enable();
                                }

                                // Every Set ends in IDLE with the tap cleared, so a tap on the
                                // previous quest does not carry over.
                                Reset();
                            }

                            public bool IsIdle(){
                                return (m_Step == EStep.IDLE)? true : false;
                            }

                            public void Reset(){
                                base.Reset();
                            
                                m_Step = EStep.IDLE;
                            }

                            protected override void initialize(){
                                setText(10, "AP");

                                pause();
                                setLoop(true);
                            }

                            protected override void startUp(){
                                m_Step = EStep.IDLE;
                            }

                            /// <summary>
                            /// Hit test in world space against the given part's bounds, only while
                            /// the TOUCH key is held.
                            /// </summary>
                            protected override bool isTouchPart(int iIndex){
                                if(isPushKey(EInputKey.TOUCH) == false){
                                    return false;
                                }
                                return (isContainsPoint(GetWorldBounds(iIndex), getTouchWorldPosition()));
                            }
                            protected override void cancelTouchAnimation(){
                                // Both cancel and tap play the release animation (2i + 1) of this
                                // slot on the shared background.
                                m_AnimationTask.PlayAnimation(m_iPushAnimationNo + 1);
                            }

                            protected override void press(){
                                m_AnimationTask.PlayAnimation(m_iPushAnimationNo);
                            }
                            protected override void tap(){
                                m_AnimationTask.PlayAnimation(m_iPushAnimationNo + 1);
                            }

                            protected override int getPushAnimation(){
                                return m_iDummyAnimationNo;
                            }
                            protected override int getReleaseAnimation(){
                                return m_iDummyAnimationNo + 1;
                            }
                            protected override int getButtonPartNo(){
                                return 12;
                            }

                            private bool isEnter(){
                                // AP足りているか確認
                                if(MenuBaseObj.getTemporaryData().MaxAp < m_Data.use_ap){    return false;   }

                                if(m_Data.item != null && m_Data.item.type == 1){
                                    int iConvType = Utility.ConvDBObjectType(m_Data.item.obj_id);
                                    if(iConvType == 2){
                                        // オブジェクトチケットは所持数をそのまま参照する
                                        int iHaveNum = MenuTask.getNumObject(m_Data.item.obj_id);
                                        if(iHaveNum < m_Data.item.value){
                                            return false;
                                        }                                    
                                    }
                                    if(iConvType == 4 && MenuBaseObj.getTemporaryData().MagicStone < m_Data.item.value){
                                        return false;
                                    }
                                    if(iConvType == 3 && MenuBaseObj.getTemporaryData().Coin < m_Data.item.value){
                                        return false;
                                    }
                                }

                                return (MenuBaseObj.getTemporaryData().Ap >= m_Data.use_ap);
                            }
                        }

                        /// <summary>
                        /// Genre icon. It maps each genre to an animation, with 0 for a genre not
                        /// listed, and shows the new-icon badge only when the quest is new.
                        /// </summary>
                        private class EventIconTask : MenuObj.MenuBaseTask.MenuPartTask{
                            private MenuObj.MenuBaseTask.MenuPartTask m_NewIconTask;

                            public EventIconTask(MenuObj.MenuBaseTask.MenuPartTask newIconTask){
                                m_NewIconTask = newIconTask;
                                m_NewIconTask.SetAnimationLoop(true);
                            }

                            public void Set(MyPage.Network.QuestCalendar.QuestData data){
                                int iIconType = 0;
                                switch((EQuestIconType)data.genre_type){
                                case EQuestIconType.DATE:           iIconType = 2;      break;
                                case EQuestIconType.EVENT_DATE:     iIconType = 3;      break;
                                case EQuestIconType.BIRTHDAY:       iIconType = 0;      break;
                                case EQuestIconType.USER_BIRTHDAY:  iIconType = 1;      break;
                                case EQuestIconType.BATTLE:         iIconType = 4;      break;
                                case EQuestIconType.REWARD_BATTLE:  iIconType = 6;      break;
                                case EQuestIconType.EVENT_BATTLE:   iIconType = 5;      break;
                                }
                                playAnimation(iIconType);

                                m_NewIconTask.SetActiveGameObject(data.new_flg);
                                if(data.new_flg == true){
                                    m_NewIconTask.PlayAnimation(0);
                                }
                            }

                            public void SetParentGameObject(GameObject parentGameObj){
                                // Moves the badge together with the icon, so both sit under the
                                // frame's part 2.
                                base.SetParentGameObject(parentGameObj);
                                m_NewIconTask.SetParentGameObject(parentGameObj);
                            }
                        }

                        private class ItemIconTask : MenuObj.MenuBaseTask.MenuPartTask{
                            public ItemIconTask(){
                            }

                            /// <summary>
                            /// Hidden when there is no item; otherwise animation 1 for item type 1
                            /// and 0 for any other type.
                            /// </summary>
                            public void Set(MyPage.Network.QuestCalendar.QuestData data){
                                if(data.item == null){
                                    getGameObject().SetActive(false);
                                }
                                else{
                                    getGameObject().SetActive(true);
                                
                                    int iPlayIconType;
                                    if(data.item.type == 1){
                                        iPlayIconType = 1;
                                    }
                                    else{
                                        iPlayIconType = 0;
                                    }
                                    playAnimation(iPlayIconType);
                                }
                            }
                        }

                        private BoardTask            m_BoardTask;
                        private FrameTask            m_FrameTask;
                        private EventIconTask       m_EventIconTask;
                        private ItemIconTask        m_ItemIconTask;
                    
                        private GameObject          m_GameObject;

                        /// <summary>
                        /// Makes a "quest" object on the slot anchor. Each part is copied onto that
                        /// layer, registered through function (QuestPanelTask.addTask),
                        /// initialized, and then parented by the lines below. The badge is built
                        /// inline and handed to the genre icon.
                        /// </summary>
                        public Panel(MenuObj.MenuBaseTask.OriginalPartTask originalBoard, MenuObj.MenuBaseTask.OriginalPartTask originalFrame, MenuObj.MenuBaseTask.OriginalPartTask originalGenreIcon,
                        MenuObj.MenuBaseTask.OriginalPartTask originalItemIconm, MenuObj.MenuBaseTask.OriginalPartTask originalNewIconTask,
                        GameObject parentGameObject, Func<MenuObj.MenuBaseTask.MenuPartTask, MenuObj.MenuBaseTask.MenuPartTask> function, BGTask position, int iPanelNo){
                        
                            // ベースのオブジェクト作成
                            m_GameObject = new GameObject("quest");

                            m_GameObject.transform.parent = parentGameObject.transform;
                            m_GameObject.layer = parentGameObject.layer;
                            m_GameObject.transform.localPosition  = Vector3.zero;
                            m_GameObject.transform.localScale     = Vector3.one;

                            // 共通部分
                            m_BoardTask = initPart<BoardTask>(
                                new BoardTask(),
                                originalBoard,
                                function
                            );
                            m_BoardTask.SetParentGameObject(m_GameObject);

                            // 個別部分
                            m_FrameTask = initPart<FrameTask>(
                                new FrameTask(position, iPanelNo),
                                originalFrame,
                                function
                            );
                            m_FrameTask.SetParentGameObject(m_GameObject);

                            // 付加
                            m_EventIconTask = initPart<EventIconTask>(
                                new EventIconTask(initPart<MenuObj.MenuBaseTask.MenuPartTask>(new MenuObj.MenuBaseTask.MenuPartTask(), originalNewIconTask, function)),
                                originalGenreIcon,
                                function
                            );
                            m_EventIconTask.SetParentGameObject(m_FrameTask.GetPartGameObject(2));

                            m_ItemIconTask = initPart<ItemIconTask>(
                                new ItemIconTask(),
                                originalItemIconm,
                                function
                            );
                            m_ItemIconTask.SetParentGameObject(m_FrameTask.GetPartGameObject(3));
                        }
                    
                        public void Set(MyPage.Network.QuestCalendar.QuestData data, bool bOpenDay, bool bMain){
                            // Fills all four parts from the same quest, so they always describe
                            // one entry.
                            m_BoardTask.Set(data, bOpenDay);
                            m_FrameTask.Set(data, bOpenDay, bMain);
                            m_EventIconTask.Set(data);
                            m_ItemIconTask.Set(data);
                        }

                        public void SetActiveGameObject(bool bFlag){
                            m_GameObject.SetActive(bFlag);
                        }

                        public bool IsTap(){
                            return m_FrameTask.IsTap();
                        }

                        public bool IsIdle(){
                            return m_FrameTask.IsIdle();
                        }

                        public void Reset(){
                            m_FrameTask.Reset();
                        }

                        public void Enable(){
                            // A hidden slot keeps its old enabled state. Only slots on screen take
                            // part in enabling and disabling.
                            if(m_GameObject.activeInHierarchy == false){
                                return;
                            }
                        
                            m_FrameTask.Enable();
                            m_BoardTask.Enable();
                        }
                        public void Disable(){
                            if(m_GameObject.activeInHierarchy == false){
                                return;
                            }
                        
                            m_FrameTask.Disable();
                            m_BoardTask.Disable();
                        }

                        private T initPart<T>(T partTask, MenuObj.MenuBaseTask.OriginalPartTask originalTask, Func<MenuObj.MenuBaseTask.MenuPartTask, MenuObj.MenuBaseTask.MenuPartTask> function) where T : MenuObj.MenuBaseTask.MenuPartTask{
                            // Copy onto the slot's layer, register through the delegate,
                            // initialize. The caller sets the parent afterwards.
                            partTask.Copy(originalTask, m_GameObject.layer);
                            function(partTask);
                            partTask.Initialize();
                            return partTask;
                        }
                    }

                    /// <summary>
                    /// Up to four page dots and a separate pair of page arrows, copied from the
                    /// same templates as the month arrows and driven by their own ButtonManageTask.
                    /// </summary>
                    private class PageIconTask : Task{
                        private const int c_m_iNumPage = 4;

                        private MenuObj.MenuBaseTask.OriginalPartTask       m_OriginalPageIconTask;
                        private MenuObj.MenuBaseTask.OriginalPartTask       m_OriginalLButtonTask;
                        private MenuObj.MenuBaseTask.OriginalPartTask       m_OriginalRButtonTask;

                        private CombineTask.ContentTask         m_PagePosition;

                        private List<MenuObj.MenuBaseTask.MenuPartTask> m_IconList;
                    
                        private ButtonManageTask    m_ButtonManageTask;

                        private int m_iNumPage;

                        public PageIconTask(MenuObj.MenuBaseTask.OriginalPartTask originalPageIcon, MenuObj.MenuBaseTask.OriginalPartTask originalLButton, MenuObj.MenuBaseTask.OriginalPartTask originalRButton, CombineTask.ContentTask pagePosition){
                            m_OriginalPageIconTask  = originalPageIcon;
                            m_OriginalLButtonTask   = originalLButton;
                            m_OriginalRButtonTask   = originalRButton;
                            m_PagePosition = pagePosition;
                        }

                        public int GetNumPage(){
                            return m_iNumPage;
                        }

                        public void SetNumPage(int iNum){
                            // One page or fewer hides the dots and arrows. Otherwise the dots go
                            // on consecutive parts of pagePosition starting at iPos: 2 pages use
                            // parts 2 and 3, 3 pages use 6 to 8, and 4 or more use 1 to 4. No more
                            // than four dots are ever shown.
                            m_iNumPage = iNum;

                            if(m_iNumPage <= 1){
                                Hide();
                            }
                            else{
                                int iPos;
                                if(m_iNumPage == 2){
                                    iPos = 2;
                                }
                                else if(m_iNumPage == 3){
                                    iPos = 6;
                                }
                                else{
                                    iPos = 1;
                                }

                                for(int i = 0; i < c_m_iNumPage; ++i){
                                    if(i < iNum){
                                        m_IconList[i].SetActiveGameObject(true);
                                        m_IconList[i].SetParentGameObject(m_PagePosition.GetPartGameObject(iPos + i));
                                    }
                                    else{
                                        m_IconList[i].SetActiveGameObject(false);
                                    }
                                }
                            }
                        }

                        public void SelectPage(int iPage){
                            // Pages are 1-based. The call is ignored for a single page or a page
                            // number above the count. The current dot plays 1, the others 0, and
                            // the arrow at each end is hidden.
                            if(m_iNumPage <= 1){
                                return;
                            }

                            if(iPage > m_iNumPage){
                                return;
                            }
                        
                            for(int i = 0; i < m_iNumPage; ++i){
                                if(i == iPage - 1){
                                    m_IconList[i].PlayAnimation(1);
                                }
                                else{
                                    m_IconList[i].PlayAnimation(0);
                                }
                            }

                            if(iPage == 1){
                                m_ButtonManageTask.Show(false, true);
                            }
                            else if(iPage == m_iNumPage){
                                m_ButtonManageTask.Show(true, false);
                            }
                            else{
                                m_ButtonManageTask.Show(true, true);
                            }
                        }

                        public void Show(bool bFlag){
                            foreach(MenuObj.MenuBaseTask.MenuPartTask task in m_IconList){
                                task.SetActiveGameObject(bFlag);
                            }

                            m_ButtonManageTask.Show(bFlag, bFlag);
                        }
                    
                        public void Hide(){
                            foreach(MenuObj.MenuBaseTask.MenuPartTask task in m_IconList){
                                task.SetActiveGameObject(false);
                            }

                            m_ButtonManageTask.Show(false, false);
                        }

                        public void Enable(){
                            m_ButtonManageTask.WakeUp();
                        }
                        public void Disable(){
                            m_ButtonManageTask.Sleep();
                        }

                        public bool IsPrevTap(){
                            return m_ButtonManageTask.IsLTap();
                        }
                        public bool IsNextTap(){
                            return m_ButtonManageTask.IsRTap();
                        }

                        public void PushReset(){
                            m_ButtonManageTask.Reset();
                        }
                    
                        protected override void initialize(){
                            // Four dots start under part 1, the left arrow under part 9 and the
                            // right under part 10. The arrow manager is added last as a child so
                            // its exec restarts the arrow loops.
                            m_IconList = new List<MenuObj.MenuBaseTask.MenuPartTask>();

                            GameObject parentGameObj = m_PagePosition.GetPartGameObject(1);

                            for(int i = 0; i < c_m_iNumPage; ++i){
                                m_IconList.Add(
                                    initPart<MenuObj.MenuBaseTask.MenuPartTask>(
                                        new MenuObj.MenuBaseTask.MenuPartTask(),
                                        m_OriginalPageIconTask,
                                        parentGameObj
                                    )
                                );
                            }

                            ChangeButtonTask LButton = initPart<ChangeButtonTask>(
                                new ChangeButtonTask(),
                                m_OriginalLButtonTask,
                                m_PagePosition.GetPartGameObject(9)
                            );

                            ChangeButtonTask RButton = initPart<ChangeButtonTask>(
                                new ChangeButtonTask(),
                                m_OriginalRButtonTask,
                                m_PagePosition.GetPartGameObject(10)
                            );

                            m_ButtonManageTask = addTask(new ButtonManageTask(LButton, RButton));
                        }

                        private T initPart<T>(T partTask, MenuObj.MenuBaseTask.OriginalPartTask originalTask, GameObject parentGameObject) where T : MenuObj.MenuBaseTask.MenuPartTask{
                            // Unlike the other initPart helpers, this Copy takes no layer
                            // argument.
                            partTask.Copy(originalTask);
                            partTask.SetParentGameObject(parentGameObject);
                            addTask(partTask);
                            partTask.Initialize();
                            return partTask;
                        }
                    }

                    public void Set(MyPage.Network.QuestCalendar.QuestData[] aData, bool bOpenDay, long lQuestId){
                        // Kept so that setPage can pass it to every panel on every page.
                        m_bOpenDay = bOpenDay;

                        int iNumData = aData.Length;
                        // Number of pages is ceil(n / 4) with at least one. 9 quests give 2 + 1 =
                        // 3 pages of 4, 4 and 1; 0 quests give one empty page.
                        int numPage = (iNumData / 4) + ((iNumData % 4 <= 0)? 0 : 1);
                        if(numPage <= 0){
                            numPage = 1;
                        }
                        m_PageIconTask.SetNumPage(numPage);

                        m_DataList.Clear();
                        int iCounter = 0;
                        int iTarget = 1;
                        for(int i = 0; i < numPage; ++i){
                            PageData data = new PageData();

                            for(int ii = 0; (ii < 4 && iCounter < iNumData); ++ii, ++iCounter){
                                data.Add(aData[iCounter]);
                            
                                // The page holding lQuestId becomes the start page, otherwise page
                                // 1. If the id occurs more than once, the last match wins.
                                if(lQuestId != -1 && aData[iCounter].quest_id == lQuestId){
                                    iTarget = i + 1;
                                }
                            }

                            m_DataList.Add(data);
                        }

                        // Hides the empty-day text that Hide shows.
                        m_PositionTask.GetPartGameObject(7).SetActive(false);

                        m_iPage = iTarget;
                        setPage(m_iPage);
                    }
                
                    public void Show(bool bFlag){
                        // Shows or hides all four slots at once. setPage later hides the slots a
                        // page does not use.
                        foreach(Panel data in m_PanelList){
                            data.SetActiveGameObject(bFlag);
                        }

                        m_PageIconTask.Show(bFlag);
                    }

                    public void Hide(){
                        // Also shows part 7, whose text comes from message 9 in initialize.
                        // SetMonth uses this when no day is selected.
                        foreach(Panel data in m_PanelList){
                            data.SetActiveGameObject(false);
                        }

                        m_PageIconTask.Hide();

                        m_PositionTask.GetPartGameObject(7).SetActive(true);
                    }

                    public bool IsTap(){
                        foreach(Panel data in m_PanelList){
                            if(data.IsTap() == true){
                                return true;
                            }
                        }
                        return false;
                    }

                    /// <summary>
                    /// Takes the first tapped slot, or slot 0 when none is tapped, from the current
                    /// page. bLink is true for the same four date-type genres that FrameTask.Set
                    /// labels with message 260.
                    /// </summary>
                    public SQuestData GetData(){
                        int iNumPanel = m_PanelList.Count;
                        int iIndex = 0;
                        for(int i = 0; i < iNumPanel; ++i){
                            if(m_PanelList[i].IsTap() == true){
                                iIndex = i;
                                break;
                            }
                        }

                        MyPage.Network.QuestCalendar.QuestData data = m_DataList[m_iPage - 1].GetData(iIndex);

                        bool bLink = false;
                        switch((EQuestIconType)data.genre_type){
                        case EQuestIconType.DATE:
                        case EQuestIconType.EVENT_DATE:
                        case EQuestIconType.BIRTHDAY:
                        case EQuestIconType.USER_BIRTHDAY:
                            bLink = true;
                            break;
                        }

                        return new SQuestData(
                            new SQuestDayData(){
                                data = data,
                            }, 
                            bLink
                        );
                    }

                    public void Reset(){
                        foreach(Panel data in m_PanelList){
                            data.Reset();
                        }
                    }

                    /// <summary>
                    /// m_bEnable gates paging in lateExec. Slots that are hidden ignore the call.
                    /// </summary>
                    public void Enable(){
                        foreach(Panel data in m_PanelList){
                            data.Enable();
                        }
                        m_PageIconTask.Enable();
                        m_bEnable = true;
                    }
                    public void Disable(){
                        foreach(Panel data in m_PanelList){
                            data.Disable();
                        }
                        m_PageIconTask.Disable();
                        m_bEnable = false;
                    }
                    public void EnableTutorialQuest(){
                        // Tutorial steps enable one slot each: slot 0 for the quest step and slot
                        // 1 for the event step.
                        m_PanelList[0].Enable();
                    }
                    public void EnableTutorialEvent(){
                        m_PanelList[1].Enable();
                    }
                    public void MenuStart(){
                        Enable();
                    }

                    /// <summary>
                    /// Four slots per page, matching the split by 4 in Set and the anchors at parts
                    /// 3 to 6.
                    /// </summary>
                    private const int c_m_iNumPanel = 4;

                    private List<Panel>      m_PanelList;

                    private List<PageData>          m_DataList;

                    private PageIconTask            m_PageIconTask;

                    private BGTask                  m_PositionTask;

                    /// <summary>
                    /// 1-based current page. Set, flicks and arrow taps keep it within the page
                    /// count.
                    /// </summary>
                    private int             m_iPage;
                    private bool            m_bEnable;
                    private bool            m_bOpenDay;

                    public QuestPanelTask(){
                        m_DataList = new List<PageData>();
                    }

                    /// <summary>
                    /// Must run before initialize, which adds m_PageIconTask. SetPart lists the
                    /// badge template before the item-icon template, while Panel takes the item
                    /// icon first; the call passes them in Panel's order.
                    /// </summary>
                    public void SetPart(MenuObj.MenuBaseTask.OriginalPartTask originalBoard, MenuObj.MenuBaseTask.OriginalPartTask originalFrame, MenuObj.MenuBaseTask.OriginalPartTask originalGenreIcon,
                        MenuObj.MenuBaseTask.OriginalPartTask originalNewIconTask, MenuObj.MenuBaseTask.OriginalPartTask originalItemIcon,
                        MenuObj.MenuBaseTask.OriginalPartTask originalPageIcon, MenuObj.MenuBaseTask.OriginalPartTask originalLButton, MenuObj.MenuBaseTask.OriginalPartTask originalRButton,
                        BGTask position, MenuObj.MenuBaseTask.MenuPartTask pagePosition){
                        m_PositionTask = position;
                    
                        m_PanelList = new List<Panel>();
                        for(int i = 0; i < c_m_iNumPanel; ++i){
                            // Slot i sits on part 3 + i, and i also picks its press animations on
                            // the same task.
                            GameObject gameObj = m_PositionTask.GetPartGameObject(3 + i);

                            m_PanelList.Add(
                                new Panel(
                                    originalBoard, originalFrame, originalGenreIcon, originalItemIcon, originalNewIconTask,
                                    gameObj,
                                    addTask<MenuObj.MenuBaseTask.MenuPartTask>,
                                    m_PositionTask, i
                                )
                            );
                        }

                        m_PageIconTask = new PageIconTask(originalPageIcon, originalLButton, originalRButton, pagePosition);
                    }

                    protected override void initialize(){
                        // Starts hidden and disabled. Disable clears the m_bEnable just set, so
                        // nothing reacts until MenuStart or Enable.
                        addTask(m_PageIconTask);

                        m_bEnable = true;

                        m_PositionTask.SetText(7, getMessage(9));

                        Show(false);
                        Disable();
                    }

                    protected override void lateExec(){
                        if(m_bEnable == true){
                            // Pages turn only while every panel is idle, so a press in progress on
                            // a quest is not cut off by a page change. Inside the area a flick
                            // turns the page; outside it the arrows do, relying on the hidden end
                            // arrow for bounds.
                            if(isPanelIdle() == true){
                                if(m_PositionTask.IsContainsPushPoint()){
                                    if (isPushKey(EInputKey.FLICK_LEFT) || isPushKey(EInputKey.SWIPE_LEFT)){
                                        if(m_iPage < m_PageIconTask.GetNumPage()){
                                            setPage(++m_iPage);
                                        }
                                    }
                                    else if(isPushKey(EInputKey.FLICK_RIGHT) || isPushKey(EInputKey.SWIPE_RIGHT)){
                                        if(m_iPage > 1){
                                            setPage(--m_iPage);
                                        }
                                    }
                                }
                                else{
                                    if(m_PageIconTask.IsPrevTap()){
                                        m_PageIconTask.PushReset();
                                        setPage(--m_iPage);
                                    }
                                    else if(m_PageIconTask.IsNextTap()){
                                        m_PageIconTask.PushReset();
                                        setPage(++m_iPage);
                                    }
                                }
                            }
                        }
                    }

                    private void setPage(int iPage){
                        // The dots and arrows are updated before the panels are filled from the
                        // page's data. The first quest of page 1 is the only one marked main.
                        m_PageIconTask.SelectPage(iPage);

                        int iIndex = iPage - 1;
                        int iNum = m_DataList[iIndex].GetNumData();
                        for(int i = 0; i < c_m_iNumPanel; ++i){
                            if(i < iNum){
                                m_PanelList[i].SetActiveGameObject(true);
                                m_PanelList[i].Set(m_DataList[iIndex].GetData(i),  m_bOpenDay, (iPage == 1 && i == 0)? true : false);
                            }
                            else{
                                m_PanelList[i].SetActiveGameObject(false);
                            }

                            // For each of the four slots, plays its press animation on the shared
                            // background, pauses it and forces an update, so the press feedback of
                            // every slot is put into that paused state whenever the page changes.
                            m_PositionTask.PlayAnimation(0 + (i * 2));
                            m_PositionTask.PauseAnimation();
                            m_PositionTask.ForceUpdate();
                        }
                    }

                    /// <summary>
                    /// True only when all four panels are idle, hidden ones included.
                    /// </summary>
                    private bool isPanelIdle(){
                        foreach(Panel data in m_PanelList){
                            if(data.IsIdle() == false){
                                return false;
                            }
                        }

                        return true;
                    }
                }

                private SelectMonthTask                         m_SelectMonthTask;
                private MenuObj.MenuBaseTask.CommonBackButtonTask   m_BackButton;
                private MenuObj.MenuBaseTask.CommonButtonTask   m_JumpButtonToday;
                private MenuObj.MenuBaseTask.CommonButtonTask   m_JumpButtonLastDay;
                private MonthButtonTask                         m_MonthButtonTask;
                private Task                                    m_Task;
                private CalendarTask                            m_CalendarTask;
                private QuestPanelTask                          m_QuestPanelTask;
                private EStep                                   m_Step;
                /// <summary>
                /// Step saved by CommunicationWait and restored by CommunicationEnd.
                /// </summary>
                private EStep                                   m_TmpStep;
                /// <summary>
                /// Callback run when the current sub-task ends. startUpTask passes endTask, which
                /// sets ACTIVE.
                /// </summary>
                private Action                                  m_Function;
                /// <summary>
                /// Index handed to the month picker in startUp. Only initialize sets it, to 0.
                /// </summary>
                private int                                     m_iSelectMonth;
                /// <summary>
                /// Quest whose page opens on the first build; -1 for none. startUp uses it once and
                /// then clears it.
                /// </summary>
                private long                                    m_lSelectQuestId;
                /// <summary>
                /// Buttons that show toggles together: the two jump buttons, the month button and
                /// the back button.
                /// </summary>
                private List<MenuObj.MenuBaseTask.MenuPartTask> m_CopyTaskList;

                public FrameTask(){
                }

                /// <summary>
                /// Called by MenuQuest when a request starts. Each call must pair with one
                /// CommunicationEnd, because a second call before the end would store WAIT as the
                /// step to return to.
                /// </summary>
                public void CommunicationWait(){
                    m_TmpStep = m_Step;
                    m_Step = EStep.WAIT;

                    DisableButton();
                    m_CalendarTask.Idle();
                }

                /// <summary>
                /// Brings back the saved step and rebuilds the calendar from the stored sel_month
                /// and sel_day with no target quest. MenuStart then turns on the grid and panel and
                /// plays the unlock effects.
                /// </summary>
                public void CommunicationEnd(){
                    m_Step = m_TmpStep;

                    EnableButton();

                    MyPage.Network.QuestCalendar.SCalendarData data = Control.GetMonthData();
                    m_CalendarTask.SetMonth(data.month_data, data.sel_month, data.sel_day, -1);
                    m_CalendarTask.MenuStart();
                }

                public int GetSelectDay(){
                    return m_CalendarTask.GetSelectDay();
                }

                public void SetSelectQuestId(long lSelectQuestId){
                    m_lSelectQuestId = lSelectQuestId;
                }

                public override bool IsFrameIn(){
                    // True while any content task is still framing in. The tutorial waits for this
                    // to become false.
                    int iNumTask = getNumContentTask();
                    for(int i = 0; i < iNumTask; ++i){
                        if(getContentTask(i).IsFrameIn()){
                            return true;
                        }
                    }
                    return false;
                }

                public override bool IsFrameOut(){
                    int iNumTask = getNumContentTask();
                    for(int i = 0; i < iNumTask; ++i){
                        if(getContentTask(i).IsFrameOut()){
                            return true;
                        }
                    }
                    return false;
                }

                protected override void initialize(){
                    m_CopyTaskList = new List<MenuObj.MenuBaseTask.MenuPartTask>();

                    // The plate's layer is used for every copied button, so they draw with the
                    // plate.
                    MenuObj.MenuBaseTask.MenuPartTask plateTask = getContentTask(2);
                    int iLayer = plateTask.GetGameObject().layer;

                    // ジャンプボタン
                    m_JumpButtonToday = createButton(plateTask.GetPartGameObject(6), iLayer, ECommonButtonType.LIME_SS, getMessage(12));
                    // Both jump buttons start hidden; startUp shows one of them.
                    m_JumpButtonToday.SetActiveGameObject(false);
                    m_JumpButtonLastDay = createButton(plateTask.GetPartGameObject(7), iLayer, ECommonButtonType.MINT_SS, getMessage(13));
                    m_JumpButtonLastDay.SetActiveGameObject(false);

                    // 月
                    MonthTask monthTask = (MonthTask)getContentTask(16);
                    // Moves the month label onto plate part 1 at zero offset.
                    monthTask.GetGameObject().transform.localPosition = Vector3.zero;
                    monthTask.SetParentGameObject(plateTask.GetPartGameObject(1));

                    // 月選択ボタン
                    m_MonthButtonTask = addButtonTask(new MonthButtonTask());
                    // The month button is copied from a common style, placed on plate part 5,
                    // registered and kept in m_CopyTaskList. SelectMonthTask takes it as the
                    // picker's back button.
                    App.MenuCommonControl.CopyButton(m_MonthButtonTask, iLayer, ECommonButtonType.LIME_SS);
                    m_MonthButtonTask.SetParentGameObject(plateTask.GetPartGameObject(5), Vector3.zero);
                    addTask(m_MonthButtonTask);
                    m_MonthButtonTask.Initialize();
                    m_MonthButtonTask.SetText(getMessage(11));
                    m_CopyTaskList.Add(m_MonthButtonTask);
                    m_MonthButtonTask.SetActiveGameObject(false);

                    m_SelectMonthTask = new SelectMonthTask((MonthWindowTask)getContentTask(1), m_MonthButtonTask, getContentTask(17), getContentTask(18));

                    // カレンダーの日付
                    DayBgTask dayBgTask = (DayBgTask)getContentTask(9);
                    // Content 8, 10, 13 and 15 are the templates for the day button, lock overlay,
                    // event icon and new badge; DayBgTask.initialize reads them. Content 13 and 15
                    // are also given to the quest panel as genre icon and badge templates.
                    dayBgTask.SetPart(
                        (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(8),
                        (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(10),
                        (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(13),
                        (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(15),
                        getContentTask(7)
                    );

                    // 月切り替えボタン
                    MenuObj.MenuBaseTask.OriginalPartTask originalLButton = (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(5);
                    // The same two arrow templates are copied here for the month arrows and again
                    // inside PageIconTask for the page arrows.
                    MenuObj.MenuBaseTask.OriginalPartTask originalRButton = (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(6);

                    ChangeButtonTask buttonTaskL = new ChangeButtonTask();
                    buttonTaskL.Copy(originalLButton);
                    buttonTaskL.SetParentGameObject(plateTask.GetPartGameObject(2));
                    addTask(buttonTaskL);
                    buttonTaskL.Initialize();
                    addButtonTask(buttonTaskL);

                    ChangeButtonTask buttonTaskR = new ChangeButtonTask();
                    buttonTaskR.Copy(originalRButton);
                    buttonTaskR.SetParentGameObject(plateTask.GetPartGameObject(3));
                    addTask(buttonTaskR);
                    buttonTaskR.Initialize();
                    addButtonTask(buttonTaskR);

                    // クエストパネル
                    BGTask bgTask = (BGTask)getContentTask(0);
                    // Content 0 is the panel background; its part 8 later parents the back button.
                    m_QuestPanelTask = new QuestPanelTask();
                    m_QuestPanelTask.SetPart(
                        (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(4),
                        (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(3),
                        (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(13),
                        (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(15),
                        (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(14),
                        (MenuObj.MenuBaseTask.OriginalPartTask)getContentTask(19),
                        originalLButton,
                        originalRButton,
                        bgTask,
                        getContentTask(20)
                    );
                    addTask(m_QuestPanelTask);

                    // Content 12 is the plate whose text part 1 shows the selected date.
                    m_CalendarTask = new CalendarTask(monthTask, dayBgTask, m_QuestPanelTask, buttonTaskL, buttonTaskR, getContentTask(12));
                    addTask(m_CalendarTask);

                    // 戻るボタン
                    m_BackButton = addButtonTask(new MenuObj.MenuBaseTask.CommonBackButtonTask());
                    // Back button copied from a common style onto the panel background's part 8.
                    App.MenuCommonControl.CopyButton(m_BackButton, iLayer, ECommonButtonType.BLUE_S);
                    m_BackButton.SetParentGameObject(bgTask.GetPartGameObject(8), Vector3.zero);
                    addTask(m_BackButton);
                    m_BackButton.Initialize();
                    m_BackButton.SetText(getMessage(10));
                    m_CopyTaskList.Add(m_BackButton);

                    m_iSelectMonth      = 0;
                    m_lSelectQuestId    = -1;
                    m_Step              = EStep.ACTIVE;
                }

                protected override void startUp(){
                    MenuObj.MenuBaseTask.CommonButtonTask jumpButtonTask;

                    MyPage.Network.QuestCalendar.SCalendarData data = Control.GetMonthData();
                    // recent_type decides which jump button shows. SetJumpButtonTask must come
                    // before SetMonth, because SetMonth's Enable only reaches the jump button once
                    // it is set.
                    if(data.recent_type == (int)EJumpButton.TODAY){
                        jumpButtonTask = m_JumpButtonToday;
                        m_JumpButtonToday.SetActiveGameObject(true);
                        m_JumpButtonLastDay.SetActiveGameObject(false);
                    }
                    else{
                        jumpButtonTask = m_JumpButtonLastDay;
                        m_JumpButtonToday.SetActiveGameObject(false);
                        m_JumpButtonLastDay.SetActiveGameObject(true);
                    }
                    m_CalendarTask.SetJumpButtonTask(jumpButtonTask);

                    // Builds from the stored data. A quest id waiting from start opens its page,
                    // and it is then cleared so later rebuilds open page 1.
                    m_CalendarTask.SetMonth(data.month_data, data.sel_month, data.sel_day, m_lSelectQuestId);
                    m_SelectMonthTask.SetMonth(m_iSelectMonth);
                    m_lSelectQuestId = -1;

                    m_BackButton.Reset();
                    m_SelectMonthTask.Reset();
                    m_CalendarTask.ResetQuest();

                    m_Step = EStep.ACTIVE;

                    // In the tutorial the menu buttons go off and the step stays IDLE until
                    // menuStart moves it to TUTORIAL_WAIT.
                    if(MenuBaseObj.getTemporaryData().IsTutorial() == true){
                        MyPage.Control.DisableButton();
                        m_Step = EStep.IDLE;
                    }
                }

                protected override void menuStart(){
                    m_CalendarTask.MenuStart();

                    if(MenuBaseObj.getTemporaryData().IsTutorial() == true){
                        MyPage.Control.DisableButton();
                        m_Step = EStep.TUTORIAL_WAIT;
                    }
                }

                protected override void exec(){
                    switch(m_Step){
                    case EStep.TASK_WAIT:
                        // When the sub-task reports END, the callback runs, the task is removed,
                        // and back button and calendar input come back.
                        if(m_Task.IsEnd() == true){
                            if(m_Function != null){
                                m_Function();
                            }
                            removeTask(m_Task);

                            m_BackButton.Enable();
                            m_CalendarTask.Enable();
                        }
                        break;

                    case EStep.TUTORIAL_WAIT:
                        // Waits until no content task is still framing in. The first tutorial then
                        // shows the quest tutorial, and later ones the event tutorial.
                        if(IsFrameIn()){    break;}

                        if(MenuBaseObj.getTemporaryData().IsTutorialFirst() == true){
                            MyPage.Control.TutorialQuest(closeTutorialWindow00);
                            m_Step = EStep.TUTORIAL00;
                        }
                        else{
                            MyPage.Control.TutorialEvent(closeTutorialWindow01);
                            m_Step = EStep.TUTORIAL01;
                        }
                        break;
                    }
                }

                protected override void lateExec(){
                    switch(m_Step){
                    case EStep.ACTIVE:
                        // Priority in ACTIVE is back button, then month button, then quest tap.
                        // Back goes home and ends the menu.
                        if(m_BackButton.IsTap()){
                            MyPage.Control.ChangeMenu(EMenu.HOME);
                            m_Step = EStep.END;
                        }
                        else if(m_SelectMonthTask.IsTap()){
                            // The picker opens on the current month index; both sides use the same
                            // month table.
                            m_SelectMonthTask.SetMonth(m_CalendarTask.GetMonth());
                            startUpTask(m_SelectMonthTask, endTask);
                        }
                        else if(m_CalendarTask.IsQuestSelect()){
                            // The day passed to the check is 0-based. The panel tap is cleared
                            // before the check starts, so returning to ACTIVE does not read the
                            // same tap again.
                            SQuestData questData = m_CalendarTask.GetQuestData();
                            int iSelectDay = GetSelectDay() - 1;
                            m_CalendarTask.ResetQuest();
                            startUpTask(new CheckTask(questData, iSelectDay, transitionQuest), endTask);
                        }
                        break;

                    case EStep.TUTORIAL00:
                        // Waits until the player picks a day, then moves the cursor and enables
                        // only the first quest slot.
                        if(m_CalendarTask.GetSelectDay() > 0){
                            MyPage.Control.TutorialQuestCursor01();
                            MyPage.Control.DisableButton();
                            m_CalendarTask.EnableTutorialQuest();
                            m_Step = EStep.TUTORIAL01;
                        }
                        break;

                    case EStep.TUTORIAL01:
                        if(m_CalendarTask.IsQuestSelect()){
                            SQuestData tutorialData = m_CalendarTask.GetQuestData();
                            // Not enough AP shows an error window over a darkened fade and waits
                            // in TUTORIAL_ERROR. Otherwise the quest goes straight to confirmation
                            // without CheckTask.
                            if(MenuBaseObj.getTemporaryData().Ap < tutorialData.dayData.data.use_ap){
                                App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -SpriteStudio.Define.ObjectSpace * 2.0f, 0.6f, false);
                                App.Control.FadeOut(Color.black, 0.2f);
                                App.MenuCommonControl.OpenWindow(AppSystem.Control.GetMessage(42), AppSystem.Control.GetMessage(43), closeTutorialErrorWindow);
                                m_Step = EStep.TUTORIAL_ERROR;
                            }
                            else{
                                transitionQuest(m_CalendarTask.GetQuestData());
                            }
                        }
                        break;
                    }
                }

                protected override int getLoadDataIndex(){
                    return 8;
                }

                protected override CombineTask.ContentTask createContentTask(int iAnimationIndex){
                    // Decides the task type of each content index. The casts in initialize depend
                    // on it: 0 BGTask, 1 MonthWindowTask, 9 DayBgTask, 16 MonthTask, and the
                    // listed indices templates. Changing a case here breaks the matching cast.
                    switch(iAnimationIndex){
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 8:
                    case 10:
                    case 13:
                    case 14:
                    case 15:
                    case 19:
                        return new MenuObj.MenuBaseTask.OriginalPartTask();
                    case 16:
                        return new MonthTask();
                    case 1:
                        return addButtonTask(new MonthWindowTask());
                    case 0:
                        return new BGTask();
                    case 9:
                        return new DayBgTask();
                    default:
                        return base.createContentTask(iAnimationIndex);
                    }
                }

                protected override void show(bool bFlag){
                    // Hiding also hides the quest panel. Showing leaves the panel to SetMonth,
                    // which decides whether a day is selected.
                    if(bFlag == false){
                        m_QuestPanelTask.Hide();
                    }
                    m_CalendarTask.Show(bFlag);

                    foreach(MenuObj.MenuBaseTask.MenuPartTask task in m_CopyTaskList){
                        task.SetActiveGameObject(bFlag);
                    }

                    m_BackButton.SetActiveGameObject(bFlag);
                    m_MonthButtonTask.SetActiveGameObject(bFlag);
                }

                protected override void enableButton(){
                    // Only the back button and the calendar take part; the month button is not
                    // affected.
                    m_BackButton.Enable();
                    m_CalendarTask.Enable();
                }
                protected override void disableButton(){
                    m_BackButton.Disable();
                    m_CalendarTask.Disable();
                }

                private void startUpTask(Task task, Action function){
                    // Only one sub-task can run at a time, because m_Task and m_Function are
                    // replaced. Input stays off until TASK_WAIT sees the task end.
                    m_Task = addTask(task);
                    m_Function = function;

                    m_BackButton.Disable();
                    m_CalendarTask.Disable();

                    m_Step = EStep.TASK_WAIT;
                }

                private void endTask(){
                    m_Step = EStep.ACTIVE;
                }

                private void transitionQuest(SQuestData data){
                    // Stores the quest, makes the confirm menu return to this menu, switches menus
                    // and ends this task's steps.
                    MenuBaseObj.getTemporaryData().SetQuestData(data);
                    MyPage.Control.SetQuestConfirmReturnMenu(EMenu.QUEST);
                    MyPage.Control.ChangeMenu(EMenu.QUEST_CONFIRM);
                    m_Step = EStep.END;
                }

                private MenuObj.MenuBaseTask.CommonButtonTask createButton(GameObject parentGameObject, int iLayer, ECommonButtonType buttonType, string str){
                    // Builds a JumpButton in a common style on the given parent and plate layer,
                    // registers it and keeps it in m_CopyTaskList for show.
                    MenuObj.MenuBaseTask.CommonButtonTask buttonTask = addButtonTask(new JumpButton());
                    App.MenuCommonControl.CopyButton(buttonTask, iLayer, buttonType);
                    buttonTask.SetParentGameObject(parentGameObject, Vector3.zero);
                    addTask(buttonTask);
                    buttonTask.Initialize();
                    buttonTask.SetText(str);
                    m_CopyTaskList.Add(buttonTask);
                    return buttonTask;
                }

                private void closeTutorialWindow00(){
                    // After the quest tutorial window closes, the cursor hint shows and only the
                    // first day can be tapped.
                    MyPage.Control.TutorialQuestCursor00();
                    m_CalendarTask.EnableTutorialDay();
                }

                private void closeTutorialWindow01(){
                    // After the event tutorial window closes, the help and cursor hint show, the
                    // menu buttons go off and only quest slot 1 is enabled.
                    MyPage.Control.TutorialShowEventHelp();
                    MyPage.Control.TutorialQuestCursor02();
                    MyPage.Control.DisableButton();
                    m_CalendarTask.EnableTutorialEvent();
                }

                private void closeTutorialErrorWindow(){
                    // Clears the panel tap so the failed selection is not read again, fades the
                    // dark layer out and waits for another quest tap.
                    m_CalendarTask.ResetQuest();
                    App.Control.FadeIn(Color.black, 0.2f);
                    m_Step = EStep.TUTORIAL01;
                }
            }

            /// <summary>
            /// Request for the last played month. On success the whole stored calendar data is
            /// replaced, selected month and day included.
            /// </summary>
            private class CommunicationFirst : MyPage.Network.QuestCalendar.ReqGetLastPlayMonth{
                public CommunicationFirst(){
                }

                protected override void successFunc(){
                    Control.SetMonthData(GetResponseData<MyPage.Network.QuestCalendar.SCalendarData>());
                }
            }
            /// <summary>
            /// Request for one month. On success only month_data is replaced, so the selected month
            /// and day set by the caller, and recent_type, stay as stored.
            /// </summary>
            private class CommunicationMonthData : MyPage.Network.QuestCalendar.ReqGetMonth{
                public CommunicationMonthData(int iMonth) : base(iMonth){
                }

                protected override void successFunc(){
                    MyPage.Network.QuestCalendar.SCalendarData data = Control.GetMonthData();
                    // GetMonthData reads the nullable's Value, so this path needs data stored
                    // beforehand; getReady and CalendarTask only send this request once data
                    // exists.
                    data.month_data = GetResponseData<MyPage.Network.QuestCalendar.SCalendarData>().month_data;
                    Control.SetMonthData(data);
                }
            }
            /// <summary>
            /// Request for the recent month. It replaces the whole stored data, as the first
            /// request does.
            /// </summary>
            private class CommunicationJump : MyPage.Network.QuestCalendar.ReqGetRecentMonth{
                public CommunicationJump(){
                }

                protected override void successFunc(){
                    Control.SetMonthData(GetResponseData<MyPage.Network.QuestCalendar.SCalendarData>());
                }
            }
            /// <summary>
            /// Requests a given month, then overwrites sel_month and sel_day with the requested
            /// values before storing, so the calendar opens on that day.
            /// </summary>
            private class CommunicationSelectDay : MyPage.Network.QuestCalendar.ReqGetMonth{
                private int m_iSelectMonth;
                private int m_iSelectDay;
                public CommunicationSelectDay(int iSelectMonth, int iSelectDay) : base(iSelectMonth){
                    m_iSelectMonth  = iSelectMonth;
                    m_iSelectDay    = iSelectDay;
                }

                protected override void successFunc(){
                    MyPage.Network.QuestCalendar.SCalendarData data = GetResponseData<MyPage.Network.QuestCalendar.SCalendarData>();
                    data.sel_month  = m_iSelectMonth;
                    data.sel_day    = m_iSelectDay;
                    Control.SetMonthData(data);
                }
            }

            /// <summary>
            /// COMMUNICATION lasts from a month change or jump request until exec sees the network
            /// object end.
            /// </summary>
            private enum EStep{
                IDLE,
                COMMUNICATION,
            }

            private FrameTask               m_FrameTask;
            private EStep                   m_Step          = EStep.IDLE;

            /// <summary>
            /// Set by getReady and by every request started later. exec and isReady poll it.
            /// </summary>
            private MyPage.Network.ObjBase  m_NetworkObj    = null;
            /// <summary>
            /// Null until the first response is stored. GetMonthData and the methods that read
            /// Value throw InvalidOperationException while it is null.
            /// </summary>
            private MyPage.Network.QuestCalendar.SCalendarData? m_Data       = null;

            public MenuQuest(){
            }

            public void SetMonthData(MyPage.Network.QuestCalendar.SCalendarData data)
            {
                // Every stored response passes through here, so the tutorial overrides always
                // apply: the first tutorial forces no selected day and the second forces day 2.
                if (getTemporaryData().IsTutorialFirst() == true){
                    data.sel_day = -1;
                }else if (getTemporaryData().IsTutorialSecond() == true){
                    data.sel_day = 2;
                }
                m_Data = data;
            }
            public MyPage.Network.QuestCalendar.SCalendarData GetMonthData()
            {
                return m_Data.Value;
            }

            public void CommunicationMonthDataStart(int iMonth){
                MyPage.Network.QuestCalendar.SCalendarData data = m_Data.Value;
                // The month changes and the day selection is cleared before the request, so the
                // rebuild in CommunicationEnd shows the new month with no day.
                data.sel_month  = iMonth;
                data.sel_day    = -1;
                m_Data          = data;

                m_NetworkObj = requestCommunication(new CommunicationMonthData(iMonth));

                m_FrameTask.CommunicationWait();

                m_Step = EStep.COMMUNICATION;
            }

            public void CommunicationJumpStart(){
                // Stored data stays as it is until the response replaces all of it.
                m_NetworkObj = requestCommunication(new CommunicationJump());

                m_FrameTask.CommunicationWait();

                m_Step = EStep.COMMUNICATION;
            }

            public T RequestCommunication<T>(T obj) where T : MyPage.Network.ObjBase{
                return requestCommunication(obj);
            }

            public override bool IsFrameOut(){
                return m_FrameTask.IsFrameOut();
            }

            protected override string getObjName(){
                return "MenuQuest";
            }

            protected override void initialize(){
                // The instance is registered before FrameTask is made, so its calls through
                // Control find the menu.
                Control.SetInstance(this);

                m_FrameTask = addMenuTask(new FrameTask());
            }

            protected override void start(){
                // A pending quest selection gives its quest id to FrameTask and is then cleared.
                // getReady also reads the same pending selection to choose its request.
                SSelectQuestData? data = getTemporaryData().GetSelectQuestData();
                if(data != null){
                    m_FrameTask.SetSelectQuestId(data.Value.lQuestId);
                    getTemporaryData().ClearSelectQuestData();
                }
            }

            protected override void exec(){
                switch(m_Step){
                case EStep.COMMUNICATION:
                    // When the request ends, FrameTask restores its step and rebuilds from the
                    // stored data.
                    if(m_NetworkObj.IsEnd() == true){
                        m_FrameTask.CommunicationEnd();
                        m_Step = EStep.IDLE;
                    }
                    break;
                }
            }

            protected override void onDestroy(){
                // After this, any call through Control throws until another MenuQuest registers.
                Control.SetInstance(null);
            }

            protected override bool isReady(){
                // Returns true while DB messages are loading or the request from getReady is still
                // running, and false only when both are done. getReady must have set m_NetworkObj
                // before this is called.
                if(isLoadingDBMessage() == true)
                {
                    return true;
                }
            
                return !m_NetworkObj.IsEnd();
            }

            protected override void getReady (){
                // A pending quest selection asks for its month and day. With no data yet the last
                // played month is requested. Otherwise the stored month is loaded again, keeping
                // the day recorded by exit.
                SSelectQuestData? data = getTemporaryData().GetSelectQuestData();
                if(data != null){
                    SSelectQuestData SelectData = data.Value; 
                    m_NetworkObj = requestCommunication(new CommunicationSelectDay(SelectData.iSelectMonth, SelectData.iSelectDay));
                }
                else if(m_Data == null){
                    m_NetworkObj = requestCommunication(new CommunicationFirst());
                }
                else{
                    m_NetworkObj = requestCommunication(new CommunicationMonthData(m_Data.Value.sel_month));
                }

                // Message group 12 provides the quest names read by the panel frames.
                loadDBMessage(9);

                loadDBMessage(12);
            }

            protected override void exit(){
                // 抜ける時にどの選択で終わったかを記録しておく
                MyPage.Network.QuestCalendar.SCalendarData data = m_Data.Value;
                // Records the selected day (1-based, 0 for none), so reloading the stored month
                // reselects it: a stored 15 makes SetMonth select index 14. The tutorial overrides
                // in SetMonthData can still replace it.
                data.sel_day = m_FrameTask.GetSelectDay();
                m_Data = data;
            }

            protected override void cleanUp(){
                // In the tutorial, hides the cursor hint and the event help the tutorial steps
                // showed.
                if(getTemporaryData().IsTutorial() == true){
                    MyPage.Control.TutorialHideCursor();
                    MyPage.Control.TutorialHideEventHelp();
                }
            }
        }
    }
}
