/*
 * Host drives the effect the way the host program does. Props builds a fresh collection and
 * applies name/value pairs in order. Render fills a white 120x90 source surface, sets red as
 * primary and blue as secondary, renders the whole bounds in one call, and returns every
 * destination pixel as ARGB in row-major order.
 */
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.PropertySystem;
using Effect = jalbevio.effects.randomshapefill.RandomShapeFill;

namespace RandomShapeFill.Tests {
	/// <summary>Drives the effect as the host does, over a white 120x90 picture.</summary>
	internal static class Host {
		public static PropertyCollection Props(Effect effect, params object[] nameValuePairs) {
			PropertyCollection props = effect.CreatePropertyCollection();
			// Names and values alternate. Each assignment runs the rules, so a later pair can undo
			// an earlier one.
			for (int i = 0; i < nameValuePairs.Length; i += 2) {
				props[nameValuePairs[i]].Value = nameValuePairs[i + 1];
			}
			return props;
		}

		public static int[] Render(Effect effect, PropertyCollection props, Region selection = null) {
			Surface src = new Surface(120, 90), dst = new Surface(120, 90);
			using (Graphics g = Graphics.FromImage(src.CreateAliasedBitmap())) {
				g.Clear(Color.White);
			}
			effect.EnvironmentParameters = new EffectEnvironmentParameters(ColorBgra.FromColor(Color.Red), ColorBgra.FromColor(Color.Blue), selection == null ? null : new PdnRegion(selection));
			RenderArgs dstArgs = new RenderArgs(dst);
			effect.SetRenderInfo(new PropertyBasedEffectConfigToken(props), dstArgs, new RenderArgs(src));
			effect.Render(new[] { dstArgs.Bounds }, 0, 1);
			Bitmap b = dst.CreateAliasedBitmap();
			int[] pixels = new int[120 * 90];
			for (int i = 0; i < pixels.Length; i++) {
				// Row-major: index 121 maps to x = 1, y = 1.
				pixels[i] = b.GetPixel(i % 120, i / 120).ToArgb();
			}
			return pixels;
		}
	}
}
