using System;
using System.IO;

namespace Intuit.Spc.Foundations.Portability.Io {

	/// <summary>
	/// Reading or writing an input or output failed.
	/// </summary>
	public class SpcfIOException : IOException {

		public SpcfIOException(string message, Exception cause) : base(message, cause) {
		}
	}
}
