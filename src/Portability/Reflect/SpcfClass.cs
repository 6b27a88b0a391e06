using System;
using System.Collections.Generic;
using System.Reflection;

namespace Intuit.Spc.Foundations.Portability.Reflect {

	/// <summary>
	/// A class, wrapping its System.Type. Where a bool says nonPublic, it tells, as in
	/// PropertyInfo.GetGetMethod(bool), whether non-public members count. A method or property
	/// looked up by name that is not there gives SpcfClassNoSuchMethodException.
	/// </summary>
	public class SpcfClass {
		private Type mType;

		private SpcfClass(Type type) {
			mType = type;
		}

		public static SpcfClass CreateInstance(Type type) {
			return new SpcfClass(type);
		}

		/// <summary>
		/// True when a value of type from can be assigned to a variable of type to.
		/// </summary>
		public static bool AreAssignable(Type to, Type from) {
			return to.IsAssignableFrom(from);
		}

		public virtual Type EncapsulatedType {
			get { return mType; }
		}

		public virtual string FullName {
			get { return mType.FullName; }
		}

		/// <summary>
		/// The class name without its namespace.
		/// </summary>
		public virtual string SimpleName {
			get { return mType.Name; }
		}

		public virtual SpcfAnnotation[] Annotations {
			get {
				Attribute[] attributes = Attribute.GetCustomAttributes(mType, true);
				SpcfAnnotation[] annotations = new SpcfAnnotation[attributes.Length];
				for (int i = 0; i < attributes.Length; i++) {
					annotations[i] = new SpcfAnnotation(attributes[i]);
				}
				return annotations;
			}
		}

		/// <summary>
		/// True for abstract classes and for interfaces.
		/// </summary>
		public virtual bool IsAbstract() {
			return mType.IsAbstract;
		}

		public virtual bool IsGenericType() {
			return mType.IsGenericType;
		}

		public virtual bool IsPrimitive() {
			return mType.IsPrimitive;
		}

		public virtual bool IsEnum() {
			return mType.IsEnum;
		}

		public virtual bool IsArray() {
			return mType.IsArray;
		}

		public virtual bool IsSameOrSubclassOf(Type type) {
			return mType == type || mType.IsSubclassOf(type);
		}

		/// <summary>
		/// A new instance, made by the public constructor that takes no arguments.
		/// </summary>
		public virtual object CreateInstanceOfEncapsulatedClass() {
			return Activator.CreateInstance(mType);
		}

		public virtual SpcfMethod GetMethod(string name, bool nonPublic) {
			return Found(mType.GetMethod(name, Flags(nonPublic) | BindingFlags.Static), name);
		}

		/// <summary>
		/// The public method that takes arguments of the given types.
		/// </summary>
		public virtual SpcfMethod GetMethod(string name, Type[] parameterTypes) {
			return Found(mType.GetMethod(name, parameterTypes), name);
		}

		/// <summary>
		/// The public instance property of that name.
		/// </summary>
		public virtual SpcfProperty GetProperty(string name) {
			return GetProperty(name, false);
		}

		public virtual bool HasProperty(string name, bool nonPublic) {
			return mType.GetProperty(name, Flags(nonPublic)) != null;
		}

		public virtual SpcfProperty GetProperty(string name, bool nonPublic) {
			PropertyInfo property = mType.GetProperty(name, Flags(nonPublic));
			if (property == null) {
				throw new SpcfClassNoSuchMethodException("No property " + name + " in " + FullName);
			}
			return new SpcfProperty(property);
		}

		/// <summary>
		/// The instance properties, inherited ones as this class reflects them: a base class's
		/// private accessor is not seen here.
		/// </summary>
		public virtual SpcfProperty[] GetProperties(bool nonPublic) {
			return Wrap(mType.GetProperties(Flags(nonPublic)));
		}

		/// <summary>
		/// The properties declared on a base class with a private accessor, which this class's own
		/// view of them cannot reach; each is reflected from the class that declares it, nearest first.
		/// </summary>
		public virtual SpcfProperty[] AncestorPropertiesWithPrivateAccessor {
			get {
				List<PropertyInfo> found = new List<PropertyInfo>();
				for (Type ancestor = mType.BaseType; ancestor != null; ancestor = ancestor.BaseType) {
					foreach (PropertyInfo property in ancestor.GetProperties(Flags(true) | BindingFlags.DeclaredOnly)) {
						if (IsPrivate(property.GetGetMethod(true)) || IsPrivate(property.GetSetMethod(true))) {
							found.Add(property);
						}
					}
				}
				return Wrap(found.ToArray());
			}
		}

		public virtual bool HasAncestorPropertyWithPrivateAccessor(string name) {
			return FindAncestorProperty(name) != null;
		}

		public virtual SpcfProperty GetAncestorPropertyWithPrivateAccessor(string name) {
			SpcfProperty property = FindAncestorProperty(name);
			if (property == null) {
				throw new SpcfClassNoSuchMethodException("No ancestor property " + name + " in " + FullName);
			}
			return property;
		}

		/// <summary>
		/// True for the same SpcfClass, or for the System.Type that this class wraps.
		/// </summary>
		public override bool Equals(object other) {
			if (other is SpcfClass) {
				return mType == ((SpcfClass) other).mType;
			}
			return mType == (other as Type);
		}

		public override int GetHashCode() {
			return mType.GetHashCode();
		}

		public override string ToString() {
			return FullName;
		}

		private static BindingFlags Flags(bool nonPublic) {
			return BindingFlags.Instance | BindingFlags.Public | (nonPublic ? BindingFlags.NonPublic : 0);
		}

		private static bool IsPrivate(MethodInfo accessor) {
			return accessor != null && accessor.IsPrivate;
		}

		// The nearest ancestor property with a private accessor of that name, or null.
		private SpcfProperty FindAncestorProperty(string name) {
			foreach (SpcfProperty property in AncestorPropertiesWithPrivateAccessor) {
				if (property.Name == name) {
					return property;
				}
			}
			return null;
		}

		private SpcfMethod Found(MethodInfo method, string name) {
			if (method == null) {
				throw new SpcfClassNoSuchMethodException("No method " + name + " in " + FullName);
			}
			return new SpcfMethod(method);
		}

		private static SpcfProperty[] Wrap(PropertyInfo[] properties) {
			SpcfProperty[] wrapped = new SpcfProperty[properties.Length];
			for (int i = 0; i < properties.Length; i++) {
				wrapped[i] = new SpcfProperty(properties[i]);
			}
			return wrapped;
		}
	}
}
