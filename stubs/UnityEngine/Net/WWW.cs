// Part of the stand-in for the Unity engine: the legacy WWW class and WWWForm (url-encoded POST).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new();
		public void AddField(string fieldName, string value) => fields.Add(new(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly WebCall call;

		public WWW(string url) { call = new WebCall(url, null); }
		public WWW(string url, WWWForm form) { call = new WebCall(url, new FormUrlEncodedContent(form.fields)); }

		public override bool keepWaiting => !isDone;
		public bool isDone => call.isDone;
		/// <summary>
		/// Progress is 0 until done and then 1 here, unlike Unity, which reports partial progress.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
		public string error => call.result?.error;
		public byte[] bytes => call.result?.data ?? new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture
		{
			get
			{
				if (!isDone) return null;
				var t = new Texture2D(2, 2);
				if (!t.LoadImage(bytes)) t = new Texture2D(8, 8);
				return t;
			}
		}
		public void Dispose() { }
	}
}
