using Xunit;

namespace Game.Tests
{
	public class StartTests : IClassFixture<TestServer>
	{
		readonly TestServer m_Server;
		public StartTests(TestServer server) { m_Server = server; }

		[Fact]
		public void TitleWaitsThenPlaysThePrologueAndATapGoesToLogin()
		{
			string idle = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.Title.Director", 4400);
			// the logo voice, the title voice, and the title music once the title voice has ended
			HostRun.InOrder(idle, "load success menu/title", "load success sound/voice00", "load success sound/voice00", "bgm004", "[scene] Prologue");
			Assert.DoesNotContain("[scene] Login", idle);

			string tapped = HostRun.Run(m_Server, HostRun.NewDataDir(), "App.Title.Director", 200, new[] { "100 320 300" });
			Assert.Contains("[scene] Login", tapped);
			Assert.DoesNotContain("[scene] Prologue", tapped);
		}
	}
}
