/*
 * These tests render through Host and check the output pixels. One test draws every shape inside a
 * 60x40 selection and requires that pixels outside it stay white while at least one pixel inside
 * is exactly the primary red. The other checks that a render depends only on its settings.
 */
using System;
using System.Drawing;
using PaintDotNet.PropertySystem;
using Xunit;
using static jalbevio.effects.randomshapefill.RandomShapeFill;
using Effect = jalbevio.effects.randomshapefill.RandomShapeFill;

namespace RandomShapeFill.Tests {
	public class RenderTests {
		[Fact]
		public void EveryShapeDrawsThePrimaryColourInsideTheSelectionOnly() {
			Rectangle sel = new Rectangle(30, 20, 60, 40);
			foreach (ShapeNames shape in Enum.GetValues(typeof(ShapeNames))) {
				Effect effect = new Effect();
				// Opaque alpha and no anti-aliasing let shape pixels equal Color.Red exactly.
				int[] pixels = Host.Render(effect, Host.Props(effect, PropertyNames.Shape, shape, PropertyNames.FillColorMode, ColorMode.Primary,
					PropertyNames.OutlineColorMode, ColorMode.None, PropertyNames.AlphaMin, 255, PropertyNames.AA, false), new Region(sel));
				bool drawn = false;
				for (int i = 0; i < pixels.Length; i++) {
					// Row-major index i maps to x = i % 120, y = i / 120.
					if (sel.Contains(i % 120, i / 120)) {
						drawn |= pixels[i] == Color.Red.ToArgb();
					}
					else {
						Assert.True(pixels[i] == Color.White.ToArgb(), shape + " changed a pixel outside the selection");
					}
				}
				Assert.True(drawn, shape + " drew nothing in the primary colour");
			}
		}

		[Fact]
		public void SameTokenRendersAlikeAndANewSeedDoesNot() {
			Effect effect = new Effect();
			PropertyCollection props = Host.Props(effect);
			int[] first = Host.Render(effect, props);
			// Equal settings must give equal pixels, so repeated renders are reproducible.
			Assert.Equal(first, Host.Render(effect, props));
			// Only the seed changes, so the second render must differ.
			props[PropertyNames.Seed].Value = 1;
			Assert.NotEqual(first, Host.Render(effect, props));
		}
	}
}
