/*
 * Defines the callbacks a node state receives while XML is read: an element start with its
 * attributes, text content, and an element end.
 */
using Intuit.Spc.Foundations.Primary.Xml;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization
{
    public interface ISpcfXmlNodeState
    {
        void HandleBegin(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes);

        void HandleEnd(string uri, string name, string qName);

        void HandleContent(string content);
    }
}
