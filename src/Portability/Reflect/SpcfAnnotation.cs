using System;

namespace Intuit.Spc.Foundations.Portability.Reflect {

	/// <summary>
	/// An attribute found on a class or property.
	/// </summary>
	public class SpcfAnnotation {
		private Attribute mAnnotation;

		public SpcfAnnotation(Attribute annotation) {
			mAnnotation = annotation;
		}

		public virtual Attribute EncapsulatedAnnotation {
			get { return mAnnotation; }
		}
	}
}
