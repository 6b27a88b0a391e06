namespace Intuit.Spc.Foundations.Primary.Serialization {

	/// <summary>
	/// Implemented by the caller: links objects to addresses kept outside the XML, written as
	/// xlink:href in place of the object.
	/// </summary>
	public interface ISpcfLinkResolver {

		/// <summary>
		/// The link to write for obj; null or empty writes the object itself.
		/// </summary>
		string Resolve(object obj);

		/// <summary>
		/// The object for a link read back.
		/// </summary>
		object Resolve(string link);
	}
}
