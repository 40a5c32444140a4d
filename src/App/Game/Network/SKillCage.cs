/*
 * Plain data struct carrying a single integer grade.
 */
namespace App.Game.Network
{
	public struct SKillCage
	{
		public int grade;
	}
}
