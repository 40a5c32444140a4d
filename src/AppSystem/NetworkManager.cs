/*
 * Runs network request objects as coroutines. Queued requests are handled one at a time by a loop
 * started on the START callback, while Request runs a single object at once. Each object runs
 * Exec; on error its Error routine runs and Exec repeats while IsRetry is true, otherwise Success
 * is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace AppSystem
{
	/// <summary>
	/// ネットワーク通信
	/// </summary>
	public class NetworkManager : Base
	{
		private List<ObjBase> m_QueList;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public NetworkManager()
		{
			m_QueList = new List<ObjBase>();
		}
	
		/// <summary>
		/// ネットワークリクエストを登録する
		/// </summary>
		/// <param name="obj">リクエスト</param>
		public void EnQueueRequest( ObjBase obj )
		{
			m_QueList.Add( obj );
		}

		/// <summary>
		/// サーバーにデータを要求
		/// </summary>
		/// <param name="obj">要求データ</param>
		public void Request( ObjBase obj )
		{
			setCoroutine( coroutine( obj ) );
		}
	
		/// <summary>
		/// 生成
		/// </summary>
		protected override void createBehaviour()
		{
			setCallback( BehaviourObj.ECallbackType.START, start );
		}
		
	
		/// <summary>
		/// オブジェクト名
		/// </summary>
		/// <returns>名前</returns>
		protected override string getObjName()
		{
			return "NetworkManager";
		}
		
		private void start()
		{
			setCoroutine( coroutine() );
		}

		private IEnumerator coroutine()
		{
			while( true )
			{
				// Works on a copy so requests added during a yield don't change the list being
				// enumerated; they wait for the next pass.
				List<ObjBase> queList = new List<ObjBase>( m_QueList );
				foreach( ObjBase obj in queList )
				{
					while( true )
					{
						yield return setCoroutine( obj.Exec() );

						if( obj.IsError() )
						{
							yield return setCoroutine( obj.Error() );

							// リトライしない場合はコールバックして終了
							if( obj.IsRetry() )
							{
								// Repeats Exec for the same object after Error has finished.
								continue;
							}
						}
						else
						{
							// 成功した時
							obj.Success();
						}

						break;
					}
					// Reached only after success or a non-retried error.
					m_QueList.Remove( obj );

				}

				// Waits one frame before checking the queue again.
				yield return null;
			}
		}

		private IEnumerator coroutine( Network.ObjBase obj )
		{
			while( true )
			{
				yield return setCoroutine( obj.Exec() );

				if( obj.IsError() )
				{
					yield return setCoroutine( obj.Error() );

					// リトライしない場合はコールバックして終了
					if( obj.IsRetry() )
					{
						continue;
					}
				}
				else
				{
					// 成功した時
					obj.Success();
				}

				break;
			}
		}
	}
}
