namespace App.MyPage.Network
{
	namespace ChallengeBattle
	{
		//-------------------------------------------------------------
		/// <summary>
		/// 進行状況
		/// </summary>
		//-------------------------------------------------------------
		public class Progress
		{
			public int				kill_num;			// 現在倒したボス体数
			public int				rank;				// 順位
			public KillReward		next_reward;		// 次の撃退報酬情報
			/// <summary>
			/// The number of boss kills needed for next_reward.
			/// </summary>
			public int				reward_need_kill;	// 次の撃退報酬ボス体数	
			public DispBoss			disp_boss;			// 表示ボスデータ
		};

		//-------------------------------------------------------------
		/// <summary>
		/// 撃破報酬情報
		/// </summary>
		//-------------------------------------------------------------
		public class KillReward
		{
			public string			name;				// 名前
			public int				num;				// 個数
		};

		//-------------------------------------------------------------
		/// <summary>
		/// 表示ボスデータ
		/// </summary>
		//-------------------------------------------------------------
		public class DispBoss
		{
			public int				attr_bit;			// 属性
			public int				pic_id;				// 画像アイコン
			public int				lv;					// レベル
			public string			name;				// 名前
			public int				hp;					// HP
			/// <summary>
			/// prev_hp is kept next to hp, which lets the change in HP since the last update be
			/// shown.
			/// </summary>
			public int				prev_hp;			// 前回のHP
			public int				max_hp;				// 最大HP
		};
	}
}
