/*
 * Data shapes for the getEvolutionInfo reply: CharaEvolutionInfo holds the base chara, an array of
 * EvoChara targets and a garo value, and each EvoChara lists its key_memory entries.
 */
namespace App.MyPage.Network.Chara
{
	public class EvoBaseChara
	{
		public int chara_id;
		public int lv;
		public int pic_id;
		public int rarity;
		public int attr_id;
		public int love_pt;
		public int star_1;
		public int star_2;
		public int star_3;
		public int star_4;
		public int star_5;
	}

	public class KeyMemory
	{
		/// <summary>
		/// Numbers its members 0, 1 and 2; status below is a plain int, so nothing in this class
		/// ties it to the enum.
		/// </summary>
		public enum EStatus : int {
			NOT_OPEEN=0,
			NOT_CLEAR,
			CLEAR,
		}
		
		public long quest_id;
		public int status;
		
	}

	public class EvoChara
	{
		public int chara_id;
		public int pic_id;
		public int rarity;
		public int attr_id;
		public int init_hp;
		public int init_atk;
		public SSkill skill;
		public int evo_garo;
		public int evo_love_pt;
		public int evo_star_1;
		public int evo_star_2;
		public int evo_star_3;
		public int evo_star_4;
		public int evo_star_5;

		public KeyMemory[] key_memory;
		public bool is_same_party;
		public bool is_awake_max;

	}

	public class CharaEvolutionInfo
	{
		public EvoBaseChara base_chara;
		public EvoChara[] evo_chara_list;
		public int garo;
	}
}
