/*
 * Runs the user-creation scene: it waits for the root menu to end, then sets the low bit of the
 * user data flags, sends the flags in an update request, and finishes only when that request
 * reports success. The scene then moves to the download scene.
 */
namespace App.CreateUser
{
	public class Director : SceneBase
	{
		private enum EStep
		{
			IDLE = 0,
			TUTORIAL_END,
			COMMUNICATION,

			END,
		}

		private Menu	m_Menu;
		private EStep	m_Step;


		//=========================================================================
		// public:
		//=========================================================================
		public Director() : base() {}
		public override bool IsEnd(){ return ( m_Step == EStep.END ); }


		//=========================================================================
		// protected:
		//=========================================================================
		protected override Scene.SpriteStudioMenu createRootMenu()
		{
			return new Menu();
		}

		protected override void initialize()
		{
			m_Menu = (Menu)getRootMenu();
			m_Step = EStep.IDLE;
		}

		protected override void exec()
		{
			switch( m_Step )
			{
				// exec advances one step per call, so the flag update starts on the call after the
				// menu ends.
				case	EStep.IDLE:		// 待機。
					if( m_Menu.IsEnd() == true )
					{
						m_Step = EStep.TUTORIAL_END;
					}
					break;

				case	EStep.TUTORIAL_END:
					// OR-ing with 1 keeps the other flag bits, so if the flags were 6 the value
					// sent is 7.
					App.Data.GetUserData().Flag |= 1;
					// The Director's success method is passed in, and Communication's success
					// override calls it.
					requestNetwork< Communication >( new Communication( success, App.Data.GetUserData().Flag ) );
					// Moving on at once means the request is sent only once. No case handles
					// COMMUNICATION, so exec does nothing until the success callback sets END.
					m_Step = EStep.COMMUNICATION;
					break;
			}
		}

		protected override Define.ESceneKind getTransitionScene(){ return Define.ESceneKind.DOWNLOAD; }


		protected override TemporaryData createTemporaryData()
		{
			return new Data();
		}


		//=========================================================================
		// private:
		//=========================================================================
		private void success()
		{
			Partytrack.sendEvent( 45179 );
			m_Step = EStep.END;
		}

		private class Communication : App.Network.User.ReqUpdateUserFlgs
		{
			private System.Action	m_Callback;
			public Communication( System.Action callback, int iFlag ) : base( iFlag )
			{
				m_Callback = callback;
			}
			protected override void success(){ m_Callback(); }
		}
	}
}
