/*
 * Static facade that forwards game-logic calls for messages, sound, resources, input, fading,
 * network requests and saved preferences to lower layers. Most methods pack their arguments into
 * an object array and invoke a handler on Scene.Control by string name, then cast the boxed result
 * back to the declared type. The name string and the argument order must therefore match the
 * handler registered on the scene side. The remaining methods call AppSystem.Control,
 * Scene.SpriteStudioControl or ResidentDataControl directly with typed arguments. Input queries
 * first translate the app-level EInputKey into AppSystem.InputManager.ECode through a private
 * mapping.
 */
using System;
using UnityEngine;

namespace App
{
	/// <summary>
	/// ロジック側へのインターフェースを司る静的クラス.
	/// </summary>
	public static class Control
	{
		/// <summary>
		/// 指定の文言を取得する. 
		/// </summary>
		public static string GetMessage( int iIndex )
		{
			// The handler is looked up by the string "GetMessage". The cast accepts a string or
			// null; any other returned type throws InvalidCastException.
			return ( string )Scene.Control.RunMethod( "GetMessage", new object[] { iIndex } );
		}
		/// <summary>
		/// マスターデータのメッセージテーブルから指定の文言を取得する.
		/// </summary>
		public static string GetDBMessage( int iIndex, long lMessageId )
		{
			// Arguments are packed as index, then message id, and the scene handler reads them by
			// position, so swapping them would pass the id as the table index.
			return ( string )Scene.Control.RunMethod( "GetDBMessage", new object[] { iIndex, lMessageId } );
		}

		/// <summary>
		/// 指定の効果音を再生する.
		/// </summary>
		public static void PlaySE( int iIndex, GameObject parentGameObject, Action playEndCallback, float fVolume )
		{
			// Volume and end callback are forwarded unchanged. Any value the handler returns is
			// discarded, so this overload gives the caller no key.
			Scene.Control.RunMethod( "PlaySE", new object[] { iIndex, parentGameObject, playEndCallback, fVolume } );
		}

		/// <summary>
		/// 指定のジングルを再生する.
		/// </summary>
		public static int PlayJingle( int iIndex, Action playEndCallback )
		{
			// Unboxing with (int) requires the handler to return a boxed int; a null or any other
			// type throws. DeleteJingle likewise takes an int key.
			return ( int )Scene.Control.RunMethod( "PlayJingle", new object[] { iIndex, playEndCallback } );
		}


		/// <summary>
		/// 指定のジングルを破棄する.
		/// </summary>
		public static void DeleteJingle( int iKey )
		{
			Scene.Control.RunMethod( "DeleteJingle", new object[] { iKey } );
		}

		/// <summary>
		/// 指定の音声を再生する.
		/// </summary>
		public static int PlayVoice( AudioClip audioClip, Action playEndCallback )
		{
			// Plays a caller-supplied clip through the "PlayVoice" handler.
			return ( int )Scene.Control.RunMethod( "PlayVoice", new object[] { audioClip, playEndCallback } );
		}
		/// <summary>
		/// This index-based overload targets "PlayVoiceFromIndex" instead of "PlayVoice", so the
		/// two overloads reach separate scene handlers.
		/// </summary>
		public static int PlayVoice(int iIndex, Action playEndCallback)
		{
			return (int)Scene.Control.RunMethod("PlayVoiceFromIndex", new object[] { iIndex, playEndCallback });
		}
		/// <summary>
		/// 指定の音声を破棄する.
		/// </summary>
		public static void DeleteVoice( int iKey )
		{
			Scene.Control.RunMethod( "DeleteVoice", new object[] { iKey } );
		}
		/// <summary>
		/// 3D描画用カメラインスタンスを取得する.
		/// </summary>
		public static Camera GetCamera()
		{
			// An empty argument array is passed because this handler takes no parameters.
			return ( Camera )Scene.Control.RunMethod( "GetCamera", new object[] { } );
		}

		/// <summary>
		/// AppSystemの3D描画用カメラインスタンスを取得する.
		/// </summary>
		public static Camera GetCamera( bool bSystem )
		{
			// When true, the AppSystem camera is returned directly. When false, the call falls
			// through to the parameterless overload and its scene handler.
			if( bSystem )
			{
				return AppSystem.Control.GetCamera();
			}
			return GetCamera();
		}

		/// <summary>
		/// 指定のリソースの読込み.
		/// </summary>
		public static void LoadResource( AppSystem.ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex )
		{
			// Category resources bypass RunMethod and go straight to Scene.SpriteStudioControl.
			// Completion is reported only through successCallback, not through a return value.
			Scene.SpriteStudioControl.LoadResource( successCallback, category, iIndex );
		}

		/// <summary>
		/// 汎用リソースとして外部から読み込み.
		/// </summary>
		public static int LoadResource( AppSystem.ResourceLoadSuccessCallback successCallback, string dataPath )
		{
			// A third argument of true is always appended for LoadFlexibleResource. The returned
			// int is the key that ReleaseResource(int) later passes to ReleaseFlexibleResource.
			return ( int )Scene.Control.RunMethod( "LoadFlexibleResource", new object[] { successCallback, dataPath, true } );
		}

		/// <summary>
		/// メニューリソースの読込み.
		/// </summary>
		public static void LoadMenuResource( AppSystem.ResourceLoadSuccessCallback successCallback, int iIndex )
		{
			// Shorthand for the category overload with ECategory.MENU, so it also goes through
			// Scene.SpriteStudioControl.
			LoadResource( successCallback, ResourceDefine.ECategory.MENU, iIndex );
		}

		/// <summary>
		/// 指定のマスターデータのメッセージテーブルのロード.
		/// </summary>
		public static void LoadDBMessageResource( int iIndex )
		{
			// This call only starts the load. Completion can be polled with IsLoadingDBMessage.
			Scene.Control.RunMethod( "LoadDBMessageResource", new object[] { iIndex } );
		}


		/// <summary>
		/// 指定のリソースの取得.
		/// </summary>
		public static UnityEngine.Object GetResource( ResourceDefine.ECategory category, int iIndex )
		{
			// The scene handler's result is cast to UnityEngine.Object, and a null result passes
			// through as null.
			return ( UnityEngine.Object )Scene.Control.RunMethod( "GetResource", new object[] { category, iIndex } );
		}

		/// <summary>
		/// リソース情報が存在するか
		/// </summary>
		public static bool IsExistsResourceInfo(ResourceDefine.ECategory category, int iIndex)
		{
			// Answered directly by AppSystem.Control, not through the scene.
			return AppSystem.Control.IsExistsResourceInfo(category, iIndex);
		}

		/// <summary>
		/// 指定カテゴリのリソースがロード中か取得する.
		/// </summary>
		public static bool IsLoading( ResourceDefine.ECategory category )
		{
			// This is a per-category check. The bool unbox throws if the handler returns null.
			return ( bool )Scene.Control.RunMethod( "IsLoading", new object[] { category } );
		}

		/// <summary>
		/// マスターデータのメッセージテーブルがロード中か取得する.
		/// </summary>
		public static bool IsLoadingDBMessage()
		{
			return ( bool )Scene.Control.RunMethod( "IsLoadingDBMessage", new object[] { } );
		}

		/// <summary>
		/// 指定のリソースの破棄.
		/// </summary>
		public static void ReleaseResource( ResourceDefine.ECategory category, int iIndex )
		{
			// Releases by category and index. Resources loaded by data path must be released with
			// the int-key overload instead.
			Scene.Control.RunMethod( "ReleaseResource", new object[] { category, iIndex } );
		}

		/// <summary>
		/// 指定の汎用リソースの破棄.
		/// </summary>
		public static void ReleaseResource( int iKey )
		{
			Scene.Control.RunMethod( "ReleaseFlexibleResource", new object[] { iKey } );
		}

		/// <summary>
		/// ネットワークリクエスト.
		/// </summary>
		public static T RequestNetwork< T >( T obj ) where T : Network.Obj
		{
			// Called directly rather than through RunMethod, so the generic type T is kept and no
			// cast is needed.
			return Scene.Control.RequestNetwork( obj );
		}

		/// <summary>
		/// 指定のキーが押されているか調べる.
		/// </summary>
		public static bool IsPushKey( EInputKey key )
		{
			// Each key query converts EInputKey to an ECode first, and unmapped keys become TAP.
			return AppSystem.Control.IsPushKey( inputKeyToCode( key ) );
		}

		/// <summary>
		/// 指定のキーが押されているか調べる.
		/// </summary>
		public static bool IsPressKey( EInputKey key )
		{
			return AppSystem.Control.IsPressKey( inputKeyToCode( key ) );
		}

		/// <summary>
		/// 指定のキーが離されているか調べる.
		/// </summary>
		public static bool IsReleaseKey( EInputKey key )
		{
			return AppSystem.Control.IsReleaseKey( inputKeyToCode( key ) );
		}

		/// <summary>
		/// システム上のタイマーカウントをスタートする.
		/// </summary>
		public static void TimeStart()
		{
			AppSystem.Control.TimeStart();
		}

		/// <summary>
		/// システム上のタイマーカウントをストップする.
		/// </summary>
		public static void TimeStop()
		{
			AppSystem.Control.TimeStop();
		}

		/// <summary>
		/// 共通メッセージの取得.
		/// </summary>
		public static string GetCommonMessage( int iIndex )
		{
			// Common messages come from ResidentDataControl, not from the scene.
			return ResidentDataControl.GetCommonMessage( iIndex );
		}

		public static void OpenURL(string url, Action<bool> closeCallback)
		{
			// closeCallback is passed through as an Action<bool> for the scene's OpenURL handler
			// to invoke.
			Scene.Control.RunMethod("OpenURL", new object[] { url, closeCallback });
		}

		/// <summary>
		/// 入力情報.
		/// </summary>
		private static AppSystem.InputManager.ECode inputKeyToCode( EInputKey key )
		{
			// Starts as TAP so the result is defined even before the switch assigns it.
			AppSystem.InputManager.ECode eCode = AppSystem.InputManager.ECode.TAP;
			switch( key )
			{
				// The default label shares the TAP branch. Any EInputKey value without its own
				// case, including out-of-range casts, therefore maps to TAP.
				default:
				case EInputKey.TAP:
				{
					eCode = AppSystem.InputManager.ECode.TAP;
				}
				break;

				// Each remaining case maps an EInputKey member to the ECode member of the same
				// name, one to one.
				case EInputKey.LONG_TAP:
				{
					eCode = AppSystem.InputManager.ECode.LONG_TAP;
				}
				break;

				case EInputKey.SWIPE_RIGHT:
				{
					eCode = AppSystem.InputManager.ECode.SWIPE_RIGHT;
				}
				break;

				case EInputKey.SWIPE_LEFT:
				{
					eCode = AppSystem.InputManager.ECode.SWIPE_LEFT;
				}
				break;

				case EInputKey.SWIPE_UP:
				{
					eCode = AppSystem.InputManager.ECode.SWIPE_UP;
				}
				break;

				case EInputKey.SWIPE_DOWN:
				{
					eCode = AppSystem.InputManager.ECode.SWIPE_DOWN;
				}
				break;

				case EInputKey.FLICK_RIGHT:
				{
					eCode = AppSystem.InputManager.ECode.FLICK_RIGHT;
				}
				break;

				case EInputKey.FLICK_LEFT:
				{
					eCode = AppSystem.InputManager.ECode.FLICK_LEFT;
				}
				break;

				case EInputKey.FLICK_UP:
				{
					eCode = AppSystem.InputManager.ECode.FLICK_UP;
				}
				break;

				case EInputKey.FLICK_DOWN:
				{
					eCode = AppSystem.InputManager.ECode.FLICK_DOWN;
				}
				break;

				case EInputKey.BACK:
				{
					eCode = AppSystem.InputManager.ECode.BACK;
				}
				break;

				case EInputKey.TOUCH:
				{
					eCode = AppSystem.InputManager.ECode.TOUCH;
				}
				break;

				case EInputKey.LONG_TOUCH:
				{
					eCode = AppSystem.InputManager.ECode.LONG_TOUCH;
				}
				break;
			}
			return eCode;
		}

		/// <summary>
		/// 各種登録.
		/// </summary>
		public static void SetFadeData( int iLayer, float fOffsetZ, float fAlpha = 0.6f, bool bFrameUpdate = false )
		{
			// Both overloads send layer, offset, alpha and frame-update flag in that one order, so
			// the scene handler always sees the same layout. For example, SetFadeData(2, 1.0f,
			// true) binds to the second overload and sends {2, 1.0f, 0.6f, true}.
			Scene.Control.RunMethod( "SetFadeData", new object[] { iLayer, fOffsetZ, fAlpha, bFrameUpdate } );
		}
		/// <summary>
		/// Lets callers pass the frame-update flag without naming alpha. Alpha still defaults to
		/// 0.6.
		/// </summary>
		public static void SetFadeData( int iLayer, float fOffsetZ, bool bFrameUpdate, float fAlpha = 0.6f )
		{
			Scene.Control.RunMethod( "SetFadeData", new object[] { iLayer, fOffsetZ, fAlpha, bFrameUpdate } );
		}

		/// <summary>
		/// フェードイン開始.
		/// </summary>
		public static void FadeIn( Color color, float fTime = 0.2f )
		{
			// FadeIn and FadeOut both send color, then time, and use a duration of 0.2 when none
			// is given.
			Scene.Control.RunMethod( "FadeIn", new object[] { color, fTime } );
		}

		/// <summary>
		/// フェードアウト開始.
		/// </summary>
		public static void FadeOut( Color color, float fTime = 0.2f )
		{
			Scene.Control.RunMethod( "FadeOut", new object[] { color, fTime } );
		}

		/// <summary>
		/// フェード中かどうか.
		/// </summary>
		public static bool IsFade()
		{
			return ( bool )Scene.Control.RunMethod( "IsFade", new object[] { } );
		}

		/// <summary>
		/// フェード描画状態かどうか.
		/// </summary>
		public static bool IsFadeDraw()
		{
			// Asks a separate handler from IsFade, so a fade can report a draw state apart from
			// whether it is running.
			return ( bool )Scene.Control.RunMethod( "IsFadeDraw", new object[] { } );
		}

		/// <summary>
		/// 保存データの読込み.
		/// </summary>
		public static int GetPrefs( string key, int iDefaultValue )
		{
			// The overload is chosen by the static type of the default value. GetPrefs(key, 0) and
			// GetPrefs(key, 0f) therefore reach different AppSystem.Control methods.
			return AppSystem.Control.GetPrefs( key, iDefaultValue );
		}

		/// <summary>
		/// 保存データの読込み.
		/// </summary>
		public static string GetPrefs( string key, string defaultValue )
		{
			return AppSystem.Control.GetPrefs( key, defaultValue );
		}

		/// <summary>
		/// 保存データの読込み.
		/// </summary>
		public static float GetPrefs( string key, float fDefaultValue )
		{
			return AppSystem.Control.GetPrefs( key, fDefaultValue );
		}

		/// <summary>
		/// 保存データの記録.
		/// </summary>
		public static void SetPrefs( string key, int iValue )
		{
			// SetPrefs records values through AppSystem.Control, and SavePrefs is the separate
			// call that applies them to saved data.
			AppSystem.Control.SetPrefs( key, iValue );
		}

		/// <summary>
		/// 保存データの記録.
		/// </summary>
		public static void SetPrefs( string key, string value )
		{
			AppSystem.Control.SetPrefs( key, value );
		}

		/// <summary>
		/// 保存データの記録.
		/// </summary>
		public static void SetPrefs( string key, float fValue )
		{
			AppSystem.Control.SetPrefs( key, fValue );
		}

		/// <summary>
		/// 保存データへの反映.
		/// </summary>
		public static void SavePrefs()
		{
			AppSystem.Control.SavePrefs();
		}
	}
}
