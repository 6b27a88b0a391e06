/*
 * Checks that each kind of property the binder writes reads back as written: primitives under a
 * culture with comma decimals, nested objects and objects made by a constructor, an abstract
 * property, arrays and collections, a base class property with a private setter, and the
 * exceptions callers see. Most tests write with Write and then check both results of ReadBothWays.
 * That way reading by the root's namespace and reading with a given class are held to the same
 * expectations.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Primary.Xml;
using Xunit;

using static SpcfXmlBinderTests.SpcfTestSupport;

namespace SpcfXmlBinderTests {

	/// <summary>
	/// Each kind of property that the binder writes reads back as it was written.
	/// </summary>
	public class SpcfRoundTripTests {

		[Fact]
		public void PrimitivesReadBackExactlyWhateverTheCulture() {
			// CurrentCulture is shared by the process, so it is restored in finally; otherwise
			// later tests would run with comma decimals.
			CultureInfo saved = CultureInfo.CurrentCulture;
			CultureInfo commaDecimals = (CultureInfo) CultureInfo.InvariantCulture.Clone();
			// A comma decimal separator would corrupt numbers formatted with the current culture;
			// the round trip passes only if the binder uses the invariant culture both ways.
			commaDecimals.NumberFormat.NumberDecimalSeparator = ",";
			CultureInfo.CurrentCulture = commaDecimals;
			try {
				// The added ticks give sub-second digits, which the written form must keep for the
				// Time comparison below to pass.
				DateTime time = new DateTime(2026, 12, 13, 10, 30, 15, DateTimeKind.Utc).AddTicks(1234567);
				// The values test edge cases: long.MaxValue, the byte maximum, 0.1 + 0.2, whose
				// exact form needs many digits, and text holding markup characters, a literal
				// entity and both kinds of line break.
				Primitives written = new Primitives {
					Int = -7, Short = 12, Long = long.MaxValue, Float = 1.1f, Double = 0.1 + 0.2, Byte = 255, Bool = true, Char = 'x',
					Text = "a < b & c &amp; d\r\nnext\nline", Colour = Colour.Blue,
					When = SpcfCalendar.CreateInstance(time), Id = SpcfUniqueId.GenerateRandomUniqueId()
				};
				string xml = Write(written);
				// Missing is null, and it is left out of the text entirely rather than written
				// empty.
				Assert.DoesNotContain("Missing", xml);
				foreach (Primitives read in ReadBothWays<Primitives>(xml)) {
					// Boxed values are compared with their types, so a short read back as an int
					// would fail.
					Assert.Equal(new object[] { -7, (short) 12, long.MaxValue, 1.1f, 0.1 + 0.2, (byte) 255, true, 'x', Colour.Blue },
						new object[] { read.Int, read.Short, read.Long, read.Float, read.Double, read.Byte, read.Bool, read.Char, read.Colour });
					// The text must keep the carriage return and the literal &amp; exactly; line
					// breaks are entitized when written, and DecodeString does not unescape a
					// second time.
					Assert.Equal(written.Text, read.Text);
					Assert.Equal(time, read.When.Time);
					Assert.Equal(written.Id.ToString(), read.Id.ToString());
					Assert.Null(read.Missing);
				}
			} finally {
				CultureInfo.CurrentCulture = saved;
			}
		}

		[Fact]
		public void NestedObjectsReadBackAndConstructorInstancesAreFilledInPlace() {
			Holder written = new Holder { Nested = new Item { Name = "outer", Next = new Item { Name = "inner" } } };
			// Filled already exists from Holder's constructor; its Name is set on that instance.
			written.Filled.Name = "filled";
			foreach (Holder read in ReadBothWays<Holder>(Write(written))) {
				Assert.Equal("inner", read.Nested.Next.Name);
				Assert.Equal("filled", read.Filled.Name);
				// Origin is a field and is never written, so this value can only come from the
				// instance the constructor made on reading: the binder filled that instance in
				// place.
				Assert.Equal("constructor", read.Filled.Origin);
				// Other was null when written and stays null.
				Assert.Null(read.Other);
			}
		}

		[Fact]
		public void AbstractPropertyReadsBackAsItsSubclass() {
			string xml = Write(new Drawing { Shape = new Circle { Label = "c", Radius = 2.5 } });
			// The text names the subclass by its namespace URI, which is what lets reading build a
			// Circle for the abstract Shape.
			Assert.Contains("\"urn:SpcfXmlBinderTests.Circle\"", xml);
			foreach (Drawing read in ReadBothWays<Drawing>(xml)) {
				Circle circle = Assert.IsType<Circle>(read.Shape);
				Assert.Equal("c", circle.Label);
				Assert.Equal(2.5, circle.Radius);
			}
		}

		[Fact]
		public void ArraysAndCollectionsReadBackEmptyOnesToo() {
			// The list is made through the factory on the object-typed class, as SpcfXmlReader
			// does.
			SpcfArrayList<string> names = SpcfArrayList<object>.CreateInstance<string>();
			names.Add("x");
			names.Add("y");
			// Covers a primitive array, an object array, generic lists of strings and of objects,
			// a property typed by interface, SpcfArrayList, and an empty list.
			Sequences written = new Sequences {
				Numbers = new int[] { 1, 2, 3 }, Items = new Item[] { new Item { Name = "a" }, new Item { Name = "b" } },
				Words = new List<string> { "w1", "w2" }, ItemList = new List<Item> { new Item { Name = "c" } },
				Tags = new List<string> { "t" }, Names = names, Empty = new List<string>()
			};
			foreach (Sequences read in ReadBothWays<Sequences>(Write(written))) {
				Assert.Equal(new int[] { 1, 2, 3 }, read.Numbers);
				Assert.Equal(new string[] { "a", "b" }, read.Items.Select(item => item.Name));
				Assert.Equal(new string[] { "w1", "w2" }, read.Words);
				Assert.Equal("c", Assert.Single(read.ItemList).Name);
				Assert.Equal(new string[] { "t" }, read.Tags);
				Assert.Equal(new string[] { "x", "y" }, read.Names);
				// The empty list comes back as an empty list, not null.
				Assert.Empty(read.Empty);
			}

			// Each item of a collection is written with its own class.
			string mixed = Write(new Sequences { Entities = new List<Entity> { new Entity(), new Customer { Name = "Ann" } } });
			// Customer's Name is written, so that item was written as Customer and not as the
			// declared Entity.
			Assert.Contains("<Name>Ann</Name>", mixed);
		}

		[Fact]
		public void BaseClassPropertyWithPrivateSetterIsWrittenOnceAndReadBack() {
			// Key is declared on Entity with a private setter and is set only through AssignKey.
			Customer written = new Customer { Name = "Ann" };
			written.AssignKey("K1");
			string xml = Write(written);
			// Key is written once although Customer both inherits and exposes it.
			Assert.Single(Regex.Matches(xml, "<Key>"));
			foreach (Customer read in ReadBothWays<Customer>(xml)) {
				// Reading sets Key despite its private setter.
				Assert.Equal("K1", read.Key);
				Assert.Equal("Ann", read.Name);
			}
		}

		[Fact]
		public void ErrorsReachTheCallerAsTheirOwnExceptions() {
			string xml = Write(new Item { Name = "a" });
			// Renaming the Name element leaves valid XML that names an unknown property.
			SpcfXmlBinderException unknown = Assert.Throws<SpcfXmlBinderException>(() => Read(xml.Replace("Name>", "Bogus>")));
			Assert.Equal("No property found for name: Bogus.", unknown.Message);
			// Cutting the text before the closing tag makes malformed XML; the reader's
			// SpcfInvalidXmlException arrives wrapped in SpcfXmlBinderException.
			Assert.IsType<SpcfInvalidXmlException>(Assert.Throws<SpcfXmlBinderException>(() => Read(xml.Substring(0, xml.IndexOf("</Name>")))).InnerException);
			// The root has no namespace and no class is given, so the binder cannot tell what to
			// build.
			SpcfXmlBinderException untyped = Assert.Throws<SpcfXmlBinderException>(() => Read("<Item><Name>a</Name></Item>"));
			Assert.Equal("Cannot deserialize. No namepace type info specified.", untyped.Message);
			// The reader turns the IOException into SpcfIOException, which the binder wraps in
			// turn.
			SpcfXmlBinderException failing = Assert.Throws<SpcfXmlBinderException>(() => Binder.Deserialize(new SpcfXmlReader(new FailingReader()), (ISpcfResolver) null));
			Assert.IsType<Intuit.Spc.Foundations.Portability.Io.SpcfIOException>(failing.InnerException);
			// A null writer or a null object is rejected with SpcfArgumentNullException, not
			// wrapped.
			Assert.Throws<SpcfArgumentNullException>(() => Binder.Serialize(null, new Item()));
			Assert.Throws<SpcfArgumentNullException>(() => Binder.Serialize(new SpcfXmlWriter(new StringWriter()), null));
		}

		// An input whose reading fails.
		private class FailingReader : TextReader {
			public override int Read(char[] buffer, int index, int count) {
				// Fails on the first buffered read, before any node is seen.
				throw new IOException("input failed");
			}
		}
	}
}
