using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using App.MyPage;
using App.MyPage.Network;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// MyPage: director, frame, home and the common menus, reached as the game does (title -> login -> download -> my page),
	/// and the rules they rest on (AP recovery, present filter, stone checks).
	/// </summary>
	public class MyPageTests : IClassFixture<TestServer>, IClassFixture<MyPageTests.Returning>
	{
		/// <summary>The server for a returning user (login answers user_flgs bit 0: tutorial done).</summary>
		public sealed class Returning : IDisposable
		{
			public readonly TestServer Server = server();
			public void Dispose() { Server.Dispose(); }
		}

		readonly TestServer m_New, m_Server;
		public MyPageTests(TestServer server, Returning returning) { m_New = server; m_Server = returning.Server; }

		const string c_m_MenuList = "450 180 1001", c_m_Ok = "380 1061", c_m_Yes = "220 1061";

		string run(int frames, params string[] taps) { return run(m_Server, HostRun.NewDataDir(), frames, taps); }

		// From the title: tap to log in, then close the notice web view my page opens first (jobs tap from frame 450).
		static string run(TestServer server, string data, int frames, string[] taps, params string[] texts)
		{
			string[] all = new string[taps.Length + 2];
			all[0] = "100 320 300"; all[1] = "300 620 1121";
			taps.CopyTo(all, 2);
			return HostRun.Run(server, data, "App.Title.Director", frames, all, texts);
		}

		// A returning user's server, where the getMypage body has from replaced by to.
		static TestServer server(string from = null, string to = null)
		{
			string mypage = TestServer.Body("mypage/getMypage");
			return TestServer.With("gameUserSystem/loginUser", "{\"user_flgs\":1}", "mypage/getMypage", from == null ? mypage : mypage.Replace(from, to));
		}


		// The frame shows level 5, AP 8/20, 5000 Garo, 30 stones, BP 1/3; one AP comes back a second later.
		[Fact]
		public void MyPageShowsTheFrameAndApRecovers()
		{
			string log = run(900, c_m_MenuList);
			HostRun.InOrder(log, "gameUserSystem/loginUser", "[scene] MyPage", "mypage/getMypage", "mypageHome/getHome",
				"[text] 8 / 20", "[text] 5000", "[text] 5\n", "[text] 30\n", "[text] 1/3\n", "[text] 9 / 20");
			HostRun.InOrder(log, "tap (180, 1001)", "se101", "load success menu/menu_list");
			Assert.DoesNotContain("Exception", log);
		}

		[Fact]
		public void PresentsAreReceivedOneByOneAndAllAndTheHistoryShown()
		{
			string log = run(1700, "450 180 911", "650 320 768", "850 " + c_m_Ok, "1050 320 218", "1150 " + c_m_Yes, "1300 " + c_m_Ok, "1450 440 880");
			HostRun.InOrder(log, "mypagePresent/getPresentList", "mypagePresent/getPresent", "[text] You received Magic Stonex2.", "se105",
				"mypagePresent/getPresentList", "tap (320, 218)", "mypagePresent/getPresent", "[text] You received 2 presents.",
				"mypagePresent/getPresentHistory", "[text] Event reward");
		}

		[Fact]
		public void DueLoginBonusIsClaimedAndTheSheetCanBeViewed()
		{
			using TestServer due = server("\"login_bonus_time\":1700003600", "\"login_bonus_time\":1700000000");
			string log = run(due, HostRun.NewDataDir(), 1200, new[] { "400 320 300", "650 620 1121", "800 180 1001", "1000 580 941" });
			HostRun.InOrder(log, "mypageLoginBonus/updateLoginBonus", "[text] You got Magic Stonex5!", "se105", "tap (320, 300)", "mypageHome/getHome",
				"tap (580, 941)", "mypageLoginBonus/getLoginBonusSheet");
		}

		[Fact]
		public void VolumesAreKeptForTheNextStart()
		{
			string data = HostRun.NewDataDir();
			run(m_Server, data, 1100, new[] { c_m_MenuList, "650 60 911", "850 280 800 440 800 10", "950 280 700 120 700 10" });
			string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt"));
			Assert.Contains("BGMVolume\t1", prefs);
			Assert.Contains("SEVolume\t0", prefs);
			// the BGM cursor starts on the last slot: dragging it one slot left gives 0.75
			run(m_Server, data, 1000, new[] { c_m_MenuList, "650 60 911", "850 440 800 360 800 10" });
			Assert.Contains("BGMVolume\t0.75", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
		}

		[Fact]
		public void ItemGaroAndExpAreBought()
		{
			HostRun.InOrder(run(1500, c_m_MenuList, "650 540 941", "850 320 768", "1050 320 760", "1200 " + c_m_Yes, "1400 " + c_m_Ok),
				"mypageItem/getPurchaseList", "[text] Buy Magic Stone for 5 magic stones?", "mypageItem/purchaseItem", "[text] You bought Magic Stone x1.", "se105", "[text] 25\n");
			HostRun.InOrder(run(1100, "450 300 1031", "650 320 760", "800 " + c_m_Yes, "1000 " + c_m_Ok),
				"gameUsers/getGaroPurchaseList", "gameUsers/purchaseGaro", "[text] You got 1000 Garo.", "se105", "[text] 6000\n", "[text] 29\n");
			HostRun.InOrder(run(1000, "450 340 1031", "650 320 760", "800 " + c_m_Yes),
				"[text] Use 10 magic stones for 180 EXP?", "gameUsers/purchaseExp", "[text] 6\n", "jingle002", "[text] Level up");
		}

		[Fact]
		public void TooFewStonesOfferTheStoneShopInsteadOfBuying()
		{
			using TestServer poor = server("\"magic_stone\":30", "\"magic_stone\":5");
			string exp = run(poor, HostRun.NewDataDir(), 1100, new[] { "450 340 1031", "650 320 760", "800 " + c_m_Yes, "950 " + c_m_Yes });
			Assert.DoesNotContain("gameUsers/purchaseExp", exp);
			HostRun.InOrder(exp, "[text] You do not have enough magic stones. Buy magic stones?", "shops/getBuyStoneList");
			// the second item costs 12 stones
			string item = run(poor, HostRun.NewDataDir(), 1400, new[] { c_m_MenuList, "650 540 941", "850 320 768", "1050 320 680", "1200 " + c_m_Yes, "1300 " + c_m_Yes });
			Assert.DoesNotContain("mypageItem/purchaseItem", item);
			HostRun.InOrder(item, "[text] Buy Magic Stonex3 for 12 magic stones?", "[text] You do not have enough magic stones.", "shops/getBuyStoneList");
		}

		// The second product of the list is tapped.
		[Fact]
		public void StonePurchaseThroughTheStoreIsUnpaid()
		{
			string log = run(1100, "450 380 1031", "650 320 680", "850 " + c_m_Ok);
			HostRun.InOrder(log, "shops/getBuyStoneList", "[text] Buy this item?", "shops/checkBuyStone", "purchase stone_060: unpaid");
			Assert.DoesNotContain("gameUsers/syncStone", log);
		}

		[Fact]
		public void TakeoverCodeIsShownAndRenewed()
		{
			HostRun.InOrder(run(1200, c_m_MenuList, "650 620 941", "850 300 1061", "1050 " + c_m_Ok),
				"gameUsers/checkRegisterTakeover", "[text] Code: ABCDEFGH12345678", "gameUsers/registerTakeover",
				"[text] Your takeover code was renewed.", "gameUsers/checkRegisterTakeover");
		}

		// Quest 1002 of day 1 needs 19 AP: the check offers recovery for 5 stones.
		[Fact]
		public void TooLittleApForAQuestIsRecoveredWithStones()
		{
			HostRun.InOrder(run(1300, "450 60 1001", "650 248 245", "850 60 401", "1000 " + c_m_Yes),
				"[text] Recover your AP for 5 stones?", "gameUsers/recoverAp", "[text] Your AP is full.", "[text] 20 / 20");
		}

		// A comment is cut to 20 characters while the keyboard is open.
		[Fact]
		public void TheCommentIsEditedOnTheFriendPage()
		{
			string log = run(m_Server, HostRun.NewDataDir(), 900, new[] { "450 100 911", "650 60 521" }, "ABCDEFGHIJKLMNOPQRSTUVWXY");
			HostRun.InOrder(log, "mypageFriend/friendTop", "[text] Nice to meet you", "[keyboard] \"ABCDEFGHIJKLMNOPQRSTUVWXY\"", "gameUsers/setComment",
				"[text] Your comment was updated.", "[text] ABCDEFGHIJKLMNOPQRST\n");
			Assert.DoesNotContain("ABCDEFGHIJKLMNOPQRSTU", log.Substring(log.IndexOf("gameUsers/setComment")));
		}

		// A new user agrees to the policy, watches the prologue and is led home -> quest -> day 1 -> quest -> start; wins the
		// shipped battle (its help windows closed, its boss wave), sees the result, is led to day 2's date event, plays it and
		// from its result names the user (cut to 8 characters), which the server echoes back.
		[Fact]
		public void TheTutorialLeadsFromTheTitleThroughTheBattleAndTheDateToCreateUser()
		{
			var taps = new System.Collections.Generic.List<string> { "100 320 300", "400 " + c_m_Yes,
				"1600 320 300", "1750 60 1001", "2000 320 300", "2150 248 245", "2350 620 431", "2600 320 300", "2750 180 371" };
			for (int f = 3000; f <= 5400; f += 100) taps.Add(f + " 320 300");	// the battle's help windows and "tap to go on"
			taps.AddRange(new[] { "5600 180 401", "5700 180 401", "5800 180 401", "6000 60 1001", "6300 320 300", "6400 20 401", "6610 180 341",
				"6820 320 300", "6860 320 300", "6900 20 161", "6940 320 300", "6980 320 300", "7200 20 401",
				"7300 320 300", "7380 340 731", "7410 220 731", "7480 " + c_m_Yes });
			string log = HostRun.Run(m_New, HostRun.NewDataDir(), "App.Title.Director", 7600, taps.ToArray(), "Bartholomew");
			HostRun.InOrder(log, "[scene] Prologue", "[scene] MyPage", "[text] This is your home. Tap Quest below to start your first quest.",
				"tap (60, 1001)", "mypageQuest/getQuestLastPlayMonthData", "[text] Pick a day that has a quest.", "tap (248, 245)",
				"mypageQuest/getBattleConfirmData", "[text] Check your party and tap Start.", "tap (180, 371)", "[scene] Game",
				"battle/startBattle", "load success menu/boss_hp", "jingle000", "battle/applyResult", "mypageQuest/questBattleResult",
				"[text] You got Goldx100!", "[text] Events", "tap (20, 401)", "mypageQuest/getDateEventConfirmData", "[scene] Event",
				"dateEvent/startDateEvent", "dateEvent/applyResult", "mypageQuest/questDateEventResult", "[text] You got Goldx50!",
				"[scene] CreateUser", "[keyboard] \"Bartholomew\"", "[text] Name: Bartholo\\n", "new_nickname", "Bartholo", "gameUsers/setGameStartData");
			Assert.DoesNotContain("Bartholom", log.Substring(log.IndexOf("[text] Name: ")));
		}

		// Director.UserDataUpdateTask.UpdateApTask: one AP per (full_rec - one_rec) / (max_ap - ap - 1) seconds, full at full_rec.
		[Fact]
		public void ApRecoversOnePerIntervalUntilFull()
		{
			Data data = new Data();
			SMypageData page = new SMypageData();
			page.user_data.ap = 8; page.user_data.max_ap = 20;
			page.user_data.one_rec = 1000003; page.user_data.full_rec = 1000036;
			data.SetMyPageData(page);
			data.CurrentTime = Common.Utility.UnixTimeToDateTime(1000000);
			Type type = typeof(Director).GetNestedType("UserDataUpdateTask", BindingFlags.NonPublic).GetNestedType("UpdateApTask", BindingFlags.NonPublic);
			object task = Activator.CreateInstance(type, data);
			type.GetMethod("Initialize").Invoke(task, null);
			Action<double> exec = d => type.GetMethod("Exec").Invoke(task, new object[] { d });

			exec(2.0);
			Assert.Equal(8, data.Ap);
			exec(1.0);
			Assert.Equal(9, data.Ap);
			exec(7.0);	// two more intervals and 1 s into the next
			Assert.Equal(11, data.Ap);
			Assert.Equal(2.0, data.RecoveryAp.TotalSeconds, 3);
			exec(26.0);
			Assert.Equal(20, data.Ap);
			Assert.Equal(TimeSpan.Zero, data.FullRecoveryAp);
		}

		// MenuPresent's tabs filter presents by the object type in the id's top byte: all, all but characters, characters.
		[Fact]
		public void PresentTabsFilterByObjectType()
		{
			Type frame = typeof(MenuPresent).GetNestedType("FrameTask", BindingFlags.NonPublic);
			Type tab = frame.GetNestedType("TabTask", BindingFlags.NonPublic);
			object task = RuntimeHelpers.GetUninitializedObject(tab);
			MethodInfo conv = tab.GetMethod("convDataList", BindingFlags.NonPublic | BindingFlags.Instance);
			var items = new App.MyPage.Network.Present.SPresentItem[]
			{
				new App.MyPage.Network.Present.SPresentItem { obj_id = 1L << 56 | 3 },	// character
				new App.MyPage.Network.Present.SPresentItem { obj_id = 2L << 56 | 1 },	// item
				new App.MyPage.Network.Present.SPresentItem { obj_id = 3L << 56 },		// coin
			};
			Func<int, int> count = filter => ((ICollection)conv.Invoke(task, new object[] { items, filter })).Count;
			Assert.Equal(3, count(255));
			Assert.Equal(2, count(254));
			Assert.Equal(1, count(1));
		}

		[Fact]
		public void TutorialNeverReportsALoginBonus()
		{
			Data data = new Data();
			data.SetGetLoginBonus(true);
			Assert.True(data.IsGetLoginBonus());
			new TutorialAcceptData().Reflection(data);
			Assert.True(data.IsTutorialFirst());
			Assert.False(data.IsGetLoginBonus());
		}
	}
}
