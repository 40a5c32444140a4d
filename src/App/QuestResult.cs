/*
 * Quest and gacha result payloads. Each SResultChara reports the love points held and gained, the
 * stars gained per attribute, and an array of level entries with HP, attack and experience.
 * SResultGacha describes a draw: its id, first-draw flag, campaign, cost and explanation, plus the
 * character obtained with its initial stats and skill.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace QuestResult
			{
				public struct SCharaLvData
				{
					public int lv;
					public int hp;
					public int atk;
					public int exp;
					public int next_exp;
				}

				public struct SResultChara
				{
					public int chara_id;
					public int love_pt;
					public int get_love_pt;
					public SResultStar[] get_star_list;
					public SCharaLvData[] lv_list;
				}

				public struct SResultGacha
				{
					public int gacha_id;
					public bool is_first; 
					public int campaign_id;	
					public int cost;
					public SResultGachaChara chara;
					public string explain;
				}

				public struct SResultGachaChara
				{
					public int chara_id;	
					public int pic_id;	
					public int rarity;		
					public int attr_id;	
					public int init_hp;	
					public int init_atk;	
					public SSkill skill;		
				}

				public struct SResultStar
				{
					public int attr;
					public int get_val;
				}
			}
		}
	}
}
