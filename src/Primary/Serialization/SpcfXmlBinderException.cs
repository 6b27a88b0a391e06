using System;

namespace Intuit.Spc.Foundations.Primary.Serialization {

	/// <summary>
	/// Binding an object graph to XML, or XML to an object graph, failed.
	/// </summary>
	public class SpcfXmlBinderException : Exception {

		public SpcfXmlBinderException(string message) : base(message) {
		}

		public SpcfXmlBinderException(string message, Exception cause) : base(message, cause) {
		}

		public SpcfXmlBinderException(Exception cause) : base(cause.Message, cause) {
		}
	}
}
