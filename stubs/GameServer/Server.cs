// Stand-in for the game server and the OBVEVIO platform server. It answers each URI the client
// posts (form fields "signature" and "data", Network/ObjBase.cs post()) in the client's own format:
// msgpack requests (Network/ObjMsgPack.cs) get base64(RC4(signature "\n" uint32-LE header size,
// msgpack header {id, statusCode, description}, msgpack body)), JSON requests (Network/ObjJson.cs)
// get base64(RC4(signature "\n" header JSON "\n" body JSON)). The body is data/<uri>.json, where
// <uri> is the last two path segments (controller/action) of the request; "{{host}}" in a body is
// this server's host:port. A GET /assets/<path> answers the file assets/<path> beside data/ (the
// asset lists and bundles the client downloads, AppSystem/ResourceManager.cs). A post with no
// signature field (App/NetworkQuizTest) gets signature "\n" msgpack header "\n" msgpack body.
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MessagePack;

namespace GameServer
{
	public class Server
	{
		// The keys the client holds: App/Network/Obj.cs (game requests) and Network/ObjBase.cs (default).
		private static readonly KeyPair[] c_m_aKey =
		{
			new KeyPair("YOUR_SIGNATURE_KEY", "YOUR_RC4_KEY"),
			new KeyPair("SIGNATURE_KEY_PLACEHOLDER", "RC4_KEY_PLACEHOLDER"),
		};
		private static readonly string[] c_m_aBillingUri = { "UserAccountItems/accountAddItemApp" };

		// Response ids of Network/ObjBase.cs EResId.
		private const int c_m_iResponseOk = 0;
		private const int c_m_iErrorSignature = 3;
		private const int c_m_iNoResource = 400;

		private readonly HttpListener m_Listener = new HttpListener();
		private readonly string m_DataDir;

		public Server(int port, string dataDir)
		{
			m_DataDir = dataDir;
			m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		/// <summary>
		/// Billing URIs answer unpaid (data/<uri>.json); true answers data/<uri>.paid.json. Only
		/// tests set it.
		/// </summary>
		public bool Paid { get; set; }

		public TextWriter Log { get; set; } = TextWriter.Null;

		public void Start()
		{
			m_Listener.Start();
			Task.Run(listen);
		}

		public void Stop()
		{
			m_Listener.Close();
		}

		private async Task listen()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await m_Listener.GetContextAsync(); }
				catch (Exception) { return; }	// closed by Stop
				_ = Task.Run(() => answer(context));
			}
		}

		private void answer(HttpListenerContext context)
		{
			if (context.Request.HttpMethod == "GET")
			{
				// A page that sends the web view to another address (data/<path>.redirect).
				string redirect = Path.Combine(m_DataDir, string.Join("/", context.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).TakeLast(2)) + ".redirect");
				if (File.Exists(redirect))
				{
					Log.WriteLine("GET " + context.Request.Url.AbsolutePath + " -> 302");
					context.Response.Redirect(File.ReadAllText(redirect).Trim());
					context.Response.Close();
					return;
				}
				string file = Path.Combine(m_DataDir, "..", context.Request.Url.AbsolutePath.TrimStart('/'));
				bool bFound = context.Request.Url.AbsolutePath.StartsWith("/assets/") && File.Exists(file);
				byte[] aFile = bFound ? File.ReadAllBytes(file) : new byte[0];
				Log.WriteLine("GET " + context.Request.Url.AbsolutePath + " -> " + (bFound ? 200 : 404));
				context.Response.StatusCode = bFound ? 200 : 404;
				context.Response.ContentLength64 = aFile.Length;
				context.Response.OutputStream.Write(aFile, 0, aFile.Length);
				context.Response.Close();
				return;
			}
			string form;
			using (StreamReader reader = new StreamReader(context.Request.InputStream)) form = reader.ReadToEnd();
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string pair in form.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=', 2);
				fields[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
			}
			string[] aSegment = context.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
			string uri = string.Join("/", aSegment.Skip(Math.Max(0, aSegment.Length - 2)));
			fields.TryGetValue("signature", out string signature);
			fields.TryGetValue("data", out string data);

			int iId;
			byte[] aText = Encoding.ASCII.GetBytes(respond(uri, signature, data, context.Request.Url.Authority, out iId));
			Log.WriteLine(uri + " -> id " + iId);
			context.Response.ContentType = "text/plain";
			context.Response.ContentLength64 = aText.Length;
			context.Response.OutputStream.Write(aText, 0, aText.Length);
			context.Response.Close();
		}

		private string respond(string uri, string signature, string data, string host, out int iId)
		{
			Request request = decode(signature, data);
			request.m_Fields.TryAdd("host", host);
			JsonNode body = null;
			int iCode = 200;
			string description = "";
			string path = Path.Combine(m_DataDir, uri + (Paid && c_m_aBillingUri.Contains(uri) ? ".paid" : "") + ".json");
			bool bQuiz = signature == null && !request.m_bJson;
			if (!request.m_bSigned && !bQuiz)
			{
				iId = c_m_iErrorSignature;
				iCode = 403;
				description = "signature mismatch";
			}
			else if (!File.Exists(path))
			{
				iId = c_m_iNoResource;
				iCode = 404;
				description = "no data for " + uri;
				Log.WriteLine("not found: " + path);
			}
			else
			{
				body = JsonNode.Parse(File.ReadAllText(path));
				iId = c_m_iResponseOk;
				if (body is JsonObject error && error["$error"] != null)
				{
					iId = error["$error"].GetValue<int>();
					description = error["$description"]?.GetValue<string>() ?? "";
					body = null;
				}
				else
				{
					fill(body, request.m_Fields);
				}
			}
			return request.m_bJson
				? encodeJson(request.m_Key, iId, iCode, description, body)
				: encodeMsgPack(request.m_Key, iId, iCode, description, body, bQuiz);
		}

		// Finds the key pair whose RC4 key opens data and whose HMAC matches the signature; for a
		// bad signature, the first pair whose RC4 key gives a JSON object or a msgpack map.
		private static Request decode(string signature, string data)
		{
			Request found = null;
			foreach (KeyPair key in c_m_aKey)
			{
				byte[] aPlain;
				try { aPlain = rc4(Convert.FromBase64String(data ?? ""), key.m_aRc4); }
				catch (FormatException) { continue; }
				Request request = parse(aPlain);
				if (request == null) continue;
				request.m_Key = key;
				request.m_bSigned = signature == sign(aPlain, key.m_Signature);
				if (request.m_bSigned) return request;
				found = found ?? request;
			}
			return found ?? new Request { m_Key = c_m_aKey[0] };
		}

		private static Request parse(byte[] aPlain)
		{
			Request request = new Request();
			if (aPlain.Length > 0 && aPlain[0] == '{')
			{
				try
				{
					if (!(JsonNode.Parse(aPlain) is JsonObject json)) return null;
					foreach (KeyValuePair<string, JsonNode> p in json)
					{
						request.m_Fields[p.Key] = p.Value is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : p.Value?.ToJsonString() ?? "";
					}
					request.m_bJson = true;
					return request;
				}
				catch (JsonException) { return null; }
			}
			try
			{
				MessagePackReader reader = new MessagePackReader(aPlain);
				if (reader.NextMessagePackType != MessagePackType.Map) return null;
				int iCount = reader.ReadMapHeader();
				for (int i = 0; i < iCount; i++)
				{
					string name = readText(ref reader);
					request.m_Fields[name] = readText(ref reader);
				}
				return reader.End ? request : null;
			}
			catch (Exception) { return null; }	// not a msgpack map
		}

		// The client writes field values' strings as raw bytes (ObjMsgPack.postDataWriteObject).
		private static string readText(ref MessagePackReader reader)
		{
			switch (reader.NextMessagePackType)
			{
			case MessagePackType.String: return reader.ReadString();
			case MessagePackType.Binary: return Encoding.UTF8.GetString(reader.ReadBytes().Value.ToArray());
			case MessagePackType.Nil: reader.ReadNil(); return "";
			default:
				ReadOnlySequence<byte> raw = reader.ReadRaw();
				return Convert.ToString(MessagePackSerializer.Deserialize<object>(raw), CultureInfo.InvariantCulture);
			}
		}

		// Replaces "{{field}}" in the body's strings by the request's field value.
		private static void fill(JsonNode node, Dictionary<string, string> fields)
		{
			if (node is JsonObject o)
			{
				foreach (string name in o.Select(p => p.Key).ToList())
				{
					string s = filled(o[name], fields);
					if (s != null) o[name] = s; else fill(o[name], fields);
				}
			}
			else if (node is JsonArray a)
			{
				for (int i = 0; i < a.Count; i++)
				{
					string s = filled(a[i], fields);
					if (s != null) a[i] = s; else fill(a[i], fields);
				}
			}
		}

		private static string filled(JsonNode node, Dictionary<string, string> fields)
		{
			if (!(node is JsonValue v) || v.GetValueKind() != JsonValueKind.String) return null;
			string s = v.GetValue<string>();
			if (!s.Contains("{{")) return null;
			return Regex.Replace(s, @"\{\{(\w+)\}\}", m => fields.TryGetValue(m.Groups[1].Value, out string value) ? value : m.Value);
		}

		private static string encodeMsgPack(KeyPair key, int iId, int iCode, string description, JsonNode body, bool bQuiz)
		{
			ArrayBufferWriter<byte> header = new ArrayBufferWriter<byte>();
			MessagePackWriter writer = new MessagePackWriter(header) { OldSpec = true };
			writer.WriteMapHeader(3);
			writer.Write("id");
			writer.Write(iId);
			writer.Write("statusCode");
			writer.Write(iCode);
			writer.Write("description");
			writer.Write(description);
			writer.Flush();

			ArrayBufferWriter<byte> content = new ArrayBufferWriter<byte>();
			if (body != null)
			{
				writer = new MessagePackWriter(content) { OldSpec = true };
				writeNode(ref writer, body);
				writer.Flush();
			}

			if (bQuiz) return seal(key, header.WrittenSpan.ToArray().Append((byte)'\n').Concat(content.WrittenSpan.ToArray()).ToArray());
			byte[] aFramed = new byte[4 + header.WrittenCount + content.WrittenCount];
			BinaryPrimitives.WriteUInt32LittleEndian(aFramed, (uint)header.WrittenCount);
			header.WrittenSpan.CopyTo(aFramed.AsSpan(4));
			content.WrittenSpan.CopyTo(aFramed.AsSpan(4 + header.WrittenCount));
			return seal(key, aFramed);
		}

		private static string encodeJson(KeyPair key, int iId, int iCode, string description, JsonNode body)
		{
			string header = "{\"id\":" + iId + ",\"statusCode\":" + iCode + ",\"description\":" + JsonSerializer.Serialize(description) + "}";
			return seal(key, Encoding.UTF8.GetBytes(header + "\n" + (body?.ToJsonString() ?? "")));
		}

		// base64(RC4(base64(HMAC-SHA1(content)) + "\n" + content)), as the client's createResponseObj reads it.
		private static string seal(KeyPair key, byte[] aContent)
		{
			byte[] aTop = Encoding.ASCII.GetBytes(sign(aContent, key.m_Signature) + "\n");
			return Convert.ToBase64String(rc4(aTop.Concat(aContent).ToArray(), key.m_aRc4));
		}

		private static void writeNode(ref MessagePackWriter writer, JsonNode node)
		{
			switch (node)
			{
			case null: writer.WriteNil(); return;
			case JsonObject o:
				writer.WriteMapHeader(o.Count);
				foreach (KeyValuePair<string, JsonNode> p in o)
				{
					writer.Write(p.Key);
					writeNode(ref writer, p.Value);
				}
				return;
			case JsonArray a:
				writer.WriteArrayHeader(a.Count);
				foreach (JsonNode item in a) writeNode(ref writer, item);
				return;
			}
			switch (node.GetValueKind())
			{
			case JsonValueKind.String: writer.Write(node.GetValue<string>()); return;
			case JsonValueKind.True: writer.Write(true); return;
			case JsonValueKind.False: writer.Write(false); return;
			case JsonValueKind.Null: writer.WriteNil(); return;
			}
			string number = node.ToJsonString();
			if (long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out long lValue)) writer.Write(lValue);
			else writer.Write(double.Parse(number, CultureInfo.InvariantCulture));
		}

		private static string sign(byte[] aData, string signatureKey)
		{
			using (HMACSHA1 sha1 = new HMACSHA1(Encoding.UTF8.GetBytes(signatureKey))) return Convert.ToBase64String(sha1.ComputeHash(aData));
		}

		// The client's RC4 (src/RC4.cs): encrypting and decrypting are the same.
		private static byte[] rc4(byte[] aBytes, byte[] aKey)
		{
			byte[] s = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
			int j = 0;
			for (int i = 0; i < 256; i++)
			{
				j = (j + s[i] + aKey[i % aKey.Length]) % 256;
				(s[i], s[j]) = (s[j], s[i]);
			}
			byte[] aResult = new byte[aBytes.Length];
			int x = 0;
			j = 0;
			for (int m = 0; m < aBytes.Length; m++)
			{
				x = (x + 1) % 256;
				j = (j + s[x]) % 256;
				(s[x], s[j]) = (s[j], s[x]);
				aResult[m] = (byte)(aBytes[m] ^ s[(s[x] + s[j]) % 256]);
			}
			return aResult;
		}

		private sealed class KeyPair
		{
			public KeyPair(string signature, string rc4Key)
			{
				m_Signature = signature;
				m_aRc4 = Encoding.UTF8.GetBytes(rc4Key);
			}

			public readonly string m_Signature;
			public readonly byte[] m_aRc4;
		}

		private sealed class Request
		{
			public KeyPair m_Key;
			public bool m_bJson;
			public bool m_bSigned;
			public Dictionary<string, string> m_Fields = new Dictionary<string, string>();
		}
	}
}
