namespace Intuit.Spc.Foundations.Primary.Serialization {

	/// <summary>
	/// An XML namespace: its URI and the prefix it is written with.
	/// </summary>
	public class SpcfXmlNamespace {
		private string mPrefix;
		private string mUri;

		public SpcfXmlNamespace(string prefix, string uri) {
			mPrefix = prefix;
			mUri = uri;
		}

		public virtual string Prefix {
			get { return mPrefix; }
		}

		public virtual string Uri {
			get { return mUri; }
		}
	}
}
