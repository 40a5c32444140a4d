/*
 * Simulates a store with no external service: init, product registration and consume succeed at
 * once. A purchase creates a local transaction, which the base class then credits on the server
 * under the target type "unity".
 */
namespace OBVEVIO {
public class StoreUnity : StoreSystem {
	public StoreUnity() {
	}
	protected override RequsetAccountAdd createRequsetAccountAdd( object transaction ) {
		return new RequsetAccountAddUnity( (OBVEVIOUnityTransaction)transaction );
	}
	public override string targetType() {
		return "unity";
	}
	protected override void actionInitStore( string storeKey ) {
		setActionState( EAction.INIT_STORE , EActionState.SUCCESS );
	}
	protected override void actionEventry( string[] productIdList ) {
		setActionState( EAction.EVENTRY , EActionState.SUCCESS );
	}
	protected override void actionPurchase( string productId ) {
		OBVEVIOUnityTransaction transaction = new OBVEVIOUnityTransaction();
		// orderId is the local time text followed by a random integer from 0 to 999, for example
		// the time text then "42"; it is posted as tid and inside note.
		transaction.orderId = System.DateTime.Now.ToString() + UnityEngine.Random.Range( 0 , 1000 ).ToString();
		transaction.productId = productId ;
		// The transaction is queued before SUCCESS is set, which the base class's ACCOUNTADD phase
		// depends on.
		AddTransaction( transaction );
		CallPurchaseSuccess( productId );
		// 成功
		setActionState( EAction.PURCHASE , EActionState.SUCCESS );
	}
	protected override void actionConsume( ResponseAccountAdd resAccountAdd ) {
		setActionState( EAction.CONSUME , EActionState.SUCCESS );
	}
	//===============================
	// ネットワーク処理クラス
	//===============================
	private class OBVEVIOUnityTransaction {
		public string orderId ;
		public string productId ;
	}
	/// <summary>
	/// Posts the local order as the transaction fields, with item_name carrying the product id.
	/// </summary>
	private class RequsetAccountAddUnity : RequsetAccountAdd {
		private OBVEVIOUnityTransaction m_Transaction ;
		public RequsetAccountAddUnity( OBVEVIOUnityTransaction _transaction ) {
			m_Transaction = _transaction ;
		}
		protected override void createPostDataTransaction() {
			addPostData("tid", m_Transaction.orderId );
			addPostData("note", "buy:"+m_Transaction.orderId + " by unity");
			addPostData("item_name", m_Transaction.productId );
		}	
		protected override bool error( ref bool bOpenWindow , ref bool bOpenSelectWindow , ref bool bRetry , int iResponseId ) {
			// エラー画面表示：リトライあり
			bOpenWindow = true ;
			bRetry = true ;
			return false ;
		}
	}
}
}
