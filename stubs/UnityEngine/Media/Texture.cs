// Part of the stand-in for the Unity engine: textures and sprites, decoded/encoded with StbImageSharp/StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		protected int w, h;
		protected Texture() { }
		internal Texture(int width, int height) { w = width; h = height; }
		public virtual int width => w;
		public virtual int height => h;
	}

	public class Texture2D : Texture
	{
		Color32[] px;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// textureFormat and mipChain are ignored: pixels are always kept as Color32 with no mip
		/// levels, unlike Unity, which allocates the requested format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			w = width; h = height; px = new Color32[w * h];
		}

		// Pixels are kept bottom row first, as Unity does; image files store the top row first.
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (img == null) return false;
			w = img.Width; h = img.Height; px = new Color32[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int s = ((h - 1 - y) * w + x) * 4;
					px[y * w + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
				}
			return true;
		}

		byte[] TopDownRgba()
		{
			var b = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					var c = px[y * w + x]; int d = ((h - 1 - y) * w + x) * 4;
					b[d] = c.r; b[d + 1] = c.g; b[d + 2] = c.b; b[d + 3] = c.a;
				}
			return b;
		}

		byte[] Encode(Action<StbImageWriteSharp.ImageWriter, byte[], Stream> write)
		{
			using var ms = new MemoryStream();
			write(new StbImageWriteSharp.ImageWriter(), TopDownRgba(), ms);
			return ms.ToArray();
		}

		public byte[] EncodeToJPG(int quality = 75) => Encode((iw, d, s) => iw.WriteJpg(d, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s, quality));

		public Color32[] GetPixels32() => (Color32[])px.Clone();
		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < w * h) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, px, w * h);
		}
		/// <summary>
		/// Empty here; Unity's Apply uploads pixel changes to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			if (texture == null) throw new ArgumentNullException(nameof(texture));
			return new Sprite { texture = texture, rect = rect };
		}
	}
}
