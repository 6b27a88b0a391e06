/*
 * Exercises the binder's resolving hooks end to end over text: shared and cyclic references,
 * client identities supplied by an ISpcfResolver, links supplied by an ISpcfLinkResolver, and
 * namespace resolvers given by the caller or by the registered factory. Each test writes with
 * Binder.Serialize or Write, checks the text, then reads it back through Reader or ReadBothWays
 * and compares instances by reference. The nested classes supply the resolvers the tests pass in.
 * RenamingFactory lets one test swap the static factory that every Binder reads, so that test
 * restores it in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Primary.Xml;
using Intuit.Spc.Foundations.PrimarySpecific.Serialization;
using Xunit;

using static SpcfXmlBinderTests.SpcfTestSupport;

namespace SpcfXmlBinderTests {

	/// <summary>
	/// Shared references, client identities, links and namespace resolvers, as a caller uses them.
	/// </summary>
	public class SpcfResolverTests {

		[Fact]
		public void SharedObjectsAndCyclesReadBackAsOneInstance() {
			// Filled's constructor makes an instance of its own, which the shared one must replace.
			Item shared = new Item { Name = "shared" };
			string xml = Write(new Holder { Nested = shared, Filled = shared });
			// The shared Item's body appears once, so its second occurrence must have been written
			// as a reference; two bodies would give two matches.
			Assert.Single(Regex.Matches(xml, "<Name>shared</Name>"));
			foreach (Holder read in ReadBothWays<Holder>(xml)) {
				// Same, not Equal: two copies with the same Name would fail here.
				Assert.Same(read.Nested, read.Filled);
			}

			Item parent = new Item { Name = "parent" };
			// parent to child to parent is a cycle of two; writing must end, and reading must
			// close the cycle back onto the root.
			parent.Next = new Item { Name = "child", Next = parent };
			foreach (Item read in ReadBothWays<Item>(Write(parent))) {
				// read.Next.Next is the child's Next, which must be the root instance itself.
				Assert.Same(read, read.Next.Next);
			}
		}

		[Fact]
		public void ClientIdentitiesAreWrittenInsteadOfBodiesAndResolvedBack() {
			Customer ann = new Customer { Name = "Ann" };
			// The key is what CustomerDirectory.GetObjectIdentity returns, so C1 is the identity
			// written for Ann.
			ann.AssignKey("C1");
			CustomerDirectory directory = new CustomerDirectory(ann);
			StringWriter text = new StringWriter();
			// Buyer and Payer carry SpcfXmlBinderResolve in the model, so they go through the
			// directory; Product has no such attribute and is written in full.
			Binder.Serialize(new SpcfXmlWriter(text), new Order { Number = "7", Buyer = ann, Payer = ann, Product = new Item { Name = "p" } }, directory);
			string xml = text.ToString();
			// The identity becomes an attribute on an empty element, and Ann's Name never appears,
			// so no body was written.
			Assert.Contains("<Buyer xmlns:idRef=\"C1\" />", xml);
			Assert.DoesNotContain("Ann", xml);

			Order read = (Order) Binder.Deserialize(Reader(xml), directory);
			// ResolveIdentity hands back the very object the directory holds, so both properties
			// are Ann herself, not copies.
			Assert.Same(ann, read.Buyer);
			Assert.Same(ann, read.Payer);
			Assert.Equal("p", read.Product.Name);

			Customer other = new Customer { Name = "Bob" };
			// Two distinct objects now report identity C1 in one document, so serializing must
			// throw with the message checked below.
			other.AssignKey("C1");
			SpcfXmlBinderException repeated = Assert.Throws<SpcfXmlBinderException>(() =>
				Binder.Serialize(new SpcfXmlWriter(new StringWriter()), new Order { Buyer = ann, Payer = other }, directory));
			Assert.Equal("Identity: C1 already exists.", repeated.Message);
		}

		[Fact]
		public void LinkedObjectsAreWrittenAsHrefsAndTheRootOnlyWhenAsked() {
			Item remote = new Item { Name = "remote" };
			Holder root = new Holder { Nested = remote, Other = new Item { Name = "local" } };
			// LinkTable maps links to objects both ways; remote and root are registered, the local
			// Item is not.
			LinkTable links = new LinkTable();
			links.Add("item/1", remote);
			links.Add("holder/1", root);

			StringWriter text = new StringWriter();
			Binder.Serialize(new SpcfXmlWriter(text), root, links);
			string xml = text.ToString();
			// remote is replaced by its link in an xlink:href attribute, and its Name never
			// appears.
			Assert.Contains("xlink:href=\"item/1\"", xml);
			Assert.DoesNotContain("remote", xml);
			Holder read = (Holder) Binder.Deserialize(Reader(xml), links);
			// Without the root flag the root is written in full although it has a link, so reading
			// builds a new Holder while Nested resolves to the registered instance.
			Assert.NotSame(root, read);
			Assert.Same(remote, read.Nested);
			Assert.Equal("local", read.Other.Name);
			// With no link resolver the href cannot be followed, so reading must throw.
			Assert.Throws<SpcfXmlBinderException>(() => Binder.Deserialize(Reader(xml), (ISpcfLinkResolver) null));

			text = new StringWriter();
			// Passing true writes the root as a link too: no body, so Other is absent and reading
			// resolves straight to the registered root.
			Binder.Serialize(new SpcfXmlWriter(text), root, links, true);
			Assert.DoesNotContain("<Other", text.ToString());
			Assert.Same(root, Binder.Deserialize(Reader(text.ToString()), links));

			// A handler used again writes the next document whole, with its own xlink declaration.
			SpcfXmlSerializationHandler handler = new SpcfXmlSerializationHandler();
			// The first document goes to a discarded writer; only the second is read back.
			handler.Serialize(new SpcfXmlWriter(new StringWriter()), root, links, false, SpcfXmlDefaultNamespaceResolver.CreateInstance());
			text = new StringWriter();
			handler.Serialize(new SpcfXmlWriter(text), root, links, false, SpcfXmlDefaultNamespaceResolver.CreateInstance());
			// Reading the second document through the links shows it is complete on its own.
			read = (Holder) Binder.Deserialize(Reader(text.ToString()), links);
			Assert.Same(remote, read.Nested);
			Assert.Equal("local", read.Other.Name);
		}

		[Fact]
		public void CallersNamespaceResolverIsUsedBothWays() {
			StringWriter text = new StringWriter();
			// No identity resolver is needed; the cast picks the overload that takes a namespace
			// resolver.
			Binder.Serialize(new SpcfXmlWriter(text), new Item { Name = "a" }, (ISpcfResolver) null, new ItemRenamingResolver());
			string xml = text.ToString();
			// ItemRenamingResolver places Item under its own URI instead of the default one.
			Assert.Contains("\"urn:test:item\"", xml);
			Assert.Equal("a", ((Item) Binder.Deserialize(Reader(xml), (ISpcfResolver) null, new ItemRenamingResolver())).Name);
			// Read uses the default resolver, which does not map that URI, so it throws.
			Assert.Throws<SpcfXmlBinderException>(() => Read(xml));
		}

		[Fact]
		public void DefaultNamespaceResolverComesFromTheFactoryRegisteredFirst() {
			// sFactory is static and read by every Binder, so it is saved here and restored in
			// finally for the other tests.
			SpcfXmlBinderFactory saved = SpcfXmlBinderFactory.sFactory;
			try {
				SpcfXmlBinderFactory.sFactory = null;
				// With no factory registered, Initialize registers the default implementation.
				SpcfXmlBinderFactoryImpl.Initialize();
				Assert.IsType<SpcfXmlBinderFactoryImpl>(SpcfXmlBinderFactory.sFactory);

				SpcfXmlBinderFactory.sFactory = new RenamingFactory();
				// Initialize must leave an already registered factory in place, so Binder keeps
				// using RenamingFactory.
				SpcfXmlBinderFactoryImpl.Initialize();
				string xml = Write(new Item { Name = "b" });
				Assert.Contains("\"urn:test:item\"", xml);
				// Read passes no namespace resolver, so this succeeds only because the default one
				// now comes from RenamingFactory.
				Assert.Equal("b", ((Item) Read(xml)).Name);
			} finally {
				SpcfXmlBinderFactory.sFactory = saved;
			}
		}

		// Gives customers their keys as client identities.
		private class CustomerDirectory : ISpcfResolver {
			/// <summary>
			/// The customers this resolver can hand back; identities are looked up in this array.
			/// </summary>
			private Customer[] mKnown;

			public CustomerDirectory(params Customer[] known) {
				mKnown = known;
			}

			public string GetObjectIdentity(object obj, SpcfClass type, SpcfXmlBinderResolve annotation) {
				// The cast means this resolver only works on properties that hold customers.
				return ((Customer) obj).Key;
			}

			public object ResolveIdentity(string identity, SpcfClass type, SpcfXmlBinderResolve annotation) {
				// First throws when no customer has the identity, so an unknown key fails the
				// read.
				return mKnown.First(customer => customer.Key == identity);
			}
		}

		// Links the objects it was given.
		private class LinkTable : Dictionary<string, object>, ISpcfLinkResolver {

			public string Resolve(object obj) {
				// Searches by reference; an object not in the table gives a null key, as for the
				// local Item, which is then written in full.
				return this.FirstOrDefault(entry => entry.Value == obj).Key;
			}

			public object Resolve(string link) {
				// The indexer throws KeyNotFoundException for a link that was never added.
				return this[link];
			}
		}

		// Names Item by its own URI, other classes as the default resolver does.
		private class ItemRenamingResolver : SpcfXmlDefaultNamespaceResolverImpl {

			public override SpcfXmlNamespace Resolve(SpcfClass type, SpcfClass[] genericParameters) {
				// Prefix t and the test URI for Item only; every other class goes to the base
				// resolver.
				return type.Equals(typeof(Item)) ? new SpcfXmlNamespace("t", "urn:test:item") : base.Resolve(type, genericParameters);
			}

			public override SpcfClass Resolve(SpcfXmlNamespace ns, SpcfArrayList<SpcfClass> elementTypes) {
				// The reverse mapping, so a document written with this resolver reads back to
				// Item.
				return (ns.Uri == "urn:test:item") ? SpcfClass.CreateInstance(typeof(Item)) : base.Resolve(ns, elementTypes);
			}
		}

		private class RenamingFactory : SpcfXmlBinderFactoryImpl {

			public override SpcfXmlDefaultNamespaceResolver CreateDefaultNamespaceResolver() {
				// Every binder created while this factory is registered names Item by the test
				// URI.
				return new ItemRenamingResolver();
			}
		}
	}
}
