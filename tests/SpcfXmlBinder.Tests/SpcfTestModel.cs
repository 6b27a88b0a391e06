/*
 * Model classes that the binder tests write and read: properties of each supported kind, objects
 * that nest, form cycles or are made by a constructor, an abstract base with a subclass, and
 * sequences. There is also an inheritance pair with a private setter and an order whose customer
 * properties carry SpcfXmlBinderResolve. Tests compare what is read back with what was written, so
 * the state they check lives in properties; Item's Origin field is the one exception.
 */
using System.Collections.Generic;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Annotations.Serialization;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Util;

namespace SpcfXmlBinderTests {

	/// <summary>
	/// Written by name through Convert.ToString and read back by name.
	/// </summary>
	public enum Colour { Red, Green, Blue }

	public class Primitives {
		public int Int { get; set; }
		public short Short { get; set; }
		public long Long { get; set; }
		public float Float { get; set; }
		public double Double { get; set; }
		public byte Byte { get; set; }
		public bool Bool { get; set; }
		public char Char { get; set; }
		public string Text { get; set; }
		/// <summary>
		/// Left null by the tests, to check that null properties are not written.
		/// </summary>
		public string Missing { get; set; }
		public Colour Colour { get; set; }
		public SpcfCalendar When { get; set; }
		public SpcfUniqueId Id { get; set; }
	}

	public class Item {
		// A field, so not written: it tells which instance a property holds.
		public string Origin;

		public string Name { get; set; }
		/// <summary>
		/// Lets items chain and form cycles.
		/// </summary>
		public Item Next { get; set; }
	}

	public class Holder {
		// The constructor fills Filled; reading fills that instance in place.
		public Holder() {
			Filled = new Item();
			Filled.Origin = "constructor";
		}

		public Item Nested { get; set; }
		public Item Filled { get; set; }
		public Item Other { get; set; }
	}

	public abstract class Shape {
		/// <summary>
		/// Declared on the abstract base, so it must be written for the subclass too.
		/// </summary>
		public string Label { get; set; }
	}

	public class Circle : Shape {
		public double Radius { get; set; }
	}

	public class Drawing {
		public Shape Shape { get; set; }
	}

	public class Sequences {
		public int[] Numbers { get; set; }
		public Item[] Items { get; set; }
		public List<string> Words { get; set; }
		public List<Item> ItemList { get; set; }
		/// <summary>
		/// Declared as an interface, so reading must choose a concrete list.
		/// </summary>
		public IList<string> Tags { get; set; }
		public SpcfArrayList<string> Names { get; set; }
		public List<string> Empty { get; set; }
		/// <summary>
		/// Holds Entity and Customer items together, so each item's own class is written.
		/// </summary>
		public List<Entity> Entities { get; set; }
	}

	public class Entity {
		/// <summary>
		/// With a private setter, reading must set the value without a public setter.
		/// </summary>
		public string Key { get; private set; }

		public void AssignKey(string key) {
			Key = key;
		}
	}

	public class Customer : Entity {
		public string Name { get; set; }
	}

	public class Order {
		public string Number { get; set; }
		/// <summary>
		/// Sends Buyer and Payer through the identity resolver instead of writing them in full.
		/// </summary>
		[SpcfXmlBinderResolve]
		public Customer Buyer { get; set; }
		[SpcfXmlBinderResolve]
		public Customer Payer { get; set; }
		public Item Product { get; set; }
	}
}
