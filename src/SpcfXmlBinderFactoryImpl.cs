/*
 * Supplies the binder and default namespace resolver implementations through the abstract factory;
 * Initialize installs an instance as the shared factory only when none is registered, so repeated
 * calls keep the first one.
 */
using Intuit.Spc.Foundations.Primary.Serialization;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization{
	public class SpcfXmlBinderFactoryImpl :  SpcfXmlBinderFactory{

		public SpcfXmlBinderFactoryImpl() {}

		public override SpcfXmlBinder CreateXmlBinder(){
			return new SpcfXmlBinderImpl();
		}

		public override SpcfXmlDefaultNamespaceResolver CreateDefaultNamespaceResolver(){
			return new SpcfXmlDefaultNamespaceResolverImpl();
		}

		public static void Initialize(){
			if(SpcfXmlBinderFactory.sFactory == null){
				SpcfXmlBinderFactory.sFactory = new SpcfXmlBinderFactoryImpl();
			}
		}

	}
	
}
