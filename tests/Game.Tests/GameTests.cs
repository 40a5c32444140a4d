using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The battle scene, started from my page's quest confirm screen (quest 1001 of day 1; party of
	/// mypageQuest/getBattleConfirmData) on the stand-in's battle (battle/startBattle.json:
	/// three waves and a boss) or on a battle of the test. Centre board slid down = the centre member's skill; the common
	/// window's Yes/No at (220,1061)/(300,1061).
	/// </summary>
	public class GameTests : IClassFixture<TestServer>
	{
		static readonly string[] s_m_aToBattle = { "200 60 1001", "350 248 245", "400 620 431", "520 380 1061", "560 380 1061", "620 180 371" };
		const string c_m_Skill = "1080 320 110 320 80 5";

		readonly TestServer m_Server;
		public GameTests(TestServer server) { m_Server = server; }

		static string run(TestServer server, string data, int frames, params string[] taps)
		{
			return HostRun.Run(server, data, "App.MyPage.Director", frames, s_m_aToBattle.Concat(taps).ToArray());
		}


		// Numbers the battle showed (damage popups, counters) from the first mark on.
		static int[] numbers(string log, string from)
		{
			return Regex.Matches(log.Substring(log.IndexOf(from, StringComparison.Ordinal)), @"^\[text\] (\d+)$", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		}

		static bool any(int[] values, int min, int max) { return values.Any(v => v >= min && v <= max); }

		static string em(int iAttr, int iHp, int iPic) { return "{\"type\":1,\"grade\":0,\"em_id\":1,\"pic_id\":" + iPic + ",\"hp\":" + iHp + ",\"dmg\":1,\"row_w\":1,\"garo\":10,\"exp\":1,\"attr\":" + iAttr + ",\"st_attr\":1,\"star\":0,\"atk_prm\":null}"; }
		static string wave(params string[] enemies) { return "{\"line_list\":[{\"em_list\":[" + string.Join(",", enemies) + "]}],\"itvl\":1.0,\"boss\":null}"; }
		const string c_m_AllAttack = "{\"type\":2,\"skill_id\":1,\"tgt_attr\":0,\"charge\":4.0,\"duration\":0,\"value\":2.0}";
		// A three-lane fire shooter (lane 0) that beats any party in two volleys (6 s apart) and does not die to shots.
		const string c_m_Beater = "{\"type\":2,\"grade\":0,\"em_id\":1,\"pic_id\":2,\"hp\":300000,\"dmg\":1,\"row_w\":3,\"garo\":0,\"exp\":0,\"attr\":1,\"st_attr\":1,\"star\":0,\"atk_prm\":{\"type\":1,\"rng\":1,\"atk_id\":0,\"pic_id\":2,\"pow\":400000,\"attr\":1,\"itvl\":6.0,\"spd_rate\":1.0}}";

		// The stand-in's bodies with this battle: its waves; every member shoots water at 1500, the centre one has this skill.
		static TestServer battle(float fSpeed, string centreSkill, params string[] waves)
		{
			Func<int, string, string> member = (id, s) => "{\"chara_id\":" + id + ",\"skill\":" + s + ",\"atk_prm\":{\"type\":1,\"rng\":1,\"atk_id\":0,\"pic_id\":1,\"pow\":1500,\"attr\":2,\"itvl\":1.0,\"spd_rate\":1.0},\"is_birthday\":false,\"extra_data\":{\"type\":0,\"tgt_chara_id\":0,\"val\":0},\"is_ex_effect\":false}";
			string none = "{\"type\":0,\"skill_id\":0,\"tgt_attr\":0,\"charge\":0,\"duration\":0,\"value\":0}";
			return TestServer.With("battle/startBattle", "{\"continue_stone\":1,\"combo_rate\":0.1,\"rec_time\":5,\"rec_val\":20,\"love_max\":3,\"love_time\":5,\"friend_bonus\":0,\"bgm_id\":2,\"boss_bgm_id\":2,\"bg_id\":1,\"em_spd_rate\":"
				+ fSpeed.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"em_grp_list\":[" + string.Join(",", waves) + "],\"membar_list\":[" + member(1, none) + "," + member(2, centreSkill) + "," + member(3, none) + "," + member(4, none) + "],\"help_chara\":" + member(9, none) + "}");
		}

		[Fact]
		public void BattleFromTheConfirmScreenUsesASkillIsBeatenContinuesWinsAndReturnsToTheQuestResult()
		{
			using var server = battle(1f, c_m_AllAttack, wave("null", "null", c_m_Beater), wave(em(1, 40, 1), em(1, 40, 1), em(1, 40, 1)));
			// skill; beaten: tap, Yes (again if the defeat came late); won: tap
			string log = run(server, HostRun.NewDataDir(), 2000, c_m_Skill, "1450 320 568", "1500 220 1061", "1550 320 568", "1600 220 1061",
				"1700 320 568", "1750 320 568", "1800 320 568", "1850 320 568");
			HostRun.InOrder(log, "mypageQuest/getBattleConfirmData", "[scene] Game", "battle/startBattle", "battle/useAPAndItem", "se208",
				"drag (320, 110)", "se207", "se219", "load success menu/active_skill",			// skill readied, fired, cut-in
				"jingle001", "Use 1 magic stones to continue? (You have 30)", "battle/battleContinue", "se403",	// beaten, continue, all back
				"jingle000", "battle/applyResult", "[scene] MyPage", "mypageQuest/questBattleResult");
		}

		[Fact]
		public void TheStandInBattleIsWonThroughItsWavesAndBoss()
		{
			string log = run(m_Server, HostRun.NewDataDir(), 3600, Enumerable.Range(0, 16).Select(i => (2700 + i * 50) + " 320 568").ToArray());
			HostRun.InOrder(log, "battle/startBattle", "load success battle/enemy001", "load success battle/enemy002", "load success battle/enemy003",
				"load success menu/boss_hp", "bgm008", "jingle000", "battle/applyResult", "mypageQuest/questBattleResult");
			HostRun.InOrder(log, "load success menu/boss_hp", "se410", "jingle000");						// the boss changed at half its HP
		}

		[Fact]
		public void GivingUpAfterADefeatSendsNoResultAndGoesHome()
		{
			using var server = battle(1f, c_m_AllAttack, wave("null", "null", c_m_Beater), wave(em(1, 40, 1), em(1, 40, 1), em(1, 40, 1)));
			string log = run(server, HostRun.NewDataDir(), 1800, "1450 320 568", "1500 300 1061", "1550 220 1061");
			HostRun.InOrder(log, "jingle001", "at frame 1500", "Give up this quest?", "[scene] MyPage", "mypageHome/getHome");
			Assert.DoesNotContain("battle/battleContinue", log);
			Assert.DoesNotContain("battle/applyResult", log);
		}

		[Fact]
		public void ABattleLeftInTheMiddleIsSavedAndResumedWhenTheDirectorStartsByName()
		{
			string data = HostRun.NewDataDir();
			run(m_Server, data, 1300);
			var key = (byte[])typeof(App.SceneBase).GetField("c_m_aRc4Key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			var saved = (App.Game.ComebackData)new BinaryFormatter().Deserialize(new MemoryStream(RC4.Decrypt(File.ReadAllBytes(Path.Combine(data, "pvuqvuEbub")), key)));
			Assert.True(saved.Start);
			Assert.Equal(1001, saved.GetPlayData().GetQuestId());
			Assert.Equal(5, saved.GetPlayData().GetParty().GetMemberList().Count);
			Assert.Equal(1, saved.GetEnemyData().PlatoonIndex);				// the second wave was on
			Assert.Equal(5, saved.GetPlayerData().GetParameterArray().Length);

			string log = HostRun.Run(m_Server, data, "App.Game.Director", 600);
			HostRun.InOrder(log, "pvuqvuEbub", "Game Start", "load success battle/enemy002");
			Assert.DoesNotContain("battle/startBattle", log);
			Assert.DoesNotContain("battle/useAPAndItem", log);
			Assert.DoesNotContain("battle/enemy001", log);					// the first wave is not fought again
		}

		[Fact]
		public void StartedByNameWithNoBattleLeftGoesToTheTitle()
		{
			string log = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.Game.Director", 200);
			Assert.Contains("[scene] Title", log);
			Assert.DoesNotContain("battle/startBattle", log);
		}

		// Attribute rate: x1 on the weak attribute, x0.1 on the strong one, else x0.2 (NONE 0, FIRE 1, WATER 2, WIND 3, HOLY 4, DARK 5).
		static float rate(int iAttack, int iTarget)
		{
			int[] weak = { 0, 2, 3, 1, 5, 4 }, strong = { 0, 3, 1, 2, 5, 4 };
			return weak[iTarget] == iAttack ? 1f : strong[iTarget] == iAttack ? 0.1f : 0.2f;
		}

		static bool hit(int[] values, float fDamage) { return any(values, (int)(fDamage * 0.9f), (int)(fDamage * 1.1f + 1f)); }

		[Fact]
		public void DamageFollowsTheAttributeTableAndTheAllAttackSkillHitsEveryEnemy()
		{
			// Lanes 0-2 hold a fire, a water and a wind enemy that never arrive; every member shoots water at 1500; the centre
			// member (the confirm screen's second, with its attack and attribute) has the all-attack skill at 2x.
			var centre = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(HostRun.Root, "stubs", "GameServer", "data", "mypageQuest", "getBattleConfirmData.json")))
				.RootElement.GetProperty("party_list")[0].GetProperty("chara_list")[1];
			int iAtk = centre.GetProperty("atk").GetInt32() * 2, iAttr = centre.GetProperty("attr_id").GetInt32();
			using var server = battle(0.05f, c_m_AllAttack, wave(em(3, 10000000, 1), em(2, 10000000, 1), em(1, 10000000, 1)));
			string log = run(server, HostRun.NewDataDir(), 1400, c_m_Skill);

			int[] shots = numbers(log.Substring(0, log.IndexOf("se219", StringComparison.Ordinal)), "[scene] Game");
			Assert.True(hit(shots, 1500 * rate(2, 1)), "water on fire: weak, x1");
			Assert.True(hit(shots, 1500 * rate(2, 2)), "water on water: x0.2");
			Assert.True(hit(shots, 1500 * rate(2, 3)), "water on wind: strong, x0.1");
			Assert.Contains("se202", log);										// the critical hit sound

			int[] skill = numbers(log, "se219");
			for (int iTarget = 1; iTarget <= 3; iTarget++) Assert.True(hit(skill, iAtk * rate(iAttr, iTarget)), "all attack on " + iTarget);
		}

		[Fact]
		public void TheNextWaveComesOnlyWhenOneIsBeatenAndTheLastOneWins()
		{
			using var server = battle(1f, "{\"type\":0,\"skill_id\":0,\"tgt_attr\":0,\"charge\":0,\"duration\":0,\"value\":0}",
				wave(em(1, 1, 1), em(1, 1, 1), em(1, 1, 1)), wave(em(1, 1, 3), em(1, 1, 3), em(1, 1, 3)));
			string log = run(server, HostRun.NewDataDir(), 1300);
			HostRun.InOrder(log, "[scene] Game", "[text] 6", "load success battle/enemy001", "se203", "[text] 3", "load success battle/enemy003", "jingle000");
			Assert.True(log.IndexOf("jingle000", StringComparison.Ordinal) > log.LastIndexOf("load success battle/enemy003", StringComparison.Ordinal));
		}
	}
}
