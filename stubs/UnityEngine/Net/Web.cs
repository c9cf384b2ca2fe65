// Part of the stand-in for the Unity engine: shared HTTP/file transport for WWW and UnityWebRequest (one HttpClient; tasks tracked by EngineHost).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	internal class WebResult
	{
		public long code;
		public byte[] data = new byte[0];
		public string error;
		public bool networkError;
	}

	// A request started in frame N counts as done from frame N+1 on: EngineHost.Frame waits for tracked tasks first.
	internal class WebCall
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<WebResult> task;
		readonly int startFrame = EngineHost.frame;

		public WebCall(string url, HttpContent body, Func<WebResult, Task> after = null)
		{
			task = Task.Run(async () =>
			{
				var r = await Fetch(url, body);
				try { if (after != null && r.error == null) await after(r); }
				catch (Exception e) { r.error = e.Message; }
				return r;
			});
			EngineHost.TrackRequest(task);
		}

		public bool isDone => task.IsCompleted && EngineHost.frame > startFrame;
		public WebResult result => isDone ? task.Result : null;

		internal static string LocalPath(string url)
		{
			string p = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
			return File.Exists(p) ? p : Uri.UnescapeDataString(p);
		}

		static async Task<WebResult> Fetch(string url, HttpContent body)
		{
			var r = new WebResult();
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					r.data = await File.ReadAllBytesAsync(LocalPath(url));
					r.code = 200;
					return r;
				}
				using var resp = body == null ? await client.GetAsync(url) : await client.PostAsync(url, body);
				r.code = (long)resp.StatusCode;
				r.data = await resp.Content.ReadAsByteArrayAsync();
				if (!resp.IsSuccessStatusCode) r.error = r.code + " " + resp.ReasonPhrase;
			}
			catch (Exception e)
			{
				r.error = e.Message;
				r.networkError = true;
			}
			return r;
		}
	}
}
