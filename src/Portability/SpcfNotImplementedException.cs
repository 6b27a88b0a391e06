using System;

namespace Intuit.Spc.Foundations.Portability {

	/// <summary>
	/// A member was called that this type does not implement.
	/// </summary>
	public class SpcfNotImplementedException : NotImplementedException {

		public SpcfNotImplementedException(string message) : base(message) {
		}
	}
}
