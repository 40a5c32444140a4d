/*
 * Shop purchase list. Each SPurchaseData pairs a list id with a quantity, price, bonus quantity,
 * sale flag and remaining time, and item_num travels beside the array.
 */
using UnityEngine;
namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace Item
			{
				public struct SPurchaseData
				{
					public int list_id;
					public int num;
					public int price;
					public int bonus_num;
					public bool is_sale;
					public int remaining_time;
				}

				public struct SPurchaseList
				{
					public SPurchaseData[] items;
					public int item_num;
				}
			}
		}
	}
}
