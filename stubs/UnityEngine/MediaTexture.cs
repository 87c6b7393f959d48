// Stand-in for Unity's Texture and Texture2D: pixels kept in memory (rows from the bottom, as in Unity),
// the screen read as blank (opaque black), image bytes decoded by StbImageSharp and PNG written by StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		int w, h;
		Color32[] pixels;

		public TextureFormat format { get; private set; }
		public override int width { get { return w; } }
		public override int height { get { return h; } }

		public Texture2D() : this(0, 0) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height; this.format = format;
			pixels = new Color32[w * h];
			if (format == TextureFormat.RGB24) for (int i = 0; i < pixels.Length; i++) pixels[i].a = 255;
		}

		Color32 Fix(Color32 c) { if (format == TextureFormat.RGB24) c.a = 255; return c; }

		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Fix(colors[i]);
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// Copies the screen rectangle (pixels from the bottom left) to (destX, destY); the screen is blank.
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int x0 = (int)source.x, y0 = (int)source.y, rw = (int)source.width, rh = (int)source.height;
			for (int y = 0; y < rh; y++)
				for (int x = 0; x < rw; x++)
				{
					int sx = x0 + x, sy = y0 + y, tx = destX + x, ty = destY + y;
					if (sx < 0 || sy < 0 || sx >= Screen.width || sy >= Screen.height || tx < 0 || ty < 0 || tx >= w || ty >= h) continue;
					pixels[ty * w + tx] = new Color32(0, 0, 0, 255);
				}
		}

		// PNG or JPG bytes; the texture takes the image's size. false when the bytes are no image.
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			w = img.Width; h = img.Height;
			format = data[0] == 0x89 ? TextureFormat.RGBA32 : TextureFormat.RGB24; // PNG keeps alpha, JPG has none
			pixels = new Color32[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int s = ((h - 1 - y) * w + x) * 4;
					pixels[y * w + x] = Fix(new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]));
				}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			var data = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[y * w + x];
					int d = ((h - 1 - y) * w + x) * 4;
					data[d] = c.r; data[d + 1] = c.g; data[d + 2] = c.b; data[d + 3] = c.a;
				}
			using var stream = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}
	}
}
