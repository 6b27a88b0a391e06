using System;

namespace Intuit.Spc.Foundations.Portability.Util {

	/// <summary>
	/// An instant in time, held in UTC.
	/// </summary>
	public class SpcfCalendar {
		private DateTime mTime;

		private SpcfCalendar(DateTime time) {
			mTime = time.ToUniversalTime();
		}

		public static SpcfCalendar CreateInstance(DateTime time) {
			return new SpcfCalendar(time);
		}

		/// <summary>
		/// The instant, as a UTC DateTime.
		/// </summary>
		public virtual DateTime Time {
			get { return mTime; }
		}
	}
}
