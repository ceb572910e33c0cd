/*
 * Declares inspector property attributes that only store their constructor arguments. They act on
 * nothing themselves, and the stored bound and inclusive flag are left for whatever reads the
 * attribute.
 */
using UnityEngine;
namespace WeldeRo{
	public class GreaterThanFloatAttribute : PropertyAttribute {
		public float	greaterThanFloat;
		/// <summary>
		/// The false default is always overwritten, since the only constructor assigns inclusive.
		/// </summary>
		public bool		inclusive		= false;

		public GreaterThanFloatAttribute(float greaterThanFloat, bool inclusive) {
			this.greaterThanFloat = greaterThanFloat;
			this.inclusive = inclusive;
		}
	}

	public class GreaterThanIntAttribute : PropertyAttribute {
		public int greaterThanInteger;
		public bool inclusive;

		public GreaterThanIntAttribute(int greaterThanInteger, bool inclusive) {
			this.greaterThanInteger = greaterThanInteger;
			this.inclusive = inclusive;
		}
	}

	/// <summary>
	/// It carries no data, so putting it on a field is the whole signal.
	/// </summary>
	public class InvisibleInInspectorAttribute : PropertyAttribute {
		public InvisibleInInspectorAttribute() { }
	}

	public class LessThanFloatAttribute : PropertyAttribute {
		public float	lessThanFloat;
		public bool		inclusive;
		
		public LessThanFloatAttribute(float lessThanFloat, bool inclusive) {
			this.lessThanFloat = lessThanFloat;
			this.inclusive = inclusive;
		}
	}
	
	public class LessThanIntAttribute : PropertyAttribute {
		public int lessThanInteger;
		public bool inclusive;
		
		public LessThanIntAttribute(int lessThanInteger, bool inclusive) {
			this.lessThanInteger = lessThanInteger;
			this.inclusive = inclusive;
		}
	}

	/// <summary>
	/// Like InvisibleInInspectorAttribute, it holds no fields, so only its presence matters.
	/// </summary>
	public class ReadOnlyInInspectorAttribute : PropertyAttribute {
		public ReadOnlyInInspectorAttribute() { }
	}

}
