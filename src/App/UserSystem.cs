/*
 * Account responses. Takeover registration reports a status that ETakeoverRegisterStatus
 * enumerates, along with its data and renew_ok_time. Login returns user_flgs, and start info pairs
 * a birthday error flag with a nickname check that flags NG words and gives the resulting
 * nickname.
 */
using UnityEngine;

namespace App
{
	namespace Network
	{
		namespace User
		{
			public enum ETakeoverRegisterStatus
			{
				SUCCESS	= 1,
				ALREADY	= 2,
				ERROR_ALREADY_TAKEOVER = 3,
				ERROR_REGENERATE = 4,
				ERROR_UNKNOWN = 10,
			}

			public struct SCheckTakeoverRegister
			{
				public int				status;
				public TakeoverData		data;
			}

			public struct SResultLogin
			{
				public int	user_flgs;
			}
			public struct SResultNickname
			{
				public bool	is_ngword;
				public string	new_nickname;
			}
			public struct SResultStartInfo
			{
				// 誕生日異常
				public bool is_birthday_error;
				// ニックネーム
				public SResultNickname result_nickname;
			}

			public struct SResultTakeoverRegister
			{
				public int status;
				public int renew_ok_time;
			}
		}
	}
}
