/*
 * Client-side view data for My Page. It defines the tutorial step enum, a quest day entry that
 * wraps a calendar QuestData with display strings and lock and BP flags, and a serializable
 * summary of a quest result.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App
{
	namespace MyPage
	{
		public enum ETutorialStep
		{
			NONE,
			FIRST,
			SECOND,
			THIRD,
		}

		// クエスト日データ情報
		public struct SQuestDayData
		{
			public App.MyPage.Network.QuestCalendar.QuestData data;
			public string	dateTime;
			public string	days;			// Day
			public string	stageName;		// 都市名
			public string	questName;		// ストーリー名
			public bool		bLock;
			public bool		bUseBp;
		}
		// ストーリー結果
		[System.Serializable]
		public struct SQuestResultData
		{
			/// <summary>
			/// As a List, this field is a reference, so a default-constructed struct leaves it null
			/// and it must be assigned before anything is added.
			/// </summary>
			public List<SQuestResultCharaData>	charaDataList;
			public int	iGetCoin;		// ゲットしたゲーム通貨
			public int	iGetExp;		// ゲットした経験値
			public string	dateTime;
			public bool		bGetChara;		// このクエストで初めてのキャラをゲットしたかどうか
			public SHelperData	helperData;		// エラーになった時に残ったアイテム数を表示する為に使用
			public bool		bGuestHelper;	// ゲストフレンドを使用したかどうか
		}
	}
}
