/*
 * An asset that ties integer type IDs to audio clips, which can be looked up by ID or picked at
 * random.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アセットを縛るボイスのリスト.
/// </summary>
[System.Serializable]
public class VoiceList : ScriptableObject
{
	/// <summary>
	/// 縛る情報.
	/// </summary>
	[System.Serializable]
	public class Data
	{
		public int m_iTypeId;
		public AudioClip m_AudioClip;

		public Data( int iTypeId, AudioClip audioClip )
		{
			m_iTypeId = iTypeId;
			m_AudioClip = audioClip;
		}
	}

	public List<Data> m_DataList = new List<Data>();

	/// <summary>
	/// 縛った情報を返す.
	/// </summary>
	/// <param name="iTypeId">タイプID.</param>
	public AudioClip GetData( int iTypeId )
	{
		// Linear search: with duplicate IDs the first entry wins, and an unknown ID returns null.
		foreach( Data data in m_DataList ){
			if( data.m_iTypeId == iTypeId ){
				return data.m_AudioClip;
			}
		}

		return null;
	}

	public AudioClip GetData()
	{
		if( m_DataList.Count == 0 ){
			return null;
		}

		// The int Random.Range excludes its upper bound, so every entry can be picked and the
		// index stays in range.
		return m_DataList[Random.Range( 0, m_DataList.Count )].m_AudioClip;
	}
}
