/*
 * Request to dateEvent/useAPAndItem that adds no post data of its own.
 */
namespace App.Event.Network
{
	public class ReqUseAPAndItem : ObjBase
	{
		public ReqUseAPAndItem()
	    {
	
	    }
		
		protected override string getURI()
		{
			return getBaseAddress() + "dateEvent/useAPAndItem";
		}
	};

}
