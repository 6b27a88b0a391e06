namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization {
	
	using System;
	using System.Reflection;
	
	using Intuit.Spc.Foundations.Portability;
	using Intuit.Spc.Foundations.Portability.Collections;
	using Intuit.Spc.Foundations.Portability.Reflect;

	using Intuit.Spc.Foundations.Primary.Xml;
	using Intuit.Spc.Foundations.Primary.Serialization;

	
	/// <summary>
	/// SpcfXmlBinderImpl is an implementation of the Xml Binder.  It encapsulates
	/// its own SpcObjectInputStream and SpcObjectOutputStream.
	/// </summary>
	public class SpcfXmlBinderImpl : SpcfXmlBinder {
				
		/// <summary>
		/// The default XmlBinder constructor.
		/// </summary>
		public SpcfXmlBinderImpl() {
		}
				
		/// <summary>
		/// Serializes a Object into an XML stream.
		/// </summary>
		/// <param name="writer">The writer that will be serialized to.</param>
		/// <param name="obj">The object to serialize.</param>
		public override void Serialize(SpcfXmlWriter writer, Object obj) {
			// Both arguments are checked before the try block, so a null writer or object surfaces
			// as the validator's own exception rather than being wrapped in a
			// SpcfXmlBinderException.
			SpcfParamValidator.CheckIsNotNull(writer, "writer");
			SpcfParamValidator.CheckIsNotNull(obj, "obj");

			try {
				// The cast to ISpcfResolver picks the resolver overload; a bare null would be
				// ambiguous between it and the ISpcfLinkResolver overload.
				Serialize(writer, obj, (ISpcfResolver) null);
			} catch (SpcfXmlBinderException) {
				// A binder exception from deeper code is rethrown unchanged so it keeps its
				// message and stack and is not wrapped twice.
				throw;
			} catch (Exception ex) {
				// Any other failure is wrapped, so callers only ever need to catch
				// SpcfXmlBinderException for errors raised inside the try.
				throw new SpcfXmlBinderException("Trapped unhandled exception during serialization.", ex);
			}
		}
		
		/// <summary>
		/// Serializes a Object into an XML stream, while applying a resolver.
		/// </summary>
		/// <param name="writer">The writer that will be serialized to.</param>
		/// <param name="obj">The object to serialize.</param>
		/// <param name="resolver">The resolver interface which allows property resolving.</param>
		public override void Serialize(SpcfXmlWriter writer, Object obj, ISpcfResolver resolver) {
			SpcfParamValidator.CheckIsNotNull(writer, "writer");
			SpcfParamValidator.CheckIsNotNull(obj, "obj");
			
			// Each call builds a fresh handler, so no serialization state is carried over between
			// calls on the same binder.
			try {
				SpcfXmlSerializationHandler serializationHandler = new SpcfXmlSerializationHandler();
				// With no namespace resolver given, a new default instance is created per call;
				// the resolver argument itself may be null since it is not validated.
				serializationHandler.Serialize(writer, obj, resolver, SpcfXmlDefaultNamespaceResolver.CreateInstance());
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during serialization.", ex);
			}
		}
		
		/// <summary>
		/// Serializes a Object into an XML stream, while applying a resolver and a specified namespace resolver.
		/// </summary>
		/// <param name="writer">The writer that will be serialized to.</param>
		/// <param name="obj">The object to serialize.</param>
		/// <param name="resolver">The resolver interface which allows property resolving.</param>
		/// <param name="namespaceResolver">The resolver which resolves java namespaces to xml namespaces.</param>
		public override void Serialize(SpcfXmlWriter writer, Object obj, ISpcfResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver) {
			SpcfParamValidator.CheckIsNotNull(writer, "writer");
			SpcfParamValidator.CheckIsNotNull(obj, "obj");
			// Unlike the property resolver, an explicit namespace resolver must not be null.
			SpcfParamValidator.CheckIsNotNull(namespaceResolver, "namespaceResolver");
			
			try {
				SpcfXmlSerializationHandler serializationHandler = new SpcfXmlSerializationHandler();
				serializationHandler.Serialize(writer, obj, resolver, namespaceResolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during serialization.", ex);
			}
		}
		
		/// <summary>
		/// Serializes a Object into an XML stream.
		/// </summary>
		/// <param name="writer">The writer that will be serialized to.</param>
		/// <param name="obj">The object to serialize.</param>
		/// <param name="resolver">The resolver interface which allows property resolving.</param>
		public override void Serialize(SpcfXmlWriter writer, Object obj, ISpcfLinkResolver resolver) {
			SpcfParamValidator.CheckIsNotNull(writer, "writer");
			SpcfParamValidator.CheckIsNotNull(obj, "obj");
			
			try {
				// The link-resolver form without a flag delegates with linkRoot false, so the root
				// object is written in full rather than as a link.
				Serialize(writer, obj, resolver, false);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during serialization.", ex);
			}
		}
		
		/// <summary>
		/// Serializes a Object into an XML stream.  specifying a namespace resolver.
		/// </summary>
		/// <param name="writer">The writer that will be serialized to.</param>
		/// <param name="obj">The object to serialize.</param>
		/// <param name="resolver">The resolver interface which allows property resolving.</param>
		/// <param name="namespaceResolver">The resolver which resolves java namespaces to xml namespaces.</param>
		public override void Serialize(SpcfXmlWriter writer, Object obj, ISpcfLinkResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver) {
			SpcfParamValidator.CheckIsNotNull(writer, "writer");
			SpcfParamValidator.CheckIsNotNull(obj, "obj");
			SpcfParamValidator.CheckIsNotNull(namespaceResolver, "namespaceResolver");
			
			try {
				// Same as the overload above but passes the caller's namespace resolver through
				// unchanged.
				Serialize(writer, obj, resolver, false, namespaceResolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during serialization.", ex);
			}
		}
		
		/// <summary>
		/// Serializes a Object into an XML stream, providing a flag so links a root.
		/// </summary>
		/// <param name="writer">The writer that will be serialized to.</param>
		/// <param name="obj">The object to serialize.</param>
		/// <param name="resolver">The resolver interface which allows property resolving.</param>
		/// <param name="linkRoot">True if a root object should be treated as a link, false otherwise.</param>
		public override void Serialize(SpcfXmlWriter writer, Object obj, ISpcfLinkResolver resolver, bool linkRoot) {
			SpcfParamValidator.CheckIsNotNull(writer, "writer");
			SpcfParamValidator.CheckIsNotNull(obj, "obj");
			
			try {
				SpcfXmlSerializationHandler serializationHandler = new SpcfXmlSerializationHandler();
				// The default namespace resolver is used here; the link resolver is passed on as
				// given and may be null.
				serializationHandler.Serialize(writer, obj, resolver, linkRoot, SpcfXmlDefaultNamespaceResolver.CreateInstance());
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during serialization.", ex);
			}
		}
		
		/// <summary>
		/// Serializes a Object into an XML stream, providing a flag so links a root.  specifying a namespace resolver.
		/// </summary>
		/// <param name="writer">The writer that will be serialized to.</param>
		/// <param name="obj">The object to serialize.</param>
		/// <param name="resolver">The resolver interface which allows property resolving.</param>
		/// <param name="linkRoot">True if a root object should be treated as a link, false otherwise.</param>
		/// <param name="namespaceResolver">The resolver which resolves java namespaces to xml namespaces.</param>
		public override void Serialize(SpcfXmlWriter writer, Object obj, ISpcfLinkResolver resolver, bool linkRoot, ISpcfXmlNamespaceResolver namespaceResolver) {
			SpcfParamValidator.CheckIsNotNull(writer, "writer");
			SpcfParamValidator.CheckIsNotNull(obj, "obj");
			SpcfParamValidator.CheckIsNotNull(namespaceResolver, "namespaceResolver");
			
			try {
				SpcfXmlSerializationHandler serializationHandler = new SpcfXmlSerializationHandler();
				serializationHandler.Serialize(writer, obj, resolver, linkRoot, namespaceResolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during serialization.", ex);
			}
		}
		
		/// <summary>
		/// Deserializes an object from Xml.
		/// </summary>
		/// <param name="reader">The reader that will be deserialized from.</param>
		/// <param name="resolver">The resolver used to resolve links</param>
		public override Object Deserialize(SpcfXmlReader reader, ISpcfLinkResolver resolver) {
			// Only the reader is validated; a null link resolver is handed straight to the
			// handler.
			SpcfParamValidator.CheckIsNotNull(reader, "reader");

			try {
				// Without a class type, the handler is built from the reader and namespace
				// resolver alone, so the root type has to come from the XML.
				SpcfXmlDeserializeHandler deserializationHandler = new SpcfXmlDeserializeHandler(reader, SpcfXmlDefaultNamespaceResolver.CreateInstance());
				return deserializationHandler.Deserialize(resolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during deserialization.", ex);
			}
		}
		
		/// <summary>
		/// Deserializes an object from Xml.
		/// </summary>
		/// <param name="reader">The reader that will be deserialized from.</param>
		/// <param name="classType">The type used to deserialize the object.</param>
		/// <param name="resolver">The resolver used to resolve links</param>
		public override Object Deserialize(SpcfXmlReader reader, SpcfClass classType, ISpcfLinkResolver resolver) {
			SpcfParamValidator.CheckIsNotNull(reader, "reader");

			try {
				// The classType overloads pass the caller's type to the handler; classType is not
				// checked for null here.
				SpcfXmlDeserializeHandler deserializationHandler = new SpcfXmlDeserializeHandler(reader, classType, SpcfXmlDefaultNamespaceResolver.CreateInstance());
				return deserializationHandler.Deserialize(resolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during deserialization.", ex);
			}
		}
		
		/// <summary>
		/// Deserializes an object from Xml.
		/// </summary>
		/// <param name="reader">The reader that will be deserialized from.</param>
		/// <param name="resolver">The resolver used to resolve links</param>
		public override Object Deserialize(SpcfXmlReader reader, ISpcfLinkResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver) {
			SpcfParamValidator.CheckIsNotNull(reader, "reader");
			// When supplied explicitly, the namespace resolver is required just as in the
			// serialize overloads.
			SpcfParamValidator.CheckIsNotNull(namespaceResolver, "namespaceResolver");

			try {
				SpcfXmlDeserializeHandler deserializationHandler = new SpcfXmlDeserializeHandler(reader, namespaceResolver);
				return deserializationHandler.Deserialize(resolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during deserialization.", ex);
			}
		}
		
		/// <summary>
		/// Deserializes an object from Xml.
		/// </summary>
		/// <param name="reader">The reader that will be deserialized from.</param>
		/// <param name="classType">The type used to deserialize the object.</param>
		/// <param name="resolver">The resolver used to resolve links</param>
		public override Object Deserialize(SpcfXmlReader reader, SpcfClass classType, ISpcfLinkResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver) {
			SpcfParamValidator.CheckIsNotNull(reader, "reader");
			SpcfParamValidator.CheckIsNotNull(namespaceResolver, "namespaceResolver");

			try {
				SpcfXmlDeserializeHandler deserializationHandler = new SpcfXmlDeserializeHandler(reader, classType, namespaceResolver);
				return deserializationHandler.Deserialize(resolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during deserialization.", ex);
			}
		}
		
		/// <summary>
		/// Deserializes an object from Xml.
		/// </summary>
		/// <param name="reader">The reader that will be deserialized from.</param>
		/// <param name="resolver">The resolver used to resolve properties</param>
		public override Object Deserialize(SpcfXmlReader reader, ISpcfResolver resolver) {
			SpcfParamValidator.CheckIsNotNull(reader, "reader");

			try {
				// Same flow as the link-resolver form, but Deserialize is called with a property
				// resolver, which selects the other handler overload.
				SpcfXmlDeserializeHandler deserializationHandler = new SpcfXmlDeserializeHandler(reader, SpcfXmlDefaultNamespaceResolver.CreateInstance());
				return deserializationHandler.Deserialize(resolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during deserialization.", ex);
			}
		}
		
		/// <summary>
		/// Deserializes an object from Xml.
		/// </summary>
		/// <param name="reader">The reader that will be deserialized from.</param>
		/// <param name="classType">The type used to deserialize the object.</param>
		/// <param name="resolver">The resolver used to resolve properties</param>
		public override Object Deserialize(SpcfXmlReader reader, SpcfClass classType, ISpcfResolver resolver) {
			SpcfParamValidator.CheckIsNotNull(reader, "reader");

			try {
				SpcfXmlDeserializeHandler deserializationHandler = new SpcfXmlDeserializeHandler(reader, classType, SpcfXmlDefaultNamespaceResolver.CreateInstance());
				return deserializationHandler.Deserialize(resolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during deserialization.", ex);
			}
		}
		
		/// <summary>
		/// Deserializes an object from Xml.
		/// </summary>
		/// <param name="reader">The reader that will be deserialized from.</param>
		/// <param name="resolver">The resolver used to resolve properties</param>
		public override Object Deserialize(SpcfXmlReader reader, ISpcfResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver) {
			SpcfParamValidator.CheckIsNotNull(reader, "reader");
			SpcfParamValidator.CheckIsNotNull(namespaceResolver, "namespaceResolver");

			try {
				SpcfXmlDeserializeHandler deserializationHandler = new SpcfXmlDeserializeHandler(reader, namespaceResolver);
				return deserializationHandler.Deserialize(resolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during deserialization.", ex);
			}
		}
		
		/// <summary>
		/// Deserializes an object from Xml.
		/// </summary>
		/// <param name="reader">The reader that will be deserialized from.</param>
		/// <param name="classType">The type used to deserialize the object.</param>
		/// <param name="resolver">The resolver used to resolve properties</param>
		public override Object Deserialize(SpcfXmlReader reader, SpcfClass classType, ISpcfResolver resolver, ISpcfXmlNamespaceResolver namespaceResolver) {
			SpcfParamValidator.CheckIsNotNull(reader, "reader");
			SpcfParamValidator.CheckIsNotNull(namespaceResolver, "namespaceResolver");

			try {
				SpcfXmlDeserializeHandler deserializationHandler = new SpcfXmlDeserializeHandler(reader, classType, namespaceResolver);
				return deserializationHandler.Deserialize(resolver);
			} catch (SpcfXmlBinderException) {
				throw;
			} catch (Exception ex) {
				throw new SpcfXmlBinderException("Trapped unhandled exception during deserialization.", ex);
			}
		}
	}
}
