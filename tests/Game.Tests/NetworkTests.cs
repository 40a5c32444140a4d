/*
 * Tests the network layer in four ways: RC4 round trips through Common.Utility, parsing a response
 * built and signed as the server builds it, a login request sent to the server fixture, and how
 * BoxingPacker handles strings and unsupported types. A response is made by packing a header and a
 * body, signing the frame with HMAC-SHA1, then passing the Base64 signature and the frame to seal.
 * Parser subclasses the login request only to reach its createResponseObj.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Game.Tests
{
	public class NetworkTests : IClassFixture<TestServer>
	{
		static readonly byte[] s_m_aRc4Key = Encoding.UTF8.GetBytes("YOUR_RC4_KEY");

		readonly TestServer m_Server;
		public NetworkTests(TestServer server) { m_Server = server; }

		[Fact]
		public void Rc4RoundTripsThroughUtility()
		{
			string sealedText = Common.Utility.EncryptRc4("ユーザー 123", s_m_aRc4Key);
			Assert.NotEqual("ユーザー 123", sealedText);
			Assert.Equal("ユーザー 123", Common.Utility.DecryptRc4(sealedText, s_m_aRc4Key));
			byte[] bytes = { 0, 1, 2, 250, 255 };
			Assert.Equal(bytes, Common.Utility.DecryptRc4ToBytes(Common.Utility.EncryptRc4FromBytes(bytes, s_m_aRc4Key), s_m_aRc4Key));
		}

		[Fact]
		public void ResponseBuiltAsTheServerDoesIsParsedAndABadSignatureGivesId3()
		{
			var packer = new MsgPack.ObjectPacker();
			byte[] header = packer.Pack(new Header { id = 0, statusCode = 200, description = "" });
			byte[] body = packer.Pack(new App.Network.User.SResultLogin { user_flgs = 5 });
			// Frame layout: the header length as a uint in host byte order, then the header, then
			// the body; the signature covers all of these bytes.
			byte[] framed = BitConverter.GetBytes((uint)header.Length).Concat(header).Concat(body).ToArray();
			string signature = Convert.ToBase64String(new HMACSHA1(Encoding.UTF8.GetBytes("YOUR_SIGNATURE_KEY")).ComputeHash(framed));

			var good = new Parser().Parse(seal(signature, framed));
			Assert.Equal(0, good.Item1);
			Assert.Equal(5, ((App.Network.User.SResultLogin)good.Item2).user_flgs);

			// The signature with its first character replaced by "A" must give response id 3.
			Assert.Equal(3, new Parser().Parse(seal("A" + signature.Substring(1), framed)).Item1);
		}

		[Fact]
		public void MsgPackRequestIsAnsweredByTheServerStandIn()
		{
			var request = m_Server.Send(new App.Network.User.ReqUserLogin());
			Assert.False(request.IsError());
			Assert.Equal(0, request.GetResponseData<App.Network.User.SResultLogin>().user_flgs);
		}

		// BoxingPacker writes a string as raw bytes, and refuses a type it has no form for instead of leaving it out.
		[Fact]
		public void BoxingPackerPacksStringsAndRefusesOtherObjects()
		{
			var packer = new MsgPack.BoxingPacker();
			var unpacked = (object[])packer.Unpack(packer.Pack(new object[] { "ab", 1 }));
			Assert.Equal(Encoding.UTF8.GetBytes("ab"), unpacked[0]);
			Assert.Equal(1, unpacked[1]);
			Assert.Throws<NotSupportedException>(() => packer.Pack(new object[] { 1.5m }));
		}

		/// <summary>
		/// Builds the response text: signature, a newline, the raw frame, all RC4-encrypted as one
		/// block with the test key.
		/// </summary>
		static string seal(string signature, byte[] framed)
		{
			return Common.Utility.EncryptRc4FromBytes(Encoding.UTF8.GetBytes(signature + "\n").Concat(framed).ToArray(), s_m_aRc4Key);
		}

		class Header
		{
			public int id;
			public int statusCode;
			public string description;
		}

		/// <summary>The login request's own response parsing, given a response text.</summary>
		class Parser : App.Network.User.ReqUserLogin
		{
			public Tuple<int, object> Parse(string responseData)
			{
				createResponseObj(responseData, out IResponseObj response, out IDeserializer deserializer);
				// The deserializer may be null, so Item2 is null in that case.
				return Tuple.Create(response.GetId(), deserializer?.GetData());
			}
		}
	}
}
