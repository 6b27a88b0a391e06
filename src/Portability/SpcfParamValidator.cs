namespace Intuit.Spc.Foundations.Portability {

	/// <summary>
	/// Checks the arguments of public calls.
	/// </summary>
	public class SpcfParamValidator {

		/// <summary>
		/// Throws SpcfArgumentNullException naming the argument when its value is null.
		/// </summary>
		public static void CheckIsNotNull(object value, string name) {
			if (value == null) {
				throw new SpcfArgumentNullException(name);
			}
		}
	}
}
