using System;
using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Primary.Xml;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization
{
	// Class to serialize objects into XML.
	public class SpcfXmlSerializationHandler
	{
		// ISpcfXmlNamespaceResolver
		private ISpcfXmlNamespaceResolver mNamespaceResolver  = null;

		// ISpcfLinkResolver
		private ISpcfLinkResolver         mLinkResolver       = null;

		// Flag to indicate if Xlink namespace was written.
		private bool                      mxLinkNamespaceWritten = false;

		// Flag to indicate if we're to support xlinking of the root object.
		private bool                      mLinkRoot           = false;

		// Table to hold references to serialized objects.
		private SpcfObjectResolver        mDefaultResolver    = new SpcfObjectResolver();

		// ISpcfResolver handed to each document's table.
		private ISpcfResolver             mClientResolver     = null;

		// No-arg SpcfXmlSerializationHandler constructor.
		public SpcfXmlSerializationHandler()
			: base()
		{
		}

		// Serialize an object.
		public virtual void Serialize(SpcfXmlWriter writer, object obj, ISpcfLinkResolver linkResolver, bool linkRoot, ISpcfXmlNamespaceResolver namespaceResolver)
		{
			// This overload leaves the object resolver's client resolver as it was, so identities
			// come only from the built-in table unless the other overload set one earlier.
			mLinkResolver           = linkResolver;
			mLinkRoot               = linkRoot;
			mNamespaceResolver      = namespaceResolver;
			// Each document declares xlink and writes its objects in full again.
			mxLinkNamespaceWritten  = false;
			mDefaultResolver        = new SpcfObjectResolver();
			mDefaultResolver.ClientResolver = mClientResolver;
			// The root element is always written with namespace type info, because the reader
			// resolves the root class from the element's namespace URI.
			SerializeImpl(writer, obj, SpcfClass.CreateInstance(obj.GetType()), null, true);
		}

		// Serialize an object.
		public virtual void Serialize(SpcfXmlWriter writer, object obj, ISpcfResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver)
		{
			// This overload leaves the link resolver as it was, so no xlink:href is written unless
			// the other overload set one earlier.
			// Each document declares xlink and writes its objects in full again.
			mxLinkNamespaceWritten          = false;
			mClientResolver                 = resolver;
			mDefaultResolver                = new SpcfObjectResolver();
			mDefaultResolver.ClientResolver = resolver;
			mNamespaceResolver              = namespaceResolver;
			SerializeImpl(writer, obj, SpcfClass.CreateInstance(obj.GetType()), null, true);
		}

		// Serialize an object.
		private void SerializeImpl(SpcfXmlWriter writer, object obj, SpcfClass classType, SpcfProperty property, bool atRoot)
		{
			if (atRoot) {
				WriteStartElementWithNamespaceTypeInfo(writer, classType, atRoot);
			} else {
				// An abstract declared type cannot tell the reader the concrete class, so the
				// element carries namespace type info; otherwise the bare encoded class name is
				// enough.
				if (property.PropertyType.IsAbstract()) {
					WriteStartElementWithNamespaceTypeInfo(writer, classType, atRoot);
				} else {
					writer.WriteStartElement(SpcfXmlBinderUtilitiesNT.EncodeName(classType.SimpleName));
				}
			}

			SpcfXmlBinderResolve annotation  = GetBinderResolveAnnotation(property);
			// A link replaces the content entirely. Otherwise AlreadySerialized writes the
			// identity attribute, and the body is written only the first time this instance is
			// seen.
			if (!AddLink(writer, classType, obj, annotation, atRoot) && !AlreadySerialized(writer, obj, classType, annotation)) {
				// Do SpcfXmlSerializationable stuff here.
				SerializeImpl(writer, obj, classType, false);
			}
			// This closes the element opened above in every branch, including the link and
			// repeat-reference cases, which write no body.
			writer.WriteEndElement();
		}

		// Serialize an object.
		private void SerializeImpl(SpcfXmlWriter writer, object obj, SpcfClass classType, bool atRoot)
		{
			// Serialize properties from ancestors.
			SpcfProperty[] ancProperties = classType.AncestorPropertiesWithPrivateAccessor;
			// Ancestor properties come before local ones, so the element order follows the
			// inheritance chain.
			for (int i=0, l=ancProperties.Length; i<l; i++) {
				SerializeProperty(writer, obj, ancProperties[i], atRoot);
			}

			// Serialize local properties.
			{
				SpcfProperty[]  properties       = classType.GetProperties(true);
				for (int i=0, l=properties.Length; i<l; i++) {
					SerializeProperty(writer, obj, properties[i], atRoot);
				}
			}
		}

		// Serialize a property.
		private void SerializeProperty(SpcfXmlWriter writer, object obj, SpcfProperty property, bool atRoot)
		{
			// Filter?
			if (FilterProperty(property)) {
				// A property that lacks either a getter or a setter is skipped, since it could not
				// be restored when read back.
				return;
			}

			// Primitive type?
			SpcfMethod getMethod = property.GetGetMethod(true);
			object     pvalue    = getMethod.Invoke(obj, null);
			// Null values write no element at all, so a null property is simply absent from the
			// XML.
			if (pvalue != null) {
				SpcfClass pType = SpcfClass.CreateInstance(pvalue.GetType());
				if (SpcfXmlBinderUtilities.IsPrimitive(pType)) {
					writer.WriteStartElement(SpcfXmlBinderUtilitiesNT.EncodeName(property.Name));
					SerializePrimitive(writer, pvalue, pType);
					writer.WriteEndElement();
					return;
				}

				// Array?
				if (SpcfXmlBinderUtilities.IsArray(pType)) {
					writer.WriteStartElement(SpcfXmlBinderUtilitiesNT.EncodeName(property.Name));
					SerializeFixedArray(writer, pvalue, pType, property, atRoot);
					writer.WriteEndElement();
					return;
				}

				// Collection?
				if (SpcfXmlBinderUtilities.IsCollection(pType)) {
					// SerializeCollection opens and closes its own element, which is why no start
					// or end element is written here.
					SerializeCollection(writer, pvalue, pType, property, atRoot);
					return;
				}

				// Regular class?
				SpcfXmlBinderResolve annotation = GetBinderResolveAnnotation(property);
				// AddLink opens and closes the property element itself when it writes a link, so
				// the element is written below only when no link was added.
				if (!AddLink(writer, pType, pvalue, property.Name, annotation, atRoot)) {
					if (property.PropertyType.IsAbstract()) {
						WriteStartElementWithNamespaceTypeInfo(writer, pType, null, SpcfXmlBinderUtilitiesNT.EncodeName(property.Name), atRoot);
					} else {
						writer.WriteStartElement(SpcfXmlBinderUtilitiesNT.EncodeName(property.Name));
					}
					if (!AlreadySerialized(writer, pvalue, pType, annotation)) {
						// Do SpcfXmlSerializationable stuff here.
						SerializeImpl(writer, pvalue, pType, false);
					}
					writer.WriteEndElement();
				}
			}
		}

		private void WriteStartElementWithNamespaceTypeInfo(SpcfXmlWriter writer, SpcfClass classType, bool atRoot)
		{
			WriteStartElementWithNamespaceTypeInfo(writer, classType, null, classType.SimpleName, atRoot);
		}

		private void WriteStartElementWithNamespaceTypeInfo(SpcfXmlWriter writer, SpcfClass classType, SpcfClass[] genericParameters, string elementName, bool atRoot)
		{
			SpcfXmlNamespace type = null;
			try {
				type = mNamespaceResolver.Resolve(classType, genericParameters);
			} catch (Exception e) {
				throw new SpcfXmlBinderException("Unexpected failure resolving class to namespace for type: " + classType.FullName, e);
			}
			writer.WriteStartElement(SpcfXmlBinderUtilitiesNT.EncodeName(elementName), SpcfXmlBinderUtilitiesNT.EncodeName(type.Uri), SpcfXmlBinderUtilitiesNT.EncodeName(type.Prefix));

			// If not written, write out xlink namespace.
			if (!mxLinkNamespaceWritten) {
				// The xlink namespace is declared once, on the first typed element, normally the
				// root, so later xlink:href attributes have a bound prefix.
				writer.ForceNSFragment("http://www.w3.org/1999/xlink", "xlink");
				mxLinkNamespaceWritten =  true;
			}
		}

		// Serialize a collection.
		private void SerializeCollection(SpcfXmlWriter writer, object o, SpcfClass classType, SpcfProperty property, bool atRoot)
		{
			bool         firstTime   = false;
			bool         isPrimitive = false;
			string       primName    = null;
			SpcfClass    elementType = null;
			SpcfCollectionIteratorNT collectionIter = new SpcfCollectionIteratorNT(o);
			while (true) {
				// Because a collection may have null entries in it, we can't simply loop
				// until the next value is null.
				object elementObj = collectionIter.Next;
				// A null from Next is a real null entry unless EndOfList also reports the end;
				// null entries are skipped and write no element.
				if (elementObj == null && collectionIter.EndOfList()) {
					// Reached the end.
					break;
				}

				// Serialize.
				if (elementObj != null) {
					// Get the element type. Each item is written with its own class.
					elementType = SpcfClass.CreateInstance(elementObj.GetType());
					isPrimitive = SpcfXmlBinderUtilities.IsPrimitive(elementType);
					primName    = null;
					if (isPrimitive) {
						primName = SpcfXmlBinderUtilities.GetPrimitiveName(elementType);
					}
					// This logic is here because in the generic parmeter to the class
					// we must specify the element type at the time we create the outer
					// class. Hence the first item's type names the element type.
					if (firstTime == false) {
						// The collection element is opened lazily, after the first non-null entry,
						// because the namespace resolution needs the element type as a generic
						// parameter.
						WriteStartElementWithNamespaceTypeInfo(writer, classType, new SpcfClass[] {elementType}, SpcfXmlBinderUtilitiesNT.EncodeName(property.Name), atRoot);
						firstTime = true;
					}

					// Serialize element.
					if (isPrimitive) {
						writer.WriteStartElement(SpcfXmlBinderUtilitiesNT.EncodeName(primName));
						SerializePrimitive(writer, elementObj, elementType);
						writer.WriteEndElement();
					} else {
						// Otherwise, assume it is an element derived type.
						SerializeImpl(writer, elementObj, elementType, property, atRoot);
					}
				}
			}

			// Empty array?
			if (firstTime == false) {
				// Add a dummy empty element.
				// For an empty or all-null collection, the element is opened here without a
				// generic parameter, so the trailing WriteEndElement still has an element to
				// close; its namespace type info names the collection for the reader.
				WriteStartElementWithNamespaceTypeInfo(writer, classType, null, property.Name, atRoot);
			}

			writer.WriteEndElement();
		}

		// Serialize a primitive.
		private void SerializePrimitive(SpcfXmlWriter writer, object o, SpcfClass classType)
		{
			// Convert into the appropriate XML value.
			writer.WriteString(SpcfXmlConvert.ToStringValue(o, classType));
		}

		// Serialize a fixed array.
		private void SerializeFixedArray(SpcfXmlWriter writer, object o, SpcfClass classType, SpcfProperty property, bool atRoot)
		{
			SpcfClass elementType = SpcfXmlBinderUtilitiesNT.GetArrayElementType(classType);
			if (SpcfXmlBinderUtilities.IsPrimitive(elementType)) {
				string primName = SpcfXmlBinderUtilities.GetPrimitiveName(elementType);
				for (int i=0, l=SpcfXmlBinderUtilitiesNT.GetFixedArrayLength(o); i<l; i++) {
					writer.WriteStartElement(SpcfXmlBinderUtilitiesNT.EncodeName(primName));
					SerializePrimitive(writer, SpcfXmlBinderUtilitiesNT.GetFixedArrayElementAt(o, i), elementType);
					writer.WriteEndElement();
				}
			} else {
				for (int i=0, l=SpcfXmlBinderUtilitiesNT.GetFixedArrayLength(o); i<l; i++) {
					// Each non-primitive array entry is written as its own class-named element.
					// Elements are never treated as root, so root linking does not apply to them.
					SerializeImpl(writer, SpcfXmlBinderUtilitiesNT.GetFixedArrayElementAt(o, i), elementType, property, false);
				}
			}
		}

		// Return the link, if any.
		private string GetLink(SpcfClass classType, object obj, bool atRoot)
		{
			string link = "";
			if (mLinkResolver != null) {
				try {
					// The root is linked only when linkRoot was requested; otherwise the empty
					// string means no link.
					if (atRoot && !mLinkRoot) {
						return link;
					}
					link = mLinkResolver.Resolve(obj);
				} catch (Exception e) {
					throw new SpcfXmlBinderException("Failed to invoke client ISpcfLinkResolver for type: " + classType.FullName, e);
				}
			}
			return link;
		}

		// Add a link.
		private bool AddLink(SpcfXmlWriter writer, SpcfClass classType, object obj, SpcfXmlBinderResolve annotation, bool atRoot)
		{
			return AddLink(writer, classType, obj, null, annotation, atRoot);
		}

		// Add a link.
		private bool AddLink(SpcfXmlWriter writer, SpcfClass classType, object obj, string elementName, SpcfXmlBinderResolve annotation, bool atRoot)
		{
			bool link = false;
			string linkString = GetLink(classType, obj, atRoot);
			// A null or empty link means the object is written inline.
			if ((linkString != null) && (linkString.Length > 0)) {
				// Need to write element due to namespace stuff?
				if (elementName != null) {
					writer.WriteStartElement(elementName);
				}

				// A repeated instance gets only its reference attribute; xlink:href is written
				// only the first time.
				if (!AlreadySerialized(writer, obj, classType, annotation)) {
					writer.WriteAttributeString("xlink:href", linkString);
				}
				if (elementName != null) {
					writer.WriteEndElement();
				}
				link = true;
			}
			return link;
		}

		// Get the binder resolve annotation.
		private SpcfXmlBinderResolve GetBinderResolveAnnotation(SpcfProperty property)
		{
			SpcfXmlBinderResolve annotation = null;
			if (property != null) {
				SpcfAnnotation tmp = property.GetAnnotation(typeof(SpcfXmlBinderResolve));
				if (tmp != null) {
					annotation = (SpcfXmlBinderResolve) tmp.EncapsulatedAnnotation;
				}
			}
			return annotation;
		}

		// Determine if we've already serialized the object.
		private bool AlreadySerialized(SpcfXmlWriter writer, object o, SpcfClass type, SpcfXmlBinderResolve annotation)
		{
			SpcfStringBuilder identity   = SpcfStringBuilder.CreateInstance("");
			SpcfStringBuilder attribute  = SpcfStringBuilder.CreateInstance("");
			// Bluntly negate the value to make code easier to maintain.
			bool              newInstanceCreated  = !mDefaultResolver.GetObjectIdentity(identity, attribute, o, type, annotation);
			// The identity is written even for first-time objects, so later references can point
			// back to them.
			if (identity != null && identity.Length > 0) {
				writer.WriteAttributeString(attribute.ToString(), identity.ToString());
			}
			return !newInstanceCreated;
		}

		// FilterProperty
		private bool FilterProperty(SpcfProperty property)
		{
			if (!property.CanRead() || !property.CanWrite()) {
				return true;
			}
			return false;
		}
		
		// End of SpcfXmlSerializationHandler.
	}
}
