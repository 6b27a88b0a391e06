using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Primary.Serialization;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization
{
	// SpcfXmlBinderUtilities utility methods.
	public class SpcfXmlBinderUtilities
	{
		// Constructor.
		public SpcfXmlBinderUtilities()
		{
		}

		// Create an instance of the given SpcfClass.
		public static object CreateObject(SpcfClass classType)
		{
			object encapsulatedInstance  = null;
			try {
				// Abstract.
				if (classType.IsAbstract()) {
					// Abstract types are built through a static factory, named createInstance on
					// the Java platform and CreateInstance otherwise; generic types go through the
					// generic path instead.
					string createMethodName = "createInstance";
					if (! SpcfSystem.IsJavaPlatform()) {
						if (classType.IsGenericType()) {
							// Then we need to get the generic arguments.
							return SpcfXmlBinderUtilitiesNT.GenericCreateInstance(classType);
						} else {
							createMethodName = "CreateInstance";
						}
					}
					
					SpcfMethod createMethod = classType.GetMethod(createMethodName, false);
					return createMethod.Invoke(null);
				}

				// Otherwise we can instantiate normally.
				encapsulatedInstance = classType.CreateInstanceOfEncapsulatedClass();
			} catch (System.Exception e) {
				throw new SpcfXmlBinderException("Failed to create new object for: " + classType.FullName, e);
			}
			return encapsulatedInstance;
		}

		// Is the SpcfClass a primitive class?
		public static bool IsPrimitive(SpcfClass classType)
		{
			// Enums, strings, chars, SpcfCalendar and SpcfUniqueId count as primitive and are
			// written as text, not as nested objects.
			return
				classType.IsPrimitive() ||
				classType.IsEnum() ||
				classType.IsSameOrSubclassOf(typeof(string)) ||
				classType.IsSameOrSubclassOf(typeof(char)) ||
				classType.IsSameOrSubclassOf(typeof(SpcfCalendar)) ||
				classType.IsSameOrSubclassOf(typeof(SpcfUniqueId));
		}

		// Is the SpcfClass an array?
		public static bool IsArray(SpcfClass classType)
		{
			return classType.IsArray();
		}
		
		// Is the SpcfClass a collection?
		public static bool IsCollection(SpcfClass classType)
		{
			return SpcfXmlBinderUtilitiesNT.IsCollection(classType);
		}

		// Is the namespace URI non-empty?
		public static bool IsValidUri(string uri)
		{
			return (uri != null) && (uri.Length > 0);
		}

		// Return primitive name for given primitive class.
		public static string GetPrimitiveName(SpcfClass primitiveType)
		{
			// Enums, SpcfCalendar, SpcfUniqueId and other types that IsPrimitive accepts but are
			// not listed here throw, so arrays or collections of them fail in this method.
			if (primitiveType.Equals(typeof(string))) {
				return "string";
			}

			if (primitiveType.Equals(typeof(int))) {
				return "int";
			}

			if (primitiveType.Equals(typeof(short))) {
				return "short";
			}

			if (primitiveType.Equals(typeof(long))) {
				return "long";
			}

			if (primitiveType.Equals(typeof(float))) {
				return "float";
			}

			if (primitiveType.Equals(typeof(double))) {
				return "double";
			}

			if (primitiveType.Equals(typeof(byte))) {
				return "byte";
			}

			if (primitiveType.Equals(typeof(bool))) {
				return "bool";
			}

			if (primitiveType.Equals(typeof(char))) {
				return "char";
			}

			// Otherwise we are at a loss.
			throw new SpcfIllegalArgumentException("No primitive name found for type: " + primitiveType);
		}

		// Find SpcfXmlBinderable class from namespace URI.
		public static SpcfClass GetClassAndElementParametersFromUri(ISpcfXmlNamespaceResolver nsResolver, string uri, SpcfArrayList<SpcfClass> elementTypes)
		{
			SpcfClass classType  = null;
			try {
				classType = nsResolver.Resolve(new SpcfXmlNamespace("", uri), elementTypes);
			} catch (SpcfXmlBinderException) {
				// Binder exceptions pass through unchanged, so they are not wrapped twice.
				throw;
			} catch (System.Exception e) {
				throw new SpcfXmlBinderException("Unexpected failure resolving class to namespace for type: " + uri, e);
			}
			return classType;
		}
		
		// End of SpcfXmlBinderUtilities.
	}
}
