/*
 * User profile payloads. A comment update returns an SCommentResult.EResult as an int (0 failed, 1
 * success) with the new comment. The garo purchase list has entries that pair an id with a
 * quantity, price, bonus, sale flag and remaining time.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace User
			{
				public struct SCommentResult
				{
					public enum EResult
					{
						FAILED = 0,
						SUCCESS = 1,
					};
					public int					result;
					public string				new_comment;
				}

				public struct SGaroPurchaseData
				{
					public int	id;
					public int	num;
					public int	price;
					public int	bonus_num;
					public bool	is_sale;
					public int	remaining_time;
				}

				public struct SGaroPurchaseList
				{
					public SGaroPurchaseData[] garo_purchase_list;
				}
			}
		}
	}

}
