/*
 * Item icon states, numbered NONE 0, LOCK 1 and GIFT 2.
 */
namespace App.MyPage
{
	public enum EItemIconType
	{
		NONE,
		LOCK,
		GIFT
	}
}
