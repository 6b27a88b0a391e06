namespace Intuit.Spc.Foundations.Primary.Serialization {

	/// <summary>
	/// Makes binders and default namespace resolvers. The registered factory is sFactory.
	/// </summary>
	public abstract class SpcfXmlBinderFactory {

		/// <summary>
		/// The registered factory, which SpcfXmlBinderFactoryImpl.Initialize() sets when none is.
		/// </summary>
		public static SpcfXmlBinderFactory sFactory = null;

		public abstract SpcfXmlBinder CreateXmlBinder();

		public abstract SpcfXmlDefaultNamespaceResolver CreateDefaultNamespaceResolver();
	}
}
