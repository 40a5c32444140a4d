/*
 * Holds one stock character entry: the shared `BaseChara` fields plus name, experience rate,
 * affection and awakening points, sale price, book id and status flags.
 */
namespace App.MyPage.Network
{
	namespace Chara
	{
		public class StockChara : App.MyPage.Network.BaseChara
		{
			/// <summary>キャラクター名</summary>
			public string name;
			///<summary>キャラ経験値</summary>
			public float exp_rate;
			///<summary>キャラ好感度</summary>
			public int love_pt;
			///<summary>キャラ覚醒度</summary>
			public int awake_pt;
			///<summary>キャラ売却額</summary>
			public int price;
			/// <summary>図鑑ID</summary>
			public int book_id;
			///<summary>キャラNewフラグ</summary>
			public bool new_f;
			///<summary>好感度試練</summary>
			public bool fav_f;
			///<summary>編成中フラグ</summary>
			public bool party_f;
			///<summary>ホーム中フラグ</summary>
			public bool home_f;
			///<summary>メインフラグ</summary>
			public bool main_f;
			///<summary>覚醒試練</summary>
			public bool evo_f;

			/// <summary>
			/// Has no comment of its own, unlike the fields above; it is an int count next to
			/// `evo_f`.
			/// </summary>
			public int evo_num;
		};
	}
}
