/*
 * Drives in-app store work as one state machine that advances on each Update. A platform subclass,
 * created lazily, performs the store actions and reports each result through setActionState. This
 * base class sends purchase transactions and balance queries to the game server. Init runs store
 * setup and product registration, then either credits transactions already queued or just fetches
 * the balance. A purchase queues a transaction and enters a loop: account-add request, consume,
 * drop the head transaction, repeat until the queue is empty, then fetch the balance and fire the
 * purchase-complete callback. RequestPurchase and RequestUpdateBalance accept work only in SLEEP,
 * where every error or cancel path ends.
 */
using ECallbackType = BehaviourObj.ECallbackType;

namespace OBVEVIO {
public abstract class StoreSystem : AppSystem.Base {
	//===============================
	//インスタンス取得
	//===============================
	static private StoreSystem s_m_instance;
	/// <summary>
	/// Created on first access, and CreateBehaviour is invoked once at that point, so the callbacks
	/// registered in createBehaviour are set up before the caller can issue any request.
	/// </summary>
	static public StoreSystem instance {
		get {
			if (s_m_instance == null) {
				s_m_instance = create();
				s_m_instance.CreateBehaviour();
			}
			return s_m_instance;			
		}
	}
	/// <summary>
	/// The concrete store is chosen here; its targetType is the value both network requests post to
	/// the server.
	/// </summary>
	static private StoreSystem create() {
		return new StoreGooglePlay();
	}
	public abstract string targetType();
	//===============================
	//ステートマシン
	//===============================
	public enum EPhase {
		SLEEP,
		INIT_STORE, INIT_STORE_WAIT, INIT_STORE_END, INIT_STORE_ERROR,
		EVENTRY , EVENTRY_WAIT , EVENTRY_END , EVENTRY_ERROR ,
		PURCHASE , PURCHASE_WAIT , PURCHASE_END , PURCHASE_CANCEL , PURCHASE_ERROR , 
		ACCOUNTADD , ACCOUNTADD_WAIT , ACCOUNTADD_END , ACCOUNTADD_ERROR , 
		CONSUME , CONSUME_WAIT , CONSUME_END , CONSUME_ERROR ,
		CHECKBALANCE , CHECKBALANCE_WAIT , CHECKBALANCE_END , CHECKBALANCE_ERROR ,
	}
	private EPhase m_Phase;
	private EPhase phase {
		get { return m_Phase; }
		// Every assignment notifies the phase-change callback, so a listener sees each
		// intermediate step of a purchase, such as PURCHASE, PURCHASE_WAIT, PURCHASE_END and then
		// ACCOUNTADD.
		set { m_Phase = value ; CallbackPhaseChange( m_Phase ); }
	}
	/// <summary>
	/// Holds the balance from the last successful CHECKBALANCE reply; it stays 0 until the first
	/// fetch succeeds.
	/// </summary>
	private int m_UserMoney; 
	public int getBalance { get { return m_UserMoney; } }
	
	
	/// <summary>
	/// Log output is produced only in debug builds.
	/// </summary>
	protected bool logEnable {
		get {
			if( UnityEngine.Debug.isDebugBuild ) return true ;
			else return false ;
		}
	}
	protected enum EAction {
		INIT_STORE,
		EVENTRY,
		PURCHASE,
		CONSUME,
		MAX,
	}
	/// <summary>
	/// BUSY is the first member, so it is the default value of every slot in m_actionStateList; a
	/// WAIT phase stays put until the subclass writes another state for its action.
	/// </summary>
	protected enum EActionState {
		BUSY,
		SUCCESS,
		ERROR,
		CANCEL,
	}
	/// <summary>
	/// One slot per EAction, indexed by its int value; MAX serves only as the slot count.
	/// </summary>
	private EActionState[] m_actionStateList = new EActionState[ (int)EAction.MAX ];
	protected void setActionState( EAction action , EActionState state ) {
		m_actionStateList[ (int)action ] = state ;
	}
	private EActionState getActionState( EAction action ) {
		return m_actionStateList[ (int)action ];
	}
	
	//===============================
	//BehaviourObj
	//===============================
	protected override string getObjName() {
		return "OBVEVIOStoreSystem";
	}
	protected override void createBehaviour() {
		setCallback( ECallbackType.START, Start  );
		setCallback( ECallbackType.UPDATE, Update );
		setCallback( ECallbackType.ON_ENABLE, OnEnable );
		setCallback( ECallbackType.ON_DISABLE, OnDisable );
	}
	public bool IsBusy() {
		return ( phase != EPhase.SLEEP );
	}
	public void RequestInit( string[] productIdList ) {
		m_ItemList = productIdList ;
		phase = EPhase.INIT_STORE ;
		Log("Platform = " + this.GetType());
	}
	/// <summary>
	/// Returns false without recording the product while a sequence is running; otherwise the
	/// purchase begins on the next Update.
	/// </summary>
	public bool RequestPurchase( string _productId ) {
		if( IsBusy() ) return false ;
		m_ProductId = _productId ;
		phase = EPhase.PURCHASE ;
		return true ;
	}
	public bool RequestUpdateBalance() {
		if( IsBusy() ) return false ;
		phase = EPhase.CHECKBALANCE ;
		return true ;
	}
	//===============================
	//コールバック
	//===============================
	private System.Action<string> m_callbackPurchaseSuccess ;
	public void SetCallbackPurchaseSuccess( System.Action<string> _func ) {
		m_callbackPurchaseSuccess = _func ;
	}
	/// <summary>
	/// Subclasses call this when the store reports a purchase, which comes before the account-add
	/// and consume steps.
	/// </summary>
	protected void CallPurchaseSuccess( string productId ) {
		if( m_callbackPurchaseSuccess != null ) m_callbackPurchaseSuccess( productId );
	}
	private System.Action<EPhase> m_callbackPhaseChange ;
	public void SetCallbackPhaseChange( System.Action<EPhase> _func ) {
		m_callbackPhaseChange = _func ;
	}
	private void CallbackPhaseChange( EPhase phase ) {
		if( m_callbackPhaseChange != null ) m_callbackPhaseChange( phase );
	}
	private System.Action m_callbackPurchaseComplete ;
	public void SetCallbackPurchaseComplete( System.Action _func ) {
		m_callbackPurchaseComplete = _func ;
	}
	private void CallbackPurchaseComplete() {
		if( m_callbackPurchaseComplete != null ) m_callbackPurchaseComplete();
	}
	protected void Log( string txt ) {
		if( logEnable ) UnityEngine.Debug.Log("#ObvevioStore# "+txt);
	}
	/// <summary>
	/// Set only after the last queued transaction is consumed, so the balance fetch that follows
	/// fires the purchase-complete callback; every error path clears it.
	/// </summary>
	private bool m_reqCallbackPurchaseComplete ;
	private RequsetCheckBalance m_netReqCheckBalance ;
	private RequsetAccountAdd m_netReqAccountAdd ;
	private ResponseAccountAdd m_AccountAddResult ;
	private string[] m_ItemList ;
	private string m_ProductId ;

	//===============================
	//トランザクション
	//===============================
	private System.Collections.Generic.List<object> m_TransactionList = new System.Collections.Generic.List<object>();
	protected void AddTransaction( object transaction ) {
		m_TransactionList.Add( transaction );
	}
	/// <summary>
	/// Wraps one queued transaction in a platform-specific account-add request that posts its
	/// details.
	/// </summary>
	protected abstract RequsetAccountAdd createRequsetAccountAdd( object transaction ) ;
	
	//===============================
	//ネットワーク処理クラス
	//===============================
	private class RequsetCheckBalance :  NetWorkObj {
		protected override string getURI() {
			return getBaseAddress() + "UserAccountItems/getBalanceApp";
		}
		protected override Network.ObjBase.IDeserializer createDeserializer() {
			return new Network.ObjBase.Deserializer<ResponseCheckBalance>( );
		}
		protected sealed override void createPostDataContents() {
			addPostData("user_id",App.Data.GetUserData().UserId);
			addPostData("game_id", Define.GameId);
			// The value comes from the singleton's targetType, for example "unity" for StoreUnity.
			addPostData("target", StoreSystem.instance.targetType() );
		}
		protected override bool error( ref bool bOpenWindow , ref bool bOpenSelectWindow , ref bool bRetry , int iResponseId ) {
			// エラー画面表示：リトライあり
			bOpenWindow = true ;
			bRetry = true ;
			return false ;
		}
	}
	// /UserAccountItems/getBalanceApp
	protected class ResponseCheckBalance {
		public int user_money ;		//	所持残高（例：コイン残高）
	}
	protected class RequsetAccountAdd :  NetWorkObj {
		protected override string getURI() {
			return getBaseAddress() + "UserAccountItems/accountAddItemApp";
		}
		protected override Network.ObjBase.IDeserializer createDeserializer() {
			return new Network.ObjBase.Deserializer<ResponseAccountAdd>( );
		}
		/// <summary>
		/// Sealed so that platform fields can only enter through createPostDataTransaction; those
		/// fields are added before the common user, game and tgt_type fields.
		/// </summary>
		protected sealed override void createPostDataContents() {
			createPostDataTransaction();
			addPostData("user_id",App.Data.GetUserData().UserId);
			addPostData("game_id", Define.GameId);
			addPostData("tgt_type", StoreSystem.instance.targetType() );
		}
		// Unity/GooglePlay/ApplePayごとにアイテム購入情報が異なる為
		protected virtual void createPostDataTransaction() {
		}
	}
	// /UserAccountItems/accountAddItemApp
	protected class ResponseAccountAdd {
		public string item_name ;		//	string	あり	アイテム名
	}
	protected virtual void start() {
	}
	protected virtual void onEnable() {
	}
	protected virtual void onDisable() {
	}
	private void OnEnable() {
		Log("call OnEnable()");
		onEnable();
	}
	private void OnDisable() {
		Log("call OnDisable()");
		onDisable();
	}
	private void Start() {
		start();
	}
	/// <summary>
	/// Runs one switch step per call, so each phase lasts at least one frame. Action phases call
	/// the subclass hook and move to WAIT, which polls getActionState until the state leaves BUSY.
	/// </summary>
	private void Update() {
		switch( phase ) {
			case EPhase.CHECKBALANCE :
				m_netReqCheckBalance = new RequsetCheckBalance();
				AppSystem.Control.EnQueueNetworkRequest( m_netReqCheckBalance );
				phase = EPhase.CHECKBALANCE_WAIT ;
			break ;
			case EPhase.CHECKBALANCE_WAIT :
				// Keeps polling on later frames until the queued request reports completion.
				if( m_netReqCheckBalance.IsEnd() == false ) break ;
				if( m_netReqCheckBalance.IsError() ) {
					Log("CHECKBALANCE error");
					phase = EPhase.CHECKBALANCE_ERROR ;
				} else {
					var resObj = m_netReqCheckBalance.GetResponseData<ResponseCheckBalance>();
					// レスポンス
					m_UserMoney = resObj.user_money ;
					phase = EPhase.CHECKBALANCE_END ;
				}
			break ;
			case EPhase.CHECKBALANCE_END :
				// Transactions added while the balance was being fetched are sent first; the
				// complete flag is cleared here and set again once that batch is consumed.
				if( 0 < m_TransactionList.Count ) {
					phase = EPhase.ACCOUNTADD ;
					Log("phase = "+phase);
					m_reqCallbackPurchaseComplete = false ;
				} else {
					// 課金した場合にコールバック
					if( m_reqCallbackPurchaseComplete ) {
						m_reqCallbackPurchaseComplete = false ;
						CallbackPurchaseComplete();
					}
					phase = EPhase.SLEEP ;
				}
			break ;
			case EPhase.CHECKBALANCE_ERROR :
				m_reqCallbackPurchaseComplete = false ;
				phase = EPhase.SLEEP ;
			break ;
			
			case EPhase.INIT_STORE :
				actionInitStore( StoreDefine.StoreKey );
				phase = EPhase.INIT_STORE_WAIT ;
			break ;
			case EPhase.INIT_STORE_WAIT :
				{
					var actionState = getActionState( EAction.INIT_STORE );
					if( actionState == EActionState.BUSY ) break ;
					
					if( actionState == EActionState.SUCCESS ) phase = EPhase.INIT_STORE_END ;
					else phase = EPhase.INIT_STORE_ERROR ;
				}
			break ;
			case EPhase.INIT_STORE_END :
				phase = EPhase.EVENTRY ;
			break ;
			case EPhase.INIT_STORE_ERROR :
				m_reqCallbackPurchaseComplete = false ;
				phase = EPhase.SLEEP ;
			break ;

			case EPhase.EVENTRY :
				actionEventry( m_ItemList );
				phase = EPhase.EVENTRY_WAIT ;
			break ;
			case EPhase.EVENTRY_WAIT :
				{
					var actionState = getActionState( EAction.EVENTRY );
					if( actionState == EActionState.BUSY ) break ;
					
					if( actionState == EActionState.SUCCESS ) phase = EPhase.EVENTRY_END ;
					else phase = EPhase.EVENTRY_ERROR ;
				}
			break ;
			case EPhase.EVENTRY_END :
				// Transactions already in the queue are credited first; otherwise init ends with a
				// balance fetch.
				if( 0 < m_TransactionList.Count ) phase = EPhase.ACCOUNTADD ;
				else phase = EPhase.CHECKBALANCE ;
			break ;
			case EPhase.EVENTRY_ERROR :
				m_reqCallbackPurchaseComplete = false ;
				phase = EPhase.SLEEP ;
			break ;

			case EPhase.PURCHASE :
				actionPurchase( m_ProductId );
				phase = EPhase.PURCHASE_WAIT ;
			break ;
			case EPhase.PURCHASE_WAIT :
				{
					var actionState = getActionState( EAction.PURCHASE );
					if( actionState == EActionState.BUSY ) break ;
					
					switch( actionState ) {
					case EActionState.SUCCESS : phase = EPhase.PURCHASE_END ; break ;
					case EActionState.CANCEL : phase = EPhase.PURCHASE_CANCEL ; break ;
					case EActionState.ERROR :
					default : phase = EPhase.PURCHASE_ERROR ; break ;
					}
				}
			break ;
			case EPhase.PURCHASE_END :
				// ACCOUNTADD reads m_TransactionList[0], so the subclass must have queued the
				// transaction with AddTransaction before reporting SUCCESS.
				phase = EPhase.ACCOUNTADD ;
			break ;
			case EPhase.PURCHASE_CANCEL :
				phase = EPhase.SLEEP ;
			break ;
			case EPhase.PURCHASE_ERROR :
				m_reqCallbackPurchaseComplete = false ;
				phase = EPhase.SLEEP ;
			break ;

			case EPhase.ACCOUNTADD :
				// Only the head is sent; later entries wait for further rounds through
				// CONSUME_END.
				m_netReqAccountAdd = createRequsetAccountAdd( m_TransactionList[ 0 ]);
				AppSystem.Control.EnQueueNetworkRequest( m_netReqAccountAdd );
				phase = EPhase.ACCOUNTADD_WAIT ;
				Log("phase = "+phase);
			break ;
			case EPhase.ACCOUNTADD_WAIT :
				if( m_netReqAccountAdd.IsEnd() == false ) break ;
				if( m_netReqAccountAdd.IsError() ) {
					phase = EPhase.ACCOUNTADD_ERROR ;
					Log("phase = "+phase+" : "+m_netReqAccountAdd.GetResponseId());
				} else {
					// Kept so that actionConsume receives the server's reply for this transaction.
					m_AccountAddResult = m_netReqAccountAdd.GetResponseData<ResponseAccountAdd>();
					phase = EPhase.ACCOUNTADD_END ;
					Log("phase = "+phase);
				}
			break ;
			case EPhase.ACCOUNTADD_END :
				phase = EPhase.CONSUME ;
				Log("phase = "+phase);
			break ;
			case EPhase.ACCOUNTADD_ERROR :
				// The transaction stays at the head of the queue, so the next init or purchase
				// sends it again.
				Log("phase = "+phase);
				// エラーのまま終了
				m_reqCallbackPurchaseComplete = false ;
				phase = EPhase.SLEEP ;
			break ;

			case EPhase.CONSUME :
				actionConsume( m_AccountAddResult );
				phase = EPhase.CONSUME_WAIT ;
				Log("phase = "+phase);
			break ;
			case EPhase.CONSUME_WAIT :
				{
					var actionState = getActionState( EAction.CONSUME );
					if( actionState == EActionState.BUSY ) break ;
					
					// 消費終了後にトランザクションを破棄する
					if( 0 < m_TransactionList.Count ) m_TransactionList.RemoveAt( 0 );
					
					// The removal above also happens on failure, so a transaction whose consume
					// failed is not sent again.
					if( actionState == EActionState.SUCCESS ) phase = EPhase.CONSUME_END ;
					else phase = EPhase.CONSUME_ERROR ;
				}
			break ;
			case EPhase.CONSUME_END :
				// Example: two queued transactions run ACCOUNTADD, CONSUME, ACCOUNTADD, CONSUME,
				// and then a single balance fetch.
				if( 0 < m_TransactionList.Count ) phase = EPhase.ACCOUNTADD ;
				else {
					// 課金結果をサーバから取得
					m_reqCallbackPurchaseComplete = true ;
					phase = EPhase.CHECKBALANCE ;
				}
				Log("phase = "+phase);
			break ;
			case EPhase.CONSUME_ERROR :
				Log("phase = "+phase);
				// エラーのまま終了
				m_reqCallbackPurchaseComplete = false ;
				phase = EPhase.SLEEP ;
			break ;
		}
	}
	//===============================
	//継承
	//===============================
	protected virtual void actionInitStore( string storeKey ) {}
	protected virtual void actionEventry( string[] productIdList ) {}
	protected virtual void actionPurchase( string productId ) {}
	protected virtual void actionConsume( ResponseAccountAdd resAccountAdd ) {}
}
}
