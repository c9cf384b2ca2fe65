// Part of the stand-in for the Unity engine: UnityWebRequest and the asset bundle download (cached by url and hash in Caching.currentCacheForWriting).
using System;
using System.IO;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] bytes;
		public byte[] data => bytes;
		public string text => bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes);
		internal virtual Task Received(WebResult r) { bytes = r.data; return Task.CompletedTask; }
		public void Dispose() { }
	}

	public class DownloadHandlerAssetBundle : DownloadHandler
	{
		readonly string url;
		readonly Hash128 hash;
		internal string cachedFile, storeFile;
		AssetBundle.BundleDef def;
		AssetBundle bundle;

		/// <summary>
		/// The crc argument is ignored in this stub, whereas Unity checks the downloaded bundle
		/// against a nonzero CRC and fails the request on a mismatch.
		/// </summary>
		public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc) { this.url = url; this.hash = hash; }

		internal void Begin()
		{
			cachedFile = Caching.Find(url, hash);
			if (cachedFile != null) File.SetLastWriteTimeUtc(cachedFile, DateTime.UtcNow);
			else storeFile = Caching.StorePath(url, hash);
		}

		internal override async Task Received(WebResult r)
		{
			def = AssetBundle.Parse(r.data);
			if (def == null) { r.error = "The downloaded data is not a valid AssetBundle."; return; }
			if (storeFile == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(storeFile));
			await File.WriteAllBytesAsync(storeFile, r.data);
		}

		public AssetBundle assetBundle => bundle ??= def == null ? null : AssetBundle.Load(def);

		public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
		public override bool isDone => webRequest.isDone;
	}

	public class UnityWebRequest : IDisposable
	{
		WebCall call;
		public string url { get; set; }
		public DownloadHandler downloadHandler { get; set; }

		public UnityWebRequest(string url, DownloadHandler downloadHandler) { this.url = url; this.downloadHandler = downloadHandler; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (call != null) throw new InvalidOperationException("UnityWebRequest has already been sent.");
			var h = downloadHandler;
			string u = url;
			if (h is DownloadHandlerAssetBundle ab) { ab.Begin(); if (ab.cachedFile != null) u = "file://" + ab.cachedFile; }
			call = new WebCall(u, null, h == null ? null : h.Received);
			return new UnityWebRequestAsyncOperation { webRequest = this };
		}

		public bool isDone => call != null && call.isDone;
		/// <summary>
		/// Progress jumps from 0 to 1 on completion in this stub, while Unity reports the fraction
		/// downloaded so far.
		/// </summary>
		public float downloadProgress => isDone ? 1f : 0f;
		public long responseCode => call?.result?.code ?? 0;
		public string error => call?.result?.error;
		public bool isNetworkError => call?.result?.networkError ?? false;
		public bool isHttpError => responseCode >= 400;
		public void Dispose() { }
	}

	public static class UnityWebRequestAssetBundle
	{
		public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc) => new UnityWebRequest(uri, new DownloadHandlerAssetBundle(uri, hash, crc));
		public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) => GetAssetBundle(uri, new Hash128(0, 0, 0, version), crc);
	}
}
