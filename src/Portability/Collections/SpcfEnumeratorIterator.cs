using System.Collections.Generic;

namespace Intuit.Spc.Foundations.Portability.Collections {

	/// <summary>
	/// An ISpcfIterator over an IEnumerator, reading one item ahead so that HasNext can answer.
	/// </summary>
	internal class SpcfEnumeratorIterator<T> : ISpcfIterator<T> {
		private IEnumerator<T> mEnumerator;
		private bool mHasNext;

		public SpcfEnumeratorIterator(IEnumerator<T> enumerator) {
			mEnumerator = enumerator;
			mHasNext = enumerator.MoveNext();
		}

		public bool HasNext() {
			return mHasNext;
		}

		public T Next() {
			T item = mEnumerator.Current;
			mHasNext = mEnumerator.MoveNext();
			return item;
		}
	}
}
