/*
 * Drives the quest screens through the host, starting in the my page director, or from the title
 * where a test needs the login path. Taps are given at frame numbers, and the printed log is
 * checked. after cuts the log into the part caused by one tap, and requests counts how many times
 * a URL was sent. Most facts share the fixture's server. Those that need other answers build a
 * temporary server with TestServer.With and dispose it when done.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// MyPage quests: the calendar by month, the confirm screens with a helper, the results, event quests and the
	/// challenge battle; and the calendar and AP rules. The sample month (stubs/GameServer/data/
	/// mypageQuest) opens up to day 10 and unlocks up to day 20; day 1 holds 1001 battle AP 5, 2001 date AP 3, 1002 reward
	/// battle AP 20, 1003 battle AP 30; the user has 8 of 20 AP (mypage/getMypage).
	/// </summary>
	public class QuestTests : IClassFixture<TestServer>
	{
		/// <summary>
		/// c_m_Quest already carries its frame, 200. The other strings are only screen points and
		/// need a frame put in front of them.
		/// </summary>
		const string c_m_Quest = "200 60 1001", c_m_Ok = "380 1061", c_m_Yes = "220 1061", c_m_No = "300 1061";
		/// <summary>
		/// Calendar points for days 1, 12 and 22. In the sample month, 12 is past open_day 10 and
		/// 22 is past unlock_day 20.
		/// </summary>
		const string c_m_Day1 = "248 245", c_m_Day12 = "392 219", c_m_Day22 = "248 167";
		/// <summary>
		/// Quest panels of day 1 as the facts use them: index 0 gives the battle confirm, 1 the
		/// date event confirm, 2 the quest that needs AP 20, and 3 the one that needs AP 30.
		/// </summary>
		static readonly string[] s_m_aPanel = { "620 431", "20 401", "60 401", "100 401" };

		readonly TestServer m_Server;
		public QuestTests(TestServer server) { m_Server = server; }

		/// <summary>
		/// Every call starts the my page director directly with a fresh data folder.
		/// </summary>
		string run(int frames, params string[] taps) { return HostRun.Run(m_Server, HostRun.NewDataDir(), "App.MyPage.Director", frames, taps); }

		// A user past the tutorial (the run from the title goes to the home).
		static TestServer pastTutorial() { return TestServer.With("gameUserSystem/loginUser", "{\"user_flgs\":1}"); }


		// What the run printed from the tap at this frame to the next tap.
		static string after(string log, int frame)
		{
			// The trailing newline keeps frame 35 from matching the marker of frame 350.
			int i = log.IndexOf("at frame " + frame + "\n", StringComparison.Ordinal);
			Assert.True(i >= 0, "tap at " + frame);
			int j = log.IndexOf("[input]", i, StringComparison.Ordinal);
			// If no later tap exists, the slice runs to the end of the log.
			return j < 0 ? log.Substring(i) : log.Substring(i, j - i);
		}

		static int requests(string log, string uri)
		{
			// The match is by substring, so "ConfirmData" counts both battle and date event
			// confirm requests.
			return Array.FindAll(log.Split('\n'), l => l.StartsWith("URL=") && l.Contains(uri)).Length;
		}

		[Fact]
		public void CalendarOpensOnTheLastPlayedMonthAndLoadsOtherMonthsAndToday()
		{
			string log = run(700, c_m_Quest, "350 380 401", "450 500 401", "550 460 401", "620 300 600");
			// After the first month loads, the taps at 350, 450 and 620 each produce one more
			// month request, in that order.
			HostRun.InOrder(log, "load success menu/quest_menu", "mypageQuest/getQuestLastPlayMonthData", "at frame 350", "mypageQuest/getQuestMonthData",
				"at frame 450", "mypageQuest/getQuestRecentMonthData", "at frame 620", "mypageQuest/getQuestMonthData");
		}

		// The server may name no day (sel_day 0): the calendar opens with none chosen and a tap picks one.
		[Fact]
		public void CalendarWithNoDayChosenOpensAndADayTapShowsItsQuests()
		{
			using TestServer server = TestServer.With("mypageQuest/getQuestLastPlayMonthData",
				TestServer.Body("mypageQuest/getQuestLastPlayMonthData").Replace("\"sel_day\":1,", "\"sel_day\":0,"));
			// sel_day is set to 0, so the calendar must open with no day selected and still take a
			// day tap.
			string log = HostRun.Run(server, HostRun.NewDataDir(), "App.MyPage.Director", 500, new[] { c_m_Quest, "400 " + c_m_Day1 });
			Assert.DoesNotContain("Exception", log);
			HostRun.InOrder(log, "mypageQuest/getQuestLastPlayMonthData", "at frame 400", "[text] 4/1 Tue", "[text] Forest Battle");
		}

		[Fact]
		public void DaysPastTheOpenDayOrTheUnlockDayStartNoQuest()
		{
			// Days 12 and 22 only show notices. Day 1 is then tapped twice, because the first tap,
			// at 500, falls while the OK window is still open.
			string log = run(750, c_m_Quest, "300 " + c_m_Day12, "350 " + s_m_aPanel[0], "400 " + c_m_Ok, "450 " + c_m_Day22,
				"500 " + c_m_Day1, "550 " + c_m_Ok, "600 " + c_m_Day1, "650 " + s_m_aPanel[0]);
			Assert.Contains("[text] 4/12 Sat", after(log, 300));
			Assert.Contains("[text] Not open yet", after(log, 350));		// day 12 > open_day 10
			Assert.Contains("[text] Coming soon", after(log, 450));		// day 22 > unlock_day 20
			Assert.DoesNotContain("se103", after(log, 500));				// the window holds the calendar
			Assert.Contains("se103", after(log, 600));
			Assert.Contains("mypageQuest/getBattleConfirmData", after(log, 650));
			// One confirm request over the whole run: the notices and refused taps send none.
			Assert.Equal(1, requests(log, "ConfirmData"));
		}

		[Fact]
		public void QuestOverTheMaxApIsRefusedAndTooLittleApOffersRecoveryFirst()
		{
			// Panel 3 gives a notice closed with OK. Panel 2 offers recovery, refused with No,
			// then offered again and accepted with Yes. After the OK, panel 2 finally opens the
			// confirm screen.
			string log = run(950, c_m_Quest, "350 " + s_m_aPanel[3], "450 " + c_m_Ok, "500 " + s_m_aPanel[2], "600 " + c_m_No,
				"650 " + s_m_aPanel[2], "750 " + c_m_Yes, "820 " + c_m_Ok, "870 " + s_m_aPanel[2]);
			Assert.Contains("[text] Not enough max AP", after(log, 350));	// AP 30 > max 20: a notice only
			Assert.Contains("[text] Not enough AP", after(log, 500));		// AP 20 > 8: recovery for stones offered
			Assert.Contains("Recover your AP for 5 stones?", after(log, 500));
			Assert.DoesNotContain("gameUsers/recoverAp", after(log, 600));
			// Yes at 750 recovers AP for stones, which is why the panel tap at 870 gets through.
			HostRun.InOrder(after(log, 750), "gameUsers/recoverAp", "[text] AP recovered", "se105");
			Assert.Contains("mypageQuest/getBattleConfirmData", after(log, 870));
			Assert.Equal(1, requests(log, "ConfirmData"));
		}

		[Fact]
		public void BattleConfirmWithTheGuestHelperChosenStartsTheBattle()
		{
			string data = HostRun.NewDataDir();
			string log = HostRun.Run(m_Server, data, "App.MyPage.Director", 1000, new[] { c_m_Quest, "350 " + s_m_aPanel[0], "470 " + c_m_Ok,
				"510 " + c_m_Ok, "570 300 371", "650 240 230", "700 340 371", "800 180 371" });
			HostRun.InOrder(log, "mypageQuest/getBattleConfirmData", "at frame 800", "jingle004", "se209", "[scene] Game", "battle/startBattle");
			// SelectGuest 1 in PlayerPrefs shows the helper chosen on the confirm screen was
			// saved.
			Assert.Contains("SelectGuest\t1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
		}

		[Fact]
		public void BattleWonShowsTheQuestResultThenHome()
		{
			var taps = new System.Collections.Generic.List<string> { c_m_Quest, "350 " + s_m_aPanel[0], "470 " + c_m_Ok, "510 " + c_m_Ok, "600 180 371" };
			// Nineteen taps, one every 100 frames from 2500 to 4300, get through the battle's end
			// screens.
			for (int f = 2500; f <= 4300; f += 100) taps.Add(f + " 320 568");	// the battle's "tap to go on" after the win
			taps.Add("4500 180 401");
			taps.Add("4600 180 401");
			string log = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.MyPage.Director", 4700, taps.ToArray());
			HostRun.InOrder(log, "[scene] Game", "jingle000", "battle/applyResult", "[scene] MyPage", "mypageQuest/questBattleResult",
				"load success menu/quest_result", "[text] Level 5 -> 6!", "at frame 4500", "[text] You got Goldx100!", "at frame 4600", "mypageHome/getHome");
		}

		[Fact]
		public void DateEventConfirmGoesToTheEventAndItsResultBackToHome()
		{
			string log = run(1300, c_m_Quest, "350 " + s_m_aPanel[1], "560 180 341", "770 320 300", "810 320 300", "850 20 161", "890 320 300",
				"930 320 300", "1150 20 401");
			HostRun.InOrder(log, "mypageQuest/getDateEventConfirmData", "at frame 560", "se209", "[scene] Event", "dateEvent/applyResult", "[scene] MyPage",
				"mypageQuest/questDateEventResult", "load success menu/event_result", "[text] Affection", "jingle007", "[text] You got Goldx50!",
				"at frame 1150", "mypageHome/getHome");
		}

		[Fact]
		public void QuestResultLeftByARestartIsShownAgainFromTheSavedResult()
		{
			// A minimal saved quest result is built by hand, so a start from the title finds a
			// result to show again.
			var chara = new App.SGameCharaData(new App.SCharaData(1, "", 10), 101, 10, 500, 200, App.Define.EAttribute.FIRE, new App.SCharaSkill(1, 1, "", "", 0));
			var result = new App.MyPage.SQuestResultData { charaDataList = new System.Collections.Generic.List<App.MyPage.SQuestResultCharaData>(),
				iGetCoin = 300, iGetExp = 150, dateTime = "4/1" };
			// Four character entries, each with 15 and a zero-filled array of four.
			for (int i = 0; i < 4; i++) result.charaDataList.Add(new App.MyPage.SQuestResultCharaData(chara, 15, new int[4]));
			var save = new App.MyPage.ComebackQuestResultData { Data = result, Key = 1 };
			string data = HostRun.NewDataDir();
			var stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, save);
			var key = (byte[])typeof(App.SceneBase).GetField("c_m_aRc4Key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			// The result is serialized with BinaryFormatter and RC4-encrypted with the key read
			// from SceneBase's private static field, then written where the game reads it back.
			File.WriteAllBytes(Path.Combine(data, "pvuqvuEbub"), RC4.Encrypt(stream.ToArray(), key));
			// The state stored in PlayerPrefs is the QUEST_RESULT value plus one.
			File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "qwvrwvFcvc\t" + ((int)App.Define.EStateCode.QUEST_RESULT + 1) + "\n");

			using TestServer server = pastTutorial();
			string log = HostRun.Run(server, data, "App.Title.Director", 1400, new[] { "100 320 300", "400 " + c_m_Yes, "1000 180 401", "1100 180 401" });
			// The saved result is shown before the download scene, and only after it is the home
			// loaded.
			HostRun.InOrder(log, "[scene] MyPage", "mypageQuest/questBattleResult", "load success menu/quest_result", "[text] Quest clear",
				"[text] Level 5 -> 6!", "at frame 1000", "[text] You got Goldx100!", "at frame 1100", "[scene] DownLoad", "mypageHome/getHome");
		}

		[Fact]
		public void EventQuestsListTheEventsAndOpenTheConfirmOfAQuest()
		{
			// The tap at 300 911 opens event quests, the one at 320 220 opens an event, and the
			// one at 220 401 opens a quest's confirm screen.
			string log = run(600, "200 300 911", "350 320 220", "450 220 401");
			HostRun.InOrder(log, "mypageQuest/eventQuestTop", "load success eventquestbanner/banner001", "at frame 450", "mypageQuest/getBattleConfirmData");
		}

		[Fact]
		public void ChallengeBattleTopShowsTheBoss()
		{
			using TestServer server = pastTutorial();
			// A user past the tutorial logs in from the title. The tap at 1000 closes the notice
			// my page opens first, and the tap at 1100 opens the challenge battle.
			string log = HostRun.Run(server, HostRun.NewDataDir(), "App.Title.Director", 1300, new[] { "100 320 300", "1000 620 1121", "1100 220 1001" });
			HostRun.InOrder(log, "at frame 1100", "mypageChallengeBattle/top", "load success menu/challenge_battle", "load success boss/boss001");
			Assert.DoesNotContain("Exception", log);
		}
	}
}
