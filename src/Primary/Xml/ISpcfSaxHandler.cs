using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.Primary.Xml {

	/// <summary>
	/// Receives the parts of a document from SpcfXmlReader.Parse, in document order.
	/// </summary>
	public interface ISpcfSaxHandler {
		void StartDocument();

		void EndDocument();

		void StartElement(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes);

		void EndElement(string uri, string name, string qName);

		void ElementValue(string val);

		void ProcessingInstruction(string target, string data);
	}
}
