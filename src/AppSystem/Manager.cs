using System;
using UnityEngine;
using AppSystem;
using Scene;
using static ResourceDefine;

namespace AppSystem
{
	/// <summary>
	/// システム管理
	/// </summary>
	public class Manager : Base
	{
		/// <summary>
		/// The order of these members is the order in which createBehaviour creates the services
		/// and runs CreateBehaviour on them. IO comes first and RESOURCE last. Reordering changes
		/// the start-up order, not just the slot numbers.
		/// </summary>
		private enum ESystem
		{
			IO,
			INPUT,
			SOUND,
			DIRECTOR,
			NETWORK,
			RESOURCE,

			/// <summary>
			/// TOTAL must stay last. It sizes m_aSystem and bounds the creation loop, so a service
			/// added after it gets no slot and is never started.
			/// </summary>
			TOTAL,
		}

        /// <summary>
        /// Holds one service per ESystem slot. Every forwarding method below casts its slot to one
        /// fixed type. If a slot holds a different type, that call throws InvalidCastException
        /// instead of failing at compile time.
        /// </summary>
        private Base[] m_aSystem;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Manager()
		{
			// This only allocates the slots, and they stay null until createBehaviour runs. Any
			// forwarding method called before that throws NullReferenceException.
			m_aSystem = new Base[(int)ESystem.TOTAL];
		}

		//IO-------------------------------------------------------------------------------
		/// <summary>
		/// Resourcesにあるものをすぐ読み込むためのメソッド
		/// </summary>
		/// <param name="name">パス＋ファイル名</param>
		/// <param name="successCallback">名前を指定し成功したら呼ばれる</param>
		/// <param name="errorCallback">名前を指定し失敗したら呼ばれる</param>
		public void EnQueueLoadSceneObj( string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback )
		{
			((IO)m_aSystem[(int)ESystem.IO]).EnQueueLoadSceneObj( name, successCallback, errorCallback );
		}
		
		/// <summary>
		/// Same target as EnQueueLoadSceneObj, but there is no error callback, so a failed load
		/// reports nothing back through this path.
		/// </summary>
		public void EnQueueLoadSyncSceneObj( string name, IOSuccessCallback successCallback )
		{
			((IO)m_aSystem[(int)ESystem.IO]).EnQueueLoadSyncSceneObj( name, successCallback );
		}
		
		/// <summary>
		/// ファイルを書きこむ
		/// </summary>
		/// <param name="aBuf">書き込むデータ</param>
		/// <param name="name">ディレクトリ名＋ファイル名</param>
		/// <param name="successCallback">成功したときに呼ばれる</param>
		/// <param name="errorCallback">失敗したとき呼ばれる</param>
		public void EnQueueWriteObj( byte[] aBuf, string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback )
		{
			((IO)m_aSystem[(int)ESystem.IO]).EnQueueWriteObj( aBuf, name, successCallback, errorCallback );
		}

		/// <summary>
		/// Resourcesにあるものをすぐ読み込むためのメソッド
		/// </summary>
		/// <param name="name">パス＋ファイル名</param>
		/// <param name="successCallback">名前を指定し成功したら呼ばれる</param>
		/// <param name="errorCallback">名前を指定し失敗したら呼ばれる</param>
		public void EnQueueLoadResourceObj( string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback )
		{
			((IO)m_aSystem[(int)ESystem.IO]).EnQueueLoadResourceObj( name, successCallback, errorCallback );
		}
		
		/// <summary>
		/// ファイル読み込みをするとき使用するメソッド
		/// </summary>
		/// <param name="name">ファイルのパス＋ファイル名</param>
		/// <param name="successCallback">成功したときコールバック</param>
		/// <param name="errorCallback">失敗したときコールバック</param>
		public void EnQueueLoadObj( string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback )
		{
			((IO)m_aSystem[(int)ESystem.IO]).EnQueueLoadObj( name, successCallback, errorCallback );
		}
		
		/// <summary>
		/// Same signature as the other load methods. The name is handed to IO unchanged, so any
		/// asset bundle naming rule lives in IO.
		/// </summary>
		public void EnQueueAssetBundleLoadObj( string name, IOSuccessCallback successCallback, IOErrorCallback errorCallback )
		{
			((IO)m_aSystem[(int)ESystem.IO]).EnQueueAssetBundleLoadObj( name, successCallback, errorCallback );
		}
		
		/// <summary>
		/// ファイルをダウンロードするためのメソッド
		/// </summary>
		/// <param name="name">ファイル名 DLはURLのファイル名まで必須</param>
		/// <param name="outputName">出力ファイル名 パスまで必要</param>
		/// <param name="successCallback">成功時に呼び出される</param>
		/// <param name="errorCallback">失敗時に呼び出される</param>
		/// <param name="dataCheckCallback">ダウンロードデータが正常かのチェック</param>
		public void EnQueueDownLoadObj( string name, string outputName, IOSuccessCallback successCallback, IOErrorCallback errorCallback, IODataCheckCallback dataCheckCallback )
		{
			((IO)m_aSystem[(int)ESystem.IO]).EnQueueDownLoadObj( name, outputName, successCallback, errorCallback, dataCheckCallback );
		}
		//IO---------------------------------------------------------------------------------

		// InputManager
		//--------------------------------------------------------------------
		/// <summary>
		/// 押した位置を取る
		/// </summary>
		/// <returns>押した位置</returns>
		public Vector2 GetPushPosition()
		{
			// Every forwarding method below has the same shape. It reads the slot for its service,
			// casts it, and passes the arguments and return value through unchanged. The rules on
			// ranges and failures belong to the service.
			return ((InputManager)m_aSystem[(int)ESystem.INPUT]).GetPushPosition();
		}
		//--------------------------------------------------------------------
		/// <summary>
		/// 画面に触れている位置取得
		/// </summary>
		/// <returns>画面に触れているときは押した位置が取れる、離していると最後に触れていた場所</returns>
		public Vector2 GetTouchPosition()
		{
			// Goes through the same INPUT slot as GetPushPosition, so both read from one
			// InputManager instance.
			return ((InputManager)m_aSystem[(int)ESystem.INPUT]).GetTouchPosition();
		}
		//--------------------------------------------------------------------
		/// <summary>
		/// 画面に触れた位置の差分を取る
		/// </summary>
		/// <returns>画面に触れた位置の差分</returns>
		public Vector2 GetTouchDeltaPosition()
		{
			// Goes through the same INPUT slot, so the delta comes from the same InputManager as
			// the touch position.
			return ((InputManager)m_aSystem[(int)ESystem.INPUT]).GetTouchDeltaPosition();
		}
		//--------------------------------------------------------------------
		/// <summary>
		/// 画面をなぞったときの総距離を取る
		/// </summary>
		/// <returns>画面をなぞったときの総距離</returns>
		public float GetTouchTotalMove()
		{
			// Goes through the same INPUT slot, so the total distance comes from the same
			// InputManager as the positions.
			return ((InputManager)m_aSystem[(int)ESystem.INPUT]).GetTouchTotalMove();
		}
		//--------------------------------------------------------------------
		/// <summary>
		/// ボタンを押したか取る
		/// </summary>
		/// <param name="code">調べたいキー TouchMouseLeftは画面を触った時　でも2本指だと反応しない。これはKeyDownも同じ</param>
		/// <returns>押したらtrue</returns>
		public bool IsPushKey( InputManager.ECode code )
		{
			// The key and touch checks all go to the one InputManager instance. A push, a press
			// and a release test made in the same frame read the same input state.
			return ((InputManager)m_aSystem[(int)ESystem.INPUT]).IsPushKey( code );
		}
		//--------------------------------------------------------------------
		/// <summary>
		/// 押しているか取る
		/// </summary>
		/// <param name="code">調べたいキー TouchMouseLeftは画面を触った時　これはKeyのときにしか反応しない</param>
		/// <returns>押したらtrue</returns>
		public bool IsPressKey( InputManager.ECode code )
		{
			// Same instance as IsPushKey. Per the documented parameter, TouchMouseLeft counts here
			// only for key input.
			return ((InputManager)m_aSystem[(int)ESystem.INPUT]).IsPressKey( code );
		}
		//--------------------------------------------------------------------
		/// <summary>
		/// ボタンを押していないかとる
		/// </summary>
		/// <param name="code">調べたいキー TouchMouseLeftは画面を触っていないとき　でも2本指だと反応しない。</param>
		/// <returns>押していないときはtrue</returns>
		public bool IsReleaseKey( InputManager.ECode code )
		{
			// Same instance as IsPushKey. Per the documented parameter, a two-finger touch does
			// not count for TouchMouseLeft.
			return ((InputManager)m_aSystem[(int)ESystem.INPUT]).IsReleaseKey( code );
		}

		//Sound-----------------------------------------------------------------------------------------
		/// <summary>
		/// BGMを再生する
		/// </summary>
		/// <param name="iIndex">番号</param>
		/// <param name="parentGameObject">親</param>
		public int PlayBGM(int iIndex, GameObject parentGameObject)
		{
			// The returned int is the id that StopBGM(int, float) and SetBGMVolume(float, int)
			// take. Keep it when the music is attached to an object other than the default.
			return ((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlayBGM( iIndex, parentGameObject );
		}
		
		/// <summary>
		/// BGM再生する
		/// </summary>
		public void PlayBGM()
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlayBGM(  );
		}
		
		/// <summary>
		/// BGMを再生する　ループしない
		/// </summary>
		/// <param name="iIndex">番号</param>
		/// <param name="parentGameObject">親</param>
		public int UnLoopPlayBGM(int iIndex, GameObject parentGameObject)
		{
			// Returns an id in the same way as PlayBGM(int, GameObject), so it can be stopped or
			// have its volume changed through the id overloads.
			return ((SoundManager)m_aSystem[(int)ESystem.SOUND]).UnLoopPlayBGM( iIndex, parentGameObject );
		}
		
		/// <summary>
		/// BGM停止
		/// </summary>
		public void StopBGM()
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).StopBGM(  );
		}
		
		/// <summary>
		/// BGM停止
		/// </summary>
		public void StopBGM(float fStopTime)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).StopBGM( fStopTime );
		}
		
		/// <summary>
		/// BGM停止(アタッチしているオブジェクトが違うとき使用)
		/// </summary>
		/// <param name="iId">再生時にもらえたＩＤ</param>
		public void StopBGM(int iId, float fStopTime)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).StopBGM( iId, fStopTime );
		}
		
		/// <summary>
		/// BGMを再生していたらそれを削除する
		/// </summary>
		public void DeleteBGM()
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).DeleteBGM(  );
		}
		
		/// <summary>
		/// BGMを事前に読む 読んでいたら読まない 
		/// </summary>
		/// <param name="iIndex">インデックス</param>
		public void LoadBGM(int iIndex)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).LoadBGM( iIndex );
		}
		
		/// <summary>
		/// BGM再生中か調べる
		/// </summary>
		/// <returns>再生中ならtrue</returns>
		public bool IsPlayBGM()
		{
			// Only reports the SoundManager state. Nothing is started or loaded here.
			return ((SoundManager)m_aSystem[(int)ESystem.SOUND]).IsPlayBGM(  );
		}
		
		/// <summary>
		/// ベースＢＧＭボリューム 引数で与えたボリューム * 基準ＢＧＭボリューム = 実際のＢＧＭボリューム
		/// </summary>
		/// <param name="fBaseVolume">ベースボリューム</param>
		public void SetBaseBGMVolume(float fBaseVolume)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).SetBaseBGMVolume( fBaseVolume );
		}
		
		/// <summary>
		/// ＢＧＭボリューム
		/// </summary>
		/// <param name="fVolume">ボリューム</param>
		public void SetBGMVolume(float fVolume)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).SetBGMVolume( fVolume );
		}
		
		/// <summary>
		/// BGMのボリュームを指定して設定する
		/// </summary>
		/// <param name="fVolume">ボリューム</param>
		/// <param name="iId">PlayBGMで取得したＩＤ</param>
		public void SetBGMVolume(float fVolume, int iId)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).SetBGMVolume( fVolume, iId );
		}

		/// <summary>
		/// ＳＥを再生するときに使用 サウンド本体を直接指定して再生
		/// </summary>
		/// <param name="audioClip">オーディオクリップ</param>
		/// <param name="parentGameObject">親</param>
		/// <param name="playEndCallback">終了時に呼ばれる</param>
		public void PlaySE(AudioClip audioClip, GameObject parentGameObject, Action playEndCallback, float fVolume)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlaySE( audioClip, parentGameObject, playEndCallback, fVolume );
		}
		
		/// <summary>
		/// ＳＥを再生するときに使用　サウンドデータはサウンド管理に登録されているものを与える
		/// </summary>
		/// <param name="iIndex">オーディオクリップの番号</param>
		/// <param name="parentGameObject">親</param>
		/// <param name="playEndCallback">終了時に呼ばれる</param>
		public void PlaySE(int iIndex, GameObject parentGameObject, Action playEndCallback, float fVolume)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlaySE( iIndex, parentGameObject, playEndCallback, fVolume );
		}
		
		/// <summary>
		/// ベースＳＥボリューム
		/// </summary>
		/// <param name="fBaseVolume">ベースボリューム</param>
		public void SetBaseSEVolume(float fBaseVolume)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).SetBaseSEVolume( fBaseVolume );
		}

		/// <summary>
		/// ループＳＥ再生
		/// </summary>
		/// <param name="iIndex">オーディオクリップ番号</param>
		/// <param name="parentGameObject">親</param>
		/// <returns>戻り値 キー</returns>
		public int PlayLoopSE(int iIndex, GameObject parentGameObject, float fVolume)
		{
			// The returned key is the only handle to this looping sound. Without it, DeleteLoopSE
			// and SetLoopSEVolume cannot reach the sound, and it keeps playing.
			return ((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlayLoopSE( iIndex, parentGameObject, fVolume );
		}
		
		/// <summary>
		/// ループＳＥ削除
		/// </summary>
		/// <param name="iKey">プレイのときに取得できるキー</param>
		public void DeleteLoopSE(int iKey)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).DeleteLoopSE( iKey );
		}
		
		/// <summary>
		/// ループＳＥボリューム変更
		/// </summary>
		/// <param name="fVolume">変更後のボリューム</param>
		/// <param name="iId">キー</param>
		public void SetLoopSEVolume(float fVolume, int iId)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).SetLoopSEVolume( fVolume, iId );
		}

		/// <summary>
		/// ジングル再生
		/// </summary>
		/// <param name="audioClip">オーディオクリップ</param>
		/// <param name="parentGameObject">親</param>
		/// <param name="playEndCallback">再生終了時に呼ばれる</param>
		public int PlayJingle(AudioClip audioClip, GameObject parentGameObject, Action playEndCallback)
		{
			// The returned int comes straight from SoundManager. The jingle overloads that take a
			// key use keys from ReserveJingleKey.
			return ((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlayJingle( audioClip, parentGameObject, playEndCallback );
		}
		
		/// <summary>
		/// ジングル再生
		/// </summary>
		/// <param name="iIndex">インデックス</param>
		/// <param name="parentGameObject">親</param>
		/// <param name="playEndCallback">再生終了時に呼ばれる</param>
		public int PlayJingle(int iIndex, GameObject parentGameObject, Action playEndCallback)
		{
			// Same as the AudioClip overload, but the clip is looked up by its registered index.
			return ((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlayJingle( iIndex, parentGameObject, playEndCallback );
		}

		/// <summary>
		/// こしたやり方、次に予約するやつ
		/// </summary>
		/// <param name="audioClip">オーディオクリップ</param>
		/// <param name="parentGameObject">親</param>
		/// <param name="playEndCallback">終わったらよばれるとこ</param>
		/// <param name="iKey">こしたから登録したやつ</param>
		public void PlayJingle(AudioClip audioClip, GameObject parentGameObject, Action playEndCallback, int iKey)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlayJingle( audioClip, parentGameObject, playEndCallback, iKey );
		}
		
		/// <summary>
		/// ジングルのキーを探す
		/// </summary>
		/// <returns>ジングルのキー</returns>
		public int ReserveJingleKey()
		{
			// Reserve a key here first, then pass it to PlayJingle(AudioClip, GameObject, Action,
			// int) and later to DeleteJingle. Code can then hold the key before the clip is ready
			// to play.
			return ((SoundManager)m_aSystem[(int)ESystem.SOUND]).ReserveJingleKey(  );
		}
		
		/// <summary>
		/// こしたで設定した、ジングルを削除
		/// </summary>
		/// <param name="iKey">追加した時に入手できるキー</param>
		public void DeleteJingle(int iKey)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).DeleteJingle( iKey );
		}
		
		/// <summary>
		/// ベースジングル音量
		/// </summary>
		/// <param name="fBaseVolume">ボリューム</param>
		public void SetBaseJingleVolume(float fBaseVolume)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).SetBaseJingleVolume( fBaseVolume );
		}

		/// <summary>
		/// ボイス再生
		/// </summary>
		/// <param name="audioClip">オーディオクリップ</param>
		/// <param name="parentGameObject">親</param>
		/// <param name="playEndCallback">再生終了時に呼ばれる</param>
		public int PlayVoice(AudioClip audioClip, GameObject parentGameObject, Action playEndCallback)
		{
			// The returned int comes straight from SoundManager. The voice overloads that take a
			// key use keys from ReserveVoiceKey.
			return ((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlayVoice( audioClip, parentGameObject, playEndCallback );
		}
		
		/// <summary>
		/// ボイス再生
		/// </summary>
		/// <param name="iIndex">インデックス</param>
		/// <param name="parentGameObject">親</param>
		/// <param name="playEndCallback">再生終了時に呼ばれる</param>
		public int PlayVoice(int iIndex, GameObject parentGameObject, Action playEndCallback)
		{
			// Same as the AudioClip overload, but the clip is looked up by its registered index.
			return ((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlayVoice( iIndex, parentGameObject, playEndCallback );
		}

		/// <summary>
		/// こしたやり方、次に予約するやつ
		/// </summary>
		/// <param name="audioClip">オーディオクリップ</param>
		/// <param name="parentGameObject">親</param>
		/// <param name="playEndCallback">終わったらよばれるとこ</param>
		/// <param name="iKey">こしたから登録したやつ</param>
		public void PlayVoice(AudioClip audioClip, GameObject parentGameObject, Action playEndCallback, int iKey)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).PlayVoice( audioClip, parentGameObject, playEndCallback, iKey );
		}
		
		/// <summary>
		/// ボイスのキーを探す
		/// </summary>
		/// <returns>ボイスのキー</returns>
		public int ReserveVoiceKey()
		{
			// Reserve a key here first, then pass it to PlayVoice(AudioClip, GameObject, Action,
			// int) and later to DeleteVoice.
			return ((SoundManager)m_aSystem[(int)ESystem.SOUND]).ReserveVoiceKey(  );
		}
		
		/// <summary>
		/// こしたで設定した、ボイスを削除
		/// </summary>
		/// <param name="iKey">追加した時に入手できるキー</param>
		public void DeleteVoice(int iKey)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).DeleteVoice( iKey );
		}
		
		/// <summary>
		/// ベースボイス音量
		/// </summary>
		/// <param name="fBaseVolume">ボリューム</param>
		public void SetBaseVoiceVolume(float fBaseVolume)
		{
			((SoundManager)m_aSystem[(int)ESystem.SOUND]).SetBaseVoiceVolume( fBaseVolume );
		}
		//Sound-----------------------------------------------------------------------------------------

        //NetworkManager---------------------------------------------------------------------------
		/// <summary>
		/// ネットワークリクエストを登録する
		/// </summary>
		/// <param name="obj">リクエスト</param>
		public void EnQueueNetworkRequest( Network.ObjBase obj )
		{
			((NetworkManager)m_aSystem[(int)ESystem.NETWORK]).EnQueueRequest( obj );
		}
		/// <summary>
		/// サーバーにデータを要求
		/// </summary>
		/// <param name="obj">要求データ</param>
		public void NetworkRequest( Network.ObjBase obj )
		{
			((NetworkManager)m_aSystem[(int)ESystem.NETWORK]).Request( obj );
		}
		//NetworkManager---------------------------------------------------------------------------

		//ResourceManager---------------------------------------------------------------------------
		/// <summary>
		/// リソースロード
		/// </summary>
		/// <param name="successCallback">成功</param>
		/// <param name="category">カテゴリ</param>
		/// <param name="iIndex">カテゴリ内のインデックス</param>
		public void LoadResource( ResourceLoadSuccessCallback successCallback, ECategory category, int iIndex )
		{
			((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).LoadResource( successCallback, category, iIndex );
		}
		/// <summary>
		/// リソースロード
		/// </summary>
		/// <param name="successCallback">成功</param>
		/// <param name="dataPath">パス</param>
		/// <param name="bAssetBundle">アセットか</param>
		public int LoadResource( ResourceLoadSuccessCallback successCallback, string dataPath, bool bAssetBundle )
		{
			// Unlike the category overload, this one returns an int from ResourceManager. Keep it
			// for the ReleaseResource(int) overload.
			return ((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).LoadResource( successCallback, dataPath, bAssetBundle );
		}

		/// <summary>
		/// ロード済みのリソースを取得する
		/// </summary>
		/// <param name="category">カテゴリ</param>
		/// <param name="iIndex">カテゴリ内のインデックス</param>
		/// <returns>オブジェクト</returns>
		public UnityEngine.Object GetResource( ECategory category, int iIndex )
		{
			// Returns the base UnityEngine.Object. Callers cast it to the type they expect for
			// that category.
			return ((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).GetResource( category, iIndex );
		}

		/// <summary>
		/// 情報があるかチェック
		/// </summary>
		/// <param name="category">データの種類</param>
		/// <param name="iIndex">そのデータの中で何番目か</param>
		/// <returns>あったらtrue</returns>
		public bool IsExistsResourceInfo( ECategory category, int iIndex )
		{
			// Checks for the info entry, not the loaded object. Use IsExistsResource to test
			// whether the object has been created.
			return ((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).IsExistsResourceInfo( category, iIndex );
		}

		/// <summary>
		/// リソースが生成されているか
		/// </summary>
		/// <param name="category">データの種類</param>
		/// <param name="iIndex">そのデータの中で何番目か</param>
		/// <returns>成功したらtrue</returns>
		public bool IsExistsResource( ECategory category, int iIndex )
		{
			// Checks for the created object at a category and index. A true result from
			// IsExistsResourceInfo alone does not imply this.
			return ((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).IsExistsResource( category, iIndex );
		}

		/// <summary>
		/// リソースが生成されているか
		/// </summary>
		/// <param name="dataPath">データのパス</param>
		/// <returns>成功したらtrue</returns>
		public bool IsExistsResource( string dataPath )
		{
			// Path-based counterpart of the category check, for resources loaded through
			// LoadResource(callback, string, bool).
			return ((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).IsExistsResource( dataPath );
		}

		/// <summary>
		/// 1つのリソースに対する参照を削除する
		/// </summary>
		/// <param name="category">カテゴリ</param>
		/// <param name="iKey">カテゴリ内のインデックス</param>
		public void ReleaseResource( ECategory category, int iKey )
		{
			((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).ReleaseResource( category, iKey );
		}

		/// <summary>
		/// 1つのリソースを削除
		/// </summary>
		public void ReleaseResource( int iKey )
		{
			((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).ReleaseResource( iKey );
		}

		/// <summary>
		/// ロード済みリソース数を取得する
		/// </summary>
		public int GetTotalLoadedResources()
		{
			// Passes through ResourceManager's own count. Nothing is counted in this class.
			return ((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).GetTotalLoadedResources();
		}

		/// <summary>
		/// Ｊｓｏｎ情報を読み込む
		/// </summary>
		/// <param name="successCallback">成功時に呼ばれる</param>
		/// <param name="errorCallback">失敗した時に呼ばれる</param>
		public void LoadResourceInfo( Action successCallback, Action errorCallback )
		{
			((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).LoadInfo( successCallback, errorCallback );
		}
		/// <summary>
		/// リソースダウンロード
		/// </summary>
		/// <param name="path">パス</param>
		/// <param name="successCallback">成功時</param>
		public void DownLoadResource( string path, ResourceDownLoadSuccessCallback successCallback, ResourceDownLoadErrorCallback errorCallback, bool bForce )
		{
			((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).DownLoadStart( path, successCallback, errorCallback, bForce );
		}

		//ResourceManager---------------------------------------------------------------------------

		//基本Base
		//-------------------------------------------------------------------
		/// <summary>
		/// ファイルが存在しているか調べる
		/// </summary>
		/// <param name="filePath">ファイルのパス名</param>
		/// <returns>存在していたらtrue</returns>
		public bool FileExists(string filePath)
		{
			// Answered by IO, not by ResourceManager. It says only that the file exists, not
			// whether a load of it would succeed.
			return ((IO)m_aSystem[(int)ESystem.IO]).FileExists( filePath );
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// 待ちキューがどのくらいあるかをチェックする
		/// </summary>
		/// <returns>キュー数</returns>
		public int GetNumQue()
		{
			// Counts only the IO service's waiting queue. Network requests sit in a separate list
			// in NetworkManager and are not included.
			return ((IO)m_aSystem[(int)ESystem.IO]).GetNumQue();
		}
		
		//Director---------------------------------------------------------------------
		/// <summary>
		/// シーン管理を設定する
		/// </summary>
		public void SetSceneDirector( Scene.Base director )
		{
			((Director)m_aSystem[(int)ESystem.DIRECTOR]).SetSceneDirector( director );
		}

		/// <summary>
		/// メッセージを取得する
		/// </summary>
		/// <param name="iIndex">ストリングテーブルのインデックス</param>
		/// <returns>文章</returns>
		public string GetMessage( int iIndex )
		{
			// The index selects an entry in the Director's string table. Any bounds handling is up
			// to Director.
			return ((Director)m_aSystem[(int)ESystem.DIRECTOR]).GetMessage( iIndex );
		}

		/// <summary>
		/// 画面比率を取得する
		/// </summary>
		/// <returns>画面比率</returns>
		public Vector2 GetScreenRate()
		{
			// Returns the ratio from the Director without caching it here, so it reflects the
			// Director's current value on each call.
			return ((Director)m_aSystem[(int)ESystem.DIRECTOR]).GetScreenRate();
		}

		/// <summary>
		/// フレードイン
		/// </summary>
		/// <param name="fTime">フレードインの時間</param>
		/// <param name="color">フレードインする色</param>
		public void FadeIn( Color color, float fTime )
		{
			((Director)m_aSystem[(int)ESystem.DIRECTOR]).FadeIn( color, fTime );
		}
		
		/// <summary>
		/// フレードアウト
		/// </summary>
		/// <param name="fTime">フレードアウトの時間</param>
		/// <param name="color">フレードアウトする色</param>
		public void FadeOut( Color color, float fTime )
		{
			((Director)m_aSystem[(int)ESystem.DIRECTOR]).FadeOut( color, fTime );
		}
		
		/// <summary>
		/// フェードしているか
		/// </summary>
		/// <returns>フェードしているならtrue</returns>
		public bool IsFade()
		{
			// Asks the same Director instance that FadeIn and FadeOut drive, so the result follows
			// the last fade started through either.
			return ((Director)m_aSystem[(int)ESystem.DIRECTOR]).IsFade();
		}
		
		/// <summary>
		/// Separate from IsFade, so a fade may be in progress and being drawn as two different
		/// states.
		/// </summary>
		public bool IsFadeDraw()
		{
			// Goes to the same Director as the fade calls.
			return ((Director)m_aSystem[(int)ESystem.DIRECTOR]).IsFadeDraw();
		}

		/// <summary>
		/// ロードのアイコンを有効にする
		/// </summary>
		public void EnableLoadIcon()
		{
			((Director)m_aSystem[(int)ESystem.DIRECTOR]).EnableLoadIcon();
		}

		/// <summary>
		/// ロードのアイコンを消す
		/// </summary>
		public void DisableLoadIcon()
		{
			((Director)m_aSystem[(int)ESystem.DIRECTOR]).DisableLoadIcon();
		}

		/// <summary>
		/// The camera comes from the Director. Callers get the Director's camera, not one owned by
		/// this class.
		/// </summary>
		public UnityEngine.Camera GetCamera()
		{
			// Returns whatever the Director holds, so a caller may see a null reference if the
			// Director has none.
			return ((Director)m_aSystem[(int)ESystem.DIRECTOR]).GetCamera();
		}
		//Director---------------------------------------------------------------------

		//ResourceManager---------------------------------------------------------------------
		/// <summary>
		/// ダウンロード
		/// </summary>
		/// <param name="bForce">何もかも強制的にダウンロードするかどうか</param>
		/// <param name="iMask">強制的にダウンロードするときの指定</param>
		public void DownLoadStart( bool bForce, int iMask )
		{
			((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).DownLoadStart( bForce, iMask );
		}

		/// <summary>
		/// タウンロード　1ファイルずつ
		/// </summary>
		/// <param name="bWriteList">ダウンロードファイルをリストに書き込む場合はtrue</param>
		public void DownLoadFileStart( bool bWriteList, ResourceDownLoadErrorCallback errorCallback )
		{
			((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).DownLoadFileStart( bWriteList, errorCallback );
		}

		/// <summary>
		/// ダウンロード中か探す
		/// </summary>
		/// <returns>ダウンロード中ならtrue</returns>
		public bool IsDownLoad()
		{
			// Reports the ResourceManager download state started by DownLoadStart,
			// DownLoadResource or DownLoadFileStart.
			return ((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).IsDownLoad();
		}

		/// <summary>
		/// ダウンロードするファイル数を取得する
		/// </summary>
		/// <returns>ダウンロードするファイル数</returns>
		public int GetNumDownLoadFile()
		{
			// Paired with GetNumDownLoadedFile for progress. Both come from the same
			// ResourceManager, for example 3 of 10 files done.
			return ((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).GetNumDownLoadFile();
		}

		/// <summary>
		/// ダウンロードした数を取得する
		/// </summary>
		/// <returns>ダウンロードした数</returns>
		public int GetNumDownLoadedFile()
		{
			// Counterpart of GetNumDownLoadFile. Read both in the same frame so the two numbers
			// describe the same moment.
			return ((ResourceManager)m_aSystem[(int)ESystem.RESOURCE]).GetNumDownLoadedFile();
		}
		//ResourceManager---------------------------------------------------------------------
		
		
		

		/// <summary>
		/// 生成
		/// </summary>
		protected override void createBehaviour()
		{
			// The manager's own object becomes the parent of every service object and of the debug
			// object.
			GameObject me = getGameObject();

			// All six services are constructed before any CreateBehaviour runs. The loop below can
			// then rely on every slot being non-null.
			m_aSystem[(int)ESystem.IO] = new IO();
			m_aSystem[(int)ESystem.INPUT] = new InputManager();
			m_aSystem[(int)ESystem.SOUND] = new SoundManager();
			m_aSystem[(int)ESystem.DIRECTOR] = new Director();
			m_aSystem[(int)ESystem.NETWORK] = new NetworkManager();
			m_aSystem[(int)ESystem.RESOURCE] = new ResourceManager();

			// Runs in ESystem order. Within each service, CreateBehaviour comes before
			// SetParentGameObject.
			for( int i = 0; i < (int)ESystem.TOTAL; ++ i )
			{
				// For NetworkManager this registers its START callback, which is what later starts
				// the queue coroutine.
				m_aSystem[i].CreateBehaviour();
				// Parenting ties each service object to the manager's object in the scene
				// hierarchy.
				m_aSystem[i].SetParentGameObject( me );
			}

			// Runs only after every service has been created and parented.
			resident();

			// Only debug builds get the extra display. Release builds never create this object.
			if( UnityEngine.Debug.isDebugBuild )
			{
				GameObject debug = new GameObject( "Debug" );
				// Parented under the manager, so it lives and is destroyed with it.
				debug.transform.parent = me.transform;
				debug.AddComponent<DebugDisplay>();
			}
		}

		/// <summary>
		/// The name given to the manager's GameObject.
		/// </summary>
		protected override string getObjName()
		{
			// Each service supplies its own name in the same way, for example "NetworkManager".
			return "SystemManager";
		}
	}
}
