/*
 * Declares the attribute type that the compiler uses to mark extension methods.
 */
namespace System.Runtime.CompilerServices {
	public class ExtensionAttribute : System.Attribute {}
}
