using System;

namespace Intuit.Spc.Foundations.Portability.Annotations.Serialization {

	/// <summary>
	/// Marks a property whose objects the caller's ISpcfResolver may give a client identity; such an
	/// object is then written as a reference to that identity, and read back through the resolver.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class SpcfXmlBinderResolve : Attribute {
	}
}
