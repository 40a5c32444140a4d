/*
	AP、アイテム使用
*/
using Network;
using App.Game.Network;

namespace App.Game.Network
{
	/// <summary>
	/// Posts to battle/useAPAndItem without overriding post data or the deserializer.
	/// </summary>
	public class ReqUseAPAndItem : ObjBase
	{
		public ReqUseAPAndItem()
		{
		}
		protected override string getURI()
		{
			return getBaseAddress()+"battle/useAPAndItem";
		}
	}
}
