/*
 * Introduces a character in battle. The constructor requests the battle character message resource
 * with index 0 through the supplied loader, and IsEnd reports true once the step reaches END.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using AppSystem;

using Network = App.Game.Network;

namespace App
{
namespace Game
{
public partial class Menu
{
	private partial class Chara
	{
		// 紹介
		private partial class IntroductionTask : MenuBaseTask
		{
			private CharaTask						m_Chara;
			private bool							m_bFriendBonus;
			private bool							m_bBirthdayBonus;
			private bool							m_bSpecialBonus;
			private List<EffectTask>				m_FriendBonusList;
			private List<EffectTask>				m_BirthdayBonusList;
			private List<EffectTask>				m_SpecialBonusList;

			private EStep							m_Step;
			private int								m_iCharaId;

			private CharaMessageManager	m_MessageManager;



			/// <summary>
			/// loadSuccess is passed as the callback that receives the loaded object.
			/// </summary>
			public IntroductionTask( Action<ResourceLoadSuccessCallback, ResourceDefine.ECategory, int> loadResourceFunction )
			{
				loadResourceFunction( loadSuccess, ResourceDefine.ECategory.BATTLECHARAMESSAGE, 0 );
			}

			public override bool IsEnd()
			{
				return ( m_Step == EStep.END ) ? true : false;
			}
		}
	}
}

}
}
