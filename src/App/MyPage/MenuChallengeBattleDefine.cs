/*
 * Names the challenge battle menu's cells by the generated SpriteStudioChallengeBattleDefine
 * animation constants, so menu code picks a cell through FrameMenu.ECell instead of a raw
 * animation number.
 */
namespace App.MyPage
{
	/// <summary>
	/// Cells (ssa files) of the challenge battle menu, as in SpriteStudioChallengeBattleDefine.
	/// </summary>
	public static class FrameMenu
	{
		public enum ECell
		{
			Discover = SpriteStudioChallengeBattleDefine.c_m_bg_boss_open_anime_1_ssa,
			Close = SpriteStudioChallengeBattleDefine.c_m_bg_boss_close_anime_1_ssa,
			EssentialSttack_Status = SpriteStudioChallengeBattleDefine.c_m_board_damage_anime_1_ssa,
			BattleRecord = SpriteStudioChallengeBattleDefine.c_m_board_record_anime_1_ssa,
			Monster_Statas = SpriteStudioChallengeBattleDefine.c_m_boss_status_anime_1_ssa,
			MonsterStasMask = SpriteStudioChallengeBattleDefine.c_m_boss_zokusei_anime_1_ssa,
			EssentialSttackMask = SpriteStudioChallengeBattleDefine.c_m_button_BP_anime_1_ssa,
			EssentialSttack_Head = SpriteStudioChallengeBattleDefine.c_m_pop_damage_anime_1_ssa,
		}
	}
}
