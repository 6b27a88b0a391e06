using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
using Intuit.Spc.Foundations.Portability.Reflect;

namespace Intuit.Spc.Foundations.Primary.Serialization {

	/// <summary>
	/// Implemented by the caller: gives client identities to the objects of properties marked
	/// [SpcfXmlBinderResolve], and the objects back for those identities.
	/// </summary>
	public interface ISpcfResolver {

		/// <summary>
		/// The identity to write for obj in place of its body, or null to write the body.
		/// </summary>
		string GetObjectIdentity(object obj, SpcfClass type, SpcfXmlBinderResolve annotation);

		/// <summary>
		/// The object for an identity read back.
		/// </summary>
		object ResolveIdentity(string identity, SpcfClass type, SpcfXmlBinderResolve annotation);
	}
}
