/*
 * Serializable record of an extra character effect: a type holding an EType value, the target
 * character ID, and a value.
 */
namespace App
{
	namespace Game
	{
		namespace Network
		{
			/// <summary>
			/// 追加キャラパラメータ
			/// </summary>
			[System.Serializable]
			public class ExtraCharaData
			{
				public enum EType
				{
					NONE,
					LOVE_UP,
				}

				public int							type;						// 種類。一旦、好意度上昇
				public int							tgt_chara_id;				// どのキャラが追加対象か
				public int							val;
			}
		}
	}
}
