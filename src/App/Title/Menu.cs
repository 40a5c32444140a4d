/*
 * Drives the title scene: a menu task can play a logo fade, then shows the title background with
 * two buttons and waits for a tap, a button press or a timeout. The menu task never changes scenes
 * itself. It calls the static Control helpers, which pass the names of Director's public methods
 * to Scene.Control.RunMethod. Director records the chosen scene and reports itself ended on its
 * next exec. Director creates a Data as its temporary data, and the menu casts the scene's
 * temporary data to Data to read DisplayLogo.
 */
using UnityEngine;
using System.Collections;

namespace App.Title
{
	/// <summary>
	/// メニュー.
	/// </summary>
	public class Menu : MenuObj
	{
		public Menu()
		{
		}

		protected override string getObjName()
		{
			return "Menu";
		}

		protected override void initialize()
		{
			// The whole title screen runs in this single BGTask.
			addMenuTask( new BGTask() );
		}

		private class BGTask : MenuBaseTask
		{
			/// <summary>
			/// LOGO_FADE_IN, LOGO and LOGO_FADE_OUT lead to TITLE, and TITLE and BUTTON_WAIT
			/// alternate while a button is held. WINDOW_WAIT has no case in exec and waits for
			/// closeWindow. END has no case, so the task does nothing once a transition is chosen.
			/// </summary>
			private enum EStep
			{
				LOGO_FADE_IN,
				LOGO,
				LOGO_FADE_OUT,
				TITLE,
				BUTTON_WAIT,
				WINDOW_WAIT,
				IDLE,
				END
			}

			/// <summary>
			/// Number of consecutive voice indexes, starting at EVoiceIndex.A and EVoiceIndex.C,
			/// that logo() and title() choose from at random.
			/// </summary>
			private const int c_m_iNumLogoVoice = 3;
			private const int c_m_iNumTitleVoice = 4;

			private const float c_m_fLogoFadeTime = 0.5f;
			private const float c_m_fLogoWaitTime = 1.0f;
			/// <summary>
			/// Seconds the title may sit untouched in TITLE before moving to the prologue.
			/// </summary>
			private const float c_m_fPrologueWaitTime = 142.0f;

			private const string c_m_OfficialHPUri = "http://official-site.example";

			/// <summary>
			/// Countdown shared by every timed step. Each step-entry method reloads it, and exec
			/// subtracts Time.deltaTime from it each frame.
			/// </summary>
			private float m_fWaitTime;

			private PartTask m_LogoTask;
			private PartTask m_BgTask;
			private ButtonTask m_DownLoadButtonTask;
			private ButtonTask m_InheritButtonTask;

			private EStep m_Step;

			public BGTask()
			{
			}

			protected override void initialize()
			{
				// Both part tasks start hidden, and startUp decides which one becomes visible.
				m_BgTask = (PartTask)getContentTask( (int)ELocaleType.BG );
				m_BgTask.SetActiveGameObject( false );
				m_BgTask.SetText( (int)EPartIndex.VERSION, string.Format( getMessage( (int)EMessageIndex.VERSION ), Define.Version ) );;

				getContentTask( (int)ELocaleType.COPYRIGHT ).SetParentGameObject( m_BgTask.GetPartGameObject( (int)EPartIndex.BOARD ), Vector3.zero );

				m_LogoTask = (PartTask)getContentTask( (int)ELocaleType.LOGO );
				m_LogoTask.SetActiveGameObject( false );

				// The buttons are built at run time and attached under the background's INHERIT
				// and DOWN_LOAD parts.
				m_InheritButtonTask = copyButton( m_BgTask.GetPartGameObject( (int)EPartIndex.INHERIT ), (int)EMessageIndex.INHERIT );
				m_DownLoadButtonTask = copyButton( m_BgTask.GetPartGameObject( (int)EPartIndex.DOWN_LOAD ), (int)EMessageIndex.DOWN_LOAD );
			}

			protected override void startUp()
			{
				// When DisplayLogo is true the logo sequence plays first; otherwise the title
				// appears at once.
				if( ( (Data)App.Data.GetSceneTemporaryData() ).DisplayLogo == true ){
					fadeInLogo();
				} else {
					title();
				}
			}

			protected override void exec()
			{
				switch( m_Step ){
				case EStep.LOGO_FADE_IN:
					// Alpha rises from 0 to 1 as the countdown falls. With a 0.5 s fade and 0.3 s
					// left, alpha is (0.5 - 0.3) / 0.5 = 0.4.
					m_LogoTask.SetColor( new Color(
						1.0f, 1.0f, 1.0f,
						1.0f * ( ( c_m_fLogoFadeTime - m_fWaitTime ) / c_m_fLogoFadeTime ) // α
					));

					m_fWaitTime -= Time.deltaTime;
					if( m_fWaitTime <= 0.0f ){
						logo();
					}
					break;
				case EStep.LOGO:
					// A tap skips the rest of the one-second logo wait.
					if( isPushKey( EInputKey.TAP ) == true ){
						fadeOutLogo();
					}

					m_fWaitTime -= Time.deltaTime;
					if( m_fWaitTime <= 0.0f ){
						fadeOutLogo();
					}
					break;
				case EStep.LOGO_FADE_OUT:
					// Alpha is the fraction of the fade still remaining, so 0.3 s left gives 0.6.
					// The last frame forces alpha to 0 because the countdown can end below zero.
					m_LogoTask.SetColor( new Color(
						1.0f, 1.0f, 1.0f,
						1.0f * ( m_fWaitTime / c_m_fLogoFadeTime ) // α
					));

					m_fWaitTime -= Time.deltaTime;
					if( m_fWaitTime <= 0.0f ){
						m_LogoTask.SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) );
						title();
					}
					break;
				case EStep.TITLE:
					// Touching either button only moves to BUTTON_WAIT, and the action waits for
					// the tap animation. The generic TAP is checked last, so a tap on a button
					// does not also start the login transition.
					if( m_DownLoadButtonTask.IsTouch() == true ){
						m_Step = EStep.BUTTON_WAIT;
					} else if( m_InheritButtonTask.IsTouch() == true ){
						m_Step = EStep.BUTTON_WAIT;
					} else if( isPushKey( EInputKey.TAP ) == true ){
						playSE( 101 );
						Control.TransitionLogin();

						m_Step = EStep.END;
					}

					// The countdown only runs in TITLE, so it pauses in BUTTON_WAIT and
					// WINDOW_WAIT. With no input for 142 s, the scene goes to the prologue.
					m_fWaitTime -= Time.deltaTime;
					if( m_fWaitTime < 0.0f ){
						Control.TransitionPrologue();
						m_Step = EStep.END;
					}
					break;
				case EStep.BUTTON_WAIT:
					// For download, this disables both buttons, fades to black above the menu and
					// opens a yes/no window whose answer arrives in closeWindow. For inherit, the
					// transition starts at once. If neither animation has fired and neither button
					// is still touched, the press was released, so the step returns to TITLE.
					if( m_DownLoadButtonTask.IsTapAnimation() == true ){
						m_DownLoadButtonTask.Disable();
						m_InheritButtonTask.Disable();

						App.Control.SetFadeData(
							SpriteStudio.Define.TopLayer,
							-2.0f * SpriteStudio.Define.ObjectSpace,
							0.6f,
							false
						);
						App.Control.FadeOut( Color.black );

						MenuCommonControl.OpenSelectWindow(
							getMessage( (int)EMessageIndex.DOWN_LOAD_CAUTION ),
							getMessage( (int)EMessageIndex.DOWN_LOAD_MESSAGE ),
							closeWindow
						);

						m_Step = EStep.WINDOW_WAIT;
					} else if( m_InheritButtonTask.IsTapAnimation() == true ){
						Control.TransitionInherit();

						m_Step = EStep.END;
					} else if( ( m_DownLoadButtonTask.IsTouch() == false ) && ( m_InheritButtonTask.IsTouch() == false ) ){
						m_Step = EStep.TITLE;
					}
					break;
				}
			}

			protected override int getLoadDataIndex()
			{
				return (int)ELoadData.CHARA;
			}

			/// <summary>
			/// Every content task is a PartTask whatever the animation index, which is what makes
			/// the PartTask casts in initialize valid.
			/// </summary>
			protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex )
			{
				return new PartTask();
			}

			private void fadeInLogo()
			{
				m_LogoTask.SetActiveGameObject( true );
				m_LogoTask.SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) );
				m_LogoTask.ForceUpdate();

				m_BgTask.SetActiveGameObject( false );

				m_fWaitTime = c_m_fLogoFadeTime;

				// The buttons stay disabled while the logo runs, so they cannot be pressed behind
				// it.
				m_DownLoadButtonTask.Disable();
				m_InheritButtonTask.Disable();

				m_Step = EStep.LOGO_FADE_IN;
			}

			private void logo()
			{
				// Random.Range with int bounds excludes the upper bound, so this picks A, A+1 or
				// A+2.
				playVoice( (int)EVoiceIndex.A + Random.Range( 0, c_m_iNumLogoVoice ) );
				m_LogoTask.SetColor( Color.white );

				m_fWaitTime = c_m_fLogoWaitTime;

				m_Step = EStep.LOGO;
			}

			private void fadeOutLogo()
			{
				// The fade-out always starts at full length, whether it was reached by a tap or by
				// the timeout.
				m_fWaitTime = c_m_fLogoFadeTime;

				m_Step = EStep.LOGO_FADE_OUT;
			}

			private void title()
			{
				m_LogoTask.SetActiveGameObject( false );
				m_BgTask.SetActiveGameObject( true );

				// Picks one of C to C+3, with endTitleCall passed to playVoice as the callback.
				playVoice( (int)EVoiceIndex.C + Random.Range( 0, c_m_iNumTitleVoice ), endTitleCall );

				m_DownLoadButtonTask.Enable();
				m_InheritButtonTask.Enable();

				// Each entry to the title through this method restarts the 142 s countdown.
				// closeWindow returns to TITLE without calling it, so the countdown resumes where
				// it paused.
				m_fWaitTime = c_m_fPrologueWaitTime;

				m_Step = EStep.TITLE;
			}

			/// <summary>
			/// Creates a MINT common button under the given part, registers it as a child task,
			/// initializes it, and then sets its label from the message table.
			/// </summary>
			private ButtonTask copyButton( GameObject parentGameObject, int iMessageIndex )
			{
				ButtonTask task = new ButtonTask();
				MenuCommonControl.CopyButton( task, parentGameObject.layer, ECommonButtonType.MINT );
				task.SetParentGameObject( parentGameObject, Vector3.zero );
				addTask( task );
				task.Initialize();
				task.SetText( getMessage( iMessageIndex ) );

				return task;
			}

			private void endTitleCall()
			{
				// Skips the BGM once a transition has been chosen, so the music does not start
				// while the scene is leaving.
				if( m_Step != EStep.END ){
					Control.PlayBGM();
				}
			}

			private void closeWindow( bool bSelect )
			{
				// Both branches undo the black FadeOut from BUTTON_WAIT. Yes starts the download
				// transition; no re-enables the buttons and goes back to TITLE.
				App.Control.FadeIn( Color.black );

				if( bSelect == true ){
					Control.TransitionDownLoad();
					m_Step = EStep.END;
				} else {
					m_DownLoadButtonTask.Enable();
					m_InheritButtonTask.Enable();
					m_Step = EStep.TITLE;
				}
			}

			/// <summary>
			/// パーツ.
			/// </summary>
			private class PartTask : MenuPartTask
			{
				public PartTask()
				{
				}

				/// <summary>
				/// The color is applied as an overwrite color, which is how the logo fades change
				/// its alpha.
				/// </summary>
				public void SetColor( Color color )
				{
					setOverWriteColor( color );
				}

				protected override void initialize()
				{
				}
			}

			/// <summary>
			/// ボタン.
			/// </summary>
			private class ButtonTask : CommonButtonTask
			{
				public ButtonTask()
				{
				}

				public void SetText( string str )
				{
					setText( (int)ECommonLabelIndex.LABEL_TEXT, str );
				}

				protected override void initialize()
				{
					base.initialize();

					// The icon and right-side labels of the common button are blanked, so only the
					// main label shows text.
					setText( (int)ECommonLabelIndex.ICON_TEXT, string.Empty );
					setText( (int)ECommonLabelIndex.RIGHT_SPECIAL_TEXT, string.Empty );
				}
			}
		}
	}

	/// <summary>
	/// StateMachineへのアクセス.
	/// </summary>
	public static class Control
	{
		/// <summary>
		/// Each string matches the name of a public method on Director, so renaming one side
		/// without the other breaks that call.
		/// </summary>
		public static void TransitionLogin()
		{
			Scene.Control.RunMethod( "TransitionLogin" );
		}

		public static void TransitionDownLoad()
		{
			Scene.Control.RunMethod( "TransitionDownLoad" );
		}

		public static void TransitionPrologue()
		{
			Scene.Control.RunMethod( "TransitionPrologue" );
		}

		public static void TransitionInherit()
		{
			Scene.Control.RunMethod( "TransitionInherit" );
		}

		public static void PlayBGM()
		{
			Scene.Control.RunMethod( "PlayTitleBGM" );
		}
	}

	/// <summary>
	/// StateMachine.
	/// </summary>
	public class Director : SceneBase
	{
		private enum EStep
		{
			ACTIVE,
			WAIT,
			END
		}

		/// <summary>
		/// Scene reported by getTransitionScene. It stays LOGIN until a Transition method changes
		/// it.
		/// </summary>
		private Define.ESceneKind m_TransitionScene;

		private EStep m_Step;

		public Director()
		{
		}

		/// <summary>
		/// Each Transition method only records the target and moves to WAIT. The scene switch
		/// follows through exec and IsEnd.
		/// </summary>
		public void TransitionLogin()
		{
			m_TransitionScene = Define.ESceneKind.LOGIN;

			m_Step = EStep.WAIT;
		}

		public void TransitionDownLoad()
		{
			m_TransitionScene = Define.ESceneKind.DOWNLOAD;

			m_Step = EStep.WAIT;
		}

		public void TransitionPrologue()
		{
			m_TransitionScene = Define.ESceneKind.PROLOGUE;

			m_Step = EStep.WAIT;
		}

		public void TransitionInherit()
		{
			m_TransitionScene = Define.ESceneKind.INHERIT;

			m_Step = EStep.WAIT;
		}

		public void PlayTitleBGM()
		{
			// Returns at once, because loading and playback run in a coroutine.
			setCoroutine( playBgm() );
		}

		public override bool IsEnd()
		{
			bool bResult = false;

			if( m_Step == EStep.END ){
				bResult = true;
			}

			return bResult;
		}

		protected override void initialize()
		{
			disableLoadIcon();

			m_TransitionScene = Define.ESceneKind.LOGIN;

			m_Step = EStep.ACTIVE;
		}

		protected override void exec()
		{
			switch( m_Step ){
			// Shows the loading icon except for prologue and inherit, then ends on the same frame.
			case EStep.WAIT:
				switch( m_TransitionScene ){
				case Define.ESceneKind.PROLOGUE:
				case Define.ESceneKind.INHERIT:
					// プロローグ・引き継ぎに遷移するときはローディングアイコンを表示しない.
					break;
				default:
					enableLoadIcon();
					break;
				}

				m_Step = EStep.END;
				break;
			}
		}

		protected override Scene.SpriteStudioMenu createRootMenu()
		{
			return new Menu();
		}

		protected override Define.ESceneKind getTransitionScene()
		{
			return m_TransitionScene;
		}

		protected override TemporaryData createTemporaryData()
		{
			return new Data();
		}

		private IEnumerator playBgm()
		{
			// Polls once per frame until the BGM category stops loading, then plays the title
			// track through UnLoopPlayBGM.
			loadResource( null, ResourceDefine.ECategory.BGM, (int)ResourceDefine.EIndexBGM.TITLE );
			while( isLoading( ResourceDefine.ECategory.BGM ) == true ){
				yield return null;
			}

			AppSystem.Control.UnLoopPlayBGM( (int)ResourceDefine.EIndexBGM.TITLE );
		}
	}
}
