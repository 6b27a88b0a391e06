namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization {
	
	using System;
		
	using Intuit.Spc.Foundations.Portability;
	using Intuit.Spc.Foundations.Portability.Collections;
	
	using Intuit.Spc.Foundations.Primary.Xml;
	using Intuit.Spc.Foundations.Primary.Serialization;
	
	
	/// <summary>
	/// SpcfXmlEndState is a NodeState that represents an end after an element has
	/// completely been deserialized from XML.
	/// </summary>
	public class SpcfXmlEndState : SpcfXmlNodeState {
				
		/// <summary>
		/// The state only marks completion and adds no behaviour beyond the base node state.
		/// </summary>
		public SpcfXmlEndState(String name, Object obj, SpcfXmlNodeState parent, ISpcfDeserializeContext context, String parentUri, SpcfList<SpcfXmlAttribute> parentAttributes) : base(name, obj, parent, context, parentUri, parentAttributes) {			

		}
		
	}
}
