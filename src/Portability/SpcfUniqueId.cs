using System;

namespace Intuit.Spc.Foundations.Portability {

	/// <summary>
	/// A globally unique identifier; its text form is the one ToString gives and CreateInstance reads.
	/// </summary>
	public class SpcfUniqueId {
		private Guid mId;

		private SpcfUniqueId(Guid id) {
			mId = id;
		}

		public static SpcfUniqueId GenerateRandomUniqueId() {
			return new SpcfUniqueId(Guid.NewGuid());
		}

		/// <summary>
		/// Reads the text form that ToString wrote.
		/// </summary>
		public static SpcfUniqueId CreateInstance(string id) {
			return new SpcfUniqueId(Guid.Parse(id));
		}

		public override string ToString() {
			return mId.ToString();
		}
	}
}
