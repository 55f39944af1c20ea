// Stand-in for the Unity engine's WWW: a real HTTP request through HttpClient (GET, or POST when data is given), awaited by coroutines.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		/// <summary>
		/// All requests share this client with a fixed five-second timeout, reported as the error
		/// Request timeout, while Unity's WWW sets no such limit.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		readonly string address;
		byte[] result;
		string failure;
		volatile bool done;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			address = url;
			Task.Run(() => Fetch(url, postData, headers));
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try {
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
					request.Content = new ByteArrayContent(postData);
				if (headers != null) {
					foreach (KeyValuePair<string, string> h in headers) {
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) {
							if (request.Content != null)
								request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
						} else if (!string.Equals(h.Key, "Content-Length", StringComparison.OrdinalIgnoreCase)) {
							request.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
				using (HttpResponseMessage response = await client.SendAsync(request)) {
					result = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				failure = e is TaskCanceledException ? "Request timeout" : e.Message;
			}
			done = true;
		}

		public override bool keepWaiting { get { return !done; } }

		// Null on success; the reason when the request failed.
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && result != null ? result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public string data { get { return text; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && failure == null && result != null && result.Length > 0)
					bundle = new AssetBundle(result);
				return bundle;
			}
		}

		public void Dispose() { result = null; }
	}
}
