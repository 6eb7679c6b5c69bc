// Stand-in for the host program's plug-in API (namespace PaintDotNet): surfaces, render arguments,
// regions and colours, with only the members the plug-in calls and a host needs to drive it.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PaintDotNet {
	/// <summary>
	/// A 32-bit picture whose pixels stay pinned, so bitmaps can alias them. The pixels are kept
	/// premultiplied: libgdiplus draws straight into a caller's memory only in that format.
	/// </summary>
	public class Surface {
		private readonly int[] pixels;
		// Never freed: an aliased bitmap may outlive every reference to the surface.
		private readonly GCHandle handle;

		public Surface(int width, int height) {
			Width = width;
			Height = height;
			pixels = new int[width * height];
			handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
		}

		public int Width { get; private set; }
		public int Height { get; private set; }

		/// <summary>A bitmap over the surface's own pixels: drawing on it draws on the surface.</summary>
		public Bitmap CreateAliasedBitmap() {
			return new Bitmap(Width, Height, Width * 4, PixelFormat.Format32bppPArgb, handle.AddrOfPinnedObject());
		}

		public void CopySurface(Surface source) {
			Array.Copy(source.pixels, pixels, Math.Min(pixels.Length, source.pixels.Length));
		}

		public static Surface CopyFromBitmap(Bitmap bitmap) {
			Surface surface = new Surface(bitmap.Width, bitmap.Height);
			using (Bitmap alias = surface.CreateAliasedBitmap())
			using (Graphics g = Graphics.FromImage(alias)) {
				g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
				g.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
			}
			return surface;
		}
	}

	public class RenderArgs {
		public RenderArgs(Surface surface) {
			Surface = surface;
		}

		public Surface Surface { get; private set; }

		public Rectangle Bounds {
			get { return new Rectangle(0, 0, Surface.Width, Surface.Height); }
		}
	}

	public class PdnRegion {
		private readonly Region region;

		public PdnRegion(Region region) {
			this.region = region;
		}

		public Region GetRegionReadOnly() {
			return region;
		}

		public Rectangle GetBoundsInt() {
			using (Bitmap b = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(b)) {
				return Rectangle.Round(region.GetBounds(g));
			}
		}
	}

	public struct ColorBgra {
		public byte B, G, R, A;

		public static ColorBgra FromColor(Color c) {
			return new ColorBgra { B = c.B, G = c.G, R = c.R, A = c.A };
		}

		public Color ToColor() {
			return Color.FromArgb(A, R, G, B);
		}
	}

	/// <summary>Hue 0..360, saturation and value 0..100.</summary>
	public struct HsvColor {
		public int Hue, Saturation, Value;

		public HsvColor(int hue, int saturation, int value) {
			Hue = hue;
			Saturation = saturation;
			Value = value;
		}

		public Color ToColor() {
			double v = Value / 100d;
			double c = v * Saturation / 100d;
			double h = (Hue % 360) / 60d;
			double x = c * (1 - Math.Abs(h % 2 - 1));
			double m = v - c;
			double[] rgb;
			switch ((int)h) {
				case 0: rgb = new[] { c, x, 0 }; break;
				case 1: rgb = new[] { x, c, 0 }; break;
				case 2: rgb = new[] { 0, c, x }; break;
				case 3: rgb = new[] { 0, x, c }; break;
				case 4: rgb = new[] { x, 0, c }; break;
				default: rgb = new[] { c, 0, x }; break;
			}
			return Color.FromArgb((int)Math.Round((rgb[0] + m) * 255), (int)Math.Round((rgb[1] + m) * 255), (int)Math.Round((rgb[2] + m) * 255));
		}
	}
}
