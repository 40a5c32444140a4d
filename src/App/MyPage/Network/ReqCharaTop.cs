/*
 * Requests the character top data from `mypageChara/getCharaTop` with no post parameters and
 * deserializes the reply into `SCharaTop`.
 */
namespace App.MyPage.Network
{
	namespace Chara
	{
		public class ReqCharaTop : ObjBase
		{
			/// <summary>
			/// HTTPリクエストに指定するURIを組み立て処理を記述するところ
			/// </summary>
			protected override string getURI()
			{
				return getBaseAddress() + "mypageChara/getCharaTop";
			}

			/// <summary>
			/// 受けとる構造体のデシリアライズ処理を生成。
			/// このまま持ち越して問題ないから。コピペするのでよろ。
			/// </summary>
			protected override IDeserializer createDeserializer()
			{
				return new Deserializer<SCharaTop>();
			}
		};
	}
}
