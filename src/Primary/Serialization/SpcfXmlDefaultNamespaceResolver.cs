using System;
using System.Collections.Generic;
using System.Reflection;

using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;

namespace Intuit.Spc.Foundations.Primary.Serialization {

	/// <summary>
	/// Names a class by the URI "urn:" + its full name, followed by its generic parameters named
	/// the same way, in brackets and split by commas: "urn:System.Collections.Generic.List`1(System.String)".
	/// The class is found again in any loaded assembly.
	/// </summary>
	public abstract class SpcfXmlDefaultNamespaceResolver : ISpcfXmlNamespaceResolver {
		private const string ClassUriScheme = "urn:";

		// Never empty, so elements written without type info stay in no namespace.
		private const string ClassPrefix = "spcf";

		/// <summary>
		/// The default resolver of the registered SpcfXmlBinderFactory.
		/// </summary>
		public static SpcfXmlDefaultNamespaceResolver CreateInstance() {
			return SpcfXmlBinderFactory.sFactory.CreateDefaultNamespaceResolver();
		}

		public abstract SpcfArrayList<SpcfClass> GetGenericParametersFromClass(SpcfClass classType);

		public virtual SpcfXmlNamespace Resolve(SpcfClass type, SpcfClass[] genericParameters) {
			Type named = type.EncapsulatedType;
			// A hidden implementation of an abstract class, such as the one behind
			// SpcfArrayList<T>.CreateInstance, is named by that class, which is rebuilt through its
			// static CreateInstance.
			if (!named.IsVisible && named.BaseType != null && named.BaseType.IsAbstract) {
				named = named.BaseType;
			}
			IEnumerable<SpcfClass> given = genericParameters ?? (IEnumerable<SpcfClass>) GetGenericParametersFromClass(type);
			List<Type> parameters = new List<Type>();
			foreach (SpcfClass parameter in given) {
				parameters.Add(parameter.EncapsulatedType);
			}
			return new SpcfXmlNamespace(ClassPrefix, ClassUriScheme + NameOf(named, parameters.ToArray()));
		}

		public virtual SpcfClass Resolve(SpcfXmlNamespace ns, SpcfArrayList<SpcfClass> elementTypes) {
			string uri = ns.Uri;
			if (!uri.StartsWith(ClassUriScheme)) {
				throw new SpcfXmlBinderException("No class found for namespace: " + uri);
			}
			int position = ClassUriScheme.Length;
			List<Type> parameters = new List<Type>();
			Type type = ReadType(uri, ref position, parameters);
			if (elementTypes != null) {
				foreach (Type parameter in parameters) {
					elementTypes.Add(SpcfClass.CreateInstance(parameter));
				}
			}
			return SpcfClass.CreateInstance(type);
		}

		public virtual SpcfClass Resolve(SpcfXmlNamespace ns) {
			return Resolve(ns, null);
		}

		// The name of a class with the given generic parameters.
		private static string NameOf(Type type, Type[] parameters) {
			string name = (type.IsGenericType ? type.GetGenericTypeDefinition() : type).FullName;
			if (parameters.Length == 0) {
				return name;
			}
			string[] parameterNames = new string[parameters.Length];
			for (int i = 0; i < parameters.Length; i++) {
				parameterNames[i] = NameOf(parameters[i], parameters[i].GetGenericArguments());
			}
			return name + "(" + string.Join(",", parameterNames) + ")";
		}

		// Reads a name that NameOf wrote, from position on, into its class and generic parameters.
		private static Type ReadType(string text, ref int position, List<Type> parameters) {
			int start = position;
			while (position < text.Length && text[position] != '(' && text[position] != ',' && text[position] != ')') {
				position++;
			}
			Type type = FindType(text.Substring(start, position - start));
			if (position < text.Length && text[position] == '(') {
				do {
					position++;
					parameters.Add(ReadType(text, ref position, new List<Type>()));
				} while (text[position] == ',');
				position++;
			}
			// A non-generic class, such as a collection, keeps its parameters as element types only.
			return type.IsGenericTypeDefinition ? type.MakeGenericType(parameters.ToArray()) : type;
		}

		private static Type FindType(string fullName) {
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type type = assembly.GetType(fullName);
				if (type != null) {
					return type;
				}
			}
			throw new SpcfXmlBinderException("No class found for name: " + fullName);
		}
	}
}
