// Stand-in for the Google Play billing plug-in behind OBVEVIO.StoreSystem. Billing is a service
// that is not here: the store opens and lists its products, and every purchase answers unpaid
// (cancelled), so no transaction is ever sent to the server.
namespace OBVEVIO
{
	public class StoreGooglePlay : StoreSystem
	{
		public override string targetType() { return "googleplay"; }

		protected override RequsetAccountAdd createRequsetAccountAdd(object transaction) { return new RequsetAccountAdd(); }

		protected override void actionInitStore(string storeKey) { setActionState(EAction.INIT_STORE, EActionState.SUCCESS); }

		protected override void actionEventry(string[] productIdList) { setActionState(EAction.EVENTRY, EActionState.SUCCESS); }

		protected override void actionPurchase(string productId)
		{
			Log("purchase " + productId + ": unpaid");
			setActionState(EAction.PURCHASE, EActionState.CANCEL);
		}
	}
}
