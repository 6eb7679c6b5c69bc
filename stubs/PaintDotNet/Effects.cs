// Stand-in for the host program's plug-in API (namespace PaintDotNet.Effects): the effect base
// class and what the host hands it, with only the members the plug-in calls and a host needs.
using System;
using System.Drawing;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects {
	[Flags]
	public enum EffectFlags {
		Configurable = 1
	}

	public static class SubmenuNames {
		public const string Render = "Render";
	}

	/// <summary>The palette colours and the selection, as the host hands them to an effect.</summary>
	public class EffectEnvironmentParameters {
		private readonly PdnRegion selection;

		/// <param name="selection">Null when nothing is selected.</param>
		public EffectEnvironmentParameters(ColorBgra primaryColor, ColorBgra secondaryColor, PdnRegion selection) {
			PrimaryColor = primaryColor;
			SecondaryColor = secondaryColor;
			this.selection = selection;
		}

		public ColorBgra PrimaryColor { get; private set; }
		public ColorBgra SecondaryColor { get; private set; }

		/// <summary>The selection, or the whole bounds when nothing is selected.</summary>
		public PdnRegion GetSelection(Rectangle bounds) {
			return selection ?? new PdnRegion(new Region(bounds));
		}
	}

	/// <summary>The values the user set, read back by the effect.</summary>
	public class PropertyBasedEffectConfigToken {
		private readonly PropertyCollection properties;

		public PropertyBasedEffectConfigToken(PropertyCollection properties) {
			this.properties = properties;
		}

		public T GetProperty<T>(object propertyName) where T : Property {
			return (T)properties[propertyName];
		}
	}

	public abstract class PropertyBasedEffect {
		protected PropertyBasedEffect(string name, Image image, string subMenuName, EffectFlags flags) {
			Name = name;
			Image = image;
			SubMenuName = subMenuName;
			Flags = flags;
		}

		public string Name { get; private set; }
		public Image Image { get; private set; }
		public string SubMenuName { get; private set; }
		public EffectFlags Flags { get; private set; }

		/// <summary>Set by the host before it sets render info.</summary>
		public EffectEnvironmentParameters EnvironmentParameters { get; set; }

		protected RenderArgs SrcArgs { get; private set; }

		public PropertyCollection CreatePropertyCollection() {
			return OnCreatePropertyCollection();
		}

		/// <summary>The dialog window's own properties, as the effect customizes them.</summary>
		public PropertyCollection CreateWindowProperties() {
			PropertyCollection props = new PropertyCollection(new[] { new Property(ControlInfoPropertyNames.WindowTitle, Name) }, new PropertyCollectionRule[0]);
			OnCustomizeConfigUIWindowProperties(props);
			return props;
		}

		public ControlInfo CreateConfigUI(PropertyCollection props) {
			return OnCreateConfigUI(props);
		}

		public void SetRenderInfo(PropertyBasedEffectConfigToken token, RenderArgs dstArgs, RenderArgs srcArgs) {
			SrcArgs = srcArgs;
			OnSetRenderInfo(token, dstArgs, srcArgs);
		}

		public void Render(Rectangle[] rois, int startIndex, int length) {
			OnRender(rois, startIndex, length);
		}

		protected abstract PropertyCollection OnCreatePropertyCollection();

		protected virtual void OnCustomizeConfigUIWindowProperties(PropertyCollection props) { }

		protected virtual ControlInfo OnCreateConfigUI(PropertyCollection props) {
			return CreateDefaultConfigUI(props);
		}

		protected ControlInfo CreateDefaultConfigUI(PropertyCollection props) {
			return new ControlInfo(props);
		}

		protected virtual void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs) { }

		protected abstract void OnRender(Rectangle[] renderRects, int startIndex, int length);
	}
}
