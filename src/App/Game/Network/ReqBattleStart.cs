/*
	ゲーム開始
*/
using Network;
using App.Game.Network;

namespace App.Game.Network
{
	/// <summary>
	/// Posts an SBattleStart as "start_data" to battle/startBattle and reads the reply as
	/// SBattleData.
	/// </summary>
	public class ReqBattleStart : ObjBase
	{
		SBattleStart m_StartData;
		public ReqBattleStart( SBattleStart startData )
		{
			m_StartData = startData;
		}
		
		protected override ObjBase.IDeserializer createDeserializer()
		{
			return new ObjBase.Deserializer<SBattleData>();
		}
		
		protected override void createPostDataContents()
		{
			addPostData("start_data",m_StartData);
		}
		
		protected override string getURI()
		{
			return getBaseAddress()+"battle/startBattle";
		}
	}
}
