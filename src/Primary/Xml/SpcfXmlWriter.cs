using System.IO;
using System.Xml;

namespace Intuit.Spc.Foundations.Primary.Xml {

	/// <summary>
	/// Writes an XML document as text, indented, without an XML declaration. All of it is in the
	/// text sink once the root element is closed.
	/// </summary>
	public class SpcfXmlWriter {
		private XmlWriter mWriter;
		private int mDepth = 0;

		public SpcfXmlWriter(TextWriter sink) {
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.Indent = true;
			// Line breaks in text are written as character references, so they read back as written.
			settings.NewLineHandling = NewLineHandling.Entitize;
			mWriter = XmlWriter.Create(sink, settings);
		}

		/// <summary>
		/// Opens an element in no namespace.
		/// </summary>
		public virtual void WriteStartElement(string name) {
			WriteStartElement(name, "", "");
		}

		/// <summary>
		/// Opens an element in the namespace uri, written with prefix.
		/// </summary>
		public virtual void WriteStartElement(string name, string uri, string prefix) {
			mWriter.WriteStartElement(prefix, name, uri);
			mDepth++;
		}

		/// <summary>
		/// Writes an attribute on the open element. A qualified name's prefix must be declared;
		/// "xmlns:p" declares the prefix p.
		/// </summary>
		public virtual void WriteAttributeString(string qualifiedName, string value) {
			int colon = qualifiedName.IndexOf(':');
			if (colon < 0) {
				mWriter.WriteAttributeString(qualifiedName, value);
			} else {
				mWriter.WriteAttributeString(qualifiedName.Substring(0, colon), qualifiedName.Substring(colon + 1), null, value);
			}
		}

		public virtual void WriteString(string text) {
			mWriter.WriteString(text);
		}

		public virtual void WriteEndElement() {
			mWriter.WriteEndElement();
			if (--mDepth == 0) {
				mWriter.Flush();
			}
		}

		/// <summary>
		/// Declares prefix for the namespace uri on the open element.
		/// </summary>
		public virtual void ForceNSFragment(string uri, string prefix) {
			WriteAttributeString("xmlns:" + prefix, uri);
		}
	}
}
