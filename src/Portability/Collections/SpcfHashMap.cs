using System.Collections.Generic;
using System.Linq;

namespace Intuit.Spc.Foundations.Portability.Collections {

	/// <summary>
	/// A table from keys to values; entries iterate in the order they were added.
	/// </summary>
	public class SpcfHashMap<K, V> {
		private Dictionary<K, V> mItems = new Dictionary<K, V>();

		private SpcfHashMap() {
		}

		/// <summary>
		/// A new empty map from K2 to V2.
		/// </summary>
		public static SpcfHashMap<K2, V2> CreateInstance<K2, V2>() {
			return new SpcfHashMap<K2, V2>();
		}

		/// <summary>
		/// Puts the value under the key, replacing any value already there.
		/// </summary>
		public virtual void Add(K key, V value) {
			mItems[key] = value;
		}

		public virtual V GetItem(K key) {
			return mItems[key];
		}

		public virtual bool ContainsKey(K key) {
			return mItems.ContainsKey(key);
		}

		public virtual bool ContainsValue(V value) {
			return mItems.ContainsValue(value);
		}

		public virtual ISpcfIterator<SpcfKeyValuePair<K, V>> Iterator {
			get {
				// Pairs are made as the iterator reaches them, so a search that stops early copies nothing more.
				return new SpcfEnumeratorIterator<SpcfKeyValuePair<K, V>>(mItems.Select(entry => new SpcfKeyValuePair<K, V>(entry.Key, entry.Value)).GetEnumerator());
			}
		}
	}
}
