/*
 * Requests the challenge battle top data from `mypageChallengeBattle/top` into `STopData`. The
 * deserializer types are named through `global::Network`, because inside this namespace a plain
 * `Network` would resolve to `App.MyPage.Network`.
 */
namespace App.MyPage.Network
{
	namespace ChallengeBattle
	{
		public class ReqTopData : ObjBase
		{
			/// <summary>
			/// 受けとる構造体のデシリアライズ処理を生成。
			/// このまま持ち越して問題ないから。コピペするのでよろ。
			/// </summary>
			protected override global::Network.ObjBase.IDeserializer createDeserializer()
			{
				return new global::Network.ObjBase.Deserializer<STopData>();
			}

			/// <summary>
			/// HTTPリクエストに指定するURIを組み立て処理を記述するところ
			/// </summary>
			protected override string getURI()
			{
				return getBaseAddress() + "mypageChallengeBattle/top";
			}
		}
	}
}
