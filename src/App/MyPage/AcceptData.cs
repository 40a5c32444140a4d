/*
 * Payload family for the MyPage scene. Each subclass answers two questions: which EMenu opens
 * first, and what Reflection writes into MyPage.Data. Result payloads built by Game.Data and
 * Event.Data carry their result structs and a Comeback flag. The Comeback variants restore a
 * result from a saved record, and the Return variants only pick a menu. Tutorial subclasses call
 * the base Reflection first and then set the tutorial step.
 */
using UnityEngine;

namespace App.MyPage
{
    //----------------------------------------------
    // 基底.
    //----------------------------------------------
    public abstract class AcceptData : SceneAcceptData
    {
        public abstract EMenu GetStartMenu();
        
        /// <summary>
        /// Receives the receiving scene's data; implementations only set values on it, and some do
        /// nothing.
        /// </summary>
        public abstract void Reflection(Data temporaryData);

        /// <summary>
        /// Virtual so the resume subclasses can report true regardless of what was stored.
        /// </summary>
        public virtual bool Comeback
        {
            get { return m_bComeback; }
            set { m_bComeback = value; }
        }
        
        private bool m_bComeback = false;
    }

    //----------------------------------------------
    // ゲーム開始直後の起動.
    //----------------------------------------------
    public class TutorialAcceptData : AcceptData
    {
        public override EMenu GetStartMenu()
        {
            return EMenu.HOME;
        }

        public override void Reflection(Data temporaryData)
        {
            // Sets the first tutorial step; this payload carries no other data.
            temporaryData.SetTutorial(ETutorialStep.FIRST);
        }
    }

    //----------------------------------------------
    // ゲーム開始直後の起動.
    //----------------------------------------------
    public class FirstAcceptData : AcceptData
    {
        /// <summary>
        /// Built by DownLoad.Data from its stored integer cast to EMenu.
        /// </summary>
        public FirstAcceptData(EMenu startMenu)
        {
            m_StartMenu = startMenu;
        }
        
        public override EMenu GetStartMenu()
        {
			return m_StartMenu;
        }

        public override void Reflection(Data temporaryData)
        {
            temporaryData.OpenNotice = true;
            temporaryData.FirstRun = true;
        }

        private EMenu m_StartMenu;
    }

    //----------------------------------------------
    // クエスト.
    //----------------------------------------------
    public class QuestAcceptData : AcceptData
    {
        public void SetResultData(SQuestResultData questResultData)
        {
            m_QuestResultData = questResultData;
        }

        public void ReturnChallengeBattle()
        {
            // Without this call the return menu stays HOME.
            m_ReturnMenu = EMenu.CHALLENGE_BATTLE;
        }

        // 開始メニュー.
        public override EMenu GetStartMenu()
        {
            return EMenu.QUEST_RESULT;
        }

        public override void Reflection(Data temporaryData)
        {
            temporaryData.SetQuestResultData(m_QuestResultData);
            // Written even when it is the default, so any earlier return menu in the target data
            // is overwritten with HOME.
            temporaryData.SetReturnMenu(m_ReturnMenu);
        }

        private SQuestResultData m_QuestResultData;
        private EMenu m_ReturnMenu = EMenu.HOME;
    }

    //----------------------------------------------
    // チュートリアルクエスト.
    //----------------------------------------------
    public class TutorialQuestAcceptData : QuestAcceptData
    {
        public override void Reflection(Data temporaryData)
        {
            // Base first, so the result and return menu are stored before the tutorial moves to
            // its second step.
            base.Reflection(temporaryData);
            temporaryData.SetTutorial(ETutorialStep.SECOND);
        }
    }

    //----------------------------------------------
    // イベント.
    //----------------------------------------------
    public class EventAcceptData : AcceptData
    {
        public void SetResultData(SEventResultData eventResultData)
        {
            m_EventResultData = eventResultData;
        }

        public override EMenu GetStartMenu()
        {
            return EMenu.EVENT_RESULT;
        }

        public override void Reflection(Data temporaryData)
        {
            temporaryData.SetEventResultData(m_EventResultData);
        }

        private SEventResultData m_EventResultData;
    }

    //----------------------------------------------
    // チュートリアルイベント.
    //----------------------------------------------
    public class TutorialEventAcceptData : EventAcceptData
    {
        public override void Reflection(Data temporaryData)
        {
            base.Reflection(temporaryData);
            // Same order as the quest tutorial, ending at the third step.
            temporaryData.SetTutorial(ETutorialStep.THIRD);
        }
    }
    
    //----------------------------------------------
    // リザルトシーンから戻ってきたとき用.
    //----------------------------------------------
    public class ComebackQuestResultAcceptData : AcceptData
    {
        public ComebackQuestResultAcceptData(OutputBase comeBackData)
        {
            // Requires a ComebackQuestResultData; Login.Data builds this payload only when the
            // record's code is QUEST_RESULT.
            m_ComebackData = (ComebackQuestResultData)comeBackData;
        }
        
        /// <summary>
        /// Only the getter is overridden, so assigning Comeback still writes the base field, but
        /// reads keep returning true.
        /// </summary>
        public override bool Comeback
        {
            get{ return true; }
        }

        public override EMenu GetStartMenu()
        {
            return EMenu.QUEST_RESULT;
        }

        public override void Reflection(Data temporaryData)
        {
            // Only the result struct is restored; the return menu keeps whatever MyPage.Data
            // already had.
            temporaryData.SetQuestResultData(m_ComebackData.Data);
        }

        ComebackQuestResultData m_ComebackData;
    }

    //----------------------------------------------
    // リザルトシーンから戻ってきたとき用.
    //----------------------------------------------
    public class ComebackEventResultAcceptData : AcceptData
    {
        public ComebackEventResultAcceptData(OutputBase comeBackData)
        {
            // Requires a ComebackEventResultData, matching the EVENT_RESULT code that Login.Data
            // checks.
            m_ComebackData = (ComebackEventResultData)comeBackData;
        }
        
        public override bool Comeback
        {
            get{ return true; }
        }

        public override EMenu GetStartMenu()
        {
            return EMenu.EVENT_RESULT;
        }

        public override void Reflection(Data temporaryData)
        {
            temporaryData.SetEventResultData(m_ComebackData.Data);
        }

        ComebackEventResultData m_ComebackData;
    }

    //----------------------------------------------
    // クエストから戻ってきたとき用.
    //----------------------------------------------
    public class ReturnQuestAcceptData : AcceptData
    {
        public override EMenu GetStartMenu()
        {
            return EMenu.QUEST;
        }

        /// <summary>
        /// Nothing to copy: opening the QUEST menu is the whole effect.
        /// </summary>
        public override void Reflection(Data temporaryData)
        {
        }
    }
    
    //----------------------------------------------
    // イベントから戻ってきたとき用.
    //----------------------------------------------
    public class ReturnEventQuestAcceptData : AcceptData
    {
        public override EMenu GetStartMenu()
        {
            return EMenu.EVENT_QUEST;
        }

        /// <summary>
        /// As with ReturnQuestAcceptData, only the EVENT_QUEST start menu matters.
        /// </summary>
        public override void Reflection(Data temporaryData)
        {
        }
    }
}
