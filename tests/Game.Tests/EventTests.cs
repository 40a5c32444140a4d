/*
 * Runs the Event director on the shared server, taps through the pages and one of the two choices,
 * and checks the requests and played sounds in the log. Runs that stop right after the choice
 * leave a resume file, which saved decrypts with SceneBase's private key and deserializes to check
 * the kept answer, branch and frame. Reusing that data directory for a Title run checks the
 * resume, and a server error answer checks the way back to MyPage.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The date event scene on the shipped script event/event101: two pages, a choice (the cafe: group 1,
	/// SE 500 / the park: group 2, SE 501), the reply and a last page.
	/// </summary>
	public class EventTests : IClassFixture<TestServer>
	{
		/// <summary>
		/// Each choice is an "x y" pair; taps puts it after frame 280.
		/// </summary>
		const string c_m_ChoiceA = "620 191", c_m_ChoiceB = "20 161";
		static readonly string[] s_m_aEnd = { "320 320 300", "360 320 300" };

		readonly TestServer m_Server;
		public EventTests(TestServer server) { m_Server = server; }

		static string[] taps(string choice) { return new[] { "200 320 300", "240 320 300", "280 " + choice }; }

		/// <summary>
		/// Each log line is compared whole after trimming, so checking se500 never matches a line
		/// that only contains that text.
		/// </summary>
		static bool played(string log, string sound) { return log.Split('\n').Any(l => l.Trim() == sound); }

		// The resume data the scene wrote (SceneBase.OutputData: RC4 over the BinaryFormatter data).
		static App.Event.ComebackData saved(string data)
		{
			// The key is read by reflection from a private static field, so this must match the
			// scene's own decryption.
			var key = (byte[])typeof(App.SceneBase).GetField("c_m_aRc4Key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			byte[] bytes = RC4.Decrypt(File.ReadAllBytes(Path.Combine(data, "pvuqvuEbub")), key);
			return (App.Event.ComebackData)new BinaryFormatter().Deserialize(new MemoryStream(bytes));
		}

		// The stand-in's body files with one of them replaced.

		[Fact]
		public void EventFromTheServerPlaysPagesAndChoiceThenSendsTheAnswersAndReturnsToMyPage()
		{
			// The end taps come after the choice; applyResult must follow the last of them, at
			// frame 360, and come before the MyPage scene.
			string log = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.Event.Director", 500, taps(c_m_ChoiceB).Concat(s_m_aEnd).ToArray());
			Assert.Contains("dateEvent/startDateEvent", log);
			Assert.Contains("load success event/event101", log);
			Assert.Contains("dateEvent/useAPAndItem", log);
			Assert.True(played(log, "bgm005"));
			int iApply = log.IndexOf("dateEvent/applyResult");
			Assert.True(iApply > log.IndexOf("[input] tap (320, 300) at frame 360"));
			Assert.True(log.IndexOf("[scene] MyPage") > iApply);
		}

		[Fact]
		public void EachAnswerIsKeptByItsIndexAndPlaysOnlyItsOwnBranch()
		{
			// Choice A is answer 0, group 1 and sound se500; choice B is answer 1, group 2 and
			// se501.
			foreach (var (choice, index) in new[] { (c_m_ChoiceA, 0), (c_m_ChoiceB, 1) })
			{
				string data = HostRun.NewDataDir();
				// Stopping at frame 300, after the choice but before the end taps, leaves the
				// event unfinished, so its resume data is still on disk.
				string log = HostRun.Run(m_Server, data, "App.Event.Director", 300, taps(choice));
				Assert.True(played(log, "se50" + index));
				Assert.False(played(log, "se50" + (1 - index)));
				var save = saved(data);
				Assert.Equal(101, save.ScriptId);
				Assert.Equal(index, save.GetPlayData().GetAnswerList().Single().iNo);
				Assert.Equal(index + 1, save.GetBranchList().Single().iGroup);
				Assert.Equal(6, save.Frame);
			}
		}

		[Fact]
		public void EventLeftAfterTheChoiceIsResumedOnTheNextStartInItsBranchAndFinished()
		{
			string data = HostRun.NewDataDir();
			// Leaves the event after choice B; the resume file stays in data for the next run.
			HostRun.Run(m_Server, data, "App.Event.Director", 300, taps(c_m_ChoiceB));

			// The next start of a user past the tutorial: the login offers the resume ("Yes").
			using var server = TestServer.With("gameUserSystem/loginUser", "{\"user_flgs\":1}");
			// The same data directory carries the resume file into the Title run, and the login
			// answer with user_flgs 1 leads to the resume offer.
			string log = HostRun.Run(server, data, "App.Title.Director", 900, new[] { "100 320 300", "400 220 1061", "650 320 300", "700 320 300" });
			Assert.Contains("[scene] Event", log);
			// No startDateEvent shows the event came back from the saved data rather than starting
			// again.
			Assert.DoesNotContain("dateEvent/startDateEvent", log);
			Assert.Contains("load success event/event101", log);
			Assert.True(played(log, "bgm005"));
			Assert.True(played(log, "se501"));
			Assert.False(played(log, "se500"));
			Assert.Contains("dateEvent/applyResult", log);
			Assert.True(log.IndexOf("[scene] MyPage") > log.IndexOf("dateEvent/applyResult"));
		}

		[Fact]
		public void DateThatIsOverShowsTheServerMessageAndReturnsToTheQuests()
		{
			// The start request answers error 2502, so the script is never loaded and the OK tap
			// at frame 200 leads back to MyPage.
			using var server = TestServer.With("dateEvent/startDateEvent", "{\"$error\":2502,\"$description\":\"This date is over.\"}");
			string log = HostRun.Run(server, HostRun.NewDataDir(), "App.Event.Director", 400, new[] { "200 380 1061" });
			Assert.Contains("ResId:2502", log);
			Assert.DoesNotContain("event/event101", log);
			Assert.True(log.IndexOf("[scene] MyPage") > log.IndexOf("[input] tap (380, 1061) at frame 200"));
		}
	}
}
