/*
 * These tests check colour handling, both by rendering through Host and by calling the effect's
 * colour helpers directly. The render tests vary the fill and outline colour modes and compare the
 * resulting pixel arrays. The remaining tests pin FromHSL and the ClampToByte extensions to exact
 * values.
 */
using System;
using System.Drawing;
using System.Linq;
using jalbevio.effects.randomshapefill;
using Xunit;
using static jalbevio.effects.randomshapefill.RandomShapeFill;
using Effect = jalbevio.effects.randomshapefill.RandomShapeFill;

namespace RandomShapeFill.Tests {
	public class ColorTests {
		[Fact]
		public void EveryFillColourModeKeepsTheLayout() {
			Effect effect = new Effect();
			// Every render shares all settings except the fill mode, so any difference between
			// pixel arrays is charged to that mode.
			Func<ColorMode, int[]> render = mode => Host.Render(effect, Host.Props(effect, PropertyNames.FillColorMode, mode,
				PropertyNames.OutlineColorMode, ColorMode.Primary, PropertyNames.AlphaMax, 0, PropertyNames.Straight, true, PropertyNames.AA, false));
			int[] expected = render(ColorMode.Rgb);
			foreach (ColorMode mode in Enum.GetValues(typeof(ColorMode))) {
				Assert.True(expected.SequenceEqual(render(mode)), mode + " shifted the layout");
			}
		}

		[Fact]
		public void GrayscaleFillsWithGreys() {
			Effect effect = new Effect();
			int[] pixels = Host.Render(effect, Host.Props(effect, PropertyNames.FillColorMode, ColorMode.Grayscale,
				PropertyNames.OutlineColorMode, ColorMode.None, PropertyNames.AlphaMin, 255));
			Assert.All(pixels.Select(Color.FromArgb), c => Assert.True(c.R == c.G && c.G == c.B, c.ToString()));
			// This keeps the test from passing on an untouched white picture.
			Assert.Contains(pixels, p => p != Color.White.ToArgb());
		}

		[Fact]
		public void NoFillAndNoOutlineLeaveThePicture() {
			Effect effect = new Effect();
			int[] pixels = Host.Render(effect, Host.Props(effect, PropertyNames.FillColorMode, ColorMode.None, PropertyNames.OutlineColorMode, ColorMode.None));
			Assert.All(pixels, p => Assert.Equal(Color.White.ToArgb(), p));
		}

		/// <summary>
		/// The expected values match standard HSL with truncation. For hue 240, saturation 0.5 and
		/// lightness 0.75: chroma is 0.25 and the offset is 0.625, so blue is 0.875×255 = 223.1 →
		/// 223. Likewise 0.5×255 = 127.5 gives 127.
		/// </summary>
		[Theory]
		[InlineData(0, 1, 0.5, 255, 0, 0)]
		[InlineData(200, 1, 0, 0, 0, 0)]
		[InlineData(200, 0, 0.5, 127, 127, 127)]
		[InlineData(240, 0.5, 0.75, 159, 159, 223)]
		public void FromHSL(float hue, float saturation, float lightness, int r, int g, int b) {
			Assert.Equal(Color.FromArgb(r, g, b), Effect.FromHSL(hue, saturation, lightness));
		}

		[Fact]
		public void ClampToByteSaturatesAndTruncates() {
			// Values are clamped to 0..255 and then truncated: 254.9 gives 254 and -0.5 gives 0.
			Assert.Equal(new byte[] { 255, 0, 7, 255, 254, 0, 254, 0 }, new[] {
				300.ClampToByte(), (-4).ClampToByte(), 7.ClampToByte(),
				300d.ClampToByte(), 254.9d.ClampToByte(), (-0.5d).ClampToByte(),
				254.9f.ClampToByte(), (-0.5f).ClampToByte() });
		}
	}
}
