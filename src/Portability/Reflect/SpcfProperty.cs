using System;
using System.Reflection;

namespace Intuit.Spc.Foundations.Portability.Reflect {

	/// <summary>
	/// A property of a class, as the class it was looked up on reflects it.
	/// </summary>
	public class SpcfProperty {
		private PropertyInfo mProperty;

		public SpcfProperty(PropertyInfo property) {
			mProperty = property;
		}

		public virtual string Name {
			get { return mProperty.Name; }
		}

		public virtual SpcfClass PropertyType {
			get { return SpcfClass.CreateInstance(mProperty.PropertyType); }
		}

		public virtual bool CanRead() {
			return mProperty.CanRead;
		}

		public virtual bool CanWrite() {
			return mProperty.CanWrite;
		}

		/// <summary>
		/// The getter; nonPublic tells whether a non-public one counts. Null when there is none.
		/// </summary>
		public virtual SpcfMethod GetGetMethod(bool nonPublic) {
			MethodInfo getter = mProperty.GetGetMethod(nonPublic);
			return (getter == null) ? null : new SpcfMethod(getter);
		}

		public virtual object GetValue(object target, object[] index) {
			return mProperty.GetValue(target, index);
		}

		public virtual void SetValue(object target, object value) {
			mProperty.SetValue(target, value);
		}

		/// <summary>
		/// The attribute of the given type on this property, or null when it has none.
		/// </summary>
		public virtual SpcfAnnotation GetAnnotation(Type annotationType) {
			Attribute annotation = Attribute.GetCustomAttribute(mProperty, annotationType);
			return (annotation == null) ? null : new SpcfAnnotation(annotation);
		}
	}
}
