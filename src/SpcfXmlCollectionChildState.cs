/*
 * Deserialization state for a property holding a non-array collection. Unless the element carries
 * a link href, the constructor reads the collection type and its single element type from the
 * element's URI. Each child element pushes a primitive or object element state, chosen by the
 * element type. When the element ends, the value is either resolved from the href or built by
 * creating the collection and copying the gathered items in. The value is then assigned to the
 * property and this state pops itself.
 */
namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization {
	
	using System;
	using System.Reflection;
		
	using Intuit.Spc.Foundations.Portability;
	using Intuit.Spc.Foundations.Portability.Collections;
	using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
	using Intuit.Spc.Foundations.Portability.Reflect;
	
	using Intuit.Spc.Foundations.Primary.Xml;
	using Intuit.Spc.Foundations.Primary.Serialization;
	


	public class SpcfXmlCollectionChildState : SpcfXmlCollectionBaseChildState {
		
		internal SpcfClass mCollectionType;		
		internal SpcfClass mElementType;
		
		public SpcfXmlCollectionChildState(String name, System.Object obj, SpcfXmlNodeState parent, ISpcfDeserializeContext context, SpcfProperty property, String parentUri, SpcfList<SpcfXmlAttribute> parentAttributes) : base(name, obj, parent, context, property, parentUri, parentAttributes) {
			// With an href both types stay null; HandleEnd then takes the href path and never uses
			// them.
			if (!HasLinkHref()) {
				SpcfArrayList<SpcfClass> list = SpcfArrayList<SpcfClass>.CreateInstance<SpcfClass>();
				// The list receives the type arguments named in the URI. Exactly one is required:
				// a list of strings gives one entry, String, while zero or two entries throw.
				mCollectionType = GetTypeFromUri(list);
				if (list.Size != 1) {
					throw new SpcfXmlBinderException("Missing collection types from uri: " + Uri);
				}
				mElementType = list.GetItem(0);
			}
		}
		
		public override void HandleBegin(String uri, String name, String qName, SpcfList<SpcfXmlAttribute> attributes) {
			
			SpcfXmlNodeState child = null;
			
			// Read for every child but passed only to object element states.
			SpcfXmlBinderResolve resolve = XmlBinderResolveAnnotation;
			
			// TYPE_PRIMITIVE
			bool isPrimitive = SpcfXmlBinderUtilities.IsPrimitive(mElementType);
			
			// Primitive elements get a state that turns text into a value; anything else gets an
			// object state that also receives the resolve annotation.
			if (isPrimitive) {
				child = new SpcfXmlCollectionElementPrimitiveChildState(name, mElementType,  this, Context, uri, attributes);
			} else {
				child = new SpcfXmlCollectionElementObjectChildState(name, mElementType, this, Context, uri, attributes, resolve);
			}
			
			AddChild(child);
			// Pushing the child makes it the receiver of the next parse events until it pops
			// itself.
			Context.PushState(child);
		}
		
		public override void HandleEnd(String uri, String name, String qName) {
			Object collection = null;
			
			if (HasLinkHref()) {
				collection = ResolveHref(qName);
			} else {
				collection = SpcfXmlBinderUtilities.CreateObject(mCollectionType);
				// Items are copied before the property is set, so the property receives an already
				// filled collection.
				SpcfXmlBinderUtilitiesNT.AddItemsToCollection(collection, ListOfObjects, mElementType);
			}
			
			Property.SetValue(Object, collection);
			// Popping returns control to the parent state for the following sibling elements.
			Context.PopState();
		}
	}
}
