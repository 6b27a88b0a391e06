/*
 * Sets one primitive property from an element's text: the content is converted to the property's
 * type and assigned on the owning object, and the closing tag pops this state from the context.
 */
using Intuit.Spc.Foundations.Primary.Xml;
using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization
{
    public class SpcfXmlPrimitiveChildState : SpcfXmlNodeState
    {
        private SpcfProperty property;

        public SpcfXmlPrimitiveChildState(string name, object obj, SpcfXmlNodeState parent, ISpcfDeserializeContext context, SpcfProperty property, string parentUri, SpcfList<SpcfXmlAttribute> parentAttributes) 
            : base(name, obj, parent, context, parentUri, parentAttributes)
        {
            this.property = property;
        }

        public  override void HandleContent(string content)
        {
            try
            {
                property.SetValue(Object, SpcfXmlConvert.ConvertStringTo(property.PropertyType, content));

            }
            catch (System.Exception ex)
            {
                // Conversion and setter failures are both rewrapped with the element name and raw
                // text, keeping the original as the inner exception.
                throw new SpcfXmlBinderException("Failed to set: " + Name + " value: " + content, ex);
            }
        }

        public  override void HandleEnd(string uri, string name, string qName)
        {
            Context.PopState();
        }
    }
}
