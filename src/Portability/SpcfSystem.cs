namespace Intuit.Spc.Foundations.Portability {

	/// <summary>
	/// Tells the shared code which platform it runs on.
	/// </summary>
	public class SpcfSystem {

		/// <summary>
		/// False: this is the .NET build, whose factory methods are named CreateInstance.
		/// </summary>
		public static bool IsJavaPlatform() {
			return false;
		}
	}
}
