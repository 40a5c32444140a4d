/*
 * Progress flags are single-bit masks, so several can be combined into one value with bitwise OR.
 */
using UnityEngine;

namespace App
{
	namespace User
	{
		// 進捗フラグ
		public enum EFlag
		{
			TUTORIAL_CLEAR	= ( 1 << 0 ),
		}
	}
}
