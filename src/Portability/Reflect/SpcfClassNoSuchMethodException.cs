using System;

namespace Intuit.Spc.Foundations.Portability.Reflect {

	/// <summary>
	/// A method or property that was looked up on a class is not there.
	/// </summary>
	public class SpcfClassNoSuchMethodException : Exception {

		public SpcfClassNoSuchMethodException(string message) : base(message) {
		}
	}
}
