using Xunit;

namespace Game.Tests
{
	/// <summary>The test scenes: immediate-GUI buttons tapped at their rectangles' centres.</summary>
	public class TestScenesTests : IClassFixture<TestServer>
	{
		readonly TestServer m_Server;
		public TestScenesTests(TestServer server) { m_Server = server; }

		string run(string director, int frames, string[] taps, params string[] texts)
		{
			return HostRun.Run(m_Server, HostRun.NewDataDir(), "App." + director + ".Director", frames, taps, texts);
		}

		// TestRequest (150,0,100,100): the RC4-sealed msgpack post to testMsgPack/TestFunc, the
		// signed answer split and checked by the scene itself.
		[Fact]
		public void NetworkQuizTestShowsWhatTheServerSentBack()
		{
			string log = run("NetworkQuizTest", 200, new[] { "100 200 1086" });
			Assert.Contains("NetworkTest Start", log);
			Assert.Contains("HP=100 NAME=QuizServer SPEED=1.5", log);
			Assert.DoesNotContain("Error Signature", log);
		}

		[Fact]
		public void SocialTestOpensTheWebView()
		{
			Assert.Contains("[webview]", run("SocialTest", 200, new[] { "100 50 1006" }));
		}

		// SendUser with no user id sends nothing; with an id typed it sends; SendPlatform needs a
		// platform toggled (Android) before it sends.
		[Fact]
		public void PushNoticeTestSendsToAUserAndToAPlatform()
		{
			string none = run("PushNoticeTest", 250, new[] { "100 50 846", "130 50 556" });
			Assert.DoesNotContain("PushNotices/", none);

			string log = run("PushNoticeTest", 300, new[] { "100 100 946", "130 50 846", "160 150 656", "190 50 556" }, "12345");
			Assert.Contains("PushNotices/SendUser", log);
			Assert.Contains("PushNotices/SendPlatform", log);
		}

		// The billing stand-in answers unpaid: the purchase ends cancelled, never successful.
		[Fact]
		public void StoreTestBuysButThePurchaseIsNotCompleted()
		{
			string log = run("TestOBVEVIOStore", 400, new[] { "100 100 886" });
			Assert.Contains("OBVEVIOStore Phase  = PURCHASE_WAIT", log);
			Assert.Contains("OBVEVIOStore Phase  = PURCHASE_CANCEL", log);
			Assert.DoesNotContain("PurchaseSuccess", log);
		}
	}
}
