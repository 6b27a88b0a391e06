/*
 * State for a property whose type is an array. Each child element pushes a primitive or object
 * element state, chosen by the array's element type. When the element ends, the value is resolved
 * from a link href if one is present. Otherwise a new array is sized to the number of gathered
 * items and filled in their order. The array is then assigned to the property, and this state pops
 * itself.
 */
namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization {
	using System;
		
	using Intuit.Spc.Foundations.Portability;
	using Intuit.Spc.Foundations.Portability.Collections;
	using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
	using Intuit.Spc.Foundations.Portability.Reflect;
	
	using Intuit.Spc.Foundations.Primary.Xml;
	using Intuit.Spc.Foundations.Primary.Serialization;
	
	
	public class SpcfXmlFixedArrayChildState : SpcfXmlCollectionBaseChildState {
				
		public SpcfXmlFixedArrayChildState(String name, Object obj, SpcfXmlNodeState parent, ISpcfDeserializeContext context, SpcfProperty property, String parentUri, SpcfList<SpcfXmlAttribute> parentAttributes) : base(name, obj, parent, context, property, parentUri, parentAttributes) {
		}
		
		public override void HandleBegin(String uri, String name, String qName, SpcfList<SpcfXmlAttribute> attributes) {
			
			SpcfXmlNodeState child = null;
			// Recomputed from the property's array type for each child element.
			SpcfClass arrayElementType = SpcfXmlBinderUtilitiesNT.GetArrayElementType(Property.PropertyType);
					
			// ARRAY TYPE_PRIMITIVE
			if (SpcfXmlBinderUtilities.IsPrimitive(arrayElementType)) {
				child = new SpcfXmlCollectionElementPrimitiveChildState(name, arrayElementType,  this, Context, uri, attributes);
			} else {
				// The resolve annotation is only needed for non-primitive elements.
				SpcfXmlBinderResolve resolve = XmlBinderResolveAnnotation;
				child = new SpcfXmlCollectionElementObjectChildState(name, arrayElementType, this, Context, uri, attributes, resolve);
			}
			
			AddChild(child);
			Context.PushState(child);
		}
		
		public override void HandleEnd(String uri, String name, String qName) {
			Object array = null;
			
			if (HasLinkHref()) {
				array = ResolveHref(qName);
			} else {
				// Three gathered items give an array of length 3 filled at indices 0 to 2; no
				// child elements give an empty array rather than null.
				int numItems = ListOfObjects.Size;
				SpcfClass arrayElementType = SpcfXmlBinderUtilitiesNT.GetArrayElementType(Property.PropertyType);
				array = SpcfXmlBinderUtilitiesNT.CreateFixedArray(arrayElementType, numItems);
				
				int i = 0;
				foreach (Object o in ListOfObjects) {
					// Throws if a gathered item cannot be stored in the array's element type.
					SpcfXmlBinderUtilitiesNT.SetFixedArrayElementAt(array, i++, o);
				}
			}
			
			Property.SetValue(Object, array);
			// Popping hands control back to the parent state.
			Context.PopState();
		}
	}
}
