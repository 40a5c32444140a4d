using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The server stand-in on its own copy of the body files, with some URIs answered otherwise
	/// ("controller/action", JSON body pairs); runs the my page with taps "frame x y|...".
	/// </summary>
	sealed class OwnData : IDisposable
	{
		readonly TestServer m_Test;

		public OwnData(params string[] uriBody) { m_Test = TestServer.With(uriBody); }

		public string Run(int frames, string taps, params string[] texts)
		{
			return HostRun.Run(m_Test, HostRun.NewDataDir(), "App.MyPage.Director", frames, taps.Split('|'), texts);
		}

		public void Dispose() { m_Test.Dispose(); }
	}

	/// <summary>Gacha draws from the my page's frame icon: the stone check, the end-of-period answer, the retry loop and where the best draw is shown; the rescue gacha after a battle.</summary>
	public class GachaTests
	{
		const string c_m_Open = "300 140 1001|";

		// Requests answered without error (the client prints "URL=<uri>" for each).
		static int sent(string log, string uri) { return Regex.Matches(log, "URL=\\S*/" + uri + "\\s").Count; }

		// The battle icons in the order the effect makes its stars (its screen slots).
		static string[] stars(string log) { return Regex.Matches(log, @"load success battle/(icon\d+)").Select(m => m.Groups[1].Value).ToArray(); }

		[Fact]
		public void SingleDrawPaysItsPriceAndGoesThroughTheEffectToTheGotCharacterScreen()
		{
			using var data = new OwnData();
			string log = data.Run(1100, c_m_Open + "450 500 611|520 220 1061|900 320 300|1000 300 701");
			Assert.Contains("[text] Draw 1 for 5 magic stones?\\nMagic stones: 30", log);
			Assert.Equal(1, sent(log, "mypageGacha/execGacha"));
			Assert.Contains("load success menu/gacha_effect_bg_normal", log);
			Assert.Contains("se112", log);
			Assert.DoesNotContain("se113", log);
			Assert.Contains("load success menu/get_chara", log);
			Assert.Contains("[text] 25", log);
			Assert.Equal(2, sent(log, "mypageGacha/getGachaTop"));
		}

		[Fact]
		public void MultiDrawShowsTheBestCharacterInTheMiddleStar()
		{
			var multi = JsonNode.Parse(File.ReadAllText(Path.Combine(HostRun.Root, "stubs", "GameServer", "data", "mypageGacha", "execGacha.json")));
			var list = new JsonArray();
			foreach (var (pic, rarity) in new[] { (2, 7), (1, 3), (3, 1), (4, 5), (5, 1), (6, 9) })
				list.Add(JsonNode.Parse("{\"type\":1,\"meet\":{\"chara_id\":" + pic + ",\"pic_id\":" + pic + ",\"rarity\":" + rarity + ",\"name\":\"C" + pic + "\"}}"));
			multi["get_chara_list"] = list;
			using var data = new OwnData("mypageGacha/execGacha", multi.ToJsonString());
			string log = data.Run(900, c_m_Open + "450 460 611|520 220 1061");
			Assert.Contains("[text] Draw 6 for 25 magic stones?\\nMagic stones: 30", log);
			string[] icons = stars(log);
			Assert.Equal(6, icons.Distinct().Count());
			Assert.Equal("icon006", icons[3]);
			Assert.Contains("se113", log);
		}

		[Fact]
		public void ShortStonesOfferThePurchaseAndAnEndedGachaReloadsTheList()
		{
			var mypage = JsonNode.Parse(File.ReadAllText(Path.Combine(HostRun.Root, "stubs", "GameServer", "data", "mypage", "getMypage.json")));
			mypage["user_data"]["magic_stone"] = 20;
			using var data = new OwnData("mypage/getMypage", mypage.ToJsonString(), "mypageGacha/execGacha", "{\"$error\":2102}");
			string log = data.Run(1000, c_m_Open + "450 460 611|520 220 1061|600 300 1061|700 500 611|770 220 1061|870 380 1061");
			int iShort = log.IndexOf("[text] You do not have enough magic stones. Buy magic stones?");
			Assert.True(iShort > 0);
			Assert.True(log.IndexOf("execGacha ResId:2102") > iShort);
			Assert.Contains("[text] This gacha has ended. The list will be updated.", log);
			Assert.Equal(2, sent(log, "mypageGacha/getGachaTop"));
		}

		[Fact]
		public void RescueInTheBattleOpensTheRescueGachaAfterTheQuestResultThenTheFriendRequest()
		{
			var battle = JsonNode.Parse(File.ReadAllText(Path.Combine(HostRun.Root, "stubs", "GameServer", "data", "battle", "startBattle.json")));
			battle["em_grp_list"][0]["line_list"][0]["em_list"][1]["grade"] = 2;	// the first wave's middle walker holds a cage
			using var data = new OwnData("battle/startBattle", battle.ToJsonString());
			// quest, its panel, two first-visit windows, guest helper, start; the battle's "go on"; quest result
			string taps = "200 60 1001|350 620 431|470 380 1061|510 380 1061|570 300 371|650 240 230|700 340 371|800 180 371|";
			for (int f = 2600; f <= 4200; f += 100) taps += f + " 320 568|";
			// how-to OK, draw, Yes, effect, got-chara OK, friend request, its OK
			string log = data.Run(5550, taps + "4400 180 401|4500 180 401|4600 380 1061|4700 220 551|4770 220 1061|5100 320 300|5200 300 701|5350 140 491|5450 380 1061");
			int i = 0;
			foreach (string item in new[] { "mypageQuest/questBattleResult", "load success menu/result_gacha", "[text] Use 10 magic stones to try the rescue?",
				"mypageGacha/execRescueGacha", "load success menu/gacha_effect", "load success menu/get_chara", "[text] Cecil", "load success menu/friend_request",
				"mypageFriend/friendRequest", "[text] A friend request was sent to Guest.", "mypageHome/getHome" })
			{ i = log.IndexOf(item, i, StringComparison.Ordinal); Assert.True(i >= 0, item); }
			Assert.Equal(1, sent(log, "mypageGacha/execRescueGacha"));
		}

		[Fact]
		public void RetryGachaDrawsAgainUntilTheResultIsKept()
		{
			using var data = new OwnData();
			string log = data.Run(1600, c_m_Open + "450 580 641|500 460 611|570 220 1061|950 320 300|1000 260 581|1400 320 300|1450 220 581|1500 220 581");
			Assert.Equal(2, sent(log, "mypageGacha/execRetryGacha"));
			Assert.Contains("[text] Keep this result?\\nChoose No to draw again.", log);
			Assert.Contains("[text] Keep this result? It cannot be drawn again.", log);
			Assert.Equal(1, sent(log, "mypageGacha/retryGachaApplyResult"));
			string[] icons = stars(log);
			Assert.Equal(new[] { "icon008", "icon008" }, new[] { icons[1], icons[4] });
			Assert.Contains("load success menu/get_chara", log);
		}
	}
}
