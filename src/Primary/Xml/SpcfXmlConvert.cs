using System;
using System.Globalization;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.PrimarySpecific.Serialization;

namespace Intuit.Spc.Foundations.Primary.Xml {

	/// <summary>
	/// Converts the values that the binder writes as text, in forms that do not depend on the
	/// culture and read back exactly.
	/// </summary>
	public class SpcfXmlConvert {

		public static string ToStringValue(object value, SpcfClass type) {
			if (type.IsSameOrSubclassOf(typeof(SpcfCalendar))) {
				return ((SpcfCalendar) value).Time.ToString("o", CultureInfo.InvariantCulture);
			}
			// Numbers take their shortest form that parses back to the same value; enums their names.
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public static object ConvertStringTo(SpcfClass type, string value) {
			if (type.IsEnum()) {
				return SpcfXmlBinderUtilitiesNT.GetEnumValueOf(type, value);
			}
			if (type.IsSameOrSubclassOf(typeof(SpcfCalendar))) {
				return SpcfCalendar.CreateInstance(DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
			}
			if (type.IsSameOrSubclassOf(typeof(SpcfUniqueId))) {
				return SpcfUniqueId.CreateInstance(value);
			}
			return Convert.ChangeType(value, type.EncapsulatedType, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Text as read. ToStringValue adds no encoding of its own, and the reader has already
		/// turned XML's escapes back into characters, so decoding them again would change a
		/// string such as "&amp;amp;".
		/// </summary>
		public static string DecodeString(string value) {
			return value;
		}
	}
}
