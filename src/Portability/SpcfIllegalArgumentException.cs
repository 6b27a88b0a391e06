using System;

namespace Intuit.Spc.Foundations.Portability {

	/// <summary>
	/// An argument had a value that the call cannot take.
	/// </summary>
	public class SpcfIllegalArgumentException : ArgumentException {

		public SpcfIllegalArgumentException(string message) : base(message) {
		}
	}
}
