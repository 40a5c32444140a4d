using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>The DownLoad, Prologue, CreateUser and Inherit scenes, run as a user does.</summary>
	public class ScenesTests : IClassFixture<TestServer>
	{
		// Screen points: the common window's YES / OK buttons, the title's takeover button,
		// the Inherit menu's code field and submit button, the CreateUser name field and decide button.
		const string c_m_Yes = " 220 1061", c_m_Ok = " 380 1061", c_m_Takeover = " 620 761";
		const string c_m_Code = " 220 701", c_m_Submit = " 140 701", c_m_Name = " 340 731", c_m_Decide = " 220 731";
		const string c_m_TutorialOk = " 320 300";

		readonly TestServer m_Server;
		public ScenesTests(TestServer server) { m_Server = server; }


		// ResourceManager's list comparison: a file counts as changed unless the list on disk has
		// the same category and path with an equal or newer timestamp.
		[Fact]
		public void DownLoadFetchesChangedFilesOnlyComparingTheListsOnDisk()
		{
			string data = HostRun.NewDataDir();
			string first = HostRun.Run(m_Server, data, "App.DownLoad.Director", 300);
			HostRun.InOrder(first, "gameSystem/getAssetInfo", "/assets/AssetList.txt", "/assets/MenuList.txt",
				"/assets/Android/menu/create_user", "/assets/Android/menu/create_user_window", "[scene] Title");
			Assert.DoesNotContain("TutorialList", first);
			Assert.True(File.Exists(Path.Combine(data, "menu", "create_user")));

			string second = HostRun.Run(m_Server, data, "App.DownLoad.Director", 300);
			HostRun.InOrder(second, "/assets/AssetList.txt", "[scene] Title");
			Assert.DoesNotContain("/assets/MenuList.txt", second);
			Assert.DoesNotContain("/assets/Android/", second);

			File.WriteAllText(Path.Combine(data, "AssetList.txt"), "MenuList.txt,1,0,99\n");
			File.WriteAllText(Path.Combine(data, "MenuList.txt"), "menu/create_user,2,47,99\nmenu/create_user_window,2,48,100\n");
			string third = HostRun.Run(m_Server, data, "App.DownLoad.Director", 300);
			HostRun.InOrder(third, "/assets/MenuList.txt", "/assets/Android/menu/create_user", "[scene] Title");
			Assert.DoesNotContain("/assets/Android/menu/create_user_window", third);
		}

		// A new user: the title's tap logs in, the policy is agreed, the tutorial download fetches
		// its list, reports the version, and the prologue plays its five pages before my page.
		[Fact]
		public void LoginDownLoadsThenThePrologueLeadsToMyPage()
		{
			string log = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.Title.Director", 1500, new[] { "100 320 300", "400" + c_m_Yes });
			HostRun.InOrder(log, "[scene] DownLoad", "/assets/TutorialList.txt", "/assets/Android/menu/prologue",
				"gameUserSystem/updateABVersion", "[scene] Prologue", "menu/prologue",
				"voice009", "voice010", "voice011", "voice012", "voice013", "[scene] MyPage");
		}

		[Fact]
		public void ATapEndsThePrologue()
		{
			string log = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.Prologue.Director", 400, new[] { "100 320 568" });
			Assert.Contains("[scene] Title", log);
		}

		// Deciding with no name opens the error window and sends nothing; a typed name is cut to its
		// first 8 characters while the keyboard is open, and sent. The month wheel dragged up one row
		// gives February, and the day wheel, now 28 long, dragged down one from 1 gives the 28th.
		[Fact]
		public void CreateUserRefusesAnEmptyNameThenSendsTheTypedOne()
		{
			string log = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.CreateUser.Director", 950,
				new[] { "100" + c_m_TutorialOk, "150" + c_m_Decide, "220" + c_m_Ok, "280" + c_m_Name,
					"340 580 761", "400 500 761 500 800 10", "440 500 638", "500 620 761", "560 540 761 540 722 10", "600 540 638",
					"660" + c_m_Decide, "730" + c_m_Yes }, "Bartholomew");
			HostRun.InOrder(log, "[text] Please enter a name.", "[keyboard] \"Bartholomew\"", "[text] Name: Bartholo\\nBirthday: 2/28\\n", "gameUsers/setGameStartData",
				"gameUsers/updateFlgs", "[scene] DownLoad", "[text] Downloading... 100%", "gameUserSystem/updateABVersion");
			// the stand-in's answer echoes the nickname sent
			Assert.DoesNotContain("Bartholom", log.Substring(log.IndexOf("[text] Name: ")));
		}

		[Fact]
		public void TakeoverFromTheTitleChecksAndAppliesTheCode()
		{
			string log = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.Title.Director", 650,
				new[] { "100" + c_m_Takeover, "250" + c_m_Code, "280" + c_m_Submit, "350" + c_m_Yes, "450" + c_m_Ok }, "ABCDEFGH12345678");
			HostRun.InOrder(log, "[scene] Inherit", "gameSystem/checkTakeoverCode", "gameSystem/applyTakeover", "[scene] Title");
		}

		// A code of the wrong length is refused without a request; the third failure quits.
		[Fact]
		public void AWrongTakeoverCodeIsRefusedAndTheThirdFailureQuits()
		{
			string log = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.Inherit.Director", 800,
				new[] { "100" + c_m_Code, "130" + c_m_Submit, "200" + c_m_Ok, "260" + c_m_Submit, "330" + c_m_Ok, "390" + c_m_Submit, "460" + c_m_Ok, "530" + c_m_Ok }, "ABC");
			Assert.DoesNotContain("checkTakeoverCode", log);
			HostRun.InOrder(log, "[text] The takeover code is wrong.", "[text] The takeover code is wrong.", "[text] The takeover code is wrong.",
				"[text] The app will close.", "(quit)");
		}
	}
}
