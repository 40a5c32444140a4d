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
	public class CharaTests
	{
		const BindingFlags c_m_All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Type s_m_Frame = typeof(MenuChara).GetNestedType("CommonFrameTask", BindingFlags.NonPublic);

		static object call(object o, string name, params object[] a) { return o.GetType().GetMethod(name, c_m_All).Invoke(o, a); }

		static StockChara chara(int id, int rarity = 1, int book = 0, bool party = false, bool fav = false, bool home = false, bool main = false, int evo = 0)
		{
			return new StockChara { chara_id = id, rarity = rarity, book_id = book == 0 ? id : book, party_f = party, fav_f = fav, home_f = home, main_f = main, evo_num = evo };
		}

		static object belong(params StockChara[] list)
		{
			object b = Activator.CreateInstance(s_m_Frame.GetNestedType("BelongChara", BindingFlags.NonPublic), true);
			call(b, "SetChara", new SCharaTop { chara_list = list });
			return b;
		}

		// chara_ids page by page from the first page.
		static List<int> shown(object b)
		{
			var ids = new List<int>();
			int pages = (int)call(b, "GetTotalPage");
			for (int i = 0; i < pages; i++, call(b, "NextPage"))
				foreach (object d in (IList)call(b, "GetCurrentPageDataList")) ids.Add(((StockChara)call(d, "GetData")).chara_id);
			return ids;
		}

		static void sort(object b, string type) { call(b, "Sort", Enum.Parse(s_m_Frame.GetNestedType("ESortType", BindingFlags.NonPublic), type)); }

		[Fact]
		public void SortPutsPartyFirstThenOrdersEachGroupByKeyAndBookId()
		{
			object b = belong(chara(1, 2, 30), chara(2, 5, 20), chara(3, 2, 10, party: true), chara(4, 5, 40, party: true), chara(5, 2, 5));
			sort(b, "RARITY_U");
			Assert.Equal(new[] { 4, 3, 2, 5, 1 }, shown(b));
			sort(b, "RARITY_L");
			Assert.Equal(new[] { 3, 4, 5, 1, 2 }, shown(b));
			object f = belong(chara(1, book: 3), chara(2, book: 1, fav: true), chara(3, book: 2));
			sort(f, "FAVORITE");
			Assert.Equal(new[] { 2, 3, 1 }, shown(f));
		}

		[Fact]
		public void ListPagesHoldTenAndPagingWrapsAround()
		{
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
			object b = belong(chara(1, party: true), chara(2, main: true), chara(3, home: true), chara(4, fav: true), chara(5), chara(6));
			call(b, "ExpulsionCharaList");
			Assert.Equal(new[] { 5, 6 }, shown(b));
			Assert.Equal(6, call(b, "GetNumChara"));
		}

		[Fact]
		public void EvolutionListHoldsOnlyCharactersWithEvolutions()
		{
			object b = belong(chara(1), chara(2, evo: 1), chara(3, evo: 2, party: true));
			call(b, "EvolutionCharaList");
			Assert.Equal(new[] { 2, 3 }, shown(b));
		}

		static bool possible(CharaEvolutionInfo info, int page = 0)
		{
			Type t = typeof(MenuChara).GetNestedType("Evolution", BindingFlags.NonPublic).GetNestedType("FrameTask", BindingFlags.NonPublic).GetNestedType("DetailTask", BindingFlags.NonPublic);
			object task = RuntimeHelpers.GetUninitializedObject(t);
			t.GetField("m_Data", c_m_All).SetValue(task, info);
			t.GetField("m_iCurrentPage", c_m_All).SetValue(task, page);
			return (bool)call(task, "isPossible");
		}

		static CharaEvolutionInfo info(int love, int star1, int garo, params KeyMemory[] memory)
		{
			var evo = new EvoChara { evo_love_pt = 100, evo_star_1 = 5, evo_garo = 1000, key_memory = memory };
			return new CharaEvolutionInfo { base_chara = new EvoBaseChara { love_pt = love, star_1 = star1 }, evo_chara_list = new[] { evo }, garo = garo };
		}

		[Fact]
		public void EvolutionNeedsAffectionStardustClearedKeyMemoriesAndGaro()
		{
			KeyMemory clear = new KeyMemory { quest_id = 301, status = (int)KeyMemory.EStatus.CLEAR };
			KeyMemory unused = new KeyMemory { quest_id = 0, status = 0 };
			Assert.True(possible(info(100, 5, 1000, clear, unused)));
			Assert.False(possible(info(99, 5, 1000, clear)));
			Assert.False(possible(info(100, 4, 1000, clear)));
			Assert.False(possible(info(100, 5, 999, clear)));
			Assert.False(possible(info(100, 5, 1000, new KeyMemory { quest_id = 302, status = (int)KeyMemory.EStatus.NOT_CLEAR })));
		}
	}
}
