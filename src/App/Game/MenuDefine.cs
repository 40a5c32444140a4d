/*
 * Names the battle menu's resource, animation, part, message and sound numbers, each taken from
 * generated SpriteStudio, resource or message define constants. The two aliases shorten the
 * generated tutorial and menu define classes. Tutorial, UI and the player unit read these nested
 * tables instead of raw numbers.
 */
using TutorialSs = SpriteStudioTutorialDefine;
using UISs = SpriteStudioMenuDefine;

namespace App.Game
{
	public partial class Menu : MenuObj
	{
		/// <summary>
		/// メニューデータ (ResourceDefine.ECategory.MENU key).
		/// </summary>
		private enum ResourceIndex
		{
			/// <summary>
			/// Each value is an EIndexMenu entry cast to int, so the menu resources are looked up
			/// by this enum's value.
			/// </summary>
			UI			= (int)ResourceDefine.EIndexMenu.GAME_UI,
			TUTORIAL	= (int)ResourceDefine.EIndexMenu.TUTORIAL,
		}

		private partial class Tutorial : MenuObj
		{
			/// <summary>
			/// チュートリアルのアニメーション(ssa)とパーツ番号.
			/// </summary>
			private static class AnimationIndex
			{
				/// <summary>
				/// As const ints these go straight to int parameters, while the nested enums below
				/// need a cast.
				/// </summary>
				public const int WINDOW			= TutorialSs.c_m_window_tutorial_anime_1_ssa;
				public const int CHARA			= TutorialSs.c_m_risa_anime_1_ssa;
				public const int INFO			= TutorialSs.c_m_yubi_battle_anime_1_ssa;
				public const int CURSOR			= TutorialSs.c_m_yubi_cursor_anime_1_ssa;
				public const int CURSOR_NULL	= TutorialSs.c_m_yubi_null_anime_1_ssa;

				public enum WINDOW_PARTS
				{
					title	= TutorialSs.window_tutorial_anime_1_ssa.c_m_text_title,
					/// <summary>
					/// Both back parts map onto null text parts of the window animation.
					/// </summary>
					back00	= TutorialSs.window_tutorial_anime_1_ssa.c_m_text_null,
					back01	= TutorialSs.window_tutorial_anime_1_ssa.c_m_text_null2,
					button	= TutorialSs.window_tutorial_anime_1_ssa.c_m_button_green,
					chara	= TutorialSs.window_tutorial_anime_1_ssa.c_m_risa,
				}

				// ウィンドウ番号 n は frameIn + n * 2 / frameOut + n * 2.
				public enum WINDOW_ANIMATION
				{
					/// <summary>
					/// Only window 0 is named, so other windows are reached by offset: window 3
					/// plays frameIn + 6 to enter and frameOut + 6 to leave.
					/// </summary>
					frameIn		= TutorialSs.window_tutorial_anime_1_ssa.c_m_battleframein00,
					frameOut	= TutorialSs.window_tutorial_anime_1_ssa.c_m_battleframeout00,
				}
			}
		}

		private partial class UI : MenuObj
		{
			/// <summary>
			/// バトルUIのアニメーション(ssa)とパーツ番号.
			/// </summary>
			private static class AnimationIndex
			{
				/// <summary>
				/// PART is the menu_base animation, and PART_PARTS lists part numbers inside it.
				/// </summary>
				public const int PART				= UISs.c_m_menu_base_ssa;
				public const int GAMEOVER			= UISs.c_m_failed_in_ssa;
				public const int CLEAR				= UISs.c_m_succeed_in_ssa;
				public const int INVIND_DAMAGE		= UISs.c_m_popup_Number_ssa;
				public const int COMBO				= UISs.c_m_combo_number_anime_1_ssa;
				public const int COMMON				= UISs.c_m_game_null_ssa;
				public const int COMBO_TEXT			= UISs.c_m_combo_text_anime_1_ssa;
				public const int SKILL				= UISs.c_m_skill_text_anime_1_ssa;
				public const int COIN_UP_EFFECT		= UISs.c_m_coin_effect_anime_1_ssa;
				public const int CLOCK				= UISs.c_m_TimeStop_anime_1_ssa;
				public const int PAUSE_WINDOW		= UISs.c_m_pause_board_anime_1_ssa;
				public const int PAUSE_WINDOW_GAUGE	= UISs.c_m_skl_gauge_anime_1_ssa;
				public const int PAUSE_WINDOW_CURSOR	= UISs.c_m_cursor_face_anime_1_ssa;
				public const int PAUSE_WINDOW_BOARD	= UISs.c_m_frame_face_anime_1_ssa;
				public const int ARROW				= UISs.c_m_slide_mark_anime_1_ssa;
				public const int CHALLENGE_GAMEOVER	= UISs.c_m_boss_failed_in_ssa;
				public const int CHALLENGE_CLEAR	= UISs.c_m_boss_succeed_in_ssa;

				public enum PART_PARTS
				{
					coin	= UISs.menu_base_ssa.c_m_coin,
					heart	= UISs.menu_base_ssa.c_m_game_mark,
					skill	= UISs.menu_base_ssa.c_m_skill_text,
					clock	= UISs.menu_base_ssa.c_m_TimeStop,
					tapme	= UISs.menu_base_ssa.c_m_slide_mark,
				}

				public enum COMMON_PARTS
				{
					/// <summary>
					/// A to C map onto the three numbered chara nulls and D onto the substitute
					/// null, while the enemy entries map onto the three enemy nulls.
					/// </summary>
					boardRoot_PositionA				= UISs.game_null_ssa.c_m_charaS_null_1,
					boardRoot_PositionB				= UISs.game_null_ssa.c_m_charaS_null_2,
					boardRoot_PositionC				= UISs.game_null_ssa.c_m_charaS_null_3,
					boardRoot_PositionD				= UISs.game_null_ssa.c_m_substitute_null,
					boardRoot_CharaPositionNumber	= UISs.game_null_ssa.c_m_frame_null,
					boardRoot_EnemyPositionA		= UISs.game_null_ssa.c_m_enemy_null_1,
					boardRoot_EnemyPositionB		= UISs.game_null_ssa.c_m_enemy_null_2,
					boardRoot_EnemyPositionC		= UISs.game_null_ssa.c_m_enemy_null_3,
				}

				public enum ARROW_PARTS
				{
					/// <summary>
					/// rigthTap is spelled this way in every use, so renaming it touches each
					/// caller.
					/// </summary>
					leftTap		= UISs.slide_mark_anime_1_ssa.c_m_slide_mark_L,
					rigthTap	= UISs.slide_mark_anime_1_ssa.c_m_slide_mark_R,
				}

				public enum SKILL_ANIMATION
				{
					/// <summary>
					/// One skill text animation per entry, chosen by the skill being shown.
					/// </summary>
					recovery		= UISs.skill_text_anime_1_ssa.c_m_cure,
					allAttack		= UISs.skill_text_anime_1_ssa.c_m_allattack,
					gameStop		= UISs.skill_text_anime_1_ssa.c_m_stop,
					defenceDown		= UISs.skill_text_anime_1_ssa.c_m_resist,
					offenceUp		= UISs.skill_text_anime_1_ssa.c_m_enchant,
					chargeUp		= UISs.skill_text_anime_1_ssa.c_m_chargespeed,
					garooUp			= UISs.skill_text_anime_1_ssa.c_m_coinup,
					drain			= UISs.skill_text_anime_1_ssa.c_m_drain,
					resuscitation	= UISs.skill_text_anime_1_ssa.c_m_revive,
					penetration		= UISs.skill_text_anime_1_ssa.c_m_penetration,
					hitStop			= UISs.skill_text_anime_1_ssa.c_m_hitstop,
					reloadUp		= UISs.skill_text_anime_1_ssa.c_m_reloadup,
					sueprArmor		= UISs.skill_text_anime_1_ssa.c_m_superarmor,
				}
			}

			/// <summary>
			/// menu_base のパーツ/アニメーション番号.
			/// </summary>
			private static class PartsAnimationIndex
			{
				/// <summary>
				/// Holds menu_base animation numbers (loop and the combo frame in/out) and part
				/// numbers (coin text and enemy count) together, so each value must be used with
				/// the matching call.
				/// </summary>
				public const int iidle_00			= UISs.menu_base_ssa.c_m_loop;
				public const int comboFrameIn		= UISs.menu_base_ssa.c_m_comboframein;
				public const int comboFrameOut		= UISs.menu_base_ssa.c_m_comboframeout;
				public const int coin_element_1		= UISs.menu_base_ssa.c_m_text;
				public const int numEnemy_element_1	= UISs.menu_base_ssa.c_m_emy_number;
			}

			/// <summary>
			/// pause_board のパーツ/アニメーション番号.
			/// </summary>
			private static class PartWindowsPartsAnimationIndex
			{
				/// <summary>
				/// frameIn and frameOut are animations of the pause board, and the rest are parts
				/// on it.
				/// </summary>
				public const int frameIn		= UISs.pause_board_anime_1_ssa.c_m_framein;
				public const int frameOut		= UISs.pause_board_anime_1_ssa.c_m_frameout;
				public const int closeTap		= UISs.pause_board_anime_1_ssa.c_m_menu_button;
				public const int gauge			= UISs.pause_board_anime_1_ssa.c_m_skl_gauge;
				public const int gauge_text		= UISs.pause_board_anime_1_ssa.c_m_skl_speed;
				public const int button			= UISs.pause_board_anime_1_ssa.c_m_button_red;
				public const int text_exp		= UISs.pause_board_anime_1_ssa.c_m_text_pause1;
				public const int board_icon_000	= UISs.pause_board_anime_1_ssa.c_m_frame_face1;
			}

			/// <summary>
			/// ポーズウィンドウのメッセージ番号 (scene message 4).
			/// </summary>
			private enum MessageNumber
			{
				/// <summary>
				/// Pause window messages, each an EGame message cast to int.
				/// </summary>
				TITLE	= (int)MessageDefine.EGame.WINDOW004,
				RESIGN	= (int)MessageDefine.EGame.WINDOW005,
				EXP		= (int)MessageDefine.EGame.WINDOW006,
			}

			/// <summary>
			/// バトルUIのサウンド.
			/// </summary>
			private static class Sound
			{
				/// <summary>
				/// Each sound kind has one entry wrapping a resource index, so playing it needs the
				/// enum cast back to int.
				/// </summary>
				public enum SE { MENU = (int)ResourceDefine.EIndexSE.DECISION }
				public enum JINGLE { CLEAR = (int)ResourceDefine.EIndexJingle.VICTORY }
				public enum VOICE { CLEAR = (int)ResourceDefine.EIndexVoice.GAME_CLEAR }
			}
		}

		private partial class Chara : MenuObj
		{
			private partial class PlayerChief : Chief
			{
				private partial class Player : Unit
				{
					/// <summary>
					/// スキル演出のデータ (ResourceDefine.ECategory.EFFECT key).
					/// </summary>
					private enum EffectSs
					{
						/// <summary>
						/// The EFFECT category resource that holds the skill effects.
						/// </summary>
						SKILL_EFFECT = (int)ResourceDefine.EIndexEffect.EFFECT000,
					}

					/// <summary>
					/// EFFECT000 のスキル演出のアニメーション番号 (0-7 と 10-12 は他の演出が使う).
					/// </summary>
					private enum EffectAnimation
					{
						/// <summary>
						/// Unlike the rest of the file these are literal numbers, so they must be
						/// changed by hand if the animation order in EFFECT000 changes.
						/// </summary>
						SKILL_INVOCATION	= 8,
						SKILL				= 9,
						POWERUP				= 13,
					}
				}
			}
		}
	}
}
