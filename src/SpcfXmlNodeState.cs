/*
 * Base for every deserialization state. It holds the element name, the object being filled, the
 * parent state, the shared context, and the element's namespace URI and attributes, and keeps a
 * list of child states. The default Handle methods throw, so a state that receives an event it
 * does not override fails. Each new child element gets a state chosen by its property type and is
 * pushed onto the context stack. Helpers find writable properties by name, follow xlink:href links
 * and derive a type from the element URI.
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

	public abstract class SpcfXmlNodeState : ISpcfXmlNodeState{
		private string mName = null;
		private SpcfXmlNodeState mParent = null;
		private ISpcfDeserializeContext mContext = null;
		private string mParentUri = null;
		private SpcfList<SpcfXmlAttribute> mParentAttributes = null;
		private object mObj = null;
		/// <summary>
		/// Set through IdRef; when it is non-null, an object resolved from a link is registered
		/// under this identity.
		/// </summary>
		private string mIdentityRef = null;
		private SpcfArrayList<SpcfXmlNodeState> mChildren = SpcfArrayList<object>.CreateInstance<SpcfXmlNodeState>();

		public SpcfXmlNodeState(string name, object obj, SpcfXmlNodeState parent, ISpcfDeserializeContext context, string parentUri, SpcfList<SpcfXmlAttribute> parentAttributes){
			this.mName = name;
			this.mObj = obj;
			this.mParent = parent;
			this.mContext = context;
			this.mParentUri = parentUri;
			this.mParentAttributes = parentAttributes;
		}

		public virtual void HandleBegin(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes){
			throw new SpcfNotImplementedException("SpcfXmlNodeState.HandleBegin not implemented.");
		}

		public virtual void HandleEnd(string uri, string name, string qName){
			throw new SpcfNotImplementedException("SpcfXmlNodeState.HandleEnd not implemented.");
		}

		public virtual void HandleContent(string content){
			throw new SpcfNotImplementedException("SpcfXmlNodeState.HandleContent not implemented.");
		}

		protected virtual void AddChild(SpcfXmlNodeState child){
			mChildren.Add(child);
		}

		protected virtual void AppendNewChildNodeState(string name, SpcfProperty property, string uri, SpcfList<SpcfXmlAttribute> attributes){

			SpcfXmlNodeState newState = null;
			SpcfClass simplePropertyType = property.PropertyType;

			// The checks run in the order array, primitive, collection, then object, so a type
			// that matches several categories gets the first one.
			if(SpcfXmlBinderUtilities.IsArray(simplePropertyType)){

				newState = new SpcfXmlFixedArrayChildState(name, this.Object, this, this.Context, property, uri, attributes);

			}else if(SpcfXmlBinderUtilities.IsPrimitive(simplePropertyType)){

				newState = new SpcfXmlPrimitiveChildState(name, this.Object, this, this.Context, property, uri, attributes);

			}else if(SpcfXmlBinderUtilities.IsCollection(simplePropertyType)){

				newState = new SpcfXmlCollectionChildState(name, this.Object, this, this.Context, property, uri, attributes);

			}else{

				newState = new SpcfXmlObjectChildState(name, this.Object, this, this.Context, property, uri, attributes);

			}

			this.AddChild(newState);

			// Pushing makes the child the top of the stack, so its nested events and its own end
			// event reach it instead of this state.
			this.Context.PushState(newState);

		}

		protected virtual SpcfProperty GetProperty(SpcfClass classType, string name){
			SpcfProperty property = null;
			try{

				// A writable property found through an ancestor's private accessor wins; a
				// read-only one is discarded so that the ordinary lookup below gets a chance.
				if(classType.HasAncestorPropertyWithPrivateAccessor(name)){

					property = classType.GetAncestorPropertyWithPrivateAccessor(name);

					if(property != null){
						if(!property.CanWrite()){
							property = null;
						}
					}

				}

				if(property == null){

					if(classType.HasProperty(name, true)){
						property = classType.GetProperty(name, true);
					}

				}

				// A property from the ordinary lookup that cannot be written is an error, not a
				// fallthrough.
				if(property != null){

					if(!property.CanWrite()){
						throw new SpcfXmlBinderException("No property found with write access for name: " + name + ".");
					}

				}

				if(property == null){
					throw new SpcfXmlBinderException("No property found for name: " + name + ".");
				}

			}catch(SpcfClassNoSuchMethodException e){
				throw new SpcfXmlBinderException("No property found for name: " + name + ".", e);
			}

			return property;

		}

		protected virtual bool HasLinkHref(){
			String href = this.LinkHref;
			// LinkHref yields an empty string rather than null when no link attribute exists, so
			// both cases mean there is no link.
			return (href != null && href.Length > 0);
		}

		protected virtual object ResolveHref(string qName){

			object resolved = null;
			if(this.HasLinkHref()){

				ISpcfLinkResolver linkResolver = this.Context.LinkResolver;
				// This check sits before the try, so its message is not rewrapped by the catch
				// below.
				if(linkResolver == null){
					throw new SpcfXmlBinderException("Link found: " + this.LinkHref + ", but no ISpcfLinkResolver provided for: " + qName);
				}

				try{

					resolved = linkResolver.Resolve(LinkHref);

					if(this.mIdentityRef != null){
						this.mContext.ObjectResolver.AddIdentity(this.mIdentityRef, resolved);
					}

				}catch(Exception e){
					throw new SpcfXmlBinderException("Failed resolving link: " + this.LinkHref + ", but no ISpcfLinkResolver provided for: " + qName, e);
				}

			}

			return resolved;

		}

		protected virtual SpcfClass GetTypeFromUri(SpcfArrayList<SpcfClass> genericElementTypes){
			SpcfClass found = null;

			// Without a valid URI no type is derived, and null is returned.
			if(SpcfXmlBinderUtilities.IsValidUri(this.Uri)){
				found = SpcfXmlBinderUtilities.GetClassAndElementParametersFromUri(this.Context.NamespaceResolver, this.Uri, genericElementTypes);
			}

			return found;
		}

		protected virtual bool HasUriTypeInfo(){
			return (this.TypeFromUri != null);
		}

		public virtual object Object{
			get{
				return mObj;
			}
			set{
				mObj = value;
			}
		}

		public virtual string Name{
			get{
				return mName;
			}
		}

		public virtual SpcfXmlNodeState Parent{
			get{
				return mParent;
			}
		}

		public virtual SpcfArrayList<SpcfXmlNodeState> Children{
			get{
				return mChildren;
			}
		}

		public virtual ISpcfDeserializeContext Context{
			get{
				return mContext;
			}
		}

		protected virtual string IdRef{
			set{
				this.mIdentityRef = value;
			}
		}

		protected virtual string LinkHref{
			get{
				if(mParentAttributes != null){
					foreach(SpcfXmlAttribute attr in mParentAttributes){
						// Only an exact qualified name of xlink:href counts, and the first such
						// attribute wins; a link under another prefix is not seen.
						if(attr.QualifiedName.Equals("xlink:href")){
							return attr.Value;
						}
					}
				}
				return "";
			}
		}

		protected virtual SpcfList<SpcfXmlAttribute> Attributes{
			get{
				return mParentAttributes;
			}
		}

		protected virtual string Uri{
			get{
				return mParentUri;
			}
		}

		protected virtual SpcfClass TypeFromUri{
			get{
				// The type is recomputed on every access without caching, and no list is passed
				// for generic element types.
				return this.GetTypeFromUri(null);
			}
		}

	}

}
