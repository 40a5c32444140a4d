/*
 * Collects the numbers the MyPage character menus use: message numbers, resource indexes, and
 * SpriteStudio animation and part numbers, each cast from generated defines into private enums
 * nested in the class that uses them. CommonFrameTask adds two small overloads that turn its enums
 * into the int that the shared getMessage and getContentTask take.
 */
namespace App.MyPage
{
	public partial class MenuChara
	{
		// Scene (MyPage) message numbers shared by the character sub-menus.
		private enum EAppendixMessage
		{
			/// <summary>
			/// COMMON_INFO and the evolution screen's HOW_TO_TITLE both resolve to TUTORIAL010.
			/// </summary>
			MYPAGE_BACK							= (int)MessageDefine.EMypage.CHARA019,
			COMMON_INFO							= (int)MessageDefine.EMypage.TUTORIAL010,
			MYPAGE_DECISION						= (int)MessageDefine.EMypage.PARTY000,
			MYPAGE_CHARA_COMMAND_TUTORIAL01		= (int)MessageDefine.EMypage.TUTORIAL002,
			MYPAGE_CHARA_COMMAND_TUTORIAL02		= (int)MessageDefine.EMypage.TUTORIAL003,
		}

		private enum EAppendixAnimationPartContentCharaCommon
		{
			/// <summary>
			/// A menu resource index, not an animation number.
			/// </summary>
			COMMAND	= (int)ResourceDefine.EIndexMenu.CHARA_COMMAND,
		}

		private enum ENetworkDBMessage
		{
			/// <summary>
			/// Resolves to the same database message table as the evolution screen's CHARA_NAME.
			/// </summary>
			CHARA	= (int)ResourceDefine.EIndexDBMessage.CHARA_NAME,
		}

		private partial class CommonFrameTask
		{
			// Scene messages: the sort labels follow ESortType from FILTER_GET, the rarity labels
			// follow the app rarity from LABEL_RARITY_U.
			private enum EMessage
			{
				LABEL_FAVORITE		= (int)MessageDefine.EMypage.CHARA017,
				FILTER_GET			= (int)MessageDefine.EMypage.CHARA000,
				FILTER_ARRANGEMENT	= (int)MessageDefine.EMypage.CHARA010,
				LABEL_RARITY_U		= (int)MessageDefine.EMypage.RARITY_N,
			}

			private enum EScreen
			{
				/// <summary>
				/// PAGE is an animation number used as a content key by getContentTask.
				/// </summary>
				PAGE	= SpriteStudioCharaDefine.c_m_bg_charalist_anime_1_ssa,
			}

			private static class EAppDefine
			{
				/// <summary>
				/// A const int, so it passes to int parameters without a cast.
				/// </summary>
				public const int TOUCH_COMMON	= SpriteStudioCharaDefine.bg_charalist_anime_1_ssa.c_m_flick_space_chara;
			}

			private enum EAnimationMultiple
			{
				/// <summary>
				/// The same icon drawn normally or toned down.
				/// </summary>
				NORMAL		= SpriteStudioCharaDefine.icon_type_anime_1_ssa.c_m_normal,
				TONEDOWN	= SpriteStudioCharaDefine.icon_type_anime_1_ssa.c_m_tonedown,
			}

			private enum EAnimationNormal
			{
				NORMAL	= SpriteStudioCharaDefine.switch_window_anime_1_ssa.c_m_framein,
				END		= SpriteStudioCharaDefine.switch_window_anime_1_ssa.c_m_frameout,
			}

			/// <summary>
			/// Lets callers pass an EMessage without a cast by forwarding the enum's int value.
			/// </summary>
			private string getMessage(EMessage eIndex) { return getMessage((int)eIndex); }

			/// <summary>
			/// The explicit cast throws InvalidCastException if the task for that screen is not a
			/// NullTask.
			/// </summary>
			private NullTask getContentTask(EScreen eScreen) { return (NullTask)getContentTask((int)eScreen); }
		}

		private partial class Command
		{
			private partial class FrameTask
			{
				private enum EAnimation
				{
					FRAME			= SpriteStudioCharaCommandDefine.c_m_bg_partyset_anime_1_ssa,
					LEFT_BUTTON		= SpriteStudioCharaCommandDefine.c_m_button_tap_L2_anime_1_ssa,
					RIGHT_BUTTON	= SpriteStudioCharaCommandDefine.c_m_button_tap_R2_anime_1_ssa,
					CURSOR			= SpriteStudioCharaCommandDefine.c_m_cursor_minichara_anime_1_ssa,
				}

				private enum EFrameTask
				{
					/// <summary>
					/// Animations of the partyset background: frame in/out and the replace button
					/// showing or hiding.
					/// </summary>
					FRAME_IN			= SpriteStudioCharaCommandDefine.bg_partyset_anime_1_ssa.c_m_framein,
					FRAME_OUT			= SpriteStudioCharaCommandDefine.bg_partyset_anime_1_ssa.c_m_frameout,
					REPLACE_BUTTON_ON	= SpriteStudioCharaCommandDefine.bg_partyset_anime_1_ssa.c_m_buttonframein,
					REPLACE_BUTTON_OFF	= SpriteStudioCharaCommandDefine.bg_partyset_anime_1_ssa.c_m_buttonframeout,
				}

				private enum ESlot
				{
					/// <summary>
					/// Part numbers on the same background, unlike EFrameTask, which holds
					/// animation numbers.
					/// </summary>
					SIZE_BG				= SpriteStudioCharaCommandDefine.bg_partyset_anime_1_ssa.c_m_bg_null,
					LEFT_ARROW_BUTTON	= SpriteStudioCharaCommandDefine.bg_partyset_anime_1_ssa.c_m_button_tap_L2_upper,
					RIGHT_ARROW_BUTTON	= SpriteStudioCharaCommandDefine.bg_partyset_anime_1_ssa.c_m_button_tap_R2_upper,
					SAVE_BUTTON			= SpriteStudioCharaCommandDefine.bg_partyset_anime_1_ssa.c_m_button_green_L,
					BACK_BUTTON			= SpriteStudioCharaCommandDefine.bg_partyset_anime_1_ssa.c_m_button_red_s,
				}
			}
		}

		private partial class Evolution
		{
			private partial class FrameTask
			{
				private enum EAnimationIndex
				{
					FRAME_IN			= SpriteStudioCharaEvolutionDefine.bg_evolution_anime_1_ssa.c_m_framein,
					FRAME_OUT			= SpriteStudioCharaEvolutionDefine.bg_evolution_anime_1_ssa.c_m_frameout,
					/// <summary>
					/// The right page uses the 00 in/out animations and the left page the 01 pair.
					/// </summary>
					PAGE_R_FRAME_IN		= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_framein00,
					PAGE_R_FRAME_OUT	= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_frameout00,
					PAGE_L_FRAME_IN		= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_framein01,
					PAGE_L_FRAME_OUT	= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_frameout01,
				}

				private static class AnimationIndex
				{
					public enum ObjectBase
					{
						/// <summary>
						/// Holds the same value as PAGE_R_FRAME_IN.
						/// </summary>
						FRAME_IN	= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_framein00,
					}
				}

				private enum EContentTaskTextIndex
				{
					NUM_CHARA	= SpriteStudioCharaEvolutionDefine.bg_evolution_anime_1_ssa.c_m_text_people,
				}

				private enum EOriginalPartNumber
				{
					/// <summary>
					/// Members come from three different animations, so each value only means
					/// something with the animation it was taken from. CHARA_NUM equals
					/// EContentTaskTextIndex.NUM_CHARA.
					/// </summary>
					CHARA				= SpriteStudioCharaEvolutionDefine.bg_evolution_anime_1_ssa.c_m_text_evolution,
					CHARA_NUM			= SpriteStudioCharaEvolutionDefine.bg_evolution_anime_1_ssa.c_m_text_people,
					MESSAGE				= SpriteStudioCharaEvolutionDefine.area_garo_anime_1_ssa.c_m_text_use,
					TEXT_CHARA			= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_text_girl_name,
					RARITY				= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_icon_rarity,
					PICTURE				= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_cutin_chara,
					BUTTON				= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_button_green_L,
					BUTTON_BACK			= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_button_red_s,
					PAGE				= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_text_page,
					BUTTON_PAGE_LEFT	= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_button_tap_L2,
					BUTTON_PAGE_RIGHT	= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_button_tap_R2,
					BOARD				= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_chr_lv1_board,
					SKILL				= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_chr_skl_board,
					BOARD_MOVE			= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_chr_skl_board_move,
					IMAGE_FLICK			= SpriteStudioCharaEvolutionDefine.bg_evolution_info_anime_1_ssa.c_m_flick_space,
				}

				// Scene (MyPage) message numbers of the evolution screen.
				private enum EMessageIndex
				{
					HOW_TO_TITLE							= (int)MessageDefine.EMypage.TUTORIAL010,
					EVOLUTION_TUTORIAL						= (int)MessageDefine.EMypage.TUTORIAL007,
					EVOLUTION_TUTORIAL2						= (int)MessageDefine.EMypage.TUTORIAL008,
					COMMON_GLOW								= (int)MessageDefine.EMypage.CHARA_EVOLUTION000,
					/// <summary>
					/// The members after COMMON_GLOW count up from CHARA_EVOLUTION000: this one is
					/// +1 and EVOLUTION_CONFIRM is +5. Inserting a member here shifts every later
					/// message.
					/// </summary>
					EVOLUTION_CANNOT_MATERIAL_OVER_TITLE,
					EVOLUTION_CANNOT_MATERIAL_OVER,
					EVOLUTION_CANNOT_TITLE,
					EVOLUTION_CANNOT,
					EVOLUTION_CONFIRM,
					EVOLUTION_CONFIRM_MAX,
					EVOLUTION_CONFIRM_CHARA,
					EVOLUTION_CONFIRM_DESIGN,
				}

				private enum ESeIndex
				{
					/// <summary>
					/// The decision sound, shared with the battle menu's SE.MENU.
					/// </summary>
					DECIDE	= (int)ResourceDefine.EIndexSE.DECISION,
				}

				private enum EDatabaseMessageTable
				{
					CHARA_NAME	= (int)ResourceDefine.EIndexDBMessage.CHARA_NAME,
				}
			}
		}
	}
}
