namespace Intuit.Spc.Foundations.Primary.Xml {

	/// <summary>
	/// An attribute of an opening tag, namespace declarations included. Name and QualifiedName
	/// both hold the name as written, prefix included, such as "xmlns:objRef".
	/// </summary>
	public class SpcfXmlAttribute {
		private string mName;
		private string mValue;

		public SpcfXmlAttribute(string name, string value) {
			mName = name;
			mValue = value;
		}

		public virtual string Name {
			get { return mName; }
		}

		public virtual string QualifiedName {
			get { return mName; }
		}

		public virtual string Value {
			get { return mValue; }
		}
	}
}
