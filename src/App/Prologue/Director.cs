using SpriteStudio;

namespace App.Prologue
{
	/// <summary>
	/// シーンの進行
	/// </summary>
	public class Director : SceneBase
	{
		#region Step
		// 状態
		private enum EStep
		{
			ACTIVE,
			END
		} // enum EStep

		private EStep m_Step = EStep.ACTIVE;
		#endregion

		public override bool IsEnd(){ return m_Step == EStep.END; }

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void initialize()
		{
			// ロードアイコンを出さない
			this.disableLoadIcon();
			
			m_Step = EStep.ACTIVE;
		} // initialize()

		/// <summary>
		/// 実行処理
		/// </summary>
		protected override void exec()
		{
			switch(m_Step)
			{
			case EStep.ACTIVE:
				{
					// The scene ends as soon as the root menu's task ends.
					Menu menu = (Menu)getRootMenu();
					if(menu.IsEnd() == true)
					{
						// The load icon, turned off in initialize, is turned back on only when a
						// next scene is set.
						if(((Data)App.Data.GetSceneTemporaryData()).GetTransitionScene() != Define.ESceneKind.NONE)
						{
							enableLoadIcon();
						}

						m_Step = EStep.END;
					}
				}
				break;
			}
		} // exec()

		/// <summary>
		/// ルートメニュークラスの作成
		/// </summary>
		protected override Scene.SpriteStudioMenu createRootMenu()
		{
			return new Menu();
		} // createRootMenu()

		/// <summary>
		/// 遷移先のシーンの取得
		/// </summary>
		protected override Define.ESceneKind getTransitionScene()
		{ 
			// Reads the same temporary data object that createTemporaryData creates.
			return ((Data)App.Data.GetSceneTemporaryData()).GetTransitionScene();
		} // getTransitionScene()

		/// <summary>
		/// 仮データクラスを作成
		/// </summary>
		protected override TemporaryData createTemporaryData()
		{
			return new Data();
		} // createTemporaryData()
	}
}
