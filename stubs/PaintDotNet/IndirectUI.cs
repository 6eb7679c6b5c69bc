// Stand-in for the host program's plug-in API (namespace PaintDotNet.IndirectUI): the description of
// the settings dialog. What the plug-in sets is only kept, for a host to show.
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.IndirectUI {
	public enum ControlInfoPropertyNames {
		WindowTitle,
		ButtonText,
		DisplayName,
		Description
	}

	public enum PropertyControlType {
		IncrementButton
	}

	/// <summary>One control of the dialog, bound to one property.</summary>
	public class PropertyControlInfo {
		internal PropertyControlInfo(Property property) {
			Property = property;
			ControlProperties[ControlInfoPropertyNames.DisplayName] = property.Name;
			ControlProperties[ControlInfoPropertyNames.Description] = "";
		}

		public Property Property { get; private set; }

		/// <summary>Null for the host's default control for the property's type.</summary>
		public PropertyControlType? ControlType { get; internal set; }

		public Dictionary<ControlInfoPropertyNames, object> ControlProperties { get; } = new Dictionary<ControlInfoPropertyNames, object>();

		public Dictionary<object, string> ValueDisplayNames { get; } = new Dictionary<object, string>();

		public void SetValueDisplayName(object value, string displayName) {
			ValueDisplayNames[value] = displayName;
		}
	}

	/// <summary>The dialog: one control per property, in the collection's order.</summary>
	public class ControlInfo {
		internal ControlInfo(PropertyCollection props) {
			Controls = props.Select(p => new PropertyControlInfo(p)).ToList();
		}

		public List<PropertyControlInfo> Controls { get; private set; }

		public PropertyControlInfo FindControlForPropertyName(object propertyName) {
			return Controls.Find(c => c.Property.Name == propertyName.ToString());
		}

		public void SetPropertyControlType(object propertyName, PropertyControlType type) {
			FindControlForPropertyName(propertyName).ControlType = type;
		}

		public void SetPropertyControlValue(object propertyName, ControlInfoPropertyNames name, object value) {
			FindControlForPropertyName(propertyName).ControlProperties[name] = value;
		}
	}
}
