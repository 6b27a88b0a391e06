/*
 * Shares deserialization state among node handlers: a push/pop stack of node states whose top is
 * State, plus namespace, object and link resolvers.
 */
using Intuit.Spc.Foundations.Primary.Serialization;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization
{
    public interface ISpcfDeserializeContext
    {
        void PushState(SpcfXmlNodeState state);
        SpcfXmlNodeState PopState();
        SpcfXmlNodeState State { get; }
        ISpcfXmlNamespaceResolver NamespaceResolver { get; }
        SpcfObjectResolver ObjectResolver { get; }
        ISpcfLinkResolver LinkResolver { get; }
    }
}
