/*
 * Wraps a StringBuilder behind a private constructor, so instances come only from CreateInstance
 * with a starting value; Append adds text, and Length and ToString read the current contents.
 */
using System.Text;

namespace Intuit.Spc.Foundations.Portability {

	/// <summary>
	/// A growing string.
	/// </summary>
	public class SpcfStringBuilder {
		private StringBuilder mBuilder;

		private SpcfStringBuilder(string value) {
			mBuilder = new StringBuilder(value);
		}

		public static SpcfStringBuilder CreateInstance(string value) {
			return new SpcfStringBuilder(value);
		}

		public virtual void Append(string value) {
			mBuilder.Append(value);
		}

		public virtual int Length {
			get { return mBuilder.Length; }
		}

		public override string ToString() {
			return mBuilder.ToString();
		}
	}
}
