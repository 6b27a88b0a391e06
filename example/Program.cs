/*
 * Builds a team whose lead is also its first member and whose two members share one work Address,
 * writes it to a string as XML with a binder from the registered factory, and prints it. The same
 * text is then read back with no resolver and the fields read are printed, ending with checks of
 * whether the shared objects came back as single instances.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Primary.Xml;
using Intuit.Spc.Foundations.PrimarySpecific.Serialization;

namespace SpcfXmlBinderExample {

	public class Address {
		public string City { get; set; }
	}

	public class Person {
		public string Name { get; set; }
		public Address Home { get; set; }
		public Address Work { get; set; }
	}

	public class Team {
		public string Title { get; set; }
		public Person Lead { get; set; }
		public List<Person> Members { get; set; }
		public int[] Scores { get; set; }
	}

	/// <summary>
	/// Writes a small object graph as XML, prints it, reads it back and prints what it read.
	/// </summary>
	public class Program {

		public static void Main() {
			// Without this call sFactory stays null and the next line throws a
			// NullReferenceException.
			SpcfXmlBinderFactoryImpl.Initialize();
			SpcfXmlBinder binder = SpcfXmlBinderFactory.sFactory.CreateXmlBinder();

			// One address, referenced twice.
			Address office = new Address { City = "Lyon" };
			Person ann = new Person { Name = "Ann", Home = new Address { City = "Nice" }, Work = office };
			Person bob = new Person { Name = "Bob", Work = office };
			Team team = new Team { Title = "Core", Lead = ann, Members = new List<Person> { ann, bob }, Scores = new int[] { 3, 5, 8 } };

			StringWriter text = new StringWriter();
			binder.Serialize(new SpcfXmlWriter(text), team);
			Console.WriteLine(text);

			// Casting null picks the ISpcfResolver overload; a bare null fits the
			// ISpcfLinkResolver one too, so the call would not compile.
			Team read = (Team) binder.Deserialize(new SpcfXmlReader(new StringReader(text.ToString())), (ISpcfResolver) null);
			Console.WriteLine();
			Console.WriteLine("Title: " + read.Title + ", lead: " + read.Lead.Name + ", scores: " + string.Join(" ", read.Scores));
			foreach (Person member in read.Members) {
				Console.WriteLine("Member: " + member.Name + ", home: " + (member.Home == null ? "-" : member.Home.City) + ", work: " + member.Work.City);
			}
			// Both checks compare references, since neither class overrides equality.
			Console.WriteLine("Lead is the first member: " + (read.Lead == read.Members[0]));
			Console.WriteLine("Both work at one address: " + (read.Members[0].Work == read.Members[1].Work));
		}
	}
}
