/*
 * Runs the party-editing page of the character menu and a character-evolution screen. CorpsTask
 * makes one PartyTask per party, shows only the selected one, and pages between them with the left
 * and right buttons or with a horizontal flick or swipe inside part 20, then refreshes the shared
 * PartyStatusTask totals. Each PartyTask builds four status boards and four character models the
 * first time it is shown, moves the one shared cursor to the tapped slot, and swaps or replaces
 * members, reporting each slot change through the replace callback and then the update callback.
 * Control is a static pass-through to the MenuChara registered with SetInstance. Evolution
 * forwards frame calls to its FrameTask, sends an evolution request when an icon is tapped, and
 * passes the reply to the detail view.
 */
using System.Collections.Generic;

namespace App {
    namespace MyPage {
        public partial class MenuChara : MenuBaseObj {
            private partial class Command : MenuCharaBase {
                private partial class FrameTask : BaseTask {
                    private partial class NullTask : MenuObj.MenuBaseTask.MenuPartTask {
                        /// <summary>
                        /// Tests part slot iIndex against the local position where the current
                        /// press landed; CorpsTask calls it with 20 so that flick and swipe paging
                        /// only counts inside that area.
                        /// </summary>
                        public bool IsContainsPoint(int iIndex){
                            return isContainsPoint( iIndex, getPushLocalPosition());
                        }
                    }

                    /// <summary>
                    /// Animation part that is set to loop and starts playing as soon as it is
                    /// initialized.
                    /// </summary>
                    private class CursorTask : MenuObj.MenuBaseTask.MenuPartTask {
                        public CursorTask(){}
                        protected override void initialize(){
                            base.initialize();
                            setLoop( true);
                            play();
                        }
                    }
                    
                    /// <summary>
                    /// Background whose Unity layer can be set before or after it becomes active:
                    /// while inactive the value is stored and applied in initialize, and once
                    /// active it is written straight to the GameObject.
                    /// </summary>
                    private class BgTask : BGTask {
                        /// <summary>
                        /// Pending layer, read only by initialize; if SetLayer was not called
                        /// before activation it is still 0, so the background is placed on layer 0.
                        /// </summary>
                        private int m_iLayer;
                        public BgTask( int iId) : base( iId){}
                        public void SetLayer( int iLayer){
                            if( IsActive()){
                                getGameObject().layer = iLayer;
                            }else{
                                m_iLayer = iLayer;
                            }
                        }
                        /// <summary>
                        /// Applies the layer that SetLayer stored while the task was inactive.
                        /// </summary>
                        protected override void initialize(){
                            getGameObject().layer = m_iLayer;
                        }
                    }

                    /// <summary>
                    /// Snapshot of one party member. iUniqueId identifies the owned character and
                    /// is the value compared when swapping or replacing; iId is passed to the model
                    /// base class as the character id.
                    /// </summary>
                    public struct SChara{
                        public int iUniqueId;
                        public int iLv;
                        public int iId;
                        public string name;
                        public int iRarity;
                        public int iAttribute;
                        public int iHp;
                        public int iAtk;
                        /// <summary>
                        /// Progress as a fraction; setStatusBoard multiplies it by 100 and
                        /// truncates, so 0.456 is shown as 45.
                        /// </summary>
                        public float fExpRate;
                    }

                    /// <summary>
                    /// One party. PartyTask builds views for indexes 0 to 3 of aChara, so the array
                    /// needs at least four entries.
                    /// </summary>
                    private struct SParty{
                        public int iTotalHp;
                        public int iTotalAtk;
                        public SChara[] aChara;
                    }

                    /// <summary>
                    /// Owns the party pages under a "corps" GameObject and runs a two-step machine:
                    /// IDLE reads paging input, and WAIT blocks further paging until neither arrow
                    /// button is still playing.
                    /// </summary>
                    private class CorpsTask : Task{
                        private enum EStep{
                            IDLE,
                            WAIT,
                        }
                        private UnityEngine.GameObject m_GameObject;
                        private NullTask m_NullTask;
                        private MenuBaseObj.MenuTask.PartyStatusTask m_PartyStatusTask;
                        private PartyTask[] m_aPartyTask;
                        private int m_iSelectNo;
                        private PartyButtonTask m_ButtonL;
                        private PartyButtonTask m_ButtonR;
                        private MenuObj.MenuBaseTask.MenuPartTask m_CursorTask;
                        private System.Action m_ChangeCallback;
                        private System.Action<int,int,int> m_ReplaceCallback;
                        private System.Action m_UpdateCallback;
                        /// <summary>
                        /// Character stored by SetWaitingChara when it could not be placed right
                        /// away; null when nothing is waiting.
                        /// </summary>
                        private SChara? m_WaitingCharaData;
                        /// <summary>
                        /// When false, IDLE ignores all paging input, but a WAIT step that has
                        /// already begun still finishes.
                        /// </summary>
                        private bool m_bEnable;
                        private EStep m_Step;
                        
                        /// <summary>
                        /// Creates the container GameObject at once, at zero offset and unit scale
                        /// under the parent, but creates no pages: m_aPartyTask stays null until
                        /// StartUp, which is why the button and CleanUp methods check for null.
                        /// </summary>
                        public CorpsTask( UnityEngine.GameObject parentGameObject, NullTask nullTask, PartyButtonTask buttonL, PartyButtonTask buttonR, MenuObj.MenuBaseTask.MenuPartTask cursorTask, System.Action changeCallback, System.Action<int, int, int> replaceCallback, System.Action updateCallback){
                            m_GameObject = new UnityEngine.GameObject( "corps");
                            m_GameObject.transform.parent = parentGameObject.transform;
                            m_GameObject.transform.localPosition = UnityEngine.Vector3.zero;
                            m_GameObject.transform.localScale = UnityEngine.Vector3.one;
                            m_NullTask = nullTask;
                            m_ButtonL = buttonL;
                            m_ButtonR = buttonR;
                            m_CursorTask = cursorTask;
                            m_ChangeCallback = changeCallback;
                            m_ReplaceCallback = replaceCallback;
                            m_UpdateCallback = updateCallback;
                            m_aPartyTask = null;
                        }
                        
                        /// <summary>
                        /// Must run after initialize, because selectParty writes to
                        /// m_PartyStatusTask. The saved CurrentParty is used directly as an index,
                        /// so it must lie between 0 and aParty.Length - 1, or the Show(false) call
                        /// in selectParty indexes outside the array.
                        /// </summary>
                        public void StartUp( SParty[] aParty){
                            int iNum = aParty.Length;
                            m_aPartyTask = new PartyTask[iNum];
                            for( int i = 0; i < iNum; ++i){
                                // Party number i is passed to each page so that its replace
                                // callbacks can name the party; the returned task is kept for
                                // indexing by party number.
                                m_aPartyTask[i] = addTask( new PartyTask( i, m_GameObject, m_NullTask, aParty[i], m_CursorTask, m_ReplaceCallback, m_UpdateCallback));
                            }
                            m_iSelectNo = MenuBaseObj.getTemporaryData().CurrentParty;
                            // A zero step shows the saved party without moving: its page is hidden
                            // and then shown again in the same call, which builds its members on
                            // first show and writes its number and totals to the status panel.
                            selectParty( 0);
                            m_ButtonR.Enable();
                            m_ButtonL.Enable();
                            m_Step = EStep.IDLE;
                            m_bEnable = true;
                            // Any character left waiting from an earlier session is dropped.
                            m_WaitingCharaData = null;
                        }
                        
                        /// <summary>
                        /// Toggles only the party status panel; the party pages keep their own
                        /// visibility.
                        /// </summary>
                        public void Show( bool bFlag){
                            m_PartyStatusTask.SetActiveGameObject( bFlag);
                        }
                        
                        /// <summary>
                        /// A non-null character goes straight into the selected slot of the current
                        /// party when that page has a selection. Otherwise, including a null
                        /// argument, the value is stored as the waiting character, so passing null
                        /// clears it.
                        /// </summary>
                        public void SetWaitingChara( SChara? charaData){
                            if( charaData.HasValue
                                && m_aPartyTask[m_iSelectNo].IsSelectChara()
                            ){
                                m_aPartyTask[m_iSelectNo].ReplaceChara( charaData);
                            }else{
                                m_WaitingCharaData = charaData;
                            }
                        }
                        
                        public int GetSelectParty(){
                            return m_iSelectNo;
                        }
                        
                        /// <summary>
                        /// The flag is recorded even before StartUp and then forwarded to every
                        /// page, and each page forwards it to its character models once those
                        /// exist.
                        /// </summary>
                        public void EnableButton(){
                            m_bEnable = true;
                            if( m_aPartyTask == null){ return; }
                            foreach( var part in m_aPartyTask){
                                part.EnableButton();
                            }
                        }
                        
                        /// <summary>
                        /// Mirror of EnableButton: blocks paging in exec and tap selection on every
                        /// page.
                        /// </summary>
                        public void DisableButton(){
                            m_bEnable = false;
                            if( m_aPartyTask == null){ return; }
                            foreach( var part in m_aPartyTask){
                                part.DisableButton();
                            }
                        }
                        
                        /// <summary>
                        /// Unregisters every page and drops the array, so EnableButton and
                        /// DisableButton only set the flag until the next StartUp; the "corps"
                        /// GameObject itself stays in place.
                        /// </summary>
                        public void CleanUp(){
                            if( m_aPartyTask == null){ return; }
                            int iNum = m_aPartyTask.Length;
                            for( int i = 0; i < iNum; ++i){
                                removeTask( m_aPartyTask[i]);
                            }
                            m_aPartyTask = null;
                        }
                        
                        
                        /// <summary>
                        /// Builds the party status panel on the null task's layer, hangs it under
                        /// part 3 and registers it, then hides the shared cursor until a page
                        /// selects a slot.
                        /// </summary>
                        protected override void initialize(){
                            m_PartyStatusTask = new MenuBaseObj.MenuTask.PartyStatusTask();
                            MenuCommonControl.CopyPartyStatus( m_PartyStatusTask, m_NullTask.GetGameObject().layer);
                            m_PartyStatusTask.SetParentGameObject( m_NullTask.GetPartGameObject( 3));
                            addTask( m_PartyStatusTask);
                            m_PartyStatusTask.Initialize();
                            m_CursorTask.SetActiveGameObject( false);
                        }
                        
                        protected override void exec(){
                            switch( m_Step){
                            case EStep.IDLE:
                                // Page step for this frame: -1 for the previous party, +1 for the
                                // next, 0 for no input.
                                int iAdd = 0;
                                if( m_bEnable){
                                    // Tapping an arrow disables only the other arrow, so the
                                    // tapped one can finish its animation, which WAIT then waits
                                    // for.
                                    if( m_ButtonL.IsTap()){
                                        m_ButtonR.Disable();
                                        iAdd = -1;
                                    }else if( m_ButtonR.IsTap()){
                                        m_ButtonL.Disable();
                                        iAdd = 1;
                                    }else if( m_NullTask.IsContainsPoint( 20)){
                                        if( isPushKey( EInputKey.FLICK_LEFT) || isPushKey( EInputKey.SWIPE_LEFT)){
                                            m_ButtonL.Disable();
                                            m_ButtonR.Disable();
                                            iAdd = 1;
                                        }else if( isPushKey( EInputKey.FLICK_RIGHT) || isPushKey( EInputKey.SWIPE_RIGHT)){
                                            m_ButtonL.Disable();
                                            m_ButtonR.Disable();
                                            iAdd = -1;
                                        }
                                    }
                                }
                                // m_ChangeCallback runs after the new page is already shown, then
                                // input is blocked in WAIT.
                                if( iAdd != 0){
                                    selectParty( iAdd);
                                    m_ChangeCallback();
                                    m_Step = EStep.WAIT;
                                }
                                break;
                            case EStep.WAIT:
                                // Stays in WAIT while either arrow is still playing; after that
                                // both arrows are reset and the next frame reads input again.
                                if( m_ButtonL.IsPlaying()){ break; }
                                if( m_ButtonR.IsPlaying()){ break; }
                                m_ButtonL.Reset();
                                m_ButtonR.Reset();
                                m_Step = EStep.IDLE;
                                break;
                            }
                        }
                        
                        /// <summary>
                        /// Moves m_iSelectNo by one with wraparound: with 3 parties at index 2, +1
                        /// gives 3, which wraps to 0; at index 0, -1 gives -1, which wraps to 2. It
                        /// hides the old page, shows the new one and writes the 1-based party
                        /// number and that party's totals to the status panel.
                        /// </summary>
                        private void selectParty( int iAdd){
                            var iNum = m_iSelectNo;
                            m_iSelectNo += iAdd;
                            if( m_iSelectNo < 0){
                                m_iSelectNo = m_aPartyTask.Length - 1;
                            }else if( m_iSelectNo >= m_aPartyTask.Length){
                                m_iSelectNo = 0;
                            }
                            m_aPartyTask[iNum].Show( false);
                            m_aPartyTask[m_iSelectNo].Show( true);
                            m_PartyStatusTask.SetStatus( m_iSelectNo + 1, m_aPartyTask[m_iSelectNo].GetHp(), m_aPartyTask[m_iSelectNo].GetAtk());
                        }
                        
                        /// <summary>
                        /// Returns the character stored by SetWaitingChara, or null.
                        /// </summary>
                        private SChara? getWaitingChara(){ return m_WaitingCharaData; }
                        
                        /// <summary>
                        /// One party page. Its boards and models are created the first time it is
                        /// shown; when shown it is woken with WakeUp and when hidden it is put to
                        /// sleep with Sleep.
                        /// </summary>
                        private class PartyTask : Task {
                            private int m_iPartyNo;
                            private UnityEngine.GameObject m_GameObject;
                            private NullTask m_NullTask;
                            private MenuObj.MenuBaseTask.MenuPartTask m_CursorTask;
                            /// <summary>
                            /// The struct is copied, but aChara is an array, so this copy and the
                            /// caller's SParty share the same member array, and swaps made here
                            /// change both.
                            /// </summary>
                            private SParty m_Data;
                            private Chara[] m_aCharaTask;
                            private MenuBaseObj.MenuTask.StatusBoardTask[] m_aStatusBoardTask;
                            /// <summary>
                            /// True once create has built the four boards and models; Show and
                            /// cleanUp use it to skip work on a page that was never shown.
                            /// </summary>
                            private bool m_bCreate;
                            private bool m_bEnable;
                            /// <summary>
                            /// Slot 0 to 3 holding the cursor; IsSelectChara reads -1 as no
                            /// selection.
                            /// </summary>
                            private int m_iSelectNo;
                            private System.Action<int,int,int> m_ReplaceCallback;
                            private System.Action m_UpdateCallback;
                            
                            public PartyTask( int iPartyNo, UnityEngine.GameObject parentGameObject, NullTask nullTask, SParty data, MenuObj.MenuBaseTask.MenuPartTask cursorTask, System.Action<int,int,int> replaceCallback, System.Action updateCallback){
                                m_iPartyNo = iPartyNo;
                                m_GameObject = new UnityEngine.GameObject( "party");
                                m_GameObject.transform.parent = parentGameObject.transform;
                                m_GameObject.transform.localPosition = UnityEngine.Vector3.zero;
                                m_GameObject.transform.localScale = UnityEngine.Vector3.one;
                                m_NullTask = nullTask;
                                m_CursorTask = cursorTask;
                                m_aCharaTask = null;
                                m_aStatusBoardTask = null;
                                m_bCreate = false;
                                m_ReplaceCallback = replaceCallback;
                                m_UpdateCallback = updateCallback;
                                m_Data = data;
                            }
                            
                            /// <summary>
                            /// On the first Show(true) the members are built, then the boards,
                            /// models and page object are toggled. When shown, the shared cursor is
                            /// reattached to this page's selected slot and the task woken; when
                            /// hidden, it is put to sleep. Because every page shares one cursor,
                            /// showing a page takes the cursor away from the page shown before.
                            /// </summary>
                            public void Show( bool bFlag){
                                if( bFlag && !m_bCreate){
                                    create();
                                }
                                if( m_bCreate){
                                    for( int i = 0; i < 4; ++i){
                                        m_aStatusBoardTask[i].SetActiveGameObject( bFlag);
                                        m_aCharaTask[i].Show( bFlag);
                                    }
                                }
                                m_GameObject.SetActive( bFlag);
                                if( bFlag){
                                    selectChara( m_iSelectNo);
                                    WakeUp();
                                }else{
                                    Sleep();
                                }
                            }
                            
                            public int GetHp(){ return m_Data.iTotalHp; }
                            public int GetAtk(){ return m_Data.iTotalAtk; }
                            /// <summary>
                            /// Any value other than -1 counts as a selected slot.
                            /// </summary>
                            public bool IsSelectChara(){ return -1 != m_iSelectNo ? true : false; }
                            /// <summary>
                            /// Puts charaData into the selected slot; charaData must have a value,
                            /// because replaceWaitingChara reads .Value.
                            /// </summary>
                            public void ReplaceChara( SChara? charaData){ replaceWaitingChara( charaData, m_iSelectNo); }
                            /// <summary>
                            /// Sets the flag that exec checks and forwards it to the models, but
                            /// only once create has built them.
                            /// </summary>
                            public void EnableButton(){
                                m_bEnable = true;
                                if( m_aCharaTask == null){ return; }
                                foreach( var chara in m_aCharaTask){
                                    chara.Enable();
                                }
                            }
                            public void DisableButton(){
                                m_bEnable = false;
                                if( m_aCharaTask == null){ return; }
                                foreach( var chara in m_aCharaTask){
                                    chara.Disable();
                                }
                            }

                            /// <summary>
                            /// Starts with slot 0 selected, input enabled and the task asleep.
                            /// </summary>
                            protected override void initialize(){
                                m_iSelectNo = 0;
                                m_bEnable = true;
                                Sleep();
                            }
                            
                            /// <summary>
                            /// Checks the four slots in order and selects the first active model
                            /// whose bounding box was tapped, playing sound effect 103; at most one
                            /// slot is selected per frame. It indexes m_aCharaTask directly, so it
                            /// depends on create having run, which Show(true) does before WakeUp.
                            /// </summary>
                            protected override void exec(){
                                if( !m_bEnable){ return; }
                                for( int i = 0; i < 4; ++i){
                                    if( !m_aCharaTask[i].IsActive()){ continue; }
                                    if( m_aCharaTask[i].IsTapBoundingBox()){
                                        playSE( 103);
                                        selectChara( i);
                                        break;
                                    }
                                }
                            }
                            
                            /// <summary>
                            /// Removes the eight child tasks only if they were built, then destroys
                            /// the page GameObject in every case.
                            /// </summary>
                            protected override void cleanUp(){
                                if( m_bCreate){
                                    for( int i = 0; i < 4; ++i){
                                        removeTask( m_aCharaTask[i]);
                                        removeTask( m_aStatusBoardTask[i]);
                                    }
                                    m_aCharaTask = null;
                                    m_aStatusBoardTask = null;
                                    m_bCreate = false;
                                }
                                UnityEngine.Object.Destroy( m_GameObject);
                            }
                            
                            /// <summary>
                            /// For each slot i it builds a status board on the null task's layer
                            /// under part 6+i, filled from member i, and a model under part 10+i
                            /// whose z is ObjectSpace × -(i+1), so slot 0 sits at -ObjectSpace and
                            /// slot 3 at -4 × ObjectSpace, giving each model its own depth.
                            /// </summary>
                            private void create(){
                                var iLayer = m_NullTask.GetGameObject().layer;
                                m_aStatusBoardTask = new MenuBaseObj.MenuTask.StatusBoardTask[4];
                                m_aCharaTask = new Chara[4];
                                for( int i = 0; i < 4; ++i){
                                    m_aStatusBoardTask[i] = new MenuBaseObj.MenuTask.StatusBoardTask();
                                    MenuCommonControl.CopyStatusBoard( m_aStatusBoardTask[i], iLayer);
                                    m_aStatusBoardTask[i].SetParentGameObject( m_NullTask.GetPartGameObject( 6 + i));
                                    addTask( m_aStatusBoardTask[i]);
                                    m_aStatusBoardTask[i].Initialize();
                                    setStatusBoard( i);
                                    // キャラ.
                                    m_aCharaTask[i] = addTask( new Chara(
                                        m_Data.aChara[i],
                                        m_NullTask.GetPartGameObject( 10 + i),
                                        SpriteStudio.Define.ObjectSpace * (i + 1) * (-1)
                                    ));
                                }
                                m_bCreate = true;
                            }
                            
                            /// <summary>
                            /// Refreshes board iNo from the member now stored at that index; it is
                            /// called after every swap or replacement so the boards follow the
                            /// data.
                            /// </summary>
                            private void setStatusBoard( int iNo){
                                m_aStatusBoardTask[iNo].SetData(
                                    m_Data.aChara[iNo].name,
                                    m_Data.aChara[iNo].iLv,
                                    m_Data.aChara[iNo].iHp,
                                    m_Data.aChara[iNo].iAtk,
                                    m_Data.aChara[iNo].iAttribute
                                );
                                m_aStatusBoardTask[iNo].SetExpRate( (int)(m_Data.aChara[iNo].fExpRate * 100));
                            }
                            
                            /// <summary>
                            /// Shows the shared cursor and reparents it at zero offset under part
                            /// 14+iNo, so slot 2 puts it under part 16.
                            /// </summary>
                            private void selectChara( int iNo){
                                m_CursorTask.SetActiveGameObject( true);
                                m_CursorTask.SetParentGameObject( m_NullTask.GetPartGameObject( 14 + iNo), UnityEngine.Vector3.zero);
                                m_iSelectNo = iNo;
                            }
                            
                            /// <summary>
                            /// Swaps two slots of this party. With slots 1 and 3 holding ids A and
                            /// B, the callback gets (party, 1, B) and then (party, 3, A). The
                            /// member data, the model parents and the task array entries are then
                            /// exchanged, so each model keeps its character but moves to the other
                            /// slot's part. Both boards are refreshed, the cursor moves to iNo01,
                            /// and m_UpdateCallback runs last. Equal slots do nothing.
                            /// </summary>
                            private void replacePartyChara( int iNo00, int iNo01){
                                if( iNo00 == iNo01){ return; }
                                m_ReplaceCallback( m_iPartyNo, iNo00, m_Data.aChara[iNo01].iUniqueId);
                                m_ReplaceCallback( m_iPartyNo, iNo01, m_Data.aChara[iNo00].iUniqueId);
                                var instanceTmp = m_Data.aChara[iNo01];
                                m_Data.aChara[iNo01] = m_Data.aChara[iNo00];
                                m_Data.aChara[iNo00] = instanceTmp;
                                // The first parent is saved before the first SetParentGameObject
                                // call changes it.
                                var parentGameObject = m_aCharaTask[iNo00].GetGameObject().transform.parent.gameObject;
                                m_aCharaTask[iNo00].SetParentGameObject( m_aCharaTask[iNo01].GetGameObject().transform.parent.gameObject);
                                m_aCharaTask[iNo01].SetParentGameObject( parentGameObject);
                                var taskTmp = m_aCharaTask[iNo00];
                                m_aCharaTask[iNo00] = m_aCharaTask[iNo01];
                                m_aCharaTask[iNo01] = taskTmp;
                                setStatusBoard( iNo00);
                                setStatusBoard( iNo01);
                                selectChara( iNo01);
                                m_UpdateCallback();
                            }
                            
                            /// <summary>
                            /// If the incoming character is already in slot iNo, nothing happens.
                            /// If it is in another slot of this party, the two slots are swapped
                            /// instead, so a character never appears twice in one party. Otherwise
                            /// slot iNo is overwritten: the callback is told, the data is replaced,
                            /// a new model takes the old one's place, the board is refreshed, the
                            /// cursor is reset, and m_UpdateCallback runs.
                            /// </summary>
                            private void replaceWaitingChara( SChara? waitingChara, int iNo){
                                if( m_Data.aChara[iNo].iUniqueId == waitingChara.Value.iUniqueId){ return; }
                                var iNum = m_Data.aChara.Length;
                                for( int i = 0; i < iNum; ++i){
                                    if( m_Data.aChara[i].iUniqueId != waitingChara.Value.iUniqueId){ continue; }
                                    replacePartyChara( i, iNo);
                                    // The swap has already moved the cursor to iNo and run the
                                    // update callback; the cursor is then reset here.
                                    MenuChara.Control.ResetCursor();
                                    return;
                                }
                                m_ReplaceCallback( m_iPartyNo, iNo, waitingChara.Value.iUniqueId);
                                m_Data.aChara[iNo] = waitingChara.Value;
                                // Position and parent are read before removeTask, so the new model
                                // gets the old model's part and depth.
                                var position = m_aCharaTask[iNo].GetPosition();
                                var parentGameObject = m_aCharaTask[iNo].GetGameObject().transform.parent.gameObject;
                                removeTask( m_aCharaTask[iNo]);
                                m_aCharaTask[iNo] = addTask( new Chara(
                                    m_Data.aChara[iNo],
                                    parentGameObject,
                                    position.z
                                ));
                                setStatusBoard( iNo);
                                MenuChara.Control.ResetCursor();
                                m_UpdateCallback();
                            }
                            
                            /// <summary>
                            /// One character model in a party slot. It attaches itself to its part
                            /// at z = m_fPosZ in initialize, keeps any visibility requested before
                            /// it became active, opens the character detail on a long tap, and
                            /// releases its CHARA_S resource when cleaned up.
                            /// </summary>
                            private class Chara : CharaSBaseTask {
                                private SChara m_CharaData;
                                private UnityEngine.GameObject m_ParentGameObject;
                                private float m_fPosZ;
                                /// <summary>
                                /// Visibility requested before activation; initialize applies it.
                                /// </summary>
                                private bool m_bShow = true;
                                
                                public Chara( SChara charaData, UnityEngine.GameObject parentGameObject, float fPosZ) : base( charaData.iId){
                                    m_CharaData = charaData;
                                    m_ParentGameObject = parentGameObject;
                                    m_fPosZ = fPosZ;
                                }
                                
                                /// <summary>
                                /// Stores the flag so that a model shown or hidden before it is
                                /// active still ends up in the requested state after initialize.
                                /// </summary>
                                public void Show( bool bFlag){
                                    m_bShow = bFlag;
                                    if( IsActive()){
                                        getGameObject().SetActive( bFlag);
                                    }
                                }

                                protected override void initialize(){
                                    base.initialize();
                                    SetParentGameObject( m_ParentGameObject);
                                    setPosition( new UnityEngine.Vector3( 0, 0, m_fPosZ));
                                    getGameObject().SetActive( m_bShow);
                                }

                                protected override void startUp(){
                                    // 何もしない.
                                }
                                
                                /// <summary>
                                /// Releases the CHARA_S resource under GetId() through the
                                /// MenuChara registered in Control.
                                /// </summary>
                                protected override void cleanUp(){
                                    base.cleanUp();
                                    Control.ReleaseResource( ResourceDefine.ECategory.CHARA_S, GetId());
                                }
                                
                                protected override System.Action getLongTapCallback(){
                                    return showDetail;
                                }
                                
                                /// <summary>
                                /// Passes null, this member's unique id and the model id to the
                                /// shared detail screen.
                                /// </summary>
                                private void showDetail(){
                                    App.MyPage.Control.ShowCharaDetail(
                                        null,
                                        m_CharaData.iUniqueId,
                                        GetId()
                                    );
                                }
                            }
                        }
                    }
                    
                    /// <summary>
                    /// Change-party request that only overrides success, where it runs the given
                    /// callback; failure is left to the base request.
                    /// </summary>
                    private class Communication : App.MyPage.Network.Chara.ReqChangeParty {
                        private System.Action m_Callback;
                        public Communication( System.Action callback, ChangePartyData changeData) : base( changeData){
                            m_Callback = callback;
                        }
                        protected override void successFunc(){
                            m_Callback();
                        }
                    }

                    private enum EStep{
                        IDLE,
                        BACK,
                        REPLACE,
                        WAIT,
                        COMMUNICATION,
                        TUTORIAL_WAIT,
                        TUTORIAL,
                    }
                }

                /// <summary>
                /// Requests the party list and, on success, passes the response read as SPartyList
                /// to the callback.
                /// </summary>
                private class Communication : App.MyPage.Network.Chara.ReqPartyList {
                    private System.Action<App.MyPage.Network.Chara.SPartyList> m_Callback;
                    public Communication( System.Action<App.MyPage.Network.Chara.SPartyList> callback){ m_Callback = callback; }
                    protected override void successFunc(){ m_Callback( GetResponseData<App.MyPage.Network.Chara.SPartyList>()); }
                }
            }
            
            /// <summary>
            /// Static forwarders to the MenuChara stored by SetInstance, so nested tasks can reach
            /// it without holding a reference. Every call except EnableButton and DisableButton
            /// dereferences s_m_Instance, so SetInstance must run first; those two go to
            /// App.MyPage.Control instead.
            /// </summary>
            private static class Control {
                /// <summary>
                /// The one registered instance; a later SetInstance call replaces it.
                /// </summary>
                private static MenuChara s_m_Instance;
                static Control(){}
                public static void SetInstance( MenuChara instance){ s_m_Instance = instance; }
                public static void EnableButton(){ App.MyPage.Control.EnableButton(); }
                public static void DisableButton(){ App.MyPage.Control.DisableButton(); }
                public static int GetNumChara(){ return s_m_Instance.GetNumChara(); }
                public static string GetNumCharaStr(){ return s_m_Instance.GetNumCharaStr(); }
                public static void TapIcon( App.MyPage.Network.Chara.StockChara charaData){ s_m_Instance.TapIcon( charaData); }
                public static void TapIcon( int iData){ s_m_Instance.TapIcon( iData); }
                public static List<App.MyPage.Network.Chara.StockChara> GetBelongChara(){ return s_m_Instance.GetBelongChara(); }
                public static void ReleaseResource( ResourceDefine.ECategory category, int iIndex){ s_m_Instance.ReleaseResource( category, iIndex); }
                public static T RequestCommunication<T>( T obj) where T : App.MyPage.Network.ObjBase { return s_m_Instance.RequestCommunication<T>( obj); }
                public static void SetCursor( int iUniqueId){ s_m_Instance.SetCursor( iUniqueId); }
                public static void ResetCursor(){ s_m_Instance.ResetCursor(); }
                public static void CommunicationExpulsion( System.Action callback){ s_m_Instance.CommunicationExpulsion( callback); }
                public static void UpdatePartyMember( List<int> iMemberList){ s_m_Instance.UpdatePartyMember( iMemberList); }
                public static void UpdateCharaIcon(){ s_m_Instance.UpdateCharaIcon(); }
                public static string GetExpulsionString(){ return s_m_Instance.GetExpulsionString(); }
                public static int GetAddUpperLimit(){ return s_m_Instance.GetAddUpperLimit(); }
                public static void SetAddUpperLimit( int iAdd){ s_m_Instance.SetAddUpperLimit( iAdd); }
                public static int GetAddUpperLimitPrice(){ return s_m_Instance.GetAddUpperLimitPrice(); }
                public static void UpperLimitUp(){ s_m_Instance.UpperLimitUp(); }
                public static bool IsContainsChara( int iUniqueId){ return s_m_Instance.IsContainsChara( iUniqueId); }
                public static void UpdateCharaList( System.Action callback){ s_m_Instance.UpdateCharaList( callback); }
                public static void CommonFrameScreenIn(){ s_m_Instance.CommonFrameScreenIn(); }
                public static void CommonFrameScreenOut(){ s_m_Instance.CommonFrameScreenOut(); }
            }
        
            private partial class Evolution : MenuCharaBase {
                /// <summary>
                /// Created in initialize; every frame method below forwards to it, so none of them
                /// may run before initialize.
                /// </summary>
                private FrameTask m_FrameTask;
                
                public Evolution(){}
                
                public override void FrameIn(){
                    m_FrameTask.FrameIn();
                }
                
                public override void FrameOut(){
                    m_FrameTask.FrameOut();
                }

                public override bool IsFrameIn(){
                    return m_FrameTask.IsFrameIn();
                }
                
                public override bool IsFrameOut(){
                    return m_FrameTask.IsFrameOut();
                }

                /// <summary>
                /// Records the home_f flag of the tapped character, returns the frame to IDLE,
                /// sends the evolution request for its chara_id and disables the menu buttons; when
                /// the request succeeds, communicationSuccess passes the reply to the detail view.
                /// </summary>
                public override void TapIcon( App.MyPage.Network.Chara.StockChara charaData){
                    m_FrameTask.SetChangeHomeChara( charaData.home_f);
                    m_FrameTask.Idle();
                    requestCommunication( new CommunicationEvolution( charaData.chara_id, communicationSuccess));
                    MenuChara.Control.DisableButton();
                }
                
                /// <summary>
                /// Switches back to TOP once the frame has reached BACK; otherwise no transition is
                /// asked for.
                /// </summary>
                public override EMenu GetTransitionMenu(){
                    return m_FrameTask.IsBack() ? EMenu.TOP : EMenu.NONE;
                }

                public override void ForceFrameIn(){
                    m_FrameTask.ForceFrameIn();
                }
                public override void ForceFrameOut(){
                    m_FrameTask.ForceFrameOut();
                }

                protected override string getObjName(){ return "Evolution"; }
                protected override void initialize(){
                    // The frame gets this menu's wipe control and resource-release functions.
                    m_FrameTask = addMenuTask( new FrameTask( wipeIn, wipeOut, isPlayingWipe, disableWipe, releaseResource));
                }
                
                /// <summary>
                /// Passes the evolution info to FrameTask.Detail, which loads it and starts the
                /// wipe-out.
                /// </summary>
                private void communicationSuccess( App.MyPage.Network.Chara.CharaEvolutionInfo data){
                    m_FrameTask.Detail( data);
                }
                
                private partial class FrameTask : BaseTask {
                    private System.Action m_WipeIn;
                    private System.Action m_WipeOut;
                    private System.Func<bool> m_IsPlayWipe;
                    private System.Action m_DisableWipe;
                    private System.Action<ResourceDefine.ECategory,int> m_ReleaseFunction;
                    private System.Action m_TransitonFunction;
                    private NullTask m_NullTask;
                    private BackButtonTask m_BackButtonTask;
                    private DetailTask m_DetailTask;
                    private EffectTask m_EffectTask;
                    private bool m_bChangeHomeChara;
                    private int m_iTmpPossesionChara;
                    private EStep m_Step;
                    
                    
                    /// <summary>
                    /// Only stores the callbacks; the child tasks are built in initialize.
                    /// </summary>
                    public FrameTask( System.Action wipeIn, System.Action wipeOut, System.Func<bool> isPlayWipe, System.Action disableWipe, System.Action<ResourceDefine.ECategory, int> releaseFunction){
                        m_WipeIn = wipeIn;
                        m_WipeOut = wipeOut;
                        m_IsPlayWipe = isPlayWipe;
                        m_DisableWipe = disableWipe;
                        m_ReleaseFunction = releaseFunction;
                    }

                    public bool IsBack(){ return EStep.BACK == m_Step ? true : false; }
                    public void Idle(){ m_Step = EStep.IDLE; }
                    /// <summary>
                    /// Loads the reply into the detail task before the wipe-out starts, so the
                    /// detail view already has its data when it appears.
                    /// </summary>
                    public void Detail( App.MyPage.Network.Chara.CharaEvolutionInfo data){
                        m_DetailTask.SetData( data);
                        m_WipeOut();
                        m_Step = EStep.DETAIL_WIPE_OUT;
                    }

                    public void SetChangeHomeChara( bool bChangeHomeChara){ m_bChangeHomeChara = bChangeHomeChara; }
                    /// <summary>
                    /// Jumps content 0 to the last frame of animation 0 and forces an update,
                    /// showing the framed-in state at once without playing it; ForceFrameOut does
                    /// the same with animation 2.
                    /// </summary>
                    public void ForceFrameIn(){
                        var contentTask = getContentTask( 0);
                        contentTask.PlayAnimation( 0);
                        contentTask.SetAnimationFrame( contentTask.GetAnimationEndFrame());
                        contentTask.ForceUpdate();
                    }
                    
                    public void ForceFrameOut(){
                        var contentTask = getContentTask( 0);
                        contentTask.PlayAnimation( 2);
                        contentTask.SetAnimationFrame( contentTask.GetAnimationEndFrame());
                        contentTask.ForceUpdate();
                    }
                    
                    public override bool IsFrameIn(){
                        return getContentTask( 0).IsPlaying();
                    }
                    
                    public override bool IsFrameOut(){
                        return getContentTask( 0).IsPlaying();
                    }

                    /// <summary>
                    /// Builds the back button under part 3 and a decision button with no parent,
                    /// both on the null task's layer, and hands content parts 1 to 11 to
                    /// DetailTask. Parts 6, 10 and 11 are cast to concrete types, so the frame must
                    /// hold those types at those indexes or the cast throws.
                    /// </summary>
                    protected override void initialize(){
                        var iLayer = m_NullTask.GetGameObject().layer;
                        m_BackButtonTask = createBackButton( m_NullTask.GetPartGameObject( 3), iLayer);
                        var decisionButtonTask = createDecisionButton( null, iLayer);
                        decisionButtonTask.SetText( getMessage( 81));
                        m_DetailTask = new DetailTask(
                            getGameObject(),
                            getContentTask( 1),
                            getContentTask( 2),
                            getContentTask( 3),
                            getContentTask( 4),
                            getContentTask( 5),
                            (BgNullTask)getContentTask( 6),
                            decisionButtonTask,
                            m_BackButtonTask,
                            (ChangeButtonTask)getContentTask( 10),
                            (ChangeButtonTask)getContentTask( 11),
                            getContentTask( 7),
                            getContentTask( 8),
                            getContentTask( 9)
                        );
                        addTask( m_DetailTask);
                        m_NullTask.SetText( 1, getMessage( 76));
                        m_NullTask.ForceUpdate();
                    }
                    
                    /// <summary>
                    /// Runs on each entry: writes the character count string into text 2 of content
                    /// 0, resets the back button and sets the step to ACTIVE.
                    /// </summary>
                    protected override void startUp(){
                        // 残数.
                        getContentTask( 0).SetText( 2, getNumCharaStr());
                        m_BackButtonTask.Reset();
                        m_Step = EStep.ACTIVE;
                    }
                }
            }
        }
    }
}
