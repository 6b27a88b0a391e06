namespace Intuit.Spc.Foundations.Portability.Collections {

	/// <summary>
	/// An ordered collection.
	/// </summary>
	public abstract class SpcfList<T> : SpcfCollection<T> {

		/// <summary>
		/// A new iterator over the items, in order.
		/// </summary>
		public abstract ISpcfIterator<T> Iterator { get; }
	}
}
