/*
 * Represents the root element during deserialization. It registers itself on the state stack and
 * builds the root object unless the element links elsewhere. It hands each child element to a
 * property-specific child state. When the element ends, it swaps itself for an end state that
 * carries the finished or resolved object.
 */
using System;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Portability.Resource;
using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Primary.Xml;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization{

	public class SpcfXmlDocumentState : SpcfXmlObjectNodeState{

		public SpcfXmlDocumentState(string name, object obj, SpcfXmlNodeState parent, SpcfClass classType, ISpcfDeserializeContext context, string parentUri, SpcfList<SpcfXmlAttribute> parentAttributes) : base(name, obj, classType, parent, context, parentUri, parentAttributes){

			// Pushing inside the constructor means the new state receives the following parse
			// events without its creator having to push it.
			context.PushState(this);

			if(!this.HasLinkHref()){
				this.CreateObject(null);
			}

		}

		private bool HasAnnotationName(){
			SpcfAnnotation[] annotations = this.ClassType.Annotations;
			if(annotations.Length > 0){
				
			}
			return false;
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

			// Popping before the push leaves the end state on top, which is where Deserialize
			// expects to find it.
			this.Context.PopState();
			this.Context.PushState(new SpcfXmlEndState(this.Name, objectToSet, this.Parent, this.Context, this.Uri, this.Attributes));

		}

		private string AnnotationName{
			get{
				return "";
			}
		}

	}

}
