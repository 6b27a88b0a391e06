/*
 * Lists a class's generic type arguments for the default namespace resolver, wrapping each .NET
 * Type in SpcfClass in declaration order.
 */
namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization
{
	using System;
		
	using Intuit.Spc.Foundations.Portability;
	using Intuit.Spc.Foundations.Portability.Collections;
	using Intuit.Spc.Foundations.Portability.Reflect;

	using Intuit.Spc.Foundations.Primary.Xml;
	using Intuit.Spc.Foundations.Primary.Serialization;


	public class SpcfXmlDefaultNamespaceResolverImpl : SpcfXmlDefaultNamespaceResolver
	{
		public SpcfXmlDefaultNamespaceResolverImpl() : base()
		{			
		}

		public override SpcfArrayList<SpcfClass> GetGenericParametersFromClass(SpcfClass classType)
		{
			SpcfArrayList<SpcfClass> list = SpcfArrayList<SpcfClass>.CreateInstance<SpcfClass>();

			// Dictionary<String,Int32> gives String then Int32; a non-generic class gives an empty
			// list, and an open definition gives its type parameters.
			Type[] array = classType.EncapsulatedType.GetGenericArguments();
			foreach (Type type in array)
			{
				list.Add(SpcfClass.CreateInstance(type));
			}

			return list;
		}
	}
}
