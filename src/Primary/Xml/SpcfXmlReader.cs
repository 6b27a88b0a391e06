using System.IO;
using System.Xml;

using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.Primary.Xml {

	/// <summary>
	/// Reads an XML document from text and reports it to Settings.ContentHandler.
	/// </summary>
	public class SpcfXmlReader {
		private TextReader mSource;
		private SpcfXmlReaderSettings mSettings = new SpcfXmlReaderSettings();

		public SpcfXmlReader(TextReader source) {
			mSource = source;
		}

		public virtual SpcfXmlReaderSettings Settings {
			get { return mSettings; }
		}

		/// <summary>
		/// Reads the whole document. Each element gives StartElement, with every attribute of its
		/// opening tag, and EndElement, empty elements too; each text node gives ElementValue, and
		/// whitespace between elements gives nothing. A missing namespace is "". Malformed XML
		/// gives SpcfInvalidXmlException, a failing input SpcfIOException.
		/// </summary>
		public virtual void Parse() {
			ISpcfSaxHandler handler = mSettings.ContentHandler;
			try {
				XmlReader reader = XmlReader.Create(mSource);
				handler.StartDocument();
				while (reader.Read()) {
					switch (reader.NodeType) {
					case XmlNodeType.Element:
						bool isEmpty = reader.IsEmptyElement;
						string uri = reader.NamespaceURI, name = reader.LocalName, qName = reader.Name;
						SpcfArrayList<SpcfXmlAttribute> attributes = SpcfArrayList<object>.CreateInstance<SpcfXmlAttribute>();
						while (reader.MoveToNextAttribute()) {
							attributes.Add(new SpcfXmlAttribute(reader.Name, reader.Value));
						}
						handler.StartElement(uri, name, qName, attributes);
						if (isEmpty) {
							handler.EndElement(uri, name, qName);
						}
						break;
					case XmlNodeType.EndElement:
						handler.EndElement(reader.NamespaceURI, reader.LocalName, reader.Name);
						break;
					case XmlNodeType.Text:
					case XmlNodeType.CDATA:
					case XmlNodeType.SignificantWhitespace:
						handler.ElementValue(reader.Value);
						break;
					case XmlNodeType.ProcessingInstruction:
						handler.ProcessingInstruction(reader.Name, reader.Value);
						break;
					}
				}
				handler.EndDocument();
			} catch (XmlException e) {
				throw new SpcfInvalidXmlException(e.Message, e);
			} catch (IOException e) {
				throw new SpcfIOException(e.Message, e);
			}
		}
	}
}
