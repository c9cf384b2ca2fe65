// Part of the stand-in for the Unity engine: video and audio players (no decoding or sound; a prepared local video gives a texture of its size).
using System;
using System.IO;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool playOnAwake { get; set; } = true;
	}
}

namespace UnityEngine.Video
{
	public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }

	public class VideoPlayer : Behaviour
	{
		public bool playOnAwake { get; set; } = true;
		public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.AudioSource;
		string u;
		public string url { get => u; set { if (value == u) return; u = value; isPrepared = isPlaying = false; texture = null; } }
		public bool isPrepared { get; private set; }
		public bool isPlaying { get; private set; }
		public long frame { get; set; }
		public ulong frameCount => 0;
		public Texture texture { get; private set; }

		public void Prepare()
		{
			string p = url ?? "";
			if (p.StartsWith("file://")) p = new Uri(p).LocalPath;
			if (isPrepared || !File.Exists(p)) return;
			var (w, h) = Mp4Size(File.ReadAllBytes(p));
			texture = new Texture(w, h);
			isPrepared = true;
		}

		// Display size from the MP4/MOV track headers ("tkhd": width and height are its last 8 bytes, 16.16 fixed point).
		static (int, int) Mp4Size(byte[] b)
		{
			for (int i = 4; i + 4 <= b.Length; i++)
			{
				if (b[i] != 't' || b[i + 1] != 'k' || b[i + 2] != 'h' || b[i + 3] != 'd') continue;
				int size = b[i - 4] << 24 | b[i - 3] << 16 | b[i - 2] << 8 | b[i - 1], end = i - 4 + size;
				if (size < 84 || end > b.Length) continue;
				int w = b[end - 8] << 8 | b[end - 7], h = b[end - 4] << 8 | b[end - 3];
				if (w > 0 && h > 0) return (w, h);
			}
			return (1280, 720);
		}

		public void EnableAudioTrack(ushort trackIndex, bool enabled) { }
		public void SetDirectAudioMute(ushort trackIndex, bool mute) { }
		public void Play() { Prepare(); isPlaying = isPrepared; }
		public void Pause() { isPlaying = false; }
	}
}
