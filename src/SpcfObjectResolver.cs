using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Primary.Serialization;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization
{
	// Default ISpcfResolver.
	public class SpcfObjectResolver
	{
		// ISpcfReseolver.
		ISpcfResolver              mClientResolver        = null;

		// Table for identity lookups.
		SpcfHashMap<string, object>   mObjectIdentityTable   = SpcfHashMap<object, object>.CreateInstance<string, object>();

		// Constructor.
		public SpcfObjectResolver()
		{
			mClientResolver = null;
		}

		// Called by serializer to determine if the object has already been serialized
		// and if not, to determine the object's unique identity and to return the attribute to use.
		public virtual bool GetObjectIdentity(SpcfStringBuilder identity, SpcfStringBuilder attribute, object o, SpcfClass type, SpcfXmlBinderResolve annotation)
		{
			// Handle circular references.
			string id;
			// Lookup is by value, with a linear scan to find the key, so each check costs time
			// proportional to the number of objects already written.
			bool   containsIt = mObjectIdentityTable.ContainsValue(o);
			if (containsIt) {
				var   iter = mObjectIdentityTable.Iterator;
				while (iter.HasNext()) {
					var   pair = iter.Next();
					// Reference equality is used, so two equal but distinct objects get separate
					// identities.
					if (o == pair.ValueItem) {
						id = pair.KeyItem;
						attribute.Append("xmlns:objRef");
						identity.Append(id);
						return true;                                // We already serialized this instance, so return the attribute stuff.
					}
				}
			}

			// Does annotation contain an ID.
			if (annotation != null && mClientResolver != null) {
				id = mClientResolver.GetObjectIdentity(o, type, annotation);
				if (id != null) {
					// Client IDs must be non-empty and unique within one serialization; a
					// duplicate throws rather than overwriting the table entry.
					if (id.Length == 0 || mObjectIdentityTable.ContainsKey(id)) {
						throw new SpcfXmlBinderException("Identity: " + id + " already exists.");
					}
					mObjectIdentityTable.Add(id, o);
					attribute.Append("xmlns:idRef");
					identity.Append(id);
					// Returning true for a client ID means the object body is not written; the
					// reader resolves it through the client resolver.
					return true;                                // Then return the attribute for identity.
				}
			}

			// Create it.
			SpcfUniqueId uniqueId = SpcfUniqueId.GenerateRandomUniqueId();
			id = uniqueId.ToString();
			mObjectIdentityTable.Add(id, o);
			attribute.Append("xmlns:objRef");
			identity.Append(id);
			// A generated ID marks the first appearance, so the caller writes the full body.
			return false;                                       // Return false so object's attributes wiill get written.
		}

		// Called by SpcfXmlDeserializationHandler to do identity deserialization lookup.
		public virtual object ResolveIdentity(string identity, SpcfClass type, SpcfXmlBinderResolve annotation)
		{
			// First do our lookup.
			if (mObjectIdentityTable.ContainsKey(identity)) {
				return mObjectIdentityTable.GetItem(identity);
			}

			// Next go to clients.
			if (annotation != null && mClientResolver != null) {
				object o = mClientResolver.ResolveIdentity(identity, type, annotation);
				if (o != null) {
					// The client result is cached, so later references to the same identity do not
					// call the client again.
					mObjectIdentityTable.Add(identity, o);
					return o;
				}
			}

			// Otherwise throw.
			throw new SpcfXmlBinderException("resolveIdentity failed to resolve: " + identity);
		}

		// Ask if ID has object associated with it.
		public virtual bool IdentityHasObject(string identity)
		{
			return mObjectIdentityTable.ContainsKey(identity);
		}
		
		// Add a new ID with the given object.
		public virtual void AddIdentity(string identity, object idObject)
		{
			mObjectIdentityTable.Add(identity, idObject);
		}

		// Return the object from the given ID.  If none exists, create it.
		public virtual object GetObjectFromIdentity(string identity, SpcfClass type)
		{
			// Ask if ID has object associated with it.
			if (IdentityHasObject(identity)) {
				return mObjectIdentityTable.GetItem(identity);
			}

			// Otherwise create a new object and stick it in the dictionary.  We're
			// assuming a no-arg constructor.  Don't call setters.
			object newObject    = SpcfXmlBinderUtilities.CreateObject(type);
			// The object is registered before its properties are filled, so forward and circular
			// references resolve to the same instance.
			mObjectIdentityTable.Add(identity, newObject);
			return newObject;
		}

		// Sets the ISpcfResolver instance.
		public virtual ISpcfResolver ClientResolver {
			set {
				mClientResolver = value;
			}
		}

		// End of SpcfObjectResolver.
	}
}
