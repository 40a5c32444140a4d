/*
 * Defines the character detail payloads and the request that fetches them. `ReqGetCharaDetails`
 * posts one `chara_id` to `mypageChara/getCharaDetails` and deserializes the reply as
 * `FullCharaDetails`, which extends `CharaDetails` with affection, flags, a profile and a star
 * list.
 */
namespace App.MyPage.Network
{
	namespace Chara
	{
		public class ExtraData
		{
			/// <summary>
			/// The target kinds are declared here, while `tgt_type` below is kept as a plain int.
			/// </summary>
			public enum ETarget
			{
				OTHER	= 0,
				BATTLE	= 1,
				CHARA	= 2,
			};
			public struct SEffect
			{
				public float val_1;
				public float val_2;
				public int type;
			};
			public int start_time;
			public int end_time;
			public int tgt_type;
			public string[] tgt_text_list;
			/// <summary>
			/// One entry per effect, each with two float values and an int type.
			/// </summary>
			public SEffect[] eff_list;

		};

		public class CharaDetails : App.MyPage.Network.BaseChara
		{
			public App.MyPage.Network.SSkill skill;
			public float exp_rate; //<キャラ経験値（0.0 ～ 1.0）
			public int need_exp; //<次のレベルアップに必要な経験値
			public int awake_hp; //<覚醒HP
			public int awake_atk; //<覚醒ATK
			public int awake_pt; //<覚醒率
			public int max_lv; //<最大レベル
			public int max_awake_pt; //<最大覚醒率
			public ExtraData	extra_data; //<追加効果
		};

		public class FullCharaDetails : CharaDetails
		{
			public int love_pt; //<好感度
			public App.MyPage.Network.SDateEventCondition date_condition;	//デートイベント発生条件
			public bool fav_f; //<好感度試練
			public bool home_f; //<ホーム中
			public bool main_f; //<メインキャラフラグ
			public bool evo_f;
			public App.MyPage.Network.Chara.SCharaProfile profile;	///<キャラプロフィール
			public int[]	star_list;
		};

		public class ReqGetCharaDetails : ObjBase
		{
			public ReqGetCharaDetails(int chara_id)
			{
				// The id is kept until `createPostDataContents` adds it as the `chara_id`
				// parameter.
				m_CharaId = chara_id;
			}

			/// <summary>
			/// HTTPリクエストに指定するバラメータを生成しているところ。
			/// </summary>
			protected override void createPostDataContents()
			{
				addPostData("chara_id", m_CharaId);//addPostData(name, value) でバラメータ指定
			}

			/// <summary>
			/// 受けとる構造体のデシリアライズ処理を生成。
			/// このまま持ち越して問題ないから。コピペするのでよろ。
			/// </summary>
			protected override IDeserializer createDeserializer()
			{
				return new Deserializer<FullCharaDetails>();
			}

			/// <summary>
			/// HTTPリクエストに指定するURIを組み立て処理を記述するところ
			/// </summary>
			protected override string getURI()
			{
				return getBaseAddress() + "mypageChara/getCharaDetails";
			}

			// Data
			private int m_CharaId;
		};
	}
}
