using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Primary.Xml;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization
{
	// Create simple child state.
	public class SpcfXmlCollectionElementPrimitiveChildState : SpcfXmlNodeState {
		// mElementType
		SpcfClass mElementType;

		// Constructor.
		public SpcfXmlCollectionElementPrimitiveChildState(string name, SpcfClass elementType, SpcfXmlNodeState parent,
			ISpcfDeserializeContext context, string parentUri, SpcfList<SpcfXmlAttribute> parentAttributes)
			: base(name, null, parent, context, parentUri, parentAttributes)
		{
			mElementType = elementType;
		}

		// Handle the node's character content.
		public override void HandleContent(string content)
		{
			// Each primitive child element carries one entry of the parent collection or array,
			// converted from its text to the element type.
			object value = SpcfXmlConvert.ConvertStringTo(mElementType, content);
			((SpcfXmlCollectionBaseChildState)Parent).AddArrayElementObject(value);
		}

		// Handle the node and its atrributes and its general content.
		public override void HandleEnd(string uri, string name, string qName)
		{
			// Popping returns control to the collection state so the next sibling entry can be
			// handled.
			Context.PopState();
		}
	}
}
