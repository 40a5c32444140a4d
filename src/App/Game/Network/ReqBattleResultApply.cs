/*
 * ApplyBattleData bundles one battle's outcome: a status holding an EStatus value, experience,
 * money, per-character results, the helper character, boss data and cage grades.
 * ReqBattleResultApply keeps that object and posts it as "battle_data" to battle/applyResult.
 */
using System;
using System.Collections.Generic;
using Network;
using App.Game.Network;


namespace App.Game.Network
{
	public class ApplyBattleData
	{
		/// <summary>
		/// Numeric values for the status field, which stores them as a plain Int32.
		/// </summary>
		public enum EStatus
		{
			WIN    = 0,  // 勝利
			LOSE   = 1,  // 敗北
			ESCAPE = 2,  // 逃げた
		}
        //ステータス
        public Int32 status;
        //ゲットEXP
        public Int32 get_exp;
		//ゲットG
		public Int32 get_garo;
		
		/// <summary>
		/// Both lists start empty rather than null, so a battle with no entries still posts empty
		/// lists.
		/// </summary>
		public List<CharaReqData> apply_chara_list = new List<CharaReqData>();
		public CharaReqData help_chara;
		public SBossData boss_data;
		//檻
		public List<App.Game.Network.SKillCage> kill_cage_grade_list = new List<App.Game.Network.SKillCage>();
		
	}
	// レベルアップ時のキャラクタ情報
	public class CharaReqData
	{
		public Int32 chara_id;
		public Int32 love_pt;
		public List<SStar> star_list = new List<SStar>();
	}

	public class ReqBattleResultApply : ObjBase
	{
		ApplyBattleData m_BattleData;
		public ReqBattleResultApply( ApplyBattleData battleData )
		{
			m_BattleData = battleData;
		}

		//リクエストデータ
		protected override void createPostDataContents()
		{
			addPostData("battle_data",m_BattleData);
		}
		//URI
		protected override string getURI()
		{
			return getBaseAddress()+"battle/applyResult";
		}
	}
}
