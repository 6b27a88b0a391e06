using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;

namespace Intuit.Spc.Foundations.Primary.Serialization {

	/// <summary>
	/// Maps classes to the XML namespaces that name them, and back.
	/// </summary>
	public interface ISpcfXmlNamespaceResolver {

		/// <summary>
		/// The namespace that names type with genericParameters; null parameters mean the type's own.
		/// </summary>
		SpcfXmlNamespace Resolve(SpcfClass type, SpcfClass[] genericParameters);

		/// <summary>
		/// The class that ns names, closed over its generic parameters, which are also added to
		/// elementTypes when it is not null.
		/// </summary>
		SpcfClass Resolve(SpcfXmlNamespace ns, SpcfArrayList<SpcfClass> elementTypes);

		/// <summary>
		/// The class that ns names.
		/// </summary>
		SpcfClass Resolve(SpcfXmlNamespace ns);
	}
}
