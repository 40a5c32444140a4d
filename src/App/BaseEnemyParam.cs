namespace App
{
	namespace Game
	{
		namespace Network
		{
			/// <summary>
			/// 敵パラメータのベース
			/// </summary>
			[System.Serializable]
			public class BaseEnemyParam
			{
				/// <summary>
				/// ランク
				/// </summary>
				public enum EGrade
				{
					NONE,
					BRONZE,
					SILVER,
					GOLD,
					RAINBOW
				}

				/// <summary>
				/// 種別
				/// </summary>
				public enum EType
				{
					/// <summary>
					/// Starts at 1, so a type of 0 matches no kind.
					/// </summary>
					ZAKO = 1,
					SHOT_ZAKO,
					CAGE,
					BOSS,
				}

				/// <summary>
				/// Holds an EType value as an int, where 0 is not a defined kind.
				/// </summary>
				public int							type;						// 敵の種類。以下の値を使用
				/// <summary>
				/// Holds an EGrade value, where 0 is NONE.
				/// </summary>
				public int							grade;						// 敵のランク。以下の値を使用
				public int							em_id;						// 実際にどの敵が出るか
				public int							pic_id;						// ピク　ドロップする画像番号（鉱石の時しか使われない）
				public int							hp;							// HP
				public int							dmg;						// ダメージ
				public int							row_w;						// どのくらいのラインを埋めているか
                public int                          garo;
				public int							exp;						// 経験値
			}

			/// <summary>
			/// 敵パラメータ
			/// </summary>
			[System.Serializable]
			public class EnemyParam : BaseEnemyParam
			{
				public int							attr;						// 敵の属性 0～5
				/// <summary>
				/// Bit flags: each bit set to 1 marks one status ailment.
				/// </summary>
				public int							st_attr;					// ビット。敵の状態異常をビットで表現。[ 0 or 1 ]
				public int							star;						// 初期獲得ユーザ経験値
				public AtkParam						atk_prm;					// 攻撃種別パラメータ
			}
		}
	}
}
