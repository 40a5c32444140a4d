/*
 * Plain value structs that group quest, event and selection data for MyPage. The two serializable
 * character structs are the character entries of the results built by Game.Data and Event.Data;
 * the others only bundle their constructor arguments.
 */
using System;
using UnityEngine;

namespace App.MyPage
{
    public struct SQuestData
    {
        public SQuestDayData dayData;
        public bool bEvent;
        
        public SQuestData(SQuestDayData _dayData, bool _bEvent)
        {
            dayData = _dayData;
            bEvent = _bEvent;
        }
    }
    
    public struct SEventCharaData
    {
        public SCharaData charaData;
        public int iBgId;
        
        public SEventCharaData(SCharaData _charaData, int _iBgId)
        {
            charaData = _charaData;
            iBgId = _iBgId;
        }
    }
	
	[Serializable]
    public struct SQuestResultCharaData
    {
		public SQuestResultCharaData(
			SGameCharaData _data, int _iAddAffection, int[] _aiStar)
		{
			data = _data;
			iAddAffection = _iAddAffection;
			aiStar = _aiStar;
		}

        public SGameCharaData data;
		public int iAddAffection;
		/// <summary>
		/// Holds the MemberData star array itself, indexed by attribute, rather than a snapshot of
		/// the counts.
		/// </summary>
		public int[] aiStar;
    }
	
	[Serializable]
    public struct SEventResultCharaData
    {
        public SEventResultCharaData(SCharaData _data)
        {
            data = _data;
        }
        
        public SCharaData data;
    }

    /// <summary>
    /// The constructor sets all three fields at once.
    /// </summary>
    public struct SSelectQuestData
    {
        public SSelectQuestData(
            int _iSelectMonth,
            int _iSelectDay,
            long _lQuestId )
        {
            iSelectMonth = _iSelectMonth;
            iSelectDay = _iSelectDay;
            lQuestId = _lQuestId;
        }

        public int iSelectMonth;
        public int iSelectDay;
        public long lQuestId;
    }
}
