/*
 * Thirteen common button styles named by colour, numbered from 0 in listed order.
 */
namespace App
{
	public enum ECommonButtonType
	{
		BLUE,
		BLUE_S,
		GREEN,
		GREEN_L,
		LIME_SS,
		MINT,
		MINT_S,
		MINT_SS,
		ORANGE,
		ORANGE_S,
		PURPLE_S,
		RED,
		RED_S
	}
}
