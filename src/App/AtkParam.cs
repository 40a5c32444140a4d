namespace App
{
	namespace Game
	{
		namespace Network
		{
			/// <summary>
			/// 攻撃パラメータ
			/// </summary>
			[System.Serializable]
			public class AtkParam
			{
				/// <summary>
				/// 攻撃の種類
				/// </summary>
				public enum EType
				{
					NONE,
					SHOT,
					DIRECT_ATK,
				}

				/// <summary>
				/// 攻撃範囲の種類
				/// </summary>
				public enum ERangeType
				{
					NONE,
					INFINITE,
					SHORT,
					MIDDLE,
					LONG,
				}

				/// <summary>
				/// Holds an EType value as an int.
				/// </summary>
				public int							type;						// 攻撃の種類
				/// <summary>
				/// The stored int matches ERangeType: 0 means the range is set separately.
				/// </summary>
				public int							rng;						// 攻撃範囲0=個別に入れる、1=無限大、2=短、3=中、4=長
				/// <summary>
				/// 0 selects the normal attack.
				/// </summary>
				public int							atk_id;						// どの攻撃方法を使う0=通常攻撃
				public int							pic_id;						// ピック画像番号
				public int							pow;						// 威力
				public int							attr;						// 属性
				public float						itvl;						// 攻撃間隔
				public float						spd_rate;					// 攻撃速度上昇率
			}
		}
	}
}
