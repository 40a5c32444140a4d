/*
 * Login bonus payloads. They give the current stamp index on a sheet, the next sheet, the item
 * granted this time and a next_time value. SSheetItemParam pairs a type with a value.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace LoginBonus
			{
				public struct SLoginBonusData
				{
					public int	stamp_idx;
					public Sheet	sheet;
					public Sheet	next_sheet;
					public SGetItem		get_item;
					public int next_time;
				}
	
				public struct SLoginBonusSheet
				{
					public int	stamp_idx;
					public Sheet	sheet;
				}

				public struct SGetItem
				{
					public string	name;
					public int		value;
				}

				public struct SSheetItemParam
				{
					public int type;
					public int value;
				}
			}
		}
	}
}
