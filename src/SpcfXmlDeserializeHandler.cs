/*
 * Drives XML deserialization as a SAX content handler over a stack of node states. Deserialize
 * pushes a begin state for the expected type and then parses. Each start, end and text event is
 * decoded and forwarded to whichever state is on top, and those states push and pop their children
 * through PushState and PopState. After parsing, the top of the stack must be the end state
 * holding the built object. The same instance also serves as the context through which states
 * reach the namespace, object and link resolvers.
 */
using System;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Primary.Xml;
using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization{

	public class SpcfXmlDeserializeHandler : ISpcfSaxHandler, ISpcfDeserializeContext{
		private ISpcfLinkResolver mLinkResolver = null;
		private SpcfXmlReader mXmlReader;
		private SpcfClass mSpecifiedType;
		private ISpcfXmlNamespaceResolver mNamespaceResolver = null;

		public SpcfXmlDeserializeHandler(SpcfXmlReader xmlReader, ISpcfXmlNamespaceResolver namespaceResolver) : this(xmlReader, null, namespaceResolver){
		}

		private SpcfObjectResolver mObjectResolver = new SpcfObjectResolver();
		private SpcfStack<SpcfXmlNodeState> mContext = SpcfStack<object>.CreateInstance<SpcfXmlNodeState>();

		public SpcfXmlDeserializeHandler(SpcfXmlReader xmlReader, SpcfClass specifiedType, ISpcfXmlNamespaceResolver namespaceResolver){
			this.mXmlReader = xmlReader;
			this.mSpecifiedType = specifiedType;
			this.mNamespaceResolver = namespaceResolver;
		}

		public virtual object Deserialize(ISpcfLinkResolver resolver){
			this.mLinkResolver = resolver;
			// The link-resolver overload clears the client object resolver and delegates, so only
			// one of the two resolvers is set per call.
			return this.Deserialize((ISpcfResolver)null);
		}

		public virtual object Deserialize(ISpcfResolver resolver){
			this.mObjectResolver.ClientResolver = resolver;
			// Registering this handler before Parse is what routes the reader's callbacks into the
			// state stack.
			this.mXmlReader.Settings.ContentHandler = this;
			this.PushState(new SpcfXmlBeginState(this.mSpecifiedType, this, "", null));
			try{
				this.mXmlReader.Parse();
			}catch(SpcfArgumentNullException e){
				throw new SpcfXmlBinderException(e);
			}catch(SpcfInvalidXmlException e){
				throw new SpcfXmlBinderException(e);
			}catch(SpcfIOException e){
				throw new SpcfXmlBinderException(e);
			}
			// The cast throws if any state other than an end state is on top once parsing
			// finishes.
			SpcfXmlEndState endState = (SpcfXmlEndState)mContext.Pop();
			return endState.Object;
		}

		public virtual void PushState(SpcfXmlNodeState state){
			this.mContext.Push(state);
		}

		public virtual SpcfXmlNodeState PopState(){
			return mContext.Pop();
		}

		public virtual void StartDocument(){
		}

		public virtual void EndDocument(){
		}

		public virtual void StartElement(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes){
			// The namespace and local name are decoded before dispatch; the qualified name is
			// passed on as read.
			this.mContext.Peek().HandleBegin(SpcfXmlBinderUtilitiesNT.DecodeName(uri), SpcfXmlBinderUtilitiesNT.DecodeName(name), qName, attributes);
		}

		public virtual void EndElement(string uri, string name, string qName){
			this.mContext.Peek().HandleEnd(SpcfXmlBinderUtilitiesNT.DecodeName(uri), SpcfXmlBinderUtilitiesNT.DecodeName(name), qName);
		}

		public virtual void ElementValue(string val){
			this.mContext.Peek().HandleContent(SpcfXmlConvert.DecodeString(val));
		}

		public virtual void ProcessingInstruction(string target, string data){
		}

		public virtual SpcfXmlNodeState State{
			get{
				return this.mContext.Peek();
			}
		}

		public virtual ISpcfXmlNamespaceResolver NamespaceResolver{
			get{
				return this.mNamespaceResolver;
			}
		}

		public virtual SpcfObjectResolver ObjectResolver{
			get{
				return mObjectResolver;
			}
		}

		public virtual ISpcfLinkResolver LinkResolver{
			get{
				return mLinkResolver;
			}
		}

	}

}
