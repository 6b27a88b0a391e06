using System.IO;

using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Primary.Serialization;
using Intuit.Spc.Foundations.Primary.Xml;
using Intuit.Spc.Foundations.PrimarySpecific.Serialization;

// One test swaps the registered factory, which every binder reads.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SpcfXmlBinderTests {

	/// <summary>
	/// Calls the binder as a caller does: over text, through the registered factory.
	/// </summary>
	internal static class SpcfTestSupport {

		public static SpcfXmlBinder Binder {
			get {
				SpcfXmlBinderFactoryImpl.Initialize();
				return SpcfXmlBinderFactory.sFactory.CreateXmlBinder();
			}
		}

		public static string Write(object obj) {
			StringWriter text = new StringWriter();
			Binder.Serialize(new SpcfXmlWriter(text), obj);
			return text.ToString();
		}

		public static SpcfXmlReader Reader(string xml) {
			return new SpcfXmlReader(new StringReader(xml));
		}

		public static object Read(string xml) {
			return Binder.Deserialize(Reader(xml), (ISpcfResolver) null);
		}

		/// <summary>
		/// Reads xml by the root's namespace, then with the root's class given.
		/// </summary>
		public static T[] ReadBothWays<T>(string xml) {
			T byClass = (T) Binder.Deserialize(Reader(xml), SpcfClass.CreateInstance(typeof(T)), (ISpcfResolver) null);
			return new T[] { (T) Read(xml), byClass };
		}
	}
}
