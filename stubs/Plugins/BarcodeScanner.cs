// Stand-in for the Unity "Barcode Scanner" plug-in (BarcodeScanner): the webcam is a device, so its frames come from the
// image file named by the env var BARCODE_SCANNER_IMAGE (read on every scanning Update) and are decoded with ZXing.Net.
using System;
using System.IO;
using UnityEngine;
using ZXing;

namespace BarcodeScanner
{
	public enum ScannerStatus { Initialize, Paused, Running }

	public interface IWebcam
	{
		Texture Texture { get; }
		int Width { get; }
		int Height { get; }
		bool IsReady();
		void Play();
		void Stop();
		Color32[] GetPixels(Color32[] data);
		Vector3 GetEulerAngles();
		Vector3 GetScale();
	}

	public interface IScanner
	{
		event EventHandler StatusChanged;
		event EventHandler OnReady;
		ScannerStatus Status { get; }
		IWebcam Camera { get; }
		void Scan(Action<string, string> Callback);
		void Stop();
		void Update();
	}
}

namespace BarcodeScanner.Webcam
{
	public class UnityWebcam : IWebcam
	{
		readonly Texture2D frame = new Texture2D(2, 2);
		bool playing;

		public Texture Texture { get { return frame; } }
		public int Width { get { return frame.width; } }
		public int Height { get { return frame.height; } }
		public bool IsReady() { return playing; }
		public void Play() { playing = true; GetPixels(null); }
		public void Stop() { playing = false; }
		public Vector3 GetEulerAngles() { return Vector3.zero; }
		public Vector3 GetScale() { return Vector3.one; }

		// The current frame (bottom row first), or null when the image file is not there.
		public Color32[] GetPixels(Color32[] data)
		{
			string path = Environment.GetEnvironmentVariable("BARCODE_SCANNER_IMAGE");
			if (!playing || string.IsNullOrEmpty(path) || !File.Exists(path) || !frame.LoadImage(File.ReadAllBytes(path))) return null;
			return frame.GetPixels32();
		}
	}
}

namespace BarcodeScanner.Scanner
{
	public class Scanner : IScanner
	{
		public event EventHandler StatusChanged;
		public event EventHandler OnReady;
		public IWebcam Camera { get; } = new Webcam.UnityWebcam();
		readonly BarcodeReaderGeneric reader = new BarcodeReaderGeneric();
		Action<string, string> callback;
		ScannerStatus status = ScannerStatus.Initialize;

		public ScannerStatus Status
		{
			get { return status; }
			private set { status = value; if (StatusChanged != null) StatusChanged(this, EventArgs.Empty); }
		}

		public void Scan(Action<string, string> Callback)
		{
			callback = Callback;
			if (Status != ScannerStatus.Initialize) Status = ScannerStatus.Running;
		}

		public void Stop()
		{
			callback = null;
			if (Status != ScannerStatus.Initialize) Status = ScannerStatus.Paused;
		}

		// Becomes ready once the camera plays; while scanning, a decoded code goes to the Scan callback once.
		public void Update()
		{
			if (Status == ScannerStatus.Initialize)
			{
				if (!Camera.IsReady()) return;
				Status = callback != null ? ScannerStatus.Running : ScannerStatus.Paused;
				if (OnReady != null) OnReady(this, EventArgs.Empty);
			}
			if (Status != ScannerStatus.Running || callback == null) return;
			Color32[] pixels = Camera.GetPixels(null);
			if (pixels == null) return;
			int w = Camera.Width, h = Camera.Height;
			byte[] rgba = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[(h - 1 - y) * w + x];
					int i = (y * w + x) * 4;
					rgba[i] = c.r; rgba[i + 1] = c.g; rgba[i + 2] = c.b; rgba[i + 3] = c.a;
				}
			Result result = reader.Decode(rgba, w, h, RGBLuminanceSource.BitmapFormat.RGBA32);
			if (result == null) return;
			Action<string, string> found = callback;
			callback = null;
			found(result.BarcodeFormat.ToString(), result.Text);
		}
	}
}
