using System;
using System.Drawing;
using Xunit;
using static jalbevio.effects.randomshapefill.RandomShapeFill;

namespace RandomShapeFill.Tests {
	public class RenderTests {
		[Fact]
		public void EveryShapeDrawsThePrimaryColourInsideTheSelectionOnly() {
			Rectangle sel = new Rectangle(30, 20, 60, 40);
			foreach (ShapeNames shape in Enum.GetValues(typeof(ShapeNames))) {
				var effect = new jalbevio.effects.randomshapefill.RandomShapeFill();
				int[] pixels = Host.Render(effect, Host.Props(effect, PropertyNames.Shape, shape, PropertyNames.FillColorMode, ColorMode.Primary,
					PropertyNames.OutlineColorMode, ColorMode.None, PropertyNames.AlphaMin, 255, PropertyNames.AA, false), new Region(sel));
				bool drawn = false;
				for (int i = 0; i < pixels.Length; i++) {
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
	}
}
