/*
 * Drives the MyPage director with scripted taps against the class's shared TestServer and checks
 * the log for requests, loaded assets, sounds and texts in order. The later tests skip the
 * director and create MenuChara's non-public nested classes by reflection, so that sorting,
 * paging, the sell and evolution lists and the evolution condition can be checked on hand-made
 * character lists. The run-based tests need the opening taps first, and the reflection helpers
 * call the list's methods by name in the order the list expects: SetChara, then a filter or Sort,
 * then the paging calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using App.MyPage;
using App.MyPage.Network.Chara;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The character list's sort, sell and evolution rules, run on MenuChara's own (private) classes.
	/// </summary>
	public class CharaTests : IClassFixture<TestServer>
	{
		/// <summary>
		/// One server instance, from the class fixture, serves every test in this class; each run
		/// still gets a new data directory so saved files from one test never reach another.
		/// </summary>
		readonly TestServer m_Server;
		public CharaTests(TestServer server) { m_Server = server; }

		// MyPage from its director: the frame's character button, then the list's first-visit how-to window closed.
		static readonly string[] s_m_aOpen = { "500 100 1001", "650 380 1061" };

		/// <summary>
		/// The opening taps at frames 500 and 650 come first, so every tap a test passes must use a
		/// later frame.
		/// </summary>
		string run(int frames, params string[] taps)
		{
			return HostRun.Run(m_Server, HostRun.NewDataDir(), "App.MyPage.Director", frames, s_m_aOpen.Concat(taps).ToArray());
		}

		/// <summary>
		/// If the mark is missing, IndexOf gives -1 and Substring throws, which fails the test
		/// rather than searching the whole log.
		/// </summary>
		static string after(string log, string mark) { return log.Substring(log.IndexOf(mark, StringComparison.Ordinal)); }


		[Fact]
		public void ListSortsByRarityWithThePartyFirst()
		{
			// sort button, "Rarity (high)", next page
			string log = run(1000, "750 180 791", "810 140 761", "900 260 791");
			Assert.Contains("mypageChara/getCharaTop", log);
			// Searching only after the next-page tap skips the icons loaded for the first page, so
			// the order seen is the second page's rarity order.
			HostRun.InOrder(after(log, "tap (260, 791)"), "se103", "icon010", "icon009", "icon012", "icon006");
		}

		[Fact]
		public void PartyMemberIsReplacedAndSaved()
		{
			// party button, two how-to windows, member slot 2, the list's 5th character (she replaces the
			// selected member), Decide
			string log = run(1250, "750 460 761", "900 380 1061", "960 380 1061", "1020 210 600", "1060 460 791", "1120 60 731");
			HostRun.InOrder(log, "mypageChara/GetCharaParty", "tap (460, 791)", "tap (60, 731)", "mypageChara/changeParty");
		}

		[Fact]
		public void SellOffersNoPartyOrMainCharacter()
		{
			// sell button, the first two characters of the sell list, Decide, Yes: the sell list starts at
			// character 6 (1-4 are party, main or home, 5 a favourite), so its page reaches character 14
			string log = run(1150, "750 540 761", "850 300 791", "880 340 791", "940 540 731", "1000 220 1061");
			// Both icons must load before the first selection tap, so they belong to the sell
			// list's first page.
			HostRun.InOrder(after(log, "tap (540, 761)"), "icon011", "icon014", "tap (300, 791)", "mypageChara/sellChara");
		}

		[Fact]
		public void EvolutionPlaysItsEffectAndShowsTheNewCharacterWhoseDetailsSetFavouriteHomeAndMain()
		{
			// evolution button, 2nd character, two how-to windows, next page, Decide (refused), OK,
			// previous page, Decide, Yes; then the new character's details: how-to, favourite, home, main (each Yes)
			string log = run(2500, "750 500 761", "850 340 791", "1000 380 1061", "1040 380 1061", "1100 460 731", "1160 340 731",
				"1220 380 1061", "1280 420 731", "1340 340 731", "1400 220 1061",
				"1800 340 701", "1950 380 1061", "2000 460 701", "2060 220 1061", "2150 500 701", "2210 220 1061", "2300 540 701", "2360 220 1061");
			// Anchoring on the Yes at frame 1400 puts execEvolution after the second Decide, not
			// after the refused one at frame 1100.
			HostRun.InOrder(log, "mypageChara/getEvolutionInfo", "tap (220, 1061) at frame 1400", "mypageChara/execEvolution", "load success menu/chara_evolution_effect", "se110",
				"load success menu/get_chara", "mypageChara/getCharaDetails", "mypageChara/setFavoriteChara", "mypageChara/changeHomeChara", "mypageChara/changeMainChara");
			// The trailing space keeps the match to the request itself; exactly one match shows
			// the refused Decide sent nothing.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "mypageChara/execEvolution "));
		}

		// Raised twice: the second raise is by the next_up_num of the first answer (getCharaTop's up_num is 5).
		[Fact]
		public void StockLimitIsRaisedForStones()
		{
			using TestServer next4 = TestServer.With("shops/charaStockMaxUp", "{\"uc\":\"uc0002\",\"new_magic_stone\":25,\"next_up_num\":4}");
			// This server answers charaStockMaxUp with next_up_num 4, so the two raises are 50 to
			// 55 (up_num 5) and then 55 to 59.
			string log = HostRun.Run(next4, HostRun.NewDataDir(), "App.MyPage.Director", 1550,
				s_m_aOpen.Concat(new[] { "1050 580 761", "1110 220 1061", "1200 380 1061", "1300 580 761", "1360 220 1061", "1450 380 1061" }).ToArray());
			HostRun.InOrder(log, "[text] Characters 14/50", "shops/charaStockMaxUp", "se105", "[text] Characters 14/55",
				"raise the character limit by 4?", "shops/charaStockMaxUp", "[text] The character limit went up by 4.", "[text] Characters 14/59");
		}

		[Fact]
		public void LongPressOnAListCharacterOpensHerDetails()
		{
			// The press starts and ends on the same point, so the character is held rather than
			// dragged.
			string log = run(900, "750 340 791 340 791 25");
			Assert.Contains("mypageChara/getCharaDetails", log);
		}

		// Long presses: a friend's character on the friend top, and the first star of a retry draw on the gacha top.
		[Fact]
		public void LongPressOnAFriendsOrADrawnCharacterOpensTheirDetails()
		{
			// The friend top opens with the tap at frame 300; the press on the friend's character
			// follows at 600 and appears in the log as a drag.
			string friend = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.MyPage.Director", 800, new[] { "300 100 911", "600 20 521 20 521 40" });
			HostRun.InOrder(friend, "mypageFriend/friendTop", "drag (20, 521)", "mypageChara/getOtherUserCharaDetails", "load success bg/detail02", "[text] Bell");
			string gacha = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.MyPage.Director", 1250,
				new[] { "300 140 1001", "650 580 641", "700 460 611", "770 220 1061", "1100 320 568 320 568 40" });
			HostRun.InOrder(gacha, "mypageGacha/execRetryGacha", "drag (320, 568)", "mypageChara/getGachaGetCharaDetails", "[text] Gina", "[text] Age: 17");
		}

		/// <summary>
		/// Reaches private as well as public instance members of the nested classes.
		/// </summary>
		const BindingFlags c_m_All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		/// <summary>
		/// GetNestedType returns null if the class is missing, and the later reflection calls then
		/// throw, which fails the test.
		/// </summary>
		static readonly Type s_m_Frame = typeof(MenuChara).GetNestedType("CommonFrameTask", BindingFlags.NonPublic);

		/// <summary>
		/// Looks up the method by name on the runtime type, so an overloaded name would throw
		/// instead of choosing one; exceptions from the method arrive wrapped in
		/// TargetInvocationException.
		/// </summary>
		static object call(object o, string name, params object[] a) { return o.GetType().GetMethod(name, c_m_All).Invoke(o, a); }

		static StockChara chara(int id, int rarity = 1, int book = 0, bool party = false, bool fav = false, bool home = false, bool main = false, int evo = 0)
		{
			// A book of 0 means the book id equals the character id, so book-id tie-breaks follow
			// the ids unless a test gives a book.
			return new StockChara { chara_id = id, rarity = rarity, book_id = book == 0 ? id : book, party_f = party, fav_f = fav, home_f = home, main_f = main, evo_num = evo };
		}

		static object belong(params StockChara[] list)
		{
			// The true argument lets Activator use the class's non-public parameterless
			// constructor.
			object b = Activator.CreateInstance(s_m_Frame.GetNestedType("BelongChara", BindingFlags.NonPublic), true);
			call(b, "SetChara", new SCharaTop { chara_list = list });
			return b;
		}

		// chara_ids page by page from the first page.
		static List<int> shown(object b)
		{
			// Counts the pages first, then reads each page and moves on with NextPage in the for
			// loop's step, so pages are read in order from whatever page is current.
			var ids = new List<int>();
			int pages = (int)call(b, "GetTotalPage");
			for (int i = 0; i < pages; i++, call(b, "NextPage"))
				foreach (object d in (IList)call(b, "GetCurrentPageDataList")) ids.Add(((StockChara)call(d, "GetData")).chara_id);
			return ids;
		}

		/// <summary>
		/// The sort name is parsed into the private ESortType enum, so it must match one of its
		/// member names exactly.
		/// </summary>
		static void sort(object b, string type) { call(b, "Sort", Enum.Parse(s_m_Frame.GetNestedType("ESortType", BindingFlags.NonPublic), type)); }

		[Fact]
		public void SortPutsPartyFirstThenOrdersEachGroupByKeyAndBookId()
		{
			// Party members 3 (rarity 2) and 4 (rarity 5) lead. RARITY_U gives 4, 3, then 2
			// (rarity 5), then 5 and 1 (both rarity 2, books 5 and 30); RARITY_L gives 3, 4, then
			// 5, 1, 2. In both directions equal rarity is ordered by book ascending.
			object b = belong(chara(1, 2, 30), chara(2, 5, 20), chara(3, 2, 10, party: true), chara(4, 5, 40, party: true), chara(5, 2, 5));
			sort(b, "RARITY_U");
			Assert.Equal(new[] { 4, 3, 2, 5, 1 }, shown(b));
			sort(b, "RARITY_L");
			Assert.Equal(new[] { 3, 4, 5, 1, 2 }, shown(b));
			// Favourite 2 comes first, then 3 (book 2) before 1 (book 3).
			object f = belong(chara(1, book: 3), chara(2, book: 1, fav: true), chara(3, book: 2));
			sort(f, "FAVORITE");
			Assert.Equal(new[] { 2, 3, 1 }, shown(f));
		}

		[Fact]
		public void ListPagesHoldTenAndPagingWrapsAround()
		{
			// 23 characters on pages of ten give 3 pages, the last holding 3. PrevPage from page 1
			// wraps to page 3 and NextPage from 3 wraps to 1, and an empty list still reports one
			// page.
			object b = belong(Enumerable.Range(1, 23).Select(i => chara(i)).ToArray());
			sort(b, "GET");
			Assert.Equal(3, call(b, "GetTotalPage"));
			call(b, "PrevPage");
			Assert.Equal(3, call(b, "GetCurrentPage"));
			Assert.Equal(3, ((IList)call(b, "GetCurrentPageDataList")).Count);
			call(b, "NextPage");
			Assert.Equal(1, call(b, "GetCurrentPage"));
			Assert.Equal(1, call(belong(), "GetTotalPage"));
		}

		[Fact]
		public void SellListLeavesOutFavouritePartyHomeAndMainCharacters()
		{
			// The sell list keeps only 5 and 6, but GetNumChara still counts all six, so the count
			// is not the filtered list's size.
			object b = belong(chara(1, party: true), chara(2, main: true), chara(3, home: true), chara(4, fav: true), chara(5), chara(6));
			call(b, "ExpulsionCharaList");
			Assert.Equal(new[] { 5, 6 }, shown(b));
			Assert.Equal(6, call(b, "GetNumChara"));
		}

		[Fact]
		public void EvolutionListHoldsOnlyCharactersWithEvolutions()
		{
			// Character 1 has no evolutions and is dropped; character 3 stays even though she is
			// in the party.
			object b = belong(chara(1), chara(2, evo: 1), chara(3, evo: 2, party: true));
			call(b, "EvolutionCharaList");
			Assert.Equal(new[] { 2, 3 }, shown(b));
		}

		static bool possible(CharaEvolutionInfo info, int page = 0)
		{
			// GetUninitializedObject creates DetailTask without running any constructor, so only
			// m_Data and m_iCurrentPage are set and every other field keeps its default.
			Type t = typeof(MenuChara).GetNestedType("Evolution", BindingFlags.NonPublic).GetNestedType("FrameTask", BindingFlags.NonPublic).GetNestedType("DetailTask", BindingFlags.NonPublic);
			object task = RuntimeHelpers.GetUninitializedObject(t);
			t.GetField("m_Data", c_m_All).SetValue(task, info);
			// Page 0, the default, matches the single evolution that info builds.
			t.GetField("m_iCurrentPage", c_m_All).SetValue(task, page);
			return (bool)call(task, "isPossible");
		}

		static CharaEvolutionInfo info(int love, int star1, int garo, params KeyMemory[] memory)
		{
			// The target evolution needs 100 affection, 5 stardust and 1000 garo; the base
			// character's values and the owned garo are what the test varies.
			var evo = new EvoChara { evo_love_pt = 100, evo_star_1 = 5, evo_garo = 1000, key_memory = memory };
			return new CharaEvolutionInfo { base_chara = new EvoBaseChara { love_pt = love, star_1 = star1 }, evo_chara_list = new[] { evo }, garo = garo };
		}

		[Fact]
		public void EvolutionNeedsAffectionStardustClearedKeyMemoriesAndGaro()
		{
			// A key memory with quest id 0 and status 0 does not block evolution, while one with a
			// quest id that is not cleared does.
			KeyMemory clear = new KeyMemory { quest_id = 301, status = (int)KeyMemory.EStatus.CLEAR };
			KeyMemory unused = new KeyMemory { quest_id = 0, status = 0 };
			Assert.True(possible(info(100, 5, 1000, clear, unused)));
			// Each failing case sits one below a single threshold while everything else is met.
			Assert.False(possible(info(99, 5, 1000, clear)));
			Assert.False(possible(info(100, 4, 1000, clear)));
			Assert.False(possible(info(100, 5, 999, clear)));
			Assert.False(possible(info(100, 5, 1000, new KeyMemory { quest_id = 302, status = (int)KeyMemory.EStatus.NOT_CLEAR })));
		}
	}
}
