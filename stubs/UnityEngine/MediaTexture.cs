// Stand-in for Unity's Texture and Texture2D: pixels kept in memory (rows from the bottom, as in Unity),
// the screen read as the camera's picture, image bytes decoded by StbImageSharp and PNG written by StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum FilterMode { Bilinear = 1 }

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
		public FilterMode filterMode { get; set; }
		public int anisoLevel { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		TextureFormat format;

		internal Texture2D() : this(0, 0) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			pixels = new Color32[width * height];
			if (format == TextureFormat.RGB24) for (int i = 0; i < pixels.Length; i++) pixels[i].a = 255;
		}

		Color32 Fix(Color32 c) { if (format == TextureFormat.RGB24) c.a = 255; return c; }

		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors)
		{
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Fix(colors[i]);
		}
		public void Apply() { }

		// Copies the screen rectangle (pixels from the bottom left) to (destX, destY). Nothing is drawn, so the
		// screen shows the camera's picture (ARCameraFeed) stretched over it, black where there is none.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int x0 = (int)source.x, y0 = (int)source.y, rw = (int)source.width, rh = (int)source.height;
			byte[] picture = ARCameraFeed.Pixels;
			for (int y = 0; y < rh; y++)
				for (int x = 0; x < rw; x++)
				{
					int sx = x0 + x, sy = y0 + y, tx = destX + x, ty = destY + y;
					if (sx < 0 || sy < 0 || sx >= Screen.width || sy >= Screen.height || tx < 0 || ty < 0 || tx >= width || ty >= height) continue;
					if (picture == null) { pixels[ty * width + tx] = new Color32(0, 0, 0, 255); continue; }
					int i = ((Screen.height - 1 - sy) * ARCameraFeed.Height / Screen.height * ARCameraFeed.Width + sx * ARCameraFeed.Width / Screen.width) * 4;
					pixels[ty * width + tx] = new Color32(picture[i], picture[i + 1], picture[i + 2], 255);
				}
		}

		// PNG or JPG bytes; the texture takes the image's size. false when the bytes are no image.
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			width = img.Width; height = img.Height;
			format = data[0] == 0x89 ? TextureFormat.RGBA32 : TextureFormat.RGB24; // PNG keeps alpha, JPG has none
			pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int s = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = Fix(new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]));
				}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			var data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					int d = ((height - 1 - y) * width + x) * 4;
					data[d] = c.r; data[d + 1] = c.g; data[d + 2] = c.b; data[d + 3] = c.a;
				}
			using var stream = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}
	}
}
