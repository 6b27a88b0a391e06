/*
 * Shared base for states that gather child element values into a list before building one value
 * for a property. It holds the property to set and the gathered list; subclasses append items
 * through AddArrayElementObject and read the list when their element ends.
 */
namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization {
	using System;
		
	using Intuit.Spc.Foundations.Portability;
	using Intuit.Spc.Foundations.Portability.Collections;
	using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
	using Intuit.Spc.Foundations.Portability.Reflect;
	
	using Intuit.Spc.Foundations.Primary.Xml;
	using Intuit.Spc.Foundations.Primary.Serialization;
	


	public abstract class SpcfXmlCollectionBaseChildState : SpcfXmlNodeState {
		private SpcfArrayList<System.Object> mListOfObjects;
		private SpcfProperty mProperty;
		
		public SpcfXmlCollectionBaseChildState(String name, System.Object obj, SpcfXmlNodeState parent, ISpcfDeserializeContext context, SpcfProperty property, String parentUri, SpcfList<SpcfXmlAttribute> parentAttributes) : base(name, obj, parent, context, parentUri, parentAttributes) {
			mProperty = property;
			// A new empty list per state, so each property element starts with no items; items
			// keep the order they were added in.
			mListOfObjects = SpcfArrayList<Object>.CreateInstance<Object>();
		}
		
		public virtual void AddArrayElementObject(Object o) {
			mListOfObjects.Add(o);
		}
		
		protected virtual SpcfXmlBinderResolve XmlBinderResolveAnnotation {
			get {
				// Null when the property has no SpcfXmlBinderResolve annotation, so callers must
				// allow a null result.
				SpcfAnnotation annot = mProperty.GetAnnotation(typeof(SpcfXmlBinderResolve));
				SpcfXmlBinderResolve resolve = null;
				if (annot != null) {
					resolve = (SpcfXmlBinderResolve) annot.EncapsulatedAnnotation;
				}
				return resolve; 
			}
		}
		
		protected virtual SpcfProperty Property {
			get { return mProperty; }
		}

		protected virtual SpcfArrayList<Object> ListOfObjects {
			get { return mListOfObjects;}
		}
		
	}
}
