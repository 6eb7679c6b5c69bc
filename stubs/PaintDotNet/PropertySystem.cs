// Stand-in for the host program's plug-in API (namespace PaintDotNet.PropertySystem): properties,
// their collection and the rules that bind them, with only the members the plug-in calls and a
// host needs to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.PropertySystem {
	public class Property {
		private object value;

		public Property(object name, object defaultValue) {
			Name = name.ToString();
			value = defaultValue;
		}

		public string Name { get; private set; }

		public bool ReadOnly { get; internal set; }

		internal event EventHandler ValueChanged;

		/// <summary>Refuses a read-only property and a value that Validate refuses.</summary>
		public object Value {
			get { return value; }
			set {
				if (ReadOnly) {
					throw new InvalidOperationException(Name + " is read-only");
				}
				Validate(value);
				this.value = value;
				ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected virtual void Validate(object newValue) { }
	}

	public class Property<T> : Property {
		public Property(object name, T defaultValue) : base(name, defaultValue) { }

		public new T Value {
			get { return (T)base.Value; }
			set { base.Value = value; }
		}
	}

	public class BooleanProperty : Property<bool> {
		public BooleanProperty(object name, bool defaultValue) : base(name, defaultValue) { }
	}

	public class Int32Property : Property<int> {
		public Int32Property(object name, int defaultValue, int minValue, int maxValue) : base(name, defaultValue) {
			MinValue = minValue;
			MaxValue = maxValue;
		}

		public int MinValue { get; private set; }
		public int MaxValue { get; private set; }

		protected override void Validate(object newValue) {
			int v = (int)newValue;
			if (v < MinValue || v > MaxValue) {
				throw new ArgumentOutOfRangeException(Name, v, Name + " must be between " + MinValue + " and " + MaxValue);
			}
		}
	}

	public class StaticListChoiceProperty : Property<object> {
		public StaticListChoiceProperty(object name, object[] valueChoices, int defaultChoiceIndex = 0) : base(name, valueChoices[defaultChoiceIndex]) {
			ValueChoices = valueChoices;
		}

		public object[] ValueChoices { get; private set; }

		protected override void Validate(object newValue) {
			if (Array.IndexOf(ValueChoices, newValue) < 0) {
				throw new ArgumentException(newValue + " is not one of the choices of " + Name, Name);
			}
		}
	}

	/// <summary>Runs its rules after any of its properties changes, and once when it is made.</summary>
	public class PropertyCollection : IEnumerable<Property> {
		private readonly List<Property> props;
		private readonly List<PropertyCollectionRule> rules;

		public PropertyCollection(IEnumerable<Property> props, IEnumerable<PropertyCollectionRule> rules) {
			this.props = props.ToList();
			this.rules = rules.ToList();
			foreach (Property p in this.props) {
				p.ValueChanged += (sender, e) => ApplyRules((Property)sender);
			}
			ApplyRules(null);
		}

		public Property this[object propertyName] {
			get {
				return props.Find(p => p.Name == propertyName.ToString())
					?? throw new KeyNotFoundException("There is no property named " + propertyName);
			}
		}

		private void ApplyRules(Property changed) {
			foreach (PropertyCollectionRule rule in rules) {
				rule.Apply(this, changed);
			}
		}

		public IEnumerator<Property> GetEnumerator() {
			return props.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}

	public abstract class PropertyCollectionRule {
		/// <param name="changed">The property that changed, or null when the collection is made.</param>
		internal abstract void Apply(PropertyCollection props, Property changed);
	}

	/// <summary>Raising the min above the max raises the max; lowering the max below the min lowers the min.</summary>
	public class SoftMutuallyBoundMinMaxRule<T, TProperty> : PropertyCollectionRule
		where T : IComparable<T>
		where TProperty : Property<T> {
		private readonly object minPropertyName;
		private readonly object maxPropertyName;

		public SoftMutuallyBoundMinMaxRule(object minPropertyName, object maxPropertyName) {
			this.minPropertyName = minPropertyName;
			this.maxPropertyName = maxPropertyName;
		}

		internal override void Apply(PropertyCollection props, Property changed) {
			TProperty min = (TProperty)props[minPropertyName];
			TProperty max = (TProperty)props[maxPropertyName];
			if (min.Value.CompareTo(max.Value) <= 0) {
				return;
			}
			if (changed == max) {
				min.Value = max.Value;
			}
			else {
				max.Value = min.Value;
			}
		}
	}

	/// <summary>The target is read-only while the source holds the value (or, with inverse, while it does not).</summary>
	public class ReadOnlyBoundToValueRule<TValue, TProperty> : PropertyCollectionRule
		where TProperty : Property<TValue> {
		private readonly object targetPropertyName;
		private readonly object sourcePropertyName;
		private readonly TValue value;
		private readonly bool inverse;

		public ReadOnlyBoundToValueRule(object targetPropertyName, object sourcePropertyName, TValue value, bool inverse) {
			this.targetPropertyName = targetPropertyName;
			this.sourcePropertyName = sourcePropertyName;
			this.value = value;
			this.inverse = inverse;
		}

		internal override void Apply(PropertyCollection props, Property changed) {
			TProperty source = (TProperty)props[sourcePropertyName];
			props[targetPropertyName].ReadOnly = Equals(source.Value, value) != inverse;
		}
	}
}
