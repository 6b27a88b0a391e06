using System.Collections;
using System.Collections.Generic;

namespace Intuit.Spc.Foundations.Portability.Collections {

	/// <summary>
	/// A collection of items that can be added to and enumerated.
	/// </summary>
	public abstract class SpcfCollection<T> : IEnumerable<T> {

		public abstract void Add(T item);

		public abstract IEnumerator<T> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
