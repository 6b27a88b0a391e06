using System;

namespace Intuit.Spc.Foundations.Primary.Xml {

	/// <summary>
	/// The input is not well-formed XML.
	/// </summary>
	public class SpcfInvalidXmlException : Exception {

		public SpcfInvalidXmlException(string message, Exception cause) : base(message, cause) {
		}
	}
}
