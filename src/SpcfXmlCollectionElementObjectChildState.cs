/*
 * Deserializes one object element of a collection: unless the element carries a link href, the
 * constructor creates the object, nested elements go to child states chosen by property name, and
 * the closing tag hands the object, or the href target, to the parent collection state.
 */
using System;

using Intuit.Spc.Foundations.Primary.Xml;
using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization
{
    public class SpcfXmlCollectionElementObjectChildState : SpcfXmlObjectNodeState
    {

        public SpcfXmlCollectionElementObjectChildState(string name, SpcfClass elementType,  SpcfXmlNodeState parent, ISpcfDeserializeContext context, string parentUri, SpcfList<SpcfXmlAttribute> parentAttributes, SpcfXmlBinderResolve annotation)
            : base(name, null, elementType, parent, context, parentUri, parentAttributes)
        {
            // A linked element is only a reference, so no object is built here; HandleEnd resolves
            // the href instead.
            if (!HasLinkHref())
            {
                CreateObject(annotation);
            }
        }

        public override void HandleBegin(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes)
        {
            SpcfProperty property = GetProperty(ClassType, name);

            AppendNewChildNodeState(name, property, uri, attributes);
        }

        public  override void HandleEnd(string uri, string name, string qName)
        {
            base.HandleEnd();

            object target = null;

            if (HasLinkHref())
            {
                target = ResolveHref(qName);
            }
            else
            {
                target = Object;
            }

            ((SpcfXmlCollectionBaseChildState)Parent).AddArrayElementObject(target);

            // The parent must be a collection state or the cast above throws; popping afterwards
            // returns to the previous state on the context stack.
            Context.PopState();
        }
    }
}
