/*
 * Plain data struct with party, quest, helper user and selection fields for starting a battle.
 */
namespace App.Game.Network
{
	public struct SBattleStart
	{
		public int sel_party_id;

		public long quest_id;

		public string help_user_id;

		public int sel_bp;
	}
}
