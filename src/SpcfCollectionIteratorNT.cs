/*
 * Walks the items of an arbitrary object one at a time. Objects implementing IEnumerable are
 * enumerated directly. Any other object must expose a readable Iterator property whose getter is
 * declared to return an IEnumerator. EndOfList turns true once Next runs past the last item.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Primary.Serialization;

namespace Intuit.Spc.Foundations.PrimarySpecific.Serialization{

	public class SpcfCollectionIteratorNT{
		private System.Collections.IEnumerator it;
		private bool atEndOfList = false;

		public SpcfCollectionIteratorNT(object iterable){
			it = GetIterator(iterable);
		}

		public object Next{
			get{
				// Next returns null both at the end and for a null item, so callers must check
				// EndOfList after each read to tell the two apart.
				if(it.MoveNext()){
					return it.Current;
				}else{
					atEndOfList = true;
					return null;
				}
			}
		}

		public bool EndOfList(){
			return atEndOfList;
		}

		private System.Collections.IEnumerator GetIterator(object iterable){
			System.Collections.IEnumerator iterator = null;
			var clazz = SpcfClass.CreateInstance(iterable.GetType());
			var isCollection = typeof(System.Collections.IEnumerable).IsAssignableFrom(clazz.EncapsulatedType);
			if(isCollection){
				System.Collections.IEnumerable enumerable = (System.Collections.IEnumerable)iterable;
				iterator = enumerable.GetEnumerator();
			}else{
				try{
					var property = clazz.GetProperty("Iterator");
					if(property.CanRead()){
						SpcfMethod getMethod = property.GetGetMethod(false);
						// The getter's declared return type is checked, not the returned value, so
						// any getter typed as IEnumerator is invoked and its result is cast.
						if(typeof(System.Collections.IEnumerator).IsAssignableFrom(getMethod.ReturnType.EncapsulatedType)){
							iterator = (System.Collections.IEnumerator)getMethod.Invoke(iterable, new object[0]);
						}else{
							throw new SpcfXmlBinderException("Object is not a collection or does not provide an iterator: " + clazz.FullName);
						}
					}
				}catch(SpcfClassNoSuchMethodException exception){
					throw new SpcfXmlBinderException("Object is not a collection or does not provide an iterator: " + clazz.FullName, exception);
				}
			}

			return iterator;
		}

	}

}
