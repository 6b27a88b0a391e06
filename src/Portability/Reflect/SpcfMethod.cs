using System;
using System.Reflection;

namespace Intuit.Spc.Foundations.Portability.Reflect {

	/// <summary>
	/// A method of a class.
	/// </summary>
	public class SpcfMethod {
		private MethodInfo mMethod;

		public SpcfMethod(MethodInfo method) {
			mMethod = method;
		}

		public virtual SpcfClass ReturnType {
			get { return SpcfClass.CreateInstance(mMethod.ReturnType); }
		}

		/// <summary>
		/// Calls the method on target, null for a static method; arguments it cannot take give
		/// SpcfIllegalArgumentException.
		/// </summary>
		public virtual object Invoke(object target, object[] args = null) {
			try {
				return mMethod.Invoke(target, args);
			} catch (ArgumentException e) {
				throw new SpcfIllegalArgumentException(e.Message);
			}
		}
	}
}
