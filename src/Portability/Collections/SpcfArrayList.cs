using System.Collections.Generic;

namespace Intuit.Spc.Foundations.Portability.Collections {

	/// <summary>
	/// A list held in an array that grows; instances come from the static CreateInstance, which the
	/// binder also calls to rebuild a property of this type.
	/// </summary>
	public abstract class SpcfArrayList<T> : SpcfList<T> {
		private List<T> mItems = new List<T>();

		/// <summary>
		/// A new empty list of U.
		/// </summary>
		public static SpcfArrayList<U> CreateInstance<U>() {
			return new SpcfArrayList<U>.Impl();
		}

		public override void Add(T item) {
			mItems.Add(item);
		}

		public virtual int Size {
			get { return mItems.Count; }
		}

		public virtual T GetItem(int index) {
			return mItems[index];
		}

		public override ISpcfIterator<T> Iterator {
			get { return new SpcfEnumeratorIterator<T>(mItems.GetEnumerator()); }
		}

		public override IEnumerator<T> GetEnumerator() {
			return mItems.GetEnumerator();
		}

		// The implementation that CreateInstance makes.
		private sealed class Impl : SpcfArrayList<T> {
		}
	}
}
