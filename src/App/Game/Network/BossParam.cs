using System;

namespace App.Game.Network
{
	//ボスパラメータ
	[Serializable]
	public class BossParam : BaseEnemyParam
	{
		/// <summary>
		/// Each entry is one spawn table: its calls wait itvl between them, and each call picks one
		/// element of data_list with chance proportional to its wt.
		/// </summary>
		[Serializable]
		public struct EnemyEntryTable
		{
			public Int32 atk_id; //登場攻撃ID
			public float itvl; //コールまでの間隔
			public float spd_rate; //速度の係数
			[Serializable]
			public struct Data
			{
				public Int32 wt; //重み
				public EnemyParam em; //エネミーパラメータ
			}
			public Data[] data_list; //攻撃wt
		}
		public EnemyEntryTable[] em_entry_list; //エントリーテーブル

		/// <summary>
		/// One entry per transformation; row_list holds the per-row attribute and attack, with
		/// atk_type read as an EAtkType value.
		/// </summary>
		[Serializable]
		public struct SChangeData
		{
			[Serializable]
			public struct SRowData
			{
				public enum EAtkType
				{
					NO_ATK,
					LONG_RANGE_ATK,
					ENEMY_FIRE,
				};
				public Int32 attr; //属性
				/// <summary>
				/// Stored as Int32 so it deserializes from a number; compare it against the
				/// EAtkType values by casting.
				/// </summary>
				public Int32 atk_type; //タイプ  無し 遠距離攻撃 召喚する
				public Int32 atk_id; //攻撃ID
			};
			public SRowData[] row_list; //行リスト
			public float itvl; //待機時間
			public int wait_tbl_id; //待機テーブルID
			public int wait_anim_no; //待機アニメ番号
			public int atk_anim_no; //攻撃アニメ番号
		}
		public SChangeData[] chng_data_list; //変身データリスト

		[Serializable]
		public struct SDropStarData
		{
			public Int32 attr; //属性
			public Int32 val; //個数
		}
		public SDropStarData[] drop_star_list; //ドロップ石リスト

		//過ごす時間からランダムに一定時間待機する
		[Serializable]
		public struct WaitTable
		{
			[Serializable]
			public struct Data
			{
				public Int32 wt; //重み
				public float sec; //秒
			}
			public Int32 wait_tbl_id;
			public Data[] data_list; //データ
		}
		public WaitTable[] wait_tbl_list; //待機テーブルリスト

		public int now_hp; //現在のHP
		public AtkParam[] atk_prm_list; //ずたいの攻撃
	}
}
