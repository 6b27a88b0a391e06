namespace Intuit.Spc.Foundations.Portability.Collections {

	/// <summary>
	/// One entry of an SpcfHashMap, as its iterator gives it.
	/// </summary>
	public class SpcfKeyValuePair<K, V> {
		private K mKey;
		private V mValue;

		public SpcfKeyValuePair(K key, V value) {
			mKey = key;
			mValue = value;
		}

		public virtual K KeyItem {
			get { return mKey; }
		}

		public virtual V ValueItem {
			get { return mValue; }
		}
	}
}
