/*
 * Handles an element that maps to an object-typed property of its parent's object. On creation,
 * unless the element links elsewhere, it reuses the instance the parent's property already holds
 * or creates a new one, passing along any resolve annotation on the property. Nested elements
 * become further child states. When the element ends, it takes the linked or built object and
 * writes it into the parent's property, unless the existing instance was filled in place, and then
 * pops itself. Failures reading or writing the property are rethrown with the parent type and
 * property name.
 */
using System;
using System.Reflection;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Portability.Resource;
using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Primary.Xml;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization{

	public class SpcfXmlObjectChildState : SpcfXmlObjectNodeState{
		private SpcfProperty mProperty = null;
		private bool usedExistingObject = false;

		/// <summary>
		/// The declared property type becomes the class type, which may later be narrowed from the
		/// URI when it is abstract.
		/// </summary>
		public SpcfXmlObjectChildState(string name, object obj, SpcfXmlNodeState parent, ISpcfDeserializeContext context, SpcfProperty property, string parentUri, SpcfList<SpcfXmlAttribute> parentAttributes) : base(name, obj, property.PropertyType, parent, context, parentUri, parentAttributes){
			this.mProperty = property;

			if(!this.HasLinkHref()){

				SpcfXmlBinderResolve annotation = null;
				// The annotation is used only for object creation; a property without one passes
				// null.
				SpcfAnnotation uAnnotation = property.GetAnnotation(typeof(SpcfXmlBinderResolve));
				if(uAnnotation != null){
					annotation = (SpcfXmlBinderResolve)uAnnotation.EncapsulatedAnnotation;
				}

				// If the parent's property already holds an instance, that instance is filled in
				// place and is not reassigned at the end, unless an object already registered
				// under the objRef took its place.
				object existingObject = this.ExistingPropertyObject;
				if(existingObject != null){
					this.ExistingObject = existingObject;
					usedExistingObject = (this.Object == existingObject);
				}else{
					this.CreateObject(annotation);
				}

			}

		}

		public override void HandleBegin(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes){
			SpcfProperty newProperty = this.GetProperty(this.ClassType, name);
			this.AppendNewChildNodeState(name, newProperty, uri, attributes);
		}

		public override void HandleEnd(string uri, string name, string qName){
			this.HandleEnd();

			object objectToSet = null;
			if(this.HasLinkHref()){
				objectToSet = this.ResolveHref(qName);
			}else{
				objectToSet = this.Object;
			}

			// Skipping the write keeps an instance the parent already holds from being assigned
			// back to itself.
			if(!this.usedExistingObject){
				this.SetExistingPropertyObject(objectToSet, uri, name, qName);
			}

			// Unlike the document state, no end state is pushed; popping hands later events back
			// to the parent state.
			this.Context.PopState();
		}

		private void SetExistingPropertyObject(object o, string uri, string name, string qName){
			try{
				this.mProperty.SetValue(this.Parent.Object, o);
			}catch(Exception e){
				// Type names fall back to [null], so the message can still be built when the
				// parent object or the value is missing.
				string parentType = "[null]";
				if(this.Parent != null && this.Parent.Object != null){
					SpcfClass parentClass = SpcfClass.CreateInstance(this.Parent.Object.GetType());
					parentType = parentClass.FullName;
				}
				string valType = "[null]";
				if(o != null){
					SpcfClass valClass = SpcfClass.CreateInstance(o.GetType());
					valType = valClass.FullName;
				}
				throw new SpcfXmlBinderException("Failed to set value for XML element [uri: " + uri + " name: " + name + " qName: " + qName + "] for: " + parentType + "." + this.mProperty.Name + "= " + valType, e);
			}
		}

		private object ExistingPropertyObject{
			get{
				object existingPropertyObject = null;
				try{
					existingPropertyObject = this.mProperty.GetValue(this.Parent.Object, null);
				}catch(Exception e){
					string parentType = "[null]";
					if(this.Parent != null && this.Parent.Object != null){
						SpcfClass parentClass = SpcfClass.CreateInstance(this.Parent.Object.GetType());
						parentType = parentClass.FullName;
					}
					string valType = "[null]";
					if(existingPropertyObject != null){
						SpcfClass valClass = SpcfClass.CreateInstance(existingPropertyObject.GetType());
						valType = valClass.FullName;
					}
					throw new SpcfXmlBinderException("Exception throw attempting to check property for an existing value for: " + parentType + "." + this.mProperty.Name + "= " + valType, e);
				}
				return existingPropertyObject;
			}
		}

	}

}
