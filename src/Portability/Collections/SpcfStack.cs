using System.Collections.Generic;

namespace Intuit.Spc.Foundations.Portability.Collections {

	/// <summary>
	/// A last-in, first-out stack.
	/// </summary>
	public class SpcfStack<T> {
		private Stack<T> mItems = new Stack<T>();

		private SpcfStack() {
		}

		/// <summary>
		/// A new empty stack of U.
		/// </summary>
		public static SpcfStack<U> CreateInstance<U>() {
			return new SpcfStack<U>();
		}

		public virtual void Push(T item) {
			mItems.Push(item);
		}

		public virtual T Pop() {
			return mItems.Pop();
		}

		public virtual T Peek() {
			return mItems.Peek();
		}
	}
}
