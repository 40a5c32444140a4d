/*
 * Handoff and temporary data for the title scene. Title.AcceptData carries no fields.
 * Data.DisplayLogo starts true and is cleared whenever handoff data is applied, whatever its
 * contents. getAcceptData builds handoffs only for DOWNLOAD and PROLOGUE; other kinds get null.
 */
using UnityEngine;

namespace App
{
	namespace Title
	{
		// 遷移先のデータ
		public class AcceptData : SceneAcceptData
		{
			//. メソッド
			public AcceptData()
			{
			}
		}
		public class Data : TemporaryData
		{
			//. メンバ変数
			private bool m_bDisplayLogo = true;

			//. メソッド
			public bool DisplayLogo
			{
				get{ return m_bDisplayLogo; }
				set{ m_bDisplayLogo = value; }
			}
			// TemporaryData
			// 遷移先のシーンの受渡しシーンを返す.
			protected override SceneAcceptData getAcceptData( Define.ESceneKind kind )
			{
				SceneAcceptData acceptData	= null;
				switch( kind )
				{
				case Define.ESceneKind.DOWNLOAD:
					// Names TITLE as the scene to return to after downloading, and passes 1 as the
					// final int argument.
					acceptData	= new DownLoad.AcceptData(
						true,
						Define.ESceneKind.TITLE,
						false, false, false,
						1 );
					break;
				case Define.ESceneKind.PROLOGUE:
					// The prologue returns to TITLE with the tutorial flag false.
					acceptData	= new Prologue.AcceptData(
						Define.ESceneKind.TITLE, false );
					break;
				}
				return acceptData;
			}
			// このシーンの受渡しデータを設定する.
			protected override void setAcceptData( SceneAcceptData data )
			{
				m_bDisplayLogo	= false;
			}
		}
	}
}
