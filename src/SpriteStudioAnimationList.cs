/*
 * Asset that pairs type ids with animations; GetAnimation scans the list in order and returns the
 * first match, or null.
 */
using System.Collections.Generic;
using SpriteStudio;
using UnityEngine;

[System.Serializable]
public class SpriteStudioAnimationList : ScriptableObject
{
	[System.Serializable]
	public class Data
	{
		// Variables.
		public int m_iTypeId;
		public SsAnimation m_Animation;
		
		// Methods.

		public Data(int iTypeId, SsAnimation animation)
		{
			m_iTypeId = iTypeId;
			m_Animation = animation;
		}
	}
	
	public List<Data> m_DataList = new List<Data>();



	public SsAnimation GetAnimation(int iTypeId)
	{
		// With duplicate ids, only the earliest entry is ever returned.
		foreach(Data data in m_DataList)
		{
			if(data.m_iTypeId == iTypeId)
			{
				return data.m_Animation;
			}
		}
		return null;
	}
}
