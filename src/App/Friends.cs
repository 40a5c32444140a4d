/*
 * Friend screen payloads. They cover the top view, whose friend list and received-request list
 * each carry a max_num cap, and the results of sending a request and of searching for a user.
 */
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		namespace Network
		{
			namespace Friend
			{
				public class SFriendTop
				{
					public MyData	my_data;
					public SListInfo friend_info;
					public SListInfo receive_info;
					public bool	new_receive_flg;
				}


				public struct SListInfo
				{
					public int max_num;
					public UserData[] user_list;
				}

				public struct SRequestResult
				{
					public enum EResult
					{
						SUCCESS = 1,
						ERR_OVER_FRIEND_NUM,
						ERR_OVER_RECEIVE_NUM,
						ERR_TARGET_REQ_CANCEL,
						ERR_TARGET_REQ_APPROVE,
					}

					/// <summary>
					/// Holds an EResult value as an int. SUCCESS is 1, so the errors run from 2 to
					/// 5, and 0 matches no member.
					/// </summary>
					public int	result;
				}

				public struct SSearchResult
				{
					public enum EResult
					{
						NOT_FOUND			= 0,
						FOUND				= 1,
						MYSELF				= -1,
					}
					/// <summary>
					/// Holds an SSearchResult.EResult value. MYSELF is -1, so this field can be
					/// negative.
					/// </summary>
					public int        result;
					public UserData   user_data;
				}
			}
		}
	}
}
