// Part of the stand-in for the Unity engine: AssetBundle caches on disk, laid out as <cache path>/<bundle name from url>/<hash>/__data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Cache
	{
		internal readonly int handle;
		internal Cache(int handle) { this.handle = handle; }
		Caching.Entry E => valid ? Caching.Entries[handle - 1] : throw new InvalidOperationException("The cache is invalid.");
		public bool valid => handle > 0 && handle <= Caching.Entries.Count;
		public string path => E.path;
		public int expirationDelay { get => E.expirationDelay; set => E.expirationDelay = Math.Clamp(value, 1, Caching.MaxExpiration); }
		public long maximumAvailableStorageSpace { get => E.maxSpace; set => E.maxSpace = value; }
		public long spaceOccupied => Directory.Exists(path) ? new DirectoryInfo(path).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
		public bool ClearCache()
		{
			if (!Directory.Exists(path)) return true;
			foreach (var d in Directory.GetDirectories(path)) Directory.Delete(d, true);
			return true;
		}
	}

	public static class Caching
	{
		internal const int MaxExpiration = 12960000;
		internal class Entry { public string path; public int expirationDelay = MaxExpiration; public long maxSpace = long.MaxValue; }
		static List<Entry> entries;
		static string forDataPath;
		static int current;

		internal static List<Entry> Entries
		{
			get
			{
				if (entries == null || forDataPath != Application.persistentDataPath)
				{
					forDataPath = Application.persistentDataPath;
					entries = new List<Entry> { new Entry { path = Norm(Path.Combine(forDataPath, "UnityCache")) } };
					current = 1;
				}
				return entries;
			}
		}

		static string Norm(string p) => Path.GetFullPath(p).TrimEnd('/', '\\');

		public static Cache defaultCache => new Cache(Entries.Count > 0 ? 1 : 0);
		public static Cache currentCacheForWriting
		{
			get { _ = Entries; return new Cache(current); }
			set { if (!value.valid) throw new ArgumentException("The cache is invalid."); current = value.handle; }
		}

		public static Cache AddCache(string cachePath)
		{
			var c = GetCacheByPath(cachePath);
			if (c.valid) return c;
			Entries.Add(new Entry { path = Norm(cachePath) });
			return new Cache(Entries.Count);
		}

		public static Cache GetCacheByPath(string cachePath)
		{
			string p = Norm(cachePath);
			return new Cache(Entries.FindIndex(e => e.path == p) + 1);
		}

		public static bool IsVersionCached(string url, Hash128 hash) => Find(url, hash) != null;

		public static bool ClearAllCachedVersions(string assetBundleName)
		{
			foreach (var e in Entries)
			{
				string d = Path.Combine(e.path, Escape(assetBundleName));
				if (Directory.Exists(d)) Directory.Delete(d, true);
			}
			return true;
		}

		/// <summary>
		/// Always returns true here; Unity returns false when a cache is in use.
		/// </summary>
		public static bool ClearCache()
		{
			for (int i = 1; i <= Entries.Count; i++) new Cache(i).ClearCache();
			return true;
		}

		internal static string BundleName(string url)
		{
			string p = Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.AbsolutePath : url.Split('?')[0];
			return Escape(Uri.UnescapeDataString(p.Substring(p.LastIndexOf('/') + 1)));
		}

		static string Escape(string name) => string.Concat(name.Select(ch => Path.GetInvalidFileNameChars().Contains(ch) ? '_' : ch));

		// The cached file for (url, hash) in any cache, or null; a version unused for longer than its cache's expirationDelay is removed.
		internal static string Find(string url, Hash128 hash)
		{
			if (!hash.isValid) return null;
			foreach (var e in Entries)
			{
				string f = Path.Combine(e.path, BundleName(url), hash.ToString(), "__data");
				if (!File.Exists(f)) continue;
				if ((DateTime.UtcNow - File.GetLastWriteTimeUtc(f)).TotalSeconds <= e.expirationDelay) return f;
				Directory.Delete(Path.GetDirectoryName(f), true);
			}
			return null;
		}

		internal static string StorePath(string url, Hash128 hash) =>
			hash.isValid ? Path.Combine(Entries[currentCacheForWriting.handle - 1].path, BundleName(url), hash.ToString(), "__data") : null;
	}
}
