/*
 * Declares both directions of binding as abstract overloads, which a binder from
 * SpcfXmlBinderFactory.CreateXmlBinder implements: Serialize writes obj through an SpcfXmlWriter,
 * and Deserialize returns the root read from an SpcfXmlReader. The overloads differ in the
 * caller's resolver they take, either ISpcfResolver for identities of [SpcfXmlBinderResolve]
 * properties or ISpcfLinkResolver for xlink:href links, and in whether a namespace resolver or a
 * root class is given.
 */
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Primary.Xml;

namespace Intuit.Spc.Foundations.Primary.Serialization {

	/// <summary>
	/// Writes an object graph as XML and reads it back. The forms without a namespace resolver
	/// use the registered factory's default one; those without a class take the root's class
	/// from its namespace.
	/// </summary>
	public abstract class SpcfXmlBinder {

		public abstract void Serialize(SpcfXmlWriter writer, object obj);

		public abstract void Serialize(SpcfXmlWriter writer, object obj, ISpcfResolver resolver);

		public abstract void Serialize(SpcfXmlWriter writer, object obj, ISpcfResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver);

		public abstract void Serialize(SpcfXmlWriter writer, object obj, ISpcfLinkResolver resolver);

		public abstract void Serialize(SpcfXmlWriter writer, object obj, ISpcfLinkResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver);

		public abstract void Serialize(SpcfXmlWriter writer, object obj, ISpcfLinkResolver resolver, bool linkRoot);

		public abstract void Serialize(SpcfXmlWriter writer, object obj, ISpcfLinkResolver resolver, bool linkRoot, ISpcfXmlNamespaceResolver namespaceResolver);

		/// <summary>
		/// A bare null resolver fits both this overload and its ISpcfResolver twin, so callers cast
		/// null to pick one.
		/// </summary>
		public abstract object Deserialize(SpcfXmlReader reader, ISpcfLinkResolver resolver);

		/// <summary>
		/// Each Deserialize returns object, so the caller casts the root to its class, as Main
		/// does.
		/// </summary>
		public abstract object Deserialize(SpcfXmlReader reader, SpcfClass classType, ISpcfLinkResolver resolver);

		public abstract object Deserialize(SpcfXmlReader reader, ISpcfLinkResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver);

		public abstract object Deserialize(SpcfXmlReader reader, SpcfClass classType, ISpcfLinkResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver);

		public abstract object Deserialize(SpcfXmlReader reader, ISpcfResolver resolver);

		public abstract object Deserialize(SpcfXmlReader reader, SpcfClass classType, ISpcfResolver resolver);

		public abstract object Deserialize(SpcfXmlReader reader, ISpcfResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver);

		public abstract object Deserialize(SpcfXmlReader reader, SpcfClass classType, ISpcfResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver);
	}
}
