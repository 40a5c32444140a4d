/*
 * Thirteen input kinds such as taps, swipes and flicks, numbered from 0.
 */
namespace App
{
	public enum EInputKey
	{
		TAP,
		LONG_TAP,
		SWIPE_RIGHT,
		SWIPE_LEFT,
		SWIPE_UP,
		SWIPE_DOWN,
		FLICK_RIGHT,
		FLICK_LEFT,
		FLICK_UP,
		FLICK_DOWN,
		BACK,
		TOUCH,
		LONG_TOUCH
	}
}
