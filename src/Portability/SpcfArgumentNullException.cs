using System;

namespace Intuit.Spc.Foundations.Portability {

	/// <summary>
	/// A required argument was null.
	/// </summary>
	public class SpcfArgumentNullException : ArgumentNullException {

		public SpcfArgumentNullException(string paramName) : base(paramName) {
		}
	}
}
