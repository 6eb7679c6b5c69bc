/*
 * These tests check what the effect puts in its dialog and how its property rules react to
 * changes. Each test builds a fresh collection, sets values through Host.Props, and reads back the
 * window title, the Seed control, or the value or read-only state that the rules produced.
 */
using System;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using Xunit;
using static jalbevio.effects.randomshapefill.RandomShapeFill;
using Effect = jalbevio.effects.randomshapefill.RandomShapeFill;

namespace RandomShapeFill.Tests {
	public class DialogTests {
		[Fact]
		public void TitleAndRandomizeButton() {
			Effect effect = new Effect();
			Assert.Equal("Random Shape Fill by jalbevio", effect.CreateWindowProperties()[ControlInfoPropertyNames.WindowTitle].Value);
			PropertyControlInfo seed = effect.CreateConfigUI(effect.CreatePropertyCollection()).FindControlForPropertyName(PropertyNames.Seed);
			Assert.Equal(PropertyControlType.IncrementButton, seed.ControlType);
			Assert.Equal("Randomize", seed.ControlProperties[ControlInfoPropertyNames.ButtonText]);
		}

		[Theory]
		[InlineData(PropertyNames.SizeMin, 120, PropertyNames.SizeMax)]
		[InlineData(PropertyNames.SizeMax, 10, PropertyNames.SizeMin)]
		[InlineData(PropertyNames.AlphaMax, 100, PropertyNames.AlphaMin)]
		public void MinAndMaxPushEachOther(PropertyNames changed, int value, PropertyNames other) {
			PropertyCollection props = Host.Props(new Effect(), changed, value);
			Assert.Equal(value, props[other].Value);
		}

		[Fact]
		public void OutlineWidthIsReadOnlyWhileThereIsNoOutline() {
			PropertyCollection props = Host.Props(new Effect(), PropertyNames.OutlineColorMode, ColorMode.None);
			// The write is refused while the outline mode is None.
			Assert.Throws<InvalidOperationException>(() => props[PropertyNames.OutlineWidth].Value = 5);
			// Changing the outline mode reruns the rules, which clears the read-only flag.
			props[PropertyNames.OutlineColorMode].Value = ColorMode.Hsv;
			props[PropertyNames.OutlineWidth].Value = 5;
			Assert.Equal(5, props[PropertyNames.OutlineWidth].Value);
		}
	}
}
