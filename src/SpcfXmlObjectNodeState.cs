/*
 * Adds object creation and identity tracking to states that build objects. The constructor looks
 * for an objRef attribute, which names this object so later elements can refer to it, or an idRef
 * attribute, which refers to an identity the context's object resolver already knows. CreateObject
 * and the ExistingObject setter use these to reuse, register or build the object. Before building,
 * they narrow an abstract class type to the one given by the element URI.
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
	public abstract class SpcfXmlObjectNodeState : SpcfXmlNodeState{
		private SpcfObjectResolver mResolver = null;
		private string mIdentityRef = null;
		private string mIdentityResolveRef = null;
		private string mResolverIdentityFailed = null;
		private SpcfClass mClassType;

		public SpcfXmlObjectNodeState(string name, object obj, SpcfClass classType, SpcfXmlNodeState parent, ISpcfDeserializeContext context, string parentUri, SpcfList<SpcfXmlAttribute> parentAttributes) : base(name, obj, parent, context, parentUri, parentAttributes){
			this.mIdentityRef = null;
			this.mIdentityResolveRef = null;

			this.mResolver = context.ObjectResolver;
			this.mClassType = classType;

			// The attribute Name is compared with the full prefixed string; whichever of the two
			// attributes comes first ends the scan, so an element never gets both.
			if(parentAttributes != null){
				ISpcfIterator<SpcfXmlAttribute> attlist = parentAttributes.Iterator;
				while(attlist.HasNext()){
					SpcfXmlAttribute attr = attlist.Next();
					if(attr.Name.Equals("xmlns:objRef")){
						this.mIdentityRef = attr.Value;
						this.IdRef = this.mIdentityRef;
						this.mResolver = context.ObjectResolver;
						break;
					}else if(attr.Name.Equals("xmlns:idRef")){
						this.mIdentityResolveRef = attr.Value;
						this.IdRef = this.mIdentityRef;
						this.mResolver = context.ObjectResolver;
						break;
					}
				}
			}

		}

		protected virtual void HandleEnd(){
			// A recorded identity failure aborts the element at its end; appending each child
			// clears the record first.
			if(this.ResolverIdentityFailed != null){
				throw new SpcfXmlBinderException("Resolve object failed for identity: " + ResolverIdentityFailed);
			}
		}

		protected override void AppendNewChildNodeState(string name, SpcfProperty property, string uri, SpcfList<SpcfXmlAttribute> attributes){
			this.ResolverIdentityFailed = null;
			base.AppendNewChildNodeState(name, property, uri, attributes);
		}

		public virtual void CreateObject(SpcfXmlBinderResolve annotation){
			object createdObject = null;
			// With no resolver, no object is created and Object is set to null.
			if(this.mResolver != null){
				if(this.mIdentityResolveRef != null){
					createdObject = this.mResolver.ResolveIdentity(this.mIdentityResolveRef, this.mClassType, annotation);
				}else if(this.mIdentityRef != null){
					// For example, a second element carrying the same objRef gets the instance
					// created for the first element instead of a new one.
					if(this.mResolver.IdentityHasObject(this.mIdentityRef)){

						createdObject = this.mResolver.GetObjectFromIdentity(this.mIdentityRef, this.mClassType);

					}else{

						SpcfClass classType = this.SetAndGetActualClassType();
						createdObject = SpcfXmlBinderUtilities.CreateObject(classType);
						this.mResolver.AddIdentity(this.mIdentityRef, createdObject);
					}
				}else{
					SpcfClass classType = this.SetAndGetActualClassType();
					createdObject = SpcfXmlBinderUtilities.CreateObject(classType);
				}
			}
			this.Object = createdObject;
		}

		private SpcfClass SetAndGetActualClassType(){

			// Only an abstract declared type is replaced, and only when the URI yields a type; the
			// field is overwritten, so later property lookups use the concrete type.
			if(this.mClassType.IsAbstract()){
				if(this.HasUriTypeInfo()){
					this.mClassType = this.TypeFromUri;
				}
			}

			return this.mClassType;

		}

		private string ResolverIdentityFailed{
			get{
				return mResolverIdentityFailed;
			}
			set{
				this.mResolverIdentityFailed = value;
			}
		}

		public virtual object ExistingObject{
			set{

				if(this.mIdentityRef != null){
					// A registered object replaces the supplied value, so the caller compares
					// Object with its own instance to learn which one was kept.
					if(this.mResolver.IdentityHasObject(this.mIdentityRef)){
						value = this.mResolver.GetObjectFromIdentity(this.mIdentityRef, this.mClassType);
					}else{
						this.mResolver.AddIdentity(this.mIdentityRef, value);
					}
				}

				this.SetAndGetActualClassType();

				this.Object = value;
			}
		}

		protected virtual SpcfClass ClassType{
			get{
				return mClassType;
			}
			set{
				mClassType = value;
			}
		}

	}

}
