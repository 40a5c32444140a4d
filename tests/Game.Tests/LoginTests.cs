using System.IO;
using Xunit;

namespace Game.Tests
{
	public class LoginTests : IClassFixture<TestServer>
	{
		// A tap on the title, then "Agree" on the terms window that a new user gets.
		static readonly string[] s_m_aTaps = { "100 320 300", "800 220 1061" };

		readonly TestServer m_Server;
		public LoginTests(TestServer server) { m_Server = server; }

		[Fact]
		public void DeviceLoginReachesTheDownloadAndTheNextStartLogsInFromTheSavedSession()
		{
			string data = HostRun.NewDataDir();
			// The data folder is new, so there is no saved session yet and the full chain runs:
			// device login, token credential, then loginUser.
			string first = HostRun.Run(m_Server, data, "App.Title.Director", 900, s_m_aTaps);
			Assert.Contains("UserDevices/reqOBVEVIODeviceIDLoginApp", first);
			Assert.Contains("OAuth/TokenCredential", first);
			Assert.Contains("gameUserSystem/loginUser", first);
			Assert.Contains("[scene] DownLoad", first);
			// The second run reuses this data folder and depends on the session saved in
			// PlayerPrefs.txt.
			Assert.Contains("OBVEVIOSession", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));

			string second = HostRun.Run(m_Server, data, "App.Title.Director", 900, s_m_aTaps);
			Assert.Contains("[scene] DownLoad", second);
		}

		[Fact]
		public void JsonPlatformRequestIsAnsweredByTheServerStandIn()
		{
			var request = m_Server.Send(new OBVEVIO.AuthorizeTokenObject("token"));
			Assert.False(request.IsError());
			Assert.Equal("verifier", request.GetResponseData<OBVEVIO.ResponseAuthorizeToken>().verifier);
		}

		[Fact]
		public void RequestWithAWrongSignatureIsRefusedByTheServer()
		{
			Assert.Equal(3, m_Server.Send(new WrongKey()).GetResponseId());
		}

		[Fact]
		public void MaintenanceAnswerShowsTheWindowAndQuits()
		{
			using var server = TestServer.With("gameUserSystem/loginUser", "{\"$error\":1000,\"$description\":\"Under maintenance\"}");
			// The second tap, at 380 1061, lands where other tests place the common window's OK
			// button.
			string log = HostRun.Run(server, HostRun.NewDataDir(), "App.Title.Director", 900, new[] { "100 320 300", "800 380 1061" });
			Assert.Contains("ResId:1000", log);
			Assert.Contains("(quit)", log);
			Assert.DoesNotContain("[scene] DownLoad", log);
		}

		[Theory]
		[InlineData(typeof(OBVEVIO.LoginFacebookTask))]
		[InlineData(typeof(OBVEVIO.LoginGoogleTask))]
		public void GoogleAndFacebookSignInEndAsCancelled(System.Type type)
		{
			m_Server.Use();
			var task = (OBVEVIO.LoginTask)System.Activator.CreateInstance(type);
			task.Init();
			// At most ten updates, so a task that never ends fails the assertion below instead of
			// hanging the test.
			for (int i = 0; i < 10 && !task.IsEnd(); i++) task.Update();
			Assert.True(task.IsEnd());
			Assert.False(task.IsLogin());
		}

		class WrongKey : App.Network.User.ReqUserLogin
		{
			protected override string getSignatureKey() { return "not the key"; }
		}
	}
}
