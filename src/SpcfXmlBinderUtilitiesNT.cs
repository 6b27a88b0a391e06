/*
 * Wraps .NET reflection and System.Array calls behind SpcfClass so the XML deserialization states
 * can build arrays, parse enums, fill collections and create generic instances. Arrays are treated
 * as one-dimensional System.Array values: created from an element type and a count, then filled by
 * index. Collections are filled from a list of items that was gathered beforehand, using a generic
 * Add, IList.Add or a reflected Add method, chosen by the target's runtime type. Names are made
 * XML-friendly by swapping the backtick in generic type names for a text marker, and back again.
 */
namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization {
	
	using System;
	using System.Collections;
	using System.Reflection;
		
	using Intuit.Spc.Foundations.Portability;
	using Intuit.Spc.Foundations.Portability.Collections;
	using Intuit.Spc.Foundations.Portability.Reflect;
	
	using Intuit.Spc.Foundations.Primary.Xml;
	using Intuit.Spc.Foundations.Primary.Serialization;
	
	
	public class SpcfXmlBinderUtilitiesNT {

		/// <summary>
		/// Type.GetElementType gives the element of an array type; for example, a property type of
		/// Int32[] yields Int32.
		/// </summary>
		public static SpcfClass GetArrayElementType(SpcfClass arrayClassType) {
			Type elementType = arrayClassType.EncapsulatedType;
			return SpcfClass.CreateInstance(elementType.GetElementType());

		}
		
		/// <summary>
		/// GetLength(0) is the size of the first dimension, so a one-dimensional array of 3 items
		/// gives 3; a non-Array argument fails the cast with InvalidCastException.
		/// </summary>
		public static int GetFixedArrayLength(Object fixedArrayObject) {
			return ((Array)fixedArrayObject).GetLength(0);
		}
		
		public static Object GetFixedArrayElementAt(Object fixedArrayObject, int index) {
			return ((Array)fixedArrayObject).GetValue(index);
		}
		
		/// <summary>
		/// Array.SetValue throws if the index is out of range or the element cannot be stored in
		/// the array's element type.
		/// </summary>
		public static void SetFixedArrayElementAt(Object fixedArrayObject, int index, Object element) {
			((Array)fixedArrayObject).SetValue(element, index);
		}
		
		/// <summary>
		/// A count of zero gives an empty array; a negative count makes Array.CreateInstance throw.
		/// </summary>
		public static Object CreateFixedArray(SpcfClass elementType, int numItems) {
			return Array.CreateInstance(elementType.EncapsulatedType, numItems);
		}
				
		/// <summary>
		/// Enum.Parse is case-sensitive here and accepts a member name or a numeric string; an
		/// unknown name throws ArgumentException.
		/// </summary>
		public static Object GetEnumValueOf(SpcfClass enumType, String fromObj) {
			return System.Enum.Parse(enumType.EncapsulatedType, fromObj);
		}		
		
		
		/// <summary>
		/// Any type implementing IEnumerable counts, and String does too. Otherwise a type still
		/// qualifies if it has a readable "Iterator" property whose getter returns an IEnumerator.
		/// </summary>
		public static bool IsCollection(SpcfClass classType) {
			bool isCollection = typeof(IEnumerable).IsAssignableFrom(classType.EncapsulatedType);
			if (!isCollection) {
				try {
					SpcfProperty iterProperty = classType.GetProperty("Iterator");
					if (iterProperty.CanRead()) {
						SpcfMethod getIterMethod = iterProperty.GetGetMethod(false);
						if (typeof(IEnumerator).IsAssignableFrom(getIterMethod.ReturnType.EncapsulatedType)) {
							isCollection = true;
						}
					}
				} catch (SpcfClassNoSuchMethodException) { 
					// This is OK since we are looking for a method that is optional.
				}
			}
			// False when neither test matched, including when the Iterator lookup threw
			// SpcfClassNoSuchMethodException.
			return isCollection;
		}

		/// <summary>
		/// Every failure is wrapped by the outer catch, including the SpcfXmlBinderException thrown
		/// inside. Callers therefore see a "Failed to add" exception whose inner exception may be
		/// another binder exception.
		/// </summary>
		public static void AddItemsToCollection(Object collectionToObject, SpcfCollection<Object> collectionFromObject, SpcfClass itemType) {
		
			// Adds all the elements in a collection appropriately.
			try {
				if (collectionToObject.GetType().IsGenericType) {
					
					// For a target with one generic argument String, this builds
					// SpcfCollection<String>. A target with two generic arguments makes
					// MakeGenericType throw, because SpcfCollection<> takes one, and that lands in
					// the outer catch.
					Type genericCollectionClass = typeof(SpcfCollection<>).MakeGenericType(collectionToObject.GetType().GetGenericArguments());
					
					// Is a generic collection
					if (genericCollectionClass.IsAssignableFrom(collectionToObject.GetType())) {
						// Finds the Add overload whose parameter list is exactly the target's
						// generic arguments; the one-slot array is reused for each item.
						MethodInfo addMethod = collectionToObject.GetType().GetMethod("Add", collectionToObject.GetType().GetGenericArguments());
						Object[] parameterArray = new Object[1];
								
						foreach (Object o in collectionFromObject) {
							parameterArray[0] = o;
							addMethod.Invoke(collectionToObject, parameterArray);
						}		
					} else if (SpcfClass.AreAssignable(typeof(System.Collections.IList), collectionToObject.GetType())) {
						
						// Covers generic types that do not derive from SpcfCollection but
						// implement IList, such as List<T>.
						IList list = (IList) collectionToObject;
						
						foreach (Object o in collectionFromObject) {
							list.Add(o);
						}		
						
					} else {
					
						// Not a generic collection, do our best.
						SpcfClass collectionClassType = SpcfClass.CreateInstance(collectionToObject.GetType());
						SpcfMethod addMethod = null;
						try {
							// The Add overload is looked up by itemType, yet items are passed as
							// Object, so an item of another type fails at invocation.
							addMethod = collectionClassType.GetMethod("Add", new Type[] { itemType.EncapsulatedType });
						} catch (SpcfClassNoSuchMethodException noSuchMethod) {
							throw new SpcfXmlBinderException("Object is not a collection or does not provide a public 'add' method: " + collectionClassType.FullName, noSuchMethod);
						}
						
						// Found it, so lets use the method invoke
						try {
							Object[] parameterArray = new Object[1];
							foreach (Object o in collectionFromObject) {
								parameterArray[0] = o;				
								addMethod.Invoke(collectionToObject, parameterArray);
							}					
						} catch (SpcfIllegalArgumentException illegalArgumentException) {
							// Only SpcfIllegalArgumentException gets this message; other
							// invocation errors reach the outer catch.
							throw new SpcfXmlBinderException("Failed to invoke 'add' into non-standard collection of classType: " + collectionClassType.FullName, illegalArgumentException);
						} 
					}
				} else {
					// Non generic collection					
					if (SpcfClass.AreAssignable(typeof(System.Collections.IList), collectionToObject.GetType())) {
						IList list = (IList) collectionToObject;
						
						foreach (Object o in collectionFromObject) {
							list.Add(o);
						}	
					} else {
						// A non-generic type is supported only if it implements IList.
						throw new SpcfXmlBinderException("Unsupported collection type: " + collectionToObject.GetType().FullName);	
					}
				}
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Failed to add deserialized items into collection: " + collectionToObject.GetType().FullName, ex);
			}
		}
						
		public static Object GenericCreateInstance(SpcfClass classType) {
			Type type = classType.EncapsulatedType;
			
			// Looks up a public method named CreateInstance that takes no parameters.
			MethodInfo realMethod = type.GetMethod("CreateInstance", new Type[0]);
			
			if (realMethod == null) {
				throw new SpcfXmlBinderException("Abstract types must provide a public static createInstance method used to create an instance.");
			}
			
			// The method must be a generic definition with as many type parameters as the type has
			// generic arguments. For example, a type with argument String leads to
			// CreateInstance<String>().
			MethodInfo genericMethod = realMethod.MakeGenericMethod(type.GetGenericArguments());
		
			// The null target means the method must be static.
			return genericMethod.Invoke(null, new Object[0]); 			
		}
		
		public static String EncodeName(String name) {
			// For example "List`1" becomes "List_0x60_1", so the name can be used in XML.
			return name.Replace("`", "_0x60_");
		}
		
		public static String DecodeName(String name) {
			// Turns every occurrence of the marker back into a backtick, including any that was
			// already in the name before encoding.
			return name.Replace("_0x60_", "`");
		}
		
		public static bool HasGenericParameters(SpcfClass classType) {
			// True for open generic types such as a List<T> definition whose parameters are not
			// bound.
			return classType.EncapsulatedType.ContainsGenericParameters;
		}
	}
}
