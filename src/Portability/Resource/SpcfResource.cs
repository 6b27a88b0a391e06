// The binder's files name this namespace in their using lines; it holds no type that they use.
namespace Intuit.Spc.Foundations.Portability.Resource {
}
