/*
 * Checks the friend screen in two ways. The sort test creates MenuFriend's private panel and tab
 * classes without constructors, fills panels with user data and sorts them with each of the tab's
 * compare methods. The other tests run the MyPage director through OwnData, with some server
 * answers replaced and typed IDs passed as texts, and check which friend requests were sent and
 * which messages were shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using App.MyPage;
using App.MyPage.Network.Friend;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The friend screen from the home's friend button: tabs, sort, remove, cancel, approve, reject,
	/// search and request, the friend-limit answers; and the sort rules on MenuFriend's own (private)
	/// panel and tab classes.
	/// </summary>
	public class FriendTests
	{
		const BindingFlags c_m_All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Type s_m_Frame = typeof(MenuFriend).GetNestedType("FrameTask", BindingFlags.NonPublic);

		/// <summary>
		/// The panel is created without constructors; SetNo gives its list position, which the
		/// compare methods use to break ties.
		/// </summary>
		static object panel(int no, string id, int lv, int ago, int attr, int rarity, int charaLv)
		{
			object p = RuntimeHelpers.GetUninitializedObject(s_m_Frame.GetNestedType("FriendPanelTask", BindingFlags.NonPublic));
			// GetMethod without binding flags finds only public methods, so SetNo and SetUserData
			// must be public on the private class.
			p.GetType().GetMethod("SetNo").Invoke(p, new object[] { no });
			var user = new UserData { user_id = id, lv = lv, time_ago = ago, chara = new UserChara { attr_id = attr, rarity = rarity, lv = charaLv } };
			p.GetType().GetMethod("SetUserData").Invoke(p, new object[] { user });
			return p;
		}

		// User ids in the order the friend tab's compare for the sort puts them.
		static string[] sorted(string compare, List<object> panels)
		{
			object tab = RuntimeHelpers.GetUninitializedObject(s_m_Frame.GetNestedType("FriendTabTask", BindingFlags.NonPublic));
			// The compare is declared on TabBaseTask but invoked on a FriendTabTask, so
			// FriendTabTask must derive from it or Invoke throws.
			MethodInfo m = s_m_Frame.GetNestedType("TabBaseTask", BindingFlags.NonPublic).GetMethod(compare, c_m_All);
			var list = new List<object>(panels);
			// List.Sort is not stable, so the expected tie orders here come only from the compare
			// itself.
			list.Sort((a, b) => (int)m.Invoke(tab, new[] { a, b }));
			return list.Select(p => (string)p.GetType().GetMethod("GetUserId").Invoke(p, null)).ToArray();
		}

		[Fact]
		public void SortOrdersByLoginAscendingLevelsAndRarityDescendingAndTiesKeepTheListOrder()
		{
			var panels = new List<object> {
				panel(2, "c", 9, 600, 1, 9, 40), panel(0, "a", 18, 7500, 2, 5, 30), panel(3, "d", 25, 600, 2, 5, 18), panel(1, "b", 32, 120, 3, 7, 30) };
			// compareLogin puts c before d although both logged in 600 ago (numbers 2 and 3);
			// compareAttribute puts a before d (both attribute 2) and compareRarity a before d
			// (both rarity 5), by numbers 0 and 3.
			Assert.Equal(new[] { "a", "b", "c", "d" }, sorted("compareOrder", panels));
			Assert.Equal(new[] { "b", "c", "d", "a" }, sorted("compareLogin", panels));
			Assert.Equal(new[] { "b", "d", "a", "c" }, sorted("compareUserLevel", panels));
			Assert.Equal(new[] { "c", "a", "d", "b" }, sorted("compareAttribute", panels));
			Assert.Equal(new[] { "c", "b", "a", "d" }, sorted("compareRarity", panels));
			Assert.Equal(new[] { "c", "a", "b", "d" }, sorted("compareCharaLevel", panels));
		}
	
		/// <summary>
		/// Ends with the separator so test taps can be appended directly.
		/// </summary>
		const string c_m_Open = "300 100 911|";

		/// <summary>
		/// The URI must be followed by whitespace, so a name that only starts with it does not
		/// count.
		/// </summary>
		static bool sent(string log, string uri) { return Regex.IsMatch(log, "URL=\\S*/mypageFriend/" + uri + "\\s"); }

		[Fact]
		public void SortedListRemovesCancelsApprovesAndRejectsFromTheTabs()
		{
			using var data = new OwnData();
			string log = data.Run(1550, c_m_Open + "500 140 521|550 500 521|650 20 521|720 220 1061|850 100 491|900 20 521|960 220 1061|"
				+ "1100 220 521|1150 20 521|1210 220 1061|1350 20 521|1410 300 1061|1470 220 1061");
			Assert.True(sent(log, "friendTop"));
			Assert.Contains("[text] Remove Bob from your friends?", log);
			Assert.True(sent(log, "removeFriend"));
			// The friend count falls from 5/20 after the removal to 4/20 after the cancel.
			Assert.Contains("[text] 5/20", log);
			Assert.Contains("[text] Cancel your friend request to Frank?", log);
			Assert.True(sent(log, "requestCancel"));
			Assert.Contains("[text] 4/20", log);
			Assert.Contains("[text] Accept the friend request from Grace?", log);
			Assert.True(sent(log, "requestApprove"));
			Assert.Contains("[text] Reject the friend request from Heidi?", log);
			Assert.True(sent(log, "requestReject"));
		}

		[Fact]
		public void EmptyIdIsRefusedAndARequestOverTheTargetsLimitIsTold()
		{
			// A friendRequest result of 3 is answered with the target's limit message.
			using var data = new OwnData("mypageFriend/friendRequest", "{\"result\":3}");
			string log = data.Run(1100, c_m_Open + "500 340 521|550 260 521|620 380 1061|700 380 521|760 260 521|860 20 431|920 220 1061", "100000099");
			int iRefused = log.IndexOf("[text] No user has that ID.");
			Assert.True(iRefused > 0);
			// The empty-ID refusal comes before any searchFriend request, so it is decided without
			// the server.
			Assert.True(Regex.Match(log, "URL=\\S*/mypageFriend/searchFriend").Index > iRefused);
			Assert.Contains("[text] Send a friend request to Ivan?", log);
			Assert.True(sent(log, "friendRequest"));
			Assert.Contains("[text] Ivan cannot receive more requests.", log);
		}

		[Fact]
		public void UnknownIdFindsNobodyAndApprovingAtTheFriendLimitIsRefused()
		{
			// searchFriend result 0 finds nobody for the typed ID 12345, and requestApprove result
			// 2 means the user's own friend list is full.
			using var data = new OwnData("mypageFriend/searchFriend", "{\"result\":0}", "mypageFriend/requestApprove", "{\"result\":2}");
			string log = data.Run(1000, c_m_Open + "500 340 521|550 380 521|600 260 521|680 380 1061|750 220 521|800 20 521|860 220 1061", "12345");
			Assert.True(sent(log, "searchFriend"));
			Assert.True(log.IndexOf("[text] No user has that ID.") > Regex.Match(log, "URL=\\S*/mypageFriend/searchFriend").Index);
			Assert.True(sent(log, "requestApprove"));
			Assert.Contains("[text] Cannot accept", log);
			Assert.Contains("[text] Your friend list is full.", log);
		}
	}
}
