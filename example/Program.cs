// The example does the host program's part, which this project does not rebuild: it creates the
// plug-in, shows its menu entry and dialog as text, or applies settings and renders a picture.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace jalbevio.effects.randomshapefill.Example {
	/// <summary>
	/// Main and its helpers stand in for the host program: they build the effect's properties,
	/// drive the effect through the same calls a host makes, and write the results to the console.
	/// </summary>
	public static class Program {
		/// <summary>
		/// With no arguments it prints the dialog and returns 0. With one argument it prints usage
		/// and returns 2. Otherwise it applies every setting after the two paths, returns 1 at the
		/// first one refused, and then renders.
		/// </summary>
		public static int Main(string[] args) {
			RandomShapeFill effect = new RandomShapeFill();
			PropertyCollection props = effect.CreatePropertyCollection();
			if (args.Length == 0) {
				ShowDialog(effect, props);
				return 0;
			}
			if (args.Length < 2) {
				Console.Error.WriteLine("usage: RandomShapeFill.Example.exe [INPUT.png OUTPUT.png [Name=Value ...]]");
				return 2;
			}

			Color primary = Color.Black, secondary = Color.White;
			Rectangle? selection = null;
			// Settings are applied in argument order, and each write runs the collection's rules
			// at once, so order matters. For example, "SizeMin=120 SizeMax=10" ends at 10..10.
			// "OutlineColorMode=None OutlineWidth=5" is refused as read-only, but the reverse
			// order is accepted.
			foreach (string setting in args.Skip(2)) {
				try {
					// The limit of 2 keeps any later '=' inside the value; a setting with no '='
					// yields one element.
					string[] pair = setting.Split(new[] { '=' }, 2);
					if (pair.Length < 2) {
						throw new FormatException("expected Name=Value");
					}
					if (pair[0] == "Primary") {
						primary = ParseColor(pair[1]);
					}
					else if (pair[0] == "Secondary") {
						secondary = ParseColor(pair[1]);
					}
					else if (pair[0] == "Selection") {
						int[] r = pair[1].Split(',').Select(int.Parse).ToArray();
						if (r.Length != 4) {
							throw new FormatException("expected X,Y,W,H");
						}
						selection = new Rectangle(r[0], r[1], r[2], r[3]);
					}
					else {
						// An unknown name throws KeyNotFoundException here. The Value setter
						// throws InvalidOperationException for a read-only property and an
						// ArgumentException for an out-of-range number or a non-choice.
						Property property = props[pair[0]];
						property.Value = ParseValue(property, pair[1]);
					}
				}
				catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException || e is KeyNotFoundException) {
					// Only the first line is printed, because an ArgumentException message carries
					// the parameter name on a later line.
					Console.Error.WriteLine(setting + " refused: " + e.Message.Split('\n')[0]);
					return 1;
				}
			}

			Surface src;
			// The input bitmap is disposed as soon as its pixels are copied into the surface.
			using (Bitmap input = new Bitmap(args[0])) {
				src = Surface.CopyFromBitmap(input);
			}
			Surface dst = new Surface(src.Width, src.Height);
			// A null region makes GetSelection fall back to the whole bounds, so no Selection
			// setting means the whole picture.
			effect.EnvironmentParameters = new EffectEnvironmentParameters(ColorBgra.FromColor(primary), ColorBgra.FromColor(secondary),
				selection == null ? null : new PdnRegion(new Region(selection.Value)));
			RenderArgs dstArgs = new RenderArgs(dst);
			// EnvironmentParameters must already be set here. The token wraps the same props, so
			// the render reads the values set above.
			effect.SetRenderInfo(new PropertyBasedEffectConfigToken(props), dstArgs, new RenderArgs(src));
			// One rectangle covering the whole destination: index 0, length 1.
			effect.Render(new[] { dstArgs.Bounds }, 0, 1);
			using (Bitmap output = dst.CreateAliasedBitmap()) {
				output.Save(args[1], ImageFormat.Png);
			}

			Console.WriteLine("Wrote " + args[1] + " with:");
			// The values printed are the final ones, including any that the rules changed.
			foreach (Property property in props) {
				Console.WriteLine("  " + property.Name + "=" + property.Value);
			}
			Console.WriteLine("  Primary=" + ToHex(primary) + " Secondary=" + ToHex(secondary)
				+ " Selection=" + (selection == null ? "whole picture" : string.Join(",", selection.Value.X, selection.Value.Y, selection.Value.Width, selection.Value.Height)));
			return 0;
		}

		/// <summary>What the host's menu and settings dialog would show.</summary>
		private static void ShowDialog(RandomShapeFill effect, PropertyCollection props) {
			Console.WriteLine("Effect: " + effect.Name + ", in the " + effect.SubMenuName + " menu, icon " + effect.Image.Width + "x" + effect.Image.Height);
			Console.WriteLine("Dialog: " + effect.CreateWindowProperties()[ControlInfoPropertyNames.WindowTitle].Value);
			foreach (PropertyControlInfo control in effect.CreateConfigUI(props).Controls) {
				// A control's display name defaults to the property name, so the description is
				// used only when the effect blanked the display name.
				string label = (string)control.ControlProperties[ControlInfoPropertyNames.DisplayName];
				if (label == "") {
					label = (string)control.ControlProperties[ControlInfoPropertyNames.Description];
				}
				Property property = control.Property;
				string line = "  " + label.PadRight(16) + property.Name.PadRight(17) + "= " + property.Value;
				if (property is Int32Property range) {
					line += ", range " + range.MinValue + ".." + range.MaxValue;
				}
				if (property is StaticListChoiceProperty list) {
					line += ", choices: " + string.Join(", ", list.ValueChoices.Select(choice =>
						control.ValueDisplayNames.ContainsKey(choice) ? choice + " \"" + control.ValueDisplayNames[choice] + "\"" : choice.ToString()));
				}
				// Only controls given button text show their control type, e.g. Seed's increment
				// button.
				if (control.ControlProperties.ContainsKey(ControlInfoPropertyNames.ButtonText)) {
					line += ", " + control.ControlType + " \"" + control.ControlProperties[ControlInfoPropertyNames.ButtonText] + "\"";
				}
				// Read-only state is whatever the rules set for the current values, e.g.
				// OutlineWidth while there is no outline.
				if (property.ReadOnly) {
					line += ", read-only";
				}
				Console.WriteLine(line);
			}
		}

		private static Color ParseColor(string text) {
			if (text.Length != 7 || text[0] != '#') {
				throw new FormatException("expected #RRGGBB");
			}
			// For "#FF8000", Convert gives 0x00FF8000, whose alpha byte is 0. The outer FromArgb
			// then forces alpha to 255. Non-hex digits throw a FormatException.
			return Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(text.Substring(1), 16)));
		}

		private static string ToHex(Color color) {
			// Masking drops alpha: 0xFFFF8000 & 0xFFFFFF gives "#FF8000".
			return "#" + (color.ToArgb() & 0xFFFFFF).ToString("X6");
		}

		/// <summary>A choice is named by its enum name; a name that matches none is passed on for the property to refuse.</summary>
		private static object ParseValue(Property property, string text) {
			if (property is Int32Property) {
				return int.Parse(text);
			}
			if (property is BooleanProperty) {
				return bool.Parse(text);
			}
			// Choices are matched by ToString, case-sensitively, so "Hsv" finds ColorMode.Hsv but
			// "hsv" does not.
			return ((StaticListChoiceProperty)property).ValueChoices.FirstOrDefault(choice => choice.ToString() == text) ?? text;
		}
	}
}
