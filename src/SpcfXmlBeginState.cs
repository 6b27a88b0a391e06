/*
 * Starts deserialization at the root element: it settles the class to build, taking it from the
 * root's namespace URI when none was given, then pushes a document state that reads the element
 * into an object.
 */
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Primary.Xml;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization
{
	// Create document state.
	public class SpcfXmlBeginState : SpcfXmlNodeState
	{
		// mClassType
		SpcfClass mClassType;

		// Constructor.
		public SpcfXmlBeginState(SpcfClass classType, ISpcfDeserializeContext context, string parentUri, SpcfList<SpcfXmlAttribute> parentAttributes)
			: base("", null, null, context, parentUri, parentAttributes)
		{
			mClassType = classType;
		}

		// Handle the node and its atrributes and its general content.
		public override void HandleBegin(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes)
		{
			// A null class type from the constructor means the root's namespace URI is the only
			// source of the type.
			if (mClassType == null) {
				if (uri == null || uri.Length == 0) {
					throw new SpcfXmlBinderException("Cannot deserialize. No namepace type info specified.");
				}
				// Only the URI identifies the type here, so the prefix is left empty.
				mClassType = Context.NamespaceResolver.Resolve(new SpcfXmlNamespace("", uri));
			}

			// Next state.
			Context.PushState(new SpcfXmlDocumentState(name, Object, this, mClassType, Context, uri, attributes));
		}
	}
}
