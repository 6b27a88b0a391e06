namespace Intuit.Spc.Foundations.Primary.Xml {

	/// <summary>
	/// What an SpcfXmlReader reports to.
	/// </summary>
	public class SpcfXmlReaderSettings {

		public virtual ISpcfSaxHandler ContentHandler { get; set; }
	}
}
